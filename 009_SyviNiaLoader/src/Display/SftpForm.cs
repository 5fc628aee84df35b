using System;
using System.Windows.Forms;

namespace SyviNia.Loader.Display
{
	/// <summary>
	/// Replacement sftp form for ftp form
	/// </summary>
	public class SftpForm : ParentForm
	{
		private string host;
		private string path;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Initializes a new instance of the <see cref="SftpForm" /> class.
		/// </summary>
		public SftpForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Restore values
		/// </summary>
		public override void Restore()
		{
			base.Restore();
			this.container.ConnectionType = "sftp://";

			// Host Info
			this.host = this.container.GetHost();
			this.path = this.container.GetPath();

			maskTextBox.Text = this.container.Mask;
			serverTextBox.Text = this.host;
			pathTextBox.Text = this.path;
			subFoldersCheckBox.Checked = this.container.Recursive;
			// A container Port of 0 counts as unset, so the box shows 22; a stored port of 2222
			// replaces it with "2222".
			this.portBox.Text = "22";
			if (this.container.Port != 0) this.portBox.Text = this.container.Port.ToString();

			if (string.IsNullOrEmpty(pathTextBox.Text)) pathTextBox.Text = "/";

			//authnetication
			this.usernameTextBox.Text = this.container.Username;
			// The username goes into both login modes' boxes, so it stays filled when the user
			// switches modes.
			this.user2TextBox.Text = this.container.Username;
			// An empty IDFile selects password login; otherwise the stored Password is shown as
			// the key passphrase. Setting a radio button raises its CheckedChanged handler, which
			// shows the matching group box.
			if (string.IsNullOrEmpty(this.container.IDFile))
			{
				this.passwordTextBox.Text = this.container.Password;
				userpassRadioButton.Checked = true;
			}
			else
			{
				this.idFileTextBox.Text = this.container.IDFile;
				this.phraseTextBox.Text = this.container.Password;
				idFileRadioButton.Checked = true;		
			}
		}

		/// <summary>
		/// Updates the edit state
		/// </summary>
		public override void UpdateEditState()
		{
			base.UpdateEditState();
			// While editing, server and path are locked; this matches Commit, which rebuilds Path
			// only for new entries.
			serverTextBox.Enabled = !this.Editing;
			pathTextBox.Enabled = !this.Editing;
		}

		/// <summary>
		/// Checks for changes
		/// </summary>
		/// <returns>True if there are changes</returns>
		public override bool CheckForChanges()
		{
			if (base.CheckForChanges()) return true;

			if (this.container.Recursive != this.subFoldersCheckBox.Checked) return true;
			if (this.container.Mask != this.maskTextBox.Text) return true;

			// Host Info
			string server = serverTextBox.Text.Trim();
			string filePath = pathTextBox.Text.Trim();

			server = "sftp://" + server + filePath;
			server = server.Replace('\\', '/');

			if (this.container.Path != server) return true;
			// Port is compared as text, so a stored 22 against a box reading "022" counts as a
			// change.
			if ((this.container.Port.ToString() != this.portBox.Text)) return true;
			// Nulls become "" so that an empty text box, whose Text is never null, compares equal;
			// this writes back into the container.
			if (this.container.Username == null) this.container.Username = "";
			if (this.container.Password == null) this.container.Password = "";
			if (this.container.IDFile == null) this.container.IDFile = "";
		
			if(this.container.IDFile != this.idFileTextBox.Text) return true; 
			// Only the credential boxes of the selected mode are compared, because Commit stores
			// only those.
			if(idFileRadioButton.Checked)
			{
				if ((this.container.Username != this.user2TextBox.Text) ||
				 (this.container.Password != this.phraseTextBox.Text))
				return true;
	
			}
			else
			{ 
				if ((this.container.Username != this.usernameTextBox.Text) ||
				 (this.container.Password != this.passwordTextBox.Text))
				 return true;
			}
				
			return false; // no changes
		}

		/// <summary>
		/// Validation
		/// </summary>
		/// <returns>true if passes</returns>
		public override bool Validation()
		{
			// Validation
			if (!base.Validation()) return false;

			// An empty mask defaults to "*".
			if (String.IsNullOrEmpty(maskTextBox.Text)) this.maskTextBox.Text = "*";

			// host
			if (String.IsNullOrEmpty(serverTextBox.Text))
			{
				MessageBox.Show(this, "Please check your inputs location.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if ((this.serverTextBox.Text == ".") || (this.serverTextBox.Text.ToLower() == "localhost")) this.serverTextBox.Text = "127.0.0.1";

			//path
			if (string.IsNullOrEmpty(this.pathTextBox.Text)) this.pathTextBox.Text = "/";
			// Indexing [0] is safe because the line above makes the text non-empty; "logs" becomes
			// "/logs".
			if (this.pathTextBox.Text[0] != '/') this.pathTextBox.Text = "/" + this.pathTextBox.Text;

			int port;
			// The port only has to parse as an int, and its range is not checked; Commit calls
			// int.Parse on this same text.
			if (!int.TryParse(this.portBox.Text, out port))
			{ 
				MessageBox.Show("Invalid Port", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// In key mode a passphrase is optional, but a file and a username are required; in
			// password mode both username and password are required.
			if (this.idFileRadioButton.Checked)
			{
				if (string.IsNullOrEmpty(this.idFileTextBox.Text))
				{
					MessageBox.Show("Please select a Identity File", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				if (string.IsNullOrEmpty(this.user2TextBox.Text))
				{
					MessageBox.Show("Please enter a username", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			else
			{ 
				if (string.IsNullOrEmpty(this.usernameTextBox.Text))
				{
					MessageBox.Show("Please enter a username", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				if (string.IsNullOrEmpty(this.passwordTextBox.Text))
				{
					MessageBox.Show("Please enter a password", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				} 
			}
			// Changing an existing, modified entry with Prompt set asks to reload storage: OK sets
			// deleteRequired and passes, while Cancel fails validation.
			if (this.Modified && this.Editing && this.Prompt)
			{
				if (MessageBox.Show(this, "Your changes require a reload of your storage. Reload now?", "Information", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					this.deleteRequired = true;				
					return true;				
				}
				else
				{
					return false;
				}
			}
			else return true;
		}

		/// <summary>
		/// Commit
		/// </summary>
		/// <returns>True if it succeds</returns>
		public override bool Commit()
		{
			if (!base.Commit()) return false;

			this.container.Mask = maskTextBox.Text;
			this.container.Recursive = this.subFoldersCheckBox.Checked;
			// int.Parse throws on text that is not a number; Validation rejects such text with
			// TryParse.
			this.container.Port = int.Parse(this.portBox.Text);

			// When editing, the stored Path is left as it is, since the server and path boxes are
			// disabled.
			if (!Editing)
			{ 
				// Host Info
				string server = serverTextBox.Text.Trim();
				string filePath = pathTextBox.Text.Trim();

				if (server.StartsWith("sftp://", StringComparison.Ordinal))
				{
					this.container.Path = server + filePath;
				}
				else
				{
					this.container.Path = "sftp://" + server + filePath;
				}
				this.container.Path = this.container.Path.Replace('\\', '/');
			} 
			// Key mode stores the passphrase in Password. Password mode clears IDFile, so Restore
			// reopens the entry in password mode.
			if (this.idFileRadioButton.Checked)
			{
				this.container.Username = this.user2TextBox.Text;
				this.container.IDFile = this.idFileTextBox.Text;
				this.container.Password = this.phraseTextBox.Text;
			}
			else
			{ 
				this.container.Username = this.usernameTextBox.Text;
				this.container.Password = this.passwordTextBox.Text;
				this.container.IDFile = "";
			}
			return true;
		}

		/// <summary>
		/// Id file button click
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		private void IdFileButton_Click(object sender, EventArgs e)
		{
			// The dialog opens with the current identity-file text preselected, and the text
			// changes only if the user confirms with OK.
			this.openFileDialog.FileName = this.idFileTextBox.Text;
			if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.idFileTextBox.Text = openFileDialog.FileName;
			}
		}

		/// <summary>
		/// User pass radio button
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		private void userpassRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Both group boxes sit at the same location and size, so each handler shows its own
			// box and hides the other.
			this.fileGroupBox.Visible = false;
			this.userPassGroupBox.Visible = true;
		}

		/// <summary>
		/// Id file radio button
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		private void idFileRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.userPassGroupBox.Visible = false;
			this.fileGroupBox.Visible = true;
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		#pragma warning disable 1591

		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, so it is disposed here along with the form.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		protected System.Windows.Forms.TextBox portBox;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.GroupBox userPassGroupBox;
		protected System.Windows.Forms.TextBox passwordTextBox;
		protected System.Windows.Forms.TextBox usernameTextBox;
		protected System.Windows.Forms.Label usernameLabel;
		protected System.Windows.Forms.ToolTip FTPtoolTip;
		protected System.Windows.Forms.TextBox idFileTextBox;
		protected System.Windows.Forms.Label idLabel;
		protected System.Windows.Forms.Button IdFileButton;
		protected System.Windows.Forms.TextBox pathTextBox;
		protected System.Windows.Forms.Label pathLabel;
		protected System.Windows.Forms.CheckBox subFoldersCheckBox;
		protected System.Windows.Forms.Label serverLabel;
		protected System.Windows.Forms.Label maskLabel;
		protected System.Windows.Forms.TextBox serverTextBox;
		protected System.Windows.Forms.TextBox maskTextBox;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		protected System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton userpassRadioButton;
		private System.Windows.Forms.RadioButton idFileRadioButton;
		protected System.Windows.Forms.Label passwordLabel;
		/// <summary>
		/// Stacked on userPassGroupBox and hidden at start, because password login is checked by
		/// default.
		/// </summary>
		protected System.Windows.Forms.GroupBox fileGroupBox;
		protected System.Windows.Forms.Label label3;
		/// <summary>
		/// The key passphrase, saved into the container's Password field.
		/// </summary>
		protected System.Windows.Forms.TextBox phraseTextBox;
		/// <summary>
		/// The username box for key mode; Commit reads it in place of usernameTextBox when the key
		/// radio button is checked.
		/// </summary>
		protected System.Windows.Forms.TextBox user2TextBox;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label label5;
		/// <summary>
		/// Initializes component
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.portBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.userPassGroupBox = new System.Windows.Forms.GroupBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.usernameTextBox = new System.Windows.Forms.TextBox();
			this.usernameLabel = new System.Windows.Forms.Label();
			this.IdFileButton = new System.Windows.Forms.Button();
			this.idLabel = new System.Windows.Forms.Label();
			this.idFileTextBox = new System.Windows.Forms.TextBox();
			this.FTPtoolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pathTextBox = new System.Windows.Forms.TextBox();
			this.serverTextBox = new System.Windows.Forms.TextBox();
			this.phraseTextBox = new System.Windows.Forms.TextBox();
			this.pathLabel = new System.Windows.Forms.Label();
			this.subFoldersCheckBox = new System.Windows.Forms.CheckBox();
			this.serverLabel = new System.Windows.Forms.Label();
			this.maskLabel = new System.Windows.Forms.Label();
			this.maskTextBox = new System.Windows.Forms.TextBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.label2 = new System.Windows.Forms.Label();
			this.userpassRadioButton = new System.Windows.Forms.RadioButton();
			this.idFileRadioButton = new System.Windows.Forms.RadioButton();
			this.fileGroupBox = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.user2TextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.userPassGroupBox.SuspendLayout();
			this.fileGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// portBox
			// 
			this.portBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.portBox.Location = new System.Drawing.Point(87, 61);
			this.portBox.Name = "portBox";
			this.portBox.Size = new System.Drawing.Size(55, 21);
			this.portBox.TabIndex = 3;
			this.FTPtoolTip.SetToolTip(this.portBox, "22 is the default port for sftp");
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(0, 61);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 20);
			this.label1.TabIndex = 39;
			this.label1.Text = "Port";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// userPassGroupBox
			// 
			this.userPassGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.userPassGroupBox.Controls.Add(this.passwordLabel);
			this.userPassGroupBox.Controls.Add(this.passwordTextBox);
			this.userPassGroupBox.Controls.Add(this.usernameTextBox);
			this.userPassGroupBox.Controls.Add(this.usernameLabel);
			this.userPassGroupBox.Location = new System.Drawing.Point(87, 153);
			this.userPassGroupBox.Name = "userPassGroupBox";
			this.userPassGroupBox.Size = new System.Drawing.Size(266, 105);
			this.userPassGroupBox.TabIndex = 40;
			this.userPassGroupBox.TabStop = false;
			// 
			// passwordLabel
			// 
			this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
			this.passwordLabel.Location = new System.Drawing.Point(13, 51);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(64, 16);
			this.passwordLabel.TabIndex = 8;
			this.passwordLabel.Text = "Password";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.passwordTextBox.Location = new System.Drawing.Point(85, 51);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(163, 21);
			this.passwordTextBox.TabIndex = 7;
			// 
			// usernameTextBox
			// 
			this.usernameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.usernameTextBox.Location = new System.Drawing.Point(85, 20);
			this.usernameTextBox.Name = "usernameTextBox";
			this.usernameTextBox.Size = new System.Drawing.Size(163, 21);
			this.usernameTextBox.TabIndex = 6;
			// 
			// usernameLabel
			// 
			this.usernameLabel.BackColor = System.Drawing.Color.Transparent;
			this.usernameLabel.Location = new System.Drawing.Point(13, 23);
			this.usernameLabel.Name = "usernameLabel";
			this.usernameLabel.Size = new System.Drawing.Size(64, 16);
			this.usernameLabel.TabIndex = 0;
			this.usernameLabel.Text = "Username";
			// 
			// IdFileButton
			// 
			this.IdFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.IdFileButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.IdFileButton.Location = new System.Drawing.Point(225, 45);
			this.IdFileButton.Name = "IdFileButton";
			this.IdFileButton.Size = new System.Drawing.Size(22, 22);
			this.IdFileButton.TabIndex = 10;
			this.IdFileButton.Text = "...";
			this.IdFileButton.Click += new System.EventHandler(this.IdFileButton_Click);
			// 
			// idLabel
			// 
			this.idLabel.Location = new System.Drawing.Point(12, 45);
			this.idLabel.Name = "idLabel";
			this.idLabel.Size = new System.Drawing.Size(70, 20);
			this.idLabel.TabIndex = 51;
			this.idLabel.Text = "Identity File";
			this.idLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// idFileTextBox
			// 
			this.idFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.idFileTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.idFileTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.idFileTextBox.Location = new System.Drawing.Point(84, 45);
			this.idFileTextBox.Name = "idFileTextBox";
			this.idFileTextBox.Size = new System.Drawing.Size(135, 21);
			this.idFileTextBox.TabIndex = 9;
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
			this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pathTextBox.Location = new System.Drawing.Point(87, 30);
			this.pathTextBox.Name = "pathTextBox";
			this.pathTextBox.Size = new System.Drawing.Size(266, 21);
			this.pathTextBox.TabIndex = 2;
			this.FTPtoolTip.SetToolTip(this.pathTextBox, "Example: /var/content/logs/");
			// 
			// serverTextBox
			// 
			this.serverTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.serverTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.serverTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.serverTextBox.Location = new System.Drawing.Point(87, 0);
			this.serverTextBox.Name = "serverTextBox";
			this.serverTextBox.Size = new System.Drawing.Size(266, 21);
			this.serverTextBox.TabIndex = 1;
			this.FTPtoolTip.SetToolTip(this.serverTextBox, "Example: ftp.mycompany.com");
			// 
			// phraseTextBox
			// 
			this.phraseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.phraseTextBox.Location = new System.Drawing.Point(84, 71);
			this.phraseTextBox.Name = "phraseTextBox";
			this.phraseTextBox.PasswordChar = '*';
			this.phraseTextBox.Size = new System.Drawing.Size(163, 21);
			this.phraseTextBox.TabIndex = 11;
			this.FTPtoolTip.SetToolTip(this.phraseTextBox, "Leave blank if not required");
			// 
			// pathLabel
			// 
			this.pathLabel.BackColor = System.Drawing.Color.Transparent;
			this.pathLabel.Location = new System.Drawing.Point(0, 30);
			this.pathLabel.Name = "pathLabel";
			this.pathLabel.Size = new System.Drawing.Size(65, 16);
			this.pathLabel.TabIndex = 41;
			this.pathLabel.Text = "Path";
			// 
			// subFoldersCheckBox
			// 
			this.subFoldersCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.subFoldersCheckBox.Location = new System.Drawing.Point(229, 92);
			this.subFoldersCheckBox.Name = "subFoldersCheckBox";
			this.subFoldersCheckBox.Size = new System.Drawing.Size(106, 21);
			this.subFoldersCheckBox.TabIndex = 5;
			this.subFoldersCheckBox.Text = "Add sub folders";
			// 
			// serverLabel
			// 
			this.serverLabel.Location = new System.Drawing.Point(0, 0);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.Size = new System.Drawing.Size(80, 20);
			this.serverLabel.TabIndex = 46;
			this.serverLabel.Text = "Server";
			this.serverLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// maskLabel
			// 
			this.maskLabel.Location = new System.Drawing.Point(0, 91);
			this.maskLabel.Name = "maskLabel";
			this.maskLabel.Size = new System.Drawing.Size(80, 20);
			this.maskLabel.TabIndex = 45;
			this.maskLabel.Text = "File Mask";
			this.maskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// maskTextBox
			// 
			this.maskTextBox.Location = new System.Drawing.Point(87, 91);
			this.maskTextBox.Name = "maskTextBox";
			this.maskTextBox.Size = new System.Drawing.Size(55, 21);
			this.maskTextBox.TabIndex = 4;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Title = "Select your Identity File";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 127);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(85, 20);
			this.label2.TabIndex = 47;
			this.label2.Text = "Authentication:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// userpassRadioButton
			// 
			this.userpassRadioButton.AutoSize = true;
			this.userpassRadioButton.Checked = true;
			this.userpassRadioButton.Location = new System.Drawing.Point(88, 130);
			this.userpassRadioButton.Name = "userpassRadioButton";
			this.userpassRadioButton.Size = new System.Drawing.Size(123, 17);
			this.userpassRadioButton.TabIndex = 6;
			this.userpassRadioButton.TabStop = true;
			this.userpassRadioButton.Text = "Username/Password";
			this.userpassRadioButton.UseVisualStyleBackColor = true;
			this.userpassRadioButton.CheckedChanged += new System.EventHandler(this.userpassRadioButton_CheckedChanged);
			// 
			// idFileRadioButton
			// 
			this.idFileRadioButton.AutoSize = true;
			this.idFileRadioButton.Location = new System.Drawing.Point(229, 130);
			this.idFileRadioButton.Name = "idFileRadioButton";
			this.idFileRadioButton.Size = new System.Drawing.Size(99, 17);
			this.idFileRadioButton.TabIndex = 7;
			this.idFileRadioButton.Text = "Private Key File";
			this.idFileRadioButton.UseVisualStyleBackColor = true;
			this.idFileRadioButton.CheckedChanged += new System.EventHandler(this.idFileRadioButton_CheckedChanged);
			// 
			// fileGroupBox
			// 
			this.fileGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.fileGroupBox.Controls.Add(this.label3);
			this.fileGroupBox.Controls.Add(this.IdFileButton);
			this.fileGroupBox.Controls.Add(this.phraseTextBox);
			this.fileGroupBox.Controls.Add(this.user2TextBox);
			this.fileGroupBox.Controls.Add(this.idLabel);
			this.fileGroupBox.Controls.Add(this.label4);
			this.fileGroupBox.Controls.Add(this.idFileTextBox);
			this.fileGroupBox.Location = new System.Drawing.Point(87, 153);
			this.fileGroupBox.Name = "fileGroupBox";
			this.fileGroupBox.Size = new System.Drawing.Size(266, 105);
			this.fileGroupBox.TabIndex = 41;
			this.fileGroupBox.TabStop = false;
			this.fileGroupBox.Visible = false;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(12, 74);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "Passphrase";
			// 
			// user2TextBox
			// 
			this.user2TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.user2TextBox.Location = new System.Drawing.Point(84, 20);
			this.user2TextBox.Name = "user2TextBox";
			this.user2TextBox.Size = new System.Drawing.Size(164, 21);
			this.user2TextBox.TabIndex = 8;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(13, 23);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "Username";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(3, 167);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(79, 86);
			this.label5.TabIndex = 50;
			this.label5.Text = "NOTE: user/password group box is under the file one.";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label5.Visible = false;
			// 
			// SftpForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.fileGroupBox);
			this.Controls.Add(this.idFileRadioButton);
			this.Controls.Add(this.userpassRadioButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.subFoldersCheckBox);
			this.Controls.Add(this.serverLabel);
			this.Controls.Add(this.maskLabel);
			this.Controls.Add(this.serverTextBox);
			this.Controls.Add(this.maskTextBox);
			this.Controls.Add(this.pathTextBox);
			this.Controls.Add(this.pathLabel);
			this.Controls.Add(this.userPassGroupBox);
			this.Controls.Add(this.portBox);
			this.Controls.Add(this.label1);
			this.Name = "SftpForm";
			this.Size = new System.Drawing.Size(361, 302);
			this.userPassGroupBox.ResumeLayout(false);
			this.userPassGroupBox.PerformLayout();
			this.fileGroupBox.ResumeLayout(false);
			this.fileGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#pragma warning restore 1591
		#endregion
	}
}
