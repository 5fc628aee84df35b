/*
 * Declares serializable record types for log sources: a web proxy, a telephony system, an asset
 * management agent, two mail gateway formats and two web gateways. Each type extends one of the
 * shared base schemas for web, telephony, user or email records. Every type is a flat set of
 * read/write properties over private fields, and the accessors do no validation or conversion. The
 * attributes on each property hold its display name, image name and description as strings, plus
 * marker attributes such as Basic, Normalised, Summable and ByteSize. Fields start at blank values
 * rather than null, and class-level attributes refer to properties by name inside plain strings.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Under [Serializable] the private fields, not the properties, make up the serialized form, so
    /// renaming a field changes it. The FallbackSummary template names InternalIP and ExternalIP
    /// with .ToString appended, and SummaryOriginDomain lists ContentType, StatusCode, Categories
    /// and Referrer as text. The compiler does not check these strings, so renaming any of those
    /// properties means editing them here too.
    /// </summary>
    [Serializable]
    [DisplayName("Cisco Umbrella Web")]
    [SummaryOriginDomain("ContentType", "StatusCode", "Categories", "Referrer")]
    [FallbackSummary("User", "Combination of User, Internal IP, & External IP", new string[] { "[User]", "[InternalIP.ToString]", "[ExternalIP.ToString]" }, typeof(string), "User")]
    public class CiscoUmbrellaProxySchema : WebSchema
    {
        // statusCode has no initializer, so it starts at 0 like any long field. The explicit "= 0"
        // on the numeric fields below gives the same result.
        private  long statusCode;
        // identity and the other string-array fields start as a one-element array holding an empty
        // string, not an empty array. A record that never had the value set therefore reports a
        // Length of 1.
        private string[] identity = new string[] { "" };
        // All three addresses start as IPHelper.Blank. Their setters store whatever they are
        // given, null included, with no check.
        private IPAddress internalIp = IPHelper.Blank;
        private IPAddress externalIp = IPHelper.Blank;
        private IPAddress destination = IPHelper.Blank;
        private string contentType = "";
        private  long bytesSent = 0;
        private long bytesRcvd = 0;
        private long responseBodySize = 0;
        private string action = "";
        // referrer starts at WebAddress.None, so an unset referrer is that value and not null.
        private WebAddress referrer = WebAddress.None;
        // userAgent and sha are protected while the other fields are private, so a derived class
        // can read or overwrite them directly without using UserAgent or SHA.
        protected string userAgent = "";
        private string[] categories = new string[] { "" };
        protected string sha = "";
        private string virus = "";
        private string[] application = new string[] { "" };
        private string aMPDisposition = "";
        private string aMPMalware = "";
        private  long aMPScore = 0;
        private string[] identityType = new string[] { "" };
        private string[] blockedCategories = new string[] { "" };
        private string sourceHost = "";
        private string internalNetwork = "";
        private string sites = "";
        private string network = "";

        // The field initializers above already give every member its starting value, so the
        // constructor body has nothing to do.
        public CiscoUmbrellaProxySchema()
        {

        }

        [Basic]
        [Normalised]
        [DisplayName("Identity")]
        [ImageName("Device")]
        [DescriptionAttribute("Which identities, in order of granularity, made the request through the intelligent proxy.")]
        public string[] Identity
        {
            // The getter returns the stored array itself, so a caller that changes an element
            // changes this record. The setter keeps the caller's array reference in the same way,
            // without copying it.
            get { return identity; }
            set { identity = value; }
        }

        [Basic]
        [DisplayName("Internal IP")]
        [ImageName("Computer")]
        [DescriptionAttribute("The internal IP address of the computer making the request.")]
        public IPAddress InternalIP
        {
            // Plain pass-through accessors. The value is not normalised or compared with
            // ExternalIP or Destination.
            get { return internalIp; }
            set { internalIp = value; }
        }

        [Basic]
        [DisplayName("External IP")]
        [ImageName("Computer")]
        [DescriptionAttribute("The egress IP address of the network where the request originated.")]
        public IPAddress ExternalIP
        {
            get { return externalIp; }
            set { externalIp = value; }
        }

        [Basic]
        [ImageName("Computer")]
        [DescriptionAttribute("The destination IP address of the request.")]
        public IPAddress Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Mime Type")]
        [ImageName("MIMEObject")]
        [DescriptionAttribute("The type of web content, typically text/html.")]
        public string ContentType
        {
            // ContentType is one of the names listed in the class's SummaryOriginDomain string
            // list, so renaming this property means editing that list.
            get { return contentType; }
            set { contentType = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [DescriptionAttribute("Whether the destination was blocked or allowed.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        [Basic]
        [ImageName("Site")]
        [DescriptionAttribute("The referring domain or URL.")]
        public WebAddress Referrer
        {
            // Referrer is listed by name in SummaryOriginDomain as well.
            get { return referrer; }
            set { referrer = value; }
        }

        [Normalised]
        [DisplayName("Agent")]
        [ImageName("Agent")]
        [DescriptionAttribute("The browser agent that made the request.")]
        public string UserAgent
        {
            // UserAgent reads and writes the protected userAgent field, which derived classes can
            // also change directly.
            get { return userAgent; }
            set { userAgent = value; }
        }

        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [DescriptionAttribute("The HTTP status code; should always be 200 or 201.")]
        public long StatusCode
        {
            // Nothing here limits the value to the 200 or 201 named in the description, so any
            // long is stored. The web appliance schema at the end of the namespace holds its
            // status code as an int instead.
            get { return statusCode; }
            set { statusCode = value; }
        }

        [Summable]
        [ByteSize]
        [DisplayName("Bytes Sent")]
        [DescriptionAttribute("Request size in bytes.")]
        public long BytesSent
        {
            // BytesSent, BytesRcvd and ResponseBodySize are three independent counters, and none
            // is computed from another. A parser has to fill each one separately, and any it skips
            // stays at 0.
            get { return bytesSent; }
            set { bytesSent = value; }
        }

        [Summable]
        [ByteSize]
        [DisplayName("Bytes Received")]
        [DescriptionAttribute("Response size in bytes.")]
        public long BytesRcvd
        {
            get { return bytesRcvd; }
            set { bytesRcvd = value; }
        }

        [Summable]
        [ByteSize]
        [DisplayName("Bytes Receive (Body Size)")]
        [DescriptionAttribute("Response body size in bytes.")]
        public long ResponseBodySize
        {
            get { return responseBodySize; }
            set { responseBodySize = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Category")]
        [DescriptionAttribute("The security or content categories that the destination matches. For category definitions, see Understanding Security Categories and Understanding Content Categories.")]
        public string[] Categories
        {
            // Categories is also named in SummaryOriginDomain. Like Identity, it hands out and
            // stores the array by reference.
            get { return categories; }
            set { categories = value; }
        }

        [Message]
        [ImageName("Id")]
        [DescriptionAttribute("SHA256 hex digest of the response content.")]
        public string SHA
        {
            // SHA is marked Message rather than Basic or Normalised. It reads and writes the
            // protected sha field.
            get { return sha; }
            set { sha = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Infection")]
        [DescriptionAttribute("The detection name according to the antivirus engine used in file inspection.")]
        public string Virus
        {
            get { return virus; }
            set { virus = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Application")]
        [DescriptionAttribute("A list of all potentially unwanted application (PUA) results for the proxied file as returned by the antivirus scanner.")]
        public string[] Application
        {
            // Application starts, like the other array properties, as a single empty-string
            // element.
            get { return application; }
            set { application = value; }
        }

        [Normalised]
        [DisplayName("AMP Disposition")]
        [ImageName("IDP")]
        [DescriptionAttribute("The status of the files proxied and scanned by Cisco Advanced Malware Protection (AMP) as part of the Umbrella File Inspection feature; can be Clean, Malicious or Unknown.")]
        public string AMPDisposition
        {
            get { return aMPDisposition; }
            set { aMPDisposition = value; }
        }

        [Normalised]
        [DisplayName("AMP Malware")]
        [ImageName("IDP")]
        [DescriptionAttribute("If Malicious, the name of the malware according to AMP.")]
        public string AMPMalware
        {
            get { return aMPMalware; }
            set { aMPMalware = value; }
        }

        [DisplayName("AMP Score")]
        [ImageName("IDP")]
        [DescriptionAttribute("The score of the malware from AMP.")]
        public long AMPScore
        {
            // An unset score reads as 0, the same as a reported score of 0. Only the parser
            // filling this record can tell the two apart.
            get { return aMPScore; }
            set { aMPScore = value; }
        }

        [Normalised]
        [DisplayName("Identity Type")]
        [ImageName("Device")]
        [DescriptionAttribute("The type of identity that made the request. For example, Roaming Computer, Network, and so on. Available in version 3 and above.")]
        public string[] IdentityType
        {
            // IdentityType and Identity are separate arrays. Nothing here keeps their lengths or
            // order matched.
            get { return identityType; }
            set { identityType = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Blocked Categories")]
        [ImageName("Category")]
        [DescriptionAttribute("The categories that resulted in the destination being blocked. Available in version 4 and above.")]
        public string[] BlockedCategories
        {
            get { return blockedCategories; }
            set { blockedCategories = value; }
        }

        [Normalised]
        [DisplayName("Source Host")]
        [ImageName("Computer")]
        [DescriptionAttribute("The AD Computer identified as being associated with this request.")]
        public string SourceHost
        {
            // SourceHost, InternalNetwork, Sites and Network are single strings rather than arrays
            // like Identity. Several values arriving for one of them have to fit into one string.
            get { return sourceHost; }
            set { sourceHost = value; }
        }

        [Normalised]
        [DisplayName("Internal Network")]
        [ImageName("Network")]
        [DescriptionAttribute("The Internal Network identified as being associated with this request.")]
        public string InternalNetwork
        {
            get { return internalNetwork; }
            set { internalNetwork = value; }
        }

        [Normalised]
        [ImageName("Site")]
        [DescriptionAttribute("The sites identified as being associated with this request.")]
        public string Sites
        {
            get { return sites; }
            set { sites = value; }
        }

        [Normalised]
        [ImageName("Network")]
        [DescriptionAttribute("The network identified as being associated with this request.")]
        public string Network
        {
            get { return network; }
            set { network = value; }
        }
    }

    /// <summary>
    /// The fallback template names OriginationName, which is the property name. It does not use the
    /// field origName or the display label "Caller Name", so renaming that property means editing
    /// the template.
    /// </summary>
    [Serializable]
    [DisplayName("SWYX Ware")]
    [FallbackSummary("User", "Combination of Caller Name and Caller Number", new string[] { "[OriginationName]", "[CallerNo]" }, typeof(string), "User")]
    public class SWYXWareSchema : TelephonySchema
    {
        // callID has no initializer, so it starts at 0.
        private long callID;
        private string origName = "";
        private string calledName = "";
        private string destNumber = "";
        private string destName = "";
        // Every timestamp starts at DateTime.MinValue. A comparison against that value tells a
        // time that was never set from one that was.
        private DateTime scriptConnectDateTime = DateTime.MinValue;
        private DateTime deliveredDateTime = DateTime.MinValue;
        private DateTime connectDateTime = DateTime.MinValue;
        private DateTime endDateTime = DateTime.MinValue;
        private string currency = "";
        // The cost amount is held apart from the currency text in the field above. A Costs value
        // carries no unit of its own and is only meaningful alongside Currency.
        private float costs = 0;
        private string state = "";
        // publicAccessPrefix is a long, so a prefix arriving as text must be parsed into a number
        // before it is assigned.
        private long publicAccessPrefix = 0;
        private string lCRProvider = "";
        private string projectNumber = "";
        private string aOC = "";
        private string origDevice = "";
        private string destDevice = "";
        private string transferredByNumber = "";
        private string transferredByName = "";
        // The three transferred-call identifiers each default to 0. An untransferred call
        // therefore shows 0 in all of them.
        private long transferredCallId1 = 0;
        private long transferredCallId2 = 0;
        private long transferredToCallId = 0;
        private DateTime transferDateTime = DateTime.MinValue;
        private string disconnectReason = "";

        // All fields already have their starting values from the initializers above.
        public SWYXWareSchema()
        {

        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Basic]
        [ImageName("Id")]
        [DescriptionAttribute("The ID of the call")]
        public long CallID
        {
            // CallID, like every accessor in this class, stores the value exactly as given, with
            // no range check.
            get { return callID; }
            set { callID = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("User")]
        [DisplayName("Caller Name")]
        [DescriptionAttribute("The name of who made the call")]
        public string OriginationName
        {
            get { return origName; }
            set { origName = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("User")]
        [DisplayName("Called Name")]
        [DescriptionAttribute("The name of who was called")]
        public string CalledName
        {
            get { return calledName; }
            set { calledName = value; }
        }

        [Normalised]
        [ImageName("PhoneCalled")]
        [DisplayName("Destination Number")]
        [DescriptionAttribute("The phone number that was dialed")]
        public string DestinationNumber
        {
            get { return destNumber; }
            set { destNumber = value; }
        }

        [Normalised]
        [ImageName("PhoneCalled")]
        [DisplayName("Destination Name")]
        [DescriptionAttribute("The name of who was called")]
        public string DestinationName
        {
            get { return destName; }
            set { destName = value; }
        }

        [ImageName("Date")]
        [DisplayName("Script Connect Date and Time")]
        public DateTime ScriptConnectDateTime
        {
            // The four call-stage timestamps are independent. Nothing checks that they are in
            // order, or that EndDateTime comes after ConnectDateTime.
            get { return scriptConnectDateTime; }
            set { scriptConnectDateTime = value; }
        }

        [ImageName("Date")]
        [DisplayName("Delivered Date and Time")]
        public DateTime DeliveredDateTime
        {
            get { return deliveredDateTime; }
            set { deliveredDateTime = value; }
        }

        [ImageName("Date")]
        [DisplayName("Connect Date and Time")]
        public DateTime ConnectDateTime
        {
            get { return connectDateTime; }
            set { connectDateTime = value; }
        }

        [ImageName("Date")]
        [DisplayName("End Date and Time")]
        public DateTime EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Currency")]
        [DescriptionAttribute("The currency the call was costed in")]
        public string Currency
        {
            get { return currency; }
            set { currency = value; }
        }

        [Basic]
        [Summable]
        [Currency]
        [ImageName("Currency")]
        [DescriptionAttribute("The cost of the call")]
        public float Costs
        {
            // Costs is the only property in this class marked Summable and Currency.
            get { return costs; }
            set { costs = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Signal")]
        [DescriptionAttribute("The state of the call")]
        public string State
        {
            get { return state; }
            set { state = value; }
        }

        [DescriptionAttribute("The number to dial for public phone access")]
        [DisplayName("Public Access Prefix")]
        public long PublicAccessPrefix
        {
            // A prefix that is never set reads as 0.
            get { return publicAccessPrefix; }
            set { publicAccessPrefix = value; }
        }

        [Normalised]
        [DisplayName("LCR Provider")]
        public string LCRProvider
        {
            get { return lCRProvider; }
            set { lCRProvider = value; }
        }

        [Normalised]
        [DisplayName("Project Number")]
        public string ProjectNumber
        {
            get { return projectNumber; }
            set { projectNumber = value; }
        }

        [Normalised]
        public string AOC
        {
            // AOC is Normalised but has no DisplayName or Description, unlike most properties
            // here.
            get { return aOC; }
            set { aOC = value; }
        }

        [Normalised]
        [ImageName("Device")]
        [DisplayName("Origination Device")]
        public string OriginationDevice
        {
            get { return origDevice; }
            set { origDevice = value; }
        }

        [Normalised]
        [ImageName("Device")]
        [DisplayName("Destination Device")]
        public string DestinationDevice
        {
            get { return destDevice; }
            set { destDevice = value; }
        }

        [Normalised]
        [DisplayName("Transferred by Number")]
        public string TransferredByNumber
        {
            get { return transferredByNumber; }
            set { transferredByNumber = value; }
        }

        [Normalised]
        [DisplayName("Transferred By Name")]
        public string TransferredByName
        {
            get { return transferredByName; }
            set { transferredByName = value; }
        }

        [DescriptionAttribute("The transferred ID of the call")]
        [ImageName("Id")]
        [DisplayName("Transferred Call ID")]
        public long TransferredCallId1
        {
            // TransferredCallId1 and TransferredCallId2 are set separately. Either may stay at 0
            // while the other holds a value.
            get { return transferredCallId1; }
            set { transferredCallId1 = value; }
        }

        [DescriptionAttribute("The second transferred ID of the call")]
        [ImageName("Id")]
        [DisplayName("Transferred Call ID 2")]
        public long TransferredCallId2
        {
            get { return transferredCallId2; }
            set { transferredCallId2 = value; }
        }

        [DescriptionAttribute("The transferred to ID of the call")]
        [ImageName("Id")]
        [DisplayName("Transferred To Call ID")]
        public long TransferredToCallId
        {
            get { return transferredToCallId; }
            set { transferredToCallId = value; }
        }

        [ImageName("Date")]
        [DisplayName("Transfer Date and Time")]
        public DateTime TransferDateTime
        {
            // TransferDateTime stays at DateTime.MinValue until a setter runs.
            get { return transferDateTime; }
            set { transferDateTime = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Message")]
        [DisplayName("Disconnect Reason")]
        [DescriptionAttribute("The reason the call ended")]
        public string DisconnectReason
        {
            // DisconnectReason is one of the few properties in this class marked both Basic and
            // Normalised.
            get { return disconnectReason; }
            set { disconnectReason = value; }
        }
    }
    
    /// <summary>
    /// The fallback template names User and Source. The Source part matches the Source property
    /// below, so renaming that property means editing the template.
    /// </summary>
    [Serializable]
    [DisplayName("DSM Asset Management Agent")]
    [FallbackSummary("User", "Combination of User and Source", new string[] { "[User]", "[Source]" }, typeof(string), "User")]
    public class AssetManagement : UserSchema, ICloneable
    {
        // These four fields are exactly the ones Clone copies by hand. A field added here must
        // also be copied in Clone, or the copy will keep its default.
        private string source ="";
        private string filename="";
        private string location="";
        private long size = 0;

        public AssetManagement()
        {

        }

        // Clone builds a new instance, copies the four fields of this class one by one, and then
        // passes the new object to the Clone(a) overload. The strings are immutable and size is a
        // value type, so the copy shares no changeable state with the original through these
        // fields.
        public override object Clone()
        {
            AssetManagement a = new AssetManagement();
            a.source = this.source;
            a.filename = this.filename;
            a.location = this.location;
            a.size = this.size;
            // This call runs after the local fields are set, and its return value is not used. The
            // method always returns a, the object it built.
            Clone(a);
            return a;
        }

        [Normalised]
        [Basic]
        [ImageName("Computer")]
        [DescriptionAttribute("The Source of the file transfer")]
        public string Source
        {
            // Source is one of the two names used in the class's fallback template.
            get { return source; }
            set { source = value; }
        }

        [Normalised]
        [Basic]
        [ImageName("File")]
        [DescriptionAttribute("The file that was transferred")]
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Folder")]
        [DescriptionAttribute("Where the file is located")]
        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        [Summable]
        [Basic]
        [ByteSize]
        [DescriptionAttribute("The size of the file transfer")]
        public long Size
        {
            // Size is a long marked Summable and ByteSize. An unset size reads as 0.
            get { return size; }
            set { size = value; }
        }
    }

    /// <summary>
    /// The fallback template names ClientIP with .ToString appended. The class declares no
    /// constructor, so C# supplies a public parameterless one and the field initializers still run.
    /// </summary>
    [Serializable]
    [DisplayName("Clearswift MIMEsweeper for Web")]
    [FallbackSummary("User", "Combination of User and Source", new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class ClearswiftMAILSweeperForWebSchema : WebSchema
    {
        // status has no initializer, so an unset Status reads as 0.
        private int status;
        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }


        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [DescriptionAttribute("This shows a standard result code for an HTTP request")]
        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [DescriptionAttribute("This is the IP address of the client computer which made the request to the server.")]
        public System.Net.IPAddress ClientIP
        {
            // ClientIP reads the clientIP field declared at the bottom of the class.
            get { return clientIP; }
            set { clientIP = value; }
        }

        [Basic]
        [DisplayName("Server")]
        [Description("The name of the server involved")]
        [ImageName("Server")]
        public System.Net.IPAddress ServerIP
        {
            get { return serverIP; }
            set { serverIP = value; }
        }

        // These fields are declared after the properties, but field initializers run when the
        // object is created wherever they appear. ClientIP and ServerIP therefore read as
        // IPHelper.Blank until they are set.
        private System.Net.IPAddress clientIP = IPHelper.Blank;
        private System.Net.IPAddress serverIP = IPHelper.Blank;
    }

    /// <summary>
    /// Unlike the web and telephony schemas above, this one has no FallbackSummary attribute.
    /// </summary>
    [Serializable]
    [DisplayName("Clearswift MAILSweeper RML")]
    public class ClearswiftMAILSweeperRMLSchema : EmailSchema
    {
        /// <summary>
        /// All four fields start blank: three empty strings and a size of 0.
        /// </summary>
        private string scenario = "";
        private string spamStatus = "";
        private long size = 0;
        private string messageID = "";

        public ClearswiftMAILSweeperRMLSchema()
        {

        }

        [Normalised]
        [ImageName("Event")]
        [DisplayName("Scenario")]
        public string Scenario
        {
            get { return scenario; }
            set { scenario = value; }
        }

        [Normalised]
        [ImageName("Flag")]
        [DisplayName("Spam Status")]
        public string SpamStatus
        {
            get { return spamStatus; }
            set { spamStatus = value; }
        }

        [ByteSize]
        [Summable]
        [DisplayName("Size")]
        public long Size
        {
            // Size here is a long marked ByteSize and Summable, the same as in the other mail
            // gateway schema below.
            get { return size; }
            set { size = value; }
        }

        [Message]
        [ImageName("Id")]
        [DisplayName("Message ID")]
        public string MessageID
        {
            // MessageID carries the Message marker, as SHA does in the proxy schema.
            get { return messageID; }
            set { messageID = value; }
        }
    }

    [Serializable]
    [DisplayName("Clearswift MAILSweeper MSW")]
    public class ClearswiftMAILSweeperMSWSchema : EmailSchema
    {
        /// <summary>
        /// errorCode has no initializer, so an unset ErrorCode reads as 0 and cannot be told from a
        /// reported 0.
        /// </summary>
        private int errorCode;
        private string classification = "";
        private long size = 0;
        private string policy = "";

        public ClearswiftMAILSweeperMSWSchema()
        {

        }

        [ImageName("Error")]
        [DisplayName("Error Code")]
        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        [ByteSize]
        [Summable]
        [DisplayName("Size")]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        [ImageName("Category")]
        [DisplayName("Classification")]
        [Normalised]
        public string Classification
        {
            // Classification and Policy are Normalised strings that start empty.
            get { return classification; }
            set { classification = value; }
        }

        [ImageName("Policy")]
        [DisplayName("Policy")]
        [Normalised]
        public string Policy
        {
            get { return policy; }
            set { policy = value; }
        }
    }

    /// <summary>
    /// The fallback template lists User, then ClientDns, then ClientIp with .ToString appended, in
    /// the same order as its description. Renaming any of those properties means editing these
    /// strings.
    /// </summary>
    [Serializable]
    [DisplayName("Clearswift Web Appliance - SECURE Web Gateway")]
    [FallbackSummary("User", "Username, client hostname, or client IP address.", new string[] { "[User]", "[ClientDns]", "[ClientIp.ToString]" }, typeof(string), "User")]
    public class ClearswiftMIMESweeperWebApplianceSchema : WebSchema
    {
        // statusCode is an int here, unlike the long used in the proxy schema, so values are
        // limited to the int range.
        private int statusCode;
        private long requestSize;
        private IPAddress clientIp = IPHelper.Blank;
        private string clientDns = "";
        private IPAddress serverIp = IPHelper.Blank;
        // category starts as a one-element array holding an empty string, so an unset Category has
        // Length 1.
        private string[] category = new string[] { "" };
        // remoteUser has no initializer, so an unset RemoteUser reads as false, the same as "not
        // remote".
        private bool remoteUser;

        // The field initializers above supply every starting value.
        public ClearswiftMIMESweeperWebApplianceSchema()
        {

        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Basic]
        [ImageName("StatusCode")]
        [DisplayName("Status Code")]
        public int StatusCode
        {
            get { return statusCode; }
            set { statusCode = value; }
        }

        [ByteSize]
        [Summable]
        [DisplayName("Request Size")]
        public long RequestSize
        {
            // RequestSize is the only Summable byte count in this class, and it reads as 0 when
            // unset.
            get { return requestSize; }
            set { requestSize = value; }
        }

        [ImageName("Computer")]
        [DisplayName("Client IP")]
        [Basic]
        [DescriptionAttribute("Client IP address.")]
        public IPAddress ClientIp
        {
            get { return clientIp; }
            // ClientIp stores any address it is given, null included, without checks.
            set { clientIp = value; }
        }

        [Normalised]
        [ImageName("Computer")]
        [DisplayName("Client DNS")]
        [DescriptionAttribute("Hostname of the client.")]
        public string ClientDns
        {
            get { return clientDns; }
            set { clientDns = value; }
        }

        [ImageName("Server")]
        [DisplayName("Server IP")]
        [DescriptionAttribute("Server IP address.")]
        public IPAddress ServerIp
        {
            get { return serverIp; }
            set { serverIp = value; }
        }

        [Normalised]
        [Basic]
        [ImageName("Category")]
        [DescriptionAttribute("Category of the site that was logged.")]
        public string[] Category
        {
            get { return category; }
            // The getter returns the stored array itself, so changing an element changes this
            // record.
            set { category = value; }
        }

        [Basic]
        [ImageName("Flag")]
        [DisplayName("Remote User")]
        [DescriptionAttribute("Wheather it was a remote user or not.")]
        public bool RemoteUser
        {
            get { return remoteUser; }
            // A plain bool with no third state, so "not reported" and "not a remote user" look the
            // same.
            set { remoteUser = value; }
        }
    }
}
