/*
 * Reads the records of several tables in turn as one stream. It picks every table in the storage
 * whose origin type is the given ancestor or derives from it, and opens one filtered TableReader
 * per table. MoveNext drains the readers in the order the storage listed the tables, moving on to
 * the next table when one returns null. It adds each reader's change in Position to a running
 * total, so Position measured against Size (the readers' summed sizes) shows progress. Stop, Close
 * and Reset all act on the same reader array and table index.
 */
using System;
using SyviNia.Library;
using System.Collections;
using SyviNia.Common.Queries;
using SyviNia.Database.Resources;

namespace SyviNia.Database
{
	/// <summary>
	/// Reads data from one ore more tables depending on the common ancestor that
	/// is shared between the tables.
	/// </summary>
	public class MultiTableReader : IDisposable, IEnumerator, IPositionProvider
	{
		#region Construction ///////////////////////////////////////////////////

		public MultiTableReader(Storage storage, Type commonAncestor, string filter)
		{
			if(storage == null)
			{
				throw new InvalidOperationException(Strings.Localizer["Storage.NullStorageProvided"]);
			}

			// Every class derives from Object, so allowing it here would select every table in the
			// storage.
			if(commonAncestor == typeof(object))
			{
				throw new InvalidOperationException(
					"CommonAncestor must not be Object");
			}

			this.storage = storage;
			this.commonAncestor = commonAncestor;
			this.filter = filter;

			Open();
		}

		#endregion

		#region Fields /////////////////////////////////////////////////////////

		private Storage			storage;
		private Type			commonAncestor;
		private string			filter;

		/// <summary>
		/// Holds one reader per entry of includedTables at the same index; currentTable indexes
		/// both, and -1 means no reader has been read yet.
		/// </summary>
		private TableReader[]	readers;
		private ArrayList		includedTables = new ArrayList();		
		private int				currentTable = -1;

		private object			lastRecord;
		private bool			stopped;
		/// <summary>
		/// position sums the records consumed across all readers; total is the sum of the readers'
		/// Size values taken when they were opened.
		/// </summary>
		private long			position;
		private long			total;

		#endregion

		#region Properties /////////////////////////////////////////////////////

		public Storage Storage
		{
			get
			{
				return storage;
			}
		}

		public Type CommonAncestor
		{
			get
			{
				return commonAncestor;
			}
		}

		public string Filter
		{
			get
			{
				return filter;
			}
		}
		#endregion

		#region Methods ////////////////////////////////////////////////////////

		private void Open()
		{
			Table[] tables = storage.GetTables();

			total = 0;
			includedTables.Clear();

			// Find every table that is a subclass of the type specified
			foreach(Table table in tables)
			{
				// A table without an origin type can't be compared with the ancestor, so it is
				// skipped.
				if(table.OriginType == null)
				{
					continue;
				}

				if(table.OriginType == commonAncestor)
				{
					includedTables.Add(table);
				}
				else if(table.OriginType.IsSubclassOf(commonAncestor))
				{
					includedTables.Add(table);
				}
			}

			readers = new TableReader[includedTables.Count];
			for(int i = 0; i < readers.Length; i++)
			{
				readers[i] = storage.GetReader(
					(Table)includedTables[i],
					filter,
					StorageOptions.Original);

				total += readers[i].Size;
			}

			// Start enumeration at the uninitialised state
			currentTable	= -1;
			lastRecord		= null;
		}


		public void Close()
		{
			foreach(TableReader reader in readers)
			{
				reader.Close();
			}

			// An empty array rather than null lets Stop, MoveNext and a second Close run without
			// touching closed readers.
			readers = new TableReader[0];
			includedTables.Clear();

			currentTable	= -1;
			lastRecord		= null;
		}


		/// <summary>
		/// Wraps MoveNext and Current so callers can loop until null; after Stop it returns null
		/// without touching the readers.
		/// </summary>
		public object Read()
		{
			if(stopped)
				return null;

			if(MoveNext() == false)
				return null;

			return Current;
		}


		public void Stop()
		{
			this.stopped = true;
			// Only the reader in use needs stopping; the checks cover a call made before the first
			// read (currentTable is -1) or after the last table (currentTable is past the end).
			if(this.readers != null && this.currentTable > -1 && this.currentTable < readers.Length && this.readers[this.currentTable] != null)
			{
				this.readers[this.currentTable].Stop();
			}
		}

		#endregion

		#region IDisposable Members ////////////////////////////////////////////

		public void Dispose()
		{
			Close();
		}

		#endregion

		#region IEnumerator Members ////////////////////////////////////////////

		public void Reset()
		{
			Close();
			Open();
		}

		public object Current
		{
			get
			{
				return lastRecord;
			}
		}

		public bool MoveNext()
		{
			TableReader reader = null;
			object item = null;
			long currentStart = 0;
			long offsetChange = 0;

			// If there is a previous table reader, ensure the position is
			// incremented correctly...
			if(currentTable > -1 && currentTable < readers.Length)
			{
				// Continues with the reader in use; offsetChange is how far its Position moved
				// during this read, which for a TableReader includes records its filter rejected.
				reader			= readers[currentTable];
				currentStart	= reader.Position;
				item			= reader.Read();
				offsetChange	= reader.Position - currentStart;
			}

			while(item == null)
			{
				if(stopped)
				{
					return false;
				}

				currentTable++;

				// Past the last table enumeration ends, and currentTable stays at or beyond Count,
				// so later calls also return false.
				if(currentTable >= includedTables.Count)
				{
					return false;
				}

				reader = readers[currentTable];
				item = reader.Read();

				// A freshly opened reader starts at Position zero, so its Position after this read
				// is its whole advance. Example: reader 0 returns null with no change
				// (offsetChange 0), then reader 1 reads past two rejected records and one match,
				// reaching Position 3, so position grows by 3.
				offsetChange += reader.Position;
			}

			position += offsetChange;

			if(item != null)
			{
				lastRecord = item;
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region IPositionProvider Members //////////////////////////////////////

		public long Position
		{
			get
			{
				return position;
			}
		}

		public long Size
		{
			get
			{
				return total;
			}
		}

		#endregion
	}
}
