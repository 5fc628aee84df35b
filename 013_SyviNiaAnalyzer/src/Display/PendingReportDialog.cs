/*
 * Shows a sorted list of pending report file paths and lets the user upload or delete them one at
 * a time or all at once. The list is the only store of paths. The view holds only a row count and
 * asks for each row's text through NeedData by index, so row order follows the list order. Uploads
 * are handed to a task run by the task manager, and deletes remove the files from disk. Every
 * action ends with Refresh, which resets the row count and turns the toolbar buttons on or off.
 */
#region --- Using Directives ---

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;

#endregion --- Using Directives ---

namespace SyviNia.Analyzer.Display
{
	#region --- Class PendingReportDialog ---

	public class PendingReportDialog : OkCancelDialog
	{
        #region --- Fields ---

        /// <summary>
        /// Full paths backing the view; row i of the view is the entry at index i here.
        /// </summary>
        List<string> PendingReports = new List<string>();
        WebModuleClient Client;

        #endregion --- Fields ---

		#region --- Constructors ---

		public PendingReportDialog(WebModuleClient client, string []reports)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            Client = client;
            PendingReports.AddRange(reports);
            // Sorted once, so the view's row indices and the indices used by the handlers refer to
            // the same order.
            PendingReports.Sort();
            
            this.Refresh();
        }

		#endregion --- Constructors ---

		#region --- Methods ---

        public override void Refresh()
        {
            // The count is set before base.Refresh so that the repaint asks NeedData for exactly
            // the rows that now exist.
            this.generatedReportsView.Count = this.PendingReports.Count;
            base.Refresh();

            // The whole-list buttons depend on the row count, and the single-item buttons depend
            // on the selection count; for example, with 3 rows and nothing selected, only Publish
            // All and Delete All are enabled.
            this.spyBar.Items["DeleteAll"].Enabled = this.generatedReportsView.Count > 0;
            this.spyBar.Items["PublishAll"].Enabled = this.generatedReportsView.Count > 0;

            this.spyBar.Items["Delete"].Enabled = this.generatedReportsView.Selected.Count > 0;
            this.spyBar.Items["Publish"].Enabled = this.generatedReportsView.Selected.Count > 0;
        }

		#endregion --- Methods ---

        #region --- Event Handlers ---

        private void generatedReportsView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            // Only the file name is shown; the full path stays in the list.
            e.Item[0] = Path.GetFileName(PendingReports[e.Index]);
            e.Item.Image = Common.Icons.Toolbar["Zip"];
        }

        private void publishAllToolStripButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Upload all pending reports now?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // ToArray gives the task its own array, so clearing the list below does not empty
                // what the task received.
                WebModulePublishPendingReportsTask task = new WebModulePublishPendingReportsTask(this.PendingReports.ToArray(), this.Client);
                Analyzer.TaskManager.Run(task);
                // The list is emptied once the task is started; the report files on disk are left
                // alone here.
                this.PendingReports.Clear();
            }

            // This runs on both Yes and No so the toolbar state matches the list.
            this.Refresh();
        }

        private void PublishStripButton_Click(object sender, EventArgs e)
        {
            // The selected row index maps straight to a list index because rows are produced from
            // this list by index.
            string file = this.PendingReports[this.generatedReportsView.SelectedIndex];
            if (MessageBox.Show("Upload " + Path.GetFileName(file) + " now?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                WebModulePublishPendingReportsTask task = new WebModulePublishPendingReportsTask(new string[] { file }, this.Client);
                Analyzer.TaskManager.Run(task);
                this.PendingReports.Remove(file);
            }

            this.Refresh();
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            string file = this.PendingReports[this.generatedReportsView.SelectedIndex];
            if (MessageBox.Show("Delete " + System.IO.Path.GetFileName(file) + "?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The entry leaves the list even if the file is already gone; the notice appears
                // only when a file was actually deleted.
                this.PendingReports.Remove(file);
                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                    MessageBox.Show("Pending report, " + Path.GetFileName(file) + " deleted.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            this.Refresh();
        }

        private void deleteAllToolStripButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Delete all pending reports?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) 
            {
                // Files are deleted inside the loop and the list is cleared after it, because
                // changing the list during the foreach would throw.
                foreach (string file in this.PendingReports)
                    if (System.IO.File.Exists(file))
                        System.IO.File.Delete(file);
                        
                this.PendingReports.Clear();
                MessageBox.Show("All pending reports have been deleted.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.Refresh();
        }

        /// <summary>
        /// Re-runs Refresh so that Publish and Delete follow the current selection.
        /// </summary>
        private void generatedReportsView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            this.Refresh();
        }
		#endregion --- Event Handlers ---

		#region --- Implementation ---

		#region --- Dispose ---

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion --- Dispose ---

		#region --- Component Designer generated code ---
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            this.viewPanel = new SyviNia.Controls.BorderPanel();
            this.generatedReportsView = new SyviNia.Controls.View();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.spyBar = new SyviNia.Controls.SpyBar();
            this.PublishAll = new System.Windows.Forms.ToolStripButton();
            this.Publish = new System.Windows.Forms.ToolStripButton();
            this.Delete = new System.Windows.Forms.ToolStripButton();
            this.DeleteAll = new System.Windows.Forms.ToolStripButton();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.viewPanel.SuspendLayout();
            this.spyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Visible = false;
            // 
            // lowerPanel
            // 
            this.lowerPanel.Size = new System.Drawing.Size(519, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.viewPanel);
            this.clientPanel.Size = new System.Drawing.Size(519, 310);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(431, 0);
            this.buttonsPanel.Size = new System.Drawing.Size(88, 40);
            // 
            // viewPanel
            // 
            this.viewPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.viewPanel.Controls.Add(this.generatedReportsView);
            this.viewPanel.Controls.Add(this.spyBar);
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewPanel.Location = new System.Drawing.Point(0, 0);
            this.viewPanel.Name = "viewPanel";
            this.viewPanel.Padding = new System.Windows.Forms.Padding(1);
            this.viewPanel.Size = new System.Drawing.Size(519, 310);
            this.viewPanel.TabIndex = 9;
            // 
            // generatedReportsView
            // 
            this.generatedReportsView.BackColor = System.Drawing.SystemColors.Window;
            this.generatedReportsView.Columns.Add(this.viewColumn1);
            this.generatedReportsView.Cursor = System.Windows.Forms.Cursors.Default;
            this.generatedReportsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generatedReportsView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.generatedReportsView.Location = new System.Drawing.Point(1, 26);
            this.generatedReportsView.MultiSelect = true;
            this.generatedReportsView.Name = "generatedReportsView";
            this.generatedReportsView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.generatedReportsView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.generatedReportsView.SelectedIndex = -1;
            this.generatedReportsView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.generatedReportsView.ShowBorder = false;
            this.generatedReportsView.Size = new System.Drawing.Size(517, 283);
            this.generatedReportsView.SortColumn = 0;
            this.generatedReportsView.SortDirection = 1;
            this.generatedReportsView.TabIndex = 8;
            this.generatedReportsView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.generatedReportsView_SelectionChanged);
            this.generatedReportsView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.generatedReportsView_NeedData);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Name";
            this.viewColumn1.Text = "Name";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat1;
            this.viewColumn1.Width = 516;
            // 
            // spyBar
            // 
            this.spyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PublishAll,
            this.Publish,
            this.Delete,
            this.DeleteAll});
            this.spyBar.Location = new System.Drawing.Point(1, 1);
            this.spyBar.Name = "spyBar";
            this.spyBar.Size = new System.Drawing.Size(517, 25);
            this.spyBar.TabIndex = 8;
            this.spyBar.Text = "spyBar1";
            // 
            // PublishAll
            // 
            this.PublishAll.Image = global::SyviNia.Analyzer.Properties.Resources.ReportPublish;
            this.PublishAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PublishAll.Name = "PublishAll";
            this.PublishAll.Size = new System.Drawing.Size(83, 22);
            this.PublishAll.Text = "Publish All";
            this.PublishAll.Click += new System.EventHandler(this.publishAllToolStripButton_Click);
            // 
            // Publish
            // 
            this.Publish.Image = global::SyviNia.Analyzer.Properties.Resources.ReportPublish;
            this.Publish.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Publish.Name = "Publish";
            this.Publish.Size = new System.Drawing.Size(66, 22);
            this.Publish.Text = "Publish";
            this.Publish.Click += new System.EventHandler(this.PublishStripButton_Click);
            // 
            // Delete
            // 
            this.Delete.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Delete.Name = "Delete";
            this.Delete.Size = new System.Drawing.Size(60, 22);
            this.Delete.Text = "Delete";
            this.Delete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // DeleteAll
            // 
            this.DeleteAll.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.DeleteAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DeleteAll.Name = "DeleteAll";
            this.DeleteAll.Size = new System.Drawing.Size(77, 22);
            this.DeleteAll.Text = "Delete All";
            this.DeleteAll.Click += new System.EventHandler(this.deleteAllToolStripButton_Click);
            // 
            // PendingReportDialog
            // 
            this.ClientSize = new System.Drawing.Size(519, 350);
            this.Name = "PendingReportDialog";
            this.Text = "Reports Awaiting Publishing";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.viewPanel.ResumeLayout(false);
            this.viewPanel.PerformLayout();
            this.spyBar.ResumeLayout(false);
            this.spyBar.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion --- Component Designer generated code ---

		#endregion --- Implementation ---

        #region private variables

        private IContainer components;
        private BorderPanel viewPanel;
        internal SyviNia.Controls.View generatedReportsView;
        private ViewColumn viewColumn1;
        private SyviNia.Controls.SpyBar spyBar;
        private ToolStripButton Publish;
        private ToolStripButton Delete;
        private ToolStripButton PublishAll;
        private ToolStripButton DeleteAll;

        #endregion
	}

	#endregion --- Class PendingReportDialog ---
}
