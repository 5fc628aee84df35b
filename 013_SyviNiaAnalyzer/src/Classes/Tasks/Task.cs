/*
 * Base state for analyzer tasks: state, result, error, synopsis and parent, plus the abstract
 * Open/Process/Close steps that Execute drives. State goes from Stopped to Pending through Queue,
 * to Running in Execute, to Stopping through Stop, and back to Stopped when Execute ends. Queue
 * refuses a task that is not Stopped.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public abstract partial class Task : SyviNia.Library.Task, ICloneable
	{
		private Synopsis synopsis;
		private Task	 parent;

		protected Exception error;
		protected TaskState state = TaskState.Stopped;
		protected TaskResult result;

		public abstract string Name { get; }

		public abstract void Assign(Task source);
		public abstract void Open();
		public abstract void Process();
		public abstract void Close();

		public virtual string CurrentAction
		{
			get
			{
				return null;
			}
		}

		public virtual string ImageName
		{
			get
			{
				return null;
			}
		}

		public virtual void Validate()
		{
		}

		public object Clone()
		{
			// Requires the concrete type to have a public parameterless constructor; Assign then
			// copies this task's configuration into the new instance.
			Task task = (Task)Activator.CreateInstance(GetType());
			task.Assign(this);
			return task;
		}

		public override void Stop()
		{
			// A Stopped task stays Stopped. A Pending or Running one becomes Stopping, which ends
			// the Process loop through IsActive.
			if (state != TaskState.Stopped)
				state = TaskState.Stopping;
		}

		// Called by queue object to flag the task as pending & ready to execute
		protected internal virtual void Queue()
		{
			if (state != TaskState.Stopped)
				throw new InvalidOperationException(SyviNia.Analyzer.Resources.Strings.Localizer["Task.CannotQueueRunningTask"]);

			// Each queueing gets a fresh synopsis and clears the previous result.
			this.synopsis = new Synopsis(Name);
			this.result = default(TaskResult);
			this.state = TaskState.Pending;
		}

		// Called when the task failed before it could execute
		protected internal void PreExecuteFailure()
		{
			this.state = TaskState.Stopped;
			this.result = TaskResult.Failed;
		}

		protected void TraceException(Exception e)
		{
			Analyzer.TraceException(e);
		}

		public Synopsis Synopsis
		{
			get { return synopsis; }
			set { synopsis = value; }
		}

		public Task Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public virtual bool ShowSynopsis
		{
			get { return true; }
		}

		public Exception Error
		{
			get { return error; }
		}

		public TaskState State
		{
			get { return state; }
		}

		public TaskResult Result
		{
			get { return result; }
		}

		public bool IsRunning
		{
			get { return state == TaskState.Running; }
		}

		public TaskSnapshot GetSnapshot()
		{
			return new TaskSnapshot(this);
		}
	}
}
