using System;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The R2000 log file format.
    /// </summary>
    [Serializable]
    [FormatInfo("8e6", "R2000 & R3000", "")]
    [FormatSchema(typeof(Schemas.R2000Schema))]
    public class R2000 : TextFormat
    {
        #region Variables
        /// <summary>
        /// The format schema.
        /// </summary>
        private Schemas.R2000Schema current;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of R2000.
        /// </summary>
        public R2000()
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
            current = new Schemas.R2000Schema();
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
            return true;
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
            try
            {
                string[] fields;

                // A line without a run of four spaces is tried first as comma separated with six
                // fields. The limit of 6 keeps any commas inside the site. If that split fails,
                // the line falls through to the fixed-width layout.
                if (!line.Contains("    ")) // detect r3000
                {
                    string[] split = line.Split(new char[] { ',' }, 6);
                    if (split.Length == 6)
                        return Populate(split);
                }

                // The fixed-width layout needs at least 47 characters, because the site starts at
                // column 46.
                if (line.Length < 47)
                    return Issues.AddUnsupportedLogLineIssue(line);

                fields = new string[6];
                // These are fixed columns: IP 0–14, date 16–25, time 27–36, category 38–44, and
                // the site from 46 to the end. The separator columns are skipped.
                fields[0] = line.Substring(0, 15); // Source IP (locked)
                fields[1] = "-"; // user.
                fields[2] = line.Substring(16, 10); // Date (locked)
                fields[3] = line.Substring(27, 10); // Time (locked)
                fields[4] = line.Substring(38, 7); // Category (locked)
                fields[5] = line.Substring(46, line.Length - 46); // Site
                
                return Populate(fields);
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e, line));
                return false;
            }
        }

        /// <summary>
        /// Populates the current object with data from the log file.
        /// </summary>
        /// <param name="fields">the string split array to put into the current object.</param>
        /// <returns>true if no issues are found.</returns>
        protected bool Populate(string[] fields)
        {
            #region Source IP
            string ipstring = fields[0].Trim();
            // An empty, "-" or unparseable IP is stored as IPAddress.Any instead of rejecting the
            // line.
            IPAddress ip = IPAddress.Any;

            if (ipstring != "" && ipstring != "-")
                if (!IPAddress.TryParse(ipstring, out ip))
                    ip = IPAddress.Any;

            current.SourceIP = ip;
            #endregion

            #region User
            current.User = fields[1];
            #endregion

            #region Date Time
            DateTime dt;
            // The first two characters of the time field are dropped before parsing. If the time
            // field is shorter than 2 characters, Substring throws, and Parse catches that. A time
            // that cannot be parsed falls back to MinValue instead of rejecting the line.
            if (!TryDateTime(fields[2] + " " + fields[3].Substring(2), out dt))
                dt = DateTime.MinValue;
            current.DateTime = dt;
            #endregion

            #region Category
            current.Category = fields[4];
            #endregion

            #region Site
            current.Site = WebAddress.Parse(fields[5]);
            #endregion

            #region Size
            current.Size = 0;
            #endregion

            return true;
        }
        #endregion
    }
}
