/*
 * Reads three related web-filter log layouts with one class. It chooses per file which record to
 * fill and points Current at the record filled by the last successful line. Open creates one
 * reusable record per layout and Close drops them. Detect looks at the first useful line for a
 * known header, a 14-field quoted comma line or a 21-field tab line. Parse fixes the layout from
 * the first header it sees: "Record separator" sets Guardian7, and "\"Time\"," or "Date and time"
 * sets Guardian3Basic. Until a header is seen, each line goes to Parse35 as either quoted comma
 * fields or tab fields.
 */
using System;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    /// <summary>
    /// Guardian 3.5, 7 and 3-Basic
    /// </summary>
    [Serializable]
    [FormatInfo("SmoothWall", "Guardian", "3, 5, 7")]
    [FormatSchema(typeof(SmoothWallGuardianNewSchema))]
    [FormatSchema(typeof(SmoothWallGuardian7Schema))]
    [FormatSchema(typeof(SmoothWallGuardian3BasicSchema))]
    public class SmoothWallGuardianFormat : TextFormat
    {
        private SmoothWallGuardianNewSchema current35;
        private SmoothWallGuardian7Schema current7;
        private SmoothWallGuardian3BasicSchema current3Short;

        /// <summary>
        /// current is null after Open and stays null until a line parses. It then refers to one of
        /// the three records.
        /// </summary>
        private object current;
        /// <summary>
        /// firstline and the layout flags are set only by Parse. Neither Open nor Close clears
        /// them, so the layout chosen while reading one file stays on this instance.
        /// </summary>
        private bool firstline = true;
        private bool Guardian7;
        private bool Guardian3Basic;
        private bool Guardian3Basicnewer;
        /// <summary>
        /// The separator for the newer basic layout. It is a comma unless the "Date" header line
        /// contains no comma, which switches it to a tab.
        /// </summary>
        private char Guardian3BasicnewerSep = ',';
        public SmoothWallGuardianFormat() { }

        public override object Current
        {
            get
            {
                return current;
            }
        }

        public override bool Open()
        {
            current = null;

            current35 = new SmoothWallGuardianNewSchema();
            current7 = new SmoothWallGuardian7Schema();
            current3Short = new SmoothWallGuardian3BasicSchema();

            return base.Open();
        }

        public override void Close() {
            base.Close();
            current35 = null;
            current7 = null;
            current3Short = null;
            current = null;
        }

        /// <summary>
        /// Lines shorter than two characters are skipped before the header tests, and a line
        /// starting "{ \"" is refused. Empty lines and lines starting with '#' are skipped before
        /// the field counts are checked. Any exception, such as ReadLine running past the end of
        /// the stream, is recorded and gives false.
        /// </summary>
        public override bool Detect() {
            try {
                using (StreamReader sr = new StreamReader(GetStream())) {
                    string line = sr.ReadLine();

                    //Guardian 3.5 / Guardian 3 Extended
                    while (line.Length < 2) line = sr.ReadLine();
                    if (line.StartsWith("\"Time\",", StringComparison.Ordinal) || line.StartsWith("Date and time", StringComparison.Ordinal)) return true;
                    if (line.StartsWith("{ \"", StringComparison.Ordinal)) return false;

                    //Guardian 7
                    if (line.StartsWith("Record separator", StringComparison.Ordinal)) return true; 
                    while ((line == "") || line.StartsWith("#", StringComparison.Ordinal)) line = sr.ReadLine();  // Guardian 7 first line could be "#Software" or something else.
                    if (LoaderSupport.ExtractQuotes(line, ",").Length == 14) return true;
                    return (line.Split('\t').Length == 21);
                }
            } catch (Exception ex) {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        protected override bool Parse(string line) 
        {
            // Lines shorter than two characters are ignored without an issue.
            if (line.Length < 2) return false;
            
            // Once a header fixes the layout, firstline is cleared and later lines skip these
            // header checks.
            if (firstline && line.StartsWith("Record separator", StringComparison.Ordinal)) {
                firstline = false;
                Guardian7 = true;
            }
            if (firstline) {
                if (line.StartsWith("\"Time\",", StringComparison.Ordinal) || line.StartsWith("Date and time", StringComparison.Ordinal)) {
                    if (line.StartsWith("Date and time", StringComparison.Ordinal)) Guardian3Basicnewer = true;
                    Guardian3Basic = true;
                    firstline = false;
                }
            }

            //All different
            if (Guardian3Basic) return (Parse3Basic(line));
            if (Guardian7) return (Parse7(line));

            string[] fields;
            // Lines without a detected header are sorted one by one. A leading quote means quoted
            // comma fields, which must number exactly 14; any other line must have exactly 21 tab
            // fields.
            if (line.StartsWith("\"", StringComparison.Ordinal)) {
                fields = LoaderSupport.ExtractQuotes(line, ",");
                if (fields.Length == 14) return Parse35(fields, line);
                return Issues.AddFieldCountIssue(14, fields.Length, line);
            } else {
                fields = line.Split('\t');
                if (fields.Length == 21) return Parse35(fields, line);
                return Issues.AddFieldCountIssue(21, fields.Length, line);
            }
        }

        private bool Parse3Basic(string line) {
            if (Guardian3Basicnewer) return Parse3BasicNewer(line);
            // The header line that set Guardian3Basic is also passed here, and it returns false.
            if (line.StartsWith( "\"Time", StringComparison.Ordinal ) ) return false;

            // fields[0] to fields[8] are time, source address, user, URL, a comma-space category
            // list, HTTP status, action, reason and policy. The time is tried in the C asctime
            // style first, then with the general parser.
            string[] fields = LoaderSupport.ExtractQuotes(line, ",");
            DateTime tempdate;
            if (!LoaderSupport.TryCAscTime(fields[0], out tempdate) && !TryDateTime(fields[0], out tempdate)) return Issues.AddIssue("DateTime", fields[0], line);
            current3Short.DateTime = tempdate;

            System.Net.IPAddress tempIP;
            if (!System.Net.IPAddress.TryParse(fields[1], out tempIP)) return Issues.AddIssue("Source IP", fields[1], line);
            current3Short.SourceIP = tempIP;

            current3Short.User = fields[2];

            current3Short.Site = WebAddress.Parse(fields[3]);

            current3Short.Category = LoaderSupport.ExtractStrings(fields[4], ", ");

            int tempint = 0;
            if (!int.TryParse(fields[5], out tempint)) return Issues.AddIssue("HTTP Status Code", fields[5], line);
            current3Short.HttpStatus = tempint;

            current3Short.Action = fields[6];
            current3Short.Reason = fields[7];
            current3Short.Policy = fields[8];

            current = current3Short;
            return true;
        }

        private bool Parse3BasicNewer(string line)
        {
            // The "Date ..." header line picks the separator: a header with no comma means the
            // data is tab-separated. The header line itself returns false.
            if (line.StartsWith("Date ", StringComparison.Ordinal))
            {
                if (!line.Contains(",")) Guardian3BasicnewerSep = '\t';
                return false;
            }
            if (line.Length < 2) return false;
            // Trailing separators are trimmed so an empty last column does not add a field.
            line = line.TrimEnd(Guardian3BasicnewerSep);

            string[] fields = LoaderSupport.ExtractQuotes(line, "" + Guardian3BasicnewerSep);
            // More than seven fields means the URL contained the separator. The loop rejoins
            // fields[4] and fields[5] with the separator and removes fields[5] until seven remain.
            // For example, a URL split into "a" and "b" comes back as the single field "a,b".
            if (fields.Length > 7)
            {
                for (; fields.Length > 7; fields = LoaderSupport.RemoveAField(fields, 5)) //there are some extra fields, reconstruct and remove
                {
                    fields[4] = fields[4] + Guardian3BasicnewerSep + fields[5];
                }
            }
            DateTime tempdate;
            if (!LoaderSupport.TryCAscTime(fields[0], out tempdate) && !TryDateTime(fields[0], out tempdate)) return Issues.AddIssue("DateTime", fields[0], line);
            current3Short.DateTime = tempdate;

            System.Net.IPAddress tempIP;
            if (!System.Net.IPAddress.TryParse(fields[1], out tempIP)) return Issues.AddIssue("Source IP", fields[1], line);
            current3Short.SourceIP = tempIP;

            current3Short.User = fields[2];

            // fields[3] can be a policy name, or "Matched: <br>Action: Block Categories"
            string tempPolicy = fields[3];
            if (tempPolicy == "")  tempPolicy = "-";
            string tempAction = "-";
            // "Matched: X<br>Action: Block" gives policy "X" and action "Block" once the prefixes
            // are stripped. Without "<br>", the action stays "-" and an empty policy is stored as
            // "-".
            if (tempPolicy.Contains("<br>")) {
                 string[]actionsplit = LoaderSupport.ExtractStrings(tempPolicy, "<br>");
                 tempPolicy = actionsplit[0];
                 tempAction = actionsplit[1];
            }
            if (tempPolicy.StartsWith("Matched: ", StringComparison.Ordinal)) tempPolicy = tempPolicy.Substring(9);
            if (tempAction.StartsWith("Action: ", StringComparison.Ordinal)) tempAction = tempAction.Substring(8);
            current3Short.Policy = tempPolicy;
            current3Short.Action = tempAction;

            current3Short.Site = WebAddress.Parse(fields[4]);

            current3Short.Category = LoaderSupport.ExtractStrings(fields[5], "<br>");

            int tempint = 0;
            if (!int.TryParse(fields[6], out tempint)) return Issues.AddIssue("Size", fields[6], line);
            current3Short.Size = tempint;
            
            // This layout has no HTTP status or reason. They are reset so values from the older
            // basic layout do not carry over in the shared record.
            current3Short.HttpStatus = 0;
            current3Short.Reason = "";

            current = current3Short;
            return true;
        }

        /// <summary>
        /// fields[0] to fields[13] are read in every case. The three extra values come from
        /// fields[14], fields[15] and fields[18], and only when there are more than 14 fields (the
        /// 21-field tab form). They are the user agent with its quotes trimmed, a server address
        /// that must parse, and the search string. The 14-field form resets those three so values
        /// from earlier lines do not leak.
        /// </summary>
        private bool Parse35(string[] fields, string line)
        {
            DateTime tempdate;
            if (!TryDateTime(fields[0], out tempdate)) return Issues.AddIssue("DateTime", fields[0], line);
            current35.DateTime = tempdate;

            current35.User = fields[1];

            System.Net.IPAddress tempIP;
            if (!System.Net.IPAddress.TryParse(fields[2], out tempIP)) return Issues.AddIssue("Source IP", fields[2], line);
            current35.SourceIP = tempIP;

            current35.Site = WebAddress.Parse(fields[3]);

            current35.Message = fields[4];

            current35.HttpMethod = fields[5];

            long tempsize = 0;
            if (!long.TryParse(fields[6], out tempsize)) return Issues.AddIssue("Size", fields[6], line);
            current35.Size = tempsize;

            int tempint = 0;
            if (!int.TryParse(fields[7], out tempint)) return Issues.AddIssue("Score", fields[7], line);
            current35.Score = tempint;

            current35.Category = LoaderSupport.ExtractStrings(fields[8], ", ");

            if (!int.TryParse(fields[9], out tempint)) return Issues.AddIssue("Filter ID", fields[9], line);
            current35.FilterID = tempint;

            if (!int.TryParse(fields[10], out tempint)) return Issues.AddIssue("HTTP Status Code", fields[10], line);
            current35.HttpStatus = tempint;
            
            current35.MimeType = fields[11];

            current35.ClientHost = fields[12];

            current35.FilterGroup = fields[13];

            if (fields.Length == 14) 
            {
                current35.UserAgent = "";
                current35.ServerAddress = System.Net.IPAddress.Any;
                current35.SearchEngineString = "";
            } 
            else 
            {
                current35.UserAgent = fields[14].Trim('"');

                if (!System.Net.IPAddress.TryParse(fields[15], out tempIP)) return Issues.AddIssue("Server IP", fields[15], line);
                current35.ServerAddress = tempIP;
                
                current35.SearchEngineString = fields[18];
            }

            current = current35;
            return true;
        }

        private bool Parse7(string line)
        {
            // Lines starting with "\".", "Record" or "Null", and empty lines, return false as
            // non-data.
            if (line.StartsWith( "\".", StringComparison.Ordinal )
                || line.StartsWith( "Record", StringComparison.Ordinal )
                || line.StartsWith( "Null", StringComparison.Ordinal )
                || line == ""
               ) return false;

            // Columns used: 0 and 1 are the date and time joined by a space, 2 the user, 3 the
            // source address, 10 the size, 16 the action, 17 the categories, 20 the status and 21
            // the method. Columns 15, 5 and 8 build the URL.
            string[] fields = LoaderSupport.ExtractStrings(line, "\t");

            DateTime tempdate;
            if (!DateTime.TryParse(fields[0]+" "+fields[1], out tempdate)) return Issues.AddIssue("DateTime", fields[0]+" "+fields[1], line);
            current7.DateTime = tempdate;

            current7.User = fields[2];

            System.Net.IPAddress tempIP;
            if (!System.Net.IPAddress.TryParse(fields[3], out tempIP)) return Issues.AddIssue("Source IP", fields[3], line);
            current7.SourceIP = tempIP;

            string temp = fields[15].Trim() + "://" + fields[5];
            if (fields[8] != "(null)") temp += fields[8];
            WebAddress url;
            if (!(WebAddress.TryParse(temp, out url) || WebAddress.TryParse("invalid:" + temp, out url))) url = WebAddress.Invalid;
            current7.Site = url;

            long tempsize = 0;
            if (!long.TryParse(fields[10], out tempsize)) return Issues.AddIssue("Size", fields[10], line);
            current7.Size = tempsize;

            current7.Action = fields[16] == "(null)" ? "-" : fields[16];

            // "(null)" becomes "-" here, as it does for the action above.
            fields[17] = fields[17].Replace("(null)", "-");
            current7.Category = LoaderSupport.ExtractStrings(fields[17], ", ");

            int tempint = 0;
            if (!int.TryParse(fields[20], out tempint)) return Issues.AddIssue("HTTP Status Code", fields[20], line);
            current7.NewHttpStatus = tempint;
            
            current7.HttpMethod = fields[21];

            current = current7;
            return true;
        }
    }
}
