/*
 * Holds one RT_FLOW session record from the Juniper SRX/JunOS traffic log as a NetworkSchema
 * record. It adds the device name, NAT translations and rule names, the policy and security zones,
 * the session ID and counters, the duration, application names, the user and role, the interface,
 * and denied and encrypted flags. Strings start empty, counters and the protocol start at zero,
 * and the duration starts at TimeSpan.Zero. The NAT endpoints start at IPHelper.Blank with port 0.
 * Every member is a plain get/set property, so the setters apply no checks or links between
 * related fields such as a NAT endpoint and its rule name.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Contains the event info from Juniper JunOS running on the Juniper SRX platform
	/// </summary>
	[DisplayName("Juniper SRX/JunOS Traffic Log - RT_FLOW"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[Username]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
	[Serializable]
	public class JuniperJunOSTrafficLogSchema : NetworkSchema
	{
		private string deviceName = "";
		[Normalised, DisplayName("Device Name"), DescriptionAttribute("Name of the device that logged the event"), ImageName("Device")]
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}
		private string message = "";
		[Message, DisplayName("Message"), DescriptionAttribute("Message logged at time of session close"), ImageName("Message")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}
		private string application = "";
		[Normalised, DisplayName("Application Protocol"), DescriptionAttribute("The protocol the application used in session"), ImageName("ProtocolApplication")]
		public string Application
		{
			get { return application; }
			set { application = value; }
		}
		// Until a setter runs, both translated endpoints hold IPHelper.Blank and port 0. A session
		// with no NAT recorded keeps that pair, so code reading these must treat it as no
		// translation rather than as a real address.
		private IPEndPoint translatedSource = new IPEndPoint(IPHelper.Blank, 0);
		[DisplayName("Translated NAT Source"), DescriptionAttribute("The translated NAT source address if NAT was applied"), ImageName("Computer")]
		public IPEndPoint TranslatedSource
		{
			get { return translatedSource; }
			set { translatedSource = value; }
		}
		private IPEndPoint translatedDestination = new IPEndPoint(IPHelper.Blank, 0);
		[DisplayName("Translated NAT Destination"), DescriptionAttribute("The translated NAT destination address if NAT was applied"), ImageName("Computer")]
		public IPEndPoint TranslatedDestination
		{
			get { return translatedDestination; }
			set { translatedDestination = value; }
		}
		// SourceNatRule and DestinationNatRule are independent strings. A session can have one set
		// and the other empty when only one direction was translated.
		private string sourceNatRule = "";
		/// <summary>
		///  If static NAT is configured and both source and destination address translation is applied to the session, then this field shows the static NAT rule name.
		/// </summary>
		[Normalised, DisplayName("Source NAT Rule"), DescriptionAttribute("The source NAT rule that was applied to the session (if any). If static NAT is also configured and applied to the session and if source address translation takes place, then this field shows the static NAT rule name."), ImageName("Rule")]
		public string SourceNatRule
		{
			get { return sourceNatRule; }
			set { sourceNatRule = value; }
		}
		private string destinationNatRule = "";
		[Normalised, DisplayName("Destination NAT Rule"), DescriptionAttribute("The destination NAT rule that was applied to the session (if any). If static NAT is also configured and applied to the session and if destination address translation takes place, then this field shows the static NAT rule name."), ImageName("Rule")]
		public string DestinationNatRule
		{
			get { return destinationNatRule; }
			set { destinationNatRule = value; }
		}
		// This holds the numeric IP protocol ID, for example 6 for TCP or 17 for UDP, not a name.
		// It reads 0 until set.
		private int protocol;
		[DisplayName("Protocol"), DescriptionAttribute("The protocol ID of the packet that created the session"), ImageName("Protocol")]
		public int Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}
		private string policy = "";
		[Normalised, DisplayName("Policy"), DescriptionAttribute("The name of the policy that permitted the session creation"), ImageName("Policy")]
		public string Policy
		{
			get { return policy; }
			set { policy = value; }
		}
		private string sourceZone = "";
		[Normalised, DisplayName("Source Zone"), DescriptionAttribute("Source security zone"), ImageName("Network")]
		public string SourceZone
		{
			get { return sourceZone; }
			set { sourceZone = value; }
		}
		private string destinationZone = "";
		[Normalised, DisplayName("Destination Zone"), DescriptionAttribute("Destination security zone"), ImageName("Network")]
		public string DestinationZone
		{
			get { return destinationZone; }
			set { destinationZone = value; }
		}
		// The session ID is kept as a string, so it is compared as text and never parsed as a
		// number.
		private string sessionID = "";
		[Message, DisplayName("Session ID"), DescriptionAttribute("Unique session identifier"), ImageName("Id")]
		public string SessionID
		{
			get { return sessionID; }
			set { sessionID = value; }
		}
		// The packet and byte counters are long, so per-session totals above int.MaxValue
		// (2,147,483,647) still fit. A 3 GB transfer, about 3,221,225,472 bytes, would overflow an
		// int but not these fields.
		private long packetsSent;
		[Summable, DisplayName("Packets Sent"), DescriptionAttribute("Number of packets sent by the client related to this session")]
		public long PacketsSent
		{
			get { return packetsSent; }
			set { packetsSent = value; }
		}
		private long packetsReceived;
		[Summable, DisplayName("Packets Received"), DescriptionAttribute("Number of packets received by the client related to this session")]
		public long PacketsReceived
		{
			get { return packetsReceived; }
			set { packetsReceived = value; }
		}
		// Sent and received are counted from the client's side, as the descriptions state.
		// BytesSent is the client-to-server volume.
		private long bytesSent;
		[ByteSize, Summable, Basic, DisplayName("Bytes Sent"), DescriptionAttribute("Number of bytes sent by the client related to this session")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}
		private long bytesReceived;
		[ByteSize, Summable, Basic, DisplayName("Bytes Received"), DescriptionAttribute("Number of bytes received by the client related to this session")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}
		// Duration starts at TimeSpan.Zero, so an unset duration adds nothing when durations are
		// totalled.
		private TimeSpan duration = TimeSpan.Zero;
		[Summable, Basic] 
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}
		// The display names do not follow the property names. Application is shown as "Application
		// Protocol" and Application2 as "Application", so check the attribute before changing
		// either.
		private string application2 = "";
		[Normalised, DisplayName("Application"), DescriptionAttribute("The name of the application used."), ImageName("Application")]
		public string Application2
		{
			get { return application2; }
			set { application2 = value; }
		}
		private string nestedApplication = "";
		[Normalised, DisplayName("Nested Application"), DescriptionAttribute("The name of the nested application used."), ImageName("Application")]
		public string NestedApplication
		{
			get { return nestedApplication; }
			set { nestedApplication = value; }
		}
		// Username is the member named in the class-level summary string, so it must keep this
		// name.
		private string username = "";
		[Normalised, DescriptionAttribute("The name of the logged on user."), ImageName("User")]
		public string Username
		{
			get { return username; }
			set { username = value; }
		}
		private string role = "";
		[Normalised, DescriptionAttribute("The role of the user."), ImageName("Management")]
		public string Role
		{
			get { return role; }
			set { role = value; }
		}
		private string packetIncomingInterface = "";
		[Normalised, DisplayName("Packet Incoming Interface"), DescriptionAttribute("The interface used for incoming data packets."), ImageName("NetworkCard")]
		public string PacketIncomingInterface
		{
			get { return packetIncomingInterface; }
			set { packetIncomingInterface = value; }
		}
		// Both flags default to false. A record whose log line carried neither flag reads as
		// allowed and unencrypted.
		private bool denied = false;
		[Basic, DescriptionAttribute("If the hit was denied or not."), ImageName("Success")]
        public bool Denied
		{
			get { return denied; }
			set { denied = value; }
		}
		private bool encrypted = false;
		[Basic, DescriptionAttribute("If the hit was encrypted or not."), ImageName("Key")]
		public bool Encrypted
		{
			get { return encrypted; }
			set { encrypted = value; }
		}
		private string logType = "";
		[Normalised, DisplayName("Log Type"), DescriptionAttribute("The event log type"), ImageName("Event")]
		public string LogType
		{
			get { return logType; }
			set { logType = value; }
		}
		// Reason and ServiceName have no description attribute, unlike most members in this class.
		private string reason = "";
		[Normalised, Basic, ImageName("Message")]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}
		private string serviceName = "";
		[Normalised, Basic, DisplayName("Service name")]
		public string ServiceName
		{
			get { return serviceName; }
			set { serviceName = value; }
		}

		public JuniperJunOSTrafficLogSchema()
		{
		}

		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
