/*
 * Defines a report writer that does not depend on the output format. Subclasses implement the
 * primitive calls: sections, headings, paragraphs, links, images, and table begin, row and end.
 * The shared Table overloads turn a DataView or a graph series collection into a fixed sequence:
 * TableBegin, an optional header row, alternating even and odd rows, an optional footer row, then
 * TableEnd. Cell text for DataView tables comes from GetDisplayValue, which defers to the
 * NeedDisplayValue delegate when one is set. The nested cell, column, option and row-style types
 * carry data from these builders to the subclasses. GetAllFiles reports the main file plus any
 * extra files a subclass created next to it.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;

using SyviNia.Library.Resources;

namespace SyviNia.Library.Documents
{
    public abstract class Document
    {
        private string title;
        private string activeStyle;
        private NeedDisplayValueEventHandler needDisplayValue;

        public abstract void Close();
        public abstract string GetFilename();

        /// <summary>
        /// Flags for the features a subclass renders; callers test them with SupportsCapability.
        /// </summary>
        public abstract DocumentCapabilities Capabilities { get; }
        public abstract void BeginSection(string name);
        public abstract void EndSection();
        public abstract void Heading(string heading);
        public abstract void Paragraph(string paragraph);
        public abstract void Link(string caption, string url);
        public abstract void Image(Image image);
        public abstract void Image(string filename);
        public abstract void TableBegin(TableColumn[] columns, TableOptions options, DataView view);
        public abstract void TableRow(TableRowStyle style, TableRowCell[] cells);
        public abstract void TableEnd();

        protected Document(string title)
        {
            this.title = title;
        }

        public string Title { get { return title; } }

        #region Implementable Members
        public virtual string ActiveStyle
        {
            get { return activeStyle; }
            set { activeStyle = value; }
        }

        /// <summary>
        /// These default style hooks do nothing, so formats without styles can receive OpenStyle
        /// and CloseStyle calls harmlessly.
        /// </summary>
        public virtual void OpenStyle(string style)
        {
        }

        public virtual void CloseStyle()
        {
        }

        public virtual void CloseStyle(string style)
        {
        }

        /// <summary>
        /// Entries are paths relative to the main file's directory; GetAllFiles joins them to that
        /// directory.
        /// </summary>
        public virtual string[] GetAdditionalFiles()
        {
            return new string[0];
        }
        #endregion

        /// <summary>
        /// True only when every requested flag is set. For example, asking for Table|Link on a
        /// format that has Table but not Link gives false.
        /// </summary>
        public bool SupportsCapability(DocumentCapabilities caps)
        {
            return ((Capabilities & caps) == caps);
        }

        /// <summary>
        /// Options are checked before anything is written. The table itself is passed unchecked to
        /// the DataView constructor.
        /// </summary>
        public void Table(DataTable table, TableOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");
            Table(new DataView(table), options);
        }

        public void Table(DataView view, TableOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");
            List<TableColumn> columns = new List<TableColumn>();
            // Rank adds a leading "#" column that holds 1-based row numbers.
            if (options.Rank) columns.Add(new TableColumn("#"));
            foreach (DataColumn column in view.Table.Columns) columns.Add(new TableColumn(column.Caption));
            List<TableRowCell> cells = new List<TableRowCell>();
            // The subclass sees the full column list, including the rank column, before any row
            // arrives.
            TableBegin(columns.ToArray(), options, view);
            if (options.Header)
            {
                cells.Clear();
                if (options.Rank) cells.Add(new TableRowCell("#"));
                foreach (DataColumn column in view.Table.Columns)
                {
                    cells.Add(new TableRowCell(column.Caption));
                }
                TableRow(TableRowStyle.Header, cells.ToArray());
            }
            // Rows follow the view's sort and filter. Because i starts at 0, the first data row is
            // RowEven.
            for (int i = 0; i < view.Count; i++)
            {
                cells.Clear();
                if (options.Rank) cells.Add(new TableRowCell((i + 1).ToString()));
                for (int j = 0; j < view.Table.Columns.Count; j++)
                {
                    // The view is passed as sender. The index j counts table columns only, not the
                    // rank column.
                    TableRowCell cell = new TableRowCell(GetDisplayValue(view, j, view[i][j]));
                    if ((view.Table.Columns[j].Caption.EndsWith(" Name", StringComparison.Ordinal)) &&
                        (!view.Table.Columns[j].Caption.StartsWith("Attachment ", StringComparison.Ordinal)))
                    {
                        cell.Hyperlink = "http://" + cell.Content;
                    }
                    // Alignment is decided by each value's own runtime type, not the column's
                    // DataType. Int, long, TimeSpan and double values are right-aligned.
                    if ((view[i][j].GetType() == typeof(int)) ||
                        (view[i][j].GetType() == typeof(long)) ||
                        (view[i][j].GetType() == typeof(TimeSpan)) ||
                        (view[i][j].GetType() == typeof(double)))
                    {
                        cell.Alignment = StringAlignment.Far;
                    }
                    cells.Add(cell);
                }
                TableRow(i % 2 == 0 ? TableRowStyle.RowEven : TableRowStyle.RowOdd, cells.ToArray());
            }
            if (options.Footer)
            {
                cells.Clear();
                if (options.Rank) cells.Add(new TableRowCell("-"));
                // The localized total label takes the place of table column 0, so the loop below
                // starts at column 1. With Rank on, a "-" fills the rank cell first.
                cells.Add(new TableRowCell(Strings.Localizer["Documents.TotalFooter"]));
                for (int i = 1; i < view.Table.Columns.Count; i++)
                {
                    DataColumn column = view.Table.Columns[i];
                    // Columns that are not int, long, double or TimeSpan keep this empty footer
                    // cell.
                    string value = "";
                    // Totals read view.Table.Rows, which is every row in the table, not only the
                    // rows the view shows. An empty table gives "-" in every footer column.
                    if (view.Table.Rows.Count == 0)
                    {
                        value = "-";
                    }
                    else if (options.AggregatesValid && (options.Aggregates.Length == view.Table.Columns.Count) && (options.Aggregates[i] == "Avg"))
                    {
                        try
                        {
                            if ((column.DataType == typeof(int)) || (column.DataType == typeof(long)) || (column.DataType == typeof(double)))
                            {
                                // DataTable.Compute evaluates the expression in its own language.
                                // The brackets let column names that contain spaces parse. The row
                                // count is inserted as a literal divisor.
                                value = GetDisplayValue(view, i, view.Table.Compute("SUM([" + column.ColumnName + "]) / " + view.Table.Rows.Count, null));
                            }
                            else if (column.DataType == typeof(TimeSpan))
                            {
                                // Compute is not used for TimeSpan columns. The spans are added
                                // here and the tick total is divided by the row count, e.g. 10, 20
                                // and 30 minutes give 60 / 3 = 20 minutes. The integer tick
                                // division truncates any remainder.
                                TimeSpan span = TimeSpan.Zero;
                                for (int j = 0; j < view.Table.Rows.Count; j++)
                                {
                                    span += (TimeSpan)view.Table.Rows[j][i];
                                }
                                value = GetDisplayValue(view, i, new TimeSpan(span.Ticks / view.Table.Rows.Count));
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure is traced, and the cell shows "error" instead of the
                            // exception stopping the table. A typical cause is a DBNull cell cast
                            // to TimeSpan or an expression Compute rejects.
                            Trace.WriteLine(String.Format("Error while calculating total for column {0}: {1}", column.ColumnName, e.ToString()));
                            value = "error";
                        }
                    }
                    else
                    {
                        try
                        {
                            if ((column.DataType == typeof(int)) || (column.DataType == typeof(long)) || (column.DataType == typeof(double)))
                            {
                                value = GetDisplayValue(view, i, view.Table.Compute("SUM([" + column.ColumnName + "])", null));
                            }
                            else if (column.DataType == typeof(TimeSpan))
                            {
                                // Same hand summation as the average branch, without the division.
                                TimeSpan total = TimeSpan.Zero;
                                for (int j = 0; j < view.Table.Rows.Count; j++)
                                {
                                    total += (TimeSpan)view.Table.Rows[j][i];
                                }
                                value = GetDisplayValue(view, i, total);
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(String.Format("Error while calculating total for column {0}: {1}", column.ColumnName, e.ToString()));
                            value = "error";
                        }
                    }
                    // Footer alignment follows the column's DataType, unlike body cells, which
                    // follow each value's runtime type.
                    cells.Add(new TableRowCell(value,
                        (column.DataType == typeof(int)) ||
                        (column.DataType == typeof(long)) ||
                        (column.DataType == typeof(TimeSpan)) ||
                        (column.DataType == typeof(double)) ? StringAlignment.Far : StringAlignment.Near));
                }
                TableRow(TableRowStyle.Footer, cells.ToArray());
            }
            TableEnd();
        }

        /// <summary>
        /// The constructor chain fills the defaults: empty text, Near alignment, no hyperlink and a
        /// Transparent background. HtmlDocument writes a bgcolor only for colours other than
        /// Transparent.
        /// </summary>
        public class TableRowCell
        {
            private string content;
            private StringAlignment alignment;
            private string hyperlink;
            private Color backColor;

            public TableRowCell() : this("")
            {
            }

            public TableRowCell(string content) : this(content, StringAlignment.Near)
            {
            }

            public TableRowCell(string content, StringAlignment alignment) : this(content, alignment, (string)null)
            {
            }

            public TableRowCell(string content, StringAlignment alignment, string hyperlink) : this(content, alignment, hyperlink, Color.Transparent)
            {
            }

            public TableRowCell(string content, StringAlignment alignment, Color backColor) : this(content, alignment, null, backColor)
            {
            }

            public TableRowCell(string content, StringAlignment alignment, string hyperlink, Color backColor)
            {
                this.content = content;
                this.alignment = alignment;
                this.hyperlink = hyperlink;
                this.backColor = backColor;
            }

            public string Content { get { return content; } set { content = value; } }
            public StringAlignment Alignment { get { return alignment; } set { alignment = value; } }
            public string Hyperlink { get { return hyperlink; } set { hyperlink = value; } }
            public Color BackColor { get { return backColor; } set { backColor = value; } }
        }

        public class TableColumn
        {
            private string name;

            public TableColumn(string name)
            {
                this.name = name;
            }

            public string Name { get { return name; } set { name = value; } }
        }

        public enum TableRowStyle { Header, RowEven, RowOdd, Footer }

        public class TableOptions
        {
            /// <summary>
            /// A single shared instance with header, footer and rank on and no aggregates. Its
            /// properties are settable, so a change made through Default affects every later user
            /// of it.
            /// </summary>
            public static TableOptions Default = new TableOptions(true, true, true, null);
            private bool header;
            private bool footer;
            private bool rank;
            /// <summary>
            /// Aggregate names indexed by table column, not counting the rank column. Only "Avg" is
            /// recognized by Table.
            /// </summary>
            private string[] aggregates;

            public TableOptions(string[] aggregates)
                : this(true, true, true, aggregates)
            {
            }

            public TableOptions(bool header, bool footer, bool rank, string[] aggregates)
            {
                this.header = header;
                this.footer = footer;
                this.rank = rank;
                this.aggregates = aggregates;
            }

            public bool Header { get { return header; } set { header = value; } }
            public bool Footer { get { return footer; } set { footer = value; } }
            public bool Rank { get { return rank; } set { rank = value; } }
            public string[] Aggregates { get { return aggregates; } set { aggregates = value; } }
            /// <summary>
            /// True when the array is non-null and non-empty. The footer also requires its length
            /// to match the column count.
            /// </summary>
            public bool AggregatesValid { get { return aggregates != null && aggregates.Length != 0; } }
        }

        /// <summary>
        /// The member names are the strings that timeUnit must match in the graph-series Table
        /// overload.
        /// </summary>
        public enum TimeUnitDuplicate { Year, Month, Day, Hour, Minute }

        /// <summary>
        /// Requires at least one series, with at least one point in the first and last series. The
        /// first series drives the layout: its point count sets the number of rows, and its point
        /// times label the first column.
        /// </summary>
        public void Table(GraphSeriesCollection gsc, string title, bool wrapped, TimeSpan wrap, TableOptions options, string timeUnit)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException for a name that is
            // not a member.
            TimeUnitDuplicate unit = (TimeUnitDuplicate)Enum.Parse(typeof(TimeUnitDuplicate), timeUnit);
            // True when the first point of the first series and the last point of the last series
            // fall on different calendar days. The row labels then include date information.
            bool hasDate = gsc[0][0].Time.Date != gsc[gsc.Count - 1][gsc[gsc.Count - 1].Count - 1].Time.Date;
            List<TableColumn> columns = new List<TableColumn>();
            columns.Add(new TableColumn(title));
            for (int i = 0; i < gsc.Count; i++) columns.Add(new TableColumn(gsc[i].Text));
            List<TableRowCell> cells = new List<TableRowCell>();
            // No DataView exists for series data, so TableBegin receives null for the view.
            TableBegin(columns.ToArray(), options, null);
            if (options.Header)
            {
                cells.Clear();
                cells.Add(new TableRowCell(title));
                for (int j = 0; j < gsc.Count; j++)
                {
                    cells.Add(new TableRowCell(gsc[j].Text));
                }
                TableRow(TableRowStyle.Header, cells.ToArray());
            }
            for (int i = 0; i < gsc[0].Count; i++)
            {
                cells.Clear();
                switch (unit)
                {
                    case TimeUnitDuplicate.Year:
                        if (wrapped)
                            cells.Add(new TableRowCell("Year " + gsc[0][i].Time.Year));
                        else
                            cells.Add(new TableRowCell(gsc[0][i].Time.Year.ToString()));
                        break;
                    case TimeUnitDuplicate.Month:
                        // Month rows show the full month name alone within one day. Across days
                        // they show the two-digit month when wrapped, or the full name plus the
                        // year when unwrapped.
                        if (hasDate)
                        {
                            if (wrapped)
                                cells.Add(new TableRowCell("Month " + gsc[0][i].Time.ToString("MM")));
                            else
                                cells.Add(new TableRowCell(gsc[0][i].Time.ToString("MMMM") + " " + gsc[0][i].Time.Year));
                        }
                        else
                        {
                            cells.Add(new TableRowCell(gsc[0][i].Time.ToString("MMMM")));
                        }
                        break;
                    case TimeUnitDuplicate.Day:
                        if (hasDate)
                        {
                            // Wrapped day rows show the day of the year (1 to 366); otherwise the
                            // short date format "d" is used.
                            if (wrapped)
                                cells.Add(new TableRowCell("Day " + gsc[0][i].Time.DayOfYear));
                            else
                                cells.Add(new TableRowCell(gsc[0][i].Time.ToString("d")));
                        }
                        else
                        {
                            cells.Add(new TableRowCell(gsc[0][i].Time.ToString("d")));
                        }
                        break;
                    case TimeUnitDuplicate.Hour:
                    case TimeUnitDuplicate.Minute:
                        // Hour and minute rows use the general short date-and-time format "g"
                        // across days, and the short time format "t" within one day.
                        if (hasDate)
                        {
                            cells.Add(new TableRowCell(gsc[0][i].Time.ToString("g")));
                        }
                        else
                        {
                            cells.Add(new TableRowCell(gsc[0][i].Time.ToString("t")));
                        }
                        break;
                    default:
                        cells.Add(new TableRowCell(gsc[0][i].Time.ToString("g")));
                        break;
                }
                for (int j = 0; j < gsc.Count; j++)
                {
                    // A series with fewer points than the first series adds no cell for this row,
                    // so the row has fewer cells than the header.
                    if (i < gsc[j].Count)
                    {
                        // Text comes from the collection's DoFormatLabel for series j and the
                        // point's Y value. The cell is right-aligned, with a background from
                        // SyviNiaColor.MixColor of the series colour, white and 0.333.
                        cells.Add(new TableRowCell(gsc.DoFormatLabel(j, gsc[j][i].Location.Y), StringAlignment.Far, SyviNiaColor.MixColor(gsc[j].ForeColor, Color.White, 0.333)));
                    }
                }
                TableRow(i % 2 == 0 ? TableRowStyle.RowEven : TableRowStyle.RowOdd, cells.ToArray());
            }
            // One SumY total per series. This layout has no rank column, so options.Rank is not
            // used here.
            if (options.Footer)
            {
                cells.Clear();
                cells.Add(new TableRowCell(Strings.Localizer["Documents.TotalFooter"]));
                for (int i = 0; i < gsc.Count; i++)
                {
                    cells.Add(new TableRowCell(gsc.DoFormatLabel(i, gsc[i].SumY()), StringAlignment.Far));
                }
                TableRow(TableRowStyle.Footer, cells.ToArray());
            }
            TableEnd();
        }

        /// <summary>
        /// Without a delegate this falls back to value.ToString(). With one, it passes the column
        /// index and value in the event args and returns whatever Text the handler leaves there.
        /// </summary>
        protected string GetDisplayValue(object sender, int column, object value)
        {
            if (needDisplayValue == null)
            {
                return value.ToString();
            }
            else
            {
                NeedDisplayValueEventArgs e = new NeedDisplayValueEventArgs(column, value);
                NeedDisplayValue(sender, e);
                return e.Text;
            }
        }

        /// <summary>
        /// The property exposes the delegate field directly, so a += through it reads the field,
        /// combines the delegates and stores the result. MultiDocumentAdapter subscribes to its
        /// children this way.
        /// </summary>
        public NeedDisplayValueEventHandler NeedDisplayValue
        {
            get { return needDisplayValue; }
            set { needDisplayValue = value; }
        }

        /// <summary>
        /// The main file always comes first. Each non-null extra path is joined to the main file's
        /// directory.
        /// </summary>
        public virtual string[] GetAllFiles()
        {
            List<string> files = new List<string>();
            string searchPath = Path.GetDirectoryName(GetFilename());
            files.Add(GetFilename());
            foreach (string file in GetAdditionalFiles())
            {
                if (file != null)
                {
                    files.Add(Path.Combine(searchPath, file));
                }
            }
            return files.ToArray();
        }
    }
}
