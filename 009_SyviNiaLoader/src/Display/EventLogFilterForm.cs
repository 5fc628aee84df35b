/*
 * Shows a dialog that edits the event-log filter stored on an NtServer: an optional "import from"
 * date and an optional list of event log names. The constructor loads the current settings from
 * the NtServer into the controls through RestorePrevious, and Commit writes the controls back to
 * the same object when the dialog is accepted. Log names that match an entry in the fixed
 * checklist are shown as ticks there. Any other name goes into customList, which backs the Custom
 * Event Logs view and can also be filled through the CustomEventLog setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SyviNia.Common.Display;
using System.IO;
using SyviNia.Controls;
using SyviNia.Loader.Inputs;

namespace SyviNia.Loader.Display
{
    public class EventLogFilterForm : OkCancelDialog
    {
        /// <summary>
        /// The NtServer whose TimeGenerated and EventLogs are read when the dialog opens and
        /// overwritten in Commit; Inputs hands back this same object.
        /// </summary>
        NtServer inputs;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DateTimePicker dateFilterPicker;
        private System.Windows.Forms.CheckBox eventLogFilterCheckBox;
        private System.Windows.Forms.CheckBox dateFilterCheckBox;
        private System.Windows.Forms.GroupBox eventLogGroupBox;
        private System.Windows.Forms.GroupBox commonGroupBox;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox customGroupBox;
        private SyviNia.Controls.View customView;
        private SyviNia.Controls.SpyBar spyBar;
        private System.Windows.Forms.ToolStripButton addToolStripButton;
        private System.Windows.Forms.ToolStripButton removeToolStripButton;
        private SyviNia.Controls.BorderPanel borderPanel1;
        private System.Windows.Forms.CheckedListBox commonCheckListBox;
        private SyviNia.Controls.ViewColumn viewColumn;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the event log names that are not in the checklist. customView keeps only a row
        /// count and asks for each row's text through NeedData, so Count must be reset after every
        /// change to this list.
        /// </summary>
        List<string> customList = new List<string>();

        public EventLogFilterForm(NtServer inputs)
        {
            InitializeComponent();
            this.inputs = inputs;

            // Buttons are looked up by name in the toolbar, and the images set by the designer are
            // replaced with toolbar icons.
            spyBar.Items["addToolStripButton"].Image = SyviNia.Common.Icons.Toolbar.GetImage("GreenPlus");
            spyBar.Items["removeToolStripButton"].Image =  SyviNia.Common.Icons.Toolbar.GetImage("Delete");

            // Has to run after InitializeComponent, because the matching loop reads the checklist
            // items the designer adds.
            RestorePrevious();
        }

        public NtServer Inputs
        {
            get { return inputs; }
        }

        void RestorePrevious()
        {
            // DateTime.MinValue means no date filter. Commit writes it back when the box is
            // unchecked, so closing and reopening the dialog keeps that state.
            dateFilterCheckBox.Checked = (inputs.TimeGenerated != DateTime.MinValue);
            if (dateFilterCheckBox.Checked)
            {
                dateFilterPicker.Value = inputs.TimeGenerated;
            }
            else
            {
                dateFilterPicker.Enabled = false;
            }

            // An empty EventLogs list means the log filter is off. Commit leaves the list empty
            // when the box is unchecked, so this test restores the same state.
            eventLogFilterCheckBox.Checked = (inputs.EventLogs.Count > 0);

            if (eventLogFilterCheckBox.Checked)
            {
                foreach (string i in inputs.EventLogs)
                {
                    var f = false;
                    var text = "";
                    for (int j = 0; j < commonCheckListBox.Items.Count; j++)
                    {
                        // Stored short codes are turned into checklist text before comparing. For
                        // example "ODiag" becomes "Microsoft Office Diagnostics" and ticks that
                        // item, while a name such as "Setup" matches nothing and is added to
                        // customList.
                        switch (i)
                        {
                            case "ODiag":
                                text = "Microsoft Office Diagnostics";
                                break;
                            case "OSession":
                                text = "Microsoft Office Sessions";
                                break;
                            default:
                                text = i;
                                break;
                        }
                        if (text == commonCheckListBox.Items[j].ToString())
                        {
                            commonCheckListBox.SetItemChecked(j, true);
                            f = true;
                            break;
                        }
                    }

                    if (!f)
                    {
                        customList.Add(text);
                    }
                }

                // Setting Count makes the view ask for the rows of the restored custom names
                // through customView_NeedData.
                customView.Count = customList.Count;
                removeToolStripButton.Enabled = (customList.Count > 0) && (customView.SelectedIndex != -1);
            }
            else
            {
                removeToolStripButton.Enabled = (customList.Count > 0) && (customView.SelectedIndex != -1);
                eventLogGroupBox.Enabled = false;
            }
        }

        /// <summary>
        /// Runs base.Commit first, then replaces the filter settings on the NtServer with the state
        /// of the controls.
        /// </summary>
        protected override void Commit()
        {
            base.Commit();

            if (dateFilterCheckBox.Checked)
            {
                inputs.TimeGenerated = dateFilterPicker.Value;
            }
            else
            {
                inputs.TimeGenerated = DateTime.MinValue;
            }

            // The list is cleared and rebuilt each time, so unticked logs and removed custom names
            // do not remain from an earlier commit.
            inputs.EventLogs.Clear();
            if (eventLogFilterCheckBox.Checked)
            {
                foreach (string i in commonCheckListBox.CheckedItems)
                {
                    // Reverses the mapping in RestorePrevious. A ticked "Microsoft Office
                    // Sessions" is stored as "OSession", and other ticked items are stored under
                    // their display text.
                    switch (i)
                    {
                        case "Microsoft Office Diagnostics":
                            inputs.EventLogs.Add("ODiag");
                            break;
                        case "Microsoft Office Sessions":
                            inputs.EventLogs.Add("OSession");
                            break;
                        default:
                            inputs.EventLogs.Add(i);
                            break;
                    }
                }

                foreach (string i in customList)
                {
                    inputs.EventLogs.Add(i);
                }
            }
        }

        /// <summary>
        /// Write-only. Null or empty values are ignored, and there is no duplicate check, so the
        /// same name can be added twice.
        /// </summary>
        public string CustomEventLog
        {
            set
            {
                if(!string.IsNullOrEmpty(value))
                    customList.Add(value);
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
            // e.Index stays within customList because every change to the list is followed by
            // resetting customView.Count to the list's length.
            e.Item[0] = customList[e.Index];
        }

        private void addToolStripButton_Click(object sender, EventArgs e)
        {
            // The add form gets this dialog as its argument, and ShowDialog blocks until it
            // closes. Count is then resynced so any names added to customList in the meantime
            // appear in the view.
            EventLogAddCustomForm form = new EventLogAddCustomForm(this);
            form.ShowDialog();

            customView.Count = customList.Count;
            removeToolStripButton.Enabled = (customList.Count > 0) && (customView.SelectedIndex != -1);
        }

        private void removeToolStripButton_Click(object sender, EventArgs e)
        {
            if (customView.SelectedIndex != -1)
            {
                // The entry is removed before Count shrinks, so the view never asks NeedData for
                // an index past the end of the list.
                customList.RemoveAt(customView.SelectedIndex);
                customView.Count = customList.Count;
            }
        }

        private void customView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            // Removal needs a selected row, so the button follows the selection.
            removeToolStripButton.Enabled = (customView.SelectedIndex != -1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogFilterForm));
            this.dateFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.eventLogFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.dateFilterPicker = new System.Windows.Forms.DateTimePicker();
            this.eventLogGroupBox = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.commonGroupBox = new System.Windows.Forms.GroupBox();
            this.commonCheckListBox = new System.Windows.Forms.CheckedListBox();
            this.customGroupBox = new System.Windows.Forms.GroupBox();
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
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
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.commonGroupBox.SuspendLayout();
            this.customGroupBox.SuspendLayout();
            this.borderPanel1.SuspendLayout();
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
            this.eventLogFilterCheckBox.Size = new System.Drawing.Size(103, 17);
            this.eventLogFilterCheckBox.TabIndex = 1;
            this.eventLogFilterCheckBox.Text = "Filter event logs";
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
            this.eventLogGroupBox.Controls.Add(this.splitContainer1);
            this.eventLogGroupBox.Location = new System.Drawing.Point(30, 85);
            this.eventLogGroupBox.Name = "eventLogGroupBox";
            this.eventLogGroupBox.Size = new System.Drawing.Size(378, 219);
            this.eventLogGroupBox.TabIndex = 4;
            this.eventLogGroupBox.TabStop = false;
            this.eventLogGroupBox.Text = "Event Logs";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(3, 16);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.commonGroupBox);
            this.splitContainer1.Panel2.Controls.Add(this.customGroupBox);
            this.splitContainer1.Size = new System.Drawing.Size(372, 200);
            this.splitContainer1.SplitterDistance = 186;
            this.splitContainer1.SplitterWidth = 2;
            this.splitContainer1.TabIndex = 0;
            // 
            // commonGroupBox
            // 
            this.commonGroupBox.Controls.Add(this.commonCheckListBox);
            this.commonGroupBox.Location = new System.Drawing.Point(3, 3);
            this.commonGroupBox.Name = "commonGroupBox";
            this.commonGroupBox.Size = new System.Drawing.Size(168, 189);
            this.commonGroupBox.TabIndex = 0;
            this.commonGroupBox.TabStop = false;
            this.commonGroupBox.Text = "Common Event Logs";
            // 
            // commonCheckListBox
            // 
            this.commonCheckListBox.BackColor = System.Drawing.SystemColors.Control;
            this.commonCheckListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.commonCheckListBox.CheckOnClick = true;
            this.commonCheckListBox.FormattingEnabled = true;
            this.commonCheckListBox.Items.AddRange(new object[] {
            "Application",
            "DFS Replication",
            "Directory Service",
            "DNS Server",
            "File Replication Service",
            "Internet Explorer",
            "Microsoft Office Diagnostics",
            "Microsoft Office Sessions",
            "Security",
            "System",
            "Virtual Server"});
            this.commonCheckListBox.Location = new System.Drawing.Point(6, 19);
            this.commonCheckListBox.Name = "commonCheckListBox";
            this.commonCheckListBox.Size = new System.Drawing.Size(156, 165);
            this.commonCheckListBox.TabIndex = 7;
            // 
            // customGroupBox
            // 
            this.customGroupBox.Controls.Add(this.borderPanel1);
            this.customGroupBox.Location = new System.Drawing.Point(3, 3);
            this.customGroupBox.Name = "customGroupBox";
            this.customGroupBox.Size = new System.Drawing.Size(168, 203);
            this.customGroupBox.TabIndex = 0;
            this.customGroupBox.TabStop = false;
            this.customGroupBox.Text = "Custom Event Logs";
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Controls.Add(this.customView);
            this.borderPanel1.Controls.Add(this.spyBar);
            this.borderPanel1.Location = new System.Drawing.Point(5, 15);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel1.Size = new System.Drawing.Size(159, 182);
            this.borderPanel1.TabIndex = 7;
            // 
            // customView
            // 
            this.customView.BackColor = System.Drawing.SystemColors.Window;
            this.customView.Columns.Add(this.viewColumn);
            this.customView.FooterHeight = 0;
            this.customView.HeaderHeight = 0;
            this.customView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.customView.Location = new System.Drawing.Point(1, 22);
            this.customView.Name = "customView";
            this.customView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.customView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.customView.SelectedIndex = -1;
            this.customView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.customView.ShowFooter = false;
            this.customView.ShowHeader = false;
            this.customView.Size = new System.Drawing.Size(157, 160);
            this.customView.TabIndex = 1;
            this.customView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.customView_SelectionChanged);
            this.customView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.customView_NeedData);
            // 
            // viewColumn
            // 
            this.viewColumn.ID = "ViewColumn";
            this.viewColumn.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn.TextFormat = stringFormat1;
            // 
            // spyBar
            // 
            this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripButton,
            this.removeToolStripButton});
            this.spyBar.Location = new System.Drawing.Point(1, 1);
            this.spyBar.Name = "spyBar";
            this.spyBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.spyBar.Size = new System.Drawing.Size(157, 25);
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
            this.removeToolStripButton.Size = new System.Drawing.Size(70, 22);
            this.removeToolStripButton.Text = "Remove";
            this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(10, 9);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(380, 13);
            this.infoLabel.TabIndex = 6;
            this.infoLabel.Text = "Select from the filter options below to specify the event logs to be retrieved.";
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
            // EventLogFilterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 355);
            this.Name = "EventLogFilterForm";
            this.Text = "Event Log Filter";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.eventLogGroupBox.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.commonGroupBox.ResumeLayout(false);
            this.customGroupBox.ResumeLayout(false);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel1.PerformLayout();
            this.spyBar.ResumeLayout(false);
            this.spyBar.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
