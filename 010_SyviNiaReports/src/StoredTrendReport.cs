/*
 * A saved trend report: the trend elements for a single key, together with the template that
 * produced them. It is built either from a live TrendReport, with the template looked up by ID
 * through GlobalObject when only the ID is given, or read back from XML. The ReadElement and
 * WriteElements overrides handle the trendReportTemplate and Report children and pass everything
 * else to StoredReport.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Reports
{
	public class StoredTrendReport : StoredReport
	{
		private TrendReportTemplate template;
		private List<TrendReportElement> report;

		public StoredTrendReport() : base()
		{
		}

		public StoredTrendReport(XmlReader reader) : this()
		{
			Read(reader);
		}

		public StoredTrendReport(string title, TemplateID id, TrendReport trend, object key, DateTime dateMin, DateTime dateMax)
			: this(title,
				(TrendReportTemplate)GlobalObject.GetTemplate(id),
				trend, key, dateMin, dateMax)
		{
		}

		public StoredTrendReport(string title, TrendReportTemplate template, TrendReport trend, object key, DateTime dateMin, DateTime dateMax)
			: base(template.ID, title, dateMin, dateMax)
		{
			Store(template, trend, key);
		}

		private void Store(TrendReportTemplate template, TrendReport trend, object key)
		{
			this.template = template;
			// Only the elements under the given key are kept, in their original order, in a list
			// that belongs to this object.
			TrendReportElements elements = trend.Elements[key];

			report = new List<TrendReportElement>();
			for (int i=0; i<elements.Count; i++)
			{
				report.Add(elements[i]);
			}
		}

		public TrendReportTemplate Template
		{
			get
			{
				return template;
			}
		}

		public List<TrendReportElement> Report
		{
			get
			{
				return report;
			}
		}

		public override string XmlElement
		{
			get
			{
				return "StoredTrendReport";
			}
		}

		public override void ReadElement(XmlReader reader)
		{
			switch (reader.Name)
			{
				case "trendReportTemplate":
					template = new TrendReportTemplate(reader);
					break;
				case "Report":
					report = new List<TrendReportElement>();
					// An empty <Report/> has no end tag, so only ReadStartElement is called and
					// the report stays an empty list.
					if (reader.IsEmptyElement)
					{
						reader.ReadStartElement("Report");
						break;
					}
					reader.ReadStartElement("Report");
					// Only Element children become report entries. Any other child is skipped so
					// the loop keeps advancing.
					while (reader.NodeType != XmlNodeType.EndElement)
					{
						switch (reader.Name)
						{
							case "Element":
								report.Add(new TrendReportElement(reader));
								break;
							default:
								reader.Skip();
								break;
						}
					}
					reader.ReadEndElement();
					break;
				default:
					base.ReadElement(reader);
					break;
			}
		}

		public override void WriteElements(XmlWriter writer)
		{
			// The base elements are written first, then the template, then the Report element,
			// which holds one Element per stored entry.
			base.WriteElements(writer);

			template.Write(writer);
			writer.WriteStartElement("Report");
			foreach (TrendReportElement element in report)
				element.Write(writer);
			writer.WriteEndElement();
		}
	}
}
