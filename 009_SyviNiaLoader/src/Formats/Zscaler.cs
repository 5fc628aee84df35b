/*
 * Turns Zscaler log lines of four layouts into either a firewall or a web record; both records are
 * allocated in Open and reused for every line. Parse picks the layout by marker text: a firewall
 * key/value line, a web key/value line, or a tab-separated Splunk-style web line. Failing those, a
 * 31-field comma line is treated as firewall, and anything else is reported as an unsupported
 * line. Each parser reads values through the KeyValueFormat helpers or by CSV position, fills the
 * matching record and points current at it, so Current exposes whichever record the last
 * successful line filled. The parsers stop at the first required value that fails to parse and
 * report it through Issues.
 */
using System;
using System.Linq;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Zscaler", "Zscaler", "-")]
    [FormatSchema(typeof(Schemas.ZscalerFirewallSchema))]
    [FormatSchema(typeof(Schemas.ZscalerWebSchema))]
    [Serializable()]
    public class Zscaler : KeyValueFormat
    {
        /// <summary>
        /// Reused record objects, created in Open and dropped in Close.
        /// </summary>
        private Schemas.ZscalerFirewallSchema currentFirewall;
        private Schemas.ZscalerWebSchema currentWeb;

        /// <summary>
        /// Points at currentFirewall or currentWeb after a successful line, and is null after Open
        /// and after Close.
        /// </summary>
        protected object current = null;

        public Zscaler()
        {

        }

        public override bool Open()
        {
            currentFirewall = new Schemas.ZscalerFirewallSchema();
            currentWeb = new Schemas.ZscalerWebSchema();
            current = null;

            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            currentFirewall = null;
            currentWeb = null;
            current = null;
        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Detect()
        {
            // Accepts any input; the layout is decided line by line in Parse.
            return true;
        }

        protected override bool Parse(String line)
        {
            // An empty line gives no record.
            if (line.Length == 0)
                return false;
            // Order matters: the firewall marker is tested first, so a line carrying both markers
            // is parsed as firewall.
            if (line.Contains("|\tusrName="))
                return ParseFirewallKeyValue(line);
            if (line.Contains("\tdevTime="))
                return ParseWebKeyValue(line);
            if (line.Contains("\tevent_id="))
                return ParseWebSplunkKeyValue(line);
            // Only lines matching none of the markers are split on commas with quote handling;
            // exactly 31 fields selects the firewall CSV layout.
            string[] fields = LoaderSupport.ExtractQuotes(line, ",");
            if (fields.Length == 31)
                return ParseFirewallCSV(fields);

            return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
        }

        private bool ParseWebKeyValue(String line)
        {
            // Drops the header up to the '|' before cat=, so extraction starts at cat=. If "|cat="
            // is absent, IndexOf gives -1, the start becomes 0 and the whole line is kept.
            line = line.Substring(line.IndexOf("|cat=") + 1);
            // Pairs are tab-separated, with '=' between key and value.
            Extract(line, "\t", "=", '\x00', '\x00');
            DateTime time = DateTime.MinValue;
            // The timestamp's format is itself carried in the devTimeFormat field of the same
            // line.
            if (!TryDateTime(Field("devTime"), Field("devTimeFormat"), out time))
                return Issues.AddIssue("DateTime", Field("devTime"), line);
            currentWeb.DateTime = time;
            IPAddress outIP;
            // The destination and post-NAT source addresses are required; a failure reports the
            // raw value and stops the line.
            if (!IPAddress.TryParse(Field("dst"), out outIP))
                return Issues.AddIssue("Destination", Field("dst"), OriginalLogLine);
            currentWeb.Destination = outIP;
            if (!IPAddress.TryParse(Field("srcPostNAT"), out outIP))
                return Issues.AddIssue("Source", Field("srcPostNAT"), OriginalLogLine);
            currentWeb.Source = outIP;
            currentWeb.User = Field("usrName");
            currentWeb.Realm = Field("realm");
            Int64 outInt;
            if (!Int64.TryParse(Field("dstBytes"), out outInt))
                return Issues.AddIssue("Received Bytes (dstBytes)", Field("dstBytes"), OriginalLogLine);
            currentWeb.RecvBytes = outInt;
            if (!Int64.TryParse(Field("srcBytes"), out outInt))
                return Issues.AddIssue("Sent Bytes (srcBytes)", Field("srcBytes"), OriginalLogLine);
            currentWeb.SentBytes = outInt;
            // Size totals both directions; for example, 1200 sent and 800 received give 2000.
            currentWeb.Size = currentWeb.SentBytes + currentWeb.RecvBytes;
            currentWeb.Roles = Field("role");
            currentWeb.Site = WebAddress.Parse(Field("url"));
            currentWeb.UserAgent = Field("useragent");
            WebAddress outAddress = WebAddress.None;
            string temp = Field("referer");
            // The literal "None" means no referrer and keeps WebAddress.None.
            if (temp != "None")
                outAddress = WebAddress.Parse(temp);
            currentWeb.Referrer = outAddress;
            int outN;
            // riskscore must parse as an integer, or the line is rejected.
            if (!Int32.TryParse(Field("riskscore"), out outN))
                return Issues.AddIssue("RiskScore", Field("riskscore"), OriginalLogLine);
            currentWeb.RiskScore = outN;
            currentWeb.Urlclass = Field("urlclass");
            currentWeb.Appclass = Field("appclass");
            // Multi-valued fields are comma-split into arrays; an absent key yields a one-element
            // array holding an empty string.
            currentWeb.ThreatCategory = Field("malwaretype").Split(',');
            currentWeb.ThreatClass = Field("malwareclass");
            currentWeb.Dlpdict = Field("dlpdict");
            currentWeb.Dlpeng = Field("dlpeng");
            currentWeb.ThreatName = Field("threatname");
            // Only an exact "No" means false; an absent field reads as empty and therefore as
            // true.
            currentWeb.BwThrottle = Field("bwthrottle") == "No" ? false : true;
            currentWeb.FileClass = Field("fileclass");
            currentWeb.FileType = Field("filetype");
            currentWeb.Application = Field("appname");
            currentWeb.Policy = Field("policy");
            currentWeb.HostName = Field("hostname");
            currentWeb.ID = Field("recordid");
            currentWeb.Protocol = Field("appproto");
            currentWeb.Action = Field("cat");
            currentWeb.Category = Field("urlcategory").Split(',');
            currentWeb.SuperCategory = Field("urlsupercategory").Split(',');
            currentWeb.HttpMethod = Field("reqmethod");
            temp = Field("respcode");
            // A status such as "200 OK" keeps only "200"; unparsable codes become 0 instead of
            // raising an Issue.
            if (temp.Contains(" "))
                temp = temp.Substring(0, temp.IndexOf(' '));
            if (!Int32.TryParse(temp, out outN))
                outN = 0;
            currentWeb.StatusCode = outN;
            // Fields this layout does not carry are reset, since the record object is shared with
            // earlier lines.
            currentWeb.Product = string.Empty;
            currentWeb.Location = string.Empty;
            currentWeb.Vendor = "Zscaler";
            currentWeb.ClientTransTime = TimeSpan.Zero;
            currentWeb.ServerTransTime = TimeSpan.Zero;
            currentWeb.PublicSource = IPAddress.Any;
            currentWeb.ContentType = Field("contenttype").ToLower();
            currentWeb.UnscannableType = Field("unscannabletype");
            currentWeb.DeviceHostName = Field("devicehostname");
            currentWeb.DeviceOwner = Field("deviceowner");
            // current changes only here at the end. A line that fails earlier leaves Current on
            // whatever the last successful line set, with some of its fields possibly already
            // overwritten.
            this.current = currentWeb;
            return true;
        }

        private bool ParseWebSplunkKeyValue(String line)
        {
            // Prepends "date=", so whatever precedes the first tab is read as the value of a date
            // key.
            line = "date=" + line;
            Extract(line, "\t", "=", '\x00', '\x00');
            DateTime time = DateTime.MinValue;
            // Here the timestamp is parsed without an explicit format.
            if (!TryDateTime(Field("date"), out time))
                return Issues.AddIssue("DateTime", Field("date"), line);
            currentWeb.DateTime = time;
            currentWeb.ID = Field("event_id");
            currentWeb.Protocol = Field("protocol");
            currentWeb.User = Field("user");
            Int64 outInt;
            // Byte counts come from responsesize (received) and requestsize (sent).
            if (!Int64.TryParse(Field("responsesize"), out outInt))
                return Issues.AddIssue("Received Bytes (responsesize)", Field("responsesize"), OriginalLogLine);
            currentWeb.RecvBytes = outInt;
            if (!Int64.TryParse(Field("requestsize"), out outInt))
                return Issues.AddIssue("Sent Bytes (requestsize)", Field("requestsize"), OriginalLogLine);
            currentWeb.SentBytes = outInt;
            currentWeb.Size = currentWeb.SentBytes + currentWeb.RecvBytes;
            currentWeb.Site = WebAddress.Parse(Field("url"));
            currentWeb.UserAgent = Field("useragent");
            currentWeb.ThreatName = Field("threatname");
            // This layout compares against upper-case "NO"; any other value, including empty, is
            // true.
            currentWeb.BwThrottle = Field("bwthrottle") == "NO" ? false : true;
            currentWeb.FileType = Field("filetype");
            currentWeb.Application = Field("appname");
            currentWeb.HostName = Field("hostname");
            currentWeb.FileClass = Field("fileclass");
            currentWeb.Urlclass = Field("urlclass");
            currentWeb.Appclass = Field("appclass");
            currentWeb.Dlpdict = Field("dlpdictionaries");
            currentWeb.Dlpeng = Field("dlpengine");

            WebAddress outAddress = WebAddress.None;
            string temp = Field("refererURL");
            if (temp != "None")
                outAddress = WebAddress.Parse(temp);
            currentWeb.Referrer = outAddress;
            currentWeb.Category = Field("urlcategory").Split(',');
            currentWeb.SuperCategory = Field("urlsupercategory").Split(',');
            currentWeb.HttpMethod = Field("requestmethod");
            temp = Field("status");
            if (temp.Contains(" "))
                temp = temp.Substring(0, temp.IndexOf(' '));
            int outN;
            if (!Int32.TryParse(temp, out outN))
                outN = 0;
            currentWeb.StatusCode = outN;
            IPAddress outIP;
            // The client, server and public client addresses are all required; the first that
            // fails to parse reports an Issue.
            if (!IPAddress.TryParse(Field("ClientIP"), out outIP))
                return Issues.AddIssue("Source", Field("ClientIP"), OriginalLogLine);
            currentWeb.Source = outIP;
            if (!IPAddress.TryParse(Field("serverip"), out outIP))
                return Issues.AddIssue("Server", Field("serverip"), OriginalLogLine);
            currentWeb.Destination = outIP;
            if (!IPAddress.TryParse(Field("clientpublicIP"), out outIP))
                return Issues.AddIssue("Public Source", Field("clientpublicIP"), OriginalLogLine);
            currentWeb.PublicSource = outIP;

            // pagerisk fills RiskScore and must be an integer.
            if (!Int32.TryParse(Field("pagerisk"), out outN))
                return Issues.AddIssue("Page Risk", Field("pagerisk"), OriginalLogLine);
            currentWeb.RiskScore = outN;

            // Several web fields take differently named keys here; for example, Roles comes from
            // department and Policy from reason.
            currentWeb.Roles = Field("department");
            currentWeb.ThreatClass = Field("threatclass");
            currentWeb.Product = Field("product");
            currentWeb.Location = Field("location");
            currentWeb.Policy = Field("reason");
            currentWeb.Vendor = Field("vendor");
            currentWeb.Action = Field("action");
            currentWeb.ThreatCategory = Field("threatcategory").Split(',');
            Int64 outL;
            if (!Int64.TryParse(Field("clienttranstime"), out outL))
                outL = 0;
            // Transaction times are milliseconds: 250 becomes 2,500,000 ticks, a quarter second;
            // unparsable values give zero.
            currentWeb.ClientTransTime = TimeSpan.FromTicks(outL * 10000);
            if (!Int64.TryParse(Field("servertranstime"), out outL))
                outL = 0;
            currentWeb.ServerTransTime = TimeSpan.FromTicks(outL * 10000);
            // Realm is not present in this layout and is cleared.
            currentWeb.Realm = string.Empty;
            currentWeb.ContentType = Field("contenttype").ToLower();
            currentWeb.UnscannableType = Field("unscannabletype");
            currentWeb.DeviceHostName = Field("devicehostname");
            currentWeb.DeviceOwner = Field("deviceowner");
            this.current = currentWeb;
            return true;
        }

        private bool ParseFirewallKeyValue(String line)
        {
            // The text before the usrName marker is split on spaces, and its first three tokens
            // form the timestamp, such as "Jan 05 10:22:33".
            string[] parts = line.Substring(0, line.IndexOf("|\tusrName=")).Split(' ');
            string date = parts[0] + " " + parts[1] + " " + parts[2];
            DateTime time = DateTime.MinValue;
            if (!TryDateTime(date, "MMM dd HH:mm:ss", out time))
                return Issues.AddIssue("DateTime", date, line);
            currentFirewall.DateTime = time;
            // Restarts the line at usrName=, so the key/value extraction skips the timestamp
            // header.
            line = line.Substring(line.IndexOf("usrName="));
            Extract(line, "\t", "=", '\x00', '\x00');
            currentFirewall.Username = Field("usrName");
            currentFirewall.Roles = Field("role");
            currentFirewall.Realm = Field("realm");
            currentFirewall.Rule = Field("rulelabel");
            currentFirewall.Destcountry = Field("destcountry");
            currentFirewall.Protocol = Field("proto");
            currentFirewall.Category = Field("cat").Split(',');
            currentFirewall.IPCategory = Field("ipcat").Split(',');
            currentFirewall.Traffic_type = Field("ttype");
            // The three flags use the same rule: only an exact "No" gives false.
            currentFirewall.Dnat = Field("dnat") == "No" ? false : true;
            currentFirewall.Stateful = Field("stateful") == "No" ? false : true;
            currentFirewall.Aggregate = Field("aggregate") == "No" ? false : true;
            currentFirewall.Application = Field("nwapp");
            currentFirewall.Service = Field("nwsvc");
            IPEndPoint outIPEP;
            LoaderSupport.TryParseIPEndPoint(Field("csip") + ":" + Field("csport"), out outIPEP);
            currentFirewall.SourceIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(Field("cdip") + ":" + Field("cdport"), out outIPEP);
            currentFirewall.DestinationIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(Field("sdip") + ":" + Field("sdport"), out outIPEP);
            currentFirewall.ServerDestinationIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(Field("ssip") + ":" + Field("ssport"), out outIPEP);
            currentFirewall.ServerSourceIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(Field("tsip") + ":" + Field("tsport"), out outIPEP);
            currentFirewall.TunnelIPPort = outIPEP;
            Int64 outD;
            if (!Int64.TryParse(Field("avgduration"), out outD))
                outD = 0;
            // avgduration is in milliseconds, converted at 10,000 ticks each; an unparsable value
            // gives zero.
            currentFirewall.AvgDuration = TimeSpan.FromTicks(outD * 10000);
            Int64 outInt;
            if (!Int64.TryParse(Field("dstBytes"), out outInt))
                return Issues.AddIssue("Received Bytes (dstBytes)", Field("dstBytes"), line);
            currentFirewall.RecvBytes = outInt;
            if (!Int64.TryParse(Field("srcBytes"), out outInt))
                return Issues.AddIssue("Sent Bytes (srcBytes)", Field("srcBytes"), line);
            currentFirewall.SentBytes = outInt;
            // Both byte counts are required here, and their sum becomes Size.
            currentFirewall.Size = currentFirewall.SentBytes + currentFirewall.RecvBytes;
            if (!Int64.TryParse(Field("durationms"), out outD))
                outD = 0;
            currentFirewall.Duration = TimeSpan.FromTicks(outD * 10000);
            // numsessions is stored as a plain count, zero when unparsable.
            if (!Int64.TryParse(Field("numsessions"), out outD))
                outD = 0;
            currentFirewall.Totalsession = outD;
            this.current = currentFirewall;
            return true;
        }

        private bool ParseFirewallCSV(string[] fields)
        {
            DateTime time = DateTime.MinValue;
            // The first column carries a full timestamp with weekday and year.
            if (!TryDateTime(fields[0], "ddd MMM dd HH:mm:ss yyyy", out time))
                return Issues.AddIssue("DateTime", fields[0], OriginalLogLine);
            currentFirewall.DateTime = time;
            currentFirewall.Username = fields[1];
            currentFirewall.Roles = fields[2];
            currentFirewall.Realm = fields[3];
            IPEndPoint outIPEP;
            // Addresses and ports sit in separate columns that do not line up pairwise. Source
            // uses address column 8 with port column 5, destination 9 with 4, server destination
            // 11 with 6, server source 10 with 7, and tunnel 12 with 13.
            LoaderSupport.TryParseIPEndPoint(fields[8] + ":" +  fields[5], out outIPEP);
            currentFirewall.SourceIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(fields[9] + ":" + fields[4], out outIPEP);
            currentFirewall.DestinationIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(fields[11] + ":" + fields[6], out outIPEP);
            currentFirewall.ServerDestinationIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(fields[10] + ":" + fields[7], out outIPEP);
            currentFirewall.ServerSourceIPPort = outIPEP;
            LoaderSupport.TryParseIPEndPoint(fields[12] + ":" + fields[13], out outIPEP);
            currentFirewall.TunnelIPPort = outIPEP;
            currentFirewall.Traffic_type = fields[14];
            currentFirewall.Category = fields[15].Split(',');
            // Columns 16 to 18 are flags where only "No" is false.
            currentFirewall.Dnat = fields[16] == "No" ? false : true;
            currentFirewall.Stateful = fields[17] == "No" ? false : true;
            currentFirewall.Aggregate = fields[18] == "No" ? false : true;
            currentFirewall.Service = fields[19];
            currentFirewall.Application = fields[20];
            currentFirewall.Protocol = fields[21];
            currentFirewall.IPCategory = fields[22].Split(',');
            currentFirewall.Destcountry = fields[23];
            Int64 outD;
            if (!Int64.TryParse(fields[24], out outD))
                outD = 0;
            currentFirewall.AvgDuration = TimeSpan.FromTicks(outD * 10000);
            currentFirewall.Rule = fields[25];
            Int64 outInt;
            // Columns 26 and 27 are the received and sent bytes, both required; column 28 is not
            // read.
            if (!Int64.TryParse(fields[26], out outInt))
                return Issues.AddIssue("Received Bytes (dstBytes)", fields[26], OriginalLogLine);
            currentFirewall.RecvBytes = outInt;
            if (!Int64.TryParse(fields[27], out outInt))
                return Issues.AddIssue("Sent Bytes (srcBytes)", fields[27], OriginalLogLine);
            currentFirewall.SentBytes = outInt;
            currentFirewall.Size = currentFirewall.SentBytes + currentFirewall.RecvBytes;
            // Column 29 is the duration in milliseconds and column 30 the session count, each
            // defaulting to zero.
            if (!Int64.TryParse(fields[29], out outD))
                outD = 0;
            currentFirewall.Duration = TimeSpan.FromTicks(outD * 10000);
            if (!Int64.TryParse(fields[30], out outD))
                outD = 0;
            currentFirewall.Totalsession = outD;
            this.current = currentFirewall;
            return true;
        }
    }
}
