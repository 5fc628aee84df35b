/*
 * Holds one web server access-log record on top of WebSchema. It covers client and remote
 * addresses, host, protocol, method, port, status code, user id, server, duration, thread name,
 * referrer, user agent and five pattern-token fields. Properties are plain field wrappers.
 * SetDefaults is the only method with logic: it puts every field of this class, plus the inherited
 * DateTime, Site, Size and User, back to a blank state. The fallback summary joins User with
 * SourceIP.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
	[DisplayName("Tomcat Access Log")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" })]
    [SummaryOriginDomain("StatusCode", "Referrer")]
    public class TomcatAccessLogSchema : WebSchema
	{
		private IPAddress remoteIP = IPHelper.Blank;
		private IPAddress sourceIP = IPHelper.Blank;
		private string remoteHost = "";
		private string protocol = "";
		private string httpMethod = "";
		// Has no initialiser, so PortNumber and StatusCode start at the int default of 0, the same
		// value SetDefaults writes back.
		private int portNumber;
		private int statusCode;
		private string id = "";
		private string server = "";
		// new TimeSpan() equals TimeSpan.Zero, so a fresh record and one reset by SetDefaults both
		// report zero duration.
		private TimeSpan duration= new TimeSpan();
		private string threadName = "";
		// Starts as WebAddress.None, but SetDefaults writes WebAddress.Invalid. A new instance and
		// a reset one therefore differ in Referrer, and so does any check that compares against
		// one of these two values.
		private WebAddress referrer = WebAddress.None;
		private string userAgent = "";

		private string incomingReguestHeaders = "";
		private string outgoingResponseHeaders = "";
		private string specificRequestCookie = "";
		private string servletRequest = "";
		private string httpSession = "";


		public TomcatAccessLogSchema()
		{		
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}




		
		[DisplayName("Remote IP")]
		[ImageName("Computer")]
		[Description("This is the remote IP address which made the request to the server.")]
		public IPAddress RemoteIP
		{
			get
			{
				return remoteIP;
			}
			set
			{
				remoteIP = value;
			}
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address which made the request to the server.")]
		public IPAddress SourceIP
		{
			get
			{
				return sourceIP;
			}
			set
			{
				sourceIP = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Remote Host")]
		[ImageName("Computer")]
		[Description("The name of the remote host computer.")]
		public string RemoteHost
		{
			get
			{
				return remoteHost;
			}
			set
			{
				remoteHost = value;
			}
		}

		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol service used by the device that generated the hit")]
		public string Protocol
		{
			get
			{
				return protocol;
			}
			set
			{
				protocol = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The method used by the client.")]
		public string HttpMethod
		{
			get
			{
				return httpMethod;
			}
			set
			{
				httpMethod = value;
			}
		}

		[DisplayName("Port Number")]
		[ImageName("Port")]
		[Description("Local port on which this request was received")]
		public int PortNumber
		{
			get
			{
				return portNumber;
			}
			set
			{
				portNumber = value;
			}
		}

		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status code that the server sends back to the client.")]
		public int StatusCode
		{
			// Numeric here, unlike the string status of the other web schemas, so 0 is the only
			// marker for a missing code.
			get
			{
				return statusCode;
			}
			set
			{
				statusCode = value;
			}
		}

		[Message]
		[DisplayName("User_ID")]
		[ImageName("Id")]
		[Description("The identifier for the user that created the hit.")]
		public string ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		[Normalised]
		[ImageName("Server")]
		[Description("The name of the server involved")]
		public string Server
		{
			get
			{
				return server;
			}
			set
			{
				server = value;
			}
		}

		[Basic]
		[Summable]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}
			set
			{
				duration = value;
			}
		}

		[Normalised]
		[DisplayName("Thread name") ]
		[ImageName("Event")]
		[Description("The current request thread name (can compare later with stacktraces)")]
		public string ThreadName
		{
			get
			{
				return threadName;
			}
			set
			{
				threadName = value;
			}
		}

		[Basic]
		[ImageName("Site")]
		[Description("The site that the client reports having been referred from.")]
		public WebAddress Referrer
		{
			get
			{
				return referrer;
			}
			set
			{
				referrer = value;
			}
		}

		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get
			{
				return userAgent;
			}
			set
			{
				userAgent = value;
			}
		}


		// Stores the header value as raw text. If a line carries several headers, they stay in one
		// string with no splitting here.
		[DisplayName("Incoming Request Headers")]
		[Description("%{xxx}i for incoming request headers")]
		public string IncomingReguestHeaders
		{
			get
			{
				return incomingReguestHeaders;
			}
			set
			{
				incomingReguestHeaders = value;
			}
		}

		[DisplayName("Outgoing Response Headers")]
		[Description("%{xxx}o for outgoing response headers")]
		public string OutgoingResponseHeaders
		{
			get
			{
				return outgoingResponseHeaders;
			}
			set
			{
				outgoingResponseHeaders = value;
			}
		}

		[DisplayName("Specific Request Cookie")]
		[Description("%{xxx}c for a specific request cookie")]
		public string SpecificRequestCookie
		{
			get
			{
				return specificRequestCookie;
			}
			set
			{
				specificRequestCookie = value;
			}
		}

		[DisplayName("Servlet Request")]
		[Description("%{xxx}r xxx is an attribute in the ServletRequest")]
		public string ServletRequest
		{
			get
			{
				return servletRequest;
			}
			set
			{
				servletRequest = value;
			}
		}

		[DisplayName("Http Session")]
		[Description("%{xxx}s xxx is an attribute in the HttpSession")]
		public string HttpSession
		{
			get
			{
				return httpSession;
			}
			set
			{
				httpSession = value;
			}
		}



		#region Public methods

		// Assigns through the properties rather than the fields, so any logic in an inherited
		// setter also runs on reset.
		public void SetDefaults()
		{

			// Stamps the record with the local clock at reset time, not with a parsed value. A
			// caller that never overwrites DateTime keeps the reset moment.
			DateTime = DateTime.Now;
			// Inherited members DateTime, Site, Size and User are reset along with this class's
			// own fields.
			Site = WebAddress.Invalid;
			Referrer = WebAddress.Invalid;
			Size = 0;
			User = "";
			ID = "";
			RemoteHost = "";

			Duration = TimeSpan.Zero;

			Protocol = "";
			HttpMethod = "";
			StatusCode = 0;
			Server = "";
			ThreadName = "";
			UserAgent = "";
			IncomingReguestHeaders = "";
			OutgoingResponseHeaders = "";
			SpecificRequestCookie = "";
			ServletRequest = "";
			HttpSession = "";

			PortNumber = 0;

			// Both addresses go back to IPHelper.Blank, matching their field initialisers, so
			// after a reset they equal a new instance's values.
			SourceIP = IPHelper.Blank;
			RemoteIP = IPHelper.Blank;
		}
		#endregion Public methods		
	}
}
