using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	[Collection("Analyzer")]
	public class TaskModuleTests
	{
		/// <summary>
		/// Duplicate on the selected job asks for a name and adds a copy with its own key and actions;
		/// the jobs saved to a .Tasks file open again from it.
		/// </summary>
		[Fact]
		public void DuplicatedJobSavesAndOpensFromATasksFile()
		{
			string root = TestStorage.StartAnalyzer();
			Job job = new Job("Nightly");
			job.Actions.Add(new ImportNewTask("/var/tmp/Proxy Logs"));
			job.Actions.Add(new AnalysisReportTask(new ReportGenerationSettings(), new TemplateID("Top Sites")));
			AnalyzerApp.Tasks.Add(job);
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				main.Show();
				main.ActiveModule = AnalyzerApp.taskModule;
				Control form = AnalyzerApp.taskModule.GetModuleForm();
				Modal.Answer(() => Invoke(form, "DuplicateTaskLink_TaskClicked", form, EventArgs.Empty), Modal.Click("buttonOk"));

				Job copy = AnalyzerApp.Tasks["Duplicate of Nightly"];
				Assert.NotNull(copy);
				Assert.NotEqual(job.Key, copy.Key);
				Assert.Equal(2, copy.Actions.Count);

				string file = Path.Combine(root, "Jobs.Tasks");
				Invoke(AnalyzerApp.taskModule, "Save", file);
				AnalyzerApp.Tasks.Clear();
				Invoke(AnalyzerApp.taskModule, "Load", file);
				Assert.Equal(2, AnalyzerApp.Tasks.Count);
				Assert.Equal(copy.Key, AnalyzerApp.Tasks["Duplicate of Nightly"].Key);
			}
			finally
			{
				main.Close();
				main.Dispose();
			}
		}

		/// <summary>Calls a handler or file method as the module's menu does after its file dialog.</summary>
		private static void Invoke(object target, string name, params object[] arguments)
		{
			target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
		}
	}
}
