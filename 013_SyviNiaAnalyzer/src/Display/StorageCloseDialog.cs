/*
 * Asks the user to confirm closing the selected storage, with a checkbox for also deleting it from
 * disk. It builds on the shared OK/Cancel dialog and places a label, a checkbox and a question
 * icon in the inherited client panel. The caller reads the checkbox through Delete once the dialog
 * has closed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Analyzer;

namespace SyviNia.Analyzer.Display
{
	public class StorageCloseDialog : SyviNia.Common.Display.OkCancelDialog
	{
        private Label confirmLabel;
        private CheckBox deleteCheckBox;
        private SyviNia.Controls.IconBox iconBox;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public StorageCloseDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The designer leaves Icon null, so the question icon is set here, after the controls
            // exist.
            iconBox.Icon = SystemIcons.Question;

			Analyzer.Localize(this);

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
            this.confirmLabel = new System.Windows.Forms.Label();
            this.deleteCheckBox = new System.Windows.Forms.CheckBox();
            this.iconBox = new SyviNia.Controls.IconBox();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 57);
            this.lowerPanel.Size = new System.Drawing.Size(402, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.iconBox);
            this.clientPanel.Controls.Add(this.deleteCheckBox);
            this.clientPanel.Controls.Add(this.confirmLabel);
            this.clientPanel.Size = new System.Drawing.Size(402, 57);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(226, 0);
            // 
            // confirmLabel
            // 
            this.confirmLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.confirmLabel.Location = new System.Drawing.Point(64, 16);
            this.confirmLabel.Name = "confirmLabel";
            this.confirmLabel.Size = new System.Drawing.Size(328, 16);
            this.confirmLabel.TabIndex = 0;
            this.confirmLabel.Text = "Are you sure you want to close the selected storage?";
            // 
            // deleteCheckBox
            // 
            this.deleteCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.deleteCheckBox.Location = new System.Drawing.Point(72, 32);
            this.deleteCheckBox.Name = "deleteCheckBox";
            this.deleteCheckBox.Size = new System.Drawing.Size(272, 24);
            this.deleteCheckBox.TabIndex = 1;
            this.deleteCheckBox.Text = "Permanently delete this storage from disk.";
            // 
            // iconBox
            // 
            this.iconBox.Icon = null;
            this.iconBox.Location = new System.Drawing.Point(16, 16);
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new System.Drawing.Size(32, 32);
            this.iconBox.TabIndex = 2;
            // 
            // StorageCloseDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(402, 97);
            this.Name = "StorageCloseDialog";
            this.Text = "Close Storage";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        public bool Delete
        {
            get
            {
                // Reads the checkbox live, so the value is the same whether OK or Cancel closed
                // the dialog.
                return deleteCheckBox.Checked;
            }
        }
    }
}
