/*
 * Provides a multi-page wizard dialog that edits an ImportOrganizationTaskSettings object:
 * directory server, root DN and search query, user attribute mapping, grouping levels and merge
 * options. Restore copies the settings into the controls, and Commit writes the controls back into
 * the same object. Grouping levels and additional attributes are edited in private working lists.
 * The views show these lists by holding only a row count and asking for each row's text through
 * NeedData. The LDAP controls get a connection adapter through NeedAdapter, which is built from
 * whatever the user has typed so far.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Ldap;
using SyviNia.Common.Ldap.Display;
using SyviNia.Database;

namespace SyviNia.Analyzer.Display
{
	public class ImportOrganizationWizalog : Wizalog
	{
        /// <summary>
        /// The settings object passed to the constructor; Restore reads from it and Commit writes
        /// into it.
        /// </summary>
        private ImportOrganizationTaskSettings settings;
		private System.ComponentModel.IContainer components;
		private WizalogPage directoryServerPage;
		private WizalogPage sourcePage;
		private TextBox queryBox;
		private Label label5;
		private Label label4;
		private WizalogPage userDetailsPage;
		private WizalogPage groupingPage;
		private SyviNia.Controls.BorderPanel borderPanel1;
		private SyviNia.Controls.SpyBar spyBar1;
		private System.Windows.Forms.Button moveGroupingDownButton;
		private System.Windows.Forms.Button moveGroupingUpButton;
		private SyviNia.Controls.View groupingView;
		private ToolStripButton addGroupingButton;
		private ToolStripButton deleteGroupingButton;
		/// <summary>
		/// Working copy of the grouping levels; list order is level order, and only Commit copies
		/// it back into the settings.
		/// </summary>
		private System.Collections.Generic.List<ImportOrganizationTaskSettings.GroupingLevel> grouping = new List<ImportOrganizationTaskSettings.GroupingLevel>();
		private SyviNia.Controls.ViewColumn viewColumn1;
		private ToolStripButton editGroupingButton;
		private CheckBox unGroupedBox;
		private LdapRootDNCombo rootDnBox;
		private LdapSourceFrame ldapSourceFrame;
		private WizalogPage mergingPage;
		private OrganizationMergeFrame mergeFrame;
		private SyviNia.Controls.GelButton defaultQueryButton;
		private RadioButton defaultRadioButton;
		private RadioButton customRadioButton;
		private Panel customPanel;
		private SyviNia.Controls.BorderPanel borderPanel2;
		private TextBox loginSuffixBox;
		private TextBox loginPrefixBox;
		private CheckBox loginSuffixCheckBox;
		private CheckBox loginPrefixCheckBox;
		private TextBox managerAttributeBox;
		private Label label10;
		private Label label9;
		private TextBox loginAttributeBox;
		private Label label8;
		private TextBox mailAttributeBox;
		private Label label7;
		private TextBox nameAttributeBox;
		private Label label6;
		private ToolStripButton resetToolStripButton;

		public ImportOrganizationWizalog(ImportOrganizationTaskSettings settings)
		{
			// Must run first, because groupingView and mergeFrame only exist once
			// InitializeComponent has created them.
			InitializeComponent();
			if(Common.Icons.Toolbar != null)
				groupingView.Images = Common.Icons.Toolbar.ImageList;	
			mergeFrame.Source = SyviNia.Common.Organization.Origin.Directory;
			this.settings = settings;
		}

		protected override void Restore()
		{
			base.Restore ();

			RestoreDirectory(settings.Directory);
			queryBox.Text = settings.Query;

			defaultRadioButton.Checked = settings.UseDefaultAD;
			customRadioButton.Checked = !settings.UseDefaultAD;

			nameAttributeBox.Text = settings.NameAttribute;
			mailAttributeBox.Text =	settings.EmailAttribute;
			loginAttributeBox.Text = settings.LoginAttribute;
			managerAttributeBox.Text = settings.ManagerAttribute;
			// Checked only for a non-empty prefix, so both null and "" leave the checkbox off and
			// the text box empty.
			loginPrefixCheckBox.Checked = settings.LoginPrefix != null && settings.LoginPrefix != "" ? true : false;
			loginPrefixBox.Text = settings.LoginPrefix ?? "";
			loginSuffixCheckBox.Checked = settings.LoginSuffix != null && settings.LoginSuffix != "" ? true : false;
			loginSuffixBox.Text = settings.LoginSuffix ?? "";
			additionalAttributes.AddRange(settings.AdditionalAttributes);
			RefreshAttributes();

			// Cleared first so the working list matches settings.Grouping exactly, even if Restore
			// runs more than once.
			grouping.Clear();
            grouping.AddRange(settings.Grouping);
			RefreshGrouping();
			unGroupedBox.Checked = settings.ImportUnGroupedUsers;

			mergeFrame.Restore(settings.MergeSettings);
		}

		protected override void Commit()
		{
			base.Commit ();

			CommitDirectory(settings.Directory);
			settings.Query = queryBox.Text;

			// With defaults chosen, RestoreADDefaults replaces the mapping, and any text left in
			// the hidden custom fields is not saved.
			if(defaultRadioButton.Checked)
				settings.RestoreADDefaults();
			else
			{
				settings.UseDefaultAD = false;
				settings.NameAttribute = nameAttributeBox.Text;
				settings.EmailAttribute = mailAttributeBox.Text;
				settings.ManagerAttribute = managerAttributeBox.Text;
				settings.LoginAttribute = loginAttributeBox.Text;
				// An unchecked prefix is stored as null whatever the box holds, which Restore
				// reads back as unchecked.
				settings.LoginPrefix = loginPrefixCheckBox.Checked ? loginPrefixBox.Text : null;
				settings.LoginSuffix = loginSuffixCheckBox.Checked ? loginSuffixBox.Text : null;
				// Clears and refills the existing list in place instead of assigning the working
				// list, so settings never shares that list with this dialog.
				settings.AdditionalAttributes.Clear();
				settings.AdditionalAttributes.AddRange(additionalAttributes);
			}
			// ToArray gives the settings its own array, so later edits to the working list do not
			// change it.
			settings.Grouping = grouping.ToArray();
            settings.ImportUnGroupedUsers = unGroupedBox.Checked;
			mergeFrame.Commit(settings.MergeSettings);
		}

		// Additional attributes

		private List<ImportOrganizationTaskSettings.AdditionalAttribute> additionalAttributes = new List<ImportOrganizationTaskSettings.AdditionalAttribute>();
		private SyviNia.Controls.View additionalAttributesView;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.SpyBar spyBar2;
		private ToolStripButton addAdditionalButton;
		private ToolStripButton editAdditionalButton;
		private ToolStripButton removeAdditionalButton;

		private void RefreshAttributes()
		{
			// The view holds no items of its own; setting Count makes it fetch rows through
			// additionalAttributesView_NeedData, so call this after every change to the list.
			additionalAttributesView.Count = additionalAttributes.Count;
		}

        // Directory

        private void RestoreDirectory(DirectoryConnectInfo directory)
		{
            // The frame also receives the "LDAPType" application option along with the stored
            // connection details.
            ldapSourceFrame.Restore(directory, Analyzer.Options.GetString("LDAPType"));
			rootDnBox.Text = directory.RootDN;
		}

		private void CommitDirectory(DirectoryConnectInfo directory)
		{
            ldapSourceFrame.Commit(directory);
			directory.RootDN = rootDnBox.Text;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate (e);
            ldapSourceFrame.OnValidate(e);
		}

		// Grouping

		private void RefreshGrouping()
		{
			// Updates the row count and recomputes which buttons are enabled, because the
			// selection may now be past the end of the list.
			groupingView.Count = grouping.Count;
			UpdateGroupingButtonState();
		}

		private void groupingView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			// Indenting by position makes each level look nested under the one before it; for
			// example, the third level (index 2) gets indent 2.
			e.Item.Indent = e.Index;
			e.Item[0] = string.Format("{0} ({1})", grouping[e.Index].Name, grouping[e.Index].Attribute);
			if(Common.Icons.Toolbar != null)
				e.Item.Image = Common.Icons.Toolbar["Department"];
		}

		private void addGroupingButton_Click(object sender, System.EventArgs e)
		{
			ImportOrganizationTaskSettings.GroupingLevel level = new ImportOrganizationTaskSettings.GroupingLevel();
			// The dialog fills the new level; it is added only if Execute returns true, so a
			// cancelled dialog drops it.
			OrganizationGroupingModeDialog dialog = new OrganizationGroupingModeDialog(level,rootDnBox.Text);
			if(dialog.Execute())
			{
				grouping.Add(level);
				RefreshGrouping();
			}
		}

		private void editGroupingButton_Click(object sender, System.EventArgs e)
		{
			if(groupingView.SelectedIndex != -1)
			{
				// The dialog edits the list element directly; the view is refreshed only when
				// Execute returns true.
				OrganizationGroupingModeDialog dialog = new OrganizationGroupingModeDialog(grouping[groupingView.SelectedIndex],rootDnBox.Text);
				if(dialog.Execute())
					RefreshGrouping();
			}
		}

		private void deleteGroupingButton_Click(object sender, System.EventArgs e)
		{
			if(groupingView.SelectedIndex != -1)
			{
				if(MessageBox.Show("Are you sure you want to delete the selected grouping level?","Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
				{
					grouping.RemoveAt(groupingView.SelectedIndex);
					RefreshGrouping();
				}
			}
		}

		private void moveGroupingUpButton_Click(object sender, System.EventArgs e)
		{
			// Example: with [A,B,C] and index 2 selected, C is removed and reinserted at 1, giving
			// [A,C,B], and the selection then moves to 1 so it stays on C.
			if(groupingView.SelectedIndex > 0)
			{
				ImportOrganizationTaskSettings.GroupingLevel entry = (ImportOrganizationTaskSettings.GroupingLevel)grouping[groupingView.SelectedIndex];
				grouping.RemoveAt(groupingView.SelectedIndex);
				grouping.Insert(groupingView.SelectedIndex - 1,entry);
				RefreshGrouping();
				groupingView.SelectedIndex = groupingView.SelectedIndex - 1;
			}
		}

		private void moveGroupingDownButton_Click(object sender, System.EventArgs e)
		{
			// Same bounds as the enabled state of the down button: a row must be selected and it
			// must not be the last one.
			if(groupingView.SelectedIndex != -1 && groupingView.SelectedIndex < groupingView.Count - 1)
			{
				ImportOrganizationTaskSettings.GroupingLevel entry = (ImportOrganizationTaskSettings.GroupingLevel)grouping[groupingView.SelectedIndex];
				grouping.RemoveAt(groupingView.SelectedIndex);
				grouping.Insert(groupingView.SelectedIndex + 1,entry);
				RefreshGrouping();
				groupingView.SelectedIndex = groupingView.SelectedIndex + 1;
			}
		}

		private void groupingView_DoubleClick(object sender, System.EventArgs e)
		{
			// Passes null arguments because the edit handler reads only the view's selection.
			editGroupingButton_Click(null,null);
		}

		private void groupingView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
		{
			UpdateGroupingButtonState();
		}

		private void UpdateGroupingButtonState()
		{
			// Add is always allowed; edit and delete need a selection; up needs index > 0; down
			// needs a selection other than the last row.
			addGroupingButton.Enabled = true;
			editGroupingButton.Enabled = groupingView.SelectedIndex != -1;
			deleteGroupingButton.Enabled = groupingView.SelectedIndex != -1;
			moveGroupingUpButton.Enabled = groupingView.SelectedIndex > 0;
			moveGroupingDownButton.Enabled = groupingView.SelectedIndex != -1 && groupingView.SelectedIndex < groupingView.Count - 1;
		}

		private void NeedAdapter(object sender, LdapControlNeedAdapterEventArgs e)
		{
            // Builds a separate connection object from the current, uncommitted control values, so
            // the LDAP controls can browse with what is typed without changing settings.Directory.
            // Both ldapSourceFrame and rootDnBox use this handler.
            DirectoryConnectInfo info = new DirectoryConnectInfo();
            CommitDirectory(info);
            e.Adapter = Analyzer.GetLDAPAdapter(info);
		}

		// Additonal attributes

		private void addAdditionalButton_Click(object sender, System.EventArgs e)
		{
			OrganizationAdditionalAttributeDialog dialog = new OrganizationAdditionalAttributeDialog();
			// A fresh attribute object is given to the dialog and added only when the dialog
			// returns true.
			dialog.Attribute = new ImportOrganizationTaskSettings.AdditionalAttribute();
			if(dialog.Execute())
			{
				additionalAttributes.Add(dialog.Attribute);
				RefreshAttributes();
			}
		}

		private void editAdditionalButton_Click(object sender, System.EventArgs e)
		{
			if(additionalAttributesView.SelectedIndex != -1)
			{
				OrganizationAdditionalAttributeDialog dialog = new OrganizationAdditionalAttributeDialog();
				// The dialog receives the stored element itself, so the row needs only a refresh
				// afterwards.
				dialog.Attribute = additionalAttributes[additionalAttributesView.SelectedIndex];
				if(dialog.Execute())
				{
					RefreshAttributes();
				}
			}
		}

		private void removeAdditionalButton_Click(object sender, System.EventArgs e)
		{
			if(additionalAttributesView.SelectedIndex != -1)
			{
				ImportOrganizationTaskSettings.AdditionalAttribute attribute = additionalAttributes[additionalAttributesView.SelectedIndex];
				// The attribute's ToString text names it in the confirmation prompt and in its row
				// in the view.
				if(MessageBox.Show(string.Format("Are you sure you want to remove the additional attribute {0}?",attribute),"Confirm",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
				{
					additionalAttributes.Remove(attribute);
					RefreshAttributes();
				}
			}
		}

		private void additionalAttributesView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			// Each row shows the attribute's ToString text in the single column.
			e.Item[0] = additionalAttributes[e.Index].ToString();
		}

		private void additionalAttributesView_DoubleClick(object sender, System.EventArgs e)
		{
			editAdditionalButton_Click(null,null);
		}

		private void resetQuery(string query)
		{
			// Replaces the whole query text; the menu items below each pass a complete LDAP
			// filter.
			queryBox.Text = query;
		}

		private ContextMenuStrip QueryContextMenuStrip;
		private ToolStripMenuItem allEntitiesToolStripMenuItem;
		private ToolStripMenuItem allEnabledUsersToolStripMenuItem;
		private ToolStripMenuItem allEnabledUsersWithMailToolStripMenuItem;
		private ToolStripMenuItem originalDefaultToolStripMenuItem;
		private ToolStripMenuItem allUsersWithMailToolStripMenuItem;

		private void allEnabledUsersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			resetQuery("(&(objectCategory=person)(objectClass=user)(!(userAccountControl:1.2.840.113556.1.4.803:=2)))");
		}

		private void originalDefaultToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The "All Users" menu item restores the query that the settings object reports as its
			// default.
			resetQuery(settings.DefaultQuery);
		}

		private void allUsersWithMailToolStripMenuItem_Click(object sender, EventArgs e)
		{
			resetQuery("(&(objectCategory=person)(mail=*)(objectClass=user))");
		}

		private void allEntitiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			resetQuery("(|(objectclass=user)(objectcategory=person))");
		}

		private void allEnabledUsersWithMailToolStripMenuItem_Click(object sender, EventArgs e)
		{
			resetQuery("(&(objectCategory=person)(mail=*)(objectClass=user)(!(userAccountControl:1.2.840.113556.1.4.803:=2)))");
		}

		private void defaultQueryButton_Click(object sender, EventArgs e)
		{
			// Opens the quick-query menu just below the button, using the button height as the y
			// offset.
			QueryContextMenuStrip.Show(defaultQueryButton, new Point(0, defaultQueryButton.Height));
		}

		private void loginPrefixCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only enables or disables the box; its text is kept, and Commit reads it only while
			// the checkbox is checked.
			loginPrefixBox.Enabled = loginPrefixCheckBox.Checked;
		}

		private void loginSuffixCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			loginSuffixBox.Enabled = loginSuffixCheckBox.Checked;
		}

		private void customRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// One handler is enough: the two radio buttons share a container, so checking either
			// one unchecks the other and changes customRadioButton.Checked.
			customPanel.Visible = customRadioButton.Checked;
		}

		private void resetToolStripButton_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("Are you sure you wish to delete your existing Groupings and Restore the Defaults?",
				"Restore Default Groupings",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// After confirmation, the working list is replaced with the defaults from the
				// settings; nothing reaches the settings until Commit.
				grouping.Clear();
				grouping.AddRange(settings.DefaultGroupings());
				RefreshGrouping();
			}
		}

		#region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components holds designer-created components such as the context menu; it is
                // disposed only on explicit disposal, not from a finalizer.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion Dispose

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			this.directoryServerPage = new SyviNia.Common.Display.WizalogPage();
			this.ldapSourceFrame = new SyviNia.Common.Ldap.Display.LdapSourceFrame();
			this.sourcePage = new SyviNia.Common.Display.WizalogPage();
			this.defaultQueryButton = new SyviNia.Controls.GelButton();
			this.QueryContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.originalDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allUsersWithMailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allEntitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allEnabledUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allEnabledUsersWithMailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rootDnBox = new SyviNia.Common.Ldap.Display.LdapRootDNCombo();
			this.queryBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.userDetailsPage = new SyviNia.Common.Display.WizalogPage();
			this.defaultRadioButton = new System.Windows.Forms.RadioButton();
			this.customRadioButton = new System.Windows.Forms.RadioButton();
			this.customPanel = new System.Windows.Forms.Panel();
			this.borderPanel2 = new SyviNia.Controls.BorderPanel();
			this.additionalAttributesView = new SyviNia.Controls.View();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.spyBar2 = new SyviNia.Controls.SpyBar();
			this.addAdditionalButton = new System.Windows.Forms.ToolStripButton();
			this.editAdditionalButton = new System.Windows.Forms.ToolStripButton();
			this.removeAdditionalButton = new System.Windows.Forms.ToolStripButton();
			this.loginSuffixBox = new System.Windows.Forms.TextBox();
			this.loginPrefixBox = new System.Windows.Forms.TextBox();
			this.loginSuffixCheckBox = new System.Windows.Forms.CheckBox();
			this.loginPrefixCheckBox = new System.Windows.Forms.CheckBox();
			this.managerAttributeBox = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.loginAttributeBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.mailAttributeBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.nameAttributeBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.groupingPage = new SyviNia.Common.Display.WizalogPage();
			this.unGroupedBox = new System.Windows.Forms.CheckBox();
			this.moveGroupingDownButton = new System.Windows.Forms.Button();
			this.moveGroupingUpButton = new System.Windows.Forms.Button();
			this.borderPanel1 = new SyviNia.Controls.BorderPanel();
			this.groupingView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.spyBar1 = new SyviNia.Controls.SpyBar();
			this.addGroupingButton = new System.Windows.Forms.ToolStripButton();
			this.editGroupingButton = new System.Windows.Forms.ToolStripButton();
			this.deleteGroupingButton = new System.Windows.Forms.ToolStripButton();
			this.resetToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.mergingPage = new SyviNia.Common.Display.WizalogPage();
			this.mergeFrame = new SyviNia.Analyzer.Display.OrganizationMergeFrame();
            lowerPanel.SuspendLayout();
            clientPanel.SuspendLayout();
            buttonsPanel.SuspendLayout();
			this.directoryServerPage.SuspendLayout();
			this.sourcePage.SuspendLayout();
			this.QueryContextMenuStrip.SuspendLayout();
			this.userDetailsPage.SuspendLayout();
			this.customPanel.SuspendLayout();
			this.borderPanel2.SuspendLayout();
			this.spyBar2.SuspendLayout();
			this.groupingPage.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			this.spyBar1.SuspendLayout();
			this.mergingPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 3;
			this.pageManager.Pages.Add(this.directoryServerPage);
			this.pageManager.Pages.Add(this.sourcePage);
			this.pageManager.Pages.Add(this.userDetailsPage);
			this.pageManager.Pages.Add(this.groupingPage);
			this.pageManager.Pages.Add(this.mergingPage);
			// 
			// directoryServerPage
			// 
			this.directoryServerPage.Controls.Add(this.ldapSourceFrame);
			this.directoryServerPage.Description = "Enter the details of your directory server";
			this.directoryServerPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.directoryServerPage.HelpTopic = null;
			this.directoryServerPage.Indent = 0;
			this.directoryServerPage.Location = new System.Drawing.Point(0, 0);
			this.directoryServerPage.Manager = this.pageManager;
			this.directoryServerPage.Name = "directoryServerPage";
			this.directoryServerPage.Size = new System.Drawing.Size(392, 295);
			this.directoryServerPage.TabIndex = 0;
			this.directoryServerPage.Text = "Directory server";
			this.directoryServerPage.Title = "Directory server";
			// 
			// ldapSourceFrame
			// 
			this.ldapSourceFrame.BackColor = System.Drawing.Color.Transparent;
			this.ldapSourceFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ldapSourceFrame.Location = new System.Drawing.Point(8, 8);
			this.ldapSourceFrame.Name = "ldapSourceFrame";
			this.ldapSourceFrame.Size = new System.Drawing.Size(376, 280);
			this.ldapSourceFrame.TabIndex = 0;
			this.ldapSourceFrame.NeedAdapter += new SyviNia.Common.Ldap.Display.LdapControlNeedAdapterEventHandler(this.NeedAdapter);
			// 
			// sourcePage
			// 
			this.sourcePage.Controls.Add(this.defaultQueryButton);
			this.sourcePage.Controls.Add(this.rootDnBox);
			this.sourcePage.Controls.Add(this.queryBox);
			this.sourcePage.Controls.Add(this.label5);
			this.sourcePage.Controls.Add(this.label4);
			this.sourcePage.Description = "How should the directory be searched?";
			this.sourcePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sourcePage.HelpTopic = null;
			this.sourcePage.Indent = 0;
			this.sourcePage.Location = new System.Drawing.Point(0, 0);
			this.sourcePage.Manager = this.pageManager;
			this.sourcePage.Name = "sourcePage";
			this.sourcePage.Size = new System.Drawing.Size(392, 295);
			this.sourcePage.TabIndex = 0;
			this.sourcePage.Text = "Source";
			this.sourcePage.Title = "Source";
			// 
			// defaultQueryButton
			// 
			this.defaultQueryButton.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.defaultQueryButton.Color = System.Drawing.SystemColors.Control;
			this.defaultQueryButton.ColorDownBottom = System.Drawing.SystemColors.Control;
			this.defaultQueryButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
			this.defaultQueryButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
			this.defaultQueryButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
			this.defaultQueryButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
			this.defaultQueryButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
			this.defaultQueryButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
			this.defaultQueryButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
			this.defaultQueryButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
			this.defaultQueryButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
			this.defaultQueryButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
			this.defaultQueryButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
			this.defaultQueryButton.ContextMenuStrip = this.QueryContextMenuStrip;
			this.defaultQueryButton.ImageIndex = 0;
			this.defaultQueryButton.ImageList = null;
			this.defaultQueryButton.Location = new System.Drawing.Point(286, 64);
			this.defaultQueryButton.Name = "defaultQueryButton";
			this.defaultQueryButton.Size = new System.Drawing.Size(98, 24);
			this.defaultQueryButton.TabIndex = 5;
			this.defaultQueryButton.Text = "Quick Queries ▼";
			this.defaultQueryButton.Click += new System.EventHandler(this.defaultQueryButton_Click);
			// 
			// QueryContextMenuStrip
			// 
			this.QueryContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.originalDefaultToolStripMenuItem,
            this.allUsersWithMailToolStripMenuItem,
            this.allEntitiesToolStripMenuItem,
            this.allEnabledUsersToolStripMenuItem,
            this.allEnabledUsersWithMailToolStripMenuItem});
			this.QueryContextMenuStrip.Name = "QueryContextMenuStrip";
			this.QueryContextMenuStrip.Size = new System.Drawing.Size(217, 114);
			// 
			// originalDefaultToolStripMenuItem
			// 
			this.originalDefaultToolStripMenuItem.Name = "originalDefaultToolStripMenuItem";
			this.originalDefaultToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.originalDefaultToolStripMenuItem.Text = "All Users";
			this.originalDefaultToolStripMenuItem.Click += new System.EventHandler(this.originalDefaultToolStripMenuItem_Click);
			// 
			// allUsersWithMailToolStripMenuItem
			// 
			this.allUsersWithMailToolStripMenuItem.Name = "allUsersWithMailToolStripMenuItem";
			this.allUsersWithMailToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.allUsersWithMailToolStripMenuItem.Text = "All Users with Mail";
			this.allUsersWithMailToolStripMenuItem.Click += new System.EventHandler(this.allUsersWithMailToolStripMenuItem_Click);
			// 
			// allEntitiesToolStripMenuItem
			// 
			this.allEntitiesToolStripMenuItem.Name = "allEntitiesToolStripMenuItem";
			this.allEntitiesToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.allEntitiesToolStripMenuItem.Text = "All Entities";
			this.allEntitiesToolStripMenuItem.Click += new System.EventHandler(this.allEntitiesToolStripMenuItem_Click);
			// 
			// allEnabledUsersToolStripMenuItem
			// 
			this.allEnabledUsersToolStripMenuItem.Name = "allEnabledUsersToolStripMenuItem";
			this.allEnabledUsersToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.allEnabledUsersToolStripMenuItem.Text = "All Enabled Users";
			this.allEnabledUsersToolStripMenuItem.Click += new System.EventHandler(this.allEnabledUsersToolStripMenuItem_Click);
			// 
			// allEnabledUsersWithMailToolStripMenuItem
			// 
			this.allEnabledUsersWithMailToolStripMenuItem.Name = "allEnabledUsersWithMailToolStripMenuItem";
			this.allEnabledUsersWithMailToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.allEnabledUsersWithMailToolStripMenuItem.Text = "All Enabled Users with Mail";
			this.allEnabledUsersWithMailToolStripMenuItem.Click += new System.EventHandler(this.allEnabledUsersWithMailToolStripMenuItem_Click);
			// 
			// rootDnBox
			// 
			this.rootDnBox.Location = new System.Drawing.Point(8, 32);
			this.rootDnBox.Name = "rootDnBox";
			this.rootDnBox.Size = new System.Drawing.Size(376, 21);
			this.rootDnBox.TabIndex = 4;
			this.rootDnBox.NeedAdapter += new SyviNia.Common.Ldap.Display.LdapControlNeedAdapterEventHandler(this.NeedAdapter);
			// 
			// queryBox
			// 
			this.queryBox.Location = new System.Drawing.Point(8, 88);
			this.queryBox.Multiline = true;
			this.queryBox.Name = "queryBox";
			this.queryBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.queryBox.Size = new System.Drawing.Size(376, 56);
			this.queryBox.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 64);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(102, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "LDAP search query:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(127, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Root Distinguished Name";
			// 
			// userDetailsPage
			// 
			this.userDetailsPage.Controls.Add(this.defaultRadioButton);
			this.userDetailsPage.Controls.Add(this.customRadioButton);
			this.userDetailsPage.Controls.Add(this.customPanel);
			this.userDetailsPage.Description = "Which directory attributes correlate to user details?";
			this.userDetailsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userDetailsPage.HelpTopic = null;
			this.userDetailsPage.Indent = 0;
			this.userDetailsPage.Location = new System.Drawing.Point(0, 0);
			this.userDetailsPage.Manager = this.pageManager;
			this.userDetailsPage.Name = "userDetailsPage";
			this.userDetailsPage.Size = new System.Drawing.Size(392, 295);
			this.userDetailsPage.TabIndex = 0;
			this.userDetailsPage.Text = "User details";
			this.userDetailsPage.Title = "User details";
			// 
			// defaultRadioButton
			// 
			this.defaultRadioButton.AutoSize = true;
			this.defaultRadioButton.Checked = true;
			this.defaultRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.defaultRadioButton.Location = new System.Drawing.Point(0, 0);
			this.defaultRadioButton.Name = "defaultRadioButton";
			this.defaultRadioButton.Size = new System.Drawing.Size(392, 17);
			this.defaultRadioButton.TabIndex = 4;
			this.defaultRadioButton.TabStop = true;
			this.defaultRadioButton.Text = "Use Active Directory Defaults";
			this.defaultRadioButton.UseVisualStyleBackColor = true;
			// 
			// customRadioButton
			// 
			this.customRadioButton.AutoSize = true;
			this.customRadioButton.Location = new System.Drawing.Point(0, 21);
			this.customRadioButton.Name = "customRadioButton";
			this.customRadioButton.Size = new System.Drawing.Size(60, 17);
			this.customRadioButton.TabIndex = 5;
			this.customRadioButton.Text = "Custom";
			this.customRadioButton.UseVisualStyleBackColor = true;
			this.customRadioButton.CheckedChanged += new System.EventHandler(this.customRadioButton_CheckedChanged);
			// 
			// customPanel
			// 
			this.customPanel.Controls.Add(this.borderPanel2);
			this.customPanel.Controls.Add(this.loginSuffixBox);
			this.customPanel.Controls.Add(this.loginPrefixBox);
			this.customPanel.Controls.Add(this.loginSuffixCheckBox);
			this.customPanel.Controls.Add(this.loginPrefixCheckBox);
			this.customPanel.Controls.Add(this.managerAttributeBox);
			this.customPanel.Controls.Add(this.label10);
			this.customPanel.Controls.Add(this.label9);
			this.customPanel.Controls.Add(this.loginAttributeBox);
			this.customPanel.Controls.Add(this.label8);
			this.customPanel.Controls.Add(this.mailAttributeBox);
			this.customPanel.Controls.Add(this.label7);
			this.customPanel.Controls.Add(this.nameAttributeBox);
			this.customPanel.Controls.Add(this.label6);
			this.customPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.customPanel.Location = new System.Drawing.Point(0, 44);
			this.customPanel.Name = "customPanel";
			this.customPanel.Size = new System.Drawing.Size(392, 251);
			this.customPanel.TabIndex = 3;
			this.customPanel.Visible = false;
			// 
			// borderPanel2
			// 
			this.borderPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel2.Controls.Add(this.additionalAttributesView);
			this.borderPanel2.Controls.Add(this.spyBar2);
			this.borderPanel2.Location = new System.Drawing.Point(21, 163);
			this.borderPanel2.Name = "borderPanel2";
			this.borderPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel2.ShowBorder = true;
			this.borderPanel2.Size = new System.Drawing.Size(359, 82);
			this.borderPanel2.TabIndex = 29;
			// 
			// additionalAttributesView
			// 
			this.additionalAttributesView.BackColor = System.Drawing.SystemColors.Window;
			this.additionalAttributesView.Columns.Add(this.viewColumn2);
			this.additionalAttributesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.additionalAttributesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.additionalAttributesView.Location = new System.Drawing.Point(1, 26);
			this.additionalAttributesView.Name = "additionalAttributesView";
			this.additionalAttributesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.additionalAttributesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.additionalAttributesView.SelectedIndex = -1;
			this.additionalAttributesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.additionalAttributesView.ShowBorder = false;
			this.additionalAttributesView.ShowFooter = false;
			this.additionalAttributesView.ShowHeader = false;
			this.additionalAttributesView.Size = new System.Drawing.Size(357, 55);
			this.additionalAttributesView.TabIndex = 1;
			this.additionalAttributesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.additionalAttributesView_NeedData);
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "Attribute";
			this.viewColumn2.Text = "Attribute";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat1;
			this.viewColumn2.Width = 356;
			// 
			// spyBar2
			// 
			this.spyBar2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.spyBar2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addAdditionalButton,
            this.editAdditionalButton,
            this.removeAdditionalButton});
			this.spyBar2.Location = new System.Drawing.Point(1, 1);
			this.spyBar2.Name = "spyBar2";
			this.spyBar2.Size = new System.Drawing.Size(357, 25);
			this.spyBar2.TabIndex = 0;
			this.spyBar2.Text = "spyBar2";
			// 
			// addAdditionalButton
			// 
			this.addAdditionalButton.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.addAdditionalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addAdditionalButton.Name = "addAdditionalButton";
			this.addAdditionalButton.Size = new System.Drawing.Size(49, 22);
			this.addAdditionalButton.Text = "Add";
			this.addAdditionalButton.Click += new System.EventHandler(this.addAdditionalButton_Click);
			// 
			// editAdditionalButton
			// 
			this.editAdditionalButton.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.editAdditionalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editAdditionalButton.Name = "editAdditionalButton";
			this.editAdditionalButton.Size = new System.Drawing.Size(47, 22);
			this.editAdditionalButton.Text = "Edit";
			this.editAdditionalButton.Click += new System.EventHandler(this.editAdditionalButton_Click);
			// 
			// removeAdditionalButton
			// 
			this.removeAdditionalButton.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.removeAdditionalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeAdditionalButton.Name = "removeAdditionalButton";
			this.removeAdditionalButton.Size = new System.Drawing.Size(60, 22);
			this.removeAdditionalButton.Text = "Delete";
			this.removeAdditionalButton.Click += new System.EventHandler(this.removeAdditionalButton_Click);
			// 
			// loginSuffixBox
			// 
			this.loginSuffixBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.loginSuffixBox.Enabled = false;
			this.loginSuffixBox.Location = new System.Drawing.Point(296, 109);
			this.loginSuffixBox.Name = "loginSuffixBox";
			this.loginSuffixBox.Size = new System.Drawing.Size(84, 20);
			this.loginSuffixBox.TabIndex = 28;
			// 
			// loginPrefixBox
			// 
			this.loginPrefixBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.loginPrefixBox.Enabled = false;
			this.loginPrefixBox.Location = new System.Drawing.Point(150, 109);
			this.loginPrefixBox.Name = "loginPrefixBox";
			this.loginPrefixBox.Size = new System.Drawing.Size(84, 20);
			this.loginPrefixBox.TabIndex = 27;
			// 
			// loginSuffixCheckBox
			// 
			this.loginSuffixCheckBox.Location = new System.Drawing.Point(240, 109);
			this.loginSuffixCheckBox.Name = "loginSuffixCheckBox";
			this.loginSuffixCheckBox.Size = new System.Drawing.Size(58, 21);
			this.loginSuffixCheckBox.TabIndex = 26;
			this.loginSuffixCheckBox.Text = "Suffix";
			this.loginSuffixCheckBox.UseVisualStyleBackColor = true;
			this.loginSuffixCheckBox.CheckedChanged += new System.EventHandler(this.loginSuffixCheckBox_CheckedChanged);
			// 
			// loginPrefixCheckBox
			// 
			this.loginPrefixCheckBox.Location = new System.Drawing.Point(96, 109);
			this.loginPrefixCheckBox.Name = "loginPrefixCheckBox";
			this.loginPrefixCheckBox.Size = new System.Drawing.Size(58, 21);
			this.loginPrefixCheckBox.TabIndex = 25;
			this.loginPrefixCheckBox.Text = "Prefix";
			this.loginPrefixCheckBox.UseVisualStyleBackColor = true;
			this.loginPrefixCheckBox.CheckedChanged += new System.EventHandler(this.loginPrefixCheckBox_CheckedChanged);
			// 
			// managerAttributeBox
			// 
			this.managerAttributeBox.Location = new System.Drawing.Point(96, 55);
			this.managerAttributeBox.Name = "managerAttributeBox";
			this.managerAttributeBox.Size = new System.Drawing.Size(284, 20);
			this.managerAttributeBox.TabIndex = 21;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(18, 54);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(88, 21);
			this.label10.TabIndex = 23;
			this.label10.Text = "Manager";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(19, 147);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(142, 13);
			this.label9.TabIndex = 22;
			this.label9.Text = "Additional attributes to import";
			// 
			// loginAttributeBox
			// 
			this.loginAttributeBox.Location = new System.Drawing.Point(96, 82);
			this.loginAttributeBox.Name = "loginAttributeBox";
			this.loginAttributeBox.Size = new System.Drawing.Size(283, 20);
			this.loginAttributeBox.TabIndex = 22;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(18, 81);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(88, 21);
			this.label8.TabIndex = 20;
			this.label8.Text = "Login name";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mailAttributeBox
			// 
			this.mailAttributeBox.Location = new System.Drawing.Point(96, 28);
			this.mailAttributeBox.Name = "mailAttributeBox";
			this.mailAttributeBox.Size = new System.Drawing.Size(284, 20);
			this.mailAttributeBox.TabIndex = 19;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(19, 27);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(88, 21);
			this.label7.TabIndex = 18;
			this.label7.Text = "Email address";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameAttributeBox
			// 
			this.nameAttributeBox.Location = new System.Drawing.Point(96, 1);
			this.nameAttributeBox.Name = "nameAttributeBox";
			this.nameAttributeBox.Size = new System.Drawing.Size(284, 20);
			this.nameAttributeBox.TabIndex = 17;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(19, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 21);
			this.label6.TabIndex = 16;
			this.label6.Text = "Display name";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupingPage
			// 
			this.groupingPage.Controls.Add(this.unGroupedBox);
			this.groupingPage.Controls.Add(this.moveGroupingDownButton);
			this.groupingPage.Controls.Add(this.moveGroupingUpButton);
			this.groupingPage.Controls.Add(this.borderPanel1);
			this.groupingPage.Description = "How should group membership be determined?";
			this.groupingPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupingPage.HelpTopic = null;
			this.groupingPage.Indent = 0;
			this.groupingPage.Location = new System.Drawing.Point(0, 0);
			this.groupingPage.Manager = this.pageManager;
			this.groupingPage.Name = "groupingPage";
			this.groupingPage.Size = new System.Drawing.Size(392, 295);
			this.groupingPage.TabIndex = 0;
			this.groupingPage.Text = "Grouping";
			this.groupingPage.Title = "Grouping";
			// 
			// unGroupedBox
			// 
			this.unGroupedBox.AutoSize = true;
			this.unGroupedBox.Checked = true;
			this.unGroupedBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.unGroupedBox.Location = new System.Drawing.Point(8, 264);
			this.unGroupedBox.Name = "unGroupedBox";
			this.unGroupedBox.Size = new System.Drawing.Size(142, 17);
			this.unGroupedBox.TabIndex = 44;
			this.unGroupedBox.Text = "Import ungrouped users";
			this.unGroupedBox.UseVisualStyleBackColor = true;
			// 
			// moveGroupingDownButton
			// 
			this.moveGroupingDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.moveGroupingDownButton.BackColor = System.Drawing.Color.Transparent;
			this.moveGroupingDownButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowDown;
			this.moveGroupingDownButton.Location = new System.Drawing.Point(360, 72);
			this.moveGroupingDownButton.Name = "moveGroupingDownButton";
			this.moveGroupingDownButton.Size = new System.Drawing.Size(24, 24);
			this.moveGroupingDownButton.TabIndex = 43;
			this.moveGroupingDownButton.UseVisualStyleBackColor = false;
			this.moveGroupingDownButton.Click += new System.EventHandler(this.moveGroupingDownButton_Click);
			// 
			// moveGroupingUpButton
			// 
			this.moveGroupingUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.moveGroupingUpButton.BackColor = System.Drawing.Color.Transparent;
			this.moveGroupingUpButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowUp;
			this.moveGroupingUpButton.Location = new System.Drawing.Point(360, 40);
			this.moveGroupingUpButton.Name = "moveGroupingUpButton";
			this.moveGroupingUpButton.Size = new System.Drawing.Size(24, 24);
			this.moveGroupingUpButton.TabIndex = 42;
			this.moveGroupingUpButton.UseVisualStyleBackColor = false;
			this.moveGroupingUpButton.Click += new System.EventHandler(this.moveGroupingUpButton_Click);
			// 
			// borderPanel1
			// 
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.groupingView);
			this.borderPanel1.Controls.Add(this.spyBar1);
			this.borderPanel1.Location = new System.Drawing.Point(8, 8);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.ShowBorder = true;
			this.borderPanel1.Size = new System.Drawing.Size(344, 248);
			this.borderPanel1.TabIndex = 0;
			// 
			// groupingView
			// 
			this.groupingView.BackColor = System.Drawing.SystemColors.Window;
			this.groupingView.Columns.Add(this.viewColumn1);
			this.groupingView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupingView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.groupingView.Location = new System.Drawing.Point(1, 26);
			this.groupingView.Name = "groupingView";
			this.groupingView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.groupingView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.groupingView.SelectedIndex = -1;
			this.groupingView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.groupingView.ShowBorder = false;
			this.groupingView.ShowFooter = false;
			this.groupingView.ShowHeader = false;
			this.groupingView.Size = new System.Drawing.Size(342, 221);
			this.groupingView.TabIndex = 1;
			this.groupingView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.groupingView_NeedData);
			this.groupingView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.groupingView_SelectionChanged);
			this.groupingView.DoubleClick += new System.EventHandler(this.groupingView_DoubleClick);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat2;
			this.viewColumn1.Width = 341;
			// 
			// spyBar1
			// 
			this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupingButton,
            this.editGroupingButton,
            this.deleteGroupingButton,
            this.resetToolStripButton});
			this.spyBar1.Location = new System.Drawing.Point(1, 1);
			this.spyBar1.Name = "spyBar1";
			this.spyBar1.Size = new System.Drawing.Size(342, 25);
			this.spyBar1.TabIndex = 0;
			this.spyBar1.Text = "spyBar1";
			// 
			// addGroupingButton
			// 
			this.addGroupingButton.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.addGroupingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addGroupingButton.Name = "addGroupingButton";
			this.addGroupingButton.Size = new System.Drawing.Size(49, 22);
			this.addGroupingButton.Text = "Add";
			this.addGroupingButton.Click += new System.EventHandler(this.addGroupingButton_Click);
			// 
			// editGroupingButton
			// 
			this.editGroupingButton.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.editGroupingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editGroupingButton.Name = "editGroupingButton";
			this.editGroupingButton.Size = new System.Drawing.Size(47, 22);
			this.editGroupingButton.Text = "Edit";
			this.editGroupingButton.Click += new System.EventHandler(this.editGroupingButton_Click);
			// 
			// deleteGroupingButton
			// 
			this.deleteGroupingButton.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.deleteGroupingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteGroupingButton.Name = "deleteGroupingButton";
			this.deleteGroupingButton.Size = new System.Drawing.Size(60, 22);
			this.deleteGroupingButton.Text = "Delete";
			this.deleteGroupingButton.Click += new System.EventHandler(this.deleteGroupingButton_Click);
			// 
			// resetToolStripButton
			// 
			this.resetToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.resetToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.Sync;
			this.resetToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.resetToolStripButton.Name = "resetToolStripButton";
			this.resetToolStripButton.Size = new System.Drawing.Size(112, 22);
			this.resetToolStripButton.Text = "Restore Defaults";
			this.resetToolStripButton.Click += new System.EventHandler(this.resetToolStripButton_Click);
			// 
			// mergingPage
			// 
			this.mergingPage.Controls.Add(this.mergeFrame);
			this.mergingPage.Description = "How should the Organization be merged?";
			this.mergingPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mergingPage.HelpTopic = null;
			this.mergingPage.Indent = 0;
			this.mergingPage.Location = new System.Drawing.Point(0, 0);
			this.mergingPage.Manager = this.pageManager;
			this.mergingPage.Name = "mergingPage";
			this.mergingPage.Size = new System.Drawing.Size(392, 295);
			this.mergingPage.TabIndex = 0;
			this.mergingPage.Text = "Merging";
			this.mergingPage.Title = "Merging";
			// 
			// mergeFrame
			// 
			this.mergeFrame.BackColor = System.Drawing.Color.Transparent;
			this.mergeFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mergeFrame.Location = new System.Drawing.Point(16, 12);
			this.mergeFrame.Name = "mergeFrame";
			this.mergeFrame.Size = new System.Drawing.Size(347, 274);
			this.mergeFrame.Source = SyviNia.Common.Organization.Origin.Directory;
			this.mergeFrame.TabIndex = 0;
			// 
			// ImportOrganizationWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "ImportOrganizationWizalog";
			this.Text = "Import Organization";
			this.Controls.SetChildIndex(this.lowerPanel, 0);
			this.Controls.SetChildIndex(this.clientPanel, 0);
            lowerPanel.ResumeLayout(false);
            clientPanel.ResumeLayout(false);
            buttonsPanel.ResumeLayout(false);
            this.directoryServerPage.ResumeLayout(false);
			this.sourcePage.ResumeLayout(false);
			this.sourcePage.PerformLayout();
			this.QueryContextMenuStrip.ResumeLayout(false);
			this.userDetailsPage.ResumeLayout(false);
			this.userDetailsPage.PerformLayout();
			this.customPanel.ResumeLayout(false);
			this.customPanel.PerformLayout();
			this.borderPanel2.ResumeLayout(false);
			this.borderPanel2.PerformLayout();
			this.spyBar2.ResumeLayout(false);
			this.spyBar2.PerformLayout();
			this.groupingPage.ResumeLayout(false);
			this.groupingPage.PerformLayout();
			this.borderPanel1.ResumeLayout(false);
			this.borderPanel1.PerformLayout();
			this.spyBar1.ResumeLayout(false);
			this.spyBar1.PerformLayout();
			this.mergingPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
