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
		None, Row, ItemState, ItemExtraState, Header, HeaderGrip, Footer, FooterGrip,
		/// <summary>
		/// Other names callers use: Nothing for None, Item and Cell for a hit on a row.
		/// </summary>
		Nothing = None, Item = Row, Cell = Row
	}
}
