using System;
using System.Diagnostics;
using SyviNia.Common;
using System.Management;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Information about a Windows Events object log entry.
	/// </summary>
	[Serializable]
	[BaseSchema()]
	[DisplayName("All Windows Event Schemas")]
	[ImageName("Eventlog")]
	[Obsolete]
	public class WindowsEventSchema : UserSchema
	{
		/// <summary>
		/// Same event log fields as WindowsEvents, under different property names: EntryType,
		/// EventID, InstanceID, Source and LogName.
		/// </summary>
		private int categoryNumber = 0;
		private string category = "";
		private string entryType = "";
		private int eventID = 0;
		private long instanceID = 0;
		private string machineName = "";
		private string message = "";
		private string source = "";
		private DateTime timeWritten = DateTime.MinValue;
		private string logName = "";

		/// <summary>
		/// No WMI constructor is present here, so every value has to be set through the properties.
		/// </summary>
		public WindowsEventSchema(){}
		
		/// <summary>
		/// MemberwiseClone copies every field, all of them value types or strings, so a clone
		/// shares no mutable state.
		/// </summary>
		public override object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Name of the category.
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Category")]
		[Description("Name of the category.")]
		public string Category
		{
			get{return category;}
			set{category = value;}
		}
	
		/// <summary>
		/// Category ID of the event log entry.
		/// </summary>
		[DisplayName("Category ID")]
		[ImageName("Id")]
		[Description("Category ID of the event log entry.")]
		public int CategoryNumber
		{
			get{return categoryNumber;}
			set{categoryNumber = value;}
		}

		/// <summary>
		/// The type of event: Error, Warning, Information, Security Audit Success or Failure.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Event Type")]
		[ImageName("Event")]
		[Description("The type of event.")]
		public string EntryType
		{
			get{return entryType;}
			set{entryType = value;}
		}
		/// <summary>
		/// Application-specific event identifier for the event entry.
		/// </summary>
		[Basic]
		[DisplayName("Event ID")]
		[Description("Application-specific event identifier for the event entry.")]
		[ImageName("Event")]
		public int EventID
		{
			get{return eventID;}
			set{eventID = value;}
		}

		/// <summary>
		/// Resource identifier that designates the message text of the event entry.
		/// </summary>
		[Ignore]
		[DisplayName("Instance ID")]
		[ImageName("Event")]
		[Description("Resource identifier that designates the message text of the event entry.")]
		public long InstanceID
		{
			get{return instanceID;}
			set{instanceID = value;}
		}

		/// <summary>
		/// Name of a computer on which the entry was generated.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Machine Name")]
		[Description("Name of the computer on which the entry was generated.")]
		[ImageName("Computer")]
		public string MachineName
		{
			get{return machineName;}
			set{machineName = value;}
		}

		/// <summary>
		/// Message associated with the event entry.
		/// </summary>
		[Message]
		[ImageName("Message")]
		[Description("Message associated with the event entry.")]
		public string Message
		{
			get{return message;}
			set{message = value;}
		}

		/// <summary>
		/// Source that generated the entry.
		/// </summary>
		[Normalised]
		[DisplayName("Source Name")]
		[Description("Name of the source that generated the entry.")]
		public string Source
		{
			get
			{
				return source;
			}
			set
			{
				source = value;
			}
		}
		
		/// <summary>
		/// Date and time the event was written to the log.
		/// </summary>
		[Ignore]
		[DisplayName("Time Written")]
		[Description("Date and time the event was written to the log.")]
		[ImageName("Date")]
		public DateTime TimeWritten
		{
			get
			{
				return timeWritten;
			}
			set
			{
				timeWritten = value;
			}
		}

		/// <summary>
		/// Name of the event log.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Log Name")]
		[ImageName("EventLog")]
		[Description("Name of the event log.")]
		public string LogName
		{
			get
			{
				return logName;
			}
			set
			{
				logName = value;
			}
		}
	}
}
