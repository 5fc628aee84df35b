using System;
using SyviNia.Common;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common.Queries;
using SyviNia.Reports.Resources;

namespace SyviNia.Reports
{
	/// <summary>
	/// A tree node - contains filter (derived from TreeNode) and query (this object).
	/// </summary>
	[Serializable]
	public class AnalysisTemplateTreeNode : ReportTemplateTreeNode
	{
		#region Fields

		/// <summary>
		/// Null when a node is built without a query (name-only constructors) or read from XML
		/// without a queryDefinition element; GetFilterExpression and the validator dereference it.
		/// </summary>
		QueryDefinition queryDef = null;
		ChartSettings chartSettings = null;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the query definition for this node.
		/// </summary>
		public QueryDefinition QueryDef
		{
			get
			{
				return queryDef;
			}
			set
			{
				queryDef = value;
			}
		}

		/// <summary>
		/// Gets or sets the charts.
		/// </summary>
		public ChartSettings ChartSettings
		{
			get
			{
				return chartSettings;
			}
			set
			{
				chartSettings = value;
			}
		}

		/// <summary>
		/// Indicates whether table is included.
		/// </summary>
		public bool IncludeTable
		{
			get
			{
				return includeTable;
			}
			set
			{
				includeTable = value;
			}
		}

		public bool IncludeTableChecked
		{
			get { return includeTableChecked; }
			set { includeTableChecked = value; }
		}

		/// <summary>
		/// Table and footer default to true; an XML node lacking the includeTable or
		/// includeTableFooter element keeps true.
		/// </summary>
		bool includeTable = true;
		/// <summary>
		/// Not serialised or copied by Assign, so it resets to true after loading or assigning.
		/// </summary>
		bool includeTableChecked = true;
		bool includeTableFooter = true;

		/// <summary>
		/// Indicates whether table footer is included.
		/// </summary>
		public bool IncludeTableFooter
		{
			get
			{
				return includeTableFooter;
			}
			set
			{
				includeTableFooter = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initialises a new instance with a specified parent node, node name, query definition and hit filter.
		/// </summary>
		public AnalysisTemplateTreeNode(AnalysisTemplateTreeNode parent, string name, QueryDefinition queryDef, FilterDefinition hitFilter)
			: this(parent, name, queryDef, hitFilter, UInt32.MaxValue)
		{
		}

		/// <summary>
		/// Initialises a new instance with a specified parent node, node name, query definition, hit filter 
		/// and maximum number of child nodes.
		/// </summary>
		public AnalysisTemplateTreeNode(AnalysisTemplateTreeNode parent, string name, QueryDefinition queryDef, FilterDefinition hitFilter, uint maxChildren) : base(parent, name, hitFilter, maxChildren)
		{
			// The query definition is kept by reference, not cloned; later changes by the caller
			// show through.
			this.queryDef = queryDef;
			chartSettings = new ChartSettings();
		}

		internal AnalysisTemplateTreeNode(AnalysisTemplateTreeNode parent, string name) 
			: base(parent, name)
		{
			chartSettings = new ChartSettings();
		}


		/// <summary>
		/// Initialises a new instance with a specified parent node, node name and description.
		/// </summary>
		public AnalysisTemplateTreeNode(AnalysisTemplateTreeNode parent, string name, string description) : base(parent,name)
		{
			chartSettings = new ChartSettings();
			Description = description;
		}

		/// <summary>
		/// Initialises a new instance with an <see cref="XmlReader"/> containing serialised XML.
		/// </summary>
		public AnalysisTemplateTreeNode(XmlReader reader) : this()
		{
			Read(reader);

			// Ensures a deserialised node always has a filter even when the XML held none.
			if (this.hitFilter == null)
				this.hitFilter = new FilterDefinition();
		}

		/// <summary>
		/// Initialises a new instance of AnalysisTemplateTreeNode
		/// </summary>
		public AnalysisTemplateTreeNode()
		{
			chartSettings = new ChartSettings();
		}

		#endregion

		/// <summary>
		/// True for the template's top node, the one without a parent.
		/// </summary>
		public bool IsRoot()
		{
			return Parent == null;
		}

		/// <summary>
		/// Gets an expression which will filter the query results down to those applicable to this portion of the report
		/// </summary>
		public string GetFilterExpression(FieldValues keyValues, Types keyTypes)
		{
			// With no key expressions the result stays empty, so the filter then matches
			// everything.
			string filter = "";
			string[] keyExpressions = queryDef.GetKeyExpressions();

			// Key values and key types are matched to key expressions by position, so all three
			// must line up in count and order.
			if (keyExpressions.Length != keyValues.Values.Length )
				throw new ArgumentException("The argument FieldValues object does not contain the same number of values as there are key fields in the query");

			for (int i=0;i<keyExpressions.Length;i++)
			{
				string name = keyExpressions[i];
				Type type = keyTypes[i];
				string value = GlobalObject.GetRowValueString(keyValues.Values[i],type);

				// Each key becomes a "name=value" clause joined with And; two keys A and B give
				// the two clauses joined with And.
				filter = Common.FunctionParser.AddFiltersStrings(name+"="+value,filter, JoinOperator.And);
			}

			return filter;
		}

		#region ISyviNiaXml Implementation

		/// <summary>
		/// Returns the type of this node.
		/// </summary>
		protected override Type NodeType { get { return typeof(AnalysisTemplateTreeNode); } }

		/// <summary>
		/// Returns the type of the XML element - used for structured XML serialisation.
		/// </summary>
		public override string XmlElement { get { return "analysisTemplateTreeNode"; } }

		/// <summary>
		/// Called prior to reading serialised XML.
		/// </summary>
		public override void XmlPreRead()
		{
			base.XmlPreRead();
		}

		/// <summary>
		/// Called after reading serialised XML.
		/// </summary>
		public override void XmlPostRead()
		{
			base.XmlPostRead();
		}

		/// <summary>
		/// Handles reading XML attributes.
		/// </summary>
		public override void ReadAttribute(XmlReader reader)
		{
			// Every attribute is handed to the base; this node defines none of its own.
			string attribName = reader.Name;
			base.ReadAttribute(reader);
		}

		/// <summary>
		/// Handles reading of XML elements.
		/// </summary>
		public override void ReadElement(XmlReader reader)
		{
			string elementName = reader.Name;

			switch (elementName)
			{
				case "queryDefinition":
					// The element name decides which reader consumes it; unknown names fall to the
					// base class.
					QueryDef = new QueryDefinition(reader);
					break;
				case "chartSettings":
					chartSettings = new ChartSettings(reader);
					break;
				case "includeTable":
					includeTable = XmlSupport.ReadBoolean(reader,true);
					break;
				case "includeTableFooter":
					includeTableFooter = XmlSupport.ReadBoolean(reader,true);
					break;
				default:
					base.ReadElement(reader);
					break;
			}
		}
	
		/// <summary>
		/// Handles writing of XML attributes.
		/// </summary>
		public override void WriteAttributes(XmlWriter writer)
		{
			base.WriteAttributes(writer);
		}

		/// <summary>
		/// Handles writing of XML elements.
		/// </summary>
		public override void WriteElements(XmlWriter writer)
		{
			base.WriteElements(writer);

			// Query and chart elements are omitted when null, and reading then leaves the defaults
			// in place.
			if (queryDef != null)
				queryDef.Write(writer);

			if(chartSettings != null)
				chartSettings.Write(writer);

			XmlSupport.WriteElement(writer, "includeTable", includeTable);
			XmlSupport.WriteElement(writer, "includeTableFooter", includeTableFooter);
		}

		#endregion

		#region Public Override Implementations

		/// <summary>
		/// Assigns this object instance the value of the source object
		/// </summary>
		public override void Assign(object source)
		{
			AnalysisTemplateTreeNode right = (AnalysisTemplateTreeNode)source;

			// Deep copies query and chart settings so the two nodes do not share mutable state.
			this.queryDef = (right.QueryDef == null ? null : (QueryDefinition)right.QueryDef.Clone());
			this.chartSettings = (right.ChartSettings == null ? null : (ChartSettings)right.ChartSettings.Clone());
			// IncludeTableChecked is not copied here.
			this.includeTable = right.includeTable;
			this.includeTableFooter = right.includeTableFooter;
			
			base.Assign(source);
		}

		#endregion
	}
}
