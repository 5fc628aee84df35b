using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {

	/// <summary>A parser bringing Shorewall logs to SyviNia.</summary>
	[Serializable]
	[FormatInfoAttribute("Shorewall", "Shorewall", "")]
	[FormatSchema(typeof(ShorewallSchema))]
	public class Shorewall : Netfilter {
		ShorewallSchema current;

		public Shorewall() {
			/*	Examples:
			 *	Jul  5 00:10:23 gateway kernel:[ 3423.606329] Shorewall:net2all:DROP:IN=eth0 OUT= MAC=00:18:f8:88:7a:1b:00:13:92:15:79:1e:08:00 SRC=203.0.113.10 DST=203.0.113.1 LEN=120 TOS=0x20 PREC=0x00 TTL=237 ID=30312 PROTO=UDP SPT=37209 DPT=37 LEN=100 
			 *	Jul  5 00:10:37 gateway Shorewall:net2all:DROP:IN=ppp0 OUT= MAC= SRC=203.0.113.11 DST=203.0.113.1 LEN=48 TOS=0x00 PREC=0x00 TTL=51 ID=39936 DF PROTO=TCP SPT=20387 DPT=3130 WINDOW=8192 RES=0x00 ACK URGP=0 
			 *	Jul  5 00:10:55 gateway kernel:[ 3475.780804] net2fw:DROP:IN=ppp0 OUT= MAC= SRC=203.0.113.12 DST=203.0.113.2 LEN=40 TOS=0x00 PREC=0x00 TTL=246 ID=23080 PROTO=TCP SPT=4294 DPT=80 WINDOW=16384 RES=0x00 URGP=0 
			 *	Jul  5 00:10:59 gateway Shorewall:net2fw:DROP:IN=ppp0 OUT= MAC= SRC=203.0.113.13 DST=203.0.113.2 LEN=48 TOS=0x08 PREC=0x00 TTL=108 ID=64061 DF PROTO=TCP SPT=23711 DPT=80 WINDOW=65535 RES=0x00 SYN URGP=0 
			 * 
			 *	HDR = Month, Day, Hh:Mm:Ss, Hostname, Kernel, Packetinfo
			 *	NEW = [Interface] New
			 *  [Hh:Mm:Ss, Hostname, Packetinfo]
			 *  [Hh:Mm:Ss, Hostname, Kernel, Packetinfo]
			 *  Packetinfo = [Status:]IN= OUT= MAC= SRC= DST= [Tos, Precedence, TTL, ID, Size] PROTO= [LEN=, SPT=, DPT=, LEN=] | [TYPE=, CODE=, ID=, SEQ=] | [SPT=, DPT=, WINDOW=, RES=, filler, URGP=] 
			 *	/Status:Interface/  = kernel:[0.000000]Shorewall:loc2all:DROP
			 *  Tos         = TOS=, 0xnn 
			 *  Precedence  = PREC=, 0xnn
			 *  TTL         = TTL=, numeric 
			 *  ID          = ID=, decimal
			 *  Size        = LEN=, numeric
			 * 
			 *	TCP
			 *  Syn flag    = DF
			 *  Window      = WINDOW=, decimal
			 *  RES=        = RES=, 0xnn
			 *  Filler      = ACK, |SYN, |URG, |RST, |FIN - can be multiple of these listings
			 *  URGP        = URGP=, decimal
			 * */
			
		}
		public override object Current {
			get {
				return current;
			}
		}
		public override bool Open() {
			current = new ShorewallSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current = null;
		}
		/// <summary>
		/// Only kernel or Shorewall lines that carry an "IN=" field and are not kernel device
		/// messages are parsed; all others return false.
		/// </summary>
		protected override bool Parse(string line) {
			if (((line.Contains(" kernel:") || line.Contains(" Shorewall:"))) == true && //Kernel and Shorewall will be in the netfilter log
				 (line.Contains(" kernel: device")) == false &&					//Not an informational line for this format
				 (line.Contains(" IN=")) == true) {								//Is a line relating to a connection
				current.SetDefaults();
				string delimiter = " kernel:";
				int ix = line.IndexOf(delimiter);
				// Lines prefixed with " kernel:" are split there; otherwise the " Shorewall:"
				// prefix is used, and the text before it holds the time and hostname.
				if (ix == -1) {
					delimiter = " Shorewall:";
					ix = line.IndexOf(delimiter);
				}

				string timeHostnameSegment = line.Substring(0, ix);
				line = line.Substring(ix + delimiter.Length).Trim();

				string[] timeHostnameSegments = timeHostnameSegment.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				DateTime dt;
				// Syslog lines carry no year, so the current year is prepended; for example "Jul
				// 5 00:10:23" read in 2019 becomes "2019Jul5 00:10:23".
				if (!DateTime.TryParse(System.DateTime.Now.Year + timeHostnameSegments[0] + timeHostnameSegments[1] + " " + timeHostnameSegments[2], out dt)) {
					return Issues.AddIssue("DateTime", System.DateTime.Now.Year + timeHostnameSegments[0] + timeHostnameSegments[1] + " " + timeHostnameSegments[2], line);
				}
				current.DateTime = dt;
				current.Hostname = timeHostnameSegments[3];

				// The text before "IN=" holds the status and interface, such as "[ 3423.606329]
				// Shorewall:net2all:DROP:"; it is removed so that only key=value pairs remain.
				string exPacketSegment = line.Substring(0, line.IndexOf("IN=", StringComparison.Ordinal)).Trim(); //Contains Status information as well as the Network Interface
				if (exPacketSegment.Length > 0) {
					line = line.Replace(exPacketSegment, ""); //Retain the packet-related info
				}

				// A "NEW" prefix gives no interface, so the whole prefix is kept as the status.
				if (exPacketSegment.Contains("NEW")) {
					current.NetworkInterface = "Unknown";
					current.Status = exPacketSegment;
				} else {
					// Prefixes with colons are split on ':'; otherwise spaces separate the
					// interface from the status.
					char delm = ' ';
					if (exPacketSegment.Contains(":")) {
						delm = ':';
					}
					string[] exSegs = exPacketSegment.Split(new char[] { delm }, StringSplitOptions.RemoveEmptyEntries);
					if (exSegs.Length > 0) {
						current.NetworkInterface = exSegs[0].Trim(new char[] { '[', ']' });
					}
					if (exSegs.Length > 1) {
						current.Status = exSegs[1];
					}
				}

				//Add a quote mark to Packet ID if there is none, makes it easier to parse later (at the moment PACKETID=id"time=1.756 ms)				
				ix = line.IndexOf(" ID=");
				// Only the first " ID=" (the IP packet id) is renamed PACKETID and quoted up to "
				// PROTO=", so flags such as "DF" stay in its value and the ICMP ID= field is left
				// untouched.
				line = LoaderSupport.StringIndexReplacer(line, " ID=", " PACKETID=", ix, ix + 5);
				line = line.Replace(" PACKETID=", " PACKETID=\"");
				line = line.Replace(" PROTO=", "\" PROTO=");
				//Move  the LEN (packet) size keyword to prevent confusion with service LEN= field.
				ix = line.IndexOf(" LEN=");
				// Only the first " LEN=" (the IP packet length) becomes SIZE, leaving a later UDP
				// LEN= to be read as UdpLength.
				line = LoaderSupport.StringIndexReplacer(line, " LEN=", " SIZE=", ix, ix + 6);
				//Add a quote mark to RES field if there is none, makes it easier YADA YADA
				line = line.Replace("RES=", "RES=\"");
				line = line.Replace(" URGP=", "\" URGP=");

				//Extract all the packet fields key/value pairs to tdr
				Extract(line, " ", "=", '\0', '"', false, false);
				current.InInterface = Field("IN");				
				current.OutInterface = Field("OUT");				
				current.TypeOfService = Field("TOS");				
				current.Precedence = Field("PREC");				
				current.MacAddress = Field("MAC");
				current.Protocol = Field("PROTO");
				current.Mark = Field("MARK");

				current.TimeToLive = GetInt("TTL");
				current.TcpUrgentPointer = GetInt("URGP");
				current.TcpWindow = GetInt("WINDOW");
				current.IcmpType = GetInt("TYPE");
				current.IcmpCode = GetInt("CODE");
				current.IcmpSequence = GetInt("SEQ");
				current.IcmpID = GetInt("ID");
				current.Size = GetLong("SIZE");
				current.UdpLength = GetLong("LEN");

				// SRC=203.0.113.20 DST=203.0.113.2 LEN=120 TOS=0x00 PREC=0x00 TTL=54 ID=37114 DF PROTO=TCP SPT=80 DPT=58731 WINDOW=5840 RES=0x00 ACK URGP=0 
				IPAddress tip;
				tip = IPHelper.Blank;
				// A missing SRC or DST falls back to IPHelper.Blank; only a present but
				// unparseable address is reported as an issue.
				if (Contains("SRC") == true &&
					 (IPAddress.TryParse(Field("SRC"), out tip)) == false) {
					return Issues.AddIssue("SourceIPPort.Address", Field("SRC"), line);
				}
				current.SourceIPPort = new IPEndPoint(tip, GetInt("SPT"));

				tip = IPHelper.Blank;
				if (Contains("DST") == true &&
					(IPAddress.TryParse(Field("DST"), out tip)) == false) {
					return Issues.AddIssue("DestinationIPPort.Address", Field("DST"), line);
				}
				current.DestinationIPPort = new IPEndPoint(tip, GetInt("DPT"));

				string res = Field("RES");
				// The RES value holds the reserved bits followed by the flag words; a leading
				// space gives an empty first flag entry.
				ix = res.IndexOf(' ');
				if (ix > -1) {
					current.TcpFlags = res.Substring(ix).Split(new char[] { ' ' });
					res = res.Substring(0, ix);
				}
				current.TcpReserved = res;

				string id = Field("PACKETID");
				// Text after the id, such as "DF", is stored as the fragment flag.
				ix = id.IndexOf(' ');
				if (ix > -1) {
					current.FragmentFlag = id.Substring(ix).Trim();
					id = id.Substring(0, ix);
				}
				current.PacketID = id;
								
				return true;
			}
			return false;
		}		
	}
}
