using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;

namespace SyviNia.Library
{
	public struct TwoFloats
	{
		public float One, Two;

		public TwoFloats( float one, float two )
		{
			One = one;
			Two = two;
		}
	}
	
	/// <summary>
	/// Our description of a graph point.
	/// </summary>
	[Serializable]
	public sealed class GraphPoint : IComparable
	{
		GraphSeries Owner;
		DateTime time;
		string text;
		PointF location;	// (x,y) position of this point
		object data;		// any piece of user data associated with this point
		Color foreColor, backColor;
		Shape shape;
		float size;

		/// <summary>
		/// Local fonts are not serialised.
		/// </summary>
		[NonSerialized]
		Font textFont;		// for this point only

		bool visible;		// can be set on the designer or in source code.

		public GraphPoint( GraphSeries owner, PointF location )
		{
			this.location = location;
			this.time = DateTime.Now;
			if ( owner == null )
			{
				// use our own defaults
				this.foreColor = Color.White;
				this.backColor = Color.Black;
				this.size = 10.0f;
				this.shape = Shape.Circle;
				this.visible = true;
			}
			else
			{
				// A point copies its series' style once at creation; later series changes do not
				// reach existing points.
				this.visible = owner.ShowPoints;
				this.foreColor = owner.ForeColor;
				this.backColor = owner.BackColor;
				this.size = owner.Size;
				this.shape = owner.Shape;
			}
			this.Owner = owner;
		}

		/// <summary>
		/// Resolves to the owner constructor with a null series, so the fixed white-on-black
		/// defaults apply at (0, 0).
		/// </summary>
		public GraphPoint()
			: this( null )
		{
		}

		public GraphPoint( GraphSeries owner ) 
			: this( owner, new PointF( 0F, 0F ) )
		{
		}

		/// <summary>
		/// Only the per-point font holds an unmanaged resource; the class does not implement
		/// IDisposable, so callers must call this themselves.
		/// </summary>
		public void Dispose()
		{
			// need to properly release memory
			if ( this.textFont != null )
			{
				this.textFont.Dispose();
			}
		}

		/// <summary>
		/// Would mahe more sense to use an interface to enforce an ICloneable but since it'
		/// only for one special case, we don't need it
		/// </summary>
		public void DeepClone( out GraphPoint gp, GraphSeries owner, float normalisation )
		{
			// Constructing with the new owner first takes that series' defaults, which the
			// following lines then overwrite with this point's values.
			gp = new GraphPoint( owner );
			gp.BackColor = this.BackColor;
			gp.ForeColor = this.ForeColor;
			// Only Y is divided, so a normalisation of 2 turns (5, 8) into (5, 4); a zero
			// normalisation gives infinity or NaN rather than an exception.
			gp.Location = new PointF( this.Location.X, this.Location.Y/normalisation );
			gp.Shape = this.Shape;
			gp.Size = this.Size;
			gp.Text = this.Text;
			// The clone never holds a font, so disposing it never touches this point's font.
			gp.TextFont = null;		// we cannot clone it so discard it - we would have to have
									// a copy constructor.
			gp.Data = this.Data;	// may backfire on our cloning since it is simply a reference
			gp.Time = this.Time;
		}

		public void Normalise( float normalisation )
		{
			this.Location = new PointF( this.Location.X, this.Location.Y/normalisation );
		}

		public void NormaliseSize( float normalisation )
		{
			this.Size = this.Size/normalisation;
		}

		#region Interface and classes to implement sorting on GraphPoint objects.
		// implement - for sorting points - order by X axis
		int IComparable.CompareTo( object obj ) // just sort by the X axis value
		{
			// Math.Sign keeps the result at -1, 0 or 1 so small float differences are not lost by
			// a cast to int. Comparing against a non-GraphPoint throws InvalidCastException.
			return Math.Sign( this.Location.X - ((GraphPoint)obj).Location.X );
		}
		/// <summary>
		/// Returns a comparer with the same X ordering, for sorts that take an IComparer.
		/// </summary>
		public static IComparer SortXAxis()
		{
			return new sortXAxisHelper();
		}
		private class sortXAxisHelper : IComparer
		{
			int IComparer.Compare( object a, object b ) // just sort by the X axis value
			{
				return Math.Sign( ((GraphPoint)a).Location.X - ((GraphPoint)b).Location.X );
			}
		}
		#endregion
		#region Properties - get, set public GraphPoint
		public DateTime Time
		{
			get{ return time; }
			set{ time = value;}
		}
		public string Text
		{
			get{ return text; }
			set{ text = value; }
		}
		public PointF Location
		{
			get{ return location; }
			set{ location = value; }
		}
		public object Data
		{
			get{ return data; }
			set{ data = value; }
		}
		public Color ForeColor
		{
			get{ return foreColor; }
			set{ foreColor = value; }
		}
		public Color BackColor
		{
			get{ return backColor; }
			set{ backColor = value; }
		}
		public Shape Shape
		{
			get{ return shape; }
			set{ shape = value; }
		}
		public float Size
		{
			get{ return size; }
			set{ size = value; }
		}
		/// <summary>
		/// The font is left out of XML as well as binary serialisation, so a deserialised point
		/// always has a null font.
		/// </summary>
		[XmlIgnore]
		public Font TextFont
		{
			get{ return textFont; }
			set{ textFont = value; }
		}
		public bool Visible
		{
			get{ return visible; }
			set{ visible = value; }
		}
		#endregion
	}

	public class AxisLabel
	{
		float position;
		string text;

		public float Position
		{
			get{ return position; }
			set{ position = value; }
		}

		public string Text
		{
			get{ return text; }
			set{ text = value; }
		}
	}
	
	/// <summary>
	/// Just use a simple collection base class
	/// </summary>
	public class AxisLabels : System.Collections.CollectionBase
	{
		public AxisLabel this[int index]
		{
			get{ return (AxisLabel)List[index]; }
		}

		public void Remove(AxisLabel axisLabel)
		{
			List.Remove (axisLabel);
		}
		
		/// <summary>
		/// Add a text string at some axis position
		/// </summary>
		/// <param name="position"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		public int Add(float position, string text )
		{
			AxisLabel al = new AxisLabel();
			al.Position = position;
			al.Text = text;
			// Returns the index the new label was stored at.
			return List.Add( al );
		}
	}

	/// <summary>
	/// Base class for an axis in a graph - we prefer to drag and drop axes to make a control.
	/// </summary>
	public abstract class GraphAxis 
	{
		object owner;				// the owner of this axis control where we can request an update
		AxisLabels axisLabels = new AxisLabels();
		string text = "";
		Color foreColor = Color.Black;
		Color backColor = Color.Gray;
		Color gridColor = Color.Gray;
		bool showTicks = true;	// show ticks?
		bool showGrid = false;	// grid lines?
		bool showText = false;	// show the axis name?
		Font font;				// what font to draw with (maybe null)
		AxisDirection axisDirection;	// mostly just repres. the owner flag

		public GraphAxis( object owner, AxisDirection axisDirection )
		{
			this.Owner = owner;
			this.axisDirection = axisDirection;
		}

		public GraphAxis() : this( null, AxisDirection.X )
		{
		}

		public object Owner
		{
			get{ return owner; }
			set{ owner = value; }
		}

		public AxisLabels AxisLabels
		{
			get{ return axisLabels; }
			set{ axisLabels = value; }
		}

		public string Text
		{
			get{ return text; }
			// Every visual setter repaints the owner, but only when the owner is a Control; for
			// any other owner the change shows only on the next repaint.
			set{ text = value; InvalidateOwner(); }
		}

		public Color ForeColor
		{
			get{ return foreColor; }
			set{ foreColor = value; InvalidateOwner(); }
		}

		public Color BackColor
		{
			get{ return backColor; }
			set{ backColor = value; InvalidateOwner(); }
		}

		public Color GridColor 
		{ 
			get{ return gridColor; } 
			set{ gridColor = value; InvalidateOwner(); }
		}

		public bool ShowTicks
		{
			get{ return showTicks; }
			set{ showTicks = value; InvalidateOwner(); }
		}

		public bool ShowGrid
		{
			get{ return showGrid; }
			set{ showGrid = value; InvalidateOwner(); }
		}

		public bool ShowText
		{
			get{ return showText; }
			set{ showText = value; InvalidateOwner(); }
		}

		public Font Font
		{
			get{ return font; }
			set{ font = value; InvalidateOwner(); }
		}

		public AxisDirection AxisDirection
		{
			get{ return axisDirection; }
			// Changing direction does not invalidate the owner, unlike the other setters.
			set{ axisDirection = value; }
		}

		/// <summary>
		/// Always override this since we need to ensure that our size keeps
		/// up with label changes
		/// </summary>
		public virtual string LongestLabel
		{
			get{ return "";}
		}

		protected virtual void RefreshAxisLabels()
		{
		}

		/// <summary>
		/// For us we only need 2 pixels extent since we are 
		/// assuming this is the X axis - we will use our bottom
		/// sibling to measure the width needed for PaintLabels or PaintText
		/// methods. No need for g at the moment.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		public virtual int Extent( Graphics g, Rectangle rect )
		{
			// Two pixels match the 2.0 pen width used by Paint for the axis line.
			return 2;
		}

		public virtual void Paint (Graphics g, Rectangle axisRect, Rectangle chartRect)
		{
			// The string format, brush and pen made here are not disposed.
			StringFormat sf = new StringFormat (StringFormat.GenericDefault);
			sf.Alignment = StringAlignment.Center;
			SolidBrush sb = new SolidBrush( foreColor );
			Pen p = new Pen( ForeColor, 2.0F );

			if ( this.axisDirection == AxisDirection.X )
			{
				// The X axis line runs along the top edge and the title sits at the bottom of the
				// rectangle.
				sf.LineAlignment = StringAlignment.Far;
				g.DrawLine( p, axisRect.Left, axisRect.Top, axisRect.Right, axisRect.Top );
			}
			else
			{
				// The Y axis line runs along the right edge and the title is drawn vertically.
				sf.FormatFlags = StringFormatFlags.DirectionVertical;
				g.DrawLine( p, axisRect.Right, axisRect.Top, axisRect.Right, axisRect.Bottom );
			}

			// The title is drawn only when enabled and a font is set; a null font silently skips
			// it.
			if ( showText && ( font != null ) )
			{
				g.DrawString( text, font, sb, axisRect, sf );
			}
		}

		protected void InvalidateOwner()
		{
			if ( owner is Control )
			{
				((Control)owner).Invalidate();
			}
		}
	}

	public class FormatLabelEventArgs
	{
		public float Value;
		public string Label = "";
		public int Column;

		/// <summary>
		/// Column keeps its default of zero with this constructor.
		/// </summary>
		public FormatLabelEventArgs(float value, string label)
		{
			this.Value = value;
			this.Label = label;
		}

		public FormatLabelEventArgs(float value, string label, int column)
		{
			this.Value = value;
			this.Label = label;
			this.Column = column;
		}
	}
}
