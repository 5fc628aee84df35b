/*
 * Shows a caller-supplied list of profile problems and lets the user sort it, ignore or resolve
 * the selected entry, and export every description to a text file. The view stores no rows:
 * setting problemView.Count makes it ask for each row through NeedData, which reads problemList by
 * index. That is why every handler that reorders or shrinks the list resets Count afterwards.
 * Resolving passes the selected problem and its index to TShootProfileResolveForm, which edits the
 * profiles and removes entries from this same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyviNia.Common.Display;
using SyviNia.Controls;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Analyzer.Display {

	//This form will show the problems we find
	public class TShootProfileForm : OkCancelDialog {
		private IContainer components;
		private BorderPanel borderPanel;
		private SpyBar spyBar;
		private ToolStripButton resolveToolStripButton;
		private ToolStripButton ignoreToolStripButton;
		private ToolStripComboBox sortComboBox;
		private ToolStripLabel sortLabel;
		private SyviNia.Controls.View problemView;
		private ViewColumn viewColumn;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton exportToolStripButton;
		private SaveFileDialog saveFileDialog;

		//our list of problems
		private List<ProblemProfile> problemList = new List<ProblemProfile>();

		public TShootProfileForm() {
			InitializeComponent();
		}

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			
			UpdateFooter();
			// Resolve and Ignore need both a non-empty list and a selected row, while Export needs
			// only a non-empty list.
			resolveToolStripButton.Enabled = (problemList.Count > 0 && problemView.SelectedIndex != -1);
			ignoreToolStripButton.Enabled = resolveToolStripButton.Enabled;
			exportToolStripButton.Enabled = (problemList.Count > 0);
			
			sortComboBox.SelectedItem = "Problem Type";
			problemList.Sort(CompareProblems);
		}

		private void resolveToolStripButton_Click(object sender, EventArgs e) {
			// The resolve form may remove this problem and others from problemList, so after a
			// successful Execute the view is resized and the total refreshed.
			TShootProfileResolveForm resolveForm = new TShootProfileResolveForm(this, problemList[problemView.SelectedIndex], problemView.SelectedIndex);
			if (resolveForm.Execute()) {
				problemView.Count = problemList.Count;
				UpdateFooter();
			}
		}

		private void sortComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			switch (sortComboBox.SelectedItem.ToString()) {
			case "Problem Type": problemList.Sort(CompareProblems); break;
			case "Profile 1": problemList.Sort(CompareProfile1); break;
			case "Profile 2": problemList.Sort(CompareProfile2); break;
			case "Keyword 1": problemList.Sort(CompareKeyword1); break;
			case "Keyword 2": problemList.Sort(CompareKeyword2); break;
			}
			problemView.Count = problemList.Count;
		}

		//compare functions, used for sorting
		private int CompareProblems(ProblemProfile a, ProblemProfile b) {
			// Each comparer breaks ties by falling through to the next field in the chain: type,
			// Profile1, Keyword1, Profile2, Keyword2. For example, two problems of the same type
			// with Profile1 values 2 and 5 give 2 - 5 = -3, so the first one sorts ahead.
			int c = (int)a.ProblemType - (int)b.ProblemType;
			if (c == 0) return CompareProfile1(a, b);
			return c;
		}

		private int CompareProfile1(ProblemProfile a, ProblemProfile b) {
			int c = a.Profile1 - b.Profile1;
			if (c == 0) return CompareKeyword1(a, b);
			return c;
		}

		private int CompareKeyword1(ProblemProfile a, ProblemProfile b) {
			int c = String.Compare(a.Keyword1, b.Keyword1);
			if (c == 0) return CompareProfile2(a, b);
			return c;
		}

		private int CompareProfile2(ProblemProfile a, ProblemProfile b) {
			int c = a.Profile2 - b.Profile2;
			if (c == 0) return CompareKeyword2(a, b);
			return c;
		}

		private int CompareKeyword2(ProblemProfile a, ProblemProfile b) {
			return String.Compare(a.Keyword2, b.Keyword2);
		}

		private void ignoreToolStripButton_Click(object sender, EventArgs e) {
			// Ignoring only clears Enabled, so the entry stays in the list, still counts in the
			// footer and is drawn in light grey by NeedData. The selection then moves to the next
			// row unless it is already on the last one.
			problemList[problemView.SelectedIndex].Enabled = false;
			problemView.Count = problemList.Count;
			if (problemView.SelectedIndex != problemView.Count - 1) problemView.SelectedIndex++;
		}

		private void problemView_NeedData(object sender, ViewNeedDataEventArgs e) {
			if (problemList[e.Index].Enabled == true) {
				((SyviNia.Controls.View)sender).Stripe(e, Colors.Stripe);
				e.Item[0] = problemList[e.Index].Description;
			} else {
				((SyviNia.Controls.View)sender).Stripe(e, Colors.Stripe).ForeColor = Color.LightGray;
				e.Item[0] = problemList[e.Index].Description;
			}
		}

		private void problemView_DoubleClick(object sender, EventArgs e) {
			if (problemView.SelectedIndex != -1) resolveToolStripButton_Click(sender, EventArgs.Empty);
		}

		//updates the total text that is displayed in the footer
		private void UpdateFooter() {
			viewColumn.Footer = "Total: " + problemList.Count.ToString();
		}

		/// <summary>
		/// Callers fill this before showing the form, because OnShown reads the count to enable the
		/// buttons and then sorts the list.
		/// </summary>
		public List<ProblemProfile> ProblemList {
			get { return problemList;}
			set { problemList = value;}
		}

		private void problemView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e) {
			resolveToolStripButton.Enabled = (problemView.SelectedIndex != -1);
			ignoreToolStripButton.Enabled = resolveToolStripButton.Enabled;
		}

		/// <summary>
		/// Writes every problem, ignored ones included, one description per line in the current
		/// sort order, replacing any existing content of the chosen file.
		/// </summary>
		private void exportToolStripButton_Click(object sender, EventArgs e) {
			saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			DialogResult result = saveFileDialog.ShowDialog();

			if (result == DialogResult.OK && !String.IsNullOrEmpty(saveFileDialog.FileName)) {
				using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName)) {
					foreach (ProblemProfile problem in this.problemList) {
						writer.WriteLine(problem.Description);
					}
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The sort combo's items are shown sorted, and the strings matched in
		/// sortComboBox_SelectedIndexChanged must stay identical to these item texts.
		/// </summary>
		private void InitializeComponent() {
			StringFormat stringFormat1 = new StringFormat();
			this.borderPanel = new SyviNia.Controls.BorderPanel();
			this.problemView = new SyviNia.Controls.View();
			this.viewColumn = new SyviNia.Controls.ViewColumn();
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
			// borderPanel
			// 
			this.borderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.borderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel.Controls.Add(this.problemView);
			this.borderPanel.Controls.Add(this.spyBar);
			this.borderPanel.Location = new System.Drawing.Point(12, 12);
			this.borderPanel.Name = "borderPanel";
			this.borderPanel.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel.Size = new System.Drawing.Size(723, 258);
			this.borderPanel.TabIndex = 0;
			// 
			// problemView
			// 
			this.problemView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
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
			this.problemView.TabIndex = 1;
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
			this.spyBar.TabIndex = 0;
			this.spyBar.Text = "spyBar1";
			// 
			// resolveToolStripButton
			// 
			this.resolveToolStripButton.Image = ((System.Drawing.Image)(SyviNia.Analyzer.Properties.Resources.Tick));
			this.resolveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.resolveToolStripButton.Name = "resolveToolStripButton";
			this.resolveToolStripButton.Size = new System.Drawing.Size(67, 22);
			this.resolveToolStripButton.Text = "Resolve";
			this.resolveToolStripButton.Click += new System.EventHandler(this.resolveToolStripButton_Click);
			// 
			// ignoreToolStripButton
			// 
			this.ignoreToolStripButton.Image = ((System.Drawing.Image)(SyviNia.Analyzer.Properties.Resources.Cross));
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
            "Keyword 1",
            "Keyword 2",
            "Problem Type",
            "Profile 1",
            "Profile 2"});
			this.sortComboBox.Name = "sortComboBox";
			this.sortComboBox.Size = new System.Drawing.Size(121, 25);
			this.sortComboBox.Sorted = true;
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
			this.exportToolStripButton.Image = ((System.Drawing.Image)(SyviNia.Analyzer.Properties.Resources.Export));
			this.exportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportToolStripButton.Name = "exportToolStripButton";
			this.exportToolStripButton.Size = new System.Drawing.Size(60, 22);
			this.exportToolStripButton.Text = "Export";
			this.exportToolStripButton.Click += new System.EventHandler(this.exportToolStripButton_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "txt";
			this.saveFileDialog.Filter = "Text Files|*.txt|All Files|*.*";
			// 
			// TShootProfileForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(747, 310);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "TShootProfileForm";
			this.Text = "Troubleshoot Profiles";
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
