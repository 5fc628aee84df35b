using System;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Text box that fills itself with a default text (asked for through NeedSetDefault) for as
	/// long as the user has not typed a text of their own.
	/// </summary>
	public class DefaultTextBox : TextBox
	{
		private string lastDefault;

		public event NeedSetDefaultEventHandler NeedSetDefault;

		/// <summary>
		/// Asks for a new default and shows it, unless the box holds a text the user typed: an
		/// empty box, or one still showing the last default, takes the new one.
		/// </summary>
		public void OnSetDefault()
		{
			if (Text.Length == 0 || Text == lastDefault)
			{
				NeedSetDefaultEventArgs e = new NeedSetDefaultEventArgs(Text);
				if (NeedSetDefault != null)
				{
					NeedSetDefault(this, e);
				}
				lastDefault = e.DefaultText;
				Text = e.DefaultText;
			}
		}
	}
}
