/*
 * Parses Netscaler syslog lines of several event kinds, sending each line by a marker substring to
 * its own parser. Open creates one record per kind; every parser overwrites its record in place
 * and points current at it, so Current exposes the record of the last successfully parsed line,
 * and Close drops them all. Parsers pull key/value pairs with the base Extract and read them with
 * Field and Contains. GetDateTime reads those stored fields too (Start_time, cs5), so each parser
 * must Extract, or clear fieldIndexes, before asking for the date.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("Citrix", "Netscaler Syslog")]
	[FormatSchema(typeof(NetscalerSyslogVPNSchema))]
	[FormatSchema(typeof(NetscalerSyslogUICMDEXESchema))]
	[FormatSchema(typeof(NetscalerSyslogTCPSchema))]
	[FormatSchema(typeof(NetscalerSyslogAPPFWDSchema))]
	[FormatSchema(typeof(NetscalerSyslogHandShakeSchema))]
	[FormatSchema(typeof(NetscalerSyslogHTTPSchema))]
	[FormatSchema(typeof(NetscalerSyslogVPNSessionSchema))]

	public class NetscalerSyslogFormat : KeyValueFormat
	{
		/// <summary>
		/// One reusable record per event kind; any field a parser does not set keeps the value from
		/// that kind's previous line.
		/// </summary>
		NetscalerSyslogVPNSchema currentVPNStats;
		NetscalerSyslogUICMDEXESchema currentCMD;
		NetscalerSyslogTCPSchema currentTCPData;
		NetscalerSyslogAPPFWDSchema currentAPPFWDData;
		NetscalerSyslogSSLVPNMsgSchema currentSSLVPNMSG;
		NetscalerSyslogHandShakeSchema currentHandShake;
		NetscalerSyslogHTTPSchema currentHTTP;
		NetscalerSyslogVPNSessionSchema currentVPNSession;

		/// <summary>
		/// The per-kind record produced by the last successful parse; null after Open until a line
		/// is accepted.
		/// </summary>
		object current;

		public NetscalerSyslogFormat()
		{

		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = null;
			currentVPNStats = new NetscalerSyslogVPNSchema();
			currentCMD = new NetscalerSyslogUICMDEXESchema();
			currentTCPData = new NetscalerSyslogTCPSchema();
			currentAPPFWDData = new NetscalerSyslogAPPFWDSchema();
			currentSSLVPNMSG = new NetscalerSyslogSSLVPNMsgSchema();
			currentHandShake = new NetscalerSyslogHandShakeSchema();
			currentHTTP = new NetscalerSyslogHTTPSchema();
			currentVPNSession = new NetscalerSyslogVPNSessionSchema();

			return base.Open();
		}

		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					string line = sr.ReadLine();
					// A first line starting with '#' or with the 'ClientUsername,' header is
					// rejected and any other first line is accepted; an empty stream makes
					// ReadLine return null, and that exception is recorded as an issue.
					if (line.StartsWith("#", StringComparison.Ordinal))
						return false;
					if (line.StartsWith("ClientUsername,", StringComparison.Ordinal))
						return false;
					return true;
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

		public override void Close()
		{
			base.Close();

			current = null;
			currentVPNStats = null;
			currentCMD = null;
			currentTCPData = null;
			currentAPPFWDData = null;
			currentSSLVPNMSG = null;
			currentHandShake = null;
			currentHTTP = null;
			currentVPNSession = null;
		}

		/// <summary>
		/// Returns IPHelper.Blank for the literal 'Mapped Ip', for any text containing 'xx', and
		/// for anything IPAddress.TryParse rejects.
		/// </summary>
		IPAddress GetIP(string IP)
		{
			if (IP == "Mapped Ip" || IP.Contains("xx"))
				return IPHelper.Blank;

			IPAddress ip;
			if (!IPAddress.TryParse(IP, out ip))
				ip = IPHelper.Blank;

			return ip;
		}
		/// <summary>
		/// Text with a colon is read as 'address:port' by LoaderSupport.TryParseIPEndPoint, and its
		/// out value is returned whatever the outcome. Other text becomes an endpoint with port 0,
		/// using IPHelper.Blank when the address does not parse.
		/// </summary>
		IPEndPoint GetIPEndPoint(string IP)
		{
			if (IP == "Mapped Ip" || IP.Contains("xx"))
				return new IPEndPoint(IPHelper.Blank, 0);

			if (IP.Contains(":"))
			{
				IPEndPoint ipEP;
				LoaderSupport.TryParseIPEndPoint(IP.Trim(), out ipEP);
				return ipEP;
			}

			IPAddress ip;
			if (!IPAddress.TryParse(IP, out ip))
				ip = IPHelper.Blank;

			return new IPEndPoint(ip, 0);
		}


		/// <summary>
		/// Null or empty text reads as zero, so optional counters may be absent; any other text
		/// must be a valid number, as Int64.Parse throws otherwise.
		/// </summary>
		long GetLong(string data)
		{
			if (data == null || data == "")
				return 0;

			return Int64.Parse(data);
		}

		/// <summary>
		/// Same rule as GetLong: empty reads as zero, and Single.Parse throws on other unreadable
		/// text.
		/// </summary>
		float Getfloat(string data)
		{
			if (data == null || data == "")
				return 0;

			return Single.Parse(data);
		}

		/// <summary>
		/// Tries three sources in order: a Start_time field from the last Extract (data is then
		/// ignored), a ' GMT ' marker in data, and finally the leading tokens of data. It returns
		/// false when data yields fewer than two tokens; when the chosen text does not parse, an
		/// issue is recorded and its result is returned.
		/// </summary>
		bool GetDateTime(string data, out DateTime date)
		{
			date = DateTime.MinValue;

			if (Contains("Start_time"))
			{
				string d = this.Field("Start_time").Trim();
				if (d.EndsWith(" GMT", StringComparison.Ordinal))
					d = d.Substring(0, d.Length - 4);

				// A value shaped 'D:HH:mm:ss' is split at its first colon into 'D' and 'HH:mm:ss'
				// and tried as 'D HH:mm:ss'; the untouched value is the fallback.
				string[] s = LoaderSupport.SplitOnFirst(d, ":");
				if (LoaderSupport.TryDateTime(s[0] + " " + s[1], out date))
					return true;

				if (LoaderSupport.TryDateTime(d, out date))
					return true;

				return this.Issues.AddIssue("Start Time", this.Field("Start_time").Trim(), this.OriginalLogLine);
			}

			// for GMT times in format 	2012-02-13 11:16:24 GMT 06/02/2012:09:51:57 
			if (data.Contains(" GMT "))
			{
				// Only the text before the last ' GMT ' counts, and its last space-separated token
				// is the timestamp. That token is parsed like Start_time: first split at the first
				// colon, then whole.
				string temp = data.Substring(0, data.LastIndexOf(" GMT ", StringComparison.Ordinal));

				string[] arr = temp.Split(' ');
				temp = arr[arr.Length - 1];

				string[] s = LoaderSupport.SplitOnFirst(temp, ":");
				if (LoaderSupport.TryDateTime(s[0] + " " + s[1], out date))
					return true;

				if (LoaderSupport.TryDateTime(temp, out date))
					return true;

				return this.Issues.AddIssue("GMT Date", temp, this.OriginalLogLine);
			}

			string[] tokens;
			// Tab-separated text is split on tabs, other text on spaces; a single token gives
			// false without recording an issue.
			if (data.Contains("\t"))
			{
				tokens = LoaderSupport.ExtractStrings(data.Trim(), "\t");
			}

			else
			{
				tokens = LoaderSupport.ExtractStrings(data.Trim(), " ");
			}


			if (tokens.Length > 1)
			{



				// A first token holding a colon is a complete timestamp. It is tried with the
				// format's own TryDateTime first, then in the split-at-first-colon form.
				if (tokens[0].Contains(":"))
				{
					if (!this.TryDateTime(tokens[0], out date))
					{
						string[] s = LoaderSupport.SplitOnFirst(tokens[0], ":");
						if (!LoaderSupport.TryDateTime(s[0] + " " + s[1], out date))
							return this.Issues.AddIssue("DateTime", tokens[0], this.OriginalLogLine);
					}
					return true;
				}
				else
				{
					// Otherwise the first three tokens are month name, day and time with no year,
					// as in 'Mmm dd HH:mm:ss'. The year comes from cs5 when the last Extract found
					// one, else from the current clock, giving 'yyyy-Mmm-dd HH:mm:ss' for parsing.
					if (tokens.Length < 3)
						return this.Issues.AddIssue("DateTime not found", "", this.OriginalLogLine);

					string year = DateTime.Now.Year.ToString();

					if (Contains("cs5"))
						year = Field("cs5");

					string dateTimeString = string.Format("{0}-{1}-{2} {3}", year, tokens[0], tokens[1], tokens[2]);
					if (!LoaderSupport.TryDateTime(dateTimeString, "yyyy-MMM-dd HH:mm:ss", out date))
						return this.Issues.AddIssue("Date/Time", dateTimeString, this.OriginalLogLine);
				}
				return true;

			}

			return false;
		}





		/// <summary>
		/// Before dispatch, ' : default' is dropped and a double space after ' : ' is collapsed so
		/// the markers below match. The first check that matches decides the parser, so a line
		/// carrying several markers goes to the earlier one; lines with no known marker return
		/// false.
		/// </summary>
		protected override bool Parse(string line)
		{
			if (line.Contains(" : default "))
				line = line.Replace(" : default", " :");

			if (line.Contains(" :  "))
				line = line.Replace(" :  ", " : ");

			if (line.Contains(" : SSLVPN UDPFLOWSTAT") || line.Contains(" : SSLVPN TCPCONNSTAT") || line.Contains(" : SSLVPN ICAEND_CONNSTAT"))
				return ParseSSLVPNStats(line);


			if (line.Contains(" : SSLVPN LOGIN ") || line.Contains(" : SSLVPN LOGOUT"))
				return ParseVPNSession(line);

			if (line.Contains(" : SSLLOG SSL_HANDSHAKE_SUCCESS"))
				return ParseHandShake(line);

			if (line.Contains(" : SSLVPN HTTPREQUEST"))
				return ParseHTTPRequest(line);

			if (line.Contains(" : TCP "))
				return ParseTCP(line);

			if (line.Contains(" : UI CMD_EXECUTED") || line.Contains(" : GUI CMD_EXECUTED"))
				return ParseCMDEXE(line);

			if (line.Contains(" : APPFW") || line.Contains("|APPFW|"))
				return ParseAPPFW(line);

			return false;
		}



		/// <summary>
		/// Cuts the line forward marker by marker instead of extracting key/value pairs. Each added
		/// constant is the length of the marker it follows: ' : Context ' 11, '- SessionId: ' 13,
		/// 'User ' 5, 'Group(s) ' 9, ' : Vserver ' 11. Values are read in order: Context,
		/// SessionId, site, User, Group(s), Vserver, timestamp, HTTP method and path.
		/// </summary>
		private bool ParseHTTPRequest(string line)
		{
			if (!line.Contains(" : SSLVPN HTTPREQUEST "))
				return false;

			line = line.Substring(line.IndexOf(" : Context ", StringComparison.Ordinal) + 11);
			int index = line.IndexOf(" ", StringComparison.Ordinal);
			currentHTTP.Context = line.Substring(0, index);

			// The source address is the part of Context after its '@'; without an '@', IndexOf
			// gives -1, so the whole Context is parsed.
			currentHTTP.Source = this.GetIP(currentHTTP.Context.Substring(currentHTTP.Context.IndexOf("@", StringComparison.Ordinal) + 1));

			line = line.Substring(line.IndexOf("- SessionId: ", StringComparison.Ordinal) + 13);
			index = line.IndexOf("- ", StringComparison.Ordinal);
			currentHTTP.SessionId = Int64.Parse(line.Substring(0, index));

			line = line.Substring(index + 2);
			index = line.IndexOf(" ", StringComparison.Ordinal);
			// The token after the session id is the site, which is later joined to the request
			// path to form the URL.
			string site = line.Substring(0, index);

			index = line.IndexOf("User ", StringComparison.Ordinal) + 5;
			line = line.Substring(index);
			index = line.IndexOf(" ", StringComparison.Ordinal);
			currentHTTP.User = line.Substring(0, index);

			index = line.IndexOf("Group(s) ", StringComparison.Ordinal) + 9;
			line = line.Substring(index);

			index = line.IndexOf(" : Vserver ", StringComparison.Ordinal);
			currentHTTP.Groups = LoaderSupport.ExtractStrings(line.Substring(0, index), ",");

			index = index + 11;
			line = line.Substring(index);

			index = line.IndexOf(" ", StringComparison.Ordinal);
			currentHTTP.Vserver = GetIPEndPoint(line.Substring(0, index));

			index = line.IndexOf("- ", StringComparison.Ordinal) + 2;
			line = line.Substring(index);
			index = line.IndexOf(" ", StringComparison.Ordinal);
			DateTime date;

			// This line has no key/value pairs, so the previous line's Start_time must not be read.
			fieldIndexes.Clear();
			// Appending ' GMT ' sends the timestamp token through GetDateTime's GMT branch, which
			// takes the last token before that marker.
			if (!GetDateTime(line.Substring(0, index) + " GMT ", out date))
				return false;

			currentHTTP.DateTime = date;

			index = line.IndexOf("GMT ", StringComparison.Ordinal) + 4;
			line = line.Substring(index);
			index = line.IndexOf(" ", StringComparison.Ordinal);
			currentHTTP.HttpMethod = line.Substring(0, index);

			// Only the first space-delimited token after the method is kept as the path; when
			// nothing follows it, the rest of the line is used.
			line = line.Substring(index + 1);
			index = line.IndexOf(" ", StringComparison.Ordinal);
			if (index != -1)
				line = line.Substring(0, index);

			string url = site + line;
			currentHTTP.Site = WebAddress.Parse(url);

			// Size is fixed at zero for this kind.
			currentHTTP.Size = 0;
			current = currentHTTP;
			return true;
		}

		private bool ParseSSLVPNMSG(string line)
		{
			DateTime date;
			if (!GetDateTime(line.Substring(0, line.IndexOf(" : SSLVPN Message", StringComparison.Ordinal)), out date))
				return false;
			currentSSLVPNMSG.DateTime = date;

			string temp = line.Substring(line.IndexOf("SSLVPN Message", StringComparison.Ordinal));
			currentSSLVPNMSG.Message = temp.Substring(temp.IndexOf(" : ", StringComparison.Ordinal) + 3).Trim(' ', '"');

			current = currentSSLVPNMSG;
			return true;
		}


		/// <summary>
		/// Handles two layouts: key=value alerts that contain 'src=' and positional space-separated
		/// alerts. The date is read from the text before the APPFW marker.
		/// </summary>
		private bool ParseAPPFW(string line)
		{
			int index = line.IndexOf(" : APPFW", StringComparison.Ordinal);
			if (index == -1)
				index = line.IndexOf("|APPFW|", StringComparison.Ordinal);

			DateTime date;
			// The date reads the last Extract's fields: this line's own (cs5 holds a key/value
			// alert's year), never the previous line's Start_time or cs5.
			fieldIndexes.Clear();
			if (line.Contains("src="))
				Extract(line.Substring(line.IndexOf("src", StringComparison.Ordinal)), " ", "=");
			if (!GetDateTime(line.Substring(0, index), out date))
				return false;
			currentAPPFWDData.DateTime = date;

			// Fields that only one layout fills are reset first, so values from an earlier APPFW
			// line do not carry over.
			currentAPPFWDData.Size = 0;
			currentAPPFWDData.User = "";
			currentAPPFWDData.TranId = 0;
			currentAPPFWDData.AuditId = 0;
			currentAPPFWDData.Profile = "";
			currentAPPFWDData.Severity = "";

			if (line.Contains("src="))
			{
				// msg values contain spaces, so they are wrapped in quotes. The opening quote goes
				// after 'msg=' and the closing one before the space that precedes the next key; '
				// msg=a b c cs1=x' becomes ' msg="a b c" cs1=x'.
				if (line.Contains(" msg="))
				{
					line = line.Replace(" msg=", " msg=\"");
					index = line.IndexOf(" msg=\"", StringComparison.Ordinal) + 6;
					index += line.Substring(index, line.IndexOf('=', index) - index).LastIndexOf(' ');
					line = line.Insert(index, "\"");
				}
				// act is treated as the last pair on the line, so its value is quoted up to the
				// line's end.
				if (line.Contains(" act="))
				{
					line = line.Replace(" act=", " act=\"");
					line += "\"";
				}

				// Extracting again from the quoted text lets msg and act be read whole.
				Extract(line.Substring(line.IndexOf("src", StringComparison.Ordinal)), " ", "=");

				string source = Field("src").Trim();
				// With an spt field the source becomes 'address:port' and takes GetIPEndPoint's
				// colon branch; without one the port is 0.
				if (this.Contains("spt"))
					source = source + ":" + Field("spt").Trim();
				currentAPPFWDData.Source = GetIPEndPoint(source);

				currentAPPFWDData.HttpMethod = Field("method").Trim();
				currentAPPFWDData.Message = Field("msg").Trim();

				currentAPPFWDData.Action = Field("act").Trim();
				currentAPPFWDData.Severity = Field("cs4").Trim();
				currentAPPFWDData.Profile = Field("cs1").Trim();
				currentAPPFWDData.PPEId = Field("cs2").Trim();
				currentAPPFWDData.SessionId = Field("cs3").Trim();
				currentAPPFWDData.Site = WebAddress.Parse(Field("request").Trim());

				// cn1 and cn2 must be numeric here, since Int64.Parse throws otherwise.
				currentAPPFWDData.AuditId = Int64.Parse(Field("cn1").Trim());
				currentAPPFWDData.TranId = Int64.Parse(Field("cn2").Trim());
			}
			else
			{
				try
				{
					// Skips the marker and everything up to the next ' : ', leaving only the
					// positional tokens.
					line = line.Substring(index + 2);
					line = line.Substring(line.IndexOf(" : ", StringComparison.Ordinal) + 2).Trim();

					var strings = LoaderSupport.ÜberExtract(line, " ");


					// At least six tokens are needed: source, PPE id, session id, method, one site
					// or message token, and the action.
					if (strings.Length < 6)
						return this.Issues.AddFieldCountIssue(6, strings.Length, this.OriginalLogLine);

					currentAPPFWDData.Source = this.GetIPEndPoint(strings[0]);
					currentAPPFWDData.PPEId = strings[1];
					currentAPPFWDData.SessionId = strings[2];
					currentAPPFWDData.HttpMethod = strings[3];
					currentAPPFWDData.Action = strings[strings.Length - 1];

					// For APPFW_STARTURL the site is the second-to-last token and the message runs
					// from token 4 to just before it. Otherwise the site is token 4 and the
					// message runs from token 5 to just before the action. With eight tokens,
					// STARTURL gives message 4–5 and site 6, other events give site 4 and message
					// 5–6, and token 7 is the action in both.
					if (this.OriginalLogLine.Contains(" APPFW_STARTURL "))
					{
						string msg = "";
						for (int i = 4; i < strings.Length - 2; i++)
						{
							msg = msg + " " + strings[i];
						}
						currentAPPFWDData.Message = msg.Trim();
						currentAPPFWDData.Site = WebAddress.Parse(strings[strings.Length - 2]);
					}
					else
					{
						currentAPPFWDData.Site = WebAddress.Parse(strings[4]);

						string msg = "";
						for (int i = 5; i < strings.Length - 1; i++)
						{
							msg = msg + " " + strings[i];
						}
						currentAPPFWDData.Message = msg.Trim();
					}
				}
				catch
				{
					// Any exception while reading the positional layout is recorded as an issue
					// against the whole original line.
					return Issues.AddIssue("Parsing faliure" , "", this.OriginalLogLine);

				}
			}

			current = currentAPPFWDData;
			return true;
		}


		/// <summary>
		/// Lines without ' : Source ' return false. The rewrites turn the line into '- '-separated
		/// 'key value' pairs whose keys have no spaces; for example 'Start Time' becomes
		/// Start_time, which GetDateTime then prefers over the text before ' : TCP'.
		/// </summary>
		private bool ParseTCP(string line)
		{

			if (!line.Contains(" : Source "))
				return false;


			// A '- ' is inserted so Total_bytes_send is split off as its own pair instead of
			// trailing the GMT time value before it.
			if (line.Contains("GMT Total_bytes_send"))
				line = line.Replace("GMT Total_bytes_send", "GMT - Total_bytes_send");

			if (line.Contains("Start Time"))
				line = line.Replace("Start Time", "Start_time");

			if (line.Contains("End Time"))
				line = line.Replace("End Time", "End_time");

			// Delink Time is used as End_time only when the line has no end time of its own.
			if (!line.Contains("End_time") && line.Contains("Delink Time"))
				line = line.Replace("Delink Time", "End_time");

			// The +3 skips ' : ' so extraction starts at 'Source'.
			Extract(line.Substring(line.IndexOf(" : Source ", StringComparison.Ordinal) + 3), "- ", " ");
			currentTCPData.SourceIPPort = GetIPEndPoint(Field("Source").Trim());
			currentTCPData.DestinationIPPort = GetIPEndPoint(Field("Destination").Trim());
			currentTCPData.VServer = GetIPEndPoint(Field("Vserver").Trim());
			currentTCPData.NatIP = GetIPEndPoint(Field("NatIP").Trim());

			DateTime date;
			if (!GetDateTime(line.Substring(0, line.IndexOf(" : TCP", StringComparison.Ordinal)), out date))
				return false;
			currentTCPData.DateTime = date;

			// End_time loses a trailing ' GMT' and is parsed like Start_time; when the field is
			// absent, EndTime stays DateTime.MinValue.
			string temp = Field("End_time").Trim();
			if (temp.EndsWith(" GMT", StringComparison.Ordinal))
				temp = temp.Replace(" GMT", "");

			date = DateTime.MinValue;
			if (Contains("End_time"))
			{
				string[] s = LoaderSupport.SplitOnFirst(temp, ":");
				if (!LoaderSupport.TryDateTime(s[0] + " " + s[1], out date))
				{
					if (!LoaderSupport.TryDateTime(temp, out date))
						return this.Issues.AddIssue("End Time", temp, line);
				}
			}

			currentTCPData.EndTime = date;


			// Both byte totals must be numeric, and Size is their sum.
			currentTCPData.BytesSent = Int64.Parse(Field("Total_bytes_send").Trim());
			currentTCPData.BytesReceived = Int64.Parse(Field("Total_bytes_recv").Trim());
			currentTCPData.Size = currentTCPData.BytesReceived + currentTCPData.BytesSent;

			current = currentTCPData;
			return true;
		}

		/// <summary>
		/// The date is read from the text before ' : GUI' or ' : UI', whichever event name the line
		/// carries. ' : GUI' does not contain ' : UI', so the matching marker must be picked first.
		/// </summary>
		private bool ParseCMDEXE(string line)
		{
			if (!line.Contains(" : User "))
				return false;

			string tracker = " : UI";
			if (line.Contains(" : GUI"))
				tracker = " : GUI";

			DateTime date;
			// Extraction starts at 'User' after skipping ' : '.
			Extract(line.Substring(line.IndexOf(" : User ", StringComparison.Ordinal) + 3), "- ", " ");
			if (!this.GetDateTime(line.Substring(0, line.IndexOf(tracker, StringComparison.Ordinal)), out date))
				return false;

			currentCMD.DateTime = date;
			currentCMD.User = Field("User").Trim();
			currentCMD.RemoteIP = this.GetIP(Field("Remote_ip").Trim());
			currentCMD.Command = Field("Command").Trim();
			currentCMD.Status = Field("Status").Trim();

			current = currentCMD;

			return true;
		}

		/// <summary>
		/// Handles UDP flow, TCP connection and ICA end statistics. startTime and endTime are
		/// renamed to the Start_time and End_time keys that GetDateTime and the end-time parsing
		/// read. Extraction starts at Context, or at Source when the line has no Context.
		/// </summary>
		private bool ParseSSLVPNStats(string line)
		{
			if (line.Contains("startTime"))
				line = line.Replace("startTime", "Start_time");
			if (line.Contains("endTime"))
				line = line.Replace("endTime", "End_time");


			string tracker = " : Context ";
			if (!line.Contains(" : Context "))
				tracker = " : Source ";

			// The protocol label defaults to UDP and is replaced by TCP or ICA according to the
			// event name.
			currentVPNStats.UDPorTCP = "UDP";
			if (line.Contains("TCPCONNSTAT"))
				currentVPNStats.UDPorTCP = "TCP";
			if (line.Contains("ICAEND_CONNSTAT"))
				currentVPNStats.UDPorTCP = "ICA";

			Extract(line.Substring(line.IndexOf(tracker, StringComparison.Ordinal) + 3), "- ", " ");
			currentVPNStats.Context = Field("Context").Trim();
			currentVPNStats.SessionId = 0;
			// The key is looked up with its colon, as 'SessionId:'; the id is zero when the line
			// has none.
			if (Contains("SessionId:"))
				currentVPNStats.SessionId = Int64.Parse(Field("SessionId:").Trim());
			currentVPNStats.User = Field("User").Trim();
			currentVPNStats.UserDomain = "";
			// A username:domainname field overrides User. The text before the first colon is the
			// user and the rest, colon removed, is the domain: 'name:dom' gives User 'name' and
			// UserDomain 'dom'.
			if (this.Contains("username:domainname"))
			{
				string temp = this.Field("username:domainname");
				int index = temp.IndexOf(":");
				currentVPNStats.User = temp.Substring(0, index);
				currentVPNStats.UserDomain = temp.Substring(index).Trim(':');
			}

			currentVPNStats.Client_ip = this.GetIP(Field("Client_ip").Trim());
			currentVPNStats.Nat_ip = this.GetIP(Field("Nat_ip").Trim());

			currentVPNStats.Vserver = this.GetIPEndPoint(Field("Vserver").Trim());
			currentVPNStats.SourceIPPort = this.GetIPEndPoint(Field("Source").Trim());
			currentVPNStats.DestinationIPPort = this.GetIPEndPoint(Field("Destination").Trim());

			DateTime date;
			// The whole line is passed, so the date comes from Start_time when present, otherwise
			// from a GMT marker or the leading tokens of the line.
			if (!this.GetDateTime(line, out date))
				return false;

			currentVPNStats.DateTime = date;

			date = DateTime.MinValue;
			if (this.Contains("End_time"))
			{
				var s = LoaderSupport.SplitOnFirst(this.Field("End_time").Trim(), ":");
				if (!LoaderSupport.TryDateTime(s[0] + " " + s[1], out date))
				{
					if (!LoaderSupport.TryDateTime(this.Field("End_time").Trim(), out date))
						return this.Issues.AddIssue("End Time", Field("End_time").Trim(), line);
				}
			}
			currentVPNStats.EndTime = date;



			// Duration and both byte totals are required: TimeSpan.Parse and Int64.Parse throw on
			// text they cannot read.
			currentVPNStats.Duration = TimeSpan.Parse(Field("Duration").Trim());

			currentVPNStats.BytesSent = Int64.Parse(Field("Total_bytes_send").Trim());
			currentVPNStats.BytesReceived = Int64.Parse(Field("Total_bytes_recv").Trim());
			currentVPNStats.Access = Field("Access").Trim();


			currentVPNStats.Groups = LoaderSupport.ExtractStrings(Field("Group(s)").Trim(), ",");

			currentVPNStats.Compression_ratio_recv = 0;
			currentVPNStats.Compression_ratio_send = 0;
			currentVPNStats.Total_compressedbytes_send = 0;
			currentVPNStats.Total_compressedbytes_recv = 0;

			// Compression values are optional. A percent ratio such as '45%' is trimmed to 45
			// before Single.Parse.
			if (Contains("Compression_ratio_recv"))
				currentVPNStats.Compression_ratio_recv = Single.Parse(Field("Compression_ratio_recv").Trim().TrimEnd('%'));

			if (Contains("Compression_ratio_send"))
				currentVPNStats.Compression_ratio_send = Single.Parse(Field("Compression_ratio_send").Trim().TrimEnd('%'));

			if (Contains("Total_compressedbytes_recv"))
				currentVPNStats.Total_compressedbytes_recv = Int64.Parse(Field("Total_compressedbytes_recv").Trim());

			if (Contains("Total_compressedbytes_send"))
				currentVPNStats.Total_compressedbytes_send = Int64.Parse(Field("Total_compressedbytes_send").Trim());


			currentVPNStats.ConnectionID = Field("connectionId").Trim();

			current = currentVPNStats;

			return true;
		}

		/// <summary>
		/// Builds a login or logout record from '- '-separated pairs starting at Context. A line
		/// containing ' SSLVPN LOGIN' becomes 'Start' and any other line 'End'.
		/// </summary>
		private bool ParseVPNSession(string line)
		{
			if (!line.Contains(" : Context "))
				return false;

			Extract(line.Substring(line.IndexOf(" : Context ", StringComparison.Ordinal) + 3), "- ", " ");
			currentVPNSession.SessionAction = line.Contains(" SSLVPN LOGIN") ? "Start" : "End";
			currentVPNSession.Context = Field("Context").Trim();
			// SessionId must be numeric here, since Int64.Parse throws otherwise.
			currentVPNSession.SessionId = Int64.Parse(Field("SessionId:").Trim());
			currentVPNSession.User = Field("User").Trim();
			// Client and NAT addresses are kept as endpoints, with port 0 when the value has no
			// colon.
			currentVPNSession.RemoteIPPort = GetIPEndPoint(Field("Client_ip").Trim());
			currentVPNSession.InternalIPPort = GetIPEndPoint(Field("Nat_ip").Trim());
			currentVPNSession.Vserver = GetIPEndPoint(Field("Vserver").Trim());

			DateTime date = DateTime.MinValue;
			if (!GetDateTime(line, out date))
				return false;
			currentVPNSession.DateTime = date;

			// EndTime stays MinValue unless an End_time field parses, first in
			// split-at-first-colon form and then whole.
			currentVPNSession.EndTime = DateTime.MinValue;
			if (Contains("End_time"))
			{
				var s = LoaderSupport.SplitOnFirst(Field("End_time").Trim(), ":");
				if (!LoaderSupport.TryDateTime(s[0] + " " + s[1], out date))
				{
					if (!LoaderSupport.TryDateTime(Field("End_time").Trim(), out date))
						return this.Issues.AddIssue("End_time", Field("End_time").Trim(), line);
				}
				currentVPNSession.EndTime = date;
			}

			// A missing Duration reads as TimeSpan.Zero rather than failing.
			currentVPNSession.Duration = Contains("Duration") ? TimeSpan.Parse(Field("Duration").Trim()) : TimeSpan.Zero;

			// Counters and ratios go through GetLong and Getfloat, so empty values read as zero.
			currentVPNSession.Http_resources_accessed = this.GetLong(Field("Http_resources_accessed").Trim());
			currentVPNSession.NonHttp_services_accessed = this.GetLong(Field("NonHttp_services_accessed").Trim());
			currentVPNSession.Total_TCP_connections = this.GetLong(Field("Total_TCP_connections").Trim());
			currentVPNSession.Total_UDP_flows = this.GetLong(Field("Total_UDP_flows").Trim());
			currentVPNSession.Total_policies_allowed = this.GetLong(Field("Total_policies_allowed").Trim());
			currentVPNSession.Total_policies_denied = this.GetLong(Field("Total_policies_denied").Trim());
			currentVPNSession.BytesSent = this.GetLong(Field("Total_bytes_send").Trim());
			currentVPNSession.BytesReceived = this.GetLong(Field("Total_bytes_recv").Trim());
			currentVPNSession.Size = currentVPNSession.BytesSent + currentVPNSession.BytesReceived;
			currentVPNSession.Compression_ratio_recv = this.Getfloat(Field("Compression_ratio_recv").Trim().TrimEnd('%'));
			currentVPNSession.Compression_ratio_send = this.Getfloat(Field("Compression_ratio_send").Trim().TrimEnd('%'));
			currentVPNSession.Total_compressedbytes_recv = this.GetLong(Field("Total_compressedbytes_recv").Trim());
			currentVPNSession.Total_compressedbytes_send = this.GetLong(Field("Total_compressedbytes_send").Trim());

			currentVPNSession.LogoutMethod = Field("LogoutMethod").Trim();
			currentVPNSession.Groups = LoaderSupport.ExtractStrings(Field("Group(s)").Trim(), ",");

			currentVPNSession.UserAgent = Field("Browser_type");
			currentVPNSession.SSLVPN_client_type = Field("SSLVPN_client_type");
			current = currentVPNSession;
			return true;
		}

		/// <summary>
		/// Separate IP and port fields are joined as 'address:port' so GetIPEndPoint takes its
		/// colon branch. The date comes from Start_time when present, otherwise from the line
		/// itself.
		/// </summary>
		private bool ParseHandShake(string line)
		{
			if (!line.Contains(" : SPCBId "))
				return false;

			Extract(line.Substring(line.IndexOf(" : SPCBId ", StringComparison.Ordinal) + 3), "- ", " ");

			currentHandShake.SPCBId = GetLong(Field("SPCBId").Trim());
			currentHandShake.SourceIPPort = GetIPEndPoint(Field("ClientIP").Trim() + ":" + Field("ClientPort").Trim());
			currentHandShake.DestinationIPPort = GetIPEndPoint(Field("DestinationIP").Trim() + ":" + Field("DestinationPort").Trim());
			currentHandShake.Vserver = GetIPEndPoint(Field("VserverServiceIP").Trim() + ":" + Field("VserverServicePort").Trim());

			DateTime date;
			if (!GetDateTime(line, out date))
				return false;
			currentHandShake.DateTime = date;

			currentHandShake.ClientVersion = Field("ClientVersion");
			currentHandShake.CipherSuite = Field("CipherSuite");
			currentHandShake.Session = Field("Session");

			current = currentHandShake;
			return true;
		}
	}
}
