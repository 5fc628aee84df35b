using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using SyviNia.Common.Queries;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Common
{
    public class QueryEngineTests
    {
        public class Hit
        {
            public string User { get; set; }
            public long Bytes { get; set; }
        }

        static QueryDataTable Run(QueryDefinition query, List<Hit> hits)
        {
            QueryEngine engine = new QueryEngine(typeof(Hit));
            engine.Queries.Add(query);
            engine.Execute(hits.GetEnumerator());
            QueryDataTable result = engine.GetResults()[0];
            engine.Close();
            return result;
        }

        [Fact]
        public void GroupsFilteredRecordsAndSumsThem()
        {
            List<Hit> hits = new List<Hit>
            {
                new Hit { User = "alice", Bytes = 100 },
                new Hit { User = "bob", Bytes = 50 },
                new Hit { User = "Alice", Bytes = 200 },
                new Hit { User = "carol", Bytes = 0 },
            };

            QueryDefinition query = new QueryDefinition(typeof(Hit), new[]
            {
                new Column("[User]", "User", Aggregate.None),
                new Column("[Bytes]", "Bytes", Aggregate.Sum),
                new Column(Column.All, "Hits", Aggregate.Count),
            });
            query.Filter = "[Bytes] > 0";

            QueryDataTable result = Run(query, hits);

            Assert.Equal(2, result.Rows.Count);
            DataRow alice = result.Select("User = 'alice'")[0];
            Assert.Equal(300L, alice["Bytes"]);
            Assert.Equal(2L, alice["Hits"]);
            Assert.Equal(50L, result.Select("User = 'bob'")[0]["Bytes"]);
        }

        [Fact]
        public void StripKeyMergesRowsThatDifferOnlyInAStringKey()
        {
            List<Hit> hits = new List<Hit>
            {
                new Hit { User = "alice", Bytes = 100 },
                new Hit { User = "bob", Bytes = 100 },
                new Hit { User = "carol", Bytes = 50 },
            };

            QueryDefinition query = new QueryDefinition(typeof(Hit), new[]
            {
                new Column("[Bytes]", "Bytes", Aggregate.None),
                new Column("[User]", "User", Aggregate.None),
                new Column(Column.All, "Hits", Aggregate.Count),
            });

            QueryDataTable result = Run(query, hits);

            QueryDataTable stripped = QuerySupport.StripKey(result, 1);

            Assert.Equal(2, stripped.Rows.Count);
            Assert.Equal(2L, stripped.Select("Bytes = 100")[0]["Hits"]);
            Assert.Equal(1L, stripped.Select("Bytes = 50")[0]["Hits"]);
        }

        [Fact]
        public void TableWithoutDefinitionWritesAndReadsBack()
        {
            // A trend report keeps an empty QueryDataTable() for an element without rows.
            QueryDataTable table = new QueryDataTable();
            table.Columns.Add("Bytes", typeof(long));
            table.Rows.Add(5L);

            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                XmlSupport.WriteTable(writer, table);
            }
            QueryDataTable read = (QueryDataTable)XmlSupport.ReadTable(XmlReader.Create(new StringReader(xml.ToString())));

            Assert.Null(read.Definition);
            Assert.Equal(5L, read.Rows[0]["Bytes"]);
        }
    }
}
