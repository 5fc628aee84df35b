/*
 * Separates Drilldown from Detail nodes, with Drilldown as the zero default.
 */
namespace SyviNia.Reports
{
	public enum SummaryReportNodeType
	{
		Drilldown,
		Detail
	}
}
