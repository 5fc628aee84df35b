/*
 * A WinForms panel, derived from ParentForm, that edits a folder entry's path, file mask,
 * sub-folder flag and literal-mask flag. Restore copies the shared folder values into the
 * controls. Validation checks the inputs, CheckForChanges compares the controls against folder,
 * and Commit writes them back. The path is normalised the same way in CheckPath, CheckForChanges
 * and Commit, so all three agree. When input is an InputZipContainer, every control except the
 * path label, the path box and the sub-folder box's hidden state stays visible to the user only as
 * a disabled path.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SyviNia.Loader.Display
{
    public class FolderForm : ParentForm
    {
        protected Label pathLabel;
        protected Label maskLabel;
        protected TextBox pathTextBox;
        protected TextBox maskTextBox;
        protected CheckBox saveLiteralMaskBox;
        protected CheckBox subFoldersCheckBox;
        protected Button browseButton;
        protected SyviNia.Controls.FolderBrowser folderInputBrowser;
        private IContainer components;

        public FolderForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pathLabel = new Label();
            maskLabel = new Label();
            pathTextBox = new TextBox();
            maskTextBox = new TextBox();
            saveLiteralMaskBox = new CheckBox();
            subFoldersCheckBox = new CheckBox();
            browseButton = new Button();
            folderInputBrowser = new SyviNia.Controls.FolderBrowser();
            SuspendLayout();
            // 
            // pathLabel
            // 
            pathLabel.Location = new System.Drawing.Point(0, 0);
            pathLabel.Name = "pathLabel";
            pathLabel.Size = new System.Drawing.Size(80, 20);
            pathLabel.TabIndex = 34;
            pathLabel.Text = "Path";
            pathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // maskLabel
            // 
            maskLabel.Location = new System.Drawing.Point(0, 24);
            maskLabel.Name = "maskLabel";
            maskLabel.Size = new System.Drawing.Size(80, 20);
            maskLabel.TabIndex = 33;
            maskLabel.Text = "File Mask";
            maskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pathTextBox
            // 
            pathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pathTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            pathTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
            pathTextBox.Location = new System.Drawing.Point(88, 0);
            pathTextBox.Name = "pathTextBox";
            pathTextBox.Size = new System.Drawing.Size(179, 21);
            pathTextBox.TabIndex = 0;
            // 
            // maskTextBox
            // 
            maskTextBox.Location = new System.Drawing.Point(88, 24);
            maskTextBox.Name = "maskTextBox";
            maskTextBox.Size = new System.Drawing.Size(120, 21);
            maskTextBox.TabIndex = 1;
            maskTextBox.TextChanged += maskTextBox_TextChanged;
            // 
            // saveLiteralMaskBox
            // 
            saveLiteralMaskBox.AutoSize = true;
            saveLiteralMaskBox.Location = new System.Drawing.Point(88, 48);
            saveLiteralMaskBox.Name = "saveLiteralMaskBox";
            saveLiteralMaskBox.Size = new System.Drawing.Size(152, 17);
            saveLiteralMaskBox.TabIndex = 35;
            saveLiteralMaskBox.Text = "Save literal date into mask";
            saveLiteralMaskBox.UseVisualStyleBackColor = true;
            // 
            // subFoldersCheckBox
            // 
            subFoldersCheckBox.FlatStyle = FlatStyle.System;
            subFoldersCheckBox.Location = new System.Drawing.Point(3, 68);
            subFoldersCheckBox.Name = "subFoldersCheckBox";
            subFoldersCheckBox.Size = new System.Drawing.Size(264, 21);
            subFoldersCheckBox.TabIndex = 37;
            subFoldersCheckBox.Text = "Add sub folders";
            // 
            // browseButton
            // 
            browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            browseButton.FlatStyle = FlatStyle.System;
            browseButton.Location = new System.Drawing.Point(273, -1);
            browseButton.Name = "browseButton";
            browseButton.Size = new System.Drawing.Size(22, 22);
            browseButton.TabIndex = 36;
            browseButton.Text = "...";
            browseButton.Click += browseButton_Click;
            // 
            // folderInputBrowser
            // 
            folderInputBrowser.Description = "Please select a folder below:";
            folderInputBrowser.Options = SyviNia.Controls.BrowseOptions.ShowTextBox | SyviNia.Controls.BrowseOptions.ShowNewFolderButton;
            folderInputBrowser.SelectedPath = "";
            // 
            // FolderForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(subFoldersCheckBox);
            Controls.Add(browseButton);
            Controls.Add(saveLiteralMaskBox);
            Controls.Add(pathLabel);
            Controls.Add(maskLabel);
            Controls.Add(pathTextBox);
            Controls.Add(maskTextBox);
            Name = "FolderForm";
            Size = new System.Drawing.Size(300, 92);
            ResumeLayout(false);
            PerformLayout();
        }

        public override void Restore()
        {
            maskTextBox.Text = folder.Mask;
            saveLiteralMaskBox.Checked = folder.SaveLiteralMask;
            pathTextBox.Text = folder.Path;
            subFoldersCheckBox.Checked = folder.Recursive;

            // Zip container inputs show only the path, disabled, since the mask, browse and folder
            // options are hidden for them.
            if (input is Inputs.InputZipContainer)
            {
                pathTextBox.Enabled = false;
                subFoldersCheckBox.Visible = false;
                saveLiteralMaskBox.Visible = false;
                browseButton.Visible = false;
                maskLabel.Visible = false;
                maskTextBox.Visible = false;
            }
        }

        public override void UpdateEditState()
        {
            base.UpdateEditState();

            // While editing an existing entry the path is locked. Commit relies on this and skips
            // writing Path in that case.
            pathTextBox.Enabled = !Editing;
            browseButton.Visible = !Editing;

            // This repeats the zip-container lock from Restore because the lines above would
            // otherwise re-enable the path box.
            if (input is Inputs.InputZipContainer)
            {
                pathTextBox.Enabled = false;
                subFoldersCheckBox.Visible = false;
                saveLiteralMaskBox.Visible = false;
                browseButton.Visible = false;
                maskLabel.Visible = false;
                maskTextBox.Visible = false;
            }
        }

        public override bool Validation()
        {
            if (!base.Validation())
            {
                return false;
            }

            // An empty mask becomes "*" before CheckPath runs, so the access test and Commit both
            // see a real mask.
            if (string.IsNullOrEmpty(maskTextBox.Text))
            {
                maskTextBox.Text = "*";
            }

            if (string.IsNullOrEmpty(pathTextBox.Text))
            {
                MessageBox.Show(this, "Please check your inputs location.", "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }

            // The path is checked on disk only for a new entry whose path box is enabled, which
            // excludes zip containers and edits.
            if (!Editing && pathTextBox.Enabled)
            {
                if (!CheckPath())
                {
                   return false;
                }
            }

            // Changed settings on an existing entry need confirmation. OK sets deleteRequired and
            // accepts, while Cancel rejects the validation.
            if (Modified && Editing && Prompt)
            {
                if (MessageBox.Show(this, "Your changes require a reload of your storage. Reload now?",
                                    "Information",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    deleteRequired = true;
                    return true;
                }
                return false;
            }

            return true;
        }

        private bool CheckPath()
        {
            string path = (pathTextBox.Text).Trim();

            // TrimEnd strips every trailing backslash, so "C:\data\\" becomes "C:\data". A drive
            // root such as "C:\" is left as it is because it ends with ":\".
            if (path.EndsWith("\\", System.StringComparison.Ordinal) && !path.EndsWith(":\\", System.StringComparison.Ordinal))
            {
                path = path.TrimEnd('\\');
            }

            pathTextBox.Text = path;

            bool result = System.IO.Directory.Exists(path);

            if (result)
            {
                try
                {
                    // The file list is thrown away. This call only tests that the folder can be
                    // read with the formatted mask, and any exception marks the path as invalid.
                    System.IO.Directory.GetFiles(path, Common.ParamString.Format(maskTextBox.Text));
                }
                catch
                {
                    MessageBox.Show("Please check your inputs location. Unable to access files", "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    result = false;
                }
            }
            else
            {
                MessageBox.Show("Please check your file path. ", "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }

            return result;
        }

        public override bool CheckForChanges()
        {
            if (base.CheckForChanges())
            {
                return true;
            }

            if (folder.Recursive != subFoldersCheckBox.Checked)
            {
                return true;
            }

            // The path is normalised as in Commit, so a trailing backslash on its own does not
            // count as a change.
            string path = (pathTextBox.Text).Trim();
            if (path.EndsWith("\\", System.StringComparison.Ordinal) && !path.EndsWith(":\\", System.StringComparison.Ordinal))
            {
                path = path.TrimEnd('\\');
            }

            if (folder.Mask != maskTextBox.Text || folder.Path != path ||
                folder.SaveLiteralMask != saveLiteralMaskBox.Checked)
            {
                return true;
            }

            return false;
        }

        public override bool Commit()
        {
            if (!base.Commit())
            {
                return false;
            }

            folder.Mask = maskTextBox.Text;
            folder.SaveLiteralMask = saveLiteralMaskBox.Checked;
            folder.Recursive = subFoldersCheckBox.Checked;

            // Mask and flags are always written, but Path only for a new, enabled entry, which
            // matches the locking in UpdateEditState.
            if (!Editing && pathTextBox.Enabled)
            {
                string path = (pathTextBox.Text).Trim();
                if (path.EndsWith("\\", System.StringComparison.Ordinal) && !path.EndsWith(":\\", System.StringComparison.Ordinal))
                {
                    path = path.TrimEnd('\\');
                }

                folder.Path = path;
            }

            return true;
        }

        private void browseButton_Click(object sender, System.EventArgs e)
        {
            // The dialog starts at the typed path, and the text box is only overwritten when the
            // user confirms with OK.
            folderInputBrowser.SelectedPath = pathTextBox.Text;
            if (folderInputBrowser.ShowDialog(this) == DialogResult.OK)
            {
                pathTextBox.Text = folderInputBrowser.SelectedPath;
            }
        }

        private void maskTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // The literal option only applies to masks containing "%[". For example,
            // "log_%[...].txt" enables it and "*.txt" disables it.
            saveLiteralMaskBox.Enabled = maskTextBox.Text.Contains("%[");

            // Unchecking when disabled stops a stale literal flag from being committed with a mask
            // that has no "%[".
            if (!saveLiteralMaskBox.Enabled)
            {
                saveLiteralMaskBox.Checked = false;
            }
        }
    }
}
