/*
 * Lets the user pick web modules in an embedded selection frame. Restore copies the Selected array
 * into the frame, Commit copies the frame's choice back, and validation reports a message while
 * nothing is selected.
 */
using System.Windows.Forms;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display {
	public class WebModuleSelectDialog : OkCancelDialog {
		private string[] selected;
		private System.ComponentModel.IContainer components;
		private WebModuleSelectFrame selectFrame;

		public WebModuleSelectDialog() {
			InitializeComponent();
		}

		public bool MultiSelect {
			get { return selectFrame.MultiSelect; }
			set { selectFrame.MultiSelect = value; }
		}

		public string[] Selected {
			get {
				return selected;
			}
			set {
				selected = value;
			}
		}
		
		protected override void Restore() {
			base.Restore();
			// A null Selected is shown as an empty selection.
			selectFrame.SelectedWebModules = selected ?? new string[0];
		}
		
		protected override void Commit() {
			base.Commit();
			// Selected is only overwritten here, from the frame's current choice.
			selected = selectFrame.SelectedWebModules;
		}

		protected override void OnValidate(ValidateEventArgs e) {
			base.OnValidate(e);
			if (selectFrame.SelectedWebModules.Length == 0) {
				e.Append("Please select a Web Module to Synchronize with.");
			}
		}

		private void InitializeComponent() {
            this.selectFrame = new SyviNia.Analyzer.Display.WebModuleSelectFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 196);
            this.lowerPanel.Size = new System.Drawing.Size(332, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.selectFrame);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(16);
            this.clientPanel.Size = new System.Drawing.Size(332, 196);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(156, 0);
            // 
            // selectFrame
            // 
            this.selectFrame.BackColor = System.Drawing.Color.Transparent;
            this.selectFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectFrame.Location = new System.Drawing.Point(16, 16);
            this.selectFrame.Name = "selectFrame";
            this.selectFrame.Size = new System.Drawing.Size(300, 164);
            this.selectFrame.TabIndex = 0;
            // 
            // WebModuleSelectDialog
            // 
            this.ClientSize = new System.Drawing.Size(332, 236);
            this.Name = "WebModuleSelectDialog";
            this.Text = "Select Web Module";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#region Disposal

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion	
	}
}
