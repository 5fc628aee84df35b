using System;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Controls;
using Xunit;

namespace SyviNia.Tests.Controls
{
    public class ViewTests
    {
        /// <summary>
        /// A View whose mouse and key handling the tests can drive directly.
        /// </summary>
        private class TestView : SyviNia.Controls.View
        {
            /// <summary>
            /// Simulates a single left-button press at x, y in client coordinates.
            /// </summary>
            public void Press(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }

            /// <summary>
            /// Returns whether the view handled the key.
            /// </summary>
            public bool Key(Keys key)
            {
                return ProcessDialogKey(key);
            }
        }

        /// <summary>
        /// Two 100-pixel columns: x 0 to 99 is column 0, 100 to 199 column 1; MultiSelect lets
        /// Selected hold several rows.
        /// </summary>
        private static TestView NewView(int count)
        {
            TestView view = new TestView();
            view.Size = new Size(300, 200);
            view.Columns.Add(new ViewColumn("Name", 100));
            view.Columns.Add(new ViewColumn("Hits", 100));
            view.MultiSelect = true;
            view.Count = count;
            return view;
        }

        [Fact]
        public void SelectingReplacesTheSelectionAndMinusOneClearsIt()
        {
            TestView view = NewView(10);
            int changes = 0;
            view.SelectionChanged += (s, e) => changes++;

            view.SelectItem(3);
            // SelectItem replaces the selection rather than adding to it.
            view.SelectItem(5);
            Assert.Equal(new[] { 5 }, view.Selected.GetIndexes());
            Assert.Equal(5, view.SelectedIndex);
            // Each SelectItem is one batch: clear and add are reported as one change.
            Assert.Equal(2, changes);

            view.SelectItem(-1);
            Assert.Equal(-1, view.SelectedIndex);

            view.AllowSelection = false;
            // With AllowSelection off, SelectItem leaves nothing selected.
            view.SelectItem(4);
            Assert.Equal(0, view.Selected.Count);
        }

        [Fact]
        public void ShrinkingTheCountDropsSelectionPastTheEnd()
        {
            TestView view = NewView(10);
            view.Selected.Add(2);
            view.Selected.Add(8);

            // Count 5 keeps indexes 0 to 4, so 8 is dropped and 2 stays.
            view.Count = 5;

            Assert.Equal(new[] { 2 }, view.Selected.GetIndexes());
        }

        [Fact]
        public void ArrowKeysMoveTheSelectionAndStopAtTheEnds()
        {
            TestView view = NewView(3);
            view.SelectItem(0);

            view.Key(Keys.Down);
            Assert.Equal(new[] { 1 }, view.Selected.GetIndexes());
            // End jumps to the last row, index 2.
            view.Key(Keys.End);
            Assert.Equal(new[] { 2 }, view.Selected.GetIndexes());
            // At the last row Down is still handled, and the selection stays.
            Assert.True(view.Key(Keys.Down));
            Assert.Equal(2, view.SelectedIndex);
        }

        [Fact]
        public void RemoveSelectedRemovesTheItemsAndReturnsTheNextIndex()
        {
            TestView view = NewView(6);
            // The list is indexed like the view rows.
            System.Collections.ArrayList list = new System.Collections.ArrayList(new[] { "a", "b", "c", "d", "e", "f" });
            view.Selected.Add(1);
            view.Selected.Add(2);
            view.Selected.Add(4);

            // Selected 1, 2 and 4 remove "b", "c" and "e", and the selection is emptied.
            int next = view.Selected.RemoveSelected(list);

            Assert.Equal(new[] { "a", "d", "f" }, list.ToArray());
            // "f" moved from 5 to 2: the item after the last selected one.
            Assert.Equal(2, next);
            Assert.Equal(0, view.Selected.Count);
        }

        [Fact]
        public void HeaderClicksSortANewColumnDescendingAndFlipTheSameColumn()
        {
            TestView view = NewView(4);
            ViewColumnClickedEventArgs last = null;
            view.ColumnClicked += (s, e) => last = e;

            view.Press(150, 5);       // second column's header
            Assert.Equal(1, last.ColumnIndex);
            // A column that was not sorted starts descending (-1).
            Assert.Equal(-1, last.SortDirection);
            Assert.Equal(1, view.SortColumn);

            // Clicking the sorted column again flips it to ascending (1).
            view.Press(150, 5);
            Assert.Equal(1, last.SortDirection);

            view.Press(50, 5);        // another column starts descending again
            Assert.Equal(0, view.SortColumn);
            Assert.Equal(-1, view.SortDirection);

            // Turning header clicks off drops the sort, and clicks no longer sort.
            view.AllowColumnClick = false;
            Assert.Equal(-1, view.SortColumn);
            last = null;
            view.Press(150, 5);
            Assert.Null(last);
            Assert.Equal(-1, view.SortColumn);
        }

        [Fact]
        public void ClickingARowSelectsIt()
        {
            TestView view = NewView(4);
            // Assumes a 19-pixel header and 19-pixel rows: 19 + 2 * 19 = 57 is the top of row 2,
            // and +5 lands inside it.
            view.Press(50, 19 + 19 * 2 + 5);   // below the header, in the third row
            Assert.Equal(new[] { 2 }, view.Selected.GetIndexes());
        }
    }
}
