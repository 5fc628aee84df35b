/*
 * Extends the advanced import panel for an InputContainer with a "Get latest" check box and a
 * display name box. The base constructor builds and fills the shared date-format, offset and
 * enabled controls. This constructor then moves them down to make room and loads the two extra
 * values. Commit writes those values to the container and then hands over to the base Commit.
 */
using SyviNia.Library;
using SyviNia.Loader.Inputs;

namespace SyviNia.Loader.Display {
	public class AdvancedContainerForm : AdvancedForm {

		#region Form stuff

		protected System.Windows.Forms.CheckBox getCheckBox;
		protected System.Windows.Forms.Label displayLabel;
		protected System.Windows.Forms.TextBox displayNameTextBox;
		private System.ComponentModel.IContainer components;

		private InputContainer container;

		#endregion

		public AdvancedContainerForm(InputContainer folder, bool showLabel) : base (folder, showLabel) {
			// This runs after the base constructor has already filled the inherited controls. It
			// only moves them, for example the date format row from y 30 to 55, and adds the
			// display name row at y 32.
			InitializeComponent();

			// Save the folder details
			this.input = folder;
			// The reference is kept typed as InputContainer so that Commit can set GetLatest and
			// DisplayName without a cast.
			this.container = folder;
			this.getCheckBox.Checked = folder.GetLatest;
			this.displayNameTextBox.Text = folder.DisplayName;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
            this.getCheckBox = new System.Windows.Forms.CheckBox();
            this.displayLabel = new System.Windows.Forms.Label();
            this.displayNameTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // timeOffsetComboBox
            // 
            this.timeOffsetComboBox.Location = new System.Drawing.Point(96, 79);
            this.timeOffsetComboBox.Size = new System.Drawing.Size(208, 21);
            // 
            // dateTimeComboBox
            // 
            this.dateTimeComboBox.Location = new System.Drawing.Point(96, 55);
            this.dateTimeComboBox.Size = new System.Drawing.Size(208, 21);
            // 
            // timeOffsetLabel
            // 
            this.timeOffsetLabel.Location = new System.Drawing.Point(8, 79);
            this.timeOffsetLabel.Size = new System.Drawing.Size(88, 21);
            // 
            // dateTimeLabel
            // 
            this.dateTimeLabel.Location = new System.Drawing.Point(8, 55);
            this.dateTimeLabel.Size = new System.Drawing.Size(88, 21);
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(8, 106);
            // 
            // enabledCheckBox
            // 
            this.enabledCheckBox.Size = new System.Drawing.Size(128, 20);
            this.enabledCheckBox.Text = "Enable importing";
            // 
            // getCheckBox
            // 
            this.getCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.getCheckBox.Location = new System.Drawing.Point(144, 8);
            this.getCheckBox.Name = "getCheckBox";
            this.getCheckBox.Size = new System.Drawing.Size(128, 20);
            this.getCheckBox.TabIndex = 10;
            this.getCheckBox.Text = "Get latest";
            // 
            // displayLabel
            // 
            this.displayLabel.Location = new System.Drawing.Point(8, 32);
            this.displayLabel.Name = "displayLabel";
            this.displayLabel.Size = new System.Drawing.Size(88, 20);
            this.displayLabel.TabIndex = 29;
            this.displayLabel.Text = "Display Name";
            this.displayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // displayNameTextBox
            // 
            this.displayNameTextBox.Location = new System.Drawing.Point(96, 32);
            this.displayNameTextBox.Name = "displayNameTextBox";
            this.displayNameTextBox.Size = new System.Drawing.Size(208, 20);
            this.displayNameTextBox.TabIndex = 28;
            // 
            // AdvancedContainerForm
            // 
            this.ClientSize = new System.Drawing.Size(312, 128);
            this.Controls.Add(this.displayLabel);
            this.Controls.Add(this.displayNameTextBox);
            this.Controls.Add(this.getCheckBox);
            this.Name = "AdvancedContainerForm";
            this.Controls.SetChildIndex(this.dateTimeLabel, 0);
            this.Controls.SetChildIndex(this.timeOffsetLabel, 0);
            this.Controls.SetChildIndex(this.dateTimeComboBox, 0);
            this.Controls.SetChildIndex(this.timeOffsetComboBox, 0);
            this.Controls.SetChildIndex(this.infoLabel, 0);
            this.Controls.SetChildIndex(this.enabledCheckBox, 0);
            this.Controls.SetChildIndex(this.getCheckBox, 0);
            this.Controls.SetChildIndex(this.displayNameTextBox, 0);
            this.Controls.SetChildIndex(this.displayLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Check the input data from this form
		/// </summary>
		/// <returns>True if the data is okay, false if the data is not</returns>
		public override bool Check(){
			return base.Check();
		}

		/// <summary>
		/// Commit the values from the form and update the folder
		/// object.
		/// </summary>
		public override bool Commit(){
			// The container-specific fields are assigned first. The base Commit then checks the
			// offset and writes the date format, offset and enabled flag.
			container.GetLatest = getCheckBox.Checked;
			container.DisplayName = displayNameTextBox.Text;

			return base.Commit();
		}
	}
}
