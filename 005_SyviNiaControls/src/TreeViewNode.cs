using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Collections;

namespace SyviNia.Controls {
	public class TreeViewNode : CollectionBase {
		private string name;
		private int image;
		private int overlay = -1;
		private TreeViewNode parent;
		internal bool expanded;
		private object userData;
		private TreeView tree;
		public TreeViewNode(string name) : this((TreeView)null, name) {
		}
		public TreeViewNode(string name, int image) : this((TreeView)null, name, image) {
		}
		public TreeViewNode(TreeView tree, string name) : this(tree, name, -1) {
		}

		public TreeViewNode(TreeView tree, string name, int image) {
			this.name = name;
			this.tree = tree;
			this.image = image;
		}
		public string Name {
			get { return name; }
			set { name = value; }
		}
		public int Image {
			get { return image; }
			set { image = value; }
		}
        public int Overlay {
            get { return overlay; }
            set { overlay = value; }
        }
		protected override void OnInsertComplete(int index, object value) {
			base.OnInsertComplete(index, value);
			InvokeChanged();
		}

		protected override void OnRemoveComplete(int index, object value) {
			base.OnRemoveComplete(index, value);
			InvokeChanged();
		}

		protected override void OnClearComplete() {
			base.OnClearComplete();
			InvokeChanged();
		}

		protected override void OnClear() {
			base.OnClear();
		}

		public int Add(TreeViewNode node) {
			// Add sets the parent and tree before the list insert. OnInsertComplete then reports
			// the change to this node's tree, and the new node already points at that same tree.
			node.parent = this;
			node.tree = tree;
			return List.Add(node);
		}

		public TreeViewNode Add(string text) {
			return Add(text, -1, null);
		}

		public TreeViewNode Add(string text, object userData) {
			return Add(text, -1, userData);
		}
		public TreeViewNode Add(string text, int image) {
			return Add(text, image, null);
		}
		public TreeViewNode Add(string text, int image, object userData) {
			TreeViewNode node = CreateNode(tree, text, image);
			node.UserData = userData;
			Add(node);
			return node;
		}
		/// <summary>
		/// Subclasses can override this so that the Add overloads taking text create their own node
		/// type.
		/// </summary>
		public virtual TreeViewNode CreateNode(TreeView tree, string text, int image) {
			return new TreeViewNode(tree, text, image);
		}
		public void Remove(TreeViewNode node) {
			List.Remove(node);
		}
		public int IndexOf(TreeViewNode node) {
			for(int i = 0; i < Count; i++)
				if (this[i] == node)
					return i;
			return -1;
		}
		/// <summary>
		/// Search for a child with the given name.
		/// </summary>
		/// <param name="name">The name to look for.</param>
		/// <returns>The index of the child with the given name. -1 if not found.</returns>
		/// <remarks>The search is case insensitive and will only return the first matching child. The search is
		/// not recursive, only the immidiate children are considered.</remarks>
		public int CaseInsensitiveIndexOfName(string name) {
			// Both sides are lowercased with the current culture. A null name throws here, and so
			// does a child whose Name is null.
			name = name.ToLower();
			for(int i = 0; i < Count; i++)
				if (this[i].Name.ToLower() == name)
					return i;
			return -1;
		}
		/// <summary>
		/// Search for a child with the given name.
		/// </summary>
		/// <param name="name">The name to look for.</param>
		/// <returns>The index of the child with the given name. -1 if not found.</returns>
		/// <remarks>The search is not case insensitive and will only return the first matching child. The search is
		/// not recursive, only the immidiate children are considered.</remarks>
		public int IndexOfName(string name) {
			for(int i = 0; i < Count; i++)
				if (this[i].Name == name)
					return i;
			return -1;
		}
		public int IndexOfUserData(object userData) {
			// The match uses reference equality on object, so a boxed value type never matches a
			// separately boxed copy.
			for(int i = 0; i < Count; i++)
				if (this[i].UserData == userData)
					return i;
			return -1;
		}
		public TreeViewNode FindCaseInsensitiveName(string name) {
			int index = CaseInsensitiveIndexOfName(name);
			if (index != -1) 
				return this[index];
			return null;
		}

		public TreeViewNode FindName(string name) {
			int index = IndexOfName(name);
			if (index != -1) 
				return this[index];
			return null;
		}

		public TreeViewNode FindUserData(object userData) {
			int index = IndexOfUserData(userData);
			if (index != -1) 
				return this[index];
			return null;
		}

		public TreeViewNode this[int index] {
			get {
				return (TreeViewNode) List[index];
			}
		}
		public TreeViewNode Parent {
			get {
				return parent;
			}
		}
		public bool Expanded {
			get {
				return expanded;
			}
			set {
				// When the node belongs to a tree, the tree does the expanding and collapsing and
				// is left to set the internal flag. Without a tree, only the flag is stored.
				if (tree != null)
					if (value)
						tree.Expand(this);
					else
						tree.Collapse(this);
				else
					expanded = value;
			}
		}
		public int Level {
			get {
				int lvl = 0;
				TreeViewNode node = this;
				// The level counts the steps up to the root, so a root is level 0 and its children
				// are level 1.
				while(node.parent != null) {
					node = node.parent;
					lvl++;
				}
				return lvl;
			}
		}
		public object UserData {
			get {
				return userData;
			}
			set {
				userData = value;
			}
		}
		/// <summary>
		/// Nodes with no tree raise no change notice.
		/// </summary>
		private void InvokeChanged() {
			if (tree != null)
				tree.NotifyChanged(this);
		}

		protected TreeView Tree {
			get {
				return tree;
			}
		}
		public bool IsRoot {
			get {
				return (parent == null);
			}
		}
		public void Sort() {
			Sort(false);
		}
		public void Sort(bool reverse) {
			Sort(new TreeViewNodeNameComparer(reverse));
		}
		private void Sort(IComparer comparer) {
			// InnerList is sorted directly, which skips the per-item insert and remove hooks.
			// InvokeChanged is then called once for the whole reorder.
			InnerList.Sort(comparer);
			InvokeChanged();
		}
		private class TreeViewNodeNameComparer : IComparer {
			private bool reverse;
			internal TreeViewNodeNameComparer() : this(false) {}
			internal TreeViewNodeNameComparer(bool reverse) {
				this.reverse = reverse;
			}

			#region IComparer Members

			public int Compare(object x, object y) {
				if (x is TreeViewNode && y is TreeViewNode) {
					// The comparison goes by Name using String.CompareTo, which is
					// culture-sensitive and case-aware. Reverse only flips the sign of the result,
					// so equal names still compare as 0.
					int i = ((TreeViewNode) x).Name.CompareTo(((TreeViewNode)y).Name);
					if (this.reverse)
						i = -i;
					return i;
				} else 
					throw new InvalidOperationException("Only TreeViewNodes are supported");

			}
			#endregion
		}
		public void Insert(int index, TreeViewNode node) {
			node.parent = this;
			node.tree = tree;
			// An index of -1 is taken to mean the front of the list, so nodes given an IndexOf
			// result of -1 are inserted first. Like Add, this copies the tree to the new
			// node.
			if (index == -1)
				index = 0;
			List.Insert(index, node);
		}

		public TreeViewNode ByPath(string[] path) {
			return ByPath(path, false);
		}

		public TreeViewNode ByPath(string[] path, bool allowPartial) {
			TreeViewNode node = this;
			foreach (string str in path) {
				TreeViewNode kid = node.FindName(str);
				if (kid == null) {
					// With allowPartial set, the deepest node that was matched is returned instead
					// of null. For {"a","x"} where "a" exists but "x" does not, the result is node
					// "a".
					if (!allowPartial)
						return null;
					else
						return node;
				}
				node = kid;
			}
			return node;
		}

		public TreeViewNode ByPathExpand(string[] path, bool allowPartial) {
			TreeViewNode node = this;
			foreach (string str in path) {
				TreeViewNode kid = node.FindName(str);
				if (kid == null) {
					// Expanding through the tree may fill in children on demand, so the lookup is
					// tried once more after expanding. A node with no tree only has its flag set,
					// so the second lookup cannot find anything new.
					node.Expanded = true;
					kid = node.FindName(str);
					if (kid == null)
					{
					    if (!allowPartial)
					        return null;
					    else
					        return node;
					}
				}
				node = kid;
			}
			return node;
		}
		public string[] Path {
			get {
				// A root node returns an empty array, and ByPath on an empty path returns the node
				// it was called on.
				if (parent == null)
					return new string[] {};
				ArrayList path = new ArrayList();
				path.Add(Name);
				TreeViewNode current = parent;
				// The root's own name is left out, so a path holds names from the first level
				// below the root down to this node. Such a path feeds straight back into ByPath on
				// the root, which also starts below itself.
				while(current.Parent != null) {
					path.Insert(0, current.Name);
					current = current.Parent;
				}
				return (string[]) path.ToArray(typeof(string));
			}
		}
		/// <summary>
		/// Returns Name unchanged, so the tree can use the node directly as its display text.
		/// </summary>
		public override string ToString() {
			return name;
		}

		public void Recurse(TreeViewNodeDelegate callback) {
			callback(this);
			foreach (TreeViewNode kid in this)
				kid.Recurse(callback);
		}
	}
}
