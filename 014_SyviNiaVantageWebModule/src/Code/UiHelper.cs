/*
 * Fills ASP.NET tree node collections for picking users and groups, and looks nodes up again by
 * value. In grouping mode, group nodes are built first, recursively, while each group's name path
 * is recorded against its node; users are then hung under the node whose path equals their
 * GroupPath. In hierarchy mode, one node is made per user, each is attached under its manager's
 * node, and the nodes left without a parent become roots. Node values carry a "user:" or "group:"
 * prefix, which is what FindNodeByValue matches against.
 */
using System.Web.UI.WebControls;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using System.Collections.Generic;
using TreeNode = System.Web.UI.WebControls.TreeNode;

namespace SyviNia.Vantage.WebModule.Code
{
	public static class UiHelper
	{
		public static void BuildPermissionsTree(TreeNodeCollection target, Organization permissions, PermissionsTreeMode mode)
		{
			switch (mode)
			{
				case PermissionsTreeMode.Grouping:
					// Build a mapping between group paths and nodes
					Dictionary<string[], TreeNode> map = new Dictionary<string[], TreeNode>(new StringArrayComparer());
					// Starting from an empty path gives top-level groups one-element paths.
					BuildGroupingMap(target, map, permissions.Groups, new string[0]);

					foreach (Person user in permissions.Users)
					{
						// A user whose GroupPath matches no group node is left out of the tree.
						if (map.ContainsKey(user.GroupPath))
						{
							TreeNode node = new TreeNode(user.Name, "user:" + user.UniqueName, EntityImageUrl(user));
							map[user.GroupPath].ChildNodes.Add(node);
						}
					}
					break;
				case PermissionsTreeMode.Hierarchy:
					Dictionary<string, HierarchyNode> hierarchyMap = new Dictionary<string, HierarchyNode>();
					// Keys are UniqueName, so a later user with the same UniqueName replaces the
					// earlier entry.
					foreach (Person user in VantageWeb.Organization.Users)
					{
						hierarchyMap[user.UniqueName] = new HierarchyNode(
							new TreeNode(user.Name,
								"user:" + user.UniqueName,
								user.Subordinates.Count > 0 ? VantageWeb.VirtualPath("/Images/Manager.png") : VantageWeb.VirtualPath("/Images/User.png")),
							user);
					}

					// Map nodes to parents
					foreach (string key in hierarchyMap.Keys)
					{
						HierarchyNode hn = hierarchyMap[key];
						// Manager is looked up as a UniqueName key; if it is missing from the map,
						// the node stays unparented and becomes a root below.
						if (hn.User.Manager != null && hierarchyMap.ContainsKey(hn.User.Manager))
						{
							hierarchyMap[hn.User.Manager].Node.ChildNodes.Add(hn.Node);
						}
					}

					// Add nodes to tree
					foreach (string key in hierarchyMap.Keys)
					{
						if (hierarchyMap[key].Node.Parent == null)
						{
							target.Add(hierarchyMap[key].Node);
						}
					}
					break;
			}
		}

		private class HierarchyNode
		{
			private TreeNode node;
			private Person user;

			public HierarchyNode(TreeNode node, Person user)
			{
				this.node = node;
				this.user = user;
			}

			public TreeNode Node
			{
				get { return node; }
			}

			public Person User
			{
				get { return user; }
			}
		}

		private static void BuildGroupingMap(TreeNodeCollection target, Dictionary<string[], TreeNode> map, Group groups, string[] currentPath)
		{
			foreach (Group group in groups)
			{
				// A new array per group keeps keys distinct, e.g. ["Sales"] plus "East" gives
				// ["Sales","East"].
				string[] path = new string[currentPath.Length + 1];
				currentPath.CopyTo(path, 0);
				path[path.Length - 1] = group.Name;

				TreeNode node = new TreeNode(group.Name, "group:" + group.PathString, VantageWeb.VirtualPath("/Images/Department.png"));
				target.Add(node);
				map[path] = node;

				// The group itself is passed as the collection of its subgroups.
				BuildGroupingMap(node.ChildNodes, map, group, path);
			}
		}

		public static string EntityImageUrl(Entity entity)
		{
			if (entity is Person)
			{
				// If this person is a manager...
				if (((Person)entity).Subordinates.Count > 0)
					return VantageWeb.VirtualPath("/Images/Manager.png");
				else
					return VantageWeb.VirtualPath("/Images/User.png");
			}
			else if (entity is Group)
			{
				return VantageWeb.VirtualPath("/Images/Department.png");
			}
			else
			{
				return VantageWeb.VirtualPath("/Images/PageQuestion.png");
			}
		}

		public static TreeNode FindNodeByValue(TreeNodeCollection nodes, string v)
		{
			// Depth-first pre-order search that returns the first match, or null when no node has
			// value v.
			foreach (TreeNode node in nodes)
			{
				if (node.Value == v)
				{
					return node;
				}
				else
				{
					TreeNode child = FindNodeByValue(node.ChildNodes, v);
					if (child != null)
					{
						return child;
					}
				}
			}
			return null;
		}
	}
}
