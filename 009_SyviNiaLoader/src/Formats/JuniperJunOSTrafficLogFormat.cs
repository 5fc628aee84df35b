/*
 * Parses Juniper SRX/JunOS syslog text into one of five reusable schema objects, one for each
 * event kind: session-close flows, failed SSH logins, permitted web-filter URLs, SNMP link traps
 * and IKE phase-1 events. Open allocates all five schemas and Close releases them. Parse routes
 * each trimmed line by substring tests to one of four paths: the positional flow code in Parse
 * itself, NewRTFlowParser for bracketed structured flow lines, NewParser for the other structured
 * events, or IKEParser. Each parser overwrites its schema's fields in place and points Current at
 * it, so a record stays valid only until the next Parse call. Structured bodies are split into
 * key/value pairs by the inherited Extract and read back by name with Field.
 */
namespace SyviNia.Loader.Formats
{
	using System;
	using System.IO;
	using System.Net;

	using SyviNia.Library;
	using SyviNia.Loader.Formats.Schemas;

	[FormatInfo("Juniper", "SRX/JunOS Traffic Log", "")]
	[FormatSchema(typeof(JuniperJunOSTrafficLogSchema))]
	[FormatSchema(typeof(JuniperJunOSTrafficLogFailedLoginSchema))]
	[FormatSchema(typeof(JuniperJunOSTrafficLogWebFilterSchema))]
	[FormatSchema(typeof(JuniperJunOSTrafficLogSNMPSchema))]
	[FormatSchema(typeof(JuniperJunOSTrafficLogIKESchema))]
	[Serializable]
	public class JuniperJunOSTrafficLogFormat : KeyValueFormat
	{
		/// <summary>
		/// Each of these five schemas is created once in Open and reused for every line of its
		/// kind.
		/// </summary>
		private JuniperJunOSTrafficLogSchema currentRT;
		private JuniperJunOSTrafficLogFailedLoginSchema currentFail;
		private JuniperJunOSTrafficLogWebFilterSchema currentWebFilter;
		private JuniperJunOSTrafficLogSNMPSchema currentSNMP;
		private JuniperJunOSTrafficLogIKESchema currentIKE;
		/// <summary>
		/// This is null until a parse succeeds. A failed parse leaves it unchanged, so it can still
		/// reference a schema whose fields the failed attempt has already overwritten.
		/// </summary>
		private Object current;

		public override Object Current
		{
			get
			{
				return current;
			}
		}

		/// <summary>
		/// Current is reset and fresh schemas are created before the base opens the source, so no
		/// record from an earlier run shows through Current.
		/// </summary>
		public override Boolean Open()
		{
			current = null;
			currentRT = new JuniperJunOSTrafficLogSchema();
			currentFail = new JuniperJunOSTrafficLogFailedLoginSchema();
			currentWebFilter = new JuniperJunOSTrafficLogWebFilterSchema();
			currentSNMP = new JuniperJunOSTrafficLogSNMPSchema();
			currentIKE = new JuniperJunOSTrafficLogIKESchema();
			return base.Open();
		}

		/// <summary>
		/// The base is closed first and the schemas are released afterwards, so Current returns
		/// null after Close.
		/// </summary>
		public override void Close()
		{
			base.Close();
			currentIKE = null;
			currentSNMP = null;
			currentRT = null;
			currentWebFilter = null;
			currentFail = null;
			current = null;
		}

		/// <summary>
		/// Samples at most the first 20 lines and accepts the source as soon as one line carries a
		/// flow, structured-data or IKE marker. Reaching the end of the stream earlier just ends
		/// the scan with the result so far.
		/// </summary>
		public override Boolean Detect()
		{
			try
			{
				// Any exception from opening or reading the stream is recorded as an Issue, and
				// detection then reports false.
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					String line = "";
					Int32 lines = 0;
					Boolean result = false;

					while (lines < 20 && !result)
					{
						line = reader.ReadLine();
						if (line == null)
						{
							break;
						}

						result =
							line.Contains("RT_FLOW: ") ||
							line.Contains(" RT_FLOW ") ||
							line.Contains(" [junos@") ||
							line.Contains(" IKE Phase-1: ");

						lines++;
					}

					return result;
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override Boolean Parse(String line)
		{
			// This check runs before Trim, so a line of only spaces passes it and is then rejected
			// by the keyword tests below.
			if (line.Length < 1)
			{
				return false;
			}

			line = line.Trim();

			// Web-filter, SNMP link and SSH login lines all go to NewParser, which tells them
			// apart again using the same keywords.
			if (line.Contains("WEBFILTER_URL_PERMITTED") ||
				line.Contains("SNMP_TRAP_LINK_") ||
				line.Contains("SSHD_LOGIN_FAILED"))
			{
				return NewParser(line);
			}

			// IKE lines carry none of the flow markers checked next, so they must be routed before
			// that gate.
			if (line.Contains(" IKE Phase-1: "))
			{
				return IKEParser(line);
			}

			// Lines without any of these three markers are rejected here without an Issue.
			if (!line.Contains(" RT_FLOW_SESSION_CLOSE") &&
				!line.Contains("APPTRACK_SESSION_CLOSE") &&
				!line.Contains("APPTRACK_SESSION_VOL_UPDATE"))
			{
				return false;
			}

			// A line that starts with "<14>" or ends with "]" is treated as a structured key=value
			// record. Everything else falls through to the positional layout below.
			if (line.StartsWith("<14>", StringComparison.Ordinal) ||
				line.EndsWith("]", StringComparison.Ordinal))
			{
				return NewRTFlowParser(line);
			}

			// Text before "RT_FLOW: " is the syslog header with the timestamp and device. Capping
			// the split at two pieces keeps any later occurrence inside the message.
			String[] parts = line.Split(new String[] { "RT_FLOW: " }, 2, StringSplitOptions.None);
			if (parts.Length != 2)
			{
				return false;
			}

			String[] rest = parts[0].Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			DateTime date;
			// A first header token containing T is read as an ISO 8601 timestamp followed by the
			// device name. Otherwise the header is month, day, time, device.
			if (rest[0].Contains("T"))
			{
				if (!LoaderSupport.TryISO8601DateTime(rest[0], out date))
				{
					return Issues.AddIssue("Date/Time", rest[0], line);
				}

				currentRT.DeviceName = rest[1];
			}
			else
			{
				// The classic stamp has no year, so the year at parse time is prepended. The
				// month, day and time tokens become year/month/day time, which is matched with
				// yyyy/MMM/d HH:mm:ss.
				String dt = String.Format("{0}/{1}/{2} {3}",
					DateTime.Now.Year, rest[0], rest[1], rest[2]);

				if (!TryDateTime(dt, "yyyy/MMM/d HH:mm:ss", out date))
				{
					return Issues.AddIssue("Date/Time", dt, line);
				}

				currentRT.DeviceName = rest[3];
			}
			currentRT.DateTime = date;
			// The type is fixed rather than read from the line, whichever of the three accepted
			// markers let the line through.
			currentRT.LogType = "RT_FLOW_SESSION_CLOSE";

			parts[1] = parts[1].Substring(23); // remove extra logging details

			// Text before the first ": " is the message name. The remainder is a
			// single-space-separated positional list.
			String[] header = parts[1].Split(new String[] { ": " }, 2, StringSplitOptions.None);
			if (header.Length != 2)
			{
				return false;
			}

			currentRT.Message = header[0].Trim();

			// Indices 0 through 12 are read unconditionally: endpoints, application, NAT
			// endpoints, two NAT rules, protocol, policy, two zones, session id, sent counters,
			// received counters and duration.
			String[] values = header[1].Split(new Char[] { ' ' });
			if (values.Length < 13)
			{
				return false;
			}

			// Endpoints start blank, so a half that fails to parse below leaves a blank endpoint
			// rather than the previous line's value.
			currentRT.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
			currentRT.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
			currentRT.TranslatedSource = new IPEndPoint(IPHelper.Blank, 0);
			currentRT.TranslatedDestination = new IPEndPoint(IPHelper.Blank, 0);

			IPEndPoint endpoint;
			// values[0] has the form source->destination, and each half is an address:port
			// endpoint.
			String[] srcDestPorts = values[0].Split(new String[] { "->" }, 2, StringSplitOptions.None);
			if (IPHelper.TryParseEndPoint(srcDestPorts[0], out endpoint))
			{
				currentRT.SourceIPPort = endpoint;
			}

			if (IPHelper.TryParseEndPoint(srcDestPorts[1], out endpoint))
			{
				currentRT.DestinationIPPort = endpoint;
			}

			currentRT.Application = values[1];

			String[] translatedPorts = values[2].Split(new String[] { "->" }, 2, StringSplitOptions.None);
			if (IPHelper.TryParseEndPoint(translatedPorts[0], out endpoint))
			{
				currentRT.TranslatedSource = endpoint;
			}

			if (IPHelper.TryParseEndPoint(translatedPorts[1], out endpoint))
			{
				currentRT.TranslatedDestination = endpoint;
			}

			currentRT.SourceNatRule = values[3];
			currentRT.DestinationNatRule = values[4];

			Int32 intValue;
			if (!Int32.TryParse(values[5], out intValue))
			{
				intValue = 0;
			}
			currentRT.Protocol = intValue;

			currentRT.Policy = values[6];
			currentRT.SourceZone = values[7];
			currentRT.DestinationZone = values[8];
			currentRT.SessionID = values[9];

			Int64 longValue;
			// Counters are written as packets(bytes). For example, "12(3400)" is trimmed to
			// "12(3400" and split into 12 packets and 3400 bytes. Unparsable numbers become 0.
			String[] sent = values[10].Trim(new Char[] { ')' }).Split(new Char[] { '(' });
			if (!Int64.TryParse(sent[0], out longValue))
			{
				longValue = 0;
			}
			currentRT.PacketsSent = longValue;

			if (!Int64.TryParse(sent[1], out longValue))
			{
				longValue = 0;
			}
			currentRT.BytesSent = longValue;

			String[] received = values[11].Trim(new Char[] { ')' }).Split(new Char[] { '(' });
			if (!Int64.TryParse(received[0], out longValue))
			{
				longValue = 0;
			}
			currentRT.PacketsReceived = longValue;

			if (!Int64.TryParse(received[1], out longValue))
			{
				longValue = 0;
			}
			currentRT.BytesReceived = longValue;
			// Size is total traffic in both directions, for example 3400 sent plus 5600 received
			// gives 9000.
			currentRT.Size = currentRT.BytesSent + currentRT.BytesReceived;

			if (!Int64.TryParse(values[12], out longValue))
			{
				longValue = 0;
			}
			// Duration is whole seconds converted to ticks: 42 becomes 42 × 10,000,000 ticks.
			currentRT.Duration = new TimeSpan(longValue * TimeSpan.TicksPerSecond);

			// Optional fields are reset first, so a short line does not inherit them from the
			// previous record in the reused schema.
			currentRT.Application2 = "";
			currentRT.NestedApplication = "";
			currentRT.Username = "";
			currentRT.Role = "";
			currentRT.PacketIncomingInterface = "";
			currentRT.Denied = false;
			currentRT.Encrypted = false;
			currentRT.ServiceName = "";

			// With 17 or more values, indices 13 to 16 hold the second application, the nested
			// application, user(role) and the incoming interface. Exactly 18 values adds a denied
			// flag, which is set for anything but "No".
			if (values.Length >= 17)
			{
				currentRT.Application2 = values[13];
				currentRT.NestedApplication = values[14];

				String[] userRole = values[15].Trim(new Char[] { ')' }).Split(new Char[] { '(' });
				currentRT.Username = userRole[0];
				currentRT.Role = userRole[1];

				currentRT.PacketIncomingInterface = values[16];
				currentRT.Denied = false;

				if (values.Length == 18)
				{
					currentRT.Denied = values[17] != "No";
				}
			}

			current = currentRT;
			return true;
		}

		private Boolean NewParser(String line)
		{
			// A leading "<...>" tag is removed up to and including the first space.
			if (line.StartsWith("<", StringComparison.Ordinal))
			{
				line = line.Substring(line.IndexOf(' ') + 1);
			}

			String[] parts = line.Split(new String[] { " [junos@" }, 2, StringSplitOptions.None);
			if (parts.Length != 2)
			{
				return false;
			}

			String rest = parts[0];
			// When a tab is present, only the text from the last tab on is kept, and its first
			// space-delimited token is dropped, leaving the timestamp and device at the front.
			if (rest.Contains("\t"))
			{
				rest = rest.Substring(rest.LastIndexOf('\t'));
				rest = rest.Substring(rest.IndexOf(' ') + 1);
			}

			String[] restParts = rest.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			DateTime date;
			String device = "";
			// The header rules match Parse: an ISO timestamp then the device, or month, day and
			// time with the current year, then the device.
			if (restParts[0].Contains("T"))
			{
				if (!LoaderSupport.TryISO8601DateTime(restParts[0], out date))
				{
					return Issues.AddIssue("Date/Time", restParts[0], line);
				}

				device = restParts[1];
			}
			else
			{
				String dt = String.Format("{0}/{1}/{2} {3}",
					DateTime.Now.Year, restParts[0], restParts[1], restParts[2]);

				if (!TryDateTime(dt, "yyyy/MMM/d HH:mm:ss", out date))
				{
					return Issues.AddIssue("Date/Time", dt, line);
				}

				device = restParts[3];
			}

			// ind is the index just past the quote that precedes "] ", so the body keeps that
			// closing quote. If the marker is absent, IndexOf gives -1, ind becomes 0, and the end
			// falls back to the string length minus two.
			Int32 ind = parts[1].IndexOf("\"] ", StringComparison.Ordinal) + 1;
			if (ind == 0)
			{
				ind = parts[1].Length - 2;
			}
			// The body starts after the first space, which skips the junos@ identifier token that
			// opens the structured part.
			String body = parts[1].Substring(parts[1].IndexOf(' ') + 1, ind - (parts[1].IndexOf(' ') + 1));

			if (line.Contains("SSHD_LOGIN_FAILED"))
			{
				currentFail.DateTime = date;
				currentFail.DeviceName = device;

				// Extract splits the body into space-separated key=value pairs, which Field then
				// reads by name.
				Extract(body, " ", "=", '\0', '"', false, false);
				currentFail.User = Field("username");

				IPAddress address;
				// An unparsable source address rejects the whole line as an Issue. These events
				// have no blank-address fallback.
				if (!IPAddress.TryParse(Field("source-address"), out address))
				{
					return Issues.AddIssue("Source-Address", Field("source-address"), line);
				}
				currentFail.SourceAddress = address;

				current = currentFail;
				return true;
			}

			if (line.Contains("WEBFILTER_URL_PERMITTED"))
			{
				currentWebFilter.DateTime = date;
				currentWebFilter.DeviceName = device;

				Extract(body, " ", "=", '\0', '"', false, false);

				// Address and port arrive as separate fields and are joined as address:port for
				// endpoint parsing.
				String field = Field("source-address") + ":" + Field("source-port");
				IPEndPoint ipendpoint;
				if (!IPHelper.TryParseEndPoint(field, out ipendpoint))
				{
					return Issues.AddIssue("SourceIPPort", field, line);
				}
				currentWebFilter.SourceIPPort = ipendpoint;

				field = Field("destination-address") + ":" + Field("destination-port");
				if (!IPHelper.TryParseEndPoint(field, out ipendpoint))
				{
					return Issues.AddIssue("DestinationIPPort", field, line);
				}
				currentWebFilter.DestinationIPPort = ipendpoint;

				currentWebFilter.Category = Field("name");
				currentWebFilter.Reason = Field("error-message");
				currentWebFilter.Profile = Field("profile-name");
				currentWebFilter.Size = 0;

				WebAddress webAddr = WebAddress.Invalid;
				String site = Field("object-name");
				if (Field("destination-port") == "443") // HTTPS
				{
					site = "https://" + site;
				}
				else
				{
					site = "http://" + site;
				}

				site = site + Field("pathname");
				if (!WebAddress.TryParse(site, out webAddr))
				{
					webAddr = WebAddress.Parse("invalid:" + site); // hack
				}

				currentWebFilter.Site = webAddr;

				// A literal "N/A" username is stored as an empty string.
				site = Field("username");
				if (site == "N/A")
				{
					site = "";
				}

				currentWebFilter.User = site;

				currentWebFilter.Role = Field("roles");

				current = currentWebFilter;
				return true;
			}

			if (line.Contains("SNMP_TRAP_LINK_"))
			{
				currentSNMP.DateTime = date;
				currentSNMP.DeviceName = device;

				Extract(body, " ", "=", '\0', '"', false, false);

				Int32 i = 0;
				// A non-integer interface index rejects the line as an Issue.
				if (!Int32.TryParse(Field("snmp-interface-index"), out i))
				{
					return Issues.AddIssue("snmp-interface-index",
						Field("snmp-interface-index"), line);
				}
				currentSNMP.SnmpInterfaceIndex = i;
				currentSNMP.AdminStatus = Field("admin-status");
				currentSNMP.OperationalStatus = Field("operational-status");
				currentSNMP.InterfaceName = Field("interface-name");

				current = currentSNMP;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The text before " IKE Phase-1: " supplies the time and device, and the bracketed part
		/// starting at "[local_id" holds key=value pairs separated by commas.
		/// </summary>
		private Boolean IKEParser(String line)
		{
			if (line.StartsWith("<", StringComparison.Ordinal))
			{
				line = line.Substring(line.IndexOf(' ') + 1);
			}

			// The exchange mode appears as ", Exchange Mode: x" instead of key=value. Rewriting it
			// to ", Exchange_Mode=x" lets Extract pick it up with the other pairs.
			if (line.Contains(" Exchange Mode:"))
			{
				line = line.Replace(", Exchange Mode:", ", Exchange_Mode=");
			}

			String[] parts = line.Split(new String[] { " IKE Phase-1: " }, 2, StringSplitOptions.None);
			if (parts.Length != 2)
			{
				return false;
			}

			String rest = parts[0];
			if (rest.Contains("\t"))
			{
				rest = rest.Substring(rest.LastIndexOf('\t'));
				rest = rest.Substring(rest.IndexOf(' ') + 1);
			}

			String[] restParts = rest.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			DateTime date;
			String device = "";
			if (restParts[0].Contains("T"))
			{
				if (!LoaderSupport.TryISO8601DateTime(restParts[0], out date))
				{
					return Issues.AddIssue("Date/Time", restParts[0], line);
				}

				device = restParts[1];
			}
			else
			{
				String dt = String.Format("{0}/{1}/{2} {3}",
					DateTime.Now.Year, restParts[0], restParts[1], restParts[2]);

				if (!TryDateTime(dt, "yyyy/MMM/d HH:mm:ss", out date))
				{
					return Issues.AddIssue("Date/Time", dt, line);
				}

				device = restParts[3];
			}

			// Starting two characters past " [local_id" skips the space and the bracket, so the
			// body begins at "local_id=". Trailing brackets are trimmed.
			String body = parts[1].Substring(parts[1].IndexOf(" [local_id", StringComparison.Ordinal) + 2).TrimEnd(new Char[] { ']' });
			Extract(body, ", ", "=", '\0', '"', false, false);
			currentIKE.DateTime = date;
			currentIKE.DeviceName = device;
			currentIKE.Local_id = Field("local_id");
			currentIKE.Remote_id = Field("remote_id");
			currentIKE.Exchange_Mode = Field("Exchange_Mode");
			currentIKE.Size = 0;

			// The local endpoint is stored as the source and the remote endpoint as the
			// destination. Either one failing to parse rejects the line.
			String field = Field("local_ip") + ":" + Field("local_port");
			IPEndPoint ipendpoint;
			if (!IPHelper.TryParseEndPoint(field, out ipendpoint))
			{
				return Issues.AddIssue("SourceIPPort", field, line);
			}
			currentIKE.SourceIPPort = ipendpoint;

			field = Field("remote_ip") + ":" + Field("remote_port");
			if (!IPHelper.TryParseEndPoint(field, out ipendpoint))
			{
				return Issues.AddIssue("DestinationIPPort", field, line);
			}
			currentIKE.DestinationIPPort = ipendpoint;

			current = currentIKE;
			return true;
		}

		private Boolean NewRTFlowParser(String line)
		{
			if (line.StartsWith("<", StringComparison.Ordinal))
			{
				line = line.Substring(line.IndexOf(' ') + 1);
			}

			// Everything from the first "\"]" on is cut off. A line without that marker is
			// reported as unsupported with the unmodified OriginalLogLine.
			Int32 ind = line.IndexOf("\"]", StringComparison.Ordinal);
			if (ind == -1)
			{
				return Issues.AddUnsupportedLogLineIssue(OriginalLogLine);
			}
			line = line.Substring(0, ind);

			// The split is at the first " RT_FLOW". For "... RT_FLOW - RT_FLOW_SESSION_CLOSE
			// [junos@...", parts[1] is " - RT_FLOW_SESSION_CLOSE [junos@...", which the code below
			// reduces to the bare event name.
			String[] parts = line.Split(new String[] { " RT_FLOW" }, 2, StringSplitOptions.None);
			if (parts.Length != 2)
			{
				return false;
			}

			String rest = parts[0];
			if (rest.Contains("\t"))
			{
				rest = rest.Substring(rest.LastIndexOf('\t'));
				rest = rest.Substring(rest.IndexOf(' ') + 1);
			}

			String[] restParts = rest.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			DateTime date;
			String device = "";
			if (restParts[0].Contains("T"))
			{
				if (!LoaderSupport.TryISO8601DateTime(restParts[0], out date))
				{
					return Issues.AddIssue("Date/Time", restParts[0], line);
				}

				device = restParts[1];
			}
			else
			{
				String dt = String.Format("{0}/{1}/{2} {3}",
					DateTime.Now.Year, restParts[0], restParts[1], restParts[2]);

				if (!TryDateTime(dt, "yyyy/MMM/d HH:mm:ss", out date))
				{
					return Issues.AddIssue("Date/Time", dt, line);
				}

				device = restParts[3];
			}

			currentRT.DateTime = date;
			currentRT.DeviceName = device;

			Int32 bracket = parts[1].IndexOf(" [junos", StringComparison.Ordinal);
			String logType = parts[1].Substring(0, bracket).Trim();
			if (logType.StartsWith("- ", StringComparison.Ordinal))
			{
				// synced: - RT_FLOW_SESSION_CREATE [junos@ -
				logType = logType.Substring(2);
			}
			currentRT.LogType = logType;

			// Adding 2 to bracket skips the space and "[", and trailing brackets are trimmed,
			// leaving the junos@ token followed by the key=value pairs.
			String body = parts[1].Substring(bracket + 2).TrimEnd(new Char[] { ']' });
			body = body.Substring(body.IndexOf(' ') + 1); // remove junos@######.###.1.#.#.### token-type="#"
			Extract(body, " ", "=", '\0', '"', false, false);

			// Structured flow records carry no free-text message, so Message is cleared instead of
			// keeping the previous line's value.
			currentRT.Message = "";
			currentRT.Reason = Field("reason");

			String addressPort = Field("source-address") + ":" + Field("source-port");
			IPEndPoint endpoint;
			if (!IPHelper.TryParseEndPoint(addressPort, out endpoint))
			{
				return Issues.AddIssue("SourceIPPort", addressPort, line);
			}
			currentRT.SourceIPPort = endpoint;

			addressPort = Field("destination-address") + ":" + Field("destination-port");
			if (!IPHelper.TryParseEndPoint(addressPort, out endpoint))
			{
				return Issues.AddIssue("DestinationIPPort", addressPort, line);
			}
			currentRT.DestinationIPPort = endpoint;

			currentRT.Application2 = Field("application");
			currentRT.NestedApplication = Field("nested-application");
			currentRT.SourceNatRule = Field("src-nat-rule-name");
			currentRT.DestinationNatRule = Field("dst-nat-rule-name");
			currentRT.Policy = Field("policy-name");
			currentRT.SourceZone = Field("source-zone-name");
			currentRT.DestinationZone = Field("destination-zone-name");
			currentRT.Role = Field("roles");
			currentRT.SessionID = Field("session-id-32");

			// Unlike the positional layout, an unparsable NAT endpoint rejects the line instead of
			// falling back to a blank endpoint.
			addressPort = Field("nat-source-address") + ":" + Field("nat-source-port");
			if (!IPHelper.TryParseEndPoint(addressPort, out endpoint))
			{
				return Issues.AddIssue("nat-source-IP and Port", addressPort, line);
			}
			currentRT.TranslatedSource = endpoint;

			addressPort = Field("nat-destination-address") + ":" + Field("nat-destination-port");
			if (!IPHelper.TryParseEndPoint(addressPort, out endpoint))
			{
				return Issues.AddIssue("nat-destination-IP and Port", addressPort, line);
			}
			currentRT.TranslatedDestination = endpoint;

			Int32 intValue;
			if (!Int32.TryParse(Field("protocol-id"), out intValue))
			{
				intValue = 0;
			}
			currentRT.Protocol = intValue;

			String user = Field("username");
			if (user == "N/A")
			{
				user = "";
			}
			currentRT.Username = user;

			currentRT.PacketIncomingInterface = Field("packet-incoming-interface");
			// Any value other than exactly "No" counts as encrypted.
			currentRT.Encrypted = Field("encrypted") != "No";
			currentRT.ServiceName = Field("service-name");

			Int64 longValue;
			// Client-side counters become the sent values and server-side counters the received
			// values. Unparsable numbers become 0.
			if (!Int64.TryParse(Field("packets-from-client"), out longValue))
			{
				longValue = 0;
			}
			currentRT.PacketsSent = longValue;

			if (!Int64.TryParse(Field("bytes-from-client"), out longValue))
			{
				longValue = 0;
			}
			currentRT.BytesSent = longValue;

			if (!Int64.TryParse(Field("packets-from-server"), out longValue))
			{
				longValue = 0;
			}
			currentRT.PacketsReceived = longValue;

			if (!Int64.TryParse(Field("bytes-from-server"), out longValue))
			{
				longValue = 0;
			}
			currentRT.BytesReceived = longValue;
			currentRT.Size = currentRT.BytesSent + currentRT.BytesReceived;

			if (!Int64.TryParse(Field("elapsed-time"), out longValue))
			{
				longValue = 0;
			}
			currentRT.Duration = new TimeSpan(longValue * TimeSpan.TicksPerSecond);

			current = currentRT;
			return true;
		}
	}
}
