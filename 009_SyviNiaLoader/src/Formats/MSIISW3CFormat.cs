/*
 * Maps W3C extended log lines onto one of two reused schemas: one for web requests and one for
 * SMTP. The W3Format base provides the fields by header name through Has and the indexer. Convert
 * chooses the SMTP path when s-sitename starts with SMTPSVC or cs-version is SMTP, and the web
 * path otherwise. Each path fills its own schema and, only on success, points current at it. So
 * Current returns the record from the last accepted line, and stays null after Open until one is
 * accepted. Detect only checks that the first line starts with "#".
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Xml.Serialization;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>MS IIS W3C Format loader.</summary>
	[Serializable]
	[FormatInfo("Microsoft IIS","IIS W3C",""), FormatSchema(typeof(MSIISW3CSchema)), FormatSchema(typeof(MSIISW3CSMTPSchema))]
	public class MSIISW3CFormat : W3Format
	{
		/// <summary>
		/// Refers to currentW3C or currentW3CSMTP, whichever path last completed, or is null.
		/// </summary>
		private object current;
		private MSIISW3CSchema currentW3C;
		private MSIISW3CSMTPSchema currentW3CSMTP;

		/// <summary>Creates a new instance of MSIISW3CFormat class.</summary>
		public MSIISW3CFormat():base()
		{
		}
		/// <summary>Gets the current data.</summary>
		/// <value></value>
		public override object Current
		{
			get
			{
				return current;
			}
		}
		/// <summary>Detects the log format.</summary>
		/// <returns></returns>
		public override bool Detect()
		{
			try
			{
				using(StreamReader sr = new StreamReader(GetStream()))
				{
					string line = sr.ReadLine();
					// Any line beginning with "#" is accepted. A null first line or a read error
					// is caught and recorded as an Issue.
					return (line.StartsWith("#", StringComparison.Ordinal));
				}
			}
			catch(Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}
		/// <summary>Opens the log.</summary>
		/// <returns></returns>
		public override bool Open()
		{
			current = null;
			currentW3C = new MSIISW3CSchema();
			currentW3CSMTP = new MSIISW3CSMTPSchema();
			return base.Open();
		}
		/// <summary>Closes the log.</summary>
		public override void Close()
		{
			base.Close ();
			current = null;
			currentW3CSMTP = null;
			currentW3C = null;
		}
		/// <summary>Converts the specified log line.</summary>
		/// <param name="line">log line.</param>
		/// <returns></returns>
		protected override bool Convert(string line)
		{
			// The check is made per line, so SMTP and web records may alternate within one log.
			if ((Has ("s-sitename") && this["s-sitename"].StartsWith ("SMTPSVC", StringComparison.Ordinal))
				|| (Has ("cs-version") && this["cs-version"] == "SMTP"))
				return parseSMTP (line);
			else
				return parseWeb (line);
		}

		private bool parseWeb(string line)
		{
			string addr;
			int n32;
			long n64;

			// When TryDateTime rejects the text, it is read as a TimeSpan and added to this
			// schema's previous DateTime. For example, "00:00:05" gives the previous line's time
			// plus 5 seconds. On the first line after Open, the base is the fresh schema's
			// DateTime.
			string strDate = (this["date"] + " " + this["time"]).Trim();
			DateTime Tdt;
			if (!TryDateTime(strDate, out Tdt))
			{
				TimeSpan ts;

				if (!TimeSpan.TryParse (strDate, out ts))
					return Issues.AddIssue ("DateTime",strDate, line);

				Tdt = currentW3C.DateTime + ts;
			}
			currentW3C.DateTime = Tdt;

			addr = this["c-ip"];
			currentW3C.ClientHost = addr;
			IPAddress tmpAddr = IPHelper.Blank;
			// ClientHost keeps the raw text; ClientIP falls back to IPHelper.Blank when the text
			// is not an address.
			if(!IPAddress.TryParse (addr,out tmpAddr))
				tmpAddr = IPHelper.Blank;
			currentW3C.ClientIP = tmpAddr;

			currentW3C.User = this["cs-username"];
			currentW3C.ServiceName = this["s-sitename"];
			currentW3C.ServerName = this["s-computername"];

			addr = this["s-ip"] + ":" + this["s-port"];
			IPEndPoint serverIPPort;
			// The success flag is not used; ServerIPPort takes whatever value the out parameter
			// holds.
			LoaderSupport.TryParseIPEndPoint (addr,out serverIPPort);
			currentW3C.ServerIPPort = serverIPPort;
			n32 = 0;
			string uri = this["cs-method"];
			// A bracketed prefix on the method carries a connection number. For example, "[12]GET"
			// gives ConnectionID 12 and method "GET"; a non-numeric prefix gives 0.
			if(uri.StartsWith("[", StringComparison.Ordinal))
			{
				if(!int.TryParse (uri.Substring (1,uri.IndexOf (']') - 1), out n32))
					n32 = 0;
				uri = uri.Substring (uri.IndexOf (']') + 1);
			}
			currentW3C.HttpMethod = uri;
			currentW3C.ConnectionID = n32;
				
			string siteName = Has ("s-sitename") ? this["s-sitename"] : "unknown";
			string scheme = (currentW3C.ServerIPPort.Port == 443) ? "https" : "http";
			string query = "";
			if(Has ("cs-uri-query"))
				query = this["cs-uri-query"] != "-" ? this["cs-uri-query"] : "";
			string file = "";
			if(Has ("cs-uri-stem"))
			{
				file = this["cs-uri-stem"];
				if (!file.StartsWith ("/", StringComparison.Ordinal))
					file = "/" + file;
			}
			else if(Has ("cs-uri")) // New for IIS7 as cs-uri-stem and cs-uri-query are replaced by cs-uri
			{
				siteName = ""; // In IIS7 these two headers cannot be set and hence they are useless
				file = this["cs-uri"].TrimStart ('/');
			}
			currentW3C.Site = WebAddress.Parse(scheme + "://" + siteName + file + (query != "" ? "?" + query : ""));

			// Unparsable numeric fields become 0 instead of rejecting the line.
			if(!int.TryParse(this["sc-status"], out n32))
				n32 = 0;
			currentW3C.StatusCode = n32;

			if(!long.TryParse (this["sc-win32-status"], out n64))
				n64 = 0;
			currentW3C.Win32Status = n64;

			if(!long.TryParse (this["sc-bytes"], out n64))
				n64 = 0;
			currentW3C.BytesSent = n64;

			if(!long.TryParse (this["cs-bytes"], out n64))
				n64 = 0;
			currentW3C.BytesReceived = n64;

			currentW3C.TimeTaken = TimeSpan.Zero;
			if (Has ("time-taken"))
				currentW3C.TimeTaken = LoaderSupport.ConvertMilliToTimeSpan(this["time-taken"]);

			currentW3C.ProtoVersion = this["cs-version"];
			currentW3C.Host = this["cs-host"];
			currentW3C.Cookie = this["cs(Cookie)"];
			currentW3C.ProtoStatus = this["sc-substatus"];

			currentW3C.UserAgent = WebAddress.DecodeQuery (this["cs(User-Agent)"]);
			currentW3C.Referrer = WebAddress.None;
			if(Has ("cs(Referer)"))
				currentW3C.Referrer = WebAddress.Parse (this["cs(Referer)"]);

			// Size is received plus sent. For example, 400 and 2100 give 2500.
			currentW3C.Size = currentW3C.BytesReceived + currentW3C.BytesSent;

			// X-Forwarded-For support
			IPAddress originalIP = IPHelper.Blank;
			// A missing or "-" ORIGINAL_IP leaves IPHelper.Blank. Any other unparsable value
			// rejects the line, reported against OriginalLogLine.
			if (Has ("ORIGINAL_IP") && this["ORIGINAL_IP"] != "-" && !IPAddress.TryParse (this["ORIGINAL_IP"], out originalIP))
				return Issues.AddIssue ("Original IP", this["ORIGINAL_IP"], OriginalLogLine);
			currentW3C.OriginalIP = originalIP;
			currentW3C.OriginalIPHeader = this["ORIGINAL_IP_HEADER"];

			// Assigned last so that a rejected line leaves Current on the previous record.
			current = currentW3C;
			return true;
		}

		/// <summary>
		/// Mirrors parseWeb, except that cs-username becomes Sender and the method, stem and query
		/// are kept as raw text. No Size or original-IP values are set.
		/// </summary>
		private bool parseSMTP(string line)
		{
			string addr;
			int n32;
			long n64;

			string strDate = (this["date"] + " " + this["time"]).Trim();
			DateTime Tdt;
			if (!TryDateTime(strDate, out Tdt))
			{
				TimeSpan ts;

				if (!TimeSpan.TryParse (strDate, out ts))
					return Issues.AddIssue ("DateTime",strDate, line);

				Tdt = currentW3CSMTP.DateTime + ts;
			}
			currentW3CSMTP.DateTime = Tdt;

			addr = this["c-ip"];
			currentW3CSMTP.ClientHost = addr;
			IPAddress tmpAddr = IPHelper.Blank;
			if(!IPAddress.TryParse (addr,out tmpAddr))
				tmpAddr = IPHelper.Blank;
			currentW3CSMTP.ClientIP = tmpAddr;

			currentW3CSMTP.Sender = this["cs-username"];
			currentW3CSMTP.ServiceName = this["s-sitename"];
			currentW3CSMTP.ServerName = this["s-computername"];

			addr = this["s-ip"] + ":" + this["s-port"];
			IPEndPoint serverIPPort;
			LoaderSupport.TryParseIPEndPoint (addr,out serverIPPort);
			currentW3CSMTP.ServerIPPort = serverIPPort;

			currentW3CSMTP.HttpMethod = this["cs-method"];
			currentW3CSMTP.UriStem = this["cs-uri-stem"];
			currentW3CSMTP.Query = this["cs-uri-query"];

			if(!int.TryParse(this["sc-status"], out n32))
				n32 = 0;
			currentW3CSMTP.StatusCode = n32;

			if(!long.TryParse (this["sc-win32-status"], out n64))
				n64 = 0;
			currentW3CSMTP.Win32Status = n64;

			if(!long.TryParse (this["sc-bytes"], out n64))
				n64 = 0;
			currentW3CSMTP.BytesSent = n64;

			if(!long.TryParse (this["cs-bytes"], out n64))
				n64 = 0;
			currentW3CSMTP.BytesReceived = n64;

			currentW3CSMTP.TimeTaken = TimeSpan.Zero;
			if (Has ("time-taken"))
				currentW3CSMTP.TimeTaken = LoaderSupport.ConvertMilliToTimeSpan(this["time-taken"]);

			currentW3CSMTP.ProtoVersion = this["cs-version"];
			currentW3CSMTP.Host = this["cs-host"];
			currentW3CSMTP.Cookie = this["cs(Cookie)"];
			currentW3CSMTP.ProtoStatus = this["sc-substatus"];

			currentW3CSMTP.UserAgent = WebAddress.DecodeQuery (this["cs(User-Agent)"]);
			currentW3CSMTP.Referrer = WebAddress.None;
			if(Has ("cs(Referer)"))
				currentW3CSMTP.Referrer = WebAddress.Parse (this["cs(Referer)"]);

			current = currentW3CSMTP;
			return true;
		}
	}
}
