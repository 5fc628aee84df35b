/*
 * Internal enum with two values: Forward and Reverse.
 */
namespace SyviNia.Controls
{
	enum Direction
	{
		Forward, Reverse
	}
}
