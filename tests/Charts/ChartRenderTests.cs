using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SyviNia.Charts;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Charts
{
    public class ChartRenderTests
    {
        private static Bitmap Blank(int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
            }
            return bitmap;
        }

        private static bool Near(Color a, Color b)
        {
            return Math.Abs(a.R - b.R) < 40 && Math.Abs(a.G - b.G) < 40 && Math.Abs(a.B - b.B) < 40;
        }

        /// <summary>
        /// Paints the way the Analyzer does: a graphics on the bitmap clipped to its bounds.
        /// </summary>
        private static Graphics Clipped(Bitmap bitmap)
        {
            Graphics g = Graphics.FromImage(bitmap);
            GraphicsUnit unit = GraphicsUnit.Pixel;
            g.SetClip(bitmap.GetBounds(ref unit));
            return g;
        }

        [Fact]
        public void PieSlicesFollowTheValuesClockwiseFromThreeOClock()
        {
            GraphSeries series = new GraphSeries();
            series.Add(0, Color.Red, "big", new PointF(0, 60));
            series.Add(0, Color.Lime, "middle", new PointF(1, 30));
            series.Add(0, Color.Blue, "small", new PointF(2, 10));
            PieBitmap pie = new PieBitmap();
            pie.Series.Clear();
            pie.Series.Add(series);
            pie.UseY = true;
            pie.Bitmap = Blank(200, 200);
            using (Graphics g = Clipped(pie.Bitmap))
            {
                pie.Paint(g);
            }

            // The pie is 160 across, centred at (100,100). Red takes 0..216 degrees, green
            // 216..324, blue 324..360; screen y grows downwards.
            Func<double, Color> at = degrees => pie.Bitmap.GetPixel(
                (int)(100 + 40 * Math.Cos(degrees * Math.PI / 180)),
                (int)(100 + 40 * Math.Sin(degrees * Math.PI / 180)));
            Assert.True(Near(at(108), Color.Red), "largest slice at 108 degrees: " + at(108));
            Assert.True(Near(at(270), Color.Lime), "second slice straight up: " + at(270));
            Assert.True(Near(at(342), Color.Blue), "smallest slice at 342 degrees: " + at(342));
        }

        [Fact]
        public void PieReplacedByAShorterSeriesKeepsOnlyTheNewSlices()
        {
            PieChart pie = new PieChart();
            GraphSeries old = new GraphSeries();
            old.Add(30, Color.Red, "a");
            old.Add(20, Color.Lime, "b");
            old.Add(10, Color.Blue, "c");
            pie.Series.Clear();
            pie.Series.Add(old);
            GraphSeries shorter = new GraphSeries();
            shorter.Add(5, Color.Red, "a");
            shorter.Add(15, Color.Lime, "b");

            pie.ReplaceSeries(0, shorter);

            Assert.Equal(2, pie.Series[0].Count);
            Assert.Equal(5f, pie.Series[0][0].Size);
            Assert.Equal(15f, pie.Series[0][1].Size);
        }

        [Fact]
        public void PieReplacedWhileSizedByYShowsTheNewValuesTextsAndColours()
        {
            PieChart pie = new PieChart();
            pie.UseY = true;
            pie.Animated = false;
            GraphSeries old = new GraphSeries();
            old.Add(0, Color.Red, "old a", new PointF(0, 60));
            old.Add(0, Color.Lime, "old b", new PointF(1, 40));
            pie.Series.Clear();
            pie.Series.Add(old);
            GraphSeries next = new GraphSeries();
            next.Add(0, Color.Blue, "new a", new PointF(0, 10));
            next.Add(0, Color.Yellow, "new b", new PointF(1, 90));

            pie.ReplaceSeries(0, next);

            Assert.Equal(10f, pie.Series[0][0].Location.Y);
            Assert.Equal(90f, pie.Series[0][1].Location.Y);
            Assert.Equal("new b", pie.Series[0][1].Text);
            Assert.Equal(Color.Blue, pie.Series[0][0].ForeColor);
        }

        [Fact]
        public void LiveChartBandsSortByName()
        {
            VisualBands bands = new VisualBands();
            bands.Add("smtp", Color.Red);
            bands.Add("http", Color.Lime);
            bands.Add("ftp", Color.Blue);

            bands.Sort();

            Assert.Equal("ftp", bands[0].Name);
            Assert.Equal("http", bands[1].Name);
            Assert.Equal("smtp", bands[2].Name);
        }

        [Fact]
        public void LiveChartDrawsABandsFirstHitAtFullHeight()
        {
            LiveChart chart = new LiveChart();
            chart.Size = new Size(300, 200);
            chart.Bands.Add("http", Color.LightGray);
            VisualHit hit = new VisualHit();
            hit.Color = Color.Red;
            hit.Start = DateTime.Now.AddSeconds(-120);
            hit.End = DateTime.Now.AddSeconds(-60);
            hit.Size = 60000;

            chart.Add("http", hit);

            // The window ends at the hit's end, so its 60 s fill the right 30 of 300 pixels, and
            // as the band's only hit it fills the band's height.
            Bitmap bitmap = Blank(300, 200);
            chart.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 200));
            Assert.True(Near(bitmap.GetPixel(285, 10), Color.Red), "top of the hit: " + bitmap.GetPixel(285, 10));
            Assert.True(Near(bitmap.GetPixel(285, 150), Color.Red), "bottom of the hit: " + bitmap.GetPixel(285, 150));
        }

        [Fact]
        public void VerticalBarsRiseInProportionToTheirValues()
        {
            GraphSeries series = new GraphSeries();
            series.Add(0, Color.Red, "a", new PointF(0, 10));
            series.Add(0, Color.Lime, "b", new PointF(1, 50));
            series.Add(0, Color.Blue, "c", new PointF(2, 25));
            VerticalBarBitmap chart = new VerticalBarBitmap();
            chart.Series = series;
            chart.Bitmap = Blank(300, 200);
            using (Graphics g = Clipped(chart.Bitmap))
            {
                chart.Paint(g);
            }

            int[] heights = new int[3];
            Color[] colors = { Color.Red, Color.Lime, Color.Blue };
            for (int i = 0; i < 3; i++)
            {
                for (int x = 0; x < chart.Bitmap.Width; x++)
                {
                    int column = 0;
                    for (int y = 0; y < chart.Bitmap.Height; y++)
                    {
                        if (Near(chart.Bitmap.GetPixel(x, y), colors[i]))
                            column++;
                    }
                    heights[i] = Math.Max(heights[i], column);
                }
            }

            Assert.True(heights[1] > 100, "the tallest bar fills most of the height: " + heights[1]);
            Assert.InRange(heights[0] * 5, heights[1] - 10, heights[1] + 10);
            Assert.InRange(heights[2] * 2, heights[1] - 10, heights[1] + 10);
        }

        [Fact]
        public void SpyGraphDrawsTheLineHighestAtThePeak()
        {
            GraphSeries series = new GraphSeries();
            series.ForeColor = Color.Blue;
            series.ShowLine = true;
            series.Add(new PointF(0, 0));
            series.Add(new PointF(5, 100));
            series.Add(new PointF(10, 0));
            SpyGraphRender graph = new SpyGraphRender();
            graph.HorizontalAxis = new ContinuousGraphAxis(null, AxisDirection.Horizontal);
            graph.GraphAreaColor = Color.White;
            graph.Series.Add(series);
            Bitmap bitmap = Blank(300, 200);

            graph.Paint(bitmap);

            // The highest blue pixel of the line (not of the legend in the top-right corner)
            // lies over the middle point.
            int topX = -1, topY = int.MaxValue;
            for (int x = 0; x < 240; x++)
                for (int y = 20; y < bitmap.Height; y++)
                    if (Near(bitmap.GetPixel(x, y), Color.Blue) && y < topY)
                    {
                        topX = x;
                        topY = y;
                    }
            Assert.True(topX > 0, "the line is drawn");
            Assert.InRange(topX, 100, 200);
            Assert.True(topY < 60, "the peak is near the top: " + topY);
        }

        [Fact]
        public void SurfaceReplacedSeriesAnimateOnTheControlsThread()
        {
            using (Form form = new Form())
            {
                SurfaceChart chart = new SurfaceChart();
                chart.Size = new Size(100, 100);
                chart.Series.Add(new GraphSeries());
                chart.Series[0].Add(new PointF(0, 1));
                form.Controls.Add(chart);
                form.Show();
                Thread ui = Thread.CurrentThread;
                bool foreign = false;
                chart.Invalidated += (s, e) => foreign |= Thread.CurrentThread != ui;
                GraphSeriesCollection next = new GraphSeriesCollection();
                next.Add(new GraphSeries());
                next[0].Add(new PointF(0, 50));

                chart.ReplaceSeriesCollection(next, 100, 0, 50);

                // Pumps messages meanwhile, so a redraw asked from another thread can finish.
                DateTime limit = DateTime.Now.AddSeconds(10);
                while (chart.Max != 100 && DateTime.Now < limit)
                    Application.DoEvents();
                Assert.Equal(100f, chart.Max);
                Assert.Equal(50f, chart.Series[0][0].Location.Y);
                Assert.False(foreign, "the chart is redrawn from another thread");
            }
        }
    }
}
