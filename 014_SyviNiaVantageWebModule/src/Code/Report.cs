/*
 * Keeps the in-memory, XML-persisted indexes of stored web reports and web storages, maps each
 * entry's Guid to a file or folder on disk, and filters entries by a login's access. WebReports
 * and WebStorages each hold a list of entries that Read rebuilds from XML and Write emits in the
 * same element layout. Delete and Purge remove the disk data first, then the list entry, then call
 * VantageWeb.CommitReports or CommitStorages. WebStorages also caches each opened Storage by Guid.
 * The ReportView classes pair template nodes or elements with DataViews for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using SyviNia.Library; 
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Common.Queries;
using SyviNia.Reports;
using SyviNia.Database;
using System.IO;
using System.Xml;

namespace SyviNia.Vantage.WebModule.Code
{
	/// <summary>
	/// Index of stored reports; all list access except GetRelevantReports and Purge goes through
	/// lock(reports).
	/// </summary>
	public class WebReports : ISyviNiaXml
	{
		/// <summary>
		/// Assigned only in the constructors and never replaced, so the list itself is a stable
		/// lock object for every method here.
		/// </summary>
		List<WebReport> reports;
		
		public WebReports()
		{
			reports = new List<WebReport>();
		}
		
		/// <summary>
		/// Starts from an empty list before Read, so an empty root element still leaves a usable
		/// index.
		/// </summary>
		public WebReports(XmlReader reader) {
			reports = new List<WebReport>();
			Read(reader);
		}
		
		public WebReport[] ByAttribution(string qualified)
		{
			return new WebReport[0];
		}

		/// <summary>
		/// Takes the lock so concurrent adds don't corrupt the list; the new entry is stamped with
		/// the current time by the WebReport constructor.
		/// </summary>
		public void Add(Guid guid, string title, ReportType type, Access access, string attribution)
		{
			lock(reports)
				reports.Add(new WebReport(guid, title, type, access, attribution));
		}

		/// <summary>
		/// Linear scan by Guid that returns the first match's position, or -1 when no entry has
		/// that id.
		/// </summary>
		public int IndexOf(Guid id)
		{
			lock(reports)
				for (int n = 0; n < reports.Count; n++)
					if (reports[n].Guid.Equals(id))
						return n;
			return -1;
		}

		/// <summary>
		/// Passes the index straight to List.RemoveAt, so an index outside 0..Count-1 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void RemoveAt(int index)
		{
			lock (reports)
				reports.RemoveAt(index);
		}

		/// <summary>
		/// Runs lookup and removal under one lock on the list, so no other thread can shift the
		/// list between them.
		/// </summary>
		public void Remove(Guid id)
		{
			// IndexOf and RemoveAt take the same lock again, which the Monitor-based lock allows
			// on the same thread.
			lock (reports) {
				int index = IndexOf(id);
				if (index != -1)
					RemoveAt(index);
			}
		}

		/// <summary>
		/// Attempts to delete a report from the disk and removes it from the internal report list.
		/// </summary>
		public void Delete (Guid guid)
		{
			// An unknown Guid returns quietly with nothing logged or deleted.
			if (this[guid] != null) {
				string path = ReportPath (guid);
				// Commit runs only after both the file delete and the list removal succeed; any
				// exception is logged and leaves the entry listed.
				try {
					if (File.Exists (path))
						File.Delete (path);
					Remove (guid);
					VantageWeb.CommitReports ();
				}
				catch (Exception ex) {
					VantageWeb.Log (LogLevel.Error, "Failed to delete Report : '{0}', EX : '{1}'", path, ex.Message);
				}
			}
		}

		/// <summary>
		/// Attempts to load a report from the disk and returns it.
		/// </summary>
		public StoredReport Open (Guid guid)
		{
			// Finds the entry by Guid, picks the stored type from its ReportType, and reads that
			// type from the report's XML file.
			WebReport info = this [guid];
			if (info != null) {
				string path = ReportPath (guid);
				try {
					if (File.Exists (path)) {
						StoredReport report = null;
						// Only Analysis and Trend have a stored type; any other value throws and
						// is caught below like a missing file.
						switch (info.Type) {
						case ReportType.Analysis:
							report = (StoredAnalysisReport)XmlSupport.Read (path, typeof(StoredAnalysisReport)) as StoredAnalysisReport;
							break;
						case ReportType.Trend:
							report = (StoredTrendReport)XmlSupport.Read (path, typeof(StoredTrendReport)) as StoredTrendReport;
							break;
						default:
							throw new InvalidOperationException ("Unknown report type");
						}
						return report;
					}
					else
						throw new InvalidOperationException ("Report not found. The file does not exist.");
				}
				catch (Exception ex) {
					// Failures are only logged here, so control falls through to the generic throw
					// below.
					VantageWeb.Log (LogLevel.Error, "Failed to open Report : '{0}', EX : '{1}'", path, ex.Message);
				}
			}
			// Reached for an unknown Guid and after any logged failure, so callers see this one
			// exception in every failing case.
			throw new InvalidOperationException ("Report not found.");
		}

		/// <summary>
		/// Builds "&lt;guid&gt;.VantageReport" inside the report store folder, using the Guid's
		/// default hyphenated text form.
		/// </summary>
		public string ReportPath (Guid guid)
		{
			return Path.Combine (VantageWeb.Paths.ReportStorePath, string.Format ("{0}.VantageReport", guid.ToString ()));
		}		
		
		/// <summary>
		/// Admins get a copy of the whole list; others get only entries for which
		/// VantageWeb.HasAccess accepts the user, attribution and access.
		/// </summary>
		public WebReport[] GetRelevantReports(LoginInfo login)
		{
			if (login.IsAdmin)
				return reports.ToArray ();

			List<WebReport> list = new List<WebReport>();
			foreach (WebReport info in reports) {
				if (VantageWeb.HasAccess(login.User, info.Attribution, info.Access))
					list.Add(info);
			}
			return list.ToArray();
		}
		
		/// <summary>
		/// Returns the first entry with the Guid, or null; Delete and Open use the null case to
		/// detect unknown ids.
		/// </summary>
		public WebReport this[Guid guid]
		{
			get
			{
				lock(reports)
					foreach (WebReport info in this.reports)
						if (info.Guid.Equals(guid))
							return info;
				return null;
			}
		}		

		/// <summary>
		/// Clears all in-memory lists relating to web reports.
		/// </summary>
		public void Clear ()
		{
			lock(reports)
				reports.Clear ();
		}

		#region ISyviNiaXml members
		/// <summary>
		/// Expects the reader on the WebReports element and consumes it through its end tag,
		/// matching the layout Write produces.
		/// </summary>
		public void Read (XmlReader reader)
		{
			// A self-closing root is consumed without clearing the list, so the current entries
			// stay.
			if (reader.IsEmptyElement) {
				reader.ReadStartElement("WebReports");
				return;
			}
			reader.ReadStartElement("WebReports");
			// A non-empty root replaces the whole list, even when it holds no Reports element.
			lock(reports)
				reports.Clear();
			while (reader.NodeType != XmlNodeType.EndElement) {
				string name = reader.Name;
				// Children other than Reports are skipped, so unknown elements from other writers
				// don't stop the read.
				if (name == "Reports") {
					lock(reports) {
						if (reader.IsEmptyElement) {
							reader.ReadStartElement("Reports");
							continue;
						}
						reader.ReadStartElement("Reports");				
						// Each WebReport constructor consumes one child element, which moves the
						// reader on to the next sibling or the end tag.
						while (reader.NodeType != XmlNodeType.EndElement)
							reports.Add(new WebReport(reader));
						reader.ReadEndElement();	
					}
				}
				else
					reader.Skip();
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Wraps all entries in WebReports then Reports elements, the two levels Read looks for.
		/// </summary>
		public void Write (XmlWriter writer)
		{
			writer.WriteStartElement("WebReports");
			writer.WriteStartElement("Reports");
			lock(reports)
				foreach (WebReport info in this.reports)
					info.Write(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion
		
		
		
		/// <summary>
		/// Deletes every entry whose Date is earlier than the limit, removing both its file and its
		/// index entry.
		/// </summary>
		public void Purge (DateTime limit)
		{
			// Walks from the end because Delete removes the current entry, which would shift every
			// later index in a forward loop.
			for (int i = reports.Count-1; i > -1; i--)
				if (reports[i].Date < limit)
					Delete (reports[i].Guid);
		}
		
		/// <summary>
		/// Reads the report file's header into a WebReportContentInfo on first call and caches it
		/// on the entry, so later calls and Write reuse it without touching the disk.
		/// </summary>
		public WebReportContentInfo GetReportInfo (WebReport report)
		{
 			return report.Info ?? (report.Info = new WebReportContentInfo (new StoredReportInfo (ReportPath (report.Guid))));
		}
	}
	
	/// <summary>
	/// One index entry: id, title, type, access, attribution and creation time, plus optional
	/// cached content info.
	/// </summary>
	public class WebReport : ISyviNiaXml
	{
		Guid guid;
		string title;
		ReportType type;
		Access access;
		string attribution;
		DateTime date;
		
		WebReportContentInfo info;
		
		public WebReport (Guid guid, string title, ReportType type, Access access, string attribution)
		{
			this.guid = guid;
			this.title = title;
			this.access = access;
			this.type = type;
			this.attribution = attribution;
			
			// Local creation time, which Purge compares against its limit.
			this.date = DateTime.Now;
			this.info = null;
		}
		
		/// <summary>
		/// Fields missing from the XML keep their default values.
		/// </summary>
		public WebReport (XmlReader reader)
		{
			Read (reader);
		}

		public Guid Guid {
			get { return guid; }
			set { guid = value; }
		}

		public string Title {
			get { return title; }
			set { title = value; }
		}
		
		public ReportType Type {
			get { return type; }
			set { type = value; }
		}
		
		public Access Access {
			get { return access; }
			set { access = value; }
		}
		
		public string Attribution {
			get { return attribution; }
			set { attribution = value; }
		}

		public DateTime Date {
			get { return date; }
			set { date = value; }
		}

		public WebReportContentInfo Info {
			get { return info; }
			set { info = value; }
		}

		/// <summary>
		/// Reads an instance of this object from a given XmlReader.
		/// </summary>
		public void Read (XmlReader reader)
		{
			// Cleared first so a reused object doesn't keep content info when the element has
			// none.
			this.info = null;
			reader.ReadStartElement("WebReport");
			while (reader.NodeType != XmlNodeType.EndElement) {
				switch (reader.Name) {
					case "Guid" : guid = new Guid(reader.ReadElementString("Guid")); break;
					case "Title" : title = reader.ReadElementString("Title"); break;
					// Both element names are read the same way, through the Access constructor.
					case "ReportAccess" :
					case "Access": access = new Access(reader); break;
					// Parses the enum name that Write emits with ToString, so a renamed enum
					// member breaks loading.
					case "Type": type = (ReportType)Enum.Parse(typeof(ReportType), reader.ReadElementString("Type")); break;
                    // Stored as raw ticks; for example, 0 reads back as DateTime.MinValue.
                    case "Date": date = new DateTime(Int64.Parse(reader.ReadElementString("Date"))); break;
					case "Attribution": attribution = reader.ReadElementString("Attribution"); break;
					case "WebReportContentInfo" : info = new WebReportContentInfo(reader); break;
					default : reader.Skip(); break;
				}			
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes an instance of this object to a given XmlWriter
		/// </summary>
		public void Write(XmlWriter writer)
		{
            writer.WriteStartElement("WebReport");
            writer.WriteElementString("Guid", guid.ToString());
            writer.WriteElementString("Title", title);
			// Ticks keep the exact value, including sub-second precision, through a Write and Read
			// cycle.
			writer.WriteElementString("Date", date.Ticks.ToString());
            writer.WriteElementString("Type", type.ToString());
			access.Write(writer);
			writer.WriteElementString("Attribution", attribution);
			// Written only when cached, so entries never opened by GetReportInfo have no content
			// block.
			if (info != null)
            	info.Write(writer);
            writer.WriteEndElement();
        }
	}
	
	/// <summary>
	/// Stores extra information about a web report content.
	/// </summary>
	public class WebReportContentInfo
	{
		TemplateType type;
		string title;		
		DateTime dateStored;
		DateTime dateMin;
		DateTime dateMax;
		TemplateID templateID;

		/// <summary>
		/// Copies the header fields read from a stored report file so the index can show them
		/// without reopening the file.
		/// </summary>
		public WebReportContentInfo(StoredReportInfo info)
		{
			this.type = info.Type;
			this.title = info.Title;
			this.dateStored = info.DateStored;
			this.dateMin = info.DateMin;
			this.dateMax = info.DateMax;
			this.templateID = info.TemplateID;
		}
		
		public WebReportContentInfo(XmlReader reader)
		{
			Read(reader);
		}
		
		public TemplateType Type {
			get { return type; }
			set { type = value; }
		}

		public string Title {
			get { return title; }
			set { title = value; }
		}
		
		public DateTime DateStored {
			get { return dateStored; }
			set { dateStored = value; }
		}

		public DateTime DateMin {
			get { return dateMin; }
			set { dateMin = value; }
		}

		public DateTime DateMax {
			get { return dateMax; }
			set { dateMax = value; }
		}

		public TemplateID TemplateID {
			get { return templateID; }
			set { templateID = value; }
		}
		
		/// <summary>
		/// Reads child elements in any order and skips unknown ones until the end tag.
		/// </summary>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("WebReportContentInfo");
			while (reader.NodeType != XmlNodeType.EndElement) {
				switch (reader.Name) {
					case "Type" : type = (TemplateType)Enum.Parse(typeof(TemplateType), reader.ReadElementString("Type")); break;
					case "Title" : title = reader.ReadElementString("Title"); break;	
					case "DateStored" : dateStored = XmlSupport.ReadDateTime(reader, "DateStored", DateTime.MinValue); break;
					case "DateMin" : dateMin = XmlSupport.ReadDateTime(reader, "DateMin", DateTime.MinValue); break;
					case "DateMax" : dateMax = XmlSupport.ReadDateTime(reader, "DateMax", DateTime.MaxValue); break;
					// The element name matched here is the lowercase "templateID".
					case "templateID" : templateID = new TemplateID(reader); break;
					default : reader.Skip(); break;
				}
			}
			reader.ReadEndElement();			
		}
		
		/// <summary>
		/// All six fields are written on every call, including the template id.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebReportContentInfo");
			
			writer.WriteElementString("Type", type.ToString());
			writer.WriteElementString("Title", title);
			XmlSupport.WriteDateTime(writer, "DateStored", dateStored);
			XmlSupport.WriteDateTime(writer, "DateMin", dateMin);
			XmlSupport.WriteDateTime(writer, "DateMax", dateMax);
			templateID.Write(writer);
			
			writer.WriteEndElement();
		}
	}
	
	/// <summary>
	/// A basic DataView that can be displayed.
	/// </summary>
	public abstract class ReportView
	{
		/// <summary>
		/// Gets the display title.
		/// </summary>
		public abstract string Title { get; }
	}
	
	/// <summary>
	/// A basic DataView that contains DataTables and can be displayed.
	/// </summary>
	public abstract class ReportDataView : ReportView
	{
		/// <summary>
		/// The DataView that contains the data.
		/// </summary>
		public abstract System.Data.DataView View { get; }
	}
	
	/// <summary>
	/// A ReportView displaying the selected (analysis / trend) node's description.
	/// </summary>
	public class ReportDescriptionView : ReportView
	{
		string title;
		string description;

		public ReportDescriptionView(string title, string description)
		{
			this.title = title;
			this.description = description;					
		}
		
		public override string Title {
			get { return title; }
		}
		
		public string Description {
			get { return description; }
		}
	}
	
	/// <summary>
	/// A ReportView representing an analysis report item.
	/// </summary>
	public class AnalysisReportView : ReportDataView
	{
		/// <summary>
		/// -1 means no column has been sorted yet; direction starts at 0, unsorted in the scale
		/// below.
		/// </summary>
		int sortColumn = -1, sortDirection;			
		AnalysisTemplateTreeNode node;
		FieldValues key;
		System.Data.DataView view;
		
		/// <summary>
		/// Holds the passed DataView as given; Title comes from the node's name.
		/// </summary>
		public AnalysisReportView(AnalysisTemplateTreeNode node, FieldValues key, System.Data.DataView view)
		{
			this.node = node;
			this.key = key;
			this.view = view;
		}
		
		public override string Title {
			get { return node.Name; }
		}

		/// <summary>
		/// The most recent applied column sorting.
		/// </summary>		
		public int SortColumn {
			get { return sortColumn; }
			set { sortColumn = value; }
		}
		
		/// <summary>
		/// The most recent applied sort direction.
		/// 0 = Unsorted
		/// 1 = Ascending
		/// 2 = Descending
		/// </summary>		
		public int SortDirection {
			get { return sortDirection; }
			set { sortDirection = value; }
		}

		/// <summary>
		/// The report template node this view is based on.
		/// </summary>
		public AnalysisTemplateTreeNode Node {
			get { return node; }
		}
		
		/// <summary>
		/// A FieldValues instance representing the drilling key.
		/// </summary>
		public FieldValues Key {
			get { return key; }
		}
		
		public override System.Data.DataView View {
			get { return view; }
		}
	}	
	
	/// <summary>
	/// A ReportView representing an trend report item.
	/// </summary>	
	public class TrendReportView : ReportDataView
	{
		TrendReportTemplateElement templateElement;
		TrendReportElement reportElement;
		GraphSeriesCollection gsc;
		AggregateCol aggregateCol;
		object seriesID;
		System.Data.DataTable table;
		System.Data.DataView view;
		
		public TrendReportView(TrendReportTemplateElement templateElement, TrendReportElement reportElement, AggregateCol aggregateCol, object seriesID, GraphSeriesCollection gsc, System.Data.DataTable table)
		{
			this.templateElement = templateElement;
			this.reportElement = reportElement;
			this.aggregateCol = aggregateCol;
			this.seriesID = seriesID;
			this.gsc = gsc;
			this.table = table;
			// The view is built over the passed table, so changes to that table show through View.
			this.view = new System.Data.DataView(this.table);
		}
		
		public override string Title {
			get { return templateElement.Name; }
		}

		/// <summary>
		/// The template element for this trend view.
		/// </summary>
		public TrendReportTemplateElement TemplateElement {
			get { return templateElement; }
		}

		/// <summary>
		/// The element representing the data in this trend view.
		/// </summary>					
		public TrendReportElement ReportElement {
			get { return reportElement; }
		}
		
		public GraphSeriesCollection Gsc {
			get { return gsc; }
		}
						
		/// <summary>
		/// The aggregation column this trend view is representing data for.
		/// </summary>
		public AggregateCol AggregateCol {
			get { return aggregateCol; }
		}

		public object SeriesID {
			get { return seriesID; }
		}
		
		public override System.Data.DataView View {
			get { return view; }
		}
	}


	/// <summary>
	/// Index of stored databases, each kept as a folder named by its Guid, plus a cache of opened
	/// Storage objects.
	/// </summary>
	public class WebStorages : ISyviNiaXml
	{
		List<WebStorage> storages = new List<WebStorage>();
		
		/// <summary>
		/// Maps Guid to an opened Storage, so repeated Open calls share one instance until Clear
		/// empties the cache.
		/// </summary>
		Dictionary<Guid, Storage> openStorages = new Dictionary<Guid, SyviNia.Database.Storage>();

		public WebStorages()
		{
		}
		
		public WebStorages(XmlReader reader)
		{
			Read(reader);
		}
		
		/// <summary>
		/// Same filtering rule as for reports, but done under the list lock and returned as a copy.
		/// </summary>
		public WebStorage[] GetRelevantStorages(LoginInfo login)
		{
			lock(storages) {
				if (login.IsAdmin)
					return storages.ToArray ();
			
				List<WebStorage> list = new List<WebStorage>();
				foreach (WebStorage storage in storages) {
					if (VantageWeb.HasAccess(login.User, storage.Attribution, storage.Access))
						list.Add(storage);
				}
				return list.ToArray();
			}
		}
		
		public WebStorage this[Guid guid]
		{
			get
			{
				lock(storages)
					foreach (WebStorage storage in storages)
						if (storage.Guid.Equals(guid))
							return storage;
				return null;
			}
		}

		private string StoragePath(Guid guid) {
			return Path.Combine(VantageWeb.Paths.StoragesStorePath, guid.ToString());
		}

		/// <summary>
		/// Serialized on the cache lock, so two threads can't open the same folder twice.
		/// </summary>
		public Storage Open(Guid guid)
		{
			lock (openStorages) {
				ThreadTrace.Write ("Opening storage {0}", guid);
				if (openStorages.ContainsKey (guid))
					return openStorages [guid];
				else if (Directory.Exists (StoragePath (guid))) {
					// Stores the newly opened Storage in the cache and returns it in one step.
					return openStorages [guid] = Storage.Open (StoragePath(guid));
				} else {
					// A Guid with no folder returns null and is not cached, so a later call checks
					// the disk again.
					return null;
				}
			}
		}
		
		/// <summary>
		/// Result has one slot per Guid in the same order; slots for missing folders hold null.
		/// </summary>
		public Storage[] Open(Guid[] guids)
		{
			Storage[] storages = new Storage[guids.Length];
			for (int i = 0; i < guids.Length; i++)
				storages[i] = Open(guids[i]);
			return storages;
		}
		
		/// <summary>
		/// Lists the origin type of every table that holds at least one record; empty tables are
		/// left out.
		/// </summary>
		public Type[] GetSchemas(Guid guid)
		{
			Storage s = Open(guid);
			
			List<Type> schemas = new List<Type>();
			foreach (Table table in s.GetTables(false))
				if (table.Records > 0)
					schemas.Add(table.OriginType);
			
			return schemas.ToArray();
		}
		
		/// <summary>
		/// Unions the schema types of every storage the login may see, adding each type's base
		/// schema too, without duplicates.
		/// </summary>
		public Type[] GetAllSchemas(LoginInfo login)
		{
			List<Type> schemas = new List<Type>();
			// Reads storages through VantageWeb.Storages rather than this instance's list.
			foreach (WebStorage storage in VantageWeb.Storages.GetRelevantStorages(login)) {
				foreach (Type type in storage.Schemas) {
					// Null entries in a storage's schema list are ignored.
					if (type != null) {
						if (!schemas.Contains(type))
							schemas.Add(type);
						
						Type baseSchema = Loader.Info.GetBaseSchema(type);
						if (baseSchema != null && !schemas.Contains(baseSchema))
							schemas.Add(baseSchema);
					}
				}
			}
			// Sorts by schema name, so the result order doesn't depend on storage order.
			schemas.Sort(delegate(Type a, Type b) { return Loader.Info.GetSchemaName(a).CompareTo(Loader.Info.GetSchemaName(b)); });
			return schemas.ToArray();
		}

		/// <summary>
		/// Returns all avaliable schemas across the schemas, along with the earliest storage start date and the latest storage end date.
		/// </summary>
		public Type[] GetAllSchemas(LoginInfo login, out DateTime earliest, out DateTime latest)
		{
			List<Type> schemas = new List<Type>();
			// Starting from the widest sentinels lets any real range replace them; with no visible
			// storages, MaxValue and MinValue come back unchanged.
			earliest = DateTime.MaxValue;
			latest = DateTime.MinValue;
			foreach (WebStorage storage in VantageWeb.Storages.GetRelevantStorages(login)) {
				foreach (Type type in storage.Schemas) {
					if (type != null) {
						if (!schemas.Contains(type))
							schemas.Add(type);
						
						Type baseSchema = Loader.Info.GetBaseSchema(type);
						if (baseSchema != null && !schemas.Contains(baseSchema))
							schemas.Add(baseSchema);
					}
				}
				// For ranges day 5 to 10 and day 2 to 7, earliest ends at day 2 and latest at day
				// 10.
				if (storage.RangeStart < earliest)
					earliest = storage.RangeStart;
				if (storage.RangeEnd > latest)
					latest = storage.RangeEnd;
			}
			schemas.Sort(delegate(Type a, Type b) { return Loader.Info.GetSchemaName(a).CompareTo(Loader.Info.GetSchemaName(b)); });
			return schemas.ToArray();
		}

		/// <summary>
		/// Returns all avaliable schemas across the schemas, along with the earliest storage start date and the latest storage end date.
		/// </summary>
		public Type[] GetSchemas(LoginInfo login, out DateTime earliest, out DateTime latest)
		{
			List<Type> schemas = new List<Type>();
			earliest = DateTime.MaxValue;
			latest = DateTime.MinValue;
			// Unlike GetAllSchemas, only the types listed on each storage are collected; base
			// schemas are not added.
			foreach (WebStorage storage in VantageWeb.Storages.GetRelevantStorages(login)) {
				foreach (Type type in storage.Schemas)
					if (!schemas.Contains(type))
						schemas.Add(type);
				if (storage.RangeStart < earliest)
					earliest = storage.RangeStart;
				if (storage.RangeEnd > latest)
					latest = storage.RangeEnd;
			}

			schemas.Sort (delegate(Type a, Type b) { return Loader.Info.GetSchemaName (a).CompareTo (Loader.Info.GetSchemaName (b)); });
			return schemas.ToArray();
		}
		
		public int IndexOf(Guid id)
		{
			lock(storages)
				for (int n = 0; n < storages.Count; n++)
					if (storages[n].Guid.Equals(id))
						return n;
			return -1;
		}

		public void RemoveAt(int index)
		{
			lock(storages)
				storages.RemoveAt(index);
		}

		/// <summary>
		/// Lookup and removal share one lock so the index can't shift between them.
		/// </summary>
		public void Remove(Guid id)
		{
			lock(storages) {
				int index = IndexOf(id);
				if (index != -1)
					RemoveAt(index);
			}
		}
		
		/// <summary>
		/// Attempts to delete a storage from the disk and removes it from the internal storage list.
		/// </summary>
		public void Delete (Guid guid)
		{
			// Unlike report deletion, an unknown Guid is logged as an error.
			if (this [guid] != null) {
				string path = StoragePath (guid);
				try {
					// First try and delete the folder as a database
					if (Directory.Exists (path)) {
						foreach (string file in Directory.GetFiles (path)) {
							// Resetting attributes lets File.Delete remove read-only files, which
							// would otherwise throw.
							File.SetAttributes (file, FileAttributes.Normal);
							File.Delete (file);
						}
						Directory.Delete (path);
					}
					// Skipped when any delete above throws, so a failed delete leaves the entry
					// listed and uncommitted.
					Remove (guid);
					VantageWeb.CommitStorages ();
				}
				catch (Exception ex) {
					VantageWeb.Log (LogLevel.Error, "Failed to delete Storage : '{0}', EX : '{1}'", path, ex.Message);
				}
			} else {
				VantageWeb.Log (LogLevel.Error, "Failed to delete Storage; GUID not found : {0}", guid.ToString ());
			}
		}

		#region ISyviNiaXml members
		/// <summary>
		/// Appends to the current list without clearing it, so reloading into an existing instance
		/// needs Clear first.
		/// </summary>
		public void Read (XmlReader reader)
		{
			if (reader.IsEmptyElement) {
				reader.ReadStartElement("WebStorages");
				return;
			}
			// Like WebReports.Read, children other than Storages are skipped, and inside Storages
			// only WebStorage elements are read.
			reader.ReadStartElement("WebStorages");
			while (reader.NodeType != XmlNodeType.EndElement) {
				string name = reader.Name;
				if (name == "Storages") {
					if (reader.IsEmptyElement)
						reader.ReadStartElement("Storages");
					else {
						reader.ReadStartElement("Storages");				
						while (reader.NodeType != XmlNodeType.EndElement) {
							name = reader.Name;
							if (name == "WebStorage")
								storages.Add(new WebStorage(reader));
							else
								reader.Skip();
						}
						reader.ReadEndElement();
					}
				}
				else
					reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void Write (XmlWriter writer)
		{
			writer.WriteStartElement("WebStorages");
			writer.WriteStartElement("Storages");
				foreach (WebStorage storage in storages)
					storage.Write(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion
		
		/// <summary>
		/// Date is set to the current local time, which Purge later compares against its limit.
		/// </summary>
		public void Add(string name, Guid guid, Type[] schemas, DateTime rangeStart, DateTime rangeEnd, Access access, string attribution)
		{
			WebStorage storage = new WebStorage();
			storage.Name = name;
			storage.Date = DateTime.Now;
			storage.Guid = guid;
			storage.Schemas = schemas;
			storage.RangeStart = rangeStart;
			storage.RangeEnd = rangeEnd;
			storage.Access = access;
			storage.Attribution = attribution;
			storages.Add(storage);
		}
		
		/// <summary>
		/// Clears all in-memory lists relating to web storages.
		/// </summary>		
		public void Clear ()
		{
			// Empties the cache as well, so later Open calls load from disk again.
			storages.Clear ();
			lock (openStorages)
				openStorages.Clear ();
		}
		
		public void Purge (DateTime limit)
		{
			// Walks backwards because Delete removes entries from the list being indexed.
			for (int i = storages.Count-1; i > -1; i--)
				if (storages[i].Date < limit)
					Delete (storages[i].Guid);
		}		
	}
	
	/// <summary>
	/// One storage entry: name, id, access, attribution, creation time, covered time range and the
	/// schema types it holds.
	/// </summary>
	public class WebStorage : ISyviNiaXml
	{
		string name;
		Guid guid;
		string attribution;
		Access access;
		DateTime date;
		DateTime rangeStart;
		DateTime rangeEnd;
		Type[] schemas;
		
		public WebStorage()
		{
		}
		
		public WebStorage(XmlReader reader)
		{
			Read(reader);
		}
		
		public string Name {
			get { return name; }
			set { name = value; }
		}

		public Guid Guid {
			get { return guid; }
			set { guid = value; }
		}

		public string Attribution {
			get { return attribution; }
			set { attribution = value; }
		}
		
		public Access Access {
			get { return access; }
			set { access = value; }
		}

		public DateTime Date {
			get { return date; }
			set { date = value; }
		}
		
		public DateTime RangeStart {
			get { return rangeStart; }
			set { rangeStart = value; }
		}

		public DateTime RangeEnd {
			get { return rangeEnd; }
			set { rangeEnd = value; }
		}
		
		public Type[] Schemas {
			get { return schemas; }
			set { schemas = value; }
		}

		#region ISyviNiaXml members
		/// <summary>
		/// Dates come back from tick counts written by Write; child elements may appear in any
		/// order.
		/// </summary>
		public void Read (XmlReader reader)
		{
			reader.ReadStartElement("WebStorage");
			while (reader.NodeType != XmlNodeType.EndElement) {
				string name = reader.Name;
				switch (name) {
					case "Name" : this.name = reader.ReadElementString("Name"); break;
					case "Guid" : this.guid = new System.Guid(reader.ReadElementString("Guid")); break;
					case "Attribution" : this.attribution = reader.ReadElementString("Attribution"); break;

					case "Access" : this.access = new Access(reader); break;

					case "Date": this.date = new DateTime(Int64.Parse(reader.ReadElementString("Date"))); break;
					case "RangeStart" : this.rangeStart = new DateTime(Int64.Parse(reader.ReadElementString("RangeStart"))); break;
					case "RangeEnd" : this.rangeEnd = new DateTime(Int64.Parse(reader.ReadElementString("RangeEnd"))); break;

					// Each schema name is resolved to a Type, and names that resolve to null are
					// dropped, so the array may hold fewer types than the XML.
					case "Schemas" :
						List<Type> schemas = new List<Type>();
						if (reader.IsEmptyElement)
							reader.ReadStartElement("Schemas");
						else {
							reader.ReadStartElement("Schemas");
							while (reader.NodeType != XmlNodeType.EndElement) {
								if (reader.Name == "Schema") {
									Type type = XmlSupport.GetType(reader.ReadElementString("Schema"));
									if (type != null)
										schemas.Add(type);
								} else {
									reader.Skip();
								}
							}
							reader.ReadEndElement();
						}
						this.schemas = schemas.ToArray();
						break;
					default : reader.Skip(); break;
				}
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes the same element names and tick format that Read parses, with each schema type
		/// stored as its XmlSupport type string.
		/// </summary>
		public void Write (XmlWriter writer)
		{
			writer.WriteStartElement("WebStorage");
			
			writer.WriteElementString("Name", name);
			writer.WriteElementString("Guid", guid.ToString());
			writer.WriteElementString("Attribution", attribution);
			
			access.Write(writer);

			writer.WriteElementString("Date", date.Ticks.ToString());
			writer.WriteElementString("RangeStart", rangeStart.Ticks.ToString());
			writer.WriteElementString("RangeEnd", rangeEnd.Ticks.ToString());
			writer.WriteStartElement("Schemas");
			foreach (Type type in schemas)
				writer.WriteElementString("Schema", XmlSupport.GetTypeString(type));
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
		#endregion
	}

}
