/*
 * Reads a GroupWise GWIA log whose lines carry a message ID in the third word and a keyword in the
 * fourth. "Processing" opens a cache entry, "Sender:" and "Recipient:" fill it, and deeply
 * indented lines continue the last sender or recipient. Each cache entry yields one record per
 * recipient through GwiaCache.Commit into the shared current schema. An entry is emitted through
 * the MultiHits path of Parse when a new "Processing" line reuses its ID, or by FoundHit draining
 * the cache once no log line is pending.
 */
using System;
using System.Collections.Generic;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Novell GroupWise", "GWIA", "-")]
    [FormatSchema(typeof(Schemas.NovellGroupWiseGWIASchema))]
    public class GroupWiseGWIA : TextFormat
    {
        #region Variables

        /// <summary>
        /// Shared record filled by Commit; Current returns it.
        /// </summary>
        private Schemas.NovellGroupWiseGWIASchema current;
        /// <summary>
        /// Which keyword line came last, so indented continuation lines know what to extend.
        /// </summary>
        private GwiaLastLine lastLine;
        /// <summary>
        /// ID from the last line with more than four words; continuation lines append to this
        /// entry.
        /// </summary>
        private string lastID;

        private enum GwiaLastLine
        {
            None,
            Sender,
            Recipient
        }

        /// <summary>
        /// Collected sender, recipients and start time for one message ID.
        /// </summary>
        private class GwiaCache
        {
            public DateTime Initiated
            {
                get { return this.initiated; }
                set { this.initiated = value; }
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

            #region Variables

            /// <summary>
            /// Writes the sender, start time and first recipient into schema and removes that
            /// recipient, with Subject always empty. Returns false once no recipients remain, so
            /// repeated calls give one record per recipient.
            /// </summary>
            public bool Commit(Schemas.NovellGroupWiseGWIASchema schema)
            {
                if (recipients.Count == 0)
                {
                    return false;
                }
                schema.Sender = sender;
                schema.Subject = "";
                schema.DateTime = initiated;
                schema.Recipient = recipients[0]; recipients.RemoveAt(0);
                return true;
            }

            private DateTime initiated;
            private string sender = "";
            private List<string> recipients = new List<string>();
            
            #endregion //Variables
        }

        /// <summary>
        /// Open entries by ID; an entry leaves when its ID is processed again or when FoundHit
        /// finds it empty.
        /// </summary>
        private Dictionary<string, GwiaCache> cache;
        /// <summary>
        /// Entry being emitted while MultiHits is set.
        /// </summary>
        private GwiaCache committing;

        #endregion //Variables

        public override object Current
        {
            get
            {
                return current;
            }
        }

        public GroupWiseGWIA()
            : base()
        {
        }

        public override bool Open()
        {
            current = new Schemas.NovellGroupWiseGWIASchema();
            cache = new Dictionary<string, GwiaCache>();

            committing = null;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            cache = null;
            committing = null;
            current = null;
        }

        /// <summary>
        /// After the input ends, emits one recipient of some cached entry per call; an empty entry
        /// is removed and false returned so the next call picks another.
        /// </summary>
        public override bool FoundHit()
        {
            if (MultiHits || logLine != null)
            {
                return base.FoundHit();
            }

            if (cache.Count > 0)
            {
                string cacheKey = AnyCacheKey();
                if (cacheKey != null)
                {
                    if (cache[cacheKey].Commit(current))
                    {
                        return true;
                    }
                    else
                    {
                        cache.Remove(cacheKey);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// First key the dictionary enumerates, or null when it is empty.
        /// </summary>
        private string AnyCacheKey()
        {
            foreach (string key in cache.Keys)
            {
                return key;
            }
            return null;
        }

        /// <summary>
        /// Reading continues past the end of input while cached entries remain.
        /// </summary>
        public override bool More()
        {
            return base.More() || cache.Count > 0;
        }

        protected override bool Parse(string line)
        {
            // The line is not read here; each call emits the next recipient of committing until
            // none remain, then leaves the mode.
            if (MultiHits)
            {
                if (committing.Commit(current))
                {
                    return true;
                }
                else
                {
                    MultiHits = false;
                    return false;
                }
            }
            else if (line.StartsWith("                  ", StringComparison.Ordinal))
            {
                if (lastID != null && cache.ContainsKey(lastID))
                {
                    GwiaCache state = cache[lastID];
                    if (lastLine == GwiaLastLine.Sender)
                    {
                        state.Sender += line.Trim();
                    }
                    else if (lastLine == GwiaLastLine.Recipient && state.Recipients.Count > 0)
                    {
                        state.Recipients[state.Recipients.Count - 1] += line.Trim();
                    }
                }
            }
            else
            {
                // Runs of spaces count as one separator; a line needs more than four words, as in
                // "date time ID Sender: a@b", to be read.
                string[] splited = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (splited.Length > 4)
                {
                    lastID = splited[2];
                    if (splited[3] == "Processing")
                    {
                        // A repeated ID ends the earlier message: it moves to committing and
                        // MultiHits is set, so its records come out while the new entry is being
                        // filled.
                        if (cache.ContainsKey(lastID))
                        {
                            committing = cache[lastID];
                            MultiHits = true;
                            cache.Remove(lastID);
                        }

                        // The new entry is added before the date is parsed, so a bad date still
                        // leaves an entry with the default start time.
                        GwiaCache state = new GwiaCache();
                        cache.Add(lastID, state);

                        DateTime datePart;
                        if (!LoaderSupport.TryDateTime(splited[0], UserDateTimeFormat, out datePart))
                        {
                            return Issues.AddIssue("Date", splited[0], line);
                        }

                        TimeSpan timePart;
                        if (!TimeSpan.TryParse(splited[1], out timePart))
                        {
                            return Issues.AddIssue("Time", splited[1], line);
                        }
                        // The date uses the user-configured format, and the time is added to it;
                        // for example, 14:03:07 adds 14 hours, 3 minutes and 7 seconds.
                        state.Initiated = datePart + timePart;
                    }
                    else if (splited[3] == "Sender:")
                    {
                        if (cache.ContainsKey(lastID))
                        {
                            GwiaCache state = cache[lastID];
                            lastLine = GwiaLastLine.Sender;
                            // Only the first word after the keyword is kept; the rest of a wrapped
                            // address arrives on continuation lines.
                            state.Sender = splited[4];
                        }
                        else
                        {
                            return Issues.AddMsgIssue("Non existent ID referenced", line);
                        }
                    }
                    else if (splited[3] == "Recipient:")
                    {
                        if (cache.ContainsKey(lastID))
                        {
                            GwiaCache state = cache[lastID];
                            lastLine = GwiaLastLine.Recipient;
                            state.Recipients.Add(splited[4]);
                        }
                        else
                        {
                            return Issues.AddMsgIssue("Non existent ID referenced", line);
                        }
                    }
                    else
                    {
                        // Any other keyword ends continuation, so indented lines that follow are
                        // not appended.
                        lastLine = GwiaLastLine.None;
                        lastID = "";
                    }
                }
            }

            return false;
        }
    }
}
