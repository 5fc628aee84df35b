/*
 * Schedule for a trend report that passes itself to a TrendReportProcessor owned by this instance
 * and returns that processor's report. The processor reads InputStorages, DateRangeCalc and
 * ParameterisedSettings from this object. The plain Execute also registers the report with
 * GlobalObject, while the filtered overload returns the report without registering it.
 */
using System;
using SyviNia.Database;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	[Serializable]
	public class TrendReportSchedule : FileOutputTemplateSchedule
	{
		private Storage[] inputStorages;
		private ParameterisedTemplateSettings parameterisedSettings;
		private DateRangeCalculator dateRangeCalc = new DateRangeCalculator();
		/// <summary>
		/// One processor serves every execution of this schedule, so each run replaces the previous
		/// Report.
		/// </summary>
		private TrendReportProcessor processor = new TrendReportProcessor();

		public Storage[] InputStorages
		{
			get { return inputStorages; }
		}
		public DateRangeCalculator DateRangeCalc
		{
			get { return dateRangeCalc; }
		}

		public TrendReportSchedule(string scheduleID, TemplateID templateID,
			string outputFolder, string outputName, bool datePrefixed, Storage[] inputStorages)
			: base(scheduleID, templateID, outputFolder, outputName, datePrefixed)
		{
			this.inputStorages = inputStorages;
		}

		public ParameterisedTemplateSettings ParameterisedSettings
		{
			get { return parameterisedSettings; }
			set { parameterisedSettings = value; }
		}

		public override ScheduledTemplateOutput Execute()
		{
			processor.Run(this);
			GlobalObject.AddTrendReport(processor.Report);

			return processor.Report;
		}

		public ScheduledTemplateOutput Execute(string paramFilter, string executionFilter)
		{
			processor.Run(this, paramFilter, executionFilter);
			return processor.Report;
		}

		/// <summary>
		/// Stops the processor first, aborting its queries, then the base schedule.
		/// </summary>
		public override void Stop()
		{
			processor.Stop();
			base.Stop();
		}
	}
}
