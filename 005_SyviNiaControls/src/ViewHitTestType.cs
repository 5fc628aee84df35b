using System;

namespace SyviNia.Controls
{
	/// <summary>
	/// Type of element found by a hit test on a View.
	/// </summary>
	public enum	ViewHitTestType
	{
		/// <summary>
		/// None means the point hit no element of the view.
		/// </summary>
		None, Row, ItemState, ItemExtraState, Header, HeaderGrip, Footer, FooterGrip
	}
}
