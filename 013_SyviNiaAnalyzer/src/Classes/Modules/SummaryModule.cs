/*
 * Starts summary analyses as background tasks, turns each finished task's tables into an
 * AnalysisRoot tree of levels and views, and serves the view the user has navigated to.
 * NewAnalysis runs either a recalled suspended result, an ad hoc query or a template analysis, and
 * the matching Add overload builds the tree from that task's output. Navigate sets the active
 * level, table, view and settings together, and the parameterless helpers, Export and
 * QuickFindText all read that shared selection. The path helpers turn chosen rows of a view into a
 * named AnalysisPath fragment for drilling down. AliasedQueryDataTable regroups a query table by
 * alias-resolved keys and sums the numeric columns of rows that merge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Properties;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Modules
{
	public class SummaryModule : Module
	{
		private SummaryModuleForm summaryForm;
		/// <summary>
		/// These four fields change only in Navigate, always together; activeSettings is null
		/// whenever activeTable is null.
		/// </summary>
		private AnalysisLevel activeLevel;
		private DataView activeView;
		private AnalysisTable activeTable;
		private SummarySettings activeSettings;

		public SummaryModule()
		{
			// The localizer is set here because the Add methods read their exception messages,
			// such as SummaryViewCountMismatch, from it.
			this.localizer = Analyzer.GetLocalizer("Modules.Summary");
			this.summaryForm = new SummaryModuleForm(this);
			Analyzer.Localize(this.summaryForm);
		}

		public override void Enter(Control host)
		{
			base.Enter(host);

			System.Diagnostics.Trace.WriteLine("Analysis dock entered.");
		}

		public override int GetImageIndex()
		{
			return Icons.Toolbar["ModuleSummaries"];
		}

		public override Image GetLargeImage()
		{
			return Properties.Resources.ModuleSummaries48;
		}

		public override ModuleForm GetModuleForm()
		{
			return this.summaryForm;
		}

		/// <summary>
		/// Replaces the static FilterUtils resolvers with ones built from the current Analyzer
		/// alias and profile lists, so filter expressions resolve against current data; NewAnalysis
		/// calls it before the wizard runs and again before any task starts.
		/// </summary>
		public void PrepareResolvers()
		{
			FilterUtils.Resolver = new AliasResolver(Analyzer.Aliases);
			FilterUtils.ProfileResolver = new FastProfiler(Analyzer.Profiles);
		}

		public void NewAnalysis()
		{
		    // The cast picks the Storage overload, because a bare null would also match
		    // NewAnalysis(AnalysisSettings).
		    NewAnalysis((Storage)null);
		}

		public void NewAnalysis(Storage defaultStorage)
		{
			CreateAnalysisWizalog clg = new CreateAnalysisWizalog(defaultStorage);

			this.PrepareResolvers();
			// Only a completed wizard stores LastAnalysis, starts the analysis and then commits
			// analyses; a cancelled wizard changes nothing.
			if (clg.Execute(Analyzer.MainForm))
			{
				AnalysisSettings settings = clg.CreateSettings();

				Analyzer.Settings.LastAnalysis = settings;

				this.NewAnalysis(settings);
				Analyzer.CommitAnalyses();
			}
		}

		/// <summary>
		/// Returns true only when the template uses fields missing from the storages and the user
		/// answers No, which tells the caller not to run; it returns false when validation passes
		/// or the user agrees to continue with defaults.
		/// </summary>
		bool MissingMemberPrompt(Storage[] storages, SyviNia.Common.Template template)
		{
			// The variable first receives the missing field list from Validate's out parameter,
			// then is reused for the full prompt text.
			string missingFieldString = "";

			if (!SyviNia.Analyzer.Classes.Tasks.MemberValidator.Validate(storages, template.Schema, template.GetUsedMembers(), out missingFieldString))
			{
				missingFieldString = "The selected template uses field(s) that do not exist in your storage. To resolve this, import your data into a new storage and ensure that the missing fields are selected for import.\n" +
					"\n" + "Missing Fields: " + missingFieldString + "\n" + "\nDefault/blank values will be used for the missing field(s) if you continue. Do you wish to continue generating this template analysis?";

				if (MessageBox.Show(missingFieldString, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Datastore analyses either recall a matching suspended result or run an ad hoc task;
		/// template analyses build a schedule and run after the missing-field prompt.
		/// </summary>
		public void NewAnalysis(AnalysisSettings settings)
		{
			this.PrepareResolvers();

			switch (settings.Type)
			{
				case AnalysisType.Datastore:
					TaskStorages storages;
					Storage defStorage = null;
					Summaries summaries;
					Table table;

					storages = settings.Storages;
					// A default storage is chosen only for a single-storage analysis; with several
					// storages defStorage stays null, so table and record are null and the recall
					// path is skipped.
					if (storages.Count == 1)
					{
						defStorage = Analyzer.Storages[storages[0]];
					}

					summaries = settings.Summaries;
					table = defStorage != null ? defStorage.GetTable(settings.Schema) : null;
					// Without a table, the field definitions are built from the schema alone, so
					// the comparison below still has a value.
					FieldDef[] tableDef = table == null ? FieldDef.Build(settings.Schema, null) : table.Fields;

					SuspendedAnalysisRecord record = defStorage != null ? SuspendedAnalysisRecord.GetRecord(defStorage, settings.Schema) : null;
					RecallSuspendedAnalysisTask suspendTask;

					// A suspended result is reused only if it covered every record (for example
					// 1000 processed of 1000), has equal field definitions, equal summaries in
					// full or filtered to level 0, equal aggregates and no filter; any mismatch
					// falls through to the ad hoc task.
					if (settings.UsePrecalc && table != null && record != null && record.ItemsProcessed == table.Records && FieldDef.Equals(record.Analysis.Fields, tableDef))
					{
						if (SummaryInfo.Equals(record.Analysis.Summaries, summaries.Keys) || SummaryInfo.Equals(record.Analysis.Summaries, SummaryInfo.Filter(summaries.Keys, 0)))
						{
							if (AggregateInfo.Equals(record.Analysis.Aggregates, summaries.Aggregates))
							{
								if ((settings.GetFilterExpression() == null || settings.GetFilterExpression() == ""))
								{
									suspendTask = new RecallSuspendedAnalysisTask(settings.Name, defStorage, settings.Schema, summaries.Keys, summaries.Aggregates);

									Analyzer.TaskManager.Run(suspendTask);

									// Returning here keeps the ad hoc task below from also
									// running.
									return;
								}
							}
						}
					}

					// The ad hoc task gets level-0 queries and summaries, the full key list and
					// the UpdatePrecalc flag.
					AdhocAnalysisTask task = new AdhocAnalysisTask(settings.Name, storages, settings.Schema, settings.GetFilterExpression(),
							summaries.CreateQueries(0), SummaryInfo.Filter(summaries.Keys, 0), summaries.Keys, summaries.Aggregates,
							settings.UpdatePrecalc);

					Analyzer.TaskManager.Run(task);

					break;

				case AnalysisType.Template:

					TaskStorages ts = settings.Storages;
					AnalysisTemplate template = (AnalysisTemplate)GlobalObject.GetTemplate(settings.Template);

					// The schedule receives the storages opened by OpenAll; the validation call
					// below opens them again separately.
					AnalysisSchedule schedule = new AnalysisSchedule(settings.Name, template.ID, "", "", false, ts.OpenAll());

					TaskStorages tstor = ts;

					AnalysisTask analysisTask = new TemplateAnalysisTask(settings.Name, settings.Schema, tstor, schedule, settings.Summaries, settings.GetFilterExpression());

					//Code that prompts member validator warning message to present
					//the nonexisting field(s) and warns user that default value will be used
					if (!MissingMemberPrompt(tstor.OpenAll(), template))
					{
						Analyzer.TaskManager.Run(analysisTask);
					}

					break;
			}
		}

		/// <summary>
		/// Pairs each default summary with the first unused level-0 recorded summary that has the
		/// same Expression, taking the task table at that index; the used flags stop one recorded
		/// summary from matching twice, and defaults with no match are dropped.
		/// </summary>
		public AnalysisRoot Add(RecallSuspendedAnalysisTask task)
		{
			if (task == null)
			{
				return null;
			}

			AnalysisRoot root = new AnalysisRoot(task.Title, task.Schema, new Guid[] { task.Storage.Info.Guid }, "", task.DefaultSummaries, task.DefaultAggregates);
			List<SummaryInfo> xsummaries = new List<SummaryInfo>();
			List<QueryDataTable> xtables = new List<QueryDataTable>();
			SummaryInfo[] ssummaries = SummaryInfo.Filter(task.Analysis.Summaries, 0);
			bool[] used = new bool[ssummaries.Length];

			// For example, defaults [A, B, A] against recorded [A, A] give A with table 0 and A
			// with table 1, and B is dropped.
			for (int i = 0; i < task.DefaultSummaries.Length; i++)
			{
				int index = -1;

				for (int j = 0; j < ssummaries.Length; j++)
				{
					if (!used[j] && ssummaries[j].Expression == task.DefaultSummaries[i].Expression)
					{
						index = j;
						used[j] = true;
						break;
					}
				}

				if (index != -1)
				{
					xsummaries.Add(ssummaries[index]);
					xtables.Add(task.Tables[index]);
				}
			}

			root.AddTables(xsummaries.ToArray(), xtables.ToArray());

			return root;
		}

		/// <summary>
		/// Accepts only a task with exactly one target path, whose Tables[0] holds one table per
		/// summary; a null task also reaches the exception below.
		/// </summary>
		public AnalysisRoot Add(AdhocAnalysisTask task)
		{
			if (task != null && task.Tables.Length == 1)
			{
				QueryDataTable[] tables = task.Tables[0];

				// Summaries and tables are paired by position, so unequal counts stop creation
				// instead of misaligning views.
				if (task.Summaries.Length != tables.Length)
				{
					throw new InvalidOperationException(localizer["SummaryViewCountMismatch"]);
				}

				AnalysisRoot root = new AnalysisRoot(task.Title, task.Schema, task.Storages.GetStorageGuids(), task.Filter, task.DefaultSummaries, task.Aggregates);

				root.AddTables(task.Summaries, tables);

				return root;
			}
			else
			{
				throw new InvalidOperationException(localizer["MultipleTargetPathsUnsupportedInCreation"]);
			}
		}

		/// <summary>
		/// Builds a root directly from stored parts; AddTables pairs summaries[i] with tables[i].
		/// </summary>
		public AnalysisRoot Add(string title, Type schema, Guid[] storages, string filter, SummaryInfo[] summaries, AggregateInfo[] aggregates, QueryDataTable[] tables)
		{
			AnalysisRoot root = new AnalysisRoot(title, schema, storages, filter, summaries, aggregates);

			root.AddTables(summaries, tables);

			return root;
		}

		/// <summary>
		/// Attaches the individual records view at the task's target path; if the root has no level
		/// there yet, one is created with its root and path set before adding. A null task is
		/// ignored.
		/// </summary>
		public void Add(IndividualRecordsTask task)
		{
			if (task != null)
			{
				AnalysisRoot root = task.TargetPath.Root;
				AnalysisLevel level = root[task.TargetPath];

				if (level == null)
				{
					level = new AnalysisLevel();
					level.Root = root;
					level.Path = task.TargetPath;

					root.Add(task.TargetPath, level);
				}

				level.Add(localizer.GetString("IndividualRecords"), localizer.GetString("IndividualRecordsDescription"), task.ResultTable.CreateView());
			}
		}

		/// <summary>
		/// The root filter is the template root's filter ANDed with the task filter, and the tree
		/// is then filled recursively from the template root; a null task or a non-Analysis output
		/// throws.
		/// </summary>
		public AnalysisRoot Add(TemplateAnalysisTask task)
		{
			if (task != null && task.Output is Analysis)
			{
				Analysis result = (Analysis)task.Output;
				AnalysisTemplate template = GlobalObject.GetAnalysisTemplate(result.TemplateID);
				AnalysisRoot root = new AnalysisRoot(task.Title, task.Schema, task.Storages.GetStorageGuids(), FunctionParser.AddFiltersStrings(template.Root.GetFilterExpression(), task.Filter, JoinOperator.And), task.DefaultSummaries.Keys, task.DefaultSummaries.Aggregates);

				this.PopulateFromAnalysisResult(root, root.RootPath, template, template.Root, result, null);

				return root;
			}

			throw new InvalidOperationException(localizer["TaskOutputNotAnalysis"]);
		}

		/// <summary>
		/// Walks the template tree depth first; for each child, every result key that KeyMatch
		/// accepts against currentKey becomes a view on a level whose path ends in that key's last
		/// group value, and the recursion passes the full key down as the next currentKey.
		/// </summary>
		private void PopulateFromAnalysisResult(AnalysisRoot root, AnalysisPath path, AnalysisTemplate template, AnalysisTemplateTreeNode templateNode, Analysis results, FieldValues currentKey)
		{
			if (currentKey == null)
			{
				// At the top level an empty key is used, so KeyMatch gets an empty array instead
				// of null.
				currentKey = new FieldValues(new object[0]);
			}

			foreach (AnalysisTemplateTreeNode child in templateNode.Children)
			{
				ResultNodeHash nodeSet = results.GetNodeCollection(child);

				if (nodeSet != null)
				{
					foreach (FieldValues key in nodeSet.Table.Keys)
					{
						if (ArraySupport.KeyMatch(currentKey.ToArray(), key.ToArray()))
						{
							// A single-element key whose first value is the string "special_case"
							// puts its table among the root tables rather than on a level, and the
							// recursion continues from the same path with no key.
							if (key.Values.Length == 1 && ((FieldValues)key.Values[0]).Values[0] is string && (string)((FieldValues)key.Values[0]).Values[0] == "special_case")
							{
								DataView view = ((AnalysisNode)nodeSet.Table[key]).Element.DataTable.CreateView();
								root.RootTables.Add(child.Name, "", view, true);

								this.PopulateFromAnalysisResult(root, path, template, child, results, null);
							}
							else
							{
								// The path is cloned so sibling keys each extend their own copy.
								AnalysisPath newPath = (AnalysisPath)path.Clone();
								// The last element of the key holds this level's group values;
								// earlier elements belong to parent levels.
								FieldValues path_key = (FieldValues)key.Values[key.Values.Length - 1];
								string path_str = "";

								if (path_key.Values.Length == 1)
								{
									path_str = path_key.Values[0].ToString();

									if (path_key.Values[0] is IPAddress)
										path_str = IPHelper.SmoothOperator((IPAddress)path_key.Values[0]);
								}
								else
								{
									// Multiple values are joined with ", ", so values web and 80
									// display as "web, 80".
									StringBuilder str = new StringBuilder();

									foreach (object o in path_key.Values)
									{
										if (o is IPAddress)
											str.Append(IPHelper.SmoothOperator((IPAddress)o));
										else
											str.Append(o.ToString());
										str.Append(", ");
									}

									str.Length -= 2;
									path_str = str.ToString();
								}

								// Each value is wrapped in its own one-element FieldValues, the
								// same shape GetPathValues builds with one FieldValues per key
								// column.
								object[] path_members = new object[path_key.Values.Length];

								for (int i = 0; i < path_key.Values.Length; i++)
								{
									path_members[i] = new FieldValues(new object[] { path_key.Values[i] });
								}

								FieldValues path_fv = new FieldValues(path_members);

								// The fragment is named after the parent template node and carries
								// that node's key expressions.
								newPath.Add(templateNode.Name, path_str, templateNode.QueryDef.GetKeyExpressions(), path_fv);

								// An existing level is reused, so several children under the same
								// key share one level.
								AnalysisLevel level = root[newPath];

								if (level == null)
								{
									level = new AnalysisLevel();
									root.Add(newPath, level);
								}

								DataView view = ((AnalysisNode)nodeSet.Table[key]).Element.DataTable.CreateView();
								level.Add(child.Name, "", view, true);

								this.PopulateFromAnalysisResult(root, newPath, template, child, results, key);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each target path i, tables[i][j] becomes the view for summaries[j] on a new level
		/// added to the source path's root.
		/// </summary>
		public void Add(AnalysisQueryTask task)
		{
			if (task != null)
			{
				for (int i = 0; i < task.TargetPaths.Length; i++)
				{
					AnalysisPath path = task.TargetPaths[i];
					QueryDataTable[] tables = task.Tables[i];
					AnalysisLevel level = new AnalysisLevel();

					level.Root = task.SourcePath.Root;

					for (int j = 0; j < task.Summaries.Length; j++)
					{
						level.Add(task.Summaries[j].Name, task.Summaries[j].Description, tables[j].CreateView());
					}

					task.SourcePath.Root.Add(path, level);
				}
			}
		}

		public override void Refresh()
		{
			base.Refresh();

			// The base refresh runs first, then the form redraws its graph.
			this.summaryForm.UpdateGraph();
		}

		public void Navigate()
		{
			this.Navigate(null, null, null);
		}

		/// <summary>
		/// Stores the selection shared by the Active properties and the parameterless helpers;
		/// Navigate() with no arguments clears it, and settings are taken from Force by table name
		/// only when a table is given.
		/// </summary>
		public void Navigate(AnalysisLevel level, AnalysisTable table, DataView view)
		{
			this.activeLevel = level;
			this.activeTable = table;
			this.activeView = view;
			this.activeSettings = table != null ? Analyzer.Settings.SummariesSettings.Force(table.Name) : null;
		}

		public void Export(string filename)
		{
			// Writes the active view as comma-separated text, so Navigate must have set a view
			// first.
			SyviNia.Common.Queries.QueryDataTable.Dump(this.ActiveView, filename, ',');
		}

		/// <summary>
		/// Removes summaries whose expression is a key of a path fragment fixed to a single value,
		/// since that grouping is already chosen by the drill-down. The loop runs backward so
		/// RemoveAt does not shift entries not yet visited.
		/// </summary>
		public SummaryInfo[] Exclude(SummaryInfo[] summaries, AnalysisPath path)
		{
			ArrayList result = new ArrayList(summaries);

			for (int i = result.Count - 1; i > -1; i--)
			{
				SummaryInfo info = (SummaryInfo)result[i];
				bool remove = false;

				foreach (AnalysisPathFragment fragment in path.Fragments)
				{
					// The OR keeps a summary marked once any fragment matches it.
					remove |= fragment.Values != null && fragment.Values.Values.Length > 0 && ((FieldValues)fragment.Values.Values[0]).Values.Length == 1 && fragment.ContainsKey(info.Expression);
				}

				if (remove)
				{
					result.RemoveAt(i);
				}
			}

			return (SummaryInfo[])result.ToArray(typeof(SummaryInfo));
		}

		/// <summary>
		/// Joins the key column values of one row with ", "; dates use the short date form, and
		/// IPAddress columns pass through IPHelper.SmoothOperator only when the cell really holds
		/// an IPAddress, so DBNull is appended as it is.
		/// </summary>
		private string GetPathName(DataView view, int index, int[] keyColumns)
		{
			StringBuilder str = new StringBuilder();

			for (int j = 0; j < keyColumns.Length; j++)
			{
				if (view.Table.Columns[keyColumns[j]].DataType == typeof(DateTime))
				{
					str.AppendFormat(((DateTime)view[index][keyColumns[j]]).ToShortDateString());
				}
				else if (view.Table.Columns[keyColumns[j]].DataType == typeof(IPAddress))
				{
					if (view[index][keyColumns[j]].GetType() == typeof(IPAddress))
					{
						str.Append(IPHelper.SmoothOperator((IPAddress)view[index][keyColumns[j]]));
					}
					else
					{
						str.Append(view[index][keyColumns[j]]);
					}
				}
				else
				{
					str.Append(view[index][keyColumns[j]]);
				}

				str.Append(", ");
			}

			str.Length -= 2;

			return str.ToString();
		}

		public string GetPathName(DataView view, int[] indexes)
		{
			StringBuilder str = new StringBuilder();
			// A table that is not a QueryDataTable gets new int[1], which names column 0; a query
			// with no key columns uses every column.
			int[] keyColumns = view.Table is QueryDataTable ? ((QueryDataTable)view.Table).Definition.GetKeyIndexes() : new int[1];

			if (keyColumns.Length == 0)
			{
				keyColumns = new int[view.Table.Columns.Count];

				for (int i = 0; i < keyColumns.Length; i++)
				{
					keyColumns[i] = i;
				}
			}

			// One row gives a plain name; several rows are parenthesized, so rows with keys a and
			// b give "(a, b)".
			if (indexes.Length == 1)
			{
				str.Append(this.GetPathName(view, indexes[0], keyColumns));
			}
			else
			{
				str.Append('(');

				for (int j = 0; j < indexes.Length; j++)
				{
					str.Append(this.GetPathName(view, indexes[j], keyColumns));

					if (j < indexes.Length - 1)
					{
						str.Append(", ");
					}
				}

				str.Append(')');
			}

			return str.ToString();
		}

		/// <summary>
		/// Returns the expressions of grouped columns; the aliased check comes first because
		/// AliasedQueryDataTable derives from QueryDataTable, and it wraps each expression as
		/// Alias("name", expr) with quotes in the alias escaped. Other tables give an empty array.
		/// </summary>
		public string[] GetPathKeys(DataView view)
		{
			ArrayList al = new ArrayList();

			if (view.Table is AliasedQueryDataTable)
			{
				AliasedQueryDataTable table = (AliasedQueryDataTable)view.Table;

				for (int i = 0; i < table.Definition.Columns.Count; i++)
				{
					if (table.Definition.Columns[i].Grouped)
					{
						al.Add(string.Format("Alias(\"{0}\", {1})", Function.Escape(table.Alias, "\""), table.Definition.Columns[i].Expression));
					}
				}
			}
			else if (view.Table is QueryDataTable)
			{
				QueryDataTable table = (QueryDataTable)view.Table;

				for (int i = 0; i < table.Definition.Columns.Count; i++)
				{
					if (table.Definition.Columns[i].Grouped)
					{
						al.Add(table.Definition.Columns[i].Expression);
					}
				}
			}

			return (string[])al.ToArray(typeof(string));
		}

		/// <summary>
		/// Collects one column's values across the chosen rows.
		/// </summary>
		private FieldValues GetPathValues(DataView view, int column, int[] indexes)
		{
			ArrayList path = new ArrayList();

			for (int j = 0; j < indexes.Length; j++)
			{
				path.Add(view[indexes[j]][column]);
			}

			return new FieldValues(path.ToArray());
		}

		/// <summary>
		/// Builds one FieldValues per key column, each holding that column's values over the chosen
		/// rows; key columns 0 and 1 with rows 3 and 4 give {{r3c0, r4c0}, {r3c1, r4c1}}.
		/// </summary>
		public FieldValues GetPathValues(DataView view, int[] indexes)
		{
			ArrayList keyValues = new ArrayList();
			int[] group_indexes;

			if (view.Table is AliasedQueryDataTable)
			{
				group_indexes = ((AliasedQueryDataTable)view.Table).Definition.GetKeyIndexes();
			}
			else if (view.Table is QueryDataTable)
			{
				group_indexes = ((QueryDataTable)view.Table).Definition.GetKeyIndexes();
			}
			else
			{
				group_indexes = new int[0];
			}

			for (int c = 0; c < group_indexes.Length; c++)
			{
				keyValues.Add(this.GetPathValues(view, group_indexes[c], indexes));
			}

			return new FieldValues(keyValues.ToArray());
		}

		/// <summary>
		/// Tables that are not query tables have no key expressions and give an empty array.
		/// </summary>
		public string[] GetKeyExpressions(DataView view)
		{
			if (view.Table is QueryDataTable)
			{
				return ((QueryDataTable)view.Table).Definition.GetKeyExpressions();
			}
			else if (view.Table is AliasedQueryDataTable)
			{
				return ((AliasedQueryDataTable)view.Table).Keys;
			}
			else
			{
				return new string[0];
			}
		}

		public string[] GetKeyDisplayNames(DataView view)
		{
			if (view.Table is QueryDataTable)
			{
				return ((QueryDataTable)view.Table).Definition.GetKeyDisplayNames();
			}
			else if (view.Table is AliasedQueryDataTable)
			{
				return ((AliasedQueryDataTable)view.Table).Keys;
			}
			else
			{
				return new string[0];
			}
		}

		/// <summary>
		/// This and the following parameterless helpers apply to ActiveView, so they depend on an
		/// earlier Navigate with a non-null view.
		/// </summary>
		public string[] GetKeyExpressions()
		{
			return this.GetKeyExpressions(this.ActiveView);
		}

		public string[] GetKeyDisplayNames()
		{
			return this.GetKeyDisplayNames(this.ActiveView);
		}

		public FieldValues GetPathValues(int[] indexes)
		{
			return this.GetPathValues(this.ActiveView, indexes);
		}

		public string[] GetPathKeys()
		{
			return this.GetPathKeys(this.ActiveView);
		}

		public string GetPathName(int[] indexes)
		{
			return this.GetPathName(this.ActiveView, indexes);
		}

		public AnalysisPath BuildPath(AnalysisPath basePath, string viewName, int index)
		{
			return this.BuildPath(basePath, viewName, this.ActiveView, index);
		}

		public AnalysisPath BuildPath(AnalysisPath basePath, string viewName, int[] indexes)
		{
			return this.BuildPath(basePath, viewName, this.ActiveView, indexes);
		}

		public AnalysisPath BuildPath(AnalysisPath basePath, string viewName, DataView view, int index)
		{
			return this.BuildPath(basePath, viewName, view, new int[1] { index });
		}

		/// <summary>
		/// A null base path gives null; otherwise the clone keeps basePath unchanged and receives
		/// one fragment with the view name, display name, key expressions and key values of the
		/// chosen rows.
		/// </summary>
		public AnalysisPath BuildPath(AnalysisPath basePath, string viewName, DataView view, int[] indexes)
		{
			if (basePath != null)
			{
				string name = this.GetPathName(view, indexes);
				string[] keys = this.GetPathKeys(view);
				FieldValues key = this.GetPathValues(view, indexes);
				AnalysisPath path = (AnalysisPath)basePath.Clone();

				path.Add(viewName, name, keys, key);

				return path;
			}

			return null;
		}

		/// <summary>
		/// Derived from the active level, so it is null until Navigate sets one.
		/// </summary>
		public AnalysisRoot ActiveAnalysis
		{
			get
			{
				if (this.activeLevel != null)
				{
					return this.activeLevel.Root;
				}
				else
				{
					return null;
				}
			}
		}

		public AnalysisPath ActivePath
		{
			get
			{
				if (this.activeLevel != null)
				{
					return this.activeLevel.Path;
				}
				else
				{
					return null;
				}
			}
		}

		public AnalysisLevel ActiveLevel
		{
			get
			{
				return this.activeLevel;
			}
		}

		public DataView ActiveView
		{
			get
			{
				return this.activeView;
			}
		}

		public AnalysisTable ActiveTable
		{
			get
			{
				return this.activeTable;
			}
		}

		public SummarySettings ActiveSettings
		{
			get
			{
				return this.activeSettings;
			}
		}

		/// <summary>
		/// The getter recovers the search text from RowFilter, the setter writes a LIKE filter with
		/// the text escaped.
		/// </summary>
		public string QuickFindText
		{
			get
			{
				string filter = this.activeView.RowFilter;

				if (filter != null && filter != "")
				{
					// Every clause uses the same pattern, so reading the last quoted pattern is
					// enough.
					int end = filter.LastIndexOf('\'');
					int start = end - 1;

					while (start >= 0 && filter[start] != '\'')
					{
						// A ']' ends an escape such as "[']", so the scan skips two more
						// characters and an escaped quote is not taken as the opening delimiter.
						if (filter[start] == ']')
						{
							start -= 2;
						}

						start--;
					}

					start++;

					// For the filter '*a[']b*', the substring is *a[']b*, trimming gives a[']b,
					// and unescaping gives a'b.
					filter = filter.Substring(start, end - start).Trim('*');

					return this.QuickFindUnescape(filter);
				}
				else
				{
					return "";
				}
			}
			set
			{
				if (this.ActiveView != null)
				{
					if (value == null || value == "")
					{
						this.ActiveView.RowFilter = "";
					}
					else
					{
						if (this.ActiveView.Table is QueryDataTable)
						{
							StringBuilder filter = new StringBuilder();
							QueryDataTable table = (QueryDataTable)this.ActiveView.Table;

							// Each grouped column gets a string-converted LIKE clause joined with
							// "or"; with columns Host and Port and the value 10, both must contain
							// 10 only in one of them for a row to match.
							for (int i = 0; i < table.Columns.Count; i++)
							{
								DataColumn column = table.Columns[i];

								if (table.Definition.Columns[i].Grouped)
								{
									filter.Append("Convert([");
									filter.Append(column.ColumnName);
									filter.Append("], 'System.String') like '*");
									filter.Append(this.QuickFindEscape(value));
									filter.Append("*' or ");
								}
							}

							// With no grouped columns the builder stays empty, and the existing
							// filter is left as it is.
							if (filter.Length > 4)
							{
								filter.Length -= 4; // Trim the last " or "

								this.ActiveView.RowFilter = filter.ToString();
							}
						}
						else
						{
							// Non-query tables search only their first column.
							this.ActiveView.RowFilter = string.Format("Convert([{0}], 'System.String') like '*{1}*'",
								this.ActiveView.Table.Columns[0].ColumnName, this.QuickFindEscape(value));
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps each character in the list in brackets so the LIKE pattern treats it as a literal;
		/// for example 50% becomes 50[%].
		/// </summary>
		private string QuickFindEscape(string input)
		{
			StringBuilder escaped = new StringBuilder();
			char[] pattern = new char[] { '\n', '\t', '\r', '~',
				                            '(', ')', '#', '\\', '/', '=', '>', '<', '+', '-', '*', '%', '&', '|', '^', '\'', '\"', '[', ']'};

			for (int i = 0; i < input.Length; i++)
			{
				if (Array.IndexOf(pattern, input[i]) > -1)
				{
					escaped.Append('[');
					escaped.Append(input[i]);
					escaped.Append(']');
				}
				else
				{
					escaped.Append(input[i]);
				}
			}

			return escaped.ToString();
		}

		private string QuickFindUnescape(string input)
		{
			StringBuilder unescaped = new StringBuilder();

			for (int i = 0; i < input.Length; i++)
			{
				// A '[' with at least two characters after it is replaced by the next character
				// and the closing bracket is skipped; a '[' among the last two characters is kept
				// as it is.
				if (input[i] == '[' && i < input.Length - 2)
				{
					unescaped.Append(input[i + 1]);
					i += 2;
				}
				else
				{
					unescaped.Append(input[i]);
				}
			}

			return unescaped.ToString();
		}

	}

	/// <summary>
	/// Query table whose grouped columns hold alias-resolved values; Keys keeps the source key
	/// expressions and Alias the alias name, both read by the path and key helpers.
	/// </summary>
	public class AliasedQueryDataTable : QueryDataTable
	{
		private string[] keys;
		private string alias;

		public AliasedQueryDataTable(string alias, string[] keys, QueryDefinition definition)
			: base(definition)
		{
			this.alias = alias;
			this.keys = keys;
		}

		public string[] Keys
		{
			get
			{
				return this.keys;
			}
		}

		public string Alias
		{
			get
			{
				return this.alias;
			}
		}

		/// <summary>
		/// Copies a query table into one keyed by alias-resolved values of its grouped columns;
		/// source rows that resolve to the same key merge into one row. For example, hosts A and B
		/// that both resolve to Servers, with counts 3 and 4, become one Servers row with count 7.
		/// </summary>
		public static AliasedQueryDataTable Apply(string alias, QueryDataTable sourceTable)
		{
			if (sourceTable == null)
			{
				throw new ArgumentNullException("sourceTable");
			}

			AliasedQueryDataTable result = new AliasedQueryDataTable(alias, sourceTable.Definition.GetKeyExpressions(), sourceTable.Definition);
			AliasAccess aliasAccess = new AliasResolver(Analyzer.Aliases)[alias];

			// Both arrays are sized by the grouping count; guardian fills them in column order.
			DataColumn[] groupedColumns = new DataColumn[sourceTable.Definition.Columns.GetGroupingCount()];
			DataColumn[] pkColumns = new DataColumn[sourceTable.Definition.Columns.GetGroupingCount()];
			int guardian = 0;

			for (int i = 0; i < sourceTable.Columns.Count; i++)
			{
				if (sourceTable.Definition.Columns[i].Grouped)
				{
					groupedColumns[guardian] = sourceTable.Columns[i];
					// Grouped columns are string-typed in the result whatever their source type.
					result.Columns.Add(sourceTable.Columns[i].ColumnName, typeof(string));
					pkColumns[guardian] = result.Columns[result.Columns.Count - 1];
					guardian++;
				}
				else
				{
					result.Columns.Add(sourceTable.Columns[i].ColumnName, sourceTable.Columns[i].DataType);
				}
			}

			// The primary key over the grouped columns lets Rows.Contains and Rows.Find locate the
			// merge target by aliased key.
			result.PrimaryKey = pkColumns;

			foreach (DataRow row in sourceTable.Rows)
			{
				object[] keys = new object[groupedColumns.Length];
				object[] aliased_keys = new object[groupedColumns.Length];

				for (int i = 0; i < groupedColumns.Length; i++)
				{
					object value = row[groupedColumns[i]];

					keys[i] = value.ToString();
					aliased_keys[i] = aliasAccess.Resolve(value);
				}

				// An existing row with the same aliased key absorbs this row.
				if (result.Rows.Contains(aliased_keys))
				{
					DataRow destRow = result.Rows.Find(aliased_keys);

					for (int i = 0; i < sourceTable.Columns.Count; i++)
					{
						if (!sourceTable.Definition.Columns[i].Grouped)
						{
							// Only TimeSpan, float, int and long values are summed; a DBNull
							// destination takes the source value, and other types keep the first
							// row's value.
							if (row[i] is TimeSpan)
							{
								destRow[i] = destRow[i] is DBNull ? row[i] : (TimeSpan)destRow[i] + (TimeSpan)row[i];
							}
							else if (row[i] is float)
							{
								destRow[i] = destRow[i] is DBNull ? row[i] : (float)destRow[i] + (float)row[i];
							}
							else if (row[i] is int)
							{
								destRow[i] = destRow[i] is DBNull ? row[i] : (int)destRow[i] + (int)row[i];
							}
							else if (row[i] is long)
							{
								destRow[i] = destRow[i] is DBNull ? row[i] : (long)destRow[i] + (long)row[i];
							}
						}
						else if (destRow[i] == null)
						{
							destRow[i] = row[i];
						}
					}
				}
				else
				{
					// A new key adds a row in the source column order.
					DataRow destRow = result.NewRow();
					int k = 0;

					for (int i = 0; i < sourceTable.Columns.Count; i++)
					{
						// Grouped columns take the aliased keys in order; every other column is
						// copied from the source row as it is.
						destRow[i] = sourceTable.Definition.Columns[i].Grouped ? aliased_keys[k++] : row[i];
					}

					result.Rows.Add(destRow);
				}
			}

			return result;
		}
	}
}
