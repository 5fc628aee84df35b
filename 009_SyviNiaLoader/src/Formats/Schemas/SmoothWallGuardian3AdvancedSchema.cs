/*
 * Holds one SmoothWall Guardian 3 Advanced web hit as a WebSchema subclass. It carries flags,
 * identifiers, raw request and response text, two addresses, a duration and two string arrays.
 * Each property is a plain pass-through to one private backing field, so no property is computed
 * from another. Every field starts from a non-null default, so a record read before any assignment
 * yields empty strings, blank addresses, zero numbers, false flags (bar Successful) and
 * one-element arrays rather than nulls. The class never reads its own attributes.
 */
using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This represents a hit on a www server.
	/// </summary>
	[Serializable]
	[DisplayName("SmoothWall Guardian 3 Advanced")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class SmoothWallGuardian3AdvancedSchema : WebSchema
	{

		// Starts false like canpersist; nothing in this class keeps Blocked and Canpersist
		// consistent, so a record can carry both as true if they are assigned that way.
		private bool blocked;

		private bool canpersist;

		private string sourceHost = "";

		private string sourceID = "";

		// Starts as IPHelper.Blank instead of null, so a record whose source address was never
		// assigned still returns a non-null IPAddress from SourceIP.
		private IPAddress sourceIP = SyviNia.Library.IPHelper.Blank;

		private bool containsadverts;

		private string destdomain = "";

		private string groupmap = "";

		// Left at 0 when no status is assigned; a reader then sees 0 rather than a real HTTP code,
		// so code that groups by status meets that value too.
		private int httpStatus;

		private bool https;

		private string httpMethod = "";

		private bool mitmed;

		private string producerid = "";

		private string quotainfo = "";

		private string reqbody = "";

		private string reqheaders = "";

		private string requesttags = "";

		private string requesttagsinfo = "";

		private string respbody = "";

		private string ruleid = "";

		private string sessionid = "";

		// The only bool that starts true; blocked, canpersist, containsadverts, https, mitmed and
		// transparent all start false, so a hit counts as successful unless this flag is cleared.
		private bool successful = true;

		private string tagset = "";

		private string tagsetinfo = "";

		private string transactionid = "";

		private bool transparent;

		// Kept apart from sourceIP with the same IPHelper.Blank default; nothing here copies one
		// address into the other, so each must be set on its own.
		private IPAddress visibleip = SyviNia.Library.IPHelper.Blank;

		// Zero until set, so a hit with no time assigned reads as a zero-length duration; TimeSpan
		// is a value type and can never be null.
		private TimeSpan duration = TimeSpan.Zero;

		private string userAgent = "";

        private string urlCategory = "";

        private string protocol = "";

        private string contentType = "";

        private string disposition = "";

        private string action = "";

        // Both array fields start as a one-element array holding an empty string, not an empty
        // array, so Length is 1 and element 0 can be read on a fresh record without a bounds
        // check.
        private string[] urlCategories = new string[] { "" };

        private string[] time_filter = new string[] { "" };




		// Takes no arguments; the starting state comes entirely from the field initialisers, and
		// values are then assigned through the property setters.
		public SmoothWallGuardian3AdvancedSchema() { }


		[Basic]
        [ImageName("Flag")]
		[Description("If the hit was blocked or not.")]
		public bool Blocked
		{
			get { return blocked; }
			set { blocked = value; }
		}

        [ImageName("Flag")]
		[Description("If the hit was allowed to continue or not.")]
		public bool Canpersist
		{
			get { return canpersist; }
			set { canpersist = value; }
		}

		/// <summary>
		/// The resolved name of the client host.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Source Host Name")]
		[ImageName("Computer")]
		[Description("This is the resolved name of the client (remote host) which made the request to the server.")]
		public string SourceHost
		{
			get { return sourceHost; }
			// Assigning null replaces the empty-string default, and later reads return null; the
			// same holds for the other string, IPAddress and array properties here.
			set { sourceHost = value; }
		}

		/// <summary>
		/// The Source ID.
		/// </summary>
		[Message]
		[DisplayName("Source ID")]
        [ImageName("Id")]
		[Description("This is the ID of the client (remote host) which made the request to the server.")]
		public string SourceID
		{
			get { return sourceID; }
			set { sourceID = value; }
		}

		/// <summary>
		/// The IP address of the client host.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			// The getter returns the stored IPAddress reference itself, so the caller and this
			// record share one object.
			set { sourceIP = value; }
		}

        [ImageName("Flag")]
		[Description("If the hit contained adverts or not.")]
		public bool Containsadverts
		{
			get { return containsadverts; }
			set { containsadverts = value; }
		}

		/// <summary>
		/// The destination domain.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Destination Domain")]
		[ImageName("Computer")]
		[Description("The destination domain for this hit")]
		public string Destdomain
		{
			get { return destdomain; }
			set { destdomain = value; }
		}
		
		[Ignore]
		[Normalised]
		[DisplayName("Group Map")]
        [ImageName("Message")]
		[Description("Information about the group map for this hit")]
		public string Groupmap
		{
			get { return groupmap; }
			set { groupmap = value; }
		}

		/// <summary>
		/// The HTTP status, conveying the result of the request.
		/// </summary>
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int HttpStatus
		{
			get { return httpStatus; }
			// Any int is accepted, including negative numbers or values outside the 100 to 599
			// HTTP range.
			set { httpStatus = value; }
		}

		[Basic]
        [ImageName("Flag")]
		[Description("If the hit was https or not.")]
		public bool Https
		{
			get { return https; }
			set { https = value; }
		}

		/// <summary>
		/// The HTTP request method, indicating the action performed (PUT, POST, GET).
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string HttpMethod
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}

		[Basic]
        [ImageName("Flag")]
		[Description("If the hit was mitmed or not.")]
		public bool Mitmed
		{
			get { return mitmed; }
			set { mitmed = value; }
		}

		/// <summary>
		/// The producer ID.
		/// </summary>
		[Message]
		[DisplayName("Producer ID")]
        [ImageName("Id")]
		[Description("This is the ID of the producer.")]
		public string Producerid
		{
			get { return producerid; }
			set { producerid = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Quota info")]
        [ImageName("Message")]
		[Description("Information about the time used for this hit.")]
		public string Quotainfo
		{
			// Quotainfo is kept as text; nothing in this class parses it into Duration, so both
			// values must be assigned separately to stay in step.
			get { return quotainfo; }
			set { quotainfo = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Request Body")]
        [ImageName("Message")]
		[Description("Information about the request body for this hit.")]
		public string Reqbody
		{
			get { return reqbody; }
			set { reqbody = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Request headers")]
        [ImageName("Message")]
		[Description("Information about the request headers for this hit.")]
		public string Reqheaders
		{
			get { return reqheaders; }
			set { reqheaders = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Request tags")]
        [ImageName("Message")]
		[Description("Information about the request tags for this hit.")]
		public string Requesttags
		{
			get { return requesttags; }
			set { requesttags = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Request tags info")]
        [ImageName("Message")]
		[Description("Extra information about the request tags for this hit.")]
		public string Requesttagsinfo
		{
			get { return requesttagsinfo; }
			set { requesttagsinfo = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Responce body")]
        [ImageName("Message")]
		[Description("Information about the hit data.")]
		public string Respbody
		{
			get { return respbody; }
			// Stored as one string; Disposition is described as coming from this field but is held
			// separately and never extracted from it here.
			set { respbody = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Rule ID")]
        [ImageName("Id")]
		[Description("This is the rule information for this hit.")]
		public string Ruleid
		{
			get { return ruleid; }
			set { ruleid = value; }
		}

		/// <summary>
		/// The session ID.
		/// </summary>
		[Message]
		[DisplayName("Session ID")]
        [ImageName("Id")]
		[Description("This is the ID of the session.")]
		public string Sessionid
		{
			get { return sessionid; }
			set { sessionid = value; }
		}

        [ImageName("Flag")]
		[Description("If the hit was successful or not.")]
		public bool Successful
		{
			get { return successful; }
			set { successful = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Tag Set")]
        [ImageName("Message")]
		[Description("Information about the tag set for this hit.")]
		public string Tagset
		{
			get { return tagset; }
			set { tagset = value; }
		}

		[Ignore]
		[Message]
		[DisplayName("Tag Set Info")]
        [ImageName("Message")]
		[Description("Extra information about the tag set for this hit.")]
		public string Tagsetinfo
		{
			get { return tagsetinfo; }
			set { tagsetinfo = value; }
		}

		/// <summary>
		/// The transaction ID.
		/// </summary>
		[Message]
		[DisplayName("Transaction ID")]
        [ImageName("Id")]
		[Description("This is the ID of the transaction.")]
		public string Transactionid
		{
			get { return transactionid; }
			set { transactionid = value; }
		}

        [ImageName("Flag")]
		[Description("If the hit was transparent or not.")]
		public bool Transparent
		{
			get { return transparent; }
			set { transparent = value; }
		}

		/// <summary>
		/// The visable IP address of the client host.
		/// </summary>
		[DisplayName("Visual IP")]
		[ImageName("Computer")]
		[Description("This is the visual IP address of the client (remote host) which made the request to the server.")]
		public IPAddress VisibleIP
		{
			get { return visibleip; }
			set { visibleip = value; }
		}

		/// <summary>
		/// The amount of time used for this transfer.
		/// </summary>
		[Basic]
		[Summable]
        [ImageName("Hour")]
		[Description("Quota Info duration amount.")]
		public TimeSpan Duration
		{
			get { return duration; }
			// Being a TimeSpan, the value is copied in and out; negative durations are stored as
			// given.
			set { duration = value; }
		}

        /// <summary>
		/// The agent used by the client.
		/// </summary>
		[Normalised]
		[DisplayName("User Agent")]
        [ImageName("Agent")]
		[Description("This is the name of the application that made the network request.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}

        /// <summary>
        /// The category for an URL.
        /// </summary>
        [Obsolete()]
        [Hidden()]
        [Ignore()]
        [Normalised()]
        [DisplayName("Category")]
        [ImageName("Category")]
        [Description("Specifies the URL category that is assigned to the requested URL.")]
        public string UrlCategory
        {
            // Marked Obsolete, so any use of UrlCategory compiles with a warning; UrlCategories
            // holds categories as an array beside it, and the class does not keep the two in step.
            get { return urlCategory; }
            set { urlCategory = value; }
        }

        /// <summary>
        /// The protocol used for the session and connection.
        /// </summary>
        [Basic()]
        [Normalised()]
        [ImageName("Protocol")]
        [Description("The application protocol used for the connection. Common values are HTTP, HTTPS, and FTP.")]
        public string Protocol
        {
            get { return protocol; }
            // Protocol is free text set apart from the Https flag; assigning "HTTPS" here does not
            // set Https, nor the reverse.
            set { protocol = value; }
        }

        /// <summary>
        /// The content type of a connection.
        /// </summary>
        [Normalised()]
        [DisplayName("Content Type")]
        [ImageName("MIMEObject")]
        [Description("HTTP header designated content type.")]
        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        /// <summary>
        /// The disposition information contained in the resbody field.
        /// </summary>
        [Normalised()]
        [Description("The disposition information contained in the resbody field.")]
        public string Disposition
        {
            // Must be assigned directly; it is not computed from Respbody on read.
            get { return disposition; }
            set { disposition = value; }
        }

        /// <summary>
        /// The action performed for the current session or connection.
        /// </summary>
        [Basic()]
        [Normalised()]
        [ImageName("Action")]
        [Description("The action performed for the current session or connection.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// The category array for an URL.
        /// </summary>
        [Basic()]
        [Normalised()]
        [DisplayName("Categories")]
        [ImageName("Category")]
        [Description("Specifies the URL category that is assigned to the requested URL.")]
        public string[] UrlCategories
        {
            get { return urlCategories; }
            // Stores the caller's array reference, so later changes made to that array by the
            // caller show through this property.
            set { urlCategories = value; }
        }

        /// <summary>
        /// The time filter applied to the data.
        /// </summary>
        [Ignore()]
        [Normalised()]
        [DisplayName("Time Filter")]
        [ImageName("Action")]
        [Description("A time filter applied to the data.")]
        public string[] Time_filter
        {
            get { return time_filter; }
            // Shares its array by reference in the same way as UrlCategories, and starts from the
            // same one-element default.
            set { time_filter = value; }
        }
	}
}
