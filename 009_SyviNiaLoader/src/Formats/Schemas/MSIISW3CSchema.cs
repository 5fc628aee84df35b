using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one MSIISW3 C log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("MSIISW3 C")]
	public class MSIISW3CSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value, so an unfilled field reads as blank rather
		/// than null.
		/// </summary>
		private string clientHost = "";
		private IPAddress clientIP = IPHelper.Blank;
		private string serviceName = "";
		private string serverName = "";
		/// <summary>
		/// IPHelper.BlankEndPoint stands for a line without server address and port.
		/// </summary>
		private IPEndPoint serverIPPort = IPHelper.BlankEndPoint;
		private string httpMethod = "";
		/// <summary>
		/// Stays 0 when the line leaves it out.
		/// </summary>
		private int connectionID = 0;
		/// <summary>
		/// 0 is outside the HTTP range 100 to 599, so it marks a status the line did not give.
		/// </summary>
		private int statusCode = 0;
		/// <summary>
		/// Held as long, so an unsigned 32-bit code up to 4,294,967,295 keeps its value instead of
		/// turning negative.
		/// </summary>
		private long win32Status = 0;
		/// <summary>
		/// Byte counts are long, so values past 2,147,483,647 still fit.
		/// </summary>
		private long bytesSent = 0;
		private long bytesReceived = 0;
		/// <summary>
		/// Stays TimeSpan.Zero when the line gives no time taken.
		/// </summary>
		private TimeSpan timeTaken = TimeSpan.Zero;
		private string protoVersion = "";
		private string host = "";
		private string cookie = "";
		private string protoStatus = "";
		private string userAgent = "";
		/// <summary>
		/// WebAddress.None rather than null marks a line without a referrer.
		/// </summary>
		private WebAddress referrer = WebAddress.None;
		/// <summary>
		/// Starts as IPHelper.Blank, kept apart from ClientIP, so a line without this header still
		/// has both fields set.
		/// </summary>
		private IPAddress originalIP = IPHelper.Blank;
		private string originalIPHeader = "";

		public MSIISW3CSchema()
		{
		}

		[DisplayName("Client Host")]
		[Normalised]
		public string ClientHost
		{
			get { return this.clientHost; }
			set { this.clientHost = value; }
		}

		[DisplayName("Client IP")]
		[Normalised]
		public IPAddress ClientIP
		{
			get { return this.clientIP; }
			set { this.clientIP = value; }
		}

		[DisplayName("Service Name")]
		[Normalised]
		public string ServiceName
		{
			get { return this.serviceName; }
			set { this.serviceName = value; }
		}

		[DisplayName("Server Name")]
		[Normalised]
		public string ServerName
		{
			get { return this.serverName; }
			set { this.serverName = value; }
		}

		[DisplayName("Server IP Port")]
		public IPEndPoint ServerIPPort
		{
			// IPEndPoint is a class, so the getter returns the stored object itself. Changing its
			// Address or Port changes this record.
			get { return this.serverIPPort; }
			set { this.serverIPPort = value; }
		}

		[DisplayName("Http Method")]
		[Normalised]
		public string HttpMethod
		{
			get { return this.httpMethod; }
			set { this.httpMethod = value; }
		}

		[DisplayName("Connection ID")]
		public int ConnectionID
		{
			get { return this.connectionID; }
			set { this.connectionID = value; }
		}

		[DisplayName("Status Code")]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		[DisplayName("Win32 Status")]
		public long Win32Status
		{
			get { return this.win32Status; }
			set { this.win32Status = value; }
		}

		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get { return this.bytesSent; }
			set { this.bytesSent = value; }
		}

		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get { return this.bytesReceived; }
			set { this.bytesReceived = value; }
		}

		[DisplayName("Time Taken")]
		public TimeSpan TimeTaken
		{
			get { return this.timeTaken; }
			set { this.timeTaken = value; }
		}

		[DisplayName("Proto Version")]
		[Normalised]
		public string ProtoVersion
		{
			get { return this.protoVersion; }
			set { this.protoVersion = value; }
		}

		[Normalised]
		public string Host
		{
			get { return this.host; }
			set { this.host = value; }
		}

		[Normalised]
		public string Cookie
		{
			get { return this.cookie; }
			set { this.cookie = value; }
		}

		[DisplayName("Proto Status")]
		[Normalised]
		public string ProtoStatus
		{
			get { return this.protoStatus; }
			set { this.protoStatus = value; }
		}

		[DisplayName("User Agent")]
		[Normalised]
		public string UserAgent
		{
			get { return this.userAgent; }
			set { this.userAgent = value; }
		}

		[Normalised]
		public WebAddress Referrer
		{
			get { return this.referrer; }
			set { this.referrer = value; }
		}

		[DisplayName("Original IP")]
		[Normalised]
		public IPAddress OriginalIP
		{
			get { return this.originalIP; }
			set { this.originalIP = value; }
		}

		[DisplayName("Original IP Header")]
		[Normalised]
		public string OriginalIPHeader
		{
			get { return this.originalIPHeader; }
			set { this.originalIPHeader = value; }
		}
	}
}
