using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Analyzer.Resources;
using SyviNia.Common.Queries;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Provides a frame that can be used to set the sorting on a table.
	/// </summary>
	public class SortingFrame : SyviNia.Common.Display.Frame
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.RadioButton radioDescending;
		private System.Windows.Forms.RadioButton radioAscending;
		private System.Windows.Forms.ComboBox columnBox;
		private System.Windows.Forms.Label labelSortOrder;
		private System.Windows.Forms.Label labelSortColumn;

		public SortingFrame()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets the column names that can be enabled.
		/// </summary>
		public void SetAvailableColumns(ColumnCollection columns)
		{
			ArrayList list = new ArrayList();
			foreach(Column c in columns)
			{
				list.Add(c.Display);
			}
			SetAvailableColumns((string[])list.ToArray(typeof(string)));
		}

		/// <summary>
		/// Sets the columns that can be enabled.
		/// </summary>
		public void SetAvailableColumns(Column[] columns)
		{
			ArrayList list = new ArrayList();
			foreach(Column c in columns)
			{
				list.Add(c.Display);
			}
			SetAvailableColumns((string[])list.ToArray(typeof(string)));
		}

		/// <summary>
		/// Sets the column names that can be enabled.
		/// </summary>
		protected void SetAvailableColumns(string[] columns)
		{
			// save
			string column = columnBox.Text;

			// Clearing the items also clears the selection, which is why the current text is read
			// beforehand. If that column is not in the new list, the selection falls back to
			// "None".
			columnBox.Items.Clear();

			// Index 0 is always the localized "None" entry; GetOrder and SelectColumn rely on that
			// position meaning no sort.
			columnBox.Items.Add(Strings.Localizer["None"]);

			foreach(string s in columns)
			{
				columnBox.Items.Add(s);
			}

			// restore
			SelectColumn(column);
		}

		/// <summary>
		/// Selects the column with the given name.
		/// </summary>
		/// <param name="column">The column name to select, or none to select none.</param>
		private void SelectColumn(string column)
		{
			// A null name picks "None". IndexOf returns -1 for an unknown name, and the first
			// match when display names repeat.
			int index = column == null ? 0 : columnBox.Items.IndexOf(column);

			// "None" if not found.
			if(index == -1)
			{
				index = 0;
			}

			columnBox.SelectedIndex = index;
		}

		/// <summary>
		/// Gets the active query order for the selected column and order.
		/// </summary>
		public QueryOrder GetOrder()
		{
			if(columnBox.SelectedIndex == 0)
			{
				return null;
			}

			// The order carries the column's display text, and SetOrder matches order.Column
			// against that same text.
			return new QueryOrder(
				(string)columnBox.SelectedItem,
				radioAscending.Checked ? QueryOrderDirection.Ascending : QueryOrderDirection.Descending
			);
		}

		/// <summary>
		/// Sets the column to be selected their sort order according to the given argument. 
		/// </summary>
		/// <param name="order">The specific column to select and the order to set it in.</param>
		public void SetOrder(QueryOrder order)
		{
			if(order == null)
			{
				SelectColumn(null);
				// With no order, the direction goes back to the designer default of ascending.
				radioAscending.Checked = true;
				return;
			}

			SelectColumn(order.Column);
			if(order.OrderDirection == QueryOrderDirection.Ascending)
			{
				radioAscending.Checked = true;
			}
			else
			{
				radioDescending.Checked = true;
			}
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
		private void InitializeComponent()
		{
			this.radioDescending = new System.Windows.Forms.RadioButton();
			this.radioAscending = new System.Windows.Forms.RadioButton();
			this.columnBox = new System.Windows.Forms.ComboBox();
			this.labelSortOrder = new System.Windows.Forms.Label();
			this.labelSortColumn = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioDescending
			// 
			this.radioDescending.Location = new System.Drawing.Point(24, 96);
			this.radioDescending.Name = "radioDescending";
			this.radioDescending.Size = new System.Drawing.Size(189, 19);
			this.radioDescending.TabIndex = 19;
			this.radioDescending.Text = "Descending (10 to 1 or Z to A)";
			// 
			// radioAscending
			// 
			this.radioAscending.Checked = true;
			this.radioAscending.Location = new System.Drawing.Point(24, 72);
			this.radioAscending.Name = "radioAscending";
			this.radioAscending.Size = new System.Drawing.Size(189, 22);
			this.radioAscending.TabIndex = 18;
			this.radioAscending.TabStop = true;
			this.radioAscending.Text = "Ascending (1 to 10 or A to Z)";
			// 
			// columnBox
			// 
			this.columnBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.columnBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.columnBox.Location = new System.Drawing.Point(24, 24);
			this.columnBox.MaxDropDownItems = 20;
			this.columnBox.Name = "columnBox";
			this.columnBox.Size = new System.Drawing.Size(196, 21);
			this.columnBox.TabIndex = 17;
			// 
			// labelSortOrder
			// 
			this.labelSortOrder.Location = new System.Drawing.Point(0, 56);
			this.labelSortOrder.Name = "labelSortOrder";
			this.labelSortOrder.Size = new System.Drawing.Size(77, 16);
			this.labelSortOrder.TabIndex = 16;
			this.labelSortOrder.Text = "Sort Order:";
			// 
			// labelSortColumn
			// 
			this.labelSortColumn.Location = new System.Drawing.Point(0, 0);
			this.labelSortColumn.Name = "labelSortColumn";
			this.labelSortColumn.Size = new System.Drawing.Size(85, 16);
			this.labelSortColumn.TabIndex = 15;
			this.labelSortColumn.Text = "Sort Column:";
			// 
			// SortingFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radioDescending);
			this.Controls.Add(this.radioAscending);
			this.Controls.Add(this.columnBox);
			this.Controls.Add(this.labelSortOrder);
			this.Controls.Add(this.labelSortColumn);
			this.Name = "SortingFrame";
			this.Size = new System.Drawing.Size(223, 118);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
