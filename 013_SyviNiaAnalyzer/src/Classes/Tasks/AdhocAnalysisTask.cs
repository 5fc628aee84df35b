using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;

using Type = System.Type;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Executes a query on the given tables and stores the summaries and extraneous data for fast access later.
    /// </summary>
    public class AdhocAnalysisTask : AnalysisQueryTask
    {
        SummaryInfo[] defaultSummaries;
        bool updatePrecalculated;
        
        /// <summary>
        /// Runs an adhoc analysis query against the given table and produces a view of one table.
        /// </summary>
        /// <param name="title">Title of storage.</param>
        /// <param name="storages">Storages to analyze.</param>
        /// <param name="schema">Schema to use for analysis.</param>
        /// <param name="filter">Query filter to apply when gathering data for analysis.</param>
        /// <param name="queries">Queries to execute.</param>
        /// <param name="summaries">Summaries to generate early.</param>
        /// <param name="defaultSummaries">Summaries to generate as default.</param>
        /// <param name="defaultAggregates">Aggregates to generate as default.</param>
        public AdhocAnalysisTask(string title, TaskStorages storages, Type schema, string filter, 
            QueryDefinition[] queries, SummaryInfo[] summaries, SummaryInfo[] defaultSummaries, 
            AggregateInfo[] defaultAggregates, bool updatePrecalculated)
            : base(title, storages, schema, queries, summaries, defaultAggregates, updatePrecalculated ? null : filter)
        {
            DefaultSummaries = defaultSummaries;
            this.updatePrecalculated = updatePrecalculated;
        }

        public SummaryInfo[] DefaultSummaries { get { return defaultSummaries; } set { defaultSummaries = value; } }
        public override string Name { get { return Strings.Localizer.GetFormat("AdhocAnalysisTask.Name", Title); } }

        protected override void QueryCompleted(QueryEngine engine)
        {
            base.QueryCompleted(engine);

            // HACK: note that we're intentionally aggregating after the processing of Query.Execute since
            // this avoids being reset before the query has finished execution.
            if (updatePrecalculated && openedStorages.Length == 1 && openedStorages[0].GetTable(Schema) != null)
            {
                currentAction = Strings.Localizer["AdhocAnalysisTask.UpdatingPrecalc"];
                SuspendedAnalysis analysis = new SuspendedAnalysis(engine, Summaries, Aggregates,
                    openedStorages[0].GetTable(Schema).Fields);
                // Records how many items the engine processed so the saved analysis matches what
                // was read.
                analysis.ItemsProcessed = engine.Position;
                SuspendedAnalysis.Suspend(openedStorages[0], analysis);
            }
        }

        public bool UpdatePrecalculated { get { return updatePrecalculated; } set { updatePrecalculated = value; } }

        /// <summary>
        /// Gets a value indicating whether to show a synopsis when the task completes.
        /// </summary>
        public override bool ShowSynopsis { get { return true; } }
    }
}
