namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for the event raised after a node's check state changes.
	/// </summary>
	public delegate void NodeCheckStateChangedEventHandler(object sender, NodeCheckStateChangedEventArgs e);
}
