using System;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Class to represent the Pound Log format.
    /// </summary>
    [Serializable, FormatInfo("Pound", "Pound Log")]
    [FormatSchema(typeof(Schemas.PoundLogFormatSchema))]
    [FormatSchema(typeof(Schemas.PoundErrorSchema))]
    public class PoundLog : TextFormat
    {
        #region Current Information

        /// <summary>
        /// Gets the current schema of the Log File.
        /// </summary>
        /// <value>The current log schema.</value>
        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Current PoundLog Format
        /// </summary>
        public Schemas.PoundLogFormatSchema currentPound;

        /// <summary>
        /// Current PoundError Format
        /// </summary>
        public Schemas.PoundErrorSchema currentError;

        /// <summary>
        /// Current record.
        /// </summary>
        public object current;

        #endregion

        /// <summary>
        /// Opens the log file and indexes the fields.
        /// </summary>
        /// <returns><b>True</b> if successful; otherwise, <b>false</b>.</returns>
        public override bool Open()
        {
            // Clearing current means Current stays null until the first line parses.
            current = null;
            // Both schema objects are reused for every line, and current only points at whichever
            // one the last parse filled.
            currentPound = new Schemas.PoundLogFormatSchema();
            currentError = new Schemas.PoundErrorSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes the log file.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
            currentPound = null;
            currentError = null;
        }

        /// <summary>
        /// Detects the Pound Log format. 
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Only the first line is checked, so a file whose first line lacks " pound: " is
                // rejected; an empty file makes ReadLine return null and lands in the catch.
                using (var sr = new StreamReader(GetStream()))
                    return sr.ReadLine().Contains(" pound: ");
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Parses the log results to fit into this custom format.
        /// </summary>
        /// <param name="line">The log file's row to parse.</param>
        /// <returns><b>True</b> if passed; otherwise, <b>false</b>.</returns>
        protected override bool Parse(string line)
        {
            //Check for End of Log indicator
            if (!line.Contains(" pound: "))
                return false;

            //Since -Messages- and -Access Logs- are contained in same log file, let's weed-out the -Messages- into their own format..
            if (line.Contains("pound: (") || line.Contains(" pound: NULL ") || line.EndsWith("- exiting...", StringComparison.Ordinal))
            {
                // The error line is split on ": "; element zero holds the syslog prefix, whose
                // first three space-separated tokens are month, day and time.
                string[] PoundErrorValues = LoaderSupport.ExtractStrings(line, ": ");
                var LogID = PoundErrorValues[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // The log carries no year, so the current year is assumed; entries from a previous
                // year get the wrong date.
                string DateTime = string.Format("{0}-{1}-{2} {3}", System.DateTime.Now.Year, LogID[0], LogID[1].PadLeft(2, '0'), LogID[2]);

                if (!LoaderSupport.TryDateTime(DateTime, "yyyy-MMM-dd HH:mm:ss", out System.DateTime LogDateTime))
                    return Issues.AddIssue("Date/Time", DateTime, line);
                else
                    currentError.DateTime = LogDateTime;

                // Defaults are reset every line because currentError is reused, so fields a line
                // lacks do not keep the previous line's values.
                currentError.ID = "N/A";
                currentError.Reason = "N/A";
                currentError.RedirectionTime = TimeSpan.Zero;

                if (line.Contains(" pound: NULL ") || line.EndsWith("- exiting...", StringComparison.Ordinal))
                {
                    currentError.Message = PoundErrorValues[1];
                }
                else // Normal error message.
                {
                    // The first word of the message, with parentheses stripped, is the ID and the
                    // rest is the message; a message with no space makes IndexOf return -1 and
                    // Substring throw.
                    currentError.ID = PoundErrorValues[1].Substring(0, PoundErrorValues[1].IndexOf(' ')).Trim(new char[] { '(', ')' });
                    currentError.Message = PoundErrorValues[1].Substring(PoundErrorValues[1].IndexOf(' ')).Trim(new char[] { '(', ')' });
                    if (PoundErrorValues.Length >= 3)
                    {
                        if (PoundErrorValues[2].Contains(" secs)") || PoundErrorValues[2].Contains(" sec)"))
                        {
                            // A third part ending "(N secs)" or "(N sec)" is split into the reason
                            // before the last parenthesis and the number inside it; for "backend
                            // dead (3.5 secs)" this gives reason "backend dead" and 3.5 seconds.
                            currentError.Reason = PoundErrorValues[2].Substring(0, PoundErrorValues[2].LastIndexOf('(')).Trim();
                            var RedirectTime = PoundErrorValues[2].Substring(PoundErrorValues[2].LastIndexOf('(')).Trim(new char[] { '(', ')' });

                            RedirectTime = RedirectTime.Substring(0, RedirectTime.IndexOf(' '));

                            // An unparsable number becomes zero rather than an issue.
                            if (!double.TryParse(RedirectTime, out double RedirectionTime))
                                RedirectionTime = 0;

                            // FromSeconds throws for values beyond the TimeSpan range or NaN, and
                            // that case alone is logged as an issue.
                            try
                            {
                                currentError.RedirectionTime = TimeSpan.FromSeconds(RedirectionTime);
                            }
                            catch
                            {
                                return Issues.AddIssue("Redirection Time", PoundErrorValues[2], line);
                            }
                        }
                        else
                            currentError.Reason = PoundErrorValues[2];
                    }
                }

                current = currentError;
                return true;
            }
            else
                return ParsePoundLog(line);         //It is normal access log entry.. pass it to PoundLog Method
        }

        /// <summary>
        /// This method parses the Pound Log entries and returns a new PoundLogFormatSchema based on the input line.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool ParsePoundLog(string line)
        {
            //Extract through pound: statement
            line = line.Substring(line.IndexOf(" pound: ", StringComparison.Ordinal) + 8);

            //Remove unwanted/redundant trailing "sec" statements after the redirection time, since it is not delimited by quotes..
            if (line.EndsWith(" sec", StringComparison.Ordinal))
                line = line.Substring(0, line.Length - 4);

            // Fields are split on spaces; the quoted request, referrer and agent presumably stay
            // whole, since values[5] is later split into method, path and version.
            string[] values = LoaderSupport.ÜberExtract(line, " ");
            // The shortest accepted line has nine fields, index eight being the referrer, so the
            // length checks below only gate the fields after it.
            if (values.Length < 9)
                return Issues.AddFieldCountIssue(9, values.Length, OriginalLogLine);

            //Retrieve and verify string values which seem to be out-of-order
            if (!System.Net.IPAddress.TryParse(values[1], out System.Net.IPAddress SrcIP))
                SrcIP = IPHelper.Blank;
            currentPound.SourceIP = SrcIP;

            currentPound.ID = values[2];
            currentPound.User = values[3];

            if (!LoaderSupport.TryLongDateTime(values[4], out System.DateTime DateTime, ' '))
                return Issues.AddIssue("DateTime", values[4], OriginalLogLine);
            else
                currentPound.DateTime = DateTime;

            // Defaults cover a request field with fewer than three parts, since currentPound is
            // reused between lines.
            currentPound.HttpMethod = "-";
            currentPound.Site = WebAddress.Invalid;
            currentPound.HttpVersion = "-";

            string[] HttpProtocol = values[5].Split(' ');
            if (HttpProtocol.Length > 0)
            {
                currentPound.HttpMethod = HttpProtocol[0];
                if (HttpProtocol.Length > 1)
                {
                    string site = HttpProtocol[1];

                    // "x" and "*" are not addresses, so they get an "invalid:" prefix; a path
                    // starting with "/" is prefixed with the host from values[0] to form a full
                    // address.
                    if (site == "x" || site == "*")
                        site = "invalid:" + site;
                    else if (site.StartsWith("/", StringComparison.Ordinal))
                        site = values[0] + site;

                    if (!WebAddress.TryParse(site, out WebAddress LogWebAddress))
                        WebAddress.TryParse("http://unknown" + HttpProtocol[0], out LogWebAddress);

                    currentPound.Site = LogWebAddress;

                    if (HttpProtocol.Length > 2)
                        currentPound.HttpVersion = HttpProtocol[2];
                }
            }

            // Status and size default to zero on bad input instead of raising an issue.
            Int32.TryParse(values[6], out int LogInt);
            currentPound.StatusCode = LogInt;


            long LogLong = 0;
            Int64.TryParse(values[7], out LogLong);
            currentPound.Size = LogLong;

            if (values.Length > 8)
                currentPound.Referrer = WebAddress.Parse(values[8]);

            if (values.Length > 9)
                currentPound.UserAgent = values[9];

            if (values.Length > 10)
                currentPound.RedirectionInformation = values[10];

            if (values.Length > 11)
            {
                if (!double.TryParse(values[11], out double RedirectionTime))
                    RedirectionTime = 0;

                try
                {
                    currentPound.RedirectionTime = TimeSpan.FromSeconds(RedirectionTime);
                }
                catch
                {
                    return Issues.AddIssue("Redirection Time", values[11], OriginalLogLine);
                }
            }

            // current is set only after every field has parsed, so a failed line leaves it
            // pointing at the previous record.
            current = currentPound;
            return true;
        }
    }
}
