namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for supplying a check state on request.
	/// </summary>
	public delegate void NeedCheckStateEventHandler(object sender, NeedCheckStateEventArgs e);
}
