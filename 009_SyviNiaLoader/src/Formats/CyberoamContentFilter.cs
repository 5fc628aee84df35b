/*
 * Reads Cyberoam content-filtering key=value log lines into one CyberoamContentFilterSchema record
 * that lives from Open to Close and is returned by Current. Detect matches the content-filtering
 * log_type marker on the first line. Parse collapses doubled quotes, extracts the pairs from
 * "date=" onward, and fills the shared header fields plus web-filter details such as category,
 * application and URL. Conversion failures fall back to defaults instead of rejecting the line.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Cyberoam", "Content Filter", "")]
    [FormatSchema(typeof(CyberoamContentFilterSchema))]
    public class CyberoamContentFilter : KeyValueFormat
    {
        protected CyberoamContentFilterSchema current;

        public CyberoamContentFilter()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new CyberoamContentFilterSchema();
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
                // Only the first line is inspected. A read failure, or an empty file giving a null
                // header, is recorded as an issue and treated as no match.
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    string header = reader.ReadLine();

                    return header.Contains("log_type=\"\"Content Filtering\"\"");
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Turns doubled quotes into single ones, e.g. ""Content Filtering"" becomes "Content
            // Filtering".
            line = line.Replace("\"\"", "\"");

            // "date=" must be present; IndexOf otherwise returns -1 and Substring throws. Text
            // before it is discarded.
            Extract(line.Substring(line.IndexOf("date=", StringComparison.Ordinal)), " ", "=", '\0', '\"', false, false);

            string data = Field("date") + " " + Field("time");
            DateTime result = DateTime.MinValue;

            // A failed parse leaves DateTime.MinValue.
            if (!LoaderSupport.TryDateTime(data, out result))
                result = DateTime.MinValue;

            current.DateTime = result;
            current.TimeZone = Field("timezone");
            current.DeviceName = Field("device_name");
            current.DeviceID = Field("device_id");
            current.LogType = Field("log_type");
            current.LogComponent = Field("log_component");
            current.LogSubtype = Field("log_subtype");
            current.Username = Field("user_name");
            current.FWRuleID = Field("fw_rule_id");
            current.Priority = Field("priority");
            current.Protocol = Field("protocol");
            current.DeploymentMode = Field("deployment_mode");
            current.Status = Field("status");

            long val = 0L;
            // Malformed or missing numbers become 0.
            if (!long.TryParse(Field("log_id"), out val))
                val = 0L;
            current.LogID = val;

            IPEndPoint ipep;
            data = Field("src_ip") + ":" + Field("src_port");
            // The "ip:port" endpoint is stored whether or not TryParseIPEndPoint reported success.
            LoaderSupport.TryParseIPEndPoint(data, out ipep);
            current.SourceIPPort = ipep;

            data = Field("dst_ip") + ":" + Field("dst_port");
            LoaderSupport.TryParseIPEndPoint(data, out ipep);
            current.DestinationIPPort = ipep;

            if (!long.TryParse(Field("recv_bytes"), out val))
                val = 0L;
            current.RecvBytes = val;

            if (!long.TryParse(Field("sent_bytes"), out val))
                val = 0L;
            current.SentBytes = val;
            // Size is the byte total in both directions, e.g. 1200 sent plus 3400 received gives
            // 4600. It must come after the two assignments above.
            current.Size = current.SentBytes + current.RecvBytes;

            current.UserGP = Field("user_gp");
            current.IAP = Field("iap");
            current.IapPolicyName = Field("iap_policy_name");
            current.Category = Field("category");
            current.Filename = Field("file");
            current.Application = Field("application");
            // The key is read as it is spelled here, contentype.
            current.ContentType = Field("contentype");
            current.HttpResponseCode = Field("httpresponsecode");

            data = Field("url");
            WebAddress site;
            // An unparseable URL is kept as "invalid:" plus the raw text.
            if (!WebAddress.TryParse(data, out site))
                site = WebAddress.Parse("invalid:" + data);
            current.Site = site;

            return true;
        }
    }
}
