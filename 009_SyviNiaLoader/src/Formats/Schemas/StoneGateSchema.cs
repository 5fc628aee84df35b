/*
 * Holds one StoneGate firewall log record on top of the shared NetworkSchema fields, as private
 * fields behind plain get/set properties with display attributes. Number fields start at zero and
 * most other fields at non-null defaults: empty strings, IPHelper.Blank addresses, endpoints on
 * that address with port 0, WebAddress.Invalid and DateTime.MinValue. CopyTo is how one record's
 * values reach another instance: it calls the base copy first and then assigns this class's
 * properties one by one. Several properties get their labels only through DisplayName, such as
 * Unknown shown as Connection Used.
 */
using System;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{

	#region StoneGate Schema
	/// <summary>
	/// A log line entry based on the StoneGate Firewall 
	/// </summary>
	[DisplayName("StoneGate")]
	[Serializable()]
	public class StoneGateSchema : NetworkSchema, ICloneable
	{
		#region Private Variables
		
		/// <summary>
		/// Numeric fields such as logID, ruleID, the ICMP values and the VLAN IDs start at zero,
		/// which cannot be told apart from a logged zero.
		/// </summary>
		private long logID;
		/// <summary>
		/// Starts at IPHelper.Blank rather than null, the same address used inside the two NAT
		/// endpoints below.
		/// </summary>
		private IPAddress nodeID = IPHelper.Blank;
		private string facility = "";
		private string type = "";
		private string eventd = "";
		private string action = "";
		private string protocol = "";
		/// <summary>
		/// Held as float, so a fractional rule tag such as 3.5 keeps its decimal part; float
		/// carries about seven significant digits, so longer tags lose precision.
		/// </summary>
		private float ruleID;
		/// <summary>
		/// Each new instance gets its own endpoint objects, port 0 on IPHelper.Blank; CopyTo
		/// replaces the destination's pair with this record's.
		/// </summary>
		private IPEndPoint natSource = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint natDestination = new IPEndPoint(IPHelper.Blank, 0);
		private string flags = "";
		private string sourceInterface = "";
		/// <summary>
		/// srvHelperID is the int behind the obsolete SrvHelperID, separate from the string
		/// srvHelpID below; writing one never updates the other.
		/// </summary>
		private int srvHelperID;
		private string alert = "";
		private string sysLogType = "";
		private int iCMPType;
		private int iCMPCode;
		private int iCMPID;
		private int iPSecsSPI;
		private int rTT;
		/// <summary>
		/// Duration and byte count are the two Summable values here; TimeSpan.Zero and 0 are their
		/// starting values.
		/// </summary>
		private TimeSpan aCCElapsed = TimeSpan.Zero;
		/// <summary>
		/// A long, so byte totals beyond int.MaxValue fit.
		/// </summary>
		private long aCCTXBytes;
		private string authName = "";
		private int srcVLAN;
		private int dstVLAN;
		private string compID = "";
		private string infoMsg = "";
		private string unknown = "";
		/// <summary>
		/// Starts as WebAddress.Invalid, while the Squid ICAP schema starts its referrer at
		/// WebAddress.None, so code testing for an unset address must compare against the value
		/// used by each schema.
		/// </summary>
		private WebAddress uri = WebAddress.Invalid;
		private DateTime dateTimeStamp = DateTime.MinValue;
		/// <summary>
		/// unknown2 to unknown4 are labelled for display as Server, Connection Status and Large
		/// number; only their DisplayName attributes give them those labels.
		/// </summary>
		private string unknown2 = "";
		private string unknown3 = "";
		private string unknown4 = "";
		/// <summary>
		/// This starts as null, unlike the other strings.
		/// </summary>
		private string srvHelpID;
		#endregion 

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="StoneGateSchema"/> class.
		/// </summary>
		public StoneGateSchema()
		{
		}

		#endregion

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The destination must be a StoneGateSchema, or the cast throws. The base fields are
		/// copied first, then every field of this layout except the obsolete SrvHelperID. The
		/// NatSource and NatDestination references are shared, not duplicated. Add a line here for
		/// any new property.
		/// </summary>
		public override void CopyTo(BaseSchema destination)
		{
			// Base fields go first; if destination is not a StoneGateSchema, the first cast below
			// throws after they are already written, leaving it partly updated. Value-typed
			// properties are copied by value, while strings and the NodeID address are passed as
			// references, and a null SrvHelpID stays null on the destination.
			base.CopyTo(destination);
			((StoneGateSchema)destination).LogID = this.LogID;
			((StoneGateSchema)destination).NodeID = this.NodeID;
			((StoneGateSchema)destination).Facility = this.Facility;
			((StoneGateSchema)destination).Type = this.Type;
			((StoneGateSchema)destination).Eventd = this.Eventd;
			((StoneGateSchema)destination).Action = this.Action;
			((StoneGateSchema)destination).Protocol = this.Protocol;
			((StoneGateSchema)destination).RuleID = this.RuleID;
			((StoneGateSchema)destination).NatSource = this.NatSource;
			((StoneGateSchema)destination).NatDestination = this.NatDestination;
			((StoneGateSchema)destination).Flags = this.Flags;
			((StoneGateSchema)destination).SourceInterface = this.SourceInterface;
			((StoneGateSchema)destination).Alert = this.Alert;
			((StoneGateSchema)destination).SysLogType = this.SysLogType;
			((StoneGateSchema)destination).ICMPType = this.ICMPType;
			((StoneGateSchema)destination).ICMPCode = this.ICMPCode;
			((StoneGateSchema)destination).ICMPID = this.ICMPID;
			((StoneGateSchema)destination).IPSecsSPI = this.IPSecsSPI;
			((StoneGateSchema)destination).RTT = this.RTT;
			((StoneGateSchema)destination).ACCElapsed = this.ACCElapsed;
			((StoneGateSchema)destination).ACCTXBytes = this.ACCTXBytes;
			((StoneGateSchema)destination).AuthName = this.AuthName;
			((StoneGateSchema)destination).SrcVLAN = this.SrcVLAN;
			((StoneGateSchema)destination).DstVLAN = this.DstVLAN;
			((StoneGateSchema)destination).CompID = this.CompID;
			((StoneGateSchema)destination).InfoMsg = this.InfoMsg;
			((StoneGateSchema)destination).Unknown = this.Unknown;
			((StoneGateSchema)destination).Uri = this.Uri;
			((StoneGateSchema)destination).DateTimeStamp = this.DateTimeStamp;
			((StoneGateSchema)destination).Unknown2 = this.Unknown2;
			((StoneGateSchema)destination).Unknown3 = this.Unknown3;
			((StoneGateSchema)destination).Unknown4 = this.Unknown4;
			((StoneGateSchema)destination).SrvHelpID = this.SrvHelpID;
		}

		/// <summary>
		/// A long, so log IDs beyond int.MaxValue fit.
		/// </summary>
		[Message()]
		[DisplayName("Log ID")]
		[ImageName("Id")]
		[Description("System internal log info")]
		public long LogID
		{
			get { return logID; }
			set { logID = value; }
		}
		/// <summary>
		/// An IPAddress, not a string, so text from a log line must be parsed before assignment.
		/// </summary>
		[DisplayName("Node ID")]
		[ImageName("Computer")]
		[Description("Originator of the log")]
		public IPAddress NodeID
		{
			get { return nodeID; }
			set { nodeID = value; }
		}
		[Normalised()]
		[DisplayName("Facility")]
		[ImageName("Application")]
		[Description("Facility in the firewall having generated the log")]
		public string Facility
		{
			get { return facility; }
			set { facility = value; }
		}
		[Normalised()]
		[DisplayName("Type")]
		[Description("Type of log such as alert, informational")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}
		[Normalised()]
		[ImageName("Event")]
		[Description("Description of the event")]
		public string Eventd
		{
			get { return eventd; }
			set { eventd = value; }
		}
		[Normalised()]
		[ImageName("Action")]
		[Description("Accept, refuse, discard, ...")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		/// <summary>
		/// Stored as text, so a numeric form and a name for one protocol are different values.
		/// </summary>
		[Normalised()]
		[Basic()]
		[ImageName("Protocol")]
		[Description("Displayed as a number if the protocol is not resolvable")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}
		[DisplayName("Rule ID")]
		[ImageName("Rule")]
		[Description("Rule tag number")]
		public float RuleID
		{
			get { return ruleID; }
			set { ruleID = value; }
		}
		/// <summary>
		/// Setting this replaces the endpoint object; because IPEndPoint is mutable, changing the
		/// address or port on a shared endpoint affects every record that holds it.
		/// </summary>
		[DisplayName("NAT Source")]
		[ImageName("Computer")]
		public IPEndPoint NatSource
		{
			get { return natSource; }
			set { natSource = value; }
		}
		[DisplayName("NAT Destination")]
		[ImageName("Computer")]
		public IPEndPoint NatDestination
		{
			get { return natDestination; }
			set { natDestination = value; }
		}
		[Normalised()]
		[ImageName("Flag")]
		[Description("According to log specifications this field is not used")]
		public string Flags
		{
			get { return flags; }
			set { flags = value; }
		}
		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The interface used by the source")]
		public string SourceInterface
		{
			get { return sourceInterface; }
			set { sourceInterface = value; }
		}
		/// <summary>
		/// CopyTo skips this property, so a copied record keeps whatever value the destination
		/// already had.
		/// </summary>
		[Hidden()]
		[Ignore()]
		[ImageName("Id")]
		[Description("Identifies protocol agent used if any")]
		[System.Obsolete()]
		public int SrvHelperID
		{
			get { return srvHelperID; }
			set { srvHelperID = value; }
		}
		[Normalised()]
		[Basic()]
		[DisplayName("Alert")]
		[ImageName("Action")]
		[Description("Alert name, maybe be an integer value if unable to resolve")]
		public string Alert
		{
			get { return alert; }
			set { alert = value; }
		}
		[Normalised()]
		[DisplayName("Syslog Type")]
		[ImageName("Message")]
		[Description("Syslog message, if any")]
		public string SysLogType
		{
			get { return sysLogType; }
			set { sysLogType = value; }
		}
		[Basic()]
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("ICMP has many messages that are identified by the type field.")]
		public int ICMPType
		{
			get { return iCMPType; }
			set { iCMPType = value; }
		}
		[Basic()]
		[DisplayName("ICMP Code")]
		[ImageName("ProtocolSite")]
		[Description("ICMP Types have an ICMP Code associated with it")]
		public int ICMPCode
		{
			get { return iCMPCode; }
			set { iCMPCode = value; }
		}
		[DisplayName("ICMP ID")]
		[ImageName("Id")]
		[Description("The ID of the ICMP message")]
		public int ICMPID
		{
			get { return iCMPID; }
			set { iCMPID = value; }
		}
		[DisplayName("IPSEC SPI")]
		[ImageName("Version")]
		[Description("")]
		public int IPSecsSPI
		{
			get { return iPSecsSPI; }
			set { iPSecsSPI = value; }
		}
		[DisplayName("RTT")]
		[ImageName("Version")]
		[Description("According to log specifications this field is not used")]
		public int RTT
		{
			get { return rTT; }
			set { rTT = value; }
		}
		[Summable()]
		[Basic()]
		[DisplayName("Duration")]
		public TimeSpan ACCElapsed
		{
			get { return aCCElapsed; }
			set { aCCElapsed = value; }
		}
		[Summable()]
		[ByteSize()]
		[Basic()]
		[DisplayName("Bytes Sent")]
		public long ACCTXBytes
		{
			get { return aCCTXBytes; }
			set { aCCTXBytes = value; }
		}
		[Normalised()]
		[DisplayName("Authority Name")]
		[ImageName("Management")]
		[Description("The name of the authority")]
		public string AuthName
		{
			get { return authName; }
			set { authName = value; }
		}
		[DisplayName("Source VLAN")]
		[ImageName("Id")]
		[Description("This is the source virtual LAN ID of the packet")]
		public int SrcVLAN
		{
			get { return srcVLAN; }
			set { srcVLAN = value; }
		}
		[DisplayName("Destination VLAN")]
		[ImageName("Id")]
		[Description("This is the destination virtual LAN ID of the packet")]
		public int DstVLAN
		{
			get { return dstVLAN; }
			set { dstVLAN = value; }
		}
		[Normalised()]
		[DisplayName("Computer ID")]
		[ImageName("Id")]
		[Description("The name of the node")]
		public string CompID
		{
			get { return compID; }
			set { compID = value; }
		}
		[Message()]
		[DisplayName("Information Message")]
		[ImageName("Message")]
		[Description("A message containing further information about the log line")]
		public string InfoMsg
		{
			get { return infoMsg; }
			set { infoMsg = value; }
		}
		[Normalised()]
		[DisplayName("Connection Used")]
		[Description("The connection used.")]
		public string Unknown
		{
			get { return unknown; }
			set { unknown = value; }
		}
		[Basic()]
		[ImageName("Site")]
		[DisplayName("Site")]
		[Description("The Web Address that was accessed.")]
		public WebAddress Uri
		{
			get { return uri; }
			set { uri = value; }
		}
		/// <summary>
		/// Starts at DateTime.MinValue, which stays the value when no date is assigned; CopyTo
		/// carries it over like the other fields.
		/// </summary>
		[Basic()]
		[DisplayName("Date Time Stamp")]
		[ImageName("Date")]
		[Description("Second date time stamp.")]
		public DateTime DateTimeStamp
		{
			get { return dateTimeStamp; }
			set { dateTimeStamp = value; }
		}
		[Normalised()]
		[DisplayName("Server")]
		[ImageName("Server")]
		[Description("Server eg. Firewall")]
		public string Unknown2
		{
			get { return unknown2; }
			set { unknown2 = value; }
		}
		[Normalised()]
		[DisplayName("Connection Status")]
		[ImageName("Success")]
		[Description("If the Connection type was approved.")]
		public string Unknown3
		{
			get { return unknown3; }
			set { unknown3 = value; }
		}
		[Message()]
		[DisplayName("Large number")]
		[ImageName("Version")]
		[Description("A very large number.")]
		public string Unknown4
		{
			get { return unknown4; }
			set { unknown4 = value; }
		}
		/// <summary>
		/// SrvHelpID is a string, unlike the int SrvHelperID, and is the one of the two that CopyTo
		/// transfers.
		/// </summary>
		[Normalised()]
		[DisplayName("Service Helper ID")]
		[ImageName("Id")]
		[Description("Identifies protocol agent used if any")]
		public string SrvHelpID
		{
			get { return srvHelpID; }
			set { srvHelpID = value; }
		}
	}

	#endregion

}
