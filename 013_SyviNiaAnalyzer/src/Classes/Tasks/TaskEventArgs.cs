namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Carries the finished task to TaskFinish handlers.
	/// </summary>
	public class TaskEventArgs
	{
		private readonly Task task;
		public TaskEventArgs(Task task) { this.task = task; }
		public Task Task { get { return task; } }
	}
}
