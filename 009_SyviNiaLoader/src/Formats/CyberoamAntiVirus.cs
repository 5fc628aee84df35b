/*
 * Reads Cyberoam anti-virus key=value log lines into one CyberoamAntiVirusSchema record that Open
 * creates, each Parse overwrites, Current returns and Close discards. Detect looks for the
 * anti-virus log_type marker on the first line. Parse fills the shared header fields in the same
 * steps as the anti-spam reader above, then adds virus, mail and FTP details. Several values are
 * looked up under two alternative keys. Failed conversions fall back to defaults, and Parse
 * returns true for each line it finishes.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Cyberoam", "Anti-Virus", "")]
    [FormatSchema(typeof(CyberoamAntiVirusSchema))]
    public class CyberoamAntiVirus : KeyValueFormat
    {
        /// <summary>
        /// Null outside the span between Open and Close.
        /// </summary>
        protected CyberoamAntiVirusSchema current;

        public CyberoamAntiVirus()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new CyberoamAntiVirusSchema();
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
                // Only the first line is read. An empty file (null header) or a read error ends in
                // the catch, which records an issue and returns false.
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    string header = reader.ReadLine();

                    return header.Contains("log_type=\"\"Anti Virus\"\"");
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
            // Collapses doubled quotes, so log_type=""Anti Virus"" reads as log_type="Anti Virus"
            // before Extract sees it.
            line = line.Replace("\"\"", "\"");

            // Drops whatever precedes "date=". When "date=" is absent, IndexOf returns -1 and
            // Substring throws.
            Extract(line.Substring(line.IndexOf("date=", StringComparison.Ordinal)), " ", "=", '\0', '\"', false, false);

            string data = Field("date") + " " + Field("time");
            DateTime result = DateTime.MinValue;

            // An unparseable date and time leave DateTime.MinValue.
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
            // Numbers that are missing or malformed become 0.
            if (!long.TryParse(Field("log_id"), out val))
                val = 0L;
            current.LogID = val;

            IPEndPoint ipep;
            data = Field("src_ip") + ":" + Field("src_port");
            // The endpoint text is "ip:port". The parse result is stored without checking its
            // success flag.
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

            // An empty result under AV_policy_name falls back to the key spelled AV_Policy_name,
            // so either spelling fills AvPolicyName.
            data = Field("AV_policy_name");
            if (data == "")
                data = Field("AV_Policy_name");
            current.AvPolicyName = data;

            current.VirusName = Field("virus");
            current.Filename = Field("filename");
            current.FtpDirection = Field("FTP_Direction");
            current.FilePath = Field("file_path");
            current.FtpCommand = Field("ftpcommand");
            current.DstDomain = Field("dstdomain");
            current.FromEmailAddress = Field("from_email_address");
            current.ToEmailAddress = Field("to_email_address");
            current.Subject = Field("subject");
            current.MailID = Field("mailid");
            current.VirusStatus = Field("virus_status");
            current.VirusAction = Field("virus_action");
            current.Quarantine = Field("quarantine");
            current.SrcDomainName = Field("src_domainname");
            current.DstDomainName = Field("dst_domainname");

            WebAddress site = WebAddress.None;
            // The URL key is tried first, and FTP_URL only when URL is empty. Text that WebAddress
            // cannot parse is kept behind an "invalid:" prefix, e.g. "abc" becomes "invalid:abc".
            data = Field("URL");
            if (data == "")
                data = Field("FTP_URL");
            if (!WebAddress.TryParse(data, out site))
                site = WebAddress.Parse("invalid:" + data);
            current.Site = site;

            val = 0L;
            // file_size wins over mailsize. A trailing "k" means thousands, so "3k" becomes 3000.
            // Anything still unparseable is noted as an info issue and stored as 0.
            data = Field("file_size");
            if (data == "")
                data = Field("mailsize");

            bool kbSize = false;
            if (data.EndsWith("k", StringComparison.Ordinal))
            {
                data = data.Substring(0, data.IndexOf('k'));
                kbSize = true;
            }

            if (!long.TryParse(data, out val))
            {
                Issues.AddInfo("MailSize format unrecognized. Defaulting size to 0");
                val = 0L;
            }

            if (kbSize)
                val *= 1000;
            current.Size = val;

            return true;
        }
    }
}
