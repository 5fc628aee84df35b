using System;
using System.IO;
using System.Linq;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library.Documents;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader.Inputs;
using SyviNia.Reports;
using Xunit;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Storage jobs through the Analyzer's own tasks, run by its TaskManager as the modules do:
	/// create a storage, import a folder of logs, analyse it, purge by date.
	/// </summary>
	public class StorageJobTests
	{
		/// <summary>
		/// A storage made from a folder of logs, as the input wizard sets it up (folder, mask "*",
		/// vendor group, format left to detection): the sample squid log (2 records on 5 March 2024)
		/// and one squid line of 4 March 2024.
		/// </summary>
		private static Storage CreateFromFolder(out CreateStorageTask task)
		{
			string root = TestStorage.StartAnalyzer();
			string logs = Path.Combine(root, "logs");
			Directory.CreateDirectory(logs);
			File.Copy(Path.Combine(TestStorage.DataFolder, "squid_access.log"), Path.Combine(logs, "access.log"));
			File.WriteAllText(Path.Combine(logs, "access.log.1"),
				"1709547301.000     50 192.168.1.20 TCP_MISS/200 900 GET http://www.example.com/old.html bob DIRECT/93.184.216.34 text/html\n");

			InputContainer folder = new InputContainer();
			folder.Path = logs;
			folder.Mask = "*";
			folder.Group = "Squid Proxy";
			task = new CreateStorageTask();
			task.StorageName = Path.Combine(root, "Proxy");
			task.Inputs = new InputCollection { folder };
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));
			return Storage.Open(task.Storage);
		}

		/// <summary>A create-storage job (open after create off) imports every record of the folder.</summary>
		[Fact]
		public void CreatedStorageHoldsEveryRecordOfTheFolder()
		{
			CreateStorageTask task;
			Storage storage = CreateFromFolder(out task);
			Table table = Assert.Single(storage.GetTables(typeof(BaseSchema)));
			Assert.Equal(3, table.Records);
		}

		/// <summary>
		/// The storage module's path: New makes and opens the storage, Add stores the wizard's
		/// inputs and tables, Import runs ImportNewTask; a second import reads only what is new.
		/// </summary>
		[Fact]
		public void ImportNewReadsTheFolderThenOnlyNewLines()
		{
			string root = TestStorage.StartAnalyzer();
			string logs = Path.Combine(root, "logs");
			Directory.CreateDirectory(logs);
			File.Copy(Path.Combine(TestStorage.DataFolder, "squid_access.log"), Path.Combine(logs, "access.log"));

			Storage storage = Storage.Create(Path.Combine(root, "Proxy"));
			SyviNia.Analyzer.Analyzer.Storages.Add(storage);
			InputContainer folder = new InputContainer();
			folder.Path = logs;
			folder.Mask = "*";
			folder.Group = "Squid Proxy";
			storage.SetMetaData("inputs", new InputCollection { folder });
			foreach (Type schemaType in SyviNia.Loader.Info.GetSchemas("Squid Proxy"))
				storage.CreateTable(schemaType).Partition = new string[] { "[DateTime.Date]" };

			ImportNewTask import = new ImportNewTask(storage.Location);
			TestStorage.Run(import);
			Assert.True(import.Result == TaskResult.Success, TestStorage.Describe(import));
			Assert.Equal(2, storage.GetTables(typeof(BaseSchema)).Sum(t => t.Records));

			File.AppendAllText(Path.Combine(logs, "access.log"),
				"1709633703.000     20 192.168.1.22 TCP_MISS/200 700 GET http://www.example.com/new.html carol DIRECT/93.184.216.34 text/html\n");
			import = new ImportNewTask(storage.Location);
			TestStorage.Run(import);
			Assert.True(import.Result == TaskResult.Success, TestStorage.Describe(import));
			Assert.Equal(3, storage.GetTables(typeof(BaseSchema)).Sum(t => t.Records));
		}

		/// <summary>A task that works until it is stopped, holding the task manager's one slot.</summary>
		private class BusyTask : Task
		{
			public override string Name { get { return "Busy"; } }
			public override void Assign(Task source) { }
			public override void Open() { }
			public override void Process() { System.Threading.Thread.Sleep(20); }
			public override void Close() { }
		}

		/// <summary>
		/// The storage module's import of one input or folder, queued behind a running task and
		/// stopped with the main window's Stop before it ran: the storage is no longer flagged as
		/// importing, so its actions come back.
		/// </summary>
		[Fact]
		public void StoppedQueuedInputImportsFreeTheStorage()
		{
			string root = TestStorage.StartAnalyzer();
			Storage storage = Storage.Create(Path.Combine(root, "Proxy"));
			SyviNia.Analyzer.Analyzer.Storages.Add(storage);
			InputContainer folder = new InputContainer();
			folder.Path = root;
			storage.SetMetaData("inputs", new InputCollection { folder });
			SyviNia.Analyzer.Analyzer.CreateModules();
			SyviNia.Analyzer.Analyzer.CreateMainForm().Show();
			foreach (BaseImportTask import in new BaseImportTask[] { new ImportInputTask(storage.Location, folder), new ImportContainerTask(storage.Location, folder) })
			{
				SyviNia.Analyzer.Analyzer.TaskManager.Run(new BusyTask());
				SyviNia.Analyzer.Analyzer.TaskManager.Run(import);
				Assert.True(storage.Importing);
				SyviNia.Analyzer.Analyzer.TaskManager.Stop();
				Assert.True(Modal.WaitFor(() => SyviNia.Analyzer.Analyzer.TaskManager.GetSnapshot().Length == 0));
				Assert.False(storage.Importing, import.Name);
			}
			SyviNia.Analyzer.Analyzer.MainForm.Dispose();
		}

		/// <summary>
		/// A create-storage job whose fields were chosen but no partitioning (a saved job writes no
		/// partitions then) makes and fills the storage.
		/// </summary>
		[Fact]
		public void CreateStorageWithoutPartitionsImportsTheLog()
		{
			string root = TestStorage.StartAnalyzer();
			CreateStorageTask task = TestStorage.SquidImport(Path.Combine(root, "Proxy"));
			task.Partitions = null;
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));
			Assert.Equal(2, Storage.Open(task.Storage).GetTables(typeof(BaseSchema)).Sum(t => t.Records));
		}

		/// <summary>
		/// Custom analyses as the analysis wizard saves them to Analyses.xml, one with summaries but
		/// no aggregates and one with aggregates but no summaries, read back.
		/// </summary>
		[Fact]
		public void CustomAnalysesWithEmptyListsReadBack()
		{
			Summaries squid = Summaries.Get(typeof(SquidNativeFormatSchema));
			AnalysisDefinitionHash saved = new AnalysisDefinitionHash();
			saved.Add(new AnalysisDefinition("Users", typeof(SquidNativeFormatSchema), new[] { squid.Keys[0] }, new AggregateInfo[0]));
			saved.Add(new AnalysisDefinition("Totals", typeof(SquidNativeFormatSchema), new SummaryInfo[0], squid.Aggregates));

			AnalysisDefinitionHash read = new AnalysisDefinitionHash();
			using (MemoryStream file = new MemoryStream())
			{
				SyviNia.Library.XmlSupport.Write(file, saved);
				file.Position = 0;
				SyviNia.Library.XmlSupport.Read(file, read);
			}

			AnalysisDefinition[] definitions = read.GetDefinitions(typeof(SquidNativeFormatSchema));
			Assert.Equal(new[] { "Users", "Totals" }, definitions.Select(d => d.Name));
			Assert.Equal(squid.Keys[0].Expression, Assert.Single(definitions[0].Keys).Expression);
			Assert.Empty(definitions[0].Aggregates);
			Assert.Empty(definitions[1].Keys);
			Assert.Equal(squid.Aggregates.Length, definitions[1].Aggregates.Length);
		}

		private class NameDialog : CreateStorageLocation
		{
			public string Refusal(string name)
			{
				StorageName = name;
				ValidateEventArgs e = new ValidateEventArgs();
				OnValidate(e);
				return e.Valid ? null : e.Message.Trim();
			}
		}

		private class ManualFilterDialog : FilterManualDialog
		{
			public string Refusal(string expression)
			{
				Criterion = new ManualCriterion { Expression = expression };
				ValidateEventArgs e = new ValidateEventArgs();
				OnValidate(e);
				return e.Valid ? null : e.Message.Trim();
			}
		}

		/// <summary>
		/// What the program refuses, with its own message: a create-storage job with no name, the
		/// storage dialog with an empty name, and a typed filter with a syntax error.
		/// </summary>
		[Fact]
		public void RefusalsGiveTheProgramsMessages()
		{
			TestStorage.StartAnalyzer();
			CreateStorageTask blank = new CreateStorageTask();
			blank.Inputs = new InputCollection { new InputContainer() };
			TestStorage.Run(blank);
			Assert.Equal(TaskResult.Failed, blank.Result);
			Assert.Contains("No storage specified", blank.Synopsis.Entries.Cast<SynopsisEntry>().Select(e => e.Text).Single());

			using (NameDialog dialog = new NameDialog())
				Assert.Equal("Storage location name is required.", dialog.Refusal(" "));

			using (ManualFilterDialog dialog = new ManualFilterDialog())
			{
				dialog.Schema = typeof(SquidNativeFormatSchema);
				Assert.Null(dialog.Refusal("[User] = \"bob\""));
				Assert.Equal("The filter could not be parsed. Please check its syntax.", dialog.Refusal("[User] = = \"bob"));
			}
		}

		/// <summary>The summary module's first analysis of a storage made from the folder: every summary of its schema.</summary>
		private static AdhocAnalysisTask RunAdhocAnalysis()
		{
			CreateStorageTask create;
			Storage storage = CreateFromFolder(out create);
			Type schema = Assert.Single(storage.GetTables(typeof(BaseSchema))).OriginType;
			Summaries summaries = Summaries.Get(schema, FieldDef.ToStrings(storage.GetTable(schema).Fields));
			TaskStorages storages = new TaskStorages();
			storages.Add(storage.Location);
			AdhocAnalysisTask task = new AdhocAnalysisTask("Proxy", storages, schema, "",
				summaries.CreateQueries(0), SummaryInfo.Filter(summaries.Keys, 0), summaries.Keys, summaries.Aggregates, false);
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));
			return task;
		}

		[Fact]
		public void AdhocAnalysisGivesTheTopRows()
		{
			AdhocAnalysisTask task = RunAdhocAnalysis();
			Type schema = task.Schema;
			TaskStorages storages = task.Storages;

			// The summary view of sites, most hits first: the two GETs to www.example.com, then the CONNECT.
			QueryDataTable sites = task.Tables[0].Single(t => t.Columns[0].ColumnName == "Site Name");
			System.Data.DataView view = sites.CreateView();
			view.Sort = "Hits DESC";
			Assert.Equal(2, view.Count);
			Assert.Equal(new object[] { "www.example.com", 2L, 3921L }, new[] { view[0][0].ToString(), view[0]["Hits"], view[0]["Size"] });
			Assert.Equal("www.blocked.example", view[1][0].ToString());

			// Drill down into www.example.com as the summary module does: its records only, by user.
			SyviNia.Analyzer.Analyzer.CreateModules();
			SummaryModule module = SyviNia.Analyzer.Analyzer.summaryModule;
			AnalysisRoot root = module.Add(task);
			AnalysisPath path = module.BuildPath(root.RootPath, "Site Name", view, new[] { 0 });
			SummaryInfo[] next = SummaryInfo.Filter(module.Exclude(root.DefaultSummaries, path), path.Level);
			AnalysisQueryTask drill = new AnalysisQueryTask(path.Name, storages, schema, Summaries.CreateQueries(schema, next, root.DefaultAggregates, path.Level),
				next, root.DefaultAggregates, FunctionParser.AddFiltersStrings(task.Filter, path.GetExpression(), JoinOperator.And), root.RootPath, "Site Name", path, null);
			TestStorage.Run(drill);
			Assert.True(drill.Result == TaskResult.Success, TestStorage.Describe(drill));
			QueryDataTable users = drill.Tables[0].Single(t => t.Columns[0].ColumnName == "User");
			Assert.Equal(new object[] { "bob", 2L }, new[] { users.Rows.Cast<System.Data.DataRow>().Single()[0].ToString(), users.Rows[0]["Hits"] });
		}

		/// <summary>
		/// The summary module's export of an ad hoc analysis (root selected, so every view) to CSV
		/// and loose HTML: both hold the top sites.
		/// </summary>
		[Fact]
		public void ExportOfAnAnalysisWritesCsvAndHtml()
		{
			AdhocAnalysisTask task = RunAdhocAnalysis();

			// The finished analysis lands in the summary module's tree, its root selected; then what
			// Export() does once the export dialog closes with CSV and loose HTML ticked.
			SyviNia.Analyzer.Analyzer.CreateModules();
			SummaryModule module = SyviNia.Analyzer.Analyzer.summaryModule;
			SummaryModuleForm form = (SummaryModuleForm)module.GetModuleForm();
			typeof(SummaryModuleForm).GetMethod("TaskManager_TaskFinish", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(form, new object[] { null, new TaskEventArgs(task) });
			string reports = SyviNia.Analyzer.Analyzer.Paths["Reports"];
			Document document = ReportGenerationSettings.CreateDocument(reports, "Proxy", ReportFormat.CSV | ReportFormat.LooseHtml, false, DateTime.Now);
			SyviNia.Analyzer.Analyzer.MakeCoverPage(document, TemplateType.Static, SyviNia.Analyzer.Analyzer.Storages.GetByGuid(module.ActiveLevel.Root.Storages), "Proxy", null, null);
			form.ExportAll(document);
			document.Close();

			string[] csv = File.ReadAllLines(Path.Combine(reports, "Proxy.csv"));
			int header = Array.IndexOf(csv, "#,\"Site Name\",Duration,Hits,Size");
			Assert.True(header > 0, string.Join("\n", csv));
			Assert.Equal(new[] { "1,www.example.com,1540000,2,3921", "2,www.blocked.example,120000,1,1500" }, csv.Skip(header + 1).Take(2));
			Assert.True(File.Exists(Path.Combine(reports, "Proxy.html")));
			string html = string.Concat(Directory.GetFiles(Path.Combine(reports, "Proxy_files"), "page*.html").Select(File.ReadAllText));
			Assert.Contains("www.example.com", html);
			Assert.Contains("www.blocked.example", html);
		}

		/// <summary>
		/// The new-analysis wizard opened with a template remembered from the last run, two
		/// templates offered for the storage's schema: the remembered one is chosen.
		/// </summary>
		[Fact]
		public void NewAnalysisWizardChoosesTheLastTemplate()
		{
			CreateStorageTask create;
			Storage storage = CreateFromFolder(out create);
			SyviNia.Analyzer.Analyzer.Storages.Add(storage);
			ReportTaskTests.UsersTemplate();
			AnalysisTemplate last = ReportTaskTests.UsersTemplate();
			SyviNia.Analyzer.Analyzer.Options.SetString("AnalysisLastTemplate", last.ID.Family);
			using (CreateAnalysisWizalog wizard = new CreateAnalysisWizalog(storage))
			{
				wizard.Show();
				System.Windows.Forms.ComboBox templates = (System.Windows.Forms.ComboBox)typeof(CreateAnalysisWizalog)
					.GetField("templateBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wizard);
				Assert.Equal(last.ID.Family, ((TemplateID)templates.SelectedItem).Family);
			}
		}

		/// <summary>
		/// The summary module's Aliases group, its window shown: choosing a string alias bound to the
		/// User summary shows the users by their alias names, with no error.
		/// </summary>
		[Fact]
		public void ChoosingAnAliasShowsTheAliasNames()
		{
			AdhocAnalysisTask task = RunAdhocAnalysis();
			SyviNia.Analyzer.Analyzer.Aliases = new Aliases();
			StringAlias staff = new StringAlias("Staff", null, "", new StringAliasEntry[] { new StringAliasEntry("Bob Jones", "bob") });
			staff.Bindings.Add(new AliasBinding("User"));
			SyviNia.Analyzer.Analyzer.Aliases.Add(staff);
			SyviNia.Analyzer.Analyzer.CreateModules();
			SummaryModule module = SyviNia.Analyzer.Analyzer.summaryModule;
			SyviNia.Analyzer.Analyzer.CreateMainForm().Show();
			SyviNia.Analyzer.Analyzer.MainForm.ActiveModule = module;
			SummaryModuleForm form = (SummaryModuleForm)module.GetModuleForm();
			typeof(SummaryModuleForm).GetMethod("TaskManager_TaskFinish", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(form, new object[] { null, new TaskEventArgs(task) });
			SyviNia.Controls.TreeView tree = Modal.Find<SyviNia.Controls.TreeView>(form, "analysisTree");
			tree.SelectedNode = tree.Nodes[0].FindName("User");

			System.Windows.Forms.RadioButton radio = Modal.Controls(form).OfType<System.Windows.Forms.RadioButton>().Single(r => r.Text == "Staff");
			Assert.Empty(Modal.Answer(() => radio.PerformClick()));
			Assert.Contains("Bob Jones", module.ActiveView.Cast<System.Data.DataRowView>().Select(r => r[0]));
			SyviNia.Analyzer.Analyzer.MainForm.Dispose();
		}

		[Fact]
		public void PurgeBeforeADateRemovesOnlyThatDaysRecords()
		{
			CreateStorageTask create;
			Storage storage = CreateFromFolder(out create);

			StoragePurgeTaskSettings settings = new StoragePurgeTaskSettings();
			settings.Storages = new string[] { storage.Location };
			settings.Mode = StoragePurgeMode.Before;
			settings.End = new DateTime(2024, 3, 4);
			StoragePurgeTask task = new StoragePurgeTask(settings);
			TestStorage.Run(task);
			Assert.True(task.Result == TaskResult.Success, TestStorage.Describe(task));

			Storage purged = Storage.Open(storage.Location);
			Table table = Assert.Single(purged.GetTables(typeof(BaseSchema)));
			Assert.Equal(2, table.Records);
		}
	}
}
