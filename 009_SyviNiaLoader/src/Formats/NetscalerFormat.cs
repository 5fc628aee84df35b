using System;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.Net;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// This class defines the Netscaler log format
    /// </summary>
    [Serializable]
    [FormatInfo("Citrix", "Netscaler", "")]
    [W3Software("Netscaler Web Logging(NSWL)")]
    [FormatSchema(typeof(NetscalerSchema))]
    public class NetscalerFormat : W3Format
    {
        private NetscalerSchema current;
        /// <summary>
        /// Create a instance of a NetscalerFormat object
        /// </summary>
        public NetscalerFormat()
        {
        }

        /// <summary>
        /// Get the current Netscaler object from the log format line.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Open the Netscaler log format file
        /// </summary>
        public override bool Open()
        {
            current = new NetscalerSchema();
            // Double quotes group field values so that spaces inside quoted fields, such as user
            // agents, do not split them.
            FieldQualifiers = new char[] { '"' };
            return base.Open();
        }

        /// <summary>
        /// Close any opened Netscaler log format files
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Convert a log format line into a structured object
        /// </summary>
        /// <param name="line">the current line</param>
        protected override bool Convert(string line)
        {
            DateTime _dt = DateTime.MinValue;
            // A failed parse leaves the time at DateTime.MinValue and the line is still accepted.
            // The other fields follow the same pattern, so Convert always returns true.
            TryDateTime(this["date"] + " " + this["time"], out _dt);
            current.DateTime = _dt;

            IPAddress sipaddr = IPAddress.Any;
            System.Net.IPAddress.TryParse(this["c-ip"], out sipaddr);
            current.SourceIP = sipaddr;

            current.User = this["cs-username"];

            current.Protocol = this["sc-servicename"];

            IPEndPoint destination;
            // The address and port are joined as "ip:port" before parsing. On failure, Destination
            // gets whatever the helper leaves in its out value.
            LoaderSupport.TryParseIPEndPoint(this["s-ip"] + ":" + this["s-port"], out destination);
            current.Destination = destination;

            current.HttpMethod = this["cs-method"];
            
            string query = this["cs-uri-query"];
            //empty query is logged as "-"
            if (query == "-") { query = ""; }
            // A non-empty query gets its "?" back so the stem and query form one URL, e.g. "/a"
            // and "x=1" give "/a?x=1".
            if (query != "") { query = "?" + query; }
                
            WebAddress site;
            if (WebAddress.TryParse(this["cs-uri-stem"] + query, out site))
                current.Site = site;
            else
            {
                //blank cs-uri-stem
                WebAddress.TryParse(this["sc-servicename"] + "://" + this["s-ip"] + this["cs-uri-stem"] + query, out site);
                current.Site = site;               
            }

            Int32 status;
            if (!Int32.TryParse(this["sc-status"], out status))
                status = 0;
            current.Status = status;

            Int64 tmp;
            if (!Int64.TryParse(this["cs-bytes"], out tmp))
                tmp = 0;
            current.BytesSent = tmp;

            if (!Int64.TryParse(this["sc-bytes"], out tmp))
                tmp = 0;
            current.BytesReceived = tmp;

            // Total traffic is bytes sent plus bytes received; unparsable counts add 0.
            current.Size = current.BytesSent + current.BytesReceived;

            if (!Int64.TryParse(this["time-taken"], out tmp))
                tmp = 0;
            current.Duration = tmp;

            current.HttpVersion = this["cs-version"];
            current.UserAgent = this["cs(User-Agent)"];
            current.Cookie = this["cs(Cookie)"];

            current.Referrer = WebAddress.Parse(this["cs(Referer)"]);

            return true;
        }
    }
}
