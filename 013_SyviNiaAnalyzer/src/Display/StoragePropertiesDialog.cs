/*
 * A Windows Forms dialog that shows and edits the properties of one storage. The constructor sets
 * the icons and localization, and it removes the field selection and partitioning tabs unless the
 * "ShowPartitionsAndFieldSelection" option is true. The Restore override builds a TableProperties
 * snapshot for each schema-derived table and shows these as rows with total footers. It also
 * copies each table's fields and partition list into the two frames' Settings, adds a date range
 * to the details label, and fills the diagnostic tab. The Commit override writes the frame
 * settings back, and the repair and unlock buttons act on the storage and then refresh the
 * diagnostic labels.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Database;
using SyviNia.Controls;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using IOPath = System.IO.Path;
using IODirectory = System.IO.Directory;
using IOFile = System.IO.File;

#pragma warning disable 1591

namespace SyviNia.Analyzer.Display
{
	public class StoragePropertiesDialog : SyviNia.Common.Display.OkCancelDialog
	{
		private TabControl tabControl1;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private TabPage tabPage3;
		private SyviNia.Controls.View tableView;
		private ViewColumn viewColumn1;
		private ViewColumn viewColumn2;
		private ViewColumn viewColumn3;
		private ViewColumn viewColumn4;
		private FieldSelectionFrame fieldSelectionFrame;
		private PartitioningFrame partitioningFrame;
		private SplitContainer tableSplitter;
		private SyviNia.Controls.TreeView tableTree;
		private ViewColumn schemaTreeCol;
		private ViewColumn sizeTreeCol;
		private ViewColumn recordsTreeCol;
		private ViewColumn partitionsTreeCol;

		private SyviNia.Library.Localizer localizer = null;
		private Storage storage = null;
		/// <summary>
		/// Stays null until Restore fills it, and tableView_NeedData and Sort index into it, so the
		/// view's Count is set only after the array is built.
		/// </summary>
		private TableProperties[] tables = null;
		private System.ComponentModel.IContainer components;
		private Panel storageInfoPanel;
		private Label storageDetailsLabel;
		private Label storageNameLabel;
		private PictureBox storageIcon;
		private TabPage diagnosticTab;
		private GroupBox groupBox1;
		private Label lockPidLabel;
		private Label label7;
		private Label lockDateLabel;
		private Label label5;
		private Label lockMachineLabel;
		private Label label3;
		private Label lockUserLabel;
		private Label label1;
		private Button repairStorageButton;
		private ViewColumn viewColumn5;
		private Button unlockButton;
		private GroupBox groupBox2;
		private Label label2;
		private Label storageStatusLabel;
		private Label label6;
		private Label storageLockStatusLabel;
		#region Constructor
		public StoragePropertiesDialog(Storage storage)
		{
			InitializeComponent();

			this.storage = storage;

			this.tableView.Images = Analyzer.SummaryIcons.ImageList;
			this.tableTree.Images = Analyzer.SummaryIcons.ImageList;

			SyviNia.Library.EyeCandy.UpdateUI(this);

			Analyzer.Localize(this);
			localizer = Analyzer.GetLocalizer("StoragePropertiesDialog");

			// The option defaults to false. Removing the tabs only hides the frames, so Restore
			// still prepares them and Commit still calls UpdateSettings on them.
			if (!Analyzer.Options.GetBoolean("ShowPartitionsAndFieldSelection", false))
			{
				this.tabControl1.TabPages.Remove(this.tabPage2);
				this.tabControl1.TabPages.Remove(this.tabPage3);
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Sort
		private void tableView_ColumnClicked(object sender, SyviNia.Controls.ViewColumnClickedEventArgs e)
		{
			Sort(e.ColumnIndex, e.SortDirection);
		}

		private void Sort(int column, int direction)
		{
			Array.Sort(this.tables, new StoragePropertyComparer(column, direction));
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat7 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat8 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoragePropertiesDialog));
            System.Drawing.StringFormat stringFormat12 = new System.Drawing.StringFormat();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tableSplitter = new System.Windows.Forms.SplitContainer();
            this.tableView = new SyviNia.Controls.View();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.tableTree = new SyviNia.Controls.TreeView();
            this.schemaTreeCol = new SyviNia.Controls.ViewColumn();
            this.sizeTreeCol = new SyviNia.Controls.ViewColumn();
            this.recordsTreeCol = new SyviNia.Controls.ViewColumn();
            this.partitionsTreeCol = new SyviNia.Controls.ViewColumn();
            this.storageInfoPanel = new System.Windows.Forms.Panel();
            this.storageDetailsLabel = new System.Windows.Forms.Label();
            this.storageNameLabel = new System.Windows.Forms.Label();
            this.storageIcon = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.fieldSelectionFrame = new FieldSelectionFrame();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.partitioningFrame = new PartitioningFrame();
            this.diagnosticTab = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.repairStorageButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.storageStatusLabel = new System.Windows.Forms.Label();
            this.storageLockStatusLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.unlockButton = new System.Windows.Forms.Button();
            this.lockPidLabel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lockDateLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lockMachineLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lockUserLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.viewColumn5 = new SyviNia.Controls.ViewColumn();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableSplitter)).BeginInit();
            this.tableSplitter.Panel1.SuspendLayout();
            this.tableSplitter.Panel2.SuspendLayout();
            this.tableSplitter.SuspendLayout();
            this.storageInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.storageIcon)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.diagnosticTab.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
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
            this.lowerPanel.Location = new System.Drawing.Point(0, 379);
            this.lowerPanel.Size = new System.Drawing.Size(442, 37);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.tabControl1);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(8);
            this.clientPanel.Size = new System.Drawing.Size(442, 379);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(266, 0);
            this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.diagnosticTab);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(426, 363);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tableSplitter);
            this.tabPage1.Controls.Add(this.storageInfoPanel);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(418, 337);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tableSplitter
            // 
            this.tableSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableSplitter.Location = new System.Drawing.Point(0, 35);
            this.tableSplitter.Name = "tableSplitter";
            this.tableSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // tableSplitter.Panel1
            // 
            this.tableSplitter.Panel1.Controls.Add(this.tableView);
            this.tableSplitter.Panel1.Padding = new System.Windows.Forms.Padding(8);
            // 
            // tableSplitter.Panel2
            // 
            this.tableSplitter.Panel2.Controls.Add(this.tableTree);
            this.tableSplitter.Panel2Collapsed = true;
            this.tableSplitter.Size = new System.Drawing.Size(418, 302);
            this.tableSplitter.SplitterDistance = 144;
            this.tableSplitter.TabIndex = 2;
            // 
            // tableView
            // 
            this.tableView.AllowSelection = false;
            this.tableView.BackColor = System.Drawing.SystemColors.Window;
            this.tableView.Columns.Add(this.viewColumn1);
            this.tableView.Columns.Add(this.viewColumn2);
            this.tableView.Columns.Add(this.viewColumn3);
            this.tableView.Columns.Add(this.viewColumn4);
            this.tableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.tableView.Location = new System.Drawing.Point(8, 8);
            this.tableView.Name = "tableView";
            this.tableView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tableView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.tableView.SelectedIndex = -1;
            this.tableView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.tableView.Size = new System.Drawing.Size(402, 286);
            this.tableView.TabIndex = 0;
            this.tableView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.tableView_NeedData);
            this.tableView.ColumnClicked += new SyviNia.Controls.ViewColumnClickedEventHandler(this.tableView_ColumnClicked);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Schema";
            this.viewColumn1.Text = "Schema";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat1;
            this.viewColumn1.Width = 164;
            // 
            // viewColumn2
            // 
            this.viewColumn2.ID = "Size";
            this.viewColumn2.Text = "Size";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat2;
            this.viewColumn2.Width = 80;
            // 
            // viewColumn3
            // 
            this.viewColumn3.ID = "Records";
            this.viewColumn3.Text = "Records";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn3.TextFormat = stringFormat3;
            this.viewColumn3.Width = 90;
            // 
            // viewColumn4
            // 
            this.viewColumn4.ID = "Partitions";
            this.viewColumn4.Text = "Partitions";
            stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn4.TextFormat = stringFormat4;
            this.viewColumn4.Width = 65;
            // 
            // tableTree
            // 
            this.tableTree.BackColor = System.Drawing.SystemColors.Window;
            this.tableTree.Changing = false;
            this.tableTree.Columns.Add(this.schemaTreeCol);
            this.tableTree.Columns.Add(this.sizeTreeCol);
            this.tableTree.Columns.Add(this.recordsTreeCol);
            this.tableTree.Columns.Add(this.partitionsTreeCol);
            this.tableTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.tableTree.Location = new System.Drawing.Point(0, 0);
            this.tableTree.Name = "tableTree";
            this.tableTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tableTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.tableTree.SelectedIndex = -1;
            this.tableTree.SelectedNode = null;
            this.tableTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.tableTree.Size = new System.Drawing.Size(150, 46);
            this.tableTree.TabIndex = 1;
            this.tableTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.tableTree_NeedData);
            // 
            // schemaTreeCol
            // 
            this.schemaTreeCol.FillWidth = true;
            this.schemaTreeCol.ID = "Schema";
            this.schemaTreeCol.Text = "Schema";
            stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.schemaTreeCol.TextFormat = stringFormat5;
            this.schemaTreeCol.Width = 16;
            // 
            // sizeTreeCol
            // 
            this.sizeTreeCol.ID = "Size";
            this.sizeTreeCol.Text = "Size";
            stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.sizeTreeCol.TextFormat = stringFormat6;
            this.sizeTreeCol.Width = 80;
            // 
            // recordsTreeCol
            // 
            this.recordsTreeCol.ID = "Records";
            this.recordsTreeCol.Text = "Records";
            stringFormat7.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat7.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat7.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat7.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat7.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.recordsTreeCol.TextFormat = stringFormat7;
            this.recordsTreeCol.Width = 90;
            // 
            // partitionsTreeCol
            // 
            this.partitionsTreeCol.ID = "Partitions";
            this.partitionsTreeCol.Text = "Partitions";
            stringFormat8.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat8.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat8.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat8.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat8.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.partitionsTreeCol.TextFormat = stringFormat8;
            this.partitionsTreeCol.Width = 65;
            // 
            // storageInfoPanel
            // 
            this.storageInfoPanel.AutoSize = true;
            this.storageInfoPanel.Controls.Add(this.storageDetailsLabel);
            this.storageInfoPanel.Controls.Add(this.storageNameLabel);
            this.storageInfoPanel.Controls.Add(this.storageIcon);
            this.storageInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.storageInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.storageInfoPanel.Name = "storageInfoPanel";
            this.storageInfoPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.storageInfoPanel.Size = new System.Drawing.Size(418, 35);
            this.storageInfoPanel.TabIndex = 4;
            // 
            // storageDetailsLabel
            // 
            this.storageDetailsLabel.AutoSize = true;
            this.storageDetailsLabel.Location = new System.Drawing.Point(32, 22);
            this.storageDetailsLabel.MaximumSize = new System.Drawing.Size(415, 0);
            this.storageDetailsLabel.Name = "storageDetailsLabel";
            this.storageDetailsLabel.Size = new System.Drawing.Size(35, 13);
            this.storageDetailsLabel.TabIndex = 2;
            this.storageDetailsLabel.Text = "label2";
            // 
            // storageNameLabel
            // 
            this.storageNameLabel.AutoSize = true;
            this.storageNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.storageNameLabel.Location = new System.Drawing.Point(32, 7);
            this.storageNameLabel.Name = "storageNameLabel";
            this.storageNameLabel.Size = new System.Drawing.Size(41, 13);
            this.storageNameLabel.TabIndex = 1;
            this.storageNameLabel.Text = "label1";
            // 
            // storageIcon
            // 
            this.storageIcon.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleStorages;
            this.storageIcon.Location = new System.Drawing.Point(8, 7);
            this.storageIcon.Name = "storageIcon";
            this.storageIcon.Size = new System.Drawing.Size(16, 15);
            this.storageIcon.TabIndex = 0;
            this.storageIcon.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.fieldSelectionFrame);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(418, 337);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Field Selection";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // fieldSelectionFrame
            // 
            this.fieldSelectionFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fieldSelectionFrame.BackColor = System.Drawing.Color.Transparent;
            this.fieldSelectionFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fieldSelectionFrame.Location = new System.Drawing.Point(8, 7);
            this.fieldSelectionFrame.Name = "fieldSelectionFrame";
            this.fieldSelectionFrame.Settings = ((System.Collections.Hashtable)(resources.GetObject("fieldSelectionFrame.Settings")));
            this.fieldSelectionFrame.Size = new System.Drawing.Size(400, 321);
            this.fieldSelectionFrame.Storage = null;
            this.fieldSelectionFrame.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.partitioningFrame);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(418, 337);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Partitioning";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // partitioningFrame
            // 
            this.partitioningFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.partitioningFrame.BackColor = System.Drawing.Color.Transparent;
            this.partitioningFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.partitioningFrame.Location = new System.Drawing.Point(8, 7);
            this.partitioningFrame.Name = "partitioningFrame";
            this.partitioningFrame.Settings = ((System.Collections.Hashtable)(resources.GetObject("partitioningFrame.Settings")));
            this.partitioningFrame.Size = new System.Drawing.Size(400, 321);
            this.partitioningFrame.Storage = null;
            this.partitioningFrame.TabIndex = 0;
            // 
            // diagnosticTab
            // 
            this.diagnosticTab.Controls.Add(this.groupBox2);
            this.diagnosticTab.Controls.Add(this.groupBox1);
            this.diagnosticTab.Location = new System.Drawing.Point(4, 22);
            this.diagnosticTab.Name = "diagnosticTab";
            this.diagnosticTab.Padding = new System.Windows.Forms.Padding(3);
            this.diagnosticTab.Size = new System.Drawing.Size(418, 337);
            this.diagnosticTab.TabIndex = 3;
            this.diagnosticTab.Text = "Diagnostic";
            this.diagnosticTab.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.repairStorageButton);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.storageStatusLabel);
            this.groupBox2.Controls.Add(this.storageLockStatusLabel);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(400, 96);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Diagnose and Repair";
            // 
            // repairStorageButton
            // 
            this.repairStorageButton.Location = new System.Drawing.Point(80, 64);
            this.repairStorageButton.Name = "repairStorageButton";
            this.repairStorageButton.Size = new System.Drawing.Size(91, 23);
            this.repairStorageButton.TabIndex = 1;
            this.repairStorageButton.Text = "Repair Storage";
            this.repairStorageButton.UseVisualStyleBackColor = true;
            this.repairStorageButton.Click += new System.EventHandler(this.repairStorageButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(28, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Lock";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Status";
            // 
            // storageStatusLabel
            // 
            this.storageStatusLabel.AutoSize = true;
            this.storageStatusLabel.Location = new System.Drawing.Point(80, 24);
            this.storageStatusLabel.Name = "storageStatusLabel";
            this.storageStatusLabel.Size = new System.Drawing.Size(11, 13);
            this.storageStatusLabel.TabIndex = 1;
            this.storageStatusLabel.Text = "-";
            // 
            // storageLockStatusLabel
            // 
            this.storageLockStatusLabel.AutoSize = true;
            this.storageLockStatusLabel.Location = new System.Drawing.Point(80, 40);
            this.storageLockStatusLabel.Name = "storageLockStatusLabel";
            this.storageLockStatusLabel.Size = new System.Drawing.Size(11, 13);
            this.storageLockStatusLabel.TabIndex = 1;
            this.storageLockStatusLabel.Text = "-";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.unlockButton);
            this.groupBox1.Controls.Add(this.lockPidLabel);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lockDateLabel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lockMachineLabel);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lockUserLabel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(8, 112);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 128);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Lock state";
            // 
            // unlockButton
            // 
            this.unlockButton.Location = new System.Drawing.Point(80, 96);
            this.unlockButton.Name = "unlockButton";
            this.unlockButton.Size = new System.Drawing.Size(75, 23);
            this.unlockButton.TabIndex = 0;
            this.unlockButton.Text = "Unlock";
            this.unlockButton.UseVisualStyleBackColor = true;
            this.unlockButton.Click += new System.EventHandler(this.unlockButton_Click);
            // 
            // lockPidLabel
            // 
            this.lockPidLabel.AutoSize = true;
            this.lockPidLabel.Location = new System.Drawing.Point(88, 72);
            this.lockPidLabel.Name = "lockPidLabel";
            this.lockPidLabel.Size = new System.Drawing.Size(11, 13);
            this.lockPidLabel.TabIndex = 1;
            this.lockPidLabel.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(24, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "PID";
            // 
            // lockDateLabel
            // 
            this.lockDateLabel.AutoSize = true;
            this.lockDateLabel.Location = new System.Drawing.Point(88, 56);
            this.lockDateLabel.Name = "lockDateLabel";
            this.lockDateLabel.Size = new System.Drawing.Size(11, 13);
            this.lockDateLabel.TabIndex = 1;
            this.lockDateLabel.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Date";
            // 
            // lockMachineLabel
            // 
            this.lockMachineLabel.AutoSize = true;
            this.lockMachineLabel.Location = new System.Drawing.Point(88, 40);
            this.lockMachineLabel.Name = "lockMachineLabel";
            this.lockMachineLabel.Size = new System.Drawing.Size(11, 13);
            this.lockMachineLabel.TabIndex = 1;
            this.lockMachineLabel.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Machine";
            // 
            // lockUserLabel
            // 
            this.lockUserLabel.AutoSize = true;
            this.lockUserLabel.Location = new System.Drawing.Point(88, 24);
            this.lockUserLabel.Name = "lockUserLabel";
            this.lockUserLabel.Size = new System.Drawing.Size(11, 13);
            this.lockUserLabel.TabIndex = 1;
            this.lockUserLabel.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "User";
            // 
            // viewColumn5
            // 
            this.viewColumn5.FillWidth = true;
            this.viewColumn5.ID = "Info";
            this.viewColumn5.Text = "Info";
            stringFormat12.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat12.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat12.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat12.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat12.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn5.TextFormat = stringFormat12;
            this.viewColumn5.Width = 301;
            // 
            // StoragePropertiesDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 416);
            this.Name = "StoragePropertiesDialog";
            this.Text = "Storage Properties";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tableSplitter.Panel1.ResumeLayout(false);
            this.tableSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableSplitter)).EndInit();
            this.tableSplitter.ResumeLayout(false);
            this.storageInfoPanel.ResumeLayout(false);
            this.storageInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.storageIcon)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.diagnosticTab.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

	}
		#endregion

		/// <summary>
		/// Row e.Index reads this.tables at that position, so the row order follows whatever order
		/// the array was last sorted into. The "n0" format adds group separators, so 1234567 shows
		/// as "1,234,567" under an en-US culture.
		/// </summary>
		private void tableView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			TableProperties props = this.tables[e.Index];
			e.Item[0] = props.Schema;
			e.Item[1] = SyviNia.Analyzer.Metrics.ToSize(props.Size);
			e.Item[2] = props.Records.ToString("n0");
			e.Item[3] = props.Partitions.ToString("n0");
			e.Item.Image = Analyzer.SummaryIcons[SyviNia.Loader.Info.GetSchemaImage(props.SchemaType)];
		}

		/// <summary>
		/// Adds one top node per table, labelled with its schema name and icon, and one child per
		/// data group. A group with 120 records and filename f gets the label "120 f", with the
		/// group itself attached to the node.
		/// </summary>
		public void BuildTree(Storage storage)
		{
			StringBuilder desc = new StringBuilder();
			for (int i = 0; i < this.tables.Length; i++)
			{
				DataGroup[] groups = storage.GetDataGroups(this.tables[i].Table);
				TreeViewNode tableNode = this.tableTree.Nodes.Add(this.tables[i].Schema, Analyzer.SummaryIcons[SyviNia.Loader.Info.GetSchemaImage(this.tables[i].SchemaType)]);
				for (int j = 0; j < groups.Length; j++)
				{
					desc.Length = 0;
					object[] partitions = groups[j].Partition;
					for (int k = 0; k < partitions.Length; k++)
						desc.Append(partitions[k] + ", ");
					if (desc.Length > 0)
						desc.Length -= 2;
					desc.Insert(0, "{ ");
					desc.Append(" }");
					tableNode.Add(groups[j].Records + " " + groups[j].Filename, groups[j]);
				}
			}
		}

		/// <summary>
		/// The wait cursor is reset in the finally block, so it returns to normal even if a storage
		/// query throws.
		/// </summary>
		protected override void Restore()
		{
			base.Restore();
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				Text = localizer.GetFormat("StorageProperties", storage.DisplayName);
                storageIcon.Image = storage.ReadOnly ? global::SyviNia.Analyzer.Properties.Resources.StorageLocked : global::SyviNia.Analyzer.Properties.Resources.Storage;
                storageNameLabel.Text = storage.DisplayName;
				// The label gets the location, the item count and the formatted disk size on three
				// lines, and the date range is appended to it further down.
				storageDetailsLabel.Text = string.Format("{0}\n{1:n0} records\n{2} of data", storage.Location, storage.GetItemCount(), Metrics.ToSize(storage.GetDiskSize()));
				fieldSelectionFrame.Storage = storage;
				partitioningFrame.Storage = storage;

				Table[] tables = storage.GetTables(false);
				ArrayList listTables = new ArrayList();

				for (int j = 0; j < tables.Length; j++)
				{
					// Only tables whose origin type derives from BaseSchema are listed, and every
					// other table is skipped here and in the settings loop below.
					if (!tables[j].OriginType.IsSubclassOf(typeof(SyviNia.Loader.Formats.Schemas.BaseSchema)))
						continue;

					listTables.Add(new TableProperties(storage, tables[j]));
				}

				this.tables = (TableProperties[])listTables.ToArray(typeof(TableProperties));

				// The initial order is a case-insensitive comparison of schema names. Column-click
				// sorting uses the case-sensitive CompareTo instead.
				Array.Sort(this.tables, delegate(TableProperties a, TableProperties b)
				{
					return string.Compare(a.Schema, b.Schema, true);
				});
				this.tableView.Count = this.tables.Length;

				// The totals are long values, which matches the long fields in TableProperties.
				long totalSize = 0L;
				long totalRecords = 0L;
				long totalPartitions = 0L;
				foreach (TableProperties item in this.tables)
				{
					totalSize += item.Size;
					totalRecords += item.Records;
					totalPartitions += item.Partitions;
				}
				this.tableView.Columns[0].Footer = localizer.GetFormat("CountSchemas", this.tables.Length);
				this.tableView.Columns[1].Footer = Metrics.ToSize(totalSize);
				this.tableView.Columns[2].Footer = totalRecords.ToString("n0");
				this.tableView.Columns[3].Footer = totalPartitions.ToString("n0");

				// These are sentinels. If no table has a "[DateTime.Date]" partition key, minDate
				// stays at MaxValue and the label reads "Unknown".
				DateTime minDate = DateTime.MaxValue;
				DateTime maxDate = DateTime.MinValue;
				for (int j = 0; j < tables.Length; j++)
				{
					if (!tables[j].OriginType.IsSubclassOf(typeof(SyviNia.Loader.Formats.Schemas.BaseSchema)))
						continue;

					// The Settings entries are keyed by origin type. The partition array is
					// cloned, so edits made in the frame do not touch the table until Commit
					// assigns them.
					fieldSelectionFrame.Settings[tables[j].OriginType] = FieldDef.ToStrings(tables[j].Fields);
					partitioningFrame.Settings[tables[j].OriginType] = (string[])tables[j].Partition.Clone();

					// A group's Partition values line up by position with the table's partition
					// names. With names ["A", "[DateTime.Date]"], the index is 1, so
					// group.Partition[1] is cast to DateTime.
					int indexOfDateType = Array.IndexOf(tables[j].Partition, "[DateTime.Date]");
					DateTime minTypeDate = DateTime.MaxValue;
					DateTime maxTypeDate = DateTime.MinValue;
					if (indexOfDateType != -1)
					{
						foreach (DataGroup group in storage.GetDataGroups(tables[j]))
						{
							DateTime date = (DateTime)((object[])group.Partition)[indexOfDateType];
							if (date < minTypeDate)
								minTypeDate = date;
							if (date > maxTypeDate)
								maxTypeDate = date;
							// The storage-wide range is widened on every group, so it ends up
							// covering all dated tables.
							if (minTypeDate < minDate)
								minDate = minTypeDate;
							if (maxTypeDate > maxDate)
								maxDate = maxTypeDate;
						}
					}
				}
				if (minDate != DateTime.MaxValue)
					this.storageDetailsLabel.Text += string.Format("\nDate Range: {0:d} to {1:d}\n", minDate, maxDate);
				else
					this.storageDetailsLabel.Text += "\nDate Range: Unknown\n";

				// Prepare runs only after Settings has been filled for every table.
				fieldSelectionFrame.Prepare();
				partitioningFrame.Prepare();

				RestoreDiagnosticInfo();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// A null result from LockInfo.Read counts as unlocked, which fills the labels with "n/a"
		/// and disables Unlock. The method is called from Restore and again after a repair or
		/// unlock.
		/// </summary>
		private void RestoreDiagnosticInfo()
		{
			// lock
			Storage.LockInfo lock_info = Storage.LockInfo.Read(storage.LockPath);
			if (lock_info != null)
			{
				lockUserLabel.Text = lock_info["User"];
				lockMachineLabel.Text = lock_info["Computer"];
				// The "Date" entry is parsed as a tick count. A value that is missing, not numeric
				// or out of range throws, and the label then shows "Invalid value".
				try { lockDateLabel.Text = new DateTime(long.Parse(lock_info["Date"])).ToString(); }
				catch { lockDateLabel.Text = "Invalid value"; }
				lockPidLabel.Text = lock_info["PID"];
				storageLockStatusLabel.Text = "Locked";
				unlockButton.Enabled = true;
			}
			else
			{
				lockUserLabel.Text = "n/a";
				lockMachineLabel.Text = "n/a";
				lockDateLabel.Text = "n/a";
				lockPidLabel.Text = "n/a";
				storageLockStatusLabel.Text = "Unlocked";
				unlockButton.Enabled = false;
			}
			storageStatusLabel.Text = storage.Damaged ? "Damaged" : "Healthy";
		}

		/// <summary>
		/// Settings are applied only when the storage is writable, and only to schema tables that
		/// still have zero records. A table that already holds data keeps its fields and partition
		/// list.
		/// </summary>
		protected override void Commit()
		{
			if (!this.storage.ReadOnly)
			{
				fieldSelectionFrame.UpdateSettings();
				partitioningFrame.UpdateSettings();

				Table[] tables = storage.GetTables(false);
				for (int j = 0; j < tables.Length; j++)
				{
					if (tables[j].Records != 0)
						continue;
					if (!tables[j].OriginType.IsSubclassOf(typeof(SyviNia.Loader.Formats.Schemas.BaseSchema)))
						continue;

					string[] fields = (string[])fieldSelectionFrame.Settings[tables[j].OriginType];
					string[] partition = (string[])partitioningFrame.Settings[tables[j].OriginType];
					// A null entry leaves the table's current fields or partition list unchanged.
					if (fields != null)
						tables[j].Fields = FieldDef.Build(tables[j].OriginType, fields);
					if (partition != null)
						tables[j].Partition = partition;
					// An empty partition list falls back to date partitioning, so [] becomes
					// ["[DateTime.Date]"] and each empty table ends with at least one partition
					// key.
					if (tables[j].Partition.Length == 0)
						tables[j].Partition = new string[] { "[DateTime.Date]" };
				}
			}
			base.Commit();
		}

		#region TableProperties
		/// <summary>
		/// Columns 0 to 3 compare Schema, Size, Records and Partitions. Any other column gives 0,
		/// which means equal. Multiplying by direction reverses the order when direction is
		/// negative.
		/// </summary>
		class StoragePropertyComparer : System.Collections.IComparer
		{
			private int column;
			private int direction;

			public StoragePropertyComparer(int column, int direction)
			{
				this.column = column;
				this.direction = direction;
			}

			public int Compare(object x, object y)
			{
				TableProperties a = (TableProperties)x;
				TableProperties b = (TableProperties)y;
				int ret = 0;
				switch (column)
				{
					case 0:
						ret = a.Schema.CompareTo(b.Schema);
						break;
					case 1:
						ret = a.Size.CompareTo(b.Size);
						break;
					case 2:
						ret = a.Records.CompareTo(b.Records);
						break;
					case 3:
						ret = a.Partitions.CompareTo(b.Partitions);
						break;
				}
				return ret * direction;
			}
		}

		/// <summary>
		/// Holds values computed once at construction. Size is the sum of the data groups' disk
		/// sizes, and Partitions is the number of groups, not the number of partition keys: three
		/// groups of 10, 20 and 30 bytes give Size 60 and Partitions 3.
		/// </summary>
		class TableProperties
		{
			private string schema;
			private Type schemaType;
			private long size;
			private long records;
			private long partitions;
			private Table table;

			public TableProperties(Storage storage, Table table)
			{
				// A type outside BaseSchema falls back to its plain type name.
				this.schema = table.OriginType.IsSubclassOf(typeof(SyviNia.Loader.Formats.Schemas.BaseSchema)) ? SyviNia.Loader.Info.GetSchemaName(table.OriginType) : table.OriginType.Name;
				this.schemaType = table.OriginType;
				DataGroup[] groups = storage.GetDataGroups(table);
				size = 0L;
				foreach (DataGroup group in groups)
					size += group.GetDiskSize();
				records = table.Records;
				partitions = groups.Length;
				this.table = table;
			}

			public string Schema
			{
				get { return schema; }
			}

			public Type SchemaType
			{
				get { return schemaType; }
			}

			public long Size
			{
				get { return size; }
			}

			public long Records
			{
				get { return records; }
			}

			public long Partitions
			{
				get { return partitions; }
			}

			internal Table Table
			{
				get { return table; }
			}
		}
		#endregion

		private void tableTree_NeedData(object sender, TreeViewNeedDataEventArgs e)
		{

		}

		/// <summary>
		/// The repair task runs through SynchronousTaskDialog. The damaged flag is then checked
		/// again so the status label reflects the result.
		/// </summary>
		private void repairStorageButton_Click(object sender, EventArgs e)
		{
		    SynchronousTaskDialog.Execute(global::SyviNia.Analyzer.Properties.Resources.StorageRepair32,
		        new StorageRepairTask(storage));

		    storage.CheckDamaged();
		    RestoreDiagnosticInfo();
		}

		/// <summary>
		/// The lock file is deleted only after the user confirms and only if it exists. A failure
		/// is shown in a message box, but the damaged check and the label refresh still run either
		/// way.
		/// </summary>
		private void unlockButton_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("This will remove the lock file from the storage so that it may be used. The storage may have become damaged, resulting in the lock file being left behind by a previous session. It is recommended that you test and, if necessary, repair the storage after removing the lock file.\n\nRemove the lock file?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					if (IOFile.Exists(storage.LockPath))
						IOFile.Delete(storage.LockPath);
				}
				catch (Exception err)
				{
					MessageBox.Show("Failed to remove lock file: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				storage.CheckDamaged();
				RestoreDiagnosticInfo();
			}
		}
	}
}
