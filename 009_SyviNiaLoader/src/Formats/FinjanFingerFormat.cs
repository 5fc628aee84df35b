/*
 * Reads Finjan comma-separated logs whose column layout comes from a '#' header row, feeding one
 * FinjanFingerSchema record that Open creates, each Parse overwrites, Current returns and Close
 * clears. A header row rebuilds the column index through BuildIndex. Data rows are then split on
 * commas, repaired when they have too many fields, and read by column name through Get. Rows seen
 * before any header produce a fatal issue. Detect accepts a file unless its second line starts
 * with "# T:".
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Finjan", "Finger", "")]
    [FormatSchema(typeof(FinjanFingerSchema))]
    public class FinjanFingerFormat : IndexedFormat
    {
        private FinjanFingerSchema current;

        public FinjanFingerFormat()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new FinjanFingerSchema();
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
                    // The first line is skipped. A file shorter than two lines gives a null
                    // header, which throws inside the try and is reported as not matching.
                    reader.ReadLine();
                    string header = reader.ReadLine();

                    return !header.StartsWith("# T:", StringComparison.Ordinal);
                }
            }
            catch { return false; }
        }

        protected override bool Parse(string line)
        {
            // Fields: name, block_reason, policy_name, protocol,
            // ...     tran_time, client_ip, server_ip, domain_user_name, user_domain,
            // ...     tran_id, scanning_server_ip, url, file_name, comp_size,
            // ...     policy_id, identification_policy_id, https_policy_id,
            // ...     kaspersky_virus_name, sophos_virus_name,
            // ...     mcafee_virus_name, tran_size, user_id, html_repaired
            // ...     activex_name, xray, action_gid, admin_gid, rule_name,
            // ...     rule_comment, cache_hit, true_content_type, url_category,
            // ...     vad, albb, action, norton_virus_name

            #region Parse Line
            if (line.Length < 1)
                return false;

            // A bare "#" is skipped, so it never replaces the index with an empty header.
            if (line == "#")
                return false;

            // Header row: leading '#' marks and surrounding whitespace are stripped, so "#
            // name,block_reason" yields the names name and block_reason. The row itself produces
            // no record.
            if (line[0] == '#')
            {
                line = line.TrimStart(new char[] { '#' }).Trim();
                BuildIndex(line.Split(new char[] { ',' }));
                return false;
            }

            // RequiredFieldCount is checked here, so any data row before a header has been indexed
            // gives a fatal issue.
            if (RequiredFieldCount == 0)
                return Issues.AddFatal("Header row not found. Fields are not set");

            string[] fields = LoaderSupport.ExtractQuotes(line, ",");

            // Surplus fields are folded back into column 5. With a 36-column header and 38 fields,
            // overflow is 2, so field 6 and then the new field 6 are appended to field 5 with
            // commas, leaving 36.
            if (fields.Length > RequiredFieldCount)
            {
                int overflow = fields.Length - RequiredFieldCount;
                for (int i = 0; i < overflow; i++)
                {
                    fields[5] = fields[5] + "," + fields[6];
                    fields = LoaderSupport.RemoveAField(fields, 6);
                }
            }

            // After the repair the count must match the header exactly; a row with too few fields
            // is an issue.
            if (fields.Length != RequiredFieldCount)
                return Issues.AddFieldCountIssue(RequiredFieldCount, fields.Length, line);
            #endregion

            #region rules
            // 1. tran_time - A
            // 2. client_ip - A
            // 3. scanning_server_ip - A
            // 4. comp_size - A
            // 5. url - A
            // 6. name - A

            //3
            string data = Get(fields, "tran_time");
            DateTime dt;
            // tran_time must parse exactly as MM/dd/yyyy HH:mm:ss, or the line is rejected with an
            // issue.
            if (!TryDateTime(data, "MM/dd/yyyy HH:mm:ss", out dt))
                return Issues.AddIssue("tran_time", data, line);
            current.DateTime = dt;

            //4
            IPAddress ip;
            // IPs fall back to IPHelper.Blank, comp_size to 0, and an unparseable url to
            // "invalid:" plus its text. Among these conversions, only tran_time can reject a row.
            if (!IPAddress.TryParse(Get(fields, "client_ip"), out ip))
                ip = IPHelper.Blank;
            current.ClientIP = ip;

            //5
            if (!IPAddress.TryParse(Get(fields, "scanning_server_ip"), out ip))
                ip = IPHelper.Blank;
            current.ScanningServerIP = ip;

            //9
            long val;
            if (!long.TryParse(Get(fields, "comp_size"), out val))
                val = 0L;
            current.Size = val;

            //10
            data = Get(fields, "url");
            WebAddress site;
            if (!WebAddress.TryParse(data, out site))
                site = WebAddress.Parse("invalid:" + data);
            current.Site = site;

            //11
            current.Name = Get(fields, "name");

            // 2. block_reason - B
            current.BlockReason = Get(fields, "block_reason");

            // 3. policy_name - B
            current.PolicyName = Get(fields, "policy_name");

            // 4. protocol - B
            current.Protocol = Get(fields, "protocol");

            // 6. domain_user_name - B
            current.User = Get(fields, "domain_user_name");

            // 7. user_domain - B
            current.UserDomain = Get(fields, "user_domain");

            // 8. tran_id - B
            current.TranID = Get(fields, "tran_id");

            // 12._rule_name - B
            current.RuleName = Get(fields, "rule_name");

            // 13. rule_comment - B
            current.RuleComment = Get(fields, "rule_comment");

            // 14. action - B
            current.Action = Get(fields, "action");

            // 15. true_content_type - B
            current.ContentType = Get(fields, "true_content_type");

            // 16. url_category - B
            current.URLCategory = Get(fields, "url_category");

            // 17. vad - B
            // An undocumented field that often has:
            // 'high'/'medium'/'low' for Name rows and -1 for URL rows
            current.Vad = Get(fields, "vad");

            // 18. albb - B
            // An undocumented field that is usually 0
            current.Albb = Get(fields, "albb");
            #endregion

            // 19 - xray - B
            current.Xray = Get(fields, "xray");

            // Reached for every row that passed the field-count and timestamp checks.
            return true;
        }
    }
}
