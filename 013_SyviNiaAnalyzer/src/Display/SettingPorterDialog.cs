/*
 * Lets the user either export the settings to a zip file or import them from one, with a single
 * file dialog shared by both pickers. The radio buttons drive RefreshEnabledState, which enables
 * only the chosen group box and relabels the OK button. Once validation finds a path, the work
 * runs on a BackgroundWorker while the progress panel is shown and the dialog is disabled. The
 * Error and settingsFiles fields carry the outcome from the worker to its completion handler,
 * which reports it and closes the dialog only on success.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Net.NetworkInformation;

using SyviNia.Common.Display;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Loader;
using System.Security.Cryptography;
using SyviNia.Analyzer;

namespace SyviNia.Analyzer.Display
{
    public class SettingPorterDialog : OkCancelDialog
    {
        /// <summary>
        /// Set by the worker when the export or import throws; reset in OnValidate before each run.
        /// </summary>
        private bool Error = false;
        /// <summary>
        /// Result of the last import: false means the zip held no settings files.
        /// </summary>
        private bool settingsFiles = false;

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.RadioButton ImportRadioButton;
        private System.Windows.Forms.RadioButton ExportRadioButton;
        private System.Windows.Forms.GroupBox ImportBox;
        private System.Windows.Forms.GroupBox ExportBox;
        private System.Windows.Forms.OpenFileDialog OpenFileDialog;
        private System.Windows.Forms.TextBox ImportTextBox;
        private System.Windows.Forms.Button ImportSelectionButton;
        private System.Windows.Forms.Label ImportLabel;
        private System.Windows.Forms.TextBox ExportTextBox;
        private System.Windows.Forms.Button ExportSelectionButton;
        private System.Windows.Forms.Label ExportLabel;
        private System.Windows.Forms.Panel ProgressPanel;
        private System.Windows.Forms.Label ProgressLabel;
        private GelProgress ComputerGatheringProgress;
        #endregion

        #region Constructor
        public SettingPorterDialog()
        {
            InitializeComponent();
            OpenFileDialog.FileName = "SyviNiaVantageSettings.zip";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Both pickers share one OpenFileDialog, so each handler sets CheckFileExists first: off
        /// here so a new file name can be given, on for import so only an existing zip is accepted.
        /// </summary>
        private void ExportSelectionButton_Click(object sender, EventArgs e)
        {
            // configure the open file dialog
            OpenFileDialog.CheckFileExists = false;

            // open the open file dialog to pick the export location
            if (OpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                ExportTextBox.Text = OpenFileDialog.FileName;
            }
        }

        private void ImportSelectionButton_Click(object sender, EventArgs e)
        {
            // configure the open file dialog
            OpenFileDialog.CheckFileExists = true;

            // open the open file dialog to pick the import location
            if (OpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                ImportTextBox.Text = OpenFileDialog.FileName;
            }
        }

        private void RefreshEnabledState()
        {
            // Both radio buttons sit in the same panel, so exactly one is checked, exactly one box
            // is enabled, and the OK button reads Export or Import to match.
            ExportBox.Enabled = ExportRadioButton.Checked;
            ImportBox.Enabled = ImportRadioButton.Checked;
            string s = "Export";
            if (ImportBox.Enabled) s = "Import";
            buttonOk.Text = s;
        }

        private void ExportRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RefreshEnabledState();
        }

        private void ImportRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RefreshEnabledState();
        }

        /// <summary>
        /// Runs the chosen operation off the UI thread. Any exception is caught into the Error flag
        /// instead of propagating, and the completion handler turns the flags into a message box.
        /// </summary>
        private void ThreadWORKER()
        {
            BackgroundWorker bgTask = new BackgroundWorker();
 
            bgTask.WorkerReportsProgress = true;
            bgTask.DoWork += (o, args) =>
                {
                    try
                    {
                        if (ExportRadioButton.Checked)
                        {
                            // complete the export 
                            Analyzer.ExportSettingsZip(ExportTextBox.Text);
                        }
                        else
                        {
                            // store the import location
                            string filePath = ImportTextBox.Text;
                            // complete the import
                            settingsFiles = Analyzer.ImportSettingsZip(filePath);
                        }
                    }
                    catch
                    {
                        Error = true;
                    }
                };

            bgTask.ProgressChanged += (o, args) =>
                {
                };

            bgTask.RunWorkerCompleted += (o, args) =>
                {
                    ProgressPanel.Visible = false;
                    Enabled = true;
                    // On failure, or on an import that found no settings files, the handler
                    // returns before Close, so the dialog stays open and re-enabled for another
                    // attempt.
                    if (Error)
                    {
                        MessageBox.Show("An error occurred while processing the settings files.", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if(ImportRadioButton.Checked && !settingsFiles)
                    {
                        MessageBox.Show("No settings files were found in the selected zip file.", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if(ExportRadioButton.Checked)
                        MessageBox.Show("Export complete.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show("Import complete.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                };
            bgTask.RunWorkerAsync();

        }
        #endregion

        protected override void OnValidate(ValidateEventArgs e)
        {
            // Reported as failed in every case; after a successful run the dialog is closed by the
            // worker's completion handler instead.
            e.Valid = false;
            // Only the path for the selected mode is checked; the other text box may stay empty.
            if ((ImportRadioButton.Checked && ImportTextBox.Text == "") || (ExportRadioButton.Checked && ExportTextBox.Text == ""))
            {
                e.Message = "File or directory not specified.";
                return;
            }

            // Clears the previous run's error, then disables the dialog so a second run cannot
            // start before the worker completes.
            Error = false;
            ProgressPanel.Visible = true;
            Enabled = false;
            ThreadWORKER();
        }

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.TitleLabel = new System.Windows.Forms.Label();
            this.ExportBox = new System.Windows.Forms.GroupBox();
            this.ExportTextBox = new System.Windows.Forms.TextBox();
            this.ExportSelectionButton = new System.Windows.Forms.Button();
            this.ExportLabel = new System.Windows.Forms.Label();
            this.ImportBox = new System.Windows.Forms.GroupBox();
            this.ImportTextBox = new System.Windows.Forms.TextBox();
            this.ImportSelectionButton = new System.Windows.Forms.Button();
            this.ImportLabel = new System.Windows.Forms.Label();
            this.ExportRadioButton = new System.Windows.Forms.RadioButton();
            this.ImportRadioButton = new System.Windows.Forms.RadioButton();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.ProgressPanel = new System.Windows.Forms.Panel();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.ComputerGatheringProgress = new GelProgress();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.ExportBox.SuspendLayout();
            this.ImportBox.SuspendLayout();
            this.ProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Text = "Export";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Text = "&Close";
            // 
            // clientPanel
            // 
            this.clientPanel.BackColor = System.Drawing.SystemColors.Window;
            this.clientPanel.Controls.Add(this.ProgressPanel);
            this.clientPanel.Controls.Add(this.ImportRadioButton);
            this.clientPanel.Controls.Add(this.ExportRadioButton);
            this.clientPanel.Controls.Add(this.ImportBox);
            this.clientPanel.Controls.Add(this.ExportBox);
            this.clientPanel.Controls.Add(this.TitleLabel);
            // 
            // TitleLabel
            // 
            this.TitleLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.TitleLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.Location = new System.Drawing.Point(16, 9);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(421, 40);
            this.TitleLabel.TabIndex = 6;
            this.TitleLabel.Text = "A quick and easy way to import/export your Vantage settings to/from a zip file.";
            this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ExportBox
            // 
            this.ExportBox.Controls.Add(this.ExportTextBox);
            this.ExportBox.Controls.Add(this.ExportSelectionButton);
            this.ExportBox.Controls.Add(this.ExportLabel);
            this.ExportBox.Location = new System.Drawing.Point(34, 72);
            this.ExportBox.Name = "ExportBox";
            this.ExportBox.Size = new System.Drawing.Size(404, 72);
            this.ExportBox.TabIndex = 7;
            this.ExportBox.TabStop = false;
            // 
            // ExportTextBox
            // 
            this.ExportTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ExportTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.ExportTextBox.Location = new System.Drawing.Point(23, 38);
            this.ExportTextBox.Name = "ExportTextBox";
            this.ExportTextBox.ReadOnly = true;
            this.ExportTextBox.Size = new System.Drawing.Size(329, 20);
            this.ExportTextBox.TabIndex = 23;
            // 
            // ExportSelectionButton
            // 
            this.ExportSelectionButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ExportSelectionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ExportSelectionButton.Location = new System.Drawing.Point(360, 38);
            this.ExportSelectionButton.Name = "ExportSelectionButton";
            this.ExportSelectionButton.Size = new System.Drawing.Size(22, 22);
            this.ExportSelectionButton.TabIndex = 22;
            this.ExportSelectionButton.Text = "...";
            this.ExportSelectionButton.Click += new System.EventHandler(this.ExportSelectionButton_Click);
            // 
            // ExportLabel
            // 
            this.ExportLabel.Location = new System.Drawing.Point(23, 14);
            this.ExportLabel.Name = "ExportLabel";
            this.ExportLabel.Size = new System.Drawing.Size(354, 23);
            this.ExportLabel.TabIndex = 21;
            this.ExportLabel.Text = "Select your Export location";
            // 
            // ImportBox
            // 
            this.ImportBox.Controls.Add(this.ImportTextBox);
            this.ImportBox.Controls.Add(this.ImportSelectionButton);
            this.ImportBox.Controls.Add(this.ImportLabel);
            this.ImportBox.Enabled = false;
            this.ImportBox.Location = new System.Drawing.Point(34, 185);
            this.ImportBox.Name = "ImportBox";
            this.ImportBox.Size = new System.Drawing.Size(404, 66);
            this.ImportBox.TabIndex = 8;
            this.ImportBox.TabStop = false;
            // 
            // ImportTextBox
            // 
            this.ImportTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ImportTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.ImportTextBox.Location = new System.Drawing.Point(23, 35);
            this.ImportTextBox.Name = "ImportTextBox";
            this.ImportTextBox.ReadOnly = true;
            this.ImportTextBox.Size = new System.Drawing.Size(329, 20);
            this.ImportTextBox.TabIndex = 23;
            // 
            // ImportSelectionButton
            // 
            this.ImportSelectionButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ImportSelectionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ImportSelectionButton.Location = new System.Drawing.Point(360, 35);
            this.ImportSelectionButton.Name = "ImportSelectionButton";
            this.ImportSelectionButton.Size = new System.Drawing.Size(22, 22);
            this.ImportSelectionButton.TabIndex = 22;
            this.ImportSelectionButton.Text = "...";
            this.ImportSelectionButton.Click += new System.EventHandler(this.ImportSelectionButton_Click);
            // 
            // ImportLabel
            // 
            this.ImportLabel.Location = new System.Drawing.Point(23, 11);
            this.ImportLabel.Name = "ImportLabel";
            this.ImportLabel.Size = new System.Drawing.Size(354, 23);
            this.ImportLabel.TabIndex = 21;
            this.ImportLabel.Text = "Select the settings zip file to import";
            // 
            // ExportRadioButton
            // 
            this.ExportRadioButton.AutoSize = true;
            this.ExportRadioButton.Checked = true;
            this.ExportRadioButton.Location = new System.Drawing.Point(16, 52);
            this.ExportRadioButton.Name = "ExportRadioButton";
            this.ExportRadioButton.Size = new System.Drawing.Size(57, 17);
            this.ExportRadioButton.TabIndex = 9;
            this.ExportRadioButton.TabStop = true;
            this.ExportRadioButton.Text = "Export";
            this.ExportRadioButton.UseVisualStyleBackColor = true;
            this.ExportRadioButton.CheckedChanged += new System.EventHandler(this.ExportRadioButton_CheckedChanged);
            // 
            // ImportRadioButton
            // 
            this.ImportRadioButton.AutoSize = true;
            this.ImportRadioButton.Location = new System.Drawing.Point(16, 162);
            this.ImportRadioButton.Name = "ImportRadioButton";
            this.ImportRadioButton.Size = new System.Drawing.Size(57, 17);
            this.ImportRadioButton.TabIndex = 10;
            this.ImportRadioButton.Text = "Import";
            this.ImportRadioButton.UseVisualStyleBackColor = true;
            this.ImportRadioButton.CheckedChanged += new System.EventHandler(this.ImportRadioButton_CheckedChanged);
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.Filter = "Zip files | *.zip";
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.BackColor = System.Drawing.SystemColors.Window;
            this.ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ProgressPanel.Controls.Add(this.ProgressLabel);
            this.ProgressPanel.Controls.Add(this.ComputerGatheringProgress);
            this.ProgressPanel.Location = new System.Drawing.Point(85, 125);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(280, 60);
            this.ProgressPanel.TabIndex = 11;
            this.ProgressPanel.Visible = false;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.Location = new System.Drawing.Point(3, 6);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(173, 13);
            this.ProgressLabel.TabIndex = 3;
            this.ProgressLabel.Text = "Importing/Exporting settings";
            // 
            // ComputerGatheringProgress
            // 
            this.ComputerGatheringProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ComputerGatheringProgress.Location = new System.Drawing.Point(0, 28);
            this.ComputerGatheringProgress.Marquee = true;
            this.ComputerGatheringProgress.Name = "ComputerGatheringProgress";
            this.ComputerGatheringProgress.Size = new System.Drawing.Size(278, 30);
            this.ComputerGatheringProgress.TabIndex = 2;
            // 
            // SettingPorterDialog
            // 
            this.ClientSize = new System.Drawing.Size(450, 350);
            this.Name = "SettingPorterDialog";
            this.Text = "Import / Export Settings";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ExportBox.ResumeLayout(false);
            this.ExportBox.PerformLayout();
            this.ImportBox.ResumeLayout(false);
            this.ImportBox.PerformLayout();
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
