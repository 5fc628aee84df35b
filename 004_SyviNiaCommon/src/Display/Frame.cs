using System;
using System.Windows.Forms;

using SyviNia.Library;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// A user control holding one group of settings; it can be hosted in a page, a form or a
	/// FrameDialog, which shows Title as its caption and checks it through OnValidate.
	/// </summary>
	public class Frame : UserControl, ILocalizable
	{
		private string title = "";

		public virtual string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		/// <summary>
		/// Applies the localized texts of the frame's controls, keyed on the form and the
		/// controls' names.
		/// </summary>
		public virtual void Localize(Localizer localizer, ContainerControl form, string name)
		{
			if (localizer != null)
				Localizer.AutoLocalizer.LocalizeChildren(localizer, form, this);
		}

		public virtual void ListTexts(ContainerControl form, string name)
		{
			Localizer.AutoLocalizer.ListTexts(form, this);
		}

		/// <summary>
		/// Appends to e every problem found in the frame's settings.
		/// </summary>
		public virtual void OnValidate(ValidateEventArgs e)
		{
		}
	}
}
