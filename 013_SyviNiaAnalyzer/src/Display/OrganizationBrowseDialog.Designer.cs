namespace SyviNia.Analyzer.Display
{
	partial class OrganizationBrowseDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if ( this.components != null )
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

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
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitPanel = new System.Windows.Forms.SplitContainer();
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
            this.entityTree = new SyviNia.Controls.TreeView();
            this.viewColumn5 = new SyviNia.Controls.ViewColumn();
            this.organizationBar = new SyviNia.Controls.SpyBar();
            this.viewMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.treeByGroupingItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeByHierarchyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borderPanel2 = new SyviNia.Controls.BorderPanel();
            this.selectedEntitiesView = new SyviNia.Controls.View();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.selectClearButton = new System.Windows.Forms.Button();
            this.deselectButton = new System.Windows.Forms.Button();
            this.selectButton = new System.Windows.Forms.Button();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitPanel.Panel1.SuspendLayout();
            this.splitPanel.Panel2.SuspendLayout();
            this.splitPanel.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.organizationBar.SuspendLayout();
            this.borderPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point( 0, 355 );
            this.lowerPanel.Size = new System.Drawing.Size( 365, 40 );
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add( this.panel1 );
            this.clientPanel.Size = new System.Drawing.Size( 365, 355 );
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point( 189, 0 );
            // 
            // viewColumn2
            // 
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.ID = "ViewColumn";
            this.viewColumn2.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat1;
            this.viewColumn2.Width = 359;
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.splitPanel );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding( 12 );
            this.panel1.Size = new System.Drawing.Size( 365, 355 );
            this.panel1.TabIndex = 6;
            // 
            // splitPanel
            // 
            this.splitPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPanel.Location = new System.Drawing.Point( 12, 12 );
            this.splitPanel.Name = "splitPanel";
            // 
            // splitPanel.Panel1
            // 
            this.splitPanel.Panel1.Controls.Add( this.borderPanel1 );
            // 
            // splitPanel.Panel2
            // 
            this.splitPanel.Panel2.Controls.Add( this.borderPanel2 );
            this.splitPanel.Panel2.Controls.Add( this.label1 );
            this.splitPanel.Panel2.Controls.Add( this.panel2 );
            this.splitPanel.Size = new System.Drawing.Size( 341, 331 );
            this.splitPanel.SplitterDistance = 166;
            this.splitPanel.TabIndex = 13;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Controls.Add( this.entityTree );
            this.borderPanel1.Controls.Add( this.organizationBar );
            this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel1.Location = new System.Drawing.Point( 0, 0 );
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding( 1 );
            this.borderPanel1.Size = new System.Drawing.Size( 166, 331 );
            this.borderPanel1.TabIndex = 12;
            // 
            // entityTree
            // 
            this.entityTree.BackColor = System.Drawing.SystemColors.Window;
            this.entityTree.Changing = false;
            this.entityTree.Columns.Add( this.viewColumn5 );
            this.entityTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entityTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.entityTree.Location = new System.Drawing.Point( 1, 26 );
            this.entityTree.Name = "entityTree";
            this.entityTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.entityTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.entityTree.SelectedIndex = -1;
            this.entityTree.SelectedNode = null;
            this.entityTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.entityTree.ShowBorder = false;
            this.entityTree.ShowHeader = false;
            this.entityTree.Size = new System.Drawing.Size( 164, 304 );
            this.entityTree.TabIndex = 14;
            this.entityTree.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler( this.entityTree_SelectionChanged );
            // 
            // viewColumn5
            // 
            this.viewColumn5.FillWidth = true;
            this.viewColumn5.ID = "ViewColumn";
            this.viewColumn5.Text = "ViewColumn";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn5.TextFormat = stringFormat2;
            this.viewColumn5.Width = 163;
            // 
            // organizationBar
            // 
            this.organizationBar.BackgroundImage = global::SyviNia.Analyzer.Properties.Resources.ToolStripBGGel;
            this.organizationBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.organizationBar.GripMargin = new System.Windows.Forms.Padding( 0 );
            this.organizationBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.organizationBar.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.viewMenu} );
            this.organizationBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.organizationBar.Location = new System.Drawing.Point( 1, 1 );
            this.organizationBar.Name = "organizationBar";
            this.organizationBar.Padding = new System.Windows.Forms.Padding( 0 );
            this.organizationBar.Size = new System.Drawing.Size( 164, 25 );
            this.organizationBar.TabIndex = 19;
            this.organizationBar.Text = "spyBar4";
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.treeByGroupingItem,
            this.treeByHierarchyItem} );
            this.viewMenu.Image = global::SyviNia.Analyzer.Properties.Resources.MagnifyingGlass;
            this.viewMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size( 61, 22 );
            this.viewMenu.Text = "View";
            // 
            // treeByGroupingItem
            // 
            this.treeByGroupingItem.Checked = true;
            this.treeByGroupingItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.treeByGroupingItem.Image = global::SyviNia.Analyzer.Properties.Resources.Department;
            this.treeByGroupingItem.Name = "treeByGroupingItem";
            this.treeByGroupingItem.Size = new System.Drawing.Size( 141, 22 );
            this.treeByGroupingItem.Text = "By &Grouping";
            this.treeByGroupingItem.Click += new System.EventHandler( this.treeByGroupingItem_Click );
            // 
            // treeByHierarchyItem
            // 
            this.treeByHierarchyItem.Image = global::SyviNia.Analyzer.Properties.Resources.Manager;
            this.treeByHierarchyItem.Name = "treeByHierarchyItem";
            this.treeByHierarchyItem.Size = new System.Drawing.Size( 141, 22 );
            this.treeByHierarchyItem.Text = "By &Hierarchy";
            this.treeByHierarchyItem.Click += new System.EventHandler( this.treeByHierarchyItem_Click );
            // 
            // borderPanel2
            // 
            this.borderPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel2.Controls.Add( this.selectedEntitiesView );
            this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel2.Location = new System.Drawing.Point( 40, 24 );
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.Padding = new System.Windows.Forms.Padding( 1 );
            this.borderPanel2.Size = new System.Drawing.Size( 131, 307 );
            this.borderPanel2.TabIndex = 15;
            // 
            // selectedEntitiesView
            // 
            this.selectedEntitiesView.BackColor = System.Drawing.SystemColors.Window;
            this.selectedEntitiesView.Columns.Add( this.viewColumn4 );
            this.selectedEntitiesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectedEntitiesView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.selectedEntitiesView.Location = new System.Drawing.Point( 1, 1 );
            this.selectedEntitiesView.Name = "selectedEntitiesView";
            this.selectedEntitiesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.selectedEntitiesView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.selectedEntitiesView.SelectedIndex = -1;
            this.selectedEntitiesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.selectedEntitiesView.ShowBorder = false;
            this.selectedEntitiesView.ShowFooter = false;
            this.selectedEntitiesView.ShowHeader = false;
            this.selectedEntitiesView.Size = new System.Drawing.Size( 129, 305 );
            this.selectedEntitiesView.TabIndex = 1;
            this.selectedEntitiesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler( this.selectedEntitiesView_NeedData );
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
            this.viewColumn4.Width = 128;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point( 40, 0 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 131, 24 );
            this.label1.TabIndex = 17;
            this.label1.Text = "Selected entities";
            // 
            // panel2
            // 
            this.panel2.Controls.Add( this.selectClearButton );
            this.panel2.Controls.Add( this.deselectButton );
            this.panel2.Controls.Add( this.selectButton );
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point( 0, 0 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 40, 331 );
            this.panel2.TabIndex = 16;
            // 
            // selectClearButton
            // 
            this.selectClearButton.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
            this.selectClearButton.Location = new System.Drawing.Point( 8, 88 );
            this.selectClearButton.Name = "selectClearButton";
            this.selectClearButton.Size = new System.Drawing.Size( 24, 24 );
            this.selectClearButton.TabIndex = 0;
            this.selectClearButton.UseVisualStyleBackColor = true;
            this.selectClearButton.Click += new System.EventHandler( this.selectClearButton_Click );
            // 
            // deselectButton
            // 
            this.deselectButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowLeft;
            this.deselectButton.Location = new System.Drawing.Point( 8, 56 );
            this.deselectButton.Name = "deselectButton";
            this.deselectButton.Size = new System.Drawing.Size( 24, 24 );
            this.deselectButton.TabIndex = 0;
            this.deselectButton.UseVisualStyleBackColor = true;
            this.deselectButton.Click += new System.EventHandler( this.deselectButton_Click );
            // 
            // selectButton
            // 
            this.selectButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowRight;
            this.selectButton.Location = new System.Drawing.Point( 8, 24 );
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size( 24, 24 );
            this.selectButton.TabIndex = 0;
            this.selectButton.UseVisualStyleBackColor = true;
            this.selectButton.Click += new System.EventHandler( this.selectButton_Click );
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
            this.viewColumn3.Width = 193;
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "ViewColumn";
            this.viewColumn1.Text = "ViewColumn";
            stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat5;
            this.viewColumn1.Width = 359;
            // 
            // OrganizationBrowseDialog
            // 
            this.ClientSize = new System.Drawing.Size( 365, 395 );
            this.Name = "OrganizationBrowseDialog";
            this.Text = "Organization";
            this.lowerPanel.ResumeLayout( false );
            this.clientPanel.ResumeLayout( false );
            this.buttonsPanel.ResumeLayout( false );
            this.panel1.ResumeLayout( false );
            this.splitPanel.Panel1.ResumeLayout( false );
            this.splitPanel.Panel2.ResumeLayout( false );
            this.splitPanel.ResumeLayout( false );
            this.borderPanel1.ResumeLayout( false );
            this.borderPanel1.PerformLayout();
            this.organizationBar.ResumeLayout( false );
            this.organizationBar.PerformLayout();
            this.borderPanel2.ResumeLayout( false );
            this.panel2.ResumeLayout( false );
            this.ResumeLayout( false );

		}

		#endregion

		private SyviNia.Controls.ViewColumn viewColumn2;
		private System.Windows.Forms.Panel panel1;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private SyviNia.Controls.BorderPanel borderPanel1;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private System.Windows.Forms.SplitContainer splitPanel;
		private SyviNia.Controls.View selectedEntitiesView;
		private SyviNia.Controls.ViewColumn viewColumn4;
		private SyviNia.Controls.TreeView entityTree;
		private SyviNia.Controls.ViewColumn viewColumn5;
		private SyviNia.Controls.BorderPanel borderPanel2;
		private SyviNia.Controls.SpyBar organizationBar;
		private System.Windows.Forms.ToolStripDropDownButton viewMenu;
		private System.Windows.Forms.ToolStripMenuItem treeByGroupingItem;
		private System.Windows.Forms.ToolStripMenuItem treeByHierarchyItem;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button selectClearButton;
		private System.Windows.Forms.Button deselectButton;
		private System.Windows.Forms.Button selectButton;
	}
}
