/*
 * Reads NetScreen traffic-log lines, keeping only records tagged "(traffic):" and turning their
 * key=value pairs into a NetScreen208Schema record. Open builds the extraction options once and
 * hooks ExtractFoundKey into them. During Extract that callback renames multi-word keys using
 * keyContext, which is why Parse resets keyContext before each line. Parse then reads each field
 * by name, defaulting numbers to 0 and addresses to IPHelper.Blank, and rejects the line only on a
 * bad start_time.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;


namespace SyviNia.Loader.Formats
{
    //2008-03-05 04:43:30 NetScreen[71] device_id="208" system-alert-00061(traffic): start_time="2008-03-05 04:43:30" duration=600 policy_id=4 service=DNS proto=17 src zone=Internet dst zone=Intranet action=Permit sent=113 rcvd=457 src=10.10.140.1 dst=172.16.1.1 src_port=3959 dst_port=53 src-xlated ip=10.10.140.1 port=3959 dst-xlated ip=172.16.1.1 port=53 session_id=1139730720 reason=Close - aged out<000>
    //2008-03-19 03:49:02 NetScreen[80] device_id="208" system-alert-00061(traffic): start_time="2008-03-19 00:48:31" duration=0 policy_id=4 service=DNS proto=17 src zone=Internet dst zone=Intranet action=Permit sent=113 rcvd=209 src=10.10.255.10 dst=172.16.1.1 src_port=1652 dst_port=53 src-xlated ip=10.10.255.10 port=1652 dst-xlated ip=172.16.1.1 port=53 session_id=3391536697 reason=Close - TCP FIN<000>
    //2008-06-10 12:13:43 NetScreen[286]<143>device configuration changed(0x00040127) 

    [Serializable]
    [FormatInfo("NetScreen", "NetScreen 208", "")]
    [FormatSchema(typeof(NetScreen208Schema))]
    public class NetScreen208Format : KeyValueFormat
    {
        #region Private Variables
        private NetScreen208Schema current;
        /// <summary>
        /// Built in Open and reused by every Parse call; Close drops it along with current.
        /// </summary>
        private LoaderSupport.ExtractKeyValueOptions extractOptions;
        /// <summary>
        /// Last context word seen during the current line's extraction: src, dst, icmp, src-xlated
        /// or dst-xlated. ExtractFoundKey puts it in front of the following ip, port, type or zone
        /// key.
        /// </summary>
        private string keyContext;
        #endregion

        #region Properties
        public override object Current
        {
            get { return current; }
        }
        #endregion

        #region Methods
        public NetScreen208Format() : base() { }

        public override bool Open()
        {
            current = new NetScreen208Schema();
            // The double quote given here is the same character Parse inserts around the service
            // and reason values, which may contain spaces.
            extractOptions = new LoaderSupport.ExtractKeyValueOptions(new[] { " " }, "=", '\0', '"');
            extractOptions.IgnoreBlankValues = true;
            extractOptions.FoundKey = ExtractFoundKey;
            return base.Open();
        }
        public override void Close()
        {
            base.Close();
            current = null;
            extractOptions = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader rd = new StreamReader(GetStream()))
                {
                    string line = rd.ReadLine();
                    // Only the first line is checked, and it is accepted when it contains
                    // NetScreen anywhere. Any failure, such as the null line of an empty stream,
                    // is logged and gives false.
                    return line.Contains("NetScreen");
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Renames keys as they are found. In "src-xlated ip=x port=3959", src-xlated sets the
        /// context and returns null; then ip becomes "src-xlated ip" and port becomes "src-xlated
        /// port", the names Parse asks for. src and dst set the context but keep their own name, so
        /// "src zone=Internet" yields "src zone".
        /// </summary>
        private string ExtractFoundKey(string input)
        {
            switch (input)
            {
                //Context: src and dst
                case "dst":
                case "src":
                    keyContext = input;
                    break;
                //Ignore these attributes
                case "icmp":
                case "dst-xlated":
                case "src-xlated":
                    keyContext = input;
                    return null;
                //Replace attribute 
                case "ip":
                case "port":
                case "type":
                case "zone":
                    return keyContext + " " + input;
            }
            return input;
        }
        protected override bool Parse(string line)
        {
            // Cleared so that a context left from the previous line cannot prefix this line's
            // first ip, port, type or zone key.
            keyContext = null;
            // Lines without the traffic tag, such as device configuration messages, are rejected.
            if (!line.Contains("(traffic):"))
                return false;
            // 10 is the length of "(traffic):", so data starts right after the tag.
            string data = line.Substring(line.IndexOf("(traffic):", StringComparison.Ordinal) + 10);
            if (data.EndsWith("<000>", StringComparison.Ordinal))
                data = data.Substring(0, data.Length - 5);
            // The service value may contain spaces, so it is wrapped in quotes. The closing quote
            // is placed before proto, which relies on proto coming right after service: "
            // service=DNS proto=17" becomes " service="DNS" proto=17".
            data = data.Replace(" service=", " service=\"");
            data = data.Replace(" proto=", "\" proto=");
            // reason runs to the end of the line and may contain spaces. Its quote is opened after
            // reason= and closed by appending one at the very end.
            if (data.Contains(" reason="))
                data = data.Replace(" reason=", " reason=\"") + '"';
            Extract(data, extractOptions);
            current.SourceZone = Field("src zone");
            current.DestinationZone = Field("dst zone");
            current.Service = Field("service");
            current.Action = Field("action");
            current.Reason = Field("reason");
            DateTime dt;
            // start_time is the only field whose failure rejects the line.
            if (!LoaderSupport.TryDateTime(Field("start_time"), UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out dt))
                return Issues.AddIssue("DateTime", Field("start_time"), line);
            current.DateTime = dt;
            int nbr;
            if (!Int32.TryParse(Field("duration"), out nbr))
                nbr = 0;
            // TimeSpan counts 10,000,000 ticks per second, so duration=600 gives ten minutes. The
            // long cast keeps the product from overflowing int.
            current.Duration = new TimeSpan((long)nbr * 10000000);
            if (!Int32.TryParse(Field("policy_id"), out nbr))
                nbr = 0;
            current.PolicyID = nbr;
            if (!Int32.TryParse(Field("proto"), out nbr))
                nbr = 0;
            current.Protocol = nbr;
            long size;
            if (!Int64.TryParse(Field("sent"), out  size))
                size = 0;
            current.BytesSent = size;
            if (!Int64.TryParse(Field("rcvd"), out  size))
                size = 0;
            current.BytesReceived = size;
            if (!Int64.TryParse(Field("session_id"), out  size))
                size = 0;
            current.SessionID = size;
            if (!Int32.TryParse(Field("icmp type"), out nbr))
                nbr = 0;
            current.IcmpType = nbr;
            IPAddress ip;
            // Missing or invalid addresses fall back to IPHelper.Blank and ports to 0, so every
            // endpoint is always built.
            if (!IPAddress.TryParse(Field("src"), out ip))
                ip = IPHelper.Blank;
            if (!Int32.TryParse(Field("src_port"), out nbr))
                nbr = 0;
            current.SourceIPPort = new IPEndPoint(ip, nbr);
            if (!IPAddress.TryParse(Field("dst"), out ip))
                ip = IPHelper.Blank;
            if (!Int32.TryParse(Field("dst_port"), out nbr))
                nbr = 0;
            current.DestinationIPPort = new IPEndPoint(ip, nbr);
            if (!IPAddress.TryParse(Field("src-xlated ip"), out ip))
                ip = IPHelper.Blank;
            if (!Int32.TryParse(Field("src-xlated port"), out nbr))
                nbr = 0;
            current.TranslatedSourceIPPort = new IPEndPoint(ip, nbr);
            if (!IPAddress.TryParse(Field("dst-xlated ip"), out ip))
                ip = IPHelper.Blank;
            if (!Int32.TryParse(Field("dst-xlated port"), out nbr))
                nbr = 0;
            current.TranslatedDestinationIPPort = new IPEndPoint(ip, nbr);
            // Size is the total of both directions; for example, sent=113 and rcvd=457 give 570.
            current.Size = current.BytesReceived + current.BytesSent;
            return true;
        }
        #endregion

    }
}
