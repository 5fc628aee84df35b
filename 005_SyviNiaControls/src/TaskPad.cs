/*
 * A panel, docked left by default, that hosts TaskPadGroup children and pushes appearance changes
 * down to them. The three appearance setters and IColorable.UpdateColors all go through
 * UpdateAesthetics. The panel also records each child's index when it is added and, when a hidden
 * child becomes visible again, moves it back to that index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
  public class TaskPad : Panel, Library.IColorable
  {
    private bool fadeGroupHeader;
    private Image iconExpanded, iconCollapsed;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Child index captured when each control was added; the entry is dropped when the control is
    /// removed.
    /// </summary>
    private System.Collections.Generic.Dictionary<Control, int> childOrder = new System.Collections.Generic.Dictionary<Control, int>();

    public TaskPad()
    {
      InitializeComponent();

      SetStyle( ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true );

      BackColor = SystemColors.ControlDarkDark;
      ForeColor = SystemColors.ControlLightLight;
      Padding = new Padding( 8, 8, 8, 8 );
      Dock = DockStyle.Left;
    }

    [Browsable( true )]
    [DefaultValue( false )]
    public bool FadeGroupHeader
    {
      set
      {
        fadeGroupHeader = value;
        UpdateAesthetics();
      }
      get
      {
        return fadeGroupHeader;
      }
    }

    [Browsable( true )]
    public Image IconExpanded
    {
      set
      {
        iconExpanded = value;
        UpdateAesthetics();
      }
      get
      {
        return iconExpanded;
      }
    }

    [Browsable( true )]
    public Image IconCollapsed
    {
      set
      {
        iconCollapsed = value;
        UpdateAesthetics();
      }
      get
      {
        return iconCollapsed;
      }
    }

    internal void UpdateAesthetics()
    {
      // Only TaskPadGroup children are told to refresh; other children are left alone.
      foreach ( Control c in Controls ) { if ( c is TaskPadGroup ) { ( ( TaskPadGroup ) c ).UpdateAesthetics(); } }
      Invalidate();
    }

    protected override void OnControlAdded( ControlEventArgs e )
    {
      base.OnControlAdded( e );

      // The ContainsKey guard keeps one entry and one VisibleChanged subscription per control
      // while it stays added.
      if ( !childOrder.ContainsKey( e.Control ) )
      {
        childOrder.Add( e.Control, Controls.IndexOf( e.Control ) );
        e.Control.VisibleChanged += new EventHandler( child_VisibleChanged );
      }
    }

    protected override void OnControlRemoved( ControlEventArgs e )
    {
      base.OnControlRemoved( e );

      if ( childOrder.ContainsKey( e.Control ) ) { childOrder.Remove( e.Control ); }
    }

    private void child_VisibleChanged( object sender, EventArgs e )
    {
      Control c = ( Control ) sender;

      if ( c.Visible && childOrder.ContainsKey( c ) )
      {
        // Restores the recorded index when the child becomes visible; hiding a child changes
        // nothing.
        Controls.SetChildIndex( c, childOrder[ c ] );
      }
    }

    void Library.IColorable.UpdateColors()
    {
      UpdateAesthetics();
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null ) { components.Dispose(); }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
  }
}
