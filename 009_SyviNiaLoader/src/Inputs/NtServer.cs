/*
 * Holds shared Windows event log settings: credentials, WMI connection options, chosen log names,
 * a start time and a computer list. It keeps one InputEventContainer child per machine. AddInputs
 * normally asks each machine child to search for its own logs. When the first child is an
 * InputEventLog, it instead lists logs straight from Path through EventLog. AddNewContainer passes
 * the shared settings to each new machine child, Assign copies them from another NtServer, and
 * Write and ReadOne save and restore them as XML, with ReadOne also creating machine children from
 * the Multiple, Machines and NonDomainMachines elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Management;
using SyviNia.Loader.Display;
using SyviNia.Loader.Resources;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Inputs
{
	public class NtServer : InputContainer
	{
		private string username = null;
		private string password = null;
        private List<string> computers = new List<string>();
		/// <summary>
		/// This object is assigned to each machine child in AddNewContainer and is cloned in
		/// Assign.
		/// </summary>
		private ConnectionOptions options = new ConnectionOptions();
		/// <summary>
		/// Log names handed to each new machine child and saved under the EventLogs element.
		/// </summary>
		private List<string> eventLogs = new List<string>();
		/// <summary>
		/// Stays MinValue until set, and a date that fails to parse in ReadOne also leaves
		/// MinValue.
		/// </summary>
		private DateTime timeGenerated = System.DateTime.MinValue;

		//*******************************************************************
		//
		//*******************************************************************
		public NtServer()
		{
			InputName = "Windows Event Logs";
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetDataType()
		{
			return "NT";
		}

		//*******************************************************************
		//
		//*******************************************************************
		public List<string> Computers
		{
			get
			{
				return computers;
			}
			set
			{
				computers = value;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public string Username
		{
			get
			{
				return username;
			}
			set
			{
				username = value;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public ConnectionOptions Options
		{
			get
			{
				return options;
			}
			set
			{
				options = value;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public List<string> EventLogs
		{
			get
			{
				return eventLogs;
			}
			set
			{
				eventLogs = value;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public DateTime TimeGenerated
		{
			get
			{
				return timeGenerated;
			}
			set
			{
				timeGenerated = value;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override ParentForm Form()
		{
			NtServerForm form = new NtServerForm() { input = this };
			form.Restore();
			return form;
		}

		//*******************************************************************
		//
		//*******************************************************************
		public bool Legacy
		{
			get
			{
				// True only when the first child is an InputEventLog, meaning logs sit directly
				// under this object rather than under per-machine containers.
				return Inputs != null && Inputs.Count > 0 && Inputs[0] is InputEventLog;
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public void AddNewContainer(string name)
		{
			// Creates a domain machine container and discards the returned reference.
			AddNewContainer(name, false);
		}

		//*******************************************************************
		//
		//*******************************************************************
		public InputEventContainer AddNewContainer(string name, bool nonDomain)
		{
			ThreadTrace.Write("NtServer.AddInputs: Creating server input for '{1}' in '{0}'", GetDisplayPath(), name);
			InputEventContainer container = new InputEventContainer();
			container.Path = name;
			container.InputName = name;
			container.Group = Group;
			// The child gets the server-wide log list, start time and the non-domain flag passed
			// in.
			container.EventLogs = eventLogs;
			container.TimeGenerated = timeGenerated;
			container.NonDomain = nonDomain;
			if (Format != null)
			{
				container.Format = Format;
			}
			Inputs.Add(container);
			// Options is set after the child joins Inputs, and the server's password is then
			// written into the child's Options.
			container.Options = options;
			container.Options.Password = password;
			return container;
		}

		//*******************************************************
		//
		//*******************************************************
        private void LegacyLogSupport()
        {
			ThreadTrace.Write("NtServer.AddInputs (legacy): Searching for inputs in '{0}'", GetDisplayPath());
            try
            {
				ThreadTrace.Write("NtServer.AddInputs (legacy): Requesting list of logs for '{0}'", GetDisplayPath());
				// EventLog.GetEventLogs lists the logs on the machine named by Path, and each log
				// without an InputEventLog child of that name gets one.
				EventLog[] logs = EventLog.GetEventLogs(Path);
				foreach (EventLog log in logs)
				{
					ThreadTrace.Write("NtServer.AddInputs (legacy): Found log '{1}' in '{0}'", GetDisplayPath(), log.Log);
					InputEventLog input = (InputEventLog)Inputs.Find(typeof(InputEventLog), log.Log);
					if (input == null)
					{
						input = new InputEventLog();
						input.InputName = log.Log;
						input.Group = Group;
						if (Format != null)
						{
							input.Format = Format;
						}
						Inputs.Add(input);
					}
				}
				ThreadTrace.Write("NtServer.AddInputs (legacy): Finished searching '{0}'", GetDisplayPath());
            }
            catch (Exception ex)
            {
				ThreadTrace.Write("NtServer.AddInputs (legacy): Error while searching for inputs in '{0}': {1}", GetDisplayPath(), ex.ToString());
                Issues.AddFatal("Error while searching for inputs: " + ex.Message);
            }
        }

		//*******************************************************************
		//
		//*******************************************************************
		public override void AddInputs()
		{
			if (Legacy)
			{
				LegacyLogSupport();
				return;
			}

			// Path is reset to a fixed label before the per-machine pass.
			Path = "Windows Event Logs";

			ThreadTrace.Write("NtServer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());

			// Each child is cast to InputEventContainer; a failure in one machine, including a
			// failed cast, is logged and recorded, and the loop moves on to the next child.
			for (int c = 0; c < Inputs.Count; c++)
			{
				try
				{
					((InputEventContainer)Inputs[c]).AddInputs();
				}
				catch (Exception ex)
				{
					ThreadTrace.Write("NtServer.AddInputs: Error while searching for inputs in '{0}': {1}", ((InputEventContainer)Inputs[c]).InputName, ex.ToString());
					Issues.AddFatal("Error while searching for inputs: " + ex.Message);
				}
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void Assign(Input source)
		{
			// Base fields are copied first; the event log settings are copied only when source is
			// also an NtServer.
			base.Assign(source);
			if (source is NtServer == false)
			{
				return;
			}
			NtServer server = source as NtServer;
			// Options are cloned, and the log and computer lists are copied item by item into this
			// object's own lists, so later edits to the source do not reach them.
			options = (ConnectionOptions)server.options.Clone();
			timeGenerated = server.timeGenerated;
			username = server.username;
			password = server.password;
			eventLogs.Clear();
			foreach (string log in server.eventLogs)
			{
				eventLogs.Add(log);
			}
            computers.Clear();
			// A null computer list in the source leaves this list empty.
			if (server.computers != null)
			{
				foreach (string computer in server.computers)
				{
					computers.Add(computer);
				}
			}
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void Update()
		{
			// Updating is a fresh search for inputs.
			AddInputs();
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override void Write(XmlWriter writer)
		{
			base.Write(writer);

			// When options is null, both credential elements are written empty. Otherwise the
			// password is written only as SimpleCrypt.Encrypt output, and a null or empty password
			// gives an empty element.
			writer.WriteElementString("Options.Username", options != null ? username : "");
			writer.WriteElementString("Options.Password", options != null ? password != null && password != "" ? SimpleCrypt.Encrypt(password) : "" : "");
			// Written with DateTime.ToString and read back in ReadOne with DateTime.TryParse.
			writer.WriteElementString("TimeGenerated", timeGenerated.ToString());
			writer.WriteStartElement("EventLogs");
			foreach (string log in eventLogs)
			{
				writer.WriteElement("EventLog", log);
			}
			writer.WriteEndElement();
            if (computers != null)
            {
                // The Computers element is omitted when the list is null.
                writer.WriteArray("Computers", computers.ToArray());
            }
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override bool ReadOne(XmlReader reader)
		{
			// Reads sibling elements until the parent's end tag. Each known case consumes its own
			// element, and the first unknown name is handed to base.ReadOne, whose result ends
			// this call.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Options.Username":
						username = reader.ReadElementString();
						// The username and password are stored both in the fields and in options.
						options.Username = username;
						break;
					case "Options.Password":
						// The stored text is passed through SimpleCrypt.Decrypt, the counterpart
						// of the Encrypt call in Write.
						password = SimpleCrypt.Decrypt(reader.ReadElementString());
						options.Password = password;
						break;
					case "Multiple":
						// A false Multiple value adds a container named after this machine unless
						// Inputs already contains the local machine.
						if (Convert.ToBoolean(reader.ReadElementString()) == false && Inputs.ContainsLocalMachine() == false)
						{
							AddNewContainer(System.Environment.MachineName);
						}
						break;
					case "TimeGenerated":
						// When the text does not parse, TryParse sets timeGenerated to
						// DateTime.MinValue.
						System.DateTime.TryParse(reader.ReadElementString(), out timeGenerated);
						break;
					case "EventLogs":
						// An empty element has no end tag, so only ReadStartElement is called;
						// otherwise its children are read and the end tag is consumed.
						if (reader.IsEmptyElement == true)
						{
							reader.ReadStartElement();
						}
						else
						{
							reader.ReadStartElement();
							// Only EventLog elements are read; any other node inside is skipped.
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								if (reader.Name == "EventLog")
								{
									// Names are appended to the current list, which is not cleared
									// first.
									eventLogs.Add(reader.ReadIfExists("EventLog"));
								}
								else
								{
									reader.Skip();
								}
							}
							reader.ReadEndElement();
						}
						break;
					case "NonDomainMachines":
						if (reader.IsEmptyElement == true)
						{
							reader.ReadStartElement();
						}
						else
						{
							reader.ReadStartElement();
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								if (reader.Name == "Machine")
								{
									reader.ReadStartElement();
                                    // Each Machine element holds a Computer record, of which only
                                    // Name is used. Machines already present as
                                    // InputEventContainer children are skipped, and new ones are
                                    // marked non-domain.
                                    string name = new Computer(reader).Name;
									if (Inputs.Find(typeof(InputEventContainer), name) == null)
									{
										AddNewContainer(name, true);
									}
									reader.ReadEndElement();
								}
								else
								{
									reader.Skip();
								}
							}
							reader.ReadEndElement();
						}
						break;
					case "Machines":
						List<string> machines = new List<string>();
						// Each name in the Machines array becomes a domain container unless one
						// with that name already exists.
						machines.AddRange(reader.ReadArray<string>("Machines"));
						foreach (string item in machines)
						{
							if (Inputs.Find(typeof(InputEventContainer), item) == null)
							{
								AddNewContainer(item);
							}
						}
						break;
					case "Computers":
						if (computers == null)
						{
							computers = new List<string>();
						}
						// The current list is replaced rather than extended, unlike EventLogs.
						computers.Clear();
                        computers.AddRange(reader.ReadArray<string>("Computers"));
						break;
					default:
						return base.ReadOne(reader);
				}
			}
			// Reached at the parent's end tag, which is left unread for the caller.
			return true;
		}
	}
}
