using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one I Prism RT Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("I Prism RT Log")]
	public class IPrismRTLogSchema : UserSchema
	{
		/// <summary>
		/// DateTime.MinValue marks a line without a time. Any parsed time compares later than it.
		/// </summary>
		private DateTime timestamp = DateTime.MinValue;
		private string profile = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private string categories = "";
		private string categoryCodes = "";
		/// <summary>
		/// Both spans stay TimeSpan.Zero when the line gives no value.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;
		/// <summary>
		/// Held as long, so totals past the int limit of 2,147,483,647 still fit.
		/// </summary>
		private long bandwidth = 0;
		private TimeSpan timeSpent = TimeSpan.Zero;
		private long hits = 0;
		private long pages = 0;

		public IPrismRTLogSchema()
		{
		}

		public DateTime Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}

		[Normalised]
		public string Profile
		{
			get { return this.profile; }
			set { this.profile = value; }
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[Normalised]
		public string Categories
		{
			get { return this.categories; }
			set { this.categories = value; }
		}

		[DisplayName("Category Codes")]
		[Normalised]
		public string CategoryCodes
		{
			get { return this.categoryCodes; }
			set { this.categoryCodes = value; }
		}

		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		public long Bandwidth
		{
			get { return this.bandwidth; }
			set { this.bandwidth = value; }
		}

		[DisplayName("Time Spent")]
		public TimeSpan TimeSpent
		{
			get { return this.timeSpent; }
			set { this.timeSpent = value; }
		}

		public long Hits
		{
			get { return this.hits; }
			set { this.hits = value; }
		}

		public long Pages
		{
			get { return this.pages; }
			set { this.pages = value; }
		}

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			// This is a fixed number, not counted from the properties. It stays 12 until changed
			// by hand.
			return 12;
		}
	}
}
