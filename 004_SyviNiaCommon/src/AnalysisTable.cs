using System.Data;
using System.Xml;
using SyviNia.Library;
using System.Collections.Specialized;

namespace SyviNia.Common
{
	/// <summary>
	/// Used in conjunction with the Analysis class to delimit structures to be used as tables.
	/// </summary>	
	public class AnalysisTable : ISyviNiaXml
	{
		private string name, description;
		private DataView view;
		private string lastShownView;
		private AnalysisTableCollection alternateTables = new AnalysisTableCollection();

		public AnalysisTable(string name, string description, DataView view)
		{
			this.name = name;
			this.description = description;
			this.view = view;
		}

		/// <summary>
		/// Create an analysis table from previously serialised data
		/// </summary>
		/// <param name="reader"></param>
		public AnalysisTable(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// The name of the table
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// The description of the table
		/// </summary>
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// The content of the table
		/// </summary>
		public DataView View
		{
			get
			{
				return view;
			}
			set
			{
				view = value;
			}
		}

		/// <summary>
		/// The last view that was displayed
		/// </summary>
		public string LastShownView
		{
			get
			{
				return lastShownView;
			}
			set
			{
				lastShownView = value;
			}
		}

		/// <summary>
		/// The number of items in the table
		/// </summary>
		public int Items
		{
			get
			{
				// A table with no view counts as empty instead of failing.
				if(view == null) 
					return 0;
				// Counts rows of the underlying table, so rows hidden by the view's filter are
				// still included.
				return view.Table.Rows.Count;
			}
		}

		/// <summary>
		/// Alternate tables that are derived from this original table
		/// </summary>
		public AnalysisTableCollection AlternateTables
		{
			get
			{
				return alternateTables;
			}
			set
			{
				alternateTables = value;
			}
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("table");
			writer.WriteAttributeString("name", name);
			writer.WriteAttributeString("description", description);
			writer.WriteAttributeString("lastView", lastShownView);
			// Assumes a view is set; a table built with a null view fails here.
			XmlSupport.WriteTable(writer, view.Table);
			// The alternateTables element is always written, even when empty, because Read expects
			// it after the table data.
			if(alternateTables.Count > 0)
			{	
				writer.WriteStartElement("alternateTables");
				alternateTables.Write(writer);
				writer.WriteEndElement();
			}
			else
			{
				// An empty element here is read back by the IsEmptyElement branch in Read.
				writer.WriteStartElement("alternateTables");
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			// Anything other than a table element is left unread and the fields keep their
			// previous values.
			if(reader.Name != "table")
				return;
			name = "";
			description = "";
			for(bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "name":
						name = reader.Value;
						break;
					case "description":
						description = reader.Value;
						break;
					case "lastView":
						lastShownView = reader.Value;
						// An empty lastView attribute is read back as null, so a table saved with
						// no last view returns to that state.
						if(lastShownView == "")
							lastShownView = null;
						break;
				}
			}
			// Moves back from the attributes to the element itself, which ReadStartElement needs.
			reader.MoveToElement();
			reader.ReadStartElement("table");
			DataTable dt = XmlSupport.ReadTable(reader);
			view = new DataView(dt);
			// An empty element has no end tag, so only the start is consumed; calling
			// ReadEndElement would fail.
			if(reader.IsEmptyElement)
				reader.ReadStartElement("alternateTables");
			else
			{
				reader.ReadStartElement("alternateTables");
				alternateTables.Read(reader);
				reader.ReadEndElement();
			}
			reader.ReadEndElement();
		}
	}

	/// <summary>
	/// A collection of tables
	/// </summary>
	public class AnalysisTableCollection : NameObjectCollectionBase, ISyviNiaXml
	{
		public AnalysisTableCollection() : base()
		{}

		public void Add(AnalysisTable table)
		{
			// Tables are keyed by name, so the name must be set before adding; renaming later does
			// not change the key.
			BaseAdd(table.Name, table);
		}

		public AnalysisTable Add(string name, string description, DataView view)
		{
			AnalysisTable table = new AnalysisTable(name, description, view);
			Add(table);
			return table;
		}

		public void Clear()
		{
			BaseClear();
		}

		public void Remove(string name)
		{
			BaseRemove(name);
		}

		/// <summary>
		/// Grab the name of the table at the nominated index
		/// </summary>
		public string this[int index]
		{
			get
			{
				return BaseGetKey(index);
			}
		}

		/// <summary>
		/// Grab the table with the specified name
		/// </summary>
		public AnalysisTable this[string name]
		{
			get
			{
				return (AnalysisTable)BaseGet(name);
			}
			set
			{
				BaseSet(name, value);
			}
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("tables");
			foreach(string name in this.Keys)
				this[name].Write(writer);
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("tables");
			// Reads tables until the closing tables tag; each table read must consume its whole
			// element or this loop never ends.
			while(reader.NodeType != XmlNodeType.EndElement)
				this.Add(new AnalysisTable(reader));
			reader.ReadEndElement();
		}
	}
}
