using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one LSD log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("LSD")]
	public class LSDSchema : NetworkSchema
	{
		/// <summary>
		/// Stays TimeSpan.Zero when the line gives no duration.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;
		/// <summary>
		/// One long per direction, so counts past 2,147,483,647 bytes still fit.
		/// </summary>
		private long stoCbytes = 0;
		private long ctoSbytes = 0;
		private string disconnectType = "";

		public LSDSchema()
		{
		}

		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		[DisplayName("Sto Cbytes")]
		public long StoCbytes
		{
			get { return this.stoCbytes; }
			set { this.stoCbytes = value; }
		}

		[DisplayName("Cto Sbytes")]
		public long CtoSbytes
		{
			get { return this.ctoSbytes; }
			set { this.ctoSbytes = value; }
		}

		[DisplayName("Disconnect Type")]
		[Normalised]
		public string DisconnectType
		{
			get { return this.disconnectType; }
			set { this.disconnectType = value; }
		}
	}
}
