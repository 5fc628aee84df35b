using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fields and patterns to use when NetCache's Squid log format is detected
	/// </summary>
	[Serializable]
	[DisplayName ( "NetCache Squid Log Format" )]
	[FallbackSummary ( "User", "Combination of User and Source IP", new string[] { "[User]", "[ClientIP.ToString]" } )]
	public class NetCacheSquidFormatSchema : WebSchema
	{
		private int httpStatusCode = 0;

		private TimeSpan duration = TimeSpan.Zero;
		// Here the client is a bare IPAddress, while the W3C schema uses an IPEndPoint that also
		// carries a port.
		private IPAddress clientIP = IPHelper.Blank;
		private string cacheResultCode = "";
		private string httpMethod = "";
		private string peerStatus = "";
		private string peerHost = "";
		private string status = "";

		public NetCacheSquidFormatSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		#region Accessors
		
		/// <summary>
		/// This is the duration spent replying the request
		/// </summary>
		[Summable]
		[Basic]
		public TimeSpan Duration
		{
			// Summable, so reports add these spans together across lines.
			get { return duration; }
			set { duration = value; }
		}

		/// <summary>
		/// This is the IP address of the client (remote host) which made the request to the server.
		/// </summary>
		[Basic]
		[DisplayName( "Source" )]
		[ImageName( "Computer" )]
		[Description( "This is the IP address of the client (remote host) which made the request to the server." )]
		public IPAddress ClientIP
		{
			get { return clientIP; }
			set { clientIP = value; }
		}

		/// <summary>
		/// This is the result code of the cache
		/// </summary>
		[Normalised]
		[DisplayName( "Cache Result Code" )]
		[ImageName( "Cached" )]
		[Description( "How the request was handled" )]
		public string CacheResultCode
		{
			// Normalised, together with HTTPMethod, PeerStatus and Status.
			get { return cacheResultCode; }
			set { cacheResultCode = value; }
		}

		/// <summary>
		/// This is the status code of the HTTP request
		/// </summary>
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description( "The status is the numeric code indicating the success or failure of the HTTP request." )]
		public int HTTPStatusCode
		{
			// A code of 0 means no status was read from the line.
			get { return httpStatusCode; }
			set { httpStatusCode = value; }
		}

		/// <summary>
		/// This is the type of HTTP method used
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName( "HTTP Method" )]
		[ImageName( "HTTPMethod" )]
		[Description( "The requested command" )]
		public string HTTPMethod
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}

		/// <summary>
		/// This is the status of the peer.
		/// </summary>
		[Normalised]
		[DisplayName( "Peer Status" )]
		public string PeerStatus
		{
			get { return peerStatus; }
			set { peerStatus = value; }
		}

		/// <summary>
		/// This is the host of the peer
		/// </summary>
		[DisplayName( "Peer Host" )]
		[ImageName( "Server" )]
		public string PeerHost
		{
			get { return peerHost; }
			set { peerHost = value; }
		}

		/// <summary>
		/// This is the status.
		/// </summary>
		[Normalised]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
		#endregion
	}
}
