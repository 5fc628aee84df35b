/*
 * Edits the settings of a database source: Windows or username/password authentication, the
 * credentials, a table filter and a database path, all held in the inherited databaseTable.
 * Restore copies databaseTable into the controls, and CheckForChanges compares the controls
 * against it. Validation fills in a default filter and may ask the user to confirm a storage
 * reload, and Commit writes the controls back. Each override calls its base first and returns
 * early if the base already reports a change or a failure. CheckForChanges and Commit trim the
 * path the same way, so a path that differs only by a trailing backslash is not seen as changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Loader.Display
{
    public class DatabaseForm : ParentForm
    {
        /// <summary>
        /// Form protected members
        /// </summary>
        protected RadioButton windowsRadioButton;
        protected RadioButton loginRadioButton;
        protected GroupBox loginGroupBox;
        protected Label usernameLabel;
        protected Label passwordLabel;
        protected TextBox usernameTextBox;
        protected TextBox passwordTextBox;
        protected GroupBox authenticationGroupBox;
        protected System.Windows.Forms.ToolTip FTPtoolTip;
        protected Label pathLabel;
        protected Label maskLabel;
        protected TextBox pathTextBox;
        protected TextBox maskTextBox;
        private IContainer components;

        public DatabaseForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the tooltip, which is created with this container, so disposing
                // it also disposes the tooltip.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.authenticationGroupBox = new System.Windows.Forms.GroupBox();
            this.loginGroupBox = new System.Windows.Forms.GroupBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.usernameTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.loginRadioButton = new System.Windows.Forms.RadioButton();
            this.windowsRadioButton = new System.Windows.Forms.RadioButton();
            this.FTPtoolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.pathLabel = new System.Windows.Forms.Label();
            this.maskLabel = new System.Windows.Forms.Label();
            this.maskTextBox = new System.Windows.Forms.TextBox();
            this.authenticationGroupBox.SuspendLayout();
            this.loginGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // authenticationGroupBox
            // 
            this.authenticationGroupBox.Controls.Add(this.loginGroupBox);
            this.authenticationGroupBox.Controls.Add(this.loginRadioButton);
            this.authenticationGroupBox.Controls.Add(this.windowsRadioButton);
            this.authenticationGroupBox.Location = new System.Drawing.Point(3, 51);
            this.authenticationGroupBox.Name = "authenticationGroupBox";
            this.authenticationGroupBox.Size = new System.Drawing.Size(288, 145);
            this.authenticationGroupBox.TabIndex = 7;
            this.authenticationGroupBox.TabStop = false;
            this.authenticationGroupBox.Text = "Authentication";
            // 
            // loginGroupBox
            // 
            this.loginGroupBox.Controls.Add(this.passwordTextBox);
            this.loginGroupBox.Controls.Add(this.usernameTextBox);
            this.loginGroupBox.Controls.Add(this.passwordLabel);
            this.loginGroupBox.Controls.Add(this.usernameLabel);
            this.loginGroupBox.Location = new System.Drawing.Point(24, 64);
            this.loginGroupBox.Name = "loginGroupBox";
            this.loginGroupBox.Size = new System.Drawing.Size(240, 72);
            this.loginGroupBox.TabIndex = 2;
            this.loginGroupBox.TabStop = false;
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(72, 40);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(160, 21);
            this.passwordTextBox.TabIndex = 3;
            // 
            // usernameTextBox
            // 
            this.usernameTextBox.Location = new System.Drawing.Point(72, 13);
            this.usernameTextBox.Name = "usernameTextBox";
            this.usernameTextBox.Size = new System.Drawing.Size(160, 21);
            this.usernameTextBox.TabIndex = 2;
            // 
            // passwordLabel
            // 
            this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
            this.passwordLabel.Location = new System.Drawing.Point(8, 42);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(64, 16);
            this.passwordLabel.TabIndex = 1;
            this.passwordLabel.Text = "Password";
            // 
            // usernameLabel
            // 
            this.usernameLabel.BackColor = System.Drawing.Color.Transparent;
            this.usernameLabel.Location = new System.Drawing.Point(8, 16);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(64, 16);
            this.usernameLabel.TabIndex = 0;
            this.usernameLabel.Text = "Username";
            // 
            // loginRadioButton
            // 
            this.loginRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.loginRadioButton.Location = new System.Drawing.Point(8, 40);
            this.loginRadioButton.Name = "loginRadioButton";
            this.loginRadioButton.Size = new System.Drawing.Size(216, 24);
            this.loginRadioButton.TabIndex = 1;
            this.loginRadioButton.Text = "Enter a username and password";
            this.loginRadioButton.Click += new System.EventHandler(this.loginRadioButton_Click);
            // 
            // windowsRadioButton
            // 
            this.windowsRadioButton.Checked = true;
            this.windowsRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.windowsRadioButton.Location = new System.Drawing.Point(8, 16);
            this.windowsRadioButton.Name = "windowsRadioButton";
            this.windowsRadioButton.Size = new System.Drawing.Size(216, 24);
            this.windowsRadioButton.TabIndex = 0;
            this.windowsRadioButton.TabStop = true;
            this.windowsRadioButton.Text = "Use Windows Authentication";
            this.windowsRadioButton.Click += new System.EventHandler(this.windowsRadioButton_Click);
            // 
            // FTPtoolTip
            // 
            this.FTPtoolTip.AutoPopDelay = 10000;
            this.FTPtoolTip.InitialDelay = 500;
            this.FTPtoolTip.IsBalloon = true;
            this.FTPtoolTip.ReshowDelay = 100;
            this.FTPtoolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.FTPtoolTip.ToolTipTitle = "Helpful Information";
            // 
            // pathTextBox
            // 
            this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pathTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.pathTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.pathTextBox.Location = new System.Drawing.Point(91, 0);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(200, 21);
            this.pathTextBox.TabIndex = 38;
            this.FTPtoolTip.SetToolTip(this.pathTextBox, "Example : ftp.mycompany.com");
            // 
            // pathLabel
            // 
            this.pathLabel.Location = new System.Drawing.Point(3, 0);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(80, 20);
            this.pathLabel.TabIndex = 41;
            this.pathLabel.Text = "Database";
            this.pathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // maskLabel
            // 
            this.maskLabel.Location = new System.Drawing.Point(3, 24);
            this.maskLabel.Name = "maskLabel";
            this.maskLabel.Size = new System.Drawing.Size(80, 20);
            this.maskLabel.TabIndex = 40;
            this.maskLabel.Text = "Table Filter";
            this.maskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // maskTextBox
            // 
            this.maskTextBox.Location = new System.Drawing.Point(91, 24);
            this.maskTextBox.Name = "maskTextBox";
            this.maskTextBox.Size = new System.Drawing.Size(68, 21);
            this.maskTextBox.TabIndex = 39;
            // 
            // DatabaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.pathLabel);
            this.Controls.Add(this.maskLabel);
            this.Controls.Add(this.pathTextBox);
            this.Controls.Add(this.maskTextBox);
            this.Controls.Add(this.authenticationGroupBox);
            this.Name = "DatabaseForm";
            this.Size = new System.Drawing.Size(298, 209);
            this.authenticationGroupBox.ResumeLayout(false);
            this.loginGroupBox.ResumeLayout(false);
            this.loginGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Form overridden members
        /// </summary>

        public override void Restore()
        {
            base.Restore();
            usernameTextBox.Text = databaseTable.Username;
            passwordTextBox.Text = databaseTable.Password;
            // Setting Checked from code does not raise the Click handlers, so
            // loginGroupBox.Enabled is set here directly to match the chosen mode.
            windowsRadioButton.Checked = databaseTable.WindowsLogin;
            loginRadioButton.Checked = !databaseTable.WindowsLogin;
            loginGroupBox.Enabled = !databaseTable.WindowsLogin;
            maskTextBox.Text = databaseTable.Mask;
            pathTextBox.Text = databaseTable.Path;
        }

        public override void UpdateEditState()
        {
            base.UpdateEditState();
            // The path is locked while Editing is true, while the other fields stay editable.
            pathTextBox.Enabled = !Editing;
        }

        public override bool CheckForChanges()
        {
            if (base.CheckForChanges())
            {
                return true;
            }
            // A switch of authentication mode counts as a change on its own, before any
            // credentials are compared.
            if (databaseTable.WindowsLogin != windowsRadioButton.Checked)
            {
                return true;
            }
            // Credentials are compared only in username/password mode; under Windows login,
            // whatever is in the text boxes is ignored, because Commit stores null credentials
            // then.
            if (!databaseTable.WindowsLogin &&
                (
                    databaseTable.Username != usernameTextBox.Text ||
                    databaseTable.Password != passwordTextBox.Text
                ))
            {
                return true;
            }
            // Trailing backslashes are removed unless the text ends with a drive root: "D:\data\"
            // becomes "D:\data", while "D:\" stays as it is.
            string path2 = pathTextBox.Text.Trim();
            if (path2.EndsWith("\\", StringComparison.Ordinal) &&
                !path2.EndsWith(":\\", StringComparison.Ordinal))
            {
                path2 = path2.TrimEnd('\\');
            }
            return
            (
                databaseTable.Mask != maskTextBox.Text ||
                databaseTable.Path != path2
            );
        }

        public override bool Validation()
        {
            if (!base.Validation())
            {
                return false;
            }
            // An empty filter becomes "*", so Commit never stores an empty Mask.
            if (string.IsNullOrEmpty(maskTextBox.Text))
            {
                maskTextBox.Text = "*";
            }
            // The reload question is asked only when Modified, Editing and Prompt are all true. OK
            // sets deleteRequired and passes validation; Cancel makes validation fail.
            if (Modified && Editing && Prompt)
            {
                // No MessageBox Queueing here...
                if (MessageBox.Show(
                    this,
                    "Your changes require a reload of your storage. Reload now?",
                    "Information",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question
                ) == DialogResult.OK)
                {
                    deleteRequired = true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Commit()
        {
            // Commit any changes to the database
            if (!base.Commit())
            {
                return false;
            }
            // Both credentials are cleared first, so a Windows login leaves Username and Password
            // null instead of keeping earlier values.
            databaseTable.Username = null;
            databaseTable.Password = null;
            databaseTable.WindowsLogin = windowsRadioButton.Checked;
            if (!databaseTable.WindowsLogin)
            {
                databaseTable.Username = usernameTextBox.Text;
                databaseTable.Password = passwordTextBox.Text;
            }
            databaseTable.Mask = maskTextBox.Text;
            // This normalization must stay identical to the one in CheckForChanges, or a committed
            // path would keep reporting as changed.
            string path = pathTextBox.Text.Trim();
            if (path.EndsWith("\\", StringComparison.Ordinal) &&
                !path.EndsWith(":\\", StringComparison.Ordinal))
            {
                path = path.TrimEnd('\\');
            }
            databaseTable.Path = path;
            return true;
        }

        /// <summary>
        /// Form Actions
        /// </summary>
        private void windowsRadioButton_Click(object sender, EventArgs e)
        {
            // Since this radio button is grouped with page for grouping purposes only, we need to 
            // control the enabled property of the member of its group
            loginGroupBox.Enabled = false;
        }
        /// <summary>
        /// The radio buttons only select the mode; the user enables the credential boxes by
        /// clicking here.
        /// </summary>
        private void loginRadioButton_Click(object sender, EventArgs e)
        {
            // Since this radio button is grouped with page for grouping purposes only, we need to 
            // control the enabled property of the member of its group
            loginGroupBox.Enabled = true;
        }
    }
}
