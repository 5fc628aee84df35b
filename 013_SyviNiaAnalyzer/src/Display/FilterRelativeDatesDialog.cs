/*
 * Edits a RelativeDateCriterion. Restore fills one combo with the schema's visible DateTime
 * members and another with every TimeUnit name, then loads the criterion's period count, unit and
 * include-current flag. Commit reads these back into the criterion before calling the base Commit.
 */
namespace SyviNia.Analyzer.Display
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using SyviNia.Common;
	using SyviNia.Common.Display;

	public class FilterRelativeDatesDialog : FilterDialog
	{
		private System.Windows.Forms.ComboBox summaryCombo;
		private System.Windows.Forms.Label summaryLabel;
		private System.Windows.Forms.Label showPastLabel;
		private System.Windows.Forms.NumericUpDown timePeriods;
		private System.Windows.Forms.ComboBox timeUnits;
		private System.Windows.Forms.CheckBox includeCurrent;
		private SyviNia.Common.RelativeDateCriterion criterion = new RelativeDateCriterion();

		public FilterRelativeDatesDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}
		
		private void InitializeComponent()
		{
			this.summaryLabel = new System.Windows.Forms.Label();
			this.summaryCombo = new System.Windows.Forms.ComboBox();
			this.showPastLabel = new System.Windows.Forms.Label();
			this.timePeriods = new System.Windows.Forms.NumericUpDown();
			this.timeUnits = new System.Windows.Forms.ComboBox();
			this.includeCurrent = new System.Windows.Forms.CheckBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timePeriods)).BeginInit();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 107);
			this.lowerPanel.Size = new System.Drawing.Size(314, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.includeCurrent);
			this.clientPanel.Controls.Add(this.timeUnits);
			this.clientPanel.Controls.Add(this.timePeriods);
			this.clientPanel.Controls.Add(this.showPastLabel);
			this.clientPanel.Controls.Add(this.summaryLabel);
			this.clientPanel.Controls.Add(this.summaryCombo);
			this.clientPanel.Size = new System.Drawing.Size(314, 107);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(138, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// summaryLabel
			// 
			this.summaryLabel.Location = new System.Drawing.Point(8, 7);
			this.summaryLabel.Name = "summaryLabel";
			this.summaryLabel.Size = new System.Drawing.Size(80, 22);
			this.summaryLabel.TabIndex = 15;
			this.summaryLabel.Text = "Summary";
			this.summaryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// summaryCombo
			// 
			this.summaryCombo.DisplayMember = "DisplayName";
			this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.summaryCombo.Location = new System.Drawing.Point(96, 7);
			this.summaryCombo.MaxDropDownItems = 20;
			this.summaryCombo.Name = "summaryCombo";
			this.summaryCombo.Size = new System.Drawing.Size(200, 21);
			this.summaryCombo.TabIndex = 16;
			// 
			// showPastLabel
			// 
			this.showPastLabel.Location = new System.Drawing.Point(8, 37);
			this.showPastLabel.Name = "showPastLabel";
			this.showPastLabel.Size = new System.Drawing.Size(80, 21);
			this.showPastLabel.TabIndex = 17;
			this.showPastLabel.Text = "Show past";
			this.showPastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timePeriods
			// 
			this.timePeriods.Location = new System.Drawing.Point(96, 37);
			this.timePeriods.Maximum = new decimal(new int[] {
																 2147483647,
																 0,
																 0,
																 0});
			this.timePeriods.Minimum = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.timePeriods.Name = "timePeriods";
			this.timePeriods.Size = new System.Drawing.Size(64, 20);
			this.timePeriods.TabIndex = 18;
			this.timePeriods.Value = new decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
			// 
			// timeUnits
			// 
			this.timeUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.timeUnits.Location = new System.Drawing.Point(176, 37);
			this.timeUnits.Name = "timeUnits";
			this.timeUnits.Size = new System.Drawing.Size(121, 21);
			this.timeUnits.TabIndex = 19;
			// 
			// includeCurrent
			// 
			this.includeCurrent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.includeCurrent.Location = new System.Drawing.Point(96, 67);
			this.includeCurrent.Name = "includeCurrent";
			this.includeCurrent.Size = new System.Drawing.Size(152, 22);
			this.includeCurrent.TabIndex = 20;
			this.includeCurrent.Text = "Include current period.";
			// 
			// FilterRelativeDatesDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(314, 144);
			this.Name = "FilterRelativeDatesDialog";
			this.Text = "Relative Date Filter";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.timePeriods)).EndInit();
			this.ResumeLayout(false);

		}

		public override Criterion Criterion
		{
			get
			{
				return criterion;
			}
			set
			{
				criterion = value as RelativeDateCriterion;
			}
		}

		protected override void Restore()
		{
			base.Restore();
			
			string selected = criterion.Member == null ? "" : criterion.Member.Name;
			
			foreach (Member member in Member.GetSortedMembers(this.Schema, this.AllowedMembers))
			{
				if (!member.IsHidden && member.Type == typeof(DateTime))
				{
					summaryCombo.Items.Add(member);
					if (member.Name == selected)
						summaryCombo.SelectedItem = member;
				}
			}
			
			// If no member matched the criterion's member name, the first listed DateTime member
			// is selected.
			if (summaryCombo.Items.Count > 0 && summaryCombo.SelectedIndex == -1)
				summaryCombo.SelectedIndex = 0;

			foreach (TimeUnit unit in Enum.GetValues(typeof(TimeUnit)))
			{
				timeUnits.Items.Add(unit.ToString());
				if (unit == criterion.TimeUnit)
					timeUnits.SelectedItem = unit;
			}
			
			timePeriods.Value = criterion.Periods;
			// Setting Text selects the list item with that name, since the items are unit names
			// stored as strings.
			timeUnits.Text = criterion.TimeUnit.ToString();
			includeCurrent.Checked = criterion.IncludeCurrent;
		}
		
		protected override void Commit()
		{
			criterion.Member = summaryCombo.SelectedItem as Member;
			// The spinner's range of 1 to int.MaxValue keeps this conversion within Int32.
			criterion.Periods = Decimal.ToInt32(timePeriods.Value);
			// Parsing the displayed name back works because the items come from TimeUnit.ToString.
			criterion.TimeUnit = (TimeUnit)Enum.Parse(typeof(TimeUnit), timeUnits.Text);
			criterion.IncludeCurrent = includeCurrent.Checked;
			
			base.Commit();
		}
	}
}
