using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using SyviNia.Database;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Reports.Resources;

namespace SyviNia.Reports
{
	/// <summary>
	/// Defines the structure of an analysis report including the queries used 
	/// to analyse each level of the data, the filters used to progress to the 
	/// next level and so on.
	/// </summary>
	[Serializable]
	public class AnalysisTemplate : ReportTemplate, ISyviNiaXml
	{
		#region Constructors

		/// <summary>
		/// Initialises a new instance of this class.
		/// </summary>
		public AnalysisTemplate(string templateName, Tree tree, Type schema)
			: base(templateName,tree)
		{
			// The schema type drives validation, field lookup and schema migration of this
			// template's queries.
			this.Schema = schema;
		}

		/// <summary>
		/// Initialises a new instance of this class.
		/// </summary>
		public AnalysisTemplate(TemplateID id, Tree tree, Type schema)
			: base(id, tree)
		{
			this.Schema = schema;
		}

		/// <summary>
		/// Initialises a new instance with an <see cref="XmlReader"/> containing serialised XML.
		/// </summary>
		public AnalysisTemplate(XmlReader reader) : this()
		{
			Read(reader);
		}

		/// <summary>
		/// Initialises a new instance
		/// </summary>
		public AnalysisTemplate() : base((TemplateID)null, (Tree)null)
		{
		}

		#endregion

		/// <summary>
		/// Indicates if this template is compatible to another analysis template
		/// </summary>
		public bool SRCompatible(AnalysisTemplate argTemplate)
		{
			return true;
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Constructs an instance with the supplied XML.
		/// </summary>
		public void Read(XmlReader reader)
		{
			// The schema attribute must be read before ReadStartElement moves the reader past the
			// element's attributes.
			while(reader.MoveToNextAttribute())
			{
				string attribName = reader.Name;

				if (attribName == "schema")
				{
					Schema = XmlSupport.GetType(reader.Value);
				}
			}


			reader.ReadStartElement("analysisTemplate");

			// The ID must precede the tree in the XML, matching the order Write emits them.
			this.ID = new TemplateID(reader);
			// A fresh tree replaces any existing one before its contents are read.
			this.Tree = new Tree(null,null);
			Tree.Read(reader);

			reader.ReadEndElement();
		}

		/// <summary>
		/// Serializes this instance into XML.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("analysisTemplate");
			// Attributes must be written before any child element, so the schema goes first.
			writer.WriteAttributeString("schema", XmlSupport.GetTypeString(Schema));

			this.ID.Write(writer);
			Tree.Write(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Assigns this object instance the value of the source object
		/// </summary>
		public override void Assign(object source)
		{
			AnalysisTemplate right = (AnalysisTemplate)source;

			Schema = right.Schema;

			base.Assign(source);
		}

		#endregion

		#region Root

		/// <summary>
		/// Gets the root node
		/// </summary>
		public AnalysisTemplateTreeNode Root
		{
			get 
			{
				// Fails fast rather than returning a root of the wrong node type.
				if (Tree.NodeType == typeof(AnalysisTemplateTreeNode))
					return (AnalysisTemplateTreeNode)Tree.Root;
				else
					throw new Exception("The tree for this AnalysisTemplate has a root node whose type does not match that specified by its 'NodeType' property");
			}	
		}

		#endregion

		#region IValidator members

		public UsefulStringCollection Validate(Aliases aliases)
		{
			AnalysisTemplateValidator validator = new AnalysisTemplateValidator(this,aliases);
			// Pre-order walk: each node is checked before its children, so problems list in tree
			// order.
			validator.Process(Root,TreeTraversalType.PreOrder);

			// Empty collection means no problems were found.
			return validator.problems;
		}

		#endregion

		#region AnalysisValidator class

		private class AnalysisTemplateValidator : TreeNodeProcessor
		{
			private readonly Aliases aliases;
			internal UsefulStringCollection problems = new UsefulStringCollection();

			internal AnalysisTemplateValidator(ReportTemplate template, Aliases aliases)
			{
				this.aliases = aliases;
			}

			override protected bool Execute(TreeNode node)
			{
				AnalysisTemplateTreeNode templateNode = (AnalysisTemplateTreeNode)node;
				bool result = true;
				int i=0;
				
				// The root is skipped; only its descendants carry queries whose aliases are
				// checked.
				if (templateNode.Parent != null)
				{
					for (ColumnCollection columns =templateNode.QueryDef.Columns; i < columns.Count; i++)
					{
						// Only the last column's result is returned, but every failing column adds
						// its own message.
						result = columns[i].ValidateAlias(aliases);
						if (!result)
							problems.Add(Strings.Localizer.GetFormat("AnalysisTemplateValidator.ColumnRefersNonExistentAlias", columns[i]));
					}
				}

				return result;
			}
		}

		#endregion

		public void ChangeSchema(Type newSchema, Type oldSchema)
		{
			this.Schema = newSchema;
			// The new schema is set before the walk; every node's query is rebuilt against it.
			new SchemaChanger( newSchema, oldSchema ).Process(Tree.Root, TreeTraversalType.PreOrder);
		}

		public override string[] GetUsedMembers()
		{
			// Hashtable keys act as a set, so a field used in several nodes is listed once.
			Hashtable usedMembers = new Hashtable();
			GetUsedMembers(Root, usedMembers);
			ArrayList array = new ArrayList(usedMembers.Keys);
			return (string[])array.ToArray(typeof(string));
		}

		private void GetUsedMembers(AnalysisTemplateTreeNode node, Hashtable usedMembers)
		{
			// find the use in this node's queries
			if (node.QueryDef != null)
			{
				foreach (Column column in node.QueryDef.Columns)
				{
					// "All" columns reference no named field, so they are not parsed.
					if (!column.IsAll)
					{
						string[] members = Common.FunctionParser.GetFieldNames( Common.FunctionParser.Parse( column.Expression ) );

						foreach (string member in members)
						{
							if (!usedMembers.ContainsKey(member))
								usedMembers.Add(member, null);
						}
					}
				}
			}

			// find the use in this node's filters
			if (node.HitFilter != null)
			{
				string filter = node.HitFilter.GetExpression();
				// Blank or whitespace-only filters are skipped to avoid parsing an empty
				// expression.
				if (filter != null && filter.Trim() != "")
				{
					string[] members = Common.FunctionParser.GetFieldNames( Common.FunctionParser.Parse( filter ) );

					foreach (string member in members)
					{
						if (!usedMembers.ContainsKey(member))
							usedMembers.Add(member, null);
					}

				}
			}

			// do child nodes too
			foreach (AnalysisTemplateTreeNode child in node.Children)
			{
				GetUsedMembers(child, usedMembers);
			}
		}

		private class SchemaChanger : TreeNodeProcessor
		{
			private readonly Type schema;
			private readonly Type oldSchema;

			internal SchemaChanger(Type newSchema, Type lastSchema)
			{
				schema = newSchema;
				oldSchema = lastSchema;
			}

			override protected bool Execute(TreeNode node)
			{
				AnalysisTemplateTreeNode templateNode = (AnalysisTemplateTreeNode)node;
				if (templateNode.QueryDef != null)
				{
					templateNode.QueryDef = new QueryDefinition(templateNode.QueryDef, schema);

					// Old summaries are fetched once per node and compared by name against each
					// new summary.
					Summaries oldInfos = Summaries.Get(oldSchema, null, false, true);

					foreach (SummaryInfo newInfo in Summaries.Get(schema, null, false, true).Keys)
					{
						foreach (SummaryInfo oldInfo in oldInfos.Keys)
						{
							if (oldInfo.Name == newInfo.Name)
							{
								foreach (Column column in templateNode.QueryDef.Columns)
								{
									string expression = column.Expression;
									string alias = "";

									if (FunctionParser.IsExpressionAlias(expression))
										FunctionParser.ExtractAlias(expression, out alias, out expression);

									// A column is rewritten only if it exactly matched the old
									// summary expression and the new one differs; edited
									// expressions are left alone.
									if (newInfo.Expression != expression && oldInfo.Expression == expression)
									{
										// An existing alias is kept by wrapping the new expression
										// in Alias("name", expr).
										if (alias != "")
											column.Expression = "Alias(\"" + alias + "\", " + newInfo.Expression + ")";
										else
											column.Expression = newInfo.Expression;
									}
								}
							}
						}
					}
				}
				return true;
			}
		}
	}
}
