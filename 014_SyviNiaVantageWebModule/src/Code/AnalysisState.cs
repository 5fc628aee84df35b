/*
 * Builds a tree of analysis state nodes from an AnalysisRoot. Each node gets a fresh GUID, and its
 * data is registered in a dictionary so it can be fetched by GUID. The constructor first adds one
 * node per root table. ResurrectTree then walks every row of each table and derives the child
 * AnalysisPath for that row. Where the root holds a level for that path, it adds a level node with
 * its multi-row tables and recurses. Path names, keys and values come from the table's
 * QueryDataTable definition when there is one. AnalysisStateNode holds a name, data, GUID and
 * children, and finds children by name or by path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SyviNia.Library;
using System.Net;
using System.Net.Sockets;
using SyviNia.Common.Queries;

namespace SyviNia.Vantage.WebModule.Code
{
    public class AnalysisState
    {
        /// <summary>
        /// Maps each node's GUID to its Data. It stays in step with the tree only through the
        /// constructor and AddNode.
        /// </summary>
        Dictionary<string, object> parts;
        WebAnalysis analysis;
        SyviNia.Common.AnalysisRoot root;
        AnalysisStateNode tree;

        public AnalysisState(WebAnalysis analysis, SyviNia.Common.AnalysisRoot root)
        {
            this.analysis = analysis;
            this.root = root;
            this.parts = new Dictionary<string, object>();
            // The top node wraps the AnalysisRoot itself and has no parent, so it is registered
            // here directly instead of through AddNode.
            this.tree = new AnalysisStateNode("Analysis", root, Guid.NewGuid().ToString());
            this.parts[this.tree.Guid] = this.tree.Data;
            BuildTree();
        }

        public WebAnalysis Analysis
        {
            get { return analysis; }
        }

        public SyviNia.Common.AnalysisRoot Root
        {
            get { return root; }
        }

        public AnalysisStateNode Tree
        {
            get { return tree; }
        }

        /// <summary>
        /// Returns null for an unknown GUID instead of throwing. For example, a GUID kept from an
        /// earlier AnalysisState is unknown, because every build makes new GUIDs.
        /// </summary>
        public object this[string guid]
        {
            get
            {
                if (!parts.ContainsKey(guid))
                {
                    return null;
                }
                return parts[guid];
            }
        }

        private void BuildTree()
        {
            // Build the base level
            this.tree.Children.Clear();
            // BuildLevel must run first: ResurrectTree looks up the table nodes under the root by
            // name and skips any table it cannot find.
            BuildLevel(this.tree, this.root.RootTables);
            // Resurrect the base level
            ResurrectTree(this.tree, this.root.RootPath, this.root.RootTables.Tables);
        }

        public void BuildLevel(AnalysisStateNode node, SyviNia.Common.AnalysisLevel level)
        {
            foreach (string table in level.Tables.Keys)
            {
                // A fresh GUID per build means GUIDs are unique within one state but not stable
                // between builds.
                string tableGuid = Guid.NewGuid().ToString();
                SyviNia.Common.AnalysisTable tableParts = level.Tables[table];
                AnalysisStateNode tableNode = new AnalysisStateNode(tableParts.Name, tableParts, tableGuid);
                AddNode(node, tableNode);
            }
        }

        public void AddNode(AnalysisStateNode parent, AnalysisStateNode child)
        {
            parent.Children.Add(child);
            // Registering here is what makes a node reachable through the indexer. A node added
            // straight to Children would not be.
            this.parts[child.Guid] = child.Data;
        }

        public void ResurrectTree(AnalysisStateNode node, SyviNia.Common.AnalysisPath path, SyviNia.Common.AnalysisTableCollection tables)
        {
            foreach (string tableName in tables.Keys)
            {
                // Finds the table by name, exact match first, then ignoring case. Tables without a
                // node at this level are skipped with all their rows.
                AnalysisStateNode tableNode = node.Find(tableName);
                if (tableNode != null)
                {
                    SyviNia.Common.AnalysisTable table = tables[tableName];
                    for (int j = 0;j < table.View.Count;j++)
                    {
                        // Each row gets its own one-row path. For example, row 2 of table 'Hosts'
                        // adds a fragment named after row 2's key values.
                        SyviNia.Common.AnalysisPath newPath = BuildPath(path, tableName, table.View, new int[] { j });
                        // Skips a row whose level node already exists under this table, so two
                        // rows that give the same name produce one node.
                        if (tableNode.Find(newPath.Name) == null)
                        {
                            // The root yields a level only for paths that were drilled into. Null
                            // means this row was never expanded, and nothing is added for it.
                            SyviNia.Common.AnalysisLevel newLevel = this.root[newPath];
                            if (newLevel != null)
                            {
                                AnalysisStateNode levelNode = BuildTree(tableNode, newPath.Name, newLevel, newLevel.Tables);
                                // Recurses one level per drilled path. It stops when no row of the
                                // new level's tables has a level of its own in the root.
                                ResurrectTree(levelNode, newPath, newLevel.Tables);
                            }
                        }
                    }
                }
            }
        }

        public SyviNia.Common.AnalysisPath BuildPath(SyviNia.Common.AnalysisPath basePath, string viewName, System.Data.DataView view, int[] indexes)
        {
            // A null base path gives a null result. ResurrectTree reads newPath.Name right after
            // this, so it needs the root's RootPath to be set.
            if (basePath == null)
            {
                return null;
            }
            string name = GetPathName(view, indexes);
            string[] keys = GetPathKeys(view);
            SyviNia.Common.Queries.FieldValues values = GetPathValues(view, indexes);

            // The new fragment goes onto the clone returned by Clone, not onto basePath.
            SyviNia.Common.AnalysisPath childPath = (SyviNia.Common.AnalysisPath)basePath.Clone();
            childPath.Add(viewName, name, keys, values);
            return childPath;
        }

        /// <summary>
        /// Joins the text of one row's key columns with ', '. For example, key values 'web' and 80
        /// give 'web, 80'. Date columns use the short date form. IPAddress columns go through
        /// IPHelper.SmoothOperator only when the cell really holds an IPAddress; any other value,
        /// such as DBNull, is appended as it is.
        /// </summary>
        private string GetPathName(System.Data.DataView view, int index, int[] keyColumns)
        {
            StringBuilder name = new StringBuilder();
            for (int j = 0; j < keyColumns.Length; j++)
            {
                // Type and value are both taken from column keyColumns[j].
                if (view.Table.Columns[keyColumns[j]].DataType == typeof(DateTime))
                {
                    name.AppendFormat(((DateTime)view[index][keyColumns[j]]).ToShortDateString());
                }
                else if (view.Table.Columns[keyColumns[j]].DataType == typeof(IPAddress))
                {
                    if (view[index][keyColumns[j]].GetType() == typeof(IPAddress))
                        name.Append(IPHelper.SmoothOperator((IPAddress)view[index][keyColumns[j]]));
                    else
                        name.Append(view[index][keyColumns[j]]);
                }
                else
                {
                    name.Append(view[index][keyColumns[j]]);
                }
                name.Append(", ");
            }
            // Removes the ', ' left after the last key.
            name.Length -= 2;
            return name.ToString();
        }

        public string GetPathName(System.Data.DataView view, int[] indexes)
        {
            StringBuilder sb = new StringBuilder();
            // A plain DataTable falls back to new int[1], which is just column 0. A query table
            // that has no key indexes uses every column instead.
            int[] keyColumns = (view.Table is QueryDataTable)
                ? ((QueryDataTable)view.Table).Definition.GetKeyIndexes()
                : new int[1];
            if (keyColumns.Length == 0)
            {
                keyColumns = new int[view.Table.Columns.Count];
                for (int i = 0; i < keyColumns.Length; i++)
                {
                    keyColumns[i] = i;
                }
            }
            // One row gives its bare name; several rows are wrapped in parentheses. For example,
            // rows named 'web' and 'db' give '(web, db)'.
            if (indexes.Length == 1)
            {
                sb.Append(GetPathName(view, indexes[0], keyColumns));
            }
            else
            {
                sb.Append('(');
                for (int j = 0; j < indexes.Length; j++)
                {
                    sb.Append(GetPathName(view, indexes[j], keyColumns));
                    if (j < indexes.Length - 1)
                    {
                        sb.Append(", ");
                    }
                }
                sb.Append(')');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the expressions of the grouped columns in definition order. A plain DataTable
        /// gives an empty array.
        /// </summary>
        public string[] GetPathKeys(System.Data.DataView view)
        {
            ArrayList keys = new ArrayList();
            if (view.Table is QueryDataTable)
            {
                QueryDataTable table = (QueryDataTable)view.Table;
                for (int i = 0; i < table.Definition.Columns.Count; i++)
                {
                    if (table.Definition.Columns[i].Grouped)
                    {
                        keys.Add(table.Definition.Columns[i].Expression);
                    }
                }
            }
            return (string[])keys.ToArray(typeof(string));
        }

        /// <summary>
        /// Takes one column's value from each selected row, in the order given by indexes.
        /// </summary>
        private FieldValues GetPathValues(System.Data.DataView view, int column, int[] indexes)
        {
            ArrayList values = new ArrayList();
            for (int i = 0; i < indexes.Length; i++)
            {
                values.Add(view[indexes[i]][column]);
            }
            return new FieldValues(values.ToArray());
        }

        /// <summary>
        /// The result is nested: one FieldValues per key column, each holding that column's values
        /// across the selected rows. For example, two key columns and rows {4} give two inner sets
        /// of one value each. This is the shape AnalysisHelper.Exclude checks. A plain DataTable
        /// gives an empty outer set, unlike GetPathName, which falls back to column 0.
        /// </summary>
        public FieldValues GetPathValues(System.Data.DataView view, int[] indexes)
        {
            ArrayList values = new ArrayList();
            int[] keyColumns;
            if (view.Table is QueryDataTable)
            {
                keyColumns = ((QueryDataTable)view.Table).Definition.GetKeyIndexes();
            }
            else
            {
                keyColumns = new int[0];
            }
            for (int i = 0; i < keyColumns.Length; i++)
            {
                values.Add(GetPathValues(view, keyColumns[i], indexes));
            }
            return new FieldValues(values.ToArray());
        }

        /// <summary>
        /// Adds a level node under parent, then a node for each table that has more than one item
        /// or an unkeyed query definition. Keyed tables with a single item get no node, so
        /// ResurrectTree's Find never goes down into them.
        /// </summary>
        private AnalysisStateNode BuildTree(AnalysisStateNode parent, string name, object rootUserData, SyviNia.Common.AnalysisTableCollection tables)
        {
            AnalysisStateNode node = new AnalysisStateNode(name, rootUserData, Guid.NewGuid().ToString());
            this.AddNode(parent, node);

            this.GetRootBy(node, tables);

            foreach (string tableName in tables.Keys)
            {
                SyviNia.Common.AnalysisTable table = tables[tableName];
                // Check to see if there are more than 1 items
                if (table.Items > 1 || (table.View.Table is QueryDataTable && ((QueryDataTable)table.View.Table).Definition.IsUnkeyed))
                {
                    AnalysisStateNode tableNode = new AnalysisStateNode(tableName, table, Guid.NewGuid().ToString());
                    this.AddNode(node, tableNode);
                }
            }
            return node;
        }

        /// <summary>
        /// Returns the owning root for a level node, the data itself for a root node, and null for
        /// anything else, including a null node.
        /// </summary>
        private SyviNia.Common.AnalysisRoot GetRootBy(AnalysisStateNode node, SyviNia.Common.AnalysisTableCollection tables)
        {
            if (node != null && node.Data != null)
            {
                if (node.Data is SyviNia.Common.AnalysisLevel)
                {
                    return ((SyviNia.Common.AnalysisLevel)node.Data).Root;
                }
                else if (node.Data is SyviNia.Common.AnalysisRoot)
                {
                    return (SyviNia.Common.AnalysisRoot)node.Data;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One entry in the tree: a display name, the root, table or level object it stands for, its
    /// GUID, and its children in insertion order.
    /// </summary>
    public class AnalysisStateNode
    {
        string name;
        object data;
        string guid;
        List<AnalysisStateNode> children = new List<AnalysisStateNode>();

        public AnalysisStateNode(string name, object data, string guid)
        {
            this.name = name;
            this.data = data;
            this.guid = guid;
        }

        public string Name
        {
            get { return name; }
        }

        public object Data
        {
            get { return data; }
        }

        public string Guid
        {
            get { return guid; }
        }

        public List<AnalysisStateNode> Children
        {
            get { return children; }
        }

        /// <summary>
        /// Moves two steps for each fragment: first to the child named by View, then to the child
        /// named by Name. Fragments with no View are skipped, and any missing step returns null.
        /// </summary>
        public AnalysisStateNode ByPath(SyviNia.Common.AnalysisPath subPath)
        {
            AnalysisStateNode child = this;
            foreach (SyviNia.Common.AnalysisPathFragment fragment in subPath.Fragments)
            {
                if (fragment.View != null)
                {
                    child = child.Find(fragment.View);
                    if (child == null)
                    {
                        return null;
                    }
                    child = child.Find(fragment.Name);
                    if (child == null)
                    {
                        return null;
                    }
                }
            }
            return child;
        }

        public AnalysisStateNode Find(string name)
        {
            // An exact match wins. Otherwise the first child that matches after ToLower is
            // returned, so among names that differ only in case the exact one is preferred.
            AnalysisStateNode child = Children.Find(delegate(AnalysisStateNode node) { return node.Name == name; });
            if (child != null)
            {
                return child;
            }
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i].Name.ToLower() == name.ToLower())
                {
                    return Children[i];
                }
            }
            return null;
        }
    }
}
