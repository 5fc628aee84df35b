/*
 * Parses iPrism syslog lines in two layouts behind one reader: a WELF key=value message and a
 * standard message of tab-separated or "<009>"-separated columns. Both layouts follow a "]: " or
 * "]:\t" marker that splits the line into a syslog prefix and the message. Open creates one record
 * per layout, Parse fills whichever one the line matches and then points current at it, so the
 * type returned by Current can change from line to line. Detect and Parse share the marker and
 * separator rules, but Detect recognises WELF by counting 15 key/value pairs, while Parse routes
 * on the text " id=".
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using System.IO;
    using System.Net;
    using SyviNia.Library;
    using SyviNia.Loader.Formats.Schemas;

    [Serializable]
    [FormatInfo("iPrism", "iPrism Syslog", "?3?"), FormatSchema(typeof(IPrismStandardSyslogLogSchema)), FormatSchema(typeof(IPrismWELFSyslogLogSchema))]
    public class iPrismSyslog : KeyValueFormat
    {
        /// <summary>
        /// Holds either currentWELF or currentStandard after a successful parse; Open resets it to
        /// null until a line succeeds.
        /// </summary>
        private object current;
        private SyviNia.Loader.Formats.Schemas.IPrismWELFSyslogLogSchema currentWELF;
        private SyviNia.Loader.Formats.Schemas.IPrismStandardSyslogLogSchema currentStandard;

        public iPrismSyslog()
        {
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
            this.currentWELF = null;
            this.currentStandard = null;
        }

        public override bool Detect()
        {
            IssueCollection issues;
            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(base.GetStream()))
                {
                    string[] fields;
                    string line = reader.ReadLine();
                    // Exactly two pieces are expected, the text before and after the marker; any
                    // other count retries with the tab variant of the marker.
                    fields = LoaderSupport.ExtractStrings(line, "]: ");

                    if (fields.Length != 2)
                        fields = LoaderSupport.ExtractStrings(line, "]:\t");

                    if (fields.Length == 2)
                    {
                        string[] split;
                        split = LoaderSupport.ExtractKeyValues(fields[1], " ");
                        // Fifteen space-separated key/value pairs mark the WELF layout.
                        if (split.Length == 15)
                            return true;

                        split = fields[1].Split(new char[] { '\t' });
                        if (split.Length != 12)  // this could be the older style.
                            split = LoaderSupport.ExtractStrings(fields[1], "<009>");

                        // Either separator must give 12 columns, and the first column must then
                        // start with a non-digit: "http" passes, "123" fails, and an empty first
                        // column throws and is reported as an issue.
                        if (split.Length == 12)
                        {
                            char[] charArray1 = split[0].ToCharArray();
                            return (charArray1[0] > '9' || charArray1[0] < '0');
                        }
                        else
                            return false;
                    }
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
            // Both records are created up front because the layout is only known line by line.
            currentWELF = new IPrismWELFSyslogLogSchema();
            currentStandard = new IPrismStandardSyslogLogSchema();
            return base.Open();
        }

        protected override bool Parse(string line)
        {
            string[] fields;
            try
            {
                fields = LoaderSupport.ExtractStrings(line, "]: ");

                if (fields.Length != 2)
                    fields = LoaderSupport.ExtractStrings(line, "]:\t");

                if (fields.Length == 2)
                {
                    // Routing tests only for " id=" anywhere in the line, not the pair count
                    // Detect used.
                    if (line.Contains(" id="))
                        return ParseWELF(line);
                    else
                    {
                        string[] split;
                        split = fields[1].Split(new char[] { '\t' });
                        int schemaCount = currentStandard.Count();

                        if (split.Length != schemaCount)  // this could be the older style.
                            split = LoaderSupport.ExtractStrings(fields[1], "<009>");

                        // After both separators have been tried, the column count must equal the
                        // standard schema's Count or the line is reported.
                        if (split.Length != schemaCount)
                            return base.Issues.AddFieldCountIssue(schemaCount, split.Length, line);

                        return ParseStandard(split, line);
                    }
                }
                else if (line.Contains("last message repeated"))
                {
                    // Skip
                }
                else
                {
                    // Lines without the marker are reported as unsupported unless they are syslog
                    // repeat notices, which fall through and return false with no issue.
                    return base.Issues.AddUnsupportedLogLineIssue(line);
                }
            }
            catch (Exception exception)
            {
                base.Issues.Add(new Issue(exception, line));
            }
            // Reached after a skipped repeat notice or a caught exception; both yield no record.
            return false;
        }

        protected bool ParseStandard(string[] fields, string line)
        {
            currentStandard.Protocol = fields[0];
            DateTime time;
            // An unparsable epoch time is not reported.
            LoaderSupport.TryParseUnixTime(fields[1], out time);
            currentStandard.DateTime = time;
            currentStandard.Elapsed = LoaderSupport.ConvertSecondsToTimeSpan(fields[2]);

            // Reset first so a host name from an earlier line does not carry over when column 3 is
            // an address.
            currentStandard.RemoteHostName = "";

            IPAddress tempIP;
            // Column 3 can hold an address, a name or nothing: an empty column or a name stores
            // IPAddress.Any, and a name is also kept in RemoteHostName, so "proxy1" gives Any plus
            // "proxy1".
            if (fields[3] == "")
            {
                currentStandard.RemoteHostIP = IPAddress.Any;
            }
            else
            {
                if (IPAddress.TryParse(fields[3], out tempIP))
                    currentStandard.RemoteHostIP = tempIP;
                else
                {
                    currentStandard.RemoteHostIP = IPAddress.Any;
                    currentStandard.RemoteHostName = fields[3];
                }
            }

            // Column 4 holds code and status joined by '/': "ABC/200" gives index1 3, Code "ABC"
            // and Status 200; with no '/' index1 is -1, Substring throws and Parse reports the
            // exception.
            int index1 = fields[4].IndexOf('/');
            int index2 = fields[4].IndexOf('/', index1 + 1);
            currentStandard.Code = fields[4].Substring(0, index1);
            string temp = fields[4].Substring(index1 + 1, fields[4].Length - index1 - 1);
            int tempInt;
            if (!int.TryParse(temp, out tempInt))
                return base.Issues.AddIssue("Status", temp, line);
            currentStandard.Status = tempInt;
            // A bad size is not reported; int.TryParse leaves 0.
            int.TryParse(fields[5], out tempInt);
            currentStandard.Size = tempInt;
            currentStandard.Method = fields[6];
            currentStandard.Site = WebAddress.Parse(fields[7]);
            currentStandard.User = fields[8];

            index2 = fields[9].IndexOf('/');
            currentStandard.PeerStatus = fields[9].Substring(0, index2);
            currentStandard.PeerHost = fields[9].Substring(index2 + 1, fields[9].Length - index2 - 1);
            currentStandard.Type = fields[10];
            currentStandard.CategoryAction = "";
            // Categories are split on commas and passed through LoaderSupport.Trim.
            currentStandard.Categories = LoaderSupport.Trim(fields[11].Split(','));
            // current is pointed at this record only once every column has been read.
            current = currentStandard;
            return true;
        }

        protected bool ParseWELF(string line)
        {
            // Fills the key/value table of the base KeyValueFormat that Field reads in the lines
            // below.
            Extract(line, " ", "=", '\0', '"', false, false);

            currentWELF.Id = Field("id");

            DateTime datetime;
            // time, fw and src are required: a failure on any of them rejects the line with an
            // issue.
            if (!TryDateTime(Field("time"), out datetime))
                return Issues.AddIssue("DateTime", Field("time"), line);
            currentWELF.DateTime = datetime;

            IPAddress fwAddress;
            if (!IPAddress.TryParse(Field("fw"), out fwAddress))
                return base.Issues.AddIssue("FW", Field("fw"), line);
            currentWELF.Fw = fwAddress;

            int tempInt;
            // pri, rcvd and result are optional; int.TryParse and long.TryParse store 0 when they
            // fail.
            int.TryParse(Field("pri"), out tempInt);
            currentWELF.Pri = tempInt;
            currentWELF.Site = WebAddress.Parse(Field("proto") + "://" + Field("dstname") + Field("arg"));
            currentWELF.Duration = LoaderSupport.ConvertSecondsToTimeSpan(Field("duration"));

            long tempLong;
            long.TryParse(Field("rcvd"), out tempLong);
            currentWELF.Size = tempLong;

            IPAddress sourceAddress;
            if (!IPAddress.TryParse(Field("src"), out sourceAddress))
                return base.Issues.AddIssue("Source", Field("src"), line);
            currentWELF.Src = sourceAddress;

            currentWELF.Cat_page = Field("cat_page");
            currentWELF.Cat_action = Field("cat_action");
            currentWELF.User = Field("user");
            currentWELF.Op = Field("op");
            int.TryParse(Field("result"), out tempInt);
            currentWELF.Result = tempInt;
            current = currentWELF;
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
