using System;
using System.Collections.Generic;
using System.IO;

using SyviNia.Database.Resources;

namespace SyviNia.Database
{
	/// <summary>
	/// A list of distinct strings stored once, so records keep the Int32 index of a value instead
	/// of its text. The values live in the system table "Normalisation" + Name (one NormalisedItem
	/// per value, the index is the record's place); they are loaded on the first Open, and values
	/// added since are appended to the table by Flush. Null is kept as index -1. All members are
	/// safe to call from several threads.
	/// </summary>
	public class NormalisationDomain
	{
		public const string TablePrefix = "Normalisation";

		private Normalisation normalisation;
		private string name;
		private Table table;

		private List<string> values = new List<string>();
		private Dictionary<string, int> index = new Dictionary<string, int>(StringComparer.Ordinal);
		private int persisted;
		private bool loaded;
		private int openCount;
		private readonly object sync = new object();

		public NormalisationDomain(Normalisation normalisation, string name)
		{
			this.normalisation = normalisation;
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Finds the domain's table in the storage, or declares it when the storage has none.
		/// </summary>
		public void Create()
		{
			Storage storage = normalisation.Storage;
			table = storage.GetTable(TablePrefix + name);
			if (table == null)
			{
				table = new Table(TablePrefix + name, typeof(NormalisedItem), false);
				table.System = true;
				storage.AddTable(table);
			}
		}

		public void Open()
		{
			lock (sync)
			{
				openCount++;
				EnsureLoaded();
			}
		}

		/// <summary>
		/// When the last user closes the domain, values added since the last flush are written.
		/// </summary>
		public void Close()
		{
			lock (sync)
			{
				if (openCount > 0)
				{
					openCount--;
				}
				if (openCount == 0)
				{
					Flush();
				}
			}
		}

		public int Normalise(string value)
		{
			if (value == null)
			{
				return -1;
			}
			lock (sync)
			{
				EnsureLoaded();

				int key;
				if (index.TryGetValue(value, out key))
				{
					return key;
				}
				key = values.Count;
				values.Add(value);
				index.Add(value, key);
				return key;
			}
		}

		public string Denormalise(int key)
		{
			if (key == -1)
			{
				return null;
			}
			lock (sync)
			{
				EnsureLoaded();

				if (key < 0 || key >= values.Count)
				{
					throw new NormalisationException(Strings.Localizer.GetFormat("Normalisation.InvalidIndexRequest", name, key), this);
				}
				return values[key];
			}
		}

		/// <summary>
		/// Appends the values added since the last flush to the domain's table.
		/// </summary>
		public void Flush()
		{
			lock (sync)
			{
				Storage storage = normalisation.Storage;
				if (values.Count <= persisted || storage.ReadOnly)
				{
					return;
				}

				DataGroup[] groups = storage.GetDataGroups(table);
				DataGroup group = groups.Length > 0 ? groups[groups.Length - 1] : storage.CreateDataGroup(table, new object[0]);

				int count = values.Count - persisted;
				using (Filer filer = new Filer(storage, table, group, FileAccess.Write, StorageOptions.Original))
				{
					for (int i = persisted; i < values.Count; i++)
					{
						filer.Write(new NormalisedItem(values[i]));
					}
				}
				table.Records += count;
				group.Records += count;
				persisted = values.Count;
			}
		}

		private void EnsureLoaded()
		{
			if (loaded)
			{
				return;
			}
			loaded = true;

			if (table == null)
			{
				Create();
			}

			Storage storage = normalisation.Storage;
			foreach (DataGroup group in storage.GetDataGroups(table))
			{
				if (storage.zipFile == null && !group.Exists())
				{
					continue;
				}
				using (Filer filer = new Filer(storage, table, group, FileAccess.Read, StorageOptions.Original))
				{
					object item;
					while ((item = filer.Read()) != null)
					{
						string value = ((NormalisedItem)item).Value;
						if (value == null)
						{
							throw new NormalisationException(Strings.Localizer.GetFormat("Normalisation.NullNotPermitted", name, values.Count), this);
						}
						if (!index.ContainsKey(value))
						{
							index.Add(value, values.Count);
						}
						values.Add(value);
					}
				}
			}
			persisted = values.Count;
		}
	}
}
