/*
 * A small OK/Cancel dialog that asks for one event log name and, on commit, writes the typed text
 * into the CustomEventLog property of the EventLogFilterForm passed to its constructor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;

namespace SyviNia.Loader.Display
{
    public class EventLogAddCustomForm : OkCancelDialog
    {
        private EventLogFilterForm filterForm;

        public EventLogAddCustomForm(EventLogFilterForm filterForm)
        {
            InitializeComponent();
            this.filterForm = filterForm;
        }

        /// <summary>
        /// After the base commit runs, the text box value is copied as typed: empty or whitespace
        /// text is passed on unchanged.
        /// </summary>
        protected override void Commit()
        {
            base.Commit();

            filterForm.CustomEventLog = logNameTextBox.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        private IContainer components;

        private TextBox logNameTextBox;
        private Label logNameLabel;

        private void InitializeComponent()
        {
        	this.logNameLabel = new System.Windows.Forms.Label();
        	this.logNameTextBox = new System.Windows.Forms.TextBox();
        	this.lowerPanel.SuspendLayout();
        	this.clientPanel.SuspendLayout();
        	this.buttonsPanel.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// buttonOk
        	// 
        	this.buttonOk.Text = "Add";
        	// 
        	// lowerPanel
        	// 
        	this.lowerPanel.Location = new System.Drawing.Point(0, 43);
        	this.lowerPanel.Size = new System.Drawing.Size(314, 40);
        	// 
        	// clientPanel
        	// 
        	this.clientPanel.Controls.Add(this.logNameTextBox);
        	this.clientPanel.Controls.Add(this.logNameLabel);
        	this.clientPanel.Size = new System.Drawing.Size(314, 43);
        	// 
        	// buttonsPanel
        	// 
        	this.buttonsPanel.Location = new System.Drawing.Point(138, 0);
        	// 
        	// logNameLabel
        	// 
        	this.logNameLabel.AutoSize = true;
        	this.logNameLabel.Location = new System.Drawing.Point(21, 19);
        	this.logNameLabel.Name = "logNameLabel";
        	this.logNameLabel.Size = new System.Drawing.Size(54, 13);
        	this.logNameLabel.TabIndex = 0;
        	this.logNameLabel.Text = "Log Name";
        	// 
        	// logNameTextBox
        	// 
        	this.logNameTextBox.Location = new System.Drawing.Point(81, 16);
        	this.logNameTextBox.Name = "logNameTextBox";
        	this.logNameTextBox.Size = new System.Drawing.Size(220, 20);
        	this.logNameTextBox.TabIndex = 1;
        	// 
        	// EventLogAddCustomForm
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(314, 83);
        	this.Name = "EventLogAddCustomForm";
        	this.Text = "Add Custom Event Log";
        	this.lowerPanel.ResumeLayout(false);
        	this.clientPanel.ResumeLayout(false);
        	this.clientPanel.PerformLayout();
        	this.buttonsPanel.ResumeLayout(false);
        	this.ResumeLayout(false);
        }

        #endregion
    }
}
