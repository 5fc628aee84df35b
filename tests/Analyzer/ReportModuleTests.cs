using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer;
using View = SyviNia.Controls.View;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Reports;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	[Collection("Analyzer")]
	public class ReportModuleTests
	{
		/// <summary>
		/// A templates file opened from the report module merges, on the dialog's Merge button, into the
		/// templates the reports use; a name already there is kept apart.
		/// </summary>
		[Fact]
		public void MergeDialogAddsTheFilesTemplates()
		{
			string root = TestStorage.StartAnalyzer();
			AnalysisTemplate existing = ReportTaskTests.UsersTemplate();
			TemplateCollection file = new TemplateCollection();
			AnalysisTemplate added = new AnalysisTemplate("Merged " + Guid.NewGuid().ToString("N"), new Tree(new AnalysisTemplateTreeNode(null, "root", null, null), typeof(AnalysisTemplateTreeNode)), existing.Schema);
			file.analysisTemplates.Add(added);
			file.analysisTemplates.Add(existing);
			string path = Path.Combine(root, "Shared.Templates");
			XmlSupport.Write(path, file);
			int before = AnalyzerApp.AnalysisTemplates.Count;

			MergeTemplatesDialog dialog = new MergeTemplatesDialog();
			dialog.FileNameAndPath = path;
			Modal.Answer(dialog.Execute, Modal.Click("buttonMerge"));

			Assert.Equal(before + 2, AnalyzerApp.AnalysisTemplates.Count);
			Assert.Contains(AnalyzerApp.AnalysisTemplates.Cast<Template>(), t => t.DisplayName == added.DisplayName);
		}
		/// <summary>
		/// A template file written by the report module loads back into the templates; a file that
		/// holds another kind of object is refused before that object is made.
		/// </summary>
		[Fact]
		public void TemplateFileLoadsAndOtherObjectsAreRefused()
		{
			string root = TestStorage.StartAnalyzer();
			AnalyzerApp.CreateModules();
			AnalysisTemplate template = ReportTaskTests.UsersTemplate();
			string path = Path.Combine(root, "Users.ntemplate");
			using (Stream stream = File.Create(path))
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, template);
			MethodInfo load = AnalyzerApp.reportModule.GetType().GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Instance);
			int before = AnalyzerApp.AnalysisTemplates.Count;

			load.Invoke(AnalyzerApp.reportModule, new object[] { path });
			Assert.Equal(before + 1, AnalyzerApp.AnalysisTemplates.Count);
			Assert.Contains(AnalyzerApp.AnalysisTemplates.Cast<Template>(), t => t.DisplayName == template.DisplayName);

			using (Stream stream = File.Create(path))
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new Uri("http://127.0.0.1/"));
			Exception refused = Assert.Throws<TargetInvocationException>(() => load.Invoke(AnalyzerApp.reportModule, new object[] { path })).InnerException;
			Assert.IsType<System.Runtime.Serialization.SerializationException>(refused);
		}

			/// <summary>
		/// The report manager of the report module lists the reports folder with its totals; Delete on
		/// a selected HTML report, confirmed, removes the page and its companion folder.
		/// </summary>
		[Fact]
		public void ReportManagerListsAndDeletesReports()
		{
			string root = TestStorage.StartAnalyzer();
			string reports = AnalyzerApp.Paths["Reports"];
			File.WriteAllText(Path.Combine(reports, "Users.html"), "<html></html>");
			Directory.CreateDirectory(Path.Combine(reports, "Users_files"));
			File.WriteAllText(Path.Combine(reports, "Users_files", "chart.png"), "png");
			File.WriteAllText(Path.Combine(reports, "Users.csv"), "User,Bytes");
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				View list;
				ReportManagerFrame manager = ShowReportManager(main, out list);
				Assert.True(Modal.WaitFor(() => list.Count == 2), "the manager lists both reports");
				Assert.Equal("2 reports", list.Columns[0].Footer);

				list.SelectItem(Enumerable.Range(0, 2).Single(i => Row(manager, i) == "Users.html"));
				List<string> asked = Modal.Answer(() => Modal.Press(manager.SpyBar.Items["Delete"]), Modal.Close(DialogResult.Yes));

				Assert.Equal("Confirm: Delete the report 'Users.html'?", Assert.Single(asked));
				Assert.False(File.Exists(Path.Combine(reports, "Users.html")));
				Assert.False(Directory.Exists(Path.Combine(reports, "Users_files")));
				Assert.True(File.Exists(Path.Combine(reports, "Users.csv")));
				Assert.True(Modal.WaitFor(() => list.Count == 1), "the list is read again");
			}
			finally
			{
				main.Close();
				main.Dispose();
			}
		}

		/// <summary>
		/// Shows the main window on the report module and has its report manager read the reports
		/// folder; gives the manager and its list.
		/// </summary>
		private static ReportManagerFrame ShowReportManager(AnalyzerForm main, out View list)
		{
			main.Show();
			main.ActiveModule = AnalyzerApp.reportModule;
			ReportManagerFrame manager = (ReportManagerFrame)AnalyzerApp.reportModule.GetModuleForm().Controls.Find("reportManager", true).Single();
			list = (View)manager.Controls.Find("generatedReportsView", true).Single();
			manager.Refresh();
			return manager;
		}

		/// <summary>
		/// Rename in the report manager to a name with a dot keeps the whole name: the page gets the
		/// name and its extension, and its companion folder follows it.
		/// </summary>
		[Fact]
		public void ReportManagerRenamesToANameWithADot()
		{
			TestStorage.StartAnalyzer();
			string reports = AnalyzerApp.Paths["Reports"];
			File.WriteAllText(Path.Combine(reports, "Sites.html"), "<html></html>");
			Directory.CreateDirectory(Path.Combine(reports, "Sites_files"));
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				View list;
				ReportManagerFrame manager = ShowReportManager(main, out list);
				Assert.True(Modal.WaitFor(() => list.Count == 1), "the manager lists the report");

				list.SelectItem(0);
				Modal.Answer(() => Modal.Press(manager.SpyBar.Items["Rename"]), Modal.Type("valueBox", "Sites v1.2"));

				Assert.True(File.Exists(Path.Combine(reports, "Sites v1.2.html")));
				Assert.True(Directory.Exists(Path.Combine(reports, "Sites v1.2_files")));
				Assert.False(File.Exists(Path.Combine(reports, "Sites.html")));
				System.Threading.Thread reading = (System.Threading.Thread)typeof(ReportManagerFrame).GetField("repManThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
				Assert.True(Modal.WaitFor(() => !reading.IsAlive && Row(manager, 0) == "Sites v1.2.html"), "the list is read again");
			}
			finally
			{
				main.Close();
				main.Dispose();
			}
		}

		/// <summary>Generate Report with no storage is refused with the module's message, before any wizard.</summary>
		[Fact]
		public void GenerateReportWithoutStoragesIsRefused()
		{
			TestStorage.StartAnalyzer();
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				List<string> shown = Modal.Answer(() => Handler(AnalyzerApp.reportModule.GetModuleForm(), "generateReportLink_TaskClicked"), Modal.Close(DialogResult.OK));
				Assert.Equal("Generate report: There are no storages yet. Import logs into a storage first.", Assert.Single(shown));
			}
			finally
			{
				main.Dispose();
			}
		}

		/// <summary>Runs the window's handler of a link or button, as its click does.</summary>
		internal static void Handler(Control form, string name)
		{
			form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
		}

		private static string Row(ReportManagerFrame manager, int index)
		{
			Array documents = (Array)typeof(ReportManagerFrame).GetField("generatedDocuments", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
			object info = documents.GetValue(index);
			return (string)info.GetType().GetProperty("Name").GetValue(info);
		}
	}
}
