using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco IOS Audit log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco IOS Audit")]
	public class CiscoIOSAuditSchema : CiscoMsgSchema
	{
		/// <summary>
		/// Unlike the access log record, these addresses have no string fields beside them.
		/// </summary>
		private string netProto = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private int sourcePort = 0;
		/// <summary>
		/// Byte counts are long, so a value of 3,000,000,000 fits where an int would overflow past
		/// 2,147,483,647.
		/// </summary>
		private long cSBytes = 0;
		private IPAddress destinationIP = IPHelper.Blank;
		/// <summary>
		/// An int defaulting to 0, which cannot be told apart from a missing port.
		/// </summary>
		private int destinationPort = 0;
		private long sCBytes = 0;

		public CiscoIOSAuditSchema()
		{
		}

		[DisplayName("Net Proto")]
		[Normalised]
		public string NetProto
		{
			get { return this.netProto; }
			set { this.netProto = value; }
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

		[DisplayName("CS Bytes")]
		public long CSBytes
		{
			get { return this.cSBytes; }
			set { this.cSBytes = value; }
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

		[DisplayName("SC Bytes")]
		public long SCBytes
		{
			get { return this.sCBytes; }
			set { this.sCBytes = value; }
		}
	}
}
