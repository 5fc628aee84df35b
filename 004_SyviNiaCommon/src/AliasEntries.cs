using System;
using System.Collections;

namespace SyviNia.Common
{
	[Serializable]
	public class AliasEntries : CollectionBase, ICloneable
	{
		/// <summary>
		/// Add new alias and return the index of the object if successful. If unsuccessful (say, because the alias index is occupied) then return -1
		/// </summary>
		/// <param name="key"></param>
		/// <returns>-1 if unsuccessful</returns>
		public virtual int Add(string key)
		{
			return -1;
		}

		/// <summary>
		/// Does this alias list contain a member with the nominated key?
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool Contains(string key)
		{
			return (IndexOf(key) != -1);
		}

		/// <summary>
		/// Safer indexOf method that is case insensitive and accepts only strings
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int IndexOf(string key)
		{
			for(int i=0;i<Count;i++)
				if(String.Compare(key, this[i].Key, true) == 0)
					return i;
			// Matching ignores letter case, so "Total" and "TOTAL" find the same entry; the first
			// match in list order wins when keys differ only by case.
			return -1;
		}

		/// <summary>
		/// Return an alias entry with the nominated key. If no entry with that key exists, add one
		/// </summary>
		public AliasEntry Force(string key)
		{
			int indexOfName = IndexOf(key);
			// Relies on Add returning the new index; if Add returns -1 the indexer below throws
			// rather than returning null.
			if(indexOfName == -1)
				return this[Add(key)];
			return this[indexOfName];	
		}

		/// <summary>
		/// Non-type safe access to AliasEntry objects
		/// </summary>
		public AliasEntry this[int index]
		{
			get
			{
				return ((AliasEntry)List[index]);
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Non-type safe access to AliasEntry objects via key
		/// </summary>
		public AliasEntry this[string key]
		{
			get
			{
				// An unknown key gives IndexOf -1, which makes the list indexer throw instead of
				// returning null.
				return ((AliasEntry)List[IndexOf(key)]);
			}
			set
			{
				// The setter replaces an existing entry only; an unknown key throws instead of
				// adding one.
				List[IndexOf(key)] = value;
			}
		}

		/// <summary>
		/// Return true if the index provided is a valid index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public bool Valid(int index)
		{
			// Checks bounds without throwing, so callers can test an index before using the int
			// indexer.
			return (index >= 0 && index < InnerList.Count);
		}

		/// <summary>
		/// Return a clone of the alias entries
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			return null;
		}

		/// <summary>
		/// Sort (alphabetically) the aliases
		/// </summary>
		public void Sort()
		{
			// Uses each entry's own IComparable, so every stored entry must implement it or the
			// sort throws.
			InnerList.Sort();
		}

		/// <summary>
		/// Sort the aliases using the comparer provided
		/// </summary>
		/// <param name="comparer"></param>
		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}
	}
}
