using System;
using System.Data;
using System.Diagnostics;
using System.Net;
using System.IO;
using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Holds the schema for McAfee Web Gateway logs.
    /// </summary>
    [Serializable, DisplayName("McAfee Web Gateway"),
    SummaryOriginDomain("MediaType", "StatusCode", "Categories", "Referrer"),
    FallbackSummary("User", "Combination of User and Source IP",
        new string[]{"[User]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class McAfeeWebGatewaySchema : WebSchema
    {
        #region Private Vars.

        // WBI 3.2
        private long bytesToClient;
        private long bytesFromClient;
        private DateTime unixEpoch = DateTime.MinValue;
        private TimeSpan elapsedTime = TimeSpan.Zero;
        // SourceIP is also named as text, "[SourceIP.ToString]", in the class's FallbackSummary.
        // The compiler does not check that string, so a rename must update it too.
        private IPAddress sourceIP = SyviNia.Library.IPHelper.Blank;
        private string statusCode = "";
        private string method = "";
        private string nextProxyName = "";
        private string mediaType = "";
        private string[] categories = new string[]{""};
        private string reputationLevel = "";
        private string blockResult = "";

        // WBI 3.3
        protected string userAgent = "";
        // These four fields are protected, unlike the rest, so derived schemas can read and set
        // them without going through the properties.
        protected string virusName = "";
        protected string application = "";
        protected string policy = "";

        // WBI 4.2
        private IPAddress dstIP = IPAddress.None;
        // Starts and resets to WebAddress.None, whereas Site resets to WebAddress.Invalid, so the
        // two properties use different empty values.
        private WebAddress referrer = WebAddress.None;

        // WBI 4.3
        private string httpVersion = "";
        private string rule = "";
        private string blockReason = "";
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
		public McAfeeWebGatewaySchema() : base()
        {
            // Field initialisers run before this call, so wherever they differ Clear wins: a new
            // record has UnixEpoch at the Unix epoch, ElapsedTime at TimeSpan.MinValue and
            // SourceIP at IPAddress.None, not the initialiser values.
            Clear();
		}

        /// <summary>
        /// Cloning is not supported.
        /// </summary>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

        #region Clear Method
        /// <summary>
        /// Resets all variables to their initial values.
        /// </summary>
		internal void Clear()
		{
			// No DateTimeKind is given, so the value has DateTimeKind.Unspecified even though the
			// Unix epoch is defined in UTC.
			unixEpoch = new DateTime(1970,1,1,0,0,0);
			// Resets to TimeSpan.MinValue rather than TimeSpan.Zero, so a duration that was never
			// set differs from a zero one.
			elapsedTime = TimeSpan.MinValue;
			// User and Site come from WebSchema and are reset here along with this class's own
			// fields.
			User = "";
			sourceIP = IPAddress.None;
			statusCode = "";
			method = "";
			nextProxyName = "";
			mediaType = "";
			Site = WebAddress.Invalid;
			// One empty entry rather than an empty array, so Categories[0] exists after a reset.
			categories = new string[]{""};
			reputationLevel = "";
			blockResult = "";
			bytesFromClient = 0;
			bytesToClient = 0;
			userAgent = "";
			virusName = "";
			application = "";
			policy = "";
			dstIP = IPAddress.None;
			referrer = WebAddress.None;
			httpVersion = "";
			rule = "";
			blockReason = "";
		}
        #endregion

        #region Public Properties

		/// <summary>
        /// Gets or sets the Unix Time value of the log entry.
        /// </summary>
        [DisplayName("Unix Epoch"), ImageName("Date"),
        Description("Unix Timestamp:- Number of seconds elapsed since Jan 1 1970 (UTC)")]
		public DateTime UnixEpoch
		{
			get {return(unixEpoch);}
			set {unixEpoch = value;}
		}

        /// <summary>
        /// Gets or sets the Elapsed Time value of the log entry.
        /// </summary>
        [Summable, Basic, DisplayName("Duration"),
        Description("Time to process request")]
		public TimeSpan ElapsedTime
		{
			get {return(elapsedTime);}
			set {elapsedTime=value;}
		}

        /// <summary>
        /// Gets or sets the Source IP value of the log entry.
        /// </summary>
        [Basic, DisplayName("Source"), ImageName("Computer"),
        Description("Activity at this IP Address")]
		public IPAddress SourceIP
		{
			get {return(sourceIP);}
			set {sourceIP = value;}
		}

        /// <summary>
        /// Gets or sets the Status Code of the log entry.
        /// </summary>
        [Basic, Normalised, DisplayName("Status Code"), ImageName("StatusCode"),
        Description("Server response to client requests ")]
		public string StatusCode
		{
			get {return(statusCode);}
			set {statusCode = value;}
		}

        /// <summary>
        /// Gets or sets the Method of the log entry.
        /// </summary>
        [Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"),
        Description("Displays the HTTP method (GET, POST, etc.) of web site hit")]
		public string Method
		{
			get {return(method);}
			set {method = value;}
		}

        /// <summary>
        /// Gets or sets the nextProxyName of the log entry.
        /// </summary>
        [Normalised, DisplayName("Gateway"), ImageName("Computer"),
        Description("Name of the gateway used by McAfee Web Gateway")]
		public string NextProxyName
		{
			get {return(nextProxyName);}
			set {nextProxyName = value;}
		}

        /// <summary>
        /// Gets or sets the Media Type of the log entry.
        /// </summary>
        [Basic, Normalised, DisplayName("Media Type"), ImageName("File"),
        Description("The type of file the filename is.")]
		public string MediaType
		{
			get {return(mediaType);}
			set {mediaType = value;}
		}

        /// <summary>
        /// Gets or sets the Categories of the log entry.
        /// </summary>
        [Basic, Normalised, DisplayName("Categories"), ImageName("Category"),
        Description("Categories of URLs")]
		public string[] Categories
		{
			get {return(categories);}
			set {categories = value;}
		}

        // WBI 3.2 McAfee SmartFilter Info.

        /// <summary>
        /// Gets or sets the Reputation Level of the log entry.
        /// </summary>
        [Basic, Normalised, DisplayName("Reputation"), ImageName("Certificate"),
        Description("Reputation level of an object filtered by McAfee Web Gateway")]
		public string ReputationLevel
		{
			get {return(reputationLevel);}
			set {reputationLevel = value;}
		}

        /// <summary>
        /// Gets or sets the Block Result of the log entry.
        /// </summary>
        [Normalised, DisplayName("Block Result"), ImageName("Message"),
        Description("Code indicating why a page was blocked. Consult Web Gateway Reference Guide for code description. e.g '0' means Allowed ")]
		public string BlockResult
		{
			get {return(blockResult);}
			set {blockResult = value;}
		}

        [Normalised, DisplayName("User Agent"), ImageName("Agent"),
        Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get {return(userAgent);}
			set {userAgent = value;}
		}

		[Basic, Normalised, DisplayName("Virus Name"), ImageName("Infection"),
		Description("The name of the virus if one has been detected.")]
		public string VirusName
		{
			get {return(virusName);}
			set {virusName = value;}
		}

		[Normalised, ImageName("Application"),
		Description("The application used.")]
		public string Application
		{
			get {return(application);}
			set {application = value;}
		}

		// Named from the gateway's side: bytes the gateway sent to the client are shown as what
		// was received.
		[Summable, ByteSize, Basic, DisplayName("Bytes Received")]
		public long BytesToClient
		{
			get {return(bytesToClient);}
			set {bytesToClient = value;}
		}

		// The reverse of BytesToClient: bytes the client sent up are shown as "Bytes Sent".
		[Summable, ByteSize, Basic, DisplayName("Bytes Sent")]
		public long BytesFromClient
		{
			get {return(bytesFromClient);}
			set {bytesFromClient = value;}
		}

		[Normalised, ImageName("Policy"),
		Description("The policy that was matched.")]
		public string Policy
		{
			get {return(policy);}
			set {policy = value;}
		}

        /// <summary>
        /// Gets or sets the Destination IP value of the log entry.
        /// </summary>
        [Basic, DisplayName("Destination"), ImageName("Computer"),
        Description("Activity at this IP Address")]
		public IPAddress DstIP
		{
			get {return(dstIP);}
			set {dstIP = value;}
		}

        /// <summary>
        /// Gets or sets the Referrer of the log entry.
        /// </summary>
        [Basic, ImageName("Site"),
        Description("The site that the client reports having been referred from.")]
		public WebAddress Referrer
		{
			get {return(referrer);}
			set {referrer = value;}
		}

		[Normalised, DisplayName("HTTP Version"), ImageName("Version"),
		Description("The protocol version used.")]
		public string HttpVersion
		{
			get {return(httpVersion);}
			set {httpVersion = value;}
		}

		[Normalised, ImageName("Rule"),
		Description("The rule the traffic matches")]
		public string Rule
		{
			get {return(rule);}
			set {rule = value;}
		}

		[Normalised, DisplayName("Block Reason"), ImageName("Message"),
		Description("The reason for why this traffic was blocked.")]
		public string BlockReason
		{
			get {return(blockReason);}
			set {blockReason = value;}
		}
        #endregion
	}
}
