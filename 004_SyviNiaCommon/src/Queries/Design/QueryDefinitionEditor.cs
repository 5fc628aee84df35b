/*
 * Edits the list of columns in a QueryDefinition. A view lists the columns, the + and x buttons
 * append or remove one, and three boxes edit the selected column's expression, aggregate and
 * display text. Assigning Query runs Restore, which sizes the view to the column list and enables
 * every control, or disables them all when the query is null. Selection changes reload the boxes
 * through UpdateColumnEditors, and box edits are written into the selected column and repainted in
 * the view. The changing flag keeps those two directions from feeding each other.
 */
namespace SyviNia.Common.Queries.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;

	using SyviNia.Controls;

	/**
	 *	Designer for query columns.
	**/
	public class QueryDefinitionEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox aggregateBox;
		private System.Windows.Forms.Button removeColumnButton;
		private System.Windows.Forms.Button addColumnButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox displayBox;
		private SyviNia.Controls.View columnView;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private System.Windows.Forms.TextBox expressionBox;
		private System.Windows.Forms.Label label4;

		private QueryDefinition query;

		/// <summary>
		/// Set while UpdateColumnEditors fills the boxes, so their change handlers skip writing the
		/// loaded values back.
		/// </summary>
		private bool changing;

		private void InitializeComponent() {
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.expressionBox = new System.Windows.Forms.TextBox();
			this.columnView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.label4 = new System.Windows.Forms.Label();
			this.displayBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.aggregateBox = new System.Windows.Forms.ComboBox();
			this.removeColumnButton = new System.Windows.Forms.Button();
			this.addColumnButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.expressionBox);
			this.groupBox1.Controls.Add(this.columnView);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.displayBox);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.aggregateBox);
			this.groupBox1.Controls.Add(this.removeColumnButton);
			this.groupBox1.Controls.Add(this.addColumnButton);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(448, 240);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Query Definition";
			// 
			// expressionBox
			// 
			this.expressionBox.Location = new System.Drawing.Point(264, 24);
			this.expressionBox.Name = "expressionBox";
			this.expressionBox.Size = new System.Drawing.Size(168, 20);
			this.expressionBox.TabIndex = 4;
			this.expressionBox.Text = "<expression>";
			this.expressionBox.TextChanged += new System.EventHandler(this.expressionBox_TextChanged);
			// 
			// columnView
			// 
			this.columnView.AllowColumnClick = false;
			this.columnView.BackColor = System.Drawing.SystemColors.Window;
			this.columnView.Columns.Add(this.viewColumn1);
			this.columnView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.columnView.Location = new System.Drawing.Point(48, 24);
			this.columnView.Name = "columnView";
			this.columnView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.columnView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.columnView.SelectedIndex = -1;
			this.columnView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.columnView.ShowFooter = false;
			this.columnView.Size = new System.Drawing.Size(144, 200);
			this.columnView.TabIndex = 2;
			this.columnView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.columnView_NeedData);
			this.columnView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.columnView_SelectionChanged);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.FontStyle = System.Drawing.FontStyle.Regular;
			this.viewColumn1.Footer = "";
			this.viewColumn1.HyperLinks = false;
			this.viewColumn1.MinWidth = 16;
			this.viewColumn1.Text = "Column";
			this.viewColumn1.Visible = true;
			this.viewColumn1.Width = 141;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(200, 92);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(41, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Display";
			// 
			// displayBox
			// 
			this.displayBox.Location = new System.Drawing.Point(264, 88);
			this.displayBox.Name = "displayBox";
			this.displayBox.Size = new System.Drawing.Size(168, 20);
			this.displayBox.TabIndex = 8;
			this.displayBox.Text = "<display>";
			this.displayBox.TextChanged += new System.EventHandler(this.displayBox_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(200, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Expression";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(200, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Aggregate";
			// 
			// aggregateBox
			// 
			this.aggregateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.aggregateBox.Items.AddRange(new object[] {
															  "None",
															  "Count",
															  "CountDistinct",
															  "Sum",
															  "Max",
															  "Min",
															  "Avg"});
			this.aggregateBox.Location = new System.Drawing.Point(264, 56);
			this.aggregateBox.MaxDropDownItems = 20;
			this.aggregateBox.Name = "aggregateBox";
			this.aggregateBox.Size = new System.Drawing.Size(168, 21);
			this.aggregateBox.TabIndex = 6;
			this.aggregateBox.SelectedIndexChanged += new System.EventHandler(this.aggregateBox_SelectedIndexChanged);
			// 
			// removeColumnButton
			// 
			this.removeColumnButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeColumnButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.removeColumnButton.Location = new System.Drawing.Point(16, 56);
			this.removeColumnButton.Name = "removeColumnButton";
			this.removeColumnButton.Size = new System.Drawing.Size(24, 24);
			this.removeColumnButton.TabIndex = 1;
			this.removeColumnButton.Text = "x";
			this.removeColumnButton.Click += new System.EventHandler(this.removeColumnButton_Click);
			// 
			// addColumnButton
			// 
			this.addColumnButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addColumnButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.addColumnButton.Location = new System.Drawing.Point(16, 32);
			this.addColumnButton.Name = "addColumnButton";
			this.addColumnButton.Size = new System.Drawing.Size(24, 24);
			this.addColumnButton.TabIndex = 0;
			this.addColumnButton.Text = "+";
			this.addColumnButton.Click += new System.EventHandler(this.addColumnButton_Click);
			// 
			// QueryDefinitionEditor
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "QueryDefinitionEditor";
			this.Size = new System.Drawing.Size(448, 240);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public QueryDefinitionEditor() {
			InitializeComponent();
		}

		public QueryDefinition Query {
			get {
				return query;
			}
			set {
				query = value;
				Restore();
			}
		}

		public string Title {
			get {
				return groupBox1.Text;
			}
			set {
				groupBox1.Text = value;
			}
		}

		private void Restore() {
			if(query != null) {
				// Rows are fetched lazily through NeedData, so only the count is set here, and a
				// non-empty list starts with its first column selected.
				columnView.Count = query.Columns.Count;
				if(columnView.Count > 0) {
					columnView.SelectedIndex = 0;
				}
				else {
					columnView.SelectedIndex = -1;
				}
				addColumnButton.Enabled = true;
				removeColumnButton.Enabled = true;
				columnView.Enabled = true;
				expressionBox.Enabled = true;
				aggregateBox.Enabled = true;
				displayBox.Enabled = true;
			}
			else {
				query = null;
				columnView.Count = 0;
				addColumnButton.Enabled = false;
				removeColumnButton.Enabled = false;
				columnView.Enabled = false;
				expressionBox.Enabled = false;
				aggregateBox.Enabled = false;
				displayBox.Enabled = false;
			}
		}

		private void columnView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e) {
			if(changing == false) {
				UpdateColumnEditors();
			}
		}

		private void addColumnButton_Click(object sender, System.EventArgs e) {
			// The new column is appended and selected, so a list of 3 columns ends with row 3
			// selected.
			Column column = new Column("<expression>", "New Field");

			query.Columns.Add(column);

			columnView.Count = query.Columns.Count;
			columnView.SelectedIndex = columnView.Count - 1;
		}

		private void removeColumnButton_Click(object sender, System.EventArgs e) {
			if(IsColumnSelected() == false) {
				return;
			}

			int index = columnView.SelectedIndex;

			query.Columns.RemoveAt(index);

			columnView.Count = query.Columns.Count;
			// Keeps the selection near the removed row. Removing row 2 of 3 leaves 2 rows and
			// selects row 1, removing row 0 of 3 selects the new row 0, and removing the only row
			// clears the selection.
			if(index >= columnView.Count) {
				if(columnView.Count > 0) {
					columnView.SelectedIndex = columnView.Count - 1;
				}
				else {
					columnView.SelectedIndex = -1;
				}
			}
			else {
				columnView.SelectedIndex = index;
			}
		}

		private bool IsColumnSelected() {
			return columnView.SelectedIndex > -1;
		}

		private Column GetSelectedColumn() {
			// Callers must check IsColumnSelected first, because -1 is not a valid index.
			return query.Columns[columnView.SelectedIndex];
		}

		private void UpdateColumnEditors() {
			changing = true;
			try {
				if(IsColumnSelected()) {
					expressionBox.Enabled = true;
					aggregateBox.Enabled = true;
					displayBox.Enabled = true;

					Column column = GetSelectedColumn();

					aggregateBox.SelectedIndex = (int)column.Aggregate;
					expressionBox.Text = column.Expression;
					displayBox.Text = column.Display;
				}
				else {
					expressionBox.Text = "";
					// Index -1 clears the combo box, and the changing flag stops its handler from
					// casting -1 to an Aggregate.
					aggregateBox.SelectedIndex = -1;
					displayBox.Text = "";

					expressionBox.Enabled = false;
					aggregateBox.Enabled = false;
					displayBox.Enabled = false;
				}
			}
			finally {
				changing = false;
			}
		}

		private void UpdateSelectedColumn() {
			// Repaints the view so that the row, whose text comes from Column.ToString in
			// columnView_NeedData, shows the edit.
			columnView.Invalidate();
		}

		private void aggregateBox_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(changing == false && IsColumnSelected()) {
				GetSelectedColumn().Aggregate = (Aggregate)aggregateBox.SelectedIndex;
				UpdateSelectedColumn();
			}
		}

		private void displayBox_TextChanged(object sender, System.EventArgs e) {
			if(changing == false && IsColumnSelected()) {
				GetSelectedColumn().Display = displayBox.Text;
				UpdateSelectedColumn();
			}
		}

		private void columnView_NeedData(object sender, ViewNeedDataEventArgs e) {
			e.Item[0] = query.Columns[e.Index].ToString();
		}

		private void expressionBox_TextChanged(object sender, System.EventArgs e) {
			if(changing == false && IsColumnSelected()) {
				GetSelectedColumn().Expression = expressionBox.Text;
				UpdateSelectedColumn();
			}
		}

	}
}
