/*
 * Represents a SmoothWall proxy log entry as a WebSchema subclass with four properties over
 * private fields: source address, HTTP method, action and reason. FallbackSummary names a "User"
 * summary built from the literal tokens "[User]" and "[SourceIP.ToString]".
 */
using System;

using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[DisplayName("SmoothWall Proxy"), FallbackSummary("User", "Combination of Username and Source IP", new string[]{"[User]", "[SourceIP.ToString]"} , typeof(String), "User")]
	public class SmoothWallProxySchema : WebSchema, ICloneable
	{
		#region Declaration
		
		// SourceIP starts as IPHelper.Blank rather than null, the same default the Guardian 7
		// schema uses.
		private System.Net.IPAddress sourceIP = IPHelper.Blank;
		private string httpMethod = "";
		private string action = "";
		private string reason = "";

		#endregion	

		#region Constructor
		public SmoothWallProxySchema() :base()
		{
		}

		#endregion

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Properties

		[Basic(),
		DisplayName("Source"),
		ImageName("Computer"),
		Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public System.Net.IPAddress SourceIP
		{
			get{ return sourceIP; }
			set{ sourceIP = value; }
		}

		[Basic(),
		DisplayName("HTTP Method"),
		ImageName("HTTPMethod"),
		Normalised(),
		Description("The requested command")]
		public string HttpMethod
		{
			get{ return httpMethod; }
			set{ httpMethod = value; }
		}

		[Basic(),
		ImageName("Action"),
		Normalised(),
		Description("Actions taken by the device.")]
		public string Action
		{
			get{ return action; }
			set{ action = value; }
		}
		
		[Basic(),
		ImageName("Message"),
		Normalised(),
		Description("The reason for the action that was performed.")]
		public string Reason
		{
			get{ return reason; }
			set{ reason = value; }
		}

		#endregion
	}
}
