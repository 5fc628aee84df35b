/*
 * Describes a Borderware kernel record by adding an interface name, a protocol and an accepted
 * flag to the NetworkSchema base.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Borderware Kernel")]
	public class BorderwareKernelSchema : NetworkSchema
	{
		string iface = "";
		/// <summary>
		/// Defaults to true, so Accepted reads true unless something sets it to false.
		/// </summary>
		bool accepted = true;
		string protocol = "";

		public BorderwareKernelSchema()
		{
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

		/// <summary>
		/// Marked Basic but not Normalised, unlike the two string properties beside it.
		/// </summary>
		[Basic]
		[DisplayName("Accepted"), ImageName("Flag")]
		[Description("Accepted or not")]
		public bool Accepted
		{
			get { return accepted; }
			set { accepted = value; }
		}

		[Basic, Normalised]
		[ImageName("Protocol")]
		[Description("The protocol service used by the device that generated the hit")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}
	}
}
