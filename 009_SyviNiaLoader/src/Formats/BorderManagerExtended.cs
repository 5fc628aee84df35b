using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Load a BorderManager Extended file and present it in a LogEntry
    /// </summary>
    [FormatInfo("Novell BorderManager", "BorderManager Extended Log", "-")]
    [FormatSchema(typeof(NovellBorderManagerExtendedSchema))]
    [Serializable]
    public class BorderManagerExtended : TextFormat
    {
        /// <summary>
        /// The current record.
        /// </summary>
        private NovellBorderManagerExtendedSchema current;

        /// <summary>
        /// CLR constructor.
        /// </summary>
        public BorderManagerExtended()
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
            current = new NovellBorderManagerExtendedSchema();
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

                    // A "#Version: 1.0" header alone is enough to accept the file; otherwise
                    // comment lines are skipped and the first data line must parse.
                    if (line.StartsWith("#Version: 1.0", StringComparison.Ordinal))
                    {
                        return true;
                    }

                    while (line.StartsWith("#", StringComparison.Ordinal))
                        line = reader.ReadLine();

                    current = new NovellBorderManagerExtendedSchema();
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
            int number;
            DateTime resultDateTime;
            TimeSpan timeOffset;
            System.Net.IPAddress resultIP;

            /* Example File (Version 1.0)
             * http://www.novell.com/documentation/bo_v41/gw5_docs/ph_html/loganlys/e644.html (Extended format)
            152 [16/Feb/2000:08:38:02 -0700] 18 1.2.3.4 GET http://1.2.3.4:80/some/path HTTP/1.0 "Mozilla/1.0 (http://www.mozilla.com/)" - 0
            49 [16/Feb/2000:08:38:04 -0700] 05 1.2.3.4 GET http://www.novell.com/imagefile.gif HTTP/1.0 "Mozilla/1.0 (http://www.mozilla.com/)" - 0
            60 [16/Feb/2000:08:38:04 -0700] 18 1.2.3.4 GET http://www.novell.com/favicon.ico HTTP/1.0 "Mozilla/1.0 (http://www.mozilla.com/)" - 2
             */
            if (line[0] == '#')
                return false;
            // A line holding only a quote is skipped.
            if (line == "\"")
                return false;
            // At most seven parts, so the whole tail from the URL on stays in parts[6] for
            // quote-aware splitting.
            string[] parts = line.Split(new char[] { ' ' }, 7);
            if (parts.Length < 7)
                return Issues.AddFieldCountIssue(7, parts.Length, line);
            current.User = "";

            if (int.TryParse(parts[0], out number))
                current.Cached = number;
            else
                return Issues.AddIssue("Cached", parts[0], line);

            if (!TryDateTime(parts[1].TrimStart('['), "dd/MMM/yyyy':'HH:mm:ss", out resultDateTime))
                return Issues.AddIssue("DateTime", parts[1].TrimStart('['), line);
            current.DateTime = resultDateTime;
            // The zone token "-0700]" becomes "-07:00" for TimeSpan.TryParse; if that fails the
            // format's default offset is used.
            if (!TimeSpan.TryParse(parts[2].Insert(3, ":").TrimEnd(']').TrimStart('+'), out timeOffset))
                timeOffset = base.Offset;
            current.TimeOffset = timeOffset;

            if (IPAddress.TryParse(parts[4], out resultIP))
                current.SourceIP = resultIP;
            else
                return Issues.AddIssue("Source IP", parts[4], line);
            current.Method = parts[5];
            parts = LoaderSupport.ExtractQualified(parts[6], " ", '"');
            current.Site = WebAddress.Parse(parts[0].Trim());
            current.HttpVersion = "";
            if (parts.Length > 1)
                current.HttpVersion = parts[1];
            current.UserAgent = "";
            if (parts.Length > 2)
                current.UserAgent = parts[2];
            current.User = "";
            if (parts.Length > 3)
                current.User = parts[3];
            // This layout has no size field, so every entry is recorded as 0 bytes.
            current.Size = 0;

            return true;
        }
    }
}
