/*
 * Parses space-separated key=value firewall log lines into one new schema record per line. Parse
 * drops any text before the first key, and GetFields splits the rest into key=value chunks,
 * keeping quoted values and values with spaces whole. A switch on each lowercased key then fills
 * the record. The date format carries over between lines in dtFormat: Open resets it to dtFormat1,
 * and a line whose time fits only the other format switches it for all following lines. Detect
 * rejects a first line that contains a comma or starts with id_smtplog or id_pxlog, and otherwise
 * requires that line to parse.
 */
using System;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Arkoon", "Arkoon WELF", "-")]
    [FormatSchema(typeof(ArkoonWELFSchema))]
    public class ArkoonWELFFormat : TextFormat
    {
        protected ArkoonWELFSchema current;
        /// <summary>
        /// Format tried first for the next time value; it flips between dtFormat1 and dtFormat2
        /// whenever the current one fails.
        /// </summary>
        string dtFormat;
        string dtFormat1 = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Single-letter parts accept values without leading zeros, such as 1-5 and 9:3:7.
        /// </summary>
        string dtFormat2 = "yyyy-M-d H:m:s";

        public ArkoonWELFFormat()
        { }

        public override Object Current
        {
            get
            {
                return current;
            }
        }

        public override bool Open()
        {
            dtFormat = dtFormat1;
            // Parse replaces this object on every line, so Current returns this empty record only
            // until the first line is parsed.
            current = new ArkoonWELFSchema();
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
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    String line = sr.ReadLine();
                    if (line.StartsWith("id_smtplog", StringComparison.Ordinal))
                        return false;
                    if (line.StartsWith("id_pxlog", StringComparison.Ordinal))
                        return false;
                    // Any comma in the first line rejects the file before parsing is tried.
                    String[] arg = line.Split(',');
                    current = new ArkoonWELFSchema();
                    if (arg.Length == 1)
                        return this.Parse(line);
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
        /// Removes angle-bracket codes with at most three characters inside and keeps longer
        /// bracketed text. Trace: in '&lt;134&gt;x', open is 0 and close is 4, which is not more
        /// than open + 4, so every copy of '&lt;134&gt;' is removed; in '&lt;1234&gt;', close is 5,
        /// so it is skipped and the search moves to the next '&lt;'.
        /// </summary>
        private string StripAngleBrackets(string line)
        {
            int open = line.IndexOf('<');
            int close;
            // The loop continues only while at least five characters remain from the current '<';
            // a '<' with no '>' after it ends processing.
            while (open != -1 && open + 4 < line.Length)
            {
                close = line.IndexOf('>', open);

                if (close == -1)
                {
                    // invalid, stop processing!
                    return line;
                }

                // 4 chars in angle brackets? Stop looking for format codes!
                if (close > open + 4)
                {
                    open = line.IndexOf('<', open + 1);
                }
                else
                {
                    // remove format code
                    line = line.Replace(line.Substring(open, close - open + 1), "");
                    // Replace removes every copy of the code. The search resumes at the same index
                    // because the text after it has shifted left.
                    open = line.IndexOf('<', open);
                }
            }
            return line;
        }

        /// <summary>
        /// Splits a key=value line into chunks, each running from the start of a key to the end of
        /// its value. A value starting with a quote ends at the next quote followed by a space, so
        /// the chunk keeps the opening quote but not the closing one. Any other value runs to the
        /// last space before the next '=', which keeps its inner spaces. Example: 'id=a time="1 2"
        /// fw=b' gives 'id=a', 'time="1 2' and 'fw=b'. A line with no '=' comes back as a single
        /// chunk.
        /// </summary>
        private string[] GetFields(string line)
        {
            // split the string into elements
            System.Collections.ArrayList fields = new System.Collections.ArrayList();
            int start = 0;
            int end = 0;
            int newPos = line.IndexOf('=');
            if (newPos == -1)
            {
                start = 0;
                end = line.Length;
                newPos = line.Length;
            }
            else
            {
                // find start of element
                start = line.LastIndexOf(' ', newPos) + 1;

                // one char in (normal)
                if (start <= -1)
                    start = 0;

                // A line that ends with '=' has no value after it, so it is treated as unquoted.
                if (newPos + 1 < line.Length && line[newPos + 1] == '"')
                {
                    // find end of element
                    end = line.IndexOf("\" ", newPos, StringComparison.Ordinal);
                    // no more, end is end of line
                    if (end <= -1)
                        end = line.Length;

                    // The next key is searched for only after the closing quote, so '=' signs
                    // inside a quoted value are not taken as keys.
                    newPos = line.IndexOf('=', end);
                    if (newPos <= -1)
                        newPos = line.Length;
                }
                else
                {
                    // For an unquoted first value, the next '=' marks the following key, and the
                    // last space before that '=' ends this value.
                    newPos = line.IndexOf('=', newPos + 1);
                    if (newPos != -1)
                    {
                        end = line.LastIndexOf(' ', newPos);
                        if (end <= -1)
                            end = line.Length;
                    }
                    else
                    {
                        newPos = line.Length;
                        end = line.Length;
                    }
                }
            }

            // Each pass stores the chunk found so far and then locates the next one. The last
            // chunk is added after the loop, because the loop stops once newPos or end reaches the
            // line's length.
            while (newPos < line.Length && end != line.Length)
            {
                fields.Add(line.Substring(start, end - start));
                // prepare next chunck
                newPos = line.IndexOf('=', end);
                if (newPos != -1)
                {
                    if (newPos + 1 < line.Length && line[newPos + 1] == '"')
                    {
                        // find start of element
                        start = line.LastIndexOf(' ', newPos) + 1;
                        // find end of element
                        end = line.IndexOf("\" ", newPos, StringComparison.Ordinal);
                        
                        if (end <= -1)
                            end = line.Length;

                        newPos = line.IndexOf('=', end);
                        if (newPos <= -1)
                            newPos = line.Length;
                    }
                    else
                    {
                        start = line.LastIndexOf(' ', newPos) + 1;
                        // one char in (normal)
                        if (start <= -1)
                            start = 0;

                        // For chunks after the first, the search for the next key starts at the
                        // first space after this key's '=', so an '=' inside a value without
                        // spaces, as in 'k=a=b', stays part of the value.
                        newPos = line.IndexOf(' ', newPos);
                        if (newPos == -1)
                            newPos = line.Length - 1;
                        // now look for a new parameter
                        newPos = line.IndexOf('=', newPos);
                        if (newPos != -1)
                        {
                            end = line.LastIndexOf(' ', newPos);
                            // When the only '=' found is the line's last character with no space
                            // before it, end would land on the space before this key and give a
                            // negative length, so the rest of the line is taken instead.
                            if (end <= -1 || ((start - 1) == end))
                                end = line.Length;
                        }
                        else
                        {
                            newPos = line.Length;
                            end = line.Length;
                        }
                    }
                }
                else
                {
                    start = end + 2;
                    newPos = line.Length;
                    end = line.Length;
                }
            }

            // add last chunck
            fields.Add(line.Substring(start, end - start));
            return (string[])fields.ToArray(typeof(string));
        }

        /// <summary>
        /// Joins message pieces with one space, using the first piece as it is, so 'a' then 'b'
        /// gives 'a b'.
        /// </summary>
        private string AddMessage(string current, string line)
        {
            if (string.IsNullOrEmpty(current))
                return line;
            return current + " " + line;
        }

        protected override bool Parse(string line)
        {
            current = new ArkoonWELFSchema();
            current.DateTime = DateTime.MinValue;
            current.Site = WebAddress.Invalid;
            current.Size = 0;

            System.Net.IPAddress ip;
            Int64 length;
            int status;

            string copyline = line;
            // Cutting at the space before the first '=' drops any text ahead of the first key.
            // Nothing is cut if the first key starts the line or the line has no '=' at all.
            int headerPos = copyline.IndexOf('=');
            if (headerPos > -1)
            {
                // we will copy the string on the first field
                headerPos = copyline.LastIndexOf(' ', headerPos);
                if (headerPos <= -1)
                    headerPos = 0;
            }
            else
                headerPos = 0;

            if (headerPos > 0)
            {
                copyline = copyline.Substring(headerPos + 1);
            }

            string[] chunks = GetFields(copyline);

            // we have to assume everything is ok as access denied log messages don't have size or response codes!
            for (int i = 0; i < chunks.Length; i++)
            {
                int spos = chunks[i].IndexOf('=');
                // header fields
                if (spos == -1)
                {
                    // A chunk with no '=' is appended to the message and parsing stops at that
                    // chunk.
                    current.Message = AddMessage(current.Message, chunks[i]);
                    break;
                }

                // Keys match case-insensitively through ToLower. Trimming quotes from both ends
                // also removes the opening quote that GetFields leaves on quoted values.
                string field = chunks[i].Substring(0, spos).ToLower();
                string data = chunks[i].Substring(spos + 1).Trim('"');
                switch (field)
                {
                    // gmtime is recognised but not stored, which keeps it out of Message.
                    case "gmtime":
                        break;
                    // id and fw both set Firewall, so whichever appears later in the line wins.
                    case "id":
                        current.Firewall = data;
                        break;
                    case "time":
                        // Only the first time key in a line is used.
                        if (current.DateTime == DateTime.MinValue)
                        {
                            DateTime dt;
                            string sdt = data.Trim('"');
                            if (!TryDateTime(sdt, dtFormat, out dt))
                            {
                                // The format that worked stays in dtFormat for later lines. A time
                                // that fits neither format rejects the line after both have been
                                // tried.
                                if (dtFormat == dtFormat1)
                                    dtFormat = dtFormat2;
                                else
                                    dtFormat = dtFormat1;

                                if (!TryDateTime(sdt, dtFormat, out dt))
                                    return Issues.AddIssue("DateTime", sdt, line);
                            }
                            current.DateTime = dt;
                        }
                        break;
                    case "fw":
                        current.Firewall = data;
                        break;
                    case "pri":
                        current.Priority = data;
                        break;
                    case "proto":
                        current.Protocol = data;
                        break;
                    case "rcvd":
                        // A value containing '%' or 'res' is taken as having no byte count and
                        // gives Size 0. Any other value must be a whole number, or the line is
                        // rejected.
                        if (data.Contains("%") || data.Contains("res") || data.Contains("resu"))
                        {
                            current.Size = 0;
                        }
                        else
                        {
                            if (!Int64.TryParse(data, out length))
                            {
                                return Issues.AddIssue("Received Bytes", data, line);
                            }
                            current.Size = length;
                        }
                        break;
                    case "src":
                        // A value that is not an IP, such as a host name, goes to the string field
                        // instead of failing the line.
                        if (System.Net.IPAddress.TryParse(data, out ip))
                        {
                            current.SourceAddress = ip;
                        }
                        else
                        {
                            current.SourceString = data;
                        }
                        break;
                    case "srcname":
                        current.SourceString = data;
                        break;
                    case "dst":
                        if (System.Net.IPAddress.TryParse(data, out ip))
                        {
                            current.DestinationAddress = ip;
                        }
                        else
                        {
                            current.DestinationString = data;
                        }
                        break;
                    case "dstname":
                        current.DestinationString = data;
                        break;
                    case "user":
                        current.User = data;
                        break;
                    case "op":
                        current.Operation = data;
                        break;
                    case "arg":
                        if (data == "" || data == "-")
                        {
                            current.Site = WebAddress.Invalid;
                        }
                        else
                        {
                            // The last space separates the request target from the HTTP version,
                            // so '/a.html HTTP/1.1' gives Site '/a.html' and version 'HTTP/1.1'.
                            int pos = data.LastIndexOf(' ');
                            if (pos > -1)
                            {
                                if (current.Operation == "CONNECT")
                                    current.Site = WebAddress.Parse("https://" + data.Substring(0, pos));
                                else
                                    current.Site = WebAddress.Parse(data.Substring(0, pos));
                                current.HttpVersion = data.Substring(pos + 1);
                            }
                            else
                            {
                                if (current.Operation == "CONNECT")
                                    current.Site = WebAddress.Parse("https://" + data);
                                else
                                    current.Site = WebAddress.Parse(data);
                            }
                        }
                        break;
                    case "result":
                        // A '%' in the value gives ResultCode 0, and any other value that is not
                        // an integer rejects the line.
                        if (!data.Contains("%"))
                        {
                            if (!Int32.TryParse(data, out status))
                            {
                                return Issues.AddIssue("Result Code", data, line);
                            }
                            current.ResultCode = status;
                        }
                        else
                        {
                            current.ResultCode = 0;
                        }
                        break;
                    case "ref":
                        current.Referrer = WebAddress.Parse(data);
                        break;
                    case "agent":
                        current.Agent = data;
                        break;
                    case "aktype":
                        current.AkType = data;
                        break;
                    default:
                        // Unknown keys are not kept as fields; the chunk's text is appended to the
                        // message.
                        current.Message = AddMessage(current.Message, chunks[i]);
                        break;
                }
            }
            // A line without a time key keeps DateTime at MinValue, and Site stays Invalid unless
            // an arg value set it.
            return true;
        }
    }
}
