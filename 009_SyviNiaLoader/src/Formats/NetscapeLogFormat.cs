/*
 * Reads a proxy-style access log whose column layout is declared by a "format=" header line. Parse
 * maps each header token to a slot in allFields and stores the token's position in allLocations.
 * Each later line is tokenised by SpecialExtract, checked against the header's token count, and
 * copied slot by slot into the reused record. A new "format=" line anywhere in the file replaces
 * the layout for the lines after it. Data lines seen before any header are reported and skipped.
 */
using System;
using System.Collections;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Netscape log format
    /// </summary>
    [Serializable]
    [FormatInfo("Netscape", "Netscape Log", "-")]
    [FormatSchema(typeof(NetscapeFieldFormatSchema))]
    public class NetscapeLogFormat : TextFormat
    {
        /// <summary>
        /// The current schema record
        /// </summary>
        protected NetscapeFieldFormatSchema current;

        /// <summary>
        /// Initializes a new instance of the Netscape log format
        /// </summary>
        public NetscapeLogFormat()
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
        /// Set by a "format=" line that yields other than exactly one token; Open clears it.
        /// </summary>
        private bool headerFound = false;
        /// <summary>
        /// Token count of the last header. Each data line must produce exactly this many tokens.
        /// </summary>
        private int fieldCount;

        private char[] seperators = new char[] { ' ' };
        
        /// <summary>
        /// Opens this parser, by opening the file and any other pre-read tasks.
        /// </summary>
        /// <returns>True if sucessful</returns>
        /// <see cref="Static.Open(string)"/>
        public override bool Open()
        {
            // Clears positions from an earlier file; each header line clears them again before
            // mapping.
            this.headerFound = false;

            for (int i = 0; i < allLocations.Length; i++)
            {
                allLocations[i] = -1;
            }

            // One record per open is refilled by each Parse call, so Current changes with every
            // data line.
            this.current = new NetscapeFieldFormatSchema();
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
                using(StreamReader sr = new StreamReader(this.GetStream()))
                {
                    // Detect also creates a record, so current is non-null even when Open has not
                    // run.
                    this.current = new NetscapeFieldFormatSchema();

                    string line = sr.ReadLine();
                    // An ordinal prefix test on the first line only. An empty stream yields a null
                    // line, and the resulting exception lands in the catch.
                    return line.StartsWith("format=", StringComparison.Ordinal);
                }

            }
            catch(Exception e)
            {
                //file too small, ignore
                Issues.Add(new Issue(e));
                return false;
            }
        }


        /// <summary>
        /// Parse reads locations by fixed position in this list: 1 is the client address, 3 the
        /// date, 4 the request line, 22 and 23 the transfer times, 34 the r2p-cl length. The
        /// leading "-" takes slot 0, which Parse never reads. Inserting or reordering names shifts
        /// all of those indices.
        /// </summary>
        private static string[] allFields = new string[]
                                     {
                                         "-",
                                         "Ses->client.ip",
                                         "Req->vars.auth-user",
                                         "SYSDATE",
                                         "Req->reqpb.proxy-request",
                                         "Req->srvhdrs.clf-status",
                                         "Req->vars.p2c-cl",
                                         "Req->headers.referer",
                                         "Req->headers.user-agent",
                                         "Req->reqpb.method",
                                         "Req->reqpb.uri",
                                         "Req->reqpb.query",
                                         "Req->reqpb.protocol",
                                         "Req->headers.accept",
                                         "Req->headers.date",
                                         "Req->headers.if-modified-since",
                                         "Req->headers.authorization",
                                         "Req->vars.cch-status",
                                         "Req->vars.svr-status",
                                         "Req->vars.cli-status",
                                         "Req->vars.remote-status",
                                         "Req->vars.actual-route",
                                         "Req->vars.xfer-time",
                                         "Req->vars.xfer-time-total",
                                         "Req->vars.xfer-time-dns",
                                         "Req->vars.xfer-time-cwait",
                                         "Req->vars.xfer-time-iwait",
                                         "Req->vars.xfer-time-fwait",
                                         "Req->vars.r2p-hl",
                                         "Req->vars.p2r-hl",
                                         "Req->vars.p2c-hl",
                                         "Req->vars.c2p-hl",
                                         "Req->vars.p2r-cl",
                                         "Req->headers.content-length",
                                         "Req->vars.r2p-cl",
                                         "Req->vars.unverified-user"
                                     };

        /// <summary>
        /// allLocations[j] is the token position of allFields[j] in the current header, or -1 when
        /// the header lacks that column.
        /// </summary>
        private int[] allLocations = new int[allFields.Length];

        /// <summary>
        /// Does a special extraction that will seperate the line by spaces, but also
        /// the values inside quotes after the first space are together.
        /// </summary>
        /// <param name="line">The standard Netscape line</param>
        /// <returns>strings containing the seperated line</returns>
        public string[] SpecialExtract(string line)
        {
            // The first token runs to the first space. After that, each space starts a new token.
            // A token opening with a double quote runs to its closing quote; one opening with "["
            // runs to "]"; any other runs to the next space. Quotes and brackets are not kept. For
            // example "h - [d z] 200" gives "h", "-", "d z", "200".
            ArrayList list = new ArrayList();
            int start = 0, nextStart = 0, end = 0;

            end = line.IndexOf(' ', start + 1);

            if (end < start)
            {
                // With start at 0, end - start is then the whole string length, so a line with no
                // space at all is taken as a single token.
                end = line.Length;
            }

            list.Add(line.Substring(0, end - start));
            nextStart = end;
            start = end;

            while (start < line.Length)
            {
                //if this is a space
                if (line[start] == ' ')
                {
                    //make sure there is another character left
                    if ((start + 1) >= line.Length)
                    {
                        //string had a trailing space, we will just ignore that.
                        return (string[])list.ToArray(typeof(string));
                    }

                    //it might be the start of a quoted section
                    if (line[start + 1] == '"')
                    {
                        start++;
                        // The end of a quoted value is found by looking ahead to the next
                        // space-quote, where the following quoted field starts, then back from
                        // there to the last quote-space. Quotes inside the value therefore do not
                        // end it early.
                        int quoteEnd = line.IndexOf(" \"", start,StringComparison.Ordinal);

                        // When the space-quote found is itself followed by a space, that match is
                        // passed over and the next one is used.
                        if (line[quoteEnd + 2] == ' ')
                        {
                            quoteEnd = line.IndexOf(" \"", quoteEnd + 2, StringComparison.Ordinal);
                        }

                        //if the line didn't have any more quotes (ie, a dangling quote)
                        if (quoteEnd == -1)
                        {
                            // With no later space-quote, the lookback starts from the end of the
                            // line.
                            quoteEnd = line.Length;
                        }

                        //see if the line has a newline character in it
                        end = line.LastIndexOf("\" ", quoteEnd, StringComparison.Ordinal);

                        if (end < start)
                        {
                            // When no closing quote-space is found, the value runs to the end of
                            // the line. A final quote character is dropped when it lies after the
                            // opening quote.
                            end = (line[line.Length - 1] == '"' && line.Length - 1 > start) ? line.Length - 1 : line.Length;
                        }

                        list.Add(line.Substring(start + 1, end - start - 1));
                        // Moves to the character after the closing quote, normally the separating
                        // space handled on the next pass.
                        start = end + 1;
                        nextStart = end + 1;

                    }
                    //if there is a '[' indicating beginning of date
                    else if (line[start + 1] == '[')
                    {
                        start++;

                        //make sure it has message and a end tag
                        end = line.IndexOf(']', start + 1);

                        //if not found start process from start
                        if (end < start)
                        {
                            end = line.Length;
                        }

                        // A bracketed value, such as a date with its zone, keeps its inner space
                        // and loses its brackets. Without a "]" it runs to the end of the line.
                        list.Add(line.Substring(start + 1, end - start - 1));
                        start = end + 1;
                        nextStart = end + 1;
                    }
                    else
                    {
                        end = line.IndexOf(' ', start + 1);

                        if (end < start)
                        {
                            end = line.Length;
                        }

                        list.Add(line.Substring(start + 1, end - start - 1));
                        nextStart = end;
                        start = end;
                    }
                }
                else //this wasn't a space
                {
                    start++;
                }

            }
            // Picks up characters that follow a closing quote or bracket directly, with no space
            // between, when they run to the end of the line.
            if (nextStart < start)
            {
                list.Add(line.Substring(nextStart));
            }
            return (string[])list.ToArray(typeof(string));
        }


        /// <summary>
        /// Parses a line into the stream
        /// </summary>
        /// <returns>true if this line was parsed, false otherwise.</returns>
        protected override bool Parse(string line)
        {
            // "format=" lines describe the columns and never produce a record.
            if ( line.StartsWith("format=",StringComparison.Ordinal) )
            {
                //fix to support the variation in the header
                line = line.Replace("Req->vars.pauth-user","Req->vars.auth-user");
                // Alternate header spellings are rewritten to the names in allFields before
                // matching, so either spelling fills the same slot.
                line = line.Replace("Req->headers.unverified-user","Req->vars.unverified-user");
                line = line.Replace("Req->srvhdrs.content-length","Req->headers.content-length");
                line = line.Replace("Req->reqpb.clf-request","Req->reqpb.proxy-request");

                // A repeated header starts a fresh mapping, so columns missing from the new header
                // go back to -1.
                for (int i = 0; i < allLocations.Length; i++)
                {
                    allLocations[i] = -1;
                }

                // Everything after the first "=" is the column list. It is split by the same
                // tokeniser as data lines, so token positions line up.
                string format = line.Substring(line.IndexOf('=') + 1).Trim();
                string[] formatData = SpecialExtract(format);

                fieldCount = formatData.Length;

                bool located = false;

                for(int i = 0; i < formatData.Length;i++)
                {
                    located = false;

                    // Header tokens lose surrounding quotes and percent signs before a
                    // case-insensitive match; "%Req->reqpb.method%", for example, becomes
                    // "Req->reqpb.method".
                    string f = formatData[i].Trim(new char[] { '"', '%' });

                    for(int j = 0; j < allFields.Length;j++)
                    {
                        if (String.Compare(f, allFields[j], true) == 0)
                        {
                            allLocations[j] = i;
                            located = true;
                        }
                    }

                    // An unknown column only raises an info note. It still counts toward
                    // fieldCount, so data lines keep the expected width.
                    if (!located && f != "")
                    {
                        Issues.AddInfo("Field <" + f + "> not found in schema, please contact Syvinia, ignoring for now.", line);
                    }
                }
                // A header that yields exactly one token does not set headerFound.
                if (fieldCount != 1)
                {
                    headerFound = true;
                }

                return false;
            }
            else
            {
                if (!headerFound)
                {
                    // Each data line before a header is reported on its own and skipped.
                    Issues.AddInfo("The header is missing from the log file.", line);
                    return false;
                }

                this.current.FillEmpty();

                string textDate = "";
                string textReq = "";
                int numeric = 0;
                int[] l = allLocations;
                string[] data = SpecialExtract(line.Trim());
                
                // A line whose token count differs from the header's is reported, and
                // AddFieldCountIssue's result is returned; no field below is filled from that
                // line.
                if (data.Length != fieldCount)
                {
                    return this.Issues.AddFieldCountIssue(fieldCount, data.Length, line);
                }

                // replace any "-" fields with empties
                for(int i = 0; i < data.Length;i++) 
                {
                    // A lone "-" marks a missing value. It is turned into an empty string, which
                    // the numeric fields below treat as zero.
                    if (data[i] == "-") { data[i] = ""; }
                }

                // Each column is copied only if the header located it; others keep what FillEmpty
                // left.
                if (l[1] != -1)
                {
                    current.ClientIP = data[l[1]];
                }


                if (l[2] != -1)
                {
                    current.User = data[l[2]];
                }

                if (l[3] != -1)
                {
                    textDate = data[l[3]];
                }

                if (l[4] != -1)
                {
                    textReq = data[l[4]];
                }

                if (l[5] != -1)
                {
                    if (data[l[5]] == "")
                    {
                        current.Status = 0;
                    }
                    else
                    {
                        // Int32.TryParse sets numeric to 0 on failure, so a non-numeric status
                        // gives 0 rather than a value left over from an earlier column.
                        Int32.TryParse(data[l[5]], out numeric);
                        current.Status = numeric;
                    }
                }


                // Size is set from the p2c-cl column here and again from slot 34 below, which wins
                // when both are present.
                if (l[6] != -1)
                {
                    if (data[l[6]] == "")
                    {
                        current.Size = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[6]], out numeric);
                        current.Size = numeric;
                    }
                }

                if (l[7] != -1)
                {
                    current.Referer = WebAddress.Parse(data[l[7]]);
                }

                if (l[8] != -1)
                {
                    current.UserAgent = data[l[8]];
                }

                if (l[9] != -1)
                {
                    current.Method = data[l[9]];
                }

                if (l[10] != -1)
                {
                    string uri = data[l[10]];
                }

                if (l[11] != -1)
                {
                    string q = data[l[11]];
                }

                if (l[12] != -1)
                {
                    current.Protocol = data[l[12]];
                }


                if (l[13] != -1)
                {
                    current.AcceptHeader = data[l[13]];
                }

                if (l[14] != -1)
                {
                    current.DateHeader = data[l[14]];
                }

                if (l[15] != -1)
                {
                    current.IfModified = data[l[15]];
                }

                if (l[16] != -1)
                {
                    current.Author = data[l[16]];
                }


                if (l[17] != -1)
                {
                    current.CacheStatus = data[l[17]];
                }


                if (l[18] != -1)
                {
                    current.RemoteServerStatus = data[l[18]];

                }

                if (l[19] != -1)
                {
                    current.ClientConnectionStatus = data[l[19]];
                }

                if (l[20] != -1)
                {
                    if (data[l[20]] == "")
                    {
                        current.ServerStatus = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[20]], out numeric);
                        current.ServerStatus = numeric;
                    }
                }


                if (l[21] != -1)
                {
                    current.ProxyRoute = data[l[21]];
                }

                // TransferTime is written from xfer-time in seconds and from xfer-time-total in
                // milliseconds. When both columns exist, xfer-time-total is read second and is the
                // value kept.
                if (l[22] != -1)
                {
                    if (data[l[22]] == "")
                    {
                        current.TransferTime = TimeSpan.Zero;
                    }
                    else
                    {
                        current.TransferTime = LoaderSupport.ConvertSecondsToTimeSpan(data[l[22]]);
                    }
                }

                if (l[23] != -1)
                {
                    if (data[l[23]] == "")
                    {
                        current.TransferTime = TimeSpan.Zero;
                    }
                    else
                    {
                        current.TransferTime = LoaderSupport.ConvertMilliToTimeSpan(data[l[23]]);
                    }
                }

                if (l[24] != -1)
                {
                    current.DNSTime = data[l[24]];
                }

                if (l[25] != -1)
                {
                    current.ConnectTime = data[l[25]];
                }

                if (l[26] != -1)
                {
                    current.InitialWaitTime = data[l[26]];
                }

                if (l[27] != -1)
                {
                    current.FullWaitTime = data[l[27]];
                }

                if (l[28] != -1)
                {
                    if (data[l[28]] == "")
                    {
                        current.ServerResponseHeaderLength = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[28]], out numeric);
                        current.ServerResponseHeaderLength = numeric;
                    }
                }

                if (l[29] != -1)
                {
                    if (data[l[29]] == "")
                    {
                        current.ProxyToServerHeaderLength = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[29]], out numeric);
                        current.ProxyToServerHeaderLength = numeric;
                    }

                }

                if (l[30] != -1)
                {
                    if (data[l[30]] == "")
                    {
                        current.ClientResponseHeaderLength = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[30]], out numeric);
                        current.ClientResponseHeaderLength = numeric;
                    }
                }

                if (l[31] != -1)
                {
                    if (data[l[31]] == "")
                    {
                        current.ClientRequestHeaderLength = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[31]], out numeric);
                        current.ClientRequestHeaderLength = numeric;
                    }
                }

                if (l[32] != -1)
                {

                    if (data[l[32]] == "")
                    {
                        current.ProxyToServerContentLength = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[32]], out numeric);
                        current.ProxyToServerContentLength = numeric;
                    }
                }


                if (l[33] != -1)
                {
                    if (data[l[33]] == "")
                    {
                        current.ClientReceivedContentLength = 0;
                    }
                    else
                    {
                        Int32.TryParse(data[l[33]], out numeric);
                        current.ClientReceivedContentLength = numeric;
                    }
                }

                if (l[34] != -1)
                {
                    if (data[l[34]] == "")
                    {
                        current.Size = 0;
                    }
                    else
                    {
                        long ln;
                        Int64.TryParse(data[l[34]], out ln);
                        current.Size = ln;
                    }
                }

                if (l[35] != -1)
                {
                    current.UnverifiedUser = data[l[35]];
                }

                // do some manipulation
                if (textDate != "")
                {
                    // The bracket text is split at its first space. The part before it is parsed
                    // with the day/month-name/year:time pattern, and the rest, such as "-0500",
                    // goes to GetTimeZone.
                    int sep = textDate.IndexOf(' ');

                    string logTime = textDate.Substring(0, sep);
                    string timezone = textDate.Substring(sep + 1);
                    DateTime parsedTime;

                    if (!this.TryDateTime(logTime, "dd/MMM/yyyy:HH:mm:ss", out parsedTime))
                    {
                        // A bad date ends the line with AddIssue's result, even though the other
                        // fields were already filled above.
                        return this.Issues.AddIssue("DateTime", logTime, line);
                    }

                    current.DateTime = parsedTime;
                    current.TimeOffset = LoaderSupport.GetTimeZone(timezone);
                }


                // The first space ends the method and the last space starts the version. "GET /a
                // HTTP/1.0" gives start 3 and end 6, so Method is "GET", Site is "/a" and Version
                // is "HTTP/1.0". With one space there is no version; with none, the whole text is
                // the site. A method taken here replaces any value from the method column.
                if (textReq != "")
                {
                    int start = textReq.IndexOf(' ');
                    int end = textReq.LastIndexOf(' ');


                    if (start == -1 && end == -1)
                    {
                        current.Method = "";
                        current.Site = WebAddress.Parse(textReq);
                        current.Version = "";
                    }
                    else if (start == end)
                    {
                        current.Method = textReq.Substring(0, start);
                        current.Site = WebAddress.Parse(textReq.Substring(start + 1));
                        current.Version = "";
                    }
                    else if (start < end)
                    {
                        current.Method = textReq.Substring(0, start);
                        current.Site = WebAddress.Parse(textReq.Substring(start + 1, end - start - 1));
                        current.Version = textReq.Substring(end + 1);
                    }
                    else
                    {
                        Issues.AddInfo("Sorry was unable to break down the request line", line);
                    }
                }
                return true;


            }
        }
    }
}
