/*
 * Copies a task's name, current action, progress flag and progress value at construction, so these
 * stay fixed while the task keeps running. Only the Task property refers to the live object.
 */
namespace SyviNia.Analyzer.Classes.Tasks
{
	public class TaskSnapshot
	{
        private Task   task;
		private string name;
		private string currentAction;
		private bool   progressKnown;
		private double progress;
		public TaskSnapshot(Task task)
		{
			name = task.Name;
			currentAction = task.CurrentAction;
			progressKnown = task.ProgressKnown;
			progress = task.Progress;
            this.task = task;
		}
        /// <summary>
        /// The setters let callers overwrite the copied values; nothing here refreshes them from
        /// the task.
        /// </summary>
        public Task Task { get { return task; } set { task = value; } }
        public string Name { get { return name; } set { name = value; } }
		public string CurrentAction { get { return currentAction; } set { currentAction = value; } }
		public bool ProgressKnown { get { return progressKnown; } set { progressKnown = value; } }
		public double Progress { get { return progress; } set { progress = value; } }
	}
}
