using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Bintec VPN25 syslog line: the syslog header and the message text; the message kinds below add their own fields.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Base")]
	public class BintecVpn25BaseSchema : MessageSchema
	{
		private IPAddress deviceIP = IPHelper.Blank;
		private string facility = "";
		private string priority = "";
		private string service = "";
		private long repeats = 0;

		public BintecVpn25BaseSchema()
		{
		}

		[DisplayName("Device IP")]
		[Normalised]
		public IPAddress DeviceIP
		{
			get { return this.deviceIP; }
			set { this.deviceIP = value; }
		}

		[Normalised]
		public string Facility
		{
			get { return this.facility; }
			set { this.facility = value; }
		}

		[Normalised]
		public string Priority
		{
			get { return this.priority; }
			set { this.priority = value; }
		}

		[Normalised]
		public string Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		public long Repeats
		{
			get { return this.repeats; }
			set { this.repeats = value; }
		}

		/// <summary>
		/// Copies the fields of this level into cloned after the levels below; returns cloned.
		/// </summary>
		protected object Clone(BintecVpn25BaseSchema cloned)
		{
			base.Clone(cloned);
			cloned.deviceIP = this.deviceIP;
			cloned.facility = this.facility;
			cloned.priority = this.priority;
			cloned.service = this.service;
			cloned.repeats = this.repeats;
			return cloned;
		}
	}
}
