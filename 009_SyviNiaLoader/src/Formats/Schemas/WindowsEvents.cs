/*
 * Holds one Windows event log entry built from a WMI management object, copying each property that
 * the constructor reads into a private field behind a plain property. The constructor looks each
 * property up by name. Missing values become 0, an empty string or DateTime.MinValue, and numeric
 * text is parsed with TryParse, so bad numbers also become 0. WMI timestamps go through
 * ParseDateTime, which keeps only the date and whole seconds. The parameterless constructor leaves
 * every field at its initialiser default, and Clone copies all fields in one shallow pass.
 */
using System;
using System.Diagnostics;
using System.Globalization;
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
	public class WindowsEvents : UserSchema
	{
		private int categoryNumber = 0;
		private string category = "";
		private string machineName = "";
		private int eventCode = 0;
		private long eventIdentifier = 0;
		private int typeID = 0;
		private string logFile = "";
		private string message = "";
		private int recordNumber = 0;
		private string sourceName = "";
		private DateTime timeWritten = DateTime.MinValue;
		private string type = "";

		public WindowsEvents() {}

		/// <summary>
		/// Each property is checked for null before ToString is called. A null value falls back to
		/// the same default the field initialiser uses, so missing data looks the same here as in
		/// an object built empty.
		/// </summary>
		public WindowsEvents(ManagementBaseObject manObj)
		{
			int value;
			if (manObj["Category"] != null)
			{
				// Non-numeric or out-of-range text, such as a number above int.MaxValue, leaves 0
				// here rather than throwing.
				if (!int.TryParse(manObj["Category"].ToString(), out value))
					value = 0;
				categoryNumber = value;
			}
			else
				categoryNumber = 0;

			if (manObj["CategoryString"] != null) 
				category = manObj["CategoryString"].ToString();
			else
				category = "";

			if (null != manObj["ComputerName"])
				machineName = manObj["ComputerName"].ToString();
			else
				machineName = "";

			if (manObj["EventCode"] != null)
			{
				if (!int.TryParse(manObj["EventCode"].ToString(), out value))
					value = 0;
				eventCode = value;
			}
			else
				eventCode = 0;

			if (manObj["EventIdentifier"] != null)
			{
				long value1;
				// Parsed as long, so values beyond int.MaxValue, which would turn into 0 in the
				// int fields, are kept here.
				if (!long.TryParse(manObj["EventIdentifier"].ToString(), out value1))
					value1 = 0;
				eventIdentifier = value1;
			}
			else
				eventIdentifier = 0;

			if (manObj["EventType"] != null)
			{
				// The numeric WMI EventType goes into typeID, exposed as EventTypeID, while the
				// text Type property further down fills the field exposed as EventType.
				if (!int.TryParse(manObj["EventType"].ToString(), out value))
					value = 0;
				typeID = value;
			}
			else
				typeID = 0;

			if (manObj["LogFile"] != null) 
				logFile = manObj["LogFile"].ToString();
			else
				logFile = "";
		
			if (manObj["Message"] != null)
				message = manObj["Message"].ToString();
			else
				message = "";
			
			if (manObj["RecordNumber"] !=null)
            {
				if (!int.TryParse(manObj["RecordNumber"].ToString(), out value))
					value = 0;
				recordNumber = value;
			}
            else
				recordNumber = 0;

			if (manObj["SourceName"] != null)
				sourceName = manObj["SourceName"].ToString();
            else
				sourceName = "";

			if (manObj["TimeGenerated"] != null)
            {
				// TimeGenerated sets the inherited DateTime, whereas TimeWritten below fills this
				// class's own field.
				DateTime = ParseDateTime(manObj["TimeGenerated"].ToString());
			}
            else
				DateTime = DateTime.MinValue;

			if (manObj["TimeWritten"] != null)
            {
				timeWritten = ParseDateTime(manObj["TimeWritten"].ToString());
			}
            else
				timeWritten = DateTime.MinValue;

			if (manObj["Type"] != null)
				type = manObj["Type"].ToString();
			else
				type = "";

			if (manObj["User"]!=null)
				User = manObj["User"].ToString();
			else
				User = "";

			// ParseDateTime drops the offset suffix of each timestamp, and the offset is set to
			// zero here rather than read from it.
			TimeOffset = TimeSpan.Zero;
		}

		public override object Clone()
		{
			// MemberwiseClone makes a shallow copy of every field, inherited ones included. The
			// fields declared here are ints, longs, strings and a DateTime, so the copy shares
			// nothing mutable through them.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Only the first 14 characters are read, as year, month, day, hour, minute and second; the
		/// fractional part and offset after them are ignored. Input shorter than 14 characters
		/// makes Substring throw ArgumentOutOfRangeException, which propagates out of the
		/// constructor.
		/// </summary>
		private DateTime ParseDateTime(string dt)
		{
			// format - yyyymmddhhmmss.xxxxxx+tttt (20040902143302.000000+060)
			string year = dt.Substring(0, 4);
			string month = dt.Substring(4, 2);
			string day = dt.Substring(6, 2);
			string hour = dt.Substring(8, 2);
			string minute = dt.Substring(10, 2);
			string second = dt.Substring(12, 2);
			// Characters 6-7 come first, then 4-5, then 0-3, and then the time parts, matching the
			// dd/MM/yyyy HH:mm:ss pattern below.
			dt = day + "/" + month + "/" + year + " " + hour + ":" + minute + ":" + second;
			DateTime dtDate;
			// InvariantCulture and the exact pattern make parsing independent of the machine's
			// locale. Impossible values, such as month 13 or hour 25, give DateTime.MinValue
			// instead of throwing.
			if (!DateTime.TryParseExact(dt, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
				dtDate = DateTime.MinValue;
			return dtDate;
		}

		/// <summary>
		/// Category ID of the event log entry.
		/// </summary>
		[DisplayName("Category ID")]
		[ImageName("Id")]
		[Description("Category ID of the event log entry.")]
		public int CategoryNumber
		{
			get
			{
				return categoryNumber;
			}
			set
			{
				categoryNumber = value;
			}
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
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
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
			get
			{
				return machineName;
			}
			set
			{
				machineName = value;
			}
		}

		/// <summary>
		/// Application-specific event identifier for the event entry.
		/// </summary>
		[Basic]
		[DisplayName("Event ID")]
		[Description("Application-specific event identifier for the event entry.")]
		[ImageName("Event")]
		public int EventCode
		{
			// Shown as Event ID by its display attributes, while EventIdentifier is shown as
			// Instance ID.
			get
			{
				return this.eventCode;
			}
			set
			{
				eventCode = value;
			}
		}

		/// <summary>
		/// Resource identifier that designates the message text of the event entry.
		/// </summary>
		[Ignore]
		[DisplayName("Instance ID")]
		[ImageName("Event")]
		[Description("Resource identifier that designates the message text of the event entry.")]
		public long EventIdentifier
		{
			get
			{
				return eventIdentifier;
			}
			set
			{
				eventIdentifier = value;
			}
		}

		/// <summary>
		/// Numerical ID of the event type.
		/// </summary>
		[DisplayName("Event Type ID")]
		[ImageName("Event")]
		[Description("Numerical ID of the event type.")]
		public int EventTypeID
		{
			get
			{
				return typeID;
			}
			set
			{
				typeID = value;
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
		public string LogFile
		{
			get
			{
				return logFile;
			}
			set
			{
				logFile = value;
			}
		}

		/// <summary>
		/// Message associated with the event entry.
		/// </summary>
		[Normalised]
		[ImageName("Message")]
		[Description("Message associated with the event entry.")]
		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		/// <summary>
		/// Record number for the entry in the event log.
		/// </summary>
		[Ignore]
		[DisplayName("Record Number")]
		[ImageName("Version")]
		[Description("Record number for the entry in the event log.")]
		public int RecordNumber  
		{
			get
			{
				return recordNumber;
			}
			set
			{
				recordNumber = value;
			}
		}

		/// <summary>
		/// Source that generated the entry.
		/// </summary>
		[Normalised]
		[DisplayName("Source Name")]
		[Description("Name of the source that generated the entry.")]
		public string SourceName
		{
			get{return sourceName;}
			set{sourceName = value;}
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
			get{return timeWritten;}
			set{timeWritten = value;}
		}

		/// <summary>
		/// The type of event: Error, Warning, Information, Security Audit Success or Failure.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Event Type")]
		[ImageName("Event")]
		[Description("The type of event.")]
		public string EventType
		{
			// Returns the text from the WMI Type property; the numeric WMI EventType value is in
			// EventTypeID.
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
	}
}
