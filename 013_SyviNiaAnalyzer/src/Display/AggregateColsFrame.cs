/*
 * Lets the user maintain a list of aggregate columns in a virtual check list with an
 * Add/Edit/Delete toolbar. The grid holds no rows itself: it asks for each row's cells and check
 * state by index, and the handlers read them from AggregateCols. Add and Edit go through the
 * aggregate dialog, which gets Schema and SeparateEnabled. After each change the grid's Count is
 * reset from the collection and ColumnsChanged is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia;
using SyviNia.Common;
using SyviNia.Reports;
using SyviNia.Common.Display;
using SyviNia.Controls;
using View = SyviNia.Controls.View;
using SyviNia.Common.Queries;

namespace SyviNia.Analyzer.Display
{
	public class AggregateColsFrame : Frame
	{
		CheckView checkView1;
		private SyviNia.Controls.ViewColumn colField;
		private SyviNia.Controls.ViewColumn colAggFunction;
		private System.ComponentModel.IContainer components;
		private System.Type schema;
		private ViewColumn colDisplay;
		private ViewColumn colSeparateGraph;
		private AggregateCols aggregateCols;
		private SpyBar spyBar;
		private ToolStripButton Add;
		private ToolStripButton Edit;
		private ToolStripButton Delete;
		private bool separateEnabled;

		public CheckView CheckView
		{
			get { return checkView1; }
		}
		public Type Schema { get { return schema; } set { schema = value; } }
		public AggregateCols AggregateCols { get { return aggregateCols; } set { aggregateCols = value; } }
		public bool SeparateEnabled { get { return separateEnabled; } set { separateEnabled = value; } }

		public AggregateColsFrame()
		{
			this.InitializeComponent();
			// When a toolbar image set is available, it replaces the images loaded from resources.
			// The buttons are looked up by Name, so those strings have to match the names given in
			// InitializeComponent.
			if (Icons.Toolbar != null)
			{
				((ToolStrip)spyBar).Items["Add"].Image = Icons.Toolbar.GetImage("GreenPlus");
				((ToolStrip)spyBar).Items["Edit"].Image = Icons.Toolbar.GetImage("Edit");
				((ToolStrip)spyBar).Items["Delete"].Image = Icons.Toolbar.GetImage("Delete");
			}
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat8 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat10 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AggregateColsFrame));
			this.checkView1 = new SyviNia.Controls.CheckView();
			this.colDisplay = new SyviNia.Controls.ViewColumn();
			colField = new SyviNia.Controls.ViewColumn();
			colAggFunction = new SyviNia.Controls.ViewColumn();
			colSeparateGraph = new SyviNia.Controls.ViewColumn();
			spyBar = new SyviNia.Controls.SpyBar();
			Add = new System.Windows.Forms.ToolStripButton();
			Edit = new System.Windows.Forms.ToolStripButton();
			Delete = new System.Windows.Forms.ToolStripButton();
			((System.Windows.Forms.Control)spyBar).SuspendLayout();
			base.SuspendLayout();
			// 
			// checkView1
			// 
			this.checkView1.BackColor = System.Drawing.SystemColors.Window;
			((View)checkView1).Columns.Add(this.colDisplay);
			((View)checkView1).Columns.Add(colField);
			((View)checkView1).Columns.Add(colAggFunction);
			((View)checkView1).Columns.Add(colSeparateGraph);
			((Control)checkView1).Dock = DockStyle.Fill;
			((View)checkView1).LinkColor = System.Drawing.SystemColors.HotTrack;
			((View)checkView1).Location = new System.Drawing.Point(0, 25);
			((View)checkView1).Name = "checkView1";
			((View)checkView1).PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			((View)checkView1).SelectedColor = System.Drawing.SystemColors.Highlight;
			((View)checkView1).SelectedIndex = -1;
			((View)checkView1).SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			((View)checkView1).Size = new System.Drawing.Size(352, 215);
			((View)checkView1).TabIndex = 0;
			((View)checkView1).StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.checkView1_StateClicked);
			((Control)checkView1).DoubleClick += new System.EventHandler(this.checkView1_DoubleClick);
			((View)checkView1).NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.checkView1_NeedData);
			checkView1.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.checkView1_NeedCheckState);
			// 
			// colDisplay
			// 
			this.colDisplay.ID = "Column";
			this.colDisplay.Text = "Column";
			this.colDisplay.Width = 100;
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.colDisplay.TextFormat = stringFormat3;
			// 
			// colField
			// 
			colField.ID = "Field";
			colField.Text = "Field";
			colField.Width = 100;
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			colField.TextFormat = stringFormat5;
			// 
			// colAggFunction
			// 
			colAggFunction.FillWidth = true;
			colAggFunction.ID = "AggregateType";
			colAggFunction.Text = "Aggregate Type";
			colAggFunction.Width = 99;
			stringFormat8.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat8.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat8.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat8.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat8.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			colAggFunction.TextFormat = stringFormat8;
			// 
			// colSeparateGraph
			// 
			colSeparateGraph.ID = "SeparateGraphs";
			colSeparateGraph.Text = "Separate Graphs";
			stringFormat10.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat10.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat10.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat10.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat10.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			colSeparateGraph.TextFormat = stringFormat10;
			// 
			// spyBar
			// 
			((System.Windows.Forms.ToolStrip)spyBar).Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            Add,
            Edit,
            Delete});
			((System.Windows.Forms.Control)spyBar).Location = new System.Drawing.Point(0, 0);
			((System.Windows.Forms.Control)spyBar).Name = "spyBar";
			((System.Windows.Forms.Control)spyBar).Size = new System.Drawing.Size(352, 25);
			((System.Windows.Forms.Control)spyBar).TabIndex = 2;
			((System.Windows.Forms.Control)spyBar).Text = "spyBar1";
			((System.Windows.Forms.ToolStrip)spyBar).ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
			// 
			// Add
			// 
			Add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			Add.Image = ((System.Drawing.Image)(resources.GetObject("Add.Image")));
			Add.ImageTransparentColor = System.Drawing.Color.Magenta;
			Add.Name = "Add";
			Add.Size = new System.Drawing.Size(30, 22);
			Add.Tag = "1";
			Add.Text = "Add";
			// 
			// Edit
			// 
			Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			Edit.Image = ((System.Drawing.Image)(resources.GetObject("Edit.Image")));
			Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
			Edit.Name = "Edit";
			Edit.Size = new System.Drawing.Size(29, 22);
			Edit.Tag = "1";
			Edit.Text = "Edit";
			// 
			// Delete
			// 
			Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			Delete.Image = ((System.Drawing.Image)(resources.GetObject("Delete.Image")));
			Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
			Delete.Name = "Delete";
			Delete.Size = new System.Drawing.Size(42, 22);
			Delete.Tag = "1";
			Delete.Text = "Delete";
			// 
			// AggregateColsFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.checkView1);
			this.Controls.Add(spyBar);
			this.Name = "AggregateColsFrame";
			this.Size = new System.Drawing.Size(352, 240);
			((System.Windows.Forms.Control)spyBar).ResumeLayout(false);
			((System.Windows.Forms.Control)spyBar).PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		#endregion

		private void checkView1_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			// The row index is used directly as an index into AggregateCols, so AggregateCols has
			// to be assigned before the grid asks for data. The cell order matches the order the
			// columns were added: Column, Field, Aggregate Type, Separate Graphs.
			AggregateCol aggregateCol = aggregateCols[e.Index];
			e.Item[0] = aggregateCol.Display;
			e.Item[1] = aggregateCol.Field;
			e.Item[2] = aggregateCol.AggregateType.ToString();
			e.Item[3] = aggregateCol.SeparateGraph.ToString();
		}

		void checkView1_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			AggregateCol aggregateCol = aggregateCols[e.Index];
			e.State = aggregateCol.IsChecked;
		}

		private void checkView1_StateClicked(object sender, ViewStateClickedEventArgs e)
		{
			AggregateCol aggregateCol = aggregateCols[e.ItemIndex];
			// Clicking the check box flips the stored flag. The view is then repainted because it
			// reads the check state back through NeedCheckState.
			aggregateCol.IsChecked = !aggregateCol.IsChecked;
			checkView1.Invalidate();
			OnColumnsChanged();
		}

		private void AddAggregateCol()
		{
			QueryAggregateDialogSeparateGraph dlg = new QueryAggregateDialogSeparateGraph();
			dlg.Schema = schema;
			dlg.SeparateEnabled = separateEnabled;
			dlg.IncludeChart = true;
			dlg.IncludeTable = true;
			// The dialog starts from a blank column with Sum as its default aggregate.
			dlg.Column = new Column("", "", Aggregate.Sum);
			if (dlg.Execute())
			{
				AggregateCol col = new AggregateCol(dlg.Column, dlg.SeparateGraph);
				col.IncludeChart = dlg.IncludeChart;
				col.IncludeTable = dlg.IncludeTable;
				aggregateCols.Add(col);
				// The grid is virtual, so its row count has to be brought up to the collection's
				// size or the new entry will not appear.
				checkView1.Count = aggregateCols.Count;
				OnColumnsChanged();
			}
		}

		private void EditAggregateCol(int selectedIndex)
		{
			QueryAggregateDialogSeparateGraph dlg = new QueryAggregateDialogSeparateGraph();
			dlg.Schema = schema;
			dlg.SeparateEnabled = separateEnabled;
			// An index of -1 means nothing is selected, so no dialog is shown.
			if (selectedIndex > -1)
			{
				AggregateCol col = aggregateCols[selectedIndex];
				dlg.Column = col.GetColumn();
				dlg.SeparateGraph = col.SeparateGraph;
				dlg.IncludeChart = col.IncludeChart;
				dlg.IncludeTable = col.IncludeTable;
				if (dlg.Execute())
				{
					// Each value from the dialog is copied back onto the existing entry, so the
					// entry keeps its position in the list.
					col.Display = dlg.Column.Display;
					col.Field = dlg.Column.Expression;
					col.AggregateType = dlg.Column.Aggregate;
					col.Session = dlg.Column.Session;
					col.SessionExpression = dlg.Column.SessionExpression;
					col.SessionAlias = dlg.Column.SessionAlias;
					col.SeparateGraph = dlg.SeparateGraph;
					col.IncludeChart = dlg.IncludeChart;
					col.IncludeTable = dlg.IncludeTable;
					checkView1.Count = aggregateCols.Count;
					OnColumnsChanged();
				}
			}
		}

		private void DeleteAggregateCol(int selectedIndex)
		{
			// With no selection nothing is removed, but the count is still refreshed and
			// ColumnsChanged is still raised.
			if (selectedIndex > -1)
				aggregateCols.RemoveAt(selectedIndex);
			
			checkView1.Count = aggregateCols.Count;
			OnColumnsChanged();
		}

		private void checkView1_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click does the same as the Edit button on the current selection.
			EditAggregateCol(checkView1.SelectedIndex);
		}

		public event EventHandler ColumnsChanged;

		protected void OnColumnsChanged()
		{
			//Make sure anyone is hooked up. 
			if (this.ColumnsChanged != null)
			{
				this.ColumnsChanged(this, EventArgs.Empty);
			}
		}

		private void spyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// The cases use the button Name values set in InitializeComponent. Any other item
			// click is ignored.
			switch (e.ClickedItem.Name)
			{
				case "Add":
					AddAggregateCol();
					break;
				case "Edit":
					EditAggregateCol(checkView1.SelectedIndex);
					break;
				case "Delete":
					DeleteAggregateCol(checkView1.SelectedIndex);
					break;
			}
		}
	}
}
