using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record layout for the BlueCoat ProxySG custom log. The source address is kept as a string
	/// here, so it is grouped as text rather than as an IP address.
	/// </summary>
	[Serializable]
	[DisplayName("BlueCoat ProxySG Custom")]
	public class BlueCoatProxySGCustomSchema : WebSchema
	{
		/// <summary>
		/// See comments for the BytesSent property.
		/// </summary>
		long bytesSent;

		/// <summary>
		/// See comments for the BytedReceived property.
		/// </summary>
		long bytesReceived;

		/// <summary>
		/// See comments for the SourceIP property.
		/// </summary>
		string sourceIP = "";

		/// <summary>
		/// See comments for the HttpMethod property.
		/// </summary>
		string httpMethod = "";

		/// <summary>
		/// See comments for the HttpVersion property.
		/// </summary>
		string httpVersion = "";

		/// <summary>
		/// See comments for the StatusCode property.
		/// </summary>
		string statusCode = "";

		/// <summary>
		/// See comments for the Category property.
		/// </summary>
		string category = "";

		/// <summary>
		/// See comments for the FilterResult property.
		/// </summary>
		string filterResult = "";

		/// <summary>
		/// See comments for the Action property.
		/// </summary>
		string action = "";

		/// <summary>
		/// See comments for the TimeTaken property.
		/// </summary>
		TimeSpan timeTaken = TimeSpan.Zero;

		/// <summary>
		/// See comments for the Hierarchy property.
		/// </summary>
		string hierarchy = "";

		/// <summary>
		/// See comments for the SupplierName property.
		/// </summary>
		string supplierName = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="BlueCoatProxySGCustomSchema"/> class.
		/// </summary>
		public BlueCoatProxySGCustomSchema() : base()
		{
		}

		/// <summary>
		/// Cloning this layout always throws, so any caller that copies records must not be given
		/// this schema.
		/// </summary>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// </summary>
		/// <value>The source IP.</value>
		[Basic, Normalised]
		[DisplayName("Source"), ImageName("Computer")]
		[Description("IP address of the client")]
		public string SourceIP
		{
			// Defaults to the empty string, so an unparsed field reads as blank rather than null.
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The HTTP method.</value>
		[Basic, Normalised]
		[DisplayName("HTTP Method"), ImageName("HTTPMethod")]
		[Description("The method associated with the instant message")]
		public string HttpMethod
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The HTTP version.</value>
		[Normalised]
		[DisplayName("Version"), ImageName("Version")]
		[Description("The protocol version used.")]
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The status code.</value>
		[Basic, Normalised]
		[DisplayName("Status Code"), ImageName("StatusCode")]
		[Description("The code returned by the cache to the client (HTTP code).")]
		public string StatusCode
		{
			get { return statusCode; }
			set { statusCode = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The bytes sent.</value>
		[Summable, Basic, ByteSize]
		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			// Summable totals are held as long, so large per-hit byte counts can be added across
			// many records.
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The bytes received.</value>
		[Summable, Basic, ByteSize]
		[DisplayName("Bytes Received")]
		public long BytedReceived
		{
			// The property is spelled BytedReceived while its field and the other schemas use
			// BytesReceived. Reports and mappings bind to this exact name, so renaming it changes
			// the column they find.
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The category.</value>
		[Basic, Normalised]
		[ImageName("Category")]
		[Description("The category the hit matched to")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The filter result.</value>
		[Normalised]
		[DisplayName("Filter Result")]
		[Description("UFS event (May differ between Websense or SmartFilter or others).")]
		public string FilterResult
		{
			// Values depend on the filtering product in use, so they are grouped as given and not
			// mapped to a fixed set.
			get { return filterResult; }
			set { filterResult = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The Action.</value>
		[Normalised]
		[DisplayName("Action"), ImageName("Action")]
		[Description("The action taken to process this request")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The time taken.</value>
		[Summable, Basic]
		[DisplayName("Duration")]
		public TimeSpan TimeTaken
		{
			// Summed across hits, so the total is the combined duration, for example 2 s plus 3 s
			// gives 5 s, not elapsed wall time.
			get { return timeTaken; }
			set { timeTaken = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The hierarchy.</value>
		[Normalised]
		[DisplayName("Hierarchy"), ImageName("Server")]
		[Description("How and where the object was retrieved from the cache hierarchy (DIRECT from the server, PARENT_HIT = from the parent cache, and so on).")]
		public string Hierarchy
		{
			// Marked Normalised but not Basic, so it is available for grouping without being one
			// of the basic fields.
			get { return hierarchy; }
			set { hierarchy = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>Name of the supplier.</value>
		[Normalised]
		[DisplayName("Supplier Name"), ImageName("Server")]
		[Description("Name of the supplier")]
		public string SupplierName
		{
			get { return supplierName; }
			set { supplierName = value; }
		}
	}
}
