/*
 * Edits the settings for reading Windows event logs from one or more servers: the server list,
 * domain, credentials, a generation-time filter and a list of logs. Restore loads eventPCContainer
 * into the text boxes and into the Servers, Logs and TimeFilter fields. The browse button and the
 * event-log link open dialogs that replace those fields. CheckForChanges compares the fields with
 * the container and Commit writes them back. Outside edit mode Commit reads Servers[0], so a
 * server must be supplied by Restore or the browse dialog before committing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader.Inputs;

namespace SyviNia.Loader.Display
{
    public class WindowsEventPCForm : ParentForm
    {
        private System.Windows.Forms.LinkLabel filterEventLogLabel;
        private System.ComponentModel.IContainer components;
        private Label serverLabel;
        private Label domainLabel;
        private TextBox domainTextBox;
        protected TextBox passwordTextBox;
        protected TextBox usernameTextBox;
        protected Label passwordLabel;
        protected Label usernameLabel;
        /// <summary>
        /// Servers picked in the browse dialog, or the container's input name added by Restore;
        /// Commit stores only the first entry.
        /// </summary>
        List<String> Servers = new List<String>();
        protected Button browseButton;
        private TextBox serverTextBox;
        /// <summary>
        /// Event logs chosen in the filter dialog; Restore points this at the container's own list
        /// object.
        /// </summary>
        List<String> Logs = new List<string>();

        public WindowsEventPCForm()
        {
            InitializeComponent();
        }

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
            this.filterEventLogLabel = new System.Windows.Forms.LinkLabel();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new TextBox();
            this.domainLabel = new System.Windows.Forms.Label();
            this.domainTextBox = new TextBox();
            this.passwordTextBox = new TextBox();
            this.usernameTextBox = new TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.browseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // filterEventLogLabel
            // 
            this.filterEventLogLabel.AutoSize = true;
            this.filterEventLogLabel.Location = new System.Drawing.Point(5, 136);
            this.filterEventLogLabel.Name = "filterEventLogLabel";
            this.filterEventLogLabel.Size = new System.Drawing.Size(92, 13);
            this.filterEventLogLabel.TabIndex = 5;
            this.filterEventLogLabel.TabStop = true;
            this.filterEventLogLabel.Text = "Select Event Logs";
            this.filterEventLogLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.filterEventLogLabel_LinkClicked);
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
            this.serverTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.serverTextBox.Enabled = false;
            this.serverTextBox.Location = new System.Drawing.Point(69, 12);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(171, 21);
            this.serverTextBox.TabIndex = 1;
            //
            // domainLabel
            // 
            this.domainLabel.AutoSize = true;
            this.domainLabel.Location = new System.Drawing.Point(5, 44);
            this.domainLabel.Name = "domainLabel";
            this.domainLabel.Size = new System.Drawing.Size(42, 13);
            this.domainLabel.TabIndex = 18;
            this.domainLabel.Text = "Domain";
            // 
            // domainTextBox
            // 
            this.domainTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.domainTextBox.Location = new System.Drawing.Point(69, 41);
            this.domainTextBox.Name = "domainTextBox";
            this.domainTextBox.Size = new System.Drawing.Size(171, 21);
            this.domainTextBox.TabIndex = 2;
            //
            // passwordTextBox
            //
            this.passwordTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.passwordTextBox.Location = new System.Drawing.Point(69, 99);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(171, 21);
            this.passwordTextBox.TabIndex = 4;
            // 
            // usernameTextBox
            // 
            this.usernameTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.usernameTextBox.Location = new System.Drawing.Point(69, 72);
            this.usernameTextBox.Name = "usernameTextBox";
            this.usernameTextBox.Size = new System.Drawing.Size(171, 21);
            this.usernameTextBox.TabIndex = 3;
            // 
            // passwordLabel
            // 
            this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
            this.passwordLabel.Location = new System.Drawing.Point(5, 101);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(64, 16);
            this.passwordLabel.TabIndex = 21;
            this.passwordLabel.Text = "Password";
            // 
            // usernameLabel
            // 
            this.usernameLabel.BackColor = System.Drawing.Color.Transparent;
            this.usernameLabel.Location = new System.Drawing.Point(5, 75);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(64, 16);
            this.usernameLabel.TabIndex = 20;
            this.usernameLabel.Text = "Username";
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.browseButton.Location = new System.Drawing.Point(246, 11);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(22, 22);
            this.browseButton.TabIndex = 37;
            this.browseButton.Text = "...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // WindowsEventPCForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.usernameTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.usernameLabel);
            this.Controls.Add(this.domainTextBox);
            this.Controls.Add(this.domainLabel);
            this.Controls.Add(this.serverTextBox);
            this.Controls.Add(this.serverLabel);
            this.Controls.Add(this.filterEventLogLabel);
            this.Name = "WindowsEventPCForm";
            this.Size = new System.Drawing.Size(296, 183);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public override void Restore()
        {
            base.Restore();

            this.serverTextBox.Text = eventPCContainer.InputName;
            this.usernameTextBox.Text = eventPCContainer.Username;
            this.passwordTextBox.Text = eventPCContainer.GetPassword();
            this.domainTextBox.Text = eventPCContainer.Domain;
            TimeFilter = eventPCContainer.TimeGeneratedFilter;
            Logs = eventPCContainer.EventLogFilterList;
            // Gives CheckReady and Commit a server when an existing input is reopened.
            if (eventPCContainer.InputName != null)
                Servers.Add(eventPCContainer.InputName);

            // Blank credentials fall back to the logged-on Windows user and domain.
            if (String.IsNullOrEmpty(this.usernameTextBox.Text))
                this.usernameTextBox.Text = Environment.UserName;
            if (String.IsNullOrEmpty(this.domainTextBox.Text))
                this.domainTextBox.Text = Environment.UserDomainName;
        }

        public override void UpdateEditState()
        {
            base.UpdateEditState();
            // The server can't be changed on an existing input, which matches Commit leaving
            // InputName and Path alone while Editing.
            browseButton.Enabled = !Editing;

            if (Editing)
            {
                domainTextBox.Text = eventPCContainer.Domain;
            }
        }

        public override bool CheckForChanges()
        {
            if (base.CheckForChanges()) return true;

            if (serverTextBox.Text != eventPCContainer.InputName) return true;
            // Commit stores an empty domain as null, so a null domain is compared as an empty
            // string here.
            if (domainTextBox.Text != (eventPCContainer.Domain ?? "")) return true;
            if (usernameTextBox.Text != eventPCContainer.Username) return true;
            if (passwordTextBox.Text != eventPCContainer.GetPassword()) return true;
            if (TimeFilter != eventPCContainer.TimeGeneratedFilter) return true;
            // Reference comparison: any list returned by the filter dialog counts as a change,
            // even if it holds the same logs.
            if (Logs != eventPCContainer.EventLogFilterList) return true;
            return false;
        }

        public override bool Validation()
        {
            if (!base.Validation())
                return false;

            // Checks run in the order username, password, server, and the first empty field shows
            // its message and stops; the 'Multiple Servers Selected' placeholder passes the server
            // check.
            if (usernameTextBox.Text == "")
            {
                MessageBox.Show(this, "Please check your username information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (passwordTextBox.Text == "")
            {
                MessageBox.Show(this, "Please check your password information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (serverTextBox.Text == "")
            {
                MessageBox.Show(this, "Please check your server information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }



            return true;
        }

        /// <summary>
        /// Holds default(DateTime) until Restore or the filter dialog sets it.
        /// </summary>
        DateTime TimeFilter;

        public override bool Commit()
        {
            if (!base.Commit()) return false;

            String Domain = domainTextBox.Text;

            // An empty domain is saved as null; CheckForChanges treats the two alike.
            if (Domain == "") Domain = null;
            eventPCContainer.Domain = Domain;
            eventPCContainer.Username = usernameTextBox.Text;
            eventPCContainer.AssignPassword(passwordTextBox.Text);
            eventPCContainer.TimeGeneratedFilter = TimeFilter;
            eventPCContainer.EventLogFilterList = Logs;

            if (!Editing)
            {
                // With several servers selected, only the first is stored, as both InputName and
                // Path.
                eventPCContainer.InputName = Servers[0];
                eventPCContainer.Path = Servers[0];
                
            }

            return true;
        }

        public List<String> ServerList { get { return Servers; } }

        /// <summary>
        /// Unlike Validation, this tests the Servers list rather than the server text and ignores
        /// the domain.
        /// </summary>
        bool CheckReady()
        {
            if (Servers.Count < 1)
                return false;
            if (String.IsNullOrEmpty(usernameTextBox.Text))
                return false;
            if (String.IsNullOrEmpty(passwordTextBox.Text))
                return false;
            return true;
        }

        private void filterEventLogLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (CheckReady())
            {
                // The dialog gets the current, uncommitted credentials; TimeFilter and Logs change
                // only if it returns true.
                WindowsEventPCFilterForm Form = new WindowsEventPCFilterForm(TimeFilter, Servers, Logs, domainTextBox.Text, usernameTextBox.Text, passwordTextBox.Text);
                if (Form.Execute())
                {
                    TimeFilter = Form.DateFilter;
                    Logs = Form.GetLogs;
                }
            }
            else
            {
                MessageBox.Show(this, "The Authentication and Server options must be provided before you can continue.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            SyviNia.Loader.Inputs.Display.WindowsEventPCBrowseDialog Form = new SyviNia.Loader.Inputs.Display.WindowsEventPCBrowseDialog(Servers);
            if (Form.Execute())
            {
                Servers = Form.ServerList;
                // Two or more servers show a placeholder, one shows its name, and none clears the
                // box so Validation rejects it.
                if (Servers.Count > 0)
                {
                    if (Servers.Count > 1)
                    {
                        this.serverTextBox.Text = "Multiple Servers Selected";
                    }
                    else
                    {
                        this.serverTextBox.Text = Servers[0];
                    }
                }
                else
                {
                    this.serverTextBox.Text = "";
                }
            }
        }


    }
}
