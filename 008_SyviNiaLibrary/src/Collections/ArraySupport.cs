using System;
using System.Collections;

namespace SyviNia.Library
{
	/// <summary>
	/// Element-wise tests on arrays.
	/// </summary>
	public static class ArraySupport
	{
		/// <summary>
		/// True when every value of key equals the value at the same place in values, so a
		/// shorter key matches the start of a longer one.
		/// </summary>
		public static bool KeyMatch(object[] key, object[] values)
		{
			if (key.Length > values.Length)
				return false;
			for (int i = 0; i < key.Length; i++)
				if (!object.Equals(key[i], values[i]))
					return false;
			return true;
		}

		/// <summary>
		/// Compares element by element, then by length; 0 when both hold the same values.
		/// </summary>
		public static int Compare(Array a, Array b)
		{
			if (a == null || b == null)
				return a == b ? 0 : (a == null ? -1 : 1);
			int length = Math.Min(a.Length, b.Length);
			for (int i = 0; i < length; i++)
			{
				int result = Comparer.Default.Compare(a.GetValue(i), b.GetValue(i));
				if (result != 0)
					return result;
			}
			return a.Length.CompareTo(b.Length);
		}
	}
}
