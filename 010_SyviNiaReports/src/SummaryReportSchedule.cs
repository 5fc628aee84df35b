/*
 * A file-output schedule that carries the input analyses for a summary report. Execute runs a
 * SummaryReportProcessor, which reads Inputs by casting the schedule. It then registers the
 * finished report with GlobalObject and returns it.
 */
using SyviNia.Common;

namespace SyviNia.Reports
{
	public class SummaryReportSchedule : FileOutputTemplateSchedule
	{
		private Analyses inputs;

		public Analyses Inputs
		{
			get { return inputs; }
		}

		public SummaryReportSchedule(string id, TemplateID templateID, string outputFolder, string outputName, bool datePrefixed, Analyses inputs) : base(id, templateID, outputFolder, outputName, datePrefixed)
		{
			this.inputs = inputs;
		}

		public override ScheduledTemplateOutput Execute()
		{
			SummaryReportProcessor processor = new SummaryReportProcessor();
			processor.Run(this);
			// Report is null until Run completes, so registration must come after Run.
			GlobalObject.AddSummaryReport(processor.Report);
			return processor.Report;
		}
	}
}
