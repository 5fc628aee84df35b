/*
 * Reads space-separated ExoServer web log lines into one ExoServerSchema record: user, source IP,
 * URL, status with an optional reason, and a Unix timestamp. Detect accepts any input. Parse
 * records an issue and stops at the first of the source IP, URL or timestamp that will not parse.
 * Properties set before that point have already been overwritten on the shared record.
 */
using System;
using System.Net;
using System.Web;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("ExoServer", "ExoServer Web", "-")]
    [FormatSchema(typeof(ExoServerSchema))]
    public class ExoServerFormat : TextFormat
    {
        private ExoServerSchema current;

        public ExoServerFormat()
            : base()
        {

        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new ExoServerSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            // Fields are indexed 0 to 4, so a line with fewer than five tokens is recorded as an issue.
            string[] fields = line.Split(new char[] { ' ' });
            if (fields.Length < 5)
                return Issues.AddFieldCountIssue(5, fields.Length, line);

            current.User = fields[0];

            IPAddress ip;
            // Unlike the status, an invalid source IP rejects the line.
            if (!IPAddress.TryParse(fields[1], out ip))
                return Issues.AddIssue("Source IP", fields[1], line);
            current.SourceIP = ip;

            // Sites are sometimes routed through a proxy.
            // This can results in 'http://http://' addresses.
            // We just hack it out
            if (fields[2].StartsWith("http://http://", StringComparison.Ordinal))
                fields[2] = "http://" + fields[2].Substring(14).Trim(new char[] { '.', ':', '/', '@' });

            WebAddress site;
            if (!WebAddress.TryParse(fields[2], out site))
                return Issues.AddIssue("URL", fields[2], line);
            current.Site = site;

            // The status and reason split at the first colon only, and the reason is URL-decoded:
            // "403:Access%20denied" gives Status "403" and Reason "Access denied". Without a
            // colon, the whole field is the status.
            if (fields[3].Contains(":"))
            {
                string[] results = fields[3].Split(new char[] { ':' }, 2);
                current.Status = (results.Length >= 1) ? results[0] : "";
                current.Reason = (results.Length >= 2) ? HttpUtility.UrlDecode(results[1]) : "";
            }
            else
            {
                current.Status = fields[3];
                current.Reason = "";
            }

            DateTime dt;
            // The timestamp is Unix time; a value that does not convert rejects the line with an
            // issue.
            if (!LoaderSupport.TryParseUnixTime(fields[4], out dt))
                return Issues.AddIssue("Timestamp", fields[4], line);
            current.DateTime = dt;

            return true;
        }
    }
}
