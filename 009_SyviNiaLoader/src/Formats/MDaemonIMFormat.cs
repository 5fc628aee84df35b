/*
 * Reads MDaemon WorldClient instant-message log text into one reused schema record, one message
 * per line. Open creates the record and Close drops it, so Current holds data only between those
 * calls. Detect checks the first two lines for a header and a message line. Parse fills the
 * record's time, recipient, sender, subject and text, and returns false for header, blank or
 * non-message lines.
 */
using System;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("MDaemon", "MDaemon Instant Message", ""),
    FormatSchema(typeof(MDaemonInstantMsgSchema)), Serializable]
    public class MDaemonIMFormat : TextFormat
    {
        public MDaemonIMFormat()
        {
        }

        private MDaemonInstantMsgSchema current;

        public override object Current => current;

        public override bool Open()
        {
            current = new MDaemonInstantMsgSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
        }

        /// <summary>
        /// Any exception while reading is recorded as an issue, and detection then reports false
        /// instead of throwing.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    string line = reader.ReadLine();

                    if (line == null)
                        return false;

                    if (line.StartsWith("[", StringComparison.Ordinal)
                        && line.Contains("----- WorldClient"))
                    {
                        line = reader.ReadLine();

                        if (line != null && line.Contains(" [] <message>"))
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
            }

            return false;
        }

        protected override bool Parse(string line)
        {
            if (line.Contains("----- WorldClient"))
                return false;

            if (line == "")
                return false;

            if (!line.Contains("] [] <message>"))
                return false;

            // Leading brackets are stripped, so the timestamp is the text before the first ']';
            // for example "[12:00] [] <message>…" gives "12:00".
            line = line.TrimStart('[');

            string res = line.Substring(0, line.IndexOf(']'));

            DateTime value;

            if (!TryDateTime(res, out value))
                return Issues.AddIssue("DateTime", res, line);

            current.DateTime = value;

            // Each field starts after its opening tag (the added offset is the tag's length, 4 for
            // "<to>") and ends at its closing tag. The remainder is carried forward, so tags must
            // appear in the order to, from, subject, message_text.
            res = line.Substring(line.IndexOf("<to>", StringComparison.Ordinal) + 4);

            var s = res.Substring(0, res.IndexOf("</to>", StringComparison.Ordinal));

            current.Recipient = s;

            res = res.Substring(res.IndexOf("<from>", StringComparison.Ordinal) + 6);

            s = res.Substring(0, res.IndexOf("</from>", StringComparison.Ordinal));

            current.Sender = s;

            res = res.Substring(res.IndexOf("<subject>", StringComparison.Ordinal) + 9);

            s = res.Substring(0, res.IndexOf("</subject>", StringComparison.Ordinal));

            current.Subject = s;

            res = res.Substring(res.IndexOf("<message_text>", StringComparison.Ordinal) + 14);

            s = res.Substring(0, res.IndexOf("</message_text>", StringComparison.Ordinal));

            current.Message = s;

            return true;
        }
    }
}
