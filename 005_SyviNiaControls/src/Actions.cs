/*
 * Internal enum with four values: None, Trim, Home and End.
 */
namespace SyviNia.Controls
{
	enum Actions
	{
		None, Trim, Home, End
	}
}
