using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco400011 log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco400011")]
	public class Cisco400011Schema : CiscoMsgSchema
	{
		/// <summary>
		/// The fields match the 400010 record one for one, and the two classes share no code. A
		/// change to one must be copied by hand.
		/// </summary>
		private long iDS = 0;
		private string protocol = "";
		private string action = "";
		/// <summary>
		/// SourceHost and DestHost are plain strings that start empty. Nothing checks them against
		/// SourceIP or DestIP.
		/// </summary>
		private string sourceHost = "";
		private string destHost = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private IPAddress destIP = IPHelper.Blank;
		private string netInterface = "";

		public Cisco400011Schema()
		{
		}

		/// <summary>
		/// A long with no DisplayName or Normalised attribute. It defaults to 0, the same as a line
		/// that gives no value.
		/// </summary>
		public long IDS
		{
			get { return this.iDS; }
			set { this.iDS = value; }
		}

		[Normalised]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[DisplayName("Source Host")]
		[Normalised]
		public string SourceHost
		{
			get { return this.sourceHost; }
			set { this.sourceHost = value; }
		}

		[DisplayName("Dest Host")]
		[Normalised]
		public string DestHost
		{
			get { return this.destHost; }
			set { this.destHost = value; }
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[DisplayName("Dest IP")]
		[Normalised]
		public IPAddress DestIP
		{
			get { return this.destIP; }
			set { this.destIP = value; }
		}

		[DisplayName("Net Interface")]
		[Normalised]
		public string NetInterface
		{
			get { return this.netInterface; }
			set { this.netInterface = value; }
		}
	}
}
