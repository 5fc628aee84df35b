using System;
using System.Linq;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Handles the Microsoft Sharepoint 2007 format logs.
    /// This is the default standard of log for Microsoft Sharepoint 2007.
    /// </summary>
    [Serializable]
    [FormatInfo("Microsoft Sharepoint", "Sharepoint 2007", "2007")]
    [FormatSchema(typeof(MicrosoftSharepoint2007Schema))]
    public class MicrosoftSharepoint2007Format : TextFormat
    {
        /// <summary>
        /// The current schema which is filled during the parse operation.
        /// </summary>
        private MicrosoftSharepoint2007Schema current;

        /// <summary>
        /// The current schema being filled by the parse
        /// </summary>
        public override Object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Called when opening this log provider. Handles the creation and initialisation of the format
        /// </summary>
        /// <returns></returns>
        public override bool Open()
        {
            current = new MicrosoftSharepoint2007Schema();
            return base.Open();
        }

        /// <summary>
        /// Closes this log provider
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Checks the current log file/directory for a Microsoft Sharepoint 2007 log file style.
        /// </summary>
        /// <returns></returns>
        public override bool Detect()
        {
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
                {
                    //take the fist line and see if it starts with "Windows SharePoint Services HTTP log file"
                    string line = sr.ReadLine();
                    return line.Contains("Windows SharePoint Services HTTP log file");
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Called to parse the current line in the log file/directory.
        /// if the line is valid then current will be valid
        /// </summary>
        /// <param name="line">The current text line</param>
        /// <returns>true if a record can be read from the line, false if not</returns>
        protected override bool Parse(string line)
        {
            // The banner line is skipped rather than parsed as a record.
            if (line.StartsWith("Windows SharePoint Services HTTP log file", StringComparison.Ordinal))
                return false;

            // Fields are separated by NUL characters.
            string[] fields = line.Split(new char[] { '\0' });

            // Lines whose first field is shorter than ten characters are skipped.
            if (fields[0].Length < 10)
                return false;
            if (fields.Length < 10)
                return Issues.AddFieldCountIssue(10, fields.Length, line);

            current.TimeStamp = fields[1];

            // '&' in the site path is read as a path separator. For example, "sites&team" with
            // fields[3] "default.aspx" gives "sites/team/default.aspx".
            string address = fields[2].Replace('&', '/');
            if (!address.EndsWith("/", StringComparison.Ordinal))
                address += "/";
            address += fields[3];

            // An empty or backslash-containing fields[4] means that field holds the user. There is
            // then no extra URL stem column, and later columns sit one position earlier.
            if (fields[4].Length == 0 || fields[4].Contains(@"\"))
            {
                //URL, User, Referrer, UserAgent, ...
                if (fields[9].Length > 10)
                    address = address + "?" + fields[9];
                current.Site = ParseWebAddress(address);

                current.User = fields[4];

                address = fields[6];
                if ((fields.Length > 5) && fields[5].Length > 0)
                    address = address + "?" + fields[5];
                current.Referrer = ParseWebAddress(address);

                current.UserAgent = fields[7];
            }
            else
            {
                //URL, UrlStem, QueryString, User, Referrer, ...
                if (fields.Length < 11)
                    return Issues.AddFieldCountIssue(11, fields.Length, line);
                if (!address.EndsWith("/", StringComparison.Ordinal))
                    address += "/";
                address += fields[4];

                if (fields[10].Length > 10)
                    address = address + "?" + fields[10];
                current.Site = ParseWebAddress(address);

                current.User = fields[5];

                address = fields[7];
                if ((fields.Length > 6) && fields[6].Length > 0)
                    address = address + "?" + fields[6];
                current.Referrer = ParseWebAddress(address);

                current.UserAgent = fields[8];
            }

            // This layout supplies no size or parsed date. Fixed values are written so the reused
            // record keeps nothing from the previous line.
            current.Size = 0;
            current.DateTime = DateTime.MinValue;
            current.TimeOffset = TimeSpan.Zero;

            return true;
        }

        /// <summary>
        /// Turns a string into a web address. if the address is invalid then 
        /// it tries "invalid:" + the address.
        /// If the address results in an invalid WebAddress then it's set to WebAddress.Invalid
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns></returns>
        private WebAddress ParseWebAddress(string address)
        {
            // Tries the text as given, then with an "invalid:" prefix so the text is kept, and
            // finally falls back to WebAddress.Invalid.
            WebAddress wa;
            if (!WebAddress.TryParse(address, out wa))
                if (!WebAddress.TryParse("invalid:" + address, out wa))
                    wa = WebAddress.Invalid;

            return wa;
        }
    }
}
