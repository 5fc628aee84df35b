/*
 * Shows an OK/Cancel dialog that wraps a SelectStorageFrame for choosing storages, and forwards
 * its selection properties straight to that frame. A hidden lower panel, shown through ShowPanel,
 * holds a resume-or-return radio pair and an optional file-mask override. ResetInputs and
 * OverrideFileMask map those controls to values a caller can set before showing the dialog and
 * read back after. Restore lets the base class act first and then hides the frame's multi-select
 * buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Database;

namespace SyviNia.Analyzer.Display
{
	public class SelectStorageDialog : OkCancelDialog
	{
		private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton returnRadio;
        private System.Windows.Forms.RadioButton resumeRadio;
        private SyviNia.Analyzer.Display.SelectStorageFrame storageFrame;
        private System.Windows.Forms.TextBox overrideFileMaskBox;
        private System.Windows.Forms.CheckBox overrideFileMaskCheckBox;
 
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        protected SelectStorageDialog()
		{
			InitializeComponent();

			Analyzer.Localize(this);
		}
        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so storageFrame exists before its
        /// Storages are assigned.
        /// </summary>
        public SelectStorageDialog(TaskStorages storages) : this()
        {
            this.storageFrame.Storages = storages;
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// The designer creates panel2 hidden, so the resume, return and mask options stay
        /// invisible until a caller passes true.
        /// </summary>
        public void ShowPanel(bool show)
        {
            this.panel2.Visible = show;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.returnRadio = new System.Windows.Forms.RadioButton();
			this.resumeRadio = new System.Windows.Forms.RadioButton();
			this.storageFrame = new SyviNia.Analyzer.Display.SelectStorageFrame();
			this.overrideFileMaskBox = new System.Windows.Forms.TextBox();
			this.overrideFileMaskCheckBox = new System.Windows.Forms.CheckBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.panel2.SuspendLayout();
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
			// panelLower
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 346);
			this.lowerPanel.Size = new System.Drawing.Size(450, 37);
			// 
			// panel
			// 
			this.clientPanel.Controls.Add(this.storageFrame);
			this.clientPanel.Controls.Add(this.panel2);
			this.clientPanel.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
			this.clientPanel.Size = new System.Drawing.Size(450, 346);
			// 
			// panelButtons
			// 
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.overrideFileMaskBox);
			this.panel2.Controls.Add(this.overrideFileMaskCheckBox);
			this.panel2.Controls.Add(this.returnRadio);
			this.panel2.Controls.Add(this.resumeRadio);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(8, 232);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(434, 114);
			this.panel2.TabIndex = 4;
			this.panel2.Visible = false;
			// 
			// returnRadio
			// 
			this.returnRadio.AutoSize = true;
			this.returnRadio.Location = new System.Drawing.Point(16, 32);
			this.returnRadio.Name = "returnRadio";
			this.returnRadio.Size = new System.Drawing.Size(184, 17);
			this.returnRadio.TabIndex = 1;
			this.returnRadio.TabStop = true;
			this.returnRadio.Text = "Return to start of log file or table";
			this.returnRadio.UseVisualStyleBackColor = true;
			// 
			// resumeRadio
			// 
			this.resumeRadio.AutoSize = true;
			this.resumeRadio.Location = new System.Drawing.Point(16, 8);
			this.resumeRadio.Name = "resumeRadio";
			this.resumeRadio.Size = new System.Drawing.Size(181, 17);
			this.resumeRadio.TabIndex = 0;
			this.resumeRadio.TabStop = true;
			this.resumeRadio.Text = "Resume import from last position";
			this.resumeRadio.UseVisualStyleBackColor = true;
			// 
			// storageFrame
			// 
			this.storageFrame.BackColor = System.Drawing.Color.Transparent;
			this.storageFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.storageFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.storageFrame.Location = new System.Drawing.Point(8, 8);
			this.storageFrame.MultiSelect = false;
			this.storageFrame.Name = "storageFrame";
			this.storageFrame.ShowBorder = true;
			this.storageFrame.Size = new System.Drawing.Size(434, 224);
			this.storageFrame.TabIndex = 5;
			// 
			// overrideFileMaskBox
			// 
			this.overrideFileMaskBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.overrideFileMaskBox.Enabled = false;
			this.overrideFileMaskBox.Location = new System.Drawing.Point(32, 88);
			this.overrideFileMaskBox.Name = "overrideFileMaskBox";
			this.overrideFileMaskBox.Size = new System.Drawing.Size(392, 20);
			this.overrideFileMaskBox.TabIndex = 3;
			// 
			// overrideFileMaskCheckBox
			// 
			this.overrideFileMaskCheckBox.AutoSize = true;
			this.overrideFileMaskCheckBox.Location = new System.Drawing.Point(16, 64);
			this.overrideFileMaskCheckBox.Name = "overrideFileMaskCheckBox";
			this.overrideFileMaskCheckBox.Size = new System.Drawing.Size(195, 17);
			this.overrideFileMaskCheckBox.TabIndex = 2;
			this.overrideFileMaskCheckBox.Text = "Use a different file mask for folders";
			this.overrideFileMaskCheckBox.UseVisualStyleBackColor = true;
			this.overrideFileMaskCheckBox.CheckedChanged += new System.EventHandler(this.overrideFileMaskCheckBox_CheckedChanged);
			// 
			// SelectStorageDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 383);
			this.Name = "SelectStorageDialog";
			this.Text = "Select Storage";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] SelectedLocations
		{
			get
			{
                return this.storageFrame.SelectedLocations;
            }
			set
			{
				this.storageFrame.SelectedLocations = value;
			}
		}
        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyviNia.Database.Storage[] SelectedStorages
        {
            get { return this.storageFrame.SelectedStorages;}
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MultiSelect
        {
            get { return this.storageFrame.MultiSelect; }
            set
            {
                this.storageFrame.MultiSelect = value;
            }
        }
        public bool ResetInputs
        {
            // Gives false when neither radio is checked, for example if the setter was never
            // called.
            get { return returnRadio.Checked; }
            set
            {
                resumeRadio.Checked = !value;
                returnRadio.Checked = value;
            }
        }
        public string OverrideFileMask
        {
            get 
            { 
                // Returns null when the box is unchecked or its text is empty; a mask is returned
                // only when it is both enabled and non-empty.
                return overrideFileMaskCheckBox.Checked && overrideFileMaskBox.Text != "" ? overrideFileMaskBox.Text : null; 
            }
            set
            {
                // Both null and "" count as no override: the text is cleared and the checkbox is
                // unchecked.
                overrideFileMaskBox.Text = value != null && value != "" ? value : "";
                overrideFileMaskCheckBox.Checked = value != null && value != "";
                // Set directly because CheckedChanged does not fire when Checked keeps its old
                // value.
                overrideFileMaskBox.Enabled = overrideFileMaskCheckBox.Checked;
            }
        }

        protected override void Restore()
        {
            // Runs after the base restore so the hidden multi-select buttons are not overridden by
            // it.
            base.Restore();
            this.storageFrame.ShowMultiSelectButtons = false;
        }
        public string RestoreSelectedStorage
        {
            set 
            {
                // Write-only: each assignment passes one storage name to the frame's
                // AddNonMultiStorage.
                this.storageFrame.AddNonMultiStorage(value);
            }
        }

        private void overrideFileMaskCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the mask text box editable only while the override checkbox is checked.
            overrideFileMaskBox.Enabled = overrideFileMaskCheckBox.Checked;
        }
	}
}
