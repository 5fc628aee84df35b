using System;
using System.IO;
using System.Net;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Class to represent the Phion Firewall Log format.
    /// </summary>
    [Serializable, FormatInfo("Phion", "Phion Firewall")]
    [FormatSchema(typeof(Schemas.PhionFirewallSchema))]
    public class PhionFirewallFormat : TextFormat
    {
        #region Current Information

        /// <summary>
        /// Gets the current schema of the Log File.
        /// </summary>
        /// <value>The current log schema.</value>
        public override object Current
        {
            get
            {
                return current;
            }
        }
        Schemas.PhionFirewallSchema current;

        #endregion

        /// <summary>
        /// Opens the log file and indexes the fields.
        /// </summary>
        /// <returns><b>True</b> if successful; otherwise, <b>false</b>.</returns>
        public override bool Open()
        {
            current = new Schemas.PhionFirewallSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes the log file.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detects the Phion Firewall format. Since this is a simple implementation, this always returns true
        /// </summary>
        /// <returns><b>True</b> if passed; otherwise, <b>false</b>.</returns>
        public override bool Detect()
        {
            return true;
        }

        /// <summary>
        /// Parses the log results to fit into this custom format.
        /// </summary>
        /// <param name="line">The log file's row to parse.</param>
        /// <returns><b>True</b> if passed; otherwise, <b>false</b>.</returns>
        protected override bool Parse(string line)
        {
            // Consecutive spaces collapse, so field positions count only non-empty tokens; a line
            // with fewer than fourteen tokens is reported as an issue.
            string[] values = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length < 14)
                return Issues.AddFieldCountIssue(14, values.Length, line);
            // The first four tokens are rejoined as "a-b-c d", so a line starting "2016 05 04
            // 10:11:12" yields "2016-05-04 10:11:12".
            string Date = string.Format("{0}-{1}-{2} {3}", values[0], values[1], values[2], values[3]);

            current.Type = values[4];
            current.HttpMethod = values[10];
            // User and UserIP both read token six, so that one token fills both fields.
            current.User = values[6];

            DateTime LogDateTime;
            IPAddress LogIP;
            Int64 LogValue;

            // The action token must contain a slash; without one, an issue is logged.
            string[] action = values[7].Split(new char[] { '/' });
            if (action.Length < 2)
                return Issues.AddIssue("HttpResponse", values[7], line);
            current.Action = action[0];
            if (!Int32.TryParse(action[1], out int LogStatus))
                return Issues.AddIssue("HttpResponse", action[1], line);
            else
                current.HttpStatus = LogStatus;

            // The user-configured format is tried alongside the fixed "yyyy-MM-dd HH:mm:ss"
            // pattern.
            if (!LoaderSupport.TryDateTime(Date, this.UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out LogDateTime))
                return Issues.AddIssue("DateTime", Date, line);
            else
                current.DateTime = LogDateTime;

            if (!IPAddress.TryParse(values[6], out LogIP))
                return Issues.AddIssue("UserIP", values[6], line);
            else
                current.UserIP = LogIP;

            if (!Int64.TryParse(values[8], out LogValue))
                return Issues.AddIssue("Size", values[8], line);
            else
                current.Size = LogValue;

            if (!SyviNia.Library.WebAddress.TryParse(values[11], out SyviNia.Library.WebAddress LogWebAddress) && !SyviNia.Library.WebAddress.TryParse("https://" + values[11], out LogWebAddress) &&
                !SyviNia.Library.WebAddress.TryParse("invalid:" + values[11], out LogWebAddress))
                return Issues.AddIssue("Site", values[11], line);
            else
                current.Site = LogWebAddress;

            // A missing or unparsable site IP is not an issue; it falls back to the blank address.
            if (!IPAddress.TryParse(values[13], out LogIP))
                LogIP = SyviNia.Library.IPHelper.Blank;
            current.SiteIP = LogIP;

            return true;
        }
    }
}
