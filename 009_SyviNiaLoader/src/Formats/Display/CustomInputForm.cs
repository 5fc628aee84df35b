/*
 * Asks the user to choose a sample log file when the custom format has no source yet. The full
 * path is exposed through Connection, and OK can only be pressed once a file has been picked.
 */
using System;
using System.Windows.Forms;
using SyviNia.Common.Display;

namespace SyviNia.Loader.Formats.Display
{
  public class CustomInputForm : OkCancelDialog
  {
    private string connection;
    #region Constructors
    public CustomInputForm() 
    {
      InitializeComponent();
      // OK stays disabled until btnBrowse_Click stores a file, so a confirmed dialog always has a
      // Connection.
      this.buttonOk.Enabled = false;
    }
    #endregion
		
    #region Properties
    /// <summary>
    /// Holds the full path of the chosen file. It is null if no file was picked.
    /// </summary>
    public string Connection
    {
      get 
      {
        return connection;
      }
    }
    #endregion
    #region Members
    #endregion
    #region Event Handlers
    private void btnBrowse_Click(object sender, System.EventArgs e)
    {
      DialogResult res = this.openFileDialog.ShowDialog(this);
      if (DialogResult.OK == res)
      {
        // Only an OK result from the file dialog stores the path. The text box shows just the file
        // name, while Connection keeps the whole path.
        connection = this.openFileDialog.FileName;
        txtLogFileName.Text = System.IO.Path.GetFileName(connection);
        this.buttonOk.Enabled = true;
      }
    }
    #endregion
    #region Component Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel pnlBrowse;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.Button btnBrowse;
    private System.Windows.Forms.Label lblReasonForBeing;
    private System.Windows.Forms.TextBox txtLogFileName;
    private System.Windows.Forms.Label lblNoInputFile;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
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
      this.pnlBrowse = new System.Windows.Forms.Panel();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.btnBrowse = new System.Windows.Forms.Button();
      this.lblReasonForBeing = new System.Windows.Forms.Label();
      this.txtLogFileName = new System.Windows.Forms.TextBox();
      this.lblNoInputFile = new System.Windows.Forms.Label();
      this.lowerPanel.SuspendLayout();
      this.clientPanel.SuspendLayout();
      this.buttonsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // lowerPanel
      // 
      this.lowerPanel.Location = new System.Drawing.Point(0, 99);
      this.lowerPanel.Size = new System.Drawing.Size(356, 40);
      // 
      // clientPanel
      // 
      this.clientPanel.Controls.Add(this.btnBrowse);
      this.clientPanel.Controls.Add(this.lblReasonForBeing);
      this.clientPanel.Controls.Add(this.txtLogFileName);
      this.clientPanel.Controls.Add(this.lblNoInputFile);
      this.clientPanel.Size = new System.Drawing.Size(356, 99);
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Location = new System.Drawing.Point(180, 0);
      // 
      // pnlBrowse
      // 
      this.pnlBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlBrowse.Location = new System.Drawing.Point(0, 0);
      this.pnlBrowse.Name = "pnlBrowse";
      this.pnlBrowse.Size = new System.Drawing.Size(356, 139);
      this.pnlBrowse.TabIndex = 35;
      this.pnlBrowse.Visible = false;
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog";
      // 
      // btnBrowse
      // 
      this.btnBrowse.Location = new System.Drawing.Point(273, 62);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.Size = new System.Drawing.Size(75, 23);
      this.btnBrowse.TabIndex = 5;
      this.btnBrowse.Text = "Browse";
      this.btnBrowse.UseVisualStyleBackColor = true;
      this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
      // 
      // lblReasonForBeing
      // 
      this.lblReasonForBeing.Location = new System.Drawing.Point(12, 9);
      this.lblReasonForBeing.Name = "lblReasonForBeing";
      this.lblReasonForBeing.Size = new System.Drawing.Size(336, 32);
      this.lblReasonForBeing.TabIndex = 8;
      this.lblReasonForBeing.Text = "We were unable to detect an input file. You will need to select an example of the" +
          " log you wish to configure for importing to continue.";
      // 
      // txtLogFileName
      // 
      this.txtLogFileName.Enabled = false;
      this.txtLogFileName.Location = new System.Drawing.Point(37, 65);
      this.txtLogFileName.Name = "txtLogFileName";
      this.txtLogFileName.Size = new System.Drawing.Size(230, 20);
      this.txtLogFileName.TabIndex = 7;
      this.txtLogFileName.Text = "No Log File";
      // 
      // lblNoInputFile
      // 
      this.lblNoInputFile.AutoSize = true;
      this.lblNoInputFile.Location = new System.Drawing.Point(12, 50);
      this.lblNoInputFile.Name = "lblNoInputFile";
      this.lblNoInputFile.Size = new System.Drawing.Size(191, 13);
      this.lblNoInputFile.TabIndex = 6;
      this.lblNoInputFile.Text = "Please select a example of the log file.";
      // 
      // CustomInputForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(356, 139);
      this.Controls.Add(this.pnlBrowse);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "CustomInputForm";
      this.Text = "Custom Input File Selection";
      this.Controls.SetChildIndex(this.pnlBrowse, 0);
      this.Controls.SetChildIndex(this.lowerPanel, 0);
      this.Controls.SetChildIndex(this.clientPanel, 0);
      this.lowerPanel.ResumeLayout(false);
      this.clientPanel.ResumeLayout(false);
      this.clientPanel.PerformLayout();
      this.buttonsPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
