/*
 * Edits the login settings of eventContainer: either it uses inherited authentication or it keeps
 * its own username and password. Restore loads the stored values into the radio buttons and text
 * boxes. The click handlers enable the login fields only while the own-login option is selected.
 * CheckForChanges compares the controls with the stored values, and Commit writes them back,
 * copying the parent server's credentials when the inherited option is chosen.
 */
using System;
using System.Windows.Forms;
using SyviNia.Loader.Inputs;

namespace SyviNia.Loader.Display
{
    /// <summary>
    /// Summary description for EventLogContainer.
    /// </summary>
    public partial class EventLogContainer : ParentForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox authenticationGroupBox;
        protected System.Windows.Forms.GroupBox loginGroupBox;
        protected System.Windows.Forms.TextBox passwordTextBox;
        protected System.Windows.Forms.TextBox usernameTextBox;
        protected System.Windows.Forms.Label passwordLabel;
        protected System.Windows.Forms.Label usernameLabel;
        protected System.Windows.Forms.RadioButton loginRadioButton;
        protected System.Windows.Forms.RadioButton inheritRadioButton;
        
        public EventLogContainer()
        {
            InitializeComponent();
        }

        public override void Restore()
        {
            base.Restore();

            this.inheritRadioButton.Checked = eventContainer.UseInheritedLogin;
            this.loginRadioButton.Checked = !eventContainer.UseInheritedLogin;

            // The login fields start disabled and are filled only in own-login mode, so in
            // inherited mode the text boxes keep whatever text they already held.
            this.loginGroupBox.Enabled = false;
            if (this.loginRadioButton.Checked)
            {
                this.loginGroupBox.Enabled = true;
                this.usernameTextBox.Text = eventContainer.Options.Username;
                this.passwordTextBox.Text = eventContainer.Password;
            }
        }

        /// <summary>
        /// Setting Checked in code does not raise Click, so Restore sets the enabled state itself,
        /// and these handlers cover only user clicks.
        /// </summary>
        private void inheritRadioButton_Click(object sender, EventArgs e)
        {
            this.loginGroupBox.Enabled = false;
        }

        private void loginRadioButton_Click(object sender, EventArgs e)
        {
            this.loginGroupBox.Enabled = true;
        }

        public override bool CheckForChanges()
        {
            if (base.CheckForChanges())
                return true;

            // A switch between modes counts as a change even when the text is unchanged.
            if (eventContainer.UseInheritedLogin != this.inheritRadioButton.Checked)
                return true;

            // In inherited mode the text boxes are ignored, so edits left in the disabled fields
            // do not count as changes.
            if (!eventContainer.UseInheritedLogin)
            {
                if ((eventContainer.Options.Username != this.usernameTextBox.Text) ||
                    (eventContainer.Password != this.passwordTextBox.Text))
                {
                    return true;
                }
            }
            
            return false;
        }

        public override bool Commit()
        {
            eventContainer.UseInheritedLogin = this.inheritRadioButton.Checked;
            
            if (!eventContainer.UseInheritedLogin)
            {
                eventContainer.Options.Username = this.usernameTextBox.Text;
                eventContainer.Password = this.passwordTextBox.Text;
            }
            else
            {
                // The cast throws InvalidCastException if Parent is not an NtServer. Copying the
                // parent's credentials makes the stored values match the inherited login.
                eventContainer.Options.Username = ((NtServer)eventContainer.Parent).Username;
                eventContainer.Password = ((NtServer)eventContainer.Parent).Password;
            }

            // base.Commit runs only after the login values are written, and its false result is
            // passed on.
            if (!base.Commit())
                return false;

            return true;
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.authenticationGroupBox = new System.Windows.Forms.GroupBox();
            this.loginGroupBox = new System.Windows.Forms.GroupBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.usernameTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.loginRadioButton = new System.Windows.Forms.RadioButton();
            this.inheritRadioButton = new System.Windows.Forms.RadioButton();
            this.authenticationGroupBox.SuspendLayout();
            this.loginGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // authenticationGroupBox
            // 
            this.authenticationGroupBox.Controls.Add(this.loginGroupBox);
            this.authenticationGroupBox.Controls.Add(this.loginRadioButton);
            this.authenticationGroupBox.Controls.Add(this.inheritRadioButton);
            this.authenticationGroupBox.Location = new System.Drawing.Point(0, 3);
            this.authenticationGroupBox.Name = "authenticationGroupBox";
            this.authenticationGroupBox.Size = new System.Drawing.Size(288, 145);
            this.authenticationGroupBox.TabIndex = 8;
            this.authenticationGroupBox.TabStop = false;
            this.authenticationGroupBox.Text = "Authentication";
            // 
            // loginGroupBox
            // 
            this.loginGroupBox.Controls.Add(this.passwordTextBox);
            this.loginGroupBox.Controls.Add(this.usernameTextBox);
            this.loginGroupBox.Controls.Add(this.passwordLabel);
            this.loginGroupBox.Controls.Add(this.usernameLabel);
            this.loginGroupBox.Enabled = false;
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
            // inheritRadioButton
            // 
            this.inheritRadioButton.Checked = true;
            this.inheritRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.inheritRadioButton.Location = new System.Drawing.Point(8, 16);
            this.inheritRadioButton.Name = "inheritRadioButton";
            this.inheritRadioButton.Size = new System.Drawing.Size(216, 24);
            this.inheritRadioButton.TabIndex = 0;
            this.inheritRadioButton.TabStop = true;
            this.inheritRadioButton.Text = "Use Inherited Authentication";
            this.inheritRadioButton.Click += new System.EventHandler(this.inheritRadioButton_Click);
            // 
            // EventLogContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.authenticationGroupBox);
            this.Name = "EventLogContainer";
            this.Size = new System.Drawing.Size(280, 171);
            this.authenticationGroupBox.ResumeLayout(false);
            this.loginGroupBox.ResumeLayout(false);
            this.loginGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
