using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// BorderPanel with a header strip across its top showing Text in bold; the owner reserves
	/// the strip for it with a top padding of HeaderHeight.
	/// </summary>
	public class BorderHeaderPanel : BorderPanel
	{
		private const int HeaderHeight = 19;

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle header = new Rectangle(0, 0, Width, HeaderHeight);
			EyeCandy.DrawSpecular(e.Graphics, header, EyeCandy.Style.Header);
			using (Pen pen = new Pen(BorderColor))
			{
				e.Graphics.DrawLine(pen, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
			}

			using (Font bold = new Font(Font, FontStyle.Bold))
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags = StringFormatFlags.NoWrap;
				Rectangle textRect = new Rectangle(4, 0, Width - 8, HeaderHeight - 1);
				e.Graphics.DrawString(Text, bold, SystemBrushes.ControlText, textRect, format);
			}

			// The frame goes on last so that it closes over the strip's edges.
			base.OnPaint(e);
		}
	}
}
