/*
 * Holds the fields parsed from one Fortinet event log line as a record derived from NetworkSchema,
 * adding user, policy, device, resource-usage, tunnel and traffic-volume values. Each property is
 * a plain get/set over a private field with no validation or conversion, so whatever a caller
 * assigns is what later readers see. Attributes on the class and on each property carry metadata
 * such as display names, image names, descriptions and tags like Basic, Normalised, Message,
 * Ignore, Summable and ByteSize. Any code that reads this metadata sits outside this class.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The UserInfo and FallbackSummary attributes identify fields with bracketed path tokens
    /// rather than direct references. "[User]" names the User property below, while
    /// "[SourceIPPort.Address.ToString]" refers to a member that this class does not declare, so
    /// renaming either property leaves these strings stale without any compile error.
    /// </summary>
    [DisplayName("Fortinet Event log messages"), Serializable(), UserInfo(new string[] { "[User]" }), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class FortinetEventSchema : NetworkSchema
    {
        #region Member variables
        // Numeric fields start at zero and most string fields start as the empty string. A record
        // whose log line lacks a key therefore reports 0 or "" for that property rather than null.
        private long seq = 0;
        private string user = "";
        private string msg = "";
        private long log_id = 0;
        private int cpu = 0;
        private int mem = 0;
        private long totalsession = 0;
        private long disk = 0;
        private long disklograte = 0;
        private long fazlograte = 0;
        private long setuprate = 0;
        private long policyid = 0;
        private long total = 0;
        private long used = 0;
        private long sessionid = 0;
        private long alert = 0;
        // Unlike the other string fields, serial has no initializer and stays null until Serial is
        // assigned. Code reading Serial must handle null, not just the empty string.
        private string serial;
        private long tunnelID = 0;
        // tunnelType also has no initializer, so TunnelType returns null on any record that never
        // had it set.
        private string tunnelType;
        private long rcvd = 0;
        private long sent = 0;
        private long nextStat = 0;

        private string ui = "";
        private string schd = "";
        private string act = "";
        private string nat = "";
        private string log = "";
        private string type = "";
        private string subType = "";
        private string pri = "";
        private string virtualDomain = "";
        private string src_int = "";
        private string dst_int = "";
        private string service = "";
        private string devname = "";
        private string device_id = "";
        private string fwver = "";
        private string name = "";
        private string server = "";
        private string logdesc = "";
        private string bandwidth = "";
        private string group = "";
        private string reason = "";
        private string status = "";
        private string authProto = "";
        private string version = "";
        private string community = "";
        private string field = "";
        private string inter_face = "";
        private string description = "";
        private string dsthost = "";
        private string profile = "";

        // Both address fields start as IPHelper.Blank instead of null. A record that never
        // receives a remote or tunnel address returns that shared value from Remip and Tunnelip.
        private IPAddress remip = IPHelper.Blank;
        private IPAddress tunnelip = IPHelper.Blank;
        // Duration starts at TimeSpan.Zero, so an entry without a duration contributes nothing
        // when durations are added together.
        private TimeSpan duration = TimeSpan.Zero;
        #endregion

        #region Constructor
        // The constructor does no work, so every default comes from the field initializers above.
        // A new instance is immediately readable, with zeros, empty strings, two null strings and
        // the blank address values.
        public FortinetEventSchema()
        {
        }
        #endregion
		
        #region Methods
        public override object Clone()
        {
            throw(new Exception("The method or operation is not implemented."));
        }
        #endregion

        #region Properties
        // Like every property in this region, the setter stores the value unchanged. Assigning
        // null to a string property replaces its empty-string default with null.
        [Basic(), Normalised(), DisplayName("Username"), ImageName("User"), Description("The username as recorded in the log file")]
        public string User
        {
            set{ user = value; }
            get{ return user; }
        }
        [Basic(), Normalised(), DisplayName("Message"), ImageName("Message"), Description("Explains the activity or event that the FortiGate unit recorded.")]
        public string Msg
        {
            set{ msg = value; }
            get{ return msg; }
        }
        [Basic(), Normalised(), DisplayName("UI"), ImageName("NetworkCard"), Description("The interface where this particular event occurred, along with the IP address of that interface. The ui includes GUI, CLI, console, and LCD.")]
        public string Ui
        {
            set{ ui = value; }
            get{ return ui; }
        }
        // Seq carries only display attributes, with no Basic, Normalised or Message tag, unlike
        // most neighbouring properties.
        [DisplayName("Sequence"), ImageName("Version"), Description("The sequence order of the firewall policies.")]
        public long Seq
        {
            set{ seq = value; }
            get{ return seq; }
        }
        [Normalised(), DisplayName("Schedule"), ImageName("Policy"), Description("The type of schedule specified in the firewall policy.")]
        public string Schd
        {
            set{ schd = value; }
            get{ return schd; }
        }
        // The public name Action is backed by the field act, so searches for the property will not
        // find the field name.
        [Basic(), Normalised(), ImageName("Action"), Description("The action the FortiGate unit should take for that firewall policy.")]
        public string Action
        {
            set{ act = value; }
            get{ return act; }
        }
        [Normalised(), DisplayName("NAT"), ImageName("Flag"), Description("The firewall policy has NAT selected or not selected NAT. If the FortiGate unit is in Transparent mode, nat will always be “no”.")]
        public string Nat
        {
            set{ nat = value; }
            get{ return nat; }
        }
        [Normalised(), DisplayName("Log"), ImageName("Flag"), Description("The firewall policy has either logging enabled or disabled.")]
        public string Log
        {
            set{ log = value; }
            get{ return log; }
        }
        // Log_id is a long because a ten-digit identifier can exceed int range. For example,
        // 9,999,999,999 is larger than int.MaxValue (2,147,483,647), and storing it in an int
        // would fail or wrap.
        [Message(), DisplayName("Log_id"), ImageName("Id"), Description("A ten-digit number. The first two digits represent the log type and the following two digits represent the log subtype. The last five digits are the message id.")]
        public long Log_id
        {
            set{ log_id = value; }
            get{ return log_id; }
        }
        [Basic(), Normalised(), DisplayName("Type"), ImageName("Event"), Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.")]
        public string Type
        {
            set{ type = value; }
            get{ return type; }
        }
        [Normalised(), DisplayName("Subtype"), ImageName("Event"), Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall policy.")]
        public string SubType
        {
            set{ subType = value; }
            get{ return subType; }
        }
        [Basic(), Normalised(), DisplayName("Priority"), ImageName("Priority"), Description("The severity level of the event. There are six severity levels to specify.")]
        public string Pri
        {
            set{ pri = value; }
            get{ return pri; }
        }
        [Normalised(), DisplayName("Virtual Domain"), ImageName("Network"), Description("The virtual domain where the event was logged.")]
        public string VirtualDomain
        {
            set{ virtualDomain = value; }
            get{ return virtualDomain; }
        }
        [Normalised(), DisplayName("Source Interface"), ImageName("NetworkCard"), Description("The name of the source interface.")]
        public string Src_int
        {
            set{ src_int = value; }
            get{ return src_int; }
        }
        [Normalised(), DisplayName("Destination Interface"), ImageName("NetworkCard"), Description("The name of the destination interface.")]
        public string Dst_int
        {
            set{ dst_int = value; }
            get{ return dst_int; }
        }
        [Basic(), Normalised(), DisplayName("Service"), ImageName("ProtocolSite"), Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
        public string Service
        {
            set{ service = value; }
            get{ return service; }
        }
        [Normalised(), DisplayName("Device Name"), ImageName("Device"), Description("The name of the FortiGate unit.")]
        public string Devname
        {
            set{ devname = value; }
            get{ return devname; }
        }
        [Normalised(), DisplayName("Device ID"), ImageName("Device"), Description("The serial number of the FortiGate unit.")]
        public string Device_id
        {
            set{ device_id = value; }
            get{ return device_id; }
        }
        [Normalised(), DisplayName("Firmware Version"), ImageName("Version"), Description("The firmware version that was running when the log message was recorded.")]
        public string Fwver
        {
            set{ fwver = value; }
            get{ return fwver; }
        }
        [Basic(), Normalised(), ImageName("User"), Description("The user who created the traffic.")]
        public string Name
        {
            set{ name = value; }
            get{ return name; }
        }
        // Cpu and Memory are stored as int, while the other Message-tagged counters are long.
        // Values assigned here must fit within 32 bits.
        [Message(), ImageName("Version"), Description("The cpu usage at the time of the log entry.")]
        public int Cpu
        {
            set{ cpu = value; }
            get{ return cpu; }
        }
        // The public name Memory is backed by the field mem.
        [Message(), ImageName("Version"), Description("The memory usage at the time of the log entry.")]
        public int Memory
        {
            set{ mem = value; }
            get{ return mem; }
        }
        [Message(), DisplayName("Total Sessions"), ImageName("Version"), Description("The total number of sessions.")]
        public long Totalsession
        {
            set{ totalsession = value; }
            get{ return totalsession; }
        }
        [Normalised(), ImageName("Server"), Description("The server involved in the connection.")]
        public string Server
        {
            set{ server = value; }
            get{ return server; }
        }
        [Normalised(), DisplayName("Log Description"), ImageName("Server"), Description("The description of the event that was logged.")]
        public string Logdesc
        {
            set{ logdesc = value; }
            get{ return logdesc; }
        }
        // Disk, Disklograte, Fazlograte, Setuprate and Bandwidth carry only Message and ImageName
        // attributes, with no DisplayName or Description. Any display built from those attributes
        // has only the property name to show.
        [Message(), ImageName("Version")]
        public long Disk
        {
            set{ disk = value; }
            get{ return disk; }
        }
        [Message(), ImageName("Version")]
        public long Disklograte
        {
            set{ disklograte = value; }
            get{ return disklograte; }
        }
        [Message(), ImageName("Version")]
        public long Fazlograte
        {
            set{ fazlograte = value; }
            get{ return fazlograte; }
        }
        [Message(), ImageName("Version")]
        public long Setuprate
        {
            set{ setuprate = value; }
            get{ return setuprate; }
        }
        // Bandwidth is kept as a string, unlike the numeric rate properties beside it, so no
        // arithmetic is possible on it without parsing.
        [Message(), ImageName("Version")]
        public string Bandwidth
        {
            set{ bandwidth = value; }
            get{ return bandwidth; }
        }
        [Normalised(), DisplayName("Group"), ImageName("Management"), Description("The name of the group creating the traffic.")]
        public string Group
        {
            set{ group = value; }
            get{ return group; }
        }
        [Normalised(), ImageName("Message"), Description("The reason why the action was taken.")]
        public string Reason
        {
            set{ reason = value; }
            get{ return reason; }
        }
        [Message(), DisplayName("Policy_ID"), ImageName("Id"), Description("The ID number of the firewall policy that applies to the session or packet.")]
        public long Policyid
        {
            set{ policyid = value; }
            get{ return policyid; }
        }
        [Normalised(), DisplayName("Status"), ImageName("Action"), Description("The user status/state")]
        public string Status
        {
            set{ status = value; }
            get{ return status; }
        }
        [Normalised(), ImageName("Message")]
        public string AuthProto
        {
            set{ authProto = value; }
            get{ return authProto; }
        }
        // Version, Field, Interface and Description combine Ignore with Normalised, so each
        // carries both tags at once. Whichever reader interprets the tags decides how the pair
        // behaves.
        [Normalised(), Ignore(), ImageName("Version")]
        public string Version
        {
            set{ version = value; }
            get{ return version; }
        }
        [Normalised(), ImageName("Message")]
        public string Community
        {
            set{ community = value; }
            get{ return community; }
        }
        [Normalised(), Ignore(), ImageName("Message")]
        public string Field
        {
            set{ field = value; }
            get{ return field; }
        }
        // The property is named Interface, while its backing field is inter_face, because
        // "interface" is a reserved C# keyword and cannot be used as a plain field name.
        [Normalised(), Ignore(), ImageName("Message")]
        public string Interface
        {
            set{ inter_face = value; }
            get{ return inter_face; }
        }
        // Total and Used carry Ignore and no other classification tag. They are plain long
        // counters that start at zero.
        [Ignore(), ImageName("Version")]
        public long Total
        {
            set{ total = value; }
            get{ return total; }
        }
        [Ignore(), ImageName("Version")]
        public long Used
        {
            set{ used = value; }
            get{ return used; }
        }
        [Message(), DisplayName("Session Id"), ImageName("Id"), Description("The session ID number.")]
        public long SessionID
        {
            set{ sessionid = value; }
            get{ return sessionid; }
        }
        [Normalised(), Ignore(), ImageName("Message")]
        public string Description
        {
            set{ description = value; }
            get{ return description; }
        }
        [Message(), ImageName("Severity")]
        public long Alert
        {
            set{ alert = value; }
            get{ return alert; }
        }
        // Serial combines Ignore with Message and, because of its uninitialised field, returns
        // null by default.
        [Ignore(), Message(), DisplayName("Serial"), ImageName("Id")]
        public string Serial
        {
            set{ serial = value; }
            get{ return serial; }
        }
        [Normalised(), DisplayName("Destination Host"), ImageName("Computer"), Description("The resolved name of the destination host computer.")]
        public string Dsthost
        {
            set{ dsthost = value; }
            get{ return dsthost; }
        }
        // TunnelID and TunnelType are both tagged Ignore. TunnelID defaults to 0, whereas
        // TunnelType defaults to null.
        [Ignore(), Message(), DisplayName("Tunnel Id"), ImageName("Id"), Description("The tunnel ID number.")]
        public long TunnelID
        {
            set{ tunnelID = value; }
            get{ return tunnelID; }
        }
        [Ignore(), Normalised(), DisplayName("Tunnel Type"), ImageName("Protocol")]
        public string TunnelType
        {
            set{ tunnelType = value; }
            get{ return tunnelType; }
        }
        // Remip and Tunnelip hold IPAddress objects by reference, and the setter stores whatever
        // is passed, including null. The IPHelper.Blank default only applies until the first
        // assignment.
        [DisplayName("Remote IP"), ImageName("Computer"), Description("The remote IP address of the client server.")]
        public IPAddress Remip
        {
            set { remip = value;}
            get { return remip;}
        }
        [DisplayName("Tunnel IP"), ImageName("Computer"), Description("The tunnel IP address of the client server.")]
        public IPAddress Tunnelip
        {
            set { tunnelip = value; }
            get { return tunnelip; }
        }
        // Duration is tagged Summable and is held as a TimeSpan, not a number. Its description
        // talks of seconds, so any code that fills it from a seconds count converts that count to
        // a TimeSpan first, for example 90 seconds becomes TimeSpan.FromSeconds(90), which is
        // 00:01:30.
        [Summable(), Description("This represents the value in seconds.")]
        public TimeSpan Duration
        {
            set { duration = value; }
            get { return duration; }
        }
        // Rcvd and Sent are long byte counts tagged ByteSize and Summable. A long holds large
        // transfers that an int cannot, for example 3 GiB is 3,221,225,472 bytes, which is already
        // above int.MaxValue.
        [ByteSize(), Summable(), DisplayName("Bytes Received"), Description("The total number of bytes received")]
        public long Rcvd
        {
            set { rcvd = value; }
            get { return rcvd; }
        }
        [ByteSize(), Summable(), DisplayName("Bytes Sent"), Description("The total number of bytes sent")]
        public long Sent
        {
            set { sent = value; }
            get { return sent; }
        }
        // NextStat is tagged Ignore and Message and has no display name or description. It is a
        // zero-initialised long like the other counters.
        [Ignore(), Message()]
        public long NextStat
        {
            set { nextStat = value; }
            get { return nextStat; }
        }
        // Profile is tagged Ignore and Normalised and defaults to the empty string. Like the other
        // properties, it is a direct pass-through to its backing field.
        [Ignore(), Normalised(), ImageName("Profile")]
        public string Profile
        {
            set { profile = value; }
            get { return profile; }
        }
        #endregion
    }
}
