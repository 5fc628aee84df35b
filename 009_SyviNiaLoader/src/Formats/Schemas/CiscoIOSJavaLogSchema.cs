using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco IOS Java Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco IOS Java Log")]
	public class CiscoIOSJavaLogSchema : CiscoMsgSchema
	{
		/// <summary>
		/// This record keeps only the address and port of each end. The ports are int and start at
		/// 0, the same as an absent port.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;
		private int sourcePort = 0;
		private IPAddress destinationIP = IPHelper.Blank;
		private int destinationPort = 0;

		public CiscoIOSJavaLogSchema()
		{
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[DisplayName("Source Port")]
		public int SourcePort
		{
			get { return this.sourcePort; }
			set { this.sourcePort = value; }
		}

		[DisplayName("Destination IP")]
		[Normalised]
		public IPAddress DestinationIP
		{
			get { return this.destinationIP; }
			set { this.destinationIP = value; }
		}

		[DisplayName("Destination Port")]
		public int DestinationPort
		{
			get { return this.destinationPort; }
			set { this.destinationPort = value; }
		}
	}
}
