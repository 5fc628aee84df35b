using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Controls;
using Xunit;

namespace SyviNia.Tests.Controls
{
    public class CheckTests
    {
        [Fact]
        public void CheckingAParentChecksItsChildrenAndReportsEachChange()
        {
            CheckTreeView tree = new CheckTreeView();
            CheckTreeViewNode network = (CheckTreeViewNode)tree.Nodes.Add("Network", -1);
            CheckTreeViewNode host = (CheckTreeViewNode)network.Add("host", -1);
            CheckTreeViewNode share = (CheckTreeViewNode)host.Add("share", -1);
            CheckTreeViewNode other = (CheckTreeViewNode)tree.Nodes.Add("Other", -1);
            List<string> changed = new List<string>();
            // Records each change in the order raised, as name=state.
            tree.NodeCheckStateChanged += (s, e) => changed.Add(e.Node.Name + "=" + e.Node.Checked);

            // Check(true) cascades to all descendants, each reported after its parent.
            network.Check(true);

            Assert.True(host.Checked && share.Checked);
            Assert.False(other.Checked);
            Assert.Equal(new[] { "Network=True", "host=True", "share=True" }, changed.ToArray());

            // Setting the value a node already has is not a change.
            changed.Clear();
            // host is already checked, so no event is raised.
            host.Checked = true;
            // Uncheck(false) leaves the children as they are, so share stays checked.
            network.Uncheck(false);
            Assert.Equal(new[] { "Network=False" }, changed.ToArray());
            Assert.True(share.Checked);
        }

        [Fact]
        public void RadioTreeKeepsOneCheckedNodeAndReportsOnlyChanges()
        {
            RadioTreeView tree = new RadioTreeView();
            TreeViewNode group = tree.Nodes.Add("Analysis", -1);
            TreeViewNode a = group.Add("a", -1);
            TreeViewNode b = group.Add("b", -1);
            int changes = 0;
            tree.CheckedNodeChanged += (s, e) => changes++;

            tree.CheckedNode = a;
            // Checking b unchecks a; only one node in the tree is checked.
            tree.CheckedNode = b;
            // b is already checked, so this is not a change: two events in all.
            tree.CheckedNode = b;

            Assert.Same(b, tree.CheckedNode);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void CheckViewShowsTheOwnersStateForEachRow()
        {
            CheckView view = new CheckView();
            view.Columns.Add(new ViewColumn("Name", 100));
            bool[] states = { false, true, false };
            // e.Index is the row number, so states needs at least Count entries.
            view.NeedCheckState += (s, e) => e.State = states[e.Index];
            view.Count = states.Length;

            // Row items come from NeedData; the state glyph 1 is the checked box.
            Assert.Equal(0, view[0].StateImage);
            Assert.Equal(1, view[1].StateImage);
        }
    }
}
