/*
 * Parses iPrism v4+ syslog lines whose message follows the text "iprism: " and holds tab-separated
 * columns, where "<009>" is also accepted as a separator by first turning it into a tab. Two
 * record types are filled: a 14-column HTTP access record when the first column starts with "WEB",
 * and an IM/P2P access record when there are 7 or 9 columns. Open creates one instance of each,
 * and Parse overwrites the matching one and then points current at it, so the object behind
 * Current can change type between lines. Close releases all three references.
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using System.Net;
    using SyviNia.Library;
    using SyviNia.Loader.Formats.Schemas;

    [Serializable]
    [FormatInfo("iPrism", "iPrism Syslog v4+", ""), FormatSchema(typeof(IPrismHTTPAccessSyslogLogSchema)), FormatSchema(typeof(IPrismIMP2PAccessSyslogLogSchema))]
    public class iPrismSyslogv4 : TextFormat
    {
        private object current;
        private SyviNia.Loader.Formats.Schemas.IPrismIMP2PAccessSyslogLogSchema currentIMP2;
        private SyviNia.Loader.Formats.Schemas.IPrismHTTPAccessSyslogLogSchema currentHTTP;

        public iPrismSyslogv4()
        {
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
            this.currentIMP2 = null;
            this.currentHTTP = null;
        }

        public override bool Detect()
        {
            IssueCollection issues;
            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(base.GetStream()))
                {
                    string firstLine = reader.ReadLine();
                    // The line must split into exactly two pieces around "iprism: ", the syslog
                    // prefix and the message.
                    string[] fields = LoaderSupport.ExtractStrings(firstLine, "iprism: ");

                    if (fields.Length != 2)
                        return false;

                    // Turning "<009>" into a tab lets a single Split handle both separators.
                    if (fields[1].Contains("<009>"))
                        fields[1] = fields[1].Replace("<009>", "\t");

                    string[] fields2 = fields[1].Split('\t');

                    // Detection accepts 14, 7 or 9 fields, the same counts that Parse accepts.
                    if (fields2.Length == 14 || fields2.Length == 7 || fields2.Length == 9)
                        return true;
                    else
                        return false;

                }
            }
            catch (Exception exception)
            {
                issues = base.Issues;
                issues.Add(new Issue(exception));
                return false;
            }
        }

        public override bool Open()
        {
            this.current = null;
            currentIMP2 = new IPrismIMP2PAccessSyslogLogSchema();
            currentHTTP = new IPrismHTTPAccessSyslogLogSchema();
            return base.Open();
        }

        protected override bool Parse(string line)
        {
            try
            {
                // Empty lines and syslog repeat notices return false without recording an issue.
                if (line == "")
                    return false;

                if (line.Contains("last message repeated"))
                    return false;

                string[] fields = LoaderSupport.ExtractStrings(line, "iprism: ");
                if (fields.Length == 2)
                {
                    if (fields[1].Contains("<009>"))
                        fields[1] = fields[1].Replace("<009>", "\t");

                    string[] fields2 = fields[1].Split('\t');

                    // Only the first column selects the HTTP layout, and such a line must then
                    // have exactly 14 columns.
                    if (fields2[0].StartsWith("WEB", StringComparison.Ordinal))  // IPRISM_HTTP_ACCESS
                    {
                        if (fields2.Length != 14)
                            return Issues.AddFieldCountIssue(14, fields2.Length, line);

                        return ParseHttp(fields2, line);
                    }
                    else if (fields2.Length == 7 || fields2.Length == 9) // IPRISM_IM_P2P_ACCESS
                    {
                        // Any non-WEB line with 7 or 9 columns is treated as IM/P2P.
                        return ParseIMP2P(fields2, line);
                    }

                    // Other counts are reported against the 14 columns of the HTTP layout.
                    return Issues.AddFieldCountIssue(14, fields2.Length, line);
                }
                else
                    return base.Issues.AddUnsupportedLogLineIssue(line);
            }
            catch (Exception exception)
            {
                base.Issues.Add(new Issue(exception, line));
                return false;
            }
        }

        protected bool ParseHttp(string[] fields, string line)
        {
            currentHTTP.Type = fields[0];
            currentHTTP.Protocol = fields[1];

            DateTime time;
            // An unparsable epoch time is not reported.
            LoaderSupport.TryParseUnixTime(fields[2], out time);
            currentHTTP.DateTime = time;

            currentHTTP.Action = fields[3];
            // Reset so a host from an earlier line does not remain when column 4 has no suffix.
            currentHTTP.Host = "";

            if (fields[4].Contains("("))
            {
                string temp = fields[4].Substring(fields[4].IndexOf('(') + 1).Trim();
                currentHTTP.Host = temp.TrimEnd(new char[] { ')' });

                fields[4] = fields[4].Substring(0, fields[4].IndexOf('(') - 1);
            }

            IPAddress sourceIP;
            // The address is required; the host suffix has to be removed above for it to parse.
            if (!IPAddress.TryParse(fields[4], out sourceIP))
                return base.Issues.AddIssue("Source IP", fields[4], line);
            currentHTTP.SourceIP = sourceIP;

            currentHTTP.Profile = fields[5];
            currentHTTP.User = fields[6];
            Int64 bytes;
            // Size and status code are not checked: a failed parse stores 0.
            Int64.TryParse(fields[7], out bytes);
            currentHTTP.Size = bytes;
            currentHTTP.Site = WebAddress.Parse(fields[8]);
            // Categories are split on commas into an array.
            currentHTTP.Category = LoaderSupport.ExtractStrings(fields[9], ",");
            currentHTTP.Duration = LoaderSupport.ConvertSecondsToTimeSpan(fields[10]);
            currentHTTP.HttpMethod = fields[11];
            int temp2;
            int.TryParse(fields[12], out temp2);
            currentHTTP.StatusCode = temp2;
            currentHTTP.Mime = fields[13];
            current = currentHTTP;
            return true;
        }

        protected bool ParseIMP2P(string[] fields, string line)
        {
            IPAddress sourceIP;
            // Seven columns carry no time column, so DateTime is set to DateTime.MinValue and no
            // host suffix is looked for.
            if (fields.Length == 7)  // no datetime
            {
                currentIMP2.DateTime = DateTime.MinValue;
                currentIMP2.Type = fields[0];
                currentIMP2.Protocol = fields[1];
                currentIMP2.Action = fields[2];
                if (!IPAddress.TryParse(fields[3], out sourceIP))
                    return base.Issues.AddIssue("Remote Host", fields[3], line);
                currentIMP2.SourceIP = sourceIP;
                currentIMP2.Profile = fields[4];
                currentIMP2.User = fields[5];
                currentIMP2.Application = fields[6];
                // Cleared so values from an earlier nine-column line do not remain.
                currentIMP2.Unknown = "";
                currentIMP2.Host = "";
            }
            else
            {
                // Nine columns follow the HTTP layout for the first five, then profile, user,
                // application and a last column stored in Unknown.
                currentIMP2.Type = fields[0];
                currentIMP2.Protocol = fields[1];

                DateTime time;
                LoaderSupport.TryParseUnixTime(fields[2], out time);
                currentIMP2.DateTime = time;

                currentIMP2.Action = fields[3];
                currentIMP2.Host = "";

                // Same "address (host)" split as in ParseHttp.
                if (fields[4].Contains("("))
                {
                    string temp = fields[4].Substring(fields[4].IndexOf('(') + 1).Trim();
                    currentIMP2.Host = temp.TrimEnd(new char[] { ')' });

                    fields[4] = fields[4].Substring(0, fields[4].IndexOf('(') - 1);
                }
                if (!IPAddress.TryParse(fields[4], out sourceIP))
                    return base.Issues.AddIssue("Source IP", fields[4], line);
                currentIMP2.SourceIP = sourceIP;
                currentIMP2.Profile = fields[5];
                currentIMP2.User = fields[6];
                currentIMP2.Application = fields[7];
                currentIMP2.Unknown = fields[8];
            }
            current = currentIMP2;
            return true;
        }

        public override object Current
        {
            get
            {
                return this.current;
            }
        }
    }
}
