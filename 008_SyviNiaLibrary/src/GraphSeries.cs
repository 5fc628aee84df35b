using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace SyviNia.Library
{
	/// <summary>
	/// One plotted series: a list of GraphPoints together with the style the charts draw it in.
	/// New points copy the series' ForeColor, BackColor, Size, Shape and ShowPoints when added.
	/// Only the points are XML-serialised (the list is a collection).
	/// </summary>
	[Serializable]
	public class GraphSeries : CollectionBase
	{
		private string text = "";
		private Color foreColor = Color.Black;
		private Color backColor = Color.White;
		private Color shadeFromColor = Color.LightBlue;
		private Color shadeToColor = Color.White;
		private Shape shape = Shape.Circle;
		private float size = 4.0f;
		private float lineWidth = 2.0f;
		private float smoothing = 0.5f;
		private DashStyle dashStyle = DashStyle.Solid;
		private bool visible = true;
		private bool showPoints = false;
		private bool showText = false;
		private bool showLine = true;
		private bool showAverage = false;
		private bool shadeUnder = true;
		private bool smooth = true;
		[NonSerialized]
		private object data;

		/// <summary>
		/// Set while a chart animates this series towards new values; other callers wait on it.
		/// </summary>
		[XmlIgnore]
		public volatile bool AmSmoothing;

		public GraphSeries()
		{
		}

		public GraphPoint this[int index]
		{
			get { return (GraphPoint)List[index]; }
			set { List[index] = value; }
		}

		#region Adding points
		public int Add(GraphPoint point)
		{
			return List.Add(point);
		}

		public int Add()
		{
			return Add(new GraphPoint(this));
		}

		public int Add(PointF location)
		{
			return Add(new GraphPoint(this, location));
		}

		public int Add(string text, PointF location)
		{
			GraphPoint point = new GraphPoint(this, location);
			point.Text = text;
			return Add(point);
		}

		/// <summary>
		/// A point at the origin, as the pie chart uses: only its size, colour and label count.
		/// </summary>
		public int Add(float size, Color color, string text)
		{
			return Add(size, color, text, new PointF(0F, 0F));
		}

		public int Add(float size, Color color, string text, PointF location)
		{
			GraphPoint point = new GraphPoint(this, location);
			point.Size = size;
			point.ForeColor = color;
			point.Text = text;
			return Add(point);
		}
		#endregion

		#region Statistics
		/// <summary>
		/// Largest Y of the points, or 0 for an empty series (so axes scale from zero).
		/// </summary>
		public float MaxY()
		{
			float max = 0;
			bool first = true;
			foreach (GraphPoint point in List)
			{
				if (first || point.Location.Y > max)
				{
					max = point.Location.Y;
					first = false;
				}
			}
			return max;
		}

		public float SumY()
		{
			float sum = 0;
			foreach (GraphPoint point in List)
			{
				sum += point.Location.Y;
			}
			return sum;
		}

		/// <summary>
		/// Mean Y of the points; an empty series gives 0.
		/// </summary>
		public float AverageY()
		{
			return Count == 0 ? 0 : SumY() / Count;
		}

		public float SumSize()
		{
			float sum = 0;
			foreach (GraphPoint point in List)
			{
				sum += point.Size;
			}
			return sum;
		}

		internal float MaxSize()
		{
			float max = 0;
			foreach (GraphPoint point in List)
			{
				if (point.Size > max)
				{
					max = point.Size;
				}
			}
			return max;
		}

		/// <summary>
		/// Smallest and largest X of the points (One = min, Two = max); (0, 0) when empty.
		/// </summary>
		public TwoFloats Extent()
		{
			if (Count == 0)
			{
				return new TwoFloats(0, 0);
			}
			float min = float.MaxValue;
			float max = float.MinValue;
			foreach (GraphPoint point in List)
			{
				min = Math.Min(min, point.Location.X);
				max = Math.Max(max, point.Location.X);
			}
			return new TwoFloats(min, max);
		}
		#endregion

		/// <summary>
		/// Orders the points by X.
		/// </summary>
		public void Sort()
		{
			InnerList.Sort();
		}

		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		/// <summary>
		/// Gives every point the colour the function returns for its index.
		/// </summary>
		public void Colorise(GraphColoriseDelegate colorise)
		{
			for (int i = 0; i < Count; i++)
			{
				Color color;
				colorise(out color, i, Count);
				this[i].ForeColor = color;
			}
		}

		#region Properties
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Color ShadeFromColor
		{
			get { return shadeFromColor; }
			set { shadeFromColor = value; }
		}

		public Color ShadeToColor
		{
			get { return shadeToColor; }
			set { shadeToColor = value; }
		}

		public Shape Shape
		{
			get { return shape; }
			set { shape = value; }
		}

		/// <summary>
		/// Marker size given to new points.
		/// </summary>
		public float Size
		{
			get { return size; }
			set { size = value; }
		}

		public float LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; }
		}

		/// <summary>
		/// Curve tension used when Smooth is set (0 draws straight segments).
		/// </summary>
		public float Smoothing
		{
			get { return smoothing; }
			set { smoothing = value; }
		}

		public DashStyle DashStyle
		{
			get { return dashStyle; }
			set { dashStyle = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public bool ShowPoints
		{
			get { return showPoints; }
			set { showPoints = value; }
		}

		public bool ShowText
		{
			get { return showText; }
			set { showText = value; }
		}

		public bool ShowLine
		{
			get { return showLine; }
			set { showLine = value; }
		}

		public bool ShowAverage
		{
			get { return showAverage; }
			set { showAverage = value; }
		}

		public bool ShadeUnder
		{
			get { return shadeUnder; }
			set { shadeUnder = value; }
		}

		public bool Smooth
		{
			get { return smooth; }
			set { smooth = value; }
		}

		/// <summary>
		/// Any caller data kept with the series, e.g. the member it plots.
		/// </summary>
		[XmlIgnore]
		public object Data
		{
			get { return data; }
			set { data = value; }
		}
		#endregion
	}
}
