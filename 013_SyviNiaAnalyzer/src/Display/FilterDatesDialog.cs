/*
 * Edits a DateCriterion in a dialog. Restore fills the summary combo with the schema's visible
 * DateTime members and loads the criterion's range into two pickers. Commit writes the chosen
 * member and range back and then calls the base Commit. OnValidate rejects a From date later than
 * the To date, and the two CloseUp handlers drag the other picker along so the drop-downs keep the
 * range in order.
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
    //----------------------------------------------------------------------------------------
    public class FilterDatesDialog : FilterDialog
    {
        private Label label1;
        private ComboBox summaryCombo;
        private Label label2;
        private DateTimePicker startDate;
        private DateTimePicker endDate;
        private Label label3;
        /// <summary>
        /// The criterion being edited. Restore and Commit both dereference it without a check, so
        /// it must hold a DateCriterion before either runs.
        /// </summary>
        private DateCriterion criterion;

        //----------------------------------------------------------------------------------------
        public FilterDatesDialog()
        {
            InitializeComponent();
            //------------------------------------------------------------------------------------
            Analyzer.Localize(this);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.summaryCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.startDate = new System.Windows.Forms.DateTimePicker();
            this.endDate = new System.Windows.Forms.DateTimePicker();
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
            this.lowerPanel.Location = new System.Drawing.Point(0, 187);
            this.lowerPanel.Size = new System.Drawing.Size(306, 37);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.endDate);
            this.clientPanel.Controls.Add(this.startDate);
            this.clientPanel.Controls.Add(this.label3);
            this.clientPanel.Controls.Add(this.label2);
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Controls.Add(this.summaryCombo);
            this.clientPanel.Size = new System.Drawing.Size(306, 187);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(130, 0);
            this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 21);
            this.label1.TabIndex = 13;
            this.label1.Text = "Summary";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // summaryCombo
            // 
            this.summaryCombo.DisplayMember = "DisplayName";
            this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.summaryCombo.Location = new System.Drawing.Point(96, 15);
            this.summaryCombo.MaxDropDownItems = 20;
            this.summaryCombo.Name = "summaryCombo";
            this.summaryCombo.Size = new System.Drawing.Size(200, 21);
            this.summaryCombo.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 21);
            this.label2.TabIndex = 15;
            this.label2.Text = "From";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 119);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 21);
            this.label3.TabIndex = 16;
            this.label3.Text = "To";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // startDate
            // 
            this.startDate.Location = new System.Drawing.Point(96, 67);
            this.startDate.Name = "startDate";
            this.startDate.Size = new System.Drawing.Size(200, 20);
            this.startDate.TabIndex = 17;
            this.startDate.CloseUp += new System.EventHandler(this.startDate_CloseUp);
            // 
            // endDate
            // 
            this.endDate.Location = new System.Drawing.Point(96, 119);
            this.endDate.Name = "endDate";
            this.endDate.Size = new System.Drawing.Size(200, 20);
            this.endDate.TabIndex = 18;
            this.endDate.CloseUp += new System.EventHandler(this.endDate_CloseUp);
            // 
            // FilterDatesDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(306, 224);
            this.Name = "FilterDatesDialog";
            this.Text = "Date Filter";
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
                // Because this uses `as`, any other criterion type stores null and replaces the
                // previous value.
                criterion = value as DateCriterion;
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
                // Only non-hidden DateTime members are offered, in the order GetSortedMembers
                // returns them.
                if (!member.IsHidden && member.Type == typeof(DateTime))
                {
                    summaryCombo.Items.Add(member);
                    if (member.Name == name)
                    {
                        summaryCombo.SelectedItem = member;
                    }
                }
            }
            // If no name matched, the first entry is chosen so Commit receives a member. With an
            // empty list nothing is selected, and Commit stores a null Member.
            if (summaryCombo.Items.Count > 0 && summaryCombo.SelectedIndex == -1)
            {
                summaryCombo.SelectedIndex = 0;
            }
            //------------------------------------------------------------------------------------
            startDate.Value = criterion.Start;
            endDate.Value = criterion.End;
        }
        //----------------------------------------------------------------------------------------
        protected override void Commit()
        {
            criterion.Member = summaryCombo.SelectedItem as Member;

            criterion.Start = startDate.Value;
            criterion.End = endDate.Value;

            // The base Commit runs only after the criterion fields have been written.
            base.Commit();
        }
        //----------------------------------------------------------------------------------------
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);

            // Equal dates pass. Only a From value strictly after To shows the message and marks
            // the input invalid.
            if (startDate.Value > endDate.Value)
            {
                MessageBox.Show("'To' date cannot be earlier than the 'From' date", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Valid = false;
                return;
            }
        }
        //----------------------------------------------------------------------------------------
        private void endDate_CloseUp(object sender, EventArgs e)
        {
            // For example, if From is the 20th and To is picked as the 15th, From moves back to
            // the 15th and the range becomes a single day.
            if (startDate.Value > endDate.Value)
            {
                startDate.Value = endDate.Value;
            }
        }
        //----------------------------------------------------------------------------------------
        private void startDate_CloseUp(object sender, EventArgs e)
        {
            // This mirrors the end handler. A From picked after To pushes To forward to the same
            // value.
            if (endDate.Value < startDate.Value)
            {
                endDate.Value = startDate.Value;
            }
        }
    }
}
