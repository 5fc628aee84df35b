/*
 * Turns Cyberoam anti-spam log lines, written as key=value pairs, into a single reusable
 * CyberoamAntiSpamSchema record. Detect accepts a file when its first line carries the anti-spam
 * log_type marker. Open creates the record, each Parse call overwrites its properties from one
 * line, Current hands it out, and Close drops it, so the record exists only between Open and
 * Close. Parse does not reject a line over a bad value: unparseable dates, numbers and sizes fall
 * back to defaults, and it returns true for each line it finishes.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Cyberoam", "Anti-Spam", "")]
    [FormatSchema(typeof(CyberoamAntiSpamSchema))]
    public class CyberoamAntiSpam : KeyValueFormat
    {
        /// <summary>
        /// Shared by Parse and Current; null before Open and after Close.
        /// </summary>
        protected CyberoamAntiSpamSchema current;

        public CyberoamAntiSpam()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new CyberoamAntiSpamSchema();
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
                // Only the first line is checked. A file with no lines gives a null header, so
                // Contains throws, and that, like any read failure, is recorded as an issue with
                // false returned.
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    string header = reader.ReadLine();

                    // The raw log doubles its quotes, so the marker is matched exactly as it is
                    // written in the file.
                    return header.Contains("log_type=\"\"Anti Spam\"\"");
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
            // Doubled quotes are collapsed first, e.g. log_type=""Anti Spam"" becomes
            // log_type="Anti Spam", so quoted values reach Extract with single quotes around them.
            line = line.Replace("\"\"", "\"");

            // Text before "date=" is cut off, and Extract splits the rest into the named values
            // that Field reads below. The line must contain "date=": otherwise IndexOf returns -1
            // and Substring throws.
            Extract(line.Substring(line.IndexOf("date=", StringComparison.Ordinal)), " ", "=", '\0', '\"', false, false);

            string data = Field("date") + " " + Field("time");
            // A date and time that do not parse leave DateTime.MinValue rather than raising an
            // issue.
            DateTime result = DateTime.MinValue;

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

            // Missing or non-numeric counters, here and below, become 0.
            long val = 0L;
            if (!long.TryParse(Field("log_id"), out val))
                val = 0L;
            current.LogID = val;

            IPEndPoint ipep;
            data = Field("src_ip") + ":" + Field("src_port");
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

            current.ChangedToEmailAddress = Field("changed_to_email_address");
            current.ToEmailAddress = Field("to_email_address");
            current.Subject = Field("email_subject");
            current.SubjectPrefix = Field("subject_prefix");
            current.MailID = Field("mailid");
            current.SpamPolicyName = Field("Spam_Policy_Name");
            current.FromEmailAddress = Field("from_email_address");
            current.SpamAction = Field("spamaction");
            current.Reason = Field("reason");
            current.SrcDomainName = Field("src_domainname");
            current.DstDomainName = Field("dst_domainname");
            current.Quarantine = Field("quarantine");

            // mailsize may carry a "k" suffix: "12k" is cut to "12", parsed, then multiplied by
            // 1000 to give 12000. A value that still fails to parse is logged as an info issue and
            // stored as 0.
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
