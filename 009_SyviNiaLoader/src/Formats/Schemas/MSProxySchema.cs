/*
 * Defines the record shape for Microsoft Proxy web log entries on top of WebSchema, with the same
 * class-level SummaryOriginDomain and FallbackSummary attributes as MSIsaProxy2000Schema. Each
 * value sits in a private field behind a plain get/set property that stores it unchanged. The
 * fallback summary path "[SourceIP.ToString]" and the three names given to SummaryOriginDomain
 * must keep matching the property names. Compared with MSIsaProxy2000Schema, this class has no
 * rule fields, stores byte counts as int, starts ObjectSource as an empty string, and also flags
 * ReferringServer and DestinationIPPort as Basic.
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
	[SyviNia.Common.DisplayName("Microsoft Proxy")]
	[SyviNia.Common.SummaryOriginDomain("ObjectMime", "ResultCode", "ReferringServer")]
	[SyviNia.Common.FallbackSummary("User", "Username (if available) or source IP", new string[] {"[User]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class MSProxySchema : WebSchema
	{
		// Starts as IPHelper.Blank rather than null, so the SourceIP fallback in the class
		// attribute still has an address object before a value is assigned.
		private IPAddress			sourceIP = IPHelper.Blank;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("Source")]
		[SyviNia.Common.ImageName("Computer")]
		[SyviNia.Common.Description("This is the IP address of the client (remote host) which made the request to the server and the port used.")]
		public IPAddress SourceIP
		{
			get {return this.sourceIP;}
			set {this.sourceIP = value;}
		}

		// Stored as given; nothing here trims or parses the agent string.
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

		// A string rather than a bool, so any status text from the log is kept unchanged.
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

		// Holds the raw service name from the log; nothing here checks it against a fixed list.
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

		// Starts as an empty string, so a record without a server name reads "" and not null.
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

		// Flagged Basic here, and named in SummaryOriginDomain, so renaming it breaks that
		// attribute's reference.
		private string			referringServer = "";
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.Normalised]
		[SyviNia.Common.DisplayName("Referring Server")]
		[SyviNia.Common.ImageName("Server")]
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
		[SyviNia.Common.ImageName("Site")]
		[SyviNia.Common.Description("The domain name for the remote computer that provides service to the current connection.")]
		public string SiteName
		{
			get {return this.siteName;}
			set {this.siteName = value;}
		}

		// Each record gets its own IPEndPoint with address IPHelper.Blank and port 0, so an unset
		// destination is a blank address with port 0 rather than null.
		private IPEndPoint		destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Basic]
		[SyviNia.Common.DisplayName("Destination")]
		[SyviNia.Common.ImageName("Server")]
		[SyviNia.Common.Description("The network IP address for the remote computer that provides service to the current connection and the port used.")]
		public IPEndPoint DestinationIPPort
		{
			get {return this.destinationIPPort;}
			set {this.destinationIPPort = value;}
		}

		// Held as a TimeSpan; a logged 1,500 ms corresponds to a span whose TotalSeconds is 1.5.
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

		// An int, so the largest count it can hold is 2,147,483,647 bytes, about 2 GiB; a larger
		// value does not fit in this field.
		private int				bytesSent;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Summable]
		[SyviNia.Common.ByteSize]
		[SyviNia.Common.DisplayName("Bytes Sent")]
		[SyviNia.Common.Basic]
		[SyviNia.Common.Description("The number of bytes sent to the internal client during the current connection.")]
		public int BytesSent
		{
			get {return this.bytesSent;}
			set {this.bytesSent = value;}
		}

		// Has the same int limit of 2,147,483,647 bytes as bytesSent, and the same Summable and
		// ByteSize flags.
		private int				bytesReceived;
		/// <summary>
		/// 
		/// </summary>
		[SyviNia.Common.Summable]
		[SyviNia.Common.ByteSize]
		[SyviNia.Common.DisplayName("Bytes Received")]
		[SyviNia.Common.Basic]
		[SyviNia.Common.Description("The number of bytes received from the external computer during the current connection.")]
		public int BytesReceived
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

		// Not flagged Basic, unlike protocol.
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

		// Stores the method text as logged, for example "GET".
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

		// Starts as an empty string, so reading it before it is assigned returns "" rather than
		// null.
		private string			objectSource = "";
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

		// The value's range tells which kind of code it is: for example, 5 falls in the Win32
		// range and 200 in the HTTP range.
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

		// Has no access modifier, so C# makes it private; it is 0 until set, and nothing here
		// decodes the number.
		int				cacheInfo;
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
	}
}
