/*
 * Edits a SQL Server source: server name, port, database and table filters, and Windows or
 * username/password login, kept in the inherited server object. Restore fills the controls and
 * CheckForChanges compares them back. Validation fills defaults, normalizes the port and, for a
 * new entry, tries to open an OLE DB connection through CheckPath. Commit writes the values out,
 * parsing the port with Int32.Parse, so it relies on Validation having cleaned that text first.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Loader.Display
{
  /// <summary>
  /// Summary description for ServerForm.
  /// </summary>
  public class ServerForm : ParentForm
  {
    protected Label tableMaskLabel;
    protected TextBox tableMaskBox;
    protected TextBox portBox;
    protected Label label1;
    protected GroupBox authenticationGroupBox;
    protected GroupBox loginGroupBox;
    protected TextBox passwordTextBox;
    protected TextBox usernameTextBox;
    protected Label passwordLabel;
    protected Label usernameLabel;
    protected RadioButton loginRadioButton;
    protected RadioButton windowsRadioButton;
    protected Label pathLabel;
    protected TextBox pathTextBox;
    protected Label maskLabel;
    protected TextBox maskTextBox;
    private System.ComponentModel.IContainer components;

    public ServerForm()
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
      this.tableMaskLabel = new System.Windows.Forms.Label();
      this.tableMaskBox = new System.Windows.Forms.TextBox();
      this.portBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.authenticationGroupBox = new System.Windows.Forms.GroupBox();
      this.loginGroupBox = new System.Windows.Forms.GroupBox();
      this.passwordTextBox = new System.Windows.Forms.TextBox();
      this.usernameTextBox = new System.Windows.Forms.TextBox();
      this.passwordLabel = new System.Windows.Forms.Label();
      this.usernameLabel = new System.Windows.Forms.Label();
      this.loginRadioButton = new System.Windows.Forms.RadioButton();
      this.windowsRadioButton = new System.Windows.Forms.RadioButton();
      this.pathLabel = new System.Windows.Forms.Label();
      this.pathTextBox = new System.Windows.Forms.TextBox();
      this.maskLabel = new System.Windows.Forms.Label();
      this.maskTextBox = new System.Windows.Forms.TextBox();
      this.authenticationGroupBox.SuspendLayout();
      this.loginGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableMaskLabel
      // 
      this.tableMaskLabel.Location = new System.Drawing.Point( 3, 72 );
      this.tableMaskLabel.Name = "tableMaskLabel";
      this.tableMaskLabel.Size = new System.Drawing.Size( 80, 20 );
      this.tableMaskLabel.TabIndex = 36;
      this.tableMaskLabel.Text = "Table Filter";
      this.tableMaskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tableMaskBox
      // 
      this.tableMaskBox.Location = new System.Drawing.Point( 91, 72 );
      this.tableMaskBox.Name = "tableMaskBox";
      this.tableMaskBox.Size = new System.Drawing.Size( 200, 21 );
      this.tableMaskBox.TabIndex = 6;
      // 
      // portBox
      // 
      this.portBox.Location = new System.Drawing.Point( 91, 24 );
      this.portBox.Name = "portBox";
      this.portBox.Size = new System.Drawing.Size( 64, 21 );
      this.portBox.TabIndex = 4;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point( 3, 24 );
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size( 80, 20 );
      this.label1.TabIndex = 36;
      this.label1.Text = "Port Number";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // authenticationGroupBox
      // 
      this.authenticationGroupBox.Controls.Add( this.loginGroupBox );
      this.authenticationGroupBox.Controls.Add( this.loginRadioButton );
      this.authenticationGroupBox.Controls.Add( this.windowsRadioButton );
      this.authenticationGroupBox.Location = new System.Drawing.Point( 6, 99 );
      this.authenticationGroupBox.Name = "authenticationGroupBox";
      this.authenticationGroupBox.Size = new System.Drawing.Size( 288, 145 );
      this.authenticationGroupBox.TabIndex = 37;
      this.authenticationGroupBox.TabStop = false;
      this.authenticationGroupBox.Text = "Authentication";
      // 
      // loginGroupBox
      // 
      this.loginGroupBox.Controls.Add( this.passwordTextBox );
      this.loginGroupBox.Controls.Add( this.usernameTextBox );
      this.loginGroupBox.Controls.Add( this.passwordLabel );
      this.loginGroupBox.Controls.Add( this.usernameLabel );
      this.loginGroupBox.Location = new System.Drawing.Point( 24, 64 );
      this.loginGroupBox.Name = "loginGroupBox";
      this.loginGroupBox.Size = new System.Drawing.Size( 240, 72 );
      this.loginGroupBox.TabIndex = 2;
      this.loginGroupBox.TabStop = false;
      // 
      // passwordTextBox
      // 
      this.passwordTextBox.Location = new System.Drawing.Point( 72, 40 );
      this.passwordTextBox.Name = "passwordTextBox";
      this.passwordTextBox.PasswordChar = '*';
      this.passwordTextBox.Size = new System.Drawing.Size( 160, 21 );
      this.passwordTextBox.TabIndex = 3;
      // 
      // usernameTextBox
      // 
      this.usernameTextBox.Location = new System.Drawing.Point( 72, 13 );
      this.usernameTextBox.Name = "usernameTextBox";
      this.usernameTextBox.Size = new System.Drawing.Size( 160, 21 );
      this.usernameTextBox.TabIndex = 2;
      // 
      // passwordLabel
      // 
      this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
      this.passwordLabel.Location = new System.Drawing.Point( 8, 42 );
      this.passwordLabel.Name = "passwordLabel";
      this.passwordLabel.Size = new System.Drawing.Size( 64, 16 );
      this.passwordLabel.TabIndex = 1;
      this.passwordLabel.Text = "Password";
      // 
      // usernameLabel
      // 
      this.usernameLabel.BackColor = System.Drawing.Color.Transparent;
      this.usernameLabel.Location = new System.Drawing.Point( 8, 16 );
      this.usernameLabel.Name = "usernameLabel";
      this.usernameLabel.Size = new System.Drawing.Size( 64, 16 );
      this.usernameLabel.TabIndex = 0;
      this.usernameLabel.Text = "Username";
      // 
      // loginRadioButton
      // 
      this.loginRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.loginRadioButton.Location = new System.Drawing.Point( 8, 40 );
      this.loginRadioButton.Name = "loginRadioButton";
      this.loginRadioButton.Size = new System.Drawing.Size( 216, 24 );
      this.loginRadioButton.TabIndex = 1;
      this.loginRadioButton.Text = "Enter a username and password";
      this.loginRadioButton.Click += new System.EventHandler( this.loginRadioButton_Click );
      // 
      // windowsRadioButton
      // 
      this.windowsRadioButton.Checked = true;
      this.windowsRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.windowsRadioButton.Location = new System.Drawing.Point( 8, 16 );
      this.windowsRadioButton.Name = "windowsRadioButton";
      this.windowsRadioButton.Size = new System.Drawing.Size( 216, 24 );
      this.windowsRadioButton.TabIndex = 0;
      this.windowsRadioButton.TabStop = true;
      this.windowsRadioButton.Text = "Use Windows Authentication";
      this.windowsRadioButton.Click += new System.EventHandler( this.windowsRadioButton_Click );
      // 
      // pathLabel
      // 
      this.pathLabel.Location = new System.Drawing.Point( 3, 0 );
      this.pathLabel.Name = "pathLabel";
      this.pathLabel.Size = new System.Drawing.Size( 80, 20 );
      this.pathLabel.TabIndex = 43;
      this.pathLabel.Text = "Server";
      this.pathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // pathTextBox
      // 
      this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
      this.pathTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.pathTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this.pathTextBox.Location = new System.Drawing.Point( 91, 0 );
      this.pathTextBox.Name = "pathTextBox";
      this.pathTextBox.Size = new System.Drawing.Size( 200, 21 );
      this.pathTextBox.TabIndex = 42;
      // 
      // maskLabel
      // 
      this.maskLabel.Location = new System.Drawing.Point( 3, 48 );
      this.maskLabel.Name = "maskLabel";
      this.maskLabel.Size = new System.Drawing.Size( 80, 20 );
      this.maskLabel.TabIndex = 45;
      this.maskLabel.Text = "Database Filter";
      this.maskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // maskTextBox
      // 
      this.maskTextBox.Location = new System.Drawing.Point( 91, 48 );
      this.maskTextBox.Name = "maskTextBox";
      this.maskTextBox.Size = new System.Drawing.Size( 200, 21 );
      this.maskTextBox.TabIndex = 44;
      // 
      // ServerForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.Controls.Add( this.maskLabel );
      this.Controls.Add( this.maskTextBox );
      this.Controls.Add( this.pathLabel );
      this.Controls.Add( this.pathTextBox );
      this.Controls.Add( this.authenticationGroupBox );
      this.Controls.Add( this.tableMaskLabel );
      this.Controls.Add( this.tableMaskBox );
      this.Controls.Add( this.portBox );
      this.Controls.Add( this.label1 );
      this.Name = "ServerForm";
      this.Size = new System.Drawing.Size( 301, 258 );
      this.authenticationGroupBox.ResumeLayout( false );
      this.loginGroupBox.ResumeLayout( false );
      this.loginGroupBox.PerformLayout();
      this.ResumeLayout( false );
      this.PerformLayout();

    }
    #endregion

    public override void Restore()
    {
      base.Restore();

      // The port is shown as text and CheckForChanges compares it the same way, so a stored 0
      // round-trips as "0".
      portBox.Text = server.Port.ToString();
      tableMaskBox.Text = server.TableMask;
      usernameTextBox.Text = server.Username;
      passwordTextBox.Text = server.Password;
      windowsRadioButton.Checked = server.WindowsLogin;
      loginRadioButton.Checked = !server.WindowsLogin;
      loginGroupBox.Enabled = !server.WindowsLogin;
      maskTextBox.Text = server.Mask;
      pathTextBox.Text = server.Path;
    }

    public override void UpdateEditState()
    {
      base.UpdateEditState();
      // The server is locked while editing because only a new entry is tested against the server.
      pathTextBox.Enabled = !Editing;
    }

    public override bool Commit()
    {
      if (!base.Commit())
        return false;

      server.ConnectionType = "MSSQL:///";
      // Int32.Parse throws on non-numeric text, which is why Validation rewrites portBox as a
      // parsed number first.
      server.Port = Int32.Parse(portBox.Text);
      server.TableMask = tableMaskBox.Text;
      // Cleared first so a Windows login never keeps old credentials.
      server.Username = null;
      server.Password = null;
      server.WindowsLogin = windowsRadioButton.Checked;
      if (!server.WindowsLogin)
      {
        server.Username = usernameTextBox.Text;
        server.Password = passwordTextBox.Text;
      }
      server.Mask = maskTextBox.Text;
      // Trailing backslashes are trimmed unless the text ends in a drive root, e.g. db01\inst\
      // becomes db01\inst.
      string tmp = pathTextBox.Text.Trim();
      if (tmp.EndsWith("\\", StringComparison.Ordinal) && !tmp.EndsWith(":\\", StringComparison.Ordinal))
        tmp = tmp.TrimEnd('\\');
      container.Path = tmp;
      
      return true;
    }

    public override bool Validation()
    {
      // Set before base.Validation runs, so the base check already sees this connection type.
      server.ConnectionType = "MSSQL:///";

      if (!base.Validation())
        return false;

      if (String.IsNullOrEmpty(tableMaskBox.Text))
        tableMaskBox.Text = "*";

      // Port text that cannot be parsed becomes 0. For example, abc is written back as "0", which
      // CheckPath treats as no explicit port.
      int port = 0;
      if (!Int32.TryParse(portBox.Text, out port))
        port = 0;
      portBox.Text = port.ToString();

      if (String.IsNullOrEmpty(maskTextBox.Text))
        maskTextBox.Text = "*";

      if (!Editing)
      {
        if (String.IsNullOrEmpty(pathTextBox.Text))
        {
          MessageBox.Show(this, "Please check your server information.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }

        string path = pathTextBox.Text.Trim();
        // Backslashes are trimmed from both ends and written back, so CheckPath reads the cleaned
        // name: \\db01\inst\ becomes db01\inst.
        path = path.Trim('\\');
        pathTextBox.Text = path;
        
        // check connection
        if (!CheckPath())
        {
          MessageBox.Show(this, "Unable to connect to server. Please check your server information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }

      // As in FTPForm, OK sets deleteRequired and accepts, while Cancel rejects.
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

    /// <summary>
    /// Builds an SQLOLEDB connection string from the controls and returns whether a connection
    /// opens; any exception gives false. With a port other than "0", any instance name after a
    /// backslash is dropped and the port is used over TCP, so db01\inst with 1433 gives
    /// Server=tcp:db01,1433. With "0", the whole text, instance included, is the Data Source.
    /// </summary>
    public bool CheckPath()
    {
      OleDbConnectionStringBuilder connString = new OleDbConnectionStringBuilder();
      connString.Provider = "SQLOLEDB.1";

      if (portBox.Text != "0")
      {
        string server = pathTextBox.Text;
        int i = server.IndexOf("\\", StringComparison.Ordinal);
        if (i > -1)
          server = server.Substring(0, i);
        connString["Server"] = "tcp:" + server + "," + portBox.Text;
      }
      else
      {
        connString["Data Source"] = pathTextBox.Text;
      }

      // Without the Windows option the typed credentials are sent. Otherwise Integrated
      // Security=SSPI uses the current Windows account.
      if (!windowsRadioButton.Checked)
      {
        connString["User ID"] = usernameTextBox.Text;
        connString["Password"] = passwordTextBox.Text;
      }
      else
        connString["Integrated Security"] = "SSPI";

      try
      {
        using (IDbConnection conn = new OleDbConnection(connString.ConnectionString))
        {
          // The using block closes the test connection as soon as it opens.
          conn.Open();
          return true;
        }
      }
      catch
      {
        return false;
      }

    }

    /// <summary>
    /// When the stored login is not Windows, username and password are compared as well as path,
    /// filter and port.
    /// </summary>
    public override bool CheckForChanges()
    {
      if (base.CheckForChanges())
        return true;

      if (server.WindowsLogin != windowsRadioButton.Checked)
        return true;

      // Credentials are compared only when the stored login is not Windows.
      if (!server.WindowsLogin)
        if (server.Username != usernameTextBox.Text || server.Password != passwordTextBox.Text)
          return true;

      string tmp = pathTextBox.Text.Trim();
      if (tmp.EndsWith("\\", StringComparison.Ordinal) && !tmp.EndsWith(":\\", StringComparison.Ordinal))
        tmp = tmp.TrimEnd('\\');

      if (server.Mask != maskTextBox.Text || server.Path != tmp)
        return true;

      // The port is compared as text, so 01 differs from a stored 1 until Validation rewrites it.
      return tableMaskBox.Text != server.TableMask || portBox.Text != server.Port.ToString();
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
