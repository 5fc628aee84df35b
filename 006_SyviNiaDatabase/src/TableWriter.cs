using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	/// Routes records into partitions by evaluating one compiled expression per partition column,
	/// keeping open filers in most-recently-used order.
	/// </summary>
	public sealed class TableWriter : IDisposable
	{
		#region Construction

		internal TableWriter(Storage storage,Table table)
		{
			this.storage = storage;
			this.table = table;

			filters = new Filter[table.Partition.Length];
			for(int i = 0; i < table.Partition.Length; i++)
			{
				filters[i] = (Filter)Activator.CreateInstance(
					FilterCompiler.Compile(table.Partition[i], table.OriginType));
			}
		}
	
		#endregion

		#region Disposing

		public void Dispose()
		{
			Close();
		}

		#endregion

		#region FilerQueue /////////////////////////////////////////////////////

		#region Entry

		class FilerQueueEntry
		{
			public FilerQueueEntry(object key, Filer filer)
			{
				this.key = key;
				this.filer = filer;
			}

			private object key;
			private Filer filer;
			private long hitCountAtLastWrite;

			private FilerQueueEntry next;
			private FilerQueueEntry prev;


			public object Key
			{
				get
				{
					return key;
				}
			}

			public Filer Filer
			{
				get
				{
					return filer;
				}
			}

			public long HitCountAtLastWrite
			{
				get
				{
					return hitCountAtLastWrite;
				}
				set
				{
					hitCountAtLastWrite = value;
				}
			}


			public FilerQueueEntry Next
			{
				get
				{
					return next;
				}
				set
				{
					next = value;
				}
			}

			public FilerQueueEntry Prev
			{
				get
				{
					return prev;
				}
				set
				{
					prev = value;
				}
			}

		}

		#endregion

		#region Queue

		/// <summary>
		/// Doubly linked list with the newest entry at the head and the least recently used at the
		/// tail.
		/// </summary>
		class FilerQueue
		{
			private FilerQueueEntry head;
			private FilerQueueEntry tail;
			private int count;

			public FilerQueueEntry Add(object key, Filer filer)
			{
				FilerQueueEntry entry = new FilerQueueEntry(key, filer);

				Add(entry);

				return entry;
			}

			public void Add(FilerQueueEntry entry)
			{
				if(this.count == 0)
				{
					this.head = entry;
					this.tail = entry;

					entry.Next = null;
					entry.Prev = null;
				}
				else
				{
					entry.Next = this.head;
					this.head.Prev = entry;

					this.head = entry;
				}

				this.count++;
			}

			/// <summary>
			/// Does nothing when the entry is not the single item; with two or more items it
			/// assumes the entry belongs to this list.
			/// </summary>
			public void Remove(FilerQueueEntry entry)
			{
				if(this.count == 0)
				{
					return;
				}

				if(this.count == 1)
				{
					// We only match if this is a unique item in the list
					if(entry != this.head)
					{
						return;
					}

					// Remove the item
					this.head = null;
					this.tail = null;
				}
				else
				{
					// If we've got to here there are at least two items
					if(entry == this.head)
					{
						this.head = entry.Next;
						this.head.Prev = null;
					}
					else if(entry == this.tail)
					{
						this.tail = entry.Prev;
						this.tail.Next = null;
					}
					else
					{
						// Since this is the middle we switch the ends encompasing it
						entry.Prev.Next = entry.Next;
						entry.Next.Prev = entry.Prev;
					}
				}

				entry.Next = null;
				entry.Prev = null;

				this.count--;
			}

			// This is just shorthand for removing and then readding
			public void Promote(FilerQueueEntry entry)
			{
				Remove(entry);
				Add(entry);
			}


			public FilerQueueEntry Head
			{
				get
				{
					return head;
				}
			}

			public FilerQueueEntry Tail
			{
				get
				{
					return tail;
				}
			}

			public int Count
			{
				get
				{
					return count;
				}
			}
		}

		#endregion

		#endregion

		#region Fields /////////////////////////////////////////////////////////

		internal Storage	storage;
		private	 Table		table;
		private Filter[]	filters;

		private Hashtable partitions = new Hashtable();
		private FilerQueue filerQueue = new FilerQueue();

		private long hitCountAtLastHashCollection = 0;
		private long hitsWritten = 0;
		private DateTime lastHashCollectionTime = DateTime.MinValue;

		private readonly TimeSpan TimeBetweenHashCollections = new TimeSpan(0,0,5);

		private const int NumHitsBetweenHashCollect = 200000;
		private const int FilerCountLimit = 10000; // the maximal number of files that a storageWriter is using

		#endregion

		#region Properties /////////////////////////////////////////////////////
		
		public Table Table
		{
			get
			{
				return table;
			}
		}

		#endregion
		
		#region Methods ////////////////////////////////////////////////////////


		/// <summary>
		/// The key holds one value per partition expression; for example with partitions on two
		/// fields it becomes a two-element array of their values for this item.
		/// </summary>
		private HashableArray GetPartition(object item, PropertyBag appBlob)
		{
			object[] values = new object[filters.Length];

			for(int i = 0; i < filters.Length; i++)
			{
				values[i] = filters[i].Execute(item);
			}

			return new HashableArray(values);
		}

		private void Write(object item, PropertyBag AppBlob, bool incRecords)
		{
			InternalPerformance.RecordWrite.Increment();
			// Requires the exact table type; a subclass is rejected.
			if(item.GetType() != table.OriginType)
			{
				throw new ArgumentException(string.Format(
					"Object '{0}' provided to TableWriter.Write was not of the expected Type '{1}'",
					item.GetType(), table),
					"item");
			}

			// Find the partition
			HashableArray key = GetPartition(item, AppBlob);
			FilerQueueEntry fqe = null;

			// The lookup, the add and the queue edits are made under one lock, so a concurrent
			// Write or PurgeWriters never sees the key missing twice or the queue half changed.
			lock(partitions)
			{
				// If we have an existing partition, get the filer
				fqe = (FilerQueueEntry)partitions[key];

				// The first write to a key looks up or creates the data group on disk and opens a
				// write filer for it.
				if(fqe == null)
				{
					// Isn't there? Find the information from the index/create the
					// partition.
					DataGroup dg = storage.GetDataGroup(table, (object[])key.Values);

					if(dg == null)
					{
						dg = storage.CreateDataGroup(table, (object[])key.Values);
					}

					// Create the new FilerQueueEntry
					fqe = new FilerQueueEntry(key, new Filer(storage, table, dg, FileAccess.Write, StorageOptions.All));

					// Add it to the partitions hashtable
					partitions.Add(key, fqe);

					// Add it to the head of the filerQueue
					filerQueue.Add(fqe);
				}
				else
				{
					filerQueue.Promote(fqe);
				}
			}

			// False when the caller has already added the collection's count to table.Records; the
			// data group count is still increased here, since only this path knows the group.
			if(incRecords)
			{
				table.Records++;
			}
			fqe.Filer.DataGroup.Records++;

			fqe.HitCountAtLastWrite = hitsWritten++;

			try
			{
				fqe.Filer.Write(item, AppBlob);
			}
			catch(Exception e)
			{
				string datagroup = "N/A";
				if(fqe != null)
				{
					datagroup = fqe.Filer.DataGroup.Filename;
				}
				Trace.WriteLine("Storages:TableWriter:Write: Filer write: storage: " + storage.Location + " Tablename: " + table.Name + " Datagroup: " + datagroup + " ERROR: " + e.ToString());
				throw e;
			}
		}

		/// <summary>
		/// Closes least-recently-used filers from the tail until at most FilerCountLimit (10,000)
		/// remain. numHitsSinceLastTime and the collection fields are not used in this method.
		/// </summary>
		public void PurgeWriters()
		{
			lock(partitions)
			{
				// We need to get the average hit count between the last time we did this and now...
				long numHitsSinceLastTime = (hitsWritten - hitCountAtLastHashCollection)*2;

				DateTime startTime = DateTime.Now;

				// Always start at the tail of the queue
				FilerQueueEntry iter = filerQueue.Tail;
				FilerQueueEntry temp;

				int expiryCount = 0;
				while(partitions.Count > FilerCountLimit)
				{
					temp = iter;
					iter = iter.Prev;

					temp.Filer.Close();

					filerQueue.Remove(temp);
					partitions.Remove(temp.Key);

					expiryCount++;
				}

				ThreadTrace.Write("Storage TableWriter ExpirePartitions:\tTook {0}\t{1} passes\t{2} remain", 
					DateTime.Now - startTime,
					expiryCount,
					filerQueue.Count);
			}
		}

		public void Write(object item)
		{
			Write(item, null, true);
		}

		public void Write(object item, PropertyBag AppBlob)
		{
			Write(item, AppBlob, true);
		}

		/// <summary>
		/// Adds the count to table.Records in one step before writing; each item still increases
		/// its data group's record count.
		/// </summary>
		public void Write(ICollection items)
		{
			table.Records += items.Count;

			if(items.Count > 0)
			{
				foreach(object item in items)
				{
					Write(item, null, false);
				}

			}
		}
		/// <summary>
		/// Filers are closed but kept in the table, so the writer must not be used afterwards.
		/// </summary>
		public void Close()
		{
			lock(partitions)
			{
				foreach(FilerQueueEntry entry in partitions.Values)
				{
					entry.Filer.Close();
				}
			}
			OnClosed();
		}

		private void OnClosed()
		{
			if(this.Closed != null)
			{
				Closed(this, new EventArgs());
			}
		}
		#endregion

		#region Events /////////////////////////////////////////////////////////

		public event EventHandler Closed;

		#endregion
	}
}
