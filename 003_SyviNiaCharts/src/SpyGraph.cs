/*
 * A Windows Forms control that plots a collection of graph series against a horizontal time axis
 * and a vertical continuous axis, and animates changes to the point positions. Each paint renders
 * into an offscreen bitmap through SpyGraphRender, sized to the control minus its dock padding.
 * The morph and replace methods move existing points toward target values in small steps and call
 * Refresh after every step, so each frame is painted before the next step runs. ReplaceSeries
 * pumps messages until no other morph of the same series holds its AmSmoothing flag.
 * GraphRectangle measures the axis labels to find the plot area, and AxisLocation and
 * ScreenLocation use that area to convert between pixels and axis values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Library;

namespace SyviNia.Charts
{
	public class SpyGraph : System.Windows.Forms.UserControl
	{
		GraphSeriesCollection				series;
		ContinuousGraphAxis					horizontalAxis;
		ContinuousGraphAxis					verticalAxis;
		private System.Drawing.Color		graphAreaColor;
		private bool						animated;
		private bool						normalizeAnimation;
		private float						animationSpeed		= 1.0f;
		private bool						dontUpdate			= false;
		private bool						showSeriesLabels	= true;

		public SpyGraph()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Painting happens only in the paint message and is double-buffered, which together
			// with the offscreen bitmap in SpyGraph_Paint keeps the many Refresh frames of the
			// morph loops from flickering.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);

			series		= new GraphSeriesCollection(this);
			// The horizontal axis starts as a TimeGraphAxis and the vertical one as a plain
			// ContinuousGraphAxis; both are given this control.
			horizontalAxis = new TimeGraphAxis(this,AxisDirection.Horizontal);
			verticalAxis = new ContinuousGraphAxis(this,AxisDirection.Vertical);
			Text = "";
		}

		/// <summary>
		/// The 5-pixel dock padding set here is subtracted from the drawing area by GraphRectangle
		/// and SpyGraph_Paint.
		/// </summary>
		private void InitializeComponent() {
			DockPadding.All = 5;
			Name = "SpyGraph";
			Resize += new EventHandler(SpyGraph_Resize);
			Validating += new System.ComponentModel.CancelEventHandler(SpyGraph_Validating);
			Paint += new PaintEventHandler(SpyGraph_Paint);
		}
			
		public GraphSeriesCollection Series {
			get {
				return series;
			}
			set {
				series = value;
			}
		}

		public ContinuousGraphAxis HorizontalAxis
		{
			get
			{
				return horizontalAxis;
			}
			set
			{
				// Replacing an axis repaints at once, unlike the Series and GraphAreaColor
				// setters, which do not repaint.
				horizontalAxis = value;
				Refresh();
			}
		}

		public ContinuousGraphAxis VerticalAxis
		{
			get
			{
				return verticalAxis;
			}
			set
			{
				verticalAxis = value;
				Refresh();
			}
		}

		public bool ShowSeriesLabels {
			get {
				return showSeriesLabels;
			}
			set {
				showSeriesLabels = value;
				Refresh();
			}
		}

		public Color GraphAreaColor {
			get {
				return graphAreaColor;
			}
			set {
				graphAreaColor = value;
			}
		}

		/// <summary>
		/// With NormalizeAnimation on, this is the percentage of each point's total distance moved
		/// per frame in ReplaceSeries; otherwise it is a fixed step in axis units. It must be
		/// greater than zero for the animation loops to finish.
		/// </summary>
		[Category("Appearance")]
		[Description("Appearance.")]
		public float AnimationSpeed {
			get {
				return animationSpeed;
			}
			set {
				animationSpeed = value;
			}
		}
		
		[Category("Behavior")]
		[Description("Is the chart to be animated?")]
		public bool Animated {
			get {
				return animated;
			}
			set {
				animated = value;
			}
		}
		
		[Category("Behavior")]
		[Description("Causes the anim-morph to complete for all items at the same time.")]
		public bool NormalizeAnimation {
			get {
				return normalizeAnimation;
			}
			set {
				normalizeAnimation = value;
			}
		}
		
		/// <summary>
		/// dontUpdate is read only by SpyGraph_Validating, which cancels validation until endUpdate
		/// clears it; painting is not held back.
		/// </summary>
		public void BeginUpdate() {
			dontUpdate = true;
		}
		public void endUpdate() {
			dontUpdate = false;
		}

		/// <summary>
		/// Subscriptions go to the vertical axis object current at the time, so handlers stay with
		/// that object if VerticalAxis is later replaced.
		/// </summary>
		public event FormatLabelEventHandler FormatLabel {
			add {
				verticalAxis.FormatLabel += value;
			}
			remove {
				verticalAxis.FormatLabel -= value;
			}
		}

		/// <summary>
		/// Saves each visible series' Y values as targets, then puts the first series' points at
		/// the axis maximum, the last series' at the minimum and any others at the middle, and
		/// walks them back one axis unit per frame. Hidden series get empty lists and are skipped
		/// by both loops.
		/// </summary>
		public void MorphRedraw() {
			ArrayList[]	endValues = new ArrayList[Series.Count];
			ArrayList[]	matches = new ArrayList[Series.Count];
			bool		morphDone;

			for (int i=0; i<Series.Count; i++) {
				GraphSeries	graphSeries	= Series[i];
				ArrayList	vertices	= new ArrayList(graphSeries.Count);
				ArrayList	match		= new ArrayList(graphSeries.Count);
				endValues[i]	= vertices;
				matches[i]		= match;

				if (graphSeries.Visible) {
					foreach (GraphPoint graphPoint in graphSeries) {
						vertices.Add(graphPoint.Location.Y);
						if (i == 0)
							graphPoint.Location = new PointF(graphPoint.Location.X,VerticalAxis.Max);
						else if (i == Series.Count - 1)
							graphPoint.Location = new PointF(graphPoint.Location.X,VerticalAxis.Min);
						else
							graphPoint.Location = new PointF(graphPoint.Location.X,VerticalAxis.Min + (VerticalAxis.Max - VerticalAxis.Min) / 2);
						match.Add(false);
					}
				}
			}

			morphDone = false;
			while (!morphDone) {
				for (int i=0; i<endValues.Length; i++) {
					for (int j=0; j<endValues[i].Count; j++) {
						GraphPoint	point		= Series[i][j];
						// A point within one unit snaps onto its target; otherwise it moves one
						// unit toward it. Example: target 3.4 from 10 steps 9, 8, 7, 6, 5, 4, then
						// snaps to 3.4.
						if (Math.Abs(point.Location.Y - (float) endValues[i][j]) < 1)
							point.Location	= new PointF(point.Location.X,(float) endValues[i][j]);
						else if (point.Location.Y > (float) endValues[i][j])
							point.Location	= new PointF(point.Location.X,point.Location.Y - 1);
						else if (point.Location.Y < (float) endValues[i][j])
							point.Location = new PointF(point.Location.X,point.Location.Y + 1);
						if (point.Location.Y == (float) endValues[i][j])
							matches[i][j] = true;
					}
				}

				morphDone = true;
				for (int i=0; i<matches.Length; i++)
					for (int j=0; j<matches[i].Count; j++)
						if (!(bool) matches[i][j])
							morphDone = false;

				// Refresh paints synchronously, so the whole animation runs inside this call on
				// the UI thread.
				Refresh();
			}
		}

		/// <summary>
		/// Uses the middle of the range returned by Extent and the middle of the vertical axis as
		/// the point where added points appear. Example: extent 0 to 10 and axis 0 to 100 give (5,
		/// 50).
		/// </summary>
		public void ReplaceSeries(int seriesIndex, GraphSeries newSeries) {
			TwoFloats	range	= Series[seriesIndex].Extent();
			float		x		= (range.One + range.Two)/2; // center
			float		y		= (VerticalAxis.Min + VerticalAxis.Max)/2;
			ReplaceSeries(seriesIndex, newSeries, x, y);
		}

		public void ReplaceSeries(int seriesIndex, GraphSeries newSeries, float insertionX, float insertionY) {
			if (newSeries == null)
				return;

			// Wait until another morph animation is complete
			while (Series[seriesIndex].AmSmoothing) {
				// Pumping messages here lets the running morph of this series progress until it
				// clears AmSmoothing.
				Application.DoEvents();
			}

			GraphSeries		thisSeries		= Series[seriesIndex];
			thisSeries.AmSmoothing = true;
			// Keep the points on the graph sorted

			newSeries.Sort();
			
			// Increase or decrease number of points in this series
			lock (thisSeries) {
				// New points start at the insertion location and animate out from there toward
				// their targets.
				while (thisSeries.Count < newSeries.Count){
					thisSeries.Add(new PointF(insertionX,insertionY));
				}
				while (thisSeries.Count > newSeries.Count) {
					// Points are removed from the middle; shrinking from 5 to 3 removes index 2
					// twice, dropping the original third and fourth points.
					thisSeries.RemoveAt(thisSeries.Count / 2);
				}
			}

			bool		animMorphDone = false;
			// The total distance of each point is taken once before the loop, so normalized steps
			// stay the same size on every frame.
			bool[]		matches			= new bool[thisSeries.Count];
			float[]		deltaX			= new float[thisSeries.Count];
			float[]		deltaY			= new float[thisSeries.Count];

			for (int j=0; j<thisSeries.Count; j++) {
				matches[j]	= false;
				deltaX[j]	= Math.Abs(thisSeries[j].Location.X - newSeries[j].Location.X);
				deltaY[j]	= Math.Abs(thisSeries[j].Location.Y - newSeries[j].Location.Y);
			}

			while (!animMorphDone) {
				int	i=0;
				foreach (GraphPoint p in thisSeries) {
					if (i < newSeries.Count && i < deltaX.Length) {
						float	diffX		= p.Location.X - newSeries[i].Location.X;
						float	diffY		= p.Location.Y - newSeries[i].Location.Y;
						// Example: deltaY 40 and speed 5 give a step of 2, so every point finishes
						// in about 20 frames whatever its distance; without normalizing, every
						// point moves by the speed alone.
						float	tempDeltaX	= NormalizeAnimation ? deltaX[i] * AnimationSpeed/100 : AnimationSpeed ;
						float	tempDeltaY	= NormalizeAnimation ? deltaY[i] * AnimationSpeed/100 : AnimationSpeed ;

						// When the remaining distance is no larger than one step the coordinate
						// snaps to the target, so the exact equality checked below is reached;
						// Math.Sign makes the step point toward the target.
						p.Location = new PointF(Math.Abs(diffX) <= Math.Abs(tempDeltaX) ? newSeries[i].Location.X : p.Location.X - tempDeltaX * Math.Sign(diffX) , 
							Math.Abs(diffY) <= Math.Abs(tempDeltaY) ? newSeries[i].Location.Y : p.Location.Y - tempDeltaY  * Math.Sign(diffY));
						if (p.Location.Y == newSeries[i].Location.Y)
							if (p.Location.X == newSeries[i].Location.X)
								matches[i]	= true;
						i++;
					}
				}
				// The loop ends only when every point matches on both X and Y.
				animMorphDone	= true;
				for (int j=0; j<matches.Length; j++)
					if (!matches[j])
					{
						animMorphDone = false;
						break;
					};
				Refresh();
			}

			thisSeries.AmSmoothing = false;
		}

		/// <summary>
		/// Resizes the series the same way as ReplaceSeries but copies target locations directly
		/// with no animation. Invalidate queues a single repaint instead of painting at once.
		/// </summary>
		public void QuickReplaceSeries(int seriesIndex, GraphSeries newSeries) {
			if (newSeries == null)
				return;

			GraphSeries	thisSeries = Series[seriesIndex];
			thisSeries.AmSmoothing = true;
			newSeries.Sort();
			
			// Increase or decrease number of points in this series
			lock (thisSeries) {
				while (thisSeries.Count < newSeries.Count){
					thisSeries.Add();
				}
				while (thisSeries.Count > newSeries.Count) {
					thisSeries.RemoveAt(thisSeries.Count / 2);
				}
				for (int i=0; i<thisSeries.Count; i++) {
					thisSeries[i].Location = newSeries[i].Location;
				}
			}

			Invalidate();
			thisSeries.AmSmoothing = false;
		}

		/// <summary>
		/// Series are paired with newSeriesCollection by position, so the new collection needs at
		/// least as many series as Series has. The deltas kept here are signed totals, unlike the
		/// absolute ones in ReplaceSeries.
		/// </summary>
		public void ReplaceSeriesCollection(GraphSeriesCollection newSeriesCollection, float insertionPoint, float insertionHeight) {
			if (newSeriesCollection == null)
				return;

			ArrayList	deltaX		= new ArrayList(newSeriesCollection.Count);
			ArrayList	deltaY		= new ArrayList(newSeriesCollection.Count);

			// Properly size the places in the series
			int i=0;
			foreach (GraphSeries graphSeries in Series) {
				if (newSeriesCollection[i].Count > graphSeries.Count) {
					for (int k=graphSeries.Count; k<newSeriesCollection[i].Count; k++) {
						graphSeries.Add(new PointF(insertionPoint,insertionHeight));
					}
				}
				else {
					// Runs once for each surplus point, each time removing the current middle
					// point.
					if (newSeriesCollection[i].Count < graphSeries.Count)
						for (int k=graphSeries.Count-1; k>=newSeriesCollection[i].Count; k--) {
							graphSeries.RemoveAt(graphSeries.Count / 2);
						}
				}

				ArrayList	pointDeltaX = new ArrayList(graphSeries.Count);
				ArrayList	pointDeltaY = new ArrayList(graphSeries.Count);
				int			j=0;
				foreach (GraphPoint graphPoint in graphSeries) {
					pointDeltaX.Add(newSeriesCollection[i][j].Location.X - graphPoint.Location.X);
					pointDeltaY.Add(newSeriesCollection[i][j].Location.Y - graphPoint.Location.Y);
					j++;
				}

				deltaX.Add(pointDeltaX);
				deltaY.Add(pointDeltaY);
				i++;
			}

			// Each frame adds speed/100 of every point's total delta. Example: speed 25 runs
			// frames at 0, 25, 50 and 75, four quarters summing to the full delta; the pass below
			// then copies the exact targets either way.
			if (animated){
				for (float unit=0.0f;unit<100.0f;unit+=this.AnimationSpeed) {
					for (i=0;i<Series.Count;i++) {
						for (int j=0;j<Series[i].Count;j++){
							ArrayList	dX = (ArrayList) deltaX[i];
							ArrayList	dY = (ArrayList) deltaY[i];

							float		realDeltaX = (float) dX[j] * AnimationSpeed/100;
							float		realDeltaY = (float) dY[j] * AnimationSpeed/100;
							Series[i][j].Location		= new  PointF(Series[i][j].Location.X + realDeltaX,Series[i][j].Location.Y);
							Series[i][j].Location		= new  PointF(Series[i][j].Location.X,Series[i][j].Location.Y + realDeltaY);
						}
					}
					Refresh();
				}
			}
			i=0;
			foreach (GraphSeries graphSeries in Series) {
				int				j=0;
				foreach (GraphPoint graphPoint in graphSeries) {
					graphPoint.Location = new PointF(newSeriesCollection[i][j].Location.X,newSeriesCollection[i][j].Location.Y);
					j++;
				}
				i++;
				Invalidate();
			}
			foreach (GraphSeries graphSeries in Series)
				graphSeries.AmSmoothing = false;
		}

		/// <summary>
		/// The left margin is 5 pixels, plus the width and the height of the longest vertical
		/// label, plus 6; the bottom margin is 5, plus the height of the longest horizontal label,
		/// plus 6. A Graphics is created and measured on every call, including each call to
		/// AxisLocation and ScreenLocation.
		/// </summary>
		public Rectangle GraphRectangle() {
			Graphics	tempGraphics = Graphics.FromHwnd(Handle);

			int		labelWidth			= 5 + (int) Math.Round(tempGraphics.MeasureString(VerticalAxis.LongestLabel,Font).Width) + (int) Math.Round(tempGraphics.MeasureString(VerticalAxis.LongestLabel,Font).Height) + 6;
			int		labelHeight		= 5 + (int) Math.Round(tempGraphics.MeasureString(HorizontalAxis.LongestLabel,Font).Height) + 6;
			tempGraphics.Dispose();

			int		axisBottom		= Height - DockPadding.Bottom - labelHeight;
			int		axisLeft		= labelWidth;

			return new Rectangle(axisLeft,DockPadding.Top,Width-DockPadding.Right-axisLeft,axisBottom-DockPadding.Top);
		}

		public PointF AxisLocation(Point location) {
			Rectangle	rectangle		= GraphRectangle();
			// Pixel positions become fractions of the plot area; Y is flipped because screen Y
			// grows downward. Example: area left 50 and width 200 turn x = 150 into 0.5.
			float		floatingX		= (float) (location.X - rectangle.Left) / (float) rectangle.Width;
			float		floatingY		= 1 - (float) (location.Y - rectangle.Top) / (float) rectangle.Height;
			float		graphX			= HorizontalAxis.AxisValue(floatingX);
			float		graphY			= VerticalAxis.AxisValue(floatingY);

			return new PointF(graphX,graphY);
		}
		
		public Point ScreenLocation(PointF location) {
			Rectangle	graphRectangle = GraphRectangle();
			float		screenX	= HorizontalAxis.ScreenPosition(location.X);
			float		screenY	= VerticalAxis.ScreenPosition(location.Y);
			
			int			x	= (int) (graphRectangle.Left + screenX * graphRectangle.Width);
			// Fractions are measured up from the bottom edge, the inverse of AxisLocation.
			int			y	= (int) (graphRectangle.Bottom 	- screenY * graphRectangle.Height);
			return	new Point(x,y);
		}

		public void SpyGraph_Paint(object sender, PaintEventArgs e) {
			// A fresh bitmap sized to the padded area is created, filled by the renderer, drawn at
			// the padding offset and disposed on every paint.
			Bitmap bmp = new Bitmap(Width -(DockPadding.Left + DockPadding.Right),Height -(DockPadding.Top + DockPadding.Bottom));
			SpyGraphRender	render		= new SpyGraphRender(this);
			render.Paint(bmp);
			e.Graphics.DrawImage(bmp,DockPadding.Left,DockPadding.Top);
			bmp.Dispose();
		}
		
		private PointF GraphCoordsToControlCoords(GraphPoint gp, int verticalAxisPadding, int horizontalBottom, float height, float width) {
			// Builds a rectangle whose left edge is the axis padding and whose bottom is
			// horizontalBottom.
			return GraphCoordsToControlCoords(gp,new RectangleF(verticalAxisPadding,horizontalBottom - height,width,height));
		}
		/// <summary>
		/// Offsets the point by each axis minimum, takes the logarithm for logarithmic axes, scales
		/// the ScreenPosition fraction into the rectangle with Y flipped, then clamps to the
		/// rectangle. NaN goes to the left or top edge, and a log of zero gives negative infinity,
		/// which clamps to the left edge or the bottom.
		/// </summary>
		private PointF GraphCoordsToControlCoords(GraphPoint gp, RectangleF rect) {
			float	x	= gp.Location.X - HorizontalAxis.Min;
			float	y	= gp.Location.Y - VerticalAxis.Min;

			if (VerticalAxis is LogarithmicGraphAxis)
				y = (float) Math.Log(y,((LogarithmicGraphAxis) VerticalAxis).LogBase);

			if (HorizontalAxis is LogarithmicGraphAxis)
				x = (float) Math.Log(x,((LogarithmicGraphAxis) HorizontalAxis).LogBase);

			PointF	controlCoord		= new PointF(rect.Left + HorizontalAxis.ScreenPosition(x) * rect.Width, rect.Bottom - VerticalAxis.ScreenPosition(y) * rect.Height);

			// Enforce limits 
			if (controlCoord.X < rect.Left || float.IsNaN(controlCoord.X))
				controlCoord.X = rect.Left;
			if (controlCoord.X > rect.Right)
				controlCoord.X		= rect.Right;
			if (controlCoord.Y < rect.Top || float.IsNaN(controlCoord.Y))
				controlCoord.Y		= rect.Top;
			if (controlCoord.Y > rect.Bottom)
				controlCoord.Y		= rect.Bottom;

			return controlCoord;
		}
		
		/// <summary>
		/// Returns slope m and intercept b of the line through (x0, y0) and (x1, y1). Example: (0,
		/// 1) and (2, 5) give m = 2 and b = 1; equal x values make m infinite.
		/// </summary>
		public static TwoFloats ExplicitVector(float x1, float x0, float y1, float y0) {
			// y = (m)x + b
			float m = (y1 - y0) / (x1 - x0);
			float b = y1 - m * x1;
			return new TwoFloats(m,b);
		}

		/// <summary>
		/// Returns the line through (x, y) whose slope is the negative reciprocal of oldm. Example:
		/// oldm 2 gives m = -0.5.
		/// </summary>
		private TwoFloats Perp(float oldm, float x, float y) {
			float m = -1 / oldm;
			float b = y - m * x;
			return new TwoFloats(m,b);
		}

		private PointF DistanceAlongPerp(float m, float b, float distance) {
			// A structure is initially assumed to have the equation
			//
			//          y = (m)x + b
			//
			// The distance "distance" then corresponds to a cone of radius "distance"
			// starting at x,y and running through the inverse of the slope 1/m. The
			// angle at whose tan is 1/m, going from 0 to that angle (which is hypotenuse
			// for the cone) gives the x and y increments.
			double	theta = Math.Atan(1/m);
			// The result is an offset, not an absolute point. Example: m = 1 gives a 45° angle, so
			// distance √2 yields (1, 1).
			double	sinTheta = Math.Sin(theta) * distance;
			double	cosTheta = Math.Cos(theta) * distance;
			
			return new PointF((float) sinTheta, (float) cosTheta);
		}

		/// <summary>
		/// Repaints so the plot area is measured again at the new size.
		/// </summary>
		private void SpyGraph_Resize(object sender, EventArgs e) {
			Invalidate();
		}

		private void SpyGraph_MouseMove(object sender, MouseEventArgs e) {
		}

		private void SpyGraph_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			e.Cancel		= dontUpdate;
		}
	}
}
