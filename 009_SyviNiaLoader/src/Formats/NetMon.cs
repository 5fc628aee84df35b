/*
 * Reads tab-separated NetMon text logs into one reused NetMonSchema record that Current exposes.
 * Open must run before Parse because it creates that record, and Close drops it. Detect checks
 * only the first line for the NetMon software header. Parse skips '#' lines and checks the column
 * count, then NetMonSchemaPopulate fills the record in column order, stopping at the first value
 * that fails to convert.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable, FormatInfo("netmontool.example", "NetMon", "1.1"), FormatSchema(typeof(Schemas.NetMonSchema))]
    public class NetMon : TextFormat
    {
        private Schemas.NetMonSchema current;
        private string currentLine = "";

        public NetMon() { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new Schemas.NetMonSchema();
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
                // An empty file makes ReadLine return null, so StartsWith throws; the catch
                // records that as an issue and reports no match.
                using (var reader = new StreamReader(GetStream()))
                    return reader.ReadLine().StartsWith("#Software: NetMon", StringComparison.Ordinal);
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Lines starting with '#' are header directives and are skipped without an issue.
            if (line.StartsWith("#", StringComparison.Ordinal))
                return false;

            currentLine = line;

            string[] fields = line.Split('\t');

            // The column count must equal the schema's Count(), which keeps the fixed indexes used
            // in NetMonSchemaPopulate in range.
            if (fields.Length != current.Count())
                return Issues.AddFieldCountIssue(current.Count(), fields.Length, line);

            if (!NetMonSchemaPopulate(fields)) return false;
            
            return true;
        }

        protected bool NetMonSchemaPopulate(string[] fields)
        {
            DateTime dt;
            if (!TryDateTime(fields[0], "yyyy-MM-dd HH:mm:ss.fff", out dt))
                return Issues.AddIssue("DateTime", fields[0], currentLine);
            
            current.DateTime = dt;
            int msTime;
            if (!Int32.TryParse(fields[1], out msTime))
                return Issues.AddIssue("Duration", fields[1], currentLine);
            // The second column is a whole number of milliseconds, so "1500" becomes 1.5 seconds.
            current.Duration = new TimeSpan(0, 0, 0, 0, msTime);
            
            IPEndPoint ep;
            if (!LoaderSupport.TryParseIPEndPoint(fields[2] + ":" + fields[3], out ep))
                return Issues.AddIssue("Source IP EndPt", fields[2] + ":" + fields[3], currentLine);
            current.SourceIPPort = ep;

            if (!LoaderSupport.TryParseIPEndPoint(fields[4] + ":" + fields[5], out ep))
                return Issues.AddIssue("Destination IP EndPt", fields[4] + ":" + fields[5], currentLine);
            current.DestinationIPPort = ep;

            if (!Int32.TryParse(fields[6], out msTime))
                return Issues.AddIssue("Protocol", fields[6], currentLine);
                current.Protocol = msTime;

            if (!Int32.TryParse(fields[7], out msTime))
                return Issues.AddIssue("Packets", fields[7], currentLine);
            current.Packets = msTime;
            long packets;
            // The result is ignored, so a size that doesn't parse is stored as 0 and the line is
            // still accepted.
            Int64.TryParse(fields[8], out packets);
            current.Size = packets;
            return true;
        }
    }
}
