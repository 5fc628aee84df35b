using System;
using System.Windows.Forms;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// Base of the product's dialogs: a fixed dialog form whose F1 help goes through ShowHelp,
	/// which subclasses override to show their own topic.
	/// </summary>
	public class Dialog : Form
	{
		public Dialog()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Shows help for this dialog; returns true when help was shown. The base has no topic of
		/// its own, so the request goes on to the form's help provider.
		/// </summary>
		protected virtual bool ShowHelp()
		{
			return false;
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			if (ShowHelp())
			{
				hevent.Handled = true;
				return;
			}
			base.OnHelpRequested(hevent);
		}
	}
}
