/*
 * Holds one Check Point Firewall-1 syslog record as a set of properties on a class derived from
 * BaseSchema. Each property reads and writes one private field directly, with no validation or
 * conversion, so any value a caller assigns, null included, is returned unchanged. The class-level
 * and property-level attributes carry display names, image keys and descriptions. They also tag
 * properties as Basic, Normalised, Message, Ignore or Summable for any code that inspects them. No
 * member depends on another, so properties can be set in any order.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;
namespace SyviNia.Loader.Formats.Schemas{
	[Serializable()]
	[DisplayName("Checkpoint Firewall-1 Syslog")]
	[ImageName("Eventlog")]
	public class CheckPointFW1SyslogSchema : BaseSchema{
		/// <summary>
		/// Address fields start as IPHelper.Blank instead of null, so a record whose log line had
		/// no address still reads back that blank value until a caller assigns one.
		/// </summary>
		private IPAddress src = IPHelper.Blank;
		/// <summary>
		/// String fields start empty, so an unset text field reads as "" rather than null, unless a
		/// caller later assigns null.
		/// </summary>
		private string action = "";
		private IPAddress origin = IPHelper.Blank;
		private string interfaceName = "";
		/// <summary>
		/// Numeric fields such as this rule number keep the default 0 until set, so an absent rule
		/// and a logged rule 0 read back the same.
		/// </summary>
		private int rule;
		private string ruleUId = "";
		private string sdProfile = "";
		private string serviceID = "";
		private IPAddress dst = IPHelper.Blank;
		private string protocol = "";
		private IPAddress xLateSrc = IPHelper.Blank;
		private int natRuleNum;
		private int natAddtnlRuleNum;
		private string product = "";
		private string service = "";
		private string sPort = "";
		private string xLateSPort = "";
		private string attackInfo = "";
		private string attack = "";
		/// <summary>
		/// The session ID and both log counters are 64-bit, so values above 2,147,483,647 fit
		/// without overflow, unlike the int rule and ICMP fields.
		/// </summary>
		private long sessionID;
		private string dnsQuery = "";
		private string dnsType = "";
		private string logSysMessage = "";
		private string tcpPacketState = "";
		private string tcpFlags = "";
		private int icmpCode;
		private long suppressedLogs;
		private long totalLogs;
		private string messageInfo = "";
		private string packetInfo = "";
		private IPAddress xLateDst = IPHelper.Blank;
		private string icmp = "";
		private int icmpType;

		/// <summary>
		/// Does nothing beyond the field initialisers above, so a new instance has blank addresses,
		/// empty strings and zero numbers.
		/// </summary>
		public CheckPointFW1SyslogSchema(){

		}

		public override object Clone() {
			throw new System.Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The setter stores the reference as given, with no null check, so assigning null replaces
		/// the blank default and the getter then returns null.
		/// </summary>
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Basic()]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP{
			get{return src;}
			set{src = value;}
		}

		[Basic()]
		[Normalised()]
		[ImageName("Action")]
		[Description("Action taken in enforcing the security policy.")]
		public string Action{
			get{return action;}
			set{action = value;}
		}

		[DisplayName("Device")]
		[ImageName("Device")]
		[Description("IP address of the device that generated the log entry.")]
		public IPAddress Origin{
			get{return origin;}
			set{origin = value;}
		}

		/// <summary>
		/// This is the only Normalised attribute here given an explicit argument. The property
		/// reads and writes the field interfaceName.
		/// </summary>
		[Normalised("Interface")]
		[ImageName("NetworkCard")]
		[Description("Interface through which this connection passed.")]
		public string Interface{
			get{return interfaceName;}
			set{interfaceName = value;}
		}

		/// <summary>
		/// Marked Ignore, as are the NAT rule numbers, SessionID, the TCP state and flag fields,
		/// PacketInfo and the ICMP fields.
		/// </summary>
		[ImageName("Rule")]
		[Description("Security policy rule ID applied to the connection.")]
		[Ignore()]
		public int Rule{
			get{return rule;}
			set{rule = value;}
		}

		/// <summary>
		/// Tagged Message, like LogSysMessage, and not Normalised, although it is text.
		/// </summary>
		[DisplayName("Rule UUID")]
		[ImageName("Id")]
		[Message()]
		[Description("Universally Unique Identifier of the rule.")]
		public string RuleUId{
			get{return ruleUId;}
			set{ruleUId = value;}
		}

		[DisplayName("SmartDefense Profile")]
		[ImageName("Profile")]
		[Basic()]
		[Description("The defense profile assigned to the hit.")]
		[Normalised()]
		public string SmartDefenseProfile{
			get{return sdProfile;}
			set{sdProfile = value;}
		}

		[DisplayName("Service ID")]
		[ImageName("Id")]
		[Description("The unique identifer for the service.")]
		[Normalised()]
		public string ServiceID{
			get{return serviceID;}
			set{serviceID = value;}
		}

		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("IP address of the connection destination.")]
		[Basic()]
		public IPAddress DestinationIP{
			get{return dst;}
			set{dst = value;}
		}

		[Normalised()]
		[ImageName("Protocol")]
		[Description("The protocol used")]
		[Basic()]
		public string Protocol{
			get{return protocol;}
			set{protocol = value;}
		}

		/// <summary>
		/// Holds the translated source address separately from SourceIP. Nothing here links the
		/// two, so a caller that translates an address must set both.
		/// </summary>
		[DisplayName("Translated Source")]
		[ImageName("Computer")]
		[Description("Translated IP address of the source (when NAT is performed).")]
		public IPAddress XLateSrc{
			get{return xLateSrc;}
			set{xLateSrc = value;}
		}

		[DisplayName("NAT Rule ID")]
		[ImageName("Rule")]
		[Description("NAT rule that applied to the data.")]
		[Ignore()]
		public int NatRuleNum{
			get{return natRuleNum;}
			set{natRuleNum = value;}
		}

		[DisplayName("NAT Additional Rule ID")]
		[ImageName("Rule")]
		[Description("Additional NAT rules that may apply.")]
		[Ignore()]
		public int NatAddtnlRuleNum{
			get{return natAddtnlRuleNum;}
			set{natAddtnlRuleNum = value;}
		}

		[Normalised()]
		[Description("Name of the product.")]
		[ImageName("Application")]
		public string Product{
			get{return product;}
			set{product = value;}
		}

		[DisplayName("Service")]
		[Normalised()]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service{
			get{return service;}
			set{service = value;}
		}

		/// <summary>
		/// Ports are kept as strings, not numbers, so whatever text the log held, including a
		/// service name or an empty value, is stored as-is.
		/// </summary>
		[DisplayName("Source Port")]
		[ImageName("Port")]
		[Description("The source port used.")]
		[Normalised()]
		public string SourcePort{
			get{return sPort;}
			set{sPort = value;}
		}

		[DisplayName("Translated Source Port")]
		[ImageName("Port")]
		[Description("Translated source port (when NAT is performed).")]
		[Normalised()]
		public string XLateSPort{
			get{return xLateSPort;}
			set{xLateSPort = value;}
		}

		[DisplayName("Attack Information")]
		[ImageName("IDP")]
		[Description("Additional information about the attack.")]
		[Normalised()]
		public string AttackInfo{
			get{return attackInfo;}
			set{attackInfo = value;}
		}

		/// <summary>
		/// The backing field is named attack. The property name differs only in its exposed name.
		/// </summary>
		[DisplayName("Attack Name")]
		[Normalised()]
		[ImageName("IDP")]
		[Description("Attack information")]
		public string AttackName{
			get{return attack;}
			set{attack = value;}
		}

		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The unique identifier of the session")]
		[Ignore()]
		public long SessionID{
			get{return sessionID;}
			set{sessionID = value;}
		}

		[DisplayName("DNS Query")]
		[ImageName("Action")]
		[Description("The query used")]
		[Normalised()]
		public string DnsQuery{
			get{return dnsQuery;}
			set{dnsQuery = value;}
		}

		[DisplayName("DNS Type")]
		[ImageName("Event")]
		[Description("The type of DNS used")]
		[Normalised()]
		public string DnsType{
			get{return dnsType;}
			set{dnsType = value;}
		}

		[DisplayName("System Log Message")]
		[ImageName("Message")]
		[Description("A system message")]
		[Message()]
		public string LogSysMessage{
			get{return logSysMessage;}
			set{logSysMessage = value;}
		}
	
		/// <summary>
		/// Carries both Normalised and Ignore, as do TcpFlags and PacketInfo, so code that reads
		/// one tag should expect the other on the same property.
		/// </summary>
		[DisplayName("TCP Packet State")]
		[ImageName("Message")]
		[Description("Information about the packet state")]
		[Normalised()]
		[Ignore()]
		public string TcpPacketState{
			get{return tcpPacketState;}
			set{tcpPacketState = value;}
		}

		[DisplayName("TCP Flags")]
		[ImageName("Flag")]
		[Description("The TCP Flag")]
		[Normalised()]
		[Ignore()]
		public string TcpFlags{
			get{return tcpFlags;}
			set{tcpFlags = value;}
		}

		[DisplayName("ICMP Code")]
		[ImageName("Version")]
		[Description("The ICMP Code")]
		[Ignore()]
		public int ICMPCode{
			get{return icmpCode;}
			set{icmpCode = value;}
		}

		/// <summary>
		/// SuppressedLogs and TotalLogs are the only properties marked Summable. Nothing here
		/// requires SuppressedLogs to be no greater than TotalLogs.
		/// </summary>
		[DisplayName("Suppressed Logs")]
		[ImageName("Version")]
		[Description("The number of blocked hits in the log.")]
		[Summable()]
		public long SuppressedLogs{
			get{return suppressedLogs;}
			set{suppressedLogs = value;}
		}

		[DisplayName("Total Logs")]
		[ImageName("Version")]
		[Description("The total number of hits in the log.")]
		[Summable()]
		public long TotalLogs{
			get{return totalLogs;}
			set{totalLogs = value;}
		}

		[DisplayName("Message Information")]
		[ImageName("Message")]
		[Description("Additional message information.")]
		[Normalised()]
		public string MessageInfo{
			get{return messageInfo;}
			set{messageInfo = value;}
		}

		[DisplayName("Packet Information")]
		[ImageName("Message")]
		[Description("Additional details about the packet.")]
		[Normalised()]
		[Ignore()]
		public string PacketInfo{
			get{return packetInfo;}
			set{packetInfo = value;}
		}

		/// <summary>
		/// Counterpart of XLateSrc for the destination. It also starts as IPHelper.Blank until the
		/// translated address is assigned.
		/// </summary>
		[DisplayName("Translated Destination IP")]
		[ImageName("Computer")]
		[Description("Translated IP address of the destination (when NAT is performed).")]
		public IPAddress XLateDst {
			get{return xLateDst;}
			set{xLateDst = value;}
		}

		/// <summary>
		/// The only property here with neither a DisplayName nor a Description attribute. It holds
		/// ICMP text, while ICMPType and ICMPCode hold the numeric values.
		/// </summary>
		[Normalised()]
		[ImageName("Protocol")]
		[Ignore()]
		public string ICMP{
			get{return icmp;}
			set{icmp = value;}
		}

		/// <summary>
		/// Defaults to 0, which is also a valid ICMP type number, so an unset record cannot be told
		/// apart from one that logged type 0.
		/// </summary>
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("Value representing the icmp type used.")]
		[Ignore()]
		public int ICMPType{
			get{return icmpType;}
			set{icmpType = value;}
		}
	}
}
