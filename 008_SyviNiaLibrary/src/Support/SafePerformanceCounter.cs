using System;
using System.Diagnostics;

namespace SyviNia.Library
{
	/// <summary>
	/// A system performance counter that never throws: when the counter category is not
	/// installed (or counters are not supported) Valid is false, NextValue gives 0 and
	/// Increment does nothing.
	/// </summary>
	public class SafePerformanceCounter
	{
		private PerformanceCounter counter;

		public SafePerformanceCounter(string category, string name, bool readOnly) : this(category, name, null, readOnly)
		{
		}

		public SafePerformanceCounter(string category, string name, string instance, bool readOnly)
		{
			try
			{
				if (PerformanceCounterCategory.Exists(category))
				{
					counter = instance == null
						? new PerformanceCounter(category, name, readOnly)
						: new PerformanceCounter(category, name, instance, readOnly);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("Performance counter '{0}\\{1}' is not available: {2}", category, name, e.Message));
				counter = null;
			}
		}

		public bool Valid
		{
			get { return counter != null; }
		}

		public float NextValue()
		{
			if (counter == null)
				return 0;
			try
			{
				return counter.NextValue();
			}
			catch (Exception)
			{
				counter = null;
				return 0;
			}
		}

		public void Increment()
		{
			if (counter == null)
				return;
			try
			{
				counter.Increment();
			}
			catch (Exception)
			{
				counter = null;
			}
		}
	}
}
