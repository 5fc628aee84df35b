/*
 * Abstract base that fills a fresh MSIsaProxy2000Schema from an already-split log line.
 * Populate2000 reads positions 0 through 24 and uses the given date format for the date and time.
 * It maps "-" placeholders to defaults and treats Int64.MaxValue as 0. On a rejected field it
 * returns the Issues result, and the new, partly filled schema stays in Current.
 */
using System;
using System.Windows.Forms;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>MS Isa 2000 Proxy Log Format loader (Firewall/SE edition).</summary>
	public abstract class MSIsa2000ProxyFormat : TextFormat
	{
		private MSIsaProxy2000Schema current;
		/// <summary>Creates a new instance of MSIsa2000ProxyFormat class.</summary>
		public MSIsa2000ProxyFormat():base()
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
		/// <summary>Populates the Isa 2000 schema.</summary>
		/// <param name="fields">List of fields.</param>
		/// <param name="dateFormat">Date Format.</param>
		/// <param name="line">log line.</param>
		/// <returns></returns>
		public bool Populate2000(string[] fields, string dateFormat, string line)
		{
			// A new schema is created on every call, so Current never shares data between lines.
			current = new MSIsaProxy2000Schema();

			IPAddress tmpAddr;
			// A "-" client address becomes IPAddress.Any; any other unparsable text rejects the
			// line.
			if(fields[0]=="-")
				tmpAddr = IPAddress.Any;
			else
			if(!IPAddress.TryParse(fields[0], out tmpAddr))
				return Issues.AddIssue ("ClientIP", fields[0], line);
			current.SourceIP = tmpAddr;
			current.User = fields[1];
			current.UserAgent = fields[2];
			current.AuthorizationStatus = fields[3];
			DateTime dt;
			// A bad date is recorded as an issue and the line is rejected.
			if(!LoaderSupport.TryDateTime(fields[4] + " " + fields[5], UserDateTimeFormat,dateFormat,out dt))
				return Issues.AddIssue ("DateTime",fields[4] + " " + fields[5], line);
			current.DateTime = dt;
			current.Service = fields[6];
			current.Server = fields[7];
			current.ReferringServer = fields[8];
			current.SiteName = fields[9];
			if(fields[10]=="-")
				fields[10] = "0.0.0.0";
			if(fields[11]=="-")
				fields[11] = "0";
			IPEndPoint ipep;
			if(!LoaderSupport.TryParseIPEndPoint(fields[10] + ":" + fields[11],out ipep))
				return Issues.AddIssue ("Destination",fields[10] + ":" + fields[11], line);
			current.DestinationIPPort = ipep;
			Int64 n64;
			if(fields[12]=="-")
				n64 = 0;
			else
			if(!Int64.TryParse(fields[12], out n64))
				return Issues.AddIssue ("ProcessingTime",fields[12], line);
			// Int64.MaxValue is stored as 0. Otherwise milliseconds become ticks; for example, 15
			// gives 150,000.
			if(n64 == Int64.MaxValue)
				n64 = 0;
			current.ProcessingTime = new TimeSpan(n64 * 10000); // Milliseconds so convert to ticks (1/10,000)
				
			if(fields[13]=="-")
				n64 = 0;
			else
			if(!Int64.TryParse(fields[13], out n64))
				return Issues.AddIssue ("BytesSent",fields[13], line);
			if(n64 == Int64.MaxValue)
				n64 = 0;
			current.BytesSent = n64;

			if(fields[14]=="-")
				n64 = 0;
			else
			if(!Int64.TryParse(fields[14], out n64))
				return Issues.AddIssue ("BytesReceived",fields[14], line);
			if(n64 == Int64.MaxValue)
				n64 = 0;
			current.BytesReceived = n64;

			// Size is the sum of both byte counts after the MaxValue substitution.
			current.Size = current.BytesReceived + current.BytesSent;
			current.Protocol = fields[15];
			current.Transport = fields[16];
			current.Operation = fields[17];
			// SSL-tunnel lines build an https address: from fields[18] when the object source is
			// "Upstream", and from the site name otherwise. If parsing throws, the address is
			// stored with an "invalid:" prefix.
			if (fields[15] == "SSL-tunnel")
			{
				try
				{
					if (fields[20] == "Upstream") //cached SSL log entry?
						current.Site = WebAddress.Parse("https://" + fields[18]);
					else
						current.Site = WebAddress.Parse("https://" + fields[9]);
				}
				catch
				{
					current.Site = WebAddress.Parse("invalid:https://" + fields[9]);
				}
			}
			else if (fields[18]=="-")
				current.Site = WebAddress.Parse("invalid:-");
			else
			{
				try
				{
					current.Site = WebAddress.Parse(fields[18]);
				}
				catch
				{
					// Parse exceptions are turned into an "invalid:"-prefixed address instead of
					// rejecting the line.
					current.Site = WebAddress.Parse("invalid:" + fields[18]);
				}
			}
			current.ObjectMime = LoaderSupport.ExtractMIME(fields[19]);
			current.ObjectSource = fields[20];
			int n32;
			if(fields[21]=="-")
				n32 = 0;
			else
			if(!int.TryParse(fields[21], out n32))
				return Issues.AddIssue ("ResultCode",fields[21], line);
			current.ResultCode = n32;
			if(fields[22]=="-")
				n32 = 0;
			else
			if(!fields[22].StartsWith("0x", StringComparison.Ordinal) || !int.TryParse(fields[22].Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier,
				System.Globalization.NumberFormatInfo.InvariantInfo, out n32))
				return Issues.AddIssue ("CacheInfo",fields[22], line);
			current.CacheInfo = n32;
			current.Rule1 = fields[23];
			current.Rule2 = fields[24];
			return true;
		}
	}
}
