/*
 * Reads W3C extended web proxy logs. Detect accepts files whose name contains WEB and whose header
 * declares version 2.0 and one of two expected #Software texts. Parse reads the #Fields directive
 * into headers, BuildHeaders maps each name to its slot in default2006, and each data line is then
 * spread into a 31-slot array for Populate2006. The header names are saved and restored through
 * Write and Read, and Open remaps them before the base class starts reading.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2006 Proxy W3C", "1.0")]
    [FormatSchema(typeof(MSIsaProxy2006Schema))]
    public class MSIsaServer2006W3C : MSIsa2006ProxyFormat {
        string[] headers;
        /// <summary>
        /// For each header column, the default2006 slot it feeds, or -1 for an empty or unknown
        /// name.
        /// </summary>
        int[] indexes;
        /// <summary>
        /// Slot order handed to Populate2006: a name's position is where its column's value goes.
        /// </summary>
        static string[] default2006 = new string[]{
            "c-ip",
            "cs-username",
            "c-agent",
            "sc-authenticated",
            "date",
            "time",
            "s-svcname",
            "s-computername",
            "cs-referred",
            "r-host",
            "r-ip",
            "r-port",
            "time-taken",
            "cs-bytes",
            "sc-bytes",
            "cs-protocol",
            "cs-transport",
            "s-operation",
            "cs-uri",
            "cs-mime-type",
            "s-object-source",
            "sc-status",
            "s-cache-info",
            "rule",
            "FilterInfo",
            "cs-Network",
            "sc-Network",
            "error-info",
            "action",
            "GmtLogTime",
            "AuthenticationServer",
            };

        public MSIsaServer2006W3C() {
        }

        public override void Read(XmlReader reader) {
            base.Read(reader);
            // Clears headers when no Headers element follows the base data, so Open then skips
            // BuildHeaders.
            this.headers = reader.Name == "Headers" ? XmlSupport.ReadArray<string>(reader, "Headers") : null;
        }

        public override void Write(XmlWriter writer) {
            base.Write(writer);
            if (this.headers != null) {
                XmlSupport.WriteArray<string>(writer, "Headers", this.headers);
            }
        }

        public override bool Open() {
            if (this.headers != null) {
                BuildHeaders();
            }
            return base.Open();
        }

        public override bool Detect() {
            Stream stream = null;
            StreamReader reader = null;

            try {
                stream = LoaderSupport.GetStream(this.ConnectionString, this.SftpOption);
                reader = new StreamReader(stream);
                // Content is read only when the file name contains WEB. Either #Software text
                // accepts. A #Version other than 2.0, or a data line before any match, rejects,
                // and other directives are passed over.
                if (Path.GetFileName(this.ConnectionString).Contains("WEB")) {
                    String line;
                    while((line = reader.ReadLine()) != null) {
                        if (line.StartsWith("#Software:", StringComparison.Ordinal)) {
                            if (line.Contains("Internet Security and Acceleration Server 2006") ||
                                line.Contains("Microsoft (R) ISA Server 2006")) {
                                return true;
                            }
                        } else if (line.StartsWith("#Version:", StringComparison.Ordinal)) {
                            // Split is limited to two parts, so "#Version: 2.0" yields "2.0".
                            if (line.Split(new char[] { ' ' }, 2)[1] != "2.0") {
                                return false;
                            }
                        } else if (!line.StartsWith("#", StringComparison.Ordinal)) {
                            return false; // no #Software in header
                        }
                    }
                }
                return false;
            } catch (Exception ex) {
                this.Issues.Add(new Issue(ex));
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
            if (line.StartsWith("#", StringComparison.Ordinal)) {
                if (line.StartsWith("#Fields:", StringComparison.Ordinal)) {
                    // The nine-character "#Fields: " prefix and surrounding tabs are cut first.
                    // Both GMT time spellings are then renamed to GmtLogTime so they match the
                    // table.
                    line = line.Substring(9).Trim(new char[] { '\t' });
                    if (line.Contains("GMT Time")) {
                        line = line.Replace("GMT Time", "GmtLogTime");
                    }
                    if (line.Contains("GMT time")) {
                        line = line.Replace("GMT time", "GmtLogTime");
                    }
                    headers = line.Split(new char[] { '\t' });
                    BuildHeaders();
                }
                return false;
            }

            // Trimmed like the header so leading or trailing tabs don't change the column count.
            line = line.Trim(new char[] { '\t' });

            string[] strings = line.Split(new char[] { '\t' });
            // headers must already be known, from a #Fields line or from Read followed by Open.
            if (strings.Length != headers.Length) {
                return this.Issues.AddFieldCountIssue(headers.Length, strings.Length, line);
            }

            // 31 "-" placeholders, one per default2006 slot. Example: headers c-ip, date, time,
            // rule give indexes 0, 4, 5, 23, so those four values fill slots 0, 4, 5 and 23.
            string[] data = new string[] { "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-",
                                           "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-" };

            for (int i = 0; i < strings.Length; i++) {
                if (indexes[i] != -1) {
                    data[indexes[i]] = strings[i];
                }
            }
            return base.Populate2006(data, "yyyy-MM-dd HH:mm:ss", line);
        }

        private void BuildHeaders() {
            this.indexes = new int[headers.Length];

            // Built fresh on each call rather than kept in a static field, with a case-insensitive
            // comparer so "cs-network" matches "cs-Network".
            Hashtable hashtable = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            for (int i = 0; i < default2006.Length; i++) {
                hashtable[default2006[i]] = i;
            }

            for (int i = 0; i < this.headers.Length; i++) {
                this.indexes[i] = -1;
                // An empty header name stays at -1 silently, without an unsupported-field notice.
                if (this.headers[i] != "") {
                    if (hashtable[this.headers[i]] == null) {
                        Issues.AddInfo("Currently unsupported field: " + this.headers[i]);
                    } else {
                        this.indexes[i] = (int)hashtable[this.headers[i]];
                    }
                }
            }
		}
    }
}
