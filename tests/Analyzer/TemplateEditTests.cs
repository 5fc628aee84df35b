using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyviNia.Analyzer;
using SyviNia.Common;
using SyviNia.Reports;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	[Collection("Analyzer")]
	public class TemplateEditTests
	{
		/// <summary>Fills the dialog's text box and presses OK.</summary>
		private static Action<Form> Type(string box, string text)
		{
			// The import's synopsis window may come up over the dialog first: it is just closed.
			return form => { if (!form.Controls.Find(box, true).Any()) { form.DialogResult = DialogResult.OK; return; } Modal.Find<TextBox>(form, box).Text = text; Modal.Click("buttonOk")(form); };
		}

		/// <summary>A refusal's message box: closes it and every dialog still open, so nothing hangs.</summary>
		private static void CloseAll(Form box)
		{
			foreach (Form form in Application.OpenForms)
				if (form.Modal)
					form.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// New Template (named in the add dialog) opens the new analysis template in the editor;
		/// New Node on its root adds the simple dialog's summary node; the template is written to
		/// the templates file and listed by the module.
		/// </summary>
		[Fact]
		public void NewTemplateWithANodeIsSavedAndListed()
		{
			TestStorage.StartAnalyzer();
			TestStorage.CreateImported("Squid");
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				main.Show();
				main.ActiveModule = AnalyzerApp.reportModule;
				Control form = AnalyzerApp.reportModule.GetModuleForm();
				string name = "Daily " + Guid.NewGuid().ToString("N").Substring(0, 8);

				Modal.Answer(() => Modal.ClickLink(form, "NewTemplate"), Type("nameBox", name), Type("nameBox", name), CloseAll);
				AnalysisTemplate template = AnalyzerApp.AnalysisTemplates.Cast<AnalysisTemplate>().Single(t => t.DisplayName == name);
				SyviNia.Controls.TreeView nodes = (SyviNia.Controls.TreeView)form.Controls.Find("analysisTemplateView", true).Single();
				nodes.SelectItem(0);
				Modal.Answer(() => Modal.ClickLink(form, "NewNode"), Type("nameBox", "Users"), Type("nameBox", "Users"), CloseAll);

				// The node (Users, the simple dialog's first summary) sits under the root, and both are in the templates file.
				Assert.Equal("Users", Assert.Single(template.Root.Children.Cast<AnalysisTemplateTreeNode>()).Name);
				string saved = File.ReadAllText(Path.Combine(AnalyzerApp.PathAppData, "Templates.xml"));
				Assert.Contains(name, saved);
				Assert.Contains("Users", saved);
			}
			finally
			{
				main.Close();
				main.Dispose();
			}
		}
	}
}
