using System;
using System.Collections;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// Identifies a template: the family every version of it shares, its name and description,
	/// and when this version was last changed. Stored as a &lt;templateID&gt; element.
	/// </summary>
	[Serializable]
	public class TemplateID : ISyviNiaXml, ICloneable
	{
		private string family;
		private string displayName = "";
		private string description = "";
		private DateTime lastModified;

		/// <summary>
		/// A new family whose first version is this one.
		/// </summary>
		public TemplateID(string displayName)
		{
			family = Guid.NewGuid().ToString();
			this.displayName = displayName ?? "";
			lastModified = DateTime.Now;
		}

		public TemplateID(XmlReader reader)
		{
			Read(reader);
		}

		public string Family
		{
			get
			{
				return family;
			}
			set
			{
				family = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return displayName;
			}
			set
			{
				displayName = value;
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

		public DateTime LastModified
		{
			get
			{
				return lastModified;
			}
			set
			{
				lastModified = value;
			}
		}

		/// <summary>
		/// True for the same version of the same template.
		/// </summary>
		public bool Matches(TemplateID other)
		{
			return other != null && family == other.family && lastModified == other.lastModified;
		}

		/// <summary>
		/// True for any version of the same template.
		/// </summary>
		public bool MatchesFamily(TemplateID other)
		{
			return other != null && family == other.family;
		}

		public override bool Equals(object obj)
		{
			return Matches(obj as TemplateID);
		}

		public override int GetHashCode()
		{
			return (family ?? "").GetHashCode() ^ lastModified.GetHashCode();
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// The name followed by the version date.
		/// </summary>
		public string NameAndVersion
		{
			get
			{
				return Resources.Strings.Localizer.GetFormat("TemplateID.NameAndVersion", displayName, lastModified);
			}
		}

		public void Read(XmlReader reader)
		{
			if (reader.Name != "templateID")
				return;

			family = "";
			displayName = "";
			description = "";
			while (reader.MoveToNextAttribute())
			{
				switch (reader.Name)
				{
					case "family":
						family = reader.Value;
						break;
					case "name":
						displayName = reader.Value;
						break;
					case "description":
						description = reader.Value;
						break;
					case "modified":
						lastModified = new DateTime(long.Parse(reader.Value));
						break;
				}
			}
			reader.MoveToElement();
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("templateID");
				return;
			}
			reader.ReadStartElement("templateID");
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
				reader.Skip();
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("templateID");
			writer.WriteAttributeString("family", family);
			writer.WriteAttributeString("name", displayName);
			writer.WriteAttributeString("description", description);
			writer.WriteAttributeString("modified", lastModified.Ticks.ToString());
			writer.WriteEndElement();
		}

		public override string ToString()
		{
			return displayName;
		}
	}

	/// <summary>
	/// Base of the report templates: the identity and the schema of the records it runs over.
	/// </summary>
	[Serializable]
	public abstract class Template : ICloneable
	{
		private TemplateID id;
		private Type schema;

		/// <summary>
		/// A template with a new, unnamed identity (readers replace it).
		/// </summary>
		protected Template() : this(new TemplateID(""))
		{
		}

		protected Template(string name) : this(new TemplateID(name))
		{
		}

		protected Template(TemplateID id)
		{
			this.id = id;
		}

		public TemplateID ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public Type Schema
		{
			get
			{
				return schema;
			}
			set
			{
				schema = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return (id == null) ? "" : id.DisplayName;
			}
		}

		/// <summary>
		/// True when the identity names this version of this template.
		/// </summary>
		public bool IsSameTemplate(TemplateID templateID)
		{
			return id != null && id.Matches(templateID);
		}

		/// <summary>
		/// The schema members the template reads; none unless the template type lists them.
		/// </summary>
		public virtual string[] GetUsedMembers()
		{
			return new string[0];
		}

		/// <summary>
		/// Copies the identity and schema of another template.
		/// </summary>
		public virtual void Assign(object source)
		{
			Template template = (Template)source;
			id = (template.id == null) ? null : (TemplateID)template.id.Clone();
			schema = template.schema;
		}

		/// <summary>
		/// A copy of the same type through its parameterless constructor and Assign.
		/// </summary>
		public virtual object Clone()
		{
			Template clone = (Template)Activator.CreateInstance(GetType(), true);
			clone.Assign(this);
			return clone;
		}

		public override string ToString()
		{
			return DisplayName;
		}
	}

	/// <summary>
	/// A list of templates; versions of one template count as the same entry.
	/// </summary>
	[Serializable]
	public class Templates : CollectionBase
	{
		public int Add(Template template)
		{
			return List.Add(template);
		}

		/// <summary>
		/// The index of a template of the same family, or -1.
		/// </summary>
		public int IndexOf(Template template)
		{
			if (template == null)
				return -1;
			for (int i = 0; i < InnerList.Count; i++)
			{
				Template item = (Template)InnerList[i];
				if (item == template || (item.ID != null && item.ID.MatchesFamily(template.ID)))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The index of the template of this family, or -1.
		/// </summary>
		public int IndexOf(TemplateID id)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				Template item = (Template)InnerList[i];
				if (item.ID != null && item.ID.MatchesFamily(id))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The index of the template of this display name, or -1.
		/// </summary>
		public int IndexOf(string displayName)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				Template item = (Template)InnerList[i];
				if (item.ID != null && item.ID.DisplayName == displayName)
					return i;
			}
			return -1;
		}

		public bool Contains(Template template)
		{
			return IndexOf(template) != -1;
		}

		/// <summary>
		/// Removes the template of the same family, if there is one.
		/// </summary>
		public void Remove(Template template)
		{
			int index = IndexOf(template);
			if (index != -1)
				List.RemoveAt(index);
		}

		public void Insert(int index, Template template)
		{
			List.Insert(index, template);
		}

		public void Replace(int index, Template template)
		{
			List[index] = template;
		}

		public Template this[int index]
		{
			get
			{
				return (Template)List[index];
			}
		}

		public Template[] ToArray()
		{
			return (Template[])InnerList.ToArray(typeof(Template));
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}
	}
}
