using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Bundle log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Bundle")]
	public class BintecVpn25BundleSchema : BintecVpn25BaseSchema
	{
		private string action = "";
		private int number = 0;
		private int peer = 0;
		private int traffic = 0;
		private int protocol = 0;
		private IPEndPoint sourceIP = IPHelper.BlankEndPoint;
		private IPEndPoint destIP = IPHelper.BlankEndPoint;

		public BintecVpn25BundleSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		public int Number
		{
			get { return this.number; }
			set { this.number = value; }
		}

		public int Peer
		{
			get { return this.peer; }
			set { this.peer = value; }
		}

		public int Traffic
		{
			get { return this.traffic; }
			set { this.traffic = value; }
		}

		public int Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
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
	}
}
