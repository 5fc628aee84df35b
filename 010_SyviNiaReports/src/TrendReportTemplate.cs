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
	/// Summary description for TrendReport.
	/// </summary>
	[Serializable]
	public class TrendReportTemplate : Template, ISyviNiaXml
	{
		private TrendReportTemplateElements elements;
		private string hitFilter = "";
		/// <summary>
		/// The global filter is always replaced with a non-null FilterDefinition by the constructor
		/// and by Read.
		/// </summary>
		private FilterDefinition globalFilter;	// basically an AND clause that everything else is ANDed with...

		/// <summary>
		/// ReportTemplateElements.
		/// </summary>
		public TrendReportTemplateElements Elements
		{
			get { return this.elements; }
		}

		/// <summary>
		/// Set a new expression for the overall filter for all Trend Report Template Elements
		/// </summary>
		public string HitFilter
		{
			set{ this.hitFilter = value; }
			get{ return this.hitFilter; }
		}

		/// <summary>
		/// Assigns a global filter to the report as a whole--A different type
		/// (FilterDefinition vs. HitFilter) than report elements may have.
		/// </summary>
		public FilterDefinition GlobalFilter
		{
			get{ return this.globalFilter;}
			set{ this.globalFilter = value;}
		}	
		
		/// <summary>
		/// Constructor for this object...
		/// </summary>
        public TrendReportTemplate(string name, Type schema, FilterDefinition globalFilter)
            : base(name)
		{
            Schema = schema;

			// Instantiate a member object that contains
			// all the elements of this object...
			this.elements = new TrendReportTemplateElements();

			this.globalFilter = null == globalFilter ? new FilterDefinition() : globalFilter;
		}

        /// <summary>
        /// Constructor for this object...
        /// </summary>
        public TrendReportTemplate(string name, Type schema)
            : this(name, schema, null)
        {            
        }

		/// <summary>
		/// Overloaded for default name of "".
		/// </summary>
		public TrendReportTemplate() : this( "", null, null )
		{
		}

		/// <summary>
		/// Constructor taking a reader.
		/// </summary>
		public TrendReportTemplate( XmlReader reader ) : this()
		{
			Read( reader );
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Writes this object to a writer.
		/// </summary>
		public void Write( XmlWriter writer )
		{
			writer.WriteStartElement( "trendReportTemplate" );
            writer.WriteAttributeString("schema", XmlSupport.GetTypeString(Schema));
			writer.WriteAttributeString( "hitFilter", this.hitFilter );

			((TemplateID)ID).Write( writer );

			if ( globalFilter != null )
				globalFilter.Write( writer );
			
			// The elements wrapper is omitted when there are no elements; Read handles its
			// absence.
			if ( this.elements.Count > 0 )
			{
				writer.WriteStartElement( "elements" );
				foreach ( object element in this.elements )
				{
					((TrendReportTemplateElement)element).Write( writer );
				}
				writer.WriteEndElement();
			}


			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads this object from a reader.
		/// </summary>
		public void Read( XmlReader reader )
		{
            if (reader.Name == "trendReportTemplate")
            {
                while (reader.MoveToNextAttribute())
                {
                    string attName = reader.Name;
                    switch (attName)
                    {
                        case "schema":
                            this.Schema = XmlSupport.GetType(reader.Value);
                            break;
                        case "hitFilter":
                            this.hitFilter = reader.Value;
                            break;
                    }
                }
            }
            reader.ReadStartElement("trendReportTemplate");
            // Children are read positionally in the order templateID, filterDefinition, elements,
            // matching Write.
            if (reader.Name == "templateID")
                ID = new TemplateID(reader);
			if ( reader.Name == "filterDefinition" )
                globalFilter = new FilterDefinition(reader);
			else
				globalFilter = new FilterDefinition();

			if ( reader.Name == "elements" )
            {
                reader.ReadStartElement("elements");
                // Each element read advances past its own end tag, so the loop stops at the
                // closing elements tag.
                while (reader.Name == "trendReportTemplateElement" && reader.NodeType != XmlNodeType.EndElement)
                {
                    TrendReportTemplateElement trendElement = new TrendReportTemplateElement(reader);
                    this.elements.Add(trendElement);
                }
                reader.ReadEndElement();
            }
           
            reader.ReadEndElement();
		}

		#endregion

		/// <summary>
		/// Used to populate the 'UsedMembers' property.
		/// </summary>
		public override string[] GetUsedMembers()
		{
			Hashtable usedMembers = new Hashtable();
			
			// Get used members of the source hit filter
			if ( this.hitFilter != null && this.hitFilter != "" )
				GetUsedMembers( FunctionParser.AddFiltersStrings( this.hitFilter, this.globalFilter.ToString(), JoinOperator.And ), usedMembers );

			// Get used members of each report element
			foreach ( TrendReportTemplateElement element in this.elements )
			{
				// Get the aggregate used members
				foreach ( AggregateCol col in element.AggregateCols )
				{
					// The all-columns Hits field and unchecked columns add no members.
					if ( col.Field != Queries.Column.All && col.IsChecked )
						GetUsedMembers( col.Field, usedMembers );
				}

				// Get the hit filter members
				if ( element.HitFilter != null && element.HitFilter.GetExpression() != null )
					GetUsedMembers( element.HitFilter.GetExpression(), usedMembers );

				// Get the series ID and time members
				if ( element.SeriesIDColumnField != null && element.SeriesIDColumnField != "" )
					GetUsedMembers( element.SeriesIDColumnField, usedMembers );
				if ( element.TimeColumnField != null && element.TimeColumnField != "" )
					GetUsedMembers( element.TimeColumnField, usedMembers );
			}

			// convert to array...
			return (string[]) new System.Collections.ArrayList(usedMembers.Keys).ToArray( typeof(string) );
		}

		/// <summary>
		/// Parse an expression and extract the fields used
		/// </summary>
		private void GetUsedMembers( string expression, Hashtable usedMembers )
		{
			object htmlFilter = FunctionParser.Parse( expression );
			foreach ( string fieldName in FunctionParser.GetFieldNames( htmlFilter ) )
			{
				if ( !usedMembers.ContainsKey( fieldName ) )
					usedMembers.Add( fieldName, null );
			}
		}

		/// <summary>
		/// Returns true/false to specify whether this template is valid with
		/// the aliases passed in.
		/// </summary>
		public bool Validate( Aliases aliases )
		{
			bool valid = true;
			string error = "";
			// The loop stops at the first unknown alias, and failure is reported by throwing, so a
			// false return is never seen by callers.
			for ( int i = 0; valid && i < this.Elements.Count; ++i )
			{
				string alias = this.Elements[i].AliasName;
				if ( alias != "" && aliases.Find( alias ) == null )
				{
					valid = false;
					error = Resources.Strings.Localizer.GetFormat( "TrendReportTemplateElement.TemplateRefersNonExistentAlias", this.ID.DisplayName, alias );
				}
			}

			if ( error != "" )			
				throw new Exception( error );

			return valid;
		}

		/// <summary>
		/// Method to assign this template from another
		/// </summary>
		public override void Assign( object source )
		{
			TrendReportTemplate trendReportTemplate = (TrendReportTemplate) source;
                        this.Schema = trendReportTemplate.Schema;
			this.HitFilter = trendReportTemplate.HitFilter;
			this.globalFilter = (FilterDefinition) trendReportTemplate.GlobalFilter.Clone();
			
			// assign the elements
			this.elements = new TrendReportTemplateElements();
			foreach ( TrendReportTemplateElement element in trendReportTemplate.Elements )
			{
				// Elements replace any the template held before.
				this.elements.Add( (TrendReportTemplateElement)element.Clone() );
			}


			base.Assign( source );
		}

		/// <summary>
 		/// Returns the display value for the passed in TrendTimeUnit.
		/// </summary>
		public static string GetTimeUnitDisplay( TrendTimeUnit timeUnit )
		{
            // The resource key is built from the enum name, so each TrendTimeUnit value needs a
            // matching "TrendReportTemplate.TimeUnit.<name>" string.
            return Reports.Resources.Strings.Localizer["TrendReportTemplate.TimeUnit." + timeUnit.ToString()];
		}
	}

	/// <summary>
	/// Collection of trend report templates.
	/// </summary>
	[Serializable]
	public class TrendReportTemplates : Templates
	{
		/// <summary>
		/// Returns the trend report template at the specified index.
		/// </summary>
		public TrendReportTemplate this[int index]
		{
			get { return (TrendReportTemplate)base.List[index]; }
		}
	}



}
