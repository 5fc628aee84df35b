/*
 * Typed list of Task objects over CollectionBase, which TaskManager uses to hold queued and
 * running tasks under its lock.
 */
using System;
using System.Collections;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Collection of Tasks.
	/// </summary>
	public class TaskCollection : CollectionBase
	{
		public TaskCollection() {}
		public int Add(Task item) { return List.Add(item); }
        public Task this[int index] { get { return (Task)List[index]; } }
        public void Remove(Task task) { List.Remove(task); }
        /// <summary>
        /// Stops the given task whether or not it is in the list.
        /// </summary>
        public void Stop(Task task) { task.Stop(); }
        public void Stop()
        {
            foreach (Task task in this)
                task.Stop();
        }
        public int IndexOf(Task task)
        {
            return List.IndexOf(task);
        }
        public void Insert(int index, Task task)
        {
            List.Insert(index, task);
        }
    }
}
