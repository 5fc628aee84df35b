/*
 * Holds one parsed Squid ICAP log record as a flat set of private fields, each exposed through a
 * plain get/set property whose attributes carry its display name, icon, description and flags.
 * Every field starts at a non-null default (empty string, TimeSpan.Zero, DateTime.MinValue,
 * IPAddress.Any or WebAddress.None), so a record whose line lacked a value reads back as that
 * default. Setters store whatever they are given without checks, so the code that fills the record
 * decides what each field holds. Remote is the one derived property: it reads the host name and IP
 * fields and has no setter of its own.
 */
using System;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{

	#region Squid ICAP Log Format
	/// <summary>
	/// The strings in SummaryOriginDomain and FallbackSummary, such as Status, Referrer and
	/// [Remote], match property names only as text, so renaming those properties leaves the
	/// attribute arguments naming members the compiler does not check.
	/// </summary>
	[DisplayName("Squid ICAP Log Format")]
	[SummaryOriginDomain("Status", "Referrer")]
	[FallbackSummary("User", "Combination of Username and Source IP", new[] { "[User]", "[Remote]" }, typeof(string), "User")]
	[Serializable()]
	public class SquidICAPFormatSchema : WebSchema, ICloneable
	{
		#region Private Variables
		// Backs Status; statusCode below is a separate field behind StatusCode, so setting one
		// never changes the other.
		private int status;
		private int statusCode;
		private long contentLength;
		private TimeSpan elapsed = TimeSpan.Zero;
		private IPAddress remoteHostIP = IPAddress.Any;
		// Empty by default, which makes Remote fall back to the IP text until a name is assigned.
		private string remoteHostName = "";
		private string code = "";
		private string method = "";
		private string peerStatus = "";
		private string peerHost = "";
		private string type = "";
		private string accept = "";
		// Starts as WebAddress.None rather than null, so Referrer can be read on any freshly built
		// record.
		private WebAddress referrer = WebAddress.None;
		private string accept_Language = "";
		private string userAgent = "";
		private string accept_Encoding = "";
		// A date that is never assigned stays at DateTime.MinValue; the same holds for anotherDate
		// below.
		private DateTime modified_Date = DateTime.MinValue;
		private string if_None_Match = "";
		private string host = "";
		private string proxy_Connection = "";
		private string pragma = "";
		private string httpVersion = "";
		private string resp_message = "";
		private string server = "";
		private string mime_Version = "";
		private DateTime anotherDate = DateTime.MinValue;
		private string type2 = "";
		private string x_Squid_Error = "";
		private string vary = "";
		private string content_Language = "";
		private string icap_Resp_Server = "";
		private string icap_Connection = "";
		private string icap_ISTag = "";
		private string cookie = "";
		private string etag = "";
		private string accept_Ranges = "";
		private string content_Encoding = "";
		private string cache_Control = "";
		// Both timings start at TimeSpan.Zero, so a record that never receives them adds nothing
		// when these values are totalled.
		private TimeSpan remote_time = TimeSpan.Zero;
		private TimeSpan icap_time = TimeSpan.Zero;
		#endregion

		#region Constructor
		// Does nothing beyond the field initialisers above, which already give every field its
		// default.
		public SquidICAPFormatSchema()
		{
		}

		#endregion

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Summable()]
		[DisplayName("Duration")]
		[Description("The length of time the record took.")]
		public TimeSpan Elapsed
		{
			get { return elapsed; }
			set { elapsed = value; }
		}
		// Feeds Remote only when RemoteHostName is empty or null.
		[Hidden()]
		public IPAddress RemoteHostIP
		{
			get { return remoteHostIP; }
			set { remoteHostIP = value; }
		}
		// RemoteHostName takes priority over RemoteHostIP in Remote whenever it holds non-empty
		// text.
		[Hidden()]
		[Normalised("Address")]
		public string RemoteHostName
		{
			get { return remoteHostName; }
			set { remoteHostName = value; }
		}
		// Remote is read-only and derived: to change what it shows, set RemoteHostName or
		// RemoteHostIP.
		[Basic()]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public string Remote
		{
			get
			{
				if ((remoteHostName != "") && (remoteHostName != null) )
				{
					return remoteHostName;
				}
				else
				{
					// IPAddress.ToString gives dotted text for IPv4 and colon form for IPv6
					// addresses.
					return remoteHostIP.ToString();
				}
			}
		}
		[Normalised()]
		[DisplayName("Result Code")]
		[ImageName("Success")]
		[Description("This describes if the request was a cache hit or miss, and if the object was refreshed.")]
		public string Code
		{
			get { return code; }
			set { code = value; }
		}
		// Status and StatusCode are independent ints; both stay at 0 until assigned.
		[Basic()]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status code that the server sends back to the client.")]
		public int Status
		{
			get { return status; }
			set { status = value; }
		}
		[Basic()]
		[Normalised()]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The method used by the client.")]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}
		[Normalised()]
		[DisplayName("Peer Status")]
		[ImageName("Cached")]
		[Description("A status code that explains how the request was forwarded, either to your peer (neighbor) caches, or directly to the origin server.")]
		public string PeerStatus
		{
			get { return peerStatus; }
			set { peerStatus = value; }
		}
		[Normalised()]
		[DisplayName("Peer Host")]
		[ImageName("Computer")]
		[Description("The host where the request was forwarded to.")]
		public string PeerHost
		{
			get { return peerHost; }
			set { peerHost = value; }
		}
		[Normalised()]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}
		[Normalised()]
		[ImageName("Rule")]
		[Description("The accept filter that was matched.")]
		public string Accept
		{
			get { return accept; }
			set { accept = value; }
		}
		// Referrer is a WebAddress, not a string, so callers assign an address object rather than
		// raw text.
		[Basic()]
		[ImageName("Site")]
		[Description("This shows the refererring site for incoming Web records")]
		public WebAddress Referrer
		{
			get { return referrer; }
			set { referrer = value; }
		}
		[Normalised()]
		[DisplayName("Accept Language")]
		[Description("The language used in the request.")]
		public string Accept_Language
		{
			get { return accept_Language; }
			set { accept_Language = value; }
		}
		[Normalised()]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}
		[Normalised()]
		[DisplayName("Accept Encoding")]
		[Description("The encoding used in the request.")]
		public string Accept_Encoding
		{
			get { return accept_Encoding; }
			set { accept_Encoding = value; }
		}
		// Modified_Date takes a DateTime with no parsing here; a date read as text must be
		// converted before assignment.
		[Ignore()]
		[ExcludeAutoAnalysis()]
		[Description("The datetime stamp of the last modified date.")]
		public DateTime Modified_Date
		{
			get { return modified_Date; }
			set { modified_Date = value; }
		}
		[Normalised()]
		public string If_None_Match
		{
			get { return if_None_Match; }
			set { if_None_Match = value; }
		}
		[Normalised()]
		[ImageName("Computer")]
		[Description("The host where the request was forwarded to.")]
		public string Host
		{
			get { return host; }
			set { host = value; }
		}
		[Normalised()]
		[Description("The connection state to the proxy.")]
		public string Proxy_Connection
		{
			get { return proxy_Connection; }
			set { proxy_Connection = value; }
		}
		[Normalised()]
		[ImageName("Cached")]
		[Description("Whether the hit was cached or not.")]
		public string Pragma
		{
			get { return pragma; }
			set { pragma = value; }
		}
		[Normalised()]
		[DisplayName("HTTP Version")]
		[ImageName("Version")]
		[Description("The version of HTTP used in the connection.")]
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}
		// Labelled Status Code 2 and flagged Ignore, unlike the Basic Status above; the two share
		// no storage.
		[Ignore()]
		[DisplayName("Status Code 2")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int StatusCode
		{
			get { return statusCode; }
			set { statusCode = value; }
		}
		[Ignore()]
		[Normalised()]
		[DisplayName("Response Message")]
		[ImageName("Message")]
		[Description("The response message.")]
		public string Resp_message
		{
			get { return resp_message; }
			set { resp_message = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Application")]
		[Description("The name of the squid Server.")]
		public string Server
		{
			get { return server; }
			set { server = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Version")]
		[Description("The version of MIME used.")]
		public string Mime_Version
		{
			get { return mime_Version; }
			set { mime_Version = value; }
		}
		// AnotherDate and Modified_Date are separate fields with the same default, so a missing
		// value in one tells nothing about the other.
		[Ignore()]
		[ExcludeAutoAnalysis()]
		[DisplayName("Date2")]
		[Description("The datetime stamp of the hit.")]
		public DateTime AnotherDate
		{
			get { return anotherDate; }
			set { anotherDate = value; }
		}
		[Ignore()]
		[Normalised()]
		[DisplayName("Content Type 2")]
		[ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string Type2
		{
			get { return type2; }
			set { type2 = value; }
		}
		// A long, so content sizes beyond int.MaxValue (about 2.1 GB) still fit.
		[Ignore()]
		[Summable()]
		[ExcludeAutoAnalysis()]
		[DisplayName("Content Length")]
		[Description("The length of the content component of the transmitted message from the server to the client")]
		public long ContentLength
		{
			get { return contentLength; }
			set { contentLength = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Event")]
		[Description("The squid error that occurred.")]
		public string X_Squid_Error
		{
			get { return x_Squid_Error; }
			set { x_Squid_Error = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Message")]
		[Description("The Vary HTTP header.")]
		public string Vary
		{
			get { return vary; }
			set { vary = value; }
		}
		[Ignore()]
		[Normalised()]
		[DisplayName("Content Language")]
		[Description("The language used in the content data.")]
		public string Content_Language
		{
			get { return content_Language; }
			set { content_Language = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Server")]
		[Description("The ICAP server.")]
		public string Icap_Resp_Server
		{
			get { return icap_Resp_Server; }
			set { icap_Resp_Server = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Message")]
		[Description("The ICAP connection type.")]
		public string Icap_Connection
		{
			get { return icap_Connection; }
			set { icap_Connection = value; }
		}
		[Ignore()]
		[Normalised()]
		[ImageName("Id")]
		[Description("The ISTag.")]
		public string Icap_ISTag
		{
			get { return icap_ISTag; }
			set { icap_ISTag = value; }
		}
		[Ignore()]
		[Message()]
		[Normalised()]
		[ImageName("MIMEObject")]
		[Description("Cookie UID.")]
		public string Cookie
		{
			get { return cookie; }
			set { cookie = value; }
		}
		[Ignore()]
		[Message()]
		[Normalised()]
		[ImageName("Id")]
		public string Etag
		{
			get { return etag; }
			set { etag = value; }
		}
		[Ignore()]
		[Normalised()]
		public string Accept_Ranges
		{
			get { return accept_Ranges; }
			set { accept_Ranges = value; }
		}
		[Ignore()]
		[Normalised()]
		public string Content_Encoding
		{
			get { return content_Encoding; }
			set { content_Encoding = value; }
		}
		[Ignore()]
		[Normalised()]
		public string Cache_Control
		{
			get { return cache_Control; }
			set { cache_Control = value; }
		}
		// Remote_time and Icap_time are kept apart from Elapsed; none of the three is computed
		// from the others.
		[Ignore()]
		[ExcludeAutoAnalysis()]
		[Summable()]
		[Description("The remote length of time.")]
		public TimeSpan Remote_time
		{
			get { return remote_time; }
			set { remote_time = value; }
		}
		[Ignore()]
		[ExcludeAutoAnalysis()]
		[Summable()]
		[Description("The ICAP length of time.")]
		public TimeSpan Icap_time
		{
			get { return icap_time; }
			set { icap_time = value; }
		}
	}

	#endregion

}
