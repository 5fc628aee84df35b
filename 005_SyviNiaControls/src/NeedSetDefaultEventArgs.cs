namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for a request to set a default.
	/// </summary>
	public delegate void NeedSetDefaultEventHandler(object sender, NeedSetDefaultEventArgs e);
}
