using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Watchguard FW Config Xml log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard FW Config Xml")]
	public class WatchguardFWConfigXmlSchema : WatchguardXmlSchema
	{
		private string tz = "";

		public WatchguardFWConfigXmlSchema()
		{
		}

		[Normalised]
		public string Tz
		{
			get { return this.tz; }
			set { this.tz = value; }
		}
	}
}
