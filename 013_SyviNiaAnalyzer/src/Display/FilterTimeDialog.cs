/*
 * Lets the user pick a daily time window and stores it in the public TimeRange, using pickers that
 * show only the time of day.
 */
namespace SyviNia.Analyzer.Display
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	using SyviNia.Common;
	using SyviNia.Common.Display;
	using SyviNia.Library;
	
	public class FilterTimeDialog : OkCancelDialog
	{
		public TimeRange TimeRange = new TimeRange(TimeSpan.Zero, TimeSpan.Zero);
		
		private DateTimePicker from;
		private System.Windows.Forms.Label fromLabel;
		private DateTimePicker to;
		private System.Windows.Forms.Label toLabel;

		public FilterTimeDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

	#region Windows code
		
		private void InitializeComponent()
		{
			this.from = new System.Windows.Forms.DateTimePicker();
			this.to = new System.Windows.Forms.DateTimePicker();
			this.fromLabel = new System.Windows.Forms.Label();
			this.toLabel = new System.Windows.Forms.Label();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 35);
			this.lowerPanel.Size = new System.Drawing.Size(322, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.toLabel);
			this.clientPanel.Controls.Add(this.fromLabel);
			this.clientPanel.Controls.Add(this.to);
			this.clientPanel.Controls.Add(this.from);
			this.clientPanel.Size = new System.Drawing.Size(322, 35);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(146, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// from
			// 
			this.from.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.from.Location = new System.Drawing.Point(64, 7);
			this.from.Name = "from";
			this.from.ShowUpDown = true;
			this.from.Size = new System.Drawing.Size(104, 20);
			this.from.TabIndex = 0;
			this.from.Value = new System.DateTime(2001, 1, 1, 0, 0, 0, 0);
			// 
			// to
			// 
			this.to.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.to.Location = new System.Drawing.Point(208, 7);
			this.to.Name = "to";
			this.to.ShowUpDown = true;
			this.to.Size = new System.Drawing.Size(104, 20);
			this.to.TabIndex = 1;
			this.to.Value = new System.DateTime(2001, 1, 1, 0, 0, 0, 0);
			// 
			// fromLabel
			// 
			this.fromLabel.Location = new System.Drawing.Point(8, 7);
			this.fromLabel.Name = "fromLabel";
			this.fromLabel.Size = new System.Drawing.Size(48, 22);
			this.fromLabel.TabIndex = 2;
			this.fromLabel.Text = "From";
			this.fromLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toLabel
			// 
			this.toLabel.Location = new System.Drawing.Point(168, 7);
			this.toLabel.Name = "toLabel";
			this.toLabel.Size = new System.Drawing.Size(32, 22);
			this.toLabel.TabIndex = 3;
			this.toLabel.Text = "to";
			this.toLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FilterTimeDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 72);
			this.Name = "FilterTimeDialog";
			this.Text = "Time Filter";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Restore()
		{
			// Each offset is added to a fixed date because the pickers hold a full DateTime.
			this.from.Value = new DateTime(2001, 1, 1) + this.TimeRange.Lower;
			this.to.Value = new DateTime(2001, 1, 1) + this.TimeRange.Upper;
		}

		protected override void Commit()
		{
			this.TimeRange.Lower = this.from.Value.TimeOfDay;
			
			// A To time of midnight is stored as one full day, so 09:00 to 00:00 becomes 09:00 to
			// 24:00.
			if (this.to.Value.TimeOfDay == TimeSpan.Zero)
				this.TimeRange.Upper = new TimeSpan(1,0,0,0);
			else
				this.TimeRange.Upper = this.to.Value.TimeOfDay;
		}
	}
}
