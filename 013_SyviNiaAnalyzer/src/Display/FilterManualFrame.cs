/*
 * Provides a multiline text box for filter expressions, with a right-click menu that can insert
 * field names and operators at the caret, check the expression and open help. Setting Schema or
 * AllowedMembers rebuilds the menus, so the field list follows whichever pair is current.
 * Validation parses the text and verifies it against the schema, passing parse and semantic errors
 * on as exceptions.
 */
namespace SyviNia.Analyzer.Display
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;

	using SyviNia.Common;
	using SyviNia.Common.Queries;
	using SyviNia.Common.Display;
	using SyviNia.Library;

	public class FilterManualFrame : Frame
	{
		private System.Type schema;
		private string[] allowedMembers;
		
		private Localizer localizer = Analyzer.GetLocalizer("FilterManualFrame");
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox expressionBox;
		private System.Windows.Forms.ContextMenu insertsMenu;
		private System.Windows.Forms.MenuItem insertField;
		private System.Windows.Forms.MenuItem insertOperator;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem validate;
		private System.Windows.Forms.MenuItem help;

		public FilterManualFrame()
		{
			InitializeComponent();
			// The context menu is only created in InitializeComponent, so it can be attached only
			// after that call.
			expressionBox.ContextMenu = insertsMenu;
		}
		
		[DefaultValue(null)]
		[Browsable(false)]
		public Type Schema
		{
			get
			{
				return this.schema;
			}
			set
			{
				this.schema = value;
				this.BuildMenus();
			}
		}

		public string Expression
		{
			get
			{
				return this.expressionBox.Text;
			}
			set
			{
				this.expressionBox.Text = value;
			}
		}
		
		[DefaultValue(null)]
		[Browsable(false)]
		public string[] AllowedMembers
		{
			get
			{
				return this.allowedMembers;
			}
			set
			{
				this.allowedMembers = value;
				this.BuildMenus();
			}
		}
		
		private void BuildMenus()
		{
			// Without a schema there are no fields to list, so the field submenu is disabled and
			// its previous items are left as they were.
			this.insertField.Enabled = schema != null;
			if (schema != null)
			{
				insertField.MenuItems.Clear();
				
				
				// The Expression text of each key becomes a menu item, and inserting it puts that
				// exact text into the box.
				foreach (SummaryInfo summary in Summaries.Get(schema, allowedMembers, false, true).Keys)
					insertField.MenuItems.Add(summary.Expression, new System.EventHandler(this.insert_Click));
			}
			
			// Operators are padded with spaces so that inserting one between tokens keeps them
			// separated.
			insertOperator.MenuItems.Clear();
			insertOperator.MenuItems.Add(" AND ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" OR ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" XOR ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" NOT ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" = ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" != ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" < ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" <= ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" > ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" >= ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" IN ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" LIKE ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" + ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" - ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" * ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" / ", new System.EventHandler(this.insert_Click));
			insertOperator.MenuItems.Add(" % ", new System.EventHandler(this.insert_Click));
		}
		
		public System.Type ValidateExpression()
		{
			// Returns null when the text is blank or no schema is set. Otherwise it returns the
			// result type from Verify, and parse or semantic errors are thrown to the caller.
			if (this.expressionBox.Text.Trim() != "" && this.schema != null)
			{
				return FunctionParser.Verify(FunctionParser.Parse(this.expressionBox.Text), schema);
			}
			else
				return null;
		}

		private void insert_Click(object sender, System.EventArgs e)
		{
			string text = ((MenuItem)sender).Text;	
			
			string current = this.expressionBox.Text;
			int start = this.expressionBox.SelectionStart;
			int length = this.expressionBox.SelectionLength;
			// The new text goes after the selection, which is kept rather than replaced. With
			// "a=b", the caret at 1 and no selection, inserting " AND " gives "a AND =b" and moves
			// the caret to 6.
			int end = start + length;
			
			this.expressionBox.Text =   current.Substring(0, end)
										+ text
										+ (end == 0 ? current 
												: end >= current.Length ? "" 
																	 : current.Substring(end));
			// Focus goes back to the box so that typing continues at the new caret.
			this.expressionBox.Focus();
			this.expressionBox.SelectionStart = start + text.Length;
			this.expressionBox.SelectionLength = length;
		}
		
		private void validate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The returned type is discarded, so any call that throws nothing shows the OK
				// message. This includes a blank expression or a missing schema.
				ValidateExpression();
				MessageBox.Show(localizer["ExpressionOk"], "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (ParseException)
			{
				MessageBox.Show(localizer["ExpressionParseFailed"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (SemanticException ex)
			{
				MessageBox.Show(localizer.GetFormat("InvalidExpression", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void help_Click(object sender, System.EventArgs e)
		{	
			Analyzer.ShowHelp("Filtering/Filter_Expression_Language/");
		}
		
		#region Windows code
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.expressionBox = new System.Windows.Forms.TextBox();
			this.insertsMenu = new System.Windows.Forms.ContextMenu();
			this.insertField = new System.Windows.Forms.MenuItem();
			this.insertOperator = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.validate = new System.Windows.Forms.MenuItem();
			this.help = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// expressionBox
			// 
			this.expressionBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.expressionBox.Location = new System.Drawing.Point(0, 0);
			this.expressionBox.MaxLength = 16777216;
			this.expressionBox.Multiline = true;
			this.expressionBox.Name = "expressionBox";
			this.expressionBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.expressionBox.Size = new System.Drawing.Size(304, 72);
			this.expressionBox.TabIndex = 4;
			// 
			// insertsMenu
			// 
			this.insertsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.insertField,
																						 this.insertOperator,
																						 this.menuItem3,
																						 this.validate,
																						 this.help});
			// 
			// insertField
			// 
			this.insertField.Index = 0;
			this.insertField.Text = "Insert field";
			// 
			// insertOperator
			// 
			this.insertOperator.Index = 1;
			this.insertOperator.Text = "Insert operator";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// validate
			// 
			this.validate.Index = 3;
			this.validate.Text = "Validate...";
			this.validate.Click += new System.EventHandler(this.validate_Click);
			// 
			// help
			// 
			this.help.Index = 4;
			this.help.Text = "Help";
			this.help.Click += new System.EventHandler(this.help_Click);
			// 
			// FilterManualFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.expressionBox);
			this.Name = "FilterManualFrame";
			this.Size = new System.Drawing.Size(304, 72);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
