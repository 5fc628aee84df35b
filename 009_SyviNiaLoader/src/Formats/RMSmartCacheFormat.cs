/*
 * Reads a text access log one line at a time into a single reusable schema object that Current
 * exposes. Open creates that object and Close drops it. Detect makes its own object and runs only
 * the first line of the stream through Parse. Parse cuts each line into a fixed-width 24-character
 * timestamp and nine space-separated fields, and fills the schema field by field. On the first
 * malformed field it records an issue and returns whatever the issue call returns, leaving the
 * later fields unset.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    [Serializable]
    [FormatInfo("Research Machines", "RM SmartCache", "-")]
    [FormatSchema(typeof(SmartCacheSchema))]
    public class RMSmartCacheFormat : TextFormat {
        /// <summary>
        /// One record is reused for every line. When Parse returns early, the fields it has not
        /// reached yet keep the values from the previous line.
        /// </summary>
        protected SmartCacheSchema current;
        public RMSmartCacheFormat() { }

        public override object Current {
            get {
                return current;
            }
        }

        public override bool Open() {
            current = new SmartCacheSchema();
            return base.Open();
        }

        public override void Close() {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detect replaces current with a fresh schema so Parse has an object to write into. The
        /// StreamReader disposes the stream it wraps. An empty stream makes ReadLine return null,
        /// so line.Length throws; that exception lands in the catch and is logged as an issue.
        /// </summary>
        public override bool Detect() {
            try {
                using (StreamReader sr = new StreamReader(GetStream())) {
                    current = new SmartCacheSchema();
                    return Parse(sr.ReadLine());
                }
            } catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line) {
            // A line shorter than 25 characters cannot hold the 24-character date plus the
            // separator at index 24. For such a line, Substring(25) would throw.
            if (line.Length < 25) {
                return Issues.AddUnsupportedLogLineIssue(line);
            }
            string rawDate = line.Substring(0, 24);
            // Everything after the separator is split on single spaces and passed through
            // RemoveBlanks. The result must have exactly nine entries, indexed 0 to 8 below.
            string[] fields = LoaderSupport.RemoveBlanks(line.Substring(25).Split(' '));
            if (fields.Length != 9) {
                return Issues.AddFieldCountIssue(9, fields.Length, line);
            }

            // Process Date and Time
            DateTime dt;
            // The pattern ddd MMM dd HH:mm:ss yyyy spans exactly 24 characters
            // (3+1+3+1+2+1+8+1+4), which matches the fixed-width cut above.
            if (!TryDateTime(rawDate, "ddd MMM dd HH:mm:ss yyyy", out dt)) {
                return Issues.AddIssue("DateTime", rawDate, line);
            }
            current.DateTime = dt;

            // Process Elapsed Time
            current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(fields[0]);

            // Process Remote IP/Name
            current.RemoteHostName = "";
            // The remote field maps three ways. An empty field gives IPAddress.Any, an address
            // literal gives that address, and any other text is kept as a host name.
            // RemoteHostName is cleared first so a name from an earlier line does not survive.
            IPAddress remoteAddress;
            if (fields[1] == "") {
                current.RemoteHostIP = IPAddress.Any;
            } else if (IPAddress.TryParse(fields[1], out remoteAddress)) {
                current.RemoteHostIP = remoteAddress;
            } else {
                current.RemoteHostName = fields[1];
            }

            // Process Response Code and Status
            int si = fields[2].IndexOf('/');
            // fields[2] is a code and a status joined by a slash, e.g. "HIT/200" gives Code "HIT"
            // and Status 200. With no slash, or a non-numeric status, the line is rejected.
            if (si < 0) {
                return Issues.AddIssue("Status", fields[2], line);
            }
            current.Code = fields[2].Substring(0, si);
            string statusString = fields[2].Substring(si + 1, fields[2].Length - si - 1);
            int tempStatus;
            if (!int.TryParse(statusString, out tempStatus)) {
                return Issues.AddIssue("Status", statusString, line);
            }
            current.Status = tempStatus;

            // Process Size
            long tempSize;
            if (!long.TryParse(fields[3], out tempSize)) {
                return Issues.AddIssue("Size", fields[3], line);
            }
            current.Size = tempSize;

            // Process Method and URL
            current.Method = fields[4];
            current.Site = WebAddress.Parse(fields[5]);

            // Process Username
            string tempString;
            tempString = "";
            // A lone dash means no user and is stored as an empty string.
            if (fields[6] != "-") {
                tempString = fields[6];
            }
            current.User = tempString;

            // Process Peer Status and Host
            int i = fields[7].IndexOf('/');
            // fields[7] is split at its first slash into peer status and peer host, e.g.
            // "DIRECT/host" gives "DIRECT" and "host". With no slash the line is rejected.
            if (i < 0) {
                return Issues.AddIssue("PeerStatus", fields[7], line);
            }

            current.PeerStatus = fields[7].Substring(0, i);
            current.PeerHost = fields[7].Substring(i + 1, fields[7].Length - i - 1);

            // Process Type
            current.Type = fields[8];
            return true;
        }
    }
}
