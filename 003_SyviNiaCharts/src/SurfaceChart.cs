/*
 * Draws a WinForms grid of coloured cells, one column per series and one row per point, coloured
 * by where each point's Y value sits between Min, Average and Max. CellColor blends LowColor,
 * AvgColor and HighColor, and the paint handler fills softly edged, overlapping cells, then an
 * optional highlight overlay. ReplaceSeriesCollection stores target data and ranges, then runs
 * ThreadProc on the calling thread: it steps the existing points and range toward the targets with
 * a Refresh per step, then snaps to the exact values. The Max, Min and Average setters animate the
 * same way. The painting flag stops these step loops from nesting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using SyviNia.Library;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace SyviNia.Charts {
	public class SurfaceChart : UserControl {
		private System.ComponentModel.Container components = null;
		private Thread redrawThread;
		/// <summary>
		/// Targets written by ReplaceSeriesCollection just before it calls ThreadProc, which reads
		/// them.
		/// </summary>
		internal float newMax;
		internal float newMin;
		internal float newAvg;
		internal GraphSeriesCollection passedGSC;
		
		private int columns;
		private int rows;
		private Color lowColor;
		private Color highColor;
		private Color avgColor;
		private Color highlightColor;
		private Color lowlightColor;
		private Color borderColor;
		private Color hotSpotColor;
		private Color gridColor;
		private bool showHighlight;
		private bool animated;
		private int animationSpeed;
		/// <summary>
		/// True during any step loop; while it is set, the animating setters assign their value at
		/// once, and ThreadProc skips its stepping.
		/// </summary>
		private bool painting;
		private float average;
		private float max;
		private float min;
		private bool showGrid;
		private GraphSeriesCollection series;
		/// <summary>
		/// Runs on the control's own thread, since it calls Refresh and the animating setters. It
		/// moves each point, and the max, min and average, in steps toward the values in
		/// passedGSC, then snaps everything to those exact values.
		/// </summary>
		internal void ThreadProc() {
			float maxIncrement = 0; // How much to increment the current max by
			float minIncrement = 0; // How much to increment the current min by
			float avgIncrement = 0; // How much to increment the current avg by
			float maxDelta = 0; // How much the largest difference between the old and new points is

		    // Each step moves a value by its gap divided by 100/AnimationSpeed. With speed 8 that
		    // is gap/12.5, and the loops run for i = 0, 8, …, 96, which is 13 steps, so values end
		    // slightly past the target before the final snap. Example: Max 10 to 20 moves 0.8 per
		    // step.
		    maxIncrement = (newMax - Max) / (100.0f / AnimationSpeed);
		    minIncrement = (newMin - Min) / (100.0f / AnimationSpeed);
		    avgIncrement = (newAvg - Average) / (100.0f / AnimationSpeed);


		    maxDelta = 0;
		    int seriesCounter = 0;
		    ArrayList GSFloats = new ArrayList(passedGSC.Count);

		    // Calculate maxDelta & build the list of differences

		    foreach(GraphSeries gs in Series) 
		    {
		        // Each current point is paired with the point at the same series and point index
		        // in passedGSC; the per-series lists of differences in GSFloats are reused by
		        // every animation step.
		        CollectionBase tmp = gs as GraphSeries;
		        ArrayList tmpFloats = new ArrayList(tmp.Count);
		        int Y = 0;

		        foreach(GraphPoint point in tmp) 
		        {
		            float diff = passedGSC[seriesCounter][Y].Location.Y - point.Location.Y;

		            tmpFloats.Add(diff);

		            // Update maxDelta if this point's different to last one is greater
		            if (Math.Abs(diff) > maxDelta)
		                maxDelta = diff;

		            Y ++;
		        }

		        GSFloats.Add(tmpFloats);
		        seriesCounter ++;
		    }

		    // Calculate the scaled deltas for the max and min.
		    float maxScaledDelta, minScaledDelta;

		    // Relative change of Max, computed as 1 - larger/smaller. Example: 10 to 12 gives
		    // -0.2, whose magnitude passes the 0.15 threshold below.
		    if (newMax > Max)
		        maxScaledDelta = 1 - (newMax/Max);
		    else
		        maxScaledDelta = 1 - (Max/newMax);

		    // The largest point change relative to the smaller of the old and new Max. Example: a
		    // change of 3 against 20 gives exactly 0.15, which does not pass.
		    if (newMax > Max)
                minScaledDelta = maxDelta/Max;
            else
                minScaledDelta = maxDelta/newMax;
		    

		    // Start animation

			if((painting == false) && (animated == true))
		        if ((Math.Abs(maxScaledDelta) > 0.15) || (Math.Abs(minScaledDelta) > 0.15)) {
		            // Stepping happens only when no step loop is running, Animated is on, and
		            // either ratio exceeds 0.15; otherwise control goes straight to the snap
		            // below.
		            painting = true;
                    for(float i = 0;i < 100;i += AnimationSpeed) 
                    {
                        // Update max & min labels (if it is a larger than previous max then update right away)
                        if (newMax > Max) 
                        {
                            max +=	maxIncrement;
                            min +=	minIncrement;
                            average += avgIncrement;
                        }

                        // Update the scaled points
                        for (int seriesIndex = 0; seriesIndex < this.Series.Count; seriesIndex ++) 
                        {
                            for (int Y = 0; Y < (Series[seriesIndex] as GraphSeries).Count; Y ++) 
                            {
                                // Per-step move is diff * speed / 100. Example: diff 5 at speed 8
                                // moves 0.4 per step, and X is kept.
                                float increment = ((float)((ArrayList)GSFloats[seriesIndex])[Y] * AnimationSpeed) / 100.0f;
                                ((Series[seriesIndex] as GraphSeries)[Y]).Location = new PointF(((Series[seriesIndex] as GraphSeries)[Y]).Location.X, ((Series[seriesIndex] as GraphSeries)[Y]).Location.Y + increment);
                            }
                        }

                        // If the new max is smaller than the old then update the colour scale last so that everything scales in nicely
                        if (newMax < Max) 
                        {
                            max +=	maxIncrement;
                            min +=	minIncrement;
                            average += avgIncrement;
                        }

                        // Workout the scaled points & Redraw

                        Refresh();	
                        // Refresh paints synchronously, so each step is shown before the next;
                        // Sleep(0) yields the rest of the time slice.
                        Thread.Sleep(0);
                    }
		        }


            // Explicitly set the values to the ones required. Prevents the graph settling infinitely (as long as it's always a subset).
            seriesCounter = 0;

            // Copies X and Y from passedGSC into the existing point objects; passedGSC itself
            // never becomes Series.
            foreach (GraphSeries gs in Series) 
            {
                int Y = 0;
                
                foreach(GraphPoint point in gs) 
                {
                    point.Location = new PointF(passedGSC[seriesCounter][Y].Location.X, passedGSC[seriesCounter][Y].Location.Y);

                    Y ++;
                }

                seriesCounter ++;
            }

		    // These go through the animating setters. If stepping ran, painting is still true and
		    // they just assign. If it was skipped and Animated is on, each setter runs its own
		    // step loop in turn: Max, then Min, then Average.
		    Max =		newMax;
			Min =		newMin;
			Average =	newAvg;

			Invalidate();

			// After this, AmSmoothing is switched off on every series, on each replacement.
			painting = false;

			// Turn off smoothing
			foreach (GraphSeries gs in Series)
			    gs.AmSmoothing = false;
		}

		public SurfaceChart() {
			InitializeComponent();

			// The control paints entirely in its Paint handler, double-buffered, and repaints on
			// resize.
			SetStyle(
                ControlStyles.UserPaint | 
                ControlStyles.ResizeRedraw | 
                ControlStyles.SupportsTransparentBackColor | 
                ControlStyles.AllPaintingInWmPaint | 
                ControlStyles.DoubleBuffer,
                true);

			// Starts as a 1x1 grid with range 0–0.5–1 until the first paint recomputes the grid
			// from Series.
			columns = 1;
            rows = 1;
			lowColor = Color.DarkBlue;
			highColor = Color.DarkRed;
			avgColor = Color.White;
			series = new GraphSeriesCollection(this);
			animationSpeed = 8;
			animated = true;
			hotSpotColor = Color.White;
			borderColor = Color.Black;
			highlightColor = Color.White;
			lowlightColor = Color.Black;
			showHighlight = true;
			painting = false;
			max = 1;
			min = 0f;
            average = .5f;
            showGrid = false;
            gridColor = Color.Black;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// ReplaceSeriesCollection animates on the calling thread, so redrawThread stays null
			// and the series are always cleared.
			if( disposing ) {
				if (redrawThread != null)
					redrawThread.Join(1000);
				if (redrawThread == null || !redrawThread.IsAlive)
					Series.Clear();
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			// 
			// SurfaceChart
			// 
			this.Name = "SurfaceChart";
			this.Paint += new PaintEventHandler(SurfaceChart_Paint);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Read-only; only the paint handler updates Columns and Rows.
		/// </summary>
		public int Columns {
			get {
				return columns;
			}
		}

        public int Rows 
        {
            get 
            {
                return rows;
            }
        }

		/// <summary>
		/// Each appearance setter calls Invalidate so the change shows on the next paint.
		/// </summary>
		[Category("Appearance"), Description("Color of low value cells.")]
		public Color LowColor {
			get {
				return lowColor;
			}
			set {lowColor = value;Invalidate();}
		}

		[Category("Appearance"), Description("Color of high value cells.")]
		public Color HighColor {
			get {
				return highColor;
			}
			set {highColor = value;Invalidate();}
		}

		[Category("Appearance"), Description("Color of average value cells.")]
		public Color AvgColor {
			get {
				return avgColor;
			}
			set {avgColor = value;Invalidate();}
		}

		[Category("Appearance"), Description("Color of the secular highlight.")]
		public Color HighlightColor {
			get {
				return highlightColor;
			}
			set {highlightColor = value;Invalidate();}
		}

		[Category("Appearance"), Description("Dark color of the secular highlight.")]
		public Color LowlightColor {
			get {
				return lowlightColor;
			}
			set {lowlightColor = value;Invalidate();}
		}

		[Category("Appearance"), Description("Color of the graph border.")]
		public Color BorderColor {
			get {
				return borderColor;
			}
			set {borderColor = value;Invalidate();}
		}

		[Category("Appearance"), Description("Color of the secular highlight 'hotspot'.")]
		public Color HotSpotColor {
			get {
				return hotSpotColor;
			}
			set {
				// The alpha of the given colour is discarded and replaced by 155.
				hotSpotColor	= Color.FromArgb(155, value.R, value.G, value.B);
				Invalidate();
			}
		}

        [Category("Appearance"), Description("Gridline color.")]
        public Color GridColor
        {
            get
            {
                return gridColor;
            }
            set
            {
                gridColor = value; 
                Invalidate();
            }
        }

		[Category("Appearance"), Description("Show secular highlighting.")]
		public bool ShowHighlight {
			get {
				return showHighlight;
			}
			set {
				showHighlight = value;
				Invalidate();
			}
		}

        

		/// <summary>
		/// Takes effect on the next setter call or replacement; it does not repaint.
		/// </summary>
		public bool Animated {
			get {
				return animated;
			}
			set {
				animated = value;
			}
		}

		/// <summary>
		/// The step size of the 0–100 animation loops. 8 gives 13 steps; larger values give fewer,
		/// larger steps.
		/// </summary>
		public int AnimationSpeed {
			get {
				return animationSpeed;
			}
			set {
				animationSpeed = value;
			}
		}

		/// <summary>
		/// True while a step loop is running.
		/// </summary>
		public bool Painting {
			get {
				return painting;
			}
		}

		public float Average {
			get {
				return average;
			}
			set {
                // With Animated on, a new value, and no loop running, the value steps toward its
                // target with a synchronous Refresh per step on the calling thread; the exact
                // value is assigned afterward in every case. Max and Min work the same way.
                if ((average != value) && (Animated == true)) {
					float increment = (value - average) / (100.0f / AnimationSpeed);
					
					if(painting == false) {
						painting = true;
						for(int i=0;i<100;i += AnimationSpeed) {
							average +=	increment;

							Refresh();
						}
						painting = false;
					}				
				}

				average = value;			
			}
		}

		public float Max {
			get {
				return max;
			}
			set {
                if ((max != value) && (Animated == true)) {
					float increment = (value - max) / (100.0f / AnimationSpeed);
					
					if(painting == false) {
						painting = true;
						for(int i=0;i<100;i += AnimationSpeed) {
							max +=	increment;

							Refresh();
						}
						painting = false;
					}				
				}

				max = value;			
			}
		}

		public float Min {
			get {
				return min;
			}
			set {
                if ((min != value) && (Animated == true)) {
					float increment = (value - min) / (100.0f / AnimationSpeed);
					
					if(painting == false) {
						painting = true;
						for(int i=0;i<100;i += AnimationSpeed) {
							min +=	increment;

							Refresh();
						}
						painting = false;
					}				
				}

				min = value;			
			}
		}


        public bool ShowGrid 
        {
            get 
            {
                return showGrid;
            }
            set 
            {
                showGrid = value;
                
                Invalidate();		

            }
        }

		public GraphSeriesCollection Series {
			get {
				return series;
			}
			set {
				series = value;
			}
		}
		#endregion

		#region Class Methods

		/// <summary>
		/// Maps a cell value to a colour: AvgColor at Average, moving toward LowColor as the value
		/// falls toward Min and toward HighColor as it rises toward Max.
		/// </summary>
		public Color CellColor(float value) {
			int aaDist		= HighColor.A - AvgColor.A;
			int rrDist		= HighColor.R - AvgColor.R;
			int ggDist		= HighColor.G - AvgColor.G;
            int bbDist		= HighColor.B - AvgColor.B;

			int aaDist2		= LowColor.A - AvgColor.A;
			int rrDist2		= LowColor.R - AvgColor.R;
			int ggDist2		= LowColor.G - AvgColor.G;
			int bbDist2		= LowColor.B - AvgColor.B;

			float distanceScaled = 0;

			// The fraction is 0 at Min and 1 at Average below the average, and 0 at Average and 1
			// at Max above it. Example: Min 0, Average 0.5, Max 1 and value 0.75 give 0.5, so each
			// channel lands halfway between AvgColor and HighColor.
			if (value < average)
				distanceScaled = (value - Min) / (Average - Min);
			else
				distanceScaled = (value - Average) / (Max - Average);

            // Clamped to ±1, so values beyond Max stop at HighColor. Below Min the fraction goes
            // negative, which pushes the low blend past LowColor until the 0–255 clamps below stop
            // it.
            if (distanceScaled > 1f)
                distanceScaled = 1f;
            else if (distanceScaled < -1f)
                distanceScaled = -1f;

			int		tmpAlpha = 0;
			int		tmpRed = 0;
			int		tmpGreen = 0;
			int		tmpBlue = 0;

			// A value of exactly 0 always yields LowColor (see the return below), whatever the
			// range.
			if (value == 0)
			{
				tmpAlpha	= 0;
				tmpRed		= 0;
				tmpGreen	= 0;
				tmpBlue		= 0;
			}
			else if (value > Average) 
			{
				tmpAlpha	= AvgColor.A + (int)(aaDist * distanceScaled);
				tmpRed		= AvgColor.R + (int)(rrDist * distanceScaled);
				tmpGreen	= AvgColor.G + (int)(ggDist * distanceScaled);
				tmpBlue		= AvgColor.B + (int)(bbDist * distanceScaled);
			} 
			else if (value < Average) 
			{
				tmpAlpha	= AvgColor.A + (int)(aaDist2 * (1f - distanceScaled));
				tmpRed		= AvgColor.R + (int)(rrDist2 * (1f - distanceScaled));
				tmpGreen	= AvgColor.G + (int)(ggDist2 * (1f - distanceScaled));
				tmpBlue		= AvgColor.B + (int)(bbDist2 * (1f - distanceScaled));
			}
			else 
			{
				tmpAlpha	= AvgColor.A;
				tmpRed		= AvgColor.R;
				tmpGreen	= AvgColor.G;
				tmpBlue		= AvgColor.B;
			}
			

            // Each channel is held to 0–255 so that Color.FromArgb accepts it.
            if (tmpAlpha > 255)
                tmpAlpha = 255;
            if (tmpRed > 255)
                tmpRed = 255;
            if (tmpGreen > 255)
                tmpGreen = 255;
            if (tmpBlue > 255)
                tmpBlue = 255;

            if (tmpAlpha < 0)
                tmpAlpha = 0;
            if (tmpRed < 0)
                tmpRed = 0;
            if (tmpGreen < 0)
                tmpGreen = 0;
            if (tmpBlue < 0)
                tmpBlue = 0;

			if (value == 0)
				return LowColor;

			return Color.FromArgb(Math.Abs(tmpAlpha), Math.Abs(tmpRed), Math.Abs(tmpGreen), Math.Abs(tmpBlue));
		}

        /// <summary>
        /// Get the cell at a given world coordinate.
        /// </summary>
        /// <returns>The cell coordinates</returns>
        public Point GetWorldCoord(Point screen)
        {
            // Integer division maps a pixel to a cell. Example: Width 200 and 4 columns give cells
            // 50 wide, so x 120 falls in column 2.
            int cellWidth = Width / Columns;
            int cellHeight = Height / Rows;

            return new Point(screen.X / cellWidth, screen.Y / cellHeight);
        }

        /// <summary>
        /// The new collection's values are copied into the existing points rather than installed as
        /// Series.
        /// </summary>
        public void ReplaceSeriesCollection(GraphSeriesCollection newSeriesCollection, float newMax, float newMin, float newAvg)
        {
            // The animation runs below on the calling thread, so redrawThread stays null and
            // there is no earlier one to wait for.
            if (redrawThread != null)
                redrawThread.Join();

            // These must be set before ThreadProc runs, since it reads all four.
            passedGSC	= newSeriesCollection;

			this.newMax		= newMax;
			this.newMin		= newMin;
			this.newAvg		= newAvg;

			ThreadProc();
        }
		#endregion

		private void SurfaceChart_Paint(object sender, PaintEventArgs e) {
			Graphics g = e.Graphics;

			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			
			// Rows is set to the column count, so the layout is Series.Count by Series.Count cells
			// whatever the point counts. A null collection gives a 0x0 grid, and cell drawing is
			// skipped.
			if (series != null) {
				if (Columns != Series.Count) {
					columns = Series.Count;
					rows= Columns;
				}
			} else {
				rows = 0;
				columns = 0;
			}

            if (Rows + Columns > 0) {
			    // Example: Width 400 and 4 columns give CellWidth 100, a widening of 5 on each
			    // side, and cells 110 wide; column 1 starts at x 95, overlapping its neighbours.
			    int CellWidth = Width / Columns;
                int CellHeight = Height / Rows;
			
			    float XWidenPercent = 0.05f;
                int widenByX = (int)Math.Round((Width / Columns) * XWidenPercent,0);
                int widenByY = (int)Math.Round((Height / Rows) * XWidenPercent,0);

                int CW = CellWidth + (widenByX * 2);
                int CH = CellHeight + (widenByY * 2);

			    int seriesCount = 0;
			    int pointCount = 0;

                foreach (GraphSeries series in Series) 
                {
				    pointCount = 0;
                    foreach (GraphPoint point in series) 
                    {
					    int X = (CellWidth * seriesCount) - widenByX;
					    int Y = (pointCount * CellHeight) - widenByY;

					    Rectangle mainrect		= new Rectangle(X, Y, CW, CH);

					    Color maincolor			= CellColor(point.Location.Y);
					    Color worldcolor		= Color.FromArgb(127, maincolor);

					    GraphicsPath path		= new GraphicsPath();
					    path.AddRectangle(mainrect);

					    // For a path gradient, position 0 is the rectangle's edge and 1 its
					    // centre, so each cell has a half-transparent rim that becomes full colour
					    // one fifth of the way in.
					    PathGradientBrush cellBrush		= new PathGradientBrush(path);
					
					    ColorBlend cellBlend			= new ColorBlend(3);
					    cellBlend.Colors[0]			= worldcolor;
					    cellBlend.Positions[0]			= 0f;
					    
					    cellBlend.Colors[1]			= maincolor;
					    cellBlend.Positions[1]			=  0.05f * 4; //  0.05f = XWidenPercent
					    
					    cellBlend.Colors[2]			= maincolor;
					    cellBlend.Positions[2]			= 1f;

					    cellBrush.InterpolationColors	= cellBlend;

					    // The fill uses the widened rectangle; the optional grid outlines the
					    // unwidened cell.
					    g.FillRectangle(cellBrush, mainrect);
					    cellBrush.Dispose();
					    path.Dispose();

						// Optionally draw the borders of the cells
						if (ShowGrid)
						    using (Pen p = new Pen(gridColor, 1.0f))
						        g.DrawRectangle(p, CellWidth * seriesCount, pointCount * CellHeight, CellWidth, CellHeight);

						pointCount ++;
                    }

				    seriesCount ++;
                }
            }
			// A tad rough but it works
			GraphicsPath globalPath			= new GraphicsPath();

		    // The first overlay covers the cell grid, with a 155-alpha highlight at its edge that
		    // is transparent from 0.2 inward, giving an edge glow.
		    if (Rows + Columns > 0) {
			    int CellWidth		= Width / Columns;
                int CellHeight		= Height / Rows;

                globalPath.AddRectangle(new Rectangle(0, 0, CellWidth * Columns, CellHeight * Rows));
            } else {
                globalPath.AddRectangle(new Rectangle(0, 0, Width, Height));
            }
			
			PathGradientBrush b			= new PathGradientBrush(globalPath);
					
			ColorBlend cb				= new ColorBlend(3);
			cb.Colors[0]				= Color.FromArgb(155, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			cb.Positions[0]				= 0f;
					    
			cb.Colors[1]				= Color.FromArgb(0, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			cb.Positions[1]				= 0.2f;
					    
			cb.Colors[2]				= Color.FromArgb(0, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			cb.Positions[2]				= 1.0f;
            
			b.InterpolationColors		= cb;

			GraphicsPath globalPath2	= new GraphicsPath();

            // The second rectangle is shifted up and left by a seventh of the width and a fifth of
            // the height. Its centre, where the highlight peaks at alpha 125, therefore sits up
            // and left of the control's centre; e.g. Width 700 puts it at x 250.
            float tmpX = -this.Width / 7;
            float tmpY = -(this.Height / 5);

			globalPath2.AddRectangle(new RectangleF(tmpX, tmpY, this.Width, this.Height));
			PathGradientBrush b2		= new PathGradientBrush(globalPath2);
					
			cb							= new ColorBlend(3);
			cb.Colors[0]				= Color.FromArgb(0, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			cb.Positions[0]				= 0f;
					    
			cb.Colors[1]				= Color.FromArgb(0, 0, 0, 0);
			cb.Positions[1]				= 0.75f;
					    
			cb.Colors[2]				= Color.FromArgb(125, HighlightColor.R, HighlightColor.G, HighlightColor.B);
			cb.Positions[2]				= 1.0f;
            
			b2.InterpolationColors		= cb;

			// Both overlay brushes are built and disposed whether or not ShowHighlight draws them.
			if (ShowHighlight) {
			    g.FillRectangle(b,  0, 0, Width, Height);
			    g.FillRectangle(b2, 0, 0, Width, Height);
			}

			b.Dispose();
			b2.Dispose();
			globalPath.Dispose();
			globalPath2.Dispose();
		}
	}
}
