/*
 * Draws a network of series as nodes spaced evenly around an elliptical ring, with at most one
 * series moved to the center, and maps mouse positions back to node indices. Paint works out a
 * per-node angle from the number of ring nodes. It then draws coloured arcs behind the nodes, the
 * traffic lines between node pairs, each node's transmit/receive pie and an optional glare
 * overlay. Angle, ChartLocation, InCentral and InRing share the same geometry, so hit testing in
 * GetNode matches where things are drawn. RadialChartSettings adds the central index (-1 for none)
 * and extra colours, and serializes them after the base values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SyviNia.Library;

namespace SyviNia.Charts
{
    /// <summary>
    /// Charts nodes on a ring, optionally with one node in the center. Each node is drawn 
    /// as a miniature two-color pie showing its transmitted vs. received volume, and the 
    /// traffic between nodes is drawn as lines whose width follows the volume.
    /// </summary>
    public class RadialChart : RetoChart
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The default constructor.
        /// </summary>
        public RadialChart()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer lets the Paint handler draw the
            // whole chart into an off-screen buffer. ResizeRedraw repaints on every resize, since
            // all geometry scales with Width and Height.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // The shared base field s gets the derived settings type, which the Settings property
            // below casts back to; any other value stored in s must also be a RadialChartSettings
            // or that cast throws.
            s = new RadialChartSettings();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "RadialChart";
            this.Paint += new PaintEventHandler(this.RadialChart_Paint);
        }

        /// <summary>
        /// Hides the base Settings property with the derived type; the getter casts s and the
        /// setter redraws the control.
        /// </summary>
        public new RadialChartSettings Settings
        {
            get
            {
                return (RadialChartSettings)s;
            }
            set
            {
                s = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Calculates the angle to a point relative to the center.
        /// </summary>
        /// <param name="Location">The coordinates to retrieve the angle of.</param>
        /// <returns>The angle of the given point relative to the center.</returns>
        public float Angle(Point Location)
        {
            double res;
            // Screen Y grows downward, so angles increase clockwise from the positive X axis, the
            // same convention DrawArc uses. Example: a point straight below the center gives 90.
            // The loop folds negative results into [0, 360), so a point straight above gives 270
            // rather than -90.
            res = 180 / Math.PI * Math.Atan2(Location.Y - Height / 2, Location.X - Width / 2);
            while (res < 0)
                res += 360;
            return (float)res;
        }

        public float Angle(int index, float nodeAngle)
        {
            // Gives a node's ring position in degrees. Indices after the central one shift down by
            // one so the ring has no gap for the central node. Example with Central = 2 and
            // nodeAngle = 90: index 1 gives 90 and index 3 gives 180. The central index itself
            // gets 0, but ChartLocation places that node at the middle instead.
            if (Settings.Central == -1 || index < Settings.Central)
                return index * nodeAngle;
            else if (Settings.Central != -1 && index > Settings.Central)
                return (index - 1) * nodeAngle;
            else
                return 0;
        }

        /// <summary>
        /// Indicates if the point specified would place the indicator over the central node.
        /// </summary>
        /// <param name="x">X coordinate of interest.</param>
        /// <param name="y">Y coordinate of interest.</param>
        /// <returns>True if the point is within the central node.</returns>
        public bool InCentral(int x, int y)
        {
            if (Settings.Central == -1) return false;
            // The Y offset is multiplied by Width / Height to stretch the elliptical control back
            // into a circle, then compared with a circle of radius NodeSize. Everything is integer
            // arithmetic, so halving and scaling truncate. Example: 200x100 control, NodeSize 15,
            // point (105, 52): dx = 5, dy = 2 * 2 = 4, and 25 + 16 < 225, so the point is inside.
            return (
                    Math.Pow(x - Width / 2, 2)
                       + Math.Pow((y - Height / 2) * Width / Height, 2)
                       < Math.Pow(Settings.NodeSize, 2)
                   );

        }

        /// <summary>
        /// Tests whether a point lies in the band holding the ring of nodes: between radius Width/2
        /// - NodeSize - 4 and Width/2, with Y rescaled by Width / Height as in InCentral. Example:
        /// Width 200 and NodeSize 15 give a band from 81 to 100 pixels out from the center.
        /// </summary>
        public bool InRing(int x, int y)
        {
            double dist = Math.Pow(x - (Width - 1) / 2, 2)
                           + Math.Pow((y - (Height - 1) / 2) * Width / Height, 2);
            return (Math.Pow(Width / 2 - Settings.NodeSize - 4, 2) <= dist) &&
                   (dist <= Math.Pow(Width / 2, 2));
        }

        /// <summary>
        /// Calculates a point on the boundary of the instance.
        /// </summary>
        /// <param name="Angle">The angle the point should be relative to center.</param>
        /// <returns>A point on the circle's boundary at the angle possed.</returns>
        public PointF ChartLocation(float Angle)
        {
            // This radius keeps a node of NodeSize diameter inside the control's width. The Y term
            // is scaled by Height / Width, so the points trace an ellipse that matches the
            // control. Example: 200x200 control, NodeSize 15, angle 0: the radius is 91.5 and the
            // point is (192, 100.5).
            float radius = (Width - Settings.NodeSize) / 2f - 1;
            double ang = Angle * Math.PI / 180;
            PointF p = new PointF(
                    (float)((Width - 1) / 2f + radius * Math.Cos(ang)) + 1,
                    (float)((Height - 1) / 2f + radius * Math.Sin(ang) * Height / Width) + 1
                    );
            return p;
        }

        private PointF ChartLocation(int index, float nodeAngle)
        {
            // The central node sits at the exact middle; every other index goes through
            // Angle(index, nodeAngle) to a point on the ring.
            if (index == Settings.Central)
                return new PointF((Width - 1) / 2f, (Height - 1) / 2f);
            else return ChartLocation(Angle(index, nodeAngle));
        }

        /// <summary>
        /// Determines what node would have the event described at the point parameter.
        /// </summary>
        /// <param name="x">X coordinate of the event.</param>
        /// <param name="y">Y coordinate of the event.</param>
        /// <returns>The index of the node being interacted with, or -1 if no node is affected.</returns>
        public override int GetNode(int x, int y)
        {
            // The central test runs first, so a point there wins even if it would also fall inside
            // the ring band.
            if (InCentral(x, y))
                return Settings.Central;

            int nodeCount = Series.Count;
            if (Settings.Central != -1)
                nodeCount -= 1;
            if (nodeCount == 0)
                return -1;
            // Only ring nodes share the 360 degrees; the early return above keeps this division
            // away from zero.
            float nodeAngle = 360f / nodeCount;

            // Adding 0.5 before truncating rounds to the nearest node, and the modulo wraps angles
            // near 360 back to node 0. Example with 4 ring nodes: 350 / 90 + 0.5 = 4.39, which
            // truncates to 4 and wraps to 0.
            int res = (int)(Angle(new Point(x, y)) / nodeAngle + 0.5f) % nodeCount;
            // Turns a ring position back into a series index by stepping over the central index.
            // Example: with Central = 0, ring position 0 gives series index 1.
            if (Settings.Central != -1 && Settings.Central <= res)
                res++;
            // The angle alone only picks a candidate; a point outside the ring band still gets -1.
            if (InRing(x, y))
                return res;

            return -1;
        }

        public void ReplaceSeriesCollection(GraphSeriesCollection newGsc)
        {
            Series.Clear();
            Series = newGsc;
            Invalidate();
        }

        /// <summary>
        /// Draws one line per node pair, visiting each pair once with the lower index at p1. gs[x]
        /// is the traffic from index to x (xmit) and Series[x][index] is the reverse (recv). Widths
        /// scale so a size equal to Series.MaxSize() is NodeSize pixels wide. Paint calls this
        /// twice. The shadowed pass (visibleState true, low opacity) draws every pair; the normal
        /// pass filters by visibility.
        /// </summary>
        private void DrawLines(int opacity, bool visibleState, float nodeAngle, Graphics g)
        {
            float maxsize = Series.MaxSize();
            // Keeps the width division below away from zero; with every size zero, both widths
            // stay 0 and no stroke is drawn.
            if (maxsize == 0) maxsize = 1;

            for (int index = 0; index < Series.Count; index++)
            {
                GraphSeries gs = Series[index];
                // A row is considered when its node is visible, when ShowAllReceived is on, or
                // during the shadowed pass; the per-pair test below narrows this further.
                if (gs.Visible | Settings.ShowAllReceived | visibleState)
                {
                    PointF p1 = ChartLocation(index, nodeAngle);
                    // Starting at index + 1 visits each unordered pair once and skips the node's
                    // own entry. The bound is this series' point count, and Series[x] must have at
                    // least index + 1 points.
                    for (int x = index + 1; x < gs.Count; x++)
                    {
                        GraphPoint gp2 = gs[x];
                        PointF p2 = ChartLocation(x, nodeAngle);

                        GraphPoint gp1 = Series[x][index];

                        bool larger = gp2.Size < gp1.Size;

                        // Example: maxsize 1000, NodeSize 15 and a size of 500 give a 7.5-pixel
                        // stroke.
                        float xmit = (gp2.Size * Settings.NodeSize) / maxsize;
                        float recv = (gp1.Size * Settings.NodeSize) / maxsize;

                        Pen pen;
                        // Any line that touches the central node uses the central colours.
                        Color recvColor = ((x == Settings.Central) | (index == Settings.Central)) ? Settings.CentralReceiveColor : Settings.ReceiveColor;
                        Color xmitColor = ((x == Settings.Central) | (index == Settings.Central)) ? Settings.CentralTransmitColor : Settings.TransmitColor;

                        // && binds tighter than ||. Outside the shadowed pass, a pair is drawn
                        // when ShowAllReceived is on and either end is visible, or when both ends
                        // are visible.
                        if (visibleState | (Settings.ShowAllReceived && (gs.Visible ||
                            Series[x].Visible) || (gs.Visible && Series[x].Visible)))
                        {
                            // Equal nonzero traffic is drawn as two strokes of the same width in
                            // the transmit colour. They fade from two-thirds opacity at opposite
                            // ends, so the line is strong at both nodes.
                            if (recv == xmit && recv > 0)
                            {
                                pen = new Pen(
                                   new LinearGradientBrush(p1, p2, Color.FromArgb(2 * opacity / 3, xmitColor), Color.FromArgb(25, xmitColor)),
                                   recv
                                   );
                                g.DrawLine(pen, p2, p1);
                                pen = new Pen(
                                   new LinearGradientBrush(p2, p1, Color.FromArgb(2 * opacity / 3, xmitColor), Color.FromArgb(25, xmitColor)),
                                   recv
                                   );
                                g.DrawLine(pen, p1, p2);
                            }
                            else
                            {
                                // The wider stroke goes first, in the transmit colour. Each stroke
                                // fades from its own end: recv from p2, xmit from p1.
                                PointF wideFrom = larger ? p2 : p1;
                                PointF wideTo = larger ? p1 : p2;
                                float wide = larger ? recv : xmit;
                                float narrow = larger ? xmit : recv;

                                // Drawing the wider stroke first leaves the narrower one on top
                                // and visible. Example: xmit 4 and recv 10 make larger true, so a
                                // 10-pixel stroke is drawn strong at p2, then a 4-pixel
                                // receive-coloured stroke strong at p1. A width of zero skips that
                                // stroke.
                                if (wide > 0)
                                {
                                    pen = new Pen(
                                       new LinearGradientBrush(wideFrom, wideTo, Color.FromArgb(opacity, xmitColor), Color.FromArgb(25, xmitColor)),
                                       wide
                                       );
                                    g.DrawLine(pen, wideFrom, wideTo);
                                }
                                if (narrow > 0)
                                {
                                    pen = new Pen(
                                       new LinearGradientBrush(wideTo, wideFrom, Color.FromArgb(opacity, recvColor), Color.FromArgb(25, recvColor)),
                                       narrow
                                       );
                                    g.DrawLine(pen, wideTo, wideFrom);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the bounding square for one node's pie and passes it to the base DrawPie with the
        /// node's transmit and receive totals. Ring nodes get a pieSize square centred on their
        /// ring point; the central node gets a square twice as wide, centred on the control's
        /// middle.
        /// </summary>
        private void DrawPie(int index, float nodeAngle, float pieSize, Graphics g)
        {
            Rectangle pie;
            if (index != Settings.Central)
            {
                PointF pt = ChartLocation(index, nodeAngle);
                pie = new Rectangle(
                        (int)(pt.X - pieSize / 2),
                        (int)(pt.Y - pieSize / 2),
                        (int)(pieSize),
                        (int)(pieSize)
                        );
            }
            else
            {
                pie = new Rectangle(
                        (int)(Width / 2 - pieSize),
                        (int)(Height / 2 - pieSize),
                        (int)(2 * pieSize),
                        (int)(2 * pieSize)
                        );
            }
            DrawPie(Series[index].Visible, Transmitted(index), Received(index), pie, g);
        }

        private void RadialChart_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Without settings only a black disc is painted, because every later step reads
            // Settings.
            if (Settings == null)
            {
                g.FillEllipse(new SolidBrush(Color.Black), 0, 0, Width - 1, Height - 1);
                return;
            }
            g.SmoothingMode = SmoothingMode.HighQuality;

            g.FillEllipse(new SolidBrush(Settings.BorderColor), 0, 0, Width - 1, Height - 1);
            // The central node is left out of the ring count. With no ring nodes, nodeAngle stays
            // 0 so nothing divides by zero.
            int nodeCount = Settings.Central == -1 ? Series.Count : Series.Count - 1;
            float nodeAngle = nodeCount == 0 ? 0f : 360f / nodeCount;
            // pieAngle is a pixel diameter. It is NodeSize unless the arc length each node gets at
            // radius (Width + Height)/4 - NodeSize is shorter, so a crowded ring shrinks its pies
            // instead of overlapping them. Example: 200x200, NodeSize 15, 60 nodes: 6 degrees is
            // 0.105 rad * 85, about 8.9 pixels. With 8 nodes the arc is about 66.8, so 15 is used.
            float pieAngle = (float)Math.Min(Settings.NodeSize, nodeAngle * Math.PI / 180
                                                * ((Width + Height) / 4f - Settings.NodeSize));

            for (int index = 0; index < Series.Count; index++)
            {
                if (index != Settings.Central)
                {
                    // Each ring node gets an arc in its series ForeColor, pieAngle + 2 wide,
                    // centred on the node's angle and spanning nodeAngle. Neighbouring arcs meet
                    // to form a coloured ring behind the pies.
                    g.DrawArc(new Pen(Series[index].ForeColor, pieAngle + 2),
                              pieAngle / 2 + 2,
                              pieAngle / 2 + 2,
                              Width - pieAngle - 4,
                              Height - pieAngle - 4,
                              Angle(index, nodeAngle) - nodeAngle / 2,
                              nodeAngle
                             );
                }
            }
            if (Settings.Central != -1)
            {
                // The central node is outlined by a 4-pixel circle in its ForeColor.
                g.DrawEllipse(new Pen(Series[Settings.Central].ForeColor, 4),
                             (int)((Width - 1) / 2 - pieAngle),
                             (int)((Height - 1) / 2 - pieAngle),
                             (int)(2 * pieAngle + 2),
                             (int)(2 * pieAngle + 2)
                            );
            }
            // The order matters: faint shadow lines, then normal lines, then pies over the line
            // ends, then the highlight over everything.
            if (Settings.ShowShadowed)
                DrawLines(25, true, nodeAngle, g);
            DrawLines(245, false, nodeAngle, g);
            for (int index = 0; index < Series.Count; index++)
                DrawPie(index, nodeAngle, pieAngle, g);

            if (Settings.ShowHighlight)
            {
                // For a PathGradientBrush, blend position 0 is the path boundary and 1 is its
                // center. This brush therefore paints HighlightColor at the chart's rim, fading to
                // transparent 20% of the way in.
                GraphicsPath gp1 = new GraphicsPath();
                gp1.AddEllipse(0, 0, Width, Height);
                PathGradientBrush pgb1 = new PathGradientBrush(gp1);
                ColorBlend cb1 = new ColorBlend(3);
                cb1.Colors[0] = Settings.HighlightColor;
                cb1.Positions[0] = 0f;
                cb1.Colors[1] = Color.FromArgb(0, Settings.HighlightColor);
                cb1.Positions[1] = 0.2f;
                cb1.Colors[2] = Color.FromArgb(0, Settings.HighlightColor);
                cb1.Positions[2] = 1f;
                pgb1.InterpolationColors = cb1;

                GraphicsPath gp2 = new GraphicsPath();
                // The second ellipse is shifted up and left by a seventh of the width and a fifth
                // of the height (integer division). Its blend stays transparent up to 75% of the
                // way to its center and reaches HighlightColor at the center. This gives a glare
                // spot above and left of the chart's middle.
                float gwx = -Width / 7;
                float gwy = -(Height / 5);
                gp2.AddEllipse(gwx, gwy, Width, Height);
                PathGradientBrush pgb2 = new PathGradientBrush(gp2);
                ColorBlend cb2 = new ColorBlend(3);
                cb2.Colors[0] = Color.FromArgb(0, Settings.HighlightColor);
                cb2.Positions[0] = 0f;
                cb2.Colors[1] = Color.FromArgb(0, 0, 0, 0);
                cb2.Positions[1] = 0.75f;
                cb2.Colors[2] = Settings.HighlightColor;
                cb2.Positions[2] = 1f;
                pgb2.InterpolationColors = cb2;

                g.FillEllipse(pgb1, 0, 0, Width, Height);
                g.FillEllipse(pgb2, 0, 0, Width, Height);
            }
        }
    }

    /// <summary>
    /// A class part of the interface for RadialChart.
    /// </summary>
    [Serializable]
    public class RadialChartSettings : RetoChartSettings, ICloneable, ISerializable
    {

        /// <summary>
        /// Defaults that apply when nothing is assigned or deserialized for a field.
        /// </summary>
        private Color highlightColor = Color.FromArgb(100, 200, 200, 195);
        private Color lowlightColor = Color.FromArgb(14, 14, 14);
        private Color hotSpotColor = Color.FromArgb(155, 255, 255, 255);
        private bool showHighlight = true;
        private Color centralReceiveColor = Color.RoyalBlue;
        private Color centralTransmitColor = Color.OrangeRed;
        /// <summary>
        /// The value -1 means there is no central node, and every central check in RadialChart
        /// compares against -1; any other value is a series index.
        /// </summary>
        private int central = -1;
        private bool centralOnly = false;

        [Description("Color of the specular highlight.")]
        public Color HighlightColor
        {
            get
            {
                return highlightColor;
            }
            set
            {
                highlightColor = value;
                this.Invalidate();
            }
        }
        [Description("Color of the specular lowlight.")]
        public Color LowlightColor
        {
            get
            {
                return lowlightColor;
            }
            set
            {
                lowlightColor = value;
                this.Invalidate();
            }
        }
        [Description("Color of the specular highlight hotspot.")]
        public Color HotSpotColor
        {
            get
            {
                return hotSpotColor;
            }
            set
            {
                // Only the RGB of the assigned colour is kept; alpha is forced to 155.
                hotSpotColor = Color.FromArgb(155, value.R, value.G, value.B);
                this.Invalidate();
            }
        }

        [Description("Display status of the specular highlightSettings.")]
        public bool ShowHighlight
        {
            get
            {
                return showHighlight;
            }
            set
            {
                showHighlight = value;
                this.Invalidate();
            }
        }

        [Description("Color for central node receiptSettings.")]
        public Color CentralReceiveColor
        {
            get { return centralReceiveColor; }
            set
            {
                centralReceiveColor = value;
                this.Invalidate();
            }
        }
        [Description("Color for central node transmissionSettings.")]
        public Color CentralTransmitColor
        {
            get { return centralTransmitColor; }
            set
            {
                centralTransmitColor = value;
                this.Invalidate();
            }
        }
        [Description("The graph point to place in the center of the chart.")]
        public int Central
        {
            get { return central; }
            set
            {
                central = value;
                this.Invalidate();
            }
        }

        [Description("Display only links to/from the central node.")]
        public bool CentralOnly
        {
            get { return centralOnly; }
            set
            {
                centralOnly = value;
                this.Invalidate();
            }
        }

        public RadialChartSettings()
        {
        }

        // The special constructor is used to deserialize values.
        protected RadialChartSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reset the property value using the GetValue method.
            SerializationInfoEnumerator e = info.GetEnumerator();

            // Fields of this class that are missing from the stored data keep their defaults
            // after deserialization.
            while (e.MoveNext())
            {
                // Entries are matched by name. Names the base constructor already handled, and
                // unknown names, fall through the switch. Values are cast directly, so an entry
                // stored as another type throws InvalidCastException.
                SerializationEntry entry = e.Current;
                switch (entry.Name)
                {
                    case "CentralReceiveColor":
                        CentralReceiveColor = (Color)entry.Value;
                        break;
                    case "CentralTransmitColor":
                        CentralTransmitColor = (Color)entry.Value;
                        break;
                    case "HighlightColor":
                        highlightColor = (Color)entry.Value;
                        break;
                    case "LowlightColor":
                        lowlightColor = (Color)entry.Value;
                        break;
                    case "HotSpotColor":
                        hotSpotColor = (Color)entry.Value;
                        break;
                    case "ShowHighlight":
                        showHighlight = (bool)entry.Value;
                        break;
                    case "Central":
                        central = (int)entry.Value;
                        break;
                    case "CentralOnly":
                        centralOnly = (bool)entry.Value;
                        break;
                }
            }
        }

        // Implement this method to serialize data. The method is called
        // on serialization.
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This hides the base method rather than overriding it. The class lists ISerializable
            // again, so the formatter calls this method, which writes the base values first.
            base.GetObjectData(info, context);
            // These keys must match the case labels in the deserialization constructor above, or a
            // round trip drops that value.
            info.AddValue("CentralTransmitColor", CentralTransmitColor);
            info.AddValue("CentralReceiveColor", CentralReceiveColor);
            info.AddValue("HighlightColor", highlightColor);
            info.AddValue("LowlightColor", lowlightColor);
            info.AddValue("HotSpotColor", hotSpotColor);
            info.AddValue("ShowHighlight", showHighlight);
            info.AddValue("Central", central);
            info.AddValue("CentralOnly", centralOnly);
        }

        public object Clone()
        {
            // Clone goes through Assign, so Owner is not copied and the clone starts detached from
            // any control.
            RadialChartSettings rcs = new RadialChartSettings();
            rcs.Assign(this);
            return rcs;
        }

        /// <summary>
        /// Copies the base values, then this class's fields directly without using the setters, so
        /// only the single Invalidate at the end asks for a redraw.
        /// </summary>
        public void Assign(RadialChartSettings from)
        {
            base.Assign(from);
            highlightColor = from.HighlightColor;
            lowlightColor = from.LowlightColor;
            hotSpotColor = from.HotSpotColor;
            showHighlight = from.ShowHighlight;
            centralReceiveColor = from.CentralReceiveColor;
            centralTransmitColor = from.CentralTransmitColor;
            central = from.Central;
            centralOnly = from.CentralOnly;
            this.Invalidate();
        }
    }
}
