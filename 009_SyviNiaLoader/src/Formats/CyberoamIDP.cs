/*
 * Reads Cyberoam key=value log lines whose log_type is IDP into one CyberoamIDPSchema record that
 * Open creates, Parse overwrites line by line, Current returns and Close clears. Detect looks for
 * the IDP marker on the first line. Parse fills the same header fields as the other Cyberoam
 * readers, then adds policy, signature, classification and ICMP details as integers. Each failed
 * conversion falls back to a default rather than rejecting the line.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Cyberoam", "IDP", "")]
    [FormatSchema(typeof(CyberoamIDPSchema))]
    public class CyberoamIDP : KeyValueFormat
    {
        protected CyberoamIDPSchema current;

        public CyberoamIDP()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new CyberoamIDPSchema();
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
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // Only the first line is read. An empty file (null header) or a read error is
                    // recorded as an issue and returns false.
                    string header = reader.ReadLine();

                    return header.Contains("log_type=\"\"IDP\"\"");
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
            // Doubled quotes collapse, e.g. log_type=""IDP"" becomes log_type="IDP".
            line = line.Replace("\"\"", "\"");

            // The line must contain "date="; IndexOf otherwise returns -1 and Substring throws.
            // Everything before it is dropped.
            Extract(line.Substring(line.IndexOf("date=", StringComparison.Ordinal)), " ", "=", '\0', '\"', false, false);

            string dt = Field("date") + " " + Field("time");
            DateTime result = DateTime.MinValue;

            // Unparseable text leaves DateTime.MinValue.
            if (!LoaderSupport.TryDateTime(dt, out result))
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
            // Missing or malformed counters become 0.
            if (!long.TryParse(Field("log_id"), out val))
                val = 0L;
            current.LogID = val;

            IPEndPoint ipep;
            // The endpoint is stored without checking whether TryParseIPEndPoint succeeded.
            LoaderSupport.TryParseIPEndPoint(Field("src_ip") + ":" + Field("src_port"), out ipep);
            current.SourceIPPort = ipep;

            LoaderSupport.TryParseIPEndPoint(Field("dst_ip") + ":" + Field("dst_port"), out ipep);
            current.DestinationIPPort = ipep;

            if (!long.TryParse(Field("recv_bytes"), out val))
                val = 0L;
            current.RecvBytes = val;

            if (!long.TryParse(Field("sent_bytes"), out val))
                val = 0L;
            current.SentBytes = val;

            // Size is sent plus received bytes, e.g. 0 sent and 512 received gives 512.
            current.Size = current.SentBytes + current.RecvBytes;

            current.IdpPolicyName = Field("idp_policy_name");
            current.SignatureMsg = Field("signature_msg");
            current.Classification = Field("classification");

            // These values are int, not long, so text that is non-numeric or outside the int range
            // becomes 0.
            int iVal = 0;
            if (!int.TryParse(Field("idp_policy_id"), out iVal))
                iVal = 0;
            current.IdpPolicyID = iVal;

            if (!int.TryParse(Field("signature_id"), out iVal))
                iVal = 0;
            current.SignatureID = iVal;

            if (!int.TryParse(Field("rule_priority"), out iVal))
                iVal = 0;
            current.RulePriority = iVal;

            if (!int.TryParse(Field("icmp_type"), out iVal))
                iVal = 0;
            current.IcmpType = iVal;

            if (!int.TryParse(Field("icmp_code"), out iVal))
                iVal = 0;
            current.IcmpCode = iVal;

            return true;
        }
    }
}
