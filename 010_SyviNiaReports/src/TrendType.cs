using System;

namespace SyviNia.Reports
{
	/// <summary>
	/// Describes whether or not a Trend element has a potential extra top
	/// element, representing the type of thing the main elements are trending
	/// about, if anything at all.
	/// </summary>
	[Serializable]
	public enum TrendType
	{
		/// <summary>
		/// None, value 0, is the default. The type is serializable, so the order of values must not
		/// change.
		/// </summary>
		None,
		Average,
		Linear,
		LinearBestFit = Linear
	}
}
