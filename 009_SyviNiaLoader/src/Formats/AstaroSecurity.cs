/*
 * Reads key=value syslog lines from a security gateway and turns each one into one of six record
 * types. Parse splits off the syslog header at the first "]: ", lets the key/value base class
 * extract fields from the rest, and parses the timestamp. It then picks a parser by which key
 * appears, in a fixed order: file, server_error, error, fwrule, then engine or a System sys value,
 * and finally name. Each parser fills its own long-lived schema object created in Open and points
 * current at it, so Current returns whatever type the last accepted line produced. Unparsable
 * numeric fields mostly become 0, and empty addresses become IPAddress.Any.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Astaro", "Astaro Security Gateway", "-")]
    [FormatSchema(typeof(AstaroSecurityWebHitSchema))]
    [FormatSchema(typeof(AstaroSecurityFileSchema))]
    [FormatSchema(typeof(AstaroSecurityErrorSchema))]
    [FormatSchema(typeof(AstaroSecurityFilterCatSchema))]
    [FormatSchema(typeof(AstaroSecurityPacketSchema))]
    [FormatSchema(typeof(AstaroSecuritySystemSchema))]
    public class AstaroSecurity : KeyValueFormat
    {
        /// <summary>
        /// One schema object per record type, created in Open and reused for every line of that
        /// type, so a returned record is overwritten by the next line of the same type.
        /// </summary>
        private AstaroSecurityErrorSchema currentError;
        private AstaroSecurityFileSchema currentFile;
        private AstaroSecurityFilterCatSchema currentFilter;
        private AstaroSecurityWebHitSchema currentWeb;
        private AstaroSecurityPacketSchema currentPacket;
        private AstaroSecuritySystemSchema currentSystem;

        /// <summary>
        /// Points at one of the six schema objects; it is null until the first accepted line and
        /// after Close.
        /// </summary>
        private object current;

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            // Cleared so that a reopened reader does not expose the last record from the previous
            // run.
            current = null;
            currentError = new AstaroSecurityErrorSchema();
            currentFile = new AstaroSecurityFileSchema();
            currentFilter = new AstaroSecurityFilterCatSchema();
            currentWeb = new AstaroSecurityWebHitSchema();
            currentPacket = new AstaroSecurityPacketSchema();
            currentSystem = new AstaroSecuritySystemSchema();

            return base.Open();
        }

        public override void Close()
        {
            // call the base Close function in order to close properly
            base.Close();
            current = null;
            currentPacket = null;
            currentWeb = null;
            currentFilter = null;
            currentFile = null;
            currentError = null;
            currentSystem = null;
        }

        public override bool Detect()
        {
            try
            {
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    string line = reader.ReadLine();

                    // Lines carrying the mail gateway's process marker are left to the mail
                    // format, even when they also contain "id=".
                    if (line.Contains("exim["))
                    {
                        return false;
                    }

                    return line.Contains("id=");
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
            if (line.Length == 0)
            {
                return false;
            }

            // Split the line into syslog and data so that we can process them seperately
            string[] parts = line.Split(new[] { "]: " }, 2, StringSplitOptions.RemoveEmptyEntries);
            // A line without "]: " yields a single part and is skipped without an issue.
            if (parts.Length != 2)
            {
                return false;
            }

            // extract the fields from the log line
            Extract(parts[1], " ", "=", '\0', '"', false,false);

            // Lines with no id key are rejected silently, so only lines of this format produce
            // records.
            if (!Contains("id"))
            {
                return false;
            }

            DateTime date; // parse the date from the syslog part of the line
            // When parsing fails, ParseSyslog has already recorded the issue and returned its
            // result.
            if (!ParseSyslog(line, parts[0], out date))
            {
				return false;
			}

            // Lookup which log it is and process
            if (line.Contains(" file="))
            {
				return parseFile(line, date);
			}

			if (line.Contains(" server_error="))
			{
				return parseError(line, date);
			}

			if (line.Contains(" error="))
			{
				return parseFilter(line, date);
			}

			if (line.Contains(" fwrule="))
			{
				return parsePacket(line, date);
			}

            // Only the exact spellings sys="System" and sys="system" are matched, with quotes, as
            // they appear in the raw line.
            if (line.Contains(" engine=") || line.Contains(" sys=\"System\"") || line.Contains(" sys=\"system\""))
            {
                return parseSystem(line, date);
            }

            if (line.Contains(" name="))
            {
                return parseWebHit(line, date);
            }

            return false;
        }

        /// <summary>
        /// Handles three header layouts. The first is a month-day-year date with dashes, then a tab
        /// and a time, detected by dashes at indexes 2 and 5 and a tab at 10. The second is a first
        /// token containing ':' in the form yyyy:MM:dd-HH:mm:ss. Otherwise the first token is
        /// joined with the part of the second token before any tab and parsed without a fixed
        /// format.
        /// </summary>
        private bool ParseSyslog(string line, string syslog, out DateTime date)
        {
            if (syslog.Length > 11 && syslog[2] == '-' && syslog[5] == '-' && syslog[10] == '\t')
            {                
                string[] dateTime = LoaderSupport.ExtractStrings(syslog, "\t");
                string fullDate = dateTime[0] + " " + dateTime[1];

                // On failure the || returns the result of AddIssue, so the caller gets whatever
                // the issue list reports.
                return TryDateTime(fullDate, "MM-dd-yyyy HH:mm:ss", out date) || Issues.AddIssue("Date/Time", fullDate, line);
            }
            else
            {
                string[] parts = LoaderSupport.ExtractStrings(syslog, " ");
                if (parts[0].Contains(":"))
                {
                    if (!TryDateTime(parts[0], "yyyy:MM:dd-HH:mm:ss", out date))
                    {
                        return Issues.AddIssue("Date/Time", parts[0], line);
                    }
                }
                else
                {
                    var fullDate = parts[0];
                    // The second token may have a tab followed by more text attached, so only the
                    // part before the tab is used as the time.
                    var timefiller = parts[1].Split('\t');
                    fullDate += " " + timefiller[0];
                    if (!TryDateTime(fullDate, out date))
                    {
                        return Issues.AddIssue("Date/Time", fullDate, line);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A malformed id becomes 0 instead of rejecting the line. Only a non-empty srcip that
        /// fails to parse rejects the line with an issue, and an empty srcip keeps IPAddress.Any.
        /// </summary>
        private bool parseSystem(string line, DateTime date)
        {
            currentSystem.DateTime = date;
            long id;
            if (!long.TryParse(Field("id"), out id))
            {
                id = 0;
            }
            currentSystem.ID = id;
            currentSystem.Severity = Field("severity");
            currentSystem.Sys = Field("sys");
            currentSystem.Sub = Field("sub");
            currentSystem.Name = Field("name");
            currentSystem.Action = Field("action");
            IPAddress sourceIP = IPAddress.Any;
            if (Field("srcip") != String.Empty && !IPAddress.TryParse(Field("srcip"), out sourceIP))
            {
                return Issues.AddIssue("Source IP", Field("srcip"), line);
            }
            currentSystem.SourceIP = sourceIP;
            currentSystem.User = Field("user");
            currentSystem.Caller = Field("caller");
            currentSystem.Engine = Field("engine");

            current = currentSystem;
            return true;
        }

        /// <summary>
        /// The id variable is reused as scratch space for every long field, and any failed TryParse
        /// stores 0 for that field.
        /// </summary>
        private bool parsePacket(string line, DateTime date)
        {
            currentPacket.DateTime = date;
            long id;
            if (!long.TryParse(Field("id"), out id))
            {
                id = 0;
            }
            currentPacket.ID = id;
            currentPacket.Severity = Field("severity");
            currentPacket.Sys = Field("sys");
            currentPacket.Sub = Field("sub");
            currentPacket.Name = Field("name");
            currentPacket.Action = Field("action");
            if (!long.TryParse(Field("fwrule"), out id))
            {
                id = 0;
            }
            currentPacket.Fwrule = id;
            currentPacket.Initf = Field("initf");
            currentPacket.Outitf = Field("outitf");
            currentPacket.Srcmac = Field("srcmac");
            currentPacket.Dstmac = Field("dstmac");
            IPEndPoint endPoint;
            // Address and port are joined as "ip:port" for the helper, for example srcip a with
            // srcport 443 gives "a:443". The line is accepted whether or not the helper succeeds.
            LoaderSupport.TryParseIPEndPoint(Field("srcip") + ":" + Field("srcport"), out endPoint);
            currentPacket.SourceIPPort = endPoint;
            LoaderSupport.TryParseIPEndPoint(Field("dstip") + ":" + Field("dstport"), out endPoint);
            currentPacket.DestinationIPPort = endPoint;
            int proto;
            if (!int.TryParse(Field("proto"), out proto))
            {
                proto = 0;
            }
            currentPacket.Proto = proto;
            if (!long.TryParse(Field("length"), out id))
            {
                id = 0;
            }
            currentPacket.Size = id;
            currentPacket.TypeOfService = Field("tos");
            currentPacket.Precedence = Field("prec");
            if (!long.TryParse(Field("ttl"), out id))
            {
                id = 0;
            }
            currentPacket.Ttl = id;
            currentPacket.Tcpflags = Field("tcpflags");
            if (!long.TryParse(Field("type"), out id))
            {
                id = 0;
            }
            currentPacket._Type = id;
            if (!long.TryParse(Field("code"), out id))
            {
                id = 0;
            }
            currentPacket.Code = id;

            current = currentPacket;
            return true;
        }

        /// <summary>
        /// The name value is split on commas into a trimmed rule list, and url always goes through
        /// WebAddress.Parse, even when empty.
        /// </summary>
        private bool parseWebHit(string line, DateTime date)
        {
            currentWeb.DateTime = date;
            long id;
            if (!long.TryParse(Field("id"), out id))
            {
                id = 0;
            }
            currentWeb.ID = id;
            currentWeb.Severity = Field("severity");
            currentWeb.Sys = Field("sys");
            currentWeb.Sub = Field("sub");
            currentWeb.Rule = LoaderSupport.ExtractStringsAndTrim(Field("name"), ",");
            currentWeb.Action = Field("action");
            IPAddress source = IPAddress.Any;
            if (Field("srcip") != String.Empty && !IPAddress.TryParse(Field("srcip"), out source))
            {
                return Issues.AddIssue("Source IP", Field("srcip"), line);
            }
            currentWeb.Source = source;
            currentWeb.User = Field("user");
            currentWeb.Site = WebAddress.Parse(Field("url"));
            currentWeb.Method = Field("method");
            if (!long.TryParse(Field("size"), out id))
            {
                id = 0;
            }
            currentWeb.Size = id;

            current = currentWeb;
            return true;
        }

        /// <summary>
        /// File records carry no address fields; only id and line are numeric, and both fall back
        /// to 0.
        /// </summary>
        private bool parseFile(string line, DateTime date)
        {
            currentFile.DateTime = date;
            long id;
            if (!long.TryParse(Field("id"), out id))
            {
                id = 0;
            }
            currentFile.ID = id;
            currentFile.Severity = Field("severity");
            currentFile.Sys = Field("sys");
            currentFile.Sub = Field("sub");
            currentFile.Request = Field("request");
            currentFile.Function = Field("function");
            currentFile.File = Field("file");
            if (!long.TryParse(Field("line"), out id))
            {
                id = 0;
            }
            currentFile.Line = id;
            currentFile.Message = Field("message");

            current = currentFile;
            return true;
        }

        /// <summary>
        /// Same shape as the web-hit record, with reason, server_error and client_error added.
        /// </summary>
        private bool parseError(string line, DateTime date)
        {
            currentError.DateTime = date;
            long id;
            if (!long.TryParse(Field("id"), out id))
            {
                id = 0;
            }
            currentError.ID = id;
            currentError.Severity = Field("severity");
            currentError.Sys = Field("sys");
            currentError.Sub = Field("sub");
            currentError.Rule = LoaderSupport.ExtractStringsAndTrim(Field("name"), ",");
            currentError.Action = Field("action");
            currentError.Reason = Field("reason");
            currentError.Server_error = Field("server_error");
            currentError.Client_error = Field("client_error");
            IPAddress source = IPAddress.Any;
            if (Field("srcip") != String.Empty && !IPAddress.TryParse(Field("srcip"), out source))
            {
                return Issues.AddIssue("Source IP", Field("srcip"), line);
            }
            currentError.Source = source;
            currentError.User = Field("user");
            currentError.Site = WebAddress.Parse(Field("url"));
            currentError.Method = Field("method");
            if (!long.TryParse(Field("size"), out id))
            {
                id = 0;
            }
            currentError.Size = id;

            current = currentError;
            return true;
        }

        /// <summary>
        /// The largest record type. Each timing field holds milliseconds converted to a TimeSpan
        /// and becomes TimeSpan.Zero when empty, and the cached, device and sandbox codes are
        /// turned into text by the lookup helpers below.
        /// </summary>
        private bool parseFilter(string line, DateTime date)
        {
            currentFilter.DateTime = date;
            long id;
            if (!long.TryParse(Field("id"), out id))
            {
                id = 0;
            }
            currentFilter.ID = id;
            currentFilter.Severity = Field("severity");
            currentFilter.Sys = Field("sys");
            currentFilter.Sub = Field("sub");
            currentFilter.Rule = LoaderSupport.ExtractStringsAndTrim(Field("name"), ",");
            currentFilter.Action = Field("action");
            currentFilter.Method = Field("method");
            IPAddress source = IPAddress.Any;
            if (Field("srcip") != String.Empty && !IPAddress.TryParse(Field("srcip"), out source))
            {
                return Issues.AddIssue("Source IP", Field("srcip"), line);
            }
            currentFilter.Source = source;
            IPAddress destinationIP = IPAddress.Any;
            // The destination address follows the same rule as the source: empty gives
            // IPAddress.Any, and a value that does not parse rejects the line.
            if (Field("dstip") != String.Empty && !IPAddress.TryParse(Field("dstip"), out destinationIP))
            {
                return Issues.AddIssue("Destination IP", Field("dstip"), line);
            }
            currentFilter.DestinationIP = destinationIP;
            currentFilter.User = Field("user");
            if (!long.TryParse(Field("statuscode"), out id))
            {
                id = 0;
            }
            currentFilter.Statuscode = id;
            currentFilter.CachedInfo = CacheLookUP(Field("cached"));
            currentFilter.Profile = Field("profile");
            currentFilter.Filteraction = Field("filteraction");
            if (!long.TryParse(Field("size"), out id))
            {
                id = 0;
            }
            currentFilter.Size = id;
            if (Field("time") != "")
            {
                // Only the text before the first space of time is converted, so this path expects
                // a space in a non-empty value.
                string dTime = Field("time").Substring(0, Field("time").IndexOf(' '));
                currentFilter.Time = LoaderSupport.ConvertMilliToTimeSpan(dTime);
            }
            else
            {
                currentFilter.Time = TimeSpan.Zero;
            }
            currentFilter.Request = Field("request");
            currentFilter.Site = WebAddress.Parse(Field("url"));
            currentFilter.Exception = LoaderSupport.ExtractStrings(Field("exceptions"), ",");
            currentFilter.Error = Field("error");
            currentFilter.NewCategoryId = LoaderSupport.ExtractStrings(Field("category"), ",");
            currentFilter.NormalisedCategories = LoaderSupport.ExtractStrings(Field("categoryname"), ",");
            currentFilter.Reputation = Field("reputation");
            currentFilter.ContentType = Field("content-type");
            currentFilter.Reason = Field("reason");
            currentFilter.Application = Field("application");
            currentFilter.Virus = Field("virus");
            currentFilter.Engine = Field("engine");
            currentFilter.Entry = Field("entry");
            currentFilter.Extension = Field("extension");
            currentFilter.Filename = Field("filename");
            if (Field("authtime") != "")
            {
                // Unlike time, the remaining timing fields are converted whole after trimming.
                currentFilter.Authtime = LoaderSupport.ConvertMilliToTimeSpan(Field("authtime").Trim());
            }
            else
            {
                currentFilter.Authtime = TimeSpan.Zero;
            }
            if (Field("dnstime") != "")
            {
                currentFilter.Dnstime = LoaderSupport.ConvertMilliToTimeSpan(Field("dnstime").Trim());
            }
            else
            {
                currentFilter.Dnstime = TimeSpan.Zero;
            }
            if (Field("cattime") != "")
            {
                currentFilter.Cattime = LoaderSupport.ConvertMilliToTimeSpan(Field("cattime").Trim());
            }
            else
            {
                currentFilter.Cattime = TimeSpan.Zero;
            }
            if (Field("avscantime") != "")
            {
                currentFilter.Avscantime = LoaderSupport.ConvertMilliToTimeSpan(Field("avscantime").Trim());
            }
            else
            {
                currentFilter.Avscantime = TimeSpan.Zero;
            }
            if (Field("fullreqtime") != "")
            {
                currentFilter.Fullreqtime = LoaderSupport.ConvertMilliToTimeSpan(Field("fullreqtime").Trim());
            }
            else
            {
                currentFilter.Fullreqtime = TimeSpan.Zero;
            }
            currentFilter.Device = DeviceLookUP(Field("device"));
            currentFilter.Auth = Field("auth");
            currentFilter.AdDomain = Field("ad_domain");
            currentFilter.UserAgent = Field("ua");
            // The referrer defaults to WebAddress.None and is parsed only when present, unlike
            // url, which is always parsed.
            currentFilter.Referrer = WebAddress.None;
            if (Field("referer") != "")
            {
                currentFilter.Referrer = WebAddress.Parse(Field("referer"));
            }
            currentFilter.Jobid = Field("jobid");

            string sandBox = "";

            // A missing sandbox key gives "", and an empty value also maps to "" in the lookup.
            if(Contains("sandbox"))
            {
                sandBox = SandBoxLookup(Field("sandbox"));
            }
            currentFilter.Sandbox = sandBox;
            currentFilter.Country = Field("country");
            if (!long.TryParse(Field("app-id"), out id))
            {
                id = 0;
            }
            currentFilter.App_id = id;

            current = currentFilter;
            return true;
        }

        /// <summary>
        /// Adds a description to a known sandbox code, for example "2" becomes "2: file is
        /// pending". Empty input gives "", and unknown codes are returned unchanged.
        /// </summary>
        private string SandBoxLookup(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            switch (value)
            {
                case "-2":
                    return "-2: sandbox error";
                case "-1":
                    return "-1: sandboxd service blocked the download";
                case "-":
                    return "-: SAV engine did not think the file should be sandboxed";
                case "1":
                    return "1: SAV engine has determined that this file should be sandboxed";
                case "2":
                    return "2: file is pending";
                case "3":
                    return "3: sandboxd service allowed the request";
                case "4":
                    return "4: file was sent to Sophos Cloud for interrogation";
                default:
                    return value;
            }
        }

        /// <summary>
        /// Maps numeric device codes to operating-system names, for example "3" becomes "Linux".
        /// Any other value, including empty, is returned unchanged.
        /// </summary>
        private string DeviceLookUP(string device)
        {
            switch (device)
            {
                case "0":
                    return "Unknown";
                case "1":
                    return "Windows";
                case "2":
                    return "Mac OSX";
                case "3":
                    return "Linux";
                case "4":
                    return "iOS";
                case "5":
                    return "Android";
                case "6":
                    return "Kindle";
                case "7":
                    return "Blackberry";
                case "8":
                    return "FreeBSD";
                default:
                    return device;
            }
        }

        /// <summary>
        /// Maps cache codes to text, for example "1" becomes "Cached". Unknown values are returned
        /// unchanged.
        /// </summary>
        private string CacheLookUP(string cached)
        {
            switch (cached)
            {
                case "0":
                    return "Not Cached (UnCacheable)";
                case "1":
                    return "Cached";
                case "2":
                    return "Cached (Revalidated)";
                case "3":
                    return "Not Cached";
                default:
                    return cached;
            }
        }
    }
}
