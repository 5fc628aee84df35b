using System;
using System.IO;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Analyzer
{
	public class JobTests
	{
		/// <summary>
		/// A saved job (an import, then a report) reads back from its file with its key, name and
		/// actions in order, as the scheduler's "-task" run finds it.
		/// </summary>
		[Fact]
		public void JobWithImportAndReportRoundTripsThroughItsFile()
		{
			Job job = new Job("Nightly");
			job.GenerateKey();
			job.Actions.Add(new ImportNewTask("/var/tmp/Proxy Logs"));
			job.Actions.Add(new AnalysisReportTask(new ReportGenerationSettings(), new TemplateID("Top Sites")));

			string file = Path.Combine(Path.GetTempPath(), "job-" + Guid.NewGuid().ToString("N") + ".Task");
			try
			{
				XmlSupport.Write(file, job);
				Job read = (Job)XmlSupport.Read(file, typeof(Job));

				Assert.Equal("Nightly", read.Name);
				Assert.Equal(job.Key, read.Key);
				Assert.Equal(2, read.Actions.Count);
				Assert.Equal("/var/tmp/Proxy Logs", Assert.IsType<ImportNewTask>(read.Actions[0]).Storage);
				Assert.Equal("Top Sites", Assert.IsType<AnalysisReportTask>(read.Actions[1]).TemplateID.DisplayName);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
