/*
 * Shows a checkable tree of schemas and, under each one, either its stored fields or its summaries
 * and aggregates, so the user can choose which members get stored. Settings maps each schema Type
 * to a string array of member names; Prepare builds the tree from that map and UpdateSettings
 * writes the ticks back through GetSelection. Both sides read nodes according to viewMode, so
 * UpdateSettings must run before viewMode changes. Schemas whose storage table already has records
 * show as disabled nodes and keep their settings. Toolbar buttons bulk-edit the ticks, and the
 * Saved menu stores and applies named selections for the selected schema.
 */
#region Using

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Properties;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;
using SyviNia.Loader;
using SyviNia.Reports;
using SyviNia.Updater;

#endregion

namespace SyviNia.Analyzer.Display
{
    public class FieldSelectionFrame : Frame
    {
        private BorderPanel borderPanel1;
        private CheckTreeView fieldSelectionTree;
        private ViewColumn viewColumn2;
        private SpyBar selectionSpyBar;
        private ToolStripButton All;
        private ToolStripButton None;
        private ToolStripButton Invert;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton View;
        private ToolStripMenuItem viewSummariesMenu;
        private ToolStripMenuItem viewFieldsMenu;
        private ToolStripDropDownButton Saved;
        private ToolStripMenuItem saveSelectionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripDropDownButton SelectionType;
        private ToolStripMenuItem Default;
        private ToolStripMenuItem Basic;
        private IContainer components;

        /// <summary>
        /// Supplies the menu texts built in Saved_DropDownOpening and the default name offered when
        /// saving a selection.
        /// </summary>
        private Localizer localizer;

        /// <summary>
        /// May be null; every hasData test checks it first, and a null storage makes all schemas
        /// editable.
        /// </summary>
        private Storage storage;
        /// <summary>
        /// Keys are schema Types and values are string arrays of member names; Prepare casts each
        /// value to string[], so other value types fail there.
        /// </summary>
        private Hashtable settings = new Hashtable();

        /// <summary>
        /// Chooses whether child nodes carry Member objects (Fields) or summary and aggregate info
        /// (Summaries); Prepare, GetSelection and item_Click all branch on it.
        /// </summary>
        private FieldSelectionView viewMode;

        public FieldSelectionFrame()
        {
            InitializeComponent();

            // The lookup keys match the Name values set in InitializeComponent; with no toolbar
            // icon set the buttons stay text-only.
            if (Icons.Toolbar != null)
            {
                selectionSpyBar.Items["All"].Image =
                    Icons.Toolbar.GetImage("SelectAll");
                selectionSpyBar.Items["None"].Image =
                    Icons.Toolbar.GetImage("SelectNone");
                selectionSpyBar.Items["Invert"].Image =
                    Icons.Toolbar.GetImage("SelectInvert");
                selectionSpyBar.Items["View"].Image =
                    Icons.Toolbar.GetImage("MagnifyingGlass");
                selectionSpyBar.Items["Saved"].Image =
                    Icons.Toolbar.GetImage("Save");
            }

            localizer = Analyzer.GetLocalizer("FieldSelectionFrame");
            // The stored flag becomes 1 or 0 and is cast to the enum, while the view menu handlers
            // store true with Summaries and false with Fields, so the enum's numeric values must
            // keep that pairing for the choice to survive a restart.
            viewMode = (FieldSelectionView)(Analyzer.Options.GetBoolean(
                "FieldSelectionViewSummaries", true) ? 1 : 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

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
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
            this.fieldSelectionTree = new SyviNia.Controls.CheckTreeView();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.selectionSpyBar = new SyviNia.Controls.SpyBar();
            this.All = new System.Windows.Forms.ToolStripButton();
            this.None = new System.Windows.Forms.ToolStripButton();
            this.Invert = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.View = new System.Windows.Forms.ToolStripDropDownButton();
            this.viewSummariesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.viewFieldsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.Saved = new System.Windows.Forms.ToolStripDropDownButton();
            this.saveSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.SelectionType = new System.Windows.Forms.ToolStripDropDownButton();
            this.Default = new System.Windows.Forms.ToolStripMenuItem();
            this.Basic = new System.Windows.Forms.ToolStripMenuItem();
            this.borderPanel1.SuspendLayout();
            this.selectionSpyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Controls.Add(this.fieldSelectionTree);
            this.borderPanel1.Controls.Add(this.selectionSpyBar);
            this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel1.Location = new System.Drawing.Point(0, 0);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel1.Size = new System.Drawing.Size(390, 320);
            this.borderPanel1.TabIndex = 2;
            // 
            // fieldSelectionTree
            // 
            this.fieldSelectionTree.BackColor = System.Drawing.SystemColors.Window;
            this.fieldSelectionTree.Changing = false;
            this.fieldSelectionTree.Columns.Add(this.viewColumn2);
            this.fieldSelectionTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fieldSelectionTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.fieldSelectionTree.Location = new System.Drawing.Point(1, 26);
            this.fieldSelectionTree.Name = "fieldSelectionTree";
            this.fieldSelectionTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.fieldSelectionTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.fieldSelectionTree.SelectedIndex = -1;
            this.fieldSelectionTree.SelectedNode = null;
            this.fieldSelectionTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.fieldSelectionTree.ShowBorder = false;
            this.fieldSelectionTree.Size = new System.Drawing.Size(388, 293);
            this.fieldSelectionTree.TabIndex = 0;
            this.fieldSelectionTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.fieldSelectionTree_NeedData);
            // 
            // viewColumn2
            // 
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.ID = "Item";
            this.viewColumn2.Text = "Item";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat1;
            this.viewColumn2.Width = 387;
            // 
            // selectionSpyBar
            // 
            this.selectionSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.selectionSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.All,
            this.None,
            this.Invert,
            this.toolStripSeparator1,
            this.SelectionType,
            this.toolStripSeparator2,
            this.View,
            this.Saved});
            this.selectionSpyBar.Location = new System.Drawing.Point(1, 1);
            this.selectionSpyBar.Name = "selectionSpyBar";
            this.selectionSpyBar.Size = new System.Drawing.Size(388, 25);
            this.selectionSpyBar.TabIndex = 4;
            this.selectionSpyBar.Text = "spyBar1";
            this.selectionSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
            // 
            // All
            // 
            this.All.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.All.Name = "All";
            this.All.Size = new System.Drawing.Size(25, 22);
            this.All.Tag = "1";
            this.All.Text = "All";
            // 
            // None
            // 
            this.None.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.None.Name = "None";
            this.None.Size = new System.Drawing.Size(40, 22);
            this.None.Tag = "1";
            this.None.Text = "None";
            // 
            // Invert
            // 
            this.Invert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Invert.Name = "Invert";
            this.Invert.Size = new System.Drawing.Size(41, 22);
            this.Invert.Tag = "1";
            this.Invert.Text = "Invert";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // View
            // 
            this.View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewSummariesMenu,
            this.viewFieldsMenu});
            this.View.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.View.Name = "View";
            this.View.Size = new System.Drawing.Size(45, 22);
            this.View.Tag = "1";
            this.View.Text = "View";
            this.View.DropDownOpening += new System.EventHandler(this.viewMenu_Popup);
            // 
            // viewSummariesMenu
            // 
            this.viewSummariesMenu.Name = "viewSummariesMenu";
            this.viewSummariesMenu.Size = new System.Drawing.Size(152, 22);
            this.viewSummariesMenu.Text = "Summaries";
            this.viewSummariesMenu.Click += new System.EventHandler(this.viewSummariesMenu_Click);
            // 
            // viewFieldsMenu
            // 
            this.viewFieldsMenu.Name = "viewFieldsMenu";
            this.viewFieldsMenu.Size = new System.Drawing.Size(152, 22);
            this.viewFieldsMenu.Text = "Fields";
            this.viewFieldsMenu.Click += new System.EventHandler(this.viewFieldsMenu_Click);
            // 
            // Saved
            // 
            this.Saved.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveSelectionToolStripMenuItem,
            this.toolStripMenuItem2});
            this.Saved.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Saved.Name = "Saved";
            this.Saved.Size = new System.Drawing.Size(51, 22);
            this.Saved.Text = "Saved";
            this.Saved.DropDownOpening += new System.EventHandler(this.Saved_DropDownOpening);
            // 
            // saveSelectionToolStripMenuItem
            // 
            this.saveSelectionToolStripMenuItem.Name = "saveSelectionToolStripMenuItem";
            this.saveSelectionToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.saveSelectionToolStripMenuItem.Text = "&Save selection...";
            this.saveSelectionToolStripMenuItem.Click += new System.EventHandler(this.saveSelectionToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(154, 6);
            // 
            // SelectionType
            // 
            this.SelectionType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Default,
            this.Basic});
            this.SelectionType.Image = global::SyviNia.Analyzer.Properties.Resources.Tick;
            this.SelectionType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SelectionType.Name = "SelectionType";
            this.SelectionType.Size = new System.Drawing.Size(84, 22);
            this.SelectionType.Text = "Selection";
            // 
            // Default
            // 
            this.Default.Image = global::SyviNia.Analyzer.Properties.Resources.GreenArrowCurve;
            this.Default.Name = "Default";
            this.Default.Size = new System.Drawing.Size(152, 22);
            this.Default.Text = "Default";
            this.Default.Click += new System.EventHandler(this.Default_Click);
            // 
            // Basic
            // 
            this.Basic.Image = global::SyviNia.Analyzer.Properties.Resources.Page;
            this.Basic.Name = "Basic";
            this.Basic.Size = new System.Drawing.Size(152, 22);
            this.Basic.Text = "Basic";
            this.Basic.Click += new System.EventHandler(this.Basic_Click);
            // 
            // FieldSelectionFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.borderPanel1);
            this.Name = "FieldSelectionFrame";
            this.Size = new System.Drawing.Size(390, 320);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel1.PerformLayout();
            this.selectionSpyBar.ResumeLayout(false);
            this.selectionSpyBar.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Ticks every editable child unless it is flagged advanced; Member nodes use IsAdvanced
        /// and ColumnInfo nodes use Advanced, and nodes carrying anything else keep their tick.
        /// </summary>
        private void SelectBasic()
        {
            // Changing is set before the loop and reset in finally, with one Invalidate
            // afterwards, so the per-node updates are batched and an exception cannot leave the
            // tree stuck in that state.
            fieldSelectionTree.Changing = true;

            try
            {
                // Only the children of top-level schema nodes are visited; schema nodes are
                // disabled in Prepare, and children of schemas with stored data are disabled too,
                // so the Enabled test leaves both untouched.
                foreach (CheckTreeViewNode schemaNode in
                    fieldSelectionTree.Nodes)
                    foreach (CheckTreeViewNode node in schemaNode)
                        if (node.Enabled)
                        {
                            if (node.UserData is Member)
                                node.Checked = !((Member)node.UserData).IsAdvanced;
                            else if (node.UserData is ColumnInfo)
                                node.Checked = !((ColumnInfo)node.UserData).Advanced;
                        }
            }
            finally
            {
                fieldSelectionTree.Changing = false;
                fieldSelectionTree.Invalidate();
            }
        }

        /// <summary>
        /// Same walk as SelectBasic, but the test is the ignore flag: IsIgnore for Member nodes and
        /// Ignore for ColumnInfo nodes.
        /// </summary>
        private void SelectDefault()
        {
            fieldSelectionTree.Changing = true;

            try
            {
                foreach (CheckTreeViewNode schemaNode in
                    fieldSelectionTree.Nodes)
                    foreach (CheckTreeViewNode node in schemaNode)
                        if (node.Enabled)
                        {
                            if (node.UserData is Member)
                                node.Checked = !((Member)node.UserData).IsIgnore;
                            else if (node.UserData is ColumnInfo)
                                node.Checked = !((ColumnInfo)node.UserData).Ignore;
                        }
            }
            finally
            {
                fieldSelectionTree.Changing = false;
                fieldSelectionTree.Invalidate();
            }
        }

        /// <summary>
        /// Ticks every enabled child node; disabled nodes keep their current state.
        /// </summary>
        private void SelectAll()
        {
            fieldSelectionTree.Changing = true;

            try
            {
                foreach (CheckTreeViewNode schemaNode in
                    fieldSelectionTree.Nodes)
                    foreach (CheckTreeViewNode node in schemaNode)
                        if (node.Enabled)
                            node.Checked = true;
            }
            finally
            {
                fieldSelectionTree.Changing = false;
                fieldSelectionTree.Invalidate();
            }
        }

        /// <summary>
        /// Flips each enabled child independently, so a schema with ticks on a and b and none on c
        /// ends with only c ticked.
        /// </summary>
        private void SelectInvert()
        {
            fieldSelectionTree.Changing = true;

            try
            {
                foreach (CheckTreeViewNode schemaNode in
                    fieldSelectionTree.Nodes)
                    foreach (CheckTreeViewNode node in schemaNode)
                        if (node.Enabled)
                            node.Checked = !node.Checked;
            }
            finally
            {
                fieldSelectionTree.Changing = false;
                fieldSelectionTree.Invalidate();
            }
        }

        /// <summary>
        /// Clears every enabled child; like the other bulk actions it changes only the tree, and
        /// settings change only when UpdateSettings runs.
        /// </summary>
        private void SelectNone()
        {
            fieldSelectionTree.Changing = true;

            try
            {
                foreach (CheckTreeViewNode schemaNode in
                    fieldSelectionTree.Nodes)
                    foreach (CheckTreeViewNode node in schemaNode)
                        if (node.Enabled)
                            node.Checked = false;
            }
            finally
            {
                fieldSelectionTree.Changing = false;
                fieldSelectionTree.Invalidate();
            }
        }

        public Storage Storage
        {
            get { return storage; }
            set { storage = value; }
        }

        /// <summary>
        /// The setter rejects null because Prepare, CullTo and UpdateSettings all use the table
        /// without a null check.
        /// </summary>
        public Hashtable Settings
        {
            get { return settings; }
            set
            {
                if (value == null)
                    throw new ArgumentException(
                        "Settings must not be set to null", "value");

                settings = value;
            }
        }

        /// <summary>
        /// Keeps only the entries whose schema is in schemas and rebuilds the tree; with entries
        /// for A, B and C and schemas [A, C], B is dropped. A new table is filled instead of
        /// removing keys while enumerating, because a Hashtable throws when it is changed during
        /// enumeration.
        /// </summary>
        public void CullTo(Type[] schemas)
        {
            Hashtable newSettings = new Hashtable();

            foreach (Type schema in settings.Keys)
                if (Array.IndexOf(schemas, schema) != -1)
                    newSettings.Add(schema, settings[schema]);

            settings = newSettings;

            Prepare();
        }

        /// <summary>
        /// Gives each schema without a selection (no key, or a null value) a default of its
        /// visible, non-ignored, stored member names, sorted; schemas that already have an entry
        /// keep it. The tree is then rebuilt from the whole table.
        /// </summary>
        public void Prepare(Type[] schemas)
        {
            foreach (Type schema in schemas)
                if (settings[schema] == null)
                {
                    Member[] members = Member.GetMembers(schema);

                    ArrayList names = new ArrayList();

                    foreach (Member member in members)
                        if (!member.IsHidden && !member.IsIgnore && 
                            member.IsStored)
                            names.Add(member.Name);

                    string[] array = (string[])names.ToArray(typeof(string));

                    Array.Sort(array);

                    settings[schema] = array;
                }

            Prepare();
        }

        /// <summary>
        /// Rebuilds the tree from settings: one node per schema with its children for the current
        /// viewMode, then sorts schema nodes and the children under each.
        /// </summary>
        public void Prepare()
        {
            fieldSelectionTree.Changing = true;
            // The wait cursor and Changing are set before the try, and the finally restores both
            // even when an invalid viewMode throws partway through.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                fieldSelectionTree.Nodes.Clear();

                foreach (Type schema in settings.Keys)
                {
                    CheckTreeViewNode schemaNode = (CheckTreeViewNode)
                        fieldSelectionTree.Nodes.Add(
                            Info.GetSchemaName(schema),
                            schema);

                    // Schema nodes are ticked, have no checkbox and are disabled; UpdateSettings
                    // removes a schema only if its node is unticked, and the bulk actions skip
                    // disabled nodes.
                    schemaNode.Checked = true;
                    schemaNode.ShowCheckbox = false;
                    schemaNode.Enabled = false;

                    // A schema counts as having data only when its table exists and holds at least
                    // one record; such schemas get read-only child nodes below.
                    bool hasData = storage != null && storage.GetTable(schema) != null
                                   && storage.GetTable(schema).Records > 0;

                    // included stays null when there is no data or storage returns no list, and
                    // null means no restriction from storage; otherwise a member must appear in it
                    // to be ticked.
                    Hashtable included = null;
                    string[] includedMembersArray =
                        (hasData ? this.storage.GetIncludedMembers(schema)
                                    : null);
                    if (includedMembersArray != null)
                    {
                        included = new Hashtable();
                        foreach (string member in includedMembersArray)
                            included.Add(member, null);
                    }

                    // Copied into a Hashtable so the membership tests below are lookups instead of
                    // array scans.
                    Hashtable selected = new Hashtable();
                    foreach (string storedMember in (string[])settings[schema])
                        selected.Add(storedMember, null);

                    if (viewMode == FieldSelectionView.Fields)
                        foreach (Member field in Member.GetMembers(schema))
                        {
                            // Check for storage parameter must also be in 
                            // viewmode fields
                            if (!field.IsHidden && field.IsStored)
                            {
                                CheckTreeViewNode treeItem = (CheckTreeViewNode)schemaNode.Add(
                                    field.DisplayName, field);

                                treeItem.Checked = (included == null || 
                                    included.ContainsKey(field.Name)) && 
                                    selected.ContainsKey(field.Name);
                                treeItem.Enabled = !hasData;
                            }
                        }
                    else if (viewMode == FieldSelectionView.Summaries)
                    {
                        // The summaries from Summaries.Get are listed first, then its aggregates
                        // except the one whose expression is Column.All.
                        Summaries summaries = Summaries.Get(schema, null, true, true);

                        // Summaries first...
                        foreach (SummaryInfo info in summaries.Keys)
                        {
                            CheckTreeViewNode item =
                                (CheckTreeViewNode)schemaNode.Add(
                                info.Name, info);

                            string[] usedMembers = info.UsedMembers;
                            // A summary is ticked only when every member it uses is both allowed
                            // by storage and selected; with selected {a, b}, a summary using a and
                            // b is ticked and one using a and c is not. A summary that uses no
                            // members stays ticked.
                            bool include = true;
                            foreach (string member in usedMembers)
                                if ((included != null && 
                                    !included.ContainsKey(member)) ||
                                    !selected.ContainsKey(member))
                                {
                                    include = false;
                                    break;
                                }

                            item.Checked = include;
                            item.Enabled = !hasData;
                        }

                        // Aggregates
                        foreach (AggregateInfo info in summaries.Aggregates)
                            if (info.Expression != Column.All)
                            {
                                CheckTreeViewNode item =
                                    (CheckTreeViewNode)schemaNode.Add(
                                    info.Name, info);

                                // Same all-members-present rule as for summaries above.
                                string[] usedMembers = info.UsedMembers;
                                bool include = true;
                                foreach (string member in usedMembers)
                                    if ((included != null &&
                                        !included.ContainsKey(member)) ||
                                        !selected.ContainsKey(member))
                                    {
                                        include = false;
                                        break;
                                    }

                                item.Checked = include;
                                item.Enabled = !hasData;
                            }
                    }
                    else
                        throw new InvalidOperationException(
                            "ViewMode was set to an invalid value");

                    schemaNode.Expanded = true;
                    schemaNode.Sort();
                }

                this.fieldSelectionTree.Nodes.Sort();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                fieldSelectionTree.Changing = false;
                fieldSelectionTree.UpdateView();
            }
        }

        /// <summary>
        /// Writes the tree back into settings; call it before changing viewMode, because
        /// GetSelection reads the nodes according to the current mode.
        /// </summary>
        public void UpdateSettings()
        {
            foreach (CheckTreeViewNode schemaNode in fieldSelectionTree.Nodes)
            {
                Type schema = (Type)schemaNode.UserData;
                if (schemaNode.Checked)
                {
                    // Schemas with stored records keep their existing entry, since their nodes are
                    // disabled and cannot have been changed.
                    bool hasData = (storage != null && storage.GetTable(schema) != null
                                    && storage.GetTable(schema).Records > 0);
                    if (!hasData)
                        settings[schema] = GetSelection(schemaNode, schema);
                }
                else if (settings.ContainsKey(schema))
                    settings.Remove(schema);
            }
        }

        /// <summary>
        /// Gets the manually selected field names.
        /// </summary>
        /// <param name="schemaNode">The schemaNode from which to read the selection.</param>
        /// <param name="schema">The schema of the node.</param>
        /// <returns>The selection of the node.</returns>
        private string[] GetSelection(CheckTreeViewNode schemaNode, Type schema)
        {
            // In Fields view the result is the ticked member names. In Summaries view a member is
            // dropped only when some node uses it and no ticked node does: with members a, b and
            // c, an unticked summary using a and b and a ticked aggregate using b, the result
            // holds b and c but not a.
            ArrayList list = new ArrayList();

            if (viewMode == FieldSelectionView.Fields)
            {
                foreach (CheckTreeViewNode node in schemaNode)
                {
                    if (node.Checked)
                        list.Add(((Member)node.UserData).Name);
                }
            }
            else if (viewMode == FieldSelectionView.Summaries)
            {
                // Summaries-specific:
                // Get a list of all non-hidden members
                Hashtable included =
                    new Hashtable();

                // Starts as every visible, non-ignored stored member; members used by any node are
                // removed below, leaving those no summary or aggregate mentions, which are kept
                // regardless of ticks.
                Hashtable memberHash = new Hashtable();
                foreach (Member member in Summaries.Get(schema, null, false, true).Members)
                    if (!member.IsHidden && !member.IsIgnore && member.IsStored)
                        memberHash.Add(member.Name, null);

                // Include members of all nodes that are selected
                foreach (CheckTreeViewNode node in schemaNode)
                {
                    string[] usedMembers;
                    // Every node in Summaries view must carry ColumnInfo data; anything else
                    // throws InvalidOperationException.
                    if (node.UserData is ColumnInfo)
                        usedMembers = ((ColumnInfo)node.UserData).UsedMembers;
                    else
                        throw new InvalidOperationException("Node UserData was not ColumnInfo");

                    foreach (string usedMember in usedMembers)
                    {
                        if (memberHash.ContainsKey(usedMember))
                            memberHash.Remove(usedMember);
                        // included is filled from ticked nodes only, and the ContainsKey test
                        // stops a member shared by two ticked nodes from throwing on a duplicate
                        // key.
                        if (node.Checked && !included.ContainsKey(usedMember))
                            included.Add(usedMember, null);
                    }
                }

                // Include members of all nodes that are not selected,
                // unless those members are used by a selected/checked node,
                // which is already included
                foreach (string nonSelectedMember in memberHash.Keys)
                    if (!included.ContainsKey(nonSelectedMember))
                        included.Add(nonSelectedMember, null);

                // Dump to list
                foreach (string includedMember in included.Keys)
                    list.Add(includedMember);
            }
            else
                throw new InvalidOperationException("ViewMode was set to an invalid value");

            // Hidden stored members are appended in both views, since hidden members never get a
            // node in Fields view.
            foreach (Member member in Member.GetMembers(schema))
                if (member.IsHidden && member.IsStored)
                    list.Add(member.Name);

            return (string[])list.ToArray(typeof(string));
        }

        private void viewSummariesMenu_Click(object sender, EventArgs e)
        {
            // Settings are captured while viewMode still holds the old mode, because GetSelection
            // reads the nodes in the old layout; the new mode is stored in Options and the tree is
            // rebuilt.
            UpdateSettings();
            viewMode = FieldSelectionView.Summaries;
            Analyzer.Options.SetBoolean("FieldSelectionViewSummaries", true);
            Prepare();
        }

        private void viewFieldsMenu_Click(object sender, EventArgs e)
        {
            UpdateSettings();
            viewMode = FieldSelectionView.Fields;
            Analyzer.Options.SetBoolean("FieldSelectionViewSummaries", false);
            Prepare();
        }

        private void viewMenu_Popup(object sender, EventArgs e)
        {
            // Keeps the two view items acting as a radio pair each time the menu opens.
            viewSummariesMenu.Checked = viewMode == FieldSelectionView.Summaries;
            viewFieldsMenu.Checked = viewMode == FieldSelectionView.Fields;
        }

        private void fieldSelectionTree_NeedData(object sender, TreeViewNeedDataEventArgs e)
        {
            // Only nodes with children, which here means schema nodes, get the stripe background.
            if (e.Node.Count > 0)
                e.Item.BackColor = Colors.Stripe;
        }

        /// <summary>
        /// Applies a saved definition to the selected schema. Fields view ticks a node when its
        /// member name is in definition.Fields; Summaries view ticks a node only when every member
        /// it uses is in that list. Nodes carrying no data are unticked.
        /// </summary>
        void item_Click(object sender, EventArgs e)
        {
            Analyzer.FieldSelectionDefinition definition = (Analyzer.FieldSelectionDefinition)
                ((ToolStripItem)sender).Tag;

            // These items exist only when the Saved menu found a selected schema, and they are
            // disabled for schemas with data.
            TreeViewNode schemaNode = SelectedSchemaNode;
            Type schema = SelectedSchema;

            if (viewMode == FieldSelectionView.Fields)
            {
                foreach (CheckTreeViewNode subNode in schemaNode)
                {
                    if (subNode.UserData != null && subNode.UserData is Member)
                        subNode.Checked = Array.Find(definition.Fields, delegate(string s)
                            {
                                return s ==
                                    ((Member)subNode.UserData).Name;
                            }) != null;
                    else
                        subNode.Checked = false;
                }
            }
            else if (viewMode == FieldSelectionView.Summaries)
            {
                Summaries summeries = Summaries.Get(schema, null, false, true);

                foreach (CheckTreeViewNode subNode in schemaNode)
                {
                    if (subNode.UserData != null)
                    {                        
                        string[] usedMembers;
                        if (subNode.UserData is SummaryInfo)
                            usedMembers = ((SummaryInfo)subNode.UserData).UsedMembers;
                        else if (subNode.UserData is AggregateInfo)
                            usedMembers = ((AggregateInfo)subNode.UserData).UsedMembers;
                        else
                            usedMembers = null;

                        bool check = true;
                        for (int i = 0; i < usedMembers.Length; i++)
                            check &=
                                Array.Find(definition.Fields, delegate(string s)
                                {
                                    return s ==
                                        usedMembers[i];
                                }) != null;

                        subNode.Checked = check;
                    }
                    else
                        subNode.Checked = false;
                }
            }
            else
                throw new InvalidOperationException("ViewMode was set to an invalid value");
        }

        #region CheckTreeView ActiveNode

        /// <summary>
        /// Gets a node to work on, by rolling up from the selected node.
        /// </summary>
        /// <value>The schema node.</value>
        private TreeViewNode SelectedSchemaNode
        {
            // A node at level 2 is replaced by its parent, and a node at any other level is
            // returned as it is; null when nothing is selected.
            get
            {
                if (fieldSelectionTree.SelectedNode != null)
                    return fieldSelectionTree.SelectedNode.Level != 2 ? 
                        fieldSelectionTree.SelectedNode : 
                        fieldSelectionTree.SelectedNode.Parent;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the currently selected schema. Returns null none was selected.
        /// </summary>
        private Type SelectedSchema
        {
            // The node's UserData is cast to Type, so the returned node must be a schema node.
            get
            {
                return SelectedSchemaNode != null ? 
                    (Type)SelectedSchemaNode.UserData : null;
            }
        }

        #endregion

        /// <summary>
        /// Asks for a name, prefilled with a localized default, and only on confirmation stores the
        /// full result of GetSelection, hidden stored members included, as a named definition for
        /// the selected schema.
        /// </summary>
        private void saveSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Type schema = SelectedSchema;
            string fieldSelectionName = this.localizer.GetString("MyCustomFieldSelection");
            
            if (InputDialog.StringInput(this.localizer["EnterFieldSelectionName"],
                this.localizer["EnterFieldSelectionNamePrompt"],
                ref fieldSelectionName))
            {
                string[] fields = GetSelection((CheckTreeViewNode)SelectedSchemaNode, 
                    SelectedSchema);

                Analyzer.FieldSelectionDefinition definition =
                    new Analyzer.FieldSelectionDefinition(
                    fieldSelectionName, schema, fields);

                Analyzer.CustomFieldSelections.Add(definition);
            }
        }

        private void spyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatches by item Name; View, Saved and SelectionType match no case and do nothing
            // here. Basic and Default also have Click handlers of their own below.
            switch (e.ClickedItem.Name)
            {
                case "Basic": SelectBasic(); break;
                case "Default": SelectDefault(); break;
                case "All": SelectAll(); break;
                case "Invert": SelectInvert(); break;
                case "None": SelectNone(); break;
            }
        }

        private void Saved_DropDownOpening(object sender, EventArgs e)
        {
            // Counts down from the end and stops above index 1, so the save item and separator
            // stay and the rest of the menu is rebuilt; with five items, indexes 4, 3 and 2 are
            // removed.
            for (int i = this.Saved.DropDownItems.Count - 1; i > 1; i--)
            {
                this.Saved.DropDownItems.RemoveAt(i);
            }
            if (this.fieldSelectionTree.SelectedNode != null)
            {
                Type schema = SelectedSchema;
                if (schema != null)
                {
                    // Saved definitions are listed but disabled for schemas with stored records,
                    // matching the disabled nodes in the tree.
                    bool hasData = this.storage != null && storage.GetTable(schema) != null
                                   && storage.GetTable(schema).Records > 0;
                    this.saveSelectionToolStripMenuItem.Enabled = true;
                    this.saveSelectionToolStripMenuItem.Text = 
                        localizer.GetFormat("SaveCustomFieldSelection", 
                        SyviNia.Loader.Info.GetSchemaName(schema));

                    Analyzer.FieldSelectionDefinition[] definitions = 
                        Analyzer.CustomFieldSelections.GetDefinitions(schema);

                    // An empty list gets one disabled placeholder item, so the menu never shows
                    // only the save item and separator.
                    if (definitions.Length == 0)
                    {
                        ToolStripItem item = new ToolStripMenuItem();
                        item.Text = localizer.GetString("NoCustomFieldSelections");
                        item.Enabled = false;
                        this.Saved.DropDownItems.Add(item);
                    }
                    else
                    {
                        foreach (Analyzer.FieldSelectionDefinition definition in definitions)
                        {
                            ToolStripItem item = new ToolStripMenuItem();
                            item.Text = definition.Name;
                            item.Enabled = !hasData;
                            item.Tag = definition;
                            // Each item carries its definition in Tag, which item_Click reads
                            // back.
                            item.Click += new EventHandler(item_Click);

                            this.Saved.DropDownItems.Add(item);
                        }
                    }
                }
                else
                {
                    // A selection that resolves to no schema disables saving and shows a
                    // placeholder name in the item text.
                    this.saveSelectionToolStripMenuItem.Enabled = false;
                    this.saveSelectionToolStripMenuItem.Text = 
                        localizer.GetFormat("SaveCustomFieldSelection", "??");
                }
            }
            else
            {
                // With nothing selected there is no schema to list or save for, so only a disabled
                // hint is shown and saving is disabled.
                ToolStripItem item = new ToolStripMenuItem();
                item.Text = localizer.GetString("CustomNoItemSelected");
                item.Enabled = false;
                this.Saved.DropDownItems.Add(item);

                this.saveSelectionToolStripMenuItem.Enabled = false;
                this.saveSelectionToolStripMenuItem.Text =
                    localizer.GetFormat("SaveCustomFieldSelection", "??");
            }
        }

        /// <summary>
        /// Menu route to SelectDefault from the Selection drop-down.
        /// </summary>
        private void Default_Click(object sender, EventArgs e)
        {
            SelectDefault();
        }

        /// <summary>
        /// Menu route to SelectBasic from the Selection drop-down.
        /// </summary>
        private void Basic_Click(object sender, EventArgs e)
        {
            SelectBasic();
        }
    }
}
