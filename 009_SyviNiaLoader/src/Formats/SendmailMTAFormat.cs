/*
 * Sendmail syslog lines are turned into one record per delivery by collecting the fields of each
 * queue ID across several lines in a table of MTAMailState objects. A line with a from= token
 * fills in the sender side, and a to= line copies the collected state into the shared current
 * schema and reports a record. A set of seen queue-ID-plus-token strings drops repeated lines.
 * When a to= token lists several recipients, the extra ones are queued and handed out one per
 * later Parse call while MultiHits is set. Open must run before Parse, because it creates the
 * collections that Parse uses and Close clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// This class represents the stat of each mail
    /// </summary>
    public class MTAMailState
    {
        /// <summary>
        /// Numeric fields start at zero; together with the defaults below, each property stays at
        /// its default until a line for the same queue ID supplies it.
        /// </summary>
        internal int Class, NumRcpts, Priority, Size, RejectCode;
        internal DateTime DateTime = DateTime.MinValue;
        internal string Daemon = "";
        internal TimeSpan Delay = TimeSpan.Zero;
        internal string DSN = "";
        internal string Mailer = "";
        internal string MessageID = "";
        internal string Protocol = "";
        internal string SenderRelay = "";
        internal IPAddress SenderRelayIP = IPAddress.Any;
        internal string RecipRelay = "";
        internal IPAddress RecipRelayIP = IPAddress.Any;
        internal string Status = "";
        internal TimeSpan XDelay = TimeSpan.Zero;
        internal string StatusMessage = "";
        internal string ServerName = "";
        internal bool IsNotice = false;
        internal string RuleSet = "";
        internal string Sender = "";
        internal string Recipient = "";
    }

    /// <summary>
    /// Class to represent the Sendmail MTA format.
    /// </summary>
    [Serializable, FormatInfo("Sendmail", "Mail Transfer Agent")]
    [FormatSchema(typeof(Schemas.SendmailMTASchema))]
    public class SendmailMTA : TextFormat
    {
        /// <summary>
        /// Keyed by the raw queue-ID token including its trailing colon, for example "abc123:"; an
        /// entry lives until PopulateCurrent removes it.
        /// </summary>
        private Dictionary<string, MTAMailState> table;
        /// <summary>
        /// Used as a set: the key is queue ID plus first message token, and the value is always
        /// null.
        /// </summary>
        private Dictionary<string, object> existList;
        /// <summary>
        /// Recipients still to be reported from a to= token that listed several, in their original
        /// order.
        /// </summary>
        private List<string> sendList;

        /// <summary>
        /// Current log stream.
        /// </summary>
        protected Schemas.SendmailMTASchema current;

        #region Current Information

        /// <summary>
        /// Gets the current schema of the Log File.
        /// </summary>
        /// <value>The current log schema.</value>
        public override object Current
        {
            get { return current; }
        }
        #endregion

        /// <summary>
        /// Opens the log file and indexes the fields.
        /// </summary>
        /// <returns><b>True</b> if successful; otherwise, <b>false</b>.</returns>
        public override bool Open()
        {
            current = new Schemas.SendmailMTASchema();
            table = new Dictionary<string, MTAMailState>();
            existList = new Dictionary<string, object>();
            sendList = new List<string>();

            return base.Open();
        }

        /// <summary>
        /// Closes the log file.
        /// </summary>
        public override void Close()
        {
            base.Close();

            current = null;
            table = null;
            existList = null;
            sendList = null;
        }

        /// <summary>
        /// Detects the Sendmail format.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (var sr = new StreamReader(this.GetStream()))
                {
                    var LogLine = sr.ReadLine();

                    // Up to five lines are checked for any of the three markers. A file with fewer
                    // lines than are read ends in the catch block, which records the exception and
                    // returns false.
                    bool tag = false;
                    for (int i = 0; i < 5; i++)
                    {
                        if (LogLine.Contains("sendmail") || LogLine.Contains("sm-mta") || LogLine.Contains("mailscanner"))
                        {
                            tag = true;
                            break;
                        }
                        LogLine = sr.ReadLine();
                    }

                    return tag;
                }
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
            // While recipients are queued, the incoming line is not parsed; only Recipient
            // changes, so every other field of current keeps the values from the preceding record.
            if (MultiHits)
            {
                current.Recipient = sendList[0];
                sendList.RemoveAt(0);

                if (sendList.Count == 0)
                    MultiHits = false;

                return true;
            }

            // Splitting on ", " leaves the syslog header and first message token together in
            // vals[0], with each following key=value pair in its own element.
            string[] vals = LoaderSupport.ExtractStrings(line, ", ");

            if (vals.Length < 3)
                return false;

            // A single-digit day is padded with an extra space in syslog, so "Jan  5" is reduced
            // to "Jan 5" to keep the positions of the space-split tokens stable.
            vals[0] = vals[0].Replace("  ", " ");
            string[] time = LoaderSupport.ExtractStrings(vals[0], " ");

            // Lines without a bracketed field at position 5 get two empty values and a "mail.info"
            // facility inserted at positions 5 to 7, so the queue ID is read from position 8 in
            // both layouts. Example: "Jan 5 10:00:00 host sendmail[12]: abc123: from=<a>" gives
            // time[8] "abc123:" and time[9] "from=<a>".
            if (!time[5].StartsWith("[", StringComparison.Ordinal))
            {
                time = LoaderSupport.InsertAField(time, 5, "");
                time = LoaderSupport.InsertAField(time, 6, "");
                time = LoaderSupport.InsertAField(time, 7, "mail.info");
            }

            string key = time[8];                             //Key on Session ID

            // Lines not yet given a queue ID, and lines whose token lacks a colon, carry no key to
            // collect under and are skipped.
            if (key.StartsWith("NOQUEUE:", StringComparison.Ordinal) || !key.Contains(":"))
                return false;

            // With the example above the filter key is "abc123:from=<a>", so a second identical
            // from= line for that queue ID is ignored; entries are never removed before Close.
            if (existList.ContainsKey(key + time[9]))        //Filter duplicate records...
                return false;

            existList.Add(key + time[9], null);

            int num;
            IPAddress ip;
            TimeSpan span;
            DateTime LogDateTime;

            if (!table.ContainsKey(key))
            {
                var state = new MTAMailState();
                table.Add(key, state);
            }

            // The date is assembled as day, month, current year and time of day, because syslog
            // lines carry no year.
            LoaderSupport.TryDateTime(time[1] + " " + time[0] + " " + DateTime.Now.Year + " " + time[2], out LogDateTime);
            table[key].DateTime = LogDateTime;
            table[key].ServerName = time[3];

            // Only from= and to= lines have their comma-separated key=value pairs examined;
            // vals[0] also contains an "=", but its key is the whole header text and matches no
            // case.
            if (time[9].StartsWith("from=", StringComparison.Ordinal) || time[9].StartsWith("to=", StringComparison.Ordinal))
            {
                // Set once stat= has been handled, because the status text can itself contain ",
                // "; every later element is then appended to StatusMessage instead of being read
                // as a key.
                bool first = false;

                foreach (string val in vals)
                {
                    string key2;
                    if (first)
                    {
                        table[key].StatusMessage += ", " + val;
                        key2 = "";
                    }
                    else if (val.Contains("="))
                        key2 = val.Substring(0, val.IndexOf('='));
                    else
                        key2 = "";

                    switch (key2)
                    {
                        // Each Substring offset equals the length of the key plus "=", for example
                        // 5 for "size=" and 7 for "nrcpts=".
                        case "size":
                            if (!int.TryParse(val.Substring(5), out num))
                                return Issues.AddIssue("Size", val.Substring(5), line);
                            else
                                table[key].Size = num;
                            break;
                        case "class":
                            if (!int.TryParse(val.Substring(6), out num))
                                return Issues.AddIssue("Class", val.Substring(6), line);
                            else
                                table[key].Class = num;
                            break;
                        case "nrcpts":
                            if (!int.TryParse(val.Substring(7), out num))
                                return Issues.AddIssue("NumRcpts", val.Substring(7), line);
                            else
                                table[key].NumRcpts = num;
                            break;
                        case "proto":
                            table[key].Protocol = val.Substring(6);
                            break;
                        case "daemon":
                            table[key].Daemon = val.Substring(7);
                            break;
                        case "msgid":
                            table[key].MessageID = val.Substring(6).Trim(new char[] { '<', '>' });
                            break;
                        case "pri":
                            if (!int.TryParse(val.Substring(4), out num))
                                return Issues.AddIssue("Priority", val.Substring(4), line);
                            else
                                table[key].Priority = num;
                            break;
                        case "delay":
                            // For a value such as "delay=1+00:00:05" only the text after the '+'
                            // is given to TimeSpan.TryParse.
                            if (val.Contains("+"))
                            {
                                if (!TimeSpan.TryParse(val.Substring(val.IndexOf('+') + 1), out span))
                                    return Issues.AddIssue("Delay", val.Substring(8), line);
                                else
                                    table[key].Delay = span;
                            }
                            else
                            {
                                if (!TimeSpan.TryParse(val.Substring(6), out span))
                                    return Issues.AddIssue("Delay", val.Substring(6), line);
                                else
                                    table[key].Delay = span;
                            }
                            break;
                        case "xdelay":
                            if (!TimeSpan.TryParse(val.Substring(7), out span))
                                return Issues.AddIssue("XDelay", val.Substring(7), line);
                            else
                                table[key].XDelay = span;
                            break;
                        case "mailer":
                            table[key].Mailer = val.Substring(7);
                            break;
                        case "dsn":
                            table[key].DSN = val.Substring(4);
                            break;
                        // The code is read from after "reject=" up to the first space, so
                        // "reject=550 5.7.1 text" yields 550.
                        case "reject":
                            if (!int.TryParse(val.Substring(7, val.IndexOf(' ') - 7), out num))
                                return Issues.AddIssue("RejectCode", val.Substring(7, val.IndexOf(' ') - 7), line);
                            else
                                table[key].RejectCode = num;
                            break;
                        case "stat":
                            string[] val2 = LoaderSupport.ExtractStrings(val, " ");
                            if (val2.Length > 0 && val2[0].Length > 5)
                            {
                                // A status starting with a lower-case letter or containing '<' is
                                // kept whole as the message; otherwise the first word becomes
                                // Status and the rest is split into a code and a message.
                                if (char.IsLower(val2[0].Substring(5)[0]) || val2[0].Contains("<"))
                                    table[key].StatusMessage = val.Substring(5);
                                else
                                {
                                    table[key].Status = val2[0].Substring(5).TrimEnd(new char[] { ':' });

                                    if (val2.Length > 1)
                                    {
                                        int x = 1;
                                        if (val2[1].Length > 0 && char.IsDigit(val2[1][0]))
                                        {
                                            // A code joined to its detail by a dash is split in
                                            // two. Example: "stat=Deferred: 451-4.3.0 busy"
                                            // becomes ["stat=Deferred:", "451", "4.3.0", "busy"],
                                            // giving Status "Deferred", RejectCode 451 and, since
                                            // "4.3.0" starts with a digit, StatusMessage "busy".
                                            if (val2[1].Contains("-"))
                                            {
                                                string[] tEntry = val2[1].Split(new char[] { '-' }, 2);
                                                val2[1] = tEntry[0];
                                                val2 = LoaderSupport.InsertAField(val2, 2, tEntry[1]);
                                            }

                                            x = 2;
                                            if (!int.TryParse(val2[1], out num))
                                                return Issues.AddIssue("RejectCode", val2[1], line);
                                            else
                                                table[key].RejectCode = num;

                                            if (char.IsDigit(val2[2][0]) && !time[9].StartsWith("[", StringComparison.Ordinal))
                                                x = 3;
                                        }
                                        // x marks the first word of the message: 1 when no numeric
                                        // code follows the status, 2 after a code, 3 after a code
                                        // and a dotted detail.
                                        var sb = new StringBuilder();
                                        for (; x < val2.Length; x++)
                                            sb.Append(val2[x]).Append(" ");
                                        table[key].StatusMessage = sb.ToString().Trim();
                                    }
                                }
                            }
                            else
                                table[key].StatusMessage = "";

                            first = true;
                            break;
                        case "relay":
                            if (val.Contains("["))
                            {
                                // For a sender the host name is the text between "relay=" and '[',
                                // taken without trimming, and the address is the text inside the
                                // brackets.
                                if (time[9].StartsWith("from=", StringComparison.Ordinal))
                                {
                                    table[key].SenderRelay = val.Substring(6, val.IndexOf('[') - 6);
                                    if (!IPAddress.TryParse(val.Substring(val.IndexOf('['), val.IndexOf(']') - val.IndexOf('[')).Trim(new char[] { '[', ']' }), out ip))
                                        return Issues.AddIssue("SenderRelayIP", val.Substring(val.IndexOf('['), val.IndexOf(']') - val.IndexOf('[')).Trim(new char[] { '[', ']' }), line);
                                    else
                                        table[key].SenderRelayIP = ip;
                                }
                                else if (time[9].StartsWith("to=", StringComparison.Ordinal))
                                {
                                    table[key].RecipRelay = val.Substring(6, val.IndexOf('[') - 6).Trim().TrimEnd(new char[] { '.' });

                                    if (val.Substring(6).StartsWith("[", StringComparison.Ordinal))
                                    {
                                        if (!IPAddress.TryParse(val.Substring(val.IndexOf('[') + 1, val.IndexOf(']') - 6).TrimEnd(new char[] { ']' }), out ip))
                                            return Issues.AddIssue("RecipRelayIP", val.Substring(val.IndexOf('[') + 1, val.IndexOf(']') - 6).TrimEnd(new char[] { ']' }), line);
                                        else
                                            table[key].RecipRelayIP = ip;
                                    }
                                    else
                                    {
                                        if (!IPAddress.TryParse(val.Substring(val.IndexOf('[') + 1).Trim(new char[] { '[', ']' }), out ip))
                                            return Issues.AddIssue("RecipRelayIP", val.Substring(val.IndexOf('[') + 1).Trim(new char[] { '[', ']' }), line);
                                        else
                                            table[key].RecipRelayIP = ip;
                                    }
                                }
                            }
                            else
                            {
                                if (time[9].StartsWith("from=", StringComparison.Ordinal))
                                    table[key].SenderRelay = val.Substring(6);
                                else if (time[9].StartsWith("to=", StringComparison.Ordinal))
                                {
                                    table[key].RecipRelay = val.Substring(6).Trim().TrimEnd(new char[] { '.' });

                                    // A relay value without brackets that starts with a digit is
                                    // split on dots, and with more than four parts the first four
                                    // form the address: "10.1.2.3.x" gives 10.1.2.3. With four
                                    // parts or fewer, RecipRelayIP keeps its previous value.
                                    if (char.IsDigit(val.Substring(6)[0]))
                                    {
                                        string[] tHold = LoaderSupport.ExtractStrings(val.Substring(6), ".");

                                        if (tHold.Length > 4)
                                        {
                                            string newHold = "";

                                            for (int i = 0; i < 4; i++)
                                                newHold += tHold[i] + ".";

                                            if (!IPAddress.TryParse(newHold.TrimEnd(new char[] { '.' }), out ip))
                                                return Issues.AddIssue("RecipRelayIP", newHold.TrimEnd(new char[] { '.' }), line);
                                            else
                                                table[key].RecipRelayIP = ip;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            // A from= line only adds the sender; it produces a record just when a notice for the
            // same queue ID arrived first, otherwise the state waits for a to= line.
            if (time[9].StartsWith("from=", StringComparison.Ordinal))
            {
                table[key].Sender = time[9].Substring(5).Trim(new char[] { '<', '>' });

                if (table[key].IsNotice)
                    return PopulateCurrent(key);
            }
            else if (time[9].StartsWith("to=", StringComparison.Ordinal))
            {
                string[] recips = null;

                // Split up the multiple to= lines...
                if (time[9].Contains(","))
                {
                    // The to= token can hold several comma-joined recipients because the earlier
                    // split needs ", " with a space. Each one is queued with its angle brackets
                    // trimmed, then the first is taken back out for this record.
                    recips = LoaderSupport.ExtractStrings(time[9].Substring(3), ",");

                    if (recips != null && recips.Length > 0)
                    {
                        foreach (string rec in recips)
                        {
                            table[key].Recipient = rec.Trim(new char[] { '<', '>' });
                            sendList.Add(rec.Trim(new char[] { '<', '>' }));
                        }

                        table[key].Recipient = sendList[0];
                        sendList.RemoveAt(0);

                        // Setting this before PopulateCurrent keeps the table entry, and makes the
                        // following Parse calls report the remaining queued recipients.
                        MultiHits = true;
                    }
                }
                else
                    table[key].Recipient = time[9].Substring(3).Trim(new char[] { '<', '>' }).Trim();

                return PopulateCurrent(key);
            }
            else if (time[7].StartsWith("mail.notice", StringComparison.Ordinal))
            {
                // Only lines whose facility field reads "mail.notice" get here; lines that needed
                // the inserted "mail.info" never match. A free-text notice stores the remaining
                // tokens as the message and produces no record yet.
                if (!time[9].StartsWith("ruleset=", StringComparison.Ordinal) && !time[9].StartsWith("[", StringComparison.Ordinal))
                {
                    var sb = new StringBuilder();

                    for (int i = 9; i < time.Length; i++)
                        sb.Append(time[i]).Append(" ");

                    table[key].StatusMessage = sb.ToString().Trim();
                    table[key].IsNotice = true;
                    return false;
                }
                else
                {
                    // The rule-set name follows "ruleset=", and the message is taken from the
                    // fourth comma-separated element, starting at its second space.
                    table[key].RuleSet = time[9].Substring(8);
                    table[key].StatusMessage = vals[3].Substring(vals[3].IndexOf(' ', vals[3].IndexOf(' ') + 1));
                    table[key].IsNotice = true;
                }
            }

            // Every other kind of line only updates the collected state for its queue ID and
            // reports no record.
            return false;
        }

        /// <summary>
        /// Copies the collected state for one queue ID into the shared current schema and returns
        /// true so the caller takes it as a record; Subject and TimeOffset are always reset because
        /// no line supplies them.
        /// </summary>
        private bool PopulateCurrent(string key)
        {
            current.Class = table[key].Class;
            current.Daemon = table[key].Daemon;
            current.DateTime = table[key].DateTime;
            current.Delay = table[key].Delay;
            current.DSN = table[key].DSN;
            current.Mailer = table[key].Mailer;
            current.MessageID = table[key].MessageID;
            current.NumRcpts = table[key].NumRcpts;
            current.Priority = table[key].Priority;
            current.Protocol = table[key].Protocol;
            current.Recipient = table[key].Recipient;
            current.RejectCode = table[key].RejectCode;
            current.RecipientRelay = table[key].RecipRelay;
            current.RecipRelayIP = table[key].RecipRelayIP;
            current.SenderRelayIP = table[key].SenderRelayIP;
            current.SenderRelay = table[key].SenderRelay;
            current.RuleSet = table[key].RuleSet;
            current.Sender = table[key].Sender;
            current.ServerName = table[key].ServerName;
            current.Size = table[key].Size;
            current.Status = table[key].Status;
            current.StatusMessage = table[key].StatusMessage;
            current.Subject = "";
            current.TimeOffset = TimeSpan.Zero;
            current.XDelay = table[key].XDelay;

            // While recipients are still queued, the entry is kept. Otherwise it is dropped, so a
            // later line with the same queue ID starts from a fresh MTAMailState, although its
            // filter keys stay in existList.
            if (!MultiHits)
                table.Remove(key);

            return true;
        }
    }
}
