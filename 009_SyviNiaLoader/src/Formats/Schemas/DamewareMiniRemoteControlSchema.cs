/*
 * Holds one event reported by a Dameware Mini Remote Control installation as a flat set of fields.
 * These cover the reporting host, event ID and text, the user and desktop involved, how access was
 * approved or declined, peer and host identity, protocol and product versions, proxy use, error
 * codes, timeouts and the key exchange, encryption and hashing reported. Unlike the web schemas,
 * it derives from BaseSchema directly, and Clone is a single MemberwiseClone. Every property reads
 * or writes its field directly with no validation. Strings start as "", addresses as
 * IPHelper.Blank, ints as 0 and bools as false.
 */
using System;
using System.Linq;
using SyviNia.Library;
using SyviNia.Common;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// An a event report from a Dameware Mini Remote Control Installation
	/// </summary>
	[DisplayName("Dameware Mini Remote Control")]
	[ImageName("Computer")]
    [FallbackSummary("User", "Combination of User ID and Computer Name", new string[] { "[UserID]", "[ComputerName]" }, typeof(string), "User")]
    [Serializable()]
    public class DamewareMiniRemoteControlSchema : BaseSchema
    {
        // Host and address are kept as separate fields; nothing here ties ReportingHost to
        // ReportingHostIPAddress or checks that they match.
        private string reportingHost = "";
        private IPAddress reportingHostIPAddress = IPHelper.Blank;

        // Defaults to 0 until set, so 0 cannot be told apart from an event that never carried an
        // ID.
        private int eventID;

        // Exposed through the Description property, which is marked [Message()] and is the only
        // string property without [Normalised].
        private string description = "";

        private string computerName = "";
        private string userID = "";
        private string logonAsID = "";

        private string domain = "";

        private string desktopUserID = "";
        private string desktopName = "";

        private string systemSettingsUsing = "";

        private string desktopState = "";

        // The explicit false is the same as the default a bool field gets without it.
        private bool permissionRequired = false;

        private string accessApprovedBy = "";

        private string accessDeclinedBy = "";

        // Kept as text, unlike the int timeout settings further down, so no numeric parsing or
        // comparison is done here.
        private string accessRequestTimeout = "";

        private string accessRequestDisconnected = "";

        private string pSProductID = "";

        private string oSRegisteredOwner = "";

        private string oSRegisteredOrg = "";

        private string hostNameFromPeer = "";

        // Stored as a single string, not an IPAddress like peerIPAddress, so it can hold whatever
        // text the source gave without parsing.
        private string iPAddressesFromPeer = "";

        private string peerName = "";

        // Each IPAddress field starts as the shared IPHelper.Blank value, so none of them is null
        // unless a caller sets null.
        private IPAddress peerIPAddress = IPHelper.Blank;

        private string protocolVersionDWRCC = "";

        private string protocolVersionDWRCS = "";

        private string productVersionDWRCC = "";

        // ProxyHostUsed, ProxyHost and the two proxy ports are independent fields; nothing here
        // keeps the flag and the host name consistent.
        private bool proxyHostUsed;

        private string proxyHost = "";

        private int proxyDestinationPort;

        private int proxyCallbackPort;

        private string authenticationType = "";

        // Two separate error codes are kept side by side; both default to 0 and accept any int.
        private int lastErrorCode;

        private int lastErrorCodeWSA;

        private int portNumber;

        private IPAddress hostIPAddress = IPHelper.Blank;

        private string hostName = "";

        // Both timeout settings are plain ints with no unit or range check in this class.
        private int absoluteTimeoutSetting;

        private int connectLogonTimeoutSetting;

        private string accessCheck = "";

        // Like every bool field here, this defaults to false, so false also covers "never
        // reported".
        private bool registered;

        private bool wTSSession;

        private string keyExchange = "";

        private string encryption = "";

        private string hashing = "";

        private string usedSharedSecret = "";

        private string registration = "";

        public DamewareMiniRemoteControlSchema()
            : base()
        { }

        #region ICloneable Members

        public override object Clone()
        {
            // MemberwiseClone copies every field of the object, inherited ones included, so adding
            // a field needs no change here, unlike the other schemas. The copy is shallow: the
            // IPAddress fields are shared between clone and original, and the clone keeps the
            // runtime type of this object.
            return MemberwiseClone();
        }

        #endregion

        // Like the other string properties except Description, this carries [Normalised]; the int,
        // bool and IPAddress properties do not.
        [Normalised()]
        [DisplayName("Reporting Host")]
        [ImageName("Device")]
        public string ReportingHost
        {
            get { return this.reportingHost; }
            set { this.reportingHost = value; }
        }

        [DisplayName("Reporting Host IP Address")]
        [ImageName("Device")]
        public IPAddress ReportingHostIPAddress
        {
            get { return this.reportingHostIPAddress; }
            set { this.reportingHostIPAddress = value; }
        }

        [DisplayName("Event ID")]
        [ImageName("Id")]
        public int EventID
        {
            get { return this.eventID; }
            set { this.eventID = value; }
        }

        // Unlike the other string properties, this carries [Message()] and no [Normalised].
        [Message()]
        [DisplayName("Description")]
        [ImageName("Message")]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        // ComputerName, UserID and LogonAsID are the only properties in this class with [Basic].
        [Basic()]
        [Normalised()]
        [DisplayName("Computer Name")]
        [ImageName("Computer")]
        public string ComputerName
        {
            get { return this.computerName; }
            set { this.computerName = value; }
        }

        [Basic()]
        [Normalised()]
        [DisplayName("User ID")]
        [ImageName("User")]
        public string UserID
        {
            get { return this.userID; }
            set { this.userID = value; }
        }

        [Basic()]
        [Normalised()]
        [DisplayName("Logon As ID")]
        [ImageName("User")]
        public string LogonAsID
        {
            get { return this.logonAsID; }
            set { this.logonAsID = value; }
        }

        // The only property in this class with a Description attribute.
        [Normalised()]
        [DisplayName("Domain")]
        [ImageName("Network")]
        [Description("The domain the source computer belongs to.")]
        public string Domain
        {
            get { return this.domain; }
            set { this.domain = value; }
        }

        [Normalised()]
        [DisplayName("Desktop User ID")]
        [ImageName("User")]
        public string DesktopUserID
        {
            get { return this.desktopUserID; }
            set { this.desktopUserID = value; }
        }

        [Normalised()]
        [DisplayName("Desktop Name")]
        [ImageName("OS")]
        public string DesktopName
        {
            get { return this.desktopName; }
            set { this.desktopName = value; }
        }

        [Normalised()]
        [DisplayName("System Settings Using")]
        public string SystemSettingsUsing
        {
            get { return this.systemSettingsUsing; }
            set { this.systemSettingsUsing = value; }
        }

        [Normalised()]
        [DisplayName("Desktop State")]
        public string DesktopState
        {
            get { return this.desktopState; }
            set { this.desktopState = value; }
        }

        [DisplayName("Permission Required")]
        public bool PermissionRequired
        {
            get { return this.permissionRequired; }
            set { this.permissionRequired = value; }
        }

        [Normalised()]
        [DisplayName("Access Approved By")]
        public string AccessApprovedBy
        {
            get { return this.accessApprovedBy; }
            set { this.accessApprovedBy = value; }
        }

        [Normalised()]
        [DisplayName("Access Declined By")]
        public string AccessDeclinedBy
        {
            get { return this.accessDeclinedBy; }
            set { this.accessDeclinedBy = value; }
        }

        [Normalised()]
        [DisplayName("Access Request Timeout")]
        public string AccessRequestTimeout
        {
            get { return this.accessRequestTimeout; }
            set { this.accessRequestTimeout = value; }
        }

        [Normalised()]
        [DisplayName("Access Request Disconnected")]
        public string AccessRequestDisconnected
        {
            get { return this.accessRequestDisconnected; }
            set { this.accessRequestDisconnected = value; }
        }

        [Normalised()]
        [DisplayName("PSProduct ID")]
        public string PSProductID
        {
            get { return this.pSProductID; }
            set { this.pSProductID = value; }
        }

        [Normalised()]
        [DisplayName("OS Registered Owner")]
        public string OSRegisteredOwner
        {
            get { return this.oSRegisteredOwner; }
            set { this.oSRegisteredOwner = value; }
        }

        [Normalised()]
        [DisplayName("OS Registered Organization")]
        public string OSRegisteredOrg
        {
            get { return this.oSRegisteredOrg; }
            set { this.oSRegisteredOrg = value; }
        }

        [Normalised()]
        [DisplayName("Host Name From Peer")]
        public string HostNameFromPeer
        {
            get { return this.hostNameFromPeer; }
            set { this.hostNameFromPeer = value; }
        }

        // The display label differs from the property name, so a search by one will not find the
        // other.
        [Normalised()]
        [DisplayName("Host IP Address From Peer")]
        public string IPAddressesFromPeer
        {
            get { return this.iPAddressesFromPeer; }
            set { this.iPAddressesFromPeer = value; }
        }

        [Normalised()]
        [DisplayName("Peer Name")]
        public string PeerName
        {
            get { return this.peerName; }
            set { this.peerName = value; }
        }

        // Setting this does not update IPAddressesFromPeer or PeerName; the three are stored
        // separately.
        [DisplayName("Peer IP Address")]
        public IPAddress PeerIPAddress
        {
            get { return this.peerIPAddress; }
            set { this.peerIPAddress = value; }
        }

        [Normalised()]
        [DisplayName("Protocol Version DWRCC")]
        public string ProtocolVersionDWRCC
        {
            get { return this.protocolVersionDWRCC; }
            set { this.protocolVersionDWRCC = value; }
        }

        [Normalised()]
        [DisplayName("Protocol Version DWRCS")]
        public string ProtocolVersionDWRCS
        {
            get { return this.protocolVersionDWRCS; }
            set { this.protocolVersionDWRCS = value; }
        }

        [Normalised()]
        [DisplayName("Product Version DWRCC")]
        public string ProductVersionDWRCC
        {
            get { return this.productVersionDWRCC; }
            set { this.productVersionDWRCC = value; }
        }

        // A plain flag with no link to ProxyHost; it can be true while ProxyHost is empty.
        [DisplayName("Proxy Host Used")]
        public bool ProxyHostUsed
        {
            get { return this.proxyHostUsed; }
            set { this.proxyHostUsed = value; }
        }

        [Normalised()]
        [DisplayName("Proxy Host")]
        public string ProxyHost
        {
            get { return this.proxyHost; }
            set { this.proxyHost = value; }
        }

        [DisplayName("Proxy Destination Port")]
        public int ProxyDestinationPort
        {
            get { return this.proxyDestinationPort; }
            set { this.proxyDestinationPort = value; }
        }

        [DisplayName("Proxy Callback Port")]
        public int ProxyCallbackPort
        {
            get { return this.proxyCallbackPort; }
            set { this.proxyCallbackPort = value; }
        }

        [Normalised()]
        [DisplayName("Authentication Type")]
        public string AuthenticationType
        {
            get { return this.authenticationType; }
            set { this.authenticationType = value; }
        }

        // Any int is accepted and stored as given.
        [DisplayName("Last Error Code")]
        public int LastErrorCode
        {
            get { return this.lastErrorCode; }
            set { this.lastErrorCode = value; }
        }

        [DisplayName("Last Error Code (WSA)")]
        public int LastErrorCodeWSA
        {
            get { return this.lastErrorCodeWSA; }
            set { this.lastErrorCodeWSA = value; }
        }

        [DisplayName("Port Number")]
        public int PortNumber
        {
            get { return this.portNumber; }
            set { this.portNumber = value; }
        }

        // Setting this does not update HostName; the two are kept apart.
        [DisplayName("Host IP Address")]
        public IPAddress HostIPAddress
        {
            get { return this.hostIPAddress; }
            set { this.hostIPAddress = value; }
        }

        [Normalised()]
        [DisplayName("Host Name")]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        [DisplayName("Absolute Timeout Setting")]
        public int AbsoluteTimeoutSetting
        {
            get { return this.absoluteTimeoutSetting; }
            set { this.absoluteTimeoutSetting = value; }
        }

        // The display label contains a slash, while the property name joins the two words.
        [DisplayName("Connect/Logon Timeout Setting")]
        public int ConnectLogonTimeoutSetting
        {
            get { return this.connectLogonTimeoutSetting; }
            set { this.connectLogonTimeoutSetting = value; }
        }

        [Normalised()]
        [DisplayName("Access Check")]
        public string AccessCheck
        {
            get { return this.accessCheck; }
            set { this.accessCheck = value; }
        }

        [DisplayName("Registered")]
        public bool Registered
        {
            get { return this.registered; }
            set { this.registered = value; }
        }

        [DisplayName("WTS Session")]
        public bool WTSSession
        {
            get { return this.wTSSession; }
            set { this.wTSSession = value; }
        }

        [Normalised()]
        [DisplayName("Key Exchange")]
        public string KeyExchange
        {
            get { return this.keyExchange; }
            set { this.keyExchange = value; }
        }

        [Normalised()]
        [DisplayName("Encryption")]
        public string Encryption
        {
            get { return this.encryption; }
            set { this.encryption = value; }
        }

        [Normalised()]
        [DisplayName("Hashing")]
        public string Hashing
        {
            get { return this.hashing; }
            set { this.hashing = value; }
        }

        // Stored as text, not as a bool, so whatever value the source reported is kept as given.
        [Normalised()]
        [DisplayName("Used Shared Secret")]
        public string UsedSharedSecret
        {
            get { return this.usedSharedSecret; }
            set { this.usedSharedSecret = value; }
        }

        [Normalised()]
        [DisplayName("Registration")]
        public string Registration
        {
            get { return this.registration; }
            set { this.registration = value; }
        }
    }
}
