using System;
using System.Collections;
using System.Xml;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using Queries = SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	/// <summary>
	/// The Aggregate cols for the trend report element.
	/// </summary>
	[Serializable]
	public class AggregateCol : ICloneable, ISyviNiaXml
	{
		// the properties represent information that is set by the user
		private string display;
		private string field;
		private Queries.Aggregate aggregateType;
		private bool isChecked;
		private bool separateGraph;
		private bool includeChart;
		private bool includeTable;

		private bool session;
		private string sessionExpression;
		private string sessionAlias;
		private bool cost;


		/// <summary>
		/// Display name of the aggregate column.
		/// </summary>
		public string Display
		{
			get { return this.display; }
			set { this.display = value; }
		}

		/// <summary>
		/// The field expression of the aggregate column.
		/// </summary>
		public string Field
		{
			get { return this.field; }
			set { this.field = value; }
		}

		/// <summary>
		/// The aggregate type we are summing.
		/// </summary>
		public Queries.Aggregate AggregateType
		{
			get { return this.aggregateType; }
			set { this.aggregateType = value; }
		}

		/// <summary>
		/// Whether the column is selected to be included by the user.
		/// </summary>
		public bool IsChecked
		{
			get { return this.isChecked; }
			set { this.isChecked = value; }
		}

		/// <summary>
		/// Whether the graph is to be displayed in a separate graph.
		/// </summary>
		public bool SeparateGraph
		{
			get { return this.separateGraph; }
			set { this.separateGraph = value; }
		}

		public bool IncludeChart
		{
			get { return this.includeChart; }
			set { this.includeChart = value; }
		}

		public bool IncludeTable
		{
			get { return this.includeTable; }
			set { this.includeTable = value; }
		}

		public bool Session
		{
			get { return this.session; }
			set { this.session = value; }
		}

		public string SessionExpression
		{
			get { return this.sessionExpression; }
			set { this.sessionExpression = value; }
		}

		public string SessionAlias
		{
			get { return this.sessionAlias; }
			set { this.sessionAlias = value; }
		}

		public bool Cost
		{
			get { return this.cost; }
			set { this.cost = value; }
		}

		/// <summary>
		/// A more useful constructor for this object.
		/// </summary>
        public AggregateCol(SyviNia.Common.Queries.Column column, bool separateGraph)
            : this(column.Display, column.Expression, true, separateGraph, column.Aggregate, column.Session, column.SessionExpression, column.SessionAlias)
		{
		}

		/// <summary>
		/// A more useful constructor for this object.
		/// </summary>
        public AggregateCol(string display, string field, bool isChecked, bool separateGraph, Queries.Aggregate aggregateType)
            : this(display, field, isChecked, separateGraph, aggregateType, false, null, null)
		{
		}

		/// <summary>
		/// A more useful constructor for this object.
		/// </summary>
        public AggregateCol(string display, string field, bool isChecked, bool separateGraph, Queries.Aggregate aggregateType, bool session, string sessionExpression, string sessionAlias)
            : this(display, field, isChecked, separateGraph, aggregateType, session, sessionExpression, sessionAlias, false, true, true)
        {
        }

		/// <summary>
		/// A more useful constructor for this object.
		/// </summary>
        public AggregateCol(string display, string field, bool isChecked, bool separateGraph, Queries.Aggregate aggregateType, bool session, string sessionExpression, string sessionAlias, bool cost, bool includeChart, bool includeTable)
		{
			this.display = display;
			this.field = field;
			this.isChecked = isChecked;
			this.aggregateType = aggregateType;
			this.separateGraph = separateGraph;

			this.session = session;
			this.sessionExpression = sessionExpression;
			this.sessionAlias = sessionAlias;
			this.cost = cost;

			this.includeChart = includeChart;
			this.includeTable = includeTable;
		}

		internal AggregateCol(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Toggle the IsChecked property of this COL.  Return
		/// the new IsChecked value.
		/// </summary>
		public bool ToggleIsChecked()
		{
			this.isChecked = !this.isChecked;
			return this.isChecked;
		}

		/// <summary>
		/// Whether this col's field matches (equals) the specified field (string)
		/// </summary>
        public bool Matches(string field, Queries.Aggregate aggType)
		{
            // Field comparison is ordinal and case-sensitive through CompareTo, and a null field
            // on this instance throws.
            return (this.field.CompareTo(field) == 0) && (this.aggregateType == aggType);
		}

		/// <summary>
		/// Whether this col's display matches the specified display name.
		/// </summary>
		public bool MatchesDisplayName(string display)
		{
			return (this.display == display);
		}

		/// <summary>
		/// Clones itself.
		/// </summary>
		public object Clone()
		{
			return new AggregateCol( this.display, this.field, this.isChecked, this.separateGraph, this.aggregateType, this.session, this.sessionExpression, this.sessionAlias, this.cost, this.includeChart, this.includeTable );
		}

        /// <summary>
        /// Implements ISyviNiaXml.Read.
        /// </summary>
        public void Read(XmlReader reader)
        {
            // Set to have the same default as constructor.
            this.includeChart = true;
            // These defaults matter because Write always emits both flags, but older XML may lack
            // them and should read back as included.
            this.includeTable = true;
            
            if (reader.Name == "aggregateCol")
			{		
                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "display":
                            this.display = reader.Value;
                            break;
                        case "field":
                            this.field = reader.Value;
                            break;
                        case "aggregateType":
                            // The aggregate type is stored as its integer value, so renumbering
                            // the Aggregate enum breaks saved templates.
                            this.aggregateType = (Queries.Aggregate)int.Parse(reader.Value);
                            break;
                        case "isChecked":
                            this.isChecked = bool.Parse(reader.Value);
                            break;
                        case "separateGraph":
                            this.separateGraph = bool.Parse(reader.Value);
                            break;
                        case "includeChart":
                            this.includeChart = bool.Parse(reader.Value);
                            break;
                        case "includeTable":
                            this.includeTable = bool.Parse(reader.Value);
                            break;
                        case "session":
                            this.session = System.Boolean.Parse(reader.Value);
                            break;
                        case "sessionExpression":
                            this.sessionExpression = reader.Value;
                            break;
                        case "sessionAlias":
                            this.sessionAlias = reader.Value;
                            break;
                        case "cost":
                            this.cost = System.Boolean.Parse(reader.Value);
                            break;
                       
                    }
                }
                // The reader returns to the element before the empty check; checking
                // IsEmptyElement while positioned on an attribute would give the wrong answer.
                reader.MoveToElement();
            }

            // If the element is empty, we don't use readEndElement because it will not fill in
            // any of the members we're looking for.
            if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("aggregateCol");
			}
                
            // Continue reading the element here if it is not empty.
            else
			{
				// Child content is not expected, so a non-empty element must close immediately or
				// ReadEndElement throws.
				reader.ReadStartElement("aggregateCol");
				reader.ReadEndElement();
			}
           
        }

        /// <summary>
        /// Implements ISyviNiaXml.Write.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("aggregateCol");
            writer.WriteAttributeString("display", this.display);
            writer.WriteAttributeString("field", this.field);
            writer.WriteAttributeString("aggregateType", ((int)this.aggregateType).ToString());
            writer.WriteAttributeString("isChecked", this.isChecked.ToString());
            writer.WriteAttributeString("separateGraph", this.separateGraph.ToString());
            writer.WriteAttributeString("includeChart", this.includeChart.ToString());
            writer.WriteAttributeString("includeTable", this.includeTable.ToString());
            // only write out session if it is true
            if (this.session)
            {
                // Session and cost attributes are written only when true; on read they keep their
                // false default when absent.
                writer.WriteAttributeString("session", "true");
                if (this.sessionExpression != null)
                writer.WriteAttributeString("sessionExpression", this.sessionExpression);
                if (this.sessionAlias != null)
                    writer.WriteAttributeString("sessionAlias", this.sessionAlias);
            }
            // only write out cost if it is true
            if (this.cost)
            {
                writer.WriteAttributeString("cost", this.cost.ToString());
            }
            writer.WriteEndElement();
        }

		/// <summary>
		/// Get the column that respresent this aggregate column
		/// </summary>
        public Queries.Column GetColumn()
		{
			return new Queries.Column( this.field, this.display, this.aggregateType, this.session, this.sessionExpression, this.sessionAlias, this.cost );
		}
	}

	/// <summary>
	/// Collection of AggregateCols
	/// </summary>
	[Serializable]
	public class AggregateCols : CollectionBase, ICloneable, ISyviNiaXml
	{
        // Schema this collection should be...
        private Type schema;

        /// <summary>
        /// The schema of of this TCS template.
        /// </summary>
        public Type Schema
        {
            get { return schema; }
        }

        /// <summary>
        /// Retrieve the COL at the specified index.
        /// </summary>
        public AggregateCol this[int index]
        {
            get { return (AggregateCol)base.List[index]; }
        }

		/// <summary>
		/// Creates a new AggregateCol collection with the specified schema.
		/// </summary>
        public AggregateCols(Type schema)
		{
            this.schema = schema;
		}

		/// <summary>
		/// Used by readers/writers
		/// </summary>
		public AggregateCols( XmlReader reader )
		{
			Read( reader );			
		}

        /// <summary>
        /// Adds an AggregateCol to this collection.
        /// </summary>
        public int Add(AggregateCol col)
        {
            return base.List.Add(col);
        }

		/// <summary>
		/// Find a column in this collection that matches the field and aggregate passed in.
		/// </summary>
		public AggregateCol FindMatch( string field, Queries.Aggregate aggType )
		{
			AggregateCol match = null;
			for ( int i = 0; match == null && i < this.Count; ++i )
			{
				AggregateCol col = this[i];
				if ( col.Matches( field, aggType ) )
					match = col;
			}

			return match;
		}


		public AggregateCol FindDisplayMatch( string display )
		{
			AggregateCol match = null;
			for ( int i = 0; match == null && i < this.Count; ++i )
			{
				AggregateCol col = this[i];
				if ( col.MatchesDisplayName( display ) )
					match = col;
			}

			return match;
		}

        /// <summary>
        /// Should only be called whe creating the collection on a new template. This method will add all of the "normal" cols
        /// for the current template.
        /// </summary>
        public void AddDefaultCols()
        {
			// always add hits
			if (FindMatch(Column.All, Aggregate.Count) == null)
			{
				// The Hits column uses the all-columns field with Count and starts unchecked, so a
				// new template selects nothing by default.
				this.Add(new AggregateCol(Reports.Resources.Strings.Localizer["AggregateCols.Hits"], Queries.Column.All, false, false, Aggregate.Count));
			}

			// add all of the other fields that are summable or a timespan
			Member[] members = Member.GetMembers(this.schema);
			foreach (Member m in members)
			{
				if (!m.IsHidden)
				{
					// Hidden members are skipped, and a TimeSpan member is added as a Sum even
					// when it is not marked summable.
					if (m.IsSummable || m.Type == typeof(TimeSpan))
					{
						// Fields are bracketed as "[Name]" both for matching and for adding, so
						// calling this again adds no duplicates.
						if (this.FindMatch("[" + m.Name + "]", Aggregate.Sum) == null)
							this.Add(new AggregateCol(m.Name, "[" + m.Name + "]", false, false, Aggregate.Sum));
					}
				}
			}
        }

        /// <summary>
        /// Implements ICloneable.Clone. Performs a deep clone.
        /// </summary>
        public object Clone()
        {
            AggregateCols c = new AggregateCols(this.schema);

            for (int i = 0; i < this.Count; ++i)
            {
                c.Add((AggregateCol)this[i].Clone());
            }
            return c;
        }

		/// <summary>
		/// Implements ISyviNiaXml.Write.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement( "aggregateCols" );
			// Schema can be null after the single-argument constructor when the XML carries no
			// schema attribute.
			writer.WriteAttributeString( "schema", XmlSupport.GetTypeString( this.schema ) );

			foreach ( object c in this )
				((AggregateCol) c).Write( writer );
			
			writer.WriteEndElement();
		}

        /// <summary>
        /// Implements ISyviNiaXml.Read.
        /// </summary>
        public void Read(XmlReader reader)
        {
            if (reader.Name == "aggregateCols")
            {
                while (reader.MoveToNextAttribute())
                {
                    string attName = reader.Name;

                    if ( attName == "schema" )
						this.schema = XmlSupport.GetType( reader.Value );
                }
                reader.MoveToElement();       
            }

            // If the element is empty, we don't use readEndElement because it will not fill in
            // any of the members we're looking for.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("aggregateCols");
            }

            // Continue reading the element here if it is not empty.
            else
            {
                reader.ReadStartElement("aggregateCols");
                // Each AggregateCol read consumes its own element, which advances the reader, so
                // this loop ends at the first sibling with a different name.
                while( reader.Name == "aggregateCol" && reader.NodeType != XmlNodeType.EndElement )
                {
					AggregateCol col = new AggregateCol( reader );
					this.Add( col );
                }
                reader.ReadEndElement();
            }        
        }
    }


	/// <summary>
	/// A specific element in a trend report. Saves all the necessary information
	/// about a specific instance of a report. Not much info necessary, it's just
	/// a definition of how to do time buckets and what data to summarize and over what
	/// time period.
	/// </summary>
	[Serializable]
    public class TrendReportTemplateElement : ICloneable, ISyviNiaXml
	{
		// The following are variables set by user input...

        // name of the element
        private string name = "";

        // description of the element
        private string description = "";

        // time attributes
        private string timeColumnField = "";             // the field which contains time information.
        private string timeColumnDisplay = "";           // the name of the time column/bucket
        private TrendTimeUnit timeUnit = TrendTimeUnit.Month;// which time unit to use.
        /// <summary>
        /// Time group and time wrap are inserted raw into the bucket expression; the maximum wrap
        /// value effectively disables wrapping.
        /// </summary>
        private int timeGroup = 1;              // quantity of the timeUnit to place in 1 time unit.
        private long timeWrap = long.MaxValue;          // to wrap for rollovers.

        // backwards and forwards
        private int backwards;
        private int forwards;

        // Which type of trend analysis to use for this element - for forward and backwards analysis.
        private TrendType trendType;

        // The series ID column name.
        private string seriesIDColumnField = "";
        private string seriesIDColumnDisplay = "";

        // name of the alias that the seriesIDColumn should use
        private string aliasName = "";

        // the aggregate cols
        private AggregateCols aggregateCols;

		// A filter objects associated with this trend report element.
		private FilterDefinition hitFilter;

		private Queries.Having having;

		#region accessors
		/// <summary>
		/// The name of this element.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Description of this element.
		/// </summary>
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		/// <summary>
		/// Returns the field of the time column.
		/// </summary>
		public string TimeColumnField
		{
			get
			{
				return this.timeColumnField;
			}
			set
			{
				this.timeColumnField = value;
			}
		}

		/// <summary>
		/// Returns the displayable name of the time column.
		/// </summary>
		public string TimeColumnDisplay
		{
			get
			{
				return this.timeColumnDisplay;
			}
			set
			{
				this.timeColumnDisplay = value;
			}
		}

		/// <summary>
		/// Return the time unit used by this object.
		/// </summary>
		public TrendTimeUnit TimeUnit
		{
			get
			{
				return this.timeUnit;
			}
			set
			{
				this.timeUnit = value;
			}
		}

		/// <summary>
		/// Returns the time group used by this object.
		/// </summary>
		public int TimeGroup
		{
			get
			{
				return this.timeGroup;
			}
			set
			{
				this.timeGroup = value;
			}
		}

		/// <summary>
		/// Returns the time wrap used by this object.
		/// </summary>
		public long TimeWrap
		{
			get
			{
				return this.timeWrap;
			}
			set
			{
				this.timeWrap = value;
			}
		}

		/// <summary>
		/// Number of time groups to include before the 'lead over'.
		/// </summary>
		public int Backwards
		{
			get
			{
				return this.backwards;
			}
			set
			{
				this.backwards = value;
			}
		}

		/// <summary>
		/// Number of time groups to include after the 'lead over'.
		/// </summary>
		public int Forwards
		{
			get
			{
				return this.forwards;
			}
			set
			{
				this.forwards = value;
			}
		}

        /// <summary>
        /// Which type of trend analysis to use for this element.
        /// </summary>
        public TrendType TrendType
        {
            get { return this.trendType; }
            set { this.trendType = value; }
        }

		/// <summary>
		/// Returns the column to be used for the Series ID column.
		/// </summary>
        public string SeriesIDColumnField
        {
            get { return this.seriesIDColumnField; }
            set { this.seriesIDColumnField = value; }
        }

		/// <summary>
		/// Returns the column to be used for the Series ID column.
		/// </summary>
        public string SeriesIDColumnDisplay
        {
            get { return this.seriesIDColumnDisplay; }
            set { this.seriesIDColumnDisplay = value; }
        }

		/// <summary>
		/// Returns the alias that should be used for this report element.
		/// </summary>
        public string AliasName
        {
            get { return this.aliasName; }
            set { this.aliasName = value; }
        }

		/// <summary>
		/// Collection of the aggregate columns of this element.
		/// </summary>
		public AggregateCols AggregateCols
		{
			get { return this.aggregateCols; }
			set { this.aggregateCols = value; }
		}

		/// <summary>
		/// Filters for this trend element.
		/// </summary>
		public FilterDefinition HitFilter
		{
			get { return this.hitFilter; }
			set { this.hitFilter = value; }
		}

		/// <summary>
		/// Having class for this trend element.
		/// </summary>
		public Queries.Having Having
		{
			get { return this.having; }
			set { this.having = value; }
		}
		#endregion accessors

		
		/// <summary>
		/// Create a TrendReportTemplateElement from XmlReader.
		/// </summary>
		public TrendReportTemplateElement( XmlReader reader )
		{
			Read( reader );
		}

		/// <summary>
		/// Create default TrendReportTemplateElement
		/// </summary>
        public TrendReportTemplateElement(Type schema)
		{
            this.aggregateCols = new AggregateCols(schema);
			this.hitFilter = new FilterDefinition();
            this.having = null;			
		}

		/// <summary>
		/// Read this object from a reader
		/// </summary>
		public void Read( XmlReader reader )
		{
            if (reader.Name == "trendReportTemplateElement")
            {
                while (reader.MoveToNextAttribute())
                {
                    string attName = reader.Name;
                    switch (attName)
                    {
                        case "name":
                            this.name = reader.Value;
                            break;
                        case "description":
                            this.description = reader.Value;
                            break;
                        case "timeColumnField":
                            this.timeColumnField = reader.Value;
                            break;
                        case "timeColumnDisplay":
                            this.timeColumnDisplay = reader.Value;
                            break;
                        case "timeUnit":
                            this.timeUnit = (TrendTimeUnit)Enum.Parse(typeof(TrendTimeUnit), reader.Value);
                            break;
                        case "timeGroup":
                            this.timeGroup = int.Parse(reader.Value);
                            break;
                        case "timeWrap":
                            this.timeWrap = long.Parse(reader.Value);
                            break;
                        case "trendType":
                            this.trendType = (TrendType)int.Parse( reader.Value );
                            break;
                        case "backwards":
                            this.backwards = int.Parse(reader.Value);
                            break;
                        case "forwards":
                            this.forwards = int.Parse(reader.Value);
                            break;
                        case "seriesIDColumnField":
                            this.seriesIDColumnField = reader.Value;
                            break;
                        case "seriesIDColumnDisplay":
                            this.seriesIDColumnDisplay = reader.Value;
                            break;
                        case "aliasName":
                            this.aliasName = reader.Value;
                            break;
                    }
                }
            }
            // Child elements must appear in this order (aggregateCols, filterDefinition, then a
            // having element), or they are skipped and ReadEndElement throws.
            reader.ReadStartElement("trendReportTemplateElement");
            if ( reader.Name == "aggregateCols" )
				this.aggregateCols = new AggregateCols( reader );
			if ( reader.Name == "filterDefinition" )
				this.hitFilter = new FilterDefinition( reader );
			// Only one having clause is kept; an unknown element name here leaves having null and
			// makes the end-element read fail.
			switch ( reader.Name )
			{
				case "havingTopN": 
					this.having = new Queries.HavingTopN( reader );
					break;

				case "havingValueOp": 
					this.having = new Queries.HavingValueOp( reader );
					break;
			}

            // Finish reading the name element...
			reader.ReadEndElement();
		}

		/// <summary>
		/// Write this trend element to the specified writer.
		/// </summary>
		public void Write( XmlWriter writer )
		{
			writer.WriteStartElement( "trendReportTemplateElement" );
            writer.WriteAttributeString( "name", this.name );
            writer.WriteAttributeString( "description", this.description );
            writer.WriteAttributeString( "timeColumnField", this.timeColumnField );
            writer.WriteAttributeString( "timeColumnDisplay", this.timeColumnDisplay );
            writer.WriteAttributeString( "timeUnit", this.timeUnit.ToString());
            writer.WriteAttributeString( "timeGroup", this.timeGroup.ToString() );
            writer.WriteAttributeString( "timeWrap", this.timeWrap.ToString() );
            writer.WriteAttributeString( "trendType", ((int)this.trendType).ToString());
            writer.WriteAttributeString( "backwards", this.backwards.ToString());
            writer.WriteAttributeString( "forwards", this.forwards.ToString());
            writer.WriteAttributeString( "seriesIDColumnField", this.seriesIDColumnField );
            writer.WriteAttributeString( "seriesIDColumnDisplay", this.seriesIDColumnDisplay );
            writer.WriteAttributeString( "aliasName", this.aliasName );
            // The aggregate columns are written unconditionally, so an element built from XML
            // without them throws on write.
            this.aggregateCols.Write( writer );
			if ( this.hitFilter != null )
				this.hitFilter.Write( writer );
			if ( this.having != null )
				this.having.Write( writer );
			writer.WriteEndElement();      
		}

		/// <summary>
		/// Return the AS expression for the series ID.
		/// </summary>
		public string GetSeriesIDExpr()
		{
			return GlobalObject.GetExprWithAlias( this.seriesIDColumnField, this.aliasName );
		}

		/// <summary>
		/// Get the query def for this template element
		/// </summary>
        public QueryDefinition GetQueryDef(Type schema, string havingFilter, string templateFilter)
		{
			// Create the query...
            QueryDefinition queryDef = new QueryDefinition(schema);            

            // Add the SeriesID column.
			string seriesIDExpr = "";
			// When the series is Organization, no series column is added and all rows form a
			// single series.
			if( this.seriesIDColumnDisplay != GlobalObject.Organization )
			{
				seriesIDExpr = GetSeriesIDExpr();
				queryDef.Columns.Add( new Column(  seriesIDExpr, this.seriesIDColumnDisplay ) );
			}


			// Add the time column for grouping. 
			string timeCol = "Round(Total" + this.timeUnit + "s(" + this.timeColumnField + "), " + this.timeGroup + ") % " + this.timeWrap;
			queryDef.Columns.Add( new Column( timeCol, "Time") );
						
			// Add each of the "checked" columns.
			foreach ( AggregateCol col in this.aggregateCols )
			{
				if ( col.IsChecked )
					queryDef.Columns.Add( col.GetColumn() );
			}

			// Add the filters
			string filterStr = FunctionParser.AddFiltersStrings( this.hitFilter.GetExpression(), havingFilter, JoinOperator.And );
			filterStr = FunctionParser.AddFiltersStrings( filterStr, templateFilter, JoinOperator.And );
			queryDef.Filter = filterStr;

			return queryDef;
		}

		/// <summary>
		/// Get a query def object to use to create the having study query
		/// for this report element.
		/// </summary>
        public QueryDefinition GetHavingQueryDef(Type schema, string templateFilter)
		{
            // The having query returns only the series ID and the one aggregate that the having
            // clause names, matched by display name.
            QueryDefinition queryDef = new QueryDefinition(schema) { Columns = { new Column( this.GetSeriesIDExpr(), this.seriesIDColumnDisplay )}};

			if ( this.having == null )
			{
				throw new Exception( "TrendReportTemplateElement.GetHavingQueryDef() - could not find the having clause." );
			}

			AggregateCol col = null;
			col = this.aggregateCols.FindDisplayMatch( this.having.Column );
			if ( col == null )
			{
				throw new Exception( "TrendReportTemplateElement.GetHavingQueryDef() - could not find the column used by the having clause." );
			}
			queryDef.Columns.Add( col.GetColumn() );

			// Add the filters
			queryDef.Filter = FunctionParser.AddFiltersStrings( this.hitFilter.GetExpression(), templateFilter, JoinOperator.And );

			// Add the having clause
			queryDef.Having = this.having;

            return queryDef;
		}

		#region ICloneable

		/// <summary>
		/// Clone this element.
		/// </summary>
		public object Clone()
		{
            TrendReportTemplateElement trendReportTemplateElement = new TrendReportTemplateElement(this.aggregateCols.Schema)
			{
				Name = this.name,
				Description = this.description,
				SeriesIDColumnDisplay = this.seriesIDColumnDisplay,
				SeriesIDColumnField = this.seriesIDColumnField,
				AliasName = this.aliasName,
				TimeColumnDisplay = this.timeColumnDisplay,
				TimeColumnField = this.timeColumnField,
				TimeUnit = this.timeUnit,
				TimeGroup = this.timeGroup,
				TimeWrap = this.timeWrap,
				TrendType = this.trendType,
				Backwards = this.backwards,
				Forwards = this.forwards,
				AggregateCols = (AggregateCols) this.aggregateCols.Clone(),
				hitFilter = (FilterDefinition) this.hitFilter.Clone()
			};

			 
			// The having clause is optional, so it is cloned only when present; the copy otherwise
			// keeps the constructor's null.
			if ( this.having != null )
				trendReportTemplateElement.having = (Queries.Having) this.having.Clone();

			return trendReportTemplateElement;
		}

		#endregion
	}

	/// <summary>
	/// Summary description for TrendReportTemplateElements.
	/// </summary>
	[Serializable]
	public class TrendReportTemplateElements : CollectionBase
	{
		/// <summary>
		/// Set the indexing operator.
		/// </summary>
		public TrendReportTemplateElement this [ int index ]
		{
			get{ return (TrendReportTemplateElement) this.List[ index ]; }
		}
	
		/// <summary>
		/// To add something
		/// </summary>
		public int Add( TrendReportTemplateElement element )
		{
			return this.List.Add( element );
		}

		/// <summary>
		/// To insert an object into the list.
		/// </summary>
		public void Insert( int index, TrendReportTemplateElement element )
		{
			this.List.Insert( index, element );
		}

		/// <summary>
		/// To set an object in the list.
		/// </summary>
		public bool SetElement( int index, TrendReportTemplateElement element )
		{
			bool ret = false;
			// Out-of-range indices return false instead of throwing, unlike the indexer.
			if( index > -1 && index < this.Count )
			{
				ret = true;
				List[ index ] = element;
			}
			return ret;
		}

	}
}
