using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard User Xml log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard User Xml")]
	public class WatchguardUserXmlSchema : WatchguardXmlSchema
	{
		private string srcIntf = "";
		private IPAddress srcIP = IPHelper.Blank;
		private string user = "";
		private string why = "";

		public WatchguardUserXmlSchema()
		{
		}

		[DisplayName("Src Intf")]
		[Normalised]
		public string SrcIntf
		{
			get { return this.srcIntf; }
			set { this.srcIntf = value; }
		}

		[DisplayName("Src IP")]
		[Normalised]
		public IPAddress SrcIP
		{
			get { return this.srcIP; }
			set { this.srcIP = value; }
		}

		[Normalised]
		public string User
		{
			get { return this.user; }
			set { this.user = value; }
		}

		[Normalised]
		public string Why
		{
			get { return this.why; }
			set { this.why = value; }
		}
	}
}
