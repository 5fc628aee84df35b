/*
 * Holds the values of one parsed log record, of the kind named in the class's display name, as a
 * plain mutable object. Each public property has one private or protected backing field and no
 * logic beyond storing and returning it. Every field starts from a non-null default, so a record
 * that a parser fills only in part still reads as empty strings, zero counts, TimeSpan.Zero,
 * IPHelper.Blank addresses or one-element arrays holding an empty string. The attributes on the
 * class and its properties are metadata only: nothing in this class reads them, and properties
 * never update one another.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Because the class is marked Serializable, standard .NET serialization covers every instance
	/// field, private and protected alike, so renaming or retyping a field changes the serialized
	/// shape. The FallbackSummary attribute lists three bracketed member references with
	/// typeof(string); one of them, "[Src_machine_name]", matches a property declared below.
	/// </summary>
	[global::System.Serializable]
	[DisplayNameAttribute("Checkpoint Application Control & URL Filter")]
	[FallbackSummary("User", "Combination of User, Source Machine Name, and Source IP", new string[] { "[User]", "[Src_machine_name]", "[Source.ToString]" }, typeof(string), "User")]
	public class CheckPointAppConURLFilterSyslogSchema : WebSchema
	{

		// String fields default to "" rather than null, so string methods can be called on any of
		// them before a parser sets them. The setters do not reject null, so this holds only until
		// a null is assigned.
		private string action = "";
		private string iFName = "";
		// Addresses start as IPHelper.Blank instead of null, so an unset source or destination
		// still yields an IPAddress object rather than a null reference.
		private IPAddress src = IPHelper.Blank;
		private IPAddress dst = IPHelper.Blank;
		private string protocol = "";
		private int protocolID = 0;
		private string httpMethod = "";
		// Multi-valued fields default to a one-element array containing "", so on a fresh record
		// Length is 1 and element 0 can be read without a check. The setter stores the caller's
		// array reference as given, so an empty or null array replaces that guarantee.
		private string[] appi_name = new string[] { "" };
		private string[] app_category = new string[] { "" };
		private string[] matched_category = new string[] { "" };
		private int app_risk = 0;
		private string[] ruleName = new string[] { "" };
		private string product = "";
		// Service holds a number while ServiceID holds text. The two are stored separately, and
		// setting one leaves the other at its last value.
		private long service = 0;
		private string os_name = "";
		private string dN = "";
		private string direction = "";
		private string inzone = "";
		private string outzone = "";
		// The eight client and server packet and byte counters are longs starting at 0, so totals
		// beyond the int range fit without overflow. No field is derived from another.
		private long clientPacketsReceived = 0;
		private long clientPacketsSent = 0;
		private long serverPacketsReceived = 0;
		private long serverPacketsSent = 0;
		private long clientBytesReceived = 0;
		private long clientBytesSent = 0;
		private long serverBytesReceived = 0;
		private long serverBytesSent = 0;
		// Packets is its own stored value, not a sum of the four packet counters. For example,
		// setting ClientPacketsSent to 10 and ServerPacketsSent to 5 leaves Packets at 0 until it
		// is assigned directly.
		private long packets = 0;

		// Browse_time and Duration are independent TimeSpan values that both start at zero.
		// Neither is computed from the other or from any byte or packet count.
		private TimeSpan browse_time = TimeSpan.Zero;
		// duration and userAgent are protected, so a subclass can write them directly without the
		// Duration and UserAgent setters. Since those setters only assign, both routes leave the
		// same value.
		protected TimeSpan duration = TimeSpan.Zero;
		protected String userAgent = "";

		private string https_inspection_action = "";

		// sig_id and log_id are numbers while logUId is text. Nothing converts between them, so
		// each must be filled from the log on its own.
		private long sig_id = 0;
		private long log_id = 0;
		private string app_desc = "";
		private string app_sig_id = "";
		private string logUId = "";


		// origin has the same Blank default as the source and destination addresses, so a record
		// with no device address still returns a non-null IPAddress.
		private IPAddress origin = IPHelper.Blank;
		private string version = "";
		private string originSICName = "";
		private int sequencenum = 0;
		private string flags = "";
		private string iFDir = "";
		// Rule and layer arrays each start with length one. Nothing here keeps them the same
		// length, or ensures that index i in one array refers to the same rule as index i in
		// another.
		private string[] ruleAction = new string[] { "" };
		private string[] parentRule = new string[] { "" };
		private string[] ruleUUId = new string[] { "" };
		private string[] matchID = new string[] { "" };
		private string[] layerName = new string[] { "" };
		private string[] layerUUId = new string[] { "" };
		private string hll_key = "";
		private string policy = "";
		private string policy_id_tag = "";
		private string[] app_id = new string[] { "" };
		private string[] app_properties = new string[] { "" };
		private string src_machine_name = "";
		private string dst_machine_name = "";
		private string dst_user_name = "";
		private string serviceID = "";
		private string dst_user_dn = "";


		// Field initializers run before the base constructor, so every default above is already in
		// place when the WebSchema constructor executes. The empty body adds nothing further.
		public CheckPointAppConURLFilterSyslogSchema()
			: base()
		{ }

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		// Like every property in this class, the getter and setter pass the field straight
		// through, with no trimming, case change or validation. The Normalised attribute is
		// metadata and does not alter what the setter stores.
		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("Action taken in enforcing the security policy.")]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[Normalised("Interface")]
		[DisplayName("Interface Name")]
		[ImageName("NetworkCard")]
		[Description("The name of the interface used.")]
		public string IFName
		{
			get { return this.iFName; }
			set { this.iFName = value; }
		}

		// SourceIP accepts any IPAddress, including null, which would replace the Blank default.
		// Readers that rely on a non-null value hold only while callers never assign null.
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP
		{
			get { return this.src; }
			set { this.src = value; }
		}

		[Basic]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("IP address of the connection destination.")]
		public IPAddress DestinationIP
		{
			get { return this.dst; }
			set { this.dst = value; }
		}

		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol used")]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		// ProtocolID and Protocol are separate stores. Assigning a number to ProtocolID leaves
		// Protocol as the string last set, "" on a fresh record.
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol used")]
		public int ProtocolID
		{
			get { return this.protocolID; }
			set { this.protocolID = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The HTTP access method.")]
		public string HttpMethod
		{
			get { return this.httpMethod; }
			set { this.httpMethod = value; }
		}

		// The getter returns the stored array itself, not a copy, so a caller that writes to an
		// element changes this record as well.
		[Basic]
		[Normalised]
		[DisplayName("Application Name")]
		[ImageName("Application")]
		public string[] Appi_name
		{
			get { return this.appi_name; }
			set { this.appi_name = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Application Category")]
		[ImageName("Category")]
		public string[] App_category
		{
			get { return this.app_category; }
			set { this.app_category = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Category")]
		[ImageName("Category")]
		public string[] Matched_category
		{
			get { return this.matched_category; }
			set { this.matched_category = value; }
		}

		// App_risk has no range check: any int, negative values included, is kept exactly as
		// given, and the default is 0.
		[Basic]
		[Normalised]
		[DisplayName("Application Risk")]
		[ImageName("IDP")]
		public int App_risk
		{
			get { return this.app_risk; }
			set { this.app_risk = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Rule Name")]
		[ImageName("Rule")]
		[Description("The name of the rule applied to the logged data")]
		public string[] RuleName
		{
			get { return this.ruleName; }
			set { this.ruleName = value; }
		}

		[Normalised]
		[Description("Name of the product")]
		[ImageName("Application")]
		public string Product
		{
			get { return this.product; }
			set { this.product = value; }
		}


		// Service defaults to 0, which cannot be told apart from a log that explicitly reported 0.
		[Basic]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message.")]
		public long Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		[Normalised]
		[Ignore]
		[DisplayName("Clients Operating System")]
		[ImageName("OS")]
		public string Os_name
		{
			get { return this.os_name; }
			set { this.os_name = value; }
		}

		[Ignore]
		[DisplayName("Distinguished Name")]
		[ImageName("Id")]
		[Description("The distinguished name used.")]
		public string DN
		{
			get { return this.dN; }
			set { this.dN = value; }
		}

		[Normalised]
		[ImageName("Direction")]
		[Description("The direction of the traffic.")]
		public string Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
		}

		[Normalised]
		[Ignore]
		public string Inzone
		{
			get { return this.inzone; }
			set { this.inzone = value; }
		}

		[Normalised]
		[Ignore]
		public string Outzone
		{
			get { return this.outzone; }
			set { this.outzone = value; }
		}

		// Browse_time and Duration are both marked Summable, but this class adds nothing up
		// itself: each holds only the single value assigned to it.
		[Ignore]
		[Summable]
		[DisplayName("Browsing Time")]
		public TimeSpan Browse_time
		{
			get { return this.browse_time; }
			set { this.browse_time = value; }
		}

		[Basic]
		[Summable]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		// UserAgent stores the header text as given. An empty string means either that no value
		// was set or that an empty one was assigned.
		[Basic]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The value of the User-Agent header in the request.")]
		public String UserAgent
		{
			get { return this.userAgent; }
			set { this.userAgent = value; }
		}

		[Summable]
		[DisplayName("Client Inbound Packets")]
		[Description("The total number of packets received by the client during the session.")]
		public long ClientPacketsReceived
		{
			get { return this.clientPacketsReceived; }
			set { this.clientPacketsReceived = value; }
		}

		[Summable]
		[DisplayName("Client Outbound Packets")]
		[Description("The total number of packets sent by the client during the session.")]
		public long ClientPacketsSent
		{
			get { return this.clientPacketsSent; }
			set { this.clientPacketsSent = value; }
		}

		[Summable]
		[Ignore]
		[DisplayName("Server Inbound Packets")]
		[Description("The total number of packets received by the server during the session.")]
		public long ServerPacketsReceived
		{
			get { return this.serverPacketsReceived; }
			set { this.serverPacketsReceived = value; }
		}

		[Summable]
		[Ignore]
		[DisplayName("Server Outbound Packets")]
		[Description("The total number of packets sent by the server during the session.")]
		public long ServerPacketsSent
		{
			get { return this.serverPacketsSent; }
			set { this.serverPacketsSent = value; }
		}

		// Byte counters carry ByteSize as metadata only. The stored value is a plain long count,
		// and nothing here scales or formats it.
		[Basic]
		[Summable]
		[ByteSize]
		[DisplayName("Client Inbound Bytes")]
		public long ClientBytesReceived
		{
			get { return this.clientBytesReceived; }
			set { this.clientBytesReceived = value; }
		}

		[Basic]
		[Summable]
		[ByteSize]
		[DisplayName("Client Outbound Bytes")]
		public long ClientBytesSent
		{
			get { return this.clientBytesSent; }
			set { this.clientBytesSent = value; }
		}

		[Basic]
		[Summable]
		[Ignore]
		[ByteSize]
		[DisplayName("Server Inbound Bytes")]
		public long ServerBytesReceived
		{
			get { return this.serverBytesReceived; }
			set { this.serverBytesReceived = value; }
		}

		[Basic]
		[Summable]
		[Ignore]
		[ByteSize]
		[DisplayName("Server Outbound Bytes")]
		public long ServerBytesSent
		{
			get { return this.serverBytesSent; }
			set { this.serverBytesSent = value; }
		}

		// Packets is kept apart from the per-direction counters, so a record may carry a Packets
		// value that differs from their sum.
		[Ignore]
		[Summable]
		[DisplayName("Packets")]
		[Description("A piece of a message transmitted over a packet-switching network.")]
		public long Packets
		{
			get { return this.packets; }
			set { this.packets = value; }
		}

		[Normalised]
		[Ignore]
		[ImageName("Action")]
		public string Https_inspection_action
		{
			get { return this.https_inspection_action; }
			set { this.https_inspection_action = value; }
		}

		[Normalised]
		[Ignore]
		[DisplayName("Application Description")]
		[ImageName("Application")]
		[Description("The description of the application used.")]
		public string App_desc
		{
			get { return this.app_desc; }
			set { this.app_desc = value; }
		}

		[Ignore]
		[DisplayName("Application Signature ID")]
		[ImageName("Id")]
		[Description("The Unique Signature Identifier associated with the application.")]
		public string App_sig_id
		{
			get { return this.app_sig_id; }
			set { this.app_sig_id = value; }
		}

		// Sig_id, Log_id and LogUId are three independent identifiers with different types.
		// Setting one never fills the others.
		[Ignore]
		[Message]
		[ImageName("Id")]
		[Description("The Sig ID associated with the hit data.")]
		public long Sig_id
		{
			get { return this.sig_id; }
			set { this.sig_id = value; }
		}


		[Message]
		[Ignore]
		[DisplayName("Log ID")]
		[ImageName("Id")]
		[Description("The unique identifier of the log")]
		public long Log_id
		{
			get { return this.log_id; }
			set { this.log_id = value; }
		}

		[Message]
		[ImageName("Id")]
		[Description("Log Unique Identifier")]
		public string LogUId
		{
			get { return this.logUId; }
			set { this.logUId = value; }
		}

		// Origin behaves like SourceIP: it starts as IPHelper.Blank and takes any assigned
		// IPAddress, null included, without checks.
		[DisplayName("Device")]
		[ImageName("Device")]
		[Description("IP address of the device that generated the log entry.")]
		public IPAddress Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		[Normalised]
		[Ignore]
		[ImageName("Version")]
		public string Version
		{
			get { return this.version; }
			set { this.version = value; }
		}

		[Normalised]
		[DisplayName("Device SIC Name")]
		[ImageName("Device")]
		[Description("The name of the device that generated the log entry.")]
		public string OriginSICName
		{
			get { return this.originSICName; }
			set { this.originSICName = value; }
		}

		// Sequencenum is an int with no check, so any value, including a negative one, is stored
		// unchanged.
		[Ignore]
		[Message]
		[ImageName("Version")]
		[Description("The sequence number associated with this hit")]
		public int Sequencenum
		{
			get { return this.sequencenum; }
			set { this.sequencenum = value; }
		}

		[Ignore]
		[ImageName("Flag")]
		public string Flags
		{
			get { return this.flags; }
			set { this.flags = value; }
		}

		[Normalised]
		[DisplayName("Interface Direction")]
		[ImageName("Direction")]
		[Description("The direction of the interface.")]
		public string IFDir
		{
			get { return this.iFDir; }
			set { this.iFDir = value; }
		}

		// RuleAction holds one string per rule. Its elements are not tied by index to RuleName or
		// ParentRule, so callers that pair them must handle unequal lengths themselves.
		[Basic]
		[Normalised]
		[DisplayName("Rule Action")]
		[ImageName("Rule")]
		[Description("Actions taken per rule ID applied to the connection.")]
		public string[] RuleAction
		{
			get { return this.ruleAction; }
			set { this.ruleAction = value; }
		}

		[Ignore]
		[Normalised]
		[DisplayName("Parent Rule ID")]
		[ImageName("Rule")]
		[Description("Parent rule IDs associated with the rules applied to the connection.")]
		public string[] ParentRule
		{
			get { return this.parentRule; }
			set { this.parentRule = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Rule U-UID")]
		[ImageName("Id")]
		[Description("Universally Unique Identifier of the rule.")]
		public string[] RuleUUId
		{
			get { return this.ruleUUId; }
			set { this.ruleUUId = value; }
		}

		[Ignore]
		[Normalised]
		[DisplayName("Match ID")]
		[ImageName("Id")]
		[Description("Match IDs associated with the connection.")]
		public string[] MatchID
		{
			get { return this.matchID; }
			set { this.matchID = value; }
		}

		// LayerName and LayerUUId are separate arrays, and nothing here keeps their lengths or
		// element order matched.
		[Basic]
		[Normalised]
		[DisplayName("Layer Name")]
		[ImageName("Application")]
		public string[] LayerName
		{
			get { return this.layerName; }
			set { this.layerName = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Layer U-UID")]
		[ImageName("Id")]
		[Description("Universally Unique Identifier of the layer.")]
		public string[] LayerUUId
		{
			get { return this.layerUUId; }
			set { this.layerUUId = value; }
		}

		[Ignore]
		[Normalised]
		[DisplayName("High Level Log key")]
		[ImageName("Key")]
		[Description("The High Level Log key used.")]
		public string Hll_key
		{
			get { return this.hll_key; }
			set { this.hll_key = value; }
		}

		[Normalised]
		[ImageName("Policy")]
		public string Policy
		{
			get { return this.policy; }
			set { this.policy = value; }
		}

		[Message]
		[Ignore]
		[ImageName("Policy")]
		public string Policy_id_tag
		{
			get { return this.policy_id_tag; }
			set { this.policy_id_tag = value; }
		}

		// App_id and App_properties start as one-element arrays of "". Like the other array
		// properties, they return and store references without copying.
		[Ignore]
		[DisplayName("Application ID")]
		[ImageName("Id")]
		[Description("The Unique Identifier associated with the application.")]
		public string[] App_id
		{
			get { return this.app_id; }
			set { this.app_id = value; }
		}

		[Ignore]
		[DisplayName("Application Properties")]
		[ImageName("Application")]
		[Description("The properties of the application used.")]
		public string[] App_properties
		{
			get { return this.app_properties; }
			set { this.app_properties = value; }
		}

		// Src_machine_name is one of the member names in the class's FallbackSummary list. Its
		// default "" means no machine name has been set.
		[Normalised]
		[DisplayName("Source Machine Name")]
		[ImageName("Computer")]
		[Description("The name of the source machine.")]
		public string Src_machine_name
		{
			get { return this.src_machine_name; }
			set { this.src_machine_name = value; }
		}

		[Normalised]
		[Ignore]
		[DisplayName("Destination Machine Name")]
		[ImageName("Computer")]
		[Description("The name of the destination machine.")]
		public string Dst_machine_name
		{
			get { return this.dst_machine_name; }
			set { this.dst_machine_name = value; }
		}


		[Normalised]
		[Ignore]
		[DisplayName("Destination User Name")]
		[ImageName("User")]
		[Description("The name of the destination user.")]
		public string Dst_user_name
		{
			get { return this.dst_user_name; }
			set { this.dst_user_name = value; }
		}

		[Normalised]
		[DisplayName("Service ID")]
		[ImageName("Id")]
		[Description("The unique identifer for the service.")]
		public string ServiceID
		{
			get { return this.serviceID; }
			set { this.serviceID = value; }
		}


		// Dst_user_dn and Dst_user_name are stored separately. Neither is derived from the other,
		// and both default to "".
		[Ignore]
		[DisplayName("Distination User Distinguished Name")]
		[ImageName("Id")]
		[Description("The distinguished name used by the destination user.")]
		public string Dst_user_dn
		{
			get { return this.dst_user_dn; }
			set { this.dst_user_dn = value; }
		}
	}
}
