using System;
using System.Collections;

namespace SyviNia.Library
{
	/// <summary>
	/// Ordered list of time ranges kept as a union: Add merges overlapping ranges, Remove cuts a
	/// span out of them. Every change raises Changed.
	/// </summary>
	[Serializable]
	public class TimeRangeCollection : CollectionBase
	{
		[field: NonSerialized]
		public event TimeRangeChangedEventHandler Changed;

		public TimeRange this[int index]
		{
			get { return (TimeRange)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Adds a copy of the range, ends in order, merged with the ranges it overlaps.
		/// </summary>
		public int Add(TimeRange range)
		{
			TimeSpan lower = range.Min();
			TimeSpan upper = range.Max();
			for (int i = Count - 1; i >= 0; i--)
			{
				TimeRange item = this[i];
				if (item.Upper >= lower && item.Lower <= upper)
				{
					lower = item.Lower < lower ? item.Lower : lower;
					upper = item.Upper > upper ? item.Upper : upper;
					List.RemoveAt(i);
				}
			}

			int index = 0;
			while (index < Count && this[index].Lower < lower)
				index++;
			List.Insert(index, new TimeRange(lower, upper));
			return index;
		}

		/// <summary>
		/// Cuts the span of the range out of every range it overlaps.
		/// </summary>
		public void Remove(TimeRange range)
		{
			TimeSpan lower = range.Min();
			TimeSpan upper = range.Max();
			for (int i = Count - 1; i >= 0; i--)
			{
				TimeRange item = this[i];
				if (item.Upper <= lower || item.Lower >= upper)
					continue;

				List.RemoveAt(i);
				if (item.Upper > upper)
					List.Insert(i, new TimeRange(upper, item.Upper));
				if (item.Lower < lower)
					List.Insert(i, new TimeRange(item.Lower, lower));
			}
		}

		private void OnChanged(ChangeType change, TimeRange range, int index)
		{
			if (Changed != null)
				Changed(this, new TimeRangeChangedEventArgs(change, range, index));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			OnChanged(ChangeType.Add, (TimeRange)value, index);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			OnChanged(ChangeType.Remove, (TimeRange)value, index);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnChanged(ChangeType.Add, (TimeRange)newValue, index);
		}

		protected override void OnClearComplete()
		{
			OnChanged(ChangeType.Clear, null, -1);
		}
	}
}
