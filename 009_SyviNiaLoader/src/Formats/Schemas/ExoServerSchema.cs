using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for ExoServerSchema.
	/// </summary>
	[Serializable]
	[DisplayName("ExoServer")]
	[FallbackSummary("User","Combination of User and Source IP",new string[]{"[User]","[SourceIP.ToString]"},typeof(string),"User")]
	public class ExoServerSchema : WebSchema
	{
		// The FallbackSummary attribute on this class names SourceIP.ToString, so this field's
		// property must keep the name SourceIP.
		IPAddress sourceIP = IPHelper.Blank;
		// Status and Reason are kept as raw strings, so codes are grouped by their text, not
		// parsed as numbers.
		string status = "";
		string reason = "";

		/// <summary>
		/// Initialises a new instance of the <see cref="ExoServerSchema"/> class.
		/// </summary>
		public ExoServerSchema()
		{
		}


		/// <summary>
		/// IP address of the requesting client.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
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

		/// <summary>
		/// Status: The status indicating the success or failure of the HTTP request. 
		/// </summary>
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status indicating the success or failure of the HTTP request.")]
		public string Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}

		/// <summary>
		/// Reason why the action was bocked
		/// </summary>
		[Basic]
		[ImageName("Message")]
		[Description("The reason for the applied action")]
		public string Reason
		{
			get
			{
				return reason;
			}
			set
			{
				reason = value;
			}
		}
	}
}
