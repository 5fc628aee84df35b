/*
 * Reads a whitespace-aligned firewall traffic log one line at a time into a single reused record.
 * Open resets the parse state. Parse then skips blank lines and blocks fenced by lines of equals
 * signs, and learns column positions from the first "Time Stamp" header line. For each later line
 * it re-joins values the log writes as several space-separated words, so each column index lines
 * up with one token. The column positions, the date pattern in use, and the comment and header
 * flags are instance state shared by Open and every Parse call, so Open must run before a new file
 * is parsed.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// NetScreen will be loaded from here
    /// </summary>
    [Serializable]
    [FormatInfo("NetScreen", "NetScreen 3, 5GT", "-")]
    [FormatSchema(typeof(NetScreen3Schema))]
    public class NetScreen3Format : TextFormat
    {
        /// <summary>
        /// The current schema record
        /// </summary>
        protected NetScreen3Schema current;

        /// <summary>
        /// The first pattern tried for each line's date and time. When it fails, Parse swaps to
        /// dtFormat2, and whichever pattern worked is kept for the following lines.
        /// </summary>
        private string dtFormat1 = "MM/dd/yyyy HH:mm:ss";
        private string dtFormat2 = "yyyy-MM-d HH:mm:ss";
        /// <summary>
        /// Holds whichever of the two patterns was last switched to; Open resets it to dtFormat1.
        /// </summary>
        private string dtFormat;

        /// <summary>
        /// Flipped by every line starting with "=====", so lines between two such lines are
        /// skipped. The first-line banner that Detect matches opens such a block.
        /// </summary>
        private bool inComments;
        /// <summary>
        /// Stays false until a header line yields other than exactly one name; data lines seen
        /// before then are dropped.
        /// </summary>
        private bool headerFound;
        private int fieldCount;

        /// <summary>
        /// Parse reads column positions by index into this array: 3 is Application, 5 Duration, 10
        /// Reason, 11 and 12 the byte counts. Reordering or inserting names would shift the numeric
        /// indices used there.
        /// </summary>
        private static string[] allFields = new string[] { "Time", "Stamp", "Action", "Application", "Destination", "Duration", "Source", "Translated", "Translated Source", "Translated Dest", "Reason", "Bytes Sent", "Bytes Received" };
        /// <summary>
        /// allLocations[j] is the token index of allFields[j] in the header, or -1 when that column
        /// was absent. Open resets every entry to -1 and the header line fills the ones it finds.
        /// </summary>
        private int[] allLocations = new int[allFields.Length];

        /// <summary>
        /// Initializes a new instance of the NetScreen Format object
        /// </summary>
        public NetScreen3Format()
            : base()
        {
        }
        /// <summary>
        /// Gets the current object record, this is the one read by Read()
        /// </summary>
        /// <value>The current object record, this is the one read by Read()</value>
        public override object Current
        {
            get
            {
                return this.current;
            }
        }
        /// <summary>
        /// Opens this parser, by opening the file and any other pre-read tasks.
        /// </summary>
        /// <returns>True if sucessful</returns>
        /// <see cref="Static.Open(string)"/>
        public override bool Open()
        {
            this.inComments = false;
            this.headerFound = false;
            this.dtFormat = dtFormat1;
            this.fieldCount = 0;

            // Clears positions left by a header from a previously opened file.
            for (int i = 0; i < allLocations.Length; i++)
            {
                allLocations[i] = -1;
            }

            // One record is created per open and refilled by each Parse call, so the object
            // returned by Current is overwritten by the next line.
            this.current = new NetScreen3Schema();
            return base.Open();
        }
        /// <summary>
        /// Closes the read functions, by closing the file and setting the current read value to null.
        /// </summary>
        /// <see cref="Open()"/>
        /// <remarks>
        /// Called by system, is capable of being called multiple times.
        /// </remarks>
        public override void Close()
        {
            base.Close();
            this.current = null;
        }


        /// <summary>
        /// Returns true if detected that this is the correct log 
        /// file format that this object can read/write
        /// </summary>
        /// <returns>true if this is the file format</returns>
        public override bool Detect()
        {
            try
            {
                using (StreamReader sr = new StreamReader(this.GetStream()))
                {

                    string line = sr.ReadLine();
                    // Uses an ordinal prefix test on the first line only; ten leading equals signs
                    // mark this format. An empty stream yields a null line, and the exception that
                    // follows lands in the catch below.
                    if (line.StartsWith("==========", StringComparison.Ordinal))
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                //file too small, ignore
                return false;
            }

        }

        /// <summary>
        /// Splits the header line into column names. Words are split on spaces with blanks dropped.
        /// A word holding "-&gt;" is broken into its non-empty parts; "Translated" is joined with a
        /// following "Source..." or "Dest..." word, and "Bytes" with a following "Sent..." or
        /// "Received..." word. For example "Translated Source Translated Dest Bytes Sent" yields
        /// "Translated Source", "Translated Dest" and "Bytes Sent".
        /// </summary>
        private string[] spliter(string line)
        {
            ArrayList l = new ArrayList();
            string word = "";

            string[] words = LoaderSupport.ExtractStrings(line, " ");
            words = LoaderSupport.RemoveBlanks(words);

            for (int j = 0; j < (words.Length); j++)
            {
                word = words[j].Trim();
                if (word.Contains("->"))
                {
                    foreach (string s in LoaderSupport.ExtractStrings(word, "->"))
                    {
                        word = s.Trim(new char[] { ' ', '\t' });
                        if (word != "")
                        {
                            l.Add(word);
                        }
                    }
                }
                else if (word.StartsWith("Translated", StringComparison.Ordinal))
                {
                    // Looks ahead one word. When that word is not a recognised suffix, j is
                    // stepped back so the word is handled on the next pass.
                    j++;
                    if (j < words.Length)
                    {
                        words[j] = words[j].Trim();
                        if (words[j].StartsWith("Source", StringComparison.Ordinal))
                        {
                            word = word + " " + words[j];
                            l.Add(word);
                        }
                        else if (words[j].StartsWith("Dest", StringComparison.Ordinal))
                        {
                            word = word + " " + words[j];
                            l.Add(word);
                        }
                        else //default condition
                        {
                            // A lone "Translated" column is kept; the look-ahead word is handed
                            // back to the loop.
                            j--;
                            l.Add(word);
                        }
                    }
                }
                else if (word.Contains("Bytes"))
                {
                    j++;
                    if (j < words.Length)
                    {
                        words[j] = words[j].Trim();
                        if (words[j].StartsWith("Sent", StringComparison.Ordinal))
                        {
                            word = word + " " + words[j];
                            l.Add(word);
                        }
                        else if (words[j].StartsWith("Received", StringComparison.Ordinal))
                        {
                            word = word + " " + words[j];
                            l.Add(word);
                        }
                        else
                        {
                            // Here "Bytes" itself is not added, and the following word is
                            // processed on its own.
                            j--;
                        }
                    }
                }
                else
                {
                    l.Add(word);
                }

            }
            return (string[])l.ToArray(typeof(string));
        }

        /// <summary>
        /// Parses a line into the stream
        /// </summary>
        /// <returns>true if this line was parsed, false otherwise.</returns>
        protected override bool Parse(string line)
        {
            // Blank lines produce no record.
            if (line.CompareTo("") == 0)
            {
                return false;
            }
            else if (line.StartsWith("=====",StringComparison.Ordinal))
            {
                // Any line starting with five equals signs flips comment mode and is not a record.
                this.inComments = !this.inComments;
                return false;
            }
            else if (this.inComments)
            {
                return false;
            }
            else if (!headerFound && line.Trim().StartsWith("Time Stamp", StringComparison.Ordinal))
            {
                // The header goes through spliter, and fieldCount keeps how many names it
                // produced.
                string[] data = spliter(line);
                fieldCount = data.Length;

                bool located = false;

                for (int i = 0; i < data.Length; i++)
                {
                    located = false;
                    string f = data[i];

                    for (int j = 0; j < allFields.Length; j++)
                    {
                        // Names match case-insensitively against the first equal entry in
                        // allFields. A name that appears twice in the header ends up with its
                        // later position, because the outer loop overwrites allLocations.
                        if (String.Compare(f, allFields[j], true) == 0)
                        {
                            allLocations[j] = i;
                            located = true;
                            break;
                        }
                    }

                    if (!located && f != "")
                    {
                        Issues.AddInfo("Field <" + f + "> not found in schema, please contact Syvinia, ignoring for now.", line);
                    }
                }

                // A header that yields exactly one name is not accepted, so a later "Time Stamp"
                // line can still become the header.
                if (fieldCount != 1)
                {
                    headerFound = true;
                }

                return false;
            }
            else if (!headerFound)
            {
                // Data lines before any header cannot be mapped to columns and are dropped.
                return false;
            }
            else
            {
                int[] l = allLocations;
                // Data tokens are split like the header, but multi-word values then have to be
                // folded back into one token. Each fold removes one token and shifts every token
                // to its right one place left. Folds must therefore run left to right for later
                // column indices to land on the right token.
                string[] n = LoaderSupport.ExtractStrings(line, " ");

                // remove blanks
                n = LoaderSupport.RemoveBlanks(n);

                // A Duration such as "5 sec" spans two tokens. When it lies left of Application,
                // or there is no Application column, it is folded first into "5 sec".
                if (l[5] != -1 && (l[3] == -1 || l[5] < l[3]))
                {
                    n[l[5]] = n[l[5]] + " " + n[l[5] + 1];
                    n = LoaderSupport.RemoveAField(n, l[5] + 1);
                }

                // Application folds work as follows. A following token that opens with "(" is
                // appended. A "TCP" value takes the next two tokens, so "TCP", "a", "b" becomes
                // "TCP a b". A "NETWORK" value takes the next one.
                if (l[3] != -1 && (l[3] + 1) < n.Length)
                {
                    if (n[l[3] + 1].StartsWith("(", StringComparison.Ordinal))
                    {
                        n[l[3]] = n[l[3]] + " " + n[l[3] + 1];
                        n = LoaderSupport.RemoveAField(n, l[3] + 1);
                    }
                    else if (n[l[3]].StartsWith("TCP", StringComparison.Ordinal))
                    {
                        n[l[3]] = n[l[3]] + " " + n[l[3] + 1];
                        n = LoaderSupport.RemoveAField(n, l[3] + 1);
                        n[l[3]] = n[l[3]] + " " + n[l[3] + 1];
                        n = LoaderSupport.RemoveAField(n, l[3] + 1);
                    }
                    else if (n[l[3]].StartsWith("NETWORK", StringComparison.Ordinal))
                    {
                        n[l[3]] = n[l[3]] + " " + n[l[3] + 1];
                        n = LoaderSupport.RemoveAField(n, l[3] + 1);
                    }
                }

                if (l[5] != -1 && l[3] != -1 && l[3] < l[5])
                {
                    // Duration sits right of Application here, so it is merged after the fold above.
                    n[l[5]] = n[l[5]] + " " + n[l[5] + 1];
                    n = LoaderSupport.RemoveAField(n, l[5] + 1);
                }

                // Reason folds begin with "Close" followed by a "-" token. They then add "RESP",
                // or "TCP" with an optional "RST" or "FIN", or "AGE" with an optional "OUT", or
                // "ICMP" with an optional "Unreach". For example "Close", "-", "AGE", "OUT"
                // becomes "Close - AGE OUT".
                if (l[10] != -1 && n[l[10]].StartsWith("Close", StringComparison.Ordinal) && (l[10] + 1) < n.Length && n[l[10] + 1].StartsWith("-", StringComparison.Ordinal))
                {
                    n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                    n = LoaderSupport.RemoveAField(n, l[10] + 1);
                    if ((l[10] + 1) < n.Length)
                    {
                        if (n[l[10] + 1].StartsWith("RESP", StringComparison.Ordinal))
                        {
                            n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                            n = LoaderSupport.RemoveAField(n, l[10] + 1);
                        }
                        else if (n[l[10] + 1].StartsWith("TCP", StringComparison.Ordinal))
                        {
                            n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                            n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            if (n[l[10] + 1].StartsWith("RST", StringComparison.Ordinal))
                            {
                                n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                                n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            }
                            else if (n[l[10] + 1].StartsWith("FIN", StringComparison.Ordinal))
                            {
                                n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                                n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            }
                        }
                        else if (n[l[10] + 1].StartsWith("AGE", StringComparison.Ordinal))
                        {
                            n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                            n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            if (n[l[10] + 1].StartsWith("OUT", StringComparison.Ordinal))
                            {
                                n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                                n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            }
                        }
                        else if (n[l[10] + 1].StartsWith("ICMP", StringComparison.Ordinal))
                        {
                            n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                            n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            if (n[l[10] + 1].StartsWith("Unreach", StringComparison.Ordinal))
                            {
                                n[l[10]] = n[l[10]] + " " + n[l[10] + 1];
                                n = LoaderSupport.RemoveAField(n, l[10] + 1);
                            }
                        }

                    }
                }


                // Each assignment below runs only for a located column, so absent columns keep
                // whatever FillEmpty leaves.
                this.current.FillEmpty();
                // Time and Stamp are separate header columns, so the date and the time of day
                // arrive as separate tokens and are joined with a space before parsing.
                if (l[0] != -1 && l[1] != -1)
                {
                    string dtD = n[l[0]];
                    string dtT = n[l[1]];
                    if (dtD != "" && dtT != "")
                    {
                        string parsingDate = dtD.Trim() + " " + dtT.Trim();

                        DateTime parsedDate;

                        //try to parse with default
                        if (!this.TryDateTime(parsingDate, this.dtFormat, out parsedDate))
                        {
                            //if not in the list then change the dtFormat and try again
                            if (this.dtFormat == this.dtFormat1)
                            {
                                this.dtFormat = this.dtFormat2;
                            }
                            else if (this.dtFormat == this.dtFormat2)
                            {
                                this.dtFormat = this.dtFormat1;
                            }

                            if (!this.TryDateTime(parsingDate, this.dtFormat, out parsedDate))
                            {
                                //default
                                if (!this.TryDateTime(parsingDate, out parsedDate))
                                {
                                    // An unparseable date ends this line, and AddIssue's result
                                    // becomes Parse's return value.
                                    return this.Issues.AddIssue("DateTime", parsingDate, line);
                                }
                            }
                        }

                        current.DateTime = parsedDate;
                    }

                }

                if (l[2] != -1)
                {
                    current.Action = n[l[2]];
                }

                if (l[3] != -1)
                {
                    current.Application = n[l[3]];
                }

                Int64 cnv = 0;
                if (l[4] != -1)
                {
                    IPEndPoint p;
                    IPAddress a;

                    // Destination accepts the endpoint form parsed by TryParseIPEndPoint, or a
                    // bare address, which gets port 0. Anything else leaves the field as FillEmpty
                    // set it.
                    if (LoaderSupport.TryParseIPEndPoint(n[l[4]], out p))
                    {
                        current.DestinationIPPort = p;
                    }
                    else if (IPAddress.TryParse(n[l[4]], out a))
                    {
                        current.DestinationIPPort = new IPEndPoint(a, 0);
                    }
                }

                if (l[5] != -1)
                {
                    // The folded Duration token is split once at its first space into number and
                    // unit. Only "sec" and "ms" are converted; "250 ms", for example, gives
                    // ConvertMilliToTimeSpan("250").
                    string[] p = n[l[5]].Split(new char[] { ' ' }, 2);
                    if (Int64.TryParse(p[0], out cnv))
                    {
                        if (p[1].CompareTo("sec") == 0)
                        {
                            current.Duration = LoaderSupport.ConvertSecondsToTimeSpan(p[0]);
                        }
                        else if (p[1].CompareTo("ms") == 0)
                        {
                            current.Duration = LoaderSupport.ConvertMilliToTimeSpan(p[0]);
                        }
                    }
                }

                if (l[6] != -1)
                {
                    IPEndPoint p;
                    IPAddress a;

                    if (LoaderSupport.TryParseIPEndPoint(n[l[6]], out p))
                    {
                        current.SourceIPPort = p;
                    }
                    else if (IPAddress.TryParse(n[l[6]], out a))
                    {
                        current.SourceIPPort = new IPEndPoint(a, 0);
                    }
                }

                if (l[7] != -1)
                {
                    IPEndPoint p;
                    IPAddress a;

                    if (LoaderSupport.TryParseIPEndPoint(n[l[7]], out p))
                    {
                        current.Translated = p;
                    }
                    else if (IPAddress.TryParse(n[l[7]], out a))
                    {
                        current.Translated = new IPEndPoint(a, 0);
                    }
                }

                if (l[8] != -1)
                {
                    IPEndPoint p;
                    IPAddress a;

                    if (LoaderSupport.TryParseIPEndPoint(n[l[8]], out p))
                    {
                        current.Translated = p;
                    }
                    else if (IPAddress.TryParse(n[l[8]], out a))
                    {
                        current.Translated = new IPEndPoint(a, 0);
                    }
                }

                if (l[9] != -1)
                {
                    IPEndPoint p;
                    IPAddress a;

                    if (LoaderSupport.TryParseIPEndPoint(n[l[9]], out p))
                    {
                        current.TranslatedDest = p;
                    }
                    else if (IPAddress.TryParse(n[l[9]], out a))
                    {
                        current.TranslatedDest = new IPEndPoint(a, 0);
                    }
                }

                if (l[10] != -1)
                {
                    current.Reason = n[l[10]];
                }

                if (l[11] != -1)
                {
                    // A byte count that does not parse as Int64 leaves Sent or Rcvd at the value
                    // FillEmpty set.
                    if (Int64.TryParse(n[l[11]], out cnv))
                    {
                        current.Sent = cnv;
                    }
                }

                if (l[12] != -1)
                {
                    if (Int64.TryParse(n[l[12]], out cnv))
                    {
                        current.Rcvd = cnv;
                    }
                }

                // Size is the sum of both directions: Sent 1200 and Rcvd 300 give 1500.
                current.Size = current.Sent + current.Rcvd;

                return true;
            }

        }
    }
}
