using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// Title strip over a pane: a top-to-bottom gradient (or, with Gel, a specular fill) from
	/// ColorTop to ColorBottom, an optional icon from ImageList, the caption, and a row of
	/// buttons (Elements) laid out from the right edge inwards.
	/// </summary>
	public class HeaderBar : Control, IColorable
	{
		private const int Gap = 4;

		private Color colorTop = SystemColors.ControlLightLight;
		private Color colorBottom = SystemColors.Control;
		private Color colorText = SystemColors.ControlText;
		private Color colorShadow = SystemColors.ControlDark;
		private bool gel;
		private bool shadow;
		private ImageList imageList;
		private int imageIndex;
		private List<HeaderBarButton> elements = new List<HeaderBarButton>();
		private HeaderBarButton hoverElement;
		private HeaderBarButton downElement;

		public HeaderBar()
		{
			SetStyle(ControlStyles.ResizeRedraw |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.OptimizedDoubleBuffer |
						ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, false);
			TabStop = false;
			Size = new Size(200, 23);
		}

		/// <summary>
		/// The caption; the same value as Text.
		/// </summary>
		[Category("Appearance")]
		public string caption
		{
			get { return Text; }
			set { Text = value; }
		}

		[Browsable(true)]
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

		[Category("Appearance")]
		public Color ColorTop
		{
			get { return colorTop; }
			set
			{
				colorTop = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		public Color ColorBottom
		{
			get { return colorBottom; }
			set
			{
				colorBottom = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		public Color ColorText
		{
			get { return colorText; }
			set
			{
				colorText = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Colour of the caption's drop shadow, drawn when Shadow is set.
		/// </summary>
		[Category("Appearance")]
		public Color ColorShadow
		{
			get { return colorShadow; }
			set
			{
				colorShadow = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Fills the bar with a glossy specular blend of the two colours instead of a plain
		/// gradient.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool Gel
		{
			get { return gel; }
			set
			{
				gel = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[DefaultValue(false)]
		public bool Shadow
		{
			get { return shadow; }
			set
			{
				shadow = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return imageList; }
			set
			{
				imageList = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[DefaultValue(0)]
		public int ImageIndex
		{
			get { return imageIndex; }
			set
			{
				imageIndex = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Buttons shown at the right end of the bar; the first added is the rightmost.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<HeaderBarButton> Elements
		{
			get { return elements; }
		}

		void IColorable.UpdateColors()
		{
			Invalidate();
		}

		protected virtual void PaintBackground(Graphics g, Rectangle rect)
		{
			if (gel)
			{
				EyeCandy.DrawSpecular(g, rect, colorTop, colorBottom);
			}
			else
			{
				using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(1, rect.Width), Math.Max(1, rect.Height)), colorTop, colorBottom, 90))
				{
					g.FillRectangle(brush, rect);
				}
			}
			g.DrawLine(SystemPens.ControlDark, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Graphics g = e.Graphics;
			PaintBackground(g, ClientRectangle);

			// Elements are placed from the right edge inwards; the caption gets what is left.
			int right = Width - Padding.Right - Gap;
			foreach (HeaderBarButton element in elements)
			{
				int width = element.GetWidth(g, Font);
				element.Bounds = new Rectangle(right - width, 2, width, Math.Max(0, Height - 5));
				element.Paint(g, Font, colorText, element == hoverElement, element == downElement);
				right -= width + Gap;
			}

			int left = Padding.Left + Gap;
			if (imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count)
			{
				imageList.Draw(g, left, (Height - imageList.ImageSize.Height) / 2, imageIndex);
				left += imageList.ImageSize.Width + Gap;
			}

			Rectangle textRect = new Rectangle(left, 0, Math.Max(0, right - left), Height);
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags = StringFormatFlags.NoWrap;
				if (shadow)
				{
					using (Brush shadowBrush = new SolidBrush(colorShadow))
					{
						Rectangle shadowRect = textRect;
						shadowRect.Offset(1, 1);
						g.DrawString(Text, Font, shadowBrush, shadowRect, format);
					}
				}
				using (Brush textBrush = new SolidBrush(Enabled ? colorText : SystemColors.GrayText))
				{
					g.DrawString(Text, Font, textBrush, textRect, format);
				}
			}
		}

		private HeaderBarButton ElementAt(Point point)
		{
			foreach (HeaderBarButton element in elements)
			{
				if (element.Bounds.Contains(point))
					return element;
			}
			return null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			HeaderBarButton element = ElementAt(e.Location);
			if (element != hoverElement)
			{
				hoverElement = element;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hoverElement = null;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				downElement = ElementAt(e.Location);
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				// A click counts only when the button is released over the element it was pressed
				// on.
				HeaderBarButton element = downElement;
				downElement = null;
				Invalidate();
				if (element != null && element == ElementAt(e.Location) && Enabled)
				{
					element.PerformClick();
				}
			}
		}
	}
}
