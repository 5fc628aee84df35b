/*
 * Holds one Forefront TMG firewall log record as a NetworkSchema subclass, with one read-write
 * property per log column, each backed by its own private field. Every field starts at a non-null
 * value: an empty string, IPHelper.Blank for addresses, zero for numbers, TimeSpan.Zero or
 * DateTime.MinValue, so a record whose columns are never assigned still reads back without nulls.
 * The accessors only store and return values and do no checking, so a caller can still set a
 * property to null. The attributes on the class and its properties carry display names, icon
 * names, descriptions and marker attributes, and the class itself never reads any of them.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Because the class is marked Serializable, serialization works on its private fields, so
    /// renaming or retyping one of them changes the serialized shape of a record.
    /// </summary>
    [Serializable]
    [IPv6Format]
    [DisplayName("Forefront TMG Firewall")]
    [FallbackSummary("User","Combination of User and Source IP",new[]{"[ClientUserName]","[SourceIPPort.Address.ToString]"},typeof(string),"User")]
    public class MicrosoftFTMG2009FirewallSchema : NetworkSchema
    {
        // Each string field starts as an empty string, so a column that is missing from the input
        // reads back as empty rather than null.
        private string serverName = "";
        private string protocol = "";
        // Starts as IPHelper.Blank rather than null; NatAddress below uses the same default.
        private IPAddress originalClientIP = IPHelper.Blank;
        private string sourceNetwork = "";
        private string destinationNetwork = "";
        private string action = "";
        private int resultCode = 0;
        private string rule = "";
        private string applicationProtocol = "";
        // These three fields have no initializer and start at the default zero for int and long.
        private int bidirectional;
        private long bytesSent;
        private long bytesReceived;
        // A record whose connection time is never set reports a zero duration.
        private TimeSpan connectionTime = TimeSpan.Zero;
        private string destinationName = "";
        private string clientUserName = "";
        private string userAgent = "";
        private int sessionID = 0;
        private int connectionID = 0;
        // Backs the Interface property; interface is a C# keyword, so a field with that exact name
        // would not compile without the @ prefix.
        private string intf = "";
        private string ipHeader = "";
        private string payload = "";
        // DateTime.MinValue is the starting value, so a record that never receives a GMT time
        // reports that value instead of a real one.
        private DateTime gmtLogTime = DateTime.MinValue;
        // Backs the obsolete int property IpsScanResult and is stored apart from the string field
        // nisScanResult, so setting one leaves the other unchanged.
        private int ipsScanResult = 0;
        private string ipsSignature = "";
        private IPAddress natAddress = IPHelper.Blank;
        private string fwcClientFqdn = "";
        private string fwcAppPath = "";
        private string fwcAppSHA1Hash = "";
        private int fwcAppTrustState = 0;
        private string fwcAppInternalName = "";
        private string fwcAppProductName = "";
        private string fwcAppProductVersion = "";
        private string fwcAppFileVersion = "";
        private string fwcAppOrgFileName = "";
        private int internalServiceInfo = 0;
        private string nisScanResult = "";

        // Properties in this class differ only in their attributes; NormalisedAttribute and
        // BasicAttribute appear together on most string columns, and which markers a property
        // carries is all that sets it apart from the others.
        [NormalisedAttribute]
        [DisplayName("Server Name")]
        [ImageName("Server")]
        [Description("The name of the Forefront TMG computer assigned in the operating system settings.")]
        public String ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [ImageName("Protocol")]
        [Description("The transport protocol used for the connection. Common values are TCP and UDP.")]
        public String Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        // Unlike most properties, this one carries no NormalisedAttribute or BasicAttribute
        // marker.
        [DisplayName("Original Client IP")]
        [ImageName("Computer")]
        [Description("The original IP address of the requesting client.")]
        public IPAddress OriginalClientIP
        {
            get { return originalClientIP; }
            set { originalClientIP = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Source Network")]
        [ImageName("Network")]
        [Description("The network from which the request originated.")]
        public String SourceNetwork
        {
            get { return sourceNetwork; }
            set { sourceNetwork = value; }
        }
    
        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Destination Network")]
        [ImageName("Network")]
        [Description("The network to which the request was sent.")]
        public String DestinationNetwork
        {
            get { return destinationNetwork; }
            set { destinationNetwork = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Action")]
        [ImageName("Action")]
        [Description("The action performed by the firewall for the current session or connection.")]
        public String Action
        {
            get { return action; }
            set { action = value; }
        }

        // Stored as a plain int with no range check, so any value the caller supplies is kept,
        // including negatives.
        [DisplayName("Result Code")]
        [ImageName("Version")]
        [Description("The action performed by the firewall for the current session or connection.")]
        public int ResultCode
        {
            get { return resultCode; }
            set { resultCode = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Rule")]
        [ImageName("Rule")]
        [Description("The rule that either allowed or denied access to the request.")]
        public String Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Application Protocol")]
        [ImageName("Protocol")]
        [Description("The name of the application protocol used for the connection.")]
        public String ApplicationProtocol
        {
            get { return applicationProtocol; }
            set { applicationProtocol = value; }
        }

        // Held as an int rather than a bool, so any integer value is kept exactly as given.
        [DisplayName("Bidirectional")]
        [ImageName("Direction")]
        [Description("Indicates whether the connection was bidirectional.")]
        public int Bidirectional
        {
            get { return bidirectional; }
            set { bidirectional = value; }
        }

        // BytesSent and BytesReceived are the only properties marked SummableAttribute; both use
        // long, so a count beyond int.MaxValue (2,147,483,647) fits.
        [ByteSizeAttribute]
        [SummableAttribute]
        [DisplayName("Bytes Sent")]
        [Description("The total number of bytes sent from the client to the destination host during the connection.")]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }

        [ByteSizeAttribute]
        [SummableAttribute]
        [DisplayName("Bytes Received")]
        [Description("The total number of bytes sent from the remote computer and received by the client during the connection.")]
        public long BytesReceived
        {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        // Stored as a TimeSpan that starts at zero; the setter keeps whatever value it is given,
        // negative durations included.
        [DisplayName("Connection Time")]
        [ImageName("Hour")]
        [Description("The total time that was needed by Forefront TMG to process the connection")]
        public TimeSpan ConnectionTime
        {
            get { return connectionTime; }
            set { connectionTime = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Destination Name")]
        [ImageName("Computer")]
        [Description("The domain name for the remote computer that provides service to the connection.")]
        public String DestinationName
        {
            get { return destinationName; }
            set { destinationName = value; }
        }
        
        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The account of the user making the request")]
        public String ClientUserName
        {
            get { return clientUserName; }
            set { clientUserName = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Description("For clients with Forefront TMG Client software installed, this is the name of the application that made the network request.")]
        public String UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }

        // MessageAttribute appears on four properties: SessionID, ConnectionID, IPHeader and
        // Payload.
        [MessageAttribute]
        [DisplayName("Session ID")]
        [ImageName("Id")]
        [Description("An identifier that identifies a session's connections.")]
        public int SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }

        [MessageAttribute]
        [DisplayName("Connection ID")]
        [ImageName("Id")]
        [Description("An identifier that identifies entries belonging to the same connection.")]
        public int ConnectionID
        {
            get { return connectionID; }
            set { connectionID = value; }
        }

        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("Interface")]
        [ImageName("NetworkCard")]
        [Description("The network adapter with which the connection was established on the Forefront TMG computer.")]
        public String Interface
        {
            // Reads and writes the field intf.
            get { return intf; }
            set { intf = value; }
        }

        // The header is kept as a string exactly as it was set, with no parsing.
        [MessageAttribute]
        [DisplayName("IP Header")]
        [Description("The IP header of the current packet.")]
        public String IPHeader
        {
            get { return ipHeader; }
            set { ipHeader = value; }
        }

        [MessageAttribute]
        [DisplayName("Payload")]
        [Description("The protocol header of the current packet.")]
        public String Payload
        {
            get { return payload; }
            set { payload = value; }
        }

        // No NormalisedAttribute or BasicAttribute marker appears here, only display metadata.
        [DisplayName("GMT Log Time")]
        [ImageName("Date")]
        [Description("The GMT time that corresponds to the local time")]
        public DateTime GmtLogTime
        {
            get { return gmtLogTime; }
            set { gmtLogTime = value; }
        }

        // Code that reads or writes this property gets an obsolete warning; IgnoreAttribute and
        // HiddenAttribute are also placed on it, yet its value is still stored in ipsScanResult
        // like any other field.
        [Obsolete]
        [IgnoreAttribute]
        [HiddenAttribute]
        [DisplayName("NIS Scan Result")]
        [ImageName("IDP")]
        [Description("The result when NIS scans the traffic or connection (inspected/detected/blocked).")]
        public int IpsScanResult
        {
            get { return ipsScanResult; }
            set { ipsScanResult = value; }
        }

        // The property is named Ips but its display name says NIS, so search by the property name,
        // not by the label, when tracing its use.
        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("NIS Signature")]
        [ImageName("IDP")]
        [Description("The NIS signature detected or based on which the traffic was blocked.")]
        public string IpsSignature
        {
            get { return ipsSignature; }
            set { ipsSignature = value; }
        }

        // Carries BasicAttribute without NormalisedAttribute and starts as IPHelper.Blank, as
        // OriginalClientIP does.
        [BasicAttribute]
        [DisplayName("NAT Address")]
        [ImageName("Computer")]
        [Description("Public IP address used as a source IP for outbound traffic.")]
        public IPAddress NatAddress
        {
            get { return natAddress; }
            set { natAddress = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC Client FQDN")]
        [ImageName("Computer")]
        [Description("The FQDN of the client computer for a Forefront TMG Client connection.")]
        public string FwcClientFqdn
        {
            get { return fwcClientFqdn; }
            set { fwcClientFqdn = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC App Path")]
        [ImageName("Folder")]
        [Description("The full path of the client application for a Forefront TMG Client connection.")]
        public string FwcAppPath
        {
            get { return fwcAppPath; }
            set { fwcAppPath = value; }
        }

        // The hash is kept as the string it was given; nothing checks its length or format.
        [DisplayName("FWC App SHA1 Hash")]
        [ImageName("Application")]
        [Description("The SHA1 hash value that is calculated for the executable file of the client application and used by Forefront TMG Client to request a network connection.")]
        public string FwcAppSHA1Hash
        {
            get { return fwcAppSHA1Hash; }
            set { fwcAppSHA1Hash = value; }
        }

        // Kept as a plain int, so any value supplied is stored without being mapped to a named
        // state.
        [DisplayName("FWC App Trust State")]
        [ImageName("IDP")]
        [Description("Indicates whether the client application is trusted by the operating system running on the client computer")]
        public int FwcAppTrustState
        {
            get { return fwcAppTrustState; }
            set { fwcAppTrustState = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC App Internal Name")]
        [ImageName("Application")]
        [Description("Forefront TMG Client Application Internal Name.")]
        public string FwcAppInternalName
        {
            get { return fwcAppInternalName; }
            set { fwcAppInternalName = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC App Product Name")]
        [ImageName("Application")]
        [Description("Product name of the client application.")]
        public string FwcAppProductName
        {
            get { return fwcAppProductName; }
            set { fwcAppProductName = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC App Product Version")]
        [ImageName("Version")]
        [Description("Product version of the client application.")]
        public string FwcAppProductVersion
        {
            get { return fwcAppProductVersion; }
            set { fwcAppProductVersion = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC App File Version")]
        [ImageName("Version")]
        [Description("File version of the client application.")]
        public string FwcAppFileVersion
        {
            get { return fwcAppFileVersion; }
            set { fwcAppFileVersion = value; }
        }

        [NormalisedAttribute]
        [DisplayName("FWC App Org Filename")]
        [ImageName("Application")]
        [Description("Original name of the client application.")]
        public string FwcAppOrgFileName
        {
            get { return fwcAppOrgFileName; }
            set { fwcAppOrgFileName = value; }
        }

        // An int that starts at zero; the setter stores any value without checking it.
        [DisplayName("Internal Service Info")]
        [ImageName("Version")]
        [Description("Internal")]
        public int InternalServiceInfo
        {
            get { return internalServiceInfo; }
            set { internalServiceInfo = value; }
        }

        // Uses the same display name and description as the obsolete IpsScanResult but is a string
        // stored in its own field, so the two properties never share a value.
        [NormalisedAttribute]
        [BasicAttribute]
        [DisplayName("NIS Scan Result")]
        [ImageName("IDP")]
        [Description("The result when NIS scans the traffic or connection (inspected/detected/blocked).")]
        public string NISScanResult
        {
            get { return nisScanResult; }
            set { nisScanResult = value; }
        }
    }
}
