/*
 * Defines serializable record types for four mail-server log formats and one web-server access log
 * format. Each class exposes one log column per get/set property over a private field, and nearly
 * every field starts from a blank value such as an empty string, IPHelper.Blank, zero or
 * TimeSpan.Zero. Attributes on the classes and properties carry display names, icon names,
 * descriptions and flags such as Basic, Normalised, Summable, ByteSize, Message, Hidden and
 * MinLevel. Three classes clone the same way: they create a new instance, pass it to the
 * one-argument Clone overload, then copy their own fields. Their Count methods return fixed
 * literals.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SyviNia.Loader.Formats.Schemas
{
	//-------------------------------------------------------------------------------
	/// <summary>
	/// Log Format for Microsoft Exchange 2000 & 2003 Spam and Content Agent Events
	/// </summary>
	/// <web> http://support.microsoft.com/?kbid=820454 </web>
	//-------------------------------------------------------------------------------
	[Serializable]
    [Common.DisplayName("Microsoft Exchange 2000 & 2003")]
    [Common.FallbackSummary("User", "Combination of Sender and Source IP", new string[]{"[Sender]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class MSExchange2kSchema : EmailSchema, ICloneable
	{
		// Builds a copy in two steps. First it creates a fresh instance and passes it to the
		// one-argument Clone overload. Then it copies the 15 fields declared in this class, so any
		// field added here needs its own assignment line or the copy keeps that field's
		// initializer value.
		public override object Clone()
		{
			MSExchange2kSchema s	= new MSExchange2kSchema();
			// The one-argument overload gets the new object before the class's own fields are
			// assigned. The lines below cover only fields declared in this class.
			Clone(s);
			// IPAddress values are copied by reference, so the clone and the source share the same
			// ClientIP and ServerIP objects. Strings are immutable, and int, long and TimeSpan are
			// copied by value, so those fields are independent.
			s.clientIP				= clientIP;
			s.clientHost			= clientHost;
			s.partnerName			= partnerName;
			s.serverHost			= serverHost;
			s.serverIP				= serverIP;
			s.eventID				= eventID;
			s.msgID					= msgID;
			s.priority				= priority;
			s.rRStatus				= rRStatus;
			s.totalBytes			= totalBytes;
			s.noRecip				= noRecip;
			s.duration				= duration;
			s.encrypt				= encrypt;
			s.serVersion			= serVersion;
			s.linkMsgID				= linkMsgID;
			return s;
		}

		// Returns the literal 21. The number is not derived from the properties, so it does not
		// change when properties are added or removed.
		public int Count()
		{
			return 21;
		}

        // Starts as IPHelper.Blank rather than the reference-type default. The class-level
        // FallbackSummary names this property in the plain string "[ClientIP.ToString]" together
        // with "[Sender]", which is not declared here. Renaming either property does not update
        // those strings.
        [Common.Basic]
		[Common.DisplayName("Source")]
        [Common.ImageName("Computer")]
		[Common.Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress ClientIP
		{
			get { return clientIP; }
			set { this.clientIP = value; }
		}
		private IPAddress clientIP = SyviNia.Library.IPHelper.Blank;

        [Common.Basic]
        [Common.Normalised]
		[Common.DisplayName("Peer Host Name")]
        [Common.ImageName("Server")]
		[Common.Description("Host name of the sending client system.")]
		public string ClientHost
		{
			get { return clientHost; }
			set { this.clientHost = value; }
		}
		// Starts as an empty string, like ServerHost and SerVersion, so a new record reports ""
		// here until a value is set.
		private string clientHost				= "";

		[Common.Normalised]
		[Common.DisplayName("Partner Name")]
        [Common.ImageName("Application")]
		[Common.Description("Name of the messaging service associated with the event. In Exchange, the partner-name is the message transfer agent (MTA) or Information Store.")]
		public string PartnerName
		{
			get { return partnerName; }
			set { this.partnerName = value; }
		}
		// Has no initializer, so a new instance holds null here, unlike ClientHost and ServerHost
		// which start as "". Clone copies whatever is present, including null.
		private string partnerName;

		[Common.Normalised]
		[Common.DisplayName("Server Name")]
        [Common.ImageName("Server")]
		[Common.Description("Host name of server making the log entry.")]
		public string ServerHost
		{
			get { return serverHost; }
			set { this.serverHost = value; }
		}
		private string serverHost				= "";

		[Common.DisplayName("Server Address")]
        [Common.ImageName("Server")]
		[Common.Description("IP address of the server making the log entry.")]
		public IPAddress ServerIP
		{
			get { return serverIP; }
			set { this.serverIP = value; }
		}
		// Defaults to IPHelper.Blank, like ClientIP. Clone copies the reference, so a copy shares
		// this object with the original.
		private IPAddress serverIP				= SyviNia.Library.IPHelper.Blank;

		// Integer event code that starts at 0. A parsed value of 0 cannot be told apart from a
		// record where the event was never set.
		[Common.Basic]
		[Common.DisplayName("Event")]
        [Common.ImageName("Id")]
		[Common.Description("A number that represents the event type.")]
		public int EventID
		{
			get { return eventID; }
			set { this.eventID = value; }
		}
		private int eventID						= 0;

		[Common.DisplayName("Message ID")]
        [Common.ImageName("Id")]
		[Common.Description("The message ID.")]
		public string MsgID
		{
			get { return msgID; }
			set { this.msgID = value; }
		}
		// No initializer, so this is null on a new instance, while LinkMsgID starts as "".
		private string msgID;

        // The setter stores any int. The -1, 0 and 1 range in the description is not enforced
        // here, so a value such as 5 is kept as given.
        [Common.Basic]
        [Common.ImageName("Priority")]
		[Common.Description("Lists priorities as -1, 0, and 1, corresponding to low, normal, and high.")]
		public int Priority
		{
			get { return priority; }
			set { this.priority = value; }
		}
		private int priority					= 0;

		// Accepts any int without checking it. The 0 and 1 meanings apply only to what the source
		// log writes.
		[Common.DisplayName("Recipient Report Status")]
        [Common.ImageName("Success")]
		[Common.Description("The number of attempts required to deliver a report to the recipient, in which Delivered equals 0 and Not delivered equals 1. This field is repeated for each recipient.")]
		public int RRStatus
		{
			get { return rRStatus; }
			set { this.rRStatus = value; }
		}
		private int rRStatus					= 0;

		// A long, so very large message sizes fit. Summable and ByteSize flag this column as an
		// additive byte count, unlike EventID or Priority.
		[Common.DisplayName("Size")]
		[Common.ByteSize]
        [Common.Summable]
        [Common.Basic]
		[Common.Description("Message length in bytes.")]
		public long TotalBytes
		{
			get { return totalBytes; }
			set { this.totalBytes = value; }
		}
		private long totalBytes					= 0;

		[Common.DisplayName("Number of Recipients")]
        [Common.ImageName("Version")]
		[Common.Description("The number of recipients.")]
		public int NoRecip
		{
			get { return noRecip; }
			set { this.noRecip = value; }
		}
		private int noRecip						= 0;

        // Stored as a TimeSpan, so seconds read from a log must be converted before assignment.
        // For example, a raw value of 5 becomes TimeSpan.FromSeconds(5), which this property then
        // holds as five seconds.
        [Common.ImageName("Hour")]
		[Common.Description("Time in seconds it took to deliver the message.")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { this.duration = value; }
		}
		private TimeSpan duration				= TimeSpan.Zero;

		// Holds any int. The codes 0, 1 and 2 from the description are not checked by the setter.
		[Common.DisplayName("Encryption")]
        [Common.ImageName("Flag")]
		[Common.Description("The encryption type of the message body: identified as 0 if there is no encryption, 1 if the message is signed, and 2 if the message is encrypted. Encryption is tracked for each message, not for each recipient.")]
		public int Encrypt
		{
			get { return encrypt; }
			set { this.encrypt = value; }
		}
		private int encrypt						= 0;

		[Common.Normalised]
		[Common.DisplayName("Service Version")]
        [Common.ImageName("Version")]
		[Common.Description("Version of the service making the log entry.")]
		public string SerVersion
		{
			get { return serVersion; }
			set { this.serVersion = value; }
		}
		private string serVersion				= "";

		[Common.DisplayName("Linked Message ID")]
        [Common.ImageName("Id")]
		[Common.Description("If there is a message ID (MSGID) from another service, it is provided to link the message across services.")]
		public string LinkMsgID
		{
			get { return linkMsgID; }
			set { this.linkMsgID = value; }
		}
		// Empty by default, so a message with no link across services reports "" rather than null.
		private string linkMsgID				= "";
	}

    //-------------------------------------------------------------------------------
	/// <summary>
	/// Log Format for Microsoft Exchange 5.5 Message Tracking
	/// </summary>
	/// <web> http://support.microsoft.com/default.aspx?scid=kb;en-us;152377 </web>
	//-------------------------------------------------------------------------------
	[Serializable]
    [Common.DisplayName("Microsoft Exchange 5.5")]
    public class MSExchange55Schema : EmailSchema, ICloneable
	{
		/// <summary>
		/// Follows the same pattern as the class above: a fresh instance goes through the
		/// one-argument Clone overload, then the 11 fields declared here are copied. Every one of
		/// them is a string or value type, so the copy shares no mutable object with the source.
		/// The hidden Seconds and Cost fields are copied too.
		/// </summary>
		public override object Clone()
		{
			MSExchange55Schema s = new MSExchange55Schema();
			Clone(s);
			s.msgID							= msgID;
			s.eventID						= eventID;
			s.gatewayName					= gatewayName;
			s.partnerName					= partnerName;
			s.remoteID						= remoteID;
			s.priority						= priority;
			s.length						= length;
			s.seconds						= seconds;
			s.cost							= cost;
			s.noRecip						= noRecip;
			s.rRStatus						= rRStatus;
			return s;
		}

		/// <summary>
		/// Returns the literal 13, which is fixed rather than counted from the properties.
		/// </summary>
		public int Count()
		{
			return 13;
		}

		/// <summary>
		/// Resets a record to placeholder values. Text columns become "-", numbers mostly become 0,
		/// and NoRecip becomes 1 even though its field initializer is 0. Sender, Recipient, Subject
		/// and DateTime are not declared in this class. Seconds and Cost are not touched, so they
		/// keep their current values; on a fresh instance those are 0 and 1. A fresh instance and
		/// one passed through this method therefore differ: MsgID is "" on the first and "-" on the
		/// second.
		/// </summary>
		public void Defaults()
		{
			MsgID							= "-";
			EventID							= 0;
			DateTime						= DateTime.MinValue;
			GatewayName						= "-";
			PartnerName						= "-";
			RemoteID						= "-";
			Sender							= "-";
			Priority						= 0;
			Length							= 0;
			NoRecip							= 1;
			Recipient						= "-";
			// Assigns the field directly instead of the RRStatus property. The setter is a plain
			// assignment, so the effect is the same.
			rRStatus						= 0;
			Subject							= "-";
		}

		/// <summary>
		/// Starts as "" but is set to "-" by Defaults, so code reading this value should treat both
		/// as having no identifier.
		/// </summary>
		[Common.DisplayName("Message ID")]
        [Common.ImageName("Id")]
		[Common.Description("Message ID is a unique identifier assigned to the message by Microsoft Exchange Server. It stays with the message from its origination to delivery or transfer from the network. Messages from foreign systems include a message transfer system-ID (MTS-ID) that uniquely identifies the component that transported the message.")]
		public string MsgID
		{
			get { return msgID; }
			set { msgID = value; }
		}
		private string msgID			= "";

        [Common.Basic]
		[Common.DisplayName("Event")]
        [Common.ImageName("Id")]
		[Common.Description("Represents the event type.")]
		public int EventID
		{
			get { return eventID; }
			set { eventID = value; }
		}
		private int eventID				= 0;

		[Common.Normalised]
		[Common.DisplayName("Gateway Name")]
        [Common.ImageName("Server")]
		[Common.Description("Name of the gateway or connector that generated the event. If no gateway was involved, the field is blank.")]
		public string GatewayName
		{
			get { return gatewayName; }
			set { gatewayName = value; }
		}
		/// <summary>
		/// Empty by default, matching the description's blank case for events that involve no
		/// gateway. Defaults replaces it with "-".
		/// </summary>
		private string gatewayName		= "";

        [Common.Normalised]
		[Common.DisplayName("Partner Name")]
        [Common.ImageName("Server")]
		[Common.Description("Name of the messaging service associated with the event. In Microsoft Exchange Server, the partner is the MTA or the information store.")]
		public string PartnerName
		{
			get { return partnerName; }
			set { partnerName = value; }
		}
		private string partnerName		= "";

		[Common.DisplayName("Remote ID")]
        [Common.ImageName("Id")]
		[Common.Description("Message ID used by the gateway.")]
		public string RemoteID
		{
			get { return remoteID; }
			set { remoteID = value; }
		}
		private string remoteID			= "";

        /// <summary>
        /// Takes any int. The low, normal and high mapping to -1, 0 and 1 is not enforced.
        /// </summary>
        [Common.Basic]
		[Common.Description("Lists priorities as -1, 0, and 1, corresponding to low, normal, and high.")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}
		private int priority			= 0;
        
		/// <summary>
		/// Byte count as a long. Summable and ByteSize mark it for totalling, as with TotalBytes in
		/// the class above.
		/// </summary>
		[Common.ByteSize]
        [Common.Summable]
        [Common.Basic]
		[Common.Description("Message length in bytes.")]
		public long Length
		{
			get { return length; }
			set { length = value; }
		}
		private long length				= 0;

        /// <summary>
        /// Marked Hidden and given no display name or description. Its value still takes part in
        /// Clone, but Defaults leaves it as it is.
        /// </summary>
        [Common.Hidden]
		public long Seconds
		{
			get { return seconds; }
			set { seconds = value; }
		}
		private long seconds			= 0;

        /// <summary>
        /// The only numeric field here that starts at 1 instead of 0. Defaults does not reset it,
        /// so a reused record keeps whatever cost it last held.
        /// </summary>
        [Common.Hidden]
		public long Cost
		{
			get { return cost; }
			set { cost = value; }
		}
		private long cost				= 1;

		/// <summary>
		/// The field initializer is 0, but Defaults sets 1, so the starting count depends on
		/// whether Defaults was called.
		/// </summary>
		[Common.DisplayName("Number of Recipients")]
        [Common.Basic]
		public int NoRecip
		{
			get { return noRecip; }
			set { noRecip = value; }
		}
		private int noRecip				= 0;

		/// <summary>
		/// Plain int that starts at 0. A 0 from an unset record looks the same as a delivered
		/// report.
		/// </summary>
		[Common.DisplayName("Recipient Report Status")]
		[Common.Description("A number representing the result of an attempt to deliver a report to the recipient. Delivered = 0 Not delivered = 1 This is used only for reports. On other events, it is blank.")]
		public int RRStatus
		{
			get { return rRStatus; }
			set { rRStatus = value; }
		}
		private int rRStatus			= 0;
	}

    //-------------------------------------------------------------------------------
	/// <summary>
	/// Log Format for Microsoft Exchange 2007 & 2010 SMTP
	/// </summary>
	/// <web> http://technet.microsoft.com/en-us/library/bb124375.aspx?pf=true </web>
	//-------------------------------------------------------------------------------
	[Serializable]
    [Common.DisplayName("Microsoft Exchange 2007 & 2010")]
    [Common.FallbackSummary("User", "Combination of Sender and Client IP", new string[]{"[Sender]", "[ClientIP.ToString]"}, typeof(string), "User")]
    public class MSExchange2007Schema : EmailSchema
    {
        // Every field in this class starts from a blank value: IPHelper.Blank for addresses, ""
        // for text, 0 for numbers. The class-level FallbackSummary refers to this property and
        // Sender through the literal strings "[ClientIP.ToString]" and "[Sender]".
        [Common.Basic]
        [Common.DisplayName("Client IP")]
        [Common.ImageName("Computer")]
        public IPAddress ClientIP
        {
            get { return clientIP; }
            set { this.clientIP = value; }
        }
        private IPAddress clientIP = SyviNia.Library.IPHelper.Blank;

        [Common.Normalised]
        [Common.DisplayName("Client Host Name")]
        [Common.ImageName("Computer")]
        public string ClientHostName
        {
            get { return clientHostName; }
            set { this.clientHostName = value; }
        }
        private string clientHostName = "";

        [Common.DisplayName("Server IP")]
        [Common.ImageName("Server")]
        public IPAddress ServerIP
        {
            get { return serverIP; }
            set { this.serverIP = value; }
        }
        private IPAddress serverIP = SyviNia.Library.IPHelper.Blank;

        [Common.Normalised]
        [Common.DisplayName("Server Host Name")]
        [Common.ImageName("Server")]
        public string ServerHostName
        {
            get { return serverHostName; }
            set { this.serverHostName = value; }
        }
        private string serverHostName = "";

        [Common.Message]
        [Common.Normalised]
        [Common.DisplayName("Source Context")]
        public string SourceContext
        {
            get { return sourceContext; }
            set { this.sourceContext = value; }
        }
        private string sourceContext = "";

        [Common.Normalised]
        [Common.DisplayName("Connector ID")]
        [Common.ImageName("Id")]
        public string ConnectorID
        {
            get { return connectorID; }
            set { this.connectorID = value; }
        }
        private string connectorID = "";

        [Common.Normalised]
        [Common.DisplayName("Source")]
        [Common.ImageName("Computer")]
        public string Source
        {
            get { return source; }
            set { this.source = value; }
        }
        private string source = "";

        // A string here, while the two classes above store the event as an int. Comparing events
        // across these formats needs a conversion on one side.
        [Common.Normalised]
        [Common.DisplayName("Event ID")]
        [Common.ImageName("Id")]
        public string EventID
        {
            get { return eventID; }
            set { this.eventID = value; }
        }
        private string eventID = "";

        // Integer identifier that starts at 0. It is flagged Message, like MessageID and
        // Reference.
        [Common.Message]
        [Common.DisplayName("Internal Message ID")]
        [Common.ImageName("Id")]
        public int InternalMessageID
        {
            get { return internalMessageID; }
            set { this.internalMessageID = value; }
        }
        private int internalMessageID = 0;

        [Common.Message]
        [Common.DisplayName("Message ID")]
        [Common.ImageName("Id")]
        public string MessageID
        {
            get { return messageID; }
            set { this.messageID = value; }
        }
        private string messageID = "";

        [Common.Message]
        [Common.DisplayName("Recipient Status")]
        [Common.ImageName("Success")]
        public string RecipientStatus
        {
            get { return recipientStatus; }
            set { this.recipientStatus = value; }
        }
        private string recipientStatus = "";

        // Stored as an int that starts at 0, so a record with no parsed status reports 0.
        [Common.Basic]
        [Common.DisplayName("Status Code")]
        [Common.ImageName("StatusCode")]
        public int StatusCode
        {
            get { return statusCode; }
            set { this.statusCode = value; }
        }
        private int statusCode = 0;

        // A long byte count flagged Summable and ByteSize, so totals over many records are not
        // limited to the int range.
        [Common.ByteSize]
        [Common.Summable]
        [Common.DisplayName("Size")]
        public long Size
        {
            get { return size; }
            set { this.size = value; }
        }
        private long size = 0;

        [Common.DisplayName("Recipient Count")]
        [Common.ImageName("Version")]
        public int RecipientCount
        {
            get { return recipientCount; }
            set { this.recipientCount = value; }
        }
        private int recipientCount = 0;

        [Common.DisplayName("Related Recipient Address")]
        [Common.ImageName("Mail")]
        public string RelatedRecipientAddress
        {
            get { return relatedRecipientAddress; }
            set { this.relatedRecipientAddress = value; }
        }
        private string relatedRecipientAddress = "";

        [Common.Message]
        [Common.DisplayName("Reference")]
        public string Reference
        {
            get { return reference; }
            set { this.reference = value; }
        }
        private string reference = "";

        [Common.DisplayName("Return Path")]
        [Common.ImageName("Folder")]
        public string ReturnPath
        {
            get { return returnPath; }
            set { this.returnPath = value; }
        }
        private string returnPath = "";

        [Common.Message]
        [Common.DisplayName("Message Info")]
        [Common.ImageName("Message")]
        public string MessageInfo
        {
            get { return messageInfo; }
            set { this.messageInfo = value; }
        }
        private string messageInfo = "";

        [Common.Normalised]
        [Common.DisplayName("Directionality")]
        [Common.ImageName("Direction")]
        public string Directionality
        {
            get { return directionality; }
            set { this.directionality = value; }
        }
        private string directionality = "";

        [Common.Normalised]
        [Common.DisplayName("Tenant ID")]
        [Common.ImageName("Id")]
        public string TenantID
        {
            get { return tenantID; }
            set { this.tenantID = value; }
        }
        private string tenantID = "";

        // Starts as IPHelper.Blank, like the other three address fields in this class. A record
        // whose log line lacks the original address keeps that value.
        [Common.DisplayName("Original Client IP Address")]
        [Common.ImageName("Computer")]
        public IPAddress OriginalClientIP
        {
            get { return originalClientIP; }
            set { this.originalClientIP = value; }
        }
        private IPAddress originalClientIP = SyviNia.Library.IPHelper.Blank;

        [Common.DisplayName("Original Server IP Address")]
        [Common.ImageName("Server")]
        public IPAddress OriginalServerIP
        {
            get { return originalServerIP; }
            set { this.originalServerIP = value; }
        }
        private IPAddress originalServerIP = SyviNia.Library.IPHelper.Blank;

        [Common.Message]
        [Common.DisplayName("Custom Data")]
        [Common.ImageName("Message")]
        public string CustomData
        {
            get { return customData; }
            set { this.customData = value; }
        }
        private string customData = "";
    }

    //-------------------------------------------------------------------------------
	/// <summary>
	/// Log Format for Microsoft FPE 2010 SMTP Agent Log
	/// </summary>
	/// <web> http://technet.microsoft.com/en-us/library/ff460198.aspx </web>
	//-------------------------------------------------------------------------------
	[Serializable]
    [Common.DisplayName("Microsoft Forefront Protection for Exchange 2010")]
    [Common.FallbackSummary("User", "Combination of Sender and Source IP", new string[]{"[Sender]", "[LocalEndpoint.Address.ToString]"}, typeof(string), "User")]
	public class MicrosoftForefrontProtectionExchange2010Schema : EmailSchema
	{
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Common.Message]
		[Common.DisplayName("Session ID")]
        [Common.ImageName("Id")]
		[Common.Description("Unique SMTP session identifier. This identifier is represented as a 16-digit hexadecimal number.")]
		public string SessionId
		{
			get { return sessionId; }
			set { this.sessionId = value; }
		}
		private string sessionId = "";

        // Each instance builds its own IPEndPoint from IPHelper.Blank and port 0. IPEndPoint's
        // constructor rejects a null address, so creating this object depends on IPHelper.Blank
        // not being null. The class-level FallbackSummary reaches into this property through
        // "[LocalEndpoint.Address.ToString]", so the endpoint's Address, not the port, feeds that
        // summary.
        [Common.Basic]
        [Common.DisplayName("Source")]
        [Common.ImageName("Computer")]
		[Common.Description("Local IP address and port number that accepted the message. SMTP sessions typically use port 25.")]
		public IPEndPoint LocalEndpoint
		{ 
			get { return localEndpoint; }
			set { this.localEndpoint = value; }
		}
		private IPEndPoint localEndpoint = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);

		// Also starts at IPHelper.Blank with port 0. A port of 0 therefore marks an endpoint that
		// was never parsed.
		[Common.DisplayName("Remote Endpoint")]
        [Common.ImageName("Server")]
		[Common.Description("IP address and port number of the previous SMTP server that connected to this server to deliver the message.")]
		public IPEndPoint RemoteEndpoint
		{ 
			get { return remoteEndpoint; }
			set { this.remoteEndpoint = value; }
		}
		private IPEndPoint remoteEndpoint = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);

		// Holds only an address, with no port, unlike the two endpoint properties above. It starts
		// at IPHelper.Blank.
		[Common.DisplayName("Remote SMTP Server IP")]
        [Common.ImageName("Server")]
		[Common.Description("IP address of the remote SMTP server that first connected to the Exchange organization to deliver the message.")]
		public IPAddress EnteredOrgFromIP
		{
			get { return enteredOrgFromIP; }
			set { this.enteredOrgFromIP = value; }
		}
		private IPAddress enteredOrgFromIP = SyviNia.Library.IPHelper.Blank;

		[Common.Message]
		[Common.DisplayName("Message ID")]
        [Common.ImageName("Id")]
		[Common.Description("Value of the MessageID header field.")]
		public string MessageId
		{
			get { return messageId; }
			set { this.messageId = value; }
		}
		private string messageId = "";

		// The default is a one-element array holding "", not an empty array, so code looping over
		// it sees one empty address on a fresh record. The setter stores the caller's array
		// reference without copying, so later changes to that array show through this property.
		[Common.Normalised("Email")]
		[Common.DisplayName("P2 From Addresses")]
        [Common.ImageName("Mail")]
		[Common.Description("Sender e-mail address specified in the From header field or in the Sender header field in the message header.")]
		public string[] P2FromAddresses
		{
			get { return p2FromAddresses; }
			set { this.p2FromAddresses = value; }
		}
		private string[] p2FromAddresses = new string[]{""};

		// Agent, Event and Action are free text flagged Normalised. Each starts as "" and is
		// stored exactly as assigned.
		[Common.Normalised]
        [Common.DisplayName("Agent")]
        [Common.ImageName("Agent")]
		[Common.Description("Name of the agent that took the action.")]
		public string Agent
		{
			get { return agent; }
			set { this.agent = value; }
		}
		private string agent = "";

		// The property is named Event, but its backing field is eventType.
		[Common.Normalised]
        [Common.DisplayName("Event")]
        [Common.ImageName("Event")]
		[Common.Description("SMTP event where the action was taken by the agent.")]
		public string Event
		{
			get { return eventType; }
			set { this.eventType = value; }
		}
		private string eventType = "";

		[Common.Normalised]
        [Common.DisplayName("Action")]
        [Common.ImageName("Action")]
		[Common.Description("Action performed on the message by the agent.")]
		public string Action
		{
			get { return action; }
			set { this.action = value; }
		}
		private string action = "";

		// Stored as raw text. The enhanced status code is not parsed out, so comparing codes means
		// parsing this string.
		[Common.Message]
		[Common.DisplayName("SMTP Response")]
        [Common.ImageName("Operation")]
		[Common.Description("Enhanced SMTP response as defined in RFC 2034.")]
		public string SmtpResponse
		{
			get { return smtpResponse; }
			set { this.smtpResponse = value; }
		}
		private string smtpResponse = "";

        // Carries MinLevel(1), as ReasonData does; the other properties in this class have no such
        // attribute.
        [Common.MinLevel(1)]
		[Common.DisplayName("Reason")]
        [Common.ImageName("Message")]
		[Common.Description("Reason for the action supplied by the agent.")]
		public string Reason
		{
			get { return reason; }
			set { this.reason = value; }
		}
		private string reason = "";

        [Common.MinLevel(1)]
		[Common.DisplayName("Reason Data")]
        [Common.ImageName("Message")]
		[Common.Description("Descriptive details for the action supplied by the agent.")]
		public string ReasonData
		{
			get { return reasonData; }
			set { this.reasonData = value; }
		}
		private string reasonData = "";

		// Free text flagged Message and starting as "". It is kept exactly as assigned.
		[Common.Message]
		[Common.DisplayName("Diagnostics")]
        [Common.ImageName("Device")]
		[Common.Description("Diagnostic information")]
		public string Diagnostics
		{
			get { return diagnostics; }
			set { this.diagnostics = value; }
		}
		private string diagnostics = "";
	}

    //-------------------------------------------------------------------------------
	/// <summary>
	/// Log Format for Microsoft IIS Native
	/// </summary>
	/// <web> http://www.microsoft.com/resources/documentation/iis/6/all/proddocs/en-us/w3c_extend_fields.mspx </web>
	//-------------------------------------------------------------------------------
	[Serializable]
    [Common.DisplayName("MS IIS Native")]
    [Common.FallbackSummary("User", "Combination of User and Source IP", new string[]{"[User]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class MSIISNativeSchema : WebSchema, ICloneable
	{
		// Same cloning pattern as the mail classes: a new instance goes through the one-argument
		// Clone overload, then 11 own fields are copied. ClientIP and ServerIP are copied by
		// reference, so both records share those IPAddress objects.
		public override object Clone()
		{
			MSIISNativeSchema s	= new MSIISNativeSchema();
			Clone(s);
			s.clientIP			= clientIP;
			s.service			= service;
			s.machine			= machine;
			s.serverIP			= serverIP;
			s.processTime		= processTime;
			s.bytesReceived		= bytesReceived;
			s.bytesSent			= bytesSent;
			s.statusCode		= statusCode;
			s.win32Status		= win32Status;
			s.httpMethod		= httpMethod;
			s.parameters		= parameters;
			return s;
		}

		// Returns the literal 14, fixed and independent of the declared properties.
		public int Count()
		{
			return 14;
		}

		// Flagged both Basic and Normalised. The class-level FallbackSummary combines "[User]",
		// which is not declared here, with "[ClientIP.ToString]", so this property's text form
		// feeds that summary.
		[Common.Basic]
        [Common.Normalised]
		[Common.DisplayName("Source")]
        [Common.ImageName("Computer")]
		[Common.Description("The IP address of the client that accessed your server.")]
		public IPAddress ClientIP
		{ 
			get { return clientIP; }
			set { this.clientIP = value; }
		}
		private IPAddress clientIP = SyviNia.Library.IPHelper.Blank;

		// Service and Machine start as "" and hold whatever text the log supplies, with no checks.
		[Common.Normalised]
        [Common.ImageName("Application")]
		[Common.Description("The Internet service and instance number that was accessed by a client.")]
		public string Service
		{ 
			get { return service; }
			set { this.service = value; }
		}
		private string service = "";

		[Common.Normalised]
        [Common.ImageName("Computer")]
		[Common.Description("The name of the computer that generated the log entry.")]
		public string Machine
		{ 
			get { return machine; }
			set { this.machine = value; }
		}
		private string machine = "";

		[Common.DisplayName("Server")]
        [Common.ImageName("Server")]
		[Common.Description("The IP address of the server on which the log entry was generated.")]
		public IPAddress ServerIP
		{ 
			get { return serverIP; }
			set { this.serverIP = value; }
		}
		private IPAddress serverIP = SyviNia.Library.IPHelper.Blank;

		// Held as a TimeSpan, so the millisecond count from the log must be converted first. For
		// example, 250 becomes TimeSpan.FromMilliseconds(250), which this property holds as a
		// quarter of a second.
		[Common.DisplayName("Processing Time")]
        [Common.ImageName("Hour")]
		[Common.Description("The length of time that the action took, in milliseconds.")]
		public TimeSpan ProcessTime
		{ 
			get { return processTime; }
			set { this.processTime = value; }
		}
		private TimeSpan processTime = TimeSpan.Zero;

        // BytesSent and BytesReceived are both long and flagged Summable and ByteSize, so
        // per-direction totals can be added across records.
        [Common.Summable]
		[Common.ByteSize]
        [Common.Basic]
		[Common.DisplayName("Bytes Sent")]
		[Common.Description("The number of bytes that the server sent.")]
		public long BytesSent
		{ 
			get { return bytesSent; }
			set { this.bytesSent = value; }
		}
		private long bytesSent = 0;

		[Common.Summable]
		[Common.ByteSize]
        [Common.Basic]
		[Common.DisplayName("Bytes Received")]
		[Common.Description("The number of bytes that the server received.")]
		public long BytesReceived
		{ 
			get { return bytesReceived; }
			set { this.bytesReceived = value; }
		}
		private long bytesReceived = 0;

        // The HTTP status is stored as an int starting at 0. A record with no parsed status
        // therefore shows 0, which is not a real HTTP code.
        [Common.Basic]
		[Common.DisplayName("Status Code")]
        [Common.ImageName("StatusCode")]
		[Common.Description("The HTTP status code.")]
		public int StatusCode
		{ 
			get { return statusCode; }
			set { this.statusCode = value; }
		}
		private int statusCode = 0;

		// Stored as a long, unlike the int StatusCode, which gives room for large operating-system
		// status values.
		[Common.Basic]
		[Common.DisplayName("Windows Status")]
        [Common.ImageName("Flag")]
		[Common.Description("The Windows status code.")]
		public long Win32Status
		{ 
			get { return win32Status; }
			set { this.win32Status = value; }
		}
		private long win32Status = 0;

		[Common.Basic]
        [Common.Normalised]
		[Common.DisplayName("HTTP Method")]
        [Common.ImageName("HTTPMethod")]
		[Common.Description("The action the client was trying to perform (for example, a GET method).")]
		public string HttpMethod
		{ 
			get { return httpMethod; }
			set { this.httpMethod = value; }
		}
		private string httpMethod = "";

		// Unlike the other strings in this class, this starts as "-" rather than "". A record
		// whose parameters were never set reports "-", and Clone copies that placeholder too.
		[Common.Normalised("Parameters")]
		[Common.Description("The filters that have been used.")]
		public string Parameters
		{
			get { return parameters; }
			set { this.parameters = value; }
		}
		private string parameters = "-";
	}
}
