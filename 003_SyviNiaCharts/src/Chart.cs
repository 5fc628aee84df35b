/*
 * Draws a horizontal bar chart of a GraphSeries onto a supplied Graphics and takes its layout from
 * the clip bounds. HorizontalBarBitmap does the work. It shortens long labels, lets the horizontal
 * axis take its scale from the series maximum and has both axes measure their extents. It then
 * paints the axes and one bar per series item. HorizontalBarChart is a control that clips to the
 * area inside its dock padding, hands its paint Graphics to a HorizontalBarBitmap and forwards
 * axis, series and label-format access to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SyviNia.Library;

namespace SyviNia.Charts
{
    public class HorizontalBarBitmap
    {
        private GraphSeries series = new GraphSeries();
        private ContinuousGraphAxis horizontalAxis;
        private NamedGraphAxis verticalAxis;

        public GraphSeries Series { get { return series; } set { series = value; } }
        public ContinuousGraphAxis HorizontalAxis { get { return horizontalAxis; } set { horizontalAxis = value; } }
        public NamedGraphAxis VerticalAxis { get { return verticalAxis; } set { verticalAxis = value; } }

        public Bitmap Bitmap = new Bitmap(1, 1);

        public HorizontalBarBitmap()
        {
            horizontalAxis = new ContinuousGraphAxis(this, AxisDirection.Horizontal);
            verticalAxis = new NamedGraphAxis(this, AxisDirection.Vertical);
        }

        public void Paint(System.Drawing.Graphics g)
        {
            if (g == null)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // Labels over 38 characters are cut to their first 34 plus "...", 37 in all. The
            // series items are changed in place, so the shortened text stays after painting.
            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i].Text.Length > 38)
                {
                    Series[i].Text = Series[i].Text.Substring(0, 34) + "...";
                }
            }

            int hgap = 0;

            if (verticalAxis.Font != null)
            {
                hgap += (int)Math.Round(g.MeasureString(verticalAxis.LongestLabel, verticalAxis.Font).Height);
            }

            // Bar widths below are divided by this value, so each bar is drawn as a fraction of
            // the largest item.
            horizontalAxis.Max = series.MaxY();
            int vgap = horizontalAxis.Extent(g, new Rectangle(0, 0, 0, 0));
            VerticalAxis.Series = series;
            // The vertical axis extent replaces the label-height estimate above and becomes the
            // left margin of the plot. vgap from the horizontal axis is the strip kept under it.
            hgap = VerticalAxis.Extent(g, new Rectangle(vgap, (int)g.ClipBounds.Top, (int)g.ClipBounds.Width - hgap, (int)g.ClipBounds.Height));

            Rectangle plot = new Rectangle(hgap, (int)g.ClipBounds.Top, (int)g.ClipBounds.Width - hgap, (int)g.ClipBounds.Height - vgap);
            verticalAxis.Paint(g, new Rectangle((int)g.ClipBounds.Left, plot.Top, hgap, plot.Height), plot);
            horizontalAxis.DetermineAngle((int)Math.Round(g.MeasureString(horizontalAxis.LongestLabel, horizontalAxis.Font).Width) + 5, plot.Height, hgap);
            horizontalAxis.Paint(g, new Rectangle(hgap, plot.Height, plot.Width, vgap), plot);

            if (series.Count > 0)
            {
                // Each item gets an equal slice of the plot height. For example a 201-pixel plot
                // with 4 items gives span 50 and bar centres at 25, 75, 125 and 175.
                int span = (plot.Height - 1) / series.Count;

                for (int i = 0; i < series.Count; i++)
                {
                    // Width is the value's share of the largest value across the plot width.
                    // Math.Sign keeps a positive value at least 1 pixel wide when its share rounds
                    // down to 0.
                    int w = Math.Max((int)(((series[i].Location.Y / horizontalAxis.Max) * (plot.Width - 1))), Math.Sign(series[i].Location.Y));
                    int h = span;
                    int y = i * span + span / 2;

                    // Bars are no taller than a tenth of the plot, so with few items they don't
                    // fill their slice. In the 201-pixel example h becomes 20.
                    if (h > plot.Height / 10)
                    {
                        h = plot.Height / 10;
                    }

                    // The 2-pixel offsets and h - 4 leave a margin around each bar. With h 20 and
                    // centre 25, the bar starts 17 pixels below the plot top and is 16 high.
                    Rectangle r = new Rectangle(plot.Left + 2, plot.Top + y - h / 2 + 2, w, h - 4);

                    // Zero or negative values, and slices under 5 pixels, give an empty rectangle
                    // and are skipped.
                    if (r.Width > 0 && r.Height > 0)
                    {
                        g.FillRectangle(new SolidBrush(series[i].ForeColor), r);
                    }
                }
            }
        }
    }

    public class HorizontalBarChart : UserControl
    {
        private System.ComponentModel.Container components;
        protected HorizontalBarBitmap hbb = new HorizontalBarBitmap();

        public HorizontalBarChart()
        {
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "HorizontalBarChart";
            this.SizeChanged += new EventHandler(HorizontalBarChart_SizeChanged);
            this.Paint += new PaintEventHandler(HorizontalBarChart_Paint);
        }

        public ContinuousGraphAxis HorizontalAxis { get { return hbb.HorizontalAxis; } }
        public GraphAxis VerticalAxis { get { return hbb.VerticalAxis; } }

        public GraphSeries Series { get { return hbb.Series; } set { hbb.Series = value; } }

        /// <summary>
        /// Handlers are attached to the inner bitmap's horizontal axis, so they format that axis's
        /// labels.
        /// </summary>
        public event FormatLabelEventHandler FormatLabel
        {
            add
            {
                hbb.HorizontalAxis.FormatLabel += value;
            }

            remove
            {
                hbb.HorizontalAxis.FormatLabel -= value;
            }
        }

        private void HorizontalBarChart_Paint(object sender, PaintEventArgs e)
        {
            // The clip is the client area less the dock padding. HorizontalBarBitmap.Paint reads
            // its whole layout from g.ClipBounds, so this clip sets the chart area.
            e.Graphics.SetClip(new Rectangle(this.DockPadding.Left, this.DockPadding.Top, this.Width - this.DockPadding.Left - this.DockPadding.Right, this.Height - this.DockPadding.Top - this.DockPadding.Bottom));
            hbb.Paint(e.Graphics);
        }

        private void HorizontalBarChart_SizeChanged(object sender, EventArgs e)
        {
            if (this.Size.Height > 0 && this.Size.Width > 0)
            {
                // A bitmap sized to the control replaces the old one only when both dimensions are
                // positive. The control is repainted in either case.
                hbb.Bitmap = new System.Drawing.Bitmap(this.Size.Width, this.Size.Height);
            }

            Invalidate();
        }
    }
}
