/*
 * Reads BlueCoat ProxySG logs in W3C extended form, using this[...] and Has to look up fields by
 * column name. Each line is routed by its x-im-method value. Lines with a method go through
 * ConvertIM into a BlueCoatW3CIMSchema record, and all other lines fill a BlueCoatW3CFormatSchema
 * record. Both records are created in Open and reused for every line, so Current must be read
 * before the next line overwrites the record it points at. Extract tidies spacing before the base
 * split. Detect falls back to accepting any file whose first line starts with '#'.
 */
using System;
using System.IO;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Common;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("BlueCoat", "BlueCoat W3C Logs", "-")]
    [FormatSchema(typeof(BlueCoatW3CFormatSchema))]
    [FormatSchema(typeof(BlueCoatW3CIMSchema))]
    [W3Software("SGOS *")]
    public class ProxySGW3CFormat : W3Format
    {
        #region Locals

        /// <summary>
        /// One reusable record for each kind of line. Current returns one of them, depending on
        /// which kind of line converted last.
        /// </summary>
        BlueCoatW3CFormatSchema currentW3C;
        BlueCoatW3CIMSchema currentIM;
        /// <summary>
        /// Set only at the end of a successful conversion. After a failed line it still points at
        /// the record from the last line that succeeded.
        /// </summary>
        object current = null;

        #endregion

        #region Constructor

        public ProxySGW3CFormat()
            : base()
        {
            // Declares '"' as the field qualifier that the base W3Format uses when it splits
            // lines.
            FieldQualifiers = new char[] { '\"' };
        }

        #endregion

        #region Open / Close Methods

        public override bool Open()
        {
            // Cleared so that nothing from an earlier run is returned before the first line of
            // this run converts.
            current = null;
            currentW3C = new BlueCoatW3CFormatSchema();
            currentIM = new BlueCoatW3CIMSchema();
            return base.Open();
        }

        public override void Close()
        {
            // The base is closed first, then all three references are dropped, so Current returns
            // null until the next Open and a successful line.
            base.Close();
            current = null;
            currentW3C = null;
            currentIM = null;
        }

        #endregion

        #region Detect Methods

        public override bool Detect()
        {
            // The base check runs first. Only when it rejects the file is the first line read
            // again here.
            if (!base.Detect())
            {
                try
                {
                    using (StreamReader SR = new StreamReader(GetStream()))
                    {
                        // A leading '#' marks a W3C directive line, which is enough to accept the
                        // file. An empty file or any read error is logged to Issues and gives
                        // false.
                        return SR.ReadLine().StartsWith("#", StringComparison.Ordinal);
                    }
                }
                catch (Exception E)
                {
                    Issues.Add(new Issue(E));
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        #endregion

        #region Parse Methods

        /// <summary>
        /// Collapses each pair of spaces into one and trims both ends before the base split, so "a
        /// b " becomes "a b". Replace makes a single pass, so a run of three spaces only shrinks to
        /// two.
        /// </summary>
        protected override string[] Extract(string line)
        {
            // Uses were the time token may contain two spaces... bad bluecoat.. 
            if (line.Contains("  "))
                line = line.Replace("  ", " ");

            // bit dirty. unsure of the cause for Bluecoat leading and tailing spaces.
            line = line.Trim();

            return base.Extract(line);
        }

        protected override bool Convert(string line)
        {
            // A non-empty x-im-method marks an instant-messaging line, which ConvertIM handles.
            // Every other line takes the web proxy path below.
            if (this["x-im-method"] != "")
            {
                return ConvertIM(line);
            }
            else
            {

                DateTime DT;
                IPAddress IP;
                WebAddress Site;

                // Scratch values are reset before each column that uses them, so a missing column
                // never inherits a number or address from the column before it.
                long Int64Value;
                string Tmp = "";
                TimeSpan TS;
                int Int32Value;

                string csuripath, csuriport, csuriquery, csurischeme, cshost, csuri, csuristem, csuriauthority;

                // The time comes from the first source present, in this order: date with time,
                // timestamp, gmttime, localtime. A line with none of these is rejected.
                if (Has("date"))
                {
                    if (LoaderSupport.TryDateTime(this["date"] + " " + this["time"], out DT))
                    {
                        currentW3C.DateTime = DT;
                    }
                    else
                    {
                        return Issues.AddIssue("date/time", this["date"] + " " + this["time"], line);
                    }
                }
                else if (Has("timestamp"))
                {
                    if (LoaderSupport.TryParseUnixTime(this["timestamp"], out DT))
                    {
                        currentW3C.DateTime = DT;
                    }
                }
                else if (Has("gmttime"))
                {
                    // The value is stripped of quotes and brackets, then split at its last space
                    // into the date:time part and a zone token. GetTimeZone turns the zone token
                    // into TimeOffset. With no space, the whole value is treated as the date part.
                    Tmp = this["gmttime"].Trim('\"', '[', ']');
                    int index = Tmp.LastIndexOf(' ');
                    string part1 = "";
                    if (index != -1)
                    {
                        part1 = Tmp.Substring(0, index);
                        currentW3C.TimeOffset = LoaderSupport.GetTimeZone(Tmp.Substring(index + 1));
                    }
                    else
                    {
                        part1 = Tmp;
                    }


                    // gmttime uses a numeric month (dd/MM/yyyy), while localtime below uses the
                    // abbreviated month name (dd/MMM/yyyy). A mismatch rejects the line.
                    if (TryDateTime(part1, "dd/MM/yyyy:HH:mm:ss", out DT))
                    {
                        currentW3C.DateTime = DT;
                    }
                    else
                    {
                        return Issues.AddIssue("DateTime", part1, line);
                    }

                }
                else if (Has("localtime"))
                {
                    // Same bracket stripping and last-space split as gmttime.
                    Tmp = this["localtime"].Trim('\"', '[', ']');
                    int index = Tmp.LastIndexOf(' ');
                    string part1 = "";
                    if (index != -1)
                    {
                        part1 = Tmp.Substring(0, index);
                        currentW3C.TimeOffset = LoaderSupport.GetTimeZone(Tmp.Substring(index + 1));
                    }
                    else
                    {
                        part1 = Tmp;
                    }


                    if (TryDateTime(part1, "dd/MMM/yyyy:HH:mm:ss", out DT))
                    {
                        currentW3C.DateTime = DT;
                    }
                    else
                    {
                        return Issues.AddIssue("DateTime", part1, line);
                    }

                }

                else
                {
                    return Issues.AddIssue("Datetime not found", "", line);
                }

                // Plain text columns are copied across as-is, with no checks.
                currentW3C.LogFilename = this["LogFilename"];
                currentW3C.XBluecoatAppName = this["x-bluecoat-application-name"];
                currentW3C.XBlueCoatAppOp = this["x-bluecoat-application-operation"];
                currentW3C.DestSiteName = this["s-sitename"];
                currentW3C.DestSupplierName = this["s-supplier-name"];
                currentW3C.XVirusID = this["x-virus-id"];
                currentW3C.RsStreamingContent = this["x-rs-streaming-content"];
                currentW3C.XExceptionID = this["x-exception-id"];
                currentW3C.XCertObserveError = this["x-rs-certificate-observed-errors"];
                currentW3C.XConnectionNegotiatedCipherStrength = this["x-rs-connection-negotiated-cipher-strength"];
                currentW3C.XCertificateHostname = this["x-rs-certificate-hostname"];
                currentW3C.XCertificateHostnameCategory = this["x-rs-certificate-hostname-category"];
                currentW3C.IcapStatus = this["s-icap-status"];
                currentW3C.SurfControlDenied = this["x-bluecoat-surfcontrol-is-denied"];
                currentW3C.TransactionID = this["x-bluecoat-transaction-id"];
                currentW3C.SCFilterResult = this["sc-filter-result"];
                currentW3C.SCStatus = this["sc-status"];
                currentW3C.DestHierarchy = this["s-hierarchy"];
                currentW3C.CSVersion = this["cs-version"];
                currentW3C.RSContent = this["rs(Content-Type)"];
                currentW3C.SAction = this["s-action"];
                currentW3C.CSMethod = this["cs-method"];
                currentW3C.CSContent = this["cs(Content-Type)"];
                currentW3C.AudioCodec = this["audiocodec"];
                currentW3C.CDns = this["c-dns"];
                currentW3C.CPlayerVersion = this["c-playerversion"];
                currentW3C.CPlayerLanguage = this["c-playerlanguage"];
                currentW3C.CPlayerId = this["c-playerid"];
                currentW3C.CStatus = this["c-status"];
                currentW3C.CSUserAgent = this["cs(User-Agent)"];
                currentW3C.CHostExe = this["c-hostexe"];
                currentW3C.CHostExeVer = this["c-hostexever"];
                currentW3C.COS = this["c-os"];
                currentW3C.COSVersion = this["c-osversion"];
                currentW3C.CCPU = this["c-cpu"];
                currentW3C.Transport = this["transport"];
                currentW3C.VideoCodec = this["videocodec"];
                currentW3C.SDns = this["s-dns"];
                currentW3C.XCacheInfo = this["x-cache-info"];
                currentW3C.Protocol = this["protocol"];
                currentW3C.XBluecoatApplianceName = this["x-bluecoat-appliance-name"];
                currentW3C.XDataLeakDetected = this["x-data-leak-detected"];
                currentW3C.XBluecoatLocationName = this["x-bluecoat-location-name"];
                currentW3C.XBluecoatAccessTtype = this["x-bluecoat-access-type"];
                currentW3C.XRsCertificateValidateStatus = this["x-rs-certificate-validate-status"];
                currentW3C.XCsOcspError = this["x-cs-ocsp-error"];
                currentW3C.XRsOcspError = this["x-rs-ocsp-error"];
                currentW3C.XRsConnectionNegotiatedSSLVersion = this["x-rs-connection-negotiated-ssl-version"];
                currentW3C.XCsConnectionNegotiatedSSLVersion = this["x-cs-connection-negotiated-ssl-version"];
                currentW3C.XRsConnectionNegotiatedCipher = this["x-rs-connection-negotiated-cipher"];
                currentW3C.XCsConnectionNegotiatedCipher = this["x-cs-connection-negotiated-cipher"];
                // Multi-valued columns are split on commas and each entry is trimmed, giving
                // arrays.
                currentW3C.XRsCertificateHostnameCategories = LoaderSupport.ExtractStringsAndTrim(this["x-rs-certificate-hostname-categories"], ",");
                currentW3C.RsICAPErrorDetails = this["rs-icap-error-details"];
                currentW3C.CsICAPErrorDetails = this["cs-icap-error-details"];
                currentW3C.RsIcapStatus = this["rs-icap-status"];
                currentW3C.CsIcapStatus = this["cs-icap-status"];
                currentW3C.XCsCertificateSubject = this["x-cs-certificate-subject"];
                currentW3C.XCloudRs = this["x-cloud-rs"];
                currentW3C.XBluecoatPlaceholder = this["x-bluecoat-placeholder"];
                currentW3C.CsXRequestedWith = this["cs(X-Requested-With)"];
                currentW3C.XBluecoatTransactionUuid = this["x-bluecoat-transaction-uuid"];

                // The plural cs-auth-groups column is used when present; otherwise the singular
                // cs-auth-group column is split.
                if (Has("cs-auth-groups"))
                {
                    currentW3C.CSAuthGroups = LoaderSupport.ExtractStringsAndTrim(this["cs-auth-groups"], ",");
                }
                else
                {
                    currentW3C.CSAuthGroups = LoaderSupport.ExtractStringsAndTrim(this["cs-auth-group"], ",");
                }

                // User comes from the first column present, in the order x-cache-user, cs-user,
                // cs-username, cs-userdn.
                if (Has("x-cache-user"))
                {
                    currentW3C.User = this["x-cache-user"];
                }
                else if (Has("cs-user"))
                {
                    currentW3C.User = this["cs-user"];
                }
                else if (Has("cs-username"))
                {
                    currentW3C.User = this["cs-username"];
                }
                else
                {
                    currentW3C.User = this["cs-userdn"];
                }

                // Each span starts at zero, so a missing column gives TimeSpan.Zero. Columns that
                // are present go through ConvertSecondsToTimeSpan.
                TS = TimeSpan.Zero;
                if (Has("c-starttime"))
                {
                    TS = LoaderSupport.ConvertSecondsToTimeSpan(this["c-starttime"]);
                }
                currentW3C.CStartTime = TS;

                TS = TimeSpan.Zero;
                // x-duration takes priority over duration when both exist.
                if (Has("x-duration"))
                {
                    TS = LoaderSupport.ConvertSecondsToTimeSpan(this["x-duration"]);
                }
                else if (Has("duration"))
                {
                    TS = LoaderSupport.ConvertSecondsToTimeSpan(this["duration"]);
                }
                currentW3C.Duration = TS;

                TS = TimeSpan.Zero;
                if (Has("filelength"))
                {
                    TS = LoaderSupport.ConvertSecondsToTimeSpan(this["filelength"]);
                }
                currentW3C.FileLength = TS;

                TS = TimeSpan.Zero;
                if (Has("c-totalbuffertime"))
                {
                    TS = LoaderSupport.ConvertSecondsToTimeSpan(this["c-totalbuffertime"]);
                }
                currentW3C.CTotalBufferTime = TS;

                // These counters are lenient: a missing or unparsable value becomes 0 and the line
                // still converts.
                Int64Value = 0;
                if (Has("avgbandwidth"))
                {
                    if (!Int64.TryParse(this["avgbandwidth"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.AvgBandwidth2 = Int64Value;

                Int64Value = 0;
                if (Has("x-cs-connection-negotiated-cipher-size"))
                {
                    if (!Int64.TryParse(this["x-cs-connection-negotiated-cipher-size"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.XCsConnectionNegotiatedCipherSize = Int64Value;

                Int64Value = 0;
                if (Has("x-rs-connection-negotiated-cipher-size"))
                {
                    if (!Int64.TryParse(this["x-rs-connection-negotiated-cipher-size"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.XRsConnectionNegotiatedCipherSize = Int64Value;

                Int64Value = 0;
                if (Has("x-bluecoat-location-id"))
                {
                    if (!Int64.TryParse(this["x-bluecoat-location-id"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.XBluecoatLocationId = Int64Value;

                Int64Value = 0;
                if (Has("x-bluecoat-request-tenant-id"))
                {
                    if (!Int64.TryParse(this["x-bluecoat-request-tenant-id"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.XBluecoatRequestTenantId = Int64Value;

                // From here the counters are strict: a missing column gives 0, but a present value
                // that does not parse as Int64 rejects the whole line through Issues.AddIssue.
                Int64Value = 0;
                if (Has("filesize"))
                {
                    if (!Int64.TryParse(this["filesize"], out Int64Value))
                    {
                        return Issues.AddIssue("FileSize", this["filesize"], line);
                    }
                }
                currentW3C.FileSize = Int64Value;

                Int64Value = 0;
                if (Has("c-rate"))
                {
                    if (!Int64.TryParse(this["c-rate"], out Int64Value))
                    {
                        return Issues.AddIssue("CRate", this["c-rate"], line);
                    }
                }
                currentW3C.CRate = Int64Value;

                Int64Value = 0;
                if (Has("s-pkts-sent"))
                {
                    if (!Int64.TryParse(this["s-pkts-sent"], out Int64Value))
                    {
                        return Issues.AddIssue("SPktsSent", this["s-pkts-sent"], line);
                    }
                }
                currentW3C.SPktsSent = Int64Value;

                Int64Value = 0;
                if (Has("c-pkts-received"))
                {
                    if (!Int64.TryParse(this["c-pkts-received"], out Int64Value))
                    {
                        return Issues.AddIssue("CPktsRcvd", this["c-pkts-received"], line);
                    }
                }
                currentW3C.CPktsRcvd = Int64Value;

                Int64Value = 0;
                if (Has("c-pkts-lost-client"))
                {
                    if (!Int64.TryParse(this["c-pkts-lost-client"], out Int64Value))
                    {
                        return Issues.AddIssue("CPktsLostClient", this["c-pkts-lost-client"], line);
                    }
                }
                currentW3C.CPktsLostClient = Int64Value;

                Int64Value = 0;
                if (Has("c-pkts-lost-net"))
                {
                    if (!Int64.TryParse(this["c-pkts-lost-net"], out Int64Value))
                    {
                        return Issues.AddIssue("CPktsLostNet", this["c-pkts-lost-net"], line);
                    }
                }
                currentW3C.CPktsLostNet = Int64Value;

                Int64Value = 0;
                if (Has("c-pkts-lost-cont-net"))
                {
                    if (!Int64.TryParse(this["c-pkts-lost-cont-net"], out Int64Value))
                    {
                        return Issues.AddIssue("CPktsLostContNet", this["c-pkts-lost-cont-net"], line);
                    }
                }
                currentW3C.CPktsLostContNet = Int64Value;

                // The port is lenient: an unparsable value is stored as 0 rather than rejecting
                // the line.
                Int32Value = 0;
                if (Has("s-port"))
                {
                    if (!Int32.TryParse(this["s-port"], out Int32Value))
                    {
                        Int32Value = 0;
                    }
                }
                currentW3C.DestPort = Int32Value;

                Int64Value = 0;
                if (Has("c-resendreqs"))
                {
                    if (!Int64.TryParse(this["c-resendreqs"], out Int64Value))
                    {
                        return Issues.AddIssue("CResendReqs", this["c-resendreqs"], line);
                    }
                }
                currentW3C.CResendReqs = Int64Value;

                Int64Value = 0;
                if (Has("c-pkts-recovered-ECC"))
                {
                    if (!Int64.TryParse(this["c-pkts-recovered-ECC"], out Int64Value))
                    {
                        return Issues.AddIssue("CPktsRecoveredECC", this["c-pkts-recovered-ECC"], line);
                    }
                }
                currentW3C.CPktsRecoveredECC = Int64Value;

                Int64Value = 0;
                if (Has("c-pkts-recovered-resent"))
                {
                    if (!Int64.TryParse(this["c-pkts-recovered-resent"], out Int64Value))
                    {
                        return Issues.AddIssue("CPktsRecoveredResent", this["c-pkts-recovered-resent"], line);
                    }
                }
                currentW3C.CPktsRecoveredResent = Int64Value;

                Int64Value = 0;
                if (Has("RowNumber"))
                {
                    if (!Int64.TryParse(this["RowNumber"], out Int64Value))
                    {
                        return Issues.AddIssue("RowNumber", this["RowNumber"], line);
                    }
                }
                currentW3C.RowNumber = Int64Value;

                // For this and the other supplier, server and remote IP columns, "-" is swapped
                // for IPHelper.Blank's text so it parses to the blank address. Any other
                // unparsable value rejects the line.
                IP = IPHelper.Blank;
                if (Has("r-supplier-ip"))
                {
                    Tmp = this["r-supplier-ip"];
                    if (Tmp == "-")
                        Tmp = IPHelper.Blank.ToString();
                    if (!IPAddress.TryParse(Tmp, out IP))
                    {
                        return Issues.AddIssue("r-supplier-ip", this["r-supplier-ip"], line);
                    }
                }
                currentW3C.RSupplierIP = IP;

                IP = IPHelper.Blank;
                if (Has("s-ip"))
                {
                    Tmp = this["s-ip"];
                    if (Tmp == "-")
                        Tmp = IPHelper.Blank.ToString();
                    if (!IPAddress.TryParse(Tmp, out IP))
                    {
                        return Issues.AddIssue("DestIP", this["s-ip"], line);
                    }
                }
                currentW3C.DestIP = IP;

                // These client and server statistics fall back to 0 when missing or unparsable.
                Int64Value = 0;
                if (Has("c-buffercount"))
                {
                    if (!Int64.TryParse(this["c-buffercount"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.CBufferCount = Int64Value;

                Int64Value = 0;
                if (Has("c-quality"))
                {
                    if (!Int64.TryParse(this["c-quality"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.CQuality = Int64Value;

                Int64Value = 0;
                if (Has("s-totalclients"))
                {
                    if (!Int64.TryParse(this["s-totalclients"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.STotalClients = Int64Value;

                Int64Value = 0;
                if (Has("s-cpu-util"))
                {
                    if (!Int64.TryParse(this["s-cpu-util"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.SCpuUtil = Int64Value;

                Int64Value = 0;
                if (Has("s-session-id"))
                {
                    if (!Int64.TryParse(this["s-session-id"], out Int64Value))
                    {
                        Int64Value = 0;
                    }
                }
                currentW3C.SSessionId = Int64Value;

                // about:blank and (null) become "-" before parsing. A value WebAddress cannot
                // parse is still kept. A javascript: link becomes a None address with Host "-" and
                // the raw text as Resource. Anything else is retried with an "invalid:" prefix,
                // and if that also fails it takes the same Host "-" form.
                Site = WebAddress.None;
                if (Has("channelURL"))
                {
                    Tmp = this["channelURL"];
                    if (Tmp == "about:blank" || Tmp == "(null)")
                        Tmp = "-";
                    if (!WebAddress.TryParse(Tmp, out Site))
                    {
                        if (Tmp.StartsWith("javascript:", StringComparison.Ordinal))
                        {
                            Site = WebAddress.None;
                            Site.Host = "-";
                            Site.Resource = Tmp;
                        }
                        else
                        {
                            if (!WebAddress.TryParse("invalid:" + Tmp, out Site))
                            {
                                Site = WebAddress.None;
                                Site.Host = "-";
                                Site.Resource = Tmp;
                            }
                        }
                    }
                }
                currentW3C.ChannelURL = Site;

                // The referrer follows the same rules as channelURL, and a missing column leaves
                // WebAddress.None.
                Site = WebAddress.None;
                if (Has("cs(Referer)"))
                {
                    Tmp = this["cs(Referer)"];
                    if (Tmp == "about:blank" || Tmp == "(null)")
                        Tmp = "-";
                    if (!WebAddress.TryParse(Tmp, out Site))
                    {
                        if (Tmp.StartsWith("javascript:", StringComparison.Ordinal))
                        {
                            Site = WebAddress.None;
                            Site.Host = "-";
                            Site.Resource = Tmp;
                        }
                        else
                        {
                            if (!WebAddress.TryParse("invalid:" + Tmp, out Site))
                            {
                                Site = WebAddress.None;
                                Site.Host = "-";
                                Site.Resource = Tmp;
                            }
                        }
                    }
                }
                currentW3C.Referrer = Site;

                IP = IPHelper.Blank;
                // c-ip has no "-" substitution, so any value IPAddress cannot parse rejects the
                // line. A missing column gives the blank address.
                if (Has("c-ip"))
                {
                    if (!IPAddress.TryParse(this["c-ip"], out IP))
                    {
                        return Issues.AddIssue("CIP", this["c-ip"], line);
                    }
                }
                currentW3C.SourceIP = IP;

                Int64Value = 0;
                if (Has("sc-bytes"))
                {
                    if (!Int64.TryParse(this["sc-bytes"], out Int64Value))
                    {
                        return Issues.AddIssue("SCBytes", this["sc-bytes"], line);
                    }
                }
                currentW3C.SCBytes = Int64Value;

                Int64Value = 0;
                // Client-to-server bytes come from c-bytes, or from cs-bytes only when c-bytes is
                // absent. Size then adds sc-bytes: 400 and 5000 give 5400.
                if (Has("c-bytes"))
                {
                    if (!Int64.TryParse(this["c-bytes"], out Int64Value))
                    {
                        return Issues.AddIssue("CBytes", this["c-bytes"], line);
                    }
                }
                else
                {
                    if (Has("cs-bytes"))
                    {
                        if (!Int64.TryParse(this["cs-bytes"], out Int64Value))
                        {
                            return Issues.AddIssue("CS Bytes", this["cs-bytes"], line);
                        }
                    }
                }
                currentW3C.CSBytes = Int64Value;
                currentW3C.Size = currentW3C.CSBytes + currentW3C.SCBytes;

                // Categories come from the first column present among cs-category,
                // sc-filter-category, cs-categories and cs-categories-bluecoat, split on ';'. Only
                // sc-filter-category has its %20 escapes turned into spaces first. With none
                // present, the array holds one empty string rather than being empty.
                if (Has("cs-category"))
                {
                    currentW3C.SCFilterCategories = LoaderSupport.ExtractStrings(this["cs-category"], ";");
                }
                else if (Has("sc-filter-category"))
                {
                    currentW3C.SCFilterCategories = LoaderSupport.ExtractStrings(this["sc-filter-category"].Replace("%20", " "), ";");
                }
                else if (Has("cs-categories"))
                {
                    currentW3C.SCFilterCategories = LoaderSupport.ExtractStrings(this["cs-categories"], ";");
                }
                else if (Has("cs-categories-bluecoat"))
                {
                    currentW3C.SCFilterCategories = LoaderSupport.ExtractStrings(this["cs-categories-bluecoat"], ";");
                }
                else
                {
                    currentW3C.SCFilterCategories = new string[] { "" };
                }

                IP = IPHelper.Blank;
                if (Has("s-supplier-ip"))
                {
                    Tmp = this["s-supplier-ip"];
                    if (Tmp == "-")
                        Tmp = IPHelper.Blank.ToString();
                    if (!IPAddress.TryParse(Tmp, out IP))
                    {
                        return Issues.AddIssue("Destination Supplier IP", this["s-supplier-ip"], line);
                    }
                }
                currentW3C.DestSupplierIP = IP;

                // time-taken must parse as a whole number and is handed on as text to
                // ConvertMilliToTimeSpan. The helper therefore always receives a valid integer
                // string, and "0" when the column is missing.
                Int64Value = 0;
                if (Has("time-taken"))
                {
                    if (!Int64.TryParse(this["time-taken"], out Int64Value))
                    {
                        return Issues.AddIssue("Time Taken", this["time-taken"], line);
                    }
                }
                currentW3C.TimeTaken = LoaderSupport.ConvertMilliToTimeSpan(Int64Value.ToString());

                IP = IPHelper.Blank;
                if (Has("r-ip"))
                {
                    Tmp = this["r-ip"];
                    if (Tmp == "-")
                        Tmp = IPHelper.Blank.ToString();
                    if (!IPAddress.TryParse(Tmp, out IP))
                    {
                        return Issues.AddIssue("Remote IP", this["r-ip"], line);
                    }
                }
                currentW3C.RIP = IP;

                //Might be dirty but I am not sure what else to do!
                csuripath = this["cs-uri-path"];
                csuriport = this["cs-uri-port"];
                csuriquery = this["cs-uri-query"];
                csurischeme = this["cs-uri-scheme"];
                cshost = this["cs-host"];
                csuri = this["cs-uri"];
                csuristem = this["cs-uri-stem"];
                csuriauthority = "";

                // A non-empty cs-uri is parsed directly as the site, and the separate URL parts
                // are then ignored.
                if (csuri != "")
                {
                    currentW3C.Site = WebAddress.Parse(csuri);
                }
                else if (csuripath == "" && csuriport == "" && csuriquery == "" && csurischeme == "" && csuristem == "" && cshost == "")
                {
                    csuriauthority = "unknown://";
                }
                else
                {
                    if (csurischeme != "")
                    {
                        csuriauthority = csurischeme;
                        csuriauthority += "://";
                    }
                    if (csuristem != "")
                    {
                        // A stem that already begins with the scheme replaces what was built so
                        // far, so the scheme is not doubled. When the scheme is empty,
                        // StartsWith("") is true and the stem alone is used.
                        if (csuristem.StartsWith(csurischeme, StringComparison.Ordinal)) //some csuristem have the scheme
                        {
                            csuriauthority = csuristem;
                        }
                        else
                        {
                            csuriauthority += csuristem;
                        }
                        if (csuriquery != "")
                        {
                            csuriauthority += csuriquery;
                        }
                    }
                    else if (cshost != "")
                    {
                        csuriauthority += cshost;
                        if (csuriport != "")
                        {
                            csuriauthority = csuriauthority + ":" + csuriport;
                        }
                        if (csuripath != "")
                        {
                            csuriauthority += csuripath;
                        }
                        // A query of "-" or an empty query adds nothing in the host branch.
                        if (csuriquery != "" && csuriquery != "-")
                        {
                            csuriauthority += csuriquery;
                        }
                    }
                    else
                    {
                        csuriauthority = "unknown://" + csurischeme + csuristem + csuriquery;
                    }

                    currentW3C.Site = WebAddress.Parse(csuriauthority);
                }

                // A non-empty cs-uri-extension overwrites the Resource of the site just built.
                if (Has("cs-uri-extension"))
                {
                    if (this["cs-uri-extension"] != "")
                    {
                        currentW3C.Site.Resource = this["cs-uri-extension"];
                    }
                }

                // Current switches to the web record only here, after every rejecting check above
                // has passed.
                current = currentW3C;
            }

            return true;
        }

        /// <summary>
        /// Fills the IM record from the same line. Date and time must match yyyy-MM-dd HH:mm:ss
        /// exactly. c-ip, message size and file size accept "-" or an empty value as the blank
        /// address or 0. Any other bad value rejects the line.
        /// </summary>
        private bool ConvertIM(string line)
        {
            string dateTimeString;
            DateTime Tmp;
            IPAddress IP;
            int Int32Value;
            long Int64Value;

            dateTimeString = this["date"] + " " + this["time"];
            if (LoaderSupport.TryDateTime(dateTimeString, "yyyy-MM-dd HH:mm:ss", out Tmp))
            {
                currentIM.DateTime = Tmp;
            }
            else
            {
                return Issues.AddIssue("date/time", dateTimeString, line);
            }

            // "-" or an empty client address is stored as IPHelper.Blank; only a non-empty,
            // non-"-" value that fails to parse is an issue.
            if ((this["c-ip"] == "-") || (this["c-ip"] == ""))
            {
                IP = IPHelper.Blank;
            }
            else if (!IPAddress.TryParse(this["c-ip"], out IP))
            {
                return Issues.AddIssue("c-ip", this["c-ip"], line);
            }
            currentIM.ClientIP = IP;

            currentIM.User = this["cs-username"];
            currentIM.AuthGroup = this["cs-auth-group"];
            currentIM.Protocol = this["cs-protocol"];
            currentIM.Method = this["x-im-method"];
            currentIM.ClientInfo = this["x-im-client-info"];

            // The direction comes from the method, compared case-insensitively. For SEND, the
            // logged user is the sender and the buddy is the recipient. For every other method the
            // roles are swapped, so a non-SEND line stores the buddy as sender.
            if (string.Compare(this["x-im-method"], "SEND", true) == 0)
            {
                currentIM.RecipientID = this["x-im-buddy-id"];
                currentIM.Recipient = this["x-im-buddy-name"];
                currentIM.RecipientState = this["x-im-buddy-state"];
                currentIM.SenderID = this["x-im-user-id"];
                currentIM.Sender = this["x-im-user-name"];
                currentIM.SenderState = this["x-im-user-state"];
            }
            else
            {
                currentIM.SenderID = this["x-im-buddy-id"];
                currentIM.Sender = this["x-im-buddy-name"];
                currentIM.SenderState = this["x-im-buddy-state"];
                currentIM.RecipientID = this["x-im-user-id"];
                currentIM.Recipient = this["x-im-user-name"];
                currentIM.RecipientState = this["x-im-user-state"];
            }

            currentIM.ChatRoomID = this["x-im-chat-room-id"];
            currentIM.ChatRoomType = this["x-im-chat-room-type"];
            currentIM.ChatRoomMembers = this["x-im-chat-room-members"];
            currentIM.Message = this["x-im-message-text"];

            // The message size must fit Int32, while the file size below is parsed as Int64.
            if ((this["x-im-message-size"] == "-") || (this["x-im-message-size"] == ""))
            {
                Int32Value = 0;
            }
            else if (!Int32.TryParse(this["x-im-message-size"], out Int32Value))
            {
                return Issues.AddIssue("x-im-message-size", this["x-im-message-size"], line);
            }
            currentIM.MessageSize = Int32Value;

            currentIM.MessageRoute = this["x-im-message-route"];
            currentIM.MessageType = this["x-im-message-type"];
            currentIM.FilePath = this["x-im-file-path"];

            if ((this["x-im-file-size"] == "-") || (this["x-im-file-size"] == ""))
            {
                Int64Value = 0;
            }
            else if (!Int64.TryParse(this["x-im-file-size"], out Int64Value))
            {
                return Issues.AddIssue("x-im-file-size", this["x-im-file-size"], line);
            }
            currentIM.FileSize = Int64Value;

            currentIM.ServerAction = this["s-action"];

            // Current points at the IM record only after every check has passed, so a rejected IM
            // line leaves the previous record in place.
            current = currentIM;

            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Callers must check the runtime type, because the value may be either the web record or
        /// the IM record.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }

        #endregion
    }
}
