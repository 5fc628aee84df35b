using System;

namespace SyviNia.Database
{
	/// <summary>
	/// An array of values usable as a hash key: two arrays are equal when they have the same
	/// length and equal values in each place.
	/// </summary>
	public sealed class HashableArray
	{
		private object[] values;

		public HashableArray(object[] values)
		{
			this.values = values;
		}

		public object[] Values
		{
			get { return values; }
		}

		public override bool Equals(object obj)
		{
			HashableArray other = obj as HashableArray;
			if (other == null || other.values.Length != values.Length)
			{
				return false;
			}
			for (int i = 0; i < values.Length; i++)
			{
				if (!object.Equals(values[i], other.values[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = values.Length;
			foreach (object value in values)
			{
				hash = (hash << 5) + hash ^ (value == null ? 0 : value.GetHashCode());
			}
			return hash;
		}
	}
}
