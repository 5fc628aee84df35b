/*
 * A WinForms frame for choosing a directory source, either an LDAP server or an LDIF file, and for
 * copying that choice to and from a DirectoryConnectInfo. Restore fills the controls from a
 * connect info, OnValidate checks the entries for the selected source type, and Commit writes the
 * controls back. The Test button validates first. It then raises NeedAdapter so the host can
 * supply an adapter, opens and closes that adapter, and shows the outcome. SourceTypeBox index 0
 * means LDAP and index 1 means LDIF in every method that switches on it, so the item order in
 * InitializeComponent must keep matching.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Common.Properties;

namespace SyviNia.Common.Ldap.Display
{
    public class LdapSourceFrame : Frame
    {
        private IContainer components;
        private GroupBox LDIFGroupBox;
        private OpenFileDialog browseLdifDialog;
        private ToolTip SourceFrameToolTip;
        private Button SourceBrowseButton;
        private Label ldifLabel;
        private TextBox LDIFSourceBox;
        private ComboBox SourceTypeBox;
        private Label label5;
        private Label PortLbl;
        private Panel LDAPPanel;
        private GroupBox authGroupBox;
        private TextBox passwordBox;
        private TextBox usernameBox;
        private Label PasswordLabel;
        private Label UsernameLabel;
        private GroupBox ServerSelectionGroup;
        private Button LDAPButton;
        private TextBox LDAPTextBox;
        private RadioButton chooseController;
        private RadioButton DefaultController;
        private CheckBox SslCheckBox;
        private TextBox PortTBox;
        private Label testResultLabel;
        private Button TestLdapButton;
        private RadioButton anonymousBox;
        private RadioButton credsBox;
        private PictureBox TestPictureBox;
        private LinkLabel ErrorLinkLabel;

        public LdapSourceFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Checked on the radio buttons and the SSL box fires their CheckedChanged
        /// handlers, so enabling fields and swapping the port follow from these assignments. LDAP
        /// is compared with the name of LdapClientType.Novell, not parsed.
        /// </summary>
        public void Restore(DirectoryConnectInfo directory, string LDAP)
        {
            ErrorLinkLabel.Visible = false;
            LDAPTestError = "";
            switch (directory.SourceType)
            {
                case DirectorySourceType.Ldap:
                    SourceTypeBox.SelectedIndex = 0;
                    LDAPTextBox.Text = directory.Source;
                    DefaultController.Checked = string.IsNullOrEmpty(directory.Source);
                    chooseController.Checked = !DefaultController.Checked;
                    break;
                case DirectorySourceType.Ldif:
                    SourceTypeBox.SelectedIndex = 1;
                    LDIFSourceBox.Text = directory.Source;
                    break;
            }
            // Anonymous is chosen when the flag is set or when no username is stored. For example,
            // Anonymous false with Username "" still selects Anonymous.
            anonymousBox.Checked = directory.Anonymous || string.IsNullOrEmpty(directory.Username);
            credsBox.Checked = !anonymousBox.Checked;
            usernameBox.Text = directory.Username;
            passwordBox.Text = directory.Password;
            if (!credsBox.Checked && !anonymousBox.Checked)
            {
                anonymousBox.Checked = true;
            }
            SslCheckBox.Checked = directory.Ssl;
            PortTBox.Text = directory.SourcePort.ToString();
            // Falls back to the standard LDAP port when the stored port renders as blank text.
            if (string.IsNullOrEmpty(PortTBox.Text.Trim()))
            {
                PortTBox.Text = "389";
            }
            // Forces plain LDAP with an explicitly entered server and disables both choices.
            // Unchecking SSL here also runs SslCheckBox_CheckedChanged, which turns a "636" port
            // back into "389".
            if (LdapClientType.Novell.ToString() == LDAP)
            {
                SslCheckBox.Checked = false;
                SslCheckBox.Enabled = false;
                DefaultController.Checked = false;
                DefaultController.Enabled = false;
                chooseController.Checked = true;
            }
        }

        /// <summary>
        /// When no source type is selected (index -1), SourceType and Source are left unchanged,
        /// but the credential, SSL and port fields are still written.
        /// </summary>
        public void Commit(DirectoryConnectInfo directory)
        {
            switch (SourceTypeBox.SelectedIndex)
            {
                case 0:
                    directory.SourceType = DirectorySourceType.Ldap;
                    directory.Source = LDAPTextBox.Text;
                    break;
                case 1:
                    directory.SourceType = DirectorySourceType.Ldif;
                    directory.Source = LDIFSourceBox.Text;
                    break;
            }
            directory.Anonymous = anonymousBox.Checked;
            directory.Username = usernameBox.Text;
            directory.Password = passwordBox.Text;
            directory.Ssl = SslCheckBox.Checked;
            try
            {
                // Any text int.Parse rejects, including "abc", "" or an overflowing "99999999999",
                // is stored as 389 rather than raising an error.
                directory.SourcePort = int.Parse(PortTBox.Text);
            }
            catch
            {
                directory.SourcePort = 389;
            }
        }

        /// <summary>
        /// Appends one message per problem to e, so several messages can come back together. For
        /// LDAP it also clears the server text when the default controller is selected. A later
        /// Commit then stores an empty Source, which Restore reads back as the default controller.
        /// </summary>
        public override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);
            switch (SourceTypeBox.SelectedIndex)
            {
                case 0:
                    if (DefaultController.Checked)
                    {
                        LDAPTextBox.Text = "";
                    }
                    // A username made only of spaces counts as missing. The password is not
                    // checked.
                    if (credsBox.Checked && usernameBox.Text.Trim() == "")
                    {
                        e.Append("You must enter valid credentials or choose anonymous authentication.");
                    }
                    try
                    {
                        int.Parse(PortTBox.Text);
                    }
                    catch
                    {
                        e.Append("You must enter a valid Port number");
                    }
                    return;
                case 1:
                    if (LDIFSourceBox.Text.Trim() == "")
                    {
                        e.Append("You must select an LDIF file");
                    }
                    return;
            }
        }

        /// <summary>
        /// The LDIF group and the LDAP panel share the same location, so this handler shows exactly
        /// one of them. Before any index is set, both remain visible.
        /// </summary>
        private void SourceTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (SourceTypeBox.SelectedIndex)
            {
                case 0:
                    LDIFGroupBox.Visible = false;
                    LDAPPanel.Visible = true;
                    return;
                case 1:
                    LDAPPanel.Visible = false;
                    LDIFGroupBox.Visible = true;
                    return;
            }
        }

        private void SourceBrowseButton_Click(object sender, EventArgs e)
        {
            browseLdifDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            browseLdifDialog.FileName = LDIFSourceBox.Text;
            if (browseLdifDialog.ShowDialog() == DialogResult.OK)
            {
                LDIFSourceBox.Text = browseLdifDialog.FileName;
            }
        }

        /// <summary>
        /// Runs the same validation that the host uses, so an invalid form never reaches the
        /// connection attempt. The error text from the previous test is cleared first.
        /// </summary>
        private void TestLdapButton_Click(object sender, EventArgs e)
        {
            var validateEventArgs = new ValidateEventArgs();
            TestPictureBox.Visible = false;
            ErrorLinkLabel.Visible = false;
            LDAPTestError = "";
            OnValidate(validateEventArgs);
            if (!validateEventArgs.Valid)
            {
                // Multi-line validation messages are joined into one sentence-like line. For
                // example, "A\r\nB\r\n" becomes "A. B".
                testResultLabel.Text = validateEventArgs.Message.Trim().Replace(Environment.NewLine, ". ");
                testResultLabel.ForeColor = Color.Red;
                TestPictureBox.Visible = true;
                TestPictureBox.Image = Properties.Resources.Delete;
                return;
            }
            else
            {
                var ldapControlNeedAdapterEventArgs = new LdapControlNeedAdapterEventArgs();
                OnNeedAdapter(ldapControlNeedAdapterEventArgs);
                testResultLabel.Text = "";
                // Forces the cleared label to repaint before the UI thread blocks on the
                // connection attempt.
                testResultLabel.Update();
                if (ldapControlNeedAdapterEventArgs.Adapter != null)
                {
                    var adapter = ldapControlNeedAdapterEventArgs.Adapter;
                    // The root DN is blanked on the supplied adapter's connect info before it
                    // opens.
                    adapter.ConnectInfo.RootDN = "";
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        // The adapter is closed in every case, even when Open throws. The
                        // exception then reaches the outer catch, so success is reported only when
                        // Open completes.
                        try
                        {
                            if (!adapter.IsOpen)
                            {
                                adapter.Open();
                            }
                        }
                        finally
                        {
                            adapter.Close();
                        }
                        testResultLabel.Text = "Successfully connected";
                        testResultLabel.ForeColor = Color.Green;
                        TestPictureBox.Visible = true;
                        TestPictureBox.Image = Properties.Resources.Accept;
                    }
                    catch (Exception ex)
                    {
                        var exceptionMessage = ex.Message;
                        // Long errors are shortened for the label and kept in full for the link.
                        // For example, a 150-character message shows its first 100 characters plus
                        // "...". Messages of 100 characters or fewer show as they are, and the
                        // link stays hidden.
                        if (exceptionMessage.Length > 100)
                        {
                            exceptionMessage = exceptionMessage.Substring(0, 100) + "...";
                            ErrorLinkLabel.Visible = true;
                            LDAPTestError = ex.Message;
                        }
                        testResultLabel.Text = "Failed to connect: " + exceptionMessage;
                        testResultLabel.ForeColor = Color.Red;
                        TestPictureBox.Visible = true;
                        TestPictureBox.Image = Properties.Resources.Delete;
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                else
                {
                    testResultLabel.Text = "NeedAdapter event must be connected for connection test to function";
                    testResultLabel.ForeColor = Color.Red;
                    TestPictureBox.Visible = true;
                    TestPictureBox.Image = Properties.Resources.Delete;
                    return;
                }
            }
        }

        /// <summary>
        /// A subscriber is expected to set e.Adapter. With no subscriber, Adapter stays as the
        /// event args leave it, and TestLdapButton_Click treats null as not connected.
        /// </summary>
        protected virtual void OnNeedAdapter(LdapControlNeedAdapterEventArgs e)
        {
            NeedAdapter?.Invoke(this, e);
        }

        public event LdapControlNeedAdapterEventHandler NeedAdapter;

        /// <summary>
        /// Wired to both authentication radio buttons but reads only anonymousBox, because the two
        /// are exclusive within authGroupBox.
        /// </summary>
        private void Authentication_CheckedChanged(object sender, EventArgs e)
        {
            UsernameLabel.Enabled = !anonymousBox.Checked;
            usernameBox.Enabled = !anonymousBox.Checked;
            PasswordLabel.Enabled = !anonymousBox.Checked;
            passwordBox.Enabled = !anonymousBox.Checked;
        }

        private void LDAPButton_Click(object sender, EventArgs e)
        {
            var computerBrowseDialog = new ComputerBrowseDialog
            {
                SelectedComputer = LDAPTextBox.Text
            };
            if (computerBrowseDialog.Execute())
            {
                LDAPTextBox.Text = computerBrowseDialog.SelectedComputer;
            }
        }

        /// <summary>
        /// Shared by both controller radio buttons. The server box and its browse button are usable
        /// only in explicit-server mode.
        /// </summary>
        private void Controller_CheckedChanged(object sender, EventArgs e)
        {
            LDAPTextBox.Enabled = chooseController.Checked;
            LDAPButton.Enabled = chooseController.Checked;
        }

        /// <summary>
        /// Swaps only the two default ports, 389 to 636 when SSL is turned on and back again when
        /// it is turned off. A custom port such as 3269 is left unchanged.
        /// </summary>
        private void SslCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (SslCheckBox.Checked)
            {
                if (PortTBox.Text == "389")
                {
                    PortTBox.Text = "636";
                }
            }
            else if (PortTBox.Text == "636")
            {
                PortTBox.Text = "389";
            }
        }

        #region Dispose and InitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. The LDAP panel holds the server, authentication, SSL, port and
        /// test controls, while the LDIF group holds the file picker. Initial states match
        /// anonymous authentication with the default controller, which is why the credential and
        /// server fields start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LDIFGroupBox = new System.Windows.Forms.GroupBox();
            this.SourceBrowseButton = new System.Windows.Forms.Button();
            this.ldifLabel = new System.Windows.Forms.Label();
            this.LDIFSourceBox = new System.Windows.Forms.TextBox();
            this.PortLbl = new System.Windows.Forms.Label();
            this.browseLdifDialog = new System.Windows.Forms.OpenFileDialog();
            this.SourceFrameToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.PortTBox = new System.Windows.Forms.TextBox();
            this.DefaultController = new System.Windows.Forms.RadioButton();
            this.SslCheckBox = new System.Windows.Forms.CheckBox();
            this.SourceTypeBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.LDAPPanel = new System.Windows.Forms.Panel();
            this.ErrorLinkLabel = new System.Windows.Forms.LinkLabel();
            this.TestPictureBox = new System.Windows.Forms.PictureBox();
            this.TestLdapButton = new System.Windows.Forms.Button();
            this.ServerSelectionGroup = new System.Windows.Forms.GroupBox();
            this.LDAPButton = new System.Windows.Forms.Button();
            this.LDAPTextBox = new System.Windows.Forms.TextBox();
            this.chooseController = new System.Windows.Forms.RadioButton();
            this.authGroupBox = new System.Windows.Forms.GroupBox();
            this.credsBox = new System.Windows.Forms.RadioButton();
            this.anonymousBox = new System.Windows.Forms.RadioButton();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.usernameBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.testResultLabel = new System.Windows.Forms.Label();
            this.LDIFGroupBox.SuspendLayout();
            this.LDAPPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TestPictureBox)).BeginInit();
            this.ServerSelectionGroup.SuspendLayout();
            this.authGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // LDIFGroupBox
            // 
            this.LDIFGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LDIFGroupBox.Controls.Add(this.SourceBrowseButton);
            this.LDIFGroupBox.Controls.Add(this.ldifLabel);
            this.LDIFGroupBox.Controls.Add(this.LDIFSourceBox);
            this.LDIFGroupBox.Location = new System.Drawing.Point(0, 32);
            this.LDIFGroupBox.Name = "LDIFGroupBox";
            this.LDIFGroupBox.Size = new System.Drawing.Size(373, 51);
            this.LDIFGroupBox.TabIndex = 16;
            this.LDIFGroupBox.TabStop = false;
            this.LDIFGroupBox.Text = "Select LDIF file";
            // 
            // SourceBrowseButton
            // 
            this.SourceBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SourceBrowseButton.Location = new System.Drawing.Point(331, 20);
            this.SourceBrowseButton.Name = "SourceBrowseButton";
            this.SourceBrowseButton.Size = new System.Drawing.Size(27, 22);
            this.SourceBrowseButton.TabIndex = 6;
            this.SourceBrowseButton.Text = "...";
            this.SourceBrowseButton.UseVisualStyleBackColor = true;
            this.SourceBrowseButton.Click += new System.EventHandler(this.SourceBrowseButton_Click);
            // 
            // ldifLabel
            // 
            this.ldifLabel.Location = new System.Drawing.Point(14, 21);
            this.ldifLabel.Name = "ldifLabel";
            this.ldifLabel.Size = new System.Drawing.Size(41, 20);
            this.ldifLabel.TabIndex = 2;
            this.ldifLabel.Text = "File:";
            this.ldifLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LDIFSourceBox
            // 
            this.LDIFSourceBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LDIFSourceBox.Location = new System.Drawing.Point(61, 20);
            this.LDIFSourceBox.Name = "LDIFSourceBox";
            this.LDIFSourceBox.Size = new System.Drawing.Size(264, 21);
            this.LDIFSourceBox.TabIndex = 5;
            // 
            // PortLbl
            // 
            this.PortLbl.AutoSize = true;
            this.PortLbl.Location = new System.Drawing.Point(106, 83);
            this.PortLbl.Name = "PortLbl";
            this.PortLbl.Size = new System.Drawing.Size(27, 13);
            this.PortLbl.TabIndex = 43;
            this.PortLbl.Text = "Port";
            // 
            // browseLdifDialog
            // 
            this.browseLdifDialog.DefaultExt = "ldif";
            this.browseLdifDialog.Filter = "LDIF files|*.ldf;*.ldif|All files|*.*";
            // 
            // SourceFrameToolTip
            // 
            this.SourceFrameToolTip.AutoPopDelay = 10000;
            this.SourceFrameToolTip.InitialDelay = 500;
            this.SourceFrameToolTip.IsBalloon = true;
            this.SourceFrameToolTip.ReshowDelay = 10;
            this.SourceFrameToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.SourceFrameToolTip.ToolTipTitle = "Helpful Information";
            // 
            // PortTBox
            // 
            this.PortTBox.Location = new System.Drawing.Point(139, 80);
            this.PortTBox.Name = "PortTBox";
            this.PortTBox.Size = new System.Drawing.Size(45, 21);
            this.PortTBox.TabIndex = 44;
            this.PortTBox.Text = "389";
            this.PortTBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.SourceFrameToolTip.SetToolTip(this.PortTBox, "-The default port is 389.\r\n-The default port for ssl is 636 or 3269");
            // 
            // DefaultController
            // 
            this.DefaultController.Checked = true;
            this.DefaultController.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DefaultController.Location = new System.Drawing.Point(14, 17);
            this.DefaultController.Name = "DefaultController";
            this.DefaultController.Size = new System.Drawing.Size(272, 24);
            this.DefaultController.TabIndex = 0;
            this.DefaultController.TabStop = true;
            this.DefaultController.Text = "Use the default domain controller";
            this.DefaultController.CheckedChanged += new System.EventHandler(this.Controller_CheckedChanged);
            // 
            // SslCheckBox
            // 
            this.SslCheckBox.AutoSize = true;
            this.SslCheckBox.Location = new System.Drawing.Point(17, 82);
            this.SslCheckBox.Name = "SslCheckBox";
            this.SslCheckBox.Size = new System.Drawing.Size(64, 17);
            this.SslCheckBox.TabIndex = 45;
            this.SslCheckBox.Text = "Use SSL";
            this.SourceFrameToolTip.SetToolTip(this.SslCheckBox, "Not available with Novell LDAP");
            this.SslCheckBox.UseVisualStyleBackColor = true;
            this.SslCheckBox.CheckedChanged += new System.EventHandler(this.SslCheckBox_CheckedChanged);
            // 
            // SourceTypeBox
            // 
            this.SourceTypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SourceTypeBox.FormattingEnabled = true;
            this.SourceTypeBox.Items.AddRange(new object[] {
            "LDAP",
            "LDIF"});
            this.SourceTypeBox.Location = new System.Drawing.Point(61, 4);
            this.SourceTypeBox.Name = "SourceTypeBox";
            this.SourceTypeBox.Size = new System.Drawing.Size(88, 21);
            this.SourceTypeBox.TabIndex = 21;
            this.SourceTypeBox.SelectedIndexChanged += new System.EventHandler(this.SourceTypeBox_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 20);
            this.label5.TabIndex = 20;
            this.label5.Text = "Type";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LDAPPanel
            // 
            this.LDAPPanel.Controls.Add(this.ErrorLinkLabel);
            this.LDAPPanel.Controls.Add(this.TestPictureBox);
            this.LDAPPanel.Controls.Add(this.TestLdapButton);
            this.LDAPPanel.Controls.Add(this.ServerSelectionGroup);
            this.LDAPPanel.Controls.Add(this.authGroupBox);
            this.LDAPPanel.Controls.Add(this.SslCheckBox);
            this.LDAPPanel.Controls.Add(this.PortTBox);
            this.LDAPPanel.Controls.Add(this.PortLbl);
            this.LDAPPanel.Controls.Add(this.testResultLabel);
            this.LDAPPanel.Location = new System.Drawing.Point(0, 32);
            this.LDAPPanel.Name = "LDAPPanel";
            this.LDAPPanel.Size = new System.Drawing.Size(373, 259);
            this.LDAPPanel.TabIndex = 44;
            // 
            // ErrorLinkLabel
            // 
            this.ErrorLinkLabel.AutoSize = true;
            this.ErrorLinkLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ErrorLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.ErrorLinkLabel.LinkColor = System.Drawing.SystemColors.Highlight;
            this.ErrorLinkLabel.Location = new System.Drawing.Point(212, 235);
            this.ErrorLinkLabel.Name = "ErrorLinkLabel";
            this.ErrorLinkLabel.Size = new System.Drawing.Size(77, 13);
            this.ErrorLinkLabel.TabIndex = 48;
            this.ErrorLinkLabel.TabStop = true;
            this.ErrorLinkLabel.Text = "Show full error";
            this.ErrorLinkLabel.Visible = false;
            this.ErrorLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ErrorLinkLabel_LinkClicked);
            // 
            // TestPictureBox
            // 
            this.TestPictureBox.ErrorImage = null;
            this.TestPictureBox.Image = global::SyviNia.Common.Properties.Resources.Accept;
            this.TestPictureBox.InitialImage = null;
            this.TestPictureBox.Location = new System.Drawing.Point(17, 189);
            this.TestPictureBox.Name = "TestPictureBox";
            this.TestPictureBox.Size = new System.Drawing.Size(20, 20);
            this.TestPictureBox.TabIndex = 47;
            this.TestPictureBox.TabStop = false;
            this.TestPictureBox.Visible = false;
            // 
            // TestLdapButton
            // 
            this.TestLdapButton.Location = new System.Drawing.Point(295, 189);
            this.TestLdapButton.Name = "TestLdapButton";
            this.TestLdapButton.Size = new System.Drawing.Size(75, 25);
            this.TestLdapButton.TabIndex = 41;
            this.TestLdapButton.Text = "Test";
            this.TestLdapButton.UseVisualStyleBackColor = true;
            this.TestLdapButton.Click += new System.EventHandler(this.TestLdapButton_Click);
            // 
            // ServerSelectionGroup
            // 
            this.ServerSelectionGroup.Controls.Add(this.LDAPButton);
            this.ServerSelectionGroup.Controls.Add(this.LDAPTextBox);
            this.ServerSelectionGroup.Controls.Add(this.chooseController);
            this.ServerSelectionGroup.Controls.Add(this.DefaultController);
            this.ServerSelectionGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ServerSelectionGroup.Location = new System.Drawing.Point(3, 3);
            this.ServerSelectionGroup.Name = "ServerSelectionGroup";
            this.ServerSelectionGroup.Size = new System.Drawing.Size(367, 73);
            this.ServerSelectionGroup.TabIndex = 39;
            this.ServerSelectionGroup.TabStop = false;
            this.ServerSelectionGroup.Text = "Server selection";
            // 
            // LDAPButton
            // 
            this.LDAPButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LDAPButton.Enabled = false;
            this.LDAPButton.Location = new System.Drawing.Point(328, 43);
            this.LDAPButton.Name = "LDAPButton";
            this.LDAPButton.Size = new System.Drawing.Size(27, 22);
            this.LDAPButton.TabIndex = 8;
            this.LDAPButton.Text = "...";
            this.LDAPButton.UseVisualStyleBackColor = true;
            this.LDAPButton.Click += new System.EventHandler(this.LDAPButton_Click);
            // 
            // LDAPTextBox
            // 
            this.LDAPTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LDAPTextBox.Enabled = false;
            this.LDAPTextBox.Location = new System.Drawing.Point(136, 43);
            this.LDAPTextBox.Name = "LDAPTextBox";
            this.LDAPTextBox.Size = new System.Drawing.Size(186, 21);
            this.LDAPTextBox.TabIndex = 7;
            // 
            // chooseController
            // 
            this.chooseController.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chooseController.Location = new System.Drawing.Point(14, 41);
            this.chooseController.Name = "chooseController";
            this.chooseController.Size = new System.Drawing.Size(116, 24);
            this.chooseController.TabIndex = 1;
            this.chooseController.Text = "Enter LDAP Server:";
            this.chooseController.CheckedChanged += new System.EventHandler(this.Controller_CheckedChanged);
            // 
            // authGroupBox
            // 
            this.authGroupBox.Controls.Add(this.credsBox);
            this.authGroupBox.Controls.Add(this.anonymousBox);
            this.authGroupBox.Controls.Add(this.passwordBox);
            this.authGroupBox.Controls.Add(this.usernameBox);
            this.authGroupBox.Controls.Add(this.PasswordLabel);
            this.authGroupBox.Controls.Add(this.UsernameLabel);
            this.authGroupBox.Location = new System.Drawing.Point(3, 106);
            this.authGroupBox.Name = "authGroupBox";
            this.authGroupBox.Size = new System.Drawing.Size(367, 77);
            this.authGroupBox.TabIndex = 46;
            this.authGroupBox.TabStop = false;
            this.authGroupBox.Text = "Authentication";
            // 
            // credsBox
            // 
            this.credsBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.credsBox.Location = new System.Drawing.Point(14, 46);
            this.credsBox.Name = "credsBox";
            this.credsBox.Size = new System.Drawing.Size(84, 24);
            this.credsBox.TabIndex = 17;
            this.credsBox.Text = "Credentials";
            this.credsBox.CheckedChanged += new System.EventHandler(this.Authentication_CheckedChanged);
            // 
            // anonymousBox
            // 
            this.anonymousBox.Checked = true;
            this.anonymousBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.anonymousBox.Location = new System.Drawing.Point(14, 16);
            this.anonymousBox.Name = "anonymousBox";
            this.anonymousBox.Size = new System.Drawing.Size(84, 24);
            this.anonymousBox.TabIndex = 16;
            this.anonymousBox.TabStop = true;
            this.anonymousBox.Text = "Anonymous";
            this.anonymousBox.CheckedChanged += new System.EventHandler(this.Authentication_CheckedChanged);
            // 
            // passwordBox
            // 
            this.passwordBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordBox.Enabled = false;
            this.passwordBox.Location = new System.Drawing.Point(205, 45);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(150, 21);
            this.passwordBox.TabIndex = 14;
            this.passwordBox.UseSystemPasswordChar = true;
            // 
            // usernameBox
            // 
            this.usernameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usernameBox.Enabled = false;
            this.usernameBox.Location = new System.Drawing.Point(205, 18);
            this.usernameBox.Name = "usernameBox";
            this.usernameBox.Size = new System.Drawing.Size(150, 21);
            this.usernameBox.TabIndex = 13;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.Enabled = false;
            this.PasswordLabel.Location = new System.Drawing.Point(137, 45);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(58, 21);
            this.PasswordLabel.TabIndex = 12;
            this.PasswordLabel.Text = "Password";
            this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UsernameLabel
            // 
            this.UsernameLabel.Enabled = false;
            this.UsernameLabel.Location = new System.Drawing.Point(137, 18);
            this.UsernameLabel.Name = "UsernameLabel";
            this.UsernameLabel.Size = new System.Drawing.Size(67, 21);
            this.UsernameLabel.TabIndex = 11;
            this.UsernameLabel.Text = "Username";
            this.UsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // testResultLabel
            // 
            this.testResultLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.testResultLabel.Location = new System.Drawing.Point(43, 189);
            this.testResultLabel.Name = "testResultLabel";
            this.testResultLabel.Size = new System.Drawing.Size(246, 70);
            this.testResultLabel.TabIndex = 42;
            // 
            // LdapSourceFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.SourceTypeBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.LDAPPanel);
            this.Controls.Add(this.LDIFGroupBox);
            this.Name = "LdapSourceFrame";
            this.Size = new System.Drawing.Size(377, 294);
            this.LDIFGroupBox.ResumeLayout(false);
            this.LDIFGroupBox.PerformLayout();
            this.LDAPPanel.ResumeLayout(false);
            this.LDAPPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TestPictureBox)).EndInit();
            this.ServerSelectionGroup.ResumeLayout(false);
            this.ServerSelectionGroup.PerformLayout();
            this.authGroupBox.ResumeLayout(false);
            this.authGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Holds the untruncated text of the last failed test only when that text was shortened.
        /// Restore and each new test reset it to "".
        /// </summary>
        private string LDAPTestError = "";

        /// <summary>
        /// Shows the full stored error from the last test in a modal box owned by this frame.
        /// </summary>
        private void ErrorLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string fullErrorMessage = "This is the full error message about your LDAP Test connection: \n\n" + LDAPTestError;
            MessageBox.Show(this, fullErrorMessage, "LDAP Test Error Message", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
    }
}
