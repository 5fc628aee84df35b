/*
 * Wraps a ChartType so that ToString gives a display label; ChartTypeString maps Bar, Pie and
 * HorizontalBar to fixed labels and any other value to an empty string.
 */
namespace SyviNia.Reports
{
	/// <summary>
	/// Container for chart types
	/// </summary>
	public class ChartTypeObj
	{
		private ChartType chartType;

		public ChartType ChartType
		{
			get{return chartType;}
		}

		public ChartTypeObj(ChartType chartType)
		{
			this.chartType = chartType;
		}

		public static string ChartTypeString(ChartType type)
		{
			string ret = "";

			switch(type)
			{
				case ChartType.Bar:
					ret = "Bar - Vertical";
					break;
				case ChartType.Pie:
					ret = "Pie";
					break;
				case ChartType.HorizontalBar:
					ret = "Bar - Horizontal";
					break;
			}
			return ret;
		}

		public override string ToString()
		{
			return ChartTypeObj.ChartTypeString(chartType);
		}

	}
}
