using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyviNia.Common.Display
{
	public class WizardInnerPage : SyviNia.Common.Display.WizardPage
	{
		#region Windows.Forms Generated
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private SyviNia.Common.Display.WizalogPageHeader pageHeader;

		/// <summary>
		/// The header is docked to the top of the page, so page content placed below it must leave
		/// room for the header's height.
		/// </summary>
		public WizardInnerPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();	
			
			// Marking this as a container control lets it hold the focus among its child controls.
			this.SetStyle(ControlStyles.ContainerControl, true);
		}

		/// <summary>
		/// Title and Description pass straight through to the header control, so they hold whatever
		/// the header stores.
		/// </summary>
		public string Title
		{
			get { return pageHeader.Title; }
			set { pageHeader.Title = value; }
		}

		public string Description
		{
			get { return pageHeader.Description; }
			set { pageHeader.Description = value; }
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pageHeader = new SyviNia.Common.Display.WizalogPageHeader();
			this.SuspendLayout();
			// 
			// pageHeader
			// 
			this.pageHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pageHeader.Location = new System.Drawing.Point(0, 0);
			this.pageHeader.Name = "pageHeader";
			this.pageHeader.Size = new System.Drawing.Size(1264, 60);
			this.pageHeader.TabIndex = 0;
			// 
			// WizardInnerPage
			// 
			this.Controls.Add(this.pageHeader);
			this.Name = "WizardInnerPage";
			this.Size = new System.Drawing.Size(1264, 807);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
