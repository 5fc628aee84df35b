/*
 * Parses syslog lines from the Linux kernel packet filter, or lines tagged " Shorewall:", into a
 * NetfilterSchema record that is reused for every line. Parse first filters the line and splits
 * off the syslog prefix (date, time and host). It then reads the text before "IN=" as interface
 * and status. Next it renames two keys and adds quotes so that values of several words stay
 * together, and Extract splits the space-separated key=value pairs. GetInt and GetLong return 0
 * for missing or non-numeric fields. A bad SRC or DST address is recorded as an issue.
 */
namespace SyviNia.Loader.Formats {
	using System;
	using System.Net;
	using Schemas;
	
	[Serializable, FormatInfo("Netfilter", "Netfilter"), FormatSchema(typeof(NetfilterSchema))]
	public class Netfilter : KeyValueFormat {
		private NetfilterSchema current;

		public Netfilter() {
		}
		public override object Current {
			get {	return current; }
		}
		public override bool Open() {
			current=new NetfilterSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current=null;
		}
		
		/// <summary>
		/// Detection always succeeds, so this format accepts any source.
		/// </summary>
		public override bool Detect() {
			return true;
		}
		
		/// <summary>
		/// Absent TCP, UDP or ICMP fields read as 0 instead of failing the line.
		/// </summary>
		protected int GetInt(string fieldname) {
			if(!this.Contains(fieldname))
				return 0;
            int ret;
		    if (!int.TryParse(this.Field(fieldname), out ret))
		    {
		        ret = 0;
		    }
		    return ret;
		}
		
		protected long GetLong(string fieldname) {
			if(!this.Contains(fieldname))
				return 0;
            long ret;
            if (!long.TryParse(this.Field(fieldname), out ret))
            {
                ret = 0;
            }
            return ret;
		}
		
		protected override bool Parse(string line) {
			// Needs a " kernel:" or " Shorewall:" tag and an " IN=" key, and skips " kernel:
			// device" messages. Rejected lines record no issue.
			if(!(line.Contains(" kernel:")||line.Contains(" Shorewall:"))||line.Contains(" kernel: device")||!line.Contains(" IN="))
				return false;
			
			// Called on the reused record before any field of this line is set.
			current.SetDefaults();
			string sep=" kernel:";
			// When both tags occur, " kernel:" wins.
			int pos=line.IndexOf(sep);
			if(pos==-1) {
				sep=" Shorewall:";
				pos=line.IndexOf(sep);
			}
			string s1=line.Substring(0, pos);
			line=line.Substring(pos+sep.Length).Trim();
			
			// Token 0 is the month, 1 the day, 2 the time and 3 the host. "Mar 7 12:30:05 gw" is
			// tried as "<year>Mar7 12:30:05".
			string[] timeparts=s1.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
			DateTime dtTemp;
			if(!DateTime.TryParse(DateTime.Now.Year+timeparts[0]+timeparts[1]+" "+timeparts[2], out dtTemp))
			    return Issues.AddIssue("DateTime", DateTime.Now.Year + timeparts[0] + timeparts[1] + " " + timeparts[2], line);
			
			current.DateTime=dtTemp;
			current.Hostname=timeparts[3];

			// The text between the tag and "IN=" is a prefix and not key=value data, so it is
			// removed from the line before extraction.
			string s2=line.Substring(0,line.IndexOf("IN=", StringComparison.Ordinal)).Trim();
			if(s2.Length>0)
				line=line.Replace(s2, "");
			
			IPAddress ipAddressTemp;
			
			if(s2.Contains("NEW")) {
				current.NetworkInterface="Unknown";
				current.Status=s2;
			} else {
				char c=' ';
				if(s2.Contains(":"))
		            c=':';
				// With a ':' in the prefix, "fw:DROP" gives interface "fw" and status "DROP";
				// without one, the prefix is split on spaces.
				string[] newparts=s2.Split(new char[]{c}, StringSplitOptions.RemoveEmptyEntries);
				if(newparts.Length>0)
					current.NetworkInterface=newparts[0].Trim(new char[]{'[',']'});
				if(newparts.Length>1) {
					current.Status=newparts[1];
				}
			}
            
			// The IP "ID=" is renamed "PACKETID=" so that it does not clash with the ICMP "ID" key
			// read below.
			pos=line.IndexOf(" ID=");			
			line=LoaderSupport.StringIndexReplacer(line," ID=", " PACKETID=", pos, pos+5);
			// Quoting from PACKETID up to " PROTO=" keeps the words after the number inside one
			// value; they are split off near the end.
			line=line.Replace(" PACKETID=", " PACKETID=\"");
			line=line.Replace(" PROTO=", "\" PROTO=");
			pos=line.IndexOf(" LEN=");
			// The first " LEN=" (the packet size) becomes "SIZE=", so a later "LEN=" stays for the
			// UDP length.
			line=LoaderSupport.StringIndexReplacer(line," LEN=", " SIZE=", pos, pos+6);
			// RES is quoted up to " URGP=" so that the TCP flag words after it remain part of its
			// value.
			line=line.Replace("RES=", "RES=\"");
			line=line.Replace(" URGP=", "\" URGP=");
			Extract(line," ", "=",'\0','"');
			
			current.InInterface=this.Field("IN");
			current.OutInterface=this.Field("OUT");
			current.TypeOfService=this.Field("TOS");
			current.Precedence=this.Field("PREC");
			current.MacAddress=this.Field("MAC");
			current.Protocol=this.Field("PROTO");
			current.Mark=this.Field("MARK");
			current.TimeToLive=this.GetInt("TTL");
			current.TcpUrgentPointer=this.GetInt("URGP");
			current.TcpWindow=this.GetInt("WINDOW");			
			current.IcmpType=this.GetInt("TYPE");
			current.IcmpCode=this.GetInt("CODE");
			current.IcmpSequence=this.GetInt("SEQ");
			current.IcmpID=this.GetInt("ID");
			current.Size=this.GetLong("SIZE");
			current.UdpLength=this.GetLong("LEN");
							
			// An absent SRC leaves the blank address. A SRC that is present but cannot be parsed
			// fails the line with an issue.
			ipAddressTemp = SyviNia.Library.IPHelper.Blank;
            if(this.Contains("SRC") && !IPAddress.TryParse(this.Field("SRC"), out ipAddressTemp))
                return Issues.AddIssue("SourceIPPort.Address", this.Field("SRC"), line);
			current.SourceIPPort=new IPEndPoint(ipAddressTemp, this.GetInt("SPT"));
            
            ipAddressTemp = SyviNia.Library.IPHelper.Blank;
            if (this.Contains("DST") && !IPAddress.TryParse(this.Field("DST"), out ipAddressTemp))
                return Issues.AddIssue("DestinationIPPort.Address", this.Field("DST"), line);
            current.DestinationIPPort=new IPEndPoint(ipAddressTemp, this.GetInt("DPT"));
			
			string s4=this.Field("RES");
			// "0x00 ACK SYN" gives reserved "0x00" and flags from " ACK SYN".Split(' '), which is
			// ["", "ACK", "SYN"].
			pos=s4.IndexOf(' ');
			if(pos>-1) {
				current.TcpFlags=s4.Substring(pos).Split(' ');
				s4=s4.Substring(0,pos);
			}
			current.TcpReserved=s4;
			s4=this.Field("PACKETID");
			// "1234 DF" gives packet ID "1234" and fragment flag "DF". Without a space,
			// FragmentFlag is not assigned here.
			pos=s4.IndexOf(' ');
			if(pos>-1) {
				current.FragmentFlag=s4.Substring(pos).Trim();
				s4=s4.Substring(0,pos);
			}
			current.PacketID=s4;

			return true;
		}
	}
}
