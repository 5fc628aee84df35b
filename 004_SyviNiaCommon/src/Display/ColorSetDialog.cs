/*
 * Lets the user edit a ColorSet through a ColorSetEditor inside an OK/Cancel dialog. A clone is
 * taken at construction so that Cancel can copy the original values back into the edited object.
 * The static Execute builds the dialog and returns the base Execute result.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO.Compression;
using Microsoft.Win32;
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Common.Display
{
	public class ColorSetDialog : OkCancelDialog
	{
		private ColorSetEditor colorSetEditor;
		private System.ComponentModel.IContainer components;
		private ColorSet backup;
		
		public ColorSetDialog(ColorSet colorSet) : base()
		{
			InitializeComponent();
			colorSetEditor.ColorSet = colorSet;
			// The clone is the only record of the values before editing, and Cancel restores from
			// it.
			this.backup = (ColorSet)colorSet.Clone();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			this.colorSetEditor = new ColorSetEditor();
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.colorSetEditor);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(338, 294);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 294);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(338, 40);
			// 
			// colorSetEditor
			// 
			this.colorSetEditor.ColorSet = null;
			this.colorSetEditor.Location = new System.Drawing.Point(16, 16);
			this.colorSetEditor.Name = "colorSetEditor";
			this.colorSetEditor.Size = new System.Drawing.Size(304, 256);
			this.colorSetEditor.TabIndex = 0;
			// 
			// ColorSetDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(338, 334);
			this.Name = "ColorSetDialog";
			this.clientPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void Cancel()
		{
			base.Cancel();
			// Copy writes the backup's values into the object the editor holds, so edits are
			// undone on that same instance.
			this.colorSetEditor.ColorSet.Copy(backup);
		}
		
		public static bool Execute(ColorSet colorSet)
		{
			ColorSetDialog d = new ColorSetDialog(colorSet);
			return d.Execute();
		}
	}
}
