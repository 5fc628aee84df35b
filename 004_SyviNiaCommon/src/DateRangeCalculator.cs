/*
 * Wraps another enumerator and, while it is walked, keeps the earliest and latest calendar dates
 * that a callback reports for its items; DateSupport shifts a date by whole time units. BaseEnum
 * must be set before MoveNext, Current or Reset are used. The range only grows as items are read,
 * so MinDate and MaxDate are complete once MoveNext has returned false.
 */
using System;
using System.Collections;

namespace SyviNia.Common
{
	public class DateRangeCalculator : IEnumerator
	{
		private System.Collections.IEnumerator baseEnum;
		private DateRangeNeedDateDelegate needDateCallback;
		/// <summary>
		/// The bounds start reversed so the first reported date sets both of them; MinDate still
		/// equal to MaxValue means no date was seen.
		/// </summary>
		private DateTime minDate = DateTime.MaxValue;
		private DateTime maxDate = DateTime.MinValue;

		public DateRangeCalculator()
		{
		}

		public IEnumerator BaseEnum
		{
			get { return baseEnum; }
			set { baseEnum = value; }
		}

		public DateRangeNeedDateDelegate NeedDateCallback
		{
			get { return needDateCallback; }
			set { needDateCallback = value; }
		}

		/// Provides the minimum of two DateTimes.
		/// 
		private DateTime Min(DateTime a, DateTime b)
		{
			return a < b ? a : b;
		}

		/// Provides the maximum of two DateTimes.
		/// 
		private DateTime Max(DateTime a, DateTime b)
		{
			return a > b ? a : b;
		}

		// Public properties

		public DateTime MinDate
		{
			get { return minDate; }
		}

		public DateTime MaxDate
		{
			get { return maxDate; }
		}

		// IEnumerator interface

		public object Current
		{
			get { return baseEnum.Current; }
		}
		public bool MoveNext()
		{
			bool ret = baseEnum.MoveNext();

			// Update min and max date

			if (ret && needDateCallback != null)
			{
				// MinValue marks "no date": if the callback leaves it unchanged, the item does not
				// affect the range.
				DateTime date = DateTime.MinValue;
				NeedDateCallback(baseEnum.Current, ref date);

				if (date != DateTime.MinValue)
				{
					// Only the date part counts, so two times on the same day give one date.
					minDate = Min(minDate, date.Date);
					maxDate = Max(maxDate, date.Date);
				}
			}

			return ret;
		}

		public void Reset()
		{
			// Only the base enumerator is rewound; the dates collected so far are kept.
			baseEnum.Reset();
		}

		public override string ToString()
		{
			// Gives "None", a single short date, or "min - max" when the two dates differ.
			if (minDate == DateTime.MaxValue)
				return "None";
			else if (minDate == maxDate)
				return String.Format("{0:d}", minDate);
			else
				return String.Format("{0:d} - {1:d}", minDate, maxDate);
		}
	}

	public static class DateSupport
	{
		public static DateTime OffsetDate(DateTime date, int timePeriods, TimeUnit timeUnit)
		{
			switch (timeUnit)
			{
				case TimeUnit.Year:
					// Year and Month results snap to the first day of the period, so an offset of
					// 1 from any day in year Y gives January 1 of year Y+1.
					return new DateTime(date.Year + timePeriods, 1, 1);

				case TimeUnit.Month:
					int month = date.Month + timePeriods;
					int year = date.Year;

					// Carries whole years until the month lies in 1..12: month 11 plus 3 gives 14,
					// which becomes month 2 of the next year, and month 1 minus 2 gives -1, which
					// becomes month 11 of the year before.
					for (; month < 1; month += 12)
						year--;

					for (; month > 12; month -= 12)
						year++;

					return new DateTime(year, month, 1);

				case TimeUnit.Day:
					// Day, Hour and Minute add a plain TimeSpan and keep the time of day; any
					// other unit returns the date unchanged.
					return date + new TimeSpan(timePeriods, 0, 0, 0);

				case TimeUnit.Hour:
					return date + new TimeSpan(0, timePeriods, 0, 0);

				case TimeUnit.Minute:
					return date + new TimeSpan(0, 0, timePeriods, 0);

				default:
					return date;
			}
		}
	}
}
