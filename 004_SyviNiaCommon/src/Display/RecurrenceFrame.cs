/*
 * A WinForms frame where the user picks a start date and time and a recurrence (none, daily,
 * weekly or monthly), and which converts that choice to and from a Task Scheduler trigger. The
 * recurrence combo's index picks one of four panels that sit on top of each other, and only that
 * panel is shown. The Trigger getter reads the visible panel and builds the matching trigger type;
 * the setter takes a trigger apart and fills the same controls back in. The day and month
 * checkboxes are kept in arrays where entry i stands for bit 1<<i, and the getter, the setter, the
 * two Get helpers and OnValidate all rely on this. Localize must run before the monthly
 * day-of-week mode can work, because it is the only code that fills the weekday combo.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using SyviNia.Library;
using SyviNia.Controls;
using SyviNia.Common.Resources;
using Microsoft.Win32.TaskScheduler;

namespace SyviNia.Common.Display
{
	public class RecurrenceFrame : Frame
	{
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox RecurrenceCombo;
		private System.Windows.Forms.Panel panelDaily;
		private System.Windows.Forms.Panel panelMonthly;
		private System.Windows.Forms.Panel panelWeekly;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown dailySpin;
		private System.Windows.Forms.NumericUpDown weeklySpin;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox checkDay1;
		private System.Windows.Forms.DateTimePicker startDatePicker;
		private System.Windows.Forms.DateTimePicker startTimePicker;
		private System.Windows.Forms.CheckBox checkDay5;
		private System.Windows.Forms.CheckBox checkDay2;
		private System.Windows.Forms.CheckBox checkDay6;
		private System.Windows.Forms.CheckBox checkDay3;
		private System.Windows.Forms.CheckBox checkDay7;
		private System.Windows.Forms.CheckBox checkDay4;
		private System.Windows.Forms.CheckBox checkMonth1;
		private System.Windows.Forms.CheckBox checkMonth5;
		private System.Windows.Forms.CheckBox checkMonth2;
		private System.Windows.Forms.CheckBox checkMonth6;
		private System.Windows.Forms.CheckBox checkMonth3;
		private System.Windows.Forms.CheckBox checkMonth7;
		private System.Windows.Forms.CheckBox checkMonth4;
		private System.Windows.Forms.CheckBox checkMonth11;
		private System.Windows.Forms.CheckBox checkMonth8;
		private System.Windows.Forms.CheckBox checkMonth12;
		private System.Windows.Forms.CheckBox checkMonth9;
		private System.Windows.Forms.CheckBox checkMonth10;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelOnce;
		private System.Windows.Forms.ComboBox comboMonthDay;
		private System.Windows.Forms.ComboBox comboMonthWeek;
		private System.Windows.Forms.RadioButton radioMonthlyDOW;
		private System.Windows.Forms.RadioButton radioMonthly;
		private SyviNia.Controls.GelButton DaysGelButton;
		private SyviNia.Controls.GelButton MonthsGelButton;
        private System.Windows.Forms.NumericUpDown monthlySpin;

        /// <summary>
        /// Entries follow the RecurrenceCombo item order (None, Daily, Weekly, Monthly), so a
        /// SelectedIndex can be used directly as an index here.
        /// </summary>
        readonly Panel[] propPanels;
		/// <summary>
		/// Entry i is bit 1&lt;&lt;i of a day mask, starting with Sunday at bit 1, the same order
		/// as DateTimeFormat.DayNames.
		/// </summary>
		private CheckBox[] dayChecks;
        private CheckBox[] monthChecks;
		
		public RecurrenceFrame()
		{
			InitializeComponent();
            propPanels = new Panel[] { panelOnce, panelDaily, panelWeekly, panelMonthly };
			dayChecks = new CheckBox[] { checkDay1, checkDay2, checkDay3, checkDay4, checkDay5, checkDay6, checkDay7};
            monthChecks = new CheckBox[] { checkMonth1, checkMonth2, checkMonth3, checkMonth4, checkMonth5, checkMonth6, checkMonth7, checkMonth8, checkMonth9, checkMonth10, checkMonth11, checkMonth12 };
            // This must be set before SelectedIndex, because that assignment raises
            // SelectedIndexChanged, and the handler hides currentPanel.
            currentPanel = panelOnce;
            RecurrenceCombo.SelectedIndex = 0;
		}

		public override void Localize(Localizer localizer, ContainerControl form, string name)
		{
			// The shared Strings.Localizer and this frame are passed on, in place of the given
			// localizer and form.
			base.Localize(Strings.Localizer, this, name);

            string[] dayNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            // Math.Min keeps the loop inside both arrays. MonthNames has 13 entries, the last one
            // for 13-month calendars, so the month loop stops at the 12 checkboxes.
            for (int i = 0; i < Math.Min(dayChecks.Length, dayNames.Length); i++)
            {
                // The weekday combo gets its only items here, in Sunday-first order, so its index
                // i lines up with bit 1<<i in the trigger code.
                comboMonthDay.Items.Add(dayNames[i]);
                dayChecks[i].Text = dayNames[i];
            }
            string[] monthNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
            for (int i = 0; i < Math.Min(monthChecks.Length, monthNames.Length); i++)
            {
                monthChecks[i].Text = monthNames[i];
            }
            // The items are replaced in place rather than cleared, so their indexes still match
            // propPanels and the switch cases.
            RecurrenceCombo.Items[0] = Strings.Localizer["RecurrenceFrame.Recurrence.None"];
            RecurrenceCombo.Items[1] = Strings.Localizer["RecurrenceFrame.Recurrence.Daily"];
            RecurrenceCombo.Items[2] = Strings.Localizer["RecurrenceFrame.Recurrence.Weekly"];
            RecurrenceCombo.Items[3] = Strings.Localizer["RecurrenceFrame.Recurrence.Monthly"];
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.RecurrenceCombo = new System.Windows.Forms.ComboBox();
            this.panelDaily = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.dailySpin = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.panelMonthly = new System.Windows.Forms.Panel();
            this.MonthsGelButton = new SyviNia.Controls.GelButton();
            this.checkMonth9 = new System.Windows.Forms.CheckBox();
            this.checkMonth10 = new System.Windows.Forms.CheckBox();
            this.checkMonth1 = new System.Windows.Forms.CheckBox();
            this.checkMonth5 = new System.Windows.Forms.CheckBox();
            this.checkMonth2 = new System.Windows.Forms.CheckBox();
            this.checkMonth6 = new System.Windows.Forms.CheckBox();
            this.checkMonth3 = new System.Windows.Forms.CheckBox();
            this.checkMonth7 = new System.Windows.Forms.CheckBox();
            this.checkMonth4 = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.comboMonthDay = new System.Windows.Forms.ComboBox();
            this.comboMonthWeek = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.monthlySpin = new System.Windows.Forms.NumericUpDown();
            this.radioMonthlyDOW = new System.Windows.Forms.RadioButton();
            this.radioMonthly = new System.Windows.Forms.RadioButton();
            this.checkMonth11 = new System.Windows.Forms.CheckBox();
            this.checkMonth8 = new System.Windows.Forms.CheckBox();
            this.checkMonth12 = new System.Windows.Forms.CheckBox();
            this.panelWeekly = new System.Windows.Forms.Panel();
            this.DaysGelButton = new SyviNia.Controls.GelButton();
            this.checkDay1 = new System.Windows.Forms.CheckBox();
            this.checkDay5 = new System.Windows.Forms.CheckBox();
            this.checkDay2 = new System.Windows.Forms.CheckBox();
            this.checkDay6 = new System.Windows.Forms.CheckBox();
            this.checkDay3 = new System.Windows.Forms.CheckBox();
            this.checkDay7 = new System.Windows.Forms.CheckBox();
            this.checkDay4 = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.weeklySpin = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.panelOnce = new System.Windows.Forms.Panel();
            this.panelDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dailySpin)).BeginInit();
            this.panelMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monthlySpin)).BeginInit();
            this.panelWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.weeklySpin)).BeginInit();
            this.SuspendLayout();
            // 
            // startDatePicker
            // 
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(120, 8);
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Size = new System.Drawing.Size(104, 21);
            this.startDatePicker.TabIndex = 5;
            // 
            // startTimePicker
            // 
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.startTimePicker.Location = new System.Drawing.Point(232, 8);
            this.startTimePicker.Name = "startTimePicker";
            this.startTimePicker.ShowUpDown = true;
            this.startTimePicker.Size = new System.Drawing.Size(88, 21);
            this.startTimePicker.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "Start";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Recurrence";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RecurrenceCombo
            // 
            this.RecurrenceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RecurrenceCombo.Items.AddRange(new object[] {
            "None",
            "Daily",
            "Weekly",
            "Monthly"});
            this.RecurrenceCombo.Location = new System.Drawing.Point(120, 32);
            this.RecurrenceCombo.MaxDropDownItems = 20;
            this.RecurrenceCombo.Name = "RecurrenceCombo";
            this.RecurrenceCombo.Size = new System.Drawing.Size(200, 21);
            this.RecurrenceCombo.TabIndex = 7;
            this.RecurrenceCombo.SelectedIndexChanged += new System.EventHandler(this.RecurrenceCombo_SelectedIndexChanged);
            // 
            // panelDaily
            // 
            this.panelDaily.Controls.Add(this.label4);
            this.panelDaily.Controls.Add(this.dailySpin);
            this.panelDaily.Controls.Add(this.label2);
            this.panelDaily.Location = new System.Drawing.Point(8, 64);
            this.panelDaily.Name = "panelDaily";
            this.panelDaily.Size = new System.Drawing.Size(321, 192);
            this.panelDaily.TabIndex = 8;
            this.panelDaily.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(120, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.TabIndex = 2;
            this.label4.Text = "day(s)";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dailySpin
            // 
            this.dailySpin.Location = new System.Drawing.Point(56, 8);
            this.dailySpin.Name = "dailySpin";
            this.dailySpin.Size = new System.Drawing.Size(56, 21);
            this.dailySpin.TabIndex = 1;
            this.dailySpin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Every";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMonthly
            // 
            this.panelMonthly.Controls.Add(this.MonthsGelButton);
            this.panelMonthly.Controls.Add(this.checkMonth9);
            this.panelMonthly.Controls.Add(this.checkMonth10);
            this.panelMonthly.Controls.Add(this.checkMonth1);
            this.panelMonthly.Controls.Add(this.checkMonth5);
            this.panelMonthly.Controls.Add(this.checkMonth2);
            this.panelMonthly.Controls.Add(this.checkMonth6);
            this.panelMonthly.Controls.Add(this.checkMonth3);
            this.panelMonthly.Controls.Add(this.checkMonth7);
            this.panelMonthly.Controls.Add(this.checkMonth4);
            this.panelMonthly.Controls.Add(this.label8);
            this.panelMonthly.Controls.Add(this.comboMonthDay);
            this.panelMonthly.Controls.Add(this.comboMonthWeek);
            this.panelMonthly.Controls.Add(this.label7);
            this.panelMonthly.Controls.Add(this.monthlySpin);
            this.panelMonthly.Controls.Add(this.radioMonthlyDOW);
            this.panelMonthly.Controls.Add(this.radioMonthly);
            this.panelMonthly.Controls.Add(this.checkMonth11);
            this.panelMonthly.Controls.Add(this.checkMonth8);
            this.panelMonthly.Controls.Add(this.checkMonth12);
            this.panelMonthly.Location = new System.Drawing.Point(8, 64);
            this.panelMonthly.Name = "panelMonthly";
            this.panelMonthly.Size = new System.Drawing.Size(321, 192);
            this.panelMonthly.TabIndex = 8;
            this.panelMonthly.Visible = false;
            // 
            // MonthsGelButton
            // 
            this.MonthsGelButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MonthsGelButton.Color = System.Drawing.SystemColors.Control;
            this.MonthsGelButton.ColorDownBottom = System.Drawing.SystemColors.Control;
            this.MonthsGelButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
            this.MonthsGelButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
            this.MonthsGelButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
            this.MonthsGelButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
            this.MonthsGelButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
            this.MonthsGelButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
            this.MonthsGelButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
            this.MonthsGelButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
            this.MonthsGelButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
            this.MonthsGelButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
            this.MonthsGelButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
            this.MonthsGelButton.ImageIndex = 0;
            this.MonthsGelButton.ImageList = null;
            this.MonthsGelButton.Location = new System.Drawing.Point(245, 64);
            this.MonthsGelButton.Name = "MonthsGelButton";
            this.MonthsGelButton.Size = new System.Drawing.Size(67, 24);
            this.MonthsGelButton.TabIndex = 21;
            this.MonthsGelButton.Text = "Select All";
            this.MonthsGelButton.Click += new System.EventHandler(this.MonthsGelButton_Click);
            // 
            // checkMonth9
            // 
            this.checkMonth9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth9.Location = new System.Drawing.Point(184, 112);
            this.checkMonth9.Name = "checkMonth9";
            this.checkMonth9.Size = new System.Drawing.Size(80, 24);
            this.checkMonth9.TabIndex = 19;
            this.checkMonth9.Text = "September";
            // 
            // checkMonth10
            // 
            this.checkMonth10.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth10.Location = new System.Drawing.Point(24, 136);
            this.checkMonth10.Name = "checkMonth10";
            this.checkMonth10.Size = new System.Drawing.Size(80, 24);
            this.checkMonth10.TabIndex = 18;
            this.checkMonth10.Text = "October";
            // 
            // checkMonth1
            // 
            this.checkMonth1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth1.Location = new System.Drawing.Point(24, 64);
            this.checkMonth1.Name = "checkMonth1";
            this.checkMonth1.Size = new System.Drawing.Size(80, 24);
            this.checkMonth1.TabIndex = 15;
            this.checkMonth1.Text = "January";
            // 
            // checkMonth5
            // 
            this.checkMonth5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth5.Location = new System.Drawing.Point(104, 88);
            this.checkMonth5.Name = "checkMonth5";
            this.checkMonth5.Size = new System.Drawing.Size(80, 24);
            this.checkMonth5.TabIndex = 16;
            this.checkMonth5.Text = "May";
            // 
            // checkMonth2
            // 
            this.checkMonth2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth2.Location = new System.Drawing.Point(104, 64);
            this.checkMonth2.Name = "checkMonth2";
            this.checkMonth2.Size = new System.Drawing.Size(80, 24);
            this.checkMonth2.TabIndex = 17;
            this.checkMonth2.Text = "February";
            // 
            // checkMonth6
            // 
            this.checkMonth6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth6.Location = new System.Drawing.Point(184, 88);
            this.checkMonth6.Name = "checkMonth6";
            this.checkMonth6.Size = new System.Drawing.Size(80, 24);
            this.checkMonth6.TabIndex = 14;
            this.checkMonth6.Text = "June";
            // 
            // checkMonth3
            // 
            this.checkMonth3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth3.Location = new System.Drawing.Point(184, 64);
            this.checkMonth3.Name = "checkMonth3";
            this.checkMonth3.Size = new System.Drawing.Size(80, 24);
            this.checkMonth3.TabIndex = 11;
            this.checkMonth3.Text = "March";
            // 
            // checkMonth7
            // 
            this.checkMonth7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth7.Location = new System.Drawing.Point(24, 112);
            this.checkMonth7.Name = "checkMonth7";
            this.checkMonth7.Size = new System.Drawing.Size(80, 24);
            this.checkMonth7.TabIndex = 12;
            this.checkMonth7.Text = "July";
            // 
            // checkMonth4
            // 
            this.checkMonth4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth4.Location = new System.Drawing.Point(24, 88);
            this.checkMonth4.Name = "checkMonth4";
            this.checkMonth4.Size = new System.Drawing.Size(80, 24);
            this.checkMonth4.TabIndex = 13;
            this.checkMonth4.Text = "April";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(224, 32);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(88, 20);
            this.label8.TabIndex = 10;
            this.label8.Text = "of the month(s)";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboMonthDay
            // 
            this.comboMonthDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMonthDay.Location = new System.Drawing.Point(136, 32);
            this.comboMonthDay.MaxDropDownItems = 20;
            this.comboMonthDay.Name = "comboMonthDay";
            this.comboMonthDay.Size = new System.Drawing.Size(88, 21);
            this.comboMonthDay.TabIndex = 9;
            // 
            // comboMonthWeek
            // 
            this.comboMonthWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMonthWeek.Items.AddRange(new object[] {
            "first",
            "second",
            "third",
            "fourth",
            "last"});
            this.comboMonthWeek.Location = new System.Drawing.Point(56, 32);
            this.comboMonthWeek.Name = "comboMonthWeek";
            this.comboMonthWeek.Size = new System.Drawing.Size(76, 21);
            this.comboMonthWeek.TabIndex = 20;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(120, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 20);
            this.label7.TabIndex = 6;
            this.label7.Text = "of the month(s)";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // monthlySpin
            // 
            this.monthlySpin.Location = new System.Drawing.Point(56, 8);
            this.monthlySpin.Name = "monthlySpin";
            this.monthlySpin.Size = new System.Drawing.Size(56, 21);
            this.monthlySpin.TabIndex = 5;
            this.monthlySpin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioMonthlyDOW
            // 
            this.radioMonthlyDOW.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioMonthlyDOW.Location = new System.Drawing.Point(8, 32);
            this.radioMonthlyDOW.Name = "radioMonthlyDOW";
            this.radioMonthlyDOW.Size = new System.Drawing.Size(48, 24);
            this.radioMonthlyDOW.TabIndex = 1;
            this.radioMonthlyDOW.Text = "The";
            // 
            // radioMonthly
            // 
            this.radioMonthly.Checked = true;
            this.radioMonthly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioMonthly.Location = new System.Drawing.Point(8, 8);
            this.radioMonthly.Name = "radioMonthly";
            this.radioMonthly.Size = new System.Drawing.Size(56, 24);
            this.radioMonthly.TabIndex = 0;
            this.radioMonthly.TabStop = true;
            this.radioMonthly.Text = "Day";
            // 
            // checkMonth11
            // 
            this.checkMonth11.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth11.Location = new System.Drawing.Point(104, 136);
            this.checkMonth11.Name = "checkMonth11";
            this.checkMonth11.Size = new System.Drawing.Size(80, 24);
            this.checkMonth11.TabIndex = 13;
            this.checkMonth11.Text = "November";
            // 
            // checkMonth8
            // 
            this.checkMonth8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth8.Location = new System.Drawing.Point(104, 112);
            this.checkMonth8.Name = "checkMonth8";
            this.checkMonth8.Size = new System.Drawing.Size(80, 24);
            this.checkMonth8.TabIndex = 13;
            this.checkMonth8.Text = "August";
            // 
            // checkMonth12
            // 
            this.checkMonth12.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkMonth12.Location = new System.Drawing.Point(184, 136);
            this.checkMonth12.Name = "checkMonth12";
            this.checkMonth12.Size = new System.Drawing.Size(80, 24);
            this.checkMonth12.TabIndex = 13;
            this.checkMonth12.Text = "December";
            // 
            // panelWeekly
            // 
            this.panelWeekly.Controls.Add(this.DaysGelButton);
            this.panelWeekly.Controls.Add(this.checkDay1);
            this.panelWeekly.Controls.Add(this.checkDay5);
            this.panelWeekly.Controls.Add(this.checkDay2);
            this.panelWeekly.Controls.Add(this.checkDay6);
            this.panelWeekly.Controls.Add(this.checkDay3);
            this.panelWeekly.Controls.Add(this.checkDay7);
            this.panelWeekly.Controls.Add(this.checkDay4);
            this.panelWeekly.Controls.Add(this.label5);
            this.panelWeekly.Controls.Add(this.weeklySpin);
            this.panelWeekly.Controls.Add(this.label6);
            this.panelWeekly.Location = new System.Drawing.Point(8, 64);
            this.panelWeekly.Name = "panelWeekly";
            this.panelWeekly.Size = new System.Drawing.Size(318, 192);
            this.panelWeekly.TabIndex = 8;
            this.panelWeekly.Visible = false;
            // 
            // DaysGelButton
            // 
            this.DaysGelButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DaysGelButton.Color = System.Drawing.SystemColors.Control;
            this.DaysGelButton.ColorDownBottom = System.Drawing.SystemColors.Control;
            this.DaysGelButton.ColorDownTop = System.Drawing.SystemColors.ControlDark;
            this.DaysGelButton.ColorHoverBottom = System.Drawing.SystemColors.Control;
            this.DaysGelButton.ColorHoverTop = System.Drawing.SystemColors.ControlLightLight;
            this.DaysGelButton.ColorNormalBottom = System.Drawing.SystemColors.ControlDark;
            this.DaysGelButton.ColorNormalTop = System.Drawing.SystemColors.ControlLightLight;
            this.DaysGelButton.ColorSelectedBottom = System.Drawing.SystemColors.Highlight;
            this.DaysGelButton.ColorSelectedTop = System.Drawing.SystemColors.ControlDark;
            this.DaysGelButton.ColorTextDown = System.Drawing.SystemColors.ControlText;
            this.DaysGelButton.ColorTextHover = System.Drawing.SystemColors.ControlText;
            this.DaysGelButton.ColorTextNormal = System.Drawing.SystemColors.ControlText;
            this.DaysGelButton.ColorTextSelected = System.Drawing.SystemColors.ControlText;
            this.DaysGelButton.ImageIndex = 0;
            this.DaysGelButton.ImageList = null;
            this.DaysGelButton.Location = new System.Drawing.Point(238, 8);
            this.DaysGelButton.Name = "DaysGelButton";
            this.DaysGelButton.Size = new System.Drawing.Size(71, 24);
            this.DaysGelButton.TabIndex = 14;
            this.DaysGelButton.Text = "Select All";
            this.DaysGelButton.Click += new System.EventHandler(this.DaysGelButton_Click);
            // 
            // checkDay1
            // 
            this.checkDay1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay1.Location = new System.Drawing.Point(16, 32);
            this.checkDay1.Name = "checkDay1";
            this.checkDay1.Size = new System.Drawing.Size(128, 19);
            this.checkDay1.TabIndex = 11;
            this.checkDay1.Text = "Sun";
            // 
            // checkDay5
            // 
            this.checkDay5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay5.Location = new System.Drawing.Point(16, 104);
            this.checkDay5.Name = "checkDay5";
            this.checkDay5.Size = new System.Drawing.Size(128, 19);
            this.checkDay5.TabIndex = 12;
            this.checkDay5.Text = "Thu";
            // 
            // checkDay2
            // 
            this.checkDay2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay2.Location = new System.Drawing.Point(16, 50);
            this.checkDay2.Name = "checkDay2";
            this.checkDay2.Size = new System.Drawing.Size(128, 19);
            this.checkDay2.TabIndex = 13;
            this.checkDay2.Text = "Mon";
            // 
            // checkDay6
            // 
            this.checkDay6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay6.Location = new System.Drawing.Point(16, 122);
            this.checkDay6.Name = "checkDay6";
            this.checkDay6.Size = new System.Drawing.Size(128, 19);
            this.checkDay6.TabIndex = 10;
            this.checkDay6.Text = "Fri";
            // 
            // checkDay3
            // 
            this.checkDay3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay3.Location = new System.Drawing.Point(16, 68);
            this.checkDay3.Name = "checkDay3";
            this.checkDay3.Size = new System.Drawing.Size(128, 19);
            this.checkDay3.TabIndex = 7;
            this.checkDay3.Text = "Tue";
            // 
            // checkDay7
            // 
            this.checkDay7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay7.Location = new System.Drawing.Point(16, 140);
            this.checkDay7.Name = "checkDay7";
            this.checkDay7.Size = new System.Drawing.Size(128, 19);
            this.checkDay7.TabIndex = 8;
            this.checkDay7.Text = "Sat";
            // 
            // checkDay4
            // 
            this.checkDay4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkDay4.Location = new System.Drawing.Point(16, 86);
            this.checkDay4.Name = "checkDay4";
            this.checkDay4.Size = new System.Drawing.Size(128, 19);
            this.checkDay4.TabIndex = 9;
            this.checkDay4.Text = "Wed";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(120, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.TabIndex = 5;
            this.label5.Text = "week(s)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // weeklySpin
            // 
            this.weeklySpin.Location = new System.Drawing.Point(56, 8);
            this.weeklySpin.Name = "weeklySpin";
            this.weeklySpin.Size = new System.Drawing.Size(56, 21);
            this.weeklySpin.TabIndex = 4;
            this.weeklySpin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 20);
            this.label6.TabIndex = 3;
            this.label6.Text = "Every";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelOnce
            // 
            this.panelOnce.Location = new System.Drawing.Point(8, 64);
            this.panelOnce.Name = "panelOnce";
            this.panelOnce.Size = new System.Drawing.Size(321, 192);
            this.panelOnce.TabIndex = 9;
            // 
            // RecurrenceFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.RecurrenceCombo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.startDatePicker);
            this.Controls.Add(this.startTimePicker);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panelMonthly);
            this.Controls.Add(this.panelWeekly);
            this.Controls.Add(this.panelOnce);
            this.Controls.Add(this.panelDaily);
            this.Name = "RecurrenceFrame";
            this.Size = new System.Drawing.Size(338, 264);
            this.panelDaily.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dailySpin)).EndInit();
            this.panelMonthly.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.monthlySpin)).EndInit();
            this.panelWeekly.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.weeklySpin)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private Panel currentPanel;
		private void RecurrenceCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// All four panels share location (8, 64), so hiding the old one before showing the new
			// one leaves exactly one visible.
			currentPanel.Visible=false;
			currentPanel=propPanels[RecurrenceCombo.SelectedIndex];
			currentPanel.Visible=true;
		}
	
		public override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate (e);
			// Each recurrence mode has its own checks; Daily (index 1) has none.
			switch (RecurrenceCombo.SelectedIndex)
			{
				case 0:
					// The start is rebuilt the same way as in the Trigger getter. Only one-off
					// schedules are rejected for starting in the past.
					if (startDatePicker.Value.Date + startTimePicker.Value.TimeOfDay < DateTime.Now)
						e.Append ("Schedule occurs in the past");
					break;
				case 2:
					if (GetSelectedDaysOfWeek()==0)
						e.Append ("You must select at least one day of the week");
					break;
				case 3:
					if (GetSelectedMonths()==0)
						e.Append ("You must select at least one month");
					// Both combos start unselected, and the weekday combo stays empty until
					// Localize has run.
					if (radioMonthlyDOW.Checked && (comboMonthDay.SelectedIndex<0 || comboMonthWeek.SelectedIndex<0))
						e.Append ("You must select a day of the week and a week of the month");
					break;
			}
		}

		public Trigger Trigger
		{
			get
			{
				// The date picker gives the day and the time picker gives only the time of day, so
				// a 14:30 time is added to midnight of the chosen date.
				DateTime start=startDatePicker.Value.Date + startTimePicker.Value.TimeOfDay;
				int months;

				switch (RecurrenceCombo.SelectedIndex)
				{
					case 0:
						return new TimeTrigger(start);
					case 1:
						// The decimal spin value is cast to short for the trigger's day interval.
						DailyTrigger daily=new DailyTrigger((short)dailySpin.Value);
                        daily.StartBoundary = start;
						return daily;
					case 2:
                        // With Monday and Wednesday checked, the mask is 2|8 = 10, which is cast
                        // straight to the DaysOfTheWeek flags.
                        WeeklyTrigger weekly = new WeeklyTrigger((DaysOfTheWeek)(short)GetSelectedDaysOfWeek(), (short)weeklySpin.Value);
                        weekly.StartBoundary = start;
						return weekly;
					case 3:
						// The month mask is shared by both monthly variants; January plus March
						// gives 1|4 = 5.
						months=GetSelectedMonths();
						if (radioMonthly.Checked)
						{
							// In the "Day" mode, monthlySpin holds the day of the month.
							MonthlyTrigger monthly=new MonthlyTrigger((int)monthlySpin.Value, (MonthsOfTheYear)(short)months);
                            monthly.StartBoundary = start;
							return monthly;
						}
						else
						{
							// The weekday is a single bit at the combo index: index 0 gives 1,
							// index 3 gives 8. The week is also a single bit at the combo index, so
							// the fifth entry becomes 16.
							MonthlyDOWTrigger monthlyDOW=new MonthlyDOWTrigger((DaysOfTheWeek)(short)(1<<comboMonthDay.SelectedIndex), (MonthsOfTheYear)(short)months, (WhichWeek)(short)(1<<comboMonthWeek.SelectedIndex));
                            monthlyDOW.StartBoundary = start;
							return monthlyDOW;
						}
					// Reached when the combo has no selection (index -1).
					default:
						throw new InvalidOperationException ("Cannot create task trigger");
				}
			}
			set
			{
				startDatePicker.Value=value.StartBoundary.Date;
				// Only the hour and minute are copied into the time picker, so seconds are
				// dropped.
				startTimePicker.Value=value.StartBoundary.Date + new TimeSpan(value.StartBoundary.Hour, value.StartBoundary.Minute,0);

				// A trigger of any other type changes only the start pickers and leaves the rest
				// of the frame as it was.
				if (value is TimeTrigger)
					RecurrenceCombo.SelectedIndex=0;
				else if (value is DailyTrigger)
				{
					RecurrenceCombo.SelectedIndex=1;
					dailySpin.Value=((DailyTrigger)value).DaysInterval;
				}
				else if (value is WeeklyTrigger)
				{
					RecurrenceCombo.SelectedIndex=2;
					weeklySpin.Value=((WeeklyTrigger)value).WeeksInterval;
					// The day mask is decoded back onto the checkboxes, the reverse of
					// GetSelectedDaysOfWeek.
					int days=(int)((WeeklyTrigger)value).DaysOfWeek;
					for (int i=0; i<dayChecks.Length; i++)
						dayChecks[i].Checked=((days & (1<<i))!=0);
				}
				else if (value is MonthlyTrigger)
				{
					RecurrenceCombo.SelectedIndex=3;
					radioMonthly.Checked=true;
					// Only the first day in DaysOfMonth is shown, because the spin can hold just
					// one day.
					monthlySpin.Value=((MonthlyTrigger)value).DaysOfMonth[0];
					int months=(int)((MonthlyTrigger)value).MonthsOfYear;
					for (int i=0; i<monthChecks.Length; i++)
						monthChecks[i].Checked=((months & (1<<i))!=0);
				}
				else if (value is MonthlyDOWTrigger)
				{
					RecurrenceCombo.SelectedIndex=3;
					radioMonthlyDOW.Checked=true;

					// When more than one weekday bit is set, the highest one is selected. If
					// Localize has not run, the combo is empty and nothing is selected.
					int days=(int)((MonthlyDOWTrigger)value).DaysOfWeek;
					for (int i=0; i<comboMonthDay.Items.Count; i++)
						if ((days & (1<<i)) != 0)
							comboMonthDay.SelectedIndex=i;

					int week=(int)((MonthlyDOWTrigger)value).WeeksOfMonth;
					// Each week is a single bit at its combo index, as in the getter; when more
					// than one bit is set, the highest one is selected.
					for (int i=0; i<comboMonthWeek.Items.Count; i++)
						if ((week & (1<<i)) != 0)
							comboMonthWeek.SelectedIndex=i;
					int months=(int)((MonthlyDOWTrigger)value).MonthsOfYear;
					for (int i=0; i<monthChecks.Length; i++)
						monthChecks[i].Checked=((months & (1<<i))!=0);
				}
			}
		}

		/// <summary>
		/// Builds the MonthsOfTheYear bitmask from the checkboxes; January and December checked
		/// give 1|2048 = 2049, and none checked gives 0, which OnValidate reports.
		/// </summary>
		private int GetSelectedMonths()
		{
			int result=0;
			for (int i=0; i<monthChecks.Length; i++)
				if (monthChecks[i].Checked)
					result |= 1<<i;
			return result;
		}

		/// <summary>
		/// Builds the DaysOfTheWeek bitmask in the same way; Sunday alone gives 1 and all seven
		/// days give 127.
		/// </summary>
		private int GetSelectedDaysOfWeek()
		{
			int result=0;
			for (int i=0; i<dayChecks.Length; i++)
				if (dayChecks[i].Checked)
					result |= 1<<i;
			return result;
		}

		/// <summary>
		/// This only sets the boxes and never clears them, so a second click changes nothing.
		/// </summary>
		private void DaysGelButton_Click(object sender, EventArgs e)
		{
			checkDay1.Checked=true;
			checkDay2.Checked=true;
			checkDay3.Checked=true;
			checkDay4.Checked=true;
			checkDay5.Checked=true;
			checkDay6.Checked=true;
			checkDay7.Checked=true;
		}

		private void MonthsGelButton_Click(object sender, EventArgs e)
		{
			checkMonth1.Checked=true;
			checkMonth2.Checked=true;
			checkMonth3.Checked=true;
			checkMonth4.Checked=true;
			checkMonth5.Checked=true;
			checkMonth6.Checked=true;
			checkMonth7.Checked=true;
			checkMonth8.Checked=true;
			checkMonth9.Checked=true;
			checkMonth10.Checked=true;
			checkMonth11.Checked=true;
			checkMonth12.Checked=true;
		}

	}

}
