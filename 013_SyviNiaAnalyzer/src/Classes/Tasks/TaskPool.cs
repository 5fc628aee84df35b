using System;
using System.Collections.Generic;
using System.Threading;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Runs queued tasks on background threads, first in first out, with at most MaxActive of
	/// them executing at once. The task manager watches the tasks' state to see them finish.
	/// </summary>
	public class TaskPool
	{
		private readonly Queue<SyviNia.Library.Task> waiting = new Queue<SyviNia.Library.Task>();
		private int maxActive = 1;
		private int active;

		public int MaxActive
		{
			get { return maxActive; }
			set { lock (waiting) maxActive = value; StartWaiting(); }
		}

		public void Queue(SyviNia.Library.Task task)
		{
			lock (waiting)
				waiting.Enqueue(task);
			StartWaiting();
		}

		private void StartWaiting()
		{
			lock (waiting)
			{
				while (active < maxActive && waiting.Count > 0)
				{
					SyviNia.Library.Task task = waiting.Dequeue();
					active++;
					Thread thread = new Thread(Run);
					thread.IsBackground = true;
					thread.Name = "Task";
					thread.Start(task);
				}
			}
		}

		private void Run(object state)
		{
			try
			{
				((SyviNia.Library.Task)state).Execute();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Task thread failure: " + e.ToString());
			}
			finally
			{
				lock (waiting)
					active--;
				StartWaiting();
			}
		}
	}
}
