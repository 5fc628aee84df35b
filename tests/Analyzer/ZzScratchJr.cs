using System;
using SyviNia.Analyzer.Classes.Tasks;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	public class ZzScratchJr
	{
		[Fact]
		public void Sched()
		{
			TestStorage.StartAnalyzer();
			string msg = "";
			try { using (var ts = new Microsoft.Win32.TaskScheduler.TaskService()) { msg += "ctor ok; "; msg += (ts.GetTask("x") == null) + "; "; } }
			catch (Exception e) { msg += "ctor: " + e.GetType() + " " + e.Message + "\n"; }
			AnalyzerApp.Tasks.Add(new Job("a")); AnalyzerApp.Tasks.Add(new Job("b"));
			try { AnalyzerApp.Tasks.Sort(); msg += "sort ok"; }
			catch (Exception e) { msg += "sort: " + e.GetType() + " " + e.Message + "\n"; }
			Assert.True(false, msg);
		}
	}
}
