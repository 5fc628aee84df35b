using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// NCSA common/combined log line: client, user, time, request, status, size and, when present, referrer and user agent.
	/// </summary>
	[Serializable]
	[DisplayName("NCSA Common Log Format")]
	public class NCSACommonLogFormatSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value. A common-format line without referrer or
		/// agent leaves WebAddress.None and "".
		/// </summary>
		private WebAddress referrer = WebAddress.None;
		private string userAgent = "";
		private string cacheStatus = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private string httpMethod = "";
		private string httpVersion = "";
		/// <summary>
		/// 0 is outside the HTTP range 100 to 599, so it marks a status the line did not give.
		/// </summary>
		private int statusCode = 0;

		public NCSACommonLogFormatSchema()
		{
		}

		[Normalised]
		public WebAddress Referrer
		{
			get { return this.referrer; }
			set { this.referrer = value; }
		}

		[DisplayName("User Agent")]
		[Normalised]
		public string UserAgent
		{
			get { return this.userAgent; }
			set { this.userAgent = value; }
		}

		[DisplayName("Cache Status")]
		[Normalised]
		public string CacheStatus
		{
			get { return this.cacheStatus; }
			set { this.cacheStatus = value; }
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[DisplayName("Http Method")]
		[Normalised]
		public string HttpMethod
		{
			get { return this.httpMethod; }
			set { this.httpMethod = value; }
		}

		[DisplayName("Http Version")]
		[Normalised]
		public string HttpVersion
		{
			get { return this.httpVersion; }
			set { this.httpVersion = value; }
		}

		[DisplayName("Status Code")]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		/// <summary>
		/// Copies the fields of this level into cloned after the levels below; returns cloned.
		/// </summary>
		protected object Clone(NCSACommonLogFormatSchema cloned)
		{
			// The levels below fill their fields first, then this level adds its own. Taking the
			// target as a parameter lets each level fill the same instance.
			base.Clone(cloned);
			cloned.referrer = this.referrer;
			cloned.userAgent = this.userAgent;
			cloned.cacheStatus = this.cacheStatus;
			// IPAddress is a class, so the clone shares this instance rather than getting its own
			// copy. Strings are immutable, so sharing them is harmless.
			cloned.sourceIP = this.sourceIP;
			cloned.httpMethod = this.httpMethod;
			cloned.httpVersion = this.httpVersion;
			cloned.statusCode = this.statusCode;
			// The same object that was passed in, now filled at every level up to this one.
			return cloned;
		}
	}
}
