/*
 * A base form for modules: a task pad is docked on the left and a fill panel holds the module's
 * controls. The form is made non-top-level so it can be hosted inside another control. Subclasses
 * hook Initialise after the controls exist, Finalise on dispose, and
 * ModuleEnter/UpdateUI/ModuleLeave as the module becomes active.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Loader;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display {
	public class ModuleForm : Form {
		protected internal System.Windows.Forms.Panel moduleControls;
		protected internal System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip tipProvider;
		protected internal SyviNia.Controls.TaskPad dockTaskPad;
		private System.ComponentModel.IContainer components;
		
		public ModuleForm() {
			InitializeComponent();
			
			// set non auto-scale form attributes manually
			this.SetTopLevel(false);
			
			Initialise();
			// Runs after Initialise, so anything a subclass set up is already in place when the
			// form is localized.
			Analyzer.Localize(this);
		}

		protected override void Dispose( bool disposing ) {
			if (disposing) {
				// Called only on explicit disposal, before the components are released.
				Finalise();
    
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
		#region Designer Code
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tipProvider = new System.Windows.Forms.ToolTip(this.components);
            this.moduleControls = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.dockTaskPad = new SyviNia.Controls.TaskPad();
            this.SuspendLayout();
            // 
            // moduleControls
            // 
            this.moduleControls.BackColor = System.Drawing.SystemColors.Control;
            this.moduleControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleControls.Location = new System.Drawing.Point(200, 0);
            this.moduleControls.Name = "moduleControls";
            this.moduleControls.Size = new System.Drawing.Size(504, 424);
            this.moduleControls.TabIndex = 2;
            // 
            // dockTaskPad
            // 
            this.dockTaskPad.AutoScroll = true;
            this.dockTaskPad.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.dockTaskPad.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockTaskPad.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.dockTaskPad.IconCollapsed = global::SyviNia.Analyzer.Properties.Resources.PadArrowDown;
            this.dockTaskPad.IconExpanded = global::SyviNia.Analyzer.Properties.Resources.PadArrowUp;
            this.dockTaskPad.Location = new System.Drawing.Point(0, 0);
            this.dockTaskPad.Name = "dockTaskPad";
            this.dockTaskPad.Padding = new System.Windows.Forms.Padding(8);
            this.dockTaskPad.Size = new System.Drawing.Size(200, 424);
            this.dockTaskPad.TabIndex = 3;
            // 
            // ModuleForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(704, 424);
            this.Controls.Add(this.moduleControls);
            this.Controls.Add(this.dockTaskPad);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ModuleForm";
            this.Text = "ModuleForm";
            this.ResumeLayout(false);

		}
		#endregion

		public virtual void Initialise() {
		}

		public virtual void Finalise() {
		}

		public virtual void ModuleEnter() {
			// Each entry refreshes the UI through the overridable UpdateUI.
			UpdateUI();
		}

		public virtual void UpdateUI() {
		}

		public virtual void ModuleLeave() {
		}
  }
}
