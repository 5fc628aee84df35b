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

	/// <summary>
	/// Handles the TaskFinish event of the task manager.
	/// </summary>
	public delegate void TaskEventHandler(object sender, TaskEventArgs e);

	/// <summary>
	/// A call made on the UI thread with a finished task.
	/// </summary>
	public delegate void TaskDelegate(Task task);
}
