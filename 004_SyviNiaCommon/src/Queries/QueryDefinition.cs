/*
 * Describes a query over a schema type: output columns, a filter string, an optional having clause
 * and ordering, an expiration window and a result key. The constructors funnel into the
 * four-argument one, except the schema-narrowing one, which copies another definition through
 * CopyTo. Validate compiles each column expression against the schema and checks that the order
 * and having columns name existing columns. Read and Write use a queryDefinition element with
 * schema and filter attributes and children in the order having, queryOrder, columns,
 * ExpirationWindow; Read expects that order. ResultKeyComponent takes no part in Equals,
 * GetHashCode or the XML form.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;

using SyviNia.Library;
using SyviNia.Common.Resources;
using AggregateType = SyviNia.Common.Queries.Aggregate;

namespace SyviNia.Common.Queries
{
	[Serializable]
	public class QueryDefinition : ICloneable, ISyviNiaXml
	{
		Type schema;
		/// <summary>
		/// Created here so it is never null; CopyTo and Read add to this collection instead of
		/// replacing it.
		/// </summary>
		ColumnCollection columns = new ColumnCollection();
		string filter = "";
		Having having;
		QueryOrder order;
		/// <summary>
		/// Zero stands for no window; Write leaves the element out when it is zero.
		/// </summary>
		TimeSpan expirationWindow = TimeSpan.Zero;
		FieldValues resultKeyComponent;

		public QueryDefinition() { }
		public QueryDefinition(XmlReader reader)
		{
			Read(reader);
		}

		public QueryDefinition(Type schema)
			: this(schema, (Column[]) null, (Having) null, (FieldValues) null) { }

		public QueryDefinition(Type schema, FieldValues resultKey)
			: this(schema, null, resultKey) { }

		public QueryDefinition(Type schema, Column[] columns)
			: this(schema, columns, (Having) null, (FieldValues) null) { }

		public QueryDefinition(Type schema, Column[] columns, FieldValues resultKey)
			: this(schema, columns, null, resultKey)	{ }

		public QueryDefinition(Type schema, Column[] columns, Having having)
			: this(schema, columns, having, null) { }

		public QueryDefinition(Type schema, Column[] columns, Having having, FieldValues resultKey)
		{
			this.schema = schema;

			// A null array leaves the column collection empty.
			if (columns != null)
				for (int i = 0; i < columns.Length; i++)
					this.Columns.Add(columns[i]);

			this.having = having;
			this.resultKeyComponent = resultKey;
		}

		public QueryDefinition(QueryDefinition query, Type schema)
		{
			// The new schema must be the same type or a subclass, e.g. going from a base schema to
			// a derived one works, while the reverse throws.
			if (schema == query.schema || schema.IsSubclassOf(query.schema))
			{
				query.CopyTo(this);
				this.schema = schema;
			}
			else
				throw new InvalidQueryException(this, "New schema must be subclass of old schema.");
		}

		public Type Schema
		{
			get { return schema; }
		}

		public ColumnCollection Columns
		{
			get { return columns; }
		}

		public string Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		public Having Having
		{
			get { return having; }
			set { having = value; }
		}

		public QueryOrder Order
		{
			get { return order; }
			set { order = value; }
		}

		public TimeSpan ExpirationWindow
		{
			get { return expirationWindow; }
			set { expirationWindow = value; }
		}

		public FieldValues ResultKeyComponent
		{
			get { return resultKeyComponent; }
			set { resultKeyComponent = value; }
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("select ");
			// Only columns, schema and a non-empty filter are printed; having and order do not
			// appear.
			builder.Append(columns);
			builder.Append(" from ");
			builder.Append(schema);

			if (filter != null && filter.Length > 0)
			{
				builder.Append(" where ");
				builder.Append(filter);
			}

			return builder.ToString();
		}

		public override int GetHashCode()
		{
			// Parts are combined with XOR, and null parts are skipped.
			int hashCode = schema.GetHashCode() ^ columns.GetHashCode();

			if (filter != null)
				hashCode ^= filter.GetHashCode();
			if (having != null)
				hashCode ^= having.GetHashCode();
			if (order != null)
				hashCode ^= order.GetHashCode();

			hashCode ^= expirationWindow.GetHashCode();

			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is QueryDefinition))
				return false;

			QueryDefinition other = (QueryDefinition) obj;

			if (!schema.Equals(other.schema))
				return false;

			if (!columns.Equals(other.columns))
				return false;

			// Having and order must be both null or both present and equal.
			if (having != null)
			{
				if (other.having == null)
					return false;
				if (!having.Equals(other.having))
					return false;
			}
			else if (other.having != null)
				return false;

			if (order != null)
			{
				if (other.order == null)
					return false;
				if (!order.Equals(other.order))
					return false;
			}
			else if (other.order != null)
				return false;

			if (expirationWindow != other.expirationWindow)
				return false;

			// The filter is compared ignoring case, and string.Compare treats two null filters as
			// equal.
			return string.Compare(filter, other.Filter, true) == 0;
		}

		public void Validate()
		{
			for (int i = 0; i < columns.Count; i++)
			{
				try
				{
					// Session columns must compile to DateTime.
					if (columns[i].Expression != Column.All)
					{
						Type compiledType = FunctionParser.Verify(columns[i].Parse, schema);

						if (columns[i].Session && compiledType != typeof(DateTime))
							throw new InvalidQueryException(this,
								Strings.Localizer.GetFormat("QueryDefinition.InvalidSessionColumn", 
								columns[i].Display, columns[i].Expression, compiledType.Name));
					}

					// Order and having columns are checked inside the per-column loop, against
					// column names in the collection; with no columns the method checks nothing.
					if (order != null && order.Column != null && order.Column != "" && columns[order.Column] == null)
						throw new InvalidQueryException(this, 
							Strings.Localizer.GetFormat("QueryDefinition.InvalidOrderColumn", order.Column));

					if (having != null && having.Column != null && having.Column != "" && columns[having.Column] == null)
						throw new InvalidQueryException(this, 
							Strings.Localizer.GetFormat("QueryDefinition.InvalidHavingColumn", having.Column));
				}
				catch (SemanticException exception)
				{
					// A semantic error is rethrown with the column's expression and its index i.
					throw new InvalidQueryException(this, 
						Strings.Localizer.GetFormat("QueryDefinition.InvalidExpression", columns[i].Expression, i), exception);
				}
			}
		}

		/// <summary>
		/// Key columns are those without an aggregate; this method and the two below walk the
		/// columns in the same order, so their results line up, e.g. columns host, Sum(bytes), port
		/// give indexes 0 and 2.
		/// </summary>
		public string[] GetKeyExpressions()
		{
			ArrayList result = new ArrayList();

			foreach (Column c in Columns)
			{
				if (c.Aggregate == AggregateType.None)
					result.Add(c.Expression);
			}

			return (string[]) result.ToArray(typeof(string));
		}

		public int[] GetKeyIndexes()
		{
			ArrayList result = new ArrayList();

			for (int i = 0; i < Columns.Count; i++)
			{
				if (Columns[i].Aggregate == AggregateType.None)
					result.Add(i);
			}

			return (int[]) result.ToArray(typeof(int));
		}


		public string[] GetKeyDisplayNames()
		{
			ArrayList result = new ArrayList();

			foreach (Column c in Columns)
			{
				if (c.Aggregate == AggregateType.None)
					result.Add(c.Display);
			}

			return (string[]) result.ToArray(typeof(string));
		}

		public object Clone()
		{
			// CopyTo then overwrites every field, so the constructor only supplies an instance.
			QueryDefinition result = new QueryDefinition(schema);

			this.CopyTo(result);

			return result;
		}

		public void CopyTo(QueryDefinition target)
		{
			target.schema = schema;
			// Clearing first lets an existing definition be reused as the target; columns, key,
			// having and order are cloned, not shared.
			target.columns.Clear();

			foreach (Column c in columns)
				target.columns.Add((Column) c.Clone());

			target.resultKeyComponent = resultKeyComponent == null ? null : (FieldValues) resultKeyComponent.Clone();
			target.Having = having == null ? null : (Having) having.Clone();
			target.Order = order == null ? null : (QueryOrder) order.Clone();
			target.expirationWindow = expirationWindow;
			target.filter = filter;
		}

		public bool IsUnkeyed
		{
			get
			{
				for (int i = 0; i < columns.Count; i++)
				{
					// True only when every column is grouped, which includes having no columns at
					// all.
					if (! columns[i].Grouped)
						return false;
				}

				return true;
			}
		}

		public void Read(XmlReader reader)
		{
			if (reader.Name == "queryDefinition")
			{
				// Reset so a missing ExpirationWindow element reads as zero; attributes may come
				// in any order and unknown ones are ignored.
				this.ExpirationWindow = TimeSpan.Zero;

				while(reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "schema":
							schema = XmlSupport.GetType(reader.Value);
							break;
						case "filter":
							filter = reader.Value;
							break;
					}
				}
				
				reader.MoveToElement();
				// An empty element carries only attributes; the columns are left as they were.
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("queryDefinition");
					return;
				}

				reader.ReadStartElement("queryDefinition");
				// Having is optional and must come first, followed by an optional queryOrder; Read
				// appends columns without clearing existing ones.
				if (reader.Name == "havingTopN")
					having = new HavingTopN(reader);
				else if (reader.Name == "havingValueOp")
					having = new HavingValueOp(reader);
				else
					having = null;
				if (reader.Name == "queryOrder")
					order = new QueryOrder(reader);

				if (reader.IsEmptyElement)
					reader.ReadStartElement("columns");
				else
				{
					reader.ReadStartElement("columns");
					// Stops at the first node that is not a column element.
					while (reader.NodeType != XmlNodeType.EndElement && reader.Name == "column")
						columns.Add(new Column(reader));
					reader.ReadEndElement();
				}

				if (reader.Name == "ExpirationWindow")
					expirationWindow = XmlSupport.ReadTimeSpan(reader, "ExpirationWindow", TimeSpan.Zero);

				reader.ReadEndElement();
			}
		}

		public void Write(XmlWriter writer)
		{
			string assemblyQualifiedName;
			int versionIndex;

			assemblyQualifiedName = schema.AssemblyQualifiedName;
			// Everything from the version part on is cut, e.g. "Ns.Type, Asm, Version=...,
			// Culture=..." becomes "Ns.Type, Asm", which Read resolves through XmlSupport.GetType.
			versionIndex = assemblyQualifiedName.IndexOf(", Version", StringComparison.Ordinal);
			assemblyQualifiedName = assemblyQualifiedName.Remove(versionIndex, assemblyQualifiedName.Length - versionIndex);

			writer.WriteStartElement("queryDefinition");
			writer.WriteAttributeString("schema", assemblyQualifiedName);
			writer.WriteAttributeString("filter", filter);
			if (having != null)
				having.Write(writer);
			if (order != null)
				order.Write(writer);
			writer.WriteStartElement("columns");
			foreach (Column c in columns)
				c.Write(writer);
			writer.WriteEndElement();
			// Written last, matching where Read looks for it.
			if (expirationWindow != TimeSpan.Zero)
				XmlSupport.WriteTimeSpan(writer, "ExpirationWindow", expirationWindow);
			writer.WriteEndElement();
		}
	}
}
