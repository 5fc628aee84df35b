using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This represents a hit on a www server.
	/// </summary>
	[Serializable]
	[DisplayName("SmoothWall Guardian")]
	[FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class SmoothWallGuardianNewSchema : WebSchema
	{

		private int httpStatus;

		private IPAddress sourceIP = SyviNia.Library.IPHelper.Blank;

		private string message = "";

		private string httpMethod = "";

		// Defaults to zero, so a hit with no score reads as the lowest level.
		private int score;

		// A one-element array of an empty string, so a hit with no category still groups under one
		// empty category.
		private string[] category = new string[] { "" };

		private string mimeType = "";

		private string clientHost = "";

		// Carries only a display name, with no Basic, Normalised or icon attribute, so it is kept
		// off the main field list.
		private int filterID;

		private string filterGroup = "";

		private string userAgent = "";

		// Starts as the blank address, like SourceIP, so it is never null before an import sets
		// it.
		private IPAddress serverAddress = SyviNia.Library.IPHelper.Blank;

		private string searchEngineString = "";




		public SmoothWallGuardianNewSchema() { }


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
			set { sourceIP = value; }
		}

		/// <summary>
		/// The message.
		/// </summary>
		[Basic]
		[Normalised]
		[Message]
        [ImageName("Message")]
		[Description("Information about the hit.")]
		public string Message
		{
			get { return message; }
			set { message = value; }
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
			set { httpStatus = value; }
		}

		/// <summary>
		/// The score.
		/// </summary>
		[Basic]
        [ImageName("IDP")]
		[Description("The level of danager the hit is associated with.")]
		public int Score
		{
			get { return score; }
			set { score = value; }
		}

		/// <summary>
		/// The category categorization.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Category")]
		[ImageName("Category")]
		[Description("The Categories that the hit matched to")]
		public string[] Category
		{
			get { return category; }
			set { category = value; }
		}

		/// <summary>
		/// The filter ID.
		/// </summary>
		[DisplayName("Filter ID")]
		public int FilterID
		{
			get { return filterID; }
			set { filterID = value; }
		}

		/// <summary>
		/// The MIME type.
		/// </summary>
		[Normalised]
		[DisplayName("MIME Type")]
        [ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string MimeType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}

		/// <summary>
		/// The resolved name of the client host.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Client Host")]
		[ImageName("Computer")]
		[Description("The resolved name of the computer.")]
		public string ClientHost
		{
			get { return clientHost; }
			set { clientHost = value; }
		}

		/// <summary>
		/// The filter group.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Filter Group")]
		[ImageName("Event")]
		[Description("The filter group the hit was associated with.")]
		public string FilterGroup	
		{
			get { return filterGroup; }
			set { filterGroup = value; }
		}

		/// <summary>
		/// The agent used by the client.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get { return userAgent; }
			set { userAgent = value; }
		}

		/// <summary>
		/// The IP address of the server.
		/// </summary>
		[Basic]
		[DisplayName("Server IP")]
		[ImageName("Server")]
		[Description("The IP of the server computer.")]
		public IPAddress ServerAddress
		{
			get { return serverAddress; }
			set { serverAddress = value; }
		}

		/// <summary>
		/// The string used in the search engine.
		/// </summary>
		[Normalised]
		[DisplayName("Search Engine String")]
		[ImageName("Message")]
		[Description("The string used in the search engine.")]
		public string SearchEngineString
		{
			get { return searchEngineString; }
			set { searchEngineString = value; }
		}
	}
}
