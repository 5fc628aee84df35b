/*
 * Dialog that searches the Analyzer profiles for a typed value and lists the matches. A search
 * runs ProfileMatcherTask, which is handed this form, inside SynchronousTaskDialog. On success the
 * matchView row count is taken from MatchList, and each row's text and colour come from that list
 * through NeedData. From a selected row the user can open TShootProfileMatchResolveForm, which
 * edits MatchList and the profiles, after which the search is run again. Export writes every match
 * description to a text file, and the footer count and button states follow the list's size.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using View = SyviNia.Controls.View;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;
using SyviNia.Reports;
using SyviNia.Loader;
using SyviNia.Updater;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Properties;
using ArrayList = System.Collections.ArrayList;
using SyviNia.Database;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;


namespace SyviNia.Analyzer.Display
{
    /// <summary>
    /// Perform a match run against Analyzer profiles
    /// </summary>
	public class TShootMatchProfileForm : OkCancelDialog
	{
	    #region private members

		private System.ComponentModel.IContainer components;
		private SyviNia.Controls.BorderPanel borderPanel;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private SyviNia.Controls.SpyBar spyBar1;
		private System.Windows.Forms.ToolStripButton resolveToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton exportToolStripButton;
		private System.Windows.Forms.ToolStripLabel matchsearchToolStripLabel1;
		private System.Windows.Forms.ToolStripButton findToolStripButton;
		private SyviNia.Controls.View matchView;
		private SyviNia.Controls.ViewColumn viewColumn;
		internal SyviNia.Controls.SpyBar spyBar;
		private System.Windows.Forms.ToolStripTextBox searchTextToolStripTextBox;
	    /// <summary>
	    /// Row i of matchView shows matchList[i], and the resolve button passes
	    /// MatchList[SelectedIndex], so the list's order is the view's row order.
	    /// </summary>
	    private List<MatchProfile> matchList = new List<MatchProfile>();
	    

	    #endregion

	    #region member properties

	    /// <summary>
	    /// The setter can replace the list, and the search code creates a new one when it finds
	    /// null.
	    /// </summary>
	    public List<MatchProfile> MatchList
	    {
	        get { return matchList; }
	        set { matchList = value; }
        }

	    #endregion



        #region constructor


		/// <summary>
		/// Constructor
		/// </summary>
        public TShootMatchProfileForm ()
            : base()
		{
			InitializeComponent();
		}

        #endregion

		#region event handlers

		/// <summary>
		/// overriden shown
		/// </summary>
		/// <param name="e"></param>
	    protected override void OnShown(EventArgs e)
	    {
			base.OnShown(e);
			UpdateFooter();
		    resolveToolStripButton.Enabled = (matchList.Count > 0) && (matchView.SelectedIndex != -1) ;
		    exportToolStripButton.Enabled = matchList.Count > 0;
		    // Orders by match type, then profile index, then keyword, so rows of the same kind sit
		    // together.
		    matchList.Sort(CompareMatches);
	    }
		#endregion



		#region private members
		/// <summary>
		/// Resolve button Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void resolveToolStripButton_Click(object sender, EventArgs e)
		{
			// The resolve form gets the selected entry and its row. If Execute returns true, the
			// search is repeated with the current text, which resets the view's count and footer
			// from the changed MatchList.
			TShootProfileMatchResolveForm _resolveForm = new TShootProfileMatchResolveForm(this, MatchList[matchView.SelectedIndex], matchView.SelectedIndex);
		    if (_resolveForm.Execute())
		    {
			    findToolStripButton_Click(sender, e);
		    }
		}

	    /// <summary>
		/// Sorting function.
		/// </summary>
		/// <param name="a">Profile to sort</param>
		/// <param name="b">Profile to sort</param>
		/// <returns></returns>
		int CompareMatches(MatchProfile a, MatchProfile b)
		{
			int result;
			// Compares the enum's underlying values: if a's is 1 and b's is 3, the result is -2
			// and a sorts first. Equal types fall through to the profile index.
			result = (int)a.MatchType - (int)b.MatchType;
			if (result == 0)
				result = CompareProfile1(a, b);

			return result;
		}

	    /// <summary>
		/// Sorting function.
		/// </summary>
		/// <param name="a">MatchProfile to sort</param>
		/// <param name="b">MatchProfile to sort</param>
		/// <returns></returns>
		int CompareProfile1(MatchProfile a, MatchProfile b)
		{
			int result;
			// Index subtraction puts entries with profile index -1 ahead of index 0; equal indexes
			// are ordered by keyword.
			result = a.Profile1 - b.Profile1;
			if(result == 0)
				result = CompareKeyword1(a, b);

			return result;
		}

	    /// <summary>
		/// Sorting function.
		/// </summary>
		/// <param name="a">MatchProfile to sort</param>
		/// <param name="b">MatchProfile to sort</param>
		/// <returns></returns>
		int CompareKeyword1(MatchProfile a, MatchProfile b)
		{
			// Culture-aware comparison in which a null keyword sorts before any non-null one.
			return String.Compare(a.Keyword, b.Keyword);
		}

	    private void matchView_NeedData(object sender, ViewNeedDataEventArgs e)
	    {
			// Exclude matches are drawn red and every other match type green; the row text is the
			// description either way.
			if (matchList[e.Index].MatchType != ProfileMatchType.Matched_Exclude)
			{
				((View) sender).Stripe(e, Colors.Stripe).ForeColor = Color.Green;
				e.Item[0] = matchList[e.Index].Description;
			}
			else
			{
				((View) sender).Stripe(e, Colors.Stripe).ForeColor = Color.Red;
				e.Item[0] = matchList[e.Index].Description;
			}
	     
		}
		#endregion
	    
		private void matchView_DoubleClick(object sender, EventArgs e)
		{
			// Only resolves when a row is selected, because resolving indexes MatchList with
			// SelectedIndex.
			if (matchView.SelectedIndex != -1)
			{
				resolveToolStripButton_Click(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Selection has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void matchView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			resolveToolStripButton.Enabled = !(matchView.SelectedIndex == -1);
		}

	    /// <summary>
		/// Update our footer
		/// </summary>
		private void UpdateFooter()
	    {
		    // With three matches, the footer reads "Total: 3".
		    this.viewColumn.Footer = "Total: " + matchList.Count;
			UpdateButtons();
	    }

		/// <summary>
		/// update our buttons
		/// </summary>
		private void UpdateButtons()
	    {
		 	exportToolStripButton.Enabled = matchList.Count > 0;
			resolveToolStripButton.Enabled = (matchList.Count > 0) && (matchView.SelectedIndex != -1) ;
	    }

		/// <summary>
		/// Export Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void exportToolStripButton_Click(object sender, EventArgs e)
		{
			saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// Nothing is written if the dialog is cancelled or returns no file name. Otherwise the
			// StreamWriter replaces any existing file and writes one description per line.
			if (this.saveFileDialog.ShowDialog() == DialogResult.OK && !String.IsNullOrEmpty(saveFileDialog.FileName))
			{
				using (StreamWriter file = new StreamWriter(saveFileDialog.FileName))
				{
					foreach (MatchProfile item in matchList)
					{
						file.WriteLine(item.Description);
					}
				}
			}
		}	



		private void findToolStripButton_Click(object sender, EventArgs e)
		{
			// An empty search box shows the no-match message without starting the task.
			if(searchTextToolStripTextBox.Text == null || searchTextToolStripTextBox.Text == "")
			{
				MessageBox.Show("No matches found", "Match Profile", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			
			try
			{
			// Any task result other than Success is reported as no matches, and the view's row
			// count is not updated.
			if (SynchronousTaskDialog.Execute(Properties.Resources.TroubleshootProfiles32, new ProfileMatcherTask(this, searchTextToolStripTextBox.Text)) == TaskResult.Success)
			{
				if (MatchList == null)
	                matchList = new List<MatchProfile>();

	            // Count sets how many rows the view shows; NeedData then supplies each row's text
	            // from MatchList by index.
	            this.matchView.Count = MatchList.Count;
				UpdateFooter();
			}
			else
			{
				MessageBox.Show("No matches found", "Match Profile", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			}
			catch(Exception ex)
			{

			// Any failure in the task or in refreshing the view is traced with its full text and
			// reported as a search problem.
			Trace.WriteLine("TShootMatchProfileForm: findToolStripButton_Click: Exception: "+ ex.ToString());
			MessageBox.Show("Problem with search engine. Please try again", "Match Profile", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			}

		}

		private void searchTextToolStripTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			
		}

		private void searchTextToolStripTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Pressing Enter in the search box runs the same search as the Search button.
			if(e.KeyCode == Keys.Return)
			{
				findToolStripButton_Click(sender, e);
			}
		}
	    /// <summary>
	    /// Dispose of our resources
	    /// </summary>
	    /// <param name="disposing"></param>
	    protected override void Dispose(bool disposing)
	    {
		    // Releases the designer's component container, if one was created, before the base
		    // dialog disposes.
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
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            this.borderPanel = new SyviNia.Controls.BorderPanel();
            this.matchView = new SyviNia.Controls.View();
            this.viewColumn = new SyviNia.Controls.ViewColumn();
            this.spyBar1 = new SyviNia.Controls.SpyBar();
            this.resolveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.spyBar = new SyviNia.Controls.SpyBar();
            this.matchsearchToolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.searchTextToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
			this.findToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.borderPanel.SuspendLayout();
            this.spyBar1.SuspendLayout();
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
            this.borderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.borderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel.Controls.Add(this.matchView);
            this.borderPanel.Controls.Add(this.spyBar1);
            this.borderPanel.Controls.Add(this.spyBar);
            this.borderPanel.Location = new System.Drawing.Point(12, 12);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel.Size = new System.Drawing.Size(723, 258);
            this.borderPanel.TabIndex = 0;
            // 
            // matchView
            // 
            this.matchView.BackColor = System.Drawing.SystemColors.Window;
            this.matchView.Columns.Add(this.viewColumn);
            this.matchView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.matchView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.matchView.Location = new System.Drawing.Point(1, 51);
            this.matchView.Name = "matchView";
            this.matchView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.matchView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.matchView.SelectedIndex = -1;
            this.matchView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.matchView.ShowSortHighlight = false;
            this.matchView.Size = new System.Drawing.Size(721, 206);
            this.matchView.TabIndex = 3;
            this.matchView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.matchView_SelectionChanged);
            this.matchView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.matchView_NeedData);
            this.matchView.DoubleClick += new System.EventHandler(this.matchView_DoubleClick);
            // 
            // viewColumn
            // 
            this.viewColumn.FillWidth = true;
            this.viewColumn.Footer = "Total:";
            this.viewColumn.ID = "Match";
            this.viewColumn.Text = "Match";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn.TextFormat = stringFormat1;
            this.viewColumn.Width = 718;
            // 
            // spyBar1
            // 
            this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resolveToolStripButton,
            this.toolStripSeparator2,
            this.exportToolStripButton});
            this.spyBar1.Location = new System.Drawing.Point(1, 26);
            this.spyBar1.Name = "spyBar1";
            this.spyBar1.Size = new System.Drawing.Size(721, 25);
            this.spyBar1.TabIndex = 2;
            this.spyBar1.Text = "spyBar1";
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
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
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
            // spyBar
            // 
            this.spyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.matchsearchToolStripLabel1,
            this.searchTextToolStripTextBox,
            this.findToolStripButton});
            this.spyBar.Location = new System.Drawing.Point(1, 1);
            this.spyBar.Name = "spyBar";
            this.spyBar.Size = new System.Drawing.Size(721, 25);
            this.spyBar.TabIndex = 0;
            this.spyBar.Text = "spyBar1";
            // 
            // matchsearchToolStripLabel1
            // 
            this.matchsearchToolStripLabel1.Name = "matchsearchToolStripLabel1";
            this.matchsearchToolStripLabel1.Size = new System.Drawing.Size(114, 22);
            this.matchsearchToolStripLabel1.Text = "Enter a search value:";
            // 
            // searchTextToolStripTextBox
            // 
            this.searchTextToolStripTextBox.AcceptsReturn = true;
            this.searchTextToolStripTextBox.Name = "searchTextToolStripTextBox";
            this.searchTextToolStripTextBox.Size = new System.Drawing.Size(520, 25);
            // Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
            this.searchTextToolStripTextBox.TextBox.MinimumSize = new System.Drawing.Size(520, 0);
            this.searchTextToolStripTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchTextToolStripTextBox_KeyPress);
            this.searchTextToolStripTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextToolStripTextBox_KeyUp);
            // 
            // findToolStripButton
            // 
			this.findToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.MagnifyingGlass;
            this.findToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.findToolStripButton.Name = "findToolStripButton";
            this.findToolStripButton.Size = new System.Drawing.Size(62, 22);
            this.findToolStripButton.Text = "Search";
            this.findToolStripButton.Click += new System.EventHandler(this.findToolStripButton_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "txt";
			this.saveFileDialog.Filter = "Text Files|*.txt|All Files|*.*";
            // 
            // TShootMatchProfileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 310);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "TShootMatchProfileForm";
            this.Text = "Test Profiles";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.borderPanel.ResumeLayout(false);
            this.borderPanel.PerformLayout();
            this.spyBar1.ResumeLayout(false);
            this.spyBar1.PerformLayout();
            this.spyBar.ResumeLayout(false);
            this.spyBar.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
	}
}
