using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Text;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// The result of a hit test: the element type found, plus an index.
	/// </summary>
	public struct ViewHitTestInfo
	{
		internal ViewHitTestInfo(ViewHitTestType type, int index)
		{
			// Undefined enum values are rejected so Type always names a real element.
			if (!Enum.IsDefined(typeof(ViewHitTestType), type))
			{
				throw new ArgumentException("Value given for parameter 'type' is not defined in the ViewHitTestType enum", "type");
			}

			Type	= type;
			Index	= index;
		}

		public override int GetHashCode()
		{
			return Index ^ (int) Type;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is ViewHitTestInfo))
			{
				return false;
			}

			ViewHitTestInfo	other	= (ViewHitTestInfo) obj;
			return base.Equals(obj) && other.Type == Type && other.Index == Index;
		}

		public ViewHitTestType	Type;
		public int				Index;
	}

	[Serializable]
	public delegate void ViewNeedDataEventHandler(object sender, ViewNeedDataEventArgs e);

	/// <summary>
	/// Passed to the handler that fills a row on demand. The item is required and filled in place.
	/// </summary>
	public class ViewNeedDataEventArgs
	{
		public ViewNeedDataEventArgs(int index, ViewItem item)
		{
			if (item == null)
			{
				throw new System.ArgumentNullException("item", "Parameter 'item' can not be null.");
			}

			this.item	= item;
			this.index	= index;
		}

		public int		Index	{get {return index;}}
		public ViewItem	Item	{get {return item;}}

		private int				index;
		private ViewItem		item;
	}

	[Serializable]
	public delegate void ViewColumnChangedEventHandler(object sender, ViewColumnChangedEventArgs e);

	public class ViewColumnChangedEventArgs
	{
		public ViewColumnChangedEventArgs(ViewColumn column)
		{
			this.column	= column;
		}

		public ViewColumn	Column	{get {return column;}}

		private ViewColumn	column	= null;
	}

	[Serializable]
	public delegate void ViewStateClickedEventHandler(object sender, ViewStateClickedEventArgs e);

	public class ViewStateClickedEventArgs
	{
		public ViewStateClickedEventArgs(int itemIndex)
		{
			this.itemIndex	= itemIndex;
		}

		public int ItemIndex	{get {return itemIndex;}}

		private int		itemIndex	= -1;
	}

	[Serializable]
	public delegate void ViewSelectionChangedEventHandler(object sender, ViewSelectionChangedEventArgs e);

	/// <summary>
	/// When ItemsKnown is false, RangeStart and RangeEnd are -1 and the change covers no stated
	/// range.
	/// </summary>
	public class ViewSelectionChangedEventArgs
	{
		public ViewSelectionChangedEventArgs()
		{
			selected	= false;
			itemsKnown	= false;
			rangeStart	= -1;
			rangeEnd	= -1;
		}

		public ViewSelectionChangedEventArgs(bool selected)
		{
			this.selected	= selected;
			itemsKnown		= false;
			rangeStart		= -1;
			rangeEnd		= -1;
		}

		public ViewSelectionChangedEventArgs(bool selected, int itemIndex)
		{
			this.selected	= selected;
			itemsKnown		= true;
			rangeStart		= itemIndex;
			rangeEnd		= itemIndex;
		}

		public ViewSelectionChangedEventArgs(bool selected, int rangeStart, int rangeEnd)
		{
			itemsKnown			= true;
			this.selected		= selected;
			this.rangeStart		= rangeStart;
			this.rangeEnd		= rangeEnd;
		}

		public bool Selected	{get {return selected;}}

		public bool	ItemsKnown
		{
			get {return itemsKnown;}
		}

		public int	RangeStart
		{
			get {return rangeStart;}
		}

		public int	RangeEnd
		{
			get {return rangeEnd;}
		}

		private bool	selected;

		private bool	itemsKnown;
		private int		rangeStart;
		private int		rangeEnd;
	}
	
	[Serializable]
	public delegate void ViewLinkClickedEventHandler(object sender, ViewLinkClickedEventArgs e);

	public class ViewLinkClickedEventArgs
	{
		public ViewLinkClickedEventArgs(int column, int item)
		{
			this.column	= column;
			this.item	= item;
		}

		public int Column		{get {return column;}}
		public int ItemIndex	{get {return item;}}

		private int		column;
		private int		item;
	}

	[Serializable]
	public delegate void ViewOwnerDrawCellEventHandler(object sender, ViewOwnerDrawCellEventArgs e);

	public class ViewOwnerDrawCellEventArgs
	{
		public ViewOwnerDrawCellEventArgs(int column, int item, Graphics g, Rectangle cellArea)
		{
			this.column		= column;
			this.item		= item;
			this.graphics	= g;
			this.cellArea	= cellArea;
		}

		public int			Column			{get {return column;}}
		public int			ItemIndex		{get {return item;}}
		public Rectangle	CellArea		{get {return cellArea;}}
		public Graphics		Graphics		{get {return graphics;}}

		private int			column;
		private int			item;
		private Graphics	graphics;
		private Rectangle	cellArea;
	}

	/// <summary>
	/// Delegate for the CountChanged event.
	/// </summary>
	[Serializable]
	public delegate void ViewCountChanged(object sender, ViewCountChangedEventArgs e);

	/// <summary>
	/// Event args for CountChanged events.
	/// </summary>
	public class ViewCountChangedEventArgs
	{
		public ViewCountChangedEventArgs(int oldCount, int newCount)
		{
			this.oldCount	= oldCount;
			this.newCount	= newCount;
		}

		private int	oldCount;
		private int	newCount;

		public int	OldCount
		{
			get {return oldCount;}
		}

		public int	NewCount
		{
			get {return newCount;}
		}
	}

	/// <summary>
	/// One row's display data. Column values are never null.
	/// </summary>
	public class ViewItem
	{
		internal ViewItem(int columnCount)
		{
			columnValues	= new string[columnCount];
			columnLinks		= new bool[columnCount];
		}

		public string	this[int index]
		{
			get
			{
				return columnValues[index];
			}
			set
			{
				if (index < columnValues.Length)
				{
					// Null is stored as "", so readers never see null.
					columnValues[index] = value == null ? "" : value;
				}
				else
				{
					throw new ArgumentException("Attempt to set a non-existent column.");
				}
			}
		}

		public	int		ColumnCount
		{
			get {return columnValues.Length;}
			// Resizing discards all existing values and links.
			set
			{
				columnValues	= new string[value];
				columnLinks		= new bool[value];
			}
		}

		/// <summary>
		/// Resets every display property to its default, and every cell to "" and no link.
		/// </summary>
		public void	Clear()
		{
			image			= -1;
			stateImage		= -1;
			extraStateImage	= -1;
			overlayImage	= -1;
			indent			= 0;
			backColor		= Color.Transparent;
			foreColor		= SystemColors.WindowText;
			preview			= null;
			strikeout		= false;
			strikeoutColour	= Color.Black;
			
			for (int i = 0; i < columnValues.Length; i++)
			{
				columnValues[i]	= "";
			}

			for (int i = 0; i < columnLinks.Length; i++)
			{
				columnLinks[i]	= false;
			}
		}

		public bool[]		ColumnLinks		{get {return columnLinks;}}
		public bool			Strikeout
		{
			get {return strikeout;}
			set {strikeout = value;}
		}
		public Color		StrikeoutColour
		{
			get {return strikeoutColour;}
			set {strikeoutColour = value;}
		}
		public int			Image
		{
			get {return image;}
			set {image = value;}
		}
		public int			StateImage
		{
			get {return stateImage;}
			set {stateImage = value;}
		}
		public int			ExtraStateImage
		{
			get {return extraStateImage;}
			set {extraStateImage = value;}
		}
		public int			OverlayImage
		{
			get {return overlayImage;}
			set {overlayImage = value;}
		}
		public int			Indent
		{
			get {return indent;}
			set {indent = value;}
		}
		public Color		BackColor
		{
			get {return backColor;}
			set {backColor = value;}
		}
		public Color		ForeColor
		{
			get {return foreColor;}
			set {foreColor = value;}
		}
		public string		Preview
		{
			get {return preview;}
			set {preview = value;}
		}

		private string[]		columnValues;
		private bool[]			columnLinks;
		private bool			strikeout;
		private Color			strikeoutColour	= Color.Black;
		private int				image;
		private int				stateImage;
		private int				extraStateImage;
		private int				overlayImage;
		private int				indent;
		private Color			backColor;
		private Color			foreColor;
		private string			preview;
	}

	/// <summary>
	/// The ViewColumn class represents a single column in a View control.
	/// </summary>
	[Serializable]
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class ViewColumn : Component
	{
		/// <summary>
		/// Creates a ViewColumn.
		/// </summary>
		public ViewColumn()
		{
			// Text is vertically centred on one line and trimmed with an ellipsis.
			textFormat.LineAlignment	= StringAlignment.Center;
			textFormat.FormatFlags		|= StringFormatFlags.NoWrap;
			textFormat.Trimming			|= StringTrimming.EllipsisCharacter;
		}

		/// <summary>
		/// Creates a ViewColumn with the given text and width.
		/// </summary>
		/// <param name="text">
		/// The text to display in the column header.
		/// </param>
		/// <param name="width">
		/// The width of the column.
		/// </param>
		public ViewColumn(string text, int width) : this()
		{
			this.text	= text;
			this.width	= width;
		}

		/// <summary>
		/// Creates a ViewColumn with the given text, width and text alignment.
		/// </summary>
		/// <param name="text">
		/// The text to display in the column header.
		/// </param>
		/// <param name="width">
		/// The width of the column.
		/// </param>
		/// <param name="alignment">
		/// The text alignment to use in the column.
		/// </param>
		public ViewColumn(string text, int width, StringAlignment alignment) : this(text, width)
		{
			textFormat.Alignment	= alignment;
		}

		/// <summary>
		/// Sets or gets the text displayed in the header of the column.
		/// </summary>
		public string	Text
		{
			get {return text;}
			set
			{
				this.text	= value;
				// ID is derived only while it is unset: "Start Time!" becomes "StartTime". Text
				// with no letters or digits is used as is. Later Text changes keep the first ID.
				if (id == null || id == "")
				{
					StringBuilder	sb	= new StringBuilder();
					for (int i = 0; i < text.Length; i++)
					{
						if (Char.IsLetterOrDigit(text[i]))
						{
							sb.Append(text[i]);
						}
					}

					if (sb.Length == 0)
					{
						ID	= text;
					}
					else
					{
						ID	= sb.ToString().Trim();
					}
				}
				OnChanged();
			}
		}

		public string	ID
		{
			get
			{
				return id;
			}
			set
			{
				id	= value;
			}
		}

		/// <summary>
		/// Sets or gets the width of the column in pixels.
		/// </summary>
		[DefaultValue(50)]
		public int	Width
		{
			get {return width;}
			set
			{
				width	= value;
				OnChanged();
			}
		}

		/// <summary>
		/// Sets or gets the text displayed in the footer of the column.
		/// </summary>
		[DefaultValue("")]
		public string Footer
		{
			get
			{
				return footer;
			}
			set
			{
				footer	= value;
				OnChanged();
			}
		}

		/// <summary>
		/// Sets or gets the minimum width of the column in pixels.
		/// </summary>
		[DefaultValue(16)]
		public int MinWidth
		{
			get
			{
				return minWidth;
			}
			set
			{
				minWidth	= value;
				// Raising the minimum widens a narrower column, which raises Changed through
				// Width.
				Width		= Math.Max(minWidth, Width);
			}
		}

		/// <summary>
		/// Should this column be automatically resized to fill all the remaining width in the View?
		/// </summary>
		[Description("Should this column be automatically resized to fill all the remaining width in the View?")]
		[DefaultValue(false)]
		public bool	FillWidth
		{
			get {return fillWidth;}
			set
			{
				fillWidth = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Should cells in this column be drawn by the owning application?
		/// </summary>
		[Description("Should cells in this column be drawn by the owning application?")]
		[DefaultValue(false)]
		public bool			OwnerDraw
		{
			get {return ownerDraw;}
			set
			{
				ownerDraw	= value;
				OnChanged();
			}
		}

		[DefaultValue(true)]
		public bool	Visible
		{
			get {return visible;}
			set
			{
				visible	= value;
				OnChanged();
			}
		}

		/// <summary>
		/// Call OnChanged whenever some property changes.
		/// </summary>
		protected void	OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, new ViewColumnChangedEventArgs(this));
			}
		}

		/// <summary>
		/// Event fired whenever this ViewColumn changes.
		/// </summary>
		public event ViewColumnChangedEventHandler	Changed;

		public StringFormat	TextFormat
		{
			get {return textFormat;}
			set
			{
				textFormat	= value;
				OnChanged();
			}
		}

		[DefaultValue(false)]
		public bool	HyperLinks
		{
			get {return hyperLinks;}
			set
			{
				hyperLinks	= value;
				OnChanged();
			}
		}

		[DefaultValue(FontStyle.Regular)]
		public FontStyle	FontStyle
		{
			get {return fontStyle;}
			set {fontStyle = value;}
		}

		internal int		width		= 50;

		private bool		visible		= true;
		private string		text		= "ViewColumn";
		private string		id;
		private string		footer		= "";
		private int			minWidth	= 16;
		private StringFormat		textFormat	= new StringFormat();
		private bool		fillWidth;
		private bool		ownerDraw;
		private bool		hyperLinks;
		private FontStyle	fontStyle;
	}

	/// <summary>
	/// A collection of ViewColumn, including events for when a column is added,
	/// removed or changed.
	/// </summary>
	[Serializable]
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class ViewColumnCollection : CollectionBase
	{
		/// <summary>
		/// Adds a ViewColumn to this collection.
		/// </summary>
		/// <param name="column">
		/// The column to add.
		/// </param>
		/// <returns>
		/// The index of the column in the collection.
		/// </returns>
		public int	Add(ViewColumn column)
		{
			return List.Add(column);
		}

		/// <summary>
		/// Gets the ViewColumn with the given index.
		/// </summary>
		public ViewColumn	this[int index]
		{
			get {return (ViewColumn)List[index];}
			set {List[index] = value;}
		}

		/// <summary>
		/// Retrieves the index of the given ViewColumn in the collection.
		/// </summary>
		/// <param name="column">
		/// The column to find.
		/// </param>
		/// <returns>
		/// The index of the column, or -1 of it is not in the collection.
		/// </returns>
		public int IndexOf(ViewColumn column)
		{
			if (column == null)
			{
				return -1;
			}
			else
			{
				return List.IndexOf(column);
			}
		}


		public bool	Valid(int index)
		{
			return index > -1 && index < Count;
		}
		
		/// <summary>
		/// Event that is fired when a column is added, removed or changed.
		/// </summary>
		public event ViewColumnChangedEventHandler	Changed;

		/// <summary>
		/// Called whenever the collection changes.
		/// </summary>
		/// <param name="e">
		/// The details about the change.
		/// </param>
		protected void	OnChanged(ViewColumnChangedEventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, e);
			}
		}

		protected void	ColumnChanged(object sender, ViewColumnChangedEventArgs e)
		{
			OnChanged(e);
		}
		
		/// <summary>
		/// Subscribing here makes each column's own changes reach the collection's Changed event.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
			((ViewColumn)value).Changed += new ViewColumnChangedEventHandler( ColumnChanged );
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			OnChanged(new ViewColumnChangedEventArgs((ViewColumn)value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnChanged(new ViewColumnChangedEventArgs((ViewColumn)value));
		}
		
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// A null column in the args signals that all columns were cleared.
			OnChanged(new ViewColumnChangedEventArgs(null));
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			OnChanged(new ViewColumnChangedEventArgs((ViewColumn)newValue));
		}
	}

	/// <summary>
	/// The set of selected item indexes of a View, raising SelectionChanged on every change.
	/// </summary>
	public class ViewSelection : Set
	{
		public ViewSelection(View view)
		{
			if (view == null)
			{
				throw new ArgumentNullException("view", "Parameter 'view' can not be null.");
			}

			this.view	= view;
		}

		protected virtual void	OnSelectionChanged(ViewSelectionChangedEventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

		public bool		IsSelected(int index)
		{
			return Exists(index);
		}
		
		internal void	Validate()
		{
			// Drops selected indexes at or past the view's current item count.
			Remove(view.Count, int.MaxValue);
		}

		public int[]	GetIndexes()
		{
			int[]	result	= new int[Count];
			int		count	= 0;
			
			foreach (int i in this)
			{
				result[count++]	= i;
			}
			
			return result;
		}

		protected override void OnChanged(RangeChangedEventArgs e)
		{
			base.OnChanged (e);
			// A clear is reported as a deselection with no known range.
			if (e.ChangeType == ChangeType.Clear)
			{
				OnSelectionChanged(new ViewSelectionChangedEventArgs(false));
			}
			else
			{
				OnSelectionChanged(new ViewSelectionChangedEventArgs(e.ChangeType == ChangeType.Adding, e.Lower, e.Upper));
			}
		}

		public event ViewSelectionChangedEventHandler SelectionChanged;
	
		public int	RemoveSelected(IList list)
		{
			ArrayList	indexes		= new ArrayList(GetIndexes());

			indexes.Sort();	

			if (indexes.Count == 0)
			{
				return -1;
			}
			
			// This is where the item after the last selected one ends up. For example, selecting
			// 3, 4 and 7 gives 7 - 3 + 1 = 5, the new index of old item 8.
			int			firstSelected	= (int) indexes[indexes.Count - 1] - indexes.Count + 1;

			// Removal runs from the highest index down, so lower indexes stay valid.
			for (int i = indexes.Count - 1; i >= 0; i--)
			{
				list.RemoveAt((int) indexes[i]);
			}

			Clear();
			
			// The result is clamped to the last item, or -1 when the list becomes empty.
			if (firstSelected >= list.Count)
			{
				return list.Count - 1;
			}
			else
			{
				return firstSelected;
			}
		}

		public ViewSelection	Clone()
		{
			ViewSelection	clone	= new ViewSelection(view);

			foreach (int i in this)
			{
				clone.Add(i);
			}
			
			return clone;
		}

		private View	view;
	}
	
	/// <summary>
	/// Designer for SyviNia.Controls.View.
	/// </summary>
	public class ViewDesigner : ControlDesigner
	{
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			// The cast requires the designed component to be a View.
			view	= (View) component;
		}

		/// <summary>
		/// Returns the columns of the associated View.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			// The view's columns are reported to the designer as components belonging to the view.
			get {return view.Columns;}
		}

		private View	view;
	}
}
