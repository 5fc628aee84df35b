/*
 * Reads firewall log lines one at a time into a single reused record that Open creates, Parse
 * fills and Close drops, so Parse needs Open to have run first. Parse keeps only lines with one of
 * two tag markers and an IN= key. It reads time and host from the header before the marker and
 * splits off a free-text prefix as interface and status. It then rewrites the key=value body so
 * that repeated keys and multi-word values can be told apart before the inherited Extract, Field
 * and GetInt helpers read it. A value that fails to parse is reported through Issues, and that
 * call's result is returned instead of true.
 */
using System;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// http://ipcop.org/
    /// </summary>
    [Serializable]
    [FormatInfo("IPCop", "IPCop", "")]
    [FormatSchema(typeof(Schemas.IPCopSchema))]
    public class IPCop : Netfilter
    {
        Schemas.IPCopSchema current;
        public IPCop()
            : base()
        {
        }

        public override object Current
        {
            get { return this.current; }
        }

        public override bool Open()
        {
            this.current = new Schemas.IPCopSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            this.current = null;
        }

        protected override bool Parse(string line)
        {
            // Returns false, skipping the line, unless it has one of the two markers and an IN=
            // key; a line where the marker is followed by " device" is skipped as well.
            if (!(line.Contains(" kernel:") || line.Contains(" Shorewall:")) || line.Contains(" kernel: device") || !line.Contains(" IN="))
            {
                return false;
            }

            this.current.SetDefaults();
            string separator = " kernel:";
            int splitPoint = line.IndexOf(separator);
            if (splitPoint == -1)
            {
                separator = " Shorewall:";
                splitPoint = line.IndexOf(separator);
            }

            string header = line.Substring(0, splitPoint);
            line = line.Substring(splitPoint + separator.Length).Trim();

            string[] items = header.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            DateTime xDate;
            // The header has no year, so the current year is put in front. The year, month token
            // and day token are joined with no spaces, followed by a space and the time token, and
            // the result is parsed.
            if (!DateTime.TryParse(DateTime.Now.Year + items[0] + items[1] + " " + items[2], out xDate))
            {
                return Issues.AddIssue("DateTime", DateTime.Now.Year + items[0] + items[1] + " " + items[2], line);
            }

            current.DateTime = xDate;
            current.Hostname = items[3];

            // Text between the marker and IN= is a free-form prefix; it is cut out of the line so
            // it is not read as part of the keys.
            string packetInfo = line.Substring(0, line.IndexOf("IN=", StringComparison.Ordinal)).Trim();
            if (packetInfo.Length > 0)
            {
                line = line.Replace(packetInfo, "");
            }
            //example:  NEW IN=IN_Blue OUT=
            //Example: DPT= /SYN IN=IN_Blue SRC=192.168.0.12
            if (packetInfo.Contains("NEW"))
            {
                current.NetworkInterface = "Unknown";
                current.Status = packetInfo;
            }
            else
            {
                // Without NEW, the prefix is split on ':' if it contains one and on spaces
                // otherwise. For example, "[BLUE]:DROP" gives interface BLUE and status DROP.
                char breaker = ' ';
                if (packetInfo.Contains(":"))
                {
                    breaker = ':';
                }

                string[] packetInfoItems = packetInfo.Split(new char[] { breaker }, StringSplitOptions.RemoveEmptyEntries);
                if (packetInfoItems.Length > 0)
                {
                    current.NetworkInterface = packetInfoItems[0].Trim('[', ']');
                }

                if (packetInfoItems.Length > 1)
                {
                    current.Status = packetInfoItems[1];
                }
            }

            // The first ID= is renamed PACKETID so it stays apart from the later ID key read as
            // IcmpID. Its value is quoted up to PROTO= because it can carry a second word, which
            // is split off below as the fragment flag.
            separator = " ID=";
            splitPoint = line.IndexOf(separator);
            line = line.StringIndexReplacer(" ID=", " PACKETID=", splitPoint, splitPoint + 5);
            line = line.Replace(" PACKETID=", " PACKETID=\"");
            line = line.Replace(" PROTO=", "\" PROTO=");

            // Likewise the first LEN= becomes SIZE, which leaves a later LEN= for UdpLength.
            // Everything from RES= to URGP= is quoted so the reserved value and the TCP flag words
            // form one field.
            separator = " LEN=";
            splitPoint = line.IndexOf(separator);
            line = line.StringIndexReplacer(" LEN=", " SIZE=", splitPoint, splitPoint + 6);
            line = line.Replace("RES=", "RES=\"");
            line = line.Replace(" URGP=", "\" URGP=");
            this.Extract(line, " ", "=", '\0', '"', false, false);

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
            // An absent SRC or DST leaves the address as Blank; only an address that is present
            // but unparsable is reported.
            IPAddress ip = IPHelper.Blank;

            if (this.Contains("SRC") && !IPAddress.TryParse(Field("SRC"), out ip))
            {
                return Issues.AddIssue("SourceIPPort.Address", Field("SRC"), line);
            }

            current.SourceIPPort = new IPEndPoint(ip, this.GetInt("SPT"));

            ip = IPHelper.Blank;

            if (this.Contains("DST") && !IPAddress.TryParse(Field("DST"), out ip))
            {
                return Issues.AddIssue("DestinationIPPort.Address", Field("DST"), line);
            }

            current.DestinationIPPort = new IPEndPoint(ip, this.GetInt("DPT"));

            // The quoted RES value is split at its first space: for "0x00 ACK SYN", 0x00 becomes
            // TcpReserved and the words after it become TcpFlags.
            string res = Field("RES");
            int spaceLocation = res.IndexOf(' ');
            if (spaceLocation > -1)
            {
                current.TcpFlags = res.Substring(spaceLocation).Split(' ');
                res = res.Substring(0, spaceLocation);
            }

            current.TcpReserved = res;

            // PACKETID is split the same way, so "1234 DF" gives packet ID 1234 and fragment flag
            // DF.
            res = Field("PACKETID");
            spaceLocation = res.IndexOf(' ');
            if (spaceLocation > -1)
            {
                current.FragmentFlag = res.Substring(spaceLocation).Trim();
                res = res.Substring(0, spaceLocation);
            }

            current.PacketID = res;

            return true;
        }
    }
}
