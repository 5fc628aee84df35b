namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for the event raised after a node's check state changes.
	/// </summary>
	public delegate void NodeCheckStateChangedEventHandler(object sender, NodeCheckStateChangedEventArgs e);

	/// <summary>
	/// Names the node of a CheckTreeView whose Checked value has just changed.
	/// </summary>
	public class NodeCheckStateChangedEventArgs : System.EventArgs
	{
		private CheckTreeViewNode node;

		public NodeCheckStateChangedEventArgs(CheckTreeViewNode node)
		{
			this.node = node;
		}

		public CheckTreeViewNode Node
		{
			get { return node; }
		}
	}
}
