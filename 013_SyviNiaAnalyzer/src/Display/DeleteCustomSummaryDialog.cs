/*
 * Shows a list of analysis definitions by name, each with a check box, so the user can mark which
 * to delete. The list is virtual: the view asks for each row's text and check state through
 * events, read from the definitions array and a parallel bool array. Check-box clicks and the All,
 * None and Invert buttons change only that bool array. The caller reads Definitions and Selection
 * afterwards, pairing them by index. Rows appear once Restore sets the view's count.
 */
namespace SyviNia.Analyzer.Display
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using SyviNia.Common;
	using SyviNia.Common.Display;
	using SyviNia.Library;
	using SyviNia.Controls;
	using SyviNia.Analyzer.Classes;

	public class DeleteCustomSummaryDialog : OkCancelDialog
	{
		private System.Windows.Forms.Label label1;
		private SyviNia.Controls.BorderPanel borderPanel1;
		private SyviNia.Controls.CheckView customSummaryView;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private SyviNia.Controls.SpyBar selectionSpyBar;
		private ToolStripButton All;
		private ToolStripButton Invert;
		private ToolStripButton None;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private AnalysisDefinition[] definitions;

		/// <summary>
		/// One flag per definition at the same index; it starts all false, so nothing is marked
		/// until the user checks it.
		/// </summary>
		private bool[] selection;

		public DeleteCustomSummaryDialog(AnalysisDefinition[] definitions)
		{
			InitializeComponent();

			if (Icons.Toolbar != null)
			{
				selectionSpyBar.Items["All"].Image = Icons.Toolbar.GetImage("SelectAll");
				selectionSpyBar.Items["Invert"].Image = Icons.Toolbar.GetImage("SelectInvert");
				selectionSpyBar.Items["None"].Image = Icons.Toolbar.GetImage("SelectNone");
			}

			this.definitions = definitions;

			// Sized from definitions.Length, so a null array throws here.
			selection = new bool[definitions.Length];

			Analyzer.Localize(this);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteCustomSummaryDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.borderPanel1 = new SyviNia.Controls.BorderPanel();
			this.customSummaryView = new SyviNia.Controls.CheckView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.selectionSpyBar = new SyviNia.Controls.SpyBar();
			this.All = new System.Windows.Forms.ToolStripButton();
			this.Invert = new System.Windows.Forms.ToolStripButton();
			this.None = new System.Windows.Forms.ToolStripButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			this.selectionSpyBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 294);
			this.lowerPanel.Size = new System.Drawing.Size(306, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.borderPanel1);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(306, 294);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(130, 0);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = "Check the custom summaries you want to delete";
			// 
			// borderPanel1
			// 
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.customSummaryView);
			this.borderPanel1.Controls.Add(this.selectionSpyBar);
			this.borderPanel1.Location = new System.Drawing.Point(16, 40);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.Size = new System.Drawing.Size(272, 248);
			this.borderPanel1.TabIndex = 6;
			// 
			// customSummaryView
			// 
			this.customSummaryView.BackColor = System.Drawing.SystemColors.Window;
			this.customSummaryView.Columns.Add(this.viewColumn1);
			this.customSummaryView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customSummaryView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.customSummaryView.Location = new System.Drawing.Point(1, 26);
			this.customSummaryView.Name = "customSummaryView";
			this.customSummaryView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.customSummaryView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.customSummaryView.SelectedIndex = -1;
			this.customSummaryView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.customSummaryView.ShowBorder = false;
			this.customSummaryView.ShowFooter = false;
			this.customSummaryView.ShowHeader = false;
			this.customSummaryView.Size = new System.Drawing.Size(270, 221);
			this.customSummaryView.TabIndex = 7;
			this.customSummaryView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.customSummaryView_StateClicked);
			this.customSummaryView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.customSummaryView_NeedData);
			this.customSummaryView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.customSummaryView_NeedCheckState);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.Text = "Summary";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 269;
			// 
			// selectionSpyBar
			// 
			this.selectionSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.All,
            this.Invert,
            this.None});
			this.selectionSpyBar.Location = new System.Drawing.Point(1, 1);
			this.selectionSpyBar.Name = "selectionSpyBar";
			this.selectionSpyBar.Size = new System.Drawing.Size(270, 25);
			this.selectionSpyBar.TabIndex = 8;
			this.selectionSpyBar.Text = "spyBar1";
			this.selectionSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
			// 
			// All
			// 
			this.All.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.All.Image = ((System.Drawing.Image)(resources.GetObject("All.Image")));
			this.All.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.All.Name = "All";
			this.All.Size = new System.Drawing.Size(23, 22);
			this.All.Text = "All";
			// 
			// Invert
			// 
			this.Invert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.Invert.Image = ((System.Drawing.Image)(resources.GetObject("Invert.Image")));
			this.Invert.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Invert.Name = "Invert";
			this.Invert.Size = new System.Drawing.Size(41, 22);
			this.Invert.Text = "Invert";
			// 
			// None
			// 
			this.None.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.None.Image = ((System.Drawing.Image)(resources.GetObject("None.Image")));
			this.None.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.None.Name = "None";
			this.None.Size = new System.Drawing.Size(36, 22);
			this.None.Text = "None";
			// 
			// DeleteCustomSummaryDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(306, 334);
			this.Name = "DeleteCustomSummaryDialog";
			this.Text = "Delete Custom Summaries";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.borderPanel1.ResumeLayout(false);
			this.borderPanel1.PerformLayout();
			this.selectionSpyBar.ResumeLayout(false);
			this.selectionSpyBar.PerformLayout();
			this.ResumeLayout(false);

		}

		public AnalysisDefinition[] Definitions
		{
			get{return definitions;}
		}

		public bool[] Selection
		{
			get{return selection;}
		}

		protected override void Restore()
		{
			base.Restore ();

			UpdateView();
		}

		protected override void Commit()
		{
			base.Commit ();
		}

		private void UpdateView()
		{
			// Count tells the virtual view how many rows to request through NeedData and
			// NeedCheckState; three definitions give indexes 0 to 2.
			customSummaryView.Count = definitions.Length;
		}
		
		private void customSummaryView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			e.Item[0] = definitions[e.Index].Name;
		}

		private void customSummaryView_NeedCheckState(object sender, SyviNia.Controls.NeedCheckStateEventArgs e)
		{
			e.State = selection[e.Index];
		}

		private void customSummaryView_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e)
		{
			// Toggles the clicked row's flag; the view reads it back through NeedCheckState.
			selection[e.ItemIndex] = !selection[e.ItemIndex];
		}

		private void spyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			switch (e.ClickedItem.Name)
			{
				case "All":
					for (int n = 0; n < selection.Length; n++)
						selection[n] = true;
					break;

				case "None":
					for (int n = 0; n < selection.Length; n++)
						selection[n] = false;
					break;

				case "Invert":
					for (int n = 0; n < selection.Length; n++)
						selection[n] = !selection[n];
					break;
			}

			// The flags change without the view knowing, so it is repainted to fetch the new check
			// states.
			customSummaryView.Invalidate();
		}
	}
}
