using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using Xunit;

namespace SyviNia.Tests.Database
{
	public class TestHit
	{
		public DateTime DateTime { get; set; }
		[Normalised]
		public string Host { get; set; }
		public long Bytes { get; set; }
		public IPAddress Client { get; set; }
		public WebAddress Url { get; set; }
	}

	public class TestNote
	{
		public string Name;
		public int Value;
	}

	public class StorageTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			if (File.Exists(folder + ".zip"))
			{
				File.Delete(folder + ".zip");
			}
		}

		/// <summary>
		/// Six hits over three days, hosts h0/h1 alternating, Bytes 0..5, partitioned by date.
		/// </summary>
		private Storage CreateFilled()
		{
			Storage storage = Storage.Create(folder);
			Table table = storage.CreateTable(typeof(TestHit));
			table.Partition = new string[] { "[DateTime.Date]" };
			using (StorageImporter importer = storage.GetImporter())
			{
				for (int i = 0; i < 6; i++)
				{
					importer.Write(new TestHit
					{
						DateTime = new DateTime(2020, 1, 1 + i % 3, 10, 0, 0),
						Host = "h" + (i % 2),
						Bytes = i,
						Client = IPAddress.Parse("10.0.0." + i),
						Url = WebAddress.Parse("http://h" + i + ".example:90" + i + "/p?q=" + i)
					});
				}
			}
			storage.Commit();
			return storage;
		}

		private static List<TestHit> ReadAll(Storage storage, string filter)
		{
			List<TestHit> hits = new List<TestHit>();
			using (TableReader reader = storage.GetReader(storage.GetTable(typeof(TestHit)), filter))
			{
				TestHit hit;
				while ((hit = (TestHit)reader.Read()) != null)
				{
					hits.Add(new TestHit { DateTime = hit.DateTime, Host = hit.Host, Bytes = hit.Bytes, Client = hit.Client, Url = hit.Url });
				}
			}
			return hits;
		}

		[Fact]
		public void ImportedRecordsReadBackAfterReopenWithAndWithoutFilter()
		{
			CreateFilled();

			Assert.True(Storage.IsStorage(folder));
			Storage storage = Storage.Open(folder);
			Assert.Equal(6, storage.GetTable(typeof(TestHit)).Records);

			List<TestHit> all = ReadAll(storage, null);
			Assert.Equal(6, all.Count);
			foreach (TestHit hit in all)
			{
				Assert.Equal("h" + (hit.Bytes % 2), hit.Host);
				Assert.Equal("10.0.0." + hit.Bytes, hit.Client.ToString());
				Assert.Equal("http://h" + hit.Bytes + ".example:90" + hit.Bytes + "/p?q=" + hit.Bytes, hit.Url.ToString());
				Assert.Equal(new DateTime(2020, 1, 1 + (int)hit.Bytes % 3, 10, 0, 0), hit.DateTime);
			}

			List<TestHit> filtered = ReadAll(storage, "[Host] = \"h1\"");
			Assert.Equal(new long[] { 1, 3, 5 }, filtered.ConvertAll(h => h.Bytes).ToArray().OrderBy());
		}

		[Fact]
		public void LoaderSchemaRecordReadsBack()
		{
			Storage storage = Storage.Create(folder);
			using (StorageImporter importer = storage.GetImporter())
			{
				importer.Write(new ArkoonWELFSchema
				{
					DateTime = new DateTime(2021, 5, 6, 7, 8, 9),
					User = "alice",
					Site = WebAddress.Parse("http://www.example.com:8080/a/b?c=d"),
					SourceAddress = IPAddress.Parse("192.168.0.9"),
					DestinationString = "proxy",
					ResultCode = 404,
					Size = 1234
				});
			}
			storage.Commit();

			Storage reopened = Storage.Open(folder);
			using (TableReader reader = reopened.GetReader(typeof(ArkoonWELFSchema)))
			{
				ArkoonWELFSchema hit = (ArkoonWELFSchema)reader.Read();
				Assert.Equal(new DateTime(2021, 5, 6, 7, 8, 9), hit.DateTime);
				Assert.Equal("alice", hit.User);
				Assert.Equal("http://www.example.com:8080/a/b?c=d", hit.Site.ToString());
				Assert.Equal("192.168.0.9", hit.Source);
				Assert.Equal("proxy", hit.Destination);
				Assert.Equal(404, hit.ResultCode);
				Assert.Equal(1234, hit.Size);
				Assert.Null(reader.Read());
			}
		}

		[Fact]
		public void RecordsArePartitionedByDate()
		{
			CreateFilled();
			Storage storage = Storage.Open(folder);

			DataGroup[] groups = storage.GetDataGroups(storage.GetTable(typeof(TestHit)));
			Assert.Equal(3, groups.Length);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(new DateTime(2020, 1, 1 + i), groups[i].Partition[0]);
				Assert.Equal(2, groups[i].Records);
			}
		}

		[Fact]
		public void CollectionWriteCountsRecordsPerDataGroup()
		{
			Storage storage = Storage.Create(folder);
			Table table = storage.CreateTable(typeof(TestHit));
			table.Partition = new string[] { "[DateTime.Date]" };
			List<TestHit> hits = new List<TestHit>();
			for (int i = 0; i < 6; i++)
			{
				hits.Add(new TestHit { DateTime = new DateTime(2020, 1, 1 + i % 3), Host = "h", Bytes = i, Client = IPAddress.Parse("10.0.0.1"), Url = WebAddress.Parse("http://h.example/") });
			}
			using (TableWriter writer = storage.GetWriter(table))
			{
				writer.Write(hits);
			}
			storage.Commit();

			Storage reopened = Storage.Open(folder);
			Assert.Equal(6, reopened.GetTable(typeof(TestHit)).Records);
			Assert.All(reopened.GetDataGroups(reopened.GetTable(typeof(TestHit))), group => Assert.Equal(2, group.Records));
		}

		[Fact]
		public void RewriteKeepsUpdatesAndDeletes()
		{
			Storage storage = Storage.Create(folder);
			foreach (string name in new[] { "keep", "update", "delete", "continue" })
			{
				storage.Write(new TestNote { Name = name, Value = 1 });
			}

			new TableRewriter(storage, storage.GetTable(typeof(TestNote))).Execute(
				delegate(object userData, object existing, ref RewriteAction action, ref object newRecord)
				{
					switch (((TestNote)existing).Name)
					{
						case "update":
							action = RewriteAction.Update;
							newRecord = new TestNote { Name = "updated", Value = 2 };
							break;
						case "delete":
							action = RewriteAction.Delete;
							break;
						case "continue":
							action = RewriteAction.Continue;
							break;
					}
				});

			Storage reopened = Storage.Open(folder);
			List<string> notes = new List<string>();
			foreach (TestNote note in reopened.GetReader(typeof(TestNote)))
			{
				notes.Add(note.Name + note.Value);
			}
			Assert.Equal(new[] { "keep1", "updated2", "continue1" }, notes.ToArray());
			Assert.Equal(3, reopened.GetTable(typeof(TestNote)).Records);
		}

		[Fact]
		public void BlobRewriterHandsEachRecordsBlobToTheCallback()
		{
			Storage storage = Storage.Create(folder);
			Table table = storage.CreateTable(typeof(TestNote), true);
			using (TableWriter writer = storage.GetWriter(table))
			{
				PropertyBag blob = new PropertyBag();
				blob.SetString("tag", "first");
				writer.Write(new TestNote { Name = "a" }, blob);
			}

			string seen = null;
			new BlobRewriter(storage, table).Execute(delegate(object userData, object item, PropertyBag blob)
			{
				seen = blob == null ? null : blob.GetString("tag");
				return blob;
			});
			Assert.Equal("first", seen);
		}

		[Fact]
		public void ZippedCopyOpensReadOnly()
		{
			CreateFilled();
			new FastZip().CreateZip(folder + ".zip", folder, false, null);

			Assert.True(Storage.IsStorage(folder + ".zip"));
			Storage zipped = Storage.Open(folder + ".zip");
			Assert.True(zipped.ReadOnly);
			Assert.Equal(6, ReadAll(zipped, null).Count);
			Assert.Throws<StorageReadOnlyException>(() => zipped.GetImporter());
		}

		[Fact]
		public void LockFileRefusesASecondImporter()
		{
			Storage storage = Storage.Create(folder);
			StorageImporter first = storage.GetImporter();

			Assert.Throws<StorageException>(() => Storage.Open(folder).GetImporter());
			Assert.Equal(Environment.MachineName, Storage.LockInfo.Read(storage.LockPath)["Computer"]);

			first.Close();
			storage.GetImporter().Close();
		}

		[Fact]
		public void SeveralThreadsReadOneStorage()
		{
			CreateFilled();
			Storage storage = Storage.Open(folder);

			int[] counts = new int[6];
			Thread[] threads = new Thread[counts.Length];
			for (int i = 0; i < threads.Length; i++)
			{
				int index = i;
				threads[i] = new Thread(delegate()
				{
					for (int pass = 0; pass < 10; pass++)
					{
						counts[index] += ReadAll(storage, null).FindAll(h => h.Host == "h" + (h.Bytes % 2)).Count;
					}
				});
				threads[i].Start();
			}
			foreach (Thread thread in threads)
			{
				thread.Join();
			}
			Assert.All(counts, count => Assert.Equal(60, count));
		}

		[Fact]
		public void SeveralThreadsWriteOneTableIntoNewPartitions()
		{
			Storage storage = Storage.Create(folder);
			Table table = storage.CreateTable(typeof(TestHit));
			table.Partition = new string[] { "[DateTime.Date]" };
			Exception[] errors = new Exception[8];
			using (TableWriter writer = storage.GetWriter(table))
			{
				Thread[] threads = new Thread[errors.Length];
				for (int i = 0; i < threads.Length; i++)
				{
					int index = i;
					threads[i] = new Thread(delegate()
					{
						try
						{
							// Every thread writes the same days in the same order, so they meet
							// on each new partition.
							for (int day = 0; day < 20; day++)
							{
								writer.Write(new TestHit
								{
									DateTime = new DateTime(2020, 1, 1).AddDays(day),
									Host = "h",
									Bytes = index,
									Client = IPAddress.Parse("10.0.0.1"),
									Url = WebAddress.Parse("http://h.example/")
								});
							}
						}
						catch (Exception e)
						{
							errors[index] = e;
						}
					});
					threads[i].Start();
				}
				foreach (Thread thread in threads)
				{
					thread.Join();
				}
			}
			storage.Commit();

			Assert.All(errors, error => Assert.Null(error));
			Assert.Equal(160, ReadAll(Storage.Open(folder), null).Count);
		}

		[Fact]
		public void StreamOfAnotherVersionIsRefusedWithBothVersionsNamed()
		{
			CreateFilled();
			string file = Directory.GetFiles(folder, "TestHit.*.fixed")[0];
			using (FileStream stream = new FileStream(file, FileMode.Open))
			{
				stream.Position = 4;
				stream.WriteByte(2);
			}

			StorageVersionException error = Assert.Throws<StorageVersionException>(() => ReadAll(Storage.Open(folder), null));
			Assert.Contains("file: 2 required version: 1", error.Message);
		}
	}

	internal static class LongArrayExtensions
	{
		public static long[] OrderBy(this long[] values)
		{
			Array.Sort(values);
			return values;
		}
	}
}
