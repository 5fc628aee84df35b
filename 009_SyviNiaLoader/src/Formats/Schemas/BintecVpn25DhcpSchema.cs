using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Dhcp log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Dhcp")]
	public class BintecVpn25DhcpSchema : BintecVpn25BaseSchema
	{
		private string action = "";
		private IPAddress iP = IPHelper.Blank;
		private string mAC = "";
		private long duration = 0;

		public BintecVpn25DhcpSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[Normalised]
		public IPAddress IP
		{
			get { return this.iP; }
			set { this.iP = value; }
		}

		[Normalised]
		public string MAC
		{
			get { return this.mAC; }
			set { this.mAC = value; }
		}

		public long Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}
	}
}
