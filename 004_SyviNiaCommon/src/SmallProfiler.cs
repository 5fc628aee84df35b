/*
 * Matches text against profile keywords held in a compressed prefix tree. SmallProfiler adds each
 * profile's lowercased Includes strings to an EntryList, then resolves a value by trying each
 * start position and walking the tree from there. Each EntryList keeps its StringEntry nodes
 * sorted by first character, so a binary search finds the one node whose key fragment can continue
 * the match; a node's Entries hold the continuations of its fragment. Adding a key that shares
 * only part of an existing fragment splits that node into a common stem with two children. Lookups
 * add their list sizes and comparison counts to BaseProfiler.Length and BaseProfiler.Tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace SyviNia.Common
{
	/// <summary>
	/// A profile matcher where all the profile tokens are searched like a dicitonary.
	/// </summary>
	public class SmallProfiler: BaseProfiler
	{
		private EntryList list= new EntryList();

		/// <summary>
		/// Create a new search tree using all profiles in the supplied collection
		/// </summary>
		/// <param name="profiles"></param>
		[Obsolete("Don't use me, use FastProfiler")]
		public SmallProfiler(ICollection profiles): base(profiles)
		{
		}

		/// <summary>
		/// Add the keywords of the given profile to the search tree.
		/// </summary>
		/// <param name="profile"></param>
		public override void Open(Profile profile)
		{
			if (profile!=null)
			{
				// Keys are stored lowercased, while Resolve compares the characters of the value
				// exactly as given.
				foreach(string s in (System.Collections.Specialized.StringCollection)profile.Includes)
				{
					list.Add(s.ToLower(), profile);
				}
			}
		}

		/// <summary>
		/// Lookup a value to find the best profile that matches it.
		/// </summary>
		/// <param name="value">Value to lookup</param>
		/// <returns>Matched profile or null</returns>
		public sealed override Profile Resolve(string value)
		{
			// Writes the match start and matched length into the inherited matchPosition and
			// matchLength, or -1 and 0 when nothing matches.
			return list.Lookup(value, out matchPosition, out matchLength);
		}

		/// <summary>
		/// Optimise the list for faster searching.
		/// </summary>
		public sealed override void Optimise()
		{
			list.Optimise();
		}

		/// <summary>
		/// Validate the search tree.
		/// </summary>
		public sealed override void Validate()
		{
			list.Validate();
		}
	}

	/// <summary>
	/// A tree node: Value is the key fragment, Data is the profile for a key ending here (null if
	/// none), and Entries holds the continuations.
	/// </summary>
	internal class StringEntry
	{
		public string Value;
		private Profile data;
		private int firstChar;
		public Profile Data
		{
			get {	return data;	}
			set {	data= value;	}
		}
		public EntryList Entries
		{
			get{return entries;}
		}
		private EntryList entries= new EntryList();

		public StringEntry(string value, Profile data)
		{
			Value= value;
			this.data= data;
			// FirstChar is cached here and is what lookups compare against; an empty value throws
			// here.
			this.firstChar= value[0];
		}

		public int FirstChar
		{
			get{return this.firstChar;}
		}
	}

	internal class EntryList : IEnumerable
	{
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return (this.items.GetEnumerator());        
		}


		private EntryList.LookupFinder lookupFinder= new EntryList.LookupFinder();
		protected ArrayList items= new ArrayList();
		private StringEntry[] entries;

		public EntryList()
		{
		}

		protected int GetCommon(string s1, string s2)
		{
			return GetCommon(s1, s2, 0);
		}

		/// <summary>
		/// Counts how many leading characters of s1 equal s2 starting at i2, so "abc" against
		/// "xabd" at 1 gives 2.
		/// </summary>
		protected int GetCommon(string s1, string s2, int i2)
		{
			int iScan= 0;
			int iCount= Math.Min (s1.Length, s2.Length-i2);
			while (iScan<iCount && s1[iScan]==s2[i2+iScan])
				iScan++;
			return iScan;
		}

		public Profile Lookup(string value)
		{
			int l, m;
			return Lookup(value, out l, out m);
		}

		public Profile Lookup(string value, out int matchPos, out int matchLen)
		{
			// Tries each start position in order and returns the first that yields a profile, so
			// an earlier match wins over a longer later one.
			for (int i=0; i<value.Length-1; i++)
			{
				matchPos= i;
				matchLen= 0;
				Profile r= Lookup(value, i, ref matchLen);
				if (r!=null)
					return r;
			}
			matchPos= -1;
			matchLen= 0;
			return null;
		}

		protected Profile Lookup(string value, int offset, ref int matchLen)
		{
            BaseProfiler.Length += items.Count;
            lookupFinder.Init(value[offset]);
            
			// LookupFinder ignores the searched value and compares each entry's FirstChar with the
			// character passed to Init.
			int iFind = items.BinarySearch(value, lookupFinder);
            BaseProfiler.Tests += lookupFinder.Tests;
			if (iFind>-1)
			{
				int common= GetCommon (this[iFind].Value , value, offset);
				matchLen += common;
				// Only a fully matched fragment counts, so value "abd" against node "abc" returns
				// null.
				if (common==this[iFind].Value.Length)
				{
					int matchTotal= matchLen;
					Profile child= null;
					// The deeper child is preferred over this node's Data, giving the longest key.
					// With keys "ab" (P1) and "abc" (P2), value "xabcd" misses at 0, then at 1
					// matches "ab" and child "c", returning P2 with matchLen 3.
					if (offset+common<value.Length)
						child= this[iFind].Entries.Lookup(value, offset+common, ref matchTotal);
					if (child==null)
						return this[iFind].Data;
					matchLen= matchTotal;
					return child;
				}
				return null;
			}
			matchLen= 0;
			return null;
		}

		public void Add(string value, Profile data)
		{
			if (value=="")
				throw new InvalidOperationException ("Unexpected blank key");
			
			// AddFinder orders by first character only, so siblings never share a first character
			// and at most one can match.
			int index= items.BinarySearch(value, new AddFinder());
		
			if (index < 0)
			{
				index= ~index;
				items.Insert(index, new StringEntry(value, data));
			}
			else
			{
				StringEntry found= this[index];
				int common= GetCommon (value, found.Value);
				if (common==found.Value.Length)
				{	// set any sub items
					if (value.Length>common)
						found.Entries.Add(value.Substring(common), data);
					else
					{	// nothing to insert, is there a parent defn?
						// The first profile for a keyword is kept; later duplicates only trace a
						// warning.
						if (found.Data==null)
							found.Data= data;
						else
							Trace.WriteLine("Warning: Duplicate profile keyword");
					}
				}
				else
				{	// split string
					// Node "abc" plus key "abd" becomes stem "ab" with children "c" and "d"; key
					// "ab" instead gives stem "ab" holding the new profile, with child "c".
					items.RemoveAt(index);
					string stem= value.Substring(0, common);
					string branch= value.Substring (common);
					found.Value= found.Value.Substring(common);
					StringEntry se= new StringEntry(stem, branch==""?data:null);
					// A lone child needs no sorted insert, and branch cannot share found's first
					// character because common was the whole shared prefix.
					se.Entries.items.Add(found);
					if (branch!="")
						se.Entries.Add(branch, data);
					// found was removed above, so this search is expected to miss.
					index= items.BinarySearch(stem, new AddFinder());
					if (index<0)
						items.Insert(~index, se);
					else
						throw new InvalidOperationException ();
				}
			}
		}

		/// <summary>
		/// Reads from the array built by Optimise once it exists, otherwise from items.
		/// </summary>
		protected StringEntry this[int index]
		{
			get
			{
				if (entries!=null)
					return entries[index];
				return (StringEntry)items[index];
			}
		}

		/// <summary>
		/// Depth-first walk that rebuilds full keys by joining fragments and reports only nodes
		/// that carry Data.
		/// </summary>
		protected void EnumNode(string prefix, StringEntry entry, FoundEntry callback)
		{
			if (entry.Data!=null)
				callback (prefix+entry.Value, entry.Data);
			foreach (StringEntry se in entry.Entries)
			{
				EnumNode (prefix+entry.Value, se, callback);
			}
		}

		public void Enumerate(FoundEntry callback)
		{
			foreach (StringEntry se in items)
			{
				EnumNode ("", se, callback);
			}
		}

		public void Optimise()
		{
			// Only this level is copied; child lists keep reading from items.
			this.entries= (StringEntry[])this.items.ToArray(typeof(StringEntry));
		}

		public void Validate()
		{
			if (items.Count>1)
			{
				foreach (StringEntry node in items)
					node.Entries.Validate ();
			}
		}

		private class AddFinder: IComparer
		{
			public int Compare(object x, object y)
			{
				string s1= x is StringEntry? ((StringEntry)x).Value: (string)x;
				string s2= y is StringEntry? ((StringEntry)y).Value: (string)y;
				// Blank strings fall back to a culture comparison; Add rejects blank keys, so adds
				// compare first characters.
				if (s1!="" && s2!="")
					return s1[0].CompareTo(s2[0]);
				else
					return CultureInfo.CurrentCulture.CompareInfo.Compare(s1,  s2);
			}
		}

		private class LookupFinder: IComparer
		{
			IComparer comp= System.Collections.Comparer.Default;
			int value;
			public long Tests;

			public LookupFinder()
			{
			}

			public int Compare(object x, object y)
			{
				int c1= ((StringEntry)x).FirstChar;
				// Tests counts comparisons for one search; Init resets it and Lookup adds it to
				// BaseProfiler.Tests.
				Tests++;
				if (c1<value)
					return -1;
				else if (c1==value)
					return 0;
				else
					return 1;
			}

			public void Init(int value)
			{
				this.value= value;
				this.Tests= 0;
			}
		}
	}
}
