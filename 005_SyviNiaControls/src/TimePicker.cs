/*
 * Shows a horizontal bar from StartTime to EndTime, draws each range in Times on it, and lets the
 * user add a range by dragging with the left button or remove one by dragging with the right. The
 * mouse handlers fill the shared selection range and the adding and removing flags, and Paint
 * reads them to draw the pending selection in green or red. Times and x positions convert through
 * a 5-pixel margin on each side, and pointer positions snap down to quarter hours.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Controls
{
	public class TimePicker : UserControl
	{
		private bool adding;
		private bool removing;
		private TimeSpan startTime = new TimeSpan(0);
		private TimeSpan endTime = new TimeSpan(24, 0, 0);
		private TimeRangeCollection times = new TimeRangeCollection();
		private TimeRange selection = new TimeRange(new TimeSpan(0), new TimeSpan(0));

		public TimePicker()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		private void InitializeComponent()
		{
			this.Name = "TimePicker";
			this.Size = new System.Drawing.Size(400, 48);
			this.MouseUp += new MouseEventHandler(TimePicker_MouseUp);
			this.Paint += new PaintEventHandler(TimePicker_Paint);
			this.MouseMove += new MouseEventHandler(TimePicker_MouseMove);
			this.MouseDown += new MouseEventHandler(TimePicker_MouseDown);
		}
	
		public TimeSpan StartTime
		{
			get { return startTime; }
			set
			{
				startTime = value;
				this.Invalidate();
			}
		}

		public TimeSpan EndTime
		{
			get { return endTime; }
			set
			{
				endTime = value;
				this.Invalidate();
			}
		}

		public TimeRangeCollection Times
		{
			get { return times; }
			set
			{
				times = value;
				this.Invalidate();
			}
		}

		private void TimePicker_Paint(object sender, PaintEventArgs e)
		{
			int width = this.ClientRectangle.Width - 10;

			Graphics g = e.Graphics;
			float value = (float) (endTime - startTime).TotalHours;
			Brush brush = SystemBrushes.ControlDark;
			Font f = new Font("Arial", 8F);
			Pen p = new Pen(brush);

			EyeCandy.DrawSpecular(e.Graphics, new Rectangle(5, 15, width, ClientRectangle.Height - 16),
				SyviNia.Library.EyeCandy.Style.Rough);

			for (int i = 0; i < times.Count; i++)
			{
				EyeCandy.DrawSpecular(e.Graphics, new Rectangle((int)TimeToX(times[i].Lower), 15,
					(int)TimeToWidth(times[i].Upper - times[i].Lower) + 1, ClientRectangle.Height - 15),
					EyeCandy.AdjustDark(Color.Blue), EyeCandy.AdjustLight(Color.Blue));
			}

			if (adding || removing)
			{
				// Min and Max order the endpoints, so a drag toward earlier times draws the same
				// way as one toward later times.
				EyeCandy.DrawSpecular(e.Graphics, new Rectangle((int)TimeToX(selection.Min()), 15,
					(int)TimeToWidth(selection.Max() - selection.Min()) + 1, ClientRectangle.Height - 15),
					adding ? EyeCandy.AdjustDark(Color.Lime) : EyeCandy.AdjustDark(Color.Red),
					adding ? EyeCandy.AdjustLight(Color.Lime) : EyeCandy.AdjustLight(Color.Red));
			}

			g.DrawRectangle(p, 5, 15, width, ClientRectangle.Height - 16);

			// Draw steps & caps:
			for (int i = (int)Math.Ceiling(startTime.TotalHours); i <= endTime.TotalHours; i++)
			{
				// For a 0 to 24 hour span and a usable width of 390, hour 6 falls at x = 5 + 390 *
				// 6 / 24 = 102.5.
				float x = 5 + (float)((width) * (i - startTime.TotalHours) / value);

				g.DrawString(i.ToString(), f, SystemBrushes.ControlText,
					x - g.MeasureString(i.ToString(), f, this.ClientRectangle.Width).Width / 2, 0);

				g.DrawLine(p, x, 13, x, 15);
			}
		}

		private float TimeToX(TimeSpan time)
		{
			return TimeToWidth(time) + 5;
		}

		private float TimeToWidth(TimeSpan time)
		{
			// The arithmetic runs in long ticks, so the result truncates: with ClientWidth 400 and
			// a 24-hour span, 6 hours gives 390 * 6 / 24 = 97 rather than 97.5.
			return (this.ClientRectangle.Width - 10) * ((time - startTime).Ticks) / (endTime - startTime).Ticks;
		}

		private TimeSpan XToTimeSpan(float x)
		{
			// Maps x back to ticks and snaps down to 15 minutes: with ClientWidth 400 over 24
			// hours, x = 101 gives about 5 h 54 min, which is stored as 5:45.
			return new TimeSpan(Round((long)((x - 5) / ((ClientRectangle.Width - 10))
				* ((endTime - startTime).Ticks) + startTime.Ticks), TimeSpan.TicksPerMinute * 15));
		}

		private TimeSpan XToTimeSpan(float x, TimeSpan lower, TimeSpan upper)
		{
			return Max(lower, Min(upper, XToTimeSpan(x)));
		}

		public static long Round(long value, long precision)
		{
			if (precision == 0)
				return value;
			// Subtracting the remainder truncates toward zero, so a positive value with a positive
			// precision rounds down; a precision of 0 returns the value unchanged.
			return value - value % precision;
		}

		private static TimeSpan Min(TimeSpan val1, TimeSpan val2)
		{
			if (val1 < val2)
				return val1;
			return val2;
		}

		private static TimeSpan Max(TimeSpan val1, TimeSpan val2)
		{
			if (val1 > val2)
				return val1;
			return val2;
		}

		private void TimePicker_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				adding = true;
			if (e.Button == MouseButtons.Right)
				removing = true;
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
			{
				// Only the press sets Lower; Upper follows the pointer in MouseMove and MouseUp,
				// clamped to the span.
				selection.Lower = XToTimeSpan(e.X);
			}
			this.Invalidate();
		}

		private void TimePicker_MouseUp(object sender, MouseEventArgs e)
		{
			selection.Upper = XToTimeSpan(e.X, startTime, endTime);
			if(adding)
			{
				// A click without a drag leaves Lower equal to Upper, so nothing is added or
				// removed.
				if(selection.Lower != selection.Upper)
				{
					times.Add(selection);
				}
				adding = false;
			}
			else if(removing)
			{
				if(selection.Lower != selection.Upper)
				{
					times.Remove(selection);
				}
				removing = false;
			}
			this.Invalidate();
		}

		private void TimePicker_MouseMove(object sender, MouseEventArgs e)
		{
			selection.Upper = XToTimeSpan(e.X, startTime, endTime);
			// Upper is tracked on every move, but the control redraws only while a drag is in
			// progress.
			if (adding || removing)
				this.Invalidate();
		}
	}
}
