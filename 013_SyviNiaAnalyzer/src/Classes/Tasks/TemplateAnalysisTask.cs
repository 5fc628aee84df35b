/*
 * Runs an AnalysisSchedule as an analysis task and keeps what it produced. Open and Close do
 * nothing. Process calls the schedule's Execute with the filter and stores the returned
 * ScheduledTemplateOutput, which stays null until then. CurrentAction, Position and Size are read
 * from the schedule on each call, and Stop halts both the base task and the schedule. Schema,
 * storages and default summaries are only held and exposed here.
 */
using System;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Executes a template schedule asynchronously.
    /// </summary>
    public class TemplateAnalysisTask : AnalysisTask
    {
        string title;

        Type schema;
        TaskStorages storages;
        AnalysisSchedule schedule;
        ScheduledTemplateOutput output;
        Summaries defaultSummaries;
        string filter;

        /// <summary>
        /// Executes a template schedule asynchronously.
        /// </summary>
        /// <param name="title">Title of analysis to run.</param>
        /// <param name="schema">Schema to use with storages.</param>
        /// <param name="storages">Storages to analyze.</param>
        /// <param name="schedule">Schedule of reports to execute.</param>
        /// <param name="defaultSummaries">Summaries to create when executing.</param>
        /// <param name="filter">Filter to use when analyzing.</param>
        public TemplateAnalysisTask(string title, Type schema, TaskStorages storages,
            AnalysisSchedule schedule, Summaries defaultSummaries, string filter)
        {
            this.title = title;
            this.schema = schema;
            this.storages = storages;
            this.schedule = schedule;
            this.filter = filter;
            this.defaultSummaries = defaultSummaries;
        }

        public string Title { get { return title; } }
        public Type Schema { get { return schema; } }
        public TaskStorages Storages { get { return storages; } }
        public AnalysisSchedule Schedule { get { return schedule; } }
        public ScheduledTemplateOutput Output { get { return output; } }
        public Summaries DefaultSummaries { get { return defaultSummaries; } }
        public string Filter { get { return filter; } }

        public override string Name { get { return Strings.Localizer.GetFormat("TemplateAnalysisTask.Name", title); } }
        public override string CurrentAction
        {
            get
            {
                // An empty action adds no suffix. An action such as Loading is passed as " -
                // Loading" into the localized running text, along with the title.
                string action = schedule.GetAction();
                return Strings.Localizer.GetFormat("TemplateAnalysisTask.Running", title,
                    (action == "") ? "" : " - " + action);
            }
        }

        public override bool IsOneShot { get { return true; } }

        public override void Open() { }

        public override void Process()
        {
            // Output is assigned only when Execute returns, so anything reading Output during the
            // run sees null.
            output = schedule.Execute(null, filter);
        }

        public override void Close() { }

        /// <summary>
        /// Stopping the schedule as well as the base task reaches the work that Process is running
        /// inside Execute.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            schedule.Stop();
        }

        /// <summary>
        /// Progress is whatever the schedule reports, with no special case for a schedule that has
        /// not started.
        /// </summary>
        protected override long Position { get { return schedule.Position; } }
        protected override long Size { get { return schedule.Size; } }
    }
}
