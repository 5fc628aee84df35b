/*
 * Reads W3C extended firewall logs, where a #Fields directive names tab-separated columns in any
 * order. Detect checks the file name and the header directives. Parse turns each #Fields line into
 * a column map through BuildHeaders. For each data line it then copies the values into a fixed
 * 27-slot array ordered like isa2000FWFields and calls Populate2000FW. The header names are saved
 * and restored through Write and Read, and Open rebuilds the map from them, so indexes must be
 * rebuilt whenever headers changes.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2000 Firewall W3C", "1.0")]
    [FormatSchema(typeof(MSIsaFirewall2000Schema))]
    public class MSIsaFirewallServer2000W3C : MSIsa2000FirewallFormat {
        /// <summary>
        /// Slot order of the array passed to Populate2000FW: a name's position here is the index
        /// its column's value is copied to.
        /// </summary>
        static string[] isa2000FWFields = new string[]{
            "c-ip", // unmapped IP
            "cs-username",
            "c-agent",
            "sc-authenticated",
            "date",
            "time",
            "s-svcname", // FWS, SMTP, Internal, Plugin
            "s-computername",
            "cs-referred",
            "r-host", // dest host
            "r-ip", // dest ip
            "r-port",
            "time-taken", // processing time ms
            "cs-bytes",
            "sc-bytes",
            "cs-protocol",
            "cs-transport",
            "s-operation",
            "cs-uri",
            "cs-mime-type",
            "s-object-source",
            "sc-status", // result code
            "s-cache-info",
            "rule#1", // rule #1
            "rule#2", // rule #2
            "sessionid", // mapped client IP:port
            "connectionid", // unique connection ID
            };
        /// <summary>
        /// Static and shared by all instances. BuildHeaders refills it with the same name-to-slot
        /// pairs on every call, and its comparer makes header lookup ignore case.
        /// </summary>
        static Hashtable defaults = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        string[] headers;
        /// <summary>
        /// One entry per header column, holding the isa2000FWFields slot it feeds, or -1 when the
        /// name is unknown and the value is dropped.
        /// </summary>
        int[] indexes;

        public MSIsaFirewallServer2000W3C() {
        }

        public override void Read(XmlReader reader) {
            base.Read(reader);
            // Headers is read only when the reader is positioned on that element; otherwise the
            // field becomes null. This matches Write, which omits the element when headers is
            // null.
            this.headers = reader.Name == "Headers" ? XmlSupport.ReadArray<string>(reader, "Headers") : null;
        }

        public override void Write(XmlWriter writer) {
            base.Write(writer);
            if (this.headers != null) {
                XmlSupport.WriteArray<string>(writer, "Headers", this.headers);
            }
        }

        /// <summary>
        /// Rebuilds indexes from restored header names before the base class starts feeding lines
        /// to Parse.
        /// </summary>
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
                // Content is examined only when the file name contains FWS (ordinal,
                // case-sensitive). The loop walks the directives until one decides: a #Software
                // line with the expected text accepts, while a #Version other than 1.0 or the
                // first non-# line rejects. Other # lines are skipped, including a #Software line
                // with other text.
                if (Path.GetFileName(this.ConnectionString).Contains("FWS")) {
                    String line;
                    while((line = reader.ReadLine()) != null) {
                        if (line.StartsWith("#Software:", StringComparison.Ordinal)) {
                            if (line.Contains("Internet Security and Acceleration Server 2000")) {
                                return true;
                            }
                        } else if (line.StartsWith("#Version:", StringComparison.Ordinal)) {
                            // Splits on the first space only, so "#Version: 1.0" yields "1.0" as
                            // the second part.
                            if (line.Split(new char[] { ' ' }, 2)[1] != "1.0") {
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
                    line = line.Substring(9); // #Fields:<space>
                    headers = line.Split(new char[] { '\t' });
                    BuildHeaders();
                }
                // Every directive line returns false without producing a record, after rebuilding
                // the map if it was #Fields.
                return false;
            }

            string[] strings = line.Split(new char[] { '\t' });
            // Requires headers to be set already, either by an earlier #Fields line or by Read
            // followed by Open.
            if (strings.Length != headers.Length) {
                return this.Issues.AddFieldCountIssue(headers.Length, strings.Length, line);
            }

            // 27 placeholders, one per isa2000FWFields slot, so columns the file lacks reach
            // Populate2000FW as "-". Example: headers date, time, c-ip give indexes 4, 5, 0, so a
            // line's three values land in slots 4, 5 and 0.
            string[] data = new string[] { "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-",
                                           "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-" };
            for (int i = 0; i < strings.Length; i++) {
                if (indexes[i] != -1) {
                    data[indexes[i]] = strings[i];
                }
            }
            // W3C dates are year-month-day with a 24-hour clock, unlike the comma text form.
            return base.Populate2000FW(data, "yyyy-MM-dd HH:mm:ss", line);
        }

        private void BuildHeaders() {
            this.indexes = new int[headers.Length];

            for (int i = 0; i < isa2000FWFields.Length; i++) {
                defaults[isa2000FWFields[i]] = i;
            }

            // schema field to headers
            for (int i = 0; i < headers.Length; i++) {
                indexes[i] = -1;
                if (defaults[headers[i]] == null) {
                    Issues.AddInfo("Currently unsupported field: " + headers[i]);
                } else {
                    indexes[i] = (int)defaults[headers[i]];
                }
            }
		}
    }
}
