#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using SyviNia.Common.Display;

#endregion

namespace SyviNia.Loader.Inputs.Display
{
    /// <summary>
    /// Provides a dialog to enter a computer name/ip
    /// </summary>
    public class WindwosEventPCAddDialog : OkCancelDialog
    {
        #region Variables

        /// <summary>
        /// Holds the committed entry; it stays null until Commit runs, so GetPC returns null for a
        /// dialog that never committed.
        /// </summary>
        private string pc;

        private IContainer components;

        private TextBox computerTextBox;

        private Label computerLabel;
        
        private ToolTip toolTip1;
        #endregion

        #region Constructors
        public WindwosEventPCAddDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the pc name
        /// </summary>
        public string GetPC
        {
            get
            {
                return pc;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Validates that a computer name/IP has been entered
        /// </summary>
        /// <param name="e">The validation event arguments</param>
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);
            
            // Whitespace-only input is not empty, so it passes this check.
            if(string.IsNullOrEmpty(computerTextBox.Text))
            {
                e.Append("A computer name/IP has not been entered.");
                e.Valid = false;
                return;
            }

            // The localhost check ignores case, so "LocalHost" is replaced too, but the address
            // must match exactly; a later Commit stores the rewritten text.
            if(computerTextBox.Text.ToLower() == "localhost" ||
               computerTextBox.Text == "127.0.0.1")
            {
                // Replace localhost/127.0.0.1 with actual machine name
                computerTextBox.Text = Environment.MachineName;
            }
        }

        protected override void Commit() 
        {
            base.Commit();
            pc = computerTextBox.Text;
        }
        #endregion

        #region IDisposable Members
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The container owns the tooltip, so disposing it releases that too.
                if(components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.computerLabel = new System.Windows.Forms.Label();
            this.computerTextBox = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 48);
            this.lowerPanel.Size = new System.Drawing.Size(325, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.computerTextBox);
            this.clientPanel.Controls.Add(this.computerLabel);
            this.clientPanel.Size = new System.Drawing.Size(325, 48);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(149, 0);
            this.buttonsPanel.Size = new System.Drawing.Size(176, 45);
            // 
            // computerLabel
            // 
            this.computerLabel.AutoSize = true;
            this.computerLabel.Location = new System.Drawing.Point(12, 20);
            this.computerLabel.Name = "computerLabel";
            this.computerLabel.Size = new System.Drawing.Size(98, 13);
            this.computerLabel.TabIndex = 0;
            this.computerLabel.Text = "Computer Name/IP";
            // 
            // computerTextBox
            // 
            this.computerTextBox.Location = new System.Drawing.Point(119, 17);
            this.computerTextBox.Name = "computerTextBox";
            this.computerTextBox.Size = new System.Drawing.Size(194, 20);
            this.computerTextBox.TabIndex = 3;
            this.toolTip1.SetToolTip(this.computerTextBox, "Recommend entering an IP to increase the chance of finding the machine.");
            // 
            // WindwosEventPCAddDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(325, 88);
            this.Name = "WindwosEventPCAddDialog";
            this.Text = "Add Computer";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
