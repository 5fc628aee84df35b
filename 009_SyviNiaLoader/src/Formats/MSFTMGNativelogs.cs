/*
 * Parses native log lines, split on ", ", into either a web-proxy record or a firewall record, and
 * picks the layout line by line. Open creates one instance of each schema. Every line refills the
 * matching instance in place, so Current points to a reused object that the next successful parse
 * overwrites. Parse decides the layout from whether fields 1 and 2 form a date, then hands off to
 * ParseWeb or ParseFire, and both report bad fields through Issues and return its result. The
 * FlipSizeDirection setting is stored by Write, restored by Read, and changes byte counts only in
 * web records.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

using System.Xml;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The two FormatSchema attributes list the two record types that Current can return, one for
    /// each parse path.
    /// </summary>
    [Serializable]
    [FormatInfo("Microsoft FTMG", "Native Logs", "-")]
    [FormatSchema(typeof(MicrosoftFTMG2009WebSchema))]
    [FormatSchema(typeof(MicrosoftFTMG2009FirewallSchema))]
    public class MSFTMGNativelogs : TextFormat
    {
        /// <summary>
        /// Reused for every web line. It is created in Open and set to null in Close, and ParseWeb
        /// relies on it being non-null.
        /// </summary>
        private MicrosoftFTMG2009WebSchema currentWeb;
        private MicrosoftFTMG2009FirewallSchema currentFire;
        /// <summary>
        /// Holds whichever reused instance the last completed parse filled, and is null from Open
        /// until a line parses.
        /// </summary>
        private Object current;

        /// <summary>
        /// Defaults to true, so web byte counts are swapped unless the setting is turned off or
        /// read back as false.
        /// </summary>
        private bool flipSizeDirection = true;

        public override object Current
        {
            // Returns the shared instance itself, so a caller that keeps it sees its values change
            // on the next parsed line.
            get { return current; }
        }

        public override bool Open()
        {
            current = null;
            // Both schema instances are created here because a file may mix web and firewall
            // lines.
            currentWeb = new MicrosoftFTMG2009WebSchema();
            currentFire = new MicrosoftFTMG2009FirewallSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
            currentFire = null;
            currentWeb = null;
        }

        /// <summary>
        /// Only the first line is examined: a line starting with "#" is rejected, and otherwise the
        /// field count decides. An empty stream gives a null line whose StartsWith throws; the
        /// catch records that as an issue and returns false, the same as for any stream error.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                using (var reader = new System.IO.StreamReader(LoaderSupport.GetStream(ConnectionString, SftpOption)))
                {
                    string firstLine;
                    firstLine = firstLine = reader.ReadLine();

                    if (firstLine.StartsWith("#", StringComparison.Ordinal))
                        return false;

                    // Uses the same split as Parse, so the count tested here matches what Parse
                    // would see.
                    string[] firstFields = LoaderSupport.ExtractStrings(firstLine, ", ");

                    //59 = Web = 2012 or 44 = Firewall = 2010 & 2012
                    return firstFields.Length == 59 || firstFields.Length == 44;
                }

            }
            catch (Exception ex)
            {
                Issues.Add(new Issue(ex));
                return false;
            }

        }


        /// <summary>
        /// setting 
        /// Flip the BytesSent and BytesRecvdsent fields
        /// This compensates for bug in MSTMG logging.
        /// </summary>
        [FormatProperty("Reverse Bytes Sent and Received to compensate for a bug in TMG's logging.", Height = 42)]
        public bool FlipSizeDirection
        {
            get { return flipSizeDirection; }
            set { flipSizeDirection = value; }
        }

        /// <summary>
        /// Called while settings are loaded. After the base handles its own elements, this picks up
        /// the flip setting when the reader sits on the element name that Write emits.
        /// </summary>
        public override void Read(XmlReader reader)
        {
            base.Read(reader);

            if (reader.Name == "FlipSizeDirectionNative")
                flipSizeDirection = Library.XmlSupport.ReadBoolean(reader, true);


        }

        public override void Write(XmlWriter writer)
        {
            base.Write(writer);

            // Written after the base settings, as the bool's string form, under the name Read
            // looks for.
            writer.WriteElementString("FlipSizeDirectionNative", flipSizeDirection.ToString());


        }

        /// <summary>
        /// The date test on fields 1 and 2 separates the layouts: a line whose second and third
        /// fields form a valid date goes to ParseFire with the parsed value, and any other line is
        /// treated as web. The later length checks cover the highest index each parser reads, 54
        /// for web and 26 for firewall.
        /// </summary>
        protected override bool Parse(string line)
        {
            string[] fields = LoaderSupport.ExtractStrings(line, ", ");

            // Fewer than three fields cannot hold the date pair probed below, so the line is
            // reported before any indexing.
            if (fields.Length < 3)
            {
                return Issues.AddFieldCountIssue(29, fields.Length, line);
            }

            DateTime fwDateTime;

            if (TryDateTime(fields[1] + " " + fields[2], out fwDateTime))
            {
                if (fields.Length < 27)
                    return Issues.AddFieldCountIssue(27, fields.Length, line);
                return ParseFire(fwDateTime, fields, line);
            }
            else
            {
                // Lines with fewer than 55 fields are reported instead of being parsed as web
                // records.
                if (fields.Length < 55)
                    return Issues.AddFieldCountIssue(55, fields.Length, line);
                else
                    return ParseWeb(fields, line);
            }
        }

        /// <summary>
        /// Fills currentWeb in column order. Text columns are copied as they are, and numeric
        /// columns treat "-" as zero or a blank value. A bad numeric value either falls back to 0
        /// silently (auth type, object source, UAG version, id and error code, service info) or
        /// makes the method return the issue result without reaching the assignment of current.
        /// </summary>
        private bool ParseWeb(string[] fields, string line)
        {
            //c-ip
            IPAddress ipAddress = IPAddress.Any;
            // "-" keeps IPAddress.Any; any other text must be a valid address or the line is
            // reported.
            if (fields[0] != "-" && !IPAddress.TryParse(fields[0], out ipAddress))
                return Issues.AddIssue("ClientIP", fields[0], line);
            currentWeb.ClientIP = ipAddress;


            //cs-username
            currentWeb.User = fields[1];

            //cs(User-Agent)
            currentWeb.UserAgent = fields[2];

            //cs-authtype
            int iValue = 0;
            if (fields[3] != "-" && !int.TryParse(fields[3], out iValue))
                iValue = 0;
            // An unparsable auth type is stored as 0 rather than reported.
            currentWeb.ClientAuthenticate = iValue;

            //datetime (c-date + c-time)
            DateTime dateTime;
            // Date and time are joined and read with the explicit month-first format, e.g.
            // "3/7/2012 14:05:09" is 7 March 2012 at 14:05:09.
            if (!TryDateTime(fields[4] + " " + fields[5], "M/d/yyyy H:mm:ss", out dateTime))
                return Issues.AddIssue("DateTime", fields[4] + " " + fields[5], line);
            currentWeb.DateTime = dateTime;

            //s-svcname
            currentWeb.Service = fields[6];

            //s-computername
            currentWeb.ServerName = fields[7];

            //cs(Referer)
            currentWeb.Referrer = WebAddress.Parse(fields[8]);

            //cs-host
            currentWeb.DestHost = fields[9];


            //s-ip
            if (fields[10] == "-")
                fields[10] = "0.0.0.0";

            //s-port
            if (fields[11] == "-")
                fields[11] = "0";
            IPEndPoint ipEndPoint;

            if (!LoaderSupport.TryParseIPEndPoint(fields[10] + ":" + fields[11], out ipEndPoint))
                return Issues.AddIssue("Destination", fields[10] + ":" + fields[11], line);

            //'s-ip' + ':' + 's-port')
            currentWeb.DestHostIP = ipEndPoint.Address;
            currentWeb.DestHostPort = ipEndPoint.Port;



            //time-taken
            long lValue = 0;
            if (fields[12] != "-" && !long.TryParse(fields[12], out lValue))
                return Issues.AddIssue("ProcessingTime", fields[12], line);
            // A value of long.MaxValue is stored as 0, here and for the other counters.
            if (lValue == long.MaxValue)
                lValue = 0;
            // time-taken is in milliseconds. A TimeSpan tick is 100 ns, so 250 becomes 2,500,000
            // ticks, which is 250 ms.
            currentWeb.ProcessingTime = new TimeSpan(lValue * 10000);

            //cs-bytes
            lValue = 0;
            if (fields[13] != "-" && !long.TryParse(fields[13], out lValue))
                return Issues.AddIssue("BytesReceived", fields[13], line);
            if (lValue == long.MaxValue)
                lValue = 0;
            currentWeb.Bytesrecvd = lValue;

            //sc-bytes
            lValue = 0;
            if (fields[14] != "-" && !long.TryParse(fields[14], out lValue))
                return Issues.AddIssue("BytesSent", fields[14], line);
            if (lValue == long.MaxValue)
                lValue = 0;
            currentWeb.Bytessent = lValue;

            //Hack to fix MS bug in bytes recvd and sent values
            if (flipSizeDirection)
            {
                // With the flip on, cs-bytes 40 and sc-bytes 100 end up as Bytesrecvd 100 and
                // Bytessent 40.
                lValue = currentWeb.Bytesrecvd;
                currentWeb.Bytesrecvd = currentWeb.Bytessent;
                currentWeb.Bytessent = lValue;
            }

            // Size is the sum, so it is 140 in that example whether or not the flip ran.
            currentWeb.Size = currentWeb.Bytesrecvd + currentWeb.Bytessent;

            //cs-protocol
            currentWeb.Protocol = fields[15];

            // Field 16 has no column label here and is stored as Transport.
            currentWeb.Transport = fields[16];

            //cs-method
            currentWeb.Operation = fields[17];

            //cs-uri
            currentWeb.Site = WebAddress.Parse(fields[18]);

            //sc(Content-Type)
            currentWeb.MimeType = LoaderSupport.ExtractMIME(fields[19]);

            //s-object-source
            iValue = 0;
            if (fields[20] != "-" && !int.TryParse(fields[20], out iValue))
                iValue = 0;
            currentWeb.ObjectSource = iValue;
            // Keeps the numeric object source also as text, e.g. 3 becomes "3".
            currentWeb.ObjectSourceStr = currentWeb.ObjectSource.ToString();

            //sc-status
            iValue = 0;
            // Decimal is tried first. If that fails and the text is longer than two characters,
            // the first two characters are skipped and the rest is read as hex, e.g. "0x1F4" gives
            // 500. Non-decimal text of two characters or fewer is not reported and leaves 0,
            // because a failed TryParse sets its output to 0.
            if (fields[21] != "-" && !int.TryParse(fields[21], out iValue) && fields[21].Length > 2 && !int.TryParse(fields[21].Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out iValue))
                return Issues.AddIssue("HTTPStatusCode", fields[21], line);
            currentWeb.ResultCode = iValue;

            //s-cache-info
            iValue = 0;
            // Unlike the status code, cache info must be "0x" followed by hex digits, e.g. "0x40"
            // is 64; anything else except "-" is reported.
            if (fields[22] != "-")
                if ((!fields[22].StartsWith("0x", StringComparison.Ordinal) || !Int32.TryParse(fields[22].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out iValue)))
                    return Issues.AddIssue("CacheInfo", fields[22], line);
            currentWeb.CacheInfo = iValue;

            //rule
            currentWeb.Rule = fields[23];

            //filter-info
            currentWeb.FilterInformation = fields[24];

            //src-network
            currentWeb.SrcNetwork = fields[25];

            //dst-network
            currentWeb.DstNetwork = fields[26];

            //error-info
            iValue = 0;
            if (fields[27] != "-")
                if ((!fields[27].StartsWith("0x", StringComparison.Ordinal) || !Int32.TryParse(fields[27].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out iValue)))
                    return Issues.AddIssue("ErrorInfo", fields[27], line);
            // Error info follows the same "0x" hex rule as cache info.
            currentWeb.ErrorInfo = iValue;

            //action
            currentWeb.Action = fields[28];

            //gmt-log-time
            dateTime = DateTime.MinValue;
            // Here a single field carries the whole date and time in the same format, and "-"
            // leaves DateTime.MinValue.
            if (fields[29] != "-" && !TryDateTime(fields[29], "M/d/yyyy H:mm:ss", out dateTime))
                return Issues.AddIssue("GmtLogTime", fields[29], line);
            currentWeb.GmtLogTime = dateTime;


            //sc-auth-server-name
            currentWeb.AuthenticationServer = fields[30];

            //NIS-Scan-Result
            iValue = 0;
            string catName = fields[31];

            // A numeric id is turned into a name by the lookup. "-" and text that is not an
            // integer are kept as they are. The same rule applies to the MI action, MI result, URL
            // category, delivery method and threat level columns below.
            if (catName != "-" && Int32.TryParse(catName, out iValue))
                catName = MicrosoftFTMGCategoryLookup.NISLookup(iValue);

            currentWeb.NISScanResult = catName;

            //IPS-Signature
            currentWeb.IpsSignature = fields[32];

            //vendor-parameter
            currentWeb.ThreatName = fields[33];

            //MI-ActionId
            iValue = 0;
            catName = fields[34];

            if (catName != "-" && Int32.TryParse(catName, out iValue))
                catName = MicrosoftFTMGCategoryLookup.MIActionLookup(iValue);

            currentWeb.MalwareInspectionActionName = catName;

            //MI-ResultId
            iValue = 0;
            catName = fields[35];

            if (catName != "-" && Int32.TryParse(catName, out iValue))
                catName = MicrosoftFTMGCategoryLookup.ResultLookup(iValue);

            currentWeb.MalwareInspectionResultName = catName;


            //URL-Category-Id
            iValue = 0;
            catName = fields[36];
            if (fields[36] != "-" && Int32.TryParse(fields[36], out iValue))
                catName = MicrosoftFTMGCategoryLookup.Lookup(iValue);
            currentWeb.UrlCategoryName = catName;


            //MI-ContentDeliveryMethodId
            iValue = 0;
            catName = fields[37];

            if (catName != "-" && Int32.TryParse(catName, out iValue))
                catName = MicrosoftFTMGCategoryLookup.DMethodLookup(iValue);

            currentWeb.MalwareInspectionContentDeliveryMethodName = catName;


            //UAG-ArrayId
            currentWeb.UagArrayId = fields[38];

            //UAG-Version
            iValue = 0;
            if (fields[39] != "-" && !int.TryParse(fields[39], out iValue))
                iValue = 0;
            // An unparsable UAG version is stored as 0, like the other UAG numbers.
            currentWeb.UagVersion = iValue;

            //UAG-ModuleId
            currentWeb.UagModuleId = fields[40];

            //UAG-ID
            iValue = 0;
            if (fields[41] != "-" && !int.TryParse(fields[41], out iValue))
                iValue = 0;
            currentWeb.UagId = iValue;

            //UAG-Severity
            currentWeb.UagSeverity = fields[42];

            //UAG-Type
            currentWeb.UagType = fields[43];

            //UAG-EventName
            currentWeb.UagEventName = fields[44];

            //UAG-SessionId
            currentWeb.UagSessionId = fields[45];

            //UAG-TrunkName
            currentWeb.UagTrunkName = fields[46];

            //UAG-ServiceName
            currentWeb.UagServiceName = fields[47];

            //UAG-ErrorCode
            iValue = 0;
            if (fields[48] != "-" && !int.TryParse(fields[48], out iValue))
                iValue = 0;
            currentWeb.UagErrorCode = iValue;

            //MI-Duration
            lValue = 0;
            if (fields[49] != "-" && !long.TryParse(fields[49], out lValue))
                return Issues.AddIssue("MalwareInspectionDuration", fields[49], line);
            if (lValue == long.MaxValue)
                lValue = 0;
            // Uses the same millisecond conversion and long.MaxValue rule as time-taken.
            currentWeb.MalwareInspectionDuration = new TimeSpan(lValue * 10000);


            //MI-ThreatSeverityLevelId
            iValue = 0;
            catName = fields[50];
            if (fields[50] != "-" && Int32.TryParse(fields[50], out iValue))
                catName = MicrosoftFTMGCategoryLookup.TlevelLookup(iValue);
            currentWeb.MalwareInspectionThreatLevelname = catName;

            //Internal-ServiceInfo
            iValue = 0;
            if (fields[51] != "-" && !int.TryParse(fields[51], out iValue))
                iValue = 0;
            currentWeb.InternalServiceinfo = iValue;

            //NIS-Application-Protocol
            currentWeb.NISApplicationProtocol = fields[52];

            //NAT-Address
            currentWeb.NATAddress = fields[53];

            //UrlCategorizationReason
            currentWeb.UrlCategorizationReason = fields[54];

            // Only a line that gets this far makes currentWeb the Current record.
            current = currentWeb;
            return true;
        }

        /// <summary>
        /// The date comes from Parse, which already read it from fields 1 and 2. Fields 15, 17 and
        /// 19 are never read.
        /// </summary>
        private bool ParseFire(DateTime date, string[] fields, string line)
        {
            //d-svcname
            currentFire.ServerName = fields[0];

            //date + time
            currentFire.DateTime = date;

            //protocol
            currentFire.Protocol = fields[3];

            //source
            IPAddress ipAddress;
            // Source and destination accept "-" (blank address, port 0), an "address:port"
            // endpoint, or a bare address, which gets port 0. Any other text is reported, with an
            // empty string passed in place of the line.
            IPEndPoint ipEndPoint = new IPEndPoint(IPHelper.Blank, 0);
            if (fields[4] != "-")
                if (!LoaderSupport.TryParseIPEndPoint(fields[4], out ipEndPoint))
                    if (!System.Net.IPAddress.TryParse(fields[4], out ipAddress))
                        return Issues.AddIssue("Source", fields[4], "");
                    else
                        ipEndPoint = new IPEndPoint(ipAddress, 0);
            currentFire.SourceIPPort = ipEndPoint;

            //destination
            ipEndPoint = new IPEndPoint(IPHelper.Blank, 0);
            if (fields[5] != "-")
                if (!LoaderSupport.TryParseIPEndPoint(fields[5], out ipEndPoint))
                    if (!System.Net.IPAddress.TryParse(fields[5], out ipAddress))
                        return Issues.AddIssue("Destination", fields[5], "");
                    else
                        ipEndPoint = new IPEndPoint(ipAddress, 0);
            currentFire.DestinationIPPort = ipEndPoint;

            //orig-src-ip
            ipAddress = IPHelper.Blank;
            // Unlike the endpoints, the original client IP must be a bare address.
            if (fields[6] != "-" && !IPAddress.TryParse(fields[6], out ipAddress))
                return Issues.AddIssue("OriginalClientIP", fields[6], line);
            currentFire.OriginalClientIP = ipAddress;

            //src-network
            currentFire.SourceNetwork = fields[7];

            //dst-network
            currentFire.DestinationNetwork = fields[8];

            //rule-action
            currentFire.Action = fields[9];

            //result-code
            int iValue = 0;
            // The result code must be "0x" followed by hex digits, e.g. "0x1A" gives 26.
            if (fields[10] != "-")
                if ((!fields[10].StartsWith("0x", StringComparison.Ordinal) || !Int32.TryParse(fields[10].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out iValue)))
                    return Issues.AddIssue("Status", fields[10], line);
            currentFire.ResultCode = iValue;

            //rule
            currentFire.Rule = fields[11];

            //application-protocol
            currentFire.ApplicationProtocol = fields[12];

            //bidirectional
            iValue = 0;
            // Bidirectional must be an integer or "-"; other text is reported.
            if (fields[13] != "-" && !int.TryParse(fields[13], out iValue))
                return Issues.AddIssue("Bidirectional", fields[13], line);
            currentFire.Bidirectional = iValue;

            //bytes-sent
            long lValue = 0;
            if (fields[14] != "-" && !long.TryParse(fields[14], out lValue))
                return Issues.AddIssue("BytesSent", fields[14], line);
            // A negative count is noted as information and clamped to 0, and long.MaxValue is then
            // cleared too, so stored byte counts are never negative.
            if (lValue < 0)
            {
                Issues.AddInfo("Negative bytes sent: " + fields[14]);
                lValue = 0;
            }
            if (lValue == long.MaxValue)
                lValue = 0;
            currentFire.BytesSent = lValue;

            //bytes-recvd
            lValue = 0;
            if (fields[16] != "-" && !long.TryParse(fields[16], out lValue))
                return Issues.AddIssue("BytesReceived", fields[16], line);
            if (lValue < 0)
            {
                Issues.AddInfo("Negative bytes received: " + fields[16]);
                lValue = 0;
            }
            if (lValue == long.MaxValue)
                lValue = 0;
            currentFire.BytesReceived = lValue;

            // Firewall sizes are summed without any flip; FlipSizeDirection affects only ParseWeb.
            currentFire.Size = currentFire.BytesSent + currentFire.BytesReceived;

            //duration
            lValue = 0;
            if (fields[18] != "-" && !long.TryParse(fields[18], out lValue))
                return Issues.AddIssue("ConnectionTime", fields[18], line);
            if (lValue == long.MaxValue)
                lValue = 0;
            // The duration uses the same millisecond-to-tick conversion as the web counters.
            currentFire.ConnectionTime = new TimeSpan(lValue * 10000);

            //dst-host-name
            currentFire.DestinationName = fields[20];

            //user-name
            currentFire.ClientUserName = fields[21];

            //user-agent
            currentFire.UserAgent = fields[22];

            //SessionID
            iValue = 0;
            // Session and connection ids must be integers or "-", otherwise the line is reported.
            if (fields[23] != "-" && !int.TryParse(fields[23], out iValue))
                return Issues.AddIssue("SessionID", fields[23], line);
            currentFire.SessionID = iValue;

            //ConnectionID
            iValue = 0;
            if (fields[24] != "-" && !int.TryParse(fields[24], out iValue))
                return Issues.AddIssue("ConnectionID", fields[24], line);
            currentFire.ConnectionID = iValue;

            //Interface
            currentFire.Interface = fields[25];

            //IP Header
            currentFire.IPHeader = fields[26];

            //empty only available in 2010 version
            currentFire.Payload = "";
            // These columns are not read from the line. They are reset for every record, so the
            // reused instance carries fixed defaults, and the NIS result gets whatever the lookup
            // returns for 0.
            currentFire.GmtLogTime = DateTime.MinValue;
            currentFire.NISScanResult = MicrosoftFTMGCategoryLookup.NISLookup(0);
            currentFire.IpsSignature = "";
            currentFire.NatAddress = IPAddress.Any;
            currentFire.FwcAppFileVersion = "";
            currentFire.FwcAppInternalName = "";
            currentFire.FwcAppOrgFileName = "";
            currentFire.FwcAppPath = "";
            currentFire.FwcAppProductName = "";
            currentFire.FwcAppProductVersion = "";
            currentFire.FwcAppSHA1Hash = "";
            currentFire.FwcAppTrustState = 0;
            currentFire.FwcClientFqdn = "";
            currentFire.InternalServiceInfo = 0;

            // Only a completed firewall line makes currentFire the Current record.
            current = currentFire;
            return true;
        }

    }
}
