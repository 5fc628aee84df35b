/*
 * Renders a line chart straight onto a caller-supplied Bitmap, without a control. Paint first
 * auto-scales the axes from the series data and prepares a time axis. It then measures axis labels
 * to size the axis strips, fills the plot area, and lets each axis paint itself. Each visible
 * series is drawn in up to four passes: markers and labels, shaded fill, line, and average line.
 * Last come the title and a stacked list of series names at the top right. Every data point is
 * placed by GraphCoordsToControlCoords, which maps values through the axes and clamps them into
 * the plot area.
 */
using System;
using System.Drawing;
using SyviNia.Library;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace SyviNia.Charts {
    /// <summary>
    /// Equivilant to SpyGraph but draws off a bitmap directly, intended for use in web services or other situations where the control is not desirable.
    /// Designed for minimum properties set and good randering defaults.
    /// </summary>
    public class SpyGraphRender {
        GraphSeriesCollection series;
        ContinuousGraphAxis horizontalAxis;
        ContinuousGraphAxis verticalAxis;
        Color graphAreaColor;
        Font font;
        Color foreColor;
        Color backColor;
        string text;        
        bool showSeriesLabels = true;
        
        public SpyGraphRender() {
            series = new GraphSeriesCollection();
            // The default horizontal axis is a TimeGraphAxis, so Paint's time-axis setup runs
            // unless HorizontalAxis is replaced.
            horizontalAxis = new TimeGraphAxis(null, AxisDirection.Horizontal);
            verticalAxis = new ContinuousGraphAxis(null, AxisDirection.Vertical);
            graphAreaColor = Color.Red;
            font = new Font("Tahoma", 8);
            foreColor = Color.Black;
            backColor = Color.White;
            text = "Title";
        }

        /// <summary>
        /// Takes each setting from the control; the series collection, axes and font are the very
        /// objects the control holds, so the autoscaling in Paint changes Min and Max on the
        /// control's axes too.
        /// </summary>
        public SpyGraphRender(SpyGraph control) {
            series = control.Series;
            horizontalAxis = control.HorizontalAxis;
            verticalAxis = control.VerticalAxis;
            graphAreaColor = control.GraphAreaColor;
            font = control.Font;
            backColor = control.BackColor;
            foreColor = control.ForeColor;
            text = control.Text;
            showSeriesLabels = control.ShowSeriesLabels;
        }

        public GraphSeriesCollection Series {
            get { return series; }
            set { series = value; }
        }
        public ContinuousGraphAxis HorizontalAxis {
            get { return horizontalAxis; }
            set { horizontalAxis = value; }
        }
        public ContinuousGraphAxis VerticalAxis {
            get { return verticalAxis; }
            set { verticalAxis = value; }
        }
        public bool ShowSeriesLabels {
            get { return showSeriesLabels; }
            set { showSeriesLabels = value; }
        }
        public Color GraphAreaColor {
            get { return graphAreaColor; }
            set { graphAreaColor = value; }
        }
        public Font Font {
            get { return font; }
            set { font = value; }
        }
        public Color ForeColor {
            get { return foreColor; }
            set { foreColor = value; }
        }
        public Color BackColor {
            get { return backColor; }
            set { backColor = value; }
        }
        public string Text {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// Handlers are attached to whichever axis object VerticalAxis holds at subscription time;
        /// assigning a new VerticalAxis later does not move them.
        /// </summary>
        public event FormatLabelEventHandler FormatLabel {
            add { verticalAxis.FormatLabel += value; }
            remove { verticalAxis.FormatLabel -= value; }
        }
        
        public void Paint(Bitmap bitmap) {
            // Draws directly into the bitmap's pixels; this Graphics is disposed at the end of
            // Paint.
            Graphics g = Graphics.FromImage(bitmap);
            int screenWidth = bitmap.Width;
            int screenHeight = bitmap.Height;

            // Vertical autoscale runs only when the first series has points; it pins Min to 0 and
            // takes Max from Series.MaxY().
            if (VerticalAxis.AutoScale && (Series.Count > 0) && (Series[0].Count > 0)) {
                    VerticalAxis.Min = 0;
                    VerticalAxis.Max = Series.MaxY();
            }

            // Horizontal autoscale only ever raises Max to the largest X seen; it never lowers Max
            // or touches Min, so a larger Max from an earlier call persists.
            if (HorizontalAxis.AutoScale) {
                foreach (GraphSeries s in Series) {
                    foreach (GraphPoint point in s) {
                        if (HorizontalAxis.Max < point.Location.X)
                            HorizontalAxis.Max = point.Location.X;
                    }
                }
            }

            // Runs before the label measurement below, so any change it makes to the axis labels
            // is included in the strip sizes.
            if (HorizontalAxis is TimeGraphAxis) {
                ((TimeGraphAxis)HorizontalAxis).SetupXs(Series);
                ((TimeGraphAxis)HorizontalAxis).OverrideShowDateToTrue = true;
            }

            //Draw
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;

            // Each strip starts as a 5px margin, and an axis with a null Font gets only that.
            // Example: a longest label measuring 30x13 gives a vertical strip of 5+30+13+6 = 54
            // and a horizontal strip of 5+13+6 = 24.
            int horizontalAxisHeight = 5;
            int verticalAxisWidth = 5;

            if (HorizontalAxis.Font != null)
                horizontalAxisHeight += (int)Math.Round(g.MeasureString(HorizontalAxis.LongestLabel, HorizontalAxis.Font).Height) + 6;
            if (VerticalAxis.Font != null)
                verticalAxisWidth += (int)Math.Round(g.MeasureString(VerticalAxis.LongestLabel, VerticalAxis.Font).Width)
                                    + (int)Math.Round(g.MeasureString(VerticalAxis.LongestLabel, VerticalAxis.Font).Height) + 6;

            int tmpGraphWidth = screenWidth - verticalAxisWidth;
            int tmpGraphHeight = screenHeight - horizontalAxisHeight;

            // The plot area sits right of the vertical strip and above the horizontal strip,
            // starting at y 0, so bottom below equals tmpGraphHeight.
            Rectangle graphArea = new Rectangle(verticalAxisWidth, 0, tmpGraphWidth, tmpGraphHeight);
            g.FillRectangle(new SolidBrush(graphAreaColor), graphArea);

            int bottom = screenHeight - horizontalAxisHeight;
            // The horizontal strip lies under the plot and the vertical strip to its left; both
            // calls also receive graphArea.
            HorizontalAxis.Paint(g, new Rectangle(verticalAxisWidth, bottom, screenWidth - verticalAxisWidth, screenHeight - bottom), graphArea);
            VerticalAxis.Paint(g, new Rectangle(0, 0, verticalAxisWidth, bottom), graphArea);

            int bitMapHeight = (int)Font.GetHeight();
            // previousGraphPoint carries over between series, so a series with no points starts
            // from the previous series' last point (the origin for the first series).
            PointF previousGraphPoint = new Point(0, 0);

            SolidBrush brush = new SolidBrush(HorizontalAxis.ForeColor);
            Pen pen = new Pen(ForeColor, 2);

            StringFormat sf = new StringFormat(StringFormat.GenericDefault);
            sf.Alignment = StringAlignment.Center;

            foreach (GraphSeries series in Series) {

                if (series.Count > 0)
                    previousGraphPoint = GraphCoordsToControlCoords(series[0], verticalAxisWidth, bottom, tmpGraphHeight, tmpGraphWidth);
                // Array layout: five lead-in slots, one slot per point, five tail slots. Example:
                // 3 points give 13 slots, with the points at 5–7 and the tail at 8–12. points
                // starts with three baseline copies and two copies of the first point, so the
                // filled shape drops to the bottom edge; tension starts with five copies of the
                // first point.
                PointF[] points = new PointF[series.Count + 10];
                PointF[] tension = new PointF[series.Count + 10];
                int n = 5;
                points[0] = new PointF(previousGraphPoint.X, bottom);
                points[1] = new PointF(previousGraphPoint.X, bottom);
                points[2] = new PointF(previousGraphPoint.X, bottom);
                points[3] = previousGraphPoint;
                points[4] = previousGraphPoint;

                tension[0] = previousGraphPoint;
                tension[1] = previousGraphPoint;
                tension[2] = previousGraphPoint;
                tension[3] = previousGraphPoint;
                tension[4] = previousGraphPoint;

                // For an invisible series the arrays are still built, but nothing is drawn.
                if (series.Visible) {
                    // Holds the series' monitor for all four passes; other code locking the same
                    // series object waits until drawing finishes.
                    lock (series) {
                        foreach (GraphPoint gp in series) { //Pass 1
                            PointF current = GraphCoordsToControlCoords(gp, verticalAxisWidth, bottom, tmpGraphHeight, tmpGraphWidth);
                            points[n] = current;
                            tension[n] = current;
                            previousGraphPoint = current;

                            // Draws the label as a vertical text column centred on the point and
                            // ending 2px above it. Example: font height 12, measured text 40
                            // (width2 41), point (100, 80) gives a rect at (93, 37), 14 wide and
                            // 41 tall.
                            if ((gp.Visible) && (series.ShowText) && (gp.TextFont != null)) {
                                sf.FormatFlags = StringFormatFlags.DirectionVertical;
                                brush.Color = gp.ForeColor;
                                bitMapHeight = (int)gp.TextFont.GetHeight();
                                int width2 = (int)g.MeasureString(gp.Text, gp.TextFont).Width + 1;
                                Rectangle textRect = new Rectangle((int)current.X - bitMapHeight / 2 - 1, (int)current.Y - width2 - 2, bitMapHeight + 2, width2);
                                g.DrawString(gp.Text, gp.TextFont, brush, textRect, sf);
                            }

                            // Markers are centred on the point; Shape.Square fills a square, and
                            // every other shape fills a circle.
                            if ((gp.Visible) && (series.ShowPoints)) {
                                float size = gp.Size;
                                Color color = gp.ForeColor;
                                brush.Color = color;
                                Shape shape = gp.Shape;
                                if (shape == Shape.Square) {
                                    g.FillRectangle(brush, current.X - size / 2, current.Y - size / 2, size, size);
                                }
                                else {
                                    g.FillEllipse(brush, current.X - size / 2, current.Y - size / 2, size, size);
                                }
                            }
                            n++;
                        } // Pass 1

                        //Pass 2
                        if (series.ShadeUnder) {
                            // After pass 1, n is the first tail slot.
                            points[n] = previousGraphPoint;
                            points[n + 1] = previousGraphPoint; // Copy the last point like for the initial 3
                            points[n + 2] = new PointF(previousGraphPoint.X, bottom);
                            points[n + 3] = new PointF(previousGraphPoint.X, bottom);
                            points[n + 4] = new PointF(previousGraphPoint.X, bottom);


                            // The gradient spans the full bitmap height to the right of the
                            // vertical strip, running from ShadeFromColor at the top to
                            // ShadeToColor at the bottom. A tension of 0 when Smooth is off gives
                            // straight segments.
                            LinearGradientBrush b = new LinearGradientBrush(new Rectangle(verticalAxisWidth, 0, screenWidth - verticalAxisWidth, screenHeight - 1), series.ShadeFromColor, series.ShadeToColor, LinearGradientMode.Vertical);
                            g.FillClosedCurve(b, points, FillMode.Winding, series.Smooth ? series.Smoothing : 0);
                        }

                        // Pass 3
                        if (series.ShowLine) {
                            // The tail repeats the last point, so every slot DrawLines or
                            // DrawCurve reads is filled.
                            tension[n] = previousGraphPoint;
                            tension[n + 1] = previousGraphPoint;
                            tension[n + 2] = previousGraphPoint;
                            tension[n + 3] = previousGraphPoint;
                            tension[n + 4] = previousGraphPoint;


                            // One pen is shared by all series; each pass sets colour, width and
                            // dash before drawing, so styles from an earlier series or pass do not
                            // carry over.
                            pen.Color = series.ForeColor;
                            pen.Width = series.LineWidth;
                            pen.DashStyle = series.DashStyle;
                            if (series.Smooth) {
                                g.DrawCurve(pen, tension, series.Smoothing);
                            }
                            else {
                                g.DrawLines(pen, tension);
                            }

                        }
                        // Pass 4
                        if (series.ShowAverage) {

                            pen.Color = series.ForeColor;
                            pen.Width = 2;
                            pen.DashStyle = DashStyle.Dash;
                            if (series.Count > 0) {
                                // Uses the same offset and log step as the points, but without
                                // clamping. The line spans from the plot's left edge to the
                                // bitmap's right edge. Example: ScreenPosition 0.5 with plot
                                // height 200 gives averageY 100.
                                float average = series.AverageY() - VerticalAxis.Min;
                                // On a logarithmic axis the average is taken into log space here,
                                // the same way the points are mapped.
                                if (VerticalAxis is LogarithmicGraphAxis)
                                    average = (float)Math.Log(average, ((LogarithmicGraphAxis)VerticalAxis).LogBase);
                                int averageY = bottom - (int)Math.Round(VerticalAxis.ScreenPosition(average) * tmpGraphHeight);
                                g.DrawLine(pen, new Point(verticalAxisWidth, averageY), new Point(screenWidth, averageY));
                            }
                        }
                    }
                }
            } //End of series loop

            brush.Color = ForeColor;
            sf.Alignment = StringAlignment.Center;
            // Cleared because the label pass left DirectionVertical set on the shared
            // StringFormat.
            sf.FormatFlags = 0;
            // The title is centred in a strip one font height tall across the top of the plot
            // area.
            g.DrawString(Text, Font, brush, new Rectangle(verticalAxisWidth, 0, screenWidth - verticalAxisWidth, (int)Math.Ceiling(Font.GetHeight())), sf);

            // Names are right-aligned at the top right, with row i at y = i * height + 2, where
            // height is that name's own measured height. If ShowSeriesLabels is false, the loop
            // body never runs.
            for (int i = 0; ShowSeriesLabels && i < Series.Count; i++) {
                GraphSeries s = Series[i];
                brush.Color = s.ForeColor;
                SizeF size = g.MeasureString(s.Text, Font);
                RectangleF rect = new RectangleF(screenWidth - size.Width, i * size.Height + 2, size.Width + 1, size.Height);
                g.DrawString(s.Text, Font, brush, rect);
            }
            g.Dispose();
        }

        /// <summary>
        /// Builds the plot rectangle from the left padding, with its top at horizontalBottom -
        /// height (0 for the values Paint passes).
        /// </summary>
        private PointF GraphCoordsToControlCoords(GraphPoint gp, int verticalAxisPadding, int horizontalBottom, float height, float width) {
            return GraphCoordsToControlCoords(gp, new RectangleF(verticalAxisPadding, horizontalBottom - height, width, height));
        }


        /// <summary>
        /// Subtracts each axis Min, takes the log for a LogarithmicGraphAxis, and scales
        /// ScreenPosition's result by the rect size; Y is measured up from the bottom. Example:
        /// left 54, width 200 and a horizontal ScreenPosition of 0.25 give x 104.
        /// </summary>
        private PointF GraphCoordsToControlCoords(GraphPoint gp, RectangleF rect) {

            float x = gp.Location.X - HorizontalAxis.Min;
            float y = gp.Location.Y - VerticalAxis.Min;

            if (VerticalAxis is LogarithmicGraphAxis) {
                y = (float)Math.Log(y, ((LogarithmicGraphAxis)VerticalAxis).LogBase);
            }
            if (HorizontalAxis is LogarithmicGraphAxis) {
                x = (float)Math.Log(x, ((LogarithmicGraphAxis)HorizontalAxis).LogBase);
            }

            PointF result = new PointF(rect.Left + HorizontalAxis.ScreenPosition(x) * rect.Width, rect.Bottom - VerticalAxis.ScreenPosition(y) * rect.Height);
            // The result is clamped into rect; a NaN coordinate snaps to the left or top edge.
            if ((result.X < rect.Left) || float.IsNaN(result.X))
                result.X = rect.Left;
            if (result.X > rect.Right)
                result.X = rect.Right;
            if ((result.Y < rect.Top) || float.IsNaN(result.Y))
                result.Y = rect.Top;
            if (result.Y > rect.Bottom)
                result.Y = rect.Bottom;
            return result;
        }
        #region Utility Methods
        /// <summary>
        /// Returns slope m and intercept c of the line through (x0, y0) and (x1, y1); note the
        /// argument order. Example: (0,1) and (2,5) give m = 4/2 = 2 and c = 5 - 2*2 = 1. Equal x
        /// values give an infinite or NaN slope, since float division does not throw.
        /// </summary>
        public static TwoFloats ExplicitVector(float x1, float x0, float y1, float y0) {
            float m = (y1 - y0) / (x1 - x0);
            float c = y1 - (m * x1);
            return new TwoFloats(m, c);
        }
        #endregion

    }
}
