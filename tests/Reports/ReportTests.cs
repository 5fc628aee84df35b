using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports;
using Xunit;

namespace SyviNia.Tests.Reports
{
	public class WebHit
	{
		public DateTime DateTime { get; set; }
		public string Host { get; set; }
		public string User { get; set; }
		public long Bytes { get; set; }
	}

	public class ReportTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// Hits over three days: a.com 100+30+5, b.com 50+200, c.com 10.
		/// </summary>
		private Storage CreateFilled()
		{
			// Each row is day of January, host, user and bytes.
			object[][] rows =
			{
				new object[] { 1, "a.com", "alice", 100L },
				new object[] { 1, "b.com", "bob", 50L },
				new object[] { 1, "a.com", "bob", 30L },
				new object[] { 2, "b.com", "alice", 200L },
				new object[] { 2, "c.com", "alice", 10L },
				new object[] { 3, "a.com", "alice", 5L },
			};
			Storage storage = Storage.Create(folder);
			storage.CreateTable(typeof(WebHit));
			using (StorageImporter importer = storage.GetImporter())
			{
				foreach (object[] row in rows)
				{
					// Every hit is at 10:00, so only the day differs between rows.
					importer.Write(new WebHit { DateTime = new DateTime(2020, 1, (int)row[0], 10, 0, 0), Host = (string)row[1], User = (string)row[2], Bytes = (long)row[3] });
				}
			}
			storage.Commit();
			return storage;
		}

		/// <summary>
		/// Looks up the result of one template node by its key path and returns that node's table.
		/// </summary>
		private static QueryDataTable Result(Analysis analysis, AnalysisTemplateTreeNode node, FieldValues key)
		{
			ResultNodeHash hash = analysis.GetNodeCollection(node);
			return ((AnalysisNode)hash.Table[key]).Element.DataTable;
		}

		/// <summary>
		/// Each level groups by key, sums Bytes and counts hits, largest Bytes first. So b.com
		/// (250) comes before a.com (135) although a.com has more hits.
		/// </summary>
		private static AnalysisTemplateTreeNode Node(AnalysisTemplateTreeNode parent, string name, string key)
		{
			QueryDefinition query = new QueryDefinition(typeof(WebHit), new[]
			{
				new Column(key, name, Aggregate.None),
				new Column("[Bytes]", "Bytes", Aggregate.Sum),
				new Column(Column.All, "Hits", Aggregate.Count),
			});
			query.Order = new QueryOrder("Bytes", QueryOrderDirection.Descending);
			return new AnalysisTemplateTreeNode(parent, name, query, new FilterDefinition());
		}

		[Fact]
		public void AnalysisTemplateGivesTopSitesTheirUsersAndTheirDays()
		{
			Storage storage = CreateFilled();
			AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, null);
			AnalysisTemplateTreeNode sites = Node(root, "Site", "[Host]");
			AnalysisTemplateTreeNode users = Node(sites, "User", "[User]");
			AnalysisTemplateTreeNode days = Node(users, "Day", "[DateTime.Day]");
			AnalysisTemplate template = new AnalysisTemplate("Top sites", new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(WebHit));

			Analysis analysis = (Analysis)new AnalysisSchedule("s", template, folder, "out", false, new[] { storage }).Execute("", "");

			// The top level is keyed by the special_case value. Lower levels are keyed by one
			// FieldValues per ancestor group, as in the a.com and alice lookups below.
			QueryDataTable top = Result(analysis, sites, new FieldValues(new FieldValues("special_case")));
			// Each row is host, byte sum and hit count: b.com 50+200=250 from 2 hits, a.com
			// 100+30+5=135 from 3, c.com 10 from 1.
			Assert.Equal(new object[] { "b.com", 250L, 2L, "a.com", 135L, 3L, "c.com", 10L, 1L }, Flatten(top));
			QueryDataTable aUsers = Result(analysis, users, new FieldValues(new FieldValues("a.com")));
			// Within a.com: alice 100+5=105 over 2 hits, bob 30 over 1.
			Assert.Equal(new object[] { "alice", 105L, 2L, "bob", 30L, 1L }, Flatten(aUsers));
			QueryDataTable aAliceDays = Result(analysis, days, new FieldValues(new FieldValues("a.com"), new FieldValues("alice")));
			// a.com hits by alice fall on day 1 (100) and day 3 (5), so day 2 has no row.
			Assert.Equal(new object[] { 1L, 100L, 1L, 3L, 5L, 1L }, Flatten(aAliceDays));
		}

		[Fact]
		public void ScheduleRunWithoutFiltersGivesANewAnalysisEachTime()
		{
			Storage storage = CreateFilled();
			AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, null);
			AnalysisTemplateTreeNode sites = Node(root, "Site", "[Host]");
			AnalysisTemplateTreeNode users = Node(sites, "User", "[User]");
			AnalysisSchedule deep = new AnalysisSchedule("s", new AnalysisTemplate("Sites and users", new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(WebHit)), folder, "out", false, new[] { storage });
			AnalysisTemplateTreeNode flatRoot = new AnalysisTemplateTreeNode(null, "root", null, null);
			AnalysisTemplateTreeNode flatSites = Node(flatRoot, "Site", "[Host]");
			AnalysisSchedule flat = new AnalysisSchedule("f", new AnalysisTemplate("Sites", new Tree(flatRoot, typeof(AnalysisTemplateTreeNode)), typeof(WebHit)), folder, "out", false, new[] { storage });
			FieldValues top = new FieldValues(new FieldValues("special_case"));

			Analysis first = (Analysis)flat.Execute();
			Analysis second = (Analysis)flat.Execute();
			// The deeper schedule runs on the same storage after the flat runs, so its user totals
			// show the earlier runs left the data intact.
			Analysis byUser = (Analysis)deep.Execute();

			// Each run builds a fresh Analysis, and the second run still gives the full per-site
			// totals.
			Assert.NotSame(first, second);
			Assert.Equal(new object[] { "b.com", 250L, 2L, "a.com", 135L, 3L, "c.com", 10L, 1L }, Flatten(Result(second, flatSites, top)));
			Assert.Equal(new object[] { "alice", 105L, 2L, "bob", 30L, 1L }, Flatten(Result(byUser, users, new FieldValues(new FieldValues("a.com")))));
		}

		[Fact]
		public void TrendReportCountsEachHostPerDay()
		{
			Storage storage = CreateFilled();
			TrendReportTemplate template = new TrendReportTemplate("Daily", typeof(WebHit));
			TrendReportTemplateElement element = new TrendReportTemplateElement(typeof(WebHit))
			{
				SeriesIDColumnField = "[Host]",
				SeriesIDColumnDisplay = "Site",
				TimeColumnField = "[DateTime]",
				TimeUnit = TrendTimeUnit.Day,
			};
			element.AggregateCols.Add(new AggregateCol("Bytes", "[Bytes]", true, false, Aggregate.Sum));
			template.Elements.Add(element);
			// The schedule is given only the template ID, so the template is registered globally
			// before the schedule runs.
			GlobalObject.AddTrendReportTemplate(template);

			TrendReport report = (TrendReport)new TrendReportSchedule("t", template.ID, folder, "out", false, new[] { storage }).Execute("", "");

			QueryDataTable table = report.Elements[report][0].Table;
			// Sorting by Site, then Time, makes the comparison independent of the order the report
			// emits rows in.
			DataView view = new DataView(table, null, "Site, Time", DataViewRowState.CurrentRows);
			// Time holds whole days counted from DateTime.MinValue. For a.com, day1 sums
			// 100+30=130 and day1+2 holds 5.
			long day1 = (long)(new DateTime(2020, 1, 1) - DateTime.MinValue).TotalDays;
			object[] expected =
			{
				"a.com", day1, 130L, "a.com", day1 + 2, 5L,
				"b.com", day1, 50L, "b.com", day1 + 1, 200L,
				"c.com", day1 + 1, 10L,
			};
			Assert.Equal(expected, Flatten(view.ToTable()));
			Assert.Equal("Week", TrendReportTemplate.GetTimeUnitDisplay(TrendTimeUnit.Week));
		}

		[Fact]
		public void SummaryMergesTwoAnalysesWithSumMinAndMax()
		{
			Analyses inputs = new Analyses();
			MergeInputTemplateElements elements = new MergeInputTemplateElements();
			StringCollection names = new StringCollection();
			names.AddRange(new[] { "Site", "Bytes", "Smallest", "Largest" });
			// The second storage lives in a sibling folder that Dispose does not remove, so the
			// finally block deletes it.
			Storage[] storages = { CreateFilled(), Storage.Create(folder + "-2") };
			try
			{
				using (StorageImporter importer = storages[1].GetImporter())
				{
					// The second storage adds a.com hits of 1 and 999 bytes and one b.com hit of
					// 20.
					foreach (long bytes in new[] { 1L, 999L })
						importer.Write(new WebHit { DateTime = new DateTime(2020, 2, 1), Host = "a.com", User = "carol", Bytes = bytes });
					importer.Write(new WebHit { DateTime = new DateTime(2020, 2, 1), Host = "b.com", User = "carol", Bytes = 20 });
				}
				storages[1].Commit();
				foreach (Storage storage in storages)
				{
					AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, null);
					AnalysisTemplateTreeNode sites = new AnalysisTemplateTreeNode(root, "Site", new QueryDefinition(typeof(WebHit), new[]
					{
						new Column("[Host]", "Site", Aggregate.None),
						new Column("[Bytes]", "Bytes", Aggregate.Sum),
						new Column("[Bytes]", "Smallest", Aggregate.Min),
						new Column("[Bytes]", "Largest", Aggregate.Max),
					}), new FilterDefinition());
					AnalysisTemplate template = new AnalysisTemplate("Sites", new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(WebHit));
					inputs.Add((Analysis)new AnalysisSchedule("s", template, folder, "out", false, new[] { storage }).Execute("", ""));
					elements.Add(new MergeInputTemplateElement(template, sites, names));
				}
			}
			finally
			{
				Directory.Delete(folder + "-2", true);
			}

			MergeColumns columns = new MergeColumns();
			columns.Add(new MergeColumn(typeof(string), MergeType.ValueMerge, "Site"));
			columns.Add(new MergeColumn(typeof(long), MergeType.AggregateMerge, Aggregate.Sum, "Bytes"));
			columns.Add(new MergeColumn(typeof(long), MergeType.AggregateMerge, Aggregate.Min, "Smallest"));
			columns.Add(new MergeColumn(typeof(long), MergeType.AggregateMerge, Aggregate.Max, "Largest"));
			SummaryReportTemplateTreeNode summaryRoot = new SummaryReportTemplateTreeNode(null, "root", null, null, null);
			SummaryReportTemplateTreeNode merged = new SummaryReportTemplateTreeNode(summaryRoot, "Sites", null, new MergeDefinition(columns), elements);
			SummaryReportTemplate summary = new SummaryReportTemplate("Both", new Tree(summaryRoot, typeof(SummaryReportTemplateTreeNode)));
			GlobalObject.AddSummaryReportTemplate(summary);

			SummaryReport report = (SummaryReport)new SummaryReportSchedule("m", summary.ID, folder, "out", false, inputs).Execute();

			// Same key shape as the top-level analysis lookups, built from explicit object arrays.
			FieldValues key = new FieldValues(new object[] { new FieldValues(new object[] { "special_case" }) });
			SummaryReportMergedNode node = (SummaryReportMergedNode)((SummaryReportNodeHashedCollection)report.Table[merged]).Table[key];
			DataView view = new DataView(node.Element.DataTable, null, "Site", DataViewRowState.CurrentRows);
			// Sums add across both analyses and Min/Max take the extreme of both. a.com:
			// 135+1+999=1135, min 1, max 999. b.com: 250+20=270, min 20, max 200. c.com appears
			// only in the first.
			object[] expected =
			{
				"a.com", 1135L, 1L, 999L,
				"b.com", 270L, 20L, 200L,
				"c.com", 10L, 10L, 10L,
			};
			Assert.Equal(expected, Flatten(view.ToTable()));
		}

		[Fact]
		public void TemplatesKeepTheirTreeThroughXml()
		{
			AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, null);
			AnalysisTemplateTreeNode sites = Node(root, "Site", "[Host]");
			sites.HitFilter = new FilterDefinition("[Bytes] > 10");
			Node(sites, "User", "[User]");
			Node(root, "Day", "[DateTime.Date]");
			TemplateCollection templates = new TemplateCollection();
			templates.analysisTemplates.Add(new AnalysisTemplate("Top sites", new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(WebHit)));
			TrendReportTemplate trend = new TrendReportTemplate("Weekly", typeof(WebHit));
			trend.Elements.Add(new TrendReportTemplateElement(typeof(WebHit)) { Name = "Hosts", SeriesIDColumnField = "[Host]", TimeColumnField = "[DateTime]", TimeUnit = TrendTimeUnit.Week });
			templates.trendReportTemplates.Add(trend);

			StringBuilder xml = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(xml))
			{
				templates.Write(writer);
			}
			TemplateCollection read;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
			{
				// XmlWriter.Create writes an XML declaration by default; MoveToContent puts the
				// reader on the root element before the collection reads it.
				reader.MoveToContent();
				read = new TemplateCollection(reader);
			}

			AnalysisTemplate analysis = read.analysisTemplates[0];
			Assert.Equal(typeof(WebHit), analysis.Schema);
			Assert.True(analysis.ID.Matches(templates.analysisTemplates[0].ID));
			// Names come out depth-first: User under Site is visited before Day, the root's second
			// child.
			Assert.Equal(new[] { "root", "Site", "User", "Day" }, Names(analysis.Root));
			AnalysisTemplateTreeNode readSites = (AnalysisTemplateTreeNode)analysis.Root.Children[0];
			Assert.Equal("[Bytes] > 10", readSites.HitFilter.GetExpression());
			Assert.Equal("[Host]", readSites.QueryDef.Columns[0].Expression);
			Assert.Equal(Aggregate.Sum, readSites.QueryDef.Columns[1].Aggregate);
			Assert.Equal(QueryOrderDirection.Descending, readSites.QueryDef.Order.OrderDirection);
			Assert.Equal(sites.ID, readSites.ID);
			TrendReportTemplateElement element = read.trendReportTemplates[0].Elements[0];
			Assert.Equal(new object[] { "Hosts", "[Host]", TrendTimeUnit.Week }, new object[] { element.Name, element.SeriesIDColumnField, element.TimeUnit });
		}

		private static string[] Names(TreeNode node)
		{
			ArrayList names = new ArrayList();
			node.DepthFirst(n => { names.Add(((ReportTemplateTreeNode)n).Name); return true; });
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// Concatenates the rows' ItemArrays in row order, so an expected array lists each row's
		/// columns one row after another.
		/// </summary>
		private static object[] Flatten(DataTable table)
		{
			ArrayList values = new ArrayList();
			foreach (DataRow row in table.Rows)
			{
				values.AddRange(row.ItemArray);
			}
			return values.ToArray();
		}
	}
}
