using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Session log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Session")]
	public class BintecVpn25SessionSchema : BintecVpn25BaseSchema
	{
		private string action = "";
		private IPEndPoint sourceIP = IPHelper.BlankEndPoint;
		private IPEndPoint destIP = IPHelper.BlankEndPoint;
		private int protocol = 0;
		private string parent = "";

		public BintecVpn25SessionSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[DisplayName("Source IP")]
		public IPEndPoint SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[DisplayName("Dest IP")]
		public IPEndPoint DestIP
		{
			get { return this.destIP; }
			set { this.destIP = value; }
		}

		public int Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[Normalised]
		public string Parent
		{
			get { return this.parent; }
			set { this.parent = value; }
		}
	}
}
