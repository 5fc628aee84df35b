/*
 * Parses one line of a common-style web access log into a reusable NovellBorderManagerCommonSchema
 * record that Current exposes. Open and Detect create the record, Close drops it after the base
 * class closes, and Detect judges the stream by parsing its first line. Parse cuts the line at the
 * first '[' and ']' into client address and user, a bracketed timestamp, and the request part that
 * follows. The request part goes through one of four cases: an empty quoted request, a quoted
 * request with a closing quote, a quote that never closes, or no quoted request at all.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Load a BorderManager Common file (4.5) and present it in a LogEntry
    /// </summary>
    [FormatInfo("Novell BorderManager", "BorderManager Common Log", "-")]
    [FormatSchema(typeof(NovellBorderManagerCommonSchema))]
    [Serializable]
    public class BorderManagerCommon : TextFormat
    {
        /// <summary>
        /// The current record.
        /// </summary>
        private NovellBorderManagerCommonSchema current;

        /// <summary>
        /// CLR constructor.
        /// </summary>
        public BorderManagerCommon()
        { }

        /// <summary>
        /// Gets the current record.
        /// </summary>
        /// <value>The current.</value>
        public override object Current
        {
            // The same record object is returned after every line and is overwritten by each Parse
            // call.
            get { return current; }
        }

        /// <summary>
        /// Opens this log.
        /// </summary>
        /// <returns>true on success.</returns>
        public override bool Open()
        {
            // Parse fills this record without creating it, so it is made here ahead of base.Open.
            current = new NovellBorderManagerCommonSchema();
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
                // Only the first line is parsed. An exception is kept as an Issue, and the format
                // is reported as not matching.
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // Detect can run without Open, so it makes its own record.
                    current = new NovellBorderManagerCommonSchema();
                    return Parse(reader.ReadLine());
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
            int index;
            System.Net.IPAddress sourceIP;

            // Empty lines give false without adding an issue.
            if (line == "")
                return false;

            // Only the branch with a closing quote sets these three fields. They are reset here so
            // values from the previous line don't remain.
            current.Referrer = WebAddress.Invalid;
            current.UserAgent = "";
            current.CacheStatus = "";

            // The prefix ending in "]: " is removed before brackets are searched for, so its own
            // ']' isn't taken as the end of the timestamp.
            index = line.IndexOf("]: ", StringComparison.Ordinal);
            if (index > -1)
                line = line.Substring(index + 3);
            string[] parts;

            int start = line.IndexOf('[');
            int end = line.IndexOf(']');

            // A line with no '[' or no ']' is not an entry and gives false without adding an
            // issue.
            if (start == -1 || end == -1)
                return false;

            string ip_user = line.Substring(0, start);
            string timezone_savings = line.Substring(start + 1, end - start - 1);
            string http = line.Substring(end + 1);
            // Splits into at most two parts: the client address, and everything after its first
            // space as the user text.
            parts = ip_user.Split(new char[] { ' ' }, 2);

            // An address that won't parse is recorded as an info note and replaced by
            // IPAddress.Any, rather than failing the line.
            if (!IPAddress.TryParse(parts[0], out sourceIP))
            {
                Issues.AddInfo("No Source IP Found, defaulting to 0.0.0.0.", line);
                sourceIP = IPAddress.Any;
            }
            current.SourceIP = sourceIP;

            // Spaces and dashes are trimmed from both ends, so "- - " becomes "" and "- admin"
            // becomes "admin".
            string user = parts[1].Trim().Trim('-').Trim();
            if (user == "-" || user == " ")
            {
                user = "";
            }
            current.User = user;

            parts = timezone_savings.Split(new char[] { ' ' });
            // Two space-separated parts means a "dd/MMM/yyyy:HH:mm:ss" date followed by a zone.
            // The second format accepts a one-digit day.
            if (parts.Length == 2)
            {
                DateTime dateTime;
                if (!TryDateTime(parts[0], "dd/MMM/yyyy':'HH:mm:ss", out dateTime))
                    if (!TryDateTime(parts[0], "d/MMM/yyyy':'HH:mm:ss", out dateTime))
                        return Issues.AddIssue("DateTime", parts[0], line);
                current.DateTime = dateTime;
                current.TimeOffset = LoaderSupport.GetTimeZone(parts[1]);
            }
            else if (parts.Length == 6)
            {
                // Six parts means a longer date text. The zone is the last word, and the rest goes
                // to TryDateTime with no fixed format. Any other count fails the line.
                int splitPos = timezone_savings.LastIndexOf(' ');
                string dateTimeString = timezone_savings.Substring(0, splitPos);
                string timezoneString = timezone_savings.Substring(splitPos + 1);


                DateTime dateTime;

                if (!TryDateTime(dateTimeString, out dateTime))
                    return Issues.AddIssue("DateTime", dateTimeString, line);
                current.DateTime = dateTime;
                current.TimeOffset = LoaderSupport.GetTimeZone(timezoneString);
            }
            else
                return Issues.AddIssue("DateTime", timezone_savings, line);

            string[] statusParts = null;
            // start is the " \"" that opens the request, and end is the first "\" " after it. When
            // start is -1, the search for end begins at index 0.
            start = http.IndexOf(" \"", StringComparison.Ordinal);
            end = http.IndexOf("\" ", start + 1, StringComparison.Ordinal);

            // An empty quoted request puts the closing quote two characters after start; for ` ""
            // 404 0`, start is 0 and end is 2. Method, URL and version are then blank, and status
            // and size come from the text after the quote, with "-" stored as 0.
            if (end == start + 2)
            {
                current.HttpMethod = "";
                current.Site = WebAddress.Invalid;
                current.HttpVersion = "";

                parts = http.Substring(end + 2).Split(' ');
                parts = LoaderSupport.RemoveBlanks(parts);

                string temp = parts[0];
                int temp1 = 0;
                if (temp != "-" && !int.TryParse(temp, out temp1))
                    return Issues.AddIssue("Status code", temp, line);
                current.StatusCode = temp1;

                temp = parts[1];
                long temp2 = 0;
                if (temp != "-" && !long.TryParse(temp, out temp2))
                    return Issues.AddIssue("Size", temp, line);
                current.Size = temp2;
            }
            else if (start != -1 && end != -1)
            {
                // access is the request text and misc is the text after the closing quote. access
                // is split into at most three words: one word is read as the URL alone, two as
                // method and URL.
                string access = http.Substring(start + 2, end - 1);
                string misc = http.Substring(end + 2);
                parts = access.Split(new char[] { ' ' }, 3);
                if (parts.Length == 1)
                {
                    current.HttpMethod = "";
                    current.Site = WebAddress.Parse(parts[0]);
                    current.HttpVersion = "";
                }
                else if (parts.Length == 2)
                {
                    current.HttpMethod = parts[0];
                    current.Site = WebAddress.Parse(parts[1]);
                    current.HttpVersion = "";
                }
                else if (line.EndsWith("]", StringComparison.Ordinal))
                {
                    current.HttpMethod = parts[0];
                    current.Site = WebAddress.Parse(parts[1]);
                    current.HttpVersion = "";
                    parts = statusParts = parts[2].Split(' ');
                }
                else if (parts.Length == 3)
                {
                    current.HttpMethod = parts[0];
                    current.Site = WebAddress.Parse(parts[1]);
                    // The version is the third word with trailing quotes removed.
                    current.HttpVersion = parts[2].TrimEnd('"');
                }
                // Otherwise the values after the request come from misc, split on spaces with
                // quoted text kept together. They are status and size, then optionally referrer,
                // user agent and cache status.
                if (statusParts == null)
                {
                    parts = LoaderSupport.ExtractQualified(misc, " ", '"');
                    parts = LoaderSupport.RemoveBlanks(parts);
                }
                string temp = parts[0];
                int temp1 = 0;
                if (temp != "-" && !int.TryParse(temp, out temp1))
                    return Issues.AddIssue("Status code", temp, line);
                current.StatusCode = temp1;

                temp = parts[1];
                long temp2 = 0;
                if (temp != "-" && !long.TryParse(temp, out temp2))
                    return Issues.AddIssue("Size", temp, line);
                current.Size = temp2;
                // A referrer that makes WebAddress.Parse throw is stored as WebAddress.Invalid
                // instead of failing the line.
                try
                {
                    current.Referrer = parts.Length > 2 ? WebAddress.Parse(parts[2]) : WebAddress.Invalid;
                }
                catch
                {
                    current.Referrer = WebAddress.Invalid;
                }
                current.UserAgent = parts.Length > 3 ? parts[3] : "";
                current.CacheStatus = parts.Length > 4 ? parts[4] : "";
            }
            else if (start != -1 && end == -1)
            {
                // A quote that opens but never closes: the rest, without outer spaces and quotes,
                // is read as method, URL and version where present. "invalid:" is parsed when no
                // URL is there, and status and size are 0.
                string[] items = http.Trim(' ', '"').Split(' ');
                current.HttpMethod = items.Length >= 1 ? items[0] : "";
                current.Site = WebAddress.Parse(items.Length >= 2 ? items[1] : "invalid:");
                current.HttpVersion = items.Length >= 3 ? items[2] : "";
                current.StatusCode = 0;
                current.Size = 0;
            }
            else
            {
                // No quoted request: the words are read as URL, status and size. Method and
                // version are set to "-", with an info note for each.
                parts = http.Trim().Split(' ');
                parts = LoaderSupport.RemoveBlanks(parts);

                Issues.AddInfo("HTTP Method not found.", line);
                current.HttpMethod = "-";
                current.Site = WebAddress.Parse(parts[0]);
                Issues.AddInfo("HTTP Version not found.", line);
                current.HttpVersion = "-";
                string temp = parts[1];
                int temp1 = 0;
                if (temp != "-" && !int.TryParse(temp, out temp1))
                    return Issues.AddIssue("Status code", temp, line);
                current.StatusCode = temp1;

                temp = parts[2];
                long temp2 = 0;
                if (temp != "-" && !long.TryParse(temp, out temp2))
                    return Issues.AddIssue("Size", temp, line);
                current.Size = temp2;
            }

            // Reaching this point means every value the chosen branch needed has parsed.
            return true;
        }
    }
}
