/*
 * Edits one query Column in a dialog: Restore loads the column's name, expression and aggregate
 * into the controls, OnValidate checks them, and Commit writes them back into the same Column
 * object. Schema and Column must both be set before the dialog restores, since Restore reads the
 * schema's summaries and the column's values. The aggregate combo is enabled only while the
 * Aggregate box is checked.
 */
using System;
using System.Windows.Forms;
using SyviNia.Common.Display;


namespace SyviNia.Common.Queries.Design
{
	public class QueryColumnDialog : OkCancelDialog
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox expressionCombo;
		private System.Windows.Forms.ComboBox aggregateCombo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox displayBox;
		private System.Windows.Forms.CheckBox aggregateCheckbox;
		private System.ComponentModel.IContainer components;

		private Type schema;
		private Column column;

		public QueryColumnDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.aggregateCombo = new System.Windows.Forms.ComboBox();
			this.aggregateCheckbox = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.expressionCombo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.displayBox = new System.Windows.Forms.TextBox();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 121);
			this.lowerPanel.Size = new System.Drawing.Size(386, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.displayBox);
			this.clientPanel.Controls.Add(this.label3);
			this.clientPanel.Controls.Add(this.expressionCombo);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Controls.Add(this.aggregateCheckbox);
			this.clientPanel.Controls.Add(this.aggregateCombo);
			this.clientPanel.Size = new System.Drawing.Size(386, 121);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(210, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// aggregateCombo
			// 
			this.aggregateCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.aggregateCombo.Enabled = false;
			this.aggregateCombo.Items.AddRange(new object[] {
															"Count",
															"CountDistinct",
															"Sum",
															"Max",
															"Min",
															"Avg"});
			this.aggregateCombo.Location = new System.Drawing.Point(104, 74);
			this.aggregateCombo.MaxDropDownItems = 20;
			this.aggregateCombo.Name = "aggregateCombo";
			this.aggregateCombo.Size = new System.Drawing.Size(128, 21);
			this.aggregateCombo.TabIndex = 3;
			// 
			// aggregateCheckbox
			// 
			this.aggregateCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.aggregateCheckbox.Location = new System.Drawing.Point(16, 74);
			this.aggregateCheckbox.Name = "aggregateCheckbox";
			this.aggregateCheckbox.Size = new System.Drawing.Size(80, 23);
			this.aggregateCheckbox.TabIndex = 2;
			this.aggregateCheckbox.Text = "Aggregate";
			this.aggregateCheckbox.CheckedChanged += new System.EventHandler(this.aggregateCheckbox_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 45);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 24;
			this.label1.Text = "Expression";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// expressionCombo
			// 
			this.expressionCombo.Location = new System.Drawing.Point(104, 45);
			this.expressionCombo.MaxDropDownItems = 20;
			this.expressionCombo.Name = "expressionCombo";
			this.expressionCombo.Size = new System.Drawing.Size(264, 21);
			this.expressionCombo.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 15);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 21);
			this.label3.TabIndex = 26;
			this.label3.Text = "Name";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// displayBox
			// 
			this.displayBox.Location = new System.Drawing.Point(104, 15);
			this.displayBox.Name = "displayBox";
			this.displayBox.Size = new System.Drawing.Size(264, 20);
			this.displayBox.TabIndex = 0;
			// 
			// QueryColumnDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 158);
			this.Name = "QueryColumnDialog";
			this.Text = "Column";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public Type Schema
		{
			get { return this.schema; }
			set { this.schema = value; }
		}

		public Column Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

		protected override void Restore()
		{
			base.Restore ();

			//	get the summaries
			Summaries summaries = Summaries.Get(this.schema, null, true, true);

			//	create the display
			displayBox.Text = this.column.Display;

			//	fill the expression combo
			expressionCombo.Items.Clear();
			foreach (Member member in summaries.Members)
			{
				expressionCombo.Items.Add("[" + member.Name + "]");
			}
			// Key and aggregate column expressions are added only if they are not already listed,
			// so an expression already offered as a bracketed member name is not repeated.
			foreach (Column keyColumn in summaries.CreateKeyColumns())
			{
				if (expressionCombo.Items.IndexOf(keyColumn.Expression) == -1) expressionCombo.Items.Add(keyColumn.Expression);
			}
			foreach (Column aggregateColumn in summaries.CreateAggregateColumns())
			{
				if (expressionCombo.Items.IndexOf(aggregateColumn.Expression) == -1) expressionCombo.Items.Add(aggregateColumn.Expression);
			}

			//	select the item
			int index = expressionCombo.Items.IndexOf(this.column.Expression);
			// An expression that is not in the list is still shown as typed text, so a custom
			// expression survives a round trip through the dialog.
			if (index != -1)
				expressionCombo.SelectedIndex = index;
			else
				expressionCombo.Text = this.column.Expression;

			//	aggregate
			aggregateCheckbox.Checked = this.column.Aggregate != Aggregate.None;
			// The combo index is the aggregate's enum value minus one, so the item order must
			// follow the enum; for example, Sum at index 2 maps to enum value 3, both here and in
			// Commit.
			aggregateCombo.SelectedIndex = ((int) this.column.Aggregate) - 1;
			aggregateCombo.Enabled = aggregateCheckbox.Checked;
		}

		protected override void Commit ()
		{
			base.Commit ();

			//	set the column data
			this.column.Display = displayBox.Text;
			this.column.Expression = expressionCombo.Text;
			// When the box is unchecked, Aggregate.None is saved regardless of any combo
			// selection.
			this.column.Aggregate = aggregateCheckbox.Checked ? (Aggregate) (aggregateCombo.SelectedIndex + 1) : Aggregate.None;
		}

		protected override void OnValidate( ValidateEventArgs e )
		{
			base.OnValidate (e);

			//	Name text box
			if (displayBox.Text.Trim() == "") e.Append ("You must enter a name");

			//	Expression combo box
			if (expressionCombo.Text.Trim() == "") e.Append ("You must enter an expression");

			//	aggregate
			if (aggregateCheckbox.Checked && aggregateCombo.SelectedIndex == -1) e.Append ("You must select an aggregate or uncheck the Aggregate check box");
		}

		private void aggregateCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			aggregateCombo.Enabled = aggregateCheckbox.Checked;
		}
	}
}
