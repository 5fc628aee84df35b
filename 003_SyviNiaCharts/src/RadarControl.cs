using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Charts
{
	/// <summary>
	/// RadarControl allows plotting of a single x,y point on each of 4 quadrant axes,
	///	plotted against a single pair of x,y exes.
	/// </summary>
	public class RadarControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Creates a new instance of RadarControl.
		/// </summary>
		public RadarControl()
		{
			// This creates timerFade, already enabled at 1000 ms. The defaults below write fields,
			// not properties, so the timer matches pulseInterval only because both are one second;
			// change them together.
			InitializeComponent();

			// Automatically erase background, double buffer, etc.
			this.SetStyle(ControlStyles.UserPaint |
			  ControlStyles.ResizeRedraw |
			  ControlStyles.SupportsTransparentBackColor |
			  ControlStyles.AllPaintingInWmPaint |
			  ControlStyles.DoubleBuffer,
			  true);

			// Initialise strings
			negativeHorizontalLabel = "";
			positiveHorizontalLabel = "";
			negativeVerticalLabel = "";
			positiveVerticalLabel = "";

			// Initialise axis scale
			verticalMax = 7F;
			verticalMin = 0F;
			horizontalMax = 7F;
			horizontalMin = 0F;

			majorTicks = 1;

			// Initialise colors
			gridColor = Color.DarkSeaGreen;
			// The region colour is taken once from the default grid colour at half alpha. Setting
			// GridColor later leaves RegionColor, and PulseColor below, unchanged.
			regionColor = Color.FromArgb(127, gridColor.R, gridColor.G, gridColor.B);
			hotSpotColor = Color.White;
			borderColor = Color.Black;
			highlightColor = Color.White;
			lowlightColor = Color.Black;

			// Highlight?
			showHighlight = true;

			// Internal region
			upperValue = 1;
			lowerValue = 1;
			leftValue = 1;
			rightValue = 1;

			// Data window
			purgeWindow = new TimeSpan(0, 0, 5, 0, 0);

			// Pulse
			pulseInterval = new TimeSpan(0, 0, 0, 1, 0);
			pulseSpeed = 0.25F;

			// Fade
			fadeDuration = new TimeSpan(0, 0, 0, 30, 0);

			// Radar
			radarTick = 0F;
			pulseColor = GridColor;
			pulseRadar = false;

			// Window
			useWindow = true;

			// Program data is only valid while running,
			//	so points are safe to modify
			painting = false;

			// Add series
			series = new GraphSeriesCollection(this);

			// There is one series per quadrant, in the order the paint routine reads them: 0
			// right/up, 1 left/up, 2 right/down, 3 left/down. The paint routine indexes all four,
			// so the collection must keep at least four. Each point's computed position is the
			// top-left corner of its ellipse, so the ellipse extends right and down by Size.
			Series.Add();
			Series.Add();
			Series.Add();
			Series.Add();

		}

		/// <summary>
		/// Disposes of the user control and its components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Properties

		/// <summary>
		/// Determines whether points should be removed after a timespan.
		/// </summary>
		[Category("Behavior")]
		[Description("Automatically remove points outside the time window.")]
		public bool UseWindow
		{
			get { return useWindow; }
			set { useWindow = value; }
		}

		/// <summary>
		/// Color of the radar pulse.
		/// </summary>
		[Category("Radar Pulse")]
		[Description("Color of the radar pulse.")]
		public Color PulseColor
		{
			get { return pulseColor; }
			set { pulseColor = value; }
		}

		/// <summary>
		/// Displays a pulsing radar from the center outwards.
		/// </summary>
		[Category("Radar Pulse")]
		[Description("Show the radar pulsing from the center outwards.")]
		public bool PulseRadar
		{
			get { return pulseRadar; }
			set { pulseRadar = value; }
		}


		/// <summary>
		/// Collection of all graphs to be drawen, one for each axis.
		/// </summary>
		[Category("Data")]
		[Description("Collection of graphs, one for each quadrant.")]
		public GraphSeriesCollection Series
		{
			get { return series; }
			set { series = value; }
		}

		/// <summary>
		/// Whether the control is currently painting.
		/// </summary>
		public bool Painting
		{
			get { return painting; }
		}

		/// <summary>
		/// Vertical axis label in the positive Y direction.
		/// </summary>
		[Category("Behaviour")]
		[Description("Axis label in positive Y direction.")]
		public string PositiveVerticalLabel
		{
			get { return positiveVerticalLabel; }
			set
			{
				positiveVerticalLabel = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Vertical axis label in the negative Y direction.
		/// </summary>
		[Category("Behaviour")]
		[Description("Axis label in negative Y direction.")]
		public string NegativeVerticalLabel
		{
			get { return negativeVerticalLabel; }
			set
			{
				negativeVerticalLabel = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Horizontal axis label in the positive X direction.
		/// </summary>
		[Category("Behaviour")]
		[Description("Axis label in positive X direction.")]
		public string PositiveHorizontalLabel
		{
			get { return positiveHorizontalLabel; }
			set
			{
				positiveHorizontalLabel = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Horizontal axis label in the negative X direction.
		/// </summary>
		[Category("Behaviour")]
		[Description("Axis label in negative X direction.")]
		public string NegativeHorizontalLabel
		{
			get { return negativeHorizontalLabel; }
			set
			{
				negativeHorizontalLabel = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Horizontal axis maximum value.
		/// </summary>
		[Category("Behaviour")]
		[Description("Maximum value in the x axis scale.")]
		public float HorizontalMax
		{
			get { return horizontalMax; }
			set
			{
				horizontalMax = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Horizontal axis minimum value.
		/// </summary>
		[Category("Behaviour")]
		[Description("Minimum value in the x axis scale.")]
		public float HorizontalMin
		{
			get { return horizontalMin; }
			set
			{
				horizontalMin = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Vertical axis maximum value.
		/// </summary>
		[Category("Behaviour")]
		[Description("Maximum value in the y axis scale.")]
		public float VerticalMax
		{
			get { return verticalMax; }
			set
			{
				verticalMax = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Vertical axis minimum value.
		/// </summary>
		[Category("Behaviour")]
		[Description("Maximum value in the y axis scale.")]
		public float VerticalMin
		{
			get { return verticalMin; }
			set
			{
				verticalMin = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Color of the grid drawn to aid with point identification.
		/// </summary>
		[Category("Appearance")]
		[Description("Color of the (square) radial grid.")]
		public Color GridColor
		{
			get { return gridColor; }
			set
			{
				gridColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Color of the internal region connecting the four
		/// axis points.
		/// </summary>
		[Category("Appearance")]
		[Description("Color of the internal region connecting the four axis points.")]
		public Color RegionColor
		{
			get { return regionColor; }
			set
			{
				regionColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Highlight color of the secular highlight.
		/// </summary>
		[Category("Appearance")]
		[Description("Color of the secular highlight.")]
		public Color HighlightColor
		{
			get { return highlightColor; }
			set
			{
				highlightColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Lowlight color of the secular highlight.
		/// </summary>
		[Category("Appearance")]
		[Description("Dark color of the secular highlight.")]
		public Color LowlightColor
		{
			get { return lowlightColor; }
			set
			{
				lowlightColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Border color.
		/// </summary>
		[Category("Appearance")]
		[Description("Color of the graph border.")]
		public Color BorderColor
		{
			get { return borderColor; }
			set
			{
				borderColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Color of the secular highlight hotspot.
		/// </summary>
		[Category("Appearance")]
		[Description("Color of the secular highlight 'hotspot'.")]
		public Color HotSpotColor
		{
			get { return hotSpotColor; }
			set
			{
				// Alpha is forced to 155, and the incoming colour's alpha is ignored. The
				// constructor's default writes the field directly, so it stays opaque.
				hotSpotColor = Color.FromArgb(155, value.R, value.G, value.B);
				this.Invalidate();
			}
		}

		/// <summary>
		/// Determines whether the secular highlight should be drawn.
		/// </summary>
		[Category("Appearance")]
		[Description("Show secular highlighting.")]
		public bool ShowHighlight
		{
			get { return showHighlight; }
			set
			{
				showHighlight = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Upper value of the internal graph region.
		/// </summary>
		/// <remarks>
		/// Values are arbitrary, and directly versus the graph scale.
		/// </remarks>
		[Category("Behaviour")]
		[Description("Upper Y axis value of the internal region.")]
		public float UpperValue
		{
			get { return upperValue; }
			set
			{
				upperValue = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Lower value of the internal graph region.
		/// </summary>
		/// <remarks>
		/// Values are arbitrary, and directly versus the graph scale.
		/// </remarks>
		[Category("Behaviour")]
		[Description("Lower Y axis value of the internal region.")]
		public float LowerValue
		{
			get { return lowerValue; }
			set
			{
				lowerValue = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Left value of the internal graph region.
		/// </summary>
		/// <remarks>
		/// Values are arbitrary, and directly versus the graph scale.
		/// </remarks>
		[Category("Behaviour")]
		[Description("Left X axis value of the internal region.")]
		public float LeftValue
		{
			get { return leftValue; }
			set
			{
				leftValue = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Right value of the internal graph region.
		/// </summary>
		/// <remarks>
		/// Values are arbitrary, and directly versus the graph scale.
		/// </remarks>
		[Category("Behaviour")]
		[Description("Right X axis value of the internal region.")]
		public float RightValue
		{
			get { return rightValue; }
			set
			{
				rightValue = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Interval of the radar pulse.
		/// </summary>
		[Category("Radar Pulse")]
		[Description("Interval of the radar pulse.")]
		public TimeSpan PulseInterval
		{
			get { return pulseInterval; }
			set
			{
				pulseInterval = value;
				// The per-tick fade step is derived from PulseInterval, so the timer must run at
				// this interval for FadeDuration to hold. Timer.Interval rejects values below 1
				// ms.
				timerFade.Interval = (int)Math.Round(value.TotalMilliseconds, 0);
			}
		}

		/// <summary>
		/// How quickly the radar pulses in m/units.
		/// </summary>
		[Category("Radar Pulse")]
		[Description("Distance the radar pulse moves on each repaint.")]
		public float PulseSpeed
		{
			get { return pulseSpeed; }
			set { pulseSpeed = value; }
		}

		/// <summary>
		/// How long before points should be removed.
		/// </summary>
		[Category("Behaviour")]
		[Description("Length of time before points should be removed.")]
		public TimeSpan PurgeWindow
		{
			get { return purgeWindow; }
			set { purgeWindow = value; }
		}

		/// <summary>
		/// How long it takes for a point to fade away and be removed.
		/// </summary>
		[Category("Behaviour")]
		[Description("Length of time for a point to fade and be purged.")]
		public TimeSpan FadeDuration
		{
			get { return fadeDuration; }
			set { fadeDuration = value; }
		}

		/// <summary>
		/// Number of grid lines to include.
		/// </summary>
		[Category("Appearance")]
		[Description("Number of grid lines to draw.")]
		public int MajorTicks
		{
			get { return majorTicks; }
			// MajorTicks is a divisor in RadarTick and in the paint routine, so keep it positive.
			// Changing it does not repaint.
			set { majorTicks = value; }
		}

		/// <summary>
		/// Number of tick.
		/// </summary>
		[Category("Radar Pulse")]
		[Description("")]
		public float RadarTick
		{
			get { return radarTick; }
			set
			{
				// Restart the radar once it has reached the edge.
				if (radarTick >= (VerticalMax / MajorTicks))
				{
					// The test reads the stored tick, not the incoming value. The tick may
					// therefore reach VerticalMax / MajorTicks once, and the next assignment
					// resets it to 0 whatever its value. With the defaults (7 / 1, speed 0.25),
					// the pulse takes 28 ticks to reach 7 and is reset on the 29th.
					radarTick = 0;
					return;
				}
				radarTick = value;
			}
		}

		#endregion

		/// <summary>
		/// Adds points to a specified graph.
		/// </summary>
		/// <param name="axisIndex">Index of series to add to.</param>
		/// <param name="newPoints">A collection of new GraphPoints.</param>
		/// <remarks>You can use the <see cref="ChartLocation"/>
		/// method to translate a mouse click into a graph point.</remarks>
		public void AddPoints(int axisIndex, GraphSeries newPoints) 
		{
			while (painting) ;

			// The flag keeps Series from changing while the paint routine enumerates it. Both
			// sides spin on it, so every exit from the paint routine must clear it, or the next
			// paint or AddPoints never returns. Only indexes 0–3 are drawn.
			painting = true;

			foreach(GraphPoint p in newPoints) 
			{
				Series[axisIndex].Add(p);
			}

			painting = false;
		}

		/// <summary>
		/// Translate a graphics location to a point on the radar.
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		public PointF ChartLocation(Point location) 
		{
			// New point
			PointF result = new PointF();
			// The modulo folds each half onto 0..Width/2 (or 0..Height/2). The result is scaled,
			// then shifted by the max for the left and upper halves, and Y is negated so that up
			// is positive. With the defaults on a 200×200 control, (150, 50) gives (3.5, 3.5) and
			// (50, 150) gives (-3.5, -3.5). A width or height below 2 makes the modulo divide by
			// zero.
			Point mapped = new Point();

			// Translate to point inside a quadrant
			mapped.X = location.X % (Width/2);
			mapped.Y = location.Y % (Height/2);

			// Translate into chart scale
			result.X = HorizontalMin + ((HorizontalMax - HorizontalMin) * ((float)mapped.X / ((float)Width/2F)));
			result.Y = -1F * (VerticalMin + ((VerticalMax - VerticalMin) * ((float)mapped.Y / ((float)Height/2F))));

			// Determine true point
			if(location.X < (this.Width/2)) result.X = (-1F * HorizontalMax) + result.X;
			if(location.Y < (this.Height/2)) result.Y = VerticalMax + result.Y;

			return result;
		}

		/// <summary>
		/// Translates a graph point to a point on methe control.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="direction"></param>
		/// <returns></returns>
		private int getQuadrantPos(float val, Direction direction)
		{
			// Negative values are clamped to 0, so a point never crosses into the neighbouring
			// quadrant. Values above the max are not clamped and land outside the control.
			// Direction only chooses which side of the centre the offset goes. With the defaults
			// and Height 200, 3.5 Up gives 100 - 50 = 50, and 3.5 Down gives 150.
			if(val < 0) val = 0;

			float result = 0F;

			if(direction == Direction.Up || direction == Direction.Down) 
			{
				// Determine point on graph and onscreen
				int halfH = this.Height/2;
				float vScale = Math.Abs(VerticalMax) + Math.Abs(VerticalMin);
				float offScale = ((val-VerticalMin)/vScale) * (float)halfH;

				// Assign the appropriate point
				if(direction == Direction.Up)
					result = halfH - offScale;
				else
					result = halfH + offScale;
			}
			else
			{
				// Determine point on graph and onscreen
				int halfW = this.Width/2;
				float hScale = Math.Abs(HorizontalMax) + Math.Abs(HorizontalMin);
				float offScale = ((val-HorizontalMin)/hScale) * (float)halfW;

				// Assign the appropriate point
				if(direction == Direction.Left)
					result = halfW - offScale;
				else
					result = halfW + offScale;
			}

			return (int)Math.Round(result, 0);
		}

		/// <summary>
		/// Range control's paint routine. Redraws the control, quadrant grid,
		/// and all point series.
		/// </summary>
		private void RadarControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Wait until ready
			while (Painting) ;

			// We are now painting, points are safe to modify
			painting = true;
			try
			{

			// Grab graphics
			Graphics g = e.Graphics;

			// Create a path for our outer pattern
			System.Drawing.Drawing2D.GraphicsPath outerPath = new System.Drawing.Drawing2D.GraphicsPath();
			outerPath.AddRectangle(new Rectangle(0, 0, Width, Height));
			
			// Create a path gradient brush based off this path
			System.Drawing.Drawing2D.PathGradientBrush outerBrush =
				new System.Drawing.Drawing2D.PathGradientBrush(outerPath);

			// Create a color blend object to define our
			// blending pattern
			System.Drawing.Drawing2D.ColorBlend outerBlend = new System.Drawing.Drawing2D.ColorBlend(3);

			// Define colors at different points
			//  -  Center color
			//  -  Middle color
			//  -  Outer color (edge)
			outerBlend.Colors[0] = Color.FromArgb(155, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			// For a PathGradientBrush, blend position 0 is the path boundary and 1.0 is its centre
			// point. This blend therefore gives alpha 155 at the control's edges, fading to
			// transparent 20% of the way in. The first position must be 0 and the last 1.0, or the
			// brush rejects the blend.
			outerBlend.Positions[0] = 0F;
			outerBlend.Colors[1] = Color.FromArgb(0, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			outerBlend.Positions[1] = 0.20F;
			outerBlend.Colors[2] = Color.FromArgb(0, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			outerBlend.Positions[2] = 1.0F;

			// Set the color versus position blending array
			outerBrush.InterpolationColors = outerBlend;

			// Create a path for our shading pattern
			System.Drawing.Drawing2D.GraphicsPath hotPath = new System.Drawing.Drawing2D.GraphicsPath();
		
			float radarX = -this.Width/7;
			float radarY = -(this.Height/5);

			hotPath.AddEllipse(radarX, radarY, this.Width, this.Height);
			
			// Create a path gradient brush based off this path
			System.Drawing.Drawing2D.PathGradientBrush hotBrush =
				new System.Drawing.Drawing2D.PathGradientBrush(hotPath);

			// Create a color blend object to define our
			// blending pattern
			System.Drawing.Drawing2D.ColorBlend hotBlend = new System.Drawing.Drawing2D.ColorBlend(3);

			// Define colors at different points
			//  -  Center color
			//  -  Middle color
			//  -  Outer color (edge)
			hotBlend.Colors[0] = Color.FromArgb(0, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			// This blend runs the same way as the outer one. It is transparent at the ellipse edge
			// and still transparent at 75%, then rises to alpha 125 at the ellipse centre. That
			// centre sits up and left of the control's centre, because the ellipse is shifted by a
			// seventh of the width and a fifth of the height.
			hotBlend.Positions[0] = 0F;
			hotBlend.Colors[1] = Color.FromArgb(0, 0, 0, 0);
			hotBlend.Positions[1] = 0.75F;
			hotBlend.Colors[2] = Color.FromArgb(125, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			hotBlend.Positions[2] = 1.0F;

			// Set the color versus position blending array
			hotBrush.InterpolationColors = hotBlend;

			// Calculate an appropriate quadrant size
			int quadrants = (int)Math.Round(((Math.Abs(VerticalMax) + Math.Abs(VerticalMin))/MajorTicks), 0);

			// Draw secular phosphorness pattern
			int phosphorX = this.Width/2/quadrants;	// quadrant width/height
			// With the defaults on a 200×200 control, quadrants is 7, so each ring step is 100 / 7
			// = 14 px each way (integer division). If the axis range is half of MajorTicks or
			// less, quadrants rounds to 0 and these divisions throw.
			int phosphorY = this.Height/2/quadrants;	

			// Draw center
			g.FillRectangle(new SolidBrush(GridColor), 
				this.Width/2-10, 
				this.Height/2-10,
				20, 
				20);

			// Draw a square every (x,y) units to form a cascaded border pattern
			// in the same color as the regional grid
			int phosphorOpacity = 255/quadrants;
			// The brush alpha is 255 / quadrants, which is 36 for 7. The full-size fill and the
			// loop's rings stack, so the shade deepens towards the centre. The loop stops at
			// quadrants - 2, so with 7 steps five inner rings are drawn.
			SolidBrush phosphorBrush = new SolidBrush(
				Color.FromArgb(phosphorOpacity, GridColor.R, GridColor.G, GridColor.B));

			g.FillRectangle(phosphorBrush, 
				0,
				0,
				this.Width - 1,
				this.Height - 1 );

			for (int i = 1; i < quadrants - 1; i++) 
			{
				g.FillRectangle(phosphorBrush,
					phosphorX*i, 
					phosphorY*i,
					this.Width - (2*(i*phosphorX)), 
					this.Height - (2*(i*phosphorY)));
			}

			// Determine regional grid boundaries
			int upperPos = getQuadrantPos(UpperValue, Direction.Up);
			int lowerPos = getQuadrantPos(LowerValue, Direction.Down);
			int rightPos = getQuadrantPos(RightValue, Direction.Right);
			int leftPos = getQuadrantPos(LeftValue, Direction.Left);

			// Create regional grid background shape
			System.Drawing.Drawing2D.GraphicsPath ownGraph =
				new System.Drawing.Drawing2D.GraphicsPath();

			// The four segments form one closed diamond through the axis positions. With the
			// default values of 1 on a 200 px control, each corner sits about 14 px from the
			// centre. With a min of 0, a value of 0 or below puts that corner on the centre.
			ownGraph.AddLine(Width/2, upperPos, rightPos, Height/2);
			ownGraph.AddLine(rightPos, Height/2, Width/2, lowerPos);
			ownGraph.AddLine(Width/2, lowerPos, leftPos, Height/2);
			ownGraph.AddLine(leftPos, Height/2, Width/2, upperPos);

			// Calculate fill
			System.Drawing.SolidBrush ownBrush = new System.Drawing.SolidBrush(regionColor);

			// Fill region
			g.FillPath(ownBrush, ownGraph);
			
			// Draw axes
			g.DrawRectangle(new Pen(GridColor, 1F), 
				0, 
				0, 
				this.Width - 1, 
				this.Height - 1);

			// Draw a rectangle every (x,y) units
			for (int i = 1; i < quadrants - 1; i++) 
			{
				g.DrawRectangle(new Pen(GridColor, 1F), 
					phosphorX*i, 
					phosphorY*i,
					this.Width - (2*(i*phosphorX)), 
					this.Height - (2*(i*phosphorY)));
			}

			// Draw x/y exes
			g.DrawLine(new Pen(new SolidBrush(GridColor), 2), this.Width/2, 0, this.Width/2, this.Height);
			g.DrawLine(new Pen(new SolidBrush(GridColor), 2), 0, this.Height/2, this.Width, this.Height/2);

			// Draw the radar (in the next quadrant over from rtaxis)
			float ntick = RadarTick + 1;

			// Draw a multipolgon
			int tickRadX = (int)Math.Round(ntick * phosphorX, 0);
			int tickRadY = (int)Math.Round(ntick * phosphorY, 0);

			// Four rectangles make a square outline one ring step thick: a top band, a bottom
			// band, then left and right sides between them. Horizontal placement counts
			// (int)VerticalMax steps from the left edge. That lands near the centre only when the
			// count times phosphorX is close to Width / 2, as with the defaults (7 × 14 = 98 on
			// 200 px).
			System.Drawing.Drawing2D.GraphicsPath radarPath =
				new System.Drawing.Drawing2D.GraphicsPath();

			// Vertical is wider, draw some sort of triangle shape
			//	where the short side is within the positive quadrant
			radarPath.AddRectangle(new Rectangle(
				2 + (int)Math.Round((((int)this.VerticalMax - ntick) * phosphorX), 0), 
				(this.Height/2) - tickRadY, 
				(tickRadX*2) + 2, 
				phosphorY));

			radarPath.AddRectangle(new Rectangle(
				2 + (int)Math.Round((((int)this.VerticalMax - ntick) * phosphorX), 0),
				(this.Height/2) + (tickRadY - phosphorY), 
				(tickRadX*2) + 2, 
				phosphorY));

			radarPath.AddRectangle(new Rectangle(
				2 + (int)Math.Round((((int)this.VerticalMax - ntick) * phosphorX), 0), 
				(this.Height/2) - tickRadY + phosphorY, 
				phosphorX, 
				(int)Math.Round((phosphorY * (ntick*2)) - (2*phosphorY))));

			radarPath.AddRectangle(new Rectangle(
				2 + (int)Math.Round((((int)this.VerticalMax + ntick-1) * phosphorX) + 2, 0), 
				(this.Height/2) - tickRadY + phosphorY, 
				phosphorX, 
				(int)Math.Round(phosphorY * (ntick*2) - (2*phosphorY))));

			if (PulseRadar)
				g.FillPath(new SolidBrush(PulseColor), radarPath);

			// Draw each series
			foreach(GraphPoint p in Series[0])
			{
				// Draw a point on the correct quadrant axis
				g.FillEllipse(new SolidBrush(p.ForeColor), 
					getQuadrantPos(p.Location.X, Direction.Right),
					getQuadrantPos(p.Location.Y, Direction.Up),
					p.Size,
					p.Size);
			}

			// Second quadrant series
			foreach(GraphPoint p in Series[1])
			{
				// Draw a point on the correct quadrant axis
				g.FillEllipse(new SolidBrush(p.ForeColor), 
					getQuadrantPos(p.Location.X, Direction.Left),
					getQuadrantPos(p.Location.Y, Direction.Up),
					p.Size,
					p.Size);
			}

				// Draw each series
			foreach(GraphPoint p in Series[2])
			{
				// Draw a point on the correct quadrant axis
				g.FillEllipse(new SolidBrush(p.ForeColor), 
					getQuadrantPos(p.Location.X, Direction.Right),
					getQuadrantPos(p.Location.Y, Direction.Down),
					p.Size,
					p.Size);
			}

			// Second quadrant series
			foreach(GraphPoint p in Series[3])
			{
				// Draw a point on the correct quadrant axis
				g.FillEllipse(new SolidBrush(p.ForeColor), 
					getQuadrantPos(p.Location.X, Direction.Left),
					getQuadrantPos(p.Location.Y, Direction.Down),
					p.Size,
					p.Size);
			}

			// The highlight is drawn last, so the gloss lies over the grid, the pulse and the
			// points alike.
			if (ShowHighlight)
			{
				// Draw secular highlight
				g.FillRectangle(outerBrush, 0, 0, this.Width, this.Height);
				g.FillRectangle(hotBrush, 0, 0, this.Width, this.Height);
			}
			
			}
			finally
			{
				// Finished painting
				painting = false;
			}
		}

		/// <summary>
		/// Purges and fades data points.
		/// </summary>
		private void timerFade_Elapsed(object sender, EventArgs e)
		{
			double faded = 1D;
			try
			{
				// This is the alpha to remove per tick so that an opaque point fades over
				// FadeDuration: 255 / (30000 ms / 1000 ms) = 8.5 with the defaults. Steps under 1
				// are raised to 1, which lengthens the fade.
				faded = 255D/(FadeDuration.TotalMilliseconds/PulseInterval.TotalMilliseconds);
				if (faded < 1) faded = 1D;
			}
			catch
			{
				faded = 1D;
			}
			
			// If using window, purge old data points.
			if (UseWindow)
			{
				// Remove points which have been in the data collection for too long,
				//	but don't remove them all on the same frame.
				foreach(GraphSeries series in Series)
				{
					foreach(GraphPoint point in series)
					{
						// A point starts fading only once PurgeWindow plus FadeDuration have
						// passed since its Time. With the defaults (5 min + 30 s), nothing changes
						// for five and a half minutes. After that it loses alpha on every tick,
						// starting from whatever its current alpha is.
						if (Convert.ToDateTime(point.Time).Add(this.PurgeWindow).Add(this.FadeDuration) <= System.DateTime.Now)
						{
							// Fade point
							int pLow = point.ForeColor.A - (int)faded;
							try
							{
								// Unless faded was raised to the minimum of 1, this threshold
								// works out to 255 - 255 = 0, so it only catches alphas that went
								// negative. Color.FromArgb rejects alpha outside 0–255. With the
								// defaults, faded 8.5 truncates to 8, so alpha 255 drops to 7
								// after 31 ticks and to -1, clamped to 0, on the 32nd.
								if (pLow < 255D - (faded * (FadeDuration.TotalMilliseconds/PulseInterval.TotalMilliseconds))) pLow = 0;
							}
							catch
							{
								pLow = 0;
							}
							point.ForeColor = Color.FromArgb(pLow, point.ForeColor.R, point.ForeColor.G, point.ForeColor.B);
						}
					}

					// Remove points which have a color invalid
					for (int i = series.Count-1;i>=0;i--) 
					{
						// Removal is a separate backward pass. Removing inside the foreach above
						// would invalidate its enumerator, and walking downwards keeps the indexes
						// of unvisited items stable. Any point with alpha 0 is removed, including
						// one added already transparent.
						if (series[i].ForeColor.A == 0) 
							series.RemoveAt(i);
					}
				}

				// Repaint
				this.Invalidate();
			}
			
			// Increment ticker
			if (PulseRadar == true)
			{
				// The tick advances here, but the repaint is requested only in the UseWindow
				// branch above. With UseWindow off, the pulse moves only when something else
				// invalidates the control. A PulseSpeed of 0.25 means four ticks per ring step.
				this.RadarTick = this.RadarTick + pulseSpeed;
			}
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerFade;
		/// <summary>
		/// Initializes the user control component.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerFade = new System.Windows.Forms.Timer(components);
			// 
			// timerFade
			// 
			this.timerFade.Enabled = true;
			this.timerFade.Interval = 1000;
			this.timerFade.Tick += new System.EventHandler(this.timerFade_Elapsed);
			// 
			// RadarControl
			// 
			this.Name = "RadarControl";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.RadarControl_Paint);

		}
		#endregion

		// Properties
		private bool useWindow;

		private bool pulseRadar;
		private Color pulseColor;

		private GraphSeriesCollection series;
		private bool painting;
		
		private string positiveVerticalLabel;
		private string negativeVerticalLabel;
		private string positiveHorizontalLabel;
		private string negativeHorizontalLabel;

		private float horizontalMax;
		private float horizontalMin;
		private float verticalMax;
		private float verticalMin;

		private Color gridColor;
		private Color regionColor;
		private Color highlightColor;
		private Color lowlightColor;
		private Color borderColor;
		private Color hotSpotColor;

		private bool showHighlight;

		private float upperValue;
		private float lowerValue;
		private float leftValue;
		private float rightValue;

		// Animation speed
		private TimeSpan pulseInterval;
		private float pulseSpeed;
		// How long before points are removed
		private TimeSpan purgeWindow;
		// How long before points are faded away
		private TimeSpan fadeDuration;

		// How many grid units
		int majorTicks;
		private float radarTick;
	}
}
