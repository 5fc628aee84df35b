/*
 * Reads records of one common ancestor type from several storages as a single sequence. The
 * constructor opens one MultiTableReader per storage and adds their sizes into Size. MoveNext
 * reads from the current reader and, when it returns null, moves on to the next storage until one
 * yields a record or none are left. Position grows by how far the readers advanced. Stop marks the
 * whole reader as stopped and also stops the table reader in use.
 */
using System;
using System.Collections;

using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Database
{
	public class MultiStorageMultiTableReader : IDisposable, IEnumerator, IPositionProvider
	{
		private Storage[] storages;
		private Type commonAncestor;
		private string filter;
		private MultiTableReader[] readers;
		/// <summary>
		/// -1 means no storage has been entered yet; MoveNext increments it before reading, so the
		/// first read is from index 0.
		/// </summary>
		private int currentStorage = -1;
		private object lastRecord;
		private bool stopped;
		private long position;
		private long total;

		public MultiStorageMultiTableReader(Storage[] storages, Type commonAncestor)
			: this(storages, commonAncestor, null)
		{
		}

		public MultiStorageMultiTableReader(Storage[] storages, Type commonAncestor, string filter)
		{
			if (storages == null || storages.Length == 0)
			{
				throw new InvalidOperationException(Resources.Strings.Localizer["Storage.NoStoragesProvided"]);
			}

			if (commonAncestor == typeof(object))
			{
				throw new InvalidOperationException("CommonAncestor must not be Object");
			}

			this.storages = storages;
			this.commonAncestor = commonAncestor;
			this.filter = filter;
			Open();
		}

		public Storage[] Storages
		{
			get
			{
				return storages;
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

		private void Open()
		{
			readers = new MultiTableReader[storages.Length];
			total = 0;
			for (int i=0; i < readers.Length; i++)
			{
				readers[i] = new MultiTableReader(storages[i], commonAncestor, filter);
				// For example, reader sizes 100 and 250 give a Size of 350.
				total += readers[i].Size;
			}

			currentStorage = -1;
			lastRecord = null;
		}

		public void Close()
		{
			foreach (MultiTableReader reader in readers)
			{
				reader.Close();
			}

			readers = new MultiTableReader[0];
			currentStorage = -1;
			lastRecord = null;
		}

		public void Stop()
		{
			stopped = true;
			// Only the active reader is stopped; the stopped flag keeps MoveNext from entering any
			// later storage.
			if (readers != null && currentStorage > -1 && currentStorage < readers.Length && readers[currentStorage] != null)
			{
				readers[currentStorage].Stop();
			}
		}

		public void Dispose()
		{
			Close();
		}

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
			MultiTableReader reader = null;
			object newRecord = null;
			long startPosition = 0;				// used for calculating size of record
			long recordSize = 0;

			if (currentStorage > -1 && currentStorage < readers.Length)
			{
				reader = readers[currentStorage];
				startPosition = reader.Position;
				newRecord = reader.Read();
				// The record's size is how far this reader's Position moved during the read.
				recordSize = reader.Position - startPosition;
			}

			// A null record means this storage is used up, so the next one is tried; the stopped
			// check ends iteration at that boundary.
			while (newRecord == null)
			{
				if (stopped)
				{
					return false;
				}

				currentStorage++;
				if (currentStorage >= storages.Length)
				{
					return false;
				}
				reader = readers[currentStorage];
				newRecord = reader.Read();
				// Here the new reader's whole Position after its first read is added. For example,
				// an old reader that moved 0 and a new one ending at 40 give recordSize 40.
				recordSize += reader.Position;
			}

			position += recordSize;

			if (newRecord != null)
			{
				lastRecord = newRecord;
				return true;
			}
			return false;
		}
	}
}
