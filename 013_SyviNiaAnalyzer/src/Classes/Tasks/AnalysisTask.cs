using System.Drawing.Design;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Contains information about a task to perform.
	/// </summary>
	public abstract class AnalysisTask : Task
	{
		/// <summary>
		/// Analysis tasks are run once from the summary module and are never kept in a job, so they
		/// are not copied.
		/// </summary>
		public override void Assign(Task source)
		{
			throw new System.NotSupportedException();
		}
	}
}
