using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer;
using SyviNia.Common;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader.Inputs;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;
using Task = SyviNia.Analyzer.Classes.Tasks.Task;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// The Analyzer started in a folder of its own, and a storage made from the sample squid log
	/// (tests/Loader/Data/squid_access.log: bob 3021 bytes, an anonymous CONNECT of 1500 bytes) by
	/// the import task the program runs.
	/// </summary>
	internal static class TestStorage
	{
		public static readonly string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Loader", "Data");

		/// <summary>Starts the Analyzer's settings and collections under a new folder, returned.</summary>
		public static string StartAnalyzer()
		{
			string root = Path.Combine(Path.GetTempPath(), "an-jobs-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
			// The program starts once a process; each test starts it again, without the last start's storages
			// and main window (a test that showed one disposed it).
			AnalyzerApp.Storages.Clear();
			AnalyzerApp.MainForm = null;
			AnalyzerApp.Initialize();
			AnalyzerApp.Paths["Storages"] = Path.Combine(root, "Storages");
			AnalyzerApp.Paths["Reports"] = Path.Combine(root, "Reports");
			Directory.CreateDirectory(AnalyzerApp.Paths["Reports"]);
			return root;
		}

		/// <summary>A create-storage action over the sample squid log, as the import wizard configures it.</summary>
		public static CreateStorageTask SquidImport(string storageName)
		{
			InputContainer folder = new InputContainer();
			folder.Path = DataFolder;
			folder.Mask = "squid_access.log";
			folder.Group = "Squid Proxy";
			CreateStorageTask task = new CreateStorageTask();
			task.StorageName = storageName;
			task.OpenAfterCreate = true;
			task.Inputs = new InputCollection { folder };
			// The field selection and partitioning pages' defaults: every stored, shown field, by day.
			List<string> fields = new List<string>();
			foreach (Member member in Member.GetMembers(typeof(SquidNativeFormatSchema)))
				if (!member.IsHidden && !member.IsIgnore && member.IsStored)
					fields.Add(member.Name);
			fields.Sort(StringComparer.Ordinal);
			task.FieldSelection = new Hashtable { { typeof(SquidNativeFormatSchema), fields.ToArray() } };
			task.Partitions = new Hashtable { { typeof(SquidNativeFormatSchema), new string[] { "[DateTime.Date]" } } };
			return task;
		}

		/// <summary>Imports the sample squid log into a new storage; returns its location.</summary>
		public static string CreateImported(string storageName)
		{
			CreateStorageTask task = SquidImport(storageName);
			Run(task);
			Assert.True(task.Result == TaskResult.Success, Describe(task));
			return task.Storage;
		}

		/// <summary>The task's error, for a failed assertion.</summary>
		public static string Describe(Task task)
		{
			string text = task.Name + ": " + task.Result + " " + (task.Error == null ? "" : task.Error.ToString());
			foreach (SynopsisEntry entry in task.Synopsis.Entries)
				text += "\n" + entry;
			foreach (string line in task.Synopsis.Log)
				text += "\n" + line;
			return text;
		}

		/// <summary>Runs a task through the program's task manager and waits for it to end.</summary>
		public static void Run(Task task)
		{
			AnalyzerApp.TaskManager.Run(task);
			DateTime limit = DateTime.Now.AddMinutes(2);
			while (task.State != TaskState.Stopped && DateTime.Now < limit)
				Thread.Sleep(100);
			Assert.Equal(TaskState.Stopped, task.State);
		}
	}
}
