/*
 * Two OK/Cancel dialogs wrap a QueryAggregateFrame for editing one aggregate column. Schema and
 * Column pass straight through to the frame. Restore loads the stored state into the controls,
 * Commit writes the frame's changes before the base commit, and OnValidate blocks OK while the
 * name or a needed expression is blank. The second dialog adds an Options tab whose three check
 * boxes are backed by bool fields: the fields are copied into the boxes in Restore and back out in
 * Commit.
 */
#region --- Using directives ---

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Library;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Analyzer;

#endregion --- Using directives ---

namespace SyviNia.Analyzer.Display
{
	#region --- Class QueryAggregateDialog ---

	public class QueryAggregateDialog : OkCancelDialog
	{
		#region --- Constructors ---
		
		public QueryAggregateDialog()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Localize strings
			Analyzer.Localize(this);
		}

		#endregion --- Constructors ---
    
		#region --- Implementation ---

		#region --- Component Designer generated code ---
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.queryAggregateFrame = new QueryAggregateFrame();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 219);
			this.lowerPanel.Size = new System.Drawing.Size(396, 38);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.queryAggregateFrame);
			this.clientPanel.Size = new System.Drawing.Size(396, 219);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(220, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 38);
			// 
			// queryAggregateFrame
			// 
			this.queryAggregateFrame.BackColor = System.Drawing.SystemColors.Control;
			this.queryAggregateFrame.Column = null;
			this.queryAggregateFrame.Location = new System.Drawing.Point(16, 15);
			this.queryAggregateFrame.Name = "queryAggregateFrame";
			this.queryAggregateFrame.Schema = null;
			this.queryAggregateFrame.SelectedAggregate = SyviNia.Common.Queries.Aggregate.Sum;
			this.queryAggregateFrame.Size = new System.Drawing.Size(368, 193);
			this.queryAggregateFrame.TabIndex = 0;
			// 
			// QueryAggregateDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(396, 257);
			this.Name = "QueryAggregateDialog";
			this.Text = "Aggregate";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion --- Component Designer generated code ---

		#endregion --- Implementation ---

		#region --- Fields ---

		private QueryAggregateFrame queryAggregateFrame;

		#endregion --- Fields ---

		#region --- Properties ---

		/// <summary>
		/// Has no storage of its own; it reads and writes the frame's Schema.
		/// </summary>
		public Type Schema 
		{ 
			get { return this.queryAggregateFrame.Schema; }
			set { this.queryAggregateFrame.Schema = value; }
		}

		public Column Column 
		{ 
			get { return this.queryAggregateFrame.Column; }
			set { this.queryAggregateFrame.Column = value; }
		}

		#endregion --- Properties ---

		#region --- Methods ---

		/// <summary>
		/// The base restore runs first, and then the frame loads its own controls.
		/// </summary>
		protected override void Restore()
		{
			base.Restore();
			this.queryAggregateFrame.Restore();			
		}

		protected override void Commit()
		{
			this.queryAggregateFrame.Commit();

			// Commit base dialog last or form will close without allowing the
			// frame to do continue with the commit
			base.Commit();
		}

		#endregion --- Methods ---

		#region --- Events ---

		/// <summary>
		/// Trim makes a name made only of spaces count as blank. A Count aggregate needs no
		/// expression, so Count with an empty expression passes, while Sum with an empty expression
		/// adds the RequireExpression message.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			Aggregate aggregate = this.queryAggregateFrame.SelectedAggregate;

			if(this.queryAggregateFrame.displayBox.Text.Trim() == "")
				e.Append(localizer["RequireName"]);

			if(aggregate != Aggregate.Count && this.queryAggregateFrame.expressionCombo.Text.Trim() == "")
				e.Append(localizer["RequireExpression"]);
		}

		#endregion --- Events ---

		#region --- Localizer ---
		/// <summary>
		/// Created with the instance, before InitializeComponent runs, so OnValidate can always
		/// read messages from it.
		/// </summary>
		private SyviNia.Library.Localizer localizer = Analyzer.GetLocalizer("QueryAggregateDialog");
		#endregion
	}
	#endregion --- Class QueryAggregateDialog ---

	#region --- Class QueryAggregateDialogSeparateGraph ---

	/// <summary>
	/// Same aggregate editing as QueryAggregateDialog, with an extra tab of output options.
	/// </summary>
	public class QueryAggregateDialogSeparateGraph : OkCancelDialog
	{
		#region private variables
		
		private System.ComponentModel.IContainer components;
		private CheckBox separateGraphCheckBox;
		private CheckBox includeTableCheck;
		private CheckBox includeChartsCheck;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private QueryAggregateFrame queryAggregateFrame;
		/// <summary>
		/// Only sets whether the separate-graph box can be changed; Commit never writes it back.
		/// </summary>
		private bool separateEnabled;
		private bool separateGraph;
		private SyviNia.Library.Localizer localizer = Analyzer.GetLocalizer("QueryAggregateDialogSeparateGraph");
		/// <summary>
		/// Both default to true, so the chart and table boxes start checked unless the caller
		/// changes them before Restore.
		/// </summary>
		private bool includeChart = true;
		private bool includeTable = true;

		#endregion

		#region constructors

		public QueryAggregateDialogSeparateGraph()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Localize strings
			Analyzer.Localize(this);
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.queryAggregateFrame = new QueryAggregateFrame();
			this.separateGraphCheckBox = new System.Windows.Forms.CheckBox();
			this.includeChartsCheck = new System.Windows.Forms.CheckBox();
			this.includeTableCheck = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 256);
			this.lowerPanel.Size = new System.Drawing.Size(469, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.tabControl1);
			this.clientPanel.Size = new System.Drawing.Size(469, 256);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(293, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// queryAggregateFrame
			// 
			this.queryAggregateFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.queryAggregateFrame.BackColor = System.Drawing.Color.Transparent;
			this.queryAggregateFrame.Column = null;
			this.queryAggregateFrame.Location = new System.Drawing.Point(8, 7);
			this.queryAggregateFrame.Name = "queryAggregateFrame";
			this.queryAggregateFrame.Schema = null;
			this.queryAggregateFrame.SelectedAggregate = SyviNia.Common.Queries.Aggregate.Sum;
			this.queryAggregateFrame.Size = new System.Drawing.Size(432, 201);
			this.queryAggregateFrame.TabIndex = 0;
			// 
			// separateGraphCheckBox
			// 
			this.separateGraphCheckBox.Location = new System.Drawing.Point(8, 7);
			this.separateGraphCheckBox.Name = "separateGraphCheckBox";
			this.separateGraphCheckBox.Size = new System.Drawing.Size(352, 16);
			this.separateGraphCheckBox.TabIndex = 1;
			this.separateGraphCheckBox.Text = "Create a separate graph for each value in the Series ID column";
			// 
			// includeChartsCheck
			// 
			this.includeChartsCheck.Location = new System.Drawing.Point(8, 30);
			this.includeChartsCheck.Name = "includeChartsCheck";
			this.includeChartsCheck.Size = new System.Drawing.Size(352, 15);
			this.includeChartsCheck.TabIndex = 2;
			this.includeChartsCheck.Text = "Include charts";
			this.includeChartsCheck.UseVisualStyleBackColor = true;
			// 
			// includeTableCheck
			// 
			this.includeTableCheck.Location = new System.Drawing.Point(8, 52);
			this.includeTableCheck.Name = "includeTableCheck";
			this.includeTableCheck.Size = new System.Drawing.Size(352, 16);
			this.includeTableCheck.TabIndex = 3;
			this.includeTableCheck.Text = "Include table";
			this.includeTableCheck.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(8, 7);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(456, 241);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.queryAggregateFrame);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(448, 215);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Aggregate";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.separateGraphCheckBox);
			this.tabPage2.Controls.Add(this.includeTableCheck);
			this.tabPage2.Controls.Add(this.includeChartsCheck);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(448, 184);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Options";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// QueryAggregateDialogSeparateGraph
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(469, 293);
			this.Name = "QueryAggregateDialogSeparateGraph";
			this.Text = "Column";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region properties

		public Type Schema 
		{ 
			get { return this.queryAggregateFrame.Schema; }
			set { this.queryAggregateFrame.Schema = value; }
		}

		public Column Column 
		{ 
			get { return this.queryAggregateFrame.Column; }
			set { this.queryAggregateFrame.Column = value; }
		}

		public bool SeparateEnabled
		{
			get { return this.separateEnabled;	}
			set { this.separateEnabled = value; }
		}

		public bool SeparateGraph
		{
			get { return this.separateGraph;	}
			set { this.separateGraph = value;	}
		}

		public bool IncludeChart
		{
			get { return this.includeChart;	}
			set { this.includeChart = value;	}
		}

		public bool IncludeTable
		{
			get { return this.includeTable;	}
			set { this.includeTable = value;	}
		}

		#endregion

		#region methods

		protected override void Restore()
		{
			base.Restore();
			// Enabled and Checked come from separate fields, so a disabled box can still show as
			// checked.
			this.separateGraphCheckBox.Enabled = this.separateEnabled;
			this.separateGraphCheckBox.Checked = this.separateGraph;
			this.includeChartsCheck.Checked    = this.includeChart;
			this.includeTableCheck.Checked     = this.includeTable;
			this.queryAggregateFrame.Restore();			
		}

		protected override void Commit()
		{
			this.queryAggregateFrame.Commit();

			// The values are read from the boxes only after the frame's own commit and before the
			// base commit.
			this.separateGraph = this.separateGraphCheckBox.Checked;
			this.includeChart  = this.includeChartsCheck.Checked;
			this.includeTable  = this.includeTableCheck.Checked;

			// Commit base dialog last or form will close without allowing the
			// frame to do continue with the commit
			base.Commit();
		}

		#endregion

		#region --- Events ---

		/// <summary>
		/// These are the same rules as QueryAggregateDialog.OnValidate: the name must not be blank,
		/// and the expression must not be blank unless the aggregate is Count.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			Aggregate aggregate = this.queryAggregateFrame.SelectedAggregate;

			if(this.queryAggregateFrame.displayBox.Text.Trim() == "")
				e.Append(localizer["RequireName"]);

			if(aggregate != Aggregate.Count && this.queryAggregateFrame.expressionCombo.Text.Trim() == "")
				e.Append(localizer["RequireExpression"]);
		}

		#endregion --- Events ---
	}
	#endregion
}
