using System;
using System.IO;
using System.Windows.Forms;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes.Modules;
using Xunit;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Starts the program as Main does (settings, collections, modules, main window), without a
	/// message loop, and enters each module through the main window.
	/// </summary>
	[Collection("Analyzer")]
	public class StartTests
	{
		[Fact]
		public void StartsAndSwitchesThroughEveryModule()
		{
			string root = Path.Combine(Path.GetTempPath(), "an-start-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));

			// The program starts once a process; each test starts it again, without the last start's storages.
			SyviNia.Analyzer.Analyzer.Storages.Clear();
			SyviNia.Analyzer.Analyzer.Initialize();
			SyviNia.Analyzer.Analyzer.CreateModules();
			AnalyzerForm form = SyviNia.Analyzer.Analyzer.CreateMainForm();
			try
			{
				Assert.True(File.Exists(Path.Combine(SyviNia.Analyzer.Analyzer.PathAppData, "Settings.xml")));
				Assert.Equal(9, SyviNia.Analyzer.Analyzer.Modules.Count);
				form.Show();

				foreach (Module module in SyviNia.Analyzer.Analyzer.Modules)
				{
					form.ActiveModule = module;
					Application.DoEvents();
					Assert.Same(module, form.ActiveModule);
					Assert.True(module.GetModuleForm().Visible, module.GetName());
					Assert.Equal(SyviNia.Analyzer.Analyzer.Modules.IndexOf(module), SyviNia.Analyzer.Analyzer.Options.GetInt32("ActiveModule"));
				}
				// Leaving hides the form of the module left behind.
				form.ActiveModule = SyviNia.Analyzer.Analyzer.homeModule;
				Assert.False(SyviNia.Analyzer.Analyzer.webModule.GetModuleForm().Visible);
			}
			finally
			{
				form.Close();
				form.Dispose();
				SyviNia.Analyzer.Analyzer.TaskManager.Close();
			}
		}
	}
}
