/*
 * Holds the settings for publishing a report to web modules: title, servers, template, storages,
 * filter, notification text, publish mode, access rules and collation options. The constructors
 * and Read both start from Clear's defaults, and Read replaces whatever child elements it finds.
 * Write emits them under one WebModulePublishReportSettings element, and Clone makes a copy with
 * its mutable parts cloned.
 */
using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class WebModulePublishReportSettings : ISyviNiaXml, ICloneable
	{
		string title;
		string[] servers;
		TemplateID template;
		/// <summary>
		/// Created once and only emptied by Clear; Read and the setter can replace it with another
		/// instance.
		/// </summary>
		TaskStorages storages = new TaskStorages();
		FilterDefinition filter;

		bool notify;
		string notifySubject;
		string notifyBody;

		WebModulePublishSettings publish;
		Organization.Access access;

		bool makeCollatable;
		string collationTag;
		bool alsoPublishStorage;

		#region Properties

		public WebModulePublishReportSettings()
		{
			// Starts every field from its default, so a new instance begins with non-null servers,
			// filter, access and publish settings.
			Clear();
		}

		public WebModulePublishReportSettings(XmlReader reader)
			: this()
		{
			Read(reader);
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public string[] Servers
		{
			get { return servers; }
			set { servers = value; }
		}

		public TemplateID Template
		{
			get { return template; }
			set { template = value; }
		}

		public TaskStorages Storages
		{
			get { return storages; }
			set { storages = value; }
		}
		public FilterDefinition Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		public bool Notify
		{
			get { return notify; }
			set { notify = value; }
		}

		public string NotifySubject
		{
			get { return notifySubject; }
			set { notifySubject = value; }
		}

		public string NotifyBody
		{
			get { return notifyBody; }
			set { notifyBody = value; }
		}

		public WebModulePublishSettings Publish
		{
			get { return publish; }
			set { publish = value; }
		}

		public Organization.Access Access
		{
			get { return access; }
			set { access = value; }
		}

		public bool MakeCollatable
		{
			get { return makeCollatable; }
			set { makeCollatable = value; }
		}

		public string CollationTag
		{
			get { return collationTag; }
			set { collationTag = value; }
		}

		public bool AlsoPublishStorage
		{
			get { return alsoPublishStorage; }
			set { alsoPublishStorage = value; }
		}

		#endregion

		private void Clear()
		{
			servers = new string[0];
			template = null;
			storages.Clear();
			filter = new FilterDefinition();
			access = new Organization.Access();
			publish = new WebModulePublishSettings();

			notify = false;
			// The %name%, %url% and %attributed% tokens stay in the text unchanged; this class
			// does not expand them.
			notifySubject = "New report: %name%";
			notifyBody = string.Format("{0}A new report has been published to the Web Module;{0}{0}Name: %name%{0}Location: %url%{0}Attributed to: %attributed%{0}", Environment.NewLine);

			makeCollatable = false;
			collationTag = "";
			alsoPublishStorage = false;
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("WebModulePublishReportSettings");
			// Clear runs after the start tag so that elements missing from the XML keep their
			// defaults rather than values from an earlier read.
			Clear();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Title": title = reader.ReadElementString("Title");										break;
					// Accepts a single Server element as well as the Servers array; if either read
					// fails, the server list is left empty.
					case "Server":
						try { servers = new string[] { reader.ReadElementString("Server") }; }
						catch { servers = new string[0]; }
						break;
					case "Servers":
						try { servers = XmlSupport.ReadArray<string>(reader, "Servers"); }
						catch { servers = new string[0]; }
						break;
					case "taskStorages": storages = new TaskStorages(reader);										break;
					case "templateID": template = new TemplateID(reader);											break;
					case "Notify": notify = XmlSupport.ReadBoolean(reader, false);									break;
					case "NotifySubject":
						// A failed read restores the default subject; the body case below does the
						// same with the default body.
						try { notifySubject = reader.ReadElementString("NotifySubject"); }
						catch { notifySubject = "New report: %name%"; }
						break;
					case "NotifyBody":
						try { notifyBody = reader.ReadElementString("NotifyBody"); }
						catch { notifyBody = string.Format("{0}A new report has been published to the Web Module;{0}{0}Name: %name%{0}Location: %url%{0}Attributed to: %attributed%{0}", Environment.NewLine); }
						break;
					case "Publish": publish = new WebModulePublishSettings(reader);									break;				
					case "ReportAccess":
					// ReportAccess and Access both fill the same access rules.
					case "Access": access = new Organization.Access(reader);										break;
					case "MakeCollatable": makeCollatable = XmlSupport.ReadBoolean(reader, false);					break;
					case "CollationTag": collationTag = reader.ReadElementString("CollationTag");					break;
					case "filterDefinition": filter = new FilterDefinition(reader);									break;
					case "AlsoPublishStorage": alsoPublishStorage = XmlSupport.ReadBoolean(reader, false);			break;
					// Unknown elements are skipped so the loop advances to the next sibling.
					default: reader.Skip();																			break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebModulePublishReportSettings");
			writer.WriteElementString("Title", title);
			XmlSupport.WriteArray<string>(writer, "Servers", servers);
			// Booleans are written with bool.ToString ("True"/"False") and read back through
			// XmlSupport.ReadBoolean with false as its second argument.
			writer.WriteElementString("Notify", notify.ToString());
			writer.WriteElementString("NotifySubject", notifySubject);
			writer.WriteElementString("NotifyBody", notifyBody);
			access.Write(writer);
			publish.Write(writer);
			filter.Write(writer);
			writer.WriteElementString("MakeCollatable", makeCollatable.ToString());
			writer.WriteElementString("CollationTag", collationTag);
			writer.WriteElementString("AlsoPublishStorage", alsoPublishStorage.ToString());
			storages.Write(writer);
			// The template element is written only when one is set; Read leaves the template null
			// when it is absent.
			if (template != null)
				template.Write(writer);
			writer.WriteEndElement();
		}

		public object Clone()
		{
			// Template is shared with the copy by reference, while servers, storages, access,
			// publish and filter are cloned.
			return new WebModulePublishReportSettings
				{
					Title = title,
					Servers = (string[])servers.Clone(),
					Template = template,
					Storages = (TaskStorages)storages.Clone(),
					Access = (Organization.Access)access.Clone(),
					Publish = (WebModulePublishSettings)publish.Clone(),
					Notify = notify,
					NotifySubject = notifySubject,
					NotifyBody = notifyBody,
					MakeCollatable = makeCollatable,
					CollationTag = collationTag,
					AlsoPublishStorage = alsoPublishStorage,
					Filter = (FilterDefinition)filter.Clone(),
				};
		}
	}
}
