using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Reports;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	public class ReportTaskTests
	{
		/// <summary>An analysis template "Users": bytes and hits per user of the squid log, bytes charted.</summary>
		internal static AnalysisTemplate UsersTemplate()
		{
			AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, null);
			QueryDefinition query = new QueryDefinition(typeof(SquidNativeFormatSchema), new[]
			{
				new Column("[User]", "User", Aggregate.None),
				new Column("[Size]", "Bytes", Aggregate.Sum),
				new Column(Column.All, "Hits", Aggregate.Count),
			});
			query.Order = new QueryOrder("Bytes", QueryOrderDirection.Descending);
			AnalysisTemplateTreeNode users = new AnalysisTemplateTreeNode(root, "Users", query, new FilterDefinition());
			users.ChartSettings.IncludeCharts = true;
			// This charts the Bytes column (index 1) as bars. The PDF test looks for its title,
			// "Chart of User by Bytes".
			users.ChartSettings.AggregateCharts.Add(new AggregateChart(true, query.Columns[1], ChartType.Bar, 10));
			// The unique name keeps templates from different tests in one process apart.
			AnalysisTemplate template = new AnalysisTemplate("Users " + Guid.NewGuid().ToString("N"), new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(SquidNativeFormatSchema));
			GlobalObject.AddAnalysisTemplate(template);
			return template;
		}

		/// <summary>Report settings as the generate-report wizard hands them to the task.</summary>
		internal static ReportGenerationSettings WizardSettings(string storage, ReportFormat formats)
		{
			// The wizard settings start from the application's report settings. Only the storage,
			// formats and name differ.
			ReportGenerationSettings settings = (ReportGenerationSettings)AnalyzerApp.Settings.ReportSettings.Clone();
			settings.Name = "Users";
			settings.Storages.Clear();
			settings.Storages.AddRange(new string[] { storage });
			settings.Formats = formats;
			settings.DisplayReport = false;
			return settings;
		}

		/// <summary>The text shown by the PDF's content streams (Flate-packed or plain).</summary>
		private static string PdfText(string file)
		{
			byte[] pdf = File.ReadAllBytes(file);
			string raw = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
			StringBuilder text = new StringBuilder();
			// The lookbehind skips "endstream", whose tail would also match "stream".
			foreach (Match m in Regex.Matches(raw, @"(?<!end)stream\r?\n"))
			{
				int start = m.Index + m.Length;
				int end = raw.IndexOf("endstream", start, StringComparison.Ordinal);
				string content;
				try
				{
					// Skip the 2-byte zlib header for DeflateStream.
					using (DeflateStream inflate = new DeflateStream(new MemoryStream(pdf, start + 2, end - start - 2), CompressionMode.Decompress))
					using (StreamReader reader = new StreamReader(inflate, Encoding.GetEncoding("ISO-8859-1")))
						content = reader.ReadToEnd();
				}
				catch (Exception e) when (e is IOException || e is InvalidDataException)
				{
					// Streams that do not inflate are taken as plain text.
					content = raw.Substring(start, end - start);
				}
				// Only literal strings drawn with Tj are collected. Hex strings and TJ arrays
				// would be missed.
				foreach (Match shown in Regex.Matches(content, @"\((.*?)\)\s*Tj"))
					text.Append(shown.Groups[1].Value).Append('\n');
			}
			return text.ToString();
		}

		[Fact]
		public void AnalysisReportTaskWritesUserTotalsToCsvAndPdf()
		{
			TestStorage.StartAnalyzer();
			string storage = TestStorage.CreateImported("Squid");
			AnalysisTemplate template = UsersTemplate();

			AnalysisReportTask task = new AnalysisReportTask((ReportGenerationSettings)WizardSettings(storage, ReportFormat.CSV | ReportFormat.PDF).Clone(), template.ID);
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));

			// Rows by bytes (shown as sizes), the anonymous CONNECT under a blank user, then the total;
			// the PDF also carries the bytes chart.
			string csv = File.ReadAllText(Directory.GetFiles(AnalyzerApp.Paths["Reports"], "*.csv").Single()).Replace("\"", "");
			// Quotes are stripped and line endings normalized to CRLF, so the check holds for
			// either quoting or line style. The total is summed from exact byte counts, so 4.42 KB
			// need not equal 2.95 + 1.46.
			Assert.Contains("#,User,Bytes,Hits\r\n1,bob,2.95 KB,1\r\n2,,1.46 KB,1\r\n-,Total,4.42 KB,2", csv.Replace("\r", "").Replace("\n", "\r\n"));
			string pdf = PdfText(Directory.GetFiles(AnalyzerApp.Paths["Reports"], "*.pdf").Single());
			Assert.True(new[] { "bob", "2.95 KB", "1.46 KB", "Total", "4.42 KB", "Chart of User by Bytes" }.All(pdf.Contains), pdf);
		}

		/// <summary>A report's section (and its table of contents entry) carries its node's name.</summary>
		[Fact]
		public void ReportSectionIsNamedAfterItsNode()
		{
			TestStorage.StartAnalyzer();
			string storage = TestStorage.CreateImported("Squid");
			AnalysisTemplate template = UsersTemplate();
			((AnalysisTemplateTreeNode)template.Root.Children[0]).Name = "Bytes per user";

			AnalysisReportTask task = new AnalysisReportTask(WizardSettings(storage, ReportFormat.PDF), template.ID);
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));

			string pdf = PdfText(Directory.GetFiles(AnalyzerApp.Paths["Reports"], "*.pdf").Single());
			Assert.Contains("Bytes per user", pdf);
			Assert.DoesNotContain("Overview", pdf);
		}

		[Fact]
		public void ReportWithoutStorageIsRefusedWithItsMessage()
		{
			TestStorage.StartAnalyzer();
			ReportGenerationSettings settings = WizardSettings("", ReportFormat.CSV);
			// WizardSettings always adds one storage, so clearing it leaves none.
			settings.Storages.Clear();
			AnalysisReportTask task = new AnalysisReportTask(settings, UsersTemplate().ID);

			AnalyzerApp.TaskManager.Run(task);

			Assert.Equal(TaskResult.Failed, task.Result);
			Assert.Contains("No storage specified", TestStorage.Describe(task));
			// The refusal comes before any report file is written.
			Assert.Empty(Directory.GetFiles(AnalyzerApp.Paths["Reports"]));
		}
	}
}
