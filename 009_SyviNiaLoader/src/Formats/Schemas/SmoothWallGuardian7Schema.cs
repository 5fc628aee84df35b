/*
 * Represents a SmoothWall Guardian 7.0 web log entry as a WebSchema subclass whose properties only
 * read and write private fields. FallbackSummary declares a "User" summary built from the tokens
 * "[User]" and "[SourceIP.ToString]", which spell out member names as literal text.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[DisplayName("SmoothWall Guardian 7.0"), FallbackSummary("User", "Combination of Username and Source IP", new string[]{"[User]", "[SourceIP.ToString]"} , typeof(String), "User")]
	public class SmoothWallGuardian7Schema : WebSchema
	{
		#region Declaration
		
		private System.Net.IPAddress sourceIP = IPHelper.Blank;
		// Category starts as a one-element array holding an empty string, so Length is 1, not 0,
		// until a setter replaces it. The getter returns the array itself, so writing an element
		// changes this record.
		private string[] category = {""};
		private string httpStatus = "";
		private string httpMethod = "";
		private string action = "";
		private int httpStatus1 = 0;

		#endregion	

		#region Constructor
		public SmoothWallGuardian7Schema() :base()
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
		ImageName("Category"),
		Normalised(),
		Description("The Categories that the hit matched to")]
		public string[] Category
		{
			get{ return category; }
			set{ category = value; }
		}

		
		
		// HttpStatus keeps its string field but is marked Obsolete, Hidden and Ignore. The numeric
		// code lives separately in NewHttpStatus, and setting one never updates the other.
		[Ignore(),
		Obsolete,
		Hidden(),
		DisplayName("HTTP Status Code"),
		Normalised()]
		public string HttpStatus
		{
			get{ return httpStatus; }
			set{ httpStatus = value; }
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
		DisplayName("Status Code"),
		ImageName("StatusCode"),
		Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int NewHttpStatus
		{
			get{ return httpStatus1; }
			set{ httpStatus1 = value; }
		}
		#endregion
	}
}
