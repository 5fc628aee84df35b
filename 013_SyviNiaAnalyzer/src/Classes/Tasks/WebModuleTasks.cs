/*
 * Two schedulable tasks that talk to web module servers. SynchroniseWebModuleTask connects to each
 * named server in Open; its Process calls then step through nine stages per connected server. The
 * stages upload organization, aliases, profiles, templates, site-clean files, roles and a size
 * setting, then commit and mark the server as synced. RetrieveOrganizationWebModuleTask connects
 * to one server in Open and, in its single Process call, downloads the organization tree into
 * Analyzer.Organization. Both drop their client references in Close and save only server names to
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class SynchroniseWebModuleTask : Task, ISyviNiaXml
	{
		/// <summary>
		/// Host names as configured; Open resolves them against Analyzer.WebModuleServers.
		/// </summary>
		private string[] webModules = new string[0];
		/// <summary>
		/// Only the clients that connected in Open; null outside a run, which Size and IsActive
		/// check.
		/// </summary>
		private WebModuleClient[] clients;

		// These only exist while we are running
		private int webModuleIndex;
		/// <summary>
		/// Stage 1 to 9 within the current client; Process advances it by one per call.
		/// </summary>
		private int webModuleStage;

		// What we are doing in the current stage
		private string currentAction = "Preparing";

		public SynchroniseWebModuleTask() { }
		public SynchroniseWebModuleTask(string[] webModules)
		{
			this.webModules = webModules;
		}
		public SynchroniseWebModuleTask(System.Xml.XmlReader reader)
		{
			Read(reader);
		}

		public override bool IsConfigured
		{
			get { return webModules.Length > 0; }
		}

		public override string Description(string caption)
		{
			string webModuleList = "";
			foreach (string webModule in webModules)
				webModuleList += ", " + webModule;
			// Removes the leading ", " left by the loop, e.g. ", a, b" becomes "a, b".
			webModuleList = webModuleList.Trim(',', ' ');
			return "Synchronising Web Modules " + webModuleList + ".";
		}

		public override void Assign(Task source)
		{
			// Throws InvalidCastException for any other task type; the host array is cloned so the
			// two tasks do not share it.
			webModules = (string[])((SynchroniseWebModuleTask)source).webModules.Clone();
		}

		public string[] WebModules
		{
			get { return webModules; }
			set { webModules = value; }
		}

		public override string Name
		{
			get { return "Synchronize Web Module"; }
		}

		public override string ImageName
		{
			get { return "ModuleWebModule"; }
		}

		public override string CurrentAction
		{
			get { return currentAction; }
		}

		public override void Open()
		{
			webModuleIndex = 0;
			webModuleStage = 1;

			List<WebModuleClient> clients = new List<WebModuleClient>();
			foreach (string webModuleHost in webModules)
			{
				WebModuleClient client =  Analyzer.WebModuleServers.Find(webModuleHost);
				if (client != null)
				{
					try
					{
						// Already connected clients are reused. A failed connection only adds a
						// warning and leaves that host out.
						if (!client.Connected)
							client.Connect();
						if (!client.Connected)
							throw new WebModuleClientException("Unable to connect");
						clients.Add(client);
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine(string.Format("Unable to log in to Web Module '{0}': {1}", webModuleHost, e.ToString()));
						Synopsis.Add(string.Format("Unable to log in to Web Module '{0}': {1}. Unable to synchronize.", webModuleHost, e.Message), SynopsisMessageType.Warning);
					}
				}
				else
				{
					Synopsis.Add(string.Format("Web Module '{0}' was not in the list of available Web Modules. Unable to synchronize.", webModuleHost), SynopsisMessageType.Warning);
				}
			}

			this.clients = clients.ToArray();

			// Throwing here sends Execute to its outer catch, which marks the task Failed without
			// calling Close.
			if (this.clients.Length == 0)
				throw new InvalidOperationException("Unable to connect to any Web Modules to synchronize.");

		}

		public override bool IsActive
		{
			// Ends the Process loop after the last connected client, or when Stop was called.
			get { return base.IsActive && webModuleIndex < (clients != null ? clients.Length : webModules.Length); }
		}

		public override void Process()
		{
			switch (webModuleStage)
			{
				case 1:
					currentAction = "Synchronising Organization to " + clients[webModuleIndex].Server;
					// A stage is skipped when the service is unavailable but still counts as done,
					// so the stage still advances.
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.UploadOrganization(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.Organization));
					break;
				case 2:
					currentAction = "Synchronising Aliases to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.UploadAliases(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.Aliases));
					break;
				case 3:
					currentAction = "Synchronising Profiles to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.UploadProfiles(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.Profiles));
					break;
				case 4:
					currentAction = "Synchronising Templates to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.UploadTemplates(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.Templates));
					break;
				case 5:
					currentAction = "Synchronising Site Clean files to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
					{
						clients[webModuleIndex].Service.UploadCDN(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.CDN));
						clients[webModuleIndex].Service.UploadJunk(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.Junk));
					}
					break;
				case 6:
					currentAction = "Synchronising Roles to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.UploadRoles(WebModuleHelper.Upload(clients[webModuleIndex], Analyzer.RolesCollection));
					break;
				case 7:
					currentAction = "Synchronising Settings to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.UploadSizeUnit((Library.Sizing.SizeUnits)Analyzer.Options.GetInt32("DisplayUnitsDataSize"));
					break;
				case 8:
					currentAction = "Committing changes to " + clients[webModuleIndex].Server;
					if (clients[webModuleIndex].ServiceAvailable)
						clients[webModuleIndex].Service.CommitAll();
					break;
				case 9:
					// Stage 9 marks the client synced and moves to the next one; stage 0 becomes 1
					// after the increment below.
					clients[webModuleIndex].SyncRequired = false;
					webModuleIndex++;
					webModuleStage = 0;
					break;
			}
			webModuleStage++;
		}

		public override void Close()
		{
			// Resets the run state so Size reports unknown again and a later Open starts from the
			// first client.
			clients = null;
			webModuleIndex = 0;
			webModuleStage = 0;
		}

		protected override long Position
		{
			get
			{
				// Each client has nine steps. E.g. with 2 clients Size is 18, and the second
				// client's first stage gives Position 10, so Progress is about 0.56.
				return webModuleIndex * 9 + webModuleStage;
			}
		}

		protected override long Size
		{
			get
			{
				// -1 outside a run makes ProgressKnown false.
				return clients != null ? clients.Length * 9 : -1;
			}
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("SynchroniseWebModuleTask");
			// Reads only the WebModules array between the start and end tags.
			webModules = XmlSupport.ReadStringArray(reader, "WebModules");
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("SynchroniseWebModuleTask");
			XmlSupport.WriteStringArray(writer, "WebModules", webModules);
			writer.WriteEndElement();
		}
	}


	public class RetrieveOrganizationWebModuleTask : Task, ISyviNiaXml
	{
		private string webModule;
		private WebModuleClient client;

		private string currentAction = "Preparing";

		public RetrieveOrganizationWebModuleTask() { }
		public RetrieveOrganizationWebModuleTask(string webModule)
		{
			this.webModule = webModule;
		}
		public RetrieveOrganizationWebModuleTask(System.Xml.XmlReader reader)
		{
			Read(reader);
		}

		public override bool IsConfigured
		{
			// Only the host must be set; whether it exists is checked in Open.
			get { return webModule != null; }
		}

		public override string Description(string caption)
		{
			return "Retrieve organization tree from web module '" + webModule + "'.";
		}

		public override void Assign(Task source)
		{
			webModule = ((RetrieveOrganizationWebModuleTask)source).webModule;
		}

		public string WebModule
		{
			get { return webModule; }
			set { webModule = value; }
		}

		public override string Name
		{
			get { return "Retrieve Organization from Web Module"; }
		}

		public override string ImageName
		{
			get { return "ModuleWebModule"; }
		}

		public override string CurrentAction
		{
			get { return currentAction; }
		}

		public override void Open()
		{
			currentAction = "Preparing";

			// Every failure in Open throws, so Execute marks the task Failed and reaches neither
			// Process nor Close.
			if (webModule == null)
				throw new InvalidOperationException("A web module host to retrieve the organization tree from must be specified");

			client = Analyzer.WebModuleServers.Find(webModule);
			if (client != null)
			{
				try
				{
					if (!client.Connected)
						client.Connect();
					if (!client.Connected)
						throw new WebModuleClientException("Unable to connect");

				}
				catch (Exception e)
				{
					// The trace uses the client's Server, while the thrown message uses the
					// configured host name.
					System.Diagnostics.Trace.WriteLine(string.Format("Unable to log in to Web Module '{0}': {1}", client.Server, e.ToString()));
					throw new WebModuleClientException(string.Format("Unable to log in to Web Module '{0}': {1}. Unable to retrieve organization tree.", webModule, e.Message));
				}
			}
			else
			{
				throw new WebModuleClientException(string.Format("Web Module '{0}' was not in the list of available Web Modules. Unable to retrieve organization tree.", webModule));
			}
		}

		public override bool IsOneShot
		{
			// Execute calls Process exactly once instead of looping on IsActive.
			get { return true; }
		}

		public override void Process()
		{
			currentAction = "Retrieving organization tree";
			// The download stream supplies the GUID that the service request names, and the
			// organization is then read back from that stream.
			using (WebModuleDownloadStream downStream = new WebModuleDownloadStream(client))
			{
				if (client.ServiceAvailable)
					client.Service.DownloadOrganization(downStream.DownloadGuid);

				XmlSupport.Read(downStream, Analyzer.Organization);
			}
		}

		public override void Close()
		{
			client = null;
		}

		/// <summary>
		/// Progress stays unknown for this task because Size is -1.
		/// </summary>
		protected override long Position
		{
			get { return 0; }
		}

		protected override long Size
		{
			get { return -1; }
		}

		public void Read(XmlReader reader)
		{
			webModule = null;
			// Write omits WebModule when it is null, giving an empty element. ReadStartElement
			// consumes an empty element whole, so no ReadEndElement follows.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("RetrieveOrganizationWebModuleTask");
				return;
			}

			reader.ReadStartElement("RetrieveOrganizationWebModuleTask");
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "WebModule": 			webModule = reader.ReadElementString("WebModule");						break;
					default: reader.Skip();																	break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("RetrieveOrganizationWebModuleTask");
			if (webModule != null)
				writer.WriteElementString("WebModule", webModule);
			writer.WriteEndElement();
		}
	}
}
