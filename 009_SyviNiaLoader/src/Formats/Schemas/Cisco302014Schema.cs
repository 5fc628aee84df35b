using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco302014 log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco302014")]
	public class Cisco302014Schema : CiscoMsgSchema
	{
		/// <summary>
		/// Unlike the 302013 record, this one has no mapped address fields. It adds Duration, Size
		/// and Action instead.
		/// </summary>
		private string netProto = "";
		private long connectionNumber = 0;
		private IPAddress destinationIP = IPHelper.Blank;
		private string destinationString = "";
		private long destinationPort = 0;
		private IPAddress sourceIP = IPHelper.Blank;
		private string sourceString = "";
		private long sourcePort = 0;
		/// <summary>
		/// A line with no duration leaves TimeSpan.Zero, so a zero here does not prove a
		/// zero-length connection.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;
		/// <summary>
		/// Held as a long, so sizes past int.MaxValue (2,147,483,647) still fit.
		/// </summary>
		private long size = 0;
		private string action = "";

		public Cisco302014Schema()
		{
		}

		[DisplayName("Net Proto")]
		[Normalised]
		public string NetProto
		{
			get { return this.netProto; }
			set { this.netProto = value; }
		}

		[DisplayName("Connection Number")]
		public long ConnectionNumber
		{
			get { return this.connectionNumber; }
			set { this.connectionNumber = value; }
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
		public long DestinationPort
		{
			get { return this.destinationPort; }
			set { this.destinationPort = value; }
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

		[DisplayName("Source Port")]
		public long SourcePort
		{
			get { return this.sourcePort; }
			set { this.sourcePort = value; }
		}

		/// <summary>
		/// Carries no DisplayName or Normalised attribute, unlike the address fields.
		/// </summary>
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		public long Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}
	}
}
