using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard Svr Process Xml log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Svr Process Xml")]
	public class WatchguardSvrProcessXmlSchema : WatchguardXmlSchema
	{
		private string app = "";
		private long connid = 0;
		private int reqID = 0;
		private int mc = 0;
		private string msg = "";

		public WatchguardSvrProcessXmlSchema()
		{
		}

		[Normalised]
		public string App
		{
			get { return this.app; }
			set { this.app = value; }
		}

		public long Connid
		{
			get { return this.connid; }
			set { this.connid = value; }
		}

		[DisplayName("Req ID")]
		public int ReqID
		{
			get { return this.reqID; }
			set { this.reqID = value; }
		}

		public int Mc
		{
			get { return this.mc; }
			set { this.mc = value; }
		}

		[Normalised]
		public string Msg
		{
			get { return this.msg; }
			set { this.msg = value; }
		}
	}
}
