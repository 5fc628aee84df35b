/*
 * Settings panel for a Sentinel format's ImportContent flag. The constructor loads the flag into
 * the check box, and Commit writes the check box back and always reports success.
 */
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Loader;
using SyviNia.Loader.Inputs;

namespace SyviNia.Loader.Formats.Display
{
	public class SentinelForm : BlankForm
	{
		private Sentinel sentinel;	
		private System.Windows.Forms.CheckBox contentCheckBox;
		private System.Windows.Forms.GroupBox sentinelGroupBox;
		private System.ComponentModel.IContainer components;

		public SentinelForm(Format format)
		{
			InitializeComponent();

			// The cast throws unless the given format is a Sentinel.
			sentinel=(Sentinel)format;
			contentCheckBox.Checked=sentinel.ImportContent;
		}

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) if(components!=null) components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			sentinelGroupBox = new System.Windows.Forms.GroupBox();
			contentCheckBox = new System.Windows.Forms.CheckBox();
			sentinelGroupBox.SuspendLayout();
			SuspendLayout();
			// 
			// sentinelGroupBox
			// 
			sentinelGroupBox.Controls.Add(contentCheckBox);
			sentinelGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			sentinelGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			sentinelGroupBox.Location = new System.Drawing.Point(8, 8);
			sentinelGroupBox.Name = "sentinelGroupBox";
			sentinelGroupBox.Size = new System.Drawing.Size(312, 40);
			sentinelGroupBox.TabIndex = 0;
			sentinelGroupBox.TabStop = false;
			sentinelGroupBox.Text = "Sentinel";
			// 
			// contentCheckBox
			// 
			contentCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			contentCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			contentCheckBox.Location = new System.Drawing.Point(14, 11);
			contentCheckBox.Name = "contentCheckBox";
			contentCheckBox.Size = new System.Drawing.Size(290, 24);
			contentCheckBox.TabIndex = 0;
			contentCheckBox.Text = "Enable importing of captured content.";
			// 
			// SentinelForm
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(328, 56);
			Controls.Add(sentinelGroupBox);
			DockPadding.All = 8;
			Name = "SentinelForm";
			sentinelGroupBox.ResumeLayout(false);
			ResumeLayout(false);
		}

		public override bool Commit()
		{
			sentinel.ImportContent=contentCheckBox.Checked;
			return true;
		}
	}
}
