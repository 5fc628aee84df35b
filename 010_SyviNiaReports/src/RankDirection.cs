/*
 * Ranking order, with Ascending as the zero default value.
 */
namespace SyviNia.Reports
{
	public enum RankDirection
	{
		Ascending,
		Descending
	}
}
