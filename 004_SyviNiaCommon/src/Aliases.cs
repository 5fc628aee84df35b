using System;
using System.Collections;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// The user's aliases, stored as an &lt;aliases&gt; element holding stringAlias and subnetAlias
	/// elements. Names are matched without regard to letter case.
	/// </summary>
	[Serializable]
	public class Aliases : CollectionBase, ISyviNiaXml, ICloneable
	{
		public Aliases()
		{
		}

		public Aliases(XmlReader reader)
		{
			Read(reader);
		}

		public int Add(Alias alias)
		{
			return List.Add(alias);
		}

		public int IndexOf(Alias alias)
		{
			return List.IndexOf(alias);
		}

		public bool Valid(int index)
		{
			return index >= 0 && index < InnerList.Count;
		}

		public Alias this[int index]
		{
			get
			{
				return (Alias)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// The alias of that name, or null.
		/// </summary>
		public Alias this[string name]
		{
			get
			{
				return Find(name);
			}
		}

		public Alias Find(string name)
		{
			if (name == null)
				return null;
			foreach (Alias alias in InnerList)
			{
				if (String.Compare(alias.Name, name, true) == 0)
					return alias;
			}
			return null;
		}

		/// <summary>
		/// The aliases bound to the summary of this schema, display name and expression.
		/// </summary>
		public Alias[] FindForSummary(Type schema, string display, string expression)
		{
			ArrayList found = new ArrayList();
			foreach (Alias alias in InnerList)
			{
				if (alias.IsBoundTo(schema, display, expression))
					found.Add(alias);
			}
			return (Alias[])found.ToArray(typeof(Alias));
		}

		public bool ExistsForSummary(Type schema, string display, string expression)
		{
			return FindForSummary(schema, display, expression).Length > 0;
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		public object Clone()
		{
			Aliases clone = new Aliases();
			foreach (Alias alias in InnerList)
				clone.Add((Alias)alias.Clone());
			return clone;
		}

		public void Read(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.Element && reader.Read())
			{
			}

			if (reader.Name != "aliases")
				return;

			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("aliases");
				return;
			}

			reader.ReadStartElement("aliases");
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				if (!ReadAlias(reader))
					reader.Skip();
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Reads the alias element under the reader into the list; false when it is not one.
		/// </summary>
		private bool ReadAlias(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element)
				return false;

			switch (reader.Name)
			{
				case "stringAlias":
					Add(new StringAlias(reader));
					return true;
				case "subnetAlias":
					Add(new SubnetAlias(reader));
					return true;
			}
			return false;
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("aliases");
			foreach (Alias alias in InnerList)
				alias.Write(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Loads the aliases of a file written as an object graph (root element "object"): every
		/// stringAlias and subnetAlias element in it is read.
		/// </summary>
		public void LoadFromAnalyzerXml(string fileName)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;
			using (XmlReader reader = XmlReader.Create(fileName, settings))
			{
				while (!reader.EOF)
				{
					if (!ReadAlias(reader))
						reader.Read();
				}
			}
		}
	}
}
