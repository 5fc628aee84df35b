using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Nat log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Nat")]
	public class BintecVpn25NatSchema : BintecVpn25BaseSchema
	{
		private string action = "";
		private int iface = 0;
		private int protocol = 0;
		private IPEndPoint internalIP = IPHelper.BlankEndPoint;
		private IPEndPoint translatedIP = IPHelper.BlankEndPoint;
		private IPEndPoint externalIP = IPHelper.BlankEndPoint;

		public BintecVpn25NatSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		public int Iface
		{
			get { return this.iface; }
			set { this.iface = value; }
		}

		public int Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[DisplayName("Internal IP")]
		public IPEndPoint InternalIP
		{
			get { return this.internalIP; }
			set { this.internalIP = value; }
		}

		[DisplayName("Translated IP")]
		public IPEndPoint TranslatedIP
		{
			get { return this.translatedIP; }
			set { this.translatedIP = value; }
		}

		[DisplayName("External IP")]
		public IPEndPoint ExternalIP
		{
			get { return this.externalIP; }
			set { this.externalIP = value; }
		}
	}
}
