using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Panel that draws a one pixel frame in BorderColor around its edge.
	/// </summary>
	public class BorderPanel : Panel
	{
		private Color borderColor = SystemColors.ControlDark;
		private bool showBorder = true;

		public BorderPanel()
		{
			// ResizeRedraw repaints the whole panel on resize, so a stale frame edge never stays
			// inside when it grows.
			SetStyle(ControlStyles.ResizeRedraw |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.OptimizedDoubleBuffer, true);
		}

		[Category("Appearance")]
		public Color BorderColor
		{
			get { return borderColor; }
			set
			{
				borderColor = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowBorder
		{
			get { return showBorder; }
			set
			{
				showBorder = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (showBorder)
			{
				using (Pen pen = new Pen(borderColor))
				{
					// Width - 1 and Height - 1 because the one-pixel pen covers one pixel more
					// than the size. A 100×50 panel is framed from 0,0 to 99,49.
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
				}
			}
		}
	}
}
