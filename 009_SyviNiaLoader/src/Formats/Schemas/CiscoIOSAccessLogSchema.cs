using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco IOS Access Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco IOS Access Log")]
	public class CiscoIOSAccessLogSchema : CiscoMsgSchema
	{
		/// <summary>
		/// List holds text and ListNo a number, and each defaults on its own. An empty List with a
		/// ListNo of 0 means neither was set.
		/// </summary>
		private string list = "";
		private int listNo = 0;
		private string allowed = "";
		/// <summary>
		/// A long, so packet totals past 2,147,483,647 still fit.
		/// </summary>
		private long packets = 0;
		private IPAddress sourceIP = IPHelper.Blank;
		private string sourceString = "";
		private string netProto = "";
		/// <summary>
		/// Ports here are int but long in the 302013 style records, so moving a value from there
		/// needs a checked cast.
		/// </summary>
		private int sourcePort = 0;
		private IPAddress destinationIP = IPHelper.Blank;
		private string destinationString = "";
		private int destinationPort = 0;
		/// <summary>
		/// DestHost and SourceHost come after the ports here, in a different order from the 400010
		/// record. Field order is not shared between records.
		/// </summary>
		private string destHost = "";
		private string sourceHost = "";

		public CiscoIOSAccessLogSchema()
		{
		}

		[Normalised]
		public string List
		{
			get { return this.list; }
			set { this.list = value; }
		}

		[DisplayName("List No")]
		public int ListNo
		{
			get { return this.listNo; }
			set { this.listNo = value; }
		}

		[Normalised]
		public string Allowed
		{
			get { return this.allowed; }
			set { this.allowed = value; }
		}

		public long Packets
		{
			get { return this.packets; }
			set { this.packets = value; }
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[DisplayName("Source String")]
		[Normalised]
		public string SourceString
		{
			get { return this.sourceString; }
			set { this.sourceString = value; }
		}

		[DisplayName("Net Proto")]
		[Normalised]
		public string NetProto
		{
			get { return this.netProto; }
			set { this.netProto = value; }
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

		[DisplayName("Destination String")]
		[Normalised]
		public string DestinationString
		{
			get { return this.destinationString; }
			set { this.destinationString = value; }
		}

		[DisplayName("Destination Port")]
		public int DestinationPort
		{
			get { return this.destinationPort; }
			set { this.destinationPort = value; }
		}

		[DisplayName("Dest Host")]
		[Normalised]
		public string DestHost
		{
			get { return this.destHost; }
			set { this.destHost = value; }
		}

		[DisplayName("Source Host")]
		[Normalised]
		public string SourceHost
		{
			get { return this.sourceHost; }
			set { this.sourceHost = value; }
		}
	}
}
