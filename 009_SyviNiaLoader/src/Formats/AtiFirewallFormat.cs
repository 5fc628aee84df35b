/*
 * Parses single-line switch firewall messages in the form "date deviceIP category deviceType, free
 * text". The part before the first ", " gives the header fields by position, counted from its end.
 * The rest is scanned word by word: recognised tokens (protocol, interface, repeat count, address
 * pairs, a lone address) fill fields, and every other word is appended to Message. The schema
 * object is reused, so Parse resets its optional fields before each scan, and Detect works by
 * running Parse on the first line.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Allied Telesyn", "ATI Level 3 Switch model 9812", "-")]
    [FormatSchema(typeof(AtiFirewallSchema))]
    public class AtiFirewallFormat : TextFormat
    {
        protected AtiFirewallSchema current;
        
        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new AtiFirewallSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // Parse writes into current, so Detect needs an instance here before it calls
                    // Parse.
                    current = new AtiFirewallSchema();
                    return Parse(reader.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Joins words with single spaces, starting fresh when Message is empty or null.
        /// </summary>
        private void AddToMessage(string line)
        {
            if (current.Message == "" || current.Message == null)
            {
                current.Message = line;
            }
            else
            {
                current.Message += " " + line;
            }
        }

        protected override bool Parse(string line)
        {
            if (line == "")
            {
                return false;
            }

            // The header ends at the first ", ", and a line without one is reported as
            // unsupported.
            int chunk1End = line.IndexOf(", ", StringComparison.Ordinal);

            if (chunk1End == -1)
            {
                return Issues.AddUnsupportedLogLineIssue(line);
            }

            string[] chunk1 = line.Substring(0, chunk1End).Split(' ');
            string[] chunk2 = line.Substring(chunk1End + 2).Split(' ');

            // The body words are passed through LoaderSupport.RemoveBlanks before scanning.
            chunk2 = LoaderSupport.RemoveBlanks(chunk2);


            long resultL;
            IPAddress resultIPSrc, resultIPDst;
            string dateTimeString = "";

            int chunk1Length = chunk1.Length;

            // All header tokens except the last three form the timestamp. For tokens [Mmm, dd,
            // HH:mm:ss, ip, category, type], the first three are joined and parsed as "MMM dd
            // HH:mm:ss", which has no year.
            for (int x = 0; x < chunk1Length - 3; x++)
            {
                dateTimeString += " " + chunk1[x];
            }
            dateTimeString = dateTimeString.Trim();

            DateTime newDate;
            if (!TryDateTime(dateTimeString, "MMM dd HH:mm:ss", out newDate))
            {
                return Issues.AddIssue("DateTime", dateTimeString, line);
            }
            current.DateTime = newDate;

            if (!IPAddress.TryParse(chunk1[chunk1Length - 3], out resultIPSrc))
            {
                return Issues.AddIssue("Device IP", chunk1[chunk1Length - 3], line);
            }
            current.DeviceIP = resultIPSrc;

            current.Category = chunk1[chunk1Length - 2];
            current.DeviceType = chunk1[chunk1Length - 1];

            // Reset because the schema is reused; without this, a line lacking these tokens would
            // keep the previous line's values.
            current.Message = "";
            current.Source = IPAddress.Any;
            current.Destination = IPAddress.Any;
            current.Protocol = 0;
            current.Iface = "";
            current.Repeats = 0;

            bool unusedChunk2;

            for (int x = 0; x < chunk2.Length; x++)
            {
                unusedChunk2 = false;

                string next = chunk2[x];
                // Connective words are consumed without being added to the message.
                if (next == "from" || next == "for" || next == "to")
                {
                    unusedChunk2 = true;
                }

                // A parenthesised number such as "(5)" sets Repeats to 5.
                if (next.StartsWith("(", StringComparison.Ordinal) && next.EndsWith(")", StringComparison.Ordinal))
                {
                    next = next.Trim('(', ')');
                    if (long.TryParse(next, out resultL))
                    {
                        current.Repeats = resultL;
                        unusedChunk2 = true;
                    }
                }

                // pos > 0 requires a non-empty key before '=', and only Prot and Int are
                // recognised.
                int pos = next.IndexOf('=');

                if (pos > 0)
                {
                    string id = next.Substring(0, pos);
                    string data = next.Substring(pos + 1);

                    if (id == "Prot")
                    {
                        int protocolNo;
                        if (int.TryParse(data, out protocolNo))
                        {
                            current.Protocol = protocolNo;
                            unusedChunk2 = true;
                        }
                    }
                    else if (id == "Int")
                    {
                        current.Iface = data;
                        unusedChunk2 = true;
                    }
                }

                // For "a<b", Source becomes b and Destination becomes a, while the '>' check below
                // gives Source a and Destination b. Both sides must parse as addresses.
                pos = next.IndexOf('<');

                if (pos > 0)
                {
                    string IP1 = next.Substring(0, pos);
                    string IP2 = next.Substring(pos + 1);


                    if (IPAddress.TryParse(IP1, out resultIPSrc) && IPAddress.TryParse(IP2, out resultIPDst))
                    {
                        current.Source = resultIPDst;
                        current.Destination = resultIPSrc;
                        unusedChunk2 = true;
                    }
                }

                pos = next.IndexOf('>');
                if (pos > 0)
                {
                    string IP1 = next.Substring(0, pos);
                    string IP2 = next.Substring(pos + 1);

                    if (IPAddress.TryParse(IP1, out resultIPSrc) && IPAddress.TryParse(IP2, out resultIPDst))
                    {
                        current.Source = resultIPSrc;
                        current.Destination = resultIPDst;
                        unusedChunk2 = true;
                    }
                }

                // A lone address is taken only if nothing else claimed the token. After trimming
                // colons and spaces it must contain '.' or ':', so a bare number is not read as an
                // address.
                string lone = next.Trim(':', ' ');
                if (!unusedChunk2 && (lone.IndexOf('.') >= 0 || lone.IndexOf(':') >= 0) && IPAddress.TryParse(lone, out resultIPSrc))
                {
                    current.Source = resultIPSrc;
                    unusedChunk2 = true;
                }

                if (!unusedChunk2)
                {
                    AddToMessage(next);
                }
            }

            // Once the header parses, the line is always accepted, even if no body token was
            // recognised.
            return true;
        }
    }
}
