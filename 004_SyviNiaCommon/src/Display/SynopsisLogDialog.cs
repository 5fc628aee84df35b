/*
 * Shows the log lines of a Synopsis in a read-only, non-wrapping text box and lets the user save
 * them to a file. The inherited OK button is hidden, and Cancel is relabelled Close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace SyviNia.Common.Display {
	/// <summary>
	/// Dialog to display the contents of a Synopsis log.
	/// </summary>
	public class SynopsisLogDialog : OkCancelDialog {
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TextBox logBox;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.SaveFileDialog saveDialog;

		/// <summary>
		/// Constructs a new SynopsisLogDialog, ready for customization and display.
		/// </summary>
		public SynopsisLogDialog(Synopsis synopsis) {
			InitializeComponent();

			logBox.Lines = synopsis.Log.ToArray();

			// Puts the caret at the start with nothing selected once the text is loaded.
			logBox.SelectionStart = 0;
			logBox.SelectionLength = 0;
		}

		/// <summary>
		/// Handles clicks on the Save button.
		/// </summary>
		private void saveButton_Click(object sender, System.EventArgs e) {
			if(saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				// Passing false overwrites any existing file instead of appending to it. Each line
				// of the text box is written with its own line terminator.
				using(StreamWriter writer = new StreamWriter(saveDialog.FileName, false)) {
					foreach(string logLine in logBox.Lines) {
						writer.WriteLine(logLine);
					}
				}
  			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			this.logBox = new System.Windows.Forms.TextBox();
			this.saveButton = new System.Windows.Forms.Button();
			this.saveDialog = new System.Windows.Forms.SaveFileDialog();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Text = "";
			this.buttonOk.Visible = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Text = "&Close";
			// 
			// lowerPanel
			// 
			this.lowerPanel.Controls.Add(this.saveButton);
			this.lowerPanel.Location = new System.Drawing.Point(0, 318);
			this.lowerPanel.Size = new System.Drawing.Size(560, 40);
			this.lowerPanel.Controls.SetChildIndex(this.saveButton, 0);
			this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.logBox);
			this.clientPanel.Size = new System.Drawing.Size(560, 318);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(384, 0);
			// 
			// logBox
			// 
			this.logBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.logBox.Location = new System.Drawing.Point(16, 16);
			this.logBox.Multiline = true;
			this.logBox.Name = "logBox";
			this.logBox.ReadOnly = true;
			this.logBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.logBox.Size = new System.Drawing.Size(529, 297);
			this.logBox.TabIndex = 0;
			this.logBox.WordWrap = false;
			// 
			// saveButton
			// 
			this.saveButton.Location = new System.Drawing.Point(8, 8);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 1;
			this.saveButton.Text = "&Save";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// saveDialog
			// 
			this.saveDialog.DefaultExt = "log";
			this.saveDialog.Filter = "Log files|*.log";
			// 
			// SynopsisLogDialog
			// 
			this.AcceptButton = this.buttonCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(560, 358);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "SynopsisLogDialog";
			this.Text = "Synopsis Log";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
