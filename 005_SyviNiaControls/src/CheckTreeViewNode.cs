using System;

namespace SyviNia.Controls
{
	/// <summary>
	/// Tree node with a check box. Changing Checked tells the owning CheckTreeView, which raises
	/// NodeCheckStateChanged and repaints.
	/// </summary>
	public class CheckTreeViewNode : TreeViewNode
	{
		private bool isChecked;
		private bool enabled = true;
		private bool grayText;
		private bool showCheckbox = true;

		public CheckTreeViewNode(TreeView tree, string name, int image) : base(tree, name, image)
		{
		}

		/// <summary>
		/// Children added through the Add overloads are check nodes too.
		/// </summary>
		public override TreeViewNode CreateNode(TreeView tree, string text, int image)
		{
			return new CheckTreeViewNode(tree, text, image);
		}

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked != value)
				{
					isChecked = value;
					// Only a real change is reported, so re-setting the same value is silent.
					if (Tree is CheckTreeView)
					{
						((CheckTreeView)Tree).NodeCheckChanged(this);
					}
				}
			}
		}

		/// <summary>
		/// A disabled node keeps its check state: clicks on its box are ignored and the box is
		/// drawn greyed out.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// Draws the node's text in the system grey text colour.
		/// </summary>
		public bool GrayText
		{
			get { return grayText; }
			set { grayText = value; }
		}

		public bool ShowCheckbox
		{
			get { return showCheckbox; }
			set { showCheckbox = value; }
		}

		/// <summary>
		/// Checks this node and, with recurse, every node below it.
		/// </summary>
		public void Check(bool recurse)
		{
			Checked = true;
			if (recurse)
			{
				foreach (TreeViewNode node in this)
				{
					if (node is CheckTreeViewNode)
						((CheckTreeViewNode)node).Check(recurse);
				}
			}
		}

		/// <summary>
		/// Unchecks this node and, with recurse, every node below it.
		/// </summary>
		public void Uncheck(bool recurse)
		{
			Checked = false;
			if (recurse)
			{
				foreach (TreeViewNode node in this)
				{
					if (node is CheckTreeViewNode)
						((CheckTreeViewNode)node).Uncheck(recurse);
				}
			}
		}

		/// <summary>
		/// Flips this node and, with recurse, flips every node below it on its own (a checked
		/// child of an unchecked parent ends up unchecked under a checked parent).
		/// </summary>
		public void Toggle(bool recurse)
		{
			Checked = !Checked;
			if (recurse)
			{
				foreach (TreeViewNode node in this)
				{
					if (node is CheckTreeViewNode)
						((CheckTreeViewNode)node).Toggle(recurse);
				}
			}
		}
	}
}
