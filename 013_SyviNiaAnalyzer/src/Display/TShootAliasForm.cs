/*
 * Shows a list of alias problems in a virtual view that pulls each row's text by index through
 * NeedData, so after any change to the list the view's Count is set again. The list is handed in
 * through ProblemList before the form is shown. From the toolbar the user can resolve the selected
 * problem in a TShootAliasResolveForm, ignore it by clearing its Enabled flag, re-sort the list or
 * export it to a text file. Resolving can remove problems from this same list, so the count and
 * footer are refreshed after the resolve dialog reports success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Library;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Analyzer.Display
{
    public class TShootAliasForm : SyviNia.Common.Display.OkCancelDialog
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared with TShootAliasResolveForm through ProblemList. Rows are addressed by index, so
        /// problemView.Count is set again after each sort or removal.
        /// </summary>
        private List<ProblemAlias> problemList = new List<ProblemAlias>();

        private SyviNia.Controls.View problemView;

        private SyviNia.Controls.BorderPanel borderPanel;
        private SyviNia.Controls.SpyBar spyBar;
        private ToolStripButton resolveToolStripButton;
        private ToolStripButton ignoreToolStripButton;
        private SyviNia.Controls.ViewColumn viewColumn;
        private ToolStripComboBox sortComboBox;
        private ToolStripLabel sortLabel;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton exportToolStripButton;
        private SaveFileDialog saveFileDialog;

        public TShootAliasForm()
        {
            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            UpdateFooter();

            // Resolve and Ignore need a selected row. Export only needs at least one problem.
            resolveToolStripButton.Enabled = (problemList.Count > 0 && problemView.SelectedIndex != -1);
            ignoreToolStripButton.Enabled = resolveToolStripButton.Enabled;
            exportToolStripButton.Enabled = (problemList.Count > 0);

            // Selecting "Alias" moves the combo off its unselected index, which raises
            // sortComboBox_SelectedIndexChanged; that handler sorts by alias and sets the view
            // count.
            sortComboBox.SelectedItem = "Alias";
            problemList.Sort(CompareAlias);
        }

        private void resolveToolStripButton_Click(object sender, EventArgs e)
        {
            //specific reasons why there is a conflict
                //exact - only one group is allowed to match the entry
                    //- any group can match the subnet
                //partial - one entry is worthless
                    //e.g. if 11.0.0.0/8 is in Alias Groups 2, 3 and 4 and appears in all three
                    //     it means that the subnet is completely worthless as it will only ever match alias group 2
                    //     therefore remove it from the higher alias groups
                //superfluous - same as above, but when the entries are identical

            TShootAliasResolveForm resolveForm = new TShootAliasResolveForm(this, problemList[problemView.SelectedIndex], problemView.SelectedIndex);
            // When Execute reports true, the dialog may have disabled this problem or removed
            // several problems from problemList, so the row count and footer are set again.
            if (resolveForm.Execute())
            {
                problemView.Count = problemList.Count;
                UpdateFooter();
            }
        }

        private void UpdateFooter()
        {
            // The total counts every problem in the list, including ignored ones, because ignoring
            // only clears Enabled.
            viewColumn.Footer = "Total: " + problemList.Count.ToString();
        }

        /// <summary>
        /// The resolve dialog reads entries by index and removes them through this property, so
        /// both forms work on one list object.
        /// </summary>
        public List<ProblemAlias> ProblemList
        {
            get { return problemList; }
            set { problemList = value; }
        }

        private void ignoreToolStripButton_Click(object sender, EventArgs e)
        {
            // This is only reachable with a selected row, because the button is disabled while
            // SelectedIndex is -1. The problem stays in the list and is drawn grayed by
            // problemView_NeedData.
            problemList[problemView.SelectedIndex].Enabled = false;
            problemView.Count = problemList.Count;

            // Moves the selection down one row so the next problem can be handled. At the last row
            // the selection stays where it is.
            if (problemView.SelectedIndex != problemView.Count - 1) //i.e. this isn't the last item in the list
                problemView.SelectedIndex++;
        }

        private void problemView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
        {
            // Both branches stripe the row and show the description. A disabled (ignored) problem
            // differs only in its light gray text.
            if (problemList[e.Index].Enabled)
            {
                ((SyviNia.Controls.View) sender).Stripe(e, Colors.Stripe);
                e.Item[0] = problemList[e.Index].Description;
            }
            else
            {
                //the problem is disabled
                ((SyviNia.Controls.View) sender).Stripe(e, Colors.Stripe).ForeColor = Color.LightGray;
                e.Item[0] = problemList[e.Index].Description;
            }
            
        }

        private void problemView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
        {
            resolveToolStripButton.Enabled = (problemView.SelectedIndex != -1);
            ignoreToolStripButton.Enabled = resolveToolStripButton.Enabled;
        }

        private void problemView_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts like the Resolve button, but only with a row selected, because
            // the handler indexes problemList with SelectedIndex.
            if (problemView.SelectedIndex != -1)
            {
                resolveToolStripButton_Click(sender, EventArgs.Empty);
            }
        }

        private void sortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (sortComboBox.SelectedItem.ToString())
            {
                case "Alias":
                    problemList.Sort(CompareAlias);
                    break;
                case "Group 1":
                    problemList.Sort(CompareGroup1);
                    break;
                case "Group 2":
                    problemList.Sort(CompareGroup2);
                    break;
                case "Entry 1":
                    problemList.Sort(CompareEntry1);
                    break;
                case "Entry 2":
                    problemList.Sort(CompareEntry2);
                    break;
            }

            // Count is set again after each reorder, the same way other list changes are passed to
            // the view.
            problemView.Count = problemList.Count;
        }

        private static int CompareEntry2(ProblemAlias a, ProblemAlias b)
        {
            // Entry2 is the last key in every chain, so two problems with equal Entry2 compare
            // equal here.
            return string.Compare(a.Entry2, b.Entry2);
        }

        private static int CompareEntry1(ProblemAlias a, ProblemAlias b)
        {
            int order = string.Compare(a.Entry1, b.Entry1);
            // Ties on Entry1 fall through to Group2 and then to Entry2.
            if (order == 0)
                return CompareGroup2(a, b);
            else
                return order;
        }

        private static int CompareGroup1(ProblemAlias a, ProblemAlias b)
        {
            // The sign of the difference gives the order. For example, Group1 3 against 5 gives
            // -2, so the first problem sorts earlier. Ties go on to Entry1.
            int order = a.Group1 - b.Group1;
            if (order == 0)
                return CompareEntry1(a, b);
            else
                return order;
        }

        private static int CompareGroup2(ProblemAlias a, ProblemAlias b)
        {
            int order = a.Group2 - b.Group2;
            if(order == 0)
                return CompareEntry2(a, b);
            else
                return order;
        }

        private static int CompareAlias(ProblemAlias a, ProblemAlias b)
        {
            // This is the full chain for the default sort: Alias, then Group1, Entry1, Group2 and
            // Entry2.
            int order = a.Alias - b.Alias;
            if (order == 0)
                return CompareGroup1(a, b);
            else
                return order;
        }

        private void exportToolStripButton_Click(object sender, EventArgs e)
        {
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DialogResult result = saveFileDialog.ShowDialog();

            // A cancelled dialog or an empty file name writes nothing.
            if (result == DialogResult.OK && !string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                // A StreamWriter opened with only a path replaces any existing file. Each
                // description goes on its own line, in the current sort order, and ignored
                // problems are included.
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(saveFileDialog.FileName))
                {
                    foreach(ProblemAlias alias in problemList)
                    {
                        file.WriteLine(alias.Description);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Besides layout, this hides the inherited OK button, relabels Cancel as Close and wires
        /// the view and toolbar handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            this.problemView = new SyviNia.Controls.View();
            this.viewColumn = new SyviNia.Controls.ViewColumn();
            this.borderPanel = new SyviNia.Controls.BorderPanel();
            this.spyBar = new SyviNia.Controls.SpyBar();
            this.resolveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ignoreToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sortComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.sortLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.borderPanel.SuspendLayout();
            this.spyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Visible = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Text = "&Close";
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 270);
            this.lowerPanel.Size = new System.Drawing.Size(747, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.borderPanel);
            this.clientPanel.Size = new System.Drawing.Size(747, 270);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(571, 0);
            // 
            // problemView
            // 
            this.problemView.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.problemView.BackColor = System.Drawing.SystemColors.Window;
            this.problemView.Columns.Add(this.viewColumn);
            this.problemView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.problemView.Location = new System.Drawing.Point(0, 26);
            this.problemView.Name = "problemView";
            this.problemView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.problemView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.problemView.SelectedIndex = -1;
            this.problemView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.problemView.ShowSortHighlight = false;
            this.problemView.Size = new System.Drawing.Size(723, 232);
            this.problemView.TabIndex = 0;
            this.problemView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.problemView_SelectionChanged);
            this.problemView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.problemView_NeedData);
            this.problemView.DoubleClick += new System.EventHandler(this.problemView_DoubleClick);
            // 
            // viewColumn
            // 
            this.viewColumn.FillWidth = true;
            this.viewColumn.Footer = "Total:";
            this.viewColumn.ID = "Problem";
            this.viewColumn.Text = "Problem";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn.TextFormat = stringFormat1;
            this.viewColumn.Width = 720;
            // 
            // borderPanel
            // 
            this.borderPanel.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.borderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel.Controls.Add(this.spyBar);
            this.borderPanel.Controls.Add(this.problemView);
            this.borderPanel.Location = new System.Drawing.Point(12, 12);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel.Size = new System.Drawing.Size(723, 258);
            this.borderPanel.TabIndex = 1;
            // 
            // spyBar
            // 
            this.spyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resolveToolStripButton,
            this.ignoreToolStripButton,
            this.sortComboBox,
            this.sortLabel,
            this.toolStripSeparator1,
            this.exportToolStripButton});
            this.spyBar.Location = new System.Drawing.Point(1, 1);
            this.spyBar.Name = "spyBar";
            this.spyBar.Size = new System.Drawing.Size(721, 25);
            this.spyBar.TabIndex = 1;
            this.spyBar.Text = "spyBar1";
            // 
            // resolveToolStripButton
            // 
            this.resolveToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.Tick;
            this.resolveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resolveToolStripButton.Name = "resolveToolStripButton";
            this.resolveToolStripButton.Size = new System.Drawing.Size(67, 22);
            this.resolveToolStripButton.Text = "Resolve";
            this.resolveToolStripButton.Click += new System.EventHandler(this.resolveToolStripButton_Click);
            // 
            // ignoreToolStripButton
            // 
            this.ignoreToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.Cross;
            this.ignoreToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ignoreToolStripButton.Name = "ignoreToolStripButton";
            this.ignoreToolStripButton.Size = new System.Drawing.Size(61, 22);
            this.ignoreToolStripButton.Text = "Ignore";
            this.ignoreToolStripButton.Click += new System.EventHandler(this.ignoreToolStripButton_Click);
            // 
            // sortComboBox
            // 
            this.sortComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.sortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sortComboBox.Items.AddRange(new object[] {
            "Alias",
            "Entry 1",
            "Entry 2",
            "Group 1",
            "Group 2"});
            this.sortComboBox.Name = "sortComboBox";
            this.sortComboBox.Size = new System.Drawing.Size(121, 25);
            this.sortComboBox.SelectedIndexChanged += new System.EventHandler(this.sortComboBox_SelectedIndexChanged);
            // 
            // sortLabel
            // 
            this.sortLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.sortLabel.Name = "sortLabel";
            this.sortLabel.Size = new System.Drawing.Size(47, 22);
            this.sortLabel.Text = "Sort By:";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // exportToolStripButton
            // 
            this.exportToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.Export;
            this.exportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportToolStripButton.Name = "exportToolStripButton";
            this.exportToolStripButton.Size = new System.Drawing.Size(60, 22);
            this.exportToolStripButton.Text = "Export";
            this.exportToolStripButton.Click += new System.EventHandler(this.exportToolStripButton_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "txt";
            this.saveFileDialog.Filter = "Text File|*.txt|All Files|*.*";
            // 
            // TShootAliasForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 310);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "TShootAliasForm";
            this.Text = "Troubleshoot Aliases";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.borderPanel.ResumeLayout(false);
            this.borderPanel.PerformLayout();
            this.spyBar.ResumeLayout(false);
            this.spyBar.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
