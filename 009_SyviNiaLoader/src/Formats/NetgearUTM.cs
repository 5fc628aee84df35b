/*
 * Reads Netgear UTM syslog lines for SMTP or HTTP traffic into one of two reused records,
 * currentEmail or currentWeb. The text after "] UTM" is split into space-separated tokens at fixed
 * positions. A trailing bracketed value that the spaces split apart is joined back, and the
 * protocol token at index 4 chooses which record is filled. Current points at the record filled by
 * the last successful line and is null after Open until a line succeeds. Open must run first to
 * create both records.
 */
using System;
using System.Net;
using System.IO;
using SyviNia.Library;


namespace SyviNia.Loader.Formats
{
    [Serializable, FormatInfo("Netgear", "Netgear UTM Syslog", "-"), FormatSchema(typeof(Schemas.NetgearUTMEmailSchema)),
     FormatSchema(typeof(Schemas.NetgearUTMWebSchema))]
    public class NetgearUTM : TextFormat
    {
        private Schemas.NetgearUTMEmailSchema currentEmail;
        private Schemas.NetgearUTMWebSchema currentWeb;
        /// <summary>
        /// Holds currentEmail or currentWeb, so the type behind Current depends on the last parsed
        /// line.
        /// </summary>
        private object current;

        public NetgearUTM() { }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            currentWeb = new Schemas.NetgearUTMWebSchema();
            currentEmail = new Schemas.NetgearUTMEmailSchema();
            current = null;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
            currentEmail = null;
            currentWeb = null;
        }

        public override bool Detect()
        {
            try
            {
                using (var reader = new StreamReader(GetStream()))
                    return reader.ReadLine().Contains("] UTM");
            }
            catch
            {
                // Detect records no issue here, so any failure, including an empty file, just
                // reports no match.
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            string[] fields, subfields;

            try
            {
                if (line == "")
                    return false;
                
                if (!line.Contains("] UTM"))
                    return Issues.AddUnsupportedLogLineIssue(line);

                // Only the text after "] UTM" is split into tokens, and at least 14 are needed for
                // the fixed positions read below.
                fields = LoaderSupport.ExtractStrings(LoaderSupport.ExtractStrings(line, "] UTM")[1], " ");
                fields = LoaderSupport.RemoveBlanks(fields);
                if (fields.Length < 14)
                    return Issues.AddUnsupportedLogLineIssue(line);
                
                // When the last token closes a bracket it didn't open, tokens are joined from the
                // end back toward index 13 until one holds '['. For example, "[a", "b", "c]"
                // become "[a b c]", and the lower bound keeps the fixed fields apart.
                if (fields[fields.Length - 1].Contains("]") && !fields[fields.Length - 1].Contains("["))
                {
                    for (int i = fields.Length - 2; i >= 13; i--)
                    {
                        fields[i] = fields[i] + " " + fields[i + 1];
                        fields = LoaderSupport.RemoveAField(fields, i + 1);
                        if (fields[i].Contains("["))
                            break;
                    }
                }

                if (fields[4] == "SMTP")
                {
                    DateTime dt;
                    // Tokens 2 and 3 hold the date and the time.
                    if (!LoaderSupport.TryDateTime(fields[2] + " "+ fields[3], out dt))
                        return Issues.AddIssue("Date and Time", fields[2] + " " + fields[3], line);
                    currentEmail.DateTime = dt;
                    currentEmail.Proto = fields[4];
                                        
                    long size;
                    if (!Int64.TryParse(fields[5], out size))
                        return Issues.AddIssue("Size", fields[5], line);
                    currentEmail.Size = size;

                    
                    IPAddress ip;
                    if (!IPAddress.TryParse(fields[6], out ip))
                        return Issues.AddIssue("Source IP", fields[6], line);

                    currentEmail.SourceIP = ip;

                    if (!IPAddress.TryParse(fields[7], out ip))
                        return Issues.AddIssue("Destination IP", fields[7], line);

                    currentEmail.DestIP = ip;
                    currentEmail.Sender = fields[8];
                    currentEmail.Recipient = fields[9];

                    // Extra tokens are words of the subject. Joining from Length-5 down to 10
                    // leaves exactly 14 tokens, with the last three originals as Unknown, Unknown2
                    // and Group. With 16 tokens, the subject becomes originals 10 to 12.
                    if (fields.Length > 14)
                    {
                        for (int i = fields.Length - 5; i >= 10 ; i--)
                        {
                            fields[i] = fields[i] + " " + fields[i + 1];
                            fields = LoaderSupport.RemoveAField(fields, i + 1);
                        }
                    }
                    currentEmail.Subject = fields[10];                    
                    currentEmail.Unknown = fields[11];
                    currentEmail.Unknown2 = fields[12];
                    currentEmail.Group = fields[13];


                    current = currentEmail;

                    return true;
                }
                else if (fields[4].Contains("HTTP"))
                {
                    DateTime dt;
                    if (!LoaderSupport.TryDateTime(fields[2] + " " + fields[3], out dt))
                        return Issues.AddIssue("Date and Time", fields[2] + " " + fields[3], line);
                    currentWeb.DateTime = dt;
                    currentWeb.Proto = fields[4];

                    
                    long size;
                    if (!Int64.TryParse(fields[5], out size))
                        return Issues.AddIssue("Size", fields[5], line);
                    currentWeb.Size = size;


                    IPAddress ip;
                    if (!IPAddress.TryParse(fields[6], out ip))
                        return Issues.AddIssue("Source IP", fields[6], line);

                    currentWeb.SourceIP = ip;
                    // User is filled with the source address as text.
                    currentWeb.User = Convert.ToString(currentWeb.SourceIP);

                    if (!IPAddress.TryParse(fields[7], out ip))
                        return Issues.AddIssue("Destination IP", fields[7], line);

                    currentWeb.DestIP = ip;

                    if (!IPAddress.TryParse(fields[8], out ip))
                        return Issues.AddIssue("External Source IP", fields[8], line);
                    currentWeb.ExternalSource = ip;

                    if (!IPAddress.TryParse(fields[9], out ip))
                        return Issues.AddIssue("Internal Destination IP", fields[9], line);
                    currentWeb.InternalDest = ip;

                    currentWeb.Site = WebAddress.Parse(fields[10]);

                    currentWeb.Unknown = "";
                    currentWeb.Unknown2 = "";
                    currentWeb.Group = "";
                    // With 21 or more tokens, the three trailing fields stay empty.
                    if (fields.Length < 21)
                    {
                        currentWeb.Unknown = fields[11];
                        currentWeb.Unknown2 = fields[12];
                        currentWeb.Group = fields[13];
                    }

                    current = currentWeb;

                    return true;
                }


                // Lines with any other protocol are reported as unsupported.
                return Issues.AddUnsupportedLogLineIssue(line);
            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }
        }

    }
}
