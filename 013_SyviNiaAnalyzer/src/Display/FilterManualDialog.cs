/*
 * Edits a ManualCriterion as free-text filter expression through an embedded FilterManualFrame.
 * Restore passes the schema to the frame, and Commit copies the typed text back into the
 * criterion. Validation adds a warning unless the expression parses and verifies to a boolean
 * against the schema.
 */
namespace SyviNia.Analyzer.Display
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Common;
	using Common.Display;
	
	public class FilterManualDialog : FilterDialog
	{
		private System.ComponentModel.IContainer components = null;
		private FilterManualFrame expressionBox;
		private System.Windows.Forms.Label label1;
		private ManualCriterion criterion = new ManualCriterion();

		public FilterManualDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

		public override Criterion Criterion
		{
			get
			{
				return criterion;
			}
			set
			{
				// Values of any other criterion type are ignored, so the current criterion and its
				// text stay unchanged.
				if (value is ManualCriterion)
				{
					criterion = (ManualCriterion)value;
					this.expressionBox.Expression = this.criterion.Expression;
				}
			}
		}

		protected override void Restore()
		{
			base.Restore();
			this.expressionBox.Schema = this.Schema;
		}
		
		protected override void Commit()
		{
			base.Commit();
			this.criterion.Expression = this.expressionBox.Expression;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			try
			{
				// Verify returns the expression's result type, and a filter must yield bool, so an
				// arithmetic expression adds a warning here.
				if (FunctionParser.Verify(FunctionParser.Parse(this.expressionBox.Expression), this.Schema) != typeof(bool))
					e.Append(be.GetString("Filters.WarnBooleanFunctionExpected"));
			}
			catch (ParseException)
			{
				e.Append(be.GetString("Filters.WarnFilterNotParsed"));
			}
			catch (SemanticException ex)
			{
				e.Append(be.GetFormat("Filters.WarnInvalidFilter", ex.Message));
			}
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
			this.expressionBox = new SyviNia.Analyzer.Display.FilterManualFrame();
			this.label1 = new System.Windows.Forms.Label();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 113);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.expressionBox);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(450, 113);
			// 
			// expressionBox
			// 
			this.expressionBox.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.expressionBox.Expression = "";
			this.expressionBox.Location = new System.Drawing.Point(12, 25);
			this.expressionBox.Name = "expressionBox";
			this.expressionBox.Size = new System.Drawing.Size(429, 73);
			this.expressionBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(283, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Enter a filter expression.  Right-click text box for options.";
			// 
			// FilterManualDialog
			// 
			this.ClientSize = new System.Drawing.Size(450, 153);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(300, 130);
			this.Name = "FilterManualDialog";
			this.Text = "Manual Filter";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
