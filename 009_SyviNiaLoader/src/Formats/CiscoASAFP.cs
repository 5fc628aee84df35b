/*
 * Turns FirePOWER syslog lines that contain "SFIMS:" into one reusable CiscoASAFPSchema record,
 * exposed through Current. Open creates a new record and re-arms the once-per-open truncation
 * notice before the base class opens. Detect only looks at the first line of the source. Parse
 * rewrites each line so the base class's key/value Extract can split it, takes the timestamp and
 * server from the text before "SFIMS", then fills the record with Field lookups. Close releases
 * the record after the base class closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Cisco Firewall", "ASA with FirePOWER", "-")]
    [FormatSchema(typeof(CiscoASAFPSchema))]
    [Serializable]
    public class CiscoASAFP : KeyValueFormat
    {
        /// <summary>
        /// Created in Open and nulled in Close; every Parse overwrites this same instance in place
        /// rather than allocating a new record per line.
        /// </summary>
        CiscoASAFPSchema current = null;

        /// <summary>
        ///  used to prevent duplicate errors reported for the same cause
        /// </summary>
        bool reported = false;


        #region Constructor

        public CiscoASAFP()
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Step to the next event in the log file presented as the Current CiscoASAFPSchema object.
        /// </summary>
        public override object Current
        {
            // Returns the shared record, so its contents change on the next successful Parse.
            get { return current; }
        }

        public override bool Open()
        {

            // Open is the only place the record and the truncation flag are reset, so reopening
            // the same instance starts clean and can report truncation again.
            current = new CiscoASAFPSchema();
            reported = false;

            return base.Open();
        }

        public override void Close()
        {
            // The base class is closed before the record is dropped, so Current is still set while
            // base.Close runs.
            base.Close();

            current = null;
        }

        public override bool Detect()
        {
            bool res = false;

            try
            {
                // Only the first line decides the format: true when it contains "SFIMS:".
                using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString)))
                {
                    string line = null;

                    // On an empty stream ReadLine returns null, so Contains throws; the catch
                    // records that as an issue and returns false.
                    line = reader.ReadLine();
                    if (line.Contains("SFIMS:"))
                    {
                        res = true;
                    }
                }
            }
            catch(Exception ex)
            {
                Issues.Add(new Issue(ex));
                res = false;
            }
            return res;
        }
        protected override bool Parse(string line)
        {
            // Returning false here skips blank lines and lines without the marker; nothing is
            // added to Issues for them.
            if (line.Length == 0) return false;

            if (!line.Contains("SFIMS:")) return false;

            // Truncated line detection negates any attempt to format the line for better key value parsing
            if (line.EndsWith("...", StringComparison.Ordinal) && !reported)
            {
                reported = true; // prevent duplicate error appearing
                Issues.AddInfo("Truncated log lines detected. Defaults will be used for missing fields.", OriginalLogLine);
            }

            // unique to this log format. misssing comma for this property causes SplitOnFirst to fail
            if (line.Contains("Connection Type:"))
            {
                // The source omits the ", " before this key, so it would merge into the previous
                // value. For example "...Start Connection Type: End" becomes "...Start, Connection
                // Type: End".
                line = line.Replace("Connection Type:", ", Connection Type:");
                // the only time when there is a { is with a truncated event! Work around the bug
                if (line.Contains(", {"))
                {
                    // Inserting after ", " turns "..., {TCP} a:1 -> b:2" into "...,
                    // LastField:{TCP} a:1 -> b:2", so the brace block gets a key the endpoint code
                    // looks up.
                    line = line.Insert(line.LastIndexOf(", {", StringComparison.Ordinal) + 2, "LastField:");
                }
            }

            // unique to this log format. misssing comma for this property causes SplitOnFirst to fail
            if (line.Contains("SFIMS: Protocol:"))
            {
                // Gives the SFIMS key the value "-" so that Protocol starts its own pair instead
                // of becoming SFIMS's value.
                line = line.Replace("SFIMS: Protocol:", "SFIMS:-, Protocol:");
            }

            // another workaround with truncated lines
            if (line.Contains("] {"))
            {
                // Inserting after the bracket turns "] {" into "], LastField: {", giving the
                // trailing endpoint block a key in this layout too.
                line = line.Insert(line.LastIndexOf("] {", StringComparison.Ordinal) + 1, ", LastField:");
            }

            // syslog protocol initial line...
            string[] syslog;
            string datePart;
            string earliestLine = line;
            // The plain syslog prefix carries no year, so the current year is assumed unless a
            // tab-separated form supplies a full timestamp.
            string currentYear = DateTime.Now.Year.ToString();

            if (line.Contains("\t"))
            {
                // In the tab form the first segment is a parseable date, used only for its year,
                // and the last segment is the message that is actually parsed.
                syslog = line.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                earliestLine = syslog[syslog.Length - 1];
                if (!DateTime.TryParse(syslog[0], out DateTime res))
                {
                    return Issues.AddIssue("DateTime", syslog[0], OriginalLogLine);
                }
                currentYear = res.Year.ToString();
            }

            // Everything before " SFIMS" is the prefix, and its last space-separated word is the
            // server. For "Mar  5 14:02:11 fw01 SFIMS: ...", logPrefix is "Mar  5 14:02:11 fw01"
            // and server is "fw01".
            var logPrefix = earliestLine.Substring(0, earliestLine.IndexOf(" SFIMS", StringComparison.Ordinal));
            string server = logPrefix.Substring(logPrefix.LastIndexOf(' ')).Trim();

            // The remaining words are read as month, day and time, so datePart becomes
            // "5/Mar/<year> 14:02:11". The indexing assumes at least three words remain.
            var vals = LoaderSupport.RemoveBlanks(logPrefix.Substring(0, logPrefix.LastIndexOf(' ')).Split(' '));

            datePart = vals[1] + "/" + vals[0] + "/" + currentYear + " " + vals[2];

            if (!LoaderSupport.TryDateTime(datePart, "dd/MMM/yyyy HH:mm:ss", out DateTime datetime))
            {
                return Issues.AddIssue("DateTime", datePart, OriginalLogLine);
            }

            // The line may lack "SFIMS:" here, because the tab branch replaced it with its last
            // segment.
            int pos = earliestLine.IndexOf("SFIMS:", StringComparison.Ordinal);
            if (pos == -1)
            {
                return (false);
            }

            // Cutting at "SFIMS:" keeps the date and server out of the first key.
            earliestLine = earliestLine.Substring(pos);


            // Pairs are separated by ", ", each key is split from its value at ":", and '"' is
            // passed as the quote character. Field and Contains below read the pairs found here.
            Extract(earliestLine, ", ", ":", '\0', '"');
            // assign all values to the current record
            current.Client = Field("Client");
            current.ClientVersion = Field("Client Version");
            current.Context = Field("Context");
            
            current.DateTime = datetime;
            
            current.De = Field("DE");
            current.DNSResponseType = Field("DNSResponseType");
            current.NapPolicy = Field("NAPPolicy");
            current.Policy = Field("Policy");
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
            current.SSLURLCategory = Field("SSL URL Category");
            current.SSLSessionID = Field("SSL Session ID");
            current.SSLTicketID = Field("SSL Ticket Id");
            current.NetBIOSDomain = Field("NetBIOS Domain");
            current.RuleReason = Field("Access Control Rule Reasons");
            current.SecurityIntelMatchIP = Field("Security Intelligence Matching IP");
            current.SecurityIntelCategory = Field("Security Intelligence Category");
            current.Sinkhole = Field("Sinkhole");

            // Each pair of lookups reads the compact key first and overwrites it with the spaced
            // key when that key is present, so the spaced spelling wins if a line carries both.
            string temp = Field("ConnectType");
            if (Contains("Connection Type")) temp = Field("Connection Type");
            current.ConnectionType = temp;

            temp = Field("ApplicationProtocol");
            if (Contains("Application Protocol")) temp = Field("Application Protocol");
            current.Protocol = temp;

            temp = Field("WebApplication");
            if (Contains("Web App")) temp = Field("Web App");
            current.WebApp = temp;

            temp = Field("UserName");
            if (Contains("User")) temp = Field("User");
            current.User = temp;

            temp = Field("URLCategory");
            if (Contains("URL Category")) temp = Field("URL Category");
            current.URLCategory = temp;

            temp = Field("URLReputation");
            if (Contains("URL Reputation")) temp = Field("URL Reputation");
            current.URLReputation = temp;

            temp = Field("AccessControlRuleName");
            if (Contains("Access Control Rule Name")) temp = Field("Access Control Rule Name");
            current.Rule = temp;

            temp = Field("AccessControlRuleAction");
            if (Contains("Access Control Rule Action")) temp = Field("Access Control Rule Action");
            current.RuleAction = temp;

            temp = Field("TCPFlags");
            if (Contains("TCP Flags")) temp = Field("TCP Flags");
            current.TCPFlags = temp;

            temp = Field("IngressInterface");
            if (Contains("Interface Ingress")) temp = Field("Interface Ingress");
            current.InterfaceIngress = temp;

            temp = Field("EgressInterface");
            if (Contains("Interface Egress")) temp = Field("Interface Egress");
            current.InterfaceEgress = temp;

            temp = Field("IngressZone");
            if (Contains("Security Zone Ingress")) temp = Field("Security Zone Ingress");
            current.SecurityZoneIngress = temp;

            temp = Field("EgressZone");
            if (Contains("Security Zone Egress")) temp = Field("Security Zone Egress");
            current.SecurityZoneEgress = temp;


            temp = Field("InitiatorPackets");
            if (Contains("Initiator Packets")) temp = Field("Initiator Packets");
            // Missing or non-numeric counts become 0 rather than failing the line. The same
            // fallback applies to every count below.
            if (!Int64.TryParse(temp, out Int64 bytecount)) bytecount = 0;
            current.InitiatorPackets = bytecount;

            temp = Field("ResponderPackets");
            if (Contains("Responder Packets")) temp = Field("Responder Packets");
            if (!Int64.TryParse(temp, out bytecount)) bytecount = 0;
            current.ResponderPackets = bytecount;

            temp = Field("InitiatorBytes");
            if (Contains("Initiator Bytes")) temp = Field("Initiator Bytes");
            if (!Int64.TryParse(temp, out bytecount)) bytecount = 0;
            current.InitiatorBytes = bytecount;

            temp = Field("ResponderBytes");
            if (Contains("Responder Bytes")) temp = Field("Responder Bytes");
            if (!Int64.TryParse(temp, out bytecount)) bytecount = 0;
            current.ResponderBytes = bytecount;
            // Size is the sum of both byte directions. With 1200 initiator and 800 responder bytes
            // it is 2000.
            current.Size = current.InitiatorBytes + current.ResponderBytes;

            if (!Int64.TryParse(Field("Number of File Events"), out bytecount)) bytecount = 0;
            current.NoFileEvents = bytecount;

            if (!Int64.TryParse(Field("Number of IPS Events"), out bytecount)) bytecount = 0;
            current.NoIPSEvents = bytecount;

            // Missing or unparsable certificate dates become DateTime.MinValue. The datetime
            // variable is reused here after the event time has already been stored.
            if (!DateTime.TryParse(Field("SSL Valid Start Date"), out datetime)) datetime = DateTime.MinValue;
            current.SSLValidStartDate = datetime;

            if (!DateTime.TryParse(Field("SSL Valid End Date"), out datetime)) datetime = DateTime.MinValue;
            current.SSLValidEndDate = datetime;

            // get Source and Destionation IP:Ports
            if (Contains("LastField"))
            {

                // The endpoint block is expected to split into three parts, with the source first
                // and the destination third. For "{TCP} a:1 (x) -> b:2", parts[0] is "{TCP} a:1
                // (x)".
                var parts = LoaderSupport.SplitOnFirst(Field("LastField"), "->");

                if (parts.Length != 3)
                {
                    return Issues.AddIssue("LastField", Field("LastField"), OriginalLogLine);
                }

                string source = parts[0].Trim();
                // The first word, with its braces trimmed, is the protocol: "TCP" in the example.
                current.NetProto = source.Substring(0, source.IndexOf(' ')).Trim(new char[] { '{', '}' });

                source = source.Substring(source.IndexOf(' ')).Trim();

                if (source.Contains("("))
                {
                    // A parenthesised country follows the endpoint. "a:1 (x)" gives SourceCountry
                    // "x", and the endpoint is cut at the first space, leaving "a:1".
                    current.SourceCountry = source.Substring(source.IndexOf('(')).Trim(new char[] { '(', ')' });
                    source = source.Substring(0, source.IndexOf(' '));
                }

                // A bad endpoint rejects the whole line, even though the record already holds this
                // line's earlier fields.
                if (!LoaderSupport.TryParseIPEndPoint(source, out IPEndPoint ipep))
                {
                    return Issues.AddIssue("SourceIPPORT", source, OriginalLogLine);
                }

                current.SourceIPPort = ipep;

                string dest = parts[2].Trim();

                pos = dest.IndexOf('(');

                if (pos > -1)
                {
                    current.DestCountry = dest.Substring(pos).Trim(new char[] { '(', ')' });
                    // The destination is cut the same way: text from '(' becomes the country, and
                    // text before the first space becomes the endpoint.
                    dest = dest.Substring(0, dest.IndexOf(' ')).Trim();
                }

                if (!LoaderSupport.TryParseIPEndPoint(dest, out ipep))
                {
                    return Issues.AddIssue("DestinationIPPORT", dest, OriginalLogLine);
                }

                current.DestinationIPPort = ipep;
            }
            else
            {
                // Without an endpoint block, the addresses and ports come from separate
                // SrcIP/DstIP/SrcPort/DstPort pairs. Endpoints and countries are reset first so
                // values from the previous line do not carry over.
                current.SourceIPPort = IPHelper.BlankEndPoint;
                current.DestinationIPPort = IPHelper.BlankEndPoint;
                current.SourceCountry = "";
                current.DestCountry = "";

                current.NetProto = Field("Protocol");

                IPAddress src = IPHelper.Blank;
                if (Contains("SrcIP"))
                {
                    if (!IPAddress.TryParse(Field("SrcIP"), out src))
                    {
                        return Issues.AddIssue("SrcIP", Field("SrcIP"), line);
                    }
                    // Only the address is set here; the port is filled below, and each piece that
                    // is absent keeps its blank value.
                    current.SourceIPPort.Address = src;
                }

                if (Contains("DstIP"))
                {
                    if (!IPAddress.TryParse(Field("DstIP"), out src))
                    {
                        return Issues.AddIssue("DstIP", Field("DstIP"), line);
                    }
                    current.DestinationIPPort.Address = src;
                }

                int port = 0;
                if (Contains("SrcPort"))
                {
                    // A port that is present but not an integer rejects the line; an absent port
                    // does not.
                    if (!int.TryParse(Field("SrcPort"), out port))
                    {
                        return Issues.AddIssue("SrcPort", Field("SrcPort"), line);
                    }
                    current.SourceIPPort.Port = port;
                }

                if (Contains("DstPort"))
                {
                    if (!int.TryParse(Field("DstPort"), out port))
                    {
                        return Issues.AddIssue("DstPort", Field("DstPort"), line);
                    }
                    current.DestinationIPPort.Port = port;
                }
            }

            // True means Current now describes this line.
            return true;
        }

        #endregion
    }

}
