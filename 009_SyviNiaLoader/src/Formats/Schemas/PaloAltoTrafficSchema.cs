/*
 * Holds one parsed traffic record as a flat set of private fields. Each field is reached only
 * through a get/set property that stores or returns the value unchanged, with no checks,
 * conversions or links between fields. Attributes on the class and on each property attach display
 * names, icon names, descriptions and tags such as Basic, Summable, Normalised, Message and
 * ByteSize; the fields carry none. Totals are kept beside their parts rather than derived from
 * them, so whatever fills a record must assign every value it wants populated. Fields without an
 * initialiser start at their type default, while many string fields start as empty strings
 * instead.
 */
using System;
using SyviNia.Common;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The bracketed strings in the summary and user attributes name record members by path, and
    /// "[User]" matches the User property below. Renaming that property without editing these
    /// strings leaves them naming a member this class no longer has. The fallback summary lists two
    /// such paths and declares String as its result type; the second path ends in Address.ToString,
    /// the text form of an address.
    /// </summary>
    [Serializable, FallbackSummaryAttribute("User",
      "Combination of User and Source IP",
      new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(String), "User"),UserInfo("[User]"),DisplayName("Palo Alto Traffic")]
    public class PaloAltoTrafficSchema : NetworkSchema
    {

        // Per-direction packet counts start at 0 and are never added into packets. A record where
        // only these two are assigned, say 10 sent and 5 received, still reports 0 from Packets.
        long packetsSent;
        long packetsReceived;
        // Held as text, so any numeric ordering must parse it first; under ordinal string
        // comparison "9" comes after "10".
        string sequenceNumber;
        // Has no initialiser, so it reads as null until assigned, unlike the empty-string fields
        // from sessionEndReason down.
        string actionFlags;
        string sourceLocation;
        string destinationLocation;
        // Starts as null, while the fields that follow start as "".
        string reserved;
        // From here through sCTPAssociationID, string fields start as "", so their properties
        // return an empty string rather than null on a record that never set them.
        string sessionEndReason = "";
        // Starts as a one-element array holding "", not an empty array, so its Length is 1 before
        // anything is assigned. Code that treats zero length as "no decoded flags" will see one
        // entry here.
        string[] flagMeaning = new[] { "" };
        // The four hierarchy levels are separate fields rather than a list, so each must be
        // assigned on its own.
        string dg_hier_level = "";
        string vsys_name = "";
        string device_name = "";
        string action_source = "";
        string dg_hier_level2 = "";
        string dg_hier_level3 = "";
        string dg_hier_level4 = "";
        string user = "";
        string sourceVMUUID = "";
        string destinationVMUUID = "";
        string monitorTag = "";
        // Set explicitly to DateTime.MinValue, which is also the default for the uninitialised
        // DateTime fields below. An unset parent start, receive time, log time and start time
        // therefore all compare equal to MinValue.
        DateTime parentStartTime = DateTime.MinValue;
        string tunnel = "";
        string sCTPAssociationID = "";

        
        
        // This group has no initialisers: strings and endpoints start as null, numbers as 0,
        // DateTime values as MinValue and the TimeSpan as zero.
        string domain;
        DateTime receiveTime;
        string serialNo;
        string type;
        string threatContentType;
        string configVersion;
        // Each endpoint holds an address and a port together and stays null until assigned.
        IPEndPoint natSource;
        IPEndPoint natDestination;
        string rule;
        string sourceUser;
        string destinationUser;
        string application;
        string virtualSystem;
        string sourceZone;
        string destinationZone;
        string inboundInterface;
        string outboundInterface;
        string logAction;
        DateTime timeLogged;
        // Stored as int, while parentSessionID and tunnelID are long. An unchecked (int) cast of a
        // larger ID such as 3,000,000,000 wraps to -1,294,967,296.
        int sessionID;
        // An int count tagged Summable, unlike the long counters.
        int repeatCount;
        string flags;
        string ipProtocol;
        string action;
        string category;
        // No total-bytes field exists, and neither value is derived from the other.
        long bytesSent;
        long bytesReceived;
        long packets;
        DateTime startTime;
        // Not computed from startTime or any end time, so it stays at zero unless set directly.
        TimeSpan elapsedTime;
        int padding;
        long tunnelID;
        long parentSessionID;
        // Not computed from the sent and received chunk counts below. Setting 4 sent and 6
        // received leaves this at 0 until it is assigned itself.
        long sCTPChunks;
        long sCTPChunksSent;
        long sCTPChunksReceived;


        // Runs only the base constructor, so all of this class's starting state comes from the
        // field initialisers above.
        public PaloAltoTrafficSchema() : base() { }
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Ibiser
        [Basic, Summable,DisplayName("Packets Sent")]
        [ImageName("Signal")]
        [Description("Number of client-to-server packets for the session")]
        public long PacketsSent
        {
            // This setter, like every one below, stores the value exactly as given, accepting
            // negative counts without complaint.
            get { return packetsSent; }
            set { packetsSent = value; }
        }
        [Basic, Summable, DisplayName("Packets Received")]
        [ImageName("Signal")]
        [Description("Number of server-to-client packets for the session")]
        public long PacketsReceived
        {
            get { return packetsReceived; }
            set { packetsReceived = value; }
        }
        [DisplayName("Sequence Number")]
        [ImageName("Id"),Message]
        [Description("Log Entry Identifier - PAN-OS 4.0.0 and above")]
        public string SequenceNumber
        {
            get { return sequenceNumber; }
            set { sequenceNumber = value; }
        }
        [DisplayName("Action Flags")]
        [ImageName("Flag")]
        [Description("Indicator if Log was forwaded to Panorama")]
        public string ActionFlags
        {
            get { return actionFlags; }
            set {actionFlags = value; }
        }
        // Both location fields are tagged Normalised and start as null.
        [Normalised, DisplayName("Source Location")]
        [ImageName("Network")]
        [Description("Source country or Internal Region for private addresses")]
        public string SourceLocation
        {
            get { return sourceLocation; }
            set { sourceLocation = value; }
        }
        [Normalised, DisplayName("Destination Location")]
        [ImageName("Network")]
        [Description("Destination country or Internal Region for private addresses")]
        public string DestinationLocation
        {
            get { return destinationLocation; }
            set { destinationLocation = value; }
        }
        // The reserved value is kept and exposed like any other string, with no check on its
        // content.
        [Normalised, DisplayName("Reserved")]
        [Description("Reserved for future use")]
        public string Reserved
        {
            get { return reserved; }
            set { reserved = value; }
        }
        #endregion

        [Normalised, DisplayName("Domain")]
        [ImageName("Network")]
        [Description("The domain the source computer belongs to.")]
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        // When unset, this returns DateTime.MinValue, the same value as every other uninitialised
        // time in the record.
        [Basic, DisplayName("Receive Time")]
        [ImageName("Hour")]
        [Description("Time the log was received at the management plane")]
        public DateTime ReceiveTime
        {
            get { return receiveTime; }
            set { receiveTime = value; }
        }
        [Normalised, DisplayName("Serial Number")]
        [ImageName("Device")]
        [Description("Serial number of the device that generated the log")]
        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }
        [Basic, Normalised, DisplayName("Type")]
        [ImageName("Event")]
        [Description("Specifies type of log; Values are traffic, threat, config, system and hip-match.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        [Normalised, DisplayName("Threat/Content Type")]
        [ImageName("MIMEObject")]
        public string ThreatContentType
        {
            get { return threatContentType; }
            set { threatContentType = value; }
        }
        [Normalised, DisplayName("Config Version")]
        [ImageName("Version")]
        public string ConfigVersion
        {
            get { return configVersion; }
            set { configVersion = value; }
        }
        // The getter returns the stored endpoint object itself. Changing its Address or Port
        // through the returned reference changes this record, and a null assignment is accepted.
        [Basic, DisplayName("NAT Source")]
        [ImageName("Device")]
        [Description("If Source NAT performed, the post-NAT Source IP address")]
        public IPEndPoint NatSource
        {
            get { return natSource; }
            set { natSource = value; }
        }
        // Shares the reference behaviour of NatSource: the returned object is the one held by the
        // record.
        [Basic, DisplayName("NAT Destination")]
        [ImageName("Device")]
        [Description("If Destination NAT performed, the post-NAT Destination IP address")]
        public IPEndPoint NatDestination
        {
            get { return natDestination; }
            set { natDestination = value; }
        }
        [Basic, Normalised, DisplayName("Rule")]
        [ImageName("Rule")]
        [Description("Name of the rule that the session matched")]
        public string Rule
        {
            get { return rule; }
            set { rule = value; }
        }
        // Separate from the User property further down; nothing here copies one into the other.
        [Basic, Normalised, DisplayName("Source User")]
        [ImageName("User")]
        [Description("User name of the user that initiated the session")]
        public string SourceUser
        {
            get { return sourceUser; }
            set { sourceUser = value; }
        }

        [Basic, Normalised, DisplayName("Destination User")]
        [ImageName("User")]
        [Description("User name of the user to which the session was destined")]
        public string DestinationUser
        {
            get { return destinationUser; }
            set { destinationUser = value; }
        }
        [Normalised, DisplayName("Application"),Basic]
        [ImageName("Application")]
        [Description("Application associated with the session")]
        public string Application
        {
            get { return application; }
            set { application = value; }
        }
        [Normalised, DisplayName("Virtual System")]
        [ImageName("Device")]
        [Description("Virtual System associated with the session")]
        public string VirtualSystem
        {
            get { return virtualSystem; }
            set { virtualSystem = value; }
        }
        [Normalised, DisplayName("Source Zone")]
        [ImageName("Network")]
        [Description("Zone the session was sourced from")]
        public string SourceZone
        {
            get { return sourceZone; }
            set { sourceZone = value; }
        }

        [Normalised, DisplayName("Destination Zone")]
        [ImageName("Network")]
        [Description("Zone the session was destined to")]
        public string DestinationZone
        {
            get { return destinationZone; }
            set { destinationZone = value; }
        }
        [Basic, Normalised, DisplayName("Inbound Interface")]
        [ImageName("NetworkCard")]
        [Description("Interface that the session was sourced from")]
        public string InboundInterface
        {
            get { return inboundInterface; }
            set { inboundInterface = value; }
        }
        [Basic, Normalised, DisplayName("Outbound Interface")]
        [ImageName("NetworkCard")]
        [Description("Interface that the session was destined to")]
        public string OutboundInterface
        {
            get { return outboundInterface; }
            set { outboundInterface = value; }
        }
        [Basic, Normalised, DisplayName("Log Action")]
        [ImageName("Action")]
        [Description("Log Forwarding Profile that was applied to the session")]
        public string LogAction
        {
            get { return logAction; }
            set { logAction = value; }
        }
        // Tagged only with a display name and icon, so it is neither Basic nor Summable.
        [ DisplayName("Time Logged")]
        [ImageName("Hour")]
        public DateTime TimeLogged
        {
            get { return timeLogged; }
            set { timeLogged = value; }
        }
        // Returns 0 when unset, so an unassigned record and a real session ID of 0 cannot be told
        // apart.
        [Message,DisplayName("Session ID")]
        [ImageName("Id")]
        [Description("An internal numerical identifier applied to each session")]
        public int SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }
        // An int count, so values above 2,147,483,647 cannot be stored here.
        [Summable,DisplayName("Repeat Count")]
        [ImageName("Version")]
        [Description("Number of sessions with same Source IP, Destination IP, Application, and Subtype seen within 5 seconds; Used for ICMP only.")]
        public int RepeatCount
        {
            get { return repeatCount; }
            set { repeatCount = value; }
        }
        // Setting Flags does not update FlagMeaning. The decoded list keeps its previous contents,
        // which start as a single empty string.
        [DisplayName("Flags")]
        [ImageName("Flag")]
        [Description("32 bit field that provides details on session; See Flags Field table for meaning of each value. This field can be decoded by AND-ing the values with the logged value.")]
        public string Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        [Basic, Normalised, DisplayName("IP Protocol")]
        [ImageName("ProtocolSite")]
        [Description("The IP protocol used.")]
        public string IPProtocol
        {
            get { return ipProtocol; }
            set { ipProtocol = value; }
        }
        [Basic, Normalised, DisplayName("Action")]
        [ImageName("Action")]
        [Description("Action taken for the session; Values are allow or deny. See Action Field table.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }
        [Basic, Normalised, DisplayName("Category")]
        [ImageName("Category")]
        [Description("URL category associated with the session (if applicable)")]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        // Tagged ByteSize and Summable, but it carries no icon or description, unlike most
        // properties.
        [Basic,Summable, ByteSize, DisplayName("Bytes Sent")]
        public long BytesSent
        {
            get { return bytesSent; }
            set { bytesSent = value; }
        }
        [Basic, Summable, ByteSize, DisplayName("Bytes Received")]
        public long BytesReceived
        {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }
        // Independent of PacketsSent and PacketsReceived; the setter does not check that this
        // total equals their sum.
        [Basic, Summable, DisplayName("Packets")]
        [ImageName("Signal")]
        [Description("Number of total packets (transmit and receive) for the session")]
        public long Packets
        {
            get { return packets; }
            set { packets = value; }
        }
        [DisplayName("Start Time")]
        [ImageName("Hour")]
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        // A Summable TimeSpan that is not derived from StartTime. Assigning a start time alone
        // leaves this at TimeSpan.Zero.
        [Basic, Summable, DisplayName("Elapsed Time")]
        [ImageName("Hour")]
        public TimeSpan ElapsedTime
        {
            get { return elapsedTime; }
            set { elapsedTime = value; }
        }
        // An int stored as given, with no attributes beyond a display name.
        [DisplayName("Padding")]
        public int Padding
        {
            get { return padding; }
            set { padding = value; }
        }
        // Starts as "" rather than null, so a record that never sets it returns an empty string.
        [Normalised, DisplayName("Session End Reason")]
        [ImageName("Event")]
        [Description("This field only applies to logs of subtype 'end'. What caused a session to terminate.")]
        public string SessionEndReason
        {
            get { return sessionEndReason; }
            set { sessionEndReason = value; }
        }
        // The getter hands out the array itself, so writing an element through it changes this
        // record. The setter accepts null, which replaces the one-entry starting array.
        [Normalised, DisplayName("Flags Meanings")]
        [ImageName("Flag")]
        [Description("The Decoded Flag meanings.")]
        public string[] FlagMeaning
        {
            get { return flagMeaning; }
            set { flagMeaning = value; }
        }
        // This and the three numbered hierarchy properties below carry the same description and
        // hold independent strings.
        [Normalised, DisplayName("Device Group Hierarchy")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level
        {
            get { return dg_hier_level; }
            set { dg_hier_level = value; }
        }

        [Normalised, DisplayName("Virtual System Name")]
        [Description("The name of the virtual system associated with the session; only valid on firewalls enabled for multiple virtual systems.")]
        public string Vsys_name
        {
            get { return vsys_name; }
            set { vsys_name = value; }
        }
        [Normalised, DisplayName("Device Name")]
        [Description("The hostname of the firewall on which the session was logged.")]
        public string Device_name
        {
            get { return device_name; }
            set { device_name = value; }
        }
        // Stored as free text; the setter does not restrict it to the values listed in its
        // description.
        [Normalised, DisplayName("Action Source")]
        [Description("Specifies whether the action taken to allow or block an application was defined in the application or in policy. The actions can be allow, deny, drop, reset- server, reset-client or reset-both for the session.")]
        public string Action_source
        {
            get { return action_source; }
            set { action_source = value; }
        }
        [Normalised, DisplayName("Device Group Hierarchy 2")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level2
        {
            get { return dg_hier_level2; }
            set { dg_hier_level2 = value; }
        }
        [Normalised, DisplayName("Device Group Hierarchy 3")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level3
        {
            get { return dg_hier_level3; }
            set { dg_hier_level3 = value; }
        }
        [Normalised, DisplayName("Device Group Hierarchy 4")]
        [Description("A sequence of identification numbers that indicate the device group’s location within a device group hierarchy.")]
        public string Dg_hier_level4
        {
            get { return dg_hier_level4; }
            set { dg_hier_level4 = value; }
        }
        // The "[User]" paths in the class attributes refer to this property by its code name, not
        // by its display name "Username".
        [Basic, Normalised, DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User
        {
            get { return user; }
            set { user = value; }
        }
        [Normalised, DisplayName("Source VM UUID")]
        [ImageName("Id")]
        [Description("Identifies the source universal unique identifier for a guest virtual machine in the VMware NSX environment.")]
        public string SourceVMUUID
        {
            get { return sourceVMUUID; }
            set { sourceVMUUID = value; }
        }
        [Normalised, DisplayName("Destination VM UUID")]
        [ImageName("Id")]
        [Description("Identifies the destination universal unique identifier for a guest virtual machine in the VMware NSX environment.")]
        public string DestinationVMUUID
        {
            get { return destinationVMUUID; }
            set { destinationVMUUID = value; }
        }
        // A long that reads 0 when unset, so an untunnelled record and a tunnel ID of 0 look the
        // same.
        [Message, DisplayName("Tunnel ID")]
        [ImageName("Id")]
        [Description("ID of the tunnel being inspected or the International Mobile Subscriber Identity (IMSI) ID of the mobile user.")]
        public long TunnelID
        {
            get { return tunnelID; }
            set { tunnelID = value; }
        }
        [Normalised, DisplayName("Monitor Tag")]
        [ImageName("Id")]
        [Description("Monitor name you configured for the Tunnel Inspection policy rule or the International Mobile Equipment Identity(IMEI) ID of the mobile device.")]
        public string MonitorTag
        {
            get { return monitorTag; }
            set { monitorTag = value; }
        }
        // Wider than SessionID, so a parent ID is not guaranteed to fit when copied into that int
        // property.
        [Message,DisplayName("Parent Session ID")]
        [ImageName("Id")]
        [Description("ID of the session in which this session is tunneled.Applies to inner tunnel (if two levels of tunneling) or inside content (if one level of tunneling) only.")]
        public long ParentSessionID
        {
            get { return parentSessionID; }
            set { parentSessionID = value; }
        }
        // Returns DateTime.MinValue when never assigned, which can serve as the "not set" test.
        [Basic, DisplayName("Parent Start Time")]
        [ImageName("Hour")]
        [Description("Year/month/day hours:minutes:seconds that the parent tunnel session began.")]
        public DateTime ParentStartTime
        {
            get { return parentStartTime; }
            set { parentStartTime = value; }
        }
        [Normalised, DisplayName("Tunnel Type")]
        [ImageName("Event")]
        [Description("Type of tunnel, such as GRE or IPSec.")]
        public string Tunnel
        {
            get { return tunnel; }
            set { tunnel = value; }
        }
        // Held as a string, while the SCTP chunk counts below are long.
        [Message, DisplayName("SCTP Association ID")]
        [ImageName("Id")]
        [Description("Number that identifies all connections for an association between two SCTP endpoints.")]
        public string SCTPAssociationID
        {
            get { return sCTPAssociationID; }
            set { sCTPAssociationID = value; }
        }
        // Not the sum of the two properties that follow; all three must be assigned separately.
        [Basic, Summable, DisplayName("SCTP Chunks")]
        [ImageName("Signal")]
        [Description("Sum of SCTP chunks sent and received for an association.")]
        public long SCTPChunks
        {
            get { return sCTPChunks; }
            set { sCTPChunks = value; }
        }
        [Basic, Summable, DisplayName("SCTP Chunks Sent")]
        [ImageName("Signal")]
        [Description("Number of SCTP chunks sent for an association.")]
        public long SCTPChunksSent
        {
            get { return sCTPChunksSent; }
            set { sCTPChunksSent = value; }
        }
        [Basic, Summable, DisplayName("SCTP Chunks Received")]
        [ImageName("Signal")]
        [Description("Number of SCTP chunks received for an association.")]
        public long SCTPChunksReceived
        {
            get { return sCTPChunksReceived; }
            set { sCTPChunksReceived = value; }
        }
    }

}
