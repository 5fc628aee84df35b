/*
 * Edits a TrendReportTemplateElement for one schema type through six wizard pages: series, time
 * axis, aggregates, trending, filters and having. The constructor fills the series and time-column
 * combos from the schema. Restore copies the element into the controls and then calls Refresh,
 * which selects the combo entries and wires the aggregate and having frames. Most combo handlers
 * write straight into the shared element as the user picks, and Commit writes the remaining
 * fields. Combo positions matter: series index 0 is the organization entry, alias index 0 is
 * "None", and the time-unit order must match SelectedTimeUnit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Reports;
using Column=SyviNia.Common.Queries.Column;

namespace SyviNia.Analyzer.Display
{
	public class TrendElementWizalog : Wizalog
	{
		WizalogPage generalPage;
		WizalogPage timePage;
		WizalogPage agregatesPage;
		WizalogPage trendingPage;
		WizalogPage filterPage;
		WizalogPage havingPage;
		private System.Windows.Forms.Label seriesIDAliasLabel;
		private System.Windows.Forms.Label seriesIDExprLabel;
		private System.Windows.Forms.Label descLabel;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox descBox;
		private SyviNia.Controls.DefaultTextBox nameBox;
		private System.Windows.Forms.ComboBox seriesIDAlias;
		private System.Windows.Forms.ComboBox seriesIDSummary;
		private System.Windows.Forms.CheckBox limitChartLength;
		private System.Windows.Forms.NumericUpDown chartLength;
		private System.Windows.Forms.NumericUpDown timeUnit;
		private System.Windows.Forms.Label timeExplanationLabel;
		private System.Windows.Forms.Label timeUnitLabel;
		private System.Windows.Forms.Label timeFieldLabel;
		private System.Windows.Forms.ComboBox timeColumnCombo;
		private System.Windows.Forms.ComboBox timeUnitCombo;
		private System.Windows.Forms.Label lengthUnit;
		private System.Windows.Forms.Label label1;
		private AggregateColsFrame aggregateColsFrame;
		private System.Windows.Forms.Label aggExplanationLabel;
		private System.Windows.Forms.GroupBox forecastGroupBox;
		private System.Windows.Forms.Label backwardUnit;
		private System.Windows.Forms.NumericUpDown backwards;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label forwardUnit;
		private System.Windows.Forms.NumericUpDown forwards;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox trendTypeGroupbox;
		private System.Windows.Forms.RadioButton trendNone;
		private System.Windows.Forms.RadioButton trendAverage;
		private System.Windows.Forms.RadioButton trendLinear;
		private FilterFrame filterFrame;
		private System.Windows.Forms.Label noTrendLabel;
		private System.Windows.Forms.Label trendingLabel;
		private System.Windows.Forms.Label generalLabel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private HavingFrame havingFrame;

		Type schema;
		TrendReportTemplateElement templateElement;
		/// <summary>
		/// All members of the schema. The constructor uses them to list DateTime fields,
		/// GetMemberExpr maps display names back to names, and the having frame receives them.
		/// </summary>
		SyviNia.Common.Member [] members;
		/// <summary>
		/// Summary keys restricted to DateTime. seriesIDSummary lists them after a leading
		/// organization entry, so trendSummaries[i] appears at combo index i+1.
		/// </summary>
		SyviNia.Common.Queries.SummaryInfo [] trendSummaries;
		SyviNia.Library.Localizer localizer;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrendElementWizalog));
			this.generalPage = new SyviNia.Common.Display.WizalogPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.generalLabel = new System.Windows.Forms.Label();
			this.seriesIDAliasLabel = new System.Windows.Forms.Label();
			this.seriesIDExprLabel = new System.Windows.Forms.Label();
			this.descLabel = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.descBox = new System.Windows.Forms.TextBox();
			this.nameBox = new SyviNia.Controls.DefaultTextBox();
			this.seriesIDAlias = new System.Windows.Forms.ComboBox();
			this.seriesIDSummary = new System.Windows.Forms.ComboBox();
			this.timePage = new SyviNia.Common.Display.WizalogPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.timeExplanationLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lengthUnit = new System.Windows.Forms.Label();
			this.limitChartLength = new System.Windows.Forms.CheckBox();
			this.chartLength = new System.Windows.Forms.NumericUpDown();
			this.timeUnit = new System.Windows.Forms.NumericUpDown();
			this.timeUnitLabel = new System.Windows.Forms.Label();
			this.timeFieldLabel = new System.Windows.Forms.Label();
			this.timeColumnCombo = new System.Windows.Forms.ComboBox();
			this.timeUnitCombo = new System.Windows.Forms.ComboBox();
			this.agregatesPage = new SyviNia.Common.Display.WizalogPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.aggExplanationLabel = new System.Windows.Forms.Label();
			this.aggregateColsFrame = new AggregateColsFrame();
			this.trendingPage = new SyviNia.Common.Display.WizalogPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.trendingLabel = new System.Windows.Forms.Label();
			this.noTrendLabel = new System.Windows.Forms.Label();
			this.forecastGroupBox = new System.Windows.Forms.GroupBox();
			this.backwardUnit = new System.Windows.Forms.Label();
			this.backwards = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.forwardUnit = new System.Windows.Forms.Label();
			this.forwards = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.trendTypeGroupbox = new System.Windows.Forms.GroupBox();
			this.trendNone = new System.Windows.Forms.RadioButton();
			this.trendAverage = new System.Windows.Forms.RadioButton();
			this.trendLinear = new System.Windows.Forms.RadioButton();
			this.filterPage = new SyviNia.Common.Display.WizalogPage();
			this.filterFrame = new FilterFrame();
			this.havingPage = new SyviNia.Common.Display.WizalogPage();
			this.havingFrame = new HavingFrame();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.generalPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.timePage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chartLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timeUnit)).BeginInit();
			this.agregatesPage.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.trendingPage.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.forecastGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.backwards)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.forwards)).BeginInit();
			this.trendTypeGroupbox.SuspendLayout();
			this.filterPage.SuspendLayout();
			this.havingPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 5;
			this.pageManager.Pages.Add(this.generalPage);
			this.pageManager.Pages.Add(this.timePage);
			this.pageManager.Pages.Add(this.agregatesPage);
			this.pageManager.Pages.Add(this.trendingPage);
			this.pageManager.Pages.Add(this.filterPage);
			this.pageManager.Pages.Add(this.havingPage);
			this.pageManager.Size = new System.Drawing.Size(554, 414);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(168, 6);
			this.buttonOk.Size = new System.Drawing.Size(75, 22);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(248, 6);
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 414);
			this.lowerPanel.Size = new System.Drawing.Size(554, 34);
			// 
			// clientPanel
			// 
			this.clientPanel.Size = new System.Drawing.Size(554, 414);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Size = new System.Drawing.Size(330, 33);
			// 
			// generalPage
			// 
			this.generalPage.Controls.Add(this.groupBox1);
			this.generalPage.Controls.Add(this.seriesIDAliasLabel);
			this.generalPage.Controls.Add(this.seriesIDExprLabel);
			this.generalPage.Controls.Add(this.descLabel);
			this.generalPage.Controls.Add(this.nameLabel);
			this.generalPage.Controls.Add(this.descBox);
			this.generalPage.Controls.Add(this.nameBox);
			this.generalPage.Controls.Add(this.seriesIDAlias);
			this.generalPage.Controls.Add(this.seriesIDSummary);
			this.generalPage.Description = "Choose a name and a series.";
			this.generalPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalPage.HelpTopic = null;
			this.generalPage.Indent = 0;
			this.generalPage.Location = new System.Drawing.Point(0, 0);
			this.generalPage.Manager = this.pageManager;
			this.generalPage.Name = "generalPage";
			this.generalPage.Size = new System.Drawing.Size(392, 356);
			this.generalPage.TabIndex = 0;
			this.generalPage.Text = "General";
			this.generalPage.Title = "General";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.generalLabel);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 184);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 160);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			// 
			// generalLabel
			// 
			this.generalLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalLabel.Location = new System.Drawing.Point(3, 16);
			this.generalLabel.Name = "generalLabel";
			this.generalLabel.Size = new System.Drawing.Size(370, 141);
			this.generalLabel.TabIndex = 0;
			this.generalLabel.Text = resources.GetString("generalLabel.Text");
			// 
			// seriesIDAliasLabel
			// 
			this.seriesIDAliasLabel.Location = new System.Drawing.Point(8, 144);
			this.seriesIDAliasLabel.Name = "seriesIDAliasLabel";
			this.seriesIDAliasLabel.Size = new System.Drawing.Size(80, 24);
			this.seriesIDAliasLabel.TabIndex = 6;
			this.seriesIDAliasLabel.Text = "Aliased by:";
			this.seriesIDAliasLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// seriesIDExprLabel
			// 
			this.seriesIDExprLabel.Location = new System.Drawing.Point(8, 112);
			this.seriesIDExprLabel.Name = "seriesIDExprLabel";
			this.seriesIDExprLabel.Size = new System.Drawing.Size(80, 24);
			this.seriesIDExprLabel.TabIndex = 4;
			this.seriesIDExprLabel.Text = "Series Field:";
			this.seriesIDExprLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// descLabel
			// 
			this.descLabel.Location = new System.Drawing.Point(8, 40);
			this.descLabel.Name = "descLabel";
			this.descLabel.Size = new System.Drawing.Size(80, 24);
			this.descLabel.TabIndex = 2;
			this.descLabel.Text = "Description:";
			this.descLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(8, 8);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(80, 24);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// descBox
			// 
			this.descBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.descBox.Location = new System.Drawing.Point(96, 40);
			this.descBox.Multiline = true;
			this.descBox.Name = "descBox";
			this.descBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descBox.Size = new System.Drawing.Size(288, 58);
			this.descBox.TabIndex = 3;
			this.descBox.Leave += new System.EventHandler(this.descBox_Leave);
			// 
			// nameBox
			// 
			this.nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nameBox.Location = new System.Drawing.Point(96, 8);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(288, 20);
			this.nameBox.TabIndex = 1;
			this.nameBox.NeedSetDefault += new SyviNia.Controls.NeedSetDefaultEventHandler(this.nameBox_NeedSetDefault);
			this.nameBox.Leave += new System.EventHandler(this.nameBox_Leave);
			// 
			// seriesIDAlias
			// 
			this.seriesIDAlias.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.seriesIDAlias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.seriesIDAlias.Location = new System.Drawing.Point(96, 144);
			this.seriesIDAlias.MaxDropDownItems = 20;
			this.seriesIDAlias.Name = "seriesIDAlias";
			this.seriesIDAlias.Size = new System.Drawing.Size(288, 21);
			this.seriesIDAlias.TabIndex = 7;
			this.seriesIDAlias.SelectedIndexChanged += new System.EventHandler(this.seriesIDAlias_SelectedIndexChanged);
			// 
			// seriesIDSummary
			// 
			this.seriesIDSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.seriesIDSummary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.seriesIDSummary.Location = new System.Drawing.Point(96, 112);
			this.seriesIDSummary.MaxDropDownItems = 20;
			this.seriesIDSummary.Name = "seriesIDSummary";
			this.seriesIDSummary.Size = new System.Drawing.Size(288, 21);
			this.seriesIDSummary.TabIndex = 5;
			this.seriesIDSummary.SelectedIndexChanged += new System.EventHandler(this.seriesIDSummary_SelectedIndexChanged);
			// 
			// timePage
			// 
			this.timePage.Controls.Add(this.groupBox2);
			this.timePage.Controls.Add(this.label1);
			this.timePage.Controls.Add(this.lengthUnit);
			this.timePage.Controls.Add(this.limitChartLength);
			this.timePage.Controls.Add(this.chartLength);
			this.timePage.Controls.Add(this.timeUnit);
			this.timePage.Controls.Add(this.timeUnitLabel);
			this.timePage.Controls.Add(this.timeFieldLabel);
			this.timePage.Controls.Add(this.timeColumnCombo);
			this.timePage.Controls.Add(this.timeUnitCombo);
			this.timePage.Description = "Choose a field for your charts\' time axis, and choose units.";
			this.timePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.timePage.HelpTopic = null;
			this.timePage.Indent = 0;
			this.timePage.Location = new System.Drawing.Point(0, 0);
			this.timePage.Manager = this.pageManager;
			this.timePage.Name = "timePage";
			this.timePage.Size = new System.Drawing.Size(392, 356);
			this.timePage.TabIndex = 0;
			this.timePage.Text = "Time Axis";
			this.timePage.Title = "Time Axis";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.timeExplanationLabel);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(376, 160);
			this.groupBox2.TabIndex = 11;
			this.groupBox2.TabStop = false;
			// 
			// timeExplanationLabel
			// 
			this.timeExplanationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.timeExplanationLabel.Location = new System.Drawing.Point(3, 16);
			this.timeExplanationLabel.Name = "timeExplanationLabel";
			this.timeExplanationLabel.Size = new System.Drawing.Size(370, 141);
			this.timeExplanationLabel.TabIndex = 0;
			this.timeExplanationLabel.Text = resources.GetString("timeExplanationLabel.Text");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 21);
			this.label1.TabIndex = 6;
			this.label1.Text = "Chart length:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lengthUnit
			// 
			this.lengthUnit.Enabled = false;
			this.lengthUnit.Location = new System.Drawing.Point(160, 96);
			this.lengthUnit.Name = "lengthUnit";
			this.lengthUnit.Size = new System.Drawing.Size(88, 21);
			this.lengthUnit.TabIndex = 8;
			this.lengthUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// limitChartLength
			// 
			this.limitChartLength.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.limitChartLength.Location = new System.Drawing.Point(8, 72);
			this.limitChartLength.Name = "limitChartLength";
			this.limitChartLength.Size = new System.Drawing.Size(240, 24);
			this.limitChartLength.TabIndex = 5;
			this.limitChartLength.Text = "Limit chart length and wrap data";
			this.limitChartLength.CheckedChanged += new System.EventHandler(this.limitChartLength_CheckedChanged);
			// 
			// chartLength
			// 
			this.chartLength.Enabled = false;
			this.chartLength.Location = new System.Drawing.Point(112, 96);
			this.chartLength.Maximum = new System.Decimal(new int[] {
																		9999,
																		0,
																		0,
																		0});
			this.chartLength.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.chartLength.Name = "chartLength";
			this.chartLength.Size = new System.Drawing.Size(48, 20);
			this.chartLength.TabIndex = 7;
			this.chartLength.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			// 
			// timeUnit
			// 
			this.timeUnit.Location = new System.Drawing.Point(96, 40);
			this.timeUnit.Maximum = new System.Decimal(new int[] {
																	 9999,
																	 0,
																	 0,
																	 0});
			this.timeUnit.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.timeUnit.Name = "timeUnit";
			this.timeUnit.Size = new System.Drawing.Size(48, 20);
			this.timeUnit.TabIndex = 3;
			this.timeUnit.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// timeUnitLabel
			// 
			this.timeUnitLabel.Location = new System.Drawing.Point(8, 40);
			this.timeUnitLabel.Name = "timeUnitLabel";
			this.timeUnitLabel.Size = new System.Drawing.Size(80, 21);
			this.timeUnitLabel.TabIndex = 2;
			this.timeUnitLabel.Text = "Time Unit:";
			this.timeUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timeFieldLabel
			// 
			this.timeFieldLabel.Location = new System.Drawing.Point(8, 8);
			this.timeFieldLabel.Name = "timeFieldLabel";
			this.timeFieldLabel.Size = new System.Drawing.Size(80, 21);
			this.timeFieldLabel.TabIndex = 0;
			this.timeFieldLabel.Text = "Time Field:";
			this.timeFieldLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timeColumnCombo
			// 
			this.timeColumnCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.timeColumnCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.timeColumnCombo.Location = new System.Drawing.Point(96, 8);
			this.timeColumnCombo.Name = "timeColumnCombo";
			this.timeColumnCombo.Size = new System.Drawing.Size(288, 21);
			this.timeColumnCombo.TabIndex = 1;
			this.timeColumnCombo.SelectedIndexChanged += new System.EventHandler(this.timeColumnCombo_SelectedIndexChanged);
			// 
			// timeUnitCombo
			// 
			this.timeUnitCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.timeUnitCombo.Location = new System.Drawing.Point(152, 40);
			this.timeUnitCombo.Name = "timeUnitCombo";
			this.timeUnitCombo.Size = new System.Drawing.Size(88, 21);
			this.timeUnitCombo.TabIndex = 4;
			this.timeUnitCombo.SelectedIndexChanged += new System.EventHandler(this.timeUnitCombo_SelectedIndexChanged);
			// 
			// agregatesPage
			// 
			this.agregatesPage.Controls.Add(this.groupBox3);
			this.agregatesPage.Controls.Add(this.aggregateColsFrame);
			this.agregatesPage.Description = "Choose what aggregates you would like charted.";
			this.agregatesPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.agregatesPage.HelpTopic = null;
			this.agregatesPage.Indent = 0;
			this.agregatesPage.Location = new System.Drawing.Point(0, 0);
			this.agregatesPage.Manager = this.pageManager;
			this.agregatesPage.Name = "agregatesPage";
			this.agregatesPage.Size = new System.Drawing.Size(392, 356);
			this.agregatesPage.TabIndex = 0;
			this.agregatesPage.Text = "Aggregates";
			this.agregatesPage.Title = "Aggregates";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.aggExplanationLabel);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(8, 160);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(376, 184);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			// 
			// aggExplanationLabel
			// 
			this.aggExplanationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aggExplanationLabel.Location = new System.Drawing.Point(3, 16);
			this.aggExplanationLabel.Name = "aggExplanationLabel";
			this.aggExplanationLabel.Size = new System.Drawing.Size(370, 165);
			this.aggExplanationLabel.TabIndex = 0;
			this.aggExplanationLabel.Text = resources.GetString("aggExplanationLabel.Text");
			// 
			// aggregateColsFrame
			// 
			this.aggregateColsFrame.AggregateCols = null;
			this.aggregateColsFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.aggregateColsFrame.BackColor = System.Drawing.Color.Transparent;
			this.aggregateColsFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.aggregateColsFrame.Location = new System.Drawing.Point(8, 8);
			this.aggregateColsFrame.Name = "aggregateColsFrame";
			this.aggregateColsFrame.Schema = null;
			this.aggregateColsFrame.SeparateEnabled = false;
			this.aggregateColsFrame.Size = new System.Drawing.Size(376, 144);
			this.aggregateColsFrame.TabIndex = 0;
			this.aggregateColsFrame.ColumnsChanged += new System.EventHandler(this.aggregateColsFrame_ColumnsChanged);
			// 
			// trendingPage
			// 
			this.trendingPage.Controls.Add(this.groupBox4);
			this.trendingPage.Controls.Add(this.forecastGroupBox);
			this.trendingPage.Controls.Add(this.trendTypeGroupbox);
			this.trendingPage.Description = "Choose a trend type, and choose forecasting options.";
			this.trendingPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trendingPage.HelpTopic = null;
			this.trendingPage.Indent = 0;
			this.trendingPage.Location = new System.Drawing.Point(0, 0);
			this.trendingPage.Manager = this.pageManager;
			this.trendingPage.Name = "trendingPage";
			this.trendingPage.Size = new System.Drawing.Size(392, 356);
			this.trendingPage.TabIndex = 0;
			this.trendingPage.Text = "Trending";
			this.trendingPage.Title = "Trending";
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.trendingLabel);
			this.groupBox4.Controls.Add(this.noTrendLabel);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(8, 184);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(376, 160);
			this.groupBox4.TabIndex = 2;
			this.groupBox4.TabStop = false;
			// 
			// trendingLabel
			// 
			this.trendingLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.trendingLabel.Location = new System.Drawing.Point(3, 16);
			this.trendingLabel.Name = "trendingLabel";
			this.trendingLabel.Size = new System.Drawing.Size(370, 71);
			this.trendingLabel.TabIndex = 0;
			this.trendingLabel.Text = resources.GetString("trendingLabel.Text");
			// 
			// noTrendLabel
			// 
			this.noTrendLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.noTrendLabel.Location = new System.Drawing.Point(8, 112);
			this.noTrendLabel.Name = "noTrendLabel";
			this.noTrendLabel.Size = new System.Drawing.Size(296, 24);
			this.noTrendLabel.TabIndex = 1;
			this.noTrendLabel.Text = "Trending is not available because the \'Limit chart length \r\nand wrap data\' box is " +
				"checked on the Time Axis page.";
			this.noTrendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.noTrendLabel.Visible = false;
			// 
			// forecastGroupBox
			// 
			this.forecastGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.forecastGroupBox.Controls.Add(this.backwardUnit);
			this.forecastGroupBox.Controls.Add(this.backwards);
			this.forecastGroupBox.Controls.Add(this.label4);
			this.forecastGroupBox.Controls.Add(this.forwardUnit);
			this.forecastGroupBox.Controls.Add(this.forwards);
			this.forecastGroupBox.Controls.Add(this.label2);
			this.forecastGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.forecastGroupBox.Location = new System.Drawing.Point(192, 80);
			this.forecastGroupBox.Name = "forecastGroupBox";
			this.forecastGroupBox.Size = new System.Drawing.Size(192, 96);
			this.forecastGroupBox.TabIndex = 1;
			this.forecastGroupBox.TabStop = false;
			this.forecastGroupBox.Text = "Forecast";
			// 
			// backwardUnit
			// 
			this.backwardUnit.Location = new System.Drawing.Point(120, 58);
			this.backwardUnit.Name = "backwardUnit";
			this.backwardUnit.Size = new System.Drawing.Size(64, 23);
			this.backwardUnit.TabIndex = 5;
			this.backwardUnit.Text = "periods";
			// 
			// backwards
			// 
			this.backwards.Location = new System.Drawing.Point(64, 56);
			this.backwards.Maximum = new System.Decimal(new int[] {
																	  999,
																	  0,
																	  0,
																	  0});
			this.backwards.Name = "backwards";
			this.backwards.Size = new System.Drawing.Size(48, 20);
			this.backwards.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 58);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 23);
			this.label4.TabIndex = 3;
			this.label4.Text = "Backward:";
			// 
			// forwardUnit
			// 
			this.forwardUnit.Location = new System.Drawing.Point(120, 26);
			this.forwardUnit.Name = "forwardUnit";
			this.forwardUnit.Size = new System.Drawing.Size(64, 23);
			this.forwardUnit.TabIndex = 2;
			this.forwardUnit.Text = "periods";
			// 
			// forwards
			// 
			this.forwards.Location = new System.Drawing.Point(64, 24);
			this.forwards.Maximum = new System.Decimal(new int[] {
																	 999,
																	 0,
																	 0,
																	 0});
			this.forwards.Name = "forwards";
			this.forwards.Size = new System.Drawing.Size(48, 20);
			this.forwards.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Forward:";
			// 
			// trendTypeGroupbox
			// 
			this.trendTypeGroupbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.trendTypeGroupbox.Controls.Add(this.trendNone);
			this.trendTypeGroupbox.Controls.Add(this.trendAverage);
			this.trendTypeGroupbox.Controls.Add(this.trendLinear);
			this.trendTypeGroupbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.trendTypeGroupbox.Location = new System.Drawing.Point(8, 8);
			this.trendTypeGroupbox.Name = "trendTypeGroupbox";
			this.trendTypeGroupbox.Size = new System.Drawing.Size(176, 168);
			this.trendTypeGroupbox.TabIndex = 0;
			this.trendTypeGroupbox.TabStop = false;
			this.trendTypeGroupbox.Text = "Trend type";
			// 
			// trendNone
			// 
			this.trendNone.Image = ((System.Drawing.Image)(resources.GetObject("trendNone.Image")));
			this.trendNone.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.trendNone.Location = new System.Drawing.Point(8, 24);
			this.trendNone.Name = "trendNone";
			this.trendNone.Size = new System.Drawing.Size(152, 40);
			this.trendNone.TabIndex = 0;
			this.trendNone.Tag = "nocandy";
			this.trendNone.Text = "no trend curve";
			this.trendNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.trendNone.CheckedChanged += new System.EventHandler(this.trend_CheckedChanged);
			// 
			// trendAverage
			// 
			this.trendAverage.Image = ((System.Drawing.Image)(resources.GetObject("trendAverage.Image")));
			this.trendAverage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.trendAverage.Location = new System.Drawing.Point(8, 72);
			this.trendAverage.Name = "trendAverage";
			this.trendAverage.Size = new System.Drawing.Size(144, 40);
			this.trendAverage.TabIndex = 1;
			this.trendAverage.Tag = "nocandy";
			this.trendAverage.Text = "Average line";
			this.trendAverage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.trendAverage.CheckedChanged += new System.EventHandler(this.trend_CheckedChanged);
			// 
			// trendLinear
			// 
			this.trendLinear.Image = ((System.Drawing.Image)(resources.GetObject("trendLinear.Image")));
			this.trendLinear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.trendLinear.Location = new System.Drawing.Point(8, 120);
			this.trendLinear.Name = "trendLinear";
			this.trendLinear.Size = new System.Drawing.Size(112, 40);
			this.trendLinear.TabIndex = 2;
			this.trendLinear.Tag = "nocandy";
			this.trendLinear.Text = "Linear";
			this.trendLinear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.trendLinear.CheckedChanged += new System.EventHandler(this.trend_CheckedChanged);
			// 
			// filterPage
			// 
			this.filterPage.Controls.Add(this.filterFrame);
			this.filterPage.Description = "Set up a filter or filters.";
			this.filterPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterPage.HelpTopic = null;
			this.filterPage.Indent = 0;
			this.filterPage.Location = new System.Drawing.Point(0, 0);
			this.filterPage.Manager = this.pageManager;
			this.filterPage.Name = "filterPage";
			this.filterPage.Size = new System.Drawing.Size(392, 356);
			this.filterPage.TabIndex = 0;
			this.filterPage.Text = "Filters";
			this.filterPage.Title = "Filters";
			// 
			// filterFrame
			// 
			this.filterFrame.AllowedMembers = null;
			this.filterFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.filterFrame.BackColor = System.Drawing.Color.Transparent;
			this.filterFrame.Filter = null;
			this.filterFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.filterFrame.Location = new System.Drawing.Point(8, 8);
			this.filterFrame.Name = "filterFrame";
			this.filterFrame.Schema = null;
			this.filterFrame.Size = new System.Drawing.Size(376, 338);
			this.filterFrame.TabIndex = 4;
			// 
			// havingPage
			// 
			this.havingPage.Controls.Add(this.havingFrame);
			this.havingPage.Description = "Set up more filters.";
			this.havingPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.havingPage.HelpTopic = null;
			this.havingPage.Indent = 0;
			this.havingPage.Location = new System.Drawing.Point(0, 0);
			this.havingPage.Manager = this.pageManager;
			this.havingPage.Name = "havingPage";
			this.havingPage.Size = new System.Drawing.Size(392, 356);
			this.havingPage.TabIndex = 0;
			this.havingPage.Text = "Having";
			this.havingPage.Title = "Having";
			// 
			// havingFrame
			// 
			this.havingFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.havingFrame.BackColor = System.Drawing.Color.Transparent;
			this.havingFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.havingFrame.Location = new System.Drawing.Point(8, 8);
			this.havingFrame.Name = "havingFrame";
			this.havingFrame.Size = new System.Drawing.Size(376, 144);
			this.havingFrame.TabIndex = 3;
			// 
			// TrendElementWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 448);
			this.Name = "TrendElementWizalog";
			this.Text = "Trend Element";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.generalPage.ResumeLayout(false);
			this.generalPage.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.timePage.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chartLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timeUnit)).EndInit();
			this.agregatesPage.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.trendingPage.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.forecastGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.backwards)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.forwards)).EndInit();
			this.trendTypeGroupbox.ResumeLayout(false);
			this.filterPage.ResumeLayout(false);
			this.havingPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Returns the same element passed to the constructor, which the handlers and Commit edit
		/// in place.
		/// </summary>
		public SyviNia.Reports.TrendReportTemplateElement TemplateElement 
		{
			get 
			{
				return templateElement;
			}
		}

		public TrendElementWizalog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SyviNia.Library.EyeCandy.UpdateUI(this);
			noTrendLabel.Image = Common.Icons.Toolbar.GetImage("Warning");
			SyviNia.Library.EyeCandy.UpdateUI(this);
			Analyzer.Localize(this);
			localizer = Analyzer.GetLocalizer("TrendElementWizalog");
			
			// These five entries must stay in this order. SelectedTimeUnit maps indices 0 to 4 to
			// Year, Month, Week, Day and Hour.
			timeUnitCombo.Items.Add(TrendReportTemplate.GetTimeUnitDisplay(TrendTimeUnit.Year));
			timeUnitCombo.Items.Add(TrendReportTemplate.GetTimeUnitDisplay(TrendTimeUnit.Month));
			timeUnitCombo.Items.Add(TrendReportTemplate.GetTimeUnitDisplay(TrendTimeUnit.Week));
			timeUnitCombo.Items.Add(TrendReportTemplate.GetTimeUnitDisplay(TrendTimeUnit.Day));
			timeUnitCombo.Items.Add(TrendReportTemplate.GetTimeUnitDisplay(TrendTimeUnit.Hour));
		}

		/// <summary>
		/// Chains to the parameterless constructor so the controls and time-unit items exist before
		/// the schema-dependent combos are filled.
		/// </summary>
		public TrendElementWizalog(Type schema, TrendReportTemplateElement element):this()
		{
			this.schema = schema;
            this.templateElement = element;

			SyviNia.Common.Queries.Summaries summaries = Common.Queries.Summaries.Get(schema, null, true, true);
			trendSummaries = summaries.GetKeys(false, new Type[] {typeof(DateTime)});

			// The organization entry goes first, so an empty series field maps to index 0 in
			// GetSummaryIndex.
			seriesIDSummary.Items.Add(Reports.GlobalObject.Organization);
			foreach (Common.Queries.SummaryInfo summary in trendSummaries)
				seriesIDSummary.Items.Add(summary.ToString());

			members = Common.Member.GetMembers(schema);
			
			foreach (Common.Member m in members)
			{
				if (m.Type == typeof(DateTime))
				{
					timeColumnCombo.Items.Add(m.DisplayName);
				}
			}
		}

		/// <summary>
		/// Index 0 is always the localized "None" entry, which the alias handler turns into an
		/// empty AliasName. The list depends on the element's current series display and field, so
		/// it must be rebuilt after the series changes.
		/// </summary>
		public void BuildAliasList()
		{
			seriesIDAlias.Items.Clear();
			seriesIDAlias.Items.Add(localizer["None"]);
			foreach(SyviNia.Common.Alias alias in Analyzer.Aliases.FindForSummary(templateElement.AggregateCols.Schema, templateElement.SeriesIDColumnDisplay, templateElement.SeriesIDColumnField))
				seriesIDAlias.Items.Add(alias.Name);
		}

		protected override void Restore()
		{
			base.Restore();
			
			nameBox.Text = templateElement.Name;
			descBox.Text = templateElement.Description;

			SelectedTimeUnit = templateElement.TimeUnit;
			timeUnit.Value = templateElement.TimeGroup;
			// long.MaxValue in TimeWrap means no wrapping, and Commit writes it back when the box
			// is cleared. A change to Checked runs limitChartLength_CheckedChanged, which disables
			// trending.
			limitChartLength.Checked = (templateElement.TimeWrap != long.MaxValue);
			if (limitChartLength.Checked)
			{
				// The stored value is clamped to the control's maximum of 9999. A stored wrap of
				// 20000 shows as 9999, and Commit then saves 9999.
				chartLength.Value = Math.Min(templateElement.TimeWrap, chartLength.Maximum);
			}
			// A trend type outside the three cases leaves the radio buttons as they were.
			switch(templateElement.TrendType)
			{
				case SyviNia.Reports.TrendType.None:
					trendNone.Checked = true;
					break;
				case SyviNia.Reports.TrendType.Average:
					trendAverage.Checked = true;
					break;
				case SyviNia.Reports.TrendType.Linear:
					trendLinear.Checked = true;
					break;
			}
			backwards.Value = templateElement.Backwards;
			forwards.Value = templateElement.Forwards;
			filterFrame.Filter = templateElement.HitFilter;
			filterFrame.Schema = this.schema;
			this.filterFrame.Restore();
			SyviNia.Common.Queries.Summaries.Get(templateElement.AggregateCols.Schema).CreateAggregateColumns();
			Refresh();
		}
		
		/// <summary>
		/// Series, alias and time column are not written here because their selection handlers
		/// already stored them in the element.
		/// </summary>
		protected override void Commit()
		{
			base.Commit();

			templateElement.Name = nameBox.Text;
			templateElement.Description = descBox.Text;

			templateElement.TimeUnit = SelectedTimeUnit;
			templateElement.TimeGroup = (int)timeUnit.Value;
			templateElement.TimeWrap = (limitChartLength.Checked) ? (long)chartLength.Value : System.Int64.MaxValue;
			// The radios share one group box, so at most one is checked. If none is checked,
			// TrendType keeps its previous value.
			if (trendNone.Checked)
				templateElement.TrendType = TrendType.None;
			if (trendAverage.Checked)
				templateElement.TrendType = TrendType.Average;
			if (trendLinear.Checked)
				templateElement.TrendType = TrendType.Linear;
			// Forecast periods are saved only while the forecast group is enabled, as set by the
			// limit and trend handlers; otherwise they are saved as 0.
			templateElement.Backwards = (forecastGroupBox.Enabled) ? (int)backwards.Value : 0;
			templateElement.Forwards = (forecastGroupBox.Enabled) ? (int)forwards.Value : 0;

			// The frame is committed first so Filter holds its edits before it is copied.
			filterFrame.Commit();
			templateElement.HitFilter = filterFrame.Filter;
			templateElement.Having = havingFrame.GetHavingClause();
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			// Validation also stores the name in the element. An empty name adds the RequireName
			// message.
			templateElement.Name = nameBox.Text;
			if (templateElement.Name.CompareTo("") == 0)
				e.Append(localizer["RequireName"]);

			// The filter is checked only once Restore has given the frame a schema. A null return
			// type passes. Parse and semantic errors become messages instead of propagating.
			if (filterFrame.Schema != null)
			{
				try
				{
					Type returnType = filterFrame.ValidateExpression();
					if (returnType != null && returnType != typeof(bool))
					{
						e.Append(localizer.GetString("Filters.WarnBooleanFunctionExpected"));
					}
				}
				catch (ParseException)
				{
					e.Append(localizer.GetString("Filters.WarnFilterNotParsed"));
				}
				catch (SemanticException se)
				{
					e.Append(localizer.GetFormat("Filters.WarnInvalidFilter", se.Message));
				}
			}
		}

		/// <summary>
		/// Maps a series expression to its combo index. An empty expression gives 0 (organization),
		/// a match at trendSummaries[i] gives i+1, and no match gives -1. Example: a match at
		/// trendSummaries[2] returns 3. The loop stops at the first match.
		/// </summary>
		private int GetSummaryIndex(string summaryExpr)
		{
			int index;
			if (summaryExpr == "")
				index = 0;
			else
			{
				index = -1;
				for (int i = 0; index == -1 && i < trendSummaries.Length; i++)
				{
					if (trendSummaries[i].Expression.CompareTo(summaryExpr) == 0)
						index = i + 1;
				}
			}
			return index;
		}

		public override void Refresh()
		{
			base.Refresh();
			
			int summaryIndex = GetSummaryIndex(templateElement.SeriesIDColumnField);
			// An unknown series falls back to the first entry. A changed SelectedIndex runs
			// seriesIDSummary_SelectedIndexChanged, which calls Refresh again. That second pass
			// computes the same index and raises no further event.
			if (summaryIndex == -1 && seriesIDSummary.Items.Count > 0)
				summaryIndex = 0;
			seriesIDSummary.SelectedIndex = summaryIndex;

			BuildAliasList();

			int aliasIndex = 0;
			// An empty or no-longer-listed alias selects "None" at index 0.
			if (templateElement.AliasName != "")
			{
				aliasIndex = seriesIDAlias.Items.IndexOf(templateElement.AliasName);
				if (aliasIndex == -1)
					aliasIndex = 0;
			}
			seriesIDAlias.SelectedIndex = aliasIndex;
			
			// An unknown time column falls back to the first entry. With an empty combo the index
			// stays -1 and nothing is selected.
			int xDateIndex = timeColumnCombo.Items.IndexOf(templateElement.TimeColumnDisplay);
			if (xDateIndex == -1 && timeColumnCombo.Items.Count > 0)
				xDateIndex = 0;
			timeColumnCombo.SelectedIndex = xDateIndex;

			int timeUnitIndex = timeUnitCombo.Items.IndexOf(TrendReportTemplate.GetTimeUnitDisplay(templateElement.TimeUnit));
			if (timeUnitIndex == -1 && timeUnitCombo.Items.Count > 0)
				timeUnitIndex = 0;
			timeUnitCombo.SelectedIndex = timeUnitIndex;

			this.aggregateColsFrame.Schema = this.schema;
			this.aggregateColsFrame.AggregateCols = templateElement.AggregateCols;
			// Default columns are added after the frame receives the collection, and the check
			// view is then sized to the final count.
			templateElement.AggregateCols.AddDefaultCols();
			this.aggregateColsFrame.CheckView.Count = templateElement.AggregateCols.Count;
			UpdateHavingCols(summaryIndex);
		}

		/// <summary>
		/// Offers only checked aggregate columns to the having frame. With the organization series
		/// (index 0), having is disabled and its clause cleared. Otherwise the element's stored
		/// clause is shown.
		/// </summary>
		private void UpdateHavingCols(int summaryIndex)
		{
			ArrayList list = new ArrayList();
			foreach(AggregateCol aggCol in templateElement.AggregateCols)
			{
				if(aggCol.IsChecked)
				{
					list.Add(aggCol.GetColumn());
				}
			}
			
			Column [] columns = (Column[])list.ToArray(typeof(Column));
			havingFrame.SetAvailableColumns(columns, members);
			if (summaryIndex == 0)
			{
				havingFrame.Enabled = false;
				havingFrame.SetHavingClause(null);
			}
			else 
			{
				havingFrame.Enabled = true;
				havingFrame.SetHavingClause(templateElement.Having);
			}
		}

		private void seriesIDSummary_SelectedIndexChanged(object sender, EventArgs e)
		{
			string t = (string)seriesIDSummary.SelectedItem;
			templateElement.SeriesIDColumnField = GetSummaryExpr(t);
			templateElement.SeriesIDColumnDisplay = t;

			// The organization series has no separate series to graph, so every column's
			// SeparateGraph is cleared and the option is disabled.
			if (t.CompareTo(Reports.GlobalObject.Organization) == 0)
			{
				this.aggregateColsFrame.SeparateEnabled = false;
				foreach(AggregateCol aggCol in templateElement.AggregateCols)
				{
					aggCol.SeparateGraph = false;
				}
			}
			else
			{
				this.aggregateColsFrame.SeparateEnabled = true;
			}
			
			BuildAliasList();
			Refresh();

			// Recomputes the default name from the new series, through nameBox_NeedSetDefault.
			this.nameBox.OnSetDefault();
		}

		private void seriesIDAlias_SelectedIndexChanged(object sender, EventArgs e)
		{
			string aliasName;

			// Index 0 is the "None" entry, stored as an empty alias.
			if (seriesIDAlias.SelectedIndex == 0)
				aliasName = "";
			else
				aliasName = (string)seriesIDAlias.SelectedItem;

			templateElement.AliasName = aliasName;
			this.nameBox.OnSetDefault();
		}

		/// <summary>
		/// Reverses the series display text to its expression, using the first match. No match
		/// returns "", so the organization entry maps back to index 0 in GetSummaryIndex.
		/// </summary>
		private string GetSummaryExpr(string displayName)
		{
			string expr = "";
			for (int i = 0; expr.CompareTo("") == 0 && i < trendSummaries.Length; i++)
			{
				if (displayName.CompareTo(trendSummaries[i].ToString()) == 0)
					expr = trendSummaries[i].Expression;
			}
			return expr;
		}


		/// <summary>
		/// Turns a member's display name into its bracketed name. For example, a member named
		/// OrderDate gives "[OrderDate]". No match returns "".
		/// </summary>
		private string GetMemberExpr(string displayName)
		{
			string expr = "";
			for (int i = 0; expr.CompareTo("") == 0 && i < members.Length; i++)
			{
				if (displayName.CompareTo(members[i].DisplayName) == 0)
					expr = "[" + members[i].Name + "]";
			}
			return expr;
		}
		
		private void timeColumnCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string t = (string)timeColumnCombo.SelectedItem;
			templateElement.TimeColumnField = GetMemberExpr(t);
			templateElement.TimeColumnDisplay = t;
		}

		TrendTimeUnit SelectedTimeUnit
		{
			get {
				// A cleared selection (-1) or any index above 4 falls back to Week.
				switch(timeUnitCombo.SelectedIndex)
				{
					case 0:
						return TrendTimeUnit.Year;
					case 1:
						return TrendTimeUnit.Month;
					case 2:
						return TrendTimeUnit.Week;
					case 3:
						return TrendTimeUnit.Day;
					case 4:
						return TrendTimeUnit.Hour;
					default:
						return TrendTimeUnit.Week;
				}
			}

			set {
				// A unit not listed leaves i at -1, which clears the combo selection.
				int i = -1;
				switch(value)
				{
					case TrendTimeUnit.Year:
						i = 0;
						break;
					case TrendTimeUnit.Month:
						i = 1;
						break;
					case TrendTimeUnit.Week:
						i = 2;
						break;
					case TrendTimeUnit.Day:
						i = 3;
						break;
					case TrendTimeUnit.Hour:
						i = 4;
						break;
				}
				timeUnitCombo.SelectedIndex = i;
			}
		}
		
		/// <summary>
		/// Shows the chosen unit text next to the chart length and both forecast counts.
		/// </summary>
		private void timeUnitCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			string t = (string)timeUnitCombo.SelectedItem;
			templateElement.TimeUnit = SelectedTimeUnit;
			
			lengthUnit.Text = t;
			forwardUnit.Text = t;
			backwardUnit.Text = t;
		}

		private void nameBox_Leave(object sender, EventArgs e)
		{
			templateElement.Name = nameBox.Text;
		}
		
		private void descBox_Leave(object sender, EventArgs e)
		{
			templateElement.Description = descBox.Text;
		}

		/// <summary>
		/// Wrapping data disables trending and shows the warning label. Forecast is enabled only
		/// when wrapping is off and the trend is not None.
		/// </summary>
		private void limitChartLength_CheckedChanged(object sender, EventArgs e)
		{
			bool limitTime = limitChartLength.Checked;
			chartLength.Enabled = limitTime;
			lengthUnit.Enabled = limitTime;
			noTrendLabel.Visible = limitTime;
			this.trendingLabel.Enabled = !limitTime;
			this.trendTypeGroupbox.Enabled = !limitTime;
			this.forecastGroupBox.Enabled = !limitTime && !this.trendNone.Checked;
		}

		/// <summary>
		/// Forecast is enabled only for a Linear trend with wrapping off.
		/// </summary>
		private void trend_CheckedChanged(object sender, EventArgs e)
		{
			this.forecastGroupBox.Enabled = !limitChartLength.Checked && this.trendLinear.Checked;
		}

		/// <summary>
		/// Rechecks which aggregate columns the having frame may use, keeping the current series
		/// index.
		/// </summary>
		private void aggregateColsFrame_ColumnsChanged(object sender, EventArgs e)
		{
			UpdateHavingCols(this.seriesIDSummary.SelectedIndex);
		}

		/// <summary>
		/// The default name is the series text plus the alias in parentheses unless it is "None".
		/// For example, series "Region" with alias "Sales" gives "Region (Sales)".
		/// </summary>
		private void nameBox_NeedSetDefault(object sender, SyviNia.Controls.NeedSetDefaultEventArgs e)
		{
			e.DefaultText = seriesIDSummary.Text;
			if (seriesIDAlias.Text != localizer["None"])
				e.DefaultText += " (" + seriesIDAlias.Text + ")";
		}
	}
}
