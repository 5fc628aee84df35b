/*
 * A flat, owner-drawn button that lays out an optional image and a caption side by side, and
 * redraws whenever a property or the mouse state changes. Mouse overrides move a private state
 * between None, Hover and Down. Every property setter calls Invalidate, so all drawing happens in
 * OnPaint. OnPaint calls RenderBackground, which is empty here, and then RenderForeground, which
 * calls RenderCaption; derived classes hook in by overriding those two and reading State and
 * Selected. The greyed image for the disabled look is built lazily and cached until Image or
 * ImageIndex changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SyviNia.Controls
{
  [DesignerCategory("Code")]
  [DefaultEvent("Click")]
  public class SpyButton : UserControl
  {
    /// <summary>
    /// Mouse-driven state: Down while a button is pressed, Hover after release or on enter, None
    /// after leave. It is independent of selected, which only the Selected property changes.
    /// </summary>
    private SpyButtonState state;
    protected bool selected;
    private SpyButtonAlignment alignment;
    private ImageList imageList;
    private int imageIndex = -1;
    /// <summary>
    /// Greyed copy of image used while the control is disabled. RenderCaption builds it on first
    /// need, and the Image and ImageIndex setters set it back to null so it is rebuilt.
    /// </summary>
    private Bitmap disabledImage;
    private Image image;
    private int gapSize = 4;
    private Color color = SystemColors.Control;
    private Color colorTextDown = SystemColors.ControlText;
    private Color colorTextHover = SystemColors.ControlText;
    private Color colorTextSelected = SystemColors.ControlText;
    private Color colorTextNormal = SystemColors.ControlText;

    private void InitializeComponent()
    {
      this.Name = "TestControl";
    }

    public SpyButton()
    {
      InitializeComponent();

      // Together these styles route all drawing through OnPaint into an off-screen buffer, which
      // is why each setter only needs to call Invalidate.
      SetStyle( ControlStyles.DoubleBuffer, true );
      SetStyle( ControlStyles.AllPaintingInWmPaint, true );
      SetStyle( ControlStyles.UserPaint, true );

      state = SpyButtonState.None;
      Height = 24;
      Width = 112;
    }

    /// <summary>
    /// Read-only for derived classes, so their RenderBackground or RenderForeground can choose
    /// visuals by mouse state.
    /// </summary>
    protected SpyButtonState State
    {
      get
      {
        return state;
      }
    }

    [Browsable( true )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
    [DefaultValue( false )]
    [Description( "Is this button 'Selected'?  This is akin to a 'down' state for toolbar buttons." )]
    public bool Selected
    {
      get
      {
        return selected;
      }
      set
      {
        selected = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
    [DefaultValue( "" )]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    [DefaultValue( SpyButtonAlignment.Left )]
    public SpyButtonAlignment Alignment
    {
      get
      {
        return alignment;
      }
      set
      {
        alignment = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    [DefaultValue( 4 )]
    public int GapSize
    {
      get
      {
        return gapSize;
      }
      set
      {
        gapSize = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    public ImageList ImageList
    {
      get
      {
        return imageList;
      }
      set
      {
        imageList = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    [DefaultValue( -1 )]
    public int ImageIndex
    {
      get
      {
        return imageIndex;
      }
      set
      {
        imageIndex = value;
        Invalidate();
        disabledImage = null;
      }
    }

    [Browsable( true )]
    [DefaultValue( null )]
    public Image Image
    {
      get
      {
        return image;
      }
      set
      {
        image = value;
        Invalidate();
        disabledImage = null;
      }
    }

    [Browsable( true )]
    public virtual Color Color
    {
      get
      {
        return color;
      }
      set
      {
        color = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    public Color ColorTextDown
    {
      get
      {
        return colorTextDown;
      }
      set
      {
        colorTextDown = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    public Color ColorTextHover
    {
      get
      {
        return colorTextHover;
      }
      set
      {
        colorTextHover = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    public Color ColorTextSelected
    {
      get
      {
        return colorTextSelected;
      }
      set
      {
        colorTextSelected = value;
        Invalidate();
      }
    }

    [Browsable( true )]
    public Color ColorTextNormal
    {
      get
      {
        return colorTextNormal;
      }
      set
      {
        colorTextNormal = value;
        Invalidate();
      }
    }

    protected void RenderCaption( Graphics g )
    {
      SizeF s;
      SizeF ss = new SizeF( 0, 0 );
      PointF p = new PointF( 0, 0 );
      PointF pp;
      Brush textBrush;

      // Brush precedence is disabled grey, then Down, Hover, Selected, Normal. A selected button
      // under the mouse therefore shows ColorTextHover.
      if ( !Enabled ) { textBrush = new SolidBrush( Color.FromArgb( 128, 128, 128 ) ); }
      else if ( state == SpyButtonState.Down ) { textBrush = new SolidBrush( ColorTextDown ); }
      else if ( state == SpyButtonState.Hover ) { textBrush = new SolidBrush( ColorTextHover ); }
      else if ( selected ) { textBrush = new SolidBrush( ColorTextSelected ); }
      else { textBrush = new SolidBrush( ColorTextNormal ); }

      // A directly assigned Image wins over the image list; an imageIndex of -1 or below means no
      // list image.
      bool hasImage = ( image != null || ( imageList != null && imageIndex > -1 ) );
      SizeF imageSize = hasImage ? ( image != null ? new SizeF( image.Width, image.Height ) : ( imageList != null ? new SizeF( imageList.ImageSize.Width, imageList.ImageSize.Height ) : SizeF.Empty ) ) : SizeF.Empty;

      StringFormat sf = new StringFormat();
      sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;

      if ( hasImage )
      {
        ss.Width += imageSize.Width;
        ss.Height += imageSize.Height;
      }

      if ( Text != "" )
      {
        // Width comes from the caption, but height comes from the sample "Wg", so the text block
        // height does not depend on which letters the caption contains.
        s = new SizeF( g.MeasureString( Text, Font, PointF.Empty, sf ).Width, g.MeasureString( "Wg", Font, PointF.Empty, sf ).Height );
        ss.Width += s.Width;
        ss.Height = Math.Max( ss.Height, s.Height );
      }
      else
      {
        s = SizeF.Empty;
      }

      // The gap is added only when both an image and text are present.
      if ( hasImage && Text != "" ) { ss.Width += GapSize; }

      // ss is the combined block size. Example: a 112x24 button with a 16x16 image, a caption 40
      // wide and 13 high, and gap 4 gives ss = 60x16. Left then gives p = (6, 4), Right gives (46,
      // 4), and any other alignment centres at (26, 4). Height / 2 and Width / 2 are integer
      // divisions done before the float subtraction.
      switch ( alignment )
      {
        case SpyButtonAlignment.Left:
          p = new PointF( 6, Height / 2 - ss.Height / 2 );
          break;
        case SpyButtonAlignment.Right:
          p = new PointF( Width - ss.Width - 6, Height / 2 - ss.Height / 2 );
          break;
        default:
          p = new PointF( Width / 2 - ss.Width / 2, Height / 2 - ss.Height / 2 );
          break;
      }

      // Shifts the whole block one pixel down and right while pressed, giving a pushed-in look.
      if ( state == SpyButtonState.Down )
      {
        p.X += 1;
        p.Y += 1;
      }

      // Text origin: after the image and gap, vertically centred inside ss. With the example above
      // (unpressed, Left), pp = (6 + 16 + 4, 4 + 8 - 6.5) = (26, 5.5).
      pp = ( Text != null ? ( hasImage ? new PointF( p.X + imageSize.Width + GapSize, p.Y + ss.Height / 2f - s.Height / 2f ) : p ) : PointF.Empty );

      if ( hasImage )
      {
        if ( image != null )
        {
          if ( !Enabled )
          {
            if ( disabledImage == null )
            {
              // The cast requires Image to hold a Bitmap. The result is reused on later disabled
              // paints until the cache is cleared.
              disabledImage = Library.EyeCandy.Saturate( ( Bitmap ) image, 0, 0 );
            }

            g.DrawImage( disabledImage, p.X, p.Y );
          }
          else
          {
            g.DrawImage( image, p.X, p.Y );
          }
        }
        else if ( imageList != null && imageIndex > -1 )
        {
          // Image-list images are drawn at truncated integer coordinates and get no separate
          // disabled rendering here.
          imageList.Draw( g, ( int ) p.X, ( int ) p.Y, imageIndex );
        }
      }

      if ( Text != "" )
      {
        g.DrawString( Text, Font, textBrush, pp.X, pp.Y, sf );
      }
    }

    /// <summary>
    /// Background is painted first and foreground second, so anything a subclass paints in
    /// RenderBackground ends up under the caption.
    /// </summary>
    protected override void OnPaint( PaintEventArgs e )
    {
      RenderBackground( e.Graphics );
      RenderForeground( e.Graphics );
    }

    protected virtual void RenderBackground( Graphics g ) { }

    protected virtual void RenderForeground( Graphics g )
    {
      RenderCaption( g );
    }

    protected override void OnResize( EventArgs e )
    {
      base.OnResize( e );
      // The layout depends on Width and Height, so a resize must repaint.
      Invalidate();
    }

    /// <summary>
    /// The base call raises MouseDown first, so its handlers still see the previous state; the
    /// repaint then shows the pressed look.
    /// </summary>
    protected override void OnMouseDown( MouseEventArgs e )
    {
      base.OnMouseDown( e );
      state = SpyButtonState.Down;
      Invalidate();
    }

    protected override void OnMouseUp( MouseEventArgs e )
    {
      base.OnMouseUp( e );
      // Release goes to Hover, not None; None comes only from OnMouseLeave.
      state = SpyButtonState.Hover;
      Invalidate();
    }

    protected override void OnMouseEnter( EventArgs e )
    {
      base.OnMouseEnter( e );
      state = SpyButtonState.Hover;
      Invalidate();
    }

    protected override void OnMouseLeave( EventArgs e )
    {
      base.OnMouseLeave( e );
      state = SpyButtonState.None;
      Invalidate();
    }
  }
}
