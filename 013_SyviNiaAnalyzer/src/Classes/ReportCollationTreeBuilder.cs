using System;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Classes
{
    /// <summary>
    /// Fills a collation tree two levels deep: tag nodes at the root and template nodes under them,
    /// whose UserData holds the raw tag and template names.
    /// </summary>
    public static class ReportCollationTreeBuilder
    {
        /// <summary>
        /// Builds the given tree to contain the given report collation, along with the collatable reports
        /// configured in scheduled tasks.  The previously selected node is restored where possible.
        /// </summary>
        /// <param name="tree">Tree to build the collation in</param>
        /// <param name="collation">Completed collation to fill the tree with</param>
        public static void Build(TreeView tree, ReportCollation collation)
        {
            // Save off selected node path so we can try to restore it later,
            // then clear out the nodes in the tree.
            string[] currentPath = (tree.SelectedNode != null) ? tree.SelectedNode.Path : null;
            tree.Nodes.Clear();
            tree.Images = Icons.Toolbar.ImageList;
            tree.OverlayImages = Icons.Toolbar.ImageList;
            if (tree is RadioTreeView || tree is CheckTreeView)
                tree.AllowSelection = false;

            // Add all existing collation into the tree
            foreach (string collationTag in collation.GetTags())
            {
                // The empty tag is shown as ReportCollation.NoTag, but UserData keeps the raw ""
                // so lookups and Info still return the real tag.
                TreeViewNode tagNode = tree.Nodes.Add(collationTag == "" ? ReportCollation.NoTag : collationTag, Icons.Toolbar["Tag"], collationTag);
                // Tag nodes are disabled in check trees so only template nodes can be checked.
                if (tagNode is CheckTreeViewNode)
                    ((CheckTreeViewNode)tagNode).Enabled = false;
                BuildTag(tree, tagNode, collation);
            }

            // Add any newly-configured collation from tasks
            foreach (Job job in Analyzer.Tasks)
            {
                foreach (Task task in job.Actions)
                {
                    // Both stay null unless the task makes a collatable report with a template,
                    // and a null one skips the task.
                    string collationTag = null;
                    string templateName = null;

                    // Determine if this task makes a collatable report
                    if (task is ReportTask)
                    {
                        // A collatable report task without a template has no template node to
                        // show, so it is skipped.
                        if (((ReportTask)task).Settings.MakeCollatable && ((ReportTask)task).TemplateID != null)
                        {
                            collationTag = ((ReportTask)task).Settings.CollationTag;
                            templateName = ((ReportTask)task).TemplateID.DisplayName;
                        }
                    }
                    else if (task is WebModulePublishReportTask)
                    {
                        if (((WebModulePublishReportTask)task).Settings.MakeCollatable && ((WebModulePublishReportTask)task).Settings.Template != null)
                        {
                            collationTag = ((WebModulePublishReportTask)task).Settings.CollationTag;
                            templateName = ((WebModulePublishReportTask)task).Settings.Template.DisplayName;
                        }
                    }

                    // Add the new tag/template onto the tree
                    if (collationTag != null && templateName != null)
                    {
                        // Looked up by name so that a tag already filled from the collation, or
                        // from an earlier task, is reused rather than added twice.
                        TreeViewNode tagNode = tree.Nodes.FindName(collationTag == "" ? ReportCollation.NoTag : collationTag);
                        if (tagNode == null)
                        {
                            tagNode = tree.Nodes.Add(collationTag == "" ? ReportCollation.NoTag : collationTag, Icons.Toolbar["Tag"], collationTag);
                            // The clock overlay marks a tag that only scheduled tasks will
                            // produce, with no collated report yet.
                            tagNode.Overlay = Icons.Toolbar["OverlayClock"];
                        }

                        if (tagNode is CheckTreeViewNode)
                            ((CheckTreeViewNode)tagNode).Enabled = false;

                        // A template already collated, or already added for another task, keeps
                        // its node and gets no clock overlay.
                        TreeViewNode templateNode = tagNode.FindName(templateName);
                        if (templateNode == null)
                        {
                            templateNode = tagNode.Add(templateName, Icons.Toolbar["Scroll"], templateName);
                            templateNode.Overlay = Icons.Toolbar["OverlayClock"];
                        }

                        if (templateNode is CheckTreeViewNode)
                            ((CheckTreeViewNode)templateNode).Enabled = true;
                    }
                }
            }

            // Sort everything
            tree.Nodes.Sort();
            // Only the root level and each tag's children are sorted, which covers the two levels
            // this tree holds.
            foreach (TreeViewNode child in tree.Nodes)
                child.Sort();

            // Set to expand all and scroll back to the old node
            tree.Expand(true);
            // The old selection is restored by path after sorting and expanding. If the node is
            // gone after the rebuild, the selection is left unset.
            if (currentPath != null)
            {
                TreeViewNode node = tree.Nodes.ByPath(currentPath);
                if (node != null)
                    tree.SelectedNode = node;
            }
        }

        /// <summary>
        /// Builds a tag sub-tree in a tree view's tag node.
        /// </summary>
        /// <param name="tree">Tree to build tag in</param>
        /// <param name="tagNode">Tag node to build tag in</param>
        /// <param name="collation">Completed collation to pull the list of templates from</param>
        private static void BuildTag(TreeView tree, TreeViewNode tagNode, ReportCollation collation)
        {
            // UserData is cast to string, so tag nodes must always carry their raw tag string
            // there.
            foreach (string template in collation.TemplatesByTag((string)tagNode.UserData))
            {
                TreeViewNode templateNode = tagNode.Add(template, Icons.Toolbar["Scroll"], template);
                if (templateNode is CheckTreeViewNode)
                    ((CheckTreeViewNode)templateNode).Enabled = true;
            }
        }

        /// <summary>
        /// Selects the specified tag/template combination item in the tree
        /// </summary>
        /// <param name="tree">Tree reflecting a collation</param>
        /// <param name="tag">Tag name</param>
        /// <param name="template">Template name</param>
        public static void Select(TreeView tree, string tag, string template)
        {
            // Looks up by node name, so a caller passes the name the node was added with.
            TreeViewNode tagNode = tree.Nodes.FindName(tag);
            if (tagNode != null)
            {
                TreeViewNode templateNode = tagNode.FindName(template);
                if (templateNode != null)
                {
                    // A radio tree checks one node through CheckedNode. Other trees check the node
                    // itself when it supports checking.
                    if (tree is RadioTreeView)
                        ((RadioTreeView)tree).CheckedNode = templateNode;
                    else if (templateNode is CheckTreeViewNode)
                        ((CheckTreeViewNode)templateNode).Checked = true;
                    tree.SelectedNode = templateNode;
                }
            }
        }

        /// <summary>
        /// Gets information on the specified tree node if the node is a template node
        /// </summary>
        /// <param name="node">Node to get information on</param>
        /// <param name="tag">Provide tag name</param>
        /// <param name="template">Provide template name</param>
        /// <returns>true if the node is a template node and tag/template are set, false otherwise</returns>
        public static bool Info(TreeViewNode node, out string tag, out string template)
        {
            // Only level-2 nodes are templates. Tag nodes and null give false with both outputs
            // null.
            if (node == null || node.Level != 2)
            {
                tag = template = null;
                return false;
            }
            // The tag comes from the parent's UserData, so an empty tag returns "" and not the
            // NoTag display text.
            tag = (string)node.Parent.UserData;
            template = (string)node.UserData;
            return true;
        }
    }
}
