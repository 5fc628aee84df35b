/*
 * Rebuilds Postfix mail deliveries from syslog lines, where one message is spread over several
 * lines sharing a queue ID. Parse stores each relevant line's data in a MailState kept in table
 * under that ID and returns false. When a "removed" line arrives for the ID, SetHit copies the
 * collected state into current and returns true. One record is produced per recipient: while
 * recipients remain, SetHit sets MultiHits and the next Parse calls return SetHit again for the
 * same ID without reading their line. Syslog timestamps have no year, so it comes from a yyyyMMdd
 * file-name prefix when present and otherwise from the current date.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;


namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Postfix Mail Server Categorized By Log File
    /// </summary>
    [Serializable]
    [FormatInfo("PostFix", "Mail Server", "1.0")]
    [FormatSchema(typeof (PostFixMailServerSchema))]
    public class PostFixMailServer : TextFormat
    {
        #region Nested (Helper) class 
        /// <summary>
        /// Data gathered for one queue ID across its lines. Recipient grows with each to= line and
        /// is consumed one entry per emitted record.
        /// </summary>
        class MailState
        {
            internal DateTime DateTime = DateTime.MinValue;
            internal List<string> Recipient = new List<string>();
            internal string MessageID;
            internal string Sender;
            internal IPAddress ClientIP = IPAddress.Any;
            internal long Size;
            internal int NumberRecipients;
            internal TimeSpan Delay;
            internal string Delays;
            internal string Status;
            internal string DSN;
            internal string Relay;
            internal string ConnectionReuse;
            internal MailState(DateTime dateTime)
            {
                DateTime = dateTime;
            }
        }
        #endregion
        #region Static and const variables
        /// <summary>
        /// Open messages keyed by queue ID. An entry is removed once its last recipient has been
        /// emitted.
        /// </summary>
        Dictionary<string, MailState> table;
        /// <summary>
        /// Queue ID of the most recent handled line, read by SetHit. During MultiHits it still
        /// names the message whose recipients are being emitted.
        /// </summary>
        string ID;
        #endregion
        #region Property Initialisers    
        protected PostFixMailServerSchema current;
        #endregion
        #region Methods
        /// <summary>
        /// Year used to complete syslog dates, which carry only month and day.
        /// </summary>
        private string Year;
        public PostFixMailServer()
            : base()
        {
        }

        /// <summary>
        /// True until the first Parse call after Open, which then works out Year from the file
        /// name.
        /// </summary>
        private bool firstRun;
        /// <summary>
        /// Set when the file name dates the log to the first of January, so that December 31
        /// entries get the previous year.
        /// </summary>
        private bool CheckYear;
        public override object Current
        {
            get { return current; }
        }
        public override bool Open()
        {
            current = new PostFixMailServerSchema();
            table = new Dictionary<string, MailState>();
            ID = "";
            Year = DateTime.Now.Year.ToString();
            firstRun = true;
            CheckYear = false;
            return base.Open();
        }
        public override void Close()
        {
            base.Close();
            current = null;
            table = null;
            ID = "";
        }
        public override bool Detect()
        {
            try
            {
                using (StreamReader rd = new StreamReader(GetStream()))
                {
                    string line = rd.ReadLine();
                    return line.Contains("postfix");
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }
        protected override bool Parse(string line)
        {
            // While a message still has recipients left, each call emits the next one and ignores
            // the line passed in.
            if(MultiHits)
                return SetHit();
            if (line.Length < 1) return false;

            //In case we don't have the year of the logfile we'll fill
            // a string from date.time.now which may not be the right year!
            try
            {
                if (firstRun)
                {
                    firstRun = false;
                    Year = DateTime.Now.Year.ToString();
                    CheckYear = false;
                    // Get the current logfile from the connectionstring
                    string filename = Path.GetFileName(ConnectionString);
                    // A file name starting with 19 or 20 has its first 8 characters read as a
                    // yyyyMMdd date. Otherwise, or if parsing fails, the current year stays.
                    if (filename.StartsWith("20", StringComparison.Ordinal) || filename.StartsWith("19", StringComparison.Ordinal))
                    {
                        DateTime fileDate;
                        if (LoaderSupport.TryDateTime(filename.Substring(0, 8), "yyyyMMdd", out fileDate))
                        {
                            Year = fileDate.Year.ToString();
                            CheckYear = fileDate.Day == 1 && fileDate.Month == 1;
                        }
                    }
                }
            }
            catch
            {
                // Any failure in the block above, such as a name shorter than 8 characters, falls
                // back to the current year.
                Year = DateTime.Now.Year.ToString();
            }

            // Double spaces, as syslog writes before a single-digit day, are narrowed so the split
            // below gives one field per word.
            line = line.Replace("  ", " ");
            string[] fields = LoaderSupport.ÜberExtract(line, " ");
            // A field 5 containing "ID " is removed, shifting the later fields down by one so the
            // queue ID sits at index 5.
            if (fields[5].Contains("ID "))
                fields = LoaderSupport.RemoveAField(fields, 5);

            if (fields[4].StartsWith("postfix", StringComparison.Ordinal))
            {
                // Only lines from these postfix services are read, and connect, disconnect,
                // warning and NOQUEUE lines are skipped. Every skipped line returns false.
                if (fields[4].Contains("smtpd") || fields[4].Contains("smtp") || fields[4].Contains("cleanup") || fields[4].Contains("qmgr") || fields[4].Contains("virtual") || fields[4].Contains("bounce"))
                {
                    if (!fields[5].StartsWith("connect", StringComparison.Ordinal) &&
                        !fields[5].StartsWith("disconnect", StringComparison.Ordinal) && !
                        fields[5].StartsWith("warning", StringComparison.Ordinal) && !
                        fields[5].StartsWith("NOQUEUE", StringComparison.Ordinal))
                    {
                        // Line sample: Dec 31 23:59:15 dns03 postfix/qmgr[12968]: 9A61C1E67A04: from=, size=15162, nrcpt=1 (queue active)
                        LoaderSupport.TryDateTime(fields[1] + " " + fields[0] + " " + Year + " " + fields[2], out var dateTime);
                        // The date is built as day, month, Year and time. For a January-first
                        // file, a December 31 line is reparsed with the previous year.
                        if (CheckYear && dateTime.Month == 12 && dateTime.Day == 31)
                        {
                            int year = dateTime.Year - 1;
                            LoaderSupport.TryDateTime(fields[1] + " " + fields[0] + " " + year.ToString() + " " + fields[2], out dateTime);
                        }
                        // A state is made for every line but kept only for the first line of a
                        // queue ID, so the message's date is the one on its first line.
                        MailState state = new MailState(dateTime);
                        // Trailing ",", ":" and ">" are stripped from the fields. For example,
                        // "9A61C1E67A04:" becomes the queue ID and "size=15162," becomes
                        // "size=15162".
                        fields = LoaderSupport.Trim(fields, ',', ':', '>');
                        ID = fields[5];
                        if (!table.ContainsKey(ID))
                            table.Add(ID, state);
                        if (fields[6].StartsWith("client=", StringComparison.Ordinal))
                        {
                            // Drops "client=" and keeps the text inside the square brackets as the
                            // IP.
                            string s = fields[6].Remove(0, 7);
                            int i = s.IndexOf('[') + 1;
                            s = s.Remove(0, i).TrimEnd(']');
                            if (!IPAddress.TryParse(s, out var ip))
                            {
                                return Issues.AddIssue("Client IP", s, line);
                            }
                            table[ID].ClientIP = ip;
                        }
                        else if (fields[6].StartsWith("message", StringComparison.Ordinal))
                        {
                            // A length of 11 is exactly "message-id=" with nothing after it.
                            // Longer values also lose the "<" that follows, and the closing ">"
                            // was already stripped above.
                            if (fields[6].Length > 11)
                                table[ID].MessageID = fields[6].Remove(0, 12);
                            else
                                table[ID].MessageID = fields[6].Remove(0, 11);
                        }
                        else if (fields[6].StartsWith("from", StringComparison.Ordinal))
                        {
                            // A from= line containing status carries the status in field 7.
                            // Otherwise fields 7 and 8 are size= and nrcpt=, so "size=15162" gives
                            // 15162 and "nrcpt=1" gives 1.
                            if (line.Contains("status"))
                            {
                                // or status
                                table[ID].Status = fields[7].Remove(0, 7);
                            }
                            else
                            {
                                if (!long.TryParse(fields[7].Remove(0, 5), out var size))
                                {
                                    return Issues.AddIssue("Size", fields[7].Remove(0, 5), line);
                                }
                                table[ID].Size = size;
                                if (!int.TryParse(fields[8].Remove(0, 6), out var nrRecipients))
                                {
                                    return Issues.AddIssue("NumberRecipients", fields[8].Remove(0, 6), line);
                                }
                                table[ID].NumberRecipients = nrRecipients;
                            }
                            // Removing 6 characters drops "from=<", leaving the sender address.
                            table[ID].Sender = fields[6].Remove(0, 6);
                        }
                        else if (fields[6].StartsWith("to", StringComparison.Ordinal))
                        {
                            // Without orig_to the layout is to, relay, optional conn_use, delay,
                            // then delays, dsn and status. An orig_to pair sits right after to and
                            // shifts each of these one field later.
                            if (!line.Contains("orig_to"))
                            {
                                table[ID].Recipient.Add(fields[6].Remove(0, 4));
                                table[ID].Relay = fields[7].Remove(0, 6);
                                // conn_use is removed from the array after it is read, so delay
                                // sits at the same index whether or not conn_use appeared.
                                if (fields[8].StartsWith("conn", StringComparison.Ordinal))
                                {
                                    table[ID].ConnectionReuse = fields[8].Remove(0, 9);
                                    fields = LoaderSupport.RemoveAField(fields, 8);
                                }
                                table[ID].Delay = LoaderSupport.ConvertSecondsToTimeSpan(fields[8].Remove(0, 6));
                                // Lines with both delays and dsn carry three more fields before
                                // status; other lines go straight from delay to status.
                                if (line.Contains("delays") && line.Contains("dsn"))
                                {
                                    //Until version 2.6 fields[8] = delay
                                    //post receipt version (2.6.Beta2)
                                    table[ID].Delays = fields[9].Remove(0, 7);
                                    table[ID].DSN = fields[10].Remove(0, 4);
                                    table[ID].Status = fields[11].Remove(0, 7);
                                }
                                else
                                {
                                    //Until version 2.5
                                    table[ID].Status = fields[9].Remove(0, 7);
                                }
                            }
                            else
                            {
                                table[ID].Recipient.Add(fields[6].Remove(0, 4));
                                table[ID].Relay = fields[8].Remove(0, 6);
                                if (fields[9].StartsWith("conn", StringComparison.Ordinal))
                                {
                                    table[ID].ConnectionReuse = fields[9].Remove(0, 9);
                                    fields = LoaderSupport.RemoveAField(fields, 9);
                                }
                                table[ID].Delay = LoaderSupport.ConvertSecondsToTimeSpan(fields[9].Remove(0, 6));
                                if (line.Contains("delays") && line.Contains("dsn"))
                                {
                                    table[ID].Delays = fields[10].Remove(0, 7);
                                    table[ID].DSN = fields[11].Remove(0, 4);
                                    table[ID].Status = fields[12].Remove(0, 7);
                                }
                                else
                                {
                                    table[ID].Status = fields[10].Remove(0, 7);
                                }
                            }
                        }
                        else if (fields[6].StartsWith("removed", StringComparison.Ordinal))
                        {
                            // A removed line means the queue is finished with the message, so its
                            // record is emitted now.
                            return SetHit();
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the state for the current ID into current, taking one recipient per call and
        /// using empty strings for fields never seen. It returns false when the ID has no entry,
        /// for example a removed line whose earlier lines were not in the log.
        /// </summary>
        private bool SetHit()
        {
            if (table.ContainsKey(ID))
            {
                // Connect table values to their variables
                current.DateTime = table[ID].DateTime;
                //Setting Multiple recipient if any
                current.Recipient = "";
                if (table[ID].Recipient != null && table[ID].Recipient.Count > 0)
                {
                    //Support for multiple recipients
                    current.Recipient = table[ID].Recipient[0];
                    // The emitted recipient is removed, so a message with three recipients
                    // produces three records over three calls.
                    table[ID].Recipient.RemoveAt(0);
                }
                if (table[ID].Sender != null)
                    current.Sender = table[ID].Sender;
                else
                    current.Sender = "";
                if (table[ID].Delays != null)
                    current.Delays = table[ID].Delays;
                else
                    current.Delays = "";
                if (table[ID].MessageID != null)
                    current.MessageID = table[ID].MessageID;
                else
                    current.MessageID = "";
                if (table[ID].Status != null)
                    current.Status = table[ID].Status;
                else
                    current.Status = "";
                if (table[ID].DSN != null)
                    current.DSN = table[ID].DSN;
                else
                    current.DSN = "";
                if (table[ID].Relay != null)
                    current.Relay = table[ID].Relay;
                else
                    current.Relay = "";
                if (table[ID].ConnectionReuse != null)
                    current.ConnectionReuse = table[ID].ConnectionReuse;
                else
                    current.ConnectionReuse = "";
                current.ClientIP = table[ID].ClientIP;
                current.NumberRecipients = table[ID].NumberRecipients;
                current.Delay = table[ID].Delay;
                current.Size = table[ID].Size;
                // Subject
                current.Subject = "";
                // Set multiple hits if more recipients; these are recipients after an orig_to
                MultiHits = table[ID].Recipient != null && table[ID].Recipient.Count > 0;
                // The entry is dropped only after its last recipient has been emitted, which also
                // ends MultiHits.
                if (!MultiHits)
                    table.Remove(ID);
                return true;
            }
            return false;
        }

        #endregion
    }
}
