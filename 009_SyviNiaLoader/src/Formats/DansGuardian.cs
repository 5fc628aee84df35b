/*
 * Parses DansGuardian access log lines in either of two layouts into one reused schema object.
 * Lines that start with a quote are treated as comma-separated quoted records and go to
 * parseComma. All other lines are space-separated; their asterisk-led message is wrapped in quotes
 * and they go to parseSpace. Both helpers fill the schema that Open creates and Current exposes,
 * and they report bad dates, addresses or sizes as issues. Detect looks only at the first line of
 * the file.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The DansGuardian log file loader.
    /// </summary>
    [Serializable]
    [FormatInfo("DansGuardian", "DansGuardian", "-")]
    [FormatSchema(typeof(Schemas.DansGuardianSchema))]
    public class DansGuardian : TextFormat
    {
        #region Variables
        /// <summary>
        /// The current log schema.
        /// </summary>
        private Schemas.DansGuardianSchema current;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of DansGuardian.
        /// </summary>
        public DansGuardian()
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
            current = new Schemas.DansGuardianSchema();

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
                    // The file is accepted when its first line opens with a quote or has a dot as
                    // its fifth character. For an empty stream, ReadLine returns null, and the
                    // exception from StartsWith is caught below, logged and returned as false.
                    string check = reader.ReadLine();
                    if (check.StartsWith("\"", StringComparison.Ordinal) || 
                        (check.Length > 4 && check[4] == '.'))
                        return true;
                    return false;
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
            // Any exception thrown while splitting or parsing is recorded together with the line,
            // and the line is skipped by returning false.
            try
            {
                string[] split = null;

                if (line.StartsWith("\"", StringComparison.Ordinal))
                {
                    // Trimming the outer quotes and then splitting on the "," sequence between
                    // values turns "a","b","c" into a, b and c.
                    line = line.Trim('"');
                    split = LoaderSupport.ExtractStrings(line, "\",\"");

                    return parseComma(split, line);
                }
                // A double space marks an empty field. Replacing it with " - " keeps that field as
                // its own "-" token, so later fields keep their positions.
                line = line.Replace("  ", " - ");
                // A token starting with an asterisk begins a message that may contain spaces. It
                // gets quoted so that ExtractQuotes keeps it as one field.
                int index = line.IndexOf(" *", StringComparison.Ordinal);
                int last = 0;
                if (index > -1)
                {
                    char lastchar = line[line.Length - 1];
                    // If the line ends in a digit, the last two tokens are the method and a size,
                    // so the message ends at the second-to-last space; otherwise it ends at the
                    // last space. For "... *DENIED* Banned site GET 1234", the message becomes
                    // "*DENIED* Banned site".
                    if (lastchar <= '9' && lastchar >= '0')
                        last = line.LastIndexOf(' ', line.LastIndexOf(' ') - 1);
                    else
                        last = line.LastIndexOf(' ');

                    if (last > -1)
                    {
                        // The opening quote goes just before the asterisk. Because last was found
                        // before this insert, the space it pointed to has moved one place right to
                        // last + 1, so the closing quote lands just before that space.
                        line = line.Insert(index + 1, "\"");
                        line = line.Insert(last + 1, "\"");
                    }
                    split = LoaderSupport.ExtractQuotes(line, " ");
                }
                else
                    split = line.Split(new char[] { ' ' });
                return parseSpace(split, line);
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e, line));
                return false;
            }
        }

        protected bool parseComma(string[] fields, string line)
        {
            // The comma layout needs at least seven fields: date-time, user, source IP, site,
            // message, method and size.
            if (fields.Length < 7)
                return Issues.AddFieldCountIssue(7, fields.Length, line);

            #region Date and Time
            DateTime dt;
            if (!TryDateTime(fields[0], out dt))
            {
                return Issues.AddIssue("DateTime", fields[0], line);
            }
            current.DateTime = dt;
            #endregion

            #region User
            string user = "-";
            // Empty user, message and method values are stored as "-", and values that are not
            // empty are trimmed. parseSpace uses the same rule.
            if (fields[1] != "")
                user = fields[1].Trim();
            current.User = user;
            #endregion

            #region SourceIP
            IPAddress ip;
            if (!IPAddress.TryParse(fields[2], out ip))
            {
                return Issues.AddIssue("Source IP", fields[2], line);
            }
            current.SourceIP = ip;
            #endregion

            current.Site = WebAddress.Parse(fields[3]);

            #region Message
            user = "-";
            if (fields[4] != "")
                user = fields[4].Trim();
            current.Message = user;
            #endregion

            #region Http Method
            user = "-";
            if (fields[5] != "")
                user = fields[5].Trim();
            current.Method = user;
            #endregion

            #region Size
            long size;
            // In this layout the size is required and must parse as a long.
            if (!long.TryParse(fields[6], out size))
            {
                return Issues.AddIssue("Size", fields[6], line);
            }

            current.Size = size;
            #endregion

            return true;
        }

        protected bool parseSpace(string[] fields, string line)
        {
            if (fields.Length < 7)
                return Issues.AddFieldCountIssue(7, fields.Length, line);

            #region Date and Time
            // The space layout carries the date and the time as two separate tokens, which are
            // joined with a space before parsing.
            string dt = fields[0] + " " + fields[1];
            DateTime date;
            if (!TryDateTime(dt, out date))
            {
                return Issues.AddIssue("DateTime", dt, line);
            }

            current.DateTime = date;
            #endregion

            #region User
            string user = "-";
            if (fields[2] != "")
                user = fields[2].Trim();
            current.User = user;
            #endregion

            #region SourceIP
            IPAddress ip;
            if (!IPAddress.TryParse(fields[3], out ip))
            {
                return Issues.AddIssue("Source IP", fields[3], line);
            }
            current.SourceIP = ip;
            #endregion

            current.Site = WebAddress.Parse(fields[4]);

            #region Message
            user = "-";
            if (fields[5] != "")
                user = fields[5].Trim();
            current.Message = user;
            #endregion

            #region Http Method
            user = "-";
            if (fields[6] != "")
                user = fields[6].Trim();
            current.Method = user;
            #endregion

            #region Size
            // Size is optional here. With seven fields it stays 0, while an eighth field must
            // parse as a long or the line is reported as an issue.
            current.Size = 0;
            if (fields.Length >= 8)
            {
                long size;
                if (!long.TryParse(fields[7], out size))
                {
                    return Issues.AddIssue("Size", fields[7], line);
                }

                current.Size = size;
            }
            #endregion

            return true;
        }
        #endregion
    }
}
