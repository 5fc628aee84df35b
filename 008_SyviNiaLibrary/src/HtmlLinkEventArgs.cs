using System;

namespace SyviNia.Library
{
	/// <summary>
	/// Raised when a link of rendered HTML is clicked; set Handled to stop the control opening
	/// the link itself.
	/// </summary>
	public class HtmlLinkEventArgs : EventArgs
	{
		private string href;
		private bool handled;

		public HtmlLinkEventArgs(string href)
		{
			this.href = href;
		}

		public string Href
		{
			get { return href; }
		}

		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}
	}
}
