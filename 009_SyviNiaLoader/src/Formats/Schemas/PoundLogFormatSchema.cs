/*
 * Describes one Pound request-log record as a WebSchema subclass: client address and identity,
 * HTTP method and version, status code, referrer, user agent, and redirection details. Each
 * property is a plain get/set over a backing field that starts at an empty string, zero,
 * IPHelper.Blank, WebAddress.None or TimeSpan.Zero, with no checks or conversion. Class attributes
 * pair StatusCode with Referrer for summaries. They also define a fallback User summary built from
 * the User token and the string form of SourceIP.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema for capturing information in Pound logs.
	/// </summary>
    [Serializable]
    [DisplayName("Pound Log")]
    [SummaryOriginDomain("StatusCode", "Referrer")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class PoundLogFormatSchema : WebSchema
	{
		private int statusCode = 0;
		// Starts as IPHelper.Blank; the fallback summary on the class refers to this property
		// through the [SourceIP.ToString] token.
		private IPAddress sourceIP = IPHelper.Blank;
		private string id = "";
		private string httpMethod = "";
		private string httpVersion = "";
		private WebAddress referrer = WebAddress.None;
		private string userAgent = "";
        private string redirectionInformation = "";
        private TimeSpan redirectionTime = TimeSpan.Zero;


        public PoundLogFormatSchema()
		{
			
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#region "Properties"

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress SourceIP
		{
			get
			{
				return this.sourceIP;
			}
			set
			{
				this.sourceIP = value;
			}
		}

		// Despite the ID name, this displays as 'Computer' and holds the client identity string,
		// kept apart from the network address in SourceIP.
		[DisplayName("Computer")]
		[ImageName("Computer")]
		[Description("RFC 1413 identity of the client determined by identd on the clients machine.")]
		public string ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The method used by the client.")]
		public string HttpMethod
		{
			get
			{
				return this.httpMethod;
			}
			set
			{
				this.httpMethod = value;
			}
		}

		[Normalised]
		[DisplayName("HTTP Version")]
		[ImageName("Version")]
		[Description("The protocol version used.")]
		public string HttpVersion
		{
			get
			{
				return this.httpVersion;
			}
			set
			{
				this.httpVersion = value;
			}
		}

		// Stored as a plain int with no range check, so any value is accepted, including 0 on a
		// record that is never assigned one.
		[Basic]
		[DisplayName("Status Code")]
		[ImageName("StatusCode")]
		[Description("The status code that the server sends back to the client.")]
		public int StatusCode
		{
			get
			{
				return this.statusCode;
			}
			set
			{
				this.statusCode = value;
			}
		}

		[Basic]
		[ImageName("Site")]
		[Description("The site that the client reports having been referred from.")]
		public WebAddress Referrer
		{
			get
			{
				return this.referrer;
			}
			set
			{
				this.referrer = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("User Agent")]
		[ImageName("Agent")]
		[Description("The identifying information that the client browser reports about itself.")]
		public string UserAgent
		{
			get
			{
				return this.userAgent;
			}
			set
			{
				this.userAgent = value;
			}
		}
		
		[DisplayName("Redirection Information")]
		[ImageName("Direction")]
		[Description("The information regarding any redirection of traffic.")]
		public string RedirectionInformation
		{
			get
			{
				return this.redirectionInformation;
			}
			set
			{
				this.redirectionInformation = value;
			}
		}

		// Unlike the other properties here, it carries ExcludeAutoAnalysis and Summable, the same
		// pair used on RedirectionTime in PoundErrorSchema.
		[ExcludeAutoAnalysis]
		[Summable]
		[Description("Amount of Elapsed time while redirecting traffic")]
		public TimeSpan RedirectionTime
		{
			get
			{
				return this.redirectionTime;
			}
			set
			{
				this.redirectionTime = value;
			}
		}
		
		#endregion
	}
}
