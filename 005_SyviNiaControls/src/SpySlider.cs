/*
 * A horizontal slider drawn entirely in its own Paint handler: a track of shaded lines across the
 * vertical centre, optional tick marks, a knob in one of three drawn styles or an image, and an
 * optional value label. The value range maps linearly onto the client width minus the knob width,
 * so the knob centre runs from knobWidth/2 to Width - knobWidth/2. Mouse handlers convert the
 * pointer X back through the same mapping, clamp it with ValidatePosition, repaint and raise
 * ValueChanged. knobRect is rebuilt on each paint and then read by the MouseMove hover test and by
 * the label placement, so the hover test uses the last painted knob.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using SyviNia.Library;

namespace SyviNia.Controls
{
  public class SpySlider : UserControl
  {
    /// <summary>
    /// Where tick marks go: None skips them; Top and Bottom draw tickHeight-long marks at that
    /// edge; Both draws at both edges; Full draws across the whole height. Each mark is two pixels
    /// wide, and the second pixel uses TickColor mixed with white.
    /// </summary>
    public enum TickType
    {
      None,
      Top,
      Bottom,
      Both,
      Full
    }

    /// <summary>
    /// Knob shapes used when no ForeImage is set; RectangleFlat is handled by the default branch of
    /// the paint switch.
    /// </summary>
    public enum KnobStyle
    {
      RectangleFlat,
      Rectangle3D,
      Circle
    }

    [Category( "Behavior" )]
    [Description( "Position of the slider knob" )]
    public double Value
    {
      set
      {
        position = value;
        // An out-of-range value is clamped silently. Setting Value repaints but does not raise
        // ValueChanged.
        ValidatePosition();
        Invalidate();
      }
      get
      {
        return position;
      }
    }

    /// <summary>
    /// Raising Min above the current position pulls position up to it, and a Min above Max is then
    /// cut back to Max. Neither a repaint nor ValueChanged follows.
    /// </summary>
    [Category( "Behavior" )]
    [Description( "Minimum value of the slider" )]
    public double Min
    {
      set
      {
        min = value;
        if ( position < min ) { position = min; }
        if ( min > max ) { min = max; }
      }
      get
      {
        return min;
      }
    }

    /// <summary>
    /// Mirror of Min: a lower Max pulls position down to it, and a Max below Min becomes Min. No
    /// repaint follows.
    /// </summary>
    [Category( "Behavior" )]
    [Description( "Maximum value of the slider" )]
    public double Max
    {
      set
      {
        max = value;
        if ( position > max ) { position = max; }
        if ( max < min ) { max = min; }
      }
      get
      {
        return max;
      }
    }

    /// <summary>
    /// When set, this image replaces the drawn knob and is stretched into a rectangle knobWidth
    /// wide and client height tall. DrawStyle, KnobColor and KnobBorderColor are then unused.
    /// </summary>
    [Category( "Appearance" )]
    [Description( "Image shown for the knob" )]
    public Image ForeImage
    {
      set
      {
        foreImage = value;
        Invalidate();
      }
      get
      {
        return foreImage;
      }
    }

    /// <summary>
    /// Drawn instead of ForeImage while the pointer is over the knob; it is ignored unless
    /// ForeImage is also set.
    /// </summary>
    [Category( "Appearance" )]
    [Description( "Image shown when the mouse passes over the knob" )]
    public Image RollOverImage
    {
      set
      {
        rollOverImage = value;
        Invalidate();
      }
      get
      {
        return rollOverImage;
      }
    }

    /// <summary>
    /// Clamped to 1 through the current client width at the moment of setting; a later resize does
    /// not re-clamp it.
    /// </summary>
    [Category( "Appearance" )]
    [Description( "The width of the knob" )]
    public int KnobWidth
    {
      set
      {
        knobWidth = value;

        if ( knobWidth < 1 ) { knobWidth = 1; }
        if ( knobWidth > this.ClientRectangle.Width ) { knobWidth = this.ClientRectangle.Width; }

        Invalidate();
      }
      get
      {
        return knobWidth;
      }
    }

    [Category( "Appearance" )]
    [Description( "The background color of the knob" )]
    public Color KnobColor
    {
      set
      {
        knobColor = value;
        Invalidate();
      }
      get
      {
        return knobColor;
      }
    }

    [Category( "Appearance" )]
    [Description( "The color of the knob when the mouse passes over it" )]
    public Color RollOverColor
    {
      set
      {
        rollOverColor = value;
        Invalidate();
      }
      get
      {
        return rollOverColor;
      }
    }

    [Category( "Appearance" )]
    [Description( "The border color of the knob" )]
    public Color KnobBorderColor
    {
      set
      {
        knobBorderColor = value;
        Invalidate();
      }
      get
      {
        return knobBorderColor;
      }
    }

    [Category( "Appearance" )]
    [Description( "The color of the ticks when visible" )]
    public Color TickColor
    {
      set
      {
        tickColor = value;
        Invalidate();
      }
      get
      {
        return tickColor;
      }
    }

    [Category( "Appearance" )]
    [Description( "Indicates whether the current value of the slider is displayed" )]
    public bool ShowValue
    {
      set
      {
        showValue = value;
        Invalidate();
      }
      get
      {
        return showValue;
      }
    }

    /// <summary>
    /// Zero, negative or larger-than-max values become max. Example: with min 0 and max 10, setting
    /// 0 gives 10, so ticks appear only at 0 and 10.
    /// </summary>
    [Category( "Appearance" )]
    [Description( "The frequency of where a tick indicator will be placed" )]
    public double TickFrequency
    {
      set
      {
        tickFrequency = value;

        if ( tickFrequency <= 0 ) { tickFrequency = max; }
        if ( tickFrequency > max ) { tickFrequency = max; }

        Invalidate();
      }
      get
      {
        return tickFrequency;
      }
    }

    [Category( "Appearance" )]
    [Description( "The draw style of the ticks" )]
    public TickType TickStyle
    {
      set
      {
        tickStyle = value;
        Invalidate();
      }
      get
      {
        return tickStyle;
      }
    }

    /// <summary>
    /// Clamped to 1 through the current client height at the moment of setting.
    /// </summary>
    [Category( "Appearance" )]
    [Description( "The height of each tick shown" )]
    public int TickHeight
    {
      set
      {
        tickHeight = value;

        if ( tickHeight <= 0 ) { tickHeight = 1; }
        if ( tickHeight > this.ClientRectangle.Height ) { tickHeight = this.ClientRectangle.Height; }

        Invalidate();
      }
      get
      {
        return tickHeight;
      }
    }

    [Category( "Appearance" )]
    [Description( "The draw style of the knob" )]
    public KnobStyle DrawStyle
    {
      set
      {
        drawStyle = value;
        Invalidate();
      }
      get
      {
        return drawStyle;
      }
    }

    /// <summary>
    /// Raised by a mouse press and by a left-button drag, with this control as sender. The Value
    /// setter does not raise it.
    /// </summary>
    public event EventHandler ValueChanged;

    private System.ComponentModel.Container components = null;
    /// <summary>
    /// The defaults give a 0 to 10 range with the knob in the middle at 5.
    /// </summary>
    private double min, position = 5, max = 10;
    private Image foreImage, rollOverImage;
    private int knobWidth = 12;
    private Color knobColor = SystemColors.Control;
    private Color rollOverColor = SystemColors.ControlLight;
    private Color knobBorderColor = SystemColors.ControlDarkDark;
    private Color tickColor = Color.Black;
    private double tickFrequency = 1;
    private TickType tickStyle = TickType.Bottom;
    private int tickHeight = 3;
    /// <summary>
    /// overKnob is set by the MouseMove hit test and cleared on MouseLeave. Paint uses it to choose
    /// the rollover colours or RollOverImage.
    /// </summary>
    private bool showValue, overKnob;
    private KnobStyle drawStyle = KnobStyle.Rectangle3D;
    /// <summary>
    /// Last painted knob bounds; the initial value only matters until the first paint.
    /// </summary>
    private Rectangle knobRect = new Rectangle( 0, 0, 10, 10 );

    public SpySlider()
    {
      InitializeComponent();

      // ResizeRedraw repaints the whole control on resize, since every coordinate is derived from
      // ClientRectangle.
      SetStyle( ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true );
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
      {
        components.Dispose();
      }

      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.Name = "SpySlider";
      this.Size = new System.Drawing.Size(184, 24);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.SpySlider_Paint);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SpySlider_MouseMove);
      this.MouseLeave += new System.EventHandler(this.SpySlider_MouseLeave);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SpySlider_MouseDown);
    }

    /// <summary>
    /// Clamps position into [min, max]. It is called after each mouse update and by the Value
    /// setter.
    /// </summary>
    private void ValidatePosition()
    {
      if ( position < min ) { position = min; }
      else if ( position > max ) { position = max; }
    }

    private void SpySlider_Paint( object sender, PaintEventArgs e )
    {
      SolidBrush sb = new SolidBrush( Color.Black );
      Pen p = new Pen( sb, 1 );
      Font f = new Font( "Arial", 8 );
      int x;

      e.Graphics.SmoothingMode = SmoothingMode.Default;

      // Four lines around the vertical centre: the upper two use BackColor mixed with black and
      // the lower two use it mixed with white, with short caps at the left and right edges.
      p.Color = SyviNiaColor.MixColor( BackColor, Color.Black, 0.70 );
      e.Graphics.DrawLine( p, 0, ClientRectangle.Height / 2 - 2, 0, ClientRectangle.Height / 2 );
      e.Graphics.DrawLine( p, 0, ClientRectangle.Height / 2 - 2, ClientRectangle.Width - 1, ClientRectangle.Height / 2 - 2 );

      p.Color = SyviNiaColor.MixColor( BackColor, Color.Black, 0.45 );
      e.Graphics.DrawLine( p, 1, ClientRectangle.Height / 2 - 1, ClientRectangle.Width - 2, ClientRectangle.Height / 2 - 1 );

      p.Color = SyviNiaColor.MixColor( BackColor, Color.White, 0.50 );
      e.Graphics.DrawLine( p, 1, ClientRectangle.Height / 2, ClientRectangle.Width - 2, ClientRectangle.Height / 2 );

      p.Color = SyviNiaColor.MixColor( BackColor, Color.White, 0.70 );
      e.Graphics.DrawLine( p, 0, ClientRectangle.Height / 2 + 1, ClientRectangle.Width - 1, ClientRectangle.Height / 2 + 1 );
      e.Graphics.DrawLine( p, ClientRectangle.Width - 1, ClientRectangle.Height / 2 - 1, ClientRectangle.Width - 1, ClientRectangle.Height / 2 + 1 );

      // Ticks start at min and step by tickFrequency while not above max. The tickFrequency > 0
      // test keeps a step of zero from looping without advancing.
      if ( tickFrequency > 0 & tickStyle != TickType.None )
      {
        for ( double d = min; d <= max; d += tickFrequency )
        {
          // Uses the same mapping as the knob, so a tick sits under the knob centre at that value.
          // Example: width 184, knobWidth 12 and range 0..10 give 172 / 10 = 17.2 px per unit, so
          // d = 1 lands at 6 + 17 = 23. The int width becomes a double in the division.
          x = knobWidth / 2 + ( int ) ( ( d - min ) * ( ( ClientRectangle.Width - knobWidth ) / ( max - min ) ) );

          switch ( tickStyle )
          {
            case TickType.Top:
              p.Color = tickColor;
              e.Graphics.DrawLine( p, x, 0, x, tickHeight );
              p.Color = Library.SyviNiaColor.MixColor( tickColor, Color.White, 0.50 );
              e.Graphics.DrawLine( p, x + 1, 0, x + 1, tickHeight );
              break;
            case TickType.Bottom:
              p.Color = tickColor;
              e.Graphics.DrawLine( p, x, ClientRectangle.Height - ( tickHeight + 1 ), x, ClientRectangle.Height - 1 );
              p.Color = Library.SyviNiaColor.MixColor( tickColor, Color.White, 0.50 );
              e.Graphics.DrawLine( p, x + 1, ClientRectangle.Height - ( tickHeight + 1 ), x + 1, ClientRectangle.Height - 1 );
              break;
            case TickType.Both:
              p.Color = tickColor;
              e.Graphics.DrawLine( p, x, 0, x, tickHeight );
              e.Graphics.DrawLine( p, x, ClientRectangle.Height - ( tickHeight + 1 ), x, ClientRectangle.Height - 1 );
              p.Color = Library.SyviNiaColor.MixColor( tickColor, Color.White, 0.50 );
              e.Graphics.DrawLine( p, x + 1, 0, x + 1, tickHeight );
              e.Graphics.DrawLine( p, x + 1, ClientRectangle.Height - ( tickHeight + 1 ), x + 1, ClientRectangle.Height - 1 );
              break;
            case TickType.Full:
              p.Color = tickColor;
              e.Graphics.DrawLine( p, x, 0, x, ClientRectangle.Height - 1 );
              p.Color = Library.SyviNiaColor.MixColor( tickColor, Color.White, 0.50 );
              e.Graphics.DrawLine( p, x + 1, 0, x + 1, ClientRectangle.Height - 1 );
              break;
          }
        }
      }

      // Knob centre. Example: width 184, knobWidth 12, range 0..10 and position 5 give 172 * 5 /
      // 10 + 6 = 92, so knobRect.X = 86.
      x = ( int ) ( ( ClientRectangle.Width - knobWidth ) * ( position - min ) / ( max - min ) + knobWidth / 2 );

      if ( foreImage != null )
      {
        knobRect = new Rectangle( x - knobWidth / 2, 0, knobWidth, ClientRectangle.Height );

        if ( overKnob & rollOverImage != null )
        {
          e.Graphics.DrawImage( rollOverImage, knobRect );
        }
        else
        {
          e.Graphics.DrawImage( foreImage, knobRect );
        }
      }
      else
      {
        switch ( drawStyle )
        {
          case KnobStyle.Circle:
            // Circle of diameter knobWidth, centred one pixel above the track centre. The
            // highlight ellipse sits 18% in from the top-left and is 40% of the diameter; for
            // knobWidth 12 that is offset 2 and size 4 after truncation.
            knobRect = new Rectangle( x - knobWidth / 2, ClientRectangle.Height / 2 - knobWidth / 2 - 1, knobWidth, knobWidth );

            sb.Color = overKnob ? rollOverColor : knobColor;
            // Anti-aliasing is switched on only here. Each paint resets it to Default at the
            // start, so the track, ticks and rectangles are drawn without it.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillEllipse( sb, knobRect );

            sb.Color = overKnob ? Library.SyviNiaColor.MixColor( rollOverColor, Color.White, 0.70 ) : Library.SyviNiaColor.MixColor( knobColor, Color.White, 0.70 );
            e.Graphics.FillEllipse( sb, knobRect.X + ( int ) ( knobWidth * 0.180 ), knobRect.Y + ( int ) ( knobWidth * 0.180 ), ( int ) ( knobWidth * 0.400 ), ( int ) ( knobWidth * 0.400 ) );

            p.Color = knobBorderColor;
            e.Graphics.DrawEllipse( p, knobRect.X, knobRect.Y, knobRect.Width, knobRect.Height );
            break;
          case KnobStyle.Rectangle3D:
            // Two-pixel bevel: the outer and inner top and left edges use mixes with white, and
            // the bottom and right edges use mixes with black. The inner ring is inset by one
            // pixel.
            knobRect = new Rectangle( x - knobWidth / 2, 0, knobWidth, ClientRectangle.Height );

            sb.Color = overKnob ? rollOverColor : knobColor;
            e.Graphics.FillRectangle( sb, knobRect );

            p.Color = overKnob ? Library.SyviNiaColor.MixColor( rollOverColor, Color.White, 0.70 ) : Library.SyviNiaColor.MixColor( knobColor, Color.White, 0.70 );
            e.Graphics.DrawLine( p, knobRect.X + 1, knobRect.Y + 1, knobRect.X + knobRect.Width - 2, knobRect.Y + 1 );
            e.Graphics.DrawLine( p, knobRect.X + 1, knobRect.Y + 1, knobRect.X + 1, knobRect.Y + knobRect.Height - 2 );

            p.Color = overKnob ? Library.SyviNiaColor.MixColor( rollOverColor, Color.White, 0.50 ) : Library.SyviNiaColor.MixColor( knobColor, Color.White, 0.50 );
            e.Graphics.DrawLine( p, knobRect.X, knobRect.Y, knobRect.X + knobRect.Width - 1, knobRect.Y );
            e.Graphics.DrawLine( p, knobRect.X, knobRect.Y, knobRect.X, knobRect.Y + knobRect.Height - 1 );

            p.Color = overKnob ? Library.SyviNiaColor.MixColor( rollOverColor, Color.Black, 0.70 ) : Library.SyviNiaColor.MixColor( knobColor, Color.Black, 0.70 );
            e.Graphics.DrawLine( p, knobRect.X + 1, knobRect.Y + knobRect.Height - 2, knobRect.X + knobRect.Width - 2, knobRect.Y + knobRect.Height - 2 );
            e.Graphics.DrawLine( p, knobRect.X + knobRect.Width - 2, knobRect.Y + knobRect.Height - 2, knobRect.X + knobRect.Width - 2, knobRect.Y + 1 );

            p.Color = overKnob ? Library.SyviNiaColor.MixColor( rollOverColor, Color.Black, 0.50 ) : Library.SyviNiaColor.MixColor( knobColor, Color.Black, 0.50 );
            e.Graphics.DrawLine( p, knobRect.X, knobRect.Y + knobRect.Height - 1, knobRect.X + knobRect.Width - 1, knobRect.Y + knobRect.Height - 1 );
            e.Graphics.DrawLine( p, knobRect.X + knobRect.Width - 1, knobRect.Y + knobRect.Height - 1, knobRect.X + knobRect.Width - 1, knobRect.Y );
            break;
          default:
            // RectangleFlat and any other value: a filled rectangle with a one-pixel border. Width
            // - 1 and Height - 1 keep the border inside knobRect.
            knobRect = new Rectangle( x - knobWidth / 2, 0, knobWidth, ClientRectangle.Height );

            sb.Color = overKnob ? rollOverColor : knobColor;
            e.Graphics.FillRectangle( sb, knobRect );

            p.Color = knobBorderColor;
            e.Graphics.DrawRectangle( p, knobRect.X, knobRect.Y, knobRect.Width - 1, knobRect.Height - 1 );
            break;
        }
      }

      if ( showValue )
      {
        int lx, ly;

        // The label goes right of the knob unless the knob's left edge is more than Width - 40; in
        // that case it goes 25 px to its left. With width 184 the switch happens past X = 144.
        if ( knobRect.X > ClientRectangle.Width - 40 )
        {
          lx = knobRect.X - 25;
          ly = knobRect.Y - 2;
        }
        else
        {
          lx = knobRect.X + knobRect.Width + 5;
          ly = knobRect.Y - 2;
        }

        sb.Color = ForeColor;
        e.Graphics.DrawString( Library.Sizing.ToSize( position ), f, sb, lx, ly );
      }
    }

    private void SpySlider_MouseDown( object sender, MouseEventArgs e )
    {
      // Inverse of the knob mapping, so the knob centre jumps under the pointer. Example: X = 92
      // with width 184, knobWidth 12 and range 0..10 gives (92 - 6) / 172 * 10 = 5. Clicks in the
      // end margins give values outside the range, which ValidatePosition clamps.
      position = ( double ) ( e.X - knobWidth / 2 ) / ( double ) ( ClientRectangle.Width - knobWidth ) * ( max - min ) + min;
      ValidatePosition();

      Invalidate();
      // ValueChanged fires on every press, even when the value is unchanged.
      if ( ValueChanged != null ) { ValueChanged.Invoke( sender, new EventArgs() ); }
    }

    private void SpySlider_MouseMove( object sender, MouseEventArgs e )
    {
      // Horizontal-only hit test against the knob painted last. With knobRect.X 86 and knobWidth
      // 12 the centre is 92, so X from 86 to 98 counts as over the knob.
      overKnob = ( Math.Abs( e.X - ( knobRect.X + knobWidth / 2 ) ) <= knobWidth / 2 );

      // Dragging with the left button reuses the press mapping, and ValueChanged fires on every
      // move while the button is held.
      if ( e.Button == MouseButtons.Left )
      {
        position = ( double ) ( e.X - knobWidth / 2 ) / ( double ) ( ClientRectangle.Width - knobWidth ) * ( max - min ) + min;
        ValidatePosition();

        if ( ValueChanged != null ) { ValueChanged.Invoke( sender, new EventArgs() ); }
      }

      // Repaints on every move, dragging or not, so the rollover look follows the pointer.
      Invalidate();
    }

    private void SpySlider_MouseLeave( object sender, EventArgs e )
    {
      overKnob = false;
      Invalidate();
    }
  }
}
