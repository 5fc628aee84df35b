/*
 * Holds one Web Washer access log record as a WebSchema subtype, with plain get/set properties for
 * source address, HTTP details, byte counts, referrer, reputation, categories, blocking, caching
 * and timing. Every backing field starts at a non-null default: empty strings, zero,
 * TimeSpan.Zero, WebAddress.None, IPHelper.Blank, or a one-element array holding an empty string.
 * Attributes on each property give its display name, image and description, and mark it as Basic,
 * Normalised, Summable or ByteSize. SummaryOriginDomain names four of this class's own properties:
 * MediaType, Status, Categories and Referrer. FallbackSummary builds a "User" summary from [User]
 * and [SourceIP.ToString].
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Web Washer Access Log"),
	SummaryOriginDomain("MediaType", "Status", "Categories", "Referrer"),
	FallbackSummary(
		"User",
		"A combination of Username and Source IP)",
		new string[2]{ "[User]", "[SourceIP.ToString]"},
		typeof(string), 
		"User"
	)]
	[Serializable]
	public class WebWasherAccessLogSchema : WebSchema
	{
		public WebWasherAccessLogSchema() {}



		#region Public Members

		private int status = 0;

		private IPAddress sourceIP = IPHelper.Blank;

		// Byte counts are long, so values above int's limit of 2,147,483,647 fit.
		private long sizeUploaded = 0;

		private long sizeDownloaded = 0;

		// WebAddress.None stands in for a missing referrer instead of null.
		private WebAddress referrer = WebAddress.None;

		private string httpMethod = "";

		private string httpVersion = "";

		private string userAgent = "";

		private long repScore = 0;

		// Array fields default to one empty-string element, not an empty array, so a reader of an
		// unset record gets Length 1 and an empty entry.
		private string[] attribute = { "" };

		private string blockReason = "";

		private string mediaType = "";

		private string profile = "";

		// Starts at TimeSpan.Zero, so an unset duration reads as zero length.
		private TimeSpan elapsedTime = TimeSpan.Zero;

		private string virusName = "";

		private string repLevel = "";

		private string cacheStatus = "";

		private string[] categories = { "" };

		// Exposed through the BlockedCategories property, whose name differs from this field.
		private string[] blockCat = { "" };

		private string author = "";

		#endregion

		/// <summary>
		/// Source IP
		/// </summary>
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("")]
		public IPAddress SourceIP 
		{
			// Unlike the other described properties, SourceIP carries an empty Description.
			get { return sourceIP; }
			set { sourceIP = value; }
		}


		/// <summary>
		/// HTTP Method
		/// </summary>
		[Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("The requested command")]
		public string HttpMethod
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}

	

		/// <summary>
		/// HTTP Version
		/// </summary>
		[Normalised, DisplayName("HTTP Version"), ImageName("Version"), Description("The version of HTTP used in the connection.")]
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}

		/// <summary>
		/// StatusCode
		/// </summary>
		[Basic, DisplayName("Status Code"), ImageName("StatusCode"), Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int Status
		{
			get { return status; }
			set
			{
				// Any int is stored as given; the setter applies no range check to status codes.
				status = value;
			}
		}


		/// <summary>
		/// BytesUploaded
		/// </summary>
		[Basic, ByteSize, Summable, DisplayName("Bytes Sent")]
		public long SizeUploaded 
		{
			// SizeUploaded and SizeDownloaded are the only properties marked ByteSize; both are
			// also Summable.
			get { return sizeUploaded; }
			set { sizeUploaded = value; }
		}

		/// <summary>
		/// BytesDownloaded
		/// </summary>
		[Basic, ByteSize, Summable, DisplayName("Bytes Received")]
		public long SizeDownloaded 
		{
			get { return sizeDownloaded; }
			set { sizeDownloaded = value; }
		}


		/// <summary>
		/// Referrer
		/// </summary>
		[Basic, DisplayName("Referrer"), ImageName("Site"), Description("This shows the refererring site for incoming Web records")]
		public WebAddress Referrer 
		{
			get { return referrer; }
			set { referrer = value; }
		}

		/// <summary>
		/// UserAgent
		/// </summary>
		[Normalised, DisplayName("User Agent"), ImageName("Agent"), Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent 
		{
			get { return userAgent; }
			set { userAgent = value; }
		}
		/// <summary>
		/// Attribute
		/// </summary>
		[DisplayName("Attribute"), ImageName("Category"), Description("Content of the X-Attribute header (ICAP client) including the categories a blocked request was assigned to, as well as information on whether the blocking was due to RTC or the Access Control List.")]
		public string[] Attribute 
		{
			// Returns the stored array itself, so a caller that changes its elements changes this
			// record.
			get { return attribute; }
			set { attribute = value; }
		}
		/// <summary>
		/// blockReason
		/// </summary>
		[Normalised, DisplayName("Block Reason"), ImageName("Message"), Description("The reason the hit was blocked.")]
		public string BlockReason 
		{
			get { return blockReason; }
			set { blockReason = value; }
		}

		/// <summary>
		/// mediaType
		/// </summary>
		[Basic, Normalised, DisplayName("Media Type"), ImageName("File"), Description("The type of file the filename is.")]
		public string MediaType 
		{
			get { return mediaType; }
			set { mediaType = value; }
		}

		/// <summary>
		/// policy
		/// </summary>
		[Basic, Normalised, ImageName("Policy"), Description("The policy type that generated the hit")]
		public string Profile 
		{
			// Profile and Author carry no DisplayName attribute, unlike the other properties here.
			get { return profile; }
			set { profile = value; }
		}
		/// <summary>
		/// elapsedTime
		/// </summary>
		[Basic, Summable, DisplayName("Duration")]
		public TimeSpan ElapsedTime 
		{
			// ElapsedTime is Summable but, unlike the byte counts, not marked ByteSize.
			get { return elapsedTime; }
			set { elapsedTime = value; }
		}
		/// <summary>
		/// virusName
		/// </summary>
		[Basic, Normalised, DisplayName("Virus Name"), ImageName("Infection"), Description("The name of the virus that was detected.")]
		public string VirusName 
		{
			get { return virusName; }
			set { virusName = value; }
		}
		/// <summary>
		/// repScore
		/// </summary>
		[Basic, DisplayName("Reputation Score"), ImageName("Version"), Description("The score given to the hit based on its reputation.")]
		public long RepScore 
		{
			// The reputation score is a long starting at 0; RepLevel holds a separate textual
			// level.
			get { return repScore; }
			set { repScore = value; }
		}
		/// <summary>
		/// repLevel
		/// </summary>
		[Basic, Normalised, DisplayName("Reputation"), ImageName("Certificate"), Description("Reputation level of an object filtered by McAfee Web Gateway")]
		public string RepLevel 
		{
			get { return repLevel; }
			set { repLevel = value; }
		}

		/// <summary>
		/// cacheStatus
		/// </summary>
		[Normalised, DisplayName("Cache Status"), ImageName("Cached"), Description("Indicates the status of the cached data.")]
		public string CacheStatus 
		{
			get { return cacheStatus; }
			set { cacheStatus = value; }
		}
		/// <summary>
		/// cat
		/// </summary>
		[Basic, Normalised, DisplayName("Category"), ImageName("Category"), Description("The categories that the data matched to")]
		public string[] Categories 
		{
			// As with Attribute, the getter hands out the stored array rather than a copy.
			get { return categories; }
			set { categories = value; }
		}

		/// <summary>
		/// blockCat
		/// </summary>
		[Basic, Normalised, DisplayName("Blocked Categories"), ImageName("Category"), Description("The blocked categories that the data matched to")]
		public string[] BlockedCategories 
		{
			get { return blockCat; }
			set { blockCat = value; }
		}

		/// <summary>
		/// Author
		/// </summary>
		[Normalised, ImageName("Message"), Description("Information on whether a log file was written on the ICAP client in REQMOD or RESPMOD mode")]
		public string Author 
		{
			get { return author; }
			set { author = value; }
		}

	}
}
