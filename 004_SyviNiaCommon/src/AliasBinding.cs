using System;
using System.Collections;
using System.Xml;

namespace SyviNia.Common
{
	/// <summary>
	/// Ties an alias to a summary: the schema name (or "*" for any schema), the summary's
	/// expression and its display name. A binding with an empty expression matches a summary by
	/// display name.
	/// </summary>
	[Serializable]
	public class AliasBinding : IComparable, ICloneable
	{
		private string schema;
		private string expression;
		private string displayName;

		/// <summary>
		/// A binding to the summary of that display name in every schema.
		/// </summary>
		public AliasBinding(string displayName) : this("*", "", displayName)
		{
		}

		public AliasBinding(string schema, string expression, string displayName)
		{
			this.schema = (schema == null) ? "*" : schema;
			this.expression = (expression == null) ? "" : expression;
			this.displayName = (displayName == null) ? "" : displayName;
		}

		public string Schema
		{
			get
			{
				return schema;
			}
		}

		public string Expression
		{
			get
			{
				return expression;
			}
		}

		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}

		/// <summary>
		/// True when this binding applies to the summary of the given schema name, display name
		/// and expression.
		/// </summary>
		internal bool Matches(string schemaName, string display, string summaryExpression)
		{
			if (schema != "*" && String.Compare(schema, schemaName, true) != 0)
				return false;

			if (expression != "")
				return String.Compare(expression, summaryExpression, true) == 0;

			return displayName != "" && String.Compare(displayName, display, true) == 0;
		}

		public int CompareTo(object obj)
		{
			return String.Compare(ToString(), (obj == null) ? null : obj.ToString(), true);
		}

		public object Clone()
		{
			return new AliasBinding(schema, expression, displayName);
		}

		/// <summary>
		/// "schema.expression", the form used to find duplicates.
		/// </summary>
		public override string ToString()
		{
			return schema + "." + expression;
		}
	}

	/// <summary>
	/// The bindings of an alias, stored as &lt;bindings&gt;&lt;binding schema= expression= display= /&gt;...
	/// </summary>
	[Serializable]
	public class AliasBindings : CollectionBase, ICloneable
	{
		public int Add(AliasBinding binding)
		{
			return List.Add(binding);
		}

		public void AddRange(AliasBindings bindings)
		{
			foreach (AliasBinding binding in bindings)
				Add(binding);
		}

		public AliasBinding this[int index]
		{
			get
			{
				return (AliasBinding)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// True when a binding of that string form ("schema.expression") is present.
		/// </summary>
		public bool Contains(string binding)
		{
			foreach (AliasBinding item in InnerList)
			{
				if (String.Compare(item.ToString(), binding, true) == 0)
					return true;
			}
			return false;
		}

		public void Sort()
		{
			InnerList.Sort();
		}

		public object Clone()
		{
			AliasBindings clone = new AliasBindings();
			foreach (AliasBinding binding in InnerList)
				clone.Add((AliasBinding)binding.Clone());
			return clone;
		}

		/// <summary>
		/// Reads the bindings element (older files name it "summaries"), adding to the list.
		/// </summary>
		public void Read(XmlReader reader)
		{
			string element = reader.Name;
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement(element);
				return;
			}

			reader.ReadStartElement(element);
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.NodeType == XmlNodeType.Element && (reader.Name == "binding" || reader.Name == "summary"))
				{
					string schema = reader.GetAttribute("schema");
					string expression = reader.GetAttribute("expression");
					string display = reader.GetAttribute("display");
					if (display == null)
						display = reader.GetAttribute("name");
					Add(new AliasBinding(schema, expression, display));
				}
				reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("bindings");
			foreach (AliasBinding binding in InnerList)
			{
				writer.WriteStartElement("binding");
				writer.WriteAttributeString("schema", binding.Schema);
				writer.WriteAttributeString("expression", binding.Expression);
				writer.WriteAttributeString("display", binding.DisplayName);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			foreach (AliasBinding binding in InnerList)
			{
				if (builder.Length > 0)
					builder.Append(", ");
				builder.Append(binding.ToString());
			}
			return builder.ToString();
		}
	}
}
