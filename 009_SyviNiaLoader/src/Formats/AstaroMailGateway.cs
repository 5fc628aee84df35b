/*
 * Builds one mail record from several syslog lines that share a message key in the third
 * space-separated field. Parse keeps a MailState per key in a dictionary. Lines whose sixth field
 * starts with "id=" or "[pid" fill in the details and set idComplete, and lines starting with "H="
 * supply the source port and set hComplete. Only when both flags are set are the collected values
 * copied into the single shared schema object returned by Current; the key is then dropped and
 * Parse returns true, while every other accepted line returns false. Open must run before Parse
 * because it creates both the schema and the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Astaro", "Astaro Mail Gateway", "")]
    [FormatSchema(typeof(AstaroMailGatewaySchema))]
    public class AstaroMailGateway : TextFormat
    {
        /// <summary>
        /// One schema instance is reused for every emitted record, so its fields are overwritten
        /// each time a message completes.
        /// </summary>
        protected AstaroMailGatewaySchema current;
        /// <summary>
        /// Holds partly assembled messages by message key; an entry stays until both halves have
        /// arrived, so a key that never completes stays until Close.
        /// </summary>
        private Dictionary<string, MailState> state;
        
        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new AstaroMailGatewaySchema();
            state = new Dictionary<string, MailState>();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
            state = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // Detection looks only at the first line; an empty stream gives a null line,
                    // which throws here and ends in the catch below with false.
                    return reader.ReadLine().Contains("exim[");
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
            string[] fields = line.Split(' ');
            // Lines with fewer than six fields, or whose sixth field has none of the three
            // markers, are skipped without an issue. This filter uses Contains while the branches
            // below use StartsWith, so a field that merely contains a marker passes here but only
            // reaches the timestamp step and the completion check.
            if (fields.Length < 6 || (!fields[5].Contains("id=\"") && !fields[5].Contains("H=") && !fields[5].Contains("[pid")))
            {
                return false;
            }

            DateTime datetime;
            int value;
            long largeValue;
            IPAddress ipValue;

            // The key comes from fields[2], and the date and time from fields[3] and fields[4].
            string ID = fields[2];
            if (!state.ContainsKey(ID))
            {
                MailState mailState = new MailState();
                state.Add(ID, mailState);
                // The timestamp is taken only from the first line seen for a key. The entry is
                // already added before parsing, so if parsing fails it remains with
                // DateTime.MinValue and later lines for that key can still complete it.
                if (!DateTime.TryParse(fields[3] + " " + fields[4], out datetime))
                {
                    return Issues.AddIssue("DateTime", string.Format("{0} {1}", fields[3], fields[4]), line);
                }
                state[ID].DateTime = datetime;
            }

            if (fields[5].StartsWith("id=", StringComparison.Ordinal))
            {
                // Each field from the sixth onward is split on '='; the key is the text before the
                // first '=' and the value the text after it, with quotes trimmed. Unknown keys are
                // ignored.
                for (int x = 5; x < fields.Length; x++)
                {
                    string[] keypair = fields[x].Split('=');
                    switch (keypair[0])
                    {
                        case "id":
                            if (!int.TryParse(keypair[1].Trim('"'), out value))
                            {
                                return Issues.AddIssue("ID", keypair[1].Trim('"'), line);
                            }
                            state[ID].ID = value;
                            break;
                        case "severity":
                            state[ID].Severity = keypair[1].Trim('"');
                            break;
                        case "sys":
                            state[ID].Sys = keypair[1].Trim('"');
                            break;
                        case "sub":
                            state[ID].Sub = keypair[1].Trim('"');
                            break;
                        case "name":
                            // A quoted name that contains a space was cut apart by the split on
                            // spaces, so the opening piece lacks a closing quote and the next
                            // field is appended. For example, name="Spam detected" arrives as
                            // name="Spam and detected" and becomes "Spam detected"; only one extra
                            // field is joined.
                            if (!keypair[1].EndsWith("\"", StringComparison.Ordinal))
                            {
                                state[ID].Name = keypair[1].Trim('"') + " " + fields[x + 1].Trim('"');
                            }
                            else
                            {
                                state[ID].Name = keypair[1].Trim('"');
                            }
                            break;
                        case "srcip":
                            if (!IPAddress.TryParse(keypair[1].Trim('"'), out ipValue))
                            {
                                return Issues.AddIssue("SourceIP", keypair[1].Trim('"'), line);
                            }
                            state[ID].SourceIP = ipValue;
                            break;
                        case "from":
                            // A URL-encoded "@" (%40) is turned back into "@", so "a%40b" becomes
                            // "a@b".
                            if (keypair[1].Contains("%40"))
                            {
                                keypair[1] = keypair[1].Replace("%40", "@");
                            }
                            state[ID].Sender = keypair[1].Trim('"');
                            break;
                        case "to":
                            if (keypair[1].Contains("%40"))
                            {
                                keypair[1] = keypair[1].Replace("%40", "@");
                            }
                            state[ID].Recipient = keypair[1].Trim('"');
                            break;
                        case "size":
                            if (!long.TryParse(keypair[1].Trim('"'), out largeValue))
                            {
                                return Issues.AddIssue("Size", keypair[1].Trim('"'), line);
                            }
                            state[ID].Size = largeValue;
                            break;
                        case "reason":
                            state[ID].Reason = keypair[1].Trim('"');
                            break;
                        case "extra":
                            state[ID].Extra = keypair[1].Trim('"');
                            break;
                        default:
                            break;
                    }
                }
                // The id half counts as complete after the loop, whatever keys the line carried.
                state[ID].idComplete = true;
            }
            else if(fields[5].StartsWith("H=", StringComparison.Ordinal))
            {
                // A warning line stores the text from "Warning:" onward but does not set
                // hComplete, so it cannot finish a message by itself.
                int warning = line.IndexOf("Warning:", StringComparison.Ordinal);
                if (warning > -1)
                {
                    state[ID].Message = line.Substring(warning);
                }
                else
                {
                    // The port lies between the last "]:" and "F=". For "]:25 F=" with ']' at
                    // index 20 and 'F' at 25, the substring starts at 22 with length 25-20-3 = 2
                    // and gives "25"; the -3 drops the space before "F=".
                    int start = line.LastIndexOf("]:", StringComparison.Ordinal);
                    int end = line.IndexOf("F=", StringComparison.Ordinal);
                    // A negative length means "F=" was not found after "]:", and the text after
                    // "]:" is reported instead.
                    if (end - start - 3 < 0)
                    {
                        return Issues.AddIssue("SourcePort", line.Substring(start + 2), line);
                    }
                    string port = line.Substring(start + 2, end - start - 3);
                    if(!int.TryParse(port, out value))
                    {
                        return Issues.AddIssue("SourcePort", port, line);
                    }
                    state[ID].SourcePort = value;
                    state[ID].hComplete = true;
                }
            }
            else if (fields[5].StartsWith("[pid", StringComparison.Ordinal))
            {
                // Only "[pid" lines that contain "Verifying" are used. Fields 7, 8 and 9 hold the
                // bracketed address and the angle-bracketed sender and recipient, and such a line
                // completes the id half just as an id= line does.
                if (line.Contains("Verifying"))
                {
                    if (!IPAddress.TryParse(fields[7].Trim('[', ']'), out ipValue))
                    {
                        return Issues.AddIssue("SourceIP", fields[7].Trim('[', ']'), line);
                    }
                    state[ID].SourceIP = ipValue;
                    // The text from the first '<' has its angle brackets trimmed, so "from=<a@b>"
                    // gives "a@b".
                    state[ID].Sender = fields[8].Substring(fields[8].IndexOf('<')).Trim('<', '>');
                    state[ID].Recipient = fields[9].Substring(fields[9].IndexOf('<')).Trim('<', '>');
                    state[ID].idComplete = true;
                }
            }
            // The two halves can arrive in either order, because each flag stays set in the
            // pending state until the message is emitted.
            if (state[ID].idComplete && state[ID].hComplete)
            {
                current.DateTime = state[ID].DateTime;
                current.Recipient = state[ID].Recipient;
                current.Sender = state[ID].Sender;
                current.Subject = state[ID].Subject;
                current.Sys = state[ID].Sys;
                current.Sub = state[ID].Sub;
                // Negative sizes are clamped to 0.
                current.Size = Math.Max(0,state[ID].Size);
                current.Severity = state[ID].Severity;
                current.Reason = state[ID].Reason;
                current.Name = state[ID].Name;
                current.Message = state[ID].Message;
                current.ID = state[ID].ID;
                current.Extra = state[ID].Extra;
                current.Source = new IPEndPoint (state[ID].SourceIP, state[ID].SourcePort);

                // Removing the key lets a later message that reuses the same key start from fresh
                // defaults.
                state.Remove(ID);
                return true;
            }

            // False here means "no record yet", which also covers lines absorbed into a pending
            // message.
            return false;
        }
        
        /// <summary>
        /// Collects one message's values across lines, starting from empty strings, zero numbers,
        /// DateTime.MinValue and IPAddress.Any.
        /// </summary>
        private class MailState
        {
            internal DateTime DateTime = DateTime.MinValue;
            internal string Recipient = "";
            internal string Sender = "";
            internal string Subject = "";
            internal string Sys = "";
            internal string Sub = "";
            internal long Size = 0;
            internal IPAddress SourceIP = IPAddress.Any; 
            internal string Severity = "";
            internal string Reason = "";
            internal string Name = "";
            internal string Message = "";
            internal int ID = 0;
            internal int SourcePort = 0;
            internal string Extra = "";

            internal bool idComplete = false;
            internal bool hComplete = false;
        }
    }
}
