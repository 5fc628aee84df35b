using System;

using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Shows dotted permission names ("Report.Export") as a tree: each part is a node under the
	/// part before it, and a leaf's path joins the names back with dots.
	/// </summary>
	public static class PermissionTreeBuilder
	{
		public static void Build(TreeView tree, string[] permissions)
		{
			tree.Nodes.Clear();
			foreach (string permission in permissions)
			{
				TreeViewNode parent = tree.Nodes;
				foreach (string part in permission.Split('.'))
				{
					TreeViewNode node = parent.FindName(part);
					parent = node ?? parent.Add(part);
				}
			}
			tree.Invalidate();
		}

		/// <summary>
		/// The permission name of a node: the names from the top of the tree down to it, joined
		/// with dots.
		/// </summary>
		public static string PermissionPathByNode(TreeViewNode node)
		{
			string path = node.Name;
			for (TreeViewNode parent = node.Parent; parent != null && parent.Parent != null; parent = parent.Parent)
				path = parent.Name + "." + path;
			return path;
		}
	}
}
