/*
 * Reads MDaemon event logs line by line and turns each finished block of related lines into one
 * typed record: SPAM blocker, spam filter, content filter, session, raw conversion, antivirus or
 * plain delivery. Parse sees every line first. It resets state on separator lines, then picks a
 * sub-parser from a marker in the line or from a flag left set by the sub-parser that opened the
 * current block, and creates or resets the matching schema object in current. The sub-parsers fill
 * fields, queue recipient addresses and return true only on the line that completes a record. When
 * more than one recipient was queued, MultiHits makes later calls emit that record again once per
 * remaining recipient. Open must run before Parse or Close, because it creates the lists they use.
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
    /// Which schema a record uses depends on the block being read. Current exposes the record after
    /// Parse returns true. When the next block is of the same kind, that same object is reset with
    /// Default() and reused.
    /// </summary>
    [Serializable]
    [FormatInfo("MDaemon", "MDaemon 7 and above", "")]
    [FormatSchema(typeof(MDaemonRawSchema))]
    [FormatSchema(typeof(MDaemonNonSchema))]
    [FormatSchema(typeof(MDaemonSessionSchema))]
    [FormatSchema(typeof(MDaemonSecVirSchema))]
    [FormatSchema(typeof(MDaemonSPAMSchema))]
    [FormatSchema(typeof(MDaemonContentSchema))]
    [FormatSchema(typeof(MDaemonSystemSchema))]
    [FormatSchema(typeof(MDaemonSPAMBlockerSchema))]
    public class MDaemonAllFormat : TextFormat
    {
        /// <summary>
        /// The record being built. It is replaced by a new schema object only when a block of a
        /// different kind starts; otherwise it is reset in place through Default().
        /// </summary>
        private IMDaemonSchema current;
        /// <summary>
        /// Pending recipient addresses for the record in progress, in the order their lines were
        /// read. When the record completes, the first one is copied onto it, and the rest are
        /// handed out one per call while MultiHits is set.
        /// </summary>
        List<string> recipients;
        /// <summary>
        /// Rule names collected from content filter lines. At the end of that block they are turned
        /// into the record's Rules array.
        /// </summary>
        List<string> rules;
        /// <summary>
        /// While true, every following line is routed to the delivery parser even if it lacks the
        /// opening marker. The delivery parser clears it on the closing Message-ID line or on any
        /// line it does not recognise.
        /// </summary>
        private bool FNon = false;
        /// <summary>
        /// Keeps routing lines to ParseSession until a session end, the end of a partial
        /// transcript, or a separator clears it.
        /// </summary>
        private bool FSess = false;
        /// <summary>
        /// Keeps routing lines to ParseSPAM until 'End SpamAssassin', 'not processed:' or a
        /// separator clears it.
        /// </summary>
        private bool FSpamContent = false;
        /// <summary>
        /// Tested before every other route. While it is set, all non-separator lines go to
        /// ParseSPAMBlocker until a ': MAIL: ' line completes the record.
        /// </summary>
        private bool FSpamBlocker = false;
        /// <summary>
        /// Keeps routing lines to ParseContent until 'End of Content Filter results' or a separator
        /// clears it.
        /// </summary>
        private bool FContentFilter = false;
        /// <summary>
        /// Set when the content filter sees the end of antivirus results. It makes the next
        /// separator line keep the flags and lists instead of clearing them, and that separator
        /// clears this flag.
        /// </summary>
        private bool FSkipReset = false;
        /// <summary>
        /// Records a socket failure within the current session, so the closing summary line marks
        /// the session unsuccessful.
        /// </summary>
        private bool FFoundTheLine = false;
        /// <summary>
        /// Set after a sub-parser finishes a record, or after a session record is abandoned. The
        /// next line routed to a parser of the same kind then first calls Default() on the reused
        /// object.
        /// </summary>
        private bool FSetDefaults = false;
        /// <summary>
        /// True only for the line right after a separator. It is what allows a ': mail from ' line
        /// to open a SPAM blocker record.
        /// </summary>
        private bool FLastLine = false;

        public MDaemonAllFormat()
            : base()
        {
        }

        /// <summary>
        /// Typed as object; callers cast it to the schema type of the block just completed.
        /// </summary>
        public override object Current { get => current; }

        /// <summary>
        /// Creates new recipient and rule lists before the base class opens the input, so addresses
        /// and rules from an earlier run are dropped. The routing flags are not touched here.
        /// </summary>
        public override bool Open()
        {
            recipients = new List<string>();
            recipients.Clear();

            rules = new List<string>();
            rules.Clear();

            return base.Open();
        }

        /// <summary>
        /// Clears the record and both lists after the base class closes. The lists are created in
        /// Open, so Close expects Open to have run first.
        /// </summary>
        public override void Close()
        {
            base.Close();

            current = null;
            rules.Clear();
            recipients.Clear();
        }

        /// <summary>
        /// Reads at most the first ten lines and reports a match when one of them begins with the
        /// event-log banner for MDaemon PRO v7, v8, v9, v10 or v11. Running out of input or finding
        /// no banner gives false. Any exception is recorded in Issues and also gives false.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Disposing the reader at the end of this block also disposes the stream returned
                // by GetStream.
                using (StreamReader stream = new StreamReader(GetStream()))
                {
                    string line;
                    for (var i = 0; i < 10; i++)
                    {
                        line = stream.ReadLine();
                        if (line == null)
                            break;
                        // Each banner prefix is compared ordinally, so the current culture cannot
                        // change the result.
                        if (line.StartsWith("START Event Log / MDaemon PRO v7", StringComparison.Ordinal) || line.StartsWith("START Event Log / MDaemon PRO v8", StringComparison.Ordinal) || line.StartsWith("START Event Log / MDaemon PRO v9", StringComparison.Ordinal) || line.StartsWith("START Event Log / MDaemon PRO v10", StringComparison.Ordinal) || line.StartsWith("START Event Log / MDaemon PRO v11", StringComparison.Ordinal))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Handles one log line and returns true when current holds a finished record. Checks run
        /// in a fixed order: pending multi-recipient output, separator lines, lines that never
        /// carry data, then one route per record kind, with the SPAM blocker tried first and plain
        /// delivery last. A route is taken when its marker appears in the line or its continuation
        /// flag is set, so lines inside a block need not repeat the marker. An exception from any
        /// sub-parser is caught and recorded in Issues, and that line yields false.
        /// </summary>
        protected override bool Parse(string line)
        {
            try
            {
                // While MultiHits is set, the line argument is not examined; each call copies the
                // next queued recipient onto the same record and returns true. Example: b and c
                // are still queued after the record went out for a. The next two calls emit the
                // record for b and then for c, and the third call finds the queue empty, clears
                // MultiHits and returns false. Because of the cast, every record kind that sets
                // MultiHits must derive from MDaemonBasicSchema.
                if (MultiHits)
                {
                    if (recipients.Count == 0)
                    {
                        recipients.Clear();
                        MultiHits = false;
                        return false;
                    }
                    ((MDaemonBasicSchema)current).Recipient = recipients[0];
                    recipients.RemoveAt(0);
                    return true;
                }

                // A line containing ': ----------' separates log entries. Unless FSkipReset is
                // set, it ends every open block and drops queued rules and recipients. In either
                // case it marks the next line as following a separator and clears FSkipReset.
                if (line.Contains(": ----------"))
                {
                    if (!FSkipReset)
                    {
                        FSpamBlocker = false;
                        FFoundTheLine = false;
                        FNon = false;
                        FSess = false;
                        FSpamContent = false;
                        FContentFilter = false;
                        rules.Clear();
                        recipients.Clear();
                    }
                    FLastLine = true;
                    FSkipReset = false;
                    return false;
                }

                if (line == null)
                    return false;

                if (line == "")
                    return false;

                if (line.StartsWith("-----", StringComparison.Ordinal))
                    return false;

                if (line.StartsWith("START Event Log", StringComparison.Ordinal))
                    return false;

                if (line.Contains("Log file starting"))
                    return false;

                // This reads as (marker && FLastLine) || FSpamBlocker, because && binds tighter
                // than ||. A new SPAM blocker record starts only on the line right after a
                // separator, but once one has started, every line comes here until the record
                // completes.
                if (line.Contains(": mail from ") && FLastLine || FSpamBlocker)
                {
                    FLastLine = false;
                    // Every route uses the same create-or-reset pattern. It makes a new schema
                    // object with defaults when current holds another kind; otherwise it calls
                    // Default() on the reused object if the previous record of this kind was
                    // finished. Clearing FSetDefaults after creating the object keeps the check
                    // below from resetting the new object a second time.
                    if (!(current is MDaemonSPAMBlockerSchema))
                    {
                        current = new MDaemonSPAMBlockerSchema();
                        ((MDaemonSPAMBlockerSchema)current).Default();
                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonSPAMBlockerSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseSPAMBlocker((MDaemonSPAMBlockerSchema)current, line);
                }

                // Every line that gets this far clears FLastLine, so only the line immediately
                // after a separator can open a SPAM blocker record.
                FLastLine = false;
                // The trigger text also contains 'processing ', which is the ParseSPAM branch that
                // sets the date and file and turns on FSpamContent.
                if (line.Contains("Spam Filter processing") || FSpamContent)
                {
                    if (!(current is MDaemonSPAMSchema))
                    {
                        current = new MDaemonSPAMSchema();
                        ((MDaemonSPAMSchema)current).Default();
                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonSPAMSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseSPAM((MDaemonSPAMSchema)current, line);
                }

                // Routes are tried in order, so a line inside an open spam or content filter block
                // stays in that block even if it carries a later route's marker, such as ':
                // Session '.
                if (line.Contains("Content Filter processing") || FContentFilter)
                {
                    if (!(current is MDaemonContentSchema))
                    {
                        current = new MDaemonContentSchema();
                        ((MDaemonContentSchema)current).Default();
                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonContentSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseContent((MDaemonContentSchema)current, line);
                }

                // The 'ubject: Session' exclusion keeps a Subject or subject header that contains
                // ': Session ' from opening a new session record.
                if (line.Contains(": Session ") && !line.Contains("ubject: Session") || FSess)
                {
                    if (!(current is MDaemonSessionSchema))
                    {
                        current = new MDaemonSessionSchema();
                        ((MDaemonSessionSchema)current).Default();
                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonSessionSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseSession((MDaemonSessionSchema)current, line);
                }

                // Raw conversion has no continuation flag, so each of its lines must carry the
                // [RAW] marker to reach ParseRaw.
                if (line.Contains("[RAW]"))
                {
                    if (!(current is MDaemonRawSchema))
                    {
                        current = new MDaemonRawSchema();
                        ((MDaemonRawSchema)current).Default();
                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonRawSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseRaw((MDaemonRawSchema)current, line);
                }

                // The antivirus route also has no continuation flag, so only lines with one of
                // these four markers are passed to ParseSecurity.
                if (line.Contains("SecurityPlus AntiVirus") || line.Contains("MDaemon AntiVirus") || line.Contains(" > Message") || line.Contains(" * Total "))
                {
                    if (!(current is MDaemonSecVirSchema))
                    {
                        current = new MDaemonSecVirSchema();
                        ((MDaemonSecVirSchema)current).Default();
                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonSecVirSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseSecurity((MDaemonSecVirSchema)current, line);
                }

                // The delivery route is tried last. FNon keeps the following From, Subject and
                // Message-ID lines here even though they lack the opening marker.
                if ((line.Contains("Delivering message: ") || line.Contains("Processing message: ")) || FNon)
                {
                    if (!(current is MDaemonNonSchema))
                    {
                        current = new MDaemonNonSchema();
                        ((MDaemonNonSchema)current).Default();

                        FSetDefaults = false;
                    }
                    if (FSetDefaults)
                    {
                        ((MDaemonNonSchema)current).Default();
                        FSetDefaults = false;
                    }
                    return ParseNONRaw((MDaemonNonSchema)current, line);
                }
                // A line that matches no route is dropped without touching current or the queues.
                return false;
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Splits a line into a timestamp and a message; the timestamp is the text between the
        /// first space and the first ': '. Example: in 'p 12:30:45: hi' the first space is at 1 and
        /// ': ' is at 10, so idx is 9. The date text is then Substring(2, 8) = '12:30:45', and
        /// Message is Substring(11) = ' hi'. With no ': ' in the line, IndexOf gives -1, idx is -2,
        /// and the whole line becomes the message.
        /// </summary>
        protected bool ParseSystem(MDaemonSystemSchema current, string line)
        {
            var idx = line.IndexOf(": ", StringComparison.Ordinal) - 1;
            if (idx > 0)
            {
                var rowdate = line.Substring(line.IndexOf(' ') + 1, idx - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    // A bad date returns before FSetDefaults is set, so the record is not marked
                    // as finished.
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                current.Message = line.Substring(idx + 2);
            }
            else
            {
                current.Message = line;
            }
            FSetDefaults = true;
            return true;
        }

        /// <summary>
        /// Builds a raw conversion record from a run of [RAW] lines. The 'Converting ' line
        /// supplies the date and raw file, header lines fill the sender, recipients, subject,
        /// message id and attachment, and 'Conversion completed' finishes the record. The checks
        /// use Contains and the first match wins, so their order decides which field a line feeds.
        /// </summary>
        protected bool ParseRaw(MDaemonRawSchema current, string line)
        {

            if (line.Contains("Converting "))
            {
                // The date text is the slice between the first space and the first ': ', the same
                // slice ParseSystem takes. The raw file name is the text after the first '<', with
                // trailing '>' characters removed.
                var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                current.RawFile = line.Substring(line.IndexOf('<') + 1).TrimEnd(new char[] { '>' });
                return false;
            }

            if (line.Contains("From: "))
            {
                current.Sender = line.Substring(line.IndexOf("From: ", StringComparison.Ordinal) + 6);
                return false;
            }

            if (line.Contains("To: "))
            {
                recipients.Add(line.Substring(line.IndexOf("To: ", StringComparison.Ordinal) + 4));
                return false;
            }

            if (line.Contains("Subject: "))
            {
                current.Subject = line.Substring(line.IndexOf("Subject: ", StringComparison.Ordinal) + 9);
                return false;
            }

            if (line.Contains("Message-Id: ") || line.Contains("Message-ID:") )
            {
                current.MsgID = line.Substring(line.IndexOf('<') + 1).TrimEnd(new char[] { '>' });
                return false;
            }

            if (line.Contains("attachment"))
            {
                // The attachment name is the text after 'file [', with trailing ']' characters
                // removed.
                current.Attachment = line.Substring(line.IndexOf("file [", StringComparison.Ordinal) + 6).TrimEnd(new char[] { ']' });
                return false;
            }

            // This is the finishing line. MsgFile is the text after '(created ' without its
            // trailing ')'. The first queued recipient goes on this record, and any recipients
            // left over turn on MultiHits so Parse emits one copy per remaining recipient.
            if (line.Contains("Conversion completed"))
            {
                current.MsgFile = line.Substring(line.IndexOf("(created ", StringComparison.Ordinal) + 9).TrimEnd(new char[] { ')' });
                if (recipients.Count != 0)
                {
                    current.Recipient = recipients[0];
                    recipients.RemoveAt(0);
                }
                if (recipients.Count > 0)
                    MultiHits = true;
                FSetDefaults = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a delivery record from an opening 'Delivering message: ' or 'Processing message:
        /// ' line, a semicolon-separated From line and a closing Message-ID line. Any other line
        /// routed here clears FNon and returns false. That ends the routing, while the partly
        /// filled record stays in current.
        /// </summary>
        protected bool ParseNONRaw(MDaemonNonSchema current, string line)
        {
            if (line.Contains("Delivering message: ") || line.Contains("Processing message: "))
            {
                var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                // Both markers are 20 characters long, so the same offset finds the file name
                // after either one.
                if (line.Contains("Processing message: "))
                {
                    current.MsgFile = line.Substring(line.IndexOf("Processing message: ", StringComparison.Ordinal) + 20);
                }
                else
                {
                    current.MsgFile = line.Substring(line.IndexOf("Delivering message: ", StringComparison.Ordinal) + 20);
                }
                FNon = true;
                return false;
            }

            // Each field is read by cutting the line after its label and taking the text up to the
            // next ';'. Example: 'From: s; Recipient: r; Size: 1024; Message: m' gives Sender 's',
            // queues 'r', sets Size to 1024 and appends ' - m' to the file name from the opening
            // line. A size that fails to parse returns the issue result after the sender and the
            // recipient have already been stored.
            if (line.Contains("From: "))
            {
                var temp = line.Substring(line.IndexOf("From: ", StringComparison.Ordinal) + 6);
                current.Sender = temp.Substring(0, temp.IndexOf(';'));
                temp = temp.Substring(temp.IndexOf("Recipient: ", StringComparison.Ordinal) + 11);
                recipients.Add(temp.Substring(0, temp.IndexOf(';')));
                temp = temp.Substring(temp.IndexOf("Size: ", StringComparison.Ordinal) + 6);
                var s = temp.Substring(0, temp.IndexOf(';'));
                if (!long.TryParse(s, out var size))
                {
                    return Issues.AddIssue("Size", s, line);
                }
                current.Size = size;
                temp = temp.Substring(temp.IndexOf("Message: ", StringComparison.Ordinal) + 9);
                current.MsgFile = current.MsgFile + " - " + temp;
                return false;
            }

            if (line.Contains("Subject: "))
            {
                current.Subject = line.Substring(line.IndexOf("Subject: ", StringComparison.Ordinal) + 9);
                return false;
            }

            // The Message-ID line ends the record. The first queued recipient goes onto it,
            // MultiHits is set for any others, and FNon is cleared so later lines are routed from
            // scratch.
            if (line.Contains("Message-Id: ") || line.Contains("Message-ID:"))
            {
                current.MsgID = line.Substring(line.IndexOf('<') + 1).TrimEnd(new char[] { '>' });
                if (recipients.Count != 0)
                {
                    current.Recipient = recipients[0];
                    recipients.RemoveAt(0);
                }
                if (recipients.Count > 0)
                    MultiHits = true;
                FNon = false;
                FSetDefaults = true;
                return true;
            }

            FNon = false;
            return false;
        }

        /// <summary>
        /// The ': mail from ' line opens the record with the date and source address and sets
        /// FSpamBlocker, and the ': MAIL: ' line completes it. Lines that match neither return
        /// false and leave FSpamBlocker set, so routing stays here.
        /// </summary>
        protected bool ParseSPAMBlocker(MDaemonSPAMBlockerSchema current, string line)
        {
            if (line.Contains(": mail from "))
            {
                var temp = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(temp, out var datetime))
                {
                    return Issues.AddIssue("DateTime", temp, line);
                }
                current.DateTime = datetime;
                temp = line.Substring(line.IndexOf(": mail from ", StringComparison.Ordinal) + 12);
                // The source is the token after 'mail from ' up to the next space.
                // IPAddress.TryParse leaves ip null when that token is not an address, and the
                // value is stored either way.
                IPAddress.TryParse(temp.Substring(0, temp.IndexOf(' ')), out var ip);
                current.Source = ip;
                FSpamBlocker = true;
            }
            else if (line.Contains(": MAIL: "))
            {
                // Sender is the text after ': MAIL: ' up to the first comma, and Recipient is
                // everything after 'RCPT: '. The recipient goes straight onto the record instead
                // of into the queue, so this route never sets MultiHits.
                var temp = line.Substring(line.IndexOf(": MAIL: ", StringComparison.Ordinal) + 8);
                var send = temp.Substring(0, temp.IndexOf(','));
                current.Sender = send;
                temp = line.Substring(line.IndexOf("RCPT: ", StringComparison.Ordinal) + 6);
                current.Recipient = temp;
                FSpamBlocker = false;
                FSetDefaults = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects a SpamAssassin result block. The 'processing ' line sets the date and file,
        /// header lines fill the fields, a 'points,' line gives the score, and 'End SpamAssassin'
        /// completes the record.
        /// </summary>
        protected bool ParseSPAM(MDaemonSPAMSchema current, string line)
        {
            if (line.Contains("Start SpamAssassin"))
                return false;

            // 'not processed:' abandons the block: routing stops and the record is reset in place
            // without being emitted.
            if (line.Contains("not processed:"))
            {
                FSpamContent = false;
                current.Default();
                return false;
            }

            // This also matches the 'Spam Filter processing' line that opened the route, so the
            // first line of a block lands here.
            if (line.Contains("processing "))
            {
                var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                current.MsgFile = line.Substring(line.IndexOf("processing ", StringComparison.Ordinal) + 11).TrimEnd(new char[] { '.' });
                FSpamContent = true;
                return false;
            }

            if (line.Contains("return-path: "))
            {
                // The date is taken from the return-path line only while DateTime still holds
                // default(DateTime), for example when the block had no 'processing ' line.
                if (current.DateTime == default)
                {
                    var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                    if (!TryDateTime(rowdate, out var datetime))
                    {
                        return Issues.AddIssue("DateTime", rowdate, line);
                    }
                    current.DateTime = datetime;
                }
                current.ReturnPath = line.Substring(line.IndexOf("return-path: ", StringComparison.Ordinal) + 13);
                return false;
            }

            if (line.Contains("from: "))
            {
                current.Sender = line.Substring(line.IndexOf("from: ", StringComparison.Ordinal) + 6);
                return false;
            }

            if (line.Contains("to: "))
            {
                recipients.Add(line.Substring(line.IndexOf("to: ", StringComparison.Ordinal) + 4));
                return false;
            }

            if (line.Contains("subject: "))
            {
                current.Subject = line.Substring(line.IndexOf("subject: ", StringComparison.Ordinal) + 9).Trim();
                return false;
            }

            if (line.Contains("Message ID: "))
            {
                current.MsgID = line.Substring(line.IndexOf("Message ID: ", StringComparison.Ordinal) + 12).Trim(new char[] { '<', '>' });
                return false;
            }

            // The score is the first space-delimited token after the first ': '. Example: 'x: 5.3
            // points, 5 required' gives '5.3', which float.TryParse reads using the current
            // culture's number format.
            if (line.Contains("points,"))
            {
                var temp = line.Substring(line.IndexOf(": ", StringComparison.Ordinal) + 2).TrimStart(new char[] { ' ' });
                var t = temp.Substring(0, temp.IndexOf(' ')).Trim();
                if (!float.TryParse(t, out var points))
                {
                    return Issues.AddIssue("Total SPAM Points", t, line);
                }
                current.TotalPoints = points;
                return false;
            }

            // The closing line takes the first queued recipient, sets MultiHits for any others and
            // stops routing to this parser.
            if (line.Contains("End SpamAssassin"))
            {
                if (recipients.Count != 0)
                {
                    current.Recipient = recipients[0];
                    recipients.RemoveAt(0);
                }
                if (recipients.Count > 0)
                    MultiHits = true;
                FSpamContent = false;
                FSetDefaults = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects a content filter block the same way ParseSPAM does, and also gathers matched
        /// rule names and a match count. The record completes on 'End of Content Filter results'.
        /// </summary>
        protected bool ParseContent(MDaemonContentSchema current, string line)
        {
            if (line.Contains("Start Content Filter results"))
                return false;

            // Seeing the end of antivirus results here sets FSkipReset, so the next separator
            // keeps the open flags and queued recipients. This line still goes on through the
            // checks below.
            if (line.Contains("End of MDaemon AntiVirus results"))
                FSkipReset = true;

            if (line.Contains("processing "))
            {
                var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                current.MsgFile = line.Substring(line.IndexOf("processing ", StringComparison.Ordinal) + 11).TrimEnd(new char[] { '.' });
                FContentFilter = true;
                return false;
            }

            if (line.Contains("return-path: "))
            {
                if (current.DateTime == default)
                {
                    var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                    if (!TryDateTime(rowdate, out var datetime))
                    {
                        return Issues.AddIssue("DateTime", rowdate, line);
                    }
                    current.DateTime = datetime;
                }
                current.ReturnPath = line.Substring(line.IndexOf("return-path: ", StringComparison.Ordinal) + 13);
                return false;
            }

            if (line.Contains("from: "))
            {
                current.Sender = line.Substring(line.IndexOf("from: ", StringComparison.Ordinal) + 6);
                return false;
            }

            if (line.Contains("to: "))
            {
                recipients.Add(line.Substring(line.IndexOf("to: ", StringComparison.Ordinal) + 4));
                return false;
            }

            if (line.Contains("subject: "))
            {
                current.Subject = line.Substring(line.IndexOf("subject: ", StringComparison.Ordinal) + 9).Trim();
                return false;
            }

            if (line.Contains("Message ID: "))
            {
                current.MsgID = line.Substring(line.IndexOf("Message ID: ", StringComparison.Ordinal) + 12).Trim(new char[] { '<', '>' });
                return false;
            }

            if (line.Contains("* Message matched rule:"))
            {
                // The rule text is whatever follows 'rule: ', with leading spaces removed.
                rules.Add(line.Substring(line.IndexOf("rule: ", StringComparison.Ordinal) + 6).TrimStart(new char[] { ' ' }));
                return false;
            }

            // The count is the first token after 'atched '. Example: '* Matched 3 of 10' gives
            // '3'.
            if (line.Contains("* Matched"))
            {
                var temp = line.Substring(line.IndexOf("atched ", StringComparison.Ordinal) + 7).TrimStart(new char[] { ' ' });
                var t = temp.Substring(0, temp.IndexOf(' ')).Trim();
                if (!int.TryParse(t, out var matched))
                {
                    return Issues.AddIssue("Matched Filters", t, line);
                }
                current.Matched = matched;
                return false;
            }

            if (line.Contains("End of Content Filter results"))
            {
                if (recipients.Count != 0)
                {
                    current.Recipient = recipients[0];
                    recipients.RemoveAt(0);
                }
                // Queued rules become the Rules array and are then cleared. When none were queued,
                // Rules becomes a one-element array holding an empty string, so a record completed
                // here never has an empty array.
                if (rules.Count != 0)
                {
                    current.Rules = rules.ToArray();
                    rules.Clear();
                }
                else
                {
                    rules.Add("");
                    current.Rules = rules.ToArray();
                }
                if (recipients.Count > 0)
                    MultiHits = true;
                FContentFilter = false;
                FSetDefaults = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects an antivirus summary. The 'processing ' line gives the date and file, header
        /// lines fill the fields, the totals lines fill the counters, and the 'attachments removed'
        /// line completes the record.
        /// </summary>
        protected bool ParseSecurity(MDaemonSecVirSchema current, string line)
        {
            // Header and footer lines of the results block carry no data.
            if (line.Contains("AntiVirus results"))
                return false;

            if (line.Contains("processing "))
            {
                var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                current.MsgFile = line.Substring(line.IndexOf("processing ", StringComparison.Ordinal) + 11).TrimEnd(new char[] { '.' });
                return false;
            }

            if (line.Contains("return-path: "))
            {
                if (current.DateTime == default)
                {
                    var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                    if (!TryDateTime(rowdate, out var datetime))
                    {
                        return Issues.AddIssue("DateTime", rowdate, line);
                    }
                    current.DateTime = datetime;
                }
                current.ReturnPath = line.Substring(line.IndexOf("return-path: ", StringComparison.Ordinal) + 13);
                return false;
            }

            if (line.Contains("from: "))
            {
                current.Sender = line.Substring(line.IndexOf("from: ", StringComparison.Ordinal) + 6);
                return false;
            }

            if (line.Contains("to: "))
            {
                recipients.Add(line.Substring(line.IndexOf("to: ", StringComparison.Ordinal) + 4));
                return false;
            }

            if (line.Contains("subject: "))
            {
                current.Subject = line.Substring(line.IndexOf("subject: ", StringComparison.Ordinal) + 9).Trim();
                return false;
            }

            if (line.Contains("Message ID: "))
            {
                current.MsgID = line.Substring(line.IndexOf('<') + 1).TrimEnd(new char[] { '>' });
                return false;
            }

            // The count lies between the ':' and the '('. The length passed to Substring is the
            // position of '(' minus one. Example: after 'scanned ', the remaining text ': 3 (x)'
            // has ':' at 0 and '(' at 4, so Substring(1, 3) gives ' 3 ', which is trimmed to '3'.
            if (line.Contains("attachments scanned"))
            {
                var temp = line.Substring(line.IndexOf("scanned ", StringComparison.Ordinal) + 8).TrimStart(new char[] { ' ' });
                var t = temp.Substring(temp.IndexOf(':') + 1, temp.IndexOf('(') - 1).Trim();
                if (!long.TryParse(t, out var totalScanned))
                {
                    return Issues.AddIssue("Total Scanned", t, line);
                }
                current.TotalScanned = totalScanned;
                return false;
            }

            // Each of the remaining totals is everything after the first ':' in the text that
            // follows its label, trimmed.
            if (line.Contains("attachments infected"))
            {
                var temp = line.Substring(line.IndexOf("infected ", StringComparison.Ordinal) + 9).TrimStart(new char[] { ' ' });
                var t = temp.Substring(temp.IndexOf(':') + 1).Trim();
                if (!long.TryParse(t, out var totalInfected))
                {
                    return Issues.AddIssue("Total Infected", t, line);
                }
                current.TotalInfect = totalInfected;
                return false;
            }

            if (line.Contains("attachments disinfected"))
            {
                // The offset 12 skips 'disinfected' and the space after it, because this search
                // text has no trailing space, unlike the other labels.
                var temp = line.Substring(line.IndexOf("disinfected", StringComparison.Ordinal) + 12).TrimStart(new char[] { ' ' });
                var t = temp.Substring(temp.IndexOf(':') + 1).Trim();
                if (!long.TryParse(t, out var totalDisinfected))
                {
                    return Issues.AddIssue("Total Disinfected", t, line);
                }
                current.TotalDisinfect = totalDisinfected;
                return false;
            }

            if (line.Contains("errors while scanning"))
            {
                var temp = line.Substring(line.IndexOf("scanning ", StringComparison.Ordinal) + 9).TrimStart(new char[] { ' ' });
                var t = temp.Substring(temp.IndexOf(':') + 1).Trim();
                if (!long.TryParse(t, out var totalErrors))
                {
                    return Issues.AddIssue("Total Scanning Errors", t, line);
                }
                current.TotalErrors = totalErrors;
                return false;
            }

            // The removed-attachments total is the last counter in the block. It completes the
            // record, places the first queued recipient on it and sets MultiHits for any others.
            if (line.Contains("attachments removed"))
            {
                var temp = line.Substring(line.IndexOf("removed ", StringComparison.Ordinal) + 8).TrimStart(new char[] { ' ' });
                var t = temp.Substring(temp.IndexOf(':') + 1).Trim();
                if (!long.TryParse(t, out var totalRemoved))
                {
                    return Issues.AddIssue("Total Removed", t, line);
                }
                current.TotalRemoved = totalRemoved;
                if (recipients.Count != 0)
                {
                    current.Recipient = recipients[0];
                    recipients.RemoveAt(0);
                }
                if (recipients.Count > 0)
                    MultiHits = true;
                FSetDefaults = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a session record from the session header, connection lines, SMTP commands and
        /// message headers. It completes the record on a session end line that carries byte counts.
        /// IMAP session ends and the end of a partial transcript reset the record instead of
        /// emitting it.
        /// </summary>
        protected bool ParseSession(MDaemonSessionSchema current, string line)
        {
            if (line.Contains(": Session ") && !line.Contains("ubject: Session"))
            {
                // FSess is set before the date is checked, so routing stays in this parser even
                // when the header's date fails to parse.
                FSess = true;
                var rowdate = line.Substring(line.IndexOf(' ') + 1, line.IndexOf(": ", StringComparison.Ordinal) - 1 - line.IndexOf(' '));
                if (!TryDateTime(rowdate, out var datetime))
                {
                    return Issues.AddIssue("DateTime", rowdate, line);
                }
                current.DateTime = datetime;
                var temp = line.Substring(line.IndexOf("Session ", StringComparison.Ordinal) + 8);
                var t = temp.Substring(0, temp.IndexOf(';'));
                if (!long.TryParse(t, out var sessionid))
                {
                    return Issues.AddIssue("Session ID", t, line);
                }
                current.SessionID = sessionid;
                if (temp.Contains("child"))
                {
                    temp = temp.Substring(temp.IndexOf("child ", StringComparison.Ordinal) + 6);
                    t = temp;
                    if (temp.Contains("thread"))
                        t = temp.Substring(0, temp.IndexOf(';'));
                    if (!long.TryParse(t, out var childid))
                    {
                        return Issues.AddIssue("Child ID", t, line);
                    }
                    current.Child = childid;
                }
                if (temp.Contains("thread"))
                {
                    t = temp.Substring(temp.IndexOf("thread ", StringComparison.Ordinal) + 7);
                    if (!long.TryParse(t, out var threadid))
                    {
                        return Issues.AddIssue("Thread ID", t, line);
                    }
                    current.Thread = threadid;
                }
                return false;
            }

            //SMTP SENDING
            if (line.Contains(": Parsing Message "))
            {
                current.MsgFile = line.Substring(line.IndexOf('<') + 1).TrimEnd(new char[] { '>' });
                return false;
            }

            if (line.Contains("From: "))
            {
                current.Sender = line.Substring(line.IndexOf("From: ", StringComparison.Ordinal) + 6);
                return false;
            }

            if (line.Contains("To: "))
            {
                recipients.Add(line.Substring(line.IndexOf("To: ", StringComparison.Ordinal) + 4));
                return false;
            }

            if (line.Contains("Subject: "))
            {
                current.Subject = (line.Substring(line.IndexOf("Subject: ", StringComparison.Ordinal) + 9));
                return false;
            }

            if (line.Contains("Message-ID: "))
            {
                var temp = line.Substring(line.IndexOf("Message-ID: ", StringComparison.Ordinal) + 12);
                current.MsgID = (temp.Trim(new char[] { '>', '<' }));
                return false;
            }

            // For connection lines, the text after the first '[' is turned into 'address:port'. In
            // the ' : ' form, '[name : 25]' becomes 'name:25'; otherwise the text up to ']' is
            // used as it stands.
            if (line.Contains("Accepting ") || line.Contains("Attempting "))
            {
                if (line.Contains(" connection"))
                {
                    // SMTP is tested before POP; a line naming neither leaves MailType unchanged.
                    if (line.Contains("SMTP"))
                        current.MailType = "SMTP";
                    else if (line.Contains("POP"))
                        current.MailType = "POP";

                    var temp = line.Substring(line.IndexOf('[') + 1);
                    if (temp.Contains(" : "))
                    {
                        var address = temp.Substring(0, temp.IndexOf(' '));
                        var portText = temp.Substring(temp.IndexOf(':') + 1, temp.IndexOf(']') - temp.IndexOf(':') - 1).Trim(new char[] { ']', ' ' });
                        temp = address + ":" + portText;
                    }
                    else
                    {
                        temp = temp.Substring(0, temp.IndexOf(']'));
                    }
                    LoaderSupport.TryParseIPEndPoint(temp, out var endpoint);
                    // An endpoint whose address equals IPAddress.Any is treated as a host name.
                    // The part before the first ':' goes to Host, and a numeric port is kept on an
                    // endpoint built from IPHelper.Blank.
                    if (endpoint.Address == IPAddress.Any)
                    {
                        var split = temp.Split(new char[] { ':' }, 2);
                        current.Host = split[0];
                        if (split.Length > 1 && int.TryParse(split[1], out var port))
                        {
                            endpoint = new IPEndPoint(IPHelper.Blank, port);
                        }
                    }
                    // 'connection from' lines give the source endpoint and may name the
                    // destination after '] to ['. Other connection lines give the destination and
                    // may name the source after '] from ['.
                    if (line.Contains("connection from"))
                    {
                        current.SourceIPPort = endpoint;
                        if (line.Contains("] to ["))
                        {
                            temp = line.Substring(line.IndexOf(" to [", StringComparison.Ordinal) + 5).TrimEnd(new char[] { ']' });
                            LoaderSupport.TryParseIPEndPoint(temp, out var destIP);
                            current.DestinationIPPort = destIP;
                        }
                    }
                    else
                    {
                        current.DestinationIPPort = endpoint;
                        if (line.Contains("] from ["))
                        {
                            temp = line.Substring(line.IndexOf(" from [", StringComparison.Ordinal) + 7).TrimEnd(new char[] { ']' });
                            LoaderSupport.TryParseIPEndPoint(temp, out var sourceIP);
                            current.SourceIPPort = sourceIP;
                        }
                    }
                    return false;
                }
            }

            // Lines containing ': Authenticated as ' skip this whole chain and return false.
            if (!line.Contains(": Authenticated as ") )
            {
                // The endpoints appear as '(source -> destination)'. Example: '(a : 1 -> b : 2)'
                // gives the source 'a:1', from the host before the space and the token after ':'.
                // It then gives the destination 'b:2' the same way, cut at ')'. Without ' : ', the
                // source is the token up to the first space, and the destination is the text after
                // '->' up to ')'.
                if (line.Contains("onnection established"))
                {
                    var temp = line.Substring(line.IndexOf('(') + 1);
                    var address = temp.Substring(0, temp.IndexOf(' '));
                    // The ' : ' test looks at the whole line, so both endpoints are parsed in that
                    // form together.
                    if (line.Contains(" : "))
                    {
                        var host = temp.Substring(0, temp.IndexOf(' '));
                        temp = temp.Substring(temp.IndexOf(':') + 1).TrimStart(new char[] { ' ' });
                        address = host + ":" + temp.Substring(0, temp.IndexOf(' ')).Trim(new char[] { ' ' });
                    }
                    LoaderSupport.TryParseIPEndPoint(address, out var endpoint);
                    current.SourceIPPort = endpoint;
                    temp = temp.Substring(temp.IndexOf("->", StringComparison.Ordinal) + 2).TrimStart(new char[] { ' ' });
                    address = temp.Substring(0, temp.IndexOf(')'));
                    if (line.Contains(" : "))
                    {
                        var host = temp.Substring(0, temp.IndexOf(' '));
                        temp = temp.Substring(temp.IndexOf(':') + 1).TrimStart(new char[] { ' ' });
                        address = host + ":" + temp.Substring(0, temp.IndexOf(')'));
                    }
                    LoaderSupport.TryParseIPEndPoint(address, out endpoint);
                    current.DestinationIPPort = endpoint;
                }

                else if (line.Contains(" USER "))
                {
                    // The sender is everything after 'USER '.
                    current.Sender = line.Substring(line.IndexOf("USER ", StringComparison.Ordinal) + 5);
                }
                else if (line.Contains(" MAIL FROM:") || line.Contains(" MAIL From:"))
                {
                    // 'FROM:' is found case-insensitively, so both spellings tested above work.
                    // The address ends at the first space and loses its angle brackets. Example: '
                    // MAIL FROM:<s> SIZE=10' gives 's'.
                    var temp = line.Substring(line.IndexOf("FROM:", StringComparison.OrdinalIgnoreCase) + 5).Trim();
                    if (temp.Contains(" "))
                        temp = temp.Substring(0, temp.IndexOf(' '));
                    current.Sender = temp.Trim(new char[] { '>', '<' });
                }
                else if (line.Contains(" RCPT TO:") || line.Contains(" RCPT To:"))
                {
                    // Everything after 'TO:', with surrounding spaces and outer angle brackets
                    // trimmed, is queued as a recipient.
                    var temp = line.Substring(line.IndexOf("TO:", StringComparison.OrdinalIgnoreCase) + 3).Trim();
                    recipients.Add(temp.Trim(new char[] { '<', '>' }));
                }
                else if (line.Contains(": Sending  <"))
                {
                    // Sending lines, which have two spaces before '<', add the file name. It is
                    // joined to MsgFile with '-' when MsgFile already holds a value.
                    var temp = line.Substring(line.IndexOf(": Sending ", StringComparison.Ordinal) + 10).Trim(new char[] { ' ', '<', '>' });
                    if (current.MsgFile != "")
                        current.MsgFile = current.MsgFile + "-" + temp;
                    else
                        current.MsgFile = temp;
                    return false;
                }
                else if (line.Contains(" 250 OK id="))
                {
                    current.MsgID = line.Substring(line.IndexOf("id=", StringComparison.Ordinal) + 3).Trim(new char[] { '<', '>' });
                    return false;
                }
                else if (line.Contains(": Message creation successful: "))
                {
                    current.MsgFile = line.Substring(line.IndexOf("successful: ", StringComparison.Ordinal) + 12);
                    return false;
                }
                else if (line.Contains("Socket connection closed by the other side"))
                {
                    // A socket failure only marks the session; the closing line then records the
                    // session as unsuccessful.
                    FFoundTheLine = true;
                    return false;
                }
                else if (line.Contains("Error reading from socket!"))
                {
                    FFoundTheLine = true;
                    return false;
                }
                else if (line.Contains("Unexpected socket closure"))
                {
                    FFoundTheLine = true;
                    return false;
                }
                else if (line.Contains("---------- End partial transcript."))
                {
                    // The end of a partial transcript abandons the record: routing stops and
                    // current is reset without being emitted.
                    FSess = false;
                    FSetDefaults = true;
                    FFoundTheLine = false;
                    current.Default();
                    return false;
                }
                else

                    //IMAP
                    if (line.Contains(" total messages "))
                {
                    // The count is the token after 'mailbox has ', up to the next space.
                    var temp = line.Substring(line.IndexOf("mailbox has ", StringComparison.Ordinal) + 12);
                    var t = temp.Substring(0, temp.IndexOf(' '));
                    if (!long.TryParse(t, out var totalMessages))
                    {
                        return Issues.AddIssue("Total Messages", t, line);
                    }
                    current.TotalMsgs = totalMessages;
                    return false;
                }
                else if ((line.Contains("session successful") ||
                (line.Contains("session") && line.Contains("terminated")) ||
                (line.Contains("session") && line.Contains("complete"))))
                {
                    // An IMAP session end resets the record instead of emitting it, just as the
                    // end of a partial transcript does.
                    if (line.Contains("IMAP"))
                    {
                        FSess = false;
                        FSetDefaults = true;
                        FFoundTheLine = false;
                        current.Default();
                        return false;
                    }

                    // Other session ends must carry '(Bytes in/out: n/m)'. Example: '(Bytes
                    // in/out: 120/340)' gives IncomingSize 120, and OutgoingSize 340 once the ')'
                    // is trimmed.
                    var temp = line.Substring(line.IndexOf("(Bytes in/out: ", StringComparison.Ordinal) + 15);
                    var t = temp.Substring(0, temp.IndexOf('/'));
                    if (!long.TryParse(t, out var incomingSize))
                    {
                        return Issues.AddIssue("Incoming Size", t, line);
                    }
                    current.IncomingSize = incomingSize;
                    t = temp.Substring(temp.IndexOf('/') + 1).TrimEnd(new char[] { ')' });
                    if (!long.TryParse(t, out var outgoingSize))
                    {
                        return Issues.AddIssue("Outgoing Size", t, line);
                    }
                    current.OutgoingSize = outgoingSize;
                    // FSess is cleared only after both sizes parse, so a bad count keeps later
                    // lines routed to this parser.
                    FSess = false;
                    current.Successful = true;
                    // The session counts as successful unless a socket failure was seen or the
                    // line says 'terminated'.
                    if (FFoundTheLine || line.Contains("terminated"))
                        current.Successful = false;
                    FFoundTheLine = false;
                    if (recipients.Count != 0)
                    {
                        current.Recipient = recipients[0];
                        recipients.RemoveAt(0);
                    }
                    if (recipients.Count > 0)
                        MultiHits = true;
                    // MailType is filled from this line only when no connection line has already
                    // set it.
                    if (current.MailType == "")
                    {
                        if (line.Contains("SMTP"))
                            current.MailType = "SMTP";
                        else if (line.Contains("POP"))
                            current.MailType = "POP";
                    }

                    FSetDefaults = true;
                    return true;
                }
            }
            return false;
        }
    }
}
