/*
 * Public enum of three states: None, Hover and Down.
 */
namespace SyviNia.Controls
{
	public enum SpyButtonState
	{
		None, Hover, Down
	}
}
