using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using SyviNia.Library;
using SyviNia.Common.Display;
using SyviNia.Common;

using Timer = System.Windows.Forms.Timer;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Executes tasks.
	/// </summary>
	public class TaskManager
	{
        public event TaskEventHandler TaskFinish;

        TaskPool pool = new TaskPool();
        TaskCollection tasks = new TaskCollection();
        Timer taskCheckerTimer;
        Form invokeForm;

        public TaskManager()
        {
            // Only one task runs at a time, and the rest wait in the pool.
            pool.MaxActive = 1;
            taskCheckerTimer = new Timer();
            // Finished tasks are picked up every 500 ms on the UI thread.
            taskCheckerTimer.Interval = 500;
            taskCheckerTimer.Tick += new EventHandler(TaskCheckerTimer_Tick);
            taskCheckerTimer.Enabled = true;
        }

        /// <summary>
        /// Stops all tasks.
        /// </summary>
        public void Close()
        {
            // Waits for every task to leave the list before the timer is disposed;
            // WaitUntilStopped blocks the calling thread while it checks.
            Stop();
            WaitUntilStopped();
            taskCheckerTimer.Enabled = false;
            taskCheckerTimer.Dispose();
        }

        /// <summary>
        /// Called before a task is queued to validate it.
        /// </summary>
        /// <param name="task">Task to be executed.</param>
        private bool PreExecute(Task task)
        {
            // A task that never ran has no synopsis yet; a rejected one reports into this one.
            if (task.Synopsis == null)
                task.Synopsis = new Synopsis(task.Name);
            try
            {
                task.Validate();
            }
            catch (Exception e)
            {
                task.Synopsis.Add("Task validation failed", e);
                // A task that fails validation or queuing is marked as failed and never added to
                // the list.
                task.PreExecuteFailure();
                return false;
            }

            try
            {
                // Queue the task
                task.Queue();
            }
            catch (Exception e)
            {
                task.Synopsis.Add("Task could not be queued", e);
                task.PreExecuteFailure();
                return false;
            }

            return true;
        }

        private void PostExecute(Task task)
        {
            Trace.WriteLine(
                String.Format("{0}: Task \"{1}\" finished ({3}), took {2}",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), task.Name, task.Duration,
                task.Result));

            Trace.WriteLine("Invoking garbage collection");
            long mem1 = (long)(Analyzer.MemUsage / 1024f / 1024f);
            DateTime t = DateTime.Now;
            // A full collection runs after every task, to free large result sets; the log shows
            // memory before and after in MB.
            GC.Collect();
            TimeSpan gct = (DateTime.Now - t);
            long mem2 = (long)(Analyzer.MemUsage / 1024f / 1024f);
            Trace.WriteLine(String.Format("Garbage collection completed after {0} ms, collected {1} MB ({2} MB -> {3} MB)",
                Math.Round(gct.TotalMilliseconds), mem1 - mem2, mem1, mem2));

            if (Analyzer.MainForm != null)
            {
                if (invokeForm != null) 
                {
                    // OnTaskFinish is not invoked while the main form is closing, so no dialog
                    // appears during shutdown.
                    if (!Analyzer.MainForm.IsClosing)
                        invokeForm.Invoke(new TaskDelegate(OnTaskFinish), new object[] { task });
                }
            }
            else
            {
                if (invokeForm != null)
                    invokeForm.Invoke(new TaskDelegate(OnTaskFinish), new object[] { task });
            }
        }

        public Form InvokeForm { get { return invokeForm; } set { invokeForm = value; } }

        private void InternalTaskCompleted(SyviNia.Library.Task task)
        {
            PostExecute((Task)task);
        }

        /// <summary>
        /// Called periodically to handle finished threads.
        /// </summary>
        private void TaskCheckerTimer_Tick(object sender, EventArgs e) { CheckTasks(); }

        /// <summary>
        /// Used to start CheckTask tasks and wait for them to finish.
        /// </summary>
        /// <param name="state">State of the running thread.</param>
        private void CheckTasksThread(object state) { CheckTasks(); }

        public void CheckTasks()
        {
            lock (tasks)
            {
                // Look backwards so items do not shift their indices around
                for (int x = tasks.Count - 1; x > -1; x--)
                {
                    // Guards against the list shrinking during the loop while post-processing
                    // runs.
                    if (x >= tasks.Count)
                        continue;
                    if (tasks[x].State == TaskState.Stopped)
                    {
                        Task task = tasks[x];
                        try
                        {
                            // Removed before PostExecute so a failure there cannot leave a
                            // completed task in the list.
                            tasks.RemoveAt(x);
                            PostExecute(task);
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("Task post-execute failure in task '" +
                                task.GetType().Name + "': " + e.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues (or executes) a task, calling OnTaskFinish when done (regardless of thread).
        /// </summary>
        public void Run(Task task)
        {
            if (PreExecute(task))
            {
                lock (tasks)
                {
                    tasks.Add(task);
                }
                pool.Queue(task);
            }
            else
            {
                // A task rejected before running still gets OnTaskFinish, so its synopsis is
                // shown.
                if (invokeForm != null)
                    invokeForm.Invoke(new TaskDelegate(OnTaskFinish), new object[] {task});
            }
        }

        /// <summary>
        /// Immediately runs a task, bypassing all state management and threading.
        /// </summary>
        public bool RunUnthreaded(Task task)
        {
            if (PreExecute(task))
            {
                // Runs on the calling thread and blocks it; the task never enters the list.
                task.Execute();
                PostExecute(task);
                return task.Result == TaskResult.Success;
            }
            else
            {
                if (invokeForm != null)
                {
                    // Unlike PostExecute, this path does not check MainForm for null.
                    if (!Analyzer.MainForm.IsClosing)
                        invokeForm.Invoke(new TaskDelegate(OnTaskFinish), new object[] {task});
                }

                return false;
            }
        }

        /// <summary>
        /// Cancels a task if it hasn't started yet.
        /// </summary>
        public void Stop(Task task)
        {
            lock (tasks)
            {
                // Only a pending task is removed and finished here; a running task finishes later
                // through CheckTasks.
                bool pending = task.State == TaskState.Pending;
                if (pending)
                    tasks.Remove(task);
                tasks.Stop(task);
                if (pending)
                    PostExecute(task);
            }
        }

        /// <summary>
        /// Stops the execution of all queued and active tasks.
        /// </summary>
        public void Stop()
        {
            lock (tasks)
            {
                tasks.Stop();
            }
        }

        /// <summary>
        /// Waits until all tasks are done before returning.
        /// </summary>
        private void WaitUntilStopped()
        {
            while (GetSnapshot().Length != 0)
            {
                Thread.Sleep(500);
                CheckTasks();
            }
        }

        /// <summary>
        /// Returns snapshots of the active and queued tasks.
        /// </summary>
        public TaskSnapshot[] GetSnapshot()
        {
            lock (tasks)
            {
                TaskSnapshot[] snapshots = new TaskSnapshot[tasks.Count];
                for (int i = 0; i < tasks.Count; i++)
                    snapshots[i] = tasks[i].GetSnapshot();
                return snapshots;
            }
        }

        /// <summary>
        /// Returns a storage import task that's importing a given storage.
        /// </summary>
        public TaskSnapshot GetStorageImportTask(string storagename)
        {
            lock (tasks)
            {
                for (int i = 0; i < tasks.Count; i++)
                {
                    if (tasks[i] is BaseImportTask && ((BaseImportTask)tasks[i]).Storage == storagename)
                        return new TaskSnapshot(tasks[i]);
                }
                return null;
            }
        }

        /// <summary>
        /// Called after a task has completed on the main thread.  Raises
        /// TaskFinish event, displays Synopsis dialogs, etc.
        /// </summary>
        /// <param name="task"></param>
        protected void OnTaskFinish(Task task)
        {
            try
            {
                if (TaskFinish != null)
                {
                    TaskFinish(this, new TaskEventArgs(task));
                    // Commit runs only when a TaskFinish handler is attached and the task
                    // completed.
                    if (task.Result == TaskResult.Success)
                        Analyzer.Commit();
                }
            }
            catch (Exception e)
            {
                task.Synopsis.Add("Error on task completion", e);
            }

            // The synopsis dialog is shown only for top-level tasks with entries and only while
            // Analyzer.Tasking is false.
            if (!Analyzer.Tasking && task.Parent == null && task.Synopsis.Entries.Count > 0)
                SynopsisDialog.Execute(Analyzer.MainForm, task.Synopsis);
        }
	}
}
