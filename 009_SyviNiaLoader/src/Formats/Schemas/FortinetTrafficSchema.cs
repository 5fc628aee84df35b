using System;
using System.Collections.Generic;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <include file='Schema Defines.xml' path='Schema/DisplayName[@Definition="Fortinet Traffic log messages"]'/>
	[Serializable]
	[DisplayName("Fortinet Traffic log messages")]
	[UserInfo("[User]")]
	[SummaryOriginDomain("DestinationName")]
	[FallbackSummary("User",
		"Combination of User, Source Name, and Source IP",
		new string[] { "[User]", "[SourceName]", "[SourceIPPort.Address.ToString]" },
		typeof(string),
		"User")]
	public class FortinetTrafficSchema : NetworkSchema
	{
		public FortinetTrafficSchema()
		{

		}


		#region ISchema Members

		public override object Clone()
		{
			// Clone is not supported on this schema, and any caller that copies a record through
			// Clone gets an exception instead of a copy. Copy the properties by hand, or implement
			// Clone before code relies on it.
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		// User, SourceName and SourceIPPort are what the class-level fallback summary combines, so
		// renaming any of these properties breaks the attribute paths given as strings there.
		// UserInfo also refers to User by name.
		string user = "";
		/// <summary>
		/// User
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("The username as recorded in the log file")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		private string group = "";
		/// <summary>
		/// Group
		/// </summary>
		[Basic, Normalised]
		[ImageName("Management")]
		[Description("The name of the group creating the traffic.")]
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		// The log writes the session number in hexadecimal but the field is an int. The text has
		// to be parsed with a hex number style, so "1a2b" becomes 6699; a plain decimal parse
		// would reject it or read it wrongly.
		private int sessionNumber;
		/// <summary>
		/// The session number for the traffic message that is formatted as hexadecimal. You can use this number to trace the path of the firewall session that generated traffic messages.
		/// </summary>
		[Message]
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The session number only appears in traffic log messages.")]
		public int SessionNumber
		{
			get { return sessionNumber; }
			set { sessionNumber = value; }
		}

		// Duration is held as a TimeSpan although the log gives a count of seconds. The importer
		// has to convert, so a log value of 90 becomes TimeSpan.FromSeconds(90), which reads as
		// 00:01:30. Because the property is Summable, totals add these spans together.
		private TimeSpan duration = TimeSpan.Zero;
		/// <summary>
		/// This represents the value in seconds. It is the length of time that the session remained open when the log entry was created.
		/// </summary>
		[Summable]
		[Basic]
		[Description("This represents the value in seconds.")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		private int policyID;
		/// <summary>
		/// The ID number of the firewall policy that applies to the session or packet.
		/// </summary>
		[Basic]
		[DisplayName("Policy ID")]
		[ImageName("Id")]
		[Description("The ID number of the firewall policy that applies to the session or packet.")]
		public int PolicyID
		{
			get { return policyID; }
			set { policyID = value; }
		}

		// This holds the IANA protocol number from the packet header, for example 6 for TCP and 17
		// for UDP. The Service property holds the service name instead.
		private int protocol;
		/// <summary>
		/// The protocol that applies to the session or packet. The protocol number in the packet header that identifies the next level protocol. Protocol number's are assigned by the Internet Assigned Number Authority (IANA).
		/// </summary>
		[Basic]
		[ImageName("Protocol")]
		[Description("The protocol that applies to the session or packet. The protocol number in the packet header that identifies the next level protocol. Protocol number’s are assigned by the Internet Assigned Number Authority (IANA).")]
		public int Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		// When no application is recorded the value stays empty, which the help text says is
		// displayed as N/A.
		private string app_type = "";
		/// <summary>
		/// The application or program used. If there was no program used to create the traffic, then it is empty and displays N/A.
		/// </summary>
		[Normalised]
		[DisplayName("Application Type")]
		[ImageName("Application")]
		[Description("The application or program used. If there was no program used to create the traffic, then it is empty and displays N/A.")]
		public string App_type
		{
			get { return app_type; }
			set { app_type = value; }
		}

		private string sourceName = "";
		/// <summary>
		/// The source name or the IP address.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Source Name")]
		[ImageName("Computer")]
		[Description("The source name or the IP address.")]
		public string SourceName
		{
			get { return sourceName; }
			set { sourceName = value; }
		}

		// The class-level SummaryOriginDomain attribute names this property as a string, so
		// renaming it breaks that link without a compile error.
		private string destinationName = "";
		/// <summary>
		/// The destination name or IP address.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Destination Name")]
		[ImageName("Computer")]
		[Description("The destination name or IP address.")]
		public string DestinationName
		{
			get { return destinationName; }
			set { destinationName = value; }
		}

		// BytesSent, BytesReceived and the WAN and LAN counters are long so that summing many
		// records in a group does not overflow. ByteSize marks them for display as byte
		// quantities.
		private long bytesSent;
		/// <summary>
		/// The total number of bytes sent.
		/// </summary>
		[Basic, ByteSize, Summable]
		[DisplayName("Bytes Sent")]
		[Description("The total number of bytes sent.")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		private long bytesReceived;
		/// <summary>
		/// The total number of bytes received.
		/// </summary>
		[Basic, ByteSize, Summable]
		[DisplayName("Bytes Received")]
		[Description("The total number of bytes received.")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		// Packet counts are Summable but not ByteSize, so they total as plain numbers rather than
		// as byte sizes.
		private long packetsSent;
		/// <summary>
		/// The total number of packets sent during the session.
		/// </summary>
		[Summable]
		[DisplayName("Packets Sent")]
		[Description("The total number of packets sent during the session.")]
		public long PacketsSent
		{
			get { return packetsSent; }
			set { packetsSent = value; }
		}

		private long packetsReceived;
		/// <summary>
		/// The total number of packets received during the session.
		/// </summary>
		[Summable]
		[DisplayName("Packets Received")]
		[Description("The total number of packets received during the session.")]
		public long PacketsReceived
		{
			get { return packetsReceived; }
			set { packetsReceived = value; }
		}

		// This is empty when the traffic did not use a VPN tunnel, so grouping on it collects all
		// non-VPN traffic under the empty value.
		private string vpn = "";
		/// <summary>
		/// The name of the VPN tunnel used by the traffic. It can be the name of the IPsec interface, or the name of the PPTP or L2TP tunnel. This field is empty when the traffic in the log message is not associated with a VPN tunnel.
		/// </summary>
		[Normalised]
		[DisplayName("VPN")]
		[ImageName("Network")]
		[Description("The name of the VPN tunnel used by the traffic.")]
		public string Vpn
		{
			get { return vpn; }
			set { vpn = value; }
		}

		// The default endpoint starts from IPHelper.Blank with port 0, so Translated is never null
		// on a new record. That value also matches the transparent-mode form described below, so a
		// record read without translation looks like a transparent-mode one.
		private IPEndPoint translated = new IPEndPoint(IPHelper.Blank, 0);
		/// <summary>
		/// The translated IP and Port in NAT mode. For transparent mode, it is "0.0.0.0" and (0).
		/// </summary>
		[DisplayName("Translated")]
		[ImageName("Computer")]
		[Description("The translated IP and Port in NAT mode. For transparent mode, it is “0.0.0.0” and (0).")]
		public IPEndPoint Translated
		{
			get { return translated; }
			set { translated = value; }
		}

		// The log is expected to give Org or Reply here, as the help text describes. The text is
		// kept as written and is not checked against those two values.
		private string dirDisp = "";
		/// <summary>
		/// The direction of the sessions. Org diaplays if a session is not a child session or the child session orginated in the same direction as the master session. Reply displays if a different direction is taken from the master session.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Direction Display")]
		[ImageName("Direction")]
		[Description("The direction of the sessions. Org displays if a session is not a child session or the child session originated in the same direction as the master session. Reply displays if a different direction is taken from the master session.")]
		public string DirDisp
		{
			get { return dirDisp; }
			set { dirDisp = value; }
		}

		private string tranDisp = "";
		/// <summary>
		/// The packet is source NAT translated or destination NAT translated.
		/// </summary>
		[Normalised]
		[DisplayName("Translated Display")]
		[ImageName("Computer")]
		[Description("The packet is source NAT translated or destination NAT translated.")]
		public string TranDisp
		{
			get { return tranDisp; }
			set { tranDisp = value; }
		}

		private string dst_country = "";
		/// <summary>
		/// The country name for the destination IP address. This name is used when geography-based filtering is configured for the firewall address used in the firewall policy.
		/// </summary>
		[Normalised]
		[DisplayName("Destination Country")]
		[ImageName("Site")]
		[Description("The country name for the destination IP address. This name is used when geography-based filtering is configured for the firewall address used in the firewall policy.")]
		public string Dst_country
		{
			get { return dst_country; }
			set { dst_country = value; }
		}

		// The identifier is stored as a long, and a number cannot keep leading zeros. The
		// documented traffic identifier 0001000014 is held as 1000014, so the two-digit type and
		// subtype have to be read with the ten-digit width in mind: 1000014 / 10000000 gives type
		// 0, and (1000014 / 100000) % 100 gives subtype 10.
		private long log_id;
		/// <summary>
		/// A ten-digit number. The first two digits represent the log type and the following two digits represent the log subtype. The last five digits are the message id. For example, the log_id for a traffic message is 0001000014. Fortinet uses the log_id field to write log message-handling rules, such as alert email messages. This field is searchable from the web-based manager log viewer.
		/// </summary>
		[Message]
		[DisplayName("Log_id")]
		[ImageName("Id")]
		[Description("A ten-digit number. The first two digits represent the log type and the following two digits represent the log subtype. The last five digits are the message id.")]
		public long Log_id
		{
			get { return log_id; }
			set { log_id = value; }
		}

		private string type = "";
		/// <summary>
		/// The section of the system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Type")]
		[ImageName("Event")]
		[Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		private string subType = "";
		/// <summary>
		/// The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall policy.
		/// </summary>
		[Normalised]
		[DisplayName("Subtype")]
		[ImageName("Event")]
		[Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall policy.")]
		public string SubType
		{
			get { return subType; }
			set { subType = value; }
		}

		// Priority is kept as text, so it sorts alphabetically rather than by severity.
		private string pri = "";
		/// <summary>
		/// The severity level of the event. There are six severity levels to specify.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Priority")]
		[ImageName("Priority")]
		[Description("The severity level of the event. There are six severity levels to specify.")]
		public string Pri
		{
			get { return pri; }
			set { pri = value; }
		}

		private string virtualDomain = "";
		/// <summary>
		/// The virtual domain where the event was logged.
		/// </summary>
		[Normalised]
		[DisplayName("Virtual Domain")]
		[ImageName("Network")]
		[Description("The virtual domain where the event was logged.")]
		public string VirtualDomain
		{
			get { return virtualDomain; }
			set { virtualDomain = value; }
		}

		private string src_int = "";
		/// <summary>
		/// The name of the source interface.
		/// </summary>
		[Normalised]
		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The name of the source interface.")]
		public string Src_int
		{
			get { return src_int; }
			set { src_int = value; }
		}

		private string dst_int = "";
		/// <summary>
		/// The name of the destination interface.
		/// </summary>
		[Normalised]
		[DisplayName("Destination Interface")]
		[ImageName("NetworkCard")]
		[Description("The name of the destination interface.")]
		public string Dst_int
		{
			get { return dst_int; }
			set { dst_int = value; }
		}

		private string service = "";
		/// <summary>
		/// The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		private string status = "";
		/// <summary>
		/// The status of the action the FortiGate unit took when the event occurred.
		/// </summary>
		[Basic, Normalised]
		[DisplayName("Status")]
		[ImageName("Action")]
		[Description("The status of the action the FortiGate unit took when the event occurred.")]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		private string devname = "";
		/// <summary>
		/// The name of the FortiGate unit.
		/// </summary>
		[Normalised]
		[DisplayName("Device Name")]
		[ImageName("Device")]
		[Description("The name of the FortiGate unit.")]
		public string Devname
		{
			get { return devname; }
			set { devname = value; }
		}

		private string device_id = "";
		/// <summary>
		/// The serial number of the FortiGate unit.
		/// </summary>
		[Normalised]
		[DisplayName("Device ID")]
		[ImageName("Device")]
		[Description("The serial number of the FortiGate unit.")]
		public string Device_id
		{
			get { return device_id; }
			set { device_id = value; }
		}

		private string fwver = "";
		/// <summary>
		/// The firmware version that was running when the log message was recorded.
		/// </summary>
		[Normalised]
		[DisplayName("Firmware Version")]
		[ImageName("Version")]
		[Description("The firmware version that was running when the log message was recorded.")]
		public string Fwver
		{
			get { return fwver; }
			set { fwver = value; }
		}

		private string carrier_ep = "";
		// This property has no summary comment, so its Description attribute is the only help text
		// it has.
		[Normalised]
		[DisplayName("Carrier End-Point")]
		[ImageName("Id")]
		[Description("The FortiOS Carrier end-point identification.")]
		public string Carrier_ep
		{
			get { return carrier_ep; }
			set { carrier_ep = value; }
		}

		/// <summary>
		/// The country name for the source IP address. This name is used when geography-based filtering is configured for the firewall address used in the firewall policy.
		/// </summary>
		private string src_country = "";
		// The summary above documents this property; it sits on the field only because the field
		// is declared between the summary and the attributes.
		[Normalised]
		[DisplayName("Source Country")]
		[ImageName("Site")]
		[Description("The country name for the source IP address. This name is used when geography-based filtering is configured for the firewall address used in the firewall policy.")]
		public string Src_country
		{
			get { return src_country; }
			set { src_country = value; }
		}

		private string act = "";
		/// <summary>
		/// The action the taken for that firewall policy
		/// </summary>
		[Basic, Normalised]
		[ImageName("Action")]
		[Description("The action the taken for that firewall policy.")]
		public string Action
		{
			get { return act; }
			set { act = value; }
		}

		/// <summary>
		/// The CR score (only in CR caclulation mode).
		/// </summary>
		private long score;
		// Like Src_country, this property's help sits on the field above. The value is described
		// as present only in CR calculation mode, so 0 can mean either a real score of zero or a
		// log line that carried no score.
		[Message]
		[DisplayName("CR Score")]
		[ImageName("Version")]
		[Description("The CR score")]
		public long Score
		{
			get { return score; }
			set { score = value; }
		}
		private string devType = "";
		// DevType, Os_name and Os_version carry Ignore and have no DisplayName or Description. The
		// property name is the only caption they have wherever Ignore does not hide them.
		[Normalised, Ignore]
		[ImageName("OS")]
		public string DevType
		{
			get { return devType; }
			set { devType = value; }
		}
		private string os_name = "";
		[Normalised, Ignore]
		[ImageName("OS")]
		public string Os_name
		{
			get { return os_name; }
			set { os_name = value; }
		}
		private string os_version = "";
		[Normalised, Ignore]
		[ImageName("OS")]
		public string Os_version
		{
			get { return os_version; }
			set { os_version = value; }
		}
		private string sourceMac = "";
		/// <summary>
		/// The source MAC
		/// </summary>
		[Normalised]
		[DisplayName("Source MAC Address")]
		[ImageName("NetworkCard")]
		[Description("The source Network interface that was used for communications on the network")]
		public string SourceMAC
		{
			get { return sourceMac; }
			set { sourceMac = value; }
		}
		// This property shares its Description with SourceMAC, so the help text alone does not
		// tell the two apart.
		private string masterSourceMac = "";
		/// <summary>
		/// The Master source MAC
		/// </summary>
		[Normalised]
		[DisplayName("Master Source MAC Address")]
		[ImageName("NetworkCard")]
		[Description("The source Network interface that was used for communications on the network")]
		public string MasterSourceMac
		{
			get { return masterSourceMac; }
			set { masterSourceMac = value; }
		}
		private string crLevel = "";
		/// <summary>
		/// The CR level 
		/// </summary>
		[Ignore, Normalised]
		[ImageName("Severity")]
		[Description("The CR level of alert.")]
		public string CRLevel
		{
			get { return crLevel; }
			set { crLevel = value; }
		}
		private string crAct = "";
		/// <summary>
		/// The CR action the taken for that firewall policy
		/// </summary>
		[Normalised]
		[ImageName("Action")]
		[Description("The CR action the taken for that firewall policy.")]
		public string CRAction
		{
			get { return crAct; }
			set { crAct = value; }
		}
		private string polUuid = "";
		/// <summary>
		/// The policy Uuid.		
		/// </summary>
		[Normalised, Ignore]
		[DisplayName("Policy Uuid")]
		[ImageName("Id")]
		[Description("Unique identifier of the Policy.")]
		public string PolUuid
		{
			get { return polUuid; }
			set { polUuid = value; }
		}
		private string policyType = "";
		/// <summary>
		/// The policytype.		
		/// </summary>
		[Ignore, Normalised]
		[ImageName("Action")]
		[Description("The policy type.")]
		public string PolicyType
		{
			get { return policyType; }
			set { policyType = value; }
		}
		// Appid is a Message field like SessionNumber and Log_id, not a Basic one. App holds the
		// application's name.
		private long appid;
		/// <summary>
		/// The applicationId		
		/// </summary>
		[Message]
		[DisplayName("Application Id")]
		[ImageName("Id")]
		[Description("The application ID number.")]
		public long Appid
		{
			get { return appid; }
			set { appid = value; }
		}
		private string app_list = "";
		/// <summary>
		/// The application list name		
		/// </summary>
		[Normalised]
		[DisplayName("Application List")]
		[ImageName("Application")]
		[Description("The name of the application control list that triggered the action.")]
		public string App_list
		{
			get { return app_list; }
			set { app_list = value; }
		}
		private string app = "";
		/// <summary>
		/// The application name		
		/// </summary>
		[Normalised]
		[DisplayName("Application")]
		[ImageName("Application")]
		[Description("The name of the application that triggered the action within the control list.")]
		public string App
		{
			get { return app; }
			set { app = value; }
		}
		private string apprisk = "";
		/// <summary>
		/// The AppRisk		
		/// </summary>
		[Normalised]
		[DisplayName("Application Risk Level")]
		[ImageName("IDP")]
		[Description("The risk associated with this application.")]
		public string Apprisk
		{
			get { return apprisk; }
			set { apprisk = value; }
		}
		private string appAct = "";
		/// <summary>
		/// The Application taken action		
		/// </summary>
		[Normalised]
		[DisplayName("Application Action")]
		[ImageName("Action")]
		[Description("The action the taken for that application.")]
		public string AppAction
		{
			get { return appAct; }
			set { appAct = value; }
		}
		private string utmMatch = "";
		/// <summary>
		/// The UTM action taken		
		/// </summary>
		[Normalised, Ignore]
		[DisplayName("UTM Match")]
		[ImageName("Flag")]
		[Description("The action the UTM took.")]
		public string UtmMatch
		{
			get { return utmMatch; }
			set { utmMatch = value; }
		}
		// AppCount and WebCount combine Ignore with Message and have no Description.
		private long appCount;
		/// <summary>
		/// The application count		
		/// </summary>
		[Ignore, Message]
		[DisplayName("Application Count")]
		[ImageName("Version")]
		public long AppCount
		{
			get { return appCount; }
			set { appCount = value; }
		}
		private long webCount;
		/// <summary>
		/// The web count		
		/// </summary>
		[Ignore, Message]
		[DisplayName("Web Count")]
		[ImageName("Version")]
		public long WebCount
		{
			get { return webCount; }
			set { webCount = value; }
		}

		// The WAN and LAN counters are separate from BytesSent and BytesReceived. Adding both sets
		// into one total would count the same traffic twice.
		private long wanIN;
		/// <summary>
		/// The number of bytes received on the WAN.
		/// </summary>
		[ByteSize, Summable]
		[DisplayName("WAN IN")]
		[Description("The total number of bytes received on the WAN.")]
		public long WANIN
		{
			get { return wanIN; }
			set { wanIN = value; }
		}
		private long wanOUT;
		/// <summary>
		/// The number of bytes sent on the Wan.
		/// </summary>
		[ByteSize, Summable]
		[DisplayName("WAN OUT")]
		[Description("The total number of bytes sent on the WAN.")]
		public long WANOUT
		{
			get { return wanOUT; }
			set { wanOUT = value; }
		}
		private long lanIN;
		/// <summary>
		/// The number of bytes received on the LAN.
		/// </summary>
		[ByteSize, Summable]
		[DisplayName("LAN IN")]
		[Description("The total number of bytes received on the LAN.")]
		public long LANIN
		{
			get { return lanIN; }
			set { lanIN = value; }
		}
		private long lanOUT;
		/// <summary>
		/// The number of bytes sent on the LAN.
		/// </summary>
		[ByteSize, Summable]
		[DisplayName("LAN OUT")]
		[Description("The total number of bytes sent on the LAN.")]
		public long LANOUT
		{
			get { return lanOUT; }
			set { lanOUT = value; }
		}
		private string sslExempt = "";
		/// <summary>
		/// The SSL Exempt		
		/// </summary>
		[Normalised, Ignore]
		[DisplayName("SSL Exempt")]
		[ImageName("Rule")]
		[Description("The SSL exemption.")]
		public string SSLExempt
		{
			get { return sslExempt; }
			set { sslExempt = value; }
		}
		/// <summary>
		/// A count for IP parse time remediation.
		/// </summary>
		private long countIPs;
		[Ignore, Message]
		[DisplayName("Count IPs")]
		[ImageName("Version")]
		public long CountIPs
		{
			get { return countIPs; }
			set { countIPs = value; }
		}

		private string unAuthUser = "";
		/// <summary>
		/// The Unauthorized user.
		/// </summary>
		[Normalised]
		[DisplayName("Unauthorized User")]
		[ImageName("User")]
		public string UnAuthUser
		{
			get { return unAuthUser; }
			set { unAuthUser = value; }
		}

		private string unAuthUserSource = "";
		/// <summary>
		/// The Unauthorized User Source.
		/// </summary>
		[Normalised]
		[DisplayName("Unauthorized User Source")]
		[ImageName("Computer")]
		public string UnAuthUserSource
		{
			get { return unAuthUserSource; }
			set { unAuthUserSource = value; }
		}

		/// <summary>
		/// The Av virus signature count for IP parse time remediation.
		/// </summary>
		private long countav;
		[Ignore, Message]
		[ImageName("Version")]
		public long Countav
		{
			get { return countav; }
			set { countav = value; }
		}

	}
}
