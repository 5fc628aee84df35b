using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Bintec Vpn25 Ike log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Bintec Vpn25 Ike")]
	public class BintecVpn25IkeSchema : BintecVpn25BaseSchema
	{
		private string action = "";
		private IPAddress source = IPHelper.Blank;
		private IPAddress destination = IPHelper.Blank;
		private string sPI = "";
		private string description = "";

		public BintecVpn25IkeSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[Normalised]
		public IPAddress Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		[Normalised]
		public IPAddress Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		[Normalised]
		public string SPI
		{
			get { return this.sPI; }
			set { this.sPI = value; }
		}

		[Normalised]
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}
	}
}
