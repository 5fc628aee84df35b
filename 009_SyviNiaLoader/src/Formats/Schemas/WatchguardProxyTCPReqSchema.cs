using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard Proxy TCP Req log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy TCP Req")]
	public class WatchguardProxyTCPReqSchema : WatchguardProxyLogSchema
	{
		private string outgoing_msg = "";

		public WatchguardProxyTCPReqSchema()
		{
		}

		[DisplayName("Outgoing Msg")]
		[Normalised]
		public string Outgoing_msg
		{
			get { return this.outgoing_msg; }
			set { this.outgoing_msg = value; }
		}
	}
}
