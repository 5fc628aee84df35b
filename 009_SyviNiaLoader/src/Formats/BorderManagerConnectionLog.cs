using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Load a BorderManager Connection Log file and present it in a LogEntry
    /// </summary>
    [FormatInfo("Novell BorderManager", "BorderManager Connection Log", "-")]
    [FormatSchema(typeof(NovellBorderManagerConnectionLogSchema))]
    [Serializable]
    public class BorderManagerConnectionLog : TextFormat
    {
        /// <summary>
        /// The current record.
        /// </summary>
        private NovellBorderManagerConnectionLogSchema current;

        /// <summary>
        /// CLR constructor.
        /// </summary>
        public BorderManagerConnectionLog()
        { }

        /// <summary>
        /// Gets the current record.
        /// </summary>
        /// <value>The current.</value>
        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Opens this log.
        /// </summary>
        /// <returns>true on success.</returns>
        public override bool Open()
        {
            current = new NovellBorderManagerConnectionLogSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detects this instance.
        /// </summary>
        /// <returns>true on success.</returns>
        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    string line = reader.ReadLine();

                    // Rotation notices are skipped to reach the first real entry; a file holding
                    // only such lines ends with a null line and throws, which is reported as an
                    // issue.
                    while (line.Contains("logfile turned over"))
                        line = reader.ReadLine();

                    current = new NovellBorderManagerConnectionLogSchema();
                    return Parse(line);
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Parses the specified line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>true if the entry is valid, otherwise false.</returns>
        protected override bool Parse(string line)
        {
            DateTime resultDateTime;
            long iD;

            // A rotation notice is not an entry and is skipped without raising an issue.
            if (line.Contains("logfile turned over"))
                return false;

            // The last ": " separates the header from the connection details; a line without it
            // makes Substring throw.
            int split = line.LastIndexOf(": ", StringComparison.Ordinal);
            string left = line.Substring(0, split);
            string right = line.Substring(split + 2);

            // Six characters past the first colon is the end of "HH:mm:ss", e.g. "Jun 22 09:38:00"
            // ends at index 15.
            int splitTime = left.IndexOf(':') + 6;
            string leftTime = left.Substring(0, splitTime);
            string leftAuthent = left.Substring(splitTime + 1);
            // The log has no year, so 1970 is used only to make the text parse; the leap year 1972
            // is used when the date is February 29.
            string fullDateTime = "1970 " + leftTime;
            if (!TryDateTime(fullDateTime, "yyyy MMM d HH:mm:ss", out resultDateTime)
                && !TryDateTime("1972 " + leftTime, "yyyy MMM d HH:mm:ss", out resultDateTime))
                return Issues.AddIssue("DateTime", fullDateTime, line);
            current.DateTime = resultDateTime;
            string[] parts = leftAuthent.Split(new char[] { ' ' }, 3);
            current.Username = parts[0];
            if (parts.Length == 3)
            {
                parts[2] = parts[2].Trim(':');
                if (long.TryParse(parts[2], out iD))
                    current.ID = iD;
                else
                    return Issues.AddIssue("ID", parts[2], line);
            }
            else
            {
                current.ID = 0;
                Issues.AddInfo("ID is not present in the log, defaulting to 0.", line);
            }

            // The details are "src,dst, status, comment", so parts[0] still holds both endpoints
            // joined by a comma.
            parts = LoaderSupport.ExtractStrings(right, ", ");
            parts = LoaderSupport.RemoveBlanks(parts);
            parts[0] = parts[0].Trim();

            int split1 = parts[0].IndexOf(',');
            string left1 = parts[0].Substring(0, split1);
            string right1 = parts[0].Substring(split1 + 1).Trim(',');
            IPEndPoint iPEndPoint;
            if (LoaderSupport.TryParseIPEndPoint(left1, out iPEndPoint))
                current.SourceIPPort = iPEndPoint;
            else
                return Issues.AddIssue("Source IP", left1, line);
            if (LoaderSupport.TryParseIPEndPoint(right1, out iPEndPoint))
                current.DestinationIPPort = iPEndPoint;
            else
                return Issues.AddIssue("Destination IP", right1, line);

            current.Status = parts[1];
            current.Comment = parts[2];
            // This log carries no byte count.
            current.Size = 0;
            return true;
        }
    }
}
