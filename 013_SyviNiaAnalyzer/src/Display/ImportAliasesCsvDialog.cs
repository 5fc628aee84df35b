/*
 * Edits an ImportAliasFromCsvSettings object through an OK/Cancel dialog that picks an alias name,
 * a CSV path and an overwrite flag. Restore copies the settings into the controls, OnValidate
 * checks that aliases exist and that the path names an existing file, and Commit writes the
 * control values back into the settings passed to the constructor.
 */
using System;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	public class ImportAliasesCsvDialog : SyviNia.Common.Display.OkCancelDialog
	{
		private ImportAliasFromCsvSettings settings;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ComboBox aliasCombo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button csvBrowseButton;
		private System.Windows.Forms.TextBox csvFileBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.OpenFileDialog csvDialog;
		private System.Windows.Forms.CheckBox overwriteBox;

		public ImportAliasesCsvDialog(ImportAliasFromCsvSettings settings)
		{
			this.InitializeComponent();

			this.settings = settings;

			// The open-file dialog starts in the configured aliases folder until a path is typed
			// or browsed.
			this.csvDialog.InitialDirectory = Analyzer.Paths["Aliases"];
		}

		protected override void Restore()
		{
			base.Restore();

			this.aliasCombo.Items.Clear();
			foreach (SyviNia.Common.Alias alias in Analyzer.Aliases)
			{
				this.aliasCombo.Items.Add(alias.Name);
			}
			// IndexOf gives -1 when the saved alias is not among the current aliases; e.g. saved
			// "Old" with aliases ["A","B"] selects nothing here, then the next check picks "A".
			this.aliasCombo.SelectedIndex = this.aliasCombo.Items.IndexOf(this.settings.Alias);
			if (this.aliasCombo.SelectedIndex == -1 && this.aliasCombo.Items.Count > 0)
			{
				this.aliasCombo.SelectedIndex = 0;
			}

			this.csvFileBox.Text = this.settings.CsvFile;

			this.overwriteBox.Checked = this.settings.Overwrite;
		}
		protected override void Commit()
		{
			this.settings.CsvFile = this.csvFileBox.Text;
			// SelectedItem is null when the combo has no items, so Alias becomes null; OnValidate
			// reports that case.
			this.settings.Alias = (string) this.aliasCombo.SelectedItem;

			this.settings.Overwrite = this.overwriteBox.Checked;

			base.Commit();
		}

		protected override void OnValidate(SyviNia.Common.Display.ValidateEventArgs e)
		{
			base.OnValidate(e);

			// An empty list means no alias could be selected at all.
			if (this.aliasCombo.Items.Count == 0)
			{
				e.Append("Aliases are required for this task action to function.");
			}
			if (string.IsNullOrEmpty(this.csvFileBox.Text))
			{
				e.Append("You can select a file to import.");
			}
			else
			{
				try
				{
					// File.Exists returns false rather than throwing for most bad paths, so both
					// branches end in a message asking for another file.
					if (!System.IO.File.Exists(this.csvFileBox.Text))
					{
						e.Append("Cannot find your selected file. Please select a new file.");
					}
				}
				catch
				{
					e.Append("Cannot verify file existence. Please select a new file.");
				}
			}
		}

		private void csvBrowseButton_Click(object sender, System.EventArgs e)
		{
			// Seeding FileName opens the dialog at the typed path; cancelling leaves the text box
			// unchanged.
			this.csvDialog.FileName = this.csvFileBox.Text;
			if (this.csvDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.csvFileBox.Text = this.csvDialog.FileName;
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.aliasCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.csvFileBox = new System.Windows.Forms.TextBox();
			this.csvBrowseButton = new System.Windows.Forms.Button();
			this.csvDialog = new System.Windows.Forms.OpenFileDialog();
			this.overwriteBox = new System.Windows.Forms.CheckBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 96);
			this.lowerPanel.Size = new System.Drawing.Size(369, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.overwriteBox);
			this.clientPanel.Controls.Add(this.csvBrowseButton);
			this.clientPanel.Controls.Add(this.csvFileBox);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.aliasCombo);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(369, 96);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(193, 0);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Alias";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// aliasCombo
			// 
			this.aliasCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.aliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.aliasCombo.FormattingEnabled = true;
			this.aliasCombo.Location = new System.Drawing.Point(88, 16);
			this.aliasCombo.Name = "aliasCombo";
			this.aliasCombo.Size = new System.Drawing.Size(264, 21);
			this.aliasCombo.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "CSV file";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// csvFileBox
			// 
			this.csvFileBox.Location = new System.Drawing.Point(88, 40);
			this.csvFileBox.Name = "csvFileBox";
			this.csvFileBox.Size = new System.Drawing.Size(232, 20);
			this.csvFileBox.TabIndex = 3;
			// 
			// csvBrowseButton
			// 
			this.csvBrowseButton.Location = new System.Drawing.Point(324, 40);
			this.csvBrowseButton.Name = "csvBrowseButton";
			this.csvBrowseButton.Size = new System.Drawing.Size(28, 22);
			this.csvBrowseButton.TabIndex = 4;
			this.csvBrowseButton.Text = "...";
			this.csvBrowseButton.UseVisualStyleBackColor = true;
			this.csvBrowseButton.Click += new System.EventHandler(this.csvBrowseButton_Click);
			// 
			// csvDialog
			// 
			this.csvDialog.DefaultExt = "csv";
			this.csvDialog.Filter = "CSV Files|*.csv|All files|*.*";
			// 
			// overwriteBox
			// 
			this.overwriteBox.AutoSize = true;
			this.overwriteBox.Location = new System.Drawing.Point(16, 72);
			this.overwriteBox.Name = "overwriteBox";
			this.overwriteBox.Size = new System.Drawing.Size(148, 17);
			this.overwriteBox.TabIndex = 5;
			this.overwriteBox.Text = "Overwrite existing values";
			this.overwriteBox.UseVisualStyleBackColor = true;
			// 
			// ImportAliasesCsvDialog
			// 
			this.ClientSize = new System.Drawing.Size(369, 136);
			this.Name = "ImportAliasesCsvDialog";
			this.Text = "Import from CSV";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
