/*
 * Edits a DayOfWeekCriterion with seven day checkboxes plus Weekdays and Weekend group boxes.
 * Restore fills the summary combo with the visible DateTime members and loads the criterion's
 * seven day flags. Commit writes the selection back before calling the base Commit. The three
 * CheckedChanged handlers keep the group boxes and the day boxes in step, and they share the
 * changing flag so their updates don't set each other off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display
{
    public class FilterDaysOfWeekDialog : FilterDialog
    {
        private CheckBox weekdays;
        private CheckBox weekend;
        private CheckBox monday;
        private CheckBox tuesday;
        private CheckBox wednesday;
        private CheckBox thursday;
        private CheckBox friday;
        private CheckBox saturday;
        private Label label1;
        private ComboBox summaryCombo;
        private CheckBox sunday;
        private DayOfWeekCriterion criterion;
        /// <summary>
        /// This flag is true while a handler is setting other boxes, so the CheckedChanged events
        /// it raises return at once.
        /// </summary>
        private bool changing;



        //----------------------------------------------------------------------------------------
        public FilterDaysOfWeekDialog()
        {
            InitializeComponent();
            //------------------------------------------------------------------------------------
            Analyzer.Localize(this);
        }

        private void InitializeComponent()
        {
            this.weekdays = new System.Windows.Forms.CheckBox();
            this.weekend = new System.Windows.Forms.CheckBox();
            this.monday = new System.Windows.Forms.CheckBox();
            this.tuesday = new System.Windows.Forms.CheckBox();
            this.wednesday = new System.Windows.Forms.CheckBox();
            this.thursday = new System.Windows.Forms.CheckBox();
            this.friday = new System.Windows.Forms.CheckBox();
            this.saturday = new System.Windows.Forms.CheckBox();
            this.sunday = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.summaryCombo = new System.Windows.Forms.ComboBox();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Name = "buttonCancel";
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 248);
            this.lowerPanel.Name = "lowerPanel";
            this.lowerPanel.Size = new System.Drawing.Size(218, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Controls.Add(this.summaryCombo);
            this.clientPanel.Controls.Add(this.sunday);
            this.clientPanel.Controls.Add(this.saturday);
            this.clientPanel.Controls.Add(this.friday);
            this.clientPanel.Controls.Add(this.thursday);
            this.clientPanel.Controls.Add(this.wednesday);
            this.clientPanel.Controls.Add(this.tuesday);
            this.clientPanel.Controls.Add(this.monday);
            this.clientPanel.Controls.Add(this.weekend);
            this.clientPanel.Controls.Add(this.weekdays);
            this.clientPanel.Name = "clientPanel";
            this.clientPanel.Size = new System.Drawing.Size(218, 248);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(42, 0);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // weekdays
            // 
            this.weekdays.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.weekdays.Location = new System.Drawing.Point(24, 112);
            this.weekdays.Name = "weekdays";
            this.weekdays.Size = new System.Drawing.Size(96, 24);
            this.weekdays.TabIndex = 2;
            this.weekdays.Text = "Weekdays";
            this.weekdays.CheckedChanged += new System.EventHandler(this.weekdays_CheckedChanged);
            // 
            // weekend
            // 
            this.weekend.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.weekend.Location = new System.Drawing.Point(24, 196);
            this.weekend.Name = "weekend";
            this.weekend.Size = new System.Drawing.Size(96, 24);
            this.weekend.TabIndex = 3;
            this.weekend.Text = "Weekend";
            this.weekend.CheckedChanged += new System.EventHandler(this.weekend_CheckedChanged);
            // 
            // monday
            // 
            this.monday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.monday.Location = new System.Drawing.Point(128, 64);
            this.monday.Name = "monday";
            this.monday.Size = new System.Drawing.Size(88, 24);
            this.monday.TabIndex = 4;
            this.monday.Text = "Monday";
            this.monday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // tuesday
            // 
            this.tuesday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.tuesday.Location = new System.Drawing.Point(128, 88);
            this.tuesday.Name = "tuesday";
            this.tuesday.Size = new System.Drawing.Size(88, 24);
            this.tuesday.TabIndex = 5;
            this.tuesday.Text = "Tuesday";
            this.tuesday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // wednesday
            // 
            this.wednesday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.wednesday.Location = new System.Drawing.Point(128, 112);
            this.wednesday.Name = "wednesday";
            this.wednesday.Size = new System.Drawing.Size(88, 24);
            this.wednesday.TabIndex = 6;
            this.wednesday.Text = "Wednesday";
            this.wednesday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // thursday
            // 
            this.thursday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.thursday.Location = new System.Drawing.Point(128, 136);
            this.thursday.Name = "thursday";
            this.thursday.Size = new System.Drawing.Size(88, 24);
            this.thursday.TabIndex = 7;
            this.thursday.Text = "Thursday";
            this.thursday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // friday
            // 
            this.friday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.friday.Location = new System.Drawing.Point(128, 160);
            this.friday.Name = "friday";
            this.friday.Size = new System.Drawing.Size(88, 24);
            this.friday.TabIndex = 8;
            this.friday.Text = "Friday";
            this.friday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // saturday
            // 
            this.saturday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saturday.Location = new System.Drawing.Point(128, 184);
            this.saturday.Name = "saturday";
            this.saturday.Size = new System.Drawing.Size(88, 24);
            this.saturday.TabIndex = 9;
            this.saturday.Text = "Saturday";
            this.saturday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // sunday
            // 
            this.sunday.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sunday.Location = new System.Drawing.Point(128, 208);
            this.sunday.Name = "sunday";
            this.sunday.Size = new System.Drawing.Size(88, 24);
            this.sunday.TabIndex = 10;
            this.sunday.Text = "Sunday";
            this.sunday.CheckedChanged += new System.EventHandler(this.day_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 23);
            this.label1.TabIndex = 11;
            this.label1.Text = "Summary";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // summaryCombo
            // 
            this.summaryCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.summaryCombo.DisplayMember = "DisplayName";
            this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.summaryCombo.Location = new System.Drawing.Point(96, 16);
            this.summaryCombo.MaxDropDownItems = 20;
            this.summaryCombo.Name = "summaryCombo";
            this.summaryCombo.Size = new System.Drawing.Size(104, 21);
            this.summaryCombo.TabIndex = 12;
            // 
            // FilterDaysOfWeekDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(218, 288);
            this.Name = "FilterDaysOfWeekDialog";
            this.Text = "Day Of Week Filter";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        public override Criterion Criterion
        {
            //----------------------------------------------------------------------------------------
            get
            {
                return criterion;
            }
            //----------------------------------------------------------------------------------------
            set
            {
                // Other criterion types are ignored, and the previously held criterion is kept.
                if (value is DayOfWeekCriterion)
                {
                    criterion = (DayOfWeekCriterion)value;
                }
            }
        }
        //----------------------------------------------------------------------------------------
        protected override void Restore()
        {
            base.Restore();
            //------------------------------------------------------------------------------------
            string name = criterion.Member == null ? "" : criterion.Member.Name;
            //------------------------------------------------------------------------------------
            foreach (Member member in Member.GetSortedMembers(Schema, AllowedMembers))
            {
                // The same member filter as the date dialog: only non-hidden DateTime members are
                // listed.
                if (!member.IsHidden && member.Type == typeof(DateTime))
                {
                    summaryCombo.Items.Add(member);
                    if (member.Name == name)
                    {
                        summaryCombo.SelectedItem = member;
                    }
                }
            }
            if (summaryCombo.Items.Count > 0 && summaryCombo.SelectedIndex == -1)
            {
                summaryCombo.SelectedIndex = 0;
            }
            // Days indices 0 to 6 run from Sunday to Saturday, in the same order as the
            // System.DayOfWeek values. Each assignment raises day_CheckedChanged, which recomputes
            // the Weekdays and Weekend boxes from the loaded days.
            sunday.Checked = criterion.Days[0];
            monday.Checked = criterion.Days[1];
            tuesday.Checked = criterion.Days[2];
            wednesday.Checked = criterion.Days[3];
            thursday.Checked = criterion.Days[4];
            friday.Checked = criterion.Days[5];
            saturday.Checked = criterion.Days[6];
        }
        //----------------------------------------------------------------------------------------
        protected override void Commit()
        {
            criterion.Member = summaryCombo.SelectedItem as Member;
            // The flags are written in place into the criterion's existing Days array, using the
            // same Sunday-first order.
            criterion.Days[0] = sunday.Checked;
            criterion.Days[1] = monday.Checked;
            criterion.Days[2] = tuesday.Checked;
            criterion.Days[3] = wednesday.Checked;
            criterion.Days[4] = thursday.Checked;
            criterion.Days[5] = friday.Checked;
            criterion.Days[6] = saturday.Checked;

            base.Commit();
        }
        //----------------------------------------------------------------------------------------
        private void day_CheckedChanged(object sender, EventArgs e)
        {
            //------------------------------------------------------------------------------------
            if (!changing)
            {
                // Setting the group boxes below raises their handlers, and this flag makes them
                // return without rewriting the days. For example, with Monday to Thursday checked,
                // the user checks Friday: Weekdays becomes checked, and its handler leaves the
                // days untouched.
                changing = true;
                // A group box is checked only while all of its days are, so unchecking any one day
                // clears it.
                weekdays.Checked = monday.Checked && tuesday.Checked && wednesday.Checked && thursday.Checked && friday.Checked;
                weekend.Checked = saturday.Checked && sunday.Checked;
                changing = false;
            }
        }
        //----------------------------------------------------------------------------------------
        private void weekdays_CheckedChanged(object sender, EventArgs e)
        {
            if (!changing)
            {
                // Without the flag, checking Weekdays would set Monday first. Monday's handler
                // would find Tuesday still unchecked and clear Weekdays again, undoing the user's
                // click.
                changing = true;

                monday.Checked = weekdays.Checked;
                tuesday.Checked = weekdays.Checked;
                wednesday.Checked = weekdays.Checked;
                thursday.Checked = weekdays.Checked;
                friday.Checked = weekdays.Checked;

                changing = false;
            }
        }
        //----------------------------------------------------------------------------------------
        private void weekend_CheckedChanged(object sender, EventArgs e)
        {
            if (!changing)
            {
                changing = true;

                // This works like the Weekdays handler: both weekend days follow the group box,
                // guarded by the same flag.
                saturday.Checked = weekend.Checked;
                sunday.Checked = weekend.Checked;

                changing = false;
            }
        }
        //----------------------------------------------------------------------------------------
    }
}
