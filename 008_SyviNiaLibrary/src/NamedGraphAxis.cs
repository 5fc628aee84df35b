using System;
using System.Drawing;

namespace SyviNia.Library
{
	/// <summary>
	/// Category axis of a bar chart: one slot per point of Series, labelled with the point's text.
	/// Slots are laid out the way the bar charts place their bars, (length - 1) / count wide. An X
	/// axis turns its labels vertical when the widest does not fit in a slot.
	/// </summary>
	public class NamedGraphAxis : GraphAxis
	{
		private GraphSeries series;

		public NamedGraphAxis(object owner, AxisDirection axisDirection) : base(owner, axisDirection)
		{
		}

		public GraphSeries Series
		{
			get { return series; }
			set { series = value; InvalidateOwner(); }
		}

		private int Count
		{
			get { return series == null ? 0 : series.Count; }
		}

		public override string LongestLabel
		{
			get
			{
				string longest = "";
				for (int i = 0; i < Count; i++)
				{
					string text = series[i].Text;
					if (text != null && text.Length > longest.Length)
					{
						longest = text;
					}
				}
				return longest;
			}
		}

		private float WidestLabel(Graphics g)
		{
			float widest = 0;
			for (int i = 0; i < Count; i++)
			{
				widest = Math.Max(widest, g.MeasureString(series[i].Text ?? "", Font).Width);
			}
			return widest;
		}

		private bool Vertical(Graphics g, int length)
		{
			return Count > 0 && WidestLabel(g) > (length - 1) / Count;
		}

		/// <summary>
		/// Height (X axis) or width (Y axis) the labels need; 2 pixels without a font.
		/// </summary>
		public override int Extent(Graphics g, Rectangle rect)
		{
			if (Font == null || Count == 0)
			{
				return base.Extent(g, rect);
			}
			if (AxisDirection == AxisDirection.X && !Vertical(g, rect.Width))
			{
				return (int)Math.Round(g.MeasureString("Wy", Font).Height) + 6;
			}
			return (int)Math.Round(WidestLabel(g)) + 6;
		}

		public override void Paint(Graphics g, Rectangle axisRect, Rectangle chartRect)
		{
			base.Paint(g, axisRect, chartRect);
			if (Count == 0)
			{
				return;
			}
			using (SolidBrush brush = new SolidBrush(ForeColor))
			using (Pen pen = new Pen(ForeColor, 1))
			{
				if (AxisDirection == AxisDirection.X)
				{
					int slot = (chartRect.Width - 1) / Count;
					bool vertical = Font != null && Vertical(g, chartRect.Width);
					for (int i = 0; i < Count; i++)
					{
						int centre = chartRect.Left + i * slot + slot / 2;
						if (ShowTicks)
						{
							g.DrawLine(pen, centre, axisRect.Top, centre, axisRect.Top + 3);
						}
						if (Font == null)
						{
							continue;
						}
						StringFormat sf = new StringFormat();
						string text = series[i].Text ?? "";
						if (vertical)
						{
							// turned a quarter clockwise, reading downwards from just under the axis
							float height = g.MeasureString("Wy", Font).Height;
							System.Drawing.Drawing2D.GraphicsState state = g.Save();
							g.TranslateTransform(centre + height / 2, axisRect.Top + 4);
							g.RotateTransform(90);
							g.DrawString(text, Font, brush, 0, 0);
							g.Restore(state);
						}
						else
						{
							sf.Alignment = StringAlignment.Center;
							g.DrawString(text, Font, brush, new RectangleF(centre - slot / 2f, axisRect.Top + 4, slot, axisRect.Height - 4), sf);
						}
					}
				}
				else
				{
					int slot = (chartRect.Height - 1) / Count;
					for (int i = 0; i < Count; i++)
					{
						int centre = chartRect.Top + i * slot + slot / 2;
						if (ShowTicks)
						{
							g.DrawLine(pen, axisRect.Right - 3, centre, axisRect.Right, centre);
						}
						if (Font == null)
						{
							continue;
						}
						StringFormat sf = new StringFormat();
						sf.Alignment = StringAlignment.Far;
						sf.LineAlignment = StringAlignment.Center;
						g.DrawString(series[i].Text ?? "", Font, brush, new RectangleF(axisRect.Left, centre - slot / 2f, axisRect.Width - 4, slot), sf);
					}
				}
			}
		}
	}
}
