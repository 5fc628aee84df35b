/*
 * Turns syslog lines from a web security gateway into one reusable WebsenseSyslogSchema record,
 * handling three layouts: a header followed by key=value pairs, tab-separated positional fields,
 * and CEF-style text with a pipe-delimited header and key=value extensions. Parse picks the layout
 * from markers in the line and hands it to ParseOrig, ParseTriton or ParsevWithoutSIEM. Each of
 * these fills the shared current record, reports unreadable mandatory values through Issues and
 * returns false, and defaults optional numbers to zero. SetCategoryLookup and DispositionLookup
 * turn numeric codes into readable text for all three paths. Open must run before any parse, since
 * it creates the record that every parser writes into.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log format plugged in through the FormatInfo and FormatSchema attributes, built on
	/// KeyValueFormat, whose Extract and Field methods supply the key=value splitting and lookup
	/// used by two of the three parsers. It keeps one schema object alive from Open to Close and
	/// overwrites its properties for each parsed line.
	/// </summary>
	[Serializable]
	[FormatInfo("Websense", "WebSense Security", "-")]
	[FormatSchema(typeof (WebsenseSyslogSchema))]
	public class WebSenseSyslog : KeyValueFormat
	{
		/// <summary>
		/// Single record that every successful parse fills. Nothing in this class replaces it
		/// between lines, so a property that one parse path does not set keeps whatever value the
		/// previous line left in it.
		/// </summary>
		protected WebsenseSyslogSchema current;

		public WebSenseSyslog()
		{
		}

		#region LogFile implementation

		/// <summary>
		/// Returns the same instance on every call. A caller that holds the reference sees its
		/// values change when the next line is parsed, so values must be copied out before parsing
		/// continues.
		/// </summary>
		public override object Current
		{
			get { return current; }
		}

		/// <summary>
		/// Creates the record before calling base.Open, so it is already in place if the base
		/// starts reading; Parse and the three parsers write into current with no null check and
		/// would throw without it.
		/// </summary>
		public override bool Open()
		{
			current = new WebsenseSyslogSchema();

			return base.Open();
		}

		/// <summary>
		/// Base cleanup runs first and the record is released afterwards; any Parse call after
		/// Close would fail on the null current until Open is called again.
		/// </summary>
		public override void Close()
		{
			base.Close();
			current = null;
		}

		/// <summary>
		/// Accepts the stream when its first line does not begin with '['. An empty stream makes
		/// ReadLine return null, and the StartsWith call then throws; the catch turns that, and any
		/// stream or read error, into false, so detection never throws.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				// The reader is disposed when the block ends, which also disposes the stream that
				// GetStream returned.
				using (var sr = new StreamReader(GetStream()))
					return !sr.ReadLine().StartsWith("[");
			}
			catch
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Routes one line to the parser for its layout and returns that parser's result; false
		/// means the line was skipped or an issue was recorded. An empty line returns false without
		/// recording anything.
		/// </summary>
		protected override bool Parse(string line)
		{
			// Detect key=value format.
			if (line.Length == 0)
				return false;

			const string keyDetect = "vendor=";

			// Lines with no "vendor=" key are either tab-separated or CEF. The tab test runs
			// first, so a CEF line that happens to contain a tab character is handed to
			// ParseTriton instead of the CEF parser.
			if (!line.Contains(keyDetect))
			{
				if (line.IndexOf('\t') > -1)
					return ParseTriton(line);
				if (line.Contains("|Websense|Security|"))
					return ParsevWithoutSIEM(line);
				return Issues.AddUnsupportedLogLineIssue(line);
			}

			// A line that has a vendor key must also carry the exact vendor value tested for here;
			// any other vendor is reported as unsupported rather than parsed.
			if (!line.Contains("vendor=Websense"))
				return Issues.AddUnsupportedLogLineIssue(line);

			return ParseOrig(line);
		}

		/// <summary>
		/// Reads the header-plus-pairs layout: the text before "vendor=" holds the timestamp and
		/// device name, and everything from the vendor key onward is split into key=value pairs.
		/// Severity and destination endpoint are mandatory; a bad value for either records an issue
		/// and returns false, while other numeric fields fall back to zero.
		/// </summary>
		private bool ParseOrig(string line)
		{
			// A leading '<' marks a syslog priority prefix such as "<13>"; everything up to and
			// including the first '>' is dropped, so the header that follows starts at index 0.
			if (line[0] == '<')
				line = line.Substring(line.IndexOf('>') + 1);

			// Index where the key=value part starts. When the vendor key is preceded by a comma
			// the index is moved back one, so the header taken below stops before that comma and
			// the pair text that follows begins at the comma.
			int dkeyEnd = line.IndexOf("vendor=", StringComparison.Ordinal);
			if (line.Contains(",vendor="))
				dkeyEnd--;

			// Read timestamp and device name.
			string ts = line.Substring(0, dkeyEnd).Trim();

			string tsStr = ""; // Date/time index in the log

			DateTime tsDT; // Date/time value

			string device = "";

			// Comma-separated header: the date is read from the start up to the comma, and the
			// device name is the text after the last comma. A date that TryDateTime rejects
			// records a DateTime issue and drops the line.
			if (ts.IndexOf(',') > -1)
			{
				// Comma separated
				tsStr = ts.Substring(0, line.IndexOf(','));
				if (!TryDateTime(tsStr, out tsDT))
					return Issues.AddIssue("DateTime", tsStr, OriginalLogLine);

				current.DateTime = tsDT;
				// Substring from the last comma keeps the comma itself, so Trim(',') removes it;
				// for a header of "stamp,dev1" the device becomes "dev1".
				device = ts.Substring(ts.LastIndexOf(',')).Trim(',');
			}
			else if (ts.IndexOf('\t') > -1)
			{
				// Tab separated
				tsStr = ts.Substring(0, line.IndexOf('\t'));
				if (!TryDateTime(tsStr, out tsDT))
					return Issues.AddIssue("DateTime", tsStr, OriginalLogLine);

				current.DateTime = tsDT;
				// Same as the comma case with a tab delimiter: text after the last tab, with the
				// leading tab trimmed, becomes the device.
				device = ts.Substring(ts.LastIndexOf('\t')).Trim('\t');
			}
			else
			{
				// C asctime format
				tsStr = "ddd " + ts.Substring(0, 15) + " " + DateTime.Now.Year;
				// In the space-separated case the first 15 characters hold month, day and time, so
				// the header must be at least that long. The literal "ddd " fills the weekday
				// position and the current year is appended, because that header carries neither.
				// Collapsing double spaces removes the padding before a one-digit day: "Jan  5
				// 10:11:12" becomes "ddd Jan 5 10:11:12" plus the year.
				tsStr = tsStr.Replace("  ", " ");
				if (!LoaderSupport.TryCAscTime(tsStr, out tsDT))
					return Issues.AddIssue("Date/Time", tsStr, line);

				current.DateTime = tsDT;
				// Device is the last space-separated word of the header; for "Jan  5 10:11:12
				// dev1" it is "dev1".
				device = ts.Substring(ts.LastIndexOf(' ')).Trim();
			}

			// Turns a null or empty device into an empty string, so Device is never left null by
			// this path.
			if (string.IsNullOrEmpty(device))
				device = "";
            current.Device = device;

            // Get the key=value portion
            line = line.Substring(dkeyEnd);
            line = line.Replace(" user=", " user=\"");
            line = line.Replace(" src_host=", "\" src_host=");

            // Splits the rewritten text into pairs, with a space between pairs, '=' between key
            // and value and '"' as the quote character, so the quoted user value stays whole.
            // Every Field call below reads from the result.
            Extract(line, " ", "=", '\0', '"');

			current.Vendor = Field("vendor");
			current.Product = Field("product");
			current.ProductVersion = Field("product_version");
			current.Action = Field("action");
			int i = 0;
			// Severity is the only header-area number that is mandatory here: text that is not an
			// integer records a severity issue and the whole line is rejected.
			if (!int.TryParse(Field("severity"), out i))
				return Issues.AddIssue("severity", Field("severity"), OriginalLogLine);
			current.Severity = i;

			// The category field may list several comma-separated codes; SetCategoryLookup stores
			// both resulting lists straight into current.
			SetCategoryLookup(Field("category"));

			current.User = Field("user");
			// The LDAP-derived properties are reset for every line, so a plain user name never
			// carries LDAP values over from the previous line.
			current.LdapHost = ""; // Default blank.
			current.LdapServer = IPAddress.Any;
			current.Grouping = "";
			if (current.User.StartsWith("LDAP://", StringComparison.Ordinal))
			{
				string user = current.User;
				dkeyEnd = user.IndexOf('/') + 2;
				int dkeyEnd2 = user.IndexOf(' ');
				string s = user.Substring(dkeyEnd, dkeyEnd2 - dkeyEnd);
				current.LdapHost = s;
				IPAddress ip = IPAddress.Any;
				// A host name that is not a literal IP address leaves LdapServer as IPAddress.Any,
				// while LdapHost still keeps the text.
				if (!IPAddress.TryParse(s, out ip))
					ip = IPAddress.Any;
				current.LdapServer = ip; 
				user = user.Substring(dkeyEnd2 + 1);
				dkeyEnd = user.IndexOf('/');
				s = user.Substring(0, dkeyEnd);
				current.Grouping = s;
				s = user.Substring(dkeyEnd + 1);
				if (s.Contains("\\"))
					s = s.Replace("\\", "");
                current.User = s;
            }

            current.SourceHost = Field("src_host");
			current.DstHost = Field("dst_host");

			// Both endpoints get a blank address and port 0 first, so they have a value even if
			// the line is rejected further on.
			current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
			current.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

			IPEndPoint srcIpPt;
			
			// The source endpoint is optional. The combined "src:src_port" text is tried first; if
			// that fails, an address parsed from src_host and a port parsed on its own are used,
			// each falling back to blank or 0.
			if (LoaderSupport.TryParseIPEndPoint(Field("src") + ":" + Field("src_port"), out srcIpPt))
				current.SourceIPPort = srcIpPt;
			else
			{
				// Fallback: "src_port=8080" with an unusable src gives port 8080 on the blank
				// address, or on src_host's address when src_host is a literal IP.
				i = 0;
				if (!int.TryParse(Field("src_port"), out i))
					i = 0;
				IPAddress ip = IPHelper.Blank;
				if (!IPAddress.TryParse(Field("src_host"), out ip))
					ip = IPHelper.Blank;

				current.SourceIPPort = new IPEndPoint(ip, i);
			}

			IPEndPoint dstIpPt;
			// The destination endpoint is mandatory, unlike the source: when "dst_ip:dst_port"
			// does not parse, a Destination issue is recorded and the line is rejected. Properties
			// assigned before this point stay in current.
			if (!LoaderSupport.TryParseIPEndPoint(Field("dst_ip") + ":" + Field("dst_port"), out dstIpPt))
				return Issues.AddIssue("Destination", Field("dst_ip") + ":" + Field("dst_port"), OriginalLogLine);

			current.DestinationIPPort = dstIpPt;

			i = 0;
			// The byte counts, HTTP response code, proxy status code and role that follow are
			// optional; any missing or non-integer value becomes 0 instead of rejecting the line.
			if (!int.TryParse(Field("bytes_out"), out i))
				i = 0;
			current.Bytes_out = i;

			i = 0;
			if (!int.TryParse(Field("bytes_in"), out i))
				i = 0;
			current.Bytes_in = i;

			i = 0;
			if (!int.TryParse(Field("http_response"), out i))
				i = 0;
			current.Http_response = i;

			current.Method = Field("http_method");
			current.ContentType = Field("http_content_type");
			current.UserAgent = Field("http_user_agent");

			i = 0;
			if (!int.TryParse(Field("http_proxy_status_code"), out i))
				i = 0;
			current.Status_code = i;

			current.ReasonString = Field("reason");
			// Numeric disposition codes become readable text; a code with no entry is stored
			// unchanged.
			current.Disposition = DispositionLookup(Field("disposition"));
			current.PolicyName = Field("policy");

			i = 0;
			if (!int.TryParse(Field("role"), out i))
				i = 0;
			current.Role = i;

			// Duration is given in milliseconds and converted to a TimeSpan by LoaderSupport.
			current.Duration = LoaderSupport.ConvertMilliToTimeSpan(Field("duration"));

			WebAddress site = WebAddress.Invalid;
			// A URL that WebAddress cannot parse is not dropped: the raw text is kept behind an
			// "invalid:" prefix so the line still loads.
			if (!WebAddress.TryParse(Field("url"), out site))
				site = WebAddress.Parse("invalid:" + Field("url"));

			current.Site = site;
			// Size is the sum of the two byte counts; for bytes_in=1200 and bytes_out=300 it is
			// 1500, and either count that failed to parse adds 0.
			current.Size = current.Bytes_in + current.Bytes_out;

			return true;
		}

		/// <summary>
		/// Parse Websense Triton Log
		/// </summary>
		private bool ParseTriton(string line)
		{
			// Reads the tab-separated layout by position. Fields 0 to 22 are read without a count
			// check, so a line with fewer than 23 tab-separated parts throws
			// IndexOutOfRangeException. The empty-line and missing-tab checks repeat those made in
			// Parse so the method also stands on its own.
			if (line.Length == 0)
				return false;
			if (line.IndexOf('\t') == -1)
				return Issues.AddUnsupportedLogLineIssue(line);

            // Field order: device, user, user agent, timestamp, source host, destination host,
            // destination IP and port, duration, bytes out and in, content type, method, URL,
            // status code, policy, action, role, category codes, severity, disposition, reason,
            // HTTP response.
            string[] fields = line.Split('\t');

			// This layout has no vendor, product or version columns, so the vendor is a fixed
			// string and product and version are set to empty.
			current.Vendor = "Websense";
			current.Product = "";
			current.ProductVersion = "";
			// No source address or port is read from these columns; the source endpoint is set to
			// blank with port 0 on every line.
			current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);

			current.Device = fields[0];
            current.User = fields[1];
			current.LdapHost = ""; // Default blank.
			current.LdapServer = IPAddress.Any;
			current.Grouping = "";
			// Same LDAP split as in ParseOrig, with the same need for a space after the host and a
			// '/' after it.
			if (current.User.StartsWith("LDAP://", StringComparison.Ordinal))
			{
				string user = current.User;
				int dkeyEnd = user.IndexOf('/') + 2;
				int dkeyEnd2 = user.IndexOf(' ');
				string s = user.Substring(dkeyEnd, dkeyEnd2 - dkeyEnd);
				current.LdapHost = s;
				IPAddress ip = IPAddress.Any;
				if (!IPAddress.TryParse(s, out ip))
					ip = IPAddress.Any;
				current.LdapServer = ip; 
				user = user.Substring(dkeyEnd2 + 1);
				dkeyEnd = user.IndexOf('/');
				s = user.Substring(0, dkeyEnd);
				current.Grouping = s;
				s = user.Substring(dkeyEnd + 1);
				if (s.Contains("\\"))
					s = s.Replace("\\", "");
				current.User = s;
			}
			current.UserAgent = fields[2];

			DateTime ts;
			// If the timestamp does not parse as it stands, its first two space-separated words
			// are swapped and the parse is tried again: "A B C D" becomes "B A C D". The text
			// needs at least four words, or the date array index throws before the retry.
			if (!TryDateTime(fields[3], out ts))
			{
				string[] date = fields[3].Split(' ');
				const string format = "{0} {1} {2} {3}";
				string oldDate = string.Format(format, date[1], date[0], date[2], date[3]);
				if (!TryDateTime(oldDate, out ts))
					return Issues.AddIssue("DateTime", fields[3], OriginalLogLine);
			}
			// ts holds whichever attempt succeeded; if both fail, the method has already returned
			// with a DateTime issue.
			current.DateTime = ts;
			current.SourceHost = fields[4];
			current.DstHost = fields[5];

			IPEndPoint dstIpPt;
			// The destination endpoint is mandatory here as in ParseOrig; an IP and port in fields
			// 6 and 7 that do not combine into an endpoint reject the line.
			if (!LoaderSupport.TryParseIPEndPoint(fields[6] + ":" + fields[7], out dstIpPt))
				return Issues.AddIssue("Destination", fields[6] + ":" + fields[7], OriginalLogLine);
			current.DestinationIPPort = dstIpPt;

			// Field 8 is taken as milliseconds, the same as the duration key in the pair layout.
			current.Duration = LoaderSupport.ConvertMilliToTimeSpan(fields[8]);

			int i = 0;
			// Byte counts fall back to 0 when not numeric, and Size is computed from them right
			// after.
			if (!int.TryParse(fields[9], out i))
				i = 0;
			current.Bytes_out = i;

			i = 0;
			if (!int.TryParse(fields[10], out i))
				i = 0;
			current.Bytes_in = i;

			current.Size = current.Bytes_in + current.Bytes_out;

			current.ContentType = fields[11];
			current.Method = fields[12];

			WebAddress site = WebAddress.Invalid;
			// Same "invalid:" fallback as ParseOrig, so an unparsable URL in field 13 still loads.
			if (!WebAddress.TryParse(fields[13], out site))
				site = WebAddress.Parse("invalid:" + fields[13]);
			current.Site = site;

			i = 0;
			if (!int.TryParse(fields[14], out i))
				i = 0;
			current.Status_code = i;

			current.PolicyName = fields[15];
			current.Action = fields[16];

			i = 0;
			if (!int.TryParse(fields[17], out i))
				i = 0;
			current.Role = i;

			// Field 18 can hold several comma-separated category codes, handled the same way as in
			// the other layouts.
			SetCategoryLookup(fields[18]);

			i = 0;
			// Severity in field 19 is mandatory: a non-integer rejects the line, even though every
			// property before it has already been written into current.
			if (!int.TryParse(fields[19], out i))
				return Issues.AddIssue("severity", fields[19], OriginalLogLine);
			current.Severity = i;
			current.Disposition = DispositionLookup(fields[20]);
			current.ReasonString = fields[21];

			i = 0;
			// The HTTP response in the last field, 22, falls back to 0.
			if (!int.TryParse(fields[22], out i))
				i = 0;
			current.Http_response = i;

			return true;
		}

		/// <summary>
		/// Parse without SIEM CEF format log
		/// </summary>
		private bool ParsevWithoutSIEM(string line)
		{
			// Handles CEF text: the pipe-delimited header supplies vendor, product, version,
			// category and severity, and the extension after it supplies key=value pairs. The line
			// must contain " CEF:"; if it does not, IndexOf returns -1 and Substring throws.
			int dkeyEnd = line.IndexOf(" CEF:", StringComparison.Ordinal);

			// Everything before the CEF marker, such as the syslog prefix, is dropped. The leading
			// space is kept and later trimmed away.
			line = line.Substring(dkeyEnd); // Get the key=value portion

			// "| act=" marks where the header ends and the extension begins, which requires the
			// extension's first key to be act.
			dkeyEnd = line.IndexOf("| act=", StringComparison.Ordinal);

			// The header splits on '|' into version, vendor, product, product version, signature,
			// name and severity; for "CEF:0|V|P|1.0|9|N|5" the code reads vendor "V", product "P",
			// version "1.0", category "9" and severity "5".
			string[] fields = line.Substring(0, dkeyEnd).Trim().Split('|');

			current.Vendor = fields[1];
			current.Product = fields[2];
			current.ProductVersion = fields[3];
			
			// The header's signature position (index 4) is what this path uses as the category
			// code list.
			SetCategoryLookup(fields[4]);
			
			int i = 0;
			// Severity in header position 6 is mandatory; a non-integer records an issue and drops
			// the line.
			if (!int.TryParse(fields[6], out i))
				return Issues.AddIssue("severity", fields[6], OriginalLogLine);
			current.Severity = i;

			// Skipping two characters past the match drops "| ", so the remaining text starts with
			// "act=".
			line = line.Substring(dkeyEnd + 2);
			// The replacements that follow wrap values that can contain spaces in quotes. Each one
			// opens a quote after its key and closes it in front of the key that is expected next.
			// This only balances when the keys appear in the order they are paired here: suser
			// before destinationTranslatedPort, requestClientApplication before reason, each csN
			// and cnN before the next label, and request last.
			line = line.Replace(" suser=", " suser=\"");
			line = line.Replace(" destinationTranslatedPort=", "\" destinationTranslatedPort=");
			// This key is matched without a leading space, so its opening quote is added wherever
			// it appears; its closing quote comes from the reason replacement below.
			line = line.Replace("requestClientApplication=", "requestClientApplication=\"");
			// One replacement does both jobs: it closes the previous quoted value and opens
			// reason's, turning " reason=x" into "\" reason=\"x".
			line = line.Replace(" reason=", "\" reason=\"");
			line = line.Replace(" cs1Label=", "\" cs1Label=");
			line = line.Replace(" cs1=", " cs1=\"");
			line = line.Replace(" cs2Label=", "\" cs2Label=");
			line = line.Replace(" cs2=", " cs2=\"");
			line = line.Replace(" cs3Label=", "\" cs3Label=");
			line = line.Replace(" cs3=", " cs3=\"");
			line = line.Replace(" cn1Label=", "\" cn1Label=");
			line = line.Replace(" cn1=", " cn1=\"");
			line = line.Replace(" cn2Label=", "\" cn2Label=");
			line = line.Replace(" cn2=", " cn2=\"");
			// The request URL is the last quoted value; it has no following key to close it, so
			// the line after this appends the closing quote at the very end.
			line = line.Replace(" request=", "\" request=\"");
			line += "\"";
			// Same split as ParseOrig: space between pairs, '=' between key and value, '"' as the
			// quote character.
			Extract(line, " ", "=", '\0', '"');

			DateTime ts;
			const long wsTSOffset = 10000; // CEF time offset
			// The rt value is parsed as Unix time with the fixed offset declared above; a value
			// that does not parse records an issue and rejects the line.
			if (!LoaderSupport.TryParseUnixTime(Field("rt"), wsTSOffset, out ts))
				return Issues.AddIssue("DateTime (rt)", Field("rt"), origLogLine);
			current.DateTime = ts;

			current.Action = Field("act");
			current.Device = Field("dvc");
			current.Method = Field("requestMethod");
			// The extension keys are mapped to the schema here: cs3 is the content type, cs1 the
			// policy, cn1 the disposition code and cn2 the duration in milliseconds.
			current.ContentType = Field("cs3");
			current.UserAgent = Field("requestClientApplication");

			current.User = Field("suser");
			current.LdapHost = ""; // Default blank.
			current.LdapServer = IPAddress.Any;
			current.Grouping = "";
			// Same LDAP user split as the other two paths, with the same need for a space after
			// the host and a '/' after it.
			if (current.User.StartsWith("LDAP://", StringComparison.Ordinal))
			{
				string user = current.User;
				dkeyEnd = user.IndexOf('/') + 2;
				int dkeyEnd2 = user.IndexOf(' ');
				string s = user.Substring(dkeyEnd, dkeyEnd2 - dkeyEnd);
				current.LdapHost = s;
				IPAddress ip = IPAddress.Any;
				if (!IPAddress.TryParse(s, out ip))
					ip = IPAddress.Any;
				current.LdapServer = ip;
				user = user.Substring(dkeyEnd2 + 1);
				dkeyEnd = user.IndexOf('/');
				s = user.Substring(0, dkeyEnd);
				current.Grouping = s;
				s = user.Substring(dkeyEnd + 1);
				if (s.Contains("\\"))
					s = s.Replace("\\", "");
				current.User = s;
			}

            // The src key serves both as the source host name and as the address tried for the
            // source endpoint below.
            current.SourceHost = Field("src");
			current.DstHost = Field("dhost");

			current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
			current.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

			IPEndPoint srcIpPt;
			
			// Optional source endpoint: "src:spt" is tried first; if it fails, the port and the
			// address are parsed separately, each falling back to 0 or blank.
			if (LoaderSupport.TryParseIPEndPoint(Field("src") + ":" + Field("spt"), out srcIpPt))
				current.SourceIPPort = srcIpPt;
			else
			{
				i = 0;
				if (!int.TryParse(Field("spt"), out i))
					i = 0;
				IPAddress ip = IPHelper.Blank;
				if (!IPAddress.TryParse(Field("src"), out ip))
					ip = IPHelper.Blank;

				current.SourceIPPort = new IPEndPoint(ip, i);
			}

			IPEndPoint dstIpPt;
			// The destination "dst:dpt" is mandatory; failure records a Destination issue and
			// rejects the line.
			if (!LoaderSupport.TryParseIPEndPoint(Field("dst") + ":" + Field("dpt"), out dstIpPt))
				return Issues.AddIssue("Destination", Field("dst") + ":" + Field("dpt"), OriginalLogLine);

			current.DestinationIPPort = dstIpPt;

			// Byte counts and the other integer keys fall back to 0 when missing or not numeric.
			i = 0;
			if (!int.TryParse(Field("out"), out i))
				i = 0;
			current.Bytes_out = i;

			i = 0;
			if (!int.TryParse(Field("in"), out i))
				i = 0;
			current.Bytes_in = i;

			i = 0;
			if (!int.TryParse(Field("http_response"), out i))
				i = 0;
			current.Http_response = i;

			i = 0;
			if (!int.TryParse(Field("http_proxy_status_code"), out i))
				i = 0;
			current.Status_code = i;

			current.ReasonString = Field("reason");
			// The cn1 code goes through the same disposition table as the other layouts.
			current.Disposition = DispositionLookup(Field("cn1"));
			current.PolicyName = Field("cs1");

			i = 0;
			if (!int.TryParse(Field("role"), out i))
				i = 0;
			current.Role = i;

			// cn2 holds a millisecond duration.
			current.Duration = LoaderSupport.ConvertMilliToTimeSpan(Field("cn2"));

			WebAddress site = WebAddress.Invalid;
			// Same "invalid:" fallback for an unparsable request URL.
			if (!WebAddress.TryParse(Field("request"), out site))
				site = WebAddress.Parse("invalid:" + Field("request"));

			current.Site = site;
			current.Size = current.Bytes_in + current.Bytes_out;

			return true;
		}
        
		/// <summary>
		/// Turns a comma-separated list of category codes into two arrays on current: primary
		/// categories and secondary ones. Every code adds exactly one primary entry, but only some
		/// add a secondary one, so the arrays do not line up by index: "9,74" gives primary
		/// ["Information Technology", "Internet Communication"] and secondary ["General Email"].
		/// Duplicates are kept, so "65,66" lists "Adult Material" twice.
		/// </summary>
		private void SetCategoryLookup(string field)
        {
            // LoaderSupport.ExtractStrings splits the field on commas; each piece is matched
            // against the table as exact text, with no trimming or number parsing here.
            var fields = LoaderSupport.ExtractStrings(field, ",");
            var categories = new List<string>();
            var extcategories = new List<string>();
            for (int i = 0; i < fields.Length; i++)
            {
                switch (fields[i])
                {
                    // Codes of one or two digits mostly map to a primary category alone; higher
                    // codes usually add a secondary one. Several codes share a primary category,
                    // such as "9" and "28".
                    case "1":
                        categories.Add("Adult Material");
                        break;
                    case "2":
                        categories.Add("Business and Economy");
                        break;
                    case "3":
                        categories.Add("Education");
                        break;
                    case "4":
                        categories.Add("Government");
                        break;
                    case "5":
                        categories.Add("News and Media");
                        break;
                    case "6":
                        categories.Add("Religion");
                        break;
                    case "7":
                        categories.Add("Society and Lifestyles");
                        break;
                    case "8":
                        categories.Add("Special Events");
                        break;
                    case "9":
                        categories.Add("Information Technology");
                        break;
                    case "10":
                        categories.Add("Abortion");
                        break;
                    case "11":
                        categories.Add("Advocacy Groups");
                        break;
                    case "12":
                        categories.Add("Entertainment");
                        break;
                    case "13":
                        categories.Add("Gambling");
                        break;
                    case "14":
                        categories.Add("Games");
                        break;
                    case "15":
                        categories.Add("Illegal or Questionable");
                        break;
                    case "16":
                        categories.Add("Job Search");
                        break;
                    case "17":
                        categories.Add("Shopping");
                        break;
                    case "18":
                        categories.Add("Sports");
                        break;
                    case "19":
                        categories.Add("Tasteless");
                        break;
                    case "20":
                        categories.Add("Travel");
                        break;
                    case "21":
                        categories.Add("Vehicles");
                        break;
                    case "22":
                        categories.Add("Violence");
                        break;
                    case "23":
                        categories.Add("Weapons");
                        break;
                    case "24":
                        categories.Add("Drugs");
                        break;
                    case "25":
                        categories.Add("Militancy and Extremist");
                        break;
                    case "26":
                        categories.Add("Intolerance");
                        break;
                    case "27":
                        categories.Add("Health");
                        break;
                    case "28":
                        categories.Add("Information Technology");
                        extcategories.Add("Website Translation");
                        break;
                    case "29":
                        categories.Add("Productivity");
                        extcategories.Add("Advertisements");
                        break;
                    // "64" gives a primary "User-Defined" with no secondary entry, unlike an
                    // unknown code, which also records the code itself.
                    case "64":
                        categories.Add("User-Defined");
                        break;
                    case "65":
                        categories.Add("Adult Material");
                        extcategories.Add("Nudity");
                        break;
                    case "66":
                        categories.Add("Adult Material");
                        extcategories.Add("Adult Content");
                        break;
                    case "67":
                        categories.Add("Adult Material");
                        extcategories.Add("Sex");
                        break;
                    case "68":
                        categories.Add("Business and Economy");
                        extcategories.Add("Financial Data and Services");
                        break;
                    case "69":
                        categories.Add("Education");
                        extcategories.Add("Cultural Institutions");
                        break;
                    case "70":
                        categories.Add("Entertainment");
                        extcategories.Add("Media File Download");
                        break;
                    case "72":
                        categories.Add("Government");
                        extcategories.Add("Military");
                        break;
                    case "73":
                        categories.Add("Government");
                        extcategories.Add("Political Organizations");
                        break;
                    case "74":
                        categories.Add("Internet Communication");
                        extcategories.Add("General Email");
                        break;
                    case "75":
                        categories.Add("Information Technology");
                        extcategories.Add("Proxy Avoidance");
                        break;
                    case "76":
                        categories.Add("Information Technology");
                        extcategories.Add("Search Engines and Portals");
                        break;
                    case "78":
                        categories.Add("Information Technology");
                        extcategories.Add("Web Hosting");
                        break;
                    case "79":
                        categories.Add("Internet Communication");
                        extcategories.Add("Web Chat");
                        break;
                    case "80":
                        categories.Add("Information Technology");
                        extcategories.Add("Hacking");
                        break;
                    case "81":
                        categories.Add("News and Media");
                        extcategories.Add("Alternative Journals");
                        break;
                    case "82":
                        categories.Add("Religion");
                        extcategories.Add("Non-Traditional Religions");
                        break;
                    case "83":
                        categories.Add("Religion");
                        extcategories.Add("Traditional Religions");
                        break;
                    case "84":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Restaurants and Dining");
                        break;
                    case "85":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Gay or Lesbian or Bisexual Interest");
                        break;
                    case "86":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Personals and Dating");
                        break;
                    case "87":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Alcohol and Tobacco");
                        break;
                    case "88":
                        categories.Add("Drugs");
                        extcategories.Add("Prescribed Medications");
                        break;
                    case "89":
                        categories.Add("Drugs");
                        extcategories.Add("Nutrition");
                        break;
                    case "90":
                        categories.Add("Drugs");
                        extcategories.Add("Abused Drugs");
                        break;
                    case "91":
                        categories.Add("Internet Communication");
                        break;
                    case "92":
                        categories.Add("Abortion");
                        extcategories.Add("Pro-Choice");
                        break;
                    case "93":
                        categories.Add("Abortion");
                        extcategories.Add("Pro-Life");
                        break;
                    case "94":
                        categories.Add("Adult Material");
                        extcategories.Add("Sex Education");
                        break;
                    case "95":
                        categories.Add("Adult Material");
                        extcategories.Add("Lingerie and Swimsuit");
                        break;
                    case "96":
                        categories.Add("Productivity");
                        extcategories.Add("Online Brokerage and Trading");
                        break;
                    case "97":
                        categories.Add("Education");
                        extcategories.Add("Educational Institutions");
                        break;
                    case "98":
                        categories.Add("Productivity");
                        extcategories.Add("Instant Messaging");
                        break;
                    case "99":
                        categories.Add("Productivity");
                        extcategories.Add("Application and Software Download");
                        break;
                    case "100":
                        categories.Add("Productivity");
                        extcategories.Add("Pay-to-Surf");
                        break;
                    case "101":
                        categories.Add("Shopping");
                        extcategories.Add("Internet Auctions");
                        break;
                    case "102":
                        categories.Add("Shopping");
                        extcategories.Add("Real Estate");
                        break;
                    case "103":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Hobbies");
                        break;
                    case "107":
                        categories.Add("Sports");
                        extcategories.Add("Sport Hunting and Gun Clubs");
                        break;
                    case "108":
                        categories.Add("Bandwidth");
                        extcategories.Add("Internet Telephony");
                        break;
                    case "109":
                        categories.Add("Bandwidth");
                        extcategories.Add("Streaming Media");
                        break;
                    case "110":
                        categories.Add("Productivity");
                        break;
                    case "111":
                        categories.Add("Drugs");
                        extcategories.Add("Marijuana");
                        break;
                    case "112":
                        categories.Add("Productivity");
                        extcategories.Add("Message Boards and Forums");
                        break;
                    case "113":
                        categories.Add("Bandwidth");
                        extcategories.Add("Personal Network Storage and Backup");
                        break;
                    case "114":
                        categories.Add("Bandwidth");
                        extcategories.Add("Internet Radio and TV");
                        break;
                    case "115":
                        categories.Add("Bandwidth");
                        extcategories.Add("Peer-to-Peer File Sharing");
                        break;
                    case "116":
                        categories.Add("Bandwidth");
                        break;
                    case "117":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Social Networking");
                        break;
                    case "118":
                        categories.Add("Education");
                        extcategories.Add("Educational Materials");
                        break;
                    case "121":
                        categories.Add("Education");
                        extcategories.Add("Reference Materials");
                        break;
                    case "122":
                        categories.Add("Social Organizations");
                        break;
                    case "123":
                        categories.Add("Social Organizations");
                        extcategories.Add("Service and Philanthropic Organizations");
                        break;
                    case "124":
                        categories.Add("Social Organizations");
                        extcategories.Add("Social and Affiliation Organizations");
                        break;
                    case "125":
                        categories.Add("Social Organizations");
                        extcategories.Add("Professional and Worker Organizations");
                        break;
                    case "126":
                        categories.Add("Security");
                        break;
                    case "128":
                        categories.Add("Security");
                        extcategories.Add("Malicious Websites");
                        break;
                    case "138":
                        categories.Add("Information Technology");
                        extcategories.Add("Computer Security");
                        break;
                    case "146":
                        categories.Add("Miscellaneous");
                        break;
                    case "147":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Web Infrastructure");
                        break;
                    case "148":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Web Images");
                        break;
                    case "149":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Private IP Addresses");
                        break;
                    case "150":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Content Delivery Networks");
                        break;
                    case "151":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Dynamic Content");
                        break;
                    case "152":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Network Errors");
                        break;
                    case "153":
                        categories.Add("Miscellaneous");
                        extcategories.Add("Uncategorized");
                        break;
                    case "154":
                        categories.Add("Security");
                        extcategories.Add("Spyware");
                        break;
                    case "156":
                        categories.Add("Miscellaneous");
                        extcategories.Add("File Download Servers");
                        break;
                    case "164":
                        categories.Add("Security");
                        extcategories.Add("Phishing and Other Frauds");
                        break;
                    case "166":
                        categories.Add("Security");
                        extcategories.Add("Keyloggers");
                        break;
                    case "167":
                        categories.Add("Security");
                        extcategories.Add("Potentially Unwanted Software");
                        break;
                    case "172":
                        categories.Add("Security");
                        extcategories.Add("Bot Networks");
                        break;
                    case "191":
                        categories.Add("Extended Protection");
                        break;
                    case "192":
                        categories.Add("Extended Protection");
                        extcategories.Add("Elevated Exposure");
                        break;
                    case "193":
                        categories.Add("Extended Protection");
                        extcategories.Add("Emerging Exploits");
                        break;
                    case "194":
                        categories.Add("Extended Protection");
                        extcategories.Add("Suspicious Content");
                        break;
                    case "195":
                        categories.Add("Internet Communication");
                        extcategories.Add("Organizational Email");
                        break;
                    case "196":
                        categories.Add("Internet Communication");
                        extcategories.Add("Text and Media Messaging");
                        break;
                    case "200":
                        categories.Add("Information Technology");
                        extcategories.Add("Web and Email Spam");
                        break;
                    case "201":
                        categories.Add("Information Technology");
                        extcategories.Add("Web Collaboration");
                        break;
                    case "202":
                        categories.Add("Parked Domain");
                        break;
                    case "203":
                        categories.Add("Business and Economy");
                        extcategories.Add("Hosted Business Applications");
                        break;
                    case "204":
                        categories.Add("Society and Lifestyles");
                        extcategories.Add("Blogs and Personal Sites");
                        break;
                    case "205":
                        categories.Add("Security");
                        extcategories.Add("Malicious Embedded Link");
                        break;
                    case "206":
                        categories.Add("Security");
                        extcategories.Add("Malicious Embedded iFrame");
                        break;
                    case "207":
                        categories.Add("Security");
                        extcategories.Add("Suspicious Embedded Link");
                        break;
                    case "208":
                        categories.Add("Bandwidth");
                        extcategories.Add("Surveillance");
                        break;
                    case "209":
                        categories.Add("Bandwidth");
                        extcategories.Add("Educational Video");
                        break;
                    case "210":
                        categories.Add("Bandwidth");
                        extcategories.Add("Entertainment Video");
                        break;
                    case "211":
                        categories.Add("Bandwidth");
                        extcategories.Add("Viral Video");
                        break;
                    case "212":
                        categories.Add("Extended Protection");
                        extcategories.Add("Dynamic DNS");
                        break;
                    case "213":
                        categories.Add("Security");
                        extcategories.Add("Potentially Exploited Documents");
                        break;
                    case "214":
                        categories.Add("Security");
                        extcategories.Add("Mobile Malware");
                        break;
                    case "215":
                        categories.Add("Information Technology");
                        extcategories.Add("Unauthorized Mobile Marketplaces");
                        break;
                    case "216":
                        categories.Add("Security");
                        extcategories.Add("Custom-Encrypted Uploads");
                        break;
                    case "217":
                        categories.Add("Security");
                        extcategories.Add("Files Containing Passwords");
                        break;
                    case "218":
                        categories.Add("Security");
                        extcategories.Add("Advanced Malware Command and Control");
                        break;
                    case "219":
                        categories.Add("Security");
                        extcategories.Add("Advanced Malware Payloads");
                        break;
                    case "220":
                        categories.Add("Security");
                        extcategories.Add("Compromised Websites");
                        break;
                    case "221":
                        categories.Add("Extended Protection");
                        extcategories.Add("Newly Registered Websites");
                        break;
                    case "222":
                        categories.Add("Collaboration - Office");
                        break;
                    case "223":
                        categories.Add("Collaboration - Office");
                        extcategories.Add("Office - Mail");
                        break;
                    case "224":
                        categories.Add("Collaboration - Office");
                        extcategories.Add("Office - Drive");
                        break;
                    case "225":
                        categories.Add("Collaboration - Office");
                        extcategories.Add("Office - Documents");
                        break;
                    case "226":
                        categories.Add("Collaboration - Office");
                        extcategories.Add("Office - Apps");
                        break;
                    case "227":
                        categories.Add("Information Technology");
                        extcategories.Add("Web Analytics");
                        break;
                    case "228":
                        categories.Add("Information Technology");
                        extcategories.Add("Web and Email Marketing");
                        break;
                    // Four-digit codes map to social web categories; some add a secondary action
                    // and some, such as "1500" and "1525", add only the primary entry.
                    case "1500":
                        categories.Add("Social Web - Facebook");
                        break;
                    case "1501":
                        categories.Add("Social Web - LinkedIn");
                        extcategories.Add("LinkedIn Updates");
                        break;
                    case "1502":
                        categories.Add("Social Web - LinkedIn");
                        extcategories.Add("LinkedIn Mail");
                        break;
                    case "1503":
                        categories.Add("Social Web - LinkedIn");
                        extcategories.Add("LinkedIn Connections");
                        break;
                    case "1504":
                        categories.Add("Social Web - LinkedIn");
                        extcategories.Add("LinkedIn Jobs");
                        break;
                    case "1505":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Posting");
                        break;
                    case "1506":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Commenting");
                        break;
                    case "1507":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Friends");
                        break;
                    case "1508":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Photo Upload");
                        break;
                    case "1509":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Mail");
                        break;
                    case "1510":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Events");
                        break;
                    case "1511":
                        categories.Add("Social Web - YouTube");
                        extcategories.Add("YouTube Commenting");
                        break;
                    case "1512":
                        categories.Add("Social Web - YouTube");
                        extcategories.Add("YouTube Video Upload");
                        break;
                    case "1513":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Apps");
                        break;
                    case "1514":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Chat");
                        break;
                    case "1516":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Questions");
                        break;
                    case "1517":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Video Upload");
                        break;
                    case "1518":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Groups");
                        break;
                    case "1519":
                        categories.Add("Social Web - Twitter");
                        extcategories.Add("Twitter Posting");
                        break;
                    case "1520":
                        categories.Add("Social Web - Twitter");
                        extcategories.Add("Twitter Mail");
                        break;
                    case "1521":
                        categories.Add("Social Web - Twitter");
                        extcategories.Add("Twitter Follow");
                        break;
                    case "1523":
                        categories.Add("Social Web - YouTube");
                        extcategories.Add("YouTube Sharing");
                        break;
                    case "1524":
                        categories.Add("Social Web - Facebook");
                        extcategories.Add("Facebook Games");
                        break;
                    case "1525":
                        categories.Add("Social Web - YouTube");
                        break;
                    case "1526":
                        categories.Add("Social Web - Twitter");
                        break;
                    case "1527":
                        categories.Add("Social Web - LinkedIn");
                        break;
                    case "1528":
                        categories.Add("Social Web - Various");
                        break;
                    case "1529":
                        categories.Add("Social Web - Various");
                        extcategories.Add("Classifieds Posting");
                        break;
                    case "1530":
                        categories.Add("Social Web - Various");
                        extcategories.Add("Blog Posting");
                        break;
                    case "1531":
                        categories.Add("Social Web - Various");
                        extcategories.Add("Blog Commenting");
                        break;
                    case "1801":
                        categories.Add("Non-HTTP");
                        break;
                    // Any code not listed, including an empty or non-numeric piece, is treated as
                    // user-defined and its raw text is kept as the secondary entry, so "999" gives
                    // "User-Defined" plus "999".
                    default:
                        // User Defined (e.g. custom)
                        {
                            categories.Add("User-Defined");
                            extcategories.Add(fields[i]);
                            break;
                        }
                }
            }
            // Both arrays are replaced on every call, so categories from the previous line never
            // remain.
            current.Categories = categories.ToArray();
            current.SecCategories = extcategories.ToArray();
        }

        /// <summary>
        /// This method is used to lookup the disposition string
        /// </summary>
        /// <param name="field">Disposition</param>
        private string DispositionLookup(string field)
        {
        	// Maps a disposition code to readable text. An unknown code, or a null value, which
        	// also falls to the default case, is returned unchanged, so the raw code stays visible
        	// instead of being lost.
        	switch (field)
	        {
				// The 1024 to 1061 range covers category, protocol, file type, quota and override
				// decisions.
				case "1024":
					return "Category permitted, not set";
                case "1025":
                    return "Category blocked";
	            case "1026":
					return "Category permitted";
	            case "1027":
					return "Custom URL, category blocked";
	            case "1028":
					return "Custom URL, category permitted";
	            case "1029":
					return "Always blocked";
				case "1030":
					return "Never blocked";
				case "1031":
					return "Blocked by limited access filter";
				case "1032":
					return "Blocked by keyword";
				case "1033":
					return "Blocked - subscription level exceeded";
				case "1034":
					return "Permitted - subscription level exceeded";
				case "1035":
					return "Password override page";
				case "1037":
					return "Permitted by password override";
				case "1040":
					return "Permitted with confirm option";
				case "1041":
					return "Blocked - authentication required";
				case "1042":
					return "Permitted - category not purchased";
				case "1043":
					return "Permitted by quota";
				case "1044":
					return "Permitted with keyword match";
				case "1045":
					return "Blocked due to network bandwidth";
				case "1046":
					return "Blocked due to protocol bandwidth";
				case "1047":
					return "File type blocked";
				case "1048":
					return "File type permitted";
				case "1049":
					return "Protocol blocked";
				case "1050":
					return "Protocol permitted";
				case "1051":
					return "Protocol permitted, not set";
				case "1052":
					return "Permitted by limited access filter";
				case "1053":
					return "Redirected by search filtering";
				case "1054":
					return "Blocked with confirm option";
				case "1055":
					return "Blocked by quota";
				case "1056":
					return "Permitted - protocol not purchased";
				case "1057":
					return "Blocked by security override";
				case "1058":
					return "Blocked by hybrid antivirus scanning (inbound)";
				case "1059":
					return "Blocked by hybrid antivirus scanning (outbound)";
				case "1060":
					return "Permitted by exception";
				case "1061":
					return "Blocked by exception";
				// The 1281 to 1313 entries mirror earlier decisions and carry a "(Content Gateway
				// analysis)" suffix.
				case "1281":
					return "Category blocked (Content Gateway analysis)";
				case "1282":
					return "Category permitted (Content Gateway analysis)";
				case "1293":
					return "Permitted by password override (Content Gateway analysis)";
				case "1296":
					return "Permitted with confirm option (Content Gateway analysis)";
				case "1299":
					return "Permitted by quota (Content Gateway analysis)";
				case "1301":
					return "Blocked due to network bandwidth (Content Gateway analysis)";
				case "1302":
					return "Blocked due to protocol bandwidth (Content Gateway analysis)";
				case "1303":
					return "File type blocked (Content Gateway analysis)";
				case "1304":
					return "File type permitted (Content Gateway analysis)";
				case "1310":
					return "Blocked with confirm option (Content Gateway analysis)";
				case "1311":
					return "Blocked by quota (Content Gateway analysis)";
				case "1313":
					return "Blocked by security override (Content Gateway analysis)";
				// The 1537 to 1557 entries cover link analysis, Web 2.0 and zipbomb decisions.
				case "1537":
					return "Permitted by scanning link analysis";
				case "1538":
					return "Web 2.0 request permitted";
				case "1539":
					return "Permitted after Web 2.0 scanning and link analysis";
				case "1553":
					return "Blocked by scanning link analysis";
				case "1554":
					return "Web 2.0 request blocked";
				case "1555":
					return "Blocked after Web 2.0 scanning and link analysis";
				case "1556":
					return "Zipbomb permitted (Content Gateway analysis)";
				case "1557":
					return "Zipbomb blocked (Content Gateway analysis)";
				// Any other value is passed through as given.
				default:
					return field;
	        }            
        }
    }
}
