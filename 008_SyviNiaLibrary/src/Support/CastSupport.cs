using System;
using System.Globalization;

namespace SyviNia.Library
{
	/// <summary>
	/// Conversions of boxed values of unknown numeric type, such as database results.
	/// </summary>
	public static class CastSupport
	{
		/// <summary>
		/// Any boxed number (or numeric text) as a long; null and DBNull give 0.
		/// </summary>
		public static long UnboxInt64(object value)
		{
			if (value == null || value is DBNull)
				return 0;
			return Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}
	}
}
