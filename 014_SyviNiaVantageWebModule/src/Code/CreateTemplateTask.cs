/*
 * Runs an analysis template as a one-shot background task and saves the result as one of the
 * user's analyses. `Process` opens every storage relevant to the login and reads the schema
 * summaries for the template. It hashes anonymous user columns with MD5 unless the user may
 * identify users, then executes an `AnalysisSchedule` under a date-range or caller-supplied
 * filter. The scheduled output is turned into an `AnalysisRoot` tree by the recursive
 * `PopulateFromAnalysisResult`, added to the user's analyses and committed. The new analysis Guid
 * feeds `PostExecPath`, and `Abort` stops a schedule that is still running.
 */
using System;
using System.Data;
using System.Web;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Database;
using SyviNia.Vantage.WebModule.Analysis;
using SyviNia.Vantage.WebModule.Reports;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Code
{
	public class CreateTemplateTask : WebOneShotTask
	{
		LoginInfo login;
		DateTime filterStart, filterEnd;
		string filterOverride = "";
		AnalysisTemplate template;
		AnalysisSchedule schedule;

		/// <summary>
		/// Starts at -1 so that the first read of `Position` returns 0.
		/// </summary>
		long position = -1;
		Guid analysisGuid = Guid.Empty;

		public CreateTemplateTask(LoginInfo login, DateTime filterStart, DateTime filterEnd, string filter, AnalysisTemplate template)
		{
			this.login = login;
			this.filterStart = filterStart;
			this.filterEnd = filterEnd;
			this.filterOverride = filter;
			this.template = template;
		}

		public override string Name
		{
			get
			{
				return "Creating Template Analysis";
			}
		}

		public override string Action
		{
			get
			{
				return "Preparing for analysis...";
			}
		}

		public override string PostExecPath
		{
			get
			{
				// `analysisGuid` stays `Guid.Empty` unless `Process` stored an analysis.
				return VantageWeb.VirtualPath("/Analysis/Default.aspx?id=" + analysisGuid.ToString());
			}
		}

		/// <summary>
		/// Each read moves the position forward by one. Once it passes `Size` (10) it wraps back to
		/// -1, so successive reads give 0 to 10, then -1, then 0 again.
		/// </summary>
		protected override long Position
		{
			get
			{
				position++;
				if (position > Size)
					position = -1;
				return position;
			}
		}

		protected override long Size
		{
			get
			{
				return 10;
			}
		}

		public override void Abort(Common.Organization.Person abortBy)
		{
			base.Abort(abortBy);
			// `schedule` is only set once `Process` has opened storages, so an earlier abort has
			// nothing to stop.
			if (schedule != null)
				schedule.Stop();
		}

		public override void Process()
		{
			// Setup storage access
			WebStorage[] w = VantageWeb.Storages.GetRelevantStorages(login);
			// The storage Guids are used both to open the storages and to record them on the
			// `AnalysisRoot`.
			Guid[] guids = new Guid[w.Length];
			for (int i = 0; i < w.Length; i++)
				guids[i] = w[i].Guid;
			Storage[] storages = VantageWeb.Storages.Open(guids);

			// Check credentials.
			if (storages != null && storages.Length > 0)
			{
				// Get schema summaries
				Summaries summaries = Summaries.Get(template.Schema);
				SummaryInfo[] converted = summaries.Keys;

				// Mask special user fields.
				if (!VantageWeb.HasPermission(login, "Identify Users"))
				{
					// When a column is anonymous, its expression is wrapped in MD5, so `[User]`
					// becomes `(MD5([User]))` and the analysis holds hashes instead of the raw
					// values.
					for (int i = 0; i < converted.Length; i++)
					{
						SummaryInfo col = converted[i];
						if (VantageWeb.IsAnonymousColumn(converted[i].Name))
							converted[i] = new SummaryInfo
											(
												col.Name,
												col.Description,
												string.Format("(MD5({0}))", col.Expression),
												col.Type,
												col.ImageName
											);
					}
				}

				// Gather information into root analysis format.
				SummaryInfo[] roots = SummaryInfo.Filter(converted, 0);
				AggregateInfo[] sums = summaries.Aggregates;

				// Run the report.
				schedule = new AnalysisSchedule(template.ID.DisplayName, template, "", "", false, storages);
				// `Active` is checked both before and after `Execute`, so an abort during a long
				// run stops the result from being saved.
				if (Active)
				{
					// To cut back on time, set the filter to allow the MD5() calculation to only use the past month or so.
					string filter;
					// A non-empty override filter replaces the date range. Otherwise the doubled
					// braces in the format string produce literal braces, and each date is written
					// as yyyy-MM-dd.
					if (filterOverride != "")
						filter = filterOverride;
					else
						filter = string.Format("(([DateTime.Date] >= {{{0:yyyy-MM-dd}}}) && ([DateTime.Date] <= {{{1:yyyy-MM-dd}}}))", filterStart, filterEnd);
					ScheduledTemplateOutput stt = schedule.Execute(null, filter);
					if (Active && stt != null)
					{
						// Set up analysis.
						AnalysisRoot result = new AnalysisRoot(template.ID.DisplayName, template.Schema, guids, FunctionParser.AddFiltersStrings(template.Root.GetFilterExpression(), filter, JoinOperator.And), roots, sums);

						// Generate complete analysis structure.
						PopulateFromAnalysisResult(result, result.RootPath, template.Root, (SyviNia.Reports.Analysis)stt, null);

						// Add analysis to users analysis.
						WebAnalysis webAnalysis = VantageWeb.Analyses.Add(login, result);
						// Recording the Guid here is what lets `PostExecPath` send the user to the
						// new analysis.
						analysisGuid = webAnalysis.Guid;
						VantageWeb.CommitAnalyses();
					}
				}
			}

			// Change the task.
			base.Process();
		}

		/// <summary>
		/// Walks the children of `templateNode`. For each result key matching `currentKey`, it adds
		/// a path level holding that child's data view and then recurses with that key, so deeper
		/// levels only take rows that belong to their parent's key. A null `currentKey` is treated
		/// as an empty key.
		/// </summary>
		void PopulateFromAnalysisResult(AnalysisRoot root, AnalysisPath path, AnalysisTemplateTreeNode templateNode, SyviNia.Reports.Analysis results, FieldValues currentKey)
		{
			if (currentKey == null)
				currentKey = new FieldValues();

			foreach (AnalysisTemplateTreeNode ttn in templateNode.Children)
			{
				// Retrieve result set for this result template child.
				ResultNodeHash result = results.GetNodeCollection(ttn);
				if (result == null)
					continue;

				// Itterate through result nodes.
				foreach (FieldValues key in result.Table.Keys)
				{
					// Is this the collection we are interested in.
					if (!ArraySupport.KeyMatch(currentKey.ToArray(), key.ToArray()))
						continue;

					// Special case handling.  When the special_case key is encountered, build a root table for that result template node.
					if (key.Values.Length == 1 && ((FieldValues)key.Values[0]).Values[0] is string && (string)((FieldValues)key.Values[0]).Values[0] == "special_case")
					{
						// A "special_case" key becomes a root table. The recursion keeps the same
						// path and a null key, so that node's children start unfiltered from the
						// root.
						DataView table = ((AnalysisNode)result.Table[key]).Element.DataTable.CreateView();
						root.RootTables.Add(ttn.Name, "", table, true);
						PopulateFromAnalysisResult(root, path, ttn, results, null);
						continue;
					}

					// Create new path for this sub node.
					AnalysisPath sub = (AnalysisPath)path.Clone();
					// The last `FieldValues` in the key names this level. IP addresses are
					// formatted with `IPHelper.SmoothOperator` and several values are joined, so
					// the values web01 and 80 give "web01, 80".
					FieldValues lastFields = (FieldValues)key.Values[key.Values.Length - 1];
					string pathString = "";
					if (lastFields.Values.Length == 1)
					{
						pathString = lastFields.Values[0].ToString();
						if (lastFields.Values[0] is System.Net.IPAddress)
							pathString = IPHelper.SmoothOperator((System.Net.IPAddress)lastFields.Values[0]);
					}
					else
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						foreach (object o in lastFields.Values)
						{
							if (o is System.Net.IPAddress)
								sb.Append(IPHelper.SmoothOperator((System.Net.IPAddress)o));
							else
								sb.Append(o.ToString());
							sb.Append(", ");
						}
						// Removes the trailing ", " that the loop adds after the final value.
						sb.Length -= 2;
						pathString = sb.ToString();
					}
					object[] lastFieldParameterValues = new object[lastFields.Values.Length];
					for (int i = 0; i < lastFields.Values.Length; i++)
						lastFieldParameterValues[i] = new FieldValues(lastFields.Values[i]);
					FieldValues parameterValues = new FieldValues(lastFieldParameterValues);
					// The new path segment is named after the parent template node and carries its
					// key expressions, with each value wrapped in its own `FieldValues`.
					sub.Add(templateNode.Name, pathString, templateNode.QueryDef.GetKeyExpressions(), parameterValues);

					// Get AnalysisLevel for this sub node.
					AnalysisLevel level = root[sub];
					// An existing level is reused, so sibling template children with the same path
					// add their views to one level.
					if (level == null)
					{
						level = new AnalysisLevel();
						root.Add(sub, level);
					}

					// This is a result table for a sub level.
					DataView view = ((AnalysisNode)result.Table[key]).Element.DataTable.CreateView();
					// The table's filter is replaced by the child's hit filter, in parentheses, or
					// cleared when that filter is empty.
					if (view.Table != null && view.Table is QueryDataTable)
					{
						((QueryDataTable)(view.Table)).Definition.Filter = "";
						if (ttn.HitFilter.Criteria.GetExpression() != "")
							((QueryDataTable)(view.Table)).Definition.Filter = "(" + ttn.HitFilter.Criteria.GetExpression() + ")";
					}

					level.Add(ttn.Name, "", view, true);

					PopulateFromAnalysisResult(root, sub, ttn, results, key);
				}
			}
		}
	}
}
