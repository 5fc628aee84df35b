/*
 * A Templates list whose indexer casts each entry to ComparisonReportTemplate.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Reports
{
	[Serializable()]
	public class ComparisonReportTemplates : Templates
	{
		public new ComparisonReportTemplate this [int index]
		{
			get
			{
				return (ComparisonReportTemplate)List[index];
			}
		}
	}
}
