/*
 * Turns firewall and mail log lines into one of four reusable records: kernel packet-filter,
 * connection, run-statistics and mail. Current points at whichever record a line filled. Open
 * creates the records and an empty recipient list, and Close drops them after the base class
 * closes. ParseDate writes each line's timestamp into the shared dateTime field, from which the
 * chosen record copies it. A mail line fills the mail record and queues its recipients without
 * yielding an entry; later Parse calls then emit one mail entry per recipient. Other lines go
 * through Extract, which picks an extractor by the per-line runStats flag, and kernel lines are
 * tried when Extract finds nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using SyviNia.Library;
using System.Collections.Generic;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// This loads Borderware Mail and Firewall Logs.
    /// </summary>
    [FormatInfo("Borderware", "Firewall/Mail", "7")]
    [FormatSchema(typeof(BorderwareKernelSchema))]
    [FormatSchema(typeof(BorderwareConnectionSchema))]
    [FormatSchema(typeof(BorderwareRunstatsSchema))]
    [FormatSchema(typeof(BorderwareMailSchema))]
    [Serializable]
    public class BorderwareFirewallFormat : TextFormat
    {
        /// <summary>
        /// Whether in run stats mode.
        /// </summary>
        private bool runStats;

        /// <summary>
        /// The current date and time.
        /// </summary>
        private DateTime dateTime;

        /// <summary>
        /// The recipients.
        /// </summary>
        private List<string> recipients;

        /// <summary>
        /// The current record.
        /// </summary>
        private object current;

        /// <summary>
        /// The current kernel record.
        /// </summary>
        private BorderwareKernelSchema kernelCurrent;

        /// <summary>
        /// The current connection record.
        /// </summary>
        private BorderwareConnectionSchema connectionCurrent;

        /// <summary>
        /// The current run-stats record.
        /// </summary>
        private BorderwareRunstatsSchema runstatsCurrent;

        /// <summary>
        /// The current mail record.
        /// </summary>
        private BorderwareMailSchema mailCurrent;

        public BorderwareFirewallFormat()
        {
        }

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <value>The current.</value>
        public override object Current
        {
            // Current is null after a line that was skipped or failed, because Parse clears it
            // first.
            get { return current; }
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Open()
        {
            // The recipient queue starts empty and runStats starts false, so no pending state from
            // an earlier file carries into this one.
            current = null;
            kernelCurrent = new BorderwareKernelSchema();
            connectionCurrent = new BorderwareConnectionSchema();
            runstatsCurrent = new BorderwareRunstatsSchema();
            mailCurrent = new BorderwareMailSchema();
            recipients = new List<string>();
            runStats = false;
            return base.Open();
        }

        /// <summary>
        /// Closes the log file.
        /// </summary>
        public override void Close()
        {
            base.Close();
            runStats = false;
            recipients = null;
            mailCurrent = null;
            kernelCurrent = null;
            connectionCurrent = null;
            runstatsCurrent = null;
            // After Close, Current stays null until Open runs again and a line parses.
            current = null;
        }

        /// <summary>
        /// Detects the type of file.
        /// </summary>
        /// <returns></returns>
        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // The first two lines are joined with no separator, and a missing line adds
                    // nothing. The result must start with "<!" or contain "logfile turned over".
                    // It must also contain "PASS,", "DONE," or "run stats for,".
                    string line = reader.ReadLine() + reader.ReadLine();
                    return (line.StartsWith("<!", StringComparison.Ordinal)
                        || line.Contains("logfile turned over"))
                        && (line.Contains("PASS,") || line.Contains("DONE,") || line.Contains("run stats for,"));
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading is kept as an Issue, and the format is reported as
                // not matching.
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Extracts the specified data from the line.
        /// </summary>
        /// <param name="line">Data being parsed.</param>
        /// <returns></returns>
        private string[] Extract(string line)
        {
            // Only lines containing "]: " are extracted. runStats, which Parse sets for the
            // current line just before this call, picks the extractor. An empty array tells Parse
            // to try the kernel layouts.
            if (line.Contains("]: "))
            {
                if (runStats)
                    return ExtractRunStat(line);
                else if (line.Contains(","))
                    return ExtractConnection(line);
            }
            return new String[0];
        }

        /// <summary>
        /// Moves the current location to the specified string.
        /// </summary>
        /// <param name="data">String being processed.</param>
        /// <param name="target">Requested string location.</param>
        /// <returns></returns>
        public string MoveTo(string data, string target)
        {
            // Returns the text after the first occurrence of target; MoveTo("port=,25,x",
            // "port=,") gives "25,x". Callers chain these calls so each search starts where the
            // previous field ended.
            int skip = data.IndexOf(target, StringComparison.Ordinal) + target.Length;
            return data.Substring(skip);
        }

        /// <summary>
        /// Makes a new field based upon termChars.
        /// </summary>
        /// <param name="data">Data being parsed.</param>
        /// <param name="termChars">Terminating characters.</param>
        /// <returns></returns>
        public string MakeField(string data, params char[] termChars)
        {
            // EOL starts at Int32.MaxValue and takes the smallest index of any terminator, so
            // MakeField("tcp:a,b", ':', ',') gives "tcp". If no terminator occurs, Substring
            // throws ArgumentOutOfRangeException.
            int EOL = Int32.MaxValue;

            for (int idx = 0; idx < termChars.Length; idx++)
            {
                int next = data.IndexOf(termChars[idx]);
                if (next > -1)
                    EOL = Math.Min(EOL, next);
            }

            return data.Substring(0, EOL);
        }

        /// <summary>
        /// Parses the date.
        /// </summary>
        /// <param name="parts">The parts.</param>
        /// <returns></returns>
        public bool ParseDate(string[] parts)
        {
            // Expects a header split on spaces, such as ["Mar", "5", "09:38:00", "host", ...]:
            // month name, day, time and, optionally, a year in parts[3]. parts[1] and parts[2]
            // must both start with a digit, or false is returned.
            if (parts.Length >= 4)
            {
                if (Char.IsNumber(parts[1], 0) && Char.IsNumber(parts[2], 0))
                {
                    // parts[3] is taken as the year only when it starts with a digit; otherwise
                    // the current year is used.
                    int year = Char.IsNumber(parts[3], 0) ? Int32.Parse(parts[3]) : DateTime.Now.Year;
                    // The month number is the index of parts[0] in the invariant abbreviated month
                    // names plus one: "Mar" is at index 2, giving 03. An unknown name gives -1 + 1
                    // = 0.
                    string fmt = string.Format("{0:d4}-{1:d2}-{2:d2} {3}",
                        year,
                        Array.IndexOf(CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames, parts[0]) + 1,
                        Int32.Parse(parts[1]),
                        parts[2]);
                    // A failed parse adds an issue with an empty line text, and the method still
                    // returns true.
                    if (!DateTime.TryParseExact(fmt, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                        Issues.AddIssue("DateTime", fmt, "");
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Extracts a run statistic from the data.
        /// </summary>
        /// <param name="line">Data being parsed.</param>
        /// <returns></returns>
        private string[] ExtractRunStat(string line)
        {
            // The header before "]: " goes to ParseDate, and the message after it is read by
            // moving from label to label.
            string[] parts = line.Split(new string[] { "]: " }, 2, StringSplitOptions.None);
            string[] fields = parts[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length > 1)
            {
                if (!ParseDate(fields))
                    return new String[0];

                List<string> result = new List<string>();

                string work = parts[1];

                // The seven values come out in a fixed order that Parse reads by index. They are 0
                // protocol (ended by ':' or ','), 1 source address, 2 destination address, 3 port,
                // 4 bytes in, 5 bytes out and 6 actual time (ended by a space). Each MoveTo starts
                // on the rest left by the one before, so the labels must appear in this order.
                work = MoveTo(work, "run stats for,");
                result.Add(MakeField(work, ':', ','));

                work = MoveTo(work, "src addr=,");
                result.Add(MakeField(work, ','));

                work = MoveTo(work, "dest addr=,");
                result.Add(MakeField(work, ','));

                work = MoveTo(work, "port=,");
                result.Add(MakeField(work, ','));

                work = MoveTo(work, "bytes in=,");
                result.Add(MakeField(work, ','));

                work = MoveTo(work, "bytes out=,");
                result.Add(MakeField(work, ','));

                work = MoveTo(work, "actual time=,");
                result.Add(MakeField(work, ' '));

                return result.ToArray();
            }
            else
                return new String[0];
        }

        /// <summary>
        /// Extract a connection entry from the data.
        /// </summary>
        /// <param name="line">Data being parsed.</param>
        /// <returns></returns>
        private string[] ExtractConnection(string line)
        {

            // 2006 Jun 22 09:38:00 proxy3 401 connection complete

            if (!line.Contains("DONE"))
                return new String[0];
            // Uses the same header and message split as ExtractRunStat; only lines containing
            // "DONE" get this far.
            string[] parts = line.Split(new string[] { "]: " }, 2, StringSplitOptions.None);
            string[] fields = parts[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length > 1)
            {
                if (!ParseDate(fields))
                    return new String[0];

                List<string> result = new List<string>();

                string work = parts[1];

                // If the text before the first ':' has no '.', it is skipped together with that
                // colon. With an address such as "a.b.c.d:port" first, nothing is skipped.
                if (!MakeField(work, ':').Contains("."))
                    work = MoveTo(work, ":").Trim();

                // The first two comma-separated values become indexes 0 and 1, read by Parse as
                // source and destination endpoints.
                result.Add(MakeField(work, ','));

                work = MoveTo(work, ",");
                result.Add(MakeField(work, ','));

                // The third comma-separated value is skipped. The fourth, cut at a space or ':',
                // becomes index 2, the protocol.
                work = MoveTo(work, ",");
                work = MoveTo(work, ",").Trim();
                result.Add(MakeField(work, ' ', ':'));

                return result.ToArray();
            }
            else
                return new String[0];
        }

        /// <summary>
        /// Removes surrounding '&lt;' and '&gt;' from the text.
        /// </summary>
        /// <param name="email">E-Mail text being processed.</param>
        /// <returns></returns>
        private string CleanEmail(string email)
        {
            // " <user@host> " gives "user@host"; text that doesn't start with '<' is only trimmed
            // of spaces.
            string result = email.Trim();
            if (result.StartsWith("<", StringComparison.Ordinal))
                return result.Trim('<', '>');
            else
                return result;
        }

        /// <summary>
        /// Parses the specified line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>true if the entry is valid, otherwise false.</returns>
        protected override bool Parse(string line)
        {
            // Cleared first so that a skipped or failed line leaves Current null instead of
            // showing the previous record.
            current = null;

            // Lines holding any of these markers are skipped. The null test lets a null line reach
            // the pending-recipient branch below without an exception.
            if (line != null)
                if (line.Contains("logfile turned over") || line.Contains(" squid[") || line.Contains("reset")
                    || line.Contains("service ignored") || line.Contains("Reseting"))
                    return false;
            // While recipients are pending, each call emits one, taken from the end of the list,
            // into the mail record built from the earlier mail line. Recipients "a, b" come out as
            // b then a, and MultiHits clears once the list is empty.
            if (MultiHits)
            {
                current = mailCurrent;
                mailCurrent.Recipient = recipients[recipients.Count - 1];
                recipients.RemoveAt(recipients.Count - 1);
                MultiHits = recipients.Count > 0;
                return true;
            }

            // Mail Log

            if (line.Contains("router[") && line.Contains("]: ") && line.Contains("file:") && line.Contains("=>"))
            {
                // The entry is marked failed when the line contains "(illegal" or " tokenillegal
                // ".
                mailCurrent.Failed = line.Contains("(illegal") || line.Contains(" tokenillegal ");

                string[] parts = line.Split(new string[] { "]: " }, 2, StringSplitOptions.None);
                // If the header has no valid date, the mail line is dropped and no recipients are
                // queued.
                if (!ParseDate(parts[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
                    return false;
                mailCurrent.DateTime = dateTime;

                string work = parts[1];
                // After "file: ", the next space-separated word is skipped and the one after it is
                // the sender: "file: q1 <s@x> => ..." gives sender "s@x".
                work = MoveTo(work, "file: ").Trim();
                work = MoveTo(work, " ");
                mailCurrent.Sender = CleanEmail(MakeField(work, ' '));

                // Recipients follow " => " as a comma-separated list. Each one is cleaned and
                // queued, and the text after the last comma is the final recipient.
                work = MoveTo(work, " => ");
                while (work != null)
                {
                    if (work.IndexOf(',') == -1)
                    {
                        recipients.Add(CleanEmail(work));
                        work = null;
                    }
                    else
                    {
                        recipients.Add(CleanEmail(MakeField(work, ',')));
                        work = MoveTo(work, ",");
                    }
                }

                // The loop always queues at least one recipient before it stops. This mail line
                // itself returns false at the end of Parse, and its entries come out through the
                // MultiHits branch on later calls.
                MultiHits = true;
            }

            // Connection Log

            else
            {
                // Run-stats mode is decided afresh for every line, and Extract reads it.
                runStats = line.Contains("run stats for,");
                string[] fields = Extract(line);
                System.Net.IPAddress tIP;

                if (fields.Length == 0)
                {
                    if (line.Contains("/kernel"))
                    {
                        // The kernel indexes below are positions in a split on single spaces,
                        // while ParseDate gets a copy with empty items removed.
                        string[] parts = line.Split(new char[] { ' ' });
                        if (!ParseDate(line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
                            return false;
                        // current is set before the layout checks, but a kernel line that matches
                        // neither layout still returns false below.
                        current = kernelCurrent;

                        if (parts.Length >= 9)
                        {
                            kernelCurrent.DateTime = this.dateTime;

                            // ipfw layout: parts[8] equal to "Accept" marks the packet accepted.
                            // parts[9] is the protocol, parts[10] and parts[11] are the source and
                            // destination endpoints, and parts[14] is the interface.
                            if (parts.Length >= 15 && parts[6].CompareTo("ipfw:") == 0)
                            {
                                kernelCurrent.Accepted = parts[8].CompareTo("Accept") == 0;
                                kernelCurrent.Protocol = parts[9];
                                IPEndPoint srcPoint;
                                if (!LoaderSupport.TryParseIPEndPoint(parts[10], out srcPoint))
                                    return Issues.AddIssue("Source", parts[10], line);
                                kernelCurrent.SourceIPPort = srcPoint;
                                IPEndPoint dstPoint;
                                if (!LoaderSupport.TryParseIPEndPoint(parts[11], out dstPoint))
                                    return Issues.AddIssue("Destination", parts[11], line);
                                kernelCurrent.DestinationIPPort = dstPoint;
                                kernelCurrent.Interface = parts[14];

                                return true;
                            }
                            else if (parts.Length >= 14 && parts[7].CompareTo("connection") == 0 && parts[8].CompareTo("attempt") == 0)
                            {
                                // Connection-attempt layout: accepted unless parts[6] is
                                // "Denying". The protocol is parts[10], the source parts[11] and
                                // the destination parts[13], and no interface is given.
                                kernelCurrent.Accepted = parts[6].CompareTo("Denying") != 0;
                                kernelCurrent.Protocol = parts[10];
                                IPEndPoint srcPoint;
                                if (!LoaderSupport.TryParseIPEndPoint(parts[11], out srcPoint))
                                    return Issues.AddIssue("Source", parts[11], line);
                                kernelCurrent.SourceIPPort = srcPoint;
                                IPEndPoint dstPoint;
                                if (!LoaderSupport.TryParseIPEndPoint(parts[13], out dstPoint))
                                    return Issues.AddIssue("Destination", parts[13], line);
                                kernelCurrent.DestinationIPPort = dstPoint;
                                kernelCurrent.Interface = "";

                                return true;
                            }
                        }
                    }
                    // Kernel lines matching neither layout, and other lines with no extracted
                    // fields, are not entries.
                    return false;
                }
                else if (runStats)
                {
                    current = runstatsCurrent;

                    runstatsCurrent.DateTime = dateTime;
                    runstatsCurrent.Protocol = fields[0];
                    if (!System.Net.IPAddress.TryParse(fields[1], out tIP))
                        return Issues.AddIssue("Source IP", fields[1], line);
                    // The source carries no port in this layout, so it is given port 0.
                    runstatsCurrent.SourceIPPort = new IPEndPoint(tIP, 0);
                    if (!System.Net.IPAddress.TryParse(fields[2], out tIP))
                        return Issues.AddIssue("Destination IP", fields[2], line);
                    int port;
                    if (!int.TryParse(fields[3], out port))
                        return Issues.AddIssue("Destination Port", fields[3], line);
                    runstatsCurrent.DestinationIPPort = new IPEndPoint(tIP, port);
                    long bytesIn;
                    if (!long.TryParse(fields[4], out bytesIn))
                        return Issues.AddIssue("Bytes In", fields[4], line);
                    runstatsCurrent.BytesIn = bytesIn;

                    long bytesOut;
                    if (!long.TryParse(fields[5], out bytesOut))
                        return Issues.AddIssue("Bytes Out", fields[5], line);
                    runstatsCurrent.BytesOut = bytesOut;
                    // Size is bytes in plus bytes out: 100 in and 250 out give 350.
                    runstatsCurrent.Size = runstatsCurrent.BytesIn + runstatsCurrent.BytesOut;
                    float duration;
                    if (!float.TryParse(fields[6], out duration))
                        return Issues.AddIssue("Duration", fields[6], line);
                    // The duration is in seconds; multiplying by 10,000,000 gives ticks, so 1.5
                    // becomes 15,000,000 ticks.
                    runstatsCurrent.Duration = new TimeSpan((long)(duration * 10000000f));
                }
                else
                {
                    current = connectionCurrent;

                    connectionCurrent.DateTime = dateTime;
                    IPEndPoint iPEndPoint;
                    // Uses the fields from ExtractConnection: 0 is the source endpoint, 1 the
                    // destination endpoint and 2 the protocol.
                    if (!LoaderSupport.TryParseIPEndPoint(fields[0], out iPEndPoint))
                        return Issues.AddIssue("Source", fields[0], line);
                    connectionCurrent.SourceIPPort = iPEndPoint;
                    if (!LoaderSupport.TryParseIPEndPoint(fields[1], out iPEndPoint))
                        return Issues.AddIssue("Destination", fields[1], line);
                    connectionCurrent.DestinationIPPort = iPEndPoint;
                    connectionCurrent.Protocol = fields[2];
                    return true;
                }
                return true;
            }
            // Only the mail branch reaches this line, so a mail line itself yields no entry.
            return false;
        }
    }
}
