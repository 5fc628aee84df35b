using System;
using System.IO;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The CSM log file loader.
    /// </summary>
    [Serializable]
    [FormatInfo("CSM", "CSM Proxy Log", "-")]
    [FormatSchema(typeof(Schemas.CSMProxySchema))]
    public class CSMProxy : TextFormat
    {
        #region Variables
        /// <summary>
        /// The current log schema.
        /// </summary>
        private Schemas.CSMProxySchema current;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of CSMProxy.
        /// </summary>
        public CSMProxy()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets which object is currently being used by the format. This should be used in any recovery options (on error)
        /// to allow the loader to continue.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }
        #endregion

        #region Functionality
        /// <summary>
        /// Opens this loader, using the current ConnectionString and fileLookup properties to read the file.
        /// </summary>
        /// <returns>true if successful.</returns>
        public override bool Open()
        {
            current = new Schemas.CSMProxySchema();

            return base.Open();
        }

        /// <summary>
        /// Closes the loader.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Detects if this data format can parse the existing connection string's files.
        /// </summary>
        /// <returns></returns>
        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // The schema is created here because Detect runs without Open having been
                    // called.
                    current = new Schemas.CSMProxySchema();
                    return Parse(reader.ReadLine());
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Parses a single line from the current log file and inserts the information into the current object.
        /// </summary>
        /// <param name="line">the line that needs parsing.</param>
        /// <returns>true if a value is returned from the current variable. False if otherwise.</returns>
        protected override bool Parse(string line)
        {
            // An empty line returns false without an issue. A null line throws, and Detect catches
            // that.
            if (line.Length < 1)
                return false;

            // A quote is opened just before the " [" that starts the date. If " [" is missing,
            // the line is reported as an issue.
            int dateStart = line.IndexOf(" [", StringComparison.Ordinal);
            if (dateStart < 0)
                return Issues.AddIssue("DateTime", line, line);
            line = line.Insert(dateStart, "\"");
            // A quote is placed after the second space, so the fields before it are closed off and
            // ÜberExtract reads the quoted section as one field.
            line = line.Insert(line.IndexOf(' ', line.IndexOf(' ') + 1) + 1, "\"");
            string[] split = LoaderSupport.ÜberExtract(line, " ");
            if (split.Length != 8)
            {
                // A line with fewer than 6 fields reports a field-count issue.
                if (split.Length > 5 && split[5].StartsWith("HTTP", StringComparison.OrdinalIgnoreCase)) // see if the schema lied about there being quotes
                {
                    // Here the HTTP version was split out on its own, so it is joined back onto
                    // the request field and its empty slot is removed.
                    split[4] = split[4] + " " + split[5].TrimEnd(new char[] { '"' });
                    split = LoaderSupport.RemoveAField(split, 5);
                    if (split.Length != 8)
                        return Issues.AddFieldCountIssue(8, split.Length, line);
                }
                else
                    return Issues.AddFieldCountIssue(8, split.Length, line);
            }

            #region Source IP
            IPAddress src;
            if (!IPAddress.TryParse(split[0], out src))
            {
                return Issues.AddIssue("Source IP", split[0], line);
            }
            current.SourceIP = src;
            #endregion

            #region User
            string user = split[2];
            // A "-" or a lone space means no user was logged.
            if (user == "-" || user == " ")
                user = "";
            current.User = user;
            #endregion

            #region DateTime
            DateTime result;
            if (!LoaderSupport.TryLongDateTime(split[3], out result, ' '))
            {
                return Issues.AddIssue("DateTime", split[3], line);
            }
            current.DateTime = result;
            #endregion

            #region Misc.
            string[] url = split[4].Split(new char[] { ' ' });
            if (url.Length > 3)
            {
                // Middle tokens are merged into url[1] until three remain. For example, "GET a b c
                // HTTP/1.0" becomes "GET", "abc", "HTTP/1.0".
                for (; url.Length > 3; url = LoaderSupport.RemoveAField(url, 2))
                {
                    url[1] = url[1] + url[2];
                }
            }
            if (url.Length == 1)
            {
                current.HttpMethod = "";
                current.Site = WebAddress.Parse(url[0]);
                current.HttpVersion = "";
            }
            else if (url.Length == 2)
            {
                current.HttpMethod = url[0];
                current.Site = WebAddress.Parse(url[1]);
                current.HttpVersion = "";
            }
            else if (url.Length == 3)
            {
                current.HttpMethod = url[0];
                // A third token that does not start with HTTP is taken to be the rest of the URL,
                // not the protocol version.
                if (!url[2].StartsWith("HTTP", StringComparison.OrdinalIgnoreCase))
                { // RD daemon has spaces in it's URL and doesn't include the protocol.
                    current.HttpVersion = "";
                    current.Site = WebAddress.Parse(url[1] + url[2]);
                }
                else
                {
                    current.Site = WebAddress.Parse(url[1]);
                    current.HttpVersion = url[2];
                }
            }

            int result_2 = 0;
            // A "-" status is accepted and stored as 0. Any other value that is not numeric
            // rejects the line.
            if (split[5] != "-" && !int.TryParse(split[5], out result_2))
            {
                return Issues.AddIssue("StatusCode", split[5], line);
            }
            current.StatusCode = result_2;

            long result_3 = 0;
            // A "-" size is stored as 0, in the same way as the status code.
            if (split[6] != "-" && !long.TryParse(split[6], out result_3))
            {
                return Issues.AddIssue("Size", split[6], line);
            }
            current.Size = result_3;
            current.Cached = split[7];
            #endregion

            return true;
        }
        #endregion
    }
}
