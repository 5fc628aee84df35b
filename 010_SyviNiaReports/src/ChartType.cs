/*
 * Chart kinds, where Vertical and Horizontal reuse the values of Bar and HorizontalBar.
 */
namespace SyviNia.Reports
{
	public enum ChartType
	{
		Bar,
		Pie,
		HorizontalBar,
		Auto,
		Line,
		Vertical = Bar,
		Horizontal = HorizontalBar
	}
}
