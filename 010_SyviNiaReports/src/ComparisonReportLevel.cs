/*
 * Holds the settings for one level of a comparison report: whether it is in use, a summary
 * expression, display text, an alias name, an order column, a hit filter and an optional Having
 * clause. Read takes the attributes of a comparisonReportLevel element and then expects its
 * children in a fixed order: filterDefinition, then havingTopN or havingValueOp, then column.
 * Write emits the same attributes and the filter and Having children. Clone makes a copy whose
 * filter and Having are cloned rather than shared.
 */
using System;
using System.Xml;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;

namespace SyviNia.Reports
{
	[Serializable()]
	public class ComparisonReportLevel : ISyviNiaXml, ICloneable
	{
		private bool inUse;
		private string summaryExpression;
		private string display;
		private string aliasName;
		private FilterDefinition hitFilter;
		private Having having;
		private string orderColumn;

		public bool InUse
		{
			get
			{
				return inUse;
			}
			set
			{
				inUse = value;
			}
		}
		public string SummaryExpression
		{
			get
			{
				return summaryExpression;
			}
			set
			{
				summaryExpression = value;
			}
		}
		public string Display
		{
			get
			{
				return display;
			}
			set
			{
				display = value;
			}
		}
		public string AliasName
		{
			get
			{
				return aliasName;
			}
			set
			{
				aliasName = value;
			}
		}

		public FilterDefinition HitFilter
		{
			get
			{
				return hitFilter;
			}
			set
			{
				hitFilter = value;
			}
		}
		public Having Having
		{
			get
			{
				return having;
			}
			set
			{
				having = value;
			}
		}
		public string OrderColumn
		{
			get
			{
				return orderColumn;
			}
			set
			{
				orderColumn = value;
			}
		}

		public ComparisonReportLevel()
		{
			summaryExpression = "";
			aliasName = "<none>";
			inUse = false;
			hitFilter = new FilterDefinition();
			// A null Having means Write emits no Having child for this level.
			having = null;
			orderColumn = "";
		}

		#region Methods: ISyviNiaXml Members

		public void Read(XmlReader reader)
		{
			// Attributes are read only while the reader sits on this element. Attributes that are
			// absent keep their current values, and unknown ones are ignored. Boolean.Parse throws
			// a FormatException for any text other than true or false.
			if (reader.Name == "comparisonReportLevel")
			{
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "inUse":
							inUse = Boolean.Parse(reader.Value);
							break;
						case "summaryExpression":
							summaryExpression = reader.Value;
							break;
						case "display":
							display = reader.Value;
							break;
						case "aliasName":
							aliasName = reader.Value;
							break;
						case "orderColumn":
							orderColumn = reader.Value;
							break;
					}
				}
			}

			// After the attribute loop the reader sits on an attribute. ReadStartElement returns
			// to the owning element and steps past its start tag, and it throws if that element
			// has another name.
			reader.ReadStartElement("comparisonReportLevel");
			if (reader.Name == "filterDefinition")
				hitFilter.Read(reader);
			// Having is set again on every Read, so a level whose XML lacks both Having forms ends
			// up with null even if it held a clause before.
			if (reader.Name == "havingTopN")
				having = new HavingTopN(reader);
			else if (reader.Name == "havingValueOp")
				having = new HavingValueOp(reader);
			else
				having = null;
			// The Column is built only to move the reader past a column child. The object is not
			// stored on the level.
			if (reader.Name == "column")
				new Column(reader);
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("comparisonReportLevel");
			writer.WriteAttributeString("inUse", inUse.ToString());
			writer.WriteAttributeString("summaryExpression", summaryExpression);
			writer.WriteAttributeString("display", display);
			writer.WriteAttributeString("aliasName", aliasName);
			writer.WriteAttributeString("orderColumn", orderColumn);
			// Write emits no column child. The children it does write keep the order that Read
			// expects: the filter first, then the Having clause.
			if (hitFilter != null)
				hitFilter.Write(writer);
			if (having != null)
				having.Write(writer);
			writer.WriteEndElement();
		}

		#endregion

		#region Methods: ICloneable Members

		public object Clone()
		{
			// The filter and the Having clause are cloned, so changing the copy leaves this level
			// untouched. The strings are immutable and can be shared.
			return new ComparisonReportLevel()
			{
				InUse = inUse,
				SummaryExpression = summaryExpression,
				Display = display,
				AliasName = aliasName,
				HitFilter = hitFilter == null ? null : (FilterDefinition)hitFilter.Clone(),
				Having = having == null ? null : (Having)having.Clone(),
				OrderColumn = orderColumn
			};
		}
		#endregion
	}
}
