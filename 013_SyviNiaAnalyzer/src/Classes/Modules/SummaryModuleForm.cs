/*
 * Hosts the summary analysis screen: a tree of analyses, their drilldown levels and their summary
 * tables on the left, a table view and a chart on the right, a breadcrumb bar and combo on top,
 * and task pad links beside them. Selecting a tree node calls Navigate, which sets the active
 * level, table and view on the SummaryModule and then refreshes the table, chart, alias list and
 * link state from the module's active properties. Drilldowns build an AnalysisPath from the
 * selected rows. If that level already exists, the form navigates to it; otherwise it starts a
 * task through Analyzer.TaskManager and records the path in drillsInProgress.
 * TaskManager_TaskFinish clears that record and, on success, grafts new nodes with BuildTree.
 * Exports write the active view, or every table under a level, into a Document with a rendered
 * chart bitmap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Charts;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Library.Documents;
using static SyviNia.Library.EyeCandy;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// Derives from ModuleForm, which supplies the moduleControls and dockTaskPad containers that
	/// InitializeComponent fills.
	/// </summary>
	public class SummaryModuleForm : ModuleForm
	{
	
		#region Windows Form Designer generated code 
		private SyviNia.Controls.TreeView analysisTree;
		private SyviNia.Controls.DataAwareView tableView;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private System.Windows.Forms.Panel graphPanel;
		private SyviNia.Controls.HeaderBar graphHeader;
		/// <summary>
		/// The module owns the active analysis, path, level, table, view and chart settings; nearly
		/// every handler reads its state through this field.
		/// </summary>
		private SummaryModule module;
		private System.Windows.Forms.OpenFileDialog openAnalysisDialog;
		private System.Windows.Forms.SaveFileDialog saveAnalysisDialog;
		private System.Windows.Forms.SaveFileDialog exportFileDialog;
		private System.ComponentModel.IContainer components;
		private SyviNia.Controls.SpyBar breadcrumbSpyBar;
		private System.Windows.Forms.ContextMenuStrip crumbSiblingMenu;
		private System.Windows.Forms.ContextMenuStrip treeMenu;
		private System.Windows.Forms.ToolStripMenuItem showCachedSummariesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem hideToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip tableMenu;
		private System.Windows.Forms.ToolStripMenuItem drilldownToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem drilldownseparatelyToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem copyRowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copykeyValuesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem addToaliasToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem includeInProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem excludeFromProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem browseToolStripMenuItem;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.SplitContainer treeSplit;
		private System.Windows.Forms.SplitContainer viewSplit;
		private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup aliasesGroup;
		private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup findGroup;
		private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup summariesGroup;
		private SyviNia.Controls.TaskPadLink searchClearLink;
		private SyviNia.Controls.TaskPadLink searchLink;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox findBox;
		private SyviNia.Controls.TaskPadLink exportViewLink;
		private SyviNia.Controls.TaskPadLink exportAllViewsLink;
		private SyviNia.Controls.TaskPadLink newAnalysisLink;
		private System.Windows.Forms.Panel navPanel;
		private System.Windows.Forms.ComboBox summaryCombo;
		private SyviNia.Controls.GelButton upButton;
		private SyviNia.Controls.GelButton treeButton;
		private System.Windows.Forms.ContextMenuStrip aliasesContextMenu;
		private SyviNia.Controls.TaskPadLink closeAnalysisLink;
		private SyviNia.Controls.TaskPadLink resolveIPsLink;
		private SyviNia.Controls.TaskPadLink closeAllAnalysesLink;
		private SyviNia.Controls.TaskPadLink lastAnalysisLink;
		private System.Windows.Forms.ToolStripMenuItem extensionsToolStripMenuItem;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Collapses and expands the graph half of viewSplit from the graph header.
		/// </summary>
		private SyviNia.Analyzer.Display.CollapseSplitContainerHandler collapseHandler;
		/// <summary>
		/// The three charts are stacked in graphPanel, all filling it; UpdateGraph shows one and
		/// brings it to the front according to the active chart type.
		/// </summary>
		private SyviNia.Charts.VerticalBarChart barChart;
		private SyviNia.Charts.PieChart pieChart;
		private SyviNia.Charts.HorizontalBarChart hBarChart;
		/// <summary>
		/// Written by ExportChart just before a chart bitmap is painted, and read by
		/// VerticalAxis_FormatLabel during that paint to decide whether values are seconds.
		/// </summary>
		private System.Type verticalAxisType;

		/// <summary>
		/// Builds the designer layout. moduleControls holds navPanel on top and treeSplit below it;
		/// treeSplit holds the tree on the left and viewSplit on the right, and viewSplit holds the
		/// table above the graph panel. The TaskPadLink IDs set here ("Export", "ExportAll",
		/// "CloseAnalysis" and so on) are the keys UpdateState passes to the summariesGroup
		/// indexer, so renaming an ID means changing it there too.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.graphPanel = new System.Windows.Forms.Panel();
			this.graphHeader = new SyviNia.Controls.HeaderBar();
			this.openAnalysisDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveAnalysisDialog = new System.Windows.Forms.SaveFileDialog();
			this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.crumbSiblingMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tableMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.drilldownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.drilldownseparatelyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.copyRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copykeyValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.addToaliasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.includeInProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.excludeFromProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.extensionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.browseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.showCachedSummariesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.treeButton = new SyviNia.Controls.GelButton();
			this.upButton = new SyviNia.Controls.GelButton();
			this.analysisTree = new SyviNia.Controls.TreeView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.tableView = new SyviNia.Controls.DataAwareView();
			this.breadcrumbSpyBar = new SyviNia.Controls.SpyBar();
			this.treeSplit = new System.Windows.Forms.SplitContainer();
			this.viewSplit = new System.Windows.Forms.SplitContainer();
			this.summariesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.resolveIPsLink = new SyviNia.Controls.TaskPadLink();
			this.exportViewLink = new SyviNia.Controls.TaskPadLink();
			this.exportAllViewsLink = new SyviNia.Controls.TaskPadLink();
			this.closeAllAnalysesLink = new SyviNia.Controls.TaskPadLink();
			this.closeAnalysisLink = new SyviNia.Controls.TaskPadLink();
			this.lastAnalysisLink = new SyviNia.Controls.TaskPadLink();
			this.newAnalysisLink = new SyviNia.Controls.TaskPadLink();
			this.findGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.searchClearLink = new SyviNia.Controls.TaskPadLink();
			this.searchLink = new SyviNia.Controls.TaskPadLink();
			this.panel1 = new System.Windows.Forms.Panel();
			this.findBox = new System.Windows.Forms.TextBox();
			this.aliasesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
			this.navPanel = new System.Windows.Forms.Panel();
			this.summaryCombo = new System.Windows.Forms.ComboBox();
			this.aliasesContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.moduleControls.SuspendLayout();
			this.dockTaskPad.SuspendLayout();
			this.graphPanel.SuspendLayout();
			this.tableMenu.SuspendLayout();
			this.treeMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeSplit)).BeginInit();
			this.treeSplit.Panel1.SuspendLayout();
			this.treeSplit.Panel2.SuspendLayout();
			this.treeSplit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.viewSplit)).BeginInit();
			this.viewSplit.Panel1.SuspendLayout();
			this.viewSplit.Panel2.SuspendLayout();
			this.viewSplit.SuspendLayout();
			this.summariesGroup.SuspendLayout();
			this.findGroup.SuspendLayout();
			this.navPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// moduleControls
			// 
			this.moduleControls.Controls.Add(this.treeSplit);
			this.moduleControls.Controls.Add(this.panel2);
			this.moduleControls.Controls.Add(this.navPanel);
			this.moduleControls.Size = new System.Drawing.Size(615, 403);
			// 
			// dockTaskPad
			// 
			this.dockTaskPad.Controls.Add(this.aliasesGroup);
			this.dockTaskPad.Controls.Add(this.findGroup);
			this.dockTaskPad.Controls.Add(this.summariesGroup);
			this.dockTaskPad.Size = new System.Drawing.Size(200, 403);
			// 
			// graphPanel
			// 
			this.graphPanel.Controls.Add(this.graphHeader);
			this.graphPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.graphPanel.Location = new System.Drawing.Point(0, 0);
			this.graphPanel.Name = "graphPanel";
			this.graphPanel.Size = new System.Drawing.Size(397, 152);
			this.graphPanel.TabIndex = 12;
			// 
			// graphHeader
			// 
			this.graphHeader.caption = "Graph";
			this.graphHeader.ColorBottom = System.Drawing.SystemColors.Highlight;
			this.graphHeader.ColorShadow = System.Drawing.SystemColors.ControlDark;
			this.graphHeader.ColorText = System.Drawing.SystemColors.ControlText;
			this.graphHeader.ColorTop = System.Drawing.SystemColors.ControlLightLight;
			this.graphHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.graphHeader.Gel = true;
			this.graphHeader.ImageIndex = 0;
			this.graphHeader.ImageList = null;
			this.graphHeader.Location = new System.Drawing.Point(0, 0);
			this.graphHeader.Name = "graphHeader";
			this.graphHeader.Shadow = false;
			this.graphHeader.Size = new System.Drawing.Size(397, 23);
			this.graphHeader.TabIndex = 0;
			// 
			// openAnalysisDialog
			// 
			this.openAnalysisDialog.DefaultExt = "analysis";
			this.openAnalysisDialog.Filter = "SyviNia Analysis|*.analysis";
			// 
			// saveAnalysisDialog
			// 
			this.saveAnalysisDialog.DefaultExt = "analysis";
			this.saveAnalysisDialog.Filter = "SyviNia Analysis|*.analysis";
			// 
			// crumbSiblingMenu
			// 
			this.crumbSiblingMenu.Name = "crumbSiblingMenu";
			this.crumbSiblingMenu.Size = new System.Drawing.Size(61, 4);
			this.crumbSiblingMenu.Opening += new System.ComponentModel.CancelEventHandler(this.crumbSiblingMenu_Opening);
			// 
			// tableMenu
			// 
			this.tableMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.drilldownToolStripMenuItem,
				this.drilldownseparatelyToolStripMenuItem,
				this.toolStripMenuItem1,
				this.copyRowsToolStripMenuItem,
				this.copykeyValuesToolStripMenuItem,
				this.toolStripMenuItem2,
				this.addToaliasToolStripMenuItem,
				this.toolStripMenuItem3,
				this.includeInProfileToolStripMenuItem,
				this.excludeFromProfileToolStripMenuItem,
				this.toolStripMenuItem4,
				this.extensionsToolStripMenuItem,
				this.browseToolStripMenuItem});
			this.tableMenu.Name = "tableMenu";
			this.tableMenu.Size = new System.Drawing.Size(182, 226);
			this.tableMenu.Opening += new System.ComponentModel.CancelEventHandler(this.tableMenu_Opening);
			// 
			// drilldownToolStripMenuItem
			// 
			this.drilldownToolStripMenuItem.Name = "drilldownToolStripMenuItem";
			this.drilldownToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.drilldownToolStripMenuItem.Text = "&Drilldown";
			this.drilldownToolStripMenuItem.Click += new System.EventHandler(this.drilldownMenu_Click);
			// 
			// drilldownseparatelyToolStripMenuItem
			// 
			this.drilldownseparatelyToolStripMenuItem.Name = "drilldownseparatelyToolStripMenuItem";
			this.drilldownseparatelyToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.drilldownseparatelyToolStripMenuItem.Text = "Drilldown &separately";
			this.drilldownseparatelyToolStripMenuItem.Click += new System.EventHandler(this.drilldownSeparateMenu_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(178, 6);
			// 
			// copyRowsToolStripMenuItem
			// 
			this.copyRowsToolStripMenuItem.Name = "copyRowsToolStripMenuItem";
			this.copyRowsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.copyRowsToolStripMenuItem.Text = "&Copy row(s)";
			this.copyRowsToolStripMenuItem.Click += new System.EventHandler(this.copyRowMenu_Click);
			// 
			// copykeyValuesToolStripMenuItem
			// 
			this.copykeyValuesToolStripMenuItem.Name = "copykeyValuesToolStripMenuItem";
			this.copykeyValuesToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.copykeyValuesToolStripMenuItem.Text = "Copy &key value(s)";
			this.copykeyValuesToolStripMenuItem.Click += new System.EventHandler(this.copyValueMenu_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(178, 6);
			// 
			// addToaliasToolStripMenuItem
			// 
			this.addToaliasToolStripMenuItem.Name = "addToaliasToolStripMenuItem";
			this.addToaliasToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.addToaliasToolStripMenuItem.Text = "Add to &alias";
			this.addToaliasToolStripMenuItem.Click += new System.EventHandler(this.addToAliasMenu_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(178, 6);
			// 
			// includeInProfileToolStripMenuItem
			// 
			this.includeInProfileToolStripMenuItem.Name = "includeInProfileToolStripMenuItem";
			this.includeInProfileToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.includeInProfileToolStripMenuItem.Text = "&Include in profile";
			this.includeInProfileToolStripMenuItem.Click += new System.EventHandler(this.addToProfileMenu_Click);
			// 
			// excludeFromProfileToolStripMenuItem
			// 
			this.excludeFromProfileToolStripMenuItem.Name = "excludeFromProfileToolStripMenuItem";
			this.excludeFromProfileToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.excludeFromProfileToolStripMenuItem.Text = "&Exclude from profile";
			this.excludeFromProfileToolStripMenuItem.Click += new System.EventHandler(this.addToProfileMenu_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(178, 6);
			// 
			// extensionsToolStripMenuItem
			// 
			this.extensionsToolStripMenuItem.Name = "extensionsToolStripMenuItem";
			this.extensionsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.extensionsToolStripMenuItem.Text = "Extensions";
			this.extensionsToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.extensionsToolStripMenuItem_DropDownItemClicked);
			// 
			// browseToolStripMenuItem
			// 
			this.browseToolStripMenuItem.Name = "browseToolStripMenuItem";
			this.browseToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.browseToolStripMenuItem.Text = "&Browse ...";
			this.browseToolStripMenuItem.Click += new System.EventHandler(this.browseMenuItem_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.exportToolStripMenuItem.Text = "Export";
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
			// 
			// treeMenu
			// 
			this.treeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.showCachedSummariesToolStripMenuItem,
				this.hideToolStripMenuItem,
				this.removeToolStripMenuItem,
				this.exportToolStripMenuItem});
			this.treeMenu.Name = "treeMenu";
			this.treeMenu.Size = new System.Drawing.Size(145, 92);
			this.treeMenu.Opening += new System.ComponentModel.CancelEventHandler(this.treeMenu_Opening);
			// 
			// showCachedSummariesToolStripMenuItem
			// 
			this.showCachedSummariesToolStripMenuItem.Name = "showCachedSummariesToolStripMenuItem";
			this.showCachedSummariesToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.showCachedSummariesToolStripMenuItem.Text = "Show cached";
			this.showCachedSummariesToolStripMenuItem.Click += new System.EventHandler(this.resurrectMenu_Click);
			// 
			// hideToolStripMenuItem
			// 
			this.hideToolStripMenuItem.Name = "hideToolStripMenuItem";
			this.hideToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.hideToolStripMenuItem.Text = "Hide";
			this.hideToolStripMenuItem.Click += new System.EventHandler(this.treeHideMenu_Click);
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.removeToolStripMenuItem.Text = "Remove";
			this.removeToolStripMenuItem.Click += new System.EventHandler(this.treeRemoveMenu_Click);
			// 
			// treeButton
			// 
			this.treeButton.Alignment = SyviNia.Controls.SpyButtonAlignment.Center;
			this.treeButton.Color = System.Drawing.SystemColors.Control;
			this.treeButton.ColorDownBottom = System.Drawing.SystemColors.Control;
			this.treeButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
			this.treeButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
			this.treeButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
			this.treeButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
			this.treeButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
			this.treeButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
			this.treeButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
			this.treeButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
			this.treeButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
			this.treeButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
			this.treeButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
			this.treeButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeButton.Image = global::SyviNia.Analyzer.Properties.Resources.Tree;
			this.treeButton.ImageIndex = 0;
			this.treeButton.ImageList = null;
			this.treeButton.Location = new System.Drawing.Point(22, 0);
			this.treeButton.Name = "treeButton";
			this.treeButton.Size = new System.Drawing.Size(22, 21);
			this.treeButton.TabIndex = 3;
			this.toolTip.SetToolTip(this.treeButton, "Show analysis tree");
			this.treeButton.Visible = false;
			this.treeButton.Click += new System.EventHandler(this.treeButton_Click);
			// 
			// upButton
			// 
			this.upButton.Alignment = SyviNia.Controls.SpyButtonAlignment.Center;
			this.upButton.Color = System.Drawing.SystemColors.Control;
			this.upButton.ColorDownBottom = System.Drawing.SystemColors.Control;
			this.upButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
			this.upButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
			this.upButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
			this.upButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
			this.upButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
			this.upButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
			this.upButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
			this.upButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
			this.upButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
			this.upButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
			this.upButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
			this.upButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.upButton.Image = global::SyviNia.Analyzer.Properties.Resources.ArrowUpGlyph;
			this.upButton.ImageIndex = 0;
			this.upButton.ImageList = null;
			this.upButton.Location = new System.Drawing.Point(0, 0);
			this.upButton.Name = "upButton";
			this.upButton.Size = new System.Drawing.Size(22, 21);
			this.upButton.TabIndex = 1;
			this.toolTip.SetToolTip(this.upButton, "Up one level");
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// analysisTree
			// 
			this.analysisTree.BackColor = System.Drawing.SystemColors.Window;
			this.analysisTree.Changing = false;
			this.analysisTree.Columns.Add(this.viewColumn1);
			this.analysisTree.ContextMenuStrip = this.treeMenu;
			this.analysisTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.analysisTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.analysisTree.Location = new System.Drawing.Point(0, 0);
			this.analysisTree.Name = "analysisTree";
			this.analysisTree.PreviewTextColor = System.Drawing.SystemColors.ControlDark;
			this.analysisTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.analysisTree.SelectedIndex = -1;
			this.analysisTree.SelectedNode = null;
			this.analysisTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.analysisTree.ShowBorder = false;
			this.analysisTree.ShowHeader = false;
			this.analysisTree.Size = new System.Drawing.Size(214, 382);
			this.analysisTree.TabIndex = 2;
			this.analysisTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.analysisTree_NeedData);
			this.analysisTree.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.analysisTree_SelectionChanged);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "Summary";
			this.viewColumn1.Text = "Summary";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 213;
			// 
			// tableView
			// 
			this.tableView.BackColor = System.Drawing.SystemColors.Window;
			this.tableView.ContextMenuStrip = this.tableMenu;
			this.tableView.DataSource = null;
			this.tableView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.tableView.Location = new System.Drawing.Point(0, 0);
			this.tableView.MultiSelect = true;
			this.tableView.Name = "tableView";
			this.tableView.PreviewTextColor = System.Drawing.SystemColors.WindowText;
			this.tableView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.tableView.SelectedIndex = -1;
			this.tableView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.tableView.ShowBorder = false;
			this.tableView.Size = new System.Drawing.Size(397, 226);
			this.tableView.TabIndex = 1;
			this.tableView.NeedDisplayValue += new SyviNia.Library.NeedDisplayValueEventHandler(this.tableView_NeedDisplayValue);
			this.tableView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.tableView_NeedData);
			this.tableView.ColumnClicked += new SyviNia.Controls.ViewColumnClickedEventHandler(this.tableView_ColumnClicked);
			this.tableView.LinkClicked += new SyviNia.Controls.ViewLinkClickedEventHandler(this.tableView_LinkClicked);
			// 
			// breadcrumbSpyBar
			// 
			this.breadcrumbSpyBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.breadcrumbSpyBar.Dock = System.Windows.Forms.DockStyle.Left;
			this.breadcrumbSpyBar.GripMargin = new System.Windows.Forms.Padding(0);
			this.breadcrumbSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.breadcrumbSpyBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.breadcrumbSpyBar.Location = new System.Drawing.Point(44, 0);
			this.breadcrumbSpyBar.Name = "breadcrumbSpyBar";
			this.breadcrumbSpyBar.Padding = new System.Windows.Forms.Padding(0);
			this.breadcrumbSpyBar.Size = new System.Drawing.Size(102, 21);
			this.breadcrumbSpyBar.TabIndex = 18;
			this.breadcrumbSpyBar.Text = "spyBar4";
			// 
			// treeSplit
			// 
			this.treeSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.treeSplit.Location = new System.Drawing.Point(0, 21);
			this.treeSplit.Name = "treeSplit";
			this.treeSplit.Panel1.Controls.Add(this.analysisTree);
			this.treeSplit.Panel2.Controls.Add(this.viewSplit);
			this.treeSplit.Size = new System.Drawing.Size(615, 382);
			this.treeSplit.SplitterDistance = 214;
			this.treeSplit.TabIndex = 21;
			// 
			// viewSplit
			// 
			this.viewSplit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewSplit.Location = new System.Drawing.Point(0, 0);
			this.viewSplit.Name = "viewSplit";
			this.viewSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.viewSplit.Panel1.Controls.Add(this.tableView);
			this.viewSplit.Panel2.Controls.Add(this.graphPanel);
			this.viewSplit.Size = new System.Drawing.Size(397, 382);
			this.viewSplit.SplitterDistance = 226;
			this.viewSplit.TabIndex = 21;
			// 
			// summariesGroup
			// 
			this.summariesGroup.AutoSize = true;
			this.summariesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.summariesGroup.Controls.Add(this.resolveIPsLink);
			this.summariesGroup.Controls.Add(this.exportViewLink);
			this.summariesGroup.Controls.Add(this.exportAllViewsLink);
			this.summariesGroup.Controls.Add(this.closeAllAnalysesLink);
			this.summariesGroup.Controls.Add(this.closeAnalysisLink);
			this.summariesGroup.Controls.Add(this.lastAnalysisLink);
			this.summariesGroup.Controls.Add(this.newAnalysisLink);
			this.summariesGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.summariesGroup.Expanded = true;
			this.summariesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.summariesGroup.Location = new System.Drawing.Point(8, 8);
			this.summariesGroup.Name = "summariesGroup";
			this.summariesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.summariesGroup.Size = new System.Drawing.Size(184, 189);
			this.summariesGroup.TabIndex = 0;
			this.summariesGroup.Text = "Summaries";
			// 
			// resolveIPsLink
			// 
			this.resolveIPsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.resolveIPsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.resolveIPsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.resolveIPsLink.ID = "ResolveIPs";
			this.resolveIPsLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageSearch;
			this.resolveIPsLink.Location = new System.Drawing.Point(12, 156);
			this.resolveIPsLink.Name = "resolveIPsLink";
			this.resolveIPsLink.Size = new System.Drawing.Size(160, 21);
			this.resolveIPsLink.TabIndex = 4;
			this.resolveIPsLink.Text = "Resolve IPs";
			this.resolveIPsLink.TaskClicked += new System.EventHandler(this.resolveIPsLink_TaskClicked);
			// 
			// exportViewLink
			// 
			this.exportViewLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.exportViewLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.exportViewLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.exportViewLink.ID = "Export";
			this.exportViewLink.Image = global::SyviNia.Analyzer.Properties.Resources.Export;
			this.exportViewLink.Location = new System.Drawing.Point(12, 135);
			this.exportViewLink.Name = "exportViewLink";
			this.exportViewLink.Size = new System.Drawing.Size(160, 21);
			this.exportViewLink.TabIndex = 2;
			this.exportViewLink.Text = "Export current view";
			this.exportViewLink.TaskClicked += new System.EventHandler(this.exportViewLink_TaskClicked);
			// 
			// exportAllViewsLink
			// 
			this.exportAllViewsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.exportAllViewsLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.exportAllViewsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.exportAllViewsLink.ID = "ExportAll";
			this.exportAllViewsLink.Image = global::SyviNia.Analyzer.Properties.Resources.Export;
			this.exportAllViewsLink.Location = new System.Drawing.Point(12, 114);
			this.exportAllViewsLink.Name = "exportAllViewsLink";
			this.exportAllViewsLink.Size = new System.Drawing.Size(160, 21);
			this.exportAllViewsLink.TabIndex = 1;
			this.exportAllViewsLink.Text = "Export all views";
			this.exportAllViewsLink.TaskClicked += new System.EventHandler(this.exportAllViewsLink_TaskClicked);
			// 
			// closeAllAnalysesLink
			// 
			this.closeAllAnalysesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.closeAllAnalysesLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.closeAllAnalysesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.closeAllAnalysesLink.ID = "CloseAllAnalysis";
			this.closeAllAnalysesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
			this.closeAllAnalysesLink.Location = new System.Drawing.Point(12, 93);
			this.closeAllAnalysesLink.Name = "closeAllAnalysesLink";
			this.closeAllAnalysesLink.Size = new System.Drawing.Size(160, 21);
			this.closeAllAnalysesLink.TabIndex = 5;
			this.closeAllAnalysesLink.Text = "Close All Analyses";
			this.closeAllAnalysesLink.TaskClicked += new System.EventHandler(this.closeAllAnalysesLink_TaskClicked);
			// 
			// closeAnalysisLink
			// 
			this.closeAnalysisLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.closeAnalysisLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.closeAnalysisLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.closeAnalysisLink.ID = "CloseAnalysis";
			this.closeAnalysisLink.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.closeAnalysisLink.Location = new System.Drawing.Point(12, 72);
			this.closeAnalysisLink.Name = "closeAnalysisLink";
			this.closeAnalysisLink.Size = new System.Drawing.Size(160, 21);
			this.closeAnalysisLink.TabIndex = 3;
			this.closeAnalysisLink.Text = "Close Analysis";
			this.closeAnalysisLink.TaskClicked += new System.EventHandler(this.closeAnalysisLink_TaskClicked);
			// 
			// lastAnalysisLink
			// 
			this.lastAnalysisLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lastAnalysisLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.lastAnalysisLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lastAnalysisLink.ID = "LastAnalysis";
			this.lastAnalysisLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageRerun;
			this.lastAnalysisLink.Location = new System.Drawing.Point(12, 51);
			this.lastAnalysisLink.Name = "lastAnalysisLink";
			this.lastAnalysisLink.Size = new System.Drawing.Size(160, 21);
			this.lastAnalysisLink.TabIndex = 6;
			this.lastAnalysisLink.Text = "Run Last Analysis";
			this.lastAnalysisLink.TaskClicked += new System.EventHandler(this.lastAnalysisLink_TaskClicked);
			// 
			// newAnalysisLink
			// 
			this.newAnalysisLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.newAnalysisLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.newAnalysisLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.newAnalysisLink.ID = "NewAnalysis";
			this.newAnalysisLink.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.newAnalysisLink.Location = new System.Drawing.Point(12, 30);
			this.newAnalysisLink.Name = "newAnalysisLink";
			this.newAnalysisLink.Size = new System.Drawing.Size(160, 21);
			this.newAnalysisLink.TabIndex = 0;
			this.newAnalysisLink.Text = "New Analysis";
			this.newAnalysisLink.TaskClicked += new System.EventHandler(this.newAnalysisLink_TaskClicked);
			// 
			// findGroup
			// 
			this.findGroup.AutoSize = true;
			this.findGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.findGroup.Controls.Add(this.searchClearLink);
			this.findGroup.Controls.Add(this.searchLink);
			this.findGroup.Controls.Add(this.panel1);
			this.findGroup.Controls.Add(this.findBox);
			this.findGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.findGroup.Expanded = true;
			this.findGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.findGroup.Location = new System.Drawing.Point(8, 197);
			this.findGroup.Name = "findGroup";
			this.findGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.findGroup.Size = new System.Drawing.Size(184, 112);
			this.findGroup.TabIndex = 1;
			this.findGroup.Text = "Find";
			// 
			// searchClearLink
			// 
			this.searchClearLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.searchClearLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.searchClearLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.searchClearLink.ID = "Clear";
			this.searchClearLink.Image = global::SyviNia.Analyzer.Properties.Resources.FindClear;
			this.searchClearLink.Location = new System.Drawing.Point(12, 80);
			this.searchClearLink.Name = "searchClearLink";
			this.searchClearLink.Size = new System.Drawing.Size(160, 20);
			this.searchClearLink.TabIndex = 2;
			this.searchClearLink.Text = "Clear search";
			this.searchClearLink.TaskClicked += new System.EventHandler(this.searchClearLink_TaskClicked);
			// 
			// searchLink
			// 
			this.searchLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.searchLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.searchLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.searchLink.ID = "Find";
			this.searchLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageSearch;
			this.searchLink.Location = new System.Drawing.Point(12, 58);
			this.searchLink.Name = "searchLink";
			this.searchLink.Size = new System.Drawing.Size(160, 22);
			this.searchLink.TabIndex = 1;
			this.searchLink.Text = "Find text";
			this.searchLink.TaskClicked += new System.EventHandler(this.searchLink_TaskClicked);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(12, 51);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(160, 7);
			this.panel1.TabIndex = 3;
			// 
			// findBox
			// 
			this.findBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.findBox.Location = new System.Drawing.Point(12, 30);
			this.findBox.Name = "findBox";
			this.findBox.Size = new System.Drawing.Size(160, 21);
			this.findBox.TabIndex = 0;
			this.findBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuickFindText_KeyDown);
			// 
			// aliasesGroup
			// 
			this.aliasesGroup.AutoSize = true;
			this.aliasesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.aliasesGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.aliasesGroup.Expanded = true;
			this.aliasesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.aliasesGroup.Location = new System.Drawing.Point(8, 309);
			this.aliasesGroup.Name = "aliasesGroup";
			this.aliasesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
			this.aliasesGroup.Size = new System.Drawing.Size(184, 42);
			this.aliasesGroup.TabIndex = 2;
			this.aliasesGroup.Text = "Aliases";
			this.aliasesGroup.Visible = false;
			// 
			// navPanel
			// 
			this.navPanel.Controls.Add(this.summaryCombo);
			this.navPanel.Controls.Add(this.breadcrumbSpyBar);
			this.navPanel.Controls.Add(this.treeButton);
			this.navPanel.Controls.Add(this.upButton);
			this.navPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.navPanel.Location = new System.Drawing.Point(0, 0);
			this.navPanel.Name = "navPanel";
			this.navPanel.Size = new System.Drawing.Size(615, 21);
			this.navPanel.TabIndex = 22;
			// 
			// summaryCombo
			// 
			this.summaryCombo.Dock = System.Windows.Forms.DockStyle.Right;
			this.summaryCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.summaryCombo.FormattingEnabled = true;
			this.summaryCombo.ItemHeight = 16;
			this.summaryCombo.Location = new System.Drawing.Point(385, 0);
			this.summaryCombo.MaxDropDownItems = 20;
			this.summaryCombo.Name = "summaryCombo";
			this.summaryCombo.Size = new System.Drawing.Size(230, 22);
			this.summaryCombo.TabIndex = 0;
			this.summaryCombo.Visible = false;
			this.summaryCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.summaryCombo_DrawItem);
			this.summaryCombo.SelectionChangeCommitted += new System.EventHandler(this.summaryCombo_SelectionChangeCommitted);
			// 
			// aliasesContextMenu
			// 
			this.aliasesContextMenu.Name = "aliasesContextMenu";
			this.aliasesContextMenu.Size = new System.Drawing.Size(61, 4);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 21);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(615, 0);
			this.panel2.TabIndex = 23;
			// 
			// SummaryModuleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(815, 403);
			this.Name = "SummaryModuleForm";
			this.Controls.SetChildIndex(this.dockTaskPad, 0);
			this.Controls.SetChildIndex(this.moduleControls, 0);
			this.moduleControls.ResumeLayout(false);
			this.dockTaskPad.ResumeLayout(false);
			this.dockTaskPad.PerformLayout();
			this.graphPanel.ResumeLayout(false);
			this.tableMenu.ResumeLayout(false);
			this.treeMenu.ResumeLayout(false);
			this.treeSplit.Panel1.ResumeLayout(false);
			this.treeSplit.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeSplit)).EndInit();
			this.treeSplit.ResumeLayout(false);
			this.viewSplit.Panel1.ResumeLayout(false);
			this.viewSplit.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.viewSplit)).EndInit();
			this.viewSplit.ResumeLayout(false);
			this.summariesGroup.ResumeLayout(false);
			this.findGroup.ResumeLayout(false);
			this.findGroup.PerformLayout();
			this.navPanel.ResumeLayout(false);
			this.navPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Maps each AnalysisPath being computed to the task computing it, so the same drilldown
		/// cannot be started twice. Every access locks the table. Entries are added before a task
		/// runs and removed in TaskManager_TaskFinish. Lookups use the Equals and GetHashCode of
		/// AnalysisPath, as Hashtable does.
		/// </summary>
		private Hashtable drillsInProgress = new Hashtable();

		/// <summary>
		/// Order matters: the designer controls must exist before the charts and handlers are
		/// added. Lines up to the field assignment use the constructor parameter, not this.module,
		/// and UpdateState, which reads the field, runs last.
		/// </summary>
		public SummaryModuleForm(SummaryModule module) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The handler stores the tree panel width under the key "treeSplitWidth", which the
			// next lines read back.
			treeSplit.SplitterMoved += new SplitterEventHandler(treeSplit_SplitterMoved);

			// Restores the width saved in an earlier session; without a saved value it uses 214,
			// the same distance the designer sets.
			if (Analyzer.Options.Contains(treeSplit.Name + "Width")) {
				treeSplit.SplitterDistance = Analyzer.Options.GetInt32(treeSplit.Name + "Width");
			} else {
				treeSplit.SplitterDistance = 214;
			}


			// Binds the graph header to viewSplit under the name "SummaryGraph"; the remaining
			// arguments are passed as they stand.
			collapseHandler = new CollapseSplitContainerHandler("SummaryGraph", graphHeader, viewSplit, 2, 176, false);

			// The header gets pie and bar buttons only when toolbar icons are loaded, because the
			// button images come from that set.
			if (SyviNia.Common.Icons.Toolbar != null) {
				graphHeader.Elements.Add(new HeaderBarButton(graphHeader, module.Localizer["Pie"], SyviNia.Common.Icons.Toolbar.GetImage("PieGlyph"), new EventHandler(pieChartButton_Click)));
				graphHeader.Elements.Add(new HeaderBarButton(graphHeader, module.Localizer["Bar"], SyviNia.Common.Icons.Toolbar.GetImage("ModuleReports"), new EventHandler(barChartButton_Click)));
			}

			// Tree nodes store image indexes into the shared summary icon list, so the tree must
			// use that same ImageList.
			analysisTree.Images = Analyzer.SummaryIcons.ImageList;
			
			// The vertical bar chart is brought to the front here, so it is the chart on top until
			// UpdateGraph chooses one from the active settings.
			barChart = new VerticalBarChart();
			graphPanel.Controls.Add(barChart);
			barChart.BringToFront();
			barChart.BackColor = Color.White;
			barChart.Dock = System.Windows.Forms.DockStyle.Fill;
			barChart.Location = new System.Drawing.Point(0, 23);
			barChart.Name = "tableGraph";
			barChart.Padding = new System.Windows.Forms.Padding(5);
			barChart.Size = new System.Drawing.Size(488, 153);
			barChart.TabIndex = 11;
			barChart.VerticalAxis.ShowText = true;
			// The value axis starts as the localized "Hits" caption; UpdateGraph replaces it with
			// the caption of the charted column.
			barChart.VerticalAxis.Text = module.Localizer["Hits"];
			barChart.VerticalAxis.Font = new Font("Arial", 8f);
			barChart.VerticalAxis.ShowGrid = true;
			barChart.HorizontalAxis.ShowText = true;
			barChart.HorizontalAxis.Text = "";
			barChart.HorizontalAxis.Font = new Font("Arial", 8f);
			barChart.HorizontalAxis.ShowGrid = true;
			barChart.FormatLabel += new FormatLabelEventHandler(tableGraph_FormatLabel);

			// The horizontal chart mirrors the vertical one with its axes swapped, so the value
			// caption goes on its horizontal axis.
			hBarChart = new HorizontalBarChart();
			graphPanel.Controls.Add(hBarChart);
			hBarChart.BackColor = Color.White;
			hBarChart.Dock = System.Windows.Forms.DockStyle.Fill;
			hBarChart.Location = new System.Drawing.Point(0, 23);
			hBarChart.Name = "tableGraph2";
			hBarChart.Padding = new System.Windows.Forms.Padding(5);
			hBarChart.TabIndex = 11;
			hBarChart.VerticalAxis.ShowText = true;
			hBarChart.VerticalAxis.Text = "";
			hBarChart.VerticalAxis.Font = new Font("Arial", 8f);
			hBarChart.VerticalAxis.ShowGrid = true;
			hBarChart.HorizontalAxis.ShowText = true;
			hBarChart.HorizontalAxis.Text = module.Localizer["Hits"];
			hBarChart.HorizontalAxis.Font = new Font("Arial", 8f);
			hBarChart.HorizontalAxis.ShowGrid = true;
			hBarChart.FormatLabel += new FormatLabelEventHandler(tableGraph_FormatLabel);

			// UseY makes slice sizes come from the point Y values, which CreateGraphSeries fills
			// with the charted column; mouse moves drive the percentage tooltip.
			pieChart = new PieChart();
			graphPanel.Controls.Add(pieChart);
			pieChart.BackColor = Color.White;
			pieChart.Dock = System.Windows.Forms.DockStyle.Fill;
			pieChart.HotSpotSize = 0;
			pieChart.Padding = new System.Windows.Forms.Padding(5);
			pieChart.TabIndex = 11;
			pieChart.UseY = true;
			pieChart.MouseMove += new MouseEventHandler(pieChart_MouseMove);
			
			// Task results, including drilldowns started from this form, come back through this
			// handler.
			Analyzer.TaskManager.TaskFinish += new TaskEventHandler(TaskManager_TaskFinish);

			
			this.module = module;
			// The tree starts visible; treeButton_Click toggles the button and the panel together,
			// so the two must stay in step.
			treeButton.Selected = true;
			treeSplit.Panel1Collapsed = !treeButton.Selected;
			((ToolStrip)breadcrumbSpyBar).Renderer = new BreadCrumbRenderer();
			// Runs once with no selection, hiding the links that need a selected node or an active
			// view.
			UpdateState();
		}

        public override void UpdateUI()
        {
            base.UpdateUI();
        }

		/// <summary>
		/// When the alias group is showing, re-entering the module re-applies whichever radio is
		/// checked. alias_Click rebuilds the aliased table, so alias changes made elsewhere are
		/// picked up. Only AddAliasRadio adds controls to that group.
		/// </summary>
		public override void ModuleEnter()
		{
			base.ModuleEnter();
			if (aliasesGroup.Visible) {
				for (int i = 0; i < aliasesGroup.Controls.Count; i++) {
					RadioButton rb = aliasesGroup.Controls[i] as RadioButton;
					if (rb.Checked) {
						alias_Click(aliasesGroup.Controls[i], EventArgs.Empty);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Saves the tree panel's width, not the splitter position, under the same key the
		/// constructor reads.
		/// </summary>
		private void treeSplit_SplitterMoved(object sender, SplitterEventArgs e) {
			Analyzer.Options.SetInt32(treeSplit.Name + "Width", treeSplit.Panel1.Width);
		}
		

		/// <summary>
		/// For debugging.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessDialogKey(Keys keyData) {
			// Ctrl+Alt+Shift+E shows the active path and its query expression; returning true
			// stops the key from reaching base handling.
			if (keyData == (Keys.Control | Keys.Alt | Keys.Shift | Keys.E)) {
				if (module.ActivePath == null) {
					MessageBox.Show(this.FindForm(), "No path/expression information to display", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show(this.FindForm(), string.Format("Current location..\n  {0}\n\nExpression for active node..\n  {1}", module.ActivePath, module.ActivePath.GetExpression()), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region Form methods

		#region Analysis Methods

		/// <summary>
		/// Reads an AnalysisRoot from the chosen XML file and adds it as a new top-level node,
		/// expanded. The wait cursor is reset in finally, so a read error still restores the cursor
		/// before the exception propagates.
		/// </summary>
		private void OpenAnalysis() {
			if (openAnalysisDialog.ShowDialog() == DialogResult.OK) {
				Cursor.Current = Cursors.WaitCursor;
				try {
					AnalysisRoot root = (AnalysisRoot)XmlSupport.Read(openAnalysisDialog.FileName, typeof(AnalysisRoot));
					BuildTree(analysisTree.Nodes, root.Name, root, root.RootTables.Tables, true).Expanded = true;
				} finally {
					Cursor.Current = Cursors.Default;
				}
			}
		}


		/// <summary>
		/// Saves only module.ActiveAnalysis, the analysis behind the current selection, not every
		/// analysis in the tree.
		/// </summary>
		private void SaveAnalysis() {
			if (module.ActiveAnalysis == null) {
				MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoAnalysis"));
			} else {
				if (saveAnalysisDialog.ShowDialog() == DialogResult.OK) {
					Cursor.Current = Cursors.WaitCursor;
					try {
						XmlSupport.Write(saveAnalysisDialog.FileName, module.ActiveAnalysis);
					} finally {
						Cursor.Current = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Climbs from a node toward the tree root until it finds a node whose UserData is a level,
		/// which yields that level's Root, or is itself a root. A summary node holds an
		/// AnalysisTable, so it resolves through its parent. The result is null when no ancestor
		/// qualifies.
		/// </summary>
		private AnalysisRoot GetRootBy(TreeViewNode node) {
			if (node != null) {
				if (node.UserData != null) {
					if (node.UserData is AnalysisLevel) {
						return ((AnalysisLevel)node.UserData).Root;
					} else if (node.UserData is AnalysisRoot) {
						return (AnalysisRoot)node.UserData;
					}
				}
				return GetRootBy(node.Parent);
			}
			return null;
		}

		/// <summary>
		/// Walks the tree from the node whose UserData is path.Root. Each fragment with a View
		/// moves two steps: first to the summary node named by the View, then to the drilled level
		/// node named by the fragment's Name. Fragments with a null View add no steps. For example,
		/// a fragment with View "Users" and Name "alice" goes root node, then child "Users", then
		/// its child "alice". Names match case-insensitively. Any missing step returns null, and
		/// callers then build the node themselves.
		/// </summary>
		private TreeViewNode GetNodeBy(AnalysisPath path) {
			TreeViewNode start = analysisTree.Nodes.FindUserData(path.Root);
			if (start != null) {
				TreeViewNode current = start;
				for (int i = 0; i < path.Fragments.Count; i++) {
					if (path.Fragments[i].View != null) {
						current = current.FindCaseInsensitiveName(path.Fragments[i].View);
						if (current == null) {
							return null;
						}
                        current = current.FindCaseInsensitiveName(path.Fragments[i].Name);
						if (current == null) {
							return null;
						}
					}
				}
				return current;
			}
			return null;
		}

		private void TaskManager_TaskFinish(object sender, TaskEventArgs e) {
			// Paths are released from drillsInProgress whatever the result, so a failed drilldown
			// can be retried; only successful tasks go on to update the tree.
			if (e.Task is AnalysisTask) {
				if (e.Task is AnalysisQueryTask) {
					AnalysisQueryTask task = (AnalysisQueryTask)e.Task;
					lock (drillsInProgress) {
						foreach (AnalysisPath item in task.TargetPaths) {
							if (item != null && drillsInProgress.ContainsKey(item)) {
								drillsInProgress.Remove(item);
							}
						}
					}
				}

				if (e.Task.Result == TaskResult.Success) {
					TaskSuccess(sender, e);
				}
			}
		}

		private void TaskSuccess(object sender, TaskEventArgs e) {
			// The first matching branch wins, so if one task type derives from another, the more
			// specific check must stay earlier in the chain.
			if (e.Task is IndividualRecordsTask) {
				IndividualRecordsTask task = (IndividualRecordsTask)e.Task;
				// The task goes to the module before the tree is searched; the level for
				// TargetPath is then read back through the root with tableRoot[...].
				module.Add(task);
				// The result hangs under the summary node it was drilled from: find the parent
				// level's node, then its child named after the source summary, then build the new
				// level node beneath it.
				TreeViewNode node = GetNodeBy(task.TargetPath.Parent);
				if (node != null) {
					node = node.FindName(task.SourceView);
					if (node != null) {
						AnalysisRoot tableRoot = GetRootBy(node);
						if (tableRoot == null) {
							throw new InvalidOperationException(module.Localizer["UnableToFindRootByNode"]);
						}
						AnalysisLevel level = tableRoot[task.TargetPath];
						if (level != null) {
							// Built without selecting, so the code can select the Individual
							// Records table node inside the new level, or the level node if that
							// table is absent.
							TreeViewNode newNode = BuildTree(node, task.TargetPath.Name, level, level.Tables, false);
							TreeViewNode target = newNode.FindName(module.Localizer.GetString("IndividualRecords"));
							if (target != null) {
								analysisTree.SelectedNode = target;
							} else if (newNode != null) {
								analysisTree.SelectedNode = newNode;
							}
						}
						node.Expanded = true;
					} else {
						MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoSummary"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				} else {
					MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoNode"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			} else if (e.Task is RecallSuspendedAnalysisTask) {
				// Recalled and ad hoc analyses become new top-level nodes, selected by BuildTree
				// and then expanded.
				AnalysisRoot root = module.Add((RecallSuspendedAnalysisTask)e.Task);
				BuildTree(analysisTree.Nodes, root.Name, root, root.RootTables.Tables, true).Expanded = true;
			} else if (e.Task is AdhocAnalysisTask) {
				AnalysisRoot root = module.Add((AdhocAnalysisTask)e.Task);
				BuildTree(analysisTree.Nodes, root.Name, root, root.RootTables.Tables, true).Expanded = true;
			} else if (e.Task is TemplateAnalysisTask) {
				AnalysisRoot root = module.Add((TemplateAnalysisTask)e.Task);
				TreeViewNode node = BuildTree(analysisTree.Nodes, root.Name, root, root.RootTables.Tables, true);
				node.Expanded = true;
				// Template analyses may already hold drilled levels, so their nodes are rebuilt
				// recursively as soon as the root node exists.
				ResurrectTree(node, root.RootPath, root.RootTables.Tables);
			} else if (e.Task is AnalysisQueryTask) {
				AnalysisQueryTask task = (AnalysisQueryTask)e.Task;
				// Only tasks with a source path, a source view and at least one target path are
				// placed in the tree; other query tasks are ignored here.
				if (task.SourcePath != null && task.SourceView != null && task.TargetPaths != null && task.TargetPaths.Length > 0) {
					module.Add(task);
					TreeViewNode node = GetNodeBy(task.SourcePath);
					if (node != null) {
						node = node.FindName(task.SourceView);
						if (node != null) {
							AnalysisRoot tableRoot = GetRootBy(node);
							if (tableRoot == null) {
								throw new InvalidOperationException(module.Localizer["UnableToFindRootByNode"]);
							}
							// Each target path gets its own level node under the source summary
							// node. Only a single-target task moves the selection, jumping to
							// TargetTable inside the new level when that table exists.
							// Multi-target tasks from DrilldownSeparate just add their nodes.
							foreach (AnalysisPath item in task.TargetPaths) {
								AnalysisLevel layer = tableRoot[item];
								if (layer != null) {
									TreeViewNode targetNode = BuildTree(node, item.Name, layer, layer.Tables, false);
									if (task.TargetPaths.Length == 1) {
										if (task.TargetTable != null) {
											TreeViewNode target = targetNode.FindName(task.TargetTable);
											if (target != null) {
												targetNode = target;
											}
										}
										analysisTree.SelectedNode = targetNode;
									}
								}
							}
							node.Expanded = true;
						} else {
							MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoSummary"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					} else {
						MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoNode"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Resolves an icon index by the summary's image name, falling back to the "Default" icon
		/// when the info or its image name is null.
		/// </summary>
		private int IconForSummary(SyviNia.Common.Queries.SummaryInfo info) {
			if (info != null && info.ImageName != null) {
				return Analyzer.SummaryIcons[info.ImageName];
			}
			return Analyzer.SummaryIcons["Default"];
		}

        /// <summary>
        /// Adds a folder node carrying a root or level as UserData, then one child per shown
        /// summary table. The folder node is attached to its parent before GetRootBy runs, so
        /// GetRootBy can climb to an ancestor when the UserData is neither a level nor a root. The
        /// new folder node is returned so callers can expand or search it.
        /// </summary>
        private SyviNia.Controls.TreeViewNode BuildTree(SyviNia.Controls.TreeViewNode parent, string name, object rootUserData, SyviNia.Common.AnalysisTableCollection tables, bool selectNewNode)
        {
			TreeViewNode root = new TreeViewNode(name, Analyzer.SummaryIcons["Folder"]);
			root.UserData = rootUserData;
			parent.Add(root);
			AnalysisRoot rootInstance = GetRootBy(root);
			foreach (string summaryName in tables.Keys) {
				AnalysisTable table = tables[summaryName];
				// A summary is listed if it has more than one item, or is an unkeyed query table,
				// or the HideSingleValueSummaries option is off. For example, a keyed summary with
				// one item is left out when that option is on. Such hidden summaries have no node,
				// so later FindName calls for them return null.
				if (table.Items > 1 || (table.View.Table is SyviNia.Common.Queries.QueryDataTable && ((SyviNia.Common.Queries.QueryDataTable)table.View.Table).Definition.IsUnkeyed || !Analyzer.Options.GetBoolean("HideSingleValueSummaries"))) {
					TreeViewNode node = new TreeViewNode(summaryName, IconForSummary(rootInstance.GetSummary(summaryName)));
					node.UserData = table;
					root.Add(node);
				}
			}
			if (selectNewNode) {
				// Selecting here is optional so callers that add several nodes, or want to select
				// a child, can control the final selection.
				analysisTree.SelectedNode = root;
			}
			return root;
		}
		
		private void analysisTree_SelectionChanged(object sender, ViewSelectionChangedEventArgs e) {
			// The parameterless Navigate runs first and clears the module's position, so for a
			// node that matches none of the cases below the view is left empty.
			Navigate();
			TreeViewNode node = analysisTree.SelectedNode;
			if (node != null) {
				if (node.UserData is AnalysisTable) {
					AnalysisLevel level;
					AnalysisTable table = (AnalysisTable)node.UserData;
					// A summary node's parent is either a drilled level or an analysis root, whose
					// top-level tables live in RootTables.
					if (node.Parent.UserData is AnalysisLevel) {
						level = (AnalysisLevel)node.Parent.UserData;
					} else if (node.Parent.UserData is AnalysisRoot) {
						level = ((AnalysisRoot)node.Parent.UserData).RootTables;
					} else {
						throw new InvalidOperationException(module.Localizer["UnableToDetermineLevelByNode"]);
					}
					// A node named "Individual Records" is shown from its base view with
					// removeGraph set, which collapses the chart panel.
					if (node.Name == "Individual Records") {
						Navigate(level, table, table.View, true);
					} else {
						// Other tables reopen on the aliased view last chosen for them;
						// alias_Click stores that view in AlternateTables under the alias name
						// recorded in LastShownView.
						Navigate(level, table, table.LastShownView == null ? table.View : table.AlternateTables[table.LastShownView].View);
					}
				} else if (node.UserData is AnalysisLevel) {
					AnalysisLevel level = (AnalysisLevel)node.UserData;
					Navigate(level, null, level.View);
				} else if (node.UserData is AnalysisRoot) {
					AnalysisLevel level = ((AnalysisRoot)node.UserData).RootTables;
					Navigate(level, null, level.View);
				}
			}
				
			// State and breadcrumbs are rebuilt after navigation because both read the module's
			// new active path, level and table; this also runs when nothing is selected.
			UpdateState();
			RebuildBreadCrumbs(node);
		}

		private void tableView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
		{
			// The chart plots the sorted column, so a header click that may change the sort
			// triggers a redraw.
			UpdateGraph();
		}

		#endregion

		#region Active Properties

		private DataView ActiveView {
			get {
				return module.ActiveView;
			}
		}
		#endregion

		#region Navigation Methods

		/// <summary>
		/// Navigates with no level or view, which makes module.Navigate run without arguments.
		/// </summary>
		private void Navigate() {
			Navigate(null, null, null);
		}

		private void Navigate(AnalysisLevel level, AnalysisTable table, DataView view) {
			Navigate(level, table, view, false);
		}
		
		/// <summary>
		/// The module gets the level, table and view only when both level and view are non-null;
		/// table may be null for level and root overviews. The find box is refilled with the
		/// module's filter text for the new view. The graph panel is collapsed whenever there is no
		/// table, or when the caller asks for it.
		/// </summary>
		private void Navigate(AnalysisLevel level, AnalysisTable table, DataView view, bool removeGraph) {
			if (level != null && view != null) {
				module.Navigate(level, table, view);
			} else {
				module.Navigate();
			}
			findBox.Text = (ActiveView != null ? module.QuickFindText : "");
			if (removeGraph) {
				viewSplit.Panel2Collapsed = true;
			} else {
				viewSplit.Panel2Collapsed = table == null;
			}
			UpdateView();
			UpdateAliases();
		}

		/// <summary>
		/// Docked controls lay out from the highest child index down, so moving each new radio to
		/// the last index puts it at the top of the group. The handler is attached after Checked is
		/// set, so the initial check does not call alias_Click.
		/// </summary>
		private RadioButton AddAliasRadio(string name, bool check) {
			RadioButton radioButton = new RadioButton();
			radioButton.Text = name;
			radioButton.Checked = check;
			radioButton.AutoSize = false;
			radioButton.Height = 21;
			radioButton.CheckAlign = ContentAlignment.TopLeft;
			radioButton.TextAlign = ContentAlignment.TopLeft;
			radioButton.CheckedChanged += alias_Click;
			aliasesGroup.Controls.Add(radioButton);
			radioButton.Dock = DockStyle.Top;
			aliasesGroup.Controls.SetChildIndex(radioButton, aliasesGroup.Controls.Count-1);
			return radioButton;
		}

		private bool AllowAliasing() {
			// Aliasing requires an active level that is not a template level.
			return module.ActiveLevel != null && !module.ActiveLevel.IsTemplateLevel;
		}
		
		/// <summary>
		/// Collects aliases for every pair of key display name and key expression; two display
		/// names and one key make two FindForSummary calls. The radios are added from the end of
		/// the list back, and each lands on top, so the final order reads "No alias" followed by
		/// the aliases in list order. An alias is checked when the current view's table is an
		/// AliasedQueryDataTable with that alias name. "No alias" is checked when the current view
		/// is the table's base view. The group is shown only when at least one alias was found.
		/// </summary>
		private void UpdateAliases() {
			if (module.ActiveAnalysis != null && module.ActiveTable != null && AllowAliasing() && module.ActiveView != null) {
				// don't want to allow aliasing on individual records, just turn the group off
				if (module.ActiveTable.Name != module.Localizer["IndividualRecords"]) {
					ArrayList aliasList = new ArrayList();
					Type schema = module.ActiveAnalysis.Schema;
					foreach (string summaryName in module.GetKeyDisplayNames()) {
						foreach (string key in module.GetKeyExpressions()) {
							aliasList.AddRange(Analyzer.Aliases.FindForSummary(schema, summaryName, key));
						}
					}
					AnalysisTable originalTable = module.ActiveTable;
					DataView originalView = module.ActiveView;
					aliasesGroup.Controls.Clear();
					for (int i = aliasList.Count-1; i > -1; i--) {
						Alias se = (Alias)aliasList[i];
						AddAliasRadio(se.Name, (originalView.Table is AliasedQueryDataTable && ((AliasedQueryDataTable)originalView.Table).Alias == se.Name));
					}
					AddAliasRadio(module.Localizer.GetString("NoAlias"), originalTable.View == originalView);
					aliasesGroup.Visible = (aliasList.Count > 0);
				} else {
					aliasesGroup.Controls.Clear();
					aliasesGroup.Visible = false;
				}
			} else {
				aliasesGroup.Controls.Clear();
				aliasesGroup.Visible = false;
			}
		}
		
		/// <summary>
		/// Moves to an absolute path, optionally to one summary under it. When the level has no
		/// node yet, one is built under the selected node and named after the last fragment. The
		/// table is then looked up among that node's children, and the level node is kept if the
		/// table is missing.
		/// </summary>
		private void Navigate(AnalysisPath path, string table) {
			AnalysisLevel level = module.ActiveAnalysis[path];
			TreeViewNode node = GetNodeBy(path);
			if (node == null) {
				node = BuildTree(analysisTree.SelectedNode,  path.Fragments[path.Fragments.Count-1].Name, level, level.Tables, false);
			}
			if (table != null) {
				TreeViewNode target = node.FindName(table);
				if (target != null) {
					node = target;
				}
			}
			analysisTree.SelectedNode = node;
		}

		#endregion

		#region View Methods

		/// <summary>
		/// Called to setup the look of a column as the key column
		/// </summary>
		/// <param name="col"></param>
		private void SetupKeyColumn(ViewColumn col) {
			// Bold, left-aligned hyperlinked cells mark the key column; clicking a link raises
			// LinkClicked, which drills down.
			col.FontStyle = FontStyle.Bold;
			col.TextFormat.Alignment = StringAlignment.Near;
			col.HyperLinks = true;
		}

		/// <summary>
		/// Binds the active view and styles its columns. In a query table with at least one non-key
		/// column, the grouped columns are styled as keys. When every column is a key, a column is
		/// hyperlinked only when its parse type is Uri or WebAddress. Any other table, such as a
		/// level overview, styles column 0 as the key.
		/// </summary>
		private void UpdateView() {
			if (ActiveView != null) {
				tableView.DataSource = ActiveView;
				if (ActiveView.Table is SyviNia.Common.Queries.QueryDataTable) {
					SyviNia.Common.Queries.QueryDataTable currentTable = (SyviNia.Common.Queries.QueryDataTable)ActiveView.Table;
					if (currentTable.Definition.GetKeyIndexes().Length < currentTable.Definition.Columns.Count) {
						for (int i = 0; i < currentTable.Definition.Columns.Count; i++) {
							if (currentTable.Definition.Columns[i].Grouped) {
								SetupKeyColumn(tableView.Columns[i]);
							}
						}
					} else {
						for (int i = 0; i < currentTable.Definition.Columns.Count; i++) {
							Type parsed = FunctionParser.Verify(currentTable.Definition.Columns[i].Parse, currentTable.Definition.Schema);
							tableView.Columns[i].HyperLinks = (parsed == typeof(System.Uri) || parsed == typeof(SyviNia.Library.WebAddress));
						}
					}
				} else {
					SetupKeyColumn(tableView.Columns[0]);
				}
				tableView.AutosizeAllColumns();
								
				foreach (ViewColumn item in tableView.Columns) {
					// A floor of 32 pixels keeps autosized columns from collapsing to nothing.
					item.MinWidth = 32;
				}
				// No active table means a level or root overview listing summaries; these settings
				// use columns 1 and 2, so the overview table needs at least three columns. With
				// ShowSummaryPreview on, column 2 is hidden and rows grow to 34 pixels, so the
				// preview text can appear under each row.
				if (module.ActiveTable == null) {
					tableView.Columns[1].FontStyle = FontStyle.Bold;
                    if (Analyzer.Options.GetBoolean("ShowSummaryPreview")) {
						tableView.Columns[2].Visible = false;
						tableView.Columns[1].FillWidth = true;
						tableView.ShowPreview = true;
						tableView.ItemHeight = 34;
						tableView.Images = Analyzer.SummaryIcons.ImageList;
					} else {
						tableView.Columns[2].Visible = true;
                        tableView.Columns[2].FillWidth = true;
						tableView.ShowPreview = false;
						tableView.ItemHeight = 19;
						tableView.Images = Analyzer.SummaryIcons.ImageList;
					}
				} else {
					tableView.ShowPreview = false;
					tableView.ItemHeight = 19;
					// Pins the item height range for ordinary tables so the 19 pixel rows stay
					// fixed after a preview layout.
					tableView.ItemHeightMax = tableView.ItemHeightMin;
					tableView.Images = null;
				}
				tableView.UpdateControlState();
			} else {
				tableView.DataSource = null;
			}
			UpdateGraph();
		}

		/// <summary>
		/// Only a query table with exactly one key expression can have aliases; for example, a
		/// table keyed on two expressions returns false. Otherwise the result is whether an alias
		/// exists for the active table name and that key.
		/// </summary>
		private bool HasAliases(DataView view) {
			if (AllowAliasing() && view != null && view.Table is SyviNia.Common.Queries.QueryDataTable) {
				Type schema = module.ActiveAnalysis.Schema;
				string[] keys = ((SyviNia.Common.Queries.QueryDataTable)view.Table).Definition.GetKeyExpressions();
				if (keys.Length != 1) {
					return false;
				} else {
					foreach (string key in keys) {
						if (Analyzer.Aliases.ExistsForSummary(schema, module.ActiveTable.Name, key)) {
							return true;
						}
					}
				}
			}
			
			return false;
		}

		internal void UpdateGraph() {
			// When no settings are active, the charts keep whatever visibility they had.
			if (module.ActiveSettings != null) {
				switch (module.ActiveSettings.ChartType) {
				case ChartType.Pie:
					barChart.Visible = false;
					hBarChart.Visible = false;
					pieChart.Visible = true;
					pieChart.BringToFront();
					break;
				case ChartType.Vertical:
					barChart.Visible = true;
					pieChart.Visible = false;
					hBarChart.Visible = false;
					barChart.BringToFront();
					break;
				case ChartType.Horizontal:
					hBarChart.Visible = true;
					barChart.Visible = false;
					pieChart.Visible = false;
					hBarChart.BringToFront();
					break;
				}
			}
			if (ActiveView != null && ActiveView.Table is SyviNia.Common.Queries.QueryDataTable) {
				SyviNia.Common.Queries.QueryDataTable currentTable = (SyviNia.Common.Queries.QueryDataTable)ActiveView.Table;
				// The charted column is the sort column when it lies from 1 to the column count,
				// otherwise column 1, or 0 for a single-column table. Sorting on key column 0
				// therefore charts column 1.
				int sortCol = tableView.SortColumn;
				if (sortCol <= 0 || sortCol > currentTable.Columns.Count) {
					sortCol = (currentTable.Columns.Count > 1 ? 1 : 0);
				}
                SyviNia.Common.Member originMember = currentTable.OriginMembers[sortCol];
                bool byteSize = originMember != null && originMember.IsByteSize;
				// One series object is shared by all three charts, so switching chart type needs
				// no rebuild.
				GraphSeries series = CreateGraphSeries(ActiveView, sortCol);
				barChart.VerticalAxis.Text = currentTable.Columns[sortCol].Caption;
				barChart.Series = series;
				hBarChart.HorizontalAxis.Text = currentTable.Columns[sortCol].Caption;
				hBarChart.Series = series;
				pieChart.Series.Clear();
				pieChart.Series.Add(series);
				pieChart.SeriesIndex = 0;
				// Byte-size members get an axis of at least 1024 marked in multiples of 1024, and
				// others at least 10 in multiples of 10. A byte column peaking at 300 gets an axis
				// topping at 1024.
				barChart.VerticalAxis.Max = Math.Max(series.MaxY(), byteSize ? 1024 : 10);
				barChart.VerticalAxis.SetMultiple(byteSize ? 1024 : 10);
			} else {
				hBarChart.Series.Clear();
				barChart.Series.Clear();
				pieChart.Series.Clear();
			}
			barChart.Invalidate();
			hBarChart.Invalidate();
		}

		/// <summary>
		/// Plots only tables that have key columns plus at least one value column; otherwise the
		/// series stays empty. At most the first 25 rows of the view are plotted, each at X equal
		/// to its row index and labelled with the module's path name for that row. The series is
		/// coloured even when it is empty.
		/// </summary>
		private GraphSeries CreateGraphSeries(DataView view, int valuesColumn) {
			SyviNia.Common.Queries.QueryDataTable current = (SyviNia.Common.Queries.QueryDataTable)view.Table;
			GraphSeries series = new GraphSeries();
			series.LineWidth = 1;
			series.ShowAverage = false;
			series.ForeColor = Color.Empty;
			series.ShadeFromColor = Color.Empty;
			series.ShadeToColor = Color.White;

			int[] keyIndexes = current.Definition.GetKeyIndexes();
			if (keyIndexes.Length > 0 && keyIndexes.Length < current.Definition.Columns.Count) {
				float sum = 0;
				for (int i = 0; i < Math.Min(25, view.Count); i++) {
					Type valueType = view[i][valuesColumn].GetType();
					string valueName = view[i][0].ToString();
					if (keyIndexes != null && keyIndexes.Length > 0) {
						valueName = module.GetPathName(view, new int[] { i });
					}
                    // Numeric and bool values are converted to float and added to the running sum.
                    if (valueType == typeof(bool) || valueType == typeof(Byte) || valueType == typeof(Char) || valueType == typeof(Decimal) || valueType == typeof(double) || valueType == typeof(Int16) || valueType == typeof(int) || valueType == typeof(long) || valueType == typeof(sbyte) || valueType == typeof(float) || valueType == typeof(UInt16) || valueType == typeof(UInt32) || valueType == typeof(UInt64)) {
						float value = Convert.ToSingle(view[i][valuesColumn]);
                        series.Add(valueName, new PointF(i, value));
						sum += value;
                    } else if (valueType == typeof(TimeSpan)) {
						// TimeSpan values are plotted as seconds, and VerticalAxis_FormatLabel
						// turns seconds back into time labels; they are not added to the sum.
						series.Add(valueName, new PointF(i, (float)((TimeSpan)view[i][valuesColumn]).TotalSeconds));
					} else {
						// Any other type plots as zero, with a localized "unknown type" marker
						// added to its label.
						series.Add(valueName + " " + module.Localizer.GetString("UnknownType"), new PointF(i, 0));
					}
				}
				// A pie of more than 25 rows gets one extra slice for the rest. With a column
				// total of 1000 and 900 across the plotted rows, that slice is 100.
				if (module.ActiveSettings != null && module.ActiveSettings.ChartType == ChartType.Pie && view.Count > 25) {
					Type valueType = view[0][valuesColumn].GetType();
					if (valueType == typeof(bool) || valueType == typeof(Byte) || valueType == typeof(Char) || valueType == typeof(Decimal) || valueType == typeof(double) || valueType == typeof(Int16) || valueType == typeof(int) || valueType == typeof(long) || valueType == typeof(sbyte) || valueType == typeof(float) || valueType == typeof(UInt16) || valueType == typeof(UInt32) || valueType == typeof(UInt64)) {
						// The table-wide SUM is converted to float before the plotted sum is
						// subtracted.
						series.Add(module.Localizer["AllRemainingData"], new PointF(25, Convert.ToSingle(current.Compute("SUM([" + current.Columns[valuesColumn].ColumnName + "])", null)) - sum));
					}
				}
			}

			// Colours come from the application-wide colouring function, so every chart and export
			// shares one palette.
			series.Colorise(Analyzer.ChartColoriseFunc);
			return series;
		}

		/// <summary>
		/// Each chart button stores its type in the active settings, so the choice is kept for that
		/// summary, then redraws.
		/// </summary>
		private void pieChartButton_Click(object sender, EventArgs e) {
			if (module.ActiveSettings != null) {
				module.ActiveSettings.ChartType = ChartType.Pie;
			}
			UpdateGraph();
		}

		private void barChartButton_Click(object sender, EventArgs e) {
			if (module.ActiveSettings != null) {
				module.ActiveSettings.ChartType = ChartType.Vertical;
			}
			UpdateGraph();
		}

		private void hBarChartButton_Click(object sender, EventArgs e) {
			if (module.ActiveSettings != null) {
				module.ActiveSettings.ChartType = ChartType.Horizontal;
			}
			UpdateGraph();
		}
		#endregion

		#region Misc Methods

		/// <summary>
		/// Shows or hides task pad links from the selection and the active view. "Export all" needs
		/// a level or root node, "Close analysis" any selection, and "Close all" more than one
		/// top-level node. "Up" is enabled only below the top-level analysis nodes.
		/// </summary>
		private void UpdateState() {
			TreeViewNode node = analysisTree.SelectedNode;
			
			summariesGroup["ExportAll"].Visible = (node != null && (node.UserData is AnalysisLevel || node.UserData is AnalysisRoot));
			
			summariesGroup["CloseAnalysis"].Visible = (node != null);			
			summariesGroup["CloseAllAnalysis"].Visible = (analysisTree.Nodes.Count > 1);

			summariesGroup["LastAnalysis"].Visible = (Analyzer.Settings.LastAnalysis != null);

			upButton.Enabled = (node != null && node.Level > 1);

			DataView view = ActiveView;
			bool hasAliases = HasAliases(view);
			addToaliasToolStripMenuItem.Enabled = hasAliases;
			
			// Exporting and IP resolution both need a query table as the active view.
			bool showExportView = (view != null && view.Table is SyviNia.Common.Queries.QueryDataTable);
			summariesGroup["Export"].Visible = showExportView;

			bool showIpResolve = showExportView;
			if (showIpResolve) {
				// only show the IP resolving link for summaries whose icon marks them as IP related
				string imageName = Analyzer.SummaryIcons.GetImageName(analysisTree.SelectedNode.Image);
				// With no image name for the node's icon, the link stays visible.
				if (imageName != null) {
					showIpResolve = (imageName == "Computer" || imageName == "Server" || imageName == "Device" || imageName == "SiteDomain" || imageName == "User");
				}
			}
			summariesGroup["ResolveIPs"].Visible = showIpResolve;
			
			findGroup.Visible = view != null;

			// The combo's edit area draws the active path, so it is repainted whenever state
			// changes.
			summaryCombo.Invalidate();
		}

		/// <summary>
		/// Builds one crumb per ancestor, stopping below the invisible tree root, so the top-level
		/// analysis node comes first. Every crumb shares crumbSiblingMenu as its drop-down, and its
		/// Tag holds the node it stands for.
		/// </summary>
		private void RebuildBreadCrumbs(TreeViewNode node) {
			((ToolStrip)breadcrumbSpyBar).Items.Clear();
			if (node != null) {
				ArrayList pathList = new ArrayList();
				TreeViewNode currentNode = node;
				while (currentNode.Parent != null) {
					pathList.Insert(0, currentNode);
					currentNode = currentNode.Parent;
				}
				for (int i = 0; i < pathList.Count; i++) {
					TreeViewNode item = (TreeViewNode)pathList[i];
					ToolStripSplitButton button = new ToolStripSplitButton(item.Name, Analyzer.SummaryIcons.GetImage(item.Image), null, i.ToString());
					button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
					button.Tag = item;
					button.DropDown = crumbSiblingMenu;
					button.ButtonClick += crumbButton_ButtonClick;
					button.DropDownOpening += crumbButton_DropDownOpening;
					((ToolStrip)breadcrumbSpyBar).Items.Add(button);
				}
			}
			// The combo lists the active path's fragments first and then the active level's
			// tables, the order that summaryCombo_DrawItem and the commit handler rely on. A table
			// whose name matches the active table is selected; otherwise a matching level path
			// leaves the last fragment selected.
			if (module.ActiveAnalysis != null) {
				summaryCombo.BeginUpdate();
				try {
					summaryCombo.Items.Clear();
					int index = -1;
					for (int i = 0; i < module.ActivePath.Fragments.Count; i++) {
						AnalysisPathFragment pathComponent = module.ActivePath.Fragments[i];
						index = summaryCombo.Items.Add(pathComponent);
						if (module.ActiveLevel != null) {
							if (module.ActiveLevel.Path.Equals(module.ActivePath)) {
								summaryCombo.SelectedIndex = index;
							}
						}
					}
					for (int i = 0; i < module.ActiveLevel.Tables.Count; i++) {
						index = summaryCombo.Items.Add(module.ActiveLevel.Tables[module.ActiveLevel.Tables.Keys[i]]);
						if (module.ActiveTable != null) {
							if (module.ActiveLevel.Tables.Keys[i] == module.ActiveTable.Name) {
								summaryCombo.SelectedIndex = index;
							}
						}
					}
				} finally {
					summaryCombo.EndUpdate();
				}
			} else {
				summaryCombo.Items.Clear();
			}
			
		}

		/// <summary>
		/// Set when a crumb's drop-down opens, so CrumbSiblingClick knows whose siblings the shared
		/// menu is listing.
		/// </summary>
		private TreeViewNode lastCrumbSiblingNode = null;

		private void CrumbSiblingClick(object sender, EventArgs e) {
			if (lastCrumbSiblingNode != null && lastCrumbSiblingNode.Parent != null) {
				// Menu text may carry '&' mnemonics, which are removed before the name is matched
				// among the parent's children.
				TreeViewNode target = lastCrumbSiblingNode.Parent.FindName(((ToolStripMenuItem)sender).Text.Replace("&", ""));
				if (target != null) {
					analysisTree.SelectedNode = target;
				}
			}
		}

		#endregion

		#region Tree Events

		private void analysisTree_NeedData(object sender, TreeViewNeedDataEventArgs e)
		{
			// Nodes that have children are drawn with the stripe colour.
			if (e.Node.Count > 0) {
				e.Item.BackColor = Colors.Stripe;
			}
		}
		#endregion

		#region Table View Events

		private void tableView_NeedData(object sender, ViewNeedDataEventArgs e) {
			tableView.Stripe(e, Colors.Stripe);
			// A paint can arrive while a new selection has reset the module (no view yet).
			if (module.ActiveTable == null && ActiveView != null) {
				// In an overview, column 0 of each row names a summary of the active level.
				string name = ((string)ActiveView[e.Index][0]);
				AnalysisTable table = module.ActiveLevel.Tables[name];
				// The name and description cells become links only when that summary can be
				// drilled: it has more than one row, or it is an unkeyed query table. This is the
				// same test the table menu uses.
				e.Item.ColumnLinks[0] = (table != null && (table.View.Count > 1 || (table.View.Table is SyviNia.Common.Queries.QueryDataTable && ((SyviNia.Common.Queries.QueryDataTable)table.View.Table).Definition.IsUnkeyed)));
				e.Item.ColumnLinks[1] = e.Item.ColumnLinks[0];
				e.Item.Preview = table.Description;
				e.Item.Image = IconForSummary(module.ActiveAnalysis.GetSummary(name));
			}
		}

		#endregion

		#region Quick Find Events
		private void QuickFindText_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter applies the find text; Escape empties it and applies, removing the filter.
			if (e.KeyCode == Keys.Return) {
				e.Handled = true;
				UpdateQuickFind();
			} else if (e.KeyCode == Keys.Escape) {
				findBox.Text = "";
				UpdateQuickFind();
			}
		}

		private void UpdateQuickFind()
		{
			// An empty box is stored as null, meaning no filter. The row count and chart are
			// refreshed because both come from the filtered view.
			module.QuickFindText = (findBox.Text == "" ? null : findBox.Text);
			tableView.UpdateCount();
			UpdateGraph();
		}
		#endregion

		#region Direct Drilldown Methods

		private void Drilldown() {
			Drilldown(null);
		}

		/// <summary>
		/// Every storage must be present; a null entry stops the operation after one message. An
		/// empty array passes.
		/// </summary>
		private bool CheckStorages(Storage[] storages) {
			bool success = true;
			for (int i = 0; i < storages.Length; i++) {
				success &= (storages[i] != null);
			}
			if (!success) {
				MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorStorageClosed"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return success;
		}

		/// <summary>
		/// For a summary node, the path is built from the active path, the table name and the
		/// selected rows. An existing level is navigated to at once; otherwise a task computes it.
		/// For a level or root node, the selected row names a summary (or targetTable is used), and
		/// the matching child node is selected.
		/// </summary>
		private void Drilldown(string targetTable) {
			if (analysisTree.SelectedNode != null) {
				if (analysisTree.SelectedNode.UserData is AnalysisTable) {
					AnalysisTable newlySelectedTableInTableForm = (AnalysisTable)analysisTree.SelectedNode.UserData;
					SyviNia.Common.Queries.QueryDefinition selectedItems = ((SyviNia.Common.Queries.QueryDataTable)newlySelectedTableInTableForm.View.Table).Definition;
					int[] selectedIndexes = tableView.Selected.GetIndexes();
					AnalysisRoot root = module.ActiveAnalysis;
					AnalysisPath path = module.BuildPath(module.ActivePath, newlySelectedTableInTableForm.Name, selectedIndexes);
					AnalysisLevel nextAnalysis;
					nextAnalysis = module.ActiveAnalysis[path];

					if (nextAnalysis == null) {
						lock (drillsInProgress) {
							// The check and the registration share one lock, so the same path
							// cannot be started twice.
							if (drillsInProgress.ContainsKey(path)) {
								MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorAlreadyAnalyzing"), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return;
							}
							if (root == null) {
								throw new InvalidOperationException(module.Localizer["UnableToDetermineRootByNode"]);
							}
							// The summaries to compute are the analysis defaults, minus those the
							// module excludes for this path, filtered for the path's level.
							SyviNia.Common.Queries.SummaryInfo[] summaries = SyviNia.Common.Queries.SummaryInfo.Filter(module.Exclude(root.DefaultSummaries, path), path.Level);
							Storage[] storages = Analyzer.Storages.GetByGuid(root.Storages);
							if (!CheckStorages(storages)) {
								return;
							}
							module.PrepareResolvers();
							// With no summaries left, the drill fetches raw records instead of
							// summaries.
							if (summaries.Length == 0) {
								IndividualRecordsTask task = new IndividualRecordsTask(module.Localizer.GetString("IndividualRecords"), new TaskStorages(storages), root.Schema, path.GetExpression(), newlySelectedTableInTableForm.Name, path, null);
								// Registered before Run so TaskManager_TaskFinish finds the entry
								// to remove.
								drillsInProgress.Add(task.TargetPath, task);
								Analyzer.TaskManager.Run(task);
							} else {
								SyviNia.Common.Queries.QueryDefinition[] definitions = SyviNia.Common.Queries.Summaries.CreateQueries(root.Schema, summaries, root.DefaultAggregates, path.Level);
								// The new query's filter is the drilled table's own filter joined
								// with AND to the path's expression, so the new level covers only
								// the selected rows within the current scope.
								AnalysisQueryTask task = new AnalysisQueryTask(path.Name, new TaskStorages(storages), root.Schema, definitions, summaries, root.DefaultAggregates, SyviNia.Common.FunctionParser.AddFiltersStrings(selectedItems.Filter, path.GetExpression(), JoinOperator.And), module.ActivePath, newlySelectedTableInTableForm.Name, path, targetTable);
								drillsInProgress.Add(task.TargetPaths[0], task);
								Analyzer.TaskManager.Run(task);
							}
						}
					} else {
						Navigate(path, targetTable);
					}
				} else if (analysisTree.SelectedNode.UserData is AnalysisLevel) {
					AnalysisLevel newlySelectedAnalysisLevel = (AnalysisLevel)analysisTree.SelectedNode.UserData;
					string selectedName = (targetTable == null ? ActiveView[tableView.SelectedIndex][0].ToString() : targetTable);
					if (newlySelectedAnalysisLevel.Tables[selectedName] != null) {
						TreeViewNode node = analysisTree.SelectedNode.FindName(selectedName);
						if (node != null) {
							analysisTree.SelectedNode = node;
						} else {
							MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoTarget"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				} else if (analysisTree.SelectedNode.UserData is AnalysisRoot) {
					AnalysisLevel newlySelectedAnalysisLevel = ((AnalysisRoot)analysisTree.SelectedNode.UserData).RootTables;
					string selectedName = (targetTable == null ? ActiveView[tableView.SelectedIndex][0].ToString() : targetTable);
					if (newlySelectedAnalysisLevel.Tables[selectedName] != null) {
						TreeViewNode node = analysisTree.SelectedNode.FindName(selectedName);
						if (node != null) {
							analysisTree.SelectedNode = node;
						} else {
							MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoTarget"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}
		#endregion

		#region Drilldown Separate
		/// <summary>
		/// Builds one path per selected row and sends every path that still needs computing in a
		/// single task, with no selection change when it finishes.
		/// </summary>
		private void DrilldownSeparate() {
			if (analysisTree.SelectedNode != null && analysisTree.SelectedNode.UserData is AnalysisTable) {
				AnalysisTable table = (AnalysisTable)analysisTree.SelectedNode.UserData;
				ArrayList paths = new ArrayList();
				foreach (int x in tableView.Selected) {
					paths.Add(module.BuildPath(module.ActivePath, table.Name, x));
				}
				// Walks backwards so RemoveAt does not shift entries still to be visited. Paths
				// already running are dropped, and paths with a cached level get a node if missing
				// and are dropped. For example, with three rows selected and one already computed,
				// that one gets its node and the other two go into the task.
				for (int i = paths.Count-1; i > -1; i--) {
					AnalysisPath path = (AnalysisPath)paths[i];
					AnalysisLevel level = module.ActiveAnalysis[path];
					lock (drillsInProgress) {
						if (drillsInProgress.ContainsKey(path)) {
							paths.RemoveAt(i);
						} else if (level != null) {
							if (GetNodeBy(path) == null) {
								BuildTree(analysisTree.SelectedNode, path.Name, level, level.Tables, false);
							}
							paths.RemoveAt(i);
						}
					}
				}
				if (paths.Count > 0) {
					module.PrepareResolvers();
					AnalysisRoot root = module.ActiveLevel.Root;
					if (root == null) {
						throw new InvalidOperationException(module.Localizer["UnableToDetermineRootByNode"]);
					}
					AnalysisPath[] processedPaths = (AnalysisPath[])paths.ToArray(typeof(AnalysisPath));
					// Excluded summaries are worked out from the first remaining path only, and
					// the queries are built for one level below the active path.
					SyviNia.Common.Queries.SummaryInfo[] summaries = module.Exclude(root.DefaultSummaries, processedPaths[0]);
					SyviNia.Common.Queries.QueryDefinition[] definitions = SyviNia.Common.Queries.Summaries.CreateQueries(root.Schema, summaries, root.DefaultAggregates, module.ActivePath.Level + 1);
					Storage[] storages = Analyzer.Storages.GetByGuid(root.Storages);
					if (!CheckStorages(storages)) {
						return;
					}
					AnalysisQueryTask task = new AnalysisQueryTask(module.Localizer.GetString("SimultaneousDrilldown"), new TaskStorages(storages), root.Schema, definitions, summaries, root.DefaultAggregates, "", module.ActivePath, table.Name, processedPaths);
					// Every path maps to the same task, and TaskManager_TaskFinish releases them
					// together.
					lock (drillsInProgress) {
						foreach (AnalysisPath item in processedPaths) {
							drillsInProgress.Add(item, task);
						}
					}
					Analyzer.TaskManager.Run(task);
				}
			}
		}
		#endregion

		#region Individual Records
		/// <summary>
		/// Shows raw records for the selected rows. When no level exists for the path, a records
		/// task is started. When a level exists without an Individual Records table, the user is
		/// told and nothing runs. Otherwise the level node is found or built under the selected
		/// summary node, and its Individual Records child is selected.
		/// </summary>
		private void IndividualRecords() {
			if (analysisTree.SelectedNode != null && analysisTree.SelectedNode.UserData is AnalysisTable) {
				AnalysisTable table = (AnalysisTable)analysisTree.SelectedNode.UserData;
				int[] selected = tableView.Selected.GetIndexes();
				AnalysisRoot root = module.ActiveAnalysis;
				AnalysisPath path = module.BuildPath(module.ActivePath, table.Name, selected);
				AnalysisLevel level = module.ActiveAnalysis[path];
				Storage[] storages = Analyzer.Storages.GetByGuid(root.Storages);
				if (!CheckStorages(storages)) {
					return;
				}
				if (level == null) {
					Analyzer.TaskManager.Run(new IndividualRecordsTask(path.Name, new TaskStorages(storages), root.Schema, path.GetExpression(), table.Name, path, null));
				} else {
					if (level.Tables[module.Localizer.GetString("IndividualRecords")] == null) {
						MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorDrilldownExists"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					TreeViewNode sourceNode = analysisTree.SelectedNode;
					TreeViewNode localNode = sourceNode.FindName(path.Name);
					if (localNode == null) {
						localNode = BuildTree(sourceNode, path.Name, level, level.Tables, false);
					}
					if (localNode != null) {
						TreeViewNode targetNode = localNode.FindName(module.Localizer.GetString("IndividualRecords"));
						if (targetNode != null) {
							analysisTree.SelectedNode = targetNode;
						}
					}
				}

			}
		}
		#endregion

		#region Table View Link Clicked
		private void tableView_LinkClicked(object sender, ViewLinkClickedEventArgs e) {
			// In an unkeyed query table, link cells hold web addresses and are opened; in any
			// other table a link click drills down on the selection.
			if (ActiveView.Table is SyviNia.Common.Queries.QueryDataTable && ((SyviNia.Common.Queries.QueryDataTable)ActiveView.Table).Definition.IsUnkeyed) {
				try {
				    Process.Start(ToBrowsableUrl(ActiveView[e.ItemIndex][e.Column].ToString()));
				} catch (Exception ex) {
					MessageBox.Show(this.FindForm(), module.Localizer.GetFormat("ErrorLaunching", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			} else {
				Drilldown();
			}
		}

		private static string ToBrowsableUrl(string value) {
			string candidate = value.Contains("://") ? value : "http://" + value;
			Uri uri;
			if (!Uri.TryCreate(candidate, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeFtp)) {
				throw new UriFormatException("'" + value + "' is not a web address.");
			}
			return uri.AbsoluteUri;
		}
		#endregion

		#region Action Methods

		private void tableView_NeedDisplayValue(object sender, NeedDisplayValueEventArgs e)
		{
			// Cell formatting is delegated to the application, and Export gives documents the same
			// handler so files match the screen.
			Analyzer.NeedDisplayValue(sender, e);
		}

		/// <summary>
		/// Hides the node from the tree only; the level stays in the analysis and can be rebuilt
		/// later. The parent is selected unless it is the invisible root, in which case the
		/// selection is cleared.
		/// </summary>
		private void treeHideMenu_Click(object sender, EventArgs e) {
			TreeViewNode selectedNode = analysisTree.SelectedNode;
			TreeViewNode parentNode = selectedNode.Parent;
			parentNode.Remove(selectedNode);
			analysisTree.SelectedNode = (parentNode.IsRoot ? null : analysisTree.SelectedNode = parentNode);
		}

		/// <summary>
		/// Like hiding, but a level node's data is also removed from the active analysis; a root
		/// node is removed only from the tree.
		/// </summary>
		private void treeRemoveMenu_Click(object sender, EventArgs e) {
			TreeViewNode selectedNode = analysisTree.SelectedNode;
			TreeViewNode parentNode = selectedNode.Parent;
			if (selectedNode.UserData is AnalysisLevel) {
				AnalysisLevel level = (AnalysisLevel)selectedNode.UserData;
				module.ActiveAnalysis.Remove(level);
			}
			parentNode.Remove(selectedNode);
			analysisTree.SelectedNode = (parentNode.IsRoot ? null : analysisTree.SelectedNode = parentNode);
		}

		/// <summary>
		/// Rebuilds nodes for every cached drilldown under a level or root node, under a wait
		/// cursor that is reset even if the rebuild throws.
		/// </summary>
		private void resurrectMenu_Click(object sender, EventArgs e) {
			TreeViewNode node = analysisTree.SelectedNode;
			AnalysisPath path;
			AnalysisTableCollection origin;
			if (node.UserData is AnalysisLevel) {
				path = ((AnalysisLevel)node.UserData).Path;
				origin = ((AnalysisLevel)node.UserData).Tables;
			} else if (node.UserData is AnalysisRoot) {
				path = ((AnalysisRoot)node.UserData).RootPath;
				origin = ((AnalysisRoot)node.UserData).RootTables.Tables;
			} else {
				throw new InvalidOperationException(module.Localizer["UnknownNodeType"]);
			}
			Cursor.Current = Cursors.WaitCursor;
			try {
				ResurrectTree(node, path, origin);
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}
				
		/// <summary>
		/// For each summary that has a node, each row is turned into the path it would drill to.
		/// When the row has no child node yet but its level exists in the active analysis, a node
		/// is built and the same walk recurses into it. Summaries hidden by BuildTree are skipped
		/// because FindName returns null for them.
		/// </summary>
		private void ResurrectTree(TreeViewNode node, AnalysisPath path, AnalysisTableCollection tables) {
			foreach (string summaryName in tables.Keys) {
				TreeViewNode target = node.FindName(summaryName);
				if (target != null) {
					AnalysisTable table = tables[summaryName];
                    for (int j = 0; j < table.View.Count; j++) {
                        AnalysisPath localPath = module.BuildPath(path, summaryName, table.View, j);
                        if (target.FindName(localPath.Name) == null) {
                            AnalysisLevel localLevel = module.ActiveAnalysis[localPath];
                            if (localLevel != null) {
                                TreeViewNode tvn = BuildTree(target, localPath.Name, localLevel, localLevel.Tables, false);
                                ResurrectTree(tvn, localPath, localLevel.Tables);
                            }
                        }
                    }
                }
			}
		}

		private void treeExportMenu_Click(object sender, EventArgs e) {
			ExportView();
		}
		
		/// <summary>
		/// Writes the active query view to a CSV file chosen by the user, through module.Export;
		/// other tables are ignored.
		/// </summary>
		private void ExportView() {
			if (ActiveView.Table is SyviNia.Common.Queries.QueryDataTable) {
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = module.Localizer["CsvFilter"];
				if (dialog.ShowDialog() == DialogResult.OK) {
					module.Export(dialog.FileName);
				}
			}
		}

		private void treeExpressionMenu_Click(object sender, EventArgs e) {
		}

		private void drillSummaryClick(object sender, EventArgs e) {
			if (sender is ToolStripMenuItem) {
				// Submenu items are named after summaries, with '&' mnemonics stripped, so the
				// name is passed as the target table.
				string name = ((ToolStripMenuItem)sender).Text.Replace("&","");
				Drilldown(name);
			}
		}

		private void drilldownMenu_Click(object sender, EventArgs e) {
			// When the submenu holds entries, the user picks a summary there, and clicking the
			// parent item itself does nothing.
			if (drilldownToolStripMenuItem.DropDownItems.Count == 0) {
				Drilldown();
			}
		}

		private void drilldownSeparateMenu_Click(object sender, EventArgs e) {
			DrilldownSeparate();
		}

		private void individualRecordsMenu_Click(object sender, EventArgs e) {
			IndividualRecords();
		}

		#region Copy Methods
		/// <summary>
		/// Writes one line per selected row with the chosen columns separated by tabs; string
		/// arrays are joined with commas. A row with "a" and {"x","y"} becomes "a\tx,y" plus a
		/// newline. The last tab is cut with Length -= 1 before each newline. Passing true keeps
		/// the text on the clipboard after the application exits.
		/// </summary>
		private void CopyColumns(int[] columns) {
			StringBuilder builder = new StringBuilder();
			DataView currentView = ActiveView;
			foreach (int row in tableView.Selected) {
				for (int k = 0; k < columns.Length; k++) {
					if (currentView[row].Row[columns[k]] is string[]) {
						builder.Append(string.Join(",", ((string[])currentView[row].Row[columns[k]])));
					} else {                                        
						builder.Append(currentView[row].Row[columns[k]].ToString());
					}
					builder.Append('\t');
				}
				builder.Length -= 1;
				builder.Append(Environment.NewLine);
			}

			Clipboard.SetDataObject(builder.ToString(), true);
		}

		private void copyRowMenu_Click(object sender, EventArgs e) {
			// Copies every column, in table order.
			int[] columns = new int[ActiveView.Table.Columns.Count];
			for (int i = 0; i < columns.Length; i++) {
				columns[i] = i;
			}
			CopyColumns(columns);
		}

		private void copyValueMenu_Click(object sender, EventArgs e) {
			// Query tables copy their key columns; other tables copy column 0.
			CopyColumns((ActiveView.Table is SyviNia.Common.Queries.QueryDataTable ? ((SyviNia.Common.Queries.QueryDataTable)ActiveView.Table).Definition.GetKeyIndexes() : new int[] { 0 }));
		}
		#endregion

		/// <summary>
		/// Adds the selected rows' column 0 values to an alias the user picks. The dialog is seeded
		/// with every alias matching the summary's key display names and expressions. One selected
		/// row supplies the item name; several show a localized "multiple" label. IP addresses are
		/// detected from the first selected row, and their values pass through
		/// IPHelper.SmoothOperator.
		/// </summary>
		private void addToAliasMenu_Click(object sender, EventArgs e) {
			if (tableView.SelectedIndex > -1) {
				Type schema = module.ActiveAnalysis.Schema;
				string[] keys = module.GetKeyExpressions();
				QuickAlias alias = new QuickAlias();
                foreach (string summaryName in module.GetKeyDisplayNames()) {
                    foreach (string aliasKey in keys) {
                        alias.Aliases.AddRange(Analyzer.Aliases.FindForSummary(schema, summaryName, aliasKey));
                    }
                }
				bool isIP = (ActiveView[tableView.Selected.First][0].GetType() == typeof(IPAddress));
				if (tableView.Selected.Count == 1) {
					string pathItem = "";
					if (ActiveView.Table is SyviNia.Common.Queries.QueryDataTable) {
						pathItem = ((SyviNia.Common.Queries.QueryDataTable)ActiveView.Table).GetKeyValuesDisplay(ActiveView[tableView.SelectedIndex].Row);
					} else {
						pathItem = ActiveView[tableView.SelectedIndex][0].ToString();
					}
					if (isIP) {
						pathItem = IPHelper.SmoothOperator(IPAddress.Parse(pathItem));
					}
					alias.ItemName = pathItem;
				} else {
					alias.ItemName = module.Localizer.GetString("Multiple");
				}
				if (alias.Execute()) {
					foreach (int item in tableView.Selected) {
						string pathItem = ActiveView[item][0].ToString();
						if (isIP) {
							pathItem = IPHelper.SmoothOperator(IPAddress.Parse(pathItem));
						}
						// A value already in the chosen entry is reported instead of added again.
						if (!alias.Alias.Entries.Force(alias.Key).ContainsValue(pathItem)) {
							if (alias.Alias is SyviNia.Common.StringAlias) {
								alias.Alias.Entries.Force(alias.Key).Values.Add(pathItem);
							} else if (alias.Alias is SyviNia.Common.SubnetAlias) {
                                // Subnet aliases accept only values that parse as subnets;
                                // otherwise the error is shown and the whole dialog is reopened.
                                if (Subnet.TryParse(pathItem)) {
                                    alias.Alias.Entries.Force(alias.Key).Values.Add(Subnet.Parse(pathItem));
								} else {
									MessageBox.Show(this.FindForm(), module.Localizer.GetFormat("ErrorNotValidIP", alias.ItemName, alias.Alias.Name));
									addToAliasMenu_Click(sender, e);
								}
							}
						} else {
                            MessageBox.Show(this.FindForm(), "Value already exists in the chosen Alias group.");
						}
					}
                    // When the edited alias is the one currently applied, it is reapplied so the
                    // table shows the new entries.
                    for (int i = 0; i < aliasesGroup.Controls.Count; i++) {
						if (alias.Alias.Name == ((RadioButton)aliasesGroup.Controls[i]).Text && ((RadioButton)aliasesGroup.Controls[i]).Checked) {
							alias_Click(aliasesGroup.Controls[i], EventArgs.Empty);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gathers the key column values of every selected row as strings; two rows with two key
		/// columns give four items. Both include and exclude menu items use this handler, and the
		/// sender decides the dialog's initial mode. An unknown profile name creates and registers
		/// a new profile, then the items go to its includes or excludes.
		/// </summary>
		private void addToProfileMenu_Click(object sender, EventArgs e) {
			if (tableView.Selected.Count > 0 && tableView.DataSource.Table is SyviNia.Common.Queries.QueryDataTable) {
				SyviNia.Common.Queries.QueryDataTable currentTable = ((SyviNia.Common.Queries.QueryDataTable)tableView.DataSource.Table);
				ArrayList selected = new ArrayList();
				foreach (int row in tableView.Selected) {
					int[] keyIndexes = currentTable.Definition.GetKeyIndexes();
					foreach (int column in keyIndexes) {
						selected.Add(tableView.DataSource[row].Row[column].ToString());
					}
				}
				string[] items = (string[])selected.ToArray(typeof(string));
				ArrayList profileNameList = new ArrayList();
				foreach (Profile prof in Analyzer.Profiles) {
					profileNameList.Add(prof.Name);
				}
				string[] profileNames = (string[])profileNameList.ToArray(typeof(string));
				QuickProfile dialog = new QuickProfile(sender == includeInProfileToolStripMenuItem, items, profileNames);
				if (dialog.Execute()) {
					Profile p = Analyzer.Profiles.Find(dialog.SelectedProfile);
					if (p == null) {
						p = new Profile(dialog.SelectedProfile);
						Analyzer.Profiles.Add(p);
					}
					if (dialog.Include) {
                        p.Includes.Add(dialog.Items);
					} else {
                        p.Excludes.Add(dialog.Items);
					}
				}
			}
		}

		/// <summary>
		/// Fills the alias context menu: "No alias" first, checked when the base view is showing,
		/// then each alias for the active table's name, checked when it is the one applied.
		/// </summary>
		private void aliasMenu_Popup(object sender, EventArgs e) {
			ArrayList aliasList = new ArrayList();
			Type schema = module.ActiveAnalysis.Schema;
			foreach (string key in module.GetKeyExpressions()) {
				aliasList.AddRange(Analyzer.Aliases.FindForSummary(schema, module.ActiveTable.Name, key));
			}
			aliasesContextMenu.Items.Clear();
			AnalysisTable originalTable = module.ActiveTable;
			DataView originalView = module.ActiveView;
			ToolStripMenuItem menuItem = new ToolStripMenuItem(module.Localizer.GetString("NoAlias"), null, new EventHandler(alias_Click));
			menuItem.Checked = originalTable.View == originalView;
			aliasesContextMenu.Items.Add(menuItem);
			foreach (Alias se in aliasList) {
				ToolStripMenuItem tsmi = new ToolStripMenuItem(se.Name, null, new EventHandler(alias_Click));
				tsmi.Checked = (originalView.Table is AliasedQueryDataTable && ((AliasedQueryDataTable)originalView.Table).Alias == se.Name);
				aliasesContextMenu.Items.Add(tsmi);
			}
		}
		
		/// <summary>
		/// Applies the alias named by the clicked item or radio. "No alias" clears LastShownView
		/// and shows the base view. Any other name is applied to the base query table, never to an
		/// already aliased one, and the new view keeps the base view's sort. It is stored in
		/// AlternateTables under that name and recorded in LastShownView, so reselecting the node
		/// reopens it. Failures show a message and leave the view unchanged.
		/// </summary>
		private void alias_Click(object sender, EventArgs e) {
			string name;
			if (sender is ToolStripMenuItem) {
				name = ((ToolStripMenuItem)sender).Text;
			} else if (sender is RadioButton) {
				name = ((RadioButton)sender).Text;
			} else {
				throw new ArgumentException("Must be ToolStripMenuItem or RadioButton", "sender");
			}
			AnalysisLevel level = module.ActiveAnalysis[module.ActivePath];
			AnalysisTable item = module.ActiveTable;
			if (level != null && item != null) {
				if (name == module.Localizer.GetString("NoAlias")) {
					item.LastShownView = null;
					Navigate(level, item, item.View);
				} else {
					try {
						Cursor.Current = Cursors.WaitCursor;
						AliasedQueryDataTable aliasedTable;
						try {
							aliasedTable = AliasedQueryDataTable.Apply(name, (SyviNia.Common.Queries.QueryDataTable)item.View.Table);
						} finally {
							Cursor.Current = Cursors.Default;
						}
						DataView view = aliasedTable.CreateView();
						view.Sort = item.View.Sort;
						AnalysisTable aliasedAnalysis = new AnalysisTable(name, module.Localizer.GetFormat("AliasedAs", item.Name, name), view);
						item.AlternateTables[aliasedAnalysis.Name] = aliasedAnalysis;
						item.LastShownView = aliasedAnalysis.Name;
						Navigate(level, item, aliasedAnalysis.View);
					} catch (Exception ex) {
						MessageBox.Show(this.FindForm(), module.Localizer.GetFormat("ErrorApplyingAlias", ex.Message));
					}
				}
				UpdateState();
			}
		}

		/// <summary>
		/// Label formatting is delegated with the active table and sort column, so labels follow
		/// the charted column.
		/// </summary>
		private void tableGraph_FormatLabel(object sender, FormatLabelEventArgs e) {
			if (ActiveView == null) {
				return;
			}
			Analyzer.FormatLabel(e, ActiveView.Table, tableView.SortColumn);
		}

		private void VerticalAxis_FormatLabel(object sender, FormatLabelEventArgs e) {
			// Chart values for TimeSpan columns are seconds. For example, 90 becomes 900,000,000
			// ticks, which is a minute and a half, before formatting.
			if (verticalAxisType == typeof(TimeSpan)) {
				e.Label = Metrics.ToTime(new TimeSpan((long)(e.Value * TimeSpan.TicksPerSecond)));
			}
		}

		/// <summary>
		/// Writes one section titled after the selected node: the path, a chart of the active view,
		/// then the table with its string aggregates. The active view must be a query table. The
		/// charted column follows the same rule as UpdateGraph, and the chart type comes from the
		/// summary's settings, or vertical bars for an overview.
		/// </summary>
		public void Export(Document document) {
			if (document != null) {
				document.BeginSection(module.Localizer.GetFormat("ExportOf", ActiveViewTitle));
				document.Paragraph((module.ActivePath).ToString());
				SyviNia.Common.Queries.QueryDataTable currentTable = (SyviNia.Common.Queries.QueryDataTable)module.ActiveView.Table;
				int sortCol = tableView.SortColumn;
				if (sortCol <= 0 || sortCol > currentTable.Columns.Count) {
					sortCol = (currentTable.Columns.Count > 1 ? 1 : 0);
				}
				GraphSeries gs = CreateGraphSeries(module.ActiveView, sortCol);
				if (module.ActiveTable != null) {
					SummarySettings settings = Analyzer.Settings.SummariesSettings.Force(module.ActiveTable.Name);
					ExportChart(document, settings.ChartType, sortCol, gs);
				} else {
					ExportChart(document, ChartType.Vertical, sortCol, gs);
				}

				document.Table(module.ActiveView, new Document.TableOptions(currentTable.Definition.Columns.GetStringAggregates()));
				document.EndSection();
			}
		}

		/// <summary>
		/// Paints the series into a 600 by 400 bitmap and adds it to the document. verticalAxisType
		/// is set before Paint because the label handler reads it while painting. Horizontal bars
		/// attach that handler to their horizontal axis, where the values run. An unknown chart
		/// type throws.
		/// </summary>
		private void ExportChart(Document document, ChartType chartType, int sortCol, GraphSeries gs) {
			Bitmap bitmap = new Bitmap(600, 400);
			Graphics g = Graphics.FromImage(bitmap);
			GraphicsUnit unit = GraphicsUnit.Pixel;
			g.SetClip(bitmap.GetBounds(ref unit));
			switch (chartType) {
				case ChartType.Vertical:
					VerticalBarBitmap vert = new VerticalBarBitmap();
					vert.VerticalAxis.GridColor = Color.LightGray;
					vert.VerticalAxis.ShowText = true;
					vert.VerticalAxis.ShowGrid = true;
					vert.HorizontalAxis.Font = new Font("Arial", 8);
					vert.VerticalAxis.Font = new Font("Arial", 8);
					vert.VerticalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
					vert.Series = gs;
					verticalAxisType = module.ActiveView.Table.Columns[sortCol].DataType;
					vert.Bitmap = bitmap;
					vert.Paint(g);
					break;
				case ChartType.Horizontal:
					HorizontalBarBitmap horiz = new HorizontalBarBitmap();
					horiz.VerticalAxis.GridColor = Color.LightGray;
					horiz.VerticalAxis.ShowText = true;
					horiz.VerticalAxis.ShowGrid = true;
					horiz.HorizontalAxis.Font = new Font("Arial", 8);
					horiz.VerticalAxis.Font = new Font("Arial", 8);
					horiz.HorizontalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
					horiz.Series = gs;
					verticalAxisType = module.ActiveView.Table.Columns[sortCol].DataType;
					horiz.Bitmap = bitmap;
					horiz.Paint(g);
					break;
				case ChartType.Pie:
					PieBitmap pie = new PieBitmap();
					pie.Series.Clear();
					pie.Series.Add(gs);
					pie.SeriesIndex = 0;
					pie.HotSpotSize = 0;
					pie.UseY = true;
					pie.Bitmap = bitmap;
					pie.Paint(g);
					break;
				default:
					throw new InvalidOperationException("Unsupported ChartType '" + chartType.ToString() + "'");
			}
			document.Image(bitmap);
		}

		private string ActiveViewTitle {
			get {
				// The selected node's name titles exports, so a node must be selected.
				return analysisTree.SelectedNode.Name;
			}
		}

		/// <summary>
		/// Exports each summary directly under the selected node; level child nodes are skipped.
		/// Each table uses its last aliased view if one was shown, and its own sort column with the
		/// usual fallback to column 1 or 0.
		/// </summary>
		public void ExportAll(Document document) {
			if (document != null) {
				foreach (TreeViewNode node in analysisTree.SelectedNode) {
					if (node.UserData is AnalysisTable) {
						AnalysisTable table = (AnalysisTable)node.UserData;
						document.BeginSection(table.Name);
						document.Paragraph(table.Name);
						DataView view = (table.LastShownView != null ? table.AlternateTables[table.LastShownView].View : table.View);
						SyviNia.Common.Queries.QueryDataTable currentTable = (SyviNia.Common.Queries.QueryDataTable)view.Table;
						int sortCol = DataAwareView.GetSortInfo(view).Column;
						if (sortCol <= 0 || sortCol > currentTable.Columns.Count) {
							sortCol = (currentTable.Columns.Count > 1 ? 1 : 0);
						}
						GraphSeries gs = CreateGraphSeries(view, sortCol);
						SummarySettings settings = Analyzer.Settings.SummariesSettings.Force(table.Name);
						ExportChart(document, settings.ChartType, sortCol, gs);
						document.Table(view, new Document.TableOptions(currentTable.Definition.Columns.GetStringAggregates()));
						document.EndSection();
					}
				}
			}
		}

		private string RootViewTitle {
			get {
				return module.ActiveAnalysis.Name;
			}
		}

		/// <summary>
		/// Asks for a name and format, then exports every table when a level or root is selected,
		/// or just the active view otherwise. The cover page lists the storages of the active
		/// analysis. The document is closed before the user is offered to open it; a multi-document
		/// export opens each of its files.
		/// </summary>
		private void Export() {
			ExportDialog ed = new ExportDialog();
			ed.ExportName = ActiveViewTitle;
			if (ed.Execute()) {
				bool exportAllTables = (analysisTree.SelectedNode != null && analysisTree.SelectedNode.UserData != null && (analysisTree.SelectedNode.UserData is AnalysisLevel || analysisTree.SelectedNode.UserData is AnalysisRoot));
				Document document = Tasks.ReportGenerationSettings.CreateDocument(Analyzer.Paths["Reports"], ed.ExportName, ed.Format, false, DateTime.Now);
				document.NeedDisplayValue = new NeedDisplayValueEventHandler(tableView_NeedDisplayValue);
				Analyzer.MakeCoverPage(document, TemplateType.Static, Analyzer.Storages.GetByGuid(module.ActiveLevel.Root.Storages), ed.ExportName, null, null);
				if (exportAllTables) {
					ExportAll(document);
				} else {
					Export(document);
				}
				document.Close();
				if (document is MultiDocumentAdapter) {
					if (MessageBox.Show(module.Localizer["ConfirmOpenExportedDocument"], "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						foreach (Document doc in ((MultiDocumentAdapter)document).Documents) {
							Process.Start(doc.GetFilename());
						}
					}
				} else {
					if (MessageBox.Show(module.Localizer["ConfirmOpenExportedDocument"], "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						Process.Start(document.GetFilename());
					}
				}
			}
		}

		private void crumbButton_ButtonClick(object sender, EventArgs e) {
			ToolStripSplitButton sender2 = (ToolStripSplitButton)sender;
			// Clicking a crumb selects the node stored in its Tag, unless that node is already
			// selected.
			if (sender2.Tag != null && sender2.Tag is TreeViewNode) {
				TreeViewNode item = (TreeViewNode)sender2.Tag;
				if (item != analysisTree.SelectedNode) {
					analysisTree.SelectedNode = item;
				}
			}
		}

		/// <summary>
		/// Fills the shared drop-down with the siblings of the clicked crumb's node, checking the
		/// node itself. Summary crumbs use each sibling's summary icon; other crumbs use the folder
		/// icon. For a top-level crumb the parent is the invisible root, so the list shows the
		/// other open analyses.
		/// </summary>
		private void crumbButton_DropDownOpening(object sender, EventArgs e) {
			lastCrumbSiblingNode = (TreeViewNode)((ToolStripSplitButton)sender).Tag;
			TreeViewNode parent = lastCrumbSiblingNode.Parent;
			AnalysisRoot root = GetRootBy(lastCrumbSiblingNode);
			crumbSiblingMenu.Items.Clear();
			if (parent != null) {
				foreach (TreeViewNode sibling in parent) {
					Image icon;
					if (lastCrumbSiblingNode.UserData is AnalysisTable) {
						icon = Analyzer.SummaryIcons.GetImage(IconForSummary(root.GetSummary(sibling.Name)));
					} else {
						icon = Analyzer.SummaryIcons.GetImage("Folder");
					}
					ToolStripMenuItem item = new ToolStripMenuItem(sibling.Name, icon, new EventHandler(CrumbSiblingClick));
					item.Checked = sibling == lastCrumbSiblingNode;
					crumbSiblingMenu.Items.Add(item);
				}
			}
		}

		private void crumbSiblingMenu_Opening(object sender, CancelEventArgs e) {
		}

		/// <summary>
		/// Opens column 0 of each selected row as a web address; a failure on one row shows a
		/// message and the loop moves on.
		/// </summary>
		private void browseMenuItem_Click(object sender, EventArgs e) {
			if (tableView.Selected.Count > 0 && tableView.DataSource.Table is SyviNia.Common.Queries.QueryDataTable) {
				foreach (int item in tableView.Selected) {
					string site = tableView.DataSource[item].Row[0].ToString();
					try {
						Process.Start(ToBrowsableUrl(site));
					} catch {
						MessageBox.Show(this.FindForm(), "Problem browsing to the link. Try manually copying and pasting it into your browser.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Cancelled without an active analysis or selection. "Show cached" and "Hide" are always
		/// hidden; Remove appears for levels and roots, Export for summary tables.
		/// </summary>
		private void treeMenu_Opening(object sender, CancelEventArgs e) {
			if (module.ActiveAnalysis == null || analysisTree.SelectedNode == null) {
				e.Cancel = true;
				return;
			}
			TreeViewNode current = analysisTree.SelectedNode;
			showCachedSummariesToolStripMenuItem.Visible = false;
			hideToolStripMenuItem.Visible = false;
			removeToolStripMenuItem.Visible = (current != null && (current.UserData is AnalysisLevel || current.UserData is AnalysisRoot));
			exportToolStripMenuItem.Visible = (current != null && current.UserData is AnalysisTable);
		}

		private void tableMenu_Opening(object sender, CancelEventArgs e) {
			if (module.ActiveAnalysis == null || analysisTree.SelectedNode == null) {
				e.Cancel = true;
				return;
			}
			TreeViewNode current = analysisTree.SelectedNode;
			// The drilldown submenu is rebuilt on every opening and filled only for keyed query
			// views under a summary node.
			drilldownToolStripMenuItem.DropDownItems.Clear();
			bool unkeyed = (ActiveView != null && ActiveView.Table != null && ActiveView.Table is SyviNia.Common.Queries.QueryDataTable && ((SyviNia.Common.Queries.QueryDataTable)ActiveView.Table).Definition.IsUnkeyed);
			if (module.ActiveAnalysis != null && ActiveView.Table is SyviNia.Common.Queries.QueryDataTable && current.UserData is AnalysisTable && !unkeyed) {
				AnalysisRoot root = module.ActiveAnalysis;
				AnalysisTable newlySelectedTableInTableForm = (AnalysisTable)current.UserData;
				AnalysisPath path = module.BuildPath(module.ActivePath, newlySelectedTableInTableForm.Name, ActiveView, tableView.Selected.GetIndexes());
				// If the selection's level already exists, its tables are offered; otherwise the
				// summaries that a drilldown would compute are offered.
				AnalysisLevel nextAnalysis = root[path];
				bool individualRecordExists = false;
				if (nextAnalysis != null) {
					foreach (string key in nextAnalysis.Tables.Keys) {
						if (key == module.Localizer.GetString("IndividualRecords")) {
							individualRecordExists = true;
						}
						drilldownToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(key, Analyzer.SummaryIcons.GetImage("Default"), new EventHandler(drillSummaryClick)));
					}
				} else {
					foreach (SyviNia.Common.Queries.SummaryInfo summary in module.Exclude(module.ActiveAnalysis.DefaultSummaries, path)) {
						drilldownToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(((SyviNia.Common.Queries.ColumnInfo)summary).Name, Analyzer.SummaryIcons.GetImage(IconForSummary(summary)), new EventHandler(drillSummaryClick)));
					}
				}
				// An Individual Records entry is added unless the existing level already has one.
				if (!individualRecordExists) {
					drilldownToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
					drilldownToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("&" + module.Localizer.GetString("IndividualRecords"), Analyzer.SummaryIcons.GetImage("Default"), new EventHandler(individualRecordsMenu_Click)));
				}
			}
			// In an overview, drilldown is enabled only for a drillable summary, using the same
			// test as tableView_NeedData; elsewhere it needs a selection in a keyed table.
			if (module.ActiveTable == null && tableView.Selected.Count > 0) {
				string value = ((string)ActiveView[tableView.SelectedIndex][0]);
				AnalysisTable table = module.ActiveLevel.Tables[value];
				drilldownToolStripMenuItem.Enabled = table != null && (table.View.Count > 1 || (table.View.Table is SyviNia.Common.Queries.QueryDataTable && ((SyviNia.Common.Queries.QueryDataTable)table.View.Table).Definition.IsUnkeyed));
			} else {
				drilldownToolStripMenuItem.Enabled = (tableView.Selected.Count > 0 && !unkeyed);
			}
			// Separate drilldown needs at least two selected rows.
			drilldownseparatelyToolStripMenuItem.Enabled = (tableView.Selected.Count > 1 && !unkeyed);
			drilldownseparatelyToolStripMenuItem.Visible = (current != null && current.UserData is AnalysisTable);
			copyRowsToolStripMenuItem.Enabled = (current != null && current.UserData is AnalysisTable);
			copykeyValuesToolStripMenuItem.Enabled = (current != null && current.UserData is AnalysisTable);
			addToaliasToolStripMenuItem.Enabled = (current != null && current.UserData is AnalysisTable && HasAliases(ActiveView));
			includeInProfileToolStripMenuItem.Enabled = (current != null && current.UserData is AnalysisTable);
			excludeFromProfileToolStripMenuItem.Enabled = (current != null && current.UserData is AnalysisTable);
			// The extensions submenu is listed by description, and the click handler matches items
			// back by that text.
			extensionsToolStripMenuItem.Enabled = Analyzer.Settings.Extensions.Count > 0 && tableView.SelectedIndex != -1;
			if (extensionsToolStripMenuItem.Enabled) {
				extensionsToolStripMenuItem.DropDownItems.Clear();
				foreach (Extension item in Analyzer.Settings.Extensions) {
					extensionsToolStripMenuItem.DropDownItems.Add(item.Description);
				}
			}
		}
		#endregion
		/// <summary>
		/// This method is intended to efficiently process an extension of the tableMenu.  This means the ability to open a third party application based upon the user's selected items in the SummaryModule.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void extensionsToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			// The menu is closed before the external program starts. The first extension whose
			// description matches the clicked item runs, so duplicate descriptions reach only the
			// first.
			tableMenu.Hide();
			foreach (Extension ext in Analyzer.Settings.Extensions) {
				if (e.ClickedItem.Text == ext.Description) {
					ProcessExtension(ext);
					return;
				}
			}
		}

		/// <summary>
		/// Splits the command into a program and one argument string. A quoted command splits at
		/// quote-plus-space and regains its closing quote. For example, "\"my tool.exe\" /q %1"
		/// gives "\"my tool.exe\"" and "/q %1". An unquoted command splits at spaces and rejoins
		/// everything after the first word, so "tool.exe -a %1" gives "tool.exe" and "-a %1". Then
		/// %1 in either part becomes the selected row's first value with its quotes removed.
		/// </summary>
		private void ProcessExtension(Extension ext) {
			List<string> values;
			if (ext.Command.StartsWith("\"", StringComparison.Ordinal)) {
				values = new List<string>(ext.Command.Split(new string[] { "\" " }, StringSplitOptions.None));
				if ((!values[0].EndsWith("\"", StringComparison.Ordinal))) {
					values[0] = values[0].Insert(values[0].Length, "\"");
				}
			} else {
				values = new List<string>(ext.Command.Split(' '));
				while (values.Count > 2) {
					values[1] += " " + values[2];
					values.RemoveAt(2);
				}
			}
			if (values[0].Contains("%1")) {
				values[0] = values[0].Replace("%1", StripQuotes(tableView[tableView.SelectedIndex][0]));
			}
			if (values.Count > 1) {
				if (values[1].Contains("%1")) {
					values[1] = values[1].Replace("%1", StripQuotes(tableView[tableView.SelectedIndex][0]));
				}
			}
			try {
				if (values.Count == 1)
					Process.Start(values[0]);
				else
					Process.Start(values[0], values[1]);
			} catch (Exception ex) {
				// When the program part does not name an existing file, a "not found" message is
				// shown instead of the exception text.
				if (!File.Exists(values[0])) {
					MessageBox.Show("The application specified to run this extension could not be found, please check your settings.",
									"Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		private static string StripQuotes(string value) {
			// Removes every double quote so a value cannot close the quoting around the command;
			// null passes through.
			return value == null ? null : value.Replace("\"", "");
		}

		#region Chart Methods

		private void pieChart_MouseMove(object sender, MouseEventArgs e) {
			string s = "";
			// The zero-sum check prevents dividing by zero. A slice of 30 out of 120 shows
			// "(25%)", rounded to a whole number; outside the pie the tooltip is emptied.
			if (pieChart.InPie(e.X, e.Y) && pieChart.Series.Count > 0 && pieChart.Series[0].SumY() != 0) {
				int i = pieChart.GetSliceY(e.X, e.Y);
				if (i > -1) {
					double percent = (double)(pieChart.Series[0][i].Location.Y / pieChart.Series[0].SumY()) * 100;
					percent = Math.Round(percent, 0);

					s = pieChart.Series[0][i].Text + " (" + percent.ToString() + "%)";
				}
			}
			toolTip.SetToolTip(pieChart, s);
		}
		#endregion

		/// <summary>
		/// Joins fragment names with " | " and appends the table name when a summary node is
		/// selected; otherwise the trailing three-character separator is cut. For example,
		/// fragments A and B with table T give "A | B | T", and a level node gives "A | B".
		/// </summary>
		private string GetPathString(AnalysisPath path) {
			if (path == null || path.Fragments.Count < 1) {
				return "";
			}
			StringBuilder builder = new StringBuilder();

			builder.Append(path.Fragments[0].Name + " | ");
			for (int i = 1; i < path.Fragments.Count; i++) {
				builder.Append(path.Fragments[i].Name + " | ");
			}
			if (analysisTree.SelectedNode.UserData is AnalysisTable) {
				builder.Append(((AnalysisTable)analysisTree.SelectedNode.UserData).Name);
			} else {
				builder.Length -= 3;
			}

			return builder.ToString();
		}

		#endregion

		#region New UI Events

		/// <summary>
		/// Owner-draws the combo. The edit area shows the whole path after an icon, and drop-down
		/// rows are indented one item height per depth so the list reads like a tree. With an item
		/// height of 16, fragment 1 starts 17 pixels in, and with two fragments the tables start 33
		/// pixels in. Text always starts 17 pixels right of its icon.
		/// </summary>
		private void summaryCombo_DrawItem(object sender, DrawItemEventArgs e) {
			object item = (e.Index == -1 ? null : summaryCombo.Items[e.Index]);
			e.DrawBackground();
			RectangleF rect = e.Bounds;
			using (StringFormat format = new StringFormat()) {
				format.LineAlignment = StringAlignment.Center;
				if (module.ActiveAnalysis == null || item == null) {
					// module off
					e.Graphics.DrawString(module.Localizer.GetString("NoActiveAnalysis"), summaryCombo.Font, SystemBrushes.GrayText, e.Bounds, format);
				} else if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit) {
					// draw big header
					string text = GetPathString(module.ActivePath);
					rect.X += 1;
					e.Graphics.DrawImage(Common.Icons.Toolbar.GetImage("PageGraph"), rect.X, rect.Y);
					rect.X += 17;
					e.Graphics.DrawString(text, summaryCombo.Font, SystemBrushes.WindowText, rect, format);
				} else {
					// drop-down list
					if (item is SyviNia.Common.AnalysisPathFragment) {
						// path items
						AnalysisPathFragment fragment = (AnalysisPathFragment)item;
						string text;
						// The first fragment shows its name. Later fragments show the summary they
						// were drilled from, followed by the drilled value in parentheses when one
						// field has one value, or a "multiple values" label otherwise.
						if (e.Index == 0) {
							text = fragment.Name;
						} else {
							text = fragment.View;
							if (fragment.Values.Values.Length == 1) {
								SyviNia.Common.Queries.FieldValues fieldValues = (FieldValues)fragment.Values.Values[0];
								text = string.Format("{0} ({1})", text, (fieldValues.Values.Length == 1 ? fragment.Name : module.Localizer.GetString("MultipleValues")));
							}
						}
						rect.X += (e.Index) * summaryCombo.ItemHeight + 1;
						e.Graphics.DrawImage(Common.Icons.Toolbar.GetImage("Folder"), rect.X, rect.Y);
						rect.X += 17;
						e.Graphics.DrawString(text, summaryCombo.Font, SystemBrushes.WindowText, rect, format);
					} else if (item is AnalysisTable) {
						// table items
						rect.X += (module.ActivePath.Fragments.Count) * summaryCombo.ItemHeight + 1;
						e.Graphics.DrawImage(Common.Icons.Toolbar.GetImage("PageGraph"), rect.X, rect.Y);
						rect.X += 17;
						e.Graphics.DrawString(((AnalysisTable)item).Name, summaryCombo.Font, SystemBrushes.WindowText, rect, format);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Choosing fragment k rebuilds the path from fragments 0 to k-1 and selects fragment k's
		/// summary at that level. For example, with three fragments, choosing the third goes to the
		/// first two and selects the summary it was drilled from. Choosing fragment 0 goes to the
		/// analysis root. Choosing a table keeps the active path and selects that table.
		/// </summary>
		private void summaryCombo_SelectionChangeCommitted(object sender, EventArgs e) {
			object item = summaryCombo.Items[summaryCombo.SelectedIndex];
			AnalysisPath path = null;
			string view = null;
			if (item is AnalysisPathFragment) {
				path = new AnalysisPath(module.ActiveAnalysis);
				for (int i = 0; i < summaryCombo.SelectedIndex; i++) {
					path.Add((AnalysisPathFragment)summaryCombo.Items[i]);
				}
				if (summaryCombo.SelectedIndex > 0) {
					view = ((AnalysisPathFragment)item).View;
				}
			} else if (item is AnalysisTable) {
				path = module.ActivePath;
				view = ((AnalysisTable)item).Name;
			}
			Navigate(path, view);
		}

		private void newAnalysisLink_TaskClicked(object sender, EventArgs e) {
			// A new analysis needs at least one storage.
			if (Analyzer.Storages.Count == 0) {
				MessageBox.Show(this.FindForm(), module.Localizer.GetString("ErrorNoStorages"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			} else {
				module.NewAnalysis();
			}
		}

		private void exportAllViewsLink_TaskClicked(object sender, EventArgs e) {
			// Both export links and the tree menu item share Export, which picks single or
			// all-table export from the selected node.
			Export();
		}

		private void exportViewLink_TaskClicked(object sender, EventArgs e) {
			Export();
		}

		private void exportToolStripMenuItem_Click(object sender, EventArgs e) {
			Export();
		}

		#region New Controls
		private void searchLink_TaskClicked(object sender, EventArgs e) {
			UpdateQuickFind();
		}

		private void searchClearLink_TaskClicked(object sender, EventArgs e) {
			findBox.Text = "";
			UpdateQuickFind();
		}

		private void upButton_Click(object sender, EventArgs e) {
			// The Up button is disabled at the top level by UpdateState, so a parent is expected
			// here.
			if (analysisTree.SelectedNode.Parent != null) {
				analysisTree.SelectedNode = analysisTree.SelectedNode.Parent;
			}
		}

		private void treeButton_Click(object sender, EventArgs e) {
			// Keeps the button state, the panel collapse and the saved "SummariesTree" option in
			// step.
			treeButton.Selected = !treeButton.Selected;
			treeSplit.Panel1Collapsed = !treeButton.Selected;
			Analyzer.Options.SetBoolean("SummariesTree", treeButton.Selected);
		}

		private void closeAnalysisLink_TaskClicked(object sender, EventArgs e) {
			TreeViewNode current = analysisTree.SelectedNode;
			if (current != null) {
				// Climbs to the top-level analysis node, whose parent is the invisible root,
				// removes it from the tree and selects the first analysis left.
				while (!current.Parent.IsRoot) {
					current = current.Parent;
				}
				analysisTree.Nodes.Remove(current);
				if (analysisTree.Nodes.Count > 0) {
					analysisTree.SelectedNode = analysisTree.Nodes[0];
				}
			}
		}

		private void closeAllAnalysesLink_TaskClicked(object sender, EventArgs e) {
			// Removes every analysis node from the tree.
			analysisTree.Nodes.Clear();
		}
		#endregion

		#region Analysis Menu Handling
		/// <summary>
		/// Presets the resolve dialog from the active analysis: its storage locations, its schema
		/// and its aliases. With the alias group showing, the matching aliases are offered in
		/// reverse order of discovery. Otherwise a default binding is made from the first key
		/// expression and display name. The target alias is the applied alias or the dialog's
		/// default name. Without an active analysis the dialog opens unset. The task runs only if
		/// the dialog is confirmed.
		/// </summary>
		private void resolveIPsLink_TaskClicked(object sender, EventArgs e) {
			ResolveIPsWizalog dialog = new ResolveIPsWizalog();
			ResolveIPsTask ips = new ResolveIPsTask();
			dialog.Filters = ips.Filters;
			if (module.ActiveAnalysis != null) {
				Storage[] storages = Analyzer.Storages.GetByGuid(module.ActiveAnalysis.Storages);
				if (!CheckStorages(storages)) {
					return;
				}
				string[] results = new string[storages.Length];
				for (int i = 0; i < storages.Length; i++) {
					results[i] = storages[i].Location;
				}
				dialog.SelectedLocations = results;
				dialog.SelectedSchemas = new Type[] { module.ActiveAnalysis.Schema };
				if (module.ActiveView != null) {
					if (aliasesGroup.Visible) {
						ArrayList aliasList = new ArrayList();
						Type schema = module.ActiveAnalysis.Schema;
						foreach (string summaryName in module.GetKeyDisplayNames()) {
							foreach (string key in module.GetKeyExpressions()) {
								aliasList.AddRange(Analyzer.Aliases.FindForSummary(schema, summaryName, key));
							}
						}
						List<SyviNia.Common.Alias> bindList = new List<SyviNia.Common.Alias>();
						for (int i = aliasList.Count-1; i > -1; i--) {
							bindList.Add((Alias)aliasList[i]);
						}
						dialog.SetAliases(bindList.ToArray());
					} else {
						SyviNia.Common.AliasBinding binding = new AliasBinding(SyviNia.Common.DisplayNameAttribute.GetSchemaName(module.ActiveAnalysis.Schema), module.GetKeyExpressions()[0], module.GetKeyDisplayNames()[0]);
						dialog.DefaultAlias(binding);
						UpdateAliases();
					}
					if (module.ActiveView.Table is AliasedQueryDataTable) {
						dialog.TargetAlias = ((AliasedQueryDataTable)module.ActiveView.Table).Alias;
					} else {
						dialog.TargetAlias = dialog.GetDefaultName();
					}
				}
			}
			if (dialog.Execute()) {
				ips.Storages = dialog.SelectedLocations;
				ips.Schemas = dialog.SelectedSchemas;
				ips.TargetAlias = dialog.TargetAlias;
				Analyzer.TaskManager.Run(ips);
			}
		}
		#endregion

		#region New Access Buttons
		/// <summary>
		/// Rebuilds the last analysis's storage list, keeping only locations with at least one
		/// non-empty table whose origin type is the schema or derives from it. A storage holding
		/// only empty or unrelated tables drops out, and each location is listed once.
		/// </summary>
		private void RemoveUselessStorages() {
			Storage[] source = Analyzer.Settings.LastAnalysis.Storages.OpenAll();
			Analyzer.Settings.LastAnalysis.Storages.Clear();
			foreach (Storage item in source) {
				foreach (Table table in item.GetTables(false)) {
					if (table.Records > 0) {
						if (table.OriginType.IsSubclassOf(Analyzer.Settings.LastAnalysis.Schema) || table.OriginType.Equals(Analyzer.Settings.LastAnalysis.Schema)) {
							if (!Analyzer.Settings.LastAnalysis.Storages.Contains(item.Location)) {
								Analyzer.Settings.LastAnalysis.Storages.Add(item.Location);
							}
						}
					}
				}
			}
		}

		private void lastAnalysisLink_TaskClicked(object sender, EventArgs e) {
			if (Analyzer.Settings.LastAnalysis != null) {
				// Storages are pruned before the last analysis is rerun.
				RemoveUselessStorages();
				module.NewAnalysis(Analyzer.Settings.LastAnalysis);
			}
		}

		#endregion

		/// <summary>
		/// Suppresses the tool strip border so the breadcrumbs blend into the navigation panel.
		/// </summary>
		private class BreadCrumbRenderer : ToolStripSystemRenderer {
			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) {
			}
		}
    }
}
