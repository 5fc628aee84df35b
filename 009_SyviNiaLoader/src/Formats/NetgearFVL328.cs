/*
 * Reads Netgear FVL328 text log lines into one reused NetgearFVL328Schema record. Each line first
 * loses short angle-bracket tags and is then split on " - ". The first segment carries category,
 * device IP, timestamp, device type and action. Each later segment is either a "Key:value" pair
 * for Source, Destination or IP, or free text appended to Message. Detect builds its own record
 * and parses the first line, so a file matches only when that line parses. Open must run before
 * Parse, which resets the per-line defaults itself and records any exception as an issue with the
 * line.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    [Serializable, FormatInfo("Netgear", "Netgear FVL328", "-"), FormatSchema(typeof(Schemas.NetgearFVL328Schema))]
    public class NetgearFVL328 : TextFormat
    {
        private Schemas.NetgearFVL328Schema current;

        public NetgearFVL328() {}

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new Schemas.NetgearFVL328Schema();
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
                using (var reader = new StreamReader(GetStream()))
                {
                    // Detect may run before Open, so it needs its own record for Parse to write
                    // into.
                    current = new Schemas.NetgearFVL328Schema();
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
        /// Fragments are joined with ", "; Parse clears Message before its segment loop, so text
        /// from an earlier line doesn't carry over.
        /// </summary>
        private void AddToMessage(string info)
        {
            if (current.Message == "")
                current.Message = info;
            else
                current.Message = current.Message + ", " + info;
            return;
        }

        private string StripAngleBrackets(string line)
        {
            // Removes tags whose '>' is at most four characters after the '<', such as "<134>",
            // and keeps longer bracketed text. For example, "<134>Jan 08 <abcdef>" becomes "Jan 08
            // <abcdef>".
            int startindex = line.IndexOf('<');
            int endindex = 0;

            // A '<' within the last four characters is left as it is, since no short tag can
            // follow it.
            while ((startindex != -1) && (startindex + 4 < line.Length))
            {
                endindex = line.IndexOf('>', startindex);
                // An unclosed '<' ends the search, and the rest of the line stays unchanged.
                if (endindex == -1)
                    return line;
                if (endindex <= (startindex + 4))
                {
                    // Replace removes every copy of the tag text in the line, not only this one.
                    // The search then resumes at the same index because the following text has
                    // shifted into it.
                    line = line.Replace(line.Substring(startindex, endindex - startindex + 1), "");
                    startindex = line.IndexOf('<', startindex);
                }
                else
                    startindex = line.IndexOf('<', startindex + 1);
            }

            return line;
        }

        protected override bool Parse(string line)
        {
            try
            {
                if (line == "") return false;

                line = StripAngleBrackets(line);

                string[] fields;
                string[] subfields;

                int ipsplit = 0;
                int tabsplit = 0;
                int sizesplit = 0;
                int port = 0;
                System.Net.IPAddress ip;

                //Split the Time\tDate\tMessage   (Source/Destination)   \tCategory (or sent)\tDeviceID\tAction
                fields = line.Split(new string[] { " - " }, StringSplitOptions.None);

                // A line without " - " has no segments to read and is reported as unsupported.
                if (fields.Length <= 1)
                    return Issues.AddUnsupportedLogLineIssue(line);

                //split the first field into 2 and store the message
                tabsplit = 0;
                // The header tokens and the timestamp part of the first segment are divided at the
                // later of the last tab and the last double space, using whichever of them is
                // present.
                sizesplit = fields[0].LastIndexOf('\t');
                ipsplit = fields[0].LastIndexOf("  ", StringComparison.Ordinal);

                if ((sizesplit == -1) && (ipsplit == -1))
                    return Issues.AddUnsupportedLogLineIssue(line);

                if (sizesplit == -1)
                    tabsplit = ipsplit;
                else if (ipsplit == -1)
                    tabsplit = sizesplit;
                else if (sizesplit < ipsplit)
                    tabsplit = ipsplit;
                else
                    tabsplit = sizesplit;

                //split the first field up
                subfields = fields[0].Substring(0, tabsplit).Split(new string[] { " ", "\t" }, StringSplitOptions.RemoveEmptyEntries);

                // second holds everything after the split point, in the form "date (device type)
                // event action".
                string second = fields[0].Substring(tabsplit + 1).Trim();

                // At least four tokens must come before the split point, because the category and
                // the device IP are read from the last two.
                if (subfields.Length < 4)
                    return Issues.AddFieldCountIssue(4, subfields.Length, line);

                //get the last item instead of using a fixed position
                current.Category = subfields[subfields.Length - 2];
                // Normally the category is second to last and the device IP is last. When the last
                // token isn't an address, the two are read the other way round.
                if (!IPAddress.TryParse(subfields[subfields.Length - 1], out ip))
                {
                    current.Category = subfields[subfields.Length - 1];
                    if (!IPAddress.TryParse(subfields[subfields.Length - 2], out ip))
                        return Issues.AddIssue("Device IP", subfields[subfields.Length - 2], line);
                }
                current.DeviceIP = ip;

                //derive date times 
                int open = second.IndexOf('(');
                int close = second.LastIndexOf(')');

                if (open == -1 || close == -1)
                    return Issues.AddUnsupportedLogLineIssue(line);

                DateTime dt;
                // The date is the text before the first '(', in the form "2010 Jan 08 11:29:24".
                if (!TryDateTime(second.Substring(0, open).Trim(), "yyyy MMM dd HH:mm:ss", out dt))
                    return Issues.AddIssue(nameof(DateTime), second.Substring(0, open).Trim(), line);

                current.DateTime = dt;
                // DeviceType is the text between the first '(' and the last ')'.
                current.DeviceType = second.Substring(open + 1, close - open - 1);
                
                
                // After the ')' come an event token and the action. Action is everything after the
                // first space, so "EV 1 Deny" gives "1 Deny".
                var eventId = second.Substring(close + 1).Trim();
                var lastEventIdSpace = eventId.IndexOf(' ');
                if(lastEventIdSpace == -1)
                    return Issues.AddUnsupportedLogLineIssue(line);
                current.Action = eventId.Substring(lastEventIdSpace+1);

                // The record is reused across lines, so any field the later segments might not set
                // is reset to an empty value here.
                current.Size = 0;
                current.Message = "";
                current.SourceIPPort = new IPEndPoint(IPAddress.Any, 0);
                current.SourceLocation = "";
                current.DestinationIPPort = new IPEndPoint(IPAddress.Any, 0);
                current.DestinationLocation = "";

                //add in the other fields
                for (int i = 1; i < fields.Length; i++)
                {
                    // A segment counts as a key:value pair only if it has a colon, and the key is
                    // the text before the first colon.
                    int columnpos = fields[i].IndexOf(':');

                    if (columnpos == -1)
                        AddToMessage(fields[i]);
                    else
                    {
                        string first = fields[i].Substring(0, columnpos);
                        second = fields[i].Substring(columnpos + 1);

                        if (first == "Source")
                        {
                            ipsplit = 0;
                            sizesplit = 0;
                            // ipsplit becomes whichever comes first, the first comma or the first
                            // space in the value. With neither, the segment goes to Message and
                            // ipsplit stays 0, so the address below is empty and the line is
                            // reported.
                            int space = second.IndexOf(',');
                            int comma = second.IndexOf(' ');
                            
                            if (space == -1 && comma == -1)
                                AddToMessage(fields[i]);
                            else if (space == -1)
                                ipsplit = comma;
                            else if (comma == -1)
                                ipsplit = space;
                            else if (space < comma)
                                ipsplit = space;
                            else
                                ipsplit = comma;

                            // sizesplit becomes whichever comes later, the last comma or the last
                            // space. The port lies between the two split points and the location
                            // after the last one.
                            space = second.LastIndexOf(',');
                            comma = second.LastIndexOf(' ');
                            if (space == -1 && comma == -1)
                                AddToMessage(fields[i]);
                            else if (space == -1)
                                sizesplit = comma;
                            else if (comma == -1)
                                sizesplit = space;
                            else if (space < comma)
                                sizesplit = comma;
                            else
                                sizesplit = space;

                            string first2 = second.Substring(0, ipsplit);
                            string second2 = "";

                            if (ipsplit != sizesplit)
                                second2 = second.Substring(ipsplit + 1, sizesplit - ipsplit - 1);

                            space = second2.IndexOf('[');

                            // Everything from '[' on is dropped from the port text, so "80[http]"
                            // becomes "80".
                            if (space != -1)
                                second2 = second2.Substring(0, space);
                            
                            if (!IPAddress.TryParse(first2, out ip))
                                return Issues.AddIssue("Source IP", first2, line);

                            // When the first and last separators coincide there is no port text,
                            // so the port is 0.
                            if (ipsplit == sizesplit)
                                port = 0;
                            else
                                if (!Int32.TryParse(second2, out port))
                                    return Issues.AddIssue("Source Port", second2, line);

                            current.SourceIPPort = new IPEndPoint(ip, port);
                            current.SourceLocation = second.Substring(sizesplit + 1);
                        }
                        else if (first == "Destination")
                        {
                            ipsplit = 0;
                            sizesplit = 0;
                            // Destination values are split by the same rules as Source.
                            int space = second.IndexOf(',');
                            int comma = second.IndexOf(' ');
                            
                            if (space == -1 && comma == -1)
                                AddToMessage(fields[i]);
                            else if (space == -1)
                                ipsplit = comma;
                            else if (comma == -1)
                                ipsplit = space;
                            else if (space < comma)
                                ipsplit = space;
                            else
                                ipsplit = comma;

                            space = second.LastIndexOf(',');
                            comma = second.LastIndexOf(' ');
                            if (space == -1 && comma == -1)
                                AddToMessage(fields[i]);
                            else if (space == -1)
                                sizesplit = comma;
                            else if (comma == -1)
                                sizesplit = space;
                            else if (space < comma)
                                sizesplit = comma;
                            else
                                sizesplit = space;

                            string first2 = second.Substring(0, ipsplit);
                            string second2 = "";

                            // As with Source, a destination without a separate port field is kept
                            // with port 0 instead of failing the port parse.
                            if (ipsplit != sizesplit)
                                second2 = second.Substring(ipsplit + 1, sizesplit - ipsplit - 1);

                            space = second2.IndexOf('[');

                            if (space != -1)
                                second2 = second2.Substring(0, space);

                            if (!IPAddress.TryParse(first2, out ip))
                                return Issues.AddIssue("Destination IP", first2, second);

                            if (ipsplit == sizesplit)
                                port = 0;
                            else
                                if (!Int32.TryParse(second2, out port))
                                    return Issues.AddIssue("Destination Port", second2, line);

                            current.DestinationIPPort = new IPEndPoint(ip, port);
                            current.DestinationLocation = second.Substring(sizesplit + 1);
                        }
                        else if (first == "IP")
                        {
                            // An "IP" segment carries only a source address, which is stored with
                            // port 0.
                            second = second.Trim();
                            if (!IPAddress.TryParse(second, out ip))
                                return Issues.AddIssue("Source IP", second, line);
                            current.SourceIPPort = new IPEndPoint(ip, 0);
                        }
						else
							AddToMessage(fields[i]);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the index arithmetic above is recorded together with the
                // line, and the line is rejected.
                Issues.Add(new Issue(ex, line));
                return false;
            }
        }
    }
}
