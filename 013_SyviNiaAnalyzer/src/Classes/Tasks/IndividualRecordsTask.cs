/*
 * Reads every visible field of the task's records from its storages into one result table. Open
 * creates a QueryEngine for the schema. Process builds a single QueryDefinition with one column
 * per non-hidden, non-Stream member, in member-name order, runs it through a
 * MultiStorageMultiTableReader over all opened storages with the filter, and keeps the first
 * result as ResultTable. Close releases the engine. Stop aborts the engine mid-read, and Position
 * and Size follow the engine only until reading ends and the view is built.
 */
using System;
using System.Drawing;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;

using Type = System.Type;
using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class IndividualRecordsTask : AnalysisTask
    {
        /// <summary>
        /// Text returned by CurrentAction; null until Process starts.
        /// </summary>
        string   currentAction;
        string title;
        TaskStorages storages;
        Type schema;
        string filter;
        string sourceView;
        AnalysisPath targetPath;
        AnalysisTable existingTable;
        QueryDataTable resultTable;
        QueryEngine engine;
        /// <summary>
        /// Set once the engine has finished reading, which switches Position to 0 and Size to -1
        /// for the view-building step.
        /// </summary>
        bool generatingViews = false;

        public IndividualRecordsTask(string title, TaskStorages storages, Type schema,
            string filter, string sourceView, AnalysisPath targetPath, AnalysisTable existingTable)
        {
            this.title = title;
            this.storages = storages;
            this.schema = schema;
            this.filter = filter;
            this.sourceView = sourceView;
            this.targetPath = targetPath;
            this.existingTable = existingTable;
        }

        public override string Name { get { return Strings.Localizer.GetFormat("IndividualRecordsTask.Name", title); } }
        public override string CurrentAction { get { return currentAction; } }

        public string Title { get { return title; } }
        public TaskStorages Storages { get { return storages; } }
        public Type Schema { get { return schema; } }
        public string Filter { get { return filter; } }
        public string SourceView { get { return sourceView; } }
        public AnalysisPath TargetPath { get { return targetPath; } }
        public AnalysisTable ExistingTable { get { return existingTable; } }
        public QueryDataTable ResultTable { get { return resultTable; } }

        /// <summary>
        /// Gets a value indicating whether the execution of a task can be performed more than once.
        /// </summary>
        public override bool IsOneShot { get { return true; } }

        /// <summary>
        /// Stops the base task first, then aborts a running query. The null check covers calls made
        /// before Open or after Close, which clears the engine.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (engine != null)
                engine.Abort();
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

        /// <summary>
        /// Returns -1 rather than 0 when there is no engine or the engine reports no size yet, and
        /// also returns -1 while the view is being built.
        /// </summary>
        protected override long Size
        {
            get
            {
                if (generatingViews == false)
                {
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
        /// Called before the task executes.  Used to setup processing environment.
        /// </summary>
        public override void Open() { engine = new QueryEngine(schema); }
        /// <summary>
        /// Executes the task.  Do not override this method.
        /// </summary>
        public override void Process()
        {
            currentAction = Strings.Localizer["IndividualRecordsTask.Reading"];
            generatingViews = false;

            // Only one query is added, so its result is at index 0 of GetResults below.
            QueryDefinition qd = new QueryDefinition(schema);
            // For each field, create a column to select
            Member[] members = Member.GetMembers(schema, 
                storages.GetIncludedMembers(schema));
            
            // Sorting orders the columns by member name rather than in the order GetMembers
            // returns them.
            Array.Sort(members, new MemberNameComparer());
            foreach (Member member in members)
            {
                // Hidden members get no column. WebAddress, Uri and IPEndPoint members get a
                // column named by the bracketed member name, with DisplayName as the second
                // argument. Every other type gets the same kind of column except Stream, which is
                // left out.
                if (!member.IsHidden)
                {
                    // deal with special types by formatting appropriately
                    if (member.Type == typeof(WebAddress) ||
                        member.Type == typeof(Uri) ||
                        member.Type == typeof(System.Net.IPEndPoint))
                    {
                        qd.Columns.Add(new Column("[" + member.Name + "]",
                            member.DisplayName));
                    }
                    else if (member.Type != typeof(System.IO.Stream))
                    {
                        qd.Columns.Add(new Column("[" + member.Name + "]",
                            member.DisplayName));
                    }
                } // not hidden
            } // each member
            // run query
            engine.Queries.Add(qd);
            // Storages are opened here rather than in Open, and Execute returns once reading ends
            // or is aborted.
            engine.Execute(new MultiStorageMultiTableReader(
                storages.OpenAll(), schema, filter));

            // After Stop the state is no longer Running, so ResultTable stays null and no view is
            // built.
            if (State != TaskState.Running)
                return;
            currentAction = Strings.Localizer["IndividualRecordsTask.GeneratingView"];
            generatingViews = true;
            resultTable = engine.GetResults()[0];
        }

        /// <summary>
        /// Called after the task has executed.  Used to tidy up processing environment.
        /// </summary>
        public override void Close()
        {
            // Requires Open to have run. Nulling the engine makes a later Stop skip Abort and
            // makes Position return 0.
            engine.Close();
            engine = null;
        }
    }
}
