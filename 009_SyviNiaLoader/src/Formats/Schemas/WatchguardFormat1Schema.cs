/*
 * Holds one packet-filter log line on top of NetworkSchema, exposing the sequence number, flag,
 * rule disposition, direction, interface, packet and header lengths, protocol, TTL and trailing
 * details as properties. It implements the same interface as WatchguardFormat1Schema2, so code can
 * handle either class through Number and Boolean. Clone lets the base class copy its state and
 * then copies all ten fields declared here. Any new field needs a matching line in Clone, or
 * copies will carry its default instead.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Watchguard Format 1")]
	[Serializable]
	public class WatchguardFormat1Schema : NetworkSchema, IWatchguardFormat1Schema, ICloneable
	{
		int number = 0;
		string boolean = "";
		string disposition = "";
		string direction = "";
		string networkInterface = "";
		/// <summary>
		/// Counted in octets and marked Summable and ByteSize, so adding it across records gives a
		/// total in bytes; an int is plenty for a single packet's length.
		/// </summary>
		int totalPacketLength = 0;
		/// <summary>
		/// A string because the log may give either a protocol name or a number from 0 to 255.
		/// </summary>
		string protocol = "";
		/// <summary>
		/// Per the description, 20 octets means a header without IP options; any other value means
		/// options were present, so for example 24 means 4 octets of options.
		/// </summary>
		int ipHeaderLength = 0;
		/// <summary>
		/// Marked Hidden, so it is kept and copied but carries no Basic or Normalised tag.
		/// </summary>
		int timeToLive = 0;
		string details = "";

		[DisplayName("Sequencing Number")]
		[ImageName("Version")]
		[Description("The sequence number in the file.")]
		public int Number
		{
			get { return number; }
			set { number = value;}
		}

		[Normalised]
		[ImageName("Flag")]
		public string Boolean
		{
			get { return boolean; }
			set { boolean = value; }
		}

		[Normalised]
		[Basic]
		[Description("Default = Show. The disposition can be as follows: Allow = Packet was permitted by the current " +
			"set of filter rules. Deny = Packet was dropped by the current set of filter rules.")]
		public string Disposition
		{
			get { return disposition; }
			set { disposition = value; }
		}

		[Normalised]
		[Basic]
		[ImageName("Direction")]
		[Description("Determines whether the packet was logged when it was received by the interface (“in”) or when it " +
			"was about to be transmitted by the Firebox (“out”).")]
		public string Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		[Normalised]
		[Basic]
		[ImageName("NetworkCard")]
		[DisplayName("Network Interface")]
		[Description("The name of the network interface associated with the packet.")]
		public string NetworkInterface
		{
			get { return networkInterface; }
			set { networkInterface = value; }
		}

		[Summable]
		[ByteSize]
		[Basic]
		[DisplayName("Total Packet Length")]
		[Description("The total length of the packet in octets.")]
		public int TotalPacketLength
		{
			get { return totalPacketLength; }
			set { totalPacketLength = value; }
		}

		[Normalised]
		[Basic]
		[Description("Protocol name, or a number from 0 to 255.")]
		[ImageName("Protocol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Summable]
		[ByteSize]
		[Description("Length, in octets, of the IP header for this packet. A header length that is " +
			"not equal to 20 indicates that IP options were present.")]
		[DisplayName("IP Header Length")]
		public int IPHeaderLength
		{
			get { return ipHeaderLength; }
			set { ipHeaderLength = value; }
		}

		[Hidden]
		[ImageName("Hour")]
		[Description("The value of the TTL field in the logged packet.")]
		[DisplayName("Time to live")]
		public int TimeToLive
		{
			get { return timeToLive; }
			set { timeToLive = value; }
		}

		[ImageName("Message")]
		[Description("Additional information appears after the previously described fields, including data about IP " +
			"fragmentation, TCP flag bits, IP options, and source file and line number when in trace mode. If " +
			"WatchGuard logging is in debug or verbose mode, additional information is reported. In addition, the type " +
			"of connection may be displayed in parentheses.")]
		public string Details
		{
			get { return details; }
			set { details = value; }
		}

		public WatchguardFormat1Schema()
		{}

		public override object Clone()
		{
			WatchguardFormat1Schema schema = new WatchguardFormat1Schema();

			// Base fields are copied first; the lines that follow add the ten fields of this
			// class.
			Clone(schema);

			schema.number = number;
			schema.boolean = boolean;
			schema.disposition = disposition;
			schema.direction = direction;
			schema.networkInterface = networkInterface;
			schema.totalPacketLength = totalPacketLength;
			schema.protocol = protocol;
			schema.ipHeaderLength = ipHeaderLength;
			schema.timeToLive = timeToLive;
			schema.details = details;

			return schema;
		}
	}
}
