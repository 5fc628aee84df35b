using System;
using System.Collections.Generic;

namespace SyviNia.Library
{
	/// <summary>
	/// Visits every node of a subtree in the given order and runs Execute on it. Process returns
	/// true when Execute returned true for every node.
	/// </summary>
	[Serializable]
	public abstract class TreeNodeProcessor
	{
		protected abstract bool Execute(TreeNode node);

		public bool Process(TreeNode node, TreeTraversalType traversal)
		{
			bool result = true;
			if (traversal == TreeTraversalType.BreadthFirst)
			{
				Queue<TreeNode> queue = new Queue<TreeNode>();
				queue.Enqueue(node);
				while (queue.Count > 0)
				{
					TreeNode current = queue.Dequeue();
					result &= Execute(current);
					foreach (TreeNode child in current.Children)
						queue.Enqueue(child);
				}
			}
			else
			{
				result &= Execute(node);
				foreach (TreeNode child in node.Children.ToArray())
					result &= Process(child, traversal);
			}
			return result;
		}
	}
}
