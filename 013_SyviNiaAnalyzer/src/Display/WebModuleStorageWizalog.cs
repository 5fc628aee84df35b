/*
 * A wizard dialog that collects the settings for publishing selected storages to one or more web
 * modules. Its pages run in the order storage, publish, split and permit, filters, notify. Restore
 * loads the assigned TaskSettings into the page frames, and Commit writes the controls back into
 * that same object, so Storages and TaskSettings must be set before Restore runs. Page changes
 * refresh the schemas derived from the selected storages, and OnValidate adds messages about the
 * split and permit choices on top of the per-page checks in ValidatePage.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Management;

using SyviNia.Common.Display;
using SyviNia.Controls;
using static SyviNia.Common.Organization;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Wizard for publishing storages to a Web Module.
	/// </summary>
	public class WebModuleStorageWizalog : Wizalog
	{
		/// <summary>
		/// Pool of storages offered by selectStorageFrame; Restore throws when it is null and may
		/// add entries to it in task mode.
		/// </summary>
		private TaskStorages	storages;		
		
		/// <summary>
		/// Read by Restore and overwritten field by field in Commit; neither method checks it for
		/// null.
		/// </summary>
		private WebModulePublishStorageSettings taskSettings;
		/// <summary>
		/// Write-only flag passed to selectStorageFrame; it also decides whether Restore merges the
		/// saved storages into the pool.
		/// </summary>
		private bool isTask;

		private string[] storageSelectionOverride = {""};
        
        // Required designer variable.
		private System.ComponentModel.IContainer components = null;
		private SyviNia.Common.Display.WizalogPage storagePage;
		private SyviNia.Common.Display.WizalogPage publishPage;
		private SyviNia.Analyzer.Display.SelectStorageFrame selectStorageFrame;
		private SyviNia.Analyzer.Display.WebModuleSelectFrame selectWebModuleFrame;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
		private DefaultTextBox nameBox;
		private SyviNia.Common.Display.WizalogPage notifyPage;
		private Panel notifyPanel;
        private Button emailOptionsButton;
        private TextBox notifyBodyBox;
        private Label label7;
        private TextBox notifySubjectBox;
        private Label label6;
        private CheckBox notifyBox;
        private SyviNia.Common.Display.WizalogPage filtersPage;
        private FiltersFrame filtersFrame;
        private SyviNia.Common.Display.WizalogPage splitPermitPage;
        private WebModuleSplitPermitFrame newPublishSpecificsFrame;

		public WebModuleStorageWizalog()
		{
			InitializeComponent();
		}
		
		public TaskStorages Storages
		{
			get { return storages; }
			set { storages = value; }
		}

        public WebModulePublishStorageSettings TaskSettings
		{
			get { return taskSettings; }
			set { taskSettings = value; }
		}
		
		public bool IsTask
		{
			set { isTask = value; }
		}

		public String[] StorageSelectionOverride
        {
			get { return storageSelectionOverride; }
			set { storageSelectionOverride = value; }
		}
		
		/// <summary>
		/// Each block queries the selected mode on its own, so the checks do not depend on each
		/// other; PerGroup can add up to two messages.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
            //Validate splitPermit page.

            if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.PerGroup)
            {
                // A level of -1 is treated as no group selected.
                if (newPublishSpecificsFrame.WhatLevel() == -1)
                {
                    e.Append("You must select a group on the Split and Permit page");
                }

                // Validate that the selected grouping has alias group information
                if (!newPublishSpecificsFrame.ValidateGroup())
                {
                    e.Append("The selected Organizational Grouping on the Split and Permit page does not have any associated alias group information.");
                }
            }

            if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.PerManager)
            {
                // The mode passes if at least one user has subordinates; the loop keeps scanning
                // after a match, which does not change the result, and an empty user list gives
                // the error.
                bool hasSubOrdinates = false;
                foreach (Person person in Analyzer.Organization.Users)
                {
                    if (person.HasSubordinates())
                    {
                        hasSubOrdinates = true;
                    }
                }
                if (!hasSubOrdinates)
                {
                    e.Append("No Managers were found in your Organizational structure; please select a new separation type on the Split and Permit page.");
                }
            }

            if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.Custom)
            {
                if (!newPublishSpecificsFrame.IsCustomExpressionValid())
                {
                    e.Append("The custom expression set on Split and Permit page is invalid.");
                }
            }
			
			base.OnValidate(e);
		}
		
		protected override void Restore() 
		{
			base.Restore();
			if (storages == null)
				throw new InvalidOperationException("Storages have not been assigned");
            selectStorageFrame.IsTask = isTask;
            // Example: the pool holds {A, B} and the saved storages are {B, C}; after the loop the
            // pool is {A, B, C} and the frame can select both B and C.
            if (isTask && taskSettings.Storages.Count > 0)
            {
                // Non-existant storages must be added to avoid renderer failures
                foreach (string storagesStr in taskSettings.Storages)
                {
                    if (!storages.Contains(storagesStr))
                    {
                        storages.Add(storagesStr);
                    }
                }
            }
            selectStorageFrame.Storages = storages;
			// The selection is assigned after Storages; outside task mode, saved names that are
			// missing from the pool are not added first.
			selectStorageFrame.SelectedLocations = taskSettings.Storages.ToArray();
			
            filtersFrame.FilterSettings = taskSettings.FilterSettings;
			selectWebModuleFrame.SelectedWebModules = taskSettings.Servers;
            
            //Restore splitPermit page
            newPublishSpecificsFrame.Publish = taskSettings.Publish;
            newPublishSpecificsFrame.Access = taskSettings.Access;

            // Publish and Access are assigned before the frame's own Restore runs.
            newPublishSpecificsFrame.Restore();
            
			notifyBox.Checked = taskSettings.Notify;
			notifySubjectBox.Text = taskSettings.NotifySubject;
			notifyBodyBox.Text = taskSettings.NotifyBody;
			// The default name is applied first; a saved StorageName that is non-null, non-empty
			// and different from it then replaces it.
			nameBox.OnSetDefault();
            if (taskSettings.StorageName != null && taskSettings.StorageName != "" && nameBox.Text != taskSettings.StorageName)
            {
                nameBox.Text = taskSettings.StorageName;
            }
		}
		
		/// <summary>
		/// Writes each page back into taskSettings; base.Commit runs last, after all fields are
		/// set.
		/// </summary>
		protected override void Commit()
		{
			taskSettings.Servers = selectWebModuleFrame.SelectedWebModules;

            // Filter tab edits are committed into the frame before FilterSettings is read, so they
            // are included.
            filtersFrame.CommitFilterFrames();		
            taskSettings.FilterSettings = filtersFrame.FilterSettings;
            taskSettings.StorageName = nameBox.Text;

            newPublishSpecificsFrame.Commit();
			
            // Clearing before AddRange makes Storages match the current selection exactly instead
            // of merging with the old list.
            taskSettings.Storages.Clear();
			taskSettings.Storages.AddRange(selectStorageFrame.SelectedLocations);

			taskSettings.Notify = notifyBox.Checked;
			taskSettings.NotifySubject = notifySubjectBox.Text;
			taskSettings.NotifyBody = notifyBodyBox.Text;
			
			base.Commit();
		}
		
		/// <summary>
		/// Gates moving past each page: storage and publish pages need at least one item selected,
		/// and filters defer to the frame's own validation with fresh args. The split page checks
		/// only Custom and PerGroup; the alias group and manager checks run only in OnValidate, and
		/// the notify page is always valid.
		/// </summary>
		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			if (page == storagePage)
			{
				if (selectStorageFrame.SelectedLocations.Length == 0)
					return WizalogPageStatus.Invalid;
			}
			else if (page == publishPage)
			{
				if (selectWebModuleFrame.SelectedWebModules.Length == 0)
					return WizalogPageStatus.Invalid;
			}
            else if (page == filtersPage)
            {
                ValidateEventArgs eve = new ValidateEventArgs();
                filtersFrame.OnValidate(eve);
                if (!eve.Valid)
                    return WizalogPageStatus.Invalid;
            }
            else if (page == splitPermitPage)
            {
                if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.Custom)
                {
                    if (!newPublishSpecificsFrame.IsCustomExpressionValid())
                    {
                        return WizalogPageStatus.Invalid;
                    }
                }
                if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.PerGroup)
                {
                    if (newPublishSpecificsFrame.WhatLevel() == -1)
                    {
                        return WizalogPageStatus.Invalid;
                    }
                }

            }
			return WizalogPageStatus.Valid;
		}
		
		private void pageManager_DisplayPageChanging(object sender, WizalogPageManagerDisplayPageChangingEventArgs e)
		{
            // Entering the split page pushes the schemas of the currently selected storages into
            // the frame and refreshes its state.
            if (e.ToPage == splitPermitPage.Index)
            {
                newPublishSpecificsFrame.PublishStorages(Analyzer.SchemasByStorages(selectStorageFrame.SelectedLocations));
                newPublishSpecificsFrame.UpdateFlowState();
            }
			// Refresh schemas
			if (e.ToPage == filtersPage.Index)
			{
				filtersFrame.Schemas = Analyzer.SchemasByStorages(selectStorageFrame.SelectedLocations);
                // FilterSettings is reset from taskSettings on every entry, and the tabs are
                // rebuilt against the new schemas.
                filtersFrame.FilterSettings = taskSettings.FilterSettings;
                filtersFrame.BuildFilterTabs();
                // This return means the name refresh below never runs on a change into the filters
                // page.
                return;
			}

			// Refresh storage name
			if (e.FromPage == storagePage.Index)
				nameBox.OnSetDefault();
		}
		
		/// <summary>
		/// Example: a single selection "C:\Stores\Q1.stg" gives "Q1.stg"; no selection or more than
		/// one gives "Storage".
		/// </summary>
		private void nameBox_NeedSetDefault(object sender, SyviNia.Controls.NeedSetDefaultEventArgs e)
		{
			if (selectStorageFrame.SelectedLocations != null && selectStorageFrame.SelectedLocations.Length == 1)
				e.DefaultText =  Path.GetFileName(selectStorageFrame.SelectedLocations[0]);
			else
				e.DefaultText = "Storage";
		}

        private void emailOptionsButton_Click(object sender, EventArgs e)
        {
            // Opens the options dialog on the tab named "emailTab".
            OptionsDialog optionsDialog = new OptionsDialog("emailTab");
            optionsDialog.Execute();
        }

        private void notifyBox_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts notifyPanel disabled, so the subject, body and options controls
            // are usable only while the box is checked.
            notifyPanel.Enabled = notifyBox.Checked;
        }

        /// <summary>
        /// Disposes the designer component container before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebModuleStorageWizalog));
            this.storagePage = new SyviNia.Common.Display.WizalogPage();
            this.selectStorageFrame = new SyviNia.Analyzer.Display.SelectStorageFrame();
            this.publishPage = new SyviNia.Common.Display.WizalogPage();
            this.nameBox = new SyviNia.Controls.DefaultTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.selectWebModuleFrame = new SyviNia.Analyzer.Display.WebModuleSelectFrame();
            this.label1 = new System.Windows.Forms.Label();
            this.notifyPage = new SyviNia.Common.Display.WizalogPage();
            this.notifyPanel = new System.Windows.Forms.Panel();
            this.emailOptionsButton = new System.Windows.Forms.Button();
            this.notifyBodyBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.notifySubjectBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.notifyBox = new System.Windows.Forms.CheckBox();
            this.filtersPage = new SyviNia.Common.Display.WizalogPage();
            this.filtersFrame = new SyviNia.Analyzer.Display.FiltersFrame();
            this.splitPermitPage = new SyviNia.Common.Display.WizalogPage();
            this.newPublishSpecificsFrame = new SyviNia.Analyzer.Display.WebModuleSplitPermitFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.storagePage.SuspendLayout();
            this.publishPage.SuspendLayout();
            this.notifyPage.SuspendLayout();
            this.notifyPanel.SuspendLayout();
            this.filtersPage.SuspendLayout();
            this.splitPermitPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 4;
            this.pageManager.Pages.Add(this.storagePage);
            this.pageManager.Pages.Add(this.publishPage);
            this.pageManager.Pages.Add(this.splitPermitPage);
            this.pageManager.Pages.Add(this.filtersPage);
            this.pageManager.Pages.Add(this.notifyPage);
            this.pageManager.DisplayPageChanging += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangingEventHandler(this.pageManager_DisplayPageChanging);
            // 
            // storagePage
            // 
            this.storagePage.Controls.Add(this.selectStorageFrame);
            this.storagePage.Description = "Select the storages to be published";
            this.storagePage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storagePage.HelpTopic = null;
            this.storagePage.Indent = 0;
            this.storagePage.Location = new System.Drawing.Point(0, 0);
            this.storagePage.Manager = this.pageManager;
            this.storagePage.Name = "storagePage";
            this.storagePage.Size = new System.Drawing.Size(392, 293);
            this.storagePage.TabIndex = 0;
            this.storagePage.Text = "Storages";
            this.storagePage.Title = "Storages";
            // 
            // selectStorageFrame
            // 
            this.selectStorageFrame.BackColor = System.Drawing.Color.Transparent;
            this.selectStorageFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectStorageFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectStorageFrame.Location = new System.Drawing.Point(0, 0);
            this.selectStorageFrame.MultiSelect = true;
            this.selectStorageFrame.Name = "selectStorageFrame";
            this.selectStorageFrame.ShowBorder = true;
            this.selectStorageFrame.Size = new System.Drawing.Size(392, 293);
            this.selectStorageFrame.TabIndex = 1;
            // 
            // publishPage
            // 
            this.publishPage.Controls.Add(this.nameBox);
            this.publishPage.Controls.Add(this.label3);
            this.publishPage.Controls.Add(this.selectWebModuleFrame);
            this.publishPage.Controls.Add(this.label1);
            this.publishPage.Description = "Which Web Module should the storage be published to?";
            this.publishPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.publishPage.HelpTopic = null;
            this.publishPage.Indent = 0;
            this.publishPage.Location = new System.Drawing.Point(0, 0);
            this.publishPage.Manager = this.pageManager;
            this.publishPage.Name = "publishPage";
            this.publishPage.Size = new System.Drawing.Size(392, 293);
            this.publishPage.TabIndex = 0;
            this.publishPage.Text = "Publish";
            this.publishPage.Title = "Publish";
            // 
            // nameBox
            // 
            this.nameBox.Location = new System.Drawing.Point(112, 8);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(264, 20);
            this.nameBox.TabIndex = 30;
            this.nameBox.NeedSetDefault += new SyviNia.Controls.NeedSetDefaultEventHandler(this.nameBox_NeedSetDefault);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 21);
            this.label3.TabIndex = 29;
            this.label3.Text = "Storage Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // selectWebModuleFrame
            // 
            this.selectWebModuleFrame.BackColor = System.Drawing.Color.Transparent;
            this.selectWebModuleFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectWebModuleFrame.Location = new System.Drawing.Point(112, 40);
            this.selectWebModuleFrame.MultiSelect = true;
            this.selectWebModuleFrame.Name = "selectWebModuleFrame";
            this.selectWebModuleFrame.Size = new System.Drawing.Size(264, 80);
            this.selectWebModuleFrame.TabIndex = 27;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 21);
            this.label1.TabIndex = 25;
            this.label1.Text = "Publish to";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // notifyPage
            // 
            this.notifyPage.Controls.Add(this.notifyPanel);
            this.notifyPage.Controls.Add(this.notifyBox);
            this.notifyPage.Description = "Send emails when a storage is published";
            this.notifyPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notifyPage.HelpTopic = null;
            this.notifyPage.Indent = 0;
            this.notifyPage.Location = new System.Drawing.Point(0, 0);
            this.notifyPage.Manager = this.pageManager;
            this.notifyPage.Name = "notifyPage";
            this.notifyPage.Size = new System.Drawing.Size(392, 295);
            this.notifyPage.TabIndex = 0;
            this.notifyPage.Text = "Notification";
            this.notifyPage.Title = "Notification";
            // 
            // notifyPanel
            // 
            this.notifyPanel.Controls.Add(this.emailOptionsButton);
            this.notifyPanel.Controls.Add(this.notifyBodyBox);
            this.notifyPanel.Controls.Add(this.label7);
            this.notifyPanel.Controls.Add(this.notifySubjectBox);
            this.notifyPanel.Controls.Add(this.label6);
            this.notifyPanel.Enabled = false;
            this.notifyPanel.Location = new System.Drawing.Point(8, 30);
            this.notifyPanel.Name = "notifyPanel";
            this.notifyPanel.Size = new System.Drawing.Size(376, 254);
            this.notifyPanel.TabIndex = 11;
            // 
            // emailOptionsButton
            // 
            this.emailOptionsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.emailOptionsButton.Location = new System.Drawing.Point(280, 222);
            this.emailOptionsButton.Name = "emailOptionsButton";
            this.emailOptionsButton.Size = new System.Drawing.Size(91, 23);
            this.emailOptionsButton.TabIndex = 5;
            this.emailOptionsButton.Text = "Email Options";
            this.emailOptionsButton.UseVisualStyleBackColor = true;
            this.emailOptionsButton.Click += new System.EventHandler(this.emailOptionsButton_Click);
            // 
            // notifyBodyBox
            // 
            this.notifyBodyBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notifyBodyBox.Location = new System.Drawing.Point(72, 24);
            this.notifyBodyBox.Multiline = true;
            this.notifyBodyBox.Name = "notifyBodyBox";
            this.notifyBodyBox.Size = new System.Drawing.Size(296, 190);
            this.notifyBodyBox.TabIndex = 3;
            this.notifyBodyBox.Text = resources.GetString("notifyBodyBox.Text");
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 21);
            this.label7.TabIndex = 2;
            this.label7.Text = "Body";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // notifySubjectBox
            // 
            this.notifySubjectBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notifySubjectBox.Location = new System.Drawing.Point(72, 0);
            this.notifySubjectBox.Name = "notifySubjectBox";
            this.notifySubjectBox.Size = new System.Drawing.Size(296, 21);
            this.notifySubjectBox.TabIndex = 1;
            this.notifySubjectBox.Text = "New storage: %name%";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 21);
            this.label6.TabIndex = 0;
            this.label6.Text = "Subject";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // notifyBox
            // 
            this.notifyBox.AutoSize = true;
            this.notifyBox.Location = new System.Drawing.Point(8, 8);
            this.notifyBox.Name = "notifyBox";
            this.notifyBox.Size = new System.Drawing.Size(99, 17);
            this.notifyBox.TabIndex = 10;
            this.notifyBox.Text = "Notify via email";
            this.notifyBox.UseVisualStyleBackColor = true;
            this.notifyBox.CheckedChanged += new System.EventHandler(this.notifyBox_CheckedChanged);
            // 
            // filtersPage
            // 
            this.filtersPage.Controls.Add(this.filtersFrame);
            this.filtersPage.Description = "Define your filters";
            this.filtersPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filtersPage.HelpTopic = null;
            this.filtersPage.Indent = 0;
            this.filtersPage.Location = new System.Drawing.Point(0, 0);
            this.filtersPage.Manager = this.pageManager;
            this.filtersPage.Name = "filtersPage";
            this.filtersPage.Size = new System.Drawing.Size(392, 293);
            this.filtersPage.TabIndex = 0;
            this.filtersPage.Text = "Filters";
            this.filtersPage.Title = "Filters";
            // 
            // filtersFrame
            // 
            this.filtersFrame.BackColor = System.Drawing.Color.Transparent;
            this.filtersFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filtersFrame.FilterSettings = ((System.Collections.Hashtable)(resources.GetObject("filtersFrame.FilterSettings")));
            this.filtersFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filtersFrame.Location = new System.Drawing.Point(0, 0);
            this.filtersFrame.Name = "filtersFrame";
            this.filtersFrame.Schemas = null;
            this.filtersFrame.Size = new System.Drawing.Size(392, 293);
            this.filtersFrame.TabIndex = 0;
            // 
            // splitPermitPage
            //
            this.splitPermitPage.Controls.Add(this.newPublishSpecificsFrame);
            this.splitPermitPage.Description = "How should the reports be separated and with what permissions?";
            this.splitPermitPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPermitPage.HelpTopic = null;
            this.splitPermitPage.Indent = 0;
            this.splitPermitPage.Location = new System.Drawing.Point(0, 0);
            this.splitPermitPage.Manager = this.pageManager;
            this.splitPermitPage.Name = "splitPermitPage";
            this.splitPermitPage.Size = new System.Drawing.Size(392, 295);
            this.splitPermitPage.TabIndex = 0;
            this.splitPermitPage.Text = "Split and Permit";
            this.splitPermitPage.Title = "Separation and Permissions";
            // 
            // newPublishSpecificsFrame
            // 
            this.newPublishSpecificsFrame.Access = null;
            this.newPublishSpecificsFrame.BackColor = System.Drawing.Color.Transparent;
            this.newPublishSpecificsFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newPublishSpecificsFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newPublishSpecificsFrame.Location = new System.Drawing.Point(0, 0);
            this.newPublishSpecificsFrame.Name = "newPublishSpecificsFrame";
            this.newPublishSpecificsFrame.Publish = null;
            this.newPublishSpecificsFrame.Size = new System.Drawing.Size(392, 295);
            this.newPublishSpecificsFrame.TabIndex = 0;
            // 
            // WebModuleStorageWizalog
            // 
            this.AcceptButton = null;
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "WebModuleStorageWizalog";
            this.Text = "Publish Storage to Web Module";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.storagePage.ResumeLayout(false);
            this.publishPage.ResumeLayout(false);
            this.publishPage.PerformLayout();
            this.notifyPage.ResumeLayout(false);
            this.notifyPage.PerformLayout();
            this.notifyPanel.ResumeLayout(false);
            this.notifyPanel.PerformLayout();
            this.filtersPage.ResumeLayout(false);
            this.splitPermitPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

	}
}
