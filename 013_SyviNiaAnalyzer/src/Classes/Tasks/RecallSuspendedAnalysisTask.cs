using System;

using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;

using Type = System.Type;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Executes a query on the given tables and stores the summaries and extraneous data for fast access later.
    /// </summary>
    public class RecallSuspendedAnalysisTask : AnalysisTask
    {
        string title;
        Storage storage;
        Type schema;
        SummaryInfo[] defaultSummaries;
        AggregateInfo[] defaultAggregates;

        SuspendedAnalysis analysis;
        QueryDataTable[] tables;

        string currentAction = "";

        /// <summary>
        /// Resume's an analysis and creates a result view from it in a given schema.
        /// </summary>
        /// <param name="title">Title of analysis.</param>
        /// <param name="storages">Storage to get tables from for analysis.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="defaultSummaries">Summaries to generate as default if no good resumption found.</param>
        /// <param name="defaultAggregates">Aggregates to generate as default if no good resumption found.</param>
        public RecallSuspendedAnalysisTask(string title, Storage storage, Type schema,
            SummaryInfo[] defaultSummaries, AggregateInfo[] defaultAggregates)
        {
            this.title = title;
            this.storage = storage;
            this.schema = schema;
            this.defaultSummaries = defaultSummaries;
            this.defaultAggregates = defaultAggregates;
        }

        public override bool IsOneShot { get { return true; } }

        public override string Name { get { return Strings.Localizer.GetFormat("RecallSuspendedAnalysisTask.Name", Title); } }
        public override string CurrentAction { get { return currentAction; } }

        public override void Open() { }

        public override void Process()
        {
            currentAction = Strings.Localizer["RecallSuspendedAnalysisTask.Loading"];
            // The views are built from the saved engine; defaultSummaries and defaultAggregates
            // are not used in this method.
            analysis = SuspendedAnalysis.Resume(storage, schema);

            currentAction = Strings.Localizer["RecallSuspendedAnalysisTask.GeneratingViews"];
            QueryDataTableCollection results = analysis.Engine.GetResults();
            tables = results.ToArray();
        }

        public override void Close() { }

        public string Title { get { return title; } }
        public Storage Storage { get { return storage; } }
        public Type Schema { get { return schema; } }
        public SummaryInfo[] DefaultSummaries { get { return defaultSummaries; } }
        public AggregateInfo[] DefaultAggregates { get { return defaultAggregates; } }
        public SuspendedAnalysis Analysis { get { return analysis; } }
        public QueryDataTable[] Tables { get { return tables; } }
    }
}
