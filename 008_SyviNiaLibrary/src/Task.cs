using System;

namespace SyviNia.Library
{
	/// <summary>
	/// A unit of work that can be run and asked to stop. Subclasses set startTime when a run
	/// begins and stopTime when it ends.
	/// </summary>
	public abstract class Task
	{
		protected DateTime startTime;
		protected DateTime stopTime;

		public abstract void Execute();

		public virtual void Stop()
		{
		}

		public DateTime StartTime
		{
			get { return startTime; }
		}

		public DateTime StopTime
		{
			get { return stopTime; }
		}

		/// <summary>
		/// Length of the last run; while a run is going on, the time since it started.
		/// </summary>
		public TimeSpan Duration
		{
			get { return (stopTime >= startTime ? stopTime : DateTime.Now) - startTime; }
		}
	}
}
