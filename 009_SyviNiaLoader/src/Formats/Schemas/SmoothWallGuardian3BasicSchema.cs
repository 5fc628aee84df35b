using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This represents a hit on a www server.
	/// </summary>
	[Serializable]
	[DisplayName("SmoothWall Guardian 3 Basic")]
	[FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class SmoothWallGuardian3BasicSchema : WebSchema
	{

		private int httpStatus;

		// Starts as the shared blank address so the fallback summary on SourceIP always has a
		// value to format.
		private IPAddress sourceIP = SyviNia.Library.IPHelper.Blank;

        // Starts as one empty string rather than an empty array, so an uncategorised hit still has
        // one category entry.
        private string[] category = new string[] { "" };

		private string action = "";

		// Reason and Policy start empty, so a line without them reports an empty value rather than
		// null.
		private string reason = "";

        private string policy = "";




		public SmoothWallGuardian3BasicSchema() { }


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
		/// The actions performed by the SmoothWall Guardian.
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("Actions taken by the device.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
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
		/// The reason.
		/// </summary>
		[Basic]
		[Normalised]
        [ImageName("Message")]
		[Description("The reason for the action that was performed.")]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		/// <summary>
		/// The policy.
		/// </summary>
		[Basic]
		[Normalised]
        [ImageName("Policy")]
		[Description("The policy that was triggered by the hit.")]
		public string Policy
		{
			get { return policy; }
			set { policy = value; }
		}
	}
}
