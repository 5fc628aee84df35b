using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Cisco302013 log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco302013")]
	public class Cisco302013Schema : CiscoMsgSchema
	{
		/// <summary>
		/// Every field starts as an empty string, IPHelper.Blank or zero, so a value missing from
		/// the log line reads as that default. A port or connection number of 0 cannot be told
		/// apart from one that was never set.
		/// </summary>
		private string direction = "";
		private string netProto = "";
		private long connectionNumber = 0;
		/// <summary>
		/// DestinationIP and DestinationString are set independently, and nothing in this record
		/// keeps the two in step.
		/// </summary>
		private IPAddress destinationIP = IPHelper.Blank;
		private string destinationString = "";
		private long destinationPort = 0;
		/// <summary>
		/// The mapped destination repeats the same IP, string and port layout. Each of the three
		/// keeps its own default.
		/// </summary>
		private IPAddress destMapIP = IPHelper.Blank;
		private string destMapString = "";
		private long destMapPort = 0;
		/// <summary>
		/// Because the class is [Serializable], any field added here must also be of a serializable
		/// type, or serializing the record throws.
		/// </summary>
		private IPAddress sourceIP = IPHelper.Blank;
		private string sourceString = "";
		private long sourcePort = 0;
		private IPAddress sourceMapIP = IPHelper.Blank;
		private string sourceMapString = "";
		private long sourceMapPort = 0;

		/// <summary>
		/// All defaults come from the field initialisers. The record starts out empty and is filled
		/// only through the setters.
		/// </summary>
		public Cisco302013Schema()
		{
		}

		[Normalised]
		public string Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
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

		/// <summary>
		/// Stored as a long with no range check, so values outside 0 to 65535 are kept as given.
		/// </summary>
		[DisplayName("Destination Port")]
		public long DestinationPort
		{
			get { return this.destinationPort; }
			set { this.destinationPort = value; }
		}

		[DisplayName("Dest Map IP")]
		[Normalised]
		public IPAddress DestMapIP
		{
			get { return this.destMapIP; }
			set { this.destMapIP = value; }
		}

		[DisplayName("Dest Map String")]
		[Normalised]
		public string DestMapString
		{
			get { return this.destMapString; }
			set { this.destMapString = value; }
		}

		[DisplayName("Dest Map Port")]
		public long DestMapPort
		{
			get { return this.destMapPort; }
			set { this.destMapPort = value; }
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

		[DisplayName("Source Map IP")]
		[Normalised]
		public IPAddress SourceMapIP
		{
			get { return this.sourceMapIP; }
			set { this.sourceMapIP = value; }
		}

		[DisplayName("Source Map String")]
		[Normalised]
		public string SourceMapString
		{
			get { return this.sourceMapString; }
			set { this.sourceMapString = value; }
		}

		[DisplayName("Source Map Port")]
		public long SourceMapPort
		{
			get { return this.sourceMapPort; }
			set { this.sourceMapPort = value; }
		}
	}
}
