/*
 * Edits the settings of an FTP source: server, file mask, sub folder flag, and either Windows
 * login or a username and password, all kept in the inherited container. Restore copies container
 * into the controls and CheckForChanges compares them back. Validation fills defaults and, for a
 * new entry, tests the server with an FTP LIST request. Commit writes the controls into container.
 * The server text is handled only while not editing, and the radio buttons switch the login box on
 * and off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Web;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Loader.Display
{
  /// <summary>
  /// Summary description for FTPForm.
  /// </summary>
  public class FTPForm : ParentForm
  {
    protected RadioButton windowsRadioButton;
    protected RadioButton loginRadioButton;
    protected GroupBox loginGroupBox;
    protected Label usernameLabel;
    protected Label passwordLabel;
    protected TextBox usernameTextBox;
    protected TextBox passwordTextBox;
    protected GroupBox authenticationGroupBox;
    protected System.Windows.Forms.ToolTip FTPtoolTip;
    protected CheckBox subFoldersCheckBox;
    protected Label pathLabel;
    protected Label maskLabel;
    protected TextBox pathTextBox;
    protected TextBox maskTextBox;
    private IContainer components;

    public FTPForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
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
      components = new System.ComponentModel.Container();
      authenticationGroupBox = new System.Windows.Forms.GroupBox();
      loginGroupBox = new System.Windows.Forms.GroupBox();
      passwordTextBox = new System.Windows.Forms.TextBox();
      usernameTextBox = new System.Windows.Forms.TextBox();
      passwordLabel = new System.Windows.Forms.Label();
      usernameLabel = new System.Windows.Forms.Label();
      loginRadioButton = new System.Windows.Forms.RadioButton();
      windowsRadioButton = new System.Windows.Forms.RadioButton();
      FTPtoolTip = new System.Windows.Forms.ToolTip( components );
      subFoldersCheckBox = new System.Windows.Forms.CheckBox();
      pathLabel = new System.Windows.Forms.Label();
      maskLabel = new System.Windows.Forms.Label();
      pathTextBox = new System.Windows.Forms.TextBox();
      maskTextBox = new System.Windows.Forms.TextBox();
      authenticationGroupBox.SuspendLayout();
      loginGroupBox.SuspendLayout();
      SuspendLayout();
      // 
      // authenticationGroupBox
      // 
      authenticationGroupBox.Controls.Add( loginGroupBox );
      authenticationGroupBox.Controls.Add( loginRadioButton );
      authenticationGroupBox.Controls.Add( windowsRadioButton );
      authenticationGroupBox.Location = new System.Drawing.Point( 3, 74 );
      authenticationGroupBox.Name = "authenticationGroupBox";
      authenticationGroupBox.Size = new System.Drawing.Size( 288, 145 );
      authenticationGroupBox.TabIndex = 7;
      authenticationGroupBox.TabStop = false;
      authenticationGroupBox.Text = "Authentication";
      // 
      // loginGroupBox
      // 
      loginGroupBox.Controls.Add( passwordTextBox );
      loginGroupBox.Controls.Add( usernameTextBox );
      loginGroupBox.Controls.Add( passwordLabel );
      loginGroupBox.Controls.Add( usernameLabel );
      loginGroupBox.Location = new System.Drawing.Point( 24, 64 );
      loginGroupBox.Name = "loginGroupBox";
      loginGroupBox.Size = new System.Drawing.Size( 240, 72 );
      loginGroupBox.TabIndex = 2;
      loginGroupBox.TabStop = false;
      // 
      // passwordTextBox
      // 
      passwordTextBox.Location = new System.Drawing.Point( 72, 40 );
      passwordTextBox.Name = "passwordTextBox";
      passwordTextBox.PasswordChar = '*';
      passwordTextBox.Size = new System.Drawing.Size( 160, 21 );
      passwordTextBox.TabIndex = 3;
      // 
      // usernameTextBox
      // 
      usernameTextBox.Location = new System.Drawing.Point( 72, 13 );
      usernameTextBox.Name = "usernameTextBox";
      usernameTextBox.Size = new System.Drawing.Size( 160, 21 );
      usernameTextBox.TabIndex = 2;
      // 
      // passwordLabel
      // 
      passwordLabel.BackColor = System.Drawing.Color.Transparent;
      passwordLabel.Location = new System.Drawing.Point( 8, 42 );
      passwordLabel.Name = "passwordLabel";
      passwordLabel.Size = new System.Drawing.Size( 64, 16 );
      passwordLabel.TabIndex = 1;
      passwordLabel.Text = "Password";
      // 
      // usernameLabel
      // 
      usernameLabel.BackColor = System.Drawing.Color.Transparent;
      usernameLabel.Location = new System.Drawing.Point( 8, 16 );
      usernameLabel.Name = "usernameLabel";
      usernameLabel.Size = new System.Drawing.Size( 64, 16 );
      usernameLabel.TabIndex = 0;
      usernameLabel.Text = "Username";
      // 
      // loginRadioButton
      // 
      loginRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      loginRadioButton.Location = new System.Drawing.Point( 8, 40 );
      loginRadioButton.Name = "loginRadioButton";
      loginRadioButton.Size = new System.Drawing.Size( 216, 24 );
      loginRadioButton.TabIndex = 1;
      loginRadioButton.Text = "Enter a username and password";
      loginRadioButton.Click += new System.EventHandler( loginRadioButton_Click );
      // 
      // windowsRadioButton
      // 
      windowsRadioButton.Checked = true;
      windowsRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      windowsRadioButton.Location = new System.Drawing.Point( 8, 16 );
      windowsRadioButton.Name = "windowsRadioButton";
      windowsRadioButton.Size = new System.Drawing.Size( 216, 24 );
      windowsRadioButton.TabIndex = 0;
      windowsRadioButton.TabStop = true;
      windowsRadioButton.Text = "Use Windows Authentication";
      windowsRadioButton.Click += new System.EventHandler( windowsRadioButton_Click );
      // 
      // FTPtoolTip
      // 
      FTPtoolTip.AutoPopDelay = 10000;
      FTPtoolTip.InitialDelay = 500;
      FTPtoolTip.IsBalloon = true;
      FTPtoolTip.ReshowDelay = 100;
      FTPtoolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      FTPtoolTip.ToolTipTitle = "Helpful Information";
      // 
      // subFoldersCheckBox
      // 
      subFoldersCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
      subFoldersCheckBox.Location = new System.Drawing.Point( 6, 51 );
      subFoldersCheckBox.Name = "subFoldersCheckBox";
      subFoldersCheckBox.Size = new System.Drawing.Size( 103, 21 );
      subFoldersCheckBox.TabIndex = 44;
      subFoldersCheckBox.Text = "Add sub folders";
      // 
      // pathLabel
      // 
      pathLabel.Location = new System.Drawing.Point( 3, 0 );
      pathLabel.Name = "pathLabel";
      pathLabel.Size = new System.Drawing.Size( 80, 20 );
      pathLabel.TabIndex = 41;
      pathLabel.Text = "Server";
      pathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // maskLabel
      // 
      maskLabel.Location = new System.Drawing.Point( 3, 24 );
      maskLabel.Name = "maskLabel";
      maskLabel.Size = new System.Drawing.Size( 80, 20 );
      maskLabel.TabIndex = 40;
      maskLabel.Text = "File Mask";
      maskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // pathTextBox
      // 
      pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      pathTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      pathTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      pathTextBox.Location = new System.Drawing.Point( 91, 0 );
      pathTextBox.Name = "pathTextBox";
      pathTextBox.Size = new System.Drawing.Size( 200, 21 );
      pathTextBox.TabIndex = 38;
      FTPtoolTip.SetToolTip( pathTextBox, "Example : ftp.mycompany.com" );
      // 
      // maskTextBox
      // 
      maskTextBox.Location = new System.Drawing.Point( 91, 24 );
      maskTextBox.Name = "maskTextBox";
      maskTextBox.Size = new System.Drawing.Size( 68, 21 );
      maskTextBox.TabIndex = 39;
      // 
      // SecurityForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      Controls.Add( subFoldersCheckBox );
      Controls.Add( pathLabel );
      Controls.Add( maskLabel );
      Controls.Add( pathTextBox );
      Controls.Add( maskTextBox );
      Controls.Add( authenticationGroupBox );
      Name = "SecurityForm";
      Size = new System.Drawing.Size( 298, 224 );
      authenticationGroupBox.ResumeLayout( false );
      loginGroupBox.ResumeLayout( false );
      loginGroupBox.PerformLayout();
      ResumeLayout( false );
      PerformLayout();
    }
    #endregion

    /// <summary>
    /// Both radio buttons are set explicitly and the login box is enabled to match, so the screen
    /// agrees with container.WindowsLogin whatever the designer defaults were.
    /// </summary>
    public override void Restore()
    {
      base.Restore();

      usernameTextBox.Text = container.Username;
      passwordTextBox.Text = container.Password;
      windowsRadioButton.Checked = container.WindowsLogin;
      loginRadioButton.Checked = !container.WindowsLogin;
      loginGroupBox.Enabled = !container.WindowsLogin;
      maskTextBox.Text = container.Mask;
      pathTextBox.Text = container.Path;
      subFoldersCheckBox.Checked = container.Recursive;
    }

    public override void UpdateEditState()
    {
      base.UpdateEditState();
      // The server is locked while editing because Validation tests it, and Commit saves it, only
      // for a new entry.
      pathTextBox.Enabled = !Editing;
    }

    /// <summary>
    /// Returns true on the first difference found. When the stored login is not Windows, username
    /// and password are compared as well as mask, path and sub folder settings.
    /// </summary>
    public override bool CheckForChanges()
    {
      if (base.CheckForChanges())
        return true;

      if (container.WindowsLogin != windowsRadioButton.Checked)
        return true;

      // Credentials count as changed only when the stored login is not Windows. With Windows
      // login, text left in the disabled boxes is ignored.
      if (!container.WindowsLogin && (container.Username != usernameTextBox.Text || container.Password != passwordTextBox.Text))
        return true;

      if (container.Recursive != subFoldersCheckBox.Checked)
        return true;

      // Trailing backslashes are stripped unless the text ends in a drive root: srv\pub\\ becomes
      // srv\pub, while C:\ stays as is.
      string tmp = pathTextBox.Text.Trim();
      if (tmp.EndsWith("\\", StringComparison.Ordinal) && !tmp.EndsWith(":\\", StringComparison.Ordinal))
        tmp = tmp.TrimEnd('\\');

      return container.Mask != maskTextBox.Text || container.Path != tmp;
    }

    public override bool Validation()
    {
      if (!base.Validation())
        return false;

      // An empty mask is replaced in the control itself, so it holds * from here on.
      if (String.IsNullOrEmpty(maskTextBox.Text))
        maskTextBox.Text = "*";

      if (!Editing)
      {
        if (String.IsNullOrEmpty(pathTextBox.Text))
        {
          MessageBox.Show(this, "Please check your FTP server information.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }

        // check connection
        try
        {
          string path = pathTextBox.Text.Trim();
          if (path.EndsWith("\\", StringComparison.Ordinal) && !path.EndsWith(":\\", StringComparison.Ordinal))
            path = path.TrimEnd('\\');

          if (path.StartsWith("ftp://", StringComparison.Ordinal))
            path = path.Substring(6);

          string account = "";
          if (!String.IsNullOrEmpty(usernameTextBox.Text) && !String.IsNullOrEmpty(passwordTextBox.Text))
            account = HttpUtility.UrlEncode(usernameTextBox.Text) + ":" + HttpUtility.UrlEncode(passwordTextBox.Text) + "@";

          path = "ftp://" + account + path.Replace('\\', '/');
          WebRequest req = WebAccess.GetRequest(path);

          // KeepAlive is turned off so the control connection closes after this single test
          // request.
          if (req is FtpWebRequest)
            ((FtpWebRequest)req).KeepAlive = false;

          req.Method = "LIST";
          // The check passes if GetResponse returns. Any exception from connecting or listing
          // lands in the catch and fails validation.
          FtpWebResponse resp = (FtpWebResponse)req.GetResponse();
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, "Please check your information. Error connecting to server due to: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }

      // When an existing entry was changed and Prompt is set, the user must agree to a reload. OK
      // sets deleteRequired and passes; Cancel fails validation.
      if (Modified && Editing && Prompt)
      {
        if (MessageBox.Show(this, "Your changes require a reload of your storage. Reload now?", "Information", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
        {
          deleteRequired = true;
          return true;
        }
        return false;
      }
      return true;
    }

    public override bool Commit()
    {
      if (!base.Commit())
        return false;

      // Both credentials are cleared first so a Windows login never keeps old ones.
      container.Username = null;
      container.Password = null;
      container.WindowsLogin = windowsRadioButton.Checked;
      if (!container.WindowsLogin)
      {
        container.Username = usernameTextBox.Text;
        container.Password = passwordTextBox.Text;
      }
      container.Mask = maskTextBox.Text;
      container.Recursive = subFoldersCheckBox.Checked;

      if (!Editing)
      {
        string tmp = pathTextBox.Text.Trim();
        if (tmp.EndsWith("\\", StringComparison.Ordinal) && !tmp.EndsWith(":\\", StringComparison.Ordinal))
          tmp = tmp.TrimEnd('\\');

        if (!tmp.StartsWith("ftp://", StringComparison.Ordinal))
          tmp = "ftp://" + tmp;

        container.Path = tmp;
      }
      return true;
    }

    private void windowsRadioButton_Click(object sender, EventArgs e)
    {
      loginGroupBox.Enabled = false;
    }

    private void loginRadioButton_Click(object sender, EventArgs e)
    {
      loginGroupBox.Enabled = true;
    }
  }
}
