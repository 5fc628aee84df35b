using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;

namespace SyviNia.Library.Documents
{
    /// <summary>
    /// Writes the report as plain text: numbered section titles underlined, paragraphs, and
    /// tables with their columns padded to the widest cell (numbers right-aligned). Links show
    /// their address; images are left out.
    /// </summary>
    public sealed class TextDocument : Document
    {
        private string filename;
        private StreamWriter writer;
        /// <summary>
        /// There is one counter per open level; the last one counts the sections at the current
        /// depth.
        /// </summary>
        private List<int> sections = new List<int>(new int[] { 0 });
        private List<Document.TableRowCell[]> rows = new List<Document.TableRowCell[]>();

        public TextDocument(string title, string filename)
            : base(title)
        {
            this.filename = filename;
            // Passing false overwrites any existing file.
            writer = new StreamWriter(filename, false);
            writer.WriteLine(title);
            writer.WriteLine(new string('=', title.Length));
            writer.WriteLine();
        }

        public override string GetFilename()
        {
            return filename;
        }

        public override void Close()
        {
            writer.Close();
        }

        public override DocumentCapabilities Capabilities
        {
            get { return DocumentCapabilities.Section | DocumentCapabilities.Heading | DocumentCapabilities.Paragraph | DocumentCapabilities.Link | DocumentCapabilities.Table | DocumentCapabilities.TableChart; }
        }

        /// <summary>
        /// Titles are numbered by nesting, e.g. the second section inside the first reads "1.2.".
        /// </summary>
        public override void BeginSection(string name)
        {
            // With counters [1, 0] inside section 1, this makes [1, 1] and the title "1.1."; a 0
            // is then pushed for its subsections.
            sections[sections.Count - 1]++;
            string number = "";
            foreach (int section in sections)
            {
                number += section + ".";
            }
            sections.Add(0);
            string line = number + " " + name;
            writer.WriteLine(line);
            writer.WriteLine(new string('-', line.Length));
            writer.WriteLine();
        }

        public override void EndSection()
        {
            // This drops the subsection counter. Begin and End calls must pair, or numbering
            // continues at the wrong level.
            sections.RemoveAt(sections.Count - 1);
            writer.WriteLine();
        }

        public override void Heading(string heading)
        {
            writer.WriteLine(heading.ToUpper());
            writer.WriteLine();
        }

        public override void Paragraph(string paragraph)
        {
            writer.WriteLine(paragraph);
            writer.WriteLine();
        }

        public override void Link(string caption, string url)
        {
            writer.WriteLine("{0} <{1}>", caption, url);
            writer.WriteLine();
        }

        public override void Image(Image image)
        {
        }

        public override void Image(string filename)
        {
        }

        public override void TableBegin(TableColumn[] columns, TableOptions options, DataView view)
        {
            // Columns and options are not used; the widths come from the cell text.
            rows.Clear();
        }

        public override void TableRow(TableRowStyle style, TableRowCell[] cells)
        {
            rows.Add(cells);
        }

        /// <summary>
        /// The table is written once all rows are known, so every column gets one width.
        /// </summary>
        public override void TableEnd()
        {
            List<int> widths = new List<int>();
            foreach (TableRowCell[] cells in rows)
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    // A null cell counts as empty. A row with more cells than any row before it
                    // adds columns.
                    int length = (cells[i].Content ?? "").Length;
                    if (i == widths.Count) widths.Add(length);
                    else widths[i] = Math.Max(widths[i], length);
                }
            }
            foreach (TableRowCell[] cells in rows)
            {
                StringBuilder line = new StringBuilder();
                for (int i = 0; i < cells.Length; i++)
                {
                    string content = cells[i].Content ?? "";
                    if (i > 0) line.Append("  ");
                    // Far alignment is right-aligned, which is how numbers are set.
                    line.Append(cells[i].Alignment == StringAlignment.Far ? content.PadLeft(widths[i]) : content.PadRight(widths[i]));
                }
                // TrimEnd drops the padding after the last column.
                writer.WriteLine(line.ToString().TrimEnd());
            }
            writer.WriteLine();
            // The rows are cleared so the next table does not repeat them.
            rows.Clear();
        }
    }
}
