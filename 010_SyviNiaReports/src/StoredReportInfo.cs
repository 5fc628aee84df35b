/*
 * Reads the header of a stored analysis or trend report (its kind, title, dates and template ID)
 * without loading the report body. It loads either from a file through XmlSupport.Read or from a
 * reader positioned on the report's root element. Write always throws, so this class only reads.
 */
using System;
using System.Xml;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Reports
{
	public class StoredReportInfo : ISyviNiaXml
	{
		private TemplateType type;
		private string title;
		private DateTime dateStored;
		private DateTime dateMin;
		private DateTime dateMax;
		private TemplateID templateID;

		public StoredReportInfo(string filename)
		{
			XmlSupport.Read(filename, this);
		}

		public StoredReportInfo(XmlReader reader)
		{
			Read(reader);
		}

		public TemplateType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public DateTime DateStored
		{
			get
			{
				return dateStored;
			}
			set
			{
				dateStored = value;
			}
		}

		public DateTime DateMin
		{
			get
			{
				return dateMin;
			}
			set
			{
				dateMin = value;
			}
		}

		public DateTime DateMax
		{
			get
			{
				return dateMax;
			}
			set
			{
				dateMax = value;
			}
		}

		public TemplateID TemplateID
		{
			get
			{
				return templateID;
			}
			set
			{
				templateID = value;
			}
		}

		#region Methods: ISyviNiaXml Members

		public void Read(XmlReader reader)
		{
			// The name of the root element decides the report type. Any other name raises
			// InvalidOperationException, with that name in the message.
			if (reader.Name == "StoredAnalysisReport")
			{
				reader.ReadStartElement("StoredAnalysisReport");
				type = TemplateType.Analysis;
			}
			else if (reader.Name == "StoredTrendReport")
			{
				reader.ReadStartElement("StoredTrendReport");
				type = TemplateType.Trend;
			}
			else
				throw new InvalidOperationException("Unrecognised stored report type (" + reader.Name + ")");

			// Child elements are read until the parent's end tag is reached. Children with unknown
			// names are skipped.
			while(reader.NodeType != XmlNodeType.EndElement)
			{
				switch(reader.Name)
				{
					case "Title":
						title = reader.ReadElementString("Title");
						break;
					case "DateStored":
						dateStored = XmlSupport.ReadDateTime(reader, "DateStored", DateTime.MinValue);
						break;
					case "DateMin":
						dateMin = XmlSupport.ReadDateTime(reader, "DateMin", DateTime.MinValue);
						break;
					case "DateMax":
						// DateMax gets DateTime.MaxValue as its third argument, while DateStored
						// and DateMin get DateTime.MinValue.
						dateMax = XmlSupport.ReadDateTime(reader, "DateMax", DateTime.MaxValue);
						break;
					case "templateID":
						templateID = new TemplateID(reader);
						// Read returns as soon as the template ID has been read. Any elements
						// after it and the report's end tag stay unread in the reader, so the
						// title and dates are picked up only if they come before templateID.
						return;
					default:
						reader.Skip();
						break;
				}
			}
		}

		public void Write(XmlWriter writer)
		{
			// Header objects cannot be saved, so any call to Write raises NotImplementedException.
			throw new NotImplementedException("StoredReportInfo cannot be serialised");
		}

		#endregion
	}
}
