using System;
using System.Net;
using System.Net.Sockets;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	// With the help of http://www.cisco.com/en/US/docs/security/wsa/wsa_7.0/Configuration_and_Maintenance_Guide/progconfig_wad.html

	[DisplayName("IronPort WSA Squid Format")]
	public class IronPortWSASquidSchema : WebSchema
	{
		/// <summary>
		/// The schema fields hold only the values a parser assigns, and none of them is checked or
		/// converted here. Each public property below reads and writes the matching field with no
		/// further logic.
		/// </summary>
		private TimeSpan duration;
		private IPAddress clientIP;
		private string cacheResultCode;
		private long httpResponseCode;
		private string firstLineofRequest;
		private string timeoutCode;
		private string domainHierarchy;
		private string mimeType;
		private string aCLDecisionTag;
		private string category;
		private string categoryAbb;
		/// <summary>
		/// This is a float, so the reputation score keeps its fractional part. Values such as -3.5
		/// survive the round trip unchanged.
		/// </summary>
		private float wbrs;
		private string dvsScanVerdict;
		private int dvsScanCode;
		private string spyname;
		private long tRR;
		private long spyID;
		private long traceID;
		private string msg;

		#region Properties

		/// Time to process request e.g. "u10" how long the requestwas
		[Basic]
		[Summable]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		/// Client Address
		[Basic]
		[DisplayName("Client IP")]
		public IPAddress ClientIP
		{
			get { return clientIP; }
			set { clientIP = value; }
		}

		/// Squid result code e.g. "TCP_HIT" the status 
		/// as result of the providing the client to request
		[DisplayName("Cache Result Code")]
		[Normalised]
		public string CacheResultCode
		{
			get { return cacheResultCode; }
			set { cacheResultCode = value; }
		}

		/// HTTP response code.
		[DisplayName("HTTP Response Code")]
		public long HttpResponseCode
		{
			get { return httpResponseCode; }
			set { httpResponseCode = value; }
		}

		/// First line of request. 
		/// The first line of request is the main URI and all its components. 
		/// e.g. «GET http://www.paypal.com/ HTTP/1.1»
		[DisplayName("HTTP Request")]
		[Normalised]
		public string FirstLineofRequest
		{
			get { return firstLineofRequest; }
			set { firstLineofRequest = value; }
		}

		/// Squid timeout code.
		/// The status as a result of an originating host request 
		/// from the appliance e.g. "NONE", "DIRECT"
		[DisplayName("Timeout Code")]
		[Normalised]
		public string TimeoutCode
		{
			get { return timeoutCode; }
			set { timeoutCode = value; }
		}

		/// Hierarchy information.
		/// The hostname of remote system works from which fc-appliance can get an answer.
		/// The answer is aquired in the way specified by squid code e.g. "NONE", "DIRECT" how http-request was
		[DisplayName("Domain Hierarchy")]
		[Normalised]
		public string DomainHierarchy
		{
			get { return domainHierarchy; }
			set { domainHierarchy = value; }
		}

		/// The content type of the object being requested as specified in the HTTP reply headers.
		[DisplayName("Mime Type")]
		[Normalised]
		public string MimeType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}

		/// Each access control decision for accessing the policy is accompanied which decision tags.
		/// These decision tags indicated how a URL was retrieved and can be compared back to access log entries.
		[DisplayName("ACL decision tag")]
		[Normalised]
		public string ACLDecisionTag
		{
			get { return aCLDecisionTag; }
			set { aCLDecisionTag = value; }
		}

		/// Category
		/// The URL category. If it was blocked return e.g. «IW_porn» which category was blocked
		[Basic]
		[Normalised]
		[DisplayName("Category")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		/// Abbreviated category code
		[Message]
		[Normalised]
		[DisplayName("Category Abbreviation")]
		public string CategoryAbb
		{
			get { return categoryAbb; }
			set { categoryAbb = value; }
		}

		/// Web Reputation score
		[DisplayName("Web Reputation Score")]
		public float Wbrs
		{
			get { return wbrs; }
			set { wbrs = value; }
		}

		/// DVS verdict for the transaction. 
		/// If the response was clean it return a verdict e.g. "CLEAN", "MALICIOUS", "UNSCANNABLE"
		[Normalised]
		[Basic]
		[DisplayName("DVS Scan Verdict")]
		public string DvsScanVerdict
		{
			get { return dvsScanVerdict; }
			set { dvsScanVerdict = value; }
		}

		///The error code for unsuccessful scans e.g. "0"
		[DisplayName("DVS Scan Code")]
		[Message]
		public int DvsScanCode
		{
			get { return dvsScanCode; }
			set { dvsScanCode = value; }
		}

		/// Name of the threat
		[DisplayName("Spyname")]
		[Normalised]
		public string Spyname
		{
			get { return spyname; }
			set { spyname = value; }
		}

		/// <summary>
		/// This carries no description. The DisplayName attribute is the only label reports show
		/// for it.
		/// </summary>
		[DisplayName("TRR")]
		public long TRR
		{
			get { return tRR; }
			set { tRR = value; }
		}

		/// Threat risk identification code for the request.
		[DisplayName("Spy ID")]
		public long SpyID
		{
			get { return spyID; }
			set { spyID = value; }
		}

		/// Trace ID number
		[DisplayName("Trace ID")]
		public long TraceID
		{
			get { return traceID; }
			set { traceID = value; }
		}

		/// Content of the custom string (Additional Message). This field consists of an identifying label. 
		/// The value that is logged for this field can be a static value that you specify with the custom logging string, 
		/// the value of a standard access log field, or the value of a GUID header (if L4TM header logging is configured).
		[DisplayName("Extra/Custom logged data")]
		[Normalised]
		public string Msg
		{
			get { return msg; }
			set { msg = value; }
		}

		#endregion Properties

	}
}
