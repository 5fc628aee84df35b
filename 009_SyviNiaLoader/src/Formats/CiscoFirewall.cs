/*
 * Turns firewall syslog text into typed records, one line at a time, and exposes the record of the
 * last accepted line through Current. Detect looks for message markers in the first data line.
 * Parse then routes each line by ordered substring tests to a parse method, which fills a new
 * schema object held in the shared current field. Most of those methods split a header from the
 * message, date it with GetDate, take the source from ParseEventSource, split the event code into
 * facility, severity and mnemonic, and read fields by position. Key/value lines use the base
 * class's Field and Contains lookups instead. Failures go to Issues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using TimeSpan = System.TimeSpan;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The FormatSchema attributes below and the schema types that Parse creates match one for one:
    /// every listed type is created in some Parse branch, and every branch creates a listed type.
    /// </summary>
    [Serializable]
    [FormatInfo("Cisco Firewall", "Cisco PIX, ASA, and IOS Firewall", "-")]
    [FormatSchema(typeof(CiscoIOSAuditSchema))]
    [FormatSchema(typeof(CiscoIOSAccessLogSchema))]
    [FormatSchema(typeof(CiscoMsgSchema))]
    [FormatSchema(typeof(CiscoIOSJavaLogSchema))]
    [FormatSchema(typeof(Cisco400011Schema))]
    [FormatSchema(typeof(Cisco400010Schema))]
    [FormatSchema(typeof(Cisco304001Schema))]
    [FormatSchema(typeof(Cisco305012Schema))]
    [FormatSchema(typeof(Cisco305011Schema))]
    [FormatSchema(typeof(Cisco302014Schema))]
    [FormatSchema(typeof(Cisco302013Schema))]
    [FormatSchema(typeof(Cisco710003Schema))]
    [FormatSchema(typeof(Cisco113019Schema))]
    [FormatSchema(typeof(Cisco713050Schema))]
    [FormatSchema(typeof(Cisco106023Schema))]
    [FormatSchema(typeof(Cisco106100Schema))]
    [FormatSchema(typeof(CiscoICMPEchoSigSchema))]
    [FormatSchema(typeof(CiscoASAFPSchema))]
    public class CiscoFirewall : KeyValueFormat
    {
        /// <summary>
        /// Holds the record built from the most recent line that Parse routed to a parser,
        /// including one whose parse then failed part way. A line with no recognised marker leaves
        /// it unchanged, so Current can still show the previous record. Open and Close reset it to
        /// null. Each parse method's parameter of the same name refers to this same object.
        /// </summary>
        private object current;
        /// <summary>
        /// Set once ParseFirepower has added the truncation notice, so a file full of cut-off lines
        /// produces a single info entry. Open clears it, so each new read can report again.
        /// </summary>
        private bool reported;

        public CiscoFirewall()
        {
        }

        /// <summary>
        /// The runtime type differs from line to line and can be any of the schema types listed on
        /// the class, so a consumer has to check the type of the returned object. It is null before
        /// the first routed line.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Both fields are cleared before the base class opens, so no record or truncation notice
        /// carries over from a previous pass. The base result is returned unchanged.
        /// </summary>
        public override bool Open()
        {
            current = null;
            reported = false;
            return base.Open();
        }

        public override void Close()
        {
            // The base class closes first and the last record is dropped afterwards, so Current
            // returns null after Close.
            base.Close();
            current = null;
        }

        /// <summary>
        /// Reports whether the stream looks like this format by testing a single line: the first
        /// one, or the second when the first begins with "Date". Any exception is recorded and
        /// treated as not detected. This includes the one raised when the stream has no line and
        /// ReadLine yields null.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Disposing the StreamReader also closes the stream returned by GetStream.
                using (var sr = new StreamReader(GetStream()))
                {
                    string line = sr.ReadLine();
                    // Only one leading header line is skipped. A second header line would be the
                    // one tested.
                    if (line.StartsWith("Date"))
                        line = sr.ReadLine();
                    // Any one marker is enough. Parse uses these markers to route lines but checks
                    // slightly different forms, for example '%PIX-' and '%ASA-' with the dash, or
                    // ' %' rather than ': %'. A stream that passes detection can therefore still
                    // have lines that Parse rejects.
                    return line.Contains(": %") || line.Contains("%PIX") || line.Contains("%ASA") ||
                           line.Contains("%FTD") || line.Contains("SFIMS:") || line.Contains("SyslogFromSourceFire") ||
                           line.Contains(", OriginalClientIP: ") || line.Contains("%NGIPS");
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Routes one log line to a parser and returns its result. Lines carrying key/value markers
        /// are tried first, then lines with a ' %', '%PIX-' or '%ASA-' message marker. Within each
        /// family the first matching substring test wins, so test order decides which schema a line
        /// gets. Each branch stores a new schema object in current before parsing, which is why
        /// Current reflects the line even when parsing then fails.
        /// </summary>
        protected override bool Parse(string line)
        {
            try
            {
                if (line.Contains("SFIMS:") || line.Contains("SyslogFromSourceFire") ||
                    line.Contains(", OriginalClientIP: ") || line.Contains("%NGIPS") || line.Contains("%FTD-"))
                {
                    // Only these two FTD message codes carry the key/value payload read by
                    // ParseFirepowerThreatDefense. Any other '%FTD-' line gets the generic event
                    // split of ParseMsg.
                    if (line.Contains("%FTD-6-430003") || line.Contains("%FTD-6-430002"))
                    {
                        current = new CiscoASAFPSchema();
                        return ParseFirepowerThreatDefense(line, (CiscoASAFPSchema) current);
                    }
                    if (line.Contains("%FTD-"))
                    {
                        current = new CiscoMsgSchema();
                        return ParseMsg(line, (CiscoMsgSchema) current);
                    }
                    // Puts a space before 'SFIMS:' when it directly follows a '>', so the ' SFIMS'
                    // searches in ParseFirepower can find it.
                    line = line.Replace(">SFIMS:", "> SFIMS:");
                    current = new CiscoASAFPSchema();
                    return ParseFirepower(line, (CiscoASAFPSchema) current);
                }
                if (line.Contains(" %") || line.Contains("%PIX-") || line.Contains("%ASA-"))
                {
                    if (line.StartsWith("<", StringComparison.Ordinal)) // syslog defined priority
                    {
                        // Everything up to the first '>' is removed and a '-' is put in front. For
                        // '<n>%ASA-6-...: text' the line becomes '-%ASA-6-...: text'. The header
                        // before the marker is then just '-', and GetDate returns
                        // DateTime.MinValue for it.
                        line = line.Substring(line.IndexOf('>') + 1);
                        line = line.Insert(0, "-"); // fix for new syslog format (splunk)
                    }
                    // The remaining tests are plain substring checks in a fixed order. A line
                    // containing several of these codes goes to the first test that matches. A
                    // line matching none falls through to ParseMsg, which keeps only the header
                    // fields and message text.
                    if (line.Contains("-ICMP_ECHO_SIG:"))
                    {
                        current = new CiscoICMPEchoSigSchema();
                        return ParseICMPEchoSig(line, (CiscoICMPEchoSigSchema) current);
                    }
                    // Access-list lines are sent to ParseAccess, except the rate-limit notices,
                    // which fall through to the later tests.
                    if (line.Contains(": %SEC") && !line.Contains("logging rate-limited or missed"))
                    {
                        current = new CiscoIOSAccessLogSchema();
                        return ParseAccess(line, (CiscoIOSAccessLogSchema) current);
                    }
                    if (line.Contains(": %FW-6-SESS"))
                    {
                        current = new CiscoIOSAuditSchema();
                        return ParseAudit(line, (CiscoIOSAuditSchema) current);
                    }
                    if (line.Contains(": %FW-3-HTTP_JAVA_BLOCK"))
                    {
                        current = new CiscoIOSJavaLogSchema();
                        return ParseJava(line, (CiscoIOSJavaLogSchema) current);
                    }
                    // Lines that contain "FWSM" and carry this code skip the specific parser and
                    // continue down the list.
                    if (line.Contains("-302013:") && !line.Contains("FWSM"))
                    {
                        current = new Cisco302013Schema();
                        return Parse302013(line, (Cisco302013Schema) current);
                    }
                    if (line.Contains("-302014:"))
                    {
                        current = new Cisco302014Schema();
                        return Parse302014(line, (Cisco302014Schema) current);
                    }
                    if (line.Contains("-710003:"))
                    {
                        current = new Cisco710003Schema();
                        return Parse710003(line, (Cisco710003Schema) current);
                    }
                    if (line.Contains("-305012:"))
                    {
                        current = new Cisco305012Schema();
                        return Parse305012(line, (Cisco305012Schema) current);
                    }
                    if (line.Contains("-305011:"))
                    {
                        current = new Cisco305011Schema();
                        return Parse305011(line, (Cisco305011Schema) current);
                    }
                    if (line.Contains("-304001:"))
                    {
                        current = new Cisco304001Schema();
                        return Parse304001(line, (Cisco304001Schema) current);
                    }
                    if (line.Contains("-400011:"))
                    {
                        current = new Cisco400011Schema();
                        return Parse400011(line, (Cisco400011Schema) current);
                    }
                    if (line.Contains("-400010:"))
                    {
                        current = new Cisco400010Schema();
                        return Parse400010(line, (Cisco400010Schema) current);
                    }
                    if (line.Contains("-113019:"))
                    {
                        current = new Cisco113019Schema();
                        return Parse113019(line, (Cisco113019Schema) current);
                    }
                    if (line.Contains("-713050:"))
                    {
                        current = new Cisco713050Schema();
                        return Parse713050(line, (Cisco713050Schema) current);
                    }
                    if (line.Contains("-106023:"))
                    {
                        current = new Cisco106023Schema();
                        return Parse106023(line, (Cisco106023Schema) current);
                    }
                    if (line.Contains("-106100:"))
                    {
                        current = new Cisco106100Schema();
                        return Parse106100(line, (Cisco106100Schema) current);
                    }
                    // Fallback for any other marked line: only date, source, event code and
                    // message text are filled in.
                    current = new CiscoMsgSchema();
                    return ParseMsg(line, (CiscoMsgSchema) current);
                }
                // A line with none of the markers is rejected without adding an issue.
                return false;
            }
            catch (Exception e)
            {
                // The positional parsers rely on fixed token and character positions. A line of
                // unexpected shape can raise an index or length exception that ends up here. It is
                // recorded with the original log line, and the line is rejected.
                Issues.Add(new Issue(e, OriginalLogLine));
                return false;
            }
        }

        /// <summary>
        /// Records the original line as unsupported and passes on whatever the issue collection
        /// returns. Callers use that value directly as their parse result.
        /// </summary>
        private bool AddIssue()
        {
            return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
        }

        /// <summary>
        /// Converts the header text found before a message marker into a DateTime, trying several
        /// layouts in turn. Space-separated layouts come first, then tab-separated and
        /// comma-separated ones. The conversion itself is left to TryDateTime, whose out value is
        /// returned whether or not it succeeded. DateTime.MinValue is returned when no layout fits
        /// or anything throws.
        /// </summary>
        private DateTime GetDate(string header)
        {
            try
            {
                header = header.Trim();
                // A header of just '-' is what Parse leaves when a syslog priority sat directly
                // before the marker, so there is no date to read.
                if (header == "-")
                    return DateTime.MinValue;
                // A leading '-' or ':' and a trailing 'Z' are stripped, so the remaining text is
                // plain 'date time' in the common layouts.
                if (header.StartsWith("-", StringComparison.Ordinal))
                    header = header.Remove(0, 1);
                if (header.StartsWith(":", StringComparison.Ordinal))
                    header = header.Remove(0, 1);
                if (header.EndsWith(": ", StringComparison.Ordinal))
                    header = header.Remove(header.Length - 2);
                if (header.EndsWith("Z", StringComparison.Ordinal))
                    header = header.Remove(header.Length - 1);
                header = header.Replace("WTsyslog[", "");
                // Replace changes every 'T' in the header to a space, which splits an ISO value
                // such as 'yyyy-MM-ddTHH:mm:ss' into a date field and a time field below.
                header = header.Replace("T", " "); // Zscaler format 2013-12-18T01:10:33
                DateTime dt;
                // Blank entries from repeated spaces are dropped, so 'MMM  d' written with two
                // spaces still gives month and day as adjacent fields.
                string[] flds = header.Split(' ');
                flds = LoaderSupport.RemoveBlanks(flds);
                if (flds.Length > 1)
                {
                    // A tab in the first field means the header is tab-separated. The space-based
                    // layouts are then skipped in favour of the tab handling further down.
                    if (flds[0].IndexOf('\t') == -1) // solera hostname
                    {
                        // Two colons in the second field mark it as a time, so the first field is
                        // the date. For example, 'yyyy-MM-dd HH:mm:ss' is passed on as those two
                        // fields joined by one space.
                        if (LoaderSupport.Count(flds[1], ':') == 2)
                        {
                            // If a tab follows the time inside the same field, only the part
                            // before the tab is used. Without two colons in that part, the header
                            // is given up.
                            if (flds[1].IndexOf('\t') > -1) // solera hostname
                            {
                                string[] parts = flds[1].Split('\t');
                                if (LoaderSupport.Count(parts[0], ':') == 2)
                                {
                                    TryDateTime(flds[0] + " " + parts[0], out dt);
                                    return dt;
                                }
                                return DateTime.MinValue;
                            }
                            TryDateTime(flds[0] + " " + flds[1], out dt);
                            return dt;
                        }
                        // A three-letter first field is taken as a month name, as in 'MMM d
                        // HH:mm:ss', which carries no year. The year comes from the clock at parse
                        // time, so 'MMM d HH:mm:ss' becomes '<current year>/MMM/d HH:mm:ss'.
                        if (flds[0].Length == 3 && flds.Length > 2)
                        {
                            if (LoaderSupport.Count(flds[2], ':') == 2)
                            {
                                TryDateTime(DateTime.Now.Year + "/" + flds[0] + "/" + flds[1] + " " + flds[2], out dt);
                                return dt;
                            }
                            // Otherwise the layout 'MMM d yyyy HH:mm:ss' is assumed and rebuilt as
                            // 'yyyy/MMM/d HH:mm:ss'. With only three fields, flds[3] does not
                            // exist; the exception lands in the catch and the result is
                            // DateTime.MinValue.
                            if (LoaderSupport.Count(flds[3], ':') == 2)
                            {
                                TryDateTime(flds[2] + "/" + flds[0] + "/" + flds[1] + " " + flds[3], out dt);
                                return dt;
                            }
                        }
                    }
                }
                // Tab-separated layouts: a first field with three dots, an IPv4-style host, is
                // skipped and the remaining tab fields are examined.
                flds = header.Split('\t');
                if (LoaderSupport.Count(flds[0], '.') == 3)
                {
                    flds = header.Substring(header.IndexOf('\t') + 1).Split('\t');
                }
                // A single field holding both a space and a time, such as 'yyyy-MM-dd HH:mm:ss',
                // is parsed as it is. Otherwise a date field followed by a separate time field is
                // joined with a space.
                if (flds[0].IndexOf(' ') > -1 && LoaderSupport.Count(flds[0], ':') == 2)
                {
                    TryDateTime(flds[0], out dt);
                    return dt;
                }
                if (flds.Length > 1 && LoaderSupport.Count(flds[1], ':') == 2)
                {
                    TryDateTime(flds[0] + " " + flds[1], out dt);
                    return dt;
                }
                // A comma in the first field switches to splitting the whole header on commas.
                // Only the 'date,time' layout is tried there, and anything else yields
                // DateTime.MinValue.
                if (flds[0].IndexOf(',') > -1)
                {
                    flds = header.Split(',');
                    if (flds.Length > 1 && LoaderSupport.Count(flds[1], ':') == 2)
                    {
                        TryDateTime(flds[0] + " " + flds[1], out dt);
                        return dt;
                    }
                    return DateTime.MinValue;
                }
                // Last layout tried: the fourth tab field, when it holds both a date and a time.
                if (flds.Length > 3 && flds[3].IndexOf(' ') > -1 && LoaderSupport.Count(flds[3], ':') == 2)
                {
                    TryDateTime(flds[3], out dt);
                    return dt;
                }
                return DateTime.MinValue;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Parses the two FTD message codes whose payload is 'Key: value' pairs separated by ', '.
        /// The header before '%FTD' is dated with GetDate, and the event code is rebuilt with its
        /// 'FTD' prefix. The payload after the first colon goes to ExtractAutoValues so Field can
        /// look keys up. Missing or unparsable addresses, ports and counters become IPHelper.Blank
        /// or 0 rather than issues.
        /// </summary>
        private bool ParseFirepowerThreatDefense(string line, CiscoASAFPSchema current)
        {
            string[] flds = LoaderSupport.ExtractStrings(line, "%FTD");
            // ExtractStrings must give exactly two pieces, the text before and after the marker.
            // Any other count marks the line unsupported.
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.Clear();
            current.DateTime = GetDate(flds[0]);
            string[] flds2 = flds[1].Split(' ');
            // The split consumes the marker, so 'FTD' is put back. '-6-430003:' gives Event
            // 'FTD-6-430003', and splitting that on '-' gives severity '6' and mnemonic '430003'.
            current.Event = "FTD" + flds2[0].Trim(':');
            string[] parts = current.Event.Split('-');
            current.Facility = "FTD";
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            // Only the text after the first colon, the one ending the event code, is passed to the
            // key/value extraction.
            string data = flds[1].Substring(flds[1].IndexOf(':') + 1).Trim();
            ExtractAutoValues(data, ", ", ":", '\0', '"');

            current.Identity = Field("DeviceUUID");
            current.RuleAction = Field("AccessControlRuleAction");

            // IPAddress.TryParse writes null to its out value on failure, hence the reset to
            // IPHelper.Blank. Together with port 0 as the default, an IPEndPoint can always be
            // built for both sides.
            IPAddress sip = IPHelper.Blank;
            if (!IPAddress.TryParse(Field("SrcIP").Trim(), out sip))
                sip = IPHelper.Blank;

            int sp;
            if (!int.TryParse(Field("SrcPort").Trim(), out sp))
                sp = 0;
            current.SourceIPPort = new IPEndPoint(sip, sp);
            sip = IPHelper.Blank;
            if (!IPAddress.TryParse(Field("DstIP").Trim(), out sip))
                sip = IPHelper.Blank;
            if (!int.TryParse(Field("DstPort").Trim(), out sp))
                sp = 0;
            current.DestinationIPPort = new IPEndPoint(sip, sp);
            // The 'ApplicationProtocol' key fills Protocol, while the 'Protocol' key fills
            // NetProto further down. Every value is trimmed.
            current.Protocol = Field("ApplicationProtocol").Trim();
            current.InterfaceIngress = Field("IngressInterface").Trim();
            current.InterfaceEgress = Field("EgressInterface").Trim();
            current.SecurityZoneIngress = Field("IngressZone").Trim();
            current.SecurityZoneEgress = Field("EgressZone").Trim();
            current.ACPolicy = Field("ACPolicy").Trim();
            current.Rule = Field("AccessControlRuleName").Trim();
            current.PrefilterPolicy = Field("Prefilter Policy").Trim();
            current.User = Field("User").Trim();
            current.Client = Field("Client").Trim();
            current.NetProto = Field("Protocol").Trim();
            long l;
            if (!long.TryParse(Field("ConnectionDuration").Trim(), out l))
                l = 0L;
            // ConnectionDuration is read as milliseconds: '1500' gives 1.5 seconds, and a missing
            // or unparsable value gives zero.
            current.Duration = TimeSpan.FromMilliseconds(l);
            if (!long.TryParse(Field("InitiatorPackets").Trim(), out l))
                l = 0L;
            current.InitiatorPackets = l;
            if (!long.TryParse(Field("ResponderPackets").Trim(), out l))
                l = 0L;
            current.ResponderPackets = l;
            if (!long.TryParse(Field("InitiatorBytes").Trim(), out l))
                l = 0L;
            current.InitiatorBytes = l;
            if (!long.TryParse(Field("ResponderBytes").Trim(), out l))
                l = 0L;
            current.ResponderBytes = l;
            // Size is the sum of both directions; 1200 initiator bytes and 800 responder bytes
            // give 2000.
            current.Size = current.ResponderBytes + current.InitiatorBytes;
            current.NapPolicy = Field("NAPPolicy").Trim();
            // The site stays WebAddress.None unless a URL key is present.
            current.Site = WebAddress.None;
            if (Contains("URL"))
                current.Site = WebAddress.Parse(Field("URL").Trim());
            // URLCategory is split on commas into the category list, with no trimming of the
            // pieces.
            current.Category = Field("URLCategory").Split(',');
            current.URLReputation = Field("URLReputation");

            return true;
        }

        /// <summary>
        /// Reads access-list log lines by token position after splitting the message on single
        /// spaces. After the common fields it picks one of several layouts from tokens 5 onward: an
        /// address with '(port)' attached, a host name in parentheses, a '-&gt;' arrow, or a
        /// '(sport/dport)' group after the destination. Each layout fills source and destination
        /// addresses, or the raw text when it is not an IP, and ports. A port that is not an
        /// integer ends the parse with an issue naming that field.
        /// </summary>
        private bool ParseAccess(string line, CiscoIOSAccessLogSchema current)
        {
            // 06:30:09: %SEC-6-IPACCESSLOGP: list INBOUND denied tcp 10.8.7.4(0) -> 203.0.113.10(0), 1 packet
            // 05:01:52: %SEC-6-IPACCESSLOGDP: list EDGE-IACL denied udp 203.0.113.11(55775) (Ethernet0/0 IN), 1 packet
            string[] flds = LoaderSupport.ExtractStrings(line, ": %");
            // Needs exactly two pieces around the first ': %': the time stamp and the message.
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.DateTime = GetDate(flds[0]);
            // No user is read from these lines, so it is set to empty.
            current.User = "";
            string[] parts = flds[1].Split(' ');
            current.Event = parts[0].Trim(':');
            current.EventSource = ParseEventSource(line);
            // List takes the token right after the event code. The token after that must be
            // 'from_Internet', 'to_Internet' or an integer list number. For the two words, ListNo
            // stays 0 because TryParse is never reached.
            current.List = parts[1];
            int i = 0;
            if (parts[2] != "from_Internet" && parts[2] != "to_Internet" && !int.TryParse(parts[2], out i))
                return Issues.AddIssue("List Number", parts[2], line);
            current.ListNo = i;
            // Allowed keeps the action word, for example 'denied', as text.
            current.Allowed = parts[3];
            // The packet count is read from the second-to-last token, so a message ending '..., 1
            // packet' gives 1.
            if (!int.TryParse(parts[parts.Length - 2], out i))
                return Issues.AddIssue("Packets", parts[parts.Length - 2], line);
            current.Packets = i;
            // An event code such as 'SEC-6-IPACCESSLOGP' splits into facility 'SEC', severity '6'
            // and mnemonic 'IPACCESSLOGP'.
            string[] type = current.Event.Split('-');
            current.Facility = type[0];
            current.Severity = type[1];
            current.Mnemonic = type[2];
            // Message keeps everything after the event code token.
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            // The IPACCESSLOGS form carries only a source at token 4. It is stored as an IP when
            // it parses and as raw text otherwise; no protocol or ports are read.
            if (parts[0] == "SEC-6-IPACCESSLOGS:")
            {
                IPAddress sip;
                if (IPAddress.TryParse(parts[4], out sip))
                    current.SourceIP = sip;
                else current.SourceString = parts[4];
            }
            else
            {
                // For the other forms, token 4 is the protocol and token 5 is the source, which
                // may carry a port in parentheses.
                current.NetProto = parts[4];
                string[] flds2;
                string ft = parts[5];
                string endHost = "";

                // Source written as 'addr(port)'. With tokens 'tcp A(0) -> B(0), 1 packet', the
                // source becomes address A port 0. The destination token loses its ')' and ','
                // before the same split, giving B port 0.
                if (ft.IndexOf('(') > -1)
                {
                    ft = ft.Trim(')');
                    flds2 = ft.Split('(');
                    ft = flds2[0];
                    IPAddress sip;
                    if (IPAddress.TryParse(ft, out sip))
                        current.SourceIP = sip;
                    else current.SourceString = ft;
                    if (!int.TryParse(flds2[1], out i))
                        return Issues.AddIssue("Source port", flds2[1], line);
                    current.SourcePort = i;
                    // An arrow directly after the source means no host name was logged, and token
                    // 7 is then the destination.
                    if (parts[6] == "->")
                    {
                        endHost = parts[7];
                        if (endHost.IndexOf('(') > -1)
                        {
                            endHost = endHost.Trim(')', ',');
                            flds2 = endHost.Split('(');
                            IPAddress sipDest;
                            if (IPAddress.TryParse(flds2[0], out sipDest))
                                current.DestinationIP = sipDest;
                            else current.DestinationString = flds2[0];
                            if (!int.TryParse(flds2[1], out i))
                                return Issues.AddIssue("Destination Port", flds2[1], line);
                            current.DestinationPort = i;
                            // A token opening with '(' after the destination starts a host name.
                            // It is copied from the message text up to the next ')', so names
                            // containing spaces stay whole.
                            if (parts[8].StartsWith("(", StringComparison.Ordinal))
                            {
                                int start = flds[1].IndexOf(parts[8], StringComparison.Ordinal) + 1;
                                current.DestHost = flds[1].Substring(start, flds[1].IndexOf(')', start) - start).Trim(')');
                            }
                        }
                    }
                    else if (parts[6].StartsWith("(", StringComparison.Ordinal))
                    {
                        int start = flds[1].IndexOf(parts[6], StringComparison.Ordinal) + 1;
                        current.SourceHost = flds[1].Substring(start, flds[1].IndexOf(" -> ", StringComparison.Ordinal) - start)
                            .Trim(')');
                        if (parts[7] == "->")
                        {
                            endHost = parts[8];
                            if (endHost.IndexOf('(') > -1)
                            {
                                endHost = endHost.Trim(')', ',');
                                flds2 = endHost.Split('(');
                                IPAddress sipDest;
                                if (IPAddress.TryParse(flds2[0], out sipDest))
                                    current.DestinationIP = sipDest;
                                else current.DestinationString = flds2[0];
                                if (!int.TryParse(flds2[1], out i))
                                    return Issues.AddIssue("Destination Port", flds2[1], line);
                                current.DestinationPort = i;
                                if (parts[9].StartsWith("(", StringComparison.Ordinal))
                                {
                                    start = flds[1].IndexOf(parts[9], StringComparison.Ordinal) + 1;
                                    current.DestHost = flds[1].Substring(start, flds[1].IndexOf(')', start) - start).Trim(')');
                                }
                            }
                        }
                        else if (parts[8] == "->")
                        {
                            endHost = parts[9];
                            if (endHost.IndexOf('(') > -1)
                            {
                                endHost = endHost.Trim(')', ',');
                                flds2 = endHost.Split('(');
                                IPAddress sipDest;
                                if (IPAddress.TryParse(flds2[0], out sipDest))
                                    current.DestinationIP = sipDest;
                                else current.DestinationString = flds2[0];
                                if (!int.TryParse(flds2[1], out i))
                                    return Issues.AddIssue("Destination Port", flds2[1], line);
                                current.DestinationPort = i;
                                if (parts[10].StartsWith("(", StringComparison.Ordinal))
                                {
                                    start = flds[1].IndexOf(parts[10], StringComparison.Ordinal) + 1;
                                    current.DestHost = flds[1].Substring(start, flds[1].IndexOf(')', start) - start).Trim(')');
                                }
                            }
                        }
                    }
                }
                else if (parts[6] == "->") // Source & Destination IP List
                {
                    endHost = parts[7];
                    if (parts[8].StartsWith("(", StringComparison.Ordinal))
                    {
                        flds2 = parts[8].Trim('(', ')', ',').Split('/');
                        if (!int.TryParse(flds2[0], out i))
                            return Issues.AddIssue("Source Port", flds2[0], line);
                        current.SourcePort = i;
                        IPAddress sip;
                        if (IPAddress.TryParse(ft, out sip))
                            current.SourceIP = sip;
                        else current.SourceString = ft;
                        if (!int.TryParse(flds2[1], out i))
                            return Issues.AddIssue("Destination Port", flds2[1], line);
                        current.DestinationPort = i;
                        IPAddress sipDest;
                        if (IPAddress.TryParse(endHost, out sipDest))
                            current.DestinationIP = sipDest;
                        else current.DestinationString = endHost;
                    }
                }
                else
                    // hmm, splunk transposes file source and log lines :( 
                if (parts[6].StartsWith("(", StringComparison.Ordinal))
                {
                    if (parts[6][parts[6].Length - 1] == ')')
                        current.SourceHost = parts[6].Trim('(', ')');
                    else
                    {
                        int start = flds[1].IndexOf(parts[6], StringComparison.Ordinal) + 1;
                        current.SourceHost = flds[1].Substring(start, flds[1].IndexOf(") ", StringComparison.Ordinal) - start)
                            .Trim(')');
                    }
                    // An arrow right after a one-token host name: the ports come from a
                    // '(sport/dport)' group after the destination, as in the branch above.
                    if (parts[7] == "->")
                    {
                        endHost = parts[8];
                        if (parts[9].StartsWith("(", StringComparison.Ordinal))
                        {
                            flds2 = parts[9].Trim('(', ')', ',').Split('/');
                            if (!int.TryParse(flds2[0], out i))
                                return Issues.AddIssue("Source Port", flds2[0], line);
                            current.SourcePort = i;
                            IPAddress sip;
                            if (IPAddress.TryParse(ft, out sip))
                                current.SourceIP = sip;
                            else current.SourceString = ft;
                            if (!int.TryParse(flds2[1], out i))
                                return Issues.AddIssue("Destination Port", flds2[1], line);
                            current.DestinationPort = i;
                            IPAddress sipDest;
                            if (IPAddress.TryParse(endHost, out sipDest))
                                current.DestinationIP = sipDest;
                            else current.DestinationString = endHost;
                        }
                    }
                    else if (parts[7].StartsWith("(", StringComparison.Ordinal))
                    {
                        if (!int.TryParse(parts[7].Trim('(', ')'), out i))
                            return Issues.AddIssue("Source Port", parts[7], line);
                        current.SourcePort = i;
                        IPAddress sip;
                        if (IPAddress.TryParse(ft, out sip))
                            current.SourceIP = sip;
                        else current.SourceString = ft;
                        if (parts[8] == "->")
                        {
                            endHost = parts[9];
                            // A destination host name is taken from token 10 itself, or from the
                            // message text up to a ')' when the name spans more than one token.
                            if (parts[10].StartsWith("(", StringComparison.Ordinal))
                            {
                                if (parts[10][parts[10].Length - 1] == ')')
                                    current.DestHost = parts[10].Trim('(', ')');
                                else
                                {
                                    int start = flds[1].IndexOf(parts[10], StringComparison.Ordinal) + 1;
                                    current.DestHost = flds[1].Substring(start, flds[1].IndexOf(')') - start).Trim(')');
                                }
                            }
                            // Token 11 holds either 'sport/dport', which sets the source port as
                            // well, or a single number that is read as the destination port.
                            if (parts[11].StartsWith("(", StringComparison.Ordinal))
                            {
                                string endParts = parts[11].Trim('(', ')', ',');
                                if (parts[11].IndexOf('/') > -1)
                                {
                                    flds2 = endParts.Split('/');
                                    if (!int.TryParse(flds2[0], out i))
                                        return Issues.AddIssue("Source Port", flds2[0], line);
                                    current.SourcePort = i;
                                    if (IPAddress.TryParse(ft, out sip))
                                        current.SourceIP = sip;
                                    else current.SourceString = ft;
                                    if (!int.TryParse(flds2[1], out i))
                                        return Issues.AddIssue("Destination Port", flds2[1], line);
                                    current.DestinationPort = i;
                                    IPAddress sipDest;
                                    if (IPAddress.TryParse(endHost, out sipDest))
                                        current.DestinationIP = sipDest;
                                    else current.DestinationString = endHost;
                                }
                                else
                                {
                                    if (!int.TryParse(endParts, out i))
                                        return Issues.AddIssue("Source Port", endParts, line);
                                    current.DestinationPort = i;
                                    IPAddress sipDest;
                                    if (IPAddress.TryParse(endHost, out sipDest))
                                        current.DestinationIP = sipDest;
                                    else current.DestinationString = endHost;
                                }
                            }
                        }
                    }
                    else if (parts[8] == "->")
                    {
                        endHost = parts[9];
                        if (parts[10].StartsWith("(", StringComparison.Ordinal))
                        {
                            if (parts[10].IndexOf('/') > -1)
                            {
                                flds2 = parts[10].Trim('(', ')', ',').Split('/');
                                if (!int.TryParse(flds2[0], out i))
                                    return Issues.AddIssue("Source Port", flds2[0], line);
                                current.SourcePort = i;
                                IPAddress sip;
                                if (IPAddress.TryParse(ft, out sip))
                                    current.SourceIP = sip;
                                else current.SourceString = ft;
                                if (!int.TryParse(flds2[1], out i))
                                    return Issues.AddIssue("Destination Port", flds2[1], line);
                                current.DestinationPort = i;
                                IPAddress sipDest;
                                if (IPAddress.TryParse(endHost, out sipDest))
                                    current.DestinationIP = sipDest;
                                else current.DestinationString = endHost;
                            }
                            else if (parts[10][parts[10].Length - 1] == ')')
                                current.DestHost = parts[10].Trim('(', ')');
                            else
                            {
                                int start = flds[1].IndexOf(parts[10], StringComparison.Ordinal) + 1;
                                current.DestHost = flds[1].Substring(start, flds[1].IndexOf(')') - start).Trim(')');
                            }
                        }
                        if (parts[11].StartsWith("(", StringComparison.Ordinal))
                        {
                            flds2 = parts[11].Trim('(', ')', ',').Split('/');
                            if (!int.TryParse(flds2[0], out i))
                                return Issues.AddIssue("Source Port", flds2[0], line);
                            current.SourcePort = i;
                            IPAddress sip;
                            if (IPAddress.TryParse(ft, out sip))
                                current.SourceIP = sip;
                            else current.SourceString = ft;
                            if (!int.TryParse(flds2[1], out i))
                                return Issues.AddIssue("Destination Port", flds2[1], line);
                            current.DestinationPort = i;
                            IPAddress sipDest;
                            if (IPAddress.TryParse(endHost, out sipDest))
                                current.DestinationIP = sipDest;
                            else current.DestinationString = endHost;
                        }
                    }
                }
            }
            // Reaching this point means every port that was found parsed. A layout that matches
            // none of the branches still returns true, with only the common fields set.
            return true;
        }

        /// <summary>
        /// Parses session audit lines by fixed positions and requires exactly 14 space-separated
        /// tokens after the marker. In the sample, token 4 '(host:4135)' is the initiator endpoint,
        /// token 6 the initiator byte count 401, token 10 the responder endpoint and token 12 the
        /// responder byte count 557. Endpoints are read by LoaderSupport.TryParseIPEndPoint after
        /// the parentheses are stripped, and any failure records an issue for that field.
        /// </summary>
        private bool ParseAudit(string line, CiscoIOSAuditSchema current)
        {
            // 00:06:17: %FW-6-SESS_AUDIT_TRAIL: tcp session initiator (192.168.210.10:4135)
            // sent 401 bytes -- responder (10.10.10.1:23) sent 557 bytes
            string[] flds = LoaderSupport.ExtractStrings(line, ": %");
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.DateTime = GetDate(flds[0]);
            current.User = "";
            string[] parts = flds[1].Split(' ');
            // A different token count means the wording differs from the sample layout. The line
            // is then reported unsupported rather than read at the wrong positions.
            if (parts.Length != 14)
                return AddIssue();
            current.Event = parts[0].Trim(':');
            current.NetProto = parts[1];
            current.EventSource = ParseEventSource(line);
            string[] type = current.Event.Split('-');
            current.Facility = type[0];
            current.Severity = type[1];
            current.Mnemonic = type[2];

            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            IPEndPoint end;
            string point = parts[4].Trim('(', ')');
            if (!LoaderSupport.TryParseIPEndPoint(point, out end))
                return Issues.AddIssue("Source IP/Port", point, line);
            current.SourceIP = end.Address;
            current.SourcePort = end.Port;
            long i;
            if (!long.TryParse(parts[6], out i))
                return Issues.AddIssue("Client Size", parts[6], line);
            // CSBytes comes from the initiator side and SCBytes from the responder side.
            current.CSBytes = i;
            point = parts[10].Trim('(', ')');
            if (!LoaderSupport.TryParseIPEndPoint(point, out end))
                return Issues.AddIssue("Destination IP/Port", point, line);
            current.DestinationIP = end.Address;
            current.DestinationPort = end.Port;
            if (!long.TryParse(parts[12], out i))
                return Issues.AddIssue("Server Size", parts[12], line);
            current.SCBytes = i;
            return true;
        }

        /// <summary>
        /// Parses Java-block lines, where source and destination each appear as 'address:port'
        /// inside the first and second parentheses of the message. With the sample, the source port
        /// is 4123 and the destination port 80. Event parts are split from the first token as in
        /// the other parsers.
        /// </summary>
        private bool ParseJava(string line, CiscoIOSJavaLogSchema current)
        {
            // 00:06:17: %FW-3-HTTP_JAVA_BLOCK: access (192.168.210.10:4123) server (10.10.10.1:80) reset 
            // Cisco Web Console shows (http java block)
            string[] flds = LoaderSupport.ExtractStrings(line, ": %");
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.DateTime = GetDate(flds[0]);
            current.User = "";
            string data = flds[1];
            current.Event = data.Substring(0, data.IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] type = current.Event.Split('-');
            current.Facility = type[0];
            current.Severity = type[1];
            current.Mnemonic = type[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            // The source is the text between the first '(' and the first ')' of the message.
            int start = data.IndexOf('(') + 1;
            IPEndPoint end;
            string point = data.Substring(start, data.IndexOf(')') - start);
            if (!LoaderSupport.TryParseIPEndPoint(point, out end))
                return Issues.AddIssue("Source IP/Port", point, line);
            current.SourceIP = end.Address;
            current.SourcePort = end.Port;
            // The second '(' is searched from just after the first one, and the destination runs
            // from there to the next ')'.
            point = data.Substring(data.IndexOf('(', start) + 1, data.IndexOf(')', data.IndexOf('(', start) + 1) - (data.IndexOf('(', start) + 1));
            if (!LoaderSupport.TryParseIPEndPoint(point, out end))
                return Issues.AddIssue("Destination IP/Port", point, line);
            current.DestinationIP = end.Address;
            current.DestinationPort = end.Port;
            return true;
        }

        /// <summary>
        /// Returns the address of the device that sent the line, taken from the header before the
        /// message marker. The header is split on tabs with empty entries removed, and the third
        /// tab field is used if it parses as an IP. Space-separated headers have no tab fields, so
        /// they give IPHelper.Blank.
        /// </summary>
        private IPAddress ParseEventSource(string line)
        {
            string[] flds;
            if (line.Contains("%PIX"))
                flds = LoaderSupport.ExtractStrings(line, "%PIX");
            else if (line.Contains("%FWSM"))
                flds = LoaderSupport.ExtractStrings(line, "%FWSM");
            else flds = LoaderSupport.ExtractStrings(line, ": %");
            string[] parts = flds[0].Split(new char[] {'\t'}, StringSplitOptions.RemoveEmptyEntries);
            IPAddress result;
            if (parts.Length >= 3 && IPAddress.TryParse(parts[2], out result))
            {
                return result;
            }
            return IPHelper.Blank;
        }

        /// <summary>
        /// Generic reader for any marked line without a specialised parser; it fills date, event
        /// source, event code parts and message text only. The marker chosen decides the split. For
        /// '%PIX', '%FWSM' and '%ASA', the vendor word is consumed by the split and put back as a
        /// prefix. The ': %' and tab-'%' markers leave the facility at the start of the message.
        /// </summary>
        private bool ParseMsg(string line, CiscoMsgSchema current)
        {
            // Aug  6 03:33:54 203.0.113.12 Aug 6 2005 03:31:01: %PIX-6-302013: Built inbound TCP connection 7010013942
            // for outside:203.0.113.13/3999 (203.0.113.13/3999) to inside:203.0.113.14/25 (203.0.113.14/25)
            //172.30.1.253	Jan 30 2008 05:35:28: %LOCAL0-6-FTP: Session: ftp-open. User: , IP: 10.0.0.32.
            string[] flds;
            string type = "";
            if (line.Contains("%PIX"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%PIX");
                type = "PIX";
            }
            else if (line.Contains("%FWSM"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%FWSM");
                type = "FWSM";
            }
            else if (line.Contains("%ASA"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%ASA");
                type = "ASA";
            }
            else if (line.Contains(": %")) flds = LoaderSupport.ExtractStrings(line, ": %");
            else flds = LoaderSupport.ExtractStrings(line, "\t%");
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            // With '%PIX-6-302013: Built ...', the text after the marker starts '-6-302013:', so
            // Event becomes 'PIX-6-302013': facility 'PIX', severity '6' and mnemonic '302013'.
            // With the ': %' marker the first token is already 'LOCAL0-6-FTP:', so Event is
            // 'LOCAL0-6-FTP'.
            current.Event = type + flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            // An event code with fewer than three dash-separated parts throws here, and Parse
            // records the exception.
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            return true;
        }

        /// <summary>
        /// Parses messages of exactly ten space-separated words, shaped 'IDS:&lt;code&gt;
        /// &lt;protocol&gt; &lt;action&gt; from &lt;src&gt; to &lt;dst&gt; on interface
        /// &lt;name&gt;'. The line is split once at its first '%', so the header is everything
        /// before it and the vendor word stays inside the event code. A source or destination that
        /// is not an IP address is kept as a host name, and its IP is set to IPAddress.Any.
        /// </summary>
        private bool Parse400011(string line, Cisco400011Schema current)
        {
            line = line.Trim();
            // 2004-02-02 08:30:23 10.0.0.2 2004-02-02 08:30:23 Local7.Info 172.20.130.86 local7.info : %PIX-4-400001: IDS:5045 ICMP unknown ICMP type from 10.0.0.2 to 10.0.0.3 on 
            // interface dmz
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            // Because the split happens at the '%' itself, the event code keeps its vendor word,
            // for example 'PIX-4-400011'.
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string[] flds2 = current.Message.Split(' ');
            // Any other word count is reported unsupported. Parse400010 reads the same wording
            // with a two-word action and eleven words.
            if (flds2.Length != 10)
                return AddIssue();
            // IDS:5045 ICMP unknown ICMP type from 10.0.0.2 to 10.0.0.3 on interface dmz
            long i;
            // The code may be written 'IDS:2000' or as a bare number. The prefixed form keeps the
            // part after the colon, giving 2000.
            if (flds2[0].Contains("IDS:"))
            {
                if (!long.TryParse(flds2[0].Split(':')[1], out i))
                    return Issues.AddIssue("IDS Code", flds2[0].Split(':')[1], line);
                current.IDS = i;
            }
            else
            {
                if (!long.TryParse(flds2[0], out i))
                    return Issues.AddIssue("IDS Code", flds2[0], line);
                current.IDS = i;
            }
            current.Protocol = flds2[1];
            current.Action = flds2[2];
            current.SourceHost = "";
            current.DestHost = "";
            IPAddress sip;
            // TryParse leaves null on failure, so IPAddress.Any takes its place while the raw text
            // goes to the host field.
            if (!IPAddress.TryParse(flds2[4], out sip))
            {
                current.SourceHost = flds2[4];
                sip = IPAddress.Any; // Invalid host IP
            }
            current.SourceIP = sip;
            if (!IPAddress.TryParse(flds2[6], out sip))
            {
                current.DestHost = flds2[6];
                sip = IPAddress.Any; // Invalid host IP
            }
            current.DestIP = sip;
            current.NetInterface = flds2[9];
            return true;
        }

        /// <summary>
        /// Same reading as Parse400011, but for eleven-word messages whose action spans two words,
        /// so source, destination and interface sit one position later. 'IDS:&lt;code&gt; ICMP echo
        /// reply from &lt;src&gt; to &lt;dst&gt; on interface &lt;name&gt;' gives action 'echo
        /// reply'.
        /// </summary>
        private bool Parse400010(string line, Cisco400010Schema current)
        {
            line = line.Trim();
            // 2004-02-02 08:30:23 10.0.0.2 2004-02-02 08:30:23 Local7.Info 172.20.130.86 local7.info : %PIX-4-400001: IDS:5045 ICMP unknown ICMP type from 10.0.0.2 to 10.0.0.3 on 
            // interface dmz
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string[] flds2 = current.Message.Split(' ');
            if (flds2.Length != 11)
                return AddIssue();
            // IDS:5045 ICMP unknown ICMP type from 10.0.0.2 to 10.0.0.3 on interface dmz
            long i;
            if (flds2[0].Contains("IDS:"))
            {
                if (!long.TryParse(flds2[0].Split(':')[1], out i))
                    return Issues.AddIssue("IDS Code", flds2[0].Split(':')[1], line);
                current.IDS = i;
            }
            else
            {
                if (!long.TryParse(flds2[0], out i))
                    return Issues.AddIssue("IDS Code", flds2[0], line);
                current.IDS = i;
            }
            current.Protocol = flds2[1];
            // Action joins words 2 and 3 with a single space.
            current.Action = flds2[2] + " " + flds2[3];
            current.SourceHost = "";
            current.DestHost = "";
            IPAddress sip;
            if (!IPAddress.TryParse(flds2[5], out sip))
            {
                current.SourceHost = flds2[5];
                sip = IPAddress.Any; // Invalid host IP
            }
            current.SourceIP = sip;
            if (!IPAddress.TryParse(flds2[7], out sip))
            {
                current.DestHost = flds2[7];
                sip = IPAddress.Any; // Invalid host IP
            }
            current.DestIP = sip;
            current.NetInterface = flds2[10];
            return true;
        }

        /// <summary>
        /// Parses URL-access lines of the form '&lt;src&gt; Accessed URL &lt;dst&gt;:&lt;url
        /// text&gt;'. The source is the first word, and the destination is the text between ' URL '
        /// and the next colon. The rest becomes the site once a scheme is ensured.
        /// </summary>
        private bool Parse304001(string line, Cisco304001Schema current)
        {
            line = line.Trim();
            // Logging Messages
            // 2004-02-02 08:30:23 10.0.0.2 2004-02-02 08:30:23 Local7.Info 172.20.130.86 local7.info : %PIX-3-304001: 10.0.0.2 Accessed URL 10.0.0.3:www.site.example/cgi-bin/page.cgi
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string data = current.Message;
            int urlStart = data.IndexOf(" URL ", StringComparison.Ordinal);
            // Without ' URL ' there is no destination to read, so the line is unsupported.
            if (urlStart == -1)
                return AddIssue();
            string ip = data.Substring(0, data.IndexOf(' '));
            IPAddress sip;
            if (IPAddress.TryParse(ip, out sip))
                current.SourceIP = sip;
            else current.SourceString = ip;
            // The split happens only at the first colon after ' URL ', so colons inside the URL
            // text stay in it.
            string[] flds2 = data.Substring(urlStart + 5).Split(new[] {':'}, 2);
            ip = flds2[0];
            if (IPAddress.TryParse(ip, out sip))
                current.DestinationIP = sip;
            else current.DestinationString = ip;
            data = flds2[1];
            if (data.StartsWith("/", StringComparison.Ordinal))
                data = "http://" + flds2[0] + data;
            else
            {
                urlStart = data.IndexOf("://", StringComparison.Ordinal);
                if (urlStart == -1 || urlStart > 30)
                    data = "unknown://" + data;
            }
            current.Site = WebAddress.Parse(data);
            return true;
        }

        /// <summary>
        /// Parses translation teardown lines shaped like 'Teardown ... from
        /// &lt;if&gt;:&lt;src&gt;/&lt;port&gt;(&lt;user&gt;) to &lt;if&gt;:&lt;dst&gt;/&lt;port&gt;
        /// duration h:mm:ss'. Each address runs from an interface colon to the following '/', and
        /// each port from that '/' to the next space. An optional '(user)' after the source port
        /// fills User. The duration must be three colon-separated integers, so '0:00:24' gives 24
        /// seconds.
        /// </summary>
        private bool Parse305012(string line, Cisco305012Schema current)
        {
            line = line.Trim();
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string data = current.Message;
            // The first colon in the message is taken as the one after the source interface name,
            // so a colon earlier in the text would shift every later field.
            int start = data.IndexOf(':') + 1;
            long i = 0L;
            IPAddress sip;
            string ip = data.Substring(start, data.IndexOf('/', start) - start);
            if (IPAddress.TryParse(ip, out sip))
                current.SourceIP = sip;
            else current.SourceString = ip;
            current.User = "";
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start, data.IndexOf(' ', start) - start);
            // A source port token such as '7002(user)' yields User 'user' and port text '7002'.
            int uidStart = ip.IndexOf('(');
            if (uidStart > -1)
            {
                current.User = ip.Substring(uidStart + 1).TrimEnd(')');
                ip = data.Substring(start, data.IndexOf('(', start) - start);
            }
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Source Port", ip, line);
            current.SourcePort = i;
            // The next colon after the source port ends the destination interface name.
            start = data.IndexOf(':', start) + 1;
            ip = data.Substring(start, data.IndexOf('/', start) - start);
            if (IPAddress.TryParse(ip, out sip))
                current.DestinationIP = sip;
            else current.DestinationString = ip;
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start, data.IndexOf(' ', start) - start);
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Destination Port", ip, line);
            current.DestinationPort = i;
            // The duration is the rest of the message after 'duration ', trimmed.
            ip = data.Substring(data.IndexOf("duration ", StringComparison.Ordinal) + 9).Trim();
            string[] dur = ip.Split(':');
            int hrs, min, sec;
            if (dur.Length == 3 && int.TryParse(dur[0], out hrs) && int.TryParse(dur[1], out min) &&
                int.TryParse(dur[2], out sec))
                current.Duration = new TimeSpan(hrs, min, sec);
            else return Issues.AddIssue("Duration", ip, line);
            return true;
        }

        /// <summary>
        /// Same field reading as Parse305012, but for translation build lines, which have no
        /// duration. The destination port is everything after the '/' that follows the destination
        /// address, so 'to outside:&lt;dst&gt;/1304' ends with port 1304.
        /// </summary>
        private bool Parse305011(string line, Cisco305011Schema current)
        {
            line = line.Trim();
            // 2004-02-02 08:28:50 10.0.0.2 2004-02-02 08:28:50 Local7.Info 172.20.130.86 local7.info : %PIX-3-305011: Built dynamic TCP translation from inside:10.3.6.50/7002 to outside:203.0.113.15/1304
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string data = current.Message;
            //Teardown dynamic TCP translation from inside:10.3.6.50/7002(user) to outside:203.0.113.15/1304 duration 0:00:24
            int start = data.IndexOf(':') + 1;
            long i = 0L;
            IPAddress sip;
            string ip = data.Substring(start, data.IndexOf('/', start) - start);
            if (IPAddress.TryParse(ip, out sip))
                current.SourceIP = sip;
            else current.SourceString = ip;
            current.User = "";
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start, data.IndexOf(' ', start) - start);
            int uidStart = ip.IndexOf('(');
            if (uidStart > -1)
            {
                current.User = ip.Substring(uidStart + 1).TrimEnd(')');
                ip = data.Substring(start, data.IndexOf('(', start) - start);
            }
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Source Port", ip, line);
            current.SourcePort = i;
            start = data.IndexOf(':', start) + 1;
            ip = data.Substring(start, data.IndexOf('/', start) - start);
            if (IPAddress.TryParse(ip, out sip))
                current.DestinationIP = sip;
            else current.DestinationString = ip;
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start);
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Destination Port", ip, line);
            current.DestinationPort = i;
            return true;
        }

        /// <summary>
        /// Parses connection teardown lines such as 'Teardown TCP connection &lt;n&gt; for
        /// &lt;if&gt;:&lt;a&gt;/&lt;p&gt; to &lt;if&gt;:&lt;b&gt;/&lt;p&gt; duration h:mm:ss bytes
        /// &lt;n&gt; &lt;reason&gt;'. The first endpoint after 'for' is stored as the destination
        /// and the second as the source. Ports may carry '(user)', and the first user found wins.
        /// Duration, byte count and the trailing reason text, which goes to Action, are read last.
        /// </summary>
        private bool Parse302014(string line, Cisco302014Schema current)
        {
            line = line.Trim();
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string data = current.Message;
            // Path replicate TCP connection from DMZ-INSPECT:172.30.1.253/8083(SyviNia-Read) to Corp-INSPECT:10.0.0.32/1363(SyviNia-Read
            int start = data.IndexOf(' ') + 1;
            current.NetProto = data.Substring(start, data.IndexOf(' ', start) - start);
            // The connection number is the word after 'connection '; 11 is the length of that
            // label.
            int cnIndex = data.IndexOf("connection ", StringComparison.Ordinal) + 11;
            string ip = data.Substring(cnIndex, data.IndexOf(' ', cnIndex) - cnIndex);
            long i;
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Connection number", ip, line);
            current.ConnectionNumber = i;
            start = data.IndexOf(':') + 1;
            // If the first colon comes after 'duration ', no 'interface:address' pair precedes it.
            // Addresses are then read after each 'addr ' label instead, and useAddr keeps that
            // choice for the second endpoint too.
            int durIndex = data.IndexOf("duration ", StringComparison.Ordinal) + 9;
            long j = 0;
            bool useAddr = start > durIndex;
            if (useAddr)
                start = data.IndexOf("addr ", StringComparison.Ordinal) + 5;

            IPAddress sip;
            // If a '(' comes before the next '/', the end of the address is searched after the
            // following ') '. A slash inside that parenthesised part is therefore not taken as the
            // address/port separator.
            int pStart = data.IndexOf('(', start);
            int pEnd = data.IndexOf('/', start);
            if (pStart > 0 && pStart < pEnd)
            {
                pStart = data.IndexOf(") ", pStart, StringComparison.Ordinal);
                pEnd = data.IndexOf('/', pStart);
            }
            ip = data.Substring(start, pEnd - start);
            if (IPAddress.TryParse(ip, out sip))
                current.DestinationIP = sip;
            else current.DestinationString = ip;
            start = pEnd;
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start, data.IndexOf(' ', start) - start);
            // A port token such as '2104(user)' gives port 2104 and User 'user'.
            int uidStart = ip.IndexOf('(');
            if (uidStart > -1)
            {
                current.User = ip.Substring(uidStart + 1).TrimEnd(')');
                ip = ip.Substring(0, uidStart);
            }
            if (!long.TryParse(ip, out j))
                return Issues.AddIssue("Destination Port", ip, line);
            current.DestinationPort = j;
            // The second endpoint starts after the next 'addr ' or after the next interface colon,
            // depending on the layout chosen above.
            if (useAddr)
                start = data.IndexOf("addr ", start, StringComparison.Ordinal) + 5;
            else start = data.IndexOf(':', start) + 1;
            pStart = data.IndexOf('(', start);
            pEnd = data.IndexOf('/', start);
            if (pStart > 0 && pStart < pEnd)
            {
                pStart = data.IndexOf(") ", pStart, StringComparison.Ordinal);
                pEnd = data.IndexOf('/', pStart);
            }
            ip = data.Substring(start, pEnd - start);
            if (IPAddress.TryParse(ip, out sip))
                current.SourceIP = sip;
            else current.SourceString = ip;
            start = pEnd;
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start, data.IndexOf(' ', start) - start);
            // Have to do this crap back 'cus of startup user names
            uidStart = ip.IndexOf('(');
            // A user on the second endpoint is used only if the first endpoint had none.
            if (uidStart > -1)
            {
                if (current.User == "")
                    current.User = ip.Substring(uidStart + 1).TrimEnd(')');
                ip = data.Substring(start, data.IndexOf('(', start) - start);
            }
            if (!long.TryParse(ip, out j))
                return Issues.AddIssue("Source Port", ip, line);
            current.SourcePort = j;
            // Process Termination Reason & Statistics
            int byStart = data.IndexOf("bytes ", StringComparison.Ordinal);
            // The duration is the text between 'duration ' and 'bytes '. '0:05:12' gives 5 minutes
            // 12 seconds, and anything other than three integers is an issue.
            ip = data.Substring(durIndex, byStart - durIndex).Trim();
            string[] dur = ip.Split(':');
            int hrs, min, sec;
            if (dur.Length == 3 && int.TryParse(dur[0], out hrs) && int.TryParse(dur[1], out min) &&
                int.TryParse(dur[2], out sec))
                current.Duration = new TimeSpan(hrs, min, sec);
            else return Issues.AddIssue("Duration", ip, line);
            // Size is the number after 'bytes ', and the remaining text is the termination reason.
            // A trailing '(user)' on it is removed, and taken as User when none was found. So 'TCP
            // FINs (user)' leaves Action as the text before the group.
            byStart += 6;
            ip = data.Substring(byStart, data.IndexOf(' ', byStart) - byStart);
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Size", ip, line);
            current.Size = i;
            ip = data.Substring(data.IndexOf(' ', byStart)).Trim();
            uidStart = ip.LastIndexOf('(');
            if (uidStart > -1 && ip.EndsWith(")", StringComparison.OrdinalIgnoreCase))
            {
                if (current.User == "")
                    current.User = ip.Substring(uidStart + 1).TrimEnd(')');
                ip = ip.Substring(0, uidStart);
            }
            current.Action = ip;
            return true;
        }

        /// <summary>
        /// Parses connection build lines like 'Built inbound TCP connection &lt;n&gt; for
        /// &lt;if&gt;:&lt;a&gt;/&lt;p&gt; (&lt;ma&gt;/&lt;mp&gt;) to &lt;if&gt;:&lt;b&gt;/&lt;q&gt;
        /// (&lt;mb&gt;/&lt;mq&gt;) (&lt;user&gt;)'. The first endpoint and its bracketed mapped
        /// pair fill the destination and destination-map fields. The second pair fills the source
        /// and source-map fields. Mapped ports end at ')'. A user may appear in parentheses between
        /// the first mapped pair and the next interface colon.
        /// </summary>
        private bool Parse302013(string line, Cisco302013Schema current)
        {
            line = line.Trim();
            // Logging Messages (15 fields)
            // 2004-02-02 08:30:23 172.20.130.86 2004-02-02 08:30:23 Local7.Info 172.20.130.86 local7.info : %PIX-3-302013: Built inbound TCP connection 855980 for faddr 10.0.0.1/64099 gaddr 10.0.0.2/80 laddr 172.20.130.87/3229 
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            // Path built TCP connection 856094 for eth0:203.0.113.15/13374 to eth1:203.0.113.16/80
            // Path built TCP connection 856094 for eth0:203.0.113.15/13374 (one) to eth1:203.0.113.16/80 (two)
            // Built inbound TCP connection 863538 for outside:172.20.10.49/34375 (172.20.10.49/34375) to DMZ-INSPECT:10.0.2.107/8082 (10.0.2.107/8082) (SyviNia-Read)
            string data = current.Message;
            // With 'Built inbound TCP connection 863538 ...', Direction is 'inbound', NetProto
            // 'TCP' and ConnectionNumber 863538.
            int pbStart = data.IndexOf("Built ", StringComparison.Ordinal) + 6;
            int pbIndex = data.IndexOf(' ', pbStart);
            current.Direction = data.Substring(pbStart, pbIndex - pbStart);
            pbIndex++;
            current.NetProto = data.Substring(pbIndex, data.IndexOf(' ', pbIndex) - pbIndex);
            int cnIndex = data.IndexOf("connection ", StringComparison.Ordinal) + 11;
            string ip = data.Substring(cnIndex, data.IndexOf(' ', cnIndex) - cnIndex);
            long i;
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Connection number", ip, line);
            current.ConnectionNumber = i;
            // pbIndex moves forward and each search starts where the previous field ended, so the
            // fields must appear in the order of the sample.
            pbIndex = data.IndexOf(':') + 1;
            long j = 0L;
            IPAddress sip;
            int pStart = data.IndexOf('(', pbIndex);
            int pEnd = data.IndexOf('/', pbIndex);
            if (pStart > 0 && pStart < pEnd)
            {
                pStart = data.IndexOf(") ", pStart, StringComparison.Ordinal);
                pEnd = data.IndexOf('/', pStart);
            }
            ip = data.Substring(pbIndex, pEnd - pbIndex);
            if (IPAddress.TryParse(ip, out sip))
                current.DestinationIP = sip;
            else current.DestinationString = ip;
            pbIndex = pEnd;
            pbIndex = data.IndexOf('/', pbIndex) + 1;
            ip = data.Substring(pbIndex, data.IndexOf(' ', pbIndex) - pbIndex);
            if (!long.TryParse(ip, out j))
                return Issues.AddIssue("Destination Port", ip, line);
            current.DestinationPort = j;
            // The mapped address starts after the '(' that follows the port. Its port runs from
            // the '/' to the closing ')'.
            pbIndex = data.IndexOf('(', pbIndex) + 1;
            pStart = data.IndexOf('(', pbIndex);
            pEnd = data.IndexOf('/', pbIndex);
            if (pStart > 0 && pStart < pEnd)
            {
                pStart = data.IndexOf(") ", pStart, StringComparison.Ordinal);
                pEnd = data.IndexOf('/', pStart);
            }
            ip = data.Substring(pbIndex, pEnd - pbIndex);
            if (IPAddress.TryParse(ip, out sip))
                current.DestMapIP = sip;
            else current.DestMapString = ip;
            pbIndex = pEnd;
            pbIndex = data.IndexOf('/', pbIndex) + 1;
            ip = data.Substring(pbIndex, data.IndexOf(')', pbIndex) - pbIndex);
            if (!long.TryParse(ip, out j))
                return Issues.AddIssue("Destination MAP Port", ip, line);
            current.DestMapPort = j;
            pbIndex = data.IndexOf(')', pbIndex) + 1;
            // The text between the mapped pair's ')' and the next interface colon is checked for a
            // user in parentheses.
            ip = data.Substring(pbIndex, data.IndexOf(':', pbIndex) - pbIndex);
            if (ip.IndexOf('(') > -1)
            {
                // Postive User String Identified
                pbIndex = ip.IndexOf('(') + 1;
                current.User = ip.Substring(pbIndex, ip.IndexOf(')') - pbIndex);
            }
            pbIndex = data.IndexOf(':', pbIndex) + 1;
            pStart = data.IndexOf('(', pbIndex);
            pEnd = data.IndexOf('/', pbIndex);
            if (pStart > 0 && pStart < pEnd)
            {
                pStart = data.IndexOf(") ", pStart, StringComparison.Ordinal);
                pEnd = data.IndexOf('/', pStart);
            }
            ip = data.Substring(pbIndex, pEnd - pbIndex);
            if (IPAddress.TryParse(ip, out sip))
                current.SourceIP = sip;
            else current.SourceString = ip;
            pbIndex = pEnd;
            pbIndex = data.IndexOf('/', pbIndex) + 1;
            ip = data.Substring(pbIndex, data.IndexOf(' ', pbIndex) - pbIndex);
            if (!long.TryParse(ip, out j))
                return Issues.AddIssue("Source Port", ip, line);
            current.SourcePort = j;
            pbIndex = data.IndexOf('(', pbIndex) + 1;
            pStart = data.IndexOf('(', pbIndex);
            pEnd = data.IndexOf('/', pbIndex);
            if (pStart > 0 && pStart < pEnd)
            {
                pStart = data.IndexOf(") ", pStart, StringComparison.Ordinal);
                pEnd = data.IndexOf('/', pStart);
            }
            ip = data.Substring(pbIndex, pEnd - pbIndex);
            if (IPAddress.TryParse(ip, out sip))
                current.SourceMapIP = sip;
            else current.SourceMapString = ip;
            pbIndex = pEnd;
            pbIndex = data.IndexOf('/', pbIndex) + 1;
            ip = data.Substring(pbIndex, data.IndexOf(')', pbIndex) - pbIndex);
            if (!long.TryParse(ip, out j))
                return Issues.AddIssue("Source MSP Port", ip, line);
            current.SourceMapPort = j;
            // If no user was found yet, a parenthesised group after the second mapped pair is
            // taken as the user. In the sample, "(SyviNia-Read)" gives User "SyviNia-Read".
            if (current.User == "")
            {
                pbIndex = data.IndexOf(')', pbIndex) + 1;
                if (pbIndex < data.Length - 1)
                {
                    ip = data.Substring(pbIndex, data.IndexOf(')', pbIndex) + 1 - pbIndex);
                    if (ip.IndexOf('(') > -1)
                    {
                        pbIndex = ip.IndexOf('(') + 1;
                        current.User = ip.Substring(pbIndex, ip.IndexOf(')') - pbIndex);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Parses access lines such as 'TCP access permitted from &lt;src&gt;/&lt;port&gt; to
        /// &lt;if&gt;:&lt;dst&gt;/&lt;port&gt;'. The protocol is the first word, and Action is the
        /// text from the second word up to ' by', so the message has to contain ' by'. The source
        /// runs from ' from ' to the first '/' of the message. The destination runs from ' to ' to
        /// the next '/', with any 'interface:' prefix dropped. LoaderSupport.TryPort checks both
        /// ports.
        /// </summary>
        private bool Parse710003(string line, Cisco710003Schema current)
        {
            line = line.Trim();
            // Logging Messages (14 fields)
            // 2004-02-02 08:30:23 172.20.130.86 2004-02-02 08:30:23 Local7.Info 172.20.130.86 local7.info : %PIX-3-710003:
            // TCP access permitted from 203.0.113.17/1031 to outside:172.20.130.90/80
            // Never seen one with a username
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            // UDP connection denied from x.x.x.x/502 to <IP address>:25 on interface inside
            // ICMP access permitted from x.x.x.x to <IP address> interface outside (type 8, code 0)
            // TCPaccess permitted from <IP address1>/<port1> to <interface name>:<IP address2>/<port2>
            string data = current.Message;
            int start = data.IndexOf(' ');
            current.NetProto = data.Substring(0, start);
            start++;
            current.Action = data.Substring(start, data.IndexOf(" by", start, StringComparison.Ordinal) - start);
            start = data.IndexOf(" from ", start, StringComparison.Ordinal) + 6;
            // IndexOf('/') searches from the start of the message, so the source ends at the first
            // slash anywhere in it.
            string ip = data.Substring(start, data.IndexOf('/') - start).Trim();
            IPAddress sip;
            if (IPAddress.TryParse(ip, out sip))
                current.SourceIP = sip;
            else current.SourceString = ip;
            start = data.IndexOf('/', start) + 1;
            ip = data.Substring(start, data.IndexOf(' ', start) - start);
            long i;
            if (!LoaderSupport.TryPort(ip, out i))
                return Issues.AddIssue("Source Port", ip, line);
            current.SourcePort = i;
            start = data.IndexOf(" to ", start, StringComparison.Ordinal) + 4;
            ip = data.Substring(start, data.IndexOf('/', start) - start).Trim();
            // 'outside:<dst>' keeps only '<dst>'; text without a colon is used as it is.
            string[] subparts = ip.Split(':');
            if (subparts.Length > 1)
                ip = subparts[1];
            if (IPAddress.TryParse(ip, out sip))
                current.DestinationIP = sip;
            else current.DestinationString = ip;
            start = data.IndexOf('/', start) + 1;
            // The destination port is everything after its '/', trimmed.
            ip = data.Substring(start).Trim();
            if (!LoaderSupport.TryPort(ip, out i))
                return Issues.AddIssue("Destination Port", ip, line);
            current.DestinationPort = i;
            return true;
        }

        /// <summary>
        /// Parses deny lines token by token after the event code. For tcp and udp it expects a
        /// layout like 'Deny tcp src &lt;if&gt;:&lt;host&gt;/&lt;port&gt; dst
        /// &lt;if&gt;:&lt;host&gt;/&lt;port&gt; by access-group "&lt;acl&gt;"'. Tokens 3 and 5
        /// split on ':' and '/' into interface, host and port, and token 8 is the quoted ACL name.
        /// For icmp, as in '(type 8, code 0) by access-group "&lt;acl&gt;"', token 7 holds the
        /// type, token 9 the code and token 12 the ACL.
        /// </summary>
        private bool Parse106023(string line, Cisco106023Schema current)
        {
            // FWSM parser changes (input field counts)
            // splunk (both FWSM & PIX)
            string[] flds;
            string type = "";
            if (line.Contains("%PIX"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%PIX");
                type = "PIX";
            }
            else if (line.Contains("%FWSM"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%FWSM");
                type = "FWSM";
            }
            else if (line.Contains("%ASA"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%ASA");
                type = "ASA";
            }
            else if (line.Contains(": %")) flds = LoaderSupport.ExtractStrings(line, ": %");
            else flds = LoaderSupport.ExtractStrings(line, "\t%");
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.DateTime = GetDate(flds[0]);
            // The consumed vendor word is put back in front of the event code, as in ParseMsg.
            current.Event = type + flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            string[] flds2 = flds[1].Substring(flds[1].IndexOf(' ') + 1).Split(' ');
            current.User = "";
            // Message is left empty for these records; the details go to the separate fields.
            current.Message = "";
            current.Protocol = flds2[1];
            string[] ep = flds2[3].Split(':', '/');
            string[] ep2 = flds2[5].Split(':', '/');
            // The comparison is exact, so only the lower-case words 'tcp', 'udp' and 'icmp' select
            // a layout. Any other protocol returns false without an issue.
            if (flds2[1] == "tcp" || flds2[1] == "udp") // 8 fields
            {
                // Teardown TCP connection 2146469497 for inside:10.101.20.100/2104 to outside:203.0.113.18/12934 duration 0:05:12 
                // bytes 2003389 TCP FINs (user)
                // Teardown tcp connection 6342921 for:inside:10.55.55.12/3237 to inside:10.35.20.5/6360 duration 0:00:05 bytes 0 TCP FINs
                current.SourceInterface = ep[0];
                current.SourceName = ep[1];
                string port = ep[2];
                // A port such as '2104(user)' supplies User. The destination port's user is used
                // only if the source had none.
                int eStart = port.IndexOf('(');
                if (eStart > -1)
                {
                    current.User = port.Substring(eStart + 1).TrimEnd(')');
                    port = port.Substring(0, eStart);
                }
                int i;
                if (!int.TryParse(port, out i))
                    return Issues.AddIssue("Source Port", port, line);
                current.SourcePort = i;
                current.DestinationInterface = ep2[0];
                current.DestinationName = ep2[1];
                port = ep2[2];
                eStart = port.IndexOf('(');
                if (eStart > -1)
                {
                    if (string.IsNullOrEmpty(current.User))
                        current.User = port.Substring(eStart + 1).TrimEnd(')');
                    port = port.Substring(0, eStart);
                }
                if (!int.TryParse(port, out i))
                    return Issues.AddIssue("Destination Port", port, line);
                current.DestinationPort = i;
                current.ACL = flds2[8].Trim('"');
                return true;
            }
            else if (flds2[1] == "icmp") // 13 fields on FWSM (IPACL) but only 12 on PIX
            {
                current.SourceInterface = ep[0];
                current.SourceName = ep[1];
                // ICMP endpoints carry no port, so both ports are 0 and the third part of each
                // split is not read.
                current.SourcePort = 0;
                current.DestinationInterface = ep2[0];
                current.DestinationName = ep2[1];
                current.DestinationPort = 0;
                // Splunk version simply has all ports as zero
                // Tear down ICMP connection for faddr 10.35.35.34/512 gaddr 10.35.33.36/0 laddr 10.35.32.31/0
                string type2 = flds2[7].Trim(',', ')');
                int i;
                if (!int.TryParse(type2, out i))
                    return Issues.AddIssue("ICMP Type", type2, line);
                current.IcmpType = i;
                type2 = flds2[9].Trim(',', ')');
                if (!int.TryParse(type2, out i))
                    return Issues.AddIssue("ICMP Code", type2, line);
                current.IcmpCode = i;
                current.ACL = flds2[12].Trim('"');
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses access-list hit lines. After the event code the tokens are 'access-list', ACL
        /// name, action, protocol, source, arrow, destination, 'hit-cnt' and count; in the first
        /// sample these give ACL 'edge', action 'denied', protocol 'http/tcp' and hit count 51.
        /// Unparsable ports and hit counts become 0.
        /// </summary>
        private bool Parse106100(string line, Cisco106100Schema current)
        {
            // FWSM parser changes (input field counts)
            // Splunk formatted version... revert to original v1 schema when not available.

            /* IPACL AUDIT */
            // permitted udp inside/10.9.1.11(4290) -> outside/203.0.113.19(53) hit-cnt 1 (host)

            /* DEFAULT SPLUNK WITH HTTP CACHE & ICMP SRC->DST */
            // %ASA-6-106100: access-list edge denied http/tcp inbound/10.137.99.2(3098) -> edge/10.137.105.155(80) hit-cnt 51 first hit [0xedae9d47, 0x0] firewall-engine-policy
            // %ASA-6-106100: access-list edge permitted icmp outbound/10.137.99.73(512) -> edge/10.137.103.90(10038) hit-cnt 1 first hit [0x129a8741, 0x0] network-firewall-policy
            // %ASA-6-106100: access-list acl permitted http/tcp outbound/10.137.99.73(1078) (DOMAIN\user) -> web/10.137.98.34(80) hit-cnt 51 first hit [0x608b7a00, 0x0] web-policy
            string[] flds;
            string type = "";
            if (line.Contains("%PIX"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%PIX");
                type = "PIX";
            }
            else if (line.Contains("%FWSM"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%FWSM");
                type = "FWSM";
            }
            else if (line.Contains("%ASA"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%ASA");
                type = "ASA";
            }
            else if (line.Contains(": %")) flds = LoaderSupport.ExtractStrings(line, ": %");
            else flds = LoaderSupport.ExtractStrings(line, "\t%");
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = type + flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            int i;
            long hitCount;
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            string data = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            current.Message = data;
            string[] flds2 = flds[1].Substring(flds[1].IndexOf(' ') + 1).Split(' ');
            current.ACL = flds2[1];
            current.Action = flds2[2];
            current.Protocol = flds2[3];
            // Each endpoint is split on '/', '(' and ')' with blanks removed.
            // 'inbound/<host>(3098)' gives 'inbound', '<host>' and '3098' once the empty piece
            // after ')' is dropped. A fourth piece, if any, is taken as the user.
            string[] epParts = flds2[4].Split('/', '(', ')');
            epParts = LoaderSupport.RemoveBlanks(epParts);
            current.SourceInterface = epParts[0];
            current.SourceName = epParts[1];
            if (!int.TryParse(epParts[2], out i))
                i = 0;
            current.SourcePort = i;
            if (epParts.Length > 3)
                current.User = epParts[3];
            epParts = flds2[6].Split('/', '(', ')');
            epParts = LoaderSupport.RemoveBlanks(epParts);
            current.DestinationInterface = epParts[0];
            current.DestinationName = epParts[1];
            if (!int.TryParse(epParts[2], out i))
                i = 0;
            current.DestinationPort = i;
            // A user from the destination is kept only when the source gave none.
            if (epParts.Length > 3 && current.User == "")
                current.User = epParts[3];
            if (!long.TryParse(flds2[8], out hitCount))
                hitCount = 0;
            current.HitCount = hitCount;
            return true;
        }

        /// <summary>
        /// Parses session-disconnect lines made of ', '-separated items: 'Group = G', 'Username =
        /// U', 'IP = P', a message with 'Session Type: T', 'Duration: ...', 'Bytes xmt: n', 'Bytes
        /// rcv: n' and 'Reason: R'. Items are read by position, so an extra or missing item shifts
        /// every later field. The peer address falls back to IPAddress.Any, while PeerStr keeps the
        /// raw text.
        /// </summary>
        private bool Parse113019(string line, Cisco113019Schema current)
        {
            string[] flds;
            string type = "";
            if (line.Contains("%PIX"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%PIX");
                type = "PIX";
            }
            else if (line.Contains("%FWSM"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%FWSM");
                type = "FWSM";
            }
            else if (line.Contains("%ASA"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%ASA");
                type = "ASA";
            }
            else
            {
                // Without a vendor word, ': %' is tried first, and tab-'%' only when that does not
                // give two pieces.
                flds = LoaderSupport.ExtractStrings(line, ": %");
                if (flds.Length != 2)
                    flds = LoaderSupport.ExtractStrings(line, "\t%");
            }
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = type + flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            // Group = GROUP, Username = user, IP = 10.76.15.171, Session disconnected. Session Type: AnyConnectClient, Duration: 0h:00m:42s, Bytes xmt: 0, Bytes rcv: 18195, Reason: User Requested
            // splunk cisco syslog sends populated fields ie Username = , BytesSent = ...
            string[] flds2 = flds[1].Substring(flds[1].IndexOf(' ') + 1).Split(new[] {", "}, StringSplitOptions.None);
            current.Group = flds2[0].Split(new[] {" = "}, StringSplitOptions.None)[1];
            current.User = flds2[1].Split(new[] {" = "}, StringSplitOptions.None)[1];
            IPAddress sip;
            string ip = flds2[2].Split(new[] {" = "}, StringSplitOptions.None)[1];
            if (!IPAddress.TryParse(ip, out sip))
                sip = IPAddress.Any; // Invalid host IP
            current.Peer = sip;
            current.PeerStr = ip;
            // 'Session disconnected. Session Type: T' gives Message 'Session disconnected.' and
            // SessionType 'T'. With no 'Session Type: ' the whole item is the message; more than
            // one occurrence empties both fields.
            string[] flds3 = flds2[3].Split(new[] {"Session Type: "}, StringSplitOptions.None);
            if (flds3.Length == 2)
            {
                current.Message = flds3[0].Trim();
                current.SessionType = flds3[1].Trim();
            }
            else if (flds3.Length == 1)
            {
                current.Message = flds3[0].Trim();
                current.SessionType = "";
            }
            else
            {
                current.Message = "";
                current.SessionType = "";
            }
            // ugly arse hack splunk transposition messes up the default date format
            type = flds2[4];
            if (type.Contains("d "))
                type = type.Replace("d ", ".");
            TimeSpan ts;
            StringBuilder sb = new StringBuilder(type.Substring(type.IndexOf(": ", StringComparison.Ordinal) + 1));
            // The loop runs from the end, so each removal does not shift the characters still to
            // be checked.
            for (int i = sb.Length - 1; i > -1; i--)
            {
                if (!char.IsDigit(sb[i]) && sb[i] != ':' && sb[i] != '.')
                {
                    sb.Remove(i, 1);
                }
            }
            if (!TimeSpan.TryParse(sb.ToString(), out ts))
                return Issues.AddIssue("Duration", sb.ToString(), line);
            current.Duration = ts;
            long i64;
            // Byte counts are read from after ': '. long.TryParse accepts the leading space, and
            // unreadable counts become 0.
            type = flds2[5].Substring(flds2[5].IndexOf(": ", StringComparison.Ordinal) + 1);
            if (!long.TryParse(type, out i64))
                i64 = 0L;
            current.BytesSent = i64;
            type = flds2[6].Substring(flds2[6].IndexOf(": ", StringComparison.Ordinal) + 1);
            if (!long.TryParse(type, out i64))
                i64 = 0L;
            current.BytesReceived = i64;
            // Reason is the text after 'Reason:', trimmed; for example 'User Requested'.
            current.Reason = flds2[7].Substring(flds2[7].IndexOf(": ", StringComparison.Ordinal) + 1).Trim();
            return true;
        }

        /// <summary>
        /// Parses items separated by ', ' or a double space, in the order group, user, IP, message,
        /// reason and two proxy items. When only six items are present, the user item is treated as
        /// missing and a placeholder is inserted at index 1, shifting the rest into place. Unlike
        /// Parse113019, the peer must parse as an IP address or an issue is recorded.
        /// </summary>
        private bool Parse713050(string line, Cisco713050Schema current)
        {
            string[] flds;
            string type = "";
            if (line.Contains("%PIX"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%PIX");
                type = "PIX";
            }
            else if (line.Contains("%FWSM"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%FWSM");
                type = "FWSM";
            }
            else if (line.Contains("%ASA"))
            {
                flds = LoaderSupport.ExtractStrings(line, "%ASA");
                type = "ASA";
            }
            else flds = LoaderSupport.ExtractStrings(line, ": %");
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = type + flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            // Group = GROUP, Username = user, IP = 10.76.15.171, IKE_DECODE PEERS  Receiving ISAKMP/IKE PEERS message from 203.0.113.20, dst 10.128.240.36, 
            // authentication mechanisms =;  Next Payload = ;  (Initiator Flag = 0, Reserved = 0, Auth Mechanism = PRESHARED);  Next Payload =  
            // UNKNOWN;  (AttributeType= UNKNOWN;); 
            string[] flds2 = flds[1].Substring(flds[1].IndexOf(' ') + 1).Split(new[] {", ", "  "}, StringSplitOptions.None);
            // The placeholder ' =  ' splits on ' = ' into an empty part and a single space, so
            // User becomes one space.
            if (flds2.Length == 6)
                flds2 = LoaderSupport.InsertAField(flds2, 1, " =  ");
            current.Group = flds2[0].Split(new[] {" = "}, StringSplitOptions.None)[1];
            current.User = flds2[1].Split(new[] {" = "}, StringSplitOptions.None)[1];
            IPAddress sip;
            string ip = flds2[2].Split(new[] {" = "}, StringSplitOptions.None)[1];
            if (!IPAddress.TryParse(ip, out sip))
                return Issues.AddIssue("IP", ip, line);
            current.Peer = sip;
            current.Message = flds2[3];
            // Reason is the text after the first ': ' in the fifth item, trimmed.
            current.Reason = flds2[4].Substring(flds2[4].IndexOf(": ", StringComparison.Ordinal) + 1).Trim();
            // A proxy item is read only when it has exactly three words. A piece like 'Remote
            // Proxy N/A', or any other word count, leaves IPHelper.Blank. A third word that is
            // neither 'N/A' nor an address is an issue.
            string[] flds3 = flds2[5].Split(' ');
            if (flds3.Length == 3 && flds3[2] != "N/A")
            {
                if (!IPAddress.TryParse(flds3[2], out sip))
                    return Issues.AddIssue("Remote Proxy", flds3[2], line);
                current.RemoteProxy = sip;
            }
            else current.RemoteProxy = IPHelper.Blank;
            flds3 = flds2[6].Split(' ');
            if (flds3.Length == 3 && flds3[2] != "N/A")
            {
                if (!IPAddress.TryParse(flds3[2], out sip))
                    return Issues.AddIssue("Local Proxy", flds3[2], line);
                current.LocalProxy = sip;
            }
            else current.LocalProxy = IPHelper.Blank;

            return true;
        }

        /// <summary>
        /// Parses IDS signature lines such as 'IDS:2153 ICMP echo reply from &lt;src&gt; to
        /// &lt;dst&gt;'. The signature number is the text between the message's first and second
        /// colons, and NetProto is fixed to 'ICMP'. The source is the word after ' from '. The
        /// destination is all remaining text after ' to ', which must parse as one IP address.
        /// </summary>
        private bool ParseICMPEchoSig(string line, CiscoICMPEchoSigSchema current)
        {
            // Cisco PIX or ASA exploit message
            // Nov  5 12:32:31 10.0.0.2 2005 Nov 5 12:32:31: %PIX-4-400011: IDS:2153 ICMP echo reply from 203.0.113.21 to 203.0.113.22 on interface outside
            // %PIX-1-400030: IDS:2160 TCP SYN FIN from 10.70.253.101 to 203.0.113.23 on interface dmz
            line = line.Trim();
            string[] flds = line.Split(new char[] {'%'}, 2);
            if (flds.Length != 2)
            {
                return AddIssue();
            }
            current.User = "";
            current.DateTime = GetDate(flds[0]);
            current.Event = flds[1].Substring(0, flds[1].IndexOf(' ')).Trim(':');
            current.EventSource = ParseEventSource(line);
            string[] parts = current.Event.Split('-');
            current.Facility = parts[0];
            current.Severity = parts[1];
            current.Mnemonic = parts[2];
            current.Message = flds[1].Substring(flds[1].IndexOf(' ') + 1);
            string data = current.Message;
            long i;
            int ipStart = data.IndexOf(':') + 1;
            string ip = data.Substring(ipStart, data.IndexOf(':', ipStart) - ipStart);
            if (!long.TryParse(ip, out i))
                return Issues.AddIssue("Sig", ip, line);
            current.Sig = i;
            current.NetProto = "ICMP";
            ipStart = data.IndexOf(" from ", ipStart, StringComparison.Ordinal) + 6;
            ip = data.Substring(ipStart, data.IndexOf(' ', ipStart) - ipStart).Trim();
            IPAddress sip;
            if (!IPAddress.TryParse(ip, out sip))
                return Issues.AddIssue("Source IP", ip, line);
            current.SourceIP = sip;
            ipStart = data.IndexOf(" to ", ipStart, StringComparison.Ordinal) + 4;
            ip = data.Substring(ipStart).Trim();
            if (!IPAddress.TryParse(ip, out sip))
                return Issues.AddIssue("Destination IP", ip, line);
            current.DestIP = sip;
            return true;
        }

        /// <summary>
        /// Parses key/value lines by rewriting them into a uniform 'Key: value, Key: value' shape,
        /// dating the header, and letting the base class's Extract split the pairs for Field and
        /// Contains. The rewrites add an SFIMS key where the header lacked one, quote the UserAgent
        /// value, and label the trailing '{protocol} src -&gt; dst' part as LastField. Many values
        /// exist under two key spellings, and the spaced one wins when present. Missing numbers
        /// become 0 and missing addresses IPHelper.Blank.
        /// </summary>
        private bool ParseFirepower(string line, CiscoASAFPSchema current)
        {
            if (line.Length == 0)
                return false;
            if (!line.Contains("SFIMS:") && !line.Contains("SyslogFromSourceFire") &&
                !line.Contains(", OriginalClientIP: ") && !line.Contains("%NGIPS"))
                return false;
            // Lines ending in '...' are treated as truncated. The notice is added only once until
            // the next Open, and parsing continues with defaults for the missing keys.
            if (line.EndsWith("...", StringComparison.Ordinal) && !reported)
            {
                reported = true;
                Issues.AddInfo("Truncated log lines detected. Defaults will be used for missing fields.", OriginalLogLine);
            }
            // Both header words are reduced to ' SFIMS:', so later steps only look for one form.
            if (line.Contains(" SyslogFromSourceFire:"))
                line = line.Replace(" SyslogFromSourceFire:", " SFIMS:");

            bool simpleFormat = false;
            // Lines with neither ' SFIMS:' nor '%NGIPS' are accepted only in the short form
            // containing ',Protocol:'. That key gets ' SFIMS:-, ' put in front, giving an SFIMS
            // key with value '-' and a separate Protocol pair.
            if (!line.Contains(" SFIMS:") && !line.Contains("%NGIPS"))
            {
                if (!line.Contains(",Protocol:"))
                    return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
                simpleFormat = true;
                line = line.Replace(",Protocol:", " SFIMS:-, Protocol:");
            }
            // An OriginalClientIP of '::' carries no address, so the whole pair is removed.
            if (line.Contains(" OriginalClientIP: ::,"))
                line = line.Replace(" OriginalClientIP: ::,", "");
            // The UserAgent value is wrapped in double quotes up to ', Client:'. Extract is given
            // '"' as its quote character, so commas inside the agent string are not taken as pair
            // separators.
            if (line.Contains(" UserAgent:"))
            {
                line = line.Replace(" UserAgent:", " UserAgent:\"");
                line = line.Replace(", Client:", "\", Client:");
            }
            // 'Connection Type:' is made a pair of its own. The trailing block after the last ',
            // {' is labelled 'LastField:' so it becomes a value too.
            if (line.Contains("Connection Type:"))
            {
                line = line.Replace("Connection Type:", ", Connection Type:");
                if (line.Contains(", {"))
                    line = line.Insert(line.LastIndexOf(", {", StringComparison.Ordinal) + 2, "LastField:");
            }
            // A header immediately followed by 'Protocol:' gets an SFIMS value of '-', so
            // 'Protocol' stays a separate key.
            if (line.Contains("SFIMS: Protocol:") || line.Contains("SFIMS:Protocol:"))
                line = line.Replace("SFIMS: Protocol:", "SFIMS:-, Protocol:");
            // After the last ']', a '{protocol} src -> dst' tail becomes ', LastField: {protocol}
            // src -> dst'.
            if (line.Contains("] {"))
                line = line.Insert(line.LastIndexOf("] {", StringComparison.Ordinal) + 1, ", LastField:");
            string data = line;
            // The year defaults to the clock's year; a tab-separated line can replace it with the
            // year of its first tab field.
            string defaultYear = DateTime.Now.Year.ToString();
            DateTime dt;
            string flds = "";
            string server = "";
            string header = "";
            string s = "";
            long port;
            int sport;
            TimeSpan timeSpan;
            IPAddress sip;
            List<string> syncList;
            if (simpleFormat)
            {
                // In the short form, the text before the first comma is the date, and the server
                // name is the last comma-separated field before ' SFIMS'.
                flds = line.Substring(0, line.IndexOf(','));
                if (!LoaderSupport.TryDateTime(flds, out dt))
                    return Issues.AddIssue("DateTime", flds, OriginalLogLine);
                header = data.Substring(0, data.IndexOf(" SFIMS", StringComparison.Ordinal));
                server = header.Substring(header.LastIndexOf(',') + 1).Trim();
            }
            else
            {
                // Ugly arse hack to insert year before 
                if (line.Contains("\t"))
                {
                    // With tabs, only the last tab field is parsed further. The first tab field
                    // must be a date, and its year replaces the default.
                    string[] tfs = line.Split(new[] {"\t"}, StringSplitOptions.RemoveEmptyEntries);
                    data = tfs[tfs.Length - 1];
                    if (!DateTime.TryParse(tfs[0], out dt))
                        return Issues.AddIssue("DateTime", tfs[0], OriginalLogLine);
                    defaultYear = dt.Year.ToString();
                }
                //Oct 18 2011 01:13:19 %NGIPS-6-430003 2011-10-18T01:13:19Z Web-Application-Detected OriginalClientIP: ::, 
                if (line.Contains("%NGIPS"))
                {
                    // For '%NGIPS' lines, the first word must be an ISO 8601 time and the second
                    // word is the server. The event code is read from '%NGIPS' onward; Event keeps
                    // the leading '%', while Facility drops it.
                    flds = data.Substring(0, data.IndexOf(' '));
                    if (!LoaderSupport.TryISO8601DateTime(flds, out dt))
                        return Issues.AddIssue("DateTime", flds, OriginalLogLine);
                    s = data.Substring(data.IndexOf(' ')).Trim();
                    server = s.Substring(0, s.IndexOf(' ')).Trim();
                    int nIndex = data.IndexOf("%NGIPS", StringComparison.Ordinal);
                    data = data.Substring(nIndex);
                    current.Event = data.Substring(0, data.IndexOf(' ')).Trim(':');
                    string[] parts2 = current.Event.Split('-');
                    current.Facility = parts2[0].Trim('%');
                    current.Severity = parts2[1];
                    current.Mnemonic = parts2[2];
                }
                else
                {
                    // Otherwise the header before ' SFIMS' ends with the server name after its
                    // last space. The words before it, month, day and time, are rebuilt as
                    // 'd/MMM/<year> HH:mm:ss' for the 'dd/MMM/yyyy HH:mm:ss' pattern.
                    header = data.Substring(0, data.IndexOf(" SFIMS", StringComparison.Ordinal));
                    server = "";
                    int i;
                    if (header.Contains(" "))
                    {
                        server = header.Substring(header.LastIndexOf(' ')).Trim();
                        string[] fs = LoaderSupport.RemoveBlanks(header.Substring(0, header.LastIndexOf(' ')).Split(' '));
                        flds = fs[1] + "/" + fs[0] + "/" + defaultYear + " " + fs[2];
                        if (!LoaderSupport.TryDateTime(flds, "dd/MMM/yyyy HH:mm:ss", out dt))
                            return Issues.AddIssue("DateTime", flds, OriginalLogLine);
                    }
                    else
                    {
                        // A header without spaces is read as a Unix time: the text after its last
                        // '<', with the angle brackets trimmed.
                        header = header.Substring(header.LastIndexOf('<')).Trim('<', '>');
                        if (!LoaderSupport.TryParseUnixTime(header, 10000, out dt))
                            return Issues.AddIssue("DateTime", header, OriginalLogLine);
                    }
                    // Pairs are extracted from 'SFIMS:' onward, and the event code fields stay
                    // empty for this form.
                    i = data.IndexOf("SFIMS:", StringComparison.Ordinal);
                    if (i == -1)
                        return false;
                    data = data.Substring(i);
                    current.Event = "";
                    current.Facility = "";
                    current.Severity = "";
                    current.Mnemonic = "";
                }
            }
            // Extract fills the key/value table that Field and Contains read below, splitting
            // pairs on ', ' and keys from values on ':'.
            Extract(data, ", ", ":", '\0', '"', false, false);

            // Duration and Identity are never taken from these lines and get fixed empty values.
            current.Duration = TimeSpan.Zero;
            current.Identity = "";
            current.DateTime = dt;
            current.Client = Field("Client");
            current.Context = Field("Context");
            current.De = Field("DE");
            current.DNSResponseType = Field("DNSResponseType");
            current.NapPolicy = Field("NAPPolicy");
            current.Policy = Field("Policy");
            current.PrefilterPolicy = Field("Prefilter Policy");
            current.Server = server;
            current.SFIMS = Field("SFIMS");
            current.Site = WebAddress.Parse(Field("URL"));
            current.SSLRuleName = Field("SSL Rule Name");
            current.SSLFlowStatus = Field("SSL Flow Status");
            current.SSLCipherSuite = Field("SSL Cipher Suite");
            current.SSLCertificate = Field("SSL Certificate");
            current.SSLSubjectCN = Field("SSL Subject CN");
            current.SSLSubjectCountry = Field("SSL Subject Country");
            current.SSLSubjectOU = Field("SSL Subject OU");
            current.SSLSubjectOrg = Field("SSL Subject Org");
            current.SSLIssuerCn = Field("SSL Issuer CN");
            current.SSLIssuerCountry = Field("SSL Issuer Country");
            current.SSLIssuerOU = Field("SSL Issuer OU");
            current.SSLIssuerOrg = Field("SSL Issuer Org");
            current.SSLVersion = Field("SSL Version");
            current.SSLServerCertStatus = Field("SSL Server Certificate Status");
            current.SSLActualAction = Field("SSL Actual Action");
            current.SSLExpectedAction = Field("SSL Expected Action");
            current.SSLServerName = Field("SSL Server Name");
            current.SSLSessionID = Field("SSL Session ID");
            current.SSLTicketID = Field("SSL Ticket Id");
            current.NetBIOSDomain = Field("NetBIOS Domain");
            current.SecurityIntelMatchIP = Field("Security Intelligence Matching IP");
            current.Sinkhole = Field("Sinkhole");
            current.UserAgent = Field("UserAgent");
            current.ReferencedHost = Field("ReferencedHost");
            current.IcmpCode = Field("ICMPCode");
            current.IcmpType = Field("ICMPType");
            current.Message = Field("Message");
            current.Classification = Field("Classification");
            current.ACPolicy = Field("ACPolicy");
            current.DNSQuery = Field("DNSQuery");
            current.DNSRecordType = Field("DNSRecordType");
            
            // Each of these pairs reads the compact key first and then overrides it with the
            // spaced spelling when present. 'Application Protocol: HTTP' therefore wins over
            // 'ApplicationProtocol: HTTP'.
            flds = Field("ConnectType");
            if (Contains("Connection Type"))
                flds = Field("Connection Type");
            current.ConnectionType = flds;

            flds = Field("ApplicationProtocol");
            if (Contains("Application Protocol"))
                flds = Field("Application Protocol");
            current.Protocol = flds;

            flds = Field("WebApplication");
            if (Contains("Web App"))
                flds = Field("Web App");
            current.WebApp = flds;

            flds = Field("UserName");
            if (Contains("User"))
                flds = Field("User");
            current.User = flds;

            flds = Field("ClientVersion");
            if (Contains("Client Version"))
                flds = Field("Client Version");
            current.ClientVersion = flds;

            flds = Field("URLReputation");
            if (Contains("URL Reputation"))
                flds = Field("URL Reputation");
            current.URLReputation = flds;

            flds = Field("AccessControlRuleName");
            if (Contains("Access Control Rule Name"))
                flds = Field("Access Control Rule Name");
            current.Rule = flds;

            flds = Field("AccessControlRuleAction");
            if (Contains("Access Control Rule Action"))
                flds = Field("Access Control Rule Action");
            current.RuleAction = flds;

            flds = Field("AccessControlRuleReason");
            if (Contains("Access Control Rule Reasons"))
                flds = Field("Access Control Rule Reasons");
            current.RuleReason = flds;

            flds = Field("TCPFlags");
            if (Contains("TCP Flags"))
                flds = Field("TCP Flags");
            current.TCPFlags = flds;

            flds = Field("IngressInterface");
            if (Contains("Interface Ingress"))
                flds = Field("Interface Ingress");
            // A trailing comma left over from the rewrites is trimmed from interface and zone
            // names.
            current.InterfaceIngress = flds.Trim(',');

            flds = Field("EgressInterface");
            if (Contains("Interface Egress"))
                flds = Field("Interface Egress");
            current.InterfaceEgress = flds.Trim(',');

            flds = Field("IngressZone");
            if (Contains("Security Zone Ingress"))
                flds = Field("Security Zone Ingress");
            current.SecurityZoneIngress = flds.Trim(',');

            flds = Field("EgressZone");
            if (Contains("Security Zone Egress"))
                flds = Field("Security Zone Egress");
            current.SecurityZoneEgress = flds.Trim(',');

            flds = Field("InitiatorPackets");
            if (Contains("Initiator Packets"))
                flds = Field("Initiator Packets");
            if (!long.TryParse(flds, out port))
                port = 0L;
            current.InitiatorPackets = port;

            flds = Field("ResponderPackets");
            if (Contains("Responder Packets"))
                flds = Field("Responder Packets");
            if (!long.TryParse(flds, out port))
                port = 0L;
            current.ResponderPackets = port;

            flds = Field("InitiatorBytes");
            if (Contains("Initiator Bytes"))
                flds = Field("Initiator Bytes");
            if (!long.TryParse(flds, out port))
                port = 0L;
            current.InitiatorBytes = port;

            flds = Field("ResponderBytes");
            if (Contains("Responder Bytes"))
                flds = Field("Responder Bytes");
            if (!long.TryParse(flds, out port))
                port = 0L;
            current.ResponderBytes = port;

            // Size is the sum of initiator and responder bytes, so 1200 and 800 give 2000.
            current.Size = current.InitiatorBytes + current.ResponderBytes;
            if (!long.TryParse(Field("Number of File Events"), out port))
                port = 0L;
            current.NoFileEvents = port;
            if (!long.TryParse(Field("Number of IPS Events"), out port))
                port = 0L;
            current.NoIPSEvents = port;
            if (!DateTime.TryParse(Field("SSL Valid Start Date"), out dt))
                dt = DateTime.MinValue;
            current.SSLValidStartDate = dt;
            if (!DateTime.TryParse(Field("SSL Valid End Date"), out dt))
                dt = DateTime.MinValue;
            current.SSLValidEndDate = dt;
            if (!long.TryParse(Field("HTTPResponse"), out port))
                port = 0L;
            current.StatusCode = port;
            if (!long.TryParse(Field("FileCount"), out port))
                port = 0L;
            current.FileCount = port;
            if (!long.TryParse(Field("IPSCount"), out port))
                port = 0L;
            current.IPSCount = port;
            if (!long.TryParse(Field("GID"), out port))
                port = 0L;
            current.GID = port;
            if (!long.TryParse(Field("SID"), out port))
                port = 0L;
            current.SID = port;
            if (!long.TryParse(Field("Revision"), out port))
                port = 0L;
            current.Revision = port;
            // int.TryParse sets sport to 0 on failure, so an unreadable Priority ends as 0.
            sport = 0;
            if (!int.TryParse(Field("Priority"), out sport))
                port = 0L;
            current.Priority = sport;
            timeSpan = TimeSpan.Zero;
            // DNS_TTL is a count of seconds: '300' becomes a 5-minute TimeSpan, and a missing key
            // gives zero.
            if (Contains("DNS_TTL"))
            {
                if (!long.TryParse(Field("DNS_TTL"), out port))
                    port = 0L;
                timeSpan = new TimeSpan(port*TimeSpan.TicksPerSecond);
            }
            current.DNS_TTL = timeSpan;
            sip = IPHelper.Blank;
            // TryParse writes null on failure, hence the reset. A missing key also gives
            // IPHelper.Blank.
            if (Contains("OriginalClientIP") && !IPAddress.TryParse(Field("OriginalClientIP"), out sip))
                sip = IPHelper.Blank;
            current.OriginalClientIP = sip;
            current.Referrer = WebAddress.None;
            if (Contains("HTTPReferer"))
                current.Referrer = WebAddress.Parse(Field("HTTPReferer"));
            // Both endpoints start as IPHelper.Blank with port 0 and are replaced only when an
            // address is found.
            current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
            current.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
            // The labelled tail looks like '{TCP} A:1234 (X) -> B:80 (Y)'. The protocol is the
            // first word without braces, and a parenthesised country may follow each address. An
            // endpoint with no port, or with a bare trailing ':', gets port 0.
            if (Contains("LastField"))
            {
                flds = Field("LastField");
                if (!flds.Contains("->"))
                {
                    // A tail without an arrow gets '-> ' appended, or '> ' when it already ends in
                    // '-'. One ending in '->' gets a space. Either way the split gives a right
                    // side, possibly empty.
                    if (flds.EndsWith("-", StringComparison.Ordinal))
                        flds += "> ";
                    else flds += "-> ";
                }
                if (flds.EndsWith("->", StringComparison.Ordinal))
                    flds += " ";
                string[] fs = LoaderSupport.SplitOnFirst(flds, "->");
                if (fs.Length != 2)
                    return Issues.AddIssue("LastField", Field("LastField"), OriginalLogLine);
                string left = fs[0].Trim();
                // '{TCP} A:1234' gives NetProto 'TCP' and leaves 'A:1234' for the endpoint.
                current.NetProto = left.Substring(0, left.IndexOf(' ')).Trim('{', '}');
                left = left.Substring(left.IndexOf(' ')).Trim();
                if (left.Contains("("))
                {
                    current.SourceCountry = left.Substring(left.IndexOf('(')).Trim('(', ')');
                    left = left.Substring(0, left.IndexOf(' '));
                }
                if (left.EndsWith(":", StringComparison.Ordinal))
                    left += "0";
                if (!left.Contains(":"))
                    left += ":0";
                IPEndPoint ep;
                if (!LoaderSupport.TryParseIPEndPoint(left, out ep))
                    return Issues.AddIssue("SourceIPPORT", left, OriginalLogLine);
                current.SourceIPPort = ep;
                string right = fs[1].Trim();
                if (right.Contains("("))
                {
                    current.DestCountry = right.Substring(right.IndexOf('(')).Trim('(', ')');
                    right = right.Substring(0, right.IndexOf(' ')).Trim();
                }
                if (right.EndsWith(":", StringComparison.Ordinal))
                    right += "0";
                // An empty right side leaves the destination at its default.
                if (right != "")
                {
                    if (!right.Contains(":"))
                        right += ":0";
                    IPEndPoint ep2;
                    if (!LoaderSupport.TryParseIPEndPoint(right, out ep2))
                        return Issues.AddIssue("DestinationIPPORT", right, OriginalLogLine);
                    current.DestinationIPPort = ep2;
                }
            }
            else
            {
                // Without a LastField, the endpoints come from the SrcIP/SrcPort and DstIP/DstPort
                // keys. A missing key keeps the default, but a present value that does not parse
                // is an issue.
                current.SourceCountry = "";
                current.DestCountry = "";
                current.NetProto = Field("Protocol");
                sip = IPHelper.Blank;
                if (Contains("SrcIP") && !IPAddress.TryParse(Field("SrcIP"), out sip))
                    return Issues.AddIssue("SrcIP", Field("SrcIP"), line);
                sport = 0;
                if (Contains("SrcPort") && !int.TryParse(Field("SrcPort"), out sport))
                    return Issues.AddIssue("SrcPort", Field("SrcPort"), line);
                current.SourceIPPort = new IPEndPoint(sip, sport);
                sip = IPHelper.Blank;
                if (Contains("DstIP") && !IPAddress.TryParse(Field("DstIP"), out sip))
                    return Issues.AddIssue("DstIP", Field("DstIP"), line);
                sport = 0;
                if (Contains("DstPort") && !int.TryParse(Field("DstPort"), out sport))
                    return Issues.AddIssue("DstPort", Field("DstPort"), line);
                current.DestinationIPPort = new IPEndPoint(sip, sport);
            }
            // Categories from up to four keys are merged, skipping exact duplicates, then sorted.
            // With none present, the result is an empty array.
            syncList = new List<string>();
            if (Contains("URLCategory"))
                syncList.Add(Field("URLCategory"));
            if (Contains("URL Category") && !syncList.Contains(Field("URL Category")))
                syncList.Add(Field("URL Category"));
            if (Contains("SSL URL Category") && !syncList.Contains(Field("SSL URL Category")))
                syncList.Add(Field("SSL URL Category"));
            if (Contains("Security Intelligence Category") && !syncList.Contains(Field("Security Intelligence Category")))
                syncList.Add(Field("Security Intelligence Category"));
            syncList.Sort();
            current.Category = syncList.ToArray();
            return true;
        }
    }
}
