/*
 * Drives the task module's screen: a list of jobs on the left, the selected job's actions as a
 * two-level tree on the right, and the last run's synopsis below. The selected job is read through
 * the Task property from the navView index. Most handlers change Task.Actions or the job list,
 * then call Analyzer.CommitTasks and UpdateActions to save and rebuild the tree and button states.
 * SetupTaskInfo registers each action type with a caption and a configure handler; that handler
 * fills in a new action from the Add menu and re-edits an existing one when its subtask row is
 * double-clicked. Next-run times come from schtasks.exe and are cached per job key until they are
 * invalidated.
 */
namespace SyviNia.Analyzer.Classes.Modules
{
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Resources;

using SyviNia.Loader;
using SyviNia.Loader.Inputs;

using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Properties;

using SyviNia.Controls;

using SyviNia.Library;
using Task = SyviNia.Analyzer.Classes.Tasks.Task;
using System.ComponentModel;
using System.IO;

public class TaskModuleForm : ModuleForm
{
	#region Nested Classes
	/// <summary>
	/// Opens an editor for one action and returns true only when the user accepted the edit;
	/// callers then commit or add the action.
	/// </summary>
	private delegate bool SubtaskEdit(Task task);
	/// <summary>
	/// Decides whether the subtask row at a zero-based position under an action can be edited;
	/// disabled rows are drawn in a darker colour and ignore double-clicks.
	/// </summary>
	private delegate bool SubtaskEnabled(Task task, int index);

	/// <summary>
	/// Pairs the caption shown for a subtask row with the edit handler run when that row is
	/// activated.
	/// </summary>
	private class SubtaskInfo
	{
		public SubtaskInfo(string caption, SubtaskEdit handler)
		{
			this.caption = caption;
			this.handler = handler;
		}

		/// <summary>
		/// A subtask without a handler reports no change, so nothing is committed for it.
		/// </summary>
		public bool Execute(Task task)
		{
			if (this.handler == null)
				return false;

			return this.handler(task);
		}

		public string Caption
		{
			get {return caption;}
		}

		string caption;
		SubtaskEdit handler;
	}

	/// <summary>
	/// Describes one action type for the tree: its caption, its subtask rows in display order, and
	/// an optional rule that enables or disables those rows.
	/// </summary>
	private class TaskInfo
	{
		public TaskInfo(string caption, SubtaskInfo[] subtasks)
			: this(caption, null, subtasks) {}

		public TaskInfo(string caption, SubtaskEnabled enabled, SubtaskInfo[] subtasks)
		{
			this.caption = caption;
			this.subtasks = subtasks;
			this.enabled = enabled;
		}

		/// <summary>
		/// Without an enabled rule, every subtask row counts as editable.
		/// </summary>
		public bool SubtaskEnabled(Task task, int index)
		{
			if (enabled == null)
				return true;

			return enabled(task, index);
		}

		public string Caption
		{
			get {return caption;}
		}

		public SubtaskInfo[] Subtasks
		{
			get {return subtasks;}
		}

		string caption;
		SubtaskInfo[] subtasks;
		SubtaskEnabled enabled;
	}
	#endregion

	/// <summary>
	/// Hidden label placed inside moduleControls.
	/// </summary>
	private Label taskDescription;
	private ContextMenu actionMenu;
	private MenuItem menuImportNew;
	private MenuItem menuImportExisting;
	private MenuItem menuReloadStorage;
	private MenuItem menuImportWindows;
	private MenuItem menuResolveIPs;
	/// <summary>
	/// Job list; its item count is kept equal to module.Tasks.Count, because the Task property
	/// indexes module.Tasks with this view's selected index.
	/// </summary>
	internal ButtonView navView;
	private SyviNia.Controls.ViewColumn columnTask;
	private SyviNia.Controls.ViewColumn columnAction;
	/// <summary>
	/// Action tree: level-1 nodes carry the action object in UserData, and level-2 nodes are that
	/// action's subtask rows.
	/// </summary>
	private SyviNia.Controls.TreeView taskTree;
	private SyviNia.Controls.ViewColumn taskTreeColumn;
	private MenuItem menuAnalysisReport;
	private MenuItem menuImportFromLdap;
    private System.ComponentModel.IContainer components;
    private SyviNia.Controls.SpyBar taskSpyBar;
    private ToolStripDropDownButton AddAction;
    private ToolStripMenuItem importLogsIntoNewStorageToolStripMenuItem;
    private ToolStripMenuItem importNewHitsToExistingStorageToolStripMenuItem;
    private ToolStripMenuItem reloadAllHitsInAStorageToolStripMenuItem;
    private ToolStripMenuItem importWindowsUsersToolStripMenuItem;
    private ToolStripMenuItem resolveIPsToolStripMenuItem;
    private ToolStripMenuItem runAComparisonOrAnalysisReportToolStripMenuItem;
    private ToolStripButton EditAction;
    private ToolStripButton DeleteAction;
    private ToolStripButton ClearActions;
    /// <summary>
    /// Side panel of task links; UpdateTaskMenu shows or hides them by their ID ("New", "Edit",
    /// "Duplicate", "Delete", "Clear", "SaveThis", "RunTask").
    /// </summary>
    private AnalyzerTaskPadGroup tasksGroup;


    private TaskPadLink clearTasksLink;
    private TaskPadLink deleteTaskLink;
    private TaskPadLink editTaskLink;
    private TaskPadLink newTaskLink;
    private SplitContainer taskSplit;
    private PaleHeaderBar paleHeaderBar2;
    private PaleHeaderBar paleHeaderBar1;
    private SplitContainer actionSplit;
    private Panel taskActionPanel;
    private Panel borderPanel2;
    private HeaderBar resultsHeader;
    /// <summary>
    /// Shows the selected job's last synopsis, rebuilt by UpdateSynopsis on each Refresh.
    /// </summary>
    private SyviNia.Controls.TreeView lastSynopsisView;
    private SyviNia.Controls.ViewColumn viewColumn1;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton MoveActionUp;
    private ToolStripButton MoveActionDown;
    private ToolStripMenuItem importOrganizationItem;
    private ToolStripMenuItem publishReportToWebModuleItem;
    private ToolStripMenuItem publishStorageToWebModuleItem;
    private ToolStripMenuItem synchroniseWebModuleItem;
    private ToolStripMenuItem purgeDataFromWebModuleToolStripMenuItem;
    private ToolStripMenuItem importAliasFromCsvMenuItem;
    private ContextMenuStrip taskMenu;
    private ToolStripMenuItem addTaskMenuItem;
    private ToolStripMenuItem editTaskMenuItem;
    private ToolStripMenuItem deleteTaskMenuItem;
    private ToolStripMenuItem clearTaskMenuItem;
    private ToolStripMenuItem runTaskMenuItem;
    private ContextMenuStrip quickActionMenu;
    private ToolStripMenuItem editActionMenuItem;
    private ToolStripMenuItem deleteActionMenuItem;
    private ToolStripMenuItem clearActionMenuItem;
    private ToolStripMenuItem moveUpMenuItem;
    private ToolStripMenuItem moveDownMenuItem;
    private ToolStripMenuItem addActionMenuItem;
    private TaskPadLink duplicateTaskLink;
    private ToolStripMenuItem duplicateTaskMenuItem;
    private ViewColumn descriptionColumn;
    private ToolStripMenuItem collateReportItem;
    private ToolStripMenuItem publishCollatedReportToWebModuleItem;
    private ToolStripMenuItem retrieveOrganizationFromWebModuleToolStripMenuItem;
    private TaskPadLink saveTasksLink;
    private TaskPadLink openTasksLink;
    private ToolStripMenuItem saveThisTaskMenu;
    private SaveFileDialog saveTaskDialog;
    private ToolStripMenuItem importOrganizationFromCSVItem;
    private ToolStripMenuItem purgeDataFromStorageItem;
    private TaskPadLink runTaskLink;
    private TaskPadLink SaveThisTaskLink;
    private ToolStripMenuItem saveTasksTaskMenuItem;
    private ToolStripMenuItem deleteStorageToolStripMenuItem;
    private TaskPadLink openTaskHistoryLink;
    private ToolStripButton DuplicateAction;
    private ToolStripButton CopyAction;
    private ToolStripButton PasteAction;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem duplicateActionMenuItem;
    private ToolStripMenuItem copyActionMenuItem;
    private ToolStripMenuItem pasteActionMenuItem;
    private ToolStripSeparator toolStripMenuItem2;

	private TaskModule module;
	private Localizer localizer;

	/// <summary>
	/// Maps a job key to the next-run text shown in the job list ("Never" when the scheduler gave
	/// nothing). A job is only queried again after its entry is removed: on finish, on edit, on
	/// delete or clear, or on module entry.
	/// </summary>
	private Hashtable cachedNextRun = new Hashtable();
	/// <summary>
	/// Maps an action's exact runtime Type to its TaskInfo; filled once by SetupTaskInfo.
	/// </summary>
	private Hashtable taskInfo = new Hashtable();
	/// <summary>
	/// Set by TaskTree_DoubleClick to the edited action's position in the selected job, or -1 when
	/// no subtask row was activated.
	/// </summary>
	private int actionIndex = -1;

	/// <summary>
	/// Builds the controls, restores the saved splitter width, registers the action types, and
	/// shows or hides the Add menu entries according to the badge's permits.
	/// </summary>
	public TaskModuleForm(TaskModule module)
	{
		InitializeComponent();
		this.module = module;

        // Every splitter move writes Panel1's width under the key taskSplit.Name + "Width", and
        // the next lines read the same key back. With no saved value, the width falls back to 212.
        taskSplit.SplitterMoved += TaskSplit_SplitterMoved;
        if (Analyzer.Options.Contains(this.taskSplit.Name + "Width"))
            this.taskSplit.SplitterDistance = Analyzer.Options.GetInt32(this.taskSplit.Name + "Width");
        else
            this.taskSplit.SplitterDistance = 212;

		// Must run before any tree is built, because GetTaskInfo depends on the map it fills, and
		// it must run only once, since Hashtable.Add throws on a duplicate key.
		SetupTaskInfo();

		// Finished jobs invalidate their cached next-run time so the list shows the new schedule.
		Analyzer.TaskManager.TaskFinish += new SyviNia.Analyzer.Classes.Tasks.TaskEventHandler(TaskManager_TaskFinish);

		// The image lists are assigned only when the toolbar icon set exists; otherwise the views
		// keep their own images.
		if(Icons.Toolbar != null)
		{
			navView.Images = Icons.Toolbar.ImageList;
			taskTree.Images = Icons.Toolbar.ImageList;
			lastSynopsisView.Images = Icons.Toolbar.ImageList;
		}

		// Adds the collapse behaviour to the results header and the action/results splitter; the
		// handler object is not kept in a field.
		new CollapseSplitContainerHandler("TaskLastResults", resultsHeader, actionSplit, 2, 200, false);

		localizer = Analyzer.GetLocalizer("TaskModuleForm");

		// Both organization import entries follow the "OrganizationModule" permit.
		if(Analyzer.Badge.Permits.Allow("OrganizationModule"))
		{
			this.importOrganizationItem.Visible = true;
			this.importOrganizationFromCSVItem.Visible = true;
		}
		else
		{
			this.importOrganizationItem.Visible = false;
			this.importOrganizationFromCSVItem.Visible = false;
		}

		// All web module entries follow the "WebModule" permit, including the collated-report one,
		// which is set again below.
		if(Analyzer.Badge.Permits.Allow("WebModule"))
		{
			this.synchroniseWebModuleItem.Visible = true;
			this.publishReportToWebModuleItem.Visible = true;
			this.publishStorageToWebModuleItem.Visible = true;
			this.purgeDataFromWebModuleToolStripMenuItem.Visible = true;
			this.publishCollatedReportToWebModuleItem.Visible = true;
			this.retrieveOrganizationFromWebModuleToolStripMenuItem.Visible = true;
		}
		else
		{
			this.synchroniseWebModuleItem.Visible = false;
			this.publishReportToWebModuleItem.Visible = false;
			this.publishStorageToWebModuleItem.Visible = false;
			this.purgeDataFromWebModuleToolStripMenuItem.Visible = false;
			this.publishCollatedReportToWebModuleItem.Visible = false;
			this.retrieveOrganizationFromWebModuleToolStripMenuItem.Visible = false;
		}

		if(Analyzer.Badge.Permits.Allow("Report.Collation"))
		{
			this.collateReportItem.Visible = true;
		}
		else
		{
			this.collateReportItem.Visible = false;
		}

		// Publishing a collated report needs both the "WebModule" and "Report.Collation" permits,
		// so this overrides the value set by the web module block above.
		if(Analyzer.Badge.Permits.Allow("WebModule") && Analyzer.Badge.Permits.Allow("Report.Collation"))
		{
			this.publishCollatedReportToWebModuleItem.Visible = true;
		}
		else
		{
			this.publishCollatedReportToWebModuleItem.Visible = false;
		}
	}

    /// <summary>
    /// Stores the navigation panel's width so the constructor can restore it the next time the form
    /// is built.
    /// </summary>
    private void TaskSplit_SplitterMoved(object sender, SplitterEventArgs e)
    {
        Analyzer.Options.SetInt32(this.taskSplit.Name + "Width", this.taskSplit.Panel1.Width);
    }

	/// <summary>
	/// Only whole jobs are handled. The finished job is looked up in module.Tasks by name to get
	/// the key of its cache entry, and the list is redrawn so NeedData queries the scheduler again.
	/// </summary>
	private void TaskManager_TaskFinish(object sender, SyviNia.Analyzer.Classes.Tasks.TaskEventArgs e)
	{
		if (e.Task is Job)
		{
			cachedNextRun.Remove(module.Tasks[e.Task.Name].Key);
			navView.Refresh();
			Refresh();
		}
	}

	#region Component Designer generated code
	/// <summary>
	/// Builds the layout: taskSplit holds the job list on the left and actionSplit on the right;
	/// actionSplit holds the action tree with its toolbar on top and the synopsis view at the
	/// bottom. It also wires every menu item, toolbar button and task link to the handlers further
	/// down.
	/// </summary>
	private void InitializeComponent()
	{
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
            this.actionMenu = new System.Windows.Forms.ContextMenu();
            this.menuImportNew = new System.Windows.Forms.MenuItem();
            this.menuImportExisting = new System.Windows.Forms.MenuItem();
            this.menuReloadStorage = new System.Windows.Forms.MenuItem();
            this.menuImportWindows = new System.Windows.Forms.MenuItem();
            this.menuImportFromLdap = new System.Windows.Forms.MenuItem();
            this.menuResolveIPs = new System.Windows.Forms.MenuItem();
            this.menuAnalysisReport = new System.Windows.Forms.MenuItem();
            this.taskDescription = new System.Windows.Forms.Label();
            this.navView = new SyviNia.Analyzer.Display.ButtonView();
            this.columnTask = new SyviNia.Controls.ViewColumn();
            this.taskMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTasksTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveThisTaskMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.runTaskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnAction = new SyviNia.Controls.ViewColumn();
            this.taskTree = new SyviNia.Controls.TreeView();
            this.taskTreeColumn = new SyviNia.Controls.ViewColumn();
            this.descriptionColumn = new SyviNia.Controls.ViewColumn();
            this.quickActionMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.duplicateActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskSpyBar = new SyviNia.Controls.SpyBar();
            this.AddAction = new System.Windows.Forms.ToolStripDropDownButton();
            this.importLogsIntoNewStorageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importNewHitsToExistingStorageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadAllHitsInAStorageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.purgeDataFromStorageItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteStorageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importWindowsUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resolveIPsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importAliasFromCsvMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runAComparisonOrAnalysisReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collateReportItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importOrganizationItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importOrganizationFromCSVItem = new System.Windows.Forms.ToolStripMenuItem();
            this.synchroniseWebModuleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retrieveOrganizationFromWebModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.publishReportToWebModuleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.publishStorageToWebModuleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.publishCollatedReportToWebModuleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.purgeDataFromWebModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditAction = new System.Windows.Forms.ToolStripButton();
            this.DeleteAction = new System.Windows.Forms.ToolStripButton();
            this.ClearActions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.DuplicateAction = new System.Windows.Forms.ToolStripButton();
            this.CopyAction = new System.Windows.Forms.ToolStripButton();
            this.PasteAction = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.MoveActionUp = new System.Windows.Forms.ToolStripButton();
            this.MoveActionDown = new System.Windows.Forms.ToolStripButton();
            this.tasksGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.runTaskLink = new SyviNia.Controls.TaskPadLink();
            this.SaveThisTaskLink = new SyviNia.Controls.TaskPadLink();
            this.saveTasksLink = new SyviNia.Controls.TaskPadLink();
            this.openTaskHistoryLink = new SyviNia.Controls.TaskPadLink();
            this.openTasksLink = new SyviNia.Controls.TaskPadLink();
            this.clearTasksLink = new SyviNia.Controls.TaskPadLink();
            this.deleteTaskLink = new SyviNia.Controls.TaskPadLink();
            this.duplicateTaskLink = new SyviNia.Controls.TaskPadLink();
            this.editTaskLink = new SyviNia.Controls.TaskPadLink();
            this.newTaskLink = new SyviNia.Controls.TaskPadLink();
            this.taskSplit = new System.Windows.Forms.SplitContainer();
            this.paleHeaderBar2 = new SyviNia.Controls.PaleHeaderBar();
            this.actionSplit = new System.Windows.Forms.SplitContainer();
            this.taskActionPanel = new System.Windows.Forms.Panel();
            this.borderPanel2 = new System.Windows.Forms.Panel();
            this.lastSynopsisView = new SyviNia.Controls.TreeView();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.resultsHeader = new SyviNia.Controls.HeaderBar();
            this.paleHeaderBar1 = new SyviNia.Controls.PaleHeaderBar();
            this.saveTaskDialog = new System.Windows.Forms.SaveFileDialog();
            this.moduleControls.SuspendLayout();
            this.dockTaskPad.SuspendLayout();
            this.taskMenu.SuspendLayout();
            this.quickActionMenu.SuspendLayout();
            this.taskSpyBar.SuspendLayout();
            this.tasksGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskSplit)).BeginInit();
            this.taskSplit.Panel1.SuspendLayout();
            this.taskSplit.Panel2.SuspendLayout();
            this.taskSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionSplit)).BeginInit();
            this.actionSplit.Panel1.SuspendLayout();
            this.actionSplit.Panel2.SuspendLayout();
            this.actionSplit.SuspendLayout();
            this.taskActionPanel.SuspendLayout();
            this.borderPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleControls
            // 
            this.moduleControls.Controls.Add(this.taskSplit);
            this.moduleControls.Controls.Add(this.taskDescription);
            this.moduleControls.Size = new System.Drawing.Size(626, 424);
            this.moduleControls.TabIndex = 1;
            // 
            // dockTaskPad
            // 
            this.dockTaskPad.Controls.Add(this.tasksGroup);
            // 
            // actionMenu
            // 
            this.actionMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuImportNew,
            this.menuImportExisting,
            this.menuReloadStorage,
            this.menuImportWindows,
            this.menuImportFromLdap,
            this.menuResolveIPs,
            this.menuAnalysisReport});
            // 
            // menuImportNew
            // 
            this.menuImportNew.Index = 0;
            this.menuImportNew.Text = "Import logs into new storage";
            this.menuImportNew.Click += new System.EventHandler(this.MenuImportNew_Click);
            // 
            // menuImportExisting
            // 
            this.menuImportExisting.Index = 1;
            this.menuImportExisting.Text = "Import new hits to existing storage";
            this.menuImportExisting.Click += new System.EventHandler(this.MenuImportExisting_Click);
            // 
            // menuReloadStorage
            // 
            this.menuReloadStorage.Index = 2;
            this.menuReloadStorage.Text = "Reload all hits in a storage";
            this.menuReloadStorage.Click += new System.EventHandler(this.MenuReloadStorage_Click);
            // 
            // menuImportWindows
            // 
            this.menuImportWindows.Index = 3;
            this.menuImportWindows.Text = "Import Windows users";
            this.menuImportWindows.Visible = false;
            this.menuImportWindows.Click += new System.EventHandler(this.MenuImportWindows_Click);
            // 
            // menuImportFromLdap
            // 
            this.menuImportFromLdap.Index = 4;
            this.menuImportFromLdap.Text = "Import from LDAP";
            this.menuImportFromLdap.Click += new System.EventHandler(this.MenuImportFromLdap_Click);
            // 
            // menuResolveIPs
            // 
            this.menuResolveIPs.Index = 5;
            this.menuResolveIPs.Text = "Resolve IPs";
            this.menuResolveIPs.Click += new System.EventHandler(this.MenuResolveIPs_Click);
            // 
            // menuAnalysisReport
            // 
            this.menuAnalysisReport.Index = 6;
            this.menuAnalysisReport.Text = "Generate Report as Document";
            this.menuAnalysisReport.Click += new System.EventHandler(this.MenuAnalysisReport_Click);
            // 
            // taskDescription
            // 
            this.taskDescription.Location = new System.Drawing.Point(216, 256);
            this.taskDescription.Name = "taskDescription";
            this.taskDescription.Size = new System.Drawing.Size(160, 152);
            this.taskDescription.TabIndex = 2;
            this.taskDescription.Text = "taskDescription";
            this.taskDescription.Visible = false;
            // 
            // navView
            // 
            this.navView.BackColor = System.Drawing.SystemColors.Control;
            this.navView.Columns.Add(this.columnTask);
            this.navView.ContextMenuStrip = this.taskMenu;
            this.navView.DetailMode = SyviNia.Analyzer.Display.ButtonViewDetailMode.BelowMultiple;
            this.navView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navView.ItemHeight = 55;
            this.navView.ItemHeightMax = 55;
            this.navView.ItemHeightMin = 32;
            this.navView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.navView.Location = new System.Drawing.Point(0, 31);
            this.navView.Name = "navView";
            this.navView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.navView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.navView.SelectedIndex = -1;
            this.navView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.navView.ShowBorder = false;
            this.navView.ShowFocusedItem = false;
            this.navView.ShowFooter = false;
            this.navView.ShowHeader = false;
            this.navView.ShowSelectedItem = false;
            this.navView.Size = new System.Drawing.Size(212, 393);
            this.navView.TabIndex = 2;
            this.navView.NeedData += new SyviNia.Analyzer.Display.ButtonViewNeedDataEventHandler(this.NavView_NeedData);
            this.navView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.NavView_SelectionChanged);
            this.navView.DoubleClick += new System.EventHandler(this.EditTaskLink_TaskClicked);
            // 
            // columnTask
            // 
            this.columnTask.FillWidth = true;
            this.columnTask.ID = "ViewColumn";
            this.columnTask.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.columnTask.TextFormat = stringFormat1;
            this.columnTask.Width = 211;
            // 
            // taskMenu
            // 
            this.taskMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addTaskMenuItem,
            this.editTaskMenuItem,
            this.duplicateTaskMenuItem,
            this.deleteTaskMenuItem,
            this.clearTaskMenuItem,
            this.saveTasksTaskMenuItem,
            this.saveThisTaskMenu,
            this.runTaskMenuItem});
            this.taskMenu.Name = "taskMenu";
            this.taskMenu.Size = new System.Drawing.Size(184, 180);
            // 
            // addTaskMenuItem
            // 
            this.addTaskMenuItem.Name = "addTaskMenuItem";
            this.addTaskMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.addTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.addTaskMenuItem.Text = "Add Task";
            this.addTaskMenuItem.Click += new System.EventHandler(this.AddTaskToolStripMenuItem_Click);
            // 
            // editTaskMenuItem
            // 
            this.editTaskMenuItem.Name = "editTaskMenuItem";
            this.editTaskMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.editTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.editTaskMenuItem.Text = "Edit Task";
            this.editTaskMenuItem.Click += new System.EventHandler(this.EditTaskToolStripMenuItem_Click);
            // 
            // duplicateTaskMenuItem
            // 
            this.duplicateTaskMenuItem.Name = "duplicateTaskMenuItem";
            this.duplicateTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.duplicateTaskMenuItem.Text = "Duplicate";
            this.duplicateTaskMenuItem.Click += new System.EventHandler(this.DuplicateTaskLink_TaskClicked);
            // 
            // deleteTaskMenuItem
            // 
            this.deleteTaskMenuItem.Name = "deleteTaskMenuItem";
            this.deleteTaskMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.deleteTaskMenuItem.Text = "Delete Task";
            this.deleteTaskMenuItem.Click += new System.EventHandler(this.DeleteTaskMenuItem_Click);
            // 
            // clearTaskMenuItem
            // 
            this.clearTaskMenuItem.Name = "clearTaskMenuItem";
            this.clearTaskMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
            this.clearTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.clearTaskMenuItem.Text = "Clear Tasks";
            this.clearTaskMenuItem.Click += new System.EventHandler(this.ClearTaskMenuItem_Click);
            // 
            // saveTasksTaskMenuItem
            // 
            this.saveTasksTaskMenuItem.Name = "saveTasksTaskMenuItem";
            this.saveTasksTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.saveTasksTaskMenuItem.Text = "Save Tasks";
            this.saveTasksTaskMenuItem.Click += new System.EventHandler(this.SaveTasksLink_TaskClicked);
            // 
            // saveThisTaskMenu
            // 
            this.saveThisTaskMenu.Name = "saveThisTaskMenu";
            this.saveThisTaskMenu.Size = new System.Drawing.Size(183, 22);
            this.saveThisTaskMenu.Text = "Save this Task";
            this.saveThisTaskMenu.Click += new System.EventHandler(this.SaveThisTaskMenu_Click);
            // 
            // runTaskMenuItem
            // 
            this.runTaskMenuItem.Name = "runTaskMenuItem";
            this.runTaskMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.runTaskMenuItem.Size = new System.Drawing.Size(183, 22);
            this.runTaskMenuItem.Text = "Run Task";
            this.runTaskMenuItem.Click += new System.EventHandler(this.RunTaskMenuItem_Click);
            // 
            // columnAction
            // 
            this.columnAction.FillWidth = true;
            this.columnAction.ID = "ViewColumn";
            this.columnAction.Text = "ViewColumn";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.columnAction.TextFormat = stringFormat2;
            this.columnAction.Width = 324;
            // 
            // taskTree
            // 
            this.taskTree.BackColor = System.Drawing.SystemColors.Window;
            this.taskTree.Changing = false;
            this.taskTree.Columns.Add(this.taskTreeColumn);
            this.taskTree.Columns.Add(this.descriptionColumn);
            this.taskTree.ContextMenuStrip = this.quickActionMenu;
            this.taskTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.taskTree.Location = new System.Drawing.Point(1, 26);
            this.taskTree.Name = "taskTree";
            this.taskTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.taskTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.taskTree.SelectedIndex = -1;
            this.taskTree.SelectedNode = null;
            this.taskTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.taskTree.ShowBorder = false;
            this.taskTree.ShowHeader = false;
            this.taskTree.Size = new System.Drawing.Size(408, 161);
            this.taskTree.TabIndex = 5;
            this.taskTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.TaskTree_NeedData);
            this.taskTree.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.TaskTree_SelectionChanged);
            this.taskTree.DoubleClick += new System.EventHandler(this.TaskTree_DoubleClick);
            // 
            // taskTreeColumn
            // 
            this.taskTreeColumn.ID = "ViewColumn";
            this.taskTreeColumn.Text = "ViewColumn";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.taskTreeColumn.TextFormat = stringFormat3;
            this.taskTreeColumn.Width = 100;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.FillWidth = true;
            this.descriptionColumn.ID = "DescriptionColumn";
            this.descriptionColumn.Text = "DescriptionColumn";
            stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.descriptionColumn.TextFormat = stringFormat4;
            this.descriptionColumn.Width = 307;
            // 
            // quickActionMenu
            // 
            this.quickActionMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addActionMenuItem,
            this.editActionMenuItem,
            this.deleteActionMenuItem,
            this.clearActionMenuItem,
            this.toolStripMenuItem1,
            this.duplicateActionMenuItem,
            this.copyActionMenuItem,
            this.pasteActionMenuItem,
            this.toolStripMenuItem2,
            this.moveUpMenuItem,
            this.moveDownMenuItem});
            this.quickActionMenu.Name = "contextMenuStrip1";
            this.quickActionMenu.Size = new System.Drawing.Size(205, 214);
            // 
            // addActionMenuItem
            // 
            this.addActionMenuItem.Name = "addActionMenuItem";
            this.addActionMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.addActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.addActionMenuItem.Text = "Add";
            this.addActionMenuItem.Click += new System.EventHandler(this.AddActionsToolStripMenuItem_Click);
            // 
            // editActionMenuItem
            // 
            this.editActionMenuItem.Name = "editActionMenuItem";
            this.editActionMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.editActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.editActionMenuItem.Text = "Edit";
            this.editActionMenuItem.Click += new System.EventHandler(this.EditActionMenuItem_Click);
            // 
            // deleteActionMenuItem
            // 
            this.deleteActionMenuItem.Name = "deleteActionMenuItem";
            this.deleteActionMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.deleteActionMenuItem.Text = "Delete";
            this.deleteActionMenuItem.Click += new System.EventHandler(this.DeleteActionMenuItem_Click);
            // 
            // clearActionMenuItem
            // 
            this.clearActionMenuItem.Name = "clearActionMenuItem";
            this.clearActionMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
            this.clearActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.clearActionMenuItem.Text = "Clear Actions";
            this.clearActionMenuItem.Click += new System.EventHandler(this.ClearActionMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(201, 6);
            // 
            // duplicateActionMenuItem
            // 
            this.duplicateActionMenuItem.Name = "duplicateActionMenuItem";
            this.duplicateActionMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.duplicateActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.duplicateActionMenuItem.Text = "Duplicate Action";
            this.duplicateActionMenuItem.Click += new System.EventHandler(this.DuplicateActionMenuItem_Click);
            // 
            // copyActionMenuItem
            // 
            this.copyActionMenuItem.Name = "copyActionMenuItem";
            this.copyActionMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.copyActionMenuItem.Text = "Copy Action";
            this.copyActionMenuItem.Click += new System.EventHandler(this.CopyActionMenuItem_Click);
            // 
            // pasteActionMenuItem
            // 
            this.pasteActionMenuItem.Name = "pasteActionMenuItem";
            this.pasteActionMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.pasteActionMenuItem.Size = new System.Drawing.Size(204, 22);
            this.pasteActionMenuItem.Text = "Paste Action";
            this.pasteActionMenuItem.Click += new System.EventHandler(this.PasteActionMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(201, 6);
            // 
            // moveUpMenuItem
            // 
            this.moveUpMenuItem.Name = "moveUpMenuItem";
            this.moveUpMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.RButton)
                        | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Space)));
            this.moveUpMenuItem.Size = new System.Drawing.Size(204, 22);
            this.moveUpMenuItem.Text = "Move Up";
            this.moveUpMenuItem.Click += new System.EventHandler(this.MoveUpMenuItem_Click);
            // 
            // moveDownMenuItem
            // 
            this.moveDownMenuItem.Name = "moveDownMenuItem";
            this.moveDownMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Back)
                        | System.Windows.Forms.Keys.Space)));
            this.moveDownMenuItem.Size = new System.Drawing.Size(204, 22);
            this.moveDownMenuItem.Text = "Move Down";
            this.moveDownMenuItem.Click += new System.EventHandler(this.MoveDownMenuItem_Click);
            // 
            // taskSpyBar
            // 
            this.taskSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.taskSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddAction,
            this.EditAction,
            this.DeleteAction,
            this.ClearActions,
            this.toolStripSeparator1,
            this.DuplicateAction,
            this.CopyAction,
            this.PasteAction,
            this.toolStripSeparator2,
            this.MoveActionUp,
            this.MoveActionDown});
            this.taskSpyBar.Location = new System.Drawing.Point(1, 1);
            this.taskSpyBar.Name = "taskSpyBar";
            this.taskSpyBar.Size = new System.Drawing.Size(408, 25);
            this.taskSpyBar.TabIndex = 6;
            this.taskSpyBar.Text = "spyBar2";
            this.taskSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ModuleSpyBar_ItemClicked);
            // 
            // AddAction
            // 
            this.AddAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddAction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importLogsIntoNewStorageToolStripMenuItem,
            this.importNewHitsToExistingStorageToolStripMenuItem,
            this.reloadAllHitsInAStorageToolStripMenuItem,
            this.purgeDataFromStorageItem,
            this.deleteStorageToolStripMenuItem,
            this.importWindowsUsersToolStripMenuItem,
            this.resolveIPsToolStripMenuItem,
            this.importAliasFromCsvMenuItem,
            this.runAComparisonOrAnalysisReportToolStripMenuItem,
            this.collateReportItem,
            this.importOrganizationItem,
            this.importOrganizationFromCSVItem,
            this.synchroniseWebModuleItem,
            this.retrieveOrganizationFromWebModuleToolStripMenuItem,
            this.publishReportToWebModuleItem,
            this.publishStorageToWebModuleItem,
            this.publishCollatedReportToWebModuleItem,
            this.purgeDataFromWebModuleToolStripMenuItem});
            this.AddAction.Image = global::SyviNia.Analyzer.Properties.Resources.New;
            this.AddAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddAction.Name = "AddAction";
            this.AddAction.Size = new System.Drawing.Size(29, 22);
            this.AddAction.Text = "Add";
            this.AddAction.ToolTipText = "Add a new task action";
            // 
            // importLogsIntoNewStorageToolStripMenuItem
            // 
            this.importLogsIntoNewStorageToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleStorages;
            this.importLogsIntoNewStorageToolStripMenuItem.Name = "importLogsIntoNewStorageToolStripMenuItem";
            this.importLogsIntoNewStorageToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.importLogsIntoNewStorageToolStripMenuItem.Text = "Import logs into new storage";
            this.importLogsIntoNewStorageToolStripMenuItem.Click += new System.EventHandler(this.MenuImportNew_Click);
            // 
            // importNewHitsToExistingStorageToolStripMenuItem
            // 
            this.importNewHitsToExistingStorageToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleStorages;
            this.importNewHitsToExistingStorageToolStripMenuItem.Name = "importNewHitsToExistingStorageToolStripMenuItem";
            this.importNewHitsToExistingStorageToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.importNewHitsToExistingStorageToolStripMenuItem.Text = "Import new hits to existing storage";
            this.importNewHitsToExistingStorageToolStripMenuItem.Click += new System.EventHandler(this.MenuImportExisting_Click);
            // 
            // reloadAllHitsInAStorageToolStripMenuItem
            // 
            this.reloadAllHitsInAStorageToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleStorages;
            this.reloadAllHitsInAStorageToolStripMenuItem.Name = "reloadAllHitsInAStorageToolStripMenuItem";
            this.reloadAllHitsInAStorageToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.reloadAllHitsInAStorageToolStripMenuItem.Text = "Reload all hits in a storage";
            this.reloadAllHitsInAStorageToolStripMenuItem.Click += new System.EventHandler(this.MenuReloadStorage_Click);
            // 
            // purgeDataFromStorageItem
            // 
            this.purgeDataFromStorageItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleStorages;
            this.purgeDataFromStorageItem.Name = "purgeDataFromStorageItem";
            this.purgeDataFromStorageItem.Size = new System.Drawing.Size(287, 22);
            this.purgeDataFromStorageItem.Text = "Purge Data from Storage";
            this.purgeDataFromStorageItem.Click += new System.EventHandler(this.PurgeDataFromStorageItem_Click);
            // 
            // deleteStorageToolStripMenuItem
            // 
            this.deleteStorageToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleStorages;
            this.deleteStorageToolStripMenuItem.Name = "deleteStorageToolStripMenuItem";
            this.deleteStorageToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.deleteStorageToolStripMenuItem.Text = "Delete Storage";
            this.deleteStorageToolStripMenuItem.Click += new System.EventHandler(this.DeleteStorageToolStripMenuItem_Click);
            // 
            // importWindowsUsersToolStripMenuItem
            // 
            this.importWindowsUsersToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleAliases;
            this.importWindowsUsersToolStripMenuItem.Name = "importWindowsUsersToolStripMenuItem";
            this.importWindowsUsersToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.importWindowsUsersToolStripMenuItem.Text = "Import Windows users";
            this.importWindowsUsersToolStripMenuItem.Click += new System.EventHandler(this.MenuImportWindows_Click);
            // 
            // resolveIPsToolStripMenuItem
            // 
            this.resolveIPsToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleAliases;
            this.resolveIPsToolStripMenuItem.Name = "resolveIPsToolStripMenuItem";
            this.resolveIPsToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.resolveIPsToolStripMenuItem.Text = "Resolve IPs";
            this.resolveIPsToolStripMenuItem.Click += new System.EventHandler(this.MenuResolveIPs_Click);
            // 
            // importAliasFromCsvMenuItem
            // 
            this.importAliasFromCsvMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleAliases;
            this.importAliasFromCsvMenuItem.Name = "importAliasFromCsvMenuItem";
            this.importAliasFromCsvMenuItem.Size = new System.Drawing.Size(287, 22);
            this.importAliasFromCsvMenuItem.Text = "Import Alias from CSV";
            this.importAliasFromCsvMenuItem.Click += new System.EventHandler(this.ImportAliasFromCsvMenuItem_Click);
            // 
            // runAComparisonOrAnalysisReportToolStripMenuItem
            // 
            this.runAComparisonOrAnalysisReportToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleReports;
            this.runAComparisonOrAnalysisReportToolStripMenuItem.Name = "runAComparisonOrAnalysisReportToolStripMenuItem";
            this.runAComparisonOrAnalysisReportToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.runAComparisonOrAnalysisReportToolStripMenuItem.Text = "Generate Report as Document";
            this.runAComparisonOrAnalysisReportToolStripMenuItem.Click += new System.EventHandler(this.MenuAnalysisReport_Click);
            // 
            // collateReportItem
            // 
            this.collateReportItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleReports;
            this.collateReportItem.Name = "collateReportItem";
            this.collateReportItem.Size = new System.Drawing.Size(287, 22);
            this.collateReportItem.Text = "&Collate Report";
            this.collateReportItem.Click += new System.EventHandler(this.CollateReportToolStripMenuItem_Click);
            // 
            // importOrganizationItem
            // 
            this.importOrganizationItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleOrganization;
            this.importOrganizationItem.Name = "importOrganizationItem";
            this.importOrganizationItem.Size = new System.Drawing.Size(287, 22);
            this.importOrganizationItem.Text = "Import Organization from LDAP";
            this.importOrganizationItem.Visible = false;
            this.importOrganizationItem.Click += new System.EventHandler(this.ImportOrganizationItem_Click);
            // 
            // importOrganizationFromCSVItem
            // 
            this.importOrganizationFromCSVItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleOrganization;
            this.importOrganizationFromCSVItem.Name = "importOrganizationFromCSVItem";
            this.importOrganizationFromCSVItem.Size = new System.Drawing.Size(287, 22);
            this.importOrganizationFromCSVItem.Text = "Import Organization from CSV";
            this.importOrganizationFromCSVItem.Click += new System.EventHandler(this.ImportOrganizationFromCSVItem_Click);
            // 
            // synchroniseWebModuleItem
            // 
            this.synchroniseWebModuleItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.synchroniseWebModuleItem.Name = "synchroniseWebModuleItem";
            this.synchroniseWebModuleItem.Size = new System.Drawing.Size(287, 22);
            this.synchroniseWebModuleItem.Text = "Synchronize Web Module";
            this.synchroniseWebModuleItem.Visible = false;
            this.synchroniseWebModuleItem.Click += new System.EventHandler(this.SynchroniseWebModuleItem_Click);
            // 
            // retrieveOrganizationFromWebModuleToolStripMenuItem
            // 
            this.retrieveOrganizationFromWebModuleToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.retrieveOrganizationFromWebModuleToolStripMenuItem.Name = "retrieveOrganizationFromWebModuleToolStripMenuItem";
            this.retrieveOrganizationFromWebModuleToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.retrieveOrganizationFromWebModuleToolStripMenuItem.Text = "Retrieve Organization from Web Module";
            this.retrieveOrganizationFromWebModuleToolStripMenuItem.Click += new System.EventHandler(this.RetrieveOrganizationFromWebModuleToolStripMenuItem_Click);
            // 
            // publishReportToWebModuleItem
            // 
            this.publishReportToWebModuleItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.publishReportToWebModuleItem.Name = "publishReportToWebModuleItem";
            this.publishReportToWebModuleItem.Size = new System.Drawing.Size(287, 22);
            this.publishReportToWebModuleItem.Text = "Publish Report to Web Module";
            this.publishReportToWebModuleItem.Visible = false;
            this.publishReportToWebModuleItem.Click += new System.EventHandler(this.PublishReportToWebModuleItem_Click);
            // 
            // publishStorageToWebModuleItem
            // 
            this.publishStorageToWebModuleItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.publishStorageToWebModuleItem.Name = "publishStorageToWebModuleItem";
            this.publishStorageToWebModuleItem.Size = new System.Drawing.Size(287, 22);
            this.publishStorageToWebModuleItem.Text = "Publish Storage to Web Module";
            this.publishStorageToWebModuleItem.Visible = false;
            this.publishStorageToWebModuleItem.Click += new System.EventHandler(this.PublishStorageToWebModuleItem_Click);
            // 
            // publishCollatedReportToWebModuleItem
            // 
            this.publishCollatedReportToWebModuleItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.publishCollatedReportToWebModuleItem.Name = "publishCollatedReportToWebModuleItem";
            this.publishCollatedReportToWebModuleItem.Size = new System.Drawing.Size(287, 22);
            this.publishCollatedReportToWebModuleItem.Text = "&Publish Collated Report to Web Module";
            this.publishCollatedReportToWebModuleItem.Click += new System.EventHandler(this.PublishCollatedReportToWebModuleItem_Click);
            // 
            // purgeDataFromWebModuleToolStripMenuItem
            // 
            this.purgeDataFromWebModuleToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.purgeDataFromWebModuleToolStripMenuItem.Name = "purgeDataFromWebModuleToolStripMenuItem";
            this.purgeDataFromWebModuleToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.purgeDataFromWebModuleToolStripMenuItem.Text = "Purge Data from Web Module";
            this.purgeDataFromWebModuleToolStripMenuItem.Visible = false;
            this.purgeDataFromWebModuleToolStripMenuItem.Click += new System.EventHandler(this.PurgeDataFromWebModuleToolStripMenuItem_Click);
            // 
            // EditAction
            // 
            this.EditAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditAction.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.EditAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.EditAction.Name = "EditAction";
            this.EditAction.Size = new System.Drawing.Size(23, 22);
            this.EditAction.Text = "Edit";
            this.EditAction.ToolTipText = "Edit a selected task action";
            // 
            // DeleteAction
            // 
            this.DeleteAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DeleteAction.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.DeleteAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DeleteAction.Name = "DeleteAction";
            this.DeleteAction.Size = new System.Drawing.Size(23, 22);
            this.DeleteAction.Text = "Delete";
            this.DeleteAction.ToolTipText = "Delete a selected task action";
            // 
            // ClearActions
            // 
            this.ClearActions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ClearActions.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
            this.ClearActions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ClearActions.Name = "ClearActions";
            this.ClearActions.Size = new System.Drawing.Size(23, 22);
            this.ClearActions.Text = "Clear All";
            this.ClearActions.ToolTipText = "Clear all task actions in this task";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // DuplicateAction
            // 
            this.DuplicateAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DuplicateAction.Image = global::SyviNia.Analyzer.Properties.Resources.ReportComparison;
            this.DuplicateAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DuplicateAction.Name = "DuplicateAction";
            this.DuplicateAction.Size = new System.Drawing.Size(23, 22);
            this.DuplicateAction.Text = "Duplicate";
            this.DuplicateAction.ToolTipText = "Duplicate a selected task action";
            // 
            // CopyAction
            // 
            this.CopyAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyAction.Image = global::SyviNia.Analyzer.Properties.Resources.Copy;
            this.CopyAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CopyAction.Name = "CopyAction";
            this.CopyAction.Size = new System.Drawing.Size(23, 22);
            this.CopyAction.Text = "Copy";
            this.CopyAction.ToolTipText = "Copy a selected task action to the clipboard";
            // 
            // PasteAction
            // 
            this.PasteAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PasteAction.Image = global::SyviNia.Analyzer.Properties.Resources.Paste;
            this.PasteAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PasteAction.Name = "PasteAction";
            this.PasteAction.Size = new System.Drawing.Size(23, 22);
            this.PasteAction.Text = "Paste";
            this.PasteAction.ToolTipText = "Paste a task action from the clipboard";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // MoveActionUp
            // 
            this.MoveActionUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MoveActionUp.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowUp;
            this.MoveActionUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.MoveActionUp.Name = "MoveActionUp";
            this.MoveActionUp.Size = new System.Drawing.Size(23, 22);
            this.MoveActionUp.Text = "Move Up";
            this.MoveActionUp.ToolTipText = "Move a selected task action UP in the task action order";
            // 
            // MoveActionDown
            // 
            this.MoveActionDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MoveActionDown.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowDown;
            this.MoveActionDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.MoveActionDown.Name = "MoveActionDown";
            this.MoveActionDown.Size = new System.Drawing.Size(23, 22);
            this.MoveActionDown.Text = "Move Down";
            this.MoveActionDown.ToolTipText = "Move a selected task action DOWN in the task action order";
            // 
            // tasksGroup
            // 
            this.tasksGroup.AutoSize = true;
            this.tasksGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tasksGroup.Controls.Add(this.runTaskLink);
            this.tasksGroup.Controls.Add(this.SaveThisTaskLink);
            this.tasksGroup.Controls.Add(this.saveTasksLink);
            this.tasksGroup.Controls.Add(this.openTaskHistoryLink);
            this.tasksGroup.Controls.Add(this.openTasksLink);
            this.tasksGroup.Controls.Add(this.clearTasksLink);
            this.tasksGroup.Controls.Add(this.deleteTaskLink);
            this.tasksGroup.Controls.Add(this.duplicateTaskLink);
            this.tasksGroup.Controls.Add(this.editTaskLink);
            this.tasksGroup.Controls.Add(this.newTaskLink);
            this.tasksGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.tasksGroup.Expanded = true;
            this.tasksGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.tasksGroup.Location = new System.Drawing.Point(8, 8);
            this.tasksGroup.Name = "tasksGroup";
            this.tasksGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.tasksGroup.Size = new System.Drawing.Size(184, 252);
            this.tasksGroup.TabIndex = 0;
            this.tasksGroup.Text = "Tasks";
            // 
            // runTaskLink
            // 
            this.runTaskLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.runTaskLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.runTaskLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.runTaskLink.ID = "RunTask";
            this.runTaskLink.Image = global::SyviNia.Analyzer.Properties.Resources.Run;
            this.runTaskLink.Location = new System.Drawing.Point(12, 219);
            this.runTaskLink.Name = "runTaskLink";
            this.runTaskLink.Size = new System.Drawing.Size(160, 21);
            this.runTaskLink.TabIndex = 9;
            this.runTaskLink.Text = "Run Task";
            this.runTaskLink.TaskClicked += new System.EventHandler(this.RunTaskLink_TaskClicked);
            // 
            // SaveThisTaskLink
            // 
            this.SaveThisTaskLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SaveThisTaskLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.SaveThisTaskLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.SaveThisTaskLink.ID = "SaveThis";
            this.SaveThisTaskLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.SaveThisTaskLink.Location = new System.Drawing.Point(12, 198);
            this.SaveThisTaskLink.Name = "SaveThisTaskLink";
            this.SaveThisTaskLink.Size = new System.Drawing.Size(160, 21);
            this.SaveThisTaskLink.TabIndex = 8;
            this.SaveThisTaskLink.Text = "Save this Task";
            this.SaveThisTaskLink.TaskClicked += new System.EventHandler(this.SaveThisTaskMenu_Click);
            // 
            // saveTasksLink
            // 
            this.saveTasksLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.saveTasksLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveTasksLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.saveTasksLink.ID = null;
            this.saveTasksLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.saveTasksLink.Location = new System.Drawing.Point(12, 177);
            this.saveTasksLink.Name = "saveTasksLink";
            this.saveTasksLink.Size = new System.Drawing.Size(160, 21);
            this.saveTasksLink.TabIndex = 7;
            this.saveTasksLink.Text = "Save Tasks";
            this.saveTasksLink.TaskClicked += new System.EventHandler(this.SaveTasksLink_TaskClicked);
            // 
            // openTaskHistoryLink
            // 
            this.openTaskHistoryLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.openTaskHistoryLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.openTaskHistoryLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.openTaskHistoryLink.ID = "RunTask";
            this.openTaskHistoryLink.Image = global::SyviNia.Analyzer.Properties.Resources.TextDocument;
            this.openTaskHistoryLink.Location = new System.Drawing.Point(12, 156);
            this.openTaskHistoryLink.Name = "openTaskHistoryLink";
            this.openTaskHistoryLink.Size = new System.Drawing.Size(160, 21);
            this.openTaskHistoryLink.TabIndex = 10;
            this.openTaskHistoryLink.Text = "Open Task Log ";
            this.openTaskHistoryLink.TaskClicked += new System.EventHandler(this.OpenTaskHistoryLink_TaskClicked);
            // 
            // openTasksLink
            // 
            this.openTasksLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.openTasksLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.openTasksLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.openTasksLink.ID = null;
            this.openTasksLink.Image = global::SyviNia.Analyzer.Properties.Resources.Folder;
            this.openTasksLink.Location = new System.Drawing.Point(12, 135);
            this.openTasksLink.Name = "openTasksLink";
            this.openTasksLink.Size = new System.Drawing.Size(160, 21);
            this.openTasksLink.TabIndex = 6;
            this.openTasksLink.Text = "Open Tasks";
            this.openTasksLink.TaskClicked += new System.EventHandler(this.OpenTasksLink_TaskClicked);
            // 
            // clearTasksLink
            // 
            this.clearTasksLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.clearTasksLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.clearTasksLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.clearTasksLink.ID = "Clear";
            this.clearTasksLink.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
            this.clearTasksLink.Location = new System.Drawing.Point(12, 114);
            this.clearTasksLink.Name = "clearTasksLink";
            this.clearTasksLink.Size = new System.Drawing.Size(160, 21);
            this.clearTasksLink.TabIndex = 3;
            this.clearTasksLink.Text = "Clear Tasks";
            this.clearTasksLink.TaskClicked += new System.EventHandler(this.ClearTasksLink_TaskClicked);
            // 
            // deleteTaskLink
            // 
            this.deleteTaskLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.deleteTaskLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.deleteTaskLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.deleteTaskLink.ID = "Delete";
            this.deleteTaskLink.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.deleteTaskLink.Location = new System.Drawing.Point(12, 93);
            this.deleteTaskLink.Name = "deleteTaskLink";
            this.deleteTaskLink.Size = new System.Drawing.Size(160, 21);
            this.deleteTaskLink.TabIndex = 2;
            this.deleteTaskLink.Text = "Delete Task";
            this.deleteTaskLink.TaskClicked += new System.EventHandler(this.DeleteTaskLink_TaskClicked);
            // 
            // duplicateTaskLink
            // 
            this.duplicateTaskLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.duplicateTaskLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.duplicateTaskLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.duplicateTaskLink.ID = "Duplicate";
            this.duplicateTaskLink.Image = global::SyviNia.Analyzer.Properties.Resources.ReportComparison;
            this.duplicateTaskLink.Location = new System.Drawing.Point(12, 72);
            this.duplicateTaskLink.Name = "duplicateTaskLink";
            this.duplicateTaskLink.Size = new System.Drawing.Size(160, 21);
            this.duplicateTaskLink.TabIndex = 5;
            this.duplicateTaskLink.Text = "Duplicate Task";
            this.duplicateTaskLink.TaskClicked += new System.EventHandler(this.DuplicateTaskLink_TaskClicked);
            // 
            // editTaskLink
            // 
            this.editTaskLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editTaskLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editTaskLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editTaskLink.ID = "Edit";
            this.editTaskLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editTaskLink.Location = new System.Drawing.Point(12, 51);
            this.editTaskLink.Name = "editTaskLink";
            this.editTaskLink.Size = new System.Drawing.Size(160, 21);
            this.editTaskLink.TabIndex = 1;
            this.editTaskLink.Text = "Edit Task";
            this.editTaskLink.TaskClicked += new System.EventHandler(this.EditTaskLink_TaskClicked);
            // 
            // newTaskLink
            // 
            this.newTaskLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.newTaskLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.newTaskLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.newTaskLink.ID = "New";
            this.newTaskLink.Image = global::SyviNia.Analyzer.Properties.Resources.New;
            this.newTaskLink.Location = new System.Drawing.Point(12, 30);
            this.newTaskLink.Name = "newTaskLink";
            this.newTaskLink.Size = new System.Drawing.Size(160, 21);
            this.newTaskLink.TabIndex = 0;
            this.newTaskLink.Text = "New Task";
            this.newTaskLink.TaskClicked += new System.EventHandler(this.NewTaskLink_TaskClicked);
            // 
            // taskSplit
            // 
            this.taskSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.taskSplit.Location = new System.Drawing.Point(0, 0);
            this.taskSplit.Name = "taskSplit";
            // 
            // taskSplit.Panel1
            // 
            this.taskSplit.Panel1.Controls.Add(this.navView);
            this.taskSplit.Panel1.Controls.Add(this.paleHeaderBar2);
            // 
            // taskSplit.Panel2
            // 
            this.taskSplit.Panel2.Controls.Add(this.actionSplit);
            this.taskSplit.Panel2.Controls.Add(this.paleHeaderBar1);
            this.taskSplit.Size = new System.Drawing.Size(626, 424);
            this.taskSplit.SplitterDistance = 212;
            this.taskSplit.TabIndex = 7;
            // 
            // paleHeaderBar2
            // 
            this.paleHeaderBar2.caption = "Tasks";
            this.paleHeaderBar2.ColorBottom = System.Drawing.Color.White;
            this.paleHeaderBar2.ColorShadow = System.Drawing.Color.Transparent;
            this.paleHeaderBar2.ColorText = System.Drawing.SystemColors.WindowText;
            this.paleHeaderBar2.ColorTop = System.Drawing.Color.White;
            this.paleHeaderBar2.Dock = System.Windows.Forms.DockStyle.Top;
            this.paleHeaderBar2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.paleHeaderBar2.Gel = false;
            this.paleHeaderBar2.ImageIndex = 0;
            this.paleHeaderBar2.ImageList = null;
            this.paleHeaderBar2.Location = new System.Drawing.Point(0, 0);
            this.paleHeaderBar2.Name = "paleHeaderBar2";
            this.paleHeaderBar2.Shadow = false;
            this.paleHeaderBar2.Size = new System.Drawing.Size(212, 31);
            this.paleHeaderBar2.TabIndex = 3;
            // 
            // actionSplit
            // 
            this.actionSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.actionSplit.Location = new System.Drawing.Point(0, 31);
            this.actionSplit.Name = "actionSplit";
            this.actionSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // actionSplit.Panel1
            // 
            this.actionSplit.Panel1.Controls.Add(this.taskActionPanel);
            // 
            // actionSplit.Panel2
            // 
            this.actionSplit.Panel2.Controls.Add(this.borderPanel2);
            this.actionSplit.Size = new System.Drawing.Size(410, 393);
            this.actionSplit.SplitterDistance = 188;
            this.actionSplit.TabIndex = 0;
            // 
            // taskActionPanel
            // 
            this.taskActionPanel.Controls.Add(this.taskTree);
            this.taskActionPanel.Controls.Add(this.taskSpyBar);
            this.taskActionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskActionPanel.Location = new System.Drawing.Point(0, 0);
            this.taskActionPanel.Name = "taskActionPanel";
            this.taskActionPanel.Padding = new System.Windows.Forms.Padding(1);
            this.taskActionPanel.Size = new System.Drawing.Size(410, 188);
            this.taskActionPanel.TabIndex = 7;
            // 
            // borderPanel2
            // 
            this.borderPanel2.Controls.Add(this.lastSynopsisView);
            this.borderPanel2.Controls.Add(this.resultsHeader);
            this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel2.Location = new System.Drawing.Point(0, 0);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel2.Size = new System.Drawing.Size(410, 201);
            this.borderPanel2.TabIndex = 0;
            // 
            // lastSynopsisView
            // 
            this.lastSynopsisView.BackColor = System.Drawing.SystemColors.Window;
            this.lastSynopsisView.Changing = false;
            this.lastSynopsisView.Columns.Add(this.viewColumn1);
            this.lastSynopsisView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastSynopsisView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.lastSynopsisView.Location = new System.Drawing.Point(1, 22);
            this.lastSynopsisView.Name = "lastSynopsisView";
            this.lastSynopsisView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lastSynopsisView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.lastSynopsisView.SelectedIndex = -1;
            this.lastSynopsisView.SelectedNode = null;
            this.lastSynopsisView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.lastSynopsisView.ShowBorder = false;
            this.lastSynopsisView.ShowHeader = false;
            this.lastSynopsisView.Size = new System.Drawing.Size(408, 178);
            this.lastSynopsisView.TabIndex = 9;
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
            this.viewColumn1.Width = 407;
            // 
            // resultsHeader
            // 
            this.resultsHeader.caption = "Last results";
            this.resultsHeader.ColorBottom = System.Drawing.SystemColors.Highlight;
            this.resultsHeader.ColorShadow = System.Drawing.SystemColors.ControlDark;
            this.resultsHeader.ColorText = System.Drawing.SystemColors.ControlText;
            this.resultsHeader.ColorTop = System.Drawing.SystemColors.ControlLightLight;
            this.resultsHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.resultsHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.resultsHeader.Gel = true;
            this.resultsHeader.ImageIndex = 0;
            this.resultsHeader.ImageList = null;
            this.resultsHeader.Location = new System.Drawing.Point(1, 1);
            this.resultsHeader.Name = "resultsHeader";
            this.resultsHeader.Shadow = false;
            this.resultsHeader.Size = new System.Drawing.Size(408, 21);
            this.resultsHeader.TabIndex = 8;
            // 
            // paleHeaderBar1
            // 
            this.paleHeaderBar1.caption = "Actions";
            this.paleHeaderBar1.ColorBottom = System.Drawing.Color.White;
            this.paleHeaderBar1.ColorShadow = System.Drawing.Color.Transparent;
            this.paleHeaderBar1.ColorText = System.Drawing.SystemColors.WindowText;
            this.paleHeaderBar1.ColorTop = System.Drawing.Color.White;
            this.paleHeaderBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.paleHeaderBar1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.paleHeaderBar1.Gel = false;
            this.paleHeaderBar1.ImageIndex = 0;
            this.paleHeaderBar1.ImageList = null;
            this.paleHeaderBar1.Location = new System.Drawing.Point(0, 0);
            this.paleHeaderBar1.Name = "paleHeaderBar1";
            this.paleHeaderBar1.Shadow = false;
            this.paleHeaderBar1.Size = new System.Drawing.Size(410, 31);
            this.paleHeaderBar1.TabIndex = 1;
            // 
            // saveTaskDialog
            // 
            this.saveTaskDialog.DefaultExt = "Task";
            this.saveTaskDialog.Filter = "Task Files|*.Task|All Files|*.*";
            // 
            // TaskModuleForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(826, 424);
            this.Name = "TaskModuleForm";
            this.Controls.SetChildIndex(this.dockTaskPad, 0);
            this.Controls.SetChildIndex(this.moduleControls, 0);
            this.moduleControls.ResumeLayout(false);
            this.dockTaskPad.ResumeLayout(false);
            this.dockTaskPad.PerformLayout();
            this.taskMenu.ResumeLayout(false);
            this.quickActionMenu.ResumeLayout(false);
            this.taskSpyBar.ResumeLayout(false);
            this.taskSpyBar.PerformLayout();
            this.tasksGroup.ResumeLayout(false);
            this.taskSplit.Panel1.ResumeLayout(false);
            this.taskSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskSplit)).EndInit();
            this.taskSplit.ResumeLayout(false);
            this.actionSplit.Panel1.ResumeLayout(false);
            this.actionSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionSplit)).EndInit();
            this.actionSplit.ResumeLayout(false);
            this.taskActionPanel.ResumeLayout(false);
            this.taskActionPanel.PerformLayout();
            this.borderPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

	}
		#endregion

	/// <summary>
	/// Each entry has exactly one subtask row, so the tree shows one child under every action.
	/// Report tasks also get an enabled rule. Captions come from the module localizer or from fixed
	/// text.
	/// </summary>
	private void SetupTaskInfo()
	{
		taskInfo.Add(typeof(CreateStorageTask), new TaskInfo(module.Localizer.GetString("CreateStorage"), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("ConfigureInput"), new SubtaskEdit(this.CreateStorage_ConfigureInput))}));
		taskInfo.Add(typeof(ReloadStorageTask), new TaskInfo(module.Localizer.GetString("ReloadStorage"), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("SelectStorages"), new SubtaskEdit(this.ReloadStorage_SelectStorage))}));
		taskInfo.Add(typeof(StoragePurgeTask), new TaskInfo("Purge data from Storage", new SubtaskInfo[] { new SubtaskInfo ("Configure", new SubtaskEdit (this.StoragePurge_Configure)) }));
        taskInfo.Add(typeof(StorageDeletionTask), new TaskInfo("Delete Storage", new SubtaskInfo[] { new SubtaskInfo("Configure", new SubtaskEdit(this.StorageDeletion_Configure)) }));
		taskInfo.Add(typeof(ImportNewTask), new TaskInfo(module.Localizer.GetString("ImportNew"), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("SelectStorages"), new SubtaskEdit(this.Import_SelectStorage))}));
		taskInfo.Add(typeof(ImportLdapTask), new TaskInfo(module.Localizer.GetString("ImportLdap"), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("ConfigureLdap"), new SubtaskEdit(this.ImportLdap_Configure))}));
		taskInfo.Add(typeof(ImportUsersTask), new TaskInfo(module.Localizer.GetString("ImportWindows"), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("ConfigureWindows"), new SubtaskEdit(this.ImportWindows_Configure))}));
		taskInfo.Add(typeof(ResolveIPsTask), new TaskInfo(module.Localizer.GetString("ResolveAddressBatch"), new SubtaskInfo[] {new SubtaskInfo("Select storages, alias and filters", new SubtaskEdit(this.ResolveIPs_Configure))}));
		taskInfo.Add(typeof(ImportAliasFromCsvTask), new TaskInfo(module.Localizer.GetString("ImportAliasCsv"), new SubtaskInfo[] {new SubtaskInfo("Select alias and source file", new SubtaskEdit(this.ImportAliasCsv_Configure))}));
		// Analysis and trend reports share Report_ConfigureReport, which may replace the edited
		// action with the other report type.
		taskInfo.Add(typeof(AnalysisReportTask), new TaskInfo(module.Localizer.GetString("AnalysisReport"), new SubtaskEnabled(this.AnalysisReport_Enabled), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("ConfigureReport"), new SubtaskEdit(this.Report_ConfigureReport))}));
		taskInfo.Add(typeof(TrendReportTask), new TaskInfo(module.Localizer.GetString("TrendReport"), new SubtaskEnabled(this.TrendReport_Enabled), new SubtaskInfo[] {new SubtaskInfo(module.Localizer.GetString("ConfigureReport"), new SubtaskEdit(this.Report_ConfigureReport))}));
		taskInfo.Add(typeof(ImportOrganizationTask), new TaskInfo(module.Localizer.GetString("ImportOrganization"), new SubtaskInfo[] {new SubtaskInfo("Configure Import", new SubtaskEdit(this.ImportOrganization_Configure))}));
		taskInfo.Add(typeof(ImportOrganizationCSVTask), new TaskInfo(module.Localizer.GetString("ImportOrganizationCSV"), new SubtaskInfo[] {new SubtaskInfo("Configure Import", new SubtaskEdit(this.ImportOrganizationCsv_Configure))}));
		taskInfo.Add(typeof(SynchroniseWebModuleTask), new TaskInfo(module.Localizer.GetString("SynchroniseWebModule"), new SubtaskInfo[] {new SubtaskInfo("Select Web Modules", new SubtaskEdit(this.SynchroniseWebModule_Configure))}));
		taskInfo.Add(typeof(RetrieveOrganizationWebModuleTask), new TaskInfo(module.Localizer.GetString("RetrieveOrganizationWebModule"), new SubtaskInfo[] {new SubtaskInfo("Select Web Module", new SubtaskEdit(this.RetrieveOrganizationWebModule_Configure))}));
		taskInfo.Add(typeof(WebModulePublishReportTask), new TaskInfo(module.Localizer.GetString("PublishReportWebModule"), new SubtaskInfo[] {new SubtaskInfo("Configure", new SubtaskEdit(this.PublishReportWebModule_Configure))}));
		taskInfo.Add(typeof(WebModulePublishStorageTask), new TaskInfo(module.Localizer.GetString("PublishStorageWebModule"), new SubtaskInfo[] {new SubtaskInfo("Configure", new SubtaskEdit(this.PublishStorageWebModule_Configure))}));
		taskInfo.Add(typeof(WebModulePurgeTask), new TaskInfo(module.Localizer.GetString("PurgeDataWebModule"), new SubtaskInfo[] {new SubtaskInfo("Configure", new SubtaskEdit(this.PurgeDataWebModule_Configure))}));
		taskInfo.Add(typeof(WebModulePublishCollatedReportTask), new TaskInfo("Publish Collated Report to Web Module", new SubtaskInfo[] {new SubtaskInfo("Configure", new SubtaskEdit(this.PublishCollatedReportWebModule_Configure))}));
		taskInfo.Add(typeof(ReportCollationTask), new TaskInfo("Collate Reports", new SubtaskInfo[] {new SubtaskInfo("Configure", new SubtaskEdit(this.CollateReports_Configure))}));
	}

	/// <summary>
	/// Collects every storage path a dialog should offer: the storages currently open, the storage
	/// files found in the Storages folder, and storages that actions of any job will create or use,
	/// even if they don't exist yet. Each name is joined to the Storages folder and added only if
	/// missing. Path.Combine returns a rooted name unchanged, so absolute paths stay as they are. A
	/// failure in either search is traced, and whatever was gathered up to that point is returned.
	/// </summary>
	private TaskStorages GetTaskStorages()
	{
		System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: Starting get task storages...");
		TaskStorages storages = new TaskStorages(Analyzer.Storages);

		System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: gathering open storages complete.");

		try
		{
			System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: Adding closed storages");
			// Scanning the Storages folder adds the closed storages on disk; if it fails, the list
			// keeps only the open storages plus those found below.
			storages.SearchDirectory(Analyzer.Paths["Storages"]);

			System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: search directory complete");
		}
		catch(Exception e)
		{
			System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: ERROR gather storages from search directory");
			System.Diagnostics.Trace.WriteLine(e.ToString());
		}

		System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: Adding storages from task actions");

		try
		{
			// Walks the actions of every job, not just the selected one, so an action can point at
			// a storage another job creates.
			foreach (Job job in Analyzer.Tasks)
			{
				for (int i = 0; i < job.Actions.Count; i++)
				{
					Task task = job.Actions[i];

					if (task != null)
					{
						if (task is BaseImportTask)
						{
							// It might be a new storage that is being created.
							if (task is CreateStorageTask)
							{
								// The name of a storage still to be created gets the same prefix
								// the storage gets when DatePrefix is set. This keeps the listed
								// name in line with the path that later reload or import actions
								// store.
								CreateStorageTask createStorage = (CreateStorageTask)task;

								if (!storages.Contains (Path.Combine(Analyzer.Paths["Storages"], ((createStorage.DatePrefix) ? "?d " : "" ) + createStorage.StorageName)))
									storages.Add (Path.Combine(Analyzer.Paths["Storages"], ((createStorage.DatePrefix) ? "?d " : "" ) + createStorage.StorageName));
							}
							else
							{
								if (!storages.Contains (Path.Combine(Analyzer.Paths["Storages"], ((BaseImportTask)task).Storage)))
									storages.Add (Path.Combine(Analyzer.Paths["Storages"], ((BaseImportTask)task).Storage));
							}
						}
						else if (task is ReportTask)
						{
							foreach (string storageName in ((ReportTask) task).Settings.Storages)
							{
								if (!storages.Contains (Path.Combine(Analyzer.Paths["Storages"], storageName)))
									storages.Add (Path.Combine(Analyzer.Paths["Storages"], storageName));
							}
						}
						else if (task is WebModulePublishReportTask)
						{
							foreach (string storageName in ((WebModulePublishReportTask) task).Settings.Storages)
							{
								if (!storages.Contains (Path.Combine(Analyzer.Paths["Storages"], storageName)))
									storages.Add (Path.Combine(Analyzer.Paths["Storages"], storageName));
							}
						}
						else if (task is WebModulePublishStorageTask)
						{
							foreach (string storageName in ((WebModulePublishStorageTask) task).Settings.Storages)
							{
								if (!storages.Contains (Path.Combine(Analyzer.Paths["Storages"], storageName)))
									storages.Add (Path.Combine(Analyzer.Paths["Storages"], storageName));
							}
						}
						else if (task is StoragePurgeTask)
						{
							foreach (string storageName in ((StoragePurgeTask) task).Settings.Storages)
							{
								if (!storages.Contains (Path.Combine(Analyzer.Paths["Storages"], storageName)))
									storages.Add (Path.Combine(Analyzer.Paths["Storages"], storageName));
							}
						}
                        else if (task is StorageDeletionTask)
                        {
                            foreach (string storageName in ((StorageDeletionTask)task).Storages)
                            {
                                if (!storages.Contains(Path.Combine(Analyzer.Paths["Storages"], storageName)))
                                    storages.Add(Path.Combine(Analyzer.Paths["Storages"], storageName));
                            }
                        }
                        else if (task is ResolveIPsTask)
                        {
                            foreach (string storageName in ((ResolveIPsTask)task).Storages)
                            {
                                if (!storages.Contains(Path.Combine(Analyzer.Paths["Storages"], storageName)))
                                    storages.Add(Path.Combine(Analyzer.Paths["Storages"], storageName));
                            }
                        }
                    }
				}
			}
		}
		catch (Exception e)
		{
			System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: ERROR gather storages from storage collection");
			System.Diagnostics.Trace.WriteLine(e.ToString());
		}

		System.Diagnostics.Trace.WriteLine("TASKMODULE: GetTaskStorages: Ending get task storages...");
		return storages;
	}

	/// <summary>
	/// Shows the input wizard in one of two modes. With no inputs yet, the wizard starts blank.
	/// With existing inputs, it is pre-filled with the stored inputs, the settings of the first
	/// input, the storage name, flags, field selection and partitions. Only if the user accepts is
	/// every value copied back into the CreateStorageTask, and true returned; a cancel leaves the
	/// task untouched.
	/// </summary>
	private bool CreateStorage_ConfigureInput(Task task)
	{
		System.Diagnostics.Trace.WriteLine("TASKMODULE: CreateStorage_ConfigureInput: gathering inputs...");

		SyviNia.Loader.Inputs.InputCollection inputs = (((CreateStorageTask)task).Inputs);

		// A null or empty input collection counts as a new action.
		if ((inputs == null) || (inputs.Count == 0))
		{
			using(InputWizalog dialog = new InputWizalog())
			{
				System.Diagnostics.Trace.WriteLine ("TASKMODULE: CreateStorage_ConfigureInput: new inputs...");
				dialog.ShowExistingStorages = false;
				dialog.ShowPrefixDateCheck = true;
				dialog.ShowOpenAfterCreate = true;
				dialog.ShowClearIfExists = true;

				dialog.AddBlankInputContainer = true;

				System.Diagnostics.Trace.WriteLine ("TASKMODULE: CreateStorage_ConfigureInput: settings dialog options complete. Executing dialog");
				if (dialog.Execute(this))
				{
					((CreateStorageTask)task).StorageName = dialog.NewStorageName;
					((CreateStorageTask)task).DatePrefix = dialog.NewStoragePrefixDate;
					((CreateStorageTask)task).Inputs = new SyviNia.Loader.Inputs.InputCollection { dialog.Inputs };
					((CreateStorageTask)task).FieldSelection = dialog.FieldSelectionSettings;
					((CreateStorageTask)task).Partitions = dialog.PartitionSettings;
					((CreateStorageTask)task).OpenAfterCreate = dialog.OpenAfterCreate;
					((CreateStorageTask)task).ClearExistingStorage = dialog.ClearExistingStorage;
					return true;
				}
			}
		}
		else
		{
			using(InputWizalog dialog = new InputWizalog())
			{
				System.Diagnostics.Trace.WriteLine ("TASKMODULE: CreateStorage_ConfigureInput: existing inputs...");
				dialog.ShowExistingStorages = false;
				dialog.ShowPrefixDateCheck = true;
				dialog.ShowOpenAfterCreate = true;
				dialog.ShowClearIfExists = true;

				dialog.AddBlankInputContainer = true;

				System.Diagnostics.Trace.WriteLine ("TASKMODULE: CreateStorage_ConfigureInput: merging inputs");
				// The stored inputs are merged into the wizard's own collection, so the wizard
				// works on its collection rather than on the task's.
				dialog.Inputs.Merge(inputs);

				if (inputs.Count > 0)
					dialog.UseSettings(inputs[0]);

				dialog.NewStorageName = ((CreateStorageTask)task).StorageName;
				dialog.NewStoragePrefixDate = ((CreateStorageTask)task).DatePrefix;
				dialog.OpenAfterCreate = ((CreateStorageTask)task).OpenAfterCreate;
				dialog.ClearExistingStorage = ((CreateStorageTask)task).ClearExistingStorage;

				// Null field selection or partition settings leave the wizard's defaults in place.
				if (((CreateStorageTask)task).FieldSelection != null)
					dialog.FieldSelectionSettings = ((CreateStorageTask)task).FieldSelection;
				if (((CreateStorageTask)task).Partitions != null)
					dialog.PartitionSettings = ((CreateStorageTask)task).Partitions;

				System.Diagnostics.Trace.WriteLine ("TASKMODULE: CreateStorage_ConfigureInput: settings dialog options complete. Executing dialog");
				if (dialog.Execute(this))
				{
					((CreateStorageTask)task).StorageName = dialog.NewStorageName;
					((CreateStorageTask)task).DatePrefix = dialog.NewStoragePrefixDate;
					((CreateStorageTask)task).Inputs = new SyviNia.Loader.Inputs.InputCollection { dialog.Inputs };
					((CreateStorageTask)task).FieldSelection = dialog.FieldSelectionSettings;
					((CreateStorageTask)task).Partitions = dialog.PartitionSettings;
					((CreateStorageTask)task).OpenAfterCreate = dialog.OpenAfterCreate;
					((CreateStorageTask)task).ClearExistingStorage = dialog.ClearExistingStorage;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Single selection with the panel hidden. It starts on the action's current storage and uses
	/// the main form as owner. Accepting with nothing selected still returns true and keeps the old
	/// storage.
	/// </summary>
	private bool ReloadStorage_SelectStorage(Task task)
	{
		using (SelectStorageDialog dialog = new SelectStorageDialog (GetTaskStorages()))
		{
			System.Diagnostics.Trace.WriteLine("TASKMODULE: ReloadStorage_SelectStorage: Setting options for dialog...");
			dialog.MultiSelect = false;
			dialog.ShowPanel (false);
			dialog.SelectedLocations = new string[] { ((ReloadStorageTask)task).Storage };
			dialog.RestoreSelectedStorage = ((ReloadStorageTask)task).Storage;

			System.Diagnostics.Trace.WriteLine("TASKMODULE: ReloadStorage_SelectStorage: Executing dialog...");
			if (dialog.Execute (Analyzer.MainForm))
			{
				if (dialog.SelectedLocations.Length > 0)
					((ReloadStorageTask)task).Storage = dialog.SelectedLocations[0];

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike reload, this shows the panel so the reset-inputs flag and the file-mask override can
	/// be edited. The action changes, and true is returned, only when the user accepts with at
	/// least one storage selected.
	/// </summary>
	private bool Import_SelectStorage(Task task)
	{
		using (SelectStorageDialog dialog = new SelectStorageDialog (GetTaskStorages()))
		{
			System.Diagnostics.Trace.WriteLine("TASKMODULE: Import_SelectStorage: Setting options for dialog...");
			 dialog.MultiSelect = false;
			 dialog.ShowPanel(true);
			 dialog.SelectedLocations = new string[] {((ImportNewTask)task).Storage};
			 dialog.ResetInputs = ((ImportNewTask)task).ResetInputs;
			 dialog.RestoreSelectedStorage = ((ImportNewTask)task).Storage;
			 dialog.OverrideFileMask = ((ImportNewTask)task).OverrideFileMask;

			System.Diagnostics.Trace.WriteLine("TASKMODULE: Import_SelectStorage: Executing dialog...");
			 if (dialog.Execute(this) && dialog.SelectedLocations.Length > 0)
			 {
				 ((ImportNewTask)task).Storage = dialog.SelectedLocations[0];
				 ((ImportNewTask)task).ResetInputs = dialog.ResetInputs;
				 ((ImportNewTask)task).OverrideFileMask = dialog.OverrideFileMask;
				 return true;
			 }
		}
		return false;
	}

	/// <summary>
	/// Makes sure the action's own storages are in the candidate list, even if GetTaskStorages did
	/// not find them, before they are pre-selected. After acceptance, the target alias, storages
	/// and schemas are copied back.
	/// </summary>
	private bool ResolveIPs_Configure(Task task)
	{
		using (ResolveIPsWizalog resolveIps = new ResolveIPsWizalog())
		{
			ResolveIPsTask resolveIpTask = (ResolveIPsTask) task;

			System.Diagnostics.Trace.WriteLine("TASKMODULE: ResolveIPs_Configure: gathering storages");
			resolveIps.TaskStorages = GetTaskStorages();

			if (resolveIpTask.Storages != null)
			{
				foreach (string storage in resolveIpTask.Storages)
					if (!resolveIps.TaskStorages.Contains(storage))
						resolveIps.TaskStorages.Add(storage);

				resolveIps.TaskStorages = resolveIps.TaskStorages;
				// Need to reset since a new task storage object got constructed
			}

			resolveIps.TargetAlias = resolveIpTask.TargetAlias;
			resolveIps.SelectedLocations = resolveIpTask.Storages;
			resolveIps.SelectedSchemas = resolveIpTask.Schemas;
			resolveIps.Filters = resolveIpTask.Filters;
			resolveIps.IsTask = true;

			System.Diagnostics.Trace.WriteLine("TASKMODULE: ResolveIPs_Configure: dialog settings complete. Executing dialog");
			if (resolveIps.Execute())
			{
				resolveIpTask.TargetAlias = resolveIps.TargetAlias;
				resolveIpTask.Storages = resolveIps.SelectedLocations;
				resolveIpTask.Schemas = resolveIps.SelectedSchemas;

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The dialog edits the action's Settings object directly, so the result only reports whether
	/// the user accepted.
	/// </summary>
	private bool ImportAliasCsv_Configure(Task task)
	{
		using (ImportAliasesCsvDialog dialog = new ImportAliasesCsvDialog (((ImportAliasFromCsvTask) task).Settings))
		{
			return dialog.Execute();
		}
	}

	/// <summary>
	/// Pre-fills the Windows import wizard from the action and copies every value back on
	/// acceptance. Alias targets are stored as alias names and resolved through Analyzer.Aliases
	/// when the wizard is loaded; null means no target.
	/// </summary>
	private bool ImportWindows_Configure(Task task)
	{
		using(ImportWindowsUsersWizalog dialog = new ImportWindowsUsersWizalog ())
		{
			ImportUsersTask importTask = (ImportUsersTask) task;

			// Filling in the dialog can take a while, so a wait cursor is shown; the finally block
			// restores the default cursor even if a lookup throws.
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				dialog.PrefixDomain = importTask.PrefixDomain;
				dialog.EnteredDomainText = importTask.EnteredDomainText;

				dialog.SuffixEnable = importTask.SuffixEnable;
				dialog.SuffixText = importTask.Suffix;

				dialog.Domain = importTask.DomainController;
				dialog.GroupAlias = ((importTask.AliasTargetGroups == null) ? null : (StringAlias) Analyzer.Aliases[importTask.AliasTargetGroups]);
				dialog.UserAlias = ((importTask.AliasTargetUsers == null) ? null : (StringAlias) Analyzer.Aliases[importTask.AliasTargetUsers]);
				dialog.AllAliases = Analyzer.Aliases;
				dialog.Groups = importTask.ImportGroups;
				dialog.Users = importTask.ImportUsers;
				dialog.ClearBeforeImport = importTask.ClearBeforeImport;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			if (dialog.Execute(this))
			{
				importTask.ClearBeforeImport = dialog.ClearBeforeImport;
				importTask.DomainController = dialog.Domain;
				importTask.PrefixDomain = dialog.PrefixDomain;
				importTask.EnteredDomainText = dialog.EnteredDomainText;
				importTask.SuffixEnable = dialog.SuffixEnable;
				importTask.Suffix = dialog.SuffixText;
				importTask.AliasTargetGroups = (dialog.GroupAlias == null) ? null : dialog.GroupAlias.Name;
				importTask.AliasTargetUsers = (dialog.UserAlias == null) ? null : dialog.UserAlias.Name;
				// Choosing all groups is stored as a null group list rather than an explicit list.
				importTask.ImportGroups = (dialog.AllGroups) ? null : dialog.Groups;
				importTask.ImportUsers = dialog.Users;

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The wizard gets the LDAP action itself and edits it in place; the method only reports
	/// acceptance.
	/// </summary>
	private bool ImportLdap_Configure(Task task)
	{
		using(ImportLdapWizalog dialog = new ImportLdapWizalog())
		{
			dialog.Task = (ImportLdapTask) task;
			if (dialog.Execute(this))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Handles both new and existing report actions. A null task means new: the matching action is
	/// created here, committed, and the tree rebuilt, so the Add-menu caller ignores the result.
	/// For an existing action, the wizard starts from a clone of its settings and template. On
	/// acceptance, analysis and comparison templates belong to AnalysisReportTask and all others to
	/// TrendReportTask. If the chosen template falls on the other side than the old one, the action
	/// is removed and a new one of the right type is appended at the end of the job's list.
	/// </summary>
	private bool Report_ConfigureReport(Task task)
	{
		using(GenerateReportWizalog wizalog = new GenerateReportWizalog())
		{
			Template template = null;
			// Starts from a clone of the global report settings so a cancelled wizard never
			// changes them; for an existing action, this is replaced with a clone of the action's
			// own settings.
			ReportGenerationSettings settings = (ReportGenerationSettings) Analyzer.Settings.ReportSettings.Clone();

			if (task != null)
			{
				// load
				template = SyviNia.Reports.GlobalObject.GetTemplate(((ReportTask) task).TemplateID);
				// An unknown template ID leaves the global defaults and no template selected in
				// the wizard.
				if (template != null)
				{
					wizalog.SelectedTemplateID = template.ID;
					settings = (ReportGenerationSettings)((ReportTask) task).Settings.Clone();

					if (template is SyviNia.Reports.AnalysisTemplate)
						wizalog.Schema = ((SyviNia.Reports.AnalysisTemplate)template).Schema;
					else if (template is SyviNia.Reports.TrendReportTemplate)
						wizalog.Schema = ((SyviNia.Reports.TrendReportTemplate)template).Schema;
					else if (template is SyviNia.Reports.ComparisonReportTemplate)
						wizalog.Schema = ((SyviNia.Reports.ComparisonReportTemplate)template).Schema;
					else
					{
						// A template that is neither analysis, trend nor comparison has no schema
						// to give, so editing stops with an error and nothing changes.
						MessageBox.Show (this.FindForm(), module.Localizer.GetString("ErrorUnknownType"));
						return false;
					}
				}
			}

			wizalog.IsTask = true;
			wizalog.Storages = GetTaskStorages();
			wizalog.ReportSettings = settings;
			wizalog.Text += " - " + wizalog.ReportSettings.Name;
			wizalog.DocumentName = wizalog.ReportSettings.Name;

			if(wizalog.Execute(this))
			{
				if (task != null)
				{
					bool wasIsolated = false;

					// load
					template = SyviNia.Reports.GlobalObject.GetTemplate(((ReportTask) task).TemplateID);
					// Checks which side the old template was on before the wizard's choice is
					// read, since both are looked up by ID through the same call.
					if ((template is SyviNia.Reports.AnalysisTemplate) || (template is SyviNia.Reports.ComparisonReportTemplate))
						wasIsolated = true;

					template = SyviNia.Reports.GlobalObject.GetTemplate(wizalog.SelectedTemplateID);
					if ((template is SyviNia.Reports.AnalysisTemplate) || (template is SyviNia.Reports.ComparisonReportTemplate))
					{
						// Example: an action built on a trend template whose user now picks an
						// analysis template gets wasIsolated false here, so it is replaced by a
						// new AnalysisReportTask instead of keeping its type.
						if (!wasIsolated)
						{
							Task.Actions.Remove(task);
							AnalysisReportTask newtask = new AnalysisReportTask((ReportGenerationSettings)wizalog.ReportSettings.Clone(), wizalog.SelectedTemplateID);
							Task.Actions.Add(newtask);
							Analyzer.CommitTasks();
							UpdateActions();
						}
						else
						{
							((ReportTask) task).Settings = wizalog.ReportSettings;
							((ReportTask) task).TemplateID = wizalog.SelectedTemplateID;
						}
					}
					else
					{
						if (wasIsolated)
						{
							Task.Actions.Remove(task);
							TrendReportTask newtask = new TrendReportTask((ReportGenerationSettings)wizalog.ReportSettings.Clone(), wizalog.SelectedTemplateID);
							Task.Actions.Add(newtask);
							Analyzer.CommitTasks();
							UpdateActions();
						}
						else
						{
							((ReportTask) task).Settings = wizalog.ReportSettings;
							((ReportTask) task).TemplateID = wizalog.SelectedTemplateID;
						}
					}
				}
				else
				{
					// new
					template = SyviNia.Reports.GlobalObject.GetTemplate(wizalog.SelectedTemplateID);

					if ((template is SyviNia.Reports.AnalysisTemplate) || (template is SyviNia.Reports.ComparisonReportTemplate))
					{
						AnalysisReportTask newtask = new AnalysisReportTask((ReportGenerationSettings)wizalog.ReportSettings.Clone(), wizalog.SelectedTemplateID);
						Task.Actions.Add(newtask);
					}
					else
					{
						TrendReportTask newtask = new TrendReportTask((ReportGenerationSettings)wizalog.ReportSettings.Clone(), wizalog.SelectedTemplateID);
						Task.Actions.Add(newtask);
					}
					Analyzer.CommitTasks();
					UpdateActions();
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The wizard edits the action's Settings in place; the return value only reports whether the
	/// user accepted.
	/// </summary>
	private bool ImportOrganization_Configure(Task task)
	{
		ImportOrganizationWizalog wizalog = new ImportOrganizationWizalog(((ImportOrganizationTask) task).Settings);

		return wizalog.Execute();
	}

	private bool ImportOrganizationCsv_Configure(Task task)
	{
		ImportOrganizationCsvWizalog wizalog = new ImportOrganizationCsvWizalog(((ImportOrganizationCSVTask) task).Settings);

		return wizalog.Execute();
	}

	/// <summary>
	/// Pre-selects the action's current web modules and stores the new selection only on
	/// acceptance.
	/// </summary>
	private bool SynchroniseWebModule_Configure(Task task)
	{
		WebModuleSelectDialog selectDialog = new WebModuleSelectDialog();
		selectDialog.Selected = ((SynchroniseWebModuleTask) task).WebModules;
		if (selectDialog.Execute())
		{
			((SynchroniseWebModuleTask) task).WebModules = selectDialog.Selected;
			return true;
		}
		return false;
	}

	private bool RetrieveOrganizationWebModule_Configure(Task task)
	{
		WebModuleSelectDialog selectDialog = new WebModuleSelectDialog();
		selectDialog.MultiSelect = false;
		selectDialog.Selected = new string[] {((RetrieveOrganizationWebModuleTask) task).WebModule};
		if (selectDialog.Execute())
		{
			((RetrieveOrganizationWebModuleTask) task).WebModule = selectDialog.Selected.Length > 0 ? selectDialog.Selected[0] : null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The wizard gets the storage candidates and the action's Settings object, which it edits
	/// directly.
	/// </summary>
	private bool PublishReportWebModule_Configure(Task task)
	{
		WebModuleReportWizalog wizalog = new WebModuleReportWizalog();
		wizalog.IsTask = true;
		wizalog.Storages = GetTaskStorages();
		wizalog.TaskSettings = ((WebModulePublishReportTask) task).Settings;

		return wizalog.Execute();
	}

	private bool PurgeDataWebModule_Configure(Task task)
	{
		WebModulePurgeWizalog wizalog = new WebModulePurgeWizalog(((WebModulePurgeTask) task).Settings);

		return wizalog.Execute();
	}

	private bool PublishStorageWebModule_Configure(Task task)
	{
		WebModuleStorageWizalog wizalog = new WebModuleStorageWizalog();
		wizalog.IsTask = true;
		wizalog.Storages = GetTaskStorages();
		wizalog.TaskSettings = ((WebModulePublishStorageTask) task).Settings;

		return wizalog.Execute();
	}

	private bool PublishCollatedReportWebModule_Configure(Task task)
	{
		WebModulePublishCollatedReportWizalog wizalog = new WebModulePublishCollatedReportWizalog();
		wizalog.Settings = ((WebModulePublishCollatedReportTask) task).Settings;

		return wizalog.Execute();
	}

	private bool StoragePurge_Configure(Task task)
	{
		 // The final true puts the purge wizard in task mode, the same flag the other wizards here
		 // set through IsTask.
		 StoragePurgeWizalog wizalog = new StoragePurgeWizalog(((StoragePurgeTask) task).Settings, GetTaskStorages(), true);
		return wizalog.Execute();
	}

    /// <summary>
    /// An empty storage array is passed as a null selection so the dialog starts with nothing
    /// chosen. The chosen storages are stored only on acceptance.
    /// </summary>
    private bool StorageDeletion_Configure(Task task)
    {
        string[] existingSelection = null;

        if (((StorageDeletionTask)task).Storages.Length > 0)
        {
            existingSelection = ((StorageDeletionTask)task).Storages;
        }

        StorageDeletionDialog storageDeletionDialog = new StorageDeletionDialog(GetTaskStorages(), existingSelection);
        if (storageDeletionDialog.Execute())
        {
            ((StorageDeletionTask)task).Storages = storageDeletionDialog.SelectedStorages;
            return true;
        }
        return false;
    }

    private bool CollateReports_Configure(Task task)
	{
		CollateReportWizalog wizalog = new CollateReportWizalog();
		wizalog.Settings = ((ReportCollationTask) task).Settings;

		return wizalog.Execute();
	}

	/// <summary>
	/// Position 1 is editable only after a template has been chosen; all other positions are always
	/// enabled.
	/// </summary>
	private bool AnalysisReport_Enabled(Task task, int index)
	{
		if (index == 1)
			return ((AnalysisReportTask) task).TemplateID != null;
		else
			return true;
	}

	private bool TrendReport_Enabled(Task task, int index)
	{
		if (index == 1)
			return ((TrendReportTask) task).TemplateID != null;
		else
			return true;
	}

	/// <summary>
	/// Uses the exact runtime type as key, so a subclass that is not registered itself gets null.
	/// </summary>
	private TaskInfo GetTaskInfo(Task task)
	{
		return (TaskInfo) taskInfo[task.GetType()];
	}

	private string GetTaskCaption(Task task)
	{
		TaskInfo info = GetTaskInfo(task);
		if (info == null)
			return null;

		return info.Caption;
	}

	/// <summary>
	/// Resolves the icon through the action's ImageName; subtask rows reuse the icon of their
	/// action.
	/// </summary>
	private int GetTaskImage(Task task)
	{
		return Icons.Toolbar[task.ImageName];
	}

	/// <summary>
	/// Adds one child row per registered subtask, in registration order; that order is what the row
	/// arithmetic in the tree handlers relies on.
	/// </summary>
	private void SetupSubtasks(Task task, TreeViewNode node)
	{
		TaskInfo info = GetTaskInfo(task);

		if (info != null)
		{
			foreach (SubtaskInfo subinfo in info.Subtasks)
			{
				node.Add(subinfo.Caption, GetTaskImage(task));
			}
		}
	}

	/// <summary>
	/// Handle editing an action - including editing subactions.
	/// </summary>
	private void TaskTree_DoubleClick(object sender, System.EventArgs e)
	{
		// Ignores both arguments, so the menu and toolbar handlers call it with nulls.
		actionIndex = -1;
		TreeViewNode n = taskTree.SelectedNode;

		// Only subtask rows (level 2) can be edited; a double-click on an action row does nothing.
		if ((n != null) && (n.Level == 2))
		{
			actionIndex = Task.Actions.IndexOf((Task) n.Parent.UserData);

			// The subtask's position is worked out from tree rows: parent at row 3 and the clicked
			// child at row 4 gives 4 - 3 - 1 = 0. This works because UpdateActions expands the
			// tree, so subtask rows follow their action directly.
			int index = taskTree.RowByNode(n) - taskTree.RowByNode(n.Parent) - 1;
			TaskInfo info = GetTaskInfo((Task) n.Parent.UserData);

			// The edit runs only if the row is enabled, and the tasks are saved only if the editor
			// reports an accepted change.
			if (info.SubtaskEnabled((Task) n.Parent.UserData, index)
				&& info.Subtasks[index].Execute((Task) n.Parent.UserData))
				Analyzer.CommitTasks();
		}
	}

	private void TaskTree_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
	{
		UpdateActionMenu();
	}

	/// <summary>
	/// Handle updating of an item.
	/// </summary>
	private void TaskTree_NeedData(object sender, SyviNia.Controls.TreeViewNeedDataEventArgs e)
	{
		// Action rows get a striped background; subtask rows get the action's description for that
		// subtask in the second column.
		if (e.Node.Level == 1)
		{
			e.Item.BackColor = SyviNia.Library.EyeCandy.Colors.Stripe;
		}
		else if (e.Node.Level == 2)
		{
			// Same row arithmetic as the double-click handler: the child's row minus its parent's
			// row minus one gives its position among the subtasks.
			int index = taskTree.RowByNode(e.Node) - taskTree.RowByNode(e.Node.Parent) - 1;
			Task task = (Task) e.Node.Parent.UserData;
			TaskInfo info = GetTaskInfo(task);

			// A disabled subtask keeps its text but is drawn in ControlDark.
			e.Item.ForeColor = ((info.SubtaskEnabled(task, index)) ? e.Item.ForeColor : SystemColors.ControlDark);

			if (task.IsConfigured)
			{
				if (index == 0)
				{
					// Position 0 asks the action to describe itself under the first subtask's
					// caption; any other position uses the second caption.
					e.Item[1] = task.Description (info.Subtasks[0].Caption);
				}
				else
				{
					e.Item[1] = task.Description (info.Subtasks[1].Caption);
				}
			}
			else
			{
				e.Item[1] = "Not configured.";
			}
		}
	}

	/// <summary>
	/// Inside this class, Task as an expression means this property, the selected Job, while Task
	/// as a type means the action class from the alias above. Any handler that dereferences it
	/// assumes a job is selected; with no selection it returns null.
	/// </summary>
	protected Job Task
	{
		get
		{
			if (navView.Count > 0 && navView.SelectedIndex != -1)
				return module.Tasks[navView.SelectedIndex];
			else
				return null;
		}
	}

	/// <summary>
	/// A subtask row resolves to its parent action, so delete, copy, duplicate and move act on the
	/// whole action whichever row is selected.
	/// </summary>
	private Task GetSelectedAction()
	{
		TreeViewNode node;
		Task task = null;

		if ((node = taskTree.SelectedNode) != null)
		{
			if (node.Level == 1)
				task = (Task) node.UserData;
			else if (node.Level == 2)
				task = (Task) node.Parent.UserData;
		}

		return task;
	}

	/// <summary>
	/// Updates the task menu initial states and click events
	/// </summary>
	private void UpdateTaskMenu()
	{
		// Clear button should only enable if all tasks are not running - not just the current task.
		bool allStopped = true;

		// Check all tasks state are not running.
		foreach (Job job in module.Tasks)
		{
			// One running job is enough to disable clearing, so the scan stops there.
			if (job.IsRunning)
			{
				allStopped = false;
				break;
			}
		}

		// Update tasks menu.
		tasksGroup["New"].Visible = true;
		// Editing, deleting and running need the selected job to be stopped; running also needs at
		// least one action.
		tasksGroup["Edit"].Visible = (Task != null && Task.State == TaskState.Stopped);
		tasksGroup["Duplicate"].Visible = (Task != null);
		tasksGroup["Delete"].Visible = (Task != null && Task.State == TaskState.Stopped);
		tasksGroup["Clear"].Visible = (module.Tasks.Count > 0 & allStopped);
		tasksGroup["SaveThis"].Visible = (Task != null);
		tasksGroup["RunTask"].Visible = (Task != null && Task.State == TaskState.Stopped && Task.Actions.Count > 0);

		// Popup Buttons.
		addTaskMenuItem.Enabled = tasksGroup["New"].Visible;
		editTaskMenuItem.Enabled = tasksGroup["Edit"].Visible;
		deleteTaskMenuItem.Enabled = tasksGroup["Delete"].Visible;
		clearTaskMenuItem.Enabled = tasksGroup["Clear"].Visible;
		duplicateTaskMenuItem.Enabled =  tasksGroup["Duplicate"].Visible;
		saveThisTaskMenu.Enabled = tasksGroup["SaveThis"].Visible;
		runTaskMenuItem.Enabled = tasksGroup["RunTask"].Visible;
	}

	/// <summary>
	/// Update the states of the action menu's buttons and click events.
	/// </summary>
	private void UpdateActionMenu()
	{
		// Computes each button state once and applies it to the toolbar and the context menu
		// alike. Example: a stopped job with an action row selected enables delete, duplicate,
		// copy and move, but not edit, which needs a subtask row.
		TreeViewNode node = taskTree.SelectedNode;
		bool selectedTask = Task != null;
		bool stoppedTask = selectedTask && Task.State == TaskState.Stopped;
		bool enableClear = (stoppedTask && Task.Actions.Count > 0);
		bool actionOrSubTaskEnable = stoppedTask && node != null;
		bool actionEnabled = actionOrSubTaskEnable && node.Level == 1;
		bool subTaskEnabled = actionOrSubTaskEnable && node.Level == 2;
		// Paste needs clipboard text beginning with "<job" (ordinal comparison), the prefix
		// checked for a serialized job.
		bool pasteEnabled = stoppedTask && Clipboard.ContainsText() && Clipboard.GetText().StartsWith(@"<job", StringComparison.Ordinal);

		// While the selected job is not stopped, the whole action panel is disabled, tree
		// included.
		taskActionPanel.Enabled = stoppedTask;

		// Update spybar
		taskSpyBar.Items["AddAction"].Enabled = selectedTask;
		taskSpyBar.Items["EditAction"].Enabled = subTaskEnabled;
		taskSpyBar.Items["DeleteAction"].Enabled = actionEnabled;
		taskSpyBar.Items["ClearActions"].Enabled = enableClear;
		taskSpyBar.Items["DuplicateAction"].Enabled = actionOrSubTaskEnable;
		taskSpyBar.Items["CopyAction"].Enabled = actionOrSubTaskEnable;
		taskSpyBar.Items["PasteAction"].Enabled = pasteEnabled;
		taskSpyBar.Items["MoveActionUp"].Enabled = actionEnabled;
		taskSpyBar.Items["MoveActionDown"].Enabled = actionEnabled;

		// Popup Buttons
		addActionMenuItem.Enabled = selectedTask;
		editActionMenuItem.Enabled = subTaskEnabled;
		deleteActionMenuItem.Enabled = actionEnabled;
		clearActionMenuItem.Enabled = enableClear;
		duplicateActionMenuItem.Enabled = actionOrSubTaskEnable;
		copyActionMenuItem.Enabled = actionOrSubTaskEnable;
		pasteActionMenuItem.Enabled = pasteEnabled;
		moveUpMenuItem.Enabled = actionEnabled;
		moveDownMenuItem.Enabled = actionEnabled;
	}

	/// <summary>
	/// Rebuild the action tree of the selected job.
	/// </summary>
	private void UpdateActions()
	{
		// The tree is cleared first so it is empty when no job is selected; then it is rebuilt
		// from the selected job's actions.
		taskTree.Clear();

		if (Task != null)
		{
			for (int i = 0; i < Task.Actions.Count; i++)
			{
				TreeViewNode node = taskTree.Nodes.Add(GetTaskCaption(Task.Actions[i]), GetTaskImage(Task.Actions[i]), Task.Actions[i]);
				SetupSubtasks(Task.Actions[i], node);
			}

			// Expanding is required, not cosmetic: the subtask position worked out from row
			// numbers is only right when every action's children are visible.
			taskTree.Expand();
			taskTree.AutosizeColumn(0);
		}

		// Menu states depend on the selection and the job's state, so they are recomputed after
		// each rebuild.
		UpdateTaskMenu();
		UpdateActionMenu();
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		Analyzer.ApplySpyBarSettings(taskSpyBar);
	}

	public override void ModuleEnter()
	{
		base.ModuleEnter();

		// Sorting here keeps the index order of module.Tasks equal to what navView shows, since
		// both are read by index.
		Analyzer.Tasks.Sort();

		navView.Count = Analyzer.Tasks.Count;
		// Entering the module drops all cached next-run times, so each job's schedule is queried
		// again as it is drawn.
		cachedNextRun.Clear();

		Refresh();
	}

	/// <summary>
	/// Update the info on the module
	/// </summary>
	public override void Refresh()
	{
		UpdateActions();
		UpdateSynopsis();
	}

	/// <summary>
	/// Rebuilds the synopsis view from the selected job; with no job selected it stays empty.
	/// </summary>
	public void UpdateSynopsis()
	{
		lastSynopsisView.Nodes.Clear();
		if(Task != null)
			PopulateSynopsisTree(lastSynopsisView.Nodes, Task.Synopsis);
	}

	/// <summary>
	/// Adds synopsis rows under a node. A running or queued job gets one status line instead of
	/// results. Otherwise the result line comes first, then one row per message, and sub-synopses
	/// become child nodes filled by recursion. The running and queued checks look at the selected
	/// job at every depth, not at the synopsis being drawn.
	/// </summary>
	void PopulateSynopsisTree(TreeViewNode node, SyviNia.Common.Synopsis synopsis)
	{
		if (Task == null)
		{
			return;
		}
		// Ensure that the task is still running
		else if (Task.IsRunning)
		{
			node.Add ("This task is currently running...", Icons.Toolbar["Default"]);
			return;
		}
		// Ensure that the task is still queued to run
		else if (Task.State == TaskState.Pending)
		{
			node.Add ("This task is queued to run.", Icons.Toolbar["Default"]);
			return;
		}
		// Ensure that the task is not completed and null
		else if (synopsis == null)
		{
			node.Add (module.Localizer["NoSynopsis"], Icons.Toolbar["Default"]);
			return;
		}
		// Append results outcome
		else if (synopsis.Result != TaskResult.Unknown)
		{
			// The result text comes from the common resource strings under "SynopsisDialog." plus
			// the result name, formatted with the duration; an Unknown result gets no line.
			string text = new Localizer("SyviNia.Common.Resources.strings", typeof(Icons).Assembly).GetFormat ("SynopsisDialog." + synopsis.Result.ToString(), synopsis.Duration);

			// DateTime.MinValue means no run date was recorded, so only the duration text is
			// shown.
			if (synopsis.Date != DateTime.MinValue)
				text += " on the " + synopsis.Date.ToShortDateString() + " at " + synopsis.Date.ToShortTimeString();

			node.Add (text, Icons.Toolbar["Clock"]);
		}

		// Ensure that there is messages otherwise return
		if (synopsis.Entries.Count == 0)
		{
			node.Add (module.Localizer["NoSynopsis"], Icons.Toolbar["Default"]);
			return;
		}

		foreach (SyviNia.Common.SynopsisEntry entry in synopsis.Entries)
		{
			if (entry is SyviNia.Common.SynopsisMessage) // Message
			{
				SyviNia.Common.SynopsisMessage message = entry as SyviNia.Common.SynopsisMessage;

					node.Add(message.Text, Icons.Toolbar[message.ImageName]);
			}
			else if (entry is SyviNia.Common.SynopsisSubSynopsis) // Subsynopsis
			{
				SyviNia.Common.SynopsisSubSynopsis subSynopsis = entry as SyviNia.Common.SynopsisSubSynopsis;

				TreeViewNode subnode = node.Add(subSynopsis.Text, Icons.Toolbar[subSynopsis.ImageName]);

				// A nested synopsis that is null gets the "NoSynopsis" line under its own node.
				PopulateSynopsisTree(subnode, subSynopsis.SubSynopsis);
			}
		}
	}

	/// <summary>
	/// The heading shows the module name alone, or the module name followed by the selected job's
	/// name.
	/// </summary>
	private void NavView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
	{
		module.Heading = module.GetName();

		if (Task != null)
			module.Heading = module.GetName() + " - " + Task.Name;

		Refresh();
	}

    /// <summary>
	/// Retrieves item information based on the current index and displays it accordingly.
	/// </summary>
	private void NavView_NeedData(object sender, ButtonViewNeedDataEventArgs e)
	{
		// Draws one job row: name, next run, last run, and an icon that shows whether it is
		// scheduled. The next-run text is looked up once per job key and then cached.
		e.Item.Name = module.Tasks[e.ItemIndex].Name;
		string nextRun = "Never";

		if (cachedNextRun.ContainsKey(module.Tasks[e.ItemIndex].Key))
		{
			nextRun = (string) cachedNextRun[module.Tasks[e.ItemIndex].Key];
		}
		else
		{
			// Builds the quoted scheduler task name: the registration product string without its
			// last space-separated word, with quotes removed, then " [key]". Example: product "A B
			// C" and key K give "A B [K]" in quotes.
			string manager = Analyzer.Badge.Properties.GetString("Registration.Product");
			manager = "\"" + manager.Substring(0, manager.LastIndexOf(' ')).Replace("\"", string.Empty);
			manager += " [" + module.Tasks[e.ItemIndex].Key.ToString().Replace("\"", string.Empty) + "]\"";

			// Runs schtasks hidden with its output captured so the CSV lines can be read here.
			var startInfo = new System.Diagnostics.ProcessStartInfo("schtasks.exe","/query /fo CSV /tn " + manager) {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow  = true,
                WindowStyle     = System.Diagnostics.ProcessWindowStyle.Hidden
            };
            System.Diagnostics.Process scheduler = null;
            try
            {
                // Starting schtasks.exe fails where there is no Windows Task Scheduler.
                scheduler = System.Diagnostics.Process.Start(startInfo);
                using (var output = scheduler.StandardOutput)
                {
                    // With /fo CSV, the first line is the header; the second line's second field
                    // is taken as the next-run text, but only if the line has more than two
                    // fields.
                    if (!string.IsNullOrEmpty(output.ReadLine()))
                    {
                        string[] lines = output.ReadLine().Split(',');

                        if ((lines.Length > 2))
                        {
                            // Example: a data line "T","x","y" splits into three fields, and the
                            // second, with quotes trimmed, becomes x.
                            nextRun = lines[1].Trim(new char[] { '"' });				
                        }
                    }
                    // The value is cached even when nothing was parsed, so a job with no schedule
                    // is stored as "Never" and not queried again.
                    cachedNextRun.Add(module.Tasks[e.ItemIndex].Key, nextRun);	
                }
            }
            catch (Exception ex)
            {
                // If starting or reading the process fails, nothing is cached, so the query is
                // tried again on the next redraw.
                System.Diagnostics.Trace.WriteLine("Tasks: Needdata next run information error:" + ex.ToString());
            }

			if (scheduler != null)
			{
			scheduler.Close();
		    scheduler.Dispose();
            scheduler = null;
			}
		}

        e.Item.MoreDetails = module.Localizer.GetFormat("NextRun", nextRun);

        // DateTime.MinValue marks a job that has never run.
        if (module.Tasks[e.ItemIndex].LastRunTime == DateTime.MinValue)
        {
            e.Item.Details = module.Localizer.GetFormat("LastRun", "Never");
        }
        else
        {
    		e.Item.Details = module.Localizer.GetFormat("LastRun", module.Tasks[e.ItemIndex].LastRunTime);
		}

		// The icon depends only on the text: "Never" shows the not-scheduled glyph.
		if (nextRun == "Never")
		{
            e.Item.Image = Icons.Toolbar["TaskNotScheduledGlyph"];
		}
		else
		{
            e.Item.Image = Icons.Toolbar["ModuleTasks"];
		}

        // A running job replaces both detail lines whatever the schedule says.
        if (module.Tasks[e.ItemIndex].IsRunning)
        {
            e.Item.Details = "Currently running...";
            e.Item.MoreDetails = "";
        }
	}

	/// <summary>
	/// Each Add-menu handler follows the same order: build a blank action, open its configure
	/// handler, and only on acceptance append it to the selected job, save, and rebuild the tree.
	/// The Add button is enabled only when a job is selected.
	/// </summary>
	private void MenuImportNew_Click(object sender, System.EventArgs e)
	{
		CreateStorageTask task = new CreateStorageTask();
		if (CreateStorage_ConfigureInput(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void MenuImportExisting_Click(object sender, System.EventArgs e)
	{
		ImportNewTask task = new ImportNewTask();
		if (Import_SelectStorage(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void MenuReloadStorage_Click(object sender, System.EventArgs e)
	{
		ReloadStorageTask task = new ReloadStorageTask();
		if (ReloadStorage_SelectStorage(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void MenuImportWindows_Click(object sender, System.EventArgs e)
	{
		ImportUsersTask task = new ImportUsersTask();
		if (ImportWindows_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void MenuImportFromLdap_Click(object sender, System.EventArgs e)
	{
		ImportLdapTask task = new ImportLdapTask();
		if (ImportLdap_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void MenuResolveIPs_Click(object sender, System.EventArgs e)
	{
		ResolveIPsTask task = new ResolveIPsTask();
		if (ResolveIPs_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	/// <summary>
	/// The report handler adds and saves the new action itself when given null, so nothing is left
	/// to do here.
	/// </summary>
	private void MenuAnalysisReport_Click(object sender, System.EventArgs e)
	{
		Report_ConfigureReport(null);
	}

	private void ImportOrganizationItem_Click(object sender, System.EventArgs e)
	{
		ImportOrganizationTask task = new ImportOrganizationTask();
		// The organization settings are reset before the wizard opens, unlike the other new
		// actions.
		task.Settings.Reset();
		if (ImportOrganization_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void ImportOrganizationFromCSVItem_Click(object sender, System.EventArgs e)
	{
		ImportOrganizationCSVTask task = new ImportOrganizationCSVTask();
		if (ImportOrganizationCsv_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void PublishReportToWebModuleItem_Click(object sender, System.EventArgs e)
	{
		WebModulePublishReportTask task = new WebModulePublishReportTask();
		if (PublishReportWebModule_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void PublishStorageToWebModuleItem_Click(object sender, System.EventArgs e)
	{
		WebModulePublishStorageTask task = new WebModulePublishStorageTask();
		if (PublishStorageWebModule_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void SynchroniseWebModuleItem_Click(object sender, System.EventArgs e)
	{
		SynchroniseWebModuleTask task = new SynchroniseWebModuleTask();
		if (SynchroniseWebModule_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void RetrieveOrganizationFromWebModuleToolStripMenuItem_Click(object sender, System.EventArgs e)
	{
		RetrieveOrganizationWebModuleTask task = new RetrieveOrganizationWebModuleTask();
		if (RetrieveOrganizationWebModule_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void PurgeDataFromWebModuleToolStripMenuItem_Click(object sender, System.EventArgs e)
	{
		WebModulePurgeTask task = new WebModulePurgeTask();
		if (PurgeDataWebModule_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void CollateReportToolStripMenuItem_Click(object sender, EventArgs e)
	{
		ReportCollationTask task = new ReportCollationTask();
		if (CollateReports_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void PublishCollatedReportToWebModuleItem_Click(object sender, System.EventArgs e)
	{
		WebModulePublishCollatedReportTask task = new WebModulePublishCollatedReportTask();
		if (PublishCollatedReportWebModule_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void ImportAliasFromCsvMenuItem_Click(object sender, System.EventArgs e)
	{
		ImportAliasFromCsvTask task = new ImportAliasFromCsvTask();
		if (ImportAliasCsv_Configure(task))
		{
			Task.Actions.Add(task);
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	private void PurgeDataFromStorageItem_Click(object sender, System.EventArgs e)
	{
        StoragePurgeTask task = new StoragePurgeTask();
		if (StoragePurge_Configure(task))
        {
			Task.Actions.Add(task);
            Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	/// <summary>
	/// Handle the "New Task" link.
	/// </summary>
	private void NewTaskLink_TaskClicked(object sender, System.EventArgs e)
	{
		// The wizard edits a fresh Job. On acceptance the job is added, the list is sorted and
		// saved, and the view count updated so indexes line up again.
		using(TaskWizalog dialog = new TaskWizalog(new Job()))
		{
			if (dialog.Execute(this))
			{
				Analyzer.Tasks.Add(dialog.Task);
				Analyzer.Tasks.Sort();
				Analyzer.CommitTasks();
				navView.Count = Analyzer.Tasks.Count;
				Refresh();
			}
		}
	}

	/// <summary>
	/// Edit the selected job's properties
	/// </summary>
	private void EditTaskLink_TaskClicked(object sender, System.EventArgs e)
	{
		// A running or pending job can't be edited.
		if (Task != null && Task.State == TaskState.Stopped)
		{
			using(TaskWizalog dialog = new TaskWizalog (Task))
			{
				if (dialog.Execute(this))
				{
					Analyzer.CommitTasks();
					// The schedule may have been changed in the wizard, so the cached next-run
					// text for this job is dropped.
					cachedNextRun.Remove(Task.Key);
					Refresh();
				}
			}
		}
	}

	private void DuplicateTaskLink_TaskClicked(object sender, System.EventArgs e)
	{
		if (Task != null)
		{
			SyviNia.Analyzer.Display.DuplicateTaskDialog duplicatedTask = new DuplicateTaskDialog();
			duplicatedTask.DuplicatedName = "Duplicate of " + Task.Name;
			if (duplicatedTask.Execute())
			{
				// The copy is a clone of the selected job under the name the user confirmed; the
				// list is then sorted and saved like a new job.
				Job newTask = (Job)Task.Clone();
				newTask.SetName(duplicatedTask.DuplicatedName);
				Analyzer.Tasks.Add(newTask);
				Analyzer.Tasks.Sort();
				Analyzer.CommitTasks();
				navView.Count = Analyzer.Tasks.Count;
				Refresh();
			}


		}
	}

	/// <summary>
	/// Handle deletion of a job.
	/// </summary>
	private void DeleteTaskLink_TaskClicked(object sender, System.EventArgs e)
	{
		// After confirmation, the job's scheduler entry is removed first, named "<app Name>
		// [<key>]", and then the job itself at the selected index.
		if (MessageBox.Show ("Are you sure you want to delete this task?", "Delete Task", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			try
			{
			using (Microsoft.Win32.TaskScheduler.TaskService tasks = Job.OpenScheduler())
			{
				string taskReference = string.Format("{0} [{1}]", Analyzer.AppStrings.GetString("Name"), Task.Key);
				if (tasks.GetTask(taskReference) != null)
				{
					tasks.RootFolder.DeleteTask(taskReference, true);
				}
			}
			}
			catch (Exception ex) when (ex is TypeInitializationException || ex is NotSupportedException)
			{
				// No Task Scheduler on this system, so no schedule to remove.
				System.Diagnostics.Trace.WriteLine("Tasks: " + ex.ToString());
			}

			module.Tasks.RemoveAt(navView.SelectedIndex);
			Analyzer.CommitTasks();

			if (Task != null)
				cachedNextRun.Remove(Task.Key);

			navView.Count = Analyzer.Tasks.Count;
			Refresh();
		}
	}

	/// <summary>
	/// After confirmation, every job's scheduler entry is removed, the list is emptied and saved,
	/// and all cached next-run times are dropped.
	/// </summary>
	private void ClearTasksLink_TaskClicked(object sender, System.EventArgs e)
	{
        if (MessageBox.Show(localizer.GetString("ClearTasks"), localizer.GetString("ClearTasksCaption"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			// Handle deletion of all tasks.
			try
			{
			using (Microsoft.Win32.TaskScheduler.TaskService tasks = Job.OpenScheduler())
			{
				foreach (Job task in Analyzer.Tasks)
				{
					string taskReference = string.Format("{0} [{1}]", Analyzer.AppStrings.GetString("Name"), task.Key);
					if (tasks.GetTask(taskReference) != null)
					{
						tasks.RootFolder.DeleteTask(taskReference, true);
					}
				}
			}
			}
			catch (Exception ex) when (ex is TypeInitializationException || ex is NotSupportedException)
			{
				// No Task Scheduler on this system, so no schedules to remove.
				System.Diagnostics.Trace.WriteLine("Tasks: " + ex.ToString());
			}

			module.Tasks.Clear();
			Analyzer.CommitTasks();

			// Clear the scheduled time cache.
			cachedNextRun.Clear();

			navView.Count = Analyzer.Tasks.Count;
			Refresh();
		}
	}

	/// <summary>
	/// The tasks are saved first so the job that runs matches what the user sees; an unconfigured
	/// action makes Run throw TaskConfigurationException, which is shown as an error.
	/// </summary>
	private void RunTaskLink_TaskClicked(object sender, System.EventArgs e)
	{
		try
		{
			Analyzer.CommitTasks();
			Analyzer.TaskManager.Run(Task);
			Refresh();
		}
		catch (TaskConfigurationException ex)
		{
			MessageBox.Show(this.FindForm(), module.Localizer.GetFormat("ErrorNotConfigured", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

        private void AddTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
                NewTaskLink_TaskClicked(sender, e);
    }

	private void EditTaskToolStripMenuItem_Click(object sender, System.EventArgs e)
	{
		EditTaskLink_TaskClicked(sender, e);
	}

	private void DeleteTaskMenuItem_Click(object sender, System.EventArgs e)
	{
		DeleteTaskLink_TaskClicked(sender, e);
	}

	private void ClearTaskMenuItem_Click(object sender, System.EventArgs e)
	{
		ClearTasksLink_TaskClicked(sender, e);
	}

	private void RunTaskMenuItem_Click(object sender, System.EventArgs e)
	{
		RunTaskLink_TaskClicked(sender, e);
	}

	/// <summary>
	/// Editing from the menu goes through the double-click path, so it needs a subtask row to be
	/// selected.
	/// </summary>
	private void EditActionMenuItem_Click(object sender, System.EventArgs e)
	{
		TaskTree_DoubleClick(null, null);
	}

	private void DeleteActionMenuItem_Click(object sender, System.EventArgs e)
	{
		// The confirmation comes first; if no action is selected, confirming does nothing.
		if (MessageBox.Show("Are you sure you want to delete this action?", "Delete Action", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			Task task = GetSelectedAction();
			if (task != null)
			{
				Task.Actions.Remove(task);
				Analyzer.CommitTasks();
				UpdateActions();
			}
		}
	}

	private void DuplicateActionMenuItem_Click(object sender, System.EventArgs e)
	{
		Task task = GetSelectedAction();
		if (task != null)
		{
			// The clone is appended at the end of the selected job's actions, not next to the
			// original.
			SyviNia.Analyzer.Classes.Tasks.Task newTask = (SyviNia.Analyzer.Classes.Tasks.Task)task.Clone();

            Task.Actions.Add(newTask);
			UpdateActions();
		}
	}

	private void CopyActionMenuItem_Click(object sender, System.EventArgs e)
	{
		Task task = GetSelectedAction();

		if (task != null)
		{
			// this is done because we cannot serialize a single task
			// so we add it to a temporary job.
			Job workJob = new Job("TempJob");
			workJob.Actions.Add (task);

			Stream memoryStream = new SyviNia.Library.UncloseableMemoryStream();
			SyviNia.Library.XmlSupport.Write (memoryStream, workJob);
			memoryStream.Seek (0, SeekOrigin.Begin);

			System.Windows.Forms.Clipboard.Clear();
			System.Windows.Forms.Clipboard.SetText(new StreamReader(memoryStream).ReadToEnd());

			System.Windows.Forms.MessageBox.Show (this, "Task action has been copied to clipboard.",
				"Copied to clipboard", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

			UpdateActions();
		}
	}

	private void PasteActionMenuItem_Click(object sender, System.EventArgs e)
	{
		try
		{
			SyviNia.Library.UncloseableMemoryStream memoryStream = new SyviNia.Library.UncloseableMemoryStream();
			// Disposing the writer flushes the clipboard text into the stream before the rewind
			// below.
			using (StreamWriter writer = new StreamWriter(memoryStream))
			{
				writer.Write(Clipboard.GetText());
			}
			memoryStream.Seek(0, SeekOrigin.Begin);

			// The text is read into a temporary job, and its first action is appended to the
			// selected job. Text with no actions makes the index throw, and that is shown in the
			// error message below.
			Job task = new Job("temp");
			SyviNia.Library.XmlSupport.Read(memoryStream, task);

			if (task != null)
			{
				Task.Actions.Add(task.Actions[0]);
				UpdateActions();
			}
		}
		catch (Exception ex)
		{
			System.Diagnostics.Trace.WriteLine("Tasks: paste menu item click: " + ex.ToString());

            System.Windows.Forms.MessageBox.Show(this, "Could not Paste due to: " + ex.Message, "Error",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// Handle clearing of all job actions.
	/// </summary>
	private void ClearActionMenuItem_Click(object sender, System.EventArgs e)
	{
        // Removes every action of the selected job after confirmation, then saves and rebuilds.
        if (MessageBox.Show(localizer.GetString("ClearActions"), localizer.GetString("ClearActionsCaption"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
			Task.Actions.Clear();
			Analyzer.CommitTasks();
			UpdateActions();
		}
	}

	/// <summary>
	/// Example: actions A, B, C with B selected: index 1 becomes 0, giving B, A, C, and node 0 is
	/// selected again after the rebuild.
	/// </summary>
	private void MoveUpMenuItem_Click(object sender, System.EventArgs e)
	{
		Task task = GetSelectedAction();
		int index = Task.Actions.IndexOf(task);
		if (task != null && index > 0)
		{
			Task.Actions.RemoveAt(index);
			Task.Actions.Insert(index - 1, task);
			Analyzer.CommitTasks();
			UpdateActions();
			// The rebuild cleared the tree selection, so the moved action's node is selected again
			// at its new position.
			taskTree.SelectedNode = taskTree.Nodes[index - 1];
		}
	}

	/// <summary>
	/// Moving down needs the action not to be last. Example: A, B, C with B selected gives A, C, B
	/// and selects node 2.
	/// </summary>
	private void MoveDownMenuItem_Click(object sender, System.EventArgs e)
	{
		Task task = GetSelectedAction();
		int index = Task.Actions.IndexOf(task);
		if (task != null && index < Task.Actions.Count - 1)
		{
			Task.Actions.RemoveAt(index);
			Task.Actions.Insert(index + 1, task);
			Analyzer.CommitTasks();
			UpdateActions();
			taskTree.SelectedNode = taskTree.Nodes[index + 1];
		}
	}

	/// <summary>
	/// Toolbar clicks are routed by item name to the same handlers the context menu uses.
	/// </summary>
	private void ModuleSpyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		string strClicked = e.ClickedItem.Name;

		switch (strClicked)
		{
			// AddAction is a drop-down button; its items have their own click handlers.
			case "AddAction": break;
			case "EditAction": TaskTree_DoubleClick(null, null); break;
			case "DeleteAction": DeleteActionMenuItem_Click(null, null); break;
			case "DuplicateAction": DuplicateActionMenuItem_Click(null, null); break;
			case "CopyAction": CopyActionMenuItem_Click(null, null); break;
			case "PasteAction": PasteActionMenuItem_Click(null, null); break;
			case "ClearActions": ClearActionMenuItem_Click(null, null); break;
			case "MoveActionUp": MoveUpMenuItem_Click(null, null); break;
			case "MoveActionDown": MoveDownMenuItem_Click(null, null); break;
		}
	}

	/// <summary>
	/// The context menu's Add opens the toolbar's drop-down, so both share one list of action
	/// types.
	/// </summary>
	private void AddActionsToolStripMenuItem_Click(object sender, System.EventArgs e)
	{
		AddAction.ShowDropDown();
	}

	/// <summary>
	/// Loads tasks through the module, then saves them with CommitTasks.
	/// </summary>
	private void OpenTasksLink_TaskClicked(object sender, EventArgs e)
	{
		module.Load();
		Analyzer.CommitTasks();
	}

	/// <summary>
	/// Saves the current tasks with CommitTasks before the module's own save.
	/// </summary>
	private void SaveTasksLink_TaskClicked(object sender, EventArgs e)
	{
		SyviNia.Analyzer.Analyzer.CommitTasks();
		module.Save();
	}

	/// <summary>
	/// Saves first, then writes only the selected job as XML to the file chosen in the Tasks
	/// folder; a cancelled dialog writes nothing.
	/// </summary>
	private void SaveThisTaskMenu_Click(object sender, EventArgs e)
	{
		SyviNia.Analyzer.Analyzer.CommitTasks();
		saveTaskDialog.InitialDirectory = SyviNia.Analyzer.Analyzer.Paths["Tasks"];
		if (saveTaskDialog.ShowDialog() == DialogResult.OK)
		{
			SyviNia.Library.XmlSupport.Write(saveTaskDialog.FileName, Task);
		}
	}

    private void DeleteStorageToolStripMenuItem_Click(object sender, EventArgs e)
    {
        StorageDeletionTask task = new StorageDeletionTask();
        if (StorageDeletion_Configure(task))
        {
            Task.Actions.Add(task);
            Analyzer.CommitTasks();
            UpdateActions();
        }
    }

    /// <summary>
    /// Opens task.log from the local data folder with the program the shell maps to it, or reports
    /// that the file is missing.
    /// </summary>
    private void OpenTaskHistoryLink_TaskClicked(object sender, EventArgs e)
	{
        if (File.Exists(Path.Combine(Analyzer.PathLocalData, "task.log")))
        {
            System.Diagnostics.Process.Start(Path.Combine(Analyzer.PathLocalData, "task.log"));
        }
        else
        {
            System.Diagnostics.Trace.WriteLine("OPEN TASK HISTORY: task.log not found at " + Analyzer.PathLocalData);
            MessageBox.Show("Unable to open task.log. File not found.");
        }
    }
    }
}
