using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// When no user is present, the fallback summary groups on the combination of User and SourceIP
	/// as a string.
	/// </summary>
	[Serializable]
	[DisplayName("Sonar Total Management Module")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class BlueReefSonarTotalManagementModuleSchema : WebSchema
	{
		/// <summary>
		/// See comments for the BytesSent property.
		/// </summary>
		long bytesSent;

		/// <summary>
		/// See comments for the BytesReceived property.
		/// </summary>
		long bytesReceived;

		/// <summary>
		/// See comments for the OrganisationalUnit property.
		/// </summary>
		string[] organisationalUnit = new string[] { "" };

		/// <summary>
		/// See comments for the DomainComponent property.
		/// </summary>
		string[] domainComponent = new string[] { "" };

		/// <summary>
		/// See comments for the SourceIP property.
		/// </summary>
		IPAddress sourceIP = IPHelper.Blank;

		/// <summary>
		/// See comments for the Action property.
		/// </summary>
		string action = "";

		/// <summary>
		/// See comments for the HttpMethod property.
		/// </summary>
		string httpMethod = "";

		/// <summary>
		/// See comments for the Status property.
		/// </summary>
		string status = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="BlueReefSonarTotalManagementModuleSchema"/> class.
		/// </summary>
		public BlueReefSonarTotalManagementModuleSchema() : base()
		{
		}

		// Cloning this layout always throws, so records of this type cannot be copied through
		// Clone.
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// </summary>
		/// <value>The organisational unit.</value>
		[Normalised]
		[DisplayName("Organisational Unit"), ImageName("Management")]
		[Description("What organisational unit the user is from")]
		public string[] OrganisationalUnit
		{
			// The setter stores the given array itself, so later changes to the caller's array
			// show through here.
			get { return organisationalUnit; }
			set { organisationalUnit = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The domain component.</value>
		[Normalised]
		[DisplayName("Domain Component"), ImageName("Management")]
		[Description("What domain the user is from")]
		public string[] DomainComponent
		{
			get { return domainComponent; }
			set { domainComponent = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The source IP.</value>
		[Basic]
		[DisplayName("Source"), ImageName("Computer")]
		[Description("IP address of the client")]
		public IPAddress SourceIP
		{
			// Kept as IPAddress rather than string and is not Normalised, unlike the ProxySG
			// layout.
			get { return sourceIP; }
			set { sourceIP = value; }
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
		/// <value>The status code.</value>
		[Basic, Normalised]
		[DisplayName("Status Code"), ImageName("StatusCode")]
		[Description("The code returned by the cache to the client (HTTP code).")]
		public string Status
		{
			// The property is named Status but displays as Status Code, so bindings must use the
			// property name.
			get { return status; }
			set { status = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The bytes sent.</value>
		[Basic, ByteSize, Summable]
		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get { return bytesSent; }
			set { bytesSent = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The bytes received.</value>
		[Basic, ByteSize, Summable]
		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get { return bytesReceived; }
			set { bytesReceived = value; }
		}
	}
}
