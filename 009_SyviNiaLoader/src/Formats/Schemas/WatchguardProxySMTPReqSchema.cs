using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard Proxy SMTP Req log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy SMTP Req")]
	public class WatchguardProxySMTPReqSchema : WatchguardProxyLogSchema
	{
		private int rcvd_bytes = 0;
		private int sent_bytes = 0;
		private int recv = 0;
		private long sent = 0;

		public WatchguardProxySMTPReqSchema()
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

		private string sender = "";
		[Basic, Normalised]
		[ImageName("Sender")]
		public string Sender
		{
			get { return sender; }
			set { sender = value; }
		}

		private string recipients = "";
		[Basic, Normalised]
		[ImageName("Recipient")]
		public string Recipients
		{
			get { return recipients; }
			set { recipients = value; }
		}
	}
}
