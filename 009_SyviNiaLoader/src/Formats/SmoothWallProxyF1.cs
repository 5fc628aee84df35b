/*
 * Parses a proxy log into a reusable schema exposed through Current, accepting two record forms. A
 * "Date:" line sets logDate. After that, a line of three space-separated tokens is read by
 * ShortParse as a time, a source address and a URL, with the time added to that date. Other lines
 * must be tab-separated with seven or eight columns. They carry the URL, action and method either
 * as separate columns or packed into one quoted, comma-separated column. Detect accepts a stream
 * whose first line is the fixed title and otherwise tries to parse the second line.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("SmoothWall", "Proxy", "-")]
    [FormatSchema(typeof(SmoothWallProxySchema))]
    public class SmoothWallProxyF1 : TextFormat {
        private SmoothWallProxySchema current;
        /// <summary>
        /// DateTime.MinValue means no usable "Date:" line has been seen. Short records are only
        /// tried when a date is set, and Open resets it.
        /// </summary>
        protected DateTime logDate = DateTime.MinValue;
        public SmoothWallProxyF1() { }

        public override object Current {
            get {
                return current;
            }
        }

        public override bool Open() {
            current = new SmoothWallProxySchema();
            logDate = DateTime.MinValue;
            return base.Open();
        }

        public override void Close() {
            current = null;
            base.Close();
        }

        public override bool Detect() {
            try {
                using (StreamReader sr = new StreamReader(GetStream())) {
                    // When the first line is not the title, that line is discarded and the second
                    // line decides. A fresh record is made for Parse to fill.
                    if (sr.ReadLine() == "SmoothWall proxy log") return true;
                    current = new SmoothWallProxySchema();
                    return Parse(sr.ReadLine());
                }
            } catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// The short form carries no user, method, size, action or reason, so all of them are
        /// reset. A logDate at midnight plus a time of "10:11:12" gives 10:11:12 on that day.
        /// </summary>
        protected bool ShortParse(string[] fields, string line) {
            current.User = "";

            TimeSpan TS;
            if (!TimeSpan.TryParse(fields[0], out TS)) {
                return Issues.AddIssue("TimeSpan", fields[0], line);
            }
            current.DateTime = logDate + TS;

            IPAddress sourceIP;
            if (!IPAddress.TryParse(fields[1], out sourceIP)) {
                return Issues.AddIssue("SourceIP", fields[1], line);
            }
            current.SourceIP = sourceIP;

            current.Site = WebAddress.Parse(fields[2]);

            current.HttpMethod = "";
            current.Size = 0;
            current.Action = "";
            current.Reason = "";

            return true;
        }

        protected override bool Parse(string line) {
            if (line == "") return false;
            if (line == "SmoothWall proxy log") return false;
            if (line.StartsWith("Source IP:", StringComparison.Ordinal)) return false;
            if (line.StartsWith("Ignore filter:", StringComparison.Ordinal)) return false;
            DateTime tempDateTime;
            string[] fields;
            IPAddress tempIP;
            long tempSize;

            if (line.StartsWith("Date:", StringComparison.Ordinal)) {
                // The text after the first ": " is parsed as "dd MMMM", a day and a full month
                // name. On failure, logDate returns to MinValue, which turns short-record parsing
                // off. The line itself returns false.
                string dtString = line.Substring(line.IndexOf(": ", StringComparison.Ordinal) + 2);
                if (!TryDateTime(dtString, "dd MMMM", out logDate)) logDate = DateTime.MinValue;
                return false;
            }
            if (logDate != DateTime.MinValue) {
                fields = line.Split(' ');
                // A three-token line counts as a short record only while a date is set. Otherwise
                // it falls through to the tab check, which rejects it.
                if (fields.Length == 3) return ShortParse(fields, line);
            }

            fields = line.Split('\t');
            // Seven or eight tab columns are accepted. Column 0 is a "yyyy.M.d H:mm:ss" timestamp,
            // column 1 the user and column 2 the source address; an empty address gives
            // IPAddress.Any.
            if (fields.Length != 7 && fields.Length != 8) return Issues.AddFieldCountIssue(6, fields.Length, line);

            if (!TryDateTime(fields[0], "yyyy.M.d H:mm:ss", out tempDateTime)) return Issues.AddIssue("DateTime", fields[0], line);
            current.DateTime = tempDateTime;

            current.User = fields[1];

            tempIP = IPAddress.Any;
            if (fields[2] != "" && !IPAddress.TryParse(fields[2], out tempIP)) return Issues.AddIssue("SourceIP", fields[2], line);
            current.SourceIP = tempIP;

            // A column starting with a quote is split as quoted comma values. With exactly three
            // parts, they are the URL, action and method; the next column is the size and the one
            // after is the reason. With any other count, the column is read below as a plain URL.
            if (fields[3].StartsWith("\"", StringComparison.Ordinal)) {
                string[] parts = LoaderSupport.ExtractQuotes(fields[3], ",");
                if (parts.Length == 3) {
                    current.Site = WebAddress.Parse(parts[0]);
                    current.Action = parts[1];
                    current.HttpMethod = parts[2].Trim('"');

                    tempSize = 0;
                    if (fields[4] != "" && !long.TryParse(fields[4], out tempSize)) return Issues.AddIssue("Size", fields[4], line);
                    current.Size = tempSize;

                    current.Reason = fields[5];

                    return true;
                }
            }
            current.Site = WebAddress.Parse(fields[3]);

            current.Action = fields[4];

            current.HttpMethod = fields[5];

            tempSize = 0;
            // An empty size column means zero. The eighth column, when present, is the reason.
            if (fields[6] != "" && !long.TryParse(fields[6], out tempSize)) return Issues.AddIssue("Size", fields[6], line);
            current.Size = tempSize;

            current.Reason = "";
            if (fields.Length == 8) current.Reason = fields[7];

            return true;
        }
    }    
}
