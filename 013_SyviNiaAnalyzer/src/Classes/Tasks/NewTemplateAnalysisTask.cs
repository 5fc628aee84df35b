using System;
using System.Collections;
using SyviNia.Reports;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Analyzer.Resources;
using SyviNia.Common.Queries;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Excecutable analyzis task of a new template.
	/// </summary>
	public class NewTemplateAnalysisTask : AnalysisTask
	{
		#region Members
		
		private string title;
		private TaskStorages storages;
		private AnalysisSchedule schedule;
		private Summaries defaultSummaries;

		private bool done;
		private AnalysisRoot analysisResult;
		
		#endregion
		public NewTemplateAnalysisTask(
			string title, 
			TaskStorages storages, 
			AnalysisSchedule schedule,
			Summaries defaultSummaries) 
		{
			this.title = title;
			this.storages = storages;
			this.schedule = schedule;
			this.defaultSummaries = defaultSummaries;
		}

		/// <summary>
		/// The schema argument is ignored; the schema comes from the schedule's template.
		/// </summary>
		[Obsolete]
		public NewTemplateAnalysisTask(
			string title, 
			Type schema, 
			TaskStorages storages,
			AnalysisSchedule schedule,
			Summaries defaultSummaries)
			: this(title, storages, schedule, defaultSummaries)
		{}
		
		/// <summary>
		/// Returns name of the task.
		/// </summary>
		public override string Name
		{
			get { return Strings.Localizer.GetFormat("NewTemplateAnalysisTask.Name", title); }
		}

		
		/// <summary>
		/// Opens the task. This method should not do time consuming operations.
		/// </summary>
		public override void Open()
		{    
			// AnalysisResult stays null until Open has run.
			analysisResult = new AnalysisRoot(title, schedule.Template.Schema, storages.GetStorageGuids(), schedule.Template.Root.GetFilterExpression(), defaultSummaries.Keys, defaultSummaries.Aggregates);
			// Clearing done makes a reopened task report active again.
			done = false;
		}

		
		/// <summary>
		/// Does task's work.
		/// </summary>
		public override void Process()
		{
			AnalysisTemplate template = schedule.Template;
		  
			// The members are validated against the opened storages before any walking starts.
			string missing;
			MemberValidator.Validate(storages.OpenAll(), template.Schema, template.GetUsedMembers(), out missing);
			template.Root.GetFilterExpression();

			#region Round Walk
			// round walking algorythm: start with dept 0, then try to add all children of the node with dept 0.
			// switch to next dept only when all children of all nodes with first dept are completed.
			Hashtable plainNodes = new Hashtable();
			ArrayList q = new ArrayList();

			int maxDept = 0;
			int count = 0;


			for(count = 0; count < template.Root.Children.Count; count++)
			{
				q.Add(template.Root.Children[count]);
			}
			
			// The loop re-reads q.Count on each pass, so children appended below are visited too.
			// This gives a breadth-first order, and q ends up holding every node under the root,
			// but not the root itself.
			for(count = 0; count < q.Count; count++)
			{
				TreeNode node = (TreeNode)q[count];

				maxDept = Math.Max(maxDept, node.Depth);

				// The Hashtable returns null for a depth not seen yet, so the list for that depth
				// is created on its first node.
				ArrayList arr = (ArrayList)plainNodes[node.Depth];
				
				if(arr == null)
				{
					arr = new ArrayList();
					plainNodes[node.Depth] = arr;
				}

				arr.Add(node);

				for(int i = 0; i < node.Children.Count; i++)
				{
					q.Add(node.Children[i]);
				}
			}
			#endregion


			#region Build fileters et al

            ArrayList groupColumns = new ArrayList();
            ArrayList nonGroupColumns = new ArrayList();
            ArrayList filters = new ArrayList();

            // Every node in q must be an AnalysisTemplateTreeNode, or this cast throws
            // InvalidCastException.
            foreach(AnalysisTemplateTreeNode node in q)
			{
				foreach(Column col in node.QueryDef.Columns)
				{
					if(col.Grouped)
					{
                        groupColumns.Add(col);
					}
					else
					{
                        nonGroupColumns.Add(col);
					}
				}

                string p_ = node.HitFilter.GetExpression();
				// A missing hit filter becomes "true", so each node adds exactly one filter, in
				// the same order as q.
				filters.Add(p_ == null ? "true" : p_);
			}
			#endregion

			done = true;
		}

		
		/// <summary>
		/// Closes the task. This method is called by TaskScheduler. Can do additional operations.
		/// </summary>
		public override void Close()
		{
		}
	
		
		/// <summary>
		/// Stops execution of the task.
		/// </summary>
		public override void Stop()
		{
			base.Stop();
		}

		
		public override bool IsActive
		{
			// The task is active only until Process completes, and only while the base task is
			// active.
			get { return !done && base.IsActive; }
		}		


		public AnalysisRoot AnalysisResult
		{
			get { return analysisResult; }
		}
	}
}
