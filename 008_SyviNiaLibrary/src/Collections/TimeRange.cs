using System;

namespace SyviNia.Library
{
	/// <summary>
	/// A span of the day between two times. Lower may be above Upper while a range is being
	/// dragged; Min and Max give the ends in order.
	/// </summary>
	[Serializable]
	public class TimeRange : ICloneable
	{
		private TimeSpan lower;
		private TimeSpan upper;

		public TimeRange(TimeSpan lower, TimeSpan upper)
		{
			this.lower = lower;
			this.upper = upper;
		}

		public TimeSpan Lower
		{
			get { return lower; }
			set { lower = value; }
		}

		public TimeSpan Upper
		{
			get { return upper; }
			set { upper = value; }
		}

		public TimeSpan Min()
		{
			return lower < upper ? lower : upper;
		}

		public TimeSpan Max()
		{
			return lower < upper ? upper : lower;
		}

		public object Clone()
		{
			return new TimeRange(lower, upper);
		}

		public override string ToString()
		{
			return Format(lower) + " - " + Format(upper);
		}

		private static string Format(TimeSpan time)
		{
			// A whole day is shown as 24:00 rather than 1.00:00.
			return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
		}
	}
}
