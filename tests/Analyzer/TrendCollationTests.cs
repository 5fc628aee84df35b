using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Common.Queries;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Reports;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	[Collection("Analyzer")]
	public class TrendCollationTests
	{
		/// <summary>
		/// A trend template with one element as the element wizard leaves it for the organization
		/// series: hits and bytes (the default columns, checked) by day of [DateTime].
		/// </summary>
		private static TrendReportTemplate DailyTemplate()
		{
			TrendReportTemplate template = new TrendReportTemplate("Daily " + Guid.NewGuid().ToString("N"), typeof(SquidNativeFormatSchema));
			TrendReportTemplateElement element = new TrendReportTemplateElement(typeof(SquidNativeFormatSchema));
			element.Name = "Traffic";
			element.SeriesIDColumnDisplay = GlobalObject.Organization;
			element.TimeColumnField = "[DateTime]";
			element.TimeColumnDisplay = "Date/Time";
			element.TimeUnit = TrendTimeUnit.Day;
			element.AggregateCols.AddDefaultCols();
			element.AggregateCols.FindMatch(Column.All, Aggregate.Count).IsChecked = true;
			element.AggregateCols.FindMatch("[Size]", Aggregate.Sum).IsChecked = true;
			template.Elements.Add(element);
			GlobalObject.AddTrendReportTemplate(template);
			return template;
		}

		/// <summary>The trend report of the squid log writes the day's hits and bytes to its CSV.</summary>
		[Fact]
		public void TrendReportTaskWritesDailyTotalsToCsv()
		{
			TestStorage.StartAnalyzer();
			string storage = TestStorage.CreateImported("Squid");
			TrendReportTemplate template = DailyTemplate();

			TrendReportTask task = new TrendReportTask(ReportTaskTests.WizardSettings(storage, ReportFormat.CSV), template.ID);
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));

			// One table per checked column: the day's value for the organization, then the total.
			string csv = File.ReadAllText(Directory.GetFiles(AnalyzerApp.Paths["Reports"], "*.csv").Single()).Replace("\"", "").Replace("\r", "");
			Assert.Contains("03/05/2024,2\nTotal,2\n", csv);
			Assert.Contains("03/05/2024,4.42 KB\nTotal,4.42 KB\n", csv);
		}

		/// <summary>
		/// Two trend reports made from the report module's Generate Report, with the wizard's collation
		/// on under one tag, are collated, over a range holding their day, into one report whose
		/// totals are the two reports' added.
		/// </summary>
		[Fact]
		public void CollationAddsUpTwoTaggedTrendReports()
		{
			TestStorage.StartAnalyzer();
			string storage = TestStorage.CreateImported("Squid");
			TrendReportTemplate template = DailyTemplate();
			AnalyzerApp.Settings.ReportSettings = ReportTaskTests.WizardSettings(storage, ReportFormat.CSV);
			AnalyzerApp.CreateModules();
			using (AnalyzerApp.CreateMainForm())
				for (int i = 1; i <= 2; i++)
				{
					int before = AnalyzerApp.Collation.Count;
					// Storages (the settings' one), Next: the template, Next (filters), Next (document), Next: collation.
					Modal.Answer(() => ReportModuleTests.Handler(AnalyzerApp.reportModule.GetModuleForm(), "generateReportLink_TaskClicked"), wizard =>
					{
						Modal.Click("nextButton")(wizard);
						Modal.Find<SelectTemplateFrame>(wizard, "selectTemplateFrame").SelectedTemplate = template.ID;
						Modal.Click("nextButton")(wizard);
						Modal.Click("nextButton")(wizard);
						Modal.Click("nextButton")(wizard);
						Modal.Find<CheckBox>(wizard, "collationBox").Checked = true;
						Modal.Find<ComboBox>(wizard, "collationTagBox").Text = "Weekly";
						Modal.Click("buttonOk")(wizard);
					});
					Assert.True(Modal.WaitFor(() => AnalyzerApp.Collation.Count == before + 1), "report " + i + " is kept for collation");
				}

			// The collate wizard's choices: the tag's template, an absolute range, a CSV named "Collated".
			ReportCollationTask task = new ReportCollationTask();
			task.Settings.Tag = "Weekly";
			task.Settings.Template = template.ID.DisplayName;
			task.Settings.AbsoluteStart = new DateTime(2024, 3, 1);
			task.Settings.AbsoluteEnd = new DateTime(2024, 3, 31);
			task.Settings.ReportSettings = ReportTaskTests.WizardSettings(storage, ReportFormat.CSV);
			task.Settings.ReportSettings.Name = "Collated";
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));

			string csv = File.ReadAllText(Directory.GetFiles(AnalyzerApp.Paths["Reports"], "Collated*.csv").Single()).Replace("\"", "").Replace("\r", "");
			Assert.Contains("03/05/2024,4\nTotal,4\n", csv);
			Assert.Contains("03/05/2024,8.83 KB\nTotal,8.83 KB\n", csv);
		}
	}
}
