using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;

using SyviNia.Library;
using SyviNia.Common.Resources;

namespace SyviNia.Common
{
	/// <summary>
	/// A synopsis class which can provide details about information gathered by tasks.
	/// </summary>
	public class Synopsis : ISyviNiaXml
	{
		// Private members
		private string							name;
		private DateTime						date = DateTime.MinValue;
		private	SynopsisEntryCollection			entries;
		private List<string>					log = new List<string>();
		private TaskResult						result;
		private TimeSpan						duration;

		/// <summary>
		/// Static, so the setting applies to every synopsis in the process at once.
		/// </summary>
		private static bool						synopsisStack = false;

		// Constructors
		/// <summary>
		/// Constructs an empty task synopsis
		/// </summary>
		public Synopsis()
		{
			entries = new SynopsisEntryCollection();
		}

		/// <summary>
		/// Constructs a task synopsis with a given name
		/// </summary>
		/// <param name="name">The task name to summarise</param>
		public Synopsis(string name) : this()
		{
			this.name = name;
		}

		/// <summary>
		/// Constructs a synopsis from an XML stream
		/// </summary>
		/// <param name="reader">The xml reader</param>
		public Synopsis(XmlReader reader) : this()
		{
			Read(reader);
		}

		// Accessors
		/// <summary>
		/// Gets the name of this synopsis
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// Get an enumeration of all the synopsis entries
		/// </summary>
		public SynopsisEntryCollection Entries
		{
			get
			{
				return this.entries;
			}
		}

		/// <summary>
		/// Gets a collection of information logged by the task
		/// </summary>
		public List<string> Log
		{
			get
			{
				return log;
			}
		}

		/// <summary>
		/// Gets or sets the result of the synopsis
		/// </summary>
		public TaskResult Result
		{
			get
			{
				return this.result;
			}
			set
			{
				this.result = value;
			}
		}

		/// <summary>
		/// Gets or sets the duration of a complete synopsis
		/// </summary>
		public TimeSpan Duration
		{
			get
			{
				return this.duration;
			}
			set
			{
				// Fractional seconds are dropped: 1.75 seconds is stored as 1 second.
				this.duration = new TimeSpan(value.Days, value.Hours, value.Minutes, value.Seconds);
			}
		}

		/// <summary>
		/// Gets or sets the date this synopsis occurred
		/// </summary>
		public DateTime Date
		{
			get
			{
				return date;
			}
			set
			{
				date = value;
			}
		}

		/// <summary>
		/// Gets the status of the task as a short piece of text
		/// </summary>
		public string GetResultText()
		{
			StringBuilder builder = new StringBuilder();

			// Output the duration
			if(duration != TimeSpan.Zero)
			{
				// The resource key is built from the enum name, for example "TaskResult.Success";
				// the header appears only when a duration is set.
				builder.Append(Strings.Localizer.GetFormat("TaskResult." + result, name, duration));
				builder.Append('\n');
			}

			// Output the synopsis
			foreach(SynopsisEntry entry in entries)
			{
				builder.Append(entry.ToString());
				builder.Append('\n');
			}

			return builder.ToString();
		}

		// Static
		public static bool ShowExceptionStack
		{
			get
			{
				return synopsisStack;
			}
			set
			{
				synopsisStack = value;
			}
		}

		private string GetExceptionMessage(Exception ex)
		{
			// Inner messages nest in brackets, for example "A (B (C))".
			if (ex.InnerException == null)
				return ex.Message;
			else
				return string.Format("{0} ({1})", ex.Message, GetExceptionMessage(ex.InnerException));
		}

		/// <summary>
		/// Adds an error message based on a caught exception
		/// </summary>
		/// <param name="ex">The exception that has been caught</param>
		public int Add(Exception ex)
		{
			return this.entries.Add(new SynopsisMessage(synopsisStack?ex.ToString():GetExceptionMessage(ex), SynopsisMessageType.Error));
		}

		/// <summary>
		/// Adds an error message based on a caught exception
		/// </summary>
		/// <param name="prefix">The content to prefix the exception message with</param>
		/// <param name="ex">The exception that has been caught</param>
		public int Add(string prefix, Exception ex)
		{
			// Unlike Add(Exception), only the outer message is used here; inner exceptions are not
			// included.
			return this.entries.Add(new SynopsisMessage(prefix+": "+(synopsisStack?ex.ToString():ex.Message), SynopsisMessageType.Error));
		}

		/// <summary>
		/// Adds a standard message to the synopsis
		/// </summary>
		/// <param name="message">The message to add</param>
		public int Add(string message)
		{
			return this.entries.Add(new SynopsisMessage(message, SynopsisMessageType.Information));
		}

		/// <summary>
		/// Adds a message to the synopsis
		/// </summary>
		/// <param name="message">The message to add</param>
		/// <param name="entryType">The severity of the message</param>
		public int Add(string message, SynopsisMessageType entryType)
		{
			return this.entries.Add(new SynopsisMessage(message, entryType));
		}

		/// <summary>
		/// Adds a sub-synopsis to the current synopsis
		/// </summary>
		/// <param name="subSynopsis">The subsynopsis to add</param>
		public int Add(Synopsis subSynopsis)
		{
			return entries.Add(new SynopsisSubSynopsis(subSynopsis));
		}

		/// <summary>
		/// Start gathering details sent through Debug.WriteLine
		/// </summary>
		public void StartLog()
		{
			// Calling this twice registers a second listener and the first reference is lost, so
			// StopLog removes only the later one.
			Trace.Listeners.Add(traceListener = new SynopsisTraceListener(this));
		}

		/// <summary>
		/// Stop gathering details sent through Debug.WriteLine
		/// </summary>
		public void StopLog()
		{
			if(traceListener != null)
				Trace.Listeners.Remove(traceListener);
		}

		private Synopsis.SynopsisTraceListener traceListener;

		private class SynopsisTraceListener : TraceListener
		{
			public SynopsisTraceListener(Synopsis synopsis)
			{
				this.synopsis = synopsis;
				this.startTime = DateTime.Now;
			}

			/// <summary>
			/// Write is routed to WriteLine, so partial writes each become a separate log line.
			/// </summary>
			public override void Write(string message)
			{
				WriteLine(message);
			}

			public override void WriteLine(string message)
			{
				// Each line is stamped with time elapsed since StartLog, not wall-clock time.
				synopsis.Log.Add((DateTime.Now - startTime) + " " + message);
			}

			private Synopsis synopsis;
			private DateTime startTime;
		}

		// ISyviNiaXml Members
		/// <summary>
		/// Reads the content of the synopsis from an XmlReader
		/// </summary>
		/// <param name="reader">The reader to load the synopsis from</param>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("synopsis");

			while(reader.NodeType != XmlNodeType.EndElement)
			{
				string elementName = reader.Name;
				switch(elementName)
				{
					case "name":
						name = reader.ReadElementString("name");
						break;

					case "result":
						result = (TaskResult)Enum.Parse(typeof(TaskResult), reader.ReadElementString("result"));
						break;

					case "duration":
						duration = new TimeSpan(long.Parse(reader.ReadElementString("duration")));
						break;

					case "date":
						string value = reader.ReadElementString("date");
						// Older text dates contain a colon and are parsed as text; numeric values
						// are ticks, the form Write produces. Bad input falls back to MinValue or
						// tick 0.
						if(value.Contains(":"))
						{
							if(!DateTime.TryParse(value, out date))
								date = DateTime.MinValue;
						}
						else
						{
							long num = 0;
							if(!long.TryParse(value, out num))
								num = 0;
							date = new DateTime(num);
						}
						break;

					case "entries":
						if(reader.IsEmptyElement)
							// Read empty
							reader.ReadStartElement("entries");
						else
						{
							reader.ReadStartElement("entries");
							// Entries are cleared only when a non-empty entries element is read,
							// so an empty element keeps any existing entries.
							entries.Clear();
							while(reader.NodeType != XmlNodeType.EndElement)
							{
								elementName = reader.Name;
								switch(elementName)
								{
									case "message":
										entries.Add(new SynopsisMessage(reader));
										break;

									case "subSynopsis":
										entries.Add(new SynopsisSubSynopsis(reader));
										break;

									default:
										reader.Skip();
										break;
								}
							}

							reader.ReadEndElement();
						}
						break;

					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}
		/// <summary>
		/// Writes the content of the synopsis to an XmlWriter
		/// </summary>
		/// <param name="writer">The writer to save the synopsis to</param>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("synopsis");

			// name
			writer.WriteElementString("name", name);

			// result
			writer.WriteElementString("result", result.ToString());

			// duration
			writer.WriteElementString("duration", duration.Ticks.ToString());

			// date
			writer.WriteElementString("date", date.Ticks.ToString());

			writer.WriteStartElement("entries");
			foreach(SynopsisEntry entry in entries)
			{
				ISyviNiaXml xmlEntry = entry as ISyviNiaXml;
				if(xmlEntry != null)
					xmlEntry.Write(writer);
				else
					throw new InvalidOperationException("Unsupported synopsis entry type for XML serialization: "+entry.GetType().Name);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// A collection of SynopsisEntry instances
	/// </summary>
	public class SynopsisEntryCollection : CollectionBase
	{
		/// <summary>
		/// Adds an entry to the collection
		/// </summary>
		/// <param name="item">The item to add to the collection</param>
		public int Add(SynopsisEntry item)
		{
			return this.List.Add(item);
		}

		/// <summary>
		/// Accesses an entry in the collection by its index
		/// </summary>
		/// <param name="index">The index of the entry to retrieve</param>
		public SynopsisEntry this[int index]
		{
			get
			{
				return (SynopsisEntry)this.List[index];
			}
		}
	}

	/// <summary>
	/// A value entry in the synopsis, may contain a message, a sub-synopsis, or an image.
	/// </summary>
	public abstract class SynopsisEntry
	{
		/// <summary>
		/// A protected constructor to initialize the object
		/// </summary>
		protected SynopsisEntry()
		{
		}

		/// <summary>
		/// Constructs an entry with text and an image name
		/// </summary>
		public SynopsisEntry(string text, string imageName) : this()
		{
			this.text = text;
			this.imageName = imageName;
		}

		/// <summary>
		/// The text content of this synopsis entry
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
		}

		/// <summary>
		/// The name of the image associated with this synopsis entry
		/// </summary>
		public string ImageName
		{
			get
			{
				return this.imageName;
			}
		}

		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Protected members of the synopsis entry
		/// </summary>
		protected String	text;
		protected string	imageName;
	}

	/// <summary>
	/// Contains a message in the synopsis
	/// </summary>
	public class SynopsisMessage : SynopsisEntry, ISyviNiaXml
	{
		/// <summary>
		/// Constructs an empty SynopsisEntry object
		/// </summary>
		/// <param name="reader">The reader to create the message from</param>
		public SynopsisMessage(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Constructs a SynopsisEntry object, with a message and severity
		/// </summary>
		/// <param name="message">The text for the object to contain</param>
		/// <param name="entryType">The severity of the message</param>
		public SynopsisMessage(string message, SynopsisMessageType entryType) : base(message, GetImageName(entryType))
		{
			this.entryType = entryType;
		}

		private SynopsisMessageType entryType;

		/// <summary>
		/// Gets the severity of the message
		/// </summary>
		public SynopsisMessageType EntryType
		{
			get
			{
				return entryType;
			}
		}

		private static string GetImageName(SynopsisMessageType type)
		{
			switch(type)
			{
				case SynopsisMessageType.Information:
					return "Information";

				case SynopsisMessageType.Warning:
					return "Warning";

				case SynopsisMessageType.Error:
					return "Error";

				default:
					// Also reached by the base constructor call, so an undefined type fails
					// construction.
					throw new InvalidOperationException("Specified SynopsisEntryType was not recognised by GetImageName");
			}
		}

		public override string ToString()
		{
			switch(this.entryType)
			{
				case SynopsisMessageType.Information:
					return "[i] " + this.Text;

				case SynopsisMessageType.Warning:
					return "[!] " + this.Text;

				case SynopsisMessageType.Error:
					return "[X] " + this.Text;

				default:
					return "    " + this.Text;
			}
		}

		// ISyviNiaXml Members
		/// <summary>
		/// Reads the content of the synopsis entry from an XmlReader
		/// </summary>
		/// <param name="reader">The reader to load the entry from</param>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("message");

			while(reader.NodeType != XmlNodeType.EndElement)
			{
				switch(reader.Name)
				{
					case "text":
						text = reader.ReadElementString("text");
						break;

					case "entryType":
						try
						{
							entryType = (SynopsisMessageType)Enum.Parse(typeof(SynopsisMessageType), reader.ReadElementString("entryType"));
						}
						catch
						{
							// An unreadable type is treated as an error so it still shows as a
							// failure.
							entryType = SynopsisMessageType.Error;
						}
						// The image name is derived from the type, so it stays in step with any
						// fallback above.
						imageName = GetImageName(entryType);
						break;

					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}
		/// <summary>
		/// Writes the content of the synopsis entry to an XmlWriter
		/// </summary>
		/// <param name="writer">The writer to save the entry to</param>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("message");
			writer.WriteElementString("text", Text);
			writer.WriteElementString("entryType", entryType.ToString());
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Contains another synopsis in the synopsis
	/// </summary>
	public class SynopsisSubSynopsis : SynopsisEntry, ISyviNiaXml
	{
		/// <summary>
		/// Constructs an empty SynopsisEntry object
		/// </summary>
		/// <param name="reader">The reader to create the sub synopsis from</param>
		public SynopsisSubSynopsis(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Constructs a SynopsisEntry object, with a SubSynopsis
		/// </summary>
		public SynopsisSubSynopsis(Synopsis subSynopsis) : base(subSynopsis.Name, subSynopsis.Result==TaskResult.Success?"Tick":"Cross")
		{
			this.subSynopsis = subSynopsis;
		}

		private Synopsis subSynopsis;

		/// <summary>
		/// Gets the sub-synopsis object
		/// </summary>
		public Synopsis SubSynopsis
		{
			get
			{
				return subSynopsis;
			}
		}

		public override string ToString()
		{
			// Indents every line after the first so nested results show under their parent.
			return subSynopsis.GetResultText().Replace("\n", "\n\t");
		}

		// ISyviNiaXml Members
		/// <summary>
		/// Reads the content of the synopsis entry from an XmlReader
		/// </summary>
		/// <param name="reader">The reader to load the entry from</param>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("subSynopsis");

			subSynopsis = new Synopsis(reader);

			reader.ReadEndElement();

			// This null check comes after subSynopsis has already been assigned and is used in the
			// next line.
			text = (subSynopsis!=null)?subSynopsis.Name:"";
			imageName = (subSynopsis.Result == TaskResult.Success)?"Tick":"Cross";
		}
		/// <summary>
		/// Writes the content of the synopsis entry to an XmlWriter
		/// </summary>
		/// <param name="writer">The writer to save the entry to</param>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("subSynopsis");
			subSynopsis.Write(writer);
			writer.WriteEndElement();
		}
	}
}
