using System;
using System.IO;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Reports;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	public class ZzScratchJr
	{
		[Fact]
		public void Prepare()
		{
			string root = TestStorage.StartAnalyzer();
			string msg = "";
			AnalyzerApp.Tasks.Add(new Job("a")); AnalyzerApp.Tasks.Add(new Job("b"));
			try { AnalyzerApp.Tasks.Sort(); msg += "sort ok\n"; }
			catch (Exception e) { msg += "sort: " + e.GetType() + " " + e.Message + "\n"; }
			AnalysisTemplate template = ReportTaskTests.UsersTemplate();
			string location = Path.Combine(AnalyzerApp.Paths["Storages"], "Nightly");
			Job job = new Job("Nightly");
			job.GenerateKey();
			job.Actions.Add(TestStorage.SquidImport("Nightly"));
			job.Actions.Add(new AnalysisReportTask(ReportTaskTests.WizardSettings(location, ReportFormat.CSV), template.ID));
			AnalyzerApp.Tasks.Add(job);
			AnalyzerApp.Commit();
			AnalyzerApp.CommitTasks();
			File.WriteAllText("/tmp/jr-root.txt", root + "\n" + job.Key);
			Assert.True(false, msg + root + " " + job.Key);
		}
	}
}
