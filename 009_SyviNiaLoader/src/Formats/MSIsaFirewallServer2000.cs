/*
 * Reads firewall logs stored as comma-space separated text lines of exactly 27 fields. Detect
 * looks only at the first line of the stream. Parse splits each line and passes the fields to the
 * shared Populate2000FW routine with a month/day/year, 24-hour timestamp pattern.
 */
using System;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2000 Firewall", "1.0")]
    [FormatSchema(typeof(MSIsaFirewall2000Schema))]
    public class MSIsaFirewallServer2000 : MSIsa2000FirewallFormat {
        public MSIsaFirewallServer2000() {
        }

        /// <summary>
        /// A first line that starts with # rejects the file. Any exception is logged as an Issue
        /// and detection answers false, including the NullReferenceException raised when the stream
        /// is empty and ReadLine yields null.
        /// </summary>
        public override bool Detect() {
            Stream stream = null;
            StreamReader reader = null;

            try {
                stream = LoaderSupport.GetStream(this.ConnectionString, this.SftpOption);
                reader = new StreamReader(stream);
                String line = reader.ReadLine();
                if (line.StartsWith("#", StringComparison.Ordinal)) {
                    return false;
                }
                string[] strings = LoaderSupport.ExtractStrings(line, ", ");
                return strings.Length == 27;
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
            if (strings.Length == 27) {
                return base.Populate2000FW(strings, "M/d/yyyy H:mm:ss", line);
            }
            // A wrong count is reported with 27 as the expected value, and the call returns
            // whatever AddFieldCountIssue returns.
            return this.Issues.AddFieldCountIssue(27, strings.Length, line);
        }
    }
}
