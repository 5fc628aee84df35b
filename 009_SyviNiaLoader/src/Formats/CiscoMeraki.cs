/*
 * Reads Cisco Meraki syslog lines and turns each one into one of four schema records, which it
 * exposes through Current. Open allocates the four records. Parse then routes each line by a
 * keyword in it to a parser for that kind of line. That parser fills the matching record in place
 * and points current at it. Every parser splits off a prefix of list number, unix time and host,
 * then reads key=value pairs through the base class's ExtractAutoValues, Field and Contains. Open
 * must run before Parse, because the parsers write into the records it creates.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Log format for Cisco Meraki syslog output (flows, urls, events and airmarshal events).
    /// </summary>
    [Serializable]
    [FormatInfo("Cisco Meraki", "Meraki", "-")]
    [FormatSchema(typeof(CiscoMerakiFlowSchema))]
    [FormatSchema(typeof(CiscoMerakiWebSchema))]
    [FormatSchema(typeof(CiscoMerakiAirEventsSchema))]
    [FormatSchema(typeof(CiscoMerakiEventschema))]
    public class CiscoMeraki : KeyValueFormat
    {
        #region Fields (5) 

        /// <summary>
        /// There is one reusable record per kind of line. Each is created in Open, set to null in
        /// Close, and refilled in place by its parser rather than replaced, so a new line
        /// overwrites the previous line's values.
        /// </summary>
        private CiscoMerakiFlowSchema currentFlow;
        private CiscoMerakiWebSchema currentUrl;
        private CiscoMerakiAirEventsSchema currentAir;
        private CiscoMerakiEventschema currentEvents;
        /// <summary>
        /// Holds whichever of the four records the last fully parsed line filled. It is null right
        /// after Open or Close, and a line that fails part way leaves it unchanged.
        /// </summary>
        protected object current;

        #endregion Fields 

        #region Constructors (1) 

        public CiscoMeraki()
        {
        }
        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Returns the last filled record itself, so a caller that keeps it across lines will see
        /// its fields change when the next line of the same kind is parsed.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }
        #endregion Properties 

        #region Methods (10) 

        // Public Methods (3) 

        public override bool Open()
        {
            // New records are made before base.Open, so values from an earlier run do not carry
            // over into the first line of this one.
            currentFlow = new CiscoMerakiFlowSchema();
            currentUrl = new CiscoMerakiWebSchema();
            currentAir = new CiscoMerakiAirEventsSchema();
            currentEvents = new CiscoMerakiEventschema();
            current = null;
            return base.Open();
        }

        public override void Close()
        {
            // The base is closed first, then the references are dropped, so Current returns null
            // after Close.
            base.Close();
            currentFlow = null;
            currentUrl = null;
            currentEvents = null;
            currentAir = null;
            current = null;
           
        }

        /// <summary>
        /// Returns true whatever the input, so whenever detection is asked this format accepts the
        /// source.
        /// </summary>
        public override bool Detect()
        {   
            // force Meraki parser
            return true;
        }

        // Protected Methods (1) 

        protected override bool Parse(string line)
        {
            // An empty line is rejected without logging an issue.
            if (line.Length == 0) { return false; }

            // Keywords are matched with their surrounding spaces and tested in this order. An
            // airmarshal_events line cannot match the " events " test, because there the word is
            // preceded by an underscore, not a space. A line with none of the keywords is logged
            // as unsupported, and that result becomes Parse's result.
            if (line.Contains(" flows ") || line.Contains(" ip_flow_start ") || line.Contains(" ip_flow_end "))
            { return parseFlow(line); }

            if (line.Contains(" urls "))
            { return parseURL(line); }

            if (line.Contains(" events "))
            { return parseEvent(line); }

            if (line.Contains(" airmarshal_events "))
            { return parseAirEvent(line); }

            return Issues.AddUnsupportedLogLineIssue(line);
        }

        // Private Methods (6) 

        private IPAddress ConvertIP(string IP)
        {
            // Text containing "::" goes through the library's IPv6 parser. Anything else,
            // including IPv6 written without "::", goes to IPAddress.Parse, which throws
            // FormatException on text it cannot read, so a bad address aborts the line instead of
            // logging an issue.
            if (IP.Contains("::"))
            { 
                return IPv6.Parse(IP).ToIPAddress();
            }
            return IPAddress.Parse(IP);
        }

        private IPEndPoint ConvertIPPort(string IP, string port)
        {
            if (string.IsNullOrEmpty(IP) == true) { IP = "0.0.0.0"; }
            int portNumber = 0;
            if (string.IsNullOrEmpty(port) == false && port != "0") { portNumber = int.Parse(port); }
            return new IPEndPoint(ConvertIP(IP), portNumber);
        }

        private bool parseEvent(string line)
        {
            // The text before " events " is the prefix, split on spaces into list number, unix
            // time and host, and it needs at least three parts or the prefix[2] read throws. The
            // text after the keyword holds the key=value pairs.
            string[] lineParts = LoaderSupport.ExtractStrings(line, " events ");
            string[] prefix = LoaderSupport.ExtractStrings(lineParts[0], " ");
            long numberValue;
            TimeSpan timeValue;
            double miilisecondsValue;

            currentEvents.Facility = "Events";
            currentEvents.Host = prefix[2];
            // A list number that does not parse is stored as 0 and the line is still accepted.
            if (int.TryParse(prefix[0], out int outValue) == false) { outValue = 0; }
            currentEvents.ListNo = outValue;
            
            // If the timestamp cannot be read, the line stops here: the issue is logged and its
            // result returned, while Host and ListNo have already been written into the shared
            // record.
            if (LoaderSupport.TryParseUnixTime(prefix[1], out DateTime outDateTime) == false)
            {
                return Issues.AddIssue("DateTime", prefix[1], line);
            }
            currentEvents.DateTime = outDateTime;

            // then values need to be parsed
            ExtractAutoValues(lineParts[1], " ", "=", '\0', '\"');
            // ExtractAutoValues has just loaded this line's pairs, and Field and Contains query
            // only those pairs, so it must run before any lookup below.
            currentEvents.Type = Field("type");
            currentEvents.MAC = Field("client_mac");
            currentEvents.User = Field("identity");
            currentEvents.Dhcp_server_mac = Field("dhcp_server_mac");
            // Each counter follows the same pattern: any text that long.TryParse rejects is stored
            // as 0, so an unreadable value and a real 0 look the same in the record.
            numberValue = 0;
            if (long.TryParse(Field("radio"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Radio = numberValue; 
            numberValue = 0;
            if (long.TryParse(Field("vap"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Vap = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("rssi"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Rssi = numberValue; 
            numberValue = 0;
            if (long.TryParse(Field("channel"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Channel = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("reason"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Reason = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("instigator"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Instigator = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("is_8021x"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Is_8021x = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("arp_request_failed"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Arp_request_failed = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("aid"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Aid = numberValue;
            // Timing values are read as milliseconds. The double is cast to long before scaling,
            // so the fraction is dropped: "12.7" becomes 12 ms, which is 120000 ticks. An absent
            // key leaves TimeSpan.Zero, but a value that is present and non-numeric stops the
            // whole line with an issue.
            timeValue = TimeSpan.Zero;
            if (Contains("duration"))
            {
                if (double.TryParse(Field("duration"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("Duration", Field("duration"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Duration = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("auth_neg_dur"))
            {
                if (double.TryParse(Field("auth_neg_dur"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("Auth_neg_dur", Field("auth_neg_dur"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Auth_neg_dur = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("last_auth_ago"))
            {
                if (double.TryParse(Field("last_auth_ago"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("Last_auth_ago", Field("last_auth_ago"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Last_auth_ago = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("dhcp_lease_completed"))
            {
                if (double.TryParse(Field("dhcp_lease_completed"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("DHCP_lease_completed", Field("dhcp_lease_completed"), line);
                }   
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Dhcp_lease_completed = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("dhcp_resp"))
            {
                if (double.TryParse(Field("dhcp_resp"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("DHCP_resp", Field("dhcp_resp"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Dhcp_resp = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("http_resp"))
            {
                if (double.TryParse(Field("http_resp"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("http_resp", Field("http_resp"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Http_resp = timeValue;
            // Every address field is reset to IPHelper.Blank for each line, so a key missing from
            // this line does not keep an address left over from an earlier one. The addresses that
            // are present are converted just below.
            currentEvents.Arp_request_ip = IPHelper.Blank;
            currentEvents.Dhcp_ip = IPHelper.Blank;
            currentEvents.Http_Request_Server = IPHelper.Blank;
            currentEvents.Dhcp_server = IPHelper.Blank;
            currentEvents.Original_server_ip = IPHelper.Blank;
            currentEvents.Server_ip = IPHelper.Blank;
            currentEvents.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0); ;
            currentEvents.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
            // Size is not read from the pairs, so it is 0 for every event line.
            currentEvents.Size = 0;
            if (Contains("client_ip"))
            {
                // client_ip has no port, so the source endpoint always gets port 0 and the
                // destination stays blank.
                currentEvents.SourceIPPort = ConvertIPPort(Field("client_ip"), "0");
            }
            if (Contains("arp_request_ip"))
            {
                currentEvents.Arp_request_ip = ConvertIP(Field("arp_request_ip"));
            }
            if (Contains("dhcp_ip"))
            {
                currentEvents.Dhcp_ip = ConvertIP(Field("dhcp_ip"));
            }
            if (Contains("dhcp_server"))
            {
                currentEvents.Dhcp_server = ConvertIP(Field("dhcp_server"));
            }
            if (Contains("http_request_server"))
            {
                currentEvents.Http_Request_Server = ConvertIP(Field("http_request_server"));
            }
            if (Contains("original_server_ip"))
            {
                currentEvents.Original_server_ip = ConvertIP(Field("original_server_ip"));
            }
            if (Contains("server_ip")) 
            { 
                currentEvents.Server_ip = ConvertIP(Field("server_ip"));
            }
            // Group and the MAC fields are copied as text, exactly as Field returns them.
            currentEvents.Group = Field("group");
            currentEvents.Ip_request_remote = IPHelper.Blank;
            currentEvents.Ip_src = IPHelper.Blank;
            currentEvents.Dns_server = IPHelper.Blank;
            currentEvents.Arp_src = IPHelper.Blank;
            // The remaining timing keys follow the same milliseconds rule as duration above.
            timeValue = TimeSpan.Zero;
            if (Contains("full_conn"))
            {
                if (double.TryParse(Field("full_conn"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("Full_conn", Field("full_conn"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Full_conn = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("ip_resp"))
            {
                if (double.TryParse(Field("ip_resp"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("ip_resp", Field("ip_resp"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Ip_resp = timeValue;
            timeValue = TimeSpan.Zero;
            // Only the text before the first space is parsed, so a value such as "3.4 ms" gives 3
            // ms. If parsing fails, the issue reports the full original value.
            if (Contains("rtt"))
            {
                string source = Field("rtt");
                int pos = source.IndexOf(' ');
                if (pos > -1) { source = source.Substring(0, pos); }
                if (double.TryParse(source, out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("rtt", Field("rtt"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Rtt = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("arp_resp"))
            {
                if (double.TryParse(Field("arp_resp"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("arp_resp", Field("arp_resp"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Arp_resp = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("dns_req_rtt"))
            {
                if (double.TryParse(Field("dns_req_rtt"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("dns_req_rtt", Field("dns_req_rtt"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Dns_req_rtt = timeValue;
            timeValue = TimeSpan.Zero;
            if (Contains("dns_resp"))
            {
                if (double.TryParse(Field("dns_resp"), out miilisecondsValue) == false)
                {
                    return Issues.AddIssue("dns_resp", Field("dns_resp"), line);
                }
                timeValue = new TimeSpan((long)miilisecondsValue * TimeSpan.TicksPerMillisecond);
            }
            currentEvents.Dns_resp = timeValue;
            numberValue = 0;
            if (long.TryParse(Field("attr"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Attr = numberValue; 
            numberValue = 0;
            if (long.TryParse(Field("dhcp_failed"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Dhcp_failed = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("http_request_failed"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Http_request_failed = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("auth_neg_failed"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Auth_neg_failed = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("ip_request_failed"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Ip_request_failed = numberValue;
            // These four addresses were blanked above and are replaced only when their key is
            // present on this line.
            if (Contains("ip_request_remote")) { currentEvents.Ip_request_remote = ConvertIP(Field("ip_request_remote")); }
            if (Contains("ip_src")) { currentEvents.Ip_src = ConvertIP(Field("ip_src")); }
            if (Contains("arp_src")) { currentEvents.Arp_src = ConvertIP(Field("arp_src")); }
            if (Contains("dns_server")) { currentEvents.Dns_server = ConvertIP(Field("dns_server")); }
            currentEvents.Original_server_mac = Field("original_server_mac");
            currentEvents.Server_mac = Field("server_mac");
            numberValue = 0;
            if (long.TryParse(Field("multiple_dhcp_servers"), out numberValue) == false) { numberValue = 0; };
            currentEvents.Multiple_dhcp_servers = numberValue;
            
            // Save line into fmtLire
            current = currentEvents;
            // Reaching this point means every field converted; earlier returns never set current,
            // so the previous line's record stays the published one.
            return true;
        }

        /// <summary>
        /// Parses an airmarshal_events line: list number, unix time and host, followed by key=value pairs.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool parseAirEvent(string line)
        {
            // get client info
            string[] lineParts = LoaderSupport.ExtractStrings(line, " airmarshal_events ");
            // The text before " airmarshal_events " must split into at least three space-separated
            // parts: list number, unix time and host.
            string[] prefix = LoaderSupport.ExtractStrings(lineParts[0], " ");
            long numberValue;

            // set convrience values
            currentAir.Facility = "Airmarshal Events ";
            currentAir.Host = prefix[2];
            if (int.TryParse(prefix[0], out int outValue) == false) { outValue = 0; }
            currentAir.ListNo = outValue;

            // parse time values
            if (LoaderSupport.TryParseUnixTime(prefix[1], out DateTime outDateTime) == false)
            {
                return Issues.AddIssue("DateTime", prefix[1], line);
            }
            // An unreadable timestamp has already returned above, leaving current unchanged.
            currentAir.DateTime = outDateTime;

            // then values need to be parsed
            ExtractAutoValues(lineParts[1], " ", "=", '\0', '\"');
            // Text fields are copied exactly as Field returns them. Numeric fields below become 0
            // when long.TryParse rejects their value.
            currentAir.Type = Field("type");
            currentAir.Ssid = Field("ssid");
            currentAir.Bssid = Field("bssid");
            // src and dst are kept as raw strings and are not converted to addresses, unlike on
            // flow and url lines.
            currentAir.Source = Field("src");
            currentAir.Destination = Field("dst");
            numberValue = 0;
            if (long.TryParse(Field("vap"), out numberValue) == false) { numberValue = 0; };
            currentAir.Vap = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("rssi"), out numberValue) == false) { numberValue = 0; };
            currentAir.Rssi = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("channel"), out numberValue) == false) { numberValue = 0; };
            currentAir.Channel = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("fc_type"), out numberValue) == false) { numberValue = 0; };
            currentAir.Fc_type = numberValue;
            numberValue = 0;
            if (long.TryParse(Field("fc_subtype"), out numberValue) == false) { numberValue = 0; };
            currentAir.Fc_subtype = numberValue;

            // Save line into fmt
            current = currentAir;

            // Every field has been set by this point; current was set just above.
            return true;
        }

        /// <summary>
        /// Parses a flows, ip_flow_start or ip_flow_end line: list number, unix time and host,
        /// followed by the flow description and key=value pairs starting at src=.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool parseFlow(string line)
        {
            // seperate out the date time host port etc
            string date = " flows ";

            // ip_flow_end is tested before ip_flow_start, and neither separator has a trailing
            // space, so the split falls right after the keyword; otherwise " flows " is the
            // separator. Facility below is the trimmed keyword, for example "ip_flow_end".
            if (line.Contains(" ip_flow_end")) 
            {
                date = " ip_flow_end";
            }
            else if (line.Contains(" ip_flow_start"))
            {
                date = " ip_flow_start";
            }
            string[] lineParts = LoaderSupport.ExtractStrings(line, date);
            string[] prefix = LoaderSupport.ExtractStrings(lineParts[0], " ");

            // set convrience values
            currentFlow.Facility = date.Trim();
            // Host stays empty when the prefix has fewer than three parts. prefix[1] is still
            // needed for the timestamp.
            currentFlow.Host = "";
            if (prefix.Length > 2) { currentFlow.Host = prefix[2]; }
            if (int.TryParse(prefix[0], out int outValue) == false) { outValue = 0; }
            currentFlow.ListNo = outValue;

            // parse time values
            if (LoaderSupport.TryParseUnixTime(prefix[1], out DateTime outDateTime) == false)
            {
                return Issues.AddIssue("DateTime", prefix[1], line);
            }
            currentFlow.DateTime = outDateTime;

            // then values need to be parsed
            string rest = lineParts[1];

            int sourceIndex = rest.IndexOf("src=");
            // Without "src=" the line has no pairs, so both endpoints are blanked, MAC and
            // protocol are cleared, and the trimmed rest becomes Allowed.
            if (sourceIndex == -1)
            {
                currentFlow.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
                currentFlow.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
                currentFlow.MAC = "";
                currentFlow.NetProto = "";
                currentFlow.Allowed = rest.Trim();
                current = currentFlow;
                return true;
            }

            currentFlow.Allowed = rest.Substring(0, sourceIndex);
            ExtractAutoValues(rest.Substring(sourceIndex), " ", "=", '\0', '\"');
            currentFlow.MAC = Field("mac");
            currentFlow.NetProto = Field("protocol");
            currentFlow.SourceIPPort = ConvertIPPort(Field("src"), Field("sport"));
            currentFlow.DestinationIPPort = ConvertIPPort(Field("dst"), Field("dport"));
            // A type that is not an integer is stored as 0.
            if (int.TryParse(Field("type"), out outValue) == false) { outValue = 0; }
            currentFlow.Type = outValue;
            currentFlow.TranslatedDestination = ConvertIPPort(Field("translated_dst_ip"), Field("translated_port"));

            // Save line into fmtLire
            current = currentFlow;


            return true;
        }

        /// <summary>
        /// Parses a urls line: list number, unix time and host, followed by src, dst, mac
        /// and the request (method and URL).
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool parseURL(string line)
        {
            // workaround for access logs with aspaces in URL
            if (line.Contains(" request: ")) { line = line.Replace(" request: ", " request=\"") + "\""; }

            // seperate out the date time host port etc
            string[] lineParts = LoaderSupport.ExtractStrings(line, " urls ");
            // The text before " urls " must split into at least three space-separated parts: list
            // number, unix time and host.
            string[] prefix = LoaderSupport.ExtractStrings(lineParts[0], " ");

            // set convrience values
            currentUrl.Facility = "urls";
            currentUrl.Host = prefix[2];
            if (int.TryParse(prefix[0], out int outValue) == false) { outValue = 0; }
            currentUrl.ListNo = outValue;

            // parse time values
            if (LoaderSupport.TryParseUnixTime(prefix[1], out DateTime outDateTime) == false)
            {
                return Issues.AddIssue("DateTime", prefix[1], line);
            }
            currentUrl.DateTime = outDateTime;

            // then values need to be parsed
            ExtractAutoValues(lineParts[1], " ", "=", '\0', '\"');

            currentUrl.MAC = Field("mac");

            // Both endpoints start blank for each line, before the source and destination are
            // parsed.
            currentUrl.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
            currentUrl.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

            string value = Field("src");

            // handle IPv6 - split line on /
            if (value.Contains("::"))
            {
                // A source containing "::" is split at the first "/", or at the last ":" if there
                // is no "/". For example, both "fe80::1/443" and "fe80::1:443" give address
                // "fe80::1" and port "443".
                int sep = value.IndexOf('/');
                if (sep == -1) { sep = value.LastIndexOf(':'); }
                string port = value.Substring(sep + 1);
                string address = value.Substring(0, sep);
                currentUrl.SourceIPPort = ConvertIPPort(address, port);
            }
            else
            {
                IPEndPoint endPoint = new IPEndPoint(IPHelper.Blank, 0);
                // Any other source goes through LoaderSupport.TryParseIPEndPoint. If that fails,
                // an issue is logged and the line ends without setting current.
                if (LoaderSupport.TryParseIPEndPoint(value, out endPoint) == false)
                {
                    return Issues.AddIssue("Source IP Port", value, line);
                }
                currentUrl.SourceIPPort = endPoint;
            }

            value = Field("dst");

            // handle IPv6 - split line on /
            if (value.Contains("::")) // IPv6
            {
                // Uses the same split rule as the source address above.
                int sep = value.IndexOf('/');
                if (sep == -1) { sep = value.LastIndexOf(':'); }
                string port = value.Substring(sep + 1);
                string address = value.Substring(0, sep);
                currentUrl.DestinationIPPort = ConvertIPPort(address, port);
            }
            else // IPv4
            {
                IPEndPoint endPoint = new IPEndPoint(IPHelper.Blank, 0);

                // A destination that cannot be parsed ends the line with an issue, just as the
                // source does.
                if (LoaderSupport.TryParseIPEndPoint(value, out endPoint) == false)
                {
                    return Issues.AddIssue("Destination IP Port", value, line);
                }
                currentUrl.DestinationIPPort = endPoint;

            }

            

            string[] requestParts = LoaderSupport.ExtractStrings(Field("request"), " ");
            currentUrl.Method = requestParts[0];
            currentUrl.Site = WebAddress.Parse(requestParts[1]);
            currentUrl.UserAgent = Field("agent");

            // A logged user has each literal "\20" replaced with a space, so "corp\20admin"
            // becomes "corp admin". When there is no user key, the text of the source IP address
            // is used as the user.
            if (Contains("user"))
            {
                // build up Username
                string user = Field("user");
                user = user.Replace("\\20", " ");
                currentUrl.User = user;
            }
            else
            {
                currentUrl.User = currentUrl.SourceIPPort.Address.ToString();
            }

            // Save line into fmtLire
            current = currentUrl;


            return true;
        }

        #endregion Methods 
    }
}
