/*
 * Hosts a Frame in an OK/Cancel dialog and sizes the window so the frame sits with a 16-pixel
 * margin. The static Execute creates a Frame subclass through its parameterless constructor and
 * shows it. It returns the frame on OK, or null on cancel or for an unsuitable type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Common.Display
{
	public class FrameDialog : OkCancelDialog
	{
		private Frame frame;
		private System.ComponentModel.IContainer components;
		
		public FrameDialog(Frame frame) : base()
		{
			InitializeComponent();
			
			// The pad is the window's extra width around the client panel plus 32. For example, a
			// Width of 466 with a 450-pixel panel gives a pad of 48, so a 300-pixel frame produces
			// a window 348 pixels wide.
			int widthPad = Width - this.clientPanel.Width + 32;
			int heightPad = Height - this.clientPanel.Height + 32;

			this.frame = frame;
			clientPanel.Controls.Add(frame);
			frame.Location = new Point(16, 16);
			
			this.Width = frame.Width + widthPad;
			this.Height = frame.Height + heightPad;
			this.Text = frame.Title;
		}

		public static Frame Execute(Type frameType)
		{
			if (frameType == null)
			{
				return null;
			}
			// IsSubclassOf is false for Frame itself, so passing typeof(Frame) returns null.
			if (!frameType.IsSubclassOf(typeof(Frame)))
			{
				return null;
			}
			
			Frame frame = (Frame)Activator.CreateInstance(frameType);
			FrameDialog d = new FrameDialog(frame);
			if (!d.Execute())
			{
				return null;
			}
			
			return frame;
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
			this.lowerPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// FrameDialog
			// 
			this.ClientSize = new System.Drawing.Size(450, 350);
			this.Name = "FrameDialog";
			this.lowerPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
