using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard Proxy DNS Req log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy DNS Req")]
	public class WatchguardProxyDNSReqSchema : WatchguardProxyLogSchema
	{
		private string query_type = "";
		private string question = "";

		public WatchguardProxyDNSReqSchema()
		{
		}

		[DisplayName("Query Type")]
		[Normalised]
		public string Query_type
		{
			get { return this.query_type; }
			set { this.query_type = value; }
		}

		[Normalised]
		public string Question
		{
			get { return this.question; }
			set { this.question = value; }
		}
	}
}
