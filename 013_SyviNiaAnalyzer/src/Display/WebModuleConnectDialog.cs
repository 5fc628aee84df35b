/*
 * Edits a web module client's connection settings: Restore copies the client's server, SSL flag,
 * credential and certificate values into the controls, and Commit writes them back. The two
 * checkboxes route through ModeChanged to UpdateState, which enables the matching panel and shows
 * the chosen certificate's description. When Connecting is false at show time, the header panel is
 * hidden and the title becomes "Credentials". That hidden header is what turns on OnValidate's
 * server-name checks. The AllowChange properties let callers lock preset fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;
using System.Security.Cryptography.X509Certificates;
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
    public class WebModuleConnectDialog : OkCancelDialog
    {
        /// <summary>
        /// Settings object that Restore reads from and Commit writes to.
        /// </summary>
        private Classes.WebModuleClient client;
        /// <summary>
        /// Certificate chosen so far, where null means none; the read-only text box only shows its
        /// description.
        /// </summary>
        private X509Certificate2 selectedCertificate;

        /// <summary>
        /// Set by callers before showing; both flags are read only in the Shown handler.
        /// </summary>
        private bool focusPassword;
        private bool connecting;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox passwordBox;
        private System.Windows.Forms.TextBox usernameBox;
		private System.Windows.Forms.TextBox serverBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox webModuleIcon;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel connectToPanel;
        private TextBox domainBox;
        private Label label6;
        private CheckBox secureBox;
        private Panel credentialsPanel;
        private Panel certificatePanel;
        private TextBox storeCertificateBox;
        private Button browseCertStoreButton;
        private CheckBox credentialsCheckbox;
        private CheckBox certificateCheckbox;

        public WebModuleConnectDialog(Classes.WebModuleClient client)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Replaces the designer-set icon with the shared 48-pixel web module graphic.
            webModuleIcon.Image = Common.Icons.Graphics["WebModule48"];
            this.client = client;
		}

        protected override void Restore()
        {
            base.Restore();

            credentialsCheckbox.Checked = client.UseCredentials;
            certificateCheckbox.Checked = client.UseCertificate;
            usernameBox.Text = client.Username;
            passwordBox.Text = client.Password;
            serverBox.Text = client.Server;
            domainBox.Text = client.Domain;
            secureBox.Checked = client.Secure;
            // Must be assigned before UpdateState, which derives the certificate text box from it.
            selectedCertificate = client.Certificate;
            // Also refreshes the certificate text, which no checkbox event updates.
            UpdateState();
        }

        protected override void OnValidate(ValidateEventArgs e)
        {
            // Runs only when the Shown handler hid the header, that is when Connecting was false.
            if (!connectToPanel.Visible)
            {
                // Check and see if they are trying to connect to localhost or 127.0.0.1
                // since this won't resolve on other machines

                string server = serverBox.Text.ToLower();

                // Only an exactly empty name is rejected; whitespace passes.
                if (server == "")
                {
                    MessageBox.Show("\"" + serverBox.Text + "\" is not a valid computer/server name. Unable to add this server.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Valid = false;
                }
                else if (server.StartsWith("localhost", StringComparison.Ordinal) || server.StartsWith("127.0.0.1", StringComparison.Ordinal))
                {
                    string name = SystemInformation.ComputerName;

                    if (MessageBox.Show("Localhost or 127.0.0.1 will not resolve from other machines. Would you like to use " + name + " instead?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        // Replace acts on every match in the lowercased text, so "LocalHost:8080"
                        // on machine PC1 becomes "PC1:8080"; the box keeps the lowercased rest of
                        // the entry.
                        server = server.Replace("localhost", name);
                        server = server.Replace("127.0.0.1", name);
                    
                        serverBox.Text = server;

                        // The registered-server list is consulted only on this rewritten-name
                        // path.
                        if (Analyzer.WebModuleServers.Contains(serverBox.Text))
                        {
                            MessageBox.Show("The server, " + serverBox.Text + ", already exists. Unable to add this server.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Valid = false;
                        }
                    }
                }
            }

            // Base validation still runs when e.Valid is already false and receives the same
            // arguments.
            base.OnValidate(e);
        }

		protected override void Commit()
		{
            client.UseCredentials = credentialsCheckbox.Checked;
            client.UseCertificate = certificateCheckbox.Checked;
            client.Username = usernameBox.Text;
            client.Password = passwordBox.Text;
            client.Server = serverBox.Text;
            client.Domain = domainBox.Text;
            client.Secure = secureBox.Checked;
            // The password is remembered exactly when credentials are enabled.
            client.RememberPassword = client.UseCredentials;
            // May be null, meaning no certificate.
            client.Certificate = selectedCertificate;
			base.Commit();
		}

        #region Properties
        public String Password
        {
            get { return passwordBox.Text; }
            set { passwordBox.Text = value; }
        }

            
        /// <summary>
        /// The getter reports only serverBox; the setter also locks the SSL checkbox, so server and
        /// protocol change together.
        /// </summary>
        public Boolean AllowChangeServer
        {
            get { return serverBox.Enabled; }
            set 
            { 
                serverBox.Enabled = value;
                secureBox.Enabled = value;
            }
        }

        /// <summary>
        /// The getter reports only usernameBox; the domain box follows the same setting.
        /// </summary>
        public Boolean AllowChangeUsername
        {
            get { return usernameBox.Enabled; }
            set 
            { 
                usernameBox.Enabled = value;
                domainBox.Enabled = value;
            }
        }

        public bool FocusPassword
        {
            get { return focusPassword; }
            set { focusPassword = value; }
        }

        public bool Connecting
        {
            get { return connecting; }
            set { connecting = value; }
        }

        #endregion
        #region Form Event Handlers
        private void WebModuleConnectDialog_Shown(object sender, EventArgs e)
        {

            if (focusPassword)
            {
                passwordBox.Focus();
            }

            if (!connecting)
            {
                // Subtracts the header height (52 pixels in the designer) so the form shrinks
                // instead of leaving a blank band; hiding the panel also enables OnValidate's
                // server checks.
                Height -= connectToPanel.Height;
                connectToPanel.Visible = false;
                Text = "Credentials";
            }
        }

        private void ModeChanged(object sender, EventArgs e)
        {
            UpdateState();
        }
        #endregion

        private void UpdateState()
        {
            credentialsPanel.Enabled = credentialsCheckbox.Checked;
            certificatePanel.Enabled = certificateCheckbox.Checked;

            // Describe is called only for a non-null certificate; otherwise the box is cleared.
            storeCertificateBox.Text = selectedCertificate != null ? CertificateHelper.Describe(selectedCertificate) : "";
        }
        #region ControlEvents
        private void browseCertStoreButton_Click(object sender, EventArgs e)
        {
            // The parameterless X509Store opens the current user's personal store.
            X509StoreBrowseDialog dialog = new X509StoreBrowseDialog(new X509Store());
            dialog.SelectedCertificate = selectedCertificate;
           
            // Cancel keeps the earlier selection; on OK the result, which may be null, replaces
            // it.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                selectedCertificate = dialog.SelectedCertificate;
                UpdateState();
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.serverBox = new System.Windows.Forms.TextBox();
            this.usernameBox = new System.Windows.Forms.TextBox();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.connectToPanel = new System.Windows.Forms.Panel();
            this.webModuleIcon = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.credentialsCheckbox = new System.Windows.Forms.CheckBox();
            this.certificateCheckbox = new System.Windows.Forms.CheckBox();
            this.certificatePanel = new System.Windows.Forms.Panel();
            this.browseCertStoreButton = new System.Windows.Forms.Button();
            this.storeCertificateBox = new System.Windows.Forms.TextBox();
            this.credentialsPanel = new System.Windows.Forms.Panel();
            this.domainBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.secureBox = new System.Windows.Forms.CheckBox();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.connectToPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webModuleIcon)).BeginInit();
            this.panel2.SuspendLayout();
            this.certificatePanel.SuspendLayout();
            this.credentialsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 295);
            this.lowerPanel.Size = new System.Drawing.Size(377, 64);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.panel2);
            this.clientPanel.Controls.Add(this.connectToPanel);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(16);
            this.clientPanel.Size = new System.Drawing.Size(377, 295);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(201, 0);
            this.buttonsPanel.Size = new System.Drawing.Size(176, 64);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "Username";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 19);
            this.label3.TabIndex = 2;
            this.label3.Text = "Password";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // serverBox
            // 
            this.serverBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serverBox.Location = new System.Drawing.Point(80, 8);
            this.serverBox.Name = "serverBox";
            this.serverBox.Size = new System.Drawing.Size(261, 20);
            this.serverBox.TabIndex = 0;
            // 
            // usernameBox
            // 
            this.usernameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usernameBox.Location = new System.Drawing.Point(80, 0);
            this.usernameBox.Name = "usernameBox";
            this.usernameBox.Size = new System.Drawing.Size(246, 20);
            this.usernameBox.TabIndex = 1;
            // 
            // passwordBox
            // 
            this.passwordBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordBox.Location = new System.Drawing.Point(80, 24);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(246, 20);
            this.passwordBox.TabIndex = 2;
            this.passwordBox.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(56, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(140, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Connect to Web Module";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(56, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(151, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Please enter your credentials.";
            // 
            // connectToPanel
            // 
            this.connectToPanel.Controls.Add(this.label5);
            this.connectToPanel.Controls.Add(this.label4);
            this.connectToPanel.Controls.Add(this.webModuleIcon);
            this.connectToPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.connectToPanel.Location = new System.Drawing.Point(16, 16);
            this.connectToPanel.Name = "connectToPanel";
            this.connectToPanel.Size = new System.Drawing.Size(345, 52);
            this.connectToPanel.TabIndex = 10;
            // 
            // webModuleIcon
            // 
            this.webModuleIcon.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule48;
            this.webModuleIcon.Location = new System.Drawing.Point(0, 0);
            this.webModuleIcon.Name = "webModuleIcon";
            this.webModuleIcon.Size = new System.Drawing.Size(52, 52);
            this.webModuleIcon.TabIndex = 6;
            this.webModuleIcon.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.credentialsCheckbox);
            this.panel2.Controls.Add(this.certificateCheckbox);
            this.panel2.Controls.Add(this.certificatePanel);
            this.panel2.Controls.Add(this.credentialsPanel);
            this.panel2.Controls.Add(this.secureBox);
            this.panel2.Controls.Add(this.serverBox);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(16, 68);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(345, 211);
            this.panel2.TabIndex = 11;
            // 
            // credentialsCheckbox
            // 
            this.credentialsCheckbox.AutoSize = true;
            this.credentialsCheckbox.Location = new System.Drawing.Point(0, 56);
            this.credentialsCheckbox.Name = "credentialsCheckbox";
            this.credentialsCheckbox.Size = new System.Drawing.Size(80, 17);
            this.credentialsCheckbox.TabIndex = 2;
            this.credentialsCheckbox.Text = "Credentials";
            this.credentialsCheckbox.UseVisualStyleBackColor = true;
            this.credentialsCheckbox.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // certificateCheckbox
            // 
            this.certificateCheckbox.AutoSize = true;
            this.certificateCheckbox.Location = new System.Drawing.Point(0, 162);
            this.certificateCheckbox.Name = "certificateCheckbox";
            this.certificateCheckbox.Size = new System.Drawing.Size(115, 17);
            this.certificateCheckbox.TabIndex = 4;
            this.certificateCheckbox.Text = "Provide Certificate";
            this.certificateCheckbox.UseVisualStyleBackColor = true;
            this.certificateCheckbox.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // certificatePanel
            // 
            this.certificatePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.certificatePanel.Controls.Add(this.browseCertStoreButton);
            this.certificatePanel.Controls.Add(this.storeCertificateBox);
            this.certificatePanel.Location = new System.Drawing.Point(16, 186);
            this.certificatePanel.Name = "certificatePanel";
            this.certificatePanel.Size = new System.Drawing.Size(329, 24);
            this.certificatePanel.TabIndex = 5;
            // 
            // browseCertStoreButton
            // 
            this.browseCertStoreButton.Location = new System.Drawing.Point(264, 0);
            this.browseCertStoreButton.Name = "browseCertStoreButton";
            this.browseCertStoreButton.Size = new System.Drawing.Size(64, 22);
            this.browseCertStoreButton.TabIndex = 6;
            this.browseCertStoreButton.Text = "&Select...";
            this.browseCertStoreButton.UseVisualStyleBackColor = true;
            this.browseCertStoreButton.Click += new System.EventHandler(this.browseCertStoreButton_Click);
            // 
            // storeCertificateBox
            // 
            this.storeCertificateBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.storeCertificateBox.Location = new System.Drawing.Point(0, 0);
            this.storeCertificateBox.Name = "storeCertificateBox";
            this.storeCertificateBox.ReadOnly = true;
            this.storeCertificateBox.Size = new System.Drawing.Size(264, 20);
            this.storeCertificateBox.TabIndex = 3;
            // 
            // credentialsPanel
            // 
            this.credentialsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.credentialsPanel.Controls.Add(this.domainBox);
            this.credentialsPanel.Controls.Add(this.label6);
            this.credentialsPanel.Controls.Add(this.passwordBox);
            this.credentialsPanel.Controls.Add(this.usernameBox);
            this.credentialsPanel.Controls.Add(this.label3);
            this.credentialsPanel.Controls.Add(this.label2);
            this.credentialsPanel.Location = new System.Drawing.Point(16, 80);
            this.credentialsPanel.Name = "credentialsPanel";
            this.credentialsPanel.Size = new System.Drawing.Size(329, 76);
            this.credentialsPanel.TabIndex = 3;
            // 
            // domainBox
            // 
            this.domainBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.domainBox.Location = new System.Drawing.Point(80, 48);
            this.domainBox.Name = "domainBox";
            this.domainBox.Size = new System.Drawing.Size(246, 20);
            this.domainBox.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 48);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 19);
            this.label6.TabIndex = 10;
            this.label6.Text = "Domain";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // secureBox
            // 
            this.secureBox.AutoSize = true;
            this.secureBox.Location = new System.Drawing.Point(80, 32);
            this.secureBox.Name = "secureBox";
            this.secureBox.Size = new System.Drawing.Size(119, 17);
            this.secureBox.TabIndex = 1;
            this.secureBox.Text = "Use SSL connection";
            this.secureBox.UseVisualStyleBackColor = true;
            // 
            // WebModuleConnectDialog
            // 
            this.ClientSize = new System.Drawing.Size(377, 359);
            this.Name = "WebModuleConnectDialog";
            this.Text = "Connect to Web Module";
            this.Shown += new System.EventHandler(this.WebModuleConnectDialog_Shown);
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.connectToPanel.ResumeLayout(false);
            this.connectToPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webModuleIcon)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.certificatePanel.ResumeLayout(false);
            this.certificatePanel.PerformLayout();
            this.credentialsPanel.ResumeLayout(false);
            this.credentialsPanel.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion
        #endregion
    }
}
