using System;
using System.Windows.Forms;

namespace SyviNia.Analyzer.Classes.Modules
{
    public class ReportModuleForm : SyviNia.Analyzer.Display.ModuleForm
    {
#pragma warning disable 1591

        internal System.Windows.Forms.Panel panelEditors;
        internal System.Windows.Forms.Panel comparisonEditorPanel;
        internal System.Windows.Forms.ComboBox level4OrderBy;
        internal System.Windows.Forms.ComboBox level4Alias;
        internal System.Windows.Forms.ComboBox level4Summary;
        internal System.Windows.Forms.CheckBox level4CheckBox;
        internal System.Windows.Forms.ComboBox level3OrderBy;
        internal System.Windows.Forms.ComboBox level3Alias;
        internal System.Windows.Forms.ComboBox level3Summary;
        internal System.Windows.Forms.CheckBox level3CheckBox;
        internal System.Windows.Forms.ComboBox level2OrderBy;
        internal System.Windows.Forms.ComboBox level2Alias;
        internal System.Windows.Forms.ComboBox level2Summary;
        internal System.Windows.Forms.CheckBox level2CheckBox;
        internal System.Windows.Forms.StatusBar statusBar;
        internal System.Windows.Forms.ComboBox level1OrderBy;
        internal System.Windows.Forms.ComboBox level1Alias;
        internal System.Windows.Forms.ComboBox level1Summary;
        internal System.Windows.Forms.CheckBox level1CheckBox;
        internal System.Windows.Forms.Panel analysisEditorPanel;
        internal SyviNia.Controls.TreeView analysisTemplateView;
        internal System.Windows.Forms.Panel summaryEditorPanel;
        internal SyviNia.Controls.TreeView summaryEditorView;
        internal System.Windows.Forms.Panel trendEditorPanel;
        internal SyviNia.Controls.View trendEditorView;
        private System.Windows.Forms.StatusBarPanel statusBarPanel1;
        private System.Windows.Forms.StatusBarPanel statusBarPanel2;
        private System.Windows.Forms.StatusBarPanel statusBarPanel3;
        private System.Windows.Forms.StatusBarPanel statusBarPanel4;
        private System.Windows.Forms.StatusBarPanel statusBarPanel5;
        private SyviNia.Controls.ViewColumn templateColumn;
        private SyviNia.Controls.ViewColumn nodeColumn;
        private SyviNia.Controls.ViewColumn nodeColumn2;
        private SyviNia.Controls.ViewColumn queryColumn;
        private SyviNia.Controls.ViewColumn trendItemName;
        public System.Windows.Forms.ContextMenu reportsTreeContextMenu;
        private System.Windows.Forms.LinkLabel level1Filter;
        private System.Windows.Forms.LinkLabel level2Filter;
        private System.Windows.Forms.LinkLabel level3Filter;
        private System.Windows.Forms.LinkLabel level4Filter;
        private System.Windows.Forms.MenuItem newItem;
        private System.Windows.Forms.MenuItem deleteItem;
        private System.Windows.Forms.MenuItem openItem;
        private System.Windows.Forms.MenuItem saveItem;
        private System.Windows.Forms.MenuItem dupItem;
        public System.Windows.Forms.MenuItem editItem;
        private System.ComponentModel.IContainer components;

        internal SyviNia.Analyzer.Display.AnalyzerTaskPadGroup nodesGroup;
        internal SyviNia.Analyzer.Display.AnalyzerTaskPadGroup editorGroup;
        internal SyviNia.Analyzer.Display.AnalyzerTaskPadGroup reportsGroup;
        internal SyviNia.Analyzer.Display.AnalyzerTaskPadGroup templatesGroup;
        private SyviNia.Controls.TaskPadLink generateReportLink;
        private SyviNia.Controls.TaskPadLink duplicateTemplateLink;
        private SyviNia.Controls.TaskPadLink saveTemplateLink;
        private SyviNia.Controls.TaskPadLink openTemplateLink;
        private SyviNia.Controls.TaskPadLink deleteTemplateLink;
        private SyviNia.Controls.TaskPadLink editTemplateLink;
        private SyviNia.Controls.TaskPadLink newTemplateLink;
        private SyviNia.Controls.TaskPadLink deleteNodeLink;
        private SyviNia.Controls.TaskPadLink editNodeLink;
        private SyviNia.Controls.TaskPadLink newNodeLink;
        private SyviNia.Controls.TaskPadLink returnToReportsLink;
        private SyviNia.Controls.ViewColumn viewColumn1;
        private System.Windows.Forms.Panel templatesPanel;
        private System.Windows.Forms.Panel templateTabsPanel;
        private SyviNia.Controls.GelButton tabAnalysisButton;
        private SyviNia.Controls.GelButton tabTrendButton;
        private System.Windows.Forms.Panel templateSelectionPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private SyviNia.Controls.TaskPadLink templatePropertiesLink;
        private System.Windows.Forms.ContextMenuStrip templateContext;
        private System.Windows.Forms.ToolStripMenuItem editTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateTemplateToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip templateEditorContext;
        private System.Windows.Forms.ToolStripMenuItem newNodeItem;
        private System.Windows.Forms.ToolStripMenuItem editNodeItem;
        private System.Windows.Forms.ToolStripMenuItem deleteNodeItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem copyItem;
        private System.Windows.Forms.ToolStripMenuItem pasteItem;
        private System.Windows.Forms.Panel panel3;
        private SyviNia.Controls.GelButton tabComparisonButton;
#pragma warning restore 1591

        private System.Windows.Forms.Label level4ForEachLabel;
        private System.Windows.Forms.Label level3ForEachLabel;
        private System.Windows.Forms.Label level2ForEachLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem templatePropertiesMenu;
        private SyviNia.Controls.TaskPadLink propertiesLink;
        private System.Windows.Forms.Splitter reportManagerSplitter;
        private SyviNia.Controls.TaskPadLink saveThisTemplateLink;
        private System.Windows.Forms.SaveFileDialog saveTemplateDialog;
        private System.Windows.Forms.ToolStripMenuItem saveThisTemplateMenuItem;
        internal SyviNia.Analyzer.Display.AnalyzerTaskPadGroup detailsGroup;
        internal SyviNia.Library.HtmlRenderControl detailsHtml;
        private System.Windows.Forms.Panel panel4;
        internal SyviNia.Analyzer.Display.AnalyzerTaskPadGroup templatesViewGroup;
        private System.Windows.Forms.RadioButton viewDetailsRadio;
        private System.Windows.Forms.RadioButton viewTilesRadio;
        private System.Windows.Forms.RadioButton viewCollapsedTileRadio;
        private SyviNia.Controls.TaskPadLink toggleUnusableTemplatesLink;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private SyviNia.Controls.TaskPadLink SaveTemplateTETaskPadLink;
        private SyviNia.Controls.TaskPadLink editorGenerateReportLink;
        internal SyviNia.Controls.TaskPadLink collateReportLink;
        internal SyviNia.Controls.TaskPadLink publishReportLink;
        internal SyviNia.Controls.TaskPadLink editorPubishReportLink;
        internal System.Windows.Forms.Panel reportManagerPanel;
        internal SyviNia.Analyzer.Display.ReportManagerFrame reportManager;
        private SyviNia.Controls.ViewColumn trendItemDesc;
        private SyviNia.Library.Localizer localizer;
        private SyviNia.Analyzer.Display.ReportInterface analysisTemplates;
        private SyviNia.Analyzer.Display.ReportInterface trendTemplates;
        private SyviNia.Analyzer.Display.ReportInterface comparisonTemplates;
        private ReportModule module;
        private SyviNia.Common.Queries.Column[] comparisonAggregateColumns;
        private SyviNia.Common.Template editingTemplate;
        private View activeView;

        public ReportModuleForm()
        {
            this.InitializeComponent();

            this.localizer = Analyzer.GetLocalizer("ReportModuleForm");
            this.analysisTemplates = new SyviNia.Analyzer.Display.ReportInterface(localizer["AnalysisReports"],
                new SyviNia.Common.Template[0],
                SyviNia.Analyzer.Properties.Resources.ReportAnalysis32,
                null);
            this.analysisTemplates.Visible = false;
            this.analysisTemplates.ShowHeader = false;
            this.analysisTemplates.ContextMenuStrip = this.templateContext;
            this.analysisTemplates.TemplateRunClick += new SyviNia.Analyzer.Display.ReportInterfaceTemplateEventHandler(this.TemplateRunClick);
            this.analysisTemplates.TemplateEditClick += new SyviNia.Analyzer.Display.ReportInterfaceTemplateEventHandler(this.TemplateEditClick);
            this.analysisTemplates.DoubleClick += new EventHandler(this.TemplateDoubleClick);
            this.analysisTemplates.KeyDown += new KeyEventHandler(TemplateKeyDown);

            this.trendTemplates = new SyviNia.Analyzer.Display.ReportInterface(localizer["TrendReports"],
                new SyviNia.Common.Template[0], SyviNia.Analyzer.Properties.Resources.ReportTrend32,
                null);
            this.trendTemplates.Visible = false;
            this.trendTemplates.ShowHeader = false;
            this.trendTemplates.ContextMenuStrip = this.templateContext;
            this.trendTemplates.TemplateRunClick += new SyviNia.Analyzer.Display.ReportInterfaceTemplateEventHandler(this.TemplateRunClick);
            this.trendTemplates.TemplateEditClick += new SyviNia.Analyzer.Display.ReportInterfaceTemplateEventHandler(this.TemplateEditClick);
            this.trendTemplates.DoubleClick += new EventHandler(this.TemplateDoubleClick);
            this.trendTemplates.KeyDown += new KeyEventHandler(TemplateKeyDown);

            this.comparisonTemplates = new SyviNia.Analyzer.Display.ReportInterface(localizer["ComparisonReports"],
                new SyviNia.Common.Template[0], SyviNia.Analyzer.Properties.Resources.ReportComparison32,
                null);
            this.comparisonTemplates.Visible = false;
            this.comparisonTemplates.ShowHeader = false;
            this.comparisonTemplates.ContextMenuStrip = this.templateContext;
            this.comparisonTemplates.TemplateRunClick += new SyviNia.Analyzer.Display.ReportInterfaceTemplateEventHandler(this.TemplateRunClick);
            this.comparisonTemplates.TemplateEditClick += new SyviNia.Analyzer.Display.ReportInterfaceTemplateEventHandler(this.TemplateEditClick);
            this.comparisonTemplates.DoubleClick += new EventHandler(this.TemplateDoubleClick);
            this.comparisonTemplates.KeyDown += new KeyEventHandler(TemplateKeyDown);

            this.templateSelectionPanel.Controls.Add(this.trendTemplates);
            this.templateSelectionPanel.Controls.Add(this.analysisTemplates);
            this.templateSelectionPanel.Controls.Add(this.comparisonTemplates);

            this.ActiveView = View.Templates;
            this.TemplateView = SyviNia.Reports.TemplateType.Analysis;

            new SyviNia.Analyzer.Display.CollapsePanelHandler(
                "ReportManager",
                this.reportManager.Header,
                this.reportManagerPanel,
                this.reportManagerSplitter,
                250,
                false);

            switch ((SyviNia.Analyzer.Display.ReportViewMode)Analyzer.Options.GetInt32("ReportViewMode"))
            {
                case SyviNia.Analyzer.Display.ReportViewMode.Tiles:
                    this.viewTilesRadio.Checked = true;
                    break;
                case SyviNia.Analyzer.Display.ReportViewMode.DetailedList:
                    this.viewDetailsRadio.Checked = true;
                    break;
                case SyviNia.Analyzer.Display.ReportViewMode.CollapsedTiles:
                    this.viewCollapsedTileRadio.Checked = true;
                    break;
            }

        }

        /// <summary>
        /// Gets the analysis template view
        /// </summary>
        public SyviNia.Analyzer.Display.ReportInterface AnalysisTemplates
        {
            get { return this.analysisTemplates; }
        }

        /// <summary>
        /// Gets the trend analysis view
        /// </summary>
        public SyviNia.Analyzer.Display.ReportInterface TrendTemplates
        {
            get { return this.trendTemplates; }
        }

        /// <summary>
        /// Gets the comparison reports template view
        /// </summary>
        public SyviNia.Analyzer.Display.ReportInterface ComparisonTemplates
        {
            get { return this.comparisonTemplates; }
        }

        public ReportModuleForm(ReportModule module)
            : this()
        {
            this.module = module;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportModuleForm));
            System.Drawing.StringFormat stringFormat7 = new System.Drawing.StringFormat();
            this.templateColumn = new SyviNia.Controls.ViewColumn();
            this.reportsTreeContextMenu = new System.Windows.Forms.ContextMenu();
            this.newItem = new System.Windows.Forms.MenuItem();
            this.editItem = new System.Windows.Forms.MenuItem();
            this.deleteItem = new System.Windows.Forms.MenuItem();
            this.openItem = new System.Windows.Forms.MenuItem();
            this.saveItem = new System.Windows.Forms.MenuItem();
            this.dupItem = new System.Windows.Forms.MenuItem();
            this.panelEditors = new System.Windows.Forms.Panel();
            this.comparisonEditorPanel = new System.Windows.Forms.Panel();
            this.level4ForEachLabel = new System.Windows.Forms.Label();
            this.level3ForEachLabel = new System.Windows.Forms.Label();
            this.level2ForEachLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.level4Filter = new System.Windows.Forms.LinkLabel();
            this.level3Filter = new System.Windows.Forms.LinkLabel();
            this.level2Filter = new System.Windows.Forms.LinkLabel();
            this.level1Filter = new System.Windows.Forms.LinkLabel();
            this.level4OrderBy = new System.Windows.Forms.ComboBox();
            this.level4Alias = new System.Windows.Forms.ComboBox();
            this.level4Summary = new System.Windows.Forms.ComboBox();
            this.level4CheckBox = new System.Windows.Forms.CheckBox();
            this.level3OrderBy = new System.Windows.Forms.ComboBox();
            this.level3Alias = new System.Windows.Forms.ComboBox();
            this.level3Summary = new System.Windows.Forms.ComboBox();
            this.level3CheckBox = new System.Windows.Forms.CheckBox();
            this.level2OrderBy = new System.Windows.Forms.ComboBox();
            this.level2Alias = new System.Windows.Forms.ComboBox();
            this.level2Summary = new System.Windows.Forms.ComboBox();
            this.level2CheckBox = new System.Windows.Forms.CheckBox();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel4 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel5 = new System.Windows.Forms.StatusBarPanel();
            this.level1OrderBy = new System.Windows.Forms.ComboBox();
            this.level1Alias = new System.Windows.Forms.ComboBox();
            this.level1Summary = new System.Windows.Forms.ComboBox();
            this.level1CheckBox = new System.Windows.Forms.CheckBox();
            this.analysisEditorPanel = new System.Windows.Forms.Panel();
            this.analysisTemplateView = new SyviNia.Controls.TreeView();
            this.nodeColumn = new SyviNia.Controls.ViewColumn();
            this.templateEditorContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newNodeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editNodeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteNodeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trendEditorPanel = new System.Windows.Forms.Panel();
            this.trendEditorView = new SyviNia.Controls.View();
            this.trendItemName = new SyviNia.Controls.ViewColumn();
            this.trendItemDesc = new SyviNia.Controls.ViewColumn();
            this.summaryEditorPanel = new System.Windows.Forms.Panel();
            this.summaryEditorView = new SyviNia.Controls.TreeView();
            this.nodeColumn2 = new SyviNia.Controls.ViewColumn();
            this.queryColumn = new SyviNia.Controls.ViewColumn();
            this.templatesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.propertiesLink = new SyviNia.Controls.TaskPadLink();
            this.duplicateTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.saveThisTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.saveTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.openTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.deleteTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.editTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.newTemplateLink = new SyviNia.Controls.TaskPadLink();
            this.reportsGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.collateReportLink = new SyviNia.Controls.TaskPadLink();
            this.publishReportLink = new SyviNia.Controls.TaskPadLink();
            this.generateReportLink = new SyviNia.Controls.TaskPadLink();
            this.editorGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.editorPubishReportLink = new SyviNia.Controls.TaskPadLink();
            this.editorGenerateReportLink = new SyviNia.Controls.TaskPadLink();
            this.SaveTemplateTETaskPadLink = new SyviNia.Controls.TaskPadLink();
            this.templatePropertiesLink = new SyviNia.Controls.TaskPadLink();
            this.returnToReportsLink = new SyviNia.Controls.TaskPadLink();
            this.nodesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.deleteNodeLink = new SyviNia.Controls.TaskPadLink();
            this.editNodeLink = new SyviNia.Controls.TaskPadLink();
            this.newNodeLink = new SyviNia.Controls.TaskPadLink();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.templatesPanel = new System.Windows.Forms.Panel();
            this.templateSelectionPanel = new System.Windows.Forms.Panel();
            this.templateTabsPanel = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabComparisonButton = new SyviNia.Controls.GelButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabTrendButton = new SyviNia.Controls.GelButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabAnalysisButton = new SyviNia.Controls.GelButton();
            this.templateContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveThisTemplateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.templatePropertiesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.reportManagerSplitter = new System.Windows.Forms.Splitter();
            this.saveTemplateDialog = new System.Windows.Forms.SaveFileDialog();
            this.detailsGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.panel4 = new System.Windows.Forms.Panel();
            this.detailsHtml = new SyviNia.Library.HtmlRenderControl();
            this.templatesViewGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.toggleUnusableTemplatesLink = new SyviNia.Controls.TaskPadLink();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.viewDetailsRadio = new System.Windows.Forms.RadioButton();
            this.viewCollapsedTileRadio = new System.Windows.Forms.RadioButton();
            this.viewTilesRadio = new System.Windows.Forms.RadioButton();
            this.reportManagerPanel = new System.Windows.Forms.Panel();
            this.reportManager = new SyviNia.Analyzer.Display.ReportManagerFrame();
            this.moduleControls.SuspendLayout();
            this.dockTaskPad.SuspendLayout();
            this.panelEditors.SuspendLayout();
            this.comparisonEditorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).BeginInit();
            this.analysisEditorPanel.SuspendLayout();
            this.templateEditorContext.SuspendLayout();
            this.trendEditorPanel.SuspendLayout();
            this.summaryEditorPanel.SuspendLayout();
            this.templatesGroup.SuspendLayout();
            this.reportsGroup.SuspendLayout();
            this.editorGroup.SuspendLayout();
            this.nodesGroup.SuspendLayout();
            this.templatesPanel.SuspendLayout();
            this.templateTabsPanel.SuspendLayout();
            this.templateContext.SuspendLayout();
            this.detailsGroup.SuspendLayout();
            this.templatesViewGroup.SuspendLayout();
            this.panel5.SuspendLayout();
            this.reportManagerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleControls
            // 
            this.moduleControls.Controls.Add(this.reportManagerSplitter);
            this.moduleControls.Controls.Add(this.templatesPanel);
            this.moduleControls.Controls.Add(this.panelEditors);
            this.moduleControls.Controls.Add(this.reportManagerPanel);
            this.moduleControls.Size = new System.Drawing.Size(760, 634);
            // 
            // dockTaskPad
            // 
            this.dockTaskPad.Controls.Add(this.detailsGroup);
            this.dockTaskPad.Controls.Add(this.nodesGroup);
            this.dockTaskPad.Controls.Add(this.editorGroup);
            this.dockTaskPad.Controls.Add(this.reportsGroup);
            this.dockTaskPad.Controls.Add(this.templatesViewGroup);
            this.dockTaskPad.Controls.Add(this.templatesGroup);
            this.dockTaskPad.Size = new System.Drawing.Size(200, 634);
            // 
            // templateColumn
            // 
            this.templateColumn.FillWidth = true;
            this.templateColumn.ID = "Template";
            this.templateColumn.Text = "Template";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.templateColumn.TextFormat = stringFormat1;
            this.templateColumn.Width = 199;
            // 
            // reportsTreeContextMenu
            // 
            this.reportsTreeContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newItem,
            this.editItem,
            this.deleteItem,
            this.openItem,
            this.saveItem,
            this.dupItem});
            this.reportsTreeContextMenu.Popup += new System.EventHandler(this.reportsTreeContextMenu_Popup);
            // 
            // newItem
            // 
            this.newItem.Index = 0;
            this.newItem.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.newItem.Text = "&New";
            this.newItem.Click += new System.EventHandler(this.newItem_Click);
            // 
            // editItem
            // 
            this.editItem.Index = 1;
            this.editItem.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.editItem.Text = "&Edit";
            this.editItem.Click += new System.EventHandler(this.editTemplateLink_TaskClicked);
            // 
            // deleteItem
            // 
            this.deleteItem.Index = 2;
            this.deleteItem.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.deleteItem.Text = "&Delete";
            this.deleteItem.Click += new System.EventHandler(this.deleteItem_Click);
            // 
            // openItem
            // 
            this.openItem.Index = 3;
            this.openItem.Text = "&Open";
            this.openItem.Click += new System.EventHandler(this.openItem_Click);
            // 
            // saveItem
            // 
            this.saveItem.Index = 4;
            this.saveItem.Text = "&Save";
            this.saveItem.Click += new System.EventHandler(this.saveItem_Click);
            // 
            // dupItem
            // 
            this.dupItem.Index = 5;
            this.dupItem.Text = "&Duplicate";
            this.dupItem.Click += new System.EventHandler(this.dupItem_Click);
            // 
            // panelEditors
            // 
            this.panelEditors.Controls.Add(this.comparisonEditorPanel);
            this.panelEditors.Controls.Add(this.analysisEditorPanel);
            this.panelEditors.Controls.Add(this.trendEditorPanel);
            this.panelEditors.Controls.Add(this.summaryEditorPanel);
            this.panelEditors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEditors.Location = new System.Drawing.Point(0, 0);
            this.panelEditors.Name = "panelEditors";
            this.panelEditors.Padding = new System.Windows.Forms.Padding(1);
            this.panelEditors.Size = new System.Drawing.Size(760, 423);
            this.panelEditors.TabIndex = 21;
            // 
            // comparisonEditorPanel
            // 
            this.comparisonEditorPanel.AutoScroll = true;
            this.comparisonEditorPanel.BackColor = System.Drawing.SystemColors.Window;
            this.comparisonEditorPanel.Controls.Add(this.level4ForEachLabel);
            this.comparisonEditorPanel.Controls.Add(this.level3ForEachLabel);
            this.comparisonEditorPanel.Controls.Add(this.level2ForEachLabel);
            this.comparisonEditorPanel.Controls.Add(this.label1);
            this.comparisonEditorPanel.Controls.Add(this.level4Filter);
            this.comparisonEditorPanel.Controls.Add(this.level3Filter);
            this.comparisonEditorPanel.Controls.Add(this.level2Filter);
            this.comparisonEditorPanel.Controls.Add(this.level1Filter);
            this.comparisonEditorPanel.Controls.Add(this.level4OrderBy);
            this.comparisonEditorPanel.Controls.Add(this.level4Alias);
            this.comparisonEditorPanel.Controls.Add(this.level4Summary);
            this.comparisonEditorPanel.Controls.Add(this.level4CheckBox);
            this.comparisonEditorPanel.Controls.Add(this.level3OrderBy);
            this.comparisonEditorPanel.Controls.Add(this.level3Alias);
            this.comparisonEditorPanel.Controls.Add(this.level3Summary);
            this.comparisonEditorPanel.Controls.Add(this.level3CheckBox);
            this.comparisonEditorPanel.Controls.Add(this.level2OrderBy);
            this.comparisonEditorPanel.Controls.Add(this.level2Alias);
            this.comparisonEditorPanel.Controls.Add(this.level2Summary);
            this.comparisonEditorPanel.Controls.Add(this.level2CheckBox);
            this.comparisonEditorPanel.Controls.Add(this.statusBar);
            this.comparisonEditorPanel.Controls.Add(this.level1OrderBy);
            this.comparisonEditorPanel.Controls.Add(this.level1Alias);
            this.comparisonEditorPanel.Controls.Add(this.level1Summary);
            this.comparisonEditorPanel.Controls.Add(this.level1CheckBox);
            this.comparisonEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comparisonEditorPanel.Location = new System.Drawing.Point(1, 1);
            this.comparisonEditorPanel.Name = "comparisonEditorPanel";
            this.comparisonEditorPanel.Size = new System.Drawing.Size(758, 421);
            this.comparisonEditorPanel.TabIndex = 11;
            this.comparisonEditorPanel.Visible = false;
            // 
            // level4ForEachLabel
            // 
            this.level4ForEachLabel.Location = new System.Drawing.Point(48, 176);
            this.level4ForEachLabel.Name = "level4ForEachLabel";
            this.level4ForEachLabel.Size = new System.Drawing.Size(472, 21);
            this.level4ForEachLabel.TabIndex = 42;
            this.level4ForEachLabel.Text = "for each ... show:";
            this.level4ForEachLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // level3ForEachLabel
            // 
            this.level3ForEachLabel.Location = new System.Drawing.Point(48, 128);
            this.level3ForEachLabel.Name = "level3ForEachLabel";
            this.level3ForEachLabel.Size = new System.Drawing.Size(472, 21);
            this.level3ForEachLabel.TabIndex = 42;
            this.level3ForEachLabel.Text = "for each ... show:";
            this.level3ForEachLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // level2ForEachLabel
            // 
            this.level2ForEachLabel.Location = new System.Drawing.Point(48, 80);
            this.level2ForEachLabel.Name = "level2ForEachLabel";
            this.level2ForEachLabel.Size = new System.Drawing.Size(472, 21);
            this.level2ForEachLabel.TabIndex = 42;
            this.level2ForEachLabel.Text = "for each ... show:";
            this.level2ForEachLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(48, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(472, 21);
            this.label1.TabIndex = 41;
            this.label1.Text = "Show:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // level4Filter
            // 
            this.level4Filter.Location = new System.Drawing.Point(304, 200);
            this.level4Filter.Name = "level4Filter";
            this.level4Filter.Size = new System.Drawing.Size(80, 21);
            this.level4Filter.TabIndex = 40;
            this.level4Filter.TabStop = true;
            this.level4Filter.Text = "Apply Filter";
            this.level4Filter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.level4Filter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.level4Filter_LinkClicked);
            // 
            // level3Filter
            // 
            this.level3Filter.Location = new System.Drawing.Point(304, 152);
            this.level3Filter.Name = "level3Filter";
            this.level3Filter.Size = new System.Drawing.Size(80, 21);
            this.level3Filter.TabIndex = 39;
            this.level3Filter.TabStop = true;
            this.level3Filter.Text = "Apply Filter";
            this.level3Filter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.level3Filter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.level3Filter_LinkClicked);
            // 
            // level2Filter
            // 
            this.level2Filter.Location = new System.Drawing.Point(304, 104);
            this.level2Filter.Name = "level2Filter";
            this.level2Filter.Size = new System.Drawing.Size(80, 21);
            this.level2Filter.TabIndex = 38;
            this.level2Filter.TabStop = true;
            this.level2Filter.Text = "Apply Filter";
            this.level2Filter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.level2Filter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.level2Filter_LinkClicked);
            // 
            // level1Filter
            // 
            this.level1Filter.Location = new System.Drawing.Point(304, 56);
            this.level1Filter.Name = "level1Filter";
            this.level1Filter.Size = new System.Drawing.Size(80, 21);
            this.level1Filter.TabIndex = 37;
            this.level1Filter.TabStop = true;
            this.level1Filter.Text = "Apply Filter";
            this.level1Filter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.level1Filter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.level1Filter_LinkClicked);
            // 
            // level4OrderBy
            // 
            this.level4OrderBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level4OrderBy.Enabled = false;
            this.level4OrderBy.Location = new System.Drawing.Point(392, 200);
            this.level4OrderBy.MaxDropDownItems = 20;
            this.level4OrderBy.Name = "level4OrderBy";
            this.level4OrderBy.Size = new System.Drawing.Size(121, 21);
            this.level4OrderBy.TabIndex = 36;
            this.level4OrderBy.SelectedIndexChanged += new System.EventHandler(this.level4OrderBy_SelectedIndexChanged);
            // 
            // level4Alias
            // 
            this.level4Alias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level4Alias.Enabled = false;
            this.level4Alias.Location = new System.Drawing.Point(176, 200);
            this.level4Alias.MaxDropDownItems = 20;
            this.level4Alias.Name = "level4Alias";
            this.level4Alias.Size = new System.Drawing.Size(121, 21);
            this.level4Alias.TabIndex = 35;
            this.level4Alias.SelectedIndexChanged += new System.EventHandler(this.level4Alias_SelectedIndexChanged);
            // 
            // level4Summary
            // 
            this.level4Summary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level4Summary.Enabled = false;
            this.level4Summary.Location = new System.Drawing.Point(48, 200);
            this.level4Summary.MaxDropDownItems = 20;
            this.level4Summary.Name = "level4Summary";
            this.level4Summary.Size = new System.Drawing.Size(121, 21);
            this.level4Summary.TabIndex = 34;
            this.level4Summary.SelectedIndexChanged += new System.EventHandler(this.level4Summary_SelectedIndexChanged);
            // 
            // level4CheckBox
            // 
            this.level4CheckBox.Enabled = false;
            this.level4CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.level4CheckBox.Location = new System.Drawing.Point(8, 176);
            this.level4CheckBox.Name = "level4CheckBox";
            this.level4CheckBox.Size = new System.Drawing.Size(40, 21);
            this.level4CheckBox.TabIndex = 33;
            this.level4CheckBox.Text = "4";
            this.level4CheckBox.CheckStateChanged += new System.EventHandler(this.level4CheckBox_CheckStateChanged);
            // 
            // level3OrderBy
            // 
            this.level3OrderBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level3OrderBy.Enabled = false;
            this.level3OrderBy.Location = new System.Drawing.Point(392, 152);
            this.level3OrderBy.MaxDropDownItems = 20;
            this.level3OrderBy.Name = "level3OrderBy";
            this.level3OrderBy.Size = new System.Drawing.Size(121, 21);
            this.level3OrderBy.TabIndex = 30;
            this.level3OrderBy.SelectedIndexChanged += new System.EventHandler(this.level3OrderBy_SelectedIndexChanged);
            // 
            // level3Alias
            // 
            this.level3Alias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level3Alias.Enabled = false;
            this.level3Alias.Location = new System.Drawing.Point(176, 152);
            this.level3Alias.MaxDropDownItems = 20;
            this.level3Alias.Name = "level3Alias";
            this.level3Alias.Size = new System.Drawing.Size(121, 21);
            this.level3Alias.TabIndex = 29;
            this.level3Alias.SelectedIndexChanged += new System.EventHandler(this.level3Alias_SelectedIndexChanged);
            // 
            // level3Summary
            // 
            this.level3Summary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level3Summary.Enabled = false;
            this.level3Summary.Location = new System.Drawing.Point(48, 152);
            this.level3Summary.MaxDropDownItems = 20;
            this.level3Summary.Name = "level3Summary";
            this.level3Summary.Size = new System.Drawing.Size(121, 21);
            this.level3Summary.TabIndex = 28;
            this.level3Summary.SelectedIndexChanged += new System.EventHandler(this.level3Summary_SelectedIndexChanged);
            // 
            // level3CheckBox
            // 
            this.level3CheckBox.Enabled = false;
            this.level3CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.level3CheckBox.Location = new System.Drawing.Point(8, 128);
            this.level3CheckBox.Name = "level3CheckBox";
            this.level3CheckBox.Size = new System.Drawing.Size(40, 21);
            this.level3CheckBox.TabIndex = 27;
            this.level3CheckBox.Text = "3";
            this.level3CheckBox.CheckStateChanged += new System.EventHandler(this.level3CheckBox_CheckStateChanged);
            // 
            // level2OrderBy
            // 
            this.level2OrderBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level2OrderBy.Enabled = false;
            this.level2OrderBy.Location = new System.Drawing.Point(392, 104);
            this.level2OrderBy.MaxDropDownItems = 20;
            this.level2OrderBy.Name = "level2OrderBy";
            this.level2OrderBy.Size = new System.Drawing.Size(121, 21);
            this.level2OrderBy.TabIndex = 24;
            this.level2OrderBy.SelectedIndexChanged += new System.EventHandler(this.level2OrderBy_SelectedIndexChanged);
            // 
            // level2Alias
            // 
            this.level2Alias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level2Alias.Enabled = false;
            this.level2Alias.Location = new System.Drawing.Point(176, 104);
            this.level2Alias.MaxDropDownItems = 20;
            this.level2Alias.Name = "level2Alias";
            this.level2Alias.Size = new System.Drawing.Size(121, 21);
            this.level2Alias.TabIndex = 23;
            this.level2Alias.SelectedIndexChanged += new System.EventHandler(this.level2Alias_SelectedIndexChanged);
            // 
            // level2Summary
            // 
            this.level2Summary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level2Summary.Enabled = false;
            this.level2Summary.Location = new System.Drawing.Point(48, 104);
            this.level2Summary.MaxDropDownItems = 20;
            this.level2Summary.Name = "level2Summary";
            this.level2Summary.Size = new System.Drawing.Size(121, 21);
            this.level2Summary.TabIndex = 22;
            this.level2Summary.SelectedIndexChanged += new System.EventHandler(this.level2Summary_SelectedIndexChanged);
            // 
            // level2CheckBox
            // 
            this.level2CheckBox.Enabled = false;
            this.level2CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.level2CheckBox.Location = new System.Drawing.Point(8, 80);
            this.level2CheckBox.Name = "level2CheckBox";
            this.level2CheckBox.Size = new System.Drawing.Size(40, 21);
            this.level2CheckBox.TabIndex = 21;
            this.level2CheckBox.Text = "2";
            this.level2CheckBox.CheckStateChanged += new System.EventHandler(this.level2CheckBox_CheckStateChanged);
            // 
            // statusBar
            // 
            this.statusBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusBar.Location = new System.Drawing.Point(0, 0);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel1,
            this.statusBarPanel2,
            this.statusBarPanel3,
            this.statusBarPanel4,
            this.statusBarPanel5});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(758, 24);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 20;
            this.statusBar.Text = "statusBar1";
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.Name = "statusBarPanel1";
            this.statusBarPanel1.Text = "Level";
            this.statusBarPanel1.Width = 46;
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Name = "statusBarPanel2";
            this.statusBarPanel2.Text = "Summary";
            this.statusBarPanel2.Width = 128;
            // 
            // statusBarPanel3
            // 
            this.statusBarPanel3.Name = "statusBarPanel3";
            this.statusBarPanel3.Text = "Alias";
            this.statusBarPanel3.Width = 128;
            // 
            // statusBarPanel4
            // 
            this.statusBarPanel4.Name = "statusBarPanel4";
            this.statusBarPanel4.Text = "Filter";
            this.statusBarPanel4.Width = 88;
            // 
            // statusBarPanel5
            // 
            this.statusBarPanel5.Name = "statusBarPanel5";
            this.statusBarPanel5.Text = "Order By";
            this.statusBarPanel5.Width = 128;
            // 
            // level1OrderBy
            // 
            this.level1OrderBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level1OrderBy.Enabled = false;
            this.level1OrderBy.Location = new System.Drawing.Point(392, 56);
            this.level1OrderBy.MaxDropDownItems = 20;
            this.level1OrderBy.Name = "level1OrderBy";
            this.level1OrderBy.Size = new System.Drawing.Size(121, 21);
            this.level1OrderBy.TabIndex = 17;
            this.level1OrderBy.SelectedIndexChanged += new System.EventHandler(this.level1OrderBy_SelectedIndexChanged);
            // 
            // level1Alias
            // 
            this.level1Alias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level1Alias.Enabled = false;
            this.level1Alias.Location = new System.Drawing.Point(176, 56);
            this.level1Alias.MaxDropDownItems = 20;
            this.level1Alias.Name = "level1Alias";
            this.level1Alias.Size = new System.Drawing.Size(121, 21);
            this.level1Alias.TabIndex = 16;
            this.level1Alias.SelectedIndexChanged += new System.EventHandler(this.level1Alias_SelectedIndexChanged);
            // 
            // level1Summary
            // 
            this.level1Summary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level1Summary.Enabled = false;
            this.level1Summary.Location = new System.Drawing.Point(48, 56);
            this.level1Summary.MaxDropDownItems = 20;
            this.level1Summary.Name = "level1Summary";
            this.level1Summary.Size = new System.Drawing.Size(121, 21);
            this.level1Summary.TabIndex = 15;
            this.level1Summary.SelectedIndexChanged += new System.EventHandler(this.level1Summary_SelectedIndexChanged);
            // 
            // level1CheckBox
            // 
            this.level1CheckBox.Enabled = false;
            this.level1CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.level1CheckBox.Location = new System.Drawing.Point(8, 32);
            this.level1CheckBox.Name = "level1CheckBox";
            this.level1CheckBox.Size = new System.Drawing.Size(40, 21);
            this.level1CheckBox.TabIndex = 14;
            this.level1CheckBox.Text = "1";
            this.level1CheckBox.CheckStateChanged += new System.EventHandler(this.level1CheckBox_CheckStateChanged);
            // 
            // analysisEditorPanel
            // 
            this.analysisEditorPanel.Controls.Add(this.analysisTemplateView);
            this.analysisEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analysisEditorPanel.Location = new System.Drawing.Point(1, 1);
            this.analysisEditorPanel.Name = "analysisEditorPanel";
            this.analysisEditorPanel.Size = new System.Drawing.Size(758, 421);
            this.analysisEditorPanel.TabIndex = 14;
            this.analysisEditorPanel.Visible = false;
            // 
            // analysisTemplateView
            // 
            this.analysisTemplateView.AllowDrop = true;
            this.analysisTemplateView.BackColor = System.Drawing.SystemColors.Window;
            this.analysisTemplateView.Changing = false;
            this.analysisTemplateView.Columns.Add(this.nodeColumn);
            this.analysisTemplateView.ContextMenuStrip = this.templateEditorContext;
            this.analysisTemplateView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analysisTemplateView.DoubleClickExpand = false;
            this.analysisTemplateView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.analysisTemplateView.Location = new System.Drawing.Point(0, 0);
            this.analysisTemplateView.Name = "analysisTemplateView";
            this.analysisTemplateView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.analysisTemplateView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.analysisTemplateView.SelectedIndex = -1;
            this.analysisTemplateView.SelectedNode = null;
            this.analysisTemplateView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.analysisTemplateView.ShowBorder = false;
            this.analysisTemplateView.Size = new System.Drawing.Size(758, 421);
            this.analysisTemplateView.TabIndex = 1;
            this.analysisTemplateView.DragDrop += new System.Windows.Forms.DragEventHandler(this.analysisTemplateView_DragDrop);
            this.analysisTemplateView.DragOver += new System.Windows.Forms.DragEventHandler(this.analysisTemplateView_DragOver);
            this.analysisTemplateView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.analysisTemplateView_KeyDown);
            this.analysisTemplateView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.analysisTemplateView_MouseUp);
            // 
            // nodeColumn
            // 
            this.nodeColumn.FillWidth = true;
            this.nodeColumn.ID = "Node";
            this.nodeColumn.Text = "Node";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.nodeColumn.TextFormat = stringFormat2;
            this.nodeColumn.Width = 757;
            // 
            // templateEditorContext
            // 
            this.templateEditorContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newNodeItem,
            this.editNodeItem,
            this.deleteNodeItem,
            this.toolStripMenuItem1,
            this.copyItem,
            this.pasteItem});
            this.templateEditorContext.Name = "analysisTemplateContext";
            this.templateEditorContext.Size = new System.Drawing.Size(138, 120);
            this.templateEditorContext.Opening += new System.ComponentModel.CancelEventHandler(this.analysisTemplateContext_Opening);
            // 
            // newNodeItem
            // 
            this.newNodeItem.Image = global::SyviNia.Analyzer.Properties.Resources.New;
            this.newNodeItem.Name = "newNodeItem";
            this.newNodeItem.Size = new System.Drawing.Size(137, 22);
            this.newNodeItem.Text = "&New node";
            this.newNodeItem.Click += new System.EventHandler(this.newNodeItem_Click);
            // 
            // editNodeItem
            // 
            this.editNodeItem.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editNodeItem.Name = "editNodeItem";
            this.editNodeItem.Size = new System.Drawing.Size(137, 22);
            this.editNodeItem.Text = "&Edit node";
            this.editNodeItem.Click += new System.EventHandler(this.editNodeItem_Click);
            // 
            // deleteNodeItem
            // 
            this.deleteNodeItem.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.deleteNodeItem.Name = "deleteNodeItem";
            this.deleteNodeItem.Size = new System.Drawing.Size(137, 22);
            this.deleteNodeItem.Text = "&Delete node";
            this.deleteNodeItem.Click += new System.EventHandler(this.deleteNodeItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(134, 6);
            // 
            // copyItem
            // 
            this.copyItem.Image = global::SyviNia.Analyzer.Properties.Resources.Copy;
            this.copyItem.Name = "copyItem";
            this.copyItem.Size = new System.Drawing.Size(137, 22);
            this.copyItem.Text = "C&opy";
            this.copyItem.Click += new System.EventHandler(this.copyItem_Click);
            // 
            // pasteItem
            // 
            this.pasteItem.Image = global::SyviNia.Analyzer.Properties.Resources.Paste;
            this.pasteItem.Name = "pasteItem";
            this.pasteItem.Size = new System.Drawing.Size(137, 22);
            this.pasteItem.Text = "&Paste";
            this.pasteItem.Click += new System.EventHandler(this.pasteItem_Click);
            // 
            // trendEditorPanel
            // 
            this.trendEditorPanel.Controls.Add(this.trendEditorView);
            this.trendEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trendEditorPanel.Location = new System.Drawing.Point(1, 1);
            this.trendEditorPanel.Name = "trendEditorPanel";
            this.trendEditorPanel.Size = new System.Drawing.Size(758, 421);
            this.trendEditorPanel.TabIndex = 12;
            this.trendEditorPanel.Visible = false;
            // 
            // trendEditorView
            // 
            this.trendEditorView.AllowDrop = true;
            this.trendEditorView.BackColor = System.Drawing.SystemColors.Window;
            this.trendEditorView.Columns.Add(this.trendItemName);
            this.trendEditorView.Columns.Add(this.trendItemDesc);
            this.trendEditorView.ContextMenuStrip = this.templateEditorContext;
            this.trendEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trendEditorView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.trendEditorView.Location = new System.Drawing.Point(0, 0);
            this.trendEditorView.Name = "trendEditorView";
            this.trendEditorView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.trendEditorView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.trendEditorView.SelectedIndex = -1;
            this.trendEditorView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.trendEditorView.ShowBorder = false;
            this.trendEditorView.Size = new System.Drawing.Size(758, 421);
            this.trendEditorView.TabIndex = 0;
            this.trendEditorView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.trendEditorView_NeedData);
            this.trendEditorView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.trendEditorView_SelectionChanged);
            this.trendEditorView.DragDrop += new System.Windows.Forms.DragEventHandler(this.trendEditorView_DragDrop);
            this.trendEditorView.DragOver += new System.Windows.Forms.DragEventHandler(this.trendEditorView_DragOver);
            this.trendEditorView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trendEditorView_KeyDown);
            // 
            // trendItemName
            // 
            this.trendItemName.ID = "Name";
            this.trendItemName.Text = "Name";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.trendItemName.TextFormat = stringFormat3;
            this.trendItemName.Width = 150;
            // 
            // trendItemDesc
            // 
            this.trendItemDesc.FillWidth = true;
            this.trendItemDesc.ID = "Description";
            this.trendItemDesc.Text = "Description";
            stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.trendItemDesc.TextFormat = stringFormat4;
            this.trendItemDesc.Width = 607;
            // 
            // summaryEditorPanel
            // 
            this.summaryEditorPanel.Controls.Add(this.summaryEditorView);
            this.summaryEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryEditorPanel.Location = new System.Drawing.Point(1, 1);
            this.summaryEditorPanel.Name = "summaryEditorPanel";
            this.summaryEditorPanel.Size = new System.Drawing.Size(758, 421);
            this.summaryEditorPanel.TabIndex = 13;
            this.summaryEditorPanel.Visible = false;
            // 
            // summaryEditorView
            // 
            this.summaryEditorView.BackColor = System.Drawing.SystemColors.Window;
            this.summaryEditorView.Changing = false;
            this.summaryEditorView.Columns.Add(this.nodeColumn2);
            this.summaryEditorView.Columns.Add(this.queryColumn);
            this.summaryEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryEditorView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.summaryEditorView.Location = new System.Drawing.Point(0, 0);
            this.summaryEditorView.Name = "summaryEditorView";
            this.summaryEditorView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.summaryEditorView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.summaryEditorView.SelectedIndex = -1;
            this.summaryEditorView.SelectedNode = null;
            this.summaryEditorView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.summaryEditorView.ShowBorder = false;
            this.summaryEditorView.Size = new System.Drawing.Size(758, 421);
            this.summaryEditorView.TabIndex = 1;
            // 
            // nodeColumn2
            // 
            this.nodeColumn2.ID = "Node";
            this.nodeColumn2.Text = "Node";
            stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.nodeColumn2.TextFormat = stringFormat5;
            this.nodeColumn2.Width = 180;
            // 
            // queryColumn
            // 
            this.queryColumn.ID = "Query";
            this.queryColumn.Text = "Query";
            stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.queryColumn.TextFormat = stringFormat6;
            this.queryColumn.Width = 300;
            // 
            // templatesGroup
            // 
            this.templatesGroup.AutoSize = true;
            this.templatesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.templatesGroup.Controls.Add(this.propertiesLink);
            this.templatesGroup.Controls.Add(this.duplicateTemplateLink);
            this.templatesGroup.Controls.Add(this.saveThisTemplateLink);
            this.templatesGroup.Controls.Add(this.saveTemplateLink);
            this.templatesGroup.Controls.Add(this.openTemplateLink);
            this.templatesGroup.Controls.Add(this.deleteTemplateLink);
            this.templatesGroup.Controls.Add(this.editTemplateLink);
            this.templatesGroup.Controls.Add(this.newTemplateLink);
            this.templatesGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.templatesGroup.Expanded = true;
            this.templatesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.templatesGroup.Location = new System.Drawing.Point(8, 8);
            this.templatesGroup.Name = "templatesGroup";
            this.templatesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.templatesGroup.Size = new System.Drawing.Size(167, 210);
            this.templatesGroup.TabIndex = 0;
            this.templatesGroup.Text = "Templates";
            // 
            // propertiesLink
            // 
            this.propertiesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.propertiesLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.propertiesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.propertiesLink.ID = "Properties";
            this.propertiesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.propertiesLink.Location = new System.Drawing.Point(12, 177);
            this.propertiesLink.Name = "propertiesLink";
            this.propertiesLink.Size = new System.Drawing.Size(143, 21);
            this.propertiesLink.TabIndex = 6;
            this.propertiesLink.Text = "Template Properties";
            this.propertiesLink.TaskClicked += new System.EventHandler(this.propertiesLink_TaskClicked);
            // 
            // duplicateTemplateLink
            // 
            this.duplicateTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.duplicateTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.duplicateTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.duplicateTemplateLink.ID = "Duplicate";
            this.duplicateTemplateLink.Image = global::SyviNia.Analyzer.Properties.Resources.Copy;
            this.duplicateTemplateLink.Location = new System.Drawing.Point(12, 156);
            this.duplicateTemplateLink.Name = "duplicateTemplateLink";
            this.duplicateTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.duplicateTemplateLink.TabIndex = 5;
            this.duplicateTemplateLink.Text = "Duplicate Template";
            this.duplicateTemplateLink.TaskClicked += new System.EventHandler(this.duplicateTemplateLink_TaskClicked);
            // 
            // saveThisTemplateLink
            // 
            this.saveThisTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.saveThisTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveThisTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.saveThisTemplateLink.ID = "SaveThisTemplate";
            this.saveThisTemplateLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.saveThisTemplateLink.Location = new System.Drawing.Point(12, 135);
            this.saveThisTemplateLink.Name = "saveThisTemplateLink";
            this.saveThisTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.saveThisTemplateLink.TabIndex = 8;
            this.saveThisTemplateLink.Text = "Save Selected Template";
            this.saveThisTemplateLink.TaskClicked += new System.EventHandler(this.saveThisTemplateLink_TaskClicked);
            // 
            // saveTemplateLink
            // 
            this.saveTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.saveTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.saveTemplateLink.ID = "SaveTemplate";
            this.saveTemplateLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.saveTemplateLink.Location = new System.Drawing.Point(12, 114);
            this.saveTemplateLink.Name = "saveTemplateLink";
            this.saveTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.saveTemplateLink.TabIndex = 4;
            this.saveTemplateLink.Text = "Save Templates";
            this.saveTemplateLink.TaskClicked += new System.EventHandler(this.saveTemplateLink_TaskClicked);
            // 
            // openTemplateLink
            // 
            this.openTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.openTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.openTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.openTemplateLink.ID = "OpenTemplate";
            this.openTemplateLink.Image = global::SyviNia.Analyzer.Properties.Resources.Open;
            this.openTemplateLink.Location = new System.Drawing.Point(12, 93);
            this.openTemplateLink.Name = "openTemplateLink";
            this.openTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.openTemplateLink.TabIndex = 3;
            this.openTemplateLink.Text = "Open Templates";
            this.openTemplateLink.TaskClicked += new System.EventHandler(this.openTemplateLink_TaskClicked);
            // 
            // deleteTemplateLink
            // 
            this.deleteTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.deleteTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.deleteTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.deleteTemplateLink.ID = "DeleteTemplate";
            this.deleteTemplateLink.Image = ((System.Drawing.Image)(resources.GetObject("deleteTemplateLink.Image")));
            this.deleteTemplateLink.Location = new System.Drawing.Point(12, 72);
            this.deleteTemplateLink.Name = "deleteTemplateLink";
            this.deleteTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.deleteTemplateLink.TabIndex = 2;
            this.deleteTemplateLink.Text = "Delete Template";
            this.deleteTemplateLink.TaskClicked += new System.EventHandler(this.deleteTemplateLink_TaskClicked);
            // 
            // editTemplateLink
            // 
            this.editTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editTemplateLink.ID = "EditTemplate";
            this.editTemplateLink.Image = ((System.Drawing.Image)(resources.GetObject("editTemplateLink.Image")));
            this.editTemplateLink.Location = new System.Drawing.Point(12, 51);
            this.editTemplateLink.Name = "editTemplateLink";
            this.editTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.editTemplateLink.TabIndex = 1;
            this.editTemplateLink.Text = "Edit Template";
            this.editTemplateLink.TaskClicked += new System.EventHandler(this.editTemplateLink_TaskClicked);
            // 
            // newTemplateLink
            // 
            this.newTemplateLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.newTemplateLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.newTemplateLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.newTemplateLink.ID = "NewTemplate";
            this.newTemplateLink.Image = ((System.Drawing.Image)(resources.GetObject("newTemplateLink.Image")));
            this.newTemplateLink.Location = new System.Drawing.Point(12, 30);
            this.newTemplateLink.Name = "newTemplateLink";
            this.newTemplateLink.Size = new System.Drawing.Size(143, 21);
            this.newTemplateLink.TabIndex = 0;
            this.newTemplateLink.Text = "New Template";
            this.newTemplateLink.TaskClicked += new System.EventHandler(this.newTemplateLink_TaskClicked);
            // 
            // reportsGroup
            // 
            this.reportsGroup.AutoSize = true;
            this.reportsGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.reportsGroup.Controls.Add(this.collateReportLink);
            this.reportsGroup.Controls.Add(this.publishReportLink);
            this.reportsGroup.Controls.Add(this.generateReportLink);
            this.reportsGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.reportsGroup.Expanded = true;
            this.reportsGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.reportsGroup.Location = new System.Drawing.Point(8, 351);
            this.reportsGroup.Name = "reportsGroup";
            this.reportsGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.reportsGroup.Size = new System.Drawing.Size(167, 105);
            this.reportsGroup.TabIndex = 1;
            this.reportsGroup.Text = "Reports";
            // 
            // collateReportLink
            // 
            this.collateReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.collateReportLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.collateReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.collateReportLink.ID = null;
            this.collateReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.ReportCollation;
            this.collateReportLink.Location = new System.Drawing.Point(12, 72);
            this.collateReportLink.Name = "collateReportLink";
            this.collateReportLink.Size = new System.Drawing.Size(143, 21);
            this.collateReportLink.TabIndex = 3;
            this.collateReportLink.Text = "Collate report";
            this.collateReportLink.TaskClicked += new System.EventHandler(this.collateReportLink_TaskClicked);
            // 
            // publishReportLink
            // 
            this.publishReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.publishReportLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.publishReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.publishReportLink.ID = null;
            this.publishReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.ReportPublish;
            this.publishReportLink.Location = new System.Drawing.Point(12, 51);
            this.publishReportLink.Name = "publishReportLink";
            this.publishReportLink.Size = new System.Drawing.Size(143, 21);
            this.publishReportLink.TabIndex = 2;
            this.publishReportLink.Text = "Publish report";
            this.publishReportLink.TaskClicked += new System.EventHandler(this.publishReportLink_TaskClicked);
            // 
            // generateReportLink
            // 
            this.generateReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.generateReportLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.generateReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.generateReportLink.ID = null;
            this.generateReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.Run;
            this.generateReportLink.Location = new System.Drawing.Point(12, 30);
            this.generateReportLink.Name = "generateReportLink";
            this.generateReportLink.Size = new System.Drawing.Size(143, 21);
            this.generateReportLink.TabIndex = 0;
            this.generateReportLink.Text = "Generate report";
            this.generateReportLink.TaskClicked += new System.EventHandler(this.generateReportLink_TaskClicked);
            // 
            // editorGroup
            // 
            this.editorGroup.AutoSize = true;
            this.editorGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editorGroup.Controls.Add(this.editorPubishReportLink);
            this.editorGroup.Controls.Add(this.editorGenerateReportLink);
            this.editorGroup.Controls.Add(this.SaveTemplateTETaskPadLink);
            this.editorGroup.Controls.Add(this.templatePropertiesLink);
            this.editorGroup.Controls.Add(this.returnToReportsLink);
            this.editorGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.editorGroup.Expanded = true;
            this.editorGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editorGroup.Location = new System.Drawing.Point(8, 456);
            this.editorGroup.Name = "editorGroup";
            this.editorGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.editorGroup.Size = new System.Drawing.Size(167, 147);
            this.editorGroup.TabIndex = 2;
            this.editorGroup.Text = "Template Editor";
            this.editorGroup.Visible = false;
            // 
            // editorPubishReportLink
            // 
            this.editorPubishReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editorPubishReportLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editorPubishReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editorPubishReportLink.ID = null;
            this.editorPubishReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.ReportPublish;
            this.editorPubishReportLink.Location = new System.Drawing.Point(12, 114);
            this.editorPubishReportLink.Name = "editorPubishReportLink";
            this.editorPubishReportLink.Size = new System.Drawing.Size(143, 21);
            this.editorPubishReportLink.TabIndex = 11;
            this.editorPubishReportLink.Text = "Publish report";
            this.editorPubishReportLink.TaskClicked += new System.EventHandler(this.publishReportLink_TaskClicked);
            // 
            // editorGenerateReportLink
            // 
            this.editorGenerateReportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editorGenerateReportLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editorGenerateReportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editorGenerateReportLink.ID = null;
            this.editorGenerateReportLink.Image = global::SyviNia.Analyzer.Properties.Resources.Run;
            this.editorGenerateReportLink.Location = new System.Drawing.Point(12, 93);
            this.editorGenerateReportLink.Name = "editorGenerateReportLink";
            this.editorGenerateReportLink.Size = new System.Drawing.Size(143, 21);
            this.editorGenerateReportLink.TabIndex = 10;
            this.editorGenerateReportLink.Text = "Generate report";
            this.editorGenerateReportLink.TaskClicked += new System.EventHandler(this.generateReportLink_TaskClicked);
            // 
            // SaveTemplateTETaskPadLink
            // 
            this.SaveTemplateTETaskPadLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SaveTemplateTETaskPadLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.SaveTemplateTETaskPadLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.SaveTemplateTETaskPadLink.ID = "SaveThisTemplate";
            this.SaveTemplateTETaskPadLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.SaveTemplateTETaskPadLink.Location = new System.Drawing.Point(12, 72);
            this.SaveTemplateTETaskPadLink.Name = "SaveTemplateTETaskPadLink";
            this.SaveTemplateTETaskPadLink.Size = new System.Drawing.Size(143, 21);
            this.SaveTemplateTETaskPadLink.TabIndex = 9;
            this.SaveTemplateTETaskPadLink.Text = "Save Template";
            this.SaveTemplateTETaskPadLink.TaskClicked += new System.EventHandler(this.saveThisTemplateLink_TaskClicked);
            // 
            // templatePropertiesLink
            // 
            this.templatePropertiesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.templatePropertiesLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.templatePropertiesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.templatePropertiesLink.ID = null;
            this.templatePropertiesLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.templatePropertiesLink.Location = new System.Drawing.Point(12, 51);
            this.templatePropertiesLink.Name = "templatePropertiesLink";
            this.templatePropertiesLink.Size = new System.Drawing.Size(143, 21);
            this.templatePropertiesLink.TabIndex = 1;
            this.templatePropertiesLink.Text = "Template Properties";
            this.templatePropertiesLink.TaskClicked += new System.EventHandler(this.templatePropertiesLink_TaskClicked);
            // 
            // returnToReportsLink
            // 
            this.returnToReportsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.returnToReportsLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.returnToReportsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.returnToReportsLink.ID = null;
            this.returnToReportsLink.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowLeft;
            this.returnToReportsLink.Location = new System.Drawing.Point(12, 30);
            this.returnToReportsLink.Name = "returnToReportsLink";
            this.returnToReportsLink.Size = new System.Drawing.Size(143, 21);
            this.returnToReportsLink.TabIndex = 0;
            this.returnToReportsLink.Text = "Return to Reports";
            this.returnToReportsLink.TaskClicked += new System.EventHandler(this.returnToReportsLink_TaskClicked);
            // 
            // nodesGroup
            // 
            this.nodesGroup.AutoSize = true;
            this.nodesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.nodesGroup.Controls.Add(this.deleteNodeLink);
            this.nodesGroup.Controls.Add(this.editNodeLink);
            this.nodesGroup.Controls.Add(this.newNodeLink);
            this.nodesGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.nodesGroup.Expanded = true;
            this.nodesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.nodesGroup.Location = new System.Drawing.Point(8, 603);
            this.nodesGroup.Name = "nodesGroup";
            this.nodesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.nodesGroup.Size = new System.Drawing.Size(167, 105);
            this.nodesGroup.TabIndex = 3;
            this.nodesGroup.Text = "Template Nodes";
            this.nodesGroup.Visible = false;
            // 
            // deleteNodeLink
            // 
            this.deleteNodeLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.deleteNodeLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.deleteNodeLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.deleteNodeLink.ID = "DeleteNode";
            this.deleteNodeLink.Image = ((System.Drawing.Image)(resources.GetObject("deleteNodeLink.Image")));
            this.deleteNodeLink.Location = new System.Drawing.Point(12, 72);
            this.deleteNodeLink.Name = "deleteNodeLink";
            this.deleteNodeLink.Size = new System.Drawing.Size(143, 21);
            this.deleteNodeLink.TabIndex = 2;
            this.deleteNodeLink.Text = "Delete node";
            this.deleteNodeLink.TaskClicked += new System.EventHandler(this.deleteNodeLink_TaskClicked);
            // 
            // editNodeLink
            // 
            this.editNodeLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editNodeLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editNodeLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editNodeLink.ID = "EditNode";
            this.editNodeLink.Image = ((System.Drawing.Image)(resources.GetObject("editNodeLink.Image")));
            this.editNodeLink.Location = new System.Drawing.Point(12, 51);
            this.editNodeLink.Name = "editNodeLink";
            this.editNodeLink.Size = new System.Drawing.Size(143, 21);
            this.editNodeLink.TabIndex = 1;
            this.editNodeLink.Text = "Edit node";
            this.editNodeLink.TaskClicked += new System.EventHandler(this.editNodeLink_TaskClicked);
            // 
            // newNodeLink
            // 
            this.newNodeLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.newNodeLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.newNodeLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.newNodeLink.ID = "NewNode";
            this.newNodeLink.Image = ((System.Drawing.Image)(resources.GetObject("newNodeLink.Image")));
            this.newNodeLink.Location = new System.Drawing.Point(12, 30);
            this.newNodeLink.Name = "newNodeLink";
            this.newNodeLink.Size = new System.Drawing.Size(143, 21);
            this.newNodeLink.TabIndex = 0;
            this.newNodeLink.Text = "New node";
            this.newNodeLink.TaskClicked += new System.EventHandler(this.newNodeLink_TaskClicked);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "ViewColumn";
            this.viewColumn1.Text = "ViewColumn";
            stringFormat7.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat7.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat7.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat7.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat7.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat7;
            this.viewColumn1.Width = 181;
            // 
            // templatesPanel
            // 
            this.templatesPanel.Controls.Add(this.templateSelectionPanel);
            this.templatesPanel.Controls.Add(this.templateTabsPanel);
            this.templatesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.templatesPanel.Location = new System.Drawing.Point(0, 0);
            this.templatesPanel.Name = "templatesPanel";
            this.templatesPanel.Size = new System.Drawing.Size(760, 423);
            this.templatesPanel.TabIndex = 23;
            // 
            // templateSelectionPanel
            // 
            this.templateSelectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.templateSelectionPanel.Location = new System.Drawing.Point(0, 36);
            this.templateSelectionPanel.Name = "templateSelectionPanel";
            this.templateSelectionPanel.Size = new System.Drawing.Size(760, 387);
            this.templateSelectionPanel.TabIndex = 1;
            this.templateSelectionPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.templateSelectionPanel_Scroll);
            this.templateSelectionPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.templateSelectionPanel_MouseDown);
            // 
            // templateTabsPanel
            // 
            this.templateTabsPanel.Controls.Add(this.panel3);
            this.templateTabsPanel.Controls.Add(this.tabComparisonButton);
            this.templateTabsPanel.Controls.Add(this.panel2);
            this.templateTabsPanel.Controls.Add(this.tabTrendButton);
            this.templateTabsPanel.Controls.Add(this.panel1);
            this.templateTabsPanel.Controls.Add(this.tabAnalysisButton);
            this.templateTabsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateTabsPanel.Location = new System.Drawing.Point(0, 0);
            this.templateTabsPanel.Name = "templateTabsPanel";
            this.templateTabsPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.templateTabsPanel.Size = new System.Drawing.Size(760, 36);
            this.templateTabsPanel.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(472, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(4, 32);
            this.panel3.TabIndex = 5;
            // 
            // tabComparisonButton
            // 
            this.tabComparisonButton.Color = System.Drawing.SystemColors.Control;
            this.tabComparisonButton.ColorDownBottom = System.Drawing.SystemColors.Control;
            this.tabComparisonButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
            this.tabComparisonButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
            this.tabComparisonButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
            this.tabComparisonButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
            this.tabComparisonButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
            this.tabComparisonButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
            this.tabComparisonButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
            this.tabComparisonButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
            this.tabComparisonButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
            this.tabComparisonButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
            this.tabComparisonButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
            this.tabComparisonButton.ConvexNotSelected = true;
            this.tabComparisonButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabComparisonButton.Image = global::SyviNia.Analyzer.Properties.Resources.ReportComparison24;
            this.tabComparisonButton.ImageIndex = 0;
            this.tabComparisonButton.ImageList = null;
            this.tabComparisonButton.Location = new System.Drawing.Point(316, 0);
            this.tabComparisonButton.Name = "tabComparisonButton";
            this.tabComparisonButton.SelectedStyle = SyviNia.Controls.GelButton.GelButtonSelectedStyle.Gel;
            this.tabComparisonButton.Size = new System.Drawing.Size(156, 32);
            this.tabComparisonButton.TabIndex = 4;
            this.tabComparisonButton.Text = "Comparison Reports";
            this.tabComparisonButton.Click += new System.EventHandler(this.tabComparisonButton_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(312, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(4, 32);
            this.panel2.TabIndex = 3;
            // 
            // tabTrendButton
            // 
            this.tabTrendButton.Color = System.Drawing.SystemColors.Control;
            this.tabTrendButton.ColorDownBottom = System.Drawing.SystemColors.Control;
            this.tabTrendButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
            this.tabTrendButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
            this.tabTrendButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
            this.tabTrendButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
            this.tabTrendButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
            this.tabTrendButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
            this.tabTrendButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
            this.tabTrendButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
            this.tabTrendButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
            this.tabTrendButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
            this.tabTrendButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
            this.tabTrendButton.ConvexNotSelected = true;
            this.tabTrendButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabTrendButton.Image = global::SyviNia.Analyzer.Properties.Resources.ReportTrend24;
            this.tabTrendButton.ImageIndex = 0;
            this.tabTrendButton.ImageList = null;
            this.tabTrendButton.Location = new System.Drawing.Point(156, 0);
            this.tabTrendButton.Name = "tabTrendButton";
            this.tabTrendButton.SelectedStyle = SyviNia.Controls.GelButton.GelButtonSelectedStyle.Gel;
            this.tabTrendButton.Size = new System.Drawing.Size(156, 32);
            this.tabTrendButton.TabIndex = 1;
            this.tabTrendButton.Text = "Trend Reports";
            this.tabTrendButton.Click += new System.EventHandler(this.tabTrendButton_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(152, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(4, 32);
            this.panel1.TabIndex = 2;
            // 
            // tabAnalysisButton
            // 
            this.tabAnalysisButton.Color = System.Drawing.SystemColors.Control;
            this.tabAnalysisButton.ColorDownBottom = System.Drawing.SystemColors.Control;
            this.tabAnalysisButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
            this.tabAnalysisButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
            this.tabAnalysisButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
            this.tabAnalysisButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
            this.tabAnalysisButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
            this.tabAnalysisButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
            this.tabAnalysisButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
            this.tabAnalysisButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
            this.tabAnalysisButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
            this.tabAnalysisButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
            this.tabAnalysisButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
            this.tabAnalysisButton.ConvexNotSelected = true;
            this.tabAnalysisButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabAnalysisButton.Image = global::SyviNia.Analyzer.Properties.Resources.ReportAnalysis24;
            this.tabAnalysisButton.ImageIndex = 0;
            this.tabAnalysisButton.ImageList = null;
            this.tabAnalysisButton.Location = new System.Drawing.Point(0, 0);
            this.tabAnalysisButton.Name = "tabAnalysisButton";
            this.tabAnalysisButton.SelectedStyle = SyviNia.Controls.GelButton.GelButtonSelectedStyle.Gel;
            this.tabAnalysisButton.Size = new System.Drawing.Size(152, 32);
            this.tabAnalysisButton.TabIndex = 0;
            this.tabAnalysisButton.Text = "Analysis Reports";
            this.tabAnalysisButton.Click += new System.EventHandler(this.tabAnalysisButton_Click);
            // 
            // templateContext
            // 
            this.templateContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTemplateToolStripMenuItem,
            this.deleteTemplateToolStripMenuItem,
            this.openTemplateToolStripMenuItem,
            this.saveTemplateToolStripMenuItem,
            this.saveThisTemplateMenuItem,
            this.duplicateTemplateToolStripMenuItem,
            this.toolStripMenuItem2,
            this.templatePropertiesMenu});
            this.templateContext.Name = "templateContext";
            this.templateContext.Size = new System.Drawing.Size(178, 164);
            this.templateContext.Opening += new System.ComponentModel.CancelEventHandler(this.templateContext_Opening);
            // 
            // editTemplateToolStripMenuItem
            // 
            this.editTemplateToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editTemplateToolStripMenuItem.Name = "editTemplateToolStripMenuItem";
            this.editTemplateToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.editTemplateToolStripMenuItem.Text = "&Edit Template";
            this.editTemplateToolStripMenuItem.Click += new System.EventHandler(this.editTemplateLink_TaskClicked);
            // 
            // deleteTemplateToolStripMenuItem
            // 
            this.deleteTemplateToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.deleteTemplateToolStripMenuItem.Name = "deleteTemplateToolStripMenuItem";
            this.deleteTemplateToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.deleteTemplateToolStripMenuItem.Text = "&Delete Template";
            this.deleteTemplateToolStripMenuItem.Click += new System.EventHandler(this.deleteTemplateLink_TaskClicked);
            // 
            // openTemplateToolStripMenuItem
            // 
            this.openTemplateToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Open;
            this.openTemplateToolStripMenuItem.Name = "openTemplateToolStripMenuItem";
            this.openTemplateToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.openTemplateToolStripMenuItem.Text = "&Open Templates";
            this.openTemplateToolStripMenuItem.Click += new System.EventHandler(this.openTemplateLink_TaskClicked);
            // 
            // saveTemplateToolStripMenuItem
            // 
            this.saveTemplateToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.saveTemplateToolStripMenuItem.Name = "saveTemplateToolStripMenuItem";
            this.saveTemplateToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.saveTemplateToolStripMenuItem.Text = "&Save Templates";
            this.saveTemplateToolStripMenuItem.Click += new System.EventHandler(this.saveTemplateLink_TaskClicked);
            // 
            // saveThisTemplateMenuItem
            // 
            this.saveThisTemplateMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.saveThisTemplateMenuItem.Name = "saveThisTemplateMenuItem";
            this.saveThisTemplateMenuItem.Size = new System.Drawing.Size(177, 22);
            this.saveThisTemplateMenuItem.Text = "Save &this Template";
            this.saveThisTemplateMenuItem.Click += new System.EventHandler(this.saveThisTemplateLink_TaskClicked);
            // 
            // duplicateTemplateToolStripMenuItem
            // 
            this.duplicateTemplateToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Copy;
            this.duplicateTemplateToolStripMenuItem.Name = "duplicateTemplateToolStripMenuItem";
            this.duplicateTemplateToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.duplicateTemplateToolStripMenuItem.Text = "&Duplicate Template";
            this.duplicateTemplateToolStripMenuItem.Click += new System.EventHandler(this.duplicateTemplateLink_TaskClicked);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(174, 6);
            // 
            // templatePropertiesMenu
            // 
            this.templatePropertiesMenu.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.templatePropertiesMenu.Name = "templatePropertiesMenu";
            this.templatePropertiesMenu.Size = new System.Drawing.Size(177, 22);
            this.templatePropertiesMenu.Text = "P&roperties";
            this.templatePropertiesMenu.Click += new System.EventHandler(this.templatePropertiesMenu_Click);
            // 
            // reportManagerSplitter
            // 
            this.reportManagerSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.reportManagerSplitter.Location = new System.Drawing.Point(0, 420);
            this.reportManagerSplitter.Name = "reportManagerSplitter";
            this.reportManagerSplitter.Size = new System.Drawing.Size(760, 3);
            this.reportManagerSplitter.TabIndex = 24;
            this.reportManagerSplitter.TabStop = false;
            // 
            // detailsGroup
            // 
            this.detailsGroup.AutoSize = true;
            this.detailsGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.detailsGroup.Controls.Add(this.panel4);
            this.detailsGroup.Controls.Add(this.detailsHtml);
            this.detailsGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.detailsGroup.Expanded = true;
            this.detailsGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.detailsGroup.Location = new System.Drawing.Point(8, 708);
            this.detailsGroup.Name = "detailsGroup";
            this.detailsGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.detailsGroup.Size = new System.Drawing.Size(167, 61);
            this.detailsGroup.TabIndex = 4;
            this.detailsGroup.Text = "Details";
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(12, 43);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(143, 6);
            this.panel4.TabIndex = 1;
            // 
            // detailsHtml
            // 
            this.detailsHtml.Dock = System.Windows.Forms.DockStyle.Top;
            this.detailsHtml.Html = "Nothing selected.";
            this.detailsHtml.Location = new System.Drawing.Point(12, 30);
            this.detailsHtml.Name = "detailsHtml";
            this.detailsHtml.Size = new System.Drawing.Size(143, 13);
            this.detailsHtml.TabIndex = 0;
            this.detailsHtml.HtmlLink += new SyviNia.Library.HtmlLinkEventHandler(this.detailsHtml_HtmlLink);
            // 
            // templatesViewGroup
            // 
            this.templatesViewGroup.AutoSize = true;
            this.templatesViewGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.templatesViewGroup.Controls.Add(this.toggleUnusableTemplatesLink);
            this.templatesViewGroup.Controls.Add(this.panel5);
            this.templatesViewGroup.Controls.Add(this.viewDetailsRadio);
            this.templatesViewGroup.Controls.Add(this.viewCollapsedTileRadio);
            this.templatesViewGroup.Controls.Add(this.viewTilesRadio);
            this.templatesViewGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.templatesViewGroup.Expanded = true;
            this.templatesViewGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.templatesViewGroup.Location = new System.Drawing.Point(8, 218);
            this.templatesViewGroup.Name = "templatesViewGroup";
            this.templatesViewGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.templatesViewGroup.Size = new System.Drawing.Size(167, 133);
            this.templatesViewGroup.TabIndex = 5;
            this.templatesViewGroup.Text = "Templates View";
            // 
            // toggleUnusableTemplatesLink
            // 
            this.toggleUnusableTemplatesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.toggleUnusableTemplatesLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.toggleUnusableTemplatesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.toggleUnusableTemplatesLink.ID = "UnusableTemplates";
            this.toggleUnusableTemplatesLink.Image = global::SyviNia.Analyzer.Properties.Resources.StopPageGreen;
            this.toggleUnusableTemplatesLink.Location = new System.Drawing.Point(12, 99);
            this.toggleUnusableTemplatesLink.Name = "toggleUnusableTemplatesLink";
            this.toggleUnusableTemplatesLink.Size = new System.Drawing.Size(143, 22);
            this.toggleUnusableTemplatesLink.TabIndex = 8;
            this.toggleUnusableTemplatesLink.Text = "Show Unusable Templates";
            this.toggleUnusableTemplatesLink.TaskClicked += new System.EventHandler(this.toggleUnusableTemplatesLink_TaskClicked);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel6);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(12, 93);
            this.panel5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(143, 6);
            this.panel5.TabIndex = 9;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 2);
            this.panel6.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(143, 1);
            this.panel6.TabIndex = 10;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(143, 2);
            this.panel7.TabIndex = 11;
            // 
            // viewDetailsRadio
            // 
            this.viewDetailsRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.viewDetailsRadio.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.viewDetailsRadio.Location = new System.Drawing.Point(12, 72);
            this.viewDetailsRadio.Name = "viewDetailsRadio";
            this.viewDetailsRadio.Size = new System.Drawing.Size(143, 21);
            this.viewDetailsRadio.TabIndex = 1;
            this.viewDetailsRadio.TabStop = true;
            this.viewDetailsRadio.Text = "Details";
            this.viewDetailsRadio.CheckedChanged += new System.EventHandler(this.viewDetailsRadio_CheckedChanged);
            // 
            // viewCollapsedTileRadio
            // 
            this.viewCollapsedTileRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.viewCollapsedTileRadio.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.viewCollapsedTileRadio.Location = new System.Drawing.Point(12, 51);
            this.viewCollapsedTileRadio.Name = "viewCollapsedTileRadio";
            this.viewCollapsedTileRadio.Size = new System.Drawing.Size(143, 21);
            this.viewCollapsedTileRadio.TabIndex = 2;
            this.viewCollapsedTileRadio.TabStop = true;
            this.viewCollapsedTileRadio.Text = "List";
            this.viewCollapsedTileRadio.CheckedChanged += new System.EventHandler(this.viewCollapsedTileRadio_CheckedChanged);
            // 
            // viewTilesRadio
            // 
            this.viewTilesRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.viewTilesRadio.Location = new System.Drawing.Point(12, 30);
            this.viewTilesRadio.Name = "viewTilesRadio";
            this.viewTilesRadio.Size = new System.Drawing.Size(143, 21);
            this.viewTilesRadio.TabIndex = 0;
            this.viewTilesRadio.TabStop = true;
            this.viewTilesRadio.Text = "Tiles";
            this.viewTilesRadio.UseVisualStyleBackColor = false;
            this.viewTilesRadio.CheckedChanged += new System.EventHandler(this.viewTilesRadio_CheckedChanged);
            // 
            // reportManagerPanel
            // 
            this.reportManagerPanel.Controls.Add(this.reportManager);
            this.reportManagerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.reportManagerPanel.Location = new System.Drawing.Point(0, 423);
            this.reportManagerPanel.Name = "reportManagerPanel";
            this.reportManagerPanel.Size = new System.Drawing.Size(760, 211);
            this.reportManagerPanel.TabIndex = 25;
            // 
            // reportManager
            // 
            this.reportManager.BackColor = System.Drawing.Color.Transparent;
            this.reportManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportManager.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.reportManager.Location = new System.Drawing.Point(0, 0);
            this.reportManager.Name = "reportManager";
            this.reportManager.Size = new System.Drawing.Size(760, 211);
            this.reportManager.TabIndex = 26;
            // 
            // ReportModuleForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(960, 634);
            this.Name = "ReportModuleForm";
            this.Controls.SetChildIndex(this.dockTaskPad, 0);
            this.Controls.SetChildIndex(this.moduleControls, 0);
            this.moduleControls.ResumeLayout(false);
            this.dockTaskPad.ResumeLayout(false);
            this.dockTaskPad.PerformLayout();
            this.panelEditors.ResumeLayout(false);
            this.comparisonEditorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).EndInit();
            this.analysisEditorPanel.ResumeLayout(false);
            this.templateEditorContext.ResumeLayout(false);
            this.trendEditorPanel.ResumeLayout(false);
            this.summaryEditorPanel.ResumeLayout(false);
            this.templatesGroup.ResumeLayout(false);
            this.reportsGroup.ResumeLayout(false);
            this.editorGroup.ResumeLayout(false);
            this.nodesGroup.ResumeLayout(false);
            this.templatesPanel.ResumeLayout(false);
            this.templateTabsPanel.ResumeLayout(false);
            this.templateContext.ResumeLayout(false);
            this.detailsGroup.ResumeLayout(false);
            this.templatesViewGroup.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.reportManagerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private SyviNia.Reports.ComparisonReportTemplate comparisonReportTemplate;
        /// <summary>
        /// Gets or set the comparison report template being edited, viewed or generated.
        /// </summary>
        public SyviNia.Reports.ComparisonReportTemplate ComparisonReportTemplate { get { return this.comparisonReportTemplate; } set { this.comparisonReportTemplate = value; } }

        private SyviNia.Reports.AnalysisTemplate analysisTemplate;
        /// <summary>
        /// Gets or sets the AnalysisTemplate.
        /// </summary>
        public SyviNia.Reports.AnalysisTemplate AnalysisTemplate
        {
            get { return this.analysisTemplate; }
            set { this.analysisTemplate = value; }
        }

        internal void BuildComparisonUI(System.Type schema)
        {
            // Populate all the summaryExpression combo boxes with the member fields of the schema
            SyviNia.Common.Queries.Summaries summaries;

            // Get all the members of the schema
            summaries = SyviNia.Common.Queries.Summaries.Get(schema, null, true, true);

            SyviNia.Common.Queries.Column[] sumCols = summaries.CreateKeyColumns();
            this.comparisonAggregateColumns = summaries.CreateAggregateColumns();

            System.Collections.ArrayList friendlyColumns = new System.Collections.ArrayList();
            for (int i = 0; i < sumCols.Length; i++)
            {
                friendlyColumns.Add(new SyviNia.Common.Queries.FriendlyColumn(sumCols[i]));
            }
            SyviNia.Common.Queries.FriendlyColumn[] fc = (SyviNia.Common.Queries.FriendlyColumn[])friendlyColumns.ToArray(typeof(SyviNia.Common.Queries.FriendlyColumn));

            SyviNia.Reports.ComparisonReportLevel level1, level2, level3, level4;
            //--------------------------------------------------------
            // Get the settings for the 4 levels from the template
            //--------------------------------------------------------
            level1 = comparisonReportTemplate.Level1;
            level2 = comparisonReportTemplate.Level2;
            level3 = comparisonReportTemplate.Level3;
            level4 = comparisonReportTemplate.Level4;

            //--------------------------------------------------------
            // Level SummaryList
            //--------------------------------------------------------
            BuildSummaryList(level1, fc, level1Summary);
            BuildSummaryList(level2, fc, level2Summary);
            BuildSummaryList(level3, fc, level3Summary);
            BuildSummaryList(level4, fc, level4Summary);

            //--------------------------------------------------------
            // Level OrderByList
            //--------------------------------------------------------
            BuildOrderBy(level1, this.level1Summary, this.level1OrderBy);
            BuildOrderBy(level2, this.level2Summary, this.level2OrderBy);
            BuildOrderBy(level3, this.level3Summary, this.level3OrderBy);
            BuildOrderBy(level4, this.level4Summary, this.level4OrderBy);

            //--------------------------------------------------------
            // Level AliasList
            //--------------------------------------------------------
            BuildAliasList(level1, this.level1Alias);
            BuildAliasList(level2, this.level2Alias);
            BuildAliasList(level3, this.level3Alias);
            BuildAliasList(level4, this.level4Alias);

            //--------------------------------------------------------
            // Level FilterList
            //--------------------------------------------------------
            this.level1Filter.Text = GetFilterState(level1);
            this.level2Filter.Text = GetFilterState(level2);
            this.level3Filter.Text = GetFilterState(level3);
            this.level4Filter.Text = GetFilterState(level4);
        }

        internal void UpdateComparisonState()
        {
            bool e = this.level1CheckBox.Checked;

            this.level1Filter.Enabled = e;
            this.level1OrderBy.Enabled = e;
            this.level1Alias.Enabled = e;
            this.level1Summary.Enabled = e;

            this.level2CheckBox.Enabled = e;
            e &= this.level2CheckBox.Checked;
            this.level2Filter.Enabled = e;
            this.level2OrderBy.Enabled = e;
            this.level2Alias.Enabled = e;
            this.level2Summary.Enabled = e;
            this.level2ForEachLabel.Enabled = e;

            this.level3CheckBox.Enabled = e;
            e &= this.level3CheckBox.Checked;
            this.level3Filter.Enabled = e;
            this.level3OrderBy.Enabled = e;
            this.level3Alias.Enabled = e;
            this.level3Summary.Enabled = e;
            this.level3ForEachLabel.Enabled = e;

            this.level4CheckBox.Enabled = e;
            e &= this.level4CheckBox.Checked;
            this.level4Filter.Enabled = e;
            this.level4OrderBy.Enabled = e;
            this.level4Alias.Enabled = e;
            this.level4ForEachLabel.Enabled = e;
            this.level4Summary.Enabled = e;
        }

        private void BuildSummaryList(
            SyviNia.Reports.ComparisonReportLevel level,
            SyviNia.Common.Queries.FriendlyColumn[] friendlyColumns,
            System.Windows.Forms.ComboBox summaryList)
        {
            //--------------------------------------------------------
            // Level SummaryList
            //--------------------------------------------------------
            summaryList.BeginUpdate();
            try
            {
                summaryList.Items.Clear();
                summaryList.Items.AddRange(friendlyColumns);
                summaryList.SelectedIndex = this.GetSummaryIndex(level, summaryList);
            }
            finally
            {
                summaryList.EndUpdate();
            }
        }

        private int GetSummaryIndex(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.ComboBox comboBox)
        {
            int index = -1;
            for (int i = 0; index == -1 && i < comboBox.Items.Count; i++)
            {
                if (((SyviNia.Common.Queries.FriendlyColumn)comboBox.Items[i]).Column.Expression.CompareTo(level.SummaryExpression) == 0)
                {
                    index = i;
                }
            }

            // if it wasn't found, use the first item as the default
            if (index == -1)
            {
                level.SummaryExpression = ((SyviNia.Common.Queries.FriendlyColumn)comboBox.Items[0]).Column.Expression;
                level.Display = ((SyviNia.Common.Queries.FriendlyColumn)comboBox.Items[0]).ToString();
                index = 0;
            }
            return index;
        }

        private void BuildAliasList(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.ComboBox aliasList)
        {
            aliasList.Items.Clear();
            aliasList.Items.Add(this.module.Localizer.GetString("None"));
            SyviNia.Common.Alias[] aliases = Analyzer.Aliases.FindForSummary(comparisonReportTemplate.Schema, level.Display, level.SummaryExpression);
            for (int i = 0; i < aliases.Length; i++)
            {
                aliasList.Items.Add(aliases[i].Name);
            }
            int index = this.GetAliasIndex(level.AliasName, aliasList);
            if (index == -1)
            {
                level.AliasName = "";
                index = 0;
            }
            aliasList.SelectedIndex = index;
        }

        private int GetAliasIndex(string aliasName, System.Windows.Forms.ComboBox aliasList)
        {
            int index;
            if (aliasName.CompareTo("") == 0)
            {
                index = 0;
            }
            else
            {
                index = aliasList.Items.IndexOf(aliasName);
            }
            return index;
        }

        private void SetAlias(string selectedAlias, SyviNia.Reports.ComparisonReportLevel level)
        {
            string aliasName;
            if (selectedAlias.CompareTo(this.module.Localizer.GetString("None")) == 0)
            {
                aliasName = "";
            }
            else
            {
                aliasName = selectedAlias;
            }
            level.AliasName = aliasName;
        }

        private void BuildOrderBy(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.ComboBox summaryCombo, System.Windows.Forms.ComboBox orderByCombo)
        {
            orderByCombo.Items.Clear();
            foreach (SyviNia.Common.Queries.Column column in this.comparisonAggregateColumns)
            {
                orderByCombo.Items.Add(column.Display);
            }
            if (summaryCombo.SelectedIndex > -1)
            {
                orderByCombo.Items.Add(level.Display);
            }
            orderByCombo.SelectedIndex = GetSelectedOrderByIndex(level, orderByCombo);
        }

        private int GetSelectedOrderByIndex(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.ComboBox levelOrderByCombo)
        {
            int orderByIndex;
            //--------------------------------------------------------
            // Set the selected item
            //--------------------------------------------------------
            if (level.OrderColumn == "")
            {
                if (levelOrderByCombo.Items.Count > 0)
                {
                    level.OrderColumn = (string)levelOrderByCombo.Items[0];
                    orderByIndex = 0;
                }
                else
                {
                    orderByIndex = -1;
                }
            }
            else
            {
                orderByIndex = levelOrderByCombo.Items.IndexOf(level.OrderColumn);

                if (orderByIndex == -1)
                    orderByIndex = 0;
            }
            return orderByIndex;
        }

        private void SetLevelOrderBy(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.ComboBox levelOrderByCombo)
        {
            level.OrderColumn = (string)levelOrderByCombo.SelectedItem;
        }

        private string GetFilterState(SyviNia.Reports.ComparisonReportLevel level)
        {
            if (level.HitFilter != null && level.HitFilter.GetExpression() != null || level.Having != null)
            {
                return this.module.Localizer.GetString("EditFilter");
            }
            else
            {
                return this.module.Localizer.GetString("ApplyFilter");
            }
        }

        private SyviNia.Common.Queries.Column[] GetAggregateCols()
        {
            // Get all the members of the schema
            SyviNia.Common.Queries.Summaries aggregates = SyviNia.Common.Queries.Summaries.Get(this.comparisonReportTemplate.Schema, null, true, true);
            return aggregates.CreateAggregateColumns();
        }

        private void SetDisplayName(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.ComboBox summaryCombo)
        {
            string aSummaryString = ((SyviNia.Common.Queries.FriendlyColumn)summaryCombo.SelectedItem).ToString();
            if (level.AliasName == "")
            {
                level.Display = aSummaryString;
            }
            else
            {
                level.Display = aSummaryString + " (" + level.AliasName + ")";
            }
        }

        private void BuildForEachLabel(System.Windows.Forms.Label label, System.Windows.Forms.ComboBox summaryCombo, System.Windows.Forms.ComboBox aliasCombo)
        {
            label.Text = String.Format("for each {0} show:", aliasCombo.SelectedIndex > 0 ? aliasCombo.Text : summaryCombo.Text);
        }

        private void BuildForEachLabels()
        {
            BuildForEachLabel(level2ForEachLabel, level1Summary, level1Alias);
            BuildForEachLabel(level3ForEachLabel, level2Summary, level2Alias);
            BuildForEachLabel(level4ForEachLabel, level3Summary, level3Alias);
        }

        private void level1Summary_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level1;
                //--------------------------------------------------------
                // Get the selected item
                //--------------------------------------------------------
                level.SummaryExpression = ((SyviNia.Common.Queries.FriendlyColumn)level1Summary.SelectedItem).Column.Expression;
                this.SetDisplayName(level, level1Summary);
                this.BuildAliasList(level, this.level1Alias);
                this.BuildOrderBy(level, this.level1Summary, this.level1OrderBy);
                this.BuildForEachLabels();
            }
        }

        private void level2Summary_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level2;
                //--------------------------------------------------------
                // Get the selected item
                //--------------------------------------------------------
                level.SummaryExpression = ((SyviNia.Common.Queries.FriendlyColumn)level2Summary.SelectedItem).Column.Expression;
                this.SetDisplayName(level, level2Summary);
                this.BuildAliasList(level, this.level2Alias);
                this.BuildOrderBy(level, this.level2Summary, this.level2OrderBy);
                this.BuildForEachLabels();
            }
        }

        private void level3Summary_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level3;
                //--------------------------------------------------------
                // Get the selected item
                //--------------------------------------------------------
                level.SummaryExpression = ((SyviNia.Common.Queries.FriendlyColumn)level3Summary.SelectedItem).Column.Expression;
                this.SetDisplayName(level, level3Summary);
                this.BuildAliasList(level, this.level3Alias);
                this.BuildOrderBy(level, this.level3Summary, this.level3OrderBy);
                this.BuildForEachLabels();
            }
        }

        private void level4Summary_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level4;
                //--------------------------------------------------------
                // Get the selected item
                //--------------------------------------------------------
                level.SummaryExpression = ((SyviNia.Common.Queries.FriendlyColumn)level4Summary.SelectedItem).Column.Expression;
                this.SetDisplayName(level, level4Summary);
                this.BuildAliasList(level, this.level4Alias);
                this.BuildOrderBy(level, this.level4Summary, this.level4OrderBy);
            }
        }

        private void level1Alias_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level1;
                string selectedAlias = (string)this.level1Alias.SelectedItem;
                this.SetAlias(selectedAlias, level);
                this.SetDisplayName(level, level1Summary);
                this.BuildOrderBy(level, this.level1Summary, this.level1OrderBy);
                this.BuildForEachLabels();
            }
        }

        private void level2Alias_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level2;
                string selectedAlias = (string)this.level2Alias.SelectedItem;
                this.SetAlias(selectedAlias, level);
                this.SetDisplayName(level, level2Summary);
                this.BuildOrderBy(level, this.level2Summary, this.level2OrderBy);
                this.BuildForEachLabels();
            }
        }

        private void level3Alias_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level3;
                string selectedAlias = (string)this.level3Alias.SelectedItem;
                this.SetAlias(selectedAlias, level);
                this.SetDisplayName(level, level3Summary);
                this.BuildOrderBy(level, this.level3Summary, this.level3OrderBy);
                this.BuildForEachLabels();
            }
        }

        private void level4Alias_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comparisonReportTemplate != null)
            {
                SyviNia.Reports.ComparisonReportLevel level = this.comparisonReportTemplate.Level4;
                string selectedAlias = (string)this.level4Alias.SelectedItem;
                this.SetAlias(selectedAlias, level);
                this.SetDisplayName(level, level4Summary);
                this.BuildOrderBy(level, this.level4Summary, this.level4OrderBy);
            }
        }

        private void level1CheckBox_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.comparisonReportTemplate.Level1.InUse = level1CheckBox.Checked;
            this.UpdateComparisonState();
        }

        private void level2CheckBox_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.comparisonReportTemplate.Level2.InUse = level2CheckBox.Checked;
            this.UpdateComparisonState();
        }

        private void level3CheckBox_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.comparisonReportTemplate.Level3.InUse = level3CheckBox.Checked;
            this.UpdateComparisonState();
        }

        private void level4CheckBox_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.comparisonReportTemplate.Level4.InUse = level4CheckBox.Checked;
            this.UpdateComparisonState();
        }

        private void level1Filter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.launchFilterDialog(this.comparisonReportTemplate.Level1, this.level1Filter);
        }

        private void level2Filter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.launchFilterDialog(this.comparisonReportTemplate.Level2, this.level2Filter);
        }

        private void level3Filter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.launchFilterDialog(this.comparisonReportTemplate.Level3, this.level3Filter);
        }

        private void level4Filter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.launchFilterDialog(this.comparisonReportTemplate.Level4, this.level4Filter);
        }

        private void level1OrderBy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SetLevelOrderBy(comparisonReportTemplate.Level1, this.level1OrderBy);
        }

        private void level2OrderBy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SetLevelOrderBy(comparisonReportTemplate.Level2, this.level2OrderBy);
        }

        private void level3OrderBy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SetLevelOrderBy(comparisonReportTemplate.Level3, this.level3OrderBy);
        }

        private void level4OrderBy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SetLevelOrderBy(comparisonReportTemplate.Level4, this.level4OrderBy);
        }

        private void trendEditorView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
        {
            SyviNia.Reports.TrendReportTemplate tem = (SyviNia.Reports.TrendReportTemplate)this.module.GetSelectedTemplateAndType().Template;

            if (tem != null)
            {
                SyviNia.Reports.TrendReportTemplateElement item = tem.Elements[e.Index];

                e.Item[0] = item.Name;
                e.Item[1] = item.Description;

                e.Item.Image = Analyzer.SummaryIcons[module.ImageNameByExpression(this.editingTemplate.Schema, item.GetSeriesIDExpr())];
            }
        }

        private void launchFilterDialog(SyviNia.Reports.ComparisonReportLevel level, System.Windows.Forms.LinkLabel linkLabel)
        {
            using (SyviNia.Analyzer.Display.ComparisonFilterDialog dlg = new SyviNia.Analyzer.Display.ComparisonFilterDialog())
            {
                dlg.Schema = this.comparisonReportTemplate.Schema;
                dlg.HitFilter = level.HitFilter;

                // Get all the members of the schema
                SyviNia.Common.Queries.Summaries aggregates = SyviNia.Common.Queries.Summaries.Get(this.comparisonReportTemplate.Schema, null, true, true);
                SyviNia.Common.Queries.Column[] aggCols = aggregates.CreateAggregateColumns();

                dlg.HavingFrame.SetAvailableColumns(aggCols, aggregates.Members);
                dlg.Having = level.Having;

                if (dlg.Execute())
                {
                    level.HitFilter = dlg.HitFilter;
                    level.Having = dlg.Having;

                    linkLabel.Text = this.GetFilterState(level);
                }
            }
        }

        private void navTree_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                this.module.DeleteTemplate();
            }
        }

        private void trendEditorView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
        {
            this.module.RefreshToolbar();
        }

        private void newItem_Click(object sender, System.EventArgs e)
        {
            this.module.NewTemplate();
        }

        private void editItem_Click(object sender, System.EventArgs e)
        {
            this.module.EditTemplateProperties();
        }

        private void deleteItem_Click(object sender, System.EventArgs e)
        {
            this.module.DeleteTemplate();
        }

        private void openItem_Click(object sender, System.EventArgs e)
        {
            this.module.OpenTemplates();
        }

        private void saveItem_Click(object sender, System.EventArgs e)
        {
            this.module.SaveTemplates();
        }

        private void reportsTreeContextMenu_Popup(object sender, System.EventArgs e)
        {
            this.deleteItem.Enabled = templatesGroup["DeleteTemplate"].Visible;
            this.editItem.Enabled = templatesGroup["EditTemplate"].Visible;
            this.dupItem.Enabled = templatesGroup["Duplicate"].Visible;
        }

        private void analysisReportContextMenu_Popup(object sender, System.EventArgs e)
        {
            this.newNodeItem.Enabled = nodesGroup["NewNode"].Visible;
            this.editNodeItem.Enabled = nodesGroup["EditNode"].Visible;
            this.deleteNodeItem.Enabled = nodesGroup["DeleteNode"].Visible;

            this.newNodeItem.Text = nodesGroup["NewNode"].Text;
            this.editNodeItem.Text = nodesGroup["EditNode"].Text;
            this.deleteNodeItem.Text = nodesGroup["DeleteNode"].Text;
        }

        private void newNodeItem_Click(object sender, System.EventArgs e)
        {
            this.module.NewNode();
        }

        private void editNodeItem_Click(object sender, System.EventArgs e)
        {
            if (this.analysisTemplateView.SelectedIndex != -1 && this.analysisTemplateView.SelectedNode.Level == 1)
            {
                this.templatePropertiesLink_TaskClicked(sender, e);
            }
            else
            {
                this.module.EditNode();
            }
        }

        private void deleteNodeItem_Click(object sender, System.EventArgs e)
        {
            this.module.DeleteNode();
        }

        private void analysisTemplateView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public override void UpdateUI()
        {
            base.UpdateUI();

            detailsHtml.Options.ColorLink = SyviNia.Library.EyeCandy.Adjust(SyviNia.Library.EyeCandy.UserColor, 0.0, 1.0, 0.3);
            detailsHtml.Options.ColorLinkActive = SyviNia.Library.EyeCandy.Adjust(SyviNia.Library.EyeCandy.UserColor, 0.0, 1.0, 0.5);

            detailsHtml.Invalidate();
        }

        private void dupItem_Click(object sender, System.EventArgs e)
        {
            this.module.DuplicateTemplate();
            this.module.Refresh();
        }

        private void newTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.NewTemplate();
        }

        private void editTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            EditTemplate();
        }

        internal void EditTemplate()
        {
            switch (this.TemplateView)
            {
                case (SyviNia.Reports.TemplateType.Analysis):
                    if (this.AnalysisTemplates.Selected != -1)
                    {
                        this.EditingTemplate = this.AnalysisTemplates.Templates[this.AnalysisTemplates.Selected];
                        this.ActiveView = View.AnalysisEditor;
                    }
                    break;
                case (SyviNia.Reports.TemplateType.Comparison):
                    if (this.ComparisonTemplates.Selected != -1)
                    {
                        this.EditingTemplate = this.ComparisonTemplates.Templates[this.ComparisonTemplates.Selected];
                        this.ActiveView = View.ComparisonEditor;
                    }
                    break;
                case (SyviNia.Reports.TemplateType.Trend):
                    if (this.TrendTemplates.Selected != -1)
                    {
                        this.EditingTemplate = this.TrendTemplates.Templates[this.TrendTemplates.Selected];
                        this.ActiveView = View.TrendEditor;
                    }
                    break;
            }
        }

        private void deleteTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.DeleteTemplate();
        }

        private void openTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.OpenTemplates();
        }

        private void saveTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.SaveTemplates();
        }

        private void duplicateTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.DuplicateTemplate();
        }

        private void generateReportLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.GenerateReport();
        }

        private void TemplateRunClick(object sender, SyviNia.Analyzer.Display.ReportInterfaceTemplateEventArgs e)
        {
            this.module.GenerateReport();
        }

        private void TemplateEditClick(object sender, SyviNia.Analyzer.Display.ReportInterfaceTemplateEventArgs e)
        {
            this.EditTemplate();
        }

        private void TemplateKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (this.module.GetSelectedTemplateAndType().Template != null)
                {
                    this.module.DeleteTemplate();
                }
            }
        }

        private void TemplateDoubleClick(object sender, System.EventArgs e)
        {
            if (this.module.GetSelectedTemplateAndType().Template != null)
            {
                this.module.EditTemplateProperties();
            }
        }

        public SyviNia.Common.Template EditingTemplate
        {
            get { return this.editingTemplate; }
            set { this.editingTemplate = value; }
        }

        public enum View
        {
            Unknown,
            Templates,
            AnalysisEditor,
            TrendEditor,
            ComparisonEditor
        }

        public View ActiveView
        {
            get
            {
                return this.activeView;
            }

            set
            {
                this.activeView = value;

                foreach (System.Windows.Forms.Control c in this.panelEditors.Controls)
                {
                    c.Visible = false;
                }

                switch (this.activeView)
                {
                    case View.Templates:
                        this.templatesPanel.BringToFront();
                        this.templatesPanel.Focus();
                        break;

                    case View.AnalysisEditor:
                        this.analysisEditorPanel.Visible = true;
                        this.panelEditors.BringToFront();
                        this.panelEditors.Focus();
                        break;

                    case View.TrendEditor:
                        this.trendEditorPanel.Visible = true;
                        this.panelEditors.BringToFront();
                        this.panelEditors.Focus();
                        break;

                    case View.ComparisonEditor:
                        this.comparisonEditorPanel.Visible = true;
                        this.panelEditors.BringToFront();
                        this.panelEditors.Focus();
                        break;
                }

                if (this.module != null)
                {
                    this.module.ReportViewChanged();
                    this.module.Refresh();
                }
            }
        }

        public SyviNia.Reports.TemplateType TemplateView
        {
            get
            {
                if (this.tabAnalysisButton.Selected)
                {
                    return SyviNia.Reports.TemplateType.Analysis;
                }
                else if (this.tabTrendButton.Selected)
                {
                    return SyviNia.Reports.TemplateType.Trend;
                }
                else if (this.tabComparisonButton.Selected)
                {
                    return SyviNia.Reports.TemplateType.Comparison;
                }
                else
                {
                    return SyviNia.Reports.TemplateType.Unknown;
                }
            }

            set
            {
                foreach (System.Windows.Forms.Control button in this.templateTabsPanel.Controls)
                {
                    if (button is SyviNia.Controls.GelButton)
                    {
                        ((SyviNia.Controls.GelButton)button).Selected = false;
                    }
                }
                foreach (System.Windows.Forms.Control button in this.templateSelectionPanel.Controls)
                {
                    if (button is SyviNia.Analyzer.Display.ReportInterface)
                    {
                        ((SyviNia.Analyzer.Display.ReportInterface)button).Visible = false;
                        ((SyviNia.Analyzer.Display.ReportInterface)button).Selected = -1;
                    }
                }

                if (value == SyviNia.Reports.TemplateType.Analysis)
                {
                    this.tabAnalysisButton.Selected = true;
                    this.analysisTemplates.Visible = true;
                }
                else if (value == SyviNia.Reports.TemplateType.Trend)
                {
                    this.tabTrendButton.Selected = true;
                    this.trendTemplates.Visible = true;
                }
                else if (value == SyviNia.Reports.TemplateType.Comparison)
                {
                    this.tabComparisonButton.Selected = true;
                    this.comparisonTemplates.Visible = true;
                }

                this.Invalidate();

                if (this.module != null)
                {
                    this.module.RefreshToolbar();
                }
            }
        }

        private void tabAnalysisButton_Click(object sender, System.EventArgs e)
        {
            this.TemplateView = SyviNia.Reports.TemplateType.Analysis;
        }

        private void tabTrendButton_Click(object sender, System.EventArgs e)
        {
            this.TemplateView = SyviNia.Reports.TemplateType.Trend;
        }

        private void tabComparisonButton_Click(object sender, System.EventArgs e)
        {
            this.TemplateView = SyviNia.Reports.TemplateType.Comparison;
        }

        private void templateSelectionPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            foreach (object ob in this.templateSelectionPanel.Controls)
            {
                ((SyviNia.Analyzer.Display.ReportInterface)ob).Selected = -1;
            }
        }

        private void newNodeLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.NewNode();
        }

        private void editNodeLink_TaskClicked(object sender, System.EventArgs e)
        {
            if (this.analysisTemplateView.SelectedIndex != -1 && this.analysisTemplateView.SelectedNode.Level == 1)
            {
                this.templatePropertiesLink_TaskClicked(sender, e);
            }
            else
            {
                this.module.EditNode();
            }
        }

        private void deleteNodeLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.DeleteNode();
        }

        private void returnToReportsLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.ActiveView = View.Templates;
        }

        private void templatePropertiesLink_TaskClicked(object sender, System.EventArgs e)
        {
            EditTemplatePropertiesForEditingTemplate();
        }

        public void EditTemplatePropertiesForEditingTemplate()
        {
            SyviNia.Common.Template tem = this.editingTemplate;
            SyviNia.Common.Templates temDest = null;
            Type temSchema = null;

            SyviNia.Analyzer.Display.EditTemplateDialog dlgEdit = new SyviNia.Analyzer.Display.EditTemplateDialog();
            dlgEdit.Template = tem;

            switch (this.TemplateView)
            {
                case SyviNia.Reports.TemplateType.Analysis:
                    temSchema = ((SyviNia.Reports.AnalysisTemplate)tem).Schema;
                    temDest = Analyzer.AnalysisTemplates;
                    break;
                case SyviNia.Reports.TemplateType.Comparison:
                    temSchema = ((SyviNia.Reports.ComparisonReportTemplate)tem).Schema;
                    temDest = Analyzer.ComparisonReportTemplates;
                    break;
                case SyviNia.Reports.TemplateType.Trend:
                    temSchema = ((SyviNia.Reports.TrendReportTemplate)tem).Schema;
                    temDest = Analyzer.TrendReportTemplates;
                    break;
                case SyviNia.Reports.TemplateType.Unknown:
                    break;
            }
            dlgEdit.TemplateSchema = temSchema;
            dlgEdit.TemplateType = this.TemplateView;

            dlgEdit.DefaultTemplateName = tem.ID.DisplayName;
            dlgEdit.CanEditSchema = false;

            if (dlgEdit.Execute())
            {
                if (temDest != null)
                {
                    // Update the template collection
                    int i = temDest.IndexOf(tem);
                    if (i > -1)
                    {
                        temDest.Replace(i, dlgEdit.Template);
                        this.editingTemplate = dlgEdit.Template;
                    }

                    if (module != null)
                    {
                        module.ReportViewChanged();
                        module.Refresh();
                    }

                    Analyzer.CommitReports();
                    Analyzer.Dispatcher.Dispatch("TemplatesChanged", this);
                }
            }
        }

        private void templateContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.editTemplateToolStripMenuItem.Enabled = this.templatesGroup["EditTemplate"].Visible;
            this.deleteTemplateToolStripMenuItem.Enabled = this.templatesGroup["DeleteTemplate"].Visible;
            this.saveThisTemplateMenuItem.Enabled = this.templatesGroup["SaveThisTemplate"].Visible;
            this.duplicateTemplateToolStripMenuItem.Enabled = this.templatesGroup["Duplicate"].Visible;
            this.templatePropertiesMenu.Enabled = this.templatesGroup["Properties"].Visible;
        }

        private void analysisTemplateView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            SyviNia.Controls.TreeViewNode s = this.analysisTemplateView.SelectedNode;
            SyviNia.Controls.TreeViewNode d = this.analysisTemplateView.DragTargetNode;
            int dragChildIndex = this.analysisTemplateView.DragChildIndex;
            SyviNia.Reports.AnalysisTemplateTreeNode sTem = (SyviNia.Reports.AnalysisTemplateTreeNode)s.UserData;
            SyviNia.Reports.AnalysisTemplateTreeNode dTem = (SyviNia.Reports.AnalysisTemplateTreeNode)d.UserData;

            // Ensure the root node of the template analysis tree does not get moved
            if (sTem.IsRoot())
            {
                System.Windows.Forms.MessageBox.Show("Root is fixed", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            // Ensure no instances of this template analysis are showing on the screen, when this happens, this template node ends up as an orphan
            if (sTem.Parent == null)
            {
                System.Windows.Forms.MessageBox.Show("Source is an orphan", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            if ((e.KeyState & 8) == 8)
            {
                if (d.FindName(s.Name) != null)
                {
                    System.Windows.Forms.MessageBox.Show("A node by that name already exists on the destination node", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                SyviNia.Reports.AnalysisTemplateTreeNode aNode = (SyviNia.Reports.AnalysisTemplateTreeNode)sTem.Clone();
                module.RegenGuids(aNode);

				this.editingTemplate.ID.LastModified = DateTime.Now;
                aNode.Parent = dTem;
                dTem.Children.Insert(dragChildIndex, aNode);
                SyviNia.Controls.TreeViewNode aViewNode = new SyviNia.Controls.TreeViewNode(s.Name, s.Image);
                aViewNode.UserData = aNode;
                d.Insert(dragChildIndex, aViewNode);

                aViewNode.Expanded = true;
                module.RepopulateAnalysisNode(aViewNode);

                Analyzer.CommitReports();
                Analyzer.Dispatcher.Dispatch("TemplatesChanged", this);
            }
            else
            {
                if (sTem == dTem)
                {
                    System.Windows.Forms.MessageBox.Show("Source and destination are the same", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                if ((s.Parent != d) && (d.FindName(s.Name) != null))
                {
                    System.Windows.Forms.MessageBox.Show("A node by that name already exists on the destination node", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }
                if (module.IsChildRecurse(sTem, dTem))
                {
                    System.Windows.Forms.MessageBox.Show("Destination is contained by source", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                if (s.Parent == d && s.Parent.IndexOf(s) < dragChildIndex)
                {
                    dragChildIndex--;
                }

                this.editingTemplate.ID.LastModified = DateTime.Now;
                sTem.Parent.Children.Remove(sTem);
                dTem.Children.Insert(dragChildIndex, sTem);
                sTem.Parent = dTem;

                s.Parent.Remove(s);
                d.Insert(dragChildIndex, s);
                d.Expanded = true;

                this.analysisTemplateView.UpdateView();
                this.analysisTemplateView.SelectedNode = d[dragChildIndex > -1 ? dragChildIndex : 0];

                Analyzer.CommitReports();
                Analyzer.Dispatcher.Dispatch("TemplatesChanged", this);
            }
        }

        private void analysisTemplateView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if ((e.KeyState & 8) == 8)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
            }
        }

        private void trendEditorView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if ((e.KeyState & 8) == 8)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
            }
        }

        private void trendEditorView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            int srcIndex = this.trendEditorView.SelectedIndex;
            int destIndex = this.trendEditorView.RowByY(this.trendEditorView.PointToClient(new System.Drawing.Point(e.X, e.Y)).Y);

            if (srcIndex != -1 && this.trendEditorView.Valid(destIndex))
            {
                SyviNia.Reports.TrendReportTemplate tem = (SyviNia.Reports.TrendReportTemplate)this.editingTemplate;
                SyviNia.Reports.TrendReportTemplateElement src = tem.Elements[this.trendEditorView.SelectedIndex];

                if ((e.KeyState & 8) == 8)
                {
                    SyviNia.Reports.TrendReportTemplateElement copy = (SyviNia.Reports.TrendReportTemplateElement)src.Clone();
                    tem.Elements.Insert(destIndex, copy);
                }
                else
                {
                    tem.Elements.RemoveAt(srcIndex);
                    tem.Elements.Insert(destIndex, src);
                }

                tem.ID.LastModified = DateTime.Now;
                module.ReportViewChanged();

                Analyzer.CommitReports();
                Analyzer.Dispatcher.Dispatch("TemplatesChanged", this);
            }
        }

        public bool GenerateReportsLinkEnable
        {
            set
            {
                this.generateReportLink.Visible = value;
                this.publishReportLink.Visible = value;
            }
        }

        private void copyItem_Click(object sender, System.EventArgs e)
        {
            this.module.CopyNode();
        }

        private void pasteItem_Click(object sender, System.EventArgs e)
        {
            this.module.PasteNode();
        }

        private void analysisTemplateContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            switch (this.ActiveView)
            {
                case View.AnalysisEditor:
                    this.newNodeItem.Enabled = this.analysisTemplateView.SelectedNode != null;
                    this.editNodeItem.Enabled = this.analysisTemplateView.SelectedNode != null;
                    this.deleteNodeItem.Enabled = (this.analysisTemplateView.SelectedNode != null && this.analysisTemplateView.SelectedNode.Level > 1);
                    this.copyItem.Enabled = (this.analysisTemplateView.SelectedNode != null && this.analysisTemplateView.SelectedNode.Level > 1);
                    this.pasteItem.Enabled = (this.analysisTemplateView.SelectedNode != null);
                    break;
                case View.TrendEditor:
                    this.newNodeItem.Enabled = true;
                    this.editNodeItem.Enabled = !(this.trendEditorView.SelectedIndex == -1);
                    this.deleteNodeItem.Enabled = !(this.trendEditorView.SelectedIndex == -1);
                    this.copyItem.Enabled = !(this.trendEditorView.SelectedIndex == -1);
                    this.pasteItem.Enabled = true;
                    break;
            }

        }

        private void templatePropertiesMenu_Click(object sender, System.EventArgs e)
        {
            this.module.EditTemplateProperties();
        }

        private void propertiesLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.EditTemplateProperties();
        }

        private void templateSelectionPanel_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            switch (this.TemplateView)
            {
                case SyviNia.Reports.TemplateType.Analysis:
                    this.analysisTemplates.Focus();
                    break;
                case SyviNia.Reports.TemplateType.Comparison:
                    this.comparisonTemplates.Focus();
                    break;
                case SyviNia.Reports.TemplateType.Trend:
                    this.trendTemplates.Focus();
                    break;
            }
        }

        private void toggleUnusableTemplatesLink_TaskClicked(object sender, System.EventArgs e)
        {
            this.module.ShowUnusableTemplates = !this.module.ShowUnusableTemplates;
            Analyzer.Options.SetBoolean("ShowUnusableTemplates", this.module.ShowUnusableTemplates);
        }

        private void saveThisTemplateLink_TaskClicked(object sender, System.EventArgs e)
        {
            Analyzer.CommitReports();
            TemplateAndType t = this.module.GetSelectedTemplateAndType();

            if (t.Template != null)
            {
                this.saveTemplateDialog.DefaultExt = "Template";
                this.saveTemplateDialog.InitialDirectory = Analyzer.Paths["Templates"];
                this.saveTemplateDialog.FileName = t.Template.ID.DisplayName;
                this.saveTemplateDialog.Filter = "Template files|*.Template";
                if (this.saveTemplateDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SyviNia.Library.XmlSupport.Write(this.saveTemplateDialog.FileName, new SingleTemplateFile(t.Template));
                }
            }
        }

        private void analysisTemplateView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                this.module.DeleteNode();
            }
        }

        private void trendEditorView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                this.module.DeleteNode();
            }
        }

        private void detailsHtml_HtmlLink(object sender, SyviNia.Library.HtmlLinkEventArgs e)
        {
            e.Handled = true;
            if (e.Href == "edit")
            {
                if (this.ActiveView == View.Templates)
                {
                    this.module.EditTemplateProperties();
                }
                else
                {
                    EditTemplatePropertiesForEditingTemplate();
                }
            }
        }

        private void viewTilesRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            this.analysisTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.Tiles;
            this.comparisonTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.Tiles;
            this.trendTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.Tiles;
            Analyzer.Options.SetInt32("ReportViewMode", (int)SyviNia.Analyzer.Display.ReportViewMode.Tiles);
        }

        private void viewDetailsRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            this.analysisTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.DetailedList;
            this.comparisonTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.DetailedList;
            this.trendTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.DetailedList;
            Analyzer.Options.SetInt32("ReportViewMode", (int)SyviNia.Analyzer.Display.ReportViewMode.DetailedList);
        }

        private void viewCollapsedTileRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            this.analysisTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.CollapsedTiles;
            this.comparisonTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.CollapsedTiles;
            this.trendTemplates.ViewMode = SyviNia.Analyzer.Display.ReportViewMode.CollapsedTiles;
            Analyzer.Options.SetInt32("ReportViewMode", (int)SyviNia.Analyzer.Display.ReportViewMode.CollapsedTiles);
        }

        private void collateReportLink_TaskClicked(object sender, System.EventArgs e)
        {
            using (SyviNia.Analyzer.Display.CollateReportWizalog dlg = new SyviNia.Analyzer.Display.CollateReportWizalog())
            {
                dlg.Settings = (SyviNia.Analyzer.Classes.Tasks.ReportCollationTaskSettings)Analyzer.Settings.CollationSettings.Clone();
                if (dlg.Execute())
                {
                    SyviNia.Analyzer.Classes.Tasks.ReportCollationTask task = new SyviNia.Analyzer.Classes.Tasks.ReportCollationTask();
                    Analyzer.Settings.CollationSettings = (SyviNia.Analyzer.Classes.Tasks.ReportCollationTaskSettings)dlg.Settings.Clone();
                    task.Settings = dlg.Settings;
                    Analyzer.TaskManager.Run(task);
                }
            }
        }

        private void publishReportLink_TaskClicked(object sender, System.EventArgs e)
        {
            SyviNia.Analyzer.Classes.Tasks.WebModulePublishReportTask wmpr_job = new SyviNia.Analyzer.Classes.Tasks.WebModulePublishReportTask();
            wmpr_job.Settings = (SyviNia.Analyzer.Classes.Tasks.WebModulePublishReportSettings)Analyzer.Settings.WebModulePublishReportSettings.Clone();

            //Display options dialog
            SyviNia.Analyzer.Display.WebModuleReportWizalog wmpr_options = new SyviNia.Analyzer.Display.WebModuleReportWizalog();
            wmpr_options.TaskSettings = wmpr_job.Settings;
            wmpr_options.IsTask = false;

            TemplateAndType current_template = this.module.GetSelectedTemplateAndType();

            if (current_template.Template == null)
            {
                wmpr_options.Storages = new SyviNia.Analyzer.TaskStorages(Analyzer.Storages);
            }
            else
            {
                if (!current_template.Enabled)
                {
                    MessageBox.Show(this, "The schema data required for this Report is not available in your storage(s).", localizer["GenerateReport"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (current_template.Template != null)
                {
                    wmpr_options.TaskSettings.Template = current_template.Template.ID;
                    wmpr_options.RestoreStorages(current_template.Template.Schema);
                }
            }

            if (wmpr_options.Execute())
            {
                //Run the task.
                Analyzer.Settings.WebModulePublishReportSettings = (SyviNia.Analyzer.Classes.Tasks.WebModulePublishReportSettings)wmpr_job.Settings.Clone();

                Analyzer.TaskManager.Run(wmpr_job);
            }
        }
    }
}
