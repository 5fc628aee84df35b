using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;

namespace SyviNia.Reports
{
	/// <summary>
	/// Contains the tabular data of a trend report element.
	/// </summary>
	[Serializable]
	public class TrendReportElement : ISyviNiaXml
	{
		/// <summary>
		/// Stores the tabular data from the client.
		/// </summary>
		private QueryDataTable table;

		/// <summary>
		/// The tabular data of this element.
		/// </summary>
		public QueryDataTable Table
		{
			get{ return this.table;}
			set{ this.table = value;}
		}
	
		/// <summary>
		/// The standard constructor for this object
		/// </summary>
		public TrendReportElement( QueryDataTable table )
		{
			Table = table;
		}

		/// <summary>
		/// Create from an Xml Reader.
		/// </summary>
		public TrendReportElement( XmlReader reader )
		{
			Read( reader );
		}

		/// <summary>
		/// Read from an xml reader.
		/// </summary>
		public void Read( XmlReader reader )
		{
			reader.ReadStartElement( "Element" );
			// The table is cast directly to QueryDataTable, so XML that ReadTable turns into
			// another table type throws here.
			this.table = (QueryDataTable) XmlSupport.ReadTable( reader );
			reader.ReadEndElement();
		}

		/// <summary>
		/// Write this object to an xml writer.
		/// </summary>
		public void Write( XmlWriter writer )
		{
			writer.WriteStartElement( "Element" );
			XmlSupport.WriteTable( writer, this.table );
			writer.WriteEndElement();
		}
	}

	[Serializable]
	public class TrendReportElements : CollectionBase
	{
		/// <summary>
		/// Setter/Getter to return a ReportElement contained in this collection.
		/// </summary>
		public TrendReportElement this[int index]
		{
			get{ return (TrendReportElement)this.List[index]; }
            set { this.List[index] = value; }
		}

		/// <summary>
		/// To Add a report element.
		/// </summary>
		public int Add(TrendReportElement element)
		{
			return this.List.Add(element);
		}
	}

	[Serializable]
	public class TrendReport : ScheduledTemplateOutput
	{
        // The elements of this report.
        private Dictionary<object, TrendReportElements> elements;

		private string executionFilter;

		public Dictionary<object, TrendReportElements> Elements
		{
			get{ return this.elements; }
		}

		public string ExecutionFilter
		{
			get{ return this.executionFilter; }
		}
		/// <summary>
		/// Creates a trend report for the specified template and scheduled time.
		/// </summary>
		public TrendReport( TemplateID templateID, DateTime scheduledTime, string executionFilter ) : base( templateID, scheduledTime )
		{
            this.elements = new Dictionary<object, TrendReportElements>();
			this.executionFilter = executionFilter;
		}
	}

	/// <summary>
	/// Summary description for TrendReports.
	/// </summary>
	[Serializable]
	public class TrendReports : CollectionBase
	{
		/// <summary>
		/// Returns the trend report at the specified index.
		/// </summary>
		public TrendReport this[int index]
		{
			get{ return (TrendReport)base.List[index]; }
		}

        public int Add(TrendReport report)
        {
            return base.List.Add(report);
        }
    }
}
