/*
 * Turns each text line into fields of one reusable BlueReefSQUIDLogFormatSchema record, which
 * Current exposes. Open and Detect create that record, and Parse overwrites its fields for every
 * line, so the record has to exist before Parse runs. Close drops the record after the base class
 * has closed. Detect decides whether the format fits by parsing only the first line of the stream.
 * Parse accepts a 7-field layout, where code, status and peer status share one slash-separated
 * field. It also accepts a layout of 10 or more fields that adds user, peer, type and, from 12
 * fields on, category data.
 */
using System;
using System.IO;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Load a BlueReef VS SQUID Native file and present it in a LogEntry
    /// </summary>
    [FormatInfo("BlueReef Virtual Server", "BlueReef VS SQUID Native Log", "-")]
    [FormatSchema(typeof(BlueReefSQUIDLogFormatSchema))]
    [Serializable]
    public class BlueReef : TextFormat
    {
        /// <summary>
        /// The current record.
        /// </summary>
        protected BlueReefSQUIDLogFormatSchema current;

        /// <summary>
        /// CLR constructor.
        /// </summary>
        public BlueReef()
        {
        }

        /// <summary>
        /// Gets the current record.
        /// </summary>
        /// <value>The current.</value>
        public override object Current
        {
            // The same record object is returned after every line, so its values change with each
            // Parse call.
            get { return current; }
        }

        /// <summary>
        /// Opens this log.
        /// </summary>
        /// <returns>true on success.</returns>
        public override bool Open()
        {
            // Parse writes into this record but never creates one, so it is made here ahead of
            // base.Open.
            current = new BlueReefSQUIDLogFormatSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            base.Close();
            // After Close, Current returns null until Open or Detect runs again.
            current = null;
        }

        /// <summary>
        /// Detects this instance.
        /// </summary>
        /// <returns>true on success.</returns>
        public override bool Detect()
        {
            try
            {
                // Only the first line is read. Any exception is stored as an Issue, and the format
                // is reported as not matching.
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // Detect can run without Open, so it makes its own record for Parse to fill.
                    current = new BlueReefSQUIDLogFormatSchema();
                    return Parse(reader.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Parses the specified line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>true if the entry is valid, otherwise false.</returns>
        protected override bool Parse(string line)
        {
            long l;
            int n;

            // Empty lines and lines starting with "FATAL:" are not entries, and they give false
            // without adding an issue.
            if (line == "" || line.StartsWith("FATAL:", StringComparison.Ordinal))
                return false;
            // A leading prefix that ends in "]: " is cut off, so for "proxy squid[7]: rest" only
            // "rest" is split.
            int index = line.IndexOf("]: ", StringComparison.Ordinal);
            if (index > -1)
                line = line.Substring(index + 3);
            // Splits on spaces while keeping double-quoted text together. Empty items are then
            // removed, and commas are trimmed from both ends of each field.
            string[] parts = LoaderSupport.ExtractQualified(line, " ", '"');
            parts = LoaderSupport.RemoveBlanks(parts);

            Decomma(parts);
            int length = parts.Length;
            int originalLength = length;
            // Only exactly 7 fields, or at least 10, are accepted. For any other count the line is
            // split again on tabs; for example, 8 fields by spaces gets a tab retry.
            if (length < 10 && length != 7)
            {
                parts = line.Split('\t');
                parts = LoaderSupport.RemoveBlanks(parts);
                length = parts.Length;
                if (length < 10 && length != 7)
                {
                    // The issue reports the larger of the two counts: 8 fields by spaces and 1 by
                    // tabs reports 8. Parse returns whatever AddFieldCountIssue returns.
                    if (originalLength > length)
                        return Issues.AddFieldCountIssue(10, originalLength, line);
                    else
                        return Issues.AddFieldCountIssue(10, length, line);
                }
            }
            DateTime resultDateTime;
            // Field 0 is a Unix timestamp. If it fails to parse, Parse stops with an issue, and
            // the other record fields still hold the previous line's values.
            if (!LoaderSupport.TryParseUnixTime(parts[0], out resultDateTime))
                return Issues.AddIssue("DateTime", parts[0], line);
            current.DateTime = resultDateTime;
            current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(parts[1]);
            // RemoteHostName is cleared for every line and is set only when field 2 is not an IP
            // address. In that case the IP falls back to IPAddress.Any.
            current.RemoteHostName = "";
            System.Net.IPAddress iPAddress;
            if (parts[2] == "")
                current.RemoteHostIP = System.Net.IPAddress.Any;
            else if (System.Net.IPAddress.TryParse(parts[2], out iPAddress))
                current.RemoteHostIP = iPAddress;
            else
            {
                current.RemoteHostIP = System.Net.IPAddress.Any;
                current.RemoteHostName = parts[2];
            }

            // In both layouts field 4 is the size, field 5 the method and field 6 the URL.
            if (long.TryParse(parts[4], out l))
                current.Size = l;
            else
                return Issues.AddIssue("Size", parts[4], line);
            current.Method = parts[5];
            current.Site = WebAddress.Parse(parts[6]);

            if (length == 7)
            {
                // In the 7-field layout field 3 is code/status/peer status. For
                // "TCP_MISS/200/DIRECT", slashin1 is 8 and slashin2 is 12. Code is "TCP_MISS", the
                // status text is Substring(9, 3) = "200", and PeerStatus is "DIRECT".
                int slashin1 = parts[3].IndexOf('/');
                int slashin2 = parts[3].IndexOf('/', slashin1 + 1);

                current.Code = parts[3].Substring(0, slashin1);
                string tempStatus = parts[3].Substring(slashin1 + 1, slashin2 - slashin1 - 1);
                // An empty or "-" status is stored as 0; any other non-numeric text fails the
                // line.
                if (tempStatus == "" || tempStatus == "-")
                    current.Status = 0;
                else if (int.TryParse(tempStatus, out n))
                    current.Status = n;
                else
                    return Issues.AddIssue("Status", tempStatus, line);
                // PeerStatus is the text after the second slash, as in the full layout.
                current.PeerStatus = parts[3].Substring(slashin2 + 1);
                // Fields this layout lacks are cleared, so values from an earlier longer line
                // don't carry over.
                current.CategoryAction = "";
                current.User = "";
                current.PeerHost = "";
                current.Type = "";
                current.Categories = LoaderSupport.ExtractStrings("", "");
            }
            else
            {
                // In the longer layout field 3 has one slash: "TCP_HIT/304" gives Code "TCP_HIT"
                // and Status 304.
                int slashin = parts[3].IndexOf('/');
                current.Code = parts[3].Substring(0, slashin);
                string tempStatus = parts[3].Substring(slashin + 1, parts[3].Length - slashin - 1);
                if (tempStatus == "" || tempStatus == "-")
                    current.Status = 0;
                else if (int.TryParse(tempStatus, out n))
                    current.Status = n;
                else
                    return Issues.AddIssue("Status", tempStatus, line);

                tempStatus = "";
                // Field 7 is the user, and "-" is stored as an empty string.
                if (parts[7] != "-")
                    tempStatus = parts[7];
                current.User = tempStatus;
                current.PeerHost = "";
                // Field 8 is the peer status, optionally followed by "/host": "DIRECT/peerhost"
                // gives PeerStatus "DIRECT" and PeerHost "peerhost".
                int slashInPeerStatus = parts[8].IndexOf('/');
                if (slashInPeerStatus == -1)
                    current.PeerStatus = parts[8];
                else
                {
                    current.PeerStatus = parts[8].Substring(0, slashInPeerStatus);
                    current.PeerHost = parts[8].Substring(slashInPeerStatus + 1, parts[8].Length - slashInPeerStatus - 1);
                }
                current.Type = parts[9];

                // Category data needs at least 12 fields. Field 10 is the action, and field 11 is
                // a comma-separated list whose items are trimmed, so "a, b" gives "a" and "b".
                if (parts.Length >= 12)
                {
                    current.CategoryAction = parts[10];
                    current.Categories = parts[11].Split(',');
                    for (int i = 0; i < current.Categories.Length; i++)
                        current.Categories[i] = current.Categories[i].Trim();
                }
                else
                {
                    current.CategoryAction = "";
                    current.Categories = LoaderSupport.ExtractStrings("", "");
                }
            }

            return true;
        }
        /// <summary>
        /// Removes the commas.
        /// </summary>
        /// <param name="fields">The fields.</param>
        private void Decomma(string[] fields)
        {
            // Trim(',') removes commas only at each field's ends. Inner commas stay, which keeps
            // the category list in field 11 splittable.
            for (int count = 0; count < fields.Length; count++)
            {
                fields[count] = fields[count].Trim(',');
            }
        }
    }
}
