/*
 * Reads the records of one table across its data groups, keeping only those a compiled filter
 * accepts when a filter is given. The constructor compiles the filter string, totals the groups'
 * records as Size and calls Reset, which opens a Filer on the first group. Read then drains each
 * group's Filer in turn, closing it and opening the next one when it runs dry. A threaded path
 * instead starts up to PerformanceSettings.ThreadCount TableReaderThread workers, one per group,
 * which clone matching records into a shared, locked list that Read takes from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Database
{
	public sealed class TableReader : IDisposable, IEnumerator, IPositionProvider
	{
		#region Construction ///////////////////////////////////////////////////

		internal TableReader(Storage storage, Table table, string filter, StorageOptions options)
			:this(storage, table, filter, options, storage.GetDataGroups(table, filter))
		{
			// Do Nothing
		}
		internal TableReader(
			Storage storage,
			Table table,
			string filter,
			StorageOptions options,
			DataGroup[] partitions)
		{ 
			// Summed only for the trace line; availableRecords below is computed again the same
			// way.
			long hitCount = 0;
			foreach(DataGroup dg in partitions)
				hitCount += dg.Records;
			ThreadTrace.Write(string.Format(
				"TableReader::.ctor({0}, {1}, filter={2}, options={3}, DataGroup[{4}]) | {5:n0} hits in this context",
				storage.Location,
				table.Name,
				filter,
				options.ToString(),
				partitions.Length,
				hitCount));
			this.storage	= storage;
			this.table		= table;
			this.filter		= filter;
			this.options	= options;

			if(filter != null && filter != "")
			{
				this.filterParse = FunctionParser.Parse(filter);
				// The filter is parsed and compiled once against the table's origin type; each
				// record is then tested with Execute, whose result is cast to bool.
				filterCompiled = (Filter)Activator.CreateInstance(FilterCompiler.Compile(filterParse, table.OriginType));
			}
			else
			{
				this.filterParse = null;
				this.filterCompiled = null;
			}

			this.groups = partitions;

			availableRecords = 0;
			foreach(DataGroup g in groups)
			{
				availableRecords += g.Records;
			}
			
			// When the groups count no records, Size falls back to the table's total record count.
			if(availableRecords == 0)
			{
				availableRecords = table.Records;
			}

			this.useThreading = false;

			Reset();
		}

		#endregion

		#region Fields /////////////////////////////////////////////////////////

		// Parameters
		private Storage			storage;
		private Table			table;
		private string			filter;
		private object			filterParse;
		private Filter			filterCompiled;
		private StorageOptions	options;

		// Other
		private	long		availableRecords;
		/// <summary>
		/// The data groups to read, in order; currentGroup indexes them in the single-threaded
		/// path.
		/// </summary>
		private DataGroup[] groups;
		private Filer		filer;
		private bool        useThreading;

		/// <summary>
		/// Reads one data group on its own thread; Dead tells ReadMultiThreaded that the worker has
		/// finished, so its slot can take the next group.
		/// </summary>
		private class TableReaderThread
		{
			public TableReaderThread(TableReader reader, Storage storage, Table table, Filter filter, StorageOptions options, DataGroup partition)
			{
				this.reader     = reader;
				this.storage    = storage;
				this.table      = table;
				this.filter     = filter;
				this.options    = options;
				this.partition  = partition;

				thread  = new Thread(new ThreadStart(Run));
			}

			private Thread          thread;
			private TableReader     reader;
			private Storage         storage;
			private Table           table;
			private Filter          filter;
			private StorageOptions  options;
			private DataGroup       partition;
			private Filer   filer;
			private bool        stopped;
			private bool        dead;
			private List<object>      queue = new List<object>();

			public DataGroup Partition
			{
				get { return partition; }
				set { partition = value; }
			}

			public bool Dead
			{
				get { return dead; }
				set { dead = value; }
			}

			public List<object> Queue
			{
				get { return queue; }
			}

			public void Start()
			{
				thread.Start();
			}

			private void Run()
			{
				filer = new Filer(storage, table, partition, FileAccess.Read, options);
				try
				{
					object item;

					// Matches gather in this local list and move in batches to
					// reader.queuedRecords, under a lock on that shared list, once the batch grows
					// past QueueLimit.
					List<object> queue = new List<object>();

					while(!stopped && (item = filer.Read()) != null)
					{
						if(filter == null || (bool)filter.Execute(item))
						{
							object clone = Cloner.Clone(item);
							queue.Add(clone);
							if(queue.Count > QueueLimit)
							{
								lock(reader.queuedRecords)
								{
									foreach(object o in queue)
									{
										reader.queuedRecords.AddLast(o);
									}
									queue.Clear();
								}
							}
							// Reduce queue size to avoid using up all RAM
							// by not writing to shared queue all time.
							
						}
					}
				}
				finally
				{
					// The Filer is closed even when reading or filtering throws; dead is set only
					// when Run completes without throwing.
					filer.Close();
					filer = null;
				}

				dead = true;
			}

			public void Stop()
			{
				stopped = true;
			}
		}
		private TableReaderThread[]			threadedReaders;
		private int							threadNextPartition;
		private long						position;
		private bool						stopped;
		private object						current;
		private static SafeRateCounter		readCounter = new SafeRateCounter("SyviNia5", "Storage Reads", false);

		#endregion

		#region Methods ////////////////////////////////////////////////////////

		public void Dispose()
		{
			// Same thing does either...
			Close();
		}

		public void Reset()
		{
			position	= 0;

			if(useThreading)
			{
				// Create threads
				threadedReaders = new TableReaderThread[Math.Min(
					PerformanceSettings.ThreadCount, groups.Length)];
				// Starts one worker per group, up to ThreadCount, and threadNextPartition then
				// points at the first group not yet handed out. Example: a ThreadCount of 4 with 6
				// groups starts groups 0 to 3 and leaves 4 and 5 for ReadMultiThreaded.
				for(int i=0; i<threadedReaders.Length; i++)
				{
					threadedReaders[i] = new TableReaderThread(
						this,
						storage,
						table,
						filterCompiled,
						options,
						groups[i]);
					threadedReaders[i].Start();
				}
				threadNextPartition = threadedReaders.Length;
			}
			else
			{
				// Closes a Filer left open by an earlier pass so the read can restart from group
				// 0.
				if(filer != null)
				{
					filer.Close();
				}

				currentGroup = 0;

				// A table with no data groups leaves filer null, which ReadSingleThreaded treats
				// as the end.
				filer = (groups.Length > 0) ? new Filer(storage, table, groups[currentGroup], FileAccess.Read, options) : null;
				
				if(filer != null)
				{
					InternalPerformance.PartitionSwitch.Increment();
				}
			}
		}		

		public object Read()
		{
			if(stopped)
				return null;
			if(useThreading)
				return ReadMultiThreaded();
			else
				return ReadSingleThreaded();
		}

		private object ReadMultiThreaded()
		{
			object item = null;
			// Polls until a record is queued, or until no worker is running and no group is left,
			// sleeping 5 ms between empty polls.
			while(item == null)
			{
				lock(queuedRecords)
				{
					if(queuedRecords.Count > 0)
					{
						item = queuedRecords.First;
						queuedRecords.RemoveFirst();
					}
				}
				if(item == null)
				{
					bool allDead = true;
					for(int i=0; i<threadedReaders.Length; i++)
					{
						if(threadedReaders[i].Dead)
						{
							// A finished worker's slot is reused for the next unread group.
							if(threadNextPartition < groups.Length)
							{
								InternalPerformance.PartitionSwitch.Increment();
								threadedReaders[i]              = new TableReaderThread(this, storage, table, filterCompiled, options, groups[threadNextPartition++]);
								threadedReaders[i].Start();
								allDead = false;
							}
						}
						else
						{
							allDead = false;
						}
					}

					if(allDead && threadNextPartition >= groups.Length)
						return null;
					Thread.Sleep(5);
				}
			}
			// We are done here
			position++;
			readCounter.Increment();
			if (table.System)
			{
				InternalPerformance.SystemRecordRead.Increment();
			}
			else
			{
				InternalPerformance.RecordRead.Increment();
			}
			return item;
		}

		// Even when there are no hits to read the filer variable can be null!
		private int currentGroup = -1;
		private object ReadSingleThreaded()
		{
			// Deal with the null condition
			if(filer == null){ return null; }

			object item = null;

			// Moves past empty groups and rejected records until one record passes or the groups
			// run out. position counts every record read, matching or not, so Position keeps pace
			// with Size. Example: groups of 3 and 2 records with one match leave Position at 5
			// once all are read.
			while(item == null)
			{
				if(stopped)
					return null;

				item = filer.Read();

				if(item == null)
				{
					filer.Close();
					filer = null;
					currentGroup++;

					// A Stop between groups ends the read instead of opening the next Filer.
					if(currentGroup < groups.Length && !stopped) 
					{
						filer = new Filer(storage, table, groups[currentGroup], FileAccess.Read, options);
						InternalPerformance.PartitionSwitch.Increment();
					}
					else
					{
						return null;
					}

					item = null;
				}
				else
				{
					position++;
					readCounter.Increment();
					if (table.System)
					{
						InternalPerformance.SystemRecordRead.Increment();
					}
					else
					{
						InternalPerformance.RecordRead.Increment();
					}
					// The counters above include rejected records too; a rejected record sets item
					// to null so the loop reads on.
					if(filterCompiled != null && !(bool)filterCompiled.Execute(item))
					{
						item = null;
					}
				}
			}

			return item;
		}

		/// <summary>
		/// The app blob of the record the current Filer read last; it is null once the last group
		/// has been closed.
		/// </summary>
		public PropertyBag CurrentAppBlob
		{
			get
			{
				if(filer != null)
				{
					return filer.CurrentAppBlob;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Raises Closed even when no Filer was open, so a second Close raises it again.
		/// </summary>
		public void Close()
		{
			if(useThreading)
			{
				foreach(TableReaderThread reader in threadedReaders)
				{
					reader.Stop();
				}
			}
			if(filer != null)
			{
				filer.Close();
				filer = null;
			}
			OnClosed();
		}
		private LinkedList<object>			queuedRecords = new LinkedList<object>();
		/// <summary>
		/// The batch size at which a worker moves its gathered records to queuedRecords.
		/// </summary>
		private const int					QueueLimit = 50000;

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

		#region Properties /////////////////////////////////////////////////////

		/// <summary>
		/// Counts the records read from the Filers since the last Reset, including those the filter
		/// rejected.
		/// </summary>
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
				return availableRecords;
			}
		}

		public Table Table
		{
			get
			{
				return table;
			}
		}
		#endregion

		#region IEnumarator implementation /////////////////////////////////////

		// Stop reading as soon as possible
		public void Stop()
		{
			// Only sets flags: an open Filer stays open until Close, and the next Read returns
			// null.
			if(useThreading)
			{
				foreach(TableReaderThread reader in threadedReaders)
				{
					reader.Stop();
				}
			}
			this.stopped = true;
		}

		void IEnumerator.Reset()
		{
			Reset();
		}

		object IEnumerator.Current
		{
			get
			{
				return current;
			}
		}

		/// <summary>
		/// A null from Read ends the enumeration, and Read also returns null after Stop.
		/// </summary>
		bool IEnumerator.MoveNext()
		{
			current = Read();
			return (current != null);
		}

		/// <summary>
		/// Returns the reader itself, so a foreach carries on from the current position rather than
		/// starting again.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this;
		}
		#endregion
	}
}
