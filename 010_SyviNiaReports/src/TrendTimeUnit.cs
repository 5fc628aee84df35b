using System;

namespace SyviNia.Reports
{
	/// <summary>
	/// Describes the Unit we're grouping by. For example,
	/// Hour or Day.
	/// </summary>
	[Serializable]
	public enum TrendTimeUnit : int
	{
		/// <summary>
		/// The values run from coarsest to finest, 0 to 4 (Week, added later, is 5), and the type is serializable. Reordering
		/// would change stored data.
		/// </summary>
		Year,
		Month,
		Day,
		Hour,
		Minute,
		Week
	}
}
