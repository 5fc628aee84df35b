/*
 * A wizard dialog that edits an ImportLdapTask: Restore copies the task's settings into controls
 * spread over six pages (directory, alias, object, group, items, advanced), and Commit writes them
 * back into the same task. The Task property must be set before Restore runs, because Restore
 * reads from it directly. Many text and radio handlers check the option tied to the control being
 * edited, so typing into a field also selects that field's choice. The attribute names live in a
 * private list that the virtual item view reads row by row. NeedAdapter builds a temporary
 * connection from the current, uncommitted controls, so the LDAP controls can browse the directory
 * before Commit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Library;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Ldap;
using SyviNia.Common.Ldap.Display;

using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	public class ImportLdapWizalog : Wizalog
	{
		private WizalogPage aliasPage;
		private CheckBox clearAliasCheck;
		private ComboBox existingAliasCombo;
		private TextBox createAliasText;
		private RadioButton createAliasRadio;
		private RadioButton existingAliasRadio;
		private Label createAliasLabel;
		private RadioButton windowsUsersRadio;
		private RadioButton customLdapRadio;
		private TextBox customLdapText;
		private WizalogPage objectPage;
		private WizalogPage groupPage;
		private WizalogPage advancedPage;
		private RadioButton treeStructureRadio;
		private RadioButton containerNameRadio;
		private RadioButton containerPropertyRadio;
		private TextBox containerPropertyText;
		private RadioButton objectPropertyRadio;
		private TextBox objectPropertyText;
		private RadioButton queryScopeRadio;
		private RadioButton globalScopeRadio;
		private GroupBox searchDepthGroup;
		private RadioButton depthAllRadio;
		private Panel treeStructurePanel;
		private RadioButton depthOneRadio;
		private TextBox textBox1;
		private GroupBox searchRootGroup;
		private WizalogPage itemsPage;
		private CheckBox importSamCheck;
		private CheckBox prefixDomainCheck;
		private RadioButton objectNameRadio;
		private SyviNia.Controls.View itemView;
		private ViewColumn attributeColumn;
		private SpyBar itemSpyBar;
		private ToolStripButton Add;
		private ToolStripButton Delete;
		private ToolStripLabel AttributesLabel;
		private BorderPanel itemPanel;
		private TextBox textPrefix;
		private RadioButton netwareUsersRadio;
		private Label groupNoteLabel;
		private CheckBox valueWildcardsBox;
		private WizalogPage directoryPage;
		private LdapSourceFrame ldapSourceFrame;
		private LdapRootDNCombo queryScopeText;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Localizer localizer;
		private ImportLdapTask task;
		/// <summary>
		/// Attribute names shown in itemView; after any change itemView.Count must be reset,
		/// because the view pulls each row through itemView_NeedData.
		/// </summary>
		private ArrayList attributes = new ArrayList();

		public ImportLdapWizalog() : base()
		{
			InitializeComponent();

			// Toolbar images are replaced only when a shared icon set exists; otherwise the images
			// loaded from resources stay.
			if (Icons.Toolbar != null)
			{
				itemSpyBar.Items["Add"].Image = Icons.Toolbar.GetImage("GreenPlus");
				itemSpyBar.Items["Delete"].Image = Icons.Toolbar.GetImage("Delete");
			}

			Analyzer.Localize(this);

			// The localizer is used later for validation messages and the add-attribute prompt.
			localizer = Analyzer.GetLocalizer("ImportLdapWizalog");

			EyeCandy.UpdateUI(this);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportLdapWizalog));
			StringFormat stringFormat1 = new StringFormat();
			this.aliasPage = new SyviNia.Common.Display.WizalogPage();
			this.createAliasLabel = new System.Windows.Forms.Label();
			this.clearAliasCheck = new System.Windows.Forms.CheckBox();
			this.existingAliasCombo = new System.Windows.Forms.ComboBox();
			this.createAliasText = new System.Windows.Forms.TextBox();
			this.createAliasRadio = new System.Windows.Forms.RadioButton();
			this.existingAliasRadio = new System.Windows.Forms.RadioButton();
			this.objectPage = new SyviNia.Common.Display.WizalogPage();
			this.netwareUsersRadio = new System.Windows.Forms.RadioButton();
			this.customLdapText = new System.Windows.Forms.TextBox();
			this.customLdapRadio = new System.Windows.Forms.RadioButton();
			this.windowsUsersRadio = new System.Windows.Forms.RadioButton();
			this.groupPage = new SyviNia.Common.Display.WizalogPage();
			this.groupNoteLabel = new System.Windows.Forms.Label();
			this.objectNameRadio = new System.Windows.Forms.RadioButton();
			this.objectPropertyText = new System.Windows.Forms.TextBox();
			this.objectPropertyRadio = new System.Windows.Forms.RadioButton();
			this.treeStructurePanel = new System.Windows.Forms.Panel();
			this.containerPropertyText = new System.Windows.Forms.TextBox();
			this.containerPropertyRadio = new System.Windows.Forms.RadioButton();
			this.containerNameRadio = new System.Windows.Forms.RadioButton();
			this.treeStructureRadio = new System.Windows.Forms.RadioButton();
			this.advancedPage = new SyviNia.Common.Display.WizalogPage();
			this.searchDepthGroup = new System.Windows.Forms.GroupBox();
			this.depthOneRadio = new System.Windows.Forms.RadioButton();
			this.depthAllRadio = new System.Windows.Forms.RadioButton();
			this.searchRootGroup = new System.Windows.Forms.GroupBox();
			this.queryScopeText = new SyviNia.Common.Ldap.Display.LdapRootDNCombo();
			this.queryScopeRadio = new System.Windows.Forms.RadioButton();
			this.globalScopeRadio = new System.Windows.Forms.RadioButton();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.itemsPage = new SyviNia.Common.Display.WizalogPage();
			this.valueWildcardsBox = new System.Windows.Forms.CheckBox();
			this.textPrefix = new System.Windows.Forms.TextBox();
			this.itemPanel = new SyviNia.Controls.BorderPanel();
			this.itemView = new SyviNia.Controls.View();
			this.attributeColumn = new SyviNia.Controls.ViewColumn();
			this.itemSpyBar = new SyviNia.Controls.SpyBar();
			this.AttributesLabel = new System.Windows.Forms.ToolStripLabel();
			this.Add = new System.Windows.Forms.ToolStripButton();
			this.Delete = new System.Windows.Forms.ToolStripButton();
			this.prefixDomainCheck = new System.Windows.Forms.CheckBox();
			this.importSamCheck = new System.Windows.Forms.CheckBox();
			this.directoryPage = new SyviNia.Common.Display.WizalogPage();
			this.ldapSourceFrame = new SyviNia.Common.Ldap.Display.LdapSourceFrame();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.aliasPage.SuspendLayout();
			this.objectPage.SuspendLayout();
			this.groupPage.SuspendLayout();
			this.treeStructurePanel.SuspendLayout();
			this.advancedPage.SuspendLayout();
			this.searchDepthGroup.SuspendLayout();
			this.searchRootGroup.SuspendLayout();
			this.itemsPage.SuspendLayout();
			this.itemPanel.SuspendLayout();
			this.itemSpyBar.SuspendLayout();
			this.directoryPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 5;
			this.pageManager.Pages.Add(this.directoryPage);
			this.pageManager.Pages.Add(this.aliasPage);
			this.pageManager.Pages.Add(this.objectPage);
			this.pageManager.Pages.Add(this.groupPage);
			this.pageManager.Pages.Add(this.itemsPage);
			this.pageManager.Pages.Add(this.advancedPage);
			this.pageManager.Size = new System.Drawing.Size(554, 356);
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
			// aliasPage
			// 
			this.aliasPage.Controls.Add(this.createAliasLabel);
			this.aliasPage.Controls.Add(this.clearAliasCheck);
			this.aliasPage.Controls.Add(this.existingAliasCombo);
			this.aliasPage.Controls.Add(this.createAliasText);
			this.aliasPage.Controls.Add(this.createAliasRadio);
			this.aliasPage.Controls.Add(this.existingAliasRadio);
			this.aliasPage.Description = "Choose the alias that you want to import information into.";
			this.aliasPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aliasPage.HelpTopic = null;
			this.aliasPage.Indent = 0;
			this.aliasPage.Location = new System.Drawing.Point(0, 0);
			this.aliasPage.Manager = this.pageManager;
			this.aliasPage.Name = "aliasPage";
			this.aliasPage.Size = new System.Drawing.Size(392, 298);
			this.aliasPage.TabIndex = 0;
			this.aliasPage.Text = "Alias Selection";
			this.aliasPage.Title = "Alias Selection";
			// 
			// createAliasLabel
			// 
			this.createAliasLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.createAliasLabel.Location = new System.Drawing.Point(32, 160);
			this.createAliasLabel.Name = "createAliasLabel";
			this.createAliasLabel.Size = new System.Drawing.Size(344, 56);
			this.createAliasLabel.TabIndex = 5;
			this.createAliasLabel.Text = resources.GetString("createAliasLabel.Text");
			// 
			// clearAliasCheck
			// 
			this.clearAliasCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.clearAliasCheck.Location = new System.Drawing.Point(32, 64);
			this.clearAliasCheck.Name = "clearAliasCheck";
			this.clearAliasCheck.Size = new System.Drawing.Size(168, 24);
			this.clearAliasCheck.TabIndex = 2;
			this.clearAliasCheck.Text = "Clear existing entries";
			// 
			// existingAliasCombo
			// 
			this.existingAliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.existingAliasCombo.Location = new System.Drawing.Point(32, 40);
			this.existingAliasCombo.MaxDropDownItems = 20;
			this.existingAliasCombo.Name = "existingAliasCombo";
			this.existingAliasCombo.Size = new System.Drawing.Size(168, 21);
			this.existingAliasCombo.TabIndex = 1;
			this.existingAliasCombo.SelectedIndexChanged += new System.EventHandler(this.existingAliasCombo_SelectedIndexChanged);
			// 
			// createAliasText
			// 
			this.createAliasText.Location = new System.Drawing.Point(32, 128);
			this.createAliasText.Name = "createAliasText";
			this.createAliasText.Size = new System.Drawing.Size(168, 20);
			this.createAliasText.TabIndex = 4;
			this.createAliasText.TextChanged += new System.EventHandler(this.createAliasText_TextChanged);
			// 
			// createAliasRadio
			// 
			this.createAliasRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.createAliasRadio.Location = new System.Drawing.Point(16, 104);
			this.createAliasRadio.Name = "createAliasRadio";
			this.createAliasRadio.Size = new System.Drawing.Size(128, 24);
			this.createAliasRadio.TabIndex = 3;
			this.createAliasRadio.Text = "Create a new alias";
			// 
			// existingAliasRadio
			// 
			this.existingAliasRadio.Checked = true;
			this.existingAliasRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.existingAliasRadio.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.existingAliasRadio.Location = new System.Drawing.Point(16, 16);
			this.existingAliasRadio.Name = "existingAliasRadio";
			this.existingAliasRadio.Size = new System.Drawing.Size(168, 24);
			this.existingAliasRadio.TabIndex = 0;
			this.existingAliasRadio.TabStop = true;
			this.existingAliasRadio.Text = "Use an existing alias";
			// 
			// objectPage
			// 
			this.objectPage.Controls.Add(this.netwareUsersRadio);
			this.objectPage.Controls.Add(this.customLdapText);
			this.objectPage.Controls.Add(this.customLdapRadio);
			this.objectPage.Controls.Add(this.windowsUsersRadio);
			this.objectPage.Description = "Choose the objects to import from your directory service.";
			this.objectPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.objectPage.HelpTopic = null;
			this.objectPage.Indent = 0;
			this.objectPage.Location = new System.Drawing.Point(0, 0);
			this.objectPage.Manager = this.pageManager;
			this.objectPage.Name = "objectPage";
			this.objectPage.Size = new System.Drawing.Size(392, 298);
			this.objectPage.TabIndex = 0;
			this.objectPage.Text = "Object Selection";
			this.objectPage.Title = "Object Selection";
			// 
			// netwareUsersRadio
			// 
			this.netwareUsersRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.netwareUsersRadio.Location = new System.Drawing.Point(16, 40);
			this.netwareUsersRadio.Name = "netwareUsersRadio";
			this.netwareUsersRadio.Size = new System.Drawing.Size(304, 24);
			this.netwareUsersRadio.TabIndex = 3;
			this.netwareUsersRadio.Text = "Import Netware users  (objectClass=person)";
			this.netwareUsersRadio.CheckedChanged += new System.EventHandler(this.objectSelectionRadioChanged);
			// 
			// customLdapText
			// 
			this.customLdapText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.customLdapText.Location = new System.Drawing.Point(32, 88);
			this.customLdapText.Multiline = true;
			this.customLdapText.Name = "customLdapText";
			this.customLdapText.Size = new System.Drawing.Size(344, 195);
			this.customLdapText.TabIndex = 2;
			this.customLdapText.TextChanged += new System.EventHandler(this.customLdapText_TextChanged);
			// 
			// customLdapRadio
			// 
			this.customLdapRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.customLdapRadio.Location = new System.Drawing.Point(16, 64);
			this.customLdapRadio.Name = "customLdapRadio";
			this.customLdapRadio.Size = new System.Drawing.Size(176, 24);
			this.customLdapRadio.TabIndex = 1;
			this.customLdapRadio.Text = "Custom LDAP query";
			this.customLdapRadio.CheckedChanged += new System.EventHandler(this.objectSelectionRadioChanged);
			// 
			// windowsUsersRadio
			// 
			this.windowsUsersRadio.Checked = true;
			this.windowsUsersRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.windowsUsersRadio.Location = new System.Drawing.Point(16, 16);
			this.windowsUsersRadio.Name = "windowsUsersRadio";
			this.windowsUsersRadio.Size = new System.Drawing.Size(304, 24);
			this.windowsUsersRadio.TabIndex = 0;
			this.windowsUsersRadio.TabStop = true;
			this.windowsUsersRadio.Text = "Import Windows users  (objectCategory=user)";
			this.windowsUsersRadio.CheckedChanged += new System.EventHandler(this.objectSelectionRadioChanged);
			// 
			// groupPage
			// 
			this.groupPage.Controls.Add(this.groupNoteLabel);
			this.groupPage.Controls.Add(this.objectNameRadio);
			this.groupPage.Controls.Add(this.objectPropertyText);
			this.groupPage.Controls.Add(this.objectPropertyRadio);
			this.groupPage.Controls.Add(this.treeStructurePanel);
			this.groupPage.Controls.Add(this.treeStructureRadio);
			this.groupPage.Description = "Define the criteria used to create new alias groups.";
			this.groupPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupPage.HelpTopic = null;
			this.groupPage.Indent = 0;
			this.groupPage.Location = new System.Drawing.Point(0, 0);
			this.groupPage.Manager = this.pageManager;
			this.groupPage.Name = "groupPage";
			this.groupPage.Size = new System.Drawing.Size(392, 298);
			this.groupPage.TabIndex = 0;
			this.groupPage.Text = "Group Creation";
			this.groupPage.Title = "Group Creation";
			// 
			// groupNoteLabel
			// 
			this.groupNoteLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupNoteLabel.Location = new System.Drawing.Point(16, 256);
			this.groupNoteLabel.Name = "groupNoteLabel";
			this.groupNoteLabel.Size = new System.Drawing.Size(352, 32);
			this.groupNoteLabel.TabIndex = 4;
			this.groupNoteLabel.Text = "Uses properties \'displayName\', \'name\', \'cn\' or \'distinguishedName\'";
			// 
			// objectNameRadio
			// 
			this.objectNameRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.objectNameRadio.Location = new System.Drawing.Point(16, 128);
			this.objectNameRadio.Name = "objectNameRadio";
			this.objectNameRadio.Size = new System.Drawing.Size(272, 24);
			this.objectNameRadio.TabIndex = 1;
			this.objectNameRadio.Text = "Create groups based on the name of the object";
			// 
			// objectPropertyText
			// 
			this.objectPropertyText.Location = new System.Drawing.Point(32, 184);
			this.objectPropertyText.Name = "objectPropertyText";
			this.objectPropertyText.Size = new System.Drawing.Size(168, 20);
			this.objectPropertyText.TabIndex = 3;
			this.objectPropertyText.TextChanged += new System.EventHandler(this.objectPropertyText_TextChanged);
			// 
			// objectPropertyRadio
			// 
			this.objectPropertyRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.objectPropertyRadio.Location = new System.Drawing.Point(16, 160);
			this.objectPropertyRadio.Name = "objectPropertyRadio";
			this.objectPropertyRadio.Size = new System.Drawing.Size(272, 24);
			this.objectPropertyRadio.TabIndex = 2;
			this.objectPropertyRadio.Text = "Create groups based on a property of the object";
			// 
			// treeStructurePanel
			// 
			this.treeStructurePanel.Controls.Add(this.containerPropertyText);
			this.treeStructurePanel.Controls.Add(this.containerPropertyRadio);
			this.treeStructurePanel.Controls.Add(this.containerNameRadio);
			this.treeStructurePanel.Location = new System.Drawing.Point(32, 40);
			this.treeStructurePanel.Name = "treeStructurePanel";
			this.treeStructurePanel.Size = new System.Drawing.Size(216, 72);
			this.treeStructurePanel.TabIndex = 1;
			// 
			// containerPropertyText
			// 
			this.containerPropertyText.Location = new System.Drawing.Point(16, 48);
			this.containerPropertyText.Name = "containerPropertyText";
			this.containerPropertyText.Size = new System.Drawing.Size(176, 20);
			this.containerPropertyText.TabIndex = 2;
			this.containerPropertyText.TextChanged += new System.EventHandler(this.containerPropertyText_TextChanged);
			// 
			// containerPropertyRadio
			// 
			this.containerPropertyRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.containerPropertyRadio.Location = new System.Drawing.Point(0, 24);
			this.containerPropertyRadio.Name = "containerPropertyRadio";
			this.containerPropertyRadio.Size = new System.Drawing.Size(208, 24);
			this.containerPropertyRadio.TabIndex = 1;
			this.containerPropertyRadio.Text = "Use a property of the container";
			this.containerPropertyRadio.CheckedChanged += new System.EventHandler(this.treeStructureCheckedChanged);
			// 
			// containerNameRadio
			// 
			this.containerNameRadio.Checked = true;
			this.containerNameRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.containerNameRadio.Location = new System.Drawing.Point(0, 0);
			this.containerNameRadio.Name = "containerNameRadio";
			this.containerNameRadio.Size = new System.Drawing.Size(160, 24);
			this.containerNameRadio.TabIndex = 0;
			this.containerNameRadio.TabStop = true;
			this.containerNameRadio.Text = "Use the container\'s name";
			this.containerNameRadio.CheckedChanged += new System.EventHandler(this.treeStructureCheckedChanged);
			// 
			// treeStructureRadio
			// 
			this.treeStructureRadio.Checked = true;
			this.treeStructureRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.treeStructureRadio.Location = new System.Drawing.Point(16, 16);
			this.treeStructureRadio.Name = "treeStructureRadio";
			this.treeStructureRadio.Size = new System.Drawing.Size(272, 24);
			this.treeStructureRadio.TabIndex = 0;
			this.treeStructureRadio.TabStop = true;
			this.treeStructureRadio.Text = "Create groups based on the object\'s container";
			// 
			// advancedPage
			// 
			this.advancedPage.Controls.Add(this.searchDepthGroup);
			this.advancedPage.Controls.Add(this.searchRootGroup);
			this.advancedPage.Description = "Configure advanced LDAP options.";
			this.advancedPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedPage.HelpTopic = null;
			this.advancedPage.Indent = 0;
			this.advancedPage.Location = new System.Drawing.Point(0, 0);
			this.advancedPage.Manager = this.pageManager;
			this.advancedPage.Name = "advancedPage";
			this.advancedPage.Size = new System.Drawing.Size(392, 298);
			this.advancedPage.TabIndex = 0;
			this.advancedPage.Text = "Advanced";
			this.advancedPage.Title = "Advanced";
			// 
			// searchDepthGroup
			// 
			this.searchDepthGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.searchDepthGroup.Controls.Add(this.depthOneRadio);
			this.searchDepthGroup.Controls.Add(this.depthAllRadio);
			this.searchDepthGroup.Location = new System.Drawing.Point(16, 128);
			this.searchDepthGroup.Name = "searchDepthGroup";
			this.searchDepthGroup.Size = new System.Drawing.Size(360, 72);
			this.searchDepthGroup.TabIndex = 4;
			this.searchDepthGroup.TabStop = false;
			this.searchDepthGroup.Text = " Search Depth";
			// 
			// depthOneRadio
			// 
			this.depthOneRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.depthOneRadio.Location = new System.Drawing.Point(12, 40);
			this.depthOneRadio.Name = "depthOneRadio";
			this.depthOneRadio.Size = new System.Drawing.Size(184, 24);
			this.depthOneRadio.TabIndex = 1;
			this.depthOneRadio.Text = "Search immediate children only";
			// 
			// depthAllRadio
			// 
			this.depthAllRadio.Checked = true;
			this.depthAllRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.depthAllRadio.Location = new System.Drawing.Point(12, 16);
			this.depthAllRadio.Name = "depthAllRadio";
			this.depthAllRadio.Size = new System.Drawing.Size(184, 24);
			this.depthAllRadio.TabIndex = 0;
			this.depthAllRadio.TabStop = true;
			this.depthAllRadio.Text = "Search all children";
			// 
			// searchRootGroup
			// 
			this.searchRootGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.searchRootGroup.Controls.Add(this.queryScopeText);
			this.searchRootGroup.Controls.Add(this.queryScopeRadio);
			this.searchRootGroup.Controls.Add(this.globalScopeRadio);
			this.searchRootGroup.Location = new System.Drawing.Point(16, 16);
			this.searchRootGroup.Name = "searchRootGroup";
			this.searchRootGroup.Size = new System.Drawing.Size(360, 96);
			this.searchRootGroup.TabIndex = 3;
			this.searchRootGroup.TabStop = false;
			this.searchRootGroup.Text = " Search Root";
			// 
			// queryScopeText
			// 
			this.queryScopeText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.queryScopeText.Location = new System.Drawing.Point(32, 64);
			this.queryScopeText.Name = "queryScopeText";
			this.queryScopeText.Size = new System.Drawing.Size(320, 21);
			this.queryScopeText.TabIndex = 3;
			this.queryScopeText.NeedAdapter += new SyviNia.Common.Ldap.Display.LdapControlNeedAdapterEventHandler(this.NeedAdapter);
			this.queryScopeText.TextChanged += new System.EventHandler(this.queryScopeText_TextChanged);
			// 
			// queryScopeRadio
			// 
			this.queryScopeRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.queryScopeRadio.Location = new System.Drawing.Point(12, 40);
			this.queryScopeRadio.Name = "queryScopeRadio";
			this.queryScopeRadio.Size = new System.Drawing.Size(184, 24);
			this.queryScopeRadio.TabIndex = 1;
			this.queryScopeRadio.Text = "Specify DN for search root";
			// 
			// globalScopeRadio
			// 
			this.globalScopeRadio.Checked = true;
			this.globalScopeRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.globalScopeRadio.Location = new System.Drawing.Point(12, 16);
			this.globalScopeRadio.Name = "globalScopeRadio";
			this.globalScopeRadio.Size = new System.Drawing.Size(184, 24);
			this.globalScopeRadio.TabIndex = 0;
			this.globalScopeRadio.TabStop = true;
			this.globalScopeRadio.Text = "Search entire directory";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(100, 20);
			this.textBox1.TabIndex = 0;
			// 
			// itemsPage
			// 
			this.itemsPage.Controls.Add(this.valueWildcardsBox);
			this.itemsPage.Controls.Add(this.textPrefix);
			this.itemsPage.Controls.Add(this.itemPanel);
			this.itemsPage.Controls.Add(this.prefixDomainCheck);
			this.itemsPage.Controls.Add(this.importSamCheck);
			this.itemsPage.Description = "Choose the LDAP attributes to import as alias items.";
			this.itemsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemsPage.HelpTopic = null;
			this.itemsPage.Indent = 0;
			this.itemsPage.Location = new System.Drawing.Point(0, 0);
			this.itemsPage.Manager = this.pageManager;
			this.itemsPage.Name = "itemsPage";
			this.itemsPage.Padding = new System.Windows.Forms.Padding(16);
			this.itemsPage.Size = new System.Drawing.Size(392, 298);
			this.itemsPage.TabIndex = 0;
			this.itemsPage.Text = "Alias Items";
			this.itemsPage.Title = "Alias Items";
			// 
			// valueWildcardsBox
			// 
			this.valueWildcardsBox.AutoSize = true;
			this.valueWildcardsBox.Location = new System.Drawing.Point(16, 256);
			this.valueWildcardsBox.Name = "valueWildcardsBox";
			this.valueWildcardsBox.Size = new System.Drawing.Size(172, 17);
			this.valueWildcardsBox.TabIndex = 7;
			this.valueWildcardsBox.Text = "Surround values with wildcards";
			this.valueWildcardsBox.UseVisualStyleBackColor = true;
			// 
			// textPrefix
			// 
			this.textPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textPrefix.Location = new System.Drawing.Point(205, 40);
			this.textPrefix.Name = "textPrefix";
			this.textPrefix.Size = new System.Drawing.Size(171, 20);
			this.textPrefix.TabIndex = 6;
			this.textPrefix.TextChanged += new System.EventHandler(this.textPrefix_TextChanged);
			// 
			// itemPanel
			// 
			this.itemPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.itemPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.itemPanel.Controls.Add(this.itemView);
			this.itemPanel.Controls.Add(this.itemSpyBar);
			this.itemPanel.Location = new System.Drawing.Point(16, 72);
			this.itemPanel.Name = "itemPanel";
			this.itemPanel.Padding = new System.Windows.Forms.Padding(1);
			this.itemPanel.ShowBorder = true;
			this.itemPanel.Size = new System.Drawing.Size(360, 176);
			this.itemPanel.TabIndex = 5;
			// 
			// itemView
			// 
			this.itemView.BackColor = System.Drawing.SystemColors.Window;
			this.itemView.Columns.Add(this.attributeColumn);
			this.itemView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.itemView.Location = new System.Drawing.Point(1, 26);
			this.itemView.Name = "itemView";
			this.itemView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.itemView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.itemView.SelectedIndex = -1;
			this.itemView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.itemView.ShowBorder = false;
			this.itemView.ShowFooter = false;
			this.itemView.ShowHeader = false;
			this.itemView.Size = new System.Drawing.Size(358, 149);
			this.itemView.TabIndex = 1;
			this.itemView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.itemView_NeedData);
			// 
			// attributeColumn
			// 
			this.attributeColumn.FillWidth = true;
			this.attributeColumn.ID = "Attribute";
			this.attributeColumn.Text = "Attribute";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.attributeColumn.TextFormat = stringFormat1;
			this.attributeColumn.Width = 357;
			// 
			// itemSpyBar
			// 
			this.itemSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AttributesLabel,
            this.Add,
            this.Delete});
			this.itemSpyBar.Location = new System.Drawing.Point(1, 1);
			this.itemSpyBar.Name = "itemSpyBar";
			this.itemSpyBar.Size = new System.Drawing.Size(358, 25);
			this.itemSpyBar.TabIndex = 2;
			this.itemSpyBar.Text = "spyBar1";
			this.itemSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.itemSpyBar_ItemClicked);
			// 
			// AttributesLabel
			// 
			this.AttributesLabel.Name = "AttributesLabel";
			this.AttributesLabel.Size = new System.Drawing.Size(59, 22);
			this.AttributesLabel.Tag = "";
			this.AttributesLabel.Text = "Attributes";
			// 
			// Add
			// 
			this.Add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Add.Image = ((System.Drawing.Image)(resources.GetObject("Add.Image")));
			this.Add.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Add.Name = "Add";
			this.Add.Size = new System.Drawing.Size(33, 22);
			this.Add.Tag = "1";
			this.Add.Text = "Add";
			// 
			// Delete
			// 
			this.Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Delete.Image = ((System.Drawing.Image)(resources.GetObject("Delete.Image")));
			this.Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Delete.Name = "Delete";
			this.Delete.Size = new System.Drawing.Size(44, 22);
			this.Delete.Tag = "1";
			this.Delete.Text = "Delete";
			// 
			// prefixDomainCheck
			// 
			this.prefixDomainCheck.Checked = true;
			this.prefixDomainCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.prefixDomainCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.prefixDomainCheck.Location = new System.Drawing.Point(32, 38);
			this.prefixDomainCheck.Name = "prefixDomainCheck";
			this.prefixDomainCheck.Size = new System.Drawing.Size(168, 24);
			this.prefixDomainCheck.TabIndex = 1;
			this.prefixDomainCheck.Text = "Prefix the account name with:";
			// 
			// importSamCheck
			// 
			this.importSamCheck.Checked = true;
			this.importSamCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.importSamCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.importSamCheck.Location = new System.Drawing.Point(16, 16);
			this.importSamCheck.Name = "importSamCheck";
			this.importSamCheck.Size = new System.Drawing.Size(360, 24);
			this.importSamCheck.TabIndex = 0;
			this.importSamCheck.Text = "Import the object\'s account (sAMAccountName) and mail attributes";
			// 
			// directoryPage
			// 
			this.directoryPage.Controls.Add(this.ldapSourceFrame);
			this.directoryPage.Description = "Enter the details for your directory";
			this.directoryPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.directoryPage.HelpTopic = null;
			this.directoryPage.Indent = 0;
			this.directoryPage.Location = new System.Drawing.Point(0, 0);
			this.directoryPage.Manager = this.pageManager;
			this.directoryPage.Name = "directoryPage";
			this.directoryPage.Size = new System.Drawing.Size(392, 298);
			this.directoryPage.TabIndex = 0;
			this.directoryPage.Text = "Directory";
			this.directoryPage.Title = "Directory";
			// 
			// ldapSourceFrame
			// 
			this.ldapSourceFrame.BackColor = System.Drawing.Color.Transparent;
			this.ldapSourceFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ldapSourceFrame.Location = new System.Drawing.Point(8, 8);
			this.ldapSourceFrame.Name = "ldapSourceFrame";
			this.ldapSourceFrame.Size = new System.Drawing.Size(376, 280);
			this.ldapSourceFrame.TabIndex = 1;
			this.ldapSourceFrame.NeedAdapter += new SyviNia.Common.Ldap.Display.LdapControlNeedAdapterEventHandler(this.NeedAdapter);
			// 
			// ImportLdapWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "ImportLdapWizalog";
			this.Text = "Import LDAP";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.aliasPage.ResumeLayout(false);
			this.aliasPage.PerformLayout();
			this.objectPage.ResumeLayout(false);
			this.objectPage.PerformLayout();
			this.groupPage.ResumeLayout(false);
			this.groupPage.PerformLayout();
			this.treeStructurePanel.ResumeLayout(false);
			this.treeStructurePanel.PerformLayout();
			this.advancedPage.ResumeLayout(false);
			this.searchDepthGroup.ResumeLayout(false);
			this.searchRootGroup.ResumeLayout(false);
			this.itemsPage.ResumeLayout(false);
			this.itemsPage.PerformLayout();
			this.itemPanel.ResumeLayout(false);
			this.itemPanel.PerformLayout();
			this.itemSpyBar.ResumeLayout(false);
			this.itemSpyBar.PerformLayout();
			this.directoryPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// At most one alias message is added, for the selected alias option; the directory frame
		/// then appends its own messages to the same argument.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			if (existingAliasRadio.Checked && existingAliasCombo.SelectedItem == null)
			{
				e.Append(localizer["RequireAlias"]);
			}
			else if (createAliasRadio.Checked && createAliasText.Text == "")
			{
				e.Append(localizer["RequireAliasName"]);
			}

			ldapSourceFrame.OnValidate(e);
		}

		/// <summary>
		/// Selecting a combo item raises SelectedIndexChanged, which checks existingAliasRadio.
		/// Assigning createAliasText raises TextChanged, which checks createAliasRadio, but only if
		/// the text actually changes.
		/// </summary>
		protected override void Restore()
		{
			existingAliasCombo.DisplayMember = "Name";

			foreach (Alias a in Analyzer.Aliases)
			{
				existingAliasCombo.Items.Add(a);

				if (a.Name == task.AliasName)
					existingAliasCombo.SelectedItem = a;
			}

			if (existingAliasCombo.SelectedItem == null)
			{
				createAliasText.Text = task.AliasName;
			}
			else
			{
				existingAliasRadio.Checked = true;
			}

			// The clear flag is restored only for an existing alias; Commit always sets ClearAlias
			// to true for a new alias.
			if (existingAliasRadio.Checked)
			{
				clearAliasCheck.Checked = task.ClearAlias;
			}

			// Each radio change also runs objectSelectionRadioChanged, which overwrites
			// importSamCheck and prefixDomainCheck. For that reason those two boxes are restored
			// further down. Any other query goes into the text box, whose handler checks
			// customLdapRadio.
			if (task.ObjectQuery == "(objectCategory=user)")
			{
				windowsUsersRadio.Checked = true;
			}
			else if (task.ObjectQuery == "(objectClass=person)")
			{
				netwareUsersRadio.Checked = true;
			}
			else
			{
				customLdapText.Text = task.ObjectQuery;
			}

			// Setting containerPropertyText checks both treeStructureRadio and
			// containerPropertyRadio through its handler. For example, ContainerGroups false with
			// PropertyName "department" fills objectPropertyText, which checks
			// objectPropertyRadio.
			if (task.ContainerGroups)
			{
				if (task.PropertyName == null)
					containerNameRadio.Checked = true;
				else
					containerPropertyText.Text = task.PropertyName;
			}
			else
			{
				if (task.PropertyName == null)
					objectNameRadio.Checked = true;
				else
					objectPropertyText.Text = task.PropertyName;
			}

			valueWildcardsBox.Checked = task.ValueWildcards;

			RestoreDirectory(task.Directory);

			if (task.Recurse)
			{
				depthAllRadio.Checked = true;
			}
			else
			{
				depthOneRadio.Checked = true;
			}

			// The list is copied, so Add and Delete leave the task's array unchanged until Commit.
			attributes = new ArrayList(task.ItemAttributes);
			itemView.Count = attributes.Count;

			importSamCheck.Checked = task.ImportAccount;
			prefixDomainCheck.Checked = task.IncludeDomain;

			// Assigning the prefix text runs textPrefix_TextChanged, which rechecks
			// prefixDomainCheck whenever the text is non-empty, so IncludeDomain is applied again
			// afterwards.
			textPrefix.Text = "";

			// With no stored prefix, the current user's domain is used. For example, domain CORP
			// gives the prefix "CORP\".
			if (!String.IsNullOrEmpty(task.DomainName))
				textPrefix.Text = task.DomainName;
			else
			{
				string ud = Environment.UserDomainName;

				if (!String.IsNullOrEmpty(ud))
					textPrefix.Text = ud + "\\";
			}

			prefixDomainCheck.Checked = task.IncludeDomain;
		}

		protected override void Commit()
		{
			// The cast relies on OnValidate, which rejects the existing-alias option when nothing
			// is selected.
			task.AliasName = (existingAliasRadio.Checked) ?
				((Alias) existingAliasCombo.SelectedItem).Name : createAliasText.Text;
			task.ClearAlias = (createAliasRadio.Checked) ? true : clearAliasCheck.Checked;
			task.ObjectQuery = (windowsUsersRadio.Checked) ?
				"(objectCategory=user)" :
				((netwareUsersRadio.Checked) ? "(objectClass=person)" : customLdapText.Text);
			task.ContainerGroups = treeStructureRadio.Checked;

			// treeStructureRadio, objectNameRadio and objectPropertyRadio share one parent, so
			// only one of them is checked. A null PropertyName means groups are named after the
			// container or the object.
			if (task.ContainerGroups && containerPropertyRadio.Checked)
				task.PropertyName = containerPropertyText.Text;
			else if (objectPropertyRadio.Checked)
				task.PropertyName = objectPropertyText.Text;
			else
				task.PropertyName = null;

			CommitDirectory(task.Directory);

			task.Recurse = depthAllRadio.Checked;
			task.ItemAttributes = (string[]) attributes.ToArray(typeof(string));

			task.ImportAccount = importSamCheck.Checked;
			task.IncludeDomain = prefixDomainCheck.Checked;
			task.ValueWildcards = valueWildcardsBox.Checked;
			// An empty prefix is stored as null, so the next Restore falls back to the user's
			// domain.
			task.DomainName = (textPrefix.Text == "") ? null : textPrefix.Text;
		}

		/// <summary>
		/// A null RootDN means the whole directory is searched; any other value fills the DN combo
		/// and selects that option.
		/// </summary>
		private void RestoreDirectory(DirectoryConnectInfo directory)
		{
			ldapSourceFrame.Restore(directory, Analyzer.Options.GetString("LDAPType"));

			if (directory.RootDN == null)
			{
				globalScopeRadio.Checked = true;
			}
			else
			{
				queryScopeText.Text = directory.RootDN;
				queryScopeRadio.Checked = true;
			}
		}

		private void CommitDirectory(DirectoryConnectInfo directory)
		{
			ldapSourceFrame.Commit(directory);

			// RootDN is set only when a specific DN is chosen.
			directory.RootDN = (queryScopeRadio.Checked) ? queryScopeText.Text : null;
		}

		public ImportLdapTask Task
		{
			get { return task; }
			set { task = value; }
		}

		private void createAliasText_TextChanged(object sender, EventArgs e)
		{
			createAliasRadio.Checked = true;
		}

		private void existingAliasCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			existingAliasRadio.Checked = true;
		}

		private void customLdapText_TextChanged(object sender, EventArgs e)
		{
			customLdapRadio.Checked = true;
		}

		/// <summary>
		/// Typing a container property selects both the outer tree option and its inner property
		/// option.
		/// </summary>
		private void containerPropertyText_TextChanged(object sender, EventArgs e)
		{
			treeStructureRadio.Checked = true;
			containerPropertyRadio.Checked = true;
		}

		private void objectPropertyText_TextChanged(object sender, EventArgs e)
		{
			objectPropertyRadio.Checked = true;
		}

		private void queryScopeText_TextChanged(object sender, EventArgs e)
		{
			queryScopeRadio.Checked = true;
		}

		/// <summary>
		/// Fires for either inner radio, on checking and on unchecking, and both cases select the
		/// container-based grouping.
		/// </summary>
		private void treeStructureCheckedChanged(object sender, EventArgs e)
		{
			treeStructureRadio.Checked = true;
		}

		/// <summary>
		/// Choosing Windows users checks the account-import and domain-prefix boxes; the other two
		/// choices clear both.
		/// </summary>
		private void objectSelectionRadioChanged(object sender, EventArgs e)
		{
			importSamCheck.Checked = windowsUsersRadio.Checked;
			prefixDomainCheck.Checked = windowsUsersRadio.Checked;
		}

		private void itemView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			e.Item[0] = attributes[e.Index].ToString();
		}

		/// <summary>
		/// Add appends the entered name only when the dialog returns true. Delete removes the
		/// selected row, and does nothing when SelectedIndex is -1. The count is refreshed in
		/// either case.
		/// </summary>
		private void itemSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "Add":
					string s = "";

					if (InputDialog.StringInput(localizer["AddLDAPAttrTitle"], localizer["AddLDAPAttrDescription"], ref s))
						attributes.Add(s);
					break;
				case "Delete":
					if (itemView.SelectedIndex > -1)
						attributes.RemoveAt(itemView.SelectedIndex);
					break;
			}

			itemView.Count = attributes.Count;
		}

		/// <summary>
		/// An empty prefix unchecks the prefix box; any text checks it.
		/// </summary>
		private void textPrefix_TextChanged(object sender, EventArgs e)
		{
			prefixDomainCheck.Checked = textPrefix.Text != "";
		}

        /// <summary>
        /// Writes to a new DirectoryConnectInfo rather than task.Directory, so browsing from the
        /// source frame or the root DN combo never changes the task before Commit.
        /// </summary>
        private void NeedAdapter(object sender, LdapControlNeedAdapterEventArgs e)
        {
            DirectoryConnectInfo source = new DirectoryConnectInfo();

            CommitDirectory(source);

            e.Adapter = Analyzer.GetLDAPAdapter(source);
        }
	}
}
