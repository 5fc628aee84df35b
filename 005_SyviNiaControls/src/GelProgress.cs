/*
 * Draws a progress bar control in which Value divided by Maximum gives the filled fraction.
 * Painting goes through the static DrawProgress, which other code can also call with its own
 * rectangle. In marquee mode a 200 ms timer moves a stage from 0 toward 1 in steps of 0.1 and
 * repaints, so a short block moves left to right and then starts again. Each property setter calls
 * Invalidate, so changes show at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Controls
{
    public partial class GelProgress : UserControl
    {
        Timer marqueeTimer;
        float marqueeStage = 0;
        public GelProgress()
        {
            InitializeComponent();

            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            this.Width = 120;
            this.Height = 17;
            marqueeTimer = new Timer();
            marqueeTimer.Interval = 200;
            marqueeTimer.Tick += new EventHandler(marqueeTimer_Tick);
        }

        void marqueeTimer_Tick(object sender, EventArgs e)
        {
            // Once the stage reaches 1 it wraps back to 0, which sends the block back to the left
            // edge.
            marqueeStage += 0.1f;
            if (marqueeStage >= 1)
                marqueeStage = 0;
            this.Invalidate();
        }

        bool marquee;
        public bool Marquee
        {
            set
            {
                // The stage is reset only when marquee was off, so turning it on starts the block
                // at the left, while setting it on again leaves the block where it is.
                if (!marquee)
                    marqueeStage = 0;
                marquee = value;
                marqueeTimer.Enabled = marquee;
                this.Invalidate();
            }
            get { return marquee; }
        }

        private int value = 0;
        [DefaultValue(0)]
        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                this.Invalidate();
            }
        }

        private int maximum = 100;
        [DefaultValue(100)]
        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// With Value 50 and Maximum 100 this gives 0.5; a Value above Maximum gives more than 1,
        /// which DrawProgress clamps to the full width.
        /// </summary>
        float Percent { get { return (float)value / (float)maximum; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            DrawProgress(e.Graphics, rect, Percent, marquee, marqueeStage);
        }

        public static void DrawProgress(Graphics g, Rectangle rect, float value)
        {
            // Marquee is off here, so the stage argument has no effect.
            DrawProgress(g, rect, value, false, 0.5f);
        }
        public static void DrawProgress(Graphics g, Rectangle rect, float value, bool marquee, float marqueeStage)
        {
            // The inner area starts one pixel in, so the fill stays inside the border drawn last.
            Rectangle inner = new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 1, rect.Height - 1);

            Rectangle progress;
            if (marquee)
            {
                // The block is 15% of the inner width but is cut off at the right edge: with an
                // inner width of 118 and a stage of 0.9, leftWidth is 106 and rightWidth is 12, so
                // the block is 12 wide instead of 17.
                int leftWidth = (int)Math.Min(inner.Width, inner.Width * marqueeStage);
                int rightWidth = inner.Width - leftWidth;
                int width = Math.Min((int)(inner.Width * 0.15f), rightWidth);
                progress = new Rectangle(inner.Left + leftWidth, inner.Top, width, inner.Height);
            }
            else
                progress = new Rectangle(inner.Left, inner.Top, (int)Math.Min(inner.Width, inner.Width * value), inner.Height);

            g.FillRectangle(new SolidBrush(SystemColors.Window), inner);
            g.FillRectangle(new SolidBrush(EyeCandy.UserColor), progress);
            g.DrawRectangle(new Pen(Colors.Edge), rect);
        }
    }
}
