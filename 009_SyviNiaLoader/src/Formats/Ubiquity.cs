/*
 * Reads UniFi Security Gateway syslog lines carrying kernel or Shorewall packet-filter entries,
 * building on the Netfilter key=value extraction. Parse keeps only lines with an IN= key and takes
 * the date and host name from the syslog prefix, then the interface and status from the text
 * before IN=. It then rewrites the rest so that ambiguous keys and values containing spaces can be
 * read by Extract and Field. One schema object is reset with SetDefaults for each accepted line,
 * and a true result means it holds a full record.
 */
using System;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("Ubiquity", "UniFi Security Gateway", "")]
	[FormatSchema(typeof(Schemas.UniFiSecurityGatewaySchema))]
	public class Ubiquity : Netfilter
	{
		private Schemas.UniFiSecurityGatewaySchema current;

		public Ubiquity()
		{}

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
			current = new Schemas.UniFiSecurityGatewaySchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		protected override bool Parse(string line)
		{
			// Some lines have no space between the bracketed tag and IN=, and without one the "
			// IN=" check and the key extraction below would miss it.
			line = line.Replace("]IN=", "] IN=");

			if (!line.Contains(" kernel:") && !line.Contains(" Shorewall:")) {
				return false;
			}
			if (line.Contains(" kernel: device") || !line.Contains(" IN=")) {
				return false;
			}

			current.SetDefaults();
			string marker = " kernel:";
			int index = line.IndexOf(marker);
			if (index == -1) {
				marker = " Shorewall:";
				index = line.IndexOf(marker);
			}
			string prefix = line.Substring(0, index);
			//Feb  3 12:26:20
			line = line.Substring(index + marker.Length).Trim();
			string[] df = prefix.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			DateTime dt;
			// For the prefix "Feb  3 12:26:20 gw", df is ["Feb","3","12:26:20","gw"] and the text
			// parsed is the current year followed by "Feb3 12:26:20"; df[3] becomes the host name.
			if (!DateTime.TryParse(DateTime.Now.Year + df[0] + df[1] + " " + df[2], out dt)) {
				return Issues.AddIssue("DateTime", DateTime.Now.Year + df[0] + df[1] + " " + df[2], line);
			}
			current.DateTime = dt;
			current.Hostname = df[3];

			//[2400:243E]  NEW
			string Kern = line.Substring(0, line.IndexOf("IN=", StringComparison.Ordinal)).Trim();
			if (Kern.Length > 0) {
				line = line.Replace(Kern, "");
			}
			// Text containing NEW is kept whole as status. Otherwise the tag is split on ':' (or
			// on spaces), its first part stripped of brackets gives the interface and its second
			// part the status.
			if (Kern.Contains("NEW")) {
				current.NetworkInterface = "Unknown";
				current.Status = Kern;
			}
			else {
				char splitChar = ' ';
				if (Kern.Contains(":")) {
					splitChar = ':';
				}
				string[] Kerns = Kern.Split(new char[] {splitChar}, StringSplitOptions.RemoveEmptyEntries);
				if (Kerns.Length > 0) {
					current.NetworkInterface = Kerns[0].Trim(new char[] {'[', ']'});
				}
				if (Kerns.Length > 1) {
					current.Status = Kerns[1];
				}
			}

			// The first " ID=" and " LEN=" are renamed to PACKETID and SIZE, keeping them apart
			// from the ID and LEN keys read later as IcmpID and UdpLength. Quotes are then put
			// around the PACKETID value up to PROTO and the RES value up to URGP, so their
			// space-separated flags stay in one value.
			index = line.IndexOf(" ID=");
			line = LoaderSupport.StringIndexReplacer(line, " ID=", " PACKETID=", index, index + 5);
			line = line.Replace(" PACKETID=", " PACKETID=\"");
			line = line.Replace(" PROTO=", "\" PROTO=");

			index = line.IndexOf(" LEN=");
			line = LoaderSupport.StringIndexReplacer(line, " LEN=", " SIZE=", index, index + 6);
			line = line.Replace("RES=", "RES=\"");
			line = line.Replace(" URGP=", "\" URGP=");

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

			// A missing SRC or DST gives IPHelper.Blank, while one that is present but unparsable
			// is reported.
			System.Net.IPAddress ipa = SyviNia.Library.IPHelper.Blank;
			if (Contains("SRC") && !System.Net.IPAddress.TryParse(Field("SRC"), out ipa)) {
				return Issues.AddIssue("SourceIPPort.Address", Field("SRC"), line);
			}
			current.SourceIPPort = new System.Net.IPEndPoint(ipa, GetInt("SPT"));

			ipa = SyviNia.Library.IPHelper.Blank;
			if (Contains("DST") && !System.Net.IPAddress.TryParse(Field("DST"), out ipa)) {
				return Issues.AddIssue("DestinationIPPort.Address", Field("DST"), line);
			}
			current.DestinationIPPort = new System.Net.IPEndPoint(ipa, GetInt("DPT"));

			// The RES value holds the reserved bits and then the TCP flags, split at its first
			// space; PACKETID likewise holds the packet id and then the fragment flag.
			string r = Field("RES");
			int i = r.IndexOf(' ');
			if (i > -1) {
				current.TcpFlags = r.Substring(i).Split(' ');
				r = r.Substring(0, i);
			}
			current.TcpReserved = r;

			r = Field("PACKETID");
			i = r.IndexOf(' ');
			if (i > -1) {
				current.FragmentFlag = r.Substring(i).Trim();
				r = r.Substring(0, i);
			}
			current.PacketID = r;
			return true;
		}
	}
}
