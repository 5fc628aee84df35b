/*
 * Shows a scrolling timeline of hits, which are time intervals carrying a size, grouped into named
 * bands stacked down the control. A hit's width is its time span and its height its bandwidth
 * (size per second, optionally log2). Each band is at least as high as its largest hit, never less
 * than 1, and bands share the height in proportion. Add places a new hit beside the hits it
 * overlaps in time. Each paint recomputes the time window, drops expired hits, moves colliding
 * hits with FixCollision, then draws bands, hits and the time axis; a one-second timer repaints
 * while no hits arrive.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SyviNia.Library;

namespace SyviNia.Charts
{
    /// <summary>
    /// rect and bandwidth are recomputed by the chart on every paint and update. bandwidth is the
    /// band's height in bandwidth units and is at least 1. Bands sort by name.
    /// </summary>
    public class VisualBand : IComparable
    {
        public string Name;
        public Color Color;
        public VisualHits Hits;
        internal Rectangle rect;
        internal double bandwidth;

        public VisualBand()
        {
            Hits = new VisualHits();
        }

        /// <summary>
        /// Compares names with string.Compare, which is culture-sensitive and puts a null name
        /// before any other. VisualBands.Sort orders bands this way.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.Compare(Name, ((VisualBand)obj).Name);
        }
    }

    public class VisualBands : System.Collections.CollectionBase
    {
        public VisualBand this[int index]
        {
            get { return ((VisualBand)(List[index])); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the first band whose name is exactly equal, or null when none matches.
        /// </summary>
        public VisualBand ByName(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    return this[i];
                }
            }

            return null;
        }

        public int Add(VisualBand value)
        {
            return (List.Add(value));
        }

        /// <summary>
        /// Creates a band with an empty hit list. Names are not checked for duplicates, and ByName
        /// finds only the first of several equal names.
        /// </summary>
        public int Add(string name, Color color)
        {
            VisualBand vb = new VisualBand();
            vb.Name = name;
            vb.Color = color;
            return List.Add(vb);
        }

        public int IndexOf(VisualBand value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, VisualBand value)
        {
            List.Insert(index, value);
        }

        public void Remove(VisualBand value)
        {
            List.Remove(value);
        }

        public bool Contains(VisualBand value)
        {
            // If value is not of type VisualBand, this will return false.
            return (List.Contains(value));
        }

        protected override void OnValidate(object value)
        {
            // The check is for the exact type, so subclasses of VisualBand are refused.
            if (value.GetType() != typeof(VisualBand))
                throw new ArgumentException("value must be of type VisualBand.", "value");
        }

        public void Sort()
        {
            InnerList.Sort();
        }

        /// <summary>
        /// Searches the rectangles stored by the last paint, each widened by 2 pixels left and
        /// right and 1 pixel up and down so thin hits can be pointed at. Bands and hits are
        /// searched in list order and the first match wins. Returns null when no rectangle holds
        /// the point.
        /// </summary>
        public VisualHit HitHit(Point point)
        {
            for (int i = 0; i < Count; i++)
            {
                for (int j = 0; j < this[i].Hits.Count; j++)
                {
                    if(Rectangle.Inflate(this[i].Hits[j].rect, 2, 1).Contains(point))
                    {
                        return this[i].Hits[j];
                    }
                }
            }

            return null;
        }
    }

    public class VisualHit : IComparable
    {
        public string Band;
        public Color Color;
        public DateTime Start, End;
        public long Size;
        public string Hint;

        /// <summary>
        /// top and bandwidth are in bandwidth units, measured down from the band's top. rect is the
        /// pixel area from the last paint. noCollision marks a hit whose placement paint has
        /// already checked.
        /// </summary>
        internal double top;
        internal double bandwidth;
        internal Rectangle rect;
        internal bool noCollision;

        public class TopComparer : IComparer
        {
            /// <summary>
            /// Orders by top, and hits with equal top by bandwidth, narrowest first.
            /// </summary>
            public int Compare(object x, object y)
            {
                int c = Math.Sign(((VisualHit)x).top - ((VisualHit)y).top);

                if (c == 0)
                {
                    return Math.Sign(((VisualHit)x).bandwidth - ((VisualHit)y).bandwidth);
                }

                return c;
            }
        }

        public class StartComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // The tick difference is a long. Math.Sign turns it into -1, 0 or 1, so it never
                // has to fit an int.
                return Math.Sign(((VisualHit)x).Start.Ticks - ((VisualHit)y).Start.Ticks);
            }
        }

        public TimeSpan Span()
        {
            return End - Start;
        }

        public double Bandwidth()
        {
            // Size per whole second of the span: Ticks / 10,000,000 drops the fraction, and spans
            // under a second count as one. For example Size 5000 over 2.5 s divides by 2, giving
            // 2500.
            return (double)Size / Math.Max(1L, (Span().Ticks / 10000000L));
        }

        public double Bandwidth(bool Logarithmic)
        {
            if (Logarithmic)
            {
                // Base-2 logarithm, so doubling the rate adds 1, and rates below 1 give negative
                // values.
                return Math.Log(Bandwidth(), 2);
            }

            return Bandwidth();
        }

        public bool Overlaps(VisualHit hit)
        {
            // Intervals count as overlapping when the gap between them is at most one second, so
            // hits that follow each other closely share time. A hit always overlaps itself.
            return Start <= hit.End.AddSeconds(1) && End.AddSeconds(1) >= hit.Start;
        }

        public bool IntersectsWith(VisualHit hit)
        {
            // Adds vertical overlap of the ranges top to Bottom(). Ranges that only touch count as
            // intersecting.
            return (Overlaps(hit) && top <= hit.Bottom() && Bottom() >= hit.top);
        }

        internal double Bottom()
        {
            return top + bandwidth;
        }

        public int CompareTo(object obj)
        {
            // Orders by top only, with no tie-break, unlike TopComparer.
            return Math.Sign(top - ((VisualHit)obj).top);
        }
    }

    public class VisualHits : System.Collections.CollectionBase
    {
        public VisualHit this[int index]
        {
            get { return ((VisualHit)(List[index])); }
            set { List[index] = value; }
        }
        public int Add(VisualHit value)
        {
            return (List.Add(value));
        }
        public int IndexOf(VisualHit value)
        {
            return (List.IndexOf(value));
        }
        public void Insert(int index, VisualHit value)
        {
            List.Insert(index, value);
        }
        public void Remove(VisualHit value)
        {
            List.Remove(value);
        }
        public bool Contains(VisualHit value)
        {
            // If value is not of type VisualHit, this will return false.
            return (List.Contains(value));
        }
        protected override void OnValidate(Object value)
        {
            if (value.GetType() != typeof(VisualHit))
                throw new ArgumentException("value must be of type VisualHit.", "value");
        }

        /// <summary>
        /// The copy is shallow. Its inner list field refers to the same list as the original's, so
        /// changes made through either one show in both.
        /// </summary>
        public new VisualHits MemberwiseClone()
        {
            return (VisualHits)base.MemberwiseClone();
        }

        /// <summary>
        /// Uses VisualHit.CompareTo, ordering by top.
        /// </summary>
        public void Sort()
        {
            InnerList.Sort();
        }

        public void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }

        public VisualHits Overlaps(VisualHit hit)
        {
            // The result holds the same hit objects, including hit itself when present, in this
            // collection's order.
            VisualHits ret = new VisualHits();

            for (int i = 0; i < Count; i++)
            {
                if (hit.Overlaps(this[i]))
                {
                    ret.Add(this[i]);
                }
            }

            return ret;
        }

        public VisualHits Overlaps(int index)
        {
            // Returns null, not an empty collection, for an out-of-range index.
            if (Valid(index))
            {
                return Overlaps(this[index]);
            }
            else
            {
                return null;
            }
        }

        public bool Valid(int index)
        {
            return (index > -1 && index < Count);
        }

        public double PeakBandwidth()
        {
            return PeakBandwidth(false);
        }

        /// <summary>
        /// For each hit, sums the bandwidths of all hits running at its start, then of all hits
        /// running at its end, and keeps the largest sum. For example A over 0-10 s with bandwidth
        /// 3 and B over 5-15 s with bandwidth 2 give sums 3, 5, 5 and 2, so the result is 5. An
        /// empty collection gives 0, as does one where every sum is negative.
        /// </summary>
        public double PeakBandwidth(bool Logarithmic)
        {
            double maxbw = 0;

            for (int i = 0; i < Count; i++)
            {
                double left = 0, right = 0;

                for (int j = 0; j < Count; j++)
                {
                    if (this[j].Start <= this[i].Start && this[j].End >= this[i].Start)
                    {
                        left += this[j].Bandwidth(Logarithmic);
                    }
                }

                for (int j = 0; j < Count; j++)
                {
                    if (this[j].Start <= this[i].End && this[j].End >= this[i].End)
                    {
                        right += this[j].Bandwidth(Logarithmic);
                    }
                }

                maxbw = Math.Max(maxbw, left);
                maxbw = Math.Max(maxbw, right);
            }

            return maxbw;
        }
    }

    public class LiveChart : System.Windows.Forms.UserControl
    {
        private long totalSize = 0;
        /// <summary>
        /// start and end are recomputed from the hits on every paint and UpdateChart, so values set
        /// through Start and End last only until then.
        /// </summary>
        private DateTime start = DateTime.Now;
        private DateTime end = DateTime.Now;
        /// <summary>
        /// Width of the shown window unless Zoom is on and the hits span less. Hits ending before
        /// the window are removed only when the hits span more than this.
        /// </summary>
        private TimeSpan purgeWindow = TimeSpan.FromMinutes(10);
        private TimeSpan totalTimeSpan = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Set by each Add. Paint pushes the window end forward by the time since then, and the
        /// timer uses it to tell when hits have stopped.
        /// </summary>
        private DateTime lastHitReceived = DateTime.Now;
        private bool realTime = true;
        private VisualHit mouseOverHit = null;

        public DateTime Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        public DateTime End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }

        public TimeSpan PurgeWindow
        {
            get
            {
                return purgeWindow;
            }
            set
            {
                purgeWindow = value;
            }
        }

        public TimeSpan TotalTimeSpan
        {
            get
            {
                return totalTimeSpan;
            }
        }

        public long TotalSize
        {
            get
            {
                return totalSize;
            }
        }

        /// <summary>
        /// With Zoom on, the window fits the hits' own time span instead of always covering
        /// PurgeWindow, and an empty chart shows one second.
        /// </summary>
        private bool zoom = false;

        public bool Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                zoom = value;
            }
        }

        /// <summary>
        /// Add stores each hit's bandwidth using the value in force at that time, while painting
        /// takes hit heights from the current value.
        /// </summary>
        private bool logarithmic = false;

        public bool Logarithmic
        {
            get
            {
                return logarithmic;
            }
            set
            {
                logarithmic = value;
            }
        }

        public bool RealTime
        {
            get
            {
                return realTime;
            }
            set
            {
                realTime = value;
            }
        }

        /// <summary>
        /// Bands are drawn top to bottom in list order.
        /// </summary>
        public VisualBands Bands = new VisualBands();

        private TimeGraphAxis horizontalAxis;

        public LiveChart()
        {
            InitializeComponent();
            horizontalAxis = new TimeGraphAxis(this, AxisDirection.Horizontal);
            horizontalAxis.ShowGrid = true;
            horizontalAxis.ShowMinuteBars = true;
            horizontalAxis.ShowTicks = false;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        private IContainer components;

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
            components = new System.ComponentModel.Container();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            timer1 = new System.Windows.Forms.Timer(components);
            timer1.Enabled = true;
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            this.Name = "LiveChart";
            this.Click += new EventHandler(LiveChart_Click);
            this.Paint += new PaintEventHandler(LiveChart_Paint);
            this.MouseMove += new MouseEventHandler(LiveChart_MouseMove);
        }

        public int Add(string name, VisualHit hit)
        {
            // The name must belong to a band in Bands. Otherwise ByName returns null and the other
            // Add fails when it reads that band's Hits.
            return Add(Bands.ByName(name), hit);
        }

        public int Add(VisualBand band, VisualHit hit)
        {
            lastHitReceived = DateTime.Now;
            int i = band.Hits.Add(hit);
            // The overlap list includes the new hit itself, so Count is 1 when nothing else
            // overlaps it. The list is sorted before the new hit's top is set, and the hit's index
            // there picks its slot below.
            VisualHits overlaps = band.Hits.Overlaps(i);
            overlaps.Sort(new VisualHit.TopComparer());
            hit.bandwidth = hit.Bandwidth(logarithmic);
            // The band is at least as high as its hits, as paint makes it, so a band's first hit
            // or a hit above the band's height does not get a negative top.
            band.bandwidth = Math.Max(band.bandwidth, hit.bandwidth);

            // Find out in terms of what bandwidth we have to divide stuff.
            double barTotal = (overlaps.Count == 1) ? hit.bandwidth : overlaps.PeakBandwidth(logarithmic);

            // Adding is harmless since we are covering all hits that overlap with the new one.
            double barUnit = (band.bandwidth - barTotal) / (overlaps.Count + 1);

            // The free band height is split into Count + 1 equal gaps, and the hit is placed after
            // as many gaps as its sorted index plus one. For example a lone hit of bandwidth 4 in
            // a band 10 high gets barUnit (10 - 4) / 2 = 3 and top 3, centring it over 3 to 7.
            hit.top = barUnit * (overlaps.IndexOf(hit) + 1);
            return i;
        }

        public static Color MixColor(Color one, Color two, double ratio)
        {
            // Blends each RGB channel as ratio parts of one plus the rest of two, so ratio 1 gives
            // one and 0 gives two; red 200 and 0 at ratio 0.25 give 50. Alpha is not carried over,
            // so the result is opaque. A ratio outside 0 to 1 can push a channel past 0 to 255,
            // which Color.FromArgb rejects with an exception.
            return Color.FromArgb((int)(one.R * ratio + two.R * (1 - ratio)), (int)(one.G * ratio + two.G * (1 - ratio)), (int)(one.B * ratio + two.B * (1 - ratio)));
        }

        public VisualBand this[int index]
        {
            get
            {
                return Bands[index];
            }
            set
            {
                Bands[index] = value;
            }
        }

        /// <summary>
        /// Repeats the window, purge and band-height steps at the start of paint without drawing or
        /// moving colliding hits. This leaves TotalSize and the band heights current without a
        /// repaint.
        /// </summary>
        public void UpdateChart()
        {
            start = DateTime.MaxValue;
            end = DateTime.MinValue;

            for (int i = 0; i < Bands.Count; i++)
            {
                for (int j = 0; j < Bands[i].Hits.Count; j++)
                {
                    if (start > Bands[i].Hits[j].Start)
                    {
                        start = Bands[i].Hits[j].Start;
                    }

                    if (end < Bands[i].Hits[j].End)
                    {
                        end = Bands[i].Hits[j].End;
                    }
                }
            }

            // With no hits, the window ends now and spans one second with Zoom on, or PurgeWindow
            // otherwise.
            if (start == DateTime.MaxValue && end == DateTime.MinValue)
            {
                end = DateTime.Now;

                if (zoom)
                {
                    start = end.AddSeconds(-1);
                }
                else
                {
                    start = end - purgeWindow;
                }
            }

            // Pushing end forward by the time since the last hit keeps the window moving while no
            // hits arrive. Right after an Add, this adds almost nothing.
            end += (DateTime.Now - lastHitReceived);
            totalTimeSpan = end - start;
            bool overlong = totalTimeSpan > purgeWindow;

            // Unless the chart is zoomed and the hits fit, the window is exactly PurgeWindow wide
            // and ends at end. For example hits spanning 900 s, with the last hit 5 s ago and a
            // 600 s window, give a 905 s span, so start moves to end minus 600 s.
            if ((!zoom) || (overlong))
            {
                totalTimeSpan = purgeWindow;
                start = end - purgeWindow;
            }

            // Only hits lying wholly before the new start are removed. A hit that began earlier
            // but still runs into the window stays.
            if (overlong)
            {
                // Reverse loop so we can remove during loop and keep looping.
                for (int i = 0; i < Bands.Count; i++)
                {
                    for (int j = Bands[i].Hits.Count - 1; j >= 0; j--)
                    {
                        if (Bands[i].Hits[j].End < start)
                        {
                            Bands[i].Hits.RemoveAt(j);
                        }
                    }
                }
            }

            totalSize = 0;

            for (int i = 0; i < Bands.Count; i++)
            {
                // Band heights are rebuilt from the cached hit bandwidths, starting at 1, so any
                // growth FixCollision made in an earlier paint is dropped here.
                Bands[i].bandwidth = 1;

                for (int j = 0; j < Bands[i].Hits.Count; j++)
                {
                    totalSize += Bands[i].Hits[j].Size;
                    Bands[i].bandwidth = Math.Max(Bands[i].bandwidth, Bands[i].Hits[j].bandwidth);
                }
            }
        }

        private ToolTip toolTip1;

        private void LiveChart_Paint(object sender, PaintEventArgs e)
        {
            // The steps up to the band heights match UpdateChart. This copy also sums the band
            // heights into totalBandwidth, which scales every vertical pixel size below.
            start = DateTime.MaxValue;
            end = DateTime.MinValue;

            for (int i = 0; i < Bands.Count; i++)
            {
                for (int j = 0; j < Bands[i].Hits.Count; j++)
                {
                    if (start > Bands[i].Hits[j].Start)
                    {
                        start = Bands[i].Hits[j].Start;
                    }

                    if (end < Bands[i].Hits[j].End)
                    {
                        end = Bands[i].Hits[j].End;
                    }
                }
            }

            if (start == DateTime.MaxValue && end == DateTime.MinValue)
            {
                end = DateTime.Now;

                if (zoom)
                {
                    start = end.AddSeconds(-1);
                }
                else
                {
                    start = end - purgeWindow;
                }
            }

            end += (DateTime.Now - lastHitReceived);
            totalTimeSpan = end - start;
            bool overlong = totalTimeSpan > purgeWindow;

            if ((!zoom) || (overlong))
            {
                totalTimeSpan = purgeWindow;
                start = end - purgeWindow;
            }

            if (overlong)
            {
                // Reverse loop so we can remove during loop and keep looping.
                for (int i = 0; i < Bands.Count; i++)
                {
                    for (int j = Bands[i].Hits.Count - 1; j >= 0; j--)
                    {
                        if (Bands[i].Hits[j].End < start)
                        {
                            Bands[i].Hits.RemoveAt(j);
                        }
                    }
                }
            }

            double totalBandwidth = 0;
            totalSize = 0;

            for (int i = 0; i < Bands.Count; i++)
            {
                Bands[i].bandwidth = 1;

                for (int j = 0; j < Bands[i].Hits.Count; j++)
                {
                    totalSize += Bands[i].Hits[j].Size;
                    Bands[i].bandwidth = Math.Max(Bands[i].bandwidth, Bands[i].Hits[j].bandwidth);
                }

                totalBandwidth += Bands[i].bandwidth;
            }

            for (int i = 0; i < Bands.Count; i++)
            {
                VisualBand band = Bands[i];

                for (int j = 0; j < band.Hits.Count; j++)
                {
                    // Hits already marked noCollision are skipped. Only FixCollision on an
                    // overlapping hit clears the flag, so a settled hit is rechecked only after a
                    // neighbour moves.
                    if (!band.Hits[j].noCollision)
                    {
                        // A hit reaching below its band's height, or touching another hit in the
                        // same band that overlaps it in time, is moved. Otherwise it is marked as
                        // settled.
                        bool collision = (band.Hits[j].Bottom() > band.bandwidth);

                        if (!collision)
                        {
                            for (int k = 0; k < band.Hits.Count; k++)
                            {
                                if ((j != k) && band.Hits[j].IntersectsWith(band.Hits[k]))
                                {
                                    collision = true;
                                    break;
                                }
                            }
                        }

                        if (collision)
                        {
                            FixCollision(band, band.Hits[j]);
                        }
                        else
                        {
                            band.Hits[j].noCollision = true;
                        }
                    }
                }
            }

            SolidBrush brush = new SolidBrush(this.BackColor);
            Graphics g = e.Graphics;
            Font f = new Font("Arial", 8);
            float hourHeight = f.GetHeight();
            // The bottom strip, one line of the 8-point Arial font high, is kept for the time
            // axis.
            Rectangle chartZone = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width, this.ClientRectangle.Height - (int)hourHeight);

            // Clear background if empty
            if (Bands.Count == 0 || (Bands.Count == 1 && Bands[0].Hits.Count == 0))
            {
                brush.Color = BackColor;
                g.FillRectangle(brush, chartZone);
            }

            int ybase = this.ClientRectangle.Top;
            int gap = 1;

            for (int i = 0; i < Bands.Count; i++)
            {
                // Each band's height is its share of totalBandwidth, applied to the chart height
                // less one gap pixel between each pair of bands.
                Bands[i].rect = new Rectangle(this.ClientRectangle.Left, ybase, this.ClientRectangle.Width, (int)(((chartZone.Height - (Bands.Count - 1) * gap)) * Bands[i].bandwidth / totalBandwidth));
                brush.Color = Bands[i].Color;
                g.FillRectangle(brush, Bands[i].rect);

                if (Bands[i].Hits.Count > 0)
                {
                    // Only bands with hits move ybase down, so a band without hits is painted over
                    // by the next band at the same place.
                    ybase += ((int)(chartZone.Height * Bands[i].bandwidth  / totalBandwidth) + gap);
                }

                for (int j = 0; j < Bands[i].Hits.Count; j++)
                {
                    brush.Color = Bands[i].Hits[j].Color;
                    VisualHit hit = Bands[i].Hits[j];

                    // A hit that began before the window is drawn from the left edge to its end.
                    // Otherwise x is its start's share of the window and its width is its span's
                    // share, at least 2 pixels. With a 600-pixel width and a 600 s window, a 1 s
                    // hit starting 300 s in lands at x 300 and is widened from 1 to 2 pixels.
                    if (hit.Start < start)
                    {
                        hit.rect = new Rectangle(this.ClientRectangle.Left, 0, Math.Max(2, (int)(this.ClientRectangle.Width * (hit.End - start).Ticks * 1.0 / totalTimeSpan.Ticks)), 0);
                    }
                    else
                    {
                        hit.rect = new Rectangle(this.ClientRectangle.Left + (int)(this.ClientRectangle.Width * (hit.Start - start).Ticks * 1.0 / totalTimeSpan.Ticks), 0, Math.Max(2, (int)(this.ClientRectangle.Width * hit.Span().Ticks * 1.0 / totalTimeSpan.Ticks)), 0);
                    }

                    // Calculation of bandwidth factors in 1 gap for each band.
                    hit.rect.Y = Bands[i].rect.Top + (int)((chartZone.Height - (Bands.Count - 1) * gap) * hit.top / totalBandwidth);
                    // Height uses the current Logarithmic setting, not the cached bandwidth that
                    // placement used, and is at least 2 pixels.
                    hit.rect.Height = Math.Max(2, (int)((chartZone.Height - (Bands.Count - 1) * gap) * hit.Bandwidth(logarithmic) / totalBandwidth));
                    // Clipping to chartZone keeps hits out of the axis strip.
                    g.FillRectangle(brush, Rectangle.Intersect(chartZone, hit.rect));
                }
            }

            // The axis works in seconds since midnight of the window's start and end.
            horizontalAxis.Min = (float)((start).TimeOfDay.TotalSeconds);
            horizontalAxis.Max = (float)((end).TimeOfDay.TotalSeconds);
            horizontalAxis.Paint(g, new Rectangle(0, chartZone.Height, this.ClientRectangle.Width, this.ClientRectangle.Height - chartZone.Height), chartZone);
        }

        private void FixCollision(VisualBand band, VisualHit hit)
        {
            // Color.FromArgb with an alpha replaces the alpha rather than multiplying it, so
            // repeated moves never fade a hit below 64.
            hit.Color = Color.FromArgb(192, hit.Color);
            VisualHits overlaps = band.Hits.Overlaps(hit);
            overlaps.Remove(hit);

            // Hide collisions
            for (int i = 0; i < overlaps.Count; i++)
            {
                // Clearing the neighbours' flags makes the collision pass check them again.
                // Neighbours later in the band's list are checked in this same pass, and the rest
                // on the next paint.
                overlaps[i].noCollision = false;
            }

            // The other risky stuff
            overlaps.Sort(new VisualHit.TopComparer());

            if (overlaps.Count == 0)
            {
                // No hits? Center it!
                hit.top = (band.bandwidth - hit.bandwidth) / 2;
                return;
            }

            // Room above means the topmost neighbour starts lower than the hit's height. The hit
            // is then centred in that space, not put at the very top.
            if (overlaps[0].top > hit.bandwidth)
            {
                // There is room on top? Place it at the top!
                hit.top = (overlaps[0].top - hit.bandwidth) / 2;
                return;
            }

            // occupiedBandSpace is the lowest bottom among the neighbours, measured from the band
            // top.
            double occupiedBandSpace = 0;

            for (int i = 0; i < overlaps.Count; i++)
            {
                occupiedBandSpace = Math.Max(occupiedBandSpace, overlaps[i].Bottom());
            }

            // Example: a band 10 high, neighbours reaching down to 5 and a hit 3 high give top (5
            // + 10 - 3) / 2 = 6, centring the hit over 6 to 9.
            if ((band.bandwidth - occupiedBandSpace) > hit.bandwidth)
            {
                // There is room on the bottom? Place it at the bottom.
                // Consolidate so that bottom-placed items also are on top.
                hit.top = (occupiedBandSpace + band.bandwidth - hit.bandwidth) / 2;
                return;
            }

            bool placed = false;

            // Neighbours are sorted by top, so this tests each space between one neighbour's
            // bottom and the next neighbour's top. Overlapping neighbours give a negative gap,
            // which never fits.
            for (int i = 0; i < overlaps.Count - 1; i++)
            {
                double gap = (overlaps[i + 1].top - overlaps[i].Bottom());

                // There is room between two? Place it there!
                if (gap > (hit.bandwidth))
                {
                    hit.top = overlaps[i].Bottom() + (gap - hit.bandwidth) / 2;
                    placed = true;
                    break;
                }
            }

            // If we could not place it, fade the hit and place it with overlap.
            if (!placed)
            {
                // Example: a band 10 high with neighbours at tops 0 and 6, each 4 high, and a hit
                // 3 high. There is no room above, none below (occupied reaches 10), and the gap 6
                // - 4 = 2 is too small, so the hit goes to top 10 and the band grows to 13.
                hit.Color = Color.FromArgb(64, hit.Color);
                band.bandwidth = Math.Max(band.bandwidth, occupiedBandSpace + hit.bandwidth);
                hit.top = occupiedBandSpace;
            }
        }

        private void LiveChart_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Uses the rectangles from the last paint.
            VisualHit hit = Bands.HitHit(new Point(e.X, e.Y));

            // The tooltip changes only when the pointer moves to a different hit or off all hits.
            // Passing null clears it.
            if (hit != mouseOverHit)
            {
                if (hit == null)
                {
                    toolTip1.SetToolTip(this, null);
                }
                else
                {
                    toolTip1.SetToolTip(this, hit.Hint);
                }

                mouseOverHit = hit;
            }
        }

        private void LiveChart_Click(object sender, System.EventArgs e)
        {
        }

        private System.Windows.Forms.Timer timer1;

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Repaints once a second while RealTime is on and no hit has been added in the last
            // 900 ms, keeping the window moving after hits stop. Add itself does not invalidate.
            if (realTime && (DateTime.Now - lastHitReceived) > TimeSpan.FromMilliseconds(900))
            {
                this.Invalidate();
            }
        }
    }
}
