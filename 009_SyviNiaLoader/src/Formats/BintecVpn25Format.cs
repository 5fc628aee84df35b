/*
 * Turns each text line of a VPN router syslog into a typed record that callers read through
 * Current. Parse splits a line at its first ": " into a tab-separated header (device IP,
 * timestamp, facility.priority, service) and a body. It unwraps a msg '...' body and its "repeated
 * N times" suffix into the shared repeats field, then chooses one sub-parser by the body's prefix.
 * Every sub-parser assigns a fresh schema to current, fills the same header fields plus its own
 * fields, and returns false or an Issues result when a field fails. Open and Detect start from a
 * base schema, and Detect parses only the stream's first line.
 */
using System;
using System.Net;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// The FormatSchema attributes list one entry for each schema type that Parse can assign to
	/// current, eight in all.
	/// </summary>
	[Serializable]
	[FormatInfo("Bintec VPN", "Bintec VPN 25", "1.0")]
	[FormatSchema(typeof(BintecVpn25BaseSchema))]
	[FormatSchema(typeof(BintecVpn25NatSchema))]
	[FormatSchema(typeof(BintecVpn25BundleSchema))]
	[FormatSchema(typeof(BintecVpn25DnsdSchema))]
	[FormatSchema(typeof(BintecVpn25SessionSchema))]
	[FormatSchema(typeof(BintecVpn25DhcpSchema))]
	[FormatSchema(typeof(BintecVpn25IkeSchema))]
	[FormatSchema(typeof(BintecVpn25SifSchema))]
	public class BintecVpn25Format : TextFormat
	{
		/// <summary>
		/// Holds the record built by the most recent Parse. It is null before Open and after Close,
		/// and Open and Detect replace it with an empty base schema.
		/// </summary>
		private BintecVpn25BaseSchema current = null;
		/// <summary>
		/// Reset to 0 at the start of every Parse and copied into Repeats by each sub-parser. It is
		/// non-zero only when the body carried a well-formed "repeated N times" suffix.
		/// </summary>
		private int repeats = 0;

		public BintecVpn25Format() : base()
		{
		}

		/// <summary>
		/// Exposes the schema built from the last line as object, so its runtime type tells the
		/// caller which kind of line was parsed.
		/// </summary>
		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			// Creating the schema before base.Open means Current is non-null even before any line
			// has been parsed.
			current = new BintecVpn25BaseSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			// Cleared after base.Close, so Current returns null once the format is closed.
			current = null;
		}

		/// <summary>
		/// Reads only the first line from GetStream and reports whether Parse accepts it. An empty
		/// stream makes ReadLine return null, and a line with no ": " makes Substring throw. Both
		/// land in the catch, which records an Issue and returns false.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				// Disposing the StreamReader also disposes the stream that GetStream returned.
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					current = new BintecVpn25BaseSchema();
					return Parse(reader.ReadLine());
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		/// <summary>
		/// The header must come before the first ": ". The timestamp "MM/dd/yy HH:mm:ss" contains
		/// colons but never a colon followed by a space, so the split falls after the service
		/// field.
		/// </summary>
		protected override bool Parse(string line)
		{
			int splitPos = line.IndexOf(": ", StringComparison.Ordinal);
			string header = line.Substring(0, splitPos);
			string body = line.Substring(splitPos + 2);

            // Resetting here keeps a count from the previous line from leaking into a line that
            // has no repeat suffix.
            repeats = 0;
            if (body.StartsWith("msg", StringComparison.Ordinal))
            {
                // Example: the body `msg 'IKE x' repeated 3 times`. The start marker is " '" and
                // the end marker is the last "' ". The text after the end marker splits into
                // "repeated", "3", "times", which sets repeats to 3, and the body becomes "IKE x".
                int start = body.IndexOf(" '", StringComparison.Ordinal);
                int end = body.LastIndexOf("' ", StringComparison.Ordinal);

                // The start marker must come before the end marker. If the closing quote has no
                // space after it, LastIndexOf returns -1 and the body is left unchanged.
                if (start + 1 < end)
                {
                    string[] summary = body.Substring(end + 2).Split(' ');
                    int count;

                    // Any suffix that is not exactly three tokens of the form "repeated <int>
                    // times" leaves repeats at 0, but the quoted text is still unwrapped.
                    if (summary.Length == 3 && summary[0] == "repeated" && summary[2] == "times" && int.TryParse(summary[1], out count))
                        repeats = count;

                    body = body.Substring(start + 2, end - start - 2);
                }
            }

			// The first match wins. The session test uses Contains rather than StartsWith and runs
			// before the DHCP, IKE and SIF tests, so any body containing "session," is parsed as a
			// session line whatever its prefix.
			if (body.StartsWith("NAT: ", StringComparison.Ordinal))
			{
				current = new BintecVpn25NatSchema();
				return ParseNat(header, body, (BintecVpn25NatSchema)current);
			}
			else if (body.StartsWith("Activate Bundle", StringComparison.Ordinal) || body.StartsWith("Destroy Bundle", StringComparison.Ordinal) || body.StartsWith("Trigger Bundle", StringComparison.Ordinal))
			{
				current = new BintecVpn25BundleSchema();
				return ParseBundle(header, body, (BintecVpn25BundleSchema)current);
			}
			else if (body.StartsWith("ddnsd :", StringComparison.Ordinal) || body.StartsWith("dnsd:", StringComparison.Ordinal) || body.StartsWith("ddnsd:", StringComparison.Ordinal))
			{
				current = new BintecVpn25DnsdSchema();
				return ParseDnsd(header, body, (BintecVpn25DnsdSchema)current);
			}
			else if (body.Contains("session,") || body.StartsWith("TIMEOUT Session", StringComparison.Ordinal))
			{
				current = new BintecVpn25SessionSchema();
				return ParseSession(header, body, (BintecVpn25SessionSchema)current);
			}
			else if (body.StartsWith("DHCP", StringComparison.Ordinal))
			{
				current = new BintecVpn25DhcpSchema();
				return ParseDhcp(header, body, (BintecVpn25DhcpSchema)current);
			}
			else if (body.StartsWith("IKE", StringComparison.Ordinal))
			{
				current = new BintecVpn25IkeSchema();
				return ParseIke(header, body, (BintecVpn25IkeSchema)current);
			}
			else if (body.StartsWith("SIF", StringComparison.Ordinal))
			{
				current = new BintecVpn25SifSchema();
				return ParseSif(header, body, (BintecVpn25SifSchema)current);
			}
			else
			{
				// Base Log
				current = new BintecVpn25BaseSchema();
				// The base schema keeps the whole body as Message, so unrecognised lines are still
				// accepted when their header is valid.
				return ParseBase(header, body, current);
			}
		}

        /// <summary>
        /// Fills only the header fields and stores the unparsed body as Message. The other
        /// sub-parsers repeat this same header block before reading their own fields.
        /// </summary>
        private bool ParseBase(string header, string line, BintecVpn25BaseSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			// A header that does not split into exactly four tab-separated fields returns false
			// without recording an issue.
			if (split.Length != 4)
				return false;

			IPAddress ip;
			// An unparseable device IP is not an error. DeviceIP keeps the schema's default value
			// instead.
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			// The split is limited to the first '.', so "local0.info" gives the facility "local0"
			// and the priority "info", and any further dots stay in the priority.
			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;
			current.Message = line;

			return true;
		}

		/// <summary>
		/// Handles bodies of the form "NAT: &lt;action&gt; on &lt;seven space-separated
		/// tokens&gt;". Only tokens 1, 3, 4 and 6 are read, as Iface, Protocol, the
		/// internal[/translated] endpoint and the external endpoint.
		/// </summary>
		private bool ParseNat(string header, string line, BintecVpn25NatSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;

			// Without " on " the action and the field list cannot be separated, so the line is
			// reported as unsupported.
			int onpos = line.IndexOf(" on ", StringComparison.Ordinal);

			if (onpos == -1)
				return Issues.AddUnsupportedLogLineIssue(line);

			int actionpos = line.IndexOf(": ", StringComparison.Ordinal);
			// The first ": " falls right after "NAT", so the action is the text between it and "
			// on ". For example, "NAT: deleted on ..." gives "deleted".
			string action = line.Substring(actionpos + 2, onpos - actionpos - 2);

			string body = line.Substring(line.IndexOf(" on ", StringComparison.Ordinal) + " on ".Length);
			// Splitting on single spaces means a doubled space adds an empty token and fails the
			// seven-token check.
			string[] split2 = body.Split(new char[] { ' ' });

			if (split2.Length != 7)
				return Issues.AddFieldCountIssue(7, split2.Length, line);

			current.Action = action;

			int value;
			if (!int.TryParse(split2[1], out value))
				return Issues.AddIssue("Iface", split2[1], line);

			current.Iface = value;

			if (!int.TryParse(split2[3], out value))
				return Issues.AddIssue("Protocol", split2[3], line);

			current.Protocol = value;

			// The internal token may carry a translated endpoint after a '/'. Three or more parts
			// are rejected.
			string[] ip2 = split2[4].Split(new char[] { '/' });

			if (ip2.Length > 2)
				return Issues.AddIssue("Internal IP/Translated IP", split2[4], line);

			IPEndPoint ep;
			if (!LoaderSupport.TryParseIPEndPoint(ip2[0], out ep))
				return Issues.AddIssue("InternalIP", ip2[0], line);

			current.InternalIP = ep;

			if (ip2.Length == 2)
			{
				if (LoaderSupport.TryParseIPEndPoint(ip2[1], out ep))
					current.TranslatedIP = ep;
				else
					return Issues.AddIssue("Translated IP", ip2[1], line);
			}
			else
				current.TranslatedIP = new IPEndPoint(IPAddress.Any, 0);

			if (LoaderSupport.TryParseIPEndPoint(split2[6], out ep))
				current.ExternalIP = ep;
			else
				return Issues.AddIssue("External IP", split2[6], line);

			// Message is emptied because the whole body has been moved into typed fields.
			current.Message = "";

			return true;
		}

		/// <summary>
		/// Handles "Activate/Destroy/Trigger Bundle" bodies. It accepts 7 space-separated tokens,
		/// or 10 tokens when a protocol and an endpoint pair follow. Tokens 0 and 1 form the
		/// action, 2 is the number, 4 is the peer and 6 is the traffic.
		/// </summary>
		private bool ParseBundle(string header, string line, BintecVpn25BundleSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;

			string[] body = line.Split(new char[] { ' ' });

			// Both the 7-token and the 10-token shape are accepted, but the issue always reports
			// 10 as the expected count.
			if (body.Length != 7 && body.Length != 10)
				return Issues.AddFieldCountIssue(10, body.Length, line);

			body[3] = body[3].Trim(new char[] { ')', '(' });
			// Trimming removes parentheses from both ends, so "(5)" becomes 5 before int.TryParse.
			body[6] = body[6].Trim(new char[] { ')', '(' });

			current.Action = body[0] + " " + body[1];

			int value;
			if (int.TryParse(body[2], out value))
				current.Number = value;
			else
				return Issues.AddIssue("Number", body[2], line);

			if (int.TryParse(body[4], out value))
				current.Peer = value;
			else
				return Issues.AddIssue("Peer", body[4], line);

			if (int.TryParse(body[6], out value))
				current.Traffic = value;
			else
				return Issues.AddIssue("Traffic", body[6], line);

			if (body.Length == 10)
			{
				if (int.TryParse(body[8], out value))
					current.Protocol = value;
				else
					return Issues.AddIssue("Protocol", body[8], line);

				// The arrow gives the direction. With "->" the left endpoint is the source. With
				// "<-" the left endpoint is the destination and the right one is the source.
				int arrowpos = body[9].IndexOf("->", StringComparison.Ordinal);
				if (arrowpos != -1)
				{
					// Source IP -> Dest IP
					string ip1 = body[9].Substring(0, arrowpos);
					string ip2 = body[9].Substring(arrowpos + 2);

					IPEndPoint ep;
					if (LoaderSupport.TryParseIPEndPoint(ip1, out ep))
						current.SourceIP = ep;
					else
						return Issues.AddIssue("Source IP", ip1, line);

					if (LoaderSupport.TryParseIPEndPoint(ip2, out ep))
						current.DestIP = ep;
					else
						return Issues.AddIssue("Destination IP", ip2, line);
				}
				else
				{
					arrowpos = body[9].IndexOf("<-", StringComparison.Ordinal);
					if (arrowpos != -1)
					{
						// Dest IP <- Source IP
						string ip1 = body[9].Substring(0, arrowpos);
						string ip2 = body[9].Substring(arrowpos + 2);

						IPEndPoint ep;
						if (LoaderSupport.TryParseIPEndPoint(ip1, out ep))
							current.DestIP = ep;
						else
							return Issues.AddIssue("Destination IP", ip1, line);

						if (LoaderSupport.TryParseIPEndPoint(ip2, out ep))
							current.SourceIP = ep;
						else
							return Issues.AddIssue("Source IP", ip2, line);
					}
					else
						return Issues.AddIssue("Source and/or Destination IP", body[9], line);
				}
			}
			else
			{
				// In the 7-token form, Protocol is 0 and both endpoints are Any with port 0, so no
				// value survives from an earlier record.
				current.Protocol = 0;
				current.SourceIP = new IPEndPoint(IPAddress.Any, 0);
				current.DestIP = new IPEndPoint(IPAddress.Any, 0);
			}

			current.Message = "";

			return true;
		}

		/// <summary>
		/// Parses DNS daemon bodies. After the header block it drops everything up to the first ":
		/// " and chooses a branch by the leading keyword. Each branch reads fixed token positions
		/// from a space split. Shapes that do not match fall through to ParseDnsdBase.
		/// </summary>
		private bool ParseDnsd(string header, string line, BintecVpn25DnsdSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;

			// Only the fwd branch sets the forwarding fields, so every other branch relies on
			// these defaults.
			current.ForwardingIP = new IPEndPoint(IPAddress.Any, 0);
			current.ForwardingID = "";

			// Removes the daemon prefix. For "ddnsd : fwd ...", the first ": " is the one after
			// the space, so the rest still starts with "fwd".
			line = line.Substring(line.IndexOf(": ", StringComparison.Ordinal) + 2);

			// fwd 203.0.113.10#1028->203.0.113.20#53 {1c48}, req: DNS_A 22104 
			//      203.0.113.10#1028->203.0.113.20#53 {1c48}: www.site.example
			//      203.0.113.20#53 {1c48}: DNS_ANS(#1): www.site.example IN
			//      static entry may be lost when pending entry expires
			if (line.StartsWith("fwd", StringComparison.Ordinal))
			{
				// Token 1 is the forwarding endpoint, token 3 the forwarding ID, token 5 the
				// server endpoint, token 7 the server ID and token 8 the site.
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				current.Action = "fwd";

				IPEndPoint ep;
				if (LoaderSupport.TryParseIPEndPoint(split2[1], out ep))
					current.ForwardingIP = ep;
				else
					return Issues.AddIssue("Forwarding IP", split2[1], line);

				current.ForwardingID = split2[3];
				current.Message = "";

				current.ResolvedIP = IPAddress.Any;

				if (LoaderSupport.TryParseIPEndPoint(split2[5], out ep))
					current.ServerIP = ep;
				else
					return Issues.AddIssue("Server IP", split2[5], line);

				current.ServerID = split2[7];
				current.Site = WebAddress.Parse(split2[8]);

				return true;
			}
			//    qry 203.0.113.30#53 {0b08}, req: DNS_A 151 www.site.example
			else if (line.StartsWith("qry", StringComparison.Ordinal))
			{
				// In qry lines token 2 is the server endpoint, token 4 the server ID and token 5
				// the site. The rsp and retry branches use the same positions.
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				current.Action = "qry";

				IPEndPoint ep;
				if (LoaderSupport.TryParseIPEndPoint(split2[2], out ep))
					current.ServerIP = ep;
				else
					return Issues.AddIssue("Server IP", split2[2], line);

				current.ServerID = split2[4];
				current.Site = WebAddress.Parse(split2[5]);
				current.ResolvedIP = IPAddress.Any;
				current.Message = "";
				return true;
			}
			// rsp 203.0.113.30#53 {0b08}, IP => 203.0.113.40 WEB
			else if (line.StartsWith("rsp", StringComparison.Ordinal))
			{
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				current.Action = "rsp";

				IPEndPoint ep;
				if (LoaderSupport.TryParseIPEndPoint(split2[2], out ep))
					current.ServerIP = ep;
				else
					return Issues.AddIssue("Server IP", split2[2], line);

				current.ServerID = split2[4];
				current.Site = WebAddress.Parse(split2[5]);
				current.ResolvedIP = IPAddress.Any;
				current.Message = "";
				return true;
			}
			// retry 203.0.113.50#53 {5205}, times 2
			else if (line.StartsWith("retry", StringComparison.Ordinal))
			{
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				current.Action = "retry";

				IPEndPoint ep;
				if (LoaderSupport.TryParseIPEndPoint(split2[2], out ep))
					current.ServerIP = ep;
				else
					return Issues.AddIssue("Server IP", split2[2], line);

				current.ServerID = split2[4];
				// Retry lines name no site, so Site is set to WebAddress.Invalid rather than
				// parsed.
				current.Site = WebAddress.Invalid;
				current.ResolvedIP = IPAddress.Any;
				current.Message = "";
				return true;
			}
			//cache add neg entry w/0 AA for 303.google.com.
			else if (line.StartsWith("cache add neg", StringComparison.Ordinal))
			{
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				// Expects exactly "cache add neg" followed by "for <site>". Any other token count
				// or keyword keeps the whole text as a plain message.
				if (split2.Length != 5 || split2[3] != "for")
					return ParseDnsdBase(line, current);

				current.Action = split2[0] + " " + split2[1] + " " + split2[2];
				current.ResolvedIP = IPAddress.Any;
				// Trim removes the trailing root dot, and any leading dot, from the name before it
				// is parsed as a web address.
				current.Site = WebAddress.Parse(split2[4].Trim(new char[] { '.' }));
				current.ServerIP = new IPEndPoint(IPAddress.Any, 0);
				current.ServerID = "";
				current.Message = "";
				return true;
			}
			//cache add entry w/0 AA, secAuth 203.0.113.60 for www.yahoo.com. <cnames> yahoo.com.
			else if (line.StartsWith("cache add", StringComparison.Ordinal))
			{
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				// Expects five tokens, "cache add <ip> for <site>". Token 2 must be an IP address
				// or an issue is raised.
				if (split2.Length != 5 || split2[3] != "for")
					return ParseDnsdBase(line, current);

				current.Action = split2[0] + " " + split2[1];

				if (IPAddress.TryParse(split2[2], out ip))
					current.ResolvedIP = ip;
				else
					return Issues.AddIssue("Resolved IP", split2[2], line);

				current.Site = WebAddress.Parse(split2[4].Trim(new char[] { '.' }));
				current.ServerIP = new IPEndPoint(IPAddress.Any, 0);
				current.ServerID = "";
				current.Message = "";
				return true;
			}
			//cache neg, secAuth for 0.www.site.example.
			else if (line.StartsWith("cache neg", StringComparison.Ordinal))
			{
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				if (split2.Length != 4 || split2[2] != "for")
					return ParseDnsdBase(line, current);

				current.Action = split2[0] + " " + split2[1];
				current.ResolvedIP = IPAddress.Any;
				current.Site = WebAddress.Parse(split2[3].Trim(new char[] { '.' }));
				current.ServerIP = new IPEndPoint(IPAddress.Any, 0);
				current.ServerID = "";
				current.Message = "";
				return true;
			}
			//cache, authAnswer for www.site.example.
			else if (line.StartsWith("cache", StringComparison.Ordinal))
			{
				string[] split2 = LoaderSupport.ExtractQuotes(line, " ");

				// Expects four tokens, "cache <ip> for <site>". Token 1 becomes ResolvedIP.
				if (split2.Length != 4 || split2[2] != "for")
					return ParseDnsdBase(line, current);

				current.Action = split2[0];

				if (IPAddress.TryParse(split2[1], out ip))
					current.ResolvedIP = ip;
				else
					return Issues.AddIssue("Resolved IP", split2[1], line);

				current.Site = WebAddress.Parse(split2[3].Trim(new char[] { '.' }));
				current.ServerIP = new IPEndPoint(IPAddress.Any, 0);
				current.ServerID = "";
				current.Message = "";
				return true;
			}
			else
				return ParseDnsdBase(line, current);
		}

		/// <summary>
		/// Parses connection-tracking bodies. The action is the text before the first ", ", or
		/// before the first ": " when there is no comma. The rest has "=" turned into ": " and is
		/// split on single spaces. Token 0 must be an IP1-&gt;IP2 pair.
		/// </summary>
		private bool ParseSession(string header, string line, BintecVpn25SessionSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;

			// Split out the action

			// IN: NEW session updated, inbound=17, outbound=0, sid=0xe8270269
			int pos = line.IndexOf(", ", StringComparison.Ordinal);

			if (pos == -1)
				pos = line.IndexOf(": ", StringComparison.Ordinal);

			current.Action = line.Substring(0, pos);

			//open, 203.0.113.70->192.168.115.3 prot: 17   ID: 50e9b240 parent:  25ea0e61
			//NEW session updated, inbound=17, outbound=0, sid=0xe8270269
			string[] split2 = line.Substring(pos + 2).Replace("=", ": ").Split(new char[] { ' ' });

			if (split2.Length < 1)
				return Issues.AddUnsupportedLogLineIssue(line);

			// IP1->IP2
			pos = split2[0].IndexOf("->", StringComparison.Ordinal);
			string ip1 = split2[0].Substring(0, pos);
			string ip2 = split2[0].Substring(pos + 2);

			IPEndPoint ep;
			// Each side is tried as an endpoint first, then as a bare address with port 0.
			if (LoaderSupport.TryParseIPEndPoint(ip1, out ep))
				current.SourceIP = ep;
			else if (IPAddress.TryParse(ip1, out ip))
				current.SourceIP = new IPEndPoint(ip, 0);
			else
				return Issues.AddIssue("Source IP", ip1, line);

			if (LoaderSupport.TryParseIPEndPoint(ip2, out ep))
				current.DestIP = ep;
			else if (IPAddress.TryParse(ip2, out ip))
				current.DestIP = new IPEndPoint(ip, 0);
			else
				return Issues.AddIssue("Destination IP", ip2, line);

			// Defaults are applied before the optional tokens, so a short line ends with protocol
			// 0 and an empty parent.
			current.Protocol = 0;
			current.Parent = "";

			// prot: 17
			if (split2.Length > 1)
			{
				// Token 1 must be exactly "prot:" for token 2 to be read as the protocol number.
				if (split2[1] == "prot:")
				{
					int value;
					if (int.TryParse(split2[2], out value))
						current.Protocol = value;
					else
						return Issues.AddIssue("Protocol", split2[2], line);
				}
				else
					current.Protocol = 0;
			}

			// ID: 50e9b240 parent:  25ea0e61
			if (split2.Length > 3)
			{
				if (split2[3] == "parent:")
				{
					current.Parent = split2[4];
				}
				else
					current.Parent = "unknown";
			}

			current.Message = "";

			return true;
		}

		/// <summary>
		/// Parses DHCP and BOOTP bodies by keyword scanning rather than by fixed positions. Tokens
		/// that follow the keywords are marked as consumed, and every token left unconsumed is
		/// joined back together as the action text.
		/// </summary>
		private bool ParseDhcp(string header, string line, BintecVpn25DhcpSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;
			current.Message = "";

			// DHCP Serv/R: REPLY recv for IP-Address 192.168.115.3 (02-00-4C-4F-4F-50) on ethoa0
			// BOOTP Client  203.0.113.80:68 -> 192.168.115.0:67, txid 1b780705
			// DHCP Serv Rec:SELECTING rcvd for client 192.168.115.3, 00-06-an-33-f9-29 for 1024 seconds on if1000

			string[] entries = line.Split(' ');
			// Removing blank tokens keeps runs of spaces from shifting the neighbour lookups
			// below.
			entries = LoaderSupport.RemoveBlanks(entries);
			int count = entries.Length;
			bool[] consumedFields = new bool[count];

			for (int i = 0; i < count; i++)
				consumedFields[i] = false;

			current.Action = "";
			current.IP = IPAddress.Any;
			current.MAC = "";
			current.Duration = 0;

			// Search for specific keywords and consume them if they exist
			// Any remaining keywords go into the action field
			for (int i = 0; i < count; i++)
			{
				//		IP-Address 192.168.115.3 (02-00-4C-4F-4F-50) on ethoa0
				if (entries[i] == "IP-Address")
				{
					// The IP-Address keyword itself is not consumed, so it stays in the action
					// text and only the address after it is removed.
					if (i + 1 < count)
					{
						if (IPAddress.TryParse(entries[i + 1], out ip))
							current.IP = ip;
						else
							return Issues.AddIssue("IP", entries[i + 1], line);

						consumedFields[i + 1] = true;
					}
				}
				//      for client 192.168.115.3, 00-06-an-33-f9-29 for 1024 seconds on if1000
				else if (entries[i] == "client")
				{
					if (i + 1 < count)
					{
						// A next token that ends with a comma marks the "client <ip>, <mac>" form,
						// which consumes both tokens. Otherwise the single token becomes IP when
						// it parses as an address, and MAC when it does not.
						if (i + 2 < count && entries[i + 1].IndexOf(',') == entries[i + 1].Length - 1)
						{
							if (IPAddress.TryParse(entries[i + 1].Trim(new char[] { ',' }), out ip))
								current.IP = ip;
							else
								return Issues.AddIssue("IP", entries[i + 1], line);

							consumedFields[i + 1] = true;

							current.MAC = entries[i + 2];
							consumedFields[i + 2] = true;
						}
						else
						{
							if (IPAddress.TryParse(entries[i + 1], out ip))
								current.IP = ip;
							else
								current.MAC = entries[i + 1];
            
							consumedFields[i + 1] = true;
						}
					}
				}
				//		for 1024 seconds on if1000
				else if (entries[i] == "for")
				{
					// "for" is consumed with the next two tokens only when the next token is a
					// number. In "for client", the parse fails, so "for" stays in the action.
					if (i + 2 < count)
					{
						long value;
						if (!long.TryParse(entries[i + 1], out value))
							continue;
						else
							current.Duration = value;

						consumedFields[i] = true;
						consumedFields[i + 1] = true;
						consumedFields[i + 2] = true;
					}
				}
			}

			// The fields that havene't been consumed go into the Action field
			string action = "";
			// Worked example: "DHCP Serv Rec:SELECTING rcvd for client <ip>, <mac> for 1024
			// seconds on if1000" sets the IP, the MAC and Duration 1024. The action is left as
			// "DHCP Serv Rec:SELECTING rcvd for client on if1000".
			for (int i = 0; i < count; i++)
			{
				if (!consumedFields[i])
					action += entries[i] + " ";
			}
			action = action.Trim();

			// If every token was consumed, Action keeps the empty string set earlier.
			if (action != "")
				current.Action = action;

			return true;
		}

		/// <summary>
		/// The action is the text before the first ": ", and the body is the text after the second
		/// ": ". Known "key:value" parts are pulled out of the body, and whatever remains becomes
		/// Message.
		/// </summary>
		private bool ParseIke(string header, string line, BintecVpn25IkeSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;
			current.Message = line;

			// IPSec4 : Phase2 established
			int pos = line.IndexOf(": ", StringComparison.Ordinal);
			int pos2 = line.IndexOf(": ", pos + 2, StringComparison.Ordinal);

			current.Action = line.Substring(0, pos);

			string body = line.Substring(pos2 + 2);

			current.Source = IPAddress.Any;
			current.Destination = IPAddress.Any;
			current.SPI = "";
			current.Description = "";

			string value = LoaderSupport.ExtractAKeyValue(body, "Source addr", ' ');

			if (value != null)
			{
				if (!IPAddress.TryParse(value, out ip))
					return Issues.AddIssue("Source IP", value, line);

				current.Source = ip;
				// The removal pattern expects two spaces before the key and no space after the
				// colon. Text in another spacing stays in Message.
				body = body.Replace("  Source addr:" + value, "");
			}

			value = LoaderSupport.ExtractAKeyValue(body, "Destination addr", ' ');

			if (value != null)
			{
				if (!IPAddress.TryParse(value, out ip))
					return Issues.AddIssue("Destination IP", value, line);

				current.Destination = ip;
				body = body.Replace("  Destination addr:" + value, "");
			}

			value = LoaderSupport.ExtractAKeyValue(body, "SPI", ' ');

			if (value != null)
			{
				current.SPI = value;
				body = body.Replace("  SPI:" + value, "");
			}

			pos = body.IndexOf("Description:", StringComparison.Ordinal);

			if (pos != -1)
			{
				// Description takes everything after "Description:" to the end of the body, so it
				// must be the last part of the body.
				current.Description = body.Substring(pos + "Description:".Length);
				body = body.Replace("  Description:" + current.Description, "");
			}

			// This overwrites the full line assigned earlier, so Message holds only the leftover
			// text.
			current.Message = body;

			return true;
		}

		/// <summary>
		/// Locates the "-&gt;" arrow and takes the space-delimited tokens on either side of it as
		/// source and destination. The action is the text between the first ": " and the source
		/// token, and anything after the destination's following space is the message.
		/// </summary>
		private bool ParseSif(string header, string line, BintecVpn25SifSchema current)
		{
			string[] split = LoaderSupport.ExtractQuotes(header, "\t");

			if (split.Length != 4)
				return false;

			IPAddress ip;
			if (IPAddress.TryParse(split[0].Trim(), out ip))
				current.DeviceIP = ip;

			DateTime date;
			if (!TryDateTime(split[1].Trim(), "MM/dd/yy HH:mm:ss", out date))
				return Issues.AddIssue("DateTime", split[1].Trim(), line);

			current.DateTime = date;

			string[] header2 = split[2].Split(new char[] { '.' }, 2);
			current.Facility = header2[0];
			current.Priority = header2[1].Trim();
			current.Service = split[3];
			current.Repeats = repeats;
			current.Message = line;

			//SIF   : open ethoa0[192.168.116.2:10700]->203.0.113.90:2052 
			//SIF   : open ethoa0[192.168.116.2:10704]->203.0.113.90:4065 
			//SIF   : loghead!/Sys/Device/state(1.3.6.1.4.1.272.4.1.21.2.1.1.1.1.2.1)=ok
			current.Action = "";
			current.Source = new IPEndPoint(IPAddress.Any, 0);
			current.SourceName = "";
			current.Destination = new IPEndPoint(IPAddress.Any, 0);
			current.DestinationName = "";
			current.InputInterface = "";
			current.OutputInterface = "";

			// Find the start of the source->dest arrow since action has spaces
			int arrowpos = line.IndexOf("->", StringComparison.Ordinal);
			int sourcespace = line.LastIndexOf(' ', arrowpos - 2);
			// The code needs a space after the destination token, as in the trailing space of the
			// sample lines, because destspace bounds the destination substring.
			int destspace = line.IndexOf(' ', arrowpos + 3);

			string source = line.Substring(sourcespace + 1, arrowpos - sourcespace - 2);
			string dest = line.Substring(arrowpos + 3, destspace - arrowpos - 3);

			// Action the first thing before the source
			int actionpos = line.IndexOf(": ", StringComparison.Ordinal);
			current.Action = line.Substring(actionpos + 2, sourcespace - actionpos - 2);

			int inputintstart = source.IndexOf('[');
			int inputintend = source.IndexOf(']');

			if (inputintstart != -1 && inputintend != -1)
			{
				int portpos = source.IndexOf(':');
				// In the bracketed form, the interface is the text between '[' and the first ':',
				// the name is the text before '[', and the address is the text between that ':'
				// and ']'.
				current.InputInterface = source.Substring(inputintstart + 1, portpos - inputintstart - 1);
				current.SourceName = source.Substring(0, inputintstart);
				source = source.Substring(portpos + 1, inputintend - portpos - 1);
			}

			// Source can be an IP or a hostname
			// Hostname[IP] - already extracted - or, just IP, or just hostname
			// Host with port is not allowed apparently
			IPEndPoint ep;
			// An endpoint with a port is tried first, then a bare address with port 0. A hostname
			// alone fails and raises an issue.
			if (LoaderSupport.TryParseIPEndPoint(source, out ep))
				current.Source = ep;
			else if (IPAddress.TryParse(source, out ip))
				current.Source = new IPEndPoint(ip, 0);
			else
				return Issues.AddIssue("Source IP", source, line);

			int outputintstart = dest.IndexOf('[');
			int outputintend = dest.IndexOf(']');

			if (outputintstart != -1 && outputintend != -1)
			{
				int portpos = dest.IndexOf(':');
				current.OutputInterface = dest.Substring(outputintstart + 1, portpos - outputintstart - 1);
				current.DestinationName = dest.Substring(0, outputintstart);
				dest = dest.Substring(portpos + 1, outputintend - portpos - 1);
			}

			// Destination can be an IP or a hostname
			// Hostname[IP] - already extracted - or, just IP, or just hostname
			// Host with port is not allowed apparently
			if (LoaderSupport.TryParseIPEndPoint(dest, out ep))
				current.Destination = ep;
			else if (IPAddress.TryParse(dest, out ip))
				current.Destination = new IPEndPoint(ip, 0);
			else
				return Issues.AddIssue("Destination IP", dest, line);

			// The rest is the message
			current.Message = line.Substring(destspace + 1);

			return true;
		}

		/// <summary>
		/// Fallback for dnsd lines with no recognised shape. It resets every DNS-specific field and
		/// keeps the text as Message, and it always returns true, so such lines are still accepted.
		/// </summary>
		private bool ParseDnsdBase(string line, BintecVpn25DnsdSchema current)
		{
			current.Action = "";
			current.ResolvedIP = IPAddress.Any;
			current.Site = WebAddress.Invalid;
			current.ServerIP = new IPEndPoint(IPAddress.Any, 0);
			current.ServerID = "";
			current.Message = line;

			current.ForwardingIP = new IPEndPoint(IPAddress.Any, 0);
			current.ForwardingID = "";
			return true;

		}
	}
}
