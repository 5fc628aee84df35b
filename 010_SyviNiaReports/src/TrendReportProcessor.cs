/*
 * Builds a trend report from a schedule's storages in two query passes. Run clones the template
 * with the extra filters. BuildHavingFilters then runs one query for each element that has a
 * Having and turns the series IDs it returns into an "in [...]" filter for that element. Run adds
 * one query per element with that filter and runs them all on the shared queryEngine, through the
 * date-range calculator when there is one. It then wraps each result table as a
 * TrendReportElement, either split into one series per parameter key or as one series keyed by the
 * report. Stop aborts the engine and sets a flag that both passes check.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;

namespace SyviNia.Reports
{
	public class TrendReportProcessor : TemplateProcessor
	{
		private TrendReport report;
		/// <summary>
		/// Extra filters for one run, set and cleared by the three-argument Run; they stay empty
		/// for the plain Run.
		/// </summary>
		private string paramFilter = "", executionFilter = "";
		protected DateRangeCalculator dateRangeCalc = null;
		/// <summary>
		/// Shared by both passes: BuildHavingFilters fills and clears its query list before Run
		/// adds the element queries.
		/// </summary>
		private QueryEngine queryEngine;
		/// <summary>
		/// Set only by Stop and never cleared in this class, so after Stop, later runs on this
		/// instance skip all query work.
		/// </summary>
		private bool stopped = false;

		public TrendReport Report
		{
			get { return report; }
		}

		public TrendReportProcessor()
			: base()
		{
		}

		public override void Run(TemplateSchedule schedule)
		{
			base.Run(schedule);
			// Throws InvalidCastException for any other schedule type.
			TrendReportSchedule trs = (TrendReportSchedule)schedule;
			dateRangeCalc = trs.DateRangeCalc; 
			TrendReportTemplate templateChecked = GlobalObject.GetTrendReportTemplate(schedule.TemplateID);

			string totalExecutionFilter =
				FunctionParser.AddFiltersStrings(paramFilter, executionFilter, JoinOperator.And);
			// The clone carries both filters, while templateChecked stays unfiltered and supplies
			// the global filter used by the first pass.
			TrendReportTemplate templateFinal =
				GlobalObject.CloneAndAddFilter(templateChecked, totalExecutionFilter);

			report = new TrendReport(schedule.TemplateID,
				schedule.GetNextExecutionTime(), executionFilter);

			Storage[] storages = trs.InputStorages;
			// Null when not parameterised; the keys are found with the global filter plus
			// executionFilter only, not paramFilter.
			object[] paramKeys = trs.ParameterisedSettings != null ?
				trs.ParameterisedSettings.GetKeys(storages, templateFinal.Schema,
					FunctionParser.AddFiltersStrings(templateFinal.GlobalFilter.GetExpression(),
					executionFilter, JoinOperator.And)) : null;

			queryEngine = new QueryEngine(templateFinal.Schema);
			MultiStorageMultiTableReader reader = new MultiStorageMultiTableReader(storages,
				templateFinal.Schema, totalExecutionFilter);

			// Must run before the element queries are added, because it clears
			// queryEngine.Queries; entry i belongs to element i.
			string[] havingFilters = BuildHavingFilters(templateChecked, templateFinal,
				reader, trs.ParameterisedSettings, paramKeys);

			if (!stopped)
			{

				for (int i = 0; i < templateFinal.Elements.Count; i++)
				{
					QueryDefinition q = templateFinal.Elements[i].GetQueryDef(
						templateFinal.Schema, havingFilters[i], templateFinal.HitFilter);

					if (trs.ParameterisedSettings != null)
					{
						// Appended as the last column, which is why the split below keys on
						// Columns.Count - 1.
						q.Columns.Add(new Column(trs.ParameterisedSettings.Expression,
							"ParameterisedValue", Aggregate.None));
					}

					queryEngine.Queries.Add(q);
				}

				if (dateRangeCalc != null)
				{
					// When the schedule supplies a calculator, it wraps the reader as its base
					// enumeration and is what the engine executes over.
					dateRangeCalc.BaseEnum = reader;
					queryEngine.Execute(dateRangeCalc);
				}
				else
				{
					queryEngine.Execute(reader);
				}

				if (!stopped)
				{
					QueryDataTableCollection results = queryEngine.GetResults();
					queryEngine.Close();
					reader.Close();

					// Now we convert the Query results into Elements. 
					if (trs.ParameterisedSettings != null)
					{
						// Got to make a seperate series
						Dictionary<object, QueryDataTable>[] dicts =
							new Dictionary<object, QueryDataTable>[results.Count];

						for (int i = 0; i < results.Count; i++)
						{
							// Splits each element's table into per-key tables by the
							// ParameterisedValue column.
							dicts[i] = QuerySupport.DivideByKey(results[i],
								results[i].Columns.Count - 1);
						}

						foreach (object pk in paramKeys)
						{
							TrendReportElements trendElements = new TrendReportElements();
							for (int i = 0; i < dicts.Length; i++)
							{
								// String keys are lowercased for the lookup only; the report entry
								// still uses the original pk.
								object plower = pk is string ? ((string)pk).ToLower() : pk;
								if (dicts[i].ContainsKey(plower))
								{
									trendElements.Add(new TrendReportElement(dicts[i][plower]));
								}
								else
								{
									// An empty table keeps every series at one element per
									// template element, so positions line up across keys.
									trendElements.Add(new TrendReportElement(new QueryDataTable()));
								}
							}

							report.Elements.Add(pk, trendElements);
						}
					}
					else
					{
						// If we're not a parameterised report, the series is just the report itself.
						TrendReportElements trendElements = new TrendReportElements();
						foreach (QueryDataTable qdr in results)
						{
							trendElements.Add(new TrendReportElement(qdr));
						}

						// With no parameter keys, the report object itself is the single series
						// key.
						report.Elements.Add(report, trendElements);
					}
				}
			}
		}

		/// <summary>
		/// Builds "&lt;series ID expr&gt; in [v1, v2, ...]" from the table's series ID column. For
		/// rows 5, 7 and 9, if GetRowValueString renders them that way, this gives "expr in [5, 7,
		/// 9]". An empty table gives an empty string, but the column type is read first, so the
		/// column must exist.
		/// </summary>
		private static string BuildHavingFilter(QueryDataTable table,
			TrendReportTemplateElement templateElement)
		{
			string havingFilter = "";
			int i = 0;
			Type seriesIdType = table.Columns[templateElement.SeriesIDColumnDisplay].DataType;

			if (table.Rows.Count > 0)
			{
				havingFilter = templateElement.GetSeriesIDExpr() + " in [";


				for (; i < table.Rows.Count; i++)
				{
					QueryDataRow qdr = QueryDataRow.Create(table.Rows[i]);
					havingFilter += GlobalObject.GetRowValueString
						(qdr[templateElement.SeriesIDColumnDisplay], seriesIdType);
					if (i < table.Rows.Count - 1)
					{
						havingFilter += ", ";
					}
				}

				havingFilter += "]";
			}
			else
			{
				havingFilter = "";
			}

			return havingFilter;
		}

		/// <summary>
		/// Returns one having filter per working-template element, empty for elements without a
		/// Having. If Stop has been called, or no element has a Having, the results loop is skipped
		/// and every entry is left null.
		/// </summary>
		private string[] BuildHavingFilters(TrendReportTemplate template,
			TrendReportTemplate workingTemplate, MultiStorageMultiTableReader reader,
			ParameterisedTemplateSettings parameterised, object[] parameterKeys)
		{
			// If a TrendReportElement has a filter, it means this template is used for
			// setting up the basis for another template. It is used to find out which keys
			// this template contains. This routine builds and executes a query for each of
			// these, then filters the provided QueryDefinitions with this calculated having.
			List<TrendReportTemplateElement> filterers =
				new List<TrendReportTemplateElement>();
			List<Having> filtererHavings = new List<Having>();
			List<QueryOrder> filtererOrders = new List<QueryOrder>();
			// Maps each element index to its position in filterers, and so in the result tables,
			// or to -1.
			int[] filterToElementMap = new int[workingTemplate.Elements.Count];
			string[] filters = new string[workingTemplate.Elements.Count];

			for (int i = 0; i < workingTemplate.Elements.Count; i++)
			{
				TrendReportTemplateElement elt = workingTemplate.Elements[i];
				if (elt.Having != null)
				{
					filterers.Add(elt);
					filterToElementMap[i] = filterers.Count - 1;
				}
				else
				{
					filterToElementMap[i] = -1;
				}
			}

			queryEngine.Close();
			queryEngine.Queries.Clear();
			for (int i = 0; i < filterers.Count; i++)
			{
				// Use the original TT, which hasn't been Cloned and added to
				QueryDefinition q = filterers[i].GetHavingQueryDef(workingTemplate.Schema,
					FunctionParser.AddFiltersStrings(template.GlobalFilter.GetExpression(),
					workingTemplate.HitFilter, JoinOperator.And));
				filtererHavings.Add(q.Having);
				filtererOrders.Add(q.Order);
				// The having is removed here and applied later to each key's rows separately,
				// using the saved copies, instead of to all rows at once.
				if (parameterised != null && parameterKeys != null)
				{
					// Remove having from q (first, to save our backup)
					q.Having = null;
					q.Columns.Add(new Column(parameterised.Expression,
						"ParameterisedValue", Aggregate.None));
				}
				queryEngine.Queries.Add(q);
			}

			if (!stopped && queryEngine.Queries.Count > 0)
			{
				if (dateRangeCalc != null)
				{
					dateRangeCalc.BaseEnum = reader;
					queryEngine.Execute(dateRangeCalc);
				}
				else
				{
					queryEngine.Execute(reader);
				}

				QueryDataTableCollection tables = queryEngine.GetResults();
				for (int i = 0; i < filters.Length; i++)
				{
					if (filterToElementMap[i] != -1)
					{
						int etIndex = filterToElementMap[i];
						TrendReportTemplateElement elt = filterers[etIndex];
						if (parameterised != null && parameterKeys != null)
						{
							string totalParamFilter = "";
							Dictionary<object, QueryDataTable> dict =
								QuerySupport.DivideByKey(tables[etIndex], tables[etIndex].Columns.Count - 1);
							for (int j = 0; j < parameterKeys.Length; j++)
							{
								// Lowercased for the lookup only; MakeCorundumLiteral below still
								// gets the original key.
								object pkey = parameterKeys[j] is string ? ((string)parameterKeys[j]).ToLower() : parameterKeys[j];
								if (dict.ContainsKey(pkey))
								{
									// Local, hiding the paramFilter field. Each matching key
									// contributes "(expr == literal)" And-ed with its own in-list,
									// and these parts are Or-ed together, so keys A and B give
									// roughly (A's test and A's IDs) or (B's test and B's IDs).
									string paramFilter = string.Format("({0} == {1})", parameterised.Expression,
										FunctionParser.MakeCorundumLiteral(parameterKeys[j]));
									QueryDataTable table = QuerySupport.ApplyHaving(dict[pkey],
										filtererHavings[etIndex], filtererOrders[etIndex]);
									totalParamFilter = FunctionParser.AddFiltersStrings(totalParamFilter,
										FunctionParser.AddFiltersStrings(paramFilter, BuildHavingFilter(table,
											elt), JoinOperator.And), JoinOperator.Or);
								}
							}
							filters[i] = totalParamFilter;
						}
						else
						{
							QueryDataTable table = tables[etIndex];
							filters[i] = BuildHavingFilter(table, elt);
						}
					}
					else
					{
						filters[i] = "";
					}
				}
				// Cleared so that Run adds its element queries to an empty list.
				queryEngine.Queries.Clear();
			}

			return filters;
		}

		/// <summary>
		/// The filters apply to this call only and are reset to empty afterwards.
		/// </summary>
		public void Run(TemplateSchedule schedule, string paramFilter, string executionFilter)
		{
			this.paramFilter = paramFilter;
			this.executionFilter = executionFilter;
			Run(schedule);

			this.executionFilter = "";
			this.paramFilter = "";
		}

		public void Stop()
		{
			if (queryEngine != null)
			{
				// May interrupt an Execute in progress; the flag then stops Run before it reads
				// results.
				queryEngine.Abort();
			}
			stopped = true;
		}
	}
}
