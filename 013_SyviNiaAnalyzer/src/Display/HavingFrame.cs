/*
 * A Windows Forms panel that builds an optional having clause: the user picks a column, then
 * either a top or bottom N count or a comparison against a value. Callers supply columns and
 * member metadata through SetAvailableColumns, then read or restore the clause with
 * GetHavingClause and SetHavingClause. Combo index 0 is a localized "None" entry meaning no
 * clause, so each real column sits one index above its place in ColumnsList. When the selected
 * column's expression names a byte-size member, a unit box appears and the typed value is scaled
 * to bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display
{
	public class HavingFrame : Frame
	{
		private Label label1;
		private NumericUpDown topNBox;
		private RadioButton topNRadio;
		private RadioButton valueOpRadio;
		private ComboBox columnBox;
		private RadioButton bottomNRadio;
		private ComboBox valueOpBox;
		private TextBox valueOpValueBox;
		private ComboBox SizeComboBox;
		private Label Maxlabel;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Names of members flagged IsByteSize, rebuilt by SetByteSizeColumns on every
		/// SetAvailableColumns call.
		/// </summary>
		public List<string> ByteSizeMembers;
		/// <summary>
		/// Parallel to the columnBox entries, offset by one for "None"; used to find the selected
		/// column's expression.
		/// </summary>
		private List<Column> ColumnsList;

		public HavingFrame()
		{
			InitializeComponent();
			SizeComboBox.SelectedIndex = 0;
			// Index 0 is "less than", so an operator is always selected.
			valueOpBox.SelectedIndex = 0;
			ByteSizeMembers = new List<string>();
			ColumnsList = new List<Column>();
			UpdateState();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			if (ByteSizeMembers != null)
			{
				ByteSizeMembers.Clear();
				ByteSizeMembers = null;
			}
			if (ColumnsList != null)
			{
				ColumnsList.Clear();
				ColumnsList = null;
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
			this.topNRadio = new System.Windows.Forms.RadioButton();
			this.valueOpRadio = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.columnBox = new System.Windows.Forms.ComboBox();
			this.bottomNRadio = new System.Windows.Forms.RadioButton();
			this.topNBox = new System.Windows.Forms.NumericUpDown();
			this.valueOpBox = new System.Windows.Forms.ComboBox();
			this.valueOpValueBox = new System.Windows.Forms.TextBox();
			this.SizeComboBox = new System.Windows.Forms.ComboBox();
			this.Maxlabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.topNBox)).BeginInit();
			this.SuspendLayout();
			// 
			// topNRadio
			// 
			this.topNRadio.Checked = true;
			this.topNRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.topNRadio.Location = new System.Drawing.Point(0, 32);
			this.topNRadio.Name = "topNRadio";
			this.topNRadio.Size = new System.Drawing.Size(64, 24);
			this.topNRadio.TabIndex = 2;
			this.topNRadio.TabStop = true;
			this.topNRadio.Text = "Top N";
			this.topNRadio.Click += new System.EventHandler(this.HavingModeChanged);
			// 
			// valueOpRadio
			// 
			this.valueOpRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.valueOpRadio.Location = new System.Drawing.Point(0, 80);
			this.valueOpRadio.Name = "valueOpRadio";
			this.valueOpRadio.Size = new System.Drawing.Size(72, 24);
			this.valueOpRadio.TabIndex = 5;
			this.valueOpRadio.Text = "Value";
			this.valueOpRadio.Click += new System.EventHandler(this.HavingModeChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Column";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// columnBox
			// 
			this.columnBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.columnBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.columnBox.Location = new System.Drawing.Point(56, 0);
			this.columnBox.MaxDropDownItems = 20;
			this.columnBox.Name = "columnBox";
			this.columnBox.Size = new System.Drawing.Size(284, 21);
			this.columnBox.TabIndex = 1;
			this.columnBox.SelectedIndexChanged += new System.EventHandler(this.columnBox_SelectedIndexChanged);
			// 
			// bottomNRadio
			// 
			this.bottomNRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bottomNRadio.Location = new System.Drawing.Point(72, 32);
			this.bottomNRadio.Name = "bottomNRadio";
			this.bottomNRadio.Size = new System.Drawing.Size(80, 24);
			this.bottomNRadio.TabIndex = 3;
			this.bottomNRadio.Text = "Bottom N";
			this.bottomNRadio.Click += new System.EventHandler(this.HavingModeChanged);
			// 
			// topNBox
			// 
			this.topNBox.Location = new System.Drawing.Point(16, 56);
			this.topNBox.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.topNBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.topNBox.Name = "topNBox";
			this.topNBox.Size = new System.Drawing.Size(64, 21);
			this.topNBox.TabIndex = 4;
			this.topNBox.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			// 
			// valueOpBox
			// 
			this.valueOpBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.valueOpBox.Items.AddRange(new object[] {
            "less than",
            "greater than",
            "less than or equal to",
            "greater than or equal to"});
			this.valueOpBox.Location = new System.Drawing.Point(16, 104);
			this.valueOpBox.Name = "valueOpBox";
			this.valueOpBox.Size = new System.Drawing.Size(128, 21);
			this.valueOpBox.TabIndex = 6;
			// 
			// valueOpValueBox
			// 
			this.valueOpValueBox.Location = new System.Drawing.Point(152, 104);
			this.valueOpValueBox.Name = "valueOpValueBox";
			this.valueOpValueBox.Size = new System.Drawing.Size(72, 21);
			this.valueOpValueBox.TabIndex = 7;
			this.valueOpValueBox.Text = "0";
			// 
			// SizeComboBox
			// 
			this.SizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SizeComboBox.Items.AddRange(new object[] {
            "Bytes (B)",
            "Kilobytes (KB)",
            "Megabytes (MB)",
            "Gigabytes (GB)"});
			this.SizeComboBox.Location = new System.Drawing.Point(230, 104);
			this.SizeComboBox.MaxDropDownItems = 20;
			this.SizeComboBox.Name = "SizeComboBox";
			this.SizeComboBox.Size = new System.Drawing.Size(107, 21);
			this.SizeComboBox.TabIndex = 8;
			this.SizeComboBox.Visible = false;
			// 
			// Maxlabel
			// 
			this.Maxlabel.AutoSize = true;
			this.Maxlabel.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Maxlabel.Location = new System.Drawing.Point(86, 67);
			this.Maxlabel.Name = "Maxlabel";
			this.Maxlabel.Size = new System.Drawing.Size(78, 10);
			this.Maxlabel.TabIndex = 9;
			this.Maxlabel.Text = "Maximum of 100,000";
			// 
			// HavingFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.Maxlabel);
			this.Controls.Add(this.SizeComboBox);
			this.Controls.Add(this.valueOpValueBox);
			this.Controls.Add(this.valueOpBox);
			this.Controls.Add(this.topNBox);
			this.Controls.Add(this.bottomNRadio);
			this.Controls.Add(this.columnBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.valueOpRadio);
			this.Controls.Add(this.topNRadio);
			this.Name = "HavingFrame";
			this.Size = new System.Drawing.Size(340, 128);
			((System.ComponentModel.ISupportInitialize)(this.topNBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		private void SetByteSizeColumns(Member[] members)
		{
			ByteSizeMembers.Clear();
			foreach (Member m in members) if (m.IsByteSize) ByteSizeMembers.Add(m.Name);
		}

		public void SetAvailableColumns(ColumnCollection columns, Member[] members)
		{
			ArrayList strings = new ArrayList();
			ColumnsList.Clear();
			foreach (Column c in columns)
			{
				ColumnsList.Add(c);
				strings.Add(c.Display);
			}
			SetAvailableColumns((string[])strings.ToArray(typeof(string)), members);
		}

		public void SetAvailableColumns(Column[] columns, Member[] members)
		{
			ArrayList strings = new ArrayList();
			ColumnsList.Clear();
			foreach (Column c in columns)
			{
				ColumnsList.Add(c);
				strings.Add(c.Display);
			}
			SetAvailableColumns((string[])strings.ToArray(typeof(string)), members);
		}

		protected void SetAvailableColumns(string[] columns, Member[] members)
		{
			SetByteSizeColumns(members);

			// The current text is remembered so the same column stays selected after the list is
			// rebuilt; if it is gone, SelectColumn falls back to "None".
			string current = columnBox.Text;
			columnBox.Items.Clear();
			columnBox.Items.Add(Strings.Localizer["None"]);
			foreach (string s in columns) columnBox.Items.Add(s);
			SelectColumn(current);
		}

		private void SelectColumn(string column)
		{
            // Null means "None", and a name missing from the list (IndexOf gives -1) also maps to
            // index 0.
            int i = column == null ? 0 : columnBox.Items.IndexOf(column);
			if (i == -1)
				i = 0;
			columnBox.SelectedIndex = i;
		}

		private long ToBytes(string value)
		{
			try
			{
				long test;
				// Unparseable text becomes 0 rather than an error.
				if (!long.TryParse(value, out test)) return 0;

				// Multipliers are powers of 1024; for example "5" with megabytes selected gives 5
				// * 1048576 = 5242880.
				switch (SizeComboBox.SelectedIndex)
				{
					//KB
					case 1:
						return test * 1024;
					//MB
					case 2:
						return test * 1048576;
					//GB
					case 3:
						return test * 1073741824;
					//Bytes
					default:
						return test;
				}
			}
			catch {}
			return long.MaxValue;
		}

		public Having GetHavingClause()
		{
			// Index 0 is "None", so null comes back; null is also returned if no radio is checked.
			if (columnBox.SelectedIndex != 0)
			{
				if (topNRadio.Checked)
					return new HavingTopN(columnBox.Text, (long)topNBox.Value);
				if (bottomNRadio.Checked)
					return new HavingTopN(columnBox.Text, (long)topNBox.Value, true);
				if (valueOpRadio.Checked)
				{
                    string value = valueOpValueBox.Text;
					// Only byte-size columns are converted, e.g. "2" in kilobytes becomes "2048";
					// other columns pass the raw, untrimmed text.
					if (SizeComboBox.Visible) value = ToBytes(value.Trim()).ToString();
					// The operator index is cast straight to ValueOp and back in SetHavingClause,
					// so the valueOpBox item order must match the enum order.
					return new HavingValueOp(columnBox.Text, value, (ValueOp)valueOpBox.SelectedIndex); 
				}
				
			}
			return null;
		}

		public void SetHavingClause(Having having)
		{
			if (having != null)
			{
				if (having is HavingTopN)
				{
					HavingTopN value = (HavingTopN)having;
					if (value.Inverse)
						bottomNRadio.Checked = true;
					else
						topNRadio.Checked = true;

					// Clamped into the 1 to 100000 range, because assigning a NumericUpDown Value
					// outside its bounds throws; the clamp writes back into the caller's
					// HavingTopN object.
					if (value.Quantity > (long)topNBox.Maximum)
						value.Quantity = (long)topNBox.Maximum;
					if (value.Quantity < topNBox.Minimum)
						value.Quantity = (long)topNBox.Minimum;
					topNBox.Value = value.Quantity;
					SelectColumn(value.Column);
				}
				else if (having is HavingValueOp)
				{
					HavingValueOp value = (HavingValueOp)having;
					valueOpRadio.Checked = true;
					valueOpBox.SelectedIndex = (int)value.Op;
					valueOpValueBox.Text = value.ValueAsString;
					// The stored value is already in bytes.
					SizeComboBox.SelectedIndex = 0;
					SelectColumn(value.Column);
				}
			}
			else
			{
				SelectColumn(null);
			}
			// Setting Checked in code does not raise the Click handlers, so the enabled state is
			// refreshed explicitly here.
			UpdateState();
		}

		private void enabledCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateState();
		}

		private void UpdateState()
		{
			bool columnSelected = (columnBox.SelectedIndex != 0);
			topNRadio.Enabled = columnSelected;
			bottomNRadio.Enabled = columnSelected;
			// One count box serves both top N and bottom N.
			topNBox.Enabled = (columnSelected && (topNRadio.Checked || bottomNRadio.Checked));
            Maxlabel.Enabled = topNBox.Enabled;
			valueOpRadio.Enabled = columnSelected;
			valueOpBox.Enabled = (valueOpRadio.Enabled && valueOpRadio.Checked);
			valueOpValueBox.Enabled = valueOpBox.Enabled;
			SizeComboBox.Enabled = valueOpBox.Enabled;
		}

		private void HavingModeChanged(object sender, System.EventArgs e)
		{
			UpdateState();
		}

		private void columnBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateState();
			// The unit box starts hidden and is shown only when the column matches a byte-size
			// member.
			SizeComboBox.Visible = false;
			
			if (columnBox.SelectedIndex > 0 && 
				ByteSizeMembers.Count > 0 && 
				ColumnsList.Count > 0)
			{
				// One is subtracted to skip "None", and brackets are stripped so an expression
				// like "[Size]" matches the member name "Size".
				String value = ColumnsList[columnBox.SelectedIndex - 1].Expression.Trim(new char[] {'[', ']'});
				
				foreach (string s in ByteSizeMembers)
					if (value == s)
					{
						SizeComboBox.Visible = true;
						break;
					}
			}
		}
	}
}
