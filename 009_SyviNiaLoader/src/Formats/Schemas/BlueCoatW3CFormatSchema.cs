/*
 * Holds one parsed record of a proxy access log in the W3C extended log format, as a flat set of
 * read/write properties on top of WebSchema, one property per log field. Each property wraps a
 * private backing field that starts at a neutral value: "" for text, 0 for numbers, a zero
 * TimeSpan, a blank address, WebAddress.None, or a one-element array holding "". No getter or
 * setter converts, validates or cross-checks anything, so a value reads back exactly as the code
 * that fills the record wrote it. The attributes on the class and on each property are metadata
 * (display names, icons, descriptions and marker tags) that only code reading them by reflection
 * can act on; this class acts on none of them.
 */
using System.Net;
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// [Serializable] makes runtime serialization copy every private backing field below by name,
    /// and none is marked [NonSerialized], so renaming a field changes the serialized form.
    /// FallbackSummaryAttribute names members only through the strings "[User]" and
    /// "[SourceIP.ToString]". SummaryOriginDomainAttribute lists RSContent, SCStatus,
    /// SCFilterCategories and Referrer as plain strings. Nothing ties these strings to the
    /// properties at build time, so renaming a property without editing them leaves them pointing
    /// at nothing.
    /// </summary>
    [Serializable()]
    [DisplayNameAttribute("BlueCoat W3C Format")]
    [FallbackSummaryAttribute("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    [SummaryOriginDomainAttribute("RSContent", "SCStatus", "SCFilterCategories", "Referrer")]
   public class BlueCoatW3CFormatSchema : WebSchema
    {
        //
        // W3C fields
        // (requires 'date', 'time' and 'c-ip')
        IPAddress sourceIP = IPHelper.Blank;
        // Client address, one of the three fields the note above lists as required. It starts as
        // IPHelper.Blank, and the setter stores any IPAddress it is given, null included, with no
        // check. The class-level fallback summary names it as text, so a rename has to be copied
        // there.
        [BasicAttribute()]
        [DisplayNameAttribute("Source")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress SourceIP
        {
            get { return sourceIP; }
            set { sourceIP = value; }
        }

        // Every string backing field in this class starts as "" rather than null, so a field the
        // log never supplied reads as an empty string. The setters still store null if they are
        // handed null.
        string csContent = "";
        // Client-side content type, kept apart from RSContent further down. Both use the
        // MIMEObject icon but have independent fields, so filling one leaves the other at "".
        [NormalisedAttribute()]
        [DisplayNameAttribute("Content")]
        [ImageNameAttribute("MIMEObject")]
        [DescriptionAttribute("The type of object. Usually the MIME-type.")]
        public string CSContent
        {
            get { return csContent; }
            set { csContent = value; }
        }

        // Starts as WebAddress.None instead of null; what that value holds is decided inside
        // WebAddress. ChannelURL uses the same default.
        WebAddress referrer = WebAddress.None;
        // This property's name appears as a string in SummaryOriginDomainAttribute on the class,
        // so the two must be renamed together.
        [BasicAttribute()]
        [DisplayNameAttribute("Referrer")]
        [ImageNameAttribute("Site")]
        [DescriptionAttribute("The referring website")]
        public WebAddress Referrer
        {
            get { return referrer; }
            set { referrer = value; }
        }

        string csUserAgent = "";
        // Kept as one raw string; nothing in this class splits it into browser, version or
        // platform parts.
        [NormalisedAttribute()]
        [DisplayNameAttribute("User Agent")]
        [ImageNameAttribute("Agent")]
        [DescriptionAttribute("The identifying information that the client browser reports about itself.")]
        public string CSUserAgent
        {
            get { return csUserAgent; }
            set { csUserAgent = value; }
        }

        string csAuthGroup = "";
        // Tagged [Obsolete], [Hidden] and [Ignore]. The string[] property CSAuthGroups near the
        // end holds the same kind of value in its own field, so writing one never updates the
        // other.
        [Obsolete]
        [HiddenAttribute()]
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Auth Group")]
        [ImageNameAttribute("Management")]
        [DescriptionAttribute("Group that an authenticated user belongs to")]
        public string CSAuthGroup
        {
            get { return csAuthGroup; }
            set { csAuthGroup = value; }
        }


        // cs-bytes field
        // Requests the number of bytes sent by the client to the server.
        long csBytes = 0;
        // A long holds counts above int's limit of 2,147,483,647 (about 2 GB). The setter has no
        // range check, so a negative value is kept as given.
        [DisplayNameAttribute("Request Size")]
        [BasicAttribute()]
        [SummableAttribute()]
        [ByteSizeAttribute]
        [DescriptionAttribute("The number of bytes sent by the client to the server.")]
        public long CSBytes
        {
            get { return csBytes; }
            set { csBytes = value; }
        }

        // cs-method field
        // Requests the method used in the request.
        string csMethod = "";
        // Text rather than an enumeration, so any verb the log carries, standard HTTP or not, is
        // stored exactly as written.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("HTTP Method")]
        [ImageNameAttribute("HTTPMethod")]
        [DescriptionAttribute("The method used by the client.")]
        public string CSMethod
        {
            get { return csMethod; }
            set { csMethod = value; }
        }

        string csVersion = "";
        // Version text is stored unparsed; nothing here splits it into major and minor numbers.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Version")]
        [ImageNameAttribute("Version")]
        [DescriptionAttribute("The protocol version used.")]
        public string CSVersion
        {
            get { return csVersion; }
            set { csVersion = value; }
        }


        // time-taken field
        System.TimeSpan duration = new TimeSpan(); // timespan since bluecoat boxes are dodgey
        // A TimeSpan counts 100-nanosecond ticks, so a time-taken of 250 ms is held as 2,500,000
        // ticks. Turning the log's raw number into a TimeSpan is left to the caller of the setter.
        // TimeTaken further down is a separate TimeSpan field with no link to this one, so the two
        // can hold different values.
        [SummableAttribute()]
        [BasicAttribute()]
        [DisplayNameAttribute("Duration")]
        [DescriptionAttribute("The time elapsed during the client connection.")]
        public System.TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        // sc-content field
        // The type of object.
        // for instance, text/html, image/gif, and so on. 
        string rsContent = "";
        // Server-side content type. Its name is listed as text in SummaryOriginDomainAttribute, so
        // that string must follow any rename here.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Remote Content")]
        [ImageNameAttribute("MIMEObject")]
        [DescriptionAttribute("The type of object.")]
        public string RSContent
        {
            get { return rsContent; }
            set { rsContent = value; }
        }

        // s-action field
        string sAction = "";
        // Held as a string, so an action that a log writes as a number is kept as its digits and
        // not converted to an int.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Server Action")]
        [ImageNameAttribute("Action")]
        [DescriptionAttribute("The action taken to process this request. NOTE: 'cached' is used by ELFF but has int value.")]
        public string SAction
        {
            get { return sAction; }
            set { sAction = value; }
        }

        // sc-filter-category
        // Requests the filter category
        string scFilterCategory = "";
        // Single-category form, tagged [Obsolete], [Hidden] and [Ignore]. SCFilterCategories below
        // keeps categories as an array in a separate field, and neither property copies into the
        // other.
        [Obsolete]
        [HiddenAttribute()]
        [IgnoreAttribute()]
        [DisplayNameAttribute("Filter Category")]
        [ImageNameAttribute("Category")]
        [DescriptionAttribute("Filtering reason. Why it was denied (such as sex or business).")]
        public string SCFilterCategory
        {
            get { return scFilterCategory; }
            set { scFilterCategory = value; }
        }


        // Defaults to a one-element array holding "", not an empty array, so an untouched record
        // reports Length 1. A test for "no categories" has to look at the element as well as the
        // length.
        string[] scFilterCategories = new string[] { "" };
        // The getter returns the stored array itself and the setter keeps the caller's reference.
        // Changing an element through either path therefore changes this record. The property is
        // named in SummaryOriginDomainAttribute.
        [BasicAttribute()]
        [DisplayNameAttribute("Filter Categories")]
        [ImageNameAttribute("Category")]
        [DescriptionAttribute("Filtering reason. Why it was denied (such as sex or business).")]
        public string[] SCFilterCategories
        {
            get { return scFilterCategories; }
            set { scFilterCategories = value; }
        }

        // sc-filter-result field
        string scFilterResult = "";
        // Free text with no mapping to a fixed set of outcomes, so any product's wording is stored
        // as it comes.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Filter Result")]
        [DescriptionAttribute("UFS event (May differ between Websense or SmartFilter or others).")]
        public string SCFilterResult
        {
            get { return scFilterResult; }
            set { scFilterResult = value; }
        }

        // sc-status field
        string scStatus = "";
        // Requests the status field of the archived hit.
        [NormalisedAttribute()]
        [BasicAttribute()]
        [DisplayNameAttribute("Status Code")]
        [ImageNameAttribute("StatusCode")]
        [DescriptionAttribute("The code returned by the cache to the client (HTTP code).")]
        public string SCStatus
        {
            // Status kept as text such as "200" or "403" rather than an int, so an empty or
            // non-numeric code is stored with no parse step. Its name is listed in
            // SummaryOriginDomainAttribute.
            get { return scStatus; }
            set { scStatus = value; }
        }

        // sc-bytes field
        // Requests the number of bytes sent from the appliance to the client.
        long scBytes = 0;
        // Counts the opposite direction from CSBytes. The two are independent longs, and nothing
        // in this class adds them into a total.
        [SummableAttribute()]
        [BasicAttribute()]
        [ByteSizeAttribute]
        [DisplayNameAttribute("Bytes Received")]
        [DescriptionAttribute("Number of bytes sent from appliance to client.")]
        public long SCBytes
        {
            get { return scBytes; }
            set { scBytes = value; }
        }

        // s-hierarchy field
        string destHierarchy = "";
        // Requests the s-hierarchy field of the archived hit.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Hierarchy")]
        [ImageNameAttribute("Server")]
        [DescriptionAttribute("How and where the object was retrieved from the cache hierarchy (DIRECT from the server, PARENT_HIT = from the parent cache, and so on).")]
        public string DestHierarchy
        {
            // Kept as free text, so any hierarchy code in the log is accepted without being
            // matched against a fixed list.
            get { return destHierarchy; }
            set { destHierarchy = value; }
        }

        // s-ip field
        IPAddress destIP = IPHelper.Blank;
        // Requests the s-ip field of the archived hit.
        [BasicAttribute()]
        [DisplayNameAttribute("Destination")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("Server IP, the IP address of the server on which the log entry was generated.")]
        public IPAddress DestIP
        {
            // Server-side address, defaulting to IPHelper.Blank like SourceIP. It is a separate
            // field from DestSupplierIP and RIP, and none of the three is derived from another.
            get { return destIP; }
            set { destIP = value; }
        }

        // s-port field
        // Requests the s-port field of the archived hit.
        int destPort;
        // destPort has no initialiser, so it starts at int's default of 0. The setter takes any
        // int without a check, including negatives or numbers above 65535, the largest TCP or UDP
        // port.
        [BasicAttribute()]
        [DisplayNameAttribute("Destination Port")]
        [ImageNameAttribute("Port")]
        [DescriptionAttribute("The port the server used to for the connection.")]
        public int DestPort
        {
            get { return destPort; }
            set { destPort = value; }
        }

        string destSiteName = "";
        // A free-text name with no lookup against DestIP; setting either one leaves the other
        // unchanged.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Destination Site Name")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("Internet service and instance number running on client computer.")]
        public string DestSiteName
        {
            get { return destSiteName; }
            set { destSiteName = value; }
        }

        // s-supplier-ip field
        // Requests the s-supplier-ip field of the archived hit.
        IPAddress destSupplierIP = IPHelper.Blank;
        // Supplier address in parsed form, starting as IPHelper.Blank. DestSupplierName holds a
        // text form in its own field, and neither fills the other.
        [DisplayNameAttribute("Destination Supplier IP")]
        [ImageNameAttribute("Server")]
        [DescriptionAttribute("SUPPLIER IP - IP address of server/cache from which the object was received.")]
        public IPAddress DestSupplierIP
        {
            get { return destSupplierIP; }
            set { destSupplierIP = value; }
        }

        // s-supplier-name field
        string destSupplierName = "";
        // Requests the s-supplier-name field of the archived hit.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Destination Supplier Name")]
        [ImageNameAttribute("Server")]
        [DescriptionAttribute("SUPPLIER NAME - Name or IP address of the server/cache from which the object was received.")]
        public string DestSupplierName
        {
            // Only a string, so a host name and an address written out as text are stored alike,
            // with no address parsing on set.
            get { return destSupplierName; }
            set { destSupplierName = value; }
        }


        // time_taken field
        // Requests the length of time of the archived hit.
        System.TimeSpan timeTaken = new TimeSpan();
        // A zero TimeSpan until set. It is independent of Duration above, so a record can carry
        // different values in the two.
        [DisplayNameAttribute("Time Taken")]
        [ImageNameAttribute("Hour")]
        [DescriptionAttribute("Amount of time the request took to process.")]
        public System.TimeSpan TimeTaken
        {
            get { return timeTaken; }
            set { timeTaken = value; }
        }

        // x-virus-id field
        // Requests the x-virus-id field of the archived hit.
        string xVirusID = "";
        // Stays "" unless a value is set; the setter keeps any identifier text as given.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Virus ID")]
        [ImageNameAttribute("Infection")]
        [DescriptionAttribute("Virus information")]
        public string XVirusID
        {
            get { return xVirusID; }
            set { xVirusID = value; }
        }


        // audiocodec field
        // Requests the value of the audiocodec field of the archived hit.
        string audioCodec = "";
        // Codec name as text. VideoCodec further down holds the picture codec in its own field.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Audio Codec")]
        [ImageNameAttribute("Movie")]
        [DescriptionAttribute("The audio codec used for the sound data stream")]
        public string AudioCodec
        {
            get { return audioCodec; }
            set { audioCodec = value; }
        }

        // rs-streaming-content field
        // Requests the value of the rs-streaming-content field of the archived hit.
        string rsStreamingContent = "";
        // Streaming-content text, stored unchanged. It shares the Movie icon with the codec and
        // rate fields, but none of them are linked.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Streaming Content")]
        [ImageNameAttribute("Movie")]
        [DescriptionAttribute("Information about the content of the data stream")]
        public string RsStreamingContent
        {
            get { return rsStreamingContent; }
            set { rsStreamingContent = value; }
        }

        // x-exception-id field
        string xExceptionID = "";
        // Requests the x-exception-id field of the archived hit.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Exception ID")]
        [ImageNameAttribute("Id")]
        [DescriptionAttribute("Information about the exceptions")]
        public string XExceptionID
        {
            // Exception identifier kept as text, so named codes and empty values both pass through
            // unchanged.
            get { return xExceptionID; }
            set { xExceptionID = value; }
        }

        // avgbandwidth field
        // Requests the value of the avgbandwidth-field of the archived hit.
        string avgbandwidth = "";
        // Text form of average bandwidth, tagged [Obsolete], [Ignore] and [Hidden]. AvgBandwidth2
        // further down has the same display name but stores a long in its own field, and neither
        // copies into the other.
        [Obsolete]
        [IgnoreAttribute()]
        [HiddenAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Average Bandwidth")]
        [ImageNameAttribute("Signal")]
        [DescriptionAttribute("The average data transfer on the bandwidth")]
        public string Avgbandwidth
        {
            get { return avgbandwidth; }
            set { avgbandwidth = value; }
        }


        // x-cert-observed-error field
        string xCertObserveErr = "";
        // Requests the x-cert-observed-error field of the archived hit.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Certificate Observed Errors")]
        [ImageNameAttribute("Error")]
        [DescriptionAttribute("Information about certificate errors")]
        public string XCertObserveError
        {
            // Stored as one string; nothing here splits it into separate errors.
            get { return xCertObserveErr; }
            set { xCertObserveErr = value; }
        }

        // x-connection-negotiated-cipher-strength field
        string xConnNegCipherStr = "";
        // Requests the x-connection-negotiated-cipher_strength field of the archived hit.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Connection Negotiated Cipher Strength")]
        [ImageNameAttribute("Signal")]
        [DescriptionAttribute("The connection strength")]
        public string XConnectionNegotiatedCipherStrength
        {
            // Cipher strength kept as text, unlike the long cipher-size fields further down.
            get { return xConnNegCipherStr; }
            set { xConnNegCipherStr = value; }
        }

        // x-cert-hostname field
        string xCertHN = "";
        // Requests the x-cert-hostname field of the archived hit.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Certificate Hostname")]
        [ImageNameAttribute("Certificate")]
        [DescriptionAttribute("The name on the certificate")]
        public string XCertificateHostname
        {
            // Host name taken from the certificate, held as text and not compared with any other
            // host field in the class.
            get { return xCertHN; }
            set { xCertHN = value; }
        }

        // x-cert-hostname-category field
        string xCertHNCat = "";
        // Requests the x-cert-hostname-category field of the archived hit.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Certificate Hostname Category")]
        [ImageNameAttribute("Category")]
        [DescriptionAttribute("The category group the certificate host belongs to")]
        public string XCertificateHostnameCategory
        {
            // A single category string. The server-side certificate categories near the end are a
            // string[] in a separate field.
            get { return xCertHNCat; }
            set { xCertHNCat = value; }
        }


        // r-ip field
        // Requests the outbound server's IP address for the archived hit.
        IPAddress rIP = IPHelper.Blank;
        // Outbound-server address in parsed form, defaulting to IPHelper.Blank and independent of
        // DestIP.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Outbound Server IP")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("IP address from the outbound server URL.")]
        public IPAddress RIP
        {
            get { return rIP; }
            set { rIP = value; }
        }


        // icap-status field
        // Requests the value of the ICAP status field of the archived hit.
        string icapStatus = "";
        // General ICAP status. CsIcapStatus and RsIcapStatus near the end are separate
        // per-direction fields, and none of them is derived from this one.
        [NormalisedAttribute()]
        [DisplayNameAttribute("ICAP Status")]
        [ImageNameAttribute("StatusCode")]
        [DescriptionAttribute("Internet Content Adaptation Protocol status")]
        public string IcapStatus
        {
            get { return icapStatus; }
            set { icapStatus = value; }
        }

        // x-surfcontrol-denied field
        // Requests the value of SurfControl Denied field of the archived hit.
        string surfControlDenied = "";
        // Denial text stored unchanged, with no link to SCFilterResult or the filter-category
        // fields.
        [NormalisedAttribute()]
        [DisplayNameAttribute("SurfControl Denied")]
        [ImageNameAttribute("IDP")]
        [DescriptionAttribute("Information about denied content")]
        public string SurfControlDenied
        {
            get { return surfControlDenied; }
            set { surfControlDenied = value; }
        }

        // x-transaction-id field
        string transactionID = "";
        // Requests the x-transaction-id field of the archived hit.
        [MessageAttribute()]
        [DisplayNameAttribute("Transaction ID")]
        [ImageNameAttribute("Message")]
        [DescriptionAttribute("Transaction information")]
        public string TransactionID
        {
            // Transaction identifier as text. The transaction UUID property near the end has its
            // own field and is not derived from this one.
            get { return transactionID; }
            set { transactionID = value; }
        }

        // avgbandwidth field
        // Requests the value of the avgbandwidth-field of the archived hit.
        long avgBandwidth2 = 0;
        // Numeric average bandwidth as a long, so fractional values cannot be held. It shares its
        // display name with the text property Avgbandwidth above.
        [SummableAttribute()]
        [BasicAttribute()]
        [DisplayNameAttribute("Average Bandwidth")]
        [DescriptionAttribute("Average bandwidth at which the client was connected to the server.")]
        public long AvgBandwidth2
        {
            get { return avgBandwidth2; }
            set { avgBandwidth2 = value; }
        }

        // c-dns field
        // Requests the value of the c-dns-field of the archived hit.
        string cDns = "";
        // Client host name as text. No name resolution happens here, and SourceIP is not filled
        // from it or the other way round.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Client DNS")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("Hostname of the client.")]
        public string CDns
        {
            get { return cDns; }
            set { cDns = value; }
        }

        // c-starttime field
        // Requests the value of the c-starttime-field of the archived hit.
        System.TimeSpan cStartTime = new TimeSpan();
        // Holds a stream timestamp in seconds as a TimeSpan, so 12.5 seconds becomes 00:00:12.5,
        // which is 125,000,000 ticks. Converting the log's seconds value is the caller's job.
        [MessageAttribute()]
        [DisplayNameAttribute("Client Start Time")]
        [ImageNameAttribute("Hour")]
        [DescriptionAttribute("Timestamp (in seconds) of the stream when an entry is generated in the log file.")]
        public System.TimeSpan CStartTime
        {
            get { return cStartTime; }
            set { cStartTime = value; }
        }

        // rate field
        // Requests the value of the rate-field of the archived hit.
        long cRate = 0;
        // A long, so a fractional rate cannot be stored exactly; it starts at 0 until set.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Client Rate")]
        [ImageNameAttribute("Movie")]
        [DescriptionAttribute("Mode of Windows Media Player when the last command event was sent.")]
        public long CRate
        {
            get { return cRate; }
            set { cRate = value; }
        }

        // c-status field
        // Requests the value of the c-status-field of the archived hit.
        string cStatus = "";
        // Client-side status, stored apart from SCStatus. Both are strings, and neither is filled
        // from the other.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Client Status Code")]
        [ImageNameAttribute("StatusCode")]
        [DescriptionAttribute("Codes that describe client status.")]
        public string CStatus
        {
            get { return cStatus; }
            set { cStatus = value; }
        }

        // c-player-id field
        // Requests the value of the c-player-id-field of the archived hit.
        string cPlayerId = "";
        // A string rather than a Guid, so the identifier is accepted in whatever format the log
        // uses, without parsing.
        [IgnoreAttribute()]
        [MessageAttribute()]
        [DisplayNameAttribute("Player ID")]
        [ImageNameAttribute("Application")]
        [DescriptionAttribute("Globally unique identifier (GUID) of the player.")]
        public string CPlayerId
        {
            get { return cPlayerId; }
            set { cPlayerId = value; }
        }

        // c-player-language field
        // Requests the value of the c-player-language-field of the archived hit.
        string cPlayerLanguage = "";
        // Language-country code as text; no culture lookup is done on it.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Player Language")]
        [ImageNameAttribute("Site")]
        [DescriptionAttribute("Client language-country code.")]
        public string CPlayerLanguage
        {
            get { return cPlayerLanguage; }
            set { cPlayerLanguage = value; }
        }

        // c-player-version field
        // Requests the value of the c-player-version-field of the archived hit.
        string cPlayerVersion = "";
        // Version kept as text, so no numeric comparison between versions is possible from this
        // field alone.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Player Version")]
        [ImageNameAttribute("Version")]
        [DescriptionAttribute("Version number of the player.")]
        public string CPlayerVersion
        {
            get { return cPlayerVersion; }
            set { cPlayerVersion = value; }
        }

        // c-hostexe field
        // Requests the value of the c-hostexe-field of the archived hit.
        string cHostExe = "";
        // Application name as text. CHostExeVer below stores its version in a separate field, and
        // the two are paired only by sitting in the same record.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Host Application")]
        [ImageNameAttribute("Application")]
        [DescriptionAttribute("The application used")]
        public string CHostExe
        {
            get { return cHostExe; }
            set { cHostExe = value; }
        }

        // c-hostexever field
        // Requests the value of the c-hostexever-field of the archived hit.
        string cHostExeVer = "";
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Host Application Version")]
        [ImageNameAttribute("Version")]
        [DescriptionAttribute("Host application version number.")]
        public string CHostExeVer
        {
            get { return cHostExeVer; }
            set { cHostExeVer = value; }
        }

        // c-os field
        // Requests the value of the c-os-field of the archived hit.
        string cOS = "";
        // Operating system name. COSVersion below holds its version in a separate field.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Client Operating System")]
        [ImageNameAttribute("OS")]
        [DescriptionAttribute("Client computer operating system.")]
        public string COS
        {
            get { return cOS; }
            set { cOS = value; }
        }

        // c-os-version field
        // Requests the value of the c-os-version-field of the archived hit.
        string cOSVersion = "";
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Client Operating System Version")]
        [ImageNameAttribute("Version")]
        [DescriptionAttribute("Client computer operating system version number.")]
        public string COSVersion
        {
            get { return cOSVersion; }
            set { cOSVersion = value; }
        }

        // c-cpu field
        // Requests the value of the c-cpu-field of the archived hit.
        string cCPU = "";
        // CPU type as free text, stored unchanged.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Client CPU Type")]
        [ImageNameAttribute("Processor")]
        [DescriptionAttribute("Client computer CPU type.")]
        public string CCPU
        {
            get { return cCPU; }
            set { cCPU = value; }
        }

        // file-length field
        System.TimeSpan fileLength = new TimeSpan();
        // Media length as a TimeSpan, separate from FileSize below, which counts bytes. A
        // three-minute file is 00:03:00 here whatever its size.
        [ExcludeAutoAnalysisAttribute()]
        [DisplayNameAttribute("File Length")]
        [ImageNameAttribute("File")]
        [DescriptionAttribute("The duration of the streamed media file.")]
        public System.TimeSpan FileLength
        {
            get { return fileLength; }
            set { fileLength = value; }
        }

        // filesize field
        long filesize = 0;
        // Byte count as a long. Unlike most properties in this class it carries no
        // DisplayNameAttribute.
        [SummableAttribute()]
        [BasicAttribute()]
        [ByteSizeAttribute()]
        [DescriptionAttribute("The size of the file that was downloaded.")]
        public long FileSize
        {
            get { return filesize; }
            set { filesize = value; }
        }

        // protocol field
        string protocol = "";
        // Access protocol as text. Like FileSize, it carries no DisplayNameAttribute.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageNameAttribute("Protocol")]
        [DescriptionAttribute("Protocol used to access the stream: mms, http, or asfm.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        // transport field
        string transport = "";
        // Transport name as text, separate from Protocol above; neither field is derived from the
        // other.
        [NormalisedAttribute()]
        [DisplayNameAttribute("Transport Protocol")]
        [ImageNameAttribute("Protocol")]
        [DescriptionAttribute("Transport protocol used (UDP, TCP, multicast, etc.).")]
        public string Transport
        {
            get { return transport; }
            set { transport = value; }
        }

        // videocodec field
        string videoCodec = "";
        // Picture codec name as text, the counterpart of AudioCodec.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Video Codec")]
        [ImageNameAttribute("Movie")]
        [DescriptionAttribute("Video codec used to encode the stream.")]
        public string VideoCodec
        {
            get { return videoCodec; }
            set { videoCodec = value; }
        }

        // s-pkts-sent field
        long sPktsSent = 0;
        // Each packet counter from here to CBufferCount is a long starting at 0. Each is stored as
        // given, with no cross-check between counters.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [BasicAttribute()]
        [DisplayNameAttribute("Server Packets Sent")]
        [DescriptionAttribute("Number of packets from the server.")]
        public long SPktsSent
        {
            get { return sPktsSent; }
            set { sPktsSent = value; }
        }

        // c-pkts-received field
        long cPktsRcvd = 0;
        // Only first-try receipts are counted here. Packets repaired or resent are counted in
        // CPktsRecoveredECC and CPktsRecoveredResent.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [BasicAttribute()]
        [DisplayNameAttribute("Client Packets Received")]
        [DescriptionAttribute("Number of packets from the server that are received correctly by the client on the first try.")]
        public long CPktsRcvd
        {
            get { return cPktsRcvd; }
            set { cPktsRcvd = value; }
        }

        // c-pkts-lost-client field
        long cPktsLostClient = 0;
        // Losses on the way to the client. CPktsLostNet below counts network-layer losses in its
        // own field.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Client Packets Lost")]
        [DescriptionAttribute("Number of packets lost during transmission from server to client.")]
        public long CPktsLostClient
        {
            get { return cPktsLostClient; }
            set { cPktsLostClient = value; }
        }

        // c-pkts-lost-net field
        long cPktsLostNet = 0;
        // Network-layer losses, independent of CPktsLostClient above.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Network Packets Lost")]
        [DescriptionAttribute("Number of packets lost on the network layer.")]
        public long CPktsLostNet
        {
            get { return cPktsLostNet; }
            set { cPktsLostNet = value; }
        }

        // c-pkts-lost-cont-net field
        long cPktsLostContNet = 0;
        // A maximum-run count, stored as a long like the totals around it.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Continuous Lost Packets")]
        [DescriptionAttribute("Maximum number of continuously lost packets on the network layer.")]
        public long CPktsLostContNet
        {
            get { return cPktsLostContNet; }
            set { cPktsLostContNet = value; }
        }

        // c-resendreqs field
        long cResendReqs = 0;
        // Resend requests from the client, stored as a plain long.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Client Requests")]
        [DescriptionAttribute("Number of client requests to receive new packets.")]
        public long CResendReqs
        {
            get { return cResendReqs; }
            set { cResendReqs = value; }
        }

        // c-pkts-recovered-ecc field
        long cPktsRecoveredECC = 0;
        // Packets recovered by repair, counted apart from those recovered by resending.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Packets Repaired/Recovered")]
        [DescriptionAttribute("Number of packets repaired and recovered on the client layer.")]
        public long CPktsRecoveredECC
        {
            get { return cPktsRecoveredECC; }
            set { cPktsRecoveredECC = value; }
        }

        // c-pkts-recovered-resent field
        long cPktsRecoveredResent = 0;
        // Packets recovered by resending, counted apart from those recovered by repair.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Packets Resent")]
        [DescriptionAttribute("Number of packets recovered because they were resent via UDP.")]
        public long CPktsRecoveredResent
        {
            get { return cPktsRecoveredResent; }
            set { cPktsRecoveredResent = value; }
        }

        // c-buffercount field
        long cBufferCount = 0;
        // Number of buffering events. CTotalBufferTime below holds their combined time in a
        // separate field.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Buffer Count")]
        [DescriptionAttribute("Number of times the client buffered while playing the stream.")]
        public long CBufferCount
        {
            get { return cBufferCount; }
            set { cBufferCount = value; }
        }


        // cs-total-buffer-time field

        System.TimeSpan cTotalBufferTime = new TimeSpan();
        // Total buffering time as a TimeSpan, starting at zero. It is not computed from
        // CBufferCount or any other field.
        [SummableAttribute()]
        [ExcludeAutoAnalysisAttribute()]
        [BasicAttribute()]
        [DisplayNameAttribute("Total Buffer Time")]
        [DescriptionAttribute("Time the client used to buffer the stream.")]

        public System.TimeSpan CTotalBufferTime
        {
            get { return cTotalBufferTime; }
            set { cTotalBufferTime = value; }
        }

        // c-quality field
        long cQuality = 0;
        // A whole-number long, so a percentage with a fraction such as 99.5 cannot be held
        // exactly. Rounding is up to whoever calls the setter.
        [ExcludeAutoAnalysisAttribute()]
        [SummableAttribute()]
        [DisplayNameAttribute("Quality")]
        [DescriptionAttribute("Percentage of packets that were received by the client, indicating the quality of the stream.")]
        public long CQuality
        {
            get { return cQuality; }
            set { cQuality = value; }
        }

        // s-dns field
        string sDns = "";
        // Requests the s-dns field of the archived hit.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Server DNS")]
        [ImageNameAttribute("Server")]
        [DescriptionAttribute("Hostname of the appliance.")]
        public string SDns
        {
            // Appliance host name as text, not resolved against DestIP.
            get { return sDns; }
            set { sDns = value; }
        }

        // s-total-clients field
        long sTotalClients = 0;
        // Requests the s-total-clients field of the archived hit.
        [SummableAttribute()]
        [ExcludeAutoAnalysisAttribute()]
        [DisplayNameAttribute("Connected Clients")]
        [DescriptionAttribute("Clients connected to the server.")]
        public long STotalClients
        {
            // Client count as a long, starting at 0 until set.
            get { return sTotalClients; }
            set { sTotalClients = value; }
        }

        // s-cpu-util field
        long sCpuUtil = 0;
        // Requests the s-cpu-util field of the archived hit.
        [SummableAttribute()]
        [ExcludeAutoAnalysisAttribute()]
        [DisplayNameAttribute("Proxy CPU Load")]
        [DescriptionAttribute("Average load on the proxy's processor.")]
        public long SCpuUtil
        {
            // A whole-number long, so a fractional load value cannot be stored exactly.
            get { return sCpuUtil; }
            set { sCpuUtil = value; }
        }

        // s-sessionid field
        long sSessionId = 0;
        // Requests the s-sessionid field of the archived hit.
        [MessageAttribute()]
        [DisplayNameAttribute("Session ID")]
        [ImageNameAttribute("Id")]
        [DescriptionAttribute("The id associated with the session")]
        public long SSessionId
        {
            // Session identifier as a long starting at 0, so 0 is also the value of a record whose
            // session was never set.
            get { return sSessionId; }
            set { sSessionId = value; }
        }

        // x-cache-info field
        // Requests the value of the x-cacheinfo-field of the archived hit.
        string xCacheInfo = "";
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cache Information")]
        [ImageNameAttribute("Cached")]
        [DescriptionAttribute("Cache Information")]
        public string XCacheInfo
        {
            // Cache information kept as one free-text string.
            get { return xCacheInfo; }
            set { xCacheInfo = value; }
        }

        // channelurl field
        WebAddress channelUrl = WebAddress.None;
        // Requests the value of the channelurl-field of the archived hit.
        [BasicAttribute()]
        [DisplayNameAttribute("Channel")]
        [ImageNameAttribute("Site")]
        [DescriptionAttribute("URL to the .nsc file.")]
        public WebAddress ChannelURL
        {
            // Starts as WebAddress.None, the same default as Referrer. Any parsing of the URL is
            // left to WebAddress and to the caller.
            get { return channelUrl; }
            set { channelUrl = value; }
        }

        // r-supplier-ip field
        IPAddress rSupplierIP = System.Net.IPAddress.None;
        // Requests the r-supplier-ip field of the archived hit.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Remote Supplier IP")]
        [ImageNameAttribute("Computer")]
        [DescriptionAttribute("REMOTE SUPPLIER IP - IP address of server/cache from which the object was received.")]
        public IPAddress RSupplierIP
        {
            // The other address fields start as IPHelper.Blank, but this one starts as
            // IPAddress.None, the broadcast address 255.255.255.255. Code testing for an unset
            // address has to allow for that value here.
            get { return rSupplierIP; }
            set { rSupplierIP = value; }
        }

        // rowNumber field
        long rowNumber = 0;
        // Requests the rownumber field of the archived hit.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Row Number")]
        [ImageNameAttribute("Version")]
        [DescriptionAttribute("The Row that the hit appears in the log file.")]
        public long RowNumber
        {
            // Source position rather than a log field. A long allows rows beyond int's
            // 2,147,483,647, and the value stays 0 until set.
            get { return rowNumber; }
            set { rowNumber = value; }
        }

        // logFilename field
        string logFilename = "";
        // Requests the logfilename field of the archived hit.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Log File Name")]
        [ImageNameAttribute("File")]
        [DescriptionAttribute("The name of the log file the hit came from")]
        public string LogFilename
        {
            // Source file name for the record, stored as given; no path handling is done here.
            get { return logFilename; }
            set { logFilename = value; }
        }



        // x-bluecoat-appname field
        // Requests the x-bluecoat-appname field of the archived hit.
        string xBluecoatAppName = "";
        // Application name as text. The application-operation property below is a separate field.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Bluecoat Application Name")]
        [ImageNameAttribute("Application")]
        [DescriptionAttribute("The name of the Bluecoat application that created the hit.")]
        public string XBluecoatAppName
        {
            get { return xBluecoatAppName; }
            set { xBluecoatAppName = value; }
        }

        // x-bluecoat-appoperation field
        // Requests the x-bluecoat-appoperation field of the archived hit.
        string xBlueCoatAppOp = "";
        // Operation name as text, paired with the application name above only by sitting in the
        // same record.
        [IgnoreAttribute()]
        [DisplayNameAttribute("Bluecoat Application Operation")]
        [ImageNameAttribute("Application")]
        [DescriptionAttribute("The name of the Bluecoat application operation that created the hit.")]
        public string XBlueCoatAppOp
        {
            get { return xBlueCoatAppOp; }
            set { xBlueCoatAppOp = value; }
        }

        // cs-auth-group field
        // Requests the cs-auth-group field of the archived hit.
        string[] csAuthGroups = new string[] { "" };
        // Like SCFilterCategories, it defaults to a one-element array holding "", so an untouched
        // record reports Length 1. Get and set pass the array reference itself, so changing an
        // element through either path changes this record.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Authenticated Group")]
        [ImageNameAttribute("Management")]
        [DescriptionAttribute("Group that an authenticated user belongs to")]
        public string[] CSAuthGroups
        {
            get { return csAuthGroups; }
            set { csAuthGroups = value; }
        }

        // x-bluecoat-request-tenant-id
        // Requests the x-bluecoat-request-tenant-id field of the archived hit.
        long xBluecoatRequestTenantId;
        // The backing field has no initialiser, so it starts at long's default of 0.
        [IgnoreAttribute()]
        [MessageAttribute()]
        [DisplayNameAttribute("Request Tenant ID")]
        [ImageNameAttribute("Id")]
        [DescriptionAttribute("The id associated with the request")]
        public long XBluecoatRequestTenantId
        {
            get { return xBluecoatRequestTenantId; }
            set { xBluecoatRequestTenantId = value; }
        }

        // x-bluecoat-appliance-name field
        // Requests the x-bluecoat-appliance-name field of the archived hit.
        string xBluecoatApplianceName = "";
        // Appliance name as text; any value is stored unchanged.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Bluecoat Applicance Name")]
        [ImageNameAttribute("Application")]
        [DescriptionAttribute("The name of the Bluecoat applicance that created the hit.")]
        public string XBluecoatApplianceName
        {
            get { return xBluecoatApplianceName; }
            set { xBluecoatApplianceName = value; }
        }


        // x-datalocation field
        // Requests the data location field of the archived hit.
        string xDataLeakDetected = "";
        // Held as a string, so a yes/no flag stays in the log's own text form instead of being
        // turned into a bool.
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Data Leak Detected")]
        [ImageNameAttribute("Flag")]
        [DescriptionAttribute("Was there a data leak?")]
        public string XDataLeakDetected
        {
            get { return xDataLeakDetected; }
            set { xDataLeakDetected = value; }
        }

        // x-bluecoat-location-id field
        // Requests the x-bluecoat-location-id field of the archived hit.
        long xBluecoatLocationId;
        // The backing field has no initialiser, so it starts at 0. XBluecoatLocationName below
        // keeps the matching name in its own field.
        [IgnoreAttribute()]
        [MessageAttribute]
        [DisplayNameAttribute("Location ID")]
        [ImageNameAttribute("Id")]
        [DescriptionAttribute("The id associated with the location.")]
        public long XBluecoatLocationId
        {
            get { return xBluecoatLocationId; }
            set { xBluecoatLocationId = value; }
        }

        // Location name field, starting as "" like the other strings.
        string xBluecoatLocationName = "";
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Location Name")]
        [ImageNameAttribute("Network")]
        [DescriptionAttribute("The location name.")]
        public string XBluecoatLocationName
        {
            get { return xBluecoatLocationName; }
            set { xBluecoatLocationName = value; }
        }

        // x-bluecoat-access-type field
        // Requests the x-bluecoat-access-type field of the archived hit.
        string xBluecoatAccessTtype = "";
        // Access type kept as free text with no fixed set of values.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Access Type")]
        [ImageNameAttribute("Network")]
        [DescriptionAttribute("How the connection was accessed.")]
        public string XBluecoatAccessTtype
        {
            get { return xBluecoatAccessTtype; }
            set { xBluecoatAccessTtype = value; }
        }

        // x-rs-certificate-validate-status field
        // Requests the x-rs-certificate-validate-status field of the archived hit.
        string xRsCertificateValidateStatus = "";
        // This property and most of those after it carry no DescriptionAttribute; the two
        // cipher-size longs are the exceptions.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs Certificate Validate Status")]
        [ImageNameAttribute("Success")]
        public string XRsCertificateValidateStatus
        {
            get { return xRsCertificateValidateStatus; }
            set { xRsCertificateValidateStatus = value; }
        }

        // x-cs-ocsp-error field
        // Requests the x-cs-ocsp-error field of the archived hit.
        string xCsOcspError = "";
        // Client-side OCSP error text. XRsOcspError below is the server-side counterpart in its
        // own field.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs OCSP Error")]
        [ImageNameAttribute("Error")]
        public string XCsOcspError
        {
            get { return xCsOcspError; }
            set { xCsOcspError = value; }
        }

        // x-rs-ocsp-error field
        // Requests the x-rs-ocsp-error field of the archived hit.
        string xRsOcspError = "";
        // Server-side OCSP error text, independent of XCsOcspError above.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs OCSP Error")]
        [ImageNameAttribute("Error")]
        public string XRsOcspError
        {
            get { return xRsOcspError; }
            set { xRsOcspError = value; }
        }

        // x-rs-connection-negotiated-ssl-version field
        // Requests the x-rs-connection-negotiated-ssl-version field of the archived hit.
        string xRsConnectionNegotiatedSSLVersion = "";
        // Server-side negotiated SSL version as text. The client-side version below is a separate
        // field.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs Connection Negotiated SSL Version")]
        [ImageNameAttribute("Version")]
        public string XRsConnectionNegotiatedSSLVersion
        {
            get { return xRsConnectionNegotiatedSSLVersion; }
            set { xRsConnectionNegotiatedSSLVersion = value; }
        }

        // x-cs-connection-negotiated-ssl-version field
        // Requests the x-cs-connection-negotiated-ssl-version field of the archived hit.
        string xCsConnectionNegotiatedSSLVersion = "";
        // Client-side negotiated SSL version, independent of the server-side one above.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs Connection Negotiated SSL Version")]
        [ImageNameAttribute("Version")]
        public string XCsConnectionNegotiatedSSLVersion
        {
            get { return xCsConnectionNegotiatedSSLVersion; }
            set { xCsConnectionNegotiatedSSLVersion = value; }
        }

        // x-rs-connection-negotiated-cipher field
        // Requests the x-rs-connection-negotiated-cipher field of the archived hit.
        string xRsConnectionNegotiatedCipher = "";
        // Cipher name as text. Its size is held in the separate long just below.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs Connection Negotiated Cipher")]
        [ImageNameAttribute("IDP")]
        public string XRsConnectionNegotiatedCipher
        {
            get { return xRsConnectionNegotiatedCipher; }
            set { xRsConnectionNegotiatedCipher = value; }
        }

        // x-rs-connection-negotiated-cipher-size field
        // Requests the x-rs-connection-negotiated-cipher-size field of the archived hit.
        long xRsConnectionNegotiatedCipherSize = 0;
        // Cipher size as a long starting at 0. It carries both Summable and ByteSize tags, as
        // CSBytes does.
        [SummableAttribute()]
        [ByteSizeAttribute()]
        [ExcludeAutoAnalysisAttribute()]
        [DisplayNameAttribute("Rs Connection Negotiated Cipher Size")]
        [DescriptionAttribute("The rs size of the negotiated Cipher connection.")]
        public long XRsConnectionNegotiatedCipherSize
        {
            get { return xRsConnectionNegotiatedCipherSize; }
            set { xRsConnectionNegotiatedCipherSize = value; }
        }

        // x-cs-connection-negotiated-cipher field
        // Requests the x-cs-connection-negotiated-cipher field of the archived hit.
        string xCsConnectionNegotiatedCipher = "";
        // Client-side cipher name as text. Its size sits in the separate long below.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs Connection Negotiated Cipher")]
        [ImageNameAttribute("IDP")]
        public string XCsConnectionNegotiatedCipher
        {
            get { return xCsConnectionNegotiatedCipher; }
            set { xCsConnectionNegotiatedCipher = value; }
        }

        // x-cs-connection-negotiated-cipher-size field
        // Requests the x-cs-connection-negotiated-cipher-size field of the archived hit.
        long xCsConnectionNegotiatedCipherSize = 0;
        // Client-side cipher size, with the same tags as the server-side size above and an
        // independent value.
        [SummableAttribute()]
        [ByteSizeAttribute()]
        [ExcludeAutoAnalysisAttribute()]
        [DisplayNameAttribute("Cs Connection Negotiated Cipher Size")]
        [DescriptionAttribute("The cs size of the negotiated Cipher connection.")]
        public long XCsConnectionNegotiatedCipherSize
        {
            get { return xCsConnectionNegotiatedCipherSize; }
            set { xCsConnectionNegotiatedCipherSize = value; }
        }

        // x-rs-cert-hostname-categories field
        // Requests the x-rs-cert-hostname-categories field of the archived hit.
        string[] xRsCertificateHostnameCategories = new string[] { "" };
        // Defaults to a one-element array holding "", so Length is 1 before any set. Get and set
        // pass the array reference through unchanged.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs Certificate Hostname Categories")]
        [ImageNameAttribute("Category")]
        public string[] XRsCertificateHostnameCategories
        {
            get { return xRsCertificateHostnameCategories; }
            set { xRsCertificateHostnameCategories = value; }
        }

        // cs-icap-error-details field
        // Requests the cs-icap-error-details field of the archived hit.
        string csICAPErrorDetails = "";
        // Client-side ICAP error details kept as free text.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs ICAP Error Details")]
        [ImageNameAttribute("Message")]
        public string CsICAPErrorDetails
        {
            get { return csICAPErrorDetails; }
            set { csICAPErrorDetails = value; }
        }

        // rs-icap-error-details field
        // Requests the rs-icap-error-details field of the archived hit.
        string rsICAPErrorDetails = "";
        // Server-side ICAP error details, independent of the client-side field above.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs ICAP Error Details")]
        [ImageNameAttribute("Message")]
        public string RsICAPErrorDetails
        {
            get { return rsICAPErrorDetails; }
            set { rsICAPErrorDetails = value; }
        }

        // cs-icap-status field
        // Requests the cs-icap-status field of the archived hit.
        string csIcapStatus = "";
        // Client-side ICAP status as text, separate from IcapStatus and RsIcapStatus.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs ICAP Status")]
        [ImageNameAttribute("Success")]
        public string CsIcapStatus
        {
            get { return csIcapStatus; }
            set { csIcapStatus = value; }
        }

        // rs-icap-status field
        // Requests the rs-icap-status field of the archived hit.
        string rsIcapStatus = "";
        // Server-side ICAP status as text, separate from IcapStatus and CsIcapStatus.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Rs ICAP Status")]
        [ImageNameAttribute("Success")]
        public string RsIcapStatus
        {
            get { return rsIcapStatus; }
            set { rsIcapStatus = value; }
        }

        // x-cs-certificate-subject field
        // Requests the x-cs-certificate-subject field of the archived hit.
        string xCsCertificateSubject = "";
        // Certificate subject kept as one string; nothing here splits it into its parts.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs Certificate Subject")]
        [ImageNameAttribute("Subject")]
        public string XCsCertificateSubject
        {
            get { return xCsCertificateSubject; }
            set { xCsCertificateSubject = value; }
        }

        // x-cloud-rs field
        // Requests the x-cloud-rs field of the archived hit.
        string xCloudRs = "";
        // Stored as text with the Server icon; no address parsing is done on it.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cloud Rs")]
        [ImageNameAttribute("Server")]
        public string XCloudRs
        {
            get { return xCloudRs; }
            set { xCloudRs = value; }
        }

        // x-bluecoat-placeholder field
        // Requests the x-bluecoat-placeholder field of the archived hit.
        string xBluecoatPlaceholder = "";
        // It carries only a display name, with no icon or description.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Placeholder")]
        public string XBluecoatPlaceholder
        {
            get { return xBluecoatPlaceholder; }
            set { xBluecoatPlaceholder = value; }
        }

        // cs-xrequested-with field
        // Requests the cs-xrequested-with field of the archived hit.
        string csXRequestedWith = "";
        // Like the placeholder above, it carries no icon or description; the header value is
        // stored as text.
        [IgnoreAttribute()]
        [NormalisedAttribute()]
        [DisplayNameAttribute("Cs Requested With")]
        public string CsXRequestedWith
        {
            get { return csXRequestedWith; }
            set { csXRequestedWith = value; }
        }

        // x-bluecoat-transaction-uuid field
        // Requests the x-bluecoat-transaction-uuid field of the archived hit.
        string xBluecoatTransactionUuid = "";
        // A string rather than a Guid, so the UUID is accepted without parsing. It is independent
        // of TransactionID.
        [IgnoreAttribute()]
        [MessageAttribute()]
        [DisplayNameAttribute("Transaction UUID")]
        [ImageNameAttribute("Id")]
        public string XBluecoatTransactionUuid
        {
            get { return xBluecoatTransactionUuid; }
            set { xBluecoatTransactionUuid = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
