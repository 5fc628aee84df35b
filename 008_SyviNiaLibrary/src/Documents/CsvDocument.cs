/*
 * Writes a report as a plain-text comma-separated file. Section names, headings and paragraphs
 * each go out as their own lines, and each table row becomes one line of bare or quoted cells. The
 * StreamWriter opened in the constructor overwrites any existing file and stays open until Close,
 * so every output call must come before Close. Links, images, TableBegin and TableEnd produce no
 * output.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;

namespace SyviNia.Library.Documents
{
    public sealed class CsvDocument : Document
    {
        private string filename;
        private StreamWriter writer;

        public CsvDocument(string title, string filename)
            : base(title)
        {
            this.filename = filename;
            // The false argument makes the writer overwrite an existing file rather than append to
            // it.
            writer = new StreamWriter(filename, false);
        }

        public override string GetFilename()
        {
            return filename;
        }

        public override void Close()
        {
            writer.Close();
        }

        private void Write(string Text)
        {
            // WriteLine adds its own line break after the NewLine appended here, so each heading
            // or paragraph is followed by one empty line. Section names, which already carry a
            // NewLine, are followed by two.
            writer.WriteLine(Text + System.Environment.NewLine);
        }

        private void Write(string Text, params object[] args)
        {
            Write(string.Format(Text, args));
        }

        #region Interface Implementation
        public override DocumentCapabilities Capabilities
        {
            get { return DocumentCapabilities.Section | DocumentCapabilities.Heading | DocumentCapabilities.Paragraph | DocumentCapabilities.Table | DocumentCapabilities.TableChart; }
        }

        public override void BeginSection(string name)
        {
            Write(name + System.Environment.NewLine);
        }

        public override void EndSection()
        {
            Write(System.Environment.NewLine);
        }

        public override void Heading(string heading)
        {
            Write(heading);
        }

        public override void Paragraph(string paragraph)
        {
            Write(paragraph);
        }

        public override void Link(string caption, string url)
        {
        }

        public override void Image(Image image)
        {
        }

        public override void Image(string filename)
        {
        }

        /// <summary>
        /// Leaves a value bare only when it has no comma, space or double quote. Otherwise it wraps
        /// the value in quotes and doubles inner quotes, e.g. 12,5 becomes "12,5", with its
        /// separator. Null is written as an empty cell. Every cell ends in a comma that WriteRow
        /// strips from the end of the row.
        /// </summary>
        private string Cell(string s)
        {
            if (s == null) s = "";
            if ((s.IndexOf(',') == -1) && (s.IndexOf(' ') == -1) && (s.IndexOf('"') == -1))
            {
                return s + ",";
            }
            else
            {
                return "\"" + s.Replace("\"", "\"\"") + "\",";
            }
        }

        private void WriteRow(System.Text.StringBuilder row)
        {
            // Drops the trailing comma of the last cell; a row with no cells writes an empty line.
            if (row.Length > 0) row.Length -= 1;
            writer.WriteLine(row.ToString());
            row.Length = 0;
        }

        public override void TableBegin(TableColumn[] columns, TableOptions options, DataView view)
        {
        }

        /// <summary>
        /// Header, body and footer rows are all written the same way, since the style argument is
        /// not used.
        /// </summary>
        public override void TableRow(TableRowStyle style, TableRowCell[] cells)
        {
            System.Text.StringBuilder row = new System.Text.StringBuilder();
            for (int i = 0; i < cells.Length; i++)
            {
                row.Append(Cell(cells[i].Content));
            }
            WriteRow(row);
        }

        public override void TableEnd()
        {
        }
        #endregion
    }
}
