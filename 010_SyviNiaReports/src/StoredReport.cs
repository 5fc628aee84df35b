/*
 * Base for saved reports: holds the template ID, title, time stored, a date range and a separator
 * filter. It serialises them through XmlSupport's structured reader and writer, which call back
 * into the virtual hooks here. Derived classes add their own elements by overriding ReadElement
 * and WriteElements, send unknown names back to the base versions, and supply their element name
 * through XmlElement.
 */
using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Reports
{
	/// <summary>
	/// Base class for a completed report that can be stored as XML.
	/// </summary>
	public abstract class StoredReport : ISyviNiaXml, ISyviNiaStructuredXml
	{
		string title;
		TemplateID id;
		DateTime dateStored;
		DateTime dateMin;
		DateTime dateMax;
		/// <summary>
		/// Starts empty, so a report never given a filter writes and reads back an empty Filter
		/// element.
		/// </summary>
		String separatorFilter = "";

		public StoredReport()
		{
			// xml serialisation
		}

		public StoredReport(TemplateID id, string title, DateTime dateMin, DateTime dateMax) : this()
		{
			this.id = id;
			this.title = title;
			// The time stored is the local clock at construction, not a value the caller passes
			// in.
			dateStored = DateTime.Now;
            this.dateMin = dateMin;
            this.dateMax = dateMax;
		}

        public StoredReport(XmlReader reader) : this()
		{
			Read(reader);
		}

		public string Title
		{
			get { return title; }
		}

		public TemplateID ID
		{
			get { return id; }
		}

		public DateTime DateStored
		{
			get { return dateStored; }
		}

        public DateTime DateMin
        {
            get { return dateMin; }
        }

        public DateTime DateMax
        {
            get { return dateMax; }
        }

		public string SeparatorFilter
		{
			get { return separatorFilter; }
			set { separatorFilter = value; }
		}

		#region Serialisation

		public void Read(XmlReader reader)
		{
			XmlSupport.ReadStructured(reader, this);
		}

		public void Write(XmlWriter writer)
		{
			XmlSupport.WriteStructured(writer, this);
		}

		#endregion

		#region ISyviNiaStructuredXml Members

		public virtual void XmlPreRead()
		{
		}

		public virtual void XmlPostRead()
		{
		}

		public virtual void ReadAttribute(XmlReader reader)
		{
		}

		public virtual void WriteAttributes(XmlWriter writer)
		{
		}

		public virtual void ReadElement(XmlReader reader)
		{
			switch (reader.Name)
			{
				case "templateID":
					id = new TemplateID(reader);
					break;
				case "Title":
					title = reader.ReadElementString("Title");
					break;
				case "DateStored":
					// Dates are stored as tick counts, so they round-trip to the exact tick, but
					// new DateTime(ticks) comes back with Kind Unspecified.
					dateStored = new DateTime(Int64.Parse(reader.ReadElementString("DateStored")));
					break;
                case "DateMin":
                    dateMin = new DateTime(Int64.Parse(reader.ReadElementString("DateMin")));
                    break;
                case "DateMax":
                    dateMax = new DateTime(Int64.Parse(reader.ReadElementString("DateMax")));
                    break;
				case "Filter":
					separatorFilter = reader.ReadElementString("Filter");
					break;
				default:
					// Unrecognised elements are skipped whole, so the reader always moves past
					// them; derived classes send unknown names here too.
					reader.Skip();
					break;
			}
		}

		public virtual void WriteElements(XmlWriter writer)
		{
			writer.WriteElementString("Title", title);
			writer.WriteElementString("DateStored", dateStored.Ticks.ToString());
            writer.WriteElementString("DateMin", dateMin.Ticks.ToString());
            writer.WriteElementString("DateMax", dateMax.Ticks.ToString());
			writer.WriteElementString("Filter", separatorFilter);
			// The template ID is written last, as the templateID element that ReadElement reads
			// back.
			id.Write(writer);
			// see derived classes
		}

		public virtual string XmlElement
		{
			// Empty here; derived classes return their own element name.
			get { return ""; }
		}

		#endregion
	}
}
