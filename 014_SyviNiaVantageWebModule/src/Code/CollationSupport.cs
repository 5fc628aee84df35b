  /*
   * Merges several stored reports of the same kind into one combined report, for analysis reports
   * and for trend reports. Each collator clones the template of the newest entry and creates an
   * empty result stamped with the current time. It then folds every stored report into that result
   * in array order, and finishes with a post-processing pass that applies Having filters. Progress
   * is exposed through Position and Size while the loop runs, and Abort sets a flag that the loops
   * check to stop early. The helpers pick the newest entry and compute the overall date span of a
   * set of entries.
   */
  using System;
  using System.Collections.Generic;
  using SyviNia.Reports;
  using System.Data;
  using SyviNia.Common;
  using SyviNia.Library;
  using System.Xml.Serialization;
  using System.Data.Common;
  using SyviNia.Database;
  using SyviNia.Common.Queries;

namespace SyviNia.Vantage.WebModule.Code
{
	using Analysis = SyviNia.Reports.Analysis;

	/// <summary>
	/// Builds one Analysis by merging the result tables of many stored analysis reports, node by
	/// node, following the newest template's tree.
	/// </summary>
	public class AnalysisCollator : IReportCollator
	{
		/// <summary>
		/// entries and reports are treated as parallel arrays: the index that Newest finds in
		/// entries is used directly on reports, so both must be in the same order and non-empty.
		/// </summary>
		public AnalysisCollator(WebReport[] entries, StoredAnalysisReport[] reports)
		{
			this.entries = entries;
			this.reports = reports;
		}

		public Analysis Report
		{
			get
			{
				return report;
			}
		}

		public AnalysisTemplate Template
		{
			get
			{
				return template;
			}
		}

		public void Abort()
		{
			aborted = true;
		}
   
		public void Collate()
		{
			// Clears any Abort from a previous run; an Abort during this run returns before Report
			// and Template are assigned, so they keep their earlier values.
			this.aborted = false;
         
			int newestReport = CollationSupport.Newest(entries);
			// The template is cloned so the collated result holds its own copy rather than the
			// stored report's object.
			AnalysisTemplate analysisTemplate = (AnalysisTemplate)reports[newestReport].Template.Clone();
			Analysis analysis = new Analysis(analysisTemplate.ID, DateTime.Now);
         
			position = 0;
			size = reports.Length;
			foreach(StoredAnalysisReport report in reports)
			{
				// Position counts reports processed so far and is clamped so it never exceeds
				// Size.
				if(++position > size)
				{
					position = size;
				}
				if(aborted)
				{
					return;
				}
				Collate(analysisTemplate.Root, analysis, report);
			}
			// Second pass: once every report is merged, each combined table is filtered by its
			// query's Having and then sorted by its Order column, if a non-empty one is set.
			foreach(object key in analysis.Table.Keys)
			{
				if(aborted)
				{
					return;
				}
				ResultNodeHash nodes = (ResultNodeHash)analysis.Table[key];
				if(nodes == null)
				{
					continue;
				}
           
				// The keys are copied first so the loop below can replace entries in nodes.Table
				// without enumerating the same key collection it changes.
				List<object> nodeKeys = new List<object>();
				foreach(object nodeKey in nodes.Table.Keys)
					nodeKeys.Add(nodeKey);
           
				foreach(object nodeKey in nodeKeys)
				{
					AnalysisNode node = (AnalysisNode)nodes.Table[nodeKey];
					if(node != null )
					{
						QueryDataTable newTable = node.Element.DataTable;
						QueryDefinition queryDef = node.Element.DataTable.Definition;
                  
						if(queryDef.Having != null)
						{
							newTable = QuerySupport.ApplyHaving(newTable, node.Element.DataTable.Definition.Having, null);
						}
						if(queryDef.Order != null && queryDef.Order.Column != null && queryDef.Order.Column != "" )
						{
							newTable = QuerySupport.Order(newTable, node.Element.DataTable.Definition.Order);
						}
						// A node is replaced only when ApplyHaving or Order returned a different
						// table object; otherwise the merged table stays in place.
						if(node.Element.DataTable != newTable)
							nodes.Table[nodeKey] = new AnalysisNode(new AnalysisNodeElement(newTable));
					}
				}
			}
			this.report = analysis;
			this.template = analysisTemplate;
		}
          
		/// <summary>
		/// Walks the template tree depth-first; at each node the source's results, looked up by the
		/// node ID as a string, are merged into target.Table, which is keyed by the template node
		/// object itself.
		/// </summary>
		private void Collate(AnalysisTemplateTreeNode node, Analysis target, StoredAnalysisReport source)
		{
			ResultNodeHash sourceNodes = source.Report.ContainsKey(node.ID.ToString()) ? source.Report[node.ID.ToString()] : null;
			if(sourceNodes != null)
			{
				ResultNodeHash targetNodes = (ResultNodeHash)target.Table[node];
				if(targetNodes == null)
				{
					target.Table[node] = targetNodes = new ResultNodeHash();
				}
				if(sourceNodes != null)
				{
					Collate(node, targetNodes, sourceNodes);
				}
			}
         
			foreach(AnalysisTemplateTreeNode child in node.Children)
			{
				Collate(child, target, source);
			}
		}

		/// <summary>
		/// For each result key in the source, a target node is created on first sight with an empty
		/// table whose columns come from the template node's query definition, and the source table
		/// is then combined into it.
		/// </summary>
		private void Collate(AnalysisTemplateTreeNode node, ResultNodeHash target, ResultNodeHash source)
		{
			foreach(object key in source.Table.Keys)
			{
				AnalysisNode sourceNode = (AnalysisNode)source.Table[key];
				AnalysisNode targetNode = (AnalysisNode)target.Table[key];
				if(targetNode == null)
				{
					QueryDataTable t = new QueryDataTable(node.QueryDef);
					QuerySupport.BuildColumns(t, node.QueryDef);
					target.Table[key] = targetNode = new AnalysisNode(new AnalysisNodeElement(t));
				}
				Collate(node, targetNode, sourceNode);
			}
		}
		private void Collate(AnalysisTemplateTreeNode node, AnalysisNode target, AnalysisNode source)
		{
			QuerySupport.Combine(target.Element.DataTable, source.Element.DataTable );
		}
		/// <summary>
		/// Position and Size report progress; Size is -1 until Collate starts.
		/// </summary>
		public long Position()
		{
			return position;
		}
		public long Size()
		{
			return size;
		}

		private WebReport[] entries = null;
		private StoredAnalysisReport[] reports = null;
		private Analysis report = null;
		private AnalysisTemplate template = null;
		private bool aborted = false;
		private long position = 0;
		private long size = -1;

		private static FieldValues SpecialCase = new FieldValues(new object[] { new FieldValues(new object[] { "special_case" } ) } );
	}


	/// <summary>
	/// Builds one TrendReport by merging matching elements of many stored trend reports, matched by
	/// element name against the newest template.
	/// </summary>
	public class TrendCollator : IReportCollator
	{
		public TrendCollator(WebReport[] entries, StoredTrendReport[] reports)
		{
			this.entries = entries;
			this.reports = reports;
		}

		public TrendReportTemplate Template
		{
			get
			{
				return template;
			}
		}

		public TrendReport Report
		{
			get
			{
				return report;
			}
		}

		public void Abort()
		{
			aborted = true;
		}

		public void Collate()
		{
			int newestReport = CollationSupport.Newest(entries);
			TrendReportTemplate trendReportTemplate = (TrendReportTemplate)reports[newestReport].Template.Clone();
			TrendReport trendReport = new TrendReport(trendReportTemplate.ID, DateTime.Now, null);
         
			position = 0;
			size = reports.Length;
			foreach(StoredTrendReport report in reports)
			{
				if(++position > size)
				{
					position = size;
				}
				if(aborted)
				{
					return;
				}
				Collate(trendReportTemplate, trendReport, report);
			}

			// Post process Havings
			int elementCount = trendReport.Elements[trendReport].Count;
			for(int elementIndex = 0; elementIndex < elementCount; elementIndex++ )
			{
				TrendReportTemplateElement element = trendReportTemplate.Elements[elementIndex];
				TrendReportElement result = trendReport.Elements[trendReport][elementIndex];

				if(element.Having != null)
				{
					// Generate a filter list and create a new table based on this filter

					QueryDataTable t = QuerySupport.StripKey(result.Table, 1);
					t = QuerySupport.ApplyHaving(t, element.Having, null);

					int[] keys = t.Definition.GetKeyIndexes();
					Dictionary<FieldValues, object> filterKeys = new Dictionary<FieldValues, object>();

					foreach(DataRow row in t.Rows )
					{
						// Each surviving row's key becomes a set entry; Dictionary.Add throws if
						// two rows of the filtered table produce the same key.
						filterKeys.Add(new FieldValues(QuerySupport.RowKey(keys, row)), null);
					}

					result.Table = QuerySupport.Filter(result.Table,
						delegate(QueryDataTable table, DataRow row)
						{
							object[] key = QuerySupport.RowKey(keys, row);
							// The row's second key field is set to 0 before lookup so that a
							// full-key row of the result table can match the keys gathered from
							// the stripped table.
							key[1] = 0;
							return filterKeys.ContainsKey(new FieldValues(key));
						}
					);
				}
			}

			this.template = trendReportTemplate;
			this.report = trendReport;
		}

		/// <summary>
		/// On the first call this creates the element list with one empty slot per template
		/// element; each slot's table is then built lazily from the element's query definition and
		/// its columns.
		/// </summary>
		private void Collate(TrendReportTemplate template, TrendReport target, StoredTrendReport source)
		{
			TrendReportElements elements = target.Elements.ContainsKey(target) ? target.Elements[target] : null;
			if(elements == null)
			{
				target.Elements.Add(target, elements = new TrendReportElements());
				for(int i = 0; i < template.Elements.Count; i++)
				{
					elements.Add(new TrendReportElement((QueryDataTable)null));
				}
			}

			for(int i = 0; i < template.Elements.Count; i++)
			{
				TrendReportTemplateElement element = template.Elements[i];
				TrendReportElement result = elements[i];
				if(result.Table == null)
				{
					QueryDefinition queryDef = element.GetQueryDef(template.Schema, null, null);
               QueryDataTable dt = new QueryDataTable(queryDef);
               QuerySupport.BuildColumns(dt, queryDef);
					result.Table = dt;
				}
				
				// Source elements are matched by name, so an element absent from an older report's
				// template leaves the result untouched for that report.
				int j = FindMatchingElement(source.Template, element);
				if(j != -1)
				{
					TrendReportElement sourceReport = source.Report[j];
					TrendReportTemplateElement sourceTemplate = source.Template.Elements[j];

					// When both or neither element use a series ID column, Combine is given key
					// index set {0}; when only one side does, the plain Combine overload is used.
					if(element.SeriesIDColumnField == "" && sourceTemplate.SeriesIDColumnField == "" )
						QuerySupport.Combine(result.Table, sourceReport.Table, new int[] { 0 });
					else if(element.SeriesIDColumnField != "" && sourceTemplate.SeriesIDColumnField != "" )
						QuerySupport.Combine(result.Table, sourceReport.Table, new int[] { 0 });
					else
						QuerySupport.Combine(result.Table, sourceReport.Table);
				}


			}
		}
      
		/// <summary>
		/// Returns the index of the first element with the same Name, or -1 when none matches.
		/// </summary>
		private int FindMatchingElement(TrendReportTemplate template, TrendReportTemplateElement element)
		{
			for(int i = 0; i < template.Elements.Count; i++)
			{
				TrendReportTemplateElement candidate = template.Elements[i];
				if(element.Name == candidate.Name)
				{
					return i;
				}
			}
			return -1;
		}

		public long Position()
		{
			return position;
		}
		public long Size()
		{
			return size;
		}

		protected WebReport[] entries = null;
		protected StoredTrendReport[] reports = null;
		protected TrendReportTemplate template = null;
		protected TrendReport report = null;
		protected bool aborted = false;
		protected long position = 0;
		protected long size = -1;
      
	}

	public static class CollationSupport
	{
		/// <summary>
		/// Returns the index of the latest Date, keeping the first one on ties: dates [Jan 1, Mar
		/// 1, Mar 1] give index 1. An empty array gives 0.
		/// </summary>
		public static int Newest(WebReport[] entries)
		{
			int newest = 0;
			for(int i = 0; i < entries.Length; ++i)
			{
				if(entries[i].Date > entries[newest].Date)
				{
					newest = i;
				}
			}
			return newest;
		}
      
		/// <summary>
		/// Widens the range to cover every entry's content dates; with no entries minDate stays
		/// DateTime.MaxValue and maxDate stays DateTime.MinValue.
		/// </summary>
		public static void ExpandDateRange(WebReport[] entries, out DateTime minDate, out DateTime maxDate)
		{
			minDate = DateTime.MaxValue;
			maxDate = DateTime.MinValue;
			foreach(WebReport entry in entries)
			{
				WebReportContentInfo info = VantageWeb.Reports.GetReportInfo(entry);
				if(info.DateMin < minDate)
				{
					minDate = info.DateMin;
				}
				if(info.DateMax > maxDate)
				{
					maxDate = info.DateMax;
				}
			}
		}

	}
}
