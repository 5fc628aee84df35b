/*
 * Defines the record shape for ISA Proxy 2000 web proxy log entries on top of WebSchema, as
 * private fields behind plain get/set properties that store values unchanged. Class-level
 * attributes connect the fields: SummaryOriginDomain names ObjectMime, ResultCode and
 * ReferringServer, and FallbackSummary describes a "User" summary built from the bracketed paths
 * "[User]" and then "[SourceIP.ToString]". Because of that, renaming SourceIP or the other named
 * properties means updating those attribute strings too. Property attributes give labels, icons
 * and descriptions and flag fields as Basic, Normalised, Summable, ByteSize or Ignore. All string
 * fields start empty except objectSource.
 */
using System;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema for Web Proxy logs.
	/// </summary>
	[Serializable()]
	[SyviNia.Common.DisplayName("ISA Proxy 2000")]
	[SyviNia.Common.SummaryOriginDomain("ObjectMime", "ResultCode", "ReferringServer")]
	[SyviNia.Common.FallbackSummary("User", "Username (if available) or source IP", new string[] {"[User]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class MSIsaProxy2000Schema : WebSchema
	{
		// Starts as IPHelper.Blank rather than null, so the "[SourceIP.ToString]" fallback in the
		// class attribute has an object to call on even before a value is assigned.
		private IPAddress			sourceIP = IPHelper.Blank;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("Source")]
		[SyviNia.Common.Description("This is the IP address of the client (remote host) which made the request to the server and the port used.")]
		public IPAddress SourceIP
		{
			get {return this.sourceIP;}
			set {this.sourceIP = value;}
		}

		// Starts as an empty string and is stored exactly as given; nothing here trims or parses
		// it.
		private string			userAgent = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("User Agent")]
		[SyviNia.Common.ImageName("Agent")]
		[SyviNia.Common.Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get {return this.userAgent;}
			set {this.userAgent = value;}
		}

		// Kept as a string rather than a bool, so any status text from the log can be stored, not
		// just two fixed values.
		private string			authorizationStatus = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Authorization Status")]
		[SyviNia.Common.ImageName("AuthStatus")]
		[SyviNia.Common.Description("Indicates whether or not client has been authenticated with ISA Server. Possible values are Y and N.")]
		public string AuthorizationStatus
		{
			get {return this.authorizationStatus;}
			set {this.authorizationStatus = value;}
		}

		// Stored as the raw service name from the log; nothing here restricts it to the names in
		// the description.
		private string			service = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.ImageName("Application")]
		[SyviNia.Common.Description("w3proxy: indicates outgoing Web requests to the Web Proxy service. fwsrv: indicates Firewall service. w3reverseproxy: indicates incoming Web requests to the Web Proxy service")]
		public string Service
		{
			get {return this.service;}
			set {this.service = value;}
		}

		// Starts as an empty string, so a record without a server name holds "" and not null.
		private string			server = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("The name of the computer running ISA Server.")]
		public string Server
		{
			get {return this.server;}
			set {this.server = value;}
		}

		// This is one of the three property names given to SummaryOriginDomain on the class, so
		// renaming it breaks that attribute's reference.
		private string			referringServer = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Referring Server")]
		[SyviNia.Common.ImageName("Site")]
		[SyviNia.Common.Description("If ISA Server is used upstream in a chained configuration, this indicates the server name of the downstream server that sent the request.")]
		public string ReferringServer
		{
			get {return this.referringServer;}
			set {this.referringServer = value;}
		}

		// Carries both Ignore and Normalised, so its value is stored and normalised while also
		// being marked to be ignored.
		private string			siteName = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.Ignore]
		[SyviNia.Common.DisplayName("Remote Domain")]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("The domain name for the remote computer that provides service to the current connection.")]
		public string SiteName
		{
			get {return this.siteName;}
			set {this.siteName = value;}
		}

		// Each record gets its own IPEndPoint with address IPHelper.Blank and port 0, so an unset
		// destination reads as a blank address with port 0 rather than null.
		private IPEndPoint		destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Destination")]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("The network IP address for the remote computer that provides service to the current connection and the port used.")]
		public IPEndPoint DestinationIPPort
		{
			get {return this.destinationIPPort;}
			set {this.destinationIPPort = value;}
		}

		// Held as a TimeSpan, not as a count of milliseconds; for example, 250 ms is stored as a
		// span whose TotalSeconds is 0.25.
		private TimeSpan			processingTime = TimeSpan.Zero;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Processing Time")]
		[SyviNia.Common.ImageName("Hour")]
		[SyviNia.Common.Description("This indicates the total time, in milliseconds, that is needed by ISA Server to process the current connection.")]
		public TimeSpan ProcessingTime
		{
			get {return this.processingTime;}
			set {this.processingTime = value;}
		}

		// A long, so counts beyond 2,147,483,647 bytes still fit; Summable and ByteSize mark it as
		// a byte total that can be added across records.
		private long				bytesSent;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Summable]
		[SyviNia.Common.ByteSize]
		[SyviNia.Common.DisplayName("Bytes Sent")]
		[SyviNia.Common.Basic]
		[SyviNia.Common.Description("The number of bytes sent to the internal client during the current connection.")]
		public long BytesSent
		{
			get {return this.bytesSent;}
			set {this.bytesSent = value;}
		}

		// A long like bytesSent, with the same Summable and ByteSize handling, so large transfers
		// do not overflow.
		private long				bytesReceived;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Summable]
		[SyviNia.Common.ByteSize]
		[SyviNia.Common.DisplayName("Bytes Received")]
		[SyviNia.Common.Basic]
		[SyviNia.Common.Description("The number of bytes received from the external computer during the current connection.")]
		public long BytesReceived
		{
			get {return this.bytesReceived;}
			set {this.bytesReceived = value;}
		}

		// The application-level protocol; the transport layer is stored separately in transport.
		private string			protocol = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.Basic]
		[SyviNia.Common.ImageName("Protocol")]
		[SyviNia.Common.Description("Specifies the application protocol used for the connection.")]
		public string Protocol
		{
			get {return this.protocol;}
			set {this.protocol = value;}
		}

		// Unlike protocol, this property is not flagged Basic.
		private string			transport = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.ImageName("Protocol")]
		[SyviNia.Common.Description("Specifies the transport protocol used for the connection.")]
		public string Transport
		{
			get {return this.transport;}
			set {this.transport = value;}
		}

		// Stores the request method text as logged, for example "GET".
		private string			operation = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.Basic]
		[SyviNia.Common.ImageName("Operation")]
		[SyviNia.Common.Description("Specifies the application method used.")]
		public string Operation
		{
			get {return this.operation;}
			set {this.operation = value;}
		}

		// Named in SummaryOriginDomain on the class, together with ResultCode and ReferringServer.
		private string			objectMime = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Object MIME")]
		[SyviNia.Common.ImageName("MIMEObject")]
		[SyviNia.Common.Description("The Multipurpose Internet Mail Extensions (MIME) type for the current object.")]
		public string ObjectMime
		{
			get {return this.objectMime;}
			set {this.objectMime = value;}
		}

		// Has no initializer, so unlike the other string fields it stays null until assigned, and
		// code reading it must handle null.
		private string			objectSource;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Object Source")]
		[SyviNia.Common.ImageName("Flag")]
		[SyviNia.Common.Description("Indicates the source that was used to retrieve the current object.")]
		public string ObjectSource
		{
			get {return this.objectSource;}
			set {this.objectSource = value;}
		}

		// One int covers several kinds of code, and the value's range tells which kind it is: for
		// example, 404 falls in the HTTP status range and 10,060 in the Winsock range. It is also
		// named in SummaryOriginDomain.
		private int				resultCode;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("Result Code")]
		[SyviNia.Common.ImageName("StatusCode")]
		[SyviNia.Common.Description("For values less than 100, a Windows (Win32) error code. For values between 100 and 1,000, an HTTP status code. For values between 10,000 and 11,004, a Winsock error code.")]
		public int ResultCode
		{
			get {return this.resultCode;}
			set {this.resultCode = value;}
		}

		// Stored as the raw number from the log; nothing here decodes it into separate cache
		// reasons.
		private int				cacheInfo;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.DisplayName("Cache Information")]
		[SyviNia.Common.ImageName("Cached")]
		[SyviNia.Common.Description("This number reflects the cache status of the object, which indicates why the object was or was not cached.")]
		public int CacheInfo
		{
			get {return this.cacheInfo;}
			set {this.cacheInfo = value;}
		}

		// Has no access modifier, so C# makes it private; it starts as an empty string.
		string				rule1 = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Rule 1")]
		[SyviNia.Common.ImageName("Rule")]
		[SyviNia.Common.Description("This reflects the rule that either allowed or denied access to the request.")]
		public string Rule1
		{
			get {return this.rule1;}
			set {this.rule1 = value;}
		}

		// Also private by default; it starts empty, so a request matched by only one rule leaves
		// it as "".
		string				rule2 = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Rule 2")]
		[SyviNia.Common.ImageName("Rule")]
		[SyviNia.Common.Description("This reflects the second rule that either allowed or denied access to the request.")]
		public string Rule2
		{
			get {return this.rule2;}
			set {this.rule2 = value;}
		}
	}
}
