using System.Collections.Generic;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// A directory node derived from LDIF
    /// </summary>
    public class LdifNode : DirectoryEntity
    {
        /// <summary>
        /// Referenced child nodes
        /// </summary>
        private List<LdifNode> children = new List<LdifNode>();

        /// <summary>
        /// Construct a new LDIF directory
        /// </summary>
        public LdifNode(DirectoryAdapter adapter, string dn)
            : base(adapter, dn)
        {
        }

        /// <summary>
        /// The children referenced by this node
        /// </summary>
        public List<LdifNode> Children
        {
            // Returns the live list; Force adds new nodes to it directly.
            get { return children; }
        }

        /// <summary>
        /// Copy properties from one node to the other
        /// </summary>
        public void Copy(LdifNode source)
        {
            /// Clear the properties
            this.Properties.Clear();

            /// Copy properties from previous nodes
            for (int i = 0; i < source.Properties.Count; i++)
            {
                // Value arrays are shared with the source, not cloned. Children are left
                // untouched.
                this.Properties.Add(source.Properties.GetKey(i), source.Properties.GetValue(i));
            }
        }

        /// <summary>
        /// Force the generation of the specified path. If any nodes along the path are missing,
        /// create them.
        /// </summary>
        public LdifNode Force(string[] path, List<LdifNode> forcedNodes)
        {
            /// Empty path, return the current node
            if (path.Length == 0)
            {
                // An empty path ends the recursion at the node reached.
                return this;
            }

            /// Find the child entry in the path
            string subDn = ((DistinguishedName != null) && (DistinguishedName != "")) ? path[0] + "," + DistinguishedName : path[0];
            // The child DN is the component plus "," plus this node's DN, or the component alone
            // under a root with an empty DN. Matching is by exact string.
            LdifNode sub = children.Find(delegate(LdifNode node)
            {
                return node.DistinguishedName == subDn;
            });

            /// If there is no subentry here, make one
            if (sub == null)
            {
                sub = new LdifNode(Adapter, subDn);
                // Only newly created nodes are reported, so the caller can register them for
                // lookup.
                forcedNodes.Add(sub);
                children.Add(sub);
            }

            /// Fetch the item
            return sub.Force(LdifDirectoryAdapter.Subarray(path, 1, path.Length - 1), forcedNodes);
        }
    }
}
