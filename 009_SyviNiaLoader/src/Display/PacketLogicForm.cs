/*
 * Presents a single labelled text box for an IP address under the title "PacketLogic", built on
 * ParentForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Loader.Inputs;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Display
{
	public class PacketLogicForm : ParentForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label addressLabel;
		private System.Windows.Forms.TextBox addressBox;

		public PacketLogicForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Besides building the controls, stores the given PacketLogicServer in input, a member
        /// this class does not declare.
        /// </summary>
        public PacketLogicForm(PacketLogicServer input)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.input = input;
        }

        /// <summary>
        /// Fixed text, unlike the Localizer lookups ContainerForm uses for its messages.
        /// </summary>
        public override String Title
        {
            get { return "PacketLogic"; }
        }

		#region Windows Forms Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		/// <summary>
		/// ClientSize is 280 by 23, just wide enough for the label at 0 and the box, which ends at
		/// 136 + 144 = 280.
		/// </summary>
		private void InitializeComponent()
		{
          this.addressLabel = new System.Windows.Forms.Label();
          this.addressBox = new System.Windows.Forms.TextBox();
          this.SuspendLayout();
          // 
          // addressLabel
          // 
          this.addressLabel.Location = new System.Drawing.Point(0, 0);
          this.addressLabel.Name = "addressLabel";
          this.addressLabel.Size = new System.Drawing.Size(128, 20);
          this.addressLabel.TabIndex = 7;
          this.addressLabel.Text = "PacketLogic IP address";
          this.addressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // addressBox
          // 
          this.addressBox.Location = new System.Drawing.Point(136, 0);
          this.addressBox.Name = "addressBox";
          this.addressBox.Size = new System.Drawing.Size(144, 20);
          this.addressBox.TabIndex = 8;
          this.ClientSize = new System.Drawing.Size(280, 23);
          this.Controls.Add(this.addressBox);
          this.Controls.Add(this.addressLabel);
          this.Name = "PacketLogicForm";
          this.ResumeLayout(false);
          this.PerformLayout();
		}

	}
}
