/*
 * Parses Netbox Blue web proxy log lines, which start with a date and continue as tab-separated
 * key=value fields from "ClientAddress=". Parse adds labels to the three values that have none
 * (status text, HTTP version and URL), passes the text to the base Extract, then reads the results
 * through Field into the reused schema that Open creates. A bad date or client address is recorded
 * as an issue. Bad byte counts or status codes become 0, and "-" timings become zero.
 */
namespace SyviNia.Loader.Formats {
	using System;
	using System.Globalization;
	using System.Net;
	using Schemas;
	
	[Serializable, FormatInfo("Netbox Blue", "Web Proxy Log", "1.0"), FormatSchema(typeof(NetboxBlueWebProxySchema))]
	public class NetboxBlueWebProxyFormat : KeyValueFormat {
		private NetboxBlueWebProxySchema current;

		public NetboxBlueWebProxyFormat() {
		}
		public override object Current {
			get {	return current; }
		}
		public override bool Open() {
			current=new NetboxBlueWebProxySchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current=null;
		}

		/// <summary>
		/// Expects month abbreviation, day, optional year and time. With three tokens the current
		/// year is inserted at index 2, so ["Mar", "7", "12:30:05"] becomes "&lt;year&gt;-03-07
		/// 12:30:05" before the exact parse. With four or more tokens, index 2 is taken as the
		/// year.
		/// </summary>
		public bool ParseDate(string[] parts, out DateTime dateTime) {
            if (parts.Length > 2)
            {
                if (parts.Length == 3)
                {
                    parts = LoaderSupport.InsertAField(parts, 2, DateTime.Now.Year.ToString());
                }
                // The month name is matched against the invariant culture, so an unknown name gives
                // index -1 and month 0, which fails the exact parse. A non-numeric day throws from
                // int.Parse.
                return DateTime.TryParseExact(string.Format("{0:d4}-{1:d2}-{2:d2} {3}", parts[2], Array.IndexOf(CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames, parts[0]) + 1, int.Parse(parts[1]), parts[3]), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
            }
		    // Fewer than three tokens cannot form a date.
		    dateTime = DateTime.MinValue;
		    return false;
		}
		
		protected override bool Parse(string line) {
			if(line.Length<2)
				return false;
			// Lines without the "ClientAddress=" key are reported as unsupported rather than
			// silently skipped.
			if(!line.Contains("ClientAddress="))
				return Issues.AddUnsupportedLogLineIssue(line);
			
			int pos=line.IndexOf("ClientAddress=", StringComparison.Ordinal);
			// Everything before "ClientAddress=" is the date text.
			string datetime=line.Substring(0, pos).Trim();
            DateTime dtTemp;
            if (!ParseDate(datetime.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries), out dtTemp))
                return Issues.AddIssue("DateTime", datetime, line);
			
			string rest=line.Substring(pos);
			// The status value ends at the first space after "status=". A tab and "StatusInfo="
			// are inserted there, so "status=200 (OK)" becomes "status=200\tStatusInfo= (OK)".
			// This is why the value is trimmed of spaces and brackets later.
			pos=rest.IndexOf("status=", StringComparison.Ordinal);
			pos=rest.IndexOf(' ', pos);
			rest=rest.Insert(pos, "\tStatusInfo=");
			// Each insert shifts the text, so pos is recomputed from the previous insert. The next
			// two tab-separated values then receive the HTTPVersion= and URL= labels, in that
			// order.
			pos++;
			pos=rest.IndexOf('\t', pos)+1;
			rest=rest.Insert(pos,"HTTPVersion=");			
			pos=rest.IndexOf('\t', pos)+1;
			rest=rest.Insert(pos,"URL=");
			// Everything from the CacheStatus value to the end of the line is wrapped in double
			// quotes, and '"' is passed to Extract as the quote character.
			rest=rest.Replace("CacheStatus=", "CacheStatus=\"");
			rest+="\"";
			// Tab separates the pairs and '=' separates each key from its value.
			Extract(rest,"\t","=",'\0','"');

			current.DateTime=dtTemp;
		    IPAddress ipAddressTemp;
            if (!IPAddress.TryParse(Field("ClientAddress"), out ipAddressTemp))
                return Issues.AddIssue("Client Address", Field("ClientAddress"), line);
            current.ClientIP=ipAddressTemp;
			current.User=Field("Username");

		    long temp;
            if (!long.TryParse(Field("Out"), out temp))
            {
		        temp = 0;
            }
            current.BytesOut=temp;
            if (!long.TryParse(Field("In"), out temp))
            {
                temp = 0;
            }
			current.BytesIn=temp;
			current.Proxymode=Field("ProxyMode");
			
			string work=Field("DNSTime");
			// "-" means no timing and is read as zero milliseconds.
			if(work=="-")
				work="0";
			current.Dnstime=LoaderSupport.ConvertMilliToTimeSpan(work);
			
			work=Field("PeerTime");
			if(work=="-")
				work="0";
			current.Peertime=LoaderSupport.ConvertMilliToTimeSpan(work);
			
			work=Field("RequestTime");
			if(work=="-")
				work="0";
			current.Duration=LoaderSupport.ConvertMilliToTimeSpan(work);
			
			current.Method=Field("Method");
			int tempInt;
			if (!int.TryParse(Field("status"), out tempInt))
			{
			    tempInt = 0;
            }
			current.Status=tempInt;
			current.StatusInfo=Field("StatusInfo").Trim(' ', '(', ')');
			current.Version=Field("HTTPVersion");
			current.Site=SyviNia.Library.WebAddress.Parse(Field("URL"));
			current.CacheStatus=Field("CacheStatus");			
			// Size is the total traffic, in plus out. For example, 300 in and 1200 out give 1500.
			current.Size=current.BytesIn+current.BytesOut;
			return true;
		}
	}
}
