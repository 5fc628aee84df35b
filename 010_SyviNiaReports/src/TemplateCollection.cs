/*
 * Holds three template lists (analysis, comparison and trend) and stores them both through .NET
 * serialization and as a templates XML element. The serialization constructor and GetObjectData
 * use the same three keys. Read clears all three lists and then fills them from the section
 * elements in whatever order they appear, parsing each template with its own XmlReader
 * constructor. Write emits all three sections in a fixed order: analysis, comparison, trend.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Reports
{
	/// <summary>
	/// Contains the analysis, comparison and trend report templates
	/// </summary>
	[Serializable()]
	public class TemplateCollection : ISerializable, ISyviNiaXml
	{
		/// <summary>
		/// Field initializers run before any constructor body, so each list starts out empty and
		/// stays that way if its data is missing.
		/// </summary>
		public AnalysisTemplates analysisTemplates = new AnalysisTemplates();
		public ComparisonReportTemplates comparisonReportTemplates = new ComparisonReportTemplates();
		public TrendReportTemplates trendReportTemplates = new TrendReportTemplates();

		public TemplateCollection()
		{
		}

		public TemplateCollection(XmlReader reader)
		{
			Read(reader);
		}

		protected TemplateCollection(SerializationInfo info, StreamingContext context)
		{
			// Entries are matched by name, so their order does not matter. Unknown names are
			// ignored, and a missing name leaves that list empty.
			SerializationInfoEnumerator sie = info.GetEnumerator();
			while (sie.MoveNext())
			{
				switch (sie.Name)
				{
					case "analysisTemplates":
						analysisTemplates = (AnalysisTemplates)sie.Value;
						break;
					case "comparisonReportTemplates":
						comparisonReportTemplates = (ComparisonReportTemplates)sie.Value;
						break;
					case "trendReportTemplates":
						trendReportTemplates = (TrendReportTemplates)sie.Value;
						break;
				}
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("analysisTemplates", analysisTemplates);
			info.AddValue("comparisonReportTemplates", comparisonReportTemplates);
			info.AddValue("trendReportTemplates", trendReportTemplates);
		}

		#region Methods: ISyviNiaXml Members

		public void Read(XmlReader reader)
		{
			// Clearing first makes Read replace the contents instead of appending to them.
			analysisTemplates.Clear();
			comparisonReportTemplates.Clear();
			trendReportTemplates.Clear();
			reader.ReadStartElement("templates");
			// Unknown sections are skipped. The lists are cleared only once, so a repeated section
			// appends. For example, two comparisonReportTemplates sections holding 2 and 3
			// templates leave 5 in the list.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "analysisTemplates":
						// An empty section element has no end tag. ReadStartElement alone consumes
						// it, and ReadEndElement must not be called afterwards.
						if (reader.IsEmptyElement)
							reader.ReadStartElement("analysisTemplates");
						else
						{
							reader.ReadStartElement("analysisTemplates");
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								// Only template elements are handled here. Any other child is
								// skipped so the loop keeps advancing.
								switch (reader.Name)
								{
									case "analysisTemplate":
										AnalysisTemplate aTemplate = new AnalysisTemplate(reader);
										analysisTemplates.Add(aTemplate);
										break;
									default:
										reader.Skip();
										break;
								}
							}
							reader.ReadEndElement();
						}
						break;
					case "comparisonReportTemplates":
						// This case works the same way as the analysis section: empty elements are
						// consumed directly, and unknown children are skipped.
						if (reader.IsEmptyElement)
							reader.ReadStartElement("comparisonReportTemplates");
						else
						{
							reader.ReadStartElement("comparisonReportTemplates");
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								switch (reader.Name)
								{
									case "comparisonReportTemplate":
										ComparisonReportTemplate aTemplate = new ComparisonReportTemplate(reader);
										comparisonReportTemplates.Add(aTemplate);
										break;
									default:
										reader.Skip();
										break;
								}
							}
							reader.ReadEndElement();
						}
						break;
					case "trendReportTemplates":
						// This case works the same way as the other two sections and adds each
						// trendReportTemplate to its list.
						if (reader.IsEmptyElement)
							reader.ReadStartElement("trendReportTemplates");
						else
						{
							reader.ReadStartElement("trendReportTemplates");
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								switch (reader.Name)
								{
									case "trendReportTemplate":
										TrendReportTemplate aTemplate = new TrendReportTemplate(reader);
										trendReportTemplates.Add(aTemplate);
										break;
									default:
										reader.Skip();
										break;
								}
							}
							reader.ReadEndElement();
						}
						break;
					default:
						reader.Skip();
						break;
				}
			}
			// Consumes the closing tag of the templates element.
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("templates");
			writer.WriteStartElement("analysisTemplates");
			// The foreach casts each entry, so an entry of any other type raises
			// InvalidCastException during Write. Empty lists still produce an empty section.
			foreach (AnalysisTemplate aTemplate in analysisTemplates)
				aTemplate.Write(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("comparisonReportTemplates");
			foreach (ComparisonReportTemplate aTemplate in comparisonReportTemplates)
				aTemplate.Write(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("trendReportTemplates");
			foreach (TrendReportTemplate aTemplate in trendReportTemplates)
				aTemplate.Write(writer);
			writer.WriteEndElement();
			// The last call closes the templates element that was opened first.
			writer.WriteEndElement();
		}

		#endregion
	}
}
