/*
 * Turns firewall syslog lines into typed records, with one reusable schema object for each kind of
 * record. Detect reads the start of the stream to decide whether this format applies. Open creates
 * the schema objects, and then each line goes through Parse. Parse drops marker lines and sends
 * each remaining line either to the older key=value layout or to the newer bracketed key:value
 * layout. Each layout loads the base class's key/value table through Extract, then chooses a
 * Parse* method by the product field; that method copies the fields into its schema object and
 * points Current at it. Failures are recorded in Issues together with OriginalLogLine, and Close
 * releases the objects.
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using System.IO;
    using Library;
    using System.Net;
    using Schemas;

    /// <summary>
    /// Each FormatSchema attribute names one of the eleven record types this format can produce,
    /// and each type has a matching field below. The Parse* methods fill one of these per line,
    /// except that ParseNetwork (older layout) and ParseVPN1Firewall1 (newer layout) both write the
    /// same VPN-1 &amp; FireWall-1 schema object.
    /// </summary>
    [Serializable]
    [FormatInfo("CheckPoint Firewall", "VPN-1 & FireWall-1 Syslog", "-")]
    [FormatSchema(typeof(CheckPointVPN1FW1SyslogSchema))]
    [FormatSchema(typeof(CheckPointUserSchema))]
    [FormatSchema(typeof(CheckPointSubscriptionSchema))]
    [FormatSchema(typeof(CheckPointMalwareSchema))]
    [FormatSchema(typeof(CheckPointAppConSyslogSchema))]
    [FormatSchema(typeof(CheckPointURLSchema))]
    [FormatSchema(typeof(CheckPointSDSyslogSchema))]
    [FormatSchema(typeof(CheckPointAVSyslogSchema))]
    [FormatSchema(typeof(CheckPointNAVSyslogSchema))]
    [FormatSchema(typeof(CheckPointAppConURLFilterSyslogSchema))]
    [FormatSchema(typeof(CheckPointIdentityAwarenessSchema))]
    public class Firewall12016SyslogFormat : KeyValueFormat
    {
        /// <summary>
        /// Holds whichever schema field the last successful Parse* method assigned; it is null
        /// after Open and after Close.
        /// </summary>
        private object current;
        /// <summary>
        /// Shared by ParseNetwork and ParseVPN1Firewall1, which is why ParseNetwork blanks the
        /// fields that only the newer-layout path reads.
        /// </summary>
        private CheckPointVPN1FW1SyslogSchema currentFW1;
        private CheckPointMalwareSchema currentMal;
        private CheckPointUserSchema currentUser;
        private CheckPointSubscriptionSchema currentSub;
        private CheckPointAppConSyslogSchema currentApp;
        private CheckPointURLSchema currentURL;
        private CheckPointSDSyslogSchema currentSD;
        private CheckPointAVSyslogSchema currentAV;
        private CheckPointNAVSyslogSchema currentNAV;
        private CheckPointAppConURLFilterSyslogSchema currentAppConUrlFilter;
        private CheckPointIdentityAwarenessSchema currentIdentityAwareness;
        /// <summary>
        /// Set from the syslog prefix in ParseOlderVersion and stamped by every older-layout Parse*
        /// method. The newer-layout methods ignore it and take their time from the "time" key
        /// instead.
        /// </summary>
        private DateTime Date;

        /// <summary>
        /// Returns the stored schema instance itself, not a copy, so a caller that keeps it across
        /// lines sees it refilled by the next record of the same kind.
        /// </summary>
        public override object Current
        {
            get { return this.current; }
        }

        /// <summary>
        /// Creates one schema instance per record kind. Each instance lives until Close and is
        /// refilled for every line of its kind, so any field a Parse* method does not write keeps
        /// the value from the previous record of that kind.
        /// </summary>
        public override bool Open()
        {
            this.currentFW1 = new CheckPointVPN1FW1SyslogSchema();
            this.currentUser = new CheckPointUserSchema();
            this.currentMal = new CheckPointMalwareSchema();
            this.currentSub = new CheckPointSubscriptionSchema();
            this.currentApp = new CheckPointAppConSyslogSchema();
            this.currentURL = new CheckPointURLSchema();
            this.currentSD = new CheckPointSDSyslogSchema();
            this.currentAV = new CheckPointAVSyslogSchema();
            this.currentNAV = new CheckPointNAVSyslogSchema();
            this.currentAppConUrlFilter = new CheckPointAppConURLFilterSyslogSchema();
            this.currentIdentityAwareness = new CheckPointIdentityAwarenessSchema();
            this.current = null;
            // The base result is returned unchanged, so the schema objects are allocated even when
            // the base Open fails.
            return base.Open();
        }

        /// <summary>
        /// Calls the base Close first, then drops every schema reference and the current record, so
        /// Current is null until Open and a successful Parse run again.
        /// </summary>
        public override void Close()
        {
            base.Close();
            this.currentURL = null;
            this.currentFW1 = null;
            this.currentMal = null;
            this.currentUser = null;
            this.currentSD = null;
            this.currentSub = null;
            this.currentApp = null;
            this.currentAV = null;
            this.currentNAV = null;
            this.current = null;
            this.currentIdentityAwareness = null;
            this.currentAppConUrlFilter = null;
        }

        /// <summary>
        /// Reads at most the first 15 lines and accepts the format as soon as one line carries a
        /// marker of either layout. Reaching end of stream first, or reading 15 lines with no
        /// marker, returns false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Disposing the StreamReader also closes the stream that GetStream returned.
                using (StreamReader reader = new StreamReader(this.GetStream()))
                {
                    string logLine = reader.ReadLine();
                    for (var i = 0; i < 15; i++)
                    {
                        // ReadLine returns null at end of stream, so a short file with no marker
                        // line is rejected here.
                        if (logLine == null)
                        {
                            return false;
                        }

                        // Since && binds tighter than ||, a line matches in three cases: it has
                        // both ' Action="' and 'UUid="'; it has both 'UUid="' and '
                        // contract_name="', the older-layout case that ParseSubscription later
                        // handles; or it has ' [action:"' alone, which is the newer layout.
                        if (logLine.Contains(" Action=\"") && logLine.Contains("UUid=\"") || 
                            logLine.Contains("UUid=\"") && logLine.Contains(" contract_name=\"") || 
                            logLine.Contains(" [action:\""))
                        {
                            return true;
                        }
                        logLine = reader.ReadLine();
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading is recorded as an issue and counted as a non-match; it
                // does not propagate to the caller.
                this.Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Called once per line. It returns false for lines it skips and otherwise returns whatever
        /// the chosen layout parser returns.
        /// </summary>
        protected override bool Parse(string line)
        {
            if (line.Length == 0)
            {
                return false;
            }

            // Lines containing any of these three markers are skipped outright, before the layout
            // is chosen and without recording an issue.
            if (line.Contains(@"CheckPoint Syslog started") || 
                line.Contains(@"malware_detected_last_month=") || 
                line.Contains(@"cloud_quota_identifier="))
                return false;

            // Pairs of spaces become single spaces before anything below is searched or split. The
            // date prefix in ParseOlderVersion is cut from OriginalLogLine instead of from this
            // modified copy.
            if (line.Contains("  "))
            {
                line = line.Replace("  ", " ");
            }

            // ' [action:' marks the newer bracketed key:value layout; every other line is treated
            // as the older key=value layout.
            if (line.Contains(" [action:"))
            {
                return this.ParseNewerVersion(line);
            }
            else
            {
                return this.ParseOlderVersion(line);
            }
        }

        /// <summary>
        /// Handles the older key=value layout. It cuts the line at the first known key, joins
        /// multi-word keys, extracts the pairs, builds the timestamp from the text before that key,
        /// and then routes the line by Action and product.
        /// </summary>
        private bool ParseOlderVersion(string line)
        {
            // A line without a product key is skipped by returning false, and no issue is
            // recorded.
            if (!line.Contains(" product="))
                return false;

            // Pairs start at ' Action="' when that token is present, otherwise at ' UUid="'; a
            // line with neither is skipped. The chosen token is used again below to find where the
            // syslog prefix ends.
            var logEndToken = " Action=\"";
            if (!line.Contains(logEndToken))
            {
                logEndToken = " UUid=\"";

                if (!line.Contains(logEndToken))
                    return false;
            }

            // Everything before the token is the syslog prefix, which is removed here and re-read
            // from OriginalLogLine below. Trailing ']' characters are trimmed off the pair text,
            // and the token keeps its leading space.
            line = line.Substring(line.IndexOf(logEndToken, StringComparison.Ordinal)).TrimEnd(']');

            // Each of these keys contains a space, which the space-separated Extract below would
            // treat as a pair boundary. The space is turned into an underscore, and the Parse*
            // methods read the underscored names, for example Field("Attack_Info") or
            // Field("Suppressed_logs").
            if (line.Contains(" Attack Info=")) line = line.Replace(" Attack Info=", " Attack_Info=");
            if (line.Contains(" Performance Impact=")) line = line.Replace(" Performance Impact=", " Performance_Impact=");
            if (line.Contains(" SmartDefense Profile=")) line = line.Replace(" SmartDefense Profile=", " SmartDefense_Profile=");
            if (line.Contains(" Confidence Level=")) line = line.Replace(" Confidence Level=", " Confidence_Level=");
            if (line.Contains(" scan result=")) line = line.Replace(" scan result=", " scan_result=");
            if (line.Contains(" Protection name=")) line = line.Replace(" Protection name=", " Protection_name=");
            if (line.Contains(" Protection Type=")) line = line.Replace(" Protection Type=", " Protection_Type=");
            if (line.Contains(" Suppressed logs=")) line = line.Replace(" Suppressed logs=", " Suppressed_logs=");

            // Loads the key/value table that Field and Contains read, using a space and '=' as the
            // separators and passing the double quote as the quote character.
            this.Extract(line, " ", "=", '\0', '"', false, false);
            // The prefix is peeled from the right one space-delimited token at a time. For a
            // prefix of six tokens t1 through t6, year is t1, day is t6, timestamp is t5, minute
            // is t4 and monthAbr is t3.
            var syslog = this.OriginalLogLine.Substring(0, this.OriginalLogLine.IndexOf(logEndToken, StringComparison.Ordinal)).Trim();
            var year = syslog.Substring(0, syslog.IndexOf(' ')).Trim();
            var day = syslog.Substring(syslog.LastIndexOf(' ')).Trim();
            syslog = syslog.Substring(0, syslog.LastIndexOf(' ')).Trim();
            var timestamp = syslog.Substring(syslog.LastIndexOf(' ')).Trim();
            syslog = syslog.Substring(0, syslog.LastIndexOf(' ')).Trim();
            var minute = syslog.Substring(syslog.LastIndexOf(' ')).Trim();
            syslog = syslog.Substring(0, syslog.LastIndexOf(' ')).Trim();
            var monthAbr = syslog.Substring(syslog.LastIndexOf(' ')).Trim();

            //Catch tabs instead of spaces
            if (monthAbr.Contains("\t"))
            {
                // When the month token still contains a tab, the text after the last tab of the
                // remaining prefix is used as the month instead.
                monthAbr = syslog.Substring(syslog.LastIndexOf('\t')).Trim();
            }

            DateTime date;
            // The first prefix token must parse as a date on its own, but only its Year is used
            // below. If it fails to parse, a "DateTime" issue is recorded, and that call's result
            // becomes the parse result.
            if (!this.TryDateTime(year, out date))
            {
                return this.Issues.AddIssue("DateTime", year, this.OriginalLogLine);
            }

            // First tries '<Year>-<monthAbr>-<day>T<timestamp>' with TryCheckpointDateTime; for
            // example, Year 2016 with tokens t3, t6 and t5 gives '2016-t3-t6Tt5'. If that fails,
            // it tries the first token joined to timestamp with ':' as ISO 8601, and an issue is
            // recorded only when both attempts fail.
            if (!LoaderSupport.TryCheckpointDateTime(date.Year + "-" + monthAbr + "-" + day + "T" + timestamp, out date))
            {
                if (!LoaderSupport.TryISO8601DateTime(year + ":" + timestamp, out date))
                {
                        return this.Issues.AddIssue("DateTime", day + "/" + monthAbr + "/" + date.Year + ":" + timestamp, this.OriginalLogLine);
                }
            }

            // From here on, Date is the value every older-layout Parse* method stamps on its
            // record.
            this.Date = date;

            // A line with no Action key is treated as a subscription record, whatever its product.
            // The rest are routed by exact, case-sensitive product match, and an unmatched product
            // is reported as an unsupported line.
            if (!this.Contains("Action"))
                return this.ParseSubscription();
            if (this.Field("product") == "Application Control")
                return this.ParseAppControl();
            if (this.Field("product") == "VPN-1 & FireWall-1")
                return this.ParseNetwork();
            if (this.Field("product") == "URL Filtering")
                return this.ParseURLFilter();
            if (this.Field("product") == "Anti Malware")
                return this.ParseMalware();
            // Both product values fill the same user schema.
            if (this.Field("product") == "Identity Awareness" || this.Field("product") == "Identity Logging")
                return this.ParseUser();
            if (this.Field("product") == "SmartDefense")
                return this.ParseSmartDefense();
            if (this.Field("product") == "Anti-Virus Firewall")
                return this.ParseAntiVirus();
            if (this.Field("product") == "New Anti Virus")
                return this.ParseNewAntiVirus();

            return this.Issues.AddUnsupportedLogLineIssue(this.OriginalLogLine);
        }

        /// <summary>
        /// Fills the schema for "New Anti Virus" lines. If an address or port check fails partway
        /// through, the method returns the issue result, and the fields already written to the
        /// reused object stay changed.
        /// </summary>
        private bool ParseNewAntiVirus()
        {
            this.currentNAV.DateTime = this.Date;
            this.currentNAV.Action = this.Field("Action");
            this.currentNAV.UUId = this.Field("UUid");
            this.currentNAV.Web_client_type = this.Field("web_client_type");
            this.currentNAV.Site = WebAddress.Parse(this.Field("resource"));
            this.currentNAV.Session_id = this.Field("session_id");
            this.currentNAV.Protection_name = this.Field("Protection_name");
            this.currentNAV.Malware_family = this.Field("malware_family");
            this.currentNAV.Malware_action = this.Field("malware_action");
            this.currentNAV.Protection_type = this.Field("Protection_Type");
            this.currentNAV.Malware_rule_id = this.Field("malware_rule_id");
            this.currentNAV.Protection_id = this.Field("protection_id");

            // Trailing commas and spaces are trimmed before ExtractStrings splits the list on ',
            // '; for example, 'a, b, ' is passed on as 'a, b'.
            var tmp = this.Field("vendor_list").TrimEnd(',', ' ');
            this.currentNAV.Vendor_list = LoaderSupport.ExtractStrings(tmp, ", ");

            // ip starts as IPHelper.Blank and port as 0. Because && short-circuits, TryParse runs
            // only when the key exists: a missing key keeps these defaults, and a present key with
            // unparsable text records an issue.
            IPAddress ip = IPHelper.Blank;
            int port = 0;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }

            if (this.Contains("s_port") && !int.TryParse(this.Field("s_port"), out port))
            {
                return this.Issues.AddIssue("Source port", this.Field("s_port"), this.OriginalLogLine);
            }
            // The destination port is always 0, because port is reset and no destination-port key
            // is read.
            this.currentNAV.SourceIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentNAV.DestinationIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            if (this.Contains("proxy_src_ip") && !IPAddress.TryParse(this.Field("proxy_src_ip"), out ip))
            {
                return this.Issues.AddIssue("Proxy Source IP", this.Field("proxy_src_ip"), this.OriginalLogLine);
            }
            this.currentNAV.Proxy_src_ip = ip;

            ip = IPHelper.Blank;
            if (this.Contains("scope") && !IPAddress.TryParse(this.Field("scope"), out ip))
            {
                return this.Issues.AddIssue("scope", this.Field("scope"), this.OriginalLogLine);
            }
            this.currentNAV.Scope = ip;

            // Unlike the address checks, these numeric keys use Parse, which throws
            // FormatException or OverflowException on bad text instead of recording an issue. An
            // absent key leaves the reused object's earlier value in place.
            if (this.Contains("service"))
                this.currentNAV.Service = long.Parse(this.Field("service"));

            if (this.Contains("proto"))
                this.currentNAV.Protocol = int.Parse(this.Field("proto"));

            if (this.Contains("Suppressed_logs"))
                this.currentNAV.Suppressed_logs = int.Parse(this.Field("Suppressed_logs"));

            if (this.Contains("log_id"))
                this.currentNAV.Log_id = long.Parse(this.Field("log_id"));

            if (this.Contains("Confidence_Level"))
                this.currentNAV.Confidence_level = long.Parse(this.Field("Confidence_Level"));

            if (this.Contains("severity"))
                this.currentNAV.Severity = long.Parse(this.Field("severity"));

            if (this.Contains("sent_bytes"))
                this.currentNAV.SentBytes = long.Parse(this.Field("sent_bytes"));

            if (this.Contains("received_bytes"))
                this.currentNAV.RecvBytes = long.Parse(this.Field("received_bytes"));

            // Size is the sum of the two byte counts; for example, 1200 received plus 300 sent
            // gives 1500.
            this.currentNAV.Size = this.currentNAV.RecvBytes + this.currentNAV.SentBytes;
            this.current = this.currentNAV;
            return true;
        }

        /// <summary>
        /// Fills the schema for "Anti-Virus Firewall" lines. Size is set to 0 because this layout
        /// gives no byte count, and the destination port is always 0.
        /// </summary>
        private bool ParseAntiVirus()
        {
            this.currentAV.Size = 0;
            this.currentAV.DateTime = this.Date;
            this.currentAV.Action = this.Field("Action");
            this.currentAV.UUId = this.Field("UUid");
            this.currentAV.Rule = this.Field("rule");
            this.currentAV.Scan_result = this.Field("scan_result");
            this.currentAV.Email_control = this.Field("email_control");
            this.currentAV.Email_control_analysis = this.Field("email_control_analysis");
            this.currentAV.Email_session_id = this.Field("email_session_id");
            this.currentAV.Sender = this.Field("from");
            this.currentAV.Product = this.Field("product");

            IPAddress ip = IPHelper.Blank;
            int port = 0;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }

            if (this.Contains("s_port") && !int.TryParse(this.Field("s_port"), out port))
            {
                return this.Issues.AddIssue("Source port", this.Field("s_port"), this.OriginalLogLine);
            }
            this.currentAV.SourceIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentAV.DestinationIPPort = new IPEndPoint(ip, port);

            if (this.Contains("service"))
                this.currentAV.Service = long.Parse(this.Field("service"));

            if (this.Contains("proto"))
                this.currentAV.Protocol = int.Parse(this.Field("proto"));

            // The e-mail counters are parsed as long and throw on non-numeric text.
            if (this.Contains("email_id"))
                this.currentAV.Email_id = long.Parse(this.Field("email_id"));

            if (this.Contains("email_recipients_num"))
                this.currentAV.Email_recipients_num = long.Parse(this.Field("email_recipients_num"));

            this.current = this.currentAV;
            return true;
        }

        /// <summary>
        /// Fills the SmartDefense schema, including values read through the underscored keys that
        /// ParseOlderVersion produced. Here rule is parsed as a number, whereas ParseAntiVirus
        /// keeps it as text.
        /// </summary>
        private bool ParseSmartDefense()
        {
            this.currentSD.Size = 0;
            this.currentSD.DateTime = this.Date;
            this.currentSD.Action = this.Field("Action");
            this.currentSD.UUId = this.Field("UUid");
            this.currentSD.SmartDefense_Profile = this.Field("SmartDefense_Profile");
            this.currentSD.Email_control = this.Field("email_control");
            this.currentSD.Email_session_id = this.Field("email_session_id");
            this.currentSD.Information = this.Field("information");
            this.currentSD.Attack_Info = this.Field("Attack_Info");
            this.currentSD.Attack = this.Field("attack");
            this.currentSD.Product = this.Field("product");
            this.currentSD.FollowUp = this.Field("FollowUp");

            IPAddress ip = IPHelper.Blank;
            int port = 0;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }

            if (this.Contains("s_port") && !int.TryParse(this.Field("s_port"), out port))
            {
                return this.Issues.AddIssue("Source port", this.Field("s_port"), this.OriginalLogLine);
            }
            this.currentSD.SourceIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentSD.DestinationIPPort = new IPEndPoint(ip, port);

            // Reads the key 'Severity' with a capital S, whereas ParseNewAntiVirus asks for
            // 'severity'.
            if (this.Contains("Severity"))
                this.currentSD.Severity = long.Parse(this.Field("Severity"));

            if (this.Contains("Confidence_Level"))
                this.currentSD.Confidence_Level = long.Parse(this.Field("Confidence_Level"));

            if (this.Contains("Performance_Impact"))
                this.currentSD.Performance_Impact = long.Parse(this.Field("Performance_Impact"));

            if (this.Contains("rule"))
                this.currentSD.Rule = long.Parse(this.Field("rule"));

            if (this.Contains("service"))
                this.currentSD.Service = long.Parse(this.Field("service"));

            if (this.Contains("proto"))
                this.currentSD.Protocol = int.Parse(this.Field("proto"));

            this.current = this.currentSD;
            return true;
        }

        /// <summary>
        /// Fills the URL schema for older-layout "URL Filtering" lines. No address or port is read,
        /// so only text fields, the log id and the timestamp change from one record to the next.
        /// </summary>
        private bool ParseURLFilter()
        {
            this.currentURL.DateTime = this.Date;
            this.currentURL.Action = this.Field("Action");
            this.currentURL.UUId = this.Field("UUid");
            this.currentURL.UserCheck_incident_uid = this.Field("UserCheck_incident_uid");
            this.currentURL.UserCheck = this.Field("UserCheck");
            this.currentURL.Dlp_incident_uid = this.Field("dlp_incident_uid");
            this.currentURL.User_status = this.Field("user_status");
            this.currentURL.Portal_message = this.Field("portal_message");
            this.currentURL.UserCheck_Confirmation_Level = this.Field("UserCheck_Confirmation_Level");
            this.currentURL.UserCheck_Interaction_name = this.Field("UserCheck_Interaction_name");
            this.currentURL.Product = this.Field("product");

            if (this.Contains("log_id"))
                this.currentURL.Log_id = long.Parse(this.Field("log_id"));

            this.current = this.currentURL;
            return true;
        }

        /// <summary>
        /// Fills the application-control schema for older-layout lines. app_id and app_risk stay
        /// plain strings here, whereas ParseAppControlUrlFilter splits app_id on tabs and turns
        /// app_risk into a number.
        /// </summary>
        private bool ParseAppControl()
        {
            this.currentApp.Size = 0;
            this.currentApp.DateTime = this.Date;
            this.currentApp.Action = this.Field("Action");
            this.currentApp.UUId = this.Field("UUid");
            this.currentApp.Appi_name = this.Field("appi_name");
            this.currentApp.App_desc = this.Field("app_desc");
            this.currentApp.App_id = this.Field("app_id");
            this.currentApp.App_category = this.Field("app_category");
            this.currentApp.Matched_category = this.Field("matched_category");
            this.currentApp.App_properties = this.Field("app_properties");
            this.currentApp.App_risk = this.Field("app_risk");
            this.currentApp.App_rule_id = this.Field("app_rule_id");
            this.currentApp.App_rule_name = this.Field("app_rule_name");
            this.currentApp.App_sig_id = this.Field("app_sig_id");
            this.currentApp.Product = this.Field("product");

            IPAddress ip = IPHelper.Blank;
            int port = 0;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }

            if (this.Contains("s_port") && !int.TryParse(this.Field("s_port"), out port))
            {
                return this.Issues.AddIssue("Source port", this.Field("s_port"), this.OriginalLogLine);
            }
            this.currentApp.SourceIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentApp.DestinationIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            if (this.Contains("proxy_src_ip") && !IPAddress.TryParse(this.Field("proxy_src_ip"), out ip))
            {
                return this.Issues.AddIssue("Proxy Source IP", this.Field("proxy_src_ip"), this.OriginalLogLine);
            }
            // Stays IPHelper.Blank when the proxy_src_ip key is absent.
            this.currentApp.Proxy_src_ip = ip;

            if (this.Contains("proto"))
                this.currentApp.Protocol = int.Parse(this.Field("proto"));

            if (this.Contains("service"))
                this.currentApp.Service = long.Parse(this.Field("service"));

            this.current = this.currentApp;
            return true;
        }

        /// <summary>
        /// Fills the user schema for older-layout "Identity Awareness" and "Identity Logging"
        /// lines. endpoint_ip becomes Destination and src becomes Source; each is blank when absent
        /// and records an issue when unparsable.
        /// </summary>
        private bool ParseUser()
        {
            this.currentUser.DateTime = this.Date;
            this.currentUser.Action = this.Field("Action");
            this.currentUser.UUId = this.Field("UUid");
            this.currentUser.Auth_status = this.Field("auth_status");
            this.currentUser.Snid = this.Field("snid");
            this.currentUser.User = this.Field("user");
            this.currentUser.Src_user_name = this.Field("src_user_name");
            this.currentUser.Src_machine_name = this.Field("src_machine_name");
            this.currentUser.Product = this.Field("product");
            this.currentUser.Information = this.Field("information");
            this.currentUser.Family = this.Field("product_family");

            IPAddress ip = IPHelper.Blank;
            if (this.Contains("endpoint_ip") && !IPAddress.TryParse(this.Field("endpoint_ip"), out ip))
            {
                return this.Issues.AddIssue("Destination/endpoint_ip", this.Field("endpoint_ip"), this.OriginalLogLine);
            }
            this.currentUser.Destination = ip;

            ip = IPHelper.Blank;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }
            this.currentUser.Source = ip;

            this.current = this.currentUser;
            return true;
        }

        /// <summary>
        /// Handles older-layout lines that have no Action key. The timestamp still comes from Date,
        /// and numeric keys are parsed only when present.
        /// </summary>
        private bool ParseSubscription()
        {
            this.currentSub.DateTime = this.Date;
            this.currentSub.UUId = this.Field("UUid");
            this.currentSub.Contract_name = this.Field("contract_name");
            this.currentSub.Product = this.Field("product");
            this.currentSub.Subscription_stat = this.Field("subscription_stat");
            this.currentSub.Subscription_stat_desc = this.Field("subscription_stat_desc");

            if (this.Contains("log_id"))
                this.currentSub.Log_id = long.Parse(this.Field("log_id"));

            if (this.Contains("Severity"))
                this.currentSub.Severity = long.Parse(this.Field("Severity"));

            // Subs_exp is reset to DateTime.MinValue first, so a record whose subs_exp key is
            // missing or empty does not keep the previous record's expiry. A non-empty value must
            // be accepted by LoaderSupport.TryCAscTime, or an issue is recorded.
            this.currentSub.Subs_exp = DateTime.MinValue;
            if (this.Contains("subs_exp") && !string.IsNullOrEmpty(this.Field("subs_exp")))
            {           
                DateTime subs_exp;
                if (!LoaderSupport.TryCAscTime(this.Field("subs_exp"), out subs_exp))
                {
                    return this.Issues.AddIssue("Subscription expiry", this.Field("subs_exp"), this.OriginalLogLine);
                }

                this.currentSub.Subs_exp = subs_exp;
            }

            this.current = this.currentSub;
            return true;
        }

        /// <summary>
        /// Fills the shared firewall schema from older-layout "VPN-1 &amp; FireWall-1" lines.
        /// </summary>
        private bool ParseNetwork()
        {
            this.currentFW1.DateTime = this.Date;
            this.currentFW1.MessageInfo = this.Field("message_info");
            this.currentFW1.Size = 0;
            this.currentFW1.Action = this.Field("Action");
            this.currentFW1.UUId = this.Field("UUid");
            this.currentFW1.Inzone = this.Field("inzone");
            this.currentFW1.Outzone = this.Field("outzone");
            this.currentFW1.ServiceID = this.Field("service_id");
            this.currentFW1.Product = this.Field("product");
            // rule and rule_uid can hold several values separated by tabs, and each becomes an
            // array. For example, 'a\tb' gives two entries, and text without a tab gives one.
            this.currentFW1.RuleName = this.Field("rule").Split('\t');
            this.currentFW1.RuleUUId = this.Field("rule_uid").Split('\t');

            IPAddress ip = IPHelper.Blank;
            int port = 0;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }

            if (this.Contains("s_port") && !int.TryParse(this.Field("s_port"), out port))
            {
                return this.Issues.AddIssue("Source port", this.Field("s_port"), this.OriginalLogLine);
            }
            this.currentFW1.SourceIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentFW1.DestinationIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            // The translated source follows the same pattern: blank address and port 0 unless
            // present, and an issue when present but unparsable.
            if (this.Contains("xlatesrc") && !IPAddress.TryParse(this.Field("xlatesrc"), out ip))
            {
                return this.Issues.AddIssue("Translated Source", this.Field("xlatesrc"), this.OriginalLogLine);
            }

            if (this.Contains("xlatesport") && !int.TryParse(this.Field("xlatesport"), out port))
            {
                return this.Issues.AddIssue("Translated Source port", this.Field("xlatesport"), this.OriginalLogLine);
            }
            this.currentFW1.XLateSrcIPPort = new IPEndPoint(ip, port);

            if (this.Contains("proto"))
                this.currentFW1.Protocol = int.Parse(this.Field("proto"));

            if (this.Contains("NAT_rulenum"))
                this.currentFW1.NatRuleNum = int.Parse(this.Field("NAT_rulenum"));

            if (this.Contains("NAT_addtnl_rulenum"))
                this.currentFW1.NatAddtnlRuleNum = int.Parse(this.Field("NAT_addtnl_rulenum"));

            if (this.Contains("service"))
                this.currentFW1.Service = long.Parse(this.Field("service"));

            // Only ParseVPN1Firewall1 reads these fields from a line. Because currentFW1 is
            // shared, they are reset here to empty, zero, blank or single-empty-string arrays, so
            // an older-layout record does not carry values over from a preceding newer-layout one.
            this.currentFW1.ProtocolType = string.Empty;
            this.currentFW1.Flags = string.Empty;
            this.currentFW1.IFDir = string.Empty;
            this.currentFW1.IFName = string.Empty;
            this.currentFW1.Version = 0;
            this.currentFW1.Sig_id = 0;
            this.currentFW1.Logid = 0;
            this.currentFW1.Sequencenum = 0;
            this.currentFW1.ContextNum = 0;
            this.currentFW1.Policy_id_tag = string.Empty;
            this.currentFW1.Policy = string.Empty;
            this.currentFW1.Origin = IPHelper.Blank;
            this.currentFW1.OriginSICName = string.Empty;
            this.currentFW1.Hll_key = string.Empty;
            this.currentFW1.LayerName = new[] { "" };
            this.currentFW1.LayerUUId = new[] { "" };
            this.currentFW1.RuleAction = new[] { "" };
            this.currentFW1.ParentRule = new[] { "" };
            this.currentFW1.MatchID = new[] { "" };

            this.current = this.currentFW1;
            return true;
        }

        /// <summary>
        /// Fills the malware schema from the counters in older-layout "Anti Malware" lines. Each
        /// counter is parsed as a long only when its key is present, and it throws on non-numeric
        /// text.
        /// </summary>
        private bool ParseMalware()
        {
            this.currentMal.DateTime = this.Date;
            this.currentMal.Action = this.Field("Action");
            this.currentMal.UUId = this.Field("UUid");
            this.currentMal.Product = this.Field("product");

            if (this.Contains("log_id"))
                this.currentMal.Log_id = long.Parse(this.Field("log_id"));

            if (this.Contains("status"))
                this.currentMal.Status = long.Parse(this.Field("status"));

            if (this.Contains("scan_hosts_hour"))
                this.currentMal.Scan_hosts_hour = long.Parse(this.Field("scan_hosts_hour"));

            if (this.Contains("scan_hosts_day"))
                this.currentMal.Scan_hosts_day = long.Parse(this.Field("scan_hosts_day"));

            if (this.Contains("scan_hosts_week"))
                this.currentMal.Scan_hosts_week = long.Parse(this.Field("scan_hosts_week"));

            if (this.Contains("unique_detected_hour"))
                this.currentMal.Unique_detected_hour = long.Parse(this.Field("unique_detected_hour"));

            if (this.Contains("unique_detected_day"))
                this.currentMal.Unique_detected_day = long.Parse(this.Field("unique_detected_day"));

            if (this.Contains("unique_detected_week"))
                this.currentMal.Unique_detected_week = long.Parse(this.Field("unique_detected_week"));

            if (this.Contains("scan_mail"))
                this.currentMal.Scan_mail = long.Parse(this.Field("scan_mail"));

            this.current = this.currentMal;
            return true;
        }

        /// <summary>
        /// Handles the bracketed layout. A line without ' product:' is skipped by returning false,
        /// and no issue is recorded.
        /// </summary>
        private bool ParseNewerVersion(string line)
        {
            if (!line.Contains(" product:"))
                return false;

            // Trim strips every leading and trailing space, '[' and ']' in any mix, so '
            // [action:"x"; product:"y"]' becomes 'action:"x"; product:"y"'.
            line = line.Substring(line.IndexOf(" [action:\"", StringComparison.Ordinal)).Trim(' ', '[', ']');

            // Pairs here are separated by '; ' and keys from values by ':', unlike the space and
            // '=' used in the older layout.
            this.Extract(line, "; ", ":", '\0', '"', false, true);

            // Called after Extract and before any Field lookup, so every parser below reads the
            // table as this call leaves it.
            this.RemoveDuplicateValues();

            // "Application Control" is matched by a case-insensitive prefix, while the other
            // product values must match exactly. In this layout "URL Filtering" shares the
            // application-control parser, whereas the older layout gives it a separate one.
            if (this.Field("product").StartsWith("Application Control", StringComparison.OrdinalIgnoreCase) || this.Field("product") == "URL Filtering")
            {
                return this.ParseAppControlUrlFilter();
            }
            else if (this.Field("product") == "VPN-1 & FireWall-1")
            {
                return this.ParseVPN1Firewall1();
            }
            else if (this.Field("product") == "Identity Awareness")
            {
                return this.ParseIdentityAwareness();
            }

            return this.Issues.AddUnsupportedLogLineIssue(this.OriginalLogLine);
        }

        /// <summary>
        /// Fills the identity schema from newer-layout keys, which are lower case here (action,
        /// loguid) where the older layout uses Action and UUid.
        /// </summary>
        private bool ParseIdentityAwareness()
        { 
            this.currentIdentityAwareness.Action = this.Field("action");
            this.currentIdentityAwareness.Flags = this.Field("flags");
            this.currentIdentityAwareness.IFDir = this.Field("ifdir");
            this.currentIdentityAwareness.UUId = this.Field("loguid");
            this.currentIdentityAwareness.OriginSICName = this.Field("originsicname");
            this.currentIdentityAwareness.Auth_method = this.Field("auth_method");
            this.currentIdentityAwareness.Auth_status = this.Field("auth_status");
            this.currentIdentityAwareness.Authentication_trial = this.Field("authentication_trial");
            this.currentIdentityAwareness.Client_name = this.Field("client_name");
            this.currentIdentityAwareness.Client_version = this.Field("client_version");
            this.currentIdentityAwareness.Product = this.Field("product");
            this.currentIdentityAwareness.Identity_src = this.Field("identity_src");
            this.currentIdentityAwareness.Identity_type = this.Field("identity_type");
            this.currentIdentityAwareness.Snid = this.Field("snid");
            this.currentIdentityAwareness.Src_machine_name = this.Field("src_machine_name");
            this.currentIdentityAwareness.Description = this.Field("description");
            this.currentIdentityAwareness.Termination_reason = this.Field("termination_reason");
            this.currentIdentityAwareness.Version = this.Field("version");
            this.currentIdentityAwareness.Domain_name = this.Field("domain_name");
            this.currentIdentityAwareness.Src_user_group = this.Field("src_user_group");
            this.currentIdentityAwareness.Src_machine_group = this.Field("src_machine_group");
            this.currentIdentityAwareness.User = this.Field("user").Trim();

            // When user is empty after trimming, src_user_name is used instead, also trimmed.
            if (this.currentIdentityAwareness.User == "")
            {
                this.currentIdentityAwareness.User = this.Field("src_user_name").Trim();
            }

            IPAddress ip = IPHelper.Blank;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }
            this.currentIdentityAwareness.SourceIP = ip;

            ip = IPHelper.Blank;
            if (this.Contains("endpoint_ip") && !IPAddress.TryParse(this.Field("endpoint_ip"), out ip))
            {
                return this.Issues.AddIssue("Destination/endpoint_ip", this.Field("endpoint_ip"), this.OriginalLogLine);
            }
            this.currentIdentityAwareness.Destination = ip;

            ip = IPHelper.Blank;
            if (this.Contains("origin") && !IPAddress.TryParse(this.Field("origin"), out ip))
            {
                return this.Issues.AddIssue("origin", this.Field("origin"), this.OriginalLogLine);
            }
            this.currentIdentityAwareness.Origin = ip;

            // These TryParse results are not checked: a missing or non-numeric logid or
            // sequencenum gives 0.
            long tick;
            long.TryParse(this.Field("logid"), out tick);
            this.currentIdentityAwareness.Log_id = tick;

            int seq = 0;
            int.TryParse(this.Field("sequencenum"), out seq);
            this.currentIdentityAwareness.Sequencenum = seq;

            DateTime time; 
            // time is converted by TryParseUnixTime with the factor 10000000, which is the number
            // of 100-nanosecond ticks in a second.
            LoaderSupport.TryParseUnixTime(this.Field("time"), 10000000L, out time);
            this.currentIdentityAwareness.DateTime = time;

            // tick is reused here, and TryParse sets it to 0 on failure, so a missing duration
            // gives a zero TimeSpan. A duration of 90 gives 90 × 10,000,000 ticks, which is 90
            // seconds.
            long.TryParse(this.Field("duration"), out tick);
            this.currentIdentityAwareness.Duration = new TimeSpan(tick * 10000000L);
            
            this.current = this.currentIdentityAwareness;
            return true;
        }

        /// <summary>
        /// Fills the shared firewall schema from newer-layout lines and sets every field that
        /// ParseNetwork blanks. version, sig_id, logid, sequencenum and the context number become 0
        /// when missing or not numeric, while bad addresses and ports still record issues.
        /// </summary>
        private bool ParseVPN1Firewall1()
        { 
            DateTime date;
            LoaderSupport.TryParseUnixTime(this.Field("time"), 10000000L, out date);
            this.currentFW1.DateTime = date;
            this.currentFW1.Size = 0;
            this.currentFW1.Action = this.Field("action");
            this.currentFW1.Inzone = this.Field("inzone");
            this.currentFW1.Outzone = this.Field("outzone");
            this.currentFW1.ServiceID = this.Field("service_id");
            this.currentFW1.Product = this.Field("product");
            this.currentFW1.MessageInfo = this.Field("reason");
            this.currentFW1.UUId = this.Field("loguid");

            if (this.Contains("service"))
                this.currentFW1.Service = long.Parse(this.Field("service"));

            if (this.Contains("proto"))
                this.currentFW1.Protocol = int.Parse(this.Field("proto"));

            IPAddress ip = IPHelper.Blank;
            int port = 0;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }

            if (this.Contains("s_port") && !int.TryParse(this.Field("s_port"), out port))
            {
                return this.Issues.AddIssue("Source port", this.Field("s_port"), this.OriginalLogLine);
            }
            this.currentFW1.SourceIPPort = new IPEndPoint(ip, port);

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentFW1.DestinationIPPort = new IPEndPoint(ip, port);
            this.currentFW1.ProtocolType = this.Field("protocol");
            this.currentFW1.Flags = this.Field("flags");
            this.currentFW1.IFDir = this.Field("ifdir");
            this.currentFW1.IFName = this.Field("ifname");

            // Each count below is reset to 0 before its TryParse, and failure also leaves 0.
            int number;
            int.TryParse(this.Field("version"), out number);
            this.currentFW1.Version = number;

            number = 0;
            int.TryParse(this.Field("sig_id"), out number);
            this.currentFW1.Sig_id = number;

            number = 0;
            int.TryParse(this.Field("logid"), out number);
            this.currentFW1.Logid = number;

            number = 0;
            int.TryParse(this.Field("sequencenum"), out number);
            this.currentFW1.Sequencenum = number;

            number = 0;
            // The context number comes from contextnum when that key exists and from context_num
            // otherwise; for example, a line carrying only context_num:5 gives ContextNum 5.
            string context = this.Field("contextnum");
            if (!this.Contains("contextnum"))
            {
                context = this.Field("context_num");
            }
            int.TryParse(context, out number);
            this.currentFW1.ContextNum = number;

            this.currentFW1.Policy_id_tag = this.Field("__policy_id_tag");
            this.currentFW1.Policy = string.Empty;
            // 12 is the length of 'policy_name=', so the substring starts right after it, and
            // trailing ']' and '\' characters are then trimmed. For example, 'x
            // policy_name=Standard]' gives 'Standard'.
            if (this.currentFW1.Policy_id_tag.Contains("policy_name="))
            {
                this.currentFW1.Policy = this.currentFW1.Policy_id_tag.Substring(this.currentFW1.Policy_id_tag.IndexOf("policy_name=") + 12).TrimEnd(']', '\\');
            }

            ip = IPHelper.Blank;
            if (this.Contains("origin") && !IPAddress.TryParse(this.Field("origin"), out ip))
            {
                return this.Issues.AddIssue("Origin IP", this.Field("origin"), this.OriginalLogLine);
            }
            this.currentFW1.Origin = ip;

            this.currentFW1.OriginSICName = this.Field("originsicname");
            this.currentFW1.Hll_key = this.Field("hll_key");
            // Layer, rule and match fields can each hold several tab-separated values and are
            // stored as arrays.
            this.currentFW1.LayerName = this.Field("layer_name").Split('\t');
            this.currentFW1.LayerUUId = this.Field("layer_uuid").Split('\t');
            this.currentFW1.RuleName = this.Field("rule_name").Split('\t');
            this.currentFW1.RuleUUId = this.Field("rule_uid").Split('\t');
            this.currentFW1.RuleAction = this.Field("rule_action").Split('\t');
            this.currentFW1.ParentRule = this.Field("parent_rule").Split('\t');
            this.currentFW1.MatchID = this.Field("match_id").Split('\t');

            ip = IPHelper.Blank;
            port = 0;
            if (this.Contains("xlatesrc") && !IPAddress.TryParse(this.Field("xlatesrc"), out ip))
            {
                return this.Issues.AddIssue("Translated Source", this.Field("xlatesrc"), this.OriginalLogLine);
            }

            if (this.Contains("xlatesport") && !int.TryParse(this.Field("xlatesport"), out port))
            {
                return this.Issues.AddIssue("Translated Source port", this.Field("xlatesport"), this.OriginalLogLine);
            }
            this.currentFW1.XLateSrcIPPort = new IPEndPoint(ip, port);

            // The NAT rule numbers use int.Parse and throw on non-numeric text.
            if (this.Contains("NAT_rulenum"))
                this.currentFW1.NatRuleNum = int.Parse(this.Field("NAT_rulenum"));

            if (this.Contains("NAT_addtnl_rulenum"))
                this.currentFW1.NatAddtnlRuleNum = int.Parse(this.Field("NAT_addtnl_rulenum"));

            this.current = this.currentFW1;
            return true;
        }

        /// <summary>
        /// Fills the combined application-control and URL-filtering schema from newer-layout lines.
        /// Most numeric fields use TryParse and become 0 on failure; app_risk is the exception when
        /// it lists several values. Bad addresses record issues.
        /// </summary>
        private bool ParseAppControlUrlFilter()
        {
            this.currentAppConUrlFilter.Action = this.Field("action");
            this.currentAppConUrlFilter.Direction = this.Field("conn_direction");
            this.currentAppConUrlFilter.IFName = this.Field("ifname");
            this.currentAppConUrlFilter.Os_name = this.Field("client_type_os");
            this.currentAppConUrlFilter.Inzone = this.Field("inzone");
            this.currentAppConUrlFilter.App_category = this.Field("app_category").Split('\t');
            this.currentAppConUrlFilter.Matched_category = this.Field("matched_category").Split('\t');
            this.currentAppConUrlFilter.RuleName = this.Field("rule_name").Split('\t');
            this.currentAppConUrlFilter.Outzone = this.Field("outzone");
            this.currentAppConUrlFilter.Product = this.Field("product");
            this.currentAppConUrlFilter.Protocol = this.Field("protocol");
            this.currentAppConUrlFilter.HttpMethod = this.Field("method");
            this.currentAppConUrlFilter.Site = WebAddress.Parse(this.Field("resource"));
            this.currentAppConUrlFilter.DN = this.Field("src_user_dn");
            this.currentAppConUrlFilter.User = this.Field("user").Trim();
            this.currentAppConUrlFilter.UserAgent = this.Field("web_client_type");
            this.currentAppConUrlFilter.Https_inspection_action = this.Field("https_inspection_action");
            this.currentAppConUrlFilter.App_desc = this.Field("app_desc");
            this.currentAppConUrlFilter.App_sig_id = this.Field("app_sig_id");
            this.currentAppConUrlFilter.LogUId = this.Field("loguid");
            this.currentAppConUrlFilter.Flags = this.Field("flags");
            this.currentAppConUrlFilter.OriginSICName = this.Field("originsicname");
            this.currentAppConUrlFilter.Version = this.Field("version");
            this.currentAppConUrlFilter.IFDir = this.Field("ifdir");

            // When user is empty after trimming, src_user_name is used instead.
            if (this.currentAppConUrlFilter.User == "")
            {
                this.currentAppConUrlFilter.User = this.Field("src_user_name").Trim();
            }

            // tick is reused through the reads that follow, and each TryParse overwrites it,
            // setting 0 on failure.
            long tick;
            long.TryParse(this.Field("logid"), out tick);
            this.currentAppConUrlFilter.Log_id = tick;

            long.TryParse(this.Field("browse_time"), out tick);
            // browse_time and duration are treated as whole seconds and multiplied by
            // TicksPerSecond, so 45 becomes a 45-second TimeSpan.
            this.currentAppConUrlFilter.Browse_time = new TimeSpan(tick * TimeSpan.TicksPerSecond);

            long.TryParse(this.Field("duration"), out tick);
            this.currentAppConUrlFilter.Duration = new TimeSpan(tick * TimeSpan.TicksPerSecond);

            IPAddress ip = IPHelper.Blank;
            if (this.Contains("dst") && !IPAddress.TryParse(this.Field("dst"), out ip))
            {
                return this.Issues.AddIssue("Destination", this.Field("dst"), this.OriginalLogLine);
            }
            this.currentAppConUrlFilter.DestinationIP = ip;

            ip = IPHelper.Blank;
            if (this.Contains("src") && !IPAddress.TryParse(this.Field("src"), out ip))
            {
                return this.Issues.AddIssue("Source", this.Field("src"), this.OriginalLogLine);
            }
            this.currentAppConUrlFilter.SourceIP = ip;

            int number = 0;
            int.TryParse(this.Field("proto"), out number);
            this.currentAppConUrlFilter.ProtocolID= number;

            // DateTime is taken from time, then overwritten by creation_time when that key is
            // present.
            DateTime time;
            LoaderSupport.TryParseUnixTime(this.Field("time"), 10000000L, out time);
            this.currentAppConUrlFilter.DateTime = time;

            if (this.Contains("creation_time"))
            {
                LoaderSupport.TryParseUnixTime(this.Field("creation_time"), 10000000L, out time);
                this.currentAppConUrlFilter.DateTime = time;
            }

            // A tab-separated app_risk list keeps its highest value: the entries are parsed,
            // sorted ascending and the last one is taken, so '2\t4\t1' sorts to 1, 2, 4 and gives
            // 4. int.Parse here throws on any non-numeric entry, including an empty one left by
            // two adjacent tabs; a single value uses TryParse instead and becomes 0 on failure.
            if (this.Field("app_risk").Contains("\t"))
            {
                string[] risks = this.Field("app_risk").Split('\t');

                var risksList = new System.Collections.Generic.List<int>();

                foreach (var ri in risks)
                {
                    risksList.Add(int.Parse(ri));
                }

                risksList.Sort();

                this.currentAppConUrlFilter.App_risk = risksList[risksList.Count - 1];
            }
            else
            {
                number = 0;
                int.TryParse(this.Field("app_risk"), out number);
                this.currentAppConUrlFilter.App_risk = number;
            }

            // Each remaining counter becomes 0 when missing or not a valid long; bytes is stored
            // as Size.
            long.TryParse(this.Field("service"), out tick);
            this.currentAppConUrlFilter.Service = tick;

            long.TryParse(this.Field("bytes"), out tick);
            this.currentAppConUrlFilter.Size = tick;

            long.TryParse(this.Field("packets"), out tick);
            this.currentAppConUrlFilter.Packets = tick;

            long.TryParse(this.Field("client_inbound_bytes"), out tick);
            this.currentAppConUrlFilter.ClientBytesReceived = tick;

            long.TryParse(this.Field("client_outbound_bytes"), out tick);
            this.currentAppConUrlFilter.ClientBytesSent = tick;

            long.TryParse(this.Field("client_inbound_packets"), out tick);
            this.currentAppConUrlFilter.ClientPacketsReceived = tick;

            long.TryParse(this.Field("client_outbound_packets"), out tick);
            this.currentAppConUrlFilter.ClientPacketsSent = tick;

            long.TryParse(this.Field("server_inbound_bytes"), out tick);
            this.currentAppConUrlFilter.ServerBytesReceived = tick;

            long.TryParse(this.Field("server_outbound_bytes"), out tick);
            this.currentAppConUrlFilter.ServerBytesSent = tick;

            long.TryParse(this.Field("server_inbound_packets"), out tick);
            this.currentAppConUrlFilter.ServerPacketsReceived = tick;

            long.TryParse(this.Field("server_outbound_packets"), out tick);
            this.currentAppConUrlFilter.ServerPacketsSent = tick;            

            long.TryParse(this.Field("sig_id"), out tick);
            this.currentAppConUrlFilter.Sig_id = tick;

            // origin follows the address pattern: blank when absent, and an issue when present but
            // unparsable.
            ip = IPHelper.Blank;
            if (this.Contains("origin") && !IPAddress.TryParse(this.Field("origin"), out ip))
            {
                return this.Issues.AddIssue("origin", this.Field("origin"), this.OriginalLogLine);
            }
            this.currentAppConUrlFilter.Origin = ip;

            number = 0;
            int.TryParse(this.Field("sequencenum"), out number);
            this.currentAppConUrlFilter.Sequencenum = number;

            this.currentAppConUrlFilter.Hll_key = this.Field("hll_key");
            this.currentAppConUrlFilter.LayerName = this.Field("layer_name").Split('\t');
            this.currentAppConUrlFilter.LayerUUId = this.Field("layer_uuid").Split('\t');
            this.currentAppConUrlFilter.RuleUUId = this.Field("rule_uid").Split('\t');
            this.currentAppConUrlFilter.RuleAction = this.Field("rule_action").Split('\t');
            this.currentAppConUrlFilter.ParentRule = this.Field("parent_rule").Split('\t');
            this.currentAppConUrlFilter.MatchID = this.Field("match_id").Split('\t');
            this.currentAppConUrlFilter.Appi_name = this.Field("appi_name").Split('\t');
            this.currentAppConUrlFilter.App_id = this.Field("app_id").Split('\t');
            this.currentAppConUrlFilter.App_properties = this.Field("app_properties").Split('\t');
            this.currentAppConUrlFilter.Policy_id_tag = this.Field("__policy_id_tag");

            this.currentAppConUrlFilter.Policy = string.Empty;
            // Extracts the policy the same way as ParseVPN1Firewall1: the text after
            // 'policy_name=' with trailing ']' and '\' trimmed.
            if (this.currentAppConUrlFilter.Policy_id_tag.Contains("policy_name="))
            {
                this.currentAppConUrlFilter.Policy = this.currentAppConUrlFilter.Policy_id_tag.Substring(this.currentAppConUrlFilter.Policy_id_tag.IndexOf("policy_name=") + 12).TrimEnd(']', '\\');
            }

            this.currentAppConUrlFilter.Src_machine_name = this.Field("src_machine_name");
            this.currentAppConUrlFilter.Dst_user_name = this.Field("dst_user_name");
            this.currentAppConUrlFilter.Dst_machine_name = this.Field("dst_machine_name");
            this.currentAppConUrlFilter.ServiceID = this.Field("service_id");
            this.currentAppConUrlFilter.Dst_user_dn = this.Field("dst_user_dn");

            // Current is repointed only after every step succeeds. An earlier issue return leaves
            // Current on the previous record while this object is already partly overwritten.
            this.current = this.currentAppConUrlFilter;
            return true;
        }
    }
}
