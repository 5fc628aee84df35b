/*
 * Lets the user pick computers from a checkable list that starts with the names passed in and
 * grows through background network lookups. Restore starts a BackgroundWorker whose DoWork copies
 * servers into foundComputers and appends names from NetEnum or DNS, skipping duplicates.
 * RunWorkerCompleted then calls JobDone on the UI thread to fill the tree, check names already in
 * servers and re-enable the controls. The search menu items rerun the lookup with another method
 * code through SearchAgain. Commit rewrites the caller's list in place with the checked names, and
 * OnValidate refuses OK while nothing is checked.
 */
namespace SyviNia.Loader.Inputs.Display {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Windows.Forms;
    using SyviNia.Common.Display;
    using SyviNia.Controls;
    using SyviNia.Library;

    public class WindowsEventPCBrowseDialog : OkCancelDialog {
        /// <summary>
        /// After construction this is the caller's own list, not a copy, so the Clear and Add calls
        /// in Commit show up in the list the caller passed.
        /// </summary>
        private List<string> servers = new List<string>();
        private ImageListResourceManager images;
        /// <summary>
        /// Root node collection of the tree; validation, commit and the All/None/Invert buttons
        /// look only at its direct children.
        /// </summary>
        private CheckTreeViewNode networkNode;
        /// <summary>
        /// Worker for the current lookup; null means none is running or it was stopped, and
        /// CheckCancelState reads that as cancelled.
        /// </summary>
        private BackgroundWorker bw;
        /// <summary>
        /// Set by JobDone so the completion handler fills the tree at most once per run.
        /// </summary>
        private bool inUse;
        /// <summary>
        /// Rebuilt on the worker thread for each run and read by JobDone after the worker
        /// completes.
        /// </summary>
        private List<string> foundComputers;
        private IContainer components;
        private GroupBox domainGroupBox;
        private ViewColumn column;
        private Button stopButton;
        private ToolTip PCGatheringToolTip;
        private Panel ProgressPanel;
        private Label ProgressLabel;
        private GelProgress ComputerGatheringProgress;
        private CheckTreeView computerTreeView;
        private ViewColumn viewColumn;
        private SpyBar otherSpyBar;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem enumToolStripMenuItem;
        private ToolStripMenuItem dNSToolStripMenuItem;
        private ToolStripMenuItem allOfTheAboveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton All;
        private ToolStripButton None;
        private ToolStripButton Invert;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton addButton;
        private ToolStripMenuItem netAPIServersOnlyToolStripMenuItem;
        private ToolStripMenuItem netAPIWorkstationsOnlyToolStripMenuItem;

        public WindowsEventPCBrowseDialog(List<string> servers) {
            InitializeComponent();
            this.servers = servers;
            // 0x10 is 16, so the icons are 16 by 16.
            this.images = new ImageListResourceManager("SyviNia.Common.Properties.Resources", typeof(ComputerBrowseDialog).Assembly, new System.Drawing.Size(16, 0x10));
            this.computerTreeView.Images = this.images.ImageList;
        }

        public List<string> ServerList {
            get {
                return this.servers;
            }
        }

        /// <summary>
        /// The first search uses method 3, the NetAPI servers-only lookup.
        /// </summary>
        protected override void Restore() {
            base.Restore();
            this.networkNode = this.computerTreeView.Nodes as CheckTreeViewNode;
            this.ThreadLookup(3);
        }

        /// <summary>
        /// One checked child is enough; with every node unchecked, the message is added and OK is
        /// refused.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e) {
            base.OnValidate(e);
            bool flag = false;
            foreach (CheckTreeViewNode node in this.networkNode) {
                if (node.Checked) {
                    flag = true;
                    break;
                }
            }
            if (!flag) {
                e.Append("No computers have been selected.");
                e.Valid = false;
            }
        }

        /// <summary>
        /// Names are re-added in tree order, so a name the caller passed in but the user unchecked
        /// is dropped. Disposing and nulling the worker makes CheckCancelState return true, so a
        /// lookup still running stops at its next check.
        /// </summary>
        protected override void Commit() {
            base.Commit();
            this.servers.Clear();
            foreach (CheckTreeViewNode node in this.networkNode) {
                if (node.Checked) {
                    this.servers.Add(node.Name);
                }
            }
            if (this.bw != null) {
                this.bw.Dispose();
                this.bw = null;
            }
        }

        /// <summary>
        /// The servers list is left untouched, so the caller keeps its original selection.
        /// </summary>
        protected override void Cancel() {
            if (this.bw != null) {
                this.bw.Dispose();
                this.bw = null;
            }
            base.Cancel();
        }

        /// <summary>
        /// Method codes: 0 runs the full NetEnum lookup then DNS, 1 the full NetEnum lookup, 2 DNS,
        /// 3 servers only, 4 workstations only; any other value lists only the seed names. Each
        /// lookup is skipped if cancellation is already pending.
        /// </summary>
        private void ThreadLookup(int whichMethod) {
            this.bw = new BackgroundWorker();
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;
            this.bw.DoWork += (o, args) => {
                // inUse is reset here, on the worker thread, so the completion handler fills the
                // tree for this run.
                this.inUse = false;
                this.foundComputers = new List<string>();
                foreach (string str in this.servers) {
                    this.foundComputers.Add(str);
                }
                if (whichMethod == 0) {
                    if (!this.CheckCancelState()) {
                        this.NetEnumLookup();
                    }
                    if (!this.CheckCancelState()) {
                        this.DNSLookup();
                    }
                } else if (whichMethod == 1) {
                    if (!this.CheckCancelState()) {
                        this.NetEnumLookup();
                    }
                } else if (whichMethod == 2) {
                    if (!this.CheckCancelState()) {
                        this.DNSLookup();
                    }
                }
                else if (whichMethod == 3) {
                    if (!this.CheckCancelState()) {
                        this.NetEnumServerLookup();
                    }
                } else if (whichMethod == 4) {
                    if (!this.CheckCancelState()) {
                        this.NetEnumWorkStationsLookup();
                    }
                }
                // The completion handler does not check Cancelled, so names found before a stop
                // are still listed.
                if (this.CheckCancelState()) {
                    args.Cancel = true;
                }
            };
            BackgroundWorker worker = this.bw;
            ProgressChangedEventHandler EventController = ((o, args) => {});
            worker.ProgressChanged += EventController;
            BackgroundWorker worker2 = this.bw;
            // Runs on the UI thread. If JobDone has already run, inUse is true and
            // the tree is not filled twice.
            RunWorkerCompletedEventHandler handler2 = (o, args) => {
                if (!this.inUse) {
                    this.JobDone();
                }
            };
            worker2.RunWorkerCompleted += handler2;
            this.bw.RunWorkerAsync();
        }

        /// <summary>
        /// Dedupe uses List.Contains, a linear and case-sensitive match, so "PC1" and "pc1" both
        /// stay. Any exception ends the lookup quietly and keeps the names added so far; a
        /// non-empty text from NetEnum goes to the trace.
        /// </summary>
        private void NetEnumLookup() {
            try {
                string txt = "";
                foreach (string str2 in NetEnum.EnumComputerNames(this.bw, out txt)) {
                    if (this.CheckCancelState()) {
                        return;
                    }
                    if (!this.foundComputers.Contains(str2)) {
                        this.foundComputers.Add(str2);
                    }
                }
                if (txt != "") {
                    ThreadTrace.Write(txt);
                }
            } catch {
            }
        }

        /// <summary>
        /// Same pattern as NetEnumLookup, but asks NetEnum for server names only.
        /// </summary>
        private void NetEnumServerLookup() {
            try {
                string txt = "";
                foreach (string str2 in NetEnum.EnumServerOnlyNames(this.bw, out txt)) {
                    if (this.CheckCancelState()) {
                        return;
                    }
                    if (!this.foundComputers.Contains(str2)) {
                        this.foundComputers.Add(str2);
                    }
                }
                if (txt != "") {
                    ThreadTrace.Write(txt);
                }
            } catch {
            }
        }

        /// <summary>
        /// Same pattern as NetEnumLookup, but asks NetEnum for workstation names only.
        /// </summary>
        private void NetEnumWorkStationsLookup() {
            try {
                string txt = "";
                foreach (string str2 in NetEnum.EnumWorkStationOnlyNames(this.bw, out txt)) {
                    if (this.CheckCancelState()) {
                        return;
                    }
                    if (!this.foundComputers.Contains(str2)) {
                        this.foundComputers.Add(str2);
                    }
                }
                if (txt != "") {
                    ThreadTrace.Write(txt);
                }
            } catch {
            }
        }

        /// <summary>
        /// Resolves the local host name to its addresses, then reverse-resolves each address and
        /// adds the returned host name. Example: two addresses that both map back to the same name
        /// add one entry. A failed lookup ends the loop and keeps earlier names.
        /// </summary>
        private void DNSLookup() {
            try {
                IPAddress[] addressList = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                int index = 0;
                while (index < addressList.Length) {
                    if (this.CheckCancelState()) {
                        return;
                    }
                    IPAddress address = addressList[index];
                    string hostName = Dns.GetHostEntry(address).HostName;
                    if (!this.foundComputers.Contains(hostName)) {
                        this.foundComputers.Add(hostName);
                    }
                    index++;
                }
            }
            catch {
            }
        }

        private bool CheckCancelState() {
            BackgroundWorker worker = this.bw;
            return ((worker == null) || worker.CancellationPending);
        }

        /// <summary>
        /// Seed names are checked because they are in servers; discovered names start unchecked.
        /// Changing is reset in the finally block even if an add throws, before the controls
        /// disabled by SearchAgain or the designer are re-enabled.
        /// </summary>
        private void JobDone() {
            this.inUse = true;
            try {
                this.computerTreeView.Changing = true;
                foreach (string str in this.foundComputers) {
                    CheckTreeViewNode node = this.networkNode.Add(str, this.images["Computer"]) as CheckTreeViewNode;
                    if (this.servers.Contains(str)) {
                        node.Checked = true;
                    }
                }
            }
            finally {
                this.computerTreeView.Changing = false;
            }
            this.ProgressPanel.Visible = false;
            this.clientPanel.Enabled = true;
            this.buttonOk.Enabled = true;
            this.stopButton.Visible = false;
            this.computerTreeView.Enabled = true;
        }

        /// <summary>
        /// The button is disabled and relabelled here; JobDone hides it once the tree is filled.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e) {
            if (this.bw != null) {
                this.stopButton.Enabled = false;
                this.stopButton.Text = "Stopping...";
                // The worker is released and nulled right after the cancel request; the completion
                // handler fills the tree once the worker has finished.
                this.bw.CancelAsync();
                if (this.bw != null) {
                    this.bw.Dispose();
                    this.bw = null;
                }
            }
        }

        /// <summary>
        /// Clears the tree, re-reads the root and disables input until JobDone. The seed list is
        /// servers, which only Commit changes, so the re-search checks the originally passed names,
        /// not the user's current checks.
        /// </summary>
        private void SearchAgain(int index) {
            this.computerTreeView.Clear();
            this.networkNode.Clear();
            this.networkNode = this.computerTreeView.Nodes as CheckTreeViewNode;
            this.ProgressPanel.Visible = true;
            this.clientPanel.Enabled = false;
            this.buttonOk.Enabled = false;
            this.stopButton.Visible = true;
            this.stopButton.Enabled = true;
            this.stopButton.Text = "Stop";
            this.computerTreeView.Enabled = false;
            this.ThreadLookup(index);
        }

        private void allOfTheAboveToolStripMenuItem_Click(object sender, EventArgs e) {
            this.SearchAgain(0);
        }

        private void dNSToolStripMenuItem_Click(object sender, EventArgs e) {
            this.SearchAgain(2);
        }

        private void enumToolStripMenuItem_Click(object sender, EventArgs e) {
            this.SearchAgain(1);
        }

        /// <summary>
        /// Touches only top-level nodes; Refresh repaints the new check states.
        /// </summary>
        private void All_Click(object sender, EventArgs e) {
            foreach (CheckTreeViewNode node in this.networkNode) {
                node.Checked = true;
            }
            this.computerTreeView.Refresh();
        }

        private void None_Click(object sender, EventArgs e) {
            foreach (CheckTreeViewNode node in this.networkNode) {
                node.Checked = false;
            }
            this.computerTreeView.Refresh();
        }

        /// <summary>
        /// Flips each top-level node, so checked ones become unchecked and the reverse.
        /// </summary>
        private void Invert_Click(object sender, EventArgs e) {
            foreach (CheckTreeViewNode node in this.networkNode) {
                bool flag = !node.Checked;
                node.Checked = flag;
            }
            this.computerTreeView.Refresh();
        }

        /// <summary>
        /// The new node is checked and added straight to the tree. It is not compared with existing
        /// nodes and not added to foundComputers, so a later search drops it.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e) {
            WindwosEventPCAddDialog dialog = new WindwosEventPCAddDialog();
            if (dialog.Execute()) {
                CheckTreeViewNode node = this.networkNode.Add(dialog.GetPC, this.images["Computer"]) as CheckTreeViewNode;
                node.Checked = true;
            }
        }

        private void netAPIWorkstationsOnlyToolStripMenuItem_Click(object sender, EventArgs e) {
            this.SearchAgain(4);
        }

        private void netAPIServersOnlyToolStripMenuItem_Click(object sender, EventArgs e) {
            this.SearchAgain(3);
        }

        /// <summary>
        /// components owns the tooltip, so disposing it releases the tooltip with the dialog.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK, the client panel and the tree start disabled, and JobDone enables them. Hex sizes
        /// follow the form: the client size 0x171 by 0x186 is 369 by 390 pixels.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            StringFormat format = new StringFormat();
            StringFormat format2 = new StringFormat();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(WindowsEventPCBrowseDialog));
            this.column = new ViewColumn();
            this.domainGroupBox = new GroupBox();
            this.ProgressPanel = new Panel();
            this.ProgressLabel = new Label();
            this.ComputerGatheringProgress = new GelProgress();
            this.computerTreeView = new CheckTreeView();
            this.viewColumn = new ViewColumn();
            this.otherSpyBar = new SpyBar();
            this.toolStripDropDownButton1 = new ToolStripDropDownButton();
            this.enumToolStripMenuItem = new ToolStripMenuItem();
            this.dNSToolStripMenuItem = new ToolStripMenuItem();
            this.allOfTheAboveToolStripMenuItem = new ToolStripMenuItem();
            this.addButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.All = new ToolStripButton();
            this.None = new ToolStripButton();
            this.Invert = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.stopButton = new Button();
            this.PCGatheringToolTip = new ToolTip(this.components);
            this.netAPIServersOnlyToolStripMenuItem = new ToolStripMenuItem();
            this.netAPIWorkstationsOnlyToolStripMenuItem = new ToolStripMenuItem();
            base.lowerPanel.SuspendLayout();
            base.clientPanel.SuspendLayout();
            base.buttonsPanel.SuspendLayout();
            this.domainGroupBox.SuspendLayout();
            this.ProgressPanel.SuspendLayout();
            this.otherSpyBar.SuspendLayout();
            base.SuspendLayout();
            base.buttonOk.Enabled = false;
            base.lowerPanel.Controls.Add(this.stopButton);
            base.lowerPanel.Location = new Point(0, 0x166);
            base.lowerPanel.Size = new Size(0x171, 40);
            base.lowerPanel.Controls.SetChildIndex(base.buttonsPanel, 0);
            base.lowerPanel.Controls.SetChildIndex(this.stopButton, 0);
            base.clientPanel.Controls.Add(this.domainGroupBox);
            base.clientPanel.Enabled = false;
            base.clientPanel.Size = new Size(0x171, 0x166);
            base.buttonsPanel.Location = new Point(0xc1, 0);
            this.column.FillWidth = true;
            this.column.ID = "ViewColumn";
            this.column.Text = "ViewColumn";
            format.Alignment = StringAlignment.Near;
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            this.column.TextFormat = format;
            this.column.Width = 0x133;
            this.domainGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.domainGroupBox.Controls.Add(this.ProgressPanel);
            this.domainGroupBox.Controls.Add(this.computerTreeView);
            this.domainGroupBox.Controls.Add(this.otherSpyBar);
            this.domainGroupBox.Location = new Point(12, 12);
            this.domainGroupBox.Name = "domainGroupBox";
            this.domainGroupBox.Size = new Size(0x15a, 0x152);
            this.domainGroupBox.TabIndex = 2;
            this.domainGroupBox.TabStop = false;
            this.domainGroupBox.Text = "Computers";
            this.ProgressPanel.BackColor = SystemColors.Window;
            this.ProgressPanel.BorderStyle = BorderStyle.FixedSingle;
            this.ProgressPanel.Controls.Add(this.ProgressLabel);
            this.ProgressPanel.Controls.Add(this.ComputerGatheringProgress);
            this.ProgressPanel.Location = new Point(0x16, 0x8d);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new Size(280, 60);
            this.ProgressPanel.TabIndex = 7;
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new Font("Tahoma", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ProgressLabel.Location = new Point(3, 6);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new Size(0x7f, 13);
            this.ProgressLabel.TabIndex = 3;
            this.ProgressLabel.Text = "Gathering computers";
            this.ComputerGatheringProgress.Dock = DockStyle.Bottom;
            this.ComputerGatheringProgress.Location = new Point(0, 0x1c);
            this.ComputerGatheringProgress.Marquee = true;
            this.ComputerGatheringProgress.Name = "ComputerGatheringProgress";
            this.ComputerGatheringProgress.Size = new Size(0x116, 30);
            this.ComputerGatheringProgress.TabIndex = 2;
            this.computerTreeView.BackColor = SystemColors.Window;
            this.computerTreeView.Changing = false;
            this.computerTreeView.Columns.Add(this.viewColumn);
            this.computerTreeView.Dock = DockStyle.Fill;
            this.computerTreeView.Enabled = false;
            this.computerTreeView.LinkColor = SystemColors.HotTrack;
            this.computerTreeView.Location = new Point(3, 0x29);
            this.computerTreeView.Name = "computerTreeView";
            this.computerTreeView.PreviewTextColor = SystemColors.ControlDarkDark;
            this.computerTreeView.SelectedColor = SystemColors.Highlight;
            this.computerTreeView.SelectedIndex = -1;
            this.computerTreeView.SelectedNode = null;
            this.computerTreeView.SelectedTextColor = SystemColors.HighlightText;
            this.computerTreeView.ShowHeader = false;
            this.computerTreeView.Size = new Size(0x154, 0x126);
            this.computerTreeView.TabIndex = 6;
            this.viewColumn.FillWidth = true;
            this.viewColumn.ID = "ViewColumn";
            this.viewColumn.Text = "ViewColumn";
            format2.Alignment = StringAlignment.Near;
            format2.FormatFlags = StringFormatFlags.NoWrap;
            format2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            format2.LineAlignment = StringAlignment.Center;
            format2.Trimming = StringTrimming.EllipsisCharacter;
            this.viewColumn.TextFormat = format2;
            this.viewColumn.Width = 0x151;
            this.otherSpyBar.GripStyle = ToolStripGripStyle.Hidden;
            this.otherSpyBar.Items.AddRange(new ToolStripItem[] { this.toolStripDropDownButton1, this.addButton, this.toolStripSeparator1, this.All, this.None, this.Invert, this.toolStripSeparator2 });
            this.otherSpyBar.Location = new Point(3, 0x10);
            this.otherSpyBar.Name = "otherSpyBar";
            this.otherSpyBar.Size = new Size(0x154, 0x19);
            this.otherSpyBar.TabIndex = 5;
            this.toolStripDropDownButton1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] { this.netAPIServersOnlyToolStripMenuItem, this.netAPIWorkstationsOnlyToolStripMenuItem, this.enumToolStripMenuItem, this.dNSToolStripMenuItem, this.allOfTheAboveToolStripMenuItem });
            this.toolStripDropDownButton1.Image = (Image) manager.GetObject("toolStripDropDownButton1.Image");
            this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new Size(0x47, 0x16);
            this.toolStripDropDownButton1.Text = "Search";
            this.toolStripDropDownButton1.ToolTipText = "Attempt to search for more Computers";
            this.enumToolStripMenuItem.Image = (Image) manager.GetObject("enumToolStripMenuItem.Image");
            this.enumToolStripMenuItem.Name = "enumToolStripMenuItem";
            this.enumToolStripMenuItem.Size = new Size(0xfb, 0x16);
            this.enumToolStripMenuItem.Text = "NetAPI -Servers and Workstations";
            this.enumToolStripMenuItem.Click += new EventHandler(this.enumToolStripMenuItem_Click);
            this.dNSToolStripMenuItem.Image = (Image) manager.GetObject("dNSToolStripMenuItem.Image");
            this.dNSToolStripMenuItem.Name = "dNSToolStripMenuItem";
            this.dNSToolStripMenuItem.Size = new Size(0xfb, 0x16);
            this.dNSToolStripMenuItem.Text = "DNS";
            this.dNSToolStripMenuItem.Click += new EventHandler(this.dNSToolStripMenuItem_Click);
            this.allOfTheAboveToolStripMenuItem.Image = (Image) manager.GetObject("allOfTheAboveToolStripMenuItem.Image");
            this.allOfTheAboveToolStripMenuItem.Name = "allOfTheAboveToolStripMenuItem";
            this.allOfTheAboveToolStripMenuItem.Size = new Size(0xfb, 0x16);
            this.allOfTheAboveToolStripMenuItem.Text = "All of the Above";
            this.allOfTheAboveToolStripMenuItem.Click += new EventHandler(this.allOfTheAboveToolStripMenuItem_Click);
            this.addButton.Image = (Image) manager.GetObject("addButton.Image");
            this.addButton.ImageTransparentColor = Color.Magenta;
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(0x31, 0x16);
            this.addButton.Text = "Add";
            this.addButton.Click += new EventHandler(this.addButton_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 0x19);
            this.All.Image = (Image) manager.GetObject("All.Image");
            this.All.ImageTransparentColor = Color.Magenta;
            this.All.Name = "All";
            this.All.Size = new Size(0x29, 0x16);
            this.All.Text = "All";
            this.All.Click += new EventHandler(this.All_Click);
            this.None.Image = (Image) manager.GetObject("None.Image");
            this.None.ImageTransparentColor = Color.Magenta;
            this.None.Name = "None";
            this.None.Size = new Size(0x38, 0x16);
            this.None.Text = "None";
            this.None.Click += new EventHandler(this.None_Click);
            this.Invert.Image = (Image) manager.GetObject("Invert.Image");
            this.Invert.ImageTransparentColor = Color.Magenta;
            this.Invert.Name = "Invert";
            this.Invert.Size = new Size(0x39, 0x16);
            this.Invert.Text = "Invert";
            this.Invert.Click += new EventHandler(this.Invert_Click);
            this.toolStripSeparator2.Alignment = ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 0x19);
            this.stopButton.Font = new Font("Tahoma", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.stopButton.Location = new Point(0x12, 6);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(0x4b, 0x17);
            this.stopButton.TabIndex = 6;
            this.stopButton.Text = "Stop";
            this.PCGatheringToolTip.SetToolTip(this.stopButton, "Stop Gathering Computers");
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            this.netAPIServersOnlyToolStripMenuItem.Image = (Image) manager.GetObject("netAPIServersOnlyToolStripMenuItem.Image");
            this.netAPIServersOnlyToolStripMenuItem.Name = "netAPIServersOnlyToolStripMenuItem";
            this.netAPIServersOnlyToolStripMenuItem.Size = new Size(0xfb, 0x16);
            this.netAPIServersOnlyToolStripMenuItem.Text = "NetAPI - Servers Only";
            this.netAPIServersOnlyToolStripMenuItem.Click += new EventHandler(this.netAPIServersOnlyToolStripMenuItem_Click);
            this.netAPIWorkstationsOnlyToolStripMenuItem.Image = (Image) manager.GetObject("netAPIWorkstationsOnlyToolStripMenuItem.Image");
            this.netAPIWorkstationsOnlyToolStripMenuItem.Name = "netAPIWorkstationsOnlyToolStripMenuItem";
            this.netAPIWorkstationsOnlyToolStripMenuItem.Size = new Size(0xfb, 0x16);
            this.netAPIWorkstationsOnlyToolStripMenuItem.Text = "NetAPI - Workstations Only";
            this.netAPIWorkstationsOnlyToolStripMenuItem.Click += new EventHandler(this.netAPIWorkstationsOnlyToolStripMenuItem_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x171, 0x186);
            base.Name = "WindowsEventPCBrowseDialog";
            this.Text = "Browse for Computers";
            base.lowerPanel.ResumeLayout(false);
            base.clientPanel.ResumeLayout(false);
            base.buttonsPanel.ResumeLayout(false);
            this.domainGroupBox.ResumeLayout(false);
            this.domainGroupBox.PerformLayout();
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            this.otherSpyBar.ResumeLayout(false);
            this.otherSpyBar.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
