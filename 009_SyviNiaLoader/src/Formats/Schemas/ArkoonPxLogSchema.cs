using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for ArkoonPxLogSchema.
	/// </summary>
	[Serializable(), SyviNia.Common.DisplayName("Arkoon PxLog"), SyviNia.Common.FallbackSummary("User", "Combination of User and Source", new string[]{"[User]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class ArkoonPxLogSchema : WebSchema
	{
		//Id: Type of Record Identifier
        int id = 0;
		
		//Arkoon Hostname: The Hostname of the Arkoon device
		string arkoonHostname = "";
		
		//Source: the IP Address where the request was made from
		IPAddress clientIP = IPHelper.Blank;
		
		//HTTP Method: what request the source made
		string httpMethod = "";
		
		//HTTPVersion: the http version used in the request.
		string httpVersion = "";
		
		//ResultCode: the HTTP or FTP response code
        int resultCode = 0;
		
		//Referer: the URL the client was visiting before making the request
		WebAddress referrer = WebAddress.None;
		
		//User Agent: the agent making the request (browser info)
		string userAgent = "";
		
		/// <summary>
		/// Create a new ArkoonPxLogSchema object
		/// </summary>
		public ArkoonPxLogSchema() : base()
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
        /// Property ID.
        /// </summary>
        [SyviNia.Common.Message(), SyviNia.Common.DisplayName("ID"), SyviNia.Common.ImageName("Id"), SyviNia.Common.Description("This identifies the type of record")]
        public int ID
        {
            // ID is flagged Message rather than Normalised, unlike the other identifying fields
            // here.
            get{ return id; }
            set{ id = value;}
        }

        /// <summary>
        /// Property ArkoonHostname.
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Arkoon Hostname"), SyviNia.Common.ImageName("Device"), SyviNia.Common.Description("The Hostname of the Arkoon device")]
        public string ArkoonHostname
        {
            get{ return arkoonHostname; }
            set{ arkoonHostname = value;}
        }
		
        /// <summary>
        /// Property ClientIP.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Source"), SyviNia.Common.ImageName("Computer"), SyviNia.Common.Description("The IP Address where the request was made")]
        public IPAddress ClientIP
        {
            // Defaults to IPHelper.Blank, not null, because the fallback summary calls
            // ClientIP.ToString.
            get{ return clientIP; }
            set{ clientIP = value;}
        }
        
        /// <summary>
        /// Property HttpMethod
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("HTTP Method"), SyviNia.Common.ImageName("HTTPMethod"), SyviNia.Common.Description("This shows the operation associated with the activity")]
        public string HttpMethod
        {
            get{ return httpMethod; }
            set{ httpMethod = value;}
        }
		
        /// <summary>
        /// Property HttpVersion.
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("HTTP Version"), SyviNia.Common.ImageName("Version"), SyviNia.Common.Description("The recorded HTTP version info")]
        public string HttpVersion
        {
            get{ return httpVersion; }
            set{ httpVersion = value;}
        }
		
        /// <summary>
        /// Property ResultCode
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Status Code"), SyviNia.Common.ImageName("StatusCode"), SyviNia.Common.Description("This shows a standard result code for an HTTP request")]
        public int ResultCode
        {
            // 0 means the line carried no result code.
            get{ return resultCode; }
            set{ resultCode = value;}
        }
		
        /// <summary>
        /// Property Referrer
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Referrer"), SyviNia.Common.ImageName("Site"), SyviNia.Common.Description("This shows the refererring site for incoming Web records")]
        public WebAddress Referrer
        {
            // WebAddress.None is the default when no referrer is logged.
            get{ return referrer; }
            set{ referrer = value;}
        }
		
        /// <summary>
        /// Property UserAgent
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("User Agent"), SyviNia.Common.ImageName("Agent"), SyviNia.Common.Description("This shows the agent (usually the browser) for incoming or outgoing Web records")]
        public string UserAgent
        {
            get{ return userAgent; }
            set{ userAgent = value;}
        }
    }
}
