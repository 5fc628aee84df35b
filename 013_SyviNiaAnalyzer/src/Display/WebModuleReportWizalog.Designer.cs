namespace SyviNia.Analyzer.Display {
    partial class WebModuleReportWizalog {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            storagesPage = new SyviNia.Common.Display.WizalogPage();
            selectStorageFrame = new SelectStorageFrame();
            borderPanel1 = new SyviNia.Controls.BorderPanel();
            storageSpyBar = new SyviNia.Controls.SpyBar();
            this.addStroageToolStripButton = new System.Windows.Forms.ToolStripButton();
            filtersPage = new SyviNia.Common.Display.WizalogPage();
            filterFrame = new FilterFrame();
            publishPage = new SyviNia.Common.Display.WizalogPage();
            this.publishStorageCheckBox = new System.Windows.Forms.CheckBox();
            this.collationPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.collationTagBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.collationBox = new System.Windows.Forms.CheckBox();
            selectWebModuleFrame = new WebModuleSelectFrame();
            label3 = new System.Windows.Forms.Label();
            titleBox = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            viewColumn1 = new SyviNia.Controls.ViewColumn();
            templatePage = new SyviNia.Common.Display.WizalogPage();
            selectTemplateFrame = new SelectTemplateFrame();
            this.notifyPage = new SyviNia.Common.Display.WizalogPage();
            this.notifyPanel = new System.Windows.Forms.Panel();
            this.emailOptionsButton = new System.Windows.Forms.Button();
            this.notifyBodyBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.notifySubjectBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.notifyBox = new System.Windows.Forms.CheckBox();
            this.splitPermitPage = new SyviNia.Common.Display.WizalogPage();
            this.newPublishSpecificsFrame = new SyviNia.Analyzer.Display.WebModuleSplitPermitFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            storagesPage.SuspendLayout();
            this.storageSpyBar.SuspendLayout();
            filtersPage.SuspendLayout();
            publishPage.SuspendLayout();
            this.collationPanel.SuspendLayout();
            templatePage.SuspendLayout();
            this.notifyPage.SuspendLayout();
            this.notifyPanel.SuspendLayout();
            this.splitPermitPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 2;
            this.pageManager.Pages.Add(storagesPage);
            this.pageManager.Pages.Add(templatePage);
            this.pageManager.Pages.Add(publishPage);
            this.pageManager.Pages.Add(splitPermitPage);
            this.pageManager.Pages.Add(filtersPage);
            this.pageManager.Pages.Add(this.notifyPage);
            this.pageManager.DisplayPageChanging += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangingEventHandler(this.pageManager_DisplayPageChanging);
            // 
            // storagesPage
            // 
            storagesPage.Controls.Add(selectStorageFrame);
            storagesPage.Description = "Select the storages to report on";
            storagesPage.Dock = System.Windows.Forms.DockStyle.Fill;
            storagesPage.HelpTopic = null;
            storagesPage.Indent = 0;
            storagesPage.Location = new System.Drawing.Point(0, 0);
            storagesPage.Manager = this.pageManager;
            storagesPage.Name = "storagesPage";
            storagesPage.Size = new System.Drawing.Size(392, 295);
            storagesPage.TabIndex = 0;
            storagesPage.Text = "Storages";
            storagesPage.Title = "Storages";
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
            this.selectStorageFrame.Size = new System.Drawing.Size(392, 295);
            this.selectStorageFrame.TabIndex = 0;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Location = new System.Drawing.Point(0, 0);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel1.ShowBorder = true;
            this.borderPanel1.Size = new System.Drawing.Size(200, 100);
            this.borderPanel1.TabIndex = 0;
            // 
            // storageSpyBar
            // 
            this.storageSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.storageSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addStroageToolStripButton});
            this.storageSpyBar.Location = new System.Drawing.Point(1, 1);
            this.storageSpyBar.Name = "storageSpyBar";
            this.storageSpyBar.Size = new System.Drawing.Size(390, 25);
            this.storageSpyBar.TabIndex = 1;
            this.storageSpyBar.Text = "spyBar1";
            // 
            // addStroageToolStripButton
            // 
            this.addStroageToolStripButton.Name = "addStroageToolStripButton";
            this.addStroageToolStripButton.Size = new System.Drawing.Size(23, 22);
            // 
            // filtersPage
            // 
            filtersPage.Controls.Add(filterFrame);
            filtersPage.Description = "Specify any filters you wish to apply to your report";
            filtersPage.Dock = System.Windows.Forms.DockStyle.Fill;
            filtersPage.HelpTopic = null;
            filtersPage.Indent = 0;
            filtersPage.Location = new System.Drawing.Point(0, 0);
            filtersPage.Manager = this.pageManager;
            filtersPage.Name = "filtersPage";
            filtersPage.Size = new System.Drawing.Size(392, 295);
            filtersPage.TabIndex = 0;
            filtersPage.Text = "Filters";
            filtersPage.Title = "Filters";
            // 
            // filterFrame
            // 
            this.filterFrame.AllowedMembers = null;
            this.filterFrame.BackColor = System.Drawing.Color.Transparent;
            this.filterFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterFrame.Filter = null;
            this.filterFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterFrame.Location = new System.Drawing.Point(0, 0);
            this.filterFrame.Name = "filterFrame";
            this.filterFrame.Schema = null;
            this.filterFrame.Size = new System.Drawing.Size(392, 295);
            this.filterFrame.TabIndex = 0;
            // 
            // publishPage
            // 
            publishPage.Controls.Add(this.publishStorageCheckBox);
            publishPage.Controls.Add(this.collationPanel);
            publishPage.Controls.Add(this.collationBox);
            publishPage.Controls.Add(selectWebModuleFrame);
            publishPage.Controls.Add(label3);
            publishPage.Controls.Add(titleBox);
            publishPage.Controls.Add(label1);
            publishPage.Description = "Which Web Module should the report be published to?";
            publishPage.Dock = System.Windows.Forms.DockStyle.Fill;
            publishPage.HelpTopic = null;
            publishPage.Indent = 0;
            publishPage.Location = new System.Drawing.Point(0, 0);
            publishPage.Manager = this.pageManager;
            publishPage.Name = "publishPage";
            publishPage.Size = new System.Drawing.Size(392, 295);
            publishPage.TabIndex = 0;
            publishPage.Text = "Publish";
            publishPage.Title = "Publish";
            // 
            // publishStorageCheckBox
            // 
            this.publishStorageCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.publishStorageCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.publishStorageCheckBox.Location = new System.Drawing.Point(16, 206);
            this.publishStorageCheckBox.Name = "publishStorageCheckBox";
            this.publishStorageCheckBox.Size = new System.Drawing.Size(360, 24);
            this.publishStorageCheckBox.TabIndex = 27;
            this.publishStorageCheckBox.Text = "Publish the selected storages to enable the \"Further Analysis\" feature.";
            this.publishStorageCheckBox.UseVisualStyleBackColor = true;
            // 
            // collationPanel
            // 
            this.collationPanel.Controls.Add(this.label4);
            this.collationPanel.Controls.Add(this.collationTagBox);
            this.collationPanel.Controls.Add(this.label5);
            this.collationPanel.Enabled = false;
            this.collationPanel.Location = new System.Drawing.Point(32, 152);
            this.collationPanel.Name = "collationPanel";
            this.collationPanel.Size = new System.Drawing.Size(344, 48);
            this.collationPanel.TabIndex = 26;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(88, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(243, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "(Only reports with the same tag can be collated.)";
            // 
            // collationTagBox
            // 
            this.collationTagBox.FormattingEnabled = true;
            this.collationTagBox.Location = new System.Drawing.Point(80, 0);
            this.collationTagBox.Name = "collationTagBox";
            this.collationTagBox.Size = new System.Drawing.Size(264, 21);
            this.collationTagBox.TabIndex = 17;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 21);
            this.label5.TabIndex = 16;
            this.label5.Text = "Enter a tag";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // collationBox
            // 
            this.collationBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.collationBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.collationBox.Location = new System.Drawing.Point(16, 128);
            this.collationBox.Name = "collationBox";
            this.collationBox.Size = new System.Drawing.Size(352, 17);
            this.collationBox.TabIndex = 25;
            this.collationBox.Text = "Make this report available for collation";
            this.collationBox.UseVisualStyleBackColor = true;
            this.collationBox.CheckedChanged += new System.EventHandler(this.collationBox_CheckedChanged);
            // 
            // selectWebModuleFrame
            // 
            this.selectWebModuleFrame.BackColor = System.Drawing.Color.Transparent;
            this.selectWebModuleFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectWebModuleFrame.Location = new System.Drawing.Point(112, 40);
            this.selectWebModuleFrame.MultiSelect = true;
            this.selectWebModuleFrame.Name = "selectWebModuleFrame";
            this.selectWebModuleFrame.Size = new System.Drawing.Size(264, 80);
            this.selectWebModuleFrame.TabIndex = 24;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(16, 8);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(88, 21);
            label3.TabIndex = 22;
            label3.Text = "Report Title";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // titleBox
            // 
            titleBox.Location = new System.Drawing.Point(112, 8);
            titleBox.Name = "titleBox";
            titleBox.Size = new System.Drawing.Size(264, 21);
            titleBox.TabIndex = 21;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(16, 40);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(88, 21);
            label1.TabIndex = 15;
            label1.Text = "Publish to";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // viewColumn1
            // 
            viewColumn1.FillWidth = true;
            viewColumn1.ID = "ViewColumn";
            viewColumn1.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            viewColumn1.TextFormat = stringFormat1;
            viewColumn1.Width = 261;
            // 
            // templatePage
            // 
            templatePage.Controls.Add(selectTemplateFrame);
            templatePage.Description = "Select the report template to generate";
            templatePage.Dock = System.Windows.Forms.DockStyle.Fill;
            templatePage.HelpTopic = null;
            templatePage.Indent = 0;
            templatePage.Location = new System.Drawing.Point(0, 0);
            templatePage.Manager = this.pageManager;
            templatePage.Name = "templatePage";
            templatePage.Size = new System.Drawing.Size(392, 295);
            templatePage.TabIndex = 0;
            templatePage.Text = "Template";
            templatePage.Title = "Template";
            // 
            // selectTemplateFrame
            // 
            this.selectTemplateFrame.BackColor = System.Drawing.Color.Transparent;
            this.selectTemplateFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectTemplateFrame.Location = new System.Drawing.Point(8, 8);
            this.selectTemplateFrame.Name = "selectTemplateFrame";
            this.selectTemplateFrame.SelectedTemplate = null;
            this.selectTemplateFrame.Size = new System.Drawing.Size(376, 280);
            this.selectTemplateFrame.TabIndex = 0;
            this.selectTemplateFrame.TStorages = null;
            // 
            // notifyPage
            // 
            this.notifyPage.Controls.Add(this.notifyPanel);
            this.notifyPage.Controls.Add(this.notifyBox);
            this.notifyPage.Description = "Send emails when a report is published";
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
            this.notifyPanel.Location = new System.Drawing.Point(8, 32);
            this.notifyPanel.Name = "notifyPanel";
            this.notifyPanel.Size = new System.Drawing.Size(376, 254);
            this.notifyPanel.TabIndex = 9;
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
            this.notifyBodyBox.Text = "\r\nA new report has been published to the Web Module;\r\n\r\nName: %name%\r\nAttributed to: %attributed%\r\nLocation: %url%";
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
            this.notifySubjectBox.Size = new System.Drawing.Size(296, 20);
            this.notifySubjectBox.TabIndex = 1;
            this.notifySubjectBox.Text = "New report: %name%";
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
            this.notifyBox.Location = new System.Drawing.Point(8, 10);
            this.notifyBox.Name = "notifyBox";
            this.notifyBox.Size = new System.Drawing.Size(97, 17);
            this.notifyBox.TabIndex = 8;
            this.notifyBox.Text = "Notify via email";
            this.notifyBox.UseVisualStyleBackColor = true;
            this.notifyBox.CheckedChanged += new System.EventHandler(this.notifyBox_CheckedChanged);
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
            this.splitPermitPage.Text = "Split & Permit";
            this.splitPermitPage.Title = "Separation & Permissions";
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
            // WebModuleReportWizalog
            // 
            this.AcceptButton = ((System.Windows.Forms.IButtonControl)(null));
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "WebModuleReportWizalog";
            this.Text = "Publish Report to Web Module";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            storagesPage.ResumeLayout(false);
            this.storageSpyBar.ResumeLayout(false);
            this.storageSpyBar.PerformLayout();
            filtersPage.ResumeLayout(false);
            publishPage.ResumeLayout(false);
            publishPage.PerformLayout();
            this.collationPanel.ResumeLayout(false);
            this.collationPanel.PerformLayout();
            templatePage.ResumeLayout(false);
            this.notifyPage.ResumeLayout(false);
            this.notifyPage.PerformLayout();
            this.notifyPanel.ResumeLayout(false);
            this.notifyPanel.PerformLayout();
            this.splitPermitPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SyviNia.Common.Display.WizalogPage storagesPage;
        private SyviNia.Common.Display.WizalogPage filtersPage;
        private SyviNia.Common.Display.WizalogPage publishPage;
        private SyviNia.Common.Display.WizalogPage templatePage;
        private SyviNia.Controls.ViewColumn viewColumn1;
        private FilterFrame filterFrame;
        private SelectStorageFrame selectStorageFrame;
        private SelectTemplateFrame selectTemplateFrame;
        private System.Windows.Forms.Label label1;        
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox titleBox;
        private WebModuleSelectFrame selectWebModuleFrame;
        private SyviNia.Common.Display.WizalogPage notifyPage;
        private System.Windows.Forms.Panel notifyPanel;
        private System.Windows.Forms.Button emailOptionsButton;
        private System.Windows.Forms.TextBox notifyBodyBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox notifySubjectBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox notifyBox;
        private SyviNia.Controls.SpyBar storageSpyBar;
        private System.Windows.Forms.ToolStripButton addStroageToolStripButton;
        private SyviNia.Controls.BorderPanel borderPanel1;
        private System.Windows.Forms.Panel collationPanel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox collationTagBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox collationBox;
        private System.Windows.Forms.CheckBox publishStorageCheckBox;
        private SyviNia.Common.Display.WizalogPage splitPermitPage;
        private WebModuleSplitPermitFrame newPublishSpecificsFrame;
    }
}
