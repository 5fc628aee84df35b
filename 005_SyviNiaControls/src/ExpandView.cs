using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

namespace SyviNia.Controls
{
	/// <summary>
	/// Owner-drawn list. Each item's height is measured again on every paint, so layout follows the
	/// current width, font and selection.
	/// </summary>
	public class ExpandView : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private VScrollBar scroll;
		private const int DefaultItemNameOffset = 2;
		private const int DefaultItemHeight = 20;
		ExpandItemCollection items;
		ImageList images;
		int selectedIndex = -1;
		int hoverIndex = -1;
		private bool allowSelection = true;
		private bool boldTitles = true;
		private Font cachedTitleFont;
		private Font cachedTitleFontSource;
		/// <summary>
		/// While this is above zero, ItemsChanged does nothing, so a batch of edits costs one
		/// repaint.
		/// </summary>
		int updating; // count of BeginUpdates

		public ExpandView()
		{
			InitializeComponent();

			items = new ExpandItemCollection(this);
			// DoubleBuffer with AllPaintingInWmPaint keeps the full background fill in OnPaint
			// from flickering. ResizeRedraw is needed because item heights depend on the width.
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			this.scroll = new VScrollBar();
			scroll.Dock = DockStyle.None;
			scroll.Enabled = false;
			scroll.ValueChanged += new EventHandler(scroll_ValueChanged);
			Controls.Add(scroll);
			// This only places the bar. Its range is set by UpdateScroll once items exist.
			UpdateScrollPos();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			if(disposing && cachedTitleFont != null)
			{
				cachedTitleFont.Dispose();
				cachedTitleFont = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			// 
			// ExpandView
			// 
			this.Name = "ExpandView";
			this.Size = new System.Drawing.Size(424, 264);

		}

		public int SelectedIndex
		{
			get {return this.selectedIndex;}
			set 
			{
				// Setting the same index raises no event. -1 means no selection. The setter
				// neither repaints nor recomputes the scroll range, so OnMouseDown does both
				// itself.
				if(this.selectedIndex != value)
				{
					this.selectedIndex = value;
					OnSelectedIndexChanged(EventArgs.Empty);
				}
			}
		}

		public event EventHandler SelectedIndexChanged;

		protected void OnSelectedIndexChanged(EventArgs args)
		{
			if(SelectedIndexChanged != null)
				SelectedIndexChanged(this, args);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.FillRectangle(SystemBrushes.Window, ClientRectangle);
			Font subsetFont = this.Font;
			Font titleFont = GetTitleFont();
			// Items are laid out upward by the scroll value. For example, a Value of 40 puts item
			// 0 at y = -40.
			int y = -scroll.Value;
			// This leaves room for the icon plus an 8-pixel gap. For example, 16-pixel images
			// shift titles 24 pixels right.
			int imageOffset = images != null ? images.ImageSize.Width + 8 : 0;

			for(int i = 0; i < this.items.Count; i++)
			{
				ExpandItem item = this.items[i];
				int itemHeight = GetItemHeight(i, e.Graphics);
				Rectangle itemRect = new Rectangle(0, y, this.Width - scroll.Width, itemHeight);
				Rectangle rect = new Rectangle(GetLeftPadding(i), y, this.Width - GetRightPadding(i), itemHeight);
				
				Brush backgroundBrush = (this.selectedIndex == i) ? SystemBrushes.Highlight : SystemBrushes.Window;
				Brush foreBrush = (this.selectedIndex == i) ? SystemBrushes.HighlightText : (this.hoverIndex == i) ? SystemBrushes.HotTrack : SystemBrushes.WindowText;
				
				e.Graphics.FillRectangle(backgroundBrush, itemRect);
				
				// This width must match textWidth in GetItemHeight so the painted title wraps to
				// the height that was measured.
				SizeF titleSize = e.Graphics.MeasureString(item.Name, titleFont, this.Width - GetPadding(i) - (images != null ? images.ImageSize.Width + 8 : 0), null);
				
				e.Graphics.DrawString(item.Name, titleFont, foreBrush, 
					new RectangleF(rect.Left + imageOffset, y + DefaultItemNameOffset + 1, titleSize.Width, titleSize.Height));
				
				if(images != null && item.Image != -1)
					images.Draw(e.Graphics, rect.Left, y + DefaultItemNameOffset, item.Image);
				
				// GetItemHeight uses the same condition to reserve room for details, so change
				// both together.
				if(this.selectedIndex == i || item.Expanded)
				{
					// Details start below the title, at least DefaultItemHeight down, and are
					// indented by the left padding a second time.
					RectangleF details = new RectangleF(rect.Left + GetLeftPadding(i), 
						y + Math.Max(DefaultItemHeight, titleSize.Height), rect.Right 
						- rect.Left, rect.Height);
					
					// Transparent means no colour of its own, so the details follow the selection
					// and hover colours of the title.
					if(item.DetailColor == Color.Transparent)
						e.Graphics.DrawString(item.Details, subsetFont, foreBrush, details);
					else
					{
						using(Brush brush = new SolidBrush(item.DetailColor))
							e.Graphics.DrawString(item.Details, subsetFont, brush, details);
					}
				}

				y += itemHeight;
			}

			e.Graphics.DrawRectangle(SystemPens.ControlDark, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
		}

		private Font GetTitleFont()
		{
			if(!this.boldTitles)
				return this.Font;
			if(cachedTitleFont == null || cachedTitleFontSource != this.Font)
			{
				if(cachedTitleFont != null)
					cachedTitleFont.Dispose();
				cachedTitleFontSource = this.Font;
				cachedTitleFont = new Font(this.Font, FontStyle.Bold);
			}
			return cachedTitleFont;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			// One wheel event scrolls one default row, whatever the size of Delta.
			int amount = e.Delta > 0 ? -DefaultItemHeight : DefaultItemHeight;
			// The value is clamped to the highest position the bar itself reaches. For example,
			// with 500 of items and a height of 200, Maximum is 520, LargeChange is 200 and the
			// wheel stops at 320.
			scroll.Value = Math.Max(0, Math.Min(scroll.Value + amount, scroll.Maximum - scroll.LargeChange));
		}

		private int GetLeftPadding(int item)
		{
			// Indent is counted in image widths, or in 16 pixels without images. For example,
			// indent 2 with 16-pixel images gives 8 + 32 = 40.
			return 8 + this.items[item].Indent * (images != null ? images.ImageSize.Width : 16);
		}

		private int GetRightPadding(int item)
		{
			return scroll.Width + 8;
		}

		private int GetPadding(int item)
		{
			return GetLeftPadding(item) + GetRightPadding(item);
		}

		private int GetItemHeight(int item, Graphics g)
		{
			try
			{
				ExpandItem expandItem = this.items[item];
				int textWidth = this.Width - GetPadding(item) - (images != null ? images.ImageSize.Width + 8 : 0);
				SizeF titleSize = g.MeasureString(expandItem.Name, GetTitleFont(), textWidth, null);
				// A title is never shorter than one default row, even with a small font.
				int titleHeight = (int)Math.Max(DefaultItemHeight, titleSize.Height);

				if((expandItem.Expanded || this.selectedIndex == item) && expandItem.Details != null && expandItem.Details != "")
				{
					SizeF detailSize = g.MeasureString(expandItem.Details, this.Font, textWidth, null);
					return titleHeight + (int)detailSize.Height + 8;
				}
				return titleHeight;
			}
			catch
			{
				// Any measuring failure counts as one default row, so painting and hit testing go
				// on.
				return DefaultItemHeight;
			}
		}

		public int GetAllItemsHeight()
		{
			using(Graphics g = this.CreateGraphics())
			{
				int total = 0;
				for(int i = 0; i < this.items.Count; i++)
					total += GetItemHeight(i, g);
				return total;
			}
		}

		public int HitTest(int x, int y)
		{
			using(Graphics g = this.CreateGraphics())
			{
				int top = -scroll.Value;
				for(int i = 0; i < this.items.Count; i++)
				{
					int itemHeight = GetItemHeight(i, g);
					// A point exactly on a boundary belongs to the upper item. Below the last item the
					// result is -1, so a click there clears the selection.
					if(y > top && y <= top + itemHeight)
						return i;
					top += itemHeight;
				}
				return -1;
			}
		}

		private void UpdateScroll()
		{
			if(scroll == null)
				return;

			int totalHeight = GetAllItemsHeight();
			scroll.Minimum = 0;
			scroll.Maximum = totalHeight + DefaultItemHeight;
			scroll.SmallChange = DefaultItemHeight;
			// LargeChange is the visible height, so the thumb shows how much of the list fits.
			scroll.LargeChange = this.Height;
			// When everything fits, the bar is disabled and reset to the top so no item stays
			// scrolled out of view.
			scroll.Enabled = totalHeight > this.Height;
			if(!scroll.Enabled)
				scroll.Value = 0;
			UpdateScrollPos();
		}

		private void UpdateScrollPos()
		{
			if(scroll == null)
				return;

			// The bar is inset by one pixel so the border drawn in OnPaint stays visible.
			scroll.Left = this.Width - (scroll.Width + 1);
			scroll.Top = 1;
			scroll.Height = this.Height - 2;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScroll();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(this.AllowSelection)
			{
				this.SelectedIndex = HitTest(e.X, e.Y);
				// Selection decides which item shows its details, so heights and the scroll range
				// change with it.
				UpdateScroll();
				this.Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(this.AllowSelection)
			{
				int index = HitTest(e.X, e.Y);
				this.Cursor = index != -1 ? Cursors.Hand : Cursors.Default;
				if(this.hoverIndex != index)
				{
					this.hoverIndex = index;
					this.Invalidate();
				}
			}
		}

		public ExpandItemCollection Items
		{
			get {return this.items;}
		}

		public ImageList Images
		{
			get {return this.images;}
			set
			{
				this.images = value;
				this.Invalidate();
			}
		}

		[Category("Behaviour")]
		[DefaultValue(true)]
		public bool AllowSelection
		{
			get {return this.allowSelection;}
			set
			{
				this.allowSelection = value;
				// Toggling either way clears selection and hover, and raises SelectedIndexChanged
				// if an item was selected.
				this.SelectedIndex = -1;
				this.hoverIndex = -1;
				this.Invalidate();
			}
		}

		[Category("Behaviour")]
		[DefaultValue(true)]
		public bool BoldTitles
		{
			get {return this.boldTitles;}
			set
			{
				this.boldTitles = value;
				// Bold titles measure differently, so the layout is redone.
				ItemsChanged();
			}
		}

		private void scroll_ValueChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		internal void ItemsChanged()
		{
			if(updating == 0)
			{
				UpdateScroll();
				this.Invalidate();
			}
		}

		public void BeginUpdate()
		{
			updating++;
		}

		public void EndUpdate()
		{
			if(updating <= 0)
				throw new InvalidOperationException("Update not in progress");

			// Only the outermost EndUpdate lays out and repaints.
			if(--updating == 0)
				ItemsChanged();
		}
	}

	/// <summary>
	/// Every change made through this collection tells the view to lay out again. Editing an
	/// ExpandItem's properties directly does not.
	/// </summary>
	public class ExpandItemCollection : CollectionBase
	{
		private ExpandView view;

		public ExpandItemCollection(ExpandView view)
		{
			this.view = view;
		}

		public int Add(ExpandItem item)
		{
			int index = List.Add(item);
			view.ItemsChanged();
			return index;
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			view.ItemsChanged();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			view.ItemsChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			view.ItemsChanged();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			view.ItemsChanged();
		}

		public ExpandItem this[int index]
		{
			get {return (ExpandItem)List[index];}
		}
	}
}
