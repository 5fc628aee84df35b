/*
 * Edits the chart type and item count of an AggregateChart that must be assigned through the
 * property before the dialog runs: Restore copies its values into the controls and Commit writes
 * them back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display
{
	public class AggregateChartDialog : OkCancelDialog
	{
		#region UI Definitions
		private System.Windows.Forms.ComboBox comboChartType;
		private System.Windows.Forms.Label labelChartType;
		private System.Windows.Forms.Label labelItems;
		private System.Windows.Forms.NumericUpDown itemsUpDown;
		#endregion

		private System.ComponentModel.IContainer components = null;

		private AggregateChart aggregateChart;
		public AggregateChart AggregateChart
		{
			get
			{
				return this.aggregateChart;
			}
			set
			{
				this.aggregateChart=value;
			}
		}

		#region C-tor
		public AggregateChartDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}
		#endregion

		#region Restore & Commit
		protected override void Restore()
		{
			base.Restore();
			// The up-down accepts 2 up to its default maximum of 100; a value outside that range
			// makes this assignment throw.
			this.itemsUpDown.Value=(decimal)this.aggregateChart.ItemsToChart;
			this.comboChartType.Items.Clear();
			int selection=0;
			foreach (ChartType chartType in Enum.GetValues (typeof(ChartType)))
			{
				// Each enum value is listed in declaration order; if none matches the chart's
				// type, the first stays selected.
				int i=this.comboChartType.Items.Add(new ChartTypeObj(chartType));				
				if ( this.aggregateChart.ChartType==chartType ) selection=i;
			}
			this.comboChartType.SelectedIndex=selection;
		}

		protected override void Commit()
		{
			base.Commit();
			// With no decimal places the value prints as a whole number, e.g. 25 becomes "25" and
			// parses to 25.
			this.aggregateChart.ItemsToChart=uint.Parse(this.itemsUpDown.Value.ToString());
			this.aggregateChart.ChartType=((ChartTypeObj)this.comboChartType.SelectedItem).ChartType;
		}
		#endregion Restore & Commit

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if( disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		private void InitializeComponent()
		{
			this.comboChartType = new System.Windows.Forms.ComboBox();
			this.labelChartType = new System.Windows.Forms.Label();
			this.labelItems = new System.Windows.Forms.Label();
			this.itemsUpDown = new System.Windows.Forms.NumericUpDown();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.itemsUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(8, 7);
			this.buttonOk.Size = new System.Drawing.Size(75, 22);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(88, 7);
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 82);
			this.lowerPanel.Size = new System.Drawing.Size(235, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.itemsUpDown);
			this.clientPanel.Controls.Add(this.labelItems);
			this.clientPanel.Controls.Add(this.labelChartType);
			this.clientPanel.Controls.Add(this.comboChartType);
			this.clientPanel.Size = new System.Drawing.Size(235, 82);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(59, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// comboChartType
			// 
			this.comboChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboChartType.Location = new System.Drawing.Point(128, 15);
			this.comboChartType.Name = "comboChartType";
			this.comboChartType.Size = new System.Drawing.Size(96, 21);
			this.comboChartType.TabIndex = 0;
			// 
			// labelChartType
			// 
			this.labelChartType.Location = new System.Drawing.Point(16, 15);
			this.labelChartType.Name = "labelChartType";
			this.labelChartType.Size = new System.Drawing.Size(104, 19);
			this.labelChartType.TabIndex = 1;
			this.labelChartType.Text = "Chart Type:";
			this.labelChartType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelItems
			// 
			this.labelItems.Location = new System.Drawing.Point(16, 45);
			this.labelItems.Name = "labelItems";
			this.labelItems.Size = new System.Drawing.Size(104, 19);
			this.labelItems.TabIndex = 2;
			this.labelItems.Text = "# Items to chart:";
			this.labelItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// itemsUpDown
			// 
			this.itemsUpDown.Location = new System.Drawing.Point(128, 45);
			this.itemsUpDown.Minimum = new System.Decimal(new int[] {
																		2,
																		0,
																		0,
																		0});
			this.itemsUpDown.Name = "itemsUpDown";
			this.itemsUpDown.Size = new System.Drawing.Size(56, 20);
			this.itemsUpDown.TabIndex = 3;
			this.itemsUpDown.Value = new System.Decimal(new int[] {
																	  25,
																	  0,
																	  0,
																	  0});
			// 
			// AggregateChartDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(235, 119);
			this.Name = "AggregateChartDialog";
			this.Text = "Aggregate Chart Settings";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.itemsUpDown)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
