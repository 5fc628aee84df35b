using System.IO;
using System.Linq;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Reports;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	public class JobRunTests
	{
		/// <summary>
		/// A job of two actions, as the task module builds it: create a storage from the squid log,
		/// then a CSV report over that storage; the task manager runs both in order.
		/// </summary>
		[Fact]
		public void JobImportsThenReportsThroughTheTaskManager()
		{
			TestStorage.StartAnalyzer();
			AnalysisTemplate template = ReportTaskTests.UsersTemplate();
			string location = Path.Combine(AnalyzerApp.Paths["Storages"], "Nightly");
			Job job = new Job("Nightly");
			job.GenerateKey();
			job.Actions.Add(TestStorage.SquidImport("Nightly"));
			job.Actions.Add(new AnalysisReportTask(ReportTaskTests.WizardSettings(location, ReportFormat.CSV), template.ID));

			TestStorage.Run(job);

			Assert.True(job.Result == TaskResult.Success, TestStorage.Describe(job));
			Assert.Equal(2, Storage.Open(location).GetItemCount());
			string csv = File.ReadAllText(Directory.GetFiles(AnalyzerApp.Paths["Reports"], "*.csv").Single()).Replace("\"", "");
			Assert.Contains("-,Total,4.42 KB,2", csv);
		}
	}
}
