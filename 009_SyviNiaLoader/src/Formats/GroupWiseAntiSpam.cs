/*
 * Reads a GroupWise anti-spam text log in which each entry starts with a "----" header line giving
 * the entry type, date and time, and turns it into one record per message recipient. SMTPRS
 * entries are gathered line by line into a temporary transmission. When the next header arrives,
 * that transmission is either emitted at once, if it has no message ID, or merged by ID into the
 * messages dictionary, where MODUSCAN entries also store scan results. Apply fills the shared
 * returningItem and removes one recipient, so a message is emitted once per call until its
 * recipient list is empty. Once no log line is pending, FoundHit and More keep draining the
 * temporary transmission and the dictionary.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Novell GroupWise","GroupWise AntiSpam","-")]
    [FormatSchema(typeof(Schemas.NovellGroupWiseAntiSpamSchema))]
    public class GroupWiseAntiSpam : TextFormat
    {
        #region Variables

        /// <summary>
        /// Single schema object reused for every emitted record; Current returns it, so each record
        /// overwrites the previous one.
        /// </summary>
        private Schemas.NovellGroupWiseAntiSpamSchema returningItem;
        /// <summary>
        /// Message whose remaining recipients are emitted while MultiHits is set; see the first
        /// branch of Parse.
        /// </summary>
        private TransmissionState returningTransmission;
        /// <summary>
        /// Per-message state keyed by message ID, created by Force and merged by CopyTo; an entry
        /// stays until FoundHit or Parse finds it with no recipients left.
        /// </summary>
        private Dictionary<string, TransmissionState> messages;

        /// <summary>
        /// Timestamp of the most recent header line; Force stamps it on newly created message
        /// states.
        /// </summary>
        private DateTime lastDate = DateTime.MinValue;
        /// <summary>
        /// Entry type taken from the last header (word 1), selecting which branch of Parse reads
        /// the following body lines.
        /// </summary>
        private string lastType;
        /// <summary>
        /// Set by each header; a MODUSCAN entry clears it after its first body line, while an
        /// SMTPRS entry keeps it set until the next header.
        /// </summary>
        private bool parsingHit;
        /// <summary>
        /// SMTPRS entry being assembled; CommitTempTransmission commits it when the next header
        /// arrives or while draining.
        /// </summary>
        private TransmissionState tempTransmission;

        #endregion //Variables

        /// <summary>
        /// Accumulated facts about one message; a null string, a Size of 0 or DateTime.MinValue
        /// mean the value is not yet known.
        /// </summary>
        private class TransmissionState
        {
            public DateTime DateTime
            {
                get { return this.dateTime; }
                set { this.dateTime = value; }
            }
            public string MessageID
            {
                get { return this.messageID; }
                set { this.messageID = value; }
            }
            public string Action
            {
                get { return this.action; }
                set { this.action = value; }
            }
            public string Spam
            {
                get { return this.spam; }
                set { this.spam = value; }
            }
            public string Virus
            {
                get { return this.virus; }
                set { this.virus = value; }
            }
            public string Sender
            {
                get { return this.sender; }
                set { this.sender = value; }
            }
            public List<string> Recipients
            {
                get { return this.recipients; }
                set { this.recipients = value; }
            }
            public long Size
            {
                get { return this.size; }
                set { this.size = value; }
            }
            public IPAddress Source
            {
                get { return this.source; }
                set { this.source = value; }
            }
            public string Reason
            {
                get { return this.reason; }
                set { this.reason = value; }
            }

            /// <summary>
            /// Merges into state only the fields state has not set yet, so values already in the
            /// target win, and unions the recipients through AddRecipient. For example, a target
            /// with Size 0 takes this Size, while a target whose Sender is already "a@x" keeps it.
            /// </summary>
            public void CopyTo(TransmissionState state)
            {
                if (state.messageID == null || state.messageID == "") state.messageID = this.messageID;
                if (state.DateTime == DateTime.MinValue) state.DateTime = this.dateTime;
                if (state.Size == 0) state.Size = this.size;
                if (state.Sender == null) state.Sender = this.sender;
                if (state.Action == null) state.Action = this.action;
                if (state.Spam == null) state.Spam = this.spam;
                if (state.Virus == null) state.Virus = this.virus;
                if (state.Source == null) state.Source = this.source;
                if (state.Reason == null) state.Reason = reason;
                foreach (string rcpt in this.recipients)
                {
                    state.AddRecipient(rcpt);
                }
            }

            /// <summary>
            /// Writes this message into schema, replacing nulls with empty strings or the blank
            /// address, and consumes the first recipient, so each call yields one row per
            /// recipient. At least one recipient is required; every caller checks Recipients.Count
            /// first.
            /// </summary>
            public void Apply(Schemas.NovellGroupWiseAntiSpamSchema schema)
            {
                schema.MessageID = this.messageID;
                schema.DateTime = this.dateTime;
                schema.Sender = (this.sender != null ? this.sender : "");
                schema.Action = (this.action != null ? this.action : "");
                schema.Spam = (this.spam != null ? this.spam : "");
                schema.Virus = (this.virus != null ? this.virus : "");
                schema.Source = (this.source != null ? this.source : SyviNia.Library.IPHelper.Blank);
                schema.Reason = (this.reason != null ? this.reason : "");
                schema.Size = this.size;
                // Removing the recipient is what advances the per-recipient loop; after the last
                // one Count is zero and callers drop the message.
                schema.Recipient = this.recipients[0]; this.recipients.RemoveAt(0);
            }
            
            /// <summary>
            /// Ignores duplicates, so an address seen in both an SMTP line and a scan line is
            /// emitted once.
            /// </summary>
            public void AddRecipient(string p)
            {
                if (!this.recipients.Contains(p))
                {
                    this.recipients.Add(p);
                }
            }

            #region Variables
            private string messageID;
            private string action;
            private string spam;
            private string virus;
            private string sender;
            private long size;
            private IPAddress source;
            private string reason;
            private DateTime dateTime = DateTime.MinValue;
            private List<string> recipients = new List<string>();

            #endregion //Variables
        }

        public override object Current
        {
            get
            {
                return returningItem;
            }
        }

        public GroupWiseAntiSpam()
            : base()
        {
        }

        /// <summary>
        /// Resets all per-file state before the base opens the input; Parse and FoundHit both
        /// expect messages and returningItem to exist.
        /// </summary>
        public override bool Open()
        {
            messages = new Dictionary<string, TransmissionState>();
            returningItem = new Schemas.NovellGroupWiseAntiSpamSchema();
            returningTransmission = null;
            tempTransmission = null;

            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            messages = null;
            returningItem = null;
            returningTransmission = null;
            tempTransmission = null;
        }

        /// <summary>
        /// Returns the first value the dictionary enumerates, or null when it is empty; it just
        /// picks some pending message, in no meaningful order.
        /// </summary>
        private TransmissionState GetAnyTransmission()
        {
            foreach (TransmissionState transmission in this.messages.Values)
            {
                return transmission;
            }
            return null;
        }

        /// <summary>
        /// While a log line is pending the base decides. Otherwise leftover state is drained one
        /// record per call: first the temporary transmission, then any stored message. A message
        /// without recipients is removed and false is returned, so the next call moves on to
        /// another.
        /// </summary>
        public override bool FoundHit()
        {
            if (logLine != null)
            {
                return base.FoundHit();
            }

            if (tempTransmission != null)
            {
                if (CommitTempTransmission())
                {
                    return true;
                }
            }

            TransmissionState tState = this.GetAnyTransmission();
            if (tState != null)
            {
                if (tState.Recipients.Count > 0)
                {
                    tState.Apply(returningItem);
                    return true;
                }
                else
                {
                    messages.Remove(tState.MessageID);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps reading going after the input ends while a temporary transmission or stored
        /// messages remain for FoundHit to drain.
        /// </summary>
        public override bool More()
        {
            return base.More() || tempTransmission != null ||
                this.messages.Count > 0;
        }

        /// <summary>
        /// Returns true only when returningItem holds a record to emit. Header lines commit the
        /// previous SMTPRS entry and start the next one; body lines are read according to lastType.
        /// </summary>
        protected override bool Parse(string line)
        {
            // In this mode the line is not read; each call emits the next recipient of
            // returningTransmission, then removes the message and leaves the mode once none
            // remain.
            if (MultiHits)
            {
                if (returningTransmission.Recipients.Count > 0)
                {
                    returningTransmission.Apply(returningItem);
                    return true;
                }
                else
                {
                    if (messages.ContainsKey(returningTransmission.MessageID))
                    {
                        messages.Remove(returningTransmission.MessageID);
                    }
                    returningTransmission = null;
                    MultiHits = false;
                    return false;
                }
            }
            else if (line.StartsWith("----", StringComparison.Ordinal) && line.Contains("log entry made at"))
            {
                // Committing before the header overwrites lastType and lastDate means an ID-less
                // SMTPRS entry is emitted on the header line that follows it.
                bool ret = CommitTempTransmission();
                // Header words are split on single spaces: word 1 is the entry type, word 6 the
                // date as MM/dd/yyyy and word 7 the time.
                string[] entrySpited = line.Split(' ');
                lastType = entrySpited[1];

                DateTime lastDatePart;
                if (!LoaderSupport.TryDateTime(entrySpited[6], "MM/dd/yyyy", out lastDatePart))
                {
                    return Issues.AddIssue("Date", entrySpited[6], line);
                }

                TimeSpan lastTimePart;
                if (!TimeSpan.TryParse(entrySpited[7], out lastTimePart))
                {
                    return Issues.AddIssue("Time", entrySpited[7], line);
                }

                lastDate = lastDatePart.Date + lastTimePart;

                // Only SMTPRS entries get a temporary transmission; other types update stored
                // messages directly by ID.
                if (lastType == "SMTPRS")
                {
                    tempTransmission = new TransmissionState();
                    tempTransmission.DateTime = lastDate;
                }

                parsingHit = true;
                return ret;
            }
            else if (parsingHit)
            {
                string[] data;
                string id;
                TransmissionState messageState;

                switch (lastType)
                {
                    // A scan result names the message either as "The file <path> ..." (word 2) or
                    // "Message <id> ..." (word 1); lines of any other shape are skipped.
                    case "MODUSCAN":
                    {
                        data = line.Split(' ');
                        if (line.StartsWith("The file", StringComparison.Ordinal))
                        {
                            id = data[2];
                        }
                        else if (line.StartsWith("Message", StringComparison.Ordinal))
                        {
                            id = data[1];
                        }
                        else
                        {
                            return false;
                        }
                        // Drops the directory and extension so both forms key the same message;
                        // for example, the word "q/ABC.tmp" becomes "ABC".
                        id = Path.GetFileNameWithoutExtension(id);
                        // Fetches or creates the stored state for this ID, stamped with the header
                        // time when new.
                        messageState = Force(id);
                        if (line.Contains("did not scanned for spam due of policies settings"))
                        {
                            messageState.Action = "Not scanned";
                            messageState.Reason = "Due to policy settings";
                        }
                        else if (line.Contains("SPAM detected by filter"))
                        {
                            data = line.Split(new[] { "SPAM detected by filter " }, StringSplitOptions.None);
                            messageState.Action = "Spam filtered";
                            // Takes the first word after the marker and strips its quotes; for
                            // example, text "F1" score 9 after the marker gives F1.
                            messageState.Spam = data[1].Substring(0, data[1].IndexOf(' ')).Trim('\"');
                            messageState.Reason = "Spam filter " + messageState.Spam;
                        }
                        else if (line.Contains("has been scanned and has been discarded by the script :"))
                        {
                            data = line.Split(new[]{ " : " }, StringSplitOptions.None);
                            messageState.Action = "Discarded";
                            // The script name is the first word after " : ", with its quotes
                            // stripped.
                            messageState.Spam = data[1].Substring(0, data[1].IndexOf(' ')).Trim('\"');
                            messageState.Reason = "Spam filter " + messageState.Spam;
                        }
                        else if (line.Contains(" : "))
                        {
                            data = line.Split(new[] { " : " }, StringSplitOptions.None);
                            // Accepts only the shape "Message ... : <verdict> : ReturnPath is ..."
                            // with exactly three parts; the sender and recipient come from the
                            // third part.
                            if (data.Length == 3 && data[0].StartsWith("Message ", StringComparison.Ordinal) &&
                                data[2].StartsWith("ReturnPath is", StringComparison.Ordinal))
                            {
                                if (data[1].Contains("Virus \"") && data[1].Contains("\" detected"))
                                {
                                    // Splitting on both delimiters leaves the quoted name as
                                    // element 1; for example, Virus "V1" detected gives V1.
                                    string[] subData = data[1].Split(new[] { "Virus \"", "\" detected" }, StringSplitOptions.None);
                                    messageState.Action = "Virus detected";
                                    messageState.Virus = subData[1];
                                    messageState.Reason = "Virus " + messageState.Virus;
                                }
                                else if (data[1].Contains("Forbidden Attachment \"") && data[1].Contains("\" detected"))
                                {
                                    string[] subData = data[1].Split(new[] { "Forbidden Attachment \"", "\" detected" }, StringSplitOptions.None);
                                    // Forbidden attachments are stored under the same action and
                                    // Virus field as viruses.
                                    messageState.Action = "Virus detected";
                                    messageState.Virus = subData[1];
                                    messageState.Reason = "Virus " + messageState.Virus;
                                }
                                string[] readData = data[2].Split(new[] { " - " }, StringSplitOptions.None);
                                // Part 0 after splitting on " - " begins with "ReturnPath is " (14
                                // characters) before the sender; part 1 has a 13-character prefix
                                // before the recipient. Angle brackets and spaces are trimmed from
                                // both.
                                messageState.Sender = readData[0].Substring(14).Trim('<', '>', ' ');
                                messageState.AddRecipient(readData[1].Substring(13).Trim('<', '>', ' '));
                            }
                        }
                        // Only the first body line of a MODUSCAN entry is read; any later lines
                        // are ignored until the next header.
                        parsingHit = false;
                        break;
                    }
                    case "SMTPRS":
                    {
                        // SMTPRS body lines are ignored when no temporary transmission exists.
                        if (tempTransmission != null)
                        {
                            if (line.StartsWith("SMTP command failed when talking to", StringComparison.Ordinal))
                            {
                                string[] readData = line.Split(' ');
                                // The remote address is word 6 with colons and spaces trimmed;
                                // IPAddress.Parse throws if the text is not an address.
                                tempTransmission.Source = IPAddress.Parse(readData[6].Trim(':', ' '));
                            }
                            else if (line.StartsWith("Incoming SMTP call", StringComparison.Ordinal) ||
                                line.StartsWith("Outgoing SMTP call", StringComparison.Ordinal))
                            {
                                string[] readData = line.Split(' ');
                                tempTransmission.Source = IPAddress.Parse(readData[4].Trim(':', ' '));
                            }
                            else if (line.StartsWith(">>> MAIL FROM:", StringComparison.Ordinal) ||
                                line.StartsWith("<<< MAIL FROM:", StringComparison.Ordinal))
                            {
                                // ">>> MAIL FROM:" is 14 characters; the first word after it
                                // without angle brackets is the sender, so ">>> MAIL FROM:<a@b>
                                // SIZE=10" gives a@b.
                                tempTransmission.Sender = line.Substring(14).Trim().Split(' ')[0].Trim('<', '>', ' ');
                            }
                            else if (line.StartsWith(">>> RCPT TO:", StringComparison.Ordinal) ||
                                line.StartsWith("<<< RCPT TO:", StringComparison.Ordinal))
                            {
                                // Same approach with the 12-character RCPT TO prefix; AddRecipient
                                // drops duplicates.
                                tempTransmission.AddRecipient(line.Substring(12).Trim().Split(' ')[0].Trim('<', '>', ' '));
                            }
                            else if (line.StartsWith("Message ", StringComparison.Ordinal))
                            {
                                // The ID is the text between "Message " and the first '@'; for
                                // example, "Message X1@host" gives X1.
                                tempTransmission.MessageID = line.Substring(8, line.IndexOf('@') - 8);
                            }
                            else if (line.StartsWith("Size: ", StringComparison.Ordinal))
                            {
                                // Second space-separated word; for example, "Size: 2048" gives
                                // 2048.
                                tempTransmission.Size = long.Parse(line.Split(' ')[1]);
                            }
                            else if (line.StartsWith("<<< 5", StringComparison.Ordinal) ||
                                line.StartsWith("<<< 4", StringComparison.Ordinal))
                            {
                                // A 4xx or 5xx reply marks the message rejected. The reason is the
                                // text after "<<< " and the three-digit code, and the placeholder
                                // recipient makes sure a record is still emitted.
                                tempTransmission.Action = "Rejected";
                                tempTransmission.Reason = line.Substring(8);
                                tempTransmission.AddRecipient("No recipient");
                            }
                        }
                        break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the temporary transmission has no message ID but has recipients;
        /// it is then emitted at once as "Unspecified". With an ID it is merged into the stored
        /// message, which FoundHit emits later. Without an ID or recipients it is dropped. The
        /// field is cleared in every case.
        /// </summary>
        private bool CommitTempTransmission()
        {
            if (tempTransmission != null)
            {
                if (tempTransmission.MessageID == null)
                {
                    if (tempTransmission.Recipients.Count > 0)
                    {
                        tempTransmission.MessageID = "Unspecified";
                        tempTransmission.Apply(returningItem);
                        tempTransmission = null;
                        return true;
                    }
                }
                else
                {
                    // CopyTo fills only unset fields, so scan results already stored for this ID
                    // are kept.
                    tempTransmission.CopyTo(Force(tempTransmission.MessageID));
                }
            }
            tempTransmission = null;
            return false;
        }

        /// <summary>
        /// Returns the stored state for messageID, creating and registering one stamped with
        /// lastDate if it is absent; later calls with the same ID share that object.
        /// </summary>
        private TransmissionState Force(string messageID)
        {
            TransmissionState messageState;
            if (this.messages.ContainsKey(messageID))
            {
                messageState = this.messages[messageID];
            }
            else
            {
                messageState = new TransmissionState();
                messageState.DateTime = lastDate;
                messageState.MessageID = messageID;
                messages.Add(messageID, messageState);
            }
            return messageState;
        }

        /// <summary>
        /// Accepts the input when its first line begins with "----", the header prefix Parse looks
        /// for; any exception, including one from an empty stream, is recorded and gives false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(this.GetStream()))
                {
                    return sr.ReadLine().StartsWith("----", StringComparison.Ordinal);
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }
    }
}
