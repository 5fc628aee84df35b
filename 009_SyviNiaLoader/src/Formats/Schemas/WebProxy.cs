using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Field set for one proxy log record: each public property is one column, and its attributes
	/// drive how the column is shown and reported. SummaryOriginDomain names three of these
	/// properties by string, so renaming ObjectMime, ResultCode or ReferringServer means changing
	/// the attribute too, or the link is silently lost. The fallback summary lists member paths in
	/// order: the user name first, then the source address as text, matching its description
	/// "Username (if available) or source IP".
	/// </summary>
	[Serializable]
	[DisplayName("ISA Proxy 2004")]
	[SummaryOriginDomain("ObjectMime", "ResultCode", "ReferringServer")]
	[FallbackSummary("User",
	"Username (if available) or source IP",
	new string[] { "[User]", "[SourceIP.ToString]" },
	typeof(string), "User")]
	public class MSIsaProxy2004Schema: WebSchema
	{

		#region Fields..

		// Starts as IPHelper.Blank rather than null, so summaries that call ToString on it have a
		// value even when the record had no source address.
		IPAddress sourceIP = IPHelper.Blank;
		// Byte counts are long because Summable columns are totalled across many records. An int
		// total would overflow past 2,147,483,647 bytes, about 2 GB, which a busy day of traffic
		// easily passes.
		long bytesSent = 0;
		long bytesReceived = 0;
		// String columns start empty rather than null. An empty value means the record did not
		// carry that field.
		string userAgent = "";
		string authorizationStatus = "";
		string service = "";
		string server = "";
		string referringServer = "";
		string siteName = "";
		// Holds Win32, HTTP or Winsock codes, told apart only by numeric range, for example 404
		// for HTTP and 10060 for Winsock. With no initializer it reads 0 when the record left it
		// unset.
		int resultCode;
		// This is a raw status number, kept as a number rather than text.
		int cacheInfo;
		// Starts as the blank address with port 0, so the endpoint is never null until something
		// assigns null.
		IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		// The log gives milliseconds, but the value is held as a TimeSpan, so 1500 in the log
		// reads as 00:00:01.5 here. Zero stands for a record with no timing.
		TimeSpan processingTime = TimeSpan.Zero;
		string protocol = "";
		string transport = "";
		string operation = "";
		string objectMime = "";
		string objectSource = "";
		string rule = "";
		string filterInfo = "";
		string sourceNetwork = "";
		string destinationNetwork = "";
		int errorInfo;
		string action = "";
		// Starts at DateTime.MinValue, which marks "not set". The column is flagged Ignore, like
		// SiteName and FilterInfo, so it does not appear as a reporting column.
		DateTime gmtLogTime = DateTime.MinValue;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MSIsaProxy2004Schema"/> class.
		/// </summary>
		public MSIsaProxy2004Schema()
		{
		}

		#region Properties..

		/// <summary>
		/// Source address
		/// </summary>
		/// <value>This is the IP address of the client (remote host) which made the request to the server and the port used.</value>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server and the port used.")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		/// <summary>
		/// The user agent
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}

		/// <summary>
		/// Auth status
		/// </summary>
		[Normalised]
		[DisplayName("Authorization Status")]
		[ImageName("AuthStatus")]
		[Description("Indicates whether or not client has been authenticated with ISA Server. Possible values are Y and N.")]
		public string AuthorizationStatus
		{
			get { return authorizationStatus; }
			set { authorizationStatus = value; }
		}

		/// <summary>
		/// Service name
		/// </summary>
		[Normalised]
		[ImageName("Application")]
		[Description("w3proxy: indicates outgoing Web requests to the Web Proxy service. fwsrv: indicates Firewall service. w3reverseproxy: indicates incoming Web requests to the Web Proxy service")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		/// <summary>
		/// Server name
		/// </summary>
		[Normalised]
		[ImageName("Server")]
		[Description("The name of the computer running ISA Server.")]
		public string Server
		{
			get { return server; }
			set { server = value; }
		}

		/// <summary>
		/// Parent server. If ISA Server is used upstream in a chained configuration, this indicates the server name of the downstream server that sent the request.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Referring Server")]
		[ImageName("Site")]
		[Description("If ISA Server is used upstream in a chained configuration, this indicates the server name of the downstream server that sent the request.")]
		public string ReferringServer
		{
			get { return referringServer; }
			set { referringServer = value; }
		}

		/// <summary>
		/// The name of the remote domain
		/// </summary>
		[Normalised]
		[Ignore]
		[DisplayName("Remote Domain")]
		[ImageName("Server")]
		[Description("The domain name for the remote computer that provides service to the current connection.")]
		public string SiteName
		{
			get { return siteName; }
			set { siteName = value; }
		}

		/// <summary>
		/// Destination IP address and port
		/// </summary>
		[DisplayName("Destination")]
		[ImageName("Server")]
		[Description("The network IP address for the remote computer that provides service to the current connection and the port used.")]
		public IPEndPoint DestinationIPPort
		{
			get { return destinationIPPort; }
			set { destinationIPPort = value; }
		}

		/// <summary>
		/// Processing time/duration
		/// </summary>
		[DisplayName("Processing Time")]
		[ImageName("Hour")]
		[Description("This indicates the total time, in milliseconds, that is needed by ISA Server to process the current connection.")]
		public TimeSpan ProcessingTime
		{
			get { return processingTime; }
			set { processingTime = value; }
		}

		/// <summary>
		/// Total bytes sent to the internal client.
		/// </summary>
		[Summable]
		[ByteSize]
		[DisplayName("Bytes Sent")]
		[Basic]
		[Description("The number of bytes sent to the internal client during the current connection.")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		/// <summary>
		/// Total bytes received from the external computer.
		/// </summary>
		[Summable]
		[ByteSize]
		[DisplayName("Bytes Received")]
		[Basic]
		[Description("The number of bytes received from the external computer during the current connection.")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		/// <summary>
		/// The protocol
		/// </summary>
		[Normalised]
		[Basic]
		[ImageName("Protocol")]
		[Description("Specifies the application protocol used for the connection.")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// Transport protocol.
		/// </summary>
		[Normalised]
		[ImageName("Protocol")]
		[Description("Specifies the transport protocol used for the connection.")]
		public string Transport
		{
			get { return transport; }
			set { transport = value; }
		}

		/// <summary>
		/// HTTP method. For non-HTTP connections, this indicates the application method that is used.
		/// </summary>
		[Normalised]
		[Basic]
		[ImageName("Operation")]
		[Description("Specifies the application method used.")]
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}

		/// <summary>
		/// The object MIME type
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Object MIME")]
		[ImageName("MIMEObject")]
		[Description("The Multipurpose Internet Mail Extensions (MIME) type for the current object.")]
		public string ObjectMime
		{
			get { return objectMime; }
			set { objectMime = value; }
		}

		/// <summary>
		/// The object source
		/// </summary>
		[Normalised]
		[DisplayName("Object Source")]
		[ImageName("Flag")]
		[Description("Indicates the source that was used to retrieve the current object.")]
		public string ObjectSource
		{
			get { return objectSource; }
			set { objectSource = value; }
		}

		/// <summary>
		/// HTTP status code. For values less than 100, a Windows (Win32) error code. For values between 100 and 1,000, an HTTP status code. For values between 10,000 and 11,004, a Winsock error code.
		/// </summary>
		[Basic]
		[DisplayName("Result Code")]
		[ImageName("StatusCode")]
		[Description("For values less than 100, a Windows (Win32) error code. For values between 100 and 1,000, an HTTP status code. For values between 10,000 and 11,004, a Winsock error code.")]
		public int ResultCode
		{
			get { return resultCode; }
			set { resultCode = value; }
		}

		/// <summary>
		/// Cache information number
		/// </summary>
		[DisplayName("Cache Information")]
		[ImageName("Cached")]
		[Description("This number reflects the cache status of the object, which indicates why the object was or was not cached.")]
		public int CacheInfo
		{
			get { return cacheInfo; }
			set { cacheInfo = value; }
		}

		/// <summary>
		/// Rule
		/// </summary>
		[Normalised]
		[Basic]
		[ImageName("Rule")]
		[Description("This reflects the rule that either allowed or denied access to the request.")]
		public string Rule
		{
			get { return rule; }
			set { rule = value; }
		}

		/// <summary>
		/// Filter information
		/// </summary>
		[Ignore]
		[DisplayName("Filter Info")]
		[ImageName("Message")]
		public string FilterInfo
		{
			get { return filterInfo; }
			set { filterInfo = value; }
		}

		/// <summary>
		/// Source network 
		/// </summary>
		[Normalised]
		[DisplayName("Source Network")]
		[ImageName("Network")]
		[Description("The network from which the request originated.")]
		public string SourceNetwork
		{
			get { return sourceNetwork; }
			set { sourceNetwork = value; }
		}

		/// <summary>
		/// Destination network
		/// </summary>
		[Normalised]
		[DisplayName("Destination Network")]
		[ImageName("Network")]
		[Description("The network that provides service to the current connection.")]
		public string DestinationNetwork
		{
			get { return destinationNetwork; }
			set { destinationNetwork = value; }
		}

		/// <summary>
		/// Internal error information
		/// </summary>
		[DisplayName("Error Information")]
		[ImageName("Error")]
		public int ErrorInfo
		{
			get { return errorInfo; }
			set { errorInfo = value; }
		}

		// This column has no DisplayName, unlike most of its neighbours, and is flagged Normalised
		// like the other text columns.
		[Normalised]
		[ImageName("Action")]
		[Description("Actions taken by ISA.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		// Flagged Ignore, so it is kept on the record but left out of reporting.
		[Ignore]
		[DisplayName("GMT Log Time")]
		[ImageName("Date")]
		public DateTime GmtLogTime
		{
			get { return gmtLogTime; }
			set { gmtLogTime = value; }
		}

		#endregion

	}


	/// <summary>
	/// The 2006 record keeps every 2004 column by inheritance and adds two of its own. Its
	/// SummaryOriginDomain points at "Referrer" rather than "ReferringServer", so summaries for
	/// this format read the WebAddress column declared below. The inherited ReferringServer is
	/// still filled and shown. The fallback summary is the same as in 2004 and resolves against the
	/// inherited SourceIP.
	/// </summary>
	[Serializable]
	[DisplayName("ISA Proxy 2006")]
	[SummaryOriginDomain("ObjectMime", "ResultCode", "Referrer")]
	[FallbackSummary("User",
	"Username (if available) or source IP",
	new string[] { "[User]", "[SourceIP.ToString]" },
	typeof(string), "User")]
	public class MSIsaProxy2006Schema: MSIsaProxy2004Schema
	{

		#region Fields..

		// Empty means the record named no authentication server.
		string authenticationServer = "";
		// Starts as WebAddress.None rather than null, so summaries grouped by referrer always have
		// a value to read.
		WebAddress referrer = WebAddress.None;

		#endregion

		public MSIsaProxy2006Schema()
		{
		}

		#region Properties..

		/// <summary>
		/// The authentication server
		/// </summary>
		[Normalised]
		[DisplayName("Authentication Server")]
		public string AuthenticationServer
		{
			get { return authenticationServer; }
			set { authenticationServer = value; }
		}

		/// <summary>
		/// Referrer
		/// </summary>
		[Basic]
		[ImageName("Site")]
		public WebAddress Referrer
		{
			get { return referrer; }
			set { referrer = value; }
		}

		#endregion

	}


	/// <summary>
	/// The 2000 firewall record derives from NetworkSchema, not WebSchema, so it repeats the web
	/// columns instead of inheriting them. Changes to a shared column, such as a description or a
	/// Summable or Basic flag, must be made here and in the 2004 class. Its fallback summary reads
	/// SourceIPPort.Address, a member this class does not declare, so it has to stay resolvable on
	/// the base type. Removing or renaming it there breaks the fallback for this format.
	/// </summary>
	[Serializable]
	[DisplayName("ISA Firewall 2000")]
	[SummaryOriginDomain("ObjectMime", "ResultCode", "ReferringServer")]
	[FallbackSummary("User",
	"Username (if available) or Source IP",
	new string[] { "[User]", "[SourceIPPort.Address.ToString]" },
	typeof(string), "User")]
	public class MSIsaFirewall2000Schema: NetworkSchema
	{

		#region Fields..

		// Session and connection ids are plain ints. They read 0 when the record carried none, and
		// they are Normalised so that repeated ids share one stored value.
		int session;
		int connection;
		string rule1 = "";
		string rule2 = "";
		string user = "";
		// Starts as WebAddress.None rather than null, as with the 2006 Referrer.
		WebAddress site = WebAddress.None;
		// With no initializer these start at 0, the same as the explicit zeros in the 2004 class.
		// They are long for the same summing reason.
		long bytesSent;
		long bytesReceived;
		string userAgent = "";
		string authorizationStatus = "";
		string service = "";
		string server = "";
		string referringServer = "";
		string siteName = "";
		// The log gives milliseconds; zero means no timing was recorded.
		TimeSpan processingTime = TimeSpan.Zero;
		string protocol = "";
		string transport = "";
		string operation = "";
		string objectMime = "";
		string objectSource = "";
		// Uses the same numeric ranges as the 2004 ResultCode and reads 0 when unset.
		int resultCode;
		int cacheInfo;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MSIsaFirewall2000Schema"/> class.
		/// </summary>
		public MSIsaFirewall2000Schema()
		{
		}

		#region Properties..

		/// <summary>
		/// Rule #1
		/// </summary>
		[Normalised]
		[Basic]
		[DisplayName("Rule 1")]
		[ImageName("Rule")]
		[Description("This reflects the rule that either allowed or denied access to the request.")]
		public string Rule1
		{
			get { return rule1; }
			set { rule1 = value; }
		}

		/// <summary>
		/// Rule #2
		/// </summary>
		[Normalised]
		[Basic]
		[DisplayName("Rule 2")]
		[ImageName("Rule")]
		[Description("This reflects the second rule that either allowed or denied access to the request.")]
		public string Rule2
		{
			get { return rule2; }
			set { rule2 = value; }
		}

		/// <summary>
		/// Session number
		/// </summary>
		[Normalised]
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("This identifies a session's connections.")]
		public int Session
		{
			get { return session; }
			set { session = value; }
		}

		/// <summary>
		/// Connection number
		/// </summary>
		[Normalised]
		[DisplayName("Connection ID")]
		[ImageName("Id")]
		[Description("This identifies entries that belong to the same socket.")]
		public int Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		/// <summary>
		/// Username
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("")]
		public string User
		{

			get { return user; }
			set { user = value; }
		}

		/// <summary>
		/// Requested site/resource
		/// </summary>
		[Basic]
		[ImageName("Site")]
		public WebAddress Site
		{
			get { return site; }
			set { site = value; }
		}

		/// <summary>
		/// Client's user agent
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}

		/// <summary>
		/// Authentication status
		/// </summary>
		[Normalised]
		[DisplayName("Authorization Status")]
		[ImageName("AuthStatus")]
		[Basic]
		[Description("Indicates whether or not client has been authenticated with ISA Server. Possible values are Y and N.")]
		public string AuthorizationStatus
		{
			get { return authorizationStatus; }
			set { authorizationStatus = value; }
		}

		/// <summary>
		/// Service name
		/// </summary>
		[Normalised]
		[ImageName("Application")]
		[Description("w3proxy: indicates outgoing Web requests to the Web Proxy service. fwsrv: indicates Firewall service. w3reverseproxy: indicates incoming Web requests to the Web Proxy service")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		/// <summary>
		/// Server name
		/// </summary>
		[Normalised]
		[ImageName("Server")]
		[Description("The name of the computer running ISA Server.")]
		public string Server
		{
			get { return server; }
			set { server = value; }
		}

		/// <summary>
		/// Parent server. If ISA Server is used upstream in a chained configuration, this indicates the server name of the downstream server that sent the request.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Referring Server")]
		[ImageName("Site")]
		[Description("If ISA Server is used upstream in a chained configuration, this indicates the server name of the downstream server that sent the request.")]
		public string ReferringServer
		{
			get { return referringServer; }
			set { referringServer = value; }
		}

		/// <summary>
		/// The name of the remote domain
		/// </summary>
		[Normalised]
		[Ignore]
		[DisplayName("Remote Domain")]
		[ImageName("Server")]
		[Description("The domain name for the remote computer that provides service to the current connection.")]
		public string SiteName
		{
			get { return siteName; }
			set { siteName = value; }
		}

		/// <summary>
		/// Processing time/duration
		/// </summary>
		[DisplayName("Processing Time")]
		[ImageName("Hour")]
		[Description("This indicates the total time, in milliseconds, that is needed by ISA Server to process the current connection.")]
		public TimeSpan ProcessingTime
		{
			get { return processingTime; }
			set { processingTime = value; }
		}

		/// <summary>
		/// Total bytes sent to the internal client.
		/// </summary>
		[Summable]
		[ByteSize]
		[DisplayName("Bytes Sent")]
		[Basic]
		[Description("The number of bytes sent to the internal client during the current connection.")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		/// <summary>
		/// Total bytes received from the external computer.
		/// </summary>
		[Summable]
		[ByteSize]
		[DisplayName("Bytes Received")]
		[Basic]
		[Description("The number of bytes received from the external computer during the current connection.")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		/// <summary>
		/// The protocol
		/// </summary>
		[Normalised]
		[Basic]
		[ImageName("Protocol")]
		[Description("Specifies the application protocol used for the connection.")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// Transport protocol.
		/// </summary>
		[Normalised]
		[ImageName("Protocol")]
		[Description("Specifies the transport protocol used for the connection.")]
		public string Transport
		{
			get { return transport; }
			set { transport = value; }
		}

		/// <summary>
		/// HTTP method. For non-HTTP connections, this indicates the application method that is used.
		/// </summary>
		[Normalised]
		[Basic]
		[ImageName("Operation")]
		[Description("Specifies the application method used.")]
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}

		/// <summary>
		/// The object MIME type
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Object MIME")]
		[ImageName("MIMEObject")]
		[Description("The Multipurpose Internet Mail Extensions (MIME) type for the current object.")]
		public string ObjectMime
		{
			get { return objectMime; }
			set { objectMime = value; }
		}

		/// <summary>
		/// The object source
		/// </summary>
		[Normalised]
		[DisplayName("Object Source")]
		[ImageName("Flag")]
		[Description("Indicates the source that was used to retrieve the current object.")]
		public string ObjectSource
		{
			get { return objectSource; }
			set { objectSource = value; }
		}

		/// <summary>
		/// HTTP status code. For values less than 100, a Windows (Win32) error code. For values between 100 and 1,000, an HTTP status code. For values between 10,000 and 11,004, a Winsock error code.
		/// </summary>
		[Basic]
		[DisplayName("Result Code")]
		[ImageName("StatusCode")]
		[Description("For values less than 100, a Windows (Win32) error code. For values between 100 and 1,000, an HTTP status code. For values between 10,000 and 11,004, a Winsock error code.")]
		public int ResultCode
		{
			get { return resultCode; }
			set { resultCode = value; }
		}

		/// <summary>
		/// Cache information number
		/// </summary>
		[DisplayName("Cache Information")]
		[ImageName("Cached")]
		[Description("This number reflects the cache status of the object, which indicates why the object was or was not cached.")]
		public int CacheInfo
		{
			get { return cacheInfo; }
			set { cacheInfo = value; }
		}

		#endregion

	}

}
