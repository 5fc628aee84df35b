/*
 * Runs a one-shot purge of analyses, reports and storages on chosen web modules, and saves its
 * settings as XML. WebModulePurgeSettings holds the servers, the age mode and the item types; the
 * wizard dialog and Read fill it, and Write saves it. Open looks up and connects each server,
 * keeping only the ones that connected. Process then works out one date limit and asks each kept
 * module's service to purge the checked item types dated before it. Close drops the client list,
 * and Process depends on the array that Open builds.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Classes.Tasks {
	public enum WebModulePurgeMode {
		All,
		ByAgeAbsolute,
		ByAgeRelative,
	}

	public enum WebModulePurgeRelativeUnit {
		Hour,
		Day,
		Week,
		Month,
		Year,
	}

	/// <summary>
	/// Plain holder of purge options whose public fields the task and the dialog read and write
	/// directly.
	/// </summary>
	public class WebModulePurgeSettings {
		public string[] Servers;
		public WebModulePurgeMode Mode;
		public DateTime AbsoluteLimit;
		public int RelativeLimit;
		public WebModulePurgeRelativeUnit RelativeUnit;
		public bool PurgeAnalyses;
		public bool PurgeReports;
		public bool PurgeStorages;

		/// <summary>
		/// A fresh instance has no servers and no item types checked, so a task built on it reports
		/// IsConfigured as false.
		/// </summary>
		public WebModulePurgeSettings() {
			Servers = new string[0];
			Mode = WebModulePurgeMode.All;
			// Read at construction, so the absolute limit defaults to the moment these settings
			// were created, not to when the task runs.
			AbsoluteLimit = DateTime.Now;
			RelativeLimit = 1;
			RelativeUnit = WebModulePurgeRelativeUnit.Hour;
			PurgeAnalyses = false;
			PurgeReports = false;
			PurgeStorages = false;
		}

		public string Description {
			get {
				string desc = string.Format("Purge of {0} web {1}",
					Servers.Length, Servers.Length >= 2 ? "modules" : "module");
				return desc;
			}
		}
	}

	/// <summary>
	/// Purges analyses, reports and storages older than the chosen limit from each selected web
	/// module through its service's Purge methods.
	/// </summary>
	public class WebModulePurgeTask : Task, ISyviNiaXml {
		/// <summary>
		/// Settings hands out this same object, not a copy, so changes made through it alter what
		/// the next run purges.
		/// </summary>
		WebModulePurgeSettings settings;
		/// <summary>
		/// Open fills it with only the modules that connected, and Close clears it. Process
		/// iterates it, so calling Process without a prior Open fails on a null array.
		/// </summary>
		private WebModuleClient[] clients;
		/// <summary>
		/// Reported through CurrentAction; Process replaces it with the name of the module being
		/// purged.
		/// </summary>
		private string currentAction = "Preparing";

		public WebModulePurgeTask() : this(new WebModulePurgeSettings()) {
		}

		public WebModulePurgeTask(WebModulePurgeSettings settings) {
			this.settings = settings;
		}

		public WebModulePurgeTask(XmlReader reader) : this() {
			Read(reader);
		}

		public WebModulePurgeSettings Settings {
			get { return settings; }
		}

		public override string Name {
			get { return "Purge Web Module"; }
		}

		public override string ImageName {
			get { return "ModuleWebModule"; }
		}

		public override string CurrentAction {
			get { return currentAction; }
		}

		public override bool IsConfigured {
			get { return settings.Servers.Length > 0; }
		}

		public override bool IsOneShot {
			get { return true; }
		}

		public override string Description(string caption) {
			return settings.Description;
		}

		/// <summary>
		/// Copies every setting of another task into a fresh settings object. The source must be a
		/// WebModulePurgeTask or the cast throws. The server array is cloned so later changes to
		/// the source's array do not reach this task.
		/// </summary>
		public override void Assign(Task source) {
			WebModulePurgeSettings other = ((WebModulePurgeTask)source).settings;
			settings = new WebModulePurgeSettings();
			settings.Servers = (string[])other.Servers.Clone();
			settings.Mode = other.Mode;
			settings.AbsoluteLimit = other.AbsoluteLimit;
			settings.RelativeLimit = other.RelativeLimit;
			settings.RelativeUnit = other.RelativeUnit;
			settings.PurgeAnalyses = other.PurgeAnalyses;
			settings.PurgeReports = other.PurgeReports;
			settings.PurgeStorages = other.PurgeStorages;
		}

		/// <summary>
		/// Modules that cannot be found or reached are logged as warnings and skipped; the task
		/// fails only when none connect.
		/// </summary>
		public override void Open() {
			currentAction = "Preparing";

			List<WebModuleClient> clients = new List<WebModuleClient>();
			foreach (string server in settings.Servers) {
				// A server name that the analyzer does not know gives null here; that server is
				// reported and skipped rather than failing the whole task.
				WebModuleClient client = Analyzer.WebModuleServers.Find(server);
				if (client == null) {
					Synopsis.Add(string.Format("Web Module '{0}' was not in the list of available Web Modules. Unable to purge.", server), SynopsisMessageType.Warning);
					continue;
				}

				try {
					if (!client.Connected)
						client.Connect();
					// Connect may return without throwing yet leave the client unconnected;
					// throwing here sends that case down the same warning path as a thrown error.
					if (!client.Connected)
						throw new WebModuleClientException("Unable to connect");
					clients.Add(client);
				}
				catch (Exception e) {
					System.Diagnostics.Trace.WriteLine(string.Format("Unable to log in to Web Module '{0}': {1}", server, e.ToString()));
					Synopsis.Add(string.Format("Unable to log in to Web Module '{0}': {1}. Unable to purge.", server, e.Message), SynopsisMessageType.Warning);
				}
			}

			// Assigned before the empty check, so even a failed Open leaves an empty array rather
			// than the list from an earlier run.
			this.clients = clients.ToArray();

			if (this.clients.Length == 0)
				throw new InvalidOperationException("Unable to connect to any Web Modules to purge.");
		}

		public override void Process() {
			DateTime limit = PurgeLimit();

			// Each module is purged on its own; the web module removes every item dated before
			// the limit.
			foreach (WebModuleClient client in clients) {
				// No try block surrounds the purge calls, so an error from one module leaves
				// Process and the remaining modules go unpurged. The success line is added only
				// after every checked type on that module has been purged.
				currentAction = string.Format("Purging web module '{0}'", client.Server);

				if (settings.PurgeAnalyses) {
					client.Service.PurgeAnalyses(limit);
				}

				if (settings.PurgeReports) {
					client.Service.PurgeReports(limit);
				}

				if (settings.PurgeStorages) {
					client.Service.PurgeStorages(limit);
				}

				Synopsis.Add(string.Format("Web module \"{0}\" purged succesfully.", client.Server), SynopsisMessageType.Information);
			}
		}

		public override void Close() {
			clients = null;
		}

		/// <summary>
		/// Gives the date before which items are purged for the current mode; All purges
		/// everything. Example: Week with limit 2, run at 10:00 on the 15th, gives 10:00 on the 1st.
		/// </summary>
		private DateTime PurgeLimit() {
			switch (settings.Mode) {
				case WebModulePurgeMode.All:
					// Every item is dated before MaxValue, so All removes everything of the
					// checked types.
					return DateTime.MaxValue;
				case WebModulePurgeMode.ByAgeAbsolute:
					return settings.AbsoluteLimit;
				case WebModulePurgeMode.ByAgeRelative: {
					DateTime time = DateTime.Now;

					switch (settings.RelativeUnit) {
						case WebModulePurgeRelativeUnit.Hour:
							time = time.AddHours(-settings.RelativeLimit);
							break;
						case WebModulePurgeRelativeUnit.Day:
							time = time.AddDays(-settings.RelativeLimit);
							break;
						case WebModulePurgeRelativeUnit.Week:
							time = time.AddDays(-settings.RelativeLimit * 7);
							break;
						case WebModulePurgeRelativeUnit.Month:
							// AddMonths and AddYears keep the day where it exists and otherwise
							// use the month's last day: 31 March minus 1 month gives 28 or 29
							// February.
							time = time.AddMonths(-settings.RelativeLimit);
							break;
						case WebModulePurgeRelativeUnit.Year:
							time = time.AddYears(-settings.RelativeLimit);
							break;
					}

					return time;
				}
				// An unknown mode purges nothing.
				default:
					return DateTime.MinValue;
			}
		}

		public void Read(XmlReader reader) {
			// Settings are replaced first, so any element missing from the XML keeps its
			// constructor default rather than a value from before.
			settings = new WebModulePurgeSettings();
			if (reader.IsEmptyElement) {
				reader.ReadStartElement("WebModulePurgeTask");
				return;
			}

			reader.ReadStartElement("WebModulePurgeTask");
			// Each case consumes its whole element, so the loop walks forward until the
			// WebModulePurgeTask end tag, skipping unknown elements. Enum.Parse throws on a mode
			// or unit name it does not know.
			while (reader.NodeType != XmlNodeType.EndElement) {
				switch (reader.Name) {
					case "Servers": settings.Servers = reader.ReadStringArray("Servers"); break;
					case "Mode": settings.Mode = (WebModulePurgeMode)Enum.Parse(typeof(WebModulePurgeMode), reader.ReadElementString("Mode")); break;
					case "AbsoluteLimit": settings.AbsoluteLimit = XmlConvert.ToDateTime(reader.ReadElementString("AbsoluteLimit"), XmlDateTimeSerializationMode.RoundtripKind); break;
					case "RelativeLimit": settings.RelativeLimit = XmlConvert.ToInt32(reader.ReadElementString("RelativeLimit")); break;
					case "RelativeUnit": settings.RelativeUnit = (WebModulePurgeRelativeUnit)Enum.Parse(typeof(WebModulePurgeRelativeUnit), reader.ReadElementString("RelativeUnit")); break;
					case "PurgeAnalyses": settings.PurgeAnalyses = XmlConvert.ToBoolean(reader.ReadElementString("PurgeAnalyses")); break;
					case "PurgeReports": settings.PurgeReports = XmlConvert.ToBoolean(reader.ReadElementString("PurgeReports")); break;
					case "PurgeStorages": settings.PurgeStorages = XmlConvert.ToBoolean(reader.ReadElementString("PurgeStorages")); break;
					default: reader.Skip(); break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer) {
			writer.WriteStartElement("WebModulePurgeTask");
			writer.WriteStringArray("Servers", settings.Servers);
			writer.WriteElementString("Mode", settings.Mode.ToString());
			// RoundtripKind keeps the DateTimeKind of the value, matching how Read parses it back.
			// The enums are written by name, which Read turns back with Enum.Parse.
			writer.WriteElementString("AbsoluteLimit", XmlConvert.ToString(settings.AbsoluteLimit, XmlDateTimeSerializationMode.RoundtripKind));
			writer.WriteElementString("RelativeLimit", XmlConvert.ToString(settings.RelativeLimit));
			writer.WriteElementString("RelativeUnit", settings.RelativeUnit.ToString());
			writer.WriteElementString("PurgeAnalyses", XmlConvert.ToString(settings.PurgeAnalyses));
			writer.WriteElementString("PurgeReports", XmlConvert.ToString(settings.PurgeReports));
			writer.WriteElementString("PurgeStorages", XmlConvert.ToString(settings.PurgeStorages));
			writer.WriteEndElement();
		}
	}
}
