/*
 * Computes and draws a linear chart axis running from min to max. It picks a rounded tick
 * interval, limits the tick count to ten, and paints labels, grid lines and tick marks along the X
 * or Y direction. Paint and DetermineAngle both call GetTickInterval and then CountTicks, and both
 * rewrite the shared tickInterval and max fields, so drawing moves max onto the last tick.
 * DetermineAngle sets the public Angle that Paint uses to rotate X labels, so it must run before
 * Paint for rotation to apply. FormatLabel handlers may replace label text that Sizing.ToSize
 * produces.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyviNia.Library
{
    public class ContinuousGraphAxis : GraphAxis
    {
        /// <summary>
        /// Rotation in degrees for X-axis labels; 0 draws them flat and centred under each tick.
        /// Only DetermineAngle or a caller changes it.
        /// </summary>
        public float Angle;
        private bool autoScale = true;
        /// <summary>
        /// When true, tick intervals are floored in CountTicks and, with a multiple of 1, rounded
        /// up in GetTickInterval.
        /// </summary>
        private bool isInteger = true;
        private float max;
        private float min;
        /// <summary>
        /// Scale unit that GetTickInterval divides the data by before rounding; a value of 0 is
        /// replaced with 1 there.
        /// </summary>
        private float multiple;
        /// <summary>
        /// Recomputed from max on every Paint and DetermineAngle, so a value set through
        /// TickInterval lasts only until the next of those calls.
        /// </summary>
        protected float tickInterval;

        public ContinuousGraphAxis(object owner, AxisDirection axisDirection) : base(owner, axisDirection)
        {
            this.min = 0;
            this.max = 0;

            this.tickInterval = 10;
        }

        public ContinuousGraphAxis() : this(null, AxisDirection.X)
        {
        }

        /// <summary>
        /// Setting Min above Max drags Max up to match, and the Max setter does the same in
        /// reverse, so min never exceeds max through these two setters.
        /// </summary>
        public float Min
        {
            get { return this.min; }
            set
            {
                this.min = value;
                if (this.max < this.min)
                {
                    this.max = this.min;
                }
            }
        }

        public float Max
        {
            get { return this.max; }
            set
            {
                this.max = value;
                if (this.min > this.max)
                {
                    this.min = this.max;
                }
            }
        }

        /// <summary>
        /// Hides the base member and assigns both bounds directly, without the ordering that the
        /// Min and Max setters enforce.
        /// </summary>
        public new TwoFloats AxisExtents
        {
            get { return new TwoFloats(this.min, this.max); }
            set
            {
                this.min = value.One;
                this.max = value.Two;
            }
        }

        public float Multiple
        {
            get { return this.multiple; }
            set { this.multiple = value; }
        }

        public float TickInterval
        {
            get { return this.tickInterval; }
            set { this.tickInterval = value; }
        }

        public bool AutoScale
        {
            get { return this.autoScale; }
            set { this.autoScale = value; }
        }

        public bool IsInteger
        {
            get { return this.isInteger; }
            set { this.isInteger = value; }
        }
        public event FormatLabelEventHandler FormatLabel;

        /// <summary>
        /// Divides by the span without subtracting min; for example, with min 0 and max 50,
        /// coordinate 25 gives 0.5. A zero span returns 0 instead of dividing by zero.
        /// </summary>
        public float ScreenPosition(float coordinate)
        {
            return this.max != this.min ? coordinate / (this.max - this.min) : 0;
        }

        /// <summary>
        /// Linear inverse mapping; with min 10 and max 50, position 0.25 gives 10 + 40 * 0.25 = 20.
        /// </summary>
        public virtual float AxisValue(float position)
        {
            return this.min + (this.max - this.min) * position;
        }

        public override string LongestLabel
        {
            get
            {
                // Formats max as the label assumed to be widest, then lets any FormatLabel handler
                // replace it.
                FormatLabelEventArgs e = new FormatLabelEventArgs(this.max, Sizing.ToSize(this.max).Trim());
                if (FormatLabel != null)
                {
                    FormatLabel(this, e);
                }
                return e.Label;
            }
        }

        /// <summary>
        /// Chooses a label rotation so neighbouring X labels of width textWidth do not collide
        /// across barWidth pixels. If the text fits within one tick pitch, Angle is left unchanged.
        /// </summary>
        public void DetermineAngle(int textWidth, int barWidth, int leftPoint)
        {
            int optimalTicks = 10;
            // Same interval and tick computation as Paint, which also moves max onto the last
            // tick.
            this.tickInterval = GetTickInterval(optimalTicks, this.max);
            optimalTicks = CountTicks(ref this.tickInterval, ref this.max);
            // Integer division, so pitch is in whole pixels; for example, 400 / 10 = 40.
            int pitch = barWidth / optimalTicks;
            if (textWidth > pitch)
            {
                float angleHeight = Font == null ? 0 : Font.GetHeight();
                // A label as tall as the pitch or taller can only avoid overlap when drawn
                // vertically.
                if (angleHeight >= pitch)
                {
                    Angle = 90;
                    return;
                }
                // Rotation at which the label height fits one pitch horizontally; with height 12
                // and pitch 24, asin(0.5) gives 30 degrees.
                Angle = (float) (Math.Asin(angleHeight / pitch) * 180 / Math.PI);
                if (leftPoint > 0)
                {
                    // The label box diagonal is how far the rotated label can reach to the left.
                    float widestPoint = Hypot(textWidth, angleHeight);
                    if (leftPoint + 0.66 * pitch < widestPoint)
                    {
                        // Raises the angle until the label's left reach stays within leftPoint
                        // plus two thirds of a pitch. It combines acos of that allowance over the
                        // diagonal with the label box's own diagonal angle, in degrees.
                        float altitude = (float) ((Math.Acos((leftPoint + 0.66 * pitch)/widestPoint) +
                                                   Math.Atan(angleHeight/textWidth))*180/Math.PI);
                        if (Angle < altitude)
                        {
                            Angle = altitude;
                        }
                    }
                }
                // Snaps near-45 angles to 45, and steep angles above 75 to vertical.
                if (Angle > 40 && Angle < 45)
                {
                    Angle = 45;
                }
                if (Angle > 75)
                {
                    Angle = 90;
                }
            }
        }

        /// <summary>
        /// X axis: 5 pixels, plus one text line height and 6 more when a font is set. Y axis: the
        /// longest label's width plus 5, plus a line height when ShowText is on. "Wy" measures a
        /// full ascender-to-descender height.
        /// </summary>
        public override int Extent(Graphics g, Rectangle rect)
        {
            if (AxisDirection == AxisDirection.X)
            {
                int extent = 5;
                if (Font != null)
                {
                    extent += (int)Math.Round(g.MeasureString("Wy", Font).Height) + 6;
                }
                return extent;
            }
            int extent1 = Font != null ? ((int)(Math.Round(g.MeasureString(LongestLabel, Font).Width))) + 5 : 5;
            if (Font != null && ShowText)
            {
                extent1 += ((int)g.MeasureString("Wy", Font).Height);
            }
            return extent1;
        }

        public void SetMultiple(double scale)
        {
            // Largest power of scale not above max; with scale 10 and max 2500, floor(log10 2500)
            // = 3, giving 1000. With max 0 the log is negative infinity and multiple becomes 0,
            // which GetTickInterval treats as 1.
            this.multiple = (float) Math.Pow(scale, Math.Floor(Math.Log(this.max, scale)));
        }

        /// <summary>
        /// Normalises maxData/numTicks into the 10–100 range and rounds it up to the next entry of
        /// intsX. It then rescales by powers of ten until the result lies between
        /// maxData/multiple/10 and maxData/multiple. Example: 73 over 10 ticks gives 7.3 / 0.1 =
        /// 73, rounded to 80, cut to 8, then ceiled to 8.
        /// </summary>
        protected float GetTickInterval(int numTicks, float maxData)
        {
            int[] intsX = {10, 20, 30, 40, 50, 60, 80, 100};
            // One tick or no data means a single interval covering the whole range.
            if (numTicks <= 1 || maxData == 0)
            {
                return maxData;
            }
            if (this.multiple == 0)
            {
                this.multiple = 1;
            }
            float tickInterval = (float) (maxData/numTicks/this.multiple/
                                          Math.Pow(10, Math.Floor(Math.Log10(maxData/numTicks) - 1)));
            // The positive-value guard stops this loop from spinning on zero or negative input.
            while (0 < tickInterval && tickInterval < 10)
            {
                tickInterval *= 10;
            }
            for (int index = 0; index <= intsX.GetUpperBound(0); index++)
            {
                if (tickInterval <= intsX[index])
                {
                    tickInterval = intsX[index];
                    while (tickInterval >= maxData/this.multiple)
                    {
                        tickInterval /= 10;
                    }
                    while (tickInterval < maxData/this.multiple/10d)
                    {
                        tickInterval *= 10;
                    }
                    if (this.isInteger && this.multiple == 1)
                    {
                        return (float) Math.Ceiling(tickInterval);
                    }
                    return tickInterval*this.multiple;
                }
            }
            // Reached only when the normalised value exceeds 100; the same rescaling applies
            // without rounding to the table.
            while (tickInterval >= maxData/this.multiple)
            {
                tickInterval /= 10;
            }
            while (tickInterval < maxData/this.multiple/10d)
            {
                tickInterval *= 10;
            }
            if (this.isInteger && this.multiple == 1)
            {
                return (float) Math.Ceiling(tickInterval);
            }
            return tickInterval*this.multiple;
        }

        /// <summary>
        /// Returns the tick count and rewrites both arguments: the interval is floored for integer
        /// axes, and max becomes interval * ticks. For example, 73 with interval 8 gives
        /// ceil(9.125) = 10 ticks and max 80.
        /// </summary>
        protected int CountTicks(ref float tickInterval, ref float maxData)
        {
            if (this.isInteger)
            {
                tickInterval = (float) Math.Floor(tickInterval);
            }
            // A zero or negative interval falls back to one tick of size 1, which also keeps the
            // divisions below from failing.
            if (tickInterval <= 0)
            {
                tickInterval = 1;
                return 1;
            }
            int ticks = (int) Math.Ceiling(maxData/tickInterval);
            // With the cap, max becomes interval * 10 even when that is below the data; for
            // example, 73 with interval 5 gives 50.
            if (ticks > 10)
            {
                ticks = 10;
            }
            maxData = tickInterval*ticks;
            return ticks;
        }

        private void DrawRotatedString(Graphics g, float X, float Y, float angle, string text)
        {
            Matrix rotate = new Matrix();
            // A negative angle turns the text counter-clockwise on screen, about its own start
            // point.
            rotate.RotateAt(-angle, new PointF(X, Y), MatrixOrder.Append);
            // The rotation replaces the current transform instead of being combined with it; the
            // saved transform is restored after drawing.
            Matrix store = g.Transform;
            g.Transform = rotate;
            g.DrawString(text, Font, new SolidBrush(ForeColor), X, Y);
            g.Transform = store;
        }

        private static float Hypot(float x, float y)
        {
            return (float) Math.Sqrt(x*x + y*y);
        }

        public override void Paint(Graphics g, Rectangle axisRect, Rectangle chartRect)
        {
            base.Paint(g, axisRect, chartRect);
            float height = Font == null ? 0 : Font.GetHeight();
            SolidBrush aBrush = new SolidBrush(ForeColor);
            Pen aPen = new Pen(GridColor, 1);
            // determine tick locations, labels, text
            if (AxisDirection == AxisDirection.X)
            {
                // horizontal axis (includes label)
                int optimalTicks = 10;
                // Runs the same interval and count computation as DetermineAngle, so max is
                // updated here as well.
                this.tickInterval = GetTickInterval(optimalTicks, this.max);
                optimalTicks = CountTicks(ref this.tickInterval, ref this.max);
                int pitch = axisRect.Width/optimalTicks;
                // Inclusive bound: draws ticks + 1 positions, from the left edge to the right
                // edge.
                for (int tick = 0; tick <= optimalTicks; tick++)
                {
                    float tickPoint = axisRect.Left + (axisRect.Width*tick)/optimalTicks;
                    if (ShowText && Font != null) // don't show labels if show text not true
                    {
                        FormatLabelEventArgs e = new FormatLabelEventArgs(tick*tickInterval,
                                                                          Sizing.ToSize(tick*tickInterval));
                        if (FormatLabel != null)
                        {
                            FormatLabel(this, e);
                        }
                        SizeF size = g.MeasureString(e.Label, Font);
                        RectangleF r = new RectangleF(tickPoint, axisRect.Top, size.Width, size.Height);
                        if (Angle > 0)
                        {
                            double angleR = (Angle/180f)*Math.PI;
                            // Places the start so that the rotated label's end lands half a pitch
                            // right of the tick, at the axis top.
                            float x = r.Left - size.Width*(float) Math.Cos(angleR) + pitch/2;
                            float y = axisRect.Top + size.Width*(float) Math.Sin(angleR);
                            DrawRotatedString(g, x, y, Angle, e.Label);
                        }
                        else
                        {
                            SolidBrush labelBrush = new SolidBrush(ForeColor);
                            StringFormat labelFormat = new StringFormat();
                            labelFormat.Alignment = StringAlignment.Center;
                            labelFormat.LineAlignment = StringAlignment.Near;
                            // Shifting left by half the width and centring inside the rectangle
                            // centres the label on the tick, one label height below the axis top.
                            float halfWidth = r.Width/2;
                            g.DrawString(e.Label, Font, labelBrush,
                                         new RectangleF(r.Left - halfWidth, r.Bottom, r.Width, r.Height), labelFormat);
                        }
                    }
                    if (ShowGrid) // don't show grid until tick 1
                    {
                        if (tick != 0) // don't do tick 0
                        {
                            // The pen is shared between grid lines and tick marks, so its width is
                            // reset before each use.
                            aPen.Width = 1;
                            g.DrawLine(aPen, new PointF(tickPoint, axisRect.Top),
                                       new PointF(tickPoint, chartRect.Top));
                        }
                    }
                    if (ShowTicks)
                    {
                        aPen.Width = 2;
                        g.DrawLine(aPen, new PointF(tickPoint, axisRect.Top - 2), new PointF(tickPoint, axisRect.Top + 2));
                    }
                }
            }
            else
            {
                // vertical axis (not including label)
                int defTicks = Font == null ? 10 : Math.Min((int)(axisRect.Height/height), 10);
                // Ticks are limited by how many font-height rows fit in the axis, up to 10, so
                // vertical labels do not overlap.
                this.tickInterval = GetTickInterval(defTicks, this.max);
                defTicks = CountTicks(ref this.tickInterval, ref this.max);
                if (defTicks > 0)
                {
                    for (int tick = 0; tick <= defTicks; tick++)
                    {
                        // Tick 0 sits at the bottom edge and the last tick at the top.
                        float tickPoint = axisRect.Bottom - (axisRect.Height*tick)/defTicks; // invert for screen coords
                        if (ShowText && Font != null) // don't show labels if show text not true
                        {
                            FormatLabelEventArgs e = new FormatLabelEventArgs(tick*tickInterval,
                                                                              Sizing.ToSize(tick*tickInterval));
                            if (FormatLabel != null)
                            {
                                FormatLabel(this, e);
                            }
                            float width = g.MeasureString(e.Label, Font).Width;
                            // Right-aligned 2 pixels left of the axis edge and vertically centred
                            // on the tick.
                            RectangleF rectangle = new RectangleF(axisRect.Right - 2 - width, tickPoint - height/2f, width,
                                                                  height);
                            if (tick == defTicks)
                            {
                                rectangle.Y = Math.Max(rectangle.Y, chartRect.Top);
                                // The top label is clamped to the chart top and drawn only when
                                // its bottom is less than one tick pitch, axisRect.Height /
                                // defTicks.
                                if (rectangle.Y + height < (axisRect.Height/defTicks))
                                {
                                    g.DrawString(e.Label, Font, aBrush, rectangle);
                                }
                            }
                            else
                            {
                                g.DrawString(e.Label, Font, aBrush, rectangle);
                            }
                        }
                        if (ShowGrid) // don't show grid until tick 1
                        {
                            if (tick != 0) // don't do tick 0
                            {
                                aPen.Width = 1;
                                g.DrawLine(aPen, new PointF(axisRect.Right, tickPoint),
                                           new PointF(chartRect.Right, tickPoint));
                            }
                        }
                        if (ShowTicks)
                        {
                            aPen.Width = 2;
                            g.DrawLine(aPen, new PointF(axisRect.Right - 2, tickPoint),
                                       new PointF(axisRect.Right + 2, tickPoint));
                        }
                    }
                }
            }
        }
    }
}
