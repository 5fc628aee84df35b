using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Import of the access logs found within an IronPort HTTP Proxy.
	/// </summary>
	[Serializable]
	[Obsolete]
	[DisplayName("IronPort W3C Access Logs")]
	[FallbackSummary("User", "Combination of User and Client IP.", new string[]{"[User]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class IronPortW3CWSASchema : WebSchema
	{
		/// <summary>
		/// Gets or sets the client IP address and port.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address and port used by the client (remote host) which made the request to the server.")]
	    public IPEndPoint ClientIPPort
		{
		    // Returns the stored endpoint instance itself, so a caller that changes it changes
		    // this entry too.
		    get => this.clientIPPort;
            // No null check, so this can replace the non-null default with null.
            set => this.clientIPPort = value;
		}
		
		/// <summary>
		/// Gets or sets the cmf_info, cmf_code
		/// </summary>
		[Normalised]
		[DisplayName("CMF Code")]
		[ImageName("Version")]
		[Description("The code associated with the CMF.")]
		public string CMFCode
		{
			get => this.cmfCode;
			set => this.cmfCode = value;
		}
		
		/// <summary>
		/// Gets or sets a cookie value.
		/// </summary>
		[Ignore]
		[Normalised]
		[ImageName("MIMEObject")]
		[Description("Cookie information.")]
		public string Cookie
		{
			get => this.cookie;
			set => this.cookie = value;
		}
		
		/// <summary>
		/// The referring address as given in the request, or WebAddress.Empty if none given.
		/// </summary>
		[Ignore]
		[ImageName("Site")]
		[Description("The site that the client reports having been referred from.")]
		public WebAddress Referrer
		{
			// Null until assigned, even though the summary says an empty address is used when none
			// is given.
			get => this.referrer;
			set => this.referrer = value;
		}
		
		/// <summary>
		/// The user agent of the user.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get => this.userAgent;
			set => this.userAgent = value;
		}
		
		/// <summary>
		/// Gets or sets the X-Forwarded-For request header that passes the address where a
		/// request originated (not the Web Proxy address) to the destination server.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("X-Forwarded-For")]
		[Description("X-Forwarded-For header.")]
		public string ForwardFor
		{
			get => this.forwardFor;
			set => this.forwardFor = value;
		}

	    // Starts as an empty array so a record with no groups can be enumerated without a null
	    // check. The setter stores whatever it is given, including null, and it keeps the caller's
	    // array instance.
	    private string[] authGroup = new string[0];
		/// <summary>
		/// Gets or sets the 	cs-auth-group 	is describing A space-separated list of
		/// the authorized group names for the user who made the request.
		/// </summary>
		[Normalised]
		[DisplayName("cs-auth-group")]
		[ImageName("Management")]
		[Description("Authorized group names")]
		public string[]	AuthGroup
		{
			// Returns the stored array itself. Changing its elements changes this entry.
			get => this.authGroup;
			// Stores the caller's array reference, not a copy, and may set it to null.
			set => this.authGroup = value;
		}
		
		/// <summary>
		/// Gets or sets the cs-auth-mechanism is the authentication mechanism that the
		/// Web Proxy uses. This field can contain any of the following values:
		/// • BASIC.
		/// • NTLMSSP.
		/// • SSO_EDIR. (SSO eDirectory - Single sign-on using Novell eDirectory agent.)
		/// • SSO_ASA. (Single sign-on using Cisco Authentication and Authorization Agent.)
		/// • FORM_AUTH.
		/// • GUEST. (Guest privileges granted to user and no authentication required.)
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("cs-auth-mechanism")]
		[Description("The authentication mechanism used on the • BASIC.• NTLMSSP. • SSO_EDIR.• SSO_ASA.• FORM_AUTH.• GUEST.")]
		public string AuthMech
		{
			get => this.authMech;
			set => this.authMech = value;
		}

		/// <summary>
		/// Gets or sets the number of body bytes (not counting the HTTP header bytes)
		/// received from the client (remote host). Content within the request is included
		/// in this parameter. (cs-body-size) is the same as (sr-body-size).
		/// </summary>
		[Basic]
		[ByteSize]
		[Summable]
	    [DisplayName("Request Body Size")]
		public long BytesSent
		{
			// Summed across entries as a byte size, so a negative value stored here would pull
			// totals down.
			get => this.bytesSent;
			set => this.bytesSent = value;
		}
		
		/// <summary>
		/// Gets or sets the contains the HTTP method, s-action.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string HttpRequest
		{
			get => this.httpRequest;
			set => this.httpRequest = value;
		}
		
		/// <summary>
		/// Gets or sets the mime object type. (s-supplier-content-type)
		/// </summary>
		[Normalised]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string MimeType
		{
			get => this.mimeType;
			set => this.mimeType = value;
		}
		
		/// <summary>
		/// Gets or sets an address of the site as specified during the initial
		/// connection, without reference to port optionally qualified with the username for
		/// the FTP and FTP over HTTP traffic. This entry does not record a redirected
		/// address.
		/// </summary>
		[Ignore]
		[Normalised]
		[ImageName("Site")]
		[Description("Requested URI.")]
		public WebAddress Uri
		{
			// Null until assigned. Nothing here substitutes an empty address.
			get => this.uri;
			set => this.uri = value;
		}
		
		/// <summary>
		/// Gets or sets the cs-version is the rfc-defined version of the protocol that the
		/// client used to make the request.
		/// </summary>
		[Normalised]
		[DisplayName("HTTP Version")]
		[ImageName("Version")]
		[Description("The version of HTTP used in the connection.")]
		public string HttpVersion
		{
			get => this.httpVersion;
			set => this.httpVersion = value;
		}
		
		/// <summary>
		/// Gets or sets the user identity code which should be used to uniquely identify a
		/// user based on a combination of IP address and user name in the case of the
		/// CWS-like mobile filtering solutions.
		/// </summary>
		[Normalised]
		[DisplayName("DCF Code")]
		[ImageName("Version")]
		[Description("The code associated with the DCF.")]
		public string DCFCode
		{
			get => this.dcfCode;
			set => this.dcfCode = value;
		}
		
		/// <summary>
		/// Gets or sets the server is the host of the destination hostname or
		/// s-hostname.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("Computer Name")]
		[ImageName("Server")]
		[Description("Server name or destination hostname.")]
		public string ComputerName
		{
			get => this.computerName;
			set => this.computerName = value;
		}
		
		/// <summary>
		/// Gets or sets the authgroupdetail contains hierarchies of the AD/LDAP group
		/// membership: authgroup=group1&amp;member1&amp;group2&amp;sub1. One entry is
		/// always logged per access log.
		/// </summary>
		[Normalised]
		[DisplayName("Domain Heirarchy")]
		[ImageName("Management")]
		[Description("Hierarchy retrieval.")]
		public string DomainHeirarchy
		{
			get => this.domainHeirarchy;
			set => this.domainHeirarchy = value;
		}
		
		/// <summary>
		/// Gets or sets a hostname from which information was retrieved or the IP
		/// address of origin server; if the client programs successfully request and
		/// retrieve information from the Web server, the field returns the IP address of the
		/// Web server.
		/// </summary>
		[Normalised]
		[ImageName("Server")]
		[Description("Data source or server IP address.")]
		public string Hostname
		{
			get => this.hostname;
			set => this.hostname = value;
		}
		
		/// <summary>
		/// Gets or sets the server IP endpoint.
		/// </summary>
		[Ignore]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		public IPEndPoint DestinationIPPort
		{
			// Returns the stored endpoint instance, with the same sharing as the client endpoint.
			get => this.destinationIPPort;
			set => this.destinationIPPort = value;
		}

		[Ignore]
		[Normalised]
		[ImageName("Server")]
		[Description("Server header in the response.")]
		public string Server
		{
			get => this.server;
			set => this.server = value;
		}
		
		
		/// <summary>
		/// Gets or sets the 	sc-body-size 	is the number of body (non-header)
		/// bytes that Web Proxy sent to the client, including injected content. The
		/// response content is also included in this parameter.
		/// </summary>
		[ByteSize]
		[Summable]
	    [DisplayName("sc-body-size")]
		[Description("Bytes sent to the client from the Web Proxy for the body content.")]
		public long ScBodySize
		{
			// Summed as a byte size, the same as the other body counts.
			get => this.scBodySize;
			set => this.scBodySize = value;
		}
		
		/// <summary>
		/// Gets or sets eh number of body bytes received from the server (not counting the
		/// HTTP header bytes).
		/// </summary>
		[Basic]
		[ByteSize]
		[Summable]
	    [DisplayName("Response Body Size")]
		public long BytesReceived
		{
			// Summed as a byte size, the same as the request body count.
			get => this.bytesReceived;
			set => this.bytesReceived = value;
		}
		
		/// <summary>
		/// Gets or sets the http-response-code indicates the response code of HTTP.
		/// </summary>
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public long HttpResponseCode
		{
			get => this.httpResponseCode;
			set => this.httpResponseCode = value;
		}
		
		/// <summary>
		/// Gets or sets the 	rs_code. 	Indicates the result code from the Cisco
		/// Application Visibility/Control (AVC) engine. Results in TCP_DENIED_AVC,
		/// which is the same as TCP_DENIED except that a different process in the Web
		/// Proxy adds the header (403) to the transaction.
		/// </summary>
		[Normalised]
		[DisplayName("Result Code")]
		[ImageName("Success")]
		[Description("Result code")]
		public string ResultCode
		{
			get => this.resultCode;
			set => this.resultCode = value;
		}
		
		/// <summary>
		/// Gets or sets the s-result-code-denial. A proprietary Cisco log file for use in
		/// future IDP results. This entry can contain one of the following results:
		/// AVC_DENIED, AVC_BLOCKED, AMW_&lt;Vendor_Name&gt;_DENIED, and
		/// AS_DENIED. If you are currently using Cisco's AVC technology, you should
		/// use this log file entry to provide extra detail when you have denied access, or
		/// blocked content due to a deviation from an applied policy.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("SC-Result-Code-Denial")]
		[ImageName("IDP")]
		[Description("Result code denial.")]
		public string ScResultCodeDenial
		{
			get => this.scResultCodeDenial;
			set => this.scResultCodeDenial = value;
		}
		
		/// <summary>
		/// Gets or sets the user-type. Indicates whether the user is local or remote.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("User Type")]
		[Description("Type of user, either local or remote.")]
		public string UserType
		{
			get => this.userType;
			set => this.userType = value;
		}
		
		/// <summary>
		/// Gets or sets the acl-dt is a combination of some access control list attribute
		/// values, including the processed, matched, denied, and redirect values that
		/// identify the access control list types (ACLs.)
		/// </summary>
		[Normalised]
		[DisplayName("ACL Decision Tag")]
		[ImageName("Management")]
		[Description("A combination of values defining access control.")]
		public string ACLDecisionTag
		{
			get => this.aclDecisionTag;
			set => this.aclDecisionTag = value;
		}

	    /// <summary>
		/// Gets or sets a web applications text string.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-app")]
		[ImageName("Application")]
		[Description("The web application identified by the AVC engine")]
		public string AvcApp
		{
			get => this.avcApp;
			set => this.avcApp = value;
		}
		
		/// <summary>
		/// Gets or sets a web application behaviors text string.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-behavior")]
		[ImageName("Application")]
		[Description("The web application behavior identified by the AVC engine")]
		public string AvcBeh
		{
			get => this.avcBeh;
			set => this.avcBeh = value;
		}
		
		/// <summary>
		/// Gets or sets the AVC request verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-reqbody-scanverdict")]
		[ImageName("IDP")]
		[Description("AVC request body verdict")]
		public string AvcReqBody
		{
			get => this.avcReqBody;
			set => this.avcReqBody = value;
		}
		
		/// <summary>
		/// Gets or sets the AVC response verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-respbody-scanverdict")]
		[ImageName("IDP")]
		[Description("AVC response body verdict")]
		public string AvcResBody
		{
			get => this.avcResBody;
			set => this.avcResBody = value;
		}
		
		/// <summary>
		/// Gets or sets the AVC request verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-reqhead-scanverdict")]
		[ImageName("IDP")]
		[Description("AVC request header verdict")]
		public string AvcReqHead
		{
			get => this.avcReqHead;
			set => this.avcReqHead = value;
		}
		
		/// <summary>
		/// Gets or sets the AVC response verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-resphead-scanverdict")]
		[ImageName("IDP")]
		[Description("AVC response header verdict")]
		public string AvcResHead
		{
			get => this.avcResHead;
			set => this.avcResHead = value;
		}
		
		/// <summary>
		/// Gets or sets a web applications category.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-avc-type")]
		[ImageName("Application")]
		[Description("The web application type identified by the AVC engine")]
		public string AvcType
		{
			get => this.avcType;
			set => this.avcType = value;
		}
		
		/// <summary>
		/// Gets or sets the bw bandwidth in bits per second.
		/// </summary>
		[Ignore]
		[DisplayName("x-avg-bw")]
		[Description("Average bandwidth of the user if bandwidth limits are defined by the AVC engine.")]
		public long AvcBW
		{
			get => this.avcBW;
			set => this.avcBW = value;
		}
		
		/// <summary>
		/// Gets or sets a flag with a boolean-like value of Y or ?.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-bw-throttled")]
		[ImageName("Flag")]
		[Description("Flag that indicates whether or not bandwidth limits were applied to the transaction.")]
		public string BwThrottled
		{
			get => this.bwThrottled;
			set => this.bwThrottled = value;
		}
		
		/// <summary>
		/// Gets or sets the time-taken is a field with a timestamp component in
		/// milliseconds. The number of milliseconds elapsed to process the entry.
		/// </summary>
		[ExcludeAutoAnalysis]
		[Summable]
		[Basic]
		[Description("Amount of Elapsed time")]
		public TimeSpan Duration
		{
			// Plain stored value with no conversion. Whoever parses the milliseconds field builds
			// the TimeSpan.
			get => this.duration;
			set => this.duration = value;
		}

	    /// <summary>
		/// Gets or sets the x-err-code is the error (decision code) that the server
		/// returned.
		/// </summary>
		[Normalised]
		[DisplayName("ERR Code")]
		[ImageName("Version")]
		[Description("The code associated with the error.")]
		public string ERRCode
		{
			get => this.errCode;
			set => this.errCode = value;
		}
		
		/// <summary>
		/// Gets or sets the x-icap-server IP address of the last ICAP server contacted
		/// while processing the request.
		/// </summary>
		[Basic]
		[DisplayName("x-icap-server")]
		[ImageName("Server")]
		[Description("IP address of the last ICAP server contacted while processing the request")]
		public IPAddress IcapServer
		{
			// Returns whatever address was last set, or null.
			get => this.icapServer;
			set => this.icapServer = value;
		}
		
		/// <summary>
		/// Gets or sets the x-icap-verdict must be used for external DLP. The
		/// x-icap-verdict value contains the Trend Micro scanning verdicts, and
		/// the return values of the ReqMod and RespMod server-side scanning. Unlike the
		/// x-ids-verdict, x-ids-verdict is used to record the internal Integrated data
		/// security verdicts, this field must be used to align logs with the audit logs in case
		/// of external DLP, to tie everything by the unique transaction ID. The x-
		/// icap-verdict field is a colon-separated set of results. The first part is the
		/// ReqMod request. The second part of the X-ICAP-Verdict field is the RespMod
		/// Request Verdict. The third part of the X-ICAP-Verdict field is for the RespMod
		/// response scan that might result in matched policy for Document fingerprinting,
		/// this indicates the Content Process Engine scan result.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-icap-verdict")]
		[ImageName("IDP")]
		[Description("External DLP server scanning verdict")]
		public string IcapVerdict
		{
			get => this.icapVerdict;
			set => this.icapVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-ids-verdict is the decoded name of IronPort Data Security
		/// Policy scanning verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-ids-verdict")]
		[ImageName("IDP")]
		[Description("IronPort Data Security Policy scanning verdict. If this field is included, it will display the IDS verdict, or 0 if IDS was active but the document scanned clean, or - if no IDS policy was active for the request.")]
		public string IdsVerdict
		{
			get => this.idsVerdict;
			set => this.idsVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-latency consists of a processing-time, laundrytime, and
		/// wait-time.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-latency")]
		[ImageName("Hour")]
		[Description("Latency")]
		public string Latency
		{
			get => this.latency;
			set => this.latency = value;
		}
		
		/// <summary>
		/// Gets or sets the x-mcafee-av-detecttype must be used as part of the
		/// integrated data security solution. The x-mcafee-av-detecttype value
		/// contains the McAfee scanning verdict detection type.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-mcafee-av-detecttype")]
		[ImageName("IDP")]
		[Description("McAfee specific identifier: (detect type)")]
		public string McDetect
		{
			get => this.mcDetect;
			set => this.mcDetect = value;
		}
		
		/// <summary>
		/// Gets or sets the x-mcafee-av-scanerror is used when scanverdict has a
		/// value of 6, meaning that the scan failed.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-mcafee-av-scanerror")]
		[ImageName("Error")]
		[Description("McAfee specific identifier: (scan error)")]
		public string McScanError
		{
			get => this.mcScanError;
			set => this.mcScanError = value;
		}
		
		/// <summary>
		/// Gets or sets the x-mcafee-av-virustype must be used as part of the
		/// integrated data security solution. The x-mcafee-av-virustype value
		/// contains the McAfee scanning verdict virus type.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-mcafee-av-virustype")]
		[ImageName("Infection")]
		[Description("McAfee specific identifier: (virus type)")]
		public string McVirusType
		{
			get => this.mcVirusType;
			set => this.mcVirusType = value;
		}
		
		/// <summary>
		/// Gets or sets the x-mcafee-filename must be used as part of the Sophos
		/// integrated data security solution. The x-mcafee-filename value contains the
		/// McAfee file name that yielded the verdict in this log entry.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-mcafee-filename")]
		[ImageName("File")]
		[Description("McAfee specific identifier: (File name yielding verdict)")]
		public string McFile
		{
			get => this.mcFile;
			set => this.mcFile = value;
		}
		
		/// <summary>
		/// Gets or sets the x-mcafee-scanverdict must be used for internal DLP and
		/// external DLP. This field must be used as part of the internal or external DLP
		/// solution. The x-mcafee-scanverdict value contains a decoded McAfee
		/// scanning verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-mcafee-scanverdict")]
		[ImageName("IDP")]
		[Description("McAfee specific identifier: (scan verdict)")]
		public string McScanVerdict
		{
			get => this.mcScanVerdict;
			set => this.mcScanVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-mcafee-virus-name must be used as part of the McAfee
		/// integrated data security solution. The x-mcafee-virus-name value
		/// contains the McAfee scanning verdict virus name.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-mcafee-virus-name")]
		[ImageName("Infection")]
		[Description("McAfee specific identifier: (virus name)")]
		public string McVirus
		{
			get => this.mcVirus;
			set => this.mcVirus = value;
		}

	    /// <summary>
		/// Gets or sets the x-req-dvs-scanverdict must be used for internal DLP and
		/// external DLP. This field must be used as part of the internal or external DLP
		/// solution. The x-req-dvs-scanverdict value contains a decoded Sophos
		/// request-side scanning verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-req-dvs-scanverdict")]
		[ImageName("IDP")]
		[Description("Request side DVS Scan verdict")]
		public string ReqDvsScanVerdict
		{
			get => this.reqDvsScanVerdict;
			set => this.reqDvsScanVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-req-dvs-threat-name must be used as part of the
		/// integrated data security solution. The x-req-dvs-threat-name value
		/// contains the Sophos request side scanning verdict virus name.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-req-dvs-threat-name")]
		[ImageName("IDP")]
		[Description("Request side DVS threat name")]
		public string ReqDvsThreat
		{
			get => this.reqDvsThreat;
			set => this.reqDvsThreat = value;
		}
		
		/// <summary>
		/// Gets or sets the x-req-dvs-verdictname must be used as part of the Sophos
		/// integrated data security solution. The x-req-dvs-verdictname value
		/// contains the Sophos request side scanning verdict name.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-req-dvs-verdictname")]
		[ImageName("IDP")]
		[Description("Request side DVS verdict name")]
		public string ReqDvsVerdict
		{
			get => this.reqDvsVerdict;
			set => this.reqDvsVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-request-rewrite is a safe browsing scanning verdict. The
		/// x-request-rewrite value contains the safe browsing scanning verdict and the
		/// resolution of safe browsing policies related to the transaction. Specifically, this
		/// field indicates whether or not either the safe search or site content ratings feature
		/// was applied to the transaction.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-request-rewrite")]
		[ImageName("IDP")]
		[Description("Safe browsing scanning verdict. Indicates whether or not either the safe search or site content ratings feature was applied to the transaction.")]
		public string ReqRewrite
		{
			get => this.reqRewrite;
			set => this.reqRewrite = value;
		}
		
		/// <summary>
		/// Gets or sets the x-resp-dvs-scanverdict must be used for internal DLP and
		/// external DLP. This field must be used as part of the internal or external DLP
		/// solution. The x-resp-dvs-scanverdict value contains a decoded Sophos
		/// response-side scanning verdict.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-resp-dvs-scanverdict")]
		[ImageName("IDP")]
		[Description("Response side DVS scan verdict")]
		public string RespDvsScanVerdict
		{
			get => this.respDvsScanVerdict;
			set => this.respDvsScanVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-resp-dvs-threat-name must be used as part of the
		/// integrated data security solution. The x-resp-dvs-threat-name value
		/// contains the Sophos response side scanning verdict virus name.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-resp-dvs-threat-name")]
		[ImageName("IDP")]
		[Description("Response side DVS threat name")]
		public string RespDvsThreat
		{
			get => this.respDvsThreat;
			set => this.respDvsThreat = value;
		}
		
		/// <summary>
		/// Gets or sets the x-resp-dvs-verdictname must be used as part of the Sophos
		/// integrated data security solution. The x-resp-dvs-verdictname value
		/// contains the Sophos response side scanning verdict name.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-req-dvs-verdictname")]
		[ImageName("IDP")]
		[Description("Response side DVS verdict name")]
		public string RespDvsVerdict
		{
			get => this.respDvsVerdict;
			set => this.respDvsVerdict = value;
		}

	    /// <summary>
		/// Gets or sets the x-result-code, in lieu of the response-code combination. Do not
		/// use both. Results in TCP_DENIED_AVC, which is the same as
		/// TCP_DENIED except that a different process in the Web Proxy adds the header
		/// (403) to the transaction.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-result-code")]
		[ImageName("Success")]
		[Description("Result code")]
		public string XResultCode
		{
			get => this.xResultCode;
			set => this.xResultCode = value;
		}
		
		/// <summary>
		/// Gets or sets the x-sophos-file-name must be used as part of the Sophos
		/// integrated data security solution. The x-sophos-file-name value contains
		/// the Sophos scanning verdict file path.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-sophos-file-name")]
		[ImageName("IDP")]
		[Description("Sophos specific identifier: (threat location)")]
		public string SophosFile
		{
			get => this.sophosFile;
			set => this.sophosFile = value;
		}
		
		/// <summary>
		/// Gets or sets the x-sophos-scanerror is used when scanverdict has a value
		/// of 6, meaning that the scan failed.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-sophos-scanerror")]
		[ImageName("Error")]
		[Description("Sophos specific identifier: (scan return code)")]
		public string SophosScanErr
		{
			get => this.sophosScanErr;
			set => this.sophosScanErr = value;
		}
		
		/// <summary>
		/// Gets or sets the x-sophos-virus-name must be used as part of the Sophos
		/// integrated data security solution. The x-sophos-virus-name value contains
		/// the Sophos scanning verdict threat name.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-sophos-virus-name")]
		[ImageName("Infection")]
		[Description("Sophos specific identifier: (threat name)")]
		public string SophosVirus
		{
			get => this.sophosVirus;
			set => this.sophosVirus = value;
		}
		
		// Starts as an empty string rather than null, unlike the other string fields, which stay
		// null until assigned.
		private string suspectUserAgent = "";
		/// <summary>
		/// Gets or sets the 	x-suspect-user-agent 	indicates the suspect user
		/// agent if applicable. If the Web Proxy determines the user agent is suspect, it
		/// logs the user agent in x-suspect-user-agent. Otherwise, it logs a hyphen
		/// (-).
		/// </summary>
		[Normalised]
		[DisplayName("x-suspect-user-agent")]
		[ImageName("IDP")]
		[Description("Suspect user agent, if applicable. If the WebProxy determines the user agent is suspect, it will log the user agent in this field. Otherwise, it logs a hyphen.")]
		public string SuspectUserAgent
		{
			// Returns the empty string default until set. The setter does not turn a logged hyphen
			// into anything else.
			get => this.suspectUserAgent;
			set => this.suspectUserAgent = value;
		}
		
		/// <summary>
		/// Gets or sets the x-transaction-id is the unique transaction identifier. This is
		/// required to ensure the logs from the web proxy can be mapped together with
		/// those of the external DLP server for complete log reporting on each transaction.
		/// </summary>
		[Message]
	    [DisplayName("x-transaction-id")]
		[ImageName("Id")]
		[Description("Transaction ID")]
		public long TransactionID
		{
			// Plain 64-bit value. Matching entries by id relies on it being set from the log.
			get => this.transactionID;
			set => this.transactionID = value;
		}
		
		/// <summary>
		/// Gets or sets the x-wbrs-score is the decoded name of web reputation score.
		/// The field has a fractional value (for example, 2.5) so the value might be specified
		/// as a floating point. The unscored value is specified with the literal string
		/// none.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-wbrs-score")]
		[ImageName("Version")]
		[Description("Decoded WBRS score <-10.0-10.0>")]
		public string WbrsScore
		{
			// Raw text as logged. Nothing here parses it or checks it against a range.
			get => this.wbrsScore;
			set => this.wbrsScore = value;
		}
		
		/// <summary>
		/// Gets or sets the x-wbrs-threat-reason is a detailed clarification of
		/// x-wbrs-threat-type. This field might contain a URL, malware name, or
		/// spyware name. Otherwise, it is either an empty string or, if the request is
		/// blocked or abort conditions are reached, the reason is parenthetically stated.
		/// If the request is blocked, PROXY-BLOCKED or PROXY-BLOCK is
		/// appended. If a file size was exceeded, TOO-BIG is appended.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-wbrs-threat-reason")]
		[ImageName("Message")]
		[Description("Web reputation threat reason")]
		public string WbrsThreatReason
		{
			get => this.wbrsThreatReason;
			set => this.wbrsThreatReason = value;
		}
		
		/// <summary>
		/// Gets or sets the x-wbrs-threat-type is the decoded name of web reputation
		/// threat. Values can be empty or one of the following: Description.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-wbrs-threat-type")]
		[ImageName("IDP")]
		[Description("Web reputation threat type")]
		public string WbrsThreatType
		{
			get => this.wbrsThreatType;
			set => this.wbrsThreatType = value;
		}

	    /// <summary>
		/// Gets or sets the x-wbrs-rawscore is the raw numeric web reputation score.
		/// </summary>
		[Ignore]
		[ImageName("Version")]
		[DisplayName("Raw WBRS score")]
		[Description("Raw numeric WBRS score")]
		public long RawWBRSScore
		{
			get => this.rawWBRSScore;
			set => this.rawWBRSScore = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-code-numeric denotes the URL category code
		/// (numeric) of the URL category assigned to the transaction. If the transaction is
		/// not categorized, a value of none is logged.
		/// </summary>
		[Ignore]
		[ImageName("Version")]
		[DisplayName("URL category code")]
		[Description("URL category code (numeric) of the URL category assigned to the transaction")]
		public long URLCategoryCode
		{
			get => this.uRLCategoryCode;
			set => this.uRLCategoryCode = value;
		}

	    /// <summary>
		/// Gets or sets the x-webcat-code-abbr is the URL category name of the URL
		/// category assigned to the transaction. If the transaction is not categorized, a
		/// value of none is logged. (A similar field, x-webcat-code-full, logs the
		/// URL category description.)
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webcat-code-abbr")]
		[ImageName("Category")]
		[Description("URL category abbreviation for the URL category assigned to the transaction")]
		public string WebcatCodeAbbr
		{
			get => this.webcatCodeAbbr;
			set => this.webcatCodeAbbr = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-code-full denotes the full name of the URL category
		/// assigned to the transaction. If the transaction is not categorized, a value of none is logged. (A similar field, x-webcat-code-abbr, logs the URL category.)
		/// </summary>
		[Normalised]
		[DisplayName("x-webcat-code-full")]
		[ImageName("Category")]
		[Description("Full name of the URL category assigned to the transaction")]
		public string WebcatCodeFull
		{
			get => this.webcatCodeFull;
			set => this.webcatCodeFull = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-req-code-numeric denotes the URL category code
		/// (numeric) determined during request-side scanning (the scanning of the URL) that
		/// was used to categorize the transaction. If the transaction was not categorized
		/// during request-side scanning, a value of none is logged. In case of an error
		/// during request-side scanning, this field logs the error name, the request-side
		/// scanning latency, and a category of uncategorized during response-side
		/// scanning.
		/// </summary>
		[Ignore]
		[ImageName("Category")]
		[DisplayName("Request Side URL Category Code")]
		[Description("The URL category code (numeric) determined during request-side scanning")]
		public long UrlReqCatCode
		{
			get => this.urlReqCatCode;
			set => this.urlReqCatCode = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-req-code-abbr denotes the URL category verdict
		/// determined during request-side scanning. In case of an error during request-
		/// side scanning, this field logs the error name, the request-side scanning
		/// latency, and a category of uncategorized during response-side scanning.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webcat-req-code-abbr")]
		[ImageName("Category")]
		[Description("The URL category verdict determined during request-side scanning, abbreviated")]
		public string WebcatReqCodeAbbr
		{
			get => this.webcatReqCodeAbbr;
			set => this.webcatReqCodeAbbr = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-req-code-full denotes the URL category verdict
		/// determined during request-side scanning. In case of an error during request-
		/// side scanning, this field logs the error name, the request-side scanning
		/// latency, and a category of uncategorized during response-side scanning.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webcat-req-code-full")]
		[ImageName("Category")]
		[Description("The URL category verdict determined during request-side scanning, full name")]
		public string WebcatReqCodeFull
		{
			get => this.webcatReqCodeFull;
			set => this.webcatReqCodeFull = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-resp-code-numeric denotes the URL category
		/// code (numeric) determined during response-side scanning (the scanning of the
		/// contents) that was used to categorize the transaction. If the transaction was
		/// not categorized during response-side scanning, a value of none is logged, and
		/// its request-side category (the one categorized during request-side scanning)
		/// becomes the transaction category. In case of an error during response-side
		/// scanning, this field logs the error name and the response-side scanning
		/// latency.
		/// </summary>
		[Ignore]
		[ImageName("Category")]
		[DisplayName("Response Side URL Category Code")]
		[Description("The URL category code (numeric) determined during response-side scanning")]
		public long UrlRespCatCode
		{
			get => this.urlRespCatCode;
			set => this.urlRespCatCode = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-resp-code-abbr denotes the URL category verdict
		/// determined during response-side scanning. In case of an error during response-
		/// side scanning, this field logs the error name and the response-side scanning
		/// latency.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webcat-resp-code-abbr")]
		[ImageName("Category")]
		[Description("The URL category verdict determined during response-side scanning, abbreviated")]
		public string WebcatRespCodeAbbr
		{
			get => this.webcatRespCodeAbbr;
			set => this.webcatRespCodeAbbr = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webcat-resp-code-full denotes the URL category verdict
		/// determined during response-side scanning. In case of an error during response-
		/// side scanning, this field logs the error name and the response-side scanning
		/// latency.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webcat-resp-code-full")]
		[ImageName("Category")]
		[Description("The URL category verdict determined during response-side scanning, full name")]
		public string WebcatRespCodeFull
		{
			get => this.webcatRespCodeFull;
			set => this.webcatRespCodeFull = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webroot-scanverdict, in lieu of p2p-malware-verdict. This
		/// field provides verdicts from the Webroot malware scanning engine. The field
		/// might contain the verdict URL_MALWARE if spyware was found
		/// (_MALWARE or _SCAN_ERROR), or any of the true, false, clean, or
		/// unclean verdicts if the Webroot scanning engine was unable to find spyware
		/// originating severity level.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webroot-scanverdict")]
		[ImageName("IDP")]
		[Description("Malware scanning verdict from Webroot")]
		public string WebrootScanVerdict
		{
			get => this.webrootScanVerdict;
			set => this.webrootScanVerdict = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webroot-spyid logs specific information about the Webroot
		/// Spy ID verdicts.
		/// </summary>
		[Ignore]
		[ImageName("Id")]
		[DisplayName("x-webroot-spyid")]
		[Description("Webroot specific identifier: (Spy ID)")]
		public long WebrootSpyID
		{
			get => this.webrootSpyID;
			set => this.webrootSpyID = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webroot-trace-id logs the Webroot unique scan identifier.
		/// This identifier is generated by Webroot scanning engine.
		/// </summary>
		[Ignore]
		[ImageName("Id")]
		[DisplayName("x-webroot-trace-id")]
		[Description("Webroot specific scan identifier: (Trace ID)")]
		public long TraceID
		{
			get => this.traceID;
			set => this.traceID = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webroot-trr logs specific information about the Webroot
		/// Threat Risk Ratio (TRR) verdicts.
		/// </summary>
		[Ignore]
		[DisplayName("x-webroot-trr")]
		[ImageName("Action")]
		[Description("Webroot specific identifier: (Threat Risk Ratio (TRR))")]
		public long TRR
		{
			get => this.tRR;
			set => this.tRR = value;
		}
		
		/// <summary>
		/// Gets or sets the x-webroot-threat-name is a decoded name of the malware
		/// threat found by Webroot anti-malware scanning engine.
		/// </summary>
		[Ignore]
		[Normalised]
		[DisplayName("x-webroot-threat-name")]
		[ImageName("IDP")]
		[Description("Webroot specific identifier: (Threat name)")]
		public string WebrootThreat
		{
			get => this.webrootThreat;
			set => this.webrootThreat = value;
		}

	    /// <summary>
		/// Gets or sets the x-p2s-first-byte-time is the time, in milliseconds, to write the
		/// first byte to the server. This is the period of time to receive the first byte after
		/// the request to the remote server.
		/// </summary>
		[Summable]
		[DisplayName("x-p2s-first-byte-time")]
		[ImageName("Hour")]
		[Description("Wait-time for first written to server")]
		public TimeSpan P2sFirstByteTime
		{
			// Stored as given. TimeSpan.MinValue here means the timing was never assigned.
			get => this.p2sFirstByteTime;
			set => this.p2sFirstByteTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-s2p-first-byte-time is the time, in milliseconds, to read the
		/// first response byte from the server.
		/// </summary>
		[Summable]
		[DisplayName("x-s2p-first-byte-time")]
		[ImageName("Hour")]
		[Description("Wait-time for first response byte from server")]
		public TimeSpan S2PFirstByteTime
		{
			// TimeSpan.MinValue means never assigned, not a measured time.
			get => this.s2PFirstByteTime;
			set => this.s2PFirstByteTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-c2p-first-byte-time is the time, in milliseconds, to receive
		/// the first byte from a new client connection.
		/// </summary>
		[Summable]
		[DisplayName("x-c2p-first-byte-time")]
		[ImageName("Hour")]
		[Description("Wait-time for first request byte from new client connection")]
		public TimeSpan C2PFirstByteTime
		{
			// TimeSpan.MinValue means never assigned.
			get => this.c2PFirstByteTime;
			set => this.c2PFirstByteTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2c-first-byte-time is the time, in milliseconds, to write the
		/// first byte to the client.
		/// </summary>
		[Summable]
		[DisplayName("x-p2c-first-byte-time")]
		[ImageName("Hour")]
		[Description("Wait-time for first byte written to client")]
		public TimeSpan P2cFirstByteTime
		{
			// TimeSpan.MinValue means never assigned.
			get => this.p2cFirstByteTime;
			set => this.p2cFirstByteTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-auth-wait-time is the time, in milliseconds to wait for
		/// the response from the Web Proxy authentication process, after the Web Proxy
		/// sent the request.
		/// </summary>
		[Summable]
		[DisplayName("x-p2p-auth-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Web Proxy authentication process, after the Web Proxy sent the request")]
		public TimeSpan P2pAuthWaitTime
		{
			// TimeSpan.MinValue means never assigned. The wait time leaves out the send step that
			// the svc time includes.
			get => this.p2pAuthWaitTime;
			set => this.p2pAuthWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-auth-svc-time is the time, in milliseconds to wait for
		/// the response from the Web Proxy authentication process, including the time
		/// required for the Web Proxy to send the request.
		/// </summary>
		[Summable]
		[DisplayName("x-p2p-auth-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Web Proxy authentication process, including the time required for the Web Proxy to send the request")]
		public TimeSpan P2pAuthSvcTime
		{
			// TimeSpan.MinValue means never assigned. This svc time includes sending the request,
			// so it is normally no shorter than the matching wait time.
			get => this.p2pAuthSvcTime;
			set => this.p2pAuthSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-avc-svc-time is the time, in milliseconds to wait for
		/// the response from the AVC process, including the time required for the Web
		/// Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-avc-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the AVC process, including the time required for the Web Proxy to send the request")]
		public TimeSpan P2pAvcSvcTime
		{
			get => this.p2pAvcSvcTime;
			set => this.p2pAvcSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-avc-wait-time is the time, in milliseconds to wait for
		/// the response from the AVC process, after the Web Proxy sent the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-avc-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the AVC process, after the Web Proxy sent the request")]
		public TimeSpan P2pAvcWaitTime
		{
			get => this.p2pAvcWaitTime;
			set => this.p2pAvcWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2s-body-time is the time, in milliseconds to wait to write
		/// request body to server after header.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2s-body-time")]
		[ImageName("Hour")]
		[Description("Wait-time to write request body to server after header")]
		public TimeSpan P2sBodyTime
		{
			get => this.p2sBodyTime;
			set => this.p2sBodyTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-s2p-body-time is the time, in milliseconds to wait to receive
		/// server body after header.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-s2p-body-time")]
		[ImageName("Hour")]
		[Description("Wait-time for complete response body after header received")]
		public TimeSpan S2PBodyTime
		{
			get => this.s2PBodyTime;
			set => this.s2PBodyTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-c2p-body-time is the time, in milliseconds to receive the
		/// complete client body.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-c2p-body-time")]
		[ImageName("Hour")]
		[Description("Wait-time for complete client body")]
		public TimeSpan C2PBodyTime
		{
			get => this.c2PBodyTime;
			set => this.c2PBodyTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2c-body-time is the time, in milliseconds to write the
		/// complete body to the client.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2c-body-time")]
		[ImageName("Hour")]
		[Description("Wait-time for complete body written to client")]
		public TimeSpan P2CBodyTime
		{
			get => this.p2CBodyTime;
			set => this.p2CBodyTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-fetch-time is the time, in milliseconds required for the Web Proxy
		/// to read a response from the disk cache.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-fetch-time")]
		[ImageName("Hour")]
		[Description("Time required for the Web Proxy to read a response from the disk cache.")]
		public TimeSpan P2pFetchTime
		{
			get => this.p2pFetchTime;
			set => this.p2pFetchTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-dca-resp-wait-time is the time, in milliseconds to wait
		/// for the response from the Dynamic Content Analysis engine, after the Web Proxy
		/// sent the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-dca-resp-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Dynamic Content Analysis engine, after the Web Proxy sent the request.")]
		public TimeSpan P2pDcaRespWaitTime
		{
			get => this.p2pDcaRespWaitTime;
			set => this.p2pDcaRespWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-dca-resp-svc-time is the time, in milliseconds to wait
		/// for the verdict from the Dynamic Content Analysis engine, including the time
		/// required for the Web Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-dca-resp-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the Dynamic Content Analysis engine, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pDcaRespSvcTime
		{
			get => this.p2pDcaRespSvcTime;
			set => this.p2pDcaRespSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-dns-wait-time is the time, in milliseconds to wait for
		/// the response from the Web Proxy DNS process, after the Web Proxy sent the
		/// request.
		/// </summary>
		[Summable]
		[DisplayName("x-p2p-dns-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Web Proxy DNS process, after the Web Proxy sent the request.")]
		public TimeSpan P2pDnsWaitTime
		{
			// TimeSpan.MinValue means never assigned. It pairs with the DNS svc time below.
			get => this.p2pDnsWaitTime;
			set => this.p2pDnsWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-dns-svc-time is the time, in milliseconds to wait for the
		/// response from the Web Proxy DNS process, including the time required for the
		/// Web Proxy to send the request.
		/// </summary>
		[Summable]
		[DisplayName("x-p2p-dns-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Web Proxy DNS process, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pDnsSvcTime
		{
			// TimeSpan.MinValue means never assigned. It includes the send time that the DNS wait
			// time leaves out.
			get => this.p2pDnsSvcTime;
			set => this.p2pDnsSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2s-header-time is the time, in milliseconds to wait to
		/// write request header to server after first byte.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2s-header-time")]
		[ImageName("Hour")]
		[Description("Wait-time to write request header to server after first byte")]
		public TimeSpan P2sHeaderTime
		{
			get => this.p2sHeaderTime;
			set => this.p2sHeaderTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-s2p-header-time is the time, in milliseconds to read server
		/// header after receiving the first response byte.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-s2p-header-time")]
		[ImageName("Hour")]
		[Description("Wait-time for server header after first response byte")]
		public TimeSpan S2PHeaderTime
		{
			get => this.s2PHeaderTime;
			set => this.s2PHeaderTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-c2p-header-time is the time, in milliseconds to receive the
		/// complete client request header after first byte.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-c2p-header-time")]
		[ImageName("Hour")]
		[Description("Wait-time for complete client header after first byte")]
		public TimeSpan C2PHeaderTime
		{
			get => this.c2PHeaderTime;
			set => this.c2PHeaderTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2c-header-time is the time, in milliseconds to write the
		/// complete server response header to the client.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-s2p-header-time 2")]
		[ImageName("Hour")]
		[Description("Wait-time for complete header written to client")]
		public TimeSpan S2PHeaderTime2
		{
			get => this.s2PHeaderTime2;
			set => this.s2PHeaderTime2 = value;
		}

	    /// <summary>
		/// Gets or sets the x-p2p-mcafee-resp-svc-time is the time, in milliseconds to wait
		/// for the verdict from the McAfee scanning engine, including the time required for
		/// the Web Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-mcafee-resp-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the McAfee scanning engine, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pMcRespSvcTime
		{
			get => this.p2pMcRespSvcTime;
			set => this.p2pMcRespSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-mcafee-resp-wait-time is the time, in milliseconds to
		/// wait for the response from the McAfee scanning engine, after the Web Proxy
		/// sent the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-mcafee-resp-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the McAfee scanning engine, after the Web Proxy sent the request.")]
		public TimeSpan P2pMcRespWaitTime
		{
			get => this.p2pMcRespWaitTime;
			set => this.p2pMcRespWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-sophos-resp-svc-time is the time, in milliseconds to
		/// wait for the verdict from the Sophos scanning engine, including the time required
		/// for the Web Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-sophos-resp-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the Sophos scanning engine, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pSophosRespSvcTime
		{
			get => this.p2pSophosRespSvcTime;
			set => this.p2pSophosRespSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-sophos-resp-wait-time is the time, in milliseconds to
		/// wait for the response from the Sophos scanning engine, after the Web Proxy
		/// sent the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-sophos-resp-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Sophos scanning engine, after the Web Proxy sent the request.")]
		public TimeSpan P2pSophosRespWaitTime
		{
			get => this.p2pSophosRespWaitTime;
			set => this.p2pSophosRespWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-reputation-wait-time is the time, in milliseconds to
		/// wait for the response from the Web Reputation Filters, after the Web Proxy sent
		/// the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-reputation-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Web Reputation Filters, after the Web Proxy sent the request.")]
		public TimeSpan P2pReputWaitTime
		{
			get => this.p2pReputWaitTime;
			set => this.p2pReputWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-reputation-svc-time is the time, in milliseconds to
		/// wait for the verdict from the Web Reputation Filters, including the time required
		/// for the Web Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-reputation-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the Web Reputation Filters, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pReputSvcTime
		{
			get => this.p2pReputSvcTime;
			set => this.p2pReputSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-asw-req-wait-time is the time, in milliseconds to
		/// wait for the verdict from the Web Proxy anti-spyware process, after the Web
		/// Proxy sent the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-asw-req-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the Web Proxy anti-spyware process, after the Web Proxy sent the request.")]
		public TimeSpan P2pAswReqWaitTime
		{
			get => this.p2pAswReqWaitTime;
			set => this.p2pAswReqWaitTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-asw-req-svc-time is the time, in milliseconds to wait
		/// for the verdict from the Web Proxy anti-spyware process, including the time
		/// required for the Web Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-asw-req-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the Web Proxy anti-spyware process, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pAswReqSvcTime
		{
			get => this.p2pAswReqSvcTime;
			set => this.p2pAswReqSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-webroot-resp-svc-time is the time, in milliseconds to
		/// wait for the verdict from the Webroot scanning engine, including the time
		/// required for the Web Proxy to send the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-webroot-resp-svc-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the verdict from the Webroot scanning engine, including the time required for the Web Proxy to send the request.")]
		public TimeSpan P2pWebrootRespSvcTime
		{
			get => this.p2pWebrootRespSvcTime;
			set => this.p2pWebrootRespSvcTime = value;
		}
		
		/// <summary>
		/// Gets or sets the x-p2p-webroot-resp-wait-time is the time, in milliseconds to
		/// wait for the response from the Webroot scanning engine, after the Web Proxy
		/// sent the request.
		/// </summary>
		[Ignore]
		[Summable]
		[DisplayName("x-p2p-webroot-resp-wait-time")]
		[ImageName("Hour")]
		[Description("Wait-time to receive the response from the Webroot scanning engine, after the Web Proxy sent the request.")]
		public TimeSpan P2pWebrootRespWaitTime
		{
			get => this.p2pWebrootRespWaitTime;
			set => this.p2pWebrootRespWaitTime = value;
		}

        // The string and WebAddress fields here have no initialiser and read as null until set.
        // The long fields read as 0 until set, so an unassigned numeric field looks the same as
        // one that held a logged zero.
        private string cmfCode;
		private string cookie;
		private WebAddress referrer;
		private string userAgent;
	    private string forwardFor;
	    private string authMech;
		// Body byte count without headers, in a 64-bit long so summing many entries stays in
		// range.
		private long bytesSent;
		private string httpRequest;
		private string mimeType;
		private WebAddress uri;
		private string httpVersion;
		private string dcfCode;
	    private string computerName;
	    private string domainHeirarchy;
	    private string hostname;
	    private IPEndPoint clientIPPort = new IPEndPoint(IPAddress.Any, 0);
	    private string server;
	    // Body bytes to the client as a long, separate from the server-side count below.
	    private long scBodySize;
	    private long bytesReceived;
	    // Stored as long although HTTP status codes are three digits. 0 means no code was
	    // assigned.
	    private long httpResponseCode;
	    private string resultCode;
	    private string scResultCodeDenial;
	    private string userType;
	    private string aclDecisionTag;
	    private string avcApp;
	    private string avcBeh;
	    private string avcReqBody;
	    private string avcResBody;
	    private string avcReqHead;
	    private string avcResHead;
	    private string avcType;
	    // Bandwidth figure kept as a long, 0 when the entry gives none.
	    private long avcBW;
	    private string bwThrottled;
	    // Unlike the per-phase timings below, Duration starts at TimeSpan.Zero. An entry that
	    // never sets it therefore reads the same as one that logged zero elapsed time.
	    private TimeSpan duration;
	    private string errCode;
	    // Null until set. There is no default address as there is for the endpoints.
	    private IPAddress icapServer;
	    private string icapVerdict;
	    private string idsVerdict;
	    private string latency;
	    private string mcDetect;
	    private string mcScanError;
	    private string mcVirusType;
	    private string mcFile;
	    private string mcScanVerdict;
	    private string mcVirus;
	    private string reqDvsScanVerdict;
	    private string reqDvsThreat;
	    private string reqDvsVerdict;
	    private string reqRewrite;
	    private string respDvsScanVerdict;
	    private string respDvsThreat;
	    private string respDvsVerdict;
	    private string xResultCode;
	    private string sophosFile;
	    private string sophosScanErr;
	    private string sophosVirus;
	    // A long gives this identifier the full 64-bit range. Unassigned it stays 0, so 0 cannot
	    // tell "no transaction id" from a real id of zero.
	    private long transactionID;
	    // Kept as text because the decoded score may be fractional, for example 2.5, or the
	    // literal word none.
	    private string wbrsScore;
	    private string wbrsThreatReason;
	    private string wbrsThreatType;
	    // Held as a whole number. A fractional raw score has to be rounded or truncated before it
	    // is stored here.
	    private long rawWBRSScore;
	    // Numeric category codes are stored as long and read 0 when unset. The word none that the
	    // log uses for an uncategorised transaction has no numeric form here.
	    private long uRLCategoryCode;
	    private string webcatCodeAbbr;
	    private string webcatCodeFull;
	    // Same as the other numeric category codes: 0 when unassigned, and no slot for a logged
	    // none or an error name.
	    private long urlReqCatCode;
	    private string webcatReqCodeAbbr;
	    private string webcatReqCodeFull;
	    // Reads 0 when unassigned, the same as the request-side code.
	    private long urlRespCatCode;
	    private string webcatRespCodeAbbr;
	    private string webcatRespCodeFull;
	    private string webrootScanVerdict;
	    private long webrootSpyID;
	    private long traceID;
	    private long tRR;
	    private string webrootThreat;
	    // Every timing field below starts at TimeSpan.MinValue rather than zero, so a timing the
	    // entry never supplied stays apart from a real zero-millisecond reading. Anything that
	    // sums these [Summable] values has to skip the sentinel first. Adding TimeSpan.MinValue to
	    // any negative span overflows and throws OverflowException.
	    private TimeSpan p2sFirstByteTime = TimeSpan.MinValue;
	    private TimeSpan s2PFirstByteTime = TimeSpan.MinValue;
	    private TimeSpan c2PFirstByteTime = TimeSpan.MinValue;
	    private TimeSpan p2cFirstByteTime = TimeSpan.MinValue;
	    private TimeSpan p2pAuthWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pAuthSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pAvcSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pAvcWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2sBodyTime = TimeSpan.MinValue;
	    private TimeSpan s2PBodyTime = TimeSpan.MinValue;
	    private TimeSpan c2PBodyTime = TimeSpan.MinValue;
	    private TimeSpan p2CBodyTime = TimeSpan.MinValue;
	    private TimeSpan p2pFetchTime = TimeSpan.MinValue;
	    private TimeSpan p2pDcaRespWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pDcaRespSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pDnsWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pDnsSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2sHeaderTime = TimeSpan.MinValue;
	    private TimeSpan s2PHeaderTime = TimeSpan.MinValue;
	    private TimeSpan c2PHeaderTime = TimeSpan.MinValue;
	    private TimeSpan s2PHeaderTime2 = TimeSpan.MinValue;
	    private TimeSpan p2pMcRespSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pMcRespWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pSophosRespSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pSophosRespWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pReputWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pReputSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pAswReqWaitTime = TimeSpan.MinValue;
	    private TimeSpan p2pAswReqSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pWebrootRespSvcTime = TimeSpan.MinValue;
	    private TimeSpan p2pWebrootRespWaitTime = TimeSpan.MinValue;
	    private IPEndPoint destinationIPPort = new IPEndPoint(IPAddress.Any, 0);
		#region Public Constructors
		
		/// <summary>
		/// Default constructor, does nothing.
		/// </summary>
		public IronPortW3CWSASchema() {
		}
		#endregion
	}
}
