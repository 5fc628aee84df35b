using System;
using System.IO;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/*
File formats are:
1) W3C:
#Fields: c-ip cs-username s-ip cs-method cs-version cs-uri cs-uri-stem cs-uri-query cs-uri-scheme c-port c-useragent sc-bytes cs-bytes sc-status sc-substatus cs-host cs-uri-port sc-transferred-bytes s-object-source s-cache-info s-result-code s-action s-svcinfo s-unhealthycode rule client-v2 cs-version-v2 s-hostname date time s-svcname tm-processing s-nat-address s-request-processing c-protocol x-method x-data-processing x-session-size x-header-size x-cache-size x-header-client x-header-mime x-srctype x-destination-name x-destination-value s-network x-http-content-length x-http-content-encoding x-Server-Certificate-Info

2) NCSA:
cs-ip cs-username s-ip time cs-method cs-uri cs-version s-result-code sc-bytes client-v2 cs-version-v2 s-hostname rule cs-host srcport cs-useragent s-svcname protocol operation tm-processing s-nat-address x-request-processing sc-impactbytes s-svcinfo s-cache-info s-transferred-bytes s-request-processing c-protocol x-method x-data-processing x-session-size x-header-size x-cache-size x-header-client x-header-mime x-srctype x-destination-name x-destination-value s-network s-object-source x-fwserror x-domaincategory x-domaincategoryinfo s-ipsscanresult x-NIS-app-proto x-NIS-info destport x-server-cert-info

3) FTP (FTP40):
#Fields: c-ip cs-username s-ip date time cs-method cs-uri cs-uri-stem cs-uri-query cs-uri-scheme c-port cs-host sc-bytes cs-bytes sc-status s-hostname s-srcNetwork s-srcNetworkservice microsoft-fw-service microsoft-fw-rule microsoft-fw-action outbytes inbytes time-taken sc-ftp-command sc-win32status cs-bytes sc-bytes client-portNo dest-portNo cs-ip cs-username s-ip date time cs-method cs-uri cs-uri-stem cs-uri-query cs-uri-scheme c-port cs-host sc-bytes cs-bytes sc-status s-hostname s-srcNetwork s-srcNetworkservice microsoft-fw-service microsoft-fw-rule microsoft-fw-action outbytes inbytes time-taken sc-ftp-command sc-win32status cs-bytes sc-bytes client-portNo dest-portNo

	*/
	[Serializable]
	[DisplayName("Forefront TMG Web")]
	[SummaryOriginDomain("MimeType","ResultCode","UrlCategoryName","Referrer")]
	[FallbackSummary("User","Combination of User and Source IP", new string[] {"[User]", "[ClientIP.ToString]"}, typeof(string), "User")]
	[IPv6Format]
	public class MicrosoftFTMG2009WebSchema : WebSchema
	{


		// Starts at IPHelper.Blank rather than null, so a record whose log line has no client
		// address still yields a usable value for the "[ClientIP.ToString]" part of the fallback
		// User summary declared on the class.
		private System.Net.IPAddress clientIP = SyviNia.Library.IPHelper.Blank;
		private int clientAuthenticate = 0;
		private string userAgent = "";
		private string service = "";
		private string serverName = "";
		// WebAddress.None rather than null, so reports grouping on Referrer, one of the summary
		// origin domains, see an empty address instead of a missing one.
		private SyviNia.Library.WebAddress referrer = SyviNia.Library.WebAddress.None;
		private string destHost = "";
		// Same blank default as the client address, so destination grouping never meets a null
		// IPAddress.
		private System.Net.IPAddress destHostIP = IPHelper.Blank;
		// No initialiser, so this is 0 until a parser assigns it; 0 cannot be told apart from a
		// port that was never logged.
		private int destHostPort;
		// TimeSpan.Zero means no processing time was parsed, not an instant response.
		private System.TimeSpan processingTime = TimeSpan.Zero;
		// Both byte counters are long because a single transfer can pass the 2 GB limit of int;
		// they default to 0 and are summed across records.
		private long bytesrecvd;
		private long bytessent;
		private string protocol = "";
		private string transport = "";
		private string operation = "";
		private string mimeType = "";
		// The numeric object source is kept next to its string form, objectSourceStr; only the
		// string property is exposed for reporting.
		private int objectSource;
		private string objectSourceStr = "";
		// ResultCode is a plain int with no range checks; see the property description for how the
		// number ranges split between Win32, HTTP, Winsock and gateway codes.
		private int resultCode;
		private int cacheInfo;
		private string rule = "";
		// filterInfo backs the obsolete, hidden property, and filterInformation backs the one that
		// is reported; a parser that fills only the old one leaves the visible column empty.
		private string filterInfo = "";
		private string filterInformation = "";
		private string srcNetwork = "";
		private string dstNetwork = "";
		private int errorInfo;
		private string action = "";
		// DateTime.MinValue marks a record whose GMT time was never set; compare against it before
		// treating the value as a real log time.
		private DateTime gmtLogTime = DateTime.MinValue;
		private string authenticationServer = "";
		// Integer codes such as this one, the malware inspection ints and urlCategory feed only
		// obsolete, hidden properties; the string fields further down hold the names that reports
		// use.
		private int ipsScanResult;
		private string ipsSignature = "";
		private string threatName = "";
		private int malwareInspectionAction;
		private int malwareInspectionResult;
		// urlCategory and urlCategoryName are set independently, so nothing keeps the code and the
		// name in step.
		private int urlCategory = 0;
		private string urlCategoryName = "";
		private string urlCategorizationReason = "";
		private int malwareInspectionContentDeliveryMethod;
		private string uagArrayId = "";
		private int uagVersion = 0;
		private string uagModuleId = "";
		private int uagId = 0;
		private string uagSeverity = "";
		private string uagType = "";
		private string uagEventName = "";
		private string uagSessionId = "";
		private string uagTrunkName = "";
		private string uagServiceName = "";
		private int uagErrorCode = 0;
		// Zero means no inspection duration was logged.
		private TimeSpan malwareInspectionDuration = TimeSpan.Zero;
		private int malwareInspectionThreatLevel = 0;
		// Stored and shown as a raw int with no decoding of its value.
		private int internalServiceinfo = 0;
		private string nisApplicationProtocol = "";
		// Held as a string, not an IPAddress, so an empty or non-address value from the log is
		// kept as it is.
		private string natAddress = "";
		private string nisScanResult = "";
		private string malwareInspectionThreatLevelname = "";
		private string malwareInspectionActionName = "";
		private string malwareInspectionResultName = "";
		private string malwareInspectionContentDeliveryMethodName = "";


		/// <summary>
		/// default constructor
		/// </summary>
		public MicrosoftFTMG2009WebSchema() : base()
		{
		}

		/// <summary>
		/// source identity
		/// </summary>
		[BasicAttribute, DisplayName("Source IP"), ImageName("Computer"), Description("The IP address of the requesting client.")]
		public IPAddress ClientIP
		{
			// The accessors only pass values through with no validation, so a parser may assign
			// null and replace the blank default.
			get
			{
				return this.clientIP;
			}
			set
			{
				this.clientIP = value;
			}
		}

		/// <summary>
		/// user agent
		/// </summary>
		[BasicAttribute, Normalised, DisplayName("User Agent"), ImageName("Agent"), Description("The name and version of the client application sent in the HTTP User-Agent header.")]
		public string UserAgent
		{
			get
			{
				return this.userAgent;
			}
			set
			{
				this.userAgent = value;
			}
		}

		/// <summary>
		/// auth stats of the client
		/// </summary>
		[DisplayName("Authenticated Client"), ImageName("AuthStatus"), Description("Indicates whether the client has been authenticated with the Forefront TMG computer.")]
		public int ClientAuthenticate
		{
			get
			{
				return this.clientAuthenticate;
			}
			set
			{
				this.clientAuthenticate = value;
			}
		}

		/// <summary>
		/// the service and how it relates to the web device
		/// </summary>
		[Normalised, DisplayName("Service"), ImageName("ProtocolSite"), Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get
			{
				return this.service;
			}
			set
			{
				this.service = value;
			}
		}

		/// <summary>
		/// the name of the server
		/// </summary>
		[Normalised, DisplayName("Server Name"), ImageName("Server"), Description("The name of the Forefront TMG server. ")]
		public string ServerName
		{
			get
			{
				return this.serverName;
			}
			set
			{
				this.serverName = value;
			}
		}

		/// <summary>
		/// the referrer
		/// </summary>
		[BasicAttribute, ImageName("Site"), Description("This shows the refererring site for incoming Web records.")]
		public SyviNia.Library.WebAddress Referrer
		{
			get
			{
				return this.referrer;
			}
			set
			{
				this.referrer = value;
			}
		}

		/// <summary>
		/// the domain name of the destination host
		/// </summary>
		[Normalised, DisplayName("Destination Host"), ImageName("Computer"), Description("The domain name for the remote computer that provides service to the current request.")]
		public string DestHost
		{
			get
			{
				return this.destHost;
			}
			set
			{
				this.destHost = value;
			}
		}

		/// <summary>
		/// the ip address of the destination host
		/// </summary>
		[BasicAttribute, DisplayName("Destination IP"), ImageName("Computer"), Description("The network IP address of the remote computer that provides service to the current connection.")]
		public IPAddress DestHostIP
		{
			get
			{
				return this.destHostIP;
			}
			set
			{
				this.destHostIP = value;
			}
		}

		/// <summary>
		/// the port number of the destination host
		/// </summary>
		[BasicAttribute, DisplayName("Destination Port"), ImageName("Port"), Description("The port number on the target computer that provides service to the current connection. ")]
		public int DestHostPort
		{
			get
			{
				return this.destHostPort;
			}
			set
			{
				this.destHostPort = value;
			}
		}

		/// <summary>
		/// the amount of time that the server send to process this webt req
		/// </summary>
		[DisplayName("Processing Time"), Description("The total time that Forefront TMG took to process the current request.")]
		public TimeSpan ProcessingTime
		{
			get
			{
				return this.processingTime;
			}
			set
			{
				this.processingTime = value;
			}
		}

		/// <summary>
		/// the amount of data recvd
		/// </summary>
		[DisplayName("Bytes Received"), SummableAttribute(), ByteSizeAttribute(), Description("The number of bytes sent from the remote computer and received by the client during the current request.")]
		public long Bytesrecvd
		{
			get
			{
				return this.bytesrecvd;
			}
			set
			{
				this.bytesrecvd = value;
			}
		}

		/// <summary>
		/// the amount of data sent
		/// </summary>
		[DisplayName("Bytes Sent"), SummableAttribute(), ByteSizeAttribute(), Description("The number of bytes sent from the client to the remote computer during the current connection.")]
		public long Bytessent
		{
			get
			{
				return this.bytessent;
			}
			set
			{
				this.bytessent = value;
			}
		}

		/// <summary>
		/// the name of the protocol for the client
		/// </summary>
		[BasicAttribute, Normalised, ImageName("ProtocolSite"), Description("The application protocol used for the connection. Common values are HTTP, HTTPS, and FTP.")]
		public string Protocol
		{
			get
			{
				return this.protocol;
			}
			set
			{
				this.protocol = value;
			}
		}

		/// <summary>
		/// the transport type used to fetch this web page
		/// </summary>
		[Normalised, DisplayName("Transport"), ImageName("Protocol"), Description("The transport protocol used for the connection. This is always TCP for Web requests.")]
		public string Transport
		{
			get
			{
				return this.transport;
			}
			set
			{
				this.transport = value;
			}
		}

		/// <summary>
		/// operation performed
		/// </summary>
		[Normalised, DisplayName("Operation"), ImageName("HTTPMethod"), Description("The HTTP method used. Common values are GET, PUT, POST, and HEAD. ")]
		public string Operation
		{
			get
			{
				return this.operation;
			}
			set
			{
				this.operation = value;
			}
		}

		/// <summary>
		/// type of content fetched
		/// </summary>
		[BasicAttribute, Normalised, DisplayName("MIME Type"), Description("The MIME type for the current object."), ImageName("MIMEObject")]
		public string MimeType
		{
			get
			{
				return this.mimeType;
			}
			set
			{
				this.mimeType = value;
			}
		}

		/// <summary>
		/// a code indicating the source of content fetched
		/// </summary>
		[Ignore, DisplayName("Object Source (Deprecated)"), Description("The type of source that was used to retrieve the current object."), Hidden, ImageName("MIMEObject")]
		public int ObjectSource
		{
			// Flagged Ignore and Hidden; ObsoleteSourceStr carries the reported value instead.
			get
			{
				return this.objectSource;
			}
			set
			{
				this.objectSource = value;
			}
		}

		/// <summary>
		/// a code indicating the source of content fetched
		/// </summary>
		[Normalised, DisplayName("Object Source"), Description("The type of source that was used to retrieve the current object."), ImageName("MIMEObject")]
		public string ObjectSourceStr
		{
			get
			{
				return this.objectSourceStr;
			}
			set
			{
				this.objectSourceStr = value;
			}
		}

		/// <summary>
		/// HTTP result code
		/// </summary>
		[BasicAttribute, DisplayName("Result Code"), ImageName("StatusCode"), Description("A Windows (Win32®) error code (for values less than 100), an HTTP status code (for values between 100 and 1,000), a Winsock error code (for values between 10,004 and 11,031), or a Forefront TMG error code.")]
		public int ResultCode
		{
			// Stored as parsed. A value below 100 is a Win32 code and 100 to 1000 is an HTTP
			// status, so for example 404 is an HTTP status and 10060 falls in the Winsock range.
			get
			{
				return this.resultCode;
			}
			set
			{
				this.resultCode = value;
			}
		}

		/// <summary>
		/// indicator of whether cache was used
		/// </summary>
		[DisplayName("Cache Info"), Description("A number reflecting the cache status of the object, which indicates the reasons why the object was or was not cached."), ImageName("Cached")]
		public int CacheInfo
		{
			get
			{
				return this.cacheInfo;
			}
			set
			{
				this.cacheInfo = value;
			}
		}

	    /// <summary>
	    /// a rule which allowed/denied this bit of content
	    /// </summary>
	    [BasicAttribute, Normalised, DisplayName("Rule"), ImageName("Rule"), Description("The rule that either allowed or denied access to the request")]
		public string Rule
		{
			get
			{
				return this.rule;
			}
			set
			{
				this.rule = value;
			}
		}

	    /// <summary>
	    /// content policies (clientv2)
	    /// </summary>
	    [Obsolete, Message, DisplayName("Filter Info (obsolete)"), Description("Information supplied by a Web filter. For example, if HTTP Filter rejected a request, this field contains the reason for the rejection."), Ignore, Hidden]
		public string FilterInfo
		{
			// Marked Obsolete, Ignore and Hidden. FilterInformation is the property that appears
			// in reports, so new parsers should set that one.
			get
			{
				return this.filterInfo;
			}
			set
			{
				this.filterInfo = value;
			}
		}

	    /// <summary>
	    /// content policies (clientv2)
	    /// </summary>
	    [Message, DisplayName("Filter Info"), Description("Information supplied by a Web filter. For example, if HTTP Filter rejected a request, this field contains the reason for the rejection.")]
		public string FilterInformation
		{
			get
			{
				return this.filterInformation;
			}
			set
			{
				this.filterInformation = value;
			}
		}

	    /// <summary>
	    /// the source network name
	    /// </summary>
	    [ImageName("Network"), DisplayName("Source Network"), Description("The network from which the request originated."), BasicAttribute, Normalised]
		public string SrcNetwork
		{
			get
			{
				return this.srcNetwork;
			}
			set
			{
				this.srcNetwork = value;
			}
		}

	    /// <summary>
	    /// the destination network name
	    /// </summary>
	    [ImageName("Network"), DisplayName("Destination Network"), Description("The network for which the request was destined."), Normalised, BasicAttribute]
		public string DstNetwork
		{
			get
			{
				return this.dstNetwork;
			}
			set
			{
				this.dstNetwork = value;
			}
		}

	    /// <summary>
	    /// error diagnostics
	    /// </summary>
	    [DisplayName("Error Info"), ImageName("Error"), Description("A 32-bit bitmask that provides additional information about the request that can help identify the source of the error if an error occurred.")]
		public int ErrorInfo
		{
			// A bitmask, so test it with bitwise checks rather than equality; one value can carry
			// several flags.
			get
			{
				return this.errorInfo;
			}
			set
			{
				this.errorInfo = value;
			}
		}

	    /// <summary>
	    /// the action that was taken based on the rule
	    /// </summary>
	    [BasicAttribute, DisplayName("Action"), ImageName("Action"), Description("The action performed by the Microsoft Firewall Service for the current session or connection."), Normalised]
		public string Action
		{
			get
			{
				return this.action;
			}
			set
			{
				this.action = value;
			}
		}

	    /// <summary>
	    /// the log time
	    /// </summary>
	    [DisplayName("GMT Log Time"), ImageName("Hour"), Description("The date and time in Coordinated Universal Time (UTC) when the log entry was made.")]
		public DateTime GmtLogTime
		{
			// The value is expected to be UTC already; no conversion is done here.
			get
			{
				return this.gmtLogTime;
			}
			set
			{
				this.gmtLogTime = value;
			}
		}

	    /// <summary>
	    /// the auth server to use for checking the user
	    /// </summary>
	    [ImageName("Server"), DisplayName("Authentication Server"), Description("The name of the authentication server."), Normalised]
		public string AuthenticationServer
		{
			get
			{
				return this.authenticationServer;
			}
			set
			{
				this.authenticationServer = value;
			}
		}

	    /// <summary>
	    /// the nis scan results
	    /// </summary>
	    [Hidden, ImageName("IDP"), DisplayName("NIS Scan Result"), Description("The result of NIS scanning of the traffic or the connection (inspected/detected/blocked)."), Obsolete, Ignore]
	    public int IpsScanResult
	    {
	        // Obsolete, Ignore and Hidden. NISScanResult carries the same information as a string.
	        get
	        {
	            return this.ipsScanResult;
	        }
	        set
	        {
	            this.ipsScanResult = value;
	        }
	    }

	    /// <summary>
	    /// The NIS signature scanned with the traffic and been blocked.
	    /// </summary>
	    [ImageName("IDP"), DisplayName("NIS Signature"), Description("The NIS signature detected that resulted in the traffic been blocked."), Normalised]
		public string IpsSignature
		{
			get
			{
				return this.ipsSignature;
			}
			set
			{
				this.ipsSignature = value;
			}
		}

	    /// <summary>
	    /// this string describe the threat
	    /// </summary>
	    [DisplayName("Threat Name"),  Description("The string describing the threat."), Normalised, ImageName("IDP")]
		public string ThreatName
		{
			get
			{
				return this.threatName;
			}
			set
			{
				this.threatName = value;
			}
		}

	    /// <summary>
	    /// allowed/cleaned/blocked
	    /// </summary>
	    [DisplayName("Malware Inspection Action"), Description("Describes the action performed on the inspection content. Possible values are Allowed, Cleaned or Blocked."), Ignore, Hidden, ImageName("IDP"), Obsolete]
	    public int MalwareInspectionAction
	    {
	        // Obsolete integer form of the action; MalwareInspectionActionName is the reported
	        // one.
	        get
	        {
	            return this.malwareInspectionAction;
	        }
	        set
	        {
	            this.malwareInspectionAction = value;
	        }
	    }

	    /// <summary>
	    /// the inspection result
	    /// </summary>
	    [DisplayName("Malware Inspection Result"), Description("Describes the outcome of the malware inspection process."), Ignore, Hidden, ImageName("IDP"), Obsolete]
	    public int MalwareInspectionResult
	    {
	        get
	        {
	            return this.malwareInspectionResult;
	        }
	        set
	        {
	            this.malwareInspectionResult = value;
	        }
	    }

	    /// <summary>
	    /// the internal category code
	    /// </summary>
	    [Hidden, ImageName("Category"), DisplayName("URL Category"), Description("Specifies the URL category that is assigned to the requested URL."), Obsolete, Ignore]
	    public int UrlCategory
	    {
	        // Obsolete, Ignore and Hidden. It shares the display name "URL Category" with
	        // UrlCategoryName, which is the property reports group on.
	        get
	        {
	            return this.urlCategory;
	        }
	        set
	        {
	            this.urlCategory = value;
	        }
	    }

	    /// <summary>
	    /// the string name of the category
	    /// </summary>
	    [DisplayName("URL Category"), ImageName("Category"), Description("Specifies the URL category that is assigned to the requested URL."), Normalised, BasicAttribute]
		public string UrlCategoryName
		{
			get
			{
				return this.urlCategoryName;
			}
			set
			{
				this.urlCategoryName = value;
			}
		}

	    /// <summary>
	    /// Reason for categorization
	    /// </summary>
	    [DisplayName("URL Categorization Reason"), ImageName("Category"), Description("Reason for categorization"), Normalised]
		public string UrlCategorizationReason
		{
			get
			{
				return this.urlCategorizationReason;
			}
			set
			{
				this.urlCategorizationReason = value;
			}
		}

	    /// <summary>
	    /// specifies whether users were informed by trickling partial content, or progress notifications.
	    /// </summary>
	    [DisplayName("Malware Inspection Content Delivery Method"), Description("Specifies whether users were informed by trickling partial content, or progress notifications."), ImageName("IDP"), Hidden, Ignore, Obsolete]
	    public int MalwareInspectionContentDeliveryMethod
	    {
	        get
	        {
	            return this.malwareInspectionContentDeliveryMethod;
	        }
	        set
	        {
	            this.malwareInspectionContentDeliveryMethod = value;
	        }
	    }

	    /// <summary>
	    /// The UAG array name
	    /// </summary>
	    [Normalised, DisplayName("UAG Array ID"), Description("The array name of the message's array context."), ImageName("Id")]
		public string UagArrayId
		{
			get
			{
				return this.uagArrayId;
			}
			set
			{
				this.uagArrayId = value;
			}
		}

		/// <summary>
		/// Not in use
		/// </summary>
		[ImageName("Version"), DisplayName("UAG Version"), Description("Not in use.")]
		public int UagVersion
		{
			// Described as not in use; it keeps its default of 0 unless a parser sets it.
			get
			{
				return this.uagVersion;
			}
			set
			{
				this.uagVersion = value;
			}
		}

	    /// <summary>
	    /// UAG module id
	    /// </summary>
	    [DisplayName("UAG Module ID"), Description("The name of the module that produced the message."), ImageName("Id"), Normalised]
		public string UagModuleId
		{
			get
			{
				return this.uagModuleId;
			}
			set
			{
				this.uagModuleId = value;
			}
		}

		/// <summary>
		/// not in use
		/// </summary>
		[ImageName("Id"), DisplayName("UAG ID"), Description("Not in use.")]
		public int UagId
		{
			get
			{
				return this.uagId;
			}
			set
			{
				this.uagId = value;
			}
		}

	    /// <summary>
	    /// UAG Message severity. Error, Warning, Information, Notice.
	    /// </summary>
	    [Normalised, DisplayName("UAG Severity"), Description("The message severity (Error, Warning, Information, Notice)."), ImageName("Severity")]
		public string UagSeverity
		{
			get
			{
				return this.uagSeverity;
			}
			set
			{
				this.uagSeverity = value;
			}
		}

	    /// <summary>
	    /// Message type. (Security, Application, System, Session)
	    /// </summary>
	    [Normalised, DisplayName("UAG Type"), Description("The type of the message (Security, Application, System, Session)."), ImageName("Event")]
		public string UagType
		{
			get
			{
				return this.uagType;
			}
			set
			{
				this.uagType = value;
			}
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		[ImageName("Event"), DisplayName("UAG Event Name"), Description("Not in use."), Normalised]
		public string UagEventName
		{
			get
			{
				return this.uagEventName;
			}
			set
			{
				this.uagEventName = value;
			}
		}

	    /// <summary>
	    /// UAG session ID
	    /// </summary>
	    [DisplayName("UAG Session ID"), Description("The ID of the session which is the context of the message."), ImageName("Id"), Normalised]
		public string UagSessionId
		{
			get
			{
				return this.uagSessionId;
			}
			set
			{
				this.uagSessionId = value;
			}
		}

	    /// <summary>
	    /// Name of trunk for the session
	    /// </summary>
	    [ImageName("Message"), DisplayName("UAG Trunk Name"), Description("The name of the trunk which is the context of the message."), Normalised]
		public string UagTrunkName
		{
			get
			{
				return this.uagTrunkName;
			}
			set
			{
				this.uagTrunkName = value;
			}
		}

	    /// <summary>
	    /// UAG service name
	    /// </summary>
	    [DisplayName("UAG Service Name"), Description("The name of the UAG service that generated the message."), ImageName("Application"), Normalised]
		public string UagServiceName
		{
			get
			{
				return this.uagServiceName;
			}
			set
			{
				this.uagServiceName = value;
			}
		}

		/// <summary>
		/// id#
		/// </summary>
		[DisplayName("UAG message ID"), ImageName("Id"), Description("Specifies the UAG message ID.")]
		public int UagErrorCode
		{
			// The property name says error code, but the display name and description call it the
			// UAG message ID.
			get
			{
				return this.uagErrorCode;
			}
			set
			{
				this.uagErrorCode = value;
			}
		}

	    /// <summary>
	    /// inspection duration
	    /// </summary>
	    [DisplayName("Malware Inspection Duration"), Description("Specifies the inspection duration."), ImageName("Hour")]
	    public TimeSpan MalwareInspectionDuration
	    {
	        get
	        {
	            return this.malwareInspectionDuration;
	        }
	        set
	        {
	            this.malwareInspectionDuration = value;
	        }
	    }

	    /// <summary>
	    /// inspection threat level
	    /// </summary>
	    [DisplayName("Malware Inspection Threat Level"), Description("Shows the threat level."), Hidden, Ignore, Obsolete]
		public int MalwareInspectionThreatLevel
		{
			// Obsolete integer form; MalwareInspectionThreatLevelname is the reported property and
			// has the same display name.
			get
			{
				return this.malwareInspectionThreatLevel;
			}
			set
			{
				this.malwareInspectionThreatLevel = value;
			}
		}

	    /// <summary>
	    /// internal usage only
	    /// </summary>
	    [DisplayName("Internal Service Info"), Description("Internal"), ImageName("Application")]
		public int InternalServiceinfo
		{
			get
			{
				return this.internalServiceinfo;
			}
			set
			{
				this.internalServiceinfo = value;
			}
		}

	    /// <summary>
	    /// application protocols if not guessable from port
	    /// </summary>
	    [DisplayName("NIS application protocol"), Description("The application protocol in which NIS detected the signature."), ImageName("ProtocolApplication"), Normalised]
		public string NISApplicationProtocol
		{
			get
			{
				return this.nisApplicationProtocol;
			}
			set
			{
				this.nisApplicationProtocol = value;
			}
		}

	    /// <summary>
	    /// when natting is used, this holds the IP address of the device that the remote web server sees
	    /// </summary>
	    [DisplayName("NAT Address"), Description("Public IP address used as a source IP for outbound traffic."), ImageName("Computer"), Normalised]
		public string NATAddress
		{
			// Text form of the address, so it is not grouped or compared as an IP.
			get
			{
				return this.natAddress;
			}
			set
			{
				this.natAddress = value;
			}
		}

	    /// <summary>
	    /// status from NIS
	    /// </summary>
	    [DisplayName("NIS Scan Result"), Description("The result of NIS scanning of the traffic or the connection (inspected/detected/blocked)."), ImageName("IDP"), Normalised]
		public string NISScanResult
		{
			get
			{
				return this.nisScanResult;
			}
			set
			{
				this.nisScanResult = value;
			}
		}

	    /// <summary>
	    /// Shows the threat level.
	    /// </summary>
	    [DisplayName("Malware Inspection Threat Level"), Description("Shows the threat level."), Normalised, ImageName("IDP")]
		public string MalwareInspectionThreatLevelname
		{
			get
			{
				return this.malwareInspectionThreatLevelname;
			}
			set
			{
				this.malwareInspectionThreatLevelname = value;
			}
		}

	    /// <summary>
	    /// Describes the action performed on the inspection content. Possible values are Allowed, Cleaned or Blocked.
	    /// </summary>
	    [DisplayName("Malware Inspection Action"), Description("Describes the action performed on the inspection content. Possible values are Allowed, Cleaned or Blocked."), ImageName("IDP"), Normalised]
		public string MalwareInspectionActionName
		{
			get
			{
				return this.malwareInspectionActionName;
			}
			set
			{
				this.malwareInspectionActionName = value;
			}
		}

	    /// <summary>
	    /// Describes the outcome of the malware inspection process.
	    /// </summary>
	    [DisplayName("Malware Inspection Result"), Description("Describes the outcome of the malware inspection process."), ImageName("IDP"), Normalised]
		public string MalwareInspectionResultName
		{
			get
			{
				return this.malwareInspectionResultName;
			}
			set
			{
				this.malwareInspectionResultName = value;
			}
		}

	    /// <summary>
	    /// specifies whether users were informed by trickling partial content, or progress notifications.
	    /// </summary>
	    [DisplayName("Malware Inspection Content Delivery Method"), Description("Specifies whether users were informed by trickling partial content, or progress notifications."), ImageName("IDP"), Normalised]
		public string MalwareInspectionContentDeliveryMethodName
		{
			get
			{
				return this.malwareInspectionContentDeliveryMethodName;
			}
			set
			{
				this.malwareInspectionContentDeliveryMethodName = value;
			}
		}
	}



}
