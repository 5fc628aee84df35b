/*
 * Holds the settings for publishing a storage (servers, storage name, task storages, filter
 * definitions per schema type, notification text, access and publish settings) and round-trips
 * them through XML. Both constructors run Clear first, so any element the XML lacks keeps its
 * default. Read accepts the child elements in any order, while Write emits them in a fixed order
 * that Read can load back. Clone builds a separate instance from cloned arrays and sub-settings.
 */
#region Using Directives
using System;
using System.Xml;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
#endregion

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Settings for publishing a storage to the Web Module.
	/// </summary>
	public class WebModulePublishStorageSettings : ISyviNiaXml, ICloneable
	{
		private string[] servers;
		private string storageName;
		private TaskStorages storages = new TaskStorages();
		/// <summary>
		/// Keys are schema Type objects and values are FilterDefinition objects, as Read adds them
		/// and Write casts them.
		/// </summary>
		private System.Collections.Hashtable filterSettings;
		private Boolean notify;
		private String notifySubject;
		private String notifyBody;
		private Access access;
		private WebModulePublishSettings publish;

		public WebModulePublishStorageSettings()
		{
			this.Clear();
		}
		public WebModulePublishStorageSettings( XmlReader reader ) : this()
		{
			this.Read(reader);
		}

		public string[] Servers
		{
			get
			{
				return servers;
			}
			set
			{
				servers = value;
			}
		}
		public string StorageName
		{
			get
			{
				return storageName;
			}
			set
			{
				storageName = value;
			}
		}
		public TaskStorages Storages
		{
			get
			{
				return storages;
			}
			set
			{
				storages = value;
			}
		}
		public System.Collections.Hashtable FilterSettings
		{
			get
			{
				return filterSettings;
			}
			set
			{
				filterSettings = value;
			}
		}
		public Boolean Notify
		{
			get
			{
				return notify;
			}
			set
			{
				notify = value;
			}
		}
		public String NotifySubject
		{
			get
			{
				return notifySubject;
			}
			set
			{
				notifySubject = value;
			}
		}
		public String NotifyBody
		{
			get
			{
				return notifyBody;
			}
			set
			{
				notifyBody = value;
			}
		}
		public Access Access
		{
			get
			{
				return access;
			}
			set
			{
				access = value;
			}
		}
		public WebModulePublishSettings Publish
		{
			get
			{
				return publish;
			}
			set
			{
				publish = value;
			}
		}

		/// <summary>
		/// Resets the fields to defaults before a read, so a value from an earlier Read does not
		/// survive into the next one.
		/// </summary>
		private void Clear()
		{
			servers = new String[0];
			this.storages.Clear();
			filterSettings = new System.Collections.Hashtable();

			access = new Access();
			publish = new WebModulePublishSettings();
			notify = false;
			notifySubject = "New storage: %name%";
			// {0} is Environment.NewLine; the %name%, %range% and other tokens stay as literal
			// text in the stored body.
			notifyBody = String.Format("{0}A new storage has been published to the Web Module;{0}{0}Name: %name%{0}Data range: %range%{0}Location: %storageurl%{0}Attributed to: %attributed%{0}{0}Go to %analysisurl% to create an analysis with this data.{0}", Environment.NewLine);
		}

		public void Read(XmlReader reader)
		{
			// Throws if the reader is not on a WebModulePublishStorageSettings start tag.
			reader.ReadStartElement("WebModulePublishStorageSettings");

			this.Clear();
			// The loop stops at the closing tag, so every case must consume its whole element; a
			// case that leaves the reader in place would loop forever.
			while( reader.NodeType != XmlNodeType.EndElement )
			{
				switch (reader.Name)
				{
					case "StorageName":
						storageName = reader.ReadElementString("StorageName");
						break;

					// A single legacy Server element becomes a one-element array; if the later
					// Servers element is also present, whichever comes last wins.
					case "Server": // No longer used
						try
						{
							String server = reader.ReadElementString("Server");
							this.servers = new String[1];
							this.servers[0] = server;
						}
						catch
						{
							this.servers = new String[0];
						}
						break;

					case "Servers":
						try
						{
							this.servers = XmlSupport.ReadArray<String>(reader, "Servers");
						}
						catch
						{
							this.servers = new String[0];
						}
						break;

					case "taskStorages":
						storages = new TaskStorages(reader);
						break;

					case "Notify":
						// False is passed as the value to fall back on.
						notify = XmlSupport.ReadBoolean(reader, false);
						break;

					case "NotifySubject":
						notifySubject = reader.ReadElementString("NotifySubject");
						break;

					case "NotifyBody":
						notifyBody = reader.ReadElementString("NotifyBody");
						break;

					case "Access":
						access = new Access(reader);
						break;

					case "Publish":
						publish = new WebModulePublishSettings(reader);
						break;

					case "FilterSettings":
						// An empty element such as <FilterSettings /> has no end tag, so only the
						// start tag is consumed.
						if (reader.IsEmptyElement)
						{
							reader.ReadStartElement("FilterSettings");
						}
						else
						{
							reader.ReadStartElement("FilterSettings");
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								// Filter elements without a Schema attribute are skipped.
								// Hashtable.Add throws ArgumentException if two filters name the
								// same schema.
								if ((reader.Name == "Filter") && (reader.MoveToAttribute("Schema")))
								{
									var schemaStr = reader.Value;
									var schema = XmlSupport.GetType(schemaStr);
									reader.ReadStartElement("Filter");
									var def = new FilterDefinition(reader);
									filterSettings.Add(schema, def);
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

					// Skipping unknown elements lets files carrying extra sections still load.
					default:
						// We don't understand, so we'll just skip this section
						reader.Skip();
						break;
				}
			}

			// Consumes the closing WebModulePublishStorageSettings tag so the caller's reader sits
			// after this element.
			reader.ReadEndElement();
		}
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebModulePublishStorageSettings");

			writer.WriteElementString("StorageName", storageName);
			XmlSupport.WriteArray<String>(writer, "Servers", this.servers);
			writer.WriteElementString("Notify", notify.ToString());
			writer.WriteElementString("NotifySubject", notifySubject);
			writer.WriteElementString("NotifyBody", notifyBody);

			access.Write(writer);
			publish.Write(writer);
			storages.Write(writer);
			
			// Written even when the table is empty; the writer then emits a self-closing tag,
			// which Read's IsEmptyElement branch handles.
			writer.WriteStartElement("FilterSettings");
			foreach (System.Collections.DictionaryEntry item in filterSettings)
			{
				writer.WriteStartElement("Filter");
				// The Type key is turned into a string by XmlSupport.GetTypeString, which Read
				// maps back through XmlSupport.GetType.
				writer.WriteAttributeString("Schema", XmlSupport.GetTypeString((Type)item.Key));

				var definition = (FilterDefinition)item.Value;
				definition.Write(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		#region ICloneable Members

		public object Clone()
		{
			// Hashtable.Clone is shallow, so the clone and the source share the same
			// FilterDefinition objects, and editing one of them changes both.
			var clone = new WebModulePublishStorageSettings()
			{
				StorageName = this.storageName,
				Servers = (string[])this.servers.Clone(),
				Storages = (TaskStorages)this.storages.Clone(),
				Access = (Access)this.access.Clone(),
				Publish = (WebModulePublishSettings)this.publish.Clone(),
				Notify = this.notify,
				NotifySubject = this.notifySubject,
				NotifyBody = this.notifyBody,
				FilterSettings = (System.Collections.Hashtable)this.filterSettings.Clone()
			};
			return clone;
		}

		#endregion
	}
}
