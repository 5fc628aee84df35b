/*
 * Shows a marquee progress bar while a web module client connects in the background. Restore
 * starts the connection and keeps its IAsyncResult. A 250 ms timer polls that result and, once it
 * completes, sets DialogResult to OK if the client reports Connected and Cancel otherwise. The
 * Cancel button asks the client to abort the attempt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
    public class WebModuleConnectingDialog : OkCancelDialog
    {
        private Classes.WebModuleClient client;
        private IAsyncResult asyncResult;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox webModuleIcon;
        private System.Windows.Forms.Label connectingLabel;
        private System.Windows.Forms.Timer checkTimer;
        private SyviNia.Controls.GelProgress gelProgress1;

        public WebModuleConnectingDialog(Classes.WebModuleClient client)
        {
            InitializeComponent();
            webModuleIcon.Image = Common.Icons.Toolbar.GetImage("ModuleWebModule");
            this.client = client;
            // Fills the designer's "{0}" placeholder, so server "srv01" gives "Connecting to
            // srv01...".
            connectingLabel.Text = String.Format(connectingLabel.Text, client.Server);
        }

        protected override void Restore()
        {
            base.Restore();
            // Kept for the timer to poll; the connection starts here, not in the constructor.
            asyncResult = client.AsyncConnect();
        }
        
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            client.AbortConnect();
        }

        private void checkTimer_Tick(object sender, EventArgs e)
        {
            if (asyncResult.IsCompleted)
            {
                // Setting DialogResult on a modal form closes it; a finished attempt that failed
                // or was aborted yields Cancel.
                DialogResult = client.Connected ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.webModuleIcon = new System.Windows.Forms.PictureBox();
            this.connectingLabel = new System.Windows.Forms.Label();
            this.checkTimer = new System.Windows.Forms.Timer(this.components);
            this.gelProgress1 = new SyviNia.Controls.GelProgress();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webModuleIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Visible = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 68);
            this.lowerPanel.Size = new System.Drawing.Size(434, 0);
            this.lowerPanel.Visible = false;
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.gelProgress1);
            this.clientPanel.Controls.Add(this.connectingLabel);
            this.clientPanel.Controls.Add(this.webModuleIcon);
            this.clientPanel.Size = new System.Drawing.Size(434, 68);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(258, 0);
            this.buttonsPanel.Size = new System.Drawing.Size(176, 0);
            // 
            // webModuleIcon
            // 
            this.webModuleIcon.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleWebModule;
            this.webModuleIcon.Location = new System.Drawing.Point(12, 12);
            this.webModuleIcon.Name = "webModuleIcon";
            this.webModuleIcon.Size = new System.Drawing.Size(22, 27);
            this.webModuleIcon.TabIndex = 0;
            this.webModuleIcon.TabStop = false;
            // 
            // connectingLabel
            // 
            this.connectingLabel.AutoSize = true;
            this.connectingLabel.Location = new System.Drawing.Point(40, 16);
            this.connectingLabel.Name = "connectingLabel";
            this.connectingLabel.Size = new System.Drawing.Size(105, 13);
            this.connectingLabel.TabIndex = 1;
            this.connectingLabel.Text = "Connecting to {0}...";
            // 
            // checkTimer
            // 
            this.checkTimer.Enabled = true;
            this.checkTimer.Interval = 250;
            this.checkTimer.Tick += new System.EventHandler(this.checkTimer_Tick);
            // 
            // gelProgress1
            // 
            this.gelProgress1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gelProgress1.Location = new System.Drawing.Point(40, 40);
            this.gelProgress1.Marquee = true;
            this.gelProgress1.Name = "gelProgress1";
            this.gelProgress1.Size = new System.Drawing.Size(376, 17);
            this.gelProgress1.TabIndex = 2;
            // 
            // WebModuleConnectingDialog
            // 
            this.ClientSize = new System.Drawing.Size(434, 68);
            this.Name = "WebModuleConnectingDialog";
            this.Text = "Connecting to Web Module...";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webModuleIcon)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
