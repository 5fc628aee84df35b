using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;

using SyviNia.Library;
using System.Xml.Serialization;


namespace SyviNia.Charts
{
  ///<summary>Physical Traffic Chart, draws traffic with respect to physical location</summary>
	 public class PhysicalTrafficChart : RetoChart
	 {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Index of the node being dragged; -1 means no drag is in progress, and MouseUp always resets
    /// it to -1.
    /// </summary>
    int selected; // node being moved

    /// <summary>
    /// constructor - assigns settings to standard, sets series to null
    /// </summary>
    public PhysicalTrafficChart()
    {
      InitializeComponent();

      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
      
      // Start with no node selected so a mouse move before any left click does nothing.
      selected = -1;

      s = new PhysicalTrafficChartSettings();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Name = "PhysicalTrafficChart";
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PhysicalTrafficChart_MouseUp);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.PhysicalTrafficChart_Paint);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PhysicalTrafficChart_MouseMove);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PhysicalTrafficChart_MouseDown);
    }

    #region Properties
    /// <summary>Settings for the chart</summary>
    public PhysicalTrafficChartSettings Settings{ get { return (PhysicalTrafficChartSettings)s; } set { s = value; Invalidate();}}
    #endregion

    #region State Saving
    /// <summary>
    /// serializes the node locations to a file
    /// </summary>
    /// <param name="streamName">file to write to</param>
    public void Commit(string streamName)
    {
      // The whole series collection is written, so node locations are saved together with sizes
      // and text.
      XmlSerializer serializer = new XmlSerializer(typeof(GraphSeriesCollection));

      using(StreamWriter writer = new StreamWriter(streamName))
      {
        serializer.Serialize(writer, Series);
      } // File closed.	
    }

    /// <summary>
    /// deserializes the list of nodes from the file
    /// </summary>
    /// <param name="streamName">file to open</param>
    public void Restore(string streamName)
    {
      // A missing file is ignored and the current series stay unchanged.
      if(File.Exists(streamName))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(GraphSeriesCollection));

        FileStream rfs;

        using(rfs = new FileStream(streamName, FileMode.Open, FileAccess.Read, FileShare.Read, 65536))
        {
          // The deserialized collection replaces Series outright, so any series held before are
          // dropped.
          Series = (GraphSeriesCollection)serializer.Deserialize(rfs);
        }
        
        // Series c gets its label from point c of series 0, so series 0 must hold at least as many
        // points as there are series. Sizes are zeroed so restored traffic figures are not redrawn
        // as live traffic.
        int c = 0;
        foreach(GraphSeries i in Series)
        {
          i.Text = Series[0][c].Text;
          foreach(GraphPoint p in i) p.Size = 0;
          c++;
        }
        Invalidate();
      }
    }
    #endregion

    #region Chart drawing methods

    /// <summary>
    /// Locations are stored as fractions of the control size, e.g. (0.5, 0.25) on a 400x200 control
    /// gives (200, 50), so nodes follow a resize.
    /// </summary>
    Point ChartLocation(PointF location)
    {
      return new Point(
        (int)(Width * location.X),
        (int)(Height * location.Y)
        );
    }

    /// <summary>
    /// finds index of node/GraphPoint under the given Location
    /// </summary>
    /// <param name="x">screen Location x of click</param>
    /// <param name="y">screen Location y of click</param>
    /// <returns></returns>
    public override int GetNode(int x, int y)
    {
      double current, max;
      // Hit radius is half of NodeSize, compared as squares to avoid a square root. NodeSize/2 is
      // integer division, so an odd size rounds down, e.g. 15 gives radius 7 and a limit of 49.
      max = Math.Pow(Settings.NodeSize/2, 2);
      foreach(GraphSeries series in Series)
      {
        for(int i = 0; i < series.Count; i++)
        {
          current = DistanceSquared(x, y, series[i].Location.X * Width, series[i].Location.Y * Height);
          // Returns the point index within its series, not the series index. Every series holds
          // one point per node, so the point index is also the node index.
          if(current <= max) return i;
        }
      }
      return -1; // no matches
    }

    /// <summary>
    /// draws the lines to denote traffic
    /// </summary>
    /// <param name="opacity">opacity to draw with (0-255)</param>
    /// <param name="visibleState">should only be drawn when not visible</param>
    /// <param name="g">graphics to draw upon</param>
    void DrawLines(int opacity, bool visibleState, Graphics g)
    {
      // Series s is the traffic seen from node s. Point p in it is the link to node p, so
      // Series[p][s] is the reverse direction of the same link.
      for(int s = 0; s < Series.Count; s++) // go through each of the series
      {
        // if it is visible, show all is on, or this is the pass for the
        // shadowed views
        if(Series[s].Visible | Settings.ShowAllReceived | visibleState)
        {
          GraphSeries cs = Series[s];
          Point cp;
          // The diagonal point cs[s] is node s itself, so its location is where this line starts.
          cp = ChartLocation(cs[s].Location);

          // go through its corresponding GraphPoints
          for(int p = s + 1; p < cs.Count; p++)
          {
            GraphPoint senderPoint = cs[p];
            Point point = ChartLocation(senderPoint.Location);
            GraphPoint receiverPoint = Series[p][s];

            bool receiveMore = (senderPoint.Size < receiverPoint.Size);

            // Sizes above 1 are capped at the full NodeSize width, e.g. 0.5 with NodeSize 20 gives
            // 10 and 3.0 gives 20. A size of 0 gives width 0, and that line is skipped below.
            float sendSize = (senderPoint.Size > 1) ? Settings.NodeSize : senderPoint.Size * Settings.NodeSize;
            float receiveSize = (receiverPoint.Size > 1) ? Settings.NodeSize : receiverPoint.Size * Settings.NodeSize;
            
            Pen p1;
            Color sendColor = Settings.ReceiveColor;
            Color receiveColor = Settings.TransmitColor;

            // In the shadow pass every link is drawn. Otherwise a link needs both ends visible, or
            // one visible end when ShowAllReceived is on.
            if(visibleState || (Settings.ShowAllReceived && (cs.Visible || Series[p].Visible)
              || (cs.Visible && Series[p].Visible)) )
            {
              // Equal widths draw two mirrored gradients, one from each end, so neither direction
              // is emphasized.
              if(receiveSize == sendSize && receiveSize > 0) // if equal in size, don't make them gradated
              {
                p1 = new Pen(
                  new LinearGradientBrush(cp, point, 
                  Color.FromArgb(opacity * 2 / 3, receiveColor),
                  Color.FromArgb(25, receiveColor))
                  ,
                  receiveSize);
                g.DrawLine(p1, point, cp);

                p1 = new Pen(
                  new LinearGradientBrush(point, cp,
                  Color.FromArgb(opacity * 2 / 3, receiveColor),
                  Color.FromArgb(25, receiveColor))
                  ,
                  receiveSize);
              
                g.DrawLine(p1, cp, point);
              }
              else
              {
                // The colors swap by which side is larger, so the dominant direction always gets
                // the same color.
                Color c1 = (receiveMore) ? receiveColor : sendColor;
                Color c2 = (receiveMore) ? sendColor : receiveColor;

                if(receiveSize > 0)
                {
                  p1 = new Pen(
                    new LinearGradientBrush(point, cp, Color.FromArgb(opacity, c1),
                    Color.FromArgb(25, c1)), receiveSize);
                  g.DrawLine(p1, point, cp);
                }

                if(sendSize > 0)
                {
                  p1 = new Pen(
                    new LinearGradientBrush(cp, point, Color.FromArgb(opacity, c2),
                    Color.FromArgb(25, c2)), sendSize);

                  g.DrawLine(p1, cp, point);
                }
              }
            }
          }
        }
      }
    }

    private void PhysicalTrafficChart_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      if(Settings == null) return; // no settings yet
      Graphics g = e.Graphics;
      g.SmoothingMode = SmoothingMode.AntiAlias;

      if(Settings.BackgroundImage != null && Settings.ShowBackgroundImage)
      {
        // The image is copied before MakeTransparent so the settings' own image is not changed on
        // every paint.
        using(Bitmap b = new Bitmap(Settings.BackgroundImage))
        {
          b.MakeTransparent(Settings.TransparentColor);
          g.DrawImage(b, 0, 0, Width, Height);
        }
      }

      // Shadows are drawn first at low opacity so the full pass paints over them.
      if(Settings.ShowShadowed) DrawLines(25, true, g); // make shadows

      DrawLines(245, false, g);

      // One node per series. Position and color come from series 0, which is the point the drag
      // code moves in every series.
      for(int p = 0; p < Series.Count; p++)
      {
        Point cp = ChartLocation(Series[0][p].Location);
        // Offset by half the node size so the circle is centered on its location.
        int drawX = cp.X - Settings.NodeSize / 2;
        int drawY = cp.Y - Settings.NodeSize / 2;

        Color bgColor = Series[0][p].ForeColor;

        // draw background circle
        g.FillEllipse(
          new SolidBrush(bgColor),
          drawX - 3,
          drawY - 3,
          Settings.NodeSize + 6,
          Settings.NodeSize + 6);

        // draw node
        DrawPie(Series[p].Visible, Transmitted(p), Received(p), 
          new Rectangle(drawX, drawY, Settings.NodeSize, Settings.NodeSize), g);

        // if we should show text below the nodes
        if(Settings.ShowTextLabels)
          g.DrawString(Series[p].Text, Font, new SolidBrush(Color.White), drawX - 2,
            drawY + Settings.NodeSize+4);
      }
    }

    #endregion

    #region Events handling
    private void PhysicalTrafficChart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // With no series there are no nodes to hit, and no repaint is requested.
      if(Series.Count > 0)
      {
        // left click
        if(e.Button == MouseButtons.Left)
          selected = GetNode(e.X, e.Y);

        // middle click
        if(e.Button == MouseButtons.Middle) // remove node
        {
          int sel = GetNode(e.X, e.Y);
          if(sel > -1)
          {
            // Removing a node takes its point out of every series and also drops its own series,
            // keeping the matrix square. The points are removed first because the loop runs over
            // all series, including the one removed afterwards.
            foreach(GraphSeries i in Series) i.RemoveAt(sel);
            Series.RemoveAt(sel);
          }
        }
        Invalidate();
      }
    }

    private void PhysicalTrafficChart_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Every series carries its own copy of each node location, so all of them are updated to
      // keep the node together.
      if(e.Button == MouseButtons.Left && selected != -1)
      {
        foreach(GraphSeries i in Series)
          i[selected].Location = new PointF(
            ((float)e.X / Width),
            ((float)e.Y / Height)
            );

        Invalidate();
      }
    }

    private void PhysicalTrafficChart_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      selected = -1;
    }
    #endregion
  }
}
