/*
 * Drives the storage screen: a list of storages, a tree of the selected storage's inputs, and a
 * flat list or grouped tree of the selected input's import issues. The constructor wires the menu
 * items and view events to handlers that call the template methods (New, Open, Add, Import,
 * DeleteInput and others). Those methods change Analyzer.Storages or a storage's "inputs"
 * metadata, then call the Refresh methods to redo footers and button visibility. The views are
 * virtual, pulling each row through NeedData handlers that read Analyzer.Storages, inputData and
 * filteredIssues, so those must be set before a view's Count changes. Imports run through
 * Analyzer.TaskManager; Importing is set before the run and cleared in Tasks_TaskFinish, while a
 * timer repaints progress meanwhile.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Database;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;
using SyviNia.Controls;
using SyviNia.Analyzer.Properties;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Classes.Modules
{
    /// <summary>
    /// Module that owns one StorageModuleForm and keeps the selected storage's inputs in inputData.
    /// Most operations take the current selection from storageView.SelectedIndex and use it as an
    /// index into Analyzer.Storages, so the view's row order must match the list order.
    /// </summary>
    public class StorageModule : Module
    {
        /// <summary>
        /// Percent-encoded carriage return, used by EmailInfo as its line separator instead of a
        /// newline character.
        /// </summary>
        private static readonly string UrlCR = "%0D";

        /// <summary>
        /// Hold a reference to the currrent input data being displayed in the treeview.
        /// </summary>
        public InputCollection inputData = null;
        /// <summary>
        /// This is used by the background worker to hold a reference to the inputs being updated so that the treeview can be rebult when needed.
        /// </summary>
        public InputCollection threadedInputData = null;

        /// <summary>
        /// Created once in the constructor and returned by GetModuleForm; every handler reads and
        /// updates controls through it.
        /// </summary>
        private StorageModuleForm storageForm = null;

        /// <summary>
        /// Backing field for HideDisabledInputs; passed to InputTreeBuilder on each RebuildTree so
        /// disabled inputs are left out of the tree when true.
        /// </summary>
        private bool hideDisabledInputs = false;

        /// <summary>
        /// Builds the tree nodes from an InputCollection; the same instance is reused for every
        /// rebuild.
        /// </summary>
        private InputTreeBuilder treeHelper = new InputTreeBuilder();

#region Constructor and Methods
        /// <summary>
        /// Module-form colour pair, refreshed by RefreshColors.
        /// </summary>
        private EyeCandy.ColorPair colors;

        /// <summary>
        /// Order matters: the form and its handlers must exist before HideDisabledInputs is set,
        /// since the setter writes form controls. The three Refresh calls at the end read the views
        /// and Analyzer.Storages to set the first footers and button states.
        /// </summary>
        public StorageModule() : base()
        {
            //Localize from database.
            localizer = Analyzer.GetLocalizer( "Modules.Storage" );

            //Initialise form and manual localization.
            storageForm = new StorageModuleForm( this );
            Analyzer.Localize( storageForm );

            //Initialise Storage Inputs UI
            storageForm.inputsTreeView.Images = Icons.Toolbar.ImageList;
            storageForm.inputsTreeView.OverlayImages = Icons.Toolbar.ImageList;
            storageForm.inputsTreeView.ShowFooter = true;
            // NeedData makes the tree virtual: cell text is pulled per row by
            // InputsTreeViewNeedData from the Input in each node's UserData rather than stored in
            // the control.
            storageForm.inputsTreeView.NeedData += new TreeViewNeedDataEventHandler(InputsTreeViewNeedData);
            storageForm.inputsTreeView.SelectionChanged += new ViewSelectionChangedEventHandler(InputsTreeViewSelectionChanged);
            storageForm.inputsTreeView.DoubleClick += new EventHandler(inputsTreeView_DoubleClick);
            // Owner drawing is used for the progress column, painted by
            // inputsTreeView_OwnerDrawCell.
            storageForm.inputsTreeView.OwnerDrawCell += new ViewOwnerDrawCellEventHandler(inputsTreeView_OwnerDrawCell);
            storageForm.inputsTreeView.Expanding += new ExpandingEventHandler(inputsTreeView_Expanding);
            storageForm.inputsTreeView.Collapsing += new CollapsingEventHandler(inputsTreeView_Collapsing);
            // Files or folders dropped on the tree become inputs of the selected storage; DragOver
            // decides whether a drop is accepted.
            storageForm.inputsTreeView.DragDrop += new DragEventHandler(inputsTreeView_DragDrop);
            storageForm.inputsTreeView.DragOver += new DragEventHandler(inputsTreeView_DragOver);

            //Initialise Issues UI
            storageForm.issuesView.Images = Icons.Toolbar.ImageList;
            // The flat issues view is virtual too and reads its rows from filteredIssues by index.
            storageForm.issuesView.NeedData += new ViewNeedDataEventHandler(IssuesViewNeedData);
            storageForm.issuesView.SelectionChanged += new ViewSelectionChangedEventHandler(IssuesTreeViewSelectionChanged);
            storageForm.issuesHeaderBar.ImageList = Icons.Toolbar.ImageList;
            storageForm.issuesHeaderBar.ImageIndex = Icons.Toolbar["IssuesGlyph"];

            //Attach storage menu items to event handlers
            storageForm.storageNewMenuItem.Click += new EventHandler(storageNewMenuItem_Click);
            storageForm.storageOpenMenuItem.Click += new EventHandler(storageOpenMenuItem_Click);
            storageForm.storageCloseMenuItem.Click += new EventHandler(storageCloseMenuItem_Click);
            storageForm.storageClearMenuItem.Click += new EventHandler(storageClearMenuItem_Click);
            storageForm.storageDeleteMenuItem.Click += new EventHandler(storageDeleteMenuItem_Click);
            storageForm.storagePropertiesMenuItem.Click += new EventHandler(storagePropertiesMenuItem_Click);

            //Attach input menu items to event handlers
            storageForm.inputAddMenuItem.Click += new EventHandler(inputAddMenuItem_Click);
            storageForm.inputImportMenuItem.Click += new EventHandler(inputImportMenuItem_Click);
            storageForm.inputReloadMenuItem.Click += new EventHandler(inputReloadMenuItem_Click);
            storageForm.inputEditmenuItem.Click += new EventHandler(inputEditMenuItem_Click);
            storageForm.inputDeleteMenuItem.Click += new EventHandler(inputDeleteMenuItem_Click);
            storageForm.inputEnableMenuItem.Click += new EventHandler(inputEnableMenuItem_Click);

            //Attach issue menu items to event handlers
            storageForm.issuesContextMenu.Popup += new EventHandler(issuesContextMenu_Popup);
            storageForm.issueDismissMenuItem.Click += new EventHandler(issueDismissMenuItem_Click);
            storageForm.issuesDismissAllMenuItem.Click += new EventHandler(issuesDismissAllMenuItem_Click);
            storageForm.issueEmailMenuItem.Click += new EventHandler(issueEmailMenuItem_Click);
            storageForm.issuesCopyMenuItem.Click += new EventHandler(issuesCopyMenuItem_Click);

            //Initialise Issue Filter
            issueFilter = Analyzer.Options.GetInt32( "IssueFilter", 31 ); //if not found show all issues. default of 31.
            ((ToolStripMenuItem)(storageForm.issueFilterMenu.Items["FilterInformation"])).Checked = ( issueFilter & 1 ) == 1;
            ((ToolStripMenuItem)(storageForm.issueFilterMenu.Items["FilterLow"])).Checked         = ( issueFilter & 2 ) == 2;
            ((ToolStripMenuItem)(storageForm.issueFilterMenu.Items["FilterMedium"])).Checked      = ( issueFilter & 4 ) == 4;
            ((ToolStripMenuItem)(storageForm.issueFilterMenu.Items["FilterHigh"])).Checked        = ( issueFilter & 8 ) == 8;
            ((ToolStripMenuItem)(storageForm.issueFilterMenu.Items["FilterFatal"])).Checked       = ( issueFilter & 16 ) == 16;

            //Initialise Storage Navigation Page UI
            storageForm.storageView.Images = Icons.Toolbar.ImageList;
            // A change of storage selection goes to NavigatorViewSelectionChanged, which loads
            // that storage's inputs.
            storageForm.storageView.SelectionChanged += new ViewSelectionChangedEventHandler( NavigatorViewSelectionChanged );
            storageForm.storageView.NeedData += new ButtonViewNeedDataEventHandler( storageView_NeedData );
            storageForm.storageView.DoubleClick += new EventHandler( NavigatorViewDoubleClick );

            // The timer advances the marquee phase and repaints progress during imports; see
            // refreshingTimer_Tick.
            storageForm.refreshingTimer.Tick += new EventHandler(refreshingTimer_Tick);

            // Every finished task is reported here so the module can clear the Importing flag and
            // reload the tree of the storage the task named.
            Analyzer.TaskManager.TaskFinish += new Classes.Tasks.TaskEventHandler(Tasks_TaskFinish);

            //Initialise Storage area labels
            storageForm.RepairLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(RepairLinkClick);
            // The properties link reuses the menu handler, so both open the same dialog.
            storageForm.PropLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(storagePropertiesMenuItem_Click);

            //Temporarily hide the reload controls.
            ((Control)storageForm.inputsGroup["ReloadSelected"]).Visible = false;
            // With ReloadSelected hidden, RefreshInputsButtonState copies that hidden state into
            // inputReloadMenuItem.Enabled, so the menu item stays disabled as well.
            storageForm.inputReloadMenuItem.Visible = false;

            //Initialse data
            HideDisabledInputs = Analyzer.Options.GetBoolean( "HideDisabledInputs", false );
            // Setting the property rather than the field also updates the link caption and toolbar
            // glyph.
            RefreshNavPage();
            RefreshInputTreeView();
            RefreshIssueView();
        }

        /// <summary>
        /// Supplies the icon and caption for one storage row. The icon follows a fixed precedence:
        /// zip before damaged, damaged before read-only, then the plain storage icon.
        /// </summary>
        private void storageView_NeedData(object sender, ButtonViewNeedDataEventArgs e)
        {
            if (e.Item != null)
            {
                // e.ItemIndex is used directly as an index into Analyzer.Storages, so the view's
                // row order is the list order left by RefreshNavPage's sort.
                Storage storage = Analyzer.Storages[e.ItemIndex];
                e.Item.Image = storage.IsZipFile ? Icons.Toolbar["ZipGlyph"] : //Configure if it's a zip file.
                    (storage.Damaged ? Icons.Toolbar["StorageBrokenGlyph"] :  //Configure if it's damaged.
                    (storage.ReadOnly ? Icons.Toolbar["StorageLockedGlyph"] : Icons.Toolbar["ModuleStorages"]));  //Now for Readonly Items.

                // A storage whose folder sits directly inside the configured Storages path is
                // shown by its display name; one whose folder sits anywhere else is shown by its
                // full location.
                DirectoryInfo info = new DirectoryInfo( storage.Location );
                //url storages with storages folder
                if ( info.Parent.FullName != Analyzer.Paths["Storages"] )
                {
                    e.Item.Name = storage.Location;
                    return;
                }
                e.Item.Name = storage.DisplayName;
            }
        }

        public override int GetImageIndex()
        {
            return Icons.Toolbar["ModuleStorages"];
        }

        public override Image GetLargeImage()
        {
            return global::SyviNia.Analyzer.Properties.Resources.ModuleStorages48;
        }

        public override ModuleForm GetModuleForm()
        {
            return storageForm;
        }

        /// <summary>
        /// Called when the module is shown; if nothing is selected but storages exist, row 0 is
        /// selected so a storage is active on entry.
        /// </summary>
        public override void Enter(System.Windows.Forms.Control host)
        {
            base.Enter(host);
            Trace.WriteLine( "Storages dock entered." );

            //Select a storage.
            if(storageForm.storageView.SelectedIndex == -1 && storageForm.storageView.Count > 0)
            {
                storageForm.storageView.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The setter only stores the flag and updates the link caption and glyph; it does not
        /// rebuild the tree, so callers must rebuild for the change to show, as HideInputs does.
        /// </summary>
        public bool HideDisabledInputs
        {
            get
            {
                return hideDisabledInputs;
            }

            set
            {
                hideDisabledInputs = value;
                storageForm.hideDisabledLink.Text = hideDisabledInputs ? "Show Inactive Inputs" : "Hide Inactive Inputs";
                storageForm.inputsGroup["HideDisabledInputs"].Image = Icons.Toolbar.GetImage(value ? "SelectAll" : "SelectNone");
            }
        }

        /// <summary>
        /// Sets which issue toolbar buttons show. importing starts out true whenever the grouped
        /// issue tree is visible, which hides every button in grouped mode; otherwise it takes the
        /// selected storage's Importing flag, read only when the flat view has rows.
        /// </summary>
        private void RefreshIssuesToolbar()
        {
            bool hasIssues = storageForm.issuesView.Count > 0;
            bool importing = storageForm.issuesTree.Visible;
            // The lookup uses SelectedIndex directly, so it needs a storage selected whenever the
            // issues view has rows.
            if ( hasIssues && !importing && Analyzer.Storages[storageForm.storageView.SelectedIndex] != null )
                importing = Analyzer.Storages[storageForm.storageView.SelectedIndex].Importing;

            ((ToolStripItem)storageForm.issuesSpyBar.Items["Dismiss"]).Visible = !importing && ((Set)storageForm.issuesView.Selected).Count > 0;
            ((ToolStripItem)storageForm.issuesSpyBar.Items["DismissAll"]).Visible = !importing && hasIssues;
            ((ToolStripItem)storageForm.issuesSpyBar.Items["CreateIssueLog"]).Visible = !importing && hasIssues;
            ((ToolStripItem)storageForm.issuesSpyBar.Items["Copy"]).Visible = !importing && ((Set)storageForm.issuesView.Selected).Count == 1;
            ((ToolStripItem)storageForm.issuesSpyBar.Items["Email"]).Visible = !importing && hasIssues;
            ((ToolStripItem)storageForm.issuesSpyBar.Items["Help"]).Visible = !importing;
            // The context menu mirrors the toolbar, so it is refreshed after the visibility
            // changes above.
            RefreshIssuesPopUp();
        }

        /// <summary>
        /// Copies each toolbar button's visibility into the Enabled state of the matching context
        /// menu item; it also runs when the context menu pops up.
        /// </summary>
        private void RefreshIssuesPopUp()
        {
            storageForm.issueDismissMenuItem.Enabled = storageForm.issuesSpyBar.Items["Dismiss"].Visible;
            storageForm.issuesDismissAllMenuItem.Enabled = storageForm.issuesSpyBar.Items["DismissAll"].Visible;
            storageForm.issuesCopyMenuItem.Enabled = storageForm.issuesSpyBar.Items["Copy"].Visible;
            storageForm.issueEmailMenuItem.Enabled = storageForm.issuesSpyBar.Items["Email"].Visible;
        }

        /// <summary>
        /// Rebuilds filteredIssues from the selected tree node's Input, keeping only issues whose
        /// priority bit is set in issueFilter. It then shows them either as a flat virtual list or,
        /// when FilterGroup is checked, as a tree grouped by message prefix, and finally updates
        /// the toolbar.
        /// </summary>
        internal void RefreshIssueView()
        {

            storageForm.issuesView.Visible = !storageForm.FilterGroup.Checked;
            storageForm.issuesTree.Visible = storageForm.FilterGroup.Checked;

            if ( storageForm.inputsTreeView.SelectedNode != null )
            {
                // A selected node without an Input in UserData gets an empty issue list.
                Input input = (Input)storageForm.inputsTreeView.SelectedNode.UserData;
                if ( input == null )
                {
                    filteredIssues = new IssueCollection();
                    storageForm.issueViewColumn.Footer = localizer.GetString( "NoIssues" );
                    storageForm.issuesHeaderBar.Text = localizer.GetString( "IssuesHeader" );
                }
                else
                {
                    // Example: with issueFilter 6 (2+4), an input holding one low, one medium and
                    // one fatal issue keeps the first two, and the footer and header report 2.
                    filteredIssues = new IssueCollection( input.Issues.FindAll(delegate( Issue issue ) {
                        if (
                            ( issue.Priority == IssuePriority.None && ( issueFilter & 1 ) == 1  ) || //Information
                            ( issue.Priority == IssuePriority.Low && ( issueFilter & 2 ) == 2 ) || //Low
                            ( issue.Priority == IssuePriority.Medium && ( issueFilter & 4 ) == 4 ) || //Medium
                            ( issue.Priority == IssuePriority.High && ( issueFilter & 8 ) == 8 ) || //High
                            ( issue.Priority == IssuePriority.Fatal && ( issueFilter & 16 ) == 16 ) //Fatal
                           )
                            return true;
                        return false;
                    }));

                    // The counts are those of the filtered list, not of input.Issues, so they
                    // shrink as filter bits are cleared.
                    storageForm.issueViewColumn.Footer = Localizer.GetFormat( "IssuesCount",  filteredIssues.Count.ToString() );
                    storageForm.issuesHeaderBar.Text = localizer.GetFormat( "IssuesHeader2", filteredIssues.Count.ToString() );
                }
            }
            else
            {
                filteredIssues = new IssueCollection();
                storageForm.issueViewColumn.Footer = localizer.GetString( "NoInputSelected" );
                storageForm.issuesHeaderBar.Text = localizer.GetString( "IssuesHeader" );
            }

            // Grouped mode clears and rebuilds the whole tree on every call; the flat view only
            // needs its Count reset, since its rows are fetched later by IssuesViewNeedData.
            if ( storageForm.FilterGroup.Checked )
            {
                storageForm.issuesTree.Images  = Icons.Toolbar.ImageList;
                storageForm.issuesTree.Nodes.Clear();
                Dictionary<string, IssueCollection> hash = new Dictionary<string,IssueCollection>();
                foreach ( Issue issue in filteredIssues )
                {
                    // Messages are grouped by the text before the first colon. The count of 2
                    // stops the split there, so "Parse error: bad date: x" groups under "Parse
                    // error", and a message with no colon groups under its whole text.
                    string[] split = issue.Message.Split( new char[] { ':' }, 2 );
                    IssueCollection collection;
                    if ( !hash.TryGetValue( split[0], out collection ) )
                        hash.Add( split[0], collection = new IssueCollection() );
                    collection.Add( issue );
                }
                foreach ( KeyValuePair<string, IssueCollection> pair in hash )
                {
                    TreeViewNode node = storageForm.issuesTree.Nodes.Add( pair.Key );
                    int priority = 0;
                    foreach ( Issue issue in pair.Value )
                    {
                        // Each group's icon follows the largest integer value among its issues'
                        // priorities; a value outside the five listed cases leaves the node
                        // without an image.
                        priority = Math.Max( priority, (int)issue.Priority );
                        (node.Add( issue.Message )).UserData = issue;
                    }
                    switch ( (IssuePriority)priority )
                    {
                        case IssuePriority.None:
                            node.Image = Icons.Toolbar["Information"];
                            break;
                        case IssuePriority.Low:
                            node.Image = Icons.Toolbar["BangGreen"];
                            break;
                        case IssuePriority.Medium:
                            node.Image = Icons.Toolbar["BangAmber"];
                            break;
                        case IssuePriority.High:
                            node.Image = Icons.Toolbar["BangRed"];
                            break;
                        case IssuePriority.Fatal:
                            node.Image = Icons.Toolbar["BangBlack"];
                            break;
                    }
                }
            }
            else
            {
                // Setting Count makes the virtual list fetch rows from filteredIssues, so the
                // collection must be assigned before this line.
                storageForm.issuesView.Count = filteredIssues.Count;
            }

            RefreshIssuesToolbar();
        }

        /// <summary>
        /// Repopulates the input tree from the given collection, honouring hideDisabledInputs; a
        /// null or empty collection just clears the nodes. Changing is reset in finally so the view
        /// does not stay in its changing state if the builder throws.
        /// </summary>
        private void RebuildTree(InputCollection inputData)
        {
            if ( inputData != null && inputData.Count > 0 )
            {
                storageForm.inputsTreeView.Changing = true;
                try
                {
                    treeHelper.AddTreeViewNodes( storageForm.inputsTreeView.Nodes, inputData, hideDisabledInputs );
                }
                finally
                {
                    storageForm.inputsTreeView.Changing = false;
                }
            }
            else
                storageForm.inputsTreeView.Nodes.Clear();
        }

        /// <summary>
        /// Refresh the enabled/visible state of input section toolbar buttons
        /// </summary>
        public void RefreshInputsButtonState()
        {
            // navigatorSelected only means the storage list is non-empty; the index checks below
            // confirm a real selection before reading the storage.
            bool navigatorSelected = storageForm.storageView.Count > 0;
            bool inputsAvailable = storageForm.inputsTreeView.Count > 0;
            bool inputSelected = storageForm.inputsTreeView.SelectedNode != null;
            bool importing = false;
            bool readOnly = false;

            if ( navigatorSelected && storageForm.storageView.SelectedIndex > -1 && Analyzer.Storages[storageForm.storageView.SelectedIndex] != null )
            {
                importing = Analyzer.Storages[storageForm.storageView.SelectedIndex].Importing;
                readOnly = Analyzer.Storages[storageForm.storageView.SelectedIndex].ReadOnly;
            }

            storageForm.inputsGroup["ImportLogs"].Visible   = !importing && !readOnly;
            // Edit stays available for read-only storages, unlike delete and import. The single &
            // operators here only combine booleans that are already computed.
            storageForm.inputsGroup["EditInput"].Visible    = !importing & inputSelected & navigatorSelected;
            storageForm.inputsGroup["DeleteInput"].Visible  = !importing && !readOnly & inputSelected & navigatorSelected;
            storageForm.inputsGroup["ImportNewData"].Visible = !importing && !readOnly & inputSelected & navigatorSelected;
            storageForm.inputsGroup["ImportAllNewData"].Visible = !importing && !readOnly & inputsAvailable & navigatorSelected;
            storageForm.inputsGroup["ReloadAll"].Visible    = !importing && !readOnly & inputsAvailable & navigatorSelected;
            // The hide-disabled toggle is shown only when a storage is selected and its inputData
            // holds at least one input.
            storageForm.inputsGroup["HideDisabledInputs"].Visible = navigatorSelected && storageForm.storageView.SelectedIndex > -1 && inputData != null && inputData.Count > 0;

            // The menu items copy the toolbar visibility computed above, so menu and toolbar stay
            // in step.
            storageForm.inputAddMenuItem.Enabled = storageForm.inputsGroup["ImportLogs"].Visible;
            storageForm.inputEditmenuItem.Enabled = storageForm.inputsGroup["EditInput"].Visible;
            storageForm.inputDeleteMenuItem.Enabled = storageForm.inputsGroup["DeleteInput"].Visible;
            storageForm.inputImportMenuItem.Enabled = storageForm.inputsGroup["ImportNewData"].Visible;
            storageForm.inputReloadMenuItem.Enabled = storageForm.inputsGroup["ReloadSelected"].Visible;

            // refresh menu items for "enabled" and the "delete" so they represent the input item
            bool enabled = false;
            bool deleted = false;
            // Enabled and Deleted describe the selected Input; a node with no UserData leaves both
            // false.
            if( storageForm.inputsTreeView.SelectedNode != null && storageForm.inputsTreeView.SelectedNode.UserData != null )
            {
                enabled = ((Input)storageForm.inputsTreeView.SelectedNode.UserData).Enabled;
                deleted = ((Input)storageForm.inputsTreeView.SelectedNode.UserData).Deleted;
            }
            // A soft-deleted input cannot be toggled, matching the check in Enable.
            storageForm.inputEnableMenuItem.Enabled = !deleted && storageForm.inputDeleteMenuItem.Enabled;
            storageForm.inputEnableMenuItem.Checked = enabled;
            storageForm.inputDeleteMenuItem.Checked = deleted; ;
        }

        /// <summary>
        /// Refreshes only footer totals and button states; the tree nodes themselves are rebuilt
        /// separately by RebuildTree.
        /// </summary>
        private void RefreshInputTreeView()
        {
            RefreshInputFooter();
            RefreshInputsButtonState();
        }

        /// <summary>
        /// Fills the footer row of the input tree from inputData totals, or with zeros when no
        /// storage is selected. It needs inputData to be non-null whenever a storage is selected,
        /// which NavigatorViewSelectionChanged ensures by substituting an empty collection.
        /// </summary>
        internal void RefreshInputFooter()
        {
            if ( storageForm.storageView.SelectedIndex == -1 )
            {
                storageForm.inputsTreeView.Columns[0].Footer = Localizer.GetFormat( "InputsCount", 0 );
                storageForm.inputsTreeView.Columns[1].Footer = "0";
                storageForm.inputsTreeView.Columns[2].Footer = Metrics.ToSize(0);
                storageForm.inputsTreeView.Columns[3].Footer = Metrics.ToSize(0);
                storageForm.inputsTreeView.Columns[4].Footer = "0%";
                storageForm.inputsTreeView.Columns[6].Footer = "0";
                return;
            }

            long totalLocalFileSize = inputData.GetTotalSize();
            storageForm.inputsTreeView.Columns[0].Footer = Localizer.GetFormat( "InputsCount", inputData.GetInputCount() ); // calculate the number of inputs in tree
            // When any hits were filtered, the hits column shows total and filtered counts, such
            // as "1,200 / 300"; otherwise only the total in n0 format.
            if ( inputData.GetTotalFilteredHits() > 0 )
                storageForm.inputsTreeView.Columns[1].Footer = inputData.GetTotalHits().ToString( "n0" ) + " / " + inputData.GetTotalFilteredHits().ToString( "n0" ); //show filtered ( if any filters )
            else
                storageForm.inputsTreeView.Columns[1].Footer = inputData.GetTotalHits().ToString( "n0" ); //show server total hits.unfiltered
            storageForm.inputsTreeView.Columns[2].Footer = Metrics.ToSize(inputData.GetTotalBytes());

            // For collections that report records, the column shows the size from GetSizeNoSQL
            // followed by the GetSQLSize count, instead of the local file size.
            if ( inputData.ShowRecordsRatherThanSize() )
                storageForm.inputsTreeView.Columns[3].Footer = Metrics.ToSize( inputData.GetSizeNoSQL() ) + " / " + inputData.GetSQLSize().ToString( "n0" );
            else
                storageForm.inputsTreeView.Columns[3].Footer = Metrics.ToSize(totalLocalFileSize);

            // Uses the stored read position when set; otherwise it estimates it as bytes used plus
            // two per hit. Example: 900 bytes and 50 hits give 1000, which against a local size of
            // 2000 shows 50%. A position above the local size shows ??%, and a zero size with a
            // zero position shows 0%.
            long position = inputData.GetPosition() != 0 ? inputData.GetPosition() : inputData.GetTotalBytes() + ( inputData.GetTotalHits() * 2 );
            string progressString = "0%";
            if ( totalLocalFileSize != 0 && position <= totalLocalFileSize )
                progressString = ( (float)position / totalLocalFileSize * 100 ).ToString( "n0" ) + "%";
            else if ( position > totalLocalFileSize )
                progressString = "??%";
            storageForm.inputsTreeView.Columns[4].Footer = progressString;

            storageForm.inputsTreeView.Columns[6].Footer = inputData.GetTotalIssues().ToString();
        }

        /// <summary>
        /// Refreshes the storage list while keeping the currently selected storage selected.
        /// </summary>
        private void RefreshNavPage()
        {
            RefreshNavPage( (storageForm.storageView.SelectedIndex != -1) ? Analyzer.Storages[storageForm.storageView.SelectedIndex] : null );
        }

        /// <summary>
        /// Sorts Analyzer.Storages and resets the view's row count. Sorting can move storages, so
        /// the given storage is looked up again and reselected at its new index. Passing null
        /// leaves the index unchanged, pointing at whichever storage now sits there.
        /// </summary>
        private void RefreshNavPage(Storage selected)
        {
            storageForm.storageView.Columns[0].Footer = localizer.GetFormat("StorageCount", Analyzer.Storages.Count);

            Analyzer.Storages.Sort();
            storageForm.storageView.Count = Analyzer.Storages.Count;

            if ( selected != null )
            {
                int index = Analyzer.Storages.IndexOf( selected );
                if ( index != storageForm.storageView.SelectedIndex )
                    storageForm.storageView.SelectedIndex = index;
            }

            RefreshStorageButtonState();
        }

        /// <summary>
        /// Shows or hides the storage actions for the current selection. Every action needs a
        /// selection and no running import, Clear also needs a writable storage, and the publish
        /// links depend only on the WebModule permit.
        /// </summary>
        private void RefreshStorageButtonState()
        {
            bool importing = false;
            bool readOnly = false;

            bool navigatorSelected = storageForm.storageView.SelectedIndex > -1;

            if ( navigatorSelected )
            {
                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                importing = storage.Importing;
                readOnly = storage.ReadOnly;
            }

            storageForm.storagesGroup["CloseStorage"].Visible = !importing & navigatorSelected;
            storageForm.storagesGroup["DeleteStorage"].Visible = !importing & navigatorSelected;
            storageForm.storagesGroup["ClearStorage"].Visible = !importing && !readOnly & navigatorSelected;
            storageForm.storagesGroup["StorageProperties"].Visible = !importing & navigatorSelected;
            storageForm.storagesGroup["PurgeStorage"].Visible = !importing & navigatorSelected;
            storageForm.storagesGroup["ClearIssuesStorage"].Visible = !importing & navigatorSelected;
            storageForm.quickLinksGroup.Visible = !importing & navigatorSelected;
            storageForm.quickLinksGroup["PublishStorage"].Visible = Analyzer.Badge.Permits.Allow( "WebModule" );
            storageForm.quickLinksGroup["PublishReport"].Visible = Analyzer.Badge.Permits.Allow( "WebModule" );

            // NewStorage and OpenStorage visibility is not set in this method; their menu items
            // follow whatever state the form gave those buttons.
            storageForm.storageNewMenuItem.Enabled         = storageForm.storagesGroup["NewStorage"].Visible;
            storageForm.storageOpenMenuItem.Enabled        = storageForm.storagesGroup["OpenStorage"].Visible;
            storageForm.storageCloseMenuItem.Enabled       = storageForm.storagesGroup["CloseStorage"].Visible;
            storageForm.storageClearMenuItem.Enabled       = storageForm.storagesGroup["ClearStorage"].Visible;
            storageForm.storageDeleteMenuItem.Enabled      = storageForm.storagesGroup["DeleteStorage"].Visible;
            storageForm.storagePropertiesMenuItem.Enabled  = storageForm.storagesGroup["StorageProperties"].Visible;
            // The import-all and reload-all menu items reuse ClearStorage visibility, so they
            // share its rule: a selected storage that is neither importing nor read-only.
            storageForm.ImportAllMenuItem.Enabled          = storageForm.storagesGroup["ClearStorage"].Visible;
            storageForm.ReloadAllMenuItem.Enabled          = storageForm.storagesGroup["ClearStorage"].Visible;
            storageForm.ClearIssuesStorageMenuItem.Enabled = storageForm.storagesGroup["ClearIssuesStorage"].Visible;
        }

        /// <summary>
        /// Updates the module heading from the selected storage's display name, then refreshes the
        /// storage list.
        /// </summary>
        public override void Refresh()
        {
            if( storageForm.storageView.SelectedIndex > -1 )
                Heading = localizer.GetFormat("StorageHeader", Analyzer.Storages[storageForm.storageView.SelectedIndex].DisplayName);

            RefreshNavPage();
        }

        /// <summary>
        /// Update the colours used/current by all child controls
        /// </summary>
        public override void RefreshColors()
        {
            base.RefreshColors();
            // The pair is kept in the colors field, and the issues header bar is restyled
            // explicitly after the base refresh.
            colors = EyeCandy.GetColors(EyeCandy.Style.ModuleForm);

            //Set colours
            EyeCandy.UpdateUI(storageForm.issuesHeaderBar);
        }

        /// <summary>
        /// Runs a StorageRepairTask for the selected storage in a blocking dialog. It then reruns
        /// the selection handler so the damaged panel and input tree match the repaired state, and
        /// refreshes the list.
        /// </summary>
        private void RepairStorage()
        {
            if( storageForm.storageView.SelectedIndex > -1 )
            {
                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                SynchronousTaskDialog.Execute( global::SyviNia.Analyzer.Properties.Resources.StorageRepair32, new StorageRepairTask(storage) );
                NavigatorViewSelectionChanged(null, null);
                RefreshNavPage( null );
            }
        }

        /// <summary>
        /// Handles a change of selected storage: it sets the heading and shows the damaged panel,
        /// then loads the storage's "inputs" metadata into inputData (an empty collection if none)
        /// and rebuilds the tree. Repair and Properties also call it directly with null arguments.
        /// </summary>
        private void NavigatorViewSelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            bool storagesSelect = false;
            string heading = localizer.GetString("NoStorageHeader");
            if ( storageForm.storageView.SelectedIndex > -1 )
            {
                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                heading = localizer.GetFormat("StorageHeader", storage.DisplayName);
                storageForm.StorageDamagedpanel.Visible = storage.Damaged;
                inputData = (InputCollection)storage.GetMetaData("inputs");
                if( inputData == null )
                    inputData = new InputCollection();
                storagesSelect = true;
            }
            Heading = heading;

            RefreshStorageButtonState();
            // Zeroing the row count also covers the no-selection case, where no rebuild follows
            // and the tree then shows no rows.
            storageForm.inputsTreeView.Count = 0;
            if (storagesSelect) RebuildTree( inputData );
            RefreshInputTreeView();
        }

        private void NavigatorViewDoubleClick(object sender, EventArgs e)
        {
            Properties();
        }

        private void RepairLinkClick(object sender, EventArgs e)
        {
            RepairStorage();
        }

        /// <summary>
        /// Fills one tree row from the node's Input. Containers get a striped background and a name
        /// column from DisplayName, falling back to Path when that is null or empty; other inputs
        /// keep whatever column 0 the tree set.
        /// </summary>
        private void InputsTreeViewNeedData(object sender, TreeViewNeedDataEventArgs e)
        {
            if( e.Node != null && e.Node.UserData is Input )
            {
                Input input = (Input)e.Node.UserData;
                if( input is InputContainer )
                {
                    InputContainer container = (InputContainer)input;

                    string path = container.Path;
                    if( container.DisplayName != null && container.DisplayName != "" )
                        path = container.DisplayName;

                    e.Item.BackColor = EyeCandy.Colors.Stripe;
                    e.Item[0] = path;
                }

                e.Item[1] = input.TotalHits.ToString( "n0" );
                e.Item[2] = Metrics.ToSize(input.TotalBytesUsed);

                // Column 3 shows a record count for server, database, table and event-log inputs,
                // for inputs whose connection string ends in .evtx (an ordinal, case-sensitive
                // match) and for XMLFormat inputs; every other input shows a byte size.
                if ( input is InputServerContainer || input is InputDatabaseContainer || input is InputTable )
                {
                    e.Item[3] = input.Size.ToString( "n0" ); //show number of records
                }
                else if ( ( input is InputEventPCContainer ) || ( input is InputEventSessionLog ) ) //use normal metrics for Vista EventLog Containers
                {
                    e.Item[3] = input.Size.ToString( "n0" ); //show number of records
                }
                else if ( input.GetConnectionString() != null && input.GetConnectionString().EndsWith( ".evtx", StringComparison.Ordinal ) ) // legacy event log input, show number of records instead of bytes
                {
                    e.Item[3] = input.Size.ToString( "n0" ); //show number of records
                }
                else if ( input.Format is XMLFormat ) //XML meta data, number records instead of bytes
                {
                    e.Item[3] = input.Size.ToString( "n0" ); //show number of records
                }
                else
                {
                    e.Item[3] = Metrics.ToSize(input.Size);
                }

                // Colour precedence: deleted inputs are greyed and struck out, disabled ones
                // greyed, and ones that reached their issue limit shown red; only the first
                // matching case applies.
                if ( input.Deleted )
                {
                    e.Item.ForeColor = SystemColors.ControlDark;
                    e.Item.Strikeout = true;
                    e.Item.StrikeoutColour = Color.Gray;
                }
                else if  (!input.Enabled )
                    e.Item.ForeColor = SystemColors.ControlDark;
                else if ( input.IssuesLimitReached )
                    e.Item.ForeColor = Color.Red;

                // The overlay follows the priority returned by GetIssuePriority for the input's
                // issues; inputs without issues get no overlay.
                if ( input.Issues.Count > 0 )
                    switch ( input.Issues.GetIssuePriority() )
                    {
                        case IssuePriority.Fatal:
                            e.Item.OverlayImage = Icons.Toolbar["OverlayIssueFatal"];
                            break;
                        case IssuePriority.High:
                            e.Item.OverlayImage = Icons.Toolbar["OverlayIssueRed"];
                            break;
                        case IssuePriority.Medium:
                            e.Item.OverlayImage = Icons.Toolbar["OverlayIssueAmber"];
                            break;
                        case IssuePriority.Low:
                            e.Item.OverlayImage = Icons.Toolbar["OverlayIssueGreen"];
                            break;
                        case IssuePriority.None:
                            e.Item.OverlayImage = Icons.Toolbar["OverlayIssueBlue"];
                            break;
                    }

                // Column 5 shows the format's registered product name when Info knows the format
                // type, otherwise the input's group.
                if( input.Format != null )
                {
                    FormatInfo info = Info.GetInfo( input.Format.GetType() );
                    if ( info != null )
                        e.Item[5] = info.Product;
                    else
                        e.Item[5] = input.Group;
                }
                else if ( input.Group != null )
                    e.Item[5] = input.Group;

                // A container shows the issue total of its child inputs; any other input shows
                // TotalIssuesNoDebug rather than Issues.Count.
                if ( input is InputContainer )
                    e.Item[6] = ((InputContainer)e.Node.UserData).Inputs.GetTotalIssues().ToString();
                else
                    e.Item[6] = input.Issues.TotalIssuesNoDebug.ToString();
            }
        }

        /// <summary>
        /// A new input selection changes both the actions available and the issues listed.
        /// </summary>
        private void InputsTreeViewSelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            RefreshInputsButtonState();
            RefreshIssueView();
        }

        /// <summary>
        /// Double-click edits only while the Edit button is visible, so it follows the same rule as
        /// the toolbar: no import running, with both an input and a storage selected.
        /// </summary>
        private void inputsTreeView_DoubleClick(object sender, EventArgs e)
        {
            if (storageForm.inputsGroup["EditInput"].Visible)
                Edit();
        }

        /// <summary>
        /// Paints a progress bar in the cell, inset 2 pixels on each side. With a known size the
        /// fraction is Position/Size, or, when Position is zero, (TotalBytesUsed + 2 ×
        /// TotalHits)/Size; for example 300 bytes and 50 hits over a size of 800 give 0.5.
        /// </summary>
        private void inputsTreeView_OwnerDrawCell(object sender, ViewOwnerDrawCellEventArgs e)
        {
            TreeViewNode treeViewNode = storageForm.inputsTreeView.NodeByRow(e.ItemIndex);
            if ( treeViewNode != null && treeViewNode.UserData is Input )
            {
                Input input = (Input)storageForm.inputsTreeView.NodeByRow( e.ItemIndex ).UserData;

                long size = input.Size;
                float progress = 0f;

                Rectangle progressBar = new Rectangle(e.CellArea.Location, e.CellArea.Size);
                progressBar.Inflate(-2, -2);

                if (size != 0)
                {
                    if ( input.Position != 0 )
                    {
                        progress = (float)input.Position / size;
                    }
                    else
                    {
                        progress = (float)(input.TotalBytesUsed + (input.TotalHits * 2)) / size;
                    }
                    GelProgress.DrawProgress(e.Graphics, progressBar, progress);
                }
                else
                {
                    // A zero size with a positive position is drawn as full.
                    if ( input.Position > size ) //We don't know the size because it is streamed.
                    {
                        progress = 1f;
                        GelProgress.DrawProgress(e.Graphics, progressBar, progress);
                    }
                    else
                    {
                        // While the selected storage imports, the input being imported shows the
                        // running task's progress, as a marquee when that progress is unknown; the
                        // other inputs are drawn empty or full depending on whether any bytes were
                        // used.
                        if ( storageForm.storageView.SelectedIndex > -1 && Analyzer.Storages[storageForm.storageView.SelectedIndex].Importing) //If the storage is importing we can show the import progress instead of 100% progress bar or 0% progress bar.
                        {
                            TaskSnapshot snapshot = Analyzer.TaskManager.GetStorageImportTask( Analyzer.Storages[storageForm.storageView.SelectedIndex].Location );
                            if ( snapshot != null && snapshot.Task.IsRunning )
                            {
                                if( input.IsImporting() )
                                {
                                    progress = (float)snapshot.Progress;
                                    // The marquee phase is shifted four steps per row: with
                                    // marqueeOffset 3, row 2 gives (3 + 8) % 10 = 1, that is 0.1,
                                    // so neighbouring rows animate out of step.
                                    GelProgress.DrawProgress(e.Graphics, progressBar, progress, !snapshot.ProgressKnown, (((marqueeOffset + (e.ItemIndex * 4)) % 10) / 10f));
                                }
                                else
                                {
                                    if( input.TotalBytesUsed == 0 )
                                        GelProgress.DrawProgress(e.Graphics, progressBar, 0f);
                                    else
                                        GelProgress.DrawProgress(e.Graphics, progressBar, 100f);
                                }
                            }
                            else
                            {
                                if( input.TotalBytesUsed == 0 )
                                    GelProgress.DrawProgress(e.Graphics, progressBar, 0f);
                                else
                                    GelProgress.DrawProgress(e.Graphics, progressBar, 100f);
                            }
                        }
                        else
                        {
                            if( input.TotalBytesUsed == 0 )
                                GelProgress.DrawProgress(e.Graphics, progressBar, 0f);
                            else
                                GelProgress.DrawProgress(e.Graphics, progressBar, 100f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Issue selection decides whether Dismiss and Copy are shown.
        /// </summary>
        private void IssuesTreeViewSelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            RefreshIssuesToolbar();
        }

        /// <summary>
        /// Supplies flat-list row e.Index from filteredIssues and ignores indexes outside it.
        /// Column 1 shows the issue's data, or the localized NoData text when that is null.
        /// </summary>
        private void IssuesViewNeedData(object sender, ViewNeedDataEventArgs e)
        {
            if( e.Index > -1 && e.Index < filteredIssues.Count )
            {
                Issue issue = (Issue)filteredIssues[e.Index];
                switch (issue.Priority)
                {
                    case IssuePriority.Low:
                        e.Item.Image = Icons.Toolbar["BangGreen"];
                        break;
                    case IssuePriority.Medium:
                        e.Item.Image = Icons.Toolbar["BangAmber"];
                        break;
                    case IssuePriority.High:
                        e.Item.Image = Icons.Toolbar["BangRed"];
                        break;
                    case IssuePriority.Fatal:
                        e.Item.Image = Icons.Toolbar["BangBlack"];
                        break;
                    case IssuePriority.None:
                        e.Item.Image = Icons.Toolbar["Information"];
                        break;
                }
                e.Item[0] = issue.Message;
                e.Item[1] = ( issue.Data == null ) ? localizer.GetString( "NoData" ) : issue.Data.ToString();
            }
        }

        /// <summary>
        /// These wrappers adapt the EventHandler signature to the parameterless template methods
        /// below.
        /// </summary>
        private void Dismiss(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void DismissAll(object sender, EventArgs e)
        {
            DismissAll();
        }

        private void Email(object sender, EventArgs e)
        {
            EmailIssues();
        }

        private void Help(object sender, EventArgs e)
        {
            IssuesHelp();
        }

        private void Review(object sender, EventArgs e)
        {
            Review();
        }

        private void Copy(object sender, EventArgs e)
        {
            CopyIssues();
        }

        #endregion

        #region Template Methods
        /// <summary>
        /// Asks for a storage name and builds its folder under the Storages path, prefixed with the
        /// current date in yyyy-MM-dd form plus a space when DatePrefix is set. It refuses a path
        /// already open, creates the storage, and goes on to Add when importNow is checked.
        /// </summary>
        protected internal void New()
        {
            using ( CreateStorageLocation dialog = new CreateStorageLocation() )
            {
                dialog.importNow.Visible = true;
                if ( dialog.Execute(Analyzer.MainForm) )
                {

                    string directory = System.IO.Path.Combine(Analyzer.Paths["Storages"], (dialog.DatePrefix ? DateTime.Now.ToString("yyyy-MM-dd ") : "") + dialog.StorageName);

                    // Analyzer.Storages is indexed by path here; a non-null result means a storage
                    // with that path is already open.
                    if (Analyzer.Storages[directory] != null )
                    {
                        System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetFormat("ErrorAlreadyOpen", directory), "Invalid Operation", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        return;
                    }

                    if (New( directory ) && dialog.importNow.Checked)
                        Add();
                }
            }
        }

        /// <summary>
        /// Creates and registers a storage at location after a free-space check. A missing folder
        /// is created. For an existing folder that holds files the user is asked to confirm;
        /// answering No returns true without creating or adding a storage. Returns false on low
        /// disk space or on any creation failure.
        /// </summary>
        internal bool New( string location )
        {
            if (!Analyzer.MinHDSpaceCheck(location))
            {
                System.Windows.Forms.MessageBox.Show( storageForm, Analyzer.MinHDSizeMessage, "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }

            if ( !Directory.Exists( location ) )
            {
                try
                {
                    Directory.CreateDirectory( location );
                }
                catch ( Exception exception )
                {
                    Trace.WriteLine( "StorageModule:NEW: Unable to create directory : " + location );
                    Trace.WriteLine( exception.ToString() );
                    System.Windows.Forms.MessageBox.Show( storageForm, "Error creating " + location + ". Unable to create storage.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    return false;
                }
            }
            else if ( new DirectoryInfo( location ).GetFiles().Length > 0 &&
                DontShowAgainDialog.Show( storageForm, "StorageCreate", localizer.GetFormat( "ConfirmOverwrite", location ),
                    DialogResult.Yes, MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo ) == DialogResult.No )
                return true;

            try
            {
                // Any exception from creating, adding or saving settings shows its message and
                // returns false; on success RefreshNavPage selects the new storage.
                Storage storage = Storage.Create( location );
                Analyzer.Storages.Add( storage );
                Analyzer.CommitSettings();
                RefreshNavPage( storage );
            }
            catch ( Exception exception )
            {
                Trace.WriteLine( "StorageModule:NEW: Error deleting newly created directory : " + location );
                MessageBox.Show( exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens each storage picked in the dialog, skipping paths already present in
        /// Analyzer.Storages.
        /// </summary>
        internal void Open()
        {
            StorageOpenDialog dialog = new StorageOpenDialog();
            if ( dialog.Execute() )
            {
                foreach (string path in dialog.GetSelectedStorages())
                {
                    if (Analyzer.Storages[path] == null)
                    {
                        Open(path);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the storage and checks it against Analyzer.Limits; if allowed, it is added,
        /// settings are saved and it is selected. A refused storage is reported by ShowLogLimitHit
        /// and not added.
        /// </summary>
        internal void Open(string location)
        {
            Storage storage = Storage.Open( location );

            if (!Analyzer.Limits.CanOpenStorage(storage))
            {
                Analyzer.Limits.ShowLogLimitHit();
                return;
            }

            Analyzer.Storages.Add(storage);

            Analyzer.CommitSettings();

            RefreshNavPage( storage );
        }

        /// <summary>
        /// Removes the selected storage from the list and saves settings, then deletes its folder
        /// recursively if the close dialog asked for that. A delete failure is shown, but the
        /// storage stays closed.
        /// </summary>
        internal void Close()
        {
            if( storageForm.storageView.SelectedIndex < 0 )
            {
                System.Windows.Forms.MessageBox.Show(storageForm, localizer.GetString("PleaseSelectStorage"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using( StorageCloseDialog dialog = new StorageCloseDialog() )
            {
                if ( dialog.Execute(Analyzer.MainForm) )
                {
                    // The storage is taken before RemoveAt because the index no longer refers to
                    // it afterwards.
                    Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                    Analyzer.Storages.RemoveAt( storageForm.storageView.SelectedIndex );
                    Analyzer.CommitSettings();
                    if ( dialog.Delete )
                    {
                        try
                        {
                            Directory.Delete( storage.Location, true );
                        }
                        catch ( Exception e )
                        {
                            MessageBox.Show( e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                    }
                    RefreshNavPage(null);
                }
            }
        }

        /// <summary>
        /// After confirmation, empties the selected storage. The input byte total is subtracted
        /// from the global log size before storage.Clear runs; then, if there are inputs, ResetAll
        /// is called and the metadata is committed.
        /// </summary>
        internal void Clear()
        {
            if ( storageForm.storageView.SelectedIndex > -1 &&
                DontShowAgainDialog.Show( storageForm, "StorageClear", localizer.GetFormat( "ConfirmClear", Analyzer.Storages[storageForm.storageView.SelectedIndex].DisplayName ),
                    DialogResult.Yes, MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo ) == DialogResult.Yes )
            {

                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                InputCollection inputs = (InputCollection)storage.GetMetaData( "inputs" );
                if ( inputs != null )
                {
                    // Example: inputs totalling 5,000 bytes lower the global total by 5,000.
                    Analyzer.Storages.IncrementTotalLogSize(-inputs.GetTotalBytes());
                }

                storage.Clear();

                if ( inputs != null && inputs.Count > 0 )
                {
                    inputs.ResetAll();
                    storage.CommitMeta();
                }
                RefreshNavPage();
                RefreshInputTreeView();
                RefreshIssueView();
            }
        }

        /// <summary>
        /// Clears the import issues of every input of the selected storage after a Yes answer, then
        /// commits the metadata. Any exception, including one raised for a storage without inputs
        /// metadata, is caught, traced and shown.
        /// </summary>
        internal void DeleteAllIssues()
        {
            if(storageForm.storageView.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(storageForm, localizer.GetString("PleaseSelectStorage"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];

            if (storage != null)
            {
                if (MessageBox.Show("Are you sure you want to clear all the importing issues from: " + storage.DisplayName + "?", "Clear All Importing Issues", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        Trace.WriteLine("Clearing import issues for storage:" + storage.DisplayName);
                        ((InputCollection)storage.GetMetaData("inputs")).ClearAllIssues();
                        storage.CommitMeta();
                        Trace.WriteLine("Clearing import issues complete.");
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error deleting issues: " + storage.DisplayName + ". Exception: " + e.ToString());
                        MessageBox.Show("Error deleting issues: " + storage.DisplayName + ". Exception: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    RefreshNavPage(null);
                }
            }
            else
            {
                Trace.WriteLine("Error deleting issues from storage: Storage not found.");
                MessageBox.Show("Error deleting issues from storage: Storage not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Deletes the storage
        /// </summary>
        internal void Delete()
        {
            if (storageForm.storageView.SelectedIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show(storageForm, localizer.GetString("PleaseSelectStorage"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The storage is removed from the list and settings saved before its folder is
            // deleted, so a failed delete still leaves it closed; the folder is deleted only if it
            // exists.
            Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];

            if (storage != null)
            {
                if (MessageBox.Show("Are you sure you want to delete: " + storage.DisplayName + "?", "Delete Storage", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        Trace.WriteLine("Closing storage.");
                        Analyzer.Storages.RemoveAt(storageForm.storageView.SelectedIndex);
                        Analyzer.CommitSettings();
                        Trace.WriteLine("Close complete.");
                        if (Directory.Exists(storage.Location))
                        {
                            Trace.WriteLine("Deleting storage.");
                            Directory.Delete(storage.Location, true);
                            Trace.WriteLine("Deleting complete.");
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error deleting storage: " + storage.DisplayName + ". Exception: " + e.ToString());
                        MessageBox.Show("Error deleting storage: " + storage.DisplayName + ". Exception: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    RefreshNavPage(null);
                }
            }
            else
            {
                Trace.WriteLine("Error deleting storage: Storage not found.");
                MessageBox.Show("Error deleting storage: Storage not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Pop up a dialgog to show and alter the given storages settings
        /// </summary>
        internal void Properties()
        {

            // Field selections are committed only when the dialog returns OK.
            if ( storageForm.storageView.SelectedIndex > -1 )
            {
                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];

                // The damaged flag is sampled before the dialog; if the dialog changes it, the
                // selection handler reruns to update the damaged panel and reload the inputs.
                bool damaged = storage.Damaged;

                StoragePropertiesDialog propertiesDialog = new StoragePropertiesDialog(storage);

                if ( propertiesDialog.ShowDialog() == DialogResult.OK )
                    Analyzer.CommitFieldSelections();

                if ( damaged != storage.Damaged )
                    NavigatorViewSelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Runs the input wizard, starting on the selected storage if there is one. If the wizard
        /// returns no storage, it may create one whose NewStorageName has "?d" replaced by the
        /// current yyyy-MM-dd date. The wizard's inputs are then merged into the storage's
        /// metadata, a table is prepared for each schema, and an import can start.
        /// </summary>
        internal void Add()
        {
            InputWizalog dialog = new InputWizalog();

            dialog.ShowExistingStorages = true;
            dialog.ShowPrefixDateCheck = false;
            dialog.Storage = Analyzer.Storages.Valid(storageForm.storageView.SelectedIndex) ? Analyzer.Storages[storageForm.storageView.SelectedIndex] : null;

            if ( dialog.Execute(Analyzer.MainForm) )
            {
                Storage selected = dialog.Storage;

                /* A storage has been selected */
                if ( selected == null )
                {
                    if ( dialog.NewStorage )
                    {
                        string location = System.IO.Path.Combine(Analyzer.Paths["Storages"], dialog.NewStorageName.Replace("?d", DateTime.Now.ToString("yyyy-MM-dd")));

                        // Disk space is checked both before and after creation. A storage that
                        // fails the second check has its folder deleted and is never added to the
                        // list.
                        if (!Analyzer.MinHDSpaceCheck(location))
                        {
                            System.Windows.Forms.MessageBox.Show( storageForm, Analyzer.MinHDSizeMessage, "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                            return;
                        }

                        /* Try to create the selected storage */
                        try
                        {
                            selected = Storage.Create(location);
                        }
                        catch
                        {
                            Trace.WriteLine( "StorageModule:ADD: Error creating storage : " + location + ". Unable to create storage." );
                            System.Windows.Forms.MessageBox.Show( storageForm, "Error creating storage : " + location + ". Unable to create storage.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                            return;
                        }

                        //Check HD Space again.
                        if (!Analyzer.MinHDSpaceCheck(location))
                        {
                            Trace.WriteLine("Low hard drive space unable to import data for " + location + ". Unable to create storage.");
                            System.Windows.Forms.MessageBox.Show( storageForm, "Low hard drive space unable to import data for " + location + ". Unable to create storage.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                            //Storage not useable. Deleting
                            try
                            {
                                Directory.Delete( location, true );
                            }
                            catch ( Exception exception)
                            {
                                MessageBox.Show( exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                            }
                            return;
                        }
                        Analyzer.Storages.Add( selected );

                        Analyzer.CommitSettings();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show( "No Storage specified", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        return;
                    }
                }

                // The storage is selected in the list first; the wizard inputs are then merged and
                // stored under the "inputs" metadata key.
                RefreshNavPage( selected );

                inputData = (InputCollection)selected.GetMetaData( "inputs" );
                if ( inputData == null )
                    inputData = new InputCollection();
                inputData.Merge( dialog.Inputs );
                selected.SetMetaData( "inputs", inputData );

                // Schemas come from the chosen format when there is one, otherwise from the whole
                // loader group; tables that already exist are reused.
                foreach ( Type schemaType in ( dialog.LoaderFormat == null ) ? Info.GetSchemas( dialog.LoaderGroup ) : Info.GetSchemas( dialog.LoaderFormat ) )
                {
                    string[] fieldSelection = (string[])dialog.FieldSelectionSettings[schemaType];
                    string[] partitionSelection = (string[])dialog.PartitionSettings[schemaType];

                    Table table = selected.Exists( schemaType ) ? selected.GetTable( schemaType ) : selected.CreateTable( schemaType );

                    // Field and partition selections are applied only to empty tables, so a table
                    // that already holds records keeps its layout. An empty table left with no
                    // partition gets the default "[DateTime.Date]".
                    if ( table.Records == 0 )
                    {
                        if ( partitionSelection != null )
                            table.Partition = partitionSelection;

                        if ( fieldSelection != null )
                            table.Fields = FieldDef.Build( schemaType, fieldSelection );

                        if ( table.Partition.Length == 0 )
                            table.Partition = new string[] { "[DateTime.Date]" };
                    }
                }

                Analyzer.CommitFieldSelections();

                RebuildTree(inputData);
                RefreshInputTreeView();

                // Import uses storageView.SelectedIndex, which RefreshNavPage(selected) above
                // pointed at this storage.
                if ( dialog.ImportNow )
                    Import();
            }
        }

        /// <summary>
        /// Starts a background import of the selected input, or of everything under a selected
        /// container, into the selected storage. Importing is set before the task runs, so the
        /// refreshes below already hide conflicting actions; Tasks_TaskFinish clears it.
        /// </summary>
        internal void ImportInput()
        {
            if ( storageForm.storageView.SelectedIndex < 0 )
            {
                System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetString("PleaseSelectStorage"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            if ( storageForm.inputsTreeView.SelectedNode == null )
            {
                System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetString("PleaseSelectInput"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
            Input tree = (Input)storageForm.inputsTreeView.SelectedNode.UserData;

            storage.Importing = true;

            if (tree is InputContainer)
                Analyzer.TaskManager.Run(new ImportContainerTask(storage.Location, (InputContainer)tree));
            else
                Analyzer.TaskManager.Run(new ImportInputTask(storage.Location, tree));

            RefreshNavPage( storage );
            RefreshInputTreeView();
        }

        /// <summary>
        /// Works like ImportInput but runs reload tasks, after an OK/Cancel warning that the data
        /// is not cleared first.
        /// </summary>
        internal void ReloadInput()
        {
            if ( storageForm.storageView.SelectedIndex < 0 )
            {
                System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetString("PleaseSelectStorage"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            if ( storageForm.inputsTreeView.SelectedNode == null )
            {
                System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetString("PleaseSelectInput"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            if ( System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetString("ConfirmNoClear"), "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning ) != DialogResult.OK )
                return;

            Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
            Input tree = (Input)storageForm.inputsTreeView.SelectedNode.UserData;

            storage.Importing = true;

            if (tree is InputContainer)
                Analyzer.TaskManager.Run(new ReloadContainerTask(storage.Location, (InputContainer)tree));
            else
                Analyzer.TaskManager.Run(new ReloadInputTask(storage.Location, tree));

            RefreshNavPage( storage );
            RefreshInputTreeView();
        }

        /// <summary>
        /// Queues an ImportNewTask for the whole selected storage, which the task identifies by
        /// Location.
        /// </summary>
        internal void Import()
        {
            if ( storageForm.storageView.SelectedIndex < 0 )
            {
                System.Windows.Forms.MessageBox.Show( storageForm, localizer.GetString("PleaseSelectStorage"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
            storage.Importing = true;
            Analyzer.TaskManager.Run( new ImportNewTask( storage.Location ) );

            RefreshNavPage( storage );
            RefreshInputTreeView();
        }

        /// <summary>
        /// With no selection this only refreshes; with one it marks the storage importing and
        /// queues a ReloadStorageTask.
        /// </summary>
        internal void Reload()
        {
            if ( storageForm.storageView.SelectedIndex > -1 )
            {
                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                storage.Importing = true;
                Analyzer.TaskManager.Run( new ReloadStorageTask( storage.Location ) );
            }

            RefreshNavPage();
            RefreshInputTreeView();
        }

        /// <summary>
        /// Toggles soft deletion of the selected input. An input already marked deleted is restored
        /// without a prompt. Otherwise, after confirmation, it is marked deleted and detached: a
        /// top-level input with no hits is removed outright with RemoveforReal, one with hits by
        /// Remove, and a child input is removed from its parent's Inputs.
        /// </summary>
        internal void DeleteInput()
        {
            if( storageForm.inputsTreeView.SelectedNode != null )
            {
                Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                Input tree = (Input)storageForm.inputsTreeView.SelectedNode.UserData;

                if( tree.Deleted )
                {
                    // The restore path writes inputData back, so it needs inputData to be the
                    // selected storage's collection.
                    tree.Deleted = !tree.Deleted;
                    storage.SetMetaData("inputs", inputData);

                    RebuildTree(inputData);
                    RefreshInputTreeView();
                    RefreshIssueView();
                    return;
                }

                StringBuilder message = new StringBuilder();

                if( tree is InputContainer)
                    message.Append("this input folder");
                else
                    message.Append("'").Append(tree.InputName).Append("'");

                if ( MessageBox.Show("Are you sure you want to delete " + message + "?", "Delete Input", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
                {
                    // The delete path re-reads inputData from the storage's metadata before
                    // removing, then stores it back below.
                    inputData = (InputCollection)storage.GetMetaData("inputs");
                    tree.Deleted = !tree.Deleted;
                    if( tree.Parent == null )
                    {
                        if ( tree.TotalHits == 0 )
                            inputData.RemoveforReal(tree);
                        else
                            inputData.Remove(tree);
                    }
                    else
                    {
                        if ( tree is InputContainer )    //We if this is a container we need to remove the recursive flag from the parent.
                            tree.Parent.Recursive = false;

                        tree.Parent.Inputs.Remove(tree);
                    }

                    // Non-legacy event containers and servers with zero hits are also removed
                    // outright with RemoveforReal. The cast requires an event container's parent
                    // to be an NtServer.
                    if ( tree is InputEventContainer &&  ( tree.Parent != null && !((NtServer)tree.Parent).Legacy ) )  //Event Log container and not legacy
                    {
                        if ( tree.TotalHits == 0 )
                        {
                            tree.Parent.Inputs.RemoveforReal(tree);
                        }
                    }
                    else if ( tree is NtServer && !((NtServer)tree).Legacy )  // Vista Server and not legacy
                    {
                        if ( tree.TotalHits == 0 )
                        {
                            inputData.RemoveforReal(tree);
                        }
                    }

                    storage.SetMetaData("inputs", inputData);

                    RebuildTree(inputData);
                    RefreshInputTreeView();
                    RefreshIssueView();
                    // A warning follows that can be turned off through the don't-show-again
                    // dialog.
                    DontShowAgainDialog.Show( storageForm, "InputDelete", localizer.GetString( "WarnNoClear" ) );
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree straight from the selected storage's metadata using the current
        /// hideDisabledInputs value; a storage must be selected.
        /// </summary>
        internal void HideInputs()
        {
            RebuildTree( (InputCollection)(Analyzer.Storages[storageForm.storageView.SelectedIndex]).GetMetaData( "inputs" ) );
        }

        /// <summary>
        /// Opens the edit dialog for the selected input in full mode, read-only when the storage
        /// is. UpdateInput is false for NtServer and event-container inputs. On success the inputs
        /// metadata is written back and the tree rebuilt; a dialog that sets Reload starts a reload
        /// of the whole storage, not only this input.
        /// </summary>
        internal void Edit()
        {
            if( storageForm.inputsTreeView.SelectedNode != null )
            {
                InputEditDialog dialog = new InputEditDialog((Input)storageForm.inputsTreeView.SelectedNode.UserData, InputEditDialog.Mode.Full, Analyzer.Storages[storageForm.storageView.SelectedIndex].ReadOnly, true, true );
                dialog.storage = Analyzer.Storages[storageForm.storageView.SelectedIndex].Location;
                dialog.UpdateInput = !( (Input)storageForm.inputsTreeView.SelectedNode.UserData is NtServer ) &&
                       !( (Input)storageForm.inputsTreeView.SelectedNode.UserData is InputEventContainer );
                if( dialog.Execute() )
                {
                    Analyzer.Storages[storageForm.storageView.SelectedIndex].SetMetaData("inputs", inputData);

                    RebuildTree(inputData);
                    RefreshInputTreeView();
                    RefreshIssueView();

                    //If the changes have meant the file needs reloading we will reload as this should be quick.
                    if ( dialog.Reload )
                    {
                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Flips Enabled on the selected input unless it is soft-deleted, then saves the metadata.
        /// The tree is rebuilt only when disabled inputs are hidden and this input has just been
        /// disabled.
        /// </summary>
        internal void Enable()
        {
            if( storageForm.inputsTreeView.SelectedNode != null )
            {
                Input input = (Input)storageForm.inputsTreeView.SelectedNode.UserData;
                if ( !input.Deleted ) // we cant enable or disable an input that has been soft deleted.
                {
                    input.Enabled = !input.Enabled;
                    Analyzer.Storages[storageForm.storageView.SelectedIndex].SetMetaData("inputs", inputData);
                    if( hideDisabledInputs && !input.Enabled )
                    {
                        RebuildTree(inputData);
                    }
                    RefreshInputTreeView();
                    RefreshIssueView();
                }
            }
        }

        internal void Dismiss()
        {
            if( storageForm.inputsTreeView.SelectedNode != null )
            {
                Input input = (Input)storageForm.inputsTreeView.SelectedNode.UserData;
                // The issue selected in the filtered list view is found in the input's full issue
                // list and removed from there.
                Issue selectedIssue = (Issue)filteredIssues[storageForm.issuesView.SelectedIndex];
                for (int i = 0; i < input.Issues.Count; i++)
                {
                    // Casting to object forces reference equality, so only the selected issue
                    // object is removed, and an issue with equal content stays.
                    if ((object)input.Issues[i] == (object)selectedIssue)
                    {
                        input.Issues.RemoveAt(i);
                        break;
                    }
                }
                // The limit flag is reset after any dismissal, so the row no longer shows red.
                input.IssuesLimitReached = false;
                Analyzer.Storages[storageForm.storageView.SelectedIndex].SetMetaData("inputs", inputData);
                // The tree is rebuilt only when the input is disabled and has no issues left;
                // otherwise only the issue view and footer are refreshed.
                if(!input.Enabled && input.Issues.Count == 0)
                    RebuildTree(inputData);
                RefreshIssueView();
                RefreshInputFooter();
            }
        }

        /// <summary>
        /// After confirmation, clears every issue of the selected input, including those hidden by
        /// the filter, and resets its issue-limit flag.
        /// </summary>
        internal void DismissAll()
        {
            if( MessageBox.Show("Are you sure you want to dismiss all issues?", "Dismiss All Issues",  MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
            {
                if( storageForm.inputsTreeView.SelectedNode != null )
                {
                    Input input = (Input)storageForm.inputsTreeView.SelectedNode.UserData;
                    input.Issues.Clear();
                    input.IssuesLimitReached = false;
                    Analyzer.Storages[storageForm.storageView.SelectedIndex].SetMetaData("inputs", inputData);
                    if(!input.Enabled)
                        RebuildTree(inputData);
                    RefreshIssueView();
                    RefreshInputFooter();
                }
            }
        }

        /// <summary>
        /// Builds the e-mail text: a request to attach the issue log, the flat view's row count,
        /// and the selected input's name, loader group and format type. Machine and user details
        /// from SystemInformation and Environment follow. A selected input node is required, and
        /// every line ends with UrlCR.
        /// </summary>
        private string EmailInfo()
        {
            StringBuilder data = new StringBuilder();
            data.Append( localizer.GetString("PleaseAttachIslog") + UrlCR );
            data.Append( UrlCR );
            data.Append( "ISSUE INFORMATION" + UrlCR );
            data.Append( storageForm.issuesView.Count.ToString() + " issues encountered." + UrlCR );
            Input input = (Input)storageForm.inputsTreeView.SelectedNode.UserData;
            data.Append( "Input : " + storageForm.inputsTreeView.SelectedNode.Name + UrlCR );
            data.Append("Loader : " + input.Group + UrlCR);
            if ( input.Format != null )
                data.Append( "Format : " + input.Format.GetType().Name + UrlCR + UrlCR );
            else
                data.Append( UrlCR );
            data.Append( "SYSTEM INFORMATION" + UrlCR );
            data.Append( "ComputerName : " + System.Windows.Forms.SystemInformation.ComputerName + UrlCR );
            data.Append( "UserName : " + System.Windows.Forms.SystemInformation.UserName + UrlCR );
            data.Append( "UserDomainName : " + System.Windows.Forms.SystemInformation.UserDomainName + UrlCR );
            data.Append( "Network : " + System.Windows.Forms.SystemInformation.Network.ToString() + UrlCR );
            data.Append( "System OS : " + Environment.OSVersion + UrlCR );
            data.Append( "Memory used : " + Environment.WorkingSet + UrlCR );
            data.Append( "Secure : " + System.Windows.Forms.SystemInformation.Secure.ToString() + UrlCR );
            data.Append( "MonitorCount : " + System.Windows.Forms.SystemInformation.MonitorCount + UrlCR );
            data.Append( "MonitorsSameDisplayFormat : " + System.Windows.Forms.SystemInformation.MonitorsSameDisplayFormat.ToString() + UrlCR );
            data.Append( "MousePresent : " + System.Windows.Forms.SystemInformation.MousePresent.ToString() + UrlCR );
            data.Append( "MouseButtonsSwapped : " + System.Windows.Forms.SystemInformation.MouseButtonsSwapped.ToString() + UrlCR );
            data.Append( "VirtualScreen : " + System.Windows.Forms.SystemInformation.VirtualScreen + UrlCR + UrlCR );
            return data.ToString();
        }

        /// <summary>
        /// The subject is the application name from AppStrings followed by " Issues".
        /// </summary>
        internal void EmailIssues()
        {
            Analyzer.EmailSupport(Analyzer.AppStrings.GetString("Name") + " Issues", EmailInfo());
        }

        /// <summary>
        /// Writes the Data of every issue of the selected input, one per line, to a chosen .islog
        /// file, ignoring the filter; a write failure shows ErrorCantWrite.
        /// </summary>
        internal void Review()
        {
            storageForm.createIssueLogSaveFileDialog.InitialDirectory = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
            storageForm.createIssueLogSaveFileDialog.DefaultExt = "islog";
            storageForm.createIssueLogSaveFileDialog.Filter = localizer["IssueLogFilter"];

            if( storageForm.createIssueLogSaveFileDialog.ShowDialog(Analyzer.MainForm) == DialogResult.OK )
            {
                Input input = (Input)storageForm.inputsTreeView.SelectedNode.UserData;
                try
                {
                    using(StreamWriter sw = new StreamWriter(storageForm.createIssueLogSaveFileDialog.FileName))
                    {
                        for(int i = 0; i < input.Issues.Count; i++)
                            sw.WriteLine(input.Issues[i].Data);
                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(storageForm, localizer.GetString("ErrorCantWrite"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Puts the input name and the selected issue's message and data on the clipboard, reading
        /// the flat view's columns 0 and 1 rather than filteredIssues.
        /// </summary>
        internal void CopyIssues()
        {
            Clipboard.SetDataObject( "Input : " + storageForm.inputsTreeView.SelectedNode.Name + "\r\n" +
                                    "Issue : " + storageForm.issuesView[storageForm.issuesView.SelectedIndex][0].ToString() + "\r\n" +
                                    "Info  : " + storageForm.issuesView[storageForm.issuesView.SelectedIndex][1].ToString() );
        }

        internal void IssuesHelp()
        {
            Analyzer.ShowHelp( "importing/Import_Issues/" );
        }
        #endregion

        #region Event Methods

        /// <summary>
        /// The menu handlers below forward to the template methods, which do their own selection
        /// checks.
        /// </summary>
        private void storageNewMenuItem_Click(object sender, EventArgs e)
        {
            New();
        }

        private void storageOpenMenuItem_Click(object sender, EventArgs e)
        {
            Open();
        }

        private void storageCloseMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void storageClearMenuItem_Click(object sender, EventArgs e)
        {
            Clear();
        }

        private void storageDeleteMenuItem_Click(object sender, EventArgs e)
        {
            Delete();
        }

        private void storagePropertiesMenuItem_Click(object sender, EventArgs e)
        {
            Properties();
        }

        private void inputImportMenuItem_Click(object sender, EventArgs e)
        {
            ImportInput();
        }

        private void inputReloadMenuItem_Click(object sender, EventArgs e)
        {
            ReloadInput();
        }

        private void inputAddMenuItem_Click(object sender, EventArgs e)
        {
            Add();
        }

        private void inputEditMenuItem_Click(object sender, EventArgs e)
        {
            Edit();
        }

        private void inputDeleteMenuItem_Click(object sender, EventArgs e)
        {
            DeleteInput();
        }

        private void inputEnableMenuItem_Click(object sender, EventArgs e)
        {
            Enable();
        }

        /// <summary>
        /// Refreshing before the popup opens keeps the menu items in step with the toolbar.
        /// </summary>
        private void issuesContextMenu_Popup(object sender, EventArgs e)
        {
            RefreshIssuesPopUp();
        }

        private void issueDismissMenuItem_Click(object sender, EventArgs e)
        {
            Dismiss(sender, e);
        }

        private void issuesDismissAllMenuItem_Click(object sender, EventArgs e)
        {
            DismissAll(sender, e);
        }

        private void issueEmailMenuItem_Click(object sender, EventArgs e)
        {
            Email(sender, e);
        }

        private void issuesCopyMenuItem_Click(object sender, EventArgs e)
        {
            Copy(sender, e);
        }

        /// <summary>
        /// The expanded state is stored on the container itself, so it is kept with the input data.
        /// </summary>
        private void inputsTreeView_Expanding(object sender, ExpandingEventArgs e)
        {
            if (e.Node.UserData is InputContainer)
                ((InputContainer)e.Node.UserData).Expanded = true;
        }

        private void inputsTreeView_Collapsing(object sender, CollapsingEventArgs e)
        {
            if (e.Node.UserData is InputContainer)
                ((InputContainer)e.Node.UserData).Expanded = false;
        }

        /// <summary>
        /// Groups the dropped paths by folder: a dropped directory becomes a key with an empty
        /// list, and a dropped file is added to the list for its parent directory. Each folder then
        /// maps to an existing container found by path, or to a new one added to inputData.
        /// </summary>
        private void inputsTreeView_DragDrop(object sender, DragEventArgs e)
        {
            string[] paths = (string[])e.Data.GetData( DataFormats.FileDrop );

            Hashtable parents = new Hashtable();

            foreach ( string path in paths )
            {
                if ( Directory.Exists( path ) )
                {
                    if ( parents[path] == null )
                        parents[path] = new ArrayList();
                }
                else
                {
                    string key = Path.GetDirectoryName( path );

                    if ( parents[key] == null )
                        parents[key] = new ArrayList();

                    ((ArrayList)parents[key]).Add( path );
                }
            }

            if ( parents.Count > 0 )
            {
                inputData = (InputCollection)Analyzer.Storages[storageForm.storageView.SelectedIndex].GetMetaData( "inputs" );
                if ( inputData == null )
                    inputData = new InputCollection();

                foreach ( DictionaryEntry entry in parents )
                {
                    string parent = (string)entry.Key;
                    ArrayList children = (ArrayList)entry.Value;

                    InputContainer container = inputData.FindContainer( parent );
                    if ( container == null )
                    {
                        container = new InputContainer();
                        container.Path = parent;
                        container.Group = Analyzer.Options.GetString( "LastLoaderGroup" );
                        // Example: dropping one folder alone gives it an empty list, so Recursive
                        // and GetLatest are true; dropping a single file from that folder gives
                        // the folder one child, so both are false.
                        container.Recursive = children.Count == 0;
                        container.GetLatest = children.Count == 0;
                        // The loader group falls back from the last-used one to the default group
                        // when the stored option is empty.
                        if ( container.Group == "" ) container.Group = Analyzer.Badge.Properties.GetString( "DefaultLoaderGroup" );
                        inputData.Add( container );
                    }

                    // A recursive container takes all subfolders and files found on disk;
                    // otherwise only the dropped files are added.
                    if ( container.Recursive )
                    {
                        container.AddDirectories( Directory.GetDirectories( container.GetFullPath() ) );
                        container.AddInputs( Directory.GetFiles( container.GetFullPath() ) );
                    }
                    else
                    {
                        container.AddInputs( (string[])children.ToArray( typeof( string ) ) );
                    }
                }

                // The updated collection is stored under "inputs" before the tree is rebuilt from
                // it.
                Analyzer.Storages[storageForm.storageView.SelectedIndex].SetMetaData( "inputs", inputData );

                RebuildTree(inputData);
                RefreshInputTreeView();
            }
        }

        /// <summary>
        /// Accepts a drop as a copy only when a storage is selected, it is not importing, and the
        /// data carries a non-empty file-drop list; otherwise the effect stays None.
        /// </summary>
        private void inputsTreeView_DragOver(object sender, DragEventArgs e)
        {
            bool navigatorSelected = storageForm.storageView.Count > 0;
            bool importing = false;
            if ( navigatorSelected && storageForm.storageView.SelectedIndex > -1 && Analyzer.Storages[storageForm.storageView.SelectedIndex] != null )
                importing = Analyzer.Storages[storageForm.storageView.SelectedIndex].Importing;

            e.Effect = DragDropEffects.None;

            if ( !importing && navigatorSelected && storageForm.storageView.SelectedIndex > -1 )
            {
                string[] paths = (string[])e.Data.GetData( DataFormats.FileDrop );

                if ( paths != null && paths.Length > 0 )
                    e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Runs whenever a background task finishes. For import, reload and server-update tasks it
        /// finds the storage by the task's Storage path and clears Importing; if that storage is
        /// selected, it reloads inputData and rebuilds the tree. For a purge task it rebuilds the
        /// tree when the selected storage's location is among those purged.
        /// </summary>
        private void Tasks_TaskFinish(object sender, SyviNia.Analyzer.Classes.Tasks.TaskEventArgs e)
        {
            if ( e.Task is UpdateNtServerInputs || e.Task is ImportNewTask || e.Task is ReloadStorageTask || e.Task is ImportInputTask || e.Task is ImportContainerTask )
            {
                Storage storage;
                // Every one of these task types names its storage, whose importing flag is cleared
                // here also for a task stopped before it ran (its Close never runs).
                if ( e.Task is ImportNewTask )
                    storage = Analyzer.Storages[((ImportNewTask)e.Task).Storage];
                else if ( e.Task is ReloadStorageTask )
                    storage = Analyzer.Storages[((ReloadStorageTask)e.Task).Storage];
                else if ( e.Task is UpdateNtServerInputs )
                    storage = Analyzer.Storages[((UpdateNtServerInputs)e.Task).Storage];
                else
                    storage = Analyzer.Storages[((BaseImportTask)e.Task).Storage];

                // A storage closed while its task ran is no longer in the list and yields null, so
                // only the views are refreshed.
                if ( storage != null )
                {
                    storage.Importing = false;
                    // The reference comparison limits the tree reload to the storage currently on
                    // screen.
                    if ( storageForm.storageView.SelectedIndex > -1 && Analyzer.Storages[storageForm.storageView.SelectedIndex] == storage )
                    {
                        inputData = (InputCollection)storage.GetMetaData( "inputs" );
                        if ( inputData != null )
                        {
                            RebuildTree( inputData );
                            inputData.RebuildTheTree = false;
                        }
                    }
                }

                RefreshNavPage();
                RefreshInputTreeView();
                RefreshIssueView();
            }
            else if ( e.Task is StoragePurgeTask )
            {
                // A purge only affects the view when the selected storage's location appears in
                // the task's Settings.Storages.
                if ( storageForm.storageView.SelectedIndex > -1 )
                {
                    bool found = false;
                    string location = Analyzer.Storages[storageForm.storageView.SelectedIndex].Location;
                    foreach ( string storage in ((StoragePurgeTask)e.Task).Settings.Storages )
                    {
                        if ( location == storage )
                        {
                            found = true;
                            break;
                        }
                    }
                    if ( found )
                    {
                        Storage storage = Analyzer.Storages[storageForm.storageView.SelectedIndex];
                        inputData = (InputCollection)storage.GetMetaData("inputs");
                        storageForm.inputsTreeView.Count = 0;
                        if( inputData == null )
                            inputData = new InputCollection();
                        RebuildTree( inputData );
                    }
                }
                RefreshNavPage();
                RefreshInputTreeView();
                RefreshIssueView();
            }
        }

        /// <summary>
        /// Counts 0 to 9, one step per timer tick, and sets the marquee phase drawn for the input
        /// being imported.
        /// </summary>
        public int marqueeOffset = 0;
        /// <summary>
        /// Priority bit mask read from options in the constructor and applied in RefreshIssueView.
        /// </summary>
        internal int issueFilter;
        /// <summary>
        /// Issues of the selected input that pass issueFilter. The flat view and Dismiss both index
        /// into it, so it must match the view's Count.
        /// </summary>
        private IssueCollection filteredIssues;

        /// <summary>
        /// Keeps the storage view's row count equal to Analyzer.Storages.Count and advances the
        /// marquee phase. While the selected storage imports, it rebuilds the tree when the
        /// metadata sets RebuildTheTree and repaints the tree, footer and issues. When only other
        /// storages are importing, just the storage list is refreshed.
        /// </summary>
        private void refreshingTimer_Tick(object sender, EventArgs e)
        {
            if (Analyzer.Storages.Count != storageForm.storageView.Count)
                storageForm.storageView.Count = Analyzer.Storages.Count;
            marqueeOffset++;
            if (marqueeOffset >= 10)
                marqueeOffset = 0;
            if ( storageForm.storageView.SelectedIndex > -1 && Analyzer.Storages[storageForm.storageView.SelectedIndex].Importing )
            {
                threadedInputData = (InputCollection)Analyzer.Storages[storageForm.storageView.SelectedIndex].GetMetaData( "inputs" );
                if ( threadedInputData != null && threadedInputData.RebuildTheTree )
                {
                    RebuildTree( threadedInputData );
                    inputData.RebuildTheTree = false;
                }
                storageForm.inputsTreeView.Invalidate();
                RefreshInputFooter();
                storageForm.issuesView.Invalidate();
            }
            else if ( Analyzer.Storages.ActiveImports() )
            {
                RefreshNavPage();
            }
        }

        #endregion
    }
}
