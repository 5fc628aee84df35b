using System;
using System.Windows.Forms;

namespace SyviNia.Loader.Formats.Display
{
	/// <summary>
	/// Base of the panels that edit a format's settings. It is placed inside another window (not
	/// a window of its own), and Commit stores the edited values in the format.
	/// </summary>
	public class BlankForm : Form
	{
		public BlankForm()
		{
			this.TopLevel = false;
			this.FormBorderStyle = FormBorderStyle.None;
		}

		/// <summary>Stores the edited values; false when they are not valid.</summary>
		public virtual bool Commit()
		{
			return true;
		}
	}
}
