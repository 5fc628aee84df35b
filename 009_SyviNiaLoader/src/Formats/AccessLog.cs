using System;
using System.Linq;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.IO;

namespace SyviNia.Loader.Formats
{
    /*
     * Apache Access Log format:
     * http://httpd.apache.org/docs/2.0/logs.html
     * 
     * LogFormat "%h %l %u %t \"%r\" %>s %b" common
     * 
     *  %h  Remote host.
     *  %l  The remote logname of the user:
     *      http://httpd.apache.org/docs/2.0/mod/mod_log_config.html#formats
     *  %u  The user ID of the person requesting the page, as determined by HTTP authentication:
     *      http://httpd.apache.org/docs/2.0/mod/mod_log_config.html#formats
     *  %t  Time the request was received in the format [18/Sep/2011:19:18:28 -0400]:
     *      http://httpd.apache.org/docs/2.0/mod/mod_log_config.html#formats
     *  %r  Method, http protocol and query string requested. E.g. "GET /index.html HTTP/1.1":
     *      http://httpd.apache.org/docs/2.0/mod/mod_log_config.html#formats
     *  %>s Response status. 200 for OK. 410 not found/removed?
     *      http://www.w3.org/Protocols/HTTP/HTRESP.html
     *  %b  Size of the response returned (bytes):
     *      http://httpd.apache.org/docs/2.0/mod/mod_log_config.html#formats
     * 
     * -------------------------------------------------------------------------------
     * 
     * IBM HTTP Server Combined Format:
     * 
     * LogFormat "%h %l %u %t %D \"%r\" %s %b" combined
     * 
     * This log entry consists of the following elements:
     * 
     *  %h          The host name or IP address of the client that is making the request.
     *  -           At the RFC 1413 identity of the client, as determined by identd on the client's machine. 
     *              This information is highly unreliable and should be used only for logging purposes. If it
     *              is not available, then a dash (-) replaces this value.
     *  -           The authenticated user ID. If the document is password protected, then this value is the
     *              username that the user entered to access the document. If the document is not password
     *              protected, then a dash (-) replaces this value.
     *  [23/Nov/2005:09:55:33 -0600]    The date and time of the request in the following format:
     *                                  [day/month/year:hour/minute/second zone]
     *  140804 The time, in microseconds, taken to serve the request. Your log could return this value in 
     *         an alternate unit of time, but the default is microseconds. (LogFormat value: %D)
     *  "GET /index.html HTTP/1.1"  The first line of the request. This line contains useful information, 
     *                              including the caller's method ("GET" in this example), the resource 
     *                              accessed (/index.html), and the protocol that the client employed in
     *                              making the request (HTTP/1.1).
     *  200 The status code that the server returns to the client.
     *  6062    The size of the response, in bytes, returned to the client.
     */
    [Serializable]
    [FormatInfo("Apache", "Apache HTTP Server - Access Log", "2.1")]
    [FormatSchema(typeof(CommonLogFormatSchema))]
    [FormatSchema(typeof(IBMIHSSchema))]
    public class AccessLog : TextFormat
    {
        /// <summary>
        /// Both record objects are reused for every line; current points at whichever of the two
        /// was filled last.
        /// </summary>
        private CommonLogFormatSchema currentCommon;
        private IBMIHSSchema currentIBM;
        public Object current;

        public AccessLog()
        { }

        public override Object Current
        {
            get
            {
                return current;
            }
        }

        public override bool Open()
        {
            current = null;
            currentIBM = new IBMIHSSchema();
            currentCommon = new CommonLogFormatSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
            currentCommon = null;
            currentIBM = null;
        }

        /// <summary>
        /// Runs the full parser on the first line, so detection succeeds only if that line splits
        /// into 6 to 10 fields and its date parses. Parse also fills current as a side effect.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    String line = sr.ReadLine();
                    return Parse(line);
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// The field count after splitting picks the layout. With 10 or 8 fields the layout is IBM
        /// (with or without referrer and agent), 9 is combined, 7 is common, and 6 is the short
        /// form that begins with the date. A count of 8 always goes to IBM, never to another
        /// layout.
        /// </summary>
        protected override bool Parse(String line)
        {
            #region Quoting the date/time field
            // IndexOf returns -1 when there is no space, so index becomes 0 and the "> -1" test
            // always passes.
            int index = line.IndexOf(' ') + 1;
            int index2 = 0;
            if (!line.StartsWith("[", StringComparison.Ordinal) && index > -1)
            {
                // index2 is set to the start of the third token and index to the '['. The insert
                // at index2 runs first because it lies to the right of index, so the later insert
                // at index does not shift it. The bracketed timestamp "[d:t zone]" is then wrapped
                // in quotes so the extractor keeps it as one field that still contains its space.
                index2 = line.IndexOf(' ', index) + 1;
                index = line.IndexOf('[');
                if (index > -1 && index2 > -1)
                {
                    line = line.Insert(index2, "\"");
                    line = line.Insert(index, "\"");
                }
            }
            #endregion

            #region Parsing

            //Split fields
            string[] fields = LoaderSupport.ÜberExtract(line, " ");
            //pass in log line and fields to appropriate methods to try and parse.
            if (fields.Length == 10 || fields.Length == 8)
            {
                return ParseIBM(fields, line);
            }
            else if (fields.Length == 9)
            {
                return CombinedLogFormatSchemaPopulate(fields, line);
            }
            else if (fields.Length == 7)
            {
                return CommonLogFormatSchemaPopulate(fields, line);
            }
            else if (fields.Length == 6)
            {
                return ShorterCommonLogFormatSchemaPopulate(fields, line);
            }
            else
            {
                return Issues.AddUnsupportedLogLineIssue(line);
            }
            #endregion
        }

        /// <summary>
        /// Create a new Schema record as CommonLogFormatSchema from log data.
        /// </summary>
        protected bool CommonLogFormatSchemaPopulate(string[] fields, string line)
        {
            // LogFormat "%h %l %u %t \"%r\" %>s %b" common
            // no useragent/referrer in this format, add these as blank.
            int status = 0; //Value is defaulted to 0.
            currentCommon.Referrer = WebAddress.None;
            currentCommon.UserAgent = "";
            IPAddress ip;
            if (!IPAddress.TryParse(fields[0]/*Client IP*/, out ip)) ip = IPAddress.Any;
            currentCommon.SourceIP = ip;
            currentCommon.ID = fields[1];
            currentCommon.User = fields[2];
            // fields[3] holds "[dd/MMM/yyyy:HH:mm:ss zone]" as one quoted token. It is split on
            // the space, and dateTime[0] is parsed with the fixed pattern, so a leading '[' left
            // in the token would make that parse fail.
            string[] dateTime = fields[3].Split(' ');
            DateTime dt;
            if (!TryDateTime(dateTime[0], "dd/MMM/yyyy':'HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", dateTime[0], line);
            currentCommon.DateTime = dt;
            TimeSpan offset;
            // The zone "-0400" becomes "-04:00" so TimeSpan can read it. A zone that does not
            // parse keeps the offset from the previous line, because the record object is reused.
            if (TimeSpan.TryParse(dateTime[1].Insert(3, ":").TrimStart('+'), out offset))
                currentCommon.TimeOffset = offset;
            currentCommon.HttpMethod = "-";
            currentCommon.Site = WebAddress.Invalid;
            currentCommon.HttpVersion = "-";
            string[] details = fields[4].Split(' ');
            if (details.Length > 0)
            {
                currentCommon.HttpMethod = details[0];
                if (details.Length > 1)
                {
                    string tmp = details[1];
                    // hack: clear up invalid addresses
                    if (tmp == "x" || tmp == "*")
                        tmp = "invalid:" + tmp;
                    else if (tmp.StartsWith("/", StringComparison.Ordinal))
                        tmp = "http://unknown" + tmp;

                    currentCommon.Site = WebAddress.Parse(tmp);
                    if (details.Length > 2)
                        currentCommon.HttpVersion = details[2];
                }
            }
            // A failed parse leaves 0, so "-" in the status or size column is stored as 0 instead
            // of being reported.
            int.TryParse(fields[5], out status);
            currentCommon.StatusCode = status;
            long size = 0;
            long.TryParse(fields[6], out size);
            currentCommon.Size = size;
            current = currentCommon;
            return true;
        }

        /// <summary>
        /// Create a new Schema record as CommonLogFormatSchema from log data
        /// where the date/time comes first and no status code is present.
        /// </summary>
        protected bool ShorterCommonLogFormatSchemaPopulate(string[] fields, string line)
        {
            // no statuscode/referer/useragent, add these as blank.
            currentCommon.StatusCode = 0;
            currentCommon.Referrer = WebAddress.None;
            currentCommon.UserAgent = "";
            IPAddress ip;
            if (!IPAddress.TryParse(fields[1]/*Client IP*/, out ip)) { return Issues.AddIssue("Source", fields[1], line); }
            currentCommon.SourceIP = ip;
            currentCommon.ID = fields[2];
            currentCommon.User = fields[3];
            string[] dateTime = fields[0].Split(' ');
            DateTime dt;
            if (!TryDateTime(dateTime[0], "dd/MMM/yyyy':'HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", dateTime[0], line);
            currentCommon.DateTime = dt;
            TimeSpan offset;
            if (TimeSpan.TryParse(dateTime[1].Insert(3, ":").TrimStart('+'), out offset))
                currentCommon.TimeOffset = offset;
            currentCommon.HttpMethod = "-";
            currentCommon.Site = WebAddress.Invalid;
            currentCommon.HttpVersion = "-";
            string[] Details = fields[4].Split(' ');
            if (Details.Length > 0)
            {
                currentCommon.HttpMethod = Details[0];
                if (Details.Length > 1)
                {
                    string tmp = Details[1];
                    // hack: clear up invalid addresses
                    if (tmp == "x" || tmp == "*")
                        tmp = "invalid:" + tmp;
                    else if (tmp.StartsWith("/"))
                        tmp = "http://unknown" + tmp;

                    currentCommon.Site = WebAddress.Parse(tmp);
                    if (Details.Length > 2)
                        currentCommon.HttpVersion = Details[2];
                }
            }
            long size = 0;
            if (fields[5] == "-") { size = 0; }
            else if (!long.TryParse(fields[5], out size)) { return Issues.AddIssue("Size", fields[5], line); }
            currentCommon.Size = size;
            current = currentCommon;
            return true;
        }

        /// <summary>
        /// Create a new Schema record as CommonLogFormatSchema from log data
        /// in the combined log format (with referrer and user agent).
        /// </summary>
        protected bool CombinedLogFormatSchemaPopulate(string[] fields, string line)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(fields[0]/*Client IP*/, out ip)) ip = IPAddress.Any;
            currentCommon.SourceIP = ip;
            currentCommon.ID = fields[1];
            currentCommon.User = fields[2];
            string[] dateTime = fields[3].Split(' ');
            DateTime dt;
            if (!TryDateTime(dateTime[0], "dd/MMM/yyyy':'HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", dateTime[0], line);
            currentCommon.DateTime = dt;
            TimeSpan offset;
            if (TimeSpan.TryParse(dateTime[1].Insert(3, ":").TrimStart('+'), out offset))
                currentCommon.TimeOffset = offset;
            currentCommon.HttpMethod = "-";
            currentCommon.Site = WebAddress.Invalid;
            currentCommon.HttpVersion = "-";
            string[] Details = fields[4].Split(' ');
            if (Details.Length > 0)
            {
                currentCommon.HttpMethod = Details[0];
                if (Details.Length > 1)
                {
                    string tmp = Details[1];
                    // hack: clear up invalid addresses
                    if (tmp == "x" || tmp == "*")
                        tmp = "invalid:" + tmp;
                    else if (tmp.StartsWith("/", StringComparison.Ordinal))
                        tmp = "http://unknown" + tmp;

                    currentCommon.Site = WebAddress.Parse(tmp);
                    if (Details.Length > 2)
                        currentCommon.HttpVersion = Details[2];
                }
            }
            int status = 0;
            int.TryParse(fields[5], out status);
            currentCommon.StatusCode = status;
            long size = 0;
            long.TryParse(fields[6], out size);
            currentCommon.Size = size;
            // The referrer is parsed even when it is "-"; the outcome depends on WebAddress.Parse.
            currentCommon.Referrer = WebAddress.Parse(fields[7]);
            currentCommon.UserAgent = fields[8];
            current = currentCommon;
            return true;
        }


        /// <summary>
        /// Create a new Schema record as IBMIHSSchema from log data.
        /// </summary>
        protected bool ParseIBM(string[] fields, string line)
        {
            //"LogFormat \"%h %l %u %t %D \\\"%r\\\" %s %b\" combined"
            IPAddress ip;
            if (!IPAddress.TryParse(fields[0]/*Client IP*/, out ip)) ip = IPAddress.Any;
            currentIBM.SourceIP = ip;
            currentIBM.ID = fields[1];
            currentIBM.User = fields[2];
            string[] dateTime = fields[3].Split(' ');
            DateTime dt;
            if (!TryDateTime(dateTime[0], "dd/MMM/yyyy':'HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", dateTime[0], line);
            currentIBM.DateTime = dt;
            TimeSpan offset;
            if (TimeSpan.TryParse(dateTime[1].Insert(3, ":").TrimStart('+'), out offset))
                currentIBM.TimeOffset = offset;
            currentIBM.HttpMethod = "-";
            currentIBM.Site = WebAddress.Invalid;
            currentIBM.HttpVersion = "-";
            string[] Details = fields[5].Split(' ');
            if (Details.Length > 0)
            {
                currentIBM.HttpMethod = Details[0];
                if (Details.Length > 1)
                {
                    string tmp = Details[1];
                    // hack: clear up invalid addresses
                    if (tmp == "x" || tmp == "*")
                        tmp = "invalid:" + tmp;
                    else if (tmp.StartsWith("/", StringComparison.Ordinal))
                        tmp = "http://unknown" + tmp;

                    currentIBM.Site = WebAddress.Parse(tmp);
                    if (Details.Length > 2)
                        currentIBM.HttpVersion = Details[2];
                }
            }
            int status = 0;
            int.TryParse(fields[6], out status);
            currentIBM.StatusCode = status;
            long size = 0;
            long.TryParse(fields[7], out size);
            currentIBM.Size = size;
            size = 0;
            long.TryParse(fields[4], out size);
            // 10 ticks make one microsecond, so the value is taken as microseconds:
            // 140804 becomes about 0.14 seconds.
            currentIBM.Duration = new TimeSpan(size * 10);
            currentIBM.Referrer = WebAddress.None;
            currentIBM.UserAgent = "";
            if (fields.Length != 8)
            {
                currentIBM.Referrer = WebAddress.Parse(fields[8]);
                currentIBM.UserAgent = fields[9];
            }
            current = currentIBM;
            return true;
        }
    }
}
