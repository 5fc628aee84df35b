using System;
using System.Collections.Generic;

namespace SyviNia.Library
{
	/// <summary>
	/// Compares string arrays such as group paths element by element, ignoring case.
	/// </summary>
	public class StringArrayComparer : IEqualityComparer<string[]>
	{
		public static bool IsEqual(string[] a, string[] b)
		{
			if (a == null || b == null)
				return a == b;
			return a.Length == b.Length && IsEqualPartial(a, b);
		}

		/// <summary>
		/// True when every element of prefix matches the start of path, for example when a group
		/// path lies within another.
		/// </summary>
		public static bool IsEqualPartial(string[] prefix, string[] path)
		{
			if (prefix == null || path == null || prefix.Length > path.Length)
				return false;
			for (int i = 0; i < prefix.Length; i++)
				if (string.Compare(prefix[i], path[i], StringComparison.OrdinalIgnoreCase) != 0)
					return false;
			return true;
		}

		public bool Equals(string[] x, string[] y)
		{
			return IsEqual(x, y);
		}

		public int GetHashCode(string[] obj)
		{
			int hash = 17;
			foreach (string item in obj)
				hash = hash * 31 + (item == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(item));
			return hash;
		}
	}
}
