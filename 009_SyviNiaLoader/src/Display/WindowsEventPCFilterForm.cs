/*
 * A dialog for editing an event import filter made of an optional start date and an optional list
 * of log names. The constructor copies the caller's values into fields. Restore pushes those
 * fields into the controls, and Commit reads the controls back into the fields, which DateFilter
 * and GetLogs then expose. The log list is shown through a virtual view. That view asks for each
 * row's text through NeedData, so its Count must be reset after every change to selectedLogs. New
 * names come from a WindowsEventPCLogDialog built with the stored servers and credentials.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Controls;
using SyviNia.Common.Display;
using SyviNia.Loader.Inputs.Display;
using SyviNia.Common;

namespace SyviNia.Loader.Display
{
    public class WindowsEventPCFilterForm : OkCancelDialog
    {
        /// <summary>
        /// DateTime.MinValue is the marker for no date filter, both on input and in DateFilter.
        /// </summary>
        private DateTime date = DateTime.MinValue;
        /// <summary>
        /// The dialog's own list: the constructor copies the caller's logs into it with AddRange,
        /// so edits do not reach the caller's list object.
        /// </summary>
        private List<string> selectedLogs = new List<string>();

        /// <summary>
        /// Kept only to be handed on to WindowsEventPCLogDialog when the Add button is clicked.
        /// </summary>
        private List<string> servers;
        private string domain;
        private string username;
        private string password;

        public WindowsEventPCFilterForm(DateTime date, List<string> servers, List<string> logs, string domain, string user, string pass)
        {
            InitializeComponent();

            this.date = date;
            this.servers = servers;
            this.selectedLogs.AddRange(logs);
            this.domain = domain;
            this.username = user;
            this.password = pass;

            // The toolbar items are looked up by name, and these images replace the ones the
            // designer loaded from resources.
            this.spyBar.Items["addToolStripButton"].Image = SyviNia.Common.Icons.Toolbar.GetImage("GreenPlus");
            this.spyBar.Items["removeToolStripButton"].Image = SyviNia.Common.Icons.Toolbar.GetImage("Delete");
        }

        public DateTime DateFilter
        {
            get
            {
                return date;
            }
        }

        /// <summary>
        /// Returns the live internal list, not a copy, so later edits in this dialog show through
        /// it.
        /// </summary>
        public List<string> GetLogs
        {
            get
            {
                return selectedLogs;
            }
        }

        protected override void Restore()
        {
            dateFilterCheckBox.Checked = (date != DateTime.MinValue);

            if (dateFilterCheckBox.Checked)
            {
                dateFilterPicker.Value = date;
            }
            else
            {
                dateFilterPicker.Enabled = false;
            }

            // The checkbox state is decided before the defaults below are added. An empty input
            // list therefore still leaves the box unchecked.
            eventLogFilterCheckBox.Checked = (selectedLogs.Count > 0);
            eventLogGroupBox.Enabled = eventLogFilterCheckBox.Checked;

            // With no logs given, Application, Security and System are only offered in the view.
            // If the box stays unchecked, Commit clears them again.
            if (selectedLogs.Count == 0)
            {
                selectedLogs.Add("Application");
                selectedLogs.Add("Security");
                selectedLogs.Add("System");
            }

            // The view holds no data of its own. Setting Count makes it ask for rows 0 to Count-1
            // through customView_NeedData.
            this.customView.Count = selectedLogs.Count;
        }

        protected override void Commit()
        {
            base.Commit();

            if (dateFilterCheckBox.Checked)
            {
                date = dateFilterPicker.Value;
            }
            else
            {
                date = DateTime.MinValue;
            }

            // When the box is unchecked, the list is emptied, and that is what reports that no log
            // filter applies. A checked box keeps the list even if it is empty.
            if (!eventLogFilterCheckBox.Checked)
            {
                selectedLogs.Clear();
            }
        }

        private void dateFilterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            dateFilterPicker.Enabled = dateFilterCheckBox.Checked;
        }

        private void eventLogFilterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            eventLogGroupBox.Enabled = eventLogFilterCheckBox.Checked;
        }

        private void customView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            // e.Index is a row between 0 and Count-1, which is valid only while Count matches
            // selectedLogs.Count.
            e.Item[0] = selectedLogs[e.Index];
        }

        private void addToolStripButton_Click(object sender, EventArgs e)
        {
            WindowsEventPCLogDialog d = new WindowsEventPCLogDialog(servers, domain, username, password);
            if (d.Execute())
            {
                // Duplicates are skipped with the list's default, case-sensitive string
                // comparison. For example, [Application, System] plus [System, Setup] gives
                // [Application, System, Setup], so Count becomes 3.
                foreach (string s in d.Logs)
                {
                    if (!selectedLogs.Contains(s))
                    {
                        selectedLogs.Add(s);
                    }
                }

                this.customView.Count = selectedLogs.Count;
                this.removeToolStripButton.Enabled = (selectedLogs.Count > 0 && (this.customView.SelectedIndex != -1));
            }
        }

        private void removeToolStripButton_Click(object sender, EventArgs e)
        {
            if (this.customView.SelectedIndex != -1)
            {
                // The view's selected row index is used directly as the list index, because rows
                // map one-to-one to list entries.
                selectedLogs.RemoveAt(this.customView.SelectedIndex);
                this.customView.Count = selectedLogs.Count;
            }
        }

        private void customView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            removeToolStripButton.Enabled = (this.customView.SelectedIndex != -1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        private IContainer components;

        private DateTimePicker dateFilterPicker;
        private CheckBox eventLogFilterCheckBox;
        private CheckBox dateFilterCheckBox;
        private GroupBox eventLogGroupBox;
        private Label infoLabel;
        private Label label1;
        private SyviNia.Controls.BorderPanel eventLogPanel;
        private SyviNia.Controls.View customView;
        private ViewColumn viewColumn;
        private SyviNia.Controls.SpyBar spyBar;
        private ToolStripButton addToolStripButton;
        private ToolStripButton removeToolStripButton;

        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowsEventPCFilterForm));
            this.dateFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.eventLogFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.dateFilterPicker = new System.Windows.Forms.DateTimePicker();
            this.eventLogGroupBox = new System.Windows.Forms.GroupBox();
            this.eventLogPanel = new SyviNia.Controls.BorderPanel();
            this.customView = new SyviNia.Controls.View();
            this.viewColumn = new SyviNia.Controls.ViewColumn();
            this.spyBar = new SyviNia.Controls.SpyBar();
            this.addToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.infoLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.eventLogGroupBox.SuspendLayout();
            this.eventLogPanel.SuspendLayout();
            this.spyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 315);
            this.lowerPanel.Size = new System.Drawing.Size(422, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Controls.Add(this.infoLabel);
            this.clientPanel.Controls.Add(this.eventLogGroupBox);
            this.clientPanel.Controls.Add(this.dateFilterPicker);
            this.clientPanel.Controls.Add(this.eventLogFilterCheckBox);
            this.clientPanel.Controls.Add(this.dateFilterCheckBox);
            this.clientPanel.Size = new System.Drawing.Size(422, 315);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(246, 0);
            // 
            // dateFilterCheckBox
            // 
            this.dateFilterCheckBox.AutoSize = true;
            this.dateFilterCheckBox.Location = new System.Drawing.Point(12, 39);
            this.dateFilterCheckBox.Name = "dateFilterCheckBox";
            this.dateFilterCheckBox.Size = new System.Drawing.Size(119, 17);
            this.dateFilterCheckBox.TabIndex = 0;
            this.dateFilterCheckBox.Text = "Import events from";
            this.dateFilterCheckBox.UseVisualStyleBackColor = true;
            this.dateFilterCheckBox.CheckedChanged += new System.EventHandler(this.dateFilterCheckBox_CheckedChanged);
            // 
            // eventLogFilterCheckBox
            // 
            this.eventLogFilterCheckBox.AutoSize = true;
            this.eventLogFilterCheckBox.Location = new System.Drawing.Point(12, 62);
            this.eventLogFilterCheckBox.Name = "eventLogFilterCheckBox";
            this.eventLogFilterCheckBox.Size = new System.Drawing.Size(108, 17);
            this.eventLogFilterCheckBox.TabIndex = 1;
            this.eventLogFilterCheckBox.Text = "Select event logs";
            this.eventLogFilterCheckBox.UseVisualStyleBackColor = true;
            this.eventLogFilterCheckBox.CheckedChanged += new System.EventHandler(this.eventLogFilterCheckBox_CheckedChanged);
            // 
            // dateFilterPicker
            // 
            this.dateFilterPicker.Location = new System.Drawing.Point(136, 37);
            this.dateFilterPicker.Name = "dateFilterPicker";
            this.dateFilterPicker.Size = new System.Drawing.Size(200, 20);
            this.dateFilterPicker.TabIndex = 2;
            // 
            // eventLogGroupBox
            // 
            this.eventLogGroupBox.Controls.Add(this.eventLogPanel);
            this.eventLogGroupBox.Location = new System.Drawing.Point(30, 85);
            this.eventLogGroupBox.Name = "eventLogGroupBox";
            this.eventLogGroupBox.Size = new System.Drawing.Size(378, 219);
            this.eventLogGroupBox.TabIndex = 4;
            this.eventLogGroupBox.TabStop = false;
            this.eventLogGroupBox.Text = "Event Logs";
            // 
            // eventLogPanel
            // 
            this.eventLogPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.eventLogPanel.Controls.Add(this.customView);
            this.eventLogPanel.Controls.Add(this.spyBar);
            this.eventLogPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventLogPanel.Location = new System.Drawing.Point(3, 16);
            this.eventLogPanel.Name = "eventLogPanel";
            this.eventLogPanel.Padding = new System.Windows.Forms.Padding(1);
            this.eventLogPanel.Size = new System.Drawing.Size(372, 200);
            this.eventLogPanel.TabIndex = 8;
            // 
            // customView
            // 
            this.customView.BackColor = System.Drawing.SystemColors.Window;
            this.customView.Columns.Add(this.viewColumn);
            this.customView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customView.FooterHeight = 0;
            this.customView.HeaderHeight = 0;
            this.customView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.customView.Location = new System.Drawing.Point(1, 26);
            this.customView.Name = "customView";
            this.customView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.customView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.customView.SelectedIndex = -1;
            this.customView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.customView.ShowFooter = false;
            this.customView.ShowHeader = false;
            this.customView.Size = new System.Drawing.Size(370, 173);
            this.customView.TabIndex = 1;
            this.customView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.customView_NeedData);
            this.customView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.customView_SelectionChanged);
            // 
            // viewColumn
            // 
            this.viewColumn.FillWidth = true;
            this.viewColumn.ID = "ViewColumn";
            this.viewColumn.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn.TextFormat = stringFormat1;
            this.viewColumn.Width = 367;
            // 
            // spyBar
            // 
            this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripButton,
            this.removeToolStripButton});
            this.spyBar.Location = new System.Drawing.Point(1, 1);
            this.spyBar.Name = "spyBar";
            this.spyBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.spyBar.Size = new System.Drawing.Size(370, 25);
            this.spyBar.TabIndex = 0;
            this.spyBar.Text = "spyBar1";
            // 
            // addToolStripButton
            // 
            this.addToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("addToolStripButton.Image")));
            this.addToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addToolStripButton.Name = "addToolStripButton";
            this.addToolStripButton.Size = new System.Drawing.Size(49, 22);
            this.addToolStripButton.Text = "Add";
            this.addToolStripButton.Click += new System.EventHandler(this.addToolStripButton_Click);
            // 
            // removeToolStripButton
            // 
            this.removeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripButton.Image")));
            this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeToolStripButton.Name = "removeToolStripButton";
            this.removeToolStripButton.Size = new System.Drawing.Size(60, 22);
            this.removeToolStripButton.Text = "Delete";
            this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(10, 9);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(380, 13);
            this.infoLabel.TabIndex = 6;
            this.infoLabel.Text = "Select from the options below to specify the event logs to be retrieved.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(344, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "(inclusive)";
            // 
            // WindowsEventPCFilterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 355);
            this.Name = "WindowsEventPCFilterForm";
            this.Text = "Event Log Filter";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.eventLogGroupBox.ResumeLayout(false);
            this.eventLogPanel.ResumeLayout(false);
            this.eventLogPanel.PerformLayout();
            this.spyBar.ResumeLayout(false);
            this.spyBar.PerformLayout();
            this.ResumeLayout(false);
            
        }
        
        #endregion
        
    }
}
