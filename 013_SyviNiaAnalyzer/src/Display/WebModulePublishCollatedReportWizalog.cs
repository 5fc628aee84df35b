/*
 * Runs a wizard dialog that edits a WebModulePublishCollatedReportSettings object over five pages:
 * which collated report (tag and template) to publish, its date range, the target web modules and
 * title, who may access it, and email notification. Restore copies the settings into the controls
 * and Commit copies them back before calling the base commit, so Settings must be assigned before
 * the dialog restores. ValidatePage blocks moving on from a page, and OnValidate gathers messages
 * for the whole dialog using the same checks. The change handlers enable or disable panels to
 * match the radio buttons and check boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;

#pragma warning disable 0219
namespace SyviNia.Analyzer.Display
{
	public class WebModulePublishCollatedReportWizalog : Wizalog
	{
		WebModulePublishCollatedReportSettings settings;

		private IContainer components;
		WizalogPage collationReportsPage;
		RadioTreeView collationTree;
		SyviNia.Controls.ViewColumn viewColumn1;
		WizalogPage rangePage;
		WizalogPage publishPage;
		WizalogPage permissionsPage;
		WizalogPage notificationPage;
		WebModuleSelectFrame selectWebModuleFrame;
		Label label3;
		TextBox titleBox;
		Label label1;
		Panel notifyPanel;
		Button emailOptionsButton;
		TextBox notifyBodyBox;
		Label label7;
		TextBox notifySubjectBox;
		Label label6;
		CheckBox notifyBox;
		Panel panel1;
		Panel relativePanel;
		CheckBox relativeIncludeCurrent;
		ComboBox relativeTimeUnits;
		NumericUpDown relativeTimePeriods;
		Label showPastLabel;
		Panel absolutePanel;
		Label label4;
		Label label5;
		DateTimePicker rangeAbsoluteEnd;
		DateTimePicker rangeAbsoluteStart;
		RadioButton relativeRadio;
		RadioButton absoluteRadio;
		GroupBox singleGroupBox;
		GroupBox singleSpecificGroupBox;
		Panel singleManagerLevelPanel;
		Label label2;
		NumericUpDown singleRestrictManagerLevelUpDown;
		CheckBox singleManagerCheckBox;
		OrganizationSelectEntityFrame singleManagerAttributedSelectedEntityFrame;
		CheckBox singleSpecificUsersCheckBox;
		OrganizationSelectEntityFrame selectSpecificEntityFrame;
		RadioButton specificAccessRadio;
		RadioButton everybodyRadio;

		public WebModulePublishCollatedReportWizalog()
		{
			InitializeComponent();
		}

		public WebModulePublishCollatedReportSettings Settings
		{
			get {return settings;}
			set {settings = value;}
		}

		protected override void Restore()
		{
			base.Restore ();

			// The tree is built from the analyzer's collation data first, because Select can only
			// find the saved tag and template among nodes that already exist.
			ReportCollationTreeBuilder.Build (collationTree, Analyzer.Collation);
			ReportCollationTreeBuilder.Select (collationTree, settings.CollationSettings.Tag, settings.CollationSettings.Template);

			selectWebModuleFrame.SelectedWebModules = settings.Servers;

			titleBox.Text = settings.Title;

			everybodyRadio.Checked = settings.Access.Everybody;

			specificAccessRadio.Checked = !settings.Access.Everybody;

			singleSpecificUsersCheckBox.Checked = settings.Access.Specific;
			selectSpecificEntityFrame.Entities = settings.Access.SpecificEntities;

			// One check box stands for both the Attributed and Managers flags, and Commit writes
			// the same value to both, so either flag being set shows as checked.
			singleManagerCheckBox.Checked = settings.Access.Attributed || settings.Access.Managers;
			// The single attributed entity is wrapped in a one-element array, so a null Attributed
			// becomes an array holding null.
			singleManagerAttributedSelectedEntityFrame.Entities = new String[] { settings.Attributed };
			// The up-down's minimum is 1, so a stored level of 0 or less shows as 1, while a
			// stored 3 shows as 3.
			singleRestrictManagerLevelUpDown.Value = (Decimal) (settings.Access.ManagerLevelRestriction > 0 ? settings.Access.ManagerLevelRestriction : 1);
			
			// Runs after the check states are set so the enabled panels match the restored values.
			PermissionsUpdateState ();

			notifyBox.Checked = settings.Notify;
			notifySubjectBox.Text = settings.NotifySubject;
			notifyBodyBox.Text = settings.NotifyBody;

			// Any other mode leaves the radio buttons at their designer default, which checks
			// Absolute.
			switch (settings.CollationSettings.RangeMode)
			{
				case CollationRangeMode.Absolute:
					absoluteRadio.Checked = true;
					break;

				case CollationRangeMode.Relative:
					relativeRadio.Checked = true;
					break;
			}

			rangeAbsoluteStart.Value = settings.CollationSettings.AbsoluteStart;
			rangeAbsoluteEnd.Value = settings.CollationSettings.AbsoluteEnd;

			// The unit list is filled here from the enum names, and Commit parses the selected
			// name back into a TimeUnit.
			foreach (TimeUnit unit in Enum.GetValues (typeof (TimeUnit)))
			{
				int index = relativeTimeUnits.Items.Add (unit.ToString ());
				if (unit == settings.CollationSettings.RelativeUnit)
				{
					relativeTimeUnits.SelectedIndex = index;
				}
			}

			relativeTimePeriods.Value = settings.CollationSettings.RelativeCount;
			relativeIncludeCurrent.Checked = settings.CollationSettings.RelativeIncludeCurrent;
		}

		private void PermissionsUpdateState()
		{
			singleSpecificGroupBox.Enabled = specificAccessRadio.Checked;

			selectSpecificEntityFrame.Enabled = singleSpecificUsersCheckBox.Checked;
			singleManagerAttributedSelectedEntityFrame.Enabled = singleManagerCheckBox.Checked;
			// The level panel needs both the manager box checked and a non-empty entity text, so
			// checking the box alone leaves the level disabled.
			singleManagerLevelPanel.Enabled = (singleManagerCheckBox.Checked && singleManagerAttributedSelectedEntityFrame.EntityBoxText() != "");
		}

		private void PermissionsStateChanged(object sender, EventArgs e)
		{
			PermissionsUpdateState ();
		}

		protected override void Commit()
		{		
			settings.Title = titleBox.Text;
			settings.Servers = selectWebModuleFrame.SelectedWebModules;

			settings.Access.Everybody = everybodyRadio.Checked;

			// Only the first selected entity is kept, and null is stored when none is selected.
			settings.Attributed = (singleManagerAttributedSelectedEntityFrame.Entities.Length != 0) ? singleManagerAttributedSelectedEntityFrame.Entities[0] : null;

			settings.Access.Specific = singleSpecificUsersCheckBox.Checked;
			settings.Access.SpecificEntities = selectSpecificEntityFrame.Entities;
		
			settings.Access.Managers = singleManagerCheckBox.Checked;
			settings.Access.Attributed = singleManagerCheckBox.Checked;
			// Values of zero or less are stored as 0.
			settings.Access.ManagerLevelRestriction = (int) singleRestrictManagerLevelUpDown.Value > 0 ? (int) singleRestrictManagerLevelUpDown.Value : 0;

			settings.Notify = notifyBox.Checked;
			settings.NotifySubject = notifySubjectBox.Text;
			settings.NotifyBody = notifyBodyBox.Text;

			settings.CollationSettings.RelativeIncludeCurrent = relativeIncludeCurrent.Checked;
			settings.CollationSettings.RelativeCount = (int) relativeTimePeriods.Value;
			settings.CollationSettings.RelativeUnit = (TimeUnit) Enum.Parse (typeof (TimeUnit), (String) relativeTimeUnits.Items[relativeTimeUnits.SelectedIndex]);
			settings.CollationSettings.AbsoluteStart = rangeAbsoluteStart.Value;
			settings.CollationSettings.AbsoluteEnd = rangeAbsoluteEnd.Value;

			// If neither radio is checked, RangeMode keeps its previous value.
			if (absoluteRadio.Checked)
			{
				settings.CollationSettings.RangeMode = CollationRangeMode.Absolute;
			}
			else if (relativeRadio.Checked)
			{
				settings.CollationSettings.RangeMode = CollationRangeMode.Relative;
			}

			string tag, template;

			// Tag and template are only overwritten when the checked node resolves to both, so an
			// invalid selection keeps the old values.
			if (ReportCollationTreeBuilder.Info (collationTree.CheckedNode, out tag, out template))
			{
				settings.CollationSettings.Tag = tag;
				settings.CollationSettings.Template = template;
			}

			// Runs last so the base commit sees every field already written.
			base.Commit ();
		}

		/// <summary>
		/// Every failed check appends its own message, so several problems can be reported
		/// together.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate (e);

			if (titleBox.Text == "")
			{
				e.Append ("You must provide a report title");
			}

			if (selectWebModuleFrame.SelectedWebModules.Length == 0)
			{
				e.Append ("You must select a web module to publish to");
			}

			String tag, template;

			if (!ReportCollationTreeBuilder.Info (collationTree.CheckedNode, out tag, out template))
			{
				e.Append ("You must select a tag and template to collate reports from");
			}

			// An end equal to the start passes; only an end earlier than the start fails, and only
			// in absolute mode.
			if (absoluteRadio.Checked && rangeAbsoluteEnd.Value < rangeAbsoluteStart.Value)
			{
				e.Append ("Absolute range start must be before range end");
			}
		}

		/// <summary>
		/// Each page is checked only for its own controls, and pages with no checks here fall
		/// through to the base result.
		/// </summary>
		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			if (page == publishPage)
			{
				if (selectWebModuleFrame.SelectedWebModules.Length == 0)
				{
					return WizalogPageStatus.Invalid;
				}

				if (titleBox.Text == "")
				{
					return WizalogPageStatus.Invalid;
				}
			}

			if (page == collationReportsPage)
			{
				string tag, template;

				if (!ReportCollationTreeBuilder.Info (collationTree.CheckedNode, out tag, out template))
				{
					return WizalogPageStatus.Invalid;
				}
			}

			if (page == rangePage)
			{
				if (absoluteRadio.Checked && rangeAbsoluteEnd.Value < rangeAbsoluteStart.Value)
				{
					return WizalogPageStatus.Invalid;
				}
			}

			return base.ValidatePage (page);
		}

		private void RangeModeChanged(object sender, System.EventArgs e)
		{
			absolutePanel.Enabled = absoluteRadio.Checked;
			relativePanel.Enabled = relativeRadio.Checked;
		}

		private void notifyBox_CheckedChanged(object sender, System.EventArgs e)
		{
			notifyPanel.Enabled = notifyBox.Checked;
		}

		/// <summary>
		/// Each time a valid node is checked, the title is replaced, so tag "Sales" and template
		/// "Weekly" give "Sales - Weekly" and overwrite any typed title.
		/// </summary>
		private void collationTree_CheckedNodeChanged(object sender, SyviNia.Controls.RadioTreeViewCheckedNodeChangedEventArgs e)
		{
			string tag, template;

			if (ReportCollationTreeBuilder.Info (collationTree.CheckedNode, out tag, out template))
			{
				titleBox.Text = tag + " - " + template;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Pages are added in wizard order, and the collation tree allows checks only from level 2
		/// down.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.collationReportsPage = new SyviNia.Common.Display.WizalogPage();
			this.collationTree = new SyviNia.Controls.RadioTreeView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.rangePage = new SyviNia.Common.Display.WizalogPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.relativePanel = new System.Windows.Forms.Panel();
			this.relativeIncludeCurrent = new System.Windows.Forms.CheckBox();
			this.relativeTimeUnits = new System.Windows.Forms.ComboBox();
			this.relativeTimePeriods = new System.Windows.Forms.NumericUpDown();
			this.showPastLabel = new System.Windows.Forms.Label();
			this.absolutePanel = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.rangeAbsoluteEnd = new System.Windows.Forms.DateTimePicker();
			this.rangeAbsoluteStart = new System.Windows.Forms.DateTimePicker();
			this.relativeRadio = new System.Windows.Forms.RadioButton();
			this.absoluteRadio = new System.Windows.Forms.RadioButton();
			this.publishPage = new SyviNia.Common.Display.WizalogPage();
			this.selectWebModuleFrame = new SyviNia.Analyzer.Display.WebModuleSelectFrame();
			this.label3 = new System.Windows.Forms.Label();
			this.titleBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.permissionsPage = new SyviNia.Common.Display.WizalogPage();
			this.singleGroupBox = new System.Windows.Forms.GroupBox();
			this.singleSpecificGroupBox = new System.Windows.Forms.GroupBox();
			this.singleManagerLevelPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.singleRestrictManagerLevelUpDown = new System.Windows.Forms.NumericUpDown();
			this.singleManagerCheckBox = new System.Windows.Forms.CheckBox();
			this.singleManagerAttributedSelectedEntityFrame = new OrganizationSelectEntityFrame();
			this.singleSpecificUsersCheckBox = new System.Windows.Forms.CheckBox();
			this.selectSpecificEntityFrame = new OrganizationSelectEntityFrame();
			this.specificAccessRadio = new System.Windows.Forms.RadioButton();
			this.everybodyRadio = new System.Windows.Forms.RadioButton();
			this.notificationPage = new SyviNia.Common.Display.WizalogPage();
			this.notifyPanel = new System.Windows.Forms.Panel();
			this.emailOptionsButton = new System.Windows.Forms.Button();
			this.notifyBodyBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.notifySubjectBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.notifyBox = new System.Windows.Forms.CheckBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.collationReportsPage.SuspendLayout();
			this.rangePage.SuspendLayout();
			this.panel1.SuspendLayout();
			this.relativePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeTimePeriods)).BeginInit();
			this.absolutePanel.SuspendLayout();
			this.publishPage.SuspendLayout();
			this.permissionsPage.SuspendLayout();
			this.singleGroupBox.SuspendLayout();
			this.singleSpecificGroupBox.SuspendLayout();
			this.singleManagerLevelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.singleRestrictManagerLevelUpDown)).BeginInit();
			this.notificationPage.SuspendLayout();
			this.notifyPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 4;
			this.pageManager.Pages.Add(this.collationReportsPage);
			this.pageManager.Pages.Add(this.rangePage);
			this.pageManager.Pages.Add(this.publishPage);
			this.pageManager.Pages.Add(this.permissionsPage);
			this.pageManager.Pages.Add(this.notificationPage);
			// 
			// collationReportsPage
			// 
			this.collationReportsPage.Controls.Add(this.collationTree);
			this.collationReportsPage.Description = "Select the reports to include in collation";
			this.collationReportsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collationReportsPage.HelpTopic = null;
			this.collationReportsPage.Indent = 0;
			this.collationReportsPage.Location = new System.Drawing.Point(0, 0);
			this.collationReportsPage.Manager = this.pageManager;
			this.collationReportsPage.Name = "collationReportsPage";
			this.collationReportsPage.Size = new System.Drawing.Size(392, 293);
			this.collationReportsPage.TabIndex = 0;
			this.collationReportsPage.Text = "Reports";
			this.collationReportsPage.Title = "Reports";
			// 
			// collationTree
			// 
			this.collationTree.BackColor = System.Drawing.SystemColors.Window;
			this.collationTree.Changing = false;
			this.collationTree.Columns.Add(this.viewColumn1);
			this.collationTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.collationTree.Location = new System.Drawing.Point(8, 6);
			this.collationTree.MinCheckLevel = 2;
			this.collationTree.Name = "collationTree";
			this.collationTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.collationTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.collationTree.SelectedIndex = -1;
			this.collationTree.SelectedNode = null;
			this.collationTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.collationTree.ShowHeader = false;
			this.collationTree.Size = new System.Drawing.Size(376, 280);
			this.collationTree.TabIndex = 1;
			this.collationTree.CheckedNodeChanged += new SyviNia.Controls.RadioTreeViewCheckedNodeChangedEventHandler(this.collationTree_CheckedNodeChanged);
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
			this.viewColumn1.Width = 373;
			// 
			// rangePage
			// 
			this.rangePage.Controls.Add(this.panel1);
			this.rangePage.Description = "Select the range of dates you would like to include in collation";
			this.rangePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rangePage.HelpTopic = null;
			this.rangePage.Indent = 0;
			this.rangePage.Location = new System.Drawing.Point(0, 0);
			this.rangePage.Manager = this.pageManager;
			this.rangePage.Name = "rangePage";
			this.rangePage.Size = new System.Drawing.Size(392, 293);
			this.rangePage.TabIndex = 0;
			this.rangePage.Text = "Date Range";
			this.rangePage.Title = "Date Range";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.relativePanel);
			this.panel1.Controls.Add(this.absolutePanel);
			this.panel1.Controls.Add(this.relativeRadio);
			this.panel1.Controls.Add(this.absoluteRadio);
			this.panel1.Location = new System.Drawing.Point(8, 6);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(376, 280);
			this.panel1.TabIndex = 1;
			// 
			// relativePanel
			// 
			this.relativePanel.Controls.Add(this.relativeIncludeCurrent);
			this.relativePanel.Controls.Add(this.relativeTimeUnits);
			this.relativePanel.Controls.Add(this.relativeTimePeriods);
			this.relativePanel.Controls.Add(this.showPastLabel);
			this.relativePanel.Location = new System.Drawing.Point(24, 112);
			this.relativePanel.Name = "relativePanel";
			this.relativePanel.Size = new System.Drawing.Size(344, 48);
			this.relativePanel.TabIndex = 26;
			// 
			// relativeIncludeCurrent
			// 
			this.relativeIncludeCurrent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.relativeIncludeCurrent.Location = new System.Drawing.Point(88, 24);
			this.relativeIncludeCurrent.Name = "relativeIncludeCurrent";
			this.relativeIncludeCurrent.Size = new System.Drawing.Size(152, 22);
			this.relativeIncludeCurrent.TabIndex = 24;
			this.relativeIncludeCurrent.Text = "Include current period.";
			// 
			// relativeTimeUnits
			// 
			this.relativeTimeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.relativeTimeUnits.Location = new System.Drawing.Point(160, 0);
			this.relativeTimeUnits.Name = "relativeTimeUnits";
			this.relativeTimeUnits.Size = new System.Drawing.Size(121, 21);
			this.relativeTimeUnits.TabIndex = 23;
			// 
			// relativeTimePeriods
			// 
			this.relativeTimePeriods.Location = new System.Drawing.Point(88, 0);
			this.relativeTimePeriods.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.relativeTimePeriods.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.relativeTimePeriods.Name = "relativeTimePeriods";
			this.relativeTimePeriods.Size = new System.Drawing.Size(64, 20);
			this.relativeTimePeriods.TabIndex = 22;
			this.relativeTimePeriods.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// showPastLabel
			// 
			this.showPastLabel.Location = new System.Drawing.Point(0, 0);
			this.showPastLabel.Name = "showPastLabel";
			this.showPastLabel.Size = new System.Drawing.Size(80, 21);
			this.showPastLabel.TabIndex = 21;
			this.showPastLabel.Text = "Show past";
			this.showPastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// absolutePanel
			// 
			this.absolutePanel.Controls.Add(this.label4);
			this.absolutePanel.Controls.Add(this.label5);
			this.absolutePanel.Controls.Add(this.rangeAbsoluteEnd);
			this.absolutePanel.Controls.Add(this.rangeAbsoluteStart);
			this.absolutePanel.Location = new System.Drawing.Point(24, 32);
			this.absolutePanel.Name = "absolutePanel";
			this.absolutePanel.Size = new System.Drawing.Size(344, 48);
			this.absolutePanel.TabIndex = 25;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 21);
			this.label4.TabIndex = 6;
			this.label4.Text = "To";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 21);
			this.label5.TabIndex = 5;
			this.label5.Text = "From";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rangeAbsoluteEnd
			// 
			this.rangeAbsoluteEnd.Location = new System.Drawing.Point(64, 24);
			this.rangeAbsoluteEnd.Name = "rangeAbsoluteEnd";
			this.rangeAbsoluteEnd.Size = new System.Drawing.Size(280, 20);
			this.rangeAbsoluteEnd.TabIndex = 4;
			// 
			// rangeAbsoluteStart
			// 
			this.rangeAbsoluteStart.Location = new System.Drawing.Point(64, 0);
			this.rangeAbsoluteStart.Name = "rangeAbsoluteStart";
			this.rangeAbsoluteStart.Size = new System.Drawing.Size(280, 20);
			this.rangeAbsoluteStart.TabIndex = 3;
			// 
			// relativeRadio
			// 
			this.relativeRadio.AutoSize = true;
			this.relativeRadio.Location = new System.Drawing.Point(8, 88);
			this.relativeRadio.Name = "relativeRadio";
			this.relativeRadio.Size = new System.Drawing.Size(64, 17);
			this.relativeRadio.TabIndex = 1;
			this.relativeRadio.Text = "Relative";
			this.relativeRadio.UseVisualStyleBackColor = true;
			this.relativeRadio.CheckedChanged += new System.EventHandler(this.RangeModeChanged);
			// 
			// absoluteRadio
			// 
			this.absoluteRadio.AutoSize = true;
			this.absoluteRadio.Checked = true;
			this.absoluteRadio.Location = new System.Drawing.Point(8, 8);
			this.absoluteRadio.Name = "absoluteRadio";
			this.absoluteRadio.Size = new System.Drawing.Size(66, 17);
			this.absoluteRadio.TabIndex = 0;
			this.absoluteRadio.TabStop = true;
			this.absoluteRadio.Text = "Absolute";
			this.absoluteRadio.UseVisualStyleBackColor = true;
			this.absoluteRadio.CheckedChanged += new System.EventHandler(this.RangeModeChanged);
			// 
			// publishPage
			// 
			this.publishPage.Controls.Add(this.selectWebModuleFrame);
			this.publishPage.Controls.Add(this.label3);
			this.publishPage.Controls.Add(this.titleBox);
			this.publishPage.Controls.Add(this.label1);
			this.publishPage.Description = "Which Web Module should the report be published to?";
			this.publishPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.publishPage.HelpTopic = null;
			this.publishPage.Indent = 0;
			this.publishPage.Location = new System.Drawing.Point(0, 0);
			this.publishPage.Manager = this.pageManager;
			this.publishPage.Name = "publishPage";
			this.publishPage.Size = new System.Drawing.Size(392, 295);
			this.publishPage.TabIndex = 0;
			this.publishPage.Text = "Publish";
			this.publishPage.Title = "Publish";
			// 
			// selectWebModuleFrame
			// 
			this.selectWebModuleFrame.BackColor = System.Drawing.Color.Transparent;
			this.selectWebModuleFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.selectWebModuleFrame.Location = new System.Drawing.Point(112, 48);
			this.selectWebModuleFrame.MultiSelect = true;
			this.selectWebModuleFrame.Name = "selectWebModuleFrame";
			this.selectWebModuleFrame.Size = new System.Drawing.Size(264, 80);
			this.selectWebModuleFrame.TabIndex = 28;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 21);
			this.label3.TabIndex = 27;
			this.label3.Text = "Report Title";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// titleBox
			// 
			this.titleBox.Location = new System.Drawing.Point(112, 16);
			this.titleBox.Name = "titleBox";
			this.titleBox.Size = new System.Drawing.Size(264, 20);
			this.titleBox.TabIndex = 26;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 21);
			this.label1.TabIndex = 25;
			this.label1.Text = "Publish to";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// permissionsPage
			// 
			this.permissionsPage.Controls.Add(this.singleGroupBox);
			this.permissionsPage.Description = "Who can access the report?";
			this.permissionsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.permissionsPage.HelpTopic = null;
			this.permissionsPage.Indent = 0;
			this.permissionsPage.Location = new System.Drawing.Point(0, 0);
			this.permissionsPage.Manager = this.pageManager;
			this.permissionsPage.Name = "permissionsPage";
			this.permissionsPage.Size = new System.Drawing.Size(392, 293);
			this.permissionsPage.TabIndex = 0;
			this.permissionsPage.Text = "Permissions";
			this.permissionsPage.Title = "Permissions";
			// 
			// singleGroupBox
			// 
			this.singleGroupBox.Controls.Add(this.singleSpecificGroupBox);
			this.singleGroupBox.Controls.Add(this.specificAccessRadio);
			this.singleGroupBox.Controls.Add(this.everybodyRadio);
			this.singleGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.singleGroupBox.Location = new System.Drawing.Point(0, 0);
			this.singleGroupBox.Name = "singleGroupBox";
			this.singleGroupBox.Size = new System.Drawing.Size(392, 293);
			this.singleGroupBox.TabIndex = 4;
			this.singleGroupBox.TabStop = false;
			// 
			// singleSpecificGroupBox
			// 
			this.singleSpecificGroupBox.Controls.Add(this.singleManagerLevelPanel);
			this.singleSpecificGroupBox.Controls.Add(this.singleManagerCheckBox);
			this.singleSpecificGroupBox.Controls.Add(this.singleManagerAttributedSelectedEntityFrame);
			this.singleSpecificGroupBox.Controls.Add(this.singleSpecificUsersCheckBox);
			this.singleSpecificGroupBox.Controls.Add(this.selectSpecificEntityFrame);
			this.singleSpecificGroupBox.Location = new System.Drawing.Point(28, 55);
			this.singleSpecificGroupBox.Name = "singleSpecificGroupBox";
			this.singleSpecificGroupBox.Size = new System.Drawing.Size(358, 151);
			this.singleSpecificGroupBox.TabIndex = 57;
			this.singleSpecificGroupBox.TabStop = false;
			// 
			// singleManagerLevelPanel
			// 
			this.singleManagerLevelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.singleManagerLevelPanel.Controls.Add(this.label2);
			this.singleManagerLevelPanel.Controls.Add(this.singleRestrictManagerLevelUpDown);
			this.singleManagerLevelPanel.Location = new System.Drawing.Point(37, 113);
			this.singleManagerLevelPanel.Name = "singleManagerLevelPanel";
			this.singleManagerLevelPanel.Size = new System.Drawing.Size(314, 24);
			this.singleManagerLevelPanel.TabIndex = 61;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(202, 13);
			this.label2.TabIndex = 78;
			this.label2.Text = "How many Manager levels have access?";
			// 
			// singleRestrictManagerLevelUpDown
			// 
			this.singleRestrictManagerLevelUpDown.Location = new System.Drawing.Point(243, 2);
			this.singleRestrictManagerLevelUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.singleRestrictManagerLevelUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.singleRestrictManagerLevelUpDown.Name = "singleRestrictManagerLevelUpDown";
			this.singleRestrictManagerLevelUpDown.Size = new System.Drawing.Size(38, 20);
			this.singleRestrictManagerLevelUpDown.TabIndex = 17;
			this.singleRestrictManagerLevelUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// singleManagerCheckBox
			// 
			this.singleManagerCheckBox.Location = new System.Drawing.Point(3, 69);
			this.singleManagerCheckBox.Name = "singleManagerCheckBox";
			this.singleManagerCheckBox.Size = new System.Drawing.Size(319, 17);
			this.singleManagerCheckBox.TabIndex = 60;
			this.singleManagerCheckBox.Text = "Managers of specific users or groups";
			this.singleManagerCheckBox.UseVisualStyleBackColor = true;
			this.singleManagerCheckBox.CheckedChanged += new System.EventHandler(this.PermissionsStateChanged);
			// 
			// singleManagerAttributedSelectedEntityFrame
			// 
			this.singleManagerAttributedSelectedEntityFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.singleManagerAttributedSelectedEntityFrame.BackColor = System.Drawing.Color.Transparent;
			this.singleManagerAttributedSelectedEntityFrame.Entities = new string[] {
        ""};
			this.singleManagerAttributedSelectedEntityFrame.Flags = SyviNia.Analyzer.Display.OrganizationBrowseFlags.Normal;
			this.singleManagerAttributedSelectedEntityFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.singleManagerAttributedSelectedEntityFrame.Location = new System.Drawing.Point(23, 87);
			this.singleManagerAttributedSelectedEntityFrame.Name = "singleManagerAttributedSelectedEntityFrame";
			this.singleManagerAttributedSelectedEntityFrame.Size = new System.Drawing.Size(328, 22);
			this.singleManagerAttributedSelectedEntityFrame.TabIndex = 59;
			this.singleManagerAttributedSelectedEntityFrame.EntitiesChanged += new System.EventHandler(this.PermissionsStateChanged);
			// 
			// singleSpecificUsersCheckBox
			// 
			this.singleSpecificUsersCheckBox.AutoSize = true;
			this.singleSpecificUsersCheckBox.Location = new System.Drawing.Point(3, 8);
			this.singleSpecificUsersCheckBox.Name = "singleSpecificUsersCheckBox";
			this.singleSpecificUsersCheckBox.Size = new System.Drawing.Size(162, 17);
			this.singleSpecificUsersCheckBox.TabIndex = 58;
			this.singleSpecificUsersCheckBox.Text = "Specific users and/or groups";
			this.singleSpecificUsersCheckBox.UseVisualStyleBackColor = true;
			this.singleSpecificUsersCheckBox.CheckedChanged += new System.EventHandler(this.PermissionsStateChanged);
			// 
			// selectSpecificEntityFrame
			// 
			this.selectSpecificEntityFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.selectSpecificEntityFrame.BackColor = System.Drawing.Color.Transparent;
			this.selectSpecificEntityFrame.Entities = new string[] {
        ""};
			this.selectSpecificEntityFrame.Flags = SyviNia.Analyzer.Display.OrganizationBrowseFlags.Multiselect;
			this.selectSpecificEntityFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.selectSpecificEntityFrame.Location = new System.Drawing.Point(24, 31);
			this.selectSpecificEntityFrame.Name = "selectSpecificEntityFrame";
			this.selectSpecificEntityFrame.Size = new System.Drawing.Size(328, 22);
			this.selectSpecificEntityFrame.TabIndex = 57;
			// 
			// specificAccessRadio
			// 
			this.specificAccessRadio.AutoSize = true;
			this.specificAccessRadio.Location = new System.Drawing.Point(15, 40);
			this.specificAccessRadio.Name = "specificAccessRadio";
			this.specificAccessRadio.Size = new System.Drawing.Size(55, 17);
			this.specificAccessRadio.TabIndex = 55;
			this.specificAccessRadio.Text = "Select";
			this.specificAccessRadio.UseVisualStyleBackColor = true;
			this.specificAccessRadio.CheckedChanged += new System.EventHandler(this.PermissionsStateChanged);
			// 
			// everybodyRadio
			// 
			this.everybodyRadio.AutoSize = true;
			this.everybodyRadio.Checked = true;
			this.everybodyRadio.Location = new System.Drawing.Point(15, 18);
			this.everybodyRadio.Name = "everybodyRadio";
			this.everybodyRadio.Size = new System.Drawing.Size(75, 17);
			this.everybodyRadio.TabIndex = 54;
			this.everybodyRadio.TabStop = true;
			this.everybodyRadio.Text = "Everybody";
			this.everybodyRadio.UseVisualStyleBackColor = true;
			this.everybodyRadio.CheckedChanged += new System.EventHandler(this.PermissionsStateChanged);
			// 
			// notificationPage
			// 
			this.notificationPage.Controls.Add(this.notifyPanel);
			this.notificationPage.Controls.Add(this.notifyBox);
			this.notificationPage.Description = "Send emails when a report is published";
			this.notificationPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notificationPage.HelpTopic = null;
			this.notificationPage.Indent = 0;
			this.notificationPage.Location = new System.Drawing.Point(0, 0);
			this.notificationPage.Manager = this.pageManager;
			this.notificationPage.Name = "notificationPage";
			this.notificationPage.Size = new System.Drawing.Size(392, 295);
			this.notificationPage.TabIndex = 0;
			this.notificationPage.Text = "Notification";
			this.notificationPage.Title = "Notification";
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
			this.notifySubjectBox.Size = new System.Drawing.Size(296, 21);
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
			this.notifyBox.Location = new System.Drawing.Point(8, 8);
			this.notifyBox.Name = "notifyBox";
			this.notifyBox.Size = new System.Drawing.Size(99, 17);
			this.notifyBox.TabIndex = 10;
			this.notifyBox.Text = "Notify via email";
			this.notifyBox.UseVisualStyleBackColor = true;
			this.notifyBox.CheckedChanged += new System.EventHandler(this.notifyBox_CheckedChanged);
			// 
			// WebModulePublishCollatedReportWizalog
			// 
			this.AcceptButton = null;
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "WebModulePublishCollatedReportWizalog";
			this.Text = "Publish Collated Report";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.collationReportsPage.ResumeLayout(false);
			this.rangePage.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.relativePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.relativeTimePeriods)).EndInit();
			this.absolutePanel.ResumeLayout(false);
			this.publishPage.ResumeLayout(false);
			this.publishPage.PerformLayout();
			this.permissionsPage.ResumeLayout(false);
			this.singleGroupBox.ResumeLayout(false);
			this.singleGroupBox.PerformLayout();
			this.singleSpecificGroupBox.ResumeLayout(false);
			this.singleSpecificGroupBox.PerformLayout();
			this.singleManagerLevelPanel.ResumeLayout(false);
			this.singleManagerLevelPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.singleRestrictManagerLevelUpDown)).EndInit();
			this.notificationPage.ResumeLayout(false);
			this.notificationPage.PerformLayout();
			this.notifyPanel.ResumeLayout(false);
			this.notifyPanel.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
