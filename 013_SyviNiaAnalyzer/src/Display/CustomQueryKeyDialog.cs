/*
 * Lets the user choose which summary columns act as keys, using a checkable tree. Callers assign
 * Summaries, Keys and Schema first. Restore then builds one top-level node per generated key
 * column, with alias variants as children. It checks nodes whose expression is already in Keys and
 * adds question-marked nodes for keys it did not generate. Commit empties Keys and refills it from
 * the checked nodes, which changes in place the collection passed in. The Add Summary button opens
 * CustomSummaryDialog and adds its result as a new checked node.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Library;


namespace SyviNia.Analyzer.Display
{
	[Obsolete("Superceded by AnalysisTemplateNodeWizalog columns editor")]
	public class CustomQueryKeyDialog : OkCancelDialog
	{
		private SyviNia.Controls.ViewColumn viewColumn1;
        private System.Windows.Forms.Panel panel1;
        private CheckTreeView summaryTree;
        private ViewColumn viewColumn2;
        private SpyBar spyBar;
        private System.Windows.Forms.ToolStripButton AddSummary;
        private System.ComponentModel.IContainer components = null;

		Summaries summaries;
		ColumnCollection keys;
		Type schema;

		public CustomQueryKeyDialog()
		{
			InitializeComponent();

			if (Icons.Toolbar != null)
			{
                // Images are assigned only when the toolbar icon set exists; otherwise the tree
                // and button show no images.
                summaryTree.Images = Icons.Toolbar.ImageList;
                spyBar.Items[0].Image = Icons.Toolbar.GetImage("GreenPlus");
			}
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomQueryKeyDialog));
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.summaryTree = new SyviNia.Controls.CheckTreeView();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.spyBar = new SyviNia.Controls.SpyBar();
            this.AddSummary = new System.Windows.Forms.ToolStripButton();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.spyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 342);
            this.lowerPanel.Size = new System.Drawing.Size(418, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.panel1);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(8);
            this.clientPanel.Size = new System.Drawing.Size(418, 342);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(242, 0);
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
            this.viewColumn1.Width = 383;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Controls.Add(this.summaryTree);
            this.panel1.Controls.Add(this.spyBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(402, 326);
            this.panel1.TabIndex = 1;
            // 
            // summaryTree
            // 
            this.summaryTree.BackColor = System.Drawing.SystemColors.Window;
            this.summaryTree.Changing = false;
            this.summaryTree.Columns.Add(this.viewColumn2);
            this.summaryTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.summaryTree.Location = new System.Drawing.Point(1, 26);
            this.summaryTree.Name = "summaryTree";
            this.summaryTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.summaryTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.summaryTree.SelectedIndex = -1;
            this.summaryTree.SelectedNode = null;
            this.summaryTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.summaryTree.ShowFooter = false;
            this.summaryTree.Size = new System.Drawing.Size(400, 299);
            this.summaryTree.TabIndex = 3;
            // 
            // viewColumn2
            // 
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.Text = "Summary";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat2;
            this.viewColumn2.Width = 397;
            // 
            // spyBar
            // 
            this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddSummary});
            this.spyBar.Location = new System.Drawing.Point(1, 1);
            this.spyBar.Name = "spyBar";
            this.spyBar.Size = new System.Drawing.Size(400, 25);
            this.spyBar.TabIndex = 4;
            this.spyBar.Text = "spyBar1";
            this.spyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
            // 
            // AddSummary
            // 
            this.AddSummary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.AddSummary.Image = ((System.Drawing.Image)(resources.GetObject("AddSummary.Image")));
            this.AddSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddSummary.Name = "AddSummary";
            this.AddSummary.Size = new System.Drawing.Size(77, 22);
            this.AddSummary.Text = "Add Summary";
            // 
            // CustomQueryKeyDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(418, 382);
            this.Name = "CustomQueryKeyDialog";
            this.Text = "Custom Summary";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.spyBar.ResumeLayout(false);
            this.spyBar.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		public Summaries Summaries
		{
			get { return this.summaries; }
			set { this.summaries = value; }
		}

		public ColumnCollection Keys
		{
			get { return this.keys; }
			set { this.keys = value; }
		}

		public Type Schema
		{
			get { return this.schema; }
			set { this.schema = value; }
		}

		protected override void Restore()
		{
			base.Restore ();

			// Records each expression generated from the summaries so the second loop can tell
			// which keys have no matching node.
			Dictionary<string, bool> created = new Dictionary<string, bool>();
			foreach (Column c in summaries.CreateKeyColumns())
			{
				CheckTreeViewNode node = (CheckTreeViewNode)summaryTree.Nodes.Add(c.Display, Icons.Toolbar["PageGraph"], c);
				created[c.Expression] = true;

				if (keys.FindExpression(c.Expression) != null)
					node.Checked = true;

				// Need to add aliases too...
				foreach (Alias a in Analyzer.Aliases.FindForSummary(schema, c.Display, c.Expression))
				{
					// The alias name is quoted with its quotes escaped, so an alias Region over
					// expression X gives Alias("Region", X).
					string expr = String.Format("Alias(\"{0}\", {1})", Function.Escape(a.Name, "\""), c.Expression);

					CheckTreeViewNode child = (CheckTreeViewNode)node.Add(a.Name, Icons.Toolbar["ModuleAliases"], new Column(expr, String.Format("{0} ({1})", c.Display, a.Name)));

					if (keys.FindExpression(expr) != null)
						child.Checked = true;
				}
			}

			
			foreach (Column c in keys)
			{
				if (!created.ContainsKey(c.Expression))
				{
					// Unmatched keys keep the bare expression string as UserData instead of a
					// Column, and Commit uses that difference to rebuild them.
					CheckTreeViewNode node = (CheckTreeViewNode)summaryTree.Nodes.Add(c.Display, Icons.Toolbar["PageQuestion"], c.Expression);
					node.Checked = true;
				}
			}
			
			summaryTree.Expand(summaryTree.Nodes, true);
		}

		protected override void Commit()
		{
			// Keys is cleared first, so any key left unchecked in the tree is dropped.
			keys.Clear();

			foreach (CheckTreeViewNode node in summaryTree.Nodes)
			{
				if (node.Checked)
				{
					// String UserData marks a key kept by the second loop of Restore; it is
					// rebuilt into a Column from that expression and the node's Name.
					if (node.UserData is string)
						keys.Add(new Column((string)node.UserData, node.Name));
					else if (node.UserData is Column)
						keys.Add((Column)node.UserData);
				}
				// Alias children are read whether or not their parent is checked, and they follow
				// their parent, so the order of Keys follows the tree.
				foreach (CheckTreeViewNode child in node)
					if (child.Checked)
						keys.Add((Column)child.UserData);
			}
			base.Commit ();
		}

        private void spyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string name = e.ClickedItem.Name;

            // Items are matched by Name, so renaming the toolbar button would stop this branch
            // from running.
            if (name == "AddSummary")
            {
				using (CustomSummaryDialog dialog = new CustomSummaryDialog())
				{
					dialog.Schema = this.schema;

					// The new node goes into the tree only; Keys changes when Commit runs.
					if (dialog.Execute())
					{
						Column column = new Column(dialog.Expression, dialog.DisplayName);
						CheckTreeViewNode node = (CheckTreeViewNode)summaryTree.Nodes.Add(dialog.DisplayName, Icons.Toolbar["PageGraph"], column);
						node.Checked = true;
					}
				}
            }
        }

	}
}
