using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SyviNia.Library
{
	/// <summary>
	/// The series of one chart. Labels for values of series (columns) are produced through the
	/// FormatLabel event, so tables and axes show the same text.
	/// </summary>
	[Serializable]
	public class GraphSeriesCollection : CollectionBase
	{
		[NonSerialized]
		private object owner;

		public event FormatLabelEventHandler FormatLabel;

		public GraphSeriesCollection()
		{
		}

		/// <summary>
		/// The owner (usually the chart control) is repainted when series are added or removed.
		/// </summary>
		public GraphSeriesCollection(object owner)
		{
			this.owner = owner;
		}

		public GraphSeries this[int index]
		{
			get { return (GraphSeries)List[index]; }
			set { List[index] = value; }
		}

		public int Add(GraphSeries series)
		{
			return List.Add(series);
		}

		public int Add()
		{
			return Add(new GraphSeries());
		}

		/// <summary>
		/// Largest Y over all series; 0 when there are no points.
		/// </summary>
		public float MaxY()
		{
			float max = 0;
			bool first = true;
			foreach (GraphSeries series in List)
			{
				if (series.Count == 0)
				{
					continue;
				}
				float seriesMax = series.MaxY();
				if (first || seriesMax > max)
				{
					max = seriesMax;
					first = false;
				}
			}
			return max;
		}

		public float MaxSize()
		{
			float max = 0;
			foreach (GraphSeries series in List)
			{
				max = Math.Max(max, series.MaxSize());
			}
			return max;
		}

		/// <summary>
		/// The label for a value of the given series: the plain value unless a FormatLabel
		/// handler supplies other text.
		/// </summary>
		public string DoFormatLabel(int column, float value)
		{
			FormatLabelEventArgs e = new FormatLabelEventArgs(value, value.ToString(), column);
			if (FormatLabel != null)
			{
				FormatLabel(this, e);
			}
			return e.Label;
		}

		/// <summary>
		/// Gives each series its own colour, hues spread evenly round the colour wheel.
		/// </summary>
		public void Colorise()
		{
			for (int i = 0; i < Count; i++)
			{
				RGBHSL.HSL hsl = new RGBHSL.HSL();
				hsl.H = (double)i / Count;
				hsl.S = 0.8;
				hsl.L = 0.45;
				this[i].ForeColor = RGBHSL.HSL_to_RGB(hsl);
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			InvalidateOwner();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			InvalidateOwner();
		}

		protected override void OnClearComplete()
		{
			InvalidateOwner();
		}

		private void InvalidateOwner()
		{
			if (owner is Control)
			{
				((Control)owner).Invalidate();
			}
		}
	}
}
