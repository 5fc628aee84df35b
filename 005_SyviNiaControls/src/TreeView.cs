/*
 * Presents a tree of nodes in the row-based View by flattening it: each node whose ancestors are
 * all expanded becomes one row in depth-first order, and the hidden root takes no row. The View
 * asks for row content by index through OnNeedData, and NodeByRow and RowByNode convert between
 * rows and nodes by walking that same order. Expanding or collapsing raises a cancellable event,
 * sets the node's flag, and resets the row count through UpdateView. During a drag-over, a target
 * node and child index are recorded and drawn as an insertion marker.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace SyviNia.Controls
{
	public class TreeView : View
	{
		/// <summary>
		/// A hidden container whose children are the top-level rows; it never occupies a row
		/// itself.
		/// </summary>
		TreeViewNode root;
        /// <summary>
        /// Nesting depth of batched changes; the visible row count is recomputed only when this
        /// returns to zero.
        /// </summary>
        int changing;
		bool dragOver;
		TreeViewNode dragTargetNode;
		int dragIndex = -1;
		/// <summary>
		/// The child index in dragTargetNode to insert before, or -1 to drop into dragTargetNode
		/// itself.
		/// </summary>
		int dragChildIndex = -1;
		ImageList stateImages = new ImageList();
		bool doubleClickExpand = true;

		[Category("Behavior")]
		[Description("If true, when users double-click a row, that row will expand or collapse.")]
		[DefaultValue(true)]
		public bool DoubleClickExpand
		{
			get { return doubleClickExpand; }
			set { doubleClickExpand = value; }
		}

		public TreeView()
		{
			root = CreateNode("treeroot");
			// The root starts expanded so that its children are listed; CreateNode lets a subclass
			// supply its own node type.
			root.expanded = true;
			this.ShowFooter = false;

			stateImages.ImageSize = new Size(16, 16);
			stateImages.ColorDepth = ColorDepth.Depth32Bit;
			// The strip is cut into 16x16 images; OnNeedData picks index 0 for leaves, 1 for
			// collapsed parents and 2 for expanded parents.
			stateImages.Images.AddStrip(((Image)(new ResourceManager(typeof(TreeView)).GetObject("TreeStateButtons.Image"))));
			
			StateImages = stateImages;
		}

		public TreeViewNode Nodes
		{
			get { return root; }
		}

		[DefaultValue(false)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new bool ShowFooter
		{
			get
			{
				return base.ShowFooter;
			}
			set
			{
				base.ShowFooter = value;
			}
		}

		/// <summary>
		/// Every visited node advances top by one, so top always equals the row of the next child
		/// to test; with a root holding collapsed A and then B, asking for row 1 sets top to 0 at
		/// the root, skips A, raises top to 1 while visiting A, and returns B.
		/// </summary>
		private TreeViewNode NodeByRow(int row, TreeViewNode scanNode, ref int top)
		{
            if (!scanNode.Expanded)
            {
                top++;
            }
            else
            {
                top++;
                for (int i = 0; i < scanNode.Count; i++)
                {
                    if (top == row)
                        return scanNode[i];

                    TreeViewNode node = NodeByRow(row, scanNode[i], ref top);
                    if (node != null)
                        return node;
                }
            }
			// Null means this subtree holds no node at that row, so the caller goes on to the next
			// sibling.
			return null;
		}
		
		protected virtual TreeViewNode CreateNode(string text)
		{
			return new TreeViewNode(this, text);
		}
		
		public TreeViewNode NodeByRow(int row)
		{
			// Starting at -1 lets the root's own increment bring the count to 0, the row of the
			// first child.
			int top = -1;
			return NodeByRow(row, root, ref top);
		}

		private bool RowByNode(TreeViewNode scanNode, TreeViewNode search, ref int row)
		{
			// The root adds no row, and every other visited node adds one before its children are
			// checked; with a root holding collapsed A and then B, B is found with row 1.
			if (!scanNode.Expanded)
			{
				if (scanNode != root)
					row++;
			}
			else
			{
				if (scanNode != root)
					row++;
				for (int i = 0; i < scanNode.Count; i++)
				{
					if (scanNode[i] == search)
						return true;

					if (RowByNode(scanNode[i], search, ref row))
						return true;
				}
			}
			return false;
		}
		
		public int RowByNode(TreeViewNode node)
		{
			int row = 0;
			// A node that is absent, or hidden under a collapsed ancestor, is never reached and
			// gives -1.
			if (!RowByNode(root, node, ref row))
				row = -1;
			return row;
		}

		private int GetVisibleNodeCount(TreeViewNode scanNode)
		{
			int n = 0;
			// Counts the node itself unless it is the root, plus all its visible descendants: a
			// root with collapsed A (three children) and expanded B (two children) gives 1 + 3 =
			// 4.
			if (scanNode != root)
				n = 1;
			if (scanNode.Expanded)
			{
				foreach (TreeViewNode node in scanNode)
				{
					n += GetVisibleNodeCount(node);
				}
			}
			return n;
		}

		private int GetVisibleNodeCount()
		{
			return GetVisibleNodeCount(root);
		}

		public TreeViewNode SelectedNode
		{
			get
			{
				if (this.SelectedIndex != -1)
					return NodeByRow(this.SelectedIndex);
				else
					return null;
			}
			set
			{
				if (value != null)
					MakeVisible(value);
				// With null, the lookup fails and -1 is passed to SelectItem.
				SelectItem(RowByNode(value));
				Invalidate();
			}
		}

		public void MakeVisible(TreeViewNode node)
		{
            if (node != null)
            {
                TreeViewNode parent;
                for (parent = node.Parent; parent != null; parent = parent.Parent)
                {
                    // Every collapsed ancestor is opened first so that RowByNode can find the
                    // node's row.
                    if (!parent.Expanded)
                        Expand(parent, false);
                }
                int i = RowByNode(node);
                if (i != -1)
                    MakeVisible(i);
            }
		}

		public void UpdateView()
		{
			this.Count = GetVisibleNodeCount();
		}

        protected virtual void OnTreeViewNeedData(object sender, TreeViewNeedDataEventArgs e)
        {
			if (NeedData != null) {
				NeedData(sender, e);
			}
		}

		protected virtual void OnExpanding(object sender, ExpandingEventArgs e)
		{
			if (Expanding != null) {
				Expanding(sender, e);
			}
		}

		protected virtual void OnCollapsing(object sender, CollapsingEventArgs e)
		{
			if (Collapsing != null) {
				Collapsing(sender, e);
			}
		}

        protected override bool ProcessDialogKey(Keys keyData)
        {
			Keys key = keyData & Keys.KeyCode;

            if (key == Keys.Left)
            {
                TreeViewNode node = SelectedNode;
                if (node != null)
                {
                    // On a collapsed node or a leaf, Left moves to the parent, but top-level nodes
                    // stay put because the root has no row; on an expanded parent, Left collapses
                    // it instead.
                    if (node.Expanded == false || node.Count == 0)
                    {
                        if (node.Parent != root)
                            SelectedNode = node.Parent;
                    }
                    else
                    {
                        Collapse(SelectedNode, false);
                    }
                }
                return true;
            }

            if (key == Keys.Right)
            {
                Expand(SelectedNode, false);
                return true;
            }
            
            // Multiply expands the selected node together with all its descendants.
            if (key == Keys.Multiply)
			{
				Expand(SelectedNode, true);
				return true;
			}

            return base.ProcessDialogKey(keyData);
        }
		
		public new void Clear()
		{
			// Empties the root's children and sets the row count to 0 directly.
			this.Nodes.Clear();
			this.Count = 0;
			this.Invalidate();
		}

        public bool Changing
        {
            get
            {
                return changing > 0;
            }
            set
            {
                // Each true must be matched by a false; extra falses are floored at 0, and the
                // false that brings the counter to 0 refreshes the view.
                changing += value ? 1 : -1;
                if (changing < 0)
                    changing = 0;
                if (!value && changing == 0)
                {
                    UpdateView();
                }
            }
        }

		public void Expand()
		{
			// Expands only the top-level nodes, one level deep.
			foreach (TreeViewNode node in root)
			{
				Expand(node, false);
			}
		}

		public void Expand(bool recurse)
		{
			foreach (TreeViewNode node in root)
			{
				Expand(node, recurse);
			}
		}

		public void Expand(TreeViewNode node)
		{
			Expand(node, false);
		}

		public void Expand(TreeViewNode node, bool recurse)
		{
			if (node == null)
				return;

			// Holding the batch open means nested Expand calls on the children skip their refresh,
			// and only the outermost release brings the counter back to 0.
			Changing = true;
			ExpandingEventArgs args = new ExpandingEventArgs(node);
			OnExpanding(this, args);
			// A cancelled expand also skips the recursion, so the descendants stay as they were.
			if (!args.Cancel)
			{
				node.expanded = true;
				if (recurse)
				{
					foreach (TreeViewNode child in node)
					{
						Expand(child, recurse);
					}
				}
			}
			Changing = false;

			if (!Changing)
				UpdateView();
		}

		public void Collapse(TreeViewNode node)
		{
			Collapse(node, false);
		}

		public void Collapse(TreeViewNode node, bool recurse)
		{
			if (node == null)
				return;

			Changing = true;
			CollapsingEventArgs args = new CollapsingEventArgs(node);
			OnCollapsing(this, args);
			// As in Expand, a cancel leaves the node and its subtree unchanged.
			if (!args.Cancel)
			{
				node.expanded = false;
				if (recurse)
				{
					foreach (TreeViewNode child in node)
					{
						Collapse(child, recurse);
					}
				}
			}
			Changing = false;
			if (!Changing)
				UpdateView();
		}

        internal void NotifyChanged(TreeViewNode node)
        {
			// Outside a batch, any node change recounts the visible rows at once.
			if (!Changing)
				UpdateView();
        }

        public event TreeViewNeedDataEventHandler NeedData;
		public event ExpandingEventHandler Expanding;
		public event CollapsingEventHandler Collapsing;

        protected override void OnNeedData(ViewNeedDataEventArgs e)
        {
            base.OnNeedData(e);
            
            TreeViewNode node = NodeByRow(e.Index);
            if (node != null)
            {
                e.Item[0] = node.Name;
                e.Item.Image = node.Image;
                e.Item.OverlayImage = node.Overlay;
                e.Item.StateImage = node.Count > 0 ? (node.Expanded ? 2 : 1) : 0;
                e.Item.Indent = node.Level - 1;
                // Raised after the first column, images and indent are filled, so handlers can add
                // further columns or adjust the item for this node.
                OnTreeViewNeedData(this, new TreeViewNeedDataEventArgs(node, e.Item, e.Index));
			}
        }
		protected override void OnColumnClicked(ViewColumnClickedEventArgs e)
		{
			base.OnColumnClicked(e);
			this.SortColumn = -1;
		}
		protected override void OnStateClicked(ViewStateClickedEventArgs e)
		{
			base.OnStateClicked(e);
			ChangeNode(e.ItemIndex);
		}
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

			// Toggles only when the press landed on a row and DoubleClickExpand is on.
			if (LastMouseDownHitInfo.Type == ViewHitTestType.Row && doubleClickExpand)
				ChangeNode(SelectedIndex);
        }
        protected void ChangeNode(int index)
		{
			TreeViewNode node = NodeByRow(index);
            // The toggle runs inside a batch so that its own refresh is skipped; the clicked row
            // is then reselected and the view is recounted once.
            Changing = true;
            if (node != null)
            {
                if (node.Expanded)
                    Collapse(node, false);
                else
                    Expand(node, false);
            }
            Changing = false;
			SelectItem(index);
			UpdateView();
		}

        protected override void RenderRow(Graphics g, Brush linkBrush, Brush selectedTextBrush, Brush previewBrush, Rectangle rowArea, int row, ViewItem item)
        {
            base.RenderRow(g, linkBrush, selectedTextBrush, previewBrush, rowArea, row, item);
            
            if (item.Strikeout)
            {
                // The strikeout starts two indent steps past the row's indent and runs to the
                // right edge at mid-height.
                g.DrawLine(new Pen(item.StrikeoutColour),
                    new Point(rowArea.Left + (item.Indent + 2) * IndentSize, rowArea.Y + rowArea.Height / 2),
                    new Point(rowArea.Right, rowArea.Y + rowArea.Height / 2));
            }

			if (dragOver)
			{
				TreeViewNode node = NodeByRow(row);
				// The chosen child of the target gets a marker on its top edge, meaning insert
				// before it; the target row itself, with index -1, gets a marker on its bottom
				// edge, indented one step further, meaning drop into it.
				if (node.Parent == dragTargetNode && node.Parent.IndexOf(node) == dragChildIndex)
				{
					ControlPaint.DrawFocusRectangle(g, new Rectangle(
						rowArea.Left + (item.Indent + 1) * IndentSize, rowArea.Top - 1,
						rowArea.Width - (item.Indent + 1) * IndentSize, 2));
				}
				else if (node == dragTargetNode && dragChildIndex == -1)
				{
					ControlPaint.DrawFocusRectangle(g, new Rectangle(
						rowArea.Left + (item.Indent + 2) * IndentSize, rowArea.Bottom - 1,
						rowArea.Width - (item.Indent + 2) * IndentSize, 2));
				}
			}
        }

		/// <summary>
		/// The last target computed in OnDragOver, or null when the pointer was over no row.
		/// </summary>
		public TreeViewNode DragTargetNode
		{
			get { return dragTargetNode; }
		}

		public int DragChildIndex
		{
			get { return dragChildIndex; }
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			dragOver = false;
			Invalidate();
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			// Only the marker is cleared here: base.OnDragDrop runs first, and DragTargetNode and
			// DragChildIndex keep their last values, so DragDrop handlers can read them.
			dragOver = false;
			Invalidate();
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			dragOver = true;
			Point mousePos = this.PointToClient(new Point(drgevent.X, drgevent.Y));

			// find the row that mouse is over
			dragIndex = HitTest(mousePos).Index;
			if (dragIndex == -1)
			{
				dragTargetNode = null;
				dragChildIndex = -1;
			}
			else
			{// if found a row, find the corresponding data, indent area X
				ViewItem item = GetItem(dragIndex);
				// With the items area at 0, no scroll, indent 2 and IndentSize 16, indentX is 32,
				// so a pointer at x = 20 inserts before this row and x = 40 drops into it.
				int indentX = ItemsArea().Left + -HorizontalScrollBar.Value + (item.Indent) * IndentSize;
				TreeViewNode node = NodeByRow(dragIndex);
				if (mousePos.X < indentX)
				{//insert befoer current item
					dragTargetNode = node.Parent;
					dragChildIndex = dragTargetNode.IndexOf(node);
				}
				else
				{// insert in to current item
					dragTargetNode = node;
					dragChildIndex = -1;
				}
			}
			Invalidate();
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			dragOver = false;
			Invalidate();
		}
	}

    /// <summary>
    /// Passed to NeedData for each row being filled, carrying the node, the row's item and its row
    /// index.
    /// </summary>
    public class TreeViewNeedDataEventArgs
    {
        TreeViewNode node;
        ViewItem item;
        int itemIndex;

        internal TreeViewNeedDataEventArgs(TreeViewNode node, ViewItem item, int itemIndex)
        {
            this.node = node;
            this.item = item;
            this.itemIndex = itemIndex;
        }

        public TreeViewNode Node
        {
            get
            {
                return node;
            }
            set
            {
                node = value;
            }
        }

        public ViewItem Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

        public int ItemIndex
        {
            get
            {
                return itemIndex;
            }
            set
            {
                itemIndex = value;
            }
        }
    }

    /// <summary>
    /// A handler sets Cancel to stop the expand; Expand checks it after raising Expanding.
    /// </summary>
    public class ExpandingEventArgs
	{
		TreeViewNode node;
		bool cancel;

		internal ExpandingEventArgs(TreeViewNode node)
		{
			this.node = node;
		}

		public TreeViewNode Node
		{
			get
			{
				return node;
			}
			set
			{			
				node = value;
			}
		}

		public bool Cancel
		{
			get
			{
                return cancel;
			}
			set
			{
                cancel = value;
			}
		}
	}

	/// <summary>
	/// Setting Cancel leaves the node, and on a recursive collapse its subtree, unchanged.
	/// </summary>
	public class CollapsingEventArgs
	{
		TreeViewNode node;
		bool cancel;

		internal CollapsingEventArgs(TreeViewNode node)
		{
			this.node = node;
		}

		public TreeViewNode Node
		{
			get
			{
				return node;
			}
			set
			{
				node = value;
			}
		}

		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}
}
