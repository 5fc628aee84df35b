/*
 * Describes Borderware run statistics by adding a protocol, byte counts in each direction and a
 * duration to the NetworkSchema base.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Borderware Runstats")]
	public class BorderwareRunstatsSchema : NetworkSchema
	{
		long bytesIn;
		long bytesOut;
		/// <summary>
		/// Duration starts at TimeSpan.Zero, and both byte counters start at 0 as long defaults.
		/// </summary>
		TimeSpan duration = TimeSpan.Zero;
		string protocol = "";

		public BorderwareRunstatsSchema()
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
		/// BytesIn, BytesOut and Duration are marked Summable, which Protocol is not; Protocol is
		/// instead marked Normalised.
		/// </summary>
		[Basic, Summable, ByteSize]
		[DisplayName("Bytes In")]
		public long BytesIn
		{
			get { return bytesIn; }
			set { bytesIn = value; }
		}

		[Basic, Summable, ByteSize]
		[DisplayName("Bytes Out")]
		public long BytesOut
		{
			get { return bytesOut; }
			set { bytesOut = value; }
		}

		[Basic, Summable]
		[DisplayName("Duration")]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}
	}
}
