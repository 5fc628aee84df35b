/*
 * Shows a settings frame that lists the aggregate charts in ChartSettings.AggregateCharts in a
 * check view and lets the user include, exclude or edit them. The view asks for its rows through
 * NeedData and NeedCheckState, which index into that list, so ChartSettings must be set before the
 * view is shown. Refresh sets the row count and the Edit button state. A check click toggles a
 * chart's Include flag, and a double-click or the Edit button opens a dialog on the selected
 * chart. SetAvailableColumns keeps the chart list in step with a query's columns, then calls
 * Refresh.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Common.Display;
using SyviNia.Reports;
using SyviNia.Controls;
using SyviNia.Analyzer.Properties;

#endregion

namespace SyviNia.Analyzer.Display
{
	public class ChartsFrame : SyviNia.Common.Display.Frame
	{
		private ChartSettings chartSettings;
		public ChartSettings ChartSettings
		{
			get { return chartSettings; }
			set { chartSettings = value; }
		}

		private CheckView checkViewChartCols;
		private ViewColumn viewColumn1;
		private ViewColumn viewColumn2;
		private ViewColumn viewColumn3;

		public ChartsFrame()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Restore()
		{
			// Edit starts disabled here and is re-enabled only by UpdateButton inside Refresh,
			// which runs only when chartSettings is set.
			this.spyBar.Items["Edit"].Image = Icons.Toolbar.GetImage("Edit");
			this.spyBar.Items["Edit"].Enabled = false;
			this.Refresh();
		}

		public void Commit()
		{
		}

		public override void Refresh()
		{
			base.Refresh();
			// With no settings the view and button keep their current state.
			if (this.chartSettings != null)
			{
				this.checkViewChartCols.Enabled = this.chartSettings.IncludeCharts;
				this.UpdateButton();
				// The view fetches rows 0 to Count-1 through NeedData and NeedCheckState, so Count
				// must match the list length or those handlers index past its end.
				this.checkViewChartCols.Count = this.chartSettings.AggregateCharts.Count;
			}
		}

		#region Private member Methoods

		private void EditAggregateChart()
		{
			int rowIndex = this.checkViewChartCols.SelectedIndex;
			// SelectedIndex is -1 when no row is selected, and then nothing opens.
			if (rowIndex > -1)
			{
				AggregateChartDialog aggChartDlg = new AggregateChartDialog();
				aggChartDlg.AggregateChart = this.chartSettings.AggregateCharts[rowIndex];
				aggChartDlg.Execute();
			}
		}

		private void UpdateButton()
		{
			// Editing needs both charts turned on and a selected row.
			this.spyBar.Items["Edit"].Enabled = this.chartSettings.IncludeCharts && this.checkViewChartCols.SelectedIndex > -1;
		}
		#endregion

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat18 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat19 = new System.Drawing.StringFormat();
			this.checkViewChartCols = new SyviNia.Controls.CheckView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.spyBar = new SyviNia.Controls.SpyBar();
			this.Edit = new System.Windows.Forms.ToolStripButton();
			this.borderPanel1 = new SyviNia.Controls.BorderPanel();
			this.spyBar.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkViewChartCols
			// 
			this.checkViewChartCols.BackColor = System.Drawing.SystemColors.Window;
			this.checkViewChartCols.Columns.Add(this.viewColumn1);
			this.checkViewChartCols.Columns.Add(this.viewColumn2);
			this.checkViewChartCols.Columns.Add(this.viewColumn3);
			this.checkViewChartCols.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkViewChartCols.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.checkViewChartCols.Location = new System.Drawing.Point(1, 26);
			this.checkViewChartCols.Name = "checkViewChartCols";
			this.checkViewChartCols.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.checkViewChartCols.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.checkViewChartCols.SelectedIndex = -1;
			this.checkViewChartCols.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.checkViewChartCols.ShowBorder = false;
			this.checkViewChartCols.Size = new System.Drawing.Size(340, 198);
			this.checkViewChartCols.TabIndex = 1;
			this.checkViewChartCols.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.checkViewChartCols_StateClicked);
			this.checkViewChartCols.DoubleClick += new System.EventHandler(this.checkViewChartCols_DoubleClick);
			this.checkViewChartCols.NeedData += new ViewNeedDataEventHandler(this.checkViewChartCols_NeedData);
			this.checkViewChartCols.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.checkViewChartCols_SelectionChanged);
			this.checkViewChartCols.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.checkViewChartCols_NeedCheckState);
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "Aggregate";
			this.viewColumn1.Text = "Aggregate";
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat5;
			this.viewColumn1.Width = 135;
			// 
			// viewColumn2
			// 
			this.viewColumn2.ID = "ChartType";
			this.viewColumn2.Text = "Chart Type";
			stringFormat18.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat18.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat18.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat18.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat18.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat18;
			this.viewColumn2.Width = 80;
			// 
			// viewColumn3
			// 
			this.viewColumn3.ID = "ItemstoChart";
			this.viewColumn3.Text = "# Items to Chart";
			stringFormat19.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat19.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat19.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat19.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat19.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat19;
			this.viewColumn3.Width = 100;
			// 
			// spyBar
			// 
			this.spyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Edit});
			this.spyBar.Location = new System.Drawing.Point(1, 1);
			this.spyBar.Name = "spyBar";
			this.spyBar.Size = new System.Drawing.Size(340, 25);
			this.spyBar.TabIndex = 2;
			this.spyBar.Text = "spyBar1";
			this.spyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
			// 
			// Edit
			// 
			this.Edit.Image = (System.Drawing.Image)(Properties.Resources.Edit);
			this.Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Edit.Name = "Edit";
			this.Edit.Size = new System.Drawing.Size(45, 22);
			this.Edit.Tag = "1";
			this.Edit.Text = "Edit";
			this.Edit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Edit.Click += new System.EventHandler(this.Edit_Click);
			// 
			// borderPanel1
			// 
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.checkViewChartCols);
			this.borderPanel1.Controls.Add(this.spyBar);
			this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel1.Location = new System.Drawing.Point(0, 0);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.Size = new System.Drawing.Size(342, 225);
			this.borderPanel1.TabIndex = 3;
			// 
			// ChartsFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.borderPanel1);
			this.Name = "ChartsFrame";
			this.Size = new System.Drawing.Size(342, 225);
			this.spyBar.ResumeLayout(false);
			this.spyBar.PerformLayout();
			this.borderPanel1.ResumeLayout(false);
			this.borderPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling
		/// <summary>
		/// Row e.Index maps directly to the same index in AggregateCharts, filling the Aggregate,
		/// Chart Type and item-count columns in that order.
		/// </summary>
		private void checkViewChartCols_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			AggregateChart aggChart = this.chartSettings.AggregateCharts[e.Index];
			e.Item[0] = aggChart.ChartColumn.Display;
			e.Item[1] = ChartTypeObj.ChartTypeString(aggChart.ChartType);
			e.Item[2] = aggChart.ItemsToChart.ToString();
		}

		private void checkViewChartCols_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			AggregateChart aggChart = this.chartSettings.AggregateCharts[e.Index];
			e.State = aggChart.Include;
		}
		
		private void checkViewChartCols_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e)
		{
			AggregateChart aggChart = this.chartSettings.AggregateCharts[e.ItemIndex];
			aggChart.Include = !aggChart.Include;
			// Invalidate makes the view redraw and ask NeedCheckState again, so the toggled check
			// shows.
			this.checkViewChartCols.Invalidate();
		}

		private void checkViewChartCols_DoubleClick(object sender, System.EventArgs e)
		{
			EditAggregateChart();
		}

		private void checkViewChartCols_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
		{
			// Refresh re-runs UpdateButton, so Edit follows the new selection.
			this.Refresh();
		}

		private void spyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
		}

		private void Edit_Click(object sender, System.EventArgs e)
		{
			EditAggregateChart();
		}
		#endregion

		public void EditColumn(Column col, string oldDisplayName)
		{
			// The chart is looked up by the old display name because col may already carry the new
			// one.
			int aggChartIndex = this.chartSettings.AggregateCharts.IndexOfMatchingAggChart(oldDisplayName);
			this.chartSettings.AggregateCharts[aggChartIndex].ChartColumn = (Column)col.Clone();
		}

		public void SetAvailableColumns(Column[] colArray)
		{
			if (chartSettings != null)
			{
				// remove the columns that are not in the list
				List<Column> columnsToRemove = new List<Column>();
				// First pass: collect the columns of charts whose display name matches no entry in
				// colArray. They are removed only after the scan, so the indexes used during it
				// stay valid.
				for (int i = this.chartSettings.AggregateCharts.Count - 1; i > -1; i--)
				{
					Column removeCol = Array.Find(colArray, delegate(Column col)
					{
						return col.Display == this.chartSettings.AggregateCharts[i].ChartColumn.Display;
					});
					if (removeCol == null)
					{
						columnsToRemove.Add(this.chartSettings.AggregateCharts[i].ChartColumn);
					}
				}
				foreach (Column removeCol in columnsToRemove)
				{
					this.chartSettings.AggregateCharts.Remove(removeCol);
				}
				columnsToRemove.Clear();
				// add remaining columns that are not in list
				// and update the order of the current columns
				int targetIndex = 0;

				// Second pass: a non-grouped column without a chart gets a new one (excluded, Bar,
				// 25 items). An existing chart is moved to targetIndex, which counts every column,
				// grouped ones included.
				foreach (Column queryCol in colArray)
				{
					if (!queryCol.Grouped)
					{
						int originalIndex = this.chartSettings.AggregateCharts.IndexOfMatchingAggChart(queryCol);
						if (originalIndex == -1)
						{
							this.chartSettings.AggregateCharts.Add(new AggregateChart(false, (Column)queryCol.Clone(), ChartType.Bar, 25));
						}
						else
						{
							if (targetIndex != originalIndex)
							{
								// The target is clamped to Count so Insert stays in range.
								if (targetIndex > this.chartSettings.AggregateCharts.Count)
								{
									targetIndex = this.chartSettings.AggregateCharts.Count;
								}
								this.chartSettings.AggregateCharts.Insert(targetIndex, this.chartSettings.AggregateCharts[originalIndex].Clone());
								// Inserting at or before the original shifts it right. For [A,B,C]
								// with target 0 and original 2, inserting C gives [C,A,B,C], and
								// index 3 is then removed to give [C,A,B].
								if (targetIndex <= originalIndex)
									originalIndex++;
								this.chartSettings.AggregateCharts.RemoveAt(originalIndex);
							}
						}
					}
					targetIndex++;
				}
				// Refresh resets the view's row count after rows were added or removed.
				this.Refresh();
			}
		}

		private System.ComponentModel.IContainer components;
		private SpyBar spyBar;
		private System.Windows.Forms.ToolStripButton Edit;
		private BorderPanel borderPanel1;
	}
}
