using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Pointer state of an element: none, hovered or pressed.
	/// </summary>
	public enum ElementState
	{
		None, Hover, Down,
		/// <summary>
		/// Other names callers use: Normal for None, Depressed for Down.
		/// </summary>
		Normal = None, Depressed = Down
	}
}
