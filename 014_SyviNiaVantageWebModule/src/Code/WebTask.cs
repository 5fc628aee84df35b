using System;
using static SyviNia.Common.Organization;

namespace SyviNia.Vantage.WebModule.Code
{
	/// <summary>
	/// Base for background jobs. It tracks state, owner, the abort request and progress for
	/// display.
	/// </summary>
	public abstract class WebTask
	{
		WebTaskState state = WebTaskState.Stopped;
		Person owner;
		Person abortedBy;
		bool aborted;
		Exception lastError;
		WebTaskResult result;

		public WebTask()
		{
			state = WebTaskState.Stopped;
			result = WebTaskResult.None;
		}
		
		/// <summary>
		/// Resets the abort flags before a run, so a reused task starts out not aborted.
		/// </summary>
		internal void Prepare()
		{
			aborted = false;
			abortedBy = null;
		}
		
		/// <summary>
		/// The person that started this task.
		/// </summary>
		public Person Owner {
			get { return owner; }
			set { owner = value; }
		}

		/// <summary>
		/// Gets a string containing the task's name
		/// </summary>
		public abstract string Name { get; }
		
		/// <summary>
		/// Gets a string representing the task's action
		/// </summary>
		public abstract string Action { get; }
		
		/// <summary>
		/// Gets a string representing any result action. 
		/// This URL should point to an .aspx page that handles the current user and the result of this task.
		/// </summary>
		public abstract string PostExecPath { get; }
		
		/// <summary>
		/// True while the task is not aborted.
		/// This is used when loading multiple tasks for endless looping until aboted.
		/// </summary>
		public virtual bool Active {
			get { return !Aborted; }
		}
		
		/// <summary>
		/// The person that cancelled this task.
		/// </summary>
		public Person AbortedBy {
			get { return this.abortedBy; }
		}

		/// <summary>
		/// True when the task has been aborted
		/// </summary>
		public bool Aborted {
			get { return aborted; }
		}

		/// <summary>
		/// Aborts a running task
		/// </summary>
		public virtual void Abort(Person abortBy)
		{
			// A stopped task ignores Abort. Otherwise the aborter is recorded and the state moves
			// to Stopping, leaving the running code to notice and stop.
			if (state != WebTaskState.Stopped) {
				this.abortedBy = abortBy;
				this.aborted = true;
				this.state = WebTaskState.Stopping;
			}
		}
		
		public Exception LastError {
			get { return lastError; }
			set { lastError = value; }
		}
		
		public WebTaskState State {
			get { return state; }
			set { state = value; }
		}
		
		public WebTaskResult Result {
			get { return result; }
			set { result = value; }
		}

		public float Progress {
			// Gives a fraction from 0 to 1, for example 250 of 1000 gives 0.25. A size of zero or
			// less reports 0 so there is no division by zero.
			get { return Size > 0 ? (float)Position / (float)Size : 0; }
		}

		/// <summary>
		/// Gets the position of the task
		/// </summary>
		protected abstract long Position { get ; }
		
		/// <summary>
		/// Gets the size of the task
		/// </summary>
		protected abstract long Size { get; }
		
		/// <summary>
		/// Opens the task ready for process.
		/// </summary>
		public abstract void Open();

		/// <summary>
		/// Performs the task's function
		/// </summary>
		public abstract void Process();

		/// <summary>
		/// Closes a task. Calls to Open()/Close cannot be nested, and close may not always follow open.
		/// </summary>		
		public abstract void Close();
	}

	/// <summary>
	/// A serializable task that represents its current state.
	/// </summary>
	public class WebTaskSnapshot
	{
		string name;
		string action;
		string postExecPath;
		Person owner;
		float progress;
		Type taskType;

		public WebTaskSnapshot(WebTask task)
		{
			// Locks the task so all fields are read as one consistent set, provided writers also
			// lock on the task.
			lock (task) {
				name = task.Name;
				action = task.Action;
				postExecPath = task.PostExecPath;
				owner = task.Owner;
				progress = task.Progress;
				taskType = task.GetType();
			}
		}
		
		public string Name {
			get { return name; }
		}
		
		public string Action {
			get { return action; }
		}
		
		public string PostExecPath {
			get { return postExecPath; }
		}
		
		public Person Owner {
			get { return owner; }
		}

		public float Progress {
			get { return progress; }
		}
		
		public Type TaskType {
			get { return taskType; }
		}
	}
}
