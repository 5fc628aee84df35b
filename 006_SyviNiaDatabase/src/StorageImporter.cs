/*
 * Writes objects of mixed types into one storage, creating a table the first time a type is seen
 * and keeping one TableWriter per type. The constructor locks the storage, and Close unlocks it
 * after closing the writers, so an importer must be closed or disposed to release the lock.
 * TableCreated is raised for each table made this way.
 */
using System;
using System.Collections;
using SyviNia.Library;

namespace SyviNia.Database
{
	public sealed class StorageImporter : IDisposable
	{
		#region Construction ///////////////////////////////////////////////////

		internal StorageImporter(Storage storage)
		{
			storage.Lock();
			this.storage = storage;
		}


		#endregion

		#region Fields /////////////////////////////////////////////////////////

		private Hashtable	writers = new Hashtable();
		private	Storage		storage;
		private	bool		closed = false;
		private long count = 0;

		#endregion

		#region Properties /////////////////////////////////////////////////////

		public long Count
		{
			get
			{
				return count;
			}
		}
		#endregion

		#region Methods ////////////////////////////////////////////////////////

		public void Write(object item)
		{
			Write(item, null);
		}

		public void Write(object item, PropertyBag appBlob)
		{
			// Writers are keyed by the exact runtime type, so a subclass gets its own table and
			// writer.
			TableWriter writer = (TableWriter)writers[item.GetType()];

			if(writer == null)
			{
				Table table = storage.GetTable(item.GetType());

				if(table == null)
				{
					// Raised only when the storage had no table for this type.
					table = storage.CreateTable(item.GetType(), false);
					OnTableCreated(table);
				}

				writer = storage.GetWriter(table);
				
				lock(writers)
				{
					writers.Add(item.GetType(), writer);
				}
			}

			writer.Write(item, appBlob);
			// Counts the items passed to writers through this importer, not the table record
			// counts.
			count++;
		}


		public void PurgeWriters()
		{
			// Another import thread may be adding a writer in Write meanwhile.
			lock(writers)
			{
				// Each writer closes its least recently written filers while it holds more than
				// its limit.
				foreach(TableWriter writer in this.writers.Values)
				{
					writer.PurgeWriters();
				}
			}
		}

		/// <summary>
		/// Runs only once; errors are traced and rethrown, and the storage is unlocked even if a
		/// writer fails to close.
		/// </summary>
		public void Close()
		{
			try
			{
				if(!closed)
				{
					try
					{
						foreach(TableWriter writer in writers.Values)
						{
							writer.Close();
						}
					}
					finally
					{
						storage.Unlock();
						closed = true;
					}
				}
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Error while closing StorageImporter: " + e.ToString());
				throw;
			}
			closed = true;
		}

		public void Dispose()
		{
			Close();
		}
		#endregion

		#region Events /////////////////////////////////////////////////////////

		public event TableCreatedEventHandler TableCreated;

		private void OnTableCreated(Table table)
		{
			if(TableCreated != null)
			{
				TableCreated(this, new TableCreatedEventArgs(table));
			}
		}
		#endregion		
	}
}
