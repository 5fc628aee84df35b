/*
 * Lets the user pick which event logs to import from a computer. A background worker opens an
 * event log session on the first server in the list, using the given credentials. It collects each
 * log name with a size figure into FullList, and JobDone then fills a checkable tree with every
 * entry checked. Restore starts the first lookup and Refresh starts another; Stop, Commit and
 * Cancel drop the current worker, and CheckCancelState lets a running worker see that it is no
 * longer current. Column clicks re-sort FullList and RebuildView redraws the tree while keeping
 * check marks, and on OK OnValidate demands at least one checked log before Commit copies the
 * checked names into Logs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;
using System.Security;

namespace SyviNia.Loader.Inputs.Display
{
    public class WindowsEventPCLogDialog
        : OkCancelDialog
    {

        /// <summary>
        /// Credentials handed to EventLogSession on every lookup; the password is converted once in
        /// the constructor and reused by Refresh.
        /// </summary>
        private string domain = null;
        private string user = null;
        private SecureString pass = null;

        private ImageListResourceManager images = null;
        /// <summary>
        /// Root node collection of the tree, assigned in Restore; every handler that iterates it
        /// relies on Restore having run first.
        /// </summary>
        private CheckTreeViewNode networkNode = null;
        private List<string> servers = new List<string>();
        /// <summary>
        /// Name and size pairs from the latest lookup, the master data for sorting and rebuilding
        /// the tree. The worker thread fills it and the UI thread reads it in JobDone after the
        /// work ends; Refresh clears it.
        /// </summary>
        private List<KeyValuePair<string, long>> FullList = new List<KeyValuePair<string, long>>();
        /// <summary>
        /// The current worker, or null after Stop, Commit or Cancel; workers compare themselves to
        /// it to decide whether they were replaced.
        /// </summary>
        private BackgroundWorker bw = null;
        private List<string> selectedLogs = new List<string>();
        /// <summary>
        /// Cleared at the start of each DoWork and set by JobDone, so JobDone runs once per lookup
        /// even though both Stop and the completion handler can call it.
        /// </summary>
        private bool inUse = false;
        /// <summary>
        /// Direction of the next Log Name click: false sorts ascending, true descending.
        /// </summary>
        private bool sortFlipper = false;
        /// <summary>
        /// Direction of the next Records click: true sorts ascending. JobDone sets it because it
        /// has just sorted descending, so the first click flips the order.
        /// </summary>
        private bool sortFlipper2 = false;

        /// <summary>
        /// Set by the worker when the lookup throws; JobDone shows it only when nothing was
        /// collected.
        /// </summary>
        private string LastError = "";

        /// <summary>
        /// servers needs at least one entry, since Restore and Refresh read servers[0]; the list is
        /// kept by reference.
        /// </summary>
        public WindowsEventPCLogDialog(List<string> servers, string domain, string username, string password)
        {
            this.InitializeComponent();
            this.servers = servers;

            this.domain = domain;
            this.user = username;
            this.pass = AssignPassword(password);
            
            // The "EventLog" image used for every tree node comes from this manager.
            this.images = new ImageListResourceManager("SyviNia.Common.Properties.Resources", typeof(ComputerBrowseDialog).Assembly, new Size(16, 16));
            this.logTreeView.Images = this.images.ImageList;
        }

        /// <summary>
        /// Copies each character into a new SecureString. A null password makes the foreach throw,
        /// so callers must pass a string, possibly empty.
        /// </summary>
        public SecureString AssignPassword(string pw)
        {
            SecureString ss = new SecureString();

            string pass = pw;
            
            foreach (char ltr in pass)
            {
                ss.AppendChar(ltr);
            }

            return ss;
        }

        public List<string> Logs
        {
            get { return this.selectedLogs; }
        }

        protected override void Restore()
        {
            base.Restore();

            // Must run before any check-box handler, since they all iterate networkNode.
            this.networkNode = (CheckTreeViewNode)this.logTreeView.Nodes;

            if (this.servers.Count > 1)
            {
                // Only the first server is ever queried, so with several servers the caption names
                // the one the list came from.
                this.domainGroupBox.Text = "List generated from : " + this.servers[0];
            }

            // Starts the first lookup when the dialog is restored; an empty server list throws
            // here.
            this.ThreadLookup(this.servers[0], this.domain, this.user, this.pass);
        
        }

        protected override void OnValidate(SyviNia.Common.Display.ValidateEventArgs e)
        {
            base.OnValidate(e);

            // Make sure we have at least one selected.
            bool hasSelected = false;

            // Stops at the first checked node; an empty tree, for example after a failed lookup,
            // leaves the result invalid with this message.
            foreach (CheckTreeViewNode node in this.networkNode)
            {
                if (node.Checked)
                {
                    hasSelected = true;
                    break;
                }
            }

            if (!hasSelected)
            {
                e.Valid = false;
                e.Message = "Please select at least one event log.";
            }
        }

        /// <summary>
        /// Records checked names in current tree order, then drops the worker so a lookup still
        /// running sees it was replaced.
        /// </summary>
        protected override void Commit()
        {
            base.Commit();

            this.selectedLogs.Clear();

            foreach (CheckTreeViewNode node in this.networkNode)
            {
                if (node.Checked)
                {
                    this.selectedLogs.Add(node.Name);
                }
            }

            if (this.bw != null)
            {
                this.bw.Dispose();
                this.bw = null;
            }
        }

        /// <summary>
        /// Same worker release as Commit, done before the base dialog cancels.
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
        /// Fills the second column with the size stored as node data when the node was added; nodes
        /// whose data is not a long keep whatever the column had.
        /// </summary>
        private void logTreeView_NeedData(object sender, TreeViewNeedDataEventArgs e)
        {
            if (e.Node != null)
            {
                if (e.Node.UserData is long)
                {
                    e.Item[1] = (Convert.ToInt64((long)e.Node.UserData)).ToString();
                }
            }
        }

        /// <summary>
        /// Determine if you are querying the local pc by PC Name, Domain/IP or "localhost".
        /// </summary>
        private bool IsLocalPC(string pc)
        {
            // Matches are exact and case-sensitive, and the local host's IPv4 addresses are
            // resolved through DNS on every call.
            if (pc == "127.0.0.1")
                return true;
            if (pc == System.Environment.MachineName)
                return true;

            foreach (IPAddress address in System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList)
            {
                // skip ipv6 addresses
                if (address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    continue;

                if (pc == address.ToString())  // this is us!
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh worker and stores it in bw, replacing any earlier one; a replaced worker
        /// then fails CheckCancelState and its completion is ignored.
        /// </summary>
        private void ThreadLookup(string pc, string domain, string user, SecureString pass)
        {
            this.bw = new BackgroundWorker();
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;

            this.bw.DoWork += new DoWorkEventHandler(
                    delegate(object o, DoWorkEventArgs args)
                    {
                        BackgroundWorker worker = (BackgroundWorker)o;
                        // Reset per run so a previous error or JobDone call does not carry over.
                        this.LastError = "";
                        this.inUse = false;
                        try
                        {
                            // The credentialed session is used to list log names, which are sorted
                            // before sizes are read.
                            EventLogSession session = new EventLogSession(pc, domain, user, pass, SessionAuthentication.Default);
                            List<string> eventList = new List<string>();

                            if (this.CheckCancelState(worker))
                            {
                                session.Dispose();
                                session = null;
                                args.Cancel = true;
                                return;
                            }
                            
                            // Get the names of all the event logs.
                            foreach (string log in session.GetLogNames())
                            {
                                if (this.CheckCancelState(worker))
                                    args.Cancel = true;

                                eventList.Add(log);
                            }


                            eventList.Sort();

                            // needs to be local and no domain set.
                            if (this.IsLocalPC(pc) && String.IsNullOrEmpty(domain))
                            {
                                // For the local machine with no domain, the session is reopened
                                // with null domain, user and password for reading log sizes.
                                session.Dispose();
                                session = null;
                                session = new EventLogSession(pc, null, null, null, SessionAuthentication.Default);
                            }


                            if (this.CheckCancelState(worker))
                            {
                                session.Dispose();
                                session = null;
                                args.Cancel = true;
                                return;
                            }

                            // Find the event log size.  The unique event logs are contained in 'Applications and Service Logs'.
                            foreach(string eventLog in eventList)
                            {
                                // Stays zero when the session is null, the lookup throws, or
                                // RecordCount has no value.
                                long cnt = 0;

                                if (this.CheckCancelState(worker))
                                {
                                    args.Cancel = true;
                                    session.Dispose();
                                    session = null;
                                    return;
                                }

                                if (session != null)
                                {
                                    //  In the a rare case that the event log is corrupted, or could not be access, this will catch
                                    // the execption, and set the size to equal zero.
                                    try
                                    {
                                        EventLogInformation info = session.GetLogInformation(eventLog, PathType.LogName);

                                        // Only take the size when the log reports a record count.
                                        //  Due to possible access and file corruption problems, any event log that is set
                                        //  to zero will be included in the event log import list.  You have to scroll 
                                        // to the bottom of the list to see these entries.

                                        if (info.RecordCount != null)
                                        {
                                            // Takes the log's FileSize, not its record count. If
                                            // FileSize is null the cast throws and the catch sets
                                            // zero.
                                            cnt = (long)info.FileSize;
                                        }
                                    }
                                    catch
                                    {
                                        // Something went wrong getting the information about the log file.  Just set the cnt to zero.
                                        cnt = 0;
                                    }
                                }


                                KeyValuePair<string, long> pair = new KeyValuePair<string, long>(eventLog, cnt);
                                // KeyValuePair equality compares both name and size, so only an
                                // identical pair is skipped.
                                if (!this.FullList.Contains(pair))
                                {
                                    this.FullList.Add(pair);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure ends the whole run; pairs added before it stay in
                            // FullList and are still shown.
                            this.LastError = "There was a problem connection, authenticating, or obtaining the event log list. ERROR : " + e.Message;
                        }
                        
                        if (this.CheckCancelState(worker))
                            args.Cancel = true;
                    }
                    );

            this.bw.ProgressChanged += new
                ProgressChangedEventHandler(
                    delegate(object o, ProgressChangedEventArgs args)
                    {
                    }
                    );

            this.bw.RunWorkerCompleted += new
                RunWorkerCompletedEventHandler(delegate(object o, RunWorkerCompletedEventArgs args)
                {
                    // Runs JobDone when this worker is still current, or when Stop, Commit or
                    // Cancel has nulled bw; a worker replaced by Refresh has o different from bw,
                    // so its result is dropped.
                    if (!this.inUse && (o == this.bw || this.bw == null))
                        this.JobDone();

                });

            this.bw.RunWorkerAsync();

        }

        /// <summary>
        /// Runs on the UI thread after the work ends; the inUse flag set first blocks a second call
        /// for the same lookup.
        /// </summary>
        private void JobDone()
        {
            this.inUse = true;

            this.FullList.Sort(delegate(KeyValuePair<string,long> firstPair, KeyValuePair<string,long> nextPair)
            {                
                // Descending by size: sizes 5, 20, 0 become 20, 5, 0, so unreadable logs with size
                // zero sink to the bottom.
                return nextPair.Value.CompareTo(firstPair.Value);
            });

            this.sortFlipper2 = true;

            try
            {
                // Changing is cleared in finally so the tree leaves batch mode even if an add
                // throws.
                this.logTreeView.Changing = true;

                for (int i = 0; i < this.FullList.Count; ++i)
                {
                    var node = (CheckTreeViewNode)networkNode.Add(FullList[i].Key, this.images["EventLog"], FullList[i].Value as object);
                    node.Checked = true;
                }
            }
            finally
            {
                this.logTreeView.Changing = false;
            }

            this.ProgressPanel.Visible = false;
            this.stopButton.Visible = false;
            // OK and the list stay disabled when nothing was collected, for example after a
            // connection error.
            this.clientPanel.Enabled = (FullList.Count == 0 ? false : true);
            this.buttonOk.Enabled = this.clientPanel.Enabled;

            // An error is reported only when it left the list empty; a partial list is shown
            // without the message.
            if (this.FullList.Count == 0 && this.LastError != "")
            {
                MessageBox.Show(this.LastError);
            }
        }

        private bool CheckCancelState()
        {
            return (this.bw == null || this.bw.CancellationPending);
        }

        /// <summary>
        /// The given worker counts as cancelled once cancellation is requested or it is no longer
        /// the dialog's current worker.
        /// </summary>
        private bool CheckCancelState(BackgroundWorker worker)
        {
            // Reads bw once, so a concurrent Stop or Refresh is compared against a single value.
            BackgroundWorker current = this.bw;
            return (current != worker || worker.CancellationPending);
        }

        /// <summary>
        /// The worker is disposed and nulled right after CancelAsync, so CheckCancelState inside
        /// the running work sees it is no longer current and stops at its next check; JobDone then
        /// shows whatever was collected once the work has ended.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            if (this.bw != null)
            {
                // Kept because bw is nulled below and the worker's IsBusy is still needed
                // afterwards.
                BackgroundWorker worker = this.bw;
                this.stopButton.Enabled = false;
                this.stopButton.Text = "Stopping...";
                this.bw.CancelAsync();

                // Release instantly
                if (this.bw != null)
                {
                    // The nulled bw is what CheckCancelState in the running work detects; the
                    // completion handler then passes its bw == null test.
                    this.bw.Dispose();
                    this.bw = null;
                }

                // Localized Case
                if (!this.inUse && !worker.IsBusy)
                    this.JobDone();
            }
        }

        private void All_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in networkNode)
                node.Checked = true;

            // Repaints so the new check states show at once.
            this.logTreeView.Refresh();
        }

        private void None_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in networkNode)
                node.Checked = false;

            this.logTreeView.Refresh();
        }

        private void Invert_Click(object sender, EventArgs e)
        {
            foreach (CheckTreeViewNode node in networkNode)
                node.Checked = !node.Checked;


            this.logTreeView.Refresh();
        }

        /// <summary>
        /// Sorts FullList, then rebuilds the tree. Name clicks alternate ascending and descending.
        /// After JobDone, the first Records click turns sizes 20, 5, 0 into 0, 5, 20, and the
        /// second turns them back.
        /// </summary>
        private void logTreeView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
        {

            if (e.ColumnIndex == 0)
            {
                if (this.sortFlipper == false)
                {
                    this.FullList.Sort(delegate(KeyValuePair<string, long> firstPair, KeyValuePair<string, long> nextPair)
                    {
                        return firstPair.Key.CompareTo(nextPair.Key);
                    }
                    );
                    this.sortFlipper = true;
                }
                else
                {
                    this.FullList.Sort(delegate(KeyValuePair<string, long> firstPair, KeyValuePair<string, long> nextPair)
                    {
                        return nextPair.Key.CompareTo(firstPair.Key);
                    }
                    );
                    this.sortFlipper = false;
                }
            }
            else if(e.ColumnIndex == 1)
            {
                if (this.sortFlipper2 == false)
                {
                    this.FullList.Sort(delegate(KeyValuePair<string, long> firstPair, KeyValuePair<string, long> nextPair)
                    {
                        return nextPair.Value.CompareTo(firstPair.Value);
                    }
                    );
                    this.sortFlipper2 = true;
                }
                else
                {
                    this.FullList.Sort(delegate(KeyValuePair<string, long> firstPair, KeyValuePair<string, long> nextPair)
                    {
                        return firstPair.Value.CompareTo(nextPair.Value);
                    }
                    );
                    this.sortFlipper2 = false;
                }
            }


            this.RebuildView();
        }

        /// <summary>
        /// Remembers checked names, clears the tree and re-adds FullList in its current order,
        /// restoring each node's check by exact name.
        /// </summary>
        private void RebuildView()
        {
            // Keep any that were checked.
            List<string> checkLogs = new List<string>();
            foreach (CheckTreeViewNode logFile in networkNode)
            {
                if (logFile.Checked)
                    checkLogs.Add(logFile.Name);
            }
            this.networkNode.Clear();

            for (int i = 0; i < this.FullList.Count; ++i )
            {   
                string eventLogName = this.FullList[i].Key;

                // A name differing only in case from one already added reuses that node and only
                // updates its check, so such names share one row.
                int itemIndex = networkNode.CaseInsensitiveIndexOfName(eventLogName);
                if (itemIndex == -1)
                {
                    var node = (CheckTreeViewNode)networkNode.Add(eventLogName, this.images["EventLog"], this.FullList[i].Value as object);
                    node.Checked = checkLogs.Contains(eventLogName);
                }
                else
                {
                    ((CheckTreeViewNode)this.networkNode[itemIndex]).Checked = checkLogs.Contains(eventLogName);
                }

            }

            // Invalidate rather than Refresh, so the repaint happens on the next paint cycle.
            this.logTreeView.Invalidate();

        }

        /// <summary>
        /// Clears the list and tree and disables OK before a new lookup on the first server; a
        /// lookup still running is replaced, not awaited.
        /// </summary>
        private void refereshButton_Click(object sender, EventArgs e)
        {
            this.ProgressPanel.Visible = true;
            this.stopButton.Enabled = true;
            this.stopButton.Text = "Stop";
            this.stopButton.Visible = true;

            this.FullList.Clear();
            this.clientPanel.Enabled = (FullList.Count == 0 ? false : true);
            this.buttonOk.Enabled = this.clientPanel.Enabled;
            this.logTreeView.Clear();

            this.ThreadLookup(this.servers[0], this.domain, this.user, this.pass);

        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox domainGroupBox;
        private SyviNia.Controls.ViewColumn column;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.ToolTip PCGatheringToolTip;
        private System.Windows.Forms.Panel ProgressPanel;
        private System.Windows.Forms.Label ProgressLabel;
        private SyviNia.Controls.GelProgress ComputerGatheringProgress;
        private SyviNia.Controls.CheckTreeView logTreeView;
        private SyviNia.Controls.ViewColumn logViewColumn;
        private SyviNia.Controls.SpyBar otherSpyBar;
        private System.Windows.Forms.ToolStripButton All;
        private System.Windows.Forms.ToolStripButton None;
        private System.Windows.Forms.ToolStripButton Invert;
        private SyviNia.Controls.ViewColumn recordViewColumn;
        private System.Windows.Forms.ToolStripButton refereshButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and the client panel start disabled; JobDone enables them once at least one log is
        /// listed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsEventPCLogDialog));
            this.column = new SyviNia.Controls.ViewColumn();
            this.domainGroupBox = new System.Windows.Forms.GroupBox();
            this.ProgressPanel = new System.Windows.Forms.Panel();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.ComputerGatheringProgress = new SyviNia.Controls.GelProgress();
            this.logTreeView = new SyviNia.Controls.CheckTreeView();
            this.logViewColumn = new SyviNia.Controls.ViewColumn();
            this.recordViewColumn = new SyviNia.Controls.ViewColumn();
            this.otherSpyBar = new SyviNia.Controls.SpyBar();
            this.All = new System.Windows.Forms.ToolStripButton();
            this.None = new System.Windows.Forms.ToolStripButton();
            this.Invert = new System.Windows.Forms.ToolStripButton();
            this.stopButton = new System.Windows.Forms.Button();
            this.PCGatheringToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.refereshButton = new System.Windows.Forms.ToolStripButton();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.domainGroupBox.SuspendLayout();
            this.ProgressPanel.SuspendLayout();
            this.otherSpyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Enabled = false;
            // 
            // lowerPanel
            // 
            this.lowerPanel.Controls.Add(this.stopButton);
            this.lowerPanel.Location = new System.Drawing.Point(0, 358);
            this.lowerPanel.Size = new System.Drawing.Size(369, 40);
            this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
            this.lowerPanel.Controls.SetChildIndex(this.stopButton, 0);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.domainGroupBox);
            this.clientPanel.Enabled = false;
            this.clientPanel.Size = new System.Drawing.Size(369, 358);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(193, 0);
            // 
            // column
            // 
            this.column.FillWidth = true;
            this.column.ID = "ViewColumn";
            this.column.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.column.TextFormat = stringFormat1;
            this.column.Width = 307;
            // 
            // domainGroupBox
            // 
            this.domainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.domainGroupBox.Controls.Add(this.ProgressPanel);
            this.domainGroupBox.Controls.Add(this.logTreeView);
            this.domainGroupBox.Controls.Add(this.otherSpyBar);
            this.domainGroupBox.Location = new System.Drawing.Point(12, 12);
            this.domainGroupBox.Name = "domainGroupBox";
            this.domainGroupBox.Size = new System.Drawing.Size(346, 338);
            this.domainGroupBox.TabIndex = 2;
            this.domainGroupBox.TabStop = false;
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.BackColor = System.Drawing.SystemColors.Window;
            this.ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ProgressPanel.Controls.Add(this.ProgressLabel);
            this.ProgressPanel.Controls.Add(this.ComputerGatheringProgress);
            this.ProgressPanel.Location = new System.Drawing.Point(22, 141);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(280, 60);
            this.ProgressPanel.TabIndex = 7;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.Location = new System.Drawing.Point(3, 6);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(125, 13);
            this.ProgressLabel.TabIndex = 3;
            this.ProgressLabel.Text = "Gathering event logs";
            // 
            // ComputerGatheringProgress
            // 
            this.ComputerGatheringProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ComputerGatheringProgress.Location = new System.Drawing.Point(0, 28);
            this.ComputerGatheringProgress.Marquee = true;
            this.ComputerGatheringProgress.Name = "ComputerGatheringProgress";
            this.ComputerGatheringProgress.Size = new System.Drawing.Size(278, 30);
            this.ComputerGatheringProgress.TabIndex = 2;
            // 
            // logTreeView
            // 
            this.logTreeView.BackColor = System.Drawing.SystemColors.Window;
            this.logTreeView.Changing = false;
            this.logTreeView.Columns.Add(this.logViewColumn);
            this.logTreeView.Columns.Add(this.recordViewColumn);
            this.logTreeView.Cursor = System.Windows.Forms.Cursors.Default;
            this.logTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTreeView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.logTreeView.Location = new System.Drawing.Point(3, 41);
            this.logTreeView.Name = "logTreeView";
            this.logTreeView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.logTreeView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.logTreeView.SelectedIndex = -1;
            this.logTreeView.SelectedNode = null;
            this.logTreeView.SelectedTextColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.logTreeView.Size = new System.Drawing.Size(340, 294);
            this.logTreeView.TabIndex = 6;
            this.logTreeView.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.logTreeView_NeedData);
            this.logTreeView.ColumnClicked += new SyviNia.Controls.ViewColumnClickedEventHandler(this.logTreeView_ColumnClicked);
            // 
            // logViewColumn
            // 
            this.logViewColumn.FillWidth = true;
            this.logViewColumn.ID = "Log";
            this.logViewColumn.Text = "Log Name";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.logViewColumn.TextFormat = stringFormat2;
            this.logViewColumn.Width = 287;
            // 
            // recordViewColumn
            // 
            this.recordViewColumn.ID = "Records";
            this.recordViewColumn.Text = "Records";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.recordViewColumn.TextFormat = stringFormat3;
            // 
            // otherSpyBar
            // 
            this.otherSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.otherSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.All,
            this.None,
            this.Invert,
            this.refereshButton});
            this.otherSpyBar.Location = new System.Drawing.Point(3, 16);
            this.otherSpyBar.Name = "otherSpyBar";
            this.otherSpyBar.Size = new System.Drawing.Size(340, 25);
            this.otherSpyBar.TabIndex = 5;
            // 
            // All
            // 
            this.All.Image = ((System.Drawing.Image)(resources.GetObject("All.Image")));
            this.All.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.All.Name = "All";
            this.All.Size = new System.Drawing.Size(41, 22);
            this.All.Text = "All";
            this.All.Click += new System.EventHandler(this.All_Click);
            // 
            // None
            // 
            this.None.Image = ((System.Drawing.Image)(resources.GetObject("None.Image")));
            this.None.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.None.Name = "None";
            this.None.Size = new System.Drawing.Size(56, 22);
            this.None.Text = "None";
            this.None.Click += new System.EventHandler(this.None_Click);
            // 
            // Invert
            // 
            this.Invert.Image = ((System.Drawing.Image)(resources.GetObject("Invert.Image")));
            this.Invert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Invert.Name = "Invert";
            this.Invert.Size = new System.Drawing.Size(57, 22);
            this.Invert.Text = "Invert";
            this.Invert.Click += new System.EventHandler(this.Invert_Click);
            // 
            // stopButton
            // 
            this.stopButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stopButton.Location = new System.Drawing.Point(18, 6);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 6;
            this.stopButton.Text = "Stop";
            this.PCGatheringToolTip.SetToolTip(this.stopButton, "Stop Gathering Computers");
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // refereshButton
            // 
            this.refereshButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.refereshButton.Image = ((System.Drawing.Image)(resources.GetObject("refereshButton.Image")));
            this.refereshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refereshButton.Name = "refereshButton";
            this.refereshButton.Size = new System.Drawing.Size(66, 22);
            this.refereshButton.Text = "Refresh";
            this.refereshButton.Click += new System.EventHandler(this.refereshButton_Click);
            // 
            // WindowsEventPCLogDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 398);
            this.Name = "WindowsEventPCLogDialog";
            this.Text = "Select Event Logs for Importing";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.domainGroupBox.ResumeLayout(false);
            this.domainGroupBox.PerformLayout();
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            this.otherSpyBar.ResumeLayout(false);
            this.otherSpyBar.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
