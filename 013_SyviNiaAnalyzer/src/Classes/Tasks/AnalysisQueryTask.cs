using System;
using System.Diagnostics;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;

using Type = System.Type;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Executes a query on the given tables and stores the summaries and extraneous data for fast access later.
    /// </summary>
    public class AnalysisQueryTask : AnalysisTask
    {
        /// <summary>
        /// Settings are fixed at construction; only tables, the reader and the engine change while
        /// the task runs.
        /// </summary>
        string title;
        string filter;
        TaskStorages storages;
        System.Type schema;
        QueryDefinition[] queries;
        SummaryInfo[] summaries;
        AggregateInfo[] aggregates;
        AnalysisPath sourcePath;
        string sourceView;
        AnalysisPath[] targetPaths;
        string targetTable;
        /// <summary>
        /// Results are indexed as [target path][query]; a single set is used when there are no
        /// target paths or only one.
        /// </summary>
        QueryDataTable[][] tables;

        protected string currentAction;

        MultiStorageMultiTableReader reader;
        QueryEngine engine;

        bool generatingViews = false;

        /// <summary>
        /// Set in Open and cleared in Close; derived classes read it in QueryCompleted while the
        /// storages are still open.
        /// </summary>
        protected Storage[] openedStorages;

        /// <summary>
        /// Runs an analysis query against the given table and produces a view of one table.
        /// </summary>
        /// <param name="storage">Storage to get tables from for analysis.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="queries">Queries to execute.</param>
        /// <param name="summaries">Summaries to generate early.</param>
        /// <param name="aggregates">Aggregate interim data to save.</param>
        /// <param name="filter">Query filter to apply when gathering data for analysis.</param>
        public AnalysisQueryTask(string title, TaskStorages storages,
            System.Type schema, QueryDefinition[] queries, SummaryInfo[] summaries,
            AggregateInfo[] aggregates, string filter) : this(title, storages, schema, queries,
            summaries, aggregates, filter, null, null, new AnalysisPath[0]) { }
        /// <summary>
        /// Runs an analysis query against the given table and produces a view
        /// of the result set dependent on the source view and path.
        /// </summary>
        /// <param name="storage">Storage to get tables from for analysis.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="queries">Queries to execute.</param>
        /// <param name="summaries">Summaries to generate early.</param>
        /// <param name="aggregates">Aggregate interim data to save.</param>
        /// <param name="filter">Query filter to apply when gathering data for analysis.</param>
        /// <param name="sourcePath">Path that the source view is being viewed on.</param>
        /// <param name="sourceView">Source view that the result is from.</param>
        /// <param name="targetPath">Path to generate a result view along.</param>
        public AnalysisQueryTask(string title, TaskStorages storages,
            System.Type schema, QueryDefinition[] queries, SummaryInfo[] summaries, 
            AggregateInfo[] aggregates, string filter, AnalysisPath sourcePath,
            string sourceView, AnalysisPath targetPath) : this(title, storages,
            schema, queries, summaries, aggregates, filter, sourcePath,
            sourceView, new AnalysisPath[] {targetPath}) { }
        /// <summary>
        /// Runs an analysis query against the given table and produces a view
        /// of the result set dependent on the source view and path.
        /// </summary>
        /// <param name="storage">Storage to get tables from for analysis.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="queries">Queries to execute.</param>
        /// <param name="summaries">Summaries to generate early.</param>
        /// <param name="aggregates">Aggregate interim data to save.</param>
        /// <param name="filter">Query filter to apply when gathering data for analysis.</param>
        /// <param name="sourcePath">Path that the source view is being viewed on.</param>
        /// <param name="sourceView">Source view that the result is from.</param>
        /// <param name="targetPath">Path to generate a result view along.</param>
        /// <param name="targetTable">Table to generate a result view along.</param>
        public AnalysisQueryTask(string title, TaskStorages storages,
            System.Type schema, QueryDefinition[] queries, SummaryInfo[] summaries,
            AggregateInfo[] aggregates, string filter, AnalysisPath sourcePath,
            string sourceView, AnalysisPath targetPath, string targetTable) : this(title, storages,
            schema, queries, summaries, aggregates, filter, sourcePath,
            sourceView, new AnalysisPath[] {targetPath}, targetTable) { }
        /// <summary>
        /// Runs an analysis query against the given table and produces a view
        /// of the result set dependent on the source view and path.
        /// </summary>
        /// <param name="storage">Storage to get tables from for analysis.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="queries">Queries to execute.</param>
        /// <param name="summaries">Summaries to generate early.</param>
        /// <param name="aggregates">Aggregate interim data to save.</param>
        /// <param name="filter">Query filter to apply when gathering data for analysis.</param>
        /// <param name="sourcePath">Path that the source view is being viewed on.</param>
        /// <param name="sourceView">Source view that the result is from.</param>
        /// <param name="targetPaths">Paths to generate a result views along.  Input queries
        /// will be duplicated for each path.</param>
        public AnalysisQueryTask(string title, TaskStorages storages,
            System.Type schema, QueryDefinition[] queries, SummaryInfo[] summaries,
            AggregateInfo[] aggregates, string filter, AnalysisPath sourcePath,
            string sourceView, AnalysisPath[] targetPaths) : this(title, storages,
            schema, queries, summaries, aggregates, filter, sourcePath,
            sourceView, targetPaths, null) {}
        /// <summary>
        /// Runs an analysis query against the given table and produces a view
        /// of the result set dependent on the source view and path.
        /// </summary>
        /// <param name="storage">Storage to get tables from for analysis.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="queries">Queries to execute.</param>
        /// <param name="summaries">Summaries to generate early.</param>
        /// <param name="aggregates">Aggregate interim data to save.</param>
        /// <param name="filter">Query filter to apply when gathering data for analysis.</param>
        /// <param name="sourcePath">Path that the source view is being viewed on.</param>
        /// <param name="sourceView">Source view that the result is from.</param>
        /// <param name="targetPaths">Paths to generate a result views along.  Input queries
        /// will be duplicated for each path.</param>
        /// <param name="targetTable">Table to generate a result view along.</param>
        public AnalysisQueryTask(string title, TaskStorages storages,
            System.Type schema, QueryDefinition[] queries, SummaryInfo[] summaries,
            AggregateInfo[] aggregates, string filter, AnalysisPath sourcePath,
            string sourceView, AnalysisPath[] targetPaths, string targetTable)
        {
            this.title = title;
            this.storages = storages;
            this.schema = schema;
            this.queries = queries;
            this.summaries = summaries;
            this.aggregates = aggregates;
            this.filter = filter;
            this.sourcePath = sourcePath;
            this.sourceView = sourceView;
            this.targetPaths = targetPaths;
            this.targetTable = targetTable;
        }

        public string Title { get { return title; } }
        public string Filter { get { return filter; } }
        public TaskStorages Storages { get { return storages; } }
        public Type Schema { get { return schema; } }
        public QueryDefinition[] Queries { get { return queries; } }
        public SummaryInfo[] Summaries { get { return summaries; } }
        public AggregateInfo[] Aggregates { get { return aggregates; } }
        public AnalysisPath SourcePath { get { return sourcePath; } }
        public string SourceView { get { return sourceView; } }
        public AnalysisPath[] TargetPaths { get { return targetPaths; } }
        public string TargetTable { get { return targetTable; } }
        public QueryDataTable[][] Tables { get { return tables; } }

        public override string Name { get { return Strings.Localizer["AnalysisQueryTask.Name"]; } }
        public override string CurrentAction { get { return currentAction; } }

        // Terminates reading of tables.
        public override void Stop()
        {
            // Both the reader and the engine are stopped, so a stop request cuts off both the
            // reading of tables and the query run.
            base.Stop();
            if (reader != null) 
                reader.Stop();
            if (engine != null) 
                engine.Abort();
        }

        /// <summary>
        /// Overridden in derived classes to perform work when the query results in available.
        /// </summary>
        /// <param name="results">Results of the query operation that has executed.</param>
        protected virtual void QueryCompleted(QueryEngine engine) { }

        /// <summary>
        /// Called before the task executes.  Used to setup processing environment.
        /// </summary>
        public override void Open()
        {
            // A new engine is created on every Open, so results from an earlier run are not
            // carried over.
            engine = new QueryEngine();
            // executes query for each target path.  if more than one result required
            // this increases results by a factor of number of target paths
            if (targetPaths == null || targetPaths.Length <= 1)
            {
                foreach (QueryDefinition qd in queries)
                    engine.Queries.Add(qd);
            }
            else
            {
                // Queries are added grouped by path: with 3 queries and 2 paths, results 0 to 2
                // belong to path 0 and 3 to 5 to path 1. Process depends on this order.
                foreach (AnalysisPath targetPath in targetPaths)
                {
                    foreach (QueryDefinition qd in queries)
                    {
                        QueryDefinition dupe = (QueryDefinition)qd.Clone();
                        // The clone's filter is replaced by the path expression, so any filter set
                        // on the original query is dropped.
                        dupe.Filter = targetPath.GetExpression();
                        engine.Queries.Add(dupe);
                    }
                }
            }

            // Storages are opened here and released through reader.Close in Close.
            openedStorages = storages.OpenAll();
            reader = new MultiStorageMultiTableReader(openedStorages, schema, filter);
        }

        /// <summary>
        /// Executes the task.  Do not override this method.
        /// </summary>
        public override void Process()
        {
            currentAction = Strings.Localizer.GetFormat("AnalysisQueryTask.AnalyzingData", title);
            generatingViews = false;
            engine.Execute(reader);

            // A stopped or failed run skips QueryCompleted and leaves tables null.
            if (State != TaskState.Running) 
                return;
            QueryCompleted(engine);

            currentAction = Strings.Localizer.GetFormat("AnalysisQueryTask.GeneratingViews", title);
            // From here on Position reports 0 and Size reports -1, which marks progress as unknown
            // while views are built.
            generatingViews = true;
            QueryDataTableCollection results = engine.GetResults();

            // 1 result expected for each target path (query was run against each path)
            if (targetPaths == null || targetPaths.Length <= 1)
            {
                tables = new QueryDataTable[1][];
                tables[0] = results.ToArray();
            }
            else
            {
                tables = new QueryDataTable[targetPaths.Length][];
                
                for (int x = 0; x < targetPaths.Length; x++)
                {
                    if (State != TaskState.Running)
                        return;

                    tables[x] = new QueryDataTable[queries.Length];
                    // Example: with 3 queries and path x = 1, i runs from 3 to 5 and i % 3 puts
                    // them into slots 0 to 2.
                    for (int i = queries.Length*x; i < queries.Length*(x + 1); i++)
                    {
                        if (State != TaskState.Running)
                            return;
                        tables[x][i%queries.Length] = results[i];
                    }
                }
            }
        }

        /// <summary>
        /// Called after the task has executed.  Used to tidy up processing environment.
        /// </summary>
        public override void Close()
        {
            // Close expects Open to have run; engine and reader are used without a null check.
            engine.Close();
            reader.Close();
            openedStorages = null;
        }

        protected override long Position
        {
            get
            {
                if (generatingViews == false)
                {
                    if (engine != null)
                        return engine.Position;
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }

        protected override long Size
        {
            get
            {
                if (generatingViews == false)
                {
                    // An engine Size of 0 is reported as -1 so progress is treated as unknown
                    // instead of dividing by zero.
                    if (engine != null && engine.Size != 0)
                        return engine.Size;
                    else
                        return -1;
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the execution of a task can be performed more than once.
        /// </summary>
		public override bool IsOneShot { get { return true; } }
        /// <summary>
        /// Gets a value indicating whether to show a synopsis when the task completes.
        /// </summary>
        public override bool ShowSynopsis { get { return false; } }
    }
}
