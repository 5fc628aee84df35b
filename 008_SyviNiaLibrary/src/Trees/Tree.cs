using System;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// A tree of nodes of one type (NodeType), such as the levels of a report template. In XML
	/// the tree element names the node type, so that Read can make the root of that type.
	/// </summary>
	[Serializable]
	public class Tree : ISyviNiaXml, ICloneable
	{
		private TreeNode root;
		private Type nodeType;
		private uint maxChildren;

		public Tree(TreeNode root, Type nodeType) : this(root, nodeType, UInt32.MaxValue)
		{
		}

		public Tree(TreeNode root, Type nodeType, uint maxChildren)
		{
			this.root = root;
			this.nodeType = nodeType;
			this.maxChildren = maxChildren;
		}

		public TreeNode Root
		{
			get { return root; }
			set { root = value; }
		}

		public Type NodeType
		{
			get { return nodeType; }
		}

		/// <summary>
		/// Number of levels: 0 for an empty tree, 1 for a root alone.
		/// </summary>
		public int Height
		{
			get { return root == null ? 0 : root.Height; }
		}

		/// <summary>
		/// A deep copy of the tree.
		/// </summary>
		public object Clone()
		{
			return new Tree(root == null ? null : (TreeNode)root.Clone(), nodeType, maxChildren);
		}

		public void Read(XmlReader reader)
		{
			reader.MoveToContent();
			string type = reader.GetAttribute("nodeType");
			if (type != null)
				nodeType = XmlSupport.GetType(type);
			string max = reader.GetAttribute("maxChildren");
			maxChildren = max == null ? UInt32.MaxValue : UInt32.Parse(max);

			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("tree");
			root = null;
			if (empty)
				return;
			reader.MoveToContent();
			if (reader.NodeType == XmlNodeType.Element)
			{
				root = (TreeNode)Activator.CreateInstance(nodeType, true);
				root.Read(reader);
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("tree");
			if (nodeType != null)
				writer.WriteAttributeString("nodeType", XmlSupport.GetTypeString(nodeType));
			if (maxChildren != UInt32.MaxValue)
				writer.WriteAttributeString("maxChildren", maxChildren.ToString());
			if (root != null)
				root.Write(writer);
			writer.WriteEndElement();
		}
	}
}
