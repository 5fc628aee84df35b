/*
 * Lets a user edit one query column's expression, aggregate and display text through three
 * top-docked rows, each in its own panel that can be hidden. Assigning QueryColumn or Schema, or
 * toggling a row, reloads all three boxes from the column through UpdateEditors. Each box's change
 * handler then writes its value straight back into that same column object, so edits apply to it
 * as they are typed.
 */
namespace SyviNia.Common.Queries.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class QueryColumnEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox aggregateBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox displayBox;
        private System.Windows.Forms.Panel aggregatePanel;
		private System.Windows.Forms.Panel displayPanel;
		private System.Windows.Forms.Panel expressionPanel;
		private System.Windows.Forms.TextBox expressionBox;
		private System.ComponentModel.Container components = null;

		private Column queryColumn;
		private Type schema;

		/// <summary>
		/// Guards UpdateEditors against re-entering itself while it fills the boxes.
		/// </summary>
		private bool changing;

		public QueryColumnEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.expressionPanel = new System.Windows.Forms.Panel();
			this.expressionBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.aggregatePanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.aggregateBox = new System.Windows.Forms.ComboBox();
			this.displayPanel = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.displayBox = new System.Windows.Forms.TextBox();
			this.expressionPanel.SuspendLayout();
			this.aggregatePanel.SuspendLayout();
			this.displayPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// expressionPanel
			// 
			this.expressionPanel.Controls.Add(this.expressionBox);
			this.expressionPanel.Controls.Add(this.label1);
			this.expressionPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.expressionPanel.Location = new System.Drawing.Point(0, 0);
			this.expressionPanel.Name = "expressionPanel";
			this.expressionPanel.Size = new System.Drawing.Size(272, 32);
			this.expressionPanel.TabIndex = 24;
			// 
			// expressionBox
			// 
			this.expressionBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.expressionBox.Location = new System.Drawing.Point(80, 6);
			this.expressionBox.Name = "expressionBox";
			this.expressionBox.Size = new System.Drawing.Size(184, 20);
			this.expressionBox.TabIndex = 29;
			this.expressionBox.Text = "<expression>";
			this.expressionBox.TextChanged += new System.EventHandler(this.expressionBox_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.TabIndex = 28;
			this.label1.Text = "Expression";
			// 
			// aggregatePanel
			// 
			this.aggregatePanel.Controls.Add(this.label2);
			this.aggregatePanel.Controls.Add(this.aggregateBox);
			this.aggregatePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.aggregatePanel.Location = new System.Drawing.Point(0, 32);
			this.aggregatePanel.Name = "aggregatePanel";
			this.aggregatePanel.Size = new System.Drawing.Size(272, 32);
			this.aggregatePanel.TabIndex = 27;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 20;
			this.label2.Text = "Aggregate";
			// 
			// aggregateBox
			// 
			this.aggregateBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.aggregateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.aggregateBox.Items.AddRange(new object[] {
															  "None",
															  "Count",
															  "CountDistinct",
															  "Sum",
															  "Max",
															  "Min",
															  "Avg"});
			this.aggregateBox.Location = new System.Drawing.Point(80, 6);
			this.aggregateBox.MaxDropDownItems = 20;
			this.aggregateBox.Name = "aggregateBox";
			this.aggregateBox.Size = new System.Drawing.Size(184, 21);
			this.aggregateBox.TabIndex = 19;
			this.aggregateBox.SelectedIndexChanged += new System.EventHandler(this.aggregateBox_SelectedIndexChanged);
			// 
			// displayPanel
			// 
			this.displayPanel.Controls.Add(this.label4);
			this.displayPanel.Controls.Add(this.displayBox);
			this.displayPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.displayPanel.Location = new System.Drawing.Point(0, 64);
			this.displayPanel.Name = "displayPanel";
			this.displayPanel.Size = new System.Drawing.Size(272, 32);
			this.displayPanel.TabIndex = 29;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(41, 16);
			this.label4.TabIndex = 25;
			this.label4.Text = "Display";
			// 
			// displayBox
			// 
			this.displayBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.displayBox.Location = new System.Drawing.Point(80, 6);
			this.displayBox.Name = "displayBox";
			this.displayBox.Size = new System.Drawing.Size(184, 20);
			this.displayBox.TabIndex = 24;
			this.displayBox.Text = "<display>";
			this.displayBox.TextChanged += new System.EventHandler(this.displayBox_TextChanged);
			// 
			// QueryColumnEditor
			// 
			this.Controls.Add(this.displayPanel);
			this.Controls.Add(this.aggregatePanel);
			this.Controls.Add(this.expressionPanel);
			this.Name = "QueryColumnEditor";
			this.Size = new System.Drawing.Size(272, 96);
			this.expressionPanel.ResumeLayout(false);
			this.aggregatePanel.ResumeLayout(false);
			this.displayPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public Column QueryColumn {
			get {
				return queryColumn;
			}
			set {
				queryColumn = value;
				UpdateEditors();
			}
		}

		public Type Schema {
			get {
				return schema;
			}
			set {
				schema = value;
				UpdateEditors();
			}
		}

		/// <summary>
		/// Hiding a row's panel lets the top-docked panels below it move up, and the row's box is
		/// still reloaded.
		/// </summary>
		public bool ShowExpressionEditor {
			get {
				return expressionPanel.Visible;
			}
			set {
				expressionPanel.Visible = value;
				UpdateEditors();
			}
		}

		public bool ShowAggregateEditor {
			get {
				return aggregatePanel.Visible;
			}
			set {
				aggregatePanel.Visible = value;
				UpdateEditors();
			}
		}

		public bool ShowDisplayEditor {
			get {
				return displayPanel.Visible;
			}
			set {
				displayPanel.Visible = value;
				UpdateEditors();
			}
		}

		public void UpdateEditors() {
			if(changing == false && queryColumn != null) {
				changing = true;
				// The finally clears the flag even if a column getter throws, so later calls are
				// not blocked.
				try {
					// Combo item i stands for (Aggregate)i, so the item list must keep the enum's
					// order: item 0, None, maps to (Aggregate)0 and item 6, Avg, maps to
					// (Aggregate)6.
					aggregateBox.SelectedIndex = (int)queryColumn.Aggregate;
					displayBox.Text = queryColumn.Display;
					expressionBox.Text = queryColumn.Expression;
				}
				finally {
					changing = false;
				}
			}
		}

		/// <summary>
		/// These handlers do nothing while QueryColumn is null.
		/// </summary>
		private void aggregateBox_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Each handler writes one box's value back into the column, so while UpdateEditors
			// runs this writes back the value just read.
			if(queryColumn != null) {
				queryColumn.Aggregate = (Aggregate)aggregateBox.SelectedIndex;
			}
		}

		private void displayBox_TextChanged(object sender, System.EventArgs e) {
			if(queryColumn != null) {
				queryColumn.Display = displayBox.Text;
			}
		}

		private void expressionBox_TextChanged(object sender, System.EventArgs e) {
			if(queryColumn != null) {
				queryColumn.Expression = expressionBox.Text;
			}
		}
	}
}
