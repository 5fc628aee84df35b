/*
 * Implements a virtual list control. Rows are never stored; each is requested on demand through
 * NeedData into one reused item, and the control draws them with its own scroll bars, header and
 * footer. UpdateControlState derives scroll-bar visibility, fill-column widths and row height from
 * Count and the client size. The geometry helpers (ItemsArea, XByColumn, RowByY, HitTest) turn
 * that layout into pixels and back. Mouse and keyboard handlers hit-test, move the focus item and
 * edit the ViewSelection, batching edits through SelectionChanging so SelectionChanged fires once
 * per gesture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Library;

namespace SyviNia.Controls
{
	[Serializable]
	[Designer(typeof(ViewDesigner))]
	public class View : UserControl, ILocalizable, IColorable
	{
		/// <summary>
		/// Container created in InitializeComponent that owns the cell tooltip, so disposing it in
		/// Dispose releases the tooltip too.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Tooltip that OnMouseMove fills with the full text of a cell too wide or tall to show,
		/// and clears otherwise.
		/// </summary>
		private ToolTip cellTip;

		public View()
		{
			// The scroll bars are created before InitializeComponent and before any layout call,
			// because ItemsArea, HeaderArea and UpdateControlState all read their Visible, Width
			// and Height.
			verticalScroll = new VScrollBar();
			verticalScroll.Visible = false;
			verticalScroll.Minimum = 0;
			verticalScroll.Maximum = 0;
			verticalScroll.Value = 0;
			verticalScroll.LargeChange = 2;
			verticalScroll.SmallChange = 1;
			verticalScroll.Scroll += new ScrollEventHandler(verticalScroll_Scroll);
			// Both bars start hidden with an empty range; UpdateControlState sets their real range
			// and position once the item count and client size are known.
			Controls.Add(verticalScroll);

			horizontalScroll = new HScrollBar();
			horizontalScroll.Visible = false;
			horizontalScroll.Minimum = 0;
			horizontalScroll.Maximum = 0;
			horizontalScroll.Value = 0;
			horizontalScroll.LargeChange = 2;
			horizontalScroll.SmallChange = 1;
			horizontalScroll.Scroll += new ScrollEventHandler(horizontalScroll_Scroll);
			Controls.Add(horizontalScroll);

			// Any change reported by the column collection re-runs layout through ColumnChanged.
			columns = new ViewColumnCollection();
			columns.Changed += new ViewColumnChangedEventHandler(ColumnChanged);

			BackColor = SystemColors.Window;

			InitializeComponent();

			// The selection is built only after the scroll bars and columns exist; its
			// SelectionChanged is forwarded through OnSelectionChanged, which drops it while a
			// batch is open.
			selected = new ViewSelection(this);
			selected.SelectionChanged += new ViewSelectionChangedEventHandler(selected_SelectionChanged);


			// ResizeRedraw repaints on every resize, and DoubleBuffer with AllPaintingInWmPaint
			// lets OnPaint draw every layer into one buffer without a separate background erase.
			SetStyle(ControlStyles.ResizeRedraw |
						ControlStyles.Selectable |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.DoubleBuffer, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the designer container is disposed here; it holds the cell tooltip.
				if (components != null)
                {
					components.Dispose();
                }
            }
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cellTip = new System.Windows.Forms.ToolTip(this.components);
			this.Name = "View";
			this.Size = new System.Drawing.Size(400, 272);
		}
		#endregion

		/// <summary>
		/// Index of the header column under the mouse, or -1; RenderHeader draws that column with
		/// the hover style.
		/// </summary>
		private int headerHover = -1;
		/// <summary>
		/// Hit-test result of the press that is still in progress. ClearMouseDownInfo resets it to
		/// None, and OnMouseMove hover-tracks only while it is None.
		/// </summary>
		private ViewHitTestInfo mouseDownHitInfo;
		/// <summary>
		/// Anchor row for Shift range selection, set by plain clicks, Ctrl clicks and
		/// SelectItem(int).
		/// </summary>
		private int lastItemSelectedAlone = -1;
		/// <summary>
		/// Copy of the last press that ClearMouseDownInfo does not reset, so OnDoubleClick can
		/// still see what the press hit after the release cleared mouseDownHitInfo.
		/// </summary>
		private ViewHitTestInfo lastMouseDownHitInfo;
		/// <summary>
		/// Last hover hit; a repaint is requested only when its type or index changes.
		/// </summary>
		private ViewHitTestInfo lastHoverHitInfo;
		/// <summary>
		/// Press location, compared against SystemInformation.DragSize to decide when a row press
		/// becomes a drag.
		/// </summary>
		private Point mouseDownOrigin;

		public ViewHitTestInfo MouseDownHitInfo
        {
            get
            {
                return mouseDownHitInfo;
            }
        }

		protected ViewHitTestInfo LastMouseDownHitInfo
        {
            get
            {
                return lastMouseDownHitInfo;
            }
        }

		protected ViewHitTestInfo LastHoverHitInfo
        {
            get
            {
                return lastHoverHitInfo;
            }
        }

		/// <summary>
		/// Latest mouse position, used by RenderRow to decide whether a link cell is drawn
		/// underlined.
		/// </summary>
		private Point lastMousePos = new Point(-1, -1);
		/// <summary>
		/// Column and row under the mouse, or -1. IsHotCell compares cells against these, and
		/// OnMouseLeave resets both.
		/// </summary>
		private int mouseColumn = -1;
		private int mouseRow = -1;

		protected int MouseRow
        {
            get
            {
                return mouseRow;
            }
        }

		private VScrollBar verticalScroll;
		private HScrollBar horizontalScroll;

		protected VScrollBar VerticalScrollBar
        {
            get
            {
                return verticalScroll;
            }
        }

		protected HScrollBar HorizontalScrollBar
        {
            get
            {
                return horizontalScroll;
            }
        }

		/// <summary>
		/// Scroll offset remembered by ScrollTo while the vertical bar is hidden, restored into the
		/// bar the next time it is shown, then reset to -1.
		/// </summary>
		private int lastVertScrollPos = -1;
        /// <summary>
        /// Layout needs a window handle and a size, so it is recomputed as soon as the handle
        /// exists.
        /// </summary>
        protected override void CreateHandle()
		{
			base.CreateHandle();

			UpdateControlState();
		}

		/// <summary>
		/// Both modifier checks read the keyboard state at the moment of the call, not the state
		/// stored in the event being handled.
		/// </summary>
		protected bool ModifierCtrl
        {
            get
            {
                return (ModifierKeys & Keys.Control) == Keys.Control;
            }
        }

		protected bool ModifierShift
        {
            get
            {
                return (ModifierKeys & Keys.Shift) == Keys.Shift;
            }
        }

		/// <summary>
		/// Lays out in dependency order. Vertical-bar visibility narrows ItemsArea, the narrower
		/// width changes the fill columns, those widths decide the horizontal bar, and the
		/// horizontal bar shortens ItemsArea again. Computing these out of order would size against
		/// a stale area.
		/// </summary>
		public void UpdateControlState()
		{
			Rectangle rect = ItemsArea();
			Rectangle clientRect = ClientArea();
			// Uses the configured itemHeight, not the stretched height, so rows count as
			// overflowing only when they would at their minimum size.
			verticalScroll.Visible = (rect.Height < itemHeight * count);

			// Fill widths must follow the vertical-bar decision, since a visible bar takes its
			// width out of ItemsArea.
			UpdateFillWidths();

			// ItemsArea is re-read after each visibility change because each bar subtracts from
			// it.
			rect = ItemsArea();
			int columnWidth = ColumnsWidth();
			horizontalScroll.Visible = (columnWidth > rect.Width);
			rect = ItemsArea();
			// Largest top row that still leaves the last row on screen. For example, 100 items in
			// a 190-pixel area at height 19 give 100 - 10 = 90. With fewer items than fit, the
			// value goes negative, and ScrollTo clamps it to 0.
			maxScrollOffset = count - rect.Height / itemHeight;

			// Scroll-bar ranges and positions are applied only while the control is visible;
			// OnVisibleChanged calls back in when it becomes visible.
			if (Visible)
			{
				if (verticalScroll.Visible)
				{
					verticalScroll.Minimum = 0;
					verticalScroll.Maximum = Math.Max(0, count - 1);
					// A page jump moves one row more than ItemsVisible, which already leaves one
					// row out.
					verticalScroll.LargeChange = ItemsVisible() + 1;
					// The list can shrink under the current offset (fewer items or a taller area),
					// so the view is pulled back to the last full page.
					if (itemScrollOffset > maxScrollOffset)
                    {
                        ScrollTo(maxScrollOffset);
                    }
                    itemHeightCalculated = itemHeight;
					// Restores a position that ScrollTo recorded while the bar was hidden, clamped
					// into the bar's new range.
					if (lastVertScrollPos != -1)
					{
						verticalScroll.Value =
							Math.Min(verticalScroll.Maximum,
							Math.Max(verticalScroll.Minimum, lastVertScrollPos));
						lastVertScrollPos = -1;
					}
				}
				else
				{
					// When everything fits, the view snaps back to the first row.
					verticalScroll.Value = 0;
					ScrollTo(0);
					// Stretches rows to share the area when they all fit, clamped to ItemHeightMin
					// and ItemHeightMax. For example, a 200-pixel area with 5 items gives 40; with
					// the default maximum of 19 the rows stay at 19, while an ItemHeightMax of 40
					// lets them grow to 40. With no items, the plain itemHeight is used.
					itemHeightCalculated = count == 0 ? itemHeight : Math.Max(itemHeightMin, Math.Min(itemHeightMax, rect.Height / count));
				}

				if (horizontalScroll.Visible)
				{
					horizontalScroll.Minimum = 0;
					horizontalScroll.Maximum = columnWidth;
					horizontalScroll.SmallChange = 8;
					// The horizontal bar is measured in pixels (range up to the total column
					// width, page = visible width), and rendering offsets everything by its Value.
					horizontalScroll.LargeChange = Math.Max(0, rect.Width);
				}
				else
				{
					horizontalScroll.Value = 0;
				}

				// The bars are pinned to the right and bottom edges of the client area, each
				// shortened by the other's thickness when both show so they do not overlap at the
				// corner.
				verticalScroll.Left = clientRect.Right - verticalScroll.Width;
				verticalScroll.Top = clientRect.Top;
				verticalScroll.Height = clientRect.Height -
					(horizontalScroll.Visible ? horizontalScroll.Height : 0);
				horizontalScroll.Top = clientRect.Bottom - horizontalScroll.Height;
				horizontalScroll.Left = clientRect.Left;
				horizontalScroll.Width = clientRect.Width -
					(verticalScroll.Visible ? verticalScroll.Width : 0);
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			UpdateControlState();
		}

		/// <summary>
		/// Splits the spare width of ItemsArea evenly among the visible FillWidth columns. Because
		/// it adds to the current widths, repeated calls settle instead of growing. For example, in
		/// a 500-pixel area with visible widths totalling 300 and one fill column of 100, the
		/// column becomes 100 + 200 - 1 = 299; the next call finds 1 spare pixel and leaves it at
		/// 299 + 1 - 1.
		/// </summary>
		protected void UpdateFillWidths()
		{
			// count the number of columns that need FillWidths
			int fillColumnCount = 0;
			int totalColumnWidths = 0;
			foreach (ViewColumn column in columns)
			{
				if (column.FillWidth && column.Visible)
				{
					fillColumnCount++;
				}

				// Hidden columns take no space, so they are left out of the total.
				totalColumnWidths += column.Visible ? column.Width : 0;
			}

			// calculate the widths to fill the visible columns
			if (fillColumnCount > 0)
			{
				// A negative result, when the columns are already wider than the area, shrinks
				// fill columns down toward their MinWidth.
				int fillWidth = (int)Math.Floor((double)(ItemsArea().Width - totalColumnWidths) / (double)fillColumnCount);

				foreach (ViewColumn column in columns)
				{
					// This loop checks only FillWidth, so a hidden fill column is resized as well.
					if (column.FillWidth)
					{
						// Writes the width field directly rather than through the Width property;
						// the -1 leaves one pixel per fill column unused, which is what lets the
						// sequence settle.
						column.width = Math.Max(column.MinWidth, column.Width + fillWidth - 1);
					}
				}
			}
		}

		/// <summary>
		/// Sets the top visible row. The request is clamped to [0, maxScrollOffset], so wheel steps
		/// or key jumps past either end stop at the end instead of failing.
		/// </summary>
		protected void ScrollTo(int index)
		{
			// The outer Math.Max runs after Math.Min, so a negative maxScrollOffset (all rows fit)
			// still yields 0.
			itemScrollOffset = Math.Max(0, Math.Min(maxScrollOffset, index));
			if (verticalScroll.Visible)
			{
				if (itemScrollOffset >= verticalScroll.Minimum &&
					itemScrollOffset <= verticalScroll.Maximum)
				{
					verticalScroll.Value = itemScrollOffset;
				}
			}
			else
			{
				// With no visible bar the offset is only remembered; UpdateControlState writes it
				// into the bar once the bar reappears.
				lastVertScrollPos = itemScrollOffset;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Mouse-driven selection. The Valid check is on index, but the edits use
		/// mouseDownHitInfo.Index; both callers pass the index of the current press, so the two
		/// agree.
		/// </summary>
		protected void SelectItem(int index, MouseButtons button, bool ctrl, bool shift)
		{
			if (!Valid(index))
            {
                return;
            }
            if (!allowSelection)
            {
                return;
            }

            // A click without modifiers selects only the clicked row and makes it the anchor for
            // later Shift clicks.
            if (!ctrl && !shift)
			{
				SelectItem(mouseDownHitInfo.Index);
				lastItemSelectedAlone = mouseDownHitInfo.Index;
				return;
			}

			// With Ctrl or Shift held, only the left button changes the selection; other buttons
			// leave it untouched.
			if (button == MouseButtons.Left)
			{
				SelectionChanging = true;
				try
				{
					// Ctrl keeps the existing selection only in multi-select mode; every other
					// modified click starts from an empty selection.
					if (!MultiSelect || !ctrl)
                    {
                        selected.Clear();
                    }
                    // Shift selects the inclusive span between the anchor and the clicked row, in
                    // either direction. For example, anchor 7 and click 3 add 3 through 7. The
                    // anchor itself does not move.
                    if (MultiSelect && shift)
					{
						if (lastItemSelectedAlone > -1 &&
							lastItemSelectedAlone < Count)
						{
							selected.Add(
								Math.Min(lastItemSelectedAlone, mouseDownHitInfo.Index),
								Math.Max(lastItemSelectedAlone, mouseDownHitInfo.Index));
							// Returning inside the try still runs the finally, so the batch closes
							// and SelectionChanged fires.
							return;
						}
					}
					else
					{
						// Ctrl toggles the clicked row, and that row becomes the new anchor.
						if (MultiSelect && ctrl)
						{
							if (selected.IsSelected(mouseDownHitInfo.Index))
							{
								selected.Remove(mouseDownHitInfo.Index);
							}
							else
							{
								selected.Add(mouseDownHitInfo.Index);
							}
						}

						lastItemSelectedAlone = mouseDownHitInfo.Index;
					}
				}
				finally
				{
					SelectionChanging = false;
				}
			}
		}

		/// <summary>
		/// Nesting counter that batches selection edits. While it is above zero, OnSelectionChanged
		/// drops events. When the outermost batch closes, one event is raised with a true argument.
		/// Every true set must be matched by a false set, which is why callers wrap edits in
		/// try/finally.
		/// </summary>
		internal bool SelectionChanging
		{
			get
			{
				return selChangeCount > 0;
			}
			set
			{
				// Each true increments, so nested batches from SelectItem inside another batch are
				// counted.
				if (value)
				{
					selChangeCount++;
				}
				else
				{
					if (selChangeCount > 0)
					{
						selChangeCount--;
						// The event fires only when the last open batch closes, and only after the
						// counter is back to zero, so OnSelectionChanged's guard lets it through.
						if (selChangeCount == 0)
						{
							OnSelectionChanged(new ViewSelectionChangedEventArgs(true));
						}
					}
				}
			}
		}

		/// <summary>
		/// Programmatic single selection. -1 clears the selection. Invalid indexes, or a disabled
		/// selection, return early inside the batch, so the event still fires but neither the
		/// anchor nor the focus moves.
		/// </summary>
		public void SelectItem(int index)
		{
			SelectionChanging = true;
			try
			{
				// Clearing runs before the Valid check, so -1 (which is never valid) still empties
				// the selection before returning.
				if (index == -1)
                {
                    selected.Clear();
                }
                if (!Valid(index))
                {
                    return;
                }
                if (!allowSelection)
                {
                    return;
                }

                selected.Clear();
				selected.Add(index);
			}
			finally
			{
				SelectionChanging = false;
			}

			// Runs only when the selection succeeded; the early returns skip both the anchor
			// update and the focus move.
			lastItemSelectedAlone = index;
			FocusItem(index);
		}

		/// <summary>
		/// Scrolls first, then moves the focus rectangle; the caller must invalidate or rely on
		/// MakeVisible's repaint.
		/// </summary>
		public void FocusItem(int index)
		{
			MakeVisible(index);
			itemFocus = index;
		}

		/// <summary>
		/// Ends the current press so later mouse moves go back to hover tracking instead of
		/// dragging or resizing.
		/// </summary>
		protected void ClearMouseDownInfo()
		{
			mouseDownHitInfo = new ViewHitTestInfo(ViewHitTestType.None, -1);
			mouseDownOrigin = new Point(-1, -1);
			Invalidate();
		}

		/// <summary>
		/// Grows or shrinks the reused item's column slots to match the column count before a
		/// NeedData handler writes into them.
		/// </summary>
		protected void VerifyItem(ViewItem item)
		{
			if (columns.Count != item.ColumnCount)
			{
				item.ColumnCount = columns.Count;
			}
		}

		/// <summary>
		/// Single item buffer shared by every GetItem call.
		/// </summary>
		private ViewItem tempItem = new ViewItem(0);

		/// <summary>
		/// Every call refills the same tempItem, so an item returned earlier is overwritten by the
		/// next GetItem, by the indexer, or by any helper that calls GetItem. Callers must read
		/// what they need before asking for another row.
		/// </summary>
		protected ViewItem GetItem(int index)
		{
			OnNeedData(new ViewNeedDataEventArgs(index, tempItem));
			return tempItem;
		}

		/// <summary>
		/// Text used by type-to-search: column 0 of the row, or an empty string when there are no
		/// columns.
		/// </summary>
		protected virtual string GetItemName(int index)
		{
			if (Columns.Count <= 0)
				return "";
			return GetItem(index)[0];
		}

		/// <summary>
		/// True only for the cell currently under the mouse, and only when both indexes are in
		/// range.
		/// </summary>
		protected bool IsHotCell(int column, int row)
		{
			return Valid(row) && columns.Valid(column) &&
				column == mouseColumn && row == mouseRow;
		}

		/// <summary>
		/// A cell is a hot link when its column carries a link flag for this row, the mouse is over
		/// that cell, and the pointer lies over the drawn text rather than the empty part of the
		/// cell.
		/// </summary>
		protected bool IsHotLink(Point mousePos, int column, int row)
		{
			if (column == -1 || row == -1)
            {
                return false;
            }

            return GetItem(row).ColumnLinks[column]
				&& IsHotCell(column, row) &&
				MouseInContent(mousePos, column, row);
		}

		/// <summary>
		/// Index of the first row drawn at the top of ItemsArea, kept within [0, maxScrollOffset]
		/// by ScrollTo.
		/// </summary>
		private int itemScrollOffset;
		/// <summary>
		/// Set by UpdateControlState; can be negative when every row fits.
		/// </summary>
		private int maxScrollOffset;

		private int itemFocus = -1;

		[Category("Appearance"), Description("The currently focused item. This item has a dotted rectangle drawn around it when the view is active.")]
		public int ItemFocus
        {
            get
            {
                return itemFocus;
            }
        }

		/// <summary>
		/// Number of virtual rows. Rows 0 to count-1 are fetched through NeedData; nothing else
		/// stores them.
		/// </summary>
		private int count = 0;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Count
		{
			get
			{
				return count;
			}
			// Negative values become 0. On a real change the selection drops out-of-range entries,
			// layout is redone, and CountChanged reports the old and new sizes. A repaint is
			// requested even when the value is unchanged.
			set
			{
				int fixup = Math.Max(0, value);
				if (fixup != count)
				{
					int oldSize = count;
					count = fixup;
					// Validation runs before layout and the event, so handlers never see selected
					// rows beyond the new count.
					selected.Validate();
					UpdateControlState();
					OnCountChanged(new ViewCountChangedEventArgs(oldSize, fixup));
				}
				Invalidate();
			}
		}

		/// <summary>
		/// These opacities are used as alpha in Color.FromArgb when painting, which accepts only 0
		/// to 255.
		/// </summary>
		private int opacityColumnSort = 64; // semi-transparent
		private int opacityItemBackColor = 32; // almost transparent
		private int opacitySelection = 160; // mostly opaque

		[Category("Appearance"), Description("The opacity of the bar drawn in a column when it is sorted."), DefaultValue(64)]
		public int OpacityColumnSort
        {
            get
            {
                return opacityColumnSort;
            }
            set
            {
                opacityColumnSort = value;
                Invalidate();
            }
        }

		[Category("Appearance"), Description("The opacity of the bar drawn behind a row when it has a custom BackColor set in the NeedData event."), DefaultValue(32)]
		public int OpacityItemBackColor
        {
            get
            {
                return opacityItemBackColor;
            }
            set
            {
                opacityItemBackColor = value;
                Invalidate();
            }
        }

		[Category("Appearance"), Description("The opacity of the bar drawn behind a row when it is selected."), DefaultValue(160)]
		public int OpacitySelection
        {
            get
            {
                return opacitySelection;
            }
            set
            {
                opacitySelection = value;
                Invalidate();
            }
        }

		/// <summary>
		/// Pixel heights. itemHeight is the configured row height; itemHeightCalculated is the
		/// height actually used for drawing and hit-testing, stretched between the min and max when
		/// all rows fit.
		/// </summary>
		private int headerHeight = 19;
		private int footerHeight = 19;
		private int itemHeight = 19;
		private int itemHeightMin = 19;

		private int itemHeightMax = 19;
		private int itemHeightCalculated = 19;

		[Category("Appearance"), Description("The height, in pixels, of the header bar."), DefaultValue(19)]
		public int HeaderHeight
		{
			get
			{
				return headerHeight;
			}
			set
			{
				headerHeight = value;
				UpdateControlState();
				Invalidate();
			}
		}

		[Category("Appearance"), Description("The height, in pixels, of the footer bar."), DefaultValue(19)]
		public int FooterHeight
		{
			get
			{
				return footerHeight;
			}
			set
			{
				footerHeight = value;
				UpdateControlState();
				Invalidate();
			}
		}

		[Category("Appearance"), Description("The minimum height, in pixels, of each item individually."), DefaultValue(19)]
		public int ItemHeight
		{
			get
			{
				return itemHeight;
			}
			set
			{
				itemHeight = value;
				// The maximum is raised with the row height, so it never ends up below itemHeight;
				// the minimum is not adjusted here.
				itemHeightMax = Math.Max(value, itemHeightMax);
				UpdateControlState();
				Invalidate();
			}
		}

		[Category("Appearance"), Description("The minimum height, in pixels, of each item individually."), DefaultValue(19)]
		public int ItemHeightMin
		{
			get
			{
				return itemHeightMin;
			}
			set
			{
				// Capped at the current itemHeight, so asking for a larger minimum gives
				// itemHeight instead.
				itemHeightMin = Math.Min(itemHeight, value);
				UpdateControlState();
				Invalidate();
			}
		}

		[Category("Appearance"), Description("The maximum height, in pixels, of each item individually.  26 gets you 2 rows of text; 40 gets you 3."), DefaultValue(19)]
		public int ItemHeightMax
		{
			get
			{
				return itemHeightMax;
			}
			set
			{
				// Floored at the current itemHeight. For example, with ItemHeight 19, setting 10
				// stores 19 and setting 40 stores 40.
				itemHeightMax = Math.Max(itemHeight, value);
				UpdateControlState();
				Invalidate();
			}
		}

		/// <summary>
		/// The row height currently used for drawing and hit-testing, as chosen by
		/// UpdateControlState.
		/// </summary>
		[Browsable(false)]
		public int ItemHeightDisplayed
		{
			get
			{
				return itemHeightCalculated;
			}
		}

		private int sortColumn = -1;
		/// <summary>
		/// A value of 1 selects one sort glyph in RenderHeader; any other value selects the other.
		/// Header clicks start a new column at -1 and negate the value on repeat clicks.
		/// </summary>
		private int sortDirection = -1;

		[Category("Behavior"), Description("The index of the column that is currently sorted."), DefaultValue(-1)]
		public int SortColumn
		{
			get
			{
				return sortColumn;
			}
			set
			{
				sortColumn = value;
				Invalidate();
			}
		}

		[Category("Behavior"), Description("The direction of the column sort."), DefaultValue(-1)]
		public int SortDirection
		{
			get
			{
				return sortDirection;
			}
			set
			{
				sortDirection = value;
				Invalidate();
			}
		}

		private bool searchOnKeyPress = true;

		[Category("Behavior"), Description("Allow user to type a letter to search"), DefaultValue(true)]
		public bool SearchOnKeyPress
		{
			get
			{
				return searchOnKeyPress;
			}
			set
			{
				searchOnKeyPress = value;
			}
		}

		private bool showHeader = true;
		private bool showFooter = true;

		[Category("Appearance"), Description("Shows or hides the header bar."), DefaultValue(true)]
		public bool ShowHeader
		{
			get
			{
				return showHeader;
			}
			set
			{
				showHeader = value;
				UpdateControlState();
				Invalidate();
			}
		}

		[Category("Appearance"), Description("Shows or hides the footer bar."), DefaultValue(true)]
		public bool ShowFooter
		{
			get
			{
				return showFooter;
			}
			set
			{
				showFooter = value;
				UpdateControlState();
				Invalidate();
			}
		}

		private bool showPreview = false;

		[Category("Appearance"), Description("Shows or hides the preview line in each item."), DefaultValue(false)]
		public bool ShowPreview
		{
			get
			{
				return showPreview;
			}
			set
			{
				showPreview = value;
				UpdateControlState();
				Invalidate();
			}
		}

		private bool showFocusedItem = true;

		[Category("Appearance"), Description("Shows or hides the focus rectangle."), DefaultValue(true)]
		public bool ShowFocusedItem
		{
			get
			{
				return showFocusedItem;
			}
			set
			{
				showFocusedItem = value;
				UpdateControlState();
				Invalidate();
			}
		}

		private bool showSelectedItem = true;

		[Category("Appearance"), Description("Shows or hides the selection background."), DefaultValue(true)]
		public bool ShowSelectedItem
		{
			get
			{
				return showSelectedItem;
			}
			set
			{
				showSelectedItem = value;
				UpdateControlState();
				Invalidate();
			}
		}

		private bool showBorder = true;

		[Category("Appearance"), Description("Shows or hides the border."), DefaultValue(true)]
		public bool ShowBorder
		{
			get
			{
				return showBorder;
			}
			set
			{
				showBorder = value;
				UpdateControlState();
				Invalidate();
			}
		}

		private bool multiSelect = false;

		[Category("Behavior"), Description("Allows or disallows the user to select more than one item in the view."), DefaultValue(false)]
		public bool MultiSelect
		{
			get
			{
				return multiSelect;
			}
			set
			{
				// Changing the mode clears the selection, so no multi-row selection survives into
				// single-select mode.
				multiSelect = value;
				selected.Clear();
				Invalidate();
			}
		}

		private bool allowSelection = true;

		[Category("Behavior"), Description("Allows or disallows the user to select any item in the view."), DefaultValue(true)]
		public bool AllowSelection
		{
			get
			{
				return allowSelection;
			}
			set
			{
				// Turning selection on or off also clears whatever was selected.
				allowSelection = value;
				selected.Clear();
				Invalidate();
			}
		}

		private bool allowColumnClick = true;

		[Category("Behavior"), Description("Allows or disallows the user to click the column headers."), DefaultValue(true)]
		public bool AllowColumnClick
		{
			get
			{
				return allowColumnClick;
			}
			set
			{
				allowColumnClick = value;
				// Disabling header clicks also removes the sort indicator and highlight through
				// SortColumn.
				if (!allowColumnClick)
				{
					SortColumn = -1;
				}
			}
		}

		private bool showSortHighlight = true;

		[Category("Appearance"), Description("Should we higlight the sorted column in pale blue?"), DefaultValue(true)]
		public bool ShowSortHighlight
		{
			get
			{
				return showSortHighlight;
			}
			set
			{
				// No repaint is requested here; the change shows on the next paint.
				showSortHighlight = value;
			}
		}

		[Category("Appearance"), Description("The list of selected items.")]
		public ViewSelection Selected
		{
			get
			{
				return selected;
			}
		}

		private int selChangeCount;
		private ViewSelection selected;

		/// <summary>
		/// ViewSelection.First reports an empty selection as int.MinValue, which is mapped to -1.
		/// Setting the value goes through SelectItem, so -1 clears and invalid indexes are ignored.
		/// </summary>
		[Category("Appearance"), Description("The selected item's index")]
		public int SelectedIndex
		{
			get {
				int i = selected.First;
				if (i == int.MinValue) return -1;
				return i;
			}

			set {
				SelectItem(value);
			}
		}

		private Color linkColor = SystemColors.HotTrack;

		[Category("Appearance"), Description("The color of links in the view.")]
		public Color LinkColor
		{
			get
			{
				return linkColor;
			}
			set
			{
				linkColor = value;
				Invalidate();
			}
		}

		private Color selectedColor = SystemColors.Highlight;

		[Category("Appearance"), Description("The color of the bar drawn behind an item when it is selected.")]
		public Color SelectedColor
		{
			get
			{
				return selectedColor;
			}
			set
			{
				selectedColor = value;
				Invalidate();
			}
		}

		private Color selectedTextColor = SystemColors.HighlightText;

		[Category("Appearance"), Description("The color of the item text when the item is selected.")]
		public Color SelectedTextColor
		{
			get
			{
				return selectedTextColor;
			}
			set
			{
				selectedTextColor = value;
				Invalidate();
			}
		}

		private Color previewTextColor = SystemColors.ControlDarkDark;

		[Category("Appearance"), Description("The color of the item preview text.")]
		public Color PreviewTextColor
		{
			get
			{
				return previewTextColor;
			}
			set
			{
				previewTextColor = value;
				Invalidate();
			}
		}

		private ViewColumnCollection columns;

		[Category("Appearance"), Description("The list of columns in the view.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ViewColumnCollection Columns
		{
			get
			{
				return columns;
			}
			// The new collection is laid out immediately; the constructor's Changed subscription
			// stays on the collection it created.
			set
			{
				columns = value;
				UpdateControlState();
				Invalidate();
			}
		}

		private ImageList images;

		[Category("Appearance"), Description("The ImageList used for item images."), DefaultValue(null)]
		public ImageList Images
		{
			get
			{
				return images;
			}
			set
			{
				images = value;
				Invalidate();
			}
		}

		private ImageList stateImages;

		[Category("Appearance"), Description("The ImageList used for item state images."), DefaultValue(null)]
		public ImageList StateImages
		{
			get
			{
				return stateImages;
			}
			set
			{
				stateImages = value;
				Invalidate();
			}
		}

		private ImageList extraStateImages;

		[Category("Appearance"), Description("The ImageList used for the additional item state images."), DefaultValue(null)]
		public ImageList ExtraStateImages
		{
			get
			{
				return extraStateImages;
			}
			set
			{
				extraStateImages = value;
				Invalidate();
			}
		}

		private ImageList overlayImages;

		[Category("Appearance"), Description("The ImageList used for item overlays."), DefaultValue(null)]
		public ImageList OverlayImages
		{
			get
			{
				return overlayImages;
			}
			set
			{
				overlayImages = value;
				Invalidate();
			}
		}

		private Image watermark;

		[Category("Appearance"), Description("The Image to display in the bottom right of the items area of the view."), DefaultValue(null)]
		public Image Watermark
		{
			get
			{
				return watermark;
			}
			set
			{
				watermark = value;
				Invalidate();
			}
		}

		protected Rectangle ControlArea()
		{
			return new Rectangle(Point.Empty, this.Size);
		}

		/// <summary>
		/// With a border, the client rectangle is inset one pixel on every side so rows and bars do
		/// not cover the line drawn at the end of OnPaint.
		/// </summary>
		protected Rectangle ClientArea()
		{
			return showBorder ? new Rectangle(1, 1, this.Width - 2, this.Height - 2) : ControlArea();
		}

		/// <summary>
		/// Intersects a rectangle with the client area edge by edge.
		/// </summary>
		protected Rectangle ClipToClient(Rectangle original)
		{
			Rectangle client = ClientArea();
			int left = Math.Max(client.Left, original.Left);
			int top = Math.Max(client.Top, original.Top);
			int right = Math.Min(original.Right, client.Right);
			int bottom = Math.Min(original.Bottom, client.Bottom);
			return new Rectangle(left, top, right - left, bottom - top);
		}

		protected Rectangle ItemsArea()
		{
			return ItemsArea(ClientArea());
		}

		protected Rectangle HeaderArea()
		{
			return HeaderArea(ClientArea());
		}

		protected Rectangle FooterArea()
		{
			return FooterArea(ClientArea());
		}

		/// <summary>
		/// The row area is the client area minus the header and footer (when shown) and minus
		/// whichever scroll bars are visible. For example, a 400x272 control with a border, both
		/// bars hidden and 19-pixel header and footer gives a 398x232 area, which holds 12 rows of
		/// 19.
		/// </summary>
		protected Rectangle ItemsArea(Rectangle clientArea)
		{
			return new Rectangle(clientArea.Left, clientArea.Top+(showHeader ? headerHeight : 0),
					clientArea.Width - (verticalScroll.Visible ? verticalScroll.Width : 0),
					clientArea.Height - (showHeader ? headerHeight : 0) - (showFooter ? footerHeight : 0) - (horizontalScroll.Visible ? horizontalScroll.Height : 0));
		}

		protected Rectangle HeaderArea(Rectangle clientArea)
		{
			return new Rectangle(clientArea.Left, clientArea.Top,
				clientArea.Width - (verticalScroll.Visible ? verticalScroll.Width : 0), headerHeight);
		}

		protected Rectangle FooterArea(Rectangle clientArea)
		{
			return
				new Rectangle(clientArea.Left,
				clientArea.Bottom - footerHeight - (horizontalScroll.Visible ? horizontalScroll.Height : 0),
				clientArea.Width - (verticalScroll.Visible ? verticalScroll.Width : 0), footerHeight);
		}

		/// <summary>
		/// Sum of visible column widths. This is the content width that the horizontal bar scrolls
		/// over.
		/// </summary>
		protected int ColumnsWidth()
		{
			int total = 0;
			foreach (ViewColumn column in columns)
			{
				total += column.Visible ? column.Width : 0;
			}
			return total;
		}

		/// <summary>
		/// Top pixel of a row; returns 0 for an invalid row. Rows above the scroll offset get
		/// positions above the area. For example, with offset 10, area top 20 and height 19, row 12
		/// maps to 20 + 2 * 19 = 58.
		/// </summary>
		public int YByRow(int row)
		{
			if (!Valid(row))
            {
                return 0;
            }

            Rectangle rect = ItemsArea();
			return rect.Top + (row - itemScrollOffset) * itemHeightCalculated;
		}

		/// <summary>
		/// Inverse of YByRow. Returns -1 outside the row area or past the last item. For example,
		/// with offset 10, top 20, height 19 and y = 60, the result is 10 + 40 / 19 = 12.
		/// </summary>
		public int RowByY(int y)
		{
			Rectangle itemsArea = ItemsArea();
			// Only y is tested; the area's own left edge is passed as x so any horizontal position
			// counts.
			if (!itemsArea.Contains(itemsArea.Left, y))
            {
                return -1;
            }

            int row = itemScrollOffset +
				(y - itemsArea.Top) / itemHeightCalculated;
			if (!Valid(row))
            {
                return -1;
            }

            return row;
		}

		/// <summary>
		/// Left pixel of a column after horizontal scrolling, summing only visible columns before
		/// it. A hidden column gets the position where it would start. An invalid index returns 0.
		/// </summary>
		public int XByColumn(int columnIndex)
		{
			if (!columns.Valid(columnIndex))
            {
                return 0;
            }

            int left = ClientArea().Left + -horizontalScroll.Value;
			for (int i = 0; i < columnIndex; i++)
			{
				if (columns[i].Visible)
				{
					left += columns[i].Width;
				}
			}
			return left;
		}

		/// <summary>
		/// Walks the visible columns left to right and returns the first whose right edge is past
		/// x. Any x left of the first column's right edge maps to that column; past the last column
		/// the result is -1.
		/// </summary>
		public int ColumnByX(int x)
		{
			int left = ClientArea().Left + -horizontalScroll.Value;
			for (int i = 0; i < columns.Count; i++)
			{
				ViewColumn column = columns[i];
				if (column.Visible)
				{
					if (x < left + column.Width)
                    {
                        return i;
                    }

                    left += column.Width;
				}
			}
			return -1;
		}

		public ViewHitTestInfo HitTest(Point point)
        {
            return HitTest(point.X, point.Y);
        }

		/// <summary>
		/// Classifies a point as header, footer, column grip, row, state icon, extra-state icon or
		/// nothing, along with the column or row index it concerns.
		/// </summary>
		public ViewHitTestInfo HitTest(int x, int y)
		{
			ViewHitTestType type = ViewHitTestType.None;
			int index = -1;

			Rectangle itemsArea = ItemsArea();
			Rectangle headerArea = HeaderArea();
			Rectangle footerArea = FooterArea();
			// The header test is repeated in the next statement because the header and footer
			// share this branch.
			if ((showHeader && headerArea.Contains(x, y)) ||
				(showFooter && footerArea.Contains(x, y)))
			{
				// ColumnByX gives the column under the point; the grip loop below may replace it.
				type = headerArea.Contains(x, y) ? ViewHitTestType.Header : ViewHitTestType.Footer;
				index = ColumnByX(x);
				int left = headerArea.Left + -horizontalScroll.Value;
				for (int i = 0; i < columns.Count; i++)
				{
					ViewColumn column = columns[i];
					if (column.Visible)
					{
						// A point within 3 pixels either side of a visible column's right edge is
						// a grip for that column. For example, with columns 100 and 80 wide and no
						// scrolling, x from 97 to 103 grips column 0.
						if (Math.Abs(left + column.Width - x) < 4)
						{
							// Incrementing the enum moves Header or Footer to the next declared
							// member. The grip cases handled in OnMouseMove and OnDoubleClick are
							// reached only through this step.
							type++;
							index = i;
							break;
						}
						left += column.Width;
					}
				}
			}
			else
			{
				// The row is computed from y before the bounds test, then discarded below when the
				// point lies outside the rows or past the last item.
				type = ViewHitTestType.Row;
				index = itemScrollOffset +
					(y - itemsArea.Top) / itemHeightCalculated;
				if (itemsArea.Contains(x, y) && Valid(index))
				{
					// State-icon zones are checked only when an image list is set, which also
					// avoids a NeedData round trip otherwise.
					if (stateImages != null || extraStateImages != null)
					{
						ViewItem item = GetItem(index);
						if (stateImages != null)
						{
							// The state icon sits right after the row's indent, shifted by
							// horizontal scrolling; the bounds are exclusive at both ends.
							int currentIndent = (headerArea.Left + -horizontalScroll.Value) + item.Indent * IndentSize;
							if (x > currentIndent)
							{
								if (x < currentIndent + stateImages.ImageSize.Width)
								{
									type = ViewHitTestType.ItemState;
								}
							}
						}
						if (extraStateImages != null)
						{
							// The extra-state icon follows the state icon, so its zone starts one
							// state-image width further right when a state list is set.
							int currentIndent = (headerArea.Left + -horizontalScroll.Value)
                                                + item.Indent * IndentSize
                                                +(stateImages != null ? stateImages.ImageSize.Width : 0);

                            if (x > currentIndent)
							{
								if (x < currentIndent + extraStateImages.ImageSize.Width)
								{
									type = ViewHitTestType.ItemExtraState;
								}
							}
						}
					}
				}
				else
				{
					// Points in the row band but outside ItemsArea, such as over a scroll bar or
					// below the last item, count as no hit.
					type = ViewHitTestType.None;
					index = -1;
				}
			}

			return new ViewHitTestInfo(type, index);
		}

		[Category("Appearance"), Description("Returns the width, in pixels, of the size of an indent.")]
		public int IndentSize
		{
			// One indent level is one item-image width, or 16 pixels when no image list is set.
			get
			{
				return images != null ? images.ImageSize.Width : 16;
			}
		}

		/// <summary>
		/// Rectangle of one cell in control coordinates. Both indexes must be valid or
		/// ArgumentException is thrown.
		/// </summary>
		protected Rectangle CellArea(int column, int row)
		{
			if (!Valid(row))
            {
                throw new ArgumentException("The specified row index is not valid in this View", "row");
            }

            if (!columns.Valid(column))
            {
                throw new ArgumentException("The specified column index does not exist in this View", "column");
            }

            return new Rectangle(
				XByColumn(column),
				YByRow(row),
				columns[column].Width,
				itemHeightCalculated);
		}

		/// <summary>
		/// Convenience overload that creates and disposes its own Graphics and column font; callers
		/// measuring many cells should pass their own to the other overload.
		/// </summary>
		protected Size GetCellSize(int column, int row, bool padding)
		{
			// The Graphics and Font created here are disposed once the size has been measured.
			using (Graphics graphics = CreateGraphics())
			using (Font colFont = new Font(Font.Name, Font.Size, Columns[column].FontStyle))
			{
				return GetCellSize(column, row, graphics, colFont, padding);
			}
		}

		protected Size GetCellSize(int column, int row, Graphics graphics, Font colFont, bool padding)
		{
			if (!Valid(row))
            {
                throw new ArgumentException("The specified row index is not valid in this View", "row");
            }

            if (!columns.Valid(column))
            {
                throw new ArgumentException("The specified column index does not exist in this View", "column");
            }

            Size size = new Size(0, 0);
			// Missing Graphics or font arguments are replaced with ones created here.
			Graphics grFont = (graphics == null) ? this.CreateGraphics() : graphics;
			Font sFont = (colFont == null) ? new Font(this.Font, columns[column].FontStyle) : colFont;
			ViewItem item = GetItem(row);
			// The padding adds the width of one "x" as a margin, used for autosize and for
			// deciding when a tooltip is needed.
			string content = item[column] + (padding ? "x" : "");
			SizeF contentSize;
			try
            {
                // A measurement failure counts as zero size rather than propagating.
                contentSize = grFont.MeasureString(content, sFont);
            }
            catch
            {
                contentSize = new SizeF(0, 0);
            }

            // Only column 0 carries the indent and the icons, so only its width includes them. For
            // example, indent 1 with 16-pixel item and state images adds 16 + 16 + 16 = 48 to the
            // text width.
            size.Width = (int)contentSize.Width +
				(column > 0 ? 0 :
				item.Indent * IndentSize +
				(images != null ? images.ImageSize.Width : 0) +
				(stateImages != null ? stateImages.ImageSize.Width : 0) +
				(extraStateImages != null ? extraStateImages.ImageSize.Width : 0));
			// The height is at least one displayed row, so single-line text never reports as too
			// tall.
			size.Height = Math.Max(itemHeightCalculated, (int)contentSize.Height);

			return size;
		}

		/// <summary>
		/// Sets a column to the widest of its MinWidth, its header and footer text, and the cells
		/// of the rows currently on screen; rows scrolled out of view are not measured.
		/// </summary>
		public void AutosizeColumn(int column)
		{
			if (!columns.Valid(column))
            {
                throw new ArgumentException("The specified column index does not exist in this View", "column");
            }

            ViewColumn viewColumn = columns[column];
			Graphics graphics = CreateGraphics();
			Font sFont = new Font(Font.Name, Font.Size, viewColumn.FontStyle);
			// MinWidth is the floor; the header and footer are measured with the same one-"x"
			// padding as the cells.
			int totalWidth = viewColumn.MinWidth;
			SizeF headerWidth = graphics.MeasureString(viewColumn.Text + "x", sFont);
			SizeF footerWidth = graphics.MeasureString(viewColumn.Footer + "x", sFont);
			totalWidth = (int)Math.Max(totalWidth,
				Math.Max(headerWidth.Width, footerWidth.Width));

			// Each GetCellSize call fetches the row through NeedData, so autosizing costs one data
			// request per visible row.
			for (int row = ItemAtTop(); row <= ItemAtBottom(); row++)
			{
				Size size = GetCellSize(column, row, graphics, sFont, true);
				totalWidth = Math.Max(totalWidth, size.Width);
			}

			viewColumn.Width = totalWidth;

			Invalidate();
		}

		/// <summary>
		/// Autosizes visible non-fill columns only; fill columns keep the width UpdateFillWidths
		/// assigns.
		/// </summary>
		public void AutosizeColumns()
		{
			for (int i = 0; i < columns.Count; i++)
			{
				if (columns[i].Visible && !columns[i].FillWidth)
                {
                    AutosizeColumn(i);
                }
            }
		}

		/// <summary>
		/// Autosizes every column, including hidden and fill columns.
		/// </summary>
		public void AutosizeAllColumns()
		{
			for (int i = 0; i < columns.Count; i++)
            {
                AutosizeColumn(i);
            }
        }

		public int ItemAtTop()
		{
			return itemScrollOffset;
		}

		/// <summary>
		/// Last row index counted as on screen, capped at count-1; with no items this is -1.
		/// </summary>
		public int ItemAtBottom()
		{
			return Math.Min(count - 1, itemScrollOffset + ItemsVisible());
		}

		/// <summary>
		/// Rows that fit in the area minus one, never below 1. For example, a 232-pixel area at 19
		/// pixels fits 12, so this returns 11.
		/// </summary>
		public int ItemsVisible()
		{
			return Math.Max(1, ItemsArea().Height / itemHeightCalculated - 1);
		}

		public bool Valid(int index)
		{
			return (index > -1 && index < Count);
		}

		/// <summary>
		/// Scrolls the least distance needed to bring a row into view; invalid rows are ignored.
		/// </summary>
		public void MakeVisible(int itemIndex)
		{
			if (!Valid(itemIndex))
            {
                return;
            }

            Rectangle itemsArea = ItemsArea();
			// Layout is refreshed first so ItemAtBottom and the scroll limits reflect the current
			// size and count.
			UpdateControlState();
			int visibleBottom = ItemAtBottom();
			if (itemScrollOffset > itemIndex)
			{
				ScrollTo(itemIndex);
			}
			else if (visibleBottom < itemIndex)
			{
				// Scrolling down moves just far enough. For example, with offset 0, bottom row 11
				// and target 15, the new offset is 0 + 4 = 4.
				ScrollTo(itemScrollOffset + (itemIndex - visibleBottom));
			}

			Invalidate();
		}

		public ViewItem this[int index]
		{
			get
			{
				return GetItem(index);
			}
		}

		/// <summary>
		/// Draws one column header: the background (hover style when the mouse is over it), a
		/// 3-pixel strip along the bottom on hover, the sort glyph when this is the sort column,
		/// then the caption trimmed with an ellipsis.
		/// </summary>
		protected void RenderHeader(Graphics graphics, Rectangle headerRect, ViewColumn column)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics", "Parameter 'graphics' cannot be null");
			}

			if (column == null)
			{
				throw new ArgumentNullException("column", "Parameter 'column' cannot be null");
			}

			int index = columns.IndexOf(column);
			bool hover = index == headerHover;
			Rectangle glyphRect;
			// The glyph goes to the side away from the text, on the left for far-aligned captions
			// and on the right otherwise, 19 pixels wide near the bottom.
			if (column.TextFormat.Alignment == StringAlignment.Far)
            {
                glyphRect = new Rectangle(headerRect.Left, headerRect.Bottom-16, 19, headerRect.Height - 5);
            }
            else
			{
				glyphRect = new Rectangle(headerRect.Right-19, headerRect.Bottom-16, 19, headerRect.Height - 5);
			}
			EyeCandy.DrawSpecular(graphics,
				headerRect,
				hover ? EyeCandy.Style.HoverHeader : EyeCandy.Style.Header);
			if (hover)
			{
				EyeCandy.DrawDiffuse(graphics, new Rectangle(
					headerRect.Left, headerRect.Bottom - 3, headerRect.Width, 3),
					EyeCandy.Style.LiquidBlue);
			}
			// sortDirection picks one of two glyph characters drawn in the Marlett font.
			if (sortColumn == index)
			{
				graphics.DrawString(sortDirection == 1 ? "5" : "6",
					new Font("Marlett", 9f), new SolidBrush(SystemColors.ControlText),
					glyphRect);
			}

			// The column's format is copied before trimming and no-wrap are set, so the column's
			// own TextFormat is left unchanged for cells and footers.
			StringFormat strFormat = new StringFormat(column.TextFormat);
			strFormat.Trimming = StringTrimming.EllipsisCharacter;
			strFormat.FormatFlags |= StringFormatFlags.NoWrap;
			graphics.DrawString(column.Text, Font,
				SystemBrushes.ControlText, headerRect, strFormat);
		}

		/// <summary>
		/// Draws a footer cell with the footer style and the column's own format, without trimming.
		/// </summary>
		protected void RenderFooter(Graphics graphics, Rectangle footerRect, ViewColumn column)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics", "Parameter 'graphics' cannot be null");
			}

			if (column == null)
			{
				throw new ArgumentNullException("column", "Parameter 'column' cannot be null");
			}

			EyeCandy.DrawSpecular(graphics,
				footerRect,
				EyeCandy.Style.HoverHeader);
			graphics.DrawString(column.Footer, Font,
				SystemBrushes.ControlText, footerRect, column.TextFormat);
		}

		/// <summary>
		/// Draws one cell: icons stacked left to right (state, extra state, image, then overlay on
		/// top of the image) after the indent, then the text in the remaining space. It is virtual,
		/// so derived views can replace cell drawing.
		/// </summary>
		protected virtual void RenderCell(Graphics graphics, Brush textBrush,
			Rectangle cellRect, bool hotCell, bool hotLink,
			int itemIndex, ViewColumn column, string content,
			int image, int stateImage, int extraStateImage,
			int overlayImage,
			int indent, StringFormat textFormat)
		{
			if (graphics == null)
            {
                throw new ArgumentNullException("graphics", "Parameter 'graphics' cannot be null");
            }

            if (textBrush == null)
            {
                throw new ArgumentNullException("textBrush", "Parameter 'textBrush' cannot be null");
            }

            if (textFormat == null)
            {
                throw new ArgumentNullException("textFormat", "Parameter 'textFormat' cannot be null");
            }

            if (column == null)
            {
                throw new ArgumentNullException("column", "Parameter 'column' cannot be null");
            }

            if (!Valid(itemIndex))
            {
                throw new ArgumentException("Specified itemIndex not valid in this View", "itemIndex");
            }

            int indentSize = IndentSize;
			int imageWidth = images != null ? images.ImageSize.Width : 0;
			int stateImageWidth = stateImages != null ? stateImages.ImageSize.Width : 0;
			int extraStateImageWidth = extraStateImages != null ? extraStateImages.ImageSize.Width : 0;
			int indentWidth = indentSize * indent;
			// The text starts after the indent in any column, but after the icons only in the
			// first column; RenderRow passes indent 0 for the others.
			int leftWidth = indentSize * indent +
				(column == Columns[0] ?
				imageWidth + stateImageWidth + extraStateImageWidth : 0);
			int imageTop;
			int height = 0;

			// The tallest icon that will actually be drawn sets the common icon height used for
			// vertical centering.
			if (stateImages != null && stateImage < stateImages.Images.Count)
            {
                height = Math.Max(height, stateImages.ImageSize.Height);
            }

            if (extraStateImages != null && extraStateImage < extraStateImages.Images.Count)
            {
                height = Math.Max(height, extraStateImages.ImageSize.Height);
            }

            if (images != null && image < images.Images.Count)
            {
                height = Math.Max(height, images.ImageSize.Height);
            }

            if (overlayImages != null && overlayImage < overlayImages.Images.Count)
            {
                height = Math.Max(height, overlayImages.ImageSize.Height);
            }

            // Icons are centred in the cell, or in the top 19 pixels when preview lines are shown.
            // For example, a 19-pixel row with 16-pixel icons gives 9 - 8 = 1.
            imageTop = (showPreview ? 19 : cellRect.Height) / 2 - height / 2;
			if (stateImages != null && stateImage > -1 & stateImage < stateImages.Images.Count)
			{
				stateImages.Draw(graphics, cellRect.Left + indentWidth,
					cellRect.Top + imageTop, stateImage);
			}
			if (extraStateImages != null && extraStateImage > -1 & extraStateImage < extraStateImages.Images.Count)
			{
				extraStateImages.Draw(graphics, cellRect.Left + indentWidth + stateImageWidth,
					cellRect.Top + imageTop, extraStateImage);
			}
			if (images != null && image > -1 & image < images.Images.Count)
			{
				images.Draw(graphics, cellRect.Left + indentWidth + stateImageWidth + extraStateImageWidth,
					cellRect.Top + imageTop, image);
			}
			// The overlay is drawn at the same position as the main image, after it, so it lands
			// on top.
			if (overlayImages != null && overlayImage > -1 && overlayImage < overlayImages.Images.Count)
			{
				overlayImages.Draw(graphics, cellRect.Left + indentWidth + stateImageWidth + extraStateImageWidth,
					cellRect.Top + imageTop, overlayImage);
			}

			// With preview on, the text is limited to the first 19 pixels and the preview line
			// takes the rest of the row.
			Rectangle contentRect = new Rectangle(
				cellRect.X + leftWidth, cellRect.Y, cellRect.Width - leftWidth,
				(showPreview ? 19 : cellRect.Height));
			// Link text under the mouse gets an underline added to the column's font style; the
			// size is rounded to a whole point.
			Font f = (hotLink ?
				new Font(Font.Name, (float)Math.Round(Font.Size),
					column.FontStyle | FontStyle.Underline) :
				new Font(Font.Name, (float)Math.Round(Font.Size), column.FontStyle));
			// Without preview, the text box is shrunk evenly top and bottom by the part of the
			// cell height that is not a whole line. For example, a 19-pixel cell and a 15-pixel
			// line leave 4, so 2 pixels are taken off each side.
			if (!showPreview)
            {
                float diff = (contentRect.Height % f.GetHeight());
                contentRect.Inflate(0, -((int)(diff / 2)));
            }

            // Null content draws as an empty string, and very long content is cut to 32000
            // characters before drawing.
            graphics.DrawString(content != null
										? content.Substring(0, Math.Min(content.Length, 32000))
										: "",
				f, textBrush, contentRect, textFormat);
		}

		/// <summary>
		/// Paints in layers, each over the previous: watermark, sort-column highlight, rows from
		/// the scroll offset down, header and footer bars with each visible column's caption, and
		/// finally the border.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Brush linkBrush = new SolidBrush(linkColor);
			Brush controlBrush = SystemBrushes.Control;
			Brush selectedBrush =
				new SolidBrush(Color.FromArgb(opacitySelection, selectedColor));
			Brush selectedTextBrush = new SolidBrush(selectedTextColor);
			Brush previewBrush = new SolidBrush(previewTextColor);

			Rectangle controlArea = ControlArea();
			Rectangle clientArea = ClientArea();
			Rectangle itemsArea = ItemsArea(clientArea);
			Rectangle headerArea = HeaderArea(clientArea);
			Rectangle footerArea = FooterArea(clientArea);

			// The watermark is anchored to the bottom-right corner of the row area, so it stays
			// put while rows scroll.
			if (watermark != null)
            {
                e.Graphics.DrawImage(watermark,
                	itemsArea.Right - watermark.Width,
                	itemsArea.Bottom - watermark.Height,
                	watermark.Width, watermark.Height);
            }

            // The sort highlight tints the whole height of the row area under the sorted column,
            // following horizontal scrolling through XByColumn.
            if (showSortHighlight &&
				sortColumn > -1 && sortColumn < columns.Count)
			{
				Brush highlight =
					new SolidBrush(Color.FromArgb(opacityColumnSort,
						SystemColors.Highlight));
				Rectangle headerHighlightRect =
					new Rectangle(
                        XByColumn(sortColumn),
						itemsArea.Top,
						columns[sortColumn].Width,
						itemsArea.Height);
				e.Graphics.FillRectangle(highlight, headerHighlightRect);
			}

			int top = itemsArea.Top;
			// Rows are drawn until one starts below the area, so a partly visible last row is
			// still drawn, and the header and footer painted afterwards cover any overrun.
			for (int i = itemScrollOffset; i < count; i++)
			{
				ViewItem item = GetItem(i);
				Rectangle rowArea = new Rectangle(itemsArea.Left, top, itemsArea.Width, itemHeightCalculated);

				RenderRow(e.Graphics, linkBrush, selectedTextBrush, previewBrush, rowArea, i, item);

				top += itemHeightCalculated;
				if (top > itemsArea.Bottom)
				{
					break;
				}
			}

			if (showHeader | showFooter)
			{
				if (showHeader)
                {
                    EyeCandy.DrawSpecular(e.Graphics, headerArea,
                    	EyeCandy.Style.Header);
                }
                if (showFooter)
                {
                    EyeCandy.DrawSpecular(e.Graphics,
                    	footerArea, EyeCandy.Style.HoverHeader);
                }
                // Header and footer captions use the same left edge as the rows, so they scroll
                // horizontally with the content.
                int left = headerArea.Left + -horizontalScroll.Value;
				foreach (ViewColumn column in columns)
				{
					if (column.Visible)
					{
						if (showHeader)
                        {
                            Rectangle headerRect = new Rectangle(left, headerArea.Top, Math.Min(column.Width, headerArea.Right - left), headerHeight);
                            RenderHeader(e.Graphics, headerRect, column);
                        }

                        if (showFooter)
                        {
                            // Both header and footer cells are clipped to the header area's right
                            // edge; the two areas have the same width, so the results match.
                            Rectangle footerRect = new Rectangle(left, footerArea.Top, Math.Min(column.Width, headerArea.Right - left), footerHeight);
                            RenderFooter(e.Graphics, footerRect, column);
                        }

                        left += column.Width;
					}
				}
			}

			if (showBorder)
			{
				// The border rectangle is one pixel smaller in each direction because
				// DrawRectangle draws its outline one pixel past the given width and height.
				Rectangle border =
					new Rectangle(controlArea.Location,
					new Size(controlArea.Size.Width - 1, controlArea.Size.Height - 1));
				e.Graphics.DrawRectangle(SystemPens.ControlDark, border);
			}
		}

		/// <summary>
		/// Row rectangle moved right past the indent and the state icons, less the horizontal
		/// scroll, so the selection and focus drawing start at the item rather than at the row
		/// edge. For example, indent 2 with 16-pixel indents and a 16-pixel state list, unscrolled,
		/// starts 48 pixels in.
		/// </summary>
		protected Rectangle GetIndentedRowArea(Rectangle rowArea, ViewItem item)
		{
            // The offset is never positive, so scrolling far enough moves the start back to the
            // row's own left edge rather than further left.
            int xOffset = -Math.Max(0,
                                    (extraStateImages != null ? extraStateImages.ImageSize.Width : 0)
                                    + (stateImages != null ? stateImages.ImageSize.Width : 0)
                                    + IndentSize * item.Indent - horizontalScroll.Value);


            Rectangle drawRect = new Rectangle(rowArea.Left - xOffset, rowArea.Top,
				rowArea.Width + xOffset, rowArea.Height);
			return drawRect;
		}

		/// <summary>
		/// Draws one row: optional tinted background, selection bar, each visible cell that
		/// overlaps the row, the preview line, and the focus rectangle. It is virtual so derived
		/// views can change row drawing.
		/// </summary>
		protected virtual void RenderRow(Graphics g, Brush linkBrush,
			Brush selectedTextBrush, Brush previewBrush,
			Rectangle rowArea, int row, ViewItem item)
		{
			// Disabled views draw text in the system gray; otherwise the item's own ForeColor is
			// used.
			Brush drawTextBrush = (!this.Enabled) ? new SolidBrush(Color.FromKnownColor(KnownColor.GrayText)) : new SolidBrush(item.ForeColor);

			// Only rows whose NeedData handler set a non-transparent BackColor get a tint, drawn
			// at OpacityItemBackColor alpha.
			if (!item.BackColor.Equals(Color.Transparent))
			{
				Brush tempBrush = new SolidBrush(Color.FromArgb(opacityItemBackColor,
					item.BackColor));
				g.FillRectangle(tempBrush, rowArea);
			}
			// The selection bar is drawn with two brightness variants of the highlight colour at
			// OpacitySelection alpha.
			if (showSelectedItem && selected.IsSelected(row))
			{
				EyeCandy.DrawSpecular(g, GetIndentedRowArea(rowArea, item),
					Color.FromArgb(opacitySelection,
						RGBHSL.ModifyBrightness(SystemColors.Highlight, 0.8)),
					Color.FromArgb(opacitySelection,
						RGBHSL.ModifyBrightness(SystemColors.Highlight, 1.2)));
			}

			int left = rowArea.Left + -horizontalScroll.Value;
			for (int i = 0; i < columns.Count; i++)
			{
				ViewColumn column = columns[i];
				if (column.Visible)
				{
					Rectangle cellRect = new Rectangle(
						left, rowArea.Top,
						Math.Max(1, column.Width), itemHeightCalculated);

					// A cell is drawn when its left or right edge falls inside the row or when it
					// spans the whole row; columns wholly scrolled out are skipped without calling
					// RenderCell.
					if ((left > rowArea.Left && left < rowArea.Right) ||
							((left + column.Width) > rowArea.Left
								&& (left + column.Width) < rowArea.Right) ||
							(left <= rowArea.Left && (left + column.Width) >= rowArea.Right))
					{
						// Owner-drawn columns hand the cell rectangle to the OwnerDrawCell handler
						// instead of the built-in drawing.
						if (column.OwnerDraw)
						{
							OnOwnerDrawCell(new ViewOwnerDrawCellEventArgs(i, row, g, cellRect));
						}
						else
						{
							// Selected text takes precedence over link colour, which takes
							// precedence over the item colour; icons and the indent are passed
							// only for column 0.
							RenderCell(g,
									(showSelectedItem && selected.IsSelected(row)) ? selectedTextBrush : (item.ColumnLinks[i] ? linkBrush : drawTextBrush),
								cellRect, IsHotCell(i, row), IsHotLink(lastMousePos, i, row),
									row, column, item[i],
								(i == 0) ? item.Image : -1,
								(i == 0) ? item.StateImage : -1,
								(i == 0) ? item.ExtraStateImage : -1,
								(i == 0) ? item.OverlayImage : -1,
								(i == 0) ? item.Indent : 0,
								column.TextFormat);
						}
					}

					left += column.Width;
				}
			}

			// The preview line starts one indent level deeper than the item, below the tallest of
			// the text line and the icons plus 2 pixels, and wraps by word within the rest of the
			// row.
			if (showPreview && item.Preview != null && item.Preview != "")
			{
				int height = (int)g.MeasureString("Wg", Font).Height;
				if (stateImages != null) height = Math.Max(height, stateImages.ImageSize.Height);
				if (extraStateImages != null) height = Math.Max(height, extraStateImages.ImageSize.Height);
				if (images != null) height = Math.Max(height, images.ImageSize.Height);
				if (overlayImages != null) height = Math.Max(height, overlayImages.ImageSize.Height);
				int indent = IndentSize * (item.Indent + 1); // indent under text
				int offset = height + 2; // a little space to center preview
				Rectangle subRect = new Rectangle(rowArea.Left + -horizontalScroll.Value + indent,
					rowArea.Top + offset, ColumnsWidth() - indent, rowArea.Height - offset);
				StringFormat strFormat = new StringFormat(StringFormatFlags.LineLimit);
				strFormat.Trimming = StringTrimming.EllipsisWord;
				g.DrawString(item.Preview, Font,
					selected.IsSelected(row) ? selectedTextBrush : previewBrush,
					subRect, strFormat);
			}

			// The focus rectangle appears only on the focused row while the control has focus, and
			// only when the row has a non-empty size.
			if (ShowFocusedItem && row == itemFocus && Focused &&
				rowArea.Width >= 1 && rowArea.Height >= 1)
			{
				ControlPaint.DrawFocusRectangle(g, GetIndentedRowArea(rowArea, item));
			}
		}

		/// <summary>
		/// Marked obsolete as an error, so calls to this overload do not compile; it only forwards
		/// to the single-colour overload.
		/// </summary>
		[Obsolete("This overload has been made obsolete because the whiteColor should not be specified to the view as this will cause watermarks and background images to be overwritten with whitespace. Please use the overload that takes only one Color parameter.", true)]
		public ViewItem Stripe(ViewNeedDataEventArgs e, Color whiteColor, Color stripeColor)
		{
			return Stripe(e, stripeColor);
		}

		/// <summary>
		/// Helper for NeedData handlers that alternates row backgrounds and returns the item it
		/// changed.
		/// </summary>
		public ViewItem Stripe(ViewNeedDataEventArgs e, Color stripeColor)
		{
			// Parity is taken relative to Count, so the last row (index Count-1) always gets the
			// stripe colour. For example, with Count 5, rows 0, 2 and 4 are striped and rows 1 and
			// 3 stay transparent.
			e.Item.BackColor = (e.Index % 2 == Count % 2)
				? Color.Transparent : stripeColor;
			return e.Item;
		}

		public event ViewNeedDataEventHandler NeedData;

		public event ViewStateClickedEventHandler StateClicked;

		public event ViewStateClickedEventHandler ExtraStateClicked;

		public event ViewColumnClickedEventHandler ColumnClicked;

		public event ViewSelectionChangedEventHandler SelectionChanged;

		public event ViewLinkClickedEventHandler LinkClicked;

		public event ViewOwnerDrawCellEventHandler OwnerDrawCell;

		public event ViewCountChanged CountChanged;

		/// <summary>
		/// Resets the shared item, sizes it to the current columns, and seeds each column's link
		/// flag from the column's HyperLinks setting before the handler runs, so a handler can
		/// override the flags per row. With no handler the item stays cleared.
		/// </summary>
		protected virtual void OnNeedData(ViewNeedDataEventArgs e)
		{
			e.Item.Clear();
			VerifyItem(e.Item);
			for (int i = 0; i < Columns.Count; i++)
			{
				e.Item.ColumnLinks[i] = Columns[i].HyperLinks;
			}
			if (NeedData != null)
			{
				NeedData(this, e);
			}
		}

		protected virtual void OnStateClicked(ViewStateClickedEventArgs e)
		{
			if (StateClicked != null)
			{
				StateClicked(this, e);
			}
		}

		protected virtual void OnExtraStateClicked(ViewStateClickedEventArgs e)
		{
			if (ExtraStateClicked != null)
			{
				ExtraStateClicked(this, e);
			}
		}

		protected virtual void OnColumnClicked(ViewColumnClickedEventArgs e)
		{
			if (ColumnClicked != null)
			{
				ColumnClicked(this, e);
			}
		}

        /// <summary>
        /// Events arriving while a selection batch is open are dropped; the batch raises a single
        /// one when it closes.
        /// </summary>
        protected virtual void OnSelectionChanged(ViewSelectionChangedEventArgs e)
		{
			if (!SelectionChanging && SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

		protected virtual void OnLinkClicked(ViewLinkClickedEventArgs e)
		{
			if (LinkClicked != null)
			{
				LinkClicked(this, e);
			}
		}

		protected virtual void OnOwnerDrawCell(ViewOwnerDrawCellEventArgs e)
		{
			if (OwnerDrawCell != null)
			{
				OwnerDrawCell(this, e);
			}
		}

		protected virtual void OnCountChanged(ViewCountChangedEventArgs e)
		{
			if (CountChanged != null)
			{
				CountChanged(this, e);
			}
		}

		/// <summary>
		/// ScrollTo clamps the new value and writes it back to the bar.
		/// </summary>
		private void verticalScroll_Scroll(object sender, ScrollEventArgs e)
		{
			ScrollTo(e.NewValue);
			Invalidate();
		}

		/// <summary>
		/// Nothing is stored here; drawing and hit-testing read horizontalScroll.Value directly.
		/// </summary>
		private void horizontalScroll_Scroll(object sender, ScrollEventArgs e)
		{
			Invalidate();
		}

		private void selected_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			OnSelectionChanged(e);
		}

		/// <summary>
		/// Any column change can alter fill widths and whether the horizontal bar is needed, so
		/// layout is redone.
		/// </summary>
		protected void ColumnChanged(object sender, ViewColumnChangedEventArgs e)
		{
			UpdateControlState();
			Invalidate();
		}

		/// <summary>
		/// Focuses the control, records the press and acts on what it hit: rows move focus and
		/// selection, headers toggle sorting, state icons raise their click events, and empty space
		/// clears the selection.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Focus();

			mouseDownHitInfo = HitTest(e.X, e.Y);
			lastMouseDownHitInfo = mouseDownHitInfo;
			mouseDownOrigin = new Point(e.X, e.Y);
			if (mouseDownHitInfo.Type == ViewHitTestType.Row)
			{
				itemFocus = mouseDownHitInfo.Index;
				// A plain press on an already selected row leaves the selection alone, so a
				// multi-row selection can be dragged; OnMouseUp narrows it to that row if the
				// mouse is released without dragging.
				if (allowSelection && (ModifierCtrl || ModifierShift || !selected.IsSelected(mouseDownHitInfo.Index)))
				{
					SelectItem(mouseDownHitInfo.Index, e.Button, ModifierCtrl, ModifierShift);
				}
				Invalidate();
			}
			else if (mouseDownHitInfo.Type == ViewHitTestType.Header)
			{
				if (allowColumnClick &&
					e.Button == MouseButtons.Left &&
					columns.Valid(mouseDownHitInfo.Index))
				{
					// A click on a new column starts its direction at -1; a repeat click on the
					// same column negates it.
					if (mouseDownHitInfo.Index != SortColumn)
					{
						sortDirection = -1;
					}
					else
					{
						sortDirection *= -1;
					}
					SortColumn = mouseDownHitInfo.Index;
					OnColumnClicked(new ViewColumnClickedEventArgs(
						mouseDownHitInfo.Index, sortDirection));
				}
				// Header and state-icon presses end at once. Grip presses are not cleared, which
				// keeps the resize branch of OnMouseMove active until release.
				ClearMouseDownInfo();
			}
			else if (mouseDownHitInfo.Type == ViewHitTestType.ItemState)
			{
				itemFocus = mouseDownHitInfo.Index;
				OnStateClicked(new ViewStateClickedEventArgs(mouseDownHitInfo.Index));
				Invalidate();
				ClearMouseDownInfo();
			}
			else if (mouseDownHitInfo.Type == ViewHitTestType.ItemExtraState)
			{
				itemFocus = mouseDownHitInfo.Index;
				Invalidate();
				OnExtraStateClicked(new ViewStateClickedEventArgs(mouseDownHitInfo.Index));
				ClearMouseDownInfo();
			}
			else if (mouseDownHitInfo.Type == ViewHitTestType.None)
			{
				// Clicking empty space without modifiers clears the selection and the focus row.
				if (allowSelection && !ModifierCtrl && !ModifierShift)
				{
					// no selection
					SelectItem(-1);
					itemFocus = -1;
				}
			}
		}

		/// <summary>
		/// Tracks the mouse three ways. With no press in progress it updates hover state, cursor
		/// and tooltip; after a row press with AllowDrop it starts a drag once the move exceeds the
		/// system drag size; after a grip press it resizes the column.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			lastMousePos = new Point(e.X, e.Y);

			// Hover work runs only when no press is in progress, which ClearMouseDownInfo
			// restores.
			if (mouseDownHitInfo.Type == ViewHitTestType.None)
			{
				ViewHitTestInfo hit = HitTest(e.X, e.Y);

				Cursor cursor = Cursors.Default;

				int column = ColumnByX(e.X);
                int row = RowByY(e.Y);

                // Columns with hyperlinks repaint on every move so the underline follows the
                // pointer within the cell.
                if (column != mouseColumn ||
					(Columns.Valid(column) && Columns[column].HyperLinks))
				{
					mouseColumn = column;
					Invalidate();
				}
				if (row != mouseRow)
				{
					mouseRow = row;
					Invalidate();
				}

				if (columns.Valid(column))
				{
					if (Valid(row))
					{
						ViewItem item = GetItem(row);
						if (item.ColumnLinks[column] &&
							hit.Type == ViewHitTestType.Row &&
							MouseInContent(new Point(e.X, e.Y), column, row))
						{
							cursor = Cursors.Hand;
						}
						// The tooltip shows when the padded cell text is wider than the column or
						// taller than the row; otherwise it is cleared.
						Size size = GetCellSize(column, row, true);
						if (size.Width > columns[column].Width ||
							size.Height > itemHeightCalculated)
						{
							// Tooltip text is limited to the first 1000 characters, and it is set
							// only when it differs, which avoids restarting the tooltip on every
							// move.
							string
								cellText = item[column].Length > 1000
								? item[column].Substring(0, 1000)
								: item[column];
							if (cellTip.GetToolTip(this) != cellText)
							{
								cellTip.SetToolTip(this, cellText);
							}
						}
						else
						{
							cellTip.SetToolTip(this, null);
						}
					}
					else
					{
						cellTip.SetToolTip(this, null);
					}
				}
				else
				{
					cellTip.SetToolTip(this, null);
				}

				// Grips show a split cursor, links a hand, and everything else the default.
				switch (hit.Type)
				{
					case ViewHitTestType.HeaderGrip:
						cursor = Cursors.VSplit;
						break;
					case ViewHitTestType.FooterGrip:
						cursor = Cursors.VSplit;
						break;
				}

				if (cursor != Cursor)
                {
                    Cursor = cursor;
                }

                // The hovered header changes only when a header body is under the mouse; leaving
                // the header, or moving onto a grip, resets it.
                if (hit.Type == ViewHitTestType.Header && headerHover != hit.Index)
				{
					headerHover = hit.Index;
					Invalidate();
				}
				else if (hit.Type != ViewHitTestType.Header && headerHover != -1)
				{
					headerHover = -1;
					Invalidate();
				}

				// A change in the hovered element triggers a repaint so derived views reading
				// LastHoverHitInfo can redraw.
				if (lastHoverHitInfo.Type != hit.Type ||
					lastHoverHitInfo.Index != hit.Index)
				{
					lastHoverHitInfo = hit;
					Invalidate();
				}
			}
			else if (AllowDrop && mouseDownHitInfo.Type == ViewHitTestType.Row &&
				Valid(mouseDownHitInfo.Index))
			{
				// The drag starts only after the pointer moves past the system drag threshold in
				// either axis. DoDragDrop passes this view itself as the data, and the press is
				// cleared once the drag returns.
				if ((Math.Abs(e.X - mouseDownOrigin.X) >
						SystemInformation.DragSize.Width) ||
					(Math.Abs(e.Y - mouseDownOrigin.Y) >
						SystemInformation.DragSize.Height))
				{
					DoDragDrop(this, DragDropEffects.All);
					ClearMouseDownInfo();
				}
			}
			else if (mouseDownHitInfo.Type == ViewHitTestType.HeaderGrip ||
				mouseDownHitInfo.Type == ViewHitTestType.FooterGrip)
			{
				if (e.Button == MouseButtons.Left)
				{
					ViewColumn column = columns[mouseDownHitInfo.Index];
					// Dragging a fill column's grip resizes the next column instead, since the
					// fill column's width is recomputed from the space left over. Moving right of
					// the next column's left edge shrinks it by the same distance, down to its
					// MinWidth.
					if (column.FillWidth)
					{
						int nextColumnIndex = mouseDownHitInfo.Index + 1;
						if (columns.Valid(nextColumnIndex))
						{
							ViewColumn nextColumn = columns[nextColumnIndex];
							nextColumn.Width = Math.Max(nextColumn.MinWidth,
								nextColumn.Width - (e.X - XByColumn(nextColumnIndex)));
						}
					}
					else
					{
						// A normal column takes the distance from its left edge to the pointer,
						// never less than its MinWidth. For example, a column starting at 120
						// dragged to x = 200 becomes 80 wide.
						column.Width = Math.Max(column.MinWidth,
							e.X - XByColumn(mouseDownHitInfo.Index));
					}
				}
			}
		}

		/// <summary>
		/// Finishes a press. If it was released on the same row it started on, it either raises a
		/// link click (when over link text) or completes a plain-click selection; the press is then
		/// cleared in every case.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			ViewHitTestInfo info = HitTest(e.X, e.Y);
			// Equality with the press's hit info means the press and release landed on the same
			// row type and index.
			if (info.Equals(mouseDownHitInfo) && info.Type == ViewHitTestType.Row)
			{
				int column = ColumnByX(e.X);
                int row = RowByY(e.Y);
                if (e.Button == MouseButtons.Left &&
					IsHotLink(new Point(e.X, e.Y), column, row))
				{
					OnLinkClicked(new ViewLinkClickedEventArgs(ColumnByX(e.X), RowByY(e.Y)));
					Invalidate();
				}
				else if (e.Button == MouseButtons.Left &&
					!ModifierCtrl)
				{
					// Completes the plain click that OnMouseDown deferred on an already selected
					// row, reducing the selection to that row; Shift still selects a range from
					// the anchor.
					SelectItem(info.Index, e.Button, false, ModifierShift);
				}
			}

			ClearMouseDownInfo();
		}

		/// <summary>
		/// Tests whether a point is over a cell's drawn text rather than its empty space, judged by
		/// the column's alignment; with preview on, only the first text line counts.
		/// </summary>
		protected bool MouseInContent(Point mousePos, int column, int row)
		{
			Size dimensions = GetCellSize(column, row, false);
			int cellX = XByColumn(column);
			int cellY = YByRow(row);
			SizeF fontDimensions;
			using (Graphics fontGraphics = this.CreateGraphics())
			{
				fontDimensions = fontGraphics.MeasureString("Wg", this.Font);
			}

			// Points lower than one text line below the row top are on the preview line, not the
			// link text.
			if (showPreview && mousePos.Y - cellY > fontDimensions.Height)
            {
                return false;
            }

            // Near-aligned text counts from the left edge and far-aligned text from the right;
            // centred columns treat the whole cell as content.
            switch (Columns[column].TextFormat.Alignment)
			{
				case StringAlignment.Near:
					return (mousePos.X - cellX < dimensions.Width);
				case StringAlignment.Center:
					return true;
				case StringAlignment.Far:
					return (mousePos.X - cellX > (Columns[column].width - dimensions.Width));
			}
			return true;
		}

		/// <summary>
		/// Dragged data is accepted only when it is a View other than this one, and then only as a
		/// copy; drops onto the source view are refused.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			if (!drgevent.Data.GetDataPresent(typeof(View)))
			{
				drgevent.Effect = DragDropEffects.None;
			}
			else
			{
				drgevent.Effect =
					(((View)drgevent.Data.GetData(typeof(View))) != this) ?
					DragDropEffects.Copy : DragDropEffects.None;
			}
		}

		/// <summary>
		/// Handles mouse wheel inc/dec of scroll control
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			if (verticalScroll.Visible)
			{
				// Each wheel event scrolls by the system lines-per-notch setting, using only the
				// sign of Delta; positive deltas (away from the user) move toward the top. For
				// example, with 3 lines per notch, the offset changes by -3.
				var lines = SystemInformation.MouseWheelScrollLines * (e.Delta > 0 ? -1 : 1);

				this.ScrollTo(this.itemScrollOffset + lines);
				this.Invalidate();
			}
		}

		/// <summary>
		/// Clears every hover-related state so no header or cell stays highlighted once the pointer
		/// has left.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			headerHover = -1;
			mouseColumn = -1;
			mouseRow = -1;
			Cursor = Cursors.Default;
			Invalidate();
		}

		/// <summary>
		/// A resize changes the row area, so scroll bars, fill widths and row height are
		/// recomputed.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateControlState();
		}

		/// <summary>
		/// Double-clicking a grip autosizes that column. Double-clicking a row raises DoubleClick.
		/// Double-clicks anywhere else are not passed on.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			cellTip.SetToolTip(this, null);
			// Uses the copy of the last press, because mouseDownHitInfo was already cleared on
			// mouse up.
			if (lastMouseDownHitInfo.Type == ViewHitTestType.HeaderGrip ||
				lastMouseDownHitInfo.Type == ViewHitTestType.FooterGrip)
			{
				AutosizeColumn(lastMouseDownHitInfo.Index);
			}
			else if (lastMouseDownHitInfo.Type == ViewHitTestType.Row)
			{
				base.OnDoubleClick(e);
			}
		}

		/// <summary>
		/// Ctrl+A selects every row in multi-select mode and marks the key as fully handled; other
		/// keys go to the base handler.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.A && MultiSelect)
			{
				// The whole range from 0 up to Count is added in one ViewSelection call.
				selected.Add(0, Count);
				Invalidate();
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

		/// <summary>
		/// Process search when little typing
		/// </summary>
		/// <param name="e">Key press args</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Every typed character is forwarded to the type-to-search logic.
			base.OnKeyPress(e);

			this.SearchByKeyPress(e.KeyChar);
		}

		/// <summary>
		/// Performs search of mnemonic by capital letter
		/// along items names
		/// </summary>
		protected void SearchByKeyPress(char key)
		{
			// if rule is active and control has columns
			if (this.searchOnKeyPress && Columns.Count > 0)
			{
				// Searching starts just after the selected row, or after row 0 when nothing is
				// selected.
				int selIdx = SelectedIndex != -1 ? SelectedIndex : 0;
				int searchedIdx = -1;

				// loop down
				for (int i = selIdx + 1; i < Count; i++)
				{
					// Matches rows whose name starts with the typed character, ignoring case; an
					// empty name compares as non-matching.
					if (String.Compare(GetItemName(i), 0, key.ToString(), 0, 1, true) == 0)
					{
						searchedIdx = i;
						break;
					}
				}

				// if not found and has data, let's go over all items
				if (searchedIdx == -1 && Count > 0)
				{
					// The wrap-around pass covers rows 0 through the start row, so the selected
					// row itself is found again only when no other row matches. For example, with
					// rows named "Apple", "Avocado", "Banana" and row 1 selected, typing "a" wraps
					// to row 0.
					for (var i = 0; i < selIdx + 1; i++)
					{
						ViewItem item = GetItem(i);

						if (String.Compare(GetItemName(i), 0, key.ToString(), 0, 1, true) == 0)
						{
							searchedIdx = i;
							break;
						}
					}
				}

				// if we found it, let's show it as selected
				if (searchedIdx != -1)
				{
					this.SelectedIndex = searchedIdx;
				}
				else
				{
					// No match plays the system beep and leaves the selection as it is.
					System.Media.SystemSounds.Beep.Play();
				}
			}
		}

		/// <summary>
		/// Handles navigation before normal key processing. The arrows, Home, End, PageUp and
		/// PageDown move the focus row by an offset; Space toggles state or selection; Return on a
		/// link row raises a link click; letters and digits run type-to-search. Every key this
		/// method handles returns true.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			int itemOffset = 0;
			Keys key = (keyData & Keys.KeyCode);
			bool handled = false;

			if (key == Keys.Up)
			{
				handled = true;
				if (itemFocus > 0)
				{
					itemOffset = -1;
				}
			}
			else if (key == Keys.Down)
			{
				handled = true;
				if (itemFocus < count - 1)
				{
					itemOffset = 1;
				}
			}
			else if (key == Keys.Home)
			{
				handled = true;
				// Home moves by minus the current focus; with focus -1 the offset is +1, which
				// lands on row 0.
				itemOffset = -itemFocus;
			}
			else if (key == Keys.End)
			{
				handled = true;
				// End overshoots by one and is clamped below. For example, with count 50 and focus
				// 10, the offset is 40, giving 50, which is clamped to 49.
				itemOffset = count - itemFocus;
			}
			else if (key == Keys.PageUp)
			{
				handled = true;
				// PageUp first jumps to the top visible row; if focus is already there it moves up
				// one page, stopping at row 0.
				itemOffset = -(itemFocus - ItemAtTop());
				if (itemOffset == 0)
				{
					itemOffset = Math.Max(-ItemsVisible(), -itemFocus);
				}
			}
			else if (key == Keys.PageDown)
			{
				handled = true;
				// PageDown first jumps to the bottom visible row; if focus is already there it
				// moves down a page, and the clamp below keeps it within the list.
				itemOffset = ItemAtBottom() - itemFocus;
				if (itemOffset == 0)
				{
					itemOffset = Math.Min(ItemsVisible(), count - ItemAtBottom());
				}
			}

			if (itemOffset != 0)
			{
				int previousIndex = itemFocus;
				itemFocus += itemOffset;
				// Only the upper bound is clamped here; the offsets above already keep the lower
				// end at or above 0 when focus starts there.
				if (itemFocus > count - 1) itemFocus = count - 1;
				// Ctrl alone moves the focus without touching the selection; Shift, or no
				// modifier, updates the selection inside one batch.
				if (AllowSelection && (ModifierShift || !ModifierCtrl))
				{
					SelectionChanging = true;
					try
					{
						if (!MultiSelect || !ModifierShift)
                        {
                            selected.Clear();
                        }
                        // Shift extends from the previous focus to the new one in multi-select
                        // mode; otherwise the selection is reduced to the new focus row.
                        if (MultiSelect && ModifierShift)
						{
							selected.Add(
								Math.Min(previousIndex, itemFocus),
								Math.Max(previousIndex, itemFocus));
						}
						selected.Add(itemFocus);
					}
					finally
					{
						SelectionChanging = false;
					}
				}
				MakeVisible(itemFocus);

				return true;
			}
			else if (key == Keys.Space)
			{
				// With a state image list, Space acts as a click on the focused row's state icon;
				// otherwise it toggles the row's selection, and Ctrl keeps other rows in
				// multi-select mode.
				if (stateImages != null)
				{
					OnStateClicked(new ViewStateClickedEventArgs(itemFocus));
					Invalidate();
				}
				else if (AllowSelection)
				{
					SelectionChanging = true;
					try
					{
						if (!MultiSelect || !ModifierCtrl)
                        {
                            selected.Clear();
                        }
                        if (!selected.IsSelected(itemFocus))
                        {
                            selected.Add(itemFocus);
                        }
                        else
                        {
                            selected.Remove(itemFocus);
                        }
                    }
					finally
					{
						SelectionChanging = false;
					}
					Invalidate();
				}
				return true;
			}
			else if (key == Keys.Return && columns.Count > 0 &&
				GetItem(itemFocus).ColumnLinks[0])
			{
				// Return fires LinkClicked only for column 0, and only when the focused row marks
				// that column as a link.
				OnLinkClicked(new ViewLinkClickedEventArgs(0, itemFocus));

				return true;
			}
			else if (handled)
			{
				return true;
			}
			else if (((key >= Keys.D0 && key <= Keys.D9) || (key >= Keys.A && key <= Keys.Z)) &&
				!(key == Keys.A && (keyData & Keys.Control) == Keys.Control && MultiSelect))
			{
				// The key code is cast to a character for type-to-search. Ctrl+A in multi-select
				// mode is excluded so it reaches OnKeyDown's select-all.
				SearchByKeyPress((char)key);
				return true;
			}
			else
			{
				return base.ProcessDialogKey(keyData);
			}
		}

		/// <summary>
		/// Gaining focus with a non-empty list and no focus row focuses row 0, so the keyboard has
		/// a starting point.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (Count > 0)
			{
				if (itemFocus == -1) itemFocus = 0;
			}
			Invalidate();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Invalidate();
		}

		/// <summary>
		/// Replaces each column caption that has an ID with the localized text found under the view
		/// name plus "." plus the ID; a null result leaves the caption unchanged.
		/// </summary>
		void ILocalizable.Localize(Localizer localizer, ContainerControl form, string name)
		{
			foreach(ViewColumn column in Columns)
			{
				if (column.ID != null)
				{
					string text = Localizer.AutoLocalizer.GetLocalisedText(localizer, form, name + "." + column.ID);
					if (text != null)
						column.Text = text;
				}
			}
		}

		/// <summary>
		/// Lists each column's current caption under the same key that Localize looks up.
		/// </summary>
		void ILocalizable.ListTexts(ContainerControl form, string name)
		{
			foreach(ViewColumn column in Columns)
			{
				Localizer.AutoLocalizer.ListText(form, name + "."+ column.ID, column.Text);
			}
		}

		/// <summary>
		/// Applies the shared hyperlink colour; the LinkColor setter repaints.
		/// </summary>
		public void UpdateColors()
		{
			LinkColor = EyeCandy.Colors.Hyperlink;
		}
	}
}
