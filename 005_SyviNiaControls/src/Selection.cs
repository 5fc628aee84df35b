/*
 * Internal enum with two values: None and All.
 */
namespace SyviNia.Controls
{
	enum Selection
	{
		None, All
	}
}
