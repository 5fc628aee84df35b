using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;

using SyviNia.Database.Resources;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	///		A file storage: one flat folder (or a read-only zip of one) holding the data of
	///		tables, one table per record type.
	/// </summary>
	/// <remarks>
	///		Each table's records are spread over data groups, one per partition (the values of
	///		the table's partition expressions, such as [DateTime.Date]). A data group is a set of
	///		files "&lt;table&gt;.&lt;n&gt;.&lt;stream&gt;", each beginning with a header (see
	///		DataGroup). The index of the storage is kept as system tables: "Table" (the table
	///		definitions), "DataGroup", "Meta" (named values, the StorageInfo among them), "Unique"
	///		(named counters) and "Normalisation&lt;Domain&gt;" (see NormalisationDomain). The
	///		first four have fixed data groups "&lt;name&gt;.0" that Commit rewrites.
	///		
	///		Reading is safe from several threads; writing (an importer, Commit) is done by one.
	/// </remarks>
	public partial class Storage
	{
		#region Constants //////////////////////////////////////////////////////

		private const string TableTableName = "Table";
		private const string DataGroupTableName = "DataGroup";
		private const string MetaTableName = "Meta";
		private const string UniqueTableName = "Unique";
		private const string InfoMetaName = "StorageInfo";
		private const string LockFileName = "lock";

		#endregion

		#region Construction ///////////////////////////////////////////////////

		/// <summary>
		///		Makes an empty storage object for the location without touching the disk.
		/// </summary>
		protected Storage(string location)
		{
			this.location = location;
			this.normalisation = new Normalisation(this);

			tables = MakeSystemTable(TableTableName, typeof(Table));
			dataGroups = MakeSystemTable(DataGroupTableName, typeof(DataGroup));
			meta = MakeSystemTable(MetaTableName, typeof(Meta));
			unique = MakeSystemTable(UniqueTableName, typeof(Unique));
		}

		private static Table MakeSystemTable(string name, Type type)
		{
			Table table = new Table(name, type, false);
			table.System = true;
			return table;
		}

		/// <summary>
		///		True if the location is a storage folder, or a zip file of one.
		/// </summary>
		public static bool IsStorage(string location)
		{
			if (string.IsNullOrEmpty(location))
			{
				return false;
			}
			if (Directory.Exists(location))
			{
				return File.Exists(Path.Combine(location, TableTableName + ".0.variable"));
			}
			if (File.Exists(location))
			{
				try
				{
					ZipFile zip = new ZipFile(location);
					try
					{
						string file = TableTableName + ".0.variable";
						return zip.GetEntry(file) != null ||
							zip.GetEntry(Path.GetFileNameWithoutExtension(location) + "/" + file) != null;
					}
					finally
					{
						zip.Close();
					}
				}
				catch
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		///		Opens an existing storage; a zip file is opened read-only.
		/// </summary>
		public static Storage Open(string location)
		{
			if (!IsStorage(location))
			{
				throw new InvalidStorageException(Strings.Localizer.GetFormat("Storage.LocationIsNotStorage", location));
			}

			Storage storage = new Storage(Path.GetFullPath(location));
			if (File.Exists(location))
			{
				storage.zipFile = new ZipFile(storage.location);
			}
			storage.Load();
			return storage;
		}

		/// <summary>
		///		Makes a new, empty storage in the folder (creating it if needed). Files of a storage
		///		already in the folder are removed.
		/// </summary>
		public static Storage Create(string location)
		{
			location = Path.GetFullPath(location);
			if (!Directory.Exists(location))
			{
				Directory.CreateDirectory(location);
			}

			// The data files of a storage already here would otherwise be appended to by new
			// data groups of the same name.
			if (IsStorage(location))
			{
				foreach (string file in Directory.GetFiles(location))
				{
					if (Path.GetFileName(file).Split('.').Length == 3)
					{
						File.Delete(file);
					}
				}
			}

			Storage storage = new Storage(location);
			storage.AddSystemTables();
			storage.info = new StorageInfo();
			storage.SetMetaData(InfoMetaName, storage.info);
			storage.Commit();
			return storage;
		}

		#endregion

		#region Fields /////////////////////////////////////////////////////////

		protected internal ZipFile zipFile;

		/// <summary>Tables by name, system tables included.</summary>
		protected Hashtable tableCache = new Hashtable();
		/// <summary>Meta entries by name.</summary>
		protected Hashtable metaCache = new Hashtable();
		/// <summary>Data groups by DataGroupCacheKey.</summary>
		protected Hashtable dataGroupCache = new Hashtable();

		protected Table tables;
		protected Table dataGroups;
		protected Table meta;
		protected Table unique;
		protected Normalisation normalisation;

		private Hashtable uniqueCache = new Hashtable();
		private string location;
		private StorageInfo info;
		private bool importing;
		private bool damaged;
		private bool locked;
		private readonly object sync = new object();

		#endregion

		#region Properties /////////////////////////////////////////////////////

		public string Location
		{
			get { return location; }
		}

		public string DisplayName
		{
			get
			{
				return Path.GetFileName(location.TrimEnd('\\', '/'));
			}
		}

		public StorageInfo Info
		{
			get
			{
				if (info == null)
				{
					info = GetMetaData(InfoMetaName) as StorageInfo;
				}
				return info;
			}
		}

		public string LockPath
		{
			get { return Path.Combine(location, LockFileName); }
		}

		/// <summary>
		///		Set by the application while it imports into the storage.
		/// </summary>
		public bool Importing
		{
			get { return importing; }
			set { importing = value; }
		}

		public bool ReadOnly
		{
			get { return zipFile != null; }
		}

		public bool IsZipFile
		{
			get { return zipFile != null; }
		}

		/// <summary>
		///		As found by the last CheckDamaged.
		/// </summary>
		public bool Damaged
		{
			get { return damaged; }
		}

		public Normalisation Normalisation
		{
			get { return normalisation; }
		}

		#endregion

		#region Loading and committing /////////////////////////////////////////

		private void AddSystemTables()
		{
			foreach (Table table in new Table[] { tables, dataGroups, meta, unique })
			{
				tableCache[table.Name] = table;
				DataGroup group = new DataGroup(this);
				group.Table = table.Name;
				group.Filename = table.Name + ".0";
				dataGroupCache[new DataGroupCacheKey(group.Table, group.Partition)] = group;
			}
		}

		private bool IsIndexTable(Table table)
		{
			return table == tables || table == dataGroups || table == meta || table == unique;
		}

		private DataGroup GetSystemGroup(Table table)
		{
			return (DataGroup)dataGroupCache[new DataGroupCacheKey(table.Name, new object[0])];
		}

		/// <summary>
		///		Reads the index tables into the caches.
		/// </summary>
		private void Load()
		{
			lock (sync)
			{
				AddSystemTables();

				foreach (Unique u in ReadSystem(unique))
				{
					uniqueCache[u.Name] = u.Counter;
				}
				foreach (Table t in ReadSystem(tables))
				{
					tableCache[t.Name] = t.Clone();
				}
				foreach (DataGroup g in ReadSystem(dataGroups))
				{
					DataGroup group = (DataGroup)g.Clone();
					group.Storage = this;
					dataGroupCache[new DataGroupCacheKey(group.Table, group.Partition)] = group;
				}
				foreach (Meta m in ReadSystem(meta))
				{
					metaCache[m.Name] = m.Clone();
				}
				info = GetMetaData(InfoMetaName) as StorageInfo;
				if (info == null)
				{
					// Kept from here on, and written by the next commit.
					info = new StorageInfo();
					SetMetaData(InfoMetaName, info);
				}
			}
			CheckDamaged();
		}

		private ArrayList ReadSystem(Table table)
		{
			ArrayList items = new ArrayList();
			DataGroup group = GetSystemGroup(table);
			using (Filer filer = new Filer(this, table, group, FileAccess.Read, StorageOptions.Original))
			{
				object item;
				while ((item = filer.Read()) != null)
				{
					// The filer hands back the same object each time: keep copies.
					if (item is Unique)
					{
						items.Add(new Unique(((Unique)item).Name, ((Unique)item).Counter));
					}
					else
					{
						items.Add(((ICloneable)item).Clone());
					}
				}
			}
			table.Records = items.Count;
			group.Records = items.Count;
			return items;
		}

		private void WriteSystem(Table table, ICollection items)
		{
			DataGroup group = GetSystemGroup(table);

			// Written aside first, so a record that fails to write leaves the old index in place.
			DataGroup temp = GetTempDataGroup(table.Name + "temp");
			temp.Delete();
			using (Filer filer = new Filer(this, table, temp, FileAccess.Write, StorageOptions.Original))
			{
				foreach (object item in items)
				{
					filer.Write(item);
				}
			}
			group.Delete();
			foreach (string stream in temp.GetAvailableStreams())
			{
				File.Move(temp.GetStreamLocation(stream), group.GetStreamLocation(stream));
			}
			table.Records = items.Count;
			group.Records = items.Count;
		}

		/// <summary>
		///		Writes the index: new normalised values, counters, tables, data groups and meta.
		/// </summary>
		public void Commit()
		{
			if (ReadOnly)
			{
				throw new StorageReadOnlyException(this);
			}
			// Domains are flushed outside the storage's lock: a domain takes its own lock first
			// and then the storage's.
			foreach (string domain in GetDomainNames())
			{
				normalisation[domain].Flush();
			}

			lock (sync)
			{
				WriteSystem(unique, Unique.FromHash(uniqueCache));

				ArrayList tableList = new ArrayList();
				foreach (Table table in tableCache.Values)
				{
					if (!IsIndexTable(table))
					{
						tableList.Add(table);
					}
				}
				WriteSystem(tables, tableList);

				ArrayList groupList = new ArrayList();
				foreach (DataGroup group in dataGroupCache.Values)
				{
					Table table = (Table)tableCache[group.Table];
					if (table != null && !IsIndexTable(table))
					{
						groupList.Add(group);
					}
				}
				WriteSystem(dataGroups, groupList);

				WriteSystem(meta, metaCache.Values);
			}
		}

		private ArrayList GetDomainNames()
		{
			ArrayList names = new ArrayList();
			foreach (string domain in normalisation)
			{
				names.Add(domain);
			}
			return names;
		}

		/// <summary>
		///		Writes the meta data only.
		/// </summary>
		public void CommitMeta()
		{
			if (ReadOnly)
			{
				throw new StorageReadOnlyException(this);
			}
			lock (sync)
			{
				WriteSystem(meta, metaCache.Values);
			}
		}

		/// <summary>
		///		Removes every record: the data groups of all tables and the normalised values go,
		///		the table definitions (fields, partitions) and the meta data stay.
		/// </summary>
		public void Clear()
		{
			if (ReadOnly)
			{
				throw new StorageReadOnlyException(this);
			}
			normalisation.Flush();

			lock (sync)
			{
				foreach (Table table in new ArrayList(tableCache.Values))
				{
					if (IsIndexTable(table))
					{
						continue;
					}
					foreach (DataGroup group in GetDataGroups(table))
					{
						group.Delete();
						dataGroupCache.Remove(new DataGroupCacheKey(group.Table, group.Partition));
					}
					table.Records = 0;
					if (table.System && table.OriginType == typeof(NormalisedItem))
					{
						tableCache.Remove(table.Name);
					}
				}
			}
			Commit();
		}

		#endregion

		#region Tables /////////////////////////////////////////////////////////

		/// <summary>
		///		The application's tables, without system tables.
		/// </summary>
		public Table[] GetTables()
		{
			return GetTables(false);
		}

		public Table[] GetTables(bool includeSystem)
		{
			List<Table> list = new List<Table>();
			lock (sync)
			{
				foreach (Table table in tableCache.Values)
				{
					if (includeSystem || !table.System)
					{
						list.Add(table);
					}
				}
			}
			list.Sort(delegate(Table a, Table b) { return string.CompareOrdinal(a.Name, b.Name); });
			return list.ToArray();
		}

		/// <summary>
		///		Every table (system tables included) whose record type is the type or derives
		///		from it.
		/// </summary>
		public Table[] GetTables(Type type)
		{
			List<Table> list = new List<Table>();
			foreach (Table table in GetTables(true))
			{
				Type origin = table.OriginType;
				if (origin != null && (origin == type || origin.IsSubclassOf(type)))
				{
					list.Add(table);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		///		The application's table for the record type, or null.
		/// </summary>
		public Table GetTable(Type type)
		{
			foreach (Table table in GetTables(false))
			{
				if (table.OriginType == type)
				{
					return table;
				}
			}
			return null;
		}

		/// <summary>
		///		The table (system tables included) of that name, or null.
		/// </summary>
		public Table GetTable(string name)
		{
			lock (sync)
			{
				return (Table)tableCache[name];
			}
		}

		public bool Exists(Type type)
		{
			return GetTable(type) != null;
		}

		public Table CreateTable(Type type)
		{
			return CreateTable(type, false);
		}

		/// <summary>
		///		Declares a table for the record type, holding all its stored members, without
		///		partitions. It is written to the index by the next Commit.
		/// </summary>
		public Table CreateTable(Type type, bool allowAppBlob)
		{
			lock (sync)
			{
				StringBuilder name = new StringBuilder();
				foreach (char c in type.Name)
				{
					if (char.IsLetterOrDigit(c))
					{
						name.Append(c);
					}
				}
				if (name.Length == 0)
				{
					name.Append("Data");
				}

				// Names of system tables and names already used get a counter appended.
				string tableName = name.ToString();
				while (tableCache.ContainsKey(tableName) ||
					tableName == TableTableName || tableName == DataGroupTableName ||
					tableName == MetaTableName || tableName == UniqueTableName ||
					tableName.StartsWith(NormalisationDomain.TablePrefix, StringComparison.Ordinal))
				{
					tableName = name.ToString() + NextUnique(name.ToString());
				}

				Table table = new Table(tableName, type, allowAppBlob);
				tableCache[tableName] = table;
				return table;
			}
		}

		internal void AddTable(Table table)
		{
			lock (sync)
			{
				tableCache[table.Name] = table;
			}
		}

		/// <summary>
		///		Removes the table with all its data.
		/// </summary>
		public void Delete(Table table)
		{
			lock (sync)
			{
				foreach (DataGroup group in GetDataGroups(table))
				{
					group.Delete();
					dataGroupCache.Remove(new DataGroupCacheKey(group.Table, group.Partition));
				}
				tableCache.Remove(table.Name);
			}
		}

		/// <summary>
		///		Removes the data group and its files; its records leave the table's count.
		/// </summary>
		public void Delete(DataGroup group)
		{
			lock (sync)
			{
				group.Delete();
				dataGroupCache.Remove(new DataGroupCacheKey(group.Table, group.Partition));

				Table table = (Table)tableCache[group.Table];
				if (table != null)
				{
					table.Records -= group.Records;
				}
			}
		}

		/// <summary>
		///		The names of the members the table for the type stores, or null without a table.
		/// </summary>
		public string[] GetIncludedMembers(Type schema)
		{
			Table table = GetTable(schema);
			if (table == null)
			{
				return null;
			}
			return FieldDef.ToStrings(table.Fields);
		}

		private int NextUnique(string name)
		{
			lock (sync)
			{
				int counter = uniqueCache.ContainsKey(name) ? (int)uniqueCache[name] : 0;
				uniqueCache[name] = counter + 1;
				return counter;
			}
		}

		#endregion

		#region Data groups ////////////////////////////////////////////////////

		/// <summary>
		///		A new array of the table's data groups, in order of their partition values.
		/// </summary>
		public DataGroup[] GetDataGroups(Table table)
		{
			List<DataGroup> list = new List<DataGroup>();
			lock (sync)
			{
				foreach (DataGroup group in dataGroupCache.Values)
				{
					if (group.Table == table.Name)
					{
						list.Add(group);
					}
				}
			}
			list.Sort(CompareGroups);
			return list.ToArray();
		}

		/// <summary>
		///		The data groups a reader with the filter has to read: the filter is applied to
		///		each record, so these are all of the table's groups.
		/// </summary>
		public DataGroup[] GetDataGroups(Table table, string filter)
		{
			return GetDataGroups(table);
		}

		private static int CompareGroups(DataGroup a, DataGroup b)
		{
			object[] x = a.Partition == null ? new object[0] : a.Partition;
			object[] y = b.Partition == null ? new object[0] : b.Partition;
			for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
			{
				if (x[i] is IComparable && y[i] != null && x[i].GetType() == y[i].GetType())
				{
					int result = ((IComparable)x[i]).CompareTo(y[i]);
					if (result != 0)
					{
						return result;
					}
				}
			}
			return string.CompareOrdinal(a.Filename, b.Filename);
		}

		public DataGroup GetDataGroup(Table table, object[] partition)
		{
			lock (sync)
			{
				return (DataGroup)dataGroupCache[new DataGroupCacheKey(table.Name, partition)];
			}
		}

		/// <summary>
		///		Declares a data group for the partition of the table; its files are made by the
		///		first write.
		/// </summary>
		public DataGroup CreateDataGroup(Table table, object[] partition)
		{
			lock (sync)
			{
				DataGroup group = new DataGroup(this);
				group.Table = table.Name;
				group.Partition = partition;
				do
				{
					group.Filename = table.Name + "." + NextUnique(table.Name);
				}
				while (zipFile == null && group.Exists());

				dataGroupCache[new DataGroupCacheKey(group.Table, partition)] = group;
				return group;
			}
		}

		/// <summary>
		///		A data group outside the index, for work files of that name.
		/// </summary>
		public DataGroup GetTempDataGroup(string name)
		{
			DataGroup group = new DataGroup(this);
			group.Table = "";
			group.Filename = name;
			return group;
		}

		#endregion

		#region Reading and writing ////////////////////////////////////////////

		public TableReader GetReader(Type type)
		{
			return GetReader(type, null);
		}

		public TableReader GetReader(Type type, string filter)
		{
			Table table = GetTable(type);
			if (table == null)
			{
				throw new InvalidOperationException(Strings.Localizer.GetFormat("Storage.TableForSchemaNotExist", type));
			}
			return GetReader(table, filter, StorageOptions.Original);
		}

		public TableReader GetReader(Table table)
		{
			return GetReader(table, null, StorageOptions.Original);
		}

		public TableReader GetReader(Table table, string filter)
		{
			return GetReader(table, filter, StorageOptions.Original);
		}

		public TableReader GetReader(Table table, StorageOptions options)
		{
			return GetReader(table, null, options);
		}

		/// <summary>
		///		Options naming no stream (ReadOnce, UseCache, Indexed alone) read the records as
		///		Original does.
		/// </summary>
		public TableReader GetReader(Table table, string filter, StorageOptions options)
		{
			if ((options & (StorageOptions.Data | StorageOptions.ApplicationBlob)) == StorageOptions.None)
			{
				options |= StorageOptions.Original;
			}
			return new TableReader(this, table, filter, options);
		}

		public TableWriter GetWriter(Table table)
		{
			return new TableWriter(this, table);
		}

		/// <summary>
		///		An importer holds the storage's lock until it is closed.
		/// </summary>
		public StorageImporter GetImporter()
		{
			return new StorageImporter(this);
		}

		/// <summary>
		///		Writes one record (creating its table if needed) and commits.
		/// </summary>
		public void Write(object item)
		{
			Table table = GetTable(item.GetType());
			if (table == null)
			{
				table = CreateTable(item.GetType(), false);
			}
			TableWriter writer = GetWriter(table);
			try
			{
				writer.Write(item);
			}
			finally
			{
				writer.Close();
			}
			Commit();
		}

		public object GetMetaData(string name)
		{
			lock (sync)
			{
				Meta entry = (Meta)metaCache[name];
				return entry == null ? null : entry.Data;
			}
		}

		/// <summary>
		///		Kept in memory until Commit or CommitMeta.
		/// </summary>
		public void SetMetaData(string name, object data)
		{
			lock (sync)
			{
				Meta entry = new Meta();
				entry.Name = name;
				entry.Data = data;
				metaCache[name] = entry;
			}
		}

		#endregion

		#region Statistics /////////////////////////////////////////////////////

		/// <summary>
		///		Records in the application's tables.
		/// </summary>
		public long GetItemCount()
		{
			long count = 0;
			foreach (Table table in GetTables(false))
			{
				count += table.Records;
			}
			return count;
		}

		public long GetDiskSize()
		{
			if (zipFile != null)
			{
				return new FileInfo(location).Length;
			}
			long size = 0;
			try
			{
				foreach (FileInfo file in new DirectoryInfo(location).GetFiles())
				{
					size += file.Length;
				}
			}
			catch (IOException)
			{
			}
			return size;
		}

		#endregion

		#region Locking and damage /////////////////////////////////////////////

		/// <summary>
		///		Takes the storage's lock file; fails when another importer holds it.
		/// </summary>
		public void Lock()
		{
			if (ReadOnly)
			{
				throw new StorageReadOnlyException(this);
			}
			lock (sync)
			{
				try
				{
					using (FileStream stream = new FileStream(LockPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
					{
						LockInfo.Write(stream);
					}
				}
				catch (IOException) when (File.Exists(LockPath))
				{
					LockInfo holder = LockInfo.Read(LockPath);
					throw new StorageException(this, holder == null
						? string.Format("Storage \"{0}\" is locked", DisplayName)
						: string.Format("Storage \"{0}\" is locked by {1} on {2} (process {3})", DisplayName, holder["User"], holder["Computer"], holder["PID"]));
				}
				locked = true;
			}
		}

		public void Unlock()
		{
			lock (sync)
			{
				if (locked)
				{
					locked = false;
					if (File.Exists(LockPath))
					{
						File.Delete(LockPath);
					}
				}
			}
		}

		/// <summary>
		///		A storage is damaged when a lock file is left that this storage did not take, or
		///		when a data group holding records has no files.
		/// </summary>
		public void CheckDamaged()
		{
			bool found = false;
			lock (sync)
			{
				if (zipFile == null)
				{
					found = !locked && File.Exists(LockPath);
					foreach (DataGroup group in dataGroupCache.Values)
					{
						if (found)
						{
							break;
						}
						found = group.Records > 0 && !group.Exists();
					}
				}
			}
			damaged = found;
		}

		#endregion

		#region Nested types ///////////////////////////////////////////////////

		/// <summary>
		///		Key of a data group: the table name and the partition values.
		/// </summary>
		public sealed class DataGroupCacheKey
		{
			private string table;
			private object[] partition;

			public DataGroupCacheKey(string table, object[] partition)
			{
				this.table = table;
				this.partition = partition == null ? new object[0] : partition;
			}

			public override bool Equals(object obj)
			{
				DataGroupCacheKey other = obj as DataGroupCacheKey;
				if (other == null || other.table != table || other.partition.Length != partition.Length)
				{
					return false;
				}
				for (int i = 0; i < partition.Length; i++)
				{
					if (!object.Equals(partition[i], other.partition[i]))
					{
						return false;
					}
				}
				return true;
			}

			public override int GetHashCode()
			{
				int hash = table == null ? 0 : table.GetHashCode();
				foreach (object value in partition)
				{
					hash = (hash << 5) + hash ^ (value == null ? 0 : value.GetHashCode());
				}
				return hash;
			}
		}

		/// <summary>
		///		Contents of a lock file: lines "User=", "Computer=", "Date=" (ticks) and "PID=".
		/// </summary>
		public sealed class LockInfo
		{
			private Hashtable values = new Hashtable();

			private LockInfo()
			{
			}

			public string this[string name]
			{
				get { return (string)values[name]; }
			}

			/// <summary>
			///		Null when there is no lock file or it can't be read.
			/// </summary>
			public static LockInfo Read(string path)
			{
				if (!File.Exists(path))
				{
					return null;
				}
				try
				{
					LockInfo info = new LockInfo();
					foreach (string line in File.ReadAllLines(path))
					{
						int split = line.IndexOf('=');
						if (split > 0)
						{
							info.values[line.Substring(0, split)] = line.Substring(split + 1);
						}
					}
					return info;
				}
				catch (IOException)
				{
					return null;
				}
				catch (UnauthorizedAccessException)
				{
					return null;
				}
			}

			internal static void Write(Stream stream)
			{
				StreamWriter writer = new StreamWriter(stream);
				writer.WriteLine("User=" + Environment.UserName);
				writer.WriteLine("Computer=" + Environment.MachineName);
				writer.WriteLine("Date=" + DateTime.Now.Ticks);
				writer.WriteLine("PID=" + Process.GetCurrentProcess().Id);
				writer.Flush();
			}
		}

		#endregion
	}
}
