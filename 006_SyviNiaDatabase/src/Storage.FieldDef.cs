using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Database
{
	/// <summary>
	///		Fundamental field identifiers. Do not rename.
	/// </summary>
	public class FieldDef : ISyviNiaXml
	{
		/// <summary>
		/// Name, type and normalisation domain together make up equality and the hash; name and
		/// type must be set before hashing.
		/// </summary>
		private string name;
		private Type type;
		private string normalisationDomain;

		public FieldDef()
		{
		}

		public FieldDef(Member member)
		{
			this.name = member.Name;
			this.type = member.Type;
			normalisationDomain = member.NormalisationDomain;
		}

		public FieldDef(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		///		The MEMBER NAME of the field
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		///		The CLR Type of the field. Required for CAST operations within the
		///		engine.
		/// </summary>
		public Type Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		/// <summary>
		///		A normalisation domain for the field, or null.
		/// </summary>
		public string NormalisationDomain 
		{
			get
			{
				return normalisationDomain;
			}
			set
			{
				normalisationDomain = value;
			}
		}

		/// <summary>
		///		Is true if the field value is normalised.
		/// </summary>
		public bool IsNormalised
		{
			get
			{
				return normalisationDomain != null;
			}
		}

		public override int GetHashCode()
		{
			// Throws NullReferenceException on a FieldDef made by the empty constructor and never
			// filled.
			int hash = name.GetHashCode() ^ type.GetHashCode();
			if (normalisationDomain != null)
			{
				hash ^= normalisationDomain.GetHashCode();
			}

			return hash;
		}

		public override bool Equals(object obj)
		{
			return (obj is FieldDef &&
				((FieldDef)obj).name == name &&
				((FieldDef)obj).type == type &&
				((FieldDef)obj).normalisationDomain == normalisationDomain);
		}

		/// <summary>
		///		Does a lookup on the array, returning the index of the member with the given name.
		/// </summary>
		public static int IndexOf(FieldDef[] array, string name)
		{
			// Ordinal, case-sensitive match; the first field with the name wins.
			for (int i=0; i < array.Length; i++)
			{
				if (array[i].name == name)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		///		Does a lookup on the array, returning the member with the given name.
		/// </summary>
		public static FieldDef Find(FieldDef[] array, string name)
		{
			int index = IndexOf(array, name);
			if (index != -1)
			{
				return array[index];
			}
			return null;
		}

		public static bool Contains(FieldDef[] array, string name)
		{
			return IndexOf(array, name) != -1;
		}

		public static string[] ToStrings(FieldDef[] array)
		{
			ArrayList strings = new ArrayList();
			foreach (FieldDef def in array)
			{
				strings.Add(def.Name);
			}
            return (string[])strings.ToArray(typeof(string));
		}

		public static FieldDef[] Build(Type schema, string[] fields)
		{
			ArrayList array = new ArrayList();
			foreach (Member m in Member.GetMembers(schema, fields))
			{
				array.Add(new FieldDef(m));
			}
			return (FieldDef[])array.ToArray(typeof(FieldDef));
		}

		/// <summary>
		/// Order-insensitive match, unlike TableCacheProvider.Equals; with equal lengths,
		/// duplicates in a can match a single entry in b.
		/// </summary>
		public static bool Equals(FieldDef[] a, FieldDef[] b)
		{
			if (a.Length != b.Length)
			{
				return false;
			}
			for (int i=0; i < a.Length; i++)
			{
				bool match = false;
				for (int j=0; j < b.Length; j++)
				{
					if (a[i].Equals(b[j]))
					{
						match = true;
						break;
					}
				}
				if (!match)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		///		Creates a new field set from the lowest matching set of fields from all
		///		tables identified by the <see cref="Type"/> within the given Storages.
		/// </summary>
		public static FieldDef[] LowestCommon(Storage[] openStorages, Type schema)
		{
			// With one storage the table's own Fields array is returned, not a copy, so callers
			// must not change it.
			if (openStorages.Length == 1)
			{
				Table t = openStorages[0].GetTable(schema);
				if (t == null)
				{
					return new FieldDef[0];
				}
				return t.Fields;
			}
			List<FieldDef> fieldDefs = new List<FieldDef>();

			foreach (Storage storage in openStorages)
			{
				Table t = storage.GetTable(schema);
				if (t != null)
				{
					// The first storage holding the table seeds the set; each later one only
					// removes names it lacks, so fields are matched by name alone.
					if (fieldDefs.Count == 0)
					{
						fieldDefs.AddRange(t.Fields);
					}
					else
					{
						// Walking backwards keeps RemoveAt from shifting entries that are yet to
						// be checked.
						for (int i = fieldDefs.Count - 1; i > -1; i--)
						{
							FieldDef def = fieldDefs[i];
							if (Find(t.Fields, def.Name) == null)
							{
								fieldDefs.RemoveAt(i);
							}
						}
					}
				}
			}
			return fieldDefs.ToArray();
		}

		public override string ToString()
		{
			return string.Format("{0} {1}{2}", Type.Name, Name, IsNormalised ? " (" + NormalisationDomain + ")" : "");
		}

		#region ISyviNiaXml Members

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("field");
			writer.WriteAttributeString("name", name);
			writer.WriteAttributeString("type", XmlSupport.GetTypeString(type));
			if (normalisationDomain != null)
			{
				writer.WriteAttributeString("normalDomain", normalisationDomain);
			}
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			// On any other element nothing is read and the reader is left where it was.
			if (reader.Name != "field")
			{
				return;
			}

			// Reset because the attribute is optional; without it a reused instance would keep a
			// previous domain.
			normalisationDomain = null;

			// parse attributes
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case "name":
							name = reader.Value;
							break;

						case "type":
							type = XmlSupport.GetType(reader.Value);
							break;

						case "normalDomain":
							normalisationDomain = reader.Value;
							break;
					}
				} while (reader.MoveToNextAttribute());
			}

			// Returns from the attributes to the element so ReadStartElement can consume it.
			reader.MoveToElement();
			reader.ReadStartElement("field");
		}

		#endregion
	}
}
