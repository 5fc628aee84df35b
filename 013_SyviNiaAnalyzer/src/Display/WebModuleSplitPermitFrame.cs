/*
 * A WinForms frame for choosing how a publish is split and who may access the output. The split is
 * either one output or one per user, manager, group, or per result of a custom expression. Callers
 * set Access and Publish, call PublishStorages or PublishReports to fix the schema context, then
 * Restore to load the settings into the controls, and Commit to write the controls back into the
 * same two objects. The top-level radios run UpdateFlowState, which hides every sub-box and lets
 * UpdatePanelState show the boxes for the current mode. Checkbox, text and combo changes run
 * UpdateGroupBoxState, which only enables or disables controls. The fields schema, schemas and
 * ShowSchemaCombo are shared by layout, validation and the expression dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Organization;
using SyviNia.Loader;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	public class WebModuleSplitPermitFrame : Frame
    {
        /// <summary>
        /// Schema that the custom expression is verified against and that is handed to
        /// QueryKeyDialog; while it is null the custom-expression box stays disabled.
        /// </summary>
        private System.Type schema;
        /// <summary>
        /// Set by PublishStorages and kept in the same order as schemaComboBox items, so a combo
        /// index maps straight to an entry here.
        /// </summary>
        private System.Type[] schemas;
        /// <summary>
        /// True after PublishStorages and false after PublishReports. It decides whether custom
        /// mode shows the schema picker and whether labels say "Storage" or "Report".
        /// </summary>
        public bool ShowSchemaCombo = false;
        /// <summary>
        /// Restore reads this object and Commit writes into it in place, so it must be assigned
        /// before either is called.
        /// </summary>
        private Access access;
        /// <summary>
        /// Paired with access: Restore reads mode, grouping level, subordinate choice, expression
        /// and manager entity from it, and Commit writes them back.
        /// </summary>
        private WebModulePublishSettings publish;
        private bool restoring;
		#region Windows.Forms.Stuff
		private string display = "";
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel customPanel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		private System.Windows.Forms.RadioButton singleRadioButton;
		private System.Windows.Forms.GroupBox singleGroupBox;
		private System.Windows.Forms.RadioButton specificAccessRadio;
		private System.Windows.Forms.RadioButton everybodyRadio;
		private System.Windows.Forms.RadioButton reportOnEachRadioButton;
		private System.Windows.Forms.FlowLayoutPanel specificsFlowLayoutPanel;
		private System.Windows.Forms.RadioButton perUserRadioButton;
		private System.Windows.Forms.RadioButton perManagerRadioButton;
		private System.Windows.Forms.RadioButton perGroupRadioButton;
		private System.Windows.Forms.RadioButton customRadioButton;
		private System.Windows.Forms.GroupBox singleSpecificGroupBox;
		private OrganizationSelectEntityFrame selectSpecificEntityFrame;
		private System.Windows.Forms.CheckBox singleSpecificUsersCheckBox;
		private System.Windows.Forms.CheckBox singleManagerCheckBox;
		private OrganizationSelectEntityFrame singleManagerAttributedSelectedEntityFrame;
		private System.Windows.Forms.Panel singleManagerLevelPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown singleRestrictManagerLevelUpDown;
		private System.Windows.Forms.GroupBox schemaSelectionGroupBox;
		private System.Windows.Forms.GroupBox customGroupBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel expressionPanel;
		private System.Windows.Forms.Button entityButton;
		private System.Windows.Forms.TextBox expressionTextBox;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupGroupBox;
		private System.Windows.Forms.Label perGroupDescriptionLabel;
		private System.Windows.Forms.Panel groupingPanel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox organizationGroupingBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox schemaComboBox;
		private System.Windows.Forms.GroupBox managerGroupBox;
		private System.Windows.Forms.GroupBox perXGroupBox;
		private System.Windows.Forms.GroupBox specificsGroupBox;
		private System.Windows.Forms.Panel manageLevelPanel;
		private System.Windows.Forms.Label manageLevelLabel;
		private System.Windows.Forms.NumericUpDown restrictManagerLevelsBox;
		private System.Windows.Forms.CheckBox managersCheckBox;
		private OrganizationSelectEntityFrame organizationSelectEntityFrame;
		private System.Windows.Forms.CheckBox attributedCheckBox;
		private System.Windows.Forms.CheckBox specificCheckBox;
		private System.Windows.Forms.RadioButton specificAccess2Radio;
		private System.Windows.Forms.RadioButton everybody2Radio;
		private System.Windows.Forms.RadioButton SubordinatesAllRadioButton;
		private System.Windows.Forms.RadioButton subordinatesImmedRadioButton;
		private IContainer components;

		/// <summary>
		/// The grouping combo is filled in GroupAliases order, so its SelectedIndex doubles as an
		/// index into GroupAliases for SelectedGroup, WhatLevel and the stored ModeGroupLevel.
		/// </summary>
		public WebModuleSplitPermitFrame()
		{
			InitializeComponent();

            organizationGroupingBox.Items.Clear();
            foreach (string s in Analyzer.Organization.GroupAliases)
            {
                organizationGroupingBox.Items.Add(s);
            }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Designer layout. The two top-level radios are wired to RadioChanged and the four per-x
		/// radios to MiniRadioChanged. Most checkboxes, the entity frames, the expression text and
		/// the grouping combo go to GroupBoxRadioChanged. attributedCheckBox,
		/// selectSpecificEntityFrame and the two subordinate radios have no handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.customPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.singleRadioButton = new System.Windows.Forms.RadioButton();
			this.singleGroupBox = new System.Windows.Forms.GroupBox();
			this.singleSpecificGroupBox = new System.Windows.Forms.GroupBox();
			this.singleManagerLevelPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.singleRestrictManagerLevelUpDown = new System.Windows.Forms.NumericUpDown();
			this.singleManagerCheckBox = new System.Windows.Forms.CheckBox();
			this.singleManagerAttributedSelectedEntityFrame = new SyviNia.Analyzer.Display.OrganizationSelectEntityFrame();
			this.singleSpecificUsersCheckBox = new System.Windows.Forms.CheckBox();
			this.selectSpecificEntityFrame = new SyviNia.Analyzer.Display.OrganizationSelectEntityFrame();
			this.specificAccessRadio = new System.Windows.Forms.RadioButton();
			this.everybodyRadio = new System.Windows.Forms.RadioButton();
			this.reportOnEachRadioButton = new System.Windows.Forms.RadioButton();
			this.specificsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.perUserRadioButton = new System.Windows.Forms.RadioButton();
			this.perManagerRadioButton = new System.Windows.Forms.RadioButton();
			this.perGroupRadioButton = new System.Windows.Forms.RadioButton();
			this.customRadioButton = new System.Windows.Forms.RadioButton();
			this.schemaSelectionGroupBox = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.schemaComboBox = new System.Windows.Forms.ComboBox();
			this.customGroupBox = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.expressionPanel = new System.Windows.Forms.Panel();
			this.entityButton = new System.Windows.Forms.Button();
			this.expressionTextBox = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.groupGroupBox = new System.Windows.Forms.GroupBox();
			this.perGroupDescriptionLabel = new System.Windows.Forms.Label();
			this.groupingPanel = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.organizationGroupingBox = new System.Windows.Forms.ComboBox();
			this.managerGroupBox = new System.Windows.Forms.GroupBox();
			this.SubordinatesAllRadioButton = new System.Windows.Forms.RadioButton();
			this.subordinatesImmedRadioButton = new System.Windows.Forms.RadioButton();
			this.perXGroupBox = new System.Windows.Forms.GroupBox();
			this.specificsGroupBox = new System.Windows.Forms.GroupBox();
			this.manageLevelPanel = new System.Windows.Forms.Panel();
			this.manageLevelLabel = new System.Windows.Forms.Label();
			this.restrictManagerLevelsBox = new System.Windows.Forms.NumericUpDown();
			this.managersCheckBox = new System.Windows.Forms.CheckBox();
			this.organizationSelectEntityFrame = new SyviNia.Analyzer.Display.OrganizationSelectEntityFrame();
			this.attributedCheckBox = new System.Windows.Forms.CheckBox();
			this.specificCheckBox = new System.Windows.Forms.CheckBox();
			this.specificAccess2Radio = new System.Windows.Forms.RadioButton();
			this.everybody2Radio = new System.Windows.Forms.RadioButton();
			this.customPanel.SuspendLayout();
			this.flowLayoutPanel.SuspendLayout();
			this.singleGroupBox.SuspendLayout();
			this.singleSpecificGroupBox.SuspendLayout();
			this.singleManagerLevelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.singleRestrictManagerLevelUpDown)).BeginInit();
			this.specificsFlowLayoutPanel.SuspendLayout();
			this.schemaSelectionGroupBox.SuspendLayout();
			this.customGroupBox.SuspendLayout();
			this.expressionPanel.SuspendLayout();
			this.groupGroupBox.SuspendLayout();
			this.groupingPanel.SuspendLayout();
			this.managerGroupBox.SuspendLayout();
			this.perXGroupBox.SuspendLayout();
			this.specificsGroupBox.SuspendLayout();
			this.manageLevelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.restrictManagerLevelsBox)).BeginInit();
			this.SuspendLayout();
			// 
			// customPanel
			// 
			this.customPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.customPanel.Controls.Add(this.label2);
			this.customPanel.Location = new System.Drawing.Point(19, 577);
			this.customPanel.Name = "customPanel";
			this.customPanel.Size = new System.Drawing.Size(348, 24);
			this.customPanel.TabIndex = 42;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 21);
			this.label2.TabIndex = 32;
			this.label2.Text = "Expression";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// flowLayoutPanel
			// 
			this.flowLayoutPanel.AutoScroll = true;
			this.flowLayoutPanel.Controls.Add(this.singleRadioButton);
			this.flowLayoutPanel.Controls.Add(this.singleGroupBox);
			this.flowLayoutPanel.Controls.Add(this.reportOnEachRadioButton);
			this.flowLayoutPanel.Controls.Add(this.specificsFlowLayoutPanel);
			this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			this.flowLayoutPanel.Size = new System.Drawing.Size(391, 383);
			this.flowLayoutPanel.TabIndex = 47;
			// 
			// singleRadioButton
			// 
			this.singleRadioButton.AutoSize = true;
			this.flowLayoutPanel.SetFlowBreak(this.singleRadioButton, true);
			this.singleRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.singleRadioButton.Location = new System.Drawing.Point(3, 3);
			this.singleRadioButton.Name = "singleRadioButton";
			this.singleRadioButton.Size = new System.Drawing.Size(104, 17);
			this.singleRadioButton.TabIndex = 0;
			this.singleRadioButton.TabStop = true;
			this.singleRadioButton.Text = "No Separation";
			this.singleRadioButton.UseVisualStyleBackColor = true;
			this.singleRadioButton.CheckedChanged += new System.EventHandler(this.RadioChanged);
			// 
			// singleGroupBox
			// 
			this.singleGroupBox.Controls.Add(this.singleSpecificGroupBox);
			this.singleGroupBox.Controls.Add(this.specificAccessRadio);
			this.singleGroupBox.Controls.Add(this.everybodyRadio);
			this.singleGroupBox.Location = new System.Drawing.Point(3, 26);
			this.singleGroupBox.Name = "singleGroupBox";
			this.singleGroupBox.Size = new System.Drawing.Size(365, 193);
			this.singleGroupBox.TabIndex = 3;
			this.singleGroupBox.TabStop = false;
			this.singleGroupBox.Text = "Permissions";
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
			this.singleSpecificGroupBox.Size = new System.Drawing.Size(332, 133);
			this.singleSpecificGroupBox.TabIndex = 57;
			this.singleSpecificGroupBox.TabStop = false;
			// 
			// singleManagerLevelPanel
			// 
			this.singleManagerLevelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.singleManagerLevelPanel.Controls.Add(this.label1);
			this.singleManagerLevelPanel.Controls.Add(this.singleRestrictManagerLevelUpDown);
			this.singleManagerLevelPanel.Location = new System.Drawing.Point(37, 99);
			this.singleManagerLevelPanel.Name = "singleManagerLevelPanel";
			this.singleManagerLevelPanel.Size = new System.Drawing.Size(288, 24);
			this.singleManagerLevelPanel.TabIndex = 61;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(199, 13);
			this.label1.TabIndex = 78;
			this.label1.Text = "How many Manager levels have access?";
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
			this.singleRestrictManagerLevelUpDown.Size = new System.Drawing.Size(38, 21);
			this.singleRestrictManagerLevelUpDown.TabIndex = 17;
			this.singleRestrictManagerLevelUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// singleManagerCheckBox
			// 
			this.singleManagerCheckBox.Location = new System.Drawing.Point(3, 55);
			this.singleManagerCheckBox.Name = "singleManagerCheckBox";
			this.singleManagerCheckBox.Size = new System.Drawing.Size(319, 17);
			this.singleManagerCheckBox.TabIndex = 60;
			this.singleManagerCheckBox.Text = "Managers of specific users or groups";
			this.singleManagerCheckBox.UseVisualStyleBackColor = true;
			this.singleManagerCheckBox.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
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
			this.singleManagerAttributedSelectedEntityFrame.Location = new System.Drawing.Point(23, 73);
			this.singleManagerAttributedSelectedEntityFrame.Name = "singleManagerAttributedSelectedEntityFrame";
			this.singleManagerAttributedSelectedEntityFrame.Size = new System.Drawing.Size(302, 22);
			this.singleManagerAttributedSelectedEntityFrame.TabIndex = 59;
			this.singleManagerAttributedSelectedEntityFrame.EntitiesChanged += new System.EventHandler(this.GroupBoxRadioChanged);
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
			this.singleSpecificUsersCheckBox.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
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
			this.selectSpecificEntityFrame.Size = new System.Drawing.Size(302, 32);
			this.selectSpecificEntityFrame.TabIndex = 57;
			// 
			// specificAccessRadio
			// 
			this.specificAccessRadio.AutoSize = true;
			this.specificAccessRadio.Location = new System.Drawing.Point(15, 40);
			this.specificAccessRadio.Name = "specificAccessRadio";
			this.specificAccessRadio.Size = new System.Drawing.Size(54, 17);
			this.specificAccessRadio.TabIndex = 55;
			this.specificAccessRadio.Text = "Select";
			this.specificAccessRadio.UseVisualStyleBackColor = true;
			this.specificAccessRadio.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// everybodyRadio
			// 
			this.everybodyRadio.AutoSize = true;
			this.everybodyRadio.Checked = true;
			this.everybodyRadio.Location = new System.Drawing.Point(15, 18);
			this.everybodyRadio.Name = "everybodyRadio";
			this.everybodyRadio.Size = new System.Drawing.Size(77, 17);
			this.everybodyRadio.TabIndex = 54;
			this.everybodyRadio.TabStop = true;
			this.everybodyRadio.Text = "Everybody";
			this.everybodyRadio.UseVisualStyleBackColor = true;
			this.everybodyRadio.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// reportOnEachRadioButton
			// 
			this.reportOnEachRadioButton.AutoSize = true;
			this.flowLayoutPanel.SetFlowBreak(this.reportOnEachRadioButton, true);
			this.reportOnEachRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.reportOnEachRadioButton.Location = new System.Drawing.Point(3, 225);
			this.reportOnEachRadioButton.Name = "reportOnEachRadioButton";
			this.reportOnEachRadioButton.Size = new System.Drawing.Size(125, 17);
			this.reportOnEachRadioButton.TabIndex = 2;
			this.reportOnEachRadioButton.TabStop = true;
			this.reportOnEachRadioButton.Text = "Report for each ...";
			this.reportOnEachRadioButton.UseVisualStyleBackColor = true;
			this.reportOnEachRadioButton.CheckedChanged += new System.EventHandler(this.RadioChanged);
			// 
			// specificsFlowLayoutPanel
			// 
			this.specificsFlowLayoutPanel.Controls.Add(this.perUserRadioButton);
			this.specificsFlowLayoutPanel.Controls.Add(this.perManagerRadioButton);
			this.specificsFlowLayoutPanel.Controls.Add(this.perGroupRadioButton);
			this.specificsFlowLayoutPanel.Controls.Add(this.customRadioButton);
			this.specificsFlowLayoutPanel.Controls.Add(this.schemaSelectionGroupBox);
			this.specificsFlowLayoutPanel.Controls.Add(this.customGroupBox);
			this.specificsFlowLayoutPanel.Controls.Add(this.groupGroupBox);
			this.specificsFlowLayoutPanel.Controls.Add(this.managerGroupBox);
			this.specificsFlowLayoutPanel.Controls.Add(this.perXGroupBox);
			this.specificsFlowLayoutPanel.Location = new System.Drawing.Point(3, 248);
			this.specificsFlowLayoutPanel.Name = "specificsFlowLayoutPanel";
			this.specificsFlowLayoutPanel.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.specificsFlowLayoutPanel.Size = new System.Drawing.Size(365, 523);
			this.specificsFlowLayoutPanel.TabIndex = 73;
			// 
			// perUserRadioButton
			// 
			this.perUserRadioButton.AutoSize = true;
			this.perUserRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.perUserRadioButton.Location = new System.Drawing.Point(13, 3);
			this.perUserRadioButton.Name = "perUserRadioButton";
			this.perUserRadioButton.Size = new System.Drawing.Size(51, 17);
			this.perUserRadioButton.TabIndex = 72;
			this.perUserRadioButton.TabStop = true;
			this.perUserRadioButton.Text = "User";
			this.perUserRadioButton.UseVisualStyleBackColor = true;
			this.perUserRadioButton.CheckedChanged += new System.EventHandler(this.MiniRadioChanged);
			// 
			// perManagerRadioButton
			// 
			this.perManagerRadioButton.AutoSize = true;
			this.perManagerRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.perManagerRadioButton.Location = new System.Drawing.Point(70, 3);
			this.perManagerRadioButton.Name = "perManagerRadioButton";
			this.perManagerRadioButton.Size = new System.Drawing.Size(75, 17);
			this.perManagerRadioButton.TabIndex = 73;
			this.perManagerRadioButton.TabStop = true;
			this.perManagerRadioButton.Text = "Manager";
			this.perManagerRadioButton.UseVisualStyleBackColor = true;
			this.perManagerRadioButton.CheckedChanged += new System.EventHandler(this.MiniRadioChanged);
			// 
			// perGroupRadioButton
			// 
			this.perGroupRadioButton.AutoSize = true;
			this.perGroupRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.perGroupRadioButton.Location = new System.Drawing.Point(151, 3);
			this.perGroupRadioButton.Name = "perGroupRadioButton";
			this.perGroupRadioButton.Size = new System.Drawing.Size(59, 17);
			this.perGroupRadioButton.TabIndex = 74;
			this.perGroupRadioButton.TabStop = true;
			this.perGroupRadioButton.Text = "Group";
			this.perGroupRadioButton.UseVisualStyleBackColor = true;
			this.perGroupRadioButton.CheckedChanged += new System.EventHandler(this.MiniRadioChanged);
			// 
			// customRadioButton
			// 
			this.customRadioButton.AutoSize = true;
			this.specificsFlowLayoutPanel.SetFlowBreak(this.customRadioButton, true);
			this.customRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.customRadioButton.Location = new System.Drawing.Point(216, 3);
			this.customRadioButton.Name = "customRadioButton";
			this.customRadioButton.Size = new System.Drawing.Size(57, 17);
			this.customRadioButton.TabIndex = 75;
			this.customRadioButton.TabStop = true;
			this.customRadioButton.Text = "Other";
			this.customRadioButton.UseVisualStyleBackColor = true;
			this.customRadioButton.CheckedChanged += new System.EventHandler(this.MiniRadioChanged);
			// 
			// schemaSelectionGroupBox
			// 
			this.schemaSelectionGroupBox.Controls.Add(this.label3);
			this.schemaSelectionGroupBox.Controls.Add(this.schemaComboBox);
			this.schemaSelectionGroupBox.Location = new System.Drawing.Point(13, 26);
			this.schemaSelectionGroupBox.Name = "schemaSelectionGroupBox";
			this.schemaSelectionGroupBox.Size = new System.Drawing.Size(347, 49);
			this.schemaSelectionGroupBox.TabIndex = 76;
			this.schemaSelectionGroupBox.TabStop = false;
			this.schemaSelectionGroupBox.Text = "Select a Schema";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(15, 23);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(44, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Schema";
			// 
			// schemaComboBox
			// 
			this.schemaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.schemaComboBox.FormattingEnabled = true;
			this.schemaComboBox.Location = new System.Drawing.Point(63, 20);
			this.schemaComboBox.Name = "schemaComboBox";
			this.schemaComboBox.Size = new System.Drawing.Size(275, 21);
			this.schemaComboBox.TabIndex = 0;
			this.schemaComboBox.SelectedIndexChanged += new System.EventHandler(this.schemaComboBox_SelectedIndexChanged);
			// 
			// customGroupBox
			// 
			this.customGroupBox.Controls.Add(this.label9);
			this.customGroupBox.Controls.Add(this.expressionPanel);
			this.customGroupBox.Location = new System.Drawing.Point(13, 81);
			this.customGroupBox.Name = "customGroupBox";
			this.customGroupBox.Size = new System.Drawing.Size(350, 79);
			this.customGroupBox.TabIndex = 81;
			this.customGroupBox.TabStop = false;
			this.customGroupBox.Text = "Select a field to separate the report on";
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 7F);
			this.label9.Location = new System.Drawing.Point(15, 17);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(325, 29);
			this.label9.TabIndex = 66;
			this.label9.Text = "Ensure that the expression\'s results match User or Group attributes on the Organi" +
                "zation screen.";
			// 
			// expressionPanel
			// 
			this.expressionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.expressionPanel.Controls.Add(this.entityButton);
			this.expressionPanel.Controls.Add(this.expressionTextBox);
			this.expressionPanel.Controls.Add(this.label10);
			this.expressionPanel.Location = new System.Drawing.Point(15, 49);
			this.expressionPanel.Name = "expressionPanel";
			this.expressionPanel.Size = new System.Drawing.Size(322, 24);
			this.expressionPanel.TabIndex = 64;
			// 
			// entityButton
			// 
			this.entityButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.entityButton.Location = new System.Drawing.Point(290, 0);
			this.entityButton.Name = "entityButton";
			this.entityButton.Size = new System.Drawing.Size(29, 22);
			this.entityButton.TabIndex = 34;
			this.entityButton.Text = "...";
			this.entityButton.UseVisualStyleBackColor = true;
			this.entityButton.Click += new System.EventHandler(this.entityButton_Click);
			// 
			// expressionTextBox
			// 
			this.expressionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.expressionTextBox.Location = new System.Drawing.Point(69, 1);
			this.expressionTextBox.Name = "expressionTextBox";
			this.expressionTextBox.ReadOnly = true;
			this.expressionTextBox.Size = new System.Drawing.Size(220, 21);
			this.expressionTextBox.TabIndex = 33;
			this.expressionTextBox.TextChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(0, 0);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(72, 21);
			this.label10.TabIndex = 32;
			this.label10.Text = "Expression";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupGroupBox
			// 
			this.groupGroupBox.Controls.Add(this.perGroupDescriptionLabel);
			this.groupGroupBox.Controls.Add(this.groupingPanel);
			this.groupGroupBox.Location = new System.Drawing.Point(13, 166);
			this.groupGroupBox.Name = "groupGroupBox";
			this.groupGroupBox.Size = new System.Drawing.Size(350, 60);
			this.groupGroupBox.TabIndex = 82;
			this.groupGroupBox.TabStop = false;
			this.groupGroupBox.Text = "Select a group to report on";
			// 
			// perGroupDescriptionLabel
			// 
			this.perGroupDescriptionLabel.AutoSize = true;
			this.perGroupDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.perGroupDescriptionLabel.Location = new System.Drawing.Point(15, 17);
			this.perGroupDescriptionLabel.Name = "perGroupDescriptionLabel";
			this.perGroupDescriptionLabel.Size = new System.Drawing.Size(327, 12);
			this.perGroupDescriptionLabel.TabIndex = 47;
			this.perGroupDescriptionLabel.Text = "The content of each report will be restricted to just that group\'s activity.";
			// 
			// groupingPanel
			// 
			this.groupingPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupingPanel.Controls.Add(this.label4);
			this.groupingPanel.Controls.Add(this.organizationGroupingBox);
			this.groupingPanel.Location = new System.Drawing.Point(15, 33);
			this.groupingPanel.Name = "groupingPanel";
			this.groupingPanel.Size = new System.Drawing.Size(325, 24);
			this.groupingPanel.TabIndex = 46;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 21);
			this.label4.TabIndex = 36;
			this.label4.Text = "Grouping";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// organizationGroupingBox
			// 
			this.organizationGroupingBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.organizationGroupingBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.organizationGroupingBox.FormattingEnabled = true;
			this.organizationGroupingBox.Location = new System.Drawing.Point(80, 0);
			this.organizationGroupingBox.Name = "organizationGroupingBox";
			this.organizationGroupingBox.Size = new System.Drawing.Size(242, 21);
			this.organizationGroupingBox.TabIndex = 35;
			this.organizationGroupingBox.SelectedIndexChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// managerGroupBox
			// 
			this.managerGroupBox.Controls.Add(this.SubordinatesAllRadioButton);
			this.managerGroupBox.Controls.Add(this.subordinatesImmedRadioButton);
			this.managerGroupBox.Location = new System.Drawing.Point(13, 232);
			this.managerGroupBox.Name = "managerGroupBox";
			this.managerGroupBox.Size = new System.Drawing.Size(350, 68);
			this.managerGroupBox.TabIndex = 84;
			this.managerGroupBox.TabStop = false;
			this.managerGroupBox.Text = "Based on";
			// 
			// SubordinatesAllRadioButton
			// 
			this.SubordinatesAllRadioButton.AutoSize = true;
			this.SubordinatesAllRadioButton.Location = new System.Drawing.Point(18, 42);
			this.SubordinatesAllRadioButton.Name = "SubordinatesAllRadioButton";
			this.SubordinatesAllRadioButton.Size = new System.Drawing.Size(105, 17);
			this.SubordinatesAllRadioButton.TabIndex = 59;
			this.SubordinatesAllRadioButton.Text = "All subordinates.";
			this.SubordinatesAllRadioButton.UseVisualStyleBackColor = true;
			// 
			// subordinatesImmedRadioButton
			// 
			this.subordinatesImmedRadioButton.AutoSize = true;
			this.subordinatesImmedRadioButton.Checked = true;
			this.subordinatesImmedRadioButton.Location = new System.Drawing.Point(18, 20);
			this.subordinatesImmedRadioButton.Name = "subordinatesImmedRadioButton";
			this.subordinatesImmedRadioButton.Size = new System.Drawing.Size(167, 17);
			this.subordinatesImmedRadioButton.TabIndex = 58;
			this.subordinatesImmedRadioButton.TabStop = true;
			this.subordinatesImmedRadioButton.Text = "Immediate subordinates only.";
			this.subordinatesImmedRadioButton.UseVisualStyleBackColor = true;
			// 
			// perXGroupBox
			// 
			this.perXGroupBox.Controls.Add(this.specificsGroupBox);
			this.perXGroupBox.Controls.Add(this.specificAccess2Radio);
			this.perXGroupBox.Controls.Add(this.everybody2Radio);
			this.perXGroupBox.Location = new System.Drawing.Point(13, 306);
			this.perXGroupBox.Name = "perXGroupBox";
			this.perXGroupBox.Size = new System.Drawing.Size(350, 201);
			this.perXGroupBox.TabIndex = 85;
			this.perXGroupBox.TabStop = false;
			this.perXGroupBox.Text = "Permissions";
			// 
			// specificsGroupBox
			// 
			this.specificsGroupBox.Controls.Add(this.manageLevelPanel);
			this.specificsGroupBox.Controls.Add(this.managersCheckBox);
			this.specificsGroupBox.Controls.Add(this.organizationSelectEntityFrame);
			this.specificsGroupBox.Controls.Add(this.attributedCheckBox);
			this.specificsGroupBox.Controls.Add(this.specificCheckBox);
			this.specificsGroupBox.Location = new System.Drawing.Point(28, 55);
			this.specificsGroupBox.Name = "specificsGroupBox";
			this.specificsGroupBox.Size = new System.Drawing.Size(316, 140);
			this.specificsGroupBox.TabIndex = 58;
			this.specificsGroupBox.TabStop = false;
			// 
			// manageLevelPanel
			// 
			this.manageLevelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.manageLevelPanel.Controls.Add(this.manageLevelLabel);
			this.manageLevelPanel.Controls.Add(this.restrictManagerLevelsBox);
			this.manageLevelPanel.Location = new System.Drawing.Point(24, 64);
			this.manageLevelPanel.Name = "manageLevelPanel";
			this.manageLevelPanel.Size = new System.Drawing.Size(280, 24);
			this.manageLevelPanel.TabIndex = 57;
			// 
			// manageLevelLabel
			// 
			this.manageLevelLabel.AutoSize = true;
			this.manageLevelLabel.Location = new System.Drawing.Point(3, 4);
			this.manageLevelLabel.Name = "manageLevelLabel";
			this.manageLevelLabel.Size = new System.Drawing.Size(199, 13);
			this.manageLevelLabel.TabIndex = 78;
			this.manageLevelLabel.Text = "How many Manager levels have access?";
			// 
			// restrictManagerLevelsBox
			// 
			this.restrictManagerLevelsBox.Location = new System.Drawing.Point(239, 2);
			this.restrictManagerLevelsBox.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.restrictManagerLevelsBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.restrictManagerLevelsBox.Name = "restrictManagerLevelsBox";
			this.restrictManagerLevelsBox.Size = new System.Drawing.Size(38, 21);
			this.restrictManagerLevelsBox.TabIndex = 17;
			this.restrictManagerLevelsBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// managersCheckBox
			// 
			this.managersCheckBox.Location = new System.Drawing.Point(6, 34);
			this.managersCheckBox.Name = "managersCheckBox";
			this.managersCheckBox.Size = new System.Drawing.Size(308, 31);
			this.managersCheckBox.TabIndex = 56;
			this.managersCheckBox.Text = "Allow only managers of each Group access";
			this.managersCheckBox.UseVisualStyleBackColor = true;
			this.managersCheckBox.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// organizationSelectEntityFrame
			// 
			this.organizationSelectEntityFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.organizationSelectEntityFrame.BackColor = System.Drawing.Color.Transparent;
			this.organizationSelectEntityFrame.Entities = new string[] {
        ""};
			this.organizationSelectEntityFrame.Flags = SyviNia.Analyzer.Display.OrganizationBrowseFlags.Multiselect;
			this.organizationSelectEntityFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.organizationSelectEntityFrame.Location = new System.Drawing.Point(29, 112);
			this.organizationSelectEntityFrame.Name = "organizationSelectEntityFrame";
			this.organizationSelectEntityFrame.Size = new System.Drawing.Size(280, 22);
			this.organizationSelectEntityFrame.TabIndex = 55;
			// 
			// attributedCheckBox
			// 
			this.attributedCheckBox.AutoSize = true;
			this.attributedCheckBox.Location = new System.Drawing.Point(6, 11);
			this.attributedCheckBox.Name = "attributedCheckBox";
			this.attributedCheckBox.Size = new System.Drawing.Size(144, 17);
			this.attributedCheckBox.TabIndex = 54;
			this.attributedCheckBox.Text = "Allow each Group access";
			this.attributedCheckBox.UseVisualStyleBackColor = true;
			// 
			// specificCheckBox
			// 
			this.specificCheckBox.AutoSize = true;
			this.specificCheckBox.Location = new System.Drawing.Point(6, 94);
			this.specificCheckBox.Name = "specificCheckBox";
			this.specificCheckBox.Size = new System.Drawing.Size(133, 17);
			this.specificCheckBox.TabIndex = 53;
			this.specificCheckBox.Text = "Allow others to access";
			this.specificCheckBox.UseVisualStyleBackColor = true;
			this.specificCheckBox.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// specificAccess2Radio
			// 
			this.specificAccess2Radio.AutoSize = true;
			this.specificAccess2Radio.Location = new System.Drawing.Point(15, 40);
			this.specificAccess2Radio.Name = "specificAccess2Radio";
			this.specificAccess2Radio.Size = new System.Drawing.Size(54, 17);
			this.specificAccess2Radio.TabIndex = 57;
			this.specificAccess2Radio.Text = "Select";
			this.specificAccess2Radio.UseVisualStyleBackColor = true;
			this.specificAccess2Radio.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// everybody2Radio
			// 
			this.everybody2Radio.AutoSize = true;
			this.everybody2Radio.Checked = true;
			this.everybody2Radio.Location = new System.Drawing.Point(15, 18);
			this.everybody2Radio.Name = "everybody2Radio";
			this.everybody2Radio.Size = new System.Drawing.Size(77, 17);
			this.everybody2Radio.TabIndex = 56;
			this.everybody2Radio.TabStop = true;
			this.everybody2Radio.Text = "Everybody";
			this.everybody2Radio.UseVisualStyleBackColor = true;
			this.everybody2Radio.CheckedChanged += new System.EventHandler(this.GroupBoxRadioChanged);
			// 
			// WebModuleSplitPermitFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.flowLayoutPanel);
			this.Controls.Add(this.customPanel);
			this.Name = "WebModuleSplitPermitFrame";
			this.Size = new System.Drawing.Size(391, 383);
			this.customPanel.ResumeLayout(false);
			this.flowLayoutPanel.ResumeLayout(false);
			this.flowLayoutPanel.PerformLayout();
			this.singleGroupBox.ResumeLayout(false);
			this.singleGroupBox.PerformLayout();
			this.singleSpecificGroupBox.ResumeLayout(false);
			this.singleSpecificGroupBox.PerformLayout();
			this.singleManagerLevelPanel.ResumeLayout(false);
			this.singleManagerLevelPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.singleRestrictManagerLevelUpDown)).EndInit();
			this.specificsFlowLayoutPanel.ResumeLayout(false);
			this.specificsFlowLayoutPanel.PerformLayout();
			this.schemaSelectionGroupBox.ResumeLayout(false);
			this.schemaSelectionGroupBox.PerformLayout();
			this.customGroupBox.ResumeLayout(false);
			this.expressionPanel.ResumeLayout(false);
			this.expressionPanel.PerformLayout();
			this.groupGroupBox.ResumeLayout(false);
			this.groupGroupBox.PerformLayout();
			this.groupingPanel.ResumeLayout(false);
			this.managerGroupBox.ResumeLayout(false);
			this.managerGroupBox.PerformLayout();
			this.perXGroupBox.ResumeLayout(false);
			this.perXGroupBox.PerformLayout();
			this.specificsGroupBox.ResumeLayout(false);
			this.specificsGroupBox.PerformLayout();
			this.manageLevelPanel.ResumeLayout(false);
			this.manageLevelPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.restrictManagerLevelsBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

        /// <summary>
        /// Switches the frame into storage mode and loads the schema picker. With a null or empty
        /// array the schema is cleared. With one type it is picked at once. With several, any
        /// schema already held is kept only if its name is in the list.
        /// </summary>
        public void PublishStorages(System.Type[] value)
        {
            this.schemas = value;
            this.ShowSchemaCombo = true;
            this.schemaComboBox.Items.Clear();
            // The top-level label changes so the choice reads as storages rather than reports.
            this.reportOnEachRadioButton.Text = "Storages for each...";
            if (this.schemas == null || this.schemas.Length == 0)
            {
                this.schema = null;
            }
            else
            {
                foreach (Type t in this.schemas)
                {
                    string s = Info.GetSchemaName(t);
                    this.schemaComboBox.Items.Add(s);
                }

                // Example: a one-element array sets schema to that type, and the block below
                // selects index 0 in the combo.
                if (this.schemas.Length == 1)
                {
                    this.schema = this.schemas[0];
                }

                // Setting SelectedIndex raises schemaComboBox_SelectedIndexChanged, which
                // reassigns schema from schemas at that index. A schema whose name is not in the
                // list, for example one left from PublishReports, is dropped.
                if (this.schema != null)
                {
                    int index = this.schemaComboBox.Items.IndexOf(Info.GetSchemaName(this.schema));
                    if (index > -1)
                    {
                        this.schemaComboBox.SelectedIndex = index;
                    }
                    else
                    {
                        this.schema = null;
                    }
                }
            }
        }

        /// <summary>
        /// Report mode: one fixed schema and no picker. schemas is left as it was.
        /// </summary>
        public void PublishReports(System.Type value)
        {
            this.schema = value;
            this.ShowSchemaCombo = false;
        }

	    public Access Access
	    {
	        get { return this.access; }
	        set { this.access = value; }
	    }
	    public WebModulePublishSettings Publish
	    {
	        get { return this.publish; }
	        set { this.publish = value; }
	    }

        /// <summary>
        /// Runs for both the radio that turns off and the one that turns on, so one switch lays out
        /// the panel twice.
        /// </summary>
        private void MiniRadioChanged(object sender, EventArgs e)
        {
            this.UpdatePanelState();
        }

        /// <summary>
        /// Only ever shows boxes; hiding them is left to UpdateFlowState, and to the reset at the
        /// top of the report-each branch. Example panel heights: user 238, manager 310, group 305,
        /// custom 325, or 400 when the schema picker is visible. If neither top-level radio is
        /// checked nothing changes.
        /// </summary>
        private void UpdatePanelState()
        {
            if (this.singleRadioButton.Checked)
            {
                this.singleGroupBox.Visible = true;
                this.UpdateGroupBoxState();
            }
            else if (this.reportOnEachRadioButton.Checked)
            {
               this.specificsFlowLayoutPanel.Visible = true;

                this.perXGroupBox.Visible = true;
                this.schemaSelectionGroupBox.Visible = false;
                this.groupGroupBox.Visible = false;
                this.customGroupBox.Visible = false;
                this.managerGroupBox.Visible = false;

                if (this.perUserRadioButton.Checked)
                {
                    this.specificsFlowLayoutPanel.Height = 238;
                }
                else if (this.perManagerRadioButton.Checked)
                {
                    this.managerGroupBox.Visible = true;
                    this.specificsFlowLayoutPanel.Height = 310;
                }
                else if (this.perGroupRadioButton.Checked)
                {
                    this.groupGroupBox.Visible = true;
                    this.schemaSelectionGroupBox.Visible = false;
                    this.specificsFlowLayoutPanel.Height = 305;
                }
                else if (this.customRadioButton.Checked)
                {
                    this.schemaSelectionGroupBox.Visible = this.ShowSchemaCombo;
                    this.customGroupBox.Visible = true;
                    int height = 325;
                    if (schemaSelectionGroupBox.Visible) height += 75;
                    this.specificsFlowLayoutPanel.Height = height;
                }
                else
                {
                    // Reached when no per-x radio is checked, as just after "Report for each" is
                    // first chosen. perManager is unchecked here, so perUser becomes checked,
                    // which raises MiniRadioChanged and lays the panel out for user mode.
                    this.perUserRadioButton.Checked = !this.perManagerRadioButton.Checked;
                }

				// Word put into the permission labels; for example, storage mode with Group gives
				// "Allow others to access the Storages".
				string where = "Report";
				if (this.ShowSchemaCombo) where = "Storage";

                if (this.perUserRadioButton.Checked)
                {
                    this.attributedCheckBox.Text = "Allow each User access to their " + where;
                    this.managersCheckBox.Text   = "Allow only managers of each User access to their User\'s " + where;
                    this.specificCheckBox.Text   = "Allow others to access the " + where + "s";
                }
                else if (this.perManagerRadioButton.Checked)
                {
                    this.attributedCheckBox.Text = "Allow each Manager access to their " + where;
                    this.managersCheckBox.Text   = "Allow only managers of each Manager access to their Manager\'s " + where;
                    this.specificCheckBox.Text   = "Allow others to access the " + where + "s";
                }
                else if (this.perGroupRadioButton.Checked)
                {
                    this.attributedCheckBox.Text = "Allow each Group access to their " + where;
                    this.managersCheckBox.Text   = "Allow only managers of each Group access to their Group\'s " + where;
                    this.specificCheckBox.Text   = "Allow others to access the " + where + "s";
                }
                else if (this.customRadioButton.Checked)
                {
                    this.attributedCheckBox.Text = "Allow each User or Group access to their " + where;
                    this.managersCheckBox.Text   = "Allow only managers of each User or Group access to their User or Group\'s " + where;
                    this.specificCheckBox.Text   = "Allow others to access the " + where + "s";
                }

                this.UpdateGroupBoxState();
            }
        }

        private void GroupBoxRadioChanged(object sender, EventArgs e)
        {
            this.UpdateGroupBoxState();
        }

        /// <summary>
        /// Sets enabled state only, from the current mode and checkboxes. In single mode the
        /// manager-level row also needs a non-empty manager entity. In report-each mode the
        /// permission box depends on the split: always on for user and manager, and for group only
        /// once a grouping is chosen.
        /// </summary>
        private void UpdateGroupBoxState()
        {
            if (this.singleRadioButton.Checked)
            {
                this.singleSpecificGroupBox.Enabled = this.specificAccessRadio.Checked;
                this.selectSpecificEntityFrame.Enabled = this.singleSpecificUsersCheckBox.Checked;
                this.singleManagerAttributedSelectedEntityFrame.Enabled = this.singleManagerCheckBox.Checked;
                this.singleManagerLevelPanel.Enabled = (this.singleManagerCheckBox.Checked && (this.singleManagerAttributedSelectedEntityFrame.EntityBoxText() != null &&
                    this.singleManagerAttributedSelectedEntityFrame.EntityBoxText() != ""));
            }
            else if (this.reportOnEachRadioButton.Checked)
            {
                this.specificsGroupBox.Enabled = this.specificAccess2Radio.Checked;
                this.manageLevelPanel.Enabled = this.managersCheckBox.Checked;
                this.organizationSelectEntityFrame.Enabled = this.specificCheckBox.Checked;

                if (this.perUserRadioButton.Checked || this.perManagerRadioButton.Checked)
                {
                    this.perXGroupBox.Enabled = true;
                }
                else if (this.perGroupRadioButton.Checked)
                {
                    this.perXGroupBox.Enabled = organizationGroupingBox.SelectedIndex > -1;
                }
                else if (this.customRadioButton.Checked)
                {
                    // Example: with schema null the custom box is disabled, and so is the
                    // permission box, even when an expression is present.
                    this.customGroupBox.Enabled = (this.schema != null);
                    this.perXGroupBox.Enabled = this.expressionTextBox.Text != "" && customGroupBox.Enabled;
                }
                    
            }
        }

        private void RadioChanged(object sender, EventArgs e)
        {
            this.UpdateFlowState();
        }

        /// <summary>
        /// Public so a host can rebuild the layout after changing the mode from outside; it resets
        /// every sub-box to hidden before UpdatePanelState re-shows the right ones.
        /// </summary>
        public void UpdateFlowState()
        {
            // The single-mode box is hidden like the others, and UpdatePanelState shows it again
            // when single mode is checked.
            this.singleGroupBox.Visible = false;
            this.schemaSelectionGroupBox.Visible = false;
            this.specificsFlowLayoutPanel.Visible = false;
            this.perXGroupBox.Visible = false;
            this.groupGroupBox.Visible = false;
            this.customGroupBox.Visible = false;
            this.managerGroupBox.Visible = false;
            
            UpdatePanelState();
        }

        /// <summary>
        /// Expects a grouping to be selected, because index -1 is not a valid GroupAliases
        /// position; ValidateGroup checks this first.
        /// </summary>
        public string SelectedGroup()
        {
            return Analyzer.Organization.GroupAliases[organizationGroupingBox.SelectedIndex];
        }

        /// <summary>
        /// True only in per-group mode with a grouping chosen whose alias is found and has at least
        /// one entry; every other mode returns false.
        /// </summary>
        public bool ValidateGroup()
        {
            if (this.perGroupRadioButton.Checked && this.organizationGroupingBox.SelectedIndex > -1)
            {
                Alias a = Analyzer.Aliases.Find(this.SelectedGroup());
                if (a != null && a.Entries.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single is checked first. Otherwise the per-x radios decide, and if none of them is
        /// checked the call throws, so Commit stops before writing anything.
        /// </summary>
        public PublishMode WhatsTheSelectedMode()
        {
            if (this.singleRadioButton.Checked)
            {
                return PublishMode.Single;
            }
            else if (this.perUserRadioButton.Checked)
            {
                return PublishMode.PerUser;
            }
            else if (this.perGroupRadioButton.Checked)
            {
                return PublishMode.PerGroup;
            }
            else if (this.customRadioButton.Checked)
            {
                return PublishMode.Custom;
            }
            else if (this.perManagerRadioButton.Checked)
            {
                return PublishMode.PerManager;
            }
            else
            {
                throw new InvalidOperationException("Invalid publish mode selected");
            }
        }

        /// <summary>
        /// Index into GroupAliases, or -1 when no grouping is selected.
        /// </summary>
        public int WhatLevel()
        {
            return this.organizationGroupingBox.SelectedIndex;
        }

        /// <summary>
        /// Parses the expression text and verifies it against the current schema. Any exception
        /// from either step is swallowed and reported as false.
        /// </summary>
        public bool IsCustomExpressionValid()
        {
            try
            {
                FunctionParser.Verify(FunctionParser.Parse(this.expressionTextBox.Text), this.schema);
                return true;
            }
            catch
            {
                // do nothing
            }
            return false;
        }

        /// <summary>
        /// Checking the radios below raises their change handlers, so the layout follows the stored
        /// mode. For per-x modes "Report for each" is checked first, which briefly defaults to User
        /// (see UpdatePanelState), before the stored per-x radio is checked.
        /// </summary>
        public void Restore()
        {
            this.restoring = true;

            switch (publish.Mode)
            {
                case PublishMode.Single:
                    this.singleRadioButton.Checked = true;
                    break;
                case PublishMode.PerUser:
                    this.reportOnEachRadioButton.Checked = true;
                    this.perUserRadioButton.Checked = true;
                    break;
                case PublishMode.PerGroup:
                    this.reportOnEachRadioButton.Checked = true;
                    this.perGroupRadioButton.Checked = true;
                    break;
                case PublishMode.Custom:
                    this.reportOnEachRadioButton.Checked = true;
                    this.customRadioButton.Checked = true;
                    break;
                case PublishMode.PerManager:
                    this.reportOnEachRadioButton.Checked = true;
                    this.perManagerRadioButton.Checked = true;
                    break;
                default:
                    this.singleRadioButton.Checked = true;
                    break;
            }

            // Only the controls of the restored mode get stored values; the other mode's entity
            // frame is reset to a single blank entry, as the designer sets it.
            if (singleRadioButton.Checked)
            {
                this.everybodyRadio.Checked = access.Everybody;
                this.specificAccessRadio.Checked = !access.Everybody;

                this.singleSpecificUsersCheckBox.Checked = access.Specific;
                this.selectSpecificEntityFrame.Entities = access.SpecificEntities;
                this.organizationSelectEntityFrame.Entities = new string[] { "" };

                this.singleManagerAttributedSelectedEntityFrame.Entities = new string[] { publish.Attributed };
                // Whether managers are selected is not stored on its own: it is derived from a
                // non-empty stored manager entity.
                this.singleManagerCheckBox.Checked = this.singleManagerAttributedSelectedEntityFrame.EntityBoxText() != "";
                // Stored levels of 0 or less appear as 1, the up-down's minimum.
                this.singleRestrictManagerLevelUpDown.Value = access.ManagerLevelRestriction > 0 ? access.ManagerLevelRestriction : 1;
            }
            else
            {
                // Indexes beyond the list are skipped. A stored -1, written by Commit when nothing
                // was selected, passes the check and leaves the combo with no selection.
                if (publish.ModeGroupLevel < this.organizationGroupingBox.Items.Count)
                {
                    this.organizationGroupingBox.SelectedIndex = publish.ModeGroupLevel;
                }

                this.subordinatesImmedRadioButton.Checked = publish.ImmediateSubordinates;
                this.SubordinatesAllRadioButton.Checked = !this.subordinatesImmedRadioButton.Checked;

                // A null expression shows as empty text; Commit turns empty text back into null.
                if (publish.CustomExpression != null)
                {
                    this.expressionTextBox.Text = publish.CustomExpression;
                }
                else
                {
                    this.expressionTextBox.Text = "";
                }

                this.everybody2Radio.Checked = access.Everybody;
                this.specificAccess2Radio.Checked = !access.Everybody;

                this.attributedCheckBox.Checked = access.Attributed;
                this.specificCheckBox.Checked = access.Specific;
                this.organizationSelectEntityFrame.Entities = access.SpecificEntities;
                this.selectSpecificEntityFrame.Entities = new string[] { "" };

                this.managersCheckBox.Checked = access.Managers;
                this.restrictManagerLevelsBox.Value = access.ManagerLevelRestriction > 0 ? 
                    access.ManagerLevelRestriction : 1;
            }

            this.restoring = false;
        }

        /// <summary>
        /// Fields shared by both modes are written first, then the access fields of the active
        /// mode. In per-x modes the manager entity is cleared, and the other mode's controls are
        /// not read.
        /// </summary>
        public void Commit()
        {
            // This may throw when no per-x radio is checked; it runs first, so nothing is written
            // in that case.
            this.publish.Mode = this.WhatsTheSelectedMode();
            this.publish.CustomExpression = this.expressionTextBox.Text != "" ? this.expressionTextBox.Text : null;
            // -1 is stored when no grouping is selected; Restore accepts it.
            this.publish.ModeGroupLevel = this.organizationGroupingBox.SelectedIndex;
            this.publish.ImmediateSubordinates = subordinatesImmedRadioButton.Checked;
            this.access.Specific = this.specificCheckBox.Checked;

            if (this.singleRadioButton.Checked)
            {
                this.access.Attributed = this.singleManagerCheckBox.Checked;
                this.access.Everybody = (singleRadioButton.Checked && everybodyRadio.Checked);
                this.access.Specific = singleSpecificUsersCheckBox.Checked;
                this.access.SpecificEntities = selectSpecificEntityFrame.Entities;
                // A manager entity is stored only when the frame holds exactly one entry, which
                // its single-select browser gives; an empty frame stores "".
                this.publish.Attributed = this.singleManagerAttributedSelectedEntityFrame.Entities != null && 
                    this.singleManagerAttributedSelectedEntityFrame.Entities.Length == 1 ?
                    this.singleManagerAttributedSelectedEntityFrame.Entities[0] : "";
                this.access.Managers = this.singleManagerCheckBox.Checked;
                // The up-down cannot go below 1, so the stored restriction is at least 1 whenever
                // this mode is committed.
                this.access.ManagerLevelRestriction = (int)singleRestrictManagerLevelUpDown.Value > 0 ? (int)this.singleRestrictManagerLevelUpDown.Value : 0;
            }
            else
            {
                this.access.Everybody = (this.reportOnEachRadioButton.Checked && everybody2Radio.Checked);
                this.access.Attributed = this.attributedCheckBox.Checked;
                this.access.Specific = this.specificCheckBox.Checked;
                this.access.SpecificEntities = this.organizationSelectEntityFrame.Entities;
                this.publish.Attributed = "";
                this.access.Managers = managersCheckBox.Checked;
                // Same rule as single mode, read from the per-x level box.
                this.access.ManagerLevelRestriction = (int)restrictManagerLevelsBox.Value > 0 ? (int)restrictManagerLevelsBox.Value : 0;
            }

        }

        /// <summary>
        /// The expression box is read-only, so this dialog is the way to change it. The dialog
        /// starts from the current schema and expression. On confirm the new text raises
        /// TextChanged, which updates enabled state, and the panel is laid out again.
        /// </summary>
        private void entityButton_Click(object sender, EventArgs e)
        {
            QueryKeyDialog dlg = new QueryKeyDialog();
            dlg.Schema = this.schema;
            dlg.Expression = this.expressionTextBox.Text;
            if (dlg.Execute(this))
            {
                this.expressionTextBox.Text = dlg.Expression;
                this.display = dlg.Display;
                this.UpdatePanelState();
            }
        }

        /// <summary>
        /// Combo items were added in schemas order, so SelectedIndex picks the matching type.
        /// Enabled state is refreshed because the custom box depends on schema.
        /// </summary>
        private void schemaComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.schema = this.schemas[this.schemaComboBox.SelectedIndex];
            GroupBoxRadioChanged(sender, e);
        }


    }
}
