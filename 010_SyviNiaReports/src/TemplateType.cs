using System;

namespace SyviNia.Reports
{
	/// <summary>
	/// Describes the type of a template - an Analysis Template, for example.
	/// </summary>
	public enum TemplateType
	{
		/// <summary>
		/// None is the default value of the enum when no type is set.
		/// </summary>
		None,
		Analysis,
		Comparison,
		Summary,
		Trend,
		Unknown,
		Static,
		AnalysisReport = Analysis,
		ComparisonReport = Comparison,
		TrendReport = Trend
	}
}
