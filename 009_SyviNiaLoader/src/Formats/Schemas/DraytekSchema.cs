using System;
using System.Net;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for DraytekSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Draytek Syslog")]
	[Description("2820")]
	[FallbackSummary("User","Combination of User and Source IP",new string[]{"[User]","[ClientIP.ToString]"},typeof(string),"User")]
	public class DraytekSchema : WebSchema
	{
		// Fields start as empty strings or IPHelper.Blank rather than null, so a log line that
		// leaves a field out still reads back as a value the report can group on.
		string macAddress = "";
		// The FallbackSummary attribute on this class names ClientIP.ToString, so this property
		// must keep the name ClientIP for the User fallback to resolve.
		IPAddress clientIP = IPHelper.Blank;
		IPAddress dns = IPHelper.Blank;

		/// <summary>
		/// Initialises a new instance of the <see cref="DraytekSchema"/> class.
		/// </summary>
		public DraytekSchema()
		{
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>This method is not used</returns>
		public override object Clone()
		{
			throw new Exception ("The method or operation is not implemented.");
		}


		/// <summary>
		/// Mac address of the requesting client
		/// </summary>
		[Message]
		[DisplayName("MAC Address")]
		[ImageName("NetworkCard")]
		[Description("The Network interface that was used for communications on the network")]
		public string MacAddress 
		{
			get
			{
				return macAddress;
			}
			set
			{
				macAddress = value;
			}
		}

		/// <summary>
		/// IP address of the requesting client.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress ClientIP
		{
			get
			{
				return clientIP;
			}
			set
			{
				clientIP = value;
			}
		}

		/// <summary>
		/// Domain Name Server: The DNS address of the requesting client.
		/// </summary>
		[Normalised]
		[DisplayName("DNS")]
		[ImageName("Server")]
		[Description("Domain Name Server")]
		public IPAddress DNS
		{
			get
			{
				return dns;
			}
			set
			{
				dns = value;
			}
		}

	}
}
