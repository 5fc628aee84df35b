using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Etched separator line: a dark line over a light one, across the control's width.
	/// </summary>
	public class Bevel : Control
	{
		public Bevel()
		{
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.ResizeRedraw, true);
			TabStop = false;
			Height = 2;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
		}
	}
}
