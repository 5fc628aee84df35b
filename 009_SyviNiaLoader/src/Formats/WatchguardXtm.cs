/*
 * Parses WatchGuard XTM syslog text lines into one of three reusable records: web proxy, SMTP
 * proxy or firewall. Parse splits each line at the first ": ", reads the process name and
 * timestamp from the left part, then routes the right part by process name. Firewall entries go to
 * ExtractXTMFirewall, which reads a positional prefix and then known keys. Proxy entries are split
 * into positional attributes and key="value" pairs held in keyFields. Open must run before parsing
 * because it creates the records, keyFields and the recipient queue that Parse reuses on every
 * line, and Close drops them; SMTP lines queue their recipients and set MultiHits so that the
 * following Parse calls emit the mail record once per recipient.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.IO;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Current returns whichever of the three reusable records was filled last, so the same
	/// instance comes back again and is overwritten by later lines of the same kind.
	/// </summary>
	[Serializable]
	[FormatInfo("Watchguard", "Watchguard XTM")]
    [FormatSchema(typeof(WatchguardXtmWeb))]
    [FormatSchema(typeof(WatchguardXtmMail))]
    [FormatSchema(typeof(WatchguardXtmFirewall))]
	public class WatchguardXtm : TextFormat
	{
		/// <summary>
		/// Record exposed through Current; it is null after Open until a line is parsed, and again
		/// after Close.
		/// </summary>
		private object current;
		/// <summary>
		/// Key/value pairs of the current proxy line; it is cleared and refilled for each line and
		/// read through KeyField.
		/// </summary>
		Dictionary<string, string> keyFields;
		/// <summary>
		/// Recipients still to emit for the last SMTP line; the MultiHits branch of Parse removes
		/// one per call.
		/// </summary>
		List<string> recipients;

        /// <summary>
        /// Each record is created once in Open and overwritten by every line of its kind.
        /// </summary>
        WatchguardXtmWeb currentWeb;
        WatchguardXtmMail currentMail;
        WatchguardXtmFirewall currentFirewall;

		public WatchguardXtm()
			: base()
		{
		}

        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Returns an empty string for a missing key or a null value, so callers can use
        /// StartsWith, Split or Contains on the result without a check.
        /// </summary>
        string KeyField(string key)
        {
            if (!keyFields.ContainsKey(key))
                return "";
            return keyFields[key] ?? "";
        }

        /// <summary>
        /// Scans at most the first 100 lines for a proxy process name or a firewall tag; a read
        /// failure is recorded as an issue and the format is rejected.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    string line = "";
                    int count = 100;
                    // count-- > 0 is tested first, so no line after the 100th is read, and a
                    // shorter file stops at end of stream.
                    while (count-- > 0 && ((line = sr.ReadLine()) != null))
                        if (line.Contains("http-proxy")
                            || line.Contains("https-proxy")
                            || line.Contains("https-proxy")
                            || line.Contains("smtp-proxy")
                            || line.Contains("firewall[")
                            || line.Contains("firewall:"))
                            return true;
                }
                return false;
            }

            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Creates the state that Parse reuses; Parse dereferences keyFields, recipients and the
        /// records directly, so this must run first.
        /// </summary>
        public override bool Open()
		{
            currentWeb = new WatchguardXtmWeb();
            currentMail = new WatchguardXtmMail();			
            currentFirewall = new WatchguardXtmFirewall();			
			current = null;
			keyFields = new Dictionary<string, string>();
			recipients = new List<string>();

			return base.Open();
		}

        public override void Close()
        {
            // Releases the per-file state after the base closes; Open must run again before the
            // next Parse.
            base.Close();

            keyFields = null;
            recipients = null;
            current = null;
            currentFirewall = null;
            currentMail = null;
            currentWeb = null;
        }

		/// <summary>
		/// Returns true when Current holds a record for this call: a web or firewall record, or the
		/// mail record with one recipient set. Lines it cannot use return false, some with an issue
		/// logged.
		/// </summary>
		protected override bool Parse(string line)
		{
			// MULTI - HITS
			if (MultiHits)
			{
				// While MultiHits is set, each call ignores its line and emits the mail record
				// with the next queued recipient. When the queue is empty, MultiHits is cleared
				// and false is returned, so the line passed to that call is not parsed by it.
				if (recipients.Count > 0)
				{
					currentMail.Recipient = recipients[0];
					recipients.RemoveAt(0);
					current = currentMail;
					return true;
				}
				else
					return MultiHits = false;
			}

			// Set after the MultiHits branch, so the records replayed for each recipient keep the
			// raw text of their SMTP line.
			origLogLine = line;

			if (line.Length < 1)
				return false;

			// 26Mar17 Although the load is run on condition that there are some issues found 
			// the translator not loaded, the issues remain.
			// This test to ensure that they are ignored.
			if (line.Contains(" error: no request state available"))
				return false;

			// Splits only at the first ": ", so later ": " sequences in the message stay in
			// split[1]. A line without one is skipped with no issue. Example: "Mar 26 10:00:00 fw
			// http-proxy[1234]: msg_id=..." gives the header "Mar 26 10:00:00 fw
			// http-proxy[1234]".
			string[] split = line.Split(new string[] { ": " }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (split.Length != 2)
				return false;

			// Alert
			string alert = split[0].Substring(split[0].LastIndexOf(' ') + 1);
			// The process name is the last word of the header with any [pid] cut off, so
			// "http-proxy[1234]" becomes "http-proxy".
			int pid = alert.IndexOf('[');
			if (pid > -1)
				alert = alert.Substring(0, pid);
			int msgIdx = 0;

			// TimeStamp

			string ts = split[0].Substring(0, split[0].LastIndexOf(' '));
			// Timestamp layouts are tried in this order: an ISO value in parentheses, ISO with 'T'
			// at the start, ISO with a space at the start, and otherwise a syslog stamp without a
			// year. Each layout reports an issue when its shape matches but the value does not
			// parse.
			DateTime timestamp = DateTime.MinValue;

			// ISO 8601
			if (ts.IndexOf('(') > -1 && ts.IndexOf(')') > -1 && ts.IndexOf('T') > -1)
			{
				// Takes the text between the first '(' and the next ')', e.g. "Mar 26 10:00:00 fw
				// (2018-03-26T10:00:00)" gives 2018-03-26T10:00:00.
				string seg = ts.Substring(ts.IndexOf('(') + 1);
				seg = seg.Substring(0, seg.IndexOf(')'));
                if (!base.TryDateTime(seg, "yyyy-MM-dd'T'HH:mm:ss", out timestamp))
                    return Issues.AddIssue("Date/Time", seg, line);
			}
			// Iso 8601 with seconds
			else if (char.IsDigit(ts[0]) && ts[10] == 'T')
			{
				// Only the first 19 characters (yyyy-MM-ddTHH:mm:ss) are used, so anything after
				// the seconds is ignored.
				string seg = ts.Substring(0, 19);
                if (!TryDateTime(seg, "yyyy-MM-dd'T'HH:mm:ss", out timestamp))
                    return Issues.AddIssue("Date/Time", seg, line);
			}
			// Iso 8601 with seconds
			else if (char.IsDigit(ts[0]) && ts[4] == '-' && ts[10] == ' ' && ts[13] == ':')
			{
				// The same 19-character cut for the "2018-03-05 16:25:50" shape; the checks on
				// positions 4, 10 and 13 tell it apart from a syslog month name.
				string seg = ts.Substring(0, 19);
                if (!TryDateTime(seg, "yyyy-MM-dd HH:mm:ss", out timestamp))
                    return Issues.AddIssue("Date/Time", seg, line);
			}
			// CAscTime
			else 
			{
				// find year used in log file name
				string fname = Path.GetFileName(ConnectionString);
				// The year is the text between the first and second '-' of the file name, e.g.
				// "fw-2017-03.log" gives "2017". With fewer than two dashes, the current year is
				// used.
				if (fname.IndexOf('-') > -1)
				{
					fname = fname.Substring(fname.IndexOf('-') + 1);
					if (fname.IndexOf('-') > -1)
						fname = fname.Substring(0, fname.IndexOf('-'));
					else fname = DateTime.Now.Year.ToString();
				}
				else
					fname = DateTime.Now.Year.ToString();
				
				// Builds an asctime-style string from the 15-character syslog stamp, with the
				// literal "ddd" in the weekday position. Collapsing the double space handles a
				// space-padded day, e.g. "ddd Mar  6 10:00:00 2017" becomes "ddd Mar 6 10:00:00
				// 2017".
				string seg = "ddd " + ts.Substring(0, 15) + " " + fname;
				seg = seg.Replace("  ", " ");
				if (!LoaderSupport.TryCAscTime(seg, out timestamp))
				{
					// If the file name part is not a usable year, retries with the current year,
					// so the result depends on when the load runs.
					seg = "ddd " + ts.Substring(0, 15) + " " + DateTime.Now.Year.ToString();
					seg = seg.Replace("  ", " ");
					if (!LoaderSupport.TryCAscTime(seg, out timestamp))
						return Issues.AddIssue("Date/Time", seg, line);
				}
			}

			string entry = split[1];

            // Only firewall, smtp-proxy, http-proxy and https-proxy lines can produce records; any
            // other process name falls through to the final return false.
            if (alert == "firewall")
                return ExtractXTMFirewall(timestamp, entry);
            else                
                switch (alert)
                {
                    // Proxy entries are positional attributes followed by key="value" pairs. The
                    // split point is the start of the first key whose value is quoted, skipping
                    // the msg_id value when the entry starts with it.
                    case "smtp-proxy":
                    case "http-proxy":
                    case "https-proxy":
                        // find first key value pair
                        if (entry.StartsWith("msg_id=\"", StringComparison.Ordinal))
                            msgIdx = entry.IndexOf("=\"", 8, StringComparison.Ordinal); // msg_id="1948-0" start="2018-03-05 16:25:50" op="FTP_DATA Transfer" ... msg="HTTP GET"
                        else
                            msgIdx = entry.IndexOf("=\"", StringComparison.Ordinal);
                        if (msgIdx == -1)
                            return false;
                        // idx is the start of that key's name, one past the last space before its
                        // =", so attributes ends before that space and kvs begins at the key.
                        int idx = entry.LastIndexOf(' ', msgIdx) + 1;

                        string attributes = entry.Substring(0, idx - 1);					 // 745-76 Allow 10.0.0.118:54369 accept:pkt_fwd 3y tcp 203.0.113.138:443
                        string kvs = entry.Substring(idx);							         // msg="TCP Conn Open" dstname="safebrowsing.google.com" arg=":443" (General Web)

                        string msgID = "";
                        // remove msg_id prefix if exists
                        if (entry.StartsWith("msg_id=", StringComparison.Ordinal))
                        {
                            // A space is appended so that a quote ending attributes is still
                            // found. msg_id=" is 8 characters, so msg_id="1948-0" Allow ... gives
                            // msgID 1948-0 and attributes starting at Allow.
                            int quote = (attributes + " ").IndexOf("\" ", StringComparison.Ordinal);
                            msgID = attributes.Substring(8, quote - 8);
                            attributes = quote + 2 <= attributes.Length ? attributes.Substring(quote + 2) : "";
                        }

                        string[] attrib = attributes.Split(' '); // 10.0.0.118:54369 accept:pkt_fwd 3y tcp 203.0.113.138:443

                        // Needs the action token plus the five trailing tokens read below; an
                        // empty attributes string splits to a single element and is skipped.
                        if (attrib.Length < 5)
                            return false;

                        string setting = attrib[0];									    // Allow
                        string subset = attrib[attrib.Length - 5];					    // tcp

                        // An address and port that do not parse give the blank address with port 0
                        // rather than rejecting the line.
                        IPEndPoint ipeSource;
                        if (!IPHelper.TryParseEndPoint(attrib[attrib.Length - 4] + ":" + attrib[attrib.Length - 2], out ipeSource))
                            ipeSource = new IPEndPoint(IPHelper.Blank, 0);			    // 10.0.0.118:54369

                        IPEndPoint ipeDestination;
                        if (!IPHelper.TryParseEndPoint(attrib[attrib.Length - 3] + ":" + attrib[attrib.Length - 1], out ipeDestination))
                            ipeDestination = new IPEndPoint(IPHelper.Blank, 0);		    // 203.0.113.138:443
                        
                        // keyFields is shared across lines, so it is cleared first and keys from
                        // an earlier line cannot leak into this record.
                        keyFields.Clear();
                        LoaderSupport.ExtractKeyValues(keyFields, kvs, " ", "=", '\0', '"', false, false);

                        // Entries whose msg starts with "Conn " produce no record.
                        if (KeyField("msg").StartsWith("Conn ", StringComparison.Ordinal))
                            return false;
                        switch (alert)
                        {
                            case "smtp-proxy":
                                currentMail.DateTime = timestamp;
                                currentMail.MessageID = msgID;
							    currentMail.Action = setting;
							    currentMail.TransportProtocol = subset;
							    currentMail.SourceIPPort = ipeSource;
							    currentMail.DestinationIPPort = ipeDestination;
							    currentMail.Message = KeyField("msg");
							    currentMail.Sender = KeyField("sender");
							    // recipients is split on ';' and appended to the queue. A missing
							    // key still queues one empty recipient, because KeyField returns
							    // an empty string, which splits to a single element.
							    recipients.AddRange(KeyField("recipients").Split(';'));
							    currentMail.ProxyAction = KeyField("proxy_act");
							    currentMail.DstUser = KeyField("dst_user");
							    MultiHits = true;
							    long bytes;
							    // A missing or non-numeric byte count is stored as 0, so Size is
							    // still a sum, e.g. rcvd_bytes 1200 with no sent_bytes gives Size
							    // 1200.
							    if (!long.TryParse(KeyField("rcvd_bytes"), out bytes)) bytes = 0;
							    currentMail.BytesReceived = bytes;
							    if (!long.TryParse(KeyField("sent_bytes"), out bytes)) bytes = 0;
							    currentMail.BytesSent = bytes;
							    currentMail.Policy = "";
							    // When the line ends with ')', the policy is the text after the
							    // last " (" with trailing ')' removed, e.g. "... (General Web)"
							    // gives General Web; otherwise it stays empty.
							    if (line.EndsWith(")", StringComparison.Ordinal))
								    currentMail.Policy = line.Substring(line.LastIndexOf(" (", StringComparison.Ordinal) + 2).TrimEnd (')');
							    currentMail.Size = currentMail.BytesReceived + currentMail.BytesSent;
							    current = currentMail;
							    return false; // one record per recipient is returned by the MultiHits branch

                            case "http-proxy":
                            case "https-proxy":
                                currentWeb.DateTime = timestamp;
                                currentWeb.User = KeyField("src_user");
							    currentWeb.Action = setting;
							    currentWeb.MessageID = msgID;
							    currentWeb.TransportProtocol = subset;
							    currentWeb.SourceIPPort = ipeSource;
							    currentWeb.DestinationIPPort = ipeDestination;
							    currentWeb.Message = KeyField("msg");
							    currentWeb.ProxyAction = KeyField("proxy_act");
							    currentWeb.Rule_name = KeyField("rule_name");
							    currentWeb.Header = KeyField("header");
							    currentWeb.DstUser = KeyField("dst_user");

							    string site = "http://";
							    if (KeyField("msg").Contains("HTTPS"))
								    site = "https://";
							    if (keyFields.ContainsKey("dstname"))
								    site += KeyField("dstname");
							    else if (keyFields.ContainsKey("host"))
								    site += KeyField("host");
							    else 
								    site += currentWeb.DestinationIPPort.Address.ToString();
							    if (keyFields.ContainsKey("arg"))
								    site += KeyField("arg") == "" ? "/" : KeyField("arg");
							    else if (keyFields.ContainsKey("path"))
								    site += KeyField("path") == "" ? "/" : KeyField("path");

							    WebAddress webAddr;
							    // An unparseable URL is still stored, prefixed with "invalid:", so
							    // the record is kept.
							    if (!WebAddress.TryParse(site, out webAddr))
								    webAddr = WebAddress.Parse("invalid:" + site);
							    currentWeb.Site = webAddr;

							    currentWeb.HttpMethod = KeyField("op");

							    if (!long.TryParse(KeyField("rcvd_bytes"), out bytes)) bytes = 0;
							    currentWeb.BytesReceived = bytes;
							    if (!long.TryParse(KeyField("sent_bytes"), out bytes)) bytes = 0;
							    currentWeb.BytesSent = bytes;
							    currentWeb.Size = currentWeb.BytesReceived + currentWeb.BytesSent;
							    currentWeb.CertIssuer = KeyField("issuer");
							    currentWeb.CertSubject = KeyField("subject");
							    currentWeb.Reason = KeyField("reason");
							    
							    // " &amp; " is replaced by " and " before splitting on ';', e.g.
							    // "News &amp; Media;Sports" gives "News and Media" and "Sports".
							    string category = KeyField("cats");
							    if (category.Contains(" &amp; "))
								    category = category.Replace(" &amp; ", " and ");
							    currentWeb.Category = category.Split(';');

							    TimeSpan elapsedSpan = TimeSpan.Zero;
							    if (keyFields.ContainsKey("elapsed_time"))
							    {
								    // Only the number before the first space is read, e.g. a value
								    // "1.5 sec" gives 1.5 seconds; double.TryParse uses the
								    // current culture, and an unparseable number gives zero.
								    string elapsed = KeyField("elapsed_time");
								    elapsed = elapsed.Substring(0, elapsed.IndexOf(' '));
								    double sec;
								    if (!double.TryParse(elapsed, out sec)) sec = 0;
								    elapsedSpan = TimeSpan.FromSeconds(sec);
							    }
							    currentWeb.Elapsed_time = elapsedSpan;

							    // bytes still holds the sent byte count here; resetting it keeps a
							    // line without reputation from getting that count as its
							    // reputation.
							    bytes = 0;
							    if (keyFields.ContainsKey("reputation") && !long.TryParse(KeyField("reputation"), out bytes)) bytes = 0;
							    currentWeb.ReputationLevel = bytes;

							    // A quoted action key overrides the positional action set from
							    // attrib[0].
							    if (keyFields.ContainsKey("action"))                // WG2 - eg GarbageCollectConns[34523]: time="2018-01-22 12:55:00" ... msg="Conn closed" ... action="finished"
								    currentWeb.Action = KeyField("action");


							    currentWeb.Policy = "";
							    if (line.EndsWith(")", StringComparison.Ordinal))
								    currentWeb.Policy = line.Substring(line.LastIndexOf(" (", StringComparison.Ordinal) + 2).TrimEnd (')');
							
							    current = currentWeb;
							    return true;
                        }
                        break;
                }
			// Reached for unrecognised process names; no issue is logged.
			return false;
        }


        /// <summary>
        /// Fills currentFirewall from a firewall entry. Optional quoted msg_id and fqdn_dst_match
        /// prefixes are stripped in that order, the positional part is cut from the rest at a
        /// marker, and known keys are then taken from the rest, with whatever is left becoming the
        /// policy. Returns false with no issue when the positional part is too short or has no
        /// dotted address.
        /// </summary>
        private bool ExtractXTMFirewall(DateTime timestamp, string entry)
        {
            currentFirewall.DateTime = timestamp;
            currentFirewall.MessageID = "";
            if (entry.StartsWith("msg_id=\"", StringComparison.Ordinal))              // first occurred in 12.0.3
            {
                // msg_id=" is 8 characters; the ID runs up to the first quote followed by a space,
                // and entry resumes after that pair.
                currentFirewall.MessageID = entry.Substring(8, entry.IndexOf("\" ", StringComparison.Ordinal) - 8);
                entry = entry.Substring(entry.IndexOf("\" ", StringComparison.Ordinal) + 2);
            }

            currentFirewall.Fqdn_dst_match = "";
            if (entry.StartsWith("fqdn_dst_match=\"", StringComparison.Ordinal))     // hmm seen in 12.0.3
            {
                // fqdn_dst_match=" is 16 characters; it is checked after msg_id is removed, so it
                // is recognised at the start or directly after msg_id.
                currentFirewall.Fqdn_dst_match = entry.Substring(16, entry.IndexOf("\" ", StringComparison.Ordinal) - 16);
                entry = entry.Substring(entry.IndexOf("\" ", StringComparison.Ordinal) + 2);
            }

            // Prefer "offset" if it exists, then "src_user", the an "id", then the limited double space
            int seg = entry.IndexOf(" offset ", StringComparison.Ordinal);                                          // hmm what is offset - src_user - policy name min
            if (seg == -1) seg = entry.IndexOf(" src_user=", StringComparison.Ordinal);
            if (seg == -1) seg = entry.IndexOf(" id=", StringComparison.Ordinal);
            if (seg == -1) seg = entry.IndexOf("  ", StringComparison.Ordinal);
            // remainder keeps its leading marker, including the space, which the searches below
            // rely on; e.g. when the cut was at " id=", that key is found at position 0.
            if (seg == -1) return false;

            string attributes = entry.Substring(0, seg);
            string remainder = entry.Substring(seg);

            string[] attribs = attributes.Split(' ');

            if (attribs.Length < 7) return false;                                                       // min action, subset, source pair, arrow, destination pair

            currentFirewall.Action = attribs[0];
            int ip = attribs.Length - 1;
            while (ip >= 0 && attribs[ip].IndexOf('.') == -1)
                ip--;
            // ip must be at least 4 so that attribs[ip - 4] exists.
            if (ip <= 3) return false;                                                                  // transport protocol, source pair...

            currentFirewall.TransportProtocol = attribs[ip - 4];
            // Ports are read only for udp, tcp and icmp, and only when at least two tokens follow
            // the destination; otherwise both ports are "0".
            bool hasPort = (currentFirewall.TransportProtocol == "udp" || currentFirewall.TransportProtocol == "tcp" || currentFirewall.TransportProtocol == "icmp");
            string src = attribs[ip - 1];
            string dst = attribs[ip];
            string sPrt = hasPort && ip < attribs.Length - 2 ? attribs[ip + 1] : "0";
            string dPrt = hasPort && ip < attribs.Length - 2 ? attribs[ip + 2] : "0";
                       
            // Both endpoints default to the blank address with port 0, so a side that fails to
            // parse keeps that default while the other is still set.
            currentFirewall.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
            currentFirewall.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

            IPEndPoint ip1;
            if (IPHelper.TryParseEndPoint(src + ":" + sPrt, out ip1))
                currentFirewall.SourceIPPort = ip1;             // 10.99.103.38:46665 - In this order, otherwise the ip1,ip2 setting can be corrupted in Shortcuts table

            IPEndPoint ip2;
            if (IPHelper.TryParseEndPoint(dst + ":" + dPrt, out ip2))
                currentFirewall.DestinationIPPort = ip2;        // 10.102.100.51:26500


            // 11.7 Redirect tcp 10.99.103.70:20305 -> 10.99.72.155:6789:6789 (VideoConferenceToExternal)
            // 13.1 Deny 408 igmp 10.103.200.10:0 -> 224.0.0.10 policy="SharePoint Access" msg="IGMPv2 on internal" geo_dst="US" geo_src="EU" cat_name="Large Categories Search Engines and Portals" cat_id="35" app_name="ACAP" bytes_sent="0" bytes_rcvd="0" pkts_sent="0" pkts_rcvd="0" proxy_act="IPS"
            // 12.0.3 Accept tcp 10.141.2.143:20396 -> 10.141.6.33:9500 offset 0 S 1676350422 win 0 id=63257 seq=240887 msg="new TCP conn" geo_dst="A1" geo_src="US" proto="tcp/ftp-data" pri=2 proxy_act="TCP-Proxy" rule_id=0 policy_name="The_Pen_Allow" policy_type=11 app_name="FTP-data" app_risk_level=2 app_category="File Transfer" app_id=40058 app_ctl_disp=1
            // 12.8 Allow 49646 tcp 10.100.11.75:54601 -> 10.100.10.221:139 rule_id=8 service_id=139 policy_name="Vault_to_Shared_Services" rule_name="Vault_to_Shared_Services-1" category=96  seq=2769570218 ack=1828259965 bytes_sent=0 bytes_rcvd=0 pkts_sent=0 pkts_rcvd=0 duration=43200 src_vif="sslvpn" src_vif_type=17 src_vif_name="sslvpn" proto="tcp/netbios-ssn" pri=4 proxy_act="TCP-Proxy" rule_id=0 policy_name="Vault_to_Shared_Services" policy_type=1 app_name="NetBIOS-SSN" app_risk_level=1 app_category="General Protocols" app_id=40267 app_ctl_disp=0

            currentFirewall.Size = 0;
            // Every optional field is reset because currentFirewall is reused; otherwise a value
            // from an earlier line would remain when this line lacks it.
            currentFirewall.User = "";
            currentFirewall.Message = "";
            currentFirewall.Offset = 0;
            currentFirewall.Policy = "";
            currentFirewall.Win = 0;
            currentFirewall.Synchronize = 0;
            currentFirewall.Acknowledge = 0;
            currentFirewall.Seq = 0;
            currentFirewall.Id = 0;
            currentFirewall.Geo_dst = "";
            currentFirewall.Geo_src = "";

            long value;
            string s;

            // offset, S, A, win, id= and seq= are read in this order, and each read cuts remainder
            // to the text after its value, so a key appearing before an earlier-read key is not
            // found. Values are unquoted numbers, and one that does not parse gives 0.
            int os = remainder.IndexOf("offset ", StringComparison.Ordinal);
            if (os > -1)
            { 
                // offset is matched without a leading space, and 7 skips "offset ". E.g. " offset
                // 0 S 1676350422 win 0" gives Offset 0 and leaves " S 1676350422 win 0".
                remainder = remainder.Substring(os + 7);
                s = remainder.Substring(0, remainder.IndexOf(' '));                             // only capture up to the separator used 12-9 12016;1612;/0;2259
                remainder = remainder.Substring(remainder.IndexOf(' '));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.Offset = value;
            }

            os = remainder.IndexOf(" S ", StringComparison.Ordinal);
            if (os > -1)
            {
                remainder = remainder.Substring(os + 3);
                s = remainder.Substring(0, remainder.IndexOf(' '));                             // could have id="0" win="0" S="0"}
                remainder = remainder.Substring(remainder.IndexOf(' '));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.Synchronize = value;
            }

            os = remainder.IndexOf(" A ", StringComparison.Ordinal);
            if (os > -1)
            {
                remainder = remainder.Substring(os + 3);
                s = remainder.Substring(0, remainder.IndexOf(' '));                             //could have id="0" win="0" A="0"}
                remainder = remainder.Substring(remainder.IndexOf(' '));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.Acknowledge = value;
            }

            os = remainder.IndexOf(" win ", StringComparison.Ordinal);
            if (os > -1)
            {
                remainder = remainder.Substring(os + 5);
                s = remainder.Substring(0, remainder.IndexOf(' '));                          // could have win="0"}
                remainder = remainder.Substring(remainder.IndexOf(' '));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.Win = value;
            }

            os = remainder.IndexOf(" id=", StringComparison.Ordinal);
            if (os > -1)
            {
                remainder = remainder.Substring(os + 4);
                s = remainder.Substring(0, remainder.IndexOf(' '));                     // could have id="0"}
                remainder = remainder.Substring(remainder.IndexOf(' '));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.Id = value;
            }

            os = remainder.IndexOf(" seq=", StringComparison.Ordinal);
            if (os > -1)
            {
                remainder = remainder.Substring(os + 5);
                s = remainder.Substring(0, remainder.IndexOf(' '));                     // could have seq="0"}
                remainder = remainder.Substring(remainder.IndexOf(' '));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.Seq = value;
            }

            // Quoted keys are searched anywhere in remainder, and their key="value" text is
            // removed with Replace rather than cut, so their order does not matter and they stay
            // out of the policy built at the end.
            os = remainder.IndexOf(" geo_dst=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 10);
                currentFirewall.Geo_dst = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" geo_dst=\"" + currentFirewall.Geo_dst + "\"", "");
            }

            os = remainder.IndexOf(" geo_src=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 10);
                currentFirewall.Geo_src = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" geo_src=\"" + currentFirewall.Geo_src + "\"", "");
            }

            os = remainder.IndexOf(" src_user=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 11);
                currentFirewall.User = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" src_user=\"" + currentFirewall.User + "\"", "");
            }

            os = remainder.IndexOf(" msg=\"", StringComparison.Ordinal);                  //Identity agent not running.
            if (os > -1)
            {
                s = remainder.Substring(os + 6);
                currentFirewall.Message = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" msg=\"" + currentFirewall.Message + "\"", "");
            }

            currentFirewall.AppId = 0;
            currentFirewall.App_beh_name = "";
            currentFirewall.App_cat_id = 0;
            currentFirewall.App_ctl_disp = 0;
            currentFirewall.App_name = "";
            currentFirewall.Cat_name = "";
            currentFirewall.Dst_user = "";

            os = remainder.IndexOf(" app_ctl_disp=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 15);
                s = s.Substring(0, s.IndexOf('"'));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.App_ctl_disp = value;
                // The removed text is rebuilt from the parsed number, so it matches only when the
                // value is written as those plain digits; e.g. app_ctl_disp="01" parses to 1, and
                // its text stays in remainder and ends up in Policy.
                remainder = remainder.Replace(" app_ctl_disp=\"" + currentFirewall.App_ctl_disp + "\"", "");
            }

            os = remainder.IndexOf(" app_id=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 9);
                s = s.Substring(0, s.IndexOf('"'));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.AppId = value;
                remainder = remainder.Replace(" app_id=\"" + currentFirewall.AppId + "\"", "");
            }

            os = remainder.IndexOf(" app_cat_id=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 13);
                s = s.Substring(0, s.IndexOf('"'));
                if (!long.TryParse(s, out value)) value = 0;
                currentFirewall.App_cat_id = value;
                remainder = remainder.Replace(" app_cat_id=\"" + currentFirewall.App_cat_id + "\"", "");
            }

            os = remainder.IndexOf(" app_beh_name=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 15);
                currentFirewall.App_beh_name = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" app_beh_name=\"" + currentFirewall.App_beh_name + "\"", "");
            }

            os = remainder.IndexOf(" cat_name=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 11);
                currentFirewall.Cat_name = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" cat_name=\"" + currentFirewall.Cat_name + "\"", "");
            }

            os = remainder.IndexOf(" app_name=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 11);
                currentFirewall.App_name = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" app_name=\"" + currentFirewall.App_name + "\"", "");
            }

            os = remainder.IndexOf(" dst_user=\"", StringComparison.Ordinal);
            if (os > -1)
            {
                s = remainder.Substring(os + 11);
                currentFirewall.Dst_user = s.Substring(0, s.IndexOf("\"", StringComparison.Ordinal));
                remainder = remainder.Replace(" dst_user=\"" + currentFirewall.Dst_user + "\"", "");
            }

            // Whatever was not cut or removed becomes the policy, with outer spaces and
            // parentheses trimmed, e.g. "  (Allow-Out)" gives Allow-Out; any other key=value text
            // still in remainder is kept in it.
            currentFirewall.Policy = remainder.Trim().Trim('(', ')');

            current = currentFirewall;
            return true;
        }
	}
}
