using System;
using System.IO;
using System.Linq;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;
using FilterTests = SyviNia.Tests.Filter.FilterTests;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Alias, organization and settings jobs, run through the Analyzer's tasks as its modules start them.
	/// </summary>
	public class AliasJobTests
	{
		/// <summary>Starts the Analyzer as TestStorage does, with no aliases and an empty organization.</summary>
		internal static string Start()
		{
			AnalyzerApp.Aliases = new Aliases();
			AnalyzerApp.Organization = new Organization();
			return TestStorage.StartAnalyzer();
		}

		/// <summary>
		/// Build Unassigned lists the values of a storage that the alias's entries don't cover: bob is in
		/// the sample log, and only alice is assigned.
		/// </summary>
		[Fact]
		public void BuildUnassignedListsTheValuesNoEntryCovers()
		{
			TestStorage.StartAnalyzer();
			string storage = TestStorage.CreateImported("Squid");
			StringAlias staff = new StringAlias("Staff", null, "", new StringAliasEntry[] { new StringAliasEntry("Staff", "alice") });
			staff.Bindings.Add(new AliasBinding("*", "[User]", "User"));
			AnalyzerApp.Aliases.Add(staff);

			BuildUnassignedTask task = new BuildUnassignedTask(staff, new[] { storage });
			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(task), TestStorage.Describe(task));

			Assert.Contains("bob", task.Unassigned.Cast<string>());
			Assert.DoesNotContain("alice", task.Unassigned.Cast<string>());
		}

		/// <summary>
		/// Troubleshoot Aliases finds a value that two groups of one alias both hold, and names both.
		/// </summary>
		[Fact]
		public void TroubleshootFindsAValueInTwoGroups()
		{
			Start();
			AnalyzerApp.Aliases.Add(new StringAlias("Teams", null, "", new StringAliasEntry[] { new StringAliasEntry("Sales", "ann"), new StringAliasEntry("Support", "ann") }));
			SyviNia.Analyzer.Display.TShootAliasForm form = new SyviNia.Analyzer.Display.TShootAliasForm();

			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new ProblemAliasTask(form)));

			SyviNia.Analyzer.Display.ProblemAlias problem = Assert.Single(form.ProblemList);
			Assert.Equal(SyviNia.Analyzer.AliasProblemType.Exact, problem.ProblemType);
			Assert.Contains("Sales", problem.Description);
			Assert.Contains("Support", problem.Description);

			// The selected alias alone is checked the same way.
			form = new SyviNia.Analyzer.Display.TShootAliasForm();
			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new ProblemSelectedAliasTask(form, AnalyzerApp.Aliases["Teams"])));
			Assert.Equal(SyviNia.Analyzer.AliasProblemType.Exact, Assert.Single(form.ProblemList).ProblemType);
		}

		/// <summary>
		/// Troubleshoot Aliases finds a subnet that lies inside a wider subnet of another group of a
		/// subnet alias, in the whole check and in the selected alias's check.
		/// </summary>
		[Fact]
		public void TroubleshootFindsASubnetInsideAWiderOne()
		{
			Start();
			SubnetAlias sites = new SubnetAlias("Sites");
			sites.Add("Company", "10.0.0.0/8");
			sites.Add("Branch", "10.1.0.0/16");
			AnalyzerApp.Aliases.Add(sites);
			const string overlap = "In Sites, Company contains 10.0.0.0/8 and Branch contains 10.1.0.0/16.";

			SyviNia.Analyzer.Display.TShootAliasForm form = new SyviNia.Analyzer.Display.TShootAliasForm();
			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new ProblemAliasTask(form)));
			Assert.Equal(overlap, Assert.Single(form.ProblemList).Description);

			form = new SyviNia.Analyzer.Display.TShootAliasForm();
			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new ProblemSelectedAliasTask(form, sites)));
			Assert.Equal(overlap, Assert.Single(form.ProblemList).Description);
		}

		/// <summary>
		/// The CSV import action's dialog keeps the alias, file and overwrite choice the user makes; the
		/// action then imports with them. An empty file box is refused with the dialog's message.
		/// </summary>
		[Fact]
		public void CsvImportDialogConfiguresTheAction()
		{
			string root = Start();
			AnalyzerApp.Aliases.Add(new StringAlias("Departments"));
			string csv = Path.Combine(root, "departments.csv");
			File.WriteAllLines(csv, new[] { "Staff,alice" });
			ImportAliasFromCsvTask task = new ImportAliasFromCsvTask();
			string refusal = null;

			using (SyviNia.Analyzer.Display.ImportAliasesCsvDialog dialog = new SyviNia.Analyzer.Display.ImportAliasesCsvDialog(task.Settings))
			{
				Modal.Answer(() => Assert.True(dialog.Execute()), Modal.Refused("csvFileBox", "", csv, text => refusal = text));
			}

			Assert.Contains("You can select a file to import.", refusal);
			Assert.Equal("Departments", task.Settings.Alias);
			Assert.Equal(csv, task.Settings.CsvFile);
			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(task));
			Assert.Equal("Staff", new AliasResolver(AnalyzerApp.Aliases).Resolve("Departments", "alice"));
		}

		[Fact]
		public void CsvImportFillsAnAliasThatResolvesInAFilter()
		{
			string root = Start();
			try
			{
				AnalyzerApp.Aliases.Add(new StringAlias("Departments"));
				string csv = Path.Combine(root, "departments.csv");
				File.WriteAllLines(csv, new[] { "Staff,alice,bob", "\"Web, public\",www.example.com," });

				ImportAliasFromCsvTask task = new ImportAliasFromCsvTask();
				task.Settings.Alias = "Departments";
				task.Settings.CsvFile = csv;
				Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(task));

				FilterUtils.Resolver = new AliasResolver(AnalyzerApp.Aliases);
				Type filter = FilterCompiler.Compile("Alias(\"Departments\", [User]) = \"Staff\"", typeof(FilterTests.Record));
				Assert.Equal(true, ((Function)Activator.CreateInstance(filter)).Execute(new FilterTests.Record(), null));
				Assert.Equal("Web, public", FilterUtils.Alias("Departments", "www.example.com"));

				// A file with no rows is refused with the module's message, and the alias is kept.
				File.WriteAllText(csv, "");
				task = new ImportAliasFromCsvTask();
				task.Settings.Alias = "Departments";
				task.Settings.CsvFile = csv;
				task.Settings.Overwrite = false;
				AnalyzerApp.TaskManager.RunUnthreaded(task);
				Assert.Contains(task.Synopsis.Entries.Cast<SynopsisEntry>(), m => m.Text.Contains("departments.csv") && m.Text.Contains("not valid"));
				Assert.Equal("Staff", FilterUtils.Alias("Departments", "bob"));
			}
			finally
			{
				FilterUtils.Resolver = null;
				AnalyzerApp.TaskManager.Close();
			}
		}

		[Fact]
		public void OrganizationCsvImportBecomesGroupAliases()
		{
			Start();
			try
			{
				ImportOrganizationCSVTask task = new ImportOrganizationCSVTask();
				task.Settings.Filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Common", "Data", "organization.csv");
				Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(task));

				Assert.Equal(3, AnalyzerApp.Organization.Users.Count);
				AliasResolver resolver = new AliasResolver(AnalyzerApp.Aliases);
				Assert.Equal("Bob Jones", resolver.Resolve("Usernames", "bjones"));
				Assert.Equal("North", resolver.Resolve("Department", "bjones"));
				Assert.Equal("Support", resolver.Resolve("Division", "cwhite"));
			}
			finally
			{
				AnalyzerApp.TaskManager.Close();
			}
		}

		[Fact]
		public void SettingsZipRoundTripsTheAliases()
		{
			string root = Start();
			try
			{
				StringAlias alias = new StringAlias("Teams");
				alias.Entries.Add("Blue");
				alias[0].Values.Add("alice");
				AnalyzerApp.Aliases.Add(alias);
				string zip = Path.Combine(root, "settings.zip");
				AnalyzerApp.ExportSettingsZip(zip);

				AnalyzerApp.Aliases.Clear();
				AnalyzerApp.CommitAliases();
				Assert.True(AnalyzerApp.ImportSettingsZip(zip));
				Assert.Equal("Blue", new AliasResolver(AnalyzerApp.Aliases).Resolve("Teams", "alice"));

				// A zip without settings files is refused.
				string empty = Path.Combine(root, "empty.zip");
				new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(empty, Path.Combine(root, "data"), false, @"\.none$");
				Assert.False(AnalyzerApp.ImportSettingsZip(empty));
			}
			finally
			{
				AnalyzerApp.TaskManager.Close();
			}
		}
	}
}
