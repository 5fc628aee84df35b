namespace SyviNia.Analyzer.Classes.Modules {
    
    
    /// <summary>
    ///Web module form designer class.
    ///</summary>
    public partial class WebModuleForm {

        private WebModule module;

        private string[] PendingReports;

        /// <summary>
        ///Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat(); // no StringFormat assignment back to properties. Microsoft Bug Ref:531009

            this.webModulesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.retrieveOrganizationLink = new SyviNia.Controls.TaskPadLink();
            this.syncLink = new SyviNia.Controls.TaskPadLink();
            this.propertiesLink = new SyviNia.Controls.TaskPadLink();
            this.disconnectLink = new SyviNia.Controls.TaskPadLink();
            this.connectLink = new SyviNia.Controls.TaskPadLink();
            this.removeWebModuleLink = new SyviNia.Controls.TaskPadLink();
            this.connectWebModuleLink = new SyviNia.Controls.TaskPadLink();
            this.webModuleSplit = new System.Windows.Forms.SplitContainer();
            this.webModuleView = new SyviNia.Analyzer.Display.ButtonView();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.webModuleContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addWebModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeWebModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.synchronizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retrieveOrganizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.publishReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.publishStorageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.purgeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paleHeaderBar1 = new SyviNia.Controls.PaleHeaderBar();
            this.permissionsFrame = new SyviNia.Analyzer.Display.WebModulePermissionsFrame();
            this.paleHeaderBar2 = new SyviNia.Controls.PaleHeaderBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
            this.SyncLinkLabel = new System.Windows.Forms.LinkLabel();
            this.pendingReviewLabel = new System.Windows.Forms.LinkLabel();
            this.pendingUploadLabel = new System.Windows.Forms.LinkLabel();
            this.updatesLabel = new SyviNia.Library.HtmlRenderControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pendingLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.registrationLabel = new System.Windows.Forms.Label();
            this.serverLabel = new System.Windows.Forms.Label();
            this.buildLabel = new System.Windows.Forms.Label();
            this.loginLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.webModuleWarningPanel = new SyviNia.Controls.MessagePanel();
            this.webModuleHeader = new SyviNia.Controls.PaleHeaderBar();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.organizationGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.assignPasswordsLink = new SyviNia.Controls.TaskPadLink();
            this.permissionsGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.testPermissionsLink = new SyviNia.Controls.TaskPadLink();
            this.permissionSecurityLink = new SyviNia.Controls.TaskPadLink();
            this.manageRolesLink = new SyviNia.Controls.TaskPadLink();
            this.contentGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.purgeLink = new SyviNia.Controls.TaskPadLink();
            this.publishCollatedReportLink = new SyviNia.Controls.TaskPadLink();
            this.publishStorageLink = new SyviNia.Controls.TaskPadLink();
            this.publishReportLink = new SyviNia.Controls.TaskPadLink();
            this.moduleControls.SuspendLayout();
            this.dockTaskPad.SuspendLayout();
            this.webModulesGroup.SuspendLayout();
            this.webModuleSplit.Panel1.SuspendLayout();
            this.webModuleSplit.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webModuleSplit)).BeginInit();
            this.webModuleSplit.SuspendLayout();
            this.webModuleContext.SuspendLayout();
            this.panel1.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.organizationGroup.SuspendLayout();
            this.permissionsGroup.SuspendLayout();
            this.contentGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleControls
            // 
            this.moduleControls.Controls.Add(this.webModuleSplit);
            this.moduleControls.Size = new System.Drawing.Size(590, 449);
            // 
            // dockTaskPad
            // 
            this.dockTaskPad.Controls.Add(this.contentGroup);
            this.dockTaskPad.Controls.Add(this.permissionsGroup);
            this.dockTaskPad.Controls.Add(this.organizationGroup);
            this.dockTaskPad.Controls.Add(this.webModulesGroup);
            this.dockTaskPad.Size = new System.Drawing.Size(200, 449);
            // 
            // webModulesGroup
            // 
            this.webModulesGroup.AutoSize = true;
            this.webModulesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.webModulesGroup.Controls.Add(this.retrieveOrganizationLink);
            this.webModulesGroup.Controls.Add(this.syncLink);
            this.webModulesGroup.Controls.Add(this.propertiesLink);
            this.webModulesGroup.Controls.Add(this.disconnectLink);
            this.webModulesGroup.Controls.Add(this.connectLink);
            this.webModulesGroup.Controls.Add(this.removeWebModuleLink);
            this.webModulesGroup.Controls.Add(this.connectWebModuleLink);
            this.webModulesGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.webModulesGroup.Expanded = true;
            this.webModulesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.webModulesGroup.Location = new System.Drawing.Point(8, 8);
            this.webModulesGroup.Name = "webModulesGroup";
            this.webModulesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.webModulesGroup.Size = new System.Drawing.Size(167, 189);
            this.webModulesGroup.TabIndex = 1;
            this.webModulesGroup.Text = "Web Module";
            // 
            // retrieveOrganizationLink
            // 
            this.retrieveOrganizationLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.retrieveOrganizationLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.retrieveOrganizationLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.retrieveOrganizationLink.ID = null;
            this.retrieveOrganizationLink.Image = global::SyviNia.Analyzer.Properties.Resources.DirectoryDown;
            this.retrieveOrganizationLink.Location = new System.Drawing.Point(12, 156);
            this.retrieveOrganizationLink.Name = "retrieveOrganizationLink";
            this.retrieveOrganizationLink.Size = new System.Drawing.Size(143, 21);
            this.retrieveOrganizationLink.TabIndex = 14;
            this.retrieveOrganizationLink.Text = "Retrieve Organization";
            this.retrieveOrganizationLink.TaskClicked += new System.EventHandler(this.RetrieveOrganizationLink_TaskClicked);
            // 
            // syncLink
            // 
            this.syncLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.syncLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.syncLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.syncLink.ID = null;
            this.syncLink.Image = global::SyviNia.Analyzer.Properties.Resources.Sync;
            this.syncLink.Location = new System.Drawing.Point(12, 135);
            this.syncLink.Name = "syncLink";
            this.syncLink.Size = new System.Drawing.Size(143, 21);
            this.syncLink.TabIndex = 7;
            this.syncLink.Text = "Synchronize";
            this.syncLink.TaskClicked += new System.EventHandler(this.SyncLink_TaskClicked);
            // 
            // propertiesLink
            // 
            this.propertiesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.propertiesLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.propertiesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.propertiesLink.ID = null;
            this.propertiesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.propertiesLink.Location = new System.Drawing.Point(12, 114);
            this.propertiesLink.Name = "propertiesLink";
            this.propertiesLink.Size = new System.Drawing.Size(143, 21);
            this.propertiesLink.TabIndex = 10;
            this.propertiesLink.Text = "Properties";
            this.propertiesLink.TaskClicked += new System.EventHandler(this.PropertiesLink_TaskClicked);
            // 
            // disconnectLink
            // 
            this.disconnectLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.disconnectLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.disconnectLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.disconnectLink.ID = null;
            this.disconnectLink.Image = global::SyviNia.Analyzer.Properties.Resources.LightningSlash;
            this.disconnectLink.Location = new System.Drawing.Point(12, 93);
            this.disconnectLink.Name = "disconnectLink";
            this.disconnectLink.Size = new System.Drawing.Size(143, 21);
            this.disconnectLink.TabIndex = 9;
            this.disconnectLink.Text = "Disconnect";
            this.disconnectLink.TaskClicked += new System.EventHandler(this.DisconnectLink_TaskClicked);
            // 
            // connectLink
            // 
            this.connectLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.connectLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.connectLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.connectLink.ID = null;
            this.connectLink.Image = global::SyviNia.Analyzer.Properties.Resources.Lightning;
            this.connectLink.Location = new System.Drawing.Point(12, 72);
            this.connectLink.Name = "connectLink";
            this.connectLink.Size = new System.Drawing.Size(143, 21);
            this.connectLink.TabIndex = 8;
            this.connectLink.Text = "Connect";
            this.connectLink.TaskClicked += new System.EventHandler(this.ConnectLink_TaskClicked);
            // 
            // removeWebModuleLink
            // 
            this.removeWebModuleLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.removeWebModuleLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.removeWebModuleLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.removeWebModuleLink.ID = null;
            this.removeWebModuleLink.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.removeWebModuleLink.Location = new System.Drawing.Point(12, 51);
            this.removeWebModuleLink.Name = "removeWebModuleLink";
            this.removeWebModuleLink.Size = new System.Drawing.Size(143, 21);
            this.removeWebModuleLink.TabIndex = 13;
            this.removeWebModuleLink.Text = "Remove Web Module";
            this.removeWebModuleLink.TaskClicked += new System.EventHandler(this.RemoveWebModuleLink_TaskClicked);
            // 
            // connectWebModuleLink
            // 
            this.connectWebModuleLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.connectWebModuleLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.connectWebModuleLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.connectWebModuleLink.ID = null;
            this.connectWebModuleLink.Image = global::SyviNia.Analyzer.Properties.Resources.New;
            this.connectWebModuleLink.Location = new System.Drawing.Point(12, 30);
            this.connectWebModuleLink.Name = "connectWebModuleLink";
            this.connectWebModuleLink.Size = new System.Drawing.Size(143, 21);
            this.connectWebModuleLink.TabIndex = 1;
            this.connectWebModuleLink.Text = "Add Web Module";
            this.connectWebModuleLink.TaskClicked += new System.EventHandler(this.ConnectWebModuleLink_TaskClicked);
            // 
            // webModuleSplit
            // 
            this.webModuleSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webModuleSplit.Location = new System.Drawing.Point(0, 0);
            this.webModuleSplit.Name = "webModuleSplit";
            // 
            // webModuleSplit.Panel1
            // 
            this.webModuleSplit.Panel1.Controls.Add(this.webModuleView);
            this.webModuleSplit.Panel1.Controls.Add(this.paleHeaderBar1);
            // 
            // webModuleSplit.Panel2
            // 
            this.webModuleSplit.Panel2.Controls.Add(this.permissionsFrame);
            this.webModuleSplit.Panel2.Controls.Add(this.paleHeaderBar2);
            this.webModuleSplit.Panel2.Controls.Add(this.panel1);
            this.webModuleSplit.Panel2.Controls.Add(this.webModuleWarningPanel);
            this.webModuleSplit.Panel2.Controls.Add(this.webModuleHeader);
            this.webModuleSplit.Size = new System.Drawing.Size(590, 449);
            this.webModuleSplit.SplitterDistance = 163;
            this.webModuleSplit.TabIndex = 0;
            // 
            // webModuleView
            // 
            this.webModuleView.AutoScroll = true;
            this.webModuleView.AutoSize = true;
            this.webModuleView.BackColor = System.Drawing.SystemColors.Control;
            this.webModuleView.Columns.Add(this.viewColumn1);
            this.webModuleView.ContextMenuStrip = this.webModuleContext;
            this.webModuleView.DetailMode = SyviNia.Analyzer.Display.ButtonViewDetailMode.Beside;
            this.webModuleView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webModuleView.ItemHeight = 26;
            this.webModuleView.ItemHeightMax = 26;
            this.webModuleView.ItemHeightMin = 26;
            this.webModuleView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.webModuleView.Location = new System.Drawing.Point(0, 31);
            this.webModuleView.Name = "webModuleView";
            this.webModuleView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.webModuleView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.webModuleView.SelectedIndex = -1;
            this.webModuleView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.webModuleView.ShowBorder = false;
            this.webModuleView.ShowFocusedItem = false;
            this.webModuleView.ShowFooter = false;
            this.webModuleView.ShowHeader = false;
            this.webModuleView.ShowSelectedItem = false;
            this.webModuleView.Size = new System.Drawing.Size(163, 418);
            this.webModuleView.TabIndex = 1;
            this.webModuleView.NeedData += new SyviNia.Analyzer.Display.ButtonViewNeedDataEventHandler(this.WebModuleView_NeedData);
            this.webModuleView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.WebModuleView_SelectionChanged);
            this.webModuleView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.WebModuleView_MouseClick);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "ViewColumn";
            this.viewColumn1.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat1;
            this.viewColumn1.Width = 162;
            //
            // webModuleContext
            //
            this.webModuleContext.Items.AddRange(
				new System.Windows.Forms.ToolStripItem[] {
				this.addWebModuleToolStripMenuItem,
				this.removeWebModuleToolStripMenuItem,
				this.toolStripMenuItem1,
				this.connectToolStripMenuItem,
				this.disconnectToolStripMenuItem,
				this.synchronizeToolStripMenuItem,
				this.retrieveOrganizationToolStripMenuItem,
                this.toolStripMenuItem2,
				this.publishReportToolStripMenuItem,
				this.publishStorageToolStripMenuItem,
				this.purgeToolStripMenuItem,
				this.toolStripMenuItem3,
				this.propertiesToolStripMenuItem});
			this.webModuleContext.Name = "webModuleContext";
			this.webModuleContext.Size = new System.Drawing.Size(189, 242);
			// 
			// addWebModuleToolStripMenuItem
			// 
			this.addWebModuleToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.addWebModuleToolStripMenuItem.Name = "addWebModuleToolStripMenuItem";
			this.addWebModuleToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.addWebModuleToolStripMenuItem.Text = "&Add Web Module";
			this.addWebModuleToolStripMenuItem.Click += new System.EventHandler(this.ConnectWebModuleLink_TaskClicked);
			// 
			// removeWebModuleToolStripMenuItem
			// 
			this.removeWebModuleToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.removeWebModuleToolStripMenuItem.Name = "removeWebModuleToolStripMenuItem";
			this.removeWebModuleToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.removeWebModuleToolStripMenuItem.Text = "&Remove Web Module";
			this.removeWebModuleToolStripMenuItem.Click += new System.EventHandler(this.RemoveWebModuleLink_TaskClicked);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(185, 6);
			// 
			// connectToolStripMenuItem
			// 
			this.connectToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Lightning;
			this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
			this.connectToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.connectToolStripMenuItem.Text = "&Connect";
			this.connectToolStripMenuItem.Click += new System.EventHandler(this.ConnectLink_TaskClicked);
			// 
			// disconnectToolStripMenuItem
			// 
			this.disconnectToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.LightningSlash;
			this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
			this.disconnectToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.disconnectToolStripMenuItem.Text = "&Disconnect";
			this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.DisconnectLink_TaskClicked);
			// 
			// synchronizeToolStripMenuItem
			// 
			this.synchronizeToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Sync;
			this.synchronizeToolStripMenuItem.Name = "synchronizeToolStripMenuItem";
			this.synchronizeToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.synchronizeToolStripMenuItem.Text = "&Synchronize";
			this.synchronizeToolStripMenuItem.Click += new System.EventHandler(this.SyncLink_TaskClicked);
			// 
			// retrieveOrganizationToolStripMenuItem
			// 
			this.retrieveOrganizationToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.DirectoryDown;
			this.retrieveOrganizationToolStripMenuItem.Name = "retrieveOrganizationToolStripMenuItem";
			this.retrieveOrganizationToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.retrieveOrganizationToolStripMenuItem.Text = "Retr&ieve Organization";
			this.retrieveOrganizationToolStripMenuItem.Click += new System.EventHandler(this.RetrieveOrganizationLink_TaskClicked);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(185, 6);
			// 
			// publishReportToolStripMenuItem
			// 
			this.publishReportToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ReportPublish;
			this.publishReportToolStripMenuItem.Name = "publishReportToolStripMenuItem";
			this.publishReportToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.publishReportToolStripMenuItem.Text = "Publish R&eport";
			this.publishReportToolStripMenuItem.Click += new System.EventHandler(this.PublishReportLink_TaskClicked);
			// 
			// publishStorageToolStripMenuItem
			// 
			this.publishStorageToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.StoragePublish;
			this.publishStorageToolStripMenuItem.Name = "publishStorageToolStripMenuItem";
			this.publishStorageToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.publishStorageToolStripMenuItem.Text = "Publish S&torage";
			this.publishStorageToolStripMenuItem.Click += new System.EventHandler(this.PublishStorageLink_TaskClicked);
			// 
			// purgeToolStripMenuItem
			// 
			this.purgeToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.PurgeTime;
			this.purgeToolStripMenuItem.Name = "purgeToolStripMenuItem";
			this.purgeToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.purgeToolStripMenuItem.Text = "&Purge";
			this.purgeToolStripMenuItem.Click += new System.EventHandler(this.PurgeLink_TaskClicked);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(185, 6);
			// 
			// propertiesToolStripMenuItem
			// 
			this.propertiesToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
			this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.propertiesToolStripMenuItem.Text = "Pr&operties";
			this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.PropertiesLink_TaskClicked);
			// 
			// paleHeaderBar1
			// 
			this.paleHeaderBar1.caption = "Web Modules";
			this.paleHeaderBar1.ColorBottom = System.Drawing.Color.White;
			this.paleHeaderBar1.ColorShadow = System.Drawing.Color.Transparent;
			this.paleHeaderBar1.ColorText = System.Drawing.SystemColors.WindowText;
			this.paleHeaderBar1.ColorTop = System.Drawing.Color.White;
			this.paleHeaderBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.paleHeaderBar1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.paleHeaderBar1.Gel = false;
			this.paleHeaderBar1.ImageIndex = 0;
			this.paleHeaderBar1.ImageList = null;
			this.paleHeaderBar1.Location = new System.Drawing.Point(0, 0);
			this.paleHeaderBar1.Name = "paleHeaderBar1";
			this.paleHeaderBar1.Shadow = false;
			this.paleHeaderBar1.Size = new System.Drawing.Size(163, 31);
			this.paleHeaderBar1.TabIndex = 0;
			// 
			// permissionsFrame
			// 
			this.permissionsFrame.BackColor = System.Drawing.Color.Transparent;
			this.permissionsFrame.Client = null;
			this.permissionsFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.permissionsFrame.Enabled = false;
			this.permissionsFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.permissionsFrame.Location = new System.Drawing.Point(0, 229);
			this.permissionsFrame.Modified = false;
			this.permissionsFrame.Name = "permissionsFrame";
			this.permissionsFrame.Size = new System.Drawing.Size(423, 220);
			this.permissionsFrame.TabIndex = 7;
			// 
			// paleHeaderBar2
			// 
			this.paleHeaderBar2.caption = "Permissions";
			this.paleHeaderBar2.ColorBottom = System.Drawing.Color.White;
			this.paleHeaderBar2.ColorShadow = System.Drawing.Color.Transparent;
			this.paleHeaderBar2.ColorText = System.Drawing.SystemColors.WindowText;
			this.paleHeaderBar2.ColorTop = System.Drawing.Color.White;
			this.paleHeaderBar2.Dock = System.Windows.Forms.DockStyle.Top;
			this.paleHeaderBar2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.paleHeaderBar2.Gel = false;
			this.paleHeaderBar2.ImageIndex = 0;
			this.paleHeaderBar2.ImageList = null;
			this.paleHeaderBar2.Location = new System.Drawing.Point(0, 198);
			this.paleHeaderBar2.Name = "paleHeaderBar2";
			this.paleHeaderBar2.Shadow = false;
			this.paleHeaderBar2.Size = new System.Drawing.Size(423, 31);
			this.paleHeaderBar2.TabIndex = 8;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.borderPanel1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 64);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.panel1.Size = new System.Drawing.Size(423, 134);
			this.panel1.TabIndex = 2;
			// 
			// borderPanel1
			// 
			this.borderPanel1.BackColor = System.Drawing.SystemColors.Window;
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.SyncLinkLabel);
			this.borderPanel1.Controls.Add(this.pendingReviewLabel);
			this.borderPanel1.Controls.Add(this.pendingUploadLabel);
			this.borderPanel1.Controls.Add(this.updatesLabel);
			this.borderPanel1.Controls.Add(this.panel3);
			this.borderPanel1.Controls.Add(this.registrationLabel);
			this.borderPanel1.Controls.Add(this.serverLabel);
			this.borderPanel1.Controls.Add(this.buildLabel);
			this.borderPanel1.Controls.Add(this.loginLabel);
			this.borderPanel1.Controls.Add(this.statusLabel);
			this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel1.Location = new System.Drawing.Point(0, 0);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.ShowBorder = false;
			this.borderPanel1.Size = new System.Drawing.Size(423, 126);
			this.borderPanel1.TabIndex = 8;
			// 
			// SyncLinkLabel
			// 
			this.SyncLinkLabel.AutoSize = true;
			this.SyncLinkLabel.Location = new System.Drawing.Point(166, 24);
			this.SyncLinkLabel.Name = "SyncLinkLabel";
			this.SyncLinkLabel.Size = new System.Drawing.Size(129, 13);
			this.SyncLinkLabel.TabIndex = 12;
			this.SyncLinkLabel.TabStop = true;
			this.SyncLinkLabel.Text = "Synchronization Required";
			this.SyncLinkLabel.Visible = false;
			this.SyncLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SyncLinkLabel_LinkClicked);
			// 
			// pendingReviewLabel
			// 
			this.pendingReviewLabel.AutoSize = true;
			this.pendingReviewLabel.Location = new System.Drawing.Point(103, 104);
			this.pendingReviewLabel.Name = "pendingReviewLabel";
			this.pendingReviewLabel.Size = new System.Drawing.Size(42, 13);
			this.pendingReviewLabel.TabIndex = 11;
			this.pendingReviewLabel.TabStop = true;
			this.pendingReviewLabel.Text = "Review";
			this.pendingReviewLabel.Visible = false;
			this.pendingReviewLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.PendingReviewLabel_LinkClicked);
			// 
			// pendingUploadLabel
			// 
			this.pendingUploadLabel.AutoSize = true;
			this.pendingUploadLabel.Location = new System.Drawing.Point(151, 104);
			this.pendingUploadLabel.Name = "pendingUploadLabel";
			this.pendingUploadLabel.Size = new System.Drawing.Size(40, 13);
			this.pendingUploadLabel.TabIndex = 10;
			this.pendingUploadLabel.TabStop = true;
			this.pendingUploadLabel.Text = "Upload";
			this.pendingUploadLabel.Visible = false;
			this.pendingUploadLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.PendingUploadLabel_LinkClicked);
			// 
			// updatesLabel
			// 
			this.updatesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.updatesLabel.Html = "";
			this.updatesLabel.Location = new System.Drawing.Point(103, 88);
			this.updatesLabel.Name = "updatesLabel";
			this.updatesLabel.Size = new System.Drawing.Size(314, 14);
			this.updatesLabel.TabIndex = 9;
			this.updatesLabel.HtmlLink += new SyviNia.Library.HtmlLinkEventHandler(this.UpdatesLabel_HtmlLink);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel3.Controls.Add(this.pendingLabel);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.label3);
			this.panel3.Controls.Add(this.label6);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Controls.Add(this.label4);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(97, 126);
			this.panel3.TabIndex = 8;
			// 
			// pendingLabel
			// 
			this.pendingLabel.AutoSize = true;
			this.pendingLabel.Location = new System.Drawing.Point(8, 104);
			this.pendingLabel.Name = "pendingLabel";
			this.pendingLabel.Size = new System.Drawing.Size(86, 13);
			this.pendingLabel.TabIndex = 7;
			this.pendingLabel.Text = "Pending Reports";
			this.pendingLabel.Visible = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(39, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Server";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Login";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 88);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(47, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Updates";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Registration";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(29, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Build";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(38, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "Status";
			// 
			// registrationLabel
			// 
			this.registrationLabel.AutoSize = true;
			this.registrationLabel.Location = new System.Drawing.Point(103, 72);
			this.registrationLabel.Name = "registrationLabel";
			this.registrationLabel.Size = new System.Drawing.Size(11, 13);
			this.registrationLabel.TabIndex = 7;
			this.registrationLabel.Text = "-";
			// 
			// serverLabel
			// 
			this.serverLabel.AutoSize = true;
			this.serverLabel.Location = new System.Drawing.Point(103, 8);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.Size = new System.Drawing.Size(11, 13);
			this.serverLabel.TabIndex = 1;
			this.serverLabel.Text = "-";
			// 
			// buildLabel
			// 
			this.buildLabel.AutoSize = true;
			this.buildLabel.Location = new System.Drawing.Point(103, 56);
			this.buildLabel.Name = "buildLabel";
			this.buildLabel.Size = new System.Drawing.Size(11, 13);
			this.buildLabel.TabIndex = 7;
			this.buildLabel.Text = "-";
			// 
			// loginLabel
			// 
			this.loginLabel.AutoSize = true;
			this.loginLabel.Location = new System.Drawing.Point(103, 40);
			this.loginLabel.Name = "loginLabel";
			this.loginLabel.Size = new System.Drawing.Size(11, 13);
			this.loginLabel.TabIndex = 3;
			this.loginLabel.Text = "-";
			// 
			// statusLabel
			// 
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new System.Drawing.Point(103, 24);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(11, 13);
			this.statusLabel.TabIndex = 5;
			this.statusLabel.Text = "-";
			// 
			// webModuleWarningPanel
			// 
			this.webModuleWarningPanel.AutoSize = true;
			this.webModuleWarningPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.webModuleWarningPanel.Location = new System.Drawing.Point(0, 31);
			this.webModuleWarningPanel.Name = "webModuleWarningPanel";
			this.webModuleWarningPanel.Size = new System.Drawing.Size(423, 33);
			this.webModuleWarningPanel.TabIndex = 10;
			this.webModuleWarningPanel.Text = "-";
			this.webModuleWarningPanel.Visible = false;
			// 
			// webModuleHeader
			// 
			this.webModuleHeader.caption = "Status: No connection";
			this.webModuleHeader.ColorBottom = System.Drawing.Color.White;
			this.webModuleHeader.ColorShadow = System.Drawing.Color.Transparent;
			this.webModuleHeader.ColorText = System.Drawing.SystemColors.WindowText;
			this.webModuleHeader.ColorTop = System.Drawing.Color.White;
			this.webModuleHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.webModuleHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.webModuleHeader.Gel = false;
			this.webModuleHeader.ImageIndex = 0;
			this.webModuleHeader.ImageList = null;
			this.webModuleHeader.Location = new System.Drawing.Point(0, 0);
			this.webModuleHeader.Name = "webModuleHeader";
			this.webModuleHeader.Shadow = false;
			this.webModuleHeader.Size = new System.Drawing.Size(423, 31);
			this.webModuleHeader.TabIndex = 1;
			// 
			// refreshTimer
			// 
			this.refreshTimer.Enabled = true;
			this.refreshTimer.Interval = 1000;
			this.refreshTimer.Tick += new System.EventHandler(this.RefreshTimer_Tick);
			// 
			// organizationGroup
			// 
			this.organizationGroup.AutoSize = true;
			this.organizationGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.organizationGroup.Controls.Add(this.assignPasswordsLink);
			this.organizationGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.organizationGroup.Expanded = true;
			this.organizationGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.organizationGroup.Location = new System.Drawing.Point(8, 197);
			this.organizationGroup.Name = "organizationGroup";
			this.organizationGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.organizationGroup.Size = new System.Drawing.Size(167, 63);
			this.organizationGroup.TabIndex = 2;
			this.organizationGroup.Text = "Organization";
			// 
			// assignPasswordsLink
			// 
			this.assignPasswordsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.assignPasswordsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.assignPasswordsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.assignPasswordsLink.ID = null;
			this.assignPasswordsLink.Image = global::SyviNia.Analyzer.Properties.Resources.Padlock;
			this.assignPasswordsLink.Location = new System.Drawing.Point(12, 30);
			this.assignPasswordsLink.Name = "assignPasswordsLink";
			this.assignPasswordsLink.Size = new System.Drawing.Size(143, 21);
			this.assignPasswordsLink.TabIndex = 5;
			this.assignPasswordsLink.Text = "Assign Passwords";
			this.assignPasswordsLink.TaskClicked += new System.EventHandler(this.AssignPasswordsLink_TaskClicked);
			// 
			// permissionsGroup
			// 
			this.permissionsGroup.AutoSize = true;
			this.permissionsGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.permissionsGroup.Controls.Add(this.testPermissionsLink);
			this.permissionsGroup.Controls.Add(this.permissionSecurityLink);
			this.permissionsGroup.Controls.Add(this.manageRolesLink);
			this.permissionsGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.permissionsGroup.Expanded = true;
			this.permissionsGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.permissionsGroup.Location = new System.Drawing.Point(8, 260);
			this.permissionsGroup.Name = "permissionsGroup";
			this.permissionsGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.permissionsGroup.Size = new System.Drawing.Size(167, 105);
			this.permissionsGroup.TabIndex = 3;
			this.permissionsGroup.Text = "Permissions";
			// 
			// testPermissionsLink
			// 
			this.testPermissionsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.testPermissionsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.testPermissionsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.testPermissionsLink.ID = null;
			this.testPermissionsLink.Image = global::SyviNia.Analyzer.Properties.Resources.PadlockView;
			this.testPermissionsLink.Location = new System.Drawing.Point(12, 72);
			this.testPermissionsLink.Name = "testPermissionsLink";
			this.testPermissionsLink.Size = new System.Drawing.Size(143, 21);
			this.testPermissionsLink.TabIndex = 21;
			this.testPermissionsLink.Text = "Test Permissions";
			this.testPermissionsLink.TaskClicked += new System.EventHandler(this.TestPermissionsLink_TaskClicked);
			// 
			// permissionSecurityLink
			// 
			this.permissionSecurityLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.permissionSecurityLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.permissionSecurityLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.permissionSecurityLink.ID = null;
			this.permissionSecurityLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageKey;
			this.permissionSecurityLink.Location = new System.Drawing.Point(12, 51);
			this.permissionSecurityLink.Name = "permissionSecurityLink";
			this.permissionSecurityLink.Size = new System.Drawing.Size(143, 21);
			this.permissionSecurityLink.TabIndex = 20;
			this.permissionSecurityLink.Text = "Permission Security";
			this.permissionSecurityLink.TaskClicked += new System.EventHandler(this.PermissionSecurityLink_TaskClicked);
			// 
			// manageRolesLink
			// 
			this.manageRolesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.manageRolesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.manageRolesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.manageRolesLink.ID = null;
			this.manageRolesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Manager;
			this.manageRolesLink.Location = new System.Drawing.Point(12, 30);
			this.manageRolesLink.Name = "manageRolesLink";
			this.manageRolesLink.Size = new System.Drawing.Size(143, 21);
			this.manageRolesLink.TabIndex = 19;
			this.manageRolesLink.Text = "Manage Roles";
			this.manageRolesLink.TaskClicked += new System.EventHandler(this.ManageRolesLink_TaskClicked);
			// 
			// contentGroup
			// 
			this.contentGroup.AutoSize = true;
			this.contentGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.contentGroup.Controls.Add(this.purgeLink);
			this.contentGroup.Controls.Add(this.publishCollatedReportLink);
			this.contentGroup.Controls.Add(this.publishStorageLink);
			this.contentGroup.Controls.Add(this.publishReportLink);

			this.contentGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.contentGroup.Expanded = true;
			this.contentGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.contentGroup.Location = new System.Drawing.Point(8, 365);

			this.contentGroup.Name = "contentGroup";
			this.contentGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.contentGroup.Size = new System.Drawing.Size(167, 126);
			this.contentGroup.TabIndex = 4;
			this.contentGroup.Text = "Content";
			
			// 
			// purgeLink
			// 
			this.purgeLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.purgeLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.purgeLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.purgeLink.ID = null;
			this.purgeLink.Image = global::SyviNia.Analyzer.Properties.Resources.PurgeTime;
			this.purgeLink.Location = new System.Drawing.Point(12, 93);
			this.purgeLink.Name = "purgeLink";
			this.purgeLink.Size = new System.Drawing.Size(143, 21);
			this.purgeLink.TabIndex = 17;
			this.purgeLink.Text = "Purge";
			this.purgeLink.TaskClicked += new System.EventHandler(this.PurgeLink_TaskClicked);
			// 
			// publishCollatedReportLink
			// 
			this.publishCollatedReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.publishCollatedReportLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.publishCollatedReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.publishCollatedReportLink.ID = null;
			this.publishCollatedReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.ReportCollationPublish;
			this.publishCollatedReportLink.Location = new System.Drawing.Point(12, 72);
			this.publishCollatedReportLink.Name = "publishCollatedReportLink";
			this.publishCollatedReportLink.Size = new System.Drawing.Size(143, 21);
			this.publishCollatedReportLink.TabIndex = 18;
			this.publishCollatedReportLink.Text = "Publish Collated Report";
			this.publishCollatedReportLink.TaskClicked += new System.EventHandler(this.PublishCollatedReportLink_TaskClicked);
			// 
			// publishStorageLink
			// 
			this.publishStorageLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.publishStorageLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.publishStorageLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.publishStorageLink.ID = null;
			this.publishStorageLink.Image = global::SyviNia.Analyzer.Properties.Resources.StoragePublish;
			this.publishStorageLink.Location = new System.Drawing.Point(12, 51);
			this.publishStorageLink.Name = "publishStorageLink";
			this.publishStorageLink.Size = new System.Drawing.Size(143, 21);
			this.publishStorageLink.TabIndex = 16;
			this.publishStorageLink.Text = "Publish Storage";
			this.publishStorageLink.TaskClicked += new System.EventHandler(this.PublishStorageLink_TaskClicked);
			// 
			// publishReportLink
			// 
			this.publishReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.publishReportLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.publishReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.publishReportLink.ID = null;
			this.publishReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.ReportPublish;
			this.publishReportLink.Location = new System.Drawing.Point(12, 30);
			this.publishReportLink.Name = "publishReportLink";
			this.publishReportLink.Size = new System.Drawing.Size(143, 21);
			this.publishReportLink.TabIndex = 15;
			this.publishReportLink.Text = "Publish Report";
			this.publishReportLink.TaskClicked += new System.EventHandler(this.PublishReportLink_TaskClicked);
			// 
			// WebModuleForm
			// 
			this.ClientSize = new System.Drawing.Size(790, 449);
			this.Name = "WebModuleForm";
			this.Controls.SetChildIndex(this.dockTaskPad, 0);
			this.Controls.SetChildIndex(this.moduleControls, 0);
			this.moduleControls.ResumeLayout(false);
			this.dockTaskPad.ResumeLayout(false);
			this.dockTaskPad.PerformLayout();
			this.webModulesGroup.ResumeLayout(false);
			this.webModuleSplit.Panel1.ResumeLayout(false);
			this.webModuleSplit.Panel1.PerformLayout();
			this.webModuleSplit.Panel2.ResumeLayout(false);
			this.webModuleSplit.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.webModuleSplit)).EndInit();
			this.webModuleSplit.ResumeLayout(false);
			this.webModuleContext.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.borderPanel1.ResumeLayout(false);
			this.borderPanel1.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.organizationGroup.ResumeLayout(false);
			this.permissionsGroup.ResumeLayout(false);
			this.contentGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup webModulesGroup;
        private System.Windows.Forms.SplitContainer webModuleSplit;
        private SyviNia.Controls.PaleHeaderBar paleHeaderBar1;
        private SyviNia.Controls.PaleHeaderBar webModuleHeader;
        internal SyviNia.Analyzer.Display.ButtonView webModuleView;
        private SyviNia.Controls.ViewColumn viewColumn1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label loginLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label serverLabel;
        private System.Windows.Forms.Label label1;
        private SyviNia.Controls.TaskPadLink connectWebModuleLink;
        private SyviNia.Controls.TaskPadLink syncLink;
        private SyviNia.Controls.TaskPadLink propertiesLink;
        private SyviNia.Controls.TaskPadLink disconnectLink;
        private SyviNia.Controls.TaskPadLink connectLink;
        private SyviNia.Controls.TaskPadLink removeWebModuleLink;
        private System.Windows.Forms.Label registrationLabel;
        private System.Windows.Forms.Label buildLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private SyviNia.Controls.BorderPanel borderPanel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Timer refreshTimer;
        private SyviNia.Analyzer.Display.WebModulePermissionsFrame permissionsFrame;
        private SyviNia.Controls.PaleHeaderBar paleHeaderBar2;
        private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup contentGroup;
        private SyviNia.Controls.TaskPadLink purgeLink;
        private SyviNia.Controls.TaskPadLink publishStorageLink;
        private SyviNia.Controls.TaskPadLink publishReportLink;
        private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup permissionsGroup;
        private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup organizationGroup;
        private SyviNia.Controls.TaskPadLink assignPasswordsLink;
        private System.Windows.Forms.ContextMenuStrip webModuleContext;
        private System.Windows.Forms.ToolStripMenuItem addWebModuleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeWebModuleToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem synchronizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem publishReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem publishStorageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem purgeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private SyviNia.Controls.TaskPadLink publishCollatedReportLink;
        private SyviNia.Controls.TaskPadLink retrieveOrganizationLink;
        private System.Windows.Forms.ToolStripMenuItem retrieveOrganizationToolStripMenuItem;
        private SyviNia.Controls.MessagePanel webModuleWarningPanel;
        private SyviNia.Library.HtmlRenderControl updatesLabel;
        private System.Windows.Forms.LinkLabel pendingReviewLabel;
        private System.Windows.Forms.LinkLabel pendingUploadLabel;
        private System.Windows.Forms.Label pendingLabel;
        private SyviNia.Controls.TaskPadLink testPermissionsLink;
        private SyviNia.Controls.TaskPadLink permissionSecurityLink;
        private SyviNia.Controls.TaskPadLink manageRolesLink;
        private System.Windows.Forms.LinkLabel SyncLinkLabel;
    }
}
