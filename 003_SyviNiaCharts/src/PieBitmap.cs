/*
 * Draws one series of a series collection as a pie, one slice per point, with slice angles
 * proportional to either each point's Y location or its size. Paint first records the graphics
 * clip bounds, and the geometry properties derive the pie's rectangle from that clip and the
 * bitmap's dimensions, so their values follow the last Paint call. Painting takes two passes:
 * filled slices first, then tick marks, separator lines and percentage labels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

using SyviNia.Library;

namespace SyviNia.Charts
{
  public class PieBitmap
  {
    public SyviNia.Library.GraphSeriesCollection Series = new SyviNia.Library.GraphSeriesCollection();
    
    public int SeriesIndex = 0;
    public Color HighlightColor = Color.White;
    public Color BorderColor = Color.Black;
    public Color HotSpotColor = Color.White;
    public double HotSpotSize;

    public Bitmap Bitmap = new Bitmap(1,1);
    public bool ShowHighlight = true;
    public bool IsCircular = true;
    public bool UseY = false;

    /// <summary>
    /// Starts unbounded so Width and Height fall back to the bitmap's size until Paint stores a
    /// real clip.
    /// </summary>
    RectangleF clip = new RectangleF(0, 0, float.MaxValue, float.MaxValue);

    public float Width{get{return Math.Min(Bitmap.Width, clip.Width);}}
    public float Height{get{return Math.Min(Bitmap.Height, clip.Height);}}

    public float PieSize
    {
      get
      {
        // Takes 80% of the smaller side, never under 8; a 200x100 area gives 80, a 5x5 area gives
        // 8.
        return Math.Max(8, Math.Min(Width, Height)*.8f);
      }
    }

    public float PieWidth
    {
      get
      {
        return (IsCircular) ? PieSize : Width;
      }
    }

    public float PieHeight
    {
      get
      {
        return (IsCircular) ? PieSize : Height;
      }
    }

    public float PieLeft
    {
      get
      {
        // A circular pie is centred: width 200 with PieSize 80 gives clip.Left + 60; otherwise the
        // pie fills the area from its left edge.
        return (IsCircular) ? clip.Left + (Width - PieSize) / 2 : clip.Left;
      }
    }

    public float PieTop
    {
      get
      {
        return (IsCircular) ? clip.Top + (Height - PieSize) / 2 : clip.Top;
      }
    }

    public PieBitmap()
    {
      // Adds one series so the default SeriesIndex of 0 has something to draw.
      Series.Add();
    }

    public PointF MovePoint(PointF origin, float degrees, float distance)
    {
      // Converts degrees to radians; with screen y growing downward, larger angles turn clockwise,
      // matching FillPie's angles.
      float angle = degrees * (float)Math.PI/180;
      return new PointF(origin.X + ((float)Math.Cos(angle) * distance),
        origin.Y + ((float)Math.Sin(angle)* distance));
    }

    #region Chart drawing methods
    public void Paint(Graphics g)
    {
      if(SeriesIndex >= Series.Count) return;
      
      clip = g.ClipBounds;

      g.SmoothingMode = SmoothingMode.HighQuality; // smooth curves
      g.TextRenderingHint = TextRenderingHint.AntiAlias;

      float angle = 0;

      float sum = (UseY) ? Series[SeriesIndex].SumY() : Series[SeriesIndex].SumSize();
      float sweep;
      RectangleF pieRect, labelRect = RectangleF.Empty;
      Brush b;
      PointF pt;

      // draw pie without labels
      foreach(GraphPoint point in Series[SeriesIndex])
      {
        // make slice're correct proportion
        sweep = 360 * ((UseY) ? point.Location.Y : point.Size) / sum;
        
        b = new SolidBrush(point.ForeColor);

        // fill slice
        g.FillPie(b, PieLeft, PieTop, PieWidth-1, PieHeight-1, angle, sweep);
        angle+=sweep;
      }

      // this will avoid writing text on top of itself
      angle = 0;
      // Despite its name, pieRect holds the last label actually drawn, so each new label is
      // checked against that one only.
      pieRect = new RectangleF();
      labelRect = new RectangleF();

      // draw labels
      foreach(GraphPoint point in Series[SeriesIndex])
      {
        Color c = RGBHSL.ModifyBrightness(point.ForeColor, .75); // HSL function
        
        // num is the size of the NodeLink
        float num = (UseY) ? point.Location.Y : point.Size;
        
        float proportion = num/sum;
        sweep = 360 * proportion;
        float halfAngle = angle + sweep / 2;

        // origin of the chart
        PointF halfPoint = new PointF(PieLeft + PieWidth/2, PieTop + PieHeight/2);

        // pt sits on the rim at the slice's middle angle; pt2 lies 1/50 of the height beyond it.
        pt = MovePoint(halfPoint, halfAngle, PieHeight/2);
        PointF pt2 = MovePoint(halfPoint, halfAngle, PieHeight/2 + PieHeight/50);
        
        g.DrawLine(new Pen(BorderColor), pt, pt2);
        g.DrawLine(Pens.White, halfPoint, MovePoint(halfPoint, angle+sweep, PieHeight/2));

        float labelLeft, labelTop; // left and top point for text

        // draw text if it won't intersect previous text
        Font f = new Font("Tahoma", (float)8);
        // The percentage is floored, so 0.256 reads as 25%; below 0.01 the label shows <1%.
        string text = String.Format("{0} ({1}%)", point.Text, 
          (proportion < .01) ? "<1" : String.Format("{0:n0}", Math.Floor(proportion*100)));

        SizeF size = g.MeasureString(text, f);

        // Labels left of or above the centre shift by their own width or height so they extend
        // away from the pie.
        labelLeft = (pt2.X < halfPoint.X) ? pt2.X - size.Width : pt2.X;
        labelTop = (pt2.Y < halfPoint.Y) ? pt2.Y - size.Height : pt2.Y;

        labelRect = new RectangleF( labelLeft, labelTop, size.Width, size.Height);

        if(RectangleF.Intersect(labelRect, pieRect) == RectangleF.Empty)
        {
          pt = new PointF(labelLeft, labelTop);

          g.DrawString(text, f, SystemBrushes.WindowText, pt);
          pieRect = labelRect;
        }

        angle += sweep;
      }
    }
    #endregion
  }
}
