/*
 * Reads an XML log line by line and fills one reused WSFTPSchema record from its elements,
 * returning true when it reaches a closing entry tag. Open creates the record and Close drops it,
 * so Parse runs only between them. An opening entry tag resets every field through ClearHit before
 * the next record's elements arrive. The Field member carries the last tag name across calls, so a
 * line with no tag continues the previous element; description uses this to build multi-line text.
 * Most values that fail to convert are reported through Issues and abandon the line.
 */
namespace SyviNia.Loader.Formats
{
    using System;

#pragma warning disable CS0618
#pragma warning restore CS0618
    using System.Net;
    using SyviNia.Library;
    using SyviNia.Loader.Formats.Schemas;

    [Serializable()]
    [FormatInfo("Ipswitch", "WS FTP - XML", "")]
    [FormatSchema(typeof(WSFTPSchema))]
    public class WSFTPXML : TextFormat
    {
        /// <summary>
        /// Single record reused for every entry; Current hands out this same object, so its values
        /// change as soon as the next entry starts.
        /// </summary>
        protected WSFTPSchema current;
        /// <summary>
        /// Name of the most recent opening tag, kept between Parse calls so that a following
        /// untagged line is still read as that element's value.
        /// </summary>
        private string Field = "";

        public WSFTPXML()
        {
        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new WSFTPSchema();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
        }

        /// <summary>
        /// Accepts the stream when the base check passes, and otherwise only when its first line
        /// begins with an XML declaration; any read error is logged as an issue and rejects the
        /// stream.
        /// </summary>
        public override bool Detect()
        {
            if (base.Detect())
            {
                return true;
            }

            try
            {
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(GetStream()))
                {
                    return (streamReader.ReadLine().StartsWith("<?xml version=\"", StringComparison.Ordinal));
                }
            }
            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Resets every field of the reused record: endpoints to a blank address with port 0, the
        /// timestamp to DateTime.MinValue, and text and numbers to empty and zero. An entry that
        /// lacks an element then does not inherit the value from the entry before it.
        /// </summary>
        private void ClearHit()
        {
            Field = "";
            current.Cliconnaddr = new System.Net.IPEndPoint(IPHelper.Blank, 0);
            current.Command = "";
            current.DateTime = DateTime.MinValue;
            current.Description = "";
            current.Errnum = 0;
            current.Host = "";
            current.Lstnconnaddr = new System.Net.IPEndPoint(IPHelper.Blank, 0);
            current.Paramstring = "";
            current.Pathname = "";
            current.Service = "";
            current.SessionId = 0;
            current.Severity = 0;
            current.Squid = "";
            current.Type = 0;
            current.User = "";
            current.Transtime = TimeSpan.Zero;
            current.Filesize = 0;
            current.Absfile = "";
        }

        /// <summary>
        /// Returns true only on a closing entry tag, which marks the record as complete. Element
        /// lines return false after storing their value, or return the Issues.AddIssue result when
        /// a value will not convert.
        /// </summary>
        protected override bool Parse(string line)
        {
            line = line.Trim();
            //return if its the end tag
            if (line.Contains("</entry"))
            {
                return true;
            }

            //get rid of stupid lines
            if (line.StartsWith("<?xml", StringComparison.Ordinal) || line.StartsWith("<log>", StringComparison.Ordinal) ||
                line.StartsWith("</log", StringComparison.Ordinal))
            {
                return false;
            }

            //clear the last record
            if (line.StartsWith("<entry", StringComparison.Ordinal))
            {
                // An entry is expected to open on its own line; any values stored before this
                // point are wiped here.
                ClearHit();
                return false;
            }

            //grab the field tag if we have one
            string s = "";
            // Starts true for a continuation line with no tag and is cleared below when the line
            // opens with a tag; only the description case reads it.
            bool bIsField = true;
            long l = 0;
            int i = 0;

            if (line.StartsWith("<", StringComparison.Ordinal))
            {
                bIsField = false;
                // Example: "<user>bob</user>" gives endFieldTag 5 and Field "user", and the
                // remainder is "bob</user>" once the leading '>' is trimmed.
                int endFieldTag = line.IndexOf('>');
                if (endFieldTag == -1)
                {
                    return Issues.AddIssue("Cant find end of field tag", "", OriginalLogLine);
                }

                Field = line.Substring(1, endFieldTag - 1);
                line = line.Substring(endFieldTag);
                line = line.TrimStart(new char[] { '>' });

                //if it has a / on the end its a single tag like <params />
                if (Field[Field.Length - 1] == '/')
                {
                    // A self-closing tag carries no value, so the line is emptied and the
                    // empty-value return below skips it.
                    Field = Field.TrimEnd(new char[] { '/' });
                    line = "";
                }
            }

            //strip off the </field tag if its on the same line
            if (line.Contains("</"))
            {
                // Cuts at the last "</", so "bob</user>" keeps "bob"; a value with no closing tag
                // on this line is kept whole.
                line = line.Substring(0, line.LastIndexOf("</", StringComparison.Ordinal));
            }

            s = line.Trim();

            //return without worrying about one line of nothing
            if (s == "")
            {
                // Blank values are skipped, so a field cleared by ClearHit keeps its reset value.
                return false;
            }

            //switch the fields
            DateTime dt;
            switch (Field)
            {
                // Tries three layouts in turn. First the compact yyyyMMdd-HH:mm:ss form. Next the
                // text with its dashes turned to spaces and dashes inserted after the fourth and
                // sixth characters, so "20060918 14:44:55" becomes "2006-09-18 14:44:55". Last,
                // LoaderSupport's general parse. Only when all three fail is the line reported.
                case "log_time":
                    //20060918-14:20:58
                    if (!LoaderSupport.TryDateTime(s, "yyyyMMdd-HH:mm:ss", out dt))
                    {
                        //2006-09-18 14:44:55,889
                        if (!LoaderSupport.TryDateTime(s.Replace('-', ' ').Insert(4, "-").Insert(7, "-"),
                            "yyyy-MM-dd HH:mm:ss", out dt))
                        //07-19-2007 05:30:04
                        {
                            if (!LoaderSupport.TryDateTime(s, out dt))
                            {
                                return Issues.AddIssue("log_time", s, OriginalLogLine);
                            }
                        }
                    }

                    current.DateTime = dt;
                    break;

                case "description":
                    // An untagged continuation line is joined to the description with a space,
                    // while a tagged line replaces the description.
                    if (bIsField)
                    {
                        current.Description += " " + s;
                    }
                    else
                    {
                        current.Description = s;
                    }

                    break;

                case "service":
                    current.Service = s;
                    break;

                case "sessionid":
                    if (!long.TryParse(s, out l))
                    {
                        return Issues.AddIssue("session ID", s, OriginalLogLine);
                    }
                    else
                    {
                        current.SessionId = l;
                    }

                    break;

                case "type":

                    //some misformatted lines have both type & severity crammed into type tag
                    if (s.Contains("<severity>"))
                    {
                        // With both tags on one line, the text before the first "</" is the type
                        // and the text after "<severity>" (10 characters) is the severity.
                        // Example: "<type>3</type><severity>2</severity>" reaches here as
                        // "3</type><severity>2", giving type 3 and severity 2.
                        string s2 = s.Substring(0, s.IndexOf("</", StringComparison.Ordinal));
                        if (!int.TryParse(s2, out i))
                        {
                            return Issues.AddIssue("type", s2, OriginalLogLine);
                        }
                        else
                        {
                            current.Type = i;
                        }

                        s2 = s.Substring(s.IndexOf("<severity>", StringComparison.Ordinal) + 10);
                        if (!int.TryParse(s2, out i))
                        {
                            return Issues.AddIssue("severity", s2, OriginalLogLine);
                        }
                        else
                        {
                            current.Severity = i;
                        }
                    }
                    else
                    {
                        if (!int.TryParse(s, out i))
                        {
                            return Issues.AddIssue("type", s, OriginalLogLine);
                        }
                        else
                        {
                            current.Type = i;
                        }
                    }

                    break;

                case "severity":
                    if (!int.TryParse(s, out i))
                    {
                        return Issues.AddIssue("severity", s, OriginalLogLine);
                    }
                    else
                    {
                        current.Severity = i;
                    }

                    break;

                case "user":
                    current.User = s;
                    break;

                case "host":
                    current.Host = s;
                    break;

                case "cmd":
                    current.Command = s;
                    break;

                case "pathname":
                    current.Pathname = s;
                    break;

                case "lstnconnaddr":
                    System.Net.IPEndPoint ipLstn;
                    if (!LoaderSupport.TryParseIPEndPoint(s, out ipLstn))
                    {
                        return Issues.AddIssue("lstnconnaddr", s, OriginalLogLine);
                    }
                    else
                    {
                        current.Lstnconnaddr = ipLstn;
                    }

                    break;

                case "cliconnaddr":
                    System.Net.IPEndPoint ipCli;
                    if (!LoaderSupport.TryParseIPEndPoint(s, out ipCli))
                    {
                        return Issues.AddIssue("cliconnaddr", s, OriginalLogLine);
                    }
                    else
                    {
                        current.Cliconnaddr = ipCli;
                    }

                    break;

                case "errnum":
                    if (!int.TryParse(s, out i))
                    {
                        return Issues.AddIssue("errnum", s, OriginalLogLine);
                    }
                    else
                    {
                        current.Errnum = i;
                    }

                    break;

                case "params":
                    current.Paramstring = s;
                    break;

                case "sguid":
                    current.Squid = s;
                    break;

                case "absfile":
                    current.Absfile = s;
                    break;

                case "filesize":
                    if (!long.TryParse(s, out l))
                    {
                        return Issues.AddIssue("filesize", s, OriginalLogLine);
                    }
                    else
                    {
                        current.Filesize = l;
                    }

                    break;

                //transtime may hold corrupted values, an unreadable one counts as zero
                case "transtime":
                    if (!long.TryParse(s, out l))
                    {
                        l = 0;
                    }

                    // A TimeSpan tick is 100 ns, so multiplying by 10000 reads the value as
                    // milliseconds: 250 becomes 2,500,000 ticks, a quarter second.
                    current.Transtime = new TimeSpan(l * 10000);
                    break;

                default:
                    // Unrecognised tags are logged as information only, and the line is otherwise
                    // ignored.
                    Issues.AddInfo("Unknown field: " + Field, OriginalLogLine);
                    return false;
            }

            return false;
        }
    }
}
