/*
 * Holds one access-log record from a Sun One/iPlanet web server or proxy as a WebSchema subclass.
 * The record covers the request line, client and referrer, proxy content and header lengths for
 * each direction, transfer timings, route and status strings, and bytes moved. Each property only
 * reads or writes its backing field. Every field declared here starts at an empty string, zero,
 * TimeSpan.Zero or a Blank/None placeholder. The class-level attributes name StatusCode, Referrer
 * and ClientIP as strings, so renaming one of those properties means editing the string too.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Sun One/iPlanet Webserver/Proxy")]
	[SummaryOriginDomain( "StatusCode", "Referrer" )]
	[FallbackSummary("User", "A combination of Username and Source IP)", new string[] { "[User]", "[ClientIP.ToString]" }, typeof( string ), "User" )]
	[Serializable]
	public class SunOneWebserverSchema : WebSchema
	{
		// Because of these defaults, a record filled from a short log line still reads back a
		// value for every property it never set.
		private string action = "";
		private string httpVersion = "";
		private int statusCode = 0;
		// Starts as IPHelper.Blank rather than null. The setter does no check, so it can still
		// store whatever it is given.
		private IPAddress clientIP = IPHelper.Blank;
		private WebAddress referrer = WebAddress.None;
		private string userAgent = "";
		private string vsid = "";
		// Lengths are named sender first, receiver second, as each DisplayName spells out:
		// ProxyClient is proxy to client, and RemoteProxy is remote to proxy. Client-to-proxy has
		// a header length but no content length field.
		private long proxyClientContentLength = 0;
		private long remoteProxyContentLength = 0;
		private long proxyRemoteContentLength = 0;
		private long clientProxyHeaderLength = 0;
		private long proxyClientHeaderLength = 0;
		private long proxyRemoteHeaderLength = 0;
		private long remoteProxyHeaderLength = 0;
		// ContentLength is its own value, not computed from the directional lengths above.
		private long contentLength = 0;
		// RemoteStatus is stored apart from StatusCode; nothing here links them or derives one
		// from the other.
		private int remoteStatus = 0;
		// Timings default to TimeSpan.Zero, so an absent timing and a zero-length transfer read
		// the same.
		private TimeSpan transferTimeTotal = TimeSpan.Zero;
		private TimeSpan transferTimeDNS = TimeSpan.Zero;
		private TimeSpan transferTimeCWait = TimeSpan.Zero;
		private TimeSpan transferTimeIWait = TimeSpan.Zero;
		private TimeSpan transferTimeFWait = TimeSpan.Zero;
		private string actualRoute = "";
		private string clientStatus = "";
		private string serverStatus = "";
		private string clientCacheStatus = "";
		// These byte counters are independent of the content and header lengths; no setter here
		// adjusts another field.
		private long bytesSent = 0;
		private long bytesReceived = 0;

		public SunOneWebserverSchema()
		{
			
		}

		public override object Clone() {throw new Exception( "The method or operation is not implemented." );}

		#region Properties
		#region Id
		// Stored as given, so the case and spelling of the method follow the log line.
		[Normalised, DisplayName( "HTTP Method"), ImageName("HTTPMethod"), Description("The requested command"), Basic]
		public string Action
		{
			get{return this.action;}
			set{this.action = value;}
		}

		[Normalised, DisplayName( "HTTP Version" ), ImageName( "Version" ), Description( "The version of HTTP used in the connection." )]
		public string HttpVersion
		{
			get{return this.httpVersion;}
			set{this.httpVersion = value;}
		}

		// The field default is 0, so a record whose line had no code reads 0.
		[Basic, DisplayName("Status Code"), ImageName("StatusCode"), Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int StatusCode
		{
			get{return this.statusCode;}
			set{this.statusCode = value;}
		}
		#endregion

		#region Source & Destination
		[Basic, DisplayName( "Source" ), ImageName( "Computer" ), Description( "This is the IP address of the client (remote host) which made the request to the server." )]
		public IPAddress ClientIP
		{
			get{return this.clientIP;}
			set{this.clientIP = value;}
		}

		// Referrer is a WebAddress, not a string; an unset referrer is WebAddress.None.
		[Basic, ImageName( "Site" ), Description( "This shows the refererring site for incoming Web records" )]
		public WebAddress Referrer
		{
			get{return this.referrer;}
			set{this.referrer = value;}
		}
		#endregion

		#region Content Data
		[Normalised, DisplayName( "User Agent" ), ImageName( "Agent" ), Description( "The identifying information that the client browser reports about itself." )]
		public string UserAgent
		{
			get{return this.userAgent;}
			set{this.userAgent = value;}
		}

		[Normalised, DisplayName( "Virtual Server ID" ), ImageName( "Id" ), Description( "The unique identifier for the virtual server." )]
		public string Vsid
		{
			get{return this.vsid;}
			set{this.vsid = value;}
		}

		// This and the next seven lengths all carry Ignore, Summable and ByteSize. They are long,
		// so counts above int's 2,147,483,647 fit.
		[Ignore, DisplayName( "Proxy to Client Content Length" ), Summable, ByteSize]
		public long ProxyClientContentLength
		{
			get{return this.proxyClientContentLength;}
			set{this.proxyClientContentLength = value;}
		}

		[Ignore, DisplayName( "Remote to Proxy Content Length" ), Summable, ByteSize]
		public long RemoteProxyContentLength
		{
			get{return this.remoteProxyContentLength;}
			set{this.remoteProxyContentLength = value;}
		}

		[Ignore, DisplayName( "Proxy to Remote Content Length" ), Summable, ByteSize]
		public long ProxyRemoteContentLength
		{
			get{return this.proxyRemoteContentLength;}
			set{this.proxyRemoteContentLength = value;}
		}

		[Ignore, DisplayName( "Client to Proxy Header Length" ), Summable, ByteSize]
		public long ClientProxyHeaderLength
		{
			get{return this.clientProxyHeaderLength;}
			set{this.clientProxyHeaderLength = value;}
		}

		[Ignore, DisplayName( "Proxy to Client Header Length" ), Summable, ByteSize]
		public long ProxyClientHeaderLength
		{
			get{return this.proxyClientHeaderLength;}
			set{this.proxyClientHeaderLength = value;}
		}

		[Ignore, DisplayName( "Proxy to Remote Header Length" ), Summable, ByteSize]
		public long ProxyRemoteHeaderLength
		{
			get{return this.proxyRemoteHeaderLength;}
			set{this.proxyRemoteHeaderLength = value;}
		}

		[Ignore, DisplayName( "Remote to Proxy Header Length" ), Summable, ByteSize]
		public long RemoteProxyHeaderLength
		{
			get{return this.remoteProxyHeaderLength;}
			set{this.remoteProxyHeaderLength = value;}
		}

		[Ignore, DisplayName( "Content Length" ), Summable, ByteSize]
		public long ContentLength
		{
			get{return this.contentLength;}
			set{this.contentLength = value;}
		}

		[DisplayName( "Remote Status" ), ImageName( "Version" ), Description( "The status of the remote access." )]
		public int RemoteStatus
		{
			get{return this.remoteStatus;}
			set{this.remoteStatus = value;}
		}
		#endregion

		#region Performance Data
		// TransferTimeTotal is the only timing without Ignore. Its parts below are stored
		// separately, and nothing here checks that they add up to it.
		[Summable, DisplayName( "Transfer Time" )]
		public TimeSpan TransferTimeTotal
		{
			get{return this.transferTimeTotal;}
			set{this.transferTimeTotal = value;}
		}

		[Ignore, Summable, DisplayName( "DNS Time" )]
		public TimeSpan TransferTimeDNS
		{
			get{return this.transferTimeDNS;}
			set{this.transferTimeDNS = value;}
		}

		[Ignore, Summable, DisplayName( "Connection Wait Time" )]
		public TimeSpan TransferTimeCWait
		{
			get{return this.transferTimeCWait;}
			set{this.transferTimeCWait = value;}
		}

		[Ignore, Summable, DisplayName( "Initial Wait Time" )]
		public TimeSpan TransferTimeIWait
		{
			get{return this.transferTimeIWait;}
			set{this.transferTimeIWait = value;}
		}

		[Ignore, Summable, DisplayName( "Full Wait Time" )]
		public TimeSpan TransferTimeFWait
		{
			get{return this.transferTimeFWait;}
			set{this.transferTimeFWait = value;}
		}

		[Normalised, DisplayName( "Actual Route" ), ImageName( "Network" ), Description( "The route the data took to reach its destination." )]
		public string ActualRoute
		{
			get{return this.actualRoute;}
			set{this.actualRoute = value;}
		}
		#endregion

		#region Status
		// Client, server and cache status are free text, not enums, so any value from the log is
		// accepted.
		[Normalised, DisplayName( "Client Status" ), ImageName( "Computer" ), Description( "Indicates the status of the client." )]
		public string ClientStatus
		{
			get{return this.clientStatus;}
			set{this.clientStatus = value;}
		}

		[Normalised, DisplayName( "Server Status" ), ImageName( "Server" ), Description( "Indicates the status of the server." )]
		public string ServerStatus
		{
			get{return this.serverStatus;}
			set{this.serverStatus = value;}
		}

		[Normalised, DisplayName( "Cache Status" ), ImageName( "Cached" ), Description( "Indicates the status of the cached data." )]
		public string ClientCacheStatus
		{
			get{return this.clientCacheStatus;}
			set{this.clientCacheStatus = value;}
		}
		#endregion

		#region Transferred
		// Unlike the directional lengths, BytesSent and BytesReceived carry Basic and no Ignore.
		[Basic, Summable, DisplayName( "Bytes Sent" ), ByteSize]
		public long BytesSent
		{
			get{return bytesSent;}
			set{this.bytesSent = value;}
		}

		[Basic, Summable, DisplayName( "Bytes Received" ), ByteSize]
		public long BytesReceived
		{
			get{return bytesReceived;}
			set{this.bytesReceived = value;}
		}
		#endregion
		#endregion
	}
}
