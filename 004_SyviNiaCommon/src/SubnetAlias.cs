// SyviNia.Common.SubnetAlias.cs

using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	// Classes
	[Serializable]
	public sealed class SubnetAliasEntry : AliasEntry, ICloneable, IComparable
	{
		// Private members
		private	SubnetCollection values = new SubnetCollection();

		// Constructors
		public SubnetAliasEntry(string key) : base(key)
		{
		}

		public SubnetAliasEntry(string key, Subnet value) : base(key)
		{
			values.Add(value);
		}

		/// <summary>
		/// Items that are not Subnet are skipped, and a null collection gives an entry with no
		/// values.
		/// </summary>
		public SubnetAliasEntry(string key, ICollection values) : base(key)
		{
			if(values != null)
			{
				foreach(object value in values)
				{
					if(value is Subnet)
						this.values.Add((Subnet)value);
				}
			}
		}

		// Overrides
		public override IList Values
		{
			get
			{
				return values;
			}
			set
			{
				// Assigning any list other than a SubnetCollection is ignored, and the current
				// values stay.
				if(value is SubnetCollection)
					values = (SubnetCollection)value;
			}
		}

		public override object Clone()
		{
			// The values are copied into a new SubnetCollection through the ICollection
			// constructor, so adding or removing values on the clone leaves this entry's list
			// unchanged; Color is copied as well.
			return new SubnetAliasEntry(Key, Values){Color=Color};
		}

		public Subnet this[int index]
		{
			get
			{
				return this.values[index];
			}
			set
			{
				this.values[index] = value;
			}
		}
	}

	/// <summary>
	/// Typed list of SubnetAliasEntry objects; Add(string) creates an entry with that key and no
	/// subnets.
	/// </summary>
	[Serializable]
	public sealed class SubnetAliasEntries : AliasEntries, ICloneable
	{
		public int Add(SubnetAliasEntry item)
		{
			return this.List.Add(item);
		}

		public override int Add(string key)
		{
			return Add(new SubnetAliasEntry(key));
		}

		public new SubnetAliasEntry this[int index]
		{
			get
			{
				return (SubnetAliasEntry)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		// ICloneable Members
		public override object Clone()
		{
			// Each entry is cloned, so the copy's entries and their value lists can be changed
			// without touching this collection.
			SubnetAliasEntries clone = new SubnetAliasEntries();

			foreach(SubnetAliasEntry item in InnerList)
				clone.Add((SubnetAliasEntry)item.Clone());

			return clone;
		}
	}

	/// <summary>
	/// Maps named entries to sets of subnets and, unlike StringAlias, carries no parent or wildcard
	/// setting. Contents come from XML, from a tab-separated file or from Add.
	/// </summary>
	[Serializable]
	public sealed class SubnetAlias : Alias, ICloneable
	{
		// Private members
		private SubnetAliasEntries	entries = new SubnetAliasEntries();

		// Constructors
		public SubnetAlias()
		{
		}

		public SubnetAlias(string name) : base(name, "")
		{
		}

		public SubnetAlias(string name, string description) : base(name, description)
		{
		}

		public SubnetAlias(XmlReader reader)
		{
			Read(reader);
		}

		// Methods
		public override void Read(XmlReader reader)
		{
			// Only the name attribute is read from the element; any other attribute is ignored.
			if(reader.Name == "subnetAlias")
			{
				while(reader.MoveToNextAttribute())
				{
					switch(reader.Name)
					{
						case "name":
							Name = reader.Value;
							break;
					}
				}

				reader.ReadStartElement("subnetAlias");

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
										Unknown.Color = StringAlias.ParseColor(reader.Value);
										break;
								}
							}

							reader.ReadStartElement("unknown");
							break;

						case "summaries":
						case "bindings":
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
										SubnetAliasEntry entry = new SubnetAliasEntry("");
										entries.Add(entry);

										while(reader.MoveToNextAttribute())
										{
											switch(reader.Name)
											{
												case "name":
													entry.Key = reader.Value;
													break;

												case "color":
													entry.Color = StringAlias.ParseColor(reader.Value);
													break;
											}
										}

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
												if(reader.Name == "value")
													entry.Values.Add(Subnet.Parse(reader.ReadElementString("value")));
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
							reader.ReadElementString();
							break;
					}
				}

				reader.ReadEndElement();
			}
		}

		public override void Write(XmlWriter writer)
		{
			// Section
			writer.WriteStartElement("subnetAlias");
			writer.WriteAttributeString("name", Name);
			// No wildcards or parent attribute is written, which matches Read taking only name.
			XmlSupport.WriteIfExists(writer, "description", Description);

			if(Unknown != null)
			{
				writer.WriteStartElement("unknown");
				writer.WriteAttributeString("name", Unknown.Key);
				if(Unknown.Color != Color.Empty)
					writer.WriteAttributeString("color", Unknown.Color.ToString());
				writer.WriteEndElement();
			}

			bindings.Write(writer);
			writer.WriteStartElement("entries");
			foreach(SubnetAliasEntry entry in (IList)entries)
			{
				writer.WriteStartElement("entry");
				writer.WriteAttributeString("name", entry.Key);
				if(entry.Color != Color.Empty)
					writer.WriteAttributeString("color", entry.Color.ToString());

				foreach(Subnet value in entry.Values)
				{
					writer.WriteElementString("value", value.ToString());
				}

				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public void LoadFromFile(string filename)
		{
			using(StreamReader reader = new StreamReader(filename))
			{
				string line;
				while((line=reader.ReadLine())!=null)
				{
					// Empty lines and lines whose first character is '#' are skipped; a '#'
					// preceded by whitespace does not make the line a comment.
					if(line == "" || line[0] == '#')
						continue;

					// A line "Branch<TAB>a<TAB>b" adds subnets a and b under Branch. A line with
					// only a name adds nothing, because the loop starts at field 1.
					string[] split = line.Split('\t');
					for(int i=1;i<split.Length;i++)
						Add(split[0], split[i]);
				}
			}
		}

		public void Add(string name, string subnet)
		{
			// Parsing happens before the lookup, so a bad subnet string fails without creating an
			// entry.
			Subnet value = Subnet.Parse(subnet);
			// If there is no entry for the name (-1), a new one holding just this subnet is
			// appended. Otherwise the subnet is added only if Contains does not already report it,
			// so repeated lines don't duplicate values.
			int index = entries.IndexOf(name);
			if(index == -1)
				entries.Add(new SubnetAliasEntry(name, value));
			else
			{
				if(!entries[index].Values.Contains(value))
					entries[index].Values.Add(value);
			}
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
				entries = (SubnetAliasEntries)value;
			}
		}

		public override object Clone()
		{
			return new SubnetAlias().Assign(this);
		}

		public SubnetAlias Assign(SubnetAlias from)
		{
			if(from != null)
			{
				Name = from.Name;
				Description = from.Description;
				if(from.Unknown != null)
					Unknown = (AliasEntry)from.Unknown.Clone();
				// Entries are deep-copied through SubnetAliasEntries.Clone, so the clone's entries
				// can be edited separately from the source's.
				entries = (SubnetAliasEntries)from.Entries.Clone();
			}
			return this;
		}
	}

	// Access
	public sealed class SubnetAliasAccess : AliasAccess
	{
		// Members
		Hashtable[]		subnetEntries = new Hashtable[129];
		SubnetAlias		alias = null;

		// Constructors
		public SubnetAliasAccess(Alias alias)
		{
			if(!(alias is SubnetAlias))
				return;

			// There is one table per prefix length from 0 to 128, enough for IPv6; IPv4 subnets
			// use only lengths 0–32. Each table is keyed by network address.
			for(int i=0;i<subnetEntries.Length;i++)
				subnetEntries[i] = new Hashtable();

			this.alias = (SubnetAlias)alias;
			foreach(SubnetAliasEntry entry in this.alias.Entries)
			{
				foreach(Subnet subnet in entry.Values)
					subnetEntries[subnet.MaskLength][Subnet.Get(subnet.Address, subnet.MaskLength)] = entry;
			}
		}

		// Interface
		public override AliasEntry GetEntry(object value)
		{
			IPAddress ipNumber;
			// IPAddress, IPv4, IPv6 and parseable strings are accepted; any other type, including
			// null, or an unparsable string returns Unknown.
			if(value is IPAddress)
				ipNumber = (System.Net.IPAddress)value;
			else if(value is IPv4)
				ipNumber = ((IPv4)value).ToIPAddress();
			else if(value is IPv6)
				ipNumber = ((IPv6)value).ToIPAddress();
			else if(!(value is System.String) || !IPAddress.TryParse((string)value, out ipNumber))
				return alias.Unknown;

			for(int i=(ipNumber.AddressFamily==AddressFamily.InterNetworkV6)?128:32;i>=0;i--)
			{
				IPAddress netAddress = Subnet.Get(ipNumber, i);
				SubnetAliasEntry entry = (SubnetAliasEntry)subnetEntries[i][netAddress];
				if(entry != null)
					return entry;
			}

			// When IPHelper.SmoothOperator produces another address, the same scan is repeated on
			// it before falling back to Unknown.
			if(IPHelper.SmoothOperator(ipNumber, out ipNumber))
			{
				for(int i=(ipNumber.AddressFamily==AddressFamily.InterNetworkV6)?128:32;i>=0;i--)
				{
					IPAddress netAddress = Subnet.Get(ipNumber, i);
					SubnetAliasEntry entry = (SubnetAliasEntry)subnetEntries[i][netAddress];
					if(entry != null)
						return entry;
				}
			}

			return alias.Unknown;
		}

		// Mutators
		public override AliasAccess Parent
		{
			get
			{
				// Subnet access takes no parent: Parent always reads null, and any assignment is
				// discarded.
				return null;
			}
			set
			{
			}
		}

		public override Alias Alias
		{
			get
			{
				return alias;
			}
		}
	}
}
