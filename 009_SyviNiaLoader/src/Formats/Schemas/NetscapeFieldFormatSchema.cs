using System;
using SyviNia.Library;
using SyviNia.Common;
using D = SyviNia.Common;
namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema Class
	/// <summary>
	/// WebSchema for Netscape Field Format
	/// </summary>
	[D.DisplayName("Netscape Log Format")]
	[D.SummaryOriginDomain("Status","Referer")]
	[D.FallbackSummary(
			"User", "Combination of User, Source IP and Source Host",
			new string[]{"[User]", "[ClientIP]"},typeof(System.String), "User"
			)
	]
	[Serializable]
	public class NetscapeFieldFormatSchema : WebSchema
	{
		public NetscapeFieldFormatSchema()
		{
			
		}
		
		#region Explicit ICloneable Members

		public override object Clone()
		{
			// Builds a fresh instance and lets the base Clone(schema) overload copy the inherited
			// fields first, then copies this class's own fields, so every field added below must
			// also be added here.
			NetscapeFieldFormatSchema schema = new NetscapeFieldFormatSchema();
			// clone base
			this.Clone( schema );
			// clone self
			schema.ClientIP = this.clientIP;
			// Fields are assigned directly, bypassing the property setters; reference values such
			// as the WebAddress referer are shared with the copy rather than duplicated.
			schema.method = this.method;
			schema.version = this.version;
			schema.status = this.status;
			schema.referer = this.referer;
			schema.userAgent = this.userAgent;

			schema.protocol = this.protocol;
			schema.acceptHeader = this.acceptHeader;
			schema.dateHeader = this.dateHeader;
			schema.ifModified = this.ifModified;
			schema.author = this.author;
			schema.cacheStatus = this.cacheStatus;
			schema.remoteServerStatus = this.remoteServerStatus;
			schema.clientConnectionStatus = this.clientConnectionStatus;
			schema.serverStatus = this.serverStatus;
			schema.proxyRoute = this.proxyRoute;
			schema.transferTime = this.transferTime;
			schema.dNSTime = this.dNSTime;
			schema.connectTime = this.connectTime;
			schema.initialWaitTime = this.initialWaitTime;
			schema.fullWaitTime = this.fullWaitTime;
			// ServerResponseHeaderLength is copied through its property while its neighbours use
			// fields; both reach the same backing field.
			schema.ServerResponseHeaderLength = this.ServerResponseHeaderLength;
			schema.proxyToServerHeaderLength = this.proxyToServerHeaderLength;
			schema.clientResponseHeaderLength = this.clientResponseHeaderLength;
			schema.clientRequestHeaderLength = this.clientRequestHeaderLength;
			schema.proxyToServerContentLength = this.proxyToServerContentLength;
			schema.clientReceivedContentLength = this.clientReceivedContentLength;
			schema.unverifiedUser = this.unverifiedUser;

			return schema;
		}

		#endregion Explicit ICloneable Members

		// Resets every field to an empty value: blank strings, zero numbers and TimeSpan.Zero,
		// with the date set to DateTime.MinValue as the "no date" marker.
		public void FillEmpty()
		{
			this.DateTime = System.DateTime.MinValue;
			this.User = "";
			// WebAddress.Invalid is used for empty addresses here, whereas the field initialisers
			// start from WebAddress.None, so a filled-empty record and a newly constructed one
			// differ in their address values.
			this.Site = WebAddress.Invalid;
			this.Size = 0;
			this.ClientIP = "";
			this.method = "";
			this.version = "";
			this.status = 0;
			this.referer = WebAddress.Invalid;
			this.UserAgent = "";

			this.Protocol = "";
			this.AcceptHeader = "";
			this.DateHeader = "";
			this.IfModified = "";
			this.Author = "";
			this.CacheStatus = "";
			this.RemoteServerStatus = "";
			this.ClientConnectionStatus = "";
			// ServerStatus is an int here, so it resets to zero, while the other status fields of
			// this format are strings and reset to blank.
			this.ServerStatus = 0;
			this.ProxyRoute = "";
			this.TransferTime = System.TimeSpan.Zero;
			this.DNSTime = "";
			this.ConnectTime = "";
			this.InitialWaitTime = "";
			this.FullWaitTime = "";
			this.ServerResponseHeaderLength = 0;
			this.ProxyToServerHeaderLength = 0;
			this.ClientResponseHeaderLength = 0;
			this.ClientRequestHeaderLength = 0;
			this.ProxyToServerContentLength = 0;
			this.ClientReceivedContentLength = 0;
			this.UnverifiedUser = "";
		}
	
		#region Main properties
		
		// Despite its name this holds a host name as a string and is shown as "Source"; the
		// fallback user summary combines it with User.
		private string clientIP = "";
		/// <summary>
		/// The client host name.
		/// </summary>
		[D.Basic,D.Normalised, D.DisplayName("Source"), D.ImageName("Computer") ,D.Description("The client host name")]
		public string ClientIP
		{
			get { return clientIP; }
			set { clientIP = value; }
		}

		private string method = "";
		/// <summary>
		/// The HTTP method the appliance used.
		/// </summary>
		[D.Basic,D.Normalised, D.DisplayName("HTTP Method"), D.ImageName("HTTPMethod"),D.Description("The HTTP method the appliance used")]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}
	
		private string version = "";
		/// <summary>
		/// The HTTP version specified in the URL the browser sent to the appliance.
		/// </summary>
		[D.Normalised, D.DisplayName("HTTP Version"), D.ImageName("Version"),D.Description("The HTTP version specified in the URL the browser sent to the appliance")]
		public string Version
		{
			get { return version; }
			set { version = value; }
		}

		// Status is numeric in this format and is named in SummaryOriginDomain together with
		// Referer, so renaming either property requires changing the class attribute too.
		private int status;
		/// <summary>
		/// The status code of the HTTP request.
		/// </summary>
		[D.Basic, D.DisplayName("Status Code"), D.ImageName("StatusCode"),D.Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int Status
		{
			get { return status; }
			set { status = value; }
		}

		private WebAddress referer = WebAddress.None;
		/// <summary>
		/// The referring URL for the URL in the GET request, an unspecified referrer is signified by "-".
		/// </summary>
		[D.Basic, D.DisplayName("Referrer"), D.ImageName("Site"),D.Description("This shows the refererring site for incoming Web records")]
		public WebAddress Referer
		{
			get { return referer; }
			set { referer = value; }
		}

		private string userAgent = "";
		/// <summary>
		/// The HTTP User-Agent header the browser sent to the appliance.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("User Agent"), D.ImageName("Agent"),D.Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}

		private string protocol = "";
		/// <summary>
		/// The protocol the data was transmitted on
		/// </summary>
		[D.Ignore,D.Basic,D.Normalised, D.ImageName("Protocol"),D.Description("The protocol the data was transmitted on")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		private string acceptHeader = "";
		/// <summary>
		/// The accept of the mime type of Content-Type header in the response to the browser.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Accept Header"), D.ImageName("Flag"),D.Description("Accept header information.")]
		public string AcceptHeader
		{
			get { return acceptHeader; }
			set { acceptHeader = value; }
		}

		private string dateHeader = "";
		/// <summary>
		/// Cache: Date
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Date Header"), D.ImageName("Date"),D.Description("Date header information.")]
		public string DateHeader
		{
			get { return dateHeader; }
			set { dateHeader = value; }
		}

		private string ifModified = "";
		/// <summary>
		/// Whether any modifications have been made
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("If Modified Since"), D.ImageName("Flag"),D.Description("If any modifications have been made.")]
		public string IfModified
		{
			get { return ifModified; }
			set { ifModified = value; }
		}

		private string author = "";
		/// <summary>
		/// Information on whether a log file was written on the ICAP client in REQMOD or RESPMOD mode.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Authorization"), D.ImageName("Message"),D.Description("Information on whether a log file was written on the ICAP client in REQMOD or RESPMOD mode")]
		public string Author
		{
			get { return author; }
			set { author = value; }
		}

		private string cacheStatus = "";
		/// <summary>
		/// Status code of whether whether the cache has finished, or is still downloading the requested data.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Cache Status"), D.ImageName("Cached"),D.Description("The status code in regards to whether the cache has finished")]
		public string CacheStatus
		{
			get { return cacheStatus; }
			set { cacheStatus = value; }
		}

		private string remoteServerStatus = "";
		/// <summary>
		/// Status code of whether the remote server has finished downloading requested data.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Status - Remote Server"), D.ImageName("StatusCode"),D.Description("The status code in regards to whether the remote server has finished")]
		public string RemoteServerStatus
		{
			get { return remoteServerStatus; }
			set { remoteServerStatus = value; }
		}

		private string clientConnectionStatus = "";
		/// <summary>
		/// Status code of whether whether the client connection has finished, or is still downloading the requested data.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Status - Client Connection"), D.ImageName("StatusCode"),D.Description("The status code in regards to whether the client connection has finished")]
		public string ClientConnectionStatus
		{
			get { return clientConnectionStatus; }
			set { clientConnectionStatus = value; }
		}

		private int serverStatus;
		/// <summary>
		/// Status code of whether the server is connecting, downloading or writing the log file.  
		/// </summary>
		[D.Ignore, D.DisplayName("Status - Server"), D.ImageName("StatusCode"),D.Description("The status code in regards to the current state of the server")]
		public int ServerStatus
		{
			get { return serverStatus; }
			set { serverStatus = value; }
		}

		private string proxyRoute = "";
		/// <summary>
		/// The reverse DNS look-up of the IP address of the connected 
		///  client is followed by the reverse DNS look-up of the final 
		///  destination as well as a "route trace" of all reverse 
		///  DNS look-ups performed.  
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Proxy Route"), D.ImageName("Network"),D.Description("The route to the proxy server")]
		public string ProxyRoute
		{
			get { return proxyRoute; }
			set { proxyRoute = value; }
		}

		// Transfer time is the only timing field held as a TimeSpan and marked Summable, so it can
		// be totalled; the DNS and wait timings below are kept as raw strings and cannot be
		// summed.
		private 	System.TimeSpan transferTime = System.TimeSpan.Zero;
		/// <summary>
		/// The time in seconds it took the ICAP server dealt with the request.
		/// </summary>
		[D.Basic,D.Summable, D.DisplayName("Duration")]
		public System.TimeSpan TransferTime
		{
			get { return transferTime; }
			set { transferTime = value; }
		}

		private string dNSTime = "";
		/// <summary>
		/// The amount of time that the progress indicator was in the 
		/// 'DNS' phase, refers to the address lookup for an object.  
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Time - DNS"), D.Description("The time taken for the DNS to complete the request")]
		public string DNSTime
		{
			get { return dNSTime; }
			set { dNSTime = value; }
		}

		private string connectTime = "";
		/// <summary>
		///  The amount of time that the progress indicator was in the
		///  'Connection Wait' phase, refers to the time the 
		///  application spent on waiting to connect to an object.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Time - Connection Wait"), D.ImageName("Hour"),D.Description("The time whilst waiting for the connection to establish")]
		public string ConnectTime
		{
			get { return connectTime; }
			set { connectTime = value; }
		}

		private string initialWaitTime = "";
		/// <summary>
		///  The amount of time that the progress indicator was in the
		///  'Initial Wait' phase, which refers to the initial loading 
		///  of an object by an application, not including time spent 
		///  opening socket connections.  
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Time - Initial Wait"), D.ImageName("Hour"),D.Description("The intial wait time of the request")]
		public string InitialWaitTime
		{
			get { return initialWaitTime; }
			set { initialWaitTime = value; }
		}

		private string fullWaitTime = "";
		/// <summary>
		///  The total amount of time spent waiting on a transfer to complete, 
		///  which includes time spent opening socket connections and waiting
		///  for data as recorded by the logging device.  
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Time - Full Wait"), D.ImageName("Hour"),D.Description("The total waiting time as recorded by the logging device")]
		public string FullWaitTime
		{
			get { return fullWaitTime; }
			set { fullWaitTime = value; }
		}

		// The header and content lengths are int values marked ByteSize and Summable, so totals
		// over many records are added up as sizes.
		private int serverResponseHeaderLength;
		/// <summary>
		/// The total number of bytes that were sent in the server 
		/// response object headers.  A server response object is 
		/// the response from the server to the proxy request.
		/// </summary>
		[D.Ignore,D.ByteSize,D.Summable, D.DisplayName("Header Length - Server Response"),D.Description("The length of the header of the server's response")]
		public int ServerResponseHeaderLength
		{
			get { return serverResponseHeaderLength; }
			set { serverResponseHeaderLength = value; }
		}

		private int proxyToServerHeaderLength;
		/// <summary>
		/// The total number of bytes that were sent in the proxy to server 
		/// object headers. A proxy to server object is the request from
		/// from the proxy server to the remote server.
		/// </summary>
		[D.Ignore,D.ByteSize,D.Summable, D.DisplayName("Header Length - Proxy to Server"),D.Description("The length of the header of the proxy to server's transmission")]
		public int ProxyToServerHeaderLength
		{
			get { return proxyToServerHeaderLength; }
			set { proxyToServerHeaderLength = value; }
		}

		private int clientResponseHeaderLength;
		/// <summary>
		/// The total number of bytes that were sent in the client response
		/// headers.  The client response is the response of the proxy
		/// to the client after receiving the request from the client.
		/// </summary>
		[D.Ignore,D.ByteSize,D.Summable, D.DisplayName("Header Length - Client Response"),D.Description("The length of the header of the client's response")]
		public int ClientResponseHeaderLength
		{
			get { return clientResponseHeaderLength; }
			set { clientResponseHeaderLength = value; }
		}

		private int clientRequestHeaderLength;
		/// <summary>
		/// The total number of bytes that were sent in the client response 
		/// headers.  The client request is the response of the proxy
		/// to the client after receiving the request from the client.
		/// </summary>
		[D.Ignore,D.ByteSize,D.Summable, D.DisplayName("Header Length - Client Request"),D.Description("The length of the header of the client's request")]
		public int ClientRequestHeaderLength
		{
			get { return clientRequestHeaderLength; }
			set { clientRequestHeaderLength = value; }
		}

		private int proxyToServerContentLength;
		/// <summary>
		/// The total number of bytes that were sent in the proxy to server 
		/// content.  
		/// </summary>
		[D.Ignore,D.ByteSize,D.Summable, D.DisplayName("Content Length - Proxy to Server"),D.Description("The length of the content of the proxy to server's transmission")]
		public int ProxyToServerContentLength
		{
			get { return proxyToServerContentLength; }
			set { proxyToServerContentLength = value; }
		}

		private int clientReceivedContentLength;
		/// <summary>
		/// The total number of bytes that were sent in the client 
		/// received content.
		/// </summary>
		[D.Ignore,D.ByteSize,D.Summable, D.DisplayName("Content Length - Client Received"),D.Description("The length of the content of the client's received data")]
		public int ClientReceivedContentLength
		{
			get { return clientReceivedContentLength; }
			set { clientReceivedContentLength = value; }
		}

		private string unverifiedUser = "";
		/// <summary>
		/// Shows the un-verified user from the client.
		/// </summary>
		[D.Ignore,D.Normalised, D.DisplayName("Unverified User"), D.ImageName("User"),D.Description("Unverified user from client")]
		public string UnverifiedUser
		{
			get { return unverifiedUser; }
			set { unverifiedUser = value; }
		}

		#endregion Main properties
	}
	#endregion Schema Class

}
