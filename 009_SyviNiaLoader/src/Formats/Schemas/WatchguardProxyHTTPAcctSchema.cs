using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard Proxy HTTP Acct log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy HTTP Acct")]
	public class WatchguardProxyHTTPAcctSchema : WatchguardProxyLogSchema
	{
		private int rcvd_bytes = 0;
		private int sent_bytes = 0;

		public WatchguardProxyHTTPAcctSchema()
		{
		}

		[DisplayName("Rcvd Bytes")]
		public int Rcvd_bytes
		{
			get { return this.rcvd_bytes; }
			set { this.rcvd_bytes = value; }
		}

		[DisplayName("Sent Bytes")]
		public int Sent_bytes
		{
			get { return this.sent_bytes; }
			set { this.sent_bytes = value; }
		}

		/// <summary>
		/// Copies the fields of this level into cloned after the levels below; returns cloned.
		/// </summary>
		protected object Clone(WatchguardProxyHTTPAcctSchema cloned)
		{
			base.Clone(cloned);
			cloned.rcvd_bytes = this.rcvd_bytes;
			cloned.sent_bytes = this.sent_bytes;
			return cloned;
		}
	}
}
