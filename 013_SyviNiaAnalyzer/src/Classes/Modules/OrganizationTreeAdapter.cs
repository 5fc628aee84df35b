/*
 * Fills a TreeView from an Organization in one of five modes: groups with their members, a manager
 * hierarchy, all users, managers only, or ungrouped users. A constructor stores the mode, the
 * organization and an upper-cased name filter. It then attaches itself through Connect, which
 * replaces any adapter already held in tree.Tag, and calls Build once. In Grouping and Hierarchy
 * modes, nodes that may have children get one blank placeholder child, and tree_Expanding swaps it
 * for real children only when the node opens, so deeper levels are built lazily. Filtering is a
 * case-insensitive substring test on names, and in the nested modes a node also survives when
 * something beneath it matches.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Classes.Modules
{
    public class OrganizationTreeAdapter
    {
        /// <summary>
        /// When false, group nodes in a CheckTreeView are disabled and grayed, so only people can
        /// be checked; the four-argument constructor sets it to true.
        /// </summary>
        private bool SelectGroups;
        /// <summary>
        /// This is true when the filter passed in is non-empty, and every builder checks it before
        /// running the substring test.
        /// </summary>
        private bool applyFilter;
        /// <summary>
        /// The filter is kept upper-cased so it can be compared against Name.ToUpper() regardless
        /// of case.
        /// </summary>
        private string filter;

        private TreeView tree = null;

        private Organization org;
        private OrganizationTreeMode mode;

        public OrganizationTreeAdapter(TreeView tree, Organization org, OrganizationTreeMode mode, string filter)
        {
            this.mode = mode;
            this.org = org;
            // A null filter throws here, so callers pass "" to turn filtering off.
            this.filter = filter.ToUpper();
            this.applyFilter = (filter != "");

            SelectGroups = true;

            Connect(tree);
            Build();
        }
        /// <summary>
        /// This matches the other constructor except that the caller decides whether group nodes
        /// are selectable.
        /// </summary>
        public OrganizationTreeAdapter(TreeView tree, Organization org, OrganizationTreeMode mode, string filter, bool allowGroupSelection)
        {
            this.mode = mode;
            this.org = org;
            this.filter = filter.ToUpper();
            this.applyFilter = (filter != "");

            SelectGroups = allowGroupSelection;

            Connect(tree);
            Build();
        }
        public void Connect(TreeView tree)
        {
            // tree.Tag holds the adapter that currently drives this tree; disconnecting it removes
            // its Expanding handler so two adapters never both fill the same node.
            if ((tree.Tag != null) && (tree.Tag is OrganizationTreeAdapter))
                ((OrganizationTreeAdapter)tree.Tag).Disconnect();

            this.tree = tree;

            // Storing the adapter in Tag is how the next Connect on this tree finds it.
            tree.Tag = this;

            tree.Expanding += new ExpandingEventHandler(tree_Expanding);
        }
        public void Disconnect()
        {
            // Removing a fresh delegate works because delegate equality compares the target object
            // and the method.
            tree.Expanding -= new ExpandingEventHandler(tree_Expanding);

            this.tree = null;
        }
        private void Build()
        {
            // Changing stays true for the whole rebuild and is reset in finally even if a builder
            // throws.
            tree.Changing = true;

            try
            {
                // A rebuild drops all nodes and the current selection.
                tree.Nodes.Clear();
                tree.Selected.Clear();

                switch (mode)
                {
                    case OrganizationTreeMode.Grouping:
                        BuildGroups(tree, org.Groups, tree.Nodes);
                        break;

                    case OrganizationTreeMode.Hierarchy:
                        BuildHierarchyRoot();
                        break;

                    case OrganizationTreeMode.All:
                        BuildAllUsers();
                        break;

                    case OrganizationTreeMode.ManagersOnly:
                        BuildOnlyManagers();
                        break;

                    case OrganizationTreeMode.Ungrouped:
                        BuildUngrouped();
                        break;
                }

                // Recursion into the only child continues while a node has exactly one child and
                // stops at a node with zero or several children.
                ExpandUntilMultiple(tree.Nodes);
            }
            finally
            {
                tree.Changing = false;
            }
        }
        private void tree_Expanding(object sender, ExpandingEventArgs e)
        {
            // The placeholder is recognized as a sole child with an empty Name and null UserData.
            // Already-filled nodes fail this test, so reopening them does not rebuild them. Only
            // Grouping and Hierarchy modes ever add placeholders.
            if ((e.Node.Count == 1) && (e.Node[0].Name == "") && (e.Node[0].UserData == null))
            {
                e.Node.Clear();

                switch (mode)
                {
                    case OrganizationTreeMode.Grouping:
                        // Group nodes carry their Organization.Group in UserData, as set in
                        // BuildGroups.
                        BuildGroups(tree, (Organization.Group)e.Node.UserData, e.Node);
                        break;

                    case OrganizationTreeMode.Hierarchy:
                        BuildHierarchy(e.Node);
                        break;
                }
            }
        }
        /// <summary>
        /// Looks at members (the true argument to ByGroupMembership) and child group names, and
        /// searches each child group in turn so a match at any depth keeps the group.
        /// </summary>
        private bool ContainsFilteredNode(Organization.Group group)
        {
            foreach (Organization.Person member in org.ByGroupMembership(group, true))
                if (member.Name.ToUpper().Contains(filter)) return true;

            // The recursion goes as deep as the groups are nested and stops at the first match.
            foreach (Organization.Group chld in group)
                if (chld.Name.ToUpper().Contains(filter) || ContainsFilteredNode(chld)) return true;

            return false;
        }
        /// <summary>
        /// Resolves each subordinate key with ByUnique, tests that person's name, then descends
        /// through their own subordinates, returning true at the first match anywhere below.
        /// </summary>
        private bool ContainsFilteredNode(Organization.Person person)
        {
            foreach (string key in person.Subordinates)
            {
                Organization.Person person2 = org.ByUnique(key);

                if (person2.Name.ToUpper().Contains(filter)) return true;

                if (person2.HasSubordinates() && ContainsFilteredNode(person2)) return true;
            }

            return false;
        }
        /// <summary>
        /// Adds the child groups of group under node, each with a placeholder, then the people from
        /// ByGroupMembership(group), then sorts. Under a filter, a group is kept when its own name
        /// or anything beneath it matches, but a person is kept only when their own name matches.
        /// </summary>
        private void BuildGroups(TreeView tree, Organization.Group group, TreeViewNode node)
        {
            foreach (Organization.Group grp in group)
            {
                if (applyFilter)
                {
                    if (grp.Name.ToUpper().Contains(filter) || ContainsFilteredNode(grp))
                    {
                        TreeViewNode chld = node.CreateNode(tree, grp.Name, Icons.Toolbar["ModuleOrganization"]);

                        chld.UserData = grp;

                        // The cast assumes nodes created for a CheckTreeView are CheckTreeViewNode
                        // instances.
                        if (tree is CheckTreeView)
                        {
                            ((CheckTreeViewNode)chld).Enabled = SelectGroups;
                            ((CheckTreeViewNode)chld).GrayText = !SelectGroups;
                        }

                        // The placeholder has a blank name, icon -1 and no UserData, which is
                        // exactly the pattern tree_Expanding looks for.
                        chld.Add(node.CreateNode(tree, "", -1));
                        node.Add(chld);
                    }
                }
                else
                {
                    TreeViewNode chld = node.CreateNode(tree, grp.Name, Icons.Toolbar["ModuleOrganization"]);

                    chld.UserData = grp;

                    if (tree is CheckTreeView)
                    {
                        ((CheckTreeViewNode)chld).Enabled = SelectGroups;
                        ((CheckTreeViewNode)chld).GrayText = !SelectGroups;
                    }

                    chld.Add(node.CreateNode(tree, "", -1));
                    node.Add(chld);
                }
            }

            foreach (Organization.Person person in org.ByGroupMembership(group))
            {
                if (applyFilter)
                {
                    if (!person.Name.ToUpper().Contains(filter)) continue;
                    
                    // A person node stores the Person as UserData and gets no placeholder, so it
                    // stays a leaf here even for a manager; only the icon shows that the person
                    // has subordinates.
                    TreeViewNode chld = node.Add(person.Name, person.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"], person);

                    // The overlay shows where the person came from, and other sources get no
                    // overlay.
                    switch (person.Source)
                    {
                        case Organization.Origin.CSV:
                            chld.Overlay = Icons.Toolbar["OverlayExcel"];
                            break;
                        case Organization.Origin.Directory:
                            chld.Overlay = Icons.Toolbar["OverlayDirectory"];
                            break;
                    }
                }
                else
                {
                    TreeViewNode chld = node.Add(person.Name, person.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"], person);

                    switch (person.Source)
                    {
                        case Organization.Origin.CSV:
                            chld.Overlay = Icons.Toolbar["OverlayExcel"];
                            break;
                        case Organization.Origin.Directory:
                            chld.Overlay = Icons.Toolbar["OverlayDirectory"];
                            break;
                    }
                }
            }

            // One sort covers both the group nodes and the person nodes just added.
            node.Sort();
        }
        private static void ExpandUntilMultiple(TreeViewNode node)
        {
            node.Expanded = true;

            if (node.Count == 1)
                ExpandUntilMultiple(node[0]);
        }
        /// <summary>
        /// The roots are people with no manager or whose manager cannot be resolved by ByQualified,
        /// so someone whose manager is absent from the organization still appears at the top.
        /// </summary>
        private void BuildHierarchyRoot()
        {
            foreach (Organization.Person p in org.Users)
                if ((p.Manager == null) || (org.ByQualified(p.Manager) == null))
                {
                    if (applyFilter)
                    {
                        // Under a filter, a root stays when its name or any subordinate at any
                        // depth matches, which keeps the path down to a deep match visible.
                        if (p.Name.ToUpper().Contains(filter) || (p.HasSubordinates() && ContainsFilteredNode(p)))
                        {
                            TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                            chld.UserData = p;

                            // Only people with subordinates get a placeholder, so the others
                            // cannot be expanded.
                            if (p.HasSubordinates())
                                chld.Add(chld.CreateNode(tree, "", -1));

                            tree.Nodes.Add(chld);
                        }
                    }
                    else
                    {
                        TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                        chld.UserData = p;

                        if (p.HasSubordinates())
                            chld.Add(chld.CreateNode(tree, "", -1));

                        tree.Nodes.Add(chld);
                    }
                }

            tree.Nodes.Sort();
        }
        /// <summary>
        /// Fills an expanded person node with that person's subordinates, resolved through
        /// PeopleByQualified from the Subordinates list, and applies the same
        /// keep-if-anything-below-matches rule as the roots.
        /// </summary>
        private void BuildHierarchy(TreeViewNode node)
        {
            Organization.Person person = (Organization.Person)node.UserData;

            foreach (Organization.Person p in org.PeopleByQualified(person.Subordinates.ToArray()))
            {
                if (applyFilter)
                {
                    if (p.Name.ToUpper().Contains(filter) || (p.HasSubordinates() && ContainsFilteredNode(p)))
                    {
                        TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                        chld.UserData = p;

                        if (p.Subordinates.Count > 0)
                            chld.Add(node.CreateNode(tree, "", -1));

                        node.Add(chld);
                    }
                }
                else
                {
                    TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.Subordinates.Count > 0 ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                    chld.UserData = p;

                    if (p.Subordinates.Count > 0)
                        chld.Add(node.CreateNode(tree, "", -1));

                    node.Add(chld);
                }
            }

            node.Sort();
        }
        /// <summary>
        /// Builds a flat list of every non-null user with no placeholders, so none of its nodes
        /// ever expands.
        /// </summary>
        private void BuildAllUsers()
        {
            foreach (Organization.Person p in org.Users)
            {
                if (p != null)
                {
                    if (applyFilter)
                    {
                        if (p.Name.ToUpper().Contains(filter))
                        {
                            TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                            chld.UserData = p;

                            tree.Nodes.Add(chld);
                        }
                    }
                    else
                    {
                        TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                        chld.UserData = p;

                        tree.Nodes.Add(chld);
                    }
                }
            }

            tree.Nodes.Sort();
        }
        /// <summary>
        /// Works in two passes: first every user with subordinates, stored as a Person, then every
        /// manager listed on a group, stored as its GroupManagers entry.
        /// </summary>
        private void BuildOnlyManagers()
        {
            foreach (Organization.Person p in org.Users)
            {
                if (p != null)
                {
                    if (p.HasSubordinates())
                    {
                        if (applyFilter)
                        {
                            if (p.Name.ToUpper().Contains(filter))
                            {
                                TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, Icons.Toolbar["ManagerGlyph"]);

                                chld.UserData = p;

                                tree.Nodes.Add(chld);
                            }
                        }
                        else
                        {
                            TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, Icons.Toolbar["ManagerGlyph"]);

                            chld.UserData = p;

                            tree.Nodes.Add(chld);
                        }
                    }
                }

                // The sort runs inside the first loop, and nodes added by the second pass are
                // appended after the last sort.
                tree.Nodes.Sort();
            }

            foreach (Organization.Group grp in org.Groups)
            {
                foreach (Organization.GroupManagers manager in grp.Managers)
                {
                    if (manager != null)
                    {
                        // Each group manager reference is resolved through ByQualified, and
                        // entries that do not resolve are skipped.
                        Organization.Entity person = org.ByQualified(manager.Manager);

                        // Duplicates are blocked two ways. FindUserData catches a person the first
                        // pass already added as a Person, and HasManagerNode catches a person
                        // added earlier in this pass, for example one who manages two groups.
                        if ((person != null) && (tree.Nodes.FindUserData(person) == null) && !HasManagerNode(person))
                        {
                            if (applyFilter)
                            {
                                if (person.Name.ToUpper().Contains(filter))
                                {
                                    TreeViewNode chld = tree.Nodes.CreateNode(tree, person.Name,
                                                                     ((Organization.Person)person).Subordinates.Count > 0 ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                                    // UserData here is the GroupManagers entry rather than the
                                    // person, so code reading nodes in this mode meets both types.
                                    chld.UserData = manager;

                                    tree.Nodes.Add(chld);
                                }
                            }
                            else
                            {
                                TreeViewNode chld = tree.Nodes.CreateNode(tree, person.Name,
                                                                 ((Organization.Person)person).Subordinates.Count > 0 ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                                chld.UserData = manager;

                                tree.Nodes.Add(chld);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only top-level nodes are scanned, and each GroupManagers entry is resolved and compared
        /// to person by reference.
        /// </summary>
        private bool HasManagerNode(Organization.Entity person)
        {
            for (int i = 0; i < tree.Nodes.Count; i++)
            {
                Organization.GroupManagers gm = tree.Nodes[i].UserData as Organization.GroupManagers;

                if ((gm != null) && (org.ByQualified(gm.Manager) == person)) return true;
            }

            return false;
        }
        /// <summary>
        /// Lists, flat and sorted, the users whose GroupPath contains a segment exactly equal to
        /// "Ungrouped"; the comparison is case-sensitive.
        /// </summary>
        private void BuildUngrouped()
        {
            bool match = false;
            
            foreach (Organization.Person p in org.Users)
            {
                // The flag is reset for each user so an earlier match does not carry over.
                match = false;
                foreach (string grp in p.GroupPath)
                    if (grp == "Ungrouped") {match = true; break;}
                
                if (match && p != null)
                {
                    if (applyFilter)
                    {
                        if (p.Name.ToUpper().Contains(filter))
                        {
                            TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                            chld.UserData = p;

                            tree.Nodes.Add(chld);
                        }
                    }
                    else
                    {
                        TreeViewNode chld = tree.Nodes.CreateNode(tree, p.Name, p.HasSubordinates() ? Icons.Toolbar["ManagerGlyph"] : Icons.Toolbar["UserGlyph"]);

                        chld.UserData = p;

                        tree.Nodes.Add(chld);
                    }
                }
            }

            tree.Nodes.Sort();
        }
    }
}
