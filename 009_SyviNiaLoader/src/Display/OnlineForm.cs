/*
 * Edits an online input's location, file mask, credentials and sub-folder flag in a form titled
 * FTP. The constructor copies the container's values into the controls. Validation checks and
 * normalises the typed path and writes it to the folder. Commit then writes the path and the
 * recursion flag back to the container. Each override defers to the base version and stops when
 * that fails, and a path that fails the folder's own check is rolled back to the value held at
 * construction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common;
using System.Management;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using SyviNia.Controls;
using SyviNia.Loader.Display;
using SyviNia.Loader.Resources;
using Gen = System.Collections.Generic;

namespace SyviNia.Loader.Display
{
    public class OnlineForm : SecurityForm
    {
        #region Constructors
        /// <summary>
        /// The one container is stored in container, folder and input, so all three refer to the
        /// same object. WindowsLogin decides which radio button starts checked and disables the
        /// login group when Windows login is used.
        /// </summary>
        public OnlineForm(SyviNia.Loader.Inputs.InputOnlineContainer container)
        {
            InitializeComponent();

            this.container = container;

            this.folder = container;
            this.input = container;
            this.OriginalPath = folder.Path;

            this.maskTextBox.Text = folder.Mask;
            this.pathTextBox.Text = folder.Path;

            this.usernameTextBox.Text = container.Username;
            this.passwordTextBox.Text = container.Password;

            if (!container.WindowsLogin)
            {
                this.loginRadioButton.Checked = true;
                this.loginGroupBox.Enabled = true;
            }
            else
            {
                this.windowsRadioButton.Checked = true;
                this.loginGroupBox.Enabled = false;
            }

            subFoldersCheckBox.Checked = folder.Recursive;
        }
        #endregion

        #region Properties
        public override string Title
        {
            get
            {
                return "FTP";
            }
        }
        #endregion

        #region Methods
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.subFoldersCheckBox = new System.Windows.Forms.CheckBox();
            this.FTPtoolTip = new System.Windows.Forms.ToolTip(this.components);
            this.loginGroupBox.SuspendLayout();
            this.authenticationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // loginGroupBox
            // 
            this.loginGroupBox.Location = new System.Drawing.Point(32, 64);
            // 
            // authenticationGroupBox
            // 
            this.authenticationGroupBox.Location = new System.Drawing.Point(0, 72);
            this.authenticationGroupBox.Size = new System.Drawing.Size(288, 144);
            // 
            // pathTextBox
            // 
            this.FTPtoolTip.SetToolTip(this.pathTextBox, "Example \r\nftp://ftp.mycompany.com");
            // 
            // saveLiteralMaskBox
            // 
            this.saveLiteralMaskBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saveLiteralMaskBox.Size = new System.Drawing.Size(158, 18);
            // 
            // subFoldersCheckBox
            // 
            this.subFoldersCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.subFoldersCheckBox.Location = new System.Drawing.Point(0, 48);
            this.subFoldersCheckBox.Name = "subFoldersCheckBox";
            this.subFoldersCheckBox.Size = new System.Drawing.Size(152, 16);
            this.subFoldersCheckBox.TabIndex = 35;
            this.subFoldersCheckBox.Text = "Add sub folders";
            // 
            // FTPtoolTip
            // 
            this.FTPtoolTip.AutoPopDelay = 10000;
            this.FTPtoolTip.InitialDelay = 500;
            this.FTPtoolTip.IsBalloon = true;
            this.FTPtoolTip.ReshowDelay = 100;
            this.FTPtoolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.FTPtoolTip.ToolTipTitle = "Helpful Information";
            // 
            // OnlineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.subFoldersCheckBox);
            this.Name = "OnlineForm";
            this.Size = new System.Drawing.Size(288, 224);
            this.Controls.SetChildIndex(this.saveLiteralMaskBox, 0);
            this.Controls.SetChildIndex(this.maskTextBox, 0);
            this.Controls.SetChildIndex(this.pathTextBox, 0);
            this.Controls.SetChildIndex(this.maskLabel, 0);
            this.Controls.SetChildIndex(this.pathLabel, 0);
            this.Controls.SetChildIndex(this.authenticationGroupBox, 0);
            this.Controls.SetChildIndex(this.subFoldersCheckBox, 0);
            this.loginGroupBox.ResumeLayout(false);
            this.loginGroupBox.PerformLayout();
            this.authenticationGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Overrides
        public override bool Validation()
        {
            if (!base.Validation())
            {
                return false;
            }

            String path = pathTextBox.Text.Trim();

            if (folder.Parent == null &&
                !path.StartsWith("http:") &&
                !path.StartsWith("https:") &&
                !path.StartsWith("ftp:"))
            {
                MessageBox.Show(Strings.Localizer["OnlineForm.InvalidProtocol"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            if (path.EndsWith(@"\") &&
                !path.EndsWith(@":\"))
            {
                path = path.TrimEnd('\\');
            }

            // The path is set before CheckPath so that the check sees the new value; on failure
            // both the folder and the text box go back to OriginalPath.
            folder.Path = path;

            if (!folder.CheckPath())
            {
                MessageBox.Show(Strings.Localizer["OnlineForm.InvalidLocation"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                folder.Path = OriginalPath;
                pathTextBox.Text = OriginalPath;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A change is reported when the base form sees one or when the sub-folder box differs from
        /// the container's Recursive flag.
        /// </summary>
        public override bool CheckForChanges()
        {
            if (base.CheckForChanges())
            {
                return true;
            }

            return (container.Recursive != subFoldersCheckBox.Checked);
        }

        /// <summary>
        /// A child folder gets its path and an empty ConnectionType before the base commit, while a
        /// top-level folder gets its path only after the base commit; Recursive is written only if
        /// that commit succeeds.
        /// </summary>
        public override bool Commit()
        {
            if (folder.Parent != null)
            {
                container.Path = pathTextBox.Text;
                container.ConnectionType = "";
                if (!base.Commit()) return false;
            }
            else
            {
                if (!base.Commit()) return false;
                container.Path = pathTextBox.Text;
            }

            container.Recursive = subFoldersCheckBox.Checked;
            
            return true;
        }
        #endregion

        #region Data Members
        protected System.Windows.Forms.CheckBox subFoldersCheckBox;
        private System.Windows.Forms.ToolTip FTPtoolTip;
        private System.ComponentModel.IContainer components;
        private String OriginalPath;
        #endregion
    }
}
