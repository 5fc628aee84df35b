/*
 * Rebuilds mail delivery records from a mail server log by joining lines that arrive separately.
 * SMTPD lines describe an incoming session and fill a ServerState per session context, and SMTP
 * lines describe a delivery and fill a MailState per delivery context. spoolTable links a spool
 * file name to the session that wrote it. When a delivery reports finished, SetCurrent uses its
 * spool name to find the session, and SetTables copies both into the reused schema record, one
 * record per recipient. Once no line is pending, More and FoundHit keep draining the tables, so
 * sessions and deliveries that never joined still produce records.
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using System.Collections.Generic;

#pragma warning disable CS0618
        [Serializable()]
    [FormatInfo("Ipswitch", "iMail Server", "")]
    [FormatSchema(typeof(Schemas.iMailServerSchema))]
    public class iMailServer : TextFormat
    {
        /// <summary>
        /// Single record reused for every output; SetTables overwrites it in place on each call.
        /// </summary>
        protected Schemas.iMailServerSchema current;
        public iMailServer()
        {
        }

        public override object Current
        {
            get { return current; }
        }

        /// <summary>
        /// Per-session state gathered from SMTPD lines sharing one context. Connect supplies the
        /// time and addresses, HELO or EHLO the remote name, and later lines the sender,
        /// recipients, spool file and error text.
        /// </summary>
        private class ServerState
        {
            public DateTime DateTime = DateTime.MinValue;
            public System.Net.IPAddress ServerIP = System.Net.IPAddress.Any;
            public System.Net.IPAddress ConnectServerIP = System.Net.IPAddress.Any;
            public int ConnectServerPort;
            public string ConnectServerName = "";
            public string Sender = "";
            public List<string> Recipients = new List<string>();
            public string SpoolFilename = "";
            public long SpoolFileSize;
            public List<string> Messages = new List<string>();
            public List<string> InvalidUsers = new List<string>();
        }

        /// <summary>
        /// Per-delivery state gathered from SMTP lines sharing one context, from the processing
        /// line through the deliver lines to finished.
        /// </summary>
        private class MailState
        {
            public long MailSize;
            public int StatusCode;
            public string SpoolFilename = "";
            public string Status = "";
            public string User = "";
            public string MailDomain = "";
            public List<string> Messages = new List<string>();
        }

        /// <summary>
        /// Session context mapped to its ServerState; an entry stays until its last recipient has
        /// been emitted.
        /// </summary>
        private Dictionary<string, ServerState> serverTable;
        /// <summary>
        /// Delivery context mapped to its MailState; an entry is removed once its record is emitted
        /// with no further recipients pending.
        /// </summary>
        private Dictionary<string, MailState> mailTable;
        /// <summary>
        /// Spool file name, after its leading letter is changed to 'Q', mapped to the session
        /// context that wrote it. This map is the join between a delivery and its session.
        /// </summary>
        private Dictionary<string, string> spoolTable;
        /// <summary>
        /// Scratch list that SetTables clears and refills with session messages, then delivery
        /// messages, to build ErrorMessage.
        /// </summary>
        private List<string> messages = new List<string>();

        public override bool Open()
        {
            current = new Schemas.iMailServerSchema();
            serverTable = new Dictionary<string, ServerState>();
            mailTable = new Dictionary<string, MailState>();
            spoolTable = new Dictionary<string, string>();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
            serverTable = null;
            mailTable = null;
            spoolTable = null;
            messages.Clear();
            messages = null;
        }

        /// <summary>
        /// Accepts the stream when the base check passes, and otherwise only when its first line is
        /// not an XML declaration, the reverse of the XML format's test. Read errors are logged and
        /// reject the stream.
        /// </summary>
        public override bool Detect()
        {
            if (base.Detect())
            {
                return true;
            }

            try
            {
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(GetStream()))
                {
                    return !(streamReader.ReadLine().StartsWith("<?xml version=\"", StringComparison.Ordinal));
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            // Only lines naming SMTP or POP3D are considered; everything else returns false and
            // produces no record.
            if (!line.Contains("SMTP") && !line.Contains("POP3D"))
            {
                return false;
            }

            //imail states it delimits key/value with a tab, but it does not appear to be the case
            string[] sa = LoaderSupport.ExtractStrings(line, "\t");
            System.Net.IPAddress addr;
            long l;
            // A line without tabs is re-split on spaces into a five-slot array with only date,
            // time and message filled. Slots 2 and 3 stay null, and later code reads only slots 0,
            // 1 and 4.
            if (sa.Length == 1)
            {
                string[] sa2 = LoaderSupport.ExtractStrings(line, " ");
                sa = new string[5];
                // In this layout the first token is a month and day such as "09:18". The current
                // year is prefixed and the colons become slashes, giving "<year>/09/18", and the
                // time gains ":00" seconds.
                if (sa2[0].Contains(":"))
                {
                    sa[0] = sa2[0].Insert(0, DateTime.Now.Year + "/").Replace(':', '/');
                    sa[1] = sa2[1] + ":00";
                    if (sa2[2].StartsWith("SMTPD", StringComparison.Ordinal))
                    {
                        // A space is inserted before the first '(' so that text joined to it
                        // splits into separate tokens, and the message is taken from "SMTPD"
                        // onward.
                        sa[4] = line
                            .Insert(line.IndexOf('('), " ")
                            .Substring(line.IndexOf("SMTPD", StringComparison.Ordinal));
                    }
                    else if (sa2[2].StartsWith("SMTP-", StringComparison.Ordinal))
                    {
                        // "SMTP-" becomes "SMTP " so that the word after the dash becomes its own
                        // token in the SMTP branch.
                        sa[4] = line
                            .Replace("SMTP-", "SMTP ")
                            .Substring(line.IndexOf("SMTP", StringComparison.Ordinal));
                        Console.WriteLine();
                    }
                    else if (sa2[2].StartsWith("POP3D", StringComparison.Ordinal))
                    {
                        sa[4] = line.Substring(line.IndexOf("POP3D", StringComparison.Ordinal));
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // In the compact layout "20060918" becomes "2006/09/18" and "142058" becomes
                    // "14:20:58". The tenth token names the service and the message is cut from
                    // that name onward; lines with ten or fewer tokens are dropped.
                    sa[0] = sa2[0].Insert(4, "/").Insert(7, "/");
                    sa[1] = sa2[1].Insert(2, ":").Insert(5, ":");
                    if (sa2.Length > 10)
                    {
                        switch (sa2[9])
                        {
                            case "POP3D":
                                sa[4] = line.Substring(line.IndexOf("POP3D", StringComparison.Ordinal));
                                break;
                            case "SMTPD":
                                sa[4] = line.Substring(line.IndexOf("SMTPD", StringComparison.Ordinal));
                                break;
                            case "SMTP":
                                sa[4] = line.Substring(line.IndexOf("SMTP", StringComparison.Ordinal));
                                break;
                            default:
                                return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // i now have 5 strings:
            // 0: date
            // 1: time
            // 2: server being logged
            // 3: context (app flag ie: ID)
            // 4: msg

            if (sa[4].StartsWith("POP3D", StringComparison.Ordinal))
            {
                // POP3D lines are recognised but yield nothing.
                return false;
            }

            if (sa[4].StartsWith("SMTPD", StringComparison.Ordinal))
            {
                //server events are easy to track given a few conditionals the queue
                //will guarantee order, so the connect, who, from, to, messages will
                //all be contiguous in the log and will have the same context (sa[3])
                string[] date = LoaderSupport.ExtractStrings(sa[4], " ");
                // The second token is the session context shared by all lines of one session, and
                // lines whose context is "(queue" are skipped.
                string context = date[1];
                if (context == "(queue")
                {
                    return false;
                }

                //this looks ugly, but its the easiest to understand
                switch (date[3].ToLower())
                {
                    ////////////////////////////////////////////
                    // if its a connect we want to make 
                    // a server tag for it
                    case "connect":
                        // The fourth token, compared in lower case, picks the action. A connect
                        // line carries the local address in brackets as the third token, the
                        // remote address as the fifth and the remote port as the seventh. A repeat
                        // connect on the same context overwrites the existing entry.
                        if (!serverTable.ContainsKey(context))
                        {
                            ServerState s = new ServerState();
                            serverTable.Add(context, s);
                        }
                        DateTime tempDateTime;
                        LoaderSupport.TryDateTime(sa[0] + " " + sa[1], out tempDateTime);
                        serverTable[context].DateTime = tempDateTime;
                        if (!System.Net.IPAddress.TryParse(date[2].Trim(new char[] { '[', ']' }), out addr))
                        {
                            return Issues.AddIssue("ServerIP", date[2].Trim(new char[] { '[', ']' }), line);
                        }
                        else
                        {
                            serverTable[context].ServerIP = addr;
                        }

                        if (!System.Net.IPAddress.TryParse(date[4], out addr))
                        {
                            return Issues.AddIssue("RemoteServerIP", date[4], line);
                        }
                        else
                        {
                            serverTable[context].ConnectServerIP = addr;
                        }

                        int i;
                        if (!Int32.TryParse(date[6], out i))
                        {
                            return Issues.AddIssue("RemoteServerPort", date[6], line);
                        }
                        else
                        {
                            serverTable[context].ConnectServerPort = i;
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if its a helo or ehlo we want to look up
                        // the server tag and log the conenct BY domain
                    case "helo":
                        //fall through to next label (ehlo)
                    case "ehlo":
                        // A HELO or EHLO line whose context has no connect entry is ignored;
                        // otherwise the fifth token, without brackets, becomes the remote server
                        // name.
                        if (serverTable.ContainsKey(context))
                        {
                            serverTable[context].ConnectServerName = date[4].Trim(new char[] { '[', ']' });
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if its a mail from: or a who: log the 
                        // sender and create the entry in the table
                    case "mail":
                        // A mail line for an unknown context is dropped, and each later mail line
                        // on the same context replaces the sender.
                        if (serverTable.ContainsKey(context))
                        {
                            //with six or more tokens the sender is the sixth one,
                            //otherwise it follows the last '<' of the fifth one
                            if (date.Length >= 6)
                            {
                                serverTable[context].Sender = date[5].Trim(new char[] { '<', '>' });
                            }
                            else
                            {
                                serverTable[context].Sender =
                                    date[4].Substring(date[4].LastIndexOf('<')).Trim(new char[] { '<', '>' });
                            }
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if its a rcpt log that in the table
                    case "rcpt":
                        // Recipients are read by token count. With six tokens the sixth is the
                        // address, with seven the sixth and seventh are joined, and otherwise the
                        // address follows the last '<' of the fifth token. Any line mentioning
                        // ORCPT or NOTIFY uses the fifth-token rule. Each recipient is appended,
                        // so one session can hold several.
                        if (!serverTable.ContainsKey(context))
                        {
                            return false;
                        }

                        //gotta look at the string length since recipients can carry
                        //extra parameters such as ORCPT or NOTIFY
                        if (date.Length == 6)
                        {
                            //hack
                            if ((line.Contains("ORCPT")) || (line.Contains("NOTIFY")))
                            {
                                serverTable[context].Recipients.Add(
                                    date[4].Substring(date[4].LastIndexOf('<')).Trim(new char[] { '<', '>' }));
                            }
                            else
                            {
                                serverTable[context].Recipients.Add(date[5].Trim(new char[] { '<', '>' }));
                            }
                        }
                        else if (date.Length == 7)
                        {
                            //hack
                            if ((line.Contains("ORCPT")) || (line.Contains("NOTIFY")))
                            {
                                serverTable[context].Recipients.Add(
                                    date[4].Substring(date[4].LastIndexOf('<')).Trim(new char[] { '<', '>' }));
                            }
                            else
                            {
                                serverTable[context].Recipients.Add((date[5] + date[6]).Trim(new char[] { '<', '>' }));
                            }
                        }
                        else
                        {
                            serverTable[context].Recipients.Add(
                                date[4].Substring(date[4].LastIndexOf('<')).Trim(new char[] { '<', '>' }));
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if it ends with ' unacceptable' log that
                        // as an error message in the server tag
                    case "unacceptable":
                        if (serverTable.ContainsKey(context))
                        {
                            serverTable[context].Messages.Add(sa[4]
                                .Substring(sa[4].IndexOf("unacceptable", StringComparison.Ordinal)));
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if it ends with ' ERR' log that
                        // as an error message in the server tag
                    case "err":
                        if (!serverTable.ContainsKey(context))
                        {
                            return false;
                        }

                        // Lines mentioning "invalid" record the text after the last '<' as an
                        // invalid user. Other ERR lines keep the text from "ERR" on as a message.
                        if (sa[4].Contains("invalid"))
                        {
                            serverTable[context].InvalidUsers.Add(sa[4].Substring(sa[4].LastIndexOf('<') + 1));
                        }
                        else
                        {
                            serverTable[context].Messages.Add(
                                sa[4].Substring(sa[4].IndexOf("ERR", StringComparison.Ordinal)));
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if it ends with ' bogus' log that
                        // as an error message in the server tag
                    case "bogus":
                        if (serverTable.ContainsKey(context))
                        {
                            serverTable[context].Messages.Add(sa[4]
                                .Substring(sa[4].IndexOf("bogus", StringComparison.Ordinal)));
                        }

                        return false;

                        ////////////////////////////////////////////
                        // if its none of the above, and we have a
                        // spool file & size, capture it for this
                        // server tag
                    default:
                        if (!serverTable.ContainsKey(context))
                        {
                            return false;
                        }

                        // When neither the third nor the fourth token contains ':', the line is
                        // kept as a message from the third token's text onward. Otherwise the
                        // fourth token is a spool path and the fifth is its size.
                        if (date[2].IndexOf(':') == -1 && date[3].IndexOf(':') == -1) //we know it isnt a full pathname
                        {
                            serverTable[context].Messages.Add(sa[4]
                                .Substring(sa[4].IndexOf(date[2], StringComparison.Ordinal)));
                        }
                        else
                        {
                            //name the queue file after the spool file for the queue lookup
                            System.IO.FileInfo fi = new System.IO.FileInfo(date[3]);
                            // The first letter of the file name becomes 'Q', so a path like
                            // D:\spool\D1234.SMI is stored as D:\spool\Q1234.SMI. SetCurrent later
                            // matches this name against the SMTP processing line's file.
                            char[] chars = fi.Name.ToCharArray();
                            chars[0] = 'Q';
                            serverTable[context].SpoolFilename = System.IO.Path.Combine(fi.DirectoryName,
                                new string(chars));
                            if (!Int64.TryParse(date[4], out l))
                            {
                                return Issues.AddIssue("SpoolFileSize", date[4], line);
                            }
                            else
                            {
                                serverTable[context].SpoolFileSize = l;
                            }

                            // The first session to claim a spool name keeps the link; later claims
                            // for the same name are not recorded.
                            if (!spoolTable.ContainsKey(serverTable[context].SpoolFilename))
                            {
                                spoolTable.Add(serverTable[context].SpoolFilename, context);
                            }
                        }

                        return false;
                }
            }
            else if (sa[4].StartsWith("SMTP", StringComparison.Ordinal))
            {
                string[] date = LoaderSupport.ExtractStrings(sa[4], " ");
                // Fewer than three tokens leave no keyword to switch on.
                if (date.Length < 3)
                {
                    return false;
                }

                string context = date[1];
                int i;

                switch (date[2])
                {
                    ////////////////////////////////////////////
                    // extract the spool file & create the entry
                    // in the mail table
                    case "processing":
                        // Lines ending ".GSE" are skipped. Otherwise the fourth token becomes the
                        // spool file for this delivery context, creating the entry if needed.
                        if (line.EndsWith(".GSE", StringComparison.Ordinal))
                        {
                            return false;
                        }

                        if (!mailTable.ContainsKey(context))
                        {
                            MailState s = new MailState();
                            mailTable.Add(context, s);
                        }

                        mailTable[context].SpoolFilename = date[3];
                        return false;

                        ////////////////////////////////////////////
                        // log the error with the mail tag, looks
                        // like this:
                        // ERROR: all recipients are invalid, message not queued for this domain
                    case "ERR":
                        if (mailTable.ContainsKey(context))
                        {
                            mailTable[context].Messages.Add(sa[4]
                                .Substring(sa[4].IndexOf("ERR", StringComparison.Ordinal)));
                        }

                        return false;

                        ////////////////////////////////////////////
                        // log the results of the delivery
                    case "ldeliver":
                        //fall through
                    case "rdeliver":
                        //fall through to next label (gdeliver)
                    case "gdeliver":
                        if (!mailTable.ContainsKey(context))
                        {
                            return false;
                        }

                        // Domain and user are the fourth and fifth tokens and the size is the last
                        // token; a later deliver line on the same context overwrites all three.
                        mailTable[context].MailDomain = date[3];
                        mailTable[context].User = date[4];

                        if (!Int64.TryParse(date[date.Length - 1], out l))
                        {
                            return Issues.AddIssue("MailSize", date[date.Length - 1], line);
                        }
                        else
                        {
                            mailTable[context].MailSize = l;
                        }

                        return false;

                        ////////////////////////////////////////////
                        // log the status, return the SchemaBase
                    case "finished":
                        if (!mailTable.ContainsKey(context))
                        {
                            return false;
                        }

                        // The status code follows the last '=' of the last token, so "status=1"
                        // gives 1 and the text "Delivered successfully.".
                        if (!Int32.TryParse(date[date.Length - 1].Substring(date[date.Length - 1].LastIndexOf('=') + 1),
                                out i))
                        {
                            return Issues.AddIssue("StatusCode",
                                date[date.Length - 1].Substring(date[date.Length - 1].LastIndexOf('=') + 1), line);
                        }
                        else
                        {
                            mailTable[context].StatusCode = i;
                            mailTable[context].Status = GetStatus(i);
                        }

                        // This is the only place where parsed data turns into a record during
                        // reading. It happens only when the delivery's spool name is in
                        // spoolTable; otherwise the delivery waits in mailTable for the drain
                        // through FoundHit.
                        return SetCurrent(context);

                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Joins a finished delivery to its session. The delivery's spool name looks up the session
        /// context in spoolTable, and SetTables runs only when each lookup succeeds.
        /// </summary>
        private bool SetCurrent(string key)
        {
            return mailTable.ContainsKey(key) && spoolTable.ContainsKey(mailTable[key].SpoolFilename) 
                && SetTables(spoolTable[mailTable[key].SpoolFilename], key, mailTable[key].SpoolFilename);
        }

        /// <summary>
        /// Fills the reused record from the session and delivery entries named by the keys. A key
        /// that is absent from its table, including an empty one, leaves that half unwritten.
        /// </summary>
        private bool SetTables(string serverKey, string mailKey, string spoolKey)
        {
            messages.Clear();

            if (serverTable.ContainsKey(serverKey))
            {
                current.ConnectServerIP = serverTable[serverKey].ConnectServerIP;
                current.ConnectServerName = serverTable[serverKey].ConnectServerName;
                current.DateTime = serverTable[serverKey].DateTime;
                current.Sender = serverTable[serverKey].Sender;
                current.ServerIP = serverTable[serverKey].ServerIP;
                current.ConnectServerPort = serverTable[serverKey].ConnectServerPort;
                current.SpoolFilename = serverTable[serverKey].SpoolFilename;
                current.SpoolFileSize = serverTable[serverKey].SpoolFileSize;
                current.InvalidUsers = serverTable[serverKey].InvalidUsers.ToArray();
                // Each call takes one recipient. MultiHits stays true while more remain, which
                // keeps all three table entries alive so the next call emits the next recipient
                // with the same session and delivery data. Example: three recipients give three
                // records, and the first two set MultiHits true.
                if (serverTable[serverKey].Recipients.Count > 0)
                {
                    current.Recipient = serverTable[serverKey].Recipients[0];
                    serverTable[serverKey].Recipients.RemoveAt(0);
                    if (serverTable[serverKey].Recipients.Count > 0)
                    {
                        MultiHits = true;
                    }
                    else
                    {
                        MultiHits = false;
                    }
                }
                else
                {
                    MultiHits = false;
                }

                // Session messages go first, delivery messages follow, and together they form
                // ErrorMessage.
                foreach (string s in serverTable[serverKey].Messages)
                {
                    messages.Add(s);
                }

                //clean up memory
                if (!MultiHits)
                {
                    // The session entry is dropped once no recipients remain to emit.
                    serverTable.Remove(serverKey);
                }
            }

            if (mailTable.ContainsKey(mailKey))
            {
                current.Status = mailTable[mailKey].Status;
                current.StatusCode = mailTable[mailKey].StatusCode;
                current.MailSize = mailTable[mailKey].MailSize;
                current.User = mailTable[mailKey].User;
                current.MailDomain = mailTable[mailKey].MailDomain;

                foreach (string s in mailTable[mailKey].Messages)
                {
                    messages.Add(s);
                }

                if (!MultiHits)
                {
                    //clean up memory
                    mailTable.Remove(mailKey);
                }
            }

            //fill in the blanks
            current.TimeOffset = TimeSpan.Zero;
            // Subject and TimeOffset are not taken from this log and are always set to empty and
            // zero.
            current.Subject = "";
            current.ErrorMessage = messages.ToArray();

            if (!MultiHits && spoolTable.ContainsKey(spoolKey))
            {
                //clean up memory
                spoolTable.Remove(spoolKey);
            }

            return true;
        }


        /// <summary>
        /// Maps the delivery status code to text; codes other than 0 to 3 give an empty string.
        /// </summary>
        private string GetStatus(int statusCode)
        {
            switch (statusCode)
            {
                case 0:
                    return "Unknown failure.";
                case 1:
                    return "Delivered successfully.";
                case 2:
                    return "Failed delivery and returned to sender with error.";
                case 3:
                    return "Failed to deliver on this attempt; queued for later delivery.";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Stays true after the stream ends while either table still holds entries, so FoundHit
        /// keeps being called to flush them.
        /// </summary>
        public override bool More()
        {
            return (base.More() || (serverTable.Count > 0 || mailTable.Count > 0));
        }

        public override bool FoundHit()
        {
            // While a line is pending, the base class handles it through Parse. Once logLine is
            // null, leftover table entries are emitted one per call.
            if (logLine != null)
            {
                return base.FoundHit();
            }

            string s = DictionaryKey();
            return s != null ? DumpCurrent(s) : false;
        }

        //just returns a value from the dictionary
        private string DictionaryKey()
        {
            // Returns any one key, from the session table first and then from the delivery table,
            // or null when both are empty. Dictionary key order is not defined, so which leftover
            // comes first is not fixed.
            if (serverTable.Count > 0)
            {
                foreach (string s in serverTable.Keys)
                {
                    return s;
                }
            }

            if (mailTable.Count > 0)
            {
                foreach (string s in mailTable.Keys)
                {
                    return s;
                }
            }

            return null;
        }

        //know how to set the current item when given a key
        private bool DumpCurrent(string key)
        {
            // A leftover session with a spool name is paired with a delivery whose spool name
            // equals its own. If none matches, or the session has no spool name, it is emitted
            // alone. A key found only in the delivery table is emitted without session data.
            if (serverTable.ContainsKey(key))
            {
                if (!String.IsNullOrEmpty( serverTable[key].SpoolFilename))
                {
                    foreach (string s in mailTable.Keys)
                    {
                        if (serverTable[key].SpoolFilename == mailTable[s].SpoolFilename)
                        {
                            return SetTables(key, s, serverTable[key].SpoolFilename);
                        }
                    }

                    return SetTables(key, "", "");
                }
                else
                {
                    return SetTables(key, "", "");
                }
            }
            else if (mailTable.ContainsKey(key))
            {
                return SetTables("", key, "");
            }

            return false;
        }
    }
}
