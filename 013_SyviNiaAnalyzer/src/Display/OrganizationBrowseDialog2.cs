/*
 * A modal picker for users and groups with two panes. The left check tree is rebuilt from a merged
 * copy of the analyzer's organization for the chosen view mode and search text. The right pane
 * lists the current picks. The selectedEntities list is the one source of truth: checking in the
 * left tree adds to it, and unchecking in either tree removes from it. After each change, one tree
 * or both are rebuilt from that list. The CheckingAfterBuild flag is raised around each rebuild so
 * that the check-state handlers ignore checks set in code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Analyzer.Classes.Modules;
namespace SyviNia.Analyzer.Display
{
	public class OrganizationBrowseDialog2 : SyviNia.Common.Display.OkCancelDialog
	{
        private OrganizationBrowseFlags flags;
		/// <summary>
		/// This value is passed to the tree adapter on every rebuild. The group-managers
		/// constructor sets it to false, so groups cannot be picked.
		/// </summary>
		private bool SelectGroups = true;
        /// <summary>
        /// While true, both check-state handlers return without touching selectedEntities. It is
        /// set around every rebuild so that checks made in code are not read as user edits.
        /// </summary>
        bool CheckingAfterBuild = false;
        /// <summary>
        /// This is a local merge of the analyzer's organization, built once in the constructor, and
        /// every entityTree rebuild reads from it.
        /// </summary>
        private SyviNia.Common.Organization shortOrganization = new SyviNia.Common.Organization();
        /// <summary>
        /// Holds the current picks in the order they were made. The entity-list constructor
        /// replaces it with the caller's own list object, so the caller's list is changed in place.
        /// </summary>
        public List<Organization.Entity> selectedEntities = new List<Organization.Entity>();
        private IContainer components;
        private ViewColumn viewColumn5;
        private Panel panel1;
        private ViewColumn viewColumn4;
        private ViewColumn viewColumn1;
        private SplitContainer splitContainer1;
        private SyviNia.Controls.BorderPanel borderPanel1;
        private SyviNia.Controls.CheckTreeView entityTree;
        private ViewColumn viewColumn2;
        private SpyBar organizationBar;
        private ToolStripDropDownButton viewMenu;
        private ToolStripMenuItem treeByGroupingItem;
        private ToolStripMenuItem treeByHierarchyItem;
        private ToolStripSeparator breaker;
        private ToolStripButton Allbutton;
        private ToolStripButton NoneButton;
        private ToolStripButton InvertButton;
        private ToolStripSeparator toolStripSeparator1;
        private SpyBar SearchSpyBar;
        private ToolStripLabel SearchToolStripLabel;
        private ToolStripTextBox FindTextToolStripTextBox;
        private ToolStripButton FindToolStripButton;
        private ToolStripButton ClearToolStripButton;
        private BorderPanel borderPanel2;
        private CheckTreeView SelectedTree;
        private ViewColumn viewColumn3;
        private SpyBar spyBar1;
        private ToolStripButton SelectedNoneToolStripButton;
        private SpyBar spyBar2;
        private ToolStripLabel selectionLabel;
        private ToolStripMenuItem treeByAllUsersItem;
        /// <summary>
        /// Decides whether the right split panel is shown and whether RefreshSelectionTree fills
        /// SelectedTree.
        /// </summary>
        private bool ShowSelectionPanel = true;
        private ToolStripMenuItem onlyManagersToolStripMenuItem;

        public OrganizationBrowseDialog2()
            : this(OrganizationBrowseFlags.Normal)
        {

        }

        /// <summary>
        /// The dialog works directly on the given list, so earlier picks show as checked when the
        /// trees are built.
        /// </summary>
        public OrganizationBrowseDialog2(List<Organization.Entity> entities)
            : this(OrganizationBrowseFlags.Normal)
        {
            selectedEntities = entities;
        }

        /// <summary>
        /// Preselects each manager that resolves to a Person. Managers that resolve to null or to a
        /// non-person entity are skipped. The label and title are set after the chained constructor
        /// so that they override the designer text.
        /// </summary>
        public OrganizationBrowseDialog2(List<Organization.GroupManagers> groupManagers)
           : this(OrganizationBrowseFlags.UsersOnly)
        {
            SelectGroups = false;
            selectionLabel.Text = "Showing all currently selected Users (no Groups permitted)";
            Text = "Select Users";
            for (int i = 0; i < groupManagers.Count; i++)
            {
                Organization.Entity entity = Analyzer.Organization.ByQualified(groupManagers[i].Manager);
                if (entity != null && entity is Organization.Person)
                {
                    selectedEntities.Add(entity as Organization.Person);
                }
            }
        }
        /// <summary>
        /// Every other constructor chains here, so the controls and shortOrganization exist before
        /// any of them runs. Only UsersOnly changes the title; the other flags keep the designer
        /// title. The image lists are assigned only when toolbar icons are loaded.
        /// </summary>
        public OrganizationBrowseDialog2(OrganizationBrowseFlags flags)
        {
            InitializeComponent();
            shortOrganization.Merge(Analyzer.Organization, Organization.MergeSettings.DefaultOverwrite);
            this.flags = flags;
            switch (flags)
            {
                case OrganizationBrowseFlags.UsersOnly:
                {
                    Text = "Select Users";
                    break;
                }
            }
            if (Icons.Toolbar != null)
            {
				entityTree.Images = Icons.Toolbar.ImageList;
				SelectedTree.Images = Icons.Toolbar.ImageList;
            }
        }

        /// <summary>
        /// The setter only stores the value, so changing it after construction does not retitle the
        /// dialog.
        /// </summary>
        [DefaultValue(OrganizationBrowseFlags.Normal)]
        public OrganizationBrowseFlags Flags
        {
            get
            {
                return flags;
            }

            set
            {
                flags = value;
            }
        }

        /// <summary>
        /// Returns the Qualified id of each pick in selection order, or an empty array when nothing
        /// is picked.
        /// </summary>
        public string[] SelectedEntities
        {
            get
            {
                List<string> selectedEntityIds = new List<string>();
                foreach (Organization.Entity entId in selectedEntities)
                {
                    selectedEntityIds.Add(entId.Qualified);
                }
                return selectedEntityIds.ToArray();
            }
        }

		/// <summary>
		/// Collapsing Panel2 halves the width, from 760 to 380, to match the one remaining pane.
		/// When the panel is shown, the list is rebuilt with the guard raised.
		/// </summary>
		void ShowSelectionPanelMethod()
		{
			splitContainer1.Panel2Collapsed = !ShowSelectionPanel;
			if (!splitContainer1.Panel2Collapsed)
			{
				this.Width = 760;
				CheckingAfterBuild = true;
				RefreshSelectionTree();
				CheckingAfterBuild = false;
			}
			else
			{
				this.Width = 380;
			}


		}
        /// <summary>
        /// Runs when the dialog is restored. It first sets the pane layout, then rebuilds the
        /// entity tree, which also rebuilds the selection list.
        /// </summary>
        protected override void Restore()
        {
            base.Restore();

            ShowSelectionPanelMethod();
            RefreshTree();
        }

        /// <summary>
        /// Walks the tree depth-first and checks each node whose entity, or whose GroupManagers
        /// manager id, matches ent.Qualified by ordinal comparison. A match ends the scan of that
        /// sibling list and its children are not searched. Non-matching nodes with children are
        /// searched, so one entity can be checked in several separate branches.
        /// </summary>
        void FindNodeThenCheck(CheckTreeViewNode nodes, Organization.Entity ent)
        {
            foreach (CheckTreeViewNode node in nodes)
            {
                if (node.UserData is Organization.GroupManagers)
                {
                    if (((Organization.GroupManagers)node.UserData).Manager.Equals(ent.Qualified, StringComparison.Ordinal))
                    {
                        node.Checked = true;
                        break;
                    }
                }
                else
                {
                    if (((Organization.Entity)node.UserData).Qualified.Equals(ent.Qualified, StringComparison.Ordinal))
                    {
                        node.Checked = true;
                        break;
                    }
                }
                if (node.Count > 0)
                {
                    FindNodeThenCheck(node, ent);
                }
            }
        }

        void CheckAllNodes(CheckTreeViewNode nodes, bool checkstate)
        {
            foreach (CheckTreeViewNode node in nodes)
            {
                node.Checked = checkstate;
                if (node.Count > 0)
                {
                    CheckAllNodes(node, checkstate);
                }
            }
        }

        /// <summary>
        /// Expands the whole tree first, then checks the node for each pick. With no picks, every
        /// node is unchecked instead.
        /// </summary>
        void SetCheckedItems()
        {
            entityTree.Expand(true);
            if (selectedEntities.Count > 0)
            {
                foreach (Organization.Entity ent in selectedEntities)
                {
                    FindNodeThenCheck((CheckTreeViewNode)entityTree.Nodes, ent);
                }
            }
            else
            {
                CheckAllNodes((CheckTreeViewNode)entityTree.Nodes,false);
            }
        }

        /// <summary>
        /// The picks are already kept in selectedEntities as checks change, so nothing more is
        /// gathered here.
        /// </summary>
        protected override void Commit()
        {
            base.Commit();
        }


        /// <summary>
        /// The view mode comes from the first checked item among Hierarchy, All Users and Only
        /// Managers, tested in that order, with Grouping as the fallback. The adapter is made only
        /// for its effect on entityTree and is not kept. Because the tree is rebuilt, the checks
        /// are applied again and the selection list is rebuilt afterwards, all under the guard.
        /// </summary>
        public void RefreshTree()
        {
            CheckingAfterBuild = true;
            var mode = OrganizationTreeMode.Grouping;
            if (treeByHierarchyItem.Checked) 
            {
                mode = OrganizationTreeMode.Hierarchy;
            }
            else if (treeByAllUsersItem.Checked)
            {
                mode = OrganizationTreeMode.All;
            }
            else if (onlyManagersToolStripMenuItem.Checked)
            {
                mode = OrganizationTreeMode.ManagersOnly;
            }

            OrganizationTreeAdapter orgTreeAdapter = new OrganizationTreeAdapter(
                entityTree,
                    shortOrganization,
                    mode,
                    FindTextToolStripTextBox.Text,
					SelectGroups);

            SetCheckedItems();
            RefreshSelectionTree();
            CheckingAfterBuild = false;
        }

        /// <summary>
        /// Clears SelectedTree and adds one flat node per pick, shown by DisplayPath. The icon is
        /// the manager glyph for a person with subordinates and the user glyph for any other
        /// person. Every other entity keeps the organization icon. Every node is then checked, so
        /// unchecking one in this tree fires the removal handler.
        /// </summary>
        public void RefreshSelectionTree()
        {
            TreeViewNode tempNode;
            int imageIndex;
            if (ShowSelectionPanel)
            {
                SelectedTree.Nodes.Clear();
                SelectedTree.Clear();
                foreach (var ent in selectedEntities)
                {
                    imageIndex = Icons.Toolbar["ModuleOrganization"];
                    if (ent is Organization.Person)
                    {
                        if (((Organization.Person)ent).HasSubordinates())
                        {
                            imageIndex = Icons.Toolbar["ManagerGlyph"];
                        }
                        else
                        {
                            imageIndex = Icons.Toolbar["UserGlyph"];
                        }

                    }

                    tempNode = SelectedTree.Nodes.CreateNode(SelectedTree, ent.DisplayPath, imageIndex);
                    tempNode.UserData = ent;
                    SelectedTree.Nodes.Add(tempNode);
                }
                SelectedTree.Expand(true);
                foreach (Organization.Entity ent in selectedEntities)
                {
                    FindNodeThenCheck((CheckTreeViewNode)SelectedTree.Nodes, ent);
                }
            }
        }

        /// <summary>
        /// Groups map to the organization icon and persons with at least one subordinate to the
        /// manager glyph. Everything else, including entities that are neither groups nor persons,
        /// maps to the user glyph.
        /// </summary>
        string IconName(Organization.Entity entity)
        {
            if (entity is Organization.Group)
            {
                return "ModuleOrganization";
            }
			if (entity is Organization.Person && ((Organization.Person)entity).Subordinates.Count > 0)
			{
                return "ManagerGlyph";
            }
			return "UserGlyph";
        }

        /// <summary>
        /// Unchecks every view item and then checks this one, so that RefreshTree sees only this
        /// one. The same pattern repeats in the other view handlers.
        /// </summary>
        private void treeByGroupingItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in viewMenu.DropDownItems)
            {
                item.Checked = false;
            }
            treeByGroupingItem.Checked = true;
            RefreshTree();
        }

        private void treeByHierarchyItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in viewMenu.DropDownItems)
            {
                item.Checked = false;
            }
            treeByHierarchyItem.Checked = true;
            RefreshTree();
        }

        private void treeByAllUsersItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in viewMenu.DropDownItems)
            {
                item.Checked = false;
            }
            treeByAllUsersItem.Checked = true;
            RefreshTree();
        }

        /// <summary>
        /// Enter runs the search and Escape clears it. Both end in RefreshTree.
        /// </summary>
        private void FindTextToolStripTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)(int)System.Windows.Forms.Keys.Enter)
            {
                RefreshTree();
            }
            else if (e.KeyChar == (char)(int)System.Windows.Forms.Keys.Escape)
            {
                ClearToolStripButton_Click(sender, e);
            }
        }

        private void FindToolStripButton_Click(object sender, EventArgs e)
        {
            RefreshTree();
        }

        private void ClearToolStripButton_Click(object sender, EventArgs e)
        {
            FindTextToolStripTextBox.Text = "";
            RefreshTree();
        }

        /// <summary>
        /// Returning false while the search box has focus keeps the base dialog from handling
        /// Enter, so the key reaches the text box's KeyPress handler as a search.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter
                &&
                FindTextToolStripTextBox.Focused)
            {
                return false;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Checks each root node, passing true, then repaints the tree. The None and Invert
        /// handlers below follow the same shape with Uncheck and Toggle.
        /// </summary>
        private void Allbutton_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in entityTree.Nodes)
            {
                node.Check(true);
            }
            entityTree.Invalidate();
        }

        private void NoneButton_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in entityTree.Nodes)
            {
                node.Uncheck(true);
            }
            entityTree.Invalidate();
        }

        private void InvertButton_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in entityTree.Nodes)
            {
                node.Toggle(true);
            }
            entityTree.Invalidate();
        }

        /// <summary>
        /// Adds or removes only user-driven changes. The Contains tests stop duplicates and avoid
        /// removing an entity that is absent. SelectedTree is rebuilt under the guard so that its
        /// own checks do not loop back into selectedEntities.
        /// </summary>
        private void entityTree_NodeCheckStateChanged(object sender, NodeCheckStateChangedEventArgs e)
        {
            if (!CheckingAfterBuild)
            {
                if (e.Node.Checked)
                {
                    if (!selectedEntities.Contains((Organization.Entity)e.Node.UserData))
                    {
                        selectedEntities.Add((Organization.Entity)e.Node.UserData);
                    }
                }
                else
                {
                    if (selectedEntities.Contains((Organization.Entity)e.Node.UserData))
                    {
                        selectedEntities.Remove((Organization.Entity)e.Node.UserData);
                    }
                }

                CheckingAfterBuild = true;
                RefreshSelectionTree();
                CheckingAfterBuild = false;
            }
        }

        /// <summary>
        /// Removes every listed entity and then rebuilds. With the list empty, SetCheckedItems
        /// clears every check in entityTree.
        /// </summary>
        private void SelectedNoneToolStripButton_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in SelectedTree.Nodes)
            {
                if (selectedEntities.Contains((Organization.Entity)node.UserData))
                {
                    selectedEntities.Remove((Organization.Entity)node.UserData);
                }
            }
            RefreshTree();
        }

        /// <summary>
        /// Only unchecking counts here; checking a node in this tree never adds a pick. The full
        /// rebuild clears the entity's check in entityTree as well.
        /// </summary>
        private void SelectedTree_NodeCheckStateChanged(object sender, NodeCheckStateChangedEventArgs e)
        {
            if (!CheckingAfterBuild)
            {
                if (!e.Node.Checked)
                {
                    if (selectedEntities.Contains((Organization.Entity)e.Node.UserData))
                    {
                        selectedEntities.Remove((Organization.Entity)e.Node.UserData);
                    }
                }
                RefreshTree();
            }
        }

        private void onlyManagersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in viewMenu.DropDownItems)
            {
                item.Checked = false;
            }
            onlyManagersToolStripMenuItem.Checked = true;
            RefreshTree();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the two 340 by 302 bordered panes in a fixed splitter at 361 with a 10-pixel
        /// gap. Each pane has a 338 by 250 tree under two 25-pixel bars, and the client area is 754
        /// by 372.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
            this.viewColumn5 = new SyviNia.Controls.ViewColumn();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
            this.entityTree = new SyviNia.Controls.CheckTreeView();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.organizationBar = new SyviNia.Controls.SpyBar();
            this.viewMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.treeByGroupingItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeByHierarchyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeByAllUsersItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyManagersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.breaker = new System.Windows.Forms.ToolStripSeparator();
            this.Allbutton = new System.Windows.Forms.ToolStripButton();
            this.NoneButton = new System.Windows.Forms.ToolStripButton();
            this.InvertButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SearchSpyBar = new SyviNia.Controls.SpyBar();
            this.SearchToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.FindTextToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.FindToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ClearToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.borderPanel2 = new SyviNia.Controls.BorderPanel();
            this.SelectedTree = new SyviNia.Controls.CheckTreeView();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.spyBar1 = new SyviNia.Controls.SpyBar();
            this.SelectedNoneToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.spyBar2 = new SyviNia.Controls.SpyBar();
            this.selectionLabel = new System.Windows.Forms.ToolStripLabel();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.organizationBar.SuspendLayout();
            this.SearchSpyBar.SuspendLayout();
            this.borderPanel2.SuspendLayout();
            this.spyBar1.SuspendLayout();
            this.spyBar2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 332);
            this.lowerPanel.Size = new System.Drawing.Size(754, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.panel1);
            this.clientPanel.Size = new System.Drawing.Size(754, 332);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(578, 0);
            // 
            // viewColumn5
            // 
            this.viewColumn5.FillWidth = true;
            this.viewColumn5.ID = "ViewColumn";
            this.viewColumn5.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn5.TextFormat = stringFormat1;
            this.viewColumn5.Width = 321;
            // 
            // viewColumn4
            // 
            this.viewColumn4.FillWidth = true;
            this.viewColumn4.ID = "ViewColumn";
            this.viewColumn4.Text = "ViewColumn";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn4.TextFormat = stringFormat2;
            this.viewColumn4.Width = 120;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10);
            this.panel1.Size = new System.Drawing.Size(754, 332);
            this.panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(10, 10);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.borderPanel1);
            this.splitContainer1.Panel2.Controls.Add(this.borderPanel2);
            this.splitContainer1.Size = new System.Drawing.Size(734, 312);
            this.splitContainer1.SplitterDistance = 361;
            this.splitContainer1.SplitterWidth = 10;
            this.splitContainer1.TabIndex = 0;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Controls.Add(this.entityTree);
            this.borderPanel1.Controls.Add(this.organizationBar);
            this.borderPanel1.Controls.Add(this.SearchSpyBar);
            this.borderPanel1.Location = new System.Drawing.Point(8, 8);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel1.ShowBorder = true;
            this.borderPanel1.Size = new System.Drawing.Size(340, 302);
            this.borderPanel1.TabIndex = 14;
            // 
            // entityTree
            // 
            this.entityTree.BackColor = System.Drawing.SystemColors.Window;
            this.entityTree.Changing = false;
            this.entityTree.Columns.Add(this.viewColumn2);
            this.entityTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entityTree.DoubleClickExpand = false;
            this.entityTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.entityTree.Location = new System.Drawing.Point(1, 51);
            this.entityTree.Name = "entityTree";
            this.entityTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.entityTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.entityTree.SelectedIndex = -1;
            this.entityTree.SelectedNode = null;
            this.entityTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.entityTree.ShowHeader = false;
            this.entityTree.Size = new System.Drawing.Size(338, 250);
            this.entityTree.TabIndex = 22;
            this.entityTree.NodeCheckStateChanged += new SyviNia.Controls.NodeCheckStateChangedEventHandler(this.entityTree_NodeCheckStateChanged);
            // 
            // viewColumn2
            // 
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.ID = "";
            this.viewColumn2.Text = "";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat3;
            this.viewColumn2.Width = 335;
            // 
            // organizationBar
            // 
            this.organizationBar.BackgroundImage = SyviNia.Analyzer.Properties.Resources.ToolStripBGGel;
            this.organizationBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.organizationBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.organizationBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.organizationBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMenu,
            this.breaker,
            this.Allbutton,
            this.NoneButton,
            this.InvertButton,
            this.toolStripSeparator1});
            this.organizationBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.organizationBar.Location = new System.Drawing.Point(1, 26);
            this.organizationBar.Name = "organizationBar";
            this.organizationBar.Padding = new System.Windows.Forms.Padding(0);
            this.organizationBar.Size = new System.Drawing.Size(338, 25);
            this.organizationBar.TabIndex = 21;
            this.organizationBar.Text = "spyBar4";
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.treeByGroupingItem,
            this.treeByHierarchyItem,
            this.treeByAllUsersItem,
            this.onlyManagersToolStripMenuItem});
            this.viewMenu.Image = SyviNia.Analyzer.Properties.Resources.MagnifyingGlassGlyph;
            this.viewMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size(61, 22);
            this.viewMenu.Text = "View";
            // 
            // treeByGroupingItem
            // 
            this.treeByGroupingItem.Checked = true;
            this.treeByGroupingItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.treeByGroupingItem.Image = SyviNia.Analyzer.Properties.Resources.ModuleOrganization;
            this.treeByGroupingItem.Name = "treeByGroupingItem";
            this.treeByGroupingItem.Size = new System.Drawing.Size(170, 22);
            this.treeByGroupingItem.Text = "By &Grouping";
            this.treeByGroupingItem.Click += new System.EventHandler(this.treeByGroupingItem_Click);
            // 
            // treeByHierarchyItem
            // 
            this.treeByHierarchyItem.Image = SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
            this.treeByHierarchyItem.Name = "treeByHierarchyItem";
            this.treeByHierarchyItem.Size = new System.Drawing.Size(170, 22);
            this.treeByHierarchyItem.Text = "By &Hierarchy";
            this.treeByHierarchyItem.Click += new System.EventHandler(this.treeByHierarchyItem_Click);
            // 
            // treeByAllUsersItem
            // 
            this.treeByAllUsersItem.Image = SyviNia.Analyzer.Properties.Resources.UserGlyph;
            this.treeByAllUsersItem.Name = "treeByAllUsersItem";
            this.treeByAllUsersItem.Size = new System.Drawing.Size(170, 22);
            this.treeByAllUsersItem.Text = "By All Users";
            this.treeByAllUsersItem.Click += new System.EventHandler(this.treeByAllUsersItem_Click);
            // 
            // onlyManagersToolStripMenuItem
            // 
            this.onlyManagersToolStripMenuItem.Image = SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
            this.onlyManagersToolStripMenuItem.Name = "onlyManagersToolStripMenuItem";
            this.onlyManagersToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.onlyManagersToolStripMenuItem.Text = "By Only Managers";
            this.onlyManagersToolStripMenuItem.Click += new System.EventHandler(this.onlyManagersToolStripMenuItem_Click);
            // 
            // breaker
            // 
            this.breaker.Name = "breaker";
            this.breaker.Size = new System.Drawing.Size(6, 25);
            // 
            // Allbutton
            // 
            this.Allbutton.Image = SyviNia.Analyzer.Properties.Resources.UserAddGlyph;
            this.Allbutton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Allbutton.Name = "Allbutton";
            this.Allbutton.Size = new System.Drawing.Size(41, 22);
            this.Allbutton.Text = "All";
            this.Allbutton.Click += new System.EventHandler(this.Allbutton_Click);
            // 
            // NoneButton
            // 
            this.NoneButton.Image = SyviNia.Analyzer.Properties.Resources.UserRemoveGlyph;
            this.NoneButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NoneButton.Name = "NoneButton";
            this.NoneButton.Size = new System.Drawing.Size(56, 22);
            this.NoneButton.Text = "None";
            this.NoneButton.Click += new System.EventHandler(this.NoneButton_Click);
            // 
            // InvertButton
            // 
            this.InvertButton.Image = SyviNia.Analyzer.Properties.Resources.ImpExpGlyph;
            this.InvertButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.InvertButton.Name = "InvertButton";
            this.InvertButton.Size = new System.Drawing.Size(57, 22);
            this.InvertButton.Text = "Invert";
            this.InvertButton.Click += new System.EventHandler(this.InvertButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // SearchSpyBar
            // 
            this.SearchSpyBar.BackgroundImage = SyviNia.Analyzer.Properties.Resources.ToolStripBGGel;
            this.SearchSpyBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.SearchSpyBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.SearchSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.SearchSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SearchToolStripLabel,
            this.FindTextToolStripTextBox,
            this.FindToolStripButton,
            this.ClearToolStripButton});
            this.SearchSpyBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.SearchSpyBar.Location = new System.Drawing.Point(1, 1);
            this.SearchSpyBar.Name = "SearchSpyBar";
            this.SearchSpyBar.Padding = new System.Windows.Forms.Padding(0);
            this.SearchSpyBar.Size = new System.Drawing.Size(338, 25);
            this.SearchSpyBar.TabIndex = 20;
            this.SearchSpyBar.Text = "spyBar4";
            // 
            // SearchToolStripLabel
            // 
            this.SearchToolStripLabel.Name = "SearchToolStripLabel";
            this.SearchToolStripLabel.Size = new System.Drawing.Size(42, 22);
            this.SearchToolStripLabel.Text = "Search";
            // 
            // FindTextToolStripTextBox
            // 
            this.FindTextToolStripTextBox.Name = "FindTextToolStripTextBox";
            this.FindTextToolStripTextBox.Size = new System.Drawing.Size(100, 25);
            // Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
            this.FindTextToolStripTextBox.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            this.FindTextToolStripTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FindTextToolStripTextBox_KeyPress);
            // 
            // FindToolStripButton
            // 
            this.FindToolStripButton.Image = SyviNia.Analyzer.Properties.Resources.FilterGlyph;
            this.FindToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FindToolStripButton.Name = "FindToolStripButton";
            this.FindToolStripButton.Size = new System.Drawing.Size(50, 22);
            this.FindToolStripButton.Text = "Find";
            this.FindToolStripButton.Click += new System.EventHandler(this.FindToolStripButton_Click);
            // 
            // ClearToolStripButton
            // 
            this.ClearToolStripButton.Image = SyviNia.Analyzer.Properties.Resources.ClearGlyph;
            this.ClearToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ClearToolStripButton.Name = "ClearToolStripButton";
            this.ClearToolStripButton.Size = new System.Drawing.Size(54, 22);
            this.ClearToolStripButton.Text = "Clear";
            this.ClearToolStripButton.Click += new System.EventHandler(this.ClearToolStripButton_Click);
            // 
            // borderPanel2
            // 
            this.borderPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel2.Controls.Add(this.SelectedTree);
            this.borderPanel2.Controls.Add(this.spyBar1);
            this.borderPanel2.Controls.Add(this.spyBar2);
            this.borderPanel2.Location = new System.Drawing.Point(8, 8);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel2.ShowBorder = true;
            this.borderPanel2.Size = new System.Drawing.Size(340, 302);
            this.borderPanel2.TabIndex = 15;
            // 
            // SelectedTree
            // 
            this.SelectedTree.BackColor = System.Drawing.SystemColors.Window;
            this.SelectedTree.Changing = false;
            this.SelectedTree.Columns.Add(this.viewColumn3);
            this.SelectedTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SelectedTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.SelectedTree.Location = new System.Drawing.Point(1, 51);
            this.SelectedTree.Name = "SelectedTree";
            this.SelectedTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SelectedTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.SelectedTree.SelectedIndex = -1;
            this.SelectedTree.SelectedNode = null;
            this.SelectedTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.SelectedTree.ShowHeader = false;
            this.SelectedTree.Size = new System.Drawing.Size(338, 250);
            this.SelectedTree.TabIndex = 22;
            this.SelectedTree.NodeCheckStateChanged += new SyviNia.Controls.NodeCheckStateChangedEventHandler(this.SelectedTree_NodeCheckStateChanged);
            // 
            // viewColumn3
            // 
            this.viewColumn3.FillWidth = true;
            this.viewColumn3.ID = "";
            this.viewColumn3.Text = "";
            stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn3.TextFormat = stringFormat4;
            this.viewColumn3.Width = 335;
            // 
            // spyBar1
            // 
            this.spyBar1.BackgroundImage = SyviNia.Analyzer.Properties.Resources.ToolStripBGGel;
            this.spyBar1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.spyBar1.GripMargin = new System.Windows.Forms.Padding(0);
            this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectedNoneToolStripButton});
            this.spyBar1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.spyBar1.Location = new System.Drawing.Point(1, 26);
            this.spyBar1.Name = "spyBar1";
            this.spyBar1.Padding = new System.Windows.Forms.Padding(0);
            this.spyBar1.Size = new System.Drawing.Size(338, 25);
            this.spyBar1.TabIndex = 21;
            this.spyBar1.Text = "spyBar4";
            // 
            // SelectedNoneToolStripButton
            // 
            this.SelectedNoneToolStripButton.Image = SyviNia.Analyzer.Properties.Resources.UserRemoveGlyph;
            this.SelectedNoneToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SelectedNoneToolStripButton.Name = "SelectedNoneToolStripButton";
            this.SelectedNoneToolStripButton.Size = new System.Drawing.Size(89, 22);
            this.SelectedNoneToolStripButton.Text = "Unselect All";
            this.SelectedNoneToolStripButton.Click += new System.EventHandler(this.SelectedNoneToolStripButton_Click);
            // 
            // spyBar2
            // 
            this.spyBar2.BackgroundImage = SyviNia.Analyzer.Properties.Resources.ToolStripBGGel;
            this.spyBar2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.spyBar2.GripMargin = new System.Windows.Forms.Padding(0);
            this.spyBar2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectionLabel});
            this.spyBar2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.spyBar2.Location = new System.Drawing.Point(1, 1);
            this.spyBar2.Name = "spyBar2";
            this.spyBar2.Padding = new System.Windows.Forms.Padding(0);
            this.spyBar2.Size = new System.Drawing.Size(338, 25);
            this.spyBar2.TabIndex = 20;
            this.spyBar2.Text = "spyBar4";
            // 
            // selectionLabel
            // 
            this.selectionLabel.Name = "selectionLabel";
            this.selectionLabel.Size = new System.Drawing.Size(259, 22);
            this.selectionLabel.Text = "Showing all currently selected Users and Groups";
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
            this.viewColumn1.Width = 301;
            // 
            // OrganizationBrowseDialog2
            // 
            this.ClientSize = new System.Drawing.Size(754, 372);
            this.Name = "OrganizationBrowseDialog2";
            this.Text = "Select Users and Groups";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel1.PerformLayout();
            this.organizationBar.ResumeLayout(false);
            this.organizationBar.PerformLayout();
            this.SearchSpyBar.ResumeLayout(false);
            this.SearchSpyBar.PerformLayout();
            this.borderPanel2.ResumeLayout(false);
            this.borderPanel2.PerformLayout();
            this.spyBar1.ResumeLayout(false);
            this.spyBar1.PerformLayout();
            this.spyBar2.ResumeLayout(false);
            this.spyBar2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
