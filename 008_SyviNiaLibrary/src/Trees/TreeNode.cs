using System;
using System.Collections.Generic;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// A node of a Tree. A node made with a parent joins the parent's children. Subclasses give
	/// their own type through NodeType (children read from XML are made of that type) and their
	/// own element name and content through the structured XML hooks; each hook calls the base
	/// one, which reads and writes the children.
	/// </summary>
	[Serializable]
	public abstract class TreeNode : ISyviNiaXml, ISyviNiaStructuredXml
	{
		private TreeNode parent;
		private TreeNodes children = new TreeNodes();
		private uint maxChildren = UInt32.MaxValue;

		protected TreeNode()
		{
		}

		protected TreeNode(TreeNode parent, uint maxChildren)
		{
			this.maxChildren = maxChildren;
			this.parent = parent;
			if (parent != null)
				parent.children.Add(this);
		}

		public TreeNode Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public TreeNodes Children
		{
			get { return children; }
		}

		/// <summary>
		/// Level of this node: 1 for the root.
		/// </summary>
		public int Depth
		{
			get
			{
				int depth = 1;
				for (TreeNode node = parent; node != null; node = node.parent)
					depth++;
				return depth;
			}
		}

		/// <summary>
		/// Number of nodes in the subtree, this node included.
		/// </summary>
		public int SubtreeCount
		{
			get
			{
				int count = 1;
				foreach (TreeNode child in children)
					count += child.SubtreeCount;
				return count;
			}
		}

		/// <summary>
		/// Number of levels in the subtree: 1 for a leaf.
		/// </summary>
		public int Height
		{
			get
			{
				int height = 0;
				foreach (TreeNode child in children)
					height = Math.Max(height, child.Height);
				return height + 1;
			}
		}

		public bool IsLeaf()
		{
			return children.Count == 0;
		}

		/// <summary>
		/// The ancestors of this node, from the root down to the parent; empty for the root.
		/// </summary>
		public TreeNodes GetParentTrace()
		{
			List<TreeNode> ancestors = new List<TreeNode>();
			for (TreeNode node = parent; node != null; node = node.parent)
				ancestors.Insert(0, node);
			TreeNodes result = new TreeNodes();
			foreach (TreeNode node in ancestors)
				result.Add(node);
			return result;
		}

		/// <summary>
		/// Calls the callback for this node and then for each child's subtree in order. A false
		/// result stops the walk; the result tells whether the walk ran to the end.
		/// </summary>
		public bool DepthFirst(TreeNodeCallback callback)
		{
			if (!callback(this))
				return false;
			foreach (TreeNode child in children.ToArray())
				if (!child.DepthFirst(callback))
					return false;
			return true;
		}

		/// <summary>
		/// The type of node this tree is made of; children read from XML are created as this type.
		/// </summary>
		protected abstract Type NodeType { get; }

		internal Type GetNodeType()
		{
			return NodeType;
		}

		/// <summary>
		/// Makes this node a copy of the source node: its settings and copies of its children.
		/// </summary>
		public virtual void Assign(object source)
		{
			TreeNode node = (TreeNode)source;
			maxChildren = node.maxChildren;
			children.Clear();
			foreach (TreeNode child in node.children)
			{
				TreeNode copy = (TreeNode)child.Clone();
				copy.parent = this;
				children.Add(copy);
			}
		}

		/// <summary>
		/// A deep copy of this node and its subtree, without a parent.
		/// </summary>
		public virtual object Clone()
		{
			TreeNode result = (TreeNode)Activator.CreateInstance(GetType(), true);
			result.Assign(this);
			return result;
		}

		#region ISyviNiaXml

		public void Read(XmlReader reader)
		{
			XmlSupport.ReadStructured(reader, this);
		}

		public void Write(XmlWriter writer)
		{
			XmlSupport.WriteStructured(writer, this);
		}

		#endregion

		#region ISyviNiaStructuredXml

		public virtual string XmlElement
		{
			get { return "treeNode"; }
		}

		public virtual void XmlPreRead()
		{
			children.Clear();
		}

		public virtual void XmlPostRead()
		{
		}

		public virtual void ReadAttribute(XmlReader reader)
		{
			if (reader.Name == "maxChildren")
				maxChildren = UInt32.Parse(reader.Value);
		}

		public virtual void WriteAttributes(XmlWriter writer)
		{
			if (maxChildren != UInt32.MaxValue)
				writer.WriteAttributeString("maxChildren", maxChildren.ToString());
		}

		/// <summary>
		/// Reads a child node (an element named like this node's element); skips anything else.
		/// </summary>
		public virtual void ReadElement(XmlReader reader)
		{
			if (reader.Name == XmlElement)
			{
				TreeNode child = (TreeNode)Activator.CreateInstance(NodeType, true);
				child.Read(reader);
				child.parent = this;
				children.Add(child);
			}
			else
				reader.Skip();
		}

		public virtual void WriteElements(XmlWriter writer)
		{
			foreach (TreeNode child in children)
				child.Write(writer);
		}

		#endregion
	}
}
