/*
 * Edits one extension entry, a description plus a command string, and writes it into
 * Analyzer.Settings.Extensions in Commit. The parameterless constructor starts from a new
 * Extension that Commit appends to the list. The other constructor fills the boxes from an
 * existing Extension, and Commit stores it back at the given index. The Browse button opens a file
 * picker, and its FileOk handler puts the chosen path into the command box, adding quotes if the
 * path has a space.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyviNia.Analyzer.Display
{
	public class ExtensionForm : SyviNia.Common.Display.OkCancelDialog
	{
		SyviNia.Analyzer.Classes.Extension ext;
		/// <summary>
		/// Read only when isEdit is true, as the slot in Analyzer.Settings.Extensions that Commit
		/// overwrites.
		/// </summary>
		int index;
		bool isEdit;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.TextBox commandTextBox;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.Label infoLabel;
		private System.Windows.Forms.Label commandLabel;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		public ExtensionForm()
		{
			InitializeComponent();
			this.Text = "Add Extension";
			this.ext = new SyviNia.Analyzer.Classes.Extension();
			this.isEdit = false;
		}

		public ExtensionForm( SyviNia.Analyzer.Classes.Extension ext, int index )
		{
			InitializeComponent();
			this.Text = "Edit Extension";
			this.ext = ext;
			this.index = index;

			this.descriptionTextBox.Text = ext.Description;
			this.commandTextBox.Text = ext.Command;

			this.isEdit = true;
		}

		/// <summary>
		/// Both text boxes are copied into ext first, so in edit mode the Extension object passed
		/// to the constructor is changed in place before it is stored at index.
		/// </summary>
		protected override void Commit()
		{
			this.ext.Description = this.descriptionTextBox.Text;
			this.ext.Command = this.commandTextBox.Text;

			if ( !isEdit )
				Analyzer.Settings.Extensions.Add( this.ext );
			else
				Analyzer.Settings.Extensions[ index ] = this.ext;

			base.Commit();
		}

		#region Events
		private void browseButton_Click( object sender, System.EventArgs e )
		{
			this.openFileDialog.Multiselect = false;

			this.openFileDialog.ShowDialog( this );
		}

		private void openFileDialog_FileOk( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Quotes the path only if it has a space and neither starts nor ends with a quote:
			// C:\Program Files\a.exe becomes "C:\Program Files\a.exe", which follows the info
			// label's rule for commands with spaces.
			if ( this.openFileDialog.FileName.Contains( " " )
					&& this.openFileDialog.FileName[0] != '"'
					&& !this.openFileDialog.FileName.EndsWith( "\"", StringComparison.Ordinal ) )
			{
				this.openFileDialog.FileName = this.openFileDialog.FileName.Insert( 0, "\"" );
				this.openFileDialog.FileName = this.openFileDialog.FileName.Insert( this.openFileDialog.FileName.Length, "\"" );
			}

			// The chosen path replaces the whole command text, including any %1 already typed, so
			// arguments have to be added after browsing.
			this.commandTextBox.Text = this.openFileDialog.FileName;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.commandLabel = new System.Windows.Forms.Label();
			this.infoLabel = new System.Windows.Forms.Label();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.commandTextBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// lowerPanel
			this.lowerPanel.Location = new System.Drawing.Point( 0, 201 );
			this.lowerPanel.Size = new System.Drawing.Size( 361, 40 );
			// clientPanel
			this.clientPanel.Controls.Add( this.browseButton );
			this.clientPanel.Controls.Add( this.commandTextBox );
			this.clientPanel.Controls.Add( this.descriptionTextBox );
			this.clientPanel.Controls.Add( this.infoLabel );
			this.clientPanel.Controls.Add( this.commandLabel );
			this.clientPanel.Controls.Add( this.descriptionLabel );
			this.clientPanel.Size = new System.Drawing.Size( 361, 201 );
			// buttonsPanel
			this.buttonsPanel.Location = new System.Drawing.Point( 185, 0 );
			// descriptionLabel
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.Location = new System.Drawing.Point( 12, 9 );
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size( 60, 13 );
			this.descriptionLabel.TabIndex = 0;
			this.descriptionLabel.Text = "Description";
			// commandLabel
			this.commandLabel.AutoSize = true;
			this.commandLabel.Location = new System.Drawing.Point( 12, 59 );
			this.commandLabel.Name = "commandLabel";
			this.commandLabel.Size = new System.Drawing.Size( 54, 13 );
			this.commandLabel.TabIndex = 1;
			this.commandLabel.Text = "Command";
			// infoLabel
			this.infoLabel.Location = new System.Drawing.Point( 12, 137 );
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size( 336, 62 );
			this.infoLabel.TabIndex = 2;
			this.infoLabel.Text = "Use %1 in the command string at the location where you want the user address to be substituted.\r\nUse double-quotes to wrap commands that contain spaces in the name or path.";
			// descriptionTextBox
			this.descriptionTextBox.Location = new System.Drawing.Point( 12, 25 );
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.Size = new System.Drawing.Size( 336, 20 );
			this.descriptionTextBox.TabIndex = 3;
			// commandTextBox
			this.commandTextBox.Location = new System.Drawing.Point( 12, 75 );
			this.commandTextBox.Name = "commandTextBox";
			this.commandTextBox.Size = new System.Drawing.Size( 336, 20 );
			this.commandTextBox.TabIndex = 4;
			// browseButton
			this.browseButton.Location = new System.Drawing.Point( 273, 101 );
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size( 75, 23 );
			this.browseButton.TabIndex = 5;
			this.browseButton.Text = "Browse...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler( this.browseButton_Click );
			// openFileDialog
			this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler( this.openFileDialog_FileOk );
			// ExtensionForm
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 361, 241 );
			this.Name = "ExtensionForm";
			this.Text = "ExtensionForm";
			this.lowerPanel.ResumeLayout( false );
			this.clientPanel.ResumeLayout( false );
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion
	}
}
