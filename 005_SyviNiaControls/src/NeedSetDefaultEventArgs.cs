namespace SyviNia.Controls
{
	/// <summary>
	/// Handler type for a request to set a default.
	/// </summary>
	public delegate void NeedSetDefaultEventHandler(object sender, NeedSetDefaultEventArgs e);

	/// <summary>
	/// Asks the owner of a DefaultTextBox for the text it should show while the user has not
	/// typed one of their own.
	/// </summary>
	public class NeedSetDefaultEventArgs : System.EventArgs
	{
		private string defaultText;

		public NeedSetDefaultEventArgs(string defaultText)
		{
			this.defaultText = defaultText;
		}

		public string DefaultText
		{
			get { return defaultText; }
			set { defaultText = value; }
		}
	}
}
