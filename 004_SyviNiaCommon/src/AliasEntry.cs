using System;
using System.Collections;
using System.Drawing;

namespace SyviNia.Common
{
	/// <summary>
	/// One group of an alias: the key shown in place of every value that the group lists. The
	/// plain entry holds no values and serves as an alias's Unknown group; string and subnet
	/// entries hold their own value lists.
	/// </summary>
	[Serializable]
	public class AliasEntry : ICloneable, IComparable
	{
		private string key;
		private Color color = Color.Empty;

		public AliasEntry(string key)
		{
			this.key = key;
		}

		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		/// <summary>
		/// The values grouped under Key; the plain entry has none.
		/// </summary>
		public virtual IList Values
		{
			get
			{
				return ArrayList.ReadOnly(new ArrayList());
			}
			set
			{
			}
		}

		public virtual bool ContainsValue(object item)
		{
			return item != null && Values.Contains(item);
		}

		/// <summary>
		/// The position of the value in Values (text compared ignoring case), or -1.
		/// </summary>
		public int IndexOfValue(object item)
		{
			IList values = Values;
			for (int i = 0; i < values.Count; i++)
			{
				if (values[i] is string && item is string)
				{
					if (String.Compare((string)values[i], (string)item, true) == 0)
						return i;
				}
				else if (Object.Equals(values[i], item) || (item != null && values[i] != null && values[i].ToString() == item.ToString()))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Sorts the values; a negative direction sorts them in descending order.
		/// </summary>
		public void SortValues(int direction)
		{
			IList values = Values;
			if (values.IsReadOnly || values.Count < 2)
				return;

			ArrayList sorted = new ArrayList(values);
			sorted.Sort(Comparer.DefaultInvariant);
			if (direction < 0)
				sorted.Reverse();

			values.Clear();
			foreach (object value in sorted)
				values.Add(value);
		}

		public virtual object Clone()
		{
			AliasEntry entry = new AliasEntry(key);
			entry.color = color;
			return entry;
		}

		/// <summary>
		/// Entries order by key, ignoring letter case.
		/// </summary>
		public int CompareTo(object obj)
		{
			AliasEntry other = obj as AliasEntry;
			if (other == null)
				return 1;
			return String.Compare(key, other.key, true);
		}

		public override string ToString()
		{
			return key;
		}
	}
}
