using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// Named values of any simple type (settings, record blobs). A missing name reads as null
	/// through the indexer, or as the given default through the typed getters. In XML a bag is
	/// a "propertyBag" element with one "property" element per value, naming the value's type.
	/// Enumerating a bag gives DictionaryEntry items.
	/// </summary>
	[Serializable]
	public class PropertyBag : IEnumerable
	{
		/// <summary>
		/// The default Hashtable compares names case-sensitively and enumerates in no set order, so
		/// Write can list the properties in any order.
		/// </summary>
		private Hashtable values = new Hashtable();

		public PropertyBag()
		{
		}

		/// <summary>
		/// Reads the "propertyBag" element the reader is on.
		/// </summary>
		public PropertyBag(XmlReader reader)
		{
			Read(reader);
		}

		public object this[string name]
		{
			get { return values[name]; }
			// Assigning null keeps the name: Contains returns true while the getters treat it as
			// missing.
			set { values[name] = value; }
		}

		public bool Contains(string name)
		{
			return values.ContainsKey(name);
		}

		public void Remove(string name)
		{
			values.Remove(name);
		}

		public string GetString(string name)
		{
			return GetString(name, null);
		}

		public string GetString(string name, string defaultValue)
		{
			object value = values[name];
			return value == null ? defaultValue : value.ToString();
		}

		public int GetInt32(string name)
		{
			return GetInt32(name, 0);
		}

		public int GetInt32(string name, int defaultValue)
		{
			object value = values[name];
			// With the invariant culture a stored string such as "42" converts the same on every
			// locale; a value that cannot convert throws.
			return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public long GetInt64(string name)
		{
			return GetInt64(name, 0);
		}

		public long GetInt64(string name, long defaultValue)
		{
			object value = values[name];
			return value == null ? defaultValue : Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}

		public bool GetBoolean(string name)
		{
			return GetBoolean(name, false);
		}

		public bool GetBoolean(string name, bool defaultValue)
		{
			object value = values[name];
			return value == null ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		public void SetString(string name, string value)
		{
			values[name] = value;
		}

		public void SetInt32(string name, int value)
		{
			values[name] = value;
		}

		public void SetBoolean(string name, bool value)
		{
			values[name] = value;
		}

		public IEnumerator GetEnumerator()
		{
			return values.GetEnumerator();
		}

		public void Read(XmlReader reader)
		{
			values.Clear();
			reader.MoveToContent();
			// This must be read before ReadStartElement, which moves the reader off the element.
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("propertyBag");
			if (empty)
				return;

			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "property")
				{
					string name = reader.GetAttribute("name");
					string type = reader.GetAttribute("type");
					// ReadElementString already moves past the element, so only the other branch
					// needs to skip.
					string text = reader.ReadElementString();
					// A missing type attribute means null, since Write leaves it out for null
					// values. When a name repeats, the last value wins.
					values[name] = type == null ? null : XmlSupport.FromText(text, XmlSupport.GetType(type));
				}
				else
					reader.Skip();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("propertyBag");
			foreach (DictionaryEntry entry in values)
			{
				writer.WriteStartElement("property");
				writer.WriteAttributeString("name", (string)entry.Key);
				if (entry.Value != null)
				{
					writer.WriteAttributeString("type", XmlSupport.GetTypeString(entry.Value.GetType()));
					writer.WriteString(XmlSupport.ToText(entry.Value));
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
