/*
 * Declares two log-entry schemas: a firewall schema built on NetworkSchema and a web filter schema
 * built on WebSchema. Each adds plain field-backed properties to the fields its base already
 * holds. The attributes on each property carry the display, normalisation and summing metadata.
 * The accessors do no conversion or checking, so any assigned value, null included, is stored as
 * given. The class-level FallbackSummary paths name properties by dotted path: the firewall one
 * reaches the inherited SourceIPPort endpoint, and the web filter one reaches its own SourceIP.
 */
using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
#pragma warning disable 1591

	/// <summary>
	/// This schema details the history entries as provided by the 
	/// BarracudaNGFirewall firewall.
	/// </summary>
	[Serializable]
	[DisplayName("Barracuda NG Firewall")]
    [FallbackSummary("User", "Combination of User and Source IP",
         new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class BarracudaNGFirewallSchema : NetworkSchema
	{
		// Every field starts at a neutral value (zero, String.Empty, IPHelper.Blank or
		// TimeSpan.Zero), so a column that is never assigned keeps that starting value rather than
		// null.
		private long count = 0;
		private long bytesReceived = 0;
		private long bytesSent = 0;
		private long packetsReceived = 0;
		private long packetsSent = 0;
		private string messageType = String.Empty;
		private string device = String.Empty;
		private string action = String.Empty;
		private string contentType = String.Empty;
		private string service = String.Empty;
		private string sourceInterface = String.Empty;
		private string sourceMac = String.Empty;
        private string dstService = String.Empty;
        private string dstInterface = String.Empty;
		private string rule = String.Empty;
		private string info = String.Empty;
		private IPAddress sourceNatAddress = IPHelper.Blank;
		private IPAddress dstNatAddress = IPHelper.Blank;
        // Unlike its neighbours, this field is protected, so a derived schema can assign it
        // directly without going through the Duration setter.
        protected TimeSpan duration = TimeSpan.Zero;
		private string user = String.Empty;
		private string protocol = String.Empty;
		private string application = String.Empty;
        // Starts as WebAddress.Invalid, whereas WebSchema.Site starts as WebAddress.None. This
        // class derives from NetworkSchema, so this Site is its own property and not the one on
        // WebSchema.
        private WebAddress site = WebAddress.Invalid;
		private string urlCategory = String.Empty;
		#region Properties

		[Basic]
		[NormalisedAttribute]
		[DisplayName("Message Type")]
		[ImageName("Event")]
		[Description("The type of the data set")]
		public string MessageType
		{
			get { return this.messageType; }
			set { this.messageType = value; }
		}

		[Basic]
		[NormalisedAttribute]
		[ImageName("Device")]
		[Description("The logging device")]
		public string Device
		{
			get { return this.device; }
			set { this.device = value; }
		}

		[Basic]
		[NormalisedAttribute]
		[ImageName("Action")]
		[Description("The action performed by the logging device")]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[Normalised]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("Content type information")]
		public string ContentType
		{
			get { return this.contentType; }
			set { this.contentType = value; }
		}

		[Normalised]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		// SourceInterface and DstInterface both pass "Interface" to Normalised, unlike every other
		// normalised string here, so keep the two matched when changing either.
		[Normalised("Interface")]
		[DisplayName("Source Interface")]
		[ImageName("NetworkCard")]
		[Description("The source interface used.")]
		public string SourceInterface
		{
			get { return this.sourceInterface; }
			set { this.sourceInterface = value; }
		}

		[Normalised]
		[DisplayName("Source MAC Address")]
		[ImageName("NetworkCard")]
		[Description("The source Network interface that was used for communications on the network")]
		public string SourceMAC
		{
			get { return this.sourceMac; }
			set { this.sourceMac = value; }
		}

        // Carries only Normalised and DisplayName, with no ImageName or Description, unlike the
        // other string properties in this class.
        [Normalised]
        [DisplayName("Destination Service")]
        public string DstService
        {
            get { return this.dstService; }
            set { this.dstService = value; }
        }

        [Normalised("Interface")]
        [DisplayName("Destination Interface")]
        [ImageName("NetworkCard")]
        [Description("The destination interface used.")]
        public string DstInterface
        {
            get { return this.dstInterface; }
            set { this.dstInterface = value; }
        }

		[Basic]
		[Normalised]
		[ImageName("Rule")]
		[Description("The name of the rule that was matched.")]
		public string Rule
		{
			get { return this.rule; }
			set { this.rule = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Information")]
		[ImageName("Message")]
		[Description("Explains the activity or event that was recorded.")]
		public string Info
		{
			get { return this.info; }
			set { this.info = value; }
		}

		// Both NAT addresses are IPAddress values and, unlike the string columns, are not marked
		// Normalised.
		[Basic]
		[DisplayName("Source NAT Address")]
		[ImageName("Computer")]
		[Description("Public IP address used as a source IP.")]
		public IPAddress SourceNatAddress
		{
			get { return this.sourceNatAddress; }
			set { this.sourceNatAddress = value; }
		}

		[Basic]
		[DisplayName("Destination NAT Address")]
		[ImageName("Computer")]
		[Description("Public IP address used as a destination IP.")]
		public IPAddress DstNatAddress
		{
			get { return this.dstNatAddress; }
			set { this.dstNatAddress = value; }
		}	
		
		// Summable but not tagged ByteSize, so durations are added up alongside the byte counters
		// without being grouped with them.
		[Basic]
		[Summable]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		// Count has neither Basic nor Summable, so it is not handled like the byte and packet
		// counters even though it is also a long.
		[ImageName("Version")]
		public long Count
		{
			get { return this.count; }
			set { this.count = value; }
		}

		// The byte counters are tagged ByteSize and Summable, while the packet counters further
		// down are Summable only and not Basic. Both pairs sit beside the inherited
		// NetworkSchema.Size, which is a separate value and is not derived from them.
		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Bytes Received")]
		[Description("The total number of bytes received.")]
		public long BytesReceived
		{
			get { return this.bytesReceived; }
			set { this.bytesReceived = value; }
		}

		[Basic]
		[ByteSize]
		[Summable]
		[DisplayName("Bytes Sent")]
		[Description("The total number of bytes sent.")]
		public long BytesSent
		{
			get { return this.bytesSent; }
			set { this.bytesSent = value; }
		}

		[Summable]
		[DisplayName("Packets Received")]
		[Description("The total number of packets received during the session.")]
		public long PacketsReceived
		{
			get { return this.packetsReceived; }
			set { this.packetsReceived = value; }
		}

		[Summable]
		[DisplayName("Packets Sent")]
		[Description("The total number of packets sent during the session.")]
		public long PacketsSent
		{
			get { return this.packetsSent; }
			set { this.packetsSent = value; }
		}

		// NetworkSchema does not derive from UserSchema, so this schema declares its own User with
		// the same attributes as UserSchema.User. The class-level FallbackSummary reads it as
		// [User].
		[Basic]
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("The username as recorded in the log file")]
		public string User 
		{
			get { return this.user; }
			set { this.user = value; }
		}

		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol service used by the device that generated the hit")]
		public string Protocol 
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[Basic]
		[Normalised]
		[ImageName("Application")]
		[Description("The application used")]
		public string Application 
		{
			get { return this.application; }
			set { this.application = value; }
		}

		[Basic]
		[ImageName("Site")]
        public WebAddress Site 
		{
			get { return this.site; }
			set { this.site = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("URL Category")]
		[ImageName("Category")]
		[Description("URL Category that matched the content in this transaction")]
		public string URLCategory
		{
			get { return this.urlCategory; }
			set { this.urlCategory = value; }
		}

		#endregion

		#region Constructors

		// There is nothing to set up here, because every field is filled by its initializer.
		// CopyTo is not overridden, so the inherited NetworkSchema.CopyTo moves only DateTime,
		// TimeOffset, both endpoints and Size; none of the fields declared in this class are
		// copied.
		public BarracudaNGFirewallSchema()
		{
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}

	/// <summary>
	/// This schema details the history entries as provided by the 
	/// Barracuda Web Filter in W3C/Squid format.
	/// </summary>
	[Serializable]
	[DisplayName("Barracuda Web Filter W3C/Squid")]
    [FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class BarracudaW3CWebFilterSchema : WebSchema, ICloneable
	{		
		// sourceIP is declared here because neither WebSchema nor UserSchema holds an IP address.
		// The class-level FallbackSummary reads it as [SourceIP.ToString], paired with the
		// inherited User.
		private int statusCode = 0;
		private IPAddress sourceIP = IPHelper.Blank;
		private string httpMethod = String.Empty;
		private string httpVersion = String.Empty;
		private string cacheStatus = String.Empty;
		#region Properties

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP 
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The method used by the client.")]
		public string HttpMethod 
		{
			get { return this.httpMethod; }
			set { this.httpMethod = value; }
		}

		[Normalised]
		[DisplayName("HTTP Version")]
		[ImageName("Version")]
		[Description("The version of HTTP used in the connection.")]
		public string HttpVersion
		{
			get { return this.httpVersion; }
			set { this.httpVersion = value; }
		}

		// A plain int with no Normalised attribute, unlike the method, version and cache-status
		// strings. It stays 0 until a value is assigned.
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int StatusCode 
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		[Normalised]
		[DisplayName("Cache Status")]
		[ImageName("Cached")]
		[Description("Indicates the status of the cached data.")]
		public string CacheStatus
		{
			get { return this.cacheStatus; }
			set { this.cacheStatus = value; }
		}
		#endregion

		#region Constructors

		// As with the firewall schema, all state comes from the field initializers and the base
		// constructors. CopyTo is inherited unchanged from BaseSchema, so it copies only DateTime
		// and TimeOffset and leaves the web, user and fields declared here behind.
		public BarracudaW3CWebFilterSchema()
		{
		}

	#endregion

		#region ICloneable Members

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}

#pragma warning restore 1591
}
