using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Tree whose nodes are CheckTreeViewNodes with a check box after the expand button. A click
	/// on the box of an enabled node flips that node alone; Check/Uncheck/Toggle on a node reach
	/// its children.
	/// </summary>
	public class CheckTreeView : TreeView
	{
		public CheckTreeView()
		{
			ExtraStateImages = CheckView.CreateCheckImages(false);
		}

		protected override TreeViewNode CreateNode(string text)
		{
			return new CheckTreeViewNode(this, text, -1);
		}

		public event NodeCheckStateChangedEventHandler NodeCheckStateChanged;

		protected virtual void OnNodeCheckStateChanged(NodeCheckStateChangedEventArgs e)
		{
			if (NodeCheckStateChanged != null)
			{
				NodeCheckStateChanged(this, e);
			}
		}

		/// <summary>
		/// Called by a node of this tree after its Checked value changed.
		/// </summary>
		internal void NodeCheckChanged(CheckTreeViewNode node)
		{
			OnNodeCheckStateChanged(new NodeCheckStateChangedEventArgs(node));
			Invalidate();
		}

		protected override void OnTreeViewNeedData(object sender, TreeViewNeedDataEventArgs e)
		{
			CheckTreeViewNode node = e.Node as CheckTreeViewNode;
			if (node != null)
			{
				// Same glyph order as CheckView: 0 empty, 1 checked, 2 and 3 the greyed pair. A node
				// without a box gets -1, which draws nothing but keeps the space.
				e.Item.ExtraStateImage = node.ShowCheckbox
					? (node.Checked ? 1 : 0) + (node.Enabled && Enabled ? 0 : 2)
					: -1;
				if (node.GrayText)
				{
					e.Item.ForeColor = SystemColors.GrayText;
				}
			}
			base.OnTreeViewNeedData(sender, e);
		}

		protected override void OnExtraStateClicked(ViewStateClickedEventArgs e)
		{
			base.OnExtraStateClicked(e);

			CheckTreeViewNode node = NodeByRow(e.ItemIndex) as CheckTreeViewNode;
			if (node != null && node.Enabled && node.ShowCheckbox)
			{
				node.Checked = !node.Checked;
			}
		}
	}
}
