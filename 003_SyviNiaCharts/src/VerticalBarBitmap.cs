/*
 * Draws a vertical bar chart onto a supplied Graphics, treating the clip bounds as the whole
 * drawing area. Paint shortens long series labels, sizes the vertical axis from the series maximum
 * and the horizontal axis from the remaining width, and carves out the plotting rectangle between
 * them. Both axes then paint around that rectangle, and one bar per series item is filled, scaled
 * against the vertical axis maximum.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace SyviNia.Charts
{
	/// <summary>
	/// Summary description for VerticalBarBitmap.
	/// </summary>
	public class VerticalBarBitmap
	{
		public Bitmap Bitmap = new Bitmap(1, 1);
		private SyviNia.Library.GraphSeries series = new SyviNia.Library.GraphSeries();
		public SyviNia.Library.GraphSeries Series
		{
			get	{ return series;  }
			set { series = value;  }
		}

		private SyviNia.Library.NamedGraphAxis horizontalAxis;
		public SyviNia.Library.NamedGraphAxis HorizontalAxis
		{
			get	{ return horizontalAxis;  }
			set { horizontalAxis = value;  }
		}
		private SyviNia.Library.ContinuousGraphAxis verticalAxis;
		public SyviNia.Library.ContinuousGraphAxis VerticalAxis
		{
			get	{ return verticalAxis;  }
			set { verticalAxis = value;  }
		}

		public VerticalBarBitmap()
		{
			horizontalAxis = new SyviNia.Library.NamedGraphAxis(this, SyviNia.Library.AxisDirection.Left);
			verticalAxis   = new SyviNia.Library.ContinuousGraphAxis(this, SyviNia.Library.AxisDirection.Up);
		}

		public void Paint(Graphics g)
		{
			// -----------------------------------------------------------------
			// Guard conditions
			// -----------------------------------------------------------------
			if (g == null)
			{
				return;
			}

			g.SmoothingMode		= SmoothingMode.HighQuality;
			g.TextRenderingHint	= System.Drawing.Text.TextRenderingHint.AntiAlias;

			// -----------------------------------------------------------------
			// Preprocessing
			// -----------------------------------------------------------------
			
			for (int i=0; i<this.Series.Count; i++)
			{
				// Labels over 38 characters become their first 34 plus "...", 37 in all; the text
				// is rewritten in the series item itself.
				if (this.Series[i].Text.Length > 38)
				{
					this.Series[i].Text = this.Series[i].Text.Substring(0, 34) + "...";
				}
			}

			// -----------------------------------------------------------------
			// Lay out the axes
			// -----------------------------------------------------------------

			// Set the H axis height
			int H_Height = 5;
			if (horizontalAxis.Font != null)
			{
				H_Height = H_Height + 
					(int) Math.Round(g.MeasureString(horizontalAxis.LongestLabel, horizontalAxis.Font).Height) +
					6;
			}

			// Set the V axis width
			verticalAxis.Max = series.MaxY();
			int V_Width = verticalAxis.Extent(g, new Rectangle(0, 0, 0, 0));

			// Set the H axis width
			horizontalAxis.Series = this.series;
			// This result replaces the font-based height above; the axis is measured against the
			// area right of the vertical axis.
			H_Height = horizontalAxis.Extent(g, new Rectangle(V_Width, 
				(int) g.ClipBounds.Top, 
				(int) g.ClipBounds.Width - V_Width, 
				(int) g.ClipBounds.Height));

			// In an attempt save the bars... HACK!
			if (H_Height > g.ClipBounds.Height*0.5)
			{
				H_Height = (int) (g.ClipBounds.Height*0.5);
			}

			Rectangle graphRect = new Rectangle( 
				(int) g.ClipBounds.Left + V_Width,
				(int) g.ClipBounds.Top,
				(int) g.ClipBounds.Width - V_Width,
				(int) g.ClipBounds.Height - H_Height);

			// -----------------------------------------------------------------
			// Paint the axes
			// -----------------------------------------------------------------
			horizontalAxis.Paint(g, 
				new Rectangle((int) g.ClipBounds.Left + V_Width, 
				graphRect.Bottom,
				graphRect.Width,
				H_Height),
				graphRect);

			verticalAxis.Paint(g, 
				new Rectangle((int) g.ClipBounds.Left, 
				(int) g.ClipBounds.Top, 
				V_Width, 
				(int) g.ClipBounds.Height-H_Height),
				graphRect); 

			// -----------------------------------------------------------------
			// Paint the data
			// -----------------------------------------------------------------
			Pen drawPen = new Pen(Color.Black, 1);
			if (this.Series.Count > 0)
			{
				// With a 401-pixel plot and 4 items, bw is 100 and slot 1 is centred at 150; the
				// bar width is capped at a tenth of the plot, 40, and inset 2 pixels per side,
				// spanning left+132 to left+168.
				int bw = (graphRect.Width-1) / this.Series.Count;
				for (int i=0; i<Series.Count; i++)
				{
					// With maximum 100, value 50 and a 201-pixel plot this gives 100; the Sign
					// term lifts a small positive value that rounds to 0 up to 1 pixel.
					int y = Math.Max((int) ((this.Series[i].Location.Y/this.verticalAxis.Max) * (graphRect.Height-1)), 
						Math.Sign(this.Series[i].Location.Y));
					int W = bw;
					int x = i * bw + bw/2; 
					if (W > graphRect.Width/10)
					{
						W = graphRect.Width/10;
					}
                    Rectangle markerRect = new Rectangle(graphRect.Left + x - W/2 +2, graphRect.Bottom - y - 1, W-4, y);

                    // Zero values, or a bar width of 4 or less, give no positive size and are
                    // skipped.
                    if (markerRect.Width > 0 && markerRect.Height > 0)
                    {
                        g.FillRectangle(new SolidBrush(this.Series[i].ForeColor), markerRect);
                    }
				}
			}
		}
	}
}
