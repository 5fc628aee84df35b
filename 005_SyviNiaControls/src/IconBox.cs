using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Shows one icon stretched over the control, as message boxes show theirs.
	/// </summary>
	public class IconBox : Control
	{
		private Icon icon;

		public IconBox()
		{
			SetStyle(ControlStyles.ResizeRedraw |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.OptimizedDoubleBuffer |
						ControlStyles.SupportsTransparentBackColor, true);
			// SupportsTransparentBackColor must be set first; otherwise assigning Transparent
			// throws.
			BackColor = Color.Transparent;
		}

		[DefaultValue(null)]
		public Icon Icon
		{
			get { return icon; }
			set
			{
				icon = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (icon != null)
			{
				// DrawIcon scales the icon to the client area, so the control's size sets the
				// icon's size.
				e.Graphics.DrawIcon(icon, ClientRectangle);
			}
		}
	}
}
