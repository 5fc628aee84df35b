/*
 * Resolves a value to a named alias by searching a list of items, where each item holds a list of
 * match strings. AliasGroup.Match hands the value to AliasItems.Match, which asks each AliasItem
 * in insertion order and stops at the first non-null answer. AliasItem.Match compares its own
 * strings in order. The first hit comes back as an AliasMatch that pairs the matching string with
 * the item that owns it. When nothing matches, the result is null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace SyviNia.Reports
{
	public class AliasMatch
	{
		private string aliasItemValueCausingMatch;
		private AliasItem aliasItemMatched;
		public string AliasItemValueCausingMatch
		{
			get
			{
				return aliasItemValueCausingMatch;
			}
		}
		public AliasItem AliasItemMatched
		{
			get
			{
				return aliasItemMatched;
			}
		}

		public AliasMatch(string valueCausingMatch, AliasItem aliasItemMatched)
		{
			this.aliasItemValueCausingMatch = valueCausingMatch;
			this.aliasItemMatched = aliasItemMatched;
		}
	}

	public class AliasGroup
	{
		private string name;
		private AliasItems items;
		public string Name
		{
			get
			{
				return name;
			}
		}
		public AliasItems Items
		{
			get
			{
				return items;
			}
		}

		public AliasGroup(string name)
		{
			this.name = name;
			items = new AliasItems();
		}

		public AliasMatch Match(object argValue)
		{
			return items.Match(argValue);
		}
	}

	public class AliasItem
	{
		private string name;
		private StringCollection values;

		public string Name
		{
			get
			{
				return name;
			}
		}
		public StringCollection Values
		{
			get
			{
				return values;
			}
		}

		public AliasItem(string name)
		{
			this.name = name;
			values = new StringCollection();
		}

		public int AddMatchValue(string matchValue)
		{
			return values.Add(matchValue);
		}

		public AliasMatch Match(object argValue)
		{
			AliasMatch aliasMatch = null;
			// The aliasMatch == null test ends the scan at the first equal string, so a later
			// duplicate of the same value is never reported.
			for(int i=0; aliasMatch == null && i<values.Count; i++)
			{
				string thisValue = values[i];
				// string.Equals(object) is true only when argValue is a string with the same
				// characters, so a boxed number such as 5 never matches "5".
				if (thisValue.Equals(argValue))
				{
					aliasMatch = new AliasMatch(thisValue, this);
				}
			}
			return aliasMatch;
		}
	}

	public class AliasItems : CollectionBase
	{
		public AliasItem this [int index]
		{
			get
			{
				return (AliasItem)List[index];
			}
		}

		public int Add(AliasItem item)
		{
			return List.Add(item);
		}

		public AliasMatch Match(object argValue)
		{
			AliasMatch aliasMatch = null;
			// Items are asked in the order they were added, and the first one that matches wins.
			// If two items both list "X", the earlier item is returned.
			for(int i=0; aliasMatch == null && i<this.Count; i++)
			{
				aliasMatch = this[i].Match(argValue);
			}
			return aliasMatch;
		}
	}
}
