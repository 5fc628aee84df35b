/*
 * Describes a Borderware direct packet record by adding protocol, interface and direction strings,
 * each empty by default, to the NetworkSchema base.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Borderware Direct Packet")]
	public class BorderwareDirectPacketSchema : NetworkSchema
	{
		string protocol = "";
		/// <summary>
		/// Named iface because interface is a C# keyword; it is exposed through the Interface
		/// property.
		/// </summary>
		string iface = "";
		/// <summary>
		/// Starts as an empty string, so a record whose direction is never set reports "" rather
		/// than null.
		/// </summary>
		string direction = "";

		public BorderwareDirectPacketSchema()
		{
		}

		[Basic, Normalised]
		[ImageName("Protocol")]
		[Description("The protocol service used by the device that generated the hit")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// </summary>
		/// <value>The name of the interface.</value>
		[Normalised]
		[DisplayName("Interface"), ImageName("NetworkCard")]
		[Description("The name of the interface used to transmit the data")]
		public string Interface
		{
			get { return iface; }
			set { iface = value; }
		}

		[Basic, Normalised]
		[DisplayName("Direction"), ImageName("Direction")]
		[Description("The direction of the data flow.")]
		public string Direction
		{
			get { return direction; }
			set { direction = value; }
		}
	}
}
