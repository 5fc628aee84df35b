/*
 * Turns comma-separated RADIUS accounting log lines into MSIASRadiusBaseSchema entries, building a
 * fresh entry for each line. Parse splits a line with LoaderSupport.ExtractQuotes and picks one of
 * two layouts; Detect also uses Parse, on the first line of the stream. The first layout is a
 * fixed-position one read by ParseSetFields. The second is six header fields followed by
 * attribute/value pairs, which ParsePairedFields walks and hands pair by pair to AssignValue. Bad
 * field values are reported through the inherited Issues collection. Unknown attribute codes go
 * through ThrowIssueOnce, which uses IssueArray to report each distinct message only once until
 * Open or Clear resets it.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [FormatInfoAttribute("Microsoft IAS Radius", "Microsoft IAS Radius Format", "-")]
    [FormatSchema(typeof(MSIASRadiusBaseSchema))]
    [Serializable]
    public class MSIASRadiusFormat: TextFormat
	{
        /// <summary>
        /// Capacity of the once-only message memory: at most 20 distinct messages are remembered.
        /// Once every slot is taken, any further new message is reported on each occurrence,
        /// because it can no longer be stored.
        /// </summary>
        private static int MaxIssueArraySize = 20;
        /// <summary>
        /// Entry being filled. Parse replaces it with a new instance for every non-empty line, so
        /// after a failed parse it holds the entry filled up to the field that failed.
        /// </summary>
        private MSIASRadiusBaseSchema current;
        /// <summary>
        /// Messages already reported by ThrowIssueOnce, with null slots free. It is allocated here
        /// so Detect works before Open, and Open and Clear allocate it again.
        /// </summary>
        private string[] IssueArray = new string[MaxIssueArraySize];
		
		public MSIASRadiusFormat()
		{
			
		}

        /// <summary>
        /// Current log entry.
        /// </summary>
        /// <value></value>
        public override object Current
        {
            // Returns the entry built by the most recent Parse call, including the one made by
            // Detect, or null before any parse and after Close.
            get { return current; }
        }

        /// <summary>
        /// Opens the converter for conversion.
        /// </summary>
        public override bool Open()
        {
            base.Open();
            // Each opening starts with an empty message memory, so unknown-attribute messages
            // reported during an earlier run are reported again.
            IssueArray = new string[MaxIssueArraySize];
            return true;
        }

        /// <summary>
        /// Closes the converter.
        /// </summary>
        public override void Close()
        {
            base.Close();
            // Both are dropped here, so Open must run before lines are parsed again:
            // ThrowIssueOnce reads IssueArray's length.
            current = null;
            IssueArray = null;
        }

        /// <summary>
        /// Detects the log file format.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Detection is a trial parse of the first line: the format is accepted exactly
                // when Parse accepts that line, and the parsed entry stays in current. Disposing
                // the reader also closes the stream returned by GetStream.
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    return Parse(sr.ReadLine());
                }
            }
            catch (Exception ex)
            {
                // Parse catches its own exceptions, so this catch covers failures in getting or
                // reading the stream; they are recorded without a line and reported as not
                // detected.
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Clears the issues
        /// </summary>
        public override void Clear()
        {
            // Only the once-only message memory is reset; entries already in Issues remain.
            IssueArray = new string[MaxIssueArraySize];
        }

        /// <summary>
        /// Stores one attribute/value pair into current according to its numeric code. Text
        /// attributes are copied unchanged, while numeric, address and time attributes are parsed
        /// first. A failed parse ends the method with the result of Issues.AddIssue, and
        /// ParsePairedFields takes that result as the verdict for the whole line. Unknown codes and
        /// code 0 return true, so they never stop a line.
        /// </summary>
        private bool AssignValue(int attribute, string value, string currentLine)
        {
            //some Radius based things have a custom
            //attribute that has an int cast from values
            if (attribute >= 107 && attribute <= 255)
            {
                // The range check runs before the switch, so any code from 107 to 255 inclusive
                // goes to Ascend and never reaches the default case. If a line carries several
                // such codes, the last one read wins.
                current.Ascend = value;
                return true;
            }
            switch (attribute)
            {
                case 1:
                    current.User = value;
                    break;
                case 4:
                    // A local declared in a case is scoped to the whole switch block, which is why
                    // case 5000 below can reuse ip.
                    IPAddress ip;
                    // An address that IPAddress.TryParse rejects, such as an empty value, ends the
                    // line with an issue naming the field.
                    if (!IPAddress.TryParse(value, out ip))
                    {
                        return Issues.AddIssue("NAS IP Address", value, currentLine);
                    }
                    current.NASIPAddress = ip;
                    break;
                case 5:
                    int nasPort;
                    // Numeric attributes use int.TryParse with its default rules. Surrounding
                    // whitespace and a leading sign are accepted, while an empty value or a number
                    // beyond the Int32 range fails and ends the line.
                    if (!int.TryParse(value, out nasPort))
                    {
                        return Issues.AddIssue("NAS Port", value, currentLine);
                    }
                    current.NASPort = nasPort;
                    break;
                case 6:
                    int serviceType;
                    if (!int.TryParse(value, out serviceType))
                    {
                        return Issues.AddIssue("Service Type", value, currentLine);
                    }
                    current.ServiceType = serviceType;
                    break;
                case 7:
                    int framedProtocol;
                    if (!int.TryParse(value, out framedProtocol))
                    {
                        return Issues.AddIssue("Framed Protocol", value, currentLine);
                    }
                    current.FramedProtocol = framedProtocol;
                    break;
                case 8:
                    IPAddress framedIP;
                    if (!IPAddress.TryParse(value, out framedIP))
                    {
                        return Issues.AddIssue("Framed IP Address", value, currentLine);
                    }
                    current.FramedIPAddress = framedIP;
                    break;
                case 9:
                    IPAddress framedNetmask;
                    if (!IPAddress.TryParse(value, out framedNetmask))
                    {
                        return Issues.AddIssue("Framed IP Netmask", value, currentLine);
                    }
                    current.FramedIPNetmask = framedNetmask;                    
                    break;
                case 10:
                    int routing;
                    if (!int.TryParse(value, out routing))
                    {
                        return Issues.AddIssue("Framed Routing", value, currentLine);
                    }
                    current.FramedRouting = routing;
                    break;
                case 11:
                    current.FilterID = value;
                    break;
                case 12:
                    int framedMTU;
                    if (!int.TryParse(value, out framedMTU))
                    {
                        return Issues.AddIssue("Framed MTU", value, currentLine);
                    }
                    current.FramedMTU = framedMTU;
                    break;
                case 13:
                    int framedCompression;
                    if (!int.TryParse(value, out framedCompression))
                    {
                        return Issues.AddIssue("Framed Compression", value, currentLine);
                    }
                    current.FramedCompression = framedCompression;
                    break;
                case 14:
                    IPAddress loginIPHost;
                    if (!IPAddress.TryParse(value, out loginIPHost))
                    {
                        return Issues.AddIssue("Login IP Host", value, currentLine);
                    }
                    current.LoginIPHost = loginIPHost;
                    break;
                case 15:
                    int loginService;
                    if (!int.TryParse(value, out loginService))
                    {
                        return Issues.AddIssue("Login Service", value, currentLine);
                    }
                    current.LoginService = loginService;
                    break;
                case 16:
                    int loginTCPPort;
                    if (!int.TryParse(value, out loginTCPPort))
                    {
                        return Issues.AddIssue("Login TCP Port", value, currentLine);
                    }
                    current.LoginTCPPort = loginTCPPort;
                    break;
                case 18:
                    current.ReplyMessage = value;
                    break;
                case 19:
                    current.CallbackNumber = value;
                    break;
                case 20:
                    current.CallbackID = value;
                    break;
                case 22:
                    current.FramedRoute = value;
                    break;
                case 23:
                    int framedIPXNetwork;
                    if (!int.TryParse(value, out framedIPXNetwork))
                    {
                        return Issues.AddIssue("Framed IPX Network", value, currentLine);
                    }
                    current.FramedIPXNetwork = framedIPXNetwork;
                    break;
                case 25:
                    current.ClassText = value;
                    break;
                case 26:
                    current.VendorSpecific = value;
                    break;
                case 27:
                    TimeSpan sessionTimeout;
                    // Time attributes in this layout go through
                    // LoaderSupport.TryParseUnixTimeSpan. ParseSetFields instead builds the same
                    // TimeSpan fields directly from whole seconds.
                    if (!LoaderSupport.TryParseUnixTimeSpan(value, out sessionTimeout))
                    {
                        return Issues.AddIssue("Session Timeout", value, currentLine);
                    }
                    current.SessionTimeout = sessionTimeout;
                    break;
                case 28:
                    TimeSpan idleTimeout;
                    if (!LoaderSupport.TryParseUnixTimeSpan(value, out idleTimeout))
                    {
                        return Issues.AddIssue("Idle Timeout", value, currentLine);
                    }
                    current.IdleTimeout = idleTimeout;
                    break;
                case 29:
                    int terminationAction;
                    if (!int.TryParse(value, out terminationAction))
                    {
                        return Issues.AddIssue("Termination Action", value, currentLine);
                    }
                    current.TerminationAction = terminationAction;
                    break;
                case 30:
                    current.CalledStationID = value;
                    break;
                case 31:
                    current.CallingStationID = value;
                    break;
                case 32:
                    current.NASIdentifier = value;
                    break;
                case 34:
                    current.LoginLATService = value;
                    break;
                case 35:
                    current.LoginLATNode = value;
                    break;
                case 36:
                    current.LoginLATGroup = value;
                    break;
                case 37:
                    int framedAppleTalkLink;
                    if (!int.TryParse(value, out framedAppleTalkLink))
                    {
                        return Issues.AddIssue("Framed Apple Talk Link", value, currentLine);
                    }
                    current.FramedAppleTalkLink = framedAppleTalkLink;
                    break;
                case 38:
                    int framedAppleTalkNetwork;
                    if (!int.TryParse(value, out framedAppleTalkNetwork))
                    {
                        return Issues.AddIssue("Framed Apple Talk Network", value, currentLine);
                    }
                    current.FramedAppleTalkNetwork = framedAppleTalkNetwork;
                    break;
                case 39:
                    current.FramedAppleTalkZone = value;
                    break;
                case 40:
                    int acctStatusType;
                    if (!int.TryParse(value, out acctStatusType))
                    {
                        return Issues.AddIssue("Acct Status Type", value, currentLine);
                    }
                    current.AcctStatusType = acctStatusType;
                    break;
                case 41:
                    TimeSpan acctDelayTime;
                    if (!LoaderSupport.TryParseUnixTimeSpan(value, out acctDelayTime))
                    {
                        return Issues.AddIssue("Acct Delay Time", value, currentLine);
                    }
                    current.AcctDelayTime = acctDelayTime;
                    break;
                case 42:
                    long acctInputOctets;
                    // Octet and packet counters are parsed as long, so a count above
                    // Int32.MaxValue (2147483647), for example 3000000000, is kept instead of
                    // failing.
                    if (!long.TryParse(value, out acctInputOctets))
                    {
                        return Issues.AddIssue("Acct Input Octets", value, currentLine);
                    }
                    current.AcctInputOctets = acctInputOctets;
                    break;
                case 43:
                    long acctOutputOctets;
                    if (!long.TryParse(value, out acctOutputOctets))
                    {
                        return Issues.AddIssue("Acct Output Octets", value, currentLine);
                    }
                    current.AcctOutputOctets = acctOutputOctets;
                    break;
                case 44:
                    current.AcctSessionID = value;
                    break;
                case 45:
                    int acctAuthentic;
                    if (!int.TryParse(value, out acctAuthentic))
                    {
                        return Issues.AddIssue("Acct Authentic", value, currentLine);
                    }
                    current.AcctAuthentic = acctAuthentic;
                    break;
                case 46:
                    TimeSpan acctSessionTime;
                    if (!LoaderSupport.TryParseUnixTimeSpan(value, out acctSessionTime))
                    {
                        return Issues.AddIssue("Acct Session Time", value, currentLine);
                    }
                    current.AcctSessionTime = acctSessionTime;
                    break;
                case 47:
                    long acctInputPackets;
                    if (!long.TryParse(value, out acctInputPackets))
                    {
                        return Issues.AddIssue("Acct Input Packets", value, currentLine);
                    }
                    current.AcctInputPackets = acctInputPackets;
                    break;
                case 48:
                    long acctOutputPackets;
                    if (!long.TryParse(value, out acctOutputPackets))
                    {
                        return Issues.AddIssue("Acct Output Packets", value, currentLine);
                    }
                    current.AcctOutputPackets = acctOutputPackets;
                    break;
                case 49:
                    int acctTerminateCause;
                    if (!int.TryParse(value, out acctTerminateCause))
                    {
                        return Issues.AddIssue("Acct Terminate Cause", value, currentLine);
                    }
                    current.AcctTerminateCause = acctTerminateCause;
                    break;
                case 50:
                    current.AcctMultiSSNID = value;
                    break;
                case 51:
                    int acctLinkCount;
                    if (!int.TryParse(value, out acctLinkCount))
                    {
                        return Issues.AddIssue("Acct Link Count", value, currentLine);
                    }
                    current.AcctLinkCount = acctLinkCount;
                    break;
                case 55:
                    DateTime eventTimestamp;
                    // This event time stamp comes from LoaderSupport.TryParseUnixTime and is
                    // stored apart from the line's own date and time, which ParsePairedFields
                    // reads from the header fields.
                    if (!LoaderSupport.TryParseUnixTime(value, out eventTimestamp))
                    {
                        return Issues.AddIssue("Event Time Stamp", value, currentLine);
                    }
                    current.EventTimestamp = eventTimestamp;
                    break;
                case 61:
                    int nasPortType;
                    if (!int.TryParse(value, out nasPortType))
                    {
                        return Issues.AddIssue("NAS Port Type", value, currentLine);
                    }
                    current.NASPortType = nasPortType;
                    break;
                case 62:
                    int portLimit;
                    if (!int.TryParse(value, out portLimit))
                    {
                        return Issues.AddIssue("Port Limit", value, currentLine);
                    }
                    current.PortLimit = portLimit;
                    break;
                case 63:
                    int loginLATPort;
                    if (!int.TryParse(value, out loginLATPort))
                    {
                        return Issues.AddIssue("Login LAT Port", value, currentLine);
                    }
                    current.LoginLATPort = loginLATPort;
                    break;
                case 64:
                    int tunnelType;
                    if (!int.TryParse(value, out tunnelType))
                    {
                        return Issues.AddIssue("Tunnel Type", value, currentLine);
                    }
                    current.TunnelType = tunnelType;
                    break;
                case 65:
                    int tunnelMediumType;
                    if (!int.TryParse(value, out tunnelMediumType))
                    {
                        return Issues.AddIssue("Tunnle Medium Type", value, currentLine);
                    }
                    current.TunnelMediumType = tunnelMediumType;
                    break;
                case 66:
                    IPAddress clientEndPt;
                    if (!IPAddress.TryParse(value, out clientEndPt))
                    {
                        return Issues.AddIssue("Tunnel Client EndPT", value, currentLine);
                    }
                    current.TunnelClientEndpt = clientEndPt;
                    break;
                case 67:
                    IPAddress serverEnPT;
                    if (!IPAddress.TryParse(value, out serverEnPT))
                    {
                        return Issues.AddIssue("Tunnel Server EndPT", value, currentLine);
                    }
                    current.TunnelserverEndpt = serverEnPT;
                    break;
                case 68:
                    current.AcctTunnelConnection = value;
                    break;
                case 75:
                    int passwordRetry;
                    if (!int.TryParse(value, out passwordRetry))
                    {
                        return Issues.AddIssue("Password Retry", value, currentLine);
                    }
                    current.PasswordRetry = passwordRetry;
                    break;
                case 76:
                    int prompt;
                    if (!int.TryParse(value, out prompt))
                    {
                        return Issues.AddIssue("Prompt", value, currentLine);
                    }
                    current.Prompt = prompt;
                    break;
                case 77:
                    current.ConnectInfo = value;
                    break;
                case 78:
                    current.ConfigurationToken = value;
                    break;
                case 81:
                    current.TunnelPvtGroupID = value;
                    break;
                case 82:
                    current.TunnelAssignmentID = value;
                    break;
                case 83:
                    int tunnelPreference;
                    if (!int.TryParse(value, out tunnelPreference))
                    {
                        return Issues.AddIssue("Tunnel Preference", value, currentLine);
                    }
                    current.TunnelPreference = tunnelPreference;
                    break;
                case 85:
                    int acctInterimInterval;
                    if (!int.TryParse(value, out acctInterimInterval))
                    {
                        return Issues.AddIssue("Acct Interim Interval", value, currentLine);
                    }
                    current.AcctInterimInterval = acctInterimInterval;
                    break;
                case 4108:
                    IPAddress clientIP;
                    if (!IPAddress.TryParse(value, out clientIP))
                    {
                        return Issues.AddIssue("Client IP Address", value, currentLine);
                    }
                    current.ClientIPAddress = clientIP;
                    break;
                case 4116:
                    int nasManufacturer;
                    if (!int.TryParse(value, out nasManufacturer))
                    {
                        return Issues.AddIssue("NAS Manufacturer", value, currentLine);
                    }
                    current.NASManufacturer = nasManufacturer;
                    break;
                case 4120:
                    current.MSCHAPDomain = value;
                    break;
                case 4121:
                    current.MSCHAPError = value;
                    break;
                case 4127:
                    int authenticationType;
                    if (!int.TryParse(value, out authenticationType))
                    {
                        return Issues.AddIssue("Authentication Type", value, currentLine);
                    }
                    current.AuthenticationType = authenticationType;
                    break;
                case 4128:
                    current.ClientFriendlyName = value;
                    break;
                case 4129:
                    current.SAMAccountName = value;
                    break;
                case 4130:
                    current.FullyQualifiedUserName = value;
                    break;
                case 4132:
                    current.EAPFriendlyName = value;
                    break;
                case 4136:
                    int packetType;
                    if (!int.TryParse(value, out packetType))
                    {
                        return Issues.AddIssue("Packet Type", value, currentLine);
                    }
                    current.PacketType = packetType;
                    break;
                case 4142:
                    int reasonCode;
                    if (!int.TryParse(value, out reasonCode))
                    {
                        return Issues.AddIssue("Reason Code", value, currentLine);
                    }
                    current.ReasonCode = reasonCode;
                    break;
                case 4147:
                    int msrasVendor;
                    if (!int.TryParse(value, out msrasVendor))
                    {
                        return Issues.AddIssue("MS RAS Vendor", value, currentLine);
                    }
                    current.MSRASVendor = msrasVendor;
                    break;
                case 4148:
                    current.MSRASVersion = value;
                    break;
                case 4149:
                    current.NPPolicyName = value;
                    break;
                case 4154:
                    current.ProxyPolicyName = value;
                    break;
                case 4155:
                    int int4155;
                    if (!int.TryParse(value, out int4155))
                    {
                        return Issues.AddIssue("Unknown 4155 field", value, currentLine);
                    }
                    current.Unknown4155 = int4155;
                    break;
                case 4159:
                    current.Unknown4159 = value;
                    break;
                case 4160:
                    current.Unknown4160 = value;
                    break;
                case 42206:
                    // Reached through the string comparisons in ParsePairedFields, and also when
                    // the text literally carries the code 42206.
                    int int42206;
                    if (!int.TryParse(value, out int42206))
                    {
                        return Issues.AddIssue("Unknown 4294967206 field", value, currentLine);
                    }
                    current.Unknown4294967206 = int42206;
                    break;
                case 42207:
                    int int42207;
                    if (!int.TryParse(value, out int42207))
                    {
                        return Issues.AddIssue("Unknown 4294967207 field", value, currentLine);
                    }
                    current.Unknown4294967207 = int42207;
                    break;
                case 5000:
                    // Only values of the form ip:key=value are used; anything else under code 5000
                    // is dropped without an issue. Split with a limit of 2 keeps any further '='
                    // in the second part, so ip:source-port=8080 yields the key ip:source-port and
                    // the value 8080.
                    if (value.StartsWith("ip:", StringComparison.Ordinal) && value.Contains("="))
                    {
                        string[] flowFilter = value.Split(new char[] { '=' }, 2);
                        // Keys other than the four below fall through the inner switch and are
                        // ignored.
                        switch (flowFilter[0])
                        {
                            case "ip:source-ip":
                                // Unlike the other address attributes, an unparsable value here
                                // does not end the line. The address falls back to IPHelper.Blank,
                                // and the ports below fall back to 0.
                                if (!IPAddress.TryParse(flowFilter[1], out ip))
                                {
                                    ip = IPHelper.Blank;
                                }
                                current.SourceIP = ip;
                                break;
                            case "ip:destination-ip":
                                if (!IPAddress.TryParse(flowFilter[1], out ip))
                                {
                                    ip = IPHelper.Blank;
                                }
                                current.DestinationIP = ip;
                                break;
                            case "ip:source-port":
                                int sourcePort;
                                if (!int.TryParse(flowFilter[1], out sourcePort))
                                {
                                    sourcePort = 0;
                                }
                                current.SourcePort = sourcePort;
                                break;
                            case "ip:destination-port":
                                int destPort;
                                if (!int.TryParse(flowFilter[1], out destPort))
                                {
                                    destPort = 0;
                                }
                                current.DestinationPort = destPort;
                                break;
                        }
                    }
                    break;
                case 0:
                    //some devices will put 0 somewhere nearish
                    //the end of the log line.  It doesn't appear
                    //to mean anything special.
                    break;
                default:
                    // Codes not handled above are reported once per distinct code and the line
                    // still succeeds. For example, code 17 has no case, so two lines both carrying
                    // it produce a single message.
                    ThrowIssueOnce("Unknown attribute value: " + attribute, currentLine);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Records text as an informational issue unless it is already in IssueArray; nothing is
        /// thrown. The scan stops at the first match and meanwhile remembers the last free slot it
        /// passed, where a new message is then stored. On a fresh 20-slot array the first message
        /// therefore lands in slot 19, the next in 18, and so on. When no slot is free the message
        /// is reported but not stored, so it is reported again the next time. Only the line of the
        /// first report is attached to each remembered message.
        /// </summary>
        private void ThrowIssueOnce(string text, string currentLine)
        {
            bool found = false;
            int firstNull = -1;
            for (int i = 0; i < IssueArray.Length && !found; i++)
            {
                if (IssueArray[i] == null)
                {
                    firstNull = i;
                }
                else if (IssueArray[i] == text)
                {
                    found = true;
                }
            }

            if (!found)
            {
                Issues.AddInfo(text, currentLine);
                if (firstNull != -1) {
                    IssueArray[firstNull] = text;
                }
            }
        }

		protected override bool Parse(string line)
		{
            try
            {
                // An empty line is rejected before current is replaced, so the previous entry
                // stays available.
                if (line == "")
                {
                    return false;
                }

                current = new MSIASRadiusBaseSchema();

                // All indexing below is into this array of comma-separated fields produced by
                // LoaderSupport.ExtractQuotes.
                string[] fields = LoaderSupport.ExtractQuotes(line, ",");

                //some events will have a significantly longer number of fields than
                //anticipated.  This should be a check of attribute/value, but the
                //sample size is tiny.
                IPAddress nasIPAddress;
                // In the paired layout fields[0] is the NAS IP address, so the set layout is
                // chosen only when the first field does not parse as one. A line of 60 or more
                // fields that starts with an address therefore goes to the paired path, where an
                // even count such as 60 is accepted.
                if (fields.Length >= 60 && !IPAddress.TryParse(fields[0], out nasIPAddress))
                {
                    return ParseSetFields(fields, line);
                }

                //if the data is not exactly paired, then problemos
                if (fields.Length % 2 != 0 || fields.Length <= 7)
                {
                    // The paired layout needs six header fields plus whole attribute/value pairs.
                    // An odd count leaves a pair without a value, and a count of 7 or less has no
                    // pair at all. For example, 8 fields give one pair at indexes 6 and 7, while 9
                    // fields or 6 fields are rejected.
                    return Issues.AddUnsupportedLogLineIssue(line);
                }
                return ParsePairedFields(fields, line);

            }
            catch (Exception ex)
            {
                // Any exception while parsing is recorded together with the line, and the line is
                // rejected, so callers, Detect included, see false instead of an exception.
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }

        /// <summary>
        /// Reads the fixed-position layout; Parse guarantees at least 60 fields, so indexes 0 to 59
        /// exist. Empty numeric fields become 0 and empty address fields become IPAddress.Any. A
        /// non-empty field that fails to parse ends the line with an issue naming the field, and
        /// all later fields keep the new entry's defaults.
        /// </summary>
        private bool ParseSetFields(string[] fields, string currentLine)
        {
            current.ComputerName = fields[0];
            current.ServiceName = fields[1];

            DateTime tempDateTime;
            // The date and time fields are joined with a space and parsed through the inherited
            // TryDateTime with the fixed pattern MM/dd/yyyy HH:mm:ss, which expects a month-first
            // date and a 24-hour time.
            if (!TryDateTime(fields[2] + " " + fields[3], "MM/dd/yyyy HH:mm:ss", out tempDateTime))
            {
                return Issues.AddIssue("DateTime", fields[2] + " " + fields[3], currentLine);
            }
            current.DateTime = tempDateTime;

            int intparsed;
            // The empty check comes first because int.TryParse fails on an empty string; without
            // it every blank column would become an issue instead of 0.
            if (fields[4] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[4], out intparsed))
            {
                return Issues.AddIssue("Packet Type", fields[4], currentLine);
            }
            current.PacketType = intparsed;
            current.User = fields[5];
            current.FullyQualifiedUserName = fields[6];
            current.CalledStationID = fields[7];
            current.CallingStationID = fields[8];
            current.CallbackNumber = fields[9];

            IPAddress tempIP;
            if (fields[10] == "")
            {
                // A blank address column is stored as IPAddress.Any rather than rejected; the same
                // rule applies to the NAS and client address columns below.
                tempIP = IPAddress.Any;
            }
            else if (!IPAddress.TryParse(fields[10], out tempIP))
            {
                return Issues.AddIssue("Framed IP Address", fields[10], currentLine);
            }
            current.FramedIPAddress = tempIP;

            current.NASIdentifier = fields[11];

            if (fields[12] == "")
            {
                tempIP = IPAddress.Any;
            }
            else if (!IPAddress.TryParse(fields[12], out tempIP))
            {
                return Issues.AddIssue("NAS IP Address", fields[12], currentLine);
            }
            current.NASIPAddress = tempIP;

            if (fields[13] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[13], out intparsed))
            {
                return Issues.AddIssue("NAS Port", fields[13], currentLine);
            }
            current.NASPort = intparsed;

            if (fields[14] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[14], out intparsed))
            {
                return Issues.AddIssue("Client Vendor", fields[14], currentLine);
            }
            current.ClientVendor = intparsed;

            if (fields[15] == "")
            {
                tempIP = IPAddress.Any;
            }
            else if (!IPAddress.TryParse(fields[15], out tempIP))
            {
                return Issues.AddIssue("Client IP Address", fields[15], currentLine);
            }
            current.ClientIPAddress = tempIP;

            current.ClientFriendlyName = fields[16];
            if (fields[18] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[18], out intparsed))
            {
                return Issues.AddIssue("Port Limit", fields[18], currentLine);
            }
            current.PortLimit = intparsed;

            if (fields[19] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[19], out intparsed))
            {
                return Issues.AddIssue("NAS Port Type", fields[19], currentLine);
            }
            current.NASPortType = intparsed;

            current.ConnectInfo = fields[20];
            if (fields[21] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[21], out intparsed))
            {
                return Issues.AddIssue("Framed Protocol", fields[21], currentLine);
            }
            current.FramedProtocol = intparsed;

            if (fields[22] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[22], out intparsed))
            {
                return Issues.AddIssue("Service Type", fields[22], currentLine);
            }
            current.ServiceType = intparsed;

            if (fields[23] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[23], out intparsed))
            {
                return Issues.AddIssue("Authentication Type", fields[23], currentLine);
            }
            current.AuthenticationType = intparsed;

            current.NPPolicyName = fields[24];

            if (fields[25] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[25], out intparsed))
            {
                return Issues.AddIssue("Reason Code", fields[25], currentLine);
            }
            current.ReasonCode = intparsed;

            current.ClassText = fields[26];

            if (fields[27] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[27], out intparsed))
            {
                return Issues.AddIssue("Session Timeout", fields[27], currentLine);
            }
            // Timeout and time columns in this layout are whole seconds turned into a TimeSpan;
            // for example, 1800 gives 30 minutes and a blank column gives zero.
            current.SessionTimeout = new TimeSpan(0, 0, intparsed);

            if (fields[28] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[28], out intparsed))
            {
                return Issues.AddIssue("Idle Timeout", fields[28], currentLine);
            }
            current.IdleTimeout = new TimeSpan(0, 0, intparsed);

            if (fields[29] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[29], out intparsed))
            {
                return Issues.AddIssue("Termination ACtion", fields[29], currentLine);
            }
            current.TerminationAction = intparsed;

            current.EAPFriendlyName = fields[30];

            if (fields[31] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[31], out intparsed))
            {
                return Issues.AddIssue("Acct Status Type", fields[31], currentLine);
            }
            current.AcctStatusType = intparsed;

            if (fields[32] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[32], out intparsed))
            {
                return Issues.AddIssue("Acct Delay Time", fields[32], currentLine);
            }
            current.AcctDelayTime = new TimeSpan(0, 0, intparsed);

            long acctInput;
            // Byte and packet counters use long here as well, so values beyond the Int32 range are
            // kept.
            if (fields[33] == "")
            {
                acctInput = 0;
            }
            else if (!long.TryParse(fields[33], out acctInput))
            {
                return Issues.AddIssue("Acct Inut Octets", fields[33], currentLine);
            }
            current.AcctInputOctets = acctInput;

            long acctOutput;
            if (fields[34] == "")
            {
                acctOutput = 0;
            }
            else if (!long.TryParse(fields[34], out acctOutput))
            {
                return Issues.AddIssue("Acct Output Octets", fields[34], currentLine);
            }
            current.AcctOutputOctets = acctOutput;

            current.AcctSessionID = fields[35];

            if (fields[36] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[36], out intparsed))
            {
                return Issues.AddIssue("Acct Authentic", fields[36], currentLine);
            }
            current.AcctAuthentic = intparsed;

            if (fields[37] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[37], out intparsed))
            {
                return Issues.AddIssue("Acct Session Time", fields[37], currentLine);
            }
            current.AcctSessionTime = new TimeSpan(0, 0, intparsed);

            long acctInputPackets;
            if (fields[38] == "")
            {
                acctInputPackets = 0;
            }
            else if (!long.TryParse(fields[38], out acctInputPackets))
            {
                return Issues.AddIssue("Acct Input Packets", fields[38], currentLine);
            }
            current.AcctInputPackets = acctInputPackets;

            long acctOutputPackets;
            if (fields[39] == "")
            {
                acctOutputPackets = 0;
            }
            else if (!long.TryParse(fields[39], out acctOutputPackets))
            {
                return Issues.AddIssue("Acct Output Packets", fields[39], currentLine);
            }
            current.AcctOutputPackets = acctOutputPackets;

            if (fields[40] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[40], out intparsed))
            {
                return Issues.AddIssue("Acct Terminate Cause", fields[40], currentLine);
            }
            current.AcctTerminateCause = intparsed;

            current.AcctMultiSSNID = fields[41];

            if (fields[42] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[42], out intparsed))
            {
                return Issues.AddIssue("Acct Link Count", fields[42], currentLine);
            }
            current.AcctLinkCount = intparsed;

            if (fields[43] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[43], out intparsed))
            {
                return Issues.AddIssue("Acct Interim Interval", fields[43], currentLine);
            }
            current.AcctInterimInterval = intparsed;
            
            if (fields[44] == "") {
                intparsed = 0;
            } else if (!int.TryParse(fields[44], out intparsed)) {
                return Issues.AddIssue("Tunnel Type", fields[44], currentLine);
            }
            current.TunnelType = intparsed;

            if (fields[45] == "") {
                intparsed = 0;
            } else if (!int.TryParse(fields[45], out intparsed)) {
                return Issues.AddIssue("Tunnel Medium Type", fields[45], currentLine);
            }
            current.TunnelMediumType = intparsed;

            IPAddress tunnelIP;
            // Tunnel endpoints follow the same rule: a blank column becomes IPAddress.Any, while
            // unparsable text ends the line.
            if (fields[46] == "")
            {
                tunnelIP = IPAddress.Any;
            }
            else if (!IPAddress.TryParse(fields[46], out tunnelIP))
            {
                return Issues.AddIssue("Tunnel Client EndPT", fields[46], currentLine);
            }
            current.TunnelClientEndpt = tunnelIP;
            if (fields[47] == "")
            {
                tunnelIP = IPAddress.Any;
            }
            else if (!IPAddress.TryParse(fields[47], out tunnelIP))
            {
                return Issues.AddIssue("Tunnel Server EndPT", fields[47], currentLine);
            }
            current.TunnelserverEndpt = tunnelIP;
            current.AcctTunnelConnection = fields[48];
            current.TunnelPvtGroupID = fields[49];
            current.TunnelAssignmentID = fields[50];

            if (fields[51] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[51], out intparsed))
            {
                return Issues.AddIssue("Tunnel Preference", fields[51], currentLine);
            }
            current.TunnelPreference = intparsed;

            if (fields[52] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[52], out intparsed))
            {
                return Issues.AddIssue("MS Acct Auth Type", fields[52], currentLine);
            }
            current.MSAcctAuthType = intparsed;

            if (fields[53] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[53], out intparsed))
            {
                return Issues.AddIssue("MS Acct EAP Type", fields[53], currentLine);
            }
            current.MSAcctEAPType = intparsed;

            current.MSRASVersion = fields[54];

            if (fields[55] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[55], out intparsed))
            {
                return Issues.AddIssue("MS RAS Vendor", fields[55], currentLine);
            }
            current.MSRASVendor = intparsed;

            current.MSCHAPError = fields[56];
            current.MSCHAPDomain = fields[57];

            if (fields[58] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[58], out intparsed))
            {
                return Issues.AddIssue("MS MPPE Encryption TYpe", fields[58], currentLine);
            }
            current.MSMPPEEncryptionTypes = intparsed;

            if (fields[59] == "")
            {
                intparsed = 0;
            }
            else if (!int.TryParse(fields[59], out intparsed))
            {
                return Issues.AddIssue("MS MPPE Encryption Policy", fields[59], currentLine);
            }
            current.MSMPPEEncryptionPolicy = intparsed;

            // Reaching here means every column from 0 to 59 was accepted; columns beyond index 59
            // are not read.
            return true;
        }

        /// <summary>
        /// Reads the paired layout: six fixed header fields, then attribute code/value pairs from
        /// index 6. Parse has already checked that the count is even and above 7, so fields[i + 1]
        /// always exists. Unlike ParseSetFields, an attribute absent from the line leaves the
        /// entry's default in place rather than 0 or IPAddress.Any.
        /// </summary>
        private bool ParsePairedFields(string[] fields, string currentLine)
        {
            IPAddress ip;
            // In this layout fields[0] must be the NAS IP address; anything else rejects the line
            // with an issue.
            if (!IPAddress.TryParse(fields[0], out ip))
            {
                return Issues.AddIssue("NAS IP Address", fields[0], currentLine);
            }
            current.NASIPAddress = ip;
            current.User = fields[1];

            DateTime tempDateTime;
            // Same date and time pattern as the set layout, but read from the same indexes 2 and 3
            // after a different pair of leading fields.
            if (!TryDateTime(fields[2] + " " + fields[3], "MM/dd/yyyy HH:mm:ss", out tempDateTime))
            {
                return Issues.AddIssue("DateTime", fields[2] + " " + fields[3], currentLine);
            }
            current.DateTime = tempDateTime;

            current.ServiceName = fields[4];
            current.ComputerName = fields[5];

            //the attributes 4294967206 and 4294967207 do not fit in an int,
            //so they are mapped to 42206 and 42207.

            for (int i = 6; i < fields.Length; i += 2) {
                int attributeValue;
                string attribute = fields[i];
                string value = fields[i + 1];
                // The two oversized codes are matched as strings before int.TryParse, which would
                // reject them and send them to the not-a-valid-Attribute branch.
                if (attribute == "4294967206") {
                    if (!AssignValue(42206, value, currentLine)) {
                        return false;
                    }
                }
                else if (attribute == "4294967207") {
                    if (!AssignValue(42207, value, currentLine)) {
                        return false;
                    }
                }
                else if (!int.TryParse(attribute, out attributeValue)) {
                    // A code that is not an integer is reported once, and its pair is skipped; the
                    // rest of the line is still read.
                    ThrowIssueOnce(attribute + " is not a valid Attribute", currentLine);
                }
                else if (!AssignValue(attributeValue, value, currentLine)){
                    // A false result from AssignValue stops the loop, so pairs after a bad value
                    // are never read.
                    return false;
                }
            }

            // True once every pair has been read, even when some codes were unknown or skipped.
            return true;
        }
    }
}
