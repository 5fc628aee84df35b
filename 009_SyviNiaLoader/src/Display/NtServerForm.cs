/*
 * Edits an NtServer input through a form that works on a clone and writes back to the original
 * only on a successful commit. Restore must run first: it clones the form's input into
 * NTContainer, keeps the original in OriginalNTContainer, and shows one of two control sets.
 * Legacy inputs get a single server box with a browse button; other inputs get local/network radio
 * buttons plus links to the computer and filter dialogs. Those dialogs edit clones of the working
 * copy, and their results are assigned back into it. Commit then validates the working copy and
 * assigns it into the original.
 */
using System;
using System.Windows.Forms;

using SyviNia.Controls;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Inputs.Display;
using System.Management;
using System.Diagnostics;

namespace SyviNia.Loader.Display
{
    public class NtServerForm : ParentForm
    {
        /// <summary>
        /// Working copy that the dialogs and Commit edit; it stays null until Restore runs, so the
        /// handlers and Commit depend on Restore being called first.
        /// </summary>
        internal NtServer NTContainer;
        /// <summary>
        /// The input itself; it changes only through the Assign call at the end of a Commit that
        /// passes its checks.
        /// </summary>
        internal NtServer OriginalNTContainer;

        public NtServerForm()
        {
            InitializeComponent();
        }

        #region Custom InitializeComponent

        private RadioButton localRadioButton;
        private RadioButton networkRadioButton;
        private LinkLabel filterEventLogLabel;
        private System.ComponentModel.IContainer components;
        private Label serverLabel;
        private TextBox serverTextBox;
        private LinkLabel addRemoveLinkLabel;
        private Button browseButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.localRadioButton = new System.Windows.Forms.RadioButton();
            this.filterEventLogLabel = new System.Windows.Forms.LinkLabel();
            this.networkRadioButton = new System.Windows.Forms.RadioButton();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.addRemoveLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // localRadioButton
            // 
            this.localRadioButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.localRadioButton.AutoSize = true;
            this.localRadioButton.Location = new System.Drawing.Point(3, 3);
            this.localRadioButton.Name = "localRadioButton";
            this.localRadioButton.Size = new System.Drawing.Size(216, 17);
            this.localRadioButton.TabIndex = 0;
            this.localRadioButton.TabStop = true;
            this.localRadioButton.Text = "Retrieve event logs from local computer";
            this.localRadioButton.UseVisualStyleBackColor = true;
            this.localRadioButton.CheckedChanged += new System.EventHandler(this.RadioCheckChange);
            // 
            // filterEventLogLabel
            // 
            this.filterEventLogLabel.AutoSize = true;
            this.filterEventLogLabel.Location = new System.Drawing.Point(3, 98);
            this.filterEventLogLabel.Name = "filterEventLogLabel";
            this.filterEventLogLabel.Size = new System.Drawing.Size(87, 13);
            this.filterEventLogLabel.TabIndex = 3;
            this.filterEventLogLabel.TabStop = true;
            this.filterEventLogLabel.Text = "Filter Event Logs";
            this.filterEventLogLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.filterEventLogLabel_LinkClicked);
            // 
            // networkRadioButton
            // 
            this.networkRadioButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.networkRadioButton.AutoSize = true;
            this.networkRadioButton.Location = new System.Drawing.Point(3, 26);
            this.networkRadioButton.Name = "networkRadioButton";
            this.networkRadioButton.Size = new System.Drawing.Size(236, 17);
            this.networkRadioButton.TabIndex = 3;
            this.networkRadioButton.TabStop = true;
            this.networkRadioButton.Text = "Retrieve event logs from multiple computers";
            this.networkRadioButton.UseVisualStyleBackColor = true;
            this.networkRadioButton.CheckedChanged += new System.EventHandler(this.RadioCheckChange);
            // 
            // serverLabel
            // 
            this.serverLabel.AutoSize = true;
            this.serverLabel.Location = new System.Drawing.Point(5, 15);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(39, 13);
            this.serverLabel.TabIndex = 12;
            this.serverLabel.Text = "Server";
            // 
            // serverTextBox
            // 
            this.serverTextBox.Location = new System.Drawing.Point(46, 12);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(160, 21);
            this.serverTextBox.TabIndex = 13;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(212, 12);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(24, 22);
            this.browseButton.TabIndex = 14;
            this.browseButton.Text = "...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // addRemoveLinkLabel
            // 
            this.addRemoveLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.addRemoveLinkLabel.AutoSize = true;
            this.addRemoveLinkLabel.Location = new System.Drawing.Point(20, 46);
            this.addRemoveLinkLabel.Name = "addRemoveLinkLabel";
            this.addRemoveLinkLabel.Size = new System.Drawing.Size(124, 13);
            this.addRemoveLinkLabel.TabIndex = 17;
            this.addRemoveLinkLabel.TabStop = true;
            this.addRemoveLinkLabel.Text = "Add/Remove Computers";
            this.addRemoveLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.addRemoveLinkLabel_LinkClicked);
            // 
            // NtServerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Controls.Add(this.addRemoveLinkLabel);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.serverTextBox);
            this.Controls.Add(this.serverLabel);
            this.Controls.Add(this.filterEventLogLabel);
            this.Controls.Add(this.networkRadioButton);
            this.Controls.Add(this.localRadioButton);
            this.Name = "NtServerForm";
            this.Size = new System.Drawing.Size(280, 120);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Restore

        public override void Restore()
        {
            // The base call comes first because the clone below is taken from the input it
            // supplies.
            base.Restore();

            NTContainer = (NtServer)input.Clone();
            OriginalNTContainer = (input as NtServer);

            // The legacy and non-legacy control sets are toggled in opposite ways, so only one set
            // is visible at a time.
            bool legacy = NTContainer.Legacy;

            serverLabel.Visible = legacy;
            serverTextBox.Visible = legacy;
            browseButton.Visible = legacy;
            if (legacy)
                serverTextBox.Text = NTContainer.Path;

            localRadioButton.Visible = !legacy;
            networkRadioButton.Visible = !legacy;
            addRemoveLinkLabel.Visible = !legacy;
            filterEventLogLabel.Visible = !legacy;

            if (!legacy)
            {
                // Local is chosen when the input list is null, is empty, or holds exactly one
                // entry that is the local machine. For example, the local machine plus one remote
                // gives Count 2, which selects network.
                localRadioButton.Checked = ((NTContainer.Inputs == null) || ((NTContainer.Inputs.ContainsLocalMachine()) && (NTContainer.Inputs.Count == 1)) || (NTContainer.Inputs.Count == 0));
                // Changing Checked raises RadioCheckChange, which enables the Add/Remove link only
                // in network mode.
                networkRadioButton.Checked = (!localRadioButton.Checked);
            }
        }

        #endregion //End of Restore

        #region Check For Changes

        public override bool CheckForChanges()
        {
            //Always signify that changes are applicable for the NT Computer, as the user could be entering/deleting data obtained from events not shown in current GUI;

            return true;
        }

        #endregion //End of Check For Changes

        #region Commit

        public override bool Commit()
        {
            // The base class can reject the commit, and then nothing here runs.
            if (!base.Commit())
                return false;

            // The checks below read and complete the working copy; it is pushed into the
            // original only once they pass, so a failed commit leaves the original unchanged.
            if (NTContainer.Legacy)
            {
                try
                {
                    // Reading the logs is the reachability check: any exception here rejects the
                    // commit before anything is written to the original.
                    EventLog.GetEventLogs(serverTextBox.Text);
                }
                catch
                {
                    MessageBox.Show("Event Logs could not be retrieved from '" + serverTextBox.Text + "', the machine could not be found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // The path comes from the text box, so hand-typed text takes precedence over a
                // path set earlier by browsing.
                NTContainer.Path = serverTextBox.Text;
            }
            else
            {
                //Create System Management connnection options

                ConnectionOptions conn = new ConnectionOptions();

                //-Handle network computers wizard-//

                if (localRadioButton.Checked)
                {
                    // Adds this machine by name only if it is missing, and leaves any other
                    // entries in place.
                    if (!NTContainer.Inputs.ContainsLocalMachine())
                        NTContainer.AddNewContainer(Environment.MachineName);

                    // Impersonation options are set only in local mode; in network mode Options
                    // keeps its existing value.
                    conn.Impersonation = ImpersonationLevel.Impersonate;
                    conn.EnablePrivileges = true;

                    NTContainer.Options = conn;
                }
                else if (networkRadioButton.Checked)
                {
                    // Network mode needs at least one computer in the list before it can be
                    // committed.
                    if ((NTContainer.Inputs == null) || (NTContainer.Inputs.Count == 0))
                    {
                        MessageBox.Show("No computers have been selected to perform this action.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
            }

            OriginalNTContainer.Assign(NTContainer);
            return true;
        }

        #endregion //End of Commit

        #region Button Events

        private void addRemoveLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog edits a clone, and on OK that clone is assigned back into the working
            // copy.
            ComputerBrowseDialogCheckBox dialog = new ComputerBrowseDialogCheckBox(NTContainer.Clone() as NtServer);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                NTContainer.Assign(dialog.Inputs);
            }
            else
            {
                // On any other result, the working copy's computer list is still replaced, item by
                // item, with the dialog's list.
                NTContainer.Computers.Clear();

                foreach (string myStr in dialog.Inputs.Computers)
                    NTContainer.Computers.Add(myStr);
            }
        }

        #endregion //End of Button Events
        
        #region Controls Events

        private void RadioCheckChange(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so it runs whenever either one changes.
            addRemoveLinkLabel.Enabled = (networkRadioButton.Checked);
        }

        #endregion //End of Events

        #region LinkLabel Events

        private void filterEventLogLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A clone is passed in, so any edits made in a cancelled filter dialog are discarded.
            EventLogFilterForm form = new EventLogFilterForm((NtServer)NTContainer.Clone());

            if (form.ShowDialog() == DialogResult.OK)
            {
                NTContainer.Assign(form.Inputs);
            }
        }

        #endregion //End of Label Events

        private void browseButton_Click(object sender, EventArgs e)
        {
            //Create folder browser with capabilities to browse network

            FolderBrowser browser = new FolderBrowser();
            // Sets up a computer browser that starts in the network neighbourhood and is seeded
            // with the current server text.
            browser.OnlyFilesystem = false;
            browser.Options = BrowseOptions.BrowseForComputer;
            browser.SelectedPath = serverTextBox.Text;
            browser.StartLocation = FolderBrowser.FolderID.NetworkNeighborhood;

            if (browser.ShowDialog(this) == DialogResult.OK)
            {
                // Updates the path and the text box together, although Commit reads the path from
                // the text box again.
                NTContainer.Path = browser.SelectedPath;
                serverTextBox.Text = browser.SelectedPath;
            }
        }
    }
}
