/*
 * Reads a tab-separated activity log whose lines have eleven fields and keeps one State for each
 * value of the third field. Detect tests only the second line. Parse skips lines that start with
 * "[" and records a field-count issue for lines of the wrong width. The first time a key appears,
 * Parse creates its State stamped with the time from the second field.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Globalization;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatSchema(typeof(Schemas.MailEnableActivity))]
    public class MailEnableActivity : TextFormat
    {
        private static char[] Seperators = new char[1] { '\t' };

        #region State
        /// <summary>
        /// Per-key record, created on the key's first line; Parse leaves it unchanged on later
        /// lines with the same key.
        /// </summary>
        class State
        {
            internal string Command;
            internal DateTime DateTime;
            internal string Sender;
            internal string Subject;
            internal List<string> Recipients = new List<string>();
            internal IPAddress PeerIP;
            internal string Direction;
            internal int CommandBytes;
            internal int ResponseBytes;

            internal State(DateTime date)
            {
                DateTime = date;
            }
        }
        #endregion

        Schemas.MailEnableActivity current;
        /// <summary>
        /// Keyed by the third field of each line; Parse only ever adds entries to it.
        /// </summary>
        private Dictionary<string, State> table = new Dictionary<string, State>();

        #region Constructors
        public MailEnableActivity()
        {
        }
        #endregion

        #region Properties
        public override object Current
        {
            get { return current; }
        }
        #endregion

        public override bool Detect()
        {
            using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(ConnectionString)))
            {
                reader.ReadLine();
                string line = reader.ReadLine();
                string[] fields = line.Split(Seperators);
                return fields.Length == 11;
            }
        }

        protected override bool Parse(string line)
        {
            if (line.StartsWith("[")) return false;

            string[] fields = line.Split(Seperators);
            if (fields.Length != 11)
            {
                return Issues.AddFieldCountIssue(11, fields.Length, line);
            }

            State state;
            
            if (!table.TryGetValue(fields[2], out state))
            {
                DateTime time;

                // Expects a two-digit month, day and year followed by a 24-hour time, read with
                // the invariant culture; a mismatch is reported as a DateTime issue and no State
                // is added for that key.
                if (!DateTime.TryParseExact(fields[1], "MM/dd/yy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    return Issues.AddIssue("DateTime", fields[1], line);
                }

                table.Add(fields[2], new State(time));
            }
            
            return true;
        }
    }
}
