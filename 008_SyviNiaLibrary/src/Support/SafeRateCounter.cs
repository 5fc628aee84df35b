namespace SyviNia.Library
{
	/// <summary>
	/// A "per second" counter (such as reads or compiles) that never throws; see
	/// SafePerformanceCounter.
	/// </summary>
	public class SafeRateCounter : SafePerformanceCounter
	{
		public SafeRateCounter(string category, string name, bool readOnly) : base(category, name, readOnly)
		{
		}

		public SafeRateCounter(string category, string name, string instance, bool readOnly) : base(category, name, instance, readOnly)
		{
		}
	}
}
