using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard Proxy FTP Req log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy FTP Req")]
	public class WatchguardProxyFTPReqSchema : WatchguardProxyLogSchema
	{
		private string command = "";
		private int recv = 0;
		private long sent = 0;

		public WatchguardProxyFTPReqSchema()
		{
		}

		[Normalised]
		public string Command
		{
			get { return this.command; }
			set { this.command = value; }
		}

		public int Recv
		{
			get { return this.recv; }
			set { this.recv = value; }
		}

		public long Sent
		{
			get { return this.sent; }
			set { this.sent = value; }
		}
	}
}
