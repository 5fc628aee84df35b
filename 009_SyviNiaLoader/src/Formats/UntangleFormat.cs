/*
 * Reads Untangle syslog lines whose payload after "]:  {" is a list of "key":value pairs,
 * producing either a web request record or an email record. Parse filters the line, takes a
 * session id from the <...> part, flattens a nested sessionEvent object and splits off
 * smtpMessageEvent. It then uses KeyValueFormat's Extract and Field to read the pairs. Lines with
 * a sender fill currentEmail, lines with requestUri fill currentWeb, and current points at the
 * schema just filled, which Current exposes. Both schema objects are reused for every line,
 * created in Open and dropped in Close.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("Untangle", "Untangle", "-")]
	[FormatSchema(typeof(Schemas.UntangleSchema))]
	[FormatSchema(typeof(Schemas.UntangleEmailSchema))]
	public class UntangleFormat : KeyValueFormat
	{
		public UntangleFormat()
		{}

		private Schemas.UntangleSchema currentWeb;
		private Schemas.UntangleEmailSchema currentEmail;
		/// <summary>
		/// Null after Open until the first record is read.
		/// </summary>
		private object current;

		/// <summary>
		/// Method that gets the current object as shown by the reader for use in the property grid
		/// </summary>
		public override object Current {
			get {
				return current;
			}
		}

		public override bool Open()
		{
			currentWeb = new Schemas.UntangleSchema();
			currentEmail = new Schemas.UntangleEmailSchema();
			current = null;
			digitsOnly = new Regex(@"[^\d]");
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
			currentEmail = null;
			currentWeb = null;
		}

		/// <summary>
		/// Matches any non-digit, so replacing with "" keeps only digits.
		/// </summary>
		private Regex digitsOnly = new Regex(@"[^\d]");
		protected override bool Parse(string line)
		{
			// Only lines with a timeStamp key and the "]:  {" marker go on, and lines ending in
			// "..." are skipped unless they hold a subject.
			if (!line.Contains(",\"timeStamp\":")) {
				return false;
			}
			int firstBrace = line.IndexOf("]:  {", StringComparison.Ordinal);
			if (firstBrace == -1) {
				return false;
			}
			if (line.EndsWith("...", StringComparison.Ordinal) && !line.Contains("\",\"subject\":")) {
				return false;
			}

			// A line needs requestUri, or both a sender and a leading timeStamp key, to count as a
			// record.
			if (!line.Contains("{\"requestUri\":")) {
				if (!line.Contains("\"sender\":") || !line.Contains("{\"timeStamp\":")) {
					return false;
				}
			}

			string ssnid = "";
			// The text between the first '<' and the first '>' becomes the session id, digits
			// only, so "<12ab34>" gives "1234"; "] <> " means none is given.
			if (!line.Contains("] <> ")) {
				ssnid = line.Substring(line.IndexOf('<'), line.IndexOf('>') - line.IndexOf('<')).Trim(new char[] {'<', '>'});
				ssnid = digitsOnly.Replace(ssnid, "");
			}
			// The offset 4 lands on the opening brace, which Trim then drops together with the
			// closing one.
			string thisLine = line.Substring(firstBrace + 4).Trim(new char[] {'{', '}'});
			string SessionEvent = "";
			int sessionEvent = thisLine.IndexOf("sessionEvent\":{", StringComparison.Ordinal);
			// The offset 15 is the length of sessionEvent":{ so the substring is the nested body
			// up to the first "},". Removing the key and that brace then flattens the nested pairs
			// into the outer list.
			if (sessionEvent > -1) {
				sessionEvent = sessionEvent + 15;
				int hostsToScanEvent = thisLine.IndexOf("},", StringComparison.Ordinal);
				SessionEvent = thisLine.Substring(sessionEvent, hostsToScanEvent - sessionEvent);
				thisLine = thisLine.Replace("\"sessionEvent\":{", "");
				thisLine = thisLine.Remove(thisLine.IndexOf("},", StringComparison.Ordinal), 1);
			}
			string smtpMessageEvent = "";
			if (line.Contains("\"smtpMessageEvent\":{")) {
				string[] SMEvent = LoaderSupport.SplitOnFirst(thisLine, "\"smtpMessageEvent\":{");
				thisLine = SMEvent[0];
				smtpMessageEvent = SMEvent[1];
			}

			// A sessionId key overrides the id taken from the angle brackets.
			Extract(thisLine, ",", ":", '"', '"', false, false);
			if (Contains("sessionId")) {
				ssnid = Field("sessionId");
			}
			long sessionId = 0;
			// Email is checked first, so a line with both sender and requestUri becomes an email
			// record.
			if (line.Contains("\"sender\":")) {
				if (!long.TryParse(ssnid, out sessionId)) {
					sessionId = 0;
				}
				currentEmail.SessionID = sessionId;
				string date = Field("timeStamp");
				// A space between date and time is turned into 'T' so the ISO 8601 parser accepts
				// it.
				if (date.Contains(" ")) {
					date = date.Replace(" ", "T");
				}
				DateTime d;
				if (!LoaderSupport.TryISO8601DateTime(date, out d)) {
					return Issues.AddIssue("Date/Time", Field("timeStamp"), line);
				}
				currentEmail.DateTime = d;
				currentEmail.SmtpMessageEvent = smtpMessageEvent;
				currentEmail.VendorName = Field("vendorName");
				currentEmail.Recipient = Field("receiver");
				currentEmail.Tag = Field("tag");
				currentEmail.Subject = Field("subject");
				currentEmail.Code = Field("class");
				currentEmail.PartitionTablePostfix = Field("partitionTablePostfix");
				currentEmail.Sender = Field("sender");
				// Unparsable numbers become 0 and unparsable addresses become IPHelper.Blank,
				// after a leading or trailing '/' is trimmed.
				int score = 0;
				if (!int.TryParse(Field("score"), out score)) {
					score = 0;
				}
				currentEmail.Score = score;
				IPAddress ipa;
				if (!IPAddress.TryParse(Field("serverAddr").Trim(new char[] {'/'}), out ipa)) {
					ipa = IPHelper.Blank;
				}
				currentEmail.ServerAddr = ipa;
				if (!IPAddress.TryParse(Field("clientAddr").Trim(new char[] {'/'}), out ipa)) {
					ipa = IPHelper.Blank;
				}
				currentEmail.ClientAddr = ipa;
				current = currentEmail;
				return true;

			}

			if (line.Contains("{\"requestUri\":")) {
				if (!long.TryParse(ssnid, out sessionId)) {
					sessionId = 0;
				}
				currentWeb.SessionID = sessionId;
				DateTime dt;
				string date = Field("timeStamp");
				if (date.Contains(" ")) {
					date = date.Replace(" ", "T");
				}
				if (!LoaderSupport.TryISO8601DateTime(date, out dt)) {
					return Issues.AddIssue("Date/Time", Field("timeStamp"), line);
				}
				currentWeb.DateTime = dt;
				// The scheme is https only when SServerPort is "443"; the site is that scheme plus
				// host plus requestUri.
				string sitePrefix = "http://";
				if (Field("SServerPort") == "443") {
					sitePrefix = "https://";
				}
				currentWeb.Site = WebAddress.Parse(sitePrefix + Field("host") + Field("requestUri"));
				currentWeb.Bypassed = Field("bypassed");
				currentWeb.ClientIntf = Field("clientIntf");
				currentWeb.Code = Field("class");
				currentWeb.Entitled = Field("entitled");
				currentWeb.HttpMethod = Field("method");
				currentWeb.Tag = Field("tag");
				currentWeb.PartitionTablePostfix = Field("partitionTablePostfix");
				currentWeb.HostName = Field("hostname");
				currentWeb.Domain_name = Field("domain");
				currentWeb.SessionEvent = SessionEvent;
				currentWeb.ProtocolName = Field("protocolName");
				currentWeb.User = Field("username");
				currentWeb.ServerIntf = Field("serverIntf");
				// All four endpoints default to a blank address and port 0, so a pair that fails
				// to parse leaves no value from an earlier line.
				currentWeb.Size = 0;
				currentWeb.SServer = new IPEndPoint(IPHelper.Blank, 0);
				currentWeb.SClient = new IPEndPoint(IPHelper.Blank, 0);
				currentWeb.CServer = new IPEndPoint(IPHelper.Blank, 0);
				currentWeb.CClient = new IPEndPoint(IPHelper.Blank, 0);
				IPEndPoint ipep;
				if (LoaderSupport.TryParseIPEndPoint(Field("SServerAddr").Trim(new char[] {'/'}) + ":" + Field("SServerPort"), out ipep)) {
					currentWeb.SServer = ipep;
				}
				if (LoaderSupport.TryParseIPEndPoint(Field("SClientAddr").Trim(new char[] {'/'}) + ":" + Field("SClientPort"), out ipep)) {
					currentWeb.SClient = ipep;
				}
				if (LoaderSupport.TryParseIPEndPoint(Field("CServerAddr").Trim(new char[] {'/'}) + ":" + Field("CServerPort"), out ipep)) {
					currentWeb.CServer = ipep;
				}
				if (LoaderSupport.TryParseIPEndPoint(Field("CClientAddr").Trim(new char[] {'/'}) + ":" + Field("CClientPort"), out ipep)) {
					currentWeb.CClient = ipep;
				}
				if (!long.TryParse(Field("requestId"), out sessionId)) {
					sessionId = 0;
				}
				currentWeb.RequestID = sessionId;
				if (!long.TryParse(Field("policyId"), out sessionId)) {
					sessionId = 0;
				}
				currentWeb.Policyid = sessionId;
				int port = 0;
				if (!int.TryParse(Field("protocol"), out port)) {
					port = 0;
				}
				currentWeb.Protocol = port;
				current = currentWeb;
				return true;
			}
			else {
				return false;
			}
		}
	}
}
