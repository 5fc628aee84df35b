/*
 * Runs a two-page wizard that edits an ImportOrganizationCSVTaskSettings: page one picks the CSV
 * file, page two holds the merge options and the Miscellaneous-grouping checkbox. Restore and
 * Commit move the filename and flag between controls and settings and hand the same MergeSettings
 * object to OrganizationMergeFrame. OnValidate adds file checks, then lets the frame append its
 * own messages.
 */
using System;
using SyviNia.Analyzer.Classes.Tasks;
using static SyviNia.Common.Organization;

namespace SyviNia.Analyzer.Display
{
	public class ImportOrganizationCsvWizalog : SyviNia.Common.Display.Wizalog
	{
		private ImportOrganizationCSVTaskSettings settings;

		private System.ComponentModel.IContainer components;

		private SyviNia.Common.Display.WizalogPage wizalogPage1;
		private SyviNia.Common.Display.WizalogPage wizalogPage2;
		private OrganizationMergeFrame organizationMergeFrame;
		private System.Windows.Forms.TextBox csvFileBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.OpenFileDialog openCsvDialog;
		private System.Windows.Forms.CheckBox MiscGroupingBox;

		public ImportOrganizationCsvWizalog(ImportOrganizationCSVTaskSettings settings)
		{
			this.InitializeComponent();

			this.settings = settings;
		}

		protected override void Restore()
		{
			base.Restore();

			this.csvFileBox.Text = this.settings.Filename;
			this.organizationMergeFrame.Restore(this.settings.MergeSettings);

			// Set on each Restore, so the browse dialog starts in the organization folder.
			this.openCsvDialog.InitialDirectory = Analyzer.Paths["Organization"];

			// Replaces the designer's default of checked with the saved value.
			this.MiscGroupingBox.Checked = this.settings.MiscGroupings;
		}
		protected override void Commit()
		{
			// Unlike the alias dialog, base.Commit runs before this dialog's fields are written to
			// settings.
			base.Commit();

			this.settings.Filename = this.csvFileBox.Text;
			this.organizationMergeFrame.Commit(this.settings.MergeSettings);
			this.settings.MiscGroupings = this.MiscGroupingBox.Checked;
		}
		protected override void OnValidate(SyviNia.Common.Display.ValidateEventArgs e)
		{
			base.OnValidate(e);
			
			// An empty path adds a message, and File.Exists is never reached.
			if (string.IsNullOrEmpty(this.csvFileBox.Text))
			{
				e.Append("You can select a file to import.");
			}
			else
			{
				try
				{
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

			// Runs even when the file checks failed, so every problem is reported in one pass.
			this.organizationMergeFrame.OnValidate(e);
		}

		private void browseButton_Click(object sender, System.EventArgs e)
		{
			// Opens the file dialog at the current text; only an OK result replaces it.
			this.openCsvDialog.FileName = this.csvFileBox.Text;
			if (this.openCsvDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.csvFileBox.Text = this.openCsvDialog.FileName;
			}
		}

		private void InitializeComponent()
		{
			this.wizalogPage1 = new SyviNia.Common.Display.WizalogPage();
			this.csvFileBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.wizalogPage2 = new SyviNia.Common.Display.WizalogPage();
			this.MiscGroupingBox = new System.Windows.Forms.CheckBox();
			this.organizationMergeFrame = new SyviNia.Analyzer.Display.OrganizationMergeFrame();
			this.openCsvDialog = new System.Windows.Forms.OpenFileDialog();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.wizalogPage1.SuspendLayout();
			this.wizalogPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 0;
			this.pageManager.Pages.Add(this.wizalogPage1);
			this.pageManager.Pages.Add(this.wizalogPage2);
			// 
			// wizalogPage1
			// 
			this.wizalogPage1.Controls.Add(this.csvFileBox);
			this.wizalogPage1.Controls.Add(this.browseButton);
			this.wizalogPage1.Description = "Select the CSV file to import from";
			this.wizalogPage1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizalogPage1.HelpTopic = null;
			this.wizalogPage1.Indent = 0;
			this.wizalogPage1.Location = new System.Drawing.Point(0, 0);
			this.wizalogPage1.Manager = this.pageManager;
			this.wizalogPage1.Name = "wizalogPage1";
			this.wizalogPage1.Size = new System.Drawing.Size(392, 295);
			this.wizalogPage1.TabIndex = 0;
			this.wizalogPage1.Text = "CSV File";
			this.wizalogPage1.Title = "CSV File";
			// 
			// csvFileBox
			// 
			this.csvFileBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.csvFileBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.csvFileBox.Location = new System.Drawing.Point(16, 16);
			this.csvFileBox.Name = "csvFileBox";
			this.csvFileBox.Size = new System.Drawing.Size(280, 21);
			this.csvFileBox.TabIndex = 1;
			// 
			// browseButton
			// 
			this.browseButton.Location = new System.Drawing.Point(304, 16);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(75, 23);
			this.browseButton.TabIndex = 0;
			this.browseButton.Text = "Browse...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// wizalogPage2
			// 
			this.wizalogPage2.Controls.Add(this.MiscGroupingBox);
			this.wizalogPage2.Controls.Add(this.organizationMergeFrame);
			this.wizalogPage2.Description = "Choose how the imported data will be merged into your organization";
			this.wizalogPage2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizalogPage2.HelpTopic = null;
			this.wizalogPage2.Indent = 0;
			this.wizalogPage2.Location = new System.Drawing.Point(0, 0);
			this.wizalogPage2.Manager = this.pageManager;
			this.wizalogPage2.Name = "wizalogPage2";
			this.wizalogPage2.Size = new System.Drawing.Size(392, 295);
			this.wizalogPage2.TabIndex = 0;
			this.wizalogPage2.Text = "Merge";
			this.wizalogPage2.Title = "Merge Settings";
			// 
			// MiscGroupingBox
			// 
			this.MiscGroupingBox.AutoSize = true;
			this.MiscGroupingBox.Checked = true;
			this.MiscGroupingBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MiscGroupingBox.Location = new System.Drawing.Point(16, 248);
			this.MiscGroupingBox.Name = "MiscGroupingBox";
			this.MiscGroupingBox.Size = new System.Drawing.Size(257, 17);
			this.MiscGroupingBox.TabIndex = 1;
			this.MiscGroupingBox.Text = "Import ungrouped users into Miscellaneous group";
			this.MiscGroupingBox.UseVisualStyleBackColor = true;
			// 
			// organizationMergeFrame
			// 
			this.organizationMergeFrame.BackColor = System.Drawing.Color.Transparent;
			this.organizationMergeFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.organizationMergeFrame.Location = new System.Drawing.Point(16, 16);
			this.organizationMergeFrame.Name = "organizationMergeFrame";
			this.organizationMergeFrame.Size = new System.Drawing.Size(347, 220);
			this.organizationMergeFrame.Source = SyviNia.Common.Organization.Origin.CSV;
			this.organizationMergeFrame.TabIndex = 0;
			// 
			// openCsvDialog
			// 
			this.openCsvDialog.DefaultExt = "csv";
			this.openCsvDialog.Filter = "CSV Files|*.csv|All Files|*.*";
			// 
			// ImportOrganizationCsvWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "ImportOrganizationCsvWizalog";
			this.Text = "Import Organization from CSV";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.wizalogPage1.ResumeLayout(false);
			this.wizalogPage1.PerformLayout();
			this.wizalogPage2.ResumeLayout(false);
			this.wizalogPage2.PerformLayout();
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
