using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using SyviNia.Library;
using SyviNia.Charts;
using System.ComponentModel;



namespace SyviNia.Reports
{
	[DesignerCategory("Code")]  // Suppress form-designer active on this class.
	/// <summary>
	/// Summary description for TrendGraphs.
	/// </summary>
	class TrendGraphs : SpyGraph
	{
		/// <summary>
		/// Renders a trend report graph.
		/// 
		/// aggregateCol - The column that contains the aggregated Y data.
		/// </summary>
		public void RenderTrendReportGraph(DataTable sourceTable, TrendReportTemplateElement sourceTemplateElement, string aggregateCol)
		{
			// Get the info we need.
			string timeCol = sourceTemplateElement.TimeColumnDisplay;
			// The series column and the time column are looked up by display name, so the table's
			// column names must match the element's display names.
			string seriesIDCol = sourceTemplateElement.SeriesIDColumnDisplay;
			
			// get the type of the aggregateCol
			System.Type aggType = sourceTable.Columns[ aggregateCol ].DataType; 

			// Iterate this table and create the graphseries that we are interested in.
			Dictionary<object, GraphSeries> graphTable = new Dictionary<object, GraphSeries>();
			foreach ( DataRow row in sourceTable.Rows )
			{
				// Get the proper graphseries, referenced by the series ID column.
				GraphSeries graphSeries;
				// Rows are grouped by the raw series value, so boxed values that compare equal
				// share one series; a DBNull value forms its own series.
				graphTable.TryGetValue( row[ seriesIDCol ], out graphSeries );
				
				// if it doesn't exist, then make a new one
				if ( graphSeries == null )
				{
					graphSeries = new GraphSeries();
					
					// lookup the series id from the source row, this is what we need to specify the
					// name of the report element
					graphTable.Add( row[ seriesIDCol ], graphSeries );
				
				}

				// add the data point to the graph series in the proper time bucket
				float xCol = Convert.ToSingle( row[ timeCol ] );
				// TimeSpan values are plotted as ticks, so a duration of 1 second becomes
				// 10,000,000 on the Y axis.
				float yCol;
				// if it is a timespan, get the ticks, otherwise just convert the value
				if ( aggType == System.Type.GetType( "System.TimeSpan" ) )
				{
					// get the ticks for correct representation
					yCol = (float)((TimeSpan)row[ aggregateCol ]).Ticks;
				}
				else
				{
					// Any aggregate that is not a TimeSpan must be convertible to float, or
					// Convert.ToSingle throws.
					yCol = Convert.ToSingle( row[ aggregateCol ] );
				}
				graphSeries.Add( new PointF( xCol, yCol ) );
			}
			
			// add each series
			foreach( KeyValuePair<object, GraphSeries> s in graphTable )
			{
				// Series are added in the order they were first seen, but Dictionary enumeration
				// order is not guaranteed to match insertion order.
				this.Series.Add( s.Value );
			}
		}
	}
}
