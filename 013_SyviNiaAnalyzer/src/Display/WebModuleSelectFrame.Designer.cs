using System.ComponentModel;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Common.Display;
 
namespace SyviNia.Analyzer.Display
{
	public partial class WebModuleSelectFrame
	{
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.webModulesView = new SyviNia.Controls.CheckView();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.SuspendLayout();
			// 
			// webModulesView
			// 
			this.webModulesView.BackColor = System.Drawing.SystemColors.Window;
			this.webModulesView.Columns.Add(this.viewColumn1);
			this.webModulesView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webModulesView.IsRadio = true;
			this.webModulesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.webModulesView.Location = new System.Drawing.Point(0, 0);
			this.webModulesView.Name = "webModulesView";
			this.webModulesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.webModulesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.webModulesView.SelectedIndex = -1;
			this.webModulesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.webModulesView.ShowFooter = false;
			this.webModulesView.ShowHeader = false;
			this.webModulesView.Size = new System.Drawing.Size(264, 80);
			this.webModulesView.TabIndex = 16;
			this.webModulesView.StateClicked += new ViewStateClickedEventHandler(this.webModulesView_StateClicked);
			this.webModulesView.NeedData += new ViewNeedDataEventHandler(this.webModulesView_NeedData);
			this.webModulesView.NeedCheckState += new NeedCheckStateEventHandler(this.webModulesView_NeedCheckState);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 261;
			// 
			// WebModuleSelectFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.webModulesView);
			this.Name = "WebModuleSelectFrame";
			this.Size = new System.Drawing.Size(264, 80);
			this.ResumeLayout(false);
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private SyviNia.Controls.CheckView webModulesView;
		private SyviNia.Controls.ViewColumn viewColumn1;
	}
}
