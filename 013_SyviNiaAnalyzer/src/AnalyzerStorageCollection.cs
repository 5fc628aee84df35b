/*
 * Keeps a collection of Storage objects that also tracks the summed byte size of each storage's
 * "inputs" metadata, and resolves storage names into on-disk locations. The insert, remove and
 * clear hooks adjust the running total under a lock, so TotalLogSize follows the collection's
 * contents. The GetTaskStorage overloads all end in one path. A task is reduced to its root's
 * start time, and the name is expanded by GetFullyFormedStorageLocation. The result is then looked
 * up in the collection, opened from disk, or created when forced.
 */
using System;
using System.Collections;
using System.IO;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer
{
    public class AnalyzerStorageCollection : StorageCollection
    {
        /// <summary>
        /// Sum of GetTotalBytes over the inputs of the held storages. It is read and written only
        /// while holding logSizeLock, since a 64-bit update is not guaranteed to be atomic.
        /// </summary>
        private long totalLogSize;
        private object logSizeLock = new object();

        public AnalyzerStorageCollection()
        {
            this.totalLogSize = 0;
        }

        #region Internal add/remove

        /// <summary>
        /// The value must be a Storage, and its "inputs" metadata must be an InputCollection or
        /// null, or the cast throws. A storage with no inputs adds nothing.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);

            InputCollection inputs = (InputCollection)((Storage)value).GetMetaData("inputs");

            if (inputs != null)
            {
                IncrementTotalLogSize(inputs.GetTotalBytes());
            }
        }

        /// <summary>
        /// Subtracts the same byte count that OnInsert added, by passing a negated amount to
        /// IncrementTotalLogSize.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            base.OnRemove(index, value);

            InputCollection inputs = (InputCollection)((Storage)value).GetMetaData("inputs");

            if (inputs != null)
            {
                IncrementTotalLogSize(-inputs.GetTotalBytes());
            }
        }

        /// <summary>
        /// Sets the total straight to zero instead of subtracting per storage, since every storage
        /// leaves at once.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();

            ResetTotalLogSize();
        }

        #endregion

        public long TotalLogSize
        {
            get
            {
                lock (logSizeLock)
                {
                    return this.totalLogSize;
                }
            }
        }

        public void IncrementTotalLogSize(long amount)
        {
            lock (logSizeLock)
            {
                this.totalLogSize += amount;
            }
        }

        public void ResetTotalLogSize()
        {
            lock (logSizeLock)
            {
                this.totalLogSize = 0;
            }
        }

        public Storage GetTaskStorage(string storageName, Task task)
        {
            return GetTaskStorage(storageName, false, task);
        }

        /// <summary>
        /// Walks up to the root task so that every subtask resolves ?d to the same date, the root's
        /// StartTime. A null task yields null.
        /// </summary>
        public Storage GetTaskStorage(string storageName, bool force, Task task)
        {
            if (task == null)
            {
                return null;
            }

            while (task.Parent != null)
            {
                task = task.Parent;
            }

            return GetTaskStorage(storageName, force, task.StartTime);
        }
        
        /// <summary>
        /// Expands a storage name into a path. A leading "?d " is moved onto the last path segment,
        /// so "?d logs\web" becomes "logs\?d web". Every "?d" is then replaced by startTime in
        /// yyyy-MM-dd form, ReportTask.FormatDateParams is applied, and a relative result is placed
        /// under Analyzer.Paths["Storages"]. storageName must not be null.
        /// </summary>
        public string GetFullyFormedStorageLocation(string storageName, DateTime startTime)
        {
            if (storageName.StartsWith("?d ", StringComparison.Ordinal))
            {
                storageName = storageName.Substring(3);
                storageName = Path.Combine(
                    Path.GetDirectoryName(storageName),
                    "?d " + Path.GetFileName(storageName));
            }

            string location = ReportTask.FormatDateParams(
                storageName.Replace("?d", startTime.ToString("yyyy-MM-dd"))
                );

            if (!Path.IsPathRooted(location))
            {
                location = Path.Combine(Analyzer.Paths["Storages"], location);
            }

            return location;
        }

        /// <summary>
        /// Returns what the collection gives for the expanded location. Failing that, it opens a
        /// storage that exists on disk, or, only when force is true, creates one after the
        /// free-space check and throws if that check fails. With force false and nothing on disk it
        /// returns null. A storage opened or created here is not added to this collection.
        /// </summary>
        public Storage GetTaskStorage(string storageName, bool force, DateTime startTime)
        {
            string location = GetFullyFormedStorageLocation(storageName, startTime);
            
            Storage storage = base[location];

            if (storage == null)
            {
                if (Storage.IsStorage(location))
                {
                    storage = Storage.Open(location);
                }
                else if (force)
                {
                    if (!Analyzer.MinHDSpaceCheck(location))
                    {
                        throw new Exception(Analyzer.MinHDSizeMessage);
                    }

                    storage = Storage.Create(location);
                }
            }

            return storage;
        }

        /// <summary>
        /// True only for an index inside the collection: with Count 3, indexes 0 through 2 pass
        /// while -1 and 3 fail.
        /// </summary>
        public bool Valid(int p)
        {
            return p > -1 && p < this.Count;
        }

        /// <summary>
        /// Sorts InnerList in place by DisplayName, ignoring case. This skips the insert and remove
        /// hooks, and the total stays correct because the set of storages does not change.
        /// </summary>
        public void Sort()
        {
            InnerList.Sort(new StorageNameComparer());
        }

        private class StorageNameComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return string.Compare(
                    ((Storage)x).DisplayName,
                    ((Storage)y).DisplayName,
                    true
                );
            }
        }
    }
}
