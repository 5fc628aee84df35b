/*
 * Holds one parsed entry of the Apache common or combined access log as a WebSchema record: client
 * address, identity, request method, status code, protocol version, referrer and user agent. Each
 * field starts at an empty or "none" value and is read and written only through a plain property
 * with no checks. A parser therefore fills what a line carries, and absent parts keep their
 * defaults. The class attributes refer to members through string names such as "StatusCode",
 * "Referrer" and "[SourceIP.ToString]", which the compiler does not check, so renaming one of
 * those properties means editing those strings too.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using System.ComponentModel;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for CommonLogFormatSchema.
	/// </summary>
	[Serializable(), SyviNia.Common.DisplayName("Apache Common and Combined Log"), SyviNia.Common.SummaryOriginDomain("StatusCode", "Referrer"), SyviNia.Common.FallbackSummary("User", "Combination of User and Source IP", new string[]{"[User]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class CommonLogFormatSchema : WebSchema, ICloneable
	{
		// Starts as IPHelper.Blank instead of null; the FallbackSummary path "[SourceIP.ToString]"
		// reaches this value through the SourceIP property name.
		private IPAddress sourceIP = IPHelper.Blank;
		// Identity text for the client; it stays an empty string when the log line gives none.
		private string id = "";
		private string httpMethod = "";
		// Zero until set, which is outside the range of real HTTP status codes (100 to 599), so 0
		// can be told apart from any status a log line actually records.
		private int statusCode = 0;
		private string httpVersion = "";
		// Defaults to WebAddress.None rather than null; SummaryOriginDomain names the Referrer
		// property by string.
		private SyviNia.Library.WebAddress referrer = SyviNia.Library.WebAddress.None;
		// Protected rather than private, so subclasses such as CombinedLogFormatSchema can assign
		// it directly without going through the UserAgent setter.
		protected string userAgent = "";
		
		/// <summary>
		/// Create a new CommonLogFormatSchema object
		/// </summary>
		public CommonLogFormatSchema() : base()
		{ 
		}

		/// <summary>
		/// Clone this object into a new one and return the result.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

        /// <summary>
        /// Property SourceIP.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Source"), SyviNia.Common.ImageName("Computer"), SyviNia.Common.Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress SourceIP
        {
            get{ return sourceIP; }
            // No check is made, so a null address can be stored here and is later returned as is.
            set{ sourceIP = value;}
        }

        /// <summary>
        /// Property ID.
        /// </summary>
        [SyviNia.Common.DisplayName("Computer"), SyviNia.Common.Description("RFC 1413 identity of the client determined by identd on the clients machine."), SyviNia.Common.ImageName("Computer")]
        public string ID
        {
            get{ return id; }
            set{ id = value;}
        }

        /// <summary>
        /// Property HttpMethod
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("HTTP Method"), SyviNia.Common.ImageName("HTTPMethod"), SyviNia.Common.Description("The method used by the client.")]
        public string HttpMethod
        {
            get{ return httpMethod; }
            set{ httpMethod = value;}
        }

        /// <summary>
        /// Property StatusCode
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Status Code"), SyviNia.Common.ImageName("StatusCode"), SyviNia.Common.Description("The status code that the server sends back to the client.")]
        public int StatusCode
        {
            get{ return statusCode; }
            set{ statusCode = value;}
        }

        /// <summary>
        /// Property HttpVersion.
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("HTTP Version"), SyviNia.Common.Description("The protocol version used."), SyviNia.Common.ImageName("Version")]
        public string HttpVersion
        {
            get{ return httpVersion; }
            set{ httpVersion = value;}
        }

        /// <summary>
        /// Property Referrer
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Description("The site that the client reports having been referred from."), SyviNia.Common.ImageName("Site")]
        public SyviNia.Library.WebAddress Referrer
        {
            get{ return referrer; }
            set{ referrer = value;}
        }

        /// <summary>
        /// Property UserAgent
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("User Agent"), SyviNia.Common.Description("The identifying information that the client browser reports about itself."), SyviNia.Common.ImageName("Agent")]
        public string UserAgent
        {
            get{ return userAgent; }
            set{ userAgent = value;}
        }
    }
}
