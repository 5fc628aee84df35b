/*
 * Runs long web jobs on their own threads and keeps a shared, locked list of the ones still
 * running. WebTaskManager.Queue wraps a WebTask in a WebTaskExecutor, subscribes to its Finish
 * event, adds it to the list and starts its thread; Finish removes it again. The executor drives
 * each task through Prepare, Open, a Process loop while Active, and Close, then records the Result
 * and State, or the caught exception. WebOneShotTask limits that loop to a single Process call,
 * which subclasses use to build an analysis, drill into one, collate stored reports into a
 * session-held dynamic report, or trim the application log. Three tasks pass Abort on to their
 * running query engine or collator, and long steps recheck Active or Aborted afterwards so that
 * partial results are not published.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Threading;
using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SyviNia.Vantage.WebModule.Code
{
	/// <summary>
	/// Tracks only unfinished executors: each one leaves the list when its Finish event fires, so
	/// Snapshot and StopAll never see completed tasks.
	/// </summary>
	public class WebTaskManager
	{
		/// <summary>
		/// The list is both the store and the lock object. The Finish handler runs on each
		/// executor's own thread, so every access goes through lock(tasks).
		/// </summary>
		private List<WebTaskExecutor> tasks;

		public WebTaskManager()
		{
			tasks = new List<WebTaskExecutor>();
		}

		/// <summary>
		/// The executor is added before Start, so a task that ends at once still finds itself in
		/// the list to remove; its Finish handler blocks on the lock until Queue returns. owner
		/// must be non-null, but owner.User may be null: the log shows "Unknown" and the task's
		/// Owner becomes null.
		/// </summary>
		public WebTaskExecutor Queue(LoginInfo owner, WebTask task)
		{
			lock (tasks)
			{
				VantageWeb.Log(LogLevel.Info, "Task Manager is queueing task '{0}' owned by '{1}'", task.Name, owner.User != null ? owner.User.Name : "Unknown");
				WebTaskExecutor executor = new WebTaskExecutor(task);
				executor.Finish += executor_Finish;
				executor.Task.Owner = owner.User;
				tasks.Add(executor);
				executor.Start();
                Trace.WriteLine(string.Format("Task queued with thread name '{0}'", executor.Thread.Name));
				return executor;
			}
		}

		/// <summary>
		/// Takes the LoginInfo stored under the session key "Login". It stores the task under
		/// "ActiveTask" before redirecting, because Response.Redirect(string) ends the response, so
		/// nothing after that call runs. A missing login makes Queue throw when it reads
		/// owner.User.
		/// </summary>
		public void QueueAndMonitor(HttpResponse Response, System.Web.SessionState.HttpSessionState Session, WebTask task)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			Queue(login, task);

			Session["ActiveTask"] = task;
			Response.Redirect(VantageWeb.VirtualPath("/TaskMonitor.aspx"));
		}

		/// <summary>
		/// Copies each running task into a WebTaskSnapshot under the lock, so callers get a fixed
		/// array rather than the live list; it is empty when nothing is running.
		/// </summary>
		public WebTaskSnapshot[] Snapshot()
		{
			lock (tasks)
			{
				WebTaskSnapshot[] output = new WebTaskSnapshot[tasks.Count];
				for (int i = 0; i < output.Length; i++)
				{
					output[i] = new WebTaskSnapshot(tasks[i].Task);
				}
				return output;
			}
		}

		/// <summary>
		/// Raised on the executor's thread at the very end of Execute, after the task's State is
		/// already Stopped.
		/// </summary>
		private void executor_Finish(object sender, EventArgs e)
		{
			WebTaskExecutor executor = (WebTaskExecutor)sender;
			lock (tasks)
			{
				tasks.Remove(executor);
			}
		}

		/// <summary>
		/// Only signals each task to abort; the tasks stay listed until their threads notice,
		/// finish and raise Finish. Holding the lock keeps Finish handlers from removing items
		/// while the foreach runs.
		/// </summary>
		public void StopAll(SyviNia.Common.Organization.Person abortBy)
		{
			lock (tasks)
			{
				foreach (WebTaskExecutor task in tasks)
				{
					task.Task.Abort(abortBy);
				}
			}
		}
	}

	/// <summary>
	/// Runs one WebTask on one dedicated thread and reports completion through Finish.
	/// </summary>
	public class WebTaskExecutor
	{
        private WebTask task;
		private Thread thread;

		public WebTask Task
		{
			get { return task; }
		}

        public Thread Thread
        {
            get { return thread; }
        }

		public WebTaskExecutor(WebTask task)
		{
			this.task = task;
		}

		/// <summary>
		/// State is set to Queued before the thread starts, and it only changes to Running once
		/// Prepare succeeds on that thread. The thread name is a GUID in "N" format (32 hex
		/// digits), which Queue writes to the trace.
		/// </summary>
		public void Start()
		{
			task.State = WebTaskState.Queued;
			thread = new Thread(new ThreadStart(Execute));
			thread.Name = Guid.NewGuid().ToString("N");
			thread.Start();
		}

		/// <summary>
		/// The order is fixed: Prepare, Running, Open, Process while Active, then Close. Result is
		/// Interrupted if Aborted is set and Success otherwise. An exception from any step skips
		/// the remaining steps, including Close, and records LastError, Failed and Stopped. In both
		/// cases Finish is raised after State is Stopped.
		/// </summary>
		public void Execute()
		{
			try
			{
				task.Prepare();
				task.State = WebTaskState.Running;

				task.Open();
				// Active is read before every Process call. For example, WasteTimeTask leaves the
				// loop after 100 calls, and WebOneShotTask after one.
				while (task.Active)
				{
					task.Process();
				}
				task.Close();
				task.Result = task.Aborted ? WebTaskResult.Interrupted : WebTaskResult.Success;
				task.State = WebTaskState.Stopped;
			}
			catch (Exception ex)
			{
				task.LastError = ex;
				task.Result = WebTaskResult.Failed;
				task.State = WebTaskState.Stopped;
			}

			if (Finish != null)
				Finish(this, EventArgs.Empty);
		}

		public event EventHandler Finish;
	}

	/// <summary>
	/// Counts from 0 to 100 with a one-second pause per step, about 100 seconds in all; Action
	/// shows, for example, "Wasting time 5 of 100...".
	/// </summary>
	public class WasteTimeTask : WebTask
	{
        private int position;
		private int total;

		public override string Name
		{
			get { return "Waste Time"; }
		}

		public override string Action
		{
			get { return string.Format("Wasting time {0} of {1}...", position, total); }
		}

        public override string PostExecPath
        {
            get { return VantageWeb.VirtualPath("/Denied.aspx"); }
        }

		protected override long Position
		{
			get { return position; }
		}

		protected override long Size
		{
			get { return total; }
		}

		public override void Open()
		{
			position = 0;
			total = 100;
		}

		/// <summary>
		/// Because the executor checks Active between calls, an abort takes effect within about one
		/// sleep, roughly a second.
		/// </summary>
		public override void Process()
		{
			position++;
			Thread.Sleep(1000);
		}

		public override void Close()
		{
			position = 0;
			total = 0;
		}

		/// <summary>
		/// Before Open both counters are zero, so the task is inactive. After Open, 100 Process
		/// calls raise position to 100 and end the loop. Close zeroes both, so progress afterwards
		/// reads 0 of 0.
		/// </summary>
		public override bool Active
		{
			get { return base.Active && position < total; }
		}
	}
    
    /// <summary>
    /// Open clears done and Process sets it, so the executor calls Process once unless base.Active
    /// is already false. Subclasses do their work in Process and must call base.Process() on every
    /// exit path, early returns included; otherwise done stays false and Process runs again.
    /// </summary>
    public abstract class WebOneShotTask : WebTask
	{
		private bool done;

		public override bool Active
		{
			get { return base.Active && !done; }
		}

		public override void Open()
		{
			done = false;
		}

		public override void Process()
		{
			done = true;
		}

		public override void Close()
		{
		}
    }

    /// <summary>
    /// Builds a new analysis for one schema over the storages relevant to the login, filtered by a
    /// date range or an explicit filter, stores it, and keeps its Guid for PostExecPath.
    /// </summary>
    public class CreateAnalysisTask : WebOneShotTask
    {
        private LoginInfo login;
        private Type schema;
        private DateTime filterStart;
        private DateTime filterEnd;
        /// <summary>
        /// An empty string means the date-range filter is built from filterStart and filterEnd.
        /// </summary>
        private string filterOverride = "";
        /// <summary>
        /// Stays Guid.Empty unless Process stores an analysis, so after an abort, a failure or a
        /// missing schema, PostExecPath carries the empty Guid.
        /// </summary>
        private Guid analysisGuid = Guid.Empty;
        private SyviNia.Common.Queries.QueryEngine engine;

        public CreateAnalysisTask(LoginInfo login, Type schema, DateTime filterStart, DateTime filterEnd, string filter)
		{
            this.login = login;
			this.schema = schema;
			this.filterStart = filterStart;
			this.filterEnd = filterEnd;
            this.filterOverride = filter;
		}

		public override string Name
		{
			get { return "Create Analysis"; }
		}

		/// <summary>
		/// Size is -1 whenever no engine exists, both before the query starts and after Process
		/// clears it, so those periods show the preparing text.
		/// </summary>
		public override string Action
		{
			get
			{
				if (Size == -1)
					return "Preparing for analysis...";
				else
					return string.Format("Processing record {0:n0} of {1:n0}", Position, Size);
			}

		}

        public override string PostExecPath
        {
            get { return VantageWeb.VirtualPath("/Analysis/Default.aspx?id=" + analysisGuid.ToString()); }
        }

		/// <summary>
		/// Reads progress live from the engine, so a page on another thread sees it advance; -1 for
		/// Size marks "no engine".
		/// </summary>
		protected override long Position
		{
            get { return engine == null ? 0 : engine.Position; }
		}

		protected override long Size
		{
            get { return engine == null ? -1 : engine.Size; }
		}

		/// <summary>
		/// Marks the task aborted, then tells the engine to stop so that Execute returns early;
		/// Process then sees Active as false and stores nothing.
		/// </summary>
		public override void Abort(SyviNia.Common.Organization.Person abortBy)
		{
			base.Abort(abortBy);

			if (engine != null)
				engine.Abort();
		}

        /// <summary>
        /// When the schema is its own base schema, the members come from the first storage that
        /// lists any included members, and later storages are ignored. Otherwise the result is the
        /// names from FieldDef.LowestCommon across all storages, and any error is rethrown as
        /// InvalidOperationException. A null base schema takes the second path. The result is
        /// sorted, and it is empty if no storage lists members.
        /// </summary>
        private string[] GetAvailableMembers(SyviNia.Database.Storage[] storages, Type schema)
        {
            List<string> members = new List<string>();

            Type baseType = SyviNia.Loader.Info.GetBaseSchema(schema);
            if (baseType != null && schema.Equals(baseType))
            {
                for (int i = 0; i < storages.Length; i++)
                {
                    string[] included = storages[i].GetIncludedMembers(schema);
                    if (included.Length > 0)
                    {
                        members.AddRange(included);
                        break;
                    }
                }
            }
            else
            {
                try
                {
                    foreach (SyviNia.Database.FieldDef fieldDef in SyviNia.Database.FieldDef.LowestCommon(storages, schema))
                    {
                        members.Add(fieldDef.Name);
                    }
                }
                catch
                {
                    throw new InvalidOperationException("Unable to open one or more of your listed storages.");
                }
            }

            members.Sort();
            return members.ToArray();
        }

        public override void Process()
        {
            engine = null;

            VantageWeb.Log(LogLevel.Info, "Starting Analysis");

            // The guid array is kept in the analysis root, and AnalysisDrillTask reopens
            // root.Storages, so later drilldowns read the same storages.
            WebStorage[] webStorages = VantageWeb.Storages.GetRelevantStorages(login);
            Guid[] guids = new Guid[webStorages.Length];
            for (int i = 0; i < webStorages.Length; i++)
                guids[i] = webStorages[i].Guid;

            SyviNia.Database.Storage[] storages = VantageWeb.Storages.Open(guids);

            // With no schema or no opened storage, nothing is built, and the task still completes
            // normally.
            if (schema != null && storages != null && storages.Length > 0)
            {
                SyviNia.Common.Queries.Summaries summaries = SyviNia.Common.Queries.Summaries.Get(schema, GetAvailableMembers(storages, schema), false, false);
                SyviNia.Common.Queries.SummaryInfo[] initialDimensions = summaries.Keys;
                SyviNia.Common.Queries.AggregateInfo[] aggregates = summaries.Aggregates;

                // if we do not have the Identify Users permission, then recalc md5 of
                if (!VantageWeb.HasPermission(login, "Identify Users"))
                {
                    // Each column that VantageWeb.IsAnonymousColumn reports is replaced in the
                    // array by a copy whose expression is wrapped, so an expression X becomes
                    // "(MD5(X))". The array is later stored in the root, so drilldowns inherit the
                    // hashed expressions.
                    for (int i = 0; i < initialDimensions.Length; i++)
                    {
                        SyviNia.Common.Queries.SummaryInfo summaryInfo = initialDimensions[i];
                        if (VantageWeb.IsAnonymousColumn(initialDimensions[i].Name))
                            initialDimensions[i] = new SyviNia.Common.Queries.SummaryInfo(summaryInfo.Name, summaryInfo.Description, string.Format("(MD5({0}))", summaryInfo.Expression), summaryInfo.Type, summaryInfo.ImageName);
                    }
                }

                // Level 0 selects the top-level dimensions; AnalysisDrillTask calls the same
                // filter with subPath.Level.
                SyviNia.Common.Queries.SummaryInfo[] dimensions = SyviNia.Common.Queries.SummaryInfo.Filter(initialDimensions, 0);
                SyviNia.Common.Queries.AggregateInfo[] measures = aggregates;

                // sequential semihierarchal version.
                engine = new SyviNia.Common.Queries.QueryEngine(schema);
                engine.Queries.Add(SyviNia.Common.Queries.Summaries.CreateQueries(schema, dimensions, measures, 0));

                string filter;

                // For a range, the filter is [DateTime.Date] >= start && <= end, with each date
                // written as yyyy-MM-dd between literal braces (the doubled {{ }} in the format
                // string). When start equals end, it collapses to a single equality test.
                if (filterOverride != "")
                {
                    filter = filterOverride;
                }
                else
                {
                    filter = string.Format("(([DateTime.Date] >= {{{0:yyyy-MM-dd}}}) && ([DateTime.Date] <= {{{1:yyyy-MM-dd}}}))", filterStart, filterEnd);
                    if (filterStart == filterEnd)
                        filter = string.Format("(([DateTime.Date] = {{{0:yyyy-MM-dd}}}))", filterStart);
                }

                VantageWeb.Log(LogLevel.Debug, "Analysis info. Schema: " + SyviNia.Loader.Info.GetSchemaName(schema) + ", Filter: " + filter);

                //same as trend.
                using (SyviNia.Database.MultiStorageMultiTableReader mstmr = new SyviNia.Database.MultiStorageMultiTableReader(storages, schema, filter))
                    engine.Execute(mstmr);

                // Active is checked again after each long step, so an abort during execution or
                // result gathering skips storing a partial analysis.
                if (Active)
                {
                    VantageWeb.Log(LogLevel.Info, "Gathing Analysis results");
                    // get query results
                    SyviNia.Common.Queries.QueryDataTableCollection data = engine.GetResults();

                    if (Active)
                    {
                        // The name is the schema name followed by the date range, or by the single
                        // date when start equals end.
                        string name = string.Format("{2} ({0:yyyy-MM-dd} to {1:yyyy-MM-dd})", filterStart, filterEnd, SyviNia.Loader.Info.GetSchemaName(schema));
                        if (filterStart == filterEnd)
                            name = string.Format("{1} ({0:yyyy-MM-dd})", filterStart, SyviNia.Loader.Info.GetSchemaName(schema));

                        VantageWeb.Log(LogLevel.Debug, "Creating Analysis root with schema and date enforement filter: " + name);

                        // build analysis structure
                        SyviNia.Common.AnalysisRoot root = new SyviNia.Common.AnalysisRoot(name, schema, guids, filter, initialDimensions, aggregates);
                        root.AddTables(dimensions, data.ToArray());

                        // Adds the analysis under the login and persists it with CommitAnalyses;
                        // its Guid becomes the target of PostExecPath.
                        WebAnalysis analysis = VantageWeb.Analyses.Add(login, root);
                        analysisGuid = analysis.Guid;
                        VantageWeb.CommitAnalyses();
                    }
                }
            }

            // Clearing engine returns Position and Size to 0 and -1.
            engine = null;

            VantageWeb.Log(LogLevel.Info, "Analysis complete");
            base.Process();
        }
    }

    /// <summary>
    /// Adds one sub-level at subPath to an existing analysis and inserts a matching node into the
    /// state tree. stage drives progress: 1 means preparing, 2 querying, 3 building views, and 0
    /// idle.
    /// </summary>
    public class AnalysisDrillTask : WebOneShotTask
    {
        private Guid analysisGuid;
        private AnalysisState state;
        private string sourceTableName;
        /// <summary>
        /// Combined with the path expression using And; an empty value leaves the path filter
        /// alone.
        /// </summary>
        public String TemplateFilter = "";

        private SyviNia.Common.AnalysisPath subPath;
        private SyviNia.Common.AnalysisLevel subLevel;
        private SyviNia.Common.Queries.SummaryInfo[] summaryInfo;

        private int stage;
        private SyviNia.Common.Queries.QueryEngine engine;

        public AnalysisDrillTask(Guid analysisGuid, AnalysisState state, string sourceTableName, SyviNia.Common.AnalysisPath subPath, SyviNia.Common.AnalysisLevel subLevel, SyviNia.Common.Queries.SummaryInfo[] summaryInfo)
        {
            this.analysisGuid = analysisGuid;
            this.state = state;
            this.sourceTableName = sourceTableName;
            this.subPath = subPath;
            this.subLevel = subLevel;
            this.summaryInfo = summaryInfo;
        }

        public override string Name
        {
            get { return "Drilldown Analysis"; }
        }

		/// <summary>
		/// Shows the drill path on the first line and the stage text on the second.
		/// </summary>
		public override string Action
		{
            get 
            {
                string stageText;

                switch (stage)
                {
                    case 1:
                        stageText = "Preparing for drilldown...";
                        break;
                    case 2:
                        stageText = Size == -1 ? "Starting drilldown..." : string.Format("Processing record {0:n0} of {1:n0}", Position, Size);
                        break;
                    case 3:
                        stageText = "Generating views...";
                        break;
                    default:
                        stageText = "";
                        break;
                }

                return subPath.ToString() + "\n" + stageText;
            }

		}

        public override string PostExecPath
        {
            get { return VantageWeb.VirtualPath("/Analysis/Default.aspx?id=" + analysisGuid.ToString()); }
        }

		/// <summary>
		/// In stage 3 progress reads 1 of 1, so the monitor shows the query as complete while views
		/// are built.
		/// </summary>
		protected override long Position
		{
			get { return stage == 3 ? 1 : (engine == null ? 0 : engine.Position); }
		}

		protected override long Size
		{
			get { return stage == 3 ? 1: (engine == null ? -1 : engine.Size); }
		}

		public override void Abort(SyviNia.Common.Organization.Person abortBy)
		{
			base.Abort(abortBy);

			if (engine != null)
				engine.Abort();
		}

		public override void Process()
		{
            stage = 1;

            SyviNia.Common.AnalysisRoot root = state.Root;

            // The dimensions start from the root's default summaries, pass through
            // AnalysisHelper.Exclude for this path, and are then filtered to subPath.Level, so the
            // query runs at the depth being drilled into.
            SyviNia.Common.Queries.SummaryInfo[] removedKeys = AnalysisHelper.Exclude(root.DefaultSummaries, subPath);
            SyviNia.Common.Queries.SummaryInfo[] dimensions = SyviNia.Common.Queries.SummaryInfo.Filter(removedKeys, subPath.Level);

            // Opens the storages whose guids were recorded when the analysis was created.
            SyviNia.Database.Storage[] storages = VantageWeb.Storages.Open(root.Storages);
            SyviNia.Common.Queries.AggregateInfo[] measures = root.DefaultAggregates;

            engine = new SyviNia.Common.Queries.QueryEngine(root.Schema);
            engine.Queries.Add(SyviNia.Common.Queries.Summaries.CreateQueries(root.Schema, dimensions, measures, subPath.Level));

            stage = 2;

            string filter = subPath.GetExpression();
            filter = SyviNia.Common.FunctionParser.AddFiltersStrings(TemplateFilter, filter, SyviNia.Common.JoinOperator.And);

            using (SyviNia.Database.MultiStorageMultiTableReader mstmr = new SyviNia.Database.MultiStorageMultiTableReader(storages, root.Schema, filter))
            {
                engine.Execute(mstmr);
            }

            stage = 3;

            if (Active)
            {
                SyviNia.Common.Queries.QueryDataTableCollection data = engine.GetResults();
                if (Active)
                {
                    // Each result table data[i] is assumed to line up by index with dimensions[i],
                    // and each becomes a named view in the new level.
                    for (int i = 0; i < dimensions.Length; i++)
                        subLevel.Add(dimensions[i].Name, dimensions[i].Description, data[i].CreateView());

                    // The level is added to the root before the tree lookup, so if no target node
                    // is found the root already holds it when the exception marks the task Failed.
                    state.Root.Add(subPath, subLevel);


                    // The target is the child named sourceTableName under the node at the parent
                    // path. The new node gets a fresh GUID string as its id, and BuildLevel fills
                    // it from subLevel.
                    AnalysisStateNode parent = state.Tree.ByPath(subPath.Parent);
                    if (parent != null)
                        parent = parent.Find(sourceTableName);
                    if (parent != null)
                    {
                        AnalysisStateNode node = new AnalysisStateNode(subPath.Name, subLevel, Guid.NewGuid().ToString());
                        state.AddNode(parent, node);
                        state.BuildLevel(node, subLevel);
                    }
                    else
                        throw new InvalidOperationException("Unable to find target node for drilldown");
                }
            }

            stage = 0;
            engine = null;
            base.Process();
		}
    }

	/// <summary>
	/// Picks stored reports of one template family that overlap a date range, optionally limited to
	/// one group, loads them, and collates them by report type. The result is handed back through
	/// three session keys.
	/// </summary>
	public class DynamicReportCollationTask : WebOneShotTask
	{
		/// <summary>
		/// The request session is kept so the worker thread can publish results for the monitor and
		/// report pages.
		/// </summary>
		private System.Web.SessionState.HttpSessionState session;
		private LoginInfo login;
        private string template;
        private DateTime filterStartDate;
        private DateTime filterEndDate;
        private string orgFilter;
		/// <summary>
		/// Shown as progress text whenever no collator is active.
		/// </summary>
		private string action = "";

		private IReportCollator activeCollator;

		public DynamicReportCollationTask(System.Web.SessionState.HttpSessionState session, LoginInfo login, string template, DateTime min, DateTime max, string orgFilter)
		{
			this.session = session;
			this.login = login;
            this.template = template;
            this.filterStartDate = min;
            this.filterEndDate = max;
            this.orgFilter = orgFilter;
		}

		public override string Name
		{
			get { return "Building dynamic report"; }
		}

		public override string Action
		{
			get { return activeCollator != null ? string.Format("Collating reports {0:n0} of {1:n0}", activeCollator.Position(), activeCollator.Size()) : action; }
		}

        public override string PostExecPath
        {
            get { return VantageWeb.VirtualPath("/DynamicReports"); }
        }

		protected override long Position
		{
			get { return activeCollator != null ? activeCollator.Position() : 0; }
		}

		protected override long Size
		{
			get { return activeCollator != null ? activeCollator.Size() : -1; }
		}

		public override void Abort(SyviNia.Common.Organization.Person abortBy)
		{
			base.Abort(abortBy);

			if (activeCollator != null)
				activeCollator.Abort();
		}

		public override void Process()
		{
			// All three keys are cleared first, so an aborted, failed or empty run leaves no
			// report from an earlier run.
			session["ActiveDynamicReportTemplate"] = "";
			session["ActiveDynamicReportInfo"] = null;
			session["ActiveDynamicReportData"] = null;

            action = "Selecting reports based on filter";
            List<WebReport> validReports = new List<WebReport>();
            // A report passes when its minimum date falls in the range, its maximum falls in it,
            // or it spans the whole range. For example, with a range of days 10 to 20, a report
            // covering 5 to 25 passes by the third test, while one covering 5 to 8 fails all
            // three. An empty orgFilter accepts every attribution. Reports whose info fails to
            // load are traced and skipped.
            foreach (WebReport report in VantageWeb.Reports.GetRelevantReports(login))
            {
                // An abort sets done through base.Process and returns, leaving the session keys
                // cleared.
                if (Aborted) { base.Process(); return; }
                try
                {
                    WebReportContentInfo info = VantageWeb.Reports.GetReportInfo(report);
                    if (info.TemplateID.Family == template)
                        if ((info.DateMin >= filterStartDate && info.DateMin <= filterEndDate) || (info.DateMax >= filterStartDate && info.DateMax <= filterEndDate) || (info.DateMin <= filterStartDate && info.DateMax >= filterEndDate))
                            if (orgFilter == "" || report.Attribution == "group:" + orgFilter)
                                validReports.Add(report);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("Failed to load info for report '{0}': {1}", report.Guid, ex.ToString()));
                }
            }
            WebReport[] reportInfos = validReports.ToArray();

            // pull report data
            action = "Loading data for included reports";
            List<SyviNia.Reports.StoredReport> reportData = new List<SyviNia.Reports.StoredReport>();
            // Walking backwards lets RemoveAt(i) drop a report that failed to load without
            // shifting indices not yet visited. Insert(0) keeps reportData in the same order as
            // validReports, so list[i] and reportInfos[i] describe the same report.
            for (int i = validReports.Count - 1; i > -1; i--)
            {
                if (Aborted) { base.Process(); return; }
                try
                {
                    SyviNia.Reports.StoredReport report = VantageWeb.Reports.Open(validReports[i].Guid);
                    reportData.Insert(0, report);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("Failed to load data for report '{0}': {1}", validReports[i].Guid, ex.ToString()));
                    validReports.RemoveAt(i);
                }
            }

            SyviNia.Reports.StoredReport[] list = reportData.ToArray();
            // Rebuilt after the removals so it stays index-aligned with list.
            reportInfos = validReports.ToArray();

            if (reportInfos.Length > 0)
            {
                action = "Collating reports";

                // this is really ugly but c# doesnt have and out of the function static cast
                SyviNia.Reports.StoredReport output = null;
                // The first report's type chooses the collator for all of them. Every loaded
                // report is cast to that stored type, so a report of another type makes the cast
                // throw and the task fail.
                switch (reportInfos[0].Type)
                {
                    case ReportType.Analysis:
                        SyviNia.Reports.StoredAnalysisReport[] analysisReports = new SyviNia.Reports.StoredAnalysisReport[reportInfos.Length];
                        for (int i = 0; i < reportInfos.Length; i++)
                            analysisReports[i] = (SyviNia.Reports.StoredAnalysisReport)list[i];

                        AnalysisCollator ac = new AnalysisCollator(reportInfos, analysisReports);
                        // activeCollator is set only while Collate runs, so during that time
                        // Action, Position, Size and Abort all reach the collator.
                        activeCollator = ac;
                        ac.Collate();
                        activeCollator = null;

                        if (!Aborted)
                        {
                            action = "Building output report";
                            output = new SyviNia.Reports.StoredAnalysisReport(ac.Template.ID.DisplayName, ac.Template, ac.Report, filterStartDate, filterEndDate);
                        }
                        break;
                    case ReportType.Trend:
                        SyviNia.Reports.StoredTrendReport[] trendReports = new SyviNia.Reports.StoredTrendReport[reportInfos.Length];
                        for (int i = 0; i < reportInfos.Length; i++)
                            trendReports[i] = (SyviNia.Reports.StoredTrendReport)list[i];

                        TrendCollator tc = new TrendCollator(reportInfos, trendReports);
                        activeCollator = tc;
                        tc.Collate();
                        activeCollator = null;

                        if (!Aborted)
                        {
                            action = "Building output report";
                            output = new SyviNia.Reports.StoredTrendReport(tc.Template.ID.DisplayName, tc.Template, tc.Report, tc.Report, filterStartDate, filterEndDate);
                        }
                        break;
                    default:
                        // Any other type throws, and the executor records the task as Failed.
                        throw new InvalidOperationException("Unsupported report type " + reportInfos[0].Type);
                }

                // Results are published only if the run was not aborted. If no reports matched,
                // this whole block is skipped and the keys stay cleared.
                if (!Aborted)
                {
                    action = "Finishing";
                    if (output == null)
                        throw new InvalidOperationException("No report was generated");

                    session["ActiveDynamicReportTemplate"] = template;
                    session["ActiveDynamicReportInfo"] = reportInfos[0];
                    session["ActiveDynamicReportData"] = output;
                }
            }

            base.Process();
		}
	}

    /// <summary>
    /// A one-shot task wrapper that runs CullLog on a worker thread.
    /// </summary>
    public class CullLogTask : WebOneShotTask
    {
        public CullLogTask()
        {
        }

        public override string Name
        {
            get { return "Culling log file"; }
        }

        public override string Action
        {
            get { return "Culling application log..."; }
        }

        public override void Process()
        {
            CullLog();
            base.Process();
        }

        protected override long Position
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        protected override long Size
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override string PostExecPath
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// The Culling flag makes a call that arrives while a cull is under way do nothing. File
        /// logging is switched off while the log is read and rewritten, and the earlier setting is
        /// restored on every path, including after errors.
        /// </summary>
        public static void CullLog()
        {
            if (!VantageWeb.Settings.Culling)
            {
                VantageWeb.Settings.Culling = true;
                bool prelog = VantageWeb.Settings.Logging;

                VantageWeb.Log(LogLevel.Info, "Log cull");

                VantageWeb.Settings.Logging = false;
                DateTime min, time;
                try
                {
                    // The cutoff is today minus LoggingPeriod days. For example, with a period of
                    // 30, lines dated 30 or fewer days ago are kept.
                    min = DateTime.Now.Date;
                    min = min.AddDays(-VantageWeb.Settings.LoggingPeriod);
                    bool cull = true;
                    List<string> lines = new List<string>();

                    try
                    {
                        lock (VantageWeb.Paths.LogPath)
                        {
                            using (StreamReader sr = new StreamReader(VantageWeb.Paths.LogPath))
                            {
                                // Reading stops at the first line dated before the cutoff, so that
                                // line and everything after it are left out of the rewritten file.
                                // Lines without exactly three tab-separated fields are skipped. A
                                // timestamp is parsed with milliseconds, then without them; if
                                // both parses fail it becomes DateTime.MinValue, which also ends
                                // the read.
                                while (cull && !sr.EndOfStream)
                                {
                                    string line = sr.ReadLine();
                                    string[] parts = line.Split('\t');
                                    if (parts.Length == 3)
                                    {
                                        try
                                        {
                                            time = DateTime.ParseExact(parts[0], "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                time = DateTime.ParseExact(parts[0], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                time = DateTime.MinValue;
                                            }
                                        }
                                        if (time.Date >= min.Date)
                                            lines.Add(line);
                                        else
                                            cull = false;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // After a read error, the lines collected so far are still written out
                        // below, replacing the log.
                        VantageWeb.Settings.Logging = prelog;
                        Trace.WriteLine("Error while reading application log");
                        VantageWeb.Log(LogLevel.Error, "Log cull error: reading log");
                        Trace.WriteLine("Preparing to override log to remove read issues");
                        VantageWeb.Log(LogLevel.Info, "Log cull: error while reading, overriding log");
                    }

                    try
                    {
                        // Overwrites the whole log with the kept lines; if reading failed early,
                        // that may be an empty file.
                        File.WriteAllLines(VantageWeb.Paths.LogPath, lines.ToArray());
                    }
                    catch
                    {
                        VantageWeb.Settings.Logging = prelog;
                        Trace.WriteLine("Error while writing culled application log");
                        VantageWeb.Log(LogLevel.Error, "Log write error : cull log error");
                    }
                }
                catch
                {
                    VantageWeb.Settings.Logging = prelog;
                    Trace.WriteLine("Error while culling application log");
                    VantageWeb.Log(LogLevel.Error, "Log cull error");
                }

                VantageWeb.Settings.Logging = prelog;

                // LastCull stores today's date as a string produced by ToString, and Culling is
                // cleared only after the write attempt.
                VantageWeb.Settings.LastCull = DateTime.Now.Date.ToString();
                VantageWeb.Settings.Culling = false;

                VantageWeb.Log(LogLevel.Info, "Log cull Complete");
            }

        }
    }
}
