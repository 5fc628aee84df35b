/*
 * Reads Netgear UTM CSV exports in which each line holds three quoted values: a timestamp, a
 * priority and a UTM message. The message is rewritten into space-separated key=value text for the
 * KeyValueFormat base's Extract, and each value is read back with Field into the reused network
 * record. Open must run first to create that record. A missing or non-numeric value falls back to
 * 0, and an unparsable address to IPHelper.Blank.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable, FormatInfo("Netgear", "Netgear UTM CSV", "-"), FormatSchema(typeof(Schemas.NetgearUTMNetworkSchema))]
    public class NetgearUTMCSV : KeyValueFormat
    {
        protected Schemas.NetgearUTMNetworkSchema current;

        public NetgearUTMCSV() { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new Schemas.NetgearUTMNetworkSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (var reader = new StreamReader(GetStream()))
                    return reader.ReadLine().Contains(",\"[UTM50] ");
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Lines without a SRC field are skipped without an issue.
            if (!line.Contains(" SRC="))
                return false;
            long iout;
            // These rewrites put "CONN ID:" and "LOG_PACKET[" into key=value form so that their
            // values can be read as fields.
            if (line.Contains(" CONN ID:"))
                line = line.Replace(" CONN ID:", " CONN_ID=");
            if (line.Contains(" LOG_PACKET["))
                line = line.Replace(" LOG_PACKET[", " LOG_PACKET=[");

            line = line.Trim('"');
            // After the outer quotes are trimmed, the line must split on "\",\"" into exactly
            // three values.
            string[] nextLineArray = LoaderSupport.ExtractStrings(line, "\",\"");
            if (nextLineArray.Length != 3)
                return Issues.AddUnsupportedLogLineIssue(line);
            DateTime localisedTime;
            if (!LoaderSupport.TryDateTime(nextLineArray[0], out localisedTime))
                return Issues.AddIssue("Date and Time", nextLineArray[0], line);
            current.DateTime = localisedTime;
            if (!long.TryParse(nextLineArray[1].Trim('"'), out iout))
                iout = 0;
            current.Priority = iout;
            string utmLine = nextLineArray[2];
            // Prefixing "UTM=" makes the leading bracketed tag the UTM field, and the first
            // bracket group after it becomes Log_Type.
            utmLine = "UTM="+utmLine;
            int CHinLiN = utmLine.IndexOf(" [", StringComparison.Ordinal);
            if (CHinLiN > 0)
                utmLine = utmLine.Insert(CHinLiN + 1, "Log_Type=");
            Extract(utmLine, " ", "=", '\0', '"', false, false);
            current.UTM = Field("UTM").Trim('[', ']');

            if (!long.TryParse(Field("UID"), out iout))
                iout = 0;
            current.Uid = iout;

            current.LogType = Field("Log_Type").Trim('[', ']');
            current.Log_Packet = Field("LOG_PACKET").Trim('[', ']');
            current.NetworkIn = Field("IN");
            current.NetworkOut = Field("OUT");

            IPAddress ip;
            if (!IPAddress.TryParse(Field("SRC"), out ip))
                ip = IPHelper.Blank;
            int port;
            if (!int.TryParse(Field("SPT"), out port))
                port = 0;
            current.SourceIPPort = new IPEndPoint(ip, port);

            if (!IPAddress.TryParse(Field("DST"), out ip))
                ip = IPHelper.Blank;
            if (!int.TryParse(Field("DPT"), out port))
                port = 0;
            current.DestinationIPPort = new IPEndPoint(ip, port);

            current.Proto = Field("PROTO");
            if (!long.TryParse(Field("CONN_ID"), out iout))
                iout = 0;
            current.Connid = iout;
            // A byte count such as "Bytes[ORIG=100 REPLY=200]" is read through the keys
            // "Bytes[ORIG" and "REPLY", so the closing bracket is stripped from the reply value,
            // and Size becomes 300.
            if (!long.TryParse(Field("Bytes[ORIG"), out iout))
                iout = 0;
            current.Orig = iout;
            if (!long.TryParse(Field("REPLY").TrimEnd(']'), out iout))
                iout = 0;
            current.Reply = iout;
            current.Size = current.Orig + current.Reply;
            // Time is whole seconds with an 's' suffix. TimeSpan ticks are 100 ns, so "30s" gives
            // 30 × 10,000,000 ticks, which is 30 seconds.
            if (!long.TryParse(Field("Time").TrimEnd('s'), out iout))
                iout = 0;
            current.Duration = new TimeSpan(iout * 10000000);
            return true;
        }
    }
}
