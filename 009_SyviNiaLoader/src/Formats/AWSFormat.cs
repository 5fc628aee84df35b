/*
 * Reads tab-separated CloudFront access logs in either the web or the RTMP layout and turns each
 * data line into one schema record. Open creates one web record and one RTMP record, and every
 * converted line overwrites the fields of one of them; Current returns whichever was filled last.
 * Parse handles the '#' directive lines itself: the '#Fields:' line supplies the column names, and
 * its name count picks the layout for all following lines. Convert then reads the columns of a
 * data line by those names, so a '#Fields:' line has to come before any data line, or Parse
 * reports a fatal issue.
 */
using System;
using System.Linq;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("AWS (Amazon Web Services)", "CloudFront Access Logs", "-")]
    [FormatSchema(typeof(AWSCloudFrontAccessLogsWebSchema))]
    [FormatSchema(typeof(AWSCloudFrontAccessLogsRTMPSchema))]
    public class AWSFormat : W3Format
    {
        /// <summary>
        /// True when the last '#Fields:' line named more than 17 columns; Convert then fills the
        /// web record, otherwise the RTMP one. It stays false until a header sets it.
        /// </summary>
        bool Web;
        protected AWSCloudFrontAccessLogsWebSchema currentWeb;
        protected AWSCloudFrontAccessLogsRTMPSchema currentRTMP;
        /// <summary>
        /// Holds whichever of currentWeb or currentRTMP the last successful Convert filled; it is
        /// null until then and is cleared again by Close.
        /// </summary>
        protected object current;

        public AWSFormat()
        { }

        public override object Current
        {
            get
            {
                return current;
            }
        }

        public override bool Open()
        {
            currentWeb = new AWSCloudFrontAccessLogsWebSchema();
            currentRTMP = new AWSCloudFrontAccessLogsRTMPSchema();
            // Data columns are split on tabs, while the header names in Parse are split on spaces.
            Separator = "\t";
            IgnoreCase = true;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            currentWeb = null;
            currentRTMP = null;
            current = null;
        }

        /// <summary>
        /// Detection always succeeds, so this format accepts any input offered to it.
        /// </summary>
        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            // Blank and directive lines return false and leave current unchanged.
            if (line == "")
                return false;
            if (line.StartsWith("#", StringComparison.Ordinal))
            {
                // data fields?
                if (line.StartsWith("#Fields:", StringComparison.OrdinalIgnoreCase))
                {
                    // The prefix and its trailing space are removed, and the remaining names are
                    // split on single spaces.
                    line = line.Replace("#Fields: ", "");
                    SetW3CHeaderFields(LoaderSupport.ExtractStrings(line, " "));
                    // For example, a header with 24 names sets Web and one with 13 names clears
                    // it.
                    if (W3HeaderFields.Length > 17)
                    {
                        Web = true;
                    }
                    else
                    {
                        Web = false;
                    }
                }
                return false;
            }

            // header and line ready for parsing - let's go
            if (W3HeaderFields == null || W3HeaderFields.Length < 3)
                return Issues.AddFatal("The header line is missing from the log file.");
            return base.Parse(line);
        }

        protected override bool Convert(string line)
        {
            if (Web)
            {
                // date
                DateTime dateTime;
                // Date and Time are separate columns and are joined with a space before parsing;
                // on failure the issue is recorded against the raw log line and its result is
                // returned.
                if (!this.TryDateTime(this["Date"] + " " + this["Time"], out dateTime))
                    return Issues.AddIssue("Date/Time", this["date"] + " " + this["time"], OriginalLogLine);
                currentWeb.DateTime = dateTime;
                currentWeb.XEdgeLocation = this["x-edge-location"];
                currentWeb.HttpMethod = this["cs-method"];
                currentWeb.UserAgent = this["cs(User-Agent)"];
                currentWeb.Cookie = this["cs(Cookie)"];
                currentWeb.XEdgeResultType = this["x-edge-result-type"];
                currentWeb.XEdgeRequestId = this["x-edge-request-id"];
                currentWeb.XHostHeader = this["x-host-header"];
                currentWeb.Protocol = this["cs-protocol"];
                currentWeb.SSLProtocol = this["ssl-protocol"];
                currentWeb.SSLCipher = this["ssl-cipher"];
                currentWeb.XEdgeResponseResultType = this["x-edge-response-result-type"];
                currentWeb.HttpVersion = this["cs-protocol-version"];
                currentWeb.FileStatus = this["fle-status"];
                int i;
                // An unparseable count or status code becomes 0 instead of rejecting the line,
                // unlike the IP and byte columns below.
                if (!Int32.TryParse(this["fle-encrypted-fields"], out i)) i = 0;
                currentWeb.FileEncryptedFields = i;
                if (!Int32.TryParse(this["sc-status"], out i)) i = 0;
                currentWeb.StatusCode = i;

                System.Net.IPAddress ip;
                // A client address that is not a valid IP rejects the whole line.
                if (!System.Net.IPAddress.TryParse(this["c-ip"], out ip))
                {
                    return Issues.AddIssue("Source IP", this["c-ip"], line);
                }
                currentWeb.SourceIP = ip;

                long l;
                // sc-bytes goes to RecvBytes and cs-bytes to SentBytes. Both must be integers, and
                // Size is their sum, so 2000 and 350 give 2350.
                if (!Int64.TryParse(this["sc-bytes"], out l))
                {
                    return Issues.AddIssue("Received Bytes (sc-bytes)", this["sc-bytes"], line);
                }
                currentWeb.RecvBytes = l;

                if (!Int64.TryParse(this["cs-bytes"], out l))
                {
                    return Issues.AddIssue("Sent Bytes (cs-bytes)", this["cs-bytes"], line);
                }
                currentWeb.SentBytes = l;
                currentWeb.Size = currentWeb.SentBytes + currentWeb.RecvBytes;

                // Any value that is not an IP, such as '-', falls back to IPHelper.Blank instead
                // of failing the line.
                if (!System.Net.IPAddress.TryParse(this["x-forwarded-for"], out ip))
                {
                    ip = IPHelper.Blank;
                }
                currentWeb.XForwardedFor = ip;

                string timeTaken = this["time-taken"];
                TimeSpan ts = TimeSpan.Zero;
                // '-' means no timing and gives zero, as does a value that is not a number.
                if (timeTaken != "-")
                {
                    // The value is in seconds with a fractional part, so "0.002" is read as 2
                    // milliseconds and "1.5" as 1500 ms.
                    decimal seconds;
                    if (!Decimal.TryParse(timeTaken, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) seconds = 0;
                    ts = TimeSpan.FromMilliseconds((double)(seconds * 1000));
                }
                currentWeb.TimeTaken = ts;

                string query = this["cs-uri-query"];
                string protocol = this["cs-protocol"];
                string host = this["cs(Host)"];
                string uriStem = this["cs-uri-stem"];
                string loc = protocol + "://" + host + uriStem + "?" + query;
                currentWeb.Site = WebAddress.Parse(loc);
                WebAddress referrer = WebAddress.None;
                loc = this["cs(Referer)"];
                // '-' maps to WebAddress.None instead of being parsed as an address.
                if (loc != "-")
                {
                    referrer = WebAddress.Parse(loc);
                }
                currentWeb.Referrer = referrer;
                // User is set to an empty string on every line.
                currentWeb.User = "";
                current = currentWeb;
                return true;
            }
            else
            {
                DateTime dateTime;
                if (!TryDateTime(this["Date"] + " " + this["Time"], out dateTime))
                    return Issues.AddIssue("Date/Time", this["date"] + " " + this["time"], OriginalLogLine);
                currentRTMP.DateTime = dateTime;
                currentRTMP.XEdgeLocation = this["x-edge-location"];
                currentRTMP.Action = this["x-event"];
                currentRTMP.XCfStatus = this["x-cf-status"];
                currentRTMP.XCFClientId = this["x-cf-client-id"];

                System.Net.IPAddress ip;
                if (!System.Net.IPAddress.TryParse(this["c-ip"], out ip))
                {
                    return Issues.AddIssue("Source IP", this["c-ip"], line);
                }
                currentRTMP.SourceIP = ip;

                long l;
                if (!Int64.TryParse(this["sc-bytes"], out l))
                {
                    return Issues.AddIssue("Size (sc-bytes)", this["sc-bytes"], line);
                }
                // In the RTMP layout Size is sc-bytes alone, because no cs-bytes column is read.
                currentRTMP.Size = l;

                // No protocol or host column is read here, so Site is built only from the stem and
                // the query.
                currentRTMP.Site = WebAddress.Parse(this["cs-uri-stem"] + "?" + this["cs-uri-query"]);
                WebAddress referrer = WebAddress.None;
                string s = this["c-referrer"];
                if (s != "-")
                {
                    referrer = WebAddress.Parse(s);
                }
                currentRTMP.Referrer = referrer;
                // x-page-url follows the same '-' rule as the referrer.
                WebAddress pageURL = WebAddress.None;
                s = this["x-page-url"];
                if (s != "-")
                {
                    pageURL = WebAddress.Parse(s);
                }
                currentRTMP.XPageUrl = pageURL;

                currentRTMP.UserAgent = this["c-user-agent"];
                currentRTMP.StreamName = this["x-sname"];
                currentRTMP.StreamNameQuery = this["x-sname-query"];
                currentRTMP.FileExt = this["x-file-ext"];
                currentRTMP.Sid = this["x-sid"];
                currentRTMP.User = "";
                this.current = this.currentRTMP;
                return true;
            }
        }
    }
}
