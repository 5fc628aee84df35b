using System;

namespace SyviNia.Library
{
	/// <summary>
	/// Tells which time range was added to or removed from a TimeRangeCollection.
	/// </summary>
	public class TimeRangeChangedEventArgs : EventArgs
	{
		private ChangeType change;
		private TimeRange range;
		private int index;

		public TimeRangeChangedEventArgs(ChangeType change, TimeRange range, int index)
		{
			this.change = change;
			this.range = range;
			this.index = index;
		}

		public ChangeType Change
		{
			get { return change; }
		}

		public TimeRange Range
		{
			get { return range; }
		}

		public int Index
		{
			get { return index; }
		}
	}
}
