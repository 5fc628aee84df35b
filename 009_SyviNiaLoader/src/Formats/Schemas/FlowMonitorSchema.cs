/*
 * Holds one flow record as properties on top of NetworkSchema: next-hop and device addresses,
 * input and output interface indexes, packet count, TCP flags, IP protocol, ToS, source and
 * destination AS numbers, prefix mask bits and duration. Each property is a plain get/set over a
 * private field. The attributes on most properties supply a display name, image name and
 * description, and some properties are also marked Basic or Summable. Clone builds a fresh
 * instance, hands it to the inherited Clone overload, and then copies every field declared in this
 * class.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("FlowMonitor")]
	public class FlowMonitorSchema : NetworkSchema, ICloneable
	{
		public FlowMonitorSchema()
		{
		}

		/// <summary>
		/// Builds a new instance, passes it to the inherited Clone(clone) overload, then copies
		/// each of the thirteen fields declared below; a field added to this class must also be
		/// copied here or clones will keep its default value.
		/// </summary>
		public override object Clone()
		{
			// clone
			FlowMonitorSchema clone = new FlowMonitorSchema();
			Clone(clone);

			// schema
			clone.nextHopIP = nextHopIP;
			clone.input = input;
			clone.output = output;
			clone.packets = packets;
			clone.tcpFlags = tcpFlags;
			clone.ipProtocol = ipProtocol;
			clone.tos = tos;
			clone.destinationAS = destinationAS;
			clone.sourceAS = sourceAS;
			clone.destinationMask = destinationMask;
			clone.sourceMask = sourceMask;
			clone.deviceIP = deviceIP;
			clone.duration = duration;

			return clone;
		}

   
        /// <summary>
        /// Returns the constant 19 on every call, whatever values the instance holds.
        /// </summary>
        public int Count()
        {
            return 19;
        }
   
		[DisplayName("Next Hop IP")]
		[ImageName("Device")]
		[Description("IP address of next hop router.")]
		public IPAddress NextHopIP
		{
			get { return nextHopIP; }
			set { nextHopIP = value; }
		}

		[Basic]
		[DisplayName("Input Interface")]
		[ImageName("NetworkCard")]
		[Description("SNMP index of input interface.")]
		public Int32 Input
		{
			get { return input; }
			set { input = value; }
		}

		[Basic]
		[DisplayName("Output Interface")]
		[ImageName("NetworkCard")]
		[Description("SNMP index of output interface")]
		public Int32 Output
		{
			get { return output; }
			set { output = value; }
		}

		/// <summary>
		/// Packets is Int64 while the indexes and counters beside it are Int32; Packets and
		/// Duration are the two properties here marked Summable.
		/// </summary>
		[Summable]
		[Basic]
		[Description("Packets in the flow.")]
		public Int64 Packets
		{
			get { return packets; }
			set { packets = value; }
		}

		[DisplayName("TCP Flags")]
		[ImageName("Flag")]
		[Description("Cumulative OR of TCP flags.")]
		public Int32 TcpFlags
		{
			get { return tcpFlags; }
			set { tcpFlags = value; }
		}

		[Basic]
		[DisplayName("IP Protocol")]
		[ImageName("Protocol")]
		[Description("IP protocol type (for example, TCP = 6; UDP = 17).")]
		public Int32 IPProtocol
		{
			get { return ipProtocol; }
			set { ipProtocol = value; }
		}

		[DisplayName("Type Of Service")]
		[ImageName("Application")]
		[Description("IP type of service (ToS).")]
		public Int32 TOS
		{
			get { return tos; }
			set { tos = value; }
		}

		[Basic]
		[DisplayName("Destination AS")]
		[ImageName("Computer")]
		[Description("Autonomous system number of the destination, either origin or peer.")]
		public Int32 DestinationAS
		{
			get { return destinationAS; }
			set { destinationAS = value; }
		}

		[Basic]
		[DisplayName("Source AS")]
		[ImageName("Computer")]
		[Description("Autonomous system number of the source, either origin or peer.")]
		public Int32 SourceAS
		{
			get { return sourceAS; }
			set { sourceAS = value; }
		}

		[DisplayName("Destination Route Mask")]
		[ImageName("Network")]
		[Description("Destination address prefix mask bits.")]
		public Int32 DestinationMask
		{
			get { return destinationMask; }
			set { destinationMask = value; }
		}

		[DisplayName("Source Route Mask")]
		[ImageName("Network")]
		[Description("Source address prefix mask bits.")]
		public Int32 SourceMask
		{
			get { return sourceMask; }
			set { sourceMask = value; }
		}

		[Basic]
		[DisplayName("Netflow Device IP")]
		[ImageName("Device")]
		[Description("IP of the Netflow device.")]
		public IPAddress DeviceIP
		{
			get { return deviceIP; }
			set { deviceIP = value; }
		}

		[Summable]
		[Basic]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		// flow
		private IPAddress nextHopIP = IPHelper.Blank;
		private Int32 input;
		private Int32 output;
		private Int64 packets;
		private Int32 tcpFlags;
		private Int32 ipProtocol;
		private Int32 tos;
		private Int32 destinationAS;
		private Int32 sourceAS;
		private Int32 destinationMask;
		private Int32 sourceMask;
		/// <summary>
		/// Both address fields start at IPHelper.Blank and duration at TimeSpan.Zero, while the
		/// integer fields start at 0, so a freshly constructed record reads those values until its
		/// setters are called.
		/// </summary>
		private IPAddress deviceIP = IPHelper.Blank;
		private TimeSpan duration = TimeSpan.Zero;
	}
}
