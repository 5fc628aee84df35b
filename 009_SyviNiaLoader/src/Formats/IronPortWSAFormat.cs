/*
 * Turns IronPort WSA access log lines into one reused IronPortWSASchema record, recognising Squid,
 * Squid details, Apache-style and policy-change layouts. Parse rewrites known irregularities in
 * the raw text, splits it into fields and then picks a branch. An IP address in the first field
 * goes to ApacheParse, and a day/month/year stamp in field 6 goes to PolicyChangeParse. Otherwise
 * a Unix time stamp starts the Squid path, which ends in NoURLParse, SquidDetailsParse or
 * SquidParse. The record is created in Open and dropped in Close, so Open must run before any line
 * is parsed, and the branches clear members they do not read so values from the previous line do
 * not carry over. Abbreviations turns category codes and DVS scan numbers into readable names.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;
using SyviNia.Loader.Formats;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Format for parsing the following IronPort WSA Access Logs:
    /// - Squid
    /// - Squid Details
    /// - Apache
    /// - Policy Change
    /// </summary>
    [Serializable]
    [FormatInfo("IronPort", "WSA Access Logs", "")]
    [FormatSchema(typeof(IronPortWSASchema))]
    public class IronPortWSAFormat : TextFormat
    {
        /// <summary>
        /// The single record every parsed line is written into; Current returns this same instance,
        /// so its contents change on each Parse call and it is null between Close and the next
        /// Open.
        /// </summary>
        IronPortWSASchema current;

        /// <summary>
        /// Constructor
        /// </summary>
        public IronPortWSAFormat()
        {       }

        /// <summary>
        /// Current item
        /// </summary>
        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Open the format
        /// </summary>
        /// <returns>true if successful, otherwise false</returns>
        public override bool Open()
        {
            // Created before base.Open so the record exists for any line parsed afterwards; a
            // fresh instance also drops values left from an earlier run.
            current = new IronPortWSASchema();
            return base.Open();
        }

        /// <summary>
        /// Close
        /// </summary>
        public override void Close()
        {
            // The record is released only after the base close has finished.
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detect
        /// </summary>
        /// <returns>true if successful, otherwise false</returns>
        public override bool Detect()
        {
            // Only the first line is examined. Any failure ends in false, including an empty
            // stream, where ReadLine yields null and the Contains call then throws.
            try
            {
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    string line1 = sr.ReadLine();
                    // Because && binds tighter than ||, the first group is "DCF: present, or
                    // neither CMF: nor Begin Logfile present", and the second needs CMF:, ",->" or
                    // "\"> ". A line with CMF: but no DCF: fails, one with both passes, and one
                    // with neither marker that contains ",->" passes.
                    return (line1.Contains("DCF:") || !line1.Contains("CMF:") && !line1.Contains("Begin Logfile"))
                        && (line1.Contains("CMF:") || line1.Contains(",->") || line1.Contains("\"> "));
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse the line
        /// </summary>
        /// <param name="line">the line to parse</param>
        /// <returns>true if successful, otherwise false</returns>
        protected override bool Parse(string line)
        {
            // An empty line is rejected without recording an issue.
            if (line.Length < 1)
            {
                return false;
            }
            // The offset 19 is the length of the marker, so only the text after it is kept: "host
            // accesslogs: Info: A B" becomes "A B".
            if (line.Contains(" accesslogs: Info: ")) line = line.Substring(line.IndexOf(" accesslogs: Info: ", StringComparison.Ordinal) + 19);
            // A space is put before the doctype marker so it splits off as a field of its own,
            // which the check on field 10 below then removes.
            if (line.Contains("<!doctype ")) line = line.Replace("<!doctype ", " <!doctype ");
            // The double space is replaced with explicit "-" placeholders so the fields after it
            // keep the positions the Squid branches read.
            if (line.Contains("0  - NONE")) line = line.Replace("0  - NONE", "0 - - - NONE");
            // FTP URLs are wrapped in double quotes, closing just before the token that precedes
            // DIRECT.
            if (line.Contains(" ftp://") && line.Contains(" DIRECT"))
            {
                if (line.Contains(" - DIRECT"))
                {
                    line = line.Replace(" ftp://", " \"ftp://");
                    line = line.Replace(" - DIRECT", "\" - DIRECT");
                }
                else
                {
                    int sep3 = line.IndexOf(" DIRECT", StringComparison.Ordinal);
                    sep3 = line.Substring(0, sep3).LastIndexOf(' ');
                    line = line.Replace(" ftp://", " \"ftp://");
                    line = line.Insert(sep3 + 1, "\"");
                }
            }
            // Every branch below reads fixed positions in this array, so each insert or removal
            // changes which text those positions hold.
            string[] fields = LoaderSupport.ÜberExtract(line, " ");

            // The indexing of fields[10] and fields[9] below needs at least 11 fields.
            if (fields.Length < 11)
            {
                // The count issue is recorded against OriginalLogLine, not the rewritten text.
                return (Issues.AddFieldCountIssue(11, fields.Length, OriginalLogLine));
            }

            // Drops the doctype text split off above so field 10 holds what follows it.
            if (fields[10].StartsWith("!doctype ", StringComparison.Ordinal))
            {
                fields = LoaderSupport.RemoveAField(fields, 10);
            }
            // A CMF code in field 9 means one field is missing before it; the inserted "-" moves
            // the CMF, DCF and ERR codes to field 10 onward, where SquidDetailsParse reads them.
            if (fields[9].StartsWith("CMF", StringComparison.Ordinal))
            {
                fields = LoaderSupport.InsertAField(fields, 9, "-");
            }
            // Group and Message are reset before any branch runs, so Apache and policy-change
            // records carry an empty group.
            current.Group = new[] {""};
            current.Message = "";
            // A "charset" parameter following a MIME type in field 9 is dropped, along with a
            // following "encoding" field, so field 10 again holds the next real value.
            if (fields.Length > 10 && fields[10].StartsWith("charset", StringComparison.Ordinal) && fields[9].Contains("/"))
            {
                fields = LoaderSupport.RemoveAField(fields, 10);
                if (fields.Length > 10 && fields[10].StartsWith("encoding", StringComparison.Ordinal))
                {
                    fields = LoaderSupport.RemoveAField(fields, 10);
                }
            }

            IPAddress tempIP;
            // A leading IP address marks the Apache-style layout. More than 12 fields means the
            // request text was split in two, so fields 4 and 5 are joined with a space before
            // ApacheParse reads them.
            if (IPAddress.TryParse(fields[0], out tempIP) && fields.Length > 8)
            {
                if (fields.Length > 12)
                {
                    fields[4] += " " + fields[5];
                    fields = LoaderSupport.RemoveAField(fields, 5);
                }
                return (ApacheParse(fields, tempIP, line));
            }
            DateTime tempDate;
            // Field 6 parsing as a dd/MMM/yyyy:HH:mm:ss stamp with a zone marks a policy-change
            // line.
            if (TryDateTime(fields[6], "dd/MMM/yyyy':'HH:mm:ss zzzzz", out tempDate))
            {
                // Only the user, category, client, site, response code, decision tag and time are
                // read on this path; the other fields of the shared record are cleared.
                return (PolicyChangeParse(fields, tempDate, line));
            }
            // From here on the line is a Squid record whose first field is a Unix time stamp; a
            // value that does not parse is reported as a DateTime issue.
            if (!LoaderSupport.TryParseUnixTime(fields[0], out tempDate))
            {
                return (Issues.AddIssue("DateTime", fields[0], line));
            }
            current.DateTime = tempDate;

            long tempLong;
            // Field 1 is the elapsed time in milliseconds.
            if (!long.TryParse(fields[1], out tempLong))
            {
                return (Issues.AddIssue("Duration", fields[1], line));
            }
            // TimeSpan.FromMilliseconds throws OverflowException for values beyond TimeSpan's
            // range, and that is reported as the same Duration issue.
            try
            {
                current.Duration = TimeSpan.FromMilliseconds(tempLong);
            }
            catch
            {
                return (Issues.AddIssue("Duration", fields[1], line));
            }
            if (!IPAddress.TryParse(fields[2], out tempIP))
            {
                return (Issues.AddIssue("Client IP", fields[2], line));
            }
            current.ClientIP = tempIP;
            // Field 3 holds the cache result and status joined by the first "/", so "TCP_MISS/200"
            // gives "TCP_MISS" and 200.
            current.CacheResultCode = fields[3].Substring(0, fields[3].IndexOf('/'));
            string responseCode = fields[3].Substring(fields[3].IndexOf('/') + 1);
            if (!long.TryParse(responseCode, out tempLong))
            {
                return (Issues.AddIssue("HTTP Response Code", responseCode, line));
            }
            current.HttpResponseCode = tempLong;
            if (!long.TryParse(fields[4], out tempLong))
                return (Issues.AddIssue("Size", fields[4], line));
            tempLong = IronPortSupport.ValidateSize(tempLong);
            current.Size = tempLong;
            // Field 5 is the request method and field 7 the user; field 6 is read as the site
            // further down.
            current.HttpRequest = fields[5];
            current.User = fields[7];

            // A line without a URL (status NONE/0 or an ERR: code in field 10) goes to NoURLParse
            // only when field 8 starts with CMF; otherwise it continues along the normal Squid
            // path.
            if (fields[3].Contains("NONE/0") || fields[10].Contains("ERR:"))
            {
                if (fields[8].StartsWith("CMF", StringComparison.Ordinal))
                {
                    return NoURLParse(fields, line);
                }
            }
            current.Site = WebAddress.Parse(fields[6]);
            // Field 8 holds timeout code and hierarchy separated by "/", so "DIRECT/example.com"
            // gives "DIRECT" and "example.com". With no "/", IndexOf returns -1 and both members
            // receive the whole field.
            current.TimeoutCode = fields[8].IndexOf('/') > -1 ? fields[8].Substring(0, fields[8].IndexOf('/')) : fields[8];
            current.DomainHeirarchy = fields[8].Substring(fields[8].IndexOf('/') + 1);
            current.MimeType = fields[9];
            IPAddress testip = IPHelper.Blank;
            // When the site host is a bare IP address and the hierarchy is a host name (not "-",
            // empty or another IP), that name replaces the IP as the site host.
            if (IPAddress.TryParse(current.Site.Host, out testip) && current.DomainHeirarchy != "-" && !string.IsNullOrEmpty(current.DomainHeirarchy) && !IPAddress.TryParse(current.DomainHeirarchy, out testip))
            {
                current.Site.Host = current.DomainHeirarchy;
            }

            // The details layout is chosen only when field 14 contains ",-,", the pattern of the
            // comma-separated category block, and the line also has a CMF: code or at least 16
            // fields.
            if (line.Contains("CMF:") || fields.Length >= 16)
            {
                if (fields.Length > 14 && fields[14].Contains(",-,"))
                {
                    // With CMF in the line, 20 or more fields and no CMF in field 10, fields are
                    // removed at index 10 until a CMF field reaches that position. The bound is
                    // rechecked against the shrinking array while i grows, so the loop can also
                    // stop when the two meet, leaving field 10 without CMF.
                    if (line.Contains("CMF") && fields.Length >= 20 && !fields[10].Contains("CMF"))
                    {
                        for (int i = 10; i < fields.Length - 1; i++)
                        {
                            fields = LoaderSupport.RemoveAField(fields, 10);
                            if (fields[10].Contains("CMF"))
                            {
                                break;
                            }
                        }
                    }
                    return (SquidDetailsParse(fields, line));
                }
            }
            // Every other Squid line, including one whose field 14 lacks ",-,", is handled by
            // SquidParse.
            return (SquidParse(fields, line));
        }

        /// <summary>
        /// Fills the record from an Apache-style line: 0 client IP, 1 user, 3 time stamp and zone,
        /// 4 request, 5 status, 6 size, 7 cache and timeout, 8 duration, 9 ACL tag, 10 category
        /// block, 11 extra message. An unparsable status, size, duration, score, TRR, spy ID or
        /// trace ID is reported as an issue, but an unparsable DVS code becomes 0.
        /// </summary>
        private bool ApacheParse(string[] fields, IPAddress tempIP, string line)
        {
            current.ClientIP = tempIP;
            current.User = fields[1];
            // Field 3 is split on spaces into stamp and zone offset. The stamp's first ":" is
            // turned into a space, so "dd/MMM/yyyy:HH:mm:ss" becomes "dd/MMM/yyyy HH:mm:ss" before
            // parsing.
            string[] field = LoaderSupport.ExtractStrings(fields[3], " ");
            DateTime tempDate;
            LoaderSupport.TryDateTime(field[0].Substring(0, field[0].IndexOf(':')) + " " +
                                      field[0].Substring(field[0].IndexOf(':') + 1), out tempDate);
            current.DateTime = tempDate;
            current.TimeZoneOffset = field[1];
            // Field 4 is split into method, URL and, when a third part exists, the HTTP version;
            // otherwise the version stays empty.
            field = LoaderSupport.ExtractStrings(fields[4], " ");
            current.HttpRequest = field[0];
            current.Site = WebAddress.Parse(field[1]);
            current.HttpVersion = "";
            if (field.Length == 3)
            {
                current.HttpVersion = field[2];
            }

            int tempInt;
            if (!int.TryParse(fields[5], out tempInt))
            {
                return (Issues.AddIssue("StatusCode", fields[5], line));
            }
            current.HttpResponseCode = tempInt;
            long tempLong;
            if (!long.TryParse(fields[6], out tempLong))
            {
                return (Issues.AddIssue("Size", fields[6], line));
            }
            tempLong = IronPortSupport.ValidateSize(tempLong);
            current.Size = tempLong;
            // Field 7 is split at its first ":" into cache result and timeout code.
            current.CacheResultCode = fields[7].Substring(0, fields[7].IndexOf(':'));
            current.TimeoutCode = fields[7].Substring(fields[7].IndexOf(':') + 1);
            // The duration may carry a unit suffix; everything from the first "m" is cut, so
            // "250ms" reads as 250 milliseconds.
            string sintdelete = fields[8];
            if (sintdelete.Contains("m"))
                sintdelete = sintdelete.Substring(0, fields[8].IndexOf('m'));
            if (!long.TryParse(sintdelete, out tempLong))
            {
                return (Issues.AddIssue("Duration", sintdelete, line));
            }
            current.Duration = TimeSpan.FromMilliseconds(tempLong);
            // The ACL tag keeps the text before the first "-" and then drops the last "_" segment:
            // "BLOCK_ADMIN_12-Policy-x" becomes "BLOCK_ADMIN_12" and then "BLOCK_ADMIN". Every
            // branch that reads the tag trims it this way.
            string sdelete = fields[9];
            if (sdelete.Contains("-"))
                sdelete = sdelete.Substring(0, sdelete.IndexOf('-'));
            if (sdelete.Contains("_"))
                sdelete = sdelete.Substring(0, sdelete.LastIndexOf('_'));
            current.ACLDecisionTag = sdelete;
            // Field 10 is the category block. Angle brackets are trimmed and the rest split on
            // commas into category code, web reputation score, DVS code, spy name, TRR, spy ID and
            // trace ID.
            field = LoaderSupport.ExtractStrings(fields[10].Trim(new[] { '<', '>' }), ",");
            current.CategoryAbb = field[0];
            current.Category = Abbreviations.GetCategory(current.CategoryAbb);
            sintdelete = field[1];
            float tempFloat;
            // The markers "-", "ns", "dns" and "err" mean no numeric score and are stored as 0;
            // any other non-number is reported.
            if (sintdelete == "-" || sintdelete == "ns" || sintdelete == "dns" || sintdelete == "err")
            {
                tempFloat = 0;
            }
            else if (!float.TryParse(field[1], out tempFloat))
            {
                return (Issues.AddIssue("WebRepScore", field[1], line));
            }
            current.WebRepScore = tempFloat;
            // A DVS code that is "-" or not an integer becomes 0, which GetDVS maps to SV_UNKNOWN,
            // instead of raising an issue.
            if (field[2] == "-")
            {
                tempInt = 0;
            }
            else
            {
                if (!int.TryParse(field[2], out tempInt))
                {
                    tempInt = 0;
                }
            }
            current.DvsScanCode = tempInt;
            current.DvsScanVerdict = Abbreviations.GetDVS(current.DvsScanCode);
            current.Spyname = field[3].Trim(new[] { '"' });
            // TRR, spy ID and trace ID each treat "-" as 0 but report any other value that is not
            // a long.
            if (field[4] == "-")
            {
                tempLong = 0;
            }
            else
            {
                if (!long.TryParse(field[4], out tempLong))
                {
                    return (Issues.AddIssue("TRR", field[4], line));
                }
            }
            current.TRR = tempLong;
            if (field[5] == "-")
            {
                tempLong = 0;
            }
            else
            {
                if (!long.TryParse(field[5], out tempLong))
                {
                    return (Issues.AddIssue("Spy ID", field[5], line));
                }
            }
            current.SpyID = tempLong;
            if (field[6] == "-")
            {
                tempLong = 0;
            }
            else
            {
                if (!long.TryParse(field[6], out tempLong))
                {
                    return (Issues.AddIssue("Trace ID", field[6], line));
                }
            }
            current.TraceID = tempLong;
            // Field 11 is the extra message, trimmed of surrounding white space.
            current.ExtraMessage = fields[11].Trim();

            // Members that only the Squid layouts fill are cleared so they do not keep values from
            // an earlier line.
            current.DomainHeirarchy = "";
            current.MimeType = "";
            current.ERRCode = "";
            current.CMFCode = "";
            current.DCFCode = "";
            current.TimeOffset = TimeSpan.Zero;
            current.BytesReceived = 0;
            current.BytesSent = 0;

            return (true);
        }

        /// <summary>
        /// Fills the record from a policy-change line: 0 user, 1 category, 2 client IP, 3 site, 4
        /// response code, 5 ACL tag, plus the time already parsed from field 6. The category is
        /// stored as given, not mapped through Abbreviations.
        /// </summary>
        private bool PolicyChangeParse(string[] fields, DateTime tempDate, string line)
        {
            current.Duration = TimeSpan.Zero;
            current.Size = 0;
            current.HttpRequest = "";
            current.HttpVersion = "";
            current.CacheResultCode = "";
            current.TimeoutCode = "";
            current.DomainHeirarchy = "";
            current.MimeType = "";
            current.CMFCode = "";
            current.DCFCode = "";
            current.ERRCode = "";
            current.ExtraMessage = "";
            current.TimeOffset = TimeSpan.Zero;
            current.TimeZoneOffset = "";
            current.BytesReceived = 0;
            current.BytesSent = 0;
            current.CategoryAbb = "";
            current.WebRepScore = 0;
            current.DvsScanCode = 0;
            current.DvsScanVerdict = "";
            current.Spyname = "";
            current.TRR = 0;
            current.SpyID = 0;
            current.TraceID = 0;
            current.User = fields[0];
            current.Category = fields[1];
            IPAddress tempIP;
            if (!IPAddress.TryParse(fields[2], out tempIP))
            {
                return (Issues.AddIssue("Client IP", fields[2], line));
            }
            current.ClientIP = tempIP;
            current.Site = WebAddress.Parse(fields[3]);
            current.HttpResponseCode = int.Parse(fields[4]);
            string sdelete = fields[5];
            if (sdelete.Contains("-"))
                sdelete = sdelete.Substring(0, sdelete.IndexOf('-'));
            if (sdelete.Contains("_"))
                sdelete = sdelete.Substring(0, sdelete.LastIndexOf('_'));
            current.ACLDecisionTag = sdelete;
            current.DateTime = tempDate;
            return true;
        }

        /// <summary>
        /// Handles the plain Squid layout after Parse has filled the fields before the ACL tag. It
        /// realigns the array so the ACL tag sits at 10 and the category block at 11, and reads
        /// both. Fields 12 up to the last but one become the extra message. It then scans from
        /// field 13 for byte counts and a group list, and clears the detail codes and other members
        /// this layout lacks.
        /// </summary>
        private bool SquidParse(string[] fields, string line)
        {
            string[] fields2, catFields;
            string origCatFields;
            const char dblqte = '"';

            char[] trimend = new[] { ',' };
            // When fields 10 and 11 match once trailing commas are ignored, each entry at index 9
            // ending in "," is removed in turn, pulling later fields down, until field 9 no longer
            // ends with a comma.
            if (fields.Length > 11 && fields[11].Trim(trimend) == fields[10].Trim(trimend))
            {
                var lfs = new System.Collections.Generic.List<string>(fields);
                while (lfs[9].EndsWith(",", StringComparison.Ordinal))
                {
                    lfs.RemoveAt(9);
                }
                fields = lfs.ToArray();
                lfs = null;
            }
            // Since && binds tighter than ||, FixFields runs when field 10 has a comma or, with
            // more than 12 fields, field 12 has one; a comma in field 13 then triggers a second
            // pass on the already adjusted array.
            if (fields.Length > 10 && fields[10].Contains(",") || fields.Length > 12 &&
                fields[12].Contains(","))
            {
                fields = FixFields(fields);
            }
            if (fields.Length > 13 && fields[13].Contains(","))
            {
                fields = FixFields(fields);
            }
            // Cleared first so a line with no field 10 ends with an empty tag.
            current.ACLDecisionTag = "";
            if (fields.Length > 10)
            {
                string sdelete = fields[10];
                if (sdelete.Contains("-"))
                    sdelete = sdelete.Substring(0, sdelete.IndexOf('-'));
                if (sdelete.Contains("_"))
                    sdelete = sdelete.Substring(0, sdelete.LastIndexOf('_'));
                current.ACLDecisionTag = sdelete;
            }
            // Field 11 should be the category block. If it splits into fewer than two comma parts,
            // field 7 is dropped, shifting later fields down one place, and the tag and block are
            // read again, at most twice.
            if (fields.Length > 11)
            {
                fields2 = LoaderSupport.ExtractStrings(fields[11].Trim(new[] { '<', '>' }), ",");
                if (fields2.Length < 2)
                {
                    fields = LoaderSupport.RemoveAField(fields, 7);
                    current.ACLDecisionTag = "";
                    if (fields.Length > 10)
                    {
                        string sdelete = fields[10];
                        if (sdelete.Contains("-"))
                            sdelete = sdelete.Substring(0, sdelete.IndexOf('-'));
                        if (sdelete.Contains("_"))
                            sdelete = sdelete.Substring(0, sdelete.LastIndexOf('_'));
                        current.ACLDecisionTag = sdelete;
                    }
                    fields2 = LoaderSupport.ExtractStrings(fields[11].Trim(new[] { '<', '>' }), ",");
                    if (fields2.Length < 2)
                    {
                        fields = LoaderSupport.RemoveAField(fields, 7);
                        current.ACLDecisionTag = "";
                        if (fields.Length > 10)
                        {
                            string sdelete = fields[10];
                            if (sdelete.Contains("-"))
                                sdelete = sdelete.Substring(0, sdelete.IndexOf('-'));
                            if (sdelete.Contains("_"))
                                sdelete = sdelete.Substring(0, sdelete.LastIndexOf('_'));
                            current.ACLDecisionTag = sdelete;
                        }
                        fields2 = LoaderSupport.ExtractStrings(fields[11].Trim(new[] { '<', '>' }), ",");
                    }
                }
            }
            else
            {
                // Without field 11 the block is a lone "-", which catSection reports as a suspect
                // user agent because it has fewer than seven parts.
                fields2 = new[] {"-"};
            }
            // The parts are joined with spaces only to give catSection readable issue text; a
            // block "a,b,c" gives "a b c".
            origCatFields = "";
            foreach (string t in fields2)
            {
                origCatFields += " " + t;
            }
            origCatFields = origCatFields.Trim();
            catFields = fields2;

            // When catSection reports failure, parsing stops with false, leaving the members set
            // so far in place.
            if (!catSection(catFields, origCatFields, line))
            {
                return false;
            }
            // The extra message joins fields 12 up to but not including the last field; with 13 or
            // fewer fields it is empty.
            var err = new StringBuilder();
            for (int x = 12; x < fields.Length - 1; x++)
            {
                err.Append(fields[x]).Append(" ");
            }
            current.ExtraMessage = err.ToString().Trim();
            current.CMFCode = "";
            current.DCFCode = "";
            current.ERRCode = "";
            current.TimeOffset = TimeSpan.Zero;
            current.TimeZoneOffset = "";
            current.HttpVersion = "";
            current.Group = new[] { "" };
            current.BytesReceived = 0;
            current.BytesSent = 0;
            long tempLong = 0;
            if (fields.Length >= 14)
            {
                // Looks for two numeric fields in a row, taken as bytes received then sent. A
                // field with a backslash and no "://" is taken as a comma-separated group list. An
                // empty field is never taken as a number.
                for (int i = 13; i < fields.Length; i++)
                {
                    // The Length test keeps fields[i + 1] inside the array. After a pair is
                    // stored, ++i skips the sent field, and a later pair overwrites an earlier
                    // one.
                    if (fields.Length >= i + 2 && char.IsDigit(fields[i].FirstOrDefault()) && char.IsDigit(fields[i + 1].FirstOrDefault()))
                    {
                        if (!long.TryParse(fields[i], out tempLong))
                            tempLong = 0;
                        current.BytesReceived = tempLong;
                        if (!long.TryParse(fields[++i], out tempLong))
                            tempLong = 0;
                        current.BytesSent = tempLong;
                    }
                    else if (fields[i].Contains("\\") && !fields[i].Contains("://"))
                    {
                        // Surrounding double quotes are trimmed before the comma split, so
                        // "\"A\\x,B\\y\"" yields two group names; a later matching field replaces
                        // the list.
                        current.Group = fields[i].Trim(dblqte).Split(',');
                    }
                }
            }
            return (true);
        }

        /// <summary>
        /// Realigns a Squid field array whose category block has been pushed off position 11 by
        /// missing or extra tokens. The steps run in order: a "-" URL in field 6, a NONE marker in
        /// field 3 or 7, a policy word in field 9, then a block split across fields 11 and 12. Each
        /// step inserts a "-" placeholder or joins neighbouring fields. A last step folds extra
        /// words between field 7 and a NONE field into field 7.
        /// </summary>
        private string[] FixFields(string[] fields)
        {
            // A "-" in field 6 inserts a placeholder at 5, so the "-" moves to field 7.
            if (fields[6] == "-")
                fields = LoaderSupport.InsertAField(fields, 5, "-");

            // A NONE cache result or a NONE in field 7 gets a "-" inserted at 7, moving the old
            // field 7 to 8.
            if (fields[3].StartsWith("NONE", StringComparison.Ordinal) || fields[7].StartsWith("NONE", StringComparison.Ordinal))
            {
                fields = LoaderSupport.InsertAField(fields, 7, "-");
            }
            // Field 9 starting with a policy verdict word means the ACL tag sits one place early;
            // the inserted "-" moves it to field 10, where SquidParse reads it.
            if (fields[9].StartsWith("DEFAULT", StringComparison.Ordinal) ||
                fields[9].StartsWith("OTHER", StringComparison.Ordinal) ||
                fields[9].StartsWith("ALLOW", StringComparison.Ordinal) ||
                fields[9].StartsWith("MONITOR", StringComparison.Ordinal) ||
                fields[9].StartsWith("BLOCK", StringComparison.Ordinal))
            {
                fields = LoaderSupport.InsertAField(fields, 9, "-");
            }

            // A category block split by a space, with "<" in field 11 and ">" in field 12, is
            // joined back into field 11.
            if (fields[11].Contains("<") && fields[12].Contains(">"))
            {
                fields[11] += " " + fields[12];
                fields = LoaderSupport.RemoveAField(fields, 12);
            }

            if (fields.Length > 12 && fields[12].Contains(",") || fields.Length > 13 && fields[13].Contains(","))
            {
                //problem is caused by extra keywords in fields before <web_category,........>
                var st = 0;
                // st becomes the first field index from 7 on whose text starts with NONE; it stays
                // 0 when there is none, and then no case below applies.
                for (int j = 7; j < fields.Length; j++)
                {
                    if (fields[j].StartsWith("NONE", StringComparison.Ordinal))
                    {
                        st = j;
                        break;
                    }
                }
                var sb = new StringBuilder();
                switch (st)
                {
                    // NONE at 9: fields 7 and 8 are joined into 7 and the rest move down one
                    // place. The array length is kept, so the last entry becomes an empty string
                    // instead of being removed.
                    case 9:
                        fields[7] = sb.Append(fields[7]).Append(" ").Append(fields[8]).ToString();
                        for (int k = 8; k < fields.Length - 1; k++)
                        {
                            fields[k] = fields[k + 1];
                        }

                        fields[fields.Length - 1] = "";
                        break;
                    // NONE at 10: fields 7, 8 and 9 are joined into 7 and the rest move down two
                    // places, leaving the last two entries empty. NONE at any other index changes
                    // nothing.
                    case 10:
                        fields[7] = sb.Append(fields[7]).Append(" ").Append(fields[8]).Append(" ").Append(fields[9]).ToString();
                        for (int k = 8; k < fields.Length - 2; k++)
                        {
                            fields[k] = fields[k + 2];
                        }

                        fields[fields.Length - 1] = "";
                        fields[fields.Length - 2] = "";
                        break;
                }
            }
            return fields;
        }

        /// <summary>
        /// Reads a split category block into the record: 0 category code mapped by GetCategory, 1
        /// web reputation score, 2 DVS code and its verdict, 3 spy name, 4 TRR, 5 spy ID, 6 trace
        /// ID. Fewer than seven parts, or any exception while reading, is reported as a suspect
        /// user agent, and the issue call's result is returned.
        /// </summary>
        private bool catSection(string[] fields2, string origfield, string line)
        {
            if (fields2.Length < 7)
            {
                return (Issues.AddIssue("Suspect user agent", origfield, origLogLine));
            }
            try
            {
                current.CategoryAbb = fields2[0];
                current.Category = Abbreviations.GetCategory(current.CategoryAbb);
                float tempFloat;
                string webRepScore = fields2[1];
                if (webRepScore == "-" || webRepScore == "ns" || webRepScore == "dns" || webRepScore == "err")
                {
                    tempFloat = 0;
                }
                else if (!float.TryParse(fields2[1], out tempFloat))
                {
                    return (Issues.AddIssue("WebRepScore", fields2[1], line));
                }
                current.WebRepScore = tempFloat;
                int tempInt = 0;
                if (fields2[2] == "-")
                {
                    tempInt = 0;
                }
                else
                {
                    if (!int.TryParse(fields2[2], out tempInt))
                    {
                        tempInt = 0;
                    }
                }
                current.DvsScanCode = tempInt;
                current.DvsScanVerdict = Abbreviations.GetDVS(current.DvsScanCode);
                // Double quotes around the spy name are removed, so "\"-\"" becomes "-".
                current.Spyname = fields2[3].Trim(new[] { '"' });
                long tempLong = 0;
                // After the seven-part check above, these length tests always hold; only the "-"
                // test decides between 0 and parsing.
                if (fields2.Length >= 4 && fields2[4] != "-")
                {
                    if (!long.TryParse(fields2[4], out tempLong))
                    {
                        return (Issues.AddIssue("TRR", fields2[4], line));
                    }
                }
                current.TRR = tempLong;
                tempLong = 0;
                if (fields2.Length >= 5 && fields2[5] != "-")
                {
                    if (!long.TryParse(fields2[5], out tempLong))
                    {
                        return (Issues.AddIssue("Spy ID", fields2[5], line));
                    }
                }
                current.SpyID = tempLong;
                tempLong = 0;
                if (fields2.Length >= 6 && fields2[6] != "-")
                {
                    if (!long.TryParse(fields2[6], out tempLong))
                    {
                        return (Issues.AddIssue("Trace ID", fields2[6], line));
                    }
                }
                current.TraceID = tempLong;
            }
            catch
            {
                return (Issues.AddIssue("Suspect user agent", origfield, line));
            }
            return (true);
        }

        /// <summary>
        /// Handles a line with no URL. Parse calls it only when field 8 starts with CMF, so offs is
        /// 3 there and fields 8, 9 and 10 give the CMF, DCF and ERR codes. The site and URL-related
        /// members are cleared. The ACL tag comes from field 8 + offs and the category block from
        /// field 9 + offs, or from field 11 + offs when that field has no comma.
        /// </summary>
        private bool NoURLParse(string[] fields, string line)
        {
            int offs = 0;
            if (fields[8].StartsWith("CMF", StringComparison.Ordinal))
            {
                // "CMF:abc" becomes "abc", and a field without the prefix is kept whole; DCF and
                // ERR follow the same rule.
                current.CMFCode = fields[8].StartsWith("CMF:", StringComparison.Ordinal) ? fields[8].Substring(4) : fields[8];
                current.DCFCode = fields[9].StartsWith("DCF:", StringComparison.Ordinal) ? fields[9].Substring(4) : fields[9];
                current.ERRCode = fields[10].StartsWith("ERR:", StringComparison.Ordinal) ? fields[10].Substring(4) : fields[10];
                offs = 3;
            }
            current.Site = WebAddress.None;
            current.MimeType = "";
            current.TimeoutCode = "";
            current.DomainHeirarchy = "";
            current.ExtraMessage = "";
            current.TimeOffset = TimeSpan.Zero;
            current.TimeZoneOffset = "";
            current.HttpVersion = "";
            string sintdelete = fields[8 + offs];
            if (sintdelete.Contains("-"))
                sintdelete = sintdelete.Substring(0, sintdelete.IndexOf('-'));
            if (sintdelete.Contains("_"))
                sintdelete = sintdelete.Substring(0, sintdelete.LastIndexOf('_'));
            current.ACLDecisionTag = sintdelete;
            // With offs 3 the block is taken from field 12 when it contains a comma, otherwise
            // from field 14.
            string origCatFields = fields[9 + offs];
            if (!origCatFields.Contains(","))
                origCatFields = fields[11 + offs];
            if (!catSection(LoaderSupport.ExtractStrings(origCatFields.Trim(new[] { '<', '>' }), ","), origCatFields, line))
            {
                return false;
            }
            // Group and byte counts are reset and rescanned only when CMF codes were read. The
            // scan starts at field 13 whatever offs is and uses the same pairing rule as
            // SquidParse.
            if (offs != 0)
            {
                current.Group = new[] { "" };
                current.BytesReceived = 0;
                current.BytesSent = 0;
                long tempLong = 0;
                if (fields.Length >= 14)
                {
                    for (int i = 13; i < fields.Length; i++)
                    {
                        if (fields.Length >= i + 2 && char.IsDigit(fields[i].FirstOrDefault()) && char.IsDigit(fields[i + 1].FirstOrDefault()))
                        {
                            if (!long.TryParse(fields[i], out tempLong))
                                tempLong = 0;
                            current.BytesReceived = tempLong;
                            if (!long.TryParse(fields[++i], out tempLong))
                                tempLong = 0;
                            current.BytesSent = tempLong;
                        }
                        else if (fields[i].Contains("\\") && !fields[i].Contains("://"))
                        {
                            current.Group = fields[i].Trim('"').Split(',');
                        }
                    }
                }
            }

            return (true);
        }

        /// <summary>
        /// Reads the details layout by position: 10 CMF, 11 DCF and 12 ERR codes with prefixes
        /// stripped, 13 ACL tag, 14 category block, 15 extra message. Each member is cleared first
        /// and read only when its field exists, so a short array keeps the cleared value.
        /// </summary>
        private bool SquidDetailsParse(string[] fields, string line)
        {
            current.CMFCode = "";
            current.DCFCode = "";
            current.ERRCode = "";
            current.ACLDecisionTag = "";
            current.ExtraMessage = "";
            current.TimeOffset = TimeSpan.Zero;
            current.TimeZoneOffset = "";
            current.HttpVersion = "";
            current.Group = new[] {""};
            current.BytesReceived = 0;
            current.BytesSent = 0;

            if (fields.Length > 10)
            {
                current.CMFCode = fields[10].StartsWith("CMF:", StringComparison.Ordinal) ? fields[10].Substring(4) : fields[10];
            }
            if (fields.Length > 11)
            {
                current.DCFCode = fields[11].StartsWith("DCF:", StringComparison.Ordinal) ? fields[11].Substring(4) : fields[11];
            }
            if (fields.Length > 12)
            {
                current.ERRCode = fields[12].StartsWith("ERR:", StringComparison.Ordinal) ? fields[12].Substring(4) : fields[12];
            }
            if (fields.Length > 13)
            {
                string sdelete = fields[13];
                if (sdelete.Contains("-"))
                    sdelete = sdelete.Substring(0, sdelete.IndexOf('-'));
                if (sdelete.Contains("_"))
                    sdelete = sdelete.Substring(0, sdelete.LastIndexOf('_'));
                current.ACLDecisionTag = sdelete;
            }
            // The block is parsed only when field 14 exists; a catSection failure stops parsing
            // with false.
            if (fields.Length > 14 && !catSection(LoaderSupport.ExtractStrings(fields[14].Trim(new[] { '<', '>' }), ","), fields[14],
                                      line))
            {
                return false;
            }
            if (fields.Length > 15)
            {
                current.ExtraMessage = fields[15].Trim();
            }
            long tempLong = 0;
            // With 17 or more fields only the last three are scanned. For 18 fields i runs from 15
            // to 17: a digit pair at 15 and 16 gives received and sent, and at 17 no pair can
            // start because there is no next field, so only the group test applies.
            if (fields.Length >= 17)
            {
                for (int i = fields.Length - 3; i < fields.Length; i++)
                {
                    if (fields.Length >= i + 2 && char.IsDigit(fields[i].FirstOrDefault()) && char.IsDigit(fields[i + 1].FirstOrDefault()))
                    {
                        if (!long.TryParse(fields[i], out tempLong))
                            tempLong = 0;
                        current.BytesReceived = tempLong;
                        if (!long.TryParse(fields[++i], out tempLong))
                            tempLong = 0;
                        current.BytesSent = tempLong;
                    }
                    else if (fields[i].Contains("\\") && !fields[i].Contains("://"))
                    {
                        current.Group = fields[i].Trim('"').Split(',');
                    }
                }
            }
            return (true);
        }

    }

    /// <summary>
    /// Used in basic text formats (may also be suitable for other purposes)
    /// </summary>
    public static class Abbreviations
    {
        /// <summary>
        /// Maps a category code to its display name. Codes from several schemes (capitalised
        /// four-letter words, short lower-case codes and the same codes with an "IW_" prefix) can
        /// share one name, and "-" is "Unclassified". Matching is case-sensitive, and an unknown
        /// code, or null, is returned unchanged.
        /// </summary>
        public static string GetCategory(string catAbbreviation)
        {
            switch (catAbbreviation)
            {
                #region cases
                case "Adul":
                case "adlt":
                case "IW_adlt":
                    return "Adult";
                case "Adve":
                case "adv":
                case "IW_adv":
                    return "Advertisements";
                case "alc":
                case "IW_alc":
                    return "Alcohol";
                case "Arts":
                case "art":
                case "IW_art":
                    return "Arts";
                case "astr":
                case "IW_astr":
                    return "Astrology";
                case "auct":
                case "IW_auct":
                    return "Auctions";
                case "Busi":
                case "busi":
                case "IW_busi":
                    return "Business and Industry";
                case "Chat":
                case "chat":
                case "im":
                case "IW_im":
                case "IW_chat":
                    return "Chat and Instant Messaging";
                case "plag":
                case "IW_plag":
                    return "Cheating and Plagiarism";
                case "cprn":
                case "IW_cprn":
                    return "Child Abuse Content";
                case "csec":
                case "IW_csec":
                    return "Computer Security";
                case "Comp":
                case "comp":
                case "IW_comp":
                    return "Computers and Internet";
                case "date":
                case "IW_date":
                    return "Dating";
                case "card":
                case "IW_card":
                    return "Digital Postcards";
                case "Food":
                case "food":
                case "IW_food":
                    return "Dining and Drinking";
                case "dyn":
                case "IW_dyn":
                    return "Dynamic and Residential";
                case "edu":
                case "IW_edu":
                case "Educ":
                    return "Education";
                case "Ente":
                case "ent":
                case "IW_ent":
                    return "Entertainment";
                case "viol":
                case "IW_viol":
                case "Viol":
                case "extr":
                case "IW_extr":
                case "Tast":
                case "obs":
                case "IW_obs":
                    return "Extreme";
                case "Fash":
                case "fash":
                case "IW_fash":
                    return "Fashion";
                case "fts":
                case "IW_fts":
                    return "File Transfer Services";
                case "filt":
                case "IW_filt":
                    return "Filter Avoidance";
                case "Fina":
                case "fnnc":
                case "IW_fnnc":
                    return "Finance";
                case "free":
                case "IW_free":
                    return "Freeware and Shareware";
                case "gamb":
                case "IW_gamb":
                case "Gamb":
                    return "Gambling";
                case "game":
                case "IW_game":
                case "Game":
                    return "Games";
                case "Gove":
                case "gov":
                case "IW_gov":
                    return "Government and Law";
                case "hack":
                case "IW_hack":
                case "Hack":
                    return "Hacking";
                case "hate":
                case "IW_hate":
                case "Into":
                    return "Hate Speech";
                case "hlth":
                case "heal":
                case "IW_heal":
                case "Heal":
                case "IW_hlth":
                    return "Health and Nutrition";
                case "lol":
                case "IW_lol":
                    return "Humor";
                case "ilac":
                case "IW_ilac":
                    return "Illegal Activities";
                case "ildl":
                case "IW_ildl":
                    return "Illegal Downloads";
                case "drug":
                case "IW_drug":
                case "Ille":
                    return "Illegal Drugs";
                case "infr":
                case "IW_infr":
                case "Infr":
                    return "Infrastructure and Content Delivery Networks ";
                case "voip":
                case "IW_voip":
                    return "Internet Telephony";
                case "Job":
                case "job":
                case "IW_job":
                    return "Job Search";
                case "ling":
                case "Inti":
                case "IW_ling":
                    return "Lingerie and Swimsuits";
                case "lotr":
                case "IW_lotr":
                    return "Lotteries";
                case "cell":
                case "Ring":
                case "IW_cell":
                    return "Mobile Phones";
                case "natr":
                case "IW_natr":
                    return "Nature";
                case "news":
                case "IW_news":
                case "News":
                    return "News";
                case "ngo":
                case "IW_ngo":
                    return "Non-Governmental Organizations";
                case "nsn":
                case "IW_nsn":
                    return "Non-sexual Nudity";
                case "comm":
                case "IW_comm":
                    return "Online Communities";
                case "osb":
                case "IW_osb":
                    return "Online Storage and Backup";
                case "trad":
                case "IW_trad":
                    return "Online Trading";
                case "pem":
                case "IW_pem":
                    return "Organizational Email";
                case "park":
                case "IW_park":
                    return "Parked Domains";
                case "Peer":
                case "p2p":
                case "IW_p2p":
                    return "Peer File Transfer";
                case "Pers":
                case "pers":
                case "IW_pers":
                    return "Personal Sites";
                case "img":
                case "Phot":
                case "IW_img":
                    return "Photo Searches and Images";
                case "Poli":
                case "pol":
                case "IW_pol":
                    return "Politics";
                case "porn":
                case "IW_porn":
                    return "Pornography";
                case "pnet":
                case "IW_pnet":
                    return "Professional Networking";
                case "rest":
                case "IW_rest":
                case "Real":
                    return "Real Estate";
                case "ref":
                case "IW_ref":
                case "Refe":
                    return "Reference";
                case "cult":
                case "IW_cult":
                case "Reli":
                case "rel":
                case "IW_rel":
                    return "Religion";
                case "saas":
                case "IW_saas":
                    return "SaaS and B2B";
                case "Kids":
                case "kids":
                case "IW_kids":
                    return "Safe for Kids";
                case "sci":
                case "IW_sci":
                    return "Science and Technology";
                case "Sear":
                case "srch":
                case "IW_srch":
                    return "Search Engines and Portals";
                case "Sex":
                case "sxed":
                case "IW_sxed":
                    return "Sex Education";
                case "shop":
                case "IW_shop":
                case "Shop":
                    return "Shopping";
                case "snet":
                case "IW_snet":
                    return "Social Networking";
                case "socs":
                case "IW_socs":
                    return "Social Science";
                case "scty":
                case "IW_scty":
                case "Soci":
                    return "Society & Culture";
                case "swup":
                case "IW_swup":
                    return "Software Updates";
                case "Spor":
                case "sprt":
                case "IW_sprt":
                    return "Sports and Recreation";
                case "aud":
                case "IW_aud":
                    return "Streaming Audio";
                case "vid":
                case "IW_vid":
                    return "Streaming Video";
                case "tob":
                case "IW_tob":
                    return "Tobacco";
                case "trns":
                case "Moto":
                case "IW_trns":
                    return "Transportation";
                case "trvl":
                case "IW_trvl":
                case "Trav":
                    return "Travel";
                case "-":
                    return "Unclassified";
                case "weap":
                case "IW_weap":
                case "Weap":
                    return "Weapon";
                case "Host":
                case "whst":
                case "IW_whst":
                    return "Web Hosting";
                case "tran":
                case "IW_tran":
                    return "Web Page Translation";
                case "mail":
                case "IW_mail":
                case "Web-":
                    return "Web-based E-mail";
                case "Hobb":
                    return "Hobbies & Recreation";
                case "tat":
                case "IW_tat":
                    return "Tattoos";
                case "Phil":
                    return "Philanthropic & Professional Orgs.";
                case "Prox":
                    return "Proxies & Translators";
                case "Susp":
                    return "Suspect/Threat URLs";
                case "mdia":
                case "IW_mdia":
                case "Stre":
                    return "Streaming Media";
                case "Crim":
                    return "Criminal Activity";
                case "Blog":
                    return "Blogs & Forums";
                case "Down":
                    return "Downloads";
                case "at":
                case "IW_at":
                case "Alco":
                    return "Alcohol & Tobacco";
                case "para":
                case "IW_para":
                    return "Paranormal and Occult";
                case "nc":
                    return "Uncategorized URLs";
                case "err":
                    return "URL Filtering Bypassed";
                case "imp":
                    return "Impossible";
                #endregion cases
                default:
                    return catAbbreviation;
            }
        }

        /// <summary>
        /// Maps a DVS scan code to its verdict name by switching on the code's decimal text. Codes
        /// 0 to 3 and 10 to 17 have names, and any other value, including 4 to 9 and negatives,
        /// gives "N/A".
        /// </summary>
        public static string GetDVS(int dvsScanCode)
        {
            switch (dvsScanCode.ToString())
            {
                case "0":
                    return "SV_UNKNOWN";
                case "1":
                    return "SV_SKIPPED";
                case "2":
                    return "SV_TIMEOUT";
                case "3":
                    return "SV_ERROR";
                case "10":
                    return "SV_GENERIC_SPYWARE";
                case "11":
                    return "SV_KEYLOGGER";
                case "12":
                    return "SV_BROWSER_HELPER";
                case "13":
                    return "SV_ADWARE";
                case "14":
                    return "SV_SYSTEM_MONITOR";
                case "15":
                    return "SV_MALICIOUS_COOKIE";
                case "16":
                    return "SV_TOJAN";
                case "17":
                    return "SV_LSP";
                default:
                    return "N/A";
            }
        }
     }
}
