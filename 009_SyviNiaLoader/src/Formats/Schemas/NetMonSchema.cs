using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Net Mon log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Net Mon")]
	public class NetMonSchema : NetworkSchema
	{
		private TimeSpan duration = TimeSpan.Zero;
		private int protocol = 0;
		private long packets = 0;

		public NetMonSchema()
		{
		}

		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		public int Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		public long Packets
		{
			get { return this.packets; }
			set { this.packets = value; }
		}

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			return 9;
		}
	}
}
