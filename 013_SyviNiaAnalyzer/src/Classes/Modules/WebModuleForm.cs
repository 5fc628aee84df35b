/*
 * Manages the list of web module clients held in Analyzer.WebModuleServers, a status pane for the
 * selected client, and the task links and context menu items that act on it. Most actions find the
 * selected client with GetSelectedClient and save pending permission edits with
 * CheckPermissionsModified. They then run a dialog or background task, commit, and call
 * RefreshView, which re-sorts the list and rebuilds link state, status text, pending-report labels
 * and the permissions frame. A one-second timer repeats most of that refresh. A row index in
 * webModuleView is used directly as an index into Clients, so any reorder, insert or removal must
 * be followed by resetting the view's Count.
 */
namespace SyviNia.Analyzer.Classes.Modules
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Linq;

	using SyviNia.Analyzer.Classes.Tasks;
	using SyviNia.Analyzer.Display;
	using SyviNia.Common;
	using SyviNia.Common.Display;
	using SyviNia.Controls;
	using SyviNia.Database;
	using SyviNia.Library;
	using SyviNia.Reports;
	using SyviNia.Analyzer.Properties;
	
	public partial class WebModuleForm : ModuleForm
	{
		/// <summary>
		/// The module is stored before InitializeComponent runs. Each of the four dispatcher
		/// listeners marks every web module server as needing synchronization when aliases,
		/// profiles, templates or the organization change.
		/// </summary>
		public WebModuleForm(WebModule module)
		{
			this.module = module;
			InitializeComponent();

			// Create event handlers to allow the server to be updated if settings are changed
			Analyzer.Dispatcher.Listen("AliasesChanged",new DispatcherDelegate(delegate(object sender, object data){
				Analyzer.SetSyncNotificationOnAllWebModuleServers();
			}));

			Analyzer.Dispatcher.Listen("ProfilesChanged", new DispatcherDelegate(delegate(object sender, object data){
				Analyzer.SetSyncNotificationOnAllWebModuleServers();
			}));

			Analyzer.Dispatcher.Listen("TemplatesChanged", new DispatcherDelegate(delegate(object sender, object data){
				Analyzer.SetSyncNotificationOnAllWebModuleServers();
			}));

			Analyzer.Dispatcher.Listen("OrganizationChanged", new DispatcherDelegate(delegate(object sender, object data){
				Analyzer.SetSyncNotificationOnAllWebModuleServers();
			}));

			// When no toolbar icon set exists, the view keeps its default image list.
			if (Icons.Toolbar != null)
			{
				webModuleView.Images = Icons.Toolbar.ImageList;
			}
		}

		#region Refresh
		/// <summary>
		/// Re-sorts the client list and reloads every row, then refreshes pending reports, link
		/// state, status and permissions for whatever client sits at the selected index.
		/// </summary>
		public void RefreshView()
		{
			// This sort reorders Clients in place by Server name, for example "beta" then "alpha"
			// becomes "alpha", "beta". SelectedIndex is a plain position, so after the sort it
			// names whichever client now holds that position.
			Analyzer.WebModuleServers.Clients.Sort(delegate(WebModuleClient a, WebModuleClient b)
				{
					return a.Server.CompareTo(b.Server);
				});
				// Resetting Count makes the view request every row again through
				// WebModuleView_NeedData, so the rows match the sorted order.
				webModuleView.Count = Analyzer.WebModuleServers.Clients.Count;

			UpdatePendingReports();
			UpdateState();
			UpdateServerStatus();
			UpdatePermissions();
		}
		#endregion
		#region Actions
		/// <summary>
		/// Adds a new client through the connect dialog. The client is added and committed before
		/// the first connection attempt, so the entry stays saved even if connecting fails.
		/// </summary>
		private void ConnectWebModuleLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = new WebModuleClient();
			WebModuleConnectDialog dialog = new WebModuleConnectDialog(client);
			dialog.Connecting = true;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Duplicates are detected only by the Server string. A second entry for the same
				// server is refused, and the new client is discarded.
				if (!Analyzer.WebModuleServers.Contains(client.Server))
				{
					//Set SyncRequired to true so that the user must synchronize the connection.
					client.SyncRequired = true;

					Analyzer.WebModuleServers.Add(client);
					Analyzer.CommitWebModule();

					//Attempt connection to web module.
					try
					{
						// The connecting dialog reports failure through client.LastError rather
						// than by throwing. Rethrowing it sends every failure through the same
						// logging and message path.
						WebModuleConnectingDialog connectingDialog = new WebModuleConnectingDialog(client);
						connectingDialog.Execute();

						if (client.LastError != null)
						{
							throw client.LastError;
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(String.Format("Error while connecting to Web Module '{0}': {1}", client.Server, ex.ToString()));
						MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					RefreshView();
				}
				else
				{
					MessageBox.Show("Server already exists in list", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Removes the selected client after confirmation and disconnects it first if it is
		/// connected.
		/// </summary>
		private void RemoveWebModuleLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = this.GetSelectedClient();
			// Runs before the null check and the confirmation, so pending permission edits are
			// saved even when nothing is removed.
			this.CheckPermissionsModified();

			if (client != null && MessageBox.Show(String.Format("Are you sure you want to remove the Web Module '{0}'?", client.Server), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (client.Connected)
				{
					client.Disconnect();
				}

				// IndexOf guards against a client that is no longer in the list; the list is still
				// committed and refreshed either way.
				int index = Analyzer.WebModuleServers.Clients.IndexOf(client);
				if (index > -1)
				{
					Analyzer.WebModuleServers.Clients.RemoveAt(index);
				}
				Analyzer.CommitWebModule();
				RefreshView();
			}
		}

		/// <summary>
		/// Fills one row. e.ItemIndex indexes Clients directly, so this relies on Count matching
		/// Clients.Count.
		/// </summary>
		private void WebModuleView_NeedData(object sender, ButtonViewNeedDataEventArgs e)
		{
			WebModuleClient client = Analyzer.WebModuleServers.Clients[e.ItemIndex];
			e.Item.Name = client.Server;
			e.Item.Image = client.Connected ? Icons.Toolbar["ModuleWebModule"] : Icons.Toolbar["WebModuleDisconnectedGlyph"];

			if (client.SyncRequired)
			{
				// The Sync details image is what WebModuleView_MouseClick checks for to start a
				// synchronization. A DetailsImage of -1 shows no image.
				e.Item.DetailsImage = Icons.Toolbar["Sync"];
				e.Item.DetailsImageToolTip = "Synchronize Changes";
			}
			else
			{
				e.Item.DetailsImage = -1;
				e.Item.DetailsImageToolTip = "";
			}
		}

		private void WebModuleView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			// Saves edits for the previously selected client before UpdatePermissions hands the
			// frame the newly selected one.
			this.CheckPermissionsModified();
			this.UpdatePendingReports();

			UpdateState();
			UpdateServerStatus();
			UpdatePermissions();
		}

		/// <summary>
		/// Shows or hides links from the selected client's state. With nothing selected, only the
		/// add link stays visible. Connect and disconnect are mutually exclusive.
		/// </summary>
		private void UpdateState()
		{
			WebModuleClient client = GetSelectedClient();
			removeWebModuleLink.Visible = client != null;
			connectLink.Visible = client != null && !client.Connected;
			propertiesLink.Visible = client != null;
			disconnectLink.Visible = client != null && client.Connected;
			syncLink.Visible = client != null && client.Connected;
			retrieveOrganizationLink.Visible = client != null && client.Connected;
			testPermissionsLink.Visible = client != null && client.Connected && client.Permissions != null;

			// Menu items copy the links' Visible values, so they must be set after the links.
			// Control.Visible reads false while any parent is hidden, which would also disable
			// these items. Publish, purge and add items are never changed here.
			removeWebModuleToolStripMenuItem.Enabled = removeWebModuleLink.Visible;
			connectToolStripMenuItem.Enabled = connectLink.Visible;
			propertiesToolStripMenuItem.Enabled = propertiesLink.Visible;
			disconnectToolStripMenuItem.Enabled = disconnectLink.Visible;
			synchronizeToolStripMenuItem.Enabled = syncLink.Visible;
			retrieveOrganizationToolStripMenuItem.Enabled = retrieveOrganizationLink.Visible;
		}

		/// <summary>
		/// Fills the status pane for the selected client, or blanks it when nothing is selected.
		/// </summary>
		private void UpdateServerStatus()
		{
			WebModuleClient client = GetSelectedClient();
			if (client != null)
			{
				try
				{
					webModuleHeader.caption = "Status: " + client.Server;
					serverLabel.Text = client.Server;
					if (client.Connected)
					{
						loginLabel.Text = client.LoginName;
					}
					else
					{
						loginLabel.Text = "";
					}

					// For a connected client that needs syncing, the status reads "Connected - "
					// and the visible SyncLinkLabel beside it completes the line. Otherwise it
					// reads "Connected" or "Disconnected".
					SyncLinkLabel.Visible = client.Connected && client.SyncRequired;

					string conn = "Connected";
					if(SyncLinkLabel.Visible)
						conn += " - ";

					statusLabel.Text = client.Connected ? conn : "Disconnected";

					// registrationLabel must be set before the warning check below, which reads
					// its text.
					buildLabel.Text = client.Build;	
					registrationLabel.Text = client.Registration;

					if (client.Connected)
					{
						// Update status text is shown only while connected. The Available text
						// carries the "help" link that UpdatesLabel_HtmlLink handles.
						switch (client.UpdateStatus)
						{
							case WebModuleUpdateStatus.Searching: updatesLabel.Html = "Searching for updates...";
								break;
							case WebModuleUpdateStatus.Available: updatesLabel.Html = "An update is available. <a href=\"help\">How do I install this update?</a>.";
								break;
							case WebModuleUpdateStatus.UpToDate: updatesLabel.Html = "No update required";
								break;
							case WebModuleUpdateStatus.Error: updatesLabel.Html = "Error occurred while searching for updates";
								break;
							case WebModuleUpdateStatus.Disabled: updatesLabel.Html = "Update checking is disabled";
								break;
							default: updatesLabel.Html = "Unknown";
								break;
						}
					}
					else
					{
						updatesLabel.Html = "";
					}

					// The warning panel appears only when the client holds a TransferError.
					webModuleWarningPanel.Visible = client.TransferError != null;
					if (webModuleWarningPanel.Visible)
					{
						// The expiry notice is shown when the registration text sent back by the
						// server tells of an expired evaluation or subscription ("Evaluation
						// expired", "Subscription expired on ...").
						if (registrationLabel.Text.Contains(" expired"))
						{
							webModuleWarningPanel.Text = "<b>Information:</b> Unable to communicate with your Web Module as it has expired. <br><br>Please login to your Web Module and go to Options | Registration to register the Web Module software.";
						}
						else
						{
							// Builds a link to the client's upload options page and appends the
							// transfer error message.
							webModuleWarningPanel.Text = "<b>Warning:</b> An error occured while transferring data to this web module. Please confirm the <a href=\"" + client.GetUrl("/Options/Upload.aspx") + "\">upload configuration</a> for this web module and ensure that firewalls and permissions have been configured appropriately for the chosen upload method.<br><br><b>Message:</b> " + client.TransferError.Message;
						}
					}
				}
				catch (Exception ex)
				{
					// After disconnecting, the recursive call takes the disconnected branches, so
					// the pane shows the client as disconnected.
					client.Disconnect();
					MessageBox.Show("Unable to retrieve server status: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					UpdateServerStatus();
				}
			}
			else
			{
				webModuleHeader.caption = "Status: No server selected";
				serverLabel.Text = "";
				loginLabel.Text = "";
				statusLabel.Text = "";

				buildLabel.Text = "";
				registrationLabel.Text = "";

				updatesLabel.Html = "";
				webModuleWarningPanel.Visible = false;
				SyncLinkLabel.Visible = false;
			}
		}

		private void UpdatePermissions()
		{
			// Passes null when nothing is selected.
			this.permissionsFrame.Client = this.GetSelectedClient();
		}

		/// <summary>
		/// SelectedIndex starts at -1 and fails Valid, so the result is null until a row is picked.
		/// </summary>
		private WebModuleClient GetSelectedClient()
		{
			if (!webModuleView.Valid(webModuleView.SelectedIndex))
				return null;
			else
				return Analyzer.WebModuleServers.Clients[webModuleView.SelectedIndex];
		}

		/// <summary>
		/// Edits the selected client's settings. An open connection is closed on OK, so the edited
		/// settings apply only on the next connect.
		/// </summary>
		private void PropertiesLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = this.GetSelectedClient();
			if (client != null)
			{
				this.CheckPermissionsModified();
				
				WebModuleConnectDialog dialog = new WebModuleConnectDialog(client);
				dialog.Connecting = false;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					if (client.Connected)
					{
						client.Disconnect();
					}

					Analyzer.CommitWebModule();
					RefreshView();
				}
			}
		}

		/// <summary>
		/// Tries a silent connect first, but only when no credentials are needed or the password is
		/// remembered. Otherwise, or on failure, it goes straight to the prompt below.
		/// </summary>
		private void ConnectLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = GetSelectedClient();
			if (client != null && !client.Connected)
			{
				if (!client.UseCredentials || client.RememberPassword)
				{
					try
					{
						WebModuleConnectingDialog connectingDialog = new WebModuleConnectingDialog(client);
						connectingDialog.Execute();

						if (client.LastError != null)
						{
							throw client.LastError;
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine(String.Format("Error while connecting to Web Module '{0}': {1}", client.Server, ex.ToString()));
						MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				//If still not connected, e.g. credentials required, prompt.
				if (!client.Connected)
				{
					WebModuleConnectDialog dialog = new WebModuleConnectDialog(client);
					dialog.Connecting = true;
					dialog.AllowChangeServer = false;
					dialog.FocusPassword = true;

					// The prompt repeats until the client connects or the user cancels. After each
					// failure the password is cleared so it must be typed again.
					while (!client.Connected && dialog.ShowDialog() == DialogResult.OK)
					{
						//Attempt connection to web module.
						try
						{
							WebModuleConnectingDialog connectingDialog = new WebModuleConnectingDialog(client);
							connectingDialog.Execute();

							if (client.LastError != null)
							{
								throw client.LastError;
							}
						}
						catch (Exception ex)
						{
							Trace.WriteLine(String.Format("Error while connecting to Web Module '{0}': {1}", client.Server, ex.ToString()));
							MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							dialog.Password = "";
						}
					}
				}

				RefreshView();
			}
		}

		/// <summary>
		/// Looks for pending report archives for a connected selected client under
		/// Reports\PENDING\&lt;server&gt;. A server "host/wm" maps to the folder "host-wm". This
		/// runs on every timer tick.
		/// </summary>
		private void UpdatePendingReports()
		{
			var client = GetSelectedClient();
			
			if (client != null && client.Connected)
			{
				string server = client.Server;
				if (server.Contains("/"))
				{
					server = server.Replace("/", "-");
				}

				var dir = Analyzer.Paths["Reports"] + "\\PENDING\\" + server;

				// When the folder does not exist, the pending labels are hidden.
				if (Directory.Exists(dir))
				{
					// PendingReports is assigned only here. When the folder is missing or the
					// client is disconnected, it keeps its earlier array, which the upload and
					// review links use.
					PendingReports = Directory.GetFiles(dir, "*.zip");

					if (PendingReports.Length > 0)
					{
						// With auto-publish on (the default), files are published at once and the
						// pending labels are left as they were. With it off, the labels are shown
						// so the user can review or upload.
						if (Analyzer.Options.GetBoolean("WebModuleAutoPublish", true))
						{
							//don't allow duplicate requests
							if (!Analyzer.TaskManager.GetSnapshot().Any(ts => ts.Task is WebModulePublishPendingReportsTask))
							{	
								// A new publish task starts only if none is in the task manager
								// snapshot. Without this check, each timer tick would queue
								// another task for the same files.
								var task = new WebModulePublishPendingReportsTask(PendingReports, client);
								Analyzer.TaskManager.Run(task);
							}
						}
						else
						{
							UpdatePendingUI(true);
						}
					}
					else
					{
						UpdatePendingUI(false);
					}
				}
				else
				{
					UpdatePendingUI(false);
				}
			}
			else
			{
				UpdatePendingUI(false);
			}
		}

		private void UpdatePendingUI(bool On)
		{
			pendingLabel.Visible = On;
			pendingReviewLabel.Visible = On;
			pendingUploadLabel.Visible = On;
		}

		/// <summary>
		/// Saves permission edits before the connection closes, then refreshes.
		/// </summary>
		private void DisconnectLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = GetSelectedClient();
			if (client != null && client.Connected)
			{
				this.CheckPermissionsModified();
				client.Disconnect();
				RefreshView();
			}
		}

		/// <summary>
		/// Reached from the sync link, the context menu, SyncLinkLabel and the row's Sync details
		/// image. Analyzer data is committed first so the task synchronizes current state.
		/// </summary>
		private void SyncLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = GetSelectedClient();
			this.CheckPermissionsModified();
			Analyzer.Commit();

			// The task takes an array of server names; only the selected one is passed.
			SynchroniseWebModuleTask task = new SynchroniseWebModuleTask(new string[] {client.Server});
			if (SynchronousTaskDialog.Execute(Properties.Resources.Sync32, task) == TaskResult.Success)
			{
				MessageBox.Show("Synchronization completed", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				RefreshView();
			}
		}

		/// <summary>
		/// Private method that checks whether all members required by a template 
		/// exist in all storages.
		/// </summary>
		/// <param name="storages">Storages to check.</param>
		/// <param name="template">Template to get members from.</param>
		/// <returns>True if all members to report are present or the user chooses to continue.</returns>
		bool MissingMemberPrompt(Storage[] storages, Template template)
		{
			// The validator writes the missing field names into missingMember. The same variable
			// is then reused for the prompt text. The method returns false only when validation
			// fails and the user answers No.
			string missingMember;

			if (!MemberValidator.Validate(storages, template.Schema, template.GetUsedMembers(), out missingMember))
			{
				missingMember = "The selected template uses field(s) that do not exist in your storage. To resolve this, import your data into a new storage and ensure that the missing fields are selected for import." +
				"\n\nMissing Fields: " + missingMember +
				"\n\nDefault/blank values will be used for the missing field(s) if you continue. Do you wish to continue generating this report?";

				if (MessageBox.Show(missingMember, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return false;
				}
			}

			return true;
		}


		private void PublishReportLink_TaskClicked(object sender, EventArgs e)
		{
			// The wizard edits a clone, so cancelling leaves the stored settings unchanged. On OK,
			// the stored settings receive another clone, so the running task and the stored
			// settings do not share one object.
			WebModulePublishReportTask task = new WebModulePublishReportTask();
			task.Settings = (WebModulePublishReportSettings)Analyzer.Settings.WebModulePublishReportSettings.Clone();

			var wiz = new WebModuleReportWizalog();
			wiz.Storages = new TaskStorages(Analyzer.Storages);
			wiz.TaskSettings = task.Settings;
			wiz.IsTask = false;

			if (wiz.Execute())
			{
				Analyzer.Settings.WebModulePublishReportSettings = (WebModulePublishReportSettings)task.Settings.Clone();

				// The saved copy holds the same values as task.Settings, so the template and
				// storages checked are the ones the task will publish.
				WebModulePublishReportSettings settings = Analyzer.Settings.WebModulePublishReportSettings;
				
				//Get template.
				Template template = GlobalObject.GetTemplate(settings.Template);

				//Check if storages contain template members, if not prompt.
				if (MissingMemberPrompt(settings.Storages.OpenAll(), template))
				{
					Analyzer.TaskManager.Run(task);
				}
			}
		}

		private void PublishStorageLink_TaskClicked(object sender, EventArgs e)
		{
			WebModulePublishStorageTask task = new WebModulePublishStorageTask();
			// Uses the same clone-edit-clone pattern as report publishing, but without the
			// missing-member check.
			task.Settings = (WebModulePublishStorageSettings)Analyzer.Settings.WebModulePublishStorageSettings.Clone();

			var wiz = new WebModuleStorageWizalog();
			wiz.Storages = new TaskStorages(Analyzer.Storages);
			wiz.TaskSettings = task.Settings;

			if (wiz.Execute())
			{
				Analyzer.Settings.WebModulePublishStorageSettings = (WebModulePublishStorageSettings)task.Settings.Clone();
				Analyzer.TaskManager.Run(task);
			}
		}

		private void PurgeLink_TaskClicked(object sender, EventArgs e)
		{
			// The purge wizard edits task.Settings directly, and nothing is stored for next time.
			WebModulePurgeTask task = new WebModulePurgeTask();
			var wiz = new WebModulePurgeWizalog(task.Settings);
			if (wiz.Execute())
			{
				Analyzer.TaskManager.Run(task);
			}	
		}
		#endregion

		/// <summary>
		/// Count is reset only when the client total changed, so rows are not reloaded every
		/// second. The list is not re-sorted and the permissions frame keeps its client.
		/// </summary>
		private void RefreshTimer_Tick(object sender, EventArgs e)
		{
			if (Analyzer.WebModuleServers.Clients.Count != webModuleView.Count)
			{
				webModuleView.Count = Analyzer.WebModuleServers.Clients.Count;
			}

			UpdatePendingReports();
			UpdateState();
			UpdateServerStatus();
		}

		private void TestPermissionsLink_TaskClicked(object sender, EventArgs e)
		{
			// Tests against the permissions currently held by the frame.
			new WebModuleTestPermissionsDialog(permissionsFrame.Permissions).Execute();
		}

		private void PermissionSecurityLink_TaskClicked(object sender, EventArgs e)
		{
			// On OK, both web module data and settings are committed.
			WebModulePermissionSecurityDialog dialog = new WebModulePermissionSecurityDialog();
			if (dialog.Execute())
			{
				Analyzer.CommitWebModule();
				Analyzer.CommitSettings();
			}
		}

		private void AssignPasswordsLink_TaskClicked(object sender, EventArgs e)
		{
			OrganizationAssignPasswordsWizalog wiz = new OrganizationAssignPasswordsWizalog();

			// New passwords change data held on the servers, so every server is flagged for
			// synchronization after committing.
			if (wiz.Execute())
			{
				Analyzer.CommitWebModule();
				Analyzer.CommitSettings();

				Analyzer.SetSyncNotificationOnAllWebModuleServers();
			}
		}

		/// <summary>
		/// Asks the permissions frame to commit its edits if it has any. Called before anything
		/// that changes the selected client or its connection.
		/// </summary>
		public void CheckPermissionsModified()
		{
			this.permissionsFrame.CheckCommit();
		}

		private void PublishCollatedReportLink_TaskClicked(object sender, EventArgs e)
		{
			//Prompt user for report settings.
			var wiz = new WebModulePublishCollatedReportWizalog();
			// Starts from fresh settings each time; collated report choices are not remembered.
			wiz.Settings = new WebModulePublishCollatedReportSettings();

			if (wiz.Execute())
			{
				var task = new WebModulePublishCollatedReportTask();
				task.Settings = wiz.Settings;
				Analyzer.TaskManager.Run(task);
			}
		}

		#region Retrieve Organization
		/// <summary>
		/// Pulls the organization from the selected connected server. The result is committed only
		/// after the task succeeds.
		/// </summary>
		private void RetrieveOrganizationLink_TaskClicked(object sender, EventArgs e)
		{
			WebModuleClient client = GetSelectedClient();

			if (client != null && client.Connected)
			{
				this.CheckPermissionsModified();

				RetrieveOrganizationWebModuleTask task = new RetrieveOrganizationWebModuleTask(client.Server);
				if (SynchronousTaskDialog.Execute(Properties.Resources.DirectoryDown32, task) == TaskResult.Success)
				{
					MessageBox.Show("Retrieval completed", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					Analyzer.Commit();
					RefreshView();
				}
			}
		}
		#endregion

		private void UpdatesLabel_HtmlLink(object sender, HtmlLinkEventArgs e)
		{
			// Only the "help" href from the update-available text is handled; any other href
			// leaves e.Handled unset.
			if (e.Href == "help")
			{
				e.Handled = true;

				MessageBox.Show("To update the web module, login to the server running the web module, right-click the web module icon in the system tray and select ‘Check for updates’.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		#region Pending Folder
		/// <summary>
		/// Uploads the array found by the last UpdatePendingReports call. These labels are visible
		/// only when auto-publish is off.
		/// </summary>
		private void PendingUploadLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (MessageBox.Show("Upload all pending reports now?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				var task = new WebModulePublishPendingReportsTask(this.PendingReports, GetSelectedClient());
				Analyzer.TaskManager.Run(task);
			}
		}

		private void PendingReviewLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the pending-report review dialog with the same array and the selected client.
			var diag = new PendingReportDialog(GetSelectedClient(), this.PendingReports);
			diag.Execute();
		} 

		#endregion

		/// <summary>
		/// Saves permission edits first. Role changes flag every server for synchronization and
		/// refresh the view.
		/// </summary>
		private void ManageRolesLink_TaskClicked(object sender, EventArgs e)
		{
			this.CheckPermissionsModified();

			var diag = new ManageRoles();
			if (diag.Execute())
			{
				Analyzer.SetSyncNotificationOnAllWebModuleServers();

				this.RefreshView();
			}
		}

		private void SyncLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SyncLink_TaskClicked(sender, e);
		}

		/// <summary>
		/// DetailsImageClicked reports a click on a row's details image, which NeedData sets only
		/// for clients needing synchronization.
		/// </summary>
		private void WebModuleView_MouseClick(object sender, MouseEventArgs e)
		{
			if (webModuleView.DetailsImageClicked(e))
			{
				SyncLink_TaskClicked(sender, e);
			}
		}
	}
}
