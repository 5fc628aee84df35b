/*
 * Shows a dialog that lists computers as checkable tree nodes, lets the user add or edit entries,
 * and can search for more computers on a background worker. On OK it writes the checked set and
 * the login back to the NtServer. Restore must run before the other handlers, because it sets
 * networkNode, which they all use. The tree is filled from the server's containers when the form
 * is shown. Check changes are mirrored into checkedList, which Commit turns into added, deleted or
 * removed containers. A search goes SearchAgain → ThreadLookup → NetEnumLookup/DNSLookup →
 * JobDone, and shares the bw field between the UI thread and the worker.
 */
using System;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Library;
using System.ComponentModel;
using System.Drawing;
using SyviNia.Controls;
using System.Net;
using System.Collections.Generic;

namespace SyviNia.Loader.Inputs.Display
{
    public class ComputerBrowseDialogCheckBox : OkCancelDialog
    {

        /// <summary>
        /// Server whose Inputs, Computers, Options and credentials the dialog reads at start and
        /// changes on add, edit and commit.
        /// </summary>
        private NtServer inputs;

        private ImageListResourceManager images;

        /// <summary>
        /// Root whose children are the computer rows; every lookup, add and bulk check goes through
        /// it rather than through the tree control.
        /// </summary>
        private CheckTreeViewNode networkNode;

        /// <summary>
        /// Names gathered from NodeCheckStateChanged events; only checks reported through that
        /// event reach it, and Commit treats it as the final selection.
        /// </summary>
        private List<string> checkedList = new List<string>();

        /// <summary>
        /// Worker for the running search, or null when none runs. Because CheckCancelState treats
        /// null as cancelled, disposing and nulling it makes a running lookup stop at its next
        /// check.
        /// </summary>
        private BackgroundWorker bw;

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

        private ToolStripButton addToolStripButton;

        private ToolStripButton editToolStripButton;

        private GroupBox authGroupBox;

        private TextBox pwTextBox;

        private TextBox unTextBox;

        private Label pwLabel;

        private Label unLabel;

        private Label label1;

        private ToolStripDropDownButton toolStripDropDownButton1;

        private ToolStripMenuItem enumToolStripMenuItem;

        private ToolStripMenuItem dNSToolStripMenuItem;

        private ToolStripMenuItem allOfTheAboveToolStripMenuItem;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripButton All;

        private ToolStripButton None;

        private ToolStripButton Invert;

        private ToolStripSeparator toolStripSeparator2;

        public NtServer Inputs
        {
            get
            {
                return this.inputs;
            }
        }

        /// <summary>
        /// Every node uses the "Computer" image from this list, which holds 16x16 images loaded
        /// from the resources in the assembly of ComputerBrowseDialog.
        /// </summary>
        public ComputerBrowseDialogCheckBox(NtServer inputs)
        {
            this.InitializeComponent();
            this.inputs = inputs;
            this.images = new ImageListResourceManager("SyviNia.Common.Properties.Resources", typeof(ComputerBrowseDialog).Assembly, new System.Drawing.Size(16, 16));
            this.computerTreeView.Images = this.images.ImageList;
        }
        /// <summary>
        /// Loads the saved login into the text boxes, starts an empty selection and captures the
        /// tree's node collection as networkNode for all later handlers.
        /// </summary>
        protected override void Restore()
        {
            base.Restore();
            unTextBox.Text = inputs.Username;
            pwTextBox.Text = inputs.Password;
            this.checkedList = new List<string>();
            this.networkNode = (CheckTreeViewNode)this.computerTreeView.Nodes;
        }

        /// <summary>
        /// Scans only the top-level nodes and stops at the first checked one; with no nodes or none
        /// checked, it adds a message and marks the dialog invalid.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);
            bool flag = false;
            foreach (CheckTreeViewNode checkTreeViewNode in this.networkNode)
            {
                if (checkTreeViewNode.Checked)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                e.Append("No computers have been selected.");
                e.Valid = false;
            }
        }

        /// <summary>
        /// First creates a container for each checked name that has none. It then flags every
        /// container whose name is not in checkedList, compared without case, as Deleted; flagged
        /// ones with zero TotalHits are removed outright. Example: checked {A}; containers A, B (5
        /// hits), C (0 hits) → B and C flagged, C removed, B kept.
        /// </summary>
        protected override void Commit()
        {
            base.Commit();
            foreach (string inputName in this.checkedList)
            {
                if ((InputEventContainer)this.inputs.Inputs.Find(typeof(InputEventContainer), inputName) == null)
                {
                    this.inputs.AddNewContainer(inputName);
                }
            }
            // Removal waits until after the loop because the loop indexes Inputs by position, and
            // removing inside it would shift later items.
            List<InputEventContainer> list = new List<InputEventContainer>();
            for (int i = 0; i < this.inputs.Inputs.Count; i++)
            {
                InputEventContainer inputEventContainer = (InputEventContainer)this.inputs.Inputs[i];
                bool flag = false;
                foreach (string a in this.checkedList)
                {
                    if (string.Equals(a, inputEventContainer.InputName, StringComparison.OrdinalIgnoreCase))
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    inputEventContainer.Deleted = true;
                    if (inputEventContainer.TotalHits == 0L)
                    {
                        list.Add(inputEventContainer);
                    }
                }
            }
            if (list.Count > 0)
            {
                foreach (InputEventContainer input in list)
                {
                    this.inputs.Inputs.RemoveforReal(input);
                }
            }
            this.checkedList.Clear();
            this.checkedList = null;
            list.Clear();
            list = null;
            // The login goes to both the server's Options and the server itself.
            inputs.Options.Username = unTextBox.Text;
            inputs.Options.Password = pwTextBox.Text;
            inputs.Username = unTextBox.Text;
            // A null or empty box is stored as an empty password.
            inputs.Password = !String.IsNullOrEmpty(pwTextBox.Text) ? pwTextBox.Text : "";
            // A search still running sees bw as null and stops at its next cancel check.
            if (this.bw != null)
            {
                this.bw.Dispose();
                this.bw = null;
            }
        }

        /// <summary>
        /// Checking adds the node name and unchecking removes one occurrence, so checkedList
        /// follows the tree's check state.
        /// </summary>
        private void computerTreeView_NodeCheckStateChanged(object sender, NodeCheckStateChangedEventArgs e)
        {
            if (e.Node.Checked)
            {
                this.checkedList.Add(e.Node.Name);
                return;
            }
            this.checkedList.Remove(e.Node.Name);
        }

        private void computerTreeView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            // Edit stays disabled with no selection (-1) and on row 0.
            this.editToolStripButton.Enabled = (this.computerTreeView.SelectedIndex > 0);
            if (this.editToolStripButton.Enabled)
            {
                // The row index is offset by one into networkNode (row 3 → networkNode[2]). Edit
                // is also disabled for the local machine's own row.
                this.editToolStripButton.Enabled = (this.networkNode[this.computerTreeView.SelectedIndex - 1].Name != Environment.MachineName);
            }
        }

        /// <summary>
        /// Opens the add dialog on a new container. A new name gets a container copied from the
        /// dialog. An existing name has only its login settings updated, and the user is told.
        /// Either way the node is created if missing, recorded in Computers, and checked.
        /// </summary>
        private void addToolStripButton_Click(object sender, EventArgs e)
        {
            ComputerBrowseAddDialog computerBrowseAddDialog = new ComputerBrowseAddDialog(new InputEventContainer());
            if (computerBrowseAddDialog.Execute())
            {
                InputEventContainer inputEventContainer = (InputEventContainer)this.inputs.Inputs.Find(typeof(InputEventContainer), computerBrowseAddDialog.Input.InputName);
                if (inputEventContainer == null)
                {
                    inputEventContainer = this.inputs.AddNewContainer(computerBrowseAddDialog.Input.InputName, true);
                    inputEventContainer.Assign(computerBrowseAddDialog.Input);
                }
                else
                {
                    // The local machine's login settings are left unchanged even when it is
                    // re-added.
                    if (computerBrowseAddDialog.Input.InputName != Environment.MachineName)
                    {
                        inputEventContainer.UseInheritedLogin = computerBrowseAddDialog.Input.UseInheritedLogin;
                        if (!inputEventContainer.UseInheritedLogin)
                        {
                            inputEventContainer.Options.Username = computerBrowseAddDialog.Input.Options.Username;
                            inputEventContainer.Options.Password = computerBrowseAddDialog.Input.Password;
                            inputEventContainer.Password = computerBrowseAddDialog.Input.Password;
                        }
                    }
                    System.Windows.Forms.MessageBox.Show("Machine already exists in list. Authentication settings were updated.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
                CheckTreeViewNode checkTreeViewNode = (CheckTreeViewNode)this.networkNode.FindName(inputEventContainer.InputName);
                if (checkTreeViewNode == null)
                {
                    checkTreeViewNode = (CheckTreeViewNode)this.networkNode.Add(inputEventContainer.InputName, this.images["Computer"]);
                    this.inputs.Computers.Add(inputEventContainer.InputName);
                }
                checkTreeViewNode.Checked = true;
            }
        }
        /// <summary>
        /// Edits the container behind the selected node, creating one if none exists; flag records
        /// that it was created here.
        /// </summary>
        private void editToolStripButton_Click(object sender, EventArgs e)
        {
            InputEventContainer inputEventContainer = (InputEventContainer)this.inputs.Inputs.Find(typeof(InputEventContainer), this.computerTreeView.SelectedNode.Name);
            bool flag = false;
            if (inputEventContainer == null)
            {
                inputEventContainer = this.inputs.AddNewContainer(this.computerTreeView.SelectedNode.Name, false);
                flag = true;
            }
            ComputerBrowseAddDialog computerBrowseAddDialog = new ComputerBrowseAddDialog(inputEventContainer);
            if (computerBrowseAddDialog.Execute())
            {
                inputEventContainer.Assign(computerBrowseAddDialog.Input);
                ((CheckTreeViewNode)this.computerTreeView.SelectedNode).Checked = true;
            }
            else
            {
                // On cancel, a container made only for this edit is discarded again, unless its
                // node is already checked.
                if (!((CheckTreeViewNode)this.computerTreeView.SelectedNode).Checked && flag)
                {
                    this.inputs.Inputs.Remove(inputEventContainer);
                }
            }
        }
        /// <summary>
        /// Drops the worker before the base cancel so any lookup in progress stops at its next
        /// check.
        /// </summary>
        protected override void Cancel()
        {
            if (this.bw != null)
            {
                this.bw.Dispose();
                this.bw = null;
            }
            base.Cancel();
        }
        /// <summary>
        /// Adds one node per existing container, checked unless that container is Deleted. It then
        /// enables the client panel and OK, which start disabled in InitializeComponent.
        /// </summary>
        private void ComputerBrowseDialogCheckBox_Shown(object sender, EventArgs e)
        {
            for (int i = 0; i < this.inputs.Inputs.Count; i++)
            {
                InputEventContainer inputEventContainer = (InputEventContainer)this.inputs.Inputs[i];
                CheckTreeViewNode checkTreeViewNode = (CheckTreeViewNode)this.networkNode.Add(inputEventContainer.InputName, this.images["Computer"]);
                checkTreeViewNode.Checked = !inputEventContainer.Deleted;
            }
            this.computerTreeView.Refresh();
            this.clientPanel.Enabled = true;
            this.buttonOk.Enabled = true;
        }
        /// <summary>
        /// whichMethod 0 runs network enumeration then DNS, 1 runs only enumeration, 2 runs only
        /// DNS, and any other value does nothing. Each step first checks for cancellation.
        /// </summary>
        private void ThreadLookup(int whichMethod)
        {
            this.bw = new BackgroundWorker();
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;
            this.bw.DoWork += delegate(object o, DoWorkEventArgs args)
            {
                if (whichMethod == 0)
                {
                    if (!this.CheckCancelState())
                    {
                        this.NetEnumLookup();
                    }
                    if (!this.CheckCancelState())
                    {
                        this.DNSLookup();
                    }
                }
                else
                {
                    if (whichMethod == 1)
                    {
                        if (!this.CheckCancelState())
                        {
                            this.NetEnumLookup();
                        }
                    }
                    else
                    {
                        if (whichMethod == 2)
                        {
                            if (!this.CheckCancelState())
                            {
                                this.DNSLookup();
                            }
                        }
                    }
                }
                // Reports cancellation through args.Cancel when the worker was stopped or nulled.
                if (this.CheckCancelState())
                {
                    args.Cancel = true;
                }
            };
            this.bw.ProgressChanged += delegate(object o, ProgressChangedEventArgs args)
            {
            };
            // Completion is raised on the thread that started the worker, so JobDone can touch
            // controls when a search starts from the UI.
            this.bw.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs args)
            {
                this.JobDone();
            };
            this.bw.RunWorkerAsync();
        }

        /// <summary>
        /// Each enumerated name is added on the UI thread through Invoke, and only if no node
        /// matches it ignoring case; new names are also added to Computers.
        /// </summary>
        private void NetEnumLookup() {
            string str = "";
            foreach (string name in NetEnum.EnumComputerNames(this.bw, out str))
            { 
                if (this.CheckCancelState()) return;
                this.Invoke((MethodInvoker)delegate
                {
                    if ((this.networkNode.CaseInsensitiveIndexOfName(name) == -1))
                    {
                        this.networkNode.Add(name, this.images["Computer"]);
                        this.inputs.Computers.Add(name);
                    }
                });
            }
            // A non-empty message from the enumeration is written to the trace.
            if ((str != "")) ThreadTrace.Write(str);
        }
        private void DNSLookup()
        {
            // Resolves the local host's own addresses and then reverse-resolves each one, so this
            // search finds only names for this machine's addresses.
            System.Net.IPAddress[] addressList = System.Net.Dns.GetHostByName(System.Net.Dns.GetHostName()).AddressList;
            string hostName;
            foreach (System.Net.IPAddress ip in addressList)
            {
                if (CheckCancelState()) return;
                hostName = System.Net.Dns.GetHostEntry(ip).HostName;
                // Invoke blocks until the delegate runs, so the shared hostName is read before the
                // next iteration overwrites it.
                this.Invoke((MethodInvoker)delegate
                {
                    if (networkNode.CaseInsensitiveIndexOfName(hostName) == -1)
                    {
                        networkNode.Add(hostName, images["Computer"]);
                        inputs.Computers.Add(hostName);
                    }
                });
            }
        }

        /// <summary>
        /// Restores the UI after a search and merges the containers back into the tree. A name
        /// match ignoring case sets the node's check from Deleted and clears NonDomain. A container
        /// with no node gets a new one and is added to Computers. Example: container "srv1" not
        /// Deleted, node "SRV1" → node checked.
        /// </summary>
        private void JobDone()
        {
            this.ProgressPanel.Visible = false;
            this.clientPanel.Enabled = true;
            this.buttonOk.Enabled = true;
            this.stopButton.Visible = false;
            for (int i = 0; i < this.inputs.Inputs.Count; i++)
            {
                InputEventContainer inputEventContainer = (InputEventContainer)this.inputs.Inputs[i];
                bool flag = false;
                foreach (CheckTreeViewNode checkTreeViewNode in this.networkNode)
                {
                    if (inputEventContainer.InputName.ToLower() == checkTreeViewNode.Name.ToLower())
                    {
                        checkTreeViewNode.Checked = !inputEventContainer.Deleted;
                        inputEventContainer.NonDomain = false;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    CheckTreeViewNode checkTreeViewNode2 = (CheckTreeViewNode)this.networkNode.Add(inputEventContainer.InputName, this.images["Computer"]);
                    checkTreeViewNode2.Checked = !inputEventContainer.Deleted;
                    this.inputs.Computers.Add(inputEventContainer.InputName);
                }
            }
            this.computerTreeView.Refresh();
        }

        /// <summary>
        /// True when no worker exists or cancellation was requested; the lookups poll this between
        /// items.
        /// </summary>
        private bool CheckCancelState()
        {
            return this.bw == null || this.bw.CancellationPending;
        }

        /// <summary>
        /// Requests cancellation, then disposes and nulls the worker so the lookups see it as
        /// cancelled. JobDone restores the UI right away without waiting for the worker to finish.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            if (this.bw != null)
            {
                this.stopButton.Enabled = false;
                this.stopButton.Text = "Stopping...";
                this.bw.CancelAsync();
                if (this.bw != null)
                {
                    this.bw.Dispose();
                    this.bw = null;
                }
                this.JobDone();
            }
        }
        /// <summary>
        /// Clears Computers, the selection list and all nodes, then disables the panel and OK and
        /// shows the progress panel and Stop until JobDone runs. index is passed to ThreadLookup
        /// unchanged.
        /// </summary>
        private void SearchAgain(int index)
        {
            this.inputs.Computers.Clear();
            this.checkedList.Clear();
            this.computerTreeView.Clear();
            this.networkNode.Clear();
            this.ProgressPanel.Visible = true;
            this.clientPanel.Enabled = false;
            this.buttonOk.Enabled = false;
            this.stopButton.Visible = true;
            this.stopButton.Enabled = true;
            this.stopButton.Text = "Stop";
            this.ThreadLookup(index);
        }
        /// <summary>
        /// Menu items map to ThreadLookup modes: both → 0, DNS → 2, NetAPI → 1.
        /// </summary>
        private void allOfTheAboveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SearchAgain(0);
        }
        private void dNSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SearchAgain(2);
        }
        private void enumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SearchAgain(1);
        }
        /// <summary>
        /// All, None and Invert change only the top-level nodes, then redraw the tree.
        /// </summary>
        private void All_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode checkTreeViewNode in this.networkNode)
            {
                checkTreeViewNode.Checked = true;
            }
            this.computerTreeView.Refresh();
        }
        private void None_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode checkTreeViewNode in this.networkNode)
            {
                checkTreeViewNode.Checked = false;
            }
            this.computerTreeView.Refresh();
        }
        private void Invert_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode checkTreeViewNode in this.networkNode)
            {
                checkTreeViewNode.Checked = !checkTreeViewNode.Checked;
            }
            this.computerTreeView.Refresh();
        }
        /// <summary>
        /// Disposes the designer components, such as the tooltip, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the form. OK and the client panel start disabled and are enabled when the form
        /// is shown or when a search ends.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            StringFormat stringFormat = new StringFormat();
            StringFormat stringFormat2 = new StringFormat();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ComputerBrowseDialogCheckBox));
            this.column = new ViewColumn();
            this.domainGroupBox = new GroupBox();
            this.ProgressPanel = new Panel();
            this.ProgressLabel = new Label();
            this.ComputerGatheringProgress = new GelProgress();
            this.computerTreeView = new CheckTreeView();
            this.viewColumn = new ViewColumn();
            this.otherSpyBar = new SpyBar();
            this.addToolStripButton = new ToolStripButton();
            this.editToolStripButton = new ToolStripButton();
            this.toolStripDropDownButton1 = new ToolStripDropDownButton();
            this.enumToolStripMenuItem = new ToolStripMenuItem();
            this.dNSToolStripMenuItem = new ToolStripMenuItem();
            this.allOfTheAboveToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.All = new ToolStripButton();
            this.None = new ToolStripButton();
            this.Invert = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.stopButton = new Button();
            this.PCGatheringToolTip = new ToolTip(this.components);
            this.authGroupBox = new GroupBox();
            this.pwTextBox = new TextBox();
            this.unTextBox = new TextBox();
            this.pwLabel = new Label();
            this.unLabel = new Label();
            this.label1 = new Label();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.domainGroupBox.SuspendLayout();
            this.ProgressPanel.SuspendLayout();
            this.otherSpyBar.SuspendLayout();
            this.authGroupBox.SuspendLayout();
            base.SuspendLayout();
            this.buttonOk.Enabled = false;
            this.lowerPanel.Controls.Add(this.stopButton);
            this.lowerPanel.Location = new System.Drawing.Point(0, 469);
            this.lowerPanel.Size = new System.Drawing.Size(369, 40);
            this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
            this.lowerPanel.Controls.SetChildIndex(this.stopButton, 0);
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Controls.Add(this.authGroupBox);
            this.clientPanel.Controls.Add(this.domainGroupBox);
            this.clientPanel.Enabled = false;
            this.clientPanel.Size = new System.Drawing.Size(369, 469);
            this.buttonsPanel.Location = new System.Drawing.Point(193, 0);
            this.column.FillWidth = true;
            this.column.ID = "ViewColumn";
            this.column.Text = "ViewColumn";
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            this.column.TextFormat = stringFormat;
            this.column.Width = 307;
            this.domainGroupBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.domainGroupBox.Controls.Add(this.ProgressPanel);
            this.domainGroupBox.Controls.Add(this.computerTreeView);
            this.domainGroupBox.Controls.Add(this.otherSpyBar);
            this.domainGroupBox.Location = new System.Drawing.Point(12, 121);
            this.domainGroupBox.Name = "domainGroupBox";
            this.domainGroupBox.Size = new System.Drawing.Size(346, 338);
            this.domainGroupBox.TabIndex = 2;
            this.domainGroupBox.TabStop = false;
            this.domainGroupBox.Text = "Computers";
            this.ProgressPanel.BackColor = SystemColors.Window;
            this.ProgressPanel.BorderStyle = BorderStyle.FixedSingle;
            this.ProgressPanel.Controls.Add(this.ProgressLabel);
            this.ProgressPanel.Controls.Add(this.ComputerGatheringProgress);
            this.ProgressPanel.Location = new System.Drawing.Point(22, 141);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(280, 60);
            this.ProgressPanel.TabIndex = 7;
            this.ProgressPanel.Visible = false;
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new Font("Tahoma", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ProgressLabel.Location = new System.Drawing.Point(3, 6);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(127, 13);
            this.ProgressLabel.TabIndex = 3;
            this.ProgressLabel.Text = "Gathering computers";
            this.ComputerGatheringProgress.Dock = DockStyle.Bottom;
            this.ComputerGatheringProgress.Location = new System.Drawing.Point(0, 28);
            this.ComputerGatheringProgress.Marquee = true;
            this.ComputerGatheringProgress.Name = "ComputerGatheringProgress";
            this.ComputerGatheringProgress.Size = new System.Drawing.Size(278, 30);
            this.ComputerGatheringProgress.TabIndex = 2;
            this.computerTreeView.BackColor = SystemColors.Window;
            this.computerTreeView.Changing = false;
            this.computerTreeView.Columns.Add(this.viewColumn);
            this.computerTreeView.Dock = DockStyle.Fill;
            this.computerTreeView.LinkColor = SystemColors.HotTrack;
            this.computerTreeView.Location = new System.Drawing.Point(3, 41);
            this.computerTreeView.Name = "computerTreeView";
            this.computerTreeView.PreviewTextColor = SystemColors.ControlDarkDark;
            this.computerTreeView.SelectedColor = SystemColors.Highlight;
            this.computerTreeView.SelectedIndex = -1;
            this.computerTreeView.SelectedNode = null;
            this.computerTreeView.SelectedTextColor = SystemColors.HighlightText;
            this.computerTreeView.ShowHeader = false;
            this.computerTreeView.Size = new System.Drawing.Size(340, 294);
            this.computerTreeView.TabIndex = 6;
            this.computerTreeView.NodeCheckStateChanged += new NodeCheckStateChangedEventHandler(this.computerTreeView_NodeCheckStateChanged);
            this.computerTreeView.SelectionChanged += new ViewSelectionChangedEventHandler(this.computerTreeView_SelectionChanged);
            this.viewColumn.FillWidth = true;
            this.viewColumn.ID = "ViewColumn";
            this.viewColumn.Text = "ViewColumn";
            stringFormat2.Alignment = StringAlignment.Near;
            stringFormat2.FormatFlags = StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = StringAlignment.Center;
            stringFormat2.Trimming = StringTrimming.EllipsisCharacter;
            this.viewColumn.TextFormat = stringFormat2;
            this.viewColumn.Width = 337;
            this.otherSpyBar.GripStyle = ToolStripGripStyle.Hidden;
            this.otherSpyBar.Items.AddRange(new ToolStripItem[]
			{
				this.addToolStripButton,
				this.editToolStripButton,
				this.toolStripDropDownButton1,
				this.toolStripSeparator1,
				this.All,
				this.None,
				this.Invert,
				this.toolStripSeparator2
			});
            this.otherSpyBar.Location = new System.Drawing.Point(3, 16);
            this.otherSpyBar.Name = "otherSpyBar";
            this.otherSpyBar.Size = new System.Drawing.Size(340, 25);
            this.otherSpyBar.TabIndex = 5;
            this.addToolStripButton.Image = (Image)resources.GetObject("addToolStripButton.Image");
            this.addToolStripButton.ImageTransparentColor = Color.Magenta;
            this.addToolStripButton.Name = "addToolStripButton";
            this.addToolStripButton.Size = new System.Drawing.Size(49, 22);
            this.addToolStripButton.Text = "Add";
            this.addToolStripButton.Click += new EventHandler(this.addToolStripButton_Click);
            this.editToolStripButton.Image = (Image)resources.GetObject("editToolStripButton.Image");
            this.editToolStripButton.ImageTransparentColor = Color.Magenta;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Size = new System.Drawing.Size(47, 22);
            this.editToolStripButton.Text = "Edit";
            this.editToolStripButton.Click += new EventHandler(this.editToolStripButton_Click);
            this.toolStripDropDownButton1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.enumToolStripMenuItem,
				this.dNSToolStripMenuItem,
				this.allOfTheAboveToolStripMenuItem
			});
            this.toolStripDropDownButton1.Image = (Image)resources.GetObject("toolStripDropDownButton1.Image");
            this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(71, 22);
            this.toolStripDropDownButton1.Text = "Search";
            this.toolStripDropDownButton1.ToolTipText = "Attempt to search for more Computers";
            this.enumToolStripMenuItem.Image = (Image)resources.GetObject("enumToolStripMenuItem.Image");
            this.enumToolStripMenuItem.Name = "enumToolStripMenuItem";
            this.enumToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.enumToolStripMenuItem.Text = "NetAPI";
            this.enumToolStripMenuItem.Click += new EventHandler(this.enumToolStripMenuItem_Click);
            this.dNSToolStripMenuItem.Image = (Image)resources.GetObject("dNSToolStripMenuItem.Image");
            this.dNSToolStripMenuItem.Name = "dNSToolStripMenuItem";
            this.dNSToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.dNSToolStripMenuItem.Text = "DNS";
            this.dNSToolStripMenuItem.Click += new EventHandler(this.dNSToolStripMenuItem_Click);
            this.allOfTheAboveToolStripMenuItem.Image = (Image)resources.GetObject("allOfTheAboveToolStripMenuItem.Image");
            this.allOfTheAboveToolStripMenuItem.Name = "allOfTheAboveToolStripMenuItem";
            this.allOfTheAboveToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.allOfTheAboveToolStripMenuItem.Text = "Both of the Above";
            this.allOfTheAboveToolStripMenuItem.Click += new EventHandler(this.allOfTheAboveToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.All.Image = (Image)resources.GetObject("All.Image");
            this.All.ImageTransparentColor = Color.Magenta;
            this.All.Name = "All";
            this.All.Size = new System.Drawing.Size(41, 22);
            this.All.Text = "All";
            this.All.Click += new EventHandler(this.All_Click);
            this.None.Image = (Image)resources.GetObject("None.Image");
            this.None.ImageTransparentColor = Color.Magenta;
            this.None.Name = "None";
            this.None.Size = new System.Drawing.Size(56, 22);
            this.None.Text = "None";
            this.None.Click += new EventHandler(this.None_Click);
            this.Invert.Image = (Image)resources.GetObject("Invert.Image");
            this.Invert.ImageTransparentColor = Color.Magenta;
            this.Invert.Name = "Invert";
            this.Invert.Size = new System.Drawing.Size(57, 20);
            this.Invert.Text = "Invert";
            this.Invert.Click += new EventHandler(this.Invert_Click);
            this.toolStripSeparator2.Alignment = ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            this.stopButton.Font = new Font("Tahoma", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.stopButton.Location = new System.Drawing.Point(18, 6);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 6;
            this.stopButton.Text = "Stop";
            this.PCGatheringToolTip.SetToolTip(this.stopButton, "Stop Gathering Computers");
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Visible = false;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            this.authGroupBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.authGroupBox.Controls.Add(this.pwTextBox);
            this.authGroupBox.Controls.Add(this.unTextBox);
            this.authGroupBox.Controls.Add(this.pwLabel);
            this.authGroupBox.Controls.Add(this.unLabel);
            this.authGroupBox.Location = new System.Drawing.Point(12, 34);
            this.authGroupBox.Name = "authGroupBox";
            this.authGroupBox.Size = new System.Drawing.Size(343, 81);
            this.authGroupBox.TabIndex = 3;
            this.authGroupBox.TabStop = false;
            this.authGroupBox.Text = "Authorization";
            this.pwTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.pwTextBox.Location = new System.Drawing.Point(78, 47);
            this.pwTextBox.Name = "pwTextBox";
            this.pwTextBox.PasswordChar = '*';
            this.pwTextBox.Size = new System.Drawing.Size(249, 20);
            this.pwTextBox.TabIndex = 3;
            this.unTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.unTextBox.Location = new System.Drawing.Point(78, 20);
            this.unTextBox.Name = "unTextBox";
            this.unTextBox.Size = new System.Drawing.Size(249, 20);
            this.unTextBox.TabIndex = 2;
            this.pwLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.pwLabel.AutoSize = true;
            this.pwLabel.Location = new System.Drawing.Point(19, 50);
            this.pwLabel.Name = "pwLabel";
            this.pwLabel.Size = new System.Drawing.Size(53, 13);
            this.pwLabel.TabIndex = 1;
            this.pwLabel.Text = "Password";
            this.unLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.unLabel.AutoSize = true;
            this.unLabel.Location = new System.Drawing.Point(17, 23);
            this.unLabel.Name = "unLabel";
            this.unLabel.Size = new System.Drawing.Size(55, 13);
            this.unLabel.TabIndex = 0;
            this.unLabel.Text = "Username";
            this.label1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(259, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Enter login details to access the selected computers.";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(369, 509);
            base.Name = "ComputerBrowseDialogCheckBox";
            this.Text = "Browse for Computers";
            base.Shown += new EventHandler(this.ComputerBrowseDialogCheckBox_Shown);
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.domainGroupBox.ResumeLayout(false);
            this.domainGroupBox.PerformLayout();
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            this.otherSpyBar.ResumeLayout(false);
            this.otherSpyBar.PerformLayout();
            this.authGroupBox.ResumeLayout(false);
            this.authGroupBox.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
