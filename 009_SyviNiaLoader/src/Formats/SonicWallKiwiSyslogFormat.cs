/*
 * Turns firewall syslog lines written as key=value pairs into one schema record, which Current
 * exposes. Detect looks for marker text in the first two lines, and Open resets the record and the
 * note-tracking flags before the base class opens the stream. Parse is called once per line. It
 * splits the line with ExtractAutoValues and then reads values through Contains and Field. A
 * quoted note that runs past the end of its line puts Parse into a multiline state: lines without
 * an id marker are added to the note until a closing quote appears. ParseSonicWallEndPoint splits
 * colon-separated address values into an IP, port, interface and host name.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Format class for auditing SonicWall Firewalls via the Kiwi Syslog application or similar
    /// </summary>
    [Serializable, FormatInfo("SonicWall", "SonicWall (Syslog)", "-"), FormatSchema(typeof(SonicWALLSonicOSWebSchema))]
    public class SonicWallKiwiSyslogFormat : KeyValueFormat
    {
        /// <summary>
        /// The one record that every Parse call fills in. Parse overwrites its fields in place and
        /// never allocates a new instance, so only Open creates a fresh one.
        /// </summary>
        SonicWALLSonicOSWebSchema current;
        /// <summary>
        /// True while a quoted note value is still open at the end of a parsed line. Lines without
        /// an id marker are then treated as more note text, not as noise.
        /// </summary>
        bool multiline = false;
        /// <summary>
        /// Set from each continuation line when it contains the closing quote of the note. It is
        /// only read inside Parse, straight after being set.
        /// </summary>
        bool notesComplete = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public SonicWallKiwiSyslogFormat() : base() { }

        /// <summary>
        /// Current value being parsed
        /// </summary>
        public override object Current
        {
            // Returns the same instance every time, so a caller that keeps it sees its values
            // replaced by the next successful Parse.
            get { return current; }
        }

        /// <summary>
        /// Opens the file and returns the status
        /// </summary>
        /// <returns>True if successful</returns>
        public override bool Open()
        {
            // A fresh record and cleared flags mean a reopened file cannot continue a note left
            // open by an earlier pass.
            current = new SonicWALLSonicOSWebSchema();
            multiline = false;
            notesComplete = false;
            return base.Open();
        }

        /// <summary>
        /// Closes the file
        /// </summary>
        public override void Close()
        {
            base.Close();
            // After Close, Current returns null until Open runs again.
            current = null;
        }

        /// <summary>
        /// Detects if the current specified log file is in this format
        /// </summary>
        /// <returns>True if detected</returns>
        public override bool Detect()
        {
            try
            {
                // The using block disposes the reader, and with it the stream returned by
                // GetStream, whether or not the format is detected.
                using (StreamReader sr = new StreamReader(GetStream()))
                {
                    bool detected = false;
                    string line;

                    // Only the first two lines are checked, and the matching is case-sensitive, so
                    // marker text in other casing is not found. If the first line matches, the
                    // second line is never read.
                    for (int i = 0; i < 2; i++)
                    {
                        // If the file ends before the second read, line is null and the Contains
                        // call throws. The catch below turns that into a recorded issue and a
                        // false result.
                        line = sr.ReadLine();
                        if (line.Contains("sonicwall") || line.Contains("id=firewall") || line.Contains("id=clc_sonicwall") || line.Contains("Kiwi") || line.Contains("id=sslvpn"))
                        {
                            detected = true;
                            break;
                        }
                    }

                    return detected;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from opening the stream, is recorded in Issues and
                // reported as "not this format".
                Issues.Add(new Issue(ex));
                return false;
            }
        }

        /// <summary>
        /// Tries to parse a line into a known format
        /// </summary>
        /// <param name="line">Log line in the raw format</param>
        /// <returns>True if parsed correctly</returns>
        protected override bool Parse(string line)
        {
            // When the previous call flagged MultiHits, this call parses previousLogLine in place
            // of its argument. It clears the flag first so the substitution happens only once.
            if (MultiHits)
            {
                MultiHits = false;
                line = previousLogLine;
            }

            // Declared up front because the continuation branch and the main path both use site.
            // The main path also reuses url as scratch text for the geo timestamp.
            WebAddress site = WebAddress.None;
            string url = "";

            //ignore the first lines
            if (!line.Contains("id=firewall") && !line.Contains("id=clc_sonicwall") && !line.Contains("id=sslvpn"))
            {
                // A line with none of the three id markers never starts a record. It is only
                // useful as note text while a note is open; otherwise it is skipped by returning
                // false.
                if (multiline)
                {
                    //continue with the note
                    int endIndex = line.IndexOf('"');
                    // The first double quote closes the note. For example, with the line `end of
                    // text" rule=5 fw_action=drop`, " end of text" is added to Note and `rule=5
                    // fw_action=drop` becomes url.
                    notesComplete = endIndex > -1;
                    if (notesComplete)
                    {
                        current.Note += " " + line.Substring(0, endIndex);
                        url = line.Substring(endIndex + 1).Trim();

                        // The pairs after the closing quote are extracted so that referer, rule
                        // and fw_action can be read from them. All other fields of current keep
                        // the values set from the opening line.
                        ExtractAutoValues(url, " ", "=");

                        //parse referrer site
                        site = WebAddress.None;
                        if (Contains("referer") && !WebAddress.TryParse(Field("referer"), out site))
                            site = WebAddress.None;
                        current.Referrer = site;

                        //parse additional info
                        current.Rule = Field("rule");

                        current.Action = Field("fw_action");


                        multiline = false;
                        // Returning true here reports the record assembled over several lines as
                        // complete.
                        return true;
                    }
                    // No closing quote yet, so the whole line is added to the note with a leading
                    // space and false is returned.
                    current.Note += " " + line;
                }

                // False tells the caller that this line produced no record.
                return false;
            }

            // A new id line arrived while a note was still open. The pending record is returned as
            // it stands, and MultiHits makes the next call parse previousLogLine.
            if (multiline)
            {
                MultiHits = true;
                multiline = false;
                return true;
            }

            // Everything before the first marker is cut off, such as a syslog header. The markers
            // are tried in a fixed order, so id=firewall wins if a line holds more than one.
            string trimLine;
            //trim the start of the line
            if (line.Contains("id=firewall"))
                trimLine = line.Substring(line.IndexOf("id=firewall", StringComparison.Ordinal));
            else if (line.Contains("id=clc_sonicwall"))
                trimLine = line.Substring(line.IndexOf("id=clc_sonicwall", StringComparison.Ordinal));
            else //sslvpn
                trimLine = line.Substring(line.IndexOf("id=sslvpn", StringComparison.Ordinal));

            // Correct the "dur" as SonicOS does not stick to the specification of duration and time having the identical field name
            if (trimLine.Contains(" dur=") && !trimLine.Contains(" cdur="))
            {
                trimLine = trimLine.Replace(" dur=", " cdur=");
            }

            // correct the use of an empty quoted string
            trimLine = trimLine.Replace("=\"\" ", "=\"-\" ");

            // correct the field names with a double-quote value (e.g.geoLookupTimestamp="")
            trimLine = trimLine.Replace("\"\"", "\"");

            // Trimming removes padding, so the last pair is not given trailing whitespace before
            // the line is split on spaces and "=".
            trimLine = trimLine.Trim();
            ExtractAutoValues(trimLine, " ", "=");
            // Cleared on every id line; the note check below may set it again.
            multiline = false;

            // The +6 skips the six characters of " note=". If no '=' follows, note is the last
            // pair on the line, and only then can its value continue on later lines. If " note="
            // is missing, IndexOf gives -1 and the search starts at index 5.
            if (Contains("note") && trimLine.IndexOf('=',trimLine.IndexOf(" note=") + 6)==-1)
            {
                // For example, `note="blocked by policy"` ends with a quote and stays single-line,
                // while `note="blocked by` sets multiline.
                multiline = trimLine.EndsWith("\"", StringComparison.Ordinal) == false;
            }

            // A line without a time field is rejected. The result of Issues.AddIssue becomes
            // Parse's return value.
            if (!Contains("time"))
                return Issues.AddIssue("time", "", line);

            string code;
            string hostName;
            IPEndPoint endPoint;
            //convert source
            if (Field("src").Contains(":"))
            {
                if (!ParseSonicWallEndPoint(Field("src"), out endPoint, out code, out hostName))
                    return Issues.AddIssue("src", Field("src"), line);
                current.SourceIPPort = endPoint;
                current.SourceInterface = code;
                current.SourceName = hostName;
            }
            else
            {
                hostName = "";
                // A bare value is used as an IP with port 0. If it is not an IP, it is kept as a
                // host name and the address becomes IPAddress.Any.
                if (!IPAddress.TryParse(Field("src"), out IPAddress ip))
                {
                    hostName = Field("src");
                    ip = IPAddress.Any;
                }
                current.SourceIPPort = new IPEndPoint(ip, 0);
                current.SourceInterface = "";
                current.SourceName = hostName;
            }
            if (Contains("srcV6"))
            {
                int port = current.SourceIPPort.Port;
                // srcV6 replaces the address but keeps the port already found. IPAddress.Parse
                // throws on malformed text, and that exception leaves Parse.
                current.SourceIPPort = new IPEndPoint(IPAddress.Parse(Field("srcV6")), port);
            }

            //convert destination
            if (Field("dst").Contains(":"))
            {
                if (!ParseSonicWallEndPoint(Field("dst"), out endPoint, out code, out hostName))
                    return Issues.AddIssue("dst", Field("dst"), line);
                current.DestinationIPPort = endPoint;
                current.DestinationInterface = code;
                current.DestinationName = hostName;
            }
            else
            {
                hostName = "";
                // Trailing commas and quotes are trimmed only for the IP test. A value stored as a
                // host name keeps them.
                if (!IPAddress.TryParse(Field("dst").TrimEnd(new char[] { ',', '\"' }), out IPAddress ip))
                {
                    hostName = Field("dst");
                    ip = IPAddress.Any;
                }
                current.DestinationIPPort = new IPEndPoint(ip, 0);
                current.DestinationInterface = "";
                current.DestinationName = hostName;
            }
            if (Contains("dstV6"))
            {
                int port = current.DestinationIPPort.Port;
                // Works like srcV6: dstV6 replaces the destination address and keeps its port.
                current.DestinationIPPort = new IPEndPoint(IPAddress.Parse(Field("dstV6")), port);
            }

            //convert date time
            DateTime dateTime = DateTime.MinValue;
            // The base TryDateTime is tried first. If it fails, only the first two space-separated
            // tokens are passed to LoaderSupport.TryDateTime, which drops any trailing zone or
            // extra text.
            if (!TryDateTime(Field("time"), out dateTime))
            {
                string[] time = Field("time").Split(' ');
                if (!LoaderSupport.TryDateTime(time[0] + " " + time[1], out dateTime))
                    return Issues.AddIssue("time", Field("time"), line);
            }
            current.DateTime = dateTime;

            //convert VPN date time
            dateTime = DateTime.MinValue;
            // vp_time is optional. An unparsable value becomes MinValue and does not reject the
            // line.
            if (Contains("vp_time") && !TryDateTime(Field("vp_time"), out dateTime))
            {
                string[] time = Field("vp_time").Split(' ');
                if (!LoaderSupport.TryDateTime(time[0] + " " + time[1], out dateTime))
                {
                    dateTime = DateTime.MinValue;
                }
            }
            current.VPDateTime = dateTime;

            //convert GEO look up time
            dateTime = DateTime.MinValue;
            // A compact digit string like YYYYMMDDhhmmss becomes YYYY-MM-DD hh:mm:ss. Each insert
            // index already allows for the characters inserted before it: 4 after the year, 7
            // after the month, 10 for the space, then 13 and 16 for the colons.
            if (Contains("geoLookupTimestamp") && Field("geoLookupTimestamp").Length >= 14)
            {
                url = Field("geoLookupTimestamp");
                url = url.Insert(4, "-");
                url = url.Insert(7, "-");
                url = url.Insert(10, " ");
                url = url.Insert(13, ":");
                url = url.Insert(16, ":");
                if (!TryDateTime(url, out dateTime))
                {
                    dateTime = DateTime.MinValue;
                }
            }
            current.GeoLookupDateTime = dateTime;

            current.SerialNumber = Field("sn");
            current.Operation = Field("op");
            current.Message = Field("msg");
            current.Protocol = Field("proto");

            // The priority may be followed by ']', which is trimmed. A value that is missing or
            // not a number gives 0.
            if (!int.TryParse(Field("pri").TrimEnd(']'), out int value))
                value = 0;
            current.Priority = value;

            //parse firewall
            hostName = "";
            // The firewall field may hold an IP or a name. A name is stored in FirewallHostName
            // and the address becomes IPAddress.Any.
            if (!IPAddress.TryParse(Field("fw"), out IPAddress fwIPValue))
            {
                fwIPValue = IPAddress.Any;
                hostName = Field("fw");
            }
            current.Firewall = fwIPValue;
            current.FirewallHostName = hostName;

            current.User = Field("usr");
            if (Contains("user") && !Contains("usr"))
                current.User = Field("user"); //SonicOS 5.8 logs this differently

            current.Category = Field("Category");
            if (Contains("c") && !Contains("Category"))
                current.Category = Field("c"); // SonicwALL - this is how the category is logged in the syslog sample

            if (!int.TryParse(Field("m"), out value))
                value = 0;
            current.MessageID = value;

            // The count may end with a comma or quote, which is trimmed before parsing. Otherwise
            // it parses to 0.
            if (!int.TryParse(Field("n").TrimEnd(new char[] { ',', '\"' }), out value))
                value = 0;
            current.MessageCount = value;

            if (!long.TryParse(Field("sent"), out long longValue))
                longValue = 0;
            current.Sent = longValue;

            if (!long.TryParse(Field("rcvd"), out longValue))
                longValue = 0;
            current.Received = longValue;

            if (!int.TryParse(Field("result"), out value))
                value = 0;
            current.Result = value;

            string scheme = "";
            // The scheme for the site is taken from proto. "http" is used only when Field returns
            // null.
            string host = Field("proto") ?? "http";
            string blpath = Field("dstname");

            // If we have the web log format with the "arg" field, we need to find that
            if (Contains("arg"))
            {
                url = Field("arg");

                // Without dstname, the host is taken from arg. For example, arg "host/a/b" gives
                // blpath "host" and url "/a/b". If arg has no slash, the whole of it becomes
                // blpath and the scheme is marked "invalid".
                if ((blpath == null || blpath == ""))
                {
                    // parse the first part
                    string[] arg = url.Split(new char[] { '/' }, 2);
                    if (arg.Length == 2)
                    {
                        blpath = arg[0];
                        url = "/" + arg[1];
                    }
                    else
                    {
                        blpath = url;
                        url = "";
                        host = "invalid";
                    }
                }
            }

            // For a proto like "tcp/https" the part after the slash, "https", is used. If that
            // part starts with a digit, as in "http/1.0", the part before the slash, "http", is
            // used.
            if (host.Contains("/"))
            {
                // attempt to get a valid network scheme
                scheme = host; // http/1.0
                host = host.Split('/')[1];
                if (char.IsDigit(host[0]))
                    host = scheme.Split('/')[0];
            }
            host = host.Trim();

            // Used when no name-based host is available. It is the destination host name if one
            // was kept, otherwise the destination IP as text.
            string site2 = current.DestinationName != "" ? current.DestinationName : current.DestinationIPPort.Address.ToString();

            string hostAndUrl = "";
            // A leading slash is stripped so the "{0}/{1}" formats below do not produce a double
            // slash.
            url = url.TrimStart(new char[] { '/' });
            if (Contains("arg") && Contains("dstname")) // Web log
                hostAndUrl = string.Format("{0}/{1}", blpath, url);
            else if (Contains("arg")) // WebEx log
                hostAndUrl = string.Format("{0}/{1}", site2, url);
            else if (Contains("dstname")) // NoWeb log
                hostAndUrl = blpath;
            else
                hostAndUrl = site2;

            // A missing or "-" scheme becomes "invalid". The site can still be built from the host
            // and path even when the protocol is unknown.
            if (string.IsNullOrEmpty(host) || host == "-")
                host = "invalid";
            if (!WebAddress.TryParse(host + "://" + hostAndUrl, out site))
                site = WebAddress.Parse("invalid" + hostAndUrl);

            current.Site = site;

            if (!int.TryParse(Field("code"), out value))
                value = 0;
            current.CatCode = value;

            if (!int.TryParse(Field("app"), out value))
                value = 0;
            current.App = value;

            current.AppName = Field("appName");
            current.Sess = Field("sess");
            current.Dstmac = Field("dstMac");
            current.SrcMac = Field("srcMac");
            // Note is set again from this line. Continuation lines add to it later through the
            // branch near the top.
            current.Note = Field("note");
            current.Type = Field("type");
            current.Rule = Field("rule");
            current.Spycat = Field("spycat");
            current.Ipscat = Field("ipscat");
            current.Iface = Field("if");
            // mac fills SrcMac only when srcMac is absent.
            if (!Contains("srcMac") && Contains("mac"))
                current.SrcMac = Field("mac"); // 5.8 uses mac instead of srcMac

            if (!long.TryParse(Field("spkt"), out longValue))
                longValue = 0;
            current.Spkt = longValue;

            if (!long.TryParse(Field("rpkt"), out longValue))
                longValue = 0;
            current.Rpkt = longValue;

            current.Cdur = TimeSpan.Zero;
            // Stays zero when the line has no cdur, including when no dur was renamed above.
            if (Contains("cdur"))
                current.Cdur = LoaderSupport.ConvertMilliToTimeSpan(Field("cdur"));

            if (!int.TryParse(Field("icmpCode"), out value))
                value = 0;
            current.IcmpCode = value;

            if (!long.TryParse(Field("sid"), out longValue))
                longValue = 0;
            current.Sid = longValue;

            if (!int.TryParse(Field("spypri"), out value))
                value = 0;
            current.Spypri = value;

            if (!int.TryParse(Field("ipspri"), out value))
                value = 0;
            current.Ipspri = value;

            // bytesRx and bytesTx stand in for rcvd and sent only when those keys are missing.
            // Size below therefore totals whichever pair was present.
            if (!Contains("rcvd"))
            {
                if (!long.TryParse(Field("bytesRx"), out longValue))
                    longValue = 0;
                current.Received = longValue;
            }

            if (!Contains("sent"))
            {
                if (!long.TryParse(Field("bytesTx"), out longValue))
                    longValue = 0;
                current.Sent = longValue;
            }

            current.Size = current.Sent + current.Received;

            if (!long.TryParse(Field("ucastRx"), out longValue))
                longValue = 0;
            current.UcastRx = longValue;

            if (!long.TryParse(Field("ucastTx"), out longValue))
                longValue = 0;
            current.UcastTx = longValue;

            if (!long.TryParse(Field("bcastRx"), out longValue))
                longValue = 0;
            current.BcastRx = longValue;

            if (!long.TryParse(Field("bcastTx"), out longValue))
                longValue = 0;
            current.BcastTx = longValue;

            current.Vpnpolicy = Field("vpnpolicy");
            current.DstZone = Field("dstZone");
            current.Appcat = Field("appcat");
            current.SrcZone = Field("srcZone");
            if (!long.TryParse(Field("gcat"), out longValue))
                longValue = 0;
            current.Gcat = longValue;

            if (!long.TryParse(Field("appid"), out longValue))
                longValue = 0;
            current.Appid = longValue;

            if (!long.TryParse(Field("filetxstatus"), out longValue))
                longValue = 0;
            current.Filetxstatus = longValue;

            // The NAT endpoints start as a blank address with port 0, so a missing or unparsable
            // value never leaves the previous line's endpoint in place.
            current.NatSrcIPPort = new IPEndPoint(IPHelper.Blank, 0);
            if (LoaderSupport.TryParseIPEndPoint(Field("natSrc"), out IPEndPoint ip1))
                current.NatSrcIPPort = ip1;

            current.NatDstIPPORT = new IPEndPoint(IPHelper.Blank, 0);
            if (LoaderSupport.TryParseIPEndPoint(Field("natDst"), out IPEndPoint ip2))
                current.NatDstIPPORT = ip2;

            current.DstVpnpolicy = Field("vpnpolicyDst");
            current.Station = Field("station");
            current.Recipient = Field("rcptTo");
            current.Sender = Field("mailFrom");
            current.Radio = Field("radio");
            current.PT = Field("pt");
            current.Dyn = Field("dyn");
            current.ContentObject = Field("contentObject");
            current.Change = Field("change");
            current.Ai = Field("ai");
            current.Af_action = Field("af_action");
            current.Af_object = Field("af_object");
            current.Af_service = Field("af_service");
            current.Af_policy = Field("af_policy");
            current.Af_type = Field("af_type");
            current.Agent = Field("agent");
            current.Country = Field("geoCountryName");
            current.Region = Field("geoRegionName");
            current.City = Field("geoCityName");
            // Reset to None first, because npcs is optional and the record is reused.
            current.Npcs = WebAddress.None;
            if (Contains("npcs"))
                current.Npcs = WebAddress.Parse(Field("npcs"));

            // The value is reset before the Contains check because TryParse is skipped when the
            // key is missing. Without the reset, the number from an earlier parse would be stored.
            // The same pattern follows for the later long fields.
            value = 0;
            if (Contains("usestandbysa") && !int.TryParse(Field("usestandbysa"), out value))
                value = 0;
            current.Usestandbysa = value;

            current.Unsynched = TimeSpan.Zero;
            // Stays zero when the line has no unsynched value.
            if (Contains("unsynched"))
                current.Unsynched = LoaderSupport.ConvertSecondsToTimeSpan(Field("unsynched"));

            if (Contains("natSrcV6"))
            {
                // natSrcV6 replaces the source address itself, not the NAT endpoint. It runs after
                // srcV6, so it wins when both are present, and it keeps the port.
                int port = current.SourceIPPort.Port;
                current.SourceIPPort = new IPEndPoint(IPAddress.Parse(Field("natSrcV6")), port);
            }
            if (Contains("natDstV6"))
            {
                int port = current.DestinationIPPort.Port;
                current.DestinationIPPort = new IPEndPoint(IPAddress.Parse(Field("natDstV6")), port);
            }

            longValue = 0;
            if (Contains("geoCountryID") && !long.TryParse(Field("geoCountryID"), out longValue))
                longValue = 0;
            current.CountryID = longValue;

            longValue = 0;
            if (Contains("lic") && !long.TryParse(Field("lic"), out longValue))
                longValue = 0;
            current.Lic = longValue;

            current.I = TimeSpan.Zero;
            // The "i" value is converted as seconds, like unsynched. It stays zero when absent.
            if (Contains("i"))
                current.I = LoaderSupport.ConvertSecondsToTimeSpan(Field("i"));

            longValue = 0;
            if (Contains("goodRxBytes") && !long.TryParse(Field("goodRxBytes"), out longValue))
                longValue = 0;
            current.GoodRxBytes = longValue;

            longValue = 0;
            if (Contains("goodTxBytes") && !long.TryParse(Field("goodTxBytes"), out longValue))
                longValue = 0;
            current.GoodTxBytes = longValue;

            // The fallback is IPHelper.Blank, not IPAddress.Any as used for the source,
            // destination and firewall.
            IPAddress fwlanIP = IPHelper.Blank;
            if (Contains("fwlan") && !IPAddress.TryParse(Field("fwlan"), out fwlanIP))
                fwlanIP = IPHelper.Blank;
            current.Fwlan = fwlanIP;

            value = 0;
            if (Contains("f") && !int.TryParse(Field("f"), out value))
                value = 0;
            current.Flowtype = value;

            longValue = 0;
            if (Contains("conn") && !long.TryParse(Field("conn"), out longValue))
                longValue = 0;
            current.Conn = longValue;

            longValue = 0;
            if (Contains("catid") && !long.TryParse(Field("catid"), out longValue))
                longValue = 0;
            current.CatID = longValue;

            longValue = 0;
            if (Contains("bid") && !long.TryParse(Field("bid"), out longValue))
                longValue = 0;
            current.Bid = longValue;

            longValue = 0;
            if (Contains("af_polid") && !long.TryParse(Field("af_polid"), out longValue))
                longValue = 0;
            current.Af_polid = longValue;

            // Set here from the id line. If a note continues, the closing continuation line sets
            // it again from the pairs after the quote.
            current.Action = Field("fw_action");

            //parse referrer site
            site = WebAddress.None;
            if (Contains("referer") && !WebAddress.TryParse(Field("referer"), out site))
                site = WebAddress.None;
            current.Referrer = site;

            // While a note is still open, the record is held back. The continuation branch returns
            // true once the closing quote is found.
            if (multiline)
                return false;

            return true;
        }

        /// <summary>
        /// Splits a value on ':' into address, port, interface and host name, in that order. It
        /// returns false only when the first part looks like a dotted IPv4 address but the address
        /// or port cannot be used.
        /// </summary>
        private bool ParseSonicWallEndPoint(string p, out IPEndPoint endPoint, out string intf, out string host)
        {
            string[] s = p.Split(':');

            // don't split xx:xx:xx:xx:xx:xx
            if (!s[0].Contains(".") || !char.IsDigit(s[0][0]) || (s[0].Length > 15))
            {
                // Reached when the first part has no dot, does not start with a digit, or is
                // longer than 15 characters, the longest dotted IPv4 text. The first part is then
                // returned as a host name with a blank endpoint.
                endPoint = new IPEndPoint(IPHelper.Blank, 0);
                host = s[0];
                intf = "";
                return true;
            }
            else
              if (s.Length >= 2)
            {
                // Checked before s[1][0] is read below, so an empty second part cannot be indexed.
                if (s[1] == "") 
                    // 7.0.1-5050 resolver returns [x.x.x.x:|] for failed DNS resolves where the |x is intentional
                    // therefore the solution is to always treat the second part as a number, in which case set it to 0
                    s[1] = "0";

                if (s[0].Contains(" "))
                {
                    // ignore name clusters specified in the source/destination but not the name
                    // as it is not reported in the syslog anywhere as source, destination or host
                    if (IPAddress.TryParse(s[0].Substring(0, s[0].IndexOf(' ')), out IPAddress ip))
                    {
                        endPoint = new IPEndPoint(ip, 0);
                        intf = "";
                        host = "";
                        return true;
                    }
                }
                else if (!char.IsDigit(s[1][0]))
                {
                    // 7.0.0-3061 - unresolved hostname
                    if (IPAddress.TryParse(s[0], out IPAddress ip))
                    {
                        // The second part starts with a non-digit, so it is not a port. The IP is
                        // kept with port 0.
                        endPoint = new IPEndPoint(ip, 0);
                        intf = "";
                        host = "";
                        return true;
                    }
                }
                else if (IPAddress.TryParse(s[0], out IPAddress ip) && int.TryParse(s[1], out int port))
                {
                    // The full form is ip:port:interface:host. A missing interface or host becomes
                    // an empty string.
                    endPoint = new IPEndPoint(ip, port);
                    intf = s.Length >= 3 ? s[2] : "";
                    host = s.Length >= 4 ? s[3] : "";
                    return true;
                }
            }

            // The failure result still sets every out value, so callers can read them without
            // further checks.
            endPoint = new IPEndPoint(IPHelper.Blank, 0);
            host = "";
            intf = "";
            return false;
        }
    }
}
