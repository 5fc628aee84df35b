/*
 * Turns iBoss log lines into records of two kinds. Key=value lines holding IPS_LOG_ID become
 * iBossIPSSchema records. Key=value lines holding URL_LOG_ID, and tab-separated port log lines
 * with thirteen columns, become iBossSchema web records. Open builds one reusable object for each
 * kind and Close discards them; each successful Parse points current at the object it just filled
 * and returns true. Key=value lines are read in two stages: the timestamp comes from the
 * space-separated prefix before the ID key, and the remaining pairs go to the inherited Extract
 * and are read back through Field.
 */
namespace SyviNia.Loader.Formats
{
    using System;

#pragma warning disable CS0618
#pragma warning restore CS0618
    using System.Net;
    using SyviNia.Library;
    using SyviNia.Loader.Formats.Schemas;

    [Serializable()]
    [FormatInfo("iBoss", "iBoss", "")]
    [FormatSchema(typeof(iBossSchema)), FormatSchema(typeof(iBossIPSSchema))]
    public class iBossLogFormat : KeyValueFormat
    {
        public iBossLogFormat()
        {
        }

        /// <summary>
        /// Reused web record, filled both by URL key=value lines and by port log lines, so each
        /// path resets the fields that only the other one sets.
        /// </summary>
        private iBossSchema currentWeb;
        private iBossIPSSchema currentIPS;
        /// <summary>
        /// Points at currentWeb or currentIPS after a successful parse, and is null after Open
        /// until the first record is produced.
        /// </summary>
        private object current;
        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            currentWeb = new iBossSchema();
            currentIPS = new iBossIPSSchema();
            current = null;

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
            currentWeb = null;
            currentIPS = null;
        }

        /// <summary>
        /// Claims every stream, so this format accepts any input offered to it.
        /// </summary>
        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            //get rid of any bad lines
            if (line.Length < 1)
            {
                return false;
            }

            // Header lines beginning with "Date" are skipped.
            if (line.StartsWith("Date", StringComparison.Ordinal))
            {
                return false;
            }

            string tempField;
            DateTime tempDateTime;

            //handle all the weird ones first
            #region IPS Handling

            if (line.Contains("IPS_LOG_ID="))
            {
                //////////////////////////////////////////////////////////////
                // Date extraction
                //////////////////////////////////////////////////////////////
                string[] sa = LoaderSupport.ExtractStrings(line, "IPS_LOG_ID");
                // The part before the ID key is split on spaces and read from the end. The last
                // token is the log type and the second-to-last fills the year slot of the format.
                // Time, day and month sit fourth, fifth and sixth from the end, and the
                // third-to-last is not used. For example, the tokens give a string such as
                // "2006-Sep-18 14:20:58" for the format below.
                string[] sa2 = LoaderSupport.ExtractStrings(sa[0].Trim(), " ");
                currentIPS.LogType = sa2[sa2.Length - 1];
                string tzOffset = sa2[sa2.Length - 2];
                string time = sa2[sa2.Length - 4];
                string day = sa2[sa2.Length - 5];
                string month = sa2[sa2.Length - 6];

                tempField = String.Concat(tzOffset, "-", month, "-", day, " ", time);
                if (!TryDateTime(tempField, "yyyy-MMM-dd HH:mm:ss", out tempDateTime))
                {
                    return Issues.AddIssue("DateTime", tempField, line);
                }

                currentIPS.DateTime = tempDateTime;

                //////////////////////////////////////////////////////////////
                //The rest are key=value pairs
                //////////////////////////////////////////////////////////////
                tempField = "IPS_LOG_ID" + sa[1];

                //handle the quotes for SIG_NAME //hack for bad log format
                if (tempField.Contains("SIGNATURE_NAME="))
                {
                    // The signature name may contain spaces. A quote is opened after its key and,
                    // when SIGNATURE_CAT follows, closed before that key, so the whole name stays
                    // one quoted value.
                    tempField = tempField.Replace("SIGNATURE_NAME=", "SIGNATURE_NAME=\"");
                    if (tempField.Contains("SIGNATURE_CAT="))
                    {
                        tempField = tempField.Replace(" SIGNATURE_CAT=", "\" SIGNATURE_CAT=");
                    }
                }

                // The split consumed the ID key, so tempField puts it back in front of the
                // remainder and the ID is read back as an ordinary pair. Pairs are separated by
                // spaces, with '=' between key and value and '"' as the quote character.
                Extract(tempField, " ", "=", (char)0, '"', false, false);

                //get the rest of the fields
                long l;
                tempField = Field("IPS_LOG_ID");
                // The ID, and the group, signature and generator numbers below, become 0 when
                // missing or not numeric.
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentIPS.Id = l;
                currentIPS.Dir = Field("DIR");
                currentIPS.User = Field("USER");
                currentIPS.PcName = Field("MACHINE_NAME");
                currentIPS.Action = Field("ACTION");
                currentIPS.Protocol = Field("PROTOCOL");
                currentIPS.SignName = Field("SIGNATURE_NAME");
                // Categories arrive as one comma-separated value and are stored as an array.
                currentIPS.SignCat = LoaderSupport.ExtractStrings(Field("SIGNATURE_CAT"), ",");
                currentIPS.SwgHost = Field("SWG_HOSTNAME");

                //ports
                IPEndPoint ep;
                // Address and port come from separate pairs and are joined as "address:port"
                // before being parsed into one endpoint.
                LoaderSupport.TryParseIPEndPoint(Field("SRC_IPADDR") + ":" + Field("SRC_PORT"), out ep);
                currentIPS.SourceIPPort = ep;
                LoaderSupport.TryParseIPEndPoint(
                    Field("DEST_IPADDR") + ":" + Field("DEST_PORT"), out ep);
                currentIPS.DestinationIPPort = ep;

                tempField = Field("REPORT_GROUP");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentIPS.ReportGroup = l;
                tempField = Field("FILTER_GROUP");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentIPS.FilterGroup = l;
                tempField = Field("SIGNATURE_ID");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentIPS.SigID = l;
                tempField = Field("GENERATOR_ID");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentIPS.GenID = l;

                // Hands out the IPS record; the web record keeps its earlier values untouched.
                current = currentIPS;
                return true;
            }

            #endregion

            #region Web Handling
            if (line.Contains("URL_LOG_ID="))
            {
                //////////////////////////////////////////////////////////////
                // Date extraction
                //////////////////////////////////////////////////////////////
                string[] sa = LoaderSupport.ExtractStrings(line, "URL_LOG_ID");
                // Same positional date layout as in the IPS branch, with the last token taken as
                // the log type.
                string[] sa2 = LoaderSupport.ExtractStrings(sa[0].Trim(), " ");
                currentWeb.LogType = sa2[sa2.Length - 1];

                string tzOffset = sa2[sa2.Length - 2];
                string time = sa2[sa2.Length - 4];
                string day = sa2[sa2.Length - 5];
                string month = sa2[sa2.Length - 6];

                tempField = String.Concat(tzOffset, "-", month, "-", day, " ", time);
                if (!TryDateTime(tempField, "yyyy-MMM-dd HH:mm:ss", out tempDateTime))
                {
                    return Issues.AddIssue("DateTime", tempField, line);
                }

                currentWeb.DateTime = tempDateTime;

                //////////////////////////////////////////////////////////////
                //The rest are key=value pairs
                //////////////////////////////////////////////////////////////
                Extract("URL_LOG_ID" + sa[1], " ", "=", (char)0, '"', false, false);

                //get the rest of the fields
                long l;
                // The URL_LOG_ID key was restored before Extract in the same way as for IPS lines,
                // so it is read back here like any other pair. A missing or non-numeric ID gives
                // 0.
                tempField = Field("URL_LOG_ID");
                l = 0;

                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Id = l;

                tempField = Field("BYTES");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Size = l;

                tempField = Field("CONTENT_TYPE");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.ContentType = l;
                currentWeb.Action = Field("ACTION");
                currentWeb.Site = WebAddress.Parse(Field("URL"));
                currentWeb.Category = LoaderSupport.ExtractStrings(Field("CATEGORIES"), ",");

                //ip
                tempField = Field("IPADDR");
                IPAddress ip = IPHelper.Blank;
                // An absent address and an unparsable one both end as IPHelper.Blank; TryParse is
                // skipped for an empty value, so the blank default stands.
                if (!String.IsNullOrEmpty(tempField) && !IPAddress.TryParse(tempField, out ip))
                {
                    ip = IPHelper.Blank;
                }

                currentWeb.DestinationIP = ip;

                //ip
                tempField = Field("SRC_IPADDR");
                ip = IPHelper.Blank;
                if (!String.IsNullOrEmpty(tempField) && !IPAddress.TryParse(tempField, out ip))
                {
                    ip = IPHelper.Blank;
                }

                currentWeb.SourceIP = ip;
                currentWeb.Mac = Field("COMP_MAC");
                currentWeb.PcName = Field("COMP_NAME");
                currentWeb.Loc = Field("LOC");

                tempField = Field("CALLOUT");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Callout = l;

                tempField = Field("REPORT_GROUP");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.ReportGroup = l;

                tempField = Field("STATUS");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Status = l;

                tempField = Field("STEALTH");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Stealth = l;

                tempField = Field("QOS_EVENT");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.QosEvent = l;

                tempField = Field("AUDIT");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Audit = l;
                currentWeb.IBoss = Field("IBOSS");

                tempField = Field("MALWARE");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Malware = l;

                tempField = Field("CNC_FLAG");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.CncFlag = l;

                tempField = Field("AVSCANNED");
                if (!long.TryParse(tempField, out l))
                {
                    l = 0;
                }

                currentWeb.Avscanned = l;
                // Key=value URL lines carry no description, group name, user or names. They are cleared so
                // values from an earlier port log line do not leak into this record.
                currentWeb.Description = "";
                currentWeb.FilteringGroupName = "";
                currentWeb.User = "";
                currentWeb.FirstName = "";
                currentWeb.LastName = "";

                current = currentWeb;
                return true;
            }

            #endregion

            //if its not a key value pair (port log)
            if (line.Contains("_LOG_ID=") == false)
            {
                //if its not a key=value log then its the old fashioned port log
                string[] sa = LoaderSupport.ExtractStrings(line, "\t");
                // Lines with no "_LOG_ID=" key are read as a tab-separated port log and must have
                // exactly thirteen columns. In order these are: date, user, first and last name,
                // action, URL, description, categories, source IP, destination IP, filtering
                // group, MAC and PC name.
                if (sa.Length != 13)
                {
                    return Issues.AddUnsupportedLogLineIssue(line);
                }

                // The last four characters of the date column are dropped before the date is
                // parsed.
                tempField = sa[0].Substring(0, sa[0].Length - 4);
                if (!TryDateTime(tempField, out tempDateTime))
                {
                    return Issues.AddIssue("DateTime", tempField, line);
                }

                currentWeb.DateTime = tempDateTime;
                currentWeb.User = sa[1];
                currentWeb.FirstName = sa[2];
                currentWeb.LastName = sa[3];
                currentWeb.Action = sa[4];
                currentWeb.Site = WebAddress.Parse(sa[5]);
                currentWeb.Description = sa[6];
                // Leading and trailing ';' are trimmed before splitting on ';', so the category
                // array gets no empty first or last entry.
                currentWeb.Category = LoaderSupport.ExtractStrings(sa[7].Trim(new char[] { ';' }), ";");

                //ip
                IPAddress ip = IPHelper.Blank;
                // Unlike the key=value path, a bad address here rejects the whole line through
                // Issues instead of falling back to a blank.
                if (!IPAddress.TryParse(sa[8], out ip))
                {
                    return Issues.AddIssue("Source IP", sa[8], line);
                }

                currentWeb.SourceIP = ip;
                ip = IPHelper.Blank;
                if (!IPAddress.TryParse(sa[9], out ip))
                {
                    return Issues.AddIssue("Destination IP", sa[9], line);
                }

                currentWeb.DestinationIP = ip;
                currentWeb.FilteringGroupName = sa[10];
                currentWeb.Mac = sa[11];
                currentWeb.PcName = sa[12];
                // Fields that only key=value URL lines carry are zeroed or emptied, so values from
                // an earlier URL line do not leak into this record.
                currentWeb.Audit = 0;
                currentWeb.Avscanned = 0;
                currentWeb.Callout = 0;
                currentWeb.CncFlag = 0;
                currentWeb.ContentType = 0;
                currentWeb.IBoss = "";
                currentWeb.Id = 0;
                currentWeb.Loc = "";
                currentWeb.LogType = "";
                currentWeb.Malware = 0;
                currentWeb.QosEvent = 0;
                currentWeb.ReportGroup = 0;
                currentWeb.Size = 0;
                currentWeb.Status = 0;
                currentWeb.Stealth = 0;

                current = currentWeb;
                return true;
            }
            else
            {
                // A line with some other "_LOG_ID=" key is reported as unsupported.
                return Issues.AddUnsupportedLogLineIssue(line);
            }
        }

    }
}
