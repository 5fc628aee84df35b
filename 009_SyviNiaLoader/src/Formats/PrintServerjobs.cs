/*
 * Reads print-job lines of nine comma-separated fields into a PrintServerLogSchema record. The
 * fields are owner, printer, start, end, pages, size, completion code, job name and PDL. Detect
 * accepts any input without reading it.
 */
using System;
using SyviNia.Library;
using System.Windows.Forms;
using SyviNia.Loader.Formats.Schemas;


namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Print Server Jobs Format
    /// </summary>
    /// 
    [Serializable]
    [FormatInfo("Print Server Log", "Print Server Jobs", "-")]
    [FormatSchema(typeof (PrintServerLogSchema))]
    public class PrintServerjobs : TextFormat
    {
        #region Property Initialisers
        protected PrintServerLogSchema current;
        public override object Current
        {
            get { return current; }
        }
        #endregion
        #region Methods

        public PrintServerjobs()
            : base()
        {
        }

        public override bool Open()
        {
            current = new PrintServerLogSchema();
            return base.Open();
        }
        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            return true;
        }
        protected override bool Parse(string line)
        {
            string[] fields = LoaderSupport.ExtractStrings(line, ",");
            // A wrong field count is recorded as an issue; a line with fewer than 9 fields is skipped.
            if (fields.Length != 9)
            {
                Issues.AddUnsupportedLogLineIssue(line);
                if (fields.Length < 9)
                    return false;
            }
            // A line with more than 9 fields is still read, using only its first nine.
            current.JobOwner = fields[0];
            current.PrinterName = fields[1];
            DateTime dt;
            if (!LoaderSupport.TryDateTime(fields[2], out dt))
                return Issues.AddIssue("DateTime",fields[2], line);
            current.DateTime = dt;
            if (!LoaderSupport.TryDateTime(fields[3], out dt))
                return Issues.AddIssue("DateTime", fields[3], line);
            // Duration is the second timestamp minus the first, so it is negative if the end is
            // earlier than the start.
            current.Duration = dt - current.DateTime;
            long nbr = 0;
            // Pages and job size must both be whole numbers; either one failing stops the line.
            if(!Int64.TryParse(fields[4], out nbr))
                return Issues.AddIssue("Pages", fields[4], line);
            current.Pages = nbr;
            if (!Int64.TryParse(fields[5], out nbr))
                return Issues.AddIssue("Job Size", fields[5], line);
            current.Size = nbr;
            current.CompletitionCode = fields[6];
            current.JobName = fields[7];
            current.PDL = fields[8];
            return true;
        }


        #endregion
    }
}
