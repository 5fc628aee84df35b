/*
 * Edits an InputContainer's path, file mask and literal-mask flag on a ParentForm panel.
 * Validation rejects an empty mask or path with a localized error box. CheckForChanges defers to
 * the base first, then compares the normalized path, the mask and the flag with the values stored
 * in folder. Commit records whether anything differed, stores the mask and flag, and passes that
 * result to folder.AlterInputs once base.Commit succeeds. The folder field must be assigned before
 * CheckForChanges or Commit runs, since both dereference it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Display
{
	public class ContainerForm : ParentForm
	{
		protected System.Windows.Forms.Label pathLabel;
		protected System.Windows.Forms.Label maskLabel;

		protected System.Windows.Forms.TextBox pathTextBox;
		protected System.Windows.Forms.TextBox maskTextBox;
		/// <summary>
		/// Hidden when built; its Enabled state follows the mask text through
		/// maskTextBox_TextChanged.
		/// </summary>
		protected System.Windows.Forms.CheckBox saveLiteralMaskBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Input edited by this form; it is not set here, so callers assign it before
		/// CheckForChanges or Commit.
		/// </summary>
		internal SyviNia.Loader.Inputs.InputContainer folder;

		public ContainerForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		private void InitializeComponent()
		{
			pathLabel = new System.Windows.Forms.Label();
			maskLabel = new System.Windows.Forms.Label();
			pathTextBox = new System.Windows.Forms.TextBox();
			maskTextBox = new System.Windows.Forms.TextBox();
			saveLiteralMaskBox = new System.Windows.Forms.CheckBox();
			SuspendLayout();
			// 
			// pathLabel
			// 
			pathLabel.Location = new System.Drawing.Point(0, 0);
			pathLabel.Name = "pathLabel";
			pathLabel.Size = new System.Drawing.Size(80, 20);
			pathLabel.TabIndex = 34;
			pathLabel.Text = "Path";
			pathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// maskLabel
			// 
			maskLabel.Location = new System.Drawing.Point(0, 24);
			maskLabel.Name = "maskLabel";
			maskLabel.Size = new System.Drawing.Size(80, 20);
			maskLabel.TabIndex = 33;
			maskLabel.Text = "File Mask";
			maskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pathTextBox
			// 
			pathTextBox.Location = new System.Drawing.Point(88, 0);
			pathTextBox.Name = "pathTextBox";
			pathTextBox.Size = new System.Drawing.Size(200, 21);
			pathTextBox.TabIndex = 0;
			// 
			// maskTextBox
			// 
			maskTextBox.Location = new System.Drawing.Point(88, 24);
			maskTextBox.Name = "maskTextBox";
			maskTextBox.Size = new System.Drawing.Size(120, 21);
			maskTextBox.TabIndex = 1;
			maskTextBox.TextChanged += new System.EventHandler(maskTextBox_TextChanged);
			// 
			// saveLiteralMaskBox
			// 
			saveLiteralMaskBox.AutoSize = true;
			saveLiteralMaskBox.Location = new System.Drawing.Point(88, 48);
			saveLiteralMaskBox.Name = "saveLiteralMaskBox";
			saveLiteralMaskBox.Size = new System.Drawing.Size(152, 17);
			saveLiteralMaskBox.TabIndex = 35;
			saveLiteralMaskBox.Text = "Save literal date into mask";
			saveLiteralMaskBox.UseVisualStyleBackColor = true;
			saveLiteralMaskBox.Visible = false;
			// 
			// ContainerForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			Controls.Add(saveLiteralMaskBox);
			Controls.Add(pathLabel);
			Controls.Add(maskLabel);
			Controls.Add(pathTextBox);
			Controls.Add(maskTextBox);
			Name = "ContainerForm";
			Size = new System.Drawing.Size(288, 71);
			ResumeLayout(false);
			PerformLayout();

		}

		public override bool Validation() 
		{
			if (!base.Validation()) 
				return false;

			// Tests the mask as typed, which Commit stores; on failure the box is reset to "*", a
			// match-all mask.
			if (maskTextBox.Text == "") 
			{
				System.Windows.Forms.MessageBox.Show(Strings.Localizer["ContainerForm.InvalidFileMask"], "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				maskTextBox.Text = "*";
				return false; 
			}

			if (pathTextBox.Text == "")
			{
				System.Windows.Forms.MessageBox.Show(Strings.Localizer["ContainerForm.InvalidLocation"], "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return false; 
			}

			return true;
		}

		public override bool CheckForChanges() 
		{
			if (base.CheckForChanges()) 
				return true;

			// Removes trailing slash from path name to avoid path escape errors
			string path = pathTextBox.Text.Trim();
			// A drive root keeps its slash, so "C:\" stays as is, while "C:\data\\" becomes
			// "C:\data" because TrimEnd strips every trailing backslash.
			if (path.EndsWith("\\") && !path.EndsWith(":\\"))
				path = path.TrimEnd('\\');

			return (
				folder.Mask != maskTextBox.Text || 
				folder.Path != path ||
				folder.SaveLiteralMask != saveLiteralMaskBox.Checked);
		}

		public override bool Commit() 
		{
			// Taken before the mask and flag are stored, so that an edit of either counts;
			// AlterInputs receives it only if base.Commit succeeds.
			bool changed = CheckForChanges();

			folder.Mask = maskTextBox.Text;
			folder.SaveLiteralMask = saveLiteralMaskBox.Checked;

			if (!base.Commit())
			{
				return false;
			}

			folder.AlterInputs(changed);
			return true;
		}

		private void maskTextBox_TextChanged(System.Object sender, System.EventArgs e)
		{
			// Only a mask holding "%[" enables the box; clearing Checked when it becomes disabled
			// keeps an unreachable tick from being stored by Commit.
			saveLiteralMaskBox.Enabled = maskTextBox.Text.Contains("%[");
			if (!saveLiteralMaskBox.Enabled)
			{
				saveLiteralMaskBox.Checked = false;
			}
		}
	}
}
