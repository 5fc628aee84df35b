/*
 * Loads server logs that were written to a SQL table instead of text files. MsIsaSqlBase sits on
 * SQLFormat and supplies column lookup, string trimming, address conversion and code-to-text
 * mappings. It also supplies a Detect that opens the source and accepts it only when the result
 * columns match the subclass's Signature name for name. MsIsa2000SqlProxy reads one 25-column
 * proxy row per Parse call into a fresh MSIsaProxy2000Schema, which Current then exposes.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats {
    public abstract class MsIsaSqlBase : SQLFormat {
        /// <summary>
        /// Scans columns from last to first using exact, case-sensitive comparison, so with
        /// duplicate names the highest ordinal wins. It returns -1 when no column has that name.
        /// </summary>
        protected int GetOrdinal(string name) {
            int i = this.Reader.FieldCount;
            while (i-- > 0) {
                if (this.Reader.GetName(i) == name) {
                    return i;
                }
            }
            return -1;
        }

        protected string GetString(object value) {
            // The cast requires a string: DBNull or any other type throws InvalidCastException
            // before Trim runs.
            return ((string)value).Trim();
        }

        protected IPAddress GetAddress(long value) {
            // Keeps the low 32 bits, reverses the byte order on a little-endian host, and converts
            // through uint so an address with the top bit set stays positive. Example on
            // little-endian: 0x7F000001 becomes 0x0100007F, which IPAddress reads as 127.0.0.1.
            value = (long)(uint)IPAddress.NetworkToHostOrder((int)value);
            return new IPAddress(value);
        }

        protected string GetAuthStatus(short value) {
            // Code 0 maps to the "-" placeholder used for missing values. Any code outside 0 to 2
            // throws ArgumentException.
            switch (value) {
                case 0: // Unknown
                    return "-";
                case 1: // Yes
                    return "Y";
                case 2: // No
                    return "N";
                default:
                    throw new ArgumentException("Out of range", "value");
            }
        }

        protected string GetService(short value) {
            // Only codes 1, 2 and 4 map to service names; 3, 0 and every other value throw.
            switch (value) {
                case 1: // Web Proxy
                    return "w3proxy";
                case 2: // Firewall
                    return "fwsvc";
                case 4:
                    return "smtp"; // 0x00000004 SMTP Filter
                default:
                    throw new ArgumentException("Out of range", "value");
            }
        }

        protected string GetObjectSource(short value) {
            // NONE and INBOUND both yield "-". Any code below 0 or above 8 throws.
            switch (value) {
                case 0: // NONE
                    return "-";
                case 1: // CACHE
                    return "Cache";
                case 2: // VCACHE
                    return "VCache";
                case 3: // NVCACHE
                    return "NVCache";
                case 4: // VFINET
                    return "VFInet";
                case 5: // INET
                    return "Inet";
                case 6: // INBOUND
                    return "-";
                case 7: // UPSTREAM
                    return "Upstream";
                case 8: // 304_NOT_MODIFIED
                    return "NotModified";
                default:
                    throw new ArgumentException("Out of range", "value");
            }
        }

        protected string GetAction(short value) {
            // Some returned text differs from the code names in the comments: 5 gives
            // RedirectBind, 6 gives Establish and 7 gives Terminate. Codes outside 0 to 16 throw.
            switch (value) {
                case 0: // NONE
                    return "-";
                case 1: // Bind
                    return "Bind";
                case 2: // Listen
                    return "Listen";
                case 3: // GHBN
                    return "GHBN";
                case 4: // GHBA
                    return "GHBA";
                case 5: // RedirectLoopback
                    return "RedirectBind";
                case 6: // Established
                    return "Establish";
                case 7: // Closed
                    return "Terminate";
                case 8: // Denied
                    return "Denied";
                case 9: // Allowed
                    return "Allowed";
                case 10: // Failed
                    return "Failed";
                case 11: // Intermediate
                    return "Intermediate";
                case 12: // SuccessfulConnection
                    return "SuccessfulConnection";
                case 13: // UnsuccessfulConnection
                    return "UnsuccessfulConnection";
                case 14: // Disconnection
                    return "Disconnection";
                case 15: // UserClearedQuarantine
                    return "UserClearedQuarantine";
                case 16: // QuarantineTimeout
                    return "QuarantineTimeout";
                default:
                    throw new ArgumentException("Out of range", "value");
            }
        }

        protected string GetBidirectional(short value) {
            // Same three-way mapping as GetAuthStatus; any other code throws.
            switch (value) {
                case 0: // Unknown
                    return "-";
                case 1: // Yes
                    return "Y";
                case 2: // No
                    return "N";
                default:
                    throw new ArgumentException("Out of range", "value");
            }
        }

        /// <summary>
        /// Expected column names in ordinal order. The base list is empty, so without an override
        /// Detect matches only a result with no columns.
        /// </summary>
        protected virtual string[] Signature {
            get {
                return new string[0];
            }
        }

        public override bool Detect() {
            // Detection needs a successful open, and the finally closes the source whether or not
            // the signature matches.
            if (base.Open()) {
                try {
                    string[] signature = this.Signature;
                    // A width mismatch fails before any names are compared.
                    if (signature.Length != this.Reader.FieldCount) {
                        return false;
                    }
                    for (int i = 0; i < signature.Length; i++) {
                        // String.Compare is case-sensitive and culture-aware here, so a renamed or
                        // reordered column fails detection.
                        if (String.Compare(signature[i], this.Reader.GetName(i)) != 0) {
                            return false;
                        }
                    }
                    return true;
                } finally {
                    base.Close();
                }
            }
            return false;
        }
    }

    [Serializable]
    [FormatInfo("Microsoft ISA", "ISA 2000 Proxy", "1.0")]
    [FormatSchema(typeof(MSIsaProxy2000Schema))]
    public class MsIsa2000SqlProxy : MsIsaSqlBase {
        /// <summary>
        /// Record built by the latest Parse that passed the width check; Current returns it.
        /// </summary>
        MSIsaProxy2000Schema current;

        public MsIsa2000SqlProxy() {
        }

        protected override bool Parse(object[] fields) {
            // A row of any other width is rejected without an Issue.
            if (fields.Length != 25) {
                return false;
            }            
            this.current = new MSIsaProxy2000Schema();

            IPAddress ip;
            // "-" means no client address and becomes IPAddress.Any. Unreadable text is recorded
            // as a ClientIP Issue, and that call's result is returned.
            if (GetString(fields[0]) == "-") {
                this.current.SourceIP = IPAddress.Any;
            } else {
                if (!IPAddress.TryParse(GetString(fields[0]), out ip)) {
                    return Issues.AddIssue("ClientIP", GetString(fields[0]), "");
                }
                this.current.SourceIP = ip;
            }

            this.current.User = GetString(fields[1]); // ClientUserName
            this.current.UserAgent = GetString(fields[2]); // ClientAgent
            this.current.AuthorizationStatus = GetString(fields[3]); // ClientAuthenticate
            // Only the time-of-day part of the logTime value is added to logDate, so any date part
            // it carries is ignored.
            this.current.DateTime = (DateTime)fields[4] + ((DateTime)fields[5]).TimeOfDay; // LogTime
            this.current.Service = GetString(fields[6]); // Service
            this.current.Server = GetString(fields[7]); // ServerName
            this.current.ReferringServer = GetString(fields[8]); // ReferredServer
            this.current.SiteName = GetString(fields[9]); // DestHost
            if (GetString(fields[10]) == "-") { // DestHostIP
                fields[10] = "0.0.0.0";
            }
            this.current.DestinationIPPort = new IPEndPoint(IPAddress.Parse(GetString(fields[10])), (int)fields[11]);

            // Int32.MaxValue is treated as no value and becomes zero.
            Int32 processingTime = (Int32)fields[12]; // ProcessingTime
            if (processingTime == Int32.MaxValue) {
                processingTime = 0;
            }
            // int times long is computed in long, so there is no Int32 overflow; for example, 250
            // ms becomes 2,500,000 ticks.
            this.current.ProcessingTime = new TimeSpan(processingTime * TimeSpan.TicksPerMillisecond);
            // In this table bytesrecvd comes before bytessent, the reverse of the firewall table.
            // Int64.MaxValue in either counter is treated as zero.
            Int64 dataValue = (Int64)fields[13]; // BytesRecvd
            if (dataValue == Int64.MaxValue) {
                dataValue = 0;
            }
            this.current.BytesReceived = dataValue;
            dataValue = (Int64)fields[14]; // BytesSent
            if (dataValue == Int64.MaxValue) {
                dataValue = 0;
            }
            this.current.BytesSent = dataValue;
            // Size sums both directions after the MaxValue markers are zeroed.
            this.current.Size = this.current.BytesReceived + this.current.BytesSent;
            
            this.current.Protocol = GetString(fields[15]); // Protocol
            this.current.Transport = GetString(fields[16]); // Transport
            this.current.Operation = GetString(fields[17]); // Operation

            // These values are re-read here because the site built below depends on the protocol
            // and DestHost as well as the uri.
            string protocol = GetString(fields[15]);
            string url = GetString(fields[18]);
            string siteName = GetString(fields[9]);
            if (url == "-") { // Uri
                this.current.Site = WebAddress.Parse("invalid:-");
            } else {
                // if it is SSL Tunnel the uri is a CN so we need
                // to prepend the https:
                try {                    
                    if (protocol == "SSL-tunnel") {
                        this.current.Site = WebAddress.Parse("https://" + siteName);
                    } else {
                        this.current.Site = WebAddress.Parse(url);
                    }
                } catch {
                    // try to smart-load it: avoid throwing an exception but make
                    // sure that it is recognizable as an invalid entry by the
                    // contains invalid property
                    // But, if it's an ssl tunnel we need to add https 
                    if (protocol == "SSL-tunnel") {
                        this.current.Site = WebAddress.Parse("invalid:https://" + siteName);
                    } else {
                        this.current.Site = WebAddress.Parse("invalid:" + url);
                    }
                }
            }
            this.current.ObjectMime = LoaderSupport.ExtractMIME(GetString(fields[19])); // MimeType
            this.current.ObjectSource = GetString(fields[20]); // ObjectSource
            // ResultCode and CacheInfo are unboxed directly and must be stored as Int32.
            this.current.ResultCode = (Int32)fields[21]; // ResultCode
            this.current.CacheInfo = (Int32)fields[22]; // cache info
            this.current.Rule1 = GetString(fields[23]);
            this.current.Rule2 = GetString(fields[24]);
        
            return true;
        }

        /// <summary>
        /// Column names Detect requires, in this exact order, for the 25-column proxy table.
        /// </summary>
        protected override string[] Signature {
            get {
                return new string[]{
                    "ClientIP",
                    "ClientUserName",
                    "ClientAgent",
                    "ClientAuthenticate",
                    "logDate",
                    "logTime",
                    "service",
                    "servername",
                    "referredserver",
                    "DestHost",
                    "DestHostIP",
                    "DestHostPort",
                    "processingtime",
                    "bytesrecvd",
                    "bytessent",
                    "protocol",
                    "transport",
                    "operation",
                    "uri",
                    "mimetype",
                    "objectsource",
                    "resultcode",
                    "CacheInfo",
                    "rule#1",
                    "rule#2",
                };
            }
        }

        public override object Current {
            get {
                return this.current;
            }
        }
    }
}
