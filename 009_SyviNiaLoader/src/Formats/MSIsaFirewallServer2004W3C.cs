/*
 * Reads W3C extended firewall logs whose #Fields directive lists tab-separated column names. Each
 * data line is rearranged into the 32-slot order of isa2004FWFields before Populate2004FW builds
 * the record. Detect accepts a file only when its name contains FWS and its header carries the
 * expected #Software text with version 1.0. BuildHeaders turns the header names into the indexes
 * map. The names persist through Read and Write and Open rebuilds the map from them, so Parse
 * relies on headers and indexes being set together.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2004 Firewall W3C", "1.0")]
    [FormatSchema(typeof(MSIsaFirewall2004Schema))]
    public class MSIsaFirewallServer2004W3C : MSIsa2004FirewallFormat {
        /// <summary>
        /// Several names contain spaces, so columns are split on tabs only. GmtLogTime is the name
        /// Parse substitutes for a "GMT Time" header.
        /// </summary>
        static string[] isa2004FWFields = new string[]{
            "computer",
            "date",
            "time",
            "IP protocol",
            "source",
            "destination",
            "original client IP",
            "source network",
            "destination network",
            "action",
            "status",
            "rule",
            "application protocol",
            "bidirectional",
            "bytes sent",
            "bytes sent intermediate",
            "bytes received",
            "bytes received intermediate",
            "connection time",
            "connection time intermediate",
            "source proxy",
            "destination proxy",
            "source name",
            "destination name",
            "username",
            "agent",
            "session ID",
            "connection ID",
            "interface",
            "IP header",
            "protocol payload",
            "GmtLogTime",
            };
        /// <summary>
        /// Shared across instances and refilled on each BuildHeaders call. It is case-insensitive,
        /// so "Bytes Sent" and "bytes sent" find the same slot.
        /// </summary>
        static Hashtable defaults = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        string[] headers;
        /// <summary>
        /// For each header column, the isa2004FWFields slot it feeds, or -1 to discard the value.
        /// </summary>
        int[] indexes;

        public MSIsaFirewallServer2004W3C() {
        }

        public override void Read(XmlReader reader) {
            base.Read(reader);
            // Leaves headers null when no Headers element follows the base data, which makes Open
            // skip BuildHeaders.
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
                // Same directive walk as the other firewall W3C reader, but the #Software line
                // must carry the 2004 text. A file whose name lacks FWS is never read past
                // opening.
                if (Path.GetFileName(this.ConnectionString).Contains("FWS")) {
                    String line;
                    while((line = reader.ReadLine()) != null) {
                        if (line.StartsWith("#Software:", StringComparison.Ordinal)) {
                            if (line.Contains("Internet Security and Acceleration Server 2004")) {
                                return true;
                            }
                        } else if (line.StartsWith("#Version:", StringComparison.Ordinal)) {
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
                    // The rename is applied to the whole directive before the prefix is cut and
                    // covers both capitalisations. Any other spelling stays unmatched and is
                    // reported as an unsupported field.
                    if (line.Contains("GMT Time")) {
                        line = line.Replace("GMT Time", "GmtLogTime");
                    }
                    if (line.Contains("GMT time")) {
                        line = line.Replace("GMT time", "GmtLogTime");
                    }
                    // Trimming tabs keeps a leading or trailing tab from adding an empty column
                    // name and shifting the count.
                    line = line.Substring(9).Trim(new char[] { '\t' }); // #Fields:<space>
                    headers = line.Split(new char[] { '\t' });
                    BuildHeaders();
                }
                return false;
            }

            // Data lines get the same trim so their column count lines up with the trimmed header.
            line = line.Trim(new char[] { '\t' });

            string[] strings = line.Split(new char[] { '\t' });
            // Needs headers from an earlier #Fields line or from Read followed by Open.
            if (strings.Length != headers.Length) {
                return this.Issues.AddFieldCountIssue(headers.Length, strings.Length, line);
            }

            // 32 placeholders, one per isa2004FWFields slot, so unmapped slots reach
            // Populate2004FW as "-". Example: headers computer, date, time, action give indexes 0,
            // 1, 2, 9.
            string[] data = new string[] { "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-",
                                           "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-" };

            for (int i = 0; i < strings.Length; i++) {
                if (indexes[i] != -1) {
                    data[indexes[i]] = strings[i];
                }
            }

            // Uses the year-month-day, 24-hour pattern of W3C dates.
            return Populate2004FW(data, "yyyy-MM-dd HH:mm:ss", line);
        }

        private void BuildHeaders() {
            this.indexes = new int[headers.Length];

            for (int i = 0; i < isa2004FWFields.Length; i++) {
                defaults[isa2004FWFields[i]] = i;
            }

            // ISA 2004 schema fields to W3C headers
            for (int i = 0; i < headers.Length; i++) {
                // Starts every column at -1 so an unknown name leaves its value out of the record.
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
