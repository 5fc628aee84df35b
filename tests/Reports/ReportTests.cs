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
					importer.Write(new WebHit { DateTime = new DateTime(2020, 1, (int)row[0], 10, 0, 0), Host = (string)row[1], User = (string)row[2], Bytes = (long)row[3] });
				}
			}
			storage.Commit();
			return storage;
		}

		private static QueryDataTable Result(Analysis analysis, AnalysisTemplateTreeNode node, FieldValues key)
		{
			ResultNodeHash hash = analysis.GetNodeCollection(node);
			return ((AnalysisNode)hash.Table[key]).Element.DataTable;
		}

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
		public void AnalysisTemplateGivesTopSitesAndTheirUsers()
		{
			Storage storage = CreateFilled();
			AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, null);
			AnalysisTemplateTreeNode sites = Node(root, "Site", "[Host]");
			AnalysisTemplateTreeNode users = Node(sites, "User", "[User]");
			AnalysisTemplate template = new AnalysisTemplate("Top sites", new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(WebHit));

			Analysis analysis = (Analysis)new AnalysisSchedule("s", template, folder, "out", false, new[] { storage }).Execute();

			QueryDataTable top = Result(analysis, sites, new FieldValues(new FieldValues("special_case")));
			Assert.Equal(new object[] { "b.com", 250L, 2L, "a.com", 135L, 3L, "c.com", 10L, 1L }, Flatten(top));
			QueryDataTable aUsers = Result(analysis, users, new FieldValues(new FieldValues("a.com")));
			Assert.Equal(new object[] { "alice", 105L, 2L, "bob", 30L, 1L }, Flatten(aUsers));
		}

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
