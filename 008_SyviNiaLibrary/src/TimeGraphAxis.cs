using System;
using System.Collections.Generic;
using System.Drawing;

namespace SyviNia.Library
{
	/// <summary>
	/// Horizontal axis of time charts. After SetupXs the points sit at their Time, the axis spans
	/// them and each distinct time is a label. Without SetupXs, Min and Max are seconds
	/// of the day (the live chart) and the labels are clock times at a round interval.
	/// </summary>
	public class TimeGraphAxis : ContinuousGraphAxis
	{
		private static readonly int[] intervals = { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400 };

		private bool showMinuteBars;
		private bool overrideShowDateToTrue;
		private List<float> xs;
		private List<DateTime> times;

		public TimeGraphAxis(object owner, AxisDirection axisDirection) : base(owner, axisDirection)
		{
		}

		/// <summary>
		/// Draws a grid line at each whole minute when the minutes are at least 4 pixels apart.
		/// </summary>
		public bool ShowMinuteBars
		{
			get { return showMinuteBars; }
			set { showMinuteBars = value; InvalidateOwner(); }
		}

		/// <summary>
		/// Labels show the date even when all times fall on one day.
		/// </summary>
		public bool OverrideShowDateToTrue
		{
			get { return overrideShowDateToTrue; }
			set { overrideShowDateToTrue = value; }
		}

		/// <summary>
		/// Places every point by its Time: X becomes the seconds since the earliest Time of all
		/// the series (so a point whose X was never set, such as a trend line end, lands at its
		/// time). The distinct times become the labels, and Min and Max the first and last X.
		/// </summary>
		public void SetupXs(GraphSeriesCollection series)
		{
			DateTime first = DateTime.MaxValue;
			foreach (GraphSeries s in series)
			{
				foreach (GraphPoint point in s)
				{
					if (point.Time < first)
					{
						first = point.Time;
					}
				}
			}
			SortedList<float, DateTime> found = new SortedList<float, DateTime>();
			foreach (GraphSeries s in series)
			{
				foreach (GraphPoint point in s)
				{
					float x = (float)(point.Time - first).TotalSeconds;
					point.Location = new PointF(x, point.Location.Y);
					if (!found.ContainsKey(x))
					{
						found.Add(x, point.Time);
					}
				}
			}
			xs = new List<float>(found.Keys);
			times = new List<DateTime>(found.Values);
			if (xs.Count > 0)
			{
				Min = xs[0];
				Max = xs[xs.Count - 1];
			}
		}

		private bool ShowDate
		{
			get
			{
				if (overrideShowDateToTrue)
				{
					return true;
				}
				return times.Count > 0 && times[0].Date != times[times.Count - 1].Date;
			}
		}

		private bool ShowTime
		{
			get
			{
				foreach (DateTime time in times)
				{
					if (time.TimeOfDay != TimeSpan.Zero)
					{
						return true;
					}
				}
				return false;
			}
		}

		private string Label(int index)
		{
			DateTime time = times[index];
			if (ShowDate)
			{
				return ShowTime ? time.ToString("g") : time.ToString("d");
			}
			return time.ToString("t");
		}

		private static string ClockLabel(double seconds)
		{
			TimeSpan span = TimeSpan.FromSeconds(Math.Round(seconds));
			return span.Seconds == 0 ? string.Format("{0:00}:{1:00}", (int)span.TotalHours % 24, span.Minutes)
				: string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours % 24, span.Minutes, span.Seconds);
		}

		public override string LongestLabel
		{
			get
			{
				if (xs == null)
				{
					return ClockLabel(Max);
				}
				string longest = "";
				for (int i = 0; i < times.Count; i++)
				{
					string label = Label(i);
					if (label.Length > longest.Length)
					{
						longest = label;
					}
				}
				return longest;
			}
		}

		private float ToScreen(Rectangle axisRect, float value)
		{
			return axisRect.Left + (Max != Min ? (value - Min) / (Max - Min) : 0) * axisRect.Width;
		}

		public override void Paint(Graphics g, Rectangle axisRect, Rectangle chartRect)
		{
			using (Pen axisPen = new Pen(ForeColor, 2.0F))
			using (Pen gridPen = new Pen(GridColor, 1))
			using (SolidBrush brush = new SolidBrush(ForeColor))
			{
				g.DrawLine(axisPen, axisRect.Left, axisRect.Top, axisRect.Right, axisRect.Top);

				List<float> positions = new List<float>();
				List<string> labels = new List<string>();
				if (xs != null)
				{
					for (int i = 0; i < xs.Count; i++)
					{
						positions.Add(xs[i]);
						labels.Add(Label(i));
					}
				}
				else if (Max > Min)
				{
					if (showMinuteBars && ShowGrid && axisRect.Width / ((Max - Min) / 60f) >= 4)
					{
						for (double minute = Math.Ceiling(Min / 60) * 60; minute <= Max; minute += 60)
						{
							float x = ToScreen(axisRect, (float)minute);
							g.DrawLine(gridPen, x, chartRect.Top, x, chartRect.Bottom);
						}
					}
					float labelWidth = Font == null ? 40 : g.MeasureString("00:00:00", Font).Width + 10;
					int interval = intervals[intervals.Length - 1];
					foreach (int candidate in intervals)
					{
						if ((Max - Min) / candidate * labelWidth <= axisRect.Width)
						{
							interval = candidate;
							break;
						}
					}
					for (double value = Math.Ceiling(Min / interval) * interval; value <= Max; value += interval)
					{
						positions.Add((float)value);
						labels.Add(ClockLabel(value));
					}
				}

				// Labels that would overlap the previous drawn label are skipped.
				float lastRight = float.MinValue;
				for (int i = 0; i < positions.Count; i++)
				{
					float x = ToScreen(axisRect, positions[i]);
					if (ShowGrid && !showMinuteBars && x > chartRect.Left)
					{
						g.DrawLine(gridPen, x, axisRect.Top, x, chartRect.Top);
					}
					if (ShowTicks)
					{
						g.DrawLine(axisPen, x, axisRect.Top - 2, x, axisRect.Top + 2);
					}
					if (Font != null && ShowText)
					{
						SizeF size = g.MeasureString(labels[i], Font);
						float left = Math.Max(axisRect.Left, Math.Min(x - size.Width / 2, axisRect.Right - size.Width));
						if (left > lastRight)
						{
							g.DrawString(labels[i], Font, brush, left, axisRect.Top + 3);
							lastRight = left + size.Width;
						}
					}
				}
			}
		}
	}
}
