/*
 * Turns NetScreen syslog lines, one at a time, into a NetScreen10Schema record held in current,
 * which Current exposes. Detect reads only the first line, requires it to have 4 or 7
 * comma-separated fields, and returns what Parse gives for it. Open and Detect each replace
 * current with a fresh record. Parse splits the line at the last ": " and reads device IP,
 * severity and model from the comma-separated part before it. It then pulls known key=value pairs
 * out of the rest one by one, deleting each matched pair, so whatever text survives becomes the
 * message.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;





namespace SyviNia.Loader.Formats
{
    #region Netscreen Parse specs

    //2008 09 01 09:40:25 02052 node1->TrustedIP: 10.3.1.1/2198->10.3.1.1/514, 6(8194751), len 459<000>	

    #endregion

    [Serializable]
    [FormatInfo("NetScreen", "NetScreen 10", "-")]
    [FormatSchema(typeof(NetScreen10Schema))]
    public class NetScreen10Format : TextFormat
    {
        #region Properties
        /// <summary>
        /// Record that Parse overwrites for every line. Only Open and Detect allocate it, and Parse
        /// calls FillEmpty on it straight away, so one of them must run before Parse.
        /// </summary>
        protected NetScreen10Schema current;
        public override object Current
        {
            get { return current; }
        }
        #endregion

        #region Methods
        public NetScreen10Format() : base() { }
        public override bool Open()
        {
            current = new NetScreen10Schema();
            return base.Open();
        }

        /// <summary>
        /// Only the first line is sampled. The 4 and 7 counts match the two prefix layouts Parse
        /// handles, and the 7-field form is the one that supplies prefix indexes 5 and 6. Any
        /// exception, including the null first line of an empty stream, is logged as an issue and
        /// gives false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader rd = new StreamReader(GetStream()))
                {
                    current = new NetScreen10Schema();
                    string line = rd.ReadLine();
                    string[] fields = line.Split(',');
                    if (fields.Length == 7 || fields.Length == 4)
                        return Parse(line);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        //Format 1: 2009-12-09 11:28:05,530 NOTIFY: NETSCREEN,NetscreenFirewall.Filterlog,<ip-adress>,filterlog,input,<000>
        //Format 5: DateTime, IPAddress 2, ThreatType, LogModule, ? ,unknown 
        protected override bool Parse(string line)
        {
            // Resets current before any field is set, because the same record object is reused for
            // each line and a key missing from this line must not keep the last line's value.
            current.FillEmpty();

            // The last ": " separates the device prefix from the key=value body, so any earlier ":
            // " stays in the prefix.
            int index = line.LastIndexOf(": ", StringComparison.Ordinal);
            // The trailing <000> marker is dropped only when the line ends with it. For a line of
            // length 40 the marker must start at index 35.
            if (line.LastIndexOf("<000>", StringComparison.Ordinal) == line.Length - 5)
                line = line.Replace("<000>", "");

            // With no separator there is nothing to split, so the whole line is stored as the
            // message and counts as parsed.
            if (index == -1)
            {
                current.Message = line;
                return true;
            }

            string s1 = line.Substring(0, index);
            // Starting at index + 1 keeps the space after the colon at the front of s2. That gives
            // the first key the same leading space that every removal pattern below expects.
            string s2 = line.Substring(index + 1);

            string[] prefix = s1.Split(',');
            // Four prefix fields select the short layout, with the device IP at index 2. Every
            // other count is handled as the longer layout.
            if (prefix.Length == 4)
            {
                // Format 1, Firewalling - s2.IndexOf("=", StringComparison.Ordinal) < 0
                // s1 is the Additional data
                current.DeviceIP = prefix[2];
                // Keeps the text after the first dot, so a value such as A.B gives B.
                current.Severity = prefix[1].Split('.')[1];
                // Only the text before the first colon of the fourth prefix field is kept as the
                // model.
                current.DeviceModel = prefix[3].Split(':')[0];
            }
            else
            {
                // Format 5, WebUI user logon => user=admin host=172.16.0.10: Login succeeded for admin user from host 172.16.0.10 user to netscreen via http.
                // s1 is the Netscreen device information
                current.DeviceIP = prefix[2];
                current.Severity = prefix[5];
                current.DeviceModel = prefix[6].Split(':')[0];

            }

            // Each known key is looked up in turn, and a null result leaves that field at its
            // reset value. After a match the " key=value" text is removed from s2, so what is left
            // after all lookups is the free-form message.
            string val = LoaderSupport.ExtractAKeyValue(s2, "device_id", ' ');
            if (val != null)
            {
                current.DeviceID = val;
                s2 = s2.Replace(" device_id=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "start_time", ' ');
            if (val != null)
            {
                DateTime parsedTime;
                // A start_time that does not parse as a date stops the line, and Parse returns
                // whatever the issue log returns.
                if (!TryDateTime(val, out parsedTime))
                    return Issues.AddIssue("DateTime",val, line);
                current.DateTime = parsedTime;
                // start_time is written with quotes around its value, so the quotes are included
                // in the text removed here.
                s2 = s2.Replace(" start_time=\"" + val + "\"", "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "sent", ' ');
            if (val != null)
            {
                long sent;
                if (Int64.TryParse(val, out sent))
                    current.Sent = sent;
                s2 = s2.Replace(" sent=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "rcvd", ' ');
            if (val != null)
            {
                long rcvd;
                if (Int64.TryParse(val, out rcvd))
                    current.Rcvd = rcvd;
                s2 = s2.Replace(" rcvd=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "duration", ' ');
            if (val != null)
            {
                long duration;
                // duration is in seconds while ConvertMilliToTimeSpan takes milliseconds, so 600
                // is passed on as "600000". A non-numeric value leaves Duration unset but is still
                // removed from s2.
                if (Int64.TryParse(val, out duration))
                    current.Duration = LoaderSupport.ConvertMilliToTimeSpan((duration * 1000).ToString());
                s2 = s2.Replace(" duration=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "action", ' ');
            if (val != null)
            {
                current.Action = val;
                s2 = s2.Replace(" action=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "dst", ' ');
            if (val != null)
            {
                current.Dest = val;
                s2 = s2.Replace(" dst=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "dst_port", ' ');
            if (val != null)
            {
                int dstPort;
                if (Int32.TryParse(val, out dstPort))
                    current.DestPort = dstPort;
                s2 = s2.Replace(" dst_port=" + val, "");
            }

            // This key contains a space, matching log text such as "dst zone=Intranet". The same
            // holds for "src zone", "translated ip" and "icmp type".
            val = LoaderSupport.ExtractAKeyValue(s2, "dst zone", ' ');
            if (val != null)
            {
                current.DestZone = val;
                s2 = s2.Replace(" dst zone=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "policy_id", ' ');
            if (val != null)
            {
                current.Policy = val;
                s2 = s2.Replace(" policy_id=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "proto", ' ');
            if (val != null)
            {
                current.Protocol = val;
                s2 = s2.Replace(" proto=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "service", ' ');
            if (val != null)
            {
                // A service value may carry a "/port:" suffix. Only the part before it is stored,
                // while the whole value is removed from s2.
                int field = val.IndexOf("/port:", StringComparison.Ordinal);
                if (field != -1)
                    current.Service = val.Substring(0, field);
                else
                    current.Service = val;
                s2 = s2.Replace(" service=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "src", ' ');
            if (val != null)
            {
                current.Source = val;
                s2 = s2.Replace(" src=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "src_port", ' ');
            if (val != null)
            {
                int srcPort;
                if (Int32.TryParse(val, out srcPort))
                    current.SourcePort = srcPort;
                s2 = s2.Replace(" src_port=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "src zone", ' ');
            if (val != null)
            {
                current.SourceZone = val;
                s2 = s2.Replace(" src zone=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "translated ip", ' ');
            if (val != null)
            {
                current.Translated = val;
                s2 = s2.Replace(" translated ip=" + val, "");
            }

            // By this point the dst_port and src_port pairs have already been removed from s2,
            // leaving a plain port= pair, which is stored as the translated port.
            val = LoaderSupport.ExtractAKeyValue(s2, "port", ' ');
            if (val != null)
            {
                int port;
                if (Int32.TryParse(val, out port))
                    current.TranslatedPort = port;
                s2 = s2.Replace(" port=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "direction", ' ');
            if (val != null)
            {
                current.Direction = val;
                s2 = s2.Replace(" direction=" + val, "");
            }

            val = LoaderSupport.ExtractAKeyValue(s2, "icmp type", ' ');
            if (val != null)
            {
                int icmpType;
                if (Int32.TryParse(val, out icmpType))
                    current.ICMPType = icmpType;
                s2 = s2.Replace(" icmp type=" + val, "");
            }

            // Leftover text becomes the message unless it is empty or contains Mapper; in those
            // cases Message keeps its reset value.
            if (s2 != "" && !s2.Contains("Mapper"))
            {
                // Text inside the last pair of parentheses is read as a timestamp and replaces any
                // start_time date. A value that fails to parse stops the line through the issue
                // log.
                int openParen = s2.LastIndexOf('(');
                int closeParen = s2.LastIndexOf(')');
                if (openParen != -1 && closeParen != -1 && openParen < closeParen)
                {
                    val = s2.Substring(openParen + 1, closeParen - openParen - 1);
                    DateTime parsedTime;
                    if (!TryDateTime(val, out parsedTime))
                        return Issues.AddIssue("DateTime", val, line);
                    current.DateTime = parsedTime;
                    s2 = s2.Replace("(" + val + ")", "");
                }
                // Trimmed to drop the spaces left behind where pairs were removed.
                current.Message = s2.Trim();
            }

            // A line that reaches here succeeds even if none of the keys was found.
            return true;
        }
        #endregion
    }
}
