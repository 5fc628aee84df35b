using System;
using System.Data;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// The tables found at one path of an analysis. View lists them, one row per table with its
	/// name, description and item count. A level filled from a template is marked as such.
	/// </summary>
	public class AnalysisLevel : ISyviNiaXml
	{
		private AnalysisTableCollection tables = new AnalysisTableCollection();
		private AnalysisPath path;
		private AnalysisRoot root;
		private bool isTemplateLevel = false;

		public AnalysisLevel()
		{
		}

		/// <summary>
		/// Reads a level written by Write, belonging to that root and path.
		/// </summary>
		public AnalysisLevel(AnalysisRoot root, AnalysisPath path, XmlReader reader)
		{
			this.root = root;
			this.path = path;
			Read(reader);
		}

		public AnalysisTableCollection Tables
		{
			get
			{
				return tables;
			}
		}

		public AnalysisPath Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		public AnalysisRoot Root
		{
			get
			{
				return root;
			}
			set
			{
				root = value;
			}
		}

		/// <summary>
		/// True when the tables came from a template rather than from the user's own queries.
		/// </summary>
		public bool IsTemplateLevel
		{
			get
			{
				return isTemplateLevel;
			}
			set
			{
				isTemplateLevel = value;
			}
		}

		public AnalysisTable Add(string name, string description, DataView view)
		{
			return Add(name, description, view, false);
		}

		/// <summary>
		/// Adds a table under a name not yet used at this level.
		/// </summary>
		public AnalysisTable Add(string name, string description, DataView view, bool fromTemplate)
		{
			if (tables[name] != null)
				throw new InvalidOperationException(Resources.Strings.Localizer.GetFormat("AnalysisLevel.TableAlreadyExists", name));

			if (fromTemplate)
				isTemplateLevel = true;
			return tables.Add(name, description, view);
		}

		/// <summary>
		/// One row per table: its name, description and item count.
		/// </summary>
		public DataView View
		{
			get
			{
				Localizer localizer = Resources.Strings.Localizer;
				DataTable table = new DataTable(path == null ? "" : path.ToString());
				table.Columns.Add(localizer.GetString("AnalysisLevel.Summary"), typeof(string));
				table.Columns.Add(localizer.GetString("AnalysisLevel.Description"), typeof(string));
				table.Columns.Add(localizer.GetString("AnalysisLevel.Details"), typeof(string));

				foreach (string name in tables.Keys)
				{
					AnalysisTable item = tables[name];
					table.Rows.Add(item.Name, item.Description, localizer.GetFormat("AnalysisLevel.NItems", item.Items));
				}
				return new DataView(table);
			}
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("level");
			writer.WriteAttributeString("template", isTemplateLevel.ToString());
			tables.Write(writer);
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			tables.Clear();
			if (reader.Name != "level")
				return;

			string template = reader.GetAttribute("template");
			isTemplateLevel = template != null && Boolean.Parse(template);
			reader.ReadStartElement("level");
			// An empty tables element has no end tag for the collection's reader to consume.
			if (reader.Name == "tables" && reader.IsEmptyElement)
				reader.ReadStartElement("tables");
			else
				tables.Read(reader);
			reader.ReadEndElement();
		}
	}
}
