/*
 * Public enum of three alignments: Left, Center and Right.
 */
namespace SyviNia.Controls
{
	public enum SpyButtonAlignment
	{
		Left, Center, Right
	}
}
