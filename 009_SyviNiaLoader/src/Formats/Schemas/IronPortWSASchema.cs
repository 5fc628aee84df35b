/*
 * Holds one web-proxy access-log entry as a serializable record, with more than a hundred public
 * properties. Each property is a plain get/set pair over a private field that starts at an initial
 * value. Class-level attributes give the schema its display name, list the properties that
 * summaries originate from, and define a fallback summary built from name templates. Per-property
 * attributes carry display names, icons, descriptions and flags such as Basic, Normalised, Ignore,
 * Summable, ByteSize and Message, which code reading them by reflection acts on. No member holds
 * logic or depends on another, so properties can be filled in any order and left unset without
 * error.
 */
using System;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Marks the type for runtime serialization, which works from fields. Renaming or retyping a
    /// private field here changes the serialized shape, even when the public property stays the
    /// same.
    /// </summary>
    [Serializable]
    [DisplayName("WSA Access Logs")]
    [SummaryOriginDomain("MimeType", "HttpResponseCode", "Category", "Referrer")]
    [FallbackSummary("User", "Combination of User and Client IP.", new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class IronPortWSASchema : WebSchema
    {
        // Field initializers run before the WebSchema base constructor, so every instance already
        // carries the defaults below when this empty body executes.
        public IronPortWSASchema() { }

        #region Variables
        // A TimeSpan counts 100-nanosecond ticks, so an elapsed time of 250 ms is 2,500,000 ticks.
        // An entry that never sets Duration reads as zero.
        TimeSpan duration = TimeSpan.Zero;
        // Starts at the library's IPHelper.Blank sentinel, not null. A test for "no client
        // address" has to compare against that sentinel.
        IPAddress clientIP = IPHelper.Blank;
        string cacheResultCode = "";
        // Has no initializer, so an unset status reads as 0. Zero cannot be told apart from a
        // parsed value of 0.
        long httpResponseCode;
        string httpRequest = "";
        string timeoutCode = "";
        string domainHeirarchy = "";
        string mimeType = "";
        string aclDecisionTag = "";
        // Category and categoryAbb are declared together but stored apart. Setting one never
        // updates the other.
        string category = "", categoryAbb = "";
        // A float keeps about seven significant digits. A score such as 4.3 is held as 4.30000019,
        // so exact equality tests against decimal literals can fail.
        float webRepScore;
        string dvsScanVerdict = "";
        int dvsScanCode;
        string spyname = "";
        // All three default to 0 because they have no initializer.
        long tRR, spyID, traceID;
        // Eight string fields that all start empty. Message and extraMessage back two separate
        // properties and are never copied into each other.
        string message = "", extraMessage = "", cmfCode = "", dcfCode = "", errCode = "", timeZoneOffset = "", httpVersion = "", department = "";
        long bytesReceived, bytesSent;
        // Starts as a one-element array holding an empty string, not an empty array. An unset
        // entry therefore reports Length 1.
        string[] group = { "" };
        int clientPort;
        long scBodySize, avcBW;
        string cookie = "";
        // WebAddress.None is the unset marker for referrer, and uri on its own line uses the same
        // marker.
        WebAddress referrer = WebAddress.None;
        string userAgent = "", forwardFor = "", authMech = "";
        WebAddress uri = WebAddress.None;
        // Five numeric codes with no initializer, all reading 0 until assigned.
        long transactionID, rawWBRSScore, urlReqCatCode, urlRespCatCode, uRLCategoryCode;
        string computerName = "";
        // A new IPEndPoint is created per instance with port 0 and the IPHelper.Blank address, so
        // instances never share one endpoint object.
        IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        string server = "";
        string scResultCodeDenial = "";
        string userType = "";
        string avcApp = "", avcBeh = "", avcReqBody = "", avcResBody = "", avcReqHead = "", avcResHead = "", avcType = "", bwThrottled = "";
        IPAddress icapServer = IPAddress.None;
        string icapVerdict = "";
        string idsVerdict = "";
        string latency = "";
        string mcDetect = "", mcScanError = "", mcVirusType = "", mcFile = "", mcScanVerdict = "", mcVirus = "";
        string reqDvsThreat = "", reqDvsVerdict = "", reqRewrite = "", respDvsScanVerdict = "", respDvsThreat = "", respDvsVerdict = "";
        string xResultCode = "", sophosFile = "", sophosScanErr = "", sophosVirus = "";
        string suspectUserAgent = "";
        string wbrsScore = "", wbrsThreatReason = "", wbrsThreatType = "";
        string webcatReqCodeAbbr = "", webcatReqCodeFull = "", webcatRespCodeAbbr = "", webcatRespCodeFull = "";
        string webrootScanVerdict = "", webrootThreat = "";
        // Fifteen timing fields, all starting at TimeSpan.Zero. Each backs one property of the
        // same name further down.
        TimeSpan p2sFirstByteTime = TimeSpan.Zero, s2PFirstByteTime = TimeSpan.Zero, c2PFirstByteTime = TimeSpan.Zero, p2cFirstByteTime = TimeSpan.Zero, p2pAuthWaitTime = TimeSpan.Zero, p2pAuthSvcTime = TimeSpan.Zero, p2pAvcSvcTime = TimeSpan.Zero, p2pAvcWaitTime = TimeSpan.Zero, p2sBodyTime = TimeSpan.Zero, s2PBodyTime = TimeSpan.Zero, c2PBodyTime = TimeSpan.Zero, p2CBodyTime = TimeSpan.Zero, p2pFetchTime = TimeSpan.Zero, p2pDcaRespWaitTime = TimeSpan.Zero, p2pDcaRespSvcTime = TimeSpan.Zero;
        // Sixteen more timing fields, also zero by default. s2PHeaderTime2 is a separate field
        // from s2PHeaderTime, so setting one leaves the other unchanged.
        TimeSpan p2pDnsWaitTime = TimeSpan.Zero, p2pDnsSvcTime = TimeSpan.Zero, p2sHeaderTime = TimeSpan.Zero, s2PHeaderTime = TimeSpan.Zero, c2PHeaderTime = TimeSpan.Zero, s2PHeaderTime2 = TimeSpan.Zero, p2pMcRespSvcTime = TimeSpan.Zero, p2pMcRespWaitTime = TimeSpan.Zero, p2pSophosRespSvcTime = TimeSpan.Zero, p2pSophosRespWaitTime = TimeSpan.Zero, p2pReputWaitTime = TimeSpan.Zero, p2pReputSvcTime = TimeSpan.Zero, p2pAswReqWaitTime = TimeSpan.Zero, p2pAswReqSvcTime = TimeSpan.Zero, p2pWebrootRespSvcTime = TimeSpan.Zero, p2pWebrootRespWaitTime = TimeSpan.Zero;
        // Separate storage from suspectUserAgent; the two never share a value.
        string suspectUserAgent2 = "";

        #endregion

        #region Properties

        // Carries Summable, Basic and ExcludeAutoAnalysis but no DisplayName or ImageName, so any
        // reader of those attributes falls back to whatever it does when they are absent.
        [SummableAttribute]
        [BasicAttribute]
        [DescriptionAttribute("Amount of Elapsed time")]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan Duration
        {
            // Returns the stored TimeSpan as is; nothing is derived from other timing fields.
            get
            {
                return this.duration;
            }
            set
            {
                // Accepts any TimeSpan, including negative values, with no range check.
                this.duration = value;
            }
        }

        // The only client address on the entry, and the fallback summary template reads it through
        // its ToString.
        [DescriptionAttribute("This is the IP address of the client (remote host) which made the request to the server.")]
        [ImageNameAttribute("Computer")]
        [DisplayNameAttribute("Source")]
        [BasicAttribute]
        public IPAddress ClientIP
        {
            get
            {
                return this.clientIP;
            }
            set
            {
                // Stores the reference as given, so assigning null replaces the IPHelper.Blank
                // default with null.
                this.clientIP = value;
            }
        }

        // Flagged Normalised but not Basic, unlike HttpResponseCode just below.
        [DescriptionAttribute("How the request was handled")]
        [ImageNameAttribute("Success")]
        [DisplayNameAttribute("Result Code")]
        [NormalisedAttribute]
        public string CacheResultCode
        {
            get
            {
                return this.cacheResultCode;
            }
            set
            {
                this.cacheResultCode = value;
            }
        }
        // Held as a long although HTTP status codes are three digits, so 200 or 404 fit with ample
        // room. This member is named in SummaryOriginDomain.
        [DescriptionAttribute("The status is the numeric code indicating the success or failure of the HTTP request.")]
        [ImageNameAttribute("StatusCode")]
        [DisplayNameAttribute("Status Code")]
        [BasicAttribute]
        public long HttpResponseCode
        {
            get
            {
                return this.httpResponseCode;
            }
            set
            {
                // No check keeps the value in the 100–599 status range; whatever is assigned is
                // returned.
                this.httpResponseCode = value;
            }
        }

        // The request method is kept as free text, so values differing only in case stay distinct
        // at this level.
        [DescriptionAttribute("The requested command")]
        [ImageNameAttribute("HTTPMethod")]
        [DisplayNameAttribute("HTTP Method")]
        [BasicAttribute]
        [NormalisedAttribute]
        public string HttpRequest
        {
            get
            {
                return this.httpRequest;
            }
            set
            {
                this.httpRequest = value;
            }
        }

        // Flagged Normalised without Basic; starts empty.
        [DescriptionAttribute("The code associated with the timeout.")]
        [ImageNameAttribute("Management")]
        [DisplayNameAttribute("Timeout Code/s-hierarchy")]
        [NormalisedAttribute]
        public string TimeoutCode
        {
            get
            {
                return this.timeoutCode;
            }
            set
            {
                this.timeoutCode = value;
            }
        }
        // Shown under the display name "Domain" while the member keeps the spelling
        // DomainHeirarchy, so reflection by name must use that spelling.
        [DescriptionAttribute("Data source or server IP address.")]
        [ImageNameAttribute("Server")]
        [DisplayNameAttribute("Domain")]
        [NormalisedAttribute]
        public string DomainHeirarchy
        {
            get
            {
                return this.domainHeirarchy;
            }
            set
            {
                this.domainHeirarchy = value;
            }
        }


        // One of the four members named in SummaryOriginDomain, and it carries both Basic and
        // Normalised.
        [DescriptionAttribute("HTTP header designated content type.")]
        [ImageNameAttribute("MIMEObject")]
        [DisplayNameAttribute("Content Type")]
        [BasicAttribute]
        [NormalisedAttribute]
        public string MimeType
        {
            get
            {
                return this.mimeType;
            }
            set
            {
                this.mimeType = value;
            }
        }

        // Stored as one string rather than split into parts, so any parsing of the combined value
        // happens outside this class.
        [DescriptionAttribute("A combination of values defining access control.")]
        [ImageNameAttribute("Management")]
        [DisplayNameAttribute("ACL Decision Tag")]
        [NormalisedAttribute]
        public string ACLDecisionTag
        {
            get
            {
                return this.aclDecisionTag;
            }
            set
            {
                this.aclDecisionTag = value;
            }
        }

        // Has no DisplayName attribute, unlike most neighbours, and is one of the summary-origin
        // members.
        [DescriptionAttribute("Classification of the site using IronPort categories")]
        [ImageNameAttribute("Category")]
        [BasicAttribute]
        [NormalisedAttribute]
        public string Category
        {
            get
            {
                return this.category;
            }
            set
            {
                this.category = value;
            }
        }

        // Carries the Message attribute instead of Normalised, and is kept separately from
        // Category.
        [DescriptionAttribute("URL category abbreviation for the URL category assigned to the transaction")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("Category Abbreviation")]
        [MessageAttribute]
        public string CategoryAbb
        {
            get
            {
                return this.categoryAbb;
            }
            set
            {
                this.categoryAbb = value;
            }
        }

        // Defaults to 0f, so an unscored entry and a score of exactly zero read the same.
        [DescriptionAttribute("Reputation level of an object")]
        [ImageNameAttribute("Certificate")]
        [DisplayNameAttribute("Reputation")]
        [BasicAttribute]
        public float WebRepScore
        {
            get
            {
                return this.webRepScore;
            }
            set
            {
                // Any float is accepted, including NaN, since the setter performs no check.
                this.webRepScore = value;
            }
        }

        // Flagged Basic and Normalised, while the similar response-side verdict fields further
        // down are Ignore instead.
        [DescriptionAttribute("Request side DVS Scan verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("DVS Scan Verdict")]
        [BasicAttribute]
        [NormalisedAttribute]
        public string DvsScanVerdict
        {
            get
            {
                return this.dvsScanVerdict;
            }
            set
            {
                this.dvsScanVerdict = value;
            }
        }

        // An int flagged Message. It starts at 0 because its field has no initializer.
        [DescriptionAttribute("The code associated with the DVS.")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("DVS Scan Code")]
        [MessageAttribute]
        public int DvsScanCode
        {
            get
            {
                return this.dvsScanCode;
            }
            set
            {
                this.dvsScanCode = value;
            }
        }
        // Basic and Normalised text field; empty until assigned.
        [DescriptionAttribute("Name of the malware detected")]
        [ImageNameAttribute("Spy")]
        [DisplayNameAttribute("Spyname")]
        [BasicAttribute]
        [NormalisedAttribute]
        public string Spyname
        {
            get
            {
                return this.spyname;
            }
            set
            {
                this.spyname = value;
            }
        }
        // A long with no Basic, Ignore or Normalised flag, only descriptive attributes. It reads 0
        // until set.
        [DescriptionAttribute("Webroot specific identifier: (Threat Risk Ratio (TRR))")]
        [ImageNameAttribute("Action")]
        [DisplayNameAttribute("TRR")]
        public long TRR
        {
            get
            {
                return this.tRR;
            }
            set
            {
                this.tRR = value;
            }
        }
        // Same attribute pattern as TRR and TraceID: numeric, defaulting to 0, with no analysis
        // flags.
        [DescriptionAttribute("Webroot specific identifier: (Spy ID)")]
        [ImageNameAttribute("Id")]
        [DisplayNameAttribute("Spy ID")]
        public long SpyID
        {
            get
            {
                return this.spyID;
            }
            set
            {
                this.spyID = value;
            }
        }
        // Numeric identifier that defaults to 0, so a missing trace cannot be told from an ID of
        // 0.
        [DescriptionAttribute("Webroot specific scan identifier: (Trace ID)")]
        [ImageNameAttribute("Id")]
        [DisplayNameAttribute("Trace ID")]
        public long TraceID
        {
            get
            {
                return this.traceID;
            }
            set
            {
                this.traceID = value;
            }
        }

        // Hidden and Ignore with no Description. Its display name starts with two underscores,
        // which keeps it apart from ExtraMessage's similar name.
        [ImageNameAttribute("Message")]
        [DisplayNameAttribute("__Extra/Custom logged data")]
        [HiddenAttribute, IgnoreAttribute]
        [NormalisedAttribute]
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        // Independent of Message: setting this leaves Message untouched, and the reverse holds
        // too.
        [DescriptionAttribute("Extra information about the hit.")]
        [ImageNameAttribute("Message")]
        [DisplayNameAttribute("Extra/Custom logged data")]
        [MessageAttribute]
        public string ExtraMessage
        {
            get
            {
                return this.extraMessage;
            }
            set
            {
                this.extraMessage = value;
            }
        }

        // One of three parallel code strings with CMFCode, DCFCode and ERRCode; all are Normalised
        // and start empty.
        [DescriptionAttribute("The code associated with the CMF.")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("CMF Code")]
        [NormalisedAttribute]
        public string CMFCode
        {
            get
            {
                return this.cmfCode;
            }
            set
            {
                this.cmfCode = value;
            }
        }

        // Stored separately from CMFCode and ERRCode even though all three share the same
        // attributes.
        [DescriptionAttribute("The code associated with the DCF.")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("DCF Code")]
        [NormalisedAttribute]
        public string DCFCode
        {
            get
            {
                return this.dcfCode;
            }
            set
            {
                this.dcfCode = value;
            }
        }

        // Empty by default, so an entry without an error code reads "" rather than null.
        [DescriptionAttribute("The code associated with the error.")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("ERR Code")]
        [NormalisedAttribute]
        public string ERRCode
        {
            get
            {
                return this.errCode;
            }
            set
            {
                this.errCode = value;
            }
        }

        // Kept as text rather than a TimeSpan, so an offset such as "+0100" is not converted here.
        [DescriptionAttribute("The GMT timezone offset.")]
        [ImageNameAttribute("Site")]
        [DisplayNameAttribute("Time Zone Offset")]
        [NormalisedAttribute]
        public string TimeZoneOffset
        {
            get
            {
                return this.timeZoneOffset;
            }
            set
            {
                this.timeZoneOffset = value;
            }
        }

        // The version stays a string; no parsing into major and minor numbers happens in this
        // class.
        [DescriptionAttribute("The version of HTTP used in the connection.")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("HTTP Version")]
        [NormalisedAttribute]
        public string HttpVersion
        {
            get
            {
                return this.httpVersion;
            }
            set
            {
                this.httpVersion = value;
            }
        }

        // Marked Obsolete, so any code using it gets a compiler warning. It is also Hidden and
        // Ignore; the array-valued Group is the other group field.
        [Obsolete]
        [DescriptionAttribute("The group associated with the hit.")]
        [ImageNameAttribute("Management")]
        [DisplayNameAttribute("Group")]
        [HiddenAttribute, IgnoreAttribute]
        [NormalisedAttribute]
        public string Department
        {
            get
            {
                return this.department;
            }
            set
            {
                this.department = value;
            }
        }

        // A long byte count flagged ByteSize and Summable; 1,048,576 here means one mebibyte.
        [DisplayNameAttribute("Response Body Size")]
        [BasicAttribute]
        [ByteSizeAttribute]
        [SummableAttribute]
        public long BytesReceived
        {
            get
            {
                return this.bytesReceived;
            }
            set
            {
                this.bytesReceived = value;
            }
        }

        // Mirrors BytesReceived with the same flags. The two counts are never added together
        // inside this class.
        [DisplayNameAttribute("Request Body Size")]
        [BasicAttribute]
        [ByteSizeAttribute]
        [SummableAttribute]
        public long BytesSent
        {
            get
            {
                return this.bytesSent;
            }
            set
            {
                this.bytesSent = value;
            }
        }

        // Returns the stored array itself, so changing an element through the getter changes this
        // entry.
        [DescriptionAttribute("Authorized group names.")]
        [ImageNameAttribute("Management")]
        [BasicAttribute]
        [NormalisedAttribute]
        public string[] Group
        {
            get
            {
                return this.group;
            }
            set
            {
                // Replaces the whole array reference; assigning null or an empty array is stored
                // as given.
                this.group = value;
            }
        }

        // An int defaulting to 0. The setter does not enforce the 0–65535 port range.
        [DescriptionAttribute("This is the port used by the client (remote host) which made the request to the server.")]
        [ImageNameAttribute("Port")]
        [DisplayNameAttribute("Source Port")]
        [BasicAttribute]
        public int ClientPort
        {
            get
            {
                return this.clientPort;
            }
            set
            {
                this.clientPort = value;
            }
        }

        // Summable and ByteSize like the byte counts, but also ExcludeAutoAnalysis and without
        // Basic.
        [DescriptionAttribute("Bytes sent to the client from the Web Proxy for the body content.")]
        [DisplayNameAttribute("sc-body-size")]
        [SummableAttribute]
        [ByteSizeAttribute]
        [ExcludeAutoAnalysisAttribute]
        public long ScBodySize
        {
            get
            {
                return this.scBodySize;
            }
            set
            {
                this.scBodySize = value;
            }
        }

        // Ignore and Normalised, with no DisplayName; empty until set.
        [DescriptionAttribute("Cookie information.")]
        [ImageNameAttribute("MIMEObject")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string Cookie
        {
            get
            {
                return this.cookie;
            }
            set
            {
                this.cookie = value;
            }
        }

        // A WebAddress flagged Basic but not Normalised, and named in SummaryOriginDomain; its
        // default is WebAddress.None.
        [DescriptionAttribute("The site that the client reports having been referred from.")]
        [ImageNameAttribute("Site")]
        [BasicAttribute]
        public WebAddress Referrer
        {
            get
            {
                return this.referrer;
            }
            set
            {
                this.referrer = value;
            }
        }

        // Free-text string, Ignore and Normalised; empty by default.
        [DescriptionAttribute("The identifying information that the client browser reports about itself.")]
        [DisplayNameAttribute("User Agent")]
        [ImageNameAttribute("Agent")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string UserAgent
        {
            get
            {
                return this.userAgent;
            }
            set
            {
                this.userAgent = value;
            }
        }

        // Holds the header value as one string; a list of several forwarded addresses is not split
        // here.
        [DescriptionAttribute("X-Forwarded-For header.")]
        [DisplayNameAttribute("X-Forwarded-For")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string ForwardFor
        {
            get
            {
                return this.forwardFor;
            }
            set
            {
                this.forwardFor = value;
            }
        }

        // Text for the mechanism name, flagged Ignore and Normalised, with "cs-auth-mechanism" as
        // its display name.
        [DescriptionAttribute("The authentication mechanism used on the • BASIC.• NTLMSSP. • SSO_EDIR.• SSO_ASA.• FORM_AUTH.• GUEST.")]
        [DisplayNameAttribute("cs-auth-mechanism")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AuthMech
        {
            get
            {
                return this.authMech;
            }
            set
            {
                this.authMech = value;
            }
        }

        // Same WebAddress type as Referrer but flagged Ignore and Normalised instead of Basic.
        [DescriptionAttribute("Requested URI.")]
        [ImageNameAttribute("Site")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public WebAddress Uri
        {
            get
            {
                return this.uri;
            }
            set
            {
                this.uri = value;
            }
        }

        // Kept apart from DestinationIPPort, so a host name and the endpoint address can disagree.
        [DescriptionAttribute("Server name or destination hostname.")]
        [DisplayNameAttribute("Computer Name")]
        [ImageNameAttribute("Server")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string ComputerName
        {
            get
            {
                return this.computerName;
            }
            set
            {
                this.computerName = value;
            }
        }

        // Has only DisplayName and ImageName, with no Description or analysis flags.
        [DisplayNameAttribute("Destination")]
        [ImageNameAttribute("Computer")]
        public IPEndPoint DestinationIPPort
        {
            get
            {
                // Returns the stored endpoint object, so changing its Address or Port through the
                // getter changes this entry.
                return this.destinationIPPort;
            }
            set
            {
                this.destinationIPPort = value;
            }
        }

        // Ignore and Normalised text; empty until assigned.
        [DescriptionAttribute("Server header in the response.")]
        [ImageNameAttribute("Server")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string Server
        {
            get
            {
                return this.server;
            }
            set
            {
                this.server = value;
            }
        }

        // A string separate from CacheResultCode and XResultCode, so each result code is stored on
        // its own.
        [DescriptionAttribute("Result code denial.")]
        [DisplayNameAttribute("SC-Result-Code-Denial")]
        [ImageNameAttribute("IDP")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string ScResultCodeDenial
        {
            get
            {
                return this.scResultCodeDenial;
            }
            set
            {
                this.scResultCodeDenial = value;
            }
        }

        // Free text, with no restriction to particular values in this class.
        [DescriptionAttribute("Type of user, either local or remote.")]
        [DisplayNameAttribute("User Type")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string UserType
        {
            get
            {
                return this.userType;
            }
            set
            {
                this.userType = value;
            }
        }

        // First of seven AVC text fields that share the Ignore and Normalised flags and start
        // empty.
        [DescriptionAttribute("The web application identified by the AVC engine")]
        [ImageNameAttribute("Application")]
        [DisplayNameAttribute("x-avc-app")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcApp
        {
            get
            {
                return this.avcApp;
            }
            set
            {
                this.avcApp = value;
            }
        }

        // Same attribute set as AvcApp; stored separately.
        [DescriptionAttribute("The web application behavior identified by the AVC engine")]
        [ImageNameAttribute("Application")]
        [DisplayNameAttribute("x-avc-behavior")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcBeh
        {
            get
            {
                return this.avcBeh;
            }
            set
            {
                this.avcBeh = value;
            }
        }

        // Request-body verdict, kept apart from the header verdict AvcReqHead.
        [DescriptionAttribute("AVC request body verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-avc-reqbody-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcReqBody
        {
            get
            {
                return this.avcReqBody;
            }
            set
            {
                this.avcReqBody = value;
            }
        }

        // Response-body verdict, kept apart from AvcResHead.
        [DescriptionAttribute("AVC response body verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-avc-respbody-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcResBody
        {
            get
            {
                return this.avcResBody;
            }
            set
            {
                this.avcResBody = value;
            }
        }

        // Request-header verdict text; empty by default.
        [DescriptionAttribute("AVC request header verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-avc-reqhead-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcReqHead
        {
            get
            {
                return this.avcReqHead;
            }
            set
            {
                this.avcReqHead = value;
            }
        }

        // Response-header verdict text; empty by default.
        [DescriptionAttribute("AVC response header verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-avc-resphead-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcResHead
        {
            get
            {
                return this.avcResHead;
            }
            set
            {
                this.avcResHead = value;
            }
        }

        // Last of the AVC text fields, flagged Ignore and Normalised.
        [DescriptionAttribute("The web application type identified by the AVC engine")]
        [ImageNameAttribute("Application")]
        [DisplayNameAttribute("x-avc-type")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string AvcType
        {
            get
            {
                return this.avcType;
            }
            set
            {
                this.avcType = value;
            }
        }

        // A long flagged Ignore only, unlike the string AVC fields, and defaulting to 0.
        [DescriptionAttribute("Average bandwidth of the user if bandwidth limits are defined by the AVC engine.")]
        [DisplayNameAttribute("x-avg-bw")]
        [IgnoreAttribute]
        public long AvcBW
        {
            get
            {
                return this.avcBW;
            }
            set
            {
                this.avcBW = value;
            }
        }

        // Although it acts as a flag, it is stored as a string, so values are whatever text was
        // assigned.
        [DescriptionAttribute("Flag that indicates whether or not bandwidth limits were applied to the transaction.")]
        [ImageNameAttribute("Flag")]
        [DisplayNameAttribute("x-bw-throttled")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string BwThrottled
        {
            get
            {
                return this.bwThrottled;
            }
            set
            {
                this.bwThrottled = value;
            }
        }

        [DescriptionAttribute("IP address of the last ICAP server contacted while processing the request")]
        [ImageNameAttribute("Server")]
        [DisplayNameAttribute("x-icap-server")]
        [BasicAttribute]
        public IPAddress IcapServer
        {
            get
            {
                return this.icapServer;
            }
            set
            {
                this.icapServer = value;
            }
        }

        // Text verdict, Ignore and Normalised; empty until set.
        [DescriptionAttribute("External DLP server scanning verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-icap-verdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string IcapVerdict
        {
            get
            {
                return this.icapVerdict;
            }
            set
            {
                this.icapVerdict = value;
            }
        }

        // Stored as a string so that "0" and "-" stay distinct values rather than collapsing into
        // a number.
        [DescriptionAttribute("IronPort Data Security Policy scanning verdict. If this field is included, it will display the IDS verdict, or 0 if IDS was active but the document scanned clean, or - if no IDS policy was active for the request.")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-ids-verdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string IdsVerdict
        {
            get
            {
                return this.idsVerdict;
            }
            set
            {
                this.idsVerdict = value;
            }
        }

        // Kept as a string, unlike the TimeSpan timing properties below, so it is not summed as a
        // duration.
        [DescriptionAttribute("Latency")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-latency")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string Latency
        {
            get
            {
                return this.latency;
            }
            set
            {
                this.latency = value;
            }
        }

        // First of six related text fields prefixed Mc, all Ignore and Normalised and starting
        // empty.
        [DescriptionAttribute("McAfee specific identifier: (detect type)")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-mcafee-av-detecttype")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string McDetect
        {
            get
            {
                return this.mcDetect;
            }
            set
            {
                this.mcDetect = value;
            }
        }

        // Scan-error text, stored separately from McScanVerdict.
        [DescriptionAttribute("McAfee specific identifier: (scan error)")]
        [ImageNameAttribute("Error")]
        [DisplayNameAttribute("x-mcafee-av-scanerror")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string McScanError
        {
            get
            {
                return this.mcScanError;
            }
            set
            {
                this.mcScanError = value;
            }
        }

        // Text only, with no link to McVirus.
        [DescriptionAttribute("McAfee specific identifier: (virus type)")]
        [ImageNameAttribute("Infection")]
        [DisplayNameAttribute("x-mcafee-av-virustype")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string McVirusType
        {
            get
            {
                return this.mcVirusType;
            }
            set
            {
                this.mcVirusType = value;
            }
        }

        // File-name text; empty by default.
        [DescriptionAttribute("McAfee specific identifier: (File name yielding verdict)")]
        [ImageNameAttribute("File")]
        [DisplayNameAttribute("x-mcafee-filename")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string McFile
        {
            get
            {
                return this.mcFile;
            }
            set
            {
                this.mcFile = value;
            }
        }

        // Verdict text kept apart from the DvsScanVerdict fields.
        [DescriptionAttribute("McAfee specific identifier: (scan verdict)")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-mcafee-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string McScanVerdict
        {
            get
            {
                return this.mcScanVerdict;
            }
            set
            {
                this.mcScanVerdict = value;
            }
        }

        // Name text, separate from Spyname and SophosVirus.
        [DescriptionAttribute("McAfee specific identifier: (virus name)")]
        [ImageNameAttribute("Infection")]
        [DisplayNameAttribute("x-mcafee-virus-name")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string McVirus
        {
            get
            {
                return this.mcVirus;
            }
            set
            {
                this.mcVirus = value;
            }
        }

        // Request-side threat text, paired with RespDvsThreat for the response side.
        [DescriptionAttribute("Request side DVS threat name")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-req-dvs-threat-name")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string ReqDvsThreat
        {
            get
            {
                return this.reqDvsThreat;
            }
            set
            {
                this.reqDvsThreat = value;
            }
        }

        // Request-side verdict name, paired with RespDvsVerdict.
        [DescriptionAttribute("Request side DVS verdict name")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-req-dvs-verdictname")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string ReqDvsVerdict
        {
            get
            {
                return this.reqDvsVerdict;
            }
            set
            {
                this.reqDvsVerdict = value;
            }
        }

        // Text verdict flagged Ignore and Normalised.
        [DescriptionAttribute("Safe browsing scanning verdict. Indicates whether or not either the safe search or site content ratings feature was applied to the transaction.")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-request-rewrite")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string ReqRewrite
        {
            get
            {
                return this.reqRewrite;
            }
            set
            {
                this.reqRewrite = value;
            }
        }

        // Response-side counterpart of DvsScanVerdict but flagged Ignore instead of Basic.
        [DescriptionAttribute("Response side DVS scan verdict")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-resp-dvs-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string RespDvsScanVerdict
        {
            get
            {
                return this.respDvsScanVerdict;
            }
            set
            {
                this.respDvsScanVerdict = value;
            }
        }

        // Response-side threat text; empty until assigned.
        [DescriptionAttribute("Response side DVS threat name")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-resp-dvs-threat-name")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string RespDvsThreat
        {
            get
            {
                return this.respDvsThreat;
            }
            set
            {
                this.respDvsThreat = value;
            }
        }

        // Response-side verdict name; empty until assigned.
        [DescriptionAttribute("Response side DVS verdict name")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-resp-dvs-verdictname")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string RespDvsVerdict
        {
            get
            {
                return this.respDvsVerdict;
            }
            set
            {
                this.respDvsVerdict = value;
            }
        }

        // Held separately from CacheResultCode and ScResultCodeDenial.
        [DescriptionAttribute("Result code")]
        [ImageNameAttribute("Success")]
        [DisplayNameAttribute("x-result-code")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string XResultCode
        {
            get
            {
                return this.xResultCode;
            }
            set
            {
                this.xResultCode = value;
            }
        }

        // Text field flagged Ignore and Normalised; empty by default.
        [DescriptionAttribute("Sophos specific identifier: (threat location)")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-sophos-file-name")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string SophosFile
        {
            get
            {
                return this.sophosFile;
            }
            set
            {
                this.sophosFile = value;
            }
        }

        // Stored as a string, so a numeric return code is kept as text.
        [DescriptionAttribute("Sophos specific identifier: (scan return code)")]
        [ImageNameAttribute("Error")]
        [DisplayNameAttribute("x-sophos-scanerror")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string SophosScanErr
        {
            get
            {
                return this.sophosScanErr;
            }
            set
            {
                this.sophosScanErr = value;
            }
        }

        // Name text, separate from the other engines' virus fields.
        [DescriptionAttribute("Sophos specific identifier: (threat name)")]
        [ImageNameAttribute("Infection")]
        [DisplayNameAttribute("x-sophos-virus-name")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string SophosVirus
        {
            get
            {
                return this.sophosVirus;
            }
            set
            {
                this.sophosVirus = value;
            }
        }

        // Obsolete, Hidden and Ignore, so any use triggers a compiler warning. SuspectUserAgent2
        // near the end uses its own storage.
        [Obsolete]
        [DescriptionAttribute("Suspect user agent, if applicable. If the WebProxy determines the user agent is suspect, it will log the user agent in this field. Otherwise, it logs a hyphen.")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-suspect-user-agent")]
        [HiddenAttribute, IgnoreAttribute]
        [NormalisedAttribute]
        public string SuspectUserAgent
        {
            get
            {
                return this.suspectUserAgent;
            }
            set
            {
                this.suspectUserAgent = value;
            }
        }

        // A long flagged Message; it defaults to 0.
        [DescriptionAttribute("Transaction ID")]
        [ImageNameAttribute("Id")]
        [DisplayNameAttribute("x-transaction-id")]
        [MessageAttribute]
        public long TransactionID
        {
            get
            {
                return this.transactionID;
            }
            set
            {
                this.transactionID = value;
            }
        }

        // The score is held as text, so a value like "-4.5" is not parsed into the float
        // WebRepScore or the long RawWBRSScore.
        [DescriptionAttribute("Decoded WBRS score <-10.0-10.0>")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("x-wbrs-score")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WbrsScore
        {
            get
            {
                return this.wbrsScore;
            }
            set
            {
                this.wbrsScore = value;
            }
        }

        // Reason text, Ignore and Normalised.
        [DescriptionAttribute("Web reputation threat reason")]
        [ImageNameAttribute("Message")]
        [DisplayNameAttribute("x-wbrs-threat-reason")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WbrsThreatReason
        {
            get
            {
                return this.wbrsThreatReason;
            }
            set
            {
                this.wbrsThreatReason = value;
            }
        }

        // Threat-type text; empty until set.
        [DescriptionAttribute("Web reputation threat type")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-wbrs-threat-type")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WbrsThreatType
        {
            get
            {
                return this.wbrsThreatType;
            }
            set
            {
                this.wbrsThreatType = value;
            }
        }

        // A long flagged Ignore only, with no Normalised flag; it defaults to 0.
        [DescriptionAttribute("Raw numeric WBRS score")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("Raw WBRS score")]
        [IgnoreAttribute]
        public long RawWBRSScore
        {
            get
            {
                return this.rawWBRSScore;
            }
            set
            {
                this.rawWBRSScore = value;
            }
        }

        // Numeric code separate from the request-side and response-side codes below; assigning one
        // never fills the others.
        [DescriptionAttribute("URL category code (numeric) of the URL category assigned to the transaction")]
        [ImageNameAttribute("Version")]
        [DisplayNameAttribute("URL category code")]
        [IgnoreAttribute]
        public long URLCategoryCode
        {
            get
            {
                return this.uRLCategoryCode;
            }
            set
            {
                this.uRLCategoryCode = value;
            }
        }

        // Request-side numeric code, defaulting to 0.
        [DescriptionAttribute("The URL category code (numeric) determined during request-side scanning")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("Request Side URL Category Code")]
        [IgnoreAttribute]
        public long UrlReqCatCode
        {
            get
            {
                return this.urlReqCatCode;
            }
            set
            {
                this.urlReqCatCode = value;
            }
        }

        // Abbreviated text form, held apart from the numeric UrlReqCatCode.
        [DescriptionAttribute("The URL category verdict determined during request-side scanning, abbreviated")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("x-webcat-req-code-abbr")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WebcatReqCodeAbbr
        {
            get
            {
                return this.webcatReqCodeAbbr;
            }
            set
            {
                this.webcatReqCodeAbbr = value;
            }
        }

        // Full-name text form of the request-side verdict.
        [DescriptionAttribute("The URL category verdict determined during request-side scanning, full name")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("x-webcat-req-code-full")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WebcatReqCodeFull
        {
            get
            {
                return this.webcatReqCodeFull;
            }
            set
            {
                this.webcatReqCodeFull = value;
            }
        }

        // Response-side numeric code, defaulting to 0.
        [DescriptionAttribute("The URL category code (numeric) determined during response-side scanning")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("Response Side URL Category Code")]
        [IgnoreAttribute]
        public long UrlRespCatCode
        {
            get
            {
                return this.urlRespCatCode;
            }
            set
            {
                this.urlRespCatCode = value;
            }
        }

        // Abbreviated response-side text, independent of UrlRespCatCode.
        [DescriptionAttribute("The URL category verdict determined during response-side scanning, abbreviated")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("x-webcat-resp-code-abbr")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WebcatRespCodeAbbr
        {
            get
            {
                return this.webcatRespCodeAbbr;
            }
            set
            {
                this.webcatRespCodeAbbr = value;
            }
        }

        // Full-name response-side text.
        [DescriptionAttribute("The URL category verdict determined during response-side scanning, full name")]
        [ImageNameAttribute("Category")]
        [DisplayNameAttribute("x-webcat-resp-code-full")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WebcatRespCodeFull
        {
            get
            {
                return this.webcatRespCodeFull;
            }
            set
            {
                this.webcatRespCodeFull = value;
            }
        }

        // Verdict text, Ignore and Normalised.
        [DescriptionAttribute("Malware scanning verdict from Webroot")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-webroot-scanverdict")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WebrootScanVerdict
        {
            get
            {
                return this.webrootScanVerdict;
            }
            set
            {
                this.webrootScanVerdict = value;
            }
        }

        // Threat-name text; empty by default.
        [DescriptionAttribute("Webroot specific identifier: (Threat name)")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x-webroot-threat-name")]
        [IgnoreAttribute]
        [NormalisedAttribute]
        public string WebrootThreat
        {
            get
            {
                return this.webrootThreat;
            }
            set
            {
                this.webrootThreat = value;
            }
        }

        // First of 31 TimeSpan timing properties, all Summable and ExcludeAutoAnalysis. This one
        // has no Ignore flag, so it is treated differently from most later timings.
        [DescriptionAttribute("Wait-time for first written to server")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2s-first-byte-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan P2sFirstByteTime
        {
            get
            {
                return this.p2sFirstByteTime;
            }
            set
            {
                this.p2sFirstByteTime = value;
            }
        }

        // Summable without Ignore, like P2sFirstByteTime.
        [DescriptionAttribute("Wait-time for first response byte from server")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-s2p-first-byte-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan S2PFirstByteTime
        {
            get
            {
                return this.s2PFirstByteTime;
            }
            set
            {
                this.s2PFirstByteTime = value;
            }
        }

        // Zero until set. A TimeSpan keeps 100 ns ticks, so 00:00:01.2 plus 00:00:00.8 adds to
        // exactly 00:00:02.
        [DescriptionAttribute("Wait-time for first request byte from new client connection")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-c2p-first-byte-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan C2PFirstByteTime
        {
            get
            {
                return this.c2PFirstByteTime;
            }
            set
            {
                this.c2PFirstByteTime = value;
            }
        }

        // Part of the first-byte group of four, none of which carries Ignore.
        [DescriptionAttribute("Wait-time for first byte written to client")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2c-first-byte-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan P2cFirstByteTime
        {
            get
            {
                return this.p2cFirstByteTime;
            }
            set
            {
                this.p2cFirstByteTime = value;
            }
        }


        // Wait-time half of a pair with P2pAuthSvcTime; neither carries Ignore.
        [DescriptionAttribute("Wait-time to receive the response from the Web Proxy authentication process, after the Web Proxy sent the request")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-auth-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan P2pAuthWaitTime
        {
            get
            {
                return this.p2pAuthWaitTime;
            }
            set
            {
                this.p2pAuthWaitTime = value;
            }
        }

        // Lists ExcludeAutoAnalysis before Summable. Attribute order makes no difference to the
        // flags it carries.
        [DescriptionAttribute("Wait-time to receive the response from the Web Proxy authentication process, including the time required for the Web Proxy to send the request")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-auth-svc-time")]
        [ExcludeAutoAnalysisAttribute]
        [SummableAttribute]
        public TimeSpan P2pAuthSvcTime
        {
            get
            {
                return this.p2pAuthSvcTime;
            }
            set
            {
                this.p2pAuthSvcTime = value;
            }
        }
        // From here the timing properties add Ignore on top of Summable and ExcludeAutoAnalysis,
        // except the DNS pair.
        [DescriptionAttribute("Wait-time to receive the response from the AVC process, including the time required for the Web Proxy to send the request")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-avc-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pAvcSvcTime
        {
            get
            {
                return this.p2pAvcSvcTime;
            }
            set
            {
                this.p2pAvcSvcTime = value;
            }
        }


        // Wait-time counterpart of P2pAvcSvcTime, with the same flags.
        [DescriptionAttribute("Wait-time to receive the response from the AVC process, after the Web Proxy sent the request")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-avc-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pAvcWaitTime
        {
            get
            {
                return this.p2pAvcWaitTime;
            }
            set
            {
                this.p2pAvcWaitTime = value;
            }
        }

        // Ignore, Summable and ExcludeAutoAnalysis; zero by default.
        [DescriptionAttribute("Wait-time to write request body to server after header")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2s-body-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2sBodyTime
        {
            get
            {
                return this.p2sBodyTime;
            }
            set
            {
                this.p2sBodyTime = value;
            }
        }

        // Same flags as the other body-time properties.
        [DescriptionAttribute("Wait-time for complete response body after header received")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-s2p-body-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan S2PBodyTime
        {
            get
            {
                return this.s2PBodyTime;
            }
            set
            {
                this.s2PBodyTime = value;
            }
        }

        // Stored independently of C2PHeaderTime and C2PFirstByteTime; no total is computed here.
        [DescriptionAttribute("Wait-time for complete client body")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-c2p-body-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan C2PBodyTime
        {
            get
            {
                return this.c2PBodyTime;
            }
            set
            {
                this.c2PBodyTime = value;
            }
        }

        // Body-time value written to the client; zero until set.
        [DescriptionAttribute("Wait-time for complete body written to client")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2c-body-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2CBodyTime
        {
            get
            {
                return this.p2CBodyTime;
            }
            set
            {
                this.p2CBodyTime = value;
            }
        }

        // A single duration with no wait/service pair.
        [DescriptionAttribute("Time required for the Web Proxy to read a response from the disk cache.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-fetch-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pFetchTime
        {
            get
            {
                return this.p2pFetchTime;
            }
            set
            {
                this.p2pFetchTime = value;
            }
        }

        // Wait half of a pair with P2pDcaRespSvcTime.
        [DescriptionAttribute("Wait-time to receive the response from the Dynamic Content Analysis engine, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-dca-resp-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pDcaRespWaitTime
        {
            get
            {
                return this.p2pDcaRespWaitTime;
            }
            set
            {
                this.p2pDcaRespWaitTime = value;
            }
        }

        // Service half of the pair; its value is not checked against the wait time.
        [DescriptionAttribute("Wait-time to receive the verdict from the Dynamic Content Analysis engine, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-dca-resp-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pDcaRespSvcTime
        {
            get
            {
                return this.p2pDcaRespSvcTime;
            }
            set
            {
                this.p2pDcaRespSvcTime = value;
            }
        }

        // Breaks the Ignore pattern of its neighbours: it is Summable and ExcludeAutoAnalysis
        // only.
        [DescriptionAttribute("Wait-time to receive the response from the Web Proxy DNS process, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-dns-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan P2pDnsWaitTime
        {
            get
            {
                return this.p2pDnsWaitTime;
            }
            set
            {
                this.p2pDnsWaitTime = value;
            }
        }

        // Like P2pDnsWaitTime, it carries no Ignore flag.
        [DescriptionAttribute("Wait-time to receive the response from the Web Proxy DNS process, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-dns-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute]
        public TimeSpan P2pDnsSvcTime
        {
            get
            {
                return this.p2pDnsSvcTime;
            }
            set
            {
                this.p2pDnsSvcTime = value;
            }
        }
        // Header-time values are stored one per property; none are derived from the first-byte
        // times.
        [DescriptionAttribute("Wait-time to write request header to server after first byte")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2s-header-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2sHeaderTime
        {
            get
            {
                return this.p2sHeaderTime;
            }
            set
            {
                this.p2sHeaderTime = value;
            }
        }

        // Kept in s2PHeaderTime, separate from S2PHeaderTime2.
        [DescriptionAttribute("Wait-time for server header after first response byte")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-s2p-header-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan S2PHeaderTime
        {
            get
            {
                return this.s2PHeaderTime;
            }
            set
            {
                this.s2PHeaderTime = value;
            }
        }

        // Client header time, zero by default.
        [DescriptionAttribute("Wait-time for complete client header after first byte")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-c2p-header-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan C2PHeaderTime
        {
            get
            {
                return this.c2PHeaderTime;
            }
            set
            {
                this.c2PHeaderTime = value;
            }
        }

        // Its own field, s2PHeaderTime2, keeps it independent of S2PHeaderTime despite the similar
        // name.
        [DescriptionAttribute("Wait-time for complete header written to client")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-s2p-header-time 2")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan S2PHeaderTime2
        {
            get
            {
                return this.s2PHeaderTime2;
            }
            set
            {
                this.s2PHeaderTime2 = value;
            }
        }

        // Service half of a pair with P2pMcRespWaitTime.
        [DescriptionAttribute("Wait-time to receive the verdict from the McAfee scanning engine, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-mcafee-resp-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pMcRespSvcTime
        {
            get
            {
                return this.p2pMcRespSvcTime;
            }
            set
            {
                this.p2pMcRespSvcTime = value;
            }
        }

        // Wait half of the pair; the two are stored and summed separately.
        [DescriptionAttribute("Wait-time to receive the response from the McAfee scanning engine, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-mcafee-resp-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pMcRespWaitTime
        {
            get
            {
                return this.p2pMcRespWaitTime;
            }
            set
            {
                this.p2pMcRespWaitTime = value;
            }
        }

        // Service half of a pair with P2pSophosRespWaitTime.
        [DescriptionAttribute("Wait-time to receive the verdict from the Sophos scanning engine, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-sophos-resp-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pSophosRespSvcTime
        {
            get
            {
                return this.p2pSophosRespSvcTime;
            }
            set
            {
                this.p2pSophosRespSvcTime = value;
            }
        }

        // Wait half of the pair, with the same flags.
        [DescriptionAttribute("Wait-time to receive the response from the Sophos scanning engine, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-sophos-resp-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pSophosRespWaitTime
        {
            get
            {
                return this.p2pSophosRespWaitTime;
            }
            set
            {
                this.p2pSophosRespWaitTime = value;
            }
        }

        // Wait half of a pair with P2pReputSvcTime.
        [DescriptionAttribute("Wait-time to receive the response from the Web Reputation Filters, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-reputation-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pReputWaitTime
        {
            get
            {
                return this.p2pReputWaitTime;
            }
            set
            {
                this.p2pReputWaitTime = value;
            }
        }

        // Service half of the pair; zero by default.
        [DescriptionAttribute("Wait-time to receive the verdict from the Web Reputation Filters, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-reputation-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pReputSvcTime
        {
            get
            {
                return this.p2pReputSvcTime;
            }
            set
            {
                this.p2pReputSvcTime = value;
            }
        }

        // Wait half of a pair with P2pAswReqSvcTime.
        [DescriptionAttribute("Wait-time to receive the verdict from the Web Proxy anti-spyware process, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-asw-req-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pAswReqWaitTime
        {
            get
            {
                return this.p2pAswReqWaitTime;
            }
            set
            {
                this.p2pAswReqWaitTime = value;
            }
        }

        // Service half of the pair, flagged Ignore like most timings.
        [DescriptionAttribute("Wait-time to receive the verdict from the Web Proxy anti-spyware process, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-asw-req-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pAswReqSvcTime
        {
            get
            {
                return this.p2pAswReqSvcTime;
            }
            set
            {
                this.p2pAswReqSvcTime = value;
            }
        }

        // Service half of a pair with P2pWebrootRespWaitTime.
        [DescriptionAttribute("Wait-time to receive the verdict from the Webroot scanning engine, including the time required for the Web Proxy to send the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-webroot-resp-svc-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pWebrootRespSvcTime
        {
            get
            {
                return this.p2pWebrootRespSvcTime;
            }
            set
            {
                this.p2pWebrootRespSvcTime = value;
            }
        }

        // Last timing property; zero until set.
        [DescriptionAttribute("Wait-time to receive the response from the Webroot scanning engine, after the Web Proxy sent the request.")]
        [ImageNameAttribute("Hour")]
        [DisplayNameAttribute("x-p2p-webroot-resp-wait-time")]
        [SummableAttribute]
        [ExcludeAutoAnalysisAttribute, IgnoreAttribute]
        public TimeSpan P2pWebrootRespWaitTime
        {
            get
            {
                return this.p2pWebrootRespWaitTime;
            }
            set
            {
                this.p2pWebrootRespWaitTime = value;
            }
        }

        // Flagged Ignore only, with no Normalised, Hidden or Obsolete. Its underscore display name
        // keeps it apart from SuspectUserAgent.
        [DescriptionAttribute("Suspect user agent, if applicable. If the WebProxy determines the user agent is suspect, it will log the user agent in this field. Otherwise, it logs a hyphen.")]
        [ImageNameAttribute("IDP")]
        [DisplayNameAttribute("x_suspect_user_agent")]
        [IgnoreAttribute]
        public string SuspectUserAgent2
        {
            get
            {
                return this.suspectUserAgent2;
            }
            set
            {
                // Stores the value as given; assigning null replaces the empty-string default.
                this.suspectUserAgent2 = value;
            }
        }
        #endregion
    }
}
