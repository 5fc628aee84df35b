/*
 * Shows a three-page wizard that picks a domain controller and target aliases, then lets the user
 * narrow an import to chosen groups and users of that domain. The general page decides which later
 * pages can be reached: a user alias enables the users page, and a group alias enables the groups
 * page. The group and user lists are fetched from an AccountInfo for the chosen domain only when
 * their page is shown. The flags sourceChanged, groupsChanged and usersChanged decide whether a
 * cached list is kept or rebuilt. Each list has a parallel bool array that holds its check marks
 * by index, which the check views read and toggle through events.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Analyzer.Accounts;
using SyviNia.Common.Display;

using SyviNia.Controls;
using SyviNia.Library;
using Group = SyviNia.Analyzer.Accounts.Group;

namespace SyviNia.Analyzer.Display
{
	public class ImportWindowsUsersWizalog : Wizalog
	{
		private WizalogPage generalPage;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox domainController;
		private System.Windows.Forms.RadioButton chooseController;
		private System.Windows.Forms.RadioButton defaultController;
		private System.Windows.Forms.ComboBox groupAliasCombo;
		private System.Windows.Forms.ComboBox userAliasCombo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.HelpProvider helpProvider;
		private WizalogPage groupsPage;
		private WizalogPage usersPage;
		private System.Windows.Forms.RadioButton allGroups;
		private System.Windows.Forms.RadioButton selectedGroups;
		private CheckView groupsView;
		private ViewColumn viewColumn1;
		private CheckView usersView;
		private ViewColumn viewColumn2;
		private System.Windows.Forms.RadioButton selectedUsers;
		private System.Windows.Forms.RadioButton allUsers;
		private System.ComponentModel.IContainer components;
		private BorderPanel groupBorderPanel;
		private SpyBar groupsSpyBar;
		private BorderPanel usersBorderPanel;
		private SpyBar usersSpyBar;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripButton AllUsersButton;
		private System.Windows.Forms.ToolStripButton NoUsersButton;
		private System.Windows.Forms.ToolStripButton InvertUsersButton;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripButton AllGroupsButton;
		private System.Windows.Forms.ToolStripButton NoGroupsButton;
		private System.Windows.Forms.ToolStripButton InvertGroupsButton;
		private TextBox domainText;
		private CheckBox prefixDomainCheck;
		private CheckBox clearBeforeImportBox;
		private CheckBox suffixEnableBox;
		private TextBox suffixBox;
		private Label label2;
		private Library.Localizer localizer;
		public StringAlias UserAlias;
		public StringAlias GroupAlias;
		private Aliases allAliases;
		private AccountInfo accountInfo;
		/// <summary>
		/// Set when the controller or the group selection changes; the next LoadGroups or LoadUsers
		/// then drops the cached AccountInfo and its list before rebuilding.
		/// </summary>
		private bool sourceChanged = false;
		/// <summary>
		/// Mark the users and groups pages as needing a reload the next time they are shown.
		/// </summary>
		private bool usersChanged = false;
		private bool groupsChanged = false;
		/// <summary>
		/// Backing fields that Commit fills from the controls and Restore pushes back into them.
		/// </summary>
		private bool prefixDomain;
		private string enteredDomainText;
		private bool suffixEnable;
		private string suffixText = null;

		/// <summary>
		/// Designer layout. It adds the general, groups and users pages to pageManager in that
		/// order, which fixes the indexes used by pageManager_DisplayPageChanged, and wires the
		/// check views and selection bars to the handlers below. Both check views start disabled,
		/// matching the All options that are checked by default.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportWindowsUsersWizalog));
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			this.generalPage = new SyviNia.Common.Display.WizalogPage();
			this.suffixEnableBox = new System.Windows.Forms.CheckBox();
			this.suffixBox = new System.Windows.Forms.TextBox();
			this.clearBeforeImportBox = new System.Windows.Forms.CheckBox();
			this.prefixDomainCheck = new System.Windows.Forms.CheckBox();
			this.domainText = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.domainController = new System.Windows.Forms.TextBox();
			this.chooseController = new System.Windows.Forms.RadioButton();
			this.defaultController = new System.Windows.Forms.RadioButton();
			this.groupAliasCombo = new System.Windows.Forms.ComboBox();
			this.userAliasCombo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.groupsPage = new SyviNia.Common.Display.WizalogPage();
			this.groupBorderPanel = new SyviNia.Controls.BorderPanel();
			this.groupsView = new SyviNia.Controls.CheckView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.groupsSpyBar = new SyviNia.Controls.SpyBar();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.AllGroupsButton = new System.Windows.Forms.ToolStripButton();
			this.NoGroupsButton = new System.Windows.Forms.ToolStripButton();
			this.InvertGroupsButton = new System.Windows.Forms.ToolStripButton();
			this.selectedGroups = new System.Windows.Forms.RadioButton();
			this.allGroups = new System.Windows.Forms.RadioButton();
			this.usersPage = new SyviNia.Common.Display.WizalogPage();
			this.usersBorderPanel = new SyviNia.Controls.BorderPanel();
			this.usersView = new SyviNia.Controls.CheckView();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.usersSpyBar = new SyviNia.Controls.SpyBar();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.AllUsersButton = new System.Windows.Forms.ToolStripButton();
			this.NoUsersButton = new System.Windows.Forms.ToolStripButton();
			this.InvertUsersButton = new System.Windows.Forms.ToolStripButton();
			this.selectedUsers = new System.Windows.Forms.RadioButton();
			this.allUsers = new System.Windows.Forms.RadioButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.generalPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupsPage.SuspendLayout();
			this.groupBorderPanel.SuspendLayout();
			this.groupsSpyBar.SuspendLayout();
			this.usersPage.SuspendLayout();
			this.usersBorderPanel.SuspendLayout();
			this.usersSpyBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 0;
			this.pageManager.Pages.Add(this.generalPage);
			this.pageManager.Pages.Add(this.groupsPage);
			this.pageManager.Pages.Add(this.usersPage);
			this.pageManager.Size = new System.Drawing.Size(554, 356);
			this.pageManager.DisplayPageChanged += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangedEventHandler(this.pageManager_DisplayPageChanged);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(168, 6);
			this.buttonOk.Size = new System.Drawing.Size(75, 22);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(248, 6);
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 356);
			this.lowerPanel.Size = new System.Drawing.Size(554, 34);
			// 
			// clientPanel
			// 
			this.clientPanel.Size = new System.Drawing.Size(554, 356);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Size = new System.Drawing.Size(330, 33);
			// 
			// generalPage
			// 
			this.generalPage.Controls.Add(this.suffixEnableBox);
			this.generalPage.Controls.Add(this.suffixBox);
			this.generalPage.Controls.Add(this.clearBeforeImportBox);
			this.generalPage.Controls.Add(this.prefixDomainCheck);
			this.generalPage.Controls.Add(this.domainText);
			this.generalPage.Controls.Add(this.label4);
			this.generalPage.Controls.Add(this.groupBox1);
			this.generalPage.Controls.Add(this.groupAliasCombo);
			this.generalPage.Controls.Add(this.userAliasCombo);
			this.generalPage.Controls.Add(this.label3);
			this.generalPage.Controls.Add(this.label2);
			this.generalPage.Description = "Import user and group names from a Windows domain.";
			this.generalPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalPage.HelpTopic = null;
			this.generalPage.Indent = 0;
			this.generalPage.Location = new System.Drawing.Point(0, 0);
			this.generalPage.Manager = this.pageManager;
			this.generalPage.Name = "generalPage";
			this.generalPage.Size = new System.Drawing.Size(392, 298);
			this.generalPage.TabIndex = 0;
			this.generalPage.Text = "General";
			this.generalPage.Title = "General";
			// 
			// suffixEnableBox
			// 
			this.suffixEnableBox.Checked = true;
			this.suffixEnableBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.suffixEnableBox.Location = new System.Drawing.Point(16, 120);
			this.suffixEnableBox.Name = "suffixEnableBox";
			this.suffixEnableBox.Size = new System.Drawing.Size(236, 19);
			this.suffixEnableBox.TabIndex = 23;
			this.suffixEnableBox.Text = "Append text to the account name";
			this.suffixEnableBox.UseVisualStyleBackColor = true;
			this.suffixEnableBox.CheckedChanged += new System.EventHandler(this.suffixEnableBox_CheckedChanged);
			// 
			// suffixBox
			// 
			this.suffixBox.Location = new System.Drawing.Point(271, 120);
			this.suffixBox.Name = "suffixBox";
			this.suffixBox.Size = new System.Drawing.Size(108, 21);
			this.suffixBox.TabIndex = 22;
			// 
			// clearBeforeImportBox
			// 
			this.clearBeforeImportBox.AutoSize = true;
			this.clearBeforeImportBox.Location = new System.Drawing.Point(144, 216);
			this.clearBeforeImportBox.Name = "clearBeforeImportBox";
			this.clearBeforeImportBox.Size = new System.Drawing.Size(154, 17);
			this.clearBeforeImportBox.TabIndex = 21;
			this.clearBeforeImportBox.Text = "Clear aliases before import";
			this.clearBeforeImportBox.UseVisualStyleBackColor = true;
			// 
			// prefixDomainCheck
			// 
			this.prefixDomainCheck.Checked = true;
			this.prefixDomainCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.prefixDomainCheck.Location = new System.Drawing.Point(16, 96);
			this.prefixDomainCheck.Name = "prefixDomainCheck";
			this.prefixDomainCheck.Size = new System.Drawing.Size(249, 19);
			this.prefixDomainCheck.TabIndex = 20;
			this.prefixDomainCheck.Text = "Prefix the account name with domain name";
			this.prefixDomainCheck.UseVisualStyleBackColor = true;
			this.prefixDomainCheck.CheckedChanged += new System.EventHandler(this.prefixDomainCheck_CheckedChanged);
			// 
			// domainText
			// 
			this.domainText.Location = new System.Drawing.Point(271, 96);
			this.domainText.Name = "domainText";
			this.domainText.Size = new System.Drawing.Size(108, 21);
			this.domainText.TabIndex = 19;
			this.domainText.Text = "domain";
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Location = new System.Drawing.Point(8, 240);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(368, 45);
			this.label4.TabIndex = 13;
			this.label4.Text = resources.GetString("label4.Text");
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.domainController);
			this.groupBox1.Controls.Add(this.chooseController);
			this.groupBox1.Controls.Add(this.defaultController);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 80);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Detect or enter your domain controller";
			// 
			// domainController
			// 
			this.domainController.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.domainController.Enabled = false;
			this.domainController.Location = new System.Drawing.Point(192, 48);
			this.domainController.Name = "domainController";
			this.domainController.Size = new System.Drawing.Size(179, 21);
			this.domainController.TabIndex = 2;
			this.domainController.Text = "server";
			this.domainController.TextChanged += new System.EventHandler(this.domainController_TextChanged);
			// 
			// chooseController
			// 
			this.chooseController.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chooseController.Location = new System.Drawing.Point(16, 48);
			this.chooseController.Name = "chooseController";
			this.chooseController.Size = new System.Drawing.Size(176, 24);
			this.chooseController.TabIndex = 1;
			this.chooseController.Text = "Enter a domain controller:";
			this.chooseController.CheckedChanged += new System.EventHandler(this.controller_CheckedChanged);
			// 
			// defaultController
			// 
			this.defaultController.Checked = true;
			this.defaultController.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.defaultController.Location = new System.Drawing.Point(16, 24);
			this.defaultController.Name = "defaultController";
			this.defaultController.Size = new System.Drawing.Size(272, 24);
			this.defaultController.TabIndex = 0;
			this.defaultController.TabStop = true;
			this.defaultController.Text = "Use the primary domain controller";
			this.defaultController.CheckedChanged += new System.EventHandler(this.controller_CheckedChanged);
			// 
			// groupAliasCombo
			// 
			this.groupAliasCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupAliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.groupAliasCombo.Location = new System.Drawing.Point(144, 184);
			this.groupAliasCombo.MaxDropDownItems = 20;
			this.groupAliasCombo.Name = "groupAliasCombo";
			this.groupAliasCombo.Size = new System.Drawing.Size(235, 21);
			this.groupAliasCombo.TabIndex = 12;
			this.groupAliasCombo.SelectedIndexChanged += new System.EventHandler(this.groupAliasCombo_SelectedIndexChanged);
			// 
			// userAliasCombo
			// 
			this.userAliasCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.userAliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.userAliasCombo.Location = new System.Drawing.Point(144, 157);
			this.userAliasCombo.MaxDropDownItems = 20;
			this.userAliasCombo.Name = "userAliasCombo";
			this.userAliasCombo.Size = new System.Drawing.Size(235, 21);
			this.userAliasCombo.TabIndex = 10;
			this.userAliasCombo.SelectedIndexChanged += new System.EventHandler(this.userAliasCombo_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 184);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 22);
			this.label3.TabIndex = 11;
			this.label3.Text = "Import user groups to:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 155);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 22);
			this.label2.TabIndex = 9;
			this.label2.Text = "Import user names to:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupsPage
			// 
			this.groupsPage.Controls.Add(this.groupBorderPanel);
			this.groupsPage.Controls.Add(this.selectedGroups);
			this.groupsPage.Controls.Add(this.allGroups);
			this.groupsPage.Description = "Select the groups you wish to import.";
			this.groupsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupsPage.HelpTopic = null;
			this.groupsPage.Indent = 0;
			this.groupsPage.Location = new System.Drawing.Point(0, 0);
			this.groupsPage.Manager = this.pageManager;
			this.groupsPage.Name = "groupsPage";
			this.groupsPage.Size = new System.Drawing.Size(392, 298);
			this.groupsPage.TabIndex = 0;
			this.groupsPage.Text = "Select Groups";
			this.groupsPage.Title = "Select Groups";
			// 
			// groupBorderPanel
			// 
			this.groupBorderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBorderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.groupBorderPanel.Controls.Add(this.groupsView);
			this.groupBorderPanel.Controls.Add(this.groupsSpyBar);
			this.groupBorderPanel.Location = new System.Drawing.Point(28, 57);
			this.groupBorderPanel.Name = "groupBorderPanel";
			this.groupBorderPanel.Padding = new System.Windows.Forms.Padding(1);
			this.groupBorderPanel.ShowBorder = true;
			this.groupBorderPanel.Size = new System.Drawing.Size(359, 233);
			this.groupBorderPanel.TabIndex = 5;
			// 
			// groupsView
			// 
			this.groupsView.BackColor = System.Drawing.SystemColors.Window;
			this.groupsView.Columns.Add(this.viewColumn1);
			this.groupsView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupsView.Enabled = false;
			this.groupsView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.groupsView.Location = new System.Drawing.Point(1, 26);
			this.groupsView.Name = "groupsView";
			this.groupsView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.groupsView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.groupsView.SelectedIndex = -1;
			this.groupsView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.groupsView.ShowBorder = false;
			this.groupsView.ShowFooter = false;
			this.groupsView.ShowHeader = false;
			this.groupsView.Size = new System.Drawing.Size(357, 206);
			this.groupsView.TabIndex = 3;
			this.groupsView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.groupsView_NeedCheckState);
			this.groupsView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.groupsView_NeedData);
			this.groupsView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.groupsView_StateClicked);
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
			this.viewColumn1.Width = 356;
			// 
			// groupsSpyBar
			// 
			this.groupsSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.AllGroupsButton,
            this.NoGroupsButton,
            this.InvertGroupsButton});
			this.groupsSpyBar.Location = new System.Drawing.Point(1, 1);
			this.groupsSpyBar.Name = "groupsSpyBar";
			this.groupsSpyBar.Size = new System.Drawing.Size(357, 25);
			this.groupsSpyBar.TabIndex = 4;
			this.groupsSpyBar.Text = "spyBar1";
			this.groupsSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.groupsSpyBar_ItemClicked);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(38, 22);
			this.toolStripLabel1.Text = "Select";
			// 
			// AllGroupsButton
			// 
			this.AllGroupsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.AllGroupsButton.Image = ((System.Drawing.Image)(resources.GetObject("AllGroupsButton.Image")));
			this.AllGroupsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AllGroupsButton.Name = "AllGroupsButton";
			this.AllGroupsButton.Size = new System.Drawing.Size(25, 22);
			this.AllGroupsButton.Tag = "1";
			this.AllGroupsButton.Text = "All";
			// 
			// NoGroupsButton
			// 
			this.NoGroupsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.NoGroupsButton.Image = ((System.Drawing.Image)(resources.GetObject("NoGroupsButton.Image")));
			this.NoGroupsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.NoGroupsButton.Name = "NoGroupsButton";
			this.NoGroupsButton.Size = new System.Drawing.Size(40, 22);
			this.NoGroupsButton.Tag = "1";
			this.NoGroupsButton.Text = "None";
			// 
			// InvertGroupsButton
			// 
			this.InvertGroupsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.InvertGroupsButton.Image = ((System.Drawing.Image)(resources.GetObject("InvertGroupsButton.Image")));
			this.InvertGroupsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.InvertGroupsButton.Name = "InvertGroupsButton";
			this.InvertGroupsButton.Size = new System.Drawing.Size(41, 22);
			this.InvertGroupsButton.Tag = "1";
			this.InvertGroupsButton.Text = "Invert";
			// 
			// selectedGroups
			// 
			this.selectedGroups.Location = new System.Drawing.Point(8, 32);
			this.selectedGroups.Name = "selectedGroups";
			this.selectedGroups.Size = new System.Drawing.Size(200, 24);
			this.selectedGroups.TabIndex = 1;
			this.selectedGroups.Text = "Import selected groups";
			this.selectedGroups.CheckedChanged += new System.EventHandler(this.groups_CheckedChanged);
			// 
			// allGroups
			// 
			this.allGroups.Checked = true;
			this.allGroups.Location = new System.Drawing.Point(8, 8);
			this.allGroups.Name = "allGroups";
			this.allGroups.Size = new System.Drawing.Size(200, 24);
			this.allGroups.TabIndex = 0;
			this.allGroups.TabStop = true;
			this.allGroups.Text = "Import all groups";
			this.allGroups.CheckedChanged += new System.EventHandler(this.groups_CheckedChanged);
			// 
			// usersPage
			// 
			this.usersPage.Controls.Add(this.usersBorderPanel);
			this.usersPage.Controls.Add(this.selectedUsers);
			this.usersPage.Controls.Add(this.allUsers);
			this.usersPage.Description = "Select the users you wish to import.";
			this.usersPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.usersPage.HelpTopic = null;
			this.usersPage.Indent = 0;
			this.usersPage.Location = new System.Drawing.Point(0, 0);
			this.usersPage.Manager = this.pageManager;
			this.usersPage.Name = "usersPage";
			this.usersPage.Size = new System.Drawing.Size(392, 298);
			this.usersPage.TabIndex = 0;
			this.usersPage.Text = "Select Users";
			this.usersPage.Title = "Select Users";
			// 
			// usersBorderPanel
			// 
			this.usersBorderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.usersBorderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.usersBorderPanel.Controls.Add(this.usersView);
			this.usersBorderPanel.Controls.Add(this.usersSpyBar);
			this.usersBorderPanel.Location = new System.Drawing.Point(28, 57);
			this.usersBorderPanel.Name = "usersBorderPanel";
			this.usersBorderPanel.Padding = new System.Windows.Forms.Padding(1);
			this.usersBorderPanel.ShowBorder = true;
			this.usersBorderPanel.Size = new System.Drawing.Size(356, 227);
			this.usersBorderPanel.TabIndex = 8;
			// 
			// usersView
			// 
			this.usersView.BackColor = System.Drawing.SystemColors.Window;
			this.usersView.Columns.Add(this.viewColumn2);
			this.usersView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.usersView.Enabled = false;
			this.usersView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.usersView.Location = new System.Drawing.Point(1, 26);
			this.usersView.Name = "usersView";
			this.usersView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.usersView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.usersView.SelectedIndex = -1;
			this.usersView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.usersView.ShowBorder = false;
			this.usersView.ShowFooter = false;
			this.usersView.ShowHeader = false;
			this.usersView.Size = new System.Drawing.Size(354, 200);
			this.usersView.TabIndex = 7;
			this.usersView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.usersView_NeedCheckState);
			this.usersView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.usersView_NeedData);
			this.usersView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.usersView_StateClicked);
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "ViewColumn";
			this.viewColumn2.Text = "ViewColumn";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat2;
			this.viewColumn2.Width = 353;
			// 
			// usersSpyBar
			// 
			this.usersSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.AllUsersButton,
            this.NoUsersButton,
            this.InvertUsersButton});
			this.usersSpyBar.Location = new System.Drawing.Point(1, 1);
			this.usersSpyBar.Name = "usersSpyBar";
			this.usersSpyBar.Size = new System.Drawing.Size(354, 25);
			this.usersSpyBar.TabIndex = 0;
			this.usersSpyBar.Text = "spyBar1";
			this.usersSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.usersSpyBar_ItemClicked);
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(38, 22);
			this.toolStripLabel2.Tag = "";
			this.toolStripLabel2.Text = "Select";
			// 
			// AllUsersButton
			// 
			this.AllUsersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.AllUsersButton.Image = ((System.Drawing.Image)(resources.GetObject("AllUsersButton.Image")));
			this.AllUsersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AllUsersButton.Name = "AllUsersButton";
			this.AllUsersButton.Size = new System.Drawing.Size(25, 22);
			this.AllUsersButton.Tag = "1";
			this.AllUsersButton.Text = "All";
			// 
			// NoUsersButton
			// 
			this.NoUsersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.NoUsersButton.Image = ((System.Drawing.Image)(resources.GetObject("NoUsersButton.Image")));
			this.NoUsersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.NoUsersButton.Name = "NoUsersButton";
			this.NoUsersButton.Size = new System.Drawing.Size(40, 22);
			this.NoUsersButton.Tag = "1";
			this.NoUsersButton.Text = "None";
			// 
			// InvertUsersButton
			// 
			this.InvertUsersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.InvertUsersButton.Image = ((System.Drawing.Image)(resources.GetObject("InvertUsersButton.Image")));
			this.InvertUsersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.InvertUsersButton.Name = "InvertUsersButton";
			this.InvertUsersButton.Size = new System.Drawing.Size(41, 22);
			this.InvertUsersButton.Tag = "1";
			this.InvertUsersButton.Text = "Invert";
			// 
			// selectedUsers
			// 
			this.selectedUsers.Location = new System.Drawing.Point(8, 32);
			this.selectedUsers.Name = "selectedUsers";
			this.selectedUsers.Size = new System.Drawing.Size(200, 24);
			this.selectedUsers.TabIndex = 5;
			this.selectedUsers.Text = "Import selected users";
			// 
			// allUsers
			// 
			this.allUsers.Checked = true;
			this.allUsers.Location = new System.Drawing.Point(8, 8);
			this.allUsers.Name = "allUsers";
			this.allUsers.Size = new System.Drawing.Size(200, 24);
			this.allUsers.TabIndex = 4;
			this.allUsers.TabStop = true;
			this.allUsers.Text = "Import all users";
			this.allUsers.CheckedChanged += new System.EventHandler(this.users_CheckedChanged);
			// 
			// ImportWindowsUsersWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(440, 318);
			this.Name = "ImportWindowsUsersWizalog";
			this.Text = "Import Users";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.generalPage.ResumeLayout(false);
			this.generalPage.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupsPage.ResumeLayout(false);
			this.groupBorderPanel.ResumeLayout(false);
			this.groupBorderPanel.PerformLayout();
			this.groupsSpyBar.ResumeLayout(false);
			this.groupsSpyBar.PerformLayout();
			this.usersPage.ResumeLayout(false);
			this.usersBorderPanel.ResumeLayout(false);
			this.usersBorderPanel.PerformLayout();
			this.usersSpyBar.ResumeLayout(false);
			this.usersSpyBar.PerformLayout();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Holds only groups with at least one member, sorted; groupsState holds the check for the
		/// group at the same index and is reallocated whenever this list is rebuilt.
		/// </summary>
		ArrayList groups = new ArrayList();
		bool[] groupsState = new bool[0];

		/// <summary>
		/// Holds the distinguished names of the listed users, sorted; usersState mirrors it by
		/// index in the same way.
		/// </summary>
		UsefulStringCollection users = new UsefulStringCollection();
		bool[] usersState = new bool[0];

		        
        /// <summary>
        /// Builds the controls and swaps in the shared toolbar images when an icon set is loaded.
        /// It also defaults the domain prefix text to the current user's domain name, which Restore
        /// later puts into domainText.
        /// </summary>
        public ImportWindowsUsersWizalog()
		{
			InitializeComponent();

			if (Common.Icons.Toolbar != null)
			{
				this.groupsSpyBar.Items["AllGroupsButton"].Image = Common.Icons.Toolbar.GetImage("SelectAll");
				this.groupsSpyBar.Items["NoGroupsButton"].Image = Common.Icons.Toolbar.GetImage("SelectNone");
				this.groupsSpyBar.Items["InvertGroupsButton"].Image = Common.Icons.Toolbar.GetImage("SelectInvert");

				this.usersSpyBar.Items["AllUsersButton"].Image = Common.Icons.Toolbar.GetImage("SelectAll");
				this.usersSpyBar.Items["NoUsersButton"].Image = Common.Icons.Toolbar.GetImage("SelectNone");
				this.usersSpyBar.Items["InvertUsersButton"].Image = Common.Icons.Toolbar.GetImage("SelectInvert");
			}

			this.enteredDomainText = System.Environment.UserDomainName;

			Analyzer.Localize(this);
			this.localizer = Analyzer.GetLocalizer("ImportWindowsUsersWizalog");
			
			helpProvider.HelpNamespace = Analyzer.PathAppHelp;
			SyviNia.Library.EyeCandy.UpdateUI(this);
		}

		/// <summary>
		/// Setting this rebuilds both alias combos from the new set and refreshes the wizard
		/// buttons.
		/// </summary>
		public Aliases AllAliases
		{
			get { return allAliases; }
			set 
			{ 
				allAliases = value; 
				UpdateAliasCombos();
				UpdateButtonState();
			}
		}

		/// <summary>
		/// Fills the user combo with a localized None entry followed by each StringAlias, then
		/// selects the stored UserAlias or None. The group combo depends on that choice, so the
		/// selection handler is run directly to rebuild it. The stored GroupAlias is reselected
		/// only if it survived that rebuild.
		/// </summary>
		void UpdateAliasCombos()
		{
			this.userAliasCombo.Items.Clear();
			this.userAliasCombo.Items.Add(localizer["None"]);
			foreach (Alias alias in AllAliases)
			{
				if (alias is StringAlias)
					this.userAliasCombo.Items.Add(alias);
			}
			if (this.UserAlias == null)
				this.userAliasCombo.SelectedIndex = 0;
			else
				this.userAliasCombo.SelectedItem = this.UserAlias;
	
			userAliasCombo_SelectedIndexChanged(null, null);
			if (this.GroupAlias != null && groupAliasCombo.Items.Contains(this.GroupAlias))
				groupAliasCombo.SelectedItem = this.GroupAlias;
		}

		/// <summary>
		/// Created on first use for the current Domain and then cached. If construction throws,
		/// null is returned and the next access tries again; LoadGroups and LoadUsers clear the
		/// cache when sourceChanged is set.
		/// </summary>
		public AccountInfo AccountInfo
		{
			get
			{
				try
				{
					if (accountInfo == null)
						accountInfo = new AccountInfo(this.Domain);
				}
				catch
				{
					accountInfo = null;
				}

				return accountInfo;
			}
		}



		/// <summary>
		/// Pushes the saved naming options back into the controls and reselects the stored aliases.
		/// </summary>
		protected override void Restore()
		{
			prefixDomainCheck.Checked = prefixDomain;
			domainText.Text = enteredDomainText; 
			suffixEnableBox.Checked = suffixEnable;
			suffixBox.Text = suffixText; 
			UpdateAliasCombos();
			base.Restore();
		}
		
		/// <summary>
		/// Selecting the None entry stores null, because that entry is a string and not a
		/// StringAlias.
		/// </summary>
		protected override void Commit()
		{
			PrefixDomain = prefixDomainCheck.Checked;
			EnteredDomainText = domainText.Text;
			SuffixText = suffixBox.Text;
			SuffixEnable = suffixEnableBox.Checked;
			UserAlias = userAliasCombo.SelectedItem as StringAlias;
			GroupAlias = groupAliasCombo.SelectedItem as StringAlias;
			
			base.Commit();
		}
		
		/// <summary>
		/// Stops the user leaving the groups or users page while Selected mode is on but nothing is
		/// checked.
		/// </summary>
		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			if (page == groupsPage && selectedGroups.Checked && this.Groups.Length == 0)
				return WizalogPageStatus.Invalid;
			
			if (page == usersPage && selectedUsers.Checked && this.Users.Length == 0)
				return WizalogPageStatus.Invalid;
			
			return WizalogPageStatus.Valid;
		}

		bool MatchGroup(ArrayList groups, string user)
		{
			if (groups.Count == 0)
				return true;

			for (int i = 0; i < groups.Count; i++)
			{
				if (groupsState[i])
				{
					foreach (string groupMember in (groups[i] as Group).Users)
						if (groupMember.IndexOf(user, StringComparison.Ordinal) > -1)
							return true;
				}
			}

			return false;
		}

		/// <summary>
		/// ImportAllGroups
		/// </summary>
		public bool AllGroups
		{
			get { return this.allGroups.Checked; }
		}

		/// <summary>
		/// ImportAllUsers
		/// </summary>
		public bool AllUsers
		{
			get { return this.allUsers.Checked; }
		}

		/// <summary>
		/// ImportGroups
		/// </summary>
		public string[] Groups
		{
			get 
			{  
				// An empty result means import all, returned when the groups page is disabled or
				// All is chosen. Otherwise it returns the distinguished names of the checked
				// groups in sorted list order.
				if (!this.groupsPage.Button.Enabled || !selectedGroups.Checked)
					return new string[0];

				List<string> names = new List<string>();

				for (int i = 0; i < groups.Count; i++)
				{
					if (groupsState[i])
						names.Add((groups[i] as Group).DistinguishedName);
				}

				return names.ToArray();
			}
			// A null or empty value selects All. Otherwise the group list is loaded, and each name
			// is resolved through AccountInfo.GetGroup and checked if that group is in the list;
			// names it cannot find are skipped.
			set 
			{
				groupsState.Initialize();
				
				if (value == null || value.Length == 0)
				{
					allGroups.Checked = true;
					return;
				}

				LoadGroups();				

				selectedGroups.Checked = true;
				AccountInfo info = AccountInfo;
				foreach (string group in value)
				{
					Group accountGroup = info != null ? info.GetGroup(group) : null;

					if (accountGroup != null)
					{
						int index = this.groups.IndexOf(accountGroup);

						if (index > -1)
							this.groupsState[index] = true;
					}
				}
			}
		}

		/// <summary>
		/// ImportUsers
		/// </summary>
		public string[] Users
		{
			get 
			{  
				// Empty when All is chosen; otherwise it returns the checked distinguished names
				// in sorted order.
				if (this.allUsers.Checked)
					return new string[0];

				List<string> names = new List<string>();

				for (int i = 0; i < users.Count; i++)
				{
					if (this.allUsers.Checked || this.usersState[i])
						names.Add((users)[i]);
				}

				return names.ToArray();
			}
			// A null or empty value selects All. Otherwise users are loaded and the matching names
			// are checked. LoadUsers builds its list from the current group checks, so when groups
			// are narrowed, setting Groups first decides which users can be matched here.
			set 
			{
				usersState.Initialize();
				
				if (value == null || value.Length == 0)
				{
					allUsers.Checked = true;
					return;
				}

				LoadUsers();
				selectedUsers.Checked = true;

				foreach (string user in value)
				{
					int index = users.IndexOf(user);

					if (index > -1)
						this.usersState[index] = true;
				}
			}
		}

		public string Domain
		{
			get
			{
				// An empty string means the primary domain controller. A typed name loses a
				// leading double backslash, so \\dc01 becomes dc01.
				if (this.defaultController.Checked)
					return "";
				else if (domainController.Text.StartsWith(@"\\", StringComparison.Ordinal))
					return domainController.Text.Substring(2);
				else
					return domainController.Text;
			}
			// A non-empty value switches to the entered-controller option, whose handler enables
			// the text box and marks all lists stale.
			set
			{
				this.domainController.Text = value;
				this.chooseController.Checked = (value != null && value != "");
			}
		}

        public bool PrefixDomain
        {
            get { return prefixDomain; }
            set { prefixDomain = value; }
        }

        public string EnteredDomainText
        {
            get { return enteredDomainText; }
            set { enteredDomainText = value; }
        }

        public bool SuffixEnable
        {
            get { return suffixEnable; }
            set { suffixEnable = value; }
        }

        public string SuffixText
        {
            get { return suffixText; }
            set { suffixText = value; }
        }

		public bool ClearBeforeImport
		{
			get { return clearBeforeImportBox.Checked; }
			set { clearBeforeImportBox.Checked = value; }
		}
		
		/// <summary>
		/// Rebuilds the group combo. A chosen user alias offers only the StringAliases whose Parent
		/// is its Name, while None offers all of them. The group combo is reset to its None entry,
		/// which keeps the groups page disabled until a group alias is picked; the users page is
		/// enabled only for a real user alias (index above 0).
		/// </summary>
		private void userAliasCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.groupAliasCombo.Items.Clear();
			this.groupAliasCombo.Items.Add(localizer["None"]);

			if (userAliasCombo.SelectedItem is Alias)
			{
				foreach (Alias alias in this.AllAliases)
				{
					if (alias is StringAlias && ((StringAlias)alias).Parent == (this.userAliasCombo.SelectedItem as Alias).Name)
						this.groupAliasCombo.Items.Add(alias);
				}
			}
			else if (userAliasCombo.SelectedItem as string == localizer["None"])
			{
				foreach (Alias alias in this.AllAliases)
				{
					if (alias is StringAlias)
						this.groupAliasCombo.Items.Add(alias);
				}
			}
			
			buttonOk.Enabled = userAliasCombo.SelectedIndex > -1;
			this.groupAliasCombo.SelectedIndex = this.groupAliasCombo.Items.Count > 0 ? 0 : -1;
			this.usersChanged = true;
			this.usersPage.Button.Enabled = userAliasCombo.SelectedIndex > 0;
			this.groupsPage.Button.Enabled = this.groupAliasCombo.SelectedIndex > 0;

			UpdateButtonState();
		}
		
		private void groupAliasCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.groupsChanged = true;
			this.groupsPage.Button.Enabled = this.groupAliasCombo.SelectedIndex > 0;

			UpdateButtonState();
		}
		
		/// <summary>
		/// Any change of source invalidates both cached lists and the AccountInfo.
		/// </summary>
		private void controller_CheckedChanged(object sender, System.EventArgs e)
		{
			this.domainController.Enabled = this.chooseController.Checked;
			this.sourceChanged = true;
			this.groupsChanged = true;
			this.usersChanged = true;
		}
		
		private void domainController_TextChanged(object sender, System.EventArgs e)
		{
			this.sourceChanged = true;
			this.groupsChanged = true;
			this.usersChanged = true;
		}
		
		/// <summary>
		/// The list and its selection bar can be used only in Selected mode. The user list depends
		/// on this choice, so it is marked for rebuild.
		/// </summary>
		private void groups_CheckedChanged(object sender, System.EventArgs e)
		{
			this.groupsSpyBar.Enabled = this.selectedGroups.Checked;
			this.groupsView.Enabled = this.selectedGroups.Checked;
			this.usersChanged = true;
			this.sourceChanged = true;
		}

		/// <summary>
		/// Rebuilds only when the source changed or the list is empty. Groups are queried only when
		/// a group alias other than None is chosen. The view count is set to zero first and set
		/// again after sorting, and a new all-false state array replaces the old one, so earlier
		/// checks are lost on a rebuild.
		/// </summary>
		void LoadGroups()
		{
			if (sourceChanged)
			{
				accountInfo = null;
				groups.Clear();
				sourceChanged = false;
			}

			if (groups.Count == 0)
			{
				groups.Clear();
				
				this.groupsView.Count = 0;

                if (this.groupAliasCombo.SelectedItem != null && this.groupAliasCombo.SelectedItem as string != localizer["None"])
				{
					AccountInfo info = AccountInfo;
					if (info != null)
						foreach (Group group in info.Groups)
							if (group.Users.Count > 0)
								groups.Add(group);
				}

				groups.Sort();
				this.groupsView.Count = groups.Count;
				this.groupsState = new bool[groups.Count];
			}
		}

		/// <summary>
		/// With All groups chosen or the groups page disabled, every user of the domain is listed.
		/// Otherwise members of the checked groups become dictionary keys, which removes duplicates
		/// when a user is in two groups. Members that GetUser cannot resolve are dropped.
		/// </summary>
		void LoadUsers()
		{
			if (sourceChanged)
			{
				accountInfo = null;
				users.Clear();
				sourceChanged = false;
			}

			if (users.Count == 0)
			{
				users.Clear();
				this.usersView.Count = 0;

				if (this.allGroups.Checked || !this.groupsPage.Button.Enabled)
				{
					AccountInfo info = AccountInfo;
					if (info != null)
						foreach (User user in info.Users)
							users.Add(user.DistinguishedName);
				}
				else
				{
					Dictionary<string, bool> importUsers = new Dictionary<string, bool>();
					AccountInfo info = AccountInfo;

					for (int i = 0; i < groups.Count; i++)
					{
						if (this.groupsState[i])
						{
							foreach (string member in (groups[i] as Group).Users)
							{
								if (info != null && info.GetUser(member) != null)
									importUsers[member] = true;
							}
						}
					}

					string[] u = new string[importUsers.Count];

					importUsers.Keys.CopyTo(u, 0);
					this.users.AddRange(u);
				}

				users.Sort();

				this.usersView.Count = users.Count;
				this.usersState = new bool[users.Count];
			}
		}

		/// <summary>
		/// Loads the list under a wait cursor and then clears the flag, so coming back to the page
		/// keeps its checks.
		/// </summary>
		void groupsPageEnter()
		{
			if (groupsChanged)
			{
				Cursor.Current = Cursors.WaitCursor;
				LoadGroups();
				Cursor.Current = Cursors.Default;
			}

			groupsChanged = false;
		}

		void usersPageEnter()
		{
			if (usersChanged)
			{
				Cursor.Current = Cursors.WaitCursor;
				LoadUsers();
				Cursor.Current = Cursors.Default;	
			}
			usersChanged = false;
		}		

		/// <summary>
		/// These indexes follow the order the pages were added to pageManager: 1 is groups and 2 is
		/// users.
		/// </summary>
		void pageManager_DisplayPageChanged(object sender, WizalogPageManagerDisplayPageChangedEventArgs e)
		{
			switch (e.Displayed)
			{
				case 1:	//groupsPage
					groupsPageEnter();
					break;
				case 2:	//usersPage
					usersPageEnter();
					break;
			}
		}

		private void groupsView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			this.groupsView.Stripe(e, Library.EyeCandy.Colors.Stripe);

			e.Item[0] = (this.groups[e.Index] as Group).Name;
		}

		private void groupsView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			e.State = this.groupsState[e.Index];
		}

		/// <summary>
		/// Toggling a group changes which users qualify, so the user list is flagged for a full
		/// rebuild.
		/// </summary>
		private void groupsView_StateClicked(object sender, ViewStateClickedEventArgs e)
		{
			this.groupsState[e.ItemIndex] = !this.groupsState[e.ItemIndex];
			this.sourceChanged = true;
			this.usersChanged = true;
		}

		/// <summary>
		/// Only allUsers is wired to this handler; switching the radio pair always changes allUsers
		/// too, so it runs either way.
		/// </summary>
		private void users_CheckedChanged(object sender, System.EventArgs e)
		{
			this.usersSpyBar.Enabled = this.selectedUsers.Checked;
			this.usersView.Enabled = this.selectedUsers.Checked;
		}

		/// <summary>
		/// Shows the first relative name without its CN= prefix, so CN=Sales Admin,OU=Staff,DC=corp
		/// displays as Sales Admin. Names that do not start with CN= are shown in full.
		/// </summary>
		private void usersView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			this.usersView.Stripe(e, Library.EyeCandy.Colors.Stripe);
	
			string[] items = users[e.Index].Split(',');

			e.Item[0] = items[0].StartsWith("CN=", StringComparison.Ordinal) ? items[0].Remove(0, 3) : users[e.Index];
		}

		private void usersView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			e.State = this.usersState[e.Index];
		}

		private void usersView_StateClicked(object sender, ViewStateClickedEventArgs e)
		{
			this.usersState[e.ItemIndex] = !this.usersState[e.ItemIndex];
		}

		/// <summary>
		/// Applies All, None or Invert to every group check. It then marks users for rebuild
		/// because membership changed, and repaints so the view reads the check states again.
		/// </summary>
		private void groupsSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "AllGroupsButton":
					for (int i=0; i<this.groupsState.Length; i++)
						this.groupsState[i] = true;
					break;

				case "NoGroupsButton":
					for (int i=0; i<this.groupsState.Length; i++)
						this.groupsState[i] = false;
					break;

				case "InvertGroupsButton":
					for (int i=0; i<this.groupsState.Length; i++)
						this.groupsState[i] = !this.groupsState[i];
					break;
			}

			this.sourceChanged = true;
			this.usersChanged = true;
			this.groupsView.Invalidate();
		}

		/// <summary>
		/// Works like the group bar but only repaints, since user checks do not affect any other
		/// list.
		/// </summary>
		private void usersSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "AllUsersButton":
					for (int i=0; i<this.usersState.Length; i++)
						this.usersState[i] = true;
					break;

				case "NoUsersButton":
					for (int i=0; i<this.usersState.Length; i++)
						this.usersState[i] = false;
					break;

				case "InvertUsersButton":
					for (int i=0; i<this.usersState.Length; i++)
						this.usersState[i] = !this.usersState[i];
					break;
			}
			this.usersView.Invalidate();
		}

        /// <summary>
        /// The prefix and suffix text boxes can be edited only while their check boxes are on.
        /// </summary>
        private void prefixDomainCheck_CheckedChanged(object sender, EventArgs e)
        {
            this.domainText.Enabled = this.prefixDomainCheck.Checked;
        }

        private void suffixEnableBox_CheckedChanged(object sender, EventArgs e)
        {
            this.suffixBox.Enabled = this.suffixEnableBox.Checked;
        }
	}
}
