using System;
using System.IO;
using System.Net;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Class to represent the ScanSafe format.
    /// </summary>
    /// <remarks>
    /// The format location can be found at:
    /// https://www.bluecoat.com/sites/default/files/documents/1990/Cloud_Web_Security_Setup_Guide_8-2.pdf
    /// </remarks>
    [Serializable, FormatInfo("ScanSafe", "ScanSafe")]
    [FormatSchema(typeof(Schemas.ScanSafeSchema))]
    public class ScanSafe : IndexedFormat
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
        protected Schemas.ScanSafeSchema current;

        #endregion

        /// <summary>
        /// Opens the log file and indexes the fields.
        /// </summary>
        /// <returns><b>True</b> if successful; otherwise, <b>false</b>.</returns>
        public override bool Open()
        {
            current = new Schemas.ScanSafeSchema();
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
        /// Detects the ScanSafe format.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (var sr = new StreamReader(GetStream()))
                    return sr.ReadLine().Contains("URL");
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
            // The header line starting with "Date" builds the column index used by Get and
            // produces no record.
            if (line.StartsWith("Date", StringComparison.Ordinal))
            {
                BuildIndex(LoaderSupport.ExtractQuotes(line.Substring(0), ","));
                return false;
            }

            string[] values = LoaderSupport.ExtractStrings(line, ",");

            // The last four characters of the date column are removed before parsing; the result
            // is not checked, so a failure leaves DateTime.MinValue.
            LoaderSupport.TryDateTime(Get(values, "Date").Remove(Get(values, "Date").Length - 4), out DateTime LogDateTime);

            current.DateTime = LogDateTime;
            current.Type = Get(values, "Type");
            current.Category = Get(values, "Category");
            current.User = Get(values, "User");

            // A bad internal IP or URL rejects the whole line as an issue.
            if (!IPAddress.TryParse(Get(values, "Internal IP"), out IPAddress LogIP))
                return Issues.AddIssue("InternalIP", Get(values, "Internal IP"), line);
            else
                current.InternalIP = LogIP;

            current.Group = Get(values, "Group");

            if (!SyviNia.Library.WebAddress.TryParse(Get(values, "URL"), out SyviNia.Library.WebAddress LogWebAddress))
                return Issues.AddIssue("Site", Get(values, "URL"), line);
            else
                current.Site = LogWebAddress;

            // The log gives no offset or size, so both are fixed at zero.
            current.TimeOffset = TimeSpan.Zero;
            current.Size = 0;

            return true;
        }
    }
}
