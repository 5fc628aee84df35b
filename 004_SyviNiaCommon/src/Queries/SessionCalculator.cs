using System;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Counts the sessions on one time line: events no further apart than Timeout belong to one
	/// session, whose duration runs from its first event to its last. Events are expected in time
	/// order; an event earlier than the current session's start extends that session back when it
	/// is within Timeout of it.
	/// </summary>
	[Serializable]
	public class SessionCalculator
	{
		/// <summary>
		/// The longest gap between two events of one session.
		/// </summary>
		public static TimeSpan Timeout = TimeSpan.FromMinutes(30);

		private int count = 0;
		private TimeSpan closedDuration = TimeSpan.Zero;
		private DateTime start = DateTime.MinValue;
		private DateTime end = DateTime.MinValue;

		public void Process(DateTime date)
		{
			if (count > 0 && date >= start - Timeout && date <= end + Timeout)
			{
				if (date < start)
					start = date;
				if (date > end)
					end = date;
				return;
			}

			// A new session starts; the current one is closed.
			if (count > 0)
				closedDuration += end - start;
			start = date;
			end = date;
			count++;
		}

		/// <summary>
		/// The number of sessions seen so far.
		/// </summary>
		public int Count
		{
			get
			{
				return count;
			}
		}

		/// <summary>
		/// The total duration of all the sessions, the open one included.
		/// </summary>
		public TimeSpan SumDuration
		{
			get
			{
				return (count == 0) ? TimeSpan.Zero : closedDuration + (end - start);
			}
		}
	}
}
