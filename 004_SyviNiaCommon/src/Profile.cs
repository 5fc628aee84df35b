using System;
using System.Collections;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// A named category of sites: a value belongs to it when it contains one of the include
	/// keywords and none of the exclude keywords. Stored as
	/// &lt;profile name=""&gt;&lt;description/&gt;&lt;includes&gt;&lt;entry/&gt;...&lt;/includes&gt;&lt;excludes&gt;...&lt;/excludes&gt;&lt;/profile&gt;.
	/// </summary>
	[Serializable]
	public class Profile : ISyviNiaXml, ICloneable
	{
		private string name = "";
		private string description = "";
		private UsefulStringCollection includes = new UsefulStringCollection();
		private UsefulStringCollection excludes = new UsefulStringCollection();

		public Profile()
		{
		}

		public Profile(string name)
		{
			this.name = name;
		}

		public Profile(XmlReader reader)
		{
			Read(reader);
		}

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

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		public UsefulStringCollection Includes
		{
			get
			{
				return includes;
			}
		}

		public UsefulStringCollection Excludes
		{
			get
			{
				return excludes;
			}
		}

		/// <summary>
		/// True when text is one of the include keywords (ignoring case).
		/// </summary>
		public bool IsIncluded(string text)
		{
			return Contains(includes, text);
		}

		/// <summary>
		/// True when text is one of the exclude keywords (ignoring case).
		/// </summary>
		public bool IsExcluded(string text)
		{
			return Contains(excludes, text);
		}

		private static bool Contains(UsefulStringCollection list, string text)
		{
			if (text == null)
				return false;
			foreach (string keyword in list)
			{
				if (String.Compare(keyword, text, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the other profile's keywords that this one lacks.
		/// </summary>
		public void Merge(Profile other)
		{
			if (other == null || other == this)
				return;
			foreach (string keyword in other.includes)
			{
				if (!IsIncluded(keyword))
					includes.Add(keyword);
			}
			foreach (string keyword in other.excludes)
			{
				if (!IsExcluded(keyword))
					excludes.Add(keyword);
			}
		}

		public object Clone()
		{
			Profile clone = new Profile(name);
			clone.description = description;
			clone.includes.Add(includes);
			clone.excludes.Add(excludes);
			return clone;
		}

		public void Read(XmlReader reader)
		{
			includes.Clear();
			excludes.Clear();

			while (reader.NodeType != XmlNodeType.Element && reader.Read())
			{
			}
			if (reader.Name != "profile")
				return;

			name = reader.GetAttribute("name") ?? "";
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("profile");
				return;
			}

			reader.ReadStartElement("profile");
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Read();
					continue;
				}
				switch (reader.Name)
				{
					case "description":
						description = reader.ReadElementString("description").Trim();
						break;
					case "includes":
						includes.Read(reader);
						break;
					case "excludes":
						excludes.Read(reader);
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("profile");
			writer.WriteAttributeString("name", name);
			if (description != null && description != "")
				writer.WriteElementString("description", description);
			includes.Write(writer, "includes");
			excludes.Write(writer, "excludes");
			writer.WriteEndElement();
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// The user's profiles, stored as a &lt;profiles&gt; element.
	/// </summary>
	[Serializable]
	public class ProfileCollection : CollectionBase, ISyviNiaXml
	{
		public ProfileCollection()
		{
		}

		public ProfileCollection(XmlReader reader)
		{
			Read(reader);
		}

		public int Add(Profile profile)
		{
			return List.Add(profile);
		}

		public int IndexOf(Profile profile)
		{
			return List.IndexOf(profile);
		}

		public bool Valid(int index)
		{
			return index >= 0 && index < InnerList.Count;
		}

		public Profile this[int index]
		{
			get
			{
				return (Profile)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// The profile of that name (ignoring case), or null.
		/// </summary>
		public Profile Find(string name)
		{
			if (name == null)
				return null;
			foreach (Profile profile in InnerList)
			{
				if (String.Compare(profile.Name, name, true) == 0)
					return profile;
			}
			return null;
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		public void Read(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.Element && reader.Read())
			{
			}
			if (reader.Name != "profiles")
				return;

			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("profiles");
				return;
			}

			reader.ReadStartElement("profiles");
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "profile")
					Add(new Profile(reader));
				else
					reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("profiles");
			foreach (Profile profile in InnerList)
				profile.Write(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Loads the profiles of a file written as an object graph (root element "object"): every
		/// profile element in it is read.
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
					if (reader.NodeType == XmlNodeType.Element && reader.Name == "profile")
						Add(new Profile(reader));
					else
						reader.Read();
				}
			}
		}
	}
}
