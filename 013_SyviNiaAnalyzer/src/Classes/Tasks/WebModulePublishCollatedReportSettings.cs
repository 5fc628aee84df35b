using System;
using System.Xml;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Saved settings for publishing a collated report to web modules: what to collate, the
	/// title, the servers, who may see it and whom to notify.
	/// </summary>
	public class WebModulePublishCollatedReportSettings : ICloneable, ISyviNiaXml, ISyviNiaStructuredXml
	{
		private string title;
		private string[] servers;
		private Organization.Access access;
		private string attributed;
		private bool notify;
		private string notifySubject;
		private string notifyBody;
		private ReportCollationTaskSettings collationSettings;

		public WebModulePublishCollatedReportSettings()
		{
			Clear();
		}

		/// <summary>
		/// Read resets every field through XmlPreRead, so this constructor does not need to call
		/// Clear itself.
		/// </summary>
		public WebModulePublishCollatedReportSettings(XmlReader reader)
		{
			Read(reader);
		}

		public string Title { get { return title; } set { title = value; } }
		public string[] Servers { get { return servers; } set { servers = value; } }
		public Organization.Access Access { get { return access; } set { access = value; } }
		public string Attributed { get { return attributed; } set { attributed = value; } }
		public bool Notify { get { return notify; } set { notify = value; } }
		public string NotifySubject { get { return notifySubject; } set { notifySubject = value; } }
		public string NotifyBody { get { return notifyBody; } set { notifyBody = value; } }
		public ReportCollationTaskSettings CollationSettings { get { return collationSettings; } set { collationSettings = value; } }

		public void Clear()
		{
			title = "";
			servers = new string[0];
			access = new Organization.Access();
			attributed = "";
			notify = false;
			notifySubject = "";
			notifyBody = "";
			collationSettings = new ReportCollationTaskSettings();
		}

		/// <summary>
		/// The array, access and collation settings are cloned so that editing the copy leaves this
		/// instance unchanged; strings are immutable and can be shared.
		/// </summary>
		public object Clone()
		{
			return new WebModulePublishCollatedReportSettings()
			{
				title = title,
				servers = (string[])servers.Clone(),
				access = (Organization.Access)access.Clone(),
				attributed = attributed,
				notify = notify,
				notifySubject = notifySubject,
				notifyBody = notifyBody,
				collationSettings = (ReportCollationTaskSettings)collationSettings.Clone(),
			};
		}

		#region XML Support

		public void Read(XmlReader reader)
		{
			XmlSupport.ReadStructured(reader, this);
		}

		public void Write(XmlWriter writer)
		{
			XmlSupport.WriteStructured(writer, this);
		}

		public string XmlElement
		{
			get { return "WebModulePublishCollatedReportSettings"; }
		}

		/// <summary>
		/// Resets every field before reading, so an element missing from the XML leaves its default
		/// rather than a value from an earlier read.
		/// </summary>
		public void XmlPreRead()
		{
			Clear();
		}

		public void XmlPostRead()
		{
		}

		public void ReadAttribute(XmlReader reader)
		{
		}

		public void WriteAttributes(XmlWriter writer)
		{
		}

		public void ReadElement(XmlReader reader)
		{
			switch (reader.Name)
			{
				case "Title": title = reader.ReadElementString("Title"); break;
				case "Servers": servers = reader.ReadStringArray("Servers"); break;
				case "Access": access = new Organization.Access(reader); break;
				case "Attributed": attributed = reader.ReadElementString("Attributed"); break;
				case "Notify": notify = XmlSupport.ReadBoolean(reader, false); break;
				case "NotifySubject": notifySubject = reader.ReadElementString("NotifySubject"); break;
				case "NotifyBody": notifyBody = reader.ReadElementString("NotifyBody"); break;
				case "ReportCollationTaskSettings": collationSettings = new ReportCollationTaskSettings(reader); break;
				// Unknown elements are skipped whole, so the reader still moves past them.
				default: reader.Skip(); break;
			}
		}

		public void WriteElements(XmlWriter writer)
		{
			// Null strings are written as empty elements, so they read back as "" and not null.
			writer.WriteElementString("Title", title ?? "");
			writer.WriteStringArray("Servers", servers);
			access.Write(writer);
			writer.WriteElementString("Attributed", attributed ?? "");
			// Written as bool.ToString and read back by XmlSupport.ReadBoolean, with false as the
			// default.
			writer.WriteElementString("Notify", notify.ToString());
			writer.WriteElementString("NotifySubject", notifySubject ?? "");
			writer.WriteElementString("NotifyBody", notifyBody ?? "");
			collationSettings.Write(writer);
		}

		#endregion
	}
}
