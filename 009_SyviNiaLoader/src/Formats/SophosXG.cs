/*
 * Turns firewall log lines, written as space-separated key=value pairs, into typed records of nine
 * kinds, one record per parsed line. Detect checks whether the stream's first line starts with
 * date= or device=. Open creates one reusable record object per kind, and Close drops them all.
 * Parse first rewrites some awkward values into quoted form, then hands the line to the base
 * class's Extract. It then picks a branch from substrings of log_type and converts that branch's
 * fields. Each branch stops on the first value that fails to convert and records it as an issue.
 * Open must run before Parse, because every branch writes into the objects that Open creates.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{

    /// <summary>
    /// The nine FormatSchema attributes name the record types this format can produce, and each one
    /// matches one of the record fields below. The class itself only converts fields: splitting a
    /// line into keys and values is left to the inherited Extract, and field lookup is left to the
    /// inherited Field and Contains.
    /// </summary>
    [Serializable]
    [FormatInfo("Sophos", "Sophos XG", "")]
    [FormatSchema(typeof(SophosXGWebSchema))]
    [FormatSchema(typeof(SophosXGEventSchema))]
    [FormatSchema(typeof(SophosXGSecuritySchema))]
    [FormatSchema(typeof(SophosXGIDPSchema))]
    [FormatSchema(typeof(SophosXGAntiSpamSchema))]
    [FormatSchema(typeof(SophosXGHealthSchema))]
    [FormatSchema(typeof(SophosXGATPSchema))]
    [FormatSchema(typeof(SophosXGAntiVirusSchema))]
    [FormatSchema(typeof(SophosXGWAFSchema))]


    public class SophosXG : KeyValueFormat
    {
        /// <summary>
        /// Each of these fields holds the single record object for one log kind, and aptCurrent is
        /// the ATP record. Parse does not allocate a new record per line: it overwrites the
        /// properties of the same object every time. A record handed out through Current therefore
        /// changes when a later line of the same kind is parsed. Callers that keep results across
        /// lines must copy them first.
        /// </summary>
        private SophosXGAntiSpamSchema spamCurrent;
        private SophosXGIDPSchema idpCurrent;
        private SophosXGSecuritySchema securityCurrent;
        private SophosXGWebSchema webCurrent;
        private SophosXGHealthSchema healthCurrent;
        private SophosXGEventSchema eventCurrent;
        private SophosXGATPSchema aptCurrent;
        private SophosXGAntiVirusSchema virusCurrent;
        private SophosXGWAFSchema wafCurrent;


        /// <summary>
        /// The constructor does no setup of its own. Every record field stays null until Open runs,
        /// so Parse on a fresh instance would fail on the first record it touches.
        /// </summary>
        public SophosXG()
        {
        }

        #region KeyValueFormat members

        /// <summary>
        /// Points at whichever record object the last successful Parse filled, or holds null after
        /// Open and Close. A failed Parse leaves it unchanged, but the branch that failed may
        /// already have written some new values into the record it shares with Current.
        /// </summary>
        private object current;

        /// <summary>
        /// Returns the same object that Parse keeps reusing, not a snapshot, so its values are only
        /// stable until the next call to Parse.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }
        #endregion

        /// <summary>
        /// Resets Current and gives every log kind a fresh, empty record. This happens before the
        /// base class opens, so a parse started during or after base.Open always has records to
        /// write into.
        /// </summary>
        public override bool Open()
        {

            current = null;
            webCurrent = new SophosXGWebSchema();
            healthCurrent = new SophosXGHealthSchema();
            eventCurrent = new SophosXGEventSchema();
            securityCurrent = new SophosXGSecuritySchema();
            idpCurrent = new SophosXGIDPSchema();
            spamCurrent = new SophosXGAntiSpamSchema();
            aptCurrent = new SophosXGATPSchema();
            virusCurrent = new SophosXGAntiVirusSchema();
            wafCurrent = new SophosXGWAFSchema();
            // The base class's result is passed on unchanged. The records above are created even
            // when base.Open reports failure.
            return base.Open();
        }

        /// <summary>
        /// Closes the base first, then drops Current and all nine records so they can be collected.
        /// After this call Parse cannot be used again until Open has run.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;

            webCurrent = null;
            healthCurrent = null;
            eventCurrent = null;
            securityCurrent = null;
            idpCurrent = null;
            spamCurrent = null;
            aptCurrent = null;
            virusCurrent = null;
            wafCurrent = null;
        }

        /// <summary>
        /// Treats the stream as this format when its first line, after leading whitespace is
        /// removed, begins with date= or device=. Only that one line is read. Any exception is
        /// recorded as an issue and turns into a false result, so Detect never throws.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Disposing the StreamReader also closes the stream it wraps, so the stream from
                // GetStream is used up by this check.
                using (var r = new StreamReader(base.GetStream()))
                {
                    // On an empty stream ReadLine returns null. The TrimStart call then throws,
                    // and the catch below turns that into an issue and a false result.
                    var h = r.ReadLine().TrimStart();
                    // Ordinal comparison keeps the test exact and independent of culture. For
                    // example, "  date=2020-01-01 time=..." matches after trimming, while "Date="
                    // does not.
                    return  (h.StartsWith("date=", StringComparison.Ordinal)
                        || h.StartsWith("device=", StringComparison.Ordinal));
                }
            }
            catch (Exception x)
            {
                // The exception is kept as an issue rather than rethrown, so a caller trying
                // several formats can go on to the next one.
                Issues.Add(new Issue(x));
                return false;
            }
        }

        /// <summary>
        /// Marks each double quote inside a value so that the later split does not treat it as the
        /// value's end. The text in data is looked up and rewritten across the whole line. The line
        /// is returned unchanged when data holds no quote.
        /// </summary>
        string QuoteEscaper(string line, string data)
        {
            if (data.Contains("\""))
            {
                // Each quote becomes a backslash, a quote and a space, so data 'say "hi"' becomes
                // 'say \" hi\" '. Every inner quote lengthens the text by two characters.
                var fixup = data.Replace("\"", "\\\" ");
                // string.Replace acts on every occurrence of data in the line, not only at the
                // place it was cut from. Identical text elsewhere in the line is rewritten too.
                line = line.Replace(data, fixup);
            }
            return line;
    }

        /// <summary>
        /// Normalises a logged port for the "ip:port" strings built in the Content Filtering
        /// branch. A null, "-" or empty port becomes "0", and any other text is passed through
        /// unparsed. For example, "-" gives "0" and "443" stays "443".
        /// </summary>
        string GetPort(string port)
        {
           if(port is null || port == "-" || port == "")
            { return "0"; }


            return port;
        }

        /// <summary>
        /// Returns true after filling one record and pointing Current at it. Lines under six
        /// characters, a lone quote, or a line without date= return false and record no issue.
        /// Every other failure records an issue, and the result of the Issues call is returned as
        /// the parse result. The steps run in a fixed order: textual rewrites, then Extract, then a
        /// log_type dispatch, then per-field conversion.
        /// </summary>
        protected override bool Parse(string line)
        {
            // Five characters are exactly "date=" with no value, so anything shorter cannot carry
            // a date and is dropped silently.
            if (line.Length < 6)
                return false;
            if(line == "\"")
            { return false; }
            // This is a plain substring test, so date= anywhere in the line is enough to pass it.
            if (!line.Contains("date="))
            { return false; }


            if (line.Contains("src_mac"))
            {
                line = line.Replace("src_mac=", "src_mac=\"");
                // Only the form with a leading space is replaced, so a src_ip key that does not
                // follow a space gets no closing quote.
                line = line.Replace(" src_ip=", "\" src_ip=");
            }

            // The context values can contain double quotes of their own. Each part (match, prefix,
            // suffix) is cut out between its quoted key and the next key and passed through
            // QuoteEscaper, so inner quotes no longer end the value early.
            if (line.Contains("contextmatch="))
            {
                // The number 16 is the length of the marker text: quote, space, "contextmatch" (12
                // characters), equals sign and quote. Adding it gives the first character of the
                // value body.
                var startpos = line.IndexOf("\" contextmatch=\"") + 16;
                var endpos = line.IndexOf("\" contextprefix=");
                // When no contextprefix follows, the whole rest of the line after the contextmatch
                // marker is escaped in the else branch instead.
                if(endpos > -1)
                {
                    line = QuoteEscaper(line, line.Substring(startpos, endpos - startpos));
                    // Positions are searched again after each rewrite because escaping lengthens
                    // the line and shifts the later markers. The number 17 is the length of the
                    // quote, space, "contextprefix" (13 characters), equals sign and quote.
                    startpos = line.IndexOf("\" contextprefix=\"") + 17; 
                    endpos = line.IndexOf("\" contextsuffix=");
                    if (endpos > -1)
                    {
                        line = QuoteEscaper(line, line.Substring(startpos, endpos - startpos));
                        // For the suffix the segment runs from just after its 17-character marker
                        // to the end of the line, including the suffix's closing quote and any
                        // keys that follow.
                        line = QuoteEscaper(line, line.Substring(line.IndexOf("\" contextsuffix=\"") + 17));
                    }
                    else
                    {
                        // Here a prefix exists but no suffix follows, so everything after the
                        // prefix marker is treated as the prefix body.
                        line = QuoteEscaper(line, line.Substring(startpos));
                    }
                }
            else
                {
                    // Here contextmatch is present but no contextprefix follows, so everything
                    // from the match value to the end of the line is escaped as one segment.
                    line = QuoteEscaper(line, line.Substring(startpos));
                }
            }

            // Handles an unquoted sitecategory value, which may run on until the website key.
            // Lines that already quote sitecategory are left alone.
            if (line.Contains(" sitecategory=") && !line.Contains(" sitecategory=\""))
            {
                // The key is renamed to category and a quote is opened. For example,
                // sitecategory=News Sites website=host.example becomes category="News Sites"
                // url=host.example once the next line closes the quote.
                line = line.Replace(" sitecategory=", " category=\"");
                // Closing the quote just before website also renames that key to url. The Content
                // Filtering branch reads category and url, so these lines reach the same fields as
                // ones that already use those keys.
                line = line.Replace(" website=", "\" url=");
            }

            // Splits the rewritten line into fields through the base class. The arguments passed
            // are a space, an equals sign, a null character, a double quote and two false flags,
            // and every Field and Contains call below reads the result of this call.
            Extract(line, " ", "=", '\0', '"', false, false);

            // Without log_type no branch can be chosen, so the line is reported as unsupported
            // rather than as a bad value.
            if(!Contains("log_type"))
            {
                return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
            }

            // The branches below test this value with substring checks in a fixed order, and the
            // first match wins. For example, a log_type containing both "Firewall" and "Event"
            // goes to the security branch, because that branch is tested before Event.
            var logType = Field("log_type");
            
            // The Content Filtering branch treats most numeric and address keys as optional. An
            // absent key leaves zero, a blank endpoint or WebAddress.None, but a key that is
            // present and fails to parse stops the line with an issue.
            if (logType.Contains("Content Filtering"))
            {
                DateTime dt;
                // Date and time are logged as separate keys and joined with a space before
                // parsing. Every branch below does this first, so a bad date rejects the line
                // before any other field is read.
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                webCurrent.DateTime = dt;

                // The pattern here is "parse only if present". When the key is missing, TryParse
                // never runs and id keeps the zero it was given.
                long id = 0;
                if(Contains("log_id") && !Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                webCurrent.LogID = id;
                // Resetting to zero before each optional field is required. Without it, a missing
                // fw_rule_id would inherit the log_id value from the step above, because a skipped
                // TryParse leaves id unchanged.
                id = 0;

                if (Contains("fw_rule_id") && !Int64.TryParse(Field("fw_rule_id"), out id))
                {
                    return Issues.AddIssue("Firewall Rule ID", Field("fw_rule_id"), OriginalLogLine);
                }
                webCurrent.FWRuleID = id;
                id = 0;

                if (Contains("iap") && !Int64.TryParse(Field("iap"), out id))
                {
                    return Issues.AddIssue("Internet Access Policy", Field("iap"), OriginalLogLine);
                }
                webCurrent.IAP = id;
                id = 0;

                if (Contains("sent_bytes") && !Int64.TryParse(Field("sent_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Sent", Field("sent_bytes"), OriginalLogLine);
                }
                webCurrent.SentBytes = id;
                id = 0;

                if (Contains("recv_bytes") && !Int64.TryParse(Field("recv_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Received", Field("recv_bytes"), OriginalLogLine);
                }
                webCurrent.RecvBytes = id;

                // The total size is derived from the two byte counts, so it is zero when both are
                // absent. For example, recv_bytes=1200 and sent_bytes=300 give a size of 1500.
                webCurrent.Size = webCurrent.RecvBytes + webCurrent.SentBytes;

                // The endpoint defaults to the blank address and port 0. The logged address and
                // port are joined into an "ip:port" text for LoaderSupport to parse.
                var ipad = new IPEndPoint(IPHelper.Blank, 0);
                if (  Contains("src_ip") && !LoaderSupport.TryParseIPEndPoint(Field("src_ip") + ":" + GetPort(Field("src_port")) , out ipad))
                {
                    return Issues.AddIssue("Source IP/PORT", Field("src_ip") + ":" + GetPort(Field("src_port")), OriginalLogLine);
                }
                webCurrent.Source = ipad;

                ipad = new IPEndPoint(IPHelper.Blank, 0);
                if (Contains("dst_ip") && !LoaderSupport.TryParseIPEndPoint(Field("dst_ip") + ":" + GetPort(Field("dst_port")) , out ipad))
                {
                    return Issues.AddIssue("Destination IP/PORT", Field("dst_ip") + ":" + GetPort(Field("dst_port")), OriginalLogLine);
                }
                webCurrent.Destination = ipad;

                // A URL is optional and defaults to WebAddress.None. The url key may have come
                // from the website key that the sitecategory rewrite above renamed.
                var url = WebAddress.None;
                if (Contains("url") && !WebAddress.TryParse(Field("url"), out url))
                {
                    return Issues.AddIssue("URL", Field("url"), OriginalLogLine);
                }
                webCurrent.Site = url;

                // These plain text fields are copied without checks, so whatever Field yields for
                // an absent key is stored as is.
                webCurrent.Device = Field("device");
                webCurrent.TimeZone = Field("timezone");
                webCurrent.DeviceName = Field("device_name");
                webCurrent.DeviceID = Field("device_id");
                webCurrent.LogType = Field("log_type");
                webCurrent.LogComponent = Field("log_component");
                webCurrent.LogSubtype = Field("log_subtype");
                webCurrent.Status = Field("status");
                webCurrent.Priority = Field("priority");
                webCurrent.User = Field("user_name");
                webCurrent.UserGP = Field("user_gp");
                webCurrent.Category = Field("category");
                webCurrent.CategoryType = Field("category_type");
                webCurrent.ContentType = Field("contenttype");
                webCurrent.Override_token = Field("override_token");
                webCurrent.Httpresponsecode = Field("httpresponsecode");
                webCurrent.Protocol = Field("protocol");
                webCurrent.Domain = Field("domain");
                webCurrent.Exceptions = Field("exceptions");
                webCurrent.Activity = Field("activityname");


                // The application policy and risk follow the same optional pattern, with id reset
                // first so an earlier value cannot carry over.
                id = 0;
                if (Contains("application_filter_policy") && !Int64.TryParse(Field("application_filter_policy"), out id))
                {
                    return Issues.AddIssue("application_filter_policy", Field("application_filter_policy"), OriginalLogLine);
                }
                webCurrent.Appfilter_policy_id = id;
                id = 0;

                if (Contains("application_risk") && !Int64.TryParse(Field("application_risk"), out id))
                {
                    return Issues.AddIssue("application_risk", Field("application_risk"), OriginalLogLine);
                }
                webCurrent.Application_risk = id;

                webCurrent.Application = Field("application_name");
                webCurrent.Application_technology = Field("application_technology");
                webCurrent.Application_category = Field("application_category");


                webCurrent.Src_country_code = Field("src_country_code");
                webCurrent.Dst_country_code = Field("dst_country_code");
                webCurrent.Message = Field("message");
                webCurrent.Action = Field("action");
                webCurrent.Direction = Field("direction");
                webCurrent.Transactionid = Field("transactionid");
                webCurrent.DictionaryName = Field("dictionaryname");
                webCurrent.Filename = Field("filename");
                // The three context fields read back the values escaped before Extract, so any
                // inner quotes keep the backslash and added space that QuoteEscaper inserted.
                webCurrent.ContextMatch = Field("contextmatch");
                webCurrent.ContextPrefix = Field("contextprefix");
                webCurrent.ContextSuffix = Field("contextsuffix");

                // Current is set only after every conversion in the branch has succeeded.
                current = webCurrent;
                return true;
            }

            // Security Policy and Firewall lines share one record type. Unlike the Content
            // Filtering branch, most numeric keys here are parsed with no Contains check, so they
            // have no default of zero and a value that does not parse rejects the whole line.
            if (logType.Contains("Security Policy") || logType.Contains("Firewall"))
            {


                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                securityCurrent.DateTime = dt;

                // No initial value is needed because TryParse always assigns id, and every failure
                // returns before id is used.
                long id;
                if (!Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                securityCurrent.LogID = id;

                securityCurrent.Device = Field("device");
                securityCurrent.TimeZone = Field("timezone");
                securityCurrent.DeviceName = Field("device_name");
                securityCurrent.DeviceID = Field("device_id");
                securityCurrent.LogType = Field("log_type");
                securityCurrent.LogComponent = Field("log_component");
                securityCurrent.LogSubtype = Field("log_subtype");
                securityCurrent.Status = Field("status");
                securityCurrent.Priority = Field("priority");


                if (!Int64.TryParse(Field("duration"), out id))
                {
                    return Issues.AddIssue("duration", Field("duration"), line);
                }
                // One TimeSpan tick is 100 nanoseconds, so multiplying by 10 treats the logged
                // value as microseconds. For example, duration=1500 gives 15000 ticks, which is
                // 1.5 milliseconds.
                securityCurrent.Duration = new TimeSpan(id * 10);

                if (!Int64.TryParse(Field("fw_rule_id"), out id))
                {
                    return Issues.AddIssue("Firewall Rule ID", Field("fw_rule_id"), OriginalLogLine);
                }
                securityCurrent.FWRuleID = id;

                if (!Int64.TryParse(Field("policy_type"), out id))
                {
                    return Issues.AddIssue("policy_type", Field("policy_type"), OriginalLogLine);
                }
                securityCurrent.Policy_type = id;

                securityCurrent.User = Field("user_name");
                securityCurrent.UserGP = Field("user_gp");


                if (!Int64.TryParse(Field("iap"), out id))
                {
                    return Issues.AddIssue("Internet Access Policy", Field("iap"), OriginalLogLine);
                }
                securityCurrent.IAP = id;

                if (!Int64.TryParse(Field("ips_policy_id"), out id))
                {
                    return Issues.AddIssue("ips_policy_id", Field("ips_policy_id"), OriginalLogLine);
                }
                securityCurrent.Ips_policy_id = id;

                if (!Int64.TryParse(Field("appfilter_policy_id"), out id))
                {
                    return Issues.AddIssue("appfilter_policy_id", Field("appfilter_policy_id"), OriginalLogLine);
                }
                securityCurrent.Appfilter_policy_id = id;
                securityCurrent.Application = Field("application");

                if (!Int64.TryParse(Field("application_risk"), out id))
                {
                    return Issues.AddIssue("application_risk", Field("application_risk"), OriginalLogLine);
                }
                securityCurrent.Application_risk = id;
                securityCurrent.Application_technology = Field("application_technology");
                securityCurrent.Application_category = Field("application_category");
                securityCurrent.InInterface = Field("in_interface");
                securityCurrent.OutInterface = Field("out_interface");
                securityCurrent.SrcMac = Field("src_mac");

                // Addresses and ports are parsed separately here instead of through the joined
                // "ip:port" text. A present but empty address keeps the blank default. A present
                // port must be a plain integer, so "-" is rejected here, unlike in the Content
                // Filtering branch.
                var ip = IPHelper.Blank;
                int port=0;
                if (Contains("src_ip") && !string.IsNullOrEmpty(Field("src_ip")) && !IPAddress.TryParse(Field("src_ip"), out ip))
                {
                    return Issues.AddIssue("Source IP", Field("src_ip"), OriginalLogLine);
                }
                if (Contains("src_port") && !int.TryParse(Field("src_port"), out port))
                {
                    return Issues.AddIssue("Source Port", Field("src_port"), OriginalLogLine);
                }
                // The IPEndPoint constructor throws ArgumentOutOfRangeException for a port outside
                // 0 to 65535, and int.TryParse does not check that range.
                securityCurrent.SourceIPPort = new IPEndPoint(ip, port);

                // Address and port are reset before the destination pair, so an absent destination
                // cannot inherit the source values.
                ip = IPHelper.Blank;
                port = 0;
                if (Contains("dst_ip") && !string.IsNullOrEmpty(Field("dst_ip")) && !IPAddress.TryParse(Field("dst_ip"), out ip))
                {
                    return Issues.AddIssue("Destination IP", Field("dst_ip"), OriginalLogLine);
                }
                if (Contains("dst_port") && !int.TryParse(Field("dst_port"), out port))
                {
                    return Issues.AddIssue("Destination Port", Field("dst_port"), OriginalLogLine);
                }
                securityCurrent.DestinationIPPort = new IPEndPoint(ip, port);

                securityCurrent.Src_country_code = Field("src_country_code");
                securityCurrent.Dst_country_code = Field("dst_country_code");
                securityCurrent.Protocol = Field("protocol");

                if (!Int64.TryParse(Field("sent_pkts"), out id))
                {
                    return Issues.AddIssue("Packets Sent", Field("sent_pkts"), OriginalLogLine);
                }
                securityCurrent.SentPkts = id;
                if (!Int64.TryParse(Field("recv_pkts"), out id))
                {
                    return Issues.AddIssue("Packets Received", Field("recv_pkts"), OriginalLogLine);
                }
                securityCurrent.RecvPkts = id;

                if (!Int64.TryParse(Field("sent_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Sent", Field("sent_bytes"), OriginalLogLine);
                }
                securityCurrent.SentBytes = id;
                if (!Int64.TryParse(Field("recv_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Received", Field("recv_bytes"), OriginalLogLine);
                }
                securityCurrent.RecvBytes = id;

                // As in the Content Filtering branch, the size is the sum of received and sent
                // bytes. Here both are mandatory, so the sum always comes from logged values.
                securityCurrent.Size = securityCurrent.RecvBytes + securityCurrent.SentBytes;

                // The translated source and destination pairs follow the same optional rules as
                // the direct ones, and each pair is reset first.
                ip = IPHelper.Blank;
                port = 0;
                if (Contains("tran_src_ip") && !string.IsNullOrEmpty(Field("tran_src_ip")) && !IPAddress.TryParse(Field("tran_src_ip"), out ip))
                {
                    return Issues.AddIssue("tran_src_ip", Field("tran_src_ip"), OriginalLogLine);
                }
                if (Contains("tran_src_port") && !int.TryParse(Field("tran_src_port"), out port))
                {
                    return Issues.AddIssue("tran_src_port", Field("tran_src_port"), OriginalLogLine);
                }
                securityCurrent.TransSrc = new IPEndPoint(ip, port);

                ip = IPHelper.Blank;
                port = 0;
                if (Contains("tran_dst_ip") && !string.IsNullOrEmpty(Field("tran_dst_ip")) && !IPAddress.TryParse(Field("tran_dst_ip"), out ip))
                {
                    return Issues.AddIssue("tran_dst_ip", Field("tran_dst_ip"), OriginalLogLine);
                }
                if (Contains("tran_dst_port") && !int.TryParse(Field("tran_dst_port"), out port))
                {
                    return Issues.AddIssue("tran_dst_port", Field("tran_dst_port"), OriginalLogLine);
                }
                securityCurrent.TransDst = new IPEndPoint(ip, port);

                securityCurrent.SrcZoneType = Field("srczonetype");
                securityCurrent.SrcZone = Field("srczone");
                securityCurrent.DstZoneType = Field("dstzonetype");
                securityCurrent.DstZone = Field("dstzone"); ;
                securityCurrent.DirDisp = Field("dir_disp");
                securityCurrent.ConnEvent = Field("connevent");
                securityCurrent.ConnID = Field("connid"); ;
                securityCurrent.VConnID = Field("vconnid");
                securityCurrent.HB_health = Field("hb_health");

                // Only a line that passed every required conversion reaches this point and becomes
                // Current.
                current = securityCurrent;
                return true;
            }

            // Event lines need only a date, time and log_id. The two addresses are read leniently:
            // a bad address is recorded as an issue, but the line still succeeds.
            if (logType.Contains("Event"))
            {

                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                eventCurrent.DateTime = dt;

                long id;
                if (!Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                eventCurrent.LogID = id;

                eventCurrent.Device = Field("device");
                eventCurrent.TimeZone = Field("timezone");
                eventCurrent.DeviceName = Field("device_name");
                eventCurrent.DeviceID = Field("device_id");
                eventCurrent.LogType = Field("log_type");
                eventCurrent.LogComponent = Field("log_component");
                eventCurrent.LogSubtype = Field("log_subtype");
                eventCurrent.Status = Field("status");
                eventCurrent.Priority = Field("priority");
                eventCurrent.User = Field("user_name");
                eventCurrent.Message = Field("message");

                IPAddress ipad = IPHelper.Blank;
                // IPAddress.TryParse writes null to its out argument on failure. A malformed
                // src_ip therefore leaves a null Source rather than the blank default, together
                // with an issue entry.
                if (Contains("src_ip") && !IPAddress.TryParse(Field("src_ip"), out ipad))
                {
                    Issues.AddIssue("Source IP", Field("src_ip"), OriginalLogLine);
                }
                eventCurrent.Source = ipad;

                ipad = IPHelper.Blank;
                // The destination address for Event lines comes from the destination key, not
                // dst_ip, and is handled the same lenient way as the source.
                if (Contains("destination") && !IPAddress.TryParse(Field("destination"), out ipad))
                {
                    Issues.AddIssue("Destination IP", Field("destination"), OriginalLogLine);
                }
                eventCurrent.Destination = ipad;


                // Current is set even when one of the address issues above was recorded, since
                // those issues do not end the branch.
                current = eventCurrent;
                return true;
            }

            // IDP lines require numeric policy, rule, signature and priority values, while the
            // address pairs stay optional, as in the security branch.
            if (logType.Contains("IDP"))
            {

                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                idpCurrent.DateTime = dt;

                long id;
                if (!Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                idpCurrent.LogID = id;

                idpCurrent.Device = Field("device");
                idpCurrent.TimeZone = Field("timezone");
                idpCurrent.DeviceName = Field("device_name");
                idpCurrent.DeviceID = Field("device_id");
                idpCurrent.LogType = Field("log_type");
                idpCurrent.LogComponent = Field("log_component");
                idpCurrent.LogSubtype = Field("log_subtype");
                idpCurrent.Status = Field("status");
                idpCurrent.Priority = Field("priority");

                // The same id variable is reused for each mandatory number. Each TryParse
                // overwrites it before use, so no reset is needed between these steps.
                if (!Int64.TryParse(Field("idp_policy_id"), out id))
                {
                    return Issues.AddIssue("idp_policy_id", Field("idp_policy_id"), OriginalLogLine);
                }
                idpCurrent.Idp_policy_id = id;
                if (!Int64.TryParse(Field("fw_rule_id"), out id))
                {
                    return Issues.AddIssue("Firewall Rule ID", Field("fw_rule_id"), OriginalLogLine);
                }
                idpCurrent.FWRuleID = id;

                idpCurrent.User = Field("user_name");

                if (!Int64.TryParse(Field("signature_id"), out id))
                {
                    return Issues.AddIssue("Signature ID", Field("signature_id"), OriginalLogLine);
                }
                idpCurrent.SignatureID = id;
                idpCurrent.SignatureMsg = Field("signature_msg");

                idpCurrent.Classification = Field("classification");

                if (!Int64.TryParse(Field("rule_priority"), out id))
                {
                    return Issues.AddIssue("rule_priority", Field("rule_priority"), OriginalLogLine);
                }
                idpCurrent.RulePriority = id;

                // The address and port handling matches the security branch. An empty address
                // keeps the blank default, and a non-numeric port rejects the line.
                var ip = IPHelper.Blank;
                int port = 0;
                if (Contains("src_ip") && !string.IsNullOrEmpty(Field("src_ip")) && !IPAddress.TryParse(Field("src_ip"), out ip))
                {
                    return Issues.AddIssue("Source IP", Field("src_ip"), OriginalLogLine);
                }
                if (Contains("src_port") && !int.TryParse(Field("src_port"), out port))
                {
                    return Issues.AddIssue("Source Port", Field("src_port"), OriginalLogLine);
                }
                idpCurrent.SourceIPPort = new IPEndPoint(ip, port);

                ip = IPHelper.Blank;
                port = 0;
                if (Contains("dst_ip") && !string.IsNullOrEmpty(Field("dst_ip")) && !IPAddress.TryParse(Field("dst_ip"), out ip))
                {
                    return Issues.AddIssue("Destination IP", Field("dst_ip"), OriginalLogLine);
                }
                if (Contains("dst_port") && !int.TryParse(Field("dst_port"), out port))
                {
                    return Issues.AddIssue("Destination Port", Field("dst_port"), OriginalLogLine);
                }
                idpCurrent.DestinationIPPort = new IPEndPoint(ip, port);

                idpCurrent.Src_country_code = Field("src_country_code");
                idpCurrent.Dst_country_code = Field("dst_country_code");
                idpCurrent.Protocol = Field("protocol");
                idpCurrent.Platform = Field("platform");
                idpCurrent.Category = Field("category");
                idpCurrent.Target = Field("target");


                current = idpCurrent;
                return true;
            }

            // Anti-Spam lines read mail metadata as plain text. The mail size and both byte counts
            // are mandatory numbers, and the address pairs are optional.
            if (logType.Contains("Anti-Spam"))
            {

                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                spamCurrent.DateTime = dt;

                long id;
                if (!Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                spamCurrent.LogID = id;

                spamCurrent.Device = Field("device");
                spamCurrent.TimeZone = Field("timezone");
                spamCurrent.DeviceName = Field("device_name");
                spamCurrent.DeviceID = Field("device_id");
                spamCurrent.LogType = Field("log_type");
                spamCurrent.LogComponent = Field("log_component");
                spamCurrent.LogSubtype = Field("log_subtype");
                spamCurrent.Priority = Field("priority");

                if (!Int64.TryParse(Field("fw_rule_id"), out id))
                {
                    return Issues.AddIssue("Firewall Rule ID", Field("fw_rule_id"), OriginalLogLine);
                }
                spamCurrent.FWRuleID = id;

                spamCurrent.User = Field("user_name");
                spamCurrent.Av_policy_name = Field("av_policy_name");
                spamCurrent.Sender = Field("from_email_address");
                spamCurrent.Recipient = Field("to_email_address");
                spamCurrent.Subject = Field("email_subject");
                spamCurrent.MailID = Field("mailid");

                // The mail size has no Contains check, so a line without a parsable mailsize is
                // rejected.
                if (!Int64.TryParse(Field("mailsize"), out id))
                {
                    return Issues.AddIssue("mailsize", Field("mailsize"), OriginalLogLine);
                }
                spamCurrent.Mailsize = id;

                spamCurrent.SpamAction = Field("spamaction");
                spamCurrent.Reason = Field("reason");
                spamCurrent.SrcDomainName = Field("src_domainname");
                spamCurrent.DstDomainName = Field("dst_domainname");

                var ip = IPHelper.Blank;
                int port = 0;
                if (Contains("src_ip") && !string.IsNullOrEmpty(Field("src_ip")) && !IPAddress.TryParse(Field("src_ip"), out ip))
                {
                    return Issues.AddIssue("Source IP", Field("src_ip"), OriginalLogLine);
                }
                if (Contains("src_port") && !int.TryParse(Field("src_port"), out port))
                {
                    return Issues.AddIssue("Source Port", Field("src_port"), OriginalLogLine);
                }
                spamCurrent.SourceIPPort = new IPEndPoint(ip, port);

                ip = IPHelper.Blank;
                port = 0;
                if (Contains("dst_ip") && !string.IsNullOrEmpty(Field("dst_ip")) && !IPAddress.TryParse(Field("dst_ip"), out ip))
                {
                    return Issues.AddIssue("Destination IP", Field("dst_ip"), OriginalLogLine);
                }
                if (Contains("dst_port") && !int.TryParse(Field("dst_port"), out port))
                {
                    return Issues.AddIssue("Destination Port", Field("dst_port"), OriginalLogLine);
                }
                spamCurrent.DestinationIPPort = new IPEndPoint(ip, port);

                spamCurrent.Src_country_code = Field("src_country_code");
                spamCurrent.Dst_country_code = Field("dst_country_code");
                spamCurrent.Protocol = Field("protocol");


                // Unlike the web and security branches, this branch does not set Size from the
                // byte counts.
                if (!Int64.TryParse(Field("sent_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Sent", Field("sent_bytes"), OriginalLogLine);
                }
                spamCurrent.SentBytes = id;
                if (!Int64.TryParse(Field("recv_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Received", Field("recv_bytes"), OriginalLogLine);
                }
                spamCurrent.RecvBytes = id;

                spamCurrent.Quarantine_reason = Field("quarantine_reason");

                current = spamCurrent;
                return true;
            }

            // Only five health components are accepted. Any other log_component value is reported
            // as unsupported before even the date is checked.
            if (logType.Contains("System Health"))
            {
                var logComponent= Field("log_component");
                // The comparison is exact and case-sensitive: "cpu" or "Memory " would be
                // rejected.
                if(logComponent != "CPU" && logComponent != "Memory" && logComponent != "Live User" && logComponent != "Interface" && logComponent != "Disk" )
                {
                    return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
                }

                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                healthCurrent.DateTime = dt;

                long id;
                if (!Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                healthCurrent.LogID = id;

                healthCurrent.Device = Field("device");
                healthCurrent.TimeZone = Field("timezone");
                healthCurrent.DeviceName = Field("device_name");
                healthCurrent.DeviceID = Field("device_id");
                healthCurrent.LogType = Field("log_type");
                healthCurrent.LogComponent = Field("log_component");
                healthCurrent.LogSubtype = Field("log_subtype");
                healthCurrent.Priority = Field("priority");
                healthCurrent.Unit = Field("unit");
                healthCurrent.Interface = Field("interface");

                // Each measurement below is optional and defaults to 0. The variable is reset
                // before every key so a missing key cannot reuse the previous reading.
                float ptf = 0;

                if (Contains("system"))
                {
                    // logComponent is reused as scratch space for the trimmed text. A trailing
                    // percent sign is removed first, so "12.5%" becomes "12.5".
                    logComponent = Field("system").TrimEnd('%');
                    // NumberStyles.Any with the invariant culture reads a dot as the decimal point
                    // and also accepts signs, spaces and thousands separators. For example,
                    // "1,024.5" parses as 1024.5.
                    if(!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("system", Field("system"), OriginalLogLine);
                    }
                }
                healthCurrent.System = ptf;

                ptf = 0;
                if (Contains("user"))
                {
                    logComponent = Field("user").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("user", Field("user"), OriginalLogLine);
                    }
                }
                healthCurrent.User = ptf;

                ptf = 0;
                if (Contains("idle"))
                {
                    logComponent = Field("idle").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("idle", Field("idle"), OriginalLogLine);
                    }
                }
                healthCurrent.Idle = ptf;

                // The memory and user counts must be whole numbers. A value such as "512.5" is
                // rejected, even though the float readings around it would accept it.
                id = 0;
                if (Contains("total_memory") && !Int64.TryParse(Field("total_memory"), out id))
                {
                    return Issues.AddIssue("total_memory", Field("total_memory"), OriginalLogLine);
                }
                healthCurrent.Total_memory = id;

                id = 0;
                if (Contains("free") && !Int64.TryParse(Field("free"), out id))
                {
                    return Issues.AddIssue("free", Field("free"), OriginalLogLine);
                }
                healthCurrent.Free = id;

                id = 0;
                if (Contains("used") && !Int64.TryParse(Field("used"), out id))
                {
                    return Issues.AddIssue("used", Field("used"), OriginalLogLine);
                }
                healthCurrent.Used = id;

                id = 0;
                if (Contains("users") && !Int64.TryParse(Field("users"), out id))
                {
                    return Issues.AddIssue("users", Field("users"), OriginalLogLine);
                }
                healthCurrent.Users = id;

                ptf = 0;
                if (Contains("receivedkbits") )
                {
                    logComponent = Field("receivedkbits").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("receivedkbits", Field("receivedkbits"), OriginalLogLine);
                    }
                }
                healthCurrent.Receivedkbits = ptf;

                ptf = 0;
                if (Contains("transmittedkbits"))
                {
                    logComponent = Field("transmittedkbits").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("transmittedkbits", Field("transmittedkbits"), OriginalLogLine);
                    }
                }
                healthCurrent.Transmittedkbits = ptf;

                ptf = 0;
                if (Contains("receivederrors"))
                {
                    logComponent = Field("receivederrors").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("receivederrors", Field("receivederrors"), OriginalLogLine);
                    }
                }
                healthCurrent.Receivederrors = ptf;

                ptf = 0;
                if (Contains("transmitteddrops"))
                {
                    logComponent = Field("transmitteddrops").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("transmitteddrops", Field("transmitteddrops"), OriginalLogLine);
                    }
                }
                healthCurrent.Transmitteddrops = ptf;

                ptf = 0;
                if (Contains("collisions"))
                {
                    logComponent = Field("collisions").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("collisions", Field("collisions"), OriginalLogLine);
                    }
                }
                healthCurrent.Collisions = ptf;

                ptf = 0;
                if (Contains("transmittederrors"))
                {
                    logComponent = Field("transmittederrors").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("transmittederrors", Field("transmittederrors"), OriginalLogLine);
                    }
                }
                healthCurrent.Transmittederrors = ptf;

                ptf = 0;
                if (Contains("receiveddrops"))
                {
                    logComponent = Field("receiveddrops").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("receiveddrops", Field("receiveddrops"), OriginalLogLine);
                    }
                }
                healthCurrent.Receiveddrops = ptf;

                ptf = 0;
                // These keys are looked up with the capitalised spelling written here, and they go
                // through the same trim-and-float conversion as the CPU readings.
                if (Contains("Configuration"))
                {
                    logComponent = Field("Configuration").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("Configuration", Field("Configuration"), OriginalLogLine);
                    }
                }
                healthCurrent.Configuration = ptf;

                ptf = 0;
                if (Contains("Reports"))
                {
                    logComponent = Field("Reports").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("Reports", Field("Reports"), OriginalLogLine);
                    }
                }
                healthCurrent.Reports = ptf;


                ptf = 0;
                if (Contains("Signature"))
                {
                    logComponent = Field("Signature").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("Signature", Field("Signature"), OriginalLogLine);
                    }
                }
                healthCurrent.Signature = ptf;

                ptf = 0;
                if (Contains("Temp"))
                {
                    logComponent = Field("Temp").TrimEnd('%');
                    if (!float.TryParse(logComponent, NumberStyles.Any, CultureInfo.InvariantCulture, out ptf))
                    {
                        return Issues.AddIssue("Temp", Field("Temp"), OriginalLogLine);
                    }
                }
                healthCurrent.Temp = ptf;

                // Every health record carries all of these properties. Readings that do not belong
                // to the line's component stay at 0.
                current = healthCurrent;
                return true;
            }

            // ATP lines read the source and destination from sourceip and destinationip. Their
            // ports are not passed through GetPort, so a missing or "-" port reaches LoaderSupport
            // as logged text.
            if (logType.Contains("ATP"))
            {
                // Size is cleared explicitly because this branch never computes it, so a value
                // left in the record would otherwise survive.
                aptCurrent.Size = 0;
                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                aptCurrent.DateTime = dt;

                long id=0;
                if (Contains("log_id") && !Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                aptCurrent.LogID = id;


                var ipad = new IPEndPoint(IPHelper.Blank, 0);
                // The endpoint is parsed only when sourceip is present. The port text is appended
                // even when src_port is absent.
                if ( Contains("sourceip") && !LoaderSupport.TryParseIPEndPoint(Field("sourceip") + ":" + Field("src_port"), out ipad))
                {
                    return Issues.AddIssue("Source IP/PORT", Field("sourceip") + ":" + Field("src_port"), OriginalLogLine);
                }
                aptCurrent.Source = ipad;

                ipad = new IPEndPoint(IPHelper.Blank, 0);
                if (Contains("destinationip") && !LoaderSupport.TryParseIPEndPoint(Field("destinationip") + ":" + Field("dst_port"), out ipad))
                {
                    return Issues.AddIssue("Destination IP/PORT", Field("destinationip") + ":" + Field("dst_port"), OriginalLogLine);
                }
                aptCurrent.Destination = ipad;

                var url = WebAddress.None;
                if (Contains("url") && !WebAddress.TryParse(Field("url"), out url))
                {
                    return Issues.AddIssue("URL", Field("url"), OriginalLogLine);
                }
                aptCurrent.Site = url;

                aptCurrent.Device = Field("device");
                aptCurrent.TimeZone = Field("timezone");
                aptCurrent.DeviceName = Field("device_name");
                aptCurrent.DeviceID = Field("device_id");
                aptCurrent.LogType = Field("log_type");
                aptCurrent.LogComponent = Field("log_component");
                aptCurrent.LogSubtype = Field("log_subtype");
                aptCurrent.Priority = Field("priority");
                aptCurrent.User = Field("user_name");
                aptCurrent.Protocol = Field("protocol");
                aptCurrent.Threatname = Field("threatname");
                aptCurrent.Login_user = Field("login_user");
                aptCurrent.Process_user = Field("process_user");
                aptCurrent.Ep_uuid = Field("ep_uuid");
                aptCurrent.Eventid = Field("eventid");
                aptCurrent.EventType = Field("eventtype");
                aptCurrent.Execution_path = Field("execution_path");

                current = aptCurrent;
                return true;
            }

            // Anti-Virus lines follow the Content Filtering layout: optional numbers default to
            // zero, and the size is derived from the two byte counts.
            if (logType.Contains("Anti-Virus"))
            {
                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                virusCurrent.DateTime = dt;

                long id = 0;
                if (Contains("log_id") && !Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                virusCurrent.LogID = id;
                id = 0;

                if (Contains("fw_rule_id") && !Int64.TryParse(Field("fw_rule_id"), out id))
                {
                    return Issues.AddIssue("Firewall Rule ID", Field("fw_rule_id"), OriginalLogLine);
                }
                virusCurrent.FWRuleID = id;
                id = 0;

                if (Contains("iap") && !Int64.TryParse(Field("iap"), out id))
                {
                    return Issues.AddIssue("Internet Access Policy", Field("iap"), OriginalLogLine);
                }
                virusCurrent.IAP = id;
                id = 0;

                if (Contains("sent_bytes") && !Int64.TryParse(Field("sent_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Sent", Field("sent_bytes"), OriginalLogLine);
                }
                virusCurrent.SentBytes = id;
                id = 0;

                if (Contains("recv_bytes") && !Int64.TryParse(Field("recv_bytes"), out id))
                {
                    return Issues.AddIssue("Bytes Received", Field("recv_bytes"), OriginalLogLine);
                }
                virusCurrent.RecvBytes = id;

                virusCurrent.Size = virusCurrent.RecvBytes + virusCurrent.SentBytes;

                var ipad = new IPEndPoint(IPHelper.Blank, 0);
                // Ports are appended as logged, without GetPort, so the joined text differs from
                // the Content Filtering branch when a port is missing or "-".
                if (Contains("src_ip") && !LoaderSupport.TryParseIPEndPoint(Field("src_ip") + ":" + Field("src_port"), out ipad))
                {
                    return Issues.AddIssue("Source IP/PORT", Field("src_ip") + ":" + Field("src_port"), OriginalLogLine);
                }
                 virusCurrent.Source = ipad;

                ipad = new IPEndPoint(IPHelper.Blank, 0);
                if (Contains("dst_ip") && !LoaderSupport.TryParseIPEndPoint(Field("dst_ip") + ":" + Field("dst_port"), out  ipad))
                {
                    return Issues.AddIssue("Destination IP/PORT", Field("dst_ip") + ":" + Field("dst_port"), OriginalLogLine);
                }
                virusCurrent.Destination = ipad;

                var url = WebAddress.None;
                if (Contains("url") && !WebAddress.TryParse(Field("url"), out url))
                {
                    return Issues.AddIssue("URL", Field("url"), OriginalLogLine);
                }
                virusCurrent.Site = url;

                virusCurrent.Device = Field("device");
                virusCurrent.TimeZone = Field("timezone");
                virusCurrent.DeviceName = Field("device_name");
                virusCurrent.DeviceID = Field("device_id");
                virusCurrent.LogType = Field("log_type");
                virusCurrent.LogComponent = Field("log_component");
                virusCurrent.LogSubtype = Field("log_subtype");
                virusCurrent.Status = Field("status");
                virusCurrent.Priority = Field("priority");
                virusCurrent.User = Field("user_name");
                virusCurrent.Protocol = Field("protocol");
                virusCurrent.Domain = Field("domainname");
                virusCurrent.Src_country_code = Field("src_country_code");
                virusCurrent.Dst_country_code = Field("dst_country_code");
                virusCurrent.AV_policy_name = Field("av_policy_name");
                virusCurrent.Virus = Field("virus");

                current = virusCurrent;
                return true;
            }

            // WAF lines use their own key names for bytes and addresses. They also build the site
            // URL from several keys instead of reading a single url value.
            if (logType.Contains("WAF"))
            {
                DateTime dt;
                if (!TryDateTime(Field("date") + " " + Field("time"), out dt))
                {
                    return Issues.AddIssue("Date/time", Field("date") + " " + Field("time"), OriginalLogLine);
                }
                wafCurrent.DateTime = dt;

                long id = 0;
                if (Contains("log_id") && !Int64.TryParse(Field("log_id"), out id))
                {
                    return Issues.AddIssue("Log ID", Field("log_id"), OriginalLogLine);
                }
                wafCurrent.LogID = id;
                id = 0;

                if (Contains("fw_rule_id") && !Int64.TryParse(Field("fw_rule_id"), out id))
                {
                    return Issues.AddIssue("Firewall Rule ID", Field("fw_rule_id"), OriginalLogLine);
                }
                wafCurrent.FWRuleID = id;
                id = 0;

                // Sent and received bytes come from bytessent and bytesrcv here. Both are optional
                // and combine into Size as in the other byte-counting branches.
                if (Contains("bytessent") && !Int64.TryParse(Field("bytessent"), out id))
                {
                    return Issues.AddIssue("Bytes Sent", Field("bytessent"), OriginalLogLine);
                }
                wafCurrent.SentBytes = id;
                id = 0;

                if (Contains("bytesrcv") && !Int64.TryParse(Field("bytesrcv"), out id))
                {
                    return Issues.AddIssue("Bytes Received", Field("bytesrcv"), OriginalLogLine);
                }
                wafCurrent.RecvBytes = id;

                wafCurrent.Size = wafCurrent.RecvBytes + wafCurrent.SentBytes;

                // Source and local addresses are stored without ports. A present but malformed
                // value rejects the line, and an absent one keeps the blank default.
                IPAddress ip = IPHelper.Blank;
                if (Contains("sourceip") && !IPAddress.TryParse(Field("sourceip"), out ip))
                {
                    return Issues.AddIssue("Source IP", Field("sourceip"), OriginalLogLine);
                }
                wafCurrent.Source = ip;

                ip = IPHelper.Blank;
                if (Contains("localip") && !IPAddress.TryParse(Field("localip"), out ip))
                {
                    return Issues.AddIssue("Local IP", Field("localip"), OriginalLogLine);
                }
                wafCurrent.Local = ip;

                wafCurrent.Device = Field("device");
                wafCurrent.TimeZone = Field("timezone");
                wafCurrent.DeviceName = Field("device_name");
                wafCurrent.DeviceID = Field("device_id");
                wafCurrent.LogType = Field("log_type");
                wafCurrent.LogComponent = Field("log_component");

                wafCurrent.Priority = Field("priority");
                wafCurrent.User = Field("user_name");
                wafCurrent.Host = Field("host");
                wafCurrent.Cookie = Field("cookie");
                wafCurrent.Method = Field("method");
                wafCurrent.Reason = Field("reason");
                wafCurrent.Extra = Field("extra");
                wafCurrent.UserAgent = Field("useragent");
                wafCurrent.ContentType = Field("contenttype");

                // The referrer is optional and defaults to WebAddress.None. The url variable is
                // reused below for the site address.
                var url = WebAddress.None;
                if (Contains("referer") && !WebAddress.TryParse(Field("referer"), out url))
                {
                    return Issues.AddIssue("Referer", Field("referer"), OriginalLogLine);
                }
                wafCurrent.Referrer = url;


                // The response time has no Contains check and is required. Like duration above, it
                // is scaled by 10 ticks, so responsetime=2500 gives 2.5 milliseconds.
                if (!Int64.TryParse(Field("responsetime"), out id))
                {
                    return Issues.AddIssue("Response Time", Field("responsetime"), line);
                }
                wafCurrent.Responsetime = new TimeSpan(id * 10);

                // The HTTP status is optional and defaults to 0. A present status that is not an
                // integer rejects the line.
                int responseCode = 0;
                if (Contains("httpstatus") && !int.TryParse(Field("httpstatus"), out responseCode))
                {
                    return Issues.AddIssue("httpstatus", Field("httpstatus"), line);
                }
                wafCurrent.StatusCode = responseCode;

                wafCurrent.ProtocolVersion = Field("ws_protocol");


                // The site address is built as server followed by url, with the query string
                // appended after a question mark. For example, server=host, url=/a and
                // querystring=x=1 give "host/a?x=1".
                var weburl = Field("server") + Field("url");
                if (!string.IsNullOrEmpty(Field("querystring")))
                {
                    // Indexing the first character is possible only because the empty case was
                    // excluded just above. A query string that already starts with "?" gets no
                    // second one.
                    if (Field("querystring")[0] != '?')
                    {
                        weburl += "?";
                    }
                    weburl += Field("querystring");
                }
                // This URL is required even when server and url are both absent. Whatever
                // WebAddress.TryParse makes of the joined text decides whether the line is kept.
                if (!WebAddress.TryParse(weburl, out url))
                {
                    return Issues.AddIssue("URL", weburl, OriginalLogLine);
                }
                wafCurrent.Site = url;

                current = wafCurrent;

                return true;
            }

            // Reached when log_type matched none of the branch substrings, so the line is reported
            // as unsupported.
            return Issues.AddUnsupportedLogLineIssue(origLogLine);

        }

    }
}
