using System;

namespace SyviNia.Common
{
	/// <summary>
	/// One run of a template: Execute produces its output, Stop asks a run in progress to end.
	/// </summary>
	[Serializable]
	public abstract class TemplateSchedule
	{
		private string scheduleID;
		private TemplateID templateID;

		protected TemplateSchedule(string scheduleID, TemplateID templateID)
		{
			this.scheduleID = scheduleID;
			this.templateID = templateID;
		}

		public string ScheduleID
		{
			get
			{
				return scheduleID;
			}
		}

		public TemplateID TemplateID
		{
			get
			{
				return templateID;
			}
		}

		/// <summary>
		/// The time the output of a run starting now is stamped with.
		/// </summary>
		public DateTime GetNextExecutionTime()
		{
			return DateTime.Now;
		}

		public abstract ScheduledTemplateOutput Execute();

		/// <summary>
		/// Asks a run in progress to end; schedules with a processor pass it on.
		/// </summary>
		public virtual void Stop()
		{
		}

		/// <summary>
		/// Progress of a run: records read so far, of Size.
		/// </summary>
		public virtual long Position
		{
			get
			{
				return 0;
			}
		}

		public virtual long Size
		{
			get
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Identifies the output of one run: the template version and the scheduled time.
	/// </summary>
	[Serializable]
	public class ScheduledTemplateOutputID
	{
		private TemplateID templateID;
		private DateTime scheduledTime;

		public ScheduledTemplateOutputID(TemplateID templateID, DateTime scheduledTime)
		{
			this.templateID = templateID;
			this.scheduledTime = scheduledTime;
		}

		public TemplateID TemplateID
		{
			get
			{
				return templateID;
			}
		}

		public DateTime ScheduledTime
		{
			get
			{
				return scheduledTime;
			}
		}

		public bool Matches(ScheduledTemplateOutputID other)
		{
			return other != null && scheduledTime == other.scheduledTime &&
				((templateID == null) ? other.templateID == null : templateID.Matches(other.templateID));
		}

		public override string ToString()
		{
			return ((templateID == null) ? "" : templateID.DisplayName) + " " + scheduledTime.ToString();
		}
	}

	/// <summary>
	/// Base of the results of a template run (analyses, summary and trend reports).
	/// </summary>
	[Serializable]
	public abstract class ScheduledTemplateOutput
	{
		private ScheduledTemplateOutputID id;

		protected ScheduledTemplateOutput(TemplateID templateID, DateTime scheduledTime)
		{
			id = new ScheduledTemplateOutputID(templateID, scheduledTime);
		}

		public ScheduledTemplateOutputID ID
		{
			get
			{
				return id;
			}
		}

		public TemplateID TemplateID
		{
			get
			{
				return id.TemplateID;
			}
		}

		public DateTime ScheduledTime
		{
			get
			{
				return id.ScheduledTime;
			}
		}
	}

	/// <summary>
	/// Base of the objects that carry out a template run for a schedule.
	/// </summary>
	public abstract class TemplateProcessor
	{
		protected TemplateSchedule schedule;

		public virtual void Run(TemplateSchedule schedule)
		{
			this.schedule = schedule;
		}

		public virtual long Position
		{
			get
			{
				return 0;
			}
		}

		public virtual long Size
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// What the run is doing now, for display.
		/// </summary>
		public virtual string GetAction()
		{
			return "";
		}
	}
}
