using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Library;

namespace SyviNia.Charts
{
  /// <summary>
  /// Pie chart from system data
  /// </summary>
  public class PieChart : UserControl
  {
    protected PieBitmap pb = new PieBitmap();
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // PieChart
      // 
      this.Name = "PieChart";
      this.Click += new System.EventHandler(this.PieChart_Click);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.PieChart_Paint);
      this.SizeChanged += new System.EventHandler(this.PieChart_SizeChanged);
      this.ResumeLayout(false);

    }

    bool actionOccured;

    bool animated = true;
    float animationSpeed = .02f;

    public PieChart()
    {
      InitializeComponent();

      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.UserPaint, true);

      pb.HotSpotSize = 0.333;

    }

    #region Properties
    ///<summary>All the data to plot as a collection of GraphSeries lists.
    ///<remarks>GraphSeries[0] is the first series, etc. (it looks like all live on one y)</remarks></summary>
    public SyviNia.Library.GraphSeriesCollection Series
    {
      get { return pb.Series; }
      set { pb.Series = value; }
    }

    /// <summary>Color of highlighted slice</summary>
    public System.Drawing.Color HighlightColor
    {
      get { return pb.HighlightColor; }
      set { pb.HighlightColor = value; Invalidate(); }
    }

    /// <summary>Color of label borders</summary>
    public System.Drawing.Color BorderColor
    {
      get { return pb.BorderColor; }
      set { pb.BorderColor = value; Invalidate(); }
    }

    /// <summary>Color of hot spot, gives pie size option</summary>
    public System.Drawing.Color HotSpotColor
    {
      get { return pb.HotSpotColor; }
      set { pb.HotSpotColor = value; Invalidate(); }
    }

    /// <summary>Shows highlighted slice</summary>
    public bool ShowHighlight
    {
      get { return pb.ShowHighlight; }
      set { pb.ShowHighlight = value; Invalidate(); }
    }

    /// <summary>Is pie circular</summary>
    public bool IsCircular
    {
      get { return pb.IsCircular; }
      set { pb.IsCircular = value; Invalidate(); }
    }

    /// <summary>transition animation between series</summary>
    public bool Animated
    {
      get { return animated; }
      set { animated = value; }
    }

    /// <summary>speed of animation</summary>
    public float AnimationSpeed
    {
      get { return animationSpeed; }
      set { animationSpeed = value; }
    }

    /// <summary>current series number to display</summary>
    public int SeriesIndex
    {
      get { return pb.SeriesIndex; }
      set { actionOccured = true; pb.SeriesIndex = value; Invalidate(); }
    }

    /// <summary>Diameter of central "click to go up" disc, as a ratio of the size of the pie.</summary>
    [Description("Diameter of central \"click to go up\" disc, as a ratio of the size of the pie.")]
    public double HotSpotSize
    {
      get { return pb.HotSpotSize; }
      set { pb.HotSpotSize = value; Invalidate(); }
    }

    /// <summary>use y size or point size to determine size of slice</summary>
    public bool UseY
    {
      get { return pb.UseY; }
      set { pb.UseY = value; Invalidate(); }
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// finds angle from center of pie given the screen location
    /// </summary>
    /// <param name="Location">screen location</param>
    /// <returns></returns>
    public float Angle(Point Location)
    {
      // Same clockwise-from-x convention as MovePoint, normalized to 0–360 so it compares with the
      // slice ranges.
      double result = 180 / Math.PI *
        Math.Atan2(Location.Y - Height / 2, Location.X - Width / 2);
      while (result < 0)
        result += 360;
      return (float)result;
    }

    /// <summary>
    /// determines if a point is within the "hot spot", the center node which
    /// returns user to normal series
    /// </summary>
    /// <param name="x">Location x</param>
    /// <param name="y">Location y</param>
    /// <returns></returns>
    public bool InHotSpot(int x, int y)
    {
      if(IsCircular)
      return
        Math.Pow(x - Width / 2, 2)
        + Math.Pow(y - Height / 2, 2)
        < Math.Pow(pb.PieSize * HotSpotSize / 2, 2);
      else return(
        Math.Pow(x - Width/2, 2)
        + Math.Pow((y-Height/2)*Width/Height, 2)
        < Math.Pow(Width * HotSpotSize / 2, 2));
    }

    /// <summary>
    /// determines whether a point Location is on the pie or not, given the sreen
    /// Location x and y
    /// </summary>
    /// <param name="x">screen Location x</param>
    /// <param name="y">screen Location y</param>
    /// <returns>whether on the pie or not</returns>
    public bool InPie(int x, int y)
    {
        if (IsCircular)
            return Math.Pow(x - Width / 2, 2)
                   + Math.Pow(y - Height / 2, 2)
                   < Math.Pow(pb.PieSize / 2, 2);
        return (Math.Pow(x - Width / 2, 2)
                + Math.Pow((y - Height / 2)*Width / Height, 2)
                < Math.Pow(Width/2, 2));
    }

        /// <summary>
    /// returns the slice that the point on the chart is in
    /// </summary>
    /// <param name="x">screen Location x of click</param>
    /// <param name="y">screen Location y of click</param>
    /// <returns>index of slice</returns>
    public int GetSlice(int x, int y)
    {
      if(Series[SeriesIndex].SumSize() == 0) return -1; // all slices are size 0

      float clickAngle = Angle(new Point(x, y));
      int index = 0;
      float a = 0;
      float b = 0;
      float sum = Series[SeriesIndex].SumSize();

      foreach(GraphPoint point in Series[SeriesIndex])
      {
        b = a + PointAngle(point.Size, sum);
        // Strict comparisons, so a click exactly on a slice boundary matches no slice.
        if(clickAngle > a && clickAngle < b) return index;

        a = b;
        index++;
      }

      return -1; // no match
    }

        /// <summary>
        /// returns the slice that the point on the chart is in
        /// </summary>
        /// <param name="x">screen Location x of click</param>
        /// <param name="y">screen Location y of click</param>
        /// <returns>index of slice</returns>
        public int GetSliceY(int x, int y)
        {
            if (Series[SeriesIndex].SumY() == 0) return -1; // all slices are size 0

            float clickAngle = Angle(new Point(x, y));
            int index = 0;
            float a = 0;
            float b = 0;
            float sum = Series[SeriesIndex].SumY();

            foreach (GraphPoint point in Series[SeriesIndex])
            {
                b = a + PointAngle(point.Location.Y, sum);
                if (clickAngle > a && clickAngle < b) return index;

                a = b;
                index++;
            }

            return -1; // no match
        }
        
    /// <summary>
    /// finds the angle of a GraphPoint on the pie chart, based on the total sum
    /// </summary>
    /// <param name="size">size of GraphPoint</param>
    /// <param name="total">total sum of all GraphPoints</param>
    /// <returns>angle of the slice</returns>
    float PointAngle(float size, float total)
    {
      if(total == 0) return 0;
      return 360 * size / total;
    }
    #endregion

    /// <summary>
    /// replaces the series at the index given with the new data
    /// </summary>
    /// <param name="index">index to update</param>
    /// <param name="newSeries">contents to plot</param>
    public void ReplaceSeries( int index, SyviNia.Library.GraphSeries newSeries)
    {
      // Cleared at the start so a click or SeriesIndex change during the animation can stop it.
      actionOccured = false;

      // make sure we have enough series available
      while(index >= Series.Count) Series.Add();

      // make sure we have enough GraphPoints to work with, use new GraphSeries size
      while(newSeries.Count > Series[index].Count)
      {
        GraphPoint p = newSeries[Series[index].Count];
        Series[index].Add(1.0f, p.ForeColor, p.Text);
      }
      while(newSeries.Count < Series[index].Count) Series[index].RemoveAt(Series[index].Count - 1);

      #region smooth animation
      if(index == SeriesIndex && Animated)
      {
        
        float[] ds = new float[Series[SeriesIndex].Count]; // set up step array
        int i = 0;

        foreach(GraphPoint p in Series[SeriesIndex]) // fill up step array
        {
          // The per-point step is the full difference. Each frame adds animationSpeed of it, so
          // 0.02 takes 50 frames.
          ds[i] = newSeries[i].Size - p.Size;
          i++;
        }

        // go through animation
        for(float f = 0; f < 100; f += animationSpeed * 100)
        {
          int j = 0;

          // increment each GraphPoint by its step
          foreach(GraphPoint p in Series[SeriesIndex])
          {
            // Both series have the same number of points here.
            p.Size += animationSpeed * ds[j];
            j++;
            if(actionOccured) break;
          }

          if(actionOccured) break;
          // Refresh paints at once. The loop blocks the UI thread, so Invalidate alone would show
          // only the end state.
          Refresh(); // don't wanna invalidate, don't wanna lag, gotta update!
        }
        actionOccured = false;
      }
      #endregion

      // Final sizes are set exactly, which removes float drift and any frames the interrupt
      // skipped. Y values, texts and colours are not animated and are copied here.
      int q = 0;

      // copy rest of values
      foreach(GraphPoint p in Series[index])
      {
        p.Size = newSeries[q].Size;
        p.Location = newSeries[q].Location;
        p.Text = newSeries[q].Text;
        p.ForeColor = newSeries[q].ForeColor;
        q++;
      }
      Invalidate();
    }

    #region Event handling

    private void PieChart_Click(object sender, System.EventArgs e)
    {
      actionOccured = true;
    }

    private void PieChart_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
        // Clipping to the padded area sets the bounds that PieBitmap reads from ClipBounds.
        e.Graphics.SetClip(new Rectangle(DockPadding.Left, DockPadding.Top, Width - DockPadding.Left - DockPadding.Right, Height - DockPadding.Top - DockPadding.Bottom));
        pb.Paint(e.Graphics);
    }

    private void PieChart_SizeChanged(object sender, System.EventArgs e)
    {
      // A zero-size bitmap is not allowed, so a collapsed control keeps the old bitmap.
      if(Size.Height > 0 && Size.Width > 0) // only resize if there's important change
        pb.Bitmap = new Bitmap(Size.Width, Size.Height);
      Invalidate();
    }
    #endregion

  }
}
