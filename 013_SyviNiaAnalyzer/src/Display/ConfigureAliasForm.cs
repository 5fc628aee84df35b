/*
 * Edits one alias in a dialog: its name, its description, an optional value for unresolved items
 * and, for string aliases only, wildcard matching and a parent alias. It also edits the list of
 * summaries the alias binds to. Restore fills the controls from Alias and builds the schema
 * drop-down from AllSummaries. The user then picks one schema or all schemas to fill
 * summariesView, and moves rows into or out of the working list selectedSummaries, which
 * selectedView displays. OnValidate checks the name, and Commit writes every control back to
 * Alias, replacing its bindings. The three-argument constructor sets Alias, AllSummaries,
 * AllAliases and localizer, which these methods read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using SyviNia.Library;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Common.Display;

using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
	public class ConfigureAliasForm : SyviNia.Common.Display.OkCancelDialog
	{
		private System.Windows.Forms.CheckBox wildcard;
		private System.Windows.Forms.CheckBox groupUnresolved;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton useRelationship;
		private System.Windows.Forms.TextBox unresolved;
		private System.Windows.Forms.ComboBox relationship;
		private System.Windows.Forms.Label label4;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private System.Windows.Forms.Label aliasNameLabel;
		private System.Windows.Forms.Label aliasDescriptionLabel;
		private System.Windows.Forms.TextBox aliasDescription;
		private System.Windows.Forms.Label wildcardLabel;
		private System.Windows.Forms.Label relationshipLabel;
		private System.Windows.Forms.RadioButton useSelected;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.SpyBar spyBar;
		private System.Windows.Forms.ToolStripDropDownButton Schema;
		private System.Windows.Forms.Panel summariesPanel;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private SyviNia.Controls.ViewColumn viewColumn4;
		private SyviNia.Controls.View summariesView;
		private SyviNia.Controls.View selectedView;
		private System.Windows.Forms.Button select;
		private System.Windows.Forms.Button unselect;
		private SyviNia.Controls.ViewColumn schemaColumn;
		private SyviNia.Controls.ViewColumn summaryColumn;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox aliasName;

		private SyviNia.Library.Localizer localizer;

		public readonly Alias Alias;
		public readonly Hashtable AllSummaries;
		public readonly Aliases AllAliases;

		/// <summary>
		/// Holds the text of the schema menu item clicked last, or the text of the all-schemas
		/// item.
		/// </summary>
		private string selectedSchema;
		/// <summary>
		/// Null in all-schemas mode, which makes summariesView_NeedData and select_Click read
		/// allSummaryNames instead of this object's keys.
		/// </summary>
		private Summaries currentSummaries = null;
		/// <summary>
		/// One flag per summariesView row, rebuilt whenever a schema or all schemas is chosen.
		/// </summary>
		private bool[] summariesChecked = new bool[0];
		/// <summary>
		/// A working copy of the bindings; only Commit copies it back into Alias.Bindings.
		/// </summary>
		private AliasBindings selectedSummaries = new AliasBindings();
		/// <summary>
		/// The sorted, distinct summary strings from every schema, which supply the rows in
		/// all-schemas mode.
		/// </summary>
		private UsefulStringCollection allSummaryNames = new UsefulStringCollection();

		public ConfigureAliasForm() 
		{
			InitializeComponent();
		}
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
			this.wildcard = new System.Windows.Forms.CheckBox();
			this.wildcardLabel = new System.Windows.Forms.Label();
			this.groupUnresolved = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.unresolved = new System.Windows.Forms.TextBox();
			this.useRelationship = new System.Windows.Forms.RadioButton();
			this.relationshipLabel = new System.Windows.Forms.Label();
			this.relationship = new System.Windows.Forms.ComboBox();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.label4 = new System.Windows.Forms.Label();
			this.aliasNameLabel = new System.Windows.Forms.Label();
			this.aliasDescriptionLabel = new System.Windows.Forms.Label();
			this.aliasDescription = new System.Windows.Forms.TextBox();
			this.aliasName = new System.Windows.Forms.TextBox();
			this.useSelected = new System.Windows.Forms.RadioButton();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.summariesPanel = new System.Windows.Forms.Panel();
			this.summariesView = new SyviNia.Controls.View();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.spyBar = new SyviNia.Controls.SpyBar();
			this.Schema = new System.Windows.Forms.ToolStripDropDownButton();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.selectedView = new SyviNia.Controls.View();
			this.schemaColumn = new SyviNia.Controls.ViewColumn();
			this.summaryColumn = new SyviNia.Controls.ViewColumn();
			this.select = new System.Windows.Forms.Button();
			this.unselect = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.summariesPanel.SuspendLayout();
			this.spyBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(8, 7);
			this.buttonOk.Size = new System.Drawing.Size(75, 22);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(88, 7);
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 606);
			this.lowerPanel.Size = new System.Drawing.Size(472, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.unselect);
			this.clientPanel.Controls.Add(this.select);
			this.clientPanel.Controls.Add(this.selectedView);
			this.clientPanel.Controls.Add(this.summariesPanel);
			this.clientPanel.Controls.Add(this.wildcard);
			this.clientPanel.Controls.Add(this.useSelected);
			this.clientPanel.Controls.Add(this.aliasDescription);
			this.clientPanel.Controls.Add(this.aliasName);
			this.clientPanel.Controls.Add(this.unresolved);
			this.clientPanel.Controls.Add(this.aliasNameLabel);
			this.clientPanel.Controls.Add(this.aliasDescriptionLabel);
			this.clientPanel.Controls.Add(this.label4);
			this.clientPanel.Controls.Add(this.relationship);
			this.clientPanel.Controls.Add(this.relationshipLabel);
			this.clientPanel.Controls.Add(this.useRelationship);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.groupUnresolved);
			this.clientPanel.Controls.Add(this.wildcardLabel);
			this.clientPanel.Size = new System.Drawing.Size(472, 606);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(296, 0);
			// 
			// wildcard
			// 
			this.wildcard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wildcard.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.wildcard.Location = new System.Drawing.Point(16, 547);
			this.wildcard.Name = "wildcard";
			this.wildcard.Size = new System.Drawing.Size(240, 25);
			this.wildcard.TabIndex = 16;
			this.wildcard.Text = "Use wildcard matching";
			// 
			// wildcardLabel
			// 
			this.wildcardLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wildcardLabel.Location = new System.Drawing.Point(32, 570);
			this.wildcardLabel.Name = "wildcardLabel";
			this.wildcardLabel.Size = new System.Drawing.Size(424, 40);
			this.wildcardLabel.TabIndex = 17;
			this.wildcardLabel.Text = "Use the special symbols of * and ? when matching items.  Please note that wildcar" +
    "d matches may slow down applying of aliases.";
			// 
			// groupUnresolved
			// 
			this.groupUnresolved.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupUnresolved.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupUnresolved.Location = new System.Drawing.Point(16, 495);
			this.groupUnresolved.Name = "groupUnresolved";
			this.groupUnresolved.Size = new System.Drawing.Size(240, 25);
			this.groupUnresolved.TabIndex = 13;
			this.groupUnresolved.Text = "Group unresolved into a single name";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.Location = new System.Drawing.Point(32, 518);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(224, 40);
			this.label2.TabIndex = 14;
			this.label2.Text = "This is the value displayed when an alias cannot be resolved; e.g. \'Miscellaneou" +
    "s\'.";
			// 
			// unresolved
			// 
			this.unresolved.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.unresolved.Location = new System.Drawing.Point(256, 518);
			this.unresolved.Name = "unresolved";
			this.unresolved.Size = new System.Drawing.Size(200, 20);
			this.unresolved.TabIndex = 15;
			this.unresolved.TextChanged += new EventHandler(unresolved_TextChanged);
			// 
			// useRelationship
			// 
			this.useRelationship.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useRelationship.Location = new System.Drawing.Point(16, 82);
			this.useRelationship.Name = "useRelationship";
			this.useRelationship.Size = new System.Drawing.Size(240, 24);
			this.useRelationship.TabIndex = 4;
			this.useRelationship.Text = "Use alias relationship";
			this.useRelationship.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
			// 
			// relationshipLabel
			// 
			this.relationshipLabel.Location = new System.Drawing.Point(32, 104);
			this.relationshipLabel.Name = "relationshipLabel";
			this.relationshipLabel.Size = new System.Drawing.Size(216, 52);
			this.relationshipLabel.TabIndex = 5;
			this.relationshipLabel.Text = "An alias can be based upon another alias.  For example, Departments could be base" +
    "d upon Usernames.";
			// 
			// relationship
			// 
			this.relationship.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.relationship.Location = new System.Drawing.Point(256, 104);
			this.relationship.MaxDropDownItems = 20;
			this.relationship.Name = "relationship";
			this.relationship.Size = new System.Drawing.Size(200, 21);
			this.relationship.TabIndex = 6;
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
			this.viewColumn1.Width = 207;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(32, 178);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(424, 45);
			this.label4.TabIndex = 8;
			this.label4.Text = "Select the fields you want to apply this alias to.  For example, you coul" +
    "d select Users and Senders for Usernames.";
			// 
			// aliasNameLabel
			// 
			this.aliasNameLabel.Location = new System.Drawing.Point(16, 7);
			this.aliasNameLabel.Name = "aliasNameLabel";
			this.aliasNameLabel.Size = new System.Drawing.Size(64, 22);
			this.aliasNameLabel.TabIndex = 0;
			this.aliasNameLabel.Text = "Name";
			this.aliasNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// aliasDescriptionLabel
			// 
			this.aliasDescriptionLabel.Location = new System.Drawing.Point(16, 30);
			this.aliasDescriptionLabel.Name = "aliasDescriptionLabel";
			this.aliasDescriptionLabel.Size = new System.Drawing.Size(64, 21);
			this.aliasDescriptionLabel.TabIndex = 2;
			this.aliasDescriptionLabel.Text = "Description";
			this.aliasDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// aliasDescription
			// 
			this.aliasDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.aliasDescription.Location = new System.Drawing.Point(88, 30);
			this.aliasDescription.Multiline = true;
			this.aliasDescription.Name = "aliasDescription";
			this.aliasDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.aliasDescription.Size = new System.Drawing.Size(368, 44);
			this.aliasDescription.TabIndex = 3;
			this.aliasDescription.Text = "aliasDescription";
			// 
			// aliasName
			// 
			this.aliasName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.aliasName.Location = new System.Drawing.Point(88, 7);
			this.aliasName.Name = "aliasName";
			this.aliasName.Size = new System.Drawing.Size(368, 20);
			this.aliasName.TabIndex = 1;
			this.aliasName.Text = "aliasName";
			// 
			// useSelected
			// 
			this.useSelected.Checked = true;
			this.useSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useSelected.Location = new System.Drawing.Point(16, 156);
			this.useSelected.Name = "useSelected";
			this.useSelected.Size = new System.Drawing.Size(240, 22);
			this.useSelected.TabIndex = 7;
			this.useSelected.TabStop = true;
			this.useSelected.Text = "Apply alias to selected summaries";
			this.useSelected.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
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
			this.viewColumn2.Width = 205;
			// 
			// summariesPanel
			// 
			this.summariesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left)));
			this.summariesPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.summariesPanel.Controls.Add(this.summariesView);
			this.summariesPanel.Controls.Add(this.spyBar);
			this.summariesPanel.Location = new System.Drawing.Point(24, 223);
			this.summariesPanel.Name = "summariesPanel";
			this.summariesPanel.Padding = new System.Windows.Forms.Padding(1);
			this.summariesPanel.Size = new System.Drawing.Size(200, 269);
			this.summariesPanel.TabIndex = 9;
			// 
			// summariesView
			// 
			this.summariesView.BackColor = System.Drawing.SystemColors.Window;
			this.summariesView.Columns.Add(this.viewColumn4);
			this.summariesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summariesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.summariesView.Location = new System.Drawing.Point(1, 26);
			this.summariesView.MultiSelect = true;
			this.summariesView.Name = "summariesView";
			this.summariesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.summariesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.summariesView.SelectedIndex = -1;
			this.summariesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.summariesView.ShowBorder = false;
			this.summariesView.ShowFooter = false;
			this.summariesView.ShowHeader = false;
			this.summariesView.Size = new System.Drawing.Size(198, 242);
			this.summariesView.TabIndex = 1;
			this.summariesView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.summariesView_SelectionChanged);
			this.summariesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.summariesView_NeedData);
			this.summariesView.DoubleClick += new System.EventHandler(this.select_Click);
			// 
			// viewColumn4
			// 
			this.viewColumn4.FillWidth = true;
			this.viewColumn4.ID = "ViewColumn";
			this.viewColumn4.Text = "ViewColumn";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat3;
			this.viewColumn4.Width = 197;
			// 
			// spyBar
			// 
			this.spyBar.BackColor = System.Drawing.SystemColors.Control;
			this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Schema});
			this.spyBar.Location = new System.Drawing.Point(1, 1);
			this.spyBar.Name = "spyBar";
			this.spyBar.Size = new System.Drawing.Size(198, 25);
			this.spyBar.TabIndex = 2;
			this.spyBar.Text = "spyBar1";
			// 
			// Schema
			// 
			this.Schema.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Schema.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Schema.Name = "Schema";
			this.Schema.Size = new System.Drawing.Size(62, 22);
			this.Schema.Tag = "1";
			this.Schema.Text = "Schema";
			// 
			// viewColumn3
			// 
			this.viewColumn3.FillWidth = true;
			this.viewColumn3.ID = "ViewColumn";
			this.viewColumn3.Text = "ViewColumn";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat4;
			this.viewColumn3.Width = 197;
			// 
			// selectedView
			// 
			this.selectedView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.selectedView.BackColor = System.Drawing.SystemColors.Window;
			this.selectedView.Columns.Add(this.schemaColumn);
			this.selectedView.Columns.Add(this.summaryColumn);
			this.selectedView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.selectedView.Location = new System.Drawing.Point(256, 223);
			this.selectedView.MultiSelect = true;
			this.selectedView.Name = "selectedView";
			this.selectedView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.selectedView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.selectedView.SelectedIndex = -1;
			this.selectedView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.selectedView.ShowFooter = false;
			this.selectedView.Size = new System.Drawing.Size(200, 269);
			this.selectedView.TabIndex = 12;
			this.selectedView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.selectedView_SelectionChanged);
			this.selectedView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.selectedView_NeedData);
			this.selectedView.DoubleClick += new System.EventHandler(this.unselect_Click);
			// 
			// schemaColumn
			// 
			this.schemaColumn.ID = "Schema";
			this.schemaColumn.Text = "Schema";
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.schemaColumn.TextFormat = stringFormat5;
			this.schemaColumn.Width = 100;
			// 
			// summaryColumn
			// 
			this.summaryColumn.FillWidth = true;
			this.summaryColumn.ID = "Summary";
			this.summaryColumn.Text = "Summary";
			stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.summaryColumn.TextFormat = stringFormat6;
			this.summaryColumn.Width = 97;
			// 
			// select
			// 
			this.select.Location = new System.Drawing.Point(228, 297);
			this.select.Name = "select";
			this.select.Size = new System.Drawing.Size(24, 21);
			this.select.TabIndex = 10;
			this.toolTip1.SetToolTip(this.select, "Add highlighted summaries to Selected list.");
			this.select.Click += new EventHandler(this.select_Click);
			// 
			// unselect
			// 
			this.unselect.Location = new System.Drawing.Point(228, 334);
			this.unselect.Name = "unselect";
			this.unselect.Size = new System.Drawing.Size(24, 22);
			this.unselect.TabIndex = 11;
			this.toolTip1.SetToolTip(this.unselect, "Remove highlighted summaries from Selected list.");
			this.unselect.Click += new EventHandler(this.unselect_Click);
			// 
			// ConfigureAliasForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 646);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(480, 501);
			this.Name = "ConfigureAliasForm";
			this.Text = "ConfigureAliasForm";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.summariesPanel.ResumeLayout(false);
			this.summariesPanel.PerformLayout();
			this.spyBar.ResumeLayout(false);
			this.spyBar.PerformLayout();
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// this() builds the controls first, so UpdateUI and Localize run on controls that already
		/// exist.
		/// </summary>
		public ConfigureAliasForm(Alias alias, Hashtable allSummaries, Aliases allAliases) : this()
		{
			this.Alias = alias;
			this.AllSummaries = allSummaries;
			this.AllAliases = allAliases;

			EyeCandy.UpdateUI(this);
			Analyzer.Localize(this);
			localizer = Analyzer.GetLocalizer("ConfigureAliasForm");
		}

		/// <summary>
		/// Runs three checks in order, and the first one that fails sets Valid to false and
		/// supplies the message.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e) 
		{
			if (this.aliasName.Text.Trim() == "") 
			{
				e.Valid = false;
				e.Message = localizer["RequireAliasName"];
				return;
			}
			// A new alias (empty Name) may not reuse any existing name. An edited alias may keep
			// its own name: renaming "Users" to "Users" passes, but renaming it to "Depts" fails
			// when "Depts" already exists.
			if ((this.Alias.Name == "" && AllAliases.Find(aliasName.Text) != null) || 
				(this.Alias.Name != "" && Alias.Name != aliasName.Text &&
				AllAliases.Find(aliasName.Text) != null)) 
			{
				e.Valid = false;
				e.Message = localizer.GetFormat("RequireUniqueAliasName", aliasName.Text);
				return;
			}
            if (this.aliasName.Text.Contains("\\"))
            {
                e.Valid = false;
                e.Message = @"An alias name cannot contain a backslash ('\'). Please alter your alias name. ";
            }
		}
		protected override void Restore() 
		{ 
			if (this.Alias == null)
				return;

			// A new alias has no name yet (an empty one), so it gets the "add" title.
			this.Text = string.IsNullOrEmpty(this.Alias.Name) ? localizer["AddAlias"] : localizer.GetFormat("EditAlias", Alias.Name);

			this.aliasName.Text = Alias.Name;
			this.aliasDescription.Text = Alias.Description;
			// Aliases that are not string aliases have no wildcard or relationship options, so
			// those controls are hidden.
			this.wildcard.Visible = (this.Alias is StringAlias);
			this.wildcardLabel.Visible = (this.Alias is StringAlias);
			this.useRelationship.Visible = (this.Alias is StringAlias);
			this.relationship.Visible = (this.Alias is StringAlias);
			this.relationshipLabel.Visible = (this.Alias is StringAlias);

			// Setting unresolved.Text below raises unresolved_TextChanged, which ticks
			// groupUnresolved again whenever the text is not empty.
			this.groupUnresolved.Checked = (this.Alias.Unknown != null);
			if (Alias.Unknown != null)
				this.unresolved.Text = Alias.Unknown.Key;

			if (this.Alias is StringAlias) 
			{
				this.wildcard.Checked = ((StringAlias)Alias).Wildcards;
				// A relationship counts as in use only when Parent is neither null nor empty.
				this.useRelationship.Checked = (((StringAlias)Alias).Parent != null && ((StringAlias)Alias).Parent != "");
				this.useSelected.Checked = !this.useRelationship.Checked;
			}

			// Called directly so the enabled states match the radio buttons even when Checked did
			// not change and no event fired.
			radio_CheckedChanged(null, null);

			this.select.Image = SyviNia.Common.Icons.Toolbar.GetImage("BlueArrowRight");
			this.unselect.Image = SyviNia.Common.Icons.Toolbar.GetImage("BlueArrowLeft");

			UsefulStringCollection schemas = new UsefulStringCollection();
			foreach (DictionaryEntry item in this.AllSummaries)
			{
				schemas.Add(DisplayNameAttribute.GetSchemaName(((SyviNia.Common.Queries.Summaries)item.Value).Schema));
			}
			schemas.Sort();


			foreach (string d in schemas)
			{
				this.Schema.DropDownItems.Add(new ToolStripMenuItem(d, null, new EventHandler(this.schema_Click)));
			}

			// The all-schemas entry goes after the sorted schema names.
			this.Schema.DropDownItems.Add(new ToolStripMenuItem(localizer["AllSchemas"], null, new System.EventHandler(this.allSchemas_Click)));

			// Bindings are copied into the working list, which is then sorted and counted for
			// selectedView.
			selectedSummaries.AddRange(Alias.Bindings);
			updateSummariesList();

			// The alias itself is left out, so it cannot be chosen as its own parent.
			if (relationship.Visible && AllAliases != null)
			{
				foreach (Alias a in AllAliases)
					if (a != this.Alias)
						relationship.Items.Add(a.Name);
			}

			if (this.Alias is StringAlias && ((StringAlias)this.Alias).Parent != null)
				relationship.SelectedItem = ((StringAlias)this.Alias).Parent;

			base.Restore ();
		}
		
		private void updateSummariesList() 
		{
			// Sorting before the count is set means NeedData indices follow the sorted order.
			selectedSummaries.Sort ();
			selectedView.Count = selectedSummaries.Count;
		}

		protected override void Commit() 
		{ 
			// copy changes to underlying object
			if (this.Alias == null)
				return;

			this.Alias.Name = this.aliasName.Text;
			this.Alias.Description = this.aliasDescription.Text;
			// When grouping is on, Unknown is replaced with a new entry built from the text; when
			// it is off, Unknown is cleared.
			this.Alias.Unknown = (this.groupUnresolved.Checked) ? new AliasEntry(this.unresolved.Text) : null;

			if (this.Alias is StringAlias) 
			{
				((StringAlias)this.Alias).Wildcards = this.wildcard.Checked;
				((StringAlias)this.Alias).Parent = (this.useRelationship.Checked) ? (string)this.relationship.SelectedItem : null;
			}
			// The bindings are replaced as a whole rather than merged.
			this.Alias.Bindings.Clear();
			this.Alias.Bindings.AddRange(this.selectedSummaries);

			base.Commit ();
		}

		private void radio_CheckedChanged(object sender, EventArgs e) 
		{
			// Relationship mode and summary selection exclude each other, and only a string alias
			// can be in relationship mode.
			bool enabled = (this.Alias is StringAlias && this.useRelationship.Checked);
			this.relationship.Enabled = enabled;
			this.relationshipLabel.Enabled = enabled;
			this.summariesPanel.Enabled = !enabled;
			this.selectedView.Enabled = !enabled;
			// The arrow buttons also need highlighted rows in their source view.
			this.select.Enabled = (!enabled && this.summariesView.Selected.Count > 0);
			this.unselect.Enabled = (!enabled && this.selectedView.Selected.Count > 0);
		}
		private void schema_Click(object sender, System.EventArgs e) 
		{
			this.selectedSchema = (sender as ToolStripMenuItem).Text;
			((SyviNia.Controls.SpyBar)this.spyBar).Items["Schema"].Text = this.selectedSchema;

			// If several entries share the clicked display name, the last one enumerated wins.
			foreach (DictionaryEntry item in this.AllSummaries) 
			{
				if (DisplayNameAttribute.GetSchemaName(((SyviNia.Common.Queries.Summaries)item.Value).Schema) == this.selectedSchema) 
					this.currentSummaries = (SyviNia.Common.Queries.Summaries)item.Value;
			}
			this.summariesChecked = new bool[this.currentSummaries.Keys.Length];
			// A row is flagged when selectedSummaries contains "schema.expression", for example
			// the clicked schema text followed by "." and the key's Expression.
			for (int i = 0; i < this.currentSummaries.Keys.Length; i++)
				if (this.selectedSummaries.Contains(this.selectedSchema + "." +this.currentSummaries.Keys[i].Expression))
					this.summariesChecked[i] = true;

			// Setting Count makes the view ask for its rows through summariesView_NeedData.
			this.summariesView.Count = this.currentSummaries.Keys.Length;
		}
		private void allSchemas_Click(object sender, System.EventArgs e) 
		{
			//revert schema button to say 'all schemas'...
			this.selectedSchema = (sender as ToolStripMenuItem).Text;
			this.currentSummaries = null;
			((SyviNia.Controls.SpyBar)this.spyBar).Items["Schema"].Text = this.selectedSchema;

			int summariesCount = 0;
			this.allSummaryNames.Clear();
			
			// Keys on ToString, so a summary found in two schemas is listed only once.
			Hashtable addedInfos = new Hashtable();
			foreach (DictionaryEntry item in this.AllSummaries)
			{
				foreach (SyviNia.Common.Queries.SummaryInfo summaryInfo in ((SyviNia.Common.Queries.Summaries)item.Value).Keys)
				{
					addedInfos[summaryInfo.ToString()] = null;
				}
			}

			foreach (string s in addedInfos.Keys)
			{
				this.allSummaryNames.Add(s);
			}

			this.allSummaryNames.Sort();

			summariesCount = addedInfos.Count;

			/*
			 * Set all the check boxes in respect to selected summaries.
			 */
			this.summariesChecked = new bool[summariesCount];
			int position = 0;
			// position walks the keys of each Summaries object in enumeration order and stops at
			// summariesCount. It checks for "*." plus the key's Expression.
			foreach (DictionaryEntry item in this.AllSummaries) 
			{
				SyviNia.Common.Queries.Summaries summary = (SyviNia.Common.Queries.Summaries)item.Value;
				for (int i = 0; position < summariesCount && i < summary.Keys.Length; position++, i++)
				{
					if (this.selectedSummaries.Contains("*." + summary.Keys[i].Expression))
						this.summariesChecked[position] = true;
				}
			}
			this.summariesView.Count = summariesCount;

		}

		private void summariesView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			if (this.currentSummaries != null)
			{
				// In single-schema mode the row shows the key's Name.
				e.Item[0] = this.currentSummaries.Keys[e.Index].Name;
			}
			else if (e.Index < this.allSummaryNames.Count)
			{
				e.Item[0] = this.allSummaryNames[e.Index];
			}		
		}

		private void selectedView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			AliasBinding item = this.selectedSummaries[e.Index];
			e.Item[0] = item.Schema;
			// Shows DisplayName in the second column, or Expression when DisplayName is empty.
			e.Item[1] = (item.DisplayName == "") ? item.Expression : item.DisplayName;
		}

		/// <summary>
		/// Also wired to double-clicking summariesView.
		/// </summary>
		private void select_Click(object sender, System.EventArgs e) 
		{
			foreach (int i in this.summariesView.Selected) 
			{
				// In all-schemas mode the binding gets schema "*", an empty expression and the
				// summary string; otherwise it uses the chosen schema with the key's Expression
				// and Name.
				AliasBinding newBinding =  (this.currentSummaries == null) ?
					new AliasBinding("*", "", allSummaryNames[i]) :
					new AliasBinding(this.selectedSchema, 
					this.currentSummaries.Keys[i].Expression,
					this.currentSummaries.Keys[i].Name);
				// Duplicates are skipped by comparing the binding's string form.
				if (!this.selectedSummaries.Contains(newBinding.ToString())) 
				{
					this.selectedSummaries.Add(newBinding);
				}
			}

			updateSummariesList ();
		}

		private void unselect_Click(object sender, System.EventArgs e) 
		{
			// RemoveSelected removes the highlighted bindings from selectedSummaries, and its
			// result becomes the new highlighted index.
			selectedView.SelectedIndex = selectedView.Selected.RemoveSelected(selectedSummaries);
			Refresh();
		}
		
		public override void Refresh()
		{
			// Resetting Count makes selectedView drop rows for removed bindings before the
			// repaint.
			selectedView.Count = this.selectedSummaries.Count;
			base.Refresh ();
		}

		private void summariesView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
		{
			// Checking Enabled keeps the button off while relationship mode has disabled the panel
			// that holds the view.
			select.Enabled = this.summariesView.Enabled && this.summariesView.Selected.Count > 0; 
		}

		private void selectedView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
		{
			// Checking Enabled keeps the button off while relationship mode has disabled
			// selectedView.
			unselect.Enabled = this.selectedView.Enabled && this.selectedView.Selected.Count > 0; 
		}

		private void unresolved_TextChanged(object sender, EventArgs e)
		{
			// Typing any text ticks grouping, and clearing the text unticks it.
			this.groupUnresolved.Checked = this.unresolved.Text != "";
		}
	}
}
