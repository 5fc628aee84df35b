namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for a change of the single checked node in a radio tree.
	/// </summary>
	public delegate void RadioTreeViewCheckedNodeChangedEventHandler(object sender, RadioTreeViewCheckedNodeChangedEventArgs e);

	/// <summary>
	/// Raised after RadioTreeView.CheckedNode changes; the handler reads the new node from the tree.
	/// </summary>
	public class RadioTreeViewCheckedNodeChangedEventArgs : System.EventArgs
	{
	}
}
