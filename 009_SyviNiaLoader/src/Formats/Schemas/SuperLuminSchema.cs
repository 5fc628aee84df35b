/*
 * Carries one web access record, extending WebSchema with client and remote addresses, status,
 * timing, cache state, access control, filter, method, service, content type, referrer and DNS
 * server. Every member is a straight field wrapper. The class attributes add a fallback summary
 * built from User and ClientIP, and they name ContentType, Status, Filter and Referrer as summary
 * origin domains. Defaults are empty strings, zero time, IPHelper.Blank for the client,
 * IPAddress.Any for the remote address and WebAddress.None for the referrer.
 */
using System;
using System.Data;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("SuperLumin")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[ClientIP.ToString]" })]
    [SummaryOriginDomain("ContentType", "Status", "Filter", "Referrer")]
    public class SuperLuminSchema : WebSchema
    {
        private IPAddress clientIP = IPHelper.Blank;
        // Held as text rather than a number, so whatever code string the line carries is kept
        // without parsing. The empty default stands for no code.
        private string status = "";
        // Starts at zero, since TimeTaken is Summable. A record that never
        // sets it adds nothing to any total.
        private TimeSpan timeTaken = TimeSpan.Zero;
        private string cacheStatus = "";
        // Cached and CacheStatus are independent strings, and setting one never updates the other.
        private string cached = "";
        private string accessControl = "";
        private string filter = "";
        private string method = "";
        private string serviceName = "";
        // Kept as the raw header text. Nothing here splits off parameters such as a charset.
        private string contentType = "";

        private IPAddress ip = IPAddress.Any;
        // Starts as WebAddress.None. Referrer is one of the summary origin domains listed on the
        // class.
        private WebAddress referrer = WebAddress.None;
        private string dns = "";

        public SuperLuminSchema()
            : base()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The IP address of the source.")]
        public IPAddress ClientIP
        {
            get
            {
                return clientIP;
            }
            // Replaces the stored address reference outright; the setter makes no copy.
            set
            {
                clientIP = value;
            }
        }

        [Basic]
        [Normalised]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status code for the event.")]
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

        [Summable]
        [Basic]
        [DisplayName("Duration")]
        public TimeSpan TimeTaken
        {
            get
            {
                return timeTaken;
            }
            // Accepts any TimeSpan, negative ones included, with no clamping.
            set
            {
                timeTaken = value;
            }
        }

        [Normalised]
        [DisplayName("Cache Status")]
        [ImageName("Cached")]
        [Description("Indicates the status of the cached data.")]
        public string CacheStatus
        {
            get
            {
                return cacheStatus;
            }
            set
            {
                cacheStatus = value;
            }
        }
		
		[Normalised]
		[DisplayName("Cached")]
		[ImageName("Cached")]
		[Description("Indicates if the hit data was cached or not.")]
		public string Cached
		{
			get
			{
				return cached;
			}
			set
			{
				cached = value;
			}
		}

        [Normalised]
        [DisplayName("Access Control")]
        [ImageName("Policy")]
        [Description("The level of control the user has.")]
        public string AccessControl
        {
            get
            {
                return accessControl;
            }
            set
            {
                accessControl = value;
            }
        }

        [Basic]
        [Normalised]
        [DisplayName("Filter")]
        [ImageName("Rule")]
        [Description("The filter applied to the hit.")]
        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
            }
        }
		
		[Basic]
		[Normalised]
		[DisplayName("Method")]
		[ImageName("HTTPMethod")]
		[Description("HTTP method used in the request")]
		public string Method
		{
			get
			{
				return method;
			}
			set
			{
				method = value;
			}
		}

        [Normalised]
        [ImageName("ProtocolSite")]
        [Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
        public string ServiceName
        {
            get
            {
                return serviceName;
            }
            set
            {
                serviceName = value;
            }
        }
		
		[Basic]
		[Normalised]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string ContentType
		{
			get
			{
				return contentType;
			}
			set
			{
				contentType = value;
			}
		}

        [DisplayName("Remote IP")]
        [ImageName("Computer")]
        [Description("The IP address of the remote IP.")]
        public IPAddress IP
        {
            get
            {
                return ip;
            }
            // Replaces the reference with no check, so null may be stored over the Any default.
            set
            {
                ip = value;
            }
        }

        [Basic]
        [ImageName("Site")]
        [Description("The site that the client reports having been referred from.")]
        public WebAddress Referrer
        {
            get
            {
                return referrer;
            }
            set
            {
                referrer = value;
            }
        }

        [Normalised]
        [ImageName("Server")]
        [Description("The dns server.")]
        public string Dns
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
