// SyviNia.Common.StringAlias.cs

using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// Holds named string-matching entries, an optional parent alias name and a flag that lets
	/// entry values act as glob patterns; StringAliasAccess turns an instance into a lookup.
	/// </summary>
	[Serializable]
	public sealed class StringAlias : Alias, ICloneable
	{
		// Private members
		private StringAliasEntries entries = new StringAliasEntries();
		/// <summary>
		/// Name of another alias. It is null by default, Clear sets it to "", and HasParent treats
		/// both as meaning no parent.
		/// </summary>
		private string parent = null;
		/// <summary>
		/// When true, StringAliasAccess compiles any entry value that GlobCompiler.IsGlob accepts
		/// as a pattern instead of using it as an exact key.
		/// </summary>
		private bool wildcards = false;

		// Constructors
		public StringAlias()
		{
		}

		/// <summary>
		/// The shorter constructors all funnel into the four-argument one with a null Unknown, an
		/// empty description and no entries.
		/// </summary>
		public StringAlias(string name) : this(name, null, "", new StringAliasEntry[]{})
		{
		}

		public StringAlias(string name, StringAliasEntry unknown) : this(name, unknown, "", new StringAliasEntry[]{})
		{
		}

		public StringAlias(string name, StringAliasEntry unknown, string description) : this(name, unknown, description, new StringAliasEntry[]{})
		{
		}

		/// <summary>
		/// The unknown argument is stored as Unknown after the base class has been set up.
		/// </summary>
		public StringAlias(string name, StringAliasEntry unknown, string description, StringAliasEntry[] entries) : base(name, description)
		{
			Unknown = unknown;
			// A null array is accepted and leaves the entry list empty; otherwise entries are
			// added in array order.
			if(entries != null)
			{
				for(int i=0;i<entries.Length;i++)
				this.entries.Add(entries[i]);
			}
		}

		public StringAlias(XmlReader reader)
		{
			Read(reader);
		}

		// Properties
		public string Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		public bool Wildcards
		{
			get
			{
				return wildcards;
			}
			set
			{
				wildcards = value;
			}
		}

		// Methods
		public override void Read(XmlReader reader)
		{
			// Clear runs first so a reused instance does not keep parent or wildcards from an
			// earlier read; attributes missing from the XML then keep the cleared values.
			Clear();

			// If the reader is not on a stringAlias element, nothing is consumed and the object
			// stays cleared.
			if(reader.Name == "stringAlias")
			{
				// Read attributes
				while(reader.MoveToNextAttribute())
				{
					switch(reader.Name)
					{
						case "name":
							Name = reader.Value;
							break;

						case "wildcards":
							// Boolean.Parse accepts "True" or "False" in any case, which matches
							// what Write emits through bool.ToString, but it throws
							// FormatException on any other text.
							wildcards = Boolean.Parse(reader.Value);
							break;

						case "parent":
							parent = reader.Value;
							break;
					}
				}

				// ReadStartElement moves back from the last attribute to the element itself before
				// stepping into its content.
				reader.ReadStartElement("stringAlias");

				// Read elements
				while(reader.NodeType != XmlNodeType.EndElement)
				{
					switch(reader.Name)
					{
						case "description":
							Description = reader.ReadElementString("description").Trim();
							break;

						case "unknown":
							Unknown = new AliasEntry("");
							while(reader.MoveToNextAttribute())
							{
								switch(reader.Name)
								{
									case "name":
										Unknown.Key = reader.Value;
										break;

									case "color":
										// The colour attribute is read back from the text Write stores.
										Unknown.Color = ParseColor(reader.Value);
										break;
								}
							}

							reader.ReadStartElement("unknown");
							break;

						case "summaries":
						case "bindings":
							// Either element name is handed to the shared bindings reader.
							bindings.Read(reader);
							break;

						case "entries":
							if(reader.IsEmptyElement)
							{
								// Read empty
								reader.ReadStartElement("entries");
							}
							else
							{
								reader.ReadStartElement("entries");
								while(reader.NodeType != XmlNodeType.EndElement)
								{
									if(reader.Name == "entry")
									{
										StringAliasEntry entry = new StringAliasEntry("");
										// The entry is added before its attributes and values are
										// read, so it is filled in place; an entry with no name
										// attribute keeps an empty key.
										entries.Add(entry);

										while(reader.MoveToNextAttribute())
										{
											switch(reader.Name)
											{
												case "name":
													entry.Key = reader.Value;
													break;

												case "color":
													entry.Color = ParseColor(reader.Value);
													break;
											}
										}

										// Attribute iteration leaves the reader on the last
										// attribute, so MoveToElement returns to the entry element
										// before IsEmptyElement is checked.
										reader.MoveToElement();
										if(reader.IsEmptyElement)
										{
											// Read empty
											reader.ReadStartElement("entry");
										}
										else
										{
											reader.ReadStartElement("entry");
											while(reader.NodeType != XmlNodeType.EndElement)
											{
												// Any child other than "value" is skipped, so the
												// loop always advances past it.
												if(reader.Name == "value")
													entry.Values.Add(reader.ReadElementString("value"));
												else
													reader.Skip();
											}

											// Sort the collection
											entry.SortValues(1);

											reader.ReadEndElement();
										}
									}
									else
										reader.Skip();
								}

								reader.ReadEndElement();
							}
							break;

						default:
							// Unrecognised elements are consumed as text; ReadElementString throws
							// if such an element contains child elements.
							reader.ReadElementString();
							break;
					}
				}

				reader.ReadEndElement();
			}
		}

		internal static Color ParseColor(string text)
		{
			// Color.ToString writes unnamed colours as "Color [A=255, R=10, G=20, B=30]", and this
			// pattern turns that back into FromArgb(255, 10, 20, 30). Each component must fall
			// within 0–255, or FromArgb throws.
			Match match = Regex.Match(text, @"^Color \[A=(\d+), R=(\d+), G=(\d+), B=(\d+)\]$");
			if(match.Success)
				return Color.FromArgb(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value), int.Parse(match.Groups[3].Value), int.Parse(match.Groups[4].Value));
			// Named colours are written as "Color [Red]", which gives FromName("Red"); text that
			// matches neither form is passed to FromName whole.
			match = Regex.Match(text, @"^Color \[(.+)\]$");
			return Color.FromName(match.Success ? match.Groups[1].Value : text);
		}

		public override void Write(XmlWriter writer)
		{
			// Section
			writer.WriteStartElement("stringAlias");
			writer.WriteAttributeString("name", Name);
			writer.WriteAttributeString("wildcards", wildcards.ToString());
			XmlSupport.WriteAttributeIfExists(writer, "parent", parent);
			XmlSupport.WriteIfExists(writer, "description", Description);

			if(Unknown != null)
			{
				writer.WriteStartElement("unknown");
				writer.WriteAttributeString("name", Unknown.Key);
				// A colour equal to Color.Empty is left out, so on reading, that entry keeps its
				// default colour.
				if(Unknown.Color != Color.Empty)
					writer.WriteAttributeString("color", Unknown.Color.ToString());
				writer.WriteEndElement();
			}

			// Bindings are written before entries, but Read accepts these child elements in any
			// order.
			bindings.Write(writer);
			writer.WriteStartElement("entries");
			foreach(StringAliasEntry entry in (IList)entries)
			{
				writer.WriteStartElement("entry");
				writer.WriteAttributeString("name", entry.Key);
				if(entry.Color != Color.Empty)
					writer.WriteAttributeString("color", entry.Color.ToString());

				foreach(string value in entry.Values)
				{
					writer.WriteElementString("value", value);
				}

				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		// Overrides
		public override AliasEntries Entries
		{
			get
			{
				return entries;
			}
			set
			{
				// Only a StringAliasEntries instance can be assigned; any other AliasEntries type
				// throws InvalidCastException.
				entries = (StringAliasEntries)value;
			}
		}

		public override object Clone()
		{
			return new StringAlias().Assign(this);
		}

		public StringAlias Assign(StringAlias from)
		{
			base.Assign(from);
			if(from != null)
			{
				parent = from.Parent;
				// Unknown is cloned rather than shared, so changing the copy's Unknown leaves the
				// source's alone; a null source Unknown leaves this instance's Unknown as it was.
				if(from.Unknown != null)
					Unknown = (AliasEntry)from.Unknown.Clone();
				wildcards = from.wildcards;
			}
			return this;
		}

		public override void Clear()
		{
			base.Clear();
			parent = "";
			wildcards = false;
		}

		public override string ToStringAdvanced()
		{
			StringBuilder builder = new StringBuilder(Name);
			builder.Append(", ");
			builder.Append(Description);
			builder.Append(", ");
			builder.Append(wildcards);
			builder.Append(", ");
			// A null parent prints as "null", while a cleared parent prints as nothing between the
			// separators.
			builder.Append(parent==null?"null":parent);
			builder.Append("; ");
			builder.Append(bindings);
			builder.Append("; ");
			foreach(StringAliasEntry entry in entries)
			{
				builder.Append(entry);
				builder.Append(", ");
			}

			return builder.ToString();
		}

		// Properties
		public bool HasParent
		{
			get
			{
				return (parent != null && parent != "");
			}
		}

		public StringAliasEntry this[int index]
		{
			get
			{
				return this.entries[index];
			}
			set
			{
				this.entries[index] = value;
			}
		}
	}

	/// <summary>
	/// Builds a lookup from a StringAlias. Exact values go into a case-insensitive hashtable, and
	/// glob values go into a list that is tried longest pattern first.
	/// </summary>
	public sealed class StringAliasAccess : AliasAccess
	{
		// Private class
		private class WildLengthComparer : IComparer
		{
			public int Compare(Object x, Object y)
			{
				// Subtracting x's length from y's sorts longer wildcards first. For "a*" (2)
				// against "abc*" (4), the result is 4 - 2 = 2, so "abc*" is tried before "a*".
				return ((WildItem)y).wildcard.Length-((WildItem)x).wildcard.Length;
			}
		}

		private class WildItem
		{
			Regex					regex;
			internal string			wildcard;
			private AliasEntry		value;

			internal WildItem(string wildcard, AliasEntry value)
			{
				// The pattern is compiled once here, so each lookup only runs the regex.
				regex = GlobCompiler.Compile(wildcard);
				this.wildcard = wildcard;
				this.value = value;
			}

			internal bool Match(object value)
			{
				return regex.IsMatch(value.ToString());
			}

			// Accessors
			public AliasEntry Value
			{
				get
				{
					return this.value;
				}
			}
		}

		// Members
		private Hashtable	table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private	ArrayList	wilds = new ArrayList();
		private StringAlias	alias = null;
		/// <summary>
		/// When true, a wildcard hit is stored in table, so the same text later skips the pattern
		/// scan. When cacheUnknown is true, misses are stored too, mapped to alias.Unknown.
		/// </summary>
		private bool		cacheKnown = true;
		private bool		cacheUnknown = false;
		/// <summary>
		/// Optional access for another alias; GetEntry consults it before this alias's own table.
		/// </summary>
		private AliasAccess	parent = null;

		// Constructors
		public StringAliasAccess(Alias alias)
		{
			// For any other alias type the constructor returns early, leaving alias null and both
			// lookup structures empty.
			if(!(alias is StringAlias))
				return;

			this.alias = (StringAlias)alias;
			foreach(StringAliasEntry entry in this.alias.Entries)
			{
				foreach(string match in entry.Values)
				{
					// With Wildcards off, every value is an exact key, whether it looks like a
					// glob or not. A value listed under two entries maps to the later entry,
					// because the indexer overwrites.
					if(((StringAlias)alias).Wildcards && GlobCompiler.IsGlob(match))
						wilds.Add(new WildItem(match, entry));
					else
						table[match] = entry;
				}
			}

			wilds.Sort(new WildLengthComparer());
		}

		// Interface
		public override AliasEntry GetEntry(object value)
		{
			// A null value skips the parent and the tables and returns Unknown directly.
			if(value == null)
				return alias.Unknown;

			// A date is reduced to its day and formatted with the current culture's short date
			// pattern, so entry values must be written in that format to match.
			if(value is DateTime)
				value = ((DateTime)value).Date.ToShortDateString();
			else
				value = value.ToString();

			// If the parent access resolves the value, that entry's Key replaces the value, so
			// this alias's entries are matched against the parent's keys rather than the raw
			// input.
			AliasEntry superEntry = (parent == null)?null:Parent.GetEntry(value);
			if(superEntry != null)
				value = superEntry.Key;
			
			// The lock serialises lookups with the cache inserts below, which modify table.
			lock(table)
			{
				// Lookups ignore case, so "ABC" finds an entry stored under "abc".
				StringAliasEntry entry = (StringAliasEntry)table[value];
				if(entry != null)
					return entry;

				for(int i=0;i<wilds.Count;i++)
				{
					WildItem item = (WildItem)wilds[i];
					if(item.Match(value))
					{
						if(cacheKnown)
							table.Add(value, item.Value); // Not a typo, optimisation for speed
						return item.Value;
					}
				}

				if(cacheUnknown)
					table.Add(value, alias.Unknown);
			}

			// With no Unknown set, a miss falls back to the parent's entry, which is null when
			// there is no parent or the parent found nothing.
			return (alias.Unknown==null)?superEntry:alias.Unknown;
		}

		// Access
		public override Alias Alias
		{
			get
			{
				return alias;
			}
		}

		// Mutator
		public override AliasAccess Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
	}
}
