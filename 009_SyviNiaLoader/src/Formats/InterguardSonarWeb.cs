/*
 * Reads comma-separated export rows into a web-visit record that is reused across lines; Open
 * creates the record, Close drops it, and Detect accepts any input.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// http://www.interguardgroup.com
    /// </summary>
    [Serializable]
    [FormatInfo("InterGuard", "Sonar Web", "-")]
    [FormatSchema(typeof(Schemas.InterguardSonarWebSchema))]
    public class InterguardSonarWeb : TextFormat
    {
        private Schemas.InterguardSonarWebSchema current;

        public InterguardSonarWeb()
            : base()
        {
        }

        public override object Current
        {
            get { return this.current; }
        }

        public override bool Open()
        {
            this.current = new Schemas.InterguardSonarWebSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            this.current = null;
        }

        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            // Rows starting with Domain are header rows and are skipped.
            if (line.StartsWith("Domain", StringComparison.Ordinal))
            {
                return false;
            }

            // Exactly eight fields are required, in this order: domain, date, duration, title,
            // department, computer, user, site.
            string[] items = LoaderSupport.ExtractQuotes(line, ",");
            if (items.Length != 8)
            {
                return Issues.AddFieldCountIssue(8, items.Length, line);
            }

            current.Domain = items[0];
            DateTime xDate;
            // Each failed conversion stops the row and returns the result of reporting the issue,
            // so the record may be left partly filled.
            if(!this.TryDateTime(items[1], out xDate))
            {
                return Issues.AddIssue("Date", items[1], line);
            }

            current.DateTime = xDate;
            TimeSpan xDuration;
            // Uses TimeSpan parsing, so 01:02:03 means one hour, two minutes and three seconds.
            if(!TimeSpan.TryParse(items[2], out xDuration))
            {
                return Issues.AddIssue("Duration", items[2], line);
            }

            current.Duration = xDuration;
            current.Title = items[3];
            current.Department = items[4];
            current.Computer = items[5];
            current.User = items[6];
            WebAddress xAddress;
            if (!WebAddress.TryParse(items[7], out xAddress))
            {
                return Issues.AddIssue("Site", items[7], line);
            }

            current.Site = xAddress;
            // Rows carry no byte count, so Size is set to zero.
            current.Size = 0;

            return true;
        }
    }
}
