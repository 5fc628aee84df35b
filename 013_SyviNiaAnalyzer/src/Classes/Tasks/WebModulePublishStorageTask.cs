using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Publishes storages to web modules: each storage of the settings is zipped and uploaded to
	/// every selected web module as one web storage, with its date range, schemas, access and
	/// attribution.
	/// </summary>
	public class WebModulePublishStorageTask : Task, ISyviNiaXml
	{
		private WebModulePublishStorageSettings settings = new WebModulePublishStorageSettings();
		private List<WebModuleClient> webModules;
		private string currentAction = "";

		public WebModulePublishStorageTask()
		{
		}

		public WebModulePublishStorageTask(XmlReader reader)
		{
			Read(reader);
		}

		public WebModulePublishStorageSettings Settings
		{
			get { return settings; }
			set { settings = value; }
		}

		public override string Name
		{
			get { return "Publish Storage to Web Module"; }
		}

		public override string CurrentAction
		{
			get { return currentAction; }
		}

		public override string ImageName
		{
			get { return "ModuleWebModule"; }
		}

		public override bool IsConfigured
		{
			// Needs at least one storage and one server; a null Servers array counts as none.
			get { return settings.Storages.Count > 0 && settings.Servers != null && settings.Servers.Length > 0; }
		}

		public override bool IsOneShot
		{
			get { return true; }
		}

		public override string Description(string caption)
		{
			return string.Format("Publish storages {0} to web modules {1}.", settings.Storages.GetDisplayNames(), string.Join(", ", settings.Servers ?? new string[0]));
		}

		public override void Assign(Task source)
		{
			// Clones the settings so the two tasks never share one settings object.
			settings = (WebModulePublishStorageSettings)((WebModulePublishStorageTask)source).settings.Clone();
		}

		/// <summary>
		/// Modules that cannot be found or reached are logged as warnings and skipped; the task
		/// fails only when none connect.
		/// </summary>
		public override void Open()
		{
			currentAction = "Connecting";
			webModules = new List<WebModuleClient>();
			// Each server that cannot be used only adds a warning; the list keeps the clients that
			// did connect.
			foreach (string server in settings.Servers ?? new string[0])
			{
				WebModuleClient client = Analyzer.WebModuleServers.Find(server);
				if (client == null)
				{
					Synopsis.Add(string.Format("Web Module '{0}' was not in the list of available Web Modules. Unable to publish.", server), SynopsisMessageType.Warning);
					continue;
				}
				try
				{
					// Connected is checked again after Connect, so a Connect that returns without
					// connecting is still treated as a failure.
					if (!client.Connected)
						client.Connect();
					if (!client.Connected)
						throw new WebModuleClientException("Unable to connect");
					webModules.Add(client);
				}
				catch (Exception e)
				{
					Trace.WriteLine(string.Format("Unable to log in to Web Module '{0}': {1}", server, e.ToString()));
					Synopsis.Add(string.Format("Unable to log in to Web Module '{0}': {1}. Unable to publish.", server, e.Message), SynopsisMessageType.Warning);
				}
			}

			// Process relies on at least one connected module.
			if (webModules.Count == 0)
				throw new InvalidOperationException("Unable to connect to any Web Modules to publish to.");
		}

		public override void Process()
		{
			foreach (string location in settings.Storages)
			{
				Storage storage = Storage.Open(location);
				DateTime min, max;
				Analyzer.StorageDateRange(storage, out min, out max);
				string[] schemas = GetSchemaNames(storage);
				// StorageName is used only when exactly one storage is published, because with
				// several it would give them all the same name. Otherwise each storage keeps its
				// display name.
				string name = settings.StorageName != null && settings.StorageName != "" && settings.Storages.Count == 1 ?
					ParamString.Format(StartTime, settings.StorageName) : storage.DisplayName;

				currentAction = string.Format("Compressing storage {0}", storage.DisplayName);
				// One zip is made per storage and uploaded to every module. The finally block
				// deletes it even when an upload throws.
				string zipFile = MakeZipStorage(location);
				try
				{
					foreach (WebModuleClient webModule in webModules)
					{
						currentAction = string.Format("Uploading storage {0} to {1}", storage.DisplayName, webModule.Server);
						// A module whose connection is lost gets a synopsis entry, and the other
						// modules still receive the storage.
						if (webModule.EnsureConnection())
						{
							Guid id = webModule.Service.CreateStorage(name, schemas, min, max, settings.Access.ToWebModuleAccess(),
								settings.Publish.Attributed, WebModuleHelper.Upload(webModule, zipFile));
							Synopsis.Add(string.Format("Storage '{0}' published to {1}.", name, webModule.Server), SynopsisMessageType.Information);
							// The range text is min and max in DateTime's default formatting.
							Notify(webModule, name, string.Format("{0} - {1}", min, max), webModule.GetStorageUrl(id));
						}
						else
						{
							WebModuleHelper.AddSynopsisLostConnection(Synopsis, webModule);
						}
					}
				}
				finally
				{
					File.Delete(zipFile);
				}
			}
		}

		public override void Close()
		{
			// This drops the list only; the clients are not disconnected here.
			webModules = null;
		}

		/// <summary>
		/// E-mails everyone the storage is visible to (and who may use the web module), with the
		/// %name%, %range%, %storageurl%, %attributed% and %analysisurl% fields of the settings'
		/// subject and body filled in.
		/// </summary>
		private void Notify(WebModuleClient webModule, string name, string range, string storageUrl)
		{
			if (!settings.Notify)
				return;

			// If no entity matches the attribution, the text is "Everybody".
			Organization.Entity attributedTo = Analyzer.Organization.ByQualified(settings.Publish.Attributed);
			string attributed = attributedTo != null ? attributedTo.DisplayPath : "Everybody";
			foreach (Organization.Person person in Analyzer.Organization.ByAccess(settings.Publish.Attributed, settings.Access))
			{
				// People with no e-mail address, or without Allow for "Web Module" on this module,
				// are skipped.
				if (person.Email == null || person.Email == "" ||
					webModule.Permissions[Analyzer.Organization, person, "Web Module"] != PermissionMode.Allow)
					continue;

				string subject = Fill(settings.NotifySubject, name, range, storageUrl, attributed, webModule);
				string body = Fill(settings.NotifyBody, name, range, storageUrl, attributed, webModule);
				// A failed send is logged as an error and the loop goes on to the next person.
				if (!Email.Send(person.Email, subject, body))
					Synopsis.Add(string.Format("Unable to send notification message to {0}", person.Email), SynopsisMessageType.Error);
			}
		}

		private static string Fill(string text, string name, string range, string storageUrl, string attributed, WebModuleClient webModule)
		{
			// A null text becomes "". The replacements are literal and case-sensitive, so with
			// name "Plant", "%name% ready" becomes "Plant ready" but "%NAME%" is left as it is.
			return (text ?? "").Replace("%name%", name).Replace("%range%", range).Replace("%storageurl%", storageUrl)
				.Replace("%attributed%", attributed).Replace("%analysisurl%", webModule.GetAnalysisCreateUrl());
		}

		/// <summary>
		/// Zips the top-level files of the storage folder beside it, as "&lt;folder&gt;.VantageStorage".
		/// </summary>
		private static string MakeZipStorage(string storage)
		{
			// Trailing separators are trimmed so that "C:\Data\S1\" gives
			// "C:\Data\S1.VantageStorage" beside the folder, not a file inside it.
			string zipFile = storage.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + ".VantageStorage";

			// Using the storage folder as the transform's root makes entry names relative to it.
			ICSharpCode.SharpZipLib.Zip.ZipNameTransform nameTransform = new ICSharpCode.SharpZipLib.Zip.ZipNameTransform(storage);
			using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream outputStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zipFile)))
			{
				// Zip64 is forced on so that entries, or the archive, can exceed the classic 4 GB
				// zip limits.
				outputStream.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.On;
				// GetFiles returns only top-level files, so subfolders are not zipped.
				foreach (string file in Directory.GetFiles(storage))
				{
					outputStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(nameTransform.TransformFile(file)));
					using (Stream input = File.OpenRead(file))
						StreamPipe.Pipe(input, outputStream);
				}
			}
			return zipFile;
		}

		/// <summary>
		/// The type names of the schemas that have records in the storage.
		/// </summary>
		private static string[] GetSchemaNames(Storage storage)
		{
			List<string> names = new List<string>();
			foreach (Table table in storage.GetTables(false))
			{
				string name = XmlSupport.GetTypeString(table.OriginType);
				// Tables with no records add nothing, and a type name shared by several tables is
				// listed once.
				if (table.Records > 0 && !names.Contains(name))
					names.Add(name);
			}
			return names.ToArray();
		}

		public void Read(XmlReader reader)
		{
			// An empty element holds no settings, so the defaults are kept.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("WebModulePublishStorageTask");
				return;
			}

			reader.ReadStartElement("WebModulePublishStorageTask");
			// Each case must consume its whole element, or this loop would not advance.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "WebModulePublishStorageSettings": settings = new WebModulePublishStorageSettings(reader); break;
					default: reader.Skip(); break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebModulePublishStorageTask");
			settings.Write(writer);
			writer.WriteEndElement();
		}
	}
}
