/*
 * Reads Arkoon proxy log text one line at a time into a single reused ArkoonPxLogSchema record,
 * which is exposed through Current. Detect accepts a stream whose first line starts with
 * "id_pxlog". During parsing, that header line also picks the layout: semicolon-separated
 * (pxLogType 1, Arkoon1 via ArkoonExtract) or tab-separated (pxLogType 2, Arkoon2). Lines read
 * before any header leave pxLogType at 0 and are rejected. Open must run before Parse so that
 * current exists, and Close drops it. Each parser fills current field by field and returns
 * whatever Issues.AddIssue returns at the first value it cannot convert, so fields already set
 * from that line stay in the record.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using SyviNia.Library;
using SyviNia.Controls;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Arkoon", "Arkoon PxLog", "-"), FormatSchema(typeof(ArkoonPxLogSchema))]
	public class ArkoonPxLogFormat : TextFormat
	{
		/// <summary>
		/// Created once in Open and overwritten by every parsed line; any field a line does not set
		/// keeps the previous line's value.
		/// </summary>
		private ArkoonPxLogSchema current;
		/// <summary>
		/// Stays 0 until a header is seen. It becomes 1 for the semicolon header or 2 for any other
		/// header starting with "id_pxlog", and a later header line switches it again.
		/// </summary>
		private int pxLogType;
		
		public ArkoonPxLogFormat()
		{
		}
		
		public override object Current
		{
			get
			{
				return current;
			}
		}
		
		public override bool Open()
		{
			current = new ArkoonPxLogSchema();
			return base.Open();
		}
		
		public override void Close()
		{
			base.Close ();
			current = null;
		}

		/* starting with:
		 * id_pxlog;arkoon_hostname;ip_client;user;date;request;result_code;referer;user_agent;nbbytes
		 * 
		 * ARKOON;ip;user;yyyy-MM-dd_HH:mm:ss;GET http://www.site.com/ HTTP/1.1;200;http://www.site.com/;Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0);140942
		 */
		private string[] ArkoonExtract(string line)
		{
			// Indexes 0 to 4 and 9 follow the header order. The request fills 5, the single field
			// after it fills 6 (which Arkoon1 reads as the result code), fields up to the first
			// one containing a space fill 7, and the rest fill 8, each rejoined with ';'.
			var parts = new string[10];
			
			// extract last before split mess things up
			var pos = line.LastIndexOf( ';'); 
			// The byte count is taken off the end first because the free-text request and agent
			// before it may themselves contain ';'.
			parts[9] = line.Substring(pos + 1);
			line = line.Remove(pos);
			
			// split first 5
			var bits = line.Split(new char[] { ';' }, 6);
			// Limiting the split to 6 pieces keeps everything after the date in bits[5]. The copy
			// puts the first five fields in parts[0] to parts[4], and parts[5] is later replaced
			// by the rebuilt request.
			bits.CopyTo(parts, 0);
			
			// join request (left)	and client agent (right)
			var request = new StringBuilder();
			var agent = new StringBuilder();
			var site = new StringBuilder();
			// sb only moves forward: 0 collects request pieces, 1 takes the single field after the
			// request, 2 collects site pieces, and 3 collects agent pieces.
			var sb = 0;
			bits = bits[5].Split(new char[] { ';' }, StringSplitOptions.None);
			for (int i = 0; i < bits.Length; i++)
			{
				switch (sb)
				{
					case 0:
						request.Append(bits[i]);
						request.Append(';');	
						// A piece ending in HTTP/1.0 or HTTP/1.1 closes the request, so a ';'
						// inside the URL stays part of it. If no piece ends that way, every
						// remaining piece lands in the request.
						if (bits[i].EndsWith("HTTP/1.0", StringComparison.Ordinal) 
						    || bits[i].EndsWith("HTTP/1.1", StringComparison.Ordinal))
						{
							sb++;
						}
						break;
						
					case 1:
						// referer
						parts[6] = bits[i];
						sb++;
						break;
						
					case 2:
						// if this element has a space in it, then it is user agent - 7
						// else part of site - 8
						if (bits[i].Contains(" "))
						{
							// The first piece containing a space starts the user agent; from then
							// on every piece is appended to the agent.
							sb++;
							agent.Append(bits[i]);
							agent.Append(';');
						}
						else
						{
							site.Append(bits[i]);
							site.Append(';');
						}
						break;
						
					case 3:
						// user agent (continuous)	
						agent.Append(bits[i]);
						agent.Append(';');
						break;
				}
			}
			// remove extra ;
			if (request.Length > 0) 
				request.Length--;
			// Each non-empty builder ends with the ';' added after its last piece, so exactly one
			// character is dropped from each.
			if (site.Length > 0) 
				site.Length--;
			if (agent.Length > 0) 
				agent.Length--;
			
			// finished, set parts
			parts[5] = request.ToString();
			parts[7] = site.ToString();
			parts[8] = agent.ToString();
			return parts;
		}

		protected override bool Parse(string line)
		{
			// This check must come before the broader prefix test below, which would otherwise
			// match the semicolon header too. Header lines yield false and produce no record.
			if (line.StartsWith("id_pxlog;", StringComparison.Ordinal)) 
			{
				pxLogType = 1;
				return false;
			}
			
			if (line.StartsWith("id_pxlog", StringComparison.Ordinal)) 
			{
				pxLogType = 2;
				return false;
			}
			
			// Before any header pxLogType is 0, so data lines fall to default and produce no
			// record.
			switch (pxLogType)
			{
				case 1:
					return Arkoon1(line);
				case 2:
					return Arkoon2(line);
				default:
					return false;
			}
		}
		
		// id_pxLog	arkoon_hostname	ip_client	user	date	request	result_code	site	referer	userAgent	nbbytes		
		private bool Arkoon2(string line) 
		{
			// Tab layout: columns follow the header comment; parts[8] is read as referer,
			// parts[9] as agent and parts[10] as size.
			var parts = line.Split(new string[] { "\t" }, StringSplitOptions.None);
			
			int integerResult;
			// The tab layout reads id, hostname, client IP and user from columns 0 to 3; each
			// failed conversion stops the line with an issue naming that column.
			if (!int.TryParse(parts[0], out integerResult))
			{
				return Issues.AddIssue("ID", parts[0], line);
			}
			current.ID = integerResult;
			
			current.ArkoonHostname = parts[1];
			
			System.Net.IPAddress ip;
			if (!System.Net.IPAddress.TryParse(parts[2], out ip))
			{
				return Issues.AddIssue("ClientIP", parts[2], line);
			}
			current.ClientIP = ip;
			
			current.User = parts[3];
			
			// split date into m d y h:m:s
			long longResult; 
			DateTime dateTime;
			var bits = parts[4].Split(' ');
			// The date column is split on single spaces and rebuilt as tokens 2, 1 and 4 run
			// together, then a space and token 3, before DateTime.TryParse sees it.
			if (!DateTime.TryParse(bits[2] + bits[1] + bits[4] + " " + bits[3], out dateTime))
			{
				return Issues.AddIssue("DateTime", bits[2] + bits[1] + bits[4] + " " + bits[3], line);
			}
			current.DateTime = dateTime;

			// CONNECT http://login.live.com:443 HTTP/1.0
			bits = parts[5].Split(new char[] { ' ' },  StringSplitOptions.RemoveEmptyEntries);
			current.HttpMethod  = bits[0];
			current.HttpVersion = bits[2];
			
			WebAddress site;
			if (!WebAddress.TryParse(bits[1], out site))
			{
				return Issues.AddIssue("Site", bits[1], line);
			}
			current.Site = site;
			
			// integer result	
			int resultCode;
			
			if (!int.TryParse(parts[6], out resultCode))
			{
				return Issues.AddIssue("ResultCode", parts[6], line);
			}
			current.ResultCode = resultCode;
			
			// referer
			if (!string.IsNullOrEmpty(parts[8]))
			{
				if (!WebAddress.TryParse(parts[8], out site))
				{
					return Issues.AddIssue("Referrer", parts[8], line);
				}
				current.Referrer = site;
			}
			else
			{
				// An empty referer column becomes WebAddress.Invalid rather than failing the line.
				current.Referrer = WebAddress.Invalid;
			}
			
			// userAgent
			current.UserAgent = parts[9];
			
			// size
			if (!long.TryParse(parts[10], out longResult))
			{
				return Issues.AddIssue("Size", parts[10], line);
			}
			current.Size = longResult;
			
			// Timezone offset
			current.TimeOffset = TimeSpan.Zero;

			return true;
		}
		
		/* starting with:
		 * id_pxlog;arkoon_hostname;ip_client;user;date;request;result_code;referer;user_agent;nbbytes
		  */
		private bool Arkoon1(string line)
		{
			// Fields are checked in the order date, client IP, referer, size, result code,
			// request, so the first bad one decides which issue is reported. Hostname, user and
			// agent are copied only after all checks pass.
			var parts = ArkoonExtract(line);

			// ignore the header
			if (parts[0] == "id_pxlog") return false;
			
			// date / time
			DateTime dateTime;
			
			// 2007-11-07_13:34:29
			if (!LoaderSupport.TryCAscTime(parts[4], out dateTime))
			{
				return Issues.AddIssue("Date/Time", parts[4], line);
			}
			current.DateTime = dateTime;
			
			// client ip
			System.Net.IPAddress ip;
			if (!System.Net.IPAddress.TryParse(parts[2], out ip))
			{
				return Issues.AddIssue("Client IP", parts[2], line);
			}
			current.ClientIP = ip;
			
			// referrer
			if (!string.IsNullOrEmpty(parts[7]))
			{
				WebAddress wa;
				if (!WebAddress.TryParse(parts[7], out wa))
				{
					return Issues.AddIssue("Referrer", parts[7], line);
				}
				current.Referrer = wa;
			}
			else
			{
				current.Referrer = WebAddress.Invalid;
			}
			
			// size
			long longResult;
			if (!long.TryParse(parts[9], out longResult))
			{
				return Issues.AddIssue("Size", parts[9], line);
			}
			current.Size = longResult;
			
			// result code
			int resultCode;
			if (!int.TryParse(parts[6], out resultCode))
			{
				return Issues.AddIssue("Result Code", parts[6], line);
			}
			current.ResultCode = resultCode;
			
			// Request GET http://www.site.com/ HTTP/1.1
			// method GET
			// result http://www.site.com:80/
			// proto HTTP/1.1
			var bits = parts[5].Split(' ');
			// The request is split on single spaces, so parts[5] needs method, URL and version
			// separated by exactly one space each.
			WebAddress wAddr;
			if (!WebAddress.TryParse(bits[1], out wAddr))
			{
				return Issues.AddIssue("Request", bits[1], line);
			}
			current.Site = wAddr;
			current.HttpMethod = bits[0];
			current.HttpVersion = bits[2];
			
			current.ArkoonHostname = parts[1];
			current.User = parts[3];
			current.UserAgent = parts[8];
			
			return true;
		}

		public override bool Detect() 
		{
			try 
			{
				using(var reader = new StreamReader(GetStream()))
				{
					var line =reader.ReadLine();
					// ReadLine returns null on an empty stream; the exception that follows is
					// caught below, so Detect records an issue and returns false.
					return line.StartsWith("id_pxlog", StringComparison.Ordinal);
				}
			}
			catch (Exception ex) 
			{	
				Issues.Add(new Issue(ex));
				return false;
			}
		}
		
	}
}
