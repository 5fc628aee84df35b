/*
 * Declares a ToolStrip subclass that adds no behavior of its own.
 */
using System.Windows.Forms;

namespace SyviNia.Controls
{
	public class SpyBar : ToolStrip
	{
		public SpyBar()
		{
		}
	}
}
