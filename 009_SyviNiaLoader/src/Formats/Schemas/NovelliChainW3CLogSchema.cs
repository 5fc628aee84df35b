using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;
using D = SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// WebSchema for Novell iChain W3C
	/// </summary>
	[D.DisplayName("iChain Log")]
	[D.SummaryOriginDomain("SCStatus","CSReferer")]
	[D.FallbackSummary(
			"User", "Combination of Username and Source IP",
			new string[]{"[CSAuthName]", "[SourceIPPort.Address.ToString]"},typeof(System.String), "User"
			)
	]
	[Serializable]
	public class NovelliChainW3CLogSchema : NetworkSchema
	{
		public NovelliChainW3CLogSchema()
		{
			
		}

		

		// Resets the record to empty values; both endpoints become IPAddress.Any on port 0 and the
		// date becomes DateTime.MinValue to mark an absent value.
		public void FillEmpty()
		{
			DateTime = System.DateTime.MinValue;
			SourceIPPort = new IPEndPoint(IPAddress.Any,0);
			DestinationIPPort = new IPEndPoint(IPAddress.Any,0);
			Size = 0;

			this.csAuthName = "";
			this.siteName = "";
			this.csMethod = "";
			this.csUri = "";
			this.csUriStem = "";
			this.csUriQuery = "";
			this.cVersion = "";
			this.scStatus = "";
			this.scBytes = 0;
			this.timeTaken = System.TimeSpan.Zero;
			this.csUserAgent = "";
			this.csCookie = "";
			// WebAddress.Invalid marks an empty referrer here, unlike WebAddress.None used by the
			// field initialiser.
			this.csReferer = WebAddress.Invalid;
			this.csXForwardedFor = "";
			this.cached = "";
			// The proxy and origin addresses reset to IPAddress.Any, while a new instance starts
			// them at IPHelper.Blank.
			this.xFillProxyIP = IPAddress.Any;
			this.xOriginIP = IPAddress.Any;
			// The site field is reset the same way as the referrer.
			this.site = WebAddress.Invalid;
			this.csBytes = 0;
		}

		#region Explicit ICloneable Members

		public override object Clone()
		{
			// Copies the base fields first, then every field of this class, site included; keep
			// this list in step with the fields declared below.
			NovelliChainW3CLogSchema schema = new NovelliChainW3CLogSchema();
			// clone base
			this.Clone( schema );
			// clone self
			schema.csAuthName = this.csAuthName;
			schema.siteName = this.siteName;
			schema.csMethod = this.csMethod;
			schema.csUri = this.csUri;
			schema.csUriStem = this.csUriStem;
			schema.csUriQuery = this.csUriQuery;
			schema.cVersion = this.cVersion;
			schema.scStatus = this.scStatus;
			schema.scBytes = this.scBytes;
			schema.timeTaken = this.timeTaken;
			schema.csUserAgent = this.csUserAgent;
			schema.csCookie = this.csCookie;
			schema.csReferer = this.csReferer;
			schema.csXForwardedFor = this.csXForwardedFor;
			schema.cached = this.cached;
			schema.xFillProxyIP = this.xFillProxyIP;
			schema.xOriginIP = this.xOriginIP;
			schema.site = this.site;
			schema.csBytes = this.csBytes;

			return schema;
		}

		#endregion Explicit ICloneable Members

		#region Main properties

		private string csAuthName = "";
		/// <summary>
		/// The username if any was provided.
		/// </summary>
		[D.Basic,D.Normalised, D.DisplayName("Username"), D.ImageName("User"),D.Description("Username if applicable.")]
		public string CSAuthName
		{
			get { return csAuthName; }
			set { csAuthName = value; }
		}
		
		private string siteName = "";
		/// <summary>
		/// The name of the reverse proxy or accelerator site.
		/// </summary>
		[D.Basic,D.Normalised, D.DisplayName("Sitename"), D.ImageName("SiteDomain"),D.Description("Reverse proxy or accelerator site name.")]
		public string SiteName
		{
			get { return siteName; }
			set { siteName = value; }
		}

		private string csMethod = "";
		/// <summary>
		/// The HTTP method the browser sent to the appliance.
		/// </summary>
		[D.Basic,D.Normalised, D.DisplayName("HTTP Method"), D.ImageName("HTTPMethod"),D.Description("The HTTP method the browser sent to the appliance.")]
		public string CSMethod
		{
			get { return csMethod; }
			set { csMethod = value; }
		}

		private string csUri = "";
		/// <summary>
		/// The HTTP URL the browser sent to the appliance.
		/// </summary>
		[D.Normalised, D.DisplayName("Uri"), D.ImageName("Site"),D.Description("The HTTP URL the browser sent to the appliance.")]
		public string CSUri
		{
			get { return csUri; }
			set { csUri = value; }
		}

		private string csUriStem = "";
		/// <summary>
		/// The stem portion of the HTTP URL the browser sent to the appliance.
		/// </summary>
		[D.Normalised, D.DisplayName("Uri Stem"), D.ImageName("Site"),D.Description("The stem portion of the HTTP URL the browser sent to the appliance.")]
		public string CSUriStem
		{
			get { return csUriStem; }
			set { csUriStem = value; }
		}

		private string csUriQuery = "";
		/// <summary>
		/// The query portion of the HTTP URL the browser sent to the appliance.
		/// </summary>
		[D.Normalised, D.DisplayName("Uri Query"), D.ImageName("SiteQuery"),D.Description("The query portion of the HTTP URL the browser sent to the appliance.")]
		public string CSUriQuery
		{
			get { return csUriQuery; }
			set { csUriQuery = value; }
		}

		private string cVersion = "";
		/// <summary>
		/// The HTTP version specified in the URL the browser sent to the appliance.
		/// </summary>
		[D.Normalised, D.DisplayName("HTTP Version"), D.ImageName("Version"),D.Description("The HTTP version specified in the URL the browser sent to the appliance.")]
		public string CVersion
		{
			get { return cVersion; }
			 set { cVersion = value; }
		}

		// The status code is kept as a string and is named in SummaryOriginDomain with CSReferer,
		// so both property names are tied to the class attribute.
		private string scStatus = "";
		/// <summary>
		/// The status is the numeric code indicating the success or failure of the HTTP request.
		/// </summary>
		[D.Basic,D.Normalised, D.DisplayName("Status Code"), D.ImageName("StatusCode"),D.Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
		public string SCStatus
		{
			get { return scStatus; }
			set { scStatus = value; }
		}

		// Response and request byte counts are long and marked Summable, so totals across large
		// logs are added up without overflowing an int.
		private long scBytes = 0;
		/// <summary>
		/// The number of bytes of HTTP response data the appliance sent to the browser.
		/// </summary>
		[D.Basic,D.Summable, D.DisplayName("Received Size"),D.Description("The number of bytes of HTTP response data the appliance sent to the browser.")]
		public long SCBytes
		{
			get { return scBytes; }
			set { scBytes = value; }
		}

		// Held as a TimeSpan and marked Summable, so durations can be totalled.
		private	System.TimeSpan timeTaken = System.TimeSpan.Zero;
		/// <summary>
		/// The time in seconds it took appliance resource to deal with the request.
		/// </summary>
		[D.Basic,D.Summable, D.DisplayName("Duration"),D.Description("The time in seconds it took appliance resource to deal with the request.")]
		public System.TimeSpan TimeTaken
		{
			get { return timeTaken; }
			set { timeTaken = value; }
		}

		private string csUserAgent = "";
		/// <summary>
		/// The User-Agent HTTP request header the client browser reports about itself.
		/// </summary>
		[D.Normalised, D.DisplayName("User Agent"), D.ImageName("Agent"),D.Description("The identifying information that the client browser reports about itself.")]
		public string CSUserAgent
		{
			get { return csUserAgent; }
			set { csUserAgent = value; }
		}

		private string csCookie = "";
		/// <summary>
		/// The Cookie HTTP request header value the browser sent to the appliance.
		/// </summary>
		[D.Normalised, D.DisplayName("Cookie"), D.ImageName("MIMEObject"),D.Description("The Cookie HTTP request header value the browser sent to the appliance.")]
		public string CSCookie
		{
			get { return csCookie; }
			set { csCookie = value; }
		}

		private WebAddress csReferer = WebAddress.None;
		/// <summary>
		/// The referring URL for the URL in the GET request, an unspecified referrer is signified by "-".
		/// </summary>
		[D.Basic, D.DisplayName("Referrer"), D.ImageName("Site"),D.Description("This shows the refererring site for incoming Web records")]
		public WebAddress CSReferer
		{
			get { return csReferer; }
			set { csReferer = value; }
		}

		private string csXForwardedFor = "";
		/// <summary>
		/// The X-Forwarded-For HTTP request header value the browser sent to the appliance. 
		/// </summary>
		[D.Normalised, D.DisplayName("Forwarded For"),D.Description("The X-Forwarded-For HTTP request header value the browser sent to the appliance.")]
		public string CSXForwardedFor
		{
			get { return csXForwardedFor; }
			set { csXForwardedFor = value; }
		}

		private string cached = "";
		/// <summary>
		/// The value indicating whether the request was filled from cache. 
		/// </summary>
		[D.Normalised, D.DisplayName("Cache"), D.ImageName("Cached"),D.Description("The value indicating whether the request was filled from cache.")]
		public string Cached
		{
			get { return cached; }
			set { cached = value; }
		}

		private IPAddress xFillProxyIP = IPHelper.Blank;
		/// <summary>
		/// The IP address of the upstream proxy. 
		/// </summary>
		[D.DisplayName("Fill Proxy IP"), D.ImageName("Server"),D.Description("The IP address of the upstream proxy.")]
		public IPAddress XFillProxyIP
		{
			get { return xFillProxyIP; }
			set { xFillProxyIP = value; }
		}

		private IPAddress xOriginIP = IPHelper.Blank;
		/// <summary>
		/// The IP address of the origin server.
		/// </summary>
		[D.DisplayName("Origin IP"), D.ImageName("Computer") ,D.Description("The IP address of the origin server.")]
		public IPAddress XOriginIP
		{
			get { return xOriginIP; }
			set { xOriginIP = value; }
		}

		// Site is the only property here marked Profilable.
		private WebAddress site = WebAddress.None;
		[D.Profilable,D.Basic, D.ImageName("Site")]
		public WebAddress Site
		{
			get { return site; }
			set { site = value; }
		}
		
		private long csBytes = 0;
		/// <summary>
		/// The number of bytes of the HTTP request data.
		/// </summary>
        [D.Basic, D.Summable, D.DisplayName("Sent Size"), D.Description("The number of bytes of the HTTP request data.")]
		public long CSBytes
		{
			get { return csBytes; }
			set { csBytes = value; }
		}
		#endregion Main properties
	}
}
