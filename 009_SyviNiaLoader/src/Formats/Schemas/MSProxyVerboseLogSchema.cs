/*
 * Holds one verbose proxy log entry as web request properties on top of WebSchema: endpoints,
 * client and server names, method, MIME type, byte counts, timing and status code. Each property
 * is a plain accessor over a private field, and every field starts non-null, with both endpoints
 * at IPHelper.Blank and port 0. Two class attributes refer to members by name strings:
 * SummaryOriginDomain lists ObjectMime, ResultCode and ReferringServer, and FallbackSummary reads
 * User and the SourceIPPort address. Those names, and the endpoint type, must stay in step with
 * the strings.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Avirt MS Proxy Verbose Log")]
	[SummaryOriginDomain("ObjectMime", "ResultCode", "ReferringServer")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
	public class MSProxyVerboseLogSchema : WebSchema, ICloneable
	{
		// Stored as an int with no unit given by the type; zero stands both for unset and for a
		// real zero.
		private int processingTime = 0;
		// Byte counts are ints, so each holds at most 2,147,483,647, roughly 2 GiB per entry,
		// unlike the long sizes in the mail schemas.
		private int bytesSent = 0;
		private int bytesReceived = 0;
		// HTTP status codes use the three-digit range 100 to 599, so an unchanged default of 0
		// never looks like a parsed code.
		private int resultCode = 0;

		// Address and port travel together in one IPEndPoint. The FallbackSummary path goes
		// through its Address, so this must stay an IPEndPoint under this name.
		private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private string userAgent = "";
		private string authorizationStatus = "";
		private string service = "";
		private string server = "";
		private string protocol = "";
		private string referringServer = "";
		private string siteName = "";
		private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
		// Backs the property displayed as HTTP Method; code reaches it by the name Operation, not
		// by its display name.
		private string operation = "";
		private string transport = "";
		private string objectMime = "";
		private string objectSource = "";

		public MSProxyVerboseLogSchema()
			: base()
		{
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		public IPEndPoint SourceIPPort
		{
			get { return this.sourceIPPort; }
			set { this.sourceIPPort = value; }
		}

		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return this.userAgent; }
			set { this.userAgent = value; }
		}

		[Normalised]
		[DisplayName("Authorization Status")]
		[ImageName("AuthStatus")]
		[Description("States if the hit was allowed or not")]
		[Basic]
		public string AuthorizationStatus
		{
			get { return this.authorizationStatus; }
			set { this.authorizationStatus = value; }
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

		[Normalised]
		[ImageName("Server")]
		[Description("The name of the server involved")]
		public string Server
		{
			get { return this.server; }
			set { this.server = value; }
		}

		[Normalised]
		[DisplayName("Referring Server")]
		[Description("The server that referred the hit")]
		[Basic]
		[ImageName("Server")]
		public string ReferringServer
		{
			get { return this.referringServer; }
			set { this.referringServer = value; }
		}

		[Normalised]
		[DisplayName("Sitename")]
		[Description("The name of the site domain")]
		[Basic]
		[ImageName("SiteDomain")]
		public string SiteName
		{
			get { return this.siteName; }
			set { this.siteName = value; }
		}

		[Basic]
		[ImageName("Computer")]
		[DisplayName("Destination")]
		public IPEndPoint DestinationIPPort
		{
			get { return this.destinationIPPort; }
			set { this.destinationIPPort = value; }
		}

		[Summable]
		[DisplayName("Processing Time")]
		public int ProcessingTime
		{
			get { return this.processingTime; }
			set { this.processingTime = value; }
		}

		[ByteSize]
		[DisplayName("Bytes Sent")]
		[Summable]
		[Basic]
		public int BytesSent
		{
			get { return this.bytesSent; }
			set { this.bytesSent = value; }
		}

		[ByteSize]
		[DisplayName("Bytes Received")]
		[Summable]
		[Basic]
		public int BytesReceived
		{
			get { return this.bytesReceived; }
			set { this.bytesReceived = value; }
		}

		[Normalised]
		[Description("The transfer protocol used")]
		[Basic]
		[ImageName("Protocol")]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[Normalised]
		[ImageName("ProtocolApplication")]
		[Description("How the data was transported")]
		public string Transport
		{
			get { return this.transport; }
			set { this.transport = value; }
		}

		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The method used by the client.")]
		[Basic]
		public string Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		[Normalised]
		[DisplayName("Object MIME")]
		[ImageName("MIMEObject")]
		[Description("The MIME type used")]
		[Basic]
		public string ObjectMime
		{
			get { return this.objectMime; }
			set { this.objectMime = value; }
		}

		[Normalised]
		[DisplayName("Object Source")]
		[ImageName("MIMEObject")]
		[Description("The source of the object")]
		public string ObjectSource
		{
			get { return this.objectSource; }
			set { this.objectSource = value; }
		}

		// ResultCode is one of the three names listed in SummaryOriginDomain, so renaming it
		// leaves that attribute string stale.
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status code that the server sends back to the client.")]
		public int ResultCode
		{
			get { return this.resultCode; }
			set { this.resultCode = value; }
		}
	}
}
