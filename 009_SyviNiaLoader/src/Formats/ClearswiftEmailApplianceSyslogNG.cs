/*
 * Turns syslog-ng mail-transfer lines from a Clearswift email appliance into one record per
 * recipient. Parse splits each line into a syslog header and a comma-separated body keyed by the
 * queue ID before the first colon. It merges that body's name=value fields into an MTAMailState
 * kept in table for that ID. Lines without a to= field only add to that state, while a to= line
 * publishes the merged state through PopulateCurrent. When one to= field lists several recipients,
 * the extras wait in sendList and MultiHits makes the following calls return them one at a time.
 * Open creates the shared collections and Close drops them.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using JetBrains.Annotations;

#endregion

namespace SyviNia.Loader.Formats {
    [PublicAPI]
    [Serializable]
    [FormatInfo("Clearswift", "Email Appliance Syslog-ng", "")]
    [FormatSchema(typeof(ClearswiftEmailSyslogNGSchema))]
    public class ClearswiftEmailApplianceSyslogNG : TextFormat {
        #region Variables

        /// <summary>
        /// The single record instance handed out through Current; each accepted line overwrites its
        /// fields instead of creating a new object.
        /// </summary>
        private ClearswiftEmailSyslogNGSchema current;
        /// <summary>
        /// Recipients still waiting to be emitted from a multi-recipient to= field, in the order
        /// they appeared; the front entry is removed as each is returned.
        /// </summary>
        protected List<string> sendList;
        /// <summary>
        /// Fields gathered so far for each queue ID, so values from earlier lines (such as a from=
        /// line) are still there when a later to= line for the same ID is published.
        /// </summary>
        protected Dictionary<string, MTAMailState> table;
        /// <summary>
        /// Used as a set (values are always null) of queue ID plus first body field, so an
        /// identical repeat line for the same ID is skipped; it is only emptied when Close drops
        /// it.
        /// </summary>
        protected Dictionary<string, object> existList;

        #endregion

        #region Constructors and destructors

        public ClearswiftEmailApplianceSyslogNG() {
        }

        public override object Current {
            get {
                return current;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// All four collections must exist before Parse runs, because Parse reads them without null
        /// checks.
        /// </summary>
        public override bool Open() {
            current = new ClearswiftEmailSyslogNGSchema();
            table = new Dictionary<string, MTAMailState>();
            existList = new Dictionary<string, object>();
            sendList = new List<string>();
            return base.Open();
        }

        public override void Close() {
            base.Close();

            current = null;
            table = null;
            existList = null;
            sendList = null;
        }

        /// <summary>
        /// Looks only at the first line and accepts it if any of the four markers occurs anywhere
        /// in it; any exception while reading is recorded as an Issue and counts as not detected.
        /// </summary>
        public override bool Detect() {
            try {
                using(var sr = new StreamReader(GetStream())) {
                    var line = sr.ReadLine();

                    return line.Contains(" sm-") || line.Contains(" sid-") || line.Contains(" spam") || line.Contains(" appspam");
                }
            }
            catch(Exception e) {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Returns true only when current holds a record to emit, and false for lines that are
        /// skipped or only add state.
        /// </summary>
        protected override bool Parse(string line) {
            var found = false;
            // While recipients are queued, the line is not examined; the next queued address
            // replaces the Recipient and every other field stays as the previous record left it.
            if(MultiHits) {
                current.Recipient = sendList[0];
                sendList.RemoveAt(0);

                if(sendList.Count == 0) {
                    MultiHits = false;
                }
                return true;
            }

            if(line.Contains("NOQUEUE:")) {
                return false;
            }
            // A plain substring test, so a line passes if "from" or "to" appears anywhere, not
            // only as a field name.
            if(!line.Contains("from") && !line.Contains("to")) {
                return false;
            }
            // The text before the first "]: " is the syslog header and the text after it the
            // message body; only lines that end up as exactly these two parts go on.
            var message = LoaderSupport.SplitOnFirst(line, "]: ");
            message = LoaderSupport.RemoveAField(message, 1);
            if(message.Length != 2) {
                return false;
            }

            // Collapses double spaces, as when a single-digit day is padded, so splitting on
            // single spaces still yields month, day and time as the first three tokens.
            message[0] = message[0].Replace("  ", " ");
            var firstPart = LoaderSupport.ExtractStrings(message[0], " ");
            if(firstPart.Length < 3) {
                return false;
            }

            message[1] = message[1].Replace("  ", " ");
            var secondPart = LoaderSupport.ExtractStrings(message[1], ", ");
            if(!secondPart[0].Contains(":")) {
                return false;
            }

            // The queue ID is the text before the first colon of the body; for "abc123:
            // from=<a@b>" the key is "abc123".
            var key = secondPart[0].Substring(0, secondPart[0].IndexOf(':'));

            // Putting the key at index 0 moves the original first field to index 1, where the ID
            // prefix is cut off at the first space, so "abc123: from=<a@b>" becomes "from=<a@b>";
            // the relay case later tests this field to tell from- and to-lines apart.
            secondPart = LoaderSupport.InsertAField(secondPart, 0, key);
            secondPart[1] = secondPart[1].Substring(secondPart[1].IndexOf(' '));
            secondPart[1] = secondPart[1].Trim();

            if(existList.ContainsKey(key + secondPart[1])) {
                return false;
            }
            existList.Add(key + secondPart[1], null);

            //new message
            if(!table.ContainsKey(key)) {
                var mess = new MTAMailState();
                table.Add(key, mess);
            }

            int num;
            var dt = DateTime.MinValue;
            // The header gives month, day and time but no year, so the string is built as "day
            // month currentYear time" with the year of the clock; the parsed value replaces the
            // stored time on every line for this ID.
            LoaderSupport.TryDateTime(firstPart[1] + " " + firstPart[0] + " " + DateTime.Now.Year + " " + firstPart[2], out dt);
            table[key].DateTime = dt;

            IPAddress ip;
            TimeSpan ts;
            var statusMessage = false;
            // Index 0 is the bare key, which normally has no '=' and so matches no case. Once a
            // stat= field has been seen, each later field is added to StatusMessage with ", "
            // between them, because the status text can itself contain commas that the split cut
            // apart.
            foreach(var sValue in secondPart) {
                var sKey = "";
                if(statusMessage) {
                    table[key].StatusMessage += ", " + sValue;
                    continue;
                }
                if(sValue.Contains("=")) {
                    sKey = sValue.Substring(0, sValue.IndexOf('='));
                }
                switch(sKey) {
                    case "from":
                        // Substring(5) drops "from=", and the trim removes the angle brackets
                        // around the address.
                        table[key].Sender = sValue.Substring(5).Trim(new[] { '<', '>' });
                        break;
                    // Fields were split on ", ", so a comma without a following space inside a to=
                    // value separates several recipients.
                    case "to":
                        var rc = new string[0];
                        if(sValue.Contains(",")) {
                            // For "to=<a@x>,<b@y>" the queue becomes a@x, b@y; a@x is published
                            // now and b@y is held for the next call through MultiHits.
                            rc = LoaderSupport.ExtractStrings(sValue.Substring(3), ",");
                            if(rc != null && rc.Length != 0) {
                                foreach(var rcpt in rc) {
                                    var r = rcpt;
                                    table[key].Recipient = r.Trim(new[] { '<', '>' });
                                    sendList.Add(r.Trim(new[] { '<', '>' }));
                                }
                                table[key].Recipient = sendList[0];
                                sendList.RemoveAt(0);
                                MultiHits = true;
                            }
                        } else {
                            table[key].Recipient = sValue.Substring(3).Trim(new[] { '<', '>' }).Trim();
                        }
                        // Only a to= field marks the line as producing a record; a line with only
                        // from= data returns false after storing its fields.
                        found = true;
                        break;
                    // Each Substring offset equals the length of the field name plus '=', so only
                    // the value is parsed; a non-numeric value returns the result of recording an
                    // Issue for that field.
                    case "size":
                        if(!int.TryParse(sValue.Substring(5), out num)) {
                            return Issues.AddIssue("Size", sValue.Substring(5), line);
                        }
                        table[key].Size = num;
                        break;
                    case "class":
                        if(!int.TryParse(sValue.Substring(6), out num)) {
                            return Issues.AddIssue("Class", sValue.Substring(6), line);
                        }
                        table[key].Class = num;
                        break;
                    case "nrcpts":
                        if(!int.TryParse(sValue.Substring(7), out num)) {
                            return Issues.AddIssue("NumRcpts", sValue.Substring(7), line);
                        }
                        table[key].NumRcpts = num;
                        break;
                    case "proto":
                        table[key].Protocol = sValue.Substring(6);
                        break;
                    case "daemon":
                        table[key].Daemon = sValue.Substring(7);
                        break;
                    case "msgid":
                        table[key].MessageID = sValue.Substring(6).Trim(new[] { '<', '>' });
                        break;
                    case "pri":
                        if(!int.TryParse(sValue.Substring(4), out num)) {
                            return Issues.AddIssue("Priority", sValue.Substring(4), line);
                        }
                        table[key].Priority = num;
                        break;
                    // A value containing '+' is read from after the '+', so "delay=1+00:00:05"
                    // parses "00:00:05".
                    case "delay":
                        if(sValue.Contains("+")) {
                            if(!TimeSpan.TryParse(sValue.Substring(sValue.IndexOf('+') + 1), out ts)) {
                                return Issues.AddIssue("Delay", sValue.Substring(8), line);
                            }
                            table[key].Delay = ts;
                            break;
                        }
                        if(!TimeSpan.TryParse(sValue.Substring(6), out ts)) {
                            return Issues.AddIssue("Delay", sValue.Substring(6), line);
                        }
                        table[key].Delay = ts;
                        break;
                    case "xdelay":
                        if(!TimeSpan.TryParse(sValue.Substring(7), out ts)) {
                            return Issues.AddIssue("XDelay", sValue.Substring(7), line);
                        }
                        table[key].XDelay = ts;
                        break;
                    case "mailer":
                        table[key].Mailer = sValue.Substring(7);
                        break;
                    case "dsn":
                        table[key].DSN = sValue.Substring(4);
                        break;
                    // The code is the text between "reject=" and the first space, so "reject=550
                    // 5.7.1 ..." gives 550.
                    case "reject":
                        if(!int.TryParse(sValue.Substring(7, sValue.IndexOf(' ') - 7), out num)) {
                            return Issues.AddIssue("RejectCode", sValue.Substring(7, sValue.IndexOf(' ') - 7), line);
                        }
                        table[key].RejectCode = num;
                        break;
                    // Tokens are split on spaces and token 0 is "stat=Word". If Word starts with a
                    // lower-case letter or token 0 contains '<', the whole text after "stat="
                    // becomes the status message; otherwise Word, minus a trailing colon, is the
                    // Status.
                    case "stat":
                        var rsLine = LoaderSupport.ExtractStrings(sValue, " ");
                        if(rsLine.Length > 0 && rsLine[0].Length > 5) {
                            if(char.IsLower(rsLine[0].Substring(5)[0]) || rsLine[0].Contains("<")) {
                                table[key].StatusMessage = sValue.Substring(5);
                                statusMessage = true;
                                break;
                            }
                            table[key].Status = rsLine[0].Substring(5).TrimEnd(new[] { ':' });
                            if(rsLine.Length > 1) {
                                // This local index is the first token kept for the message and is
                                // not the current field. A leading digit token is the reject code;
                                // a form like "550-5.7.1" is split at its first hyphen and the
                                // remainder inserted as the next token.
                                var current = 1;
                                if(rsLine[1].Length > 0 && char.IsDigit(rsLine[1][0])) {
                                    if(rsLine[1].Contains("-")) {
                                        var combi = rsLine[1].Split(new[] { '-' }, 2);

                                        rsLine[1] = combi[0];
                                        rsLine = LoaderSupport.InsertAField(rsLine, 2, combi[1]);
                                    }
                                    current = 2;
                                    if(!int.TryParse(rsLine[1], out num)) {
                                        return Issues.AddIssue("RejectCode", rsLine[1], line);
                                    }
                                    table[key].RejectCode = num;

                                    // A further token that starts with a digit or '#' is also left
                                    // out of the message. For "stat=Deferred: 421 4.4.2 Connection
                                    // timed out" this gives Status "Deferred", RejectCode 421 and
                                    // StatusMessage "Connection timed out".
                                    if(rsLine.Length > 2 && (char.IsDigit(rsLine[2][0]) || rsLine[2].StartsWith("#", StringComparison.Ordinal))) {
                                        current = 3;
                                    }
                                }
                                var sb = new StringBuilder();
                                for(var i = current; i < rsLine.Length; i++) {
                                    sb.Append(rsLine[i]).Append(" ");
                                }
                                table[key].StatusMessage = sb.ToString().Trim();
                            }
                        } else {
                            table[key].StatusMessage = "";
                        }
                        statusMessage = true;
                        break;
                    case "relay":
                        // Whether the relay belongs to the sender or the recipient depends on
                        // whether the line's first field is from= or to=; a line starting with any
                        // other field stores no relay.
                        if(sValue.Contains("[")) {
                            if(secondPart[1].StartsWith("from=", StringComparison.Ordinal)) {
                                table[key].SenderRelay = sValue.Substring(6, sValue.IndexOf('[') - 6);
                                if(!IPAddress.TryParse(sValue.Substring(sValue.IndexOf('['), sValue.IndexOf(']') - sValue.IndexOf('[')).Trim(new[] { '[', ']' }), out ip)) {
                                    return Issues.AddIssue("SenderRelayIP", sValue.Substring(sValue.IndexOf('['), sValue.IndexOf(']') - sValue.IndexOf('[')).Trim(new[] { '[', ']' }), line);
                                }
                                table[key].SenderRelayIP = ip;
                            } else if(secondPart[1].StartsWith("to=", StringComparison.Ordinal)) {
                                table[key].RecipRelay = sValue.Substring(6, sValue.IndexOf('[') - 6).Trim().TrimEnd(new[] { '.' });

                                if(sValue.Substring(6).StartsWith("[", StringComparison.Ordinal)) {
                                    if(!IPAddress.TryParse(sValue.Substring(sValue.IndexOf('[') + 1, sValue.IndexOf(']') - 6).TrimEnd(new[] { ']' }), out ip)) {
                                        return Issues.AddIssue("RecipRelayIP", sValue.Substring(sValue.IndexOf('[') + 1, sValue.IndexOf(']') - 6).TrimEnd(new[] { ']' }), line);
                                    }
                                    table[key].RecipRelayIP = ip;
                                } else if(!IPAddress.TryParse(sValue.Substring(sValue.IndexOf('[') + 1).Trim(new[] { '[', ']' }), out ip)) {
                                    return Issues.AddIssue("RecipRelayIP", sValue.Substring(sValue.IndexOf('[') + 1).Trim(new[] { '[', ']' }), line);
                                } else {
                                    table[key].RecipRelayIP = ip;
                                }
                            }
                        } else if(secondPart[1].StartsWith("from=", StringComparison.Ordinal)) {
                            table[key].SenderRelay = sValue.Substring(6);
                        } else if(secondPart[1].StartsWith("to=", StringComparison.Ordinal)) {
                            table[key].RecipRelay = sValue.Substring(6).Trim().TrimEnd(new[] { '.' });

                            // A relay without brackets that starts with a digit is treated as an
                            // IP followed by a host name; when the dot-separated pieces number
                            // more than four, the first four are joined, so "1.2.3.4.host" yields
                            // 1.2.3.4.
                            if(char.IsDigit(sValue.Substring(6)[0])) {
                                var ipSplit = LoaderSupport.ExtractStrings(sValue.Substring(6), ".");
                                if(ipSplit.Length > 4) {
                                    var ipString = "";
                                    for(var i = 0; i < 4; i++) {
                                        ipString += ipSplit[i] + ".";
                                    }
                                    if(!IPAddress.TryParse(ipString.TrimEnd(new[] { '.' }), out ip)) {
                                        return Issues.AddIssue("RecipRelayIP", ipString.TrimEnd(new[] { '.' }), line);
                                    }
                                    table[key].RecipRelayIP = ip;
                                }
                            }
                        }
                        break;
                }
            }
            // The short-circuit means PopulateCurrent runs only for lines that had a to= field.
            return found && PopulateCurrent(key);
        }

        /// <summary>
        /// Copies every stored field into current; Subject is always empty and TimeOffset zero
        /// because the body carries neither.
        /// </summary>
        protected bool PopulateCurrent(string key) {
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
            current.Size = table[key].Size;
            current.Status = table[key].Status;
            current.StatusMessage = table[key].StatusMessage;
            current.Subject = "";
            current.TimeOffset = TimeSpan.Zero;
            current.XDelay = table[key].XDelay;

            // The state for this ID is dropped unless recipients are still queued, so a later to=
            // line for the same ID starts from an empty state instead of reusing these values.
            if(!MultiHits) {
                table.Remove(key);
            }
            return true;
        }
        #endregion
    }
}
