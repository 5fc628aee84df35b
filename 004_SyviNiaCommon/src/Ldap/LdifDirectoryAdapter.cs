using System;
using System.Collections.Generic;
using System.IO;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// Adapter which can load LDAP entities from an LDIF file, rather than an actual directory
    /// </summary>
    public class LdifDirectoryAdapter : DirectoryAdapter
    {
        /// <summary>
        /// Look up entity by DN
        /// </summary>
        private Dictionary<string, LdifNode> lookup;

        /// <summary>
        /// The root node of the directory
        /// </summary>
        private LdifNode directory;

        /// <summary>
        /// Construct a new LDIF directory adapter
        /// </summary>
        /// <param name="connectInfo">Information used to open the LDIF file</param>
        public LdifDirectoryAdapter(DirectoryConnectInfo connectInfo)
            : base(connectInfo)
        {
        }

        /// <summary>
        /// Check if the adapter is available for use
        /// </summary>
        public override bool IsOpen
        {
            // Open state depends only on the tree root; Close clears the root but leaves lookup
            // intact.
            get { return directory != null; }
        }

        /// <summary>
        /// Open the LDIF file index
        /// </summary>
        public override void Open()
        {
            // The whole file is parsed into a flat map, then arranged under ConnectInfo.RootDN.
            // Errors are traced and swallowed, so callers must check IsOpen.
            try
            {
                Trace("Opening LDIF");
                Dictionary<string, LdifNode> nodes = new Dictionary<string,LdifNode>();
                Load(ConnectInfo.Source, nodes);
                Trace("Building directory hierarchy");
                lookup = new Dictionary<string, LdifNode>();
                // The root node exists even if the file has no entry with this DN; its properties
                // stay empty in that case.
                directory = new LdifNode(this, ConnectInfo.RootDN);
                // Registered first so the root can be retrieved even when the file lacks that
                // entry.
                lookup[directory.DistinguishedName] = directory;
                Convert(nodes, directory, lookup);
                Trace("Directory built from LDIF successfully");
            }
            catch (Exception e)
            {
                Trace("Error while parsing LDIF: {0}", e.ToString());
                // Close only drops the root, so a partly filled lookup may remain.
                Close();             
            }
        }

        /// <summary>
        /// Convert the unstructured LDIF node list to a heirarchy
        /// </summary>
        /// <param name="nodes">List of nodes to convert</param>
        /// <param name="directory">Root node of the structured database</param>
        /// <param name="lookup">Dictionary to populate for fast node lookup</param>
        private void Convert(Dictionary<string, LdifNode> nodes, LdifNode directory, Dictionary<string, LdifNode> lookup)
        {
            // Entries outside the root are skipped. Components are compared as exact strings, so
            // "DC=Example" does not match "DC=example". An empty RootDN gives an empty path that
            // every entry falls under.
            string[] root = DnPath(ConnectInfo.RootDN);

            List<LdifNode> forcedNodes = new List<LdifNode>();

            foreach (string dn in nodes.Keys)
            {
                string[] path = DnPath(dn);
                if (IsSubPath(root, path))
                {
                    // With root "DC=example,DC=loc" ([DC=loc, DC=example]), the DN
                    // "CN=u,OU=x,DC=example,DC=loc" gives the relative path [OU=x, CN=u].
                    string[] relativePath = Subarray(path, root.Length, path.Length - root.Length);
                    LdifNode node = nodes[dn];

                    forcedNodes.Clear();
                    // Missing intermediate nodes are created empty and registered so Retrieve and
                    // Search can reach them. If a parent's own entry is read later, Copy fills
                    // that same node.
                    LdifNode target = directory.Force(relativePath, forcedNodes);
                    foreach (LdifNode force in forcedNodes)
                    {
                        lookup[force.DistinguishedName] = force;
                    }
                    // Copy replaces only the properties, so children already attached to a forced
                    // node are kept.
                    target.Copy(node);
                    lookup[dn] = target;
                }
            }
        }
        
        /// <summary>
        /// Check if the destination path is a child of the root path
        /// </summary>
        /// <param name="root">Path for root element</param>
        /// <param name="destination">Path for element to check</param>
        private bool IsSubPath(string[] root, string[] destination)
        {
            if (root.Length > destination.Length)
            {
                return false;
            }

            for (int i = 0; i < root.Length; i++)
            {
                if (root[i] != destination[i])
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Build a subarray from the given array
        /// </summary>
        /// <param name="original">Original array</param>
        /// <param name="start">Start position</param>
        /// <param name="count">Count of elements</param>
        /// <returns>Sub array</returns>
        public static string[] Subarray(string[] original, int start, int count)
        {
            // count 0 yields an empty array, which is how Force ends its recursion. Negative
            // values are not checked here.
            if(start + count > original.Length)
            {
                throw new ArgumentException("Count must not exceed array length");
            }

            string[] subarray = new string[count];

            for (int i = 0; i < count; i++)
            {
                subarray[i] = original[i +  start];
            }

            return subarray;
        }

        /// <summary>
        /// Convert a distinguished name into its path components, from top to bottom
        /// </summary>
        /// <param name="dn">Distinguished name to convert</param>
        /// <returns>Array of elements, ordered from top to bottom in the directory</returns>
        private string[] DnPath(string dn)
        {
            // Splits at unescaped commas and reverses the order: "CN=a\,b,DC=x" gives [DC=x,
            // CN=a\,b]. Escapes and surrounding spaces are kept in the parts.
            List<string> path = new List<string>();

            int offset = 0, progress = 0;
            while (offset < dn.Length)
            {
                while (offset < dn.Length && dn[offset] != ',')
                {
                    if (dn[offset] == '\\')
                    {
                        offset++;
                    }
                    offset++;
                }
                
                string part = dn.Substring(progress, offset - progress);
                // Steps past the comma so the next part starts after it.
                progress = offset = offset + 1;

                // Inserting at the front puts the top of the tree first.
                path.Insert(0, part);
            }

            if (offset - progress > 0)
            {
                string part = dn.Substring(progress, offset - progress);
                path.Insert(0, part);
            }

            return path.ToArray();
        }
        
        /// <summary>
        /// Load a LDIF file from disk, parsing the properties into individual nodes,
        /// which are added to the 'nodes' collection.
        /// </summary>
        /// <param name="source">Path to LDIF file</param>
        /// <param name="nodes">Dictionary to add LDIF entries to</param>
        private void Load(string source, Dictionary<string, LdifNode> nodes)
        {
            /// Open the file for reading
            using (StreamReader reader = new StreamReader(source))
            {
                /// Contains the currently loaded line
                string line;
                
                /// Destination object name
                string dn = null;
                
                /// Properties to add to the DN
                string property = null, value = null;

                /// Keep a stack to record multi-value elements
                Dictionary<string, List<string>> multivalue = new Dictionary<string, List<string>>();

                /// Load the file, line by line
                while ((line = reader.ReadLine()) != null)
                {
                    /// Ignore blank lines, comments
                    if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    {
                        // A blank line does not end a record; a record ends only when the next
                        // "dn:" line is read.
                        continue;
                    }

                    /// If the line starts with a space, it is a continuation of the previous line.
                    else if (line.StartsWith(" ", StringComparison.Ordinal))
                    {
                        // Only the single fold space is removed. Continuations of a skipped "::"
                        // value are dropped because no property is pending.
                        if (property != null)
                        {
                            value = value + line.Substring(1);
                        }
                    }

                    /// Otherwise, split the line into property, value pair.
                    else
                    {
                        // Splits at the first colon only, so values that contain colons stay
                        // whole. Lines without a colon are ignored.
                        string[] parts = line.Split(new char[] { ':' }, 2);
                        if (parts.Length == 2)
                        {
                            /// If there is a pending property, commit it.
                            if (property != null)
                            {
                                /// If the property is a DN, end the LDIF object
                                if (property == "dn")
                                {
                                    // A pending "dn" becomes the current entry only when the next
                                    // attribute line arrives. Names are compared case-sensitively,
                                    // so "DN:" is treated as an ordinary attribute.
                                    dn = value;
                                    property = null;
                                    value = null;
                                }

                                /// If the property is a changetype, handle it
                                else if (property == "changetype")
                                {
                                    // Any changetype other than add discards the whole record. Its
                                    // collected attributes are dropped, and later lines are
                                    // ignored until the next dn because dn is null.
                                    if (value != "add")
                                    {
                                        dn = null;
                                        multivalue.Clear();
                                    }
                                    property = null;
                                    value = null;
                                }

                                /// Otherwise commit the property
                                else if (dn != null)
                                {
                                    // Attributes are collected only while an entry DN is set.
                                    CommitProperty(multivalue, ref property, ref value);
                                }
                            }

                            /// "val"::"data" pairs are not recorded
                            if (!parts[1].StartsWith(": ", StringComparison.Ordinal))
                            {
                                /// Push the DN onto the dictionary if it occurs
                                if (parts[0] == "dn")
                                {
                                    // A new "dn:" line first commits the previous record. This
                                    // runs after the pending property above has been committed to
                                    // that record.
                                    CommitLdifNode(nodes, ref dn, ref multivalue);
                                }

                                /// Record the property to write
                                property = parts[0];
                                // Trim removes the space after the colon, along with any trailing
                                // spaces.
                                value = parts[1].Trim();
                            }
                            else if (parts[0] == "dn")
                            {
                                // An encoded DN still ends the previous record.
                                CommitLdifNode(nodes, ref dn, ref multivalue);
                            }
                        }
                    }
                }

                /// Commit the final entries
                CommitProperty(multivalue, ref property, ref value);
                // The last property must be committed before the node, or the record's final
                // attribute would be lost.
                CommitLdifNode(nodes, ref dn, ref multivalue);
            }
        }

        /// <summary>
        /// Convert an LDIF entry into a storable node between parsing
        /// </summary>
        private void CommitLdifNode(Dictionary<string, LdifNode> nodes, ref string dn, ref Dictionary<string, List<string>> properties)
        {
            if (dn == null)
            {
                return;
            }

            /// Commit the DN to the dictionary
            LdifNode instance = new LdifNode(this, dn);
            // The DN is stored once from the record header; a collected "dn" key is skipped below
            // so it is not duplicated.
            instance.Properties.Add("dn", new object[] { dn });
            foreach (string key in properties.Keys)
            {
                /// Ignore the dn property
                if (key == "dn")
                {
                    continue;
                }
                instance.Properties.Add(key, properties[key].ToArray());
            }
            // A DN that appears twice in the file makes Dictionary.Add throw ArgumentException,
            // which Open catches before closing the adapter.
            nodes.Add(dn, instance);
            dn = null;
            // The caller's dn and attribute map are reset here so the next record starts empty.
            properties.Clear();
        }

        /// <summary>
        /// Commit the property/value pair to the multivalue property dictionary
        /// </summary>
        private void CommitProperty(Dictionary<string, List<string>> properties, ref string name, ref string value)
        {
            if (name == null)
            {
                return;
            }

            if (!properties.ContainsKey(name))
            {
                properties[name] = new List<string>();
            }
            properties[name].Add(value);
            // Clearing through ref stops the same pair from being committed twice. Repeated
            // attribute names build one multi-value list in file order.
            name = value = null;
        }

        /// <summary>
        /// Close the LDIF file and cleanup the nodes
        /// </summary>
        public override void Close()
        {
            Trace("Closing LDIF");
            // lookup is left in place, so IsOpen becomes false while Retrieve and Search still see
            // the last loaded nodes.
            directory = null;
        }

        /// <summary>
        /// Return the root distinguished name for the directory
        /// </summary>
        public override string RootDistinguishedName
        {
            get { return ConnectInfo.RootDN; }
        }

        /// <summary>
        /// Retrieve root node of the directory
        /// </summary>
        public override DirectoryEntity RootEntity
        {
            get { return directory; }
        }

        /// <summary>
        /// Retrieve the default root node of the directory
        /// </summary>
        public override DirectoryEntity DefaultRoot
        {
            get { return directory; }
        }

        /// <summary>
        /// Find one or more root naming contexts in the LDIF file
        /// </summary>
        public override string[] GetRootDNs()
        {
            Trace("Attempting to detect root DN from LDIF");

            /// Traverse single branches looking for more than one child
            LdifNode parent = directory;
            // Descends while a node has exactly one child. For a chain root → DC=loc → DC=example
            // → two OUs, the result is "DC=example,DC=loc". The walk also stops at a leaf.
            while (parent != null && parent.Children.Count == 1)
            {
                parent = parent.Children[0];
            }

            if (parent != null)
            {
                if (parent.Children.Count > 1)
                {
                    Trace("First child node with more than one child is '{0}'", parent.DistinguishedName);
                }
                else
                {
                    Trace("Found node '{0}' with no children. Incomplete tree", parent.DistinguishedName);
                }
                // When loaded, this always returns exactly one DN.
                return new string[] { parent.DistinguishedName };
            }
            else
            {
                Trace("Node was null. LDIF not loaded?");
            }


            return new string[0];
        }

        /// <summary>
        /// Retrieve an individual directory entry
        /// </summary>
        /// <param name="distinguishedName">Fully qualified path to the directory node</param>
        /// <returns>Directory node</returns>
        public override DirectoryEntity Retrieve(string distinguishedName)
        {
            // The match is an exact, case-sensitive comparison of DN text. A miss throws rather
            // than returning null.
            if (lookup.ContainsKey(distinguishedName))
            {
                return lookup[distinguishedName];
            }
            throw new DirectoryAdapterException(this, string.Format("Requested entity '{0}' did not exist", distinguishedName));
        }

        /// <summary>
        /// Retrieve all the children of the given directory entry
        /// </summary>
        /// <param name="parent">Node to retrieve children for</param>
        /// <returns>Child nodes</returns>
        public override DirectoryEntity[] Retrieve(DirectoryEntity parent)
        {
            LdifNode root = (LdifNode)parent;
            // A null parent lists the root's children. Any entity that is not an LdifNode throws
            // InvalidCastException on the cast above.
            if (parent == null)
            {
                root = directory;
            }
            // The array is a copy, so callers cannot change Children through it.
            return root.Children.ToArray();
        }

        /// <summary>
        /// Perform a search of the directory LDIF file
        /// </summary>
        /// <param name="rootDn">Root naming context to begin searching from</param>
        /// <param name="filter">RFC 2254 filter string to identify results</param>
        /// <param name="scope">The scope to apply to the search</param>
        public override DirectoryEntity[] Search(string rootDn, string filter, DirectorySearchScope scope)
        {
            Trace("Performing search of '{0}', using filter '{1}', scope '{2}'", rootDn, filter, scope);

            /// Create results
            List<DirectoryEntity> results = new List<DirectoryEntity>();
            try
            {
                /// Load filter
                LdifFilter ldapFilter = new LdifFilter(filter);

                /// Attempt node lookup
                if (!lookup.ContainsKey(rootDn))
                {
                    // An unknown rootDn yields an empty array, not an exception.
                    Trace("Root DN not found in lookup: {0}", rootDn);
                    Trace("Found {0:n0} results", results.Count);
                    return results.ToArray();
                }
                
                /// Fetch root node
                LdifNode root = lookup[rootDn];

                /// Perform local filtering by enumerating on nodes
                switch (scope)
                {
                    case DirectorySearchScope.Base:
                        // Base tests only the starting node itself.
                        if(ldapFilter.Allow(root))
                        {
                            results.Add(root);
                        }
                        break;
                    case DirectorySearchScope.One:
                        /// Search all children for matches
                        foreach(DirectoryEntity child in root.Children)
                        {
                            if (ldapFilter.Allow(child))
                            {
                                results.Add(child);
                            }
                        }
                        break;
                    // Tree includes the starting node as well as all its descendants.
                    case DirectorySearchScope.Tree:
                        /// Search all nodes recursively for matches
                        Search(root, ldapFilter, results);
                        break;
                    // An unrecognised scope returns no results.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Trace("Error during search: {0}", e);
                throw e;
            }

            Trace("Found {0:n0} results", results.Count);
            return results.ToArray();
        }

        /// <summary>
        /// Find all the results which match the given filter
        /// </summary>
        public void Search(LdifNode node, LdifFilter filter, List<DirectoryEntity> results)
        {
            // Results come in pre-order, so a node always precedes its descendants. Recursion
            // depth equals tree depth.
            if (filter.Allow(node))
            {
                results.Add(node);
            }

            foreach (LdifNode node2 in node.Children)
            {
                Search(node2, filter, results);
            }
        }
    }
}
