/*
 * Holds the fields of one security and firewall event record as a plain property bag over
 * NetworkSchema, with each property reading and writing its own private field and no parsing,
 * validation or cross-field logic. Besides the shared device, log and user fields, it carries
 * application and policy IDs, interface and zone names, packet and byte counters, a duration,
 * translated endpoints and connection identifiers. Whatever code fills an instance sets every
 * value through the setters, so formats and units are decided there. Attributes on the class and
 * properties supply display names, icon names, descriptions and markers such as Basic, Normalised,
 * Summable, ByteSize and Ignore for other code to read.
 */
using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// As with the IDP schema, Serializable means .NET runtime serialization, where used, works on
    /// the private fields, so their names and types form part of any stored shape. The
    /// FallbackSummary strings refer to User and SourceIPPort by name and must follow any rename.
    /// </summary>
    [Serializable]
    [DisplayName("Sophos XG Security and Firewall")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class SophosXGSecuritySchema : NetworkSchema
    {
        // All text fields start as empty strings, so every string property reads as "" on a fresh
        // instance. The long IDs and counters start at 0, so an unset counter cannot be told apart
        // from a real zero.
        private string device = "";
        private string timezone = "";
        private string deviceName = "";
        private string deviceID = "";
        private long logID;
        private string logType = "";
        private string logComponent = "";
        private string logSubtype = "";
        private string status = "";
        private string priority = "";
        private long fwRuleID;
        private long policy_type;
        private string user = "";
        // Held as a string even though the description calls it a group ID, so numeric IDs are
        // kept as text and no conversion happens here.
        private string userGP = "";
        private long iap;
        private long ips_policy_id;
        private long appfilter_policy_id;
        private string application = "";
        private long application_risk;
        private string application_technology = "";
        private string application_category = "";
        private string inInterface = "";
        private string outInterface = "";
        private string srcMac = "";
        private string src_country_code = "";
        private string dst_country_code = "";
        private string protocol = "";
        // The four counters are 64-bit longs, so byte totals beyond an int's limit of
        // 2,147,483,647, such as 5,000,000,000 bytes, fit without overflow; nothing here checks
        // that they are non-negative.
        private long sentPkts;
        private long recvPkts;
        private long sentBytes;
        private long recvBytes;
        // Both translated endpoints start as an IPEndPoint built from IPHelper.Blank with port 0,
        // so readers get a non-null object before any translation is recorded; the setters still
        // accept null, since no check is made.
        private IPEndPoint transSrc = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint transDst = new IPEndPoint(IPHelper.Blank, 0);
        private string srcZoneType = "";
        private string srcZone = "";
        private string dstZoneType = "";
        private string dstZone = "";
        private string dirDisp = "";
        private string connEvent = "";
        private string connID = "";
        private string vConnID = "";
        private string hb_health = "";
        // Duration defaults to TimeSpan.Zero, so a record that never receives a duration reads as
        // zero length.
        private TimeSpan duration = TimeSpan.Zero;
        // This parameterless constructor sets nothing, leaving each field at its declared default,
        // including the two IPEndPoint instances that are created anew for each object.
        public SophosXGSecuritySchema() { }
        [Ignore]
        [Normalised]
        [ImageName("Device")]
        public string Device
        {
            get { return device; }
            set { device = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Time Zone")]
        [ImageName("Hour")]
        [Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            get { return timezone; }
            set { timezone = value; }
        }
        [Ignore]
        [Normalised]
        [DisplayName("Device Name")]
        [ImageName("Device")]
        [Description("Model number of the Cyberoam appliance.")]
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }
        [Ignore]
        [Normalised]
        [DisplayName("Device ID")]
        [ImageName("Id")]
        [Description("Unique identifier of the Cyberoam appliance.")]
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }
        [Ignore]
        [DisplayName("Log ID")]
        [ImageName("Id")]
        [Description("Identifies the type of log.")]
        public long LogID
        {
            get { return logID; }
            set { logID = value; }
        }
        [Normalised]
        [DisplayName("Log Type")]
        [ImageName("Event")]
        [Description("Type of event that occurred.")]
        public string LogType
        {
            get { return logType; }
            set { logType = value; }
        }
        [Normalised]
        [DisplayName("Log Component")]
        [ImageName("Application")]
        [Description("Component responsible for logging.")]
        public string LogComponent
        {
            get { return logComponent; }
            set { logComponent = value; }
        }
        [Normalised]
        [DisplayName("Log Subtype")]
        [ImageName("Event")]
        [Description("Decision taken on traffic.")]
        public string LogSubtype
        {
            get { return logSubtype; }
            set { logSubtype = value; }
        }
        [Basic]
        [Normalised]
        [ImageName("StatusCode")]
        [Description("The status of the hit")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        [Basic]
        [Normalised]
        [ImageName("Severity")]
        [Description("Severity level of traffic.")]
        public string Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        // Duration is a TimeSpan rather than a count of seconds, and it carries Summable like the
        // packet and byte counters below.
        [Summable]
        [Basic]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        [Basic]
        [DisplayName("Firewall Rule ID")]
        [ImageName("Rule")]
        [Description("Firewall rull ID which is applied on the traffic.")]
        public long FWRuleID
        {
            get { return fwRuleID; }
            set { fwRuleID = value; }
        }
        // Policy_type, IAP, Ips_policy_id and Appfilter_policy_id are separate long IDs with no
        // Basic marker, and each stays at 0 when the log supplies none.
        [DisplayName("Policy Type")]
        [ImageName("Policy")]
        [Description("Policy type ID applied on the traffic.")]
        public long Policy_type
        {
            get { return policy_type; }
            set { policy_type = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User
        {
            get { return user; }
            set { user = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("User Group")]
        [ImageName("Id")]
        [Description("Group ID of user.")]
        public string UserGP
        {
            get { return userGP; }
            set { userGP = value; }
        }
        [DisplayName("Internet Access Policy")]
        [ImageName("Policy")]
        [Description("Internet Access Policy ID applied on the traffic.")]
        public long IAP
        {
            get { return iap; }
            set { iap = value; }
        }
        [DisplayName("IPS Policy ID")]
        [ImageName("Policy")]
        [Description("IPS Policy ID applied on the traffic.")]
        public long Ips_policy_id
        {
            get { return ips_policy_id; }
            set { ips_policy_id = value; }
        }
        [DisplayName("Application Filter Policy ID")]
        [ImageName("Policy")]
        [Description("Application Filter Policy ID applied on the traffic.")]
        public long Appfilter_policy_id
        {
            get { return appfilter_policy_id; }
            set { appfilter_policy_id = value; }
        }
        [Normalised]
        [DisplayName("Application Name")]
        [ImageName("Application")]
        [Description("The application used")]
        public string Application
        {
            get { return application; }
            set { application = value; }
        }
        // Stored as a long with no range check, so any level the filling code supplies is kept as
        // given, and an unset value reads as 0.
        [Basic]
        [DisplayName("Application Risk")]
        [Description("The risk level assigned to the use of the application.")]
        public long Application_risk
        {
            get { return application_risk; }
            set { application_risk = value; }
        }
        [Normalised]
        [DisplayName("Application Technology")]
        [ImageName("Application")]
        [Description("The technology used in the application")]
        public string Application_technology
        {
            get { return application_technology; }
            set { application_technology = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Application Category")]
        [ImageName("Category")]
        [Description("The Categories that the application matched to")]
        public string Application_category
        {
            get { return application_category; }
            set { application_category = value; }
        }
        // Interface names are free text set by the filling code; InInterface and OutInterface are
        // independent of each other and may both be empty.
        [Basic]
        [Normalised]
        [DisplayName("Incoming Traffic Interface")]
        [ImageName("NetworkCard")]
        [Description("What interface was used for incoming traffic")]
        public string InInterface
        {
            get { return inInterface; }
            set { inInterface = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Outgoing Traffic Interface")]
        [ImageName("NetworkCard")]
        [Description("What interface was used for outgoing traffic")]
        public string OutInterface
        {
            get { return outInterface; }
            set { outInterface = value; }
        }
        // The MAC address stays a string, so this class enforces no format, such as colon or
        // hyphen separators.
        [Basic]
        [Normalised]
        [DisplayName("Source MAC")]
        [ImageName("Computer")]
        [Description("The MAC-address of the source computer")]
        public string SrcMac
        {
            get { return srcMac; }
            set { srcMac = value; }
        }
        [Normalised]
        [DisplayName("Source Country Code")]
        [ImageName("Site")]
        public string Src_country_code
        {
            get { return src_country_code; }
            set { src_country_code = value; }
        }
        [Normalised]
        [DisplayName("Destination Country Code")]
        [ImageName("Site")]
        public string Dst_country_code
        {
            get { return dst_country_code; }
            set { dst_country_code = value; }
        }
        // Held as text despite the description naming a protocol number, so a value like 17 stays
        // the string "17".
        [Basic]
        [Normalised]
        [ImageName("Protocol")]
        [Description("Protocol number of traffic.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
        [Summable]
        [Basic]
        [DisplayName("Sent Packets")]
        [Description("Total number of packets sent.")]
        public long SentPkts
        {
            get { return sentPkts; }
            set { sentPkts = value; }
        }
        [Summable]
        [Basic]
        [DisplayName("Received Packets")]
        [Description("Total number of packets received.")]
        public long RecvPkts
        {
            get { return recvPkts; }
            set { recvPkts = value; }
        }
        // SentBytes and RecvBytes add ByteSize to the Summable and Basic markers that the packet
        // counters carry; the values themselves are plain byte counts in a long.
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Sent Bytes")]
        [Description("Total number of bytes sent.")]
        public long SentBytes
        {
            get { return sentBytes; }
            set { sentBytes = value; }
        }
        [Summable]
        [Basic]
        [ByteSize]
        [DisplayName("Received Bytes")]
        [Description("Total number of bytes received.")]
        public long RecvBytes
        {
            get { return recvBytes; }
            set { recvBytes = value; }
        }
        // The getter returns the stored IPEndPoint itself, and IPEndPoint has settable Address and
        // Port, so changing those on the returned object alters this record's value without
        // calling the setter; each record starts with its own default instance.
        [Basic]
        [DisplayName("Translated Source")]
        [ImageName("Computer")]
        [Description("Translated source IP and Port for outgoing traffic.")]
        public IPEndPoint TransSrc
        {
            get { return transSrc; }
            set { transSrc = value; }
        }
        // The same rules apply as for TransSrc: each instance gets a fresh default endpoint with
        // port 0, which callers may replace or change in place.
        [Basic]
        [DisplayName("Translated Destination")]
        [ImageName("Computer")]
        [Description("Translated destination IP and Port address for outgoing traffic.")]
        public IPEndPoint TransDst
        {
            get { return transDst; }
            set { transDst = value; }
        }
        // Zone and zone type are split into separate properties for both source and destination,
        // and all four are independent strings.
        [Normalised]
        [DisplayName("Source Zone Type")]
        [ImageName("Server")]
        [Description("The type of zone the source is located at")]
        public string SrcZoneType
        {
            get { return srcZoneType; }
            set { srcZoneType = value; }
        }
        [Normalised]
        [DisplayName("Source Zone")]
        [ImageName("Server")]
        [Description("The zone the source is located at")]
        public string SrcZone
        {
            get { return srcZone; }
            set { srcZone = value; }
        }
        [Normalised]
        [DisplayName("Destination Zone Type")]
        [ImageName("Server")]
        [Description("The type of zone the destination is located at")]
        public string DstZoneType
        {
            get { return dstZoneType; }
            set { dstZoneType = value; }
        }
        [Normalised]
        [DisplayName("Destination Zone")]
        [ImageName("Server")]
        [Description("The zone the destination is located at")]
        public string DstZone
        {
            get { return dstZone; }
            set { dstZone = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Direction Disposition")]
        [ImageName("Direction")]
        [Description("Packet direction.")]
        public string DirDisp
        {
            get { return dirDisp; }
            set { dirDisp = value; }
        }
        [Normalised]
        [DisplayName("Connection Event")]
        [ImageName("Event")]
        [Description("Event of which the log is generated.")]
        public string ConnEvent
        {
            get { return connEvent; }
            set { connEvent = value; }
        }
        // Connection identifiers are kept as strings, so an ID of any length or format is stored
        // as given and any comparison between records is textual.
        [Normalised]
        [DisplayName("Connection ID")]
        [ImageName("Id")]
        [Description("Unique identifier of the connection.")]
        public string ConnID
        {
            get { return connID; }
            set { connID = value; }
        }
        // Stored independently of ConnID; nothing here links the two, so relating a connection to
        // its master is left to code that reads both.
        [Normalised]
        [DisplayName("Virtual Connection ID")]
        [ImageName("Id")]
        [Description("Connection ID of the master connection.")]
        public string VConnID
        {
            get { return vConnID; }
            set { vConnID = value; }
        }
        // This property has only Normalised and a display name, with no icon or description, and
        // like the other text fields it reads as "" until set.
        [Normalised]
        [DisplayName("Heartbeat Health")]
        public string HB_health
        {
            get { return hb_health; }
            set { hb_health = value; }
        }
    }
}
