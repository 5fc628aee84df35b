/*
 * A WinForms user control that draws a dial gauge: a gradient disc, an arc-shaped dial with scale
 * marks, a needle, and a centred text readout of the value. Setting Value either moves the needle
 * at once or, when Smooth is on, starts timer1, and each tick calls animateNeedle to step the
 * shown value toward the target by movePerTick. Paint angles the needle from tempPosition but
 * writes the text from position, so the readout shows the target while the needle is still
 * travelling. The colour setters and Min and Max repaint at once; the other behaviour setters wait
 * for the next paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Library;

namespace SyviNia.Controls
{
	public class Speedo : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private double min;
		private double max = 100;
		/// <summary>
		/// Target value set through Value; tempPosition is the value the needle currently shows
		/// while animating.
		/// </summary>
		private double position;
		private double tempPosition;
		private string units;
		private bool smooth;
		private bool autoScaleUp;
		private Color borderColor = Color.Black;
		private System.Windows.Forms.Timer timer1;

		[Category("Behavior")]
		[Description("Minimum value for the scale.")]
		public double Min
		{
			get
			{
				return min;
			}
			set
			{
				this.min = value;
				Invalidate();
			}
		}

		[Category("Behavior")]
		[Description("Maximum value for the scale.")]
		public double Max
		{
			get
			{
				return max;
			}
			set
			{
				this.max = value;
				Invalidate();
			}
		}

		[Category("Behavior")]
		[Description("Where to show the needle on the scale.")]
		public double Value
		{
			get
			{
				return position;
			}
			set
			{
				if ( smooth )
				{
					position = value;

					// Sets the interval, with a 100 ms floor, from the animation time, the scale
					// range, the travel and the control width. Example: 1000 ms, range 100, travel
					// 50, width 80 gives 1000*100/50/80 = 25, so the interval becomes 100.
					timer1.Interval = Math.Max( 100, (int)( animationTime.TotalMilliseconds * ( max - min ) / Math.Abs( this.position - this.tempPosition ) / this.ClientRectangle.Width ) );
					// the maximum travel (max - min) will occur in the animation time.
					// each step will be timer1.Interval / this.animationTime of the maximum travel
					this.movePerTick = ( this.position - this.tempPosition ) * ( double )timer1.Interval / animationTime.TotalMilliseconds;
					// Calls animateNeedle right away so the first step happens without waiting a
					// full interval. Example: travel 50, interval 100 and 1000 ms give movePerTick
					// 5, so about ten steps.
					timer1.Enabled = true;
					this.animateNeedle();
				}
				else
				{
					// Both fields are set so the needle jumps straight to the new value and
					// animateNeedle has no distance left to cover.
					this.position = value;
					this.tempPosition = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Signed step per tick; a negative value moves the needle down the scale.
		/// </summary>
		double movePerTick = 100;

		[Category("Behavior")]
		[Description("Units that Value is measured in, e.g. bytes/sec.")]
		public string Units
		{
			get
			{
				return this.units;
			}
			set
			{
				this.units = value;
			}
		}

		/// <summary>
		/// Rebuilt on every paint from the current client size.
		/// </summary>
		Rectangle dialRect = new Rectangle(0, 0, 0, 0);

		// internal scaling by factors of 1024 or factors of 1000?
		bool binaryScale = true;

		[Category("Behavior")]
		[Description("Do we scale by factors of 1024, or by factors of 1000?")]
		public bool BinaryScale
		{
			get
			{
				return binaryScale;
			}
			set
			{
				this.binaryScale = value;
			}
		}

		[Category("Behavior")]
		[Description("Turn smooth animation of needle on/off.")]
		public bool Smooth
		{
			get
			{
				return this.smooth;
			}
			set
			{
				this.smooth = value;
			}
		}

		[Category("Behavior")]
		[Description("Automatically increase Max to cope with larger values.")]
		public bool AutoScaleUp
		{
			get
			{
				return this.autoScaleUp;
			}
			set
			{
				this.autoScaleUp = value;
			}
		}

		/// <summary>
		/// Used both to choose the timer interval and to size each step in the Value setter.
		/// </summary>
		TimeSpan animationTime = TimeSpan.FromSeconds( 1 );

		[Category("Behavior")]
		[Description("Approximate time to take to move needle to new position.")]
		public TimeSpan AnimationTime
		{
			get
			{
				return animationTime;
			}
			set
			{
				this.animationTime = value;
			}
		}

		[Category("Appearance")]
		[Description("Color for the control border.")]
		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				this.borderColor = value;
			}
		}

		Color discTop = Color.FromArgb( 112, 112, 112 );
		Color discBottom = Color.FromArgb( 32, 32, 32 );

		[Category("Appearance")]
		[Description("Gradient fill of background disc.")]
		public Color DiscTop
		{
			get
			{
				return this.discTop;
			}
			set
			{
				this.discTop = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[Description("Gradient fill of background disc.")]
		public Color DiscBottom
		{
			get
			{
				return this.discBottom;
			}
			set
			{
				this.discBottom = value;
				Invalidate();
			}
		}

		Color dialTop = Color.Black;
		Color dialBottom = Color.FromArgb( 0, 80, 0 );

		[Category("Appearance")]
		[Description("Gradient fill of dial.")]
		public Color DialTop
		{
			get
			{
				return this.dialTop;
			}
			set
			{
				this.dialTop = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[Description("Gradient fill of dial.")]
		public Color DialBottom
		{
			get
			{
				return this.dialBottom;
			}
			set
			{
				this.dialBottom = value;
				Invalidate();
			}
		}

		Color scaleMark = Color.PaleGreen;

		[Category("Appearance")]
		[Description("Colour of scale marks on dial.")]
		public Color ScaleMark
		{
			get
			{
				return this.scaleMark;
			}
			set
			{
				this.scaleMark = value;
				Invalidate();
			}
		}

		Color needle = Color.WhiteSmoke;

		[Category("Appearance")]
		[Description("Colour of needle.")]
		public Color Needle
		{
			get
			{
				return this.needle;
			}
			set
			{
				this.needle = value;
				Invalidate();
			}
		}

		public Speedo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// ResizeRedraw repaints the whole dial when the size changes; double buffering keeps
			// the animated needle from flickering.
			this.SetStyle( ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer, true );
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Speedo
            // 
            this.Name = "Speedo";
            this.Size = new System.Drawing.Size(80, 48);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Speedo_Paint);

		}

		private void Speedo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			double tempPos = tempPosition;

			// Writes the field directly, so the raised max stays after this paint; during
			// animation it grows with the needle, not in one jump.
			if ( ( tempPosition > max ) && ( autoScaleUp ) )
			{
				max = tempPosition;
			}

			// Out-of-range needles are clamped to 5% of the range beyond the ends. Example: min 0,
			// max 100, tempPosition 150 gives tempPos 105 and an angle of -35 degrees, five past
			// the max mark.
			if ( tempPosition < min )
				tempPos = Math.Max( tempPosition, min - ( max - min ) / 20 );

			if ( tempPosition > max )
				tempPos = Math.Min( tempPosition, max + ( max - min ) / 20 );

			SolidBrush brush;

			// set up
			brush = new SolidBrush( this.BackColor );

			// drawing itself
			Graphics graph = e.Graphics;

			graph.SmoothingMode = SmoothingMode.AntiAlias;

			// draw background disc
			float topDiscWidth = this.ClientRectangle.Width - 1;
			// A square as wide as the control, centred vertically; a control shorter than it is
			// wide pushes the top above the client area.
			Rectangle topDisc = new Rectangle(
				this.ClientRectangle.Left,
				this.ClientRectangle.Top + (int)( ( this.ClientRectangle.Height - topDiscWidth ) / 2 ),
				( int )topDiscWidth,
				( int )topDiscWidth );

			// An angle of 90 runs the gradient from discTop at the top to discBottom at the
			// bottom.
			LinearGradientBrush gradBrush = new LinearGradientBrush( this.ClientRectangle, discTop, discBottom, 90f );

			graph.FillEllipse( gradBrush, topDisc );

			Pen borderPen = new Pen( new SolidBrush( borderColor ) );
			graph.DrawEllipse( borderPen, topDisc );

			// draw border box with pen
			graph.DrawLine( borderPen, ( int )( this.ClientRectangle.Width * 0.089 ), 0, ( int )( this.ClientRectangle.Width * 0.92 ), 0 );
			graph.DrawLine( borderPen, ( int )( this.ClientRectangle.Width * 0.089 ), Height - 1, ( int )( this.ClientRectangle.Width * 0.92 ), Height - 1 );

			// draw background dial
			dialRect = new Rectangle( ( int )( this.ClientRectangle.Width * 0.1 ),
				( int )( this.ClientRectangle.Height * 0.1 ),
				( int )( this.ClientRectangle.Width * 0.8 ),
				( int )( this.ClientRectangle.Height * 0.8 ) );

			// Example: width 80 gives a dialRect 64 wide, outer diameter 80 and inner 40; the
			// centre sits outerWidth/2 below dialRect.Top.
			float outerWidth = ( float )( dialRect.Width * 1.25 );
			float innerWidth = ( outerWidth ) / 2f;

			// Half the dial sweep in degrees: the outer arc runs from -150 to -30, the inner arc
			// runs back, and CloseFigure joins their ends into a ring segment.
			float width = 60;

			Point centre = new Point( this.ClientRectangle.Width / 2,
				( int )( dialRect.Top + outerWidth / 2f ) );

			GraphicsPath path = new GraphicsPath();

			path.AddArc( ( float )( ( this.ClientRectangle.Width - outerWidth ) / 2f ), ( float )( dialRect.Top ),
				outerWidth, outerWidth,
				-90 - width, width * 2 );
			path.AddArc( ( float )( ( this.ClientRectangle.Width - innerWidth ) / 2f ), ( float )( dialRect.Top + ( outerWidth - innerWidth ) / 2f ),
				innerWidth, innerWidth,
				-90 + width, -width * 2 );

			path.CloseFigure();

			gradBrush = new LinearGradientBrush( dialRect, dialTop, dialBottom, 90f );

			// ForeColor is filled first as an underlay beneath the dial gradient.
			graph.FillPath( new SolidBrush( base.ForeColor ), path );

			graph.FillPath( gradBrush, path );

			// draw scale lines
			Pen scalePen = new Pen( scaleMark );

			graph.SmoothingMode = SmoothingMode.AntiAlias;

			// at bottom
			DrawLine( graph, scalePen, centre, ( float )( -140 * Math.PI / 180 ), ( float )( innerWidth * .56 ), ( float )( outerWidth * .45 ) );
			DrawLine( graph, scalePen, centre, ( float )( - 90 * Math.PI / 180 ), ( float )( innerWidth * .56 ), ( float )( outerWidth * .45 ) );
			DrawLine( graph, scalePen, centre, ( float )( - 40 * Math.PI / 180 ), ( float )( innerWidth * .56 ), ( float )( outerWidth * .45 ) );

			// rest
			for ( int i = 1; i < 10; ++i )
			{
				// i = 1..9 gives minor marks from -130 to -50 in 10 degree steps.
				float angle = - 140 + 10 * i;

				DrawLine( graph, scalePen, centre, ( float )( angle * Math.PI / 180 ), ( float )( innerWidth * .6 ), ( float )( outerWidth * .43 ) );
			}

			// draw needle
			scalePen.Color = needle;
			// The scale pen is reused for the needle with a new colour and width.
			scalePen.Width = 1.8f;

			// The angle in degrees is (tempPos-min)*100/(max-min) - 140. Min points at -140, max at -40, and
			// the midpoint at -90 (straight up).
			DrawLine( graph, scalePen, centre, ( float )( ( ( tempPos - min ) * 100 / ( max - min ) - 140 ) * Math.PI / 180 ), ( float )( innerWidth * .5 ), ( float )( outerWidth * .46 ) );
				
			graph.SmoothingMode = SmoothingMode.Default;

			// write the text
			Font font = new Font( "Arial", 10 );

			brush.Color = needle;

			// Formatting depends on BinaryScale; units are appended with no separator.
			string str = Sizing.ToSize( position, this.binaryScale ) + units;

			// Centred horizontally, with the text baseline about two pixels above the bottom edge.
			graph.DrawString( str, font, brush, ( this.ClientRectangle.Width - graph.MeasureString( str, font, this.ClientRectangle.Width ).Width ) / 2.0f,
				( this.ClientRectangle.Height - font.GetHeight() - 2 ) );
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.animateNeedle();
		}

		private void animateNeedle()
		{
			// Snaps when less than one step remains and stops the timer. Example: position 50,
			// tempPosition 47, step 5 gives 3 < 5, so tempPosition becomes 50.
			if ( Math.Abs( position - tempPosition ) < Math.Abs( this.movePerTick ) )
			{
				tempPosition = position;
				timer1.Enabled = false;
			}
			else
				tempPosition += movePerTick;

			// Each step repaints, and Speedo_Paint draws the needle from tempPosition.
			Invalidate();
		}

		/// <summary>
		/// Draws a radial segment between two radii from centre; screen y grows downward, so
		/// negative angles point upward.
		/// </summary>
		private void DrawLine( Graphics graph, Pen pen, Point centre, float angle, float startRadius, float endRadius )
		{
			// here 0 radians is 3-o-clock
			graph.DrawLine( pen,
				( float )( centre.X + Math.Cos( angle ) * startRadius ),
				( float )( centre.Y + Math.Sin( angle ) * startRadius ),
				( float )( centre.X + Math.Cos( angle ) * endRadius ),
				( float )( centre.Y + Math.Sin( angle ) * endRadius ) );
		}

		/// <summary>
		/// convert a number into a more readable size
		/// </summary>
		public static string ToSize( double size )
		{
			// Static helpers that pass straight to Sizing.ToSize, the formatter the readout uses.
			return Sizing.ToSize( size );
		}

		public static string ToSize( double size, bool BinaryScale )
		{
			return Sizing.ToSize( size, BinaryScale );
		}
	}
}
