/*
 * Chooses whether an organization import overwrites the existing tree or merges into it, and for a
 * merge, how to treat users no longer in the source and the details of existing users. Restore and
 * Commit move these three choices between MergeSettings and pairs of radio buttons. Setting Source
 * rewrites the option texts to refer to a CSV or a directory, and choosing merge enables the panel
 * of merge options.
 */
using System;
using System.IO;

using SyviNia.Common.Display;
using static SyviNia.Common.Organization;

namespace SyviNia.Analyzer.Display
{
	public class OrganizationMergeFrame : Frame
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel mergePanel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton mergeKeepDetailsRadio;
		private System.Windows.Forms.RadioButton mergeUpdateDetailsRadio;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton mergeRetainUsersRadio;
		private System.Windows.Forms.RadioButton mergePurgeUsersRadio;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton mergeRadio;
		private System.Windows.Forms.RadioButton overwriteRadio;

		/// <summary>
		/// Starts as Directory, so the texts say "directory" until Source is set.
		/// </summary>
		private Origin source = Origin.Directory;

		public OrganizationMergeFrame()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Replaces the designer's "..." texts with wording for the current source.
			UpdateLabels();
		}
		
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mergePanel = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.mergeKeepDetailsRadio = new System.Windows.Forms.RadioButton();
			this.mergeUpdateDetailsRadio = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.mergeRetainUsersRadio = new System.Windows.Forms.RadioButton();
			this.mergePurgeUsersRadio = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.mergeRadio = new System.Windows.Forms.RadioButton();
			this.overwriteRadio = new System.Windows.Forms.RadioButton();
			this.mergePanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mergePanel
			// 
			this.mergePanel.Controls.Add(this.panel2);
			this.mergePanel.Controls.Add(this.panel1);
			this.mergePanel.Location = new System.Drawing.Point(8, 48);
			this.mergePanel.Name = "mergePanel";
			this.mergePanel.Size = new System.Drawing.Size(336, 171);
			this.mergePanel.TabIndex = 13;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.mergeKeepDetailsRadio);
			this.panel2.Controls.Add(this.mergeUpdateDetailsRadio);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Location = new System.Drawing.Point(8, 88);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(320, 72);
			this.panel2.TabIndex = 9;
			// 
			// mergeKeepDetailsRadio
			// 
			this.mergeKeepDetailsRadio.AutoSize = true;
			this.mergeKeepDetailsRadio.Location = new System.Drawing.Point(16, 48);
			this.mergeKeepDetailsRadio.Name = "mergeKeepDetailsRadio";
			this.mergeKeepDetailsRadio.Size = new System.Drawing.Size(147, 17);
			this.mergeKeepDetailsRadio.TabIndex = 10;
			this.mergeKeepDetailsRadio.TabStop = true;
			this.mergeKeepDetailsRadio.Text = "Keep existing user details";
			this.mergeKeepDetailsRadio.UseVisualStyleBackColor = true;
			// 
			// mergeUpdateDetailsRadio
			// 
			this.mergeUpdateDetailsRadio.AutoSize = true;
			this.mergeUpdateDetailsRadio.Location = new System.Drawing.Point(16, 24);
			this.mergeUpdateDetailsRadio.Name = "mergeUpdateDetailsRadio";
			this.mergeUpdateDetailsRadio.Size = new System.Drawing.Size(37, 17);
			this.mergeUpdateDetailsRadio.TabIndex = 9;
			this.mergeUpdateDetailsRadio.TabStop = true;
			this.mergeUpdateDetailsRadio.Text = "...";
			this.mergeUpdateDetailsRadio.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(190, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "How should existing users be treated?";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.mergeRetainUsersRadio);
			this.panel1.Controls.Add(this.mergePurgeUsersRadio);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(320, 72);
			this.panel1.TabIndex = 9;
			// 
			// mergeRetainUsersRadio
			// 
			this.mergeRetainUsersRadio.AutoSize = true;
			this.mergeRetainUsersRadio.Location = new System.Drawing.Point(16, 48);
			this.mergeRetainUsersRadio.Name = "mergeRetainUsersRadio";
			this.mergeRetainUsersRadio.Size = new System.Drawing.Size(37, 17);
			this.mergeRetainUsersRadio.TabIndex = 10;
			this.mergeRetainUsersRadio.TabStop = true;
			this.mergeRetainUsersRadio.Text = "...";
			this.mergeRetainUsersRadio.UseVisualStyleBackColor = true;
			// 
			// mergePurgeUsersRadio
			// 
			this.mergePurgeUsersRadio.AutoSize = true;
			this.mergePurgeUsersRadio.Location = new System.Drawing.Point(16, 24);
			this.mergePurgeUsersRadio.Name = "mergePurgeUsersRadio";
			this.mergePurgeUsersRadio.Size = new System.Drawing.Size(37, 17);
			this.mergePurgeUsersRadio.TabIndex = 9;
			this.mergePurgeUsersRadio.TabStop = true;
			this.mergePurgeUsersRadio.Text = "...";
			this.mergePurgeUsersRadio.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(219, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "How should new/removed users be treated?";
			// 
			// mergeRadio
			// 
			this.mergeRadio.AutoSize = true;
			this.mergeRadio.Location = new System.Drawing.Point(0, 24);
			this.mergeRadio.Name = "mergeRadio";
			this.mergeRadio.Size = new System.Drawing.Size(201, 17);
			this.mergeRadio.TabIndex = 12;
			this.mergeRadio.TabStop = true;
			this.mergeRadio.Text = "Merge into existing organization tree";
			this.mergeRadio.UseVisualStyleBackColor = true;
			this.mergeRadio.CheckedChanged += new System.EventHandler(this.MergeModeChanged);
			// 
			// overwriteRadio
			// 
			this.overwriteRadio.AutoSize = true;
			this.overwriteRadio.Location = new System.Drawing.Point(0, 0);
			this.overwriteRadio.Name = "overwriteRadio";
			this.overwriteRadio.Size = new System.Drawing.Size(198, 17);
			this.overwriteRadio.TabIndex = 11;
			this.overwriteRadio.TabStop = true;
			this.overwriteRadio.Text = "Overwrite existing organization tree";
			this.overwriteRadio.UseVisualStyleBackColor = true;
			this.overwriteRadio.CheckedChanged += new System.EventHandler(this.MergeModeChanged);
			// 
			// OrganizationMergeFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mergePanel);
			this.Controls.Add(this.mergeRadio);
			this.Controls.Add(this.overwriteRadio);
			this.Name = "OrganizationMergeFrame";
			this.Size = new System.Drawing.Size(347, 282);
			this.mergePanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override string Title
		{
			get
			{
				return "Merge Organization";
			}
		}

		public Origin Source
		{
			get
			{
				return source;
			}

			set
			{
				source = value;
				UpdateLabels();
			}
		}

		private void UpdateLabels()
		{
			// Any origin other than CSV is worded as "directory".
			string type = source == Origin.CSV ? "CSV" : "directory";
			this.mergePurgeUsersRadio.Text = String.Format("Remove users that are no longer in the {0}", type);
			this.mergeRetainUsersRadio.Text = String.Format("Keep users that are no longer in the {0}", type);
			this.mergeUpdateDetailsRadio.Text = String.Format("Update user details from the {0}", type);
		}
		
		/// <summary>
		/// Each pair is set from one flag, e.g. OverwriteUsers true checks the remove option and
		/// clears the keep option.
		/// </summary>
		public void Restore(MergeSettings settings)
		{
			this.overwriteRadio.Checked = settings.Overwrite;
			this.mergeRadio.Checked = !settings.Overwrite;

			this.mergePurgeUsersRadio.Checked = settings.OverwriteUsers;
			this.mergeRetainUsersRadio.Checked = !settings.OverwriteUsers;

			this.mergeUpdateDetailsRadio.Checked = settings.OverwriteUserDetails;
			this.mergeKeepDetailsRadio.Checked = !settings.OverwriteUserDetails;
		}

		public void Commit(MergeSettings settings)
		{
			// Only one radio of each exclusive pair is read, and the merge options are stored even
			// when overwrite is chosen.
			settings.Overwrite = this.overwriteRadio.Checked;
			settings.OverwriteUsers = this.mergePurgeUsersRadio.Checked;
			settings.OverwriteUserDetails = this.mergeUpdateDetailsRadio.Checked;
		}

		private void MergeModeChanged(object sender, EventArgs e)
		{
			// Both mode radios use this handler, and reading mergeRadio gives the same result
			// whichever one raised it.
			this.mergePanel.Enabled = this.mergeRadio.Checked;
		}
	}
}
