/*
 * Parses tab-separated iPrism monitor log lines into one reusable IPrismMonitorLogSchema record,
 * exposed through Current. Detect reads only the first line and accepts it when its tab count
 * matches the schema's column count or its first column is "WEB". Open must run before Parse,
 * since Parse writes into the record Open creates; Close drops it. Parse picks a layout per line:
 * a leading "WEB" column moves most columns one place to the right, so Parse2 reads different
 * indexes from Parse1.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("iPrism", "iPrism Monitor Log", "?3?")]
    [FormatSchema(typeof(IPrismMonitorLogSchema))]
    public class iPrismMonitor : TextFormat
    {
        /// <summary>
        /// The single record that every parsed line overwrites; Current returns this same instance,
        /// so a caller must read it before the next line is parsed.
        /// </summary>
        IPrismMonitorLogSchema current;

        public iPrismMonitor() {}

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new IPrismMonitorLogSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(this.GetStream()))
                {
                    // An empty stream makes ReadLine return null, so Split throws and the catch
                    // reports the issue and returns false.
                    string[] fields = reader.ReadLine().Split('\t');
                    current = new IPrismMonitorLogSchema();
                    // A schema instance is created here too, because the expected column count
                    // comes from Count on an instance.
                    return (fields.Length == current.Count() || fields[0] == "WEB");
                }
            }
            catch (Exception error)
            {
                base.Issues.Add(new Issue(error));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            if (line.StartsWith("WEB", StringComparison.Ordinal)) { return Parse2(line); }
            else { return Parse1(line); }
        }

        private bool Parse1(string line)
        {
            try
            {
                string[] fields = line.Split('\t');
                // A line with more or fewer columns than the schema is reported and skipped before
                // any column is read by index.
                if (fields.Length != current.Count())
                    return base.Issues.AddFieldCountIssue(current.Count(), fields.Length, line);

                DateTime datetime;
                if (!base.TryDateTime(fields[0], out datetime))
                    return base.Issues.AddIssue("DateTime", fields[0], line);
                current.DateTime = datetime;
                DateTime timestamp;
                // A failed epoch parse is not reported; the record keeps whatever TryParseUnixTime
                // leaves in timestamp.
                LoaderSupport.TryParseUnixTime(fields[1], out timestamp);
                current.Timestamp = timestamp;
                current.User = fields[2];
                current.Profile = fields[3];
                IPAddress sourceIP;
                // An unparsable address is not reported; IPAddress.TryParse then yields null, and
                // that null becomes SourceIP.
                IPAddress.TryParse(fields[4], out sourceIP);
                current.SourceIP = sourceIP;
                current.Categories = fields[5];
                current.CategoryCodes = fields[6];
                current.Action = fields[7];
                current.Site = WebAddress.Parse(fields[8]);
                // This layout has no size column, so Size is set to 0 rather than keeping the
                // previous line's value.
                current.Size = 0;
                return true;
            }
            catch (Exception error)
            {
                base.Issues.Add(new Issue(error, line));
                return false;
            }
        }

        private bool Parse2(string line)
        {
            // Empty entries are kept, so an empty column does not shift later indexes.
            string[] fields = line.Split('\t');
            DateTime datetime;
            if (!base.TryDateTime(fields[1], out datetime))
                return base.Issues.AddIssue("DateTime", fields[1], line);
            current.DateTime = datetime;
            DateTime timestamp;
            LoaderSupport.TryParseUnixTime(fields[2], out timestamp);
            current.Timestamp = timestamp;
            current.User = fields[3];
            current.Profile = fields[4];
            long tempLong;
            IPAddress sourceIP;
            // Unlike Parse1, here an unparsable source address rejects the line with an issue.
            if (!IPAddress.TryParse(fields[5], out sourceIP))
                return base.Issues.AddIssue("SourceIP", fields[5], line);
            current.SourceIP = sourceIP;
            current.Categories = fields[6];
            current.CategoryCodes = fields[7];
            current.Action = fields[8];
            // Size is required in this layout: "2048" gives 2048, while "" or "n/a" rejects the
            // line.
            if (!long.TryParse(fields[9], out tempLong))
                return base.Issues.AddIssue("Size", fields[9], line);
            current.Size = tempLong;
            // The site is taken from column 11; column 10 is not read.
            current.Site = WebAddress.Parse(fields[11]);
            return true;
        }
    }
}
