/*
 * Asks whether to reload the storage after a change, offering Save and Reload on buttonOk, a
 * Save-only button, and Cancel.
 */
using System.Windows.Forms;

namespace SyviNia.Loader.Display
{
  /// <summary>
  /// Summary description for ReloadPrompt.
  /// </summary>
  public class ReloadPrompt : SyviNia.Common.Display.OkCancelDialog
  {
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Set only by the Save button. Both Save and Save and Reload close the dialog with OK, so
    /// callers read this flag to tell them apart.
    /// </summary>
    public bool saveOnly = false;

    public ReloadPrompt()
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

    void saveButton_Click(object sender, System.EventArgs e)
    {
      saveOnly = true;
      // saveOnly is set before Commit so any code Commit triggers already sees it.
      Commit();
    }


    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.reloadLabel = new System.Windows.Forms.Label();
      this.saveButton = new System.Windows.Forms.Button();
      this.lowerPanel.SuspendLayout();
      this.clientPanel.SuspendLayout();
      this.buttonsPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // buttonOk
      //
      this.buttonOk.Location = new System.Drawing.Point(10, 8);
      this.buttonOk.Size = new System.Drawing.Size(97, 23);
      this.buttonOk.Text = "Save and &Reload";
      //
      // buttonCancel
      //
      this.buttonCancel.Location = new System.Drawing.Point(194, 8);
      //
      // lowerPanel
      //
      this.lowerPanel.Location = new System.Drawing.Point(0, 51);
      //
      // clientPanel
      //
      this.clientPanel.Controls.Add(this.reloadLabel);
      this.clientPanel.Size = new System.Drawing.Size(450, 51);
      //
      // buttonsPanel
      //
      this.buttonsPanel.Controls.Add(this.saveButton);
      this.buttonsPanel.Location = new System.Drawing.Point(156, 0);
      this.buttonsPanel.Size = new System.Drawing.Size(294, 40);
      this.buttonsPanel.Controls.SetChildIndex(this.buttonOk, 0);
      this.buttonsPanel.Controls.SetChildIndex(this.saveButton, 0);
      this.buttonsPanel.Controls.SetChildIndex(this.buttonCancel, 0);
      //
      // reloadLabel
      //
      this.reloadLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.reloadLabel.Location = new System.Drawing.Point(28, 9);
      this.reloadLabel.Name = "reloadLabel";
      this.reloadLabel.Size = new System.Drawing.Size(397, 39);
      this.reloadLabel.TabIndex = 0;
      this.reloadLabel.Text = "This change only affects future records imported into the storage. To change exis" +
        "ting data, you need to reload the storage. Would you like to reload now?";
      //
      // saveButton
      //
      this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.saveButton.Location = new System.Drawing.Point(113, 8);
      this.saveButton.Name = "saveButton";
      this.saveButton.Size = new System.Drawing.Size(75, 23);
      this.saveButton.TabIndex = 2;
      this.saveButton.Text = "&Save";
      this.saveButton.UseVisualStyleBackColor = true;
      this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
      //
      // ReloadPrompt
      //
      this.ClientSize = new System.Drawing.Size(450, 91);
      this.Name = "ReloadPrompt";
      this.Text = "Information";
      this.lowerPanel.ResumeLayout(false);
      this.clientPanel.ResumeLayout(false);
      this.buttonsPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.Label reloadLabel;
    private Button saveButton;
  }
}
