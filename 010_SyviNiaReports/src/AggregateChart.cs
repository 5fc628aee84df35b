/*
 * Holds one chart's settings: whether it is included, which column it charts, the chart type and
 * how many items to chart. It can copy itself and round-trip through XML. Write emits an
 * aggregateChart element with the three scalar values as attributes and the column as a child
 * element. Read expects the reader on that element, parses the same attributes, then consumes the
 * element. ChartSettings.Read depends on that consumption to move on to the next sibling chart.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	/// <summary>
	/// Represents an individual Aggregate Chart
	/// </summary>
	[Serializable]
	public class AggregateChart : ICloneable, ISyviNiaXml
	{
		bool include;
		Column chartColumn;
		ChartType chartType;
		uint itemsToChart;

		#region Properties

		public bool Include
		{
			get { return this.include; }
			set { this.include = value; }
		}

		public Column ChartColumn
		{
			get{return this.chartColumn;}
			set { this.chartColumn = value;}
		}

		public ChartType ChartType
		{
			get{return this.chartType;}
			set { this.chartType = value;}
		}

		public uint ItemsToChart
		{
			get { return this.itemsToChart; }
			set { this.itemsToChart = value; }
		}

		#endregion
		
		public AggregateChart(bool include, Column chartColumn, ChartType chartType, uint itemsToChart)
		{
			this.include = include;
			this.chartColumn = chartColumn;
			this.chartType = chartType;
			this.itemsToChart = itemsToChart;
		}

		private AggregateChart()
		{
		}
		
		internal AggregateChart(XmlReader reader)
		{
			this.Read(reader);
		}

		#region ICloneable Members

		/// <summary>
		/// Builds the copy from the same four field values through the public constructor.
		/// </summary>
		public object Clone()
		{
			return new AggregateChart(include, chartColumn, chartType, itemsToChart);
		}

		#endregion

		#region ISyviNiaXml Members

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("aggregateChart");
			writer.WriteAttributeString("include", this.include.ToString());
			// The chart type is stored as its integer value, and Read casts that integer back, so
			// renumbering ChartType members changes what stored files mean.
			writer.WriteAttributeString("chartType", ((int)this.chartType).ToString());
			writer.WriteAttributeString("itemsToChart", this.itemsToChart.ToString());
			// The column is written as a child element inside aggregateChart, so a chart with a
			// null column throws NullReferenceException here.
			this.chartColumn.Write(writer);
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			// If the reader is not on an aggregateChart element, nothing is read or consumed and
			// every field keeps its value.
			if (reader.Name == "aggregateChart")
			{
				//read the attributes
				while(reader.MoveToNextAttribute())
				{
					// Unknown attributes are ignored, and a missing attribute leaves its field at
					// its prior value.
					switch (reader.Name)
					{
						case "include":
							// bool.Parse accepts the "True"/"False" text that ToString writes, in
							// any case, and throws FormatException on any other text.
							this.include = bool.Parse(reader.Value);
							break;
						case "chartType":
							this.chartType = (ChartType)Int32.Parse(reader.Value);
							break;
						case "itemsToChart":
							this.itemsToChart = UInt32.Parse(reader.Value);
							break;
					}
				}

				if (reader.IsEmptyElement)
					reader.ReadStartElement("aggregateChart");
				else
				{
					reader.ReadStartElement("aggregateChart");
					// Only a column as the first child is read; otherwise chartColumn keeps its
					// prior value.
					if (reader.Name == "column")
					{
						this.chartColumn = new Column(reader);
					}
					reader.ReadEndElement();
				}
			}


		}

		#endregion
	}
}
