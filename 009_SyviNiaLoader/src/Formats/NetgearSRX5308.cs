/*
 * Reads Netgear SRX5308 kernel packet-log lines into one reused network record. Parse confirms the
 * three packet-log markers and reads the timestamp from the front of the line. It then rewrites
 * the rest into space-separated key=value text for the KeyValueFormat base's Extract, and reads
 * each value back with Field. Open must run first to create the record.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable, FormatInfo("Netgear", "Netgear SRX5308", "-"), FormatSchema(typeof(Schemas.NetgearSRX5308NetworkSchema))]
    public class NetgearSRX5308 : KeyValueFormat
    {
        protected Schemas.NetgearSRX5308NetworkSchema current;

        public NetgearSRX5308() { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new Schemas.NetgearSRX5308NetworkSchema();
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
                {
                    string line = reader.ReadLine();
                    // First lines with the UTM50 CSV marker are handled by NetgearUTMCSV, so this
                    // format declines them even when the packet markers are also present.
                    if (line.Contains(",\"[UTM50] "))
                        return false;

                    return (line.Contains(" LOG_PACKET[") && line.Contains(" SRC=") && line.Contains("[Kernel]"));
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Lines missing any of the three markers are skipped without an issue.
            if (!line.Contains(" SRC="))
                return false;

            if (!line.Contains(" LOG_PACKET["))
                return false;

            if (!line.Contains("[Kernel]"))
                return false;

            string tempLine = line;
            // Turning " LOG_PACKET[" into " LOG_PACKET=[" lets the bracketed value be read as the
            // LOG_PACKET field.
            if (tempLine.Contains(" LOG_PACKET["))
                tempLine = tempLine.Replace(" LOG_PACKET[", " LOG_PACKET=[");

            // A leading bracketed tag is dropped so that the timestamp starts the text.
            if (tempLine.StartsWith("[", StringComparison.Ordinal))
                tempLine = tempLine.Substring(tempLine.IndexOf(']') + 1);

            string dt;
            // The timestamp ends at a "((GMT" suffix if the line has one, and otherwise at the
            // first " [".
            if (line.Contains("((GMT"))
                dt = tempLine.Substring(0, tempLine.IndexOf("((GMT", StringComparison.Ordinal));
            else
                dt = tempLine.Substring(0, tempLine.IndexOf(" [", StringComparison.Ordinal));
            DateTime localisedTime;
            // The C asctime form is tried first, then the general date parse.
            if (!LoaderSupport.TryCAscTime(dt, out localisedTime) && !LoaderSupport.TryDateTime(dt, out localisedTime))
                return Issues.AddIssue("Date and Time", dt, line);
            current.DateTime = localisedTime;

            // Skips past the first "] " but keeps its space, then names the next bracket group
            // Log_Type, so " [X]" becomes " Log_Type=[X]".
            tempLine = tempLine.Substring(tempLine.IndexOf("] ", StringComparison.Ordinal) + 1);
            int bracketIndex = tempLine.IndexOf(" [", StringComparison.Ordinal);
            if (bracketIndex > -1)
                tempLine = tempLine.Insert(bracketIndex + 1, "Log_Type=");
            Extract(tempLine, " ", "=", '\0', '"', false, false);

            long iout;
            // A missing or non-numeric value falls back to 0, and an unparsable address to
            // IPHelper.Blank, instead of rejecting the line.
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
            // Size isn't read from the line and is set to 0.
            current.Size = 0;
            return true;
        }
    }
}
