using System;
using System.IO;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The CSM blocking log loader.
    /// </summary>
    [Serializable]
    [FormatInfo("CSM", "CSM Blocking Log", "-")]
    [FormatSchema(typeof(Schemas.CSMBlockingLogSchema))]
    public class CSMBlockingLog : TextFormat
    {
        #region Variables
        /// <summary>
        /// The current log schema.
        /// </summary>
        private Schemas.CSMBlockingLogSchema current;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of CSMBlockingLog.
        /// </summary>
        public CSMBlockingLog()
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
            current = new Schemas.CSMBlockingLogSchema();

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
                    current = new Schemas.CSMBlockingLogSchema();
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
            // Blank quoted fields are kept as "-" here, so they are counted when the fields are
            // split and the count of 10 holds.
            string[] split = LoaderSupport.ExtractQuotes(line, " ");
            for (int i = 0; i < split.Length; i++)
            {
                if (split[i] == "-")
                    split[i] = "";
            }
            if (split.Length != 10)
                return Issues.AddFieldCountIssue(10, split.Length, line);

            #region Date and Time
            string dt = split[0] + " " + split[1];
            DateTime date;
            if (!TryDateTime(dt, "dd-MM-yyyy HH:mm:ss", out date))
            {
                return Issues.AddIssue("DateTime", dt, line);
            }

            current.DateTime = date;
            #endregion

            #region Misc
            current.Protocol = split[2];
            current.User = split[3];
            current.SourceHost = split[5];

            int port;
            // The parse result is ignored. A port that is not numeric becomes 0 and does not
            // reject the line.
            int.TryParse(split[4], out port);

            IPAddress ip;
            if (!IPAddress.TryParse(split[6], out ip))
            {
                return Issues.AddIssue("Source IP", split[6], line);
            }

            current.SourceIPPort = new IPEndPoint(ip, port);
            current.SiteBlocker = split[7];
            current.Category = split[8];

            // A limit of 3 keeps any spaces inside the third part, such as the version, instead of
            // splitting it further.
            split = split[9].Split(new char[] { ' ' }, 3);

            // split now holds the request parts, so the original ten fields are no longer
            // reachable from it.
            if (split.Length == 1)
            {
                current.Site = WebAddress.Parse(split[0]);
            }
            else if (split.Length == 2)
            {
                // The method and version are trimmed of quotes because the request field may still
                // have its surrounding quotes attached.
                current.HttpMethod = split[0].Trim(new char[] { '"' });
                current.Site = WebAddress.Parse(split[1]);
            }
            else if (split.Length == 3)
            {
                current.HttpMethod = split[0].Trim(new char[] { '"' });
                current.Site = WebAddress.Parse(split[1]);
                current.HttpVersion = split[2].Trim(new char[] { '"' });
            }
            else
            {
                // The split into at most 3 parts always gives 1 to 3 items, so this branch can
                // only be reached by an unexpected result.
                return Issues.AddIssue("Http Method, Site, and Http Version", split[9], line);
            }
            #endregion

            return true;
        }
        #endregion
    }
}
