using System;
using System.Collections;
using System.Collections.Specialized;

namespace SyviNia.Common
{
	[Serializable]
	public sealed class StringAliasEntry : AliasEntry, ICloneable, IComparable
	{
		public StringAliasEntry(string key) : base(key)
		{
		}

		public StringAliasEntry(string key, string value) : base(key)
		{
			this.values.Add(value);
		}

		public StringAliasEntry(string key, ICollection values) : base(key)
		{
			// Null items and non-string items are skipped, and a null collection gives an empty
			// entry.
			if(values != null)
				foreach(object o in values)
					if(o is string)
						this.values.Add((string)o);
		}

		StringCollection values = new StringCollection();
		public string this[int index]
		{
			get
			{
				return values[index];
			}
			set
			{
				values[index] = value;
			}
		}

		public override IList Values
		{
			get
			{
				return values;
			}
			set
			{
				// Any IList that is not a StringCollection is ignored without error, leaving the
				// current values in place.
				if(value is StringCollection)
					values = (StringCollection)value;
			}
		}

		public override bool ContainsValue(object item)
		{
			if(item == null)
				return false;
			
			string s = item.ToString();

			for(int i = 0; i < Values.Count; i++)
			{
				// Matching is case-insensitive against the item's ToString, so a non-string item
				// can match its text form.
				if(String.Compare(s, (string)Values[i], true) == 0)
					return true;
			}

			return false;
		}

		public override object Clone()
		{
			// The constructor copies the strings into a new collection, so the clone does not
			// share the list.
			StringAliasEntry e = new StringAliasEntry(this.Key, this.Values);
			e.Color = this.Color;
			return e;
		}
	}

	[Serializable]
	public sealed class StringAliasEntries : AliasEntries, ICloneable
	{
        /// <summary>
        /// Adds an AliasEntry to the end of the list.
        /// </summary>
        /// <param name="item">
        /// AliasEntry to be added at the end of the list.
        /// </param>
        /// <returns>
        /// The zero-based position where the object is inserted.
        /// </returns>
		public int Add(StringAliasEntry item)
		{
			return this.List.Add(item);
		}

		public override int Add(string key)
		{
			return Add(new StringAliasEntry(key));
		}

        /// <summary>
        /// This is a typed collection class, so we implement an indexer to make it 
        /// easier to use and more type-safe.
        /// </summary>
        /// <param name="index">
        /// The index parameter passed to the collection to retreive to the item.
        /// </param>
        /// <returns>
        /// The AliasEntry that is located at the specified index.
        /// </returns>
		public StringAliasEntry this[int index]
		{
			get
			{
				return (StringAliasEntry)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		public override object Clone()
		{
			StringAliasEntries e = new StringAliasEntries();
			// Each entry is cloned, so the copy shares no entry with this list.
			foreach(StringAliasEntry entry in this.InnerList)
				e.Add((StringAliasEntry)entry.Clone());
			return e;
		}
	}
}
