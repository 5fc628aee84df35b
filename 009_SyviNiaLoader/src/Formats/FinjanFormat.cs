/*
 * Reads Finjan gateway logs into one FinjanSchema record, where "# T:" header lines name the
 * columns of transaction rows that start with 'T'. The class keeps its own name-to-column map,
 * rebuilt by each "# T:" header in Parse and consulted by Field, so headers must come before the
 * rows they describe. Response rows starting with 'R' and other '#' comments are skipped, and any
 * other row type is recorded as unsupported. Detect accepts a file whose second line mentions the
 * kaspersky_virus_name column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Finjan", "NG 5000 S1 Secure Web Gateway", "")]
    [FormatSchema(typeof(FinjanSchema))]
    public class FinjanFormat : TextFormat
    {
        private FinjanSchema current;

        /// <summary>
        /// Maps column name to position, and exists from Open to Close. A name repeated in one
        /// header keeps its last position.
        /// </summary>
        private Dictionary<string, int> headerFields;

        public FinjanFormat()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// A name the header did not mention reads as "", so rows still load when optional columns
        /// are absent.
        /// </summary>
        private string Field(string name, string[] fields)
        {
            if (!headerFields.ContainsKey(name))
                return "";

            return fields[headerFields[name]];
        }

        public override bool Open()
        {
            current = new FinjanSchema();
            // Created alongside the record, so header lines can fill it as soon as parsing starts.
            headerFields = new Dictionary<string, int>();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            headerFields = null;
            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // Skips the first line; the second must mention the column. An empty or
                    // one-line file throws here and returns false.
                    reader.ReadLine();
                    string header = reader.ReadLine();

                    return header.Contains("kaspersky_virus_name");
                }
            }
            catch { return false; }
        }

        protected override bool Parse(string line)
        {
            if (line.Length < 1)
                return false;

            if (line[0] == '#')
            {
                // Only "# T:" lines redefine columns. The map is cleared first, so columns from an
                // earlier header do not linger. Each name is trimmed and mapped to its position in
                // the comma-split line.
                if (line.StartsWith("# T:", StringComparison.Ordinal))
                {
                    string[] headerNames = line.Split(new char[] { ',' });

                    headerFields.Clear();
                    for (int i = 0; i < headerNames.Length; i++)
                        headerFields[headerNames[i].Trim()] = i;
                }
                return false;
            }

            // Fields: name, block_reason, policy_name, protocol,
            // ...     tran_time, client_ip, server_ip, domain_user_name, user_domain,
            // ...     tran_id, scanning_server_ip, url, file_name, comp_size,
            // ...     policy_id, identification_policy_id, https_policy_id,
            // ...     kaspersky_virus_name, sophos_virus_name,
            // ...     mcafee_virus_name, tran_size, user_id, html_repaired
            // ...     activex_name, xray, action_gid, admin_gid, rule_name,
            // ...     rule_comment, cache_hit, true_content_type, url_category,
            // ...     vad, albb, action, norton_virus_name

            if (line[0] == 'R') //Response Line
                return false;
            else if (line[0] != 'T') //Unsupported, not T or R.
                return Issues.AddUnsupportedLogLineIssue(line);

            string[] fields = LoaderSupport.ExtractQuotes(line, ",");

            // Extra fields beyond the header's column count (at least 24) are taken to come from
            // unquoted commas in column 9; each extra field is joined back into it.
            int expectedFields = Math.Max(24, headerFields.Count);
            // With a 30-column header and a 32-field row, field 10 and then the new field 10 are
            // appended to field 9, leaving 30. Before any header, expectedFields is 24.
            if (fields.Length > expectedFields)
            {
                int overflow = fields.Length - expectedFields;

                for (int i = 0; i < overflow; i++)
                {
                    fields[9] = fields[9] + "," + fields[10];
                    fields = LoaderSupport.RemoveAField(fields, 10);
                }
            }

            // Rows shorter than 24 fields are rejected even when the header lists fewer columns.
            if (fields.Length < 24)
                return Issues.AddFieldCountIssue(24, fields.Length, line);

            //2
            current.TranID = Field("tran_id", fields);

            //3
            string data = Field("tran_time", fields);
            DateTime dt;
            // The timestamp must match this exact pattern, or the row is rejected.
            if (!TryDateTime(data, "MM/dd/yyyy HH:mm:ss", out dt))
                return Issues.AddIssue("Timestamp", data, line);
            current.DateTime = dt;

            //4
            IPAddress ip;
            // Unparseable addresses become IPHelper.Blank rather than rejecting the row.
            if (!IPAddress.TryParse(Field("client_ip", fields), out ip))
                ip = IPHelper.Blank;
            current.ClientIP = ip;

            //5
            if (!IPAddress.TryParse(Field("scanning_server_ip", fields), out ip))
                ip = IPHelper.Blank;
            current.ScanningServerIP = ip;

            //6
            current.User = Field("domain_user_name", fields);

            //7
            current.UserDomain = Field("user_domain", fields);

            //13
            current.UserID = Field("user_id", fields);

            //9
            data = Field("url", fields);
            WebAddress site;
            // An unparseable URL is kept as "invalid:" plus its text.
            if (!WebAddress.TryParse(data, out site))
                site = WebAddress.Parse("invalid:" + data);
            current.Site = site;

            //8
            current.FileName = LoaderSupport.Trim(Field("file_name", fields).Split(new char[] { ',' }), new char[] { ' ' });

            //15
            current.PolicyID = Field("policy_id", fields);

            //16
            current.IdentificationPolicyID = Field("identification_policy_id", fields);

            //17
            current.HttpsPolicyID = Field("https_policy_id", fields);

            //18
            current.KasperskyVirusName = Field("kaspersky_virus_name", fields);

            //19
            current.SophosVirusName = Field("sophos_virus_name", fields);

            //20
            current.McAfeeVirusName = Field("mcafee_virus_name", fields);

            //21
            long val;
            // A missing or non-numeric tran_size gives a Size of 0.
            if (!long.TryParse(Field("tran_size", fields), out val))
                val = 0L;
            current.Size = val;

            //22
            current.HTMLRepaired = Field("html_repaired", fields);

            //23
            current.ActiveXName = Field("activex_name", fields);

            //24
            current.Xray = Field("xray", fields);

            //25
            current.ActionGID = Field("action_gid", fields);

            //26
            current.AdminGroup = Field("admin_gid", fields);

            //29
            current.CacheHit = Field("cache_hit", fields);

            // Returned for every T row that passed the field-count and timestamp checks.
            return true;
        }
    }
}
