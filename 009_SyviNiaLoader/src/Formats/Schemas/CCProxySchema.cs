/*
 * Holds one CCProxy log record as a WebSchema subtype with source address, host, HTTP method and
 * version, protocol, status code and free-text information. Every backing field starts at a
 * non-null default (empty string, zero, or IPHelper.Blank), so readers see a blank value rather
 * than null for fields a record never set. The attributes on each property supply its display
 * name, image name and description. The class-level FallbackSummary names a "User" summary built
 * from the expressions [User] and [SourceIP.ToString].
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("CCProxy"),
	FallbackSummary(
		"User", 
		"Combination of Username and Source IP", 
		new string[2]{ "[User]", "[SourceIP.ToString]" }, 
		typeof(string), 
		"User"
	)]
	[Serializable]
	public class CCProxySchema : WebSchema, ICloneable
	{
		private int statusCode = 0;

		// Starts as IPHelper.Blank rather than null, so SourceIP has a value before one is
		// assigned.
		private IPAddress sourceIP = IPHelper.Blank;

		private string httpMethod = "";

		private string httpVersion = "";

		private string typeField = "";

		private string sourceHost = "";

		private string information = "";
		public CCProxySchema(){}

	

		#region Properties
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP 
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		[Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), Description("The method used by the client.")]
		public string HttpMethod 
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}

		[Normalised, DisplayName("HTTP Version"), ImageName("Version"), Description("The protocol version used.")]
		public string HttpVersion 
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}

		[Basic, Normalised, DisplayName("Protocol"), ImageName("Protocol"), Description("The protocol that was used to make the connection.")]
		public string TypeField 
		{
			get { return typeField; }
			set { typeField = value; }
		}

		
		

		[Basic, Normalised, DisplayName("Source Host"), ImageName("Computer"), Description("The name of the source computer")]
		public string SourceHost
		{
			get { return sourceHost; }
			set { sourceHost = value; }
		}

		[Basic, DisplayName("Status Code"), ImageName("StatusCode"), Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public int StatusCode
		{
			// Stored as an int starting at 0; unlike most of the string properties here,
			// StatusCode has no Normalised marker.
			get { return statusCode; }
			set { statusCode = value; }
		}
		
		[Normalised, DisplayName("Information"), ImageName("Message"), Description("Any information recorded that may be useful.")]
		public string Information 
		{
			get { return information; }
			set { information = value; }
		}


		#endregion

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
