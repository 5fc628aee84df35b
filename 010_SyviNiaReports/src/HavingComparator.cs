/*
 * Two comparison choices, LessThan (0) and MoreThan (1).
 */
namespace SyviNia.Reports
{
	public enum HavingComparator
	{
		LessThan,
		MoreThan
	}
}
