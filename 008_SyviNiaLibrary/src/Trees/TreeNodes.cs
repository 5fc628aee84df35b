using System;
using System.Collections;

namespace SyviNia.Library
{
	/// <summary>
	/// A list of tree nodes, such as the children of a node. Adding a node here does not change
	/// its Parent.
	/// </summary>
	[Serializable]
	public class TreeNodes : CollectionBase
	{
		public TreeNode this[int index]
		{
			get { return (TreeNode)List[index]; }
			set { List[index] = value; }
		}

		public int Add(TreeNode node)
		{
			return List.Add(node);
		}

		public void Insert(int index, TreeNode node)
		{
			List.Insert(index, node);
		}

		public void Remove(TreeNode node)
		{
			List.Remove(node);
		}

		internal TreeNode[] ToArray()
		{
			TreeNode[] result = new TreeNode[Count];
			List.CopyTo(result, 0);
			return result;
		}
	}
}
