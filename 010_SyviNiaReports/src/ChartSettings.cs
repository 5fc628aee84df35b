/*
 * Holds a node's chart options, an include flag and a list of aggregate charts, and clones them
 * with a fresh copy of the list. It is serialised as a chartSettings element wrapping an
 * aggregateCharts element, which holds one aggregateChart per entry. Read mirrors that nesting and
 * hands each entry to AggregateChart's reader constructor, which must consume its element for the
 * loop to advance.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyviNia.Library;

namespace SyviNia.Reports
{
	/// <summary>
	/// Holds details of a chart 
	/// </summary>
	[Serializable]
	public class ChartSettings : ICloneable, ISyviNiaXml
	{
		bool includeCharts;
		AggregateCharts aggregateCharts;
		
		public bool IncludeCharts
		{
			get{ return includeCharts; }
			set{ includeCharts = value; }
		}

		public AggregateCharts AggregateCharts
		{
			get{return aggregateCharts;}
			set{aggregateCharts = value;}
		}

		/// <summary>
		/// Always starts with an empty list, so Read can append to it without a null check.
		/// </summary>
		public ChartSettings()
		{
			this.aggregateCharts = new AggregateCharts();
		}

		public ChartSettings(XmlReader reader) : this()
		{
			this.Read(reader);
		}

		#region ICloneable Members

		public object Clone()
		{
			// The list copy comes from AggregateCharts.Clone, which clones each chart in turn.
			return new ChartSettings() { includeCharts = this.includeCharts, AggregateCharts = (AggregateCharts)this.aggregateCharts.Clone() };
		}

		#endregion

		#region ISyviNiaXml Members

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("chartSettings");
			writer.WriteAttributeString("includeCharts", this.includeCharts.ToString());
			writer.WriteStartElement("aggregateCharts");

			foreach (AggregateChart item in this.aggregateCharts)
			{
				item.Write(writer);
			}

			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			if (reader.Name == "chartSettings")
			{
				//get the attributes
				while(reader.MoveToNextAttribute())
				{
					string attribName = reader.Name;

					if (attribName == "includeCharts")
						this.includeCharts = bool.Parse(reader.Value);
				}
				
				//move 'up'
				if (reader.IsEmptyElement)
					reader.ReadStartElement("chartSettings");
				else
				{
					reader.ReadStartElement("chartSettings");
						// The aggregateCharts child is optional; without it the list stays as it
						// was.
						if (reader.Name == "aggregateCharts")
						{
							if (reader.IsEmptyElement)
								reader.ReadStartElement("aggregateCharts");
							else
							{
								reader.ReadStartElement("aggregateCharts");

								// Reads charts while the reader sits on an aggregateChart start
								// tag. It stops at the closing aggregateCharts tag or at any
								// element with another name.
								while (reader.Name == "aggregateChart" && reader.NodeType != XmlNodeType.EndElement)
								{
									AggregateChart item = new AggregateChart(reader);
									this.aggregateCharts.Add(item);
								}
								// Consumes the closing aggregateCharts tag. The next line then
								// consumes the closing chartSettings tag, leaving the reader past
								// the whole element.
								reader.ReadEndElement();
							}
						}
					reader.ReadEndElement();
				}
			}
		}

		#endregion
	}
}
