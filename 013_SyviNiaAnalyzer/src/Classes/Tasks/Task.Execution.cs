/*
 * Runs a queued task through its life. Execute moves a Pending task to Running, opens it, and
 * calls Process once for one-shot tasks or repeatedly while IsActive holds. It then closes the
 * task and sets Result to Failed, Interrupted or Success. Any exception is stored in Error and
 * added to the synopsis, and the finally block copies timing and result into the synopsis.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public abstract partial class Task
	{
		protected virtual long Position { get { return 0; } }
		/// <summary>
		/// -1 marks progress as unknown; ProgressKnown tests for exactly this value.
		/// </summary>
		protected virtual long Size { get { return -1; } }

		public bool ProgressKnown
		{
			get { return Size != -1; }
		}

		public double Progress
		{
			get
			{
				if (Size == 0)
					return 0.0;
				// E.g. Position 10 of Size 18 gives about 0.56.
				return (float)Position / (float)Size;
			}
		}

		public virtual bool IsActive
		{
			get { return State != TaskState.Stopping; }
		}

		// Is the task a one-shot (eg. one-time schedule tasks)
		public virtual bool IsOneShot
		{
			get { return false; }
		}

		public virtual bool IsConfigured
		{
			get { return false; }
		}

		public virtual string Description(string caption)
		{
			return "";
		}

		public override void Execute()
		{
			// Only a task that Queue marked Pending runs. If Stop was called first, Pending became
			// Stopping, and the task is just marked Stopped here with Result unchanged.
			if (state != TaskState.Pending)
			{
				state = TaskState.Stopped;
				return;
			}

			startTime = DateTime.Now;
			try
			{
				state = TaskState.Running;
				try {
					synopsis.StartLog();
					System.Diagnostics.Trace.WriteLine(string.Format("Opening task '{0}'", Name));
					// Open sits outside the inner try/finally, so Close runs only if Open
					// returned. An exception from Open lands in the outer catch.
					Open();
					try
					{
						try
						{
							System.Diagnostics.Trace.WriteLine(string.Format("Running task '{0}'", Name));
							if (IsOneShot)
								Process();
							else
								while (IsActive)
									Process();
						}
						catch (Exception e)
						{
							result = TaskResult.Failed;
							error = e;
							TraceException(e);
							synopsis.Add(e);
						}
					}
					finally
					{
						System.Diagnostics.Trace.WriteLine(string.Format("Closing task '{0}'", Name));
						Close();
						synopsis.StopLog();
					}
					if (result != TaskResult.Failed)
						result = State == TaskState.Stopping ? TaskResult.Interrupted : TaskResult.Success;
				}
				catch (Exception e)
				{
					result = TaskResult.Failed;
					error = e;
					TraceException(e);
					synopsis.Add(e);
				}
			}
			finally
			{
				stopTime = DateTime.Now;
				state = TaskState.Stopped;
				synopsis.Duration = Duration;
				synopsis.Result = Result;
				synopsis.Date = StopTime;
			}
		}
	}
}
