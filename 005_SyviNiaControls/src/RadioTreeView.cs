using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Tree in which at most one node is checked, shown by a radio button after the expand button
	/// of every node at MinCheckLevel or deeper.
	/// </summary>
	public class RadioTreeView : TreeView
	{
		private TreeViewNode checkedNode;
		private int minCheckLevel;

		public RadioTreeView()
		{
			ExtraStateImages = CheckView.CreateCheckImages(true);
		}

		/// <summary>
		/// The single checked node, or null. Setting a different node raises CheckedNodeChanged.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeViewNode CheckedNode
		{
			get { return checkedNode; }
			set
			{
				if (checkedNode != value)
				{
					checkedNode = value;
					Invalidate();
					OnCheckedNodeChanged(new RadioTreeViewCheckedNodeChangedEventArgs());
				}
			}
		}

		/// <summary>
		/// Nodes above this level (top-level nodes are level 1) get no radio button and cannot be
		/// checked by a click.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(0)]
		public int MinCheckLevel
		{
			get { return minCheckLevel; }
			set
			{
				minCheckLevel = value;
				Invalidate();
			}
		}

		public event RadioTreeViewCheckedNodeChangedEventHandler CheckedNodeChanged;

		protected virtual void OnCheckedNodeChanged(RadioTreeViewCheckedNodeChangedEventArgs e)
		{
			if (CheckedNodeChanged != null)
			{
				CheckedNodeChanged(this, e);
			}
		}

		protected override void OnTreeViewNeedData(object sender, TreeViewNeedDataEventArgs e)
		{
			// 0 is the empty radio button, 1 the checked one; -1 leaves the space blank.
			if (e.Node.Level >= minCheckLevel)
			{
				e.Item.ExtraStateImage = (e.Node == checkedNode ? 1 : 0) + (Enabled ? 0 : 2);
			}
			else
			{
				e.Item.ExtraStateImage = -1;
			}
			base.OnTreeViewNeedData(sender, e);
		}

		protected override void OnExtraStateClicked(ViewStateClickedEventArgs e)
		{
			// Listeners of ExtraStateClicked hear of the click before the checked node changes, so
			// they can tell a user's choice from one made in code.
			base.OnExtraStateClicked(e);

			TreeViewNode node = NodeByRow(e.ItemIndex);
			if (node != null && node.Level >= minCheckLevel)
			{
				CheckedNode = node;
			}
		}
	}
}
