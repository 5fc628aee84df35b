using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The CProxy log file format.
    /// </summary>
    [Serializable]
    [FormatInfo("CProxy", "CProxy Log Format", "-")]
    [FormatSchema(typeof(CProxySchema))]
    public class CProxyLogFormat : TextFormat
    {
        #region Variables
        /// <summary>
        /// The log schema.
        /// </summary>
        protected CProxySchema current;

        /// <summary>
        /// The date of the log.
        /// </summary>
        private string date = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of CProxyLogFormat.
        /// </summary>
        public CProxyLogFormat()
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
            // A fresh schema is created on every open, so no values carry over from a previous
            // file.
            current = new CProxySchema();

            // The date has to be read before any line is parsed, because each line holds only a
            // time and Parse joins it onto this date.
            ObtainDate();

            return base.Open();
        }

        /// <summary>
        /// Closes the loader.
        /// </summary>
        public override void Close()
        {
            base.Close();
            // The date is cleared here so that a reopened loader never reuses the date of an
            // earlier file.
            current = null;
            date = "";
        }

        /// <summary>
        /// Detects if this data format can parse the existing connection string's files.
        /// </summary>
        /// <returns></returns>
        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(this.GetStream()))
                {
                    // Detect parses a line without calling Open, so it has to obtain the date and
                    // create the schema itself.
                    ObtainDate();

                    current = new CProxySchema();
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
        /// Obtains the date of the current log file from the string.
        /// </summary>
        private void ObtainDate()
        {
            try
            {
                string filename = Path.GetFileName(this.ConnectionString);

                // Only a file name of exactly 14 characters is accepted, and the date is taken
                // from characters 2 to 9. A name of another length leaves the date empty, and
                // every line then falls back to DateTime.MinValue.
                if (filename.Length == 14)
                {
                    date = filename.Substring(2, 8);

                    long temp;
                    // This only checks that the eight characters are numeric. Whether they make a
                    // real date is tested later, when each line is parsed.
                    if (!long.TryParse(date, out temp))
                    {
                        date = "";
                        Issues.AddInfo("Date not found, defaulting to year 1.");
                    }
                }
                else
                    Issues.AddInfo("Date not found, defaulting to year 1.");
            }
            catch
            {
                Issues.AddInfo("Date not found, defaulting to year 1.");
            }
        }

        /// <summary>
        /// Parses a single line from the current log file and inserts the information into the current object.
        /// </summary>
        /// <param name="line">the line that needs parsing.</param>
        /// <returns>true if a value is returned from the current variable. False if otherwise.</returns>
        protected override bool Parse(string line)
        {
            // A null line would throw here or in Split, and Detect catches that and reports it as
            // an issue.
            if (line == "")
                return false;
            string[] split = line.Split(new char[] { ' ' });
            for (int i = 0; i < split.Length; i++)
            {
                // A "-" marks an empty field, so it is blanked before the fields are stored.
                if (split[i] == "-")
                    split[i] = "";
            }
            if (split.Length != 6)
                return Issues.AddFieldCountIssue(6, split.Length, line);

            // If the date is missing, or TryDateTime fails, the record keeps DateTime.MinValue.
            // That is the "year 1" named in the issue messages.
            DateTime d = DateTime.MinValue;
            if (date != "")
            {
                // For example, a date of 20240105 and a time of 13:45:10 combine to "20240105
                // 13:45:10".
                TryDateTime(date + " " + split[0], "yyyyMMdd HH:mm:ss", out d);
            }
            current.DateTime = d;
            current.User = split[1];
            current.Code = split[2];
            // The site is formed from fields 3 and 5 joined with no separator between them.
            current.Site = WebAddress.Parse(split[3] + split[5]);
            current.Type = split[4];
            // This format carries no size, so it is always stored as zero.
            current.Size = 0;
            return true;
        }
        #endregion
    }
}
