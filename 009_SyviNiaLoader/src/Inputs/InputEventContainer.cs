/*
 * Represents one machine's Windows event logs as a container of InputEventLog children, with WMI
 * connection settings that come either from the parent NtServer or from this container. AddInputs
 * lists the machine's logs, adds an enabled child for each new log and disables existing children
 * that the parent's log filter excludes. GetQuery builds the WQL text that InputEventLog passes to
 * its format. Assign, Write and ReadOne copy and save the local settings. While UseInheritedLogin
 * is true, Password and Options read from the parent, which must then be an NtServer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Windows.Forms;
using System.Xml;
using SyviNia.Library;
using SyviNia.Loader.Display;
using Microsoft.Win32;

namespace SyviNia.Loader.Inputs
{
	public class InputEventContainer : InputContainer
	{
		private string password;
		private bool nonDomain;
		/// <summary>
		/// Starts true, so a new container uses the parent NtServer's login until this is cleared
		/// or ReadOne reads false.
		/// </summary>
		private bool useInheritedLogin =true;

		/// <summary>
		/// These are the local WMI connection settings; Assign clones them instead of sharing the
		/// source's instance.
		/// </summary>
		private ConnectionOptions options = new ConnectionOptions();

		/// <summary>
		/// The filter and the cut-off are stored here for Assign, Write and ReadOne, while the
		/// EventLogs and TimeGenerated getters read the parent's values instead.
		/// </summary>
		List<string> eventLogs = new List<string>();

		DateTime timeGenerated = System.DateTime.MinValue;
		
		public InputEventContainer()
		{
		}
		
		public override string GetDataType()
		{
			return "NT";
		}
		
		public override ParentForm Form()
		{
			// The local machine, matched without regard to case, gets a plain ParentForm, and any
			// other machine name gets the EventLogContainer form; both are bound to this input and
			// restored before they are returned.
			if (InputName.ToLower() == System.Environment.MachineName.ToLower())
			{
				ParentForm form = new ParentForm();
				form.input = this;
				form.Restore();
				return form;
			}
			EventLogContainer eventForm = new EventLogContainer();
			eventForm.input = this;
			eventForm.Restore();
			return eventForm;
		}
		
		public bool UseInheritedLogin
		{
			get { return useInheritedLogin; }
			set { useInheritedLogin = value; }
		}
		
		public string Password
		{
			get {
				// With inherited login the parent is cast to NtServer, so a parent of another type
				// throws InvalidCastException here.
				if (useInheritedLogin)
				{
					return ((NtServer)Parent).Password;
				}
				return password;
			}
			set { password = value; }
		}
		
		public bool NonDomain
		{
			get { return nonDomain; }
			set { nonDomain = value; }
		}
		
		public ConnectionOptions Options
		{
			get {
				if (useInheritedLogin)
				{
					return ((NtServer)Parent).Options;
				}
				return options;
			}
			set { options = value; }
		}
		
		public List<string> EventLogs
		{
			// Reads the parent NtServer's list; the setter stores into the local field, which is
			// the list that Write saves.
			get { return ((NtServer)Parent).EventLogs; }
			set { eventLogs = value; }
		}
		
		public DateTime TimeGenerated
		{
			get { return ((NtServer)Parent).TimeGenerated; }
			set { timeGenerated = value; }
		}
		
		public override void AddInputs()
		{
			ThreadTrace.Write("InputEventContainer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());
			try
			{
				// Cleared first so the issues reflect only this run: a failing log below adds a
				// High issue, and a failing enumeration adds a fatal one.
				Issues.Clear();
				
				// add input objects which dont already exist
				// set enabled status for existing objects
				ThreadTrace.Write("InputEventContainer.AddInputs: Updating inputs for all event logs in '{0}'", GetDisplayPath());
				try
				{
					InputEventLog inputEvent;
					// A null or empty filter turns filtering off and keeps every log. Example:
					// with filter {"System"} and logs Application and System, an existing
					// Application child is disabled and a System child is added if missing.
					bool filterOn = EventLogs != null && EventLogs.Count > 0;
					foreach (EventLog eventLog in EventLog.GetEventLogs(InputName))
					{
						ThreadTrace.Write("InputEventContainer.AddInputs: Updating input for event log '{1}' in '{0}'", GetDisplayPath(), eventLog.LogDisplayName);
						try
						{
							inputEvent = (InputEventLog)Inputs.Find(typeof(InputEventLog), eventLog.LogDisplayName);
						
							// Existing children that pass the filter are left as they are,
							// including their Enabled state.
							if (filterOn && !EventLogs.Contains(eventLog.LogDisplayName))
							{
								ThreadTrace.Write("InputEventContainer.AddInputs: Filtering out event log '{1}' in '{0}'", GetDisplayPath(), eventLog.LogDisplayName);
								if (inputEvent != null) { inputEvent.Enabled = false; }
							}
							else if (inputEvent == null)
							{
								ThreadTrace.Write("InputEventContainer.AddInputs: Event log '{1}' does not exist in '{0}', adding", GetDisplayPath(), eventLog.LogDisplayName);
								inputEvent = new InputEventLog();
								inputEvent.InputName = eventLog.LogDisplayName;
								inputEvent.Group = this.Group;
								Inputs.Add(inputEvent);
								inputEvent.Enabled = true;
							}
						}
						catch (System.Exception ex)
						{
							// Falls back to "Unknown" when the display name is null, so the
							// messages below still name something.
							string logName = eventLog == null ? "Unknown" : eventLog.LogDisplayName ?? "Unknown";
							
							// General Error
							// Write error to thread
							ThreadTrace.Write("InputEventContainer.AddInputs: Error while adding input for event log '{1}' in '{0}': {2}", GetDisplayPath(), logName, ex.ToString());

							Issues.Add(new Issue("Error while adding input for event log '" + logName + "': " + ex.Message, IssuePriority.High, null));
						}
					}
				}
				catch (ArgumentException ex)
				{
					// If the machineName parameter is an invalid computer name
					Issues.AddFatal("The machineName parameter is an invalid computer name. ERROR: " + ex.Message);
					// Write error to thread
					ThreadTrace.Write("InputEventContainer.AddInputs: The machineName parameter is an invalid computer name. ERROR: " + ex.ToString());
				}
				catch (InvalidOperationException ex)
				{
					// Either the user does not have read access to the registry
					// or there is no event log service on the computer
					Issues.AddFatal("You do not have read access to the registry or there is no event log service on the computer. ERROR: " + ex.Message);
					// Write error to thread
					ThreadTrace.Write("InputEventContainer.AddInputs: You do not have read access to the registry or there is no event log service on the computer. ERROR: " + ex.ToString());
				}
				catch (System.Exception ex)
				{
					Issues.AddFatal("Error while updating inputs: " + ex.Message);
					// Write error to thread
					ThreadTrace.Write("InputEventContainer.AddInputs: Error while updating inputs. ERROR: " + ex.ToString());
				}
				
				ThreadTrace.Write("InputEventContainer.AddInputs: Adding new inputs for '{0}'", GetDisplayPath());
				
			}
			catch (System.Exception ex)
			{
				// Write error to thread
				ThreadTrace.Write("InputEventContainer.AddInputs: Error while updating inputs for '{0}'", GetDisplayPath());
				Issues.AddFatal("Error while updating: " + ex.Message);
			}
			
			// Write debug to thread
			ThreadTrace.Write("InputEventContainer.AddInputs: Finished updating '{0}'", GetDisplayPath());
		}
		
		public String GetQuery(string eventLog)
		{			
			// Backslashes are doubled before quotes are escaped, so the backslash added before a
			// quote is not doubled again. For example, A'B becomes A\'B and C:\x becomes C:\\x
			// inside the WQL literal; a null name becomes an empty literal.
			string safeLog = (eventLog ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
			string fullQuery = "SELECT * FROM Win32_NTLogEvent WHERE LogFile = '" + safeLog + "'";
			// The cut-off comes from the TimeGenerated getter, so it is the parent NtServer's
			// value; MinValue means no cut-off, and the date clause is then left out.
			if(this.TimeGenerated != System.DateTime.MinValue)
			{
				// time stamp available, format '20091030'
				fullQuery += " AND TimeGenerated > '" + this.TimeGenerated.ToString("yyyyMMdd") + "'";
			}
			// Always appended last. Example: GetQuery("Application") with no cut-off gives SELECT
			// * FROM Win32_NTLogEvent WHERE LogFile = 'Application' AND RecordNumber >
			// <RecordNumber>.
			fullQuery += " AND RecordNumber > <RecordNumber>";
			
			return fullQuery;
		}

		public override bool CheckPath()
		{
			// An event log container has no path to check, so this always reports success.
			return true;
		}
		
		public override void Assign(Input source)
		{
			base.Assign(source);
			// When the source is another input type, only the base fields are copied.
			if (!(source is InputEventContainer)) { return; }
			InputEventContainer inputSource = (InputEventContainer)source;
			// Cloned so that later changes to either container's options leave the other's
			// unchanged.
			options = (ConnectionOptions)inputSource.options.Clone();
			password = inputSource.password;
			useInheritedLogin = inputSource.useInheritedLogin;
			nonDomain = inputSource.nonDomain;
			timeGenerated = inputSource.timeGenerated;
			
			// The existing list is cleared and refilled rather than replaced, so this container
			// keeps its own list instance.
			eventLogs.Clear();
			foreach (string eventLog in inputSource.eventLogs)
			{ eventLogs.Add(eventLog); }			
		}
		
		public override void Write(XmlWriter writer)
		{
			base.Write(writer);
			// Written in the default DateTime.ToString format; ReadOne parses it back with
			// TryParse.
			writer.WriteElementString("TimeGenerated", timeGenerated.ToString());
			
			writer.WriteStartElement("EventLogs");
			foreach (string eventLog in eventLogs)
			{ XmlSupport.WriteElement(writer, "EventLog", eventLog); }
			writer.WriteEndElement();
			
			writer.WriteElementString("useInheritedLogin", useInheritedLogin.ToString());
			writer.WriteElementString("NonDomain", nonDomain.ToString());
			
			// Credentials are saved only for a container with its own login; the password goes
			// through SimpleCrypt, and a missing or empty value is written as an empty element.
			if (!UseInheritedLogin)
			{
				writer.WriteElementString("Options.Username", options != null ? !string.IsNullOrEmpty(options.Username) ? options.Username : "" : "");
				writer.WriteElementString("Options.Password", options != null ? !string.IsNullOrEmpty(password) ? SimpleCrypt.Encrypt(password) : "" : "");
			}
		}

		public override bool ReadOne(XmlReader reader)
		{
			// Each case must consume its element, or the reader would stay on the same node and
			// the loop would never end.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Options.Username":
						options.Username = reader.ReadElementString();
						break;
					case "Options.Password":
						// The decrypted password is kept both in the field and in the local
						// options, so both hold the same value.
						password = SimpleCrypt.Decrypt(reader.ReadElementString());
						options.Password = password;
						break;
					case "NonDomain":
						nonDomain = Convert.ToBoolean(reader.ReadElementString());
						break;
					case "useInheritedLogin":
						useInheritedLogin = Convert.ToBoolean(reader.ReadElementString());
						break;
					case "TimeGenerated":
						// Text that TryParse cannot read leaves MinValue, which means no cut-off.
						System.DateTime.TryParse(reader.ReadElementString(), out timeGenerated);
						break;
					case "EventLogs":
						// An empty element has no end tag, so reading its start tag alone consumes
						// it.
						if (reader.IsEmptyElement) { reader.ReadStartElement(); break; }
						reader.ReadStartElement();
						while (reader.NodeType != XmlNodeType.EndElement)
						{
							if (reader.Name == "EventLog")
							{
								// Entries are appended to whatever the list already holds, and
								// children other than EventLog are skipped.
								eventLogs.Add(XmlSupport.ReadIfExists(reader, "EventLog"));
							}
							else { reader.Skip(); }
						}
						reader.ReadEndElement();
						break;
					// Each CurrentEventLog value is read to move past it and is then discarded.
					case "CurrentEventLogs":
						if (reader.IsEmptyElement) { reader.ReadStartElement(); break; }
						reader.ReadStartElement();
						while (reader.NodeType != XmlNodeType.EndElement)
						{
							if (reader.Name == "CurrentEventLog")
							{
								XmlSupport.ReadIfExists(reader, "CurrentEventLog");
							}
							else { reader.Skip(); }
						}
						reader.ReadEndElement();
						break;
					default:
						// An unknown element is handed to the base class, and its result is
						// returned without going on with this loop.
						return base.ReadOne(reader);
				}
			}
			return true;
		}
	}
}
