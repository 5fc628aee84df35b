using System.Drawing.Design;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Contains information about a task to perform.
	/// </summary>
	public abstract class AnalysisTask : Task
	{
	}
}
