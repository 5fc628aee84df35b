/*
 * Reads firewall logs stored as comma-space separated text lines of 31 or 32 fields. Detect
 * inspects only the first line of the stream. Parse passes each accepted line to Populate2004FW
 * with a month/day/year, 24-hour timestamp pattern.
 */
using System;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2004 Firewall", "1.0")]
    [FormatSchema(typeof(MSIsaFirewall2004Schema))]
    public class MSIsaFirewallServer2004 : MSIsa2004FirewallFormat {
        public MSIsaFirewallServer2004() {
        }

        public override bool Detect() {
            Stream stream = null;
            StreamReader reader = null;

            try {
                stream = LoaderSupport.GetStream(this.ConnectionString, this.SftpOption);
                reader = new StreamReader(stream);
                String line = reader.ReadLine();
                // A leading # rejects the file. An empty stream makes ReadLine return null, and
                // the resulting exception is logged as an Issue.
                if (line.StartsWith("#", StringComparison.Ordinal)) {
                    return false;
                }
                string[] strings = LoaderSupport.ExtractStrings(line, ", ");
                // isa keeps changing field count, ms changed the format plus didn't version it, bravo!
                return (strings.Length == 31 || strings.Length == 32) && strings[4].Contains(":");
            } catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            } finally {
                if (reader != null) {
                    reader.Dispose();
                }
                if (stream != null) {
                    stream.Dispose();
                }
            }
        }

        protected override bool Parse(string line) {
            string[] strings = LoaderSupport.ExtractStrings(line, ", ");
            if (strings.Length == 31 || strings.Length == 32) {
                return base.Populate2004FW(strings, "M/d/yyyy H:mm:ss", line);
            }
            // Both 31 and 32 fields pass, but a mismatch is always reported against 31 as the
            // expected count.
            return this.Issues.AddFieldCountIssue(31, strings.Length, line);
        }
    }
}
