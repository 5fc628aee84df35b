/*
 * Checks a storage's tables and partition files for read errors, out-of-range dates and
 * record-count mismatches, then fixes what it can by trimming or clearing partitions and deleting
 * stray files. Process runs RepairTables first over the normalisation tables and then over the
 * remaining tables. Each pass scans data, queues RepairAction objects in the shared actions list,
 * and runs them through RunRepairActions, which empties the list. Process then deletes undeclared
 * files, drops partitions and tables whose files are gone, and recomputes table record counts.
 * Finally it compares those counts with input hit totals, removes the lock file, calls
 * CheckDamaged when nothing was irreparable, and commits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class StorageRepairTask : Task
    {
        /// <summary>
        /// The single storage being repaired, fixed at construction; Assign copies nothing, so the
        /// constructor is the only way to set it.
        /// </summary>
        private Storage storage;
        private string currentAction = "";

        /// <summary>
        /// Progress counters reported through Position and Size. RepairTables and RunRepairActions
        /// each reset them, so progress restarts for every phase.
        /// </summary>
        private long position = 0;
        private long size = 0;

        /// <summary>
        /// Pending actions shared between the scans and RunRepairActions. Open clears the list so a
        /// rerun does not repeat actions left over from a stopped run.
        /// </summary>
        List<RepairAction> actions = new List<RepairAction>();

        public StorageRepairTask(Storage storage)
        {
            this.storage = storage;
        }

        public override string Name
        {
            get { return "Storage Repair"; }
        }

        public override string CurrentAction
        {
            get { return currentAction; }
        }

        public override bool IsOneShot
        {
            get { return true; }
        }

        protected override long Position
        {
            get { return position; }
        }

        protected override long Size
        {
            get { return size; }
        }

        public override void Assign(Task source)
        {
        }

        public override void Open()
        {
            actions.Clear();
        }

        public override void Process()
        {
            List<Table> allTables = new List<Table>(storage.GetTables(true));
            // Iterating backwards lets RemoveAt drop normalisation tables without shifting entries
            // not yet visited.
            for (int n = allTables.Count - 1; n > -1; n--)
                if (allTables[n].OriginType == typeof(NormalisedItem))
                    allTables.RemoveAt(n);

            Table[] tables = allTables.ToArray();
            Table[] normalisationTables = storage.GetTables(typeof(NormalisedItem));

            bool irreparable = false;

            // Check normalisation tables
            Trace.WriteLine(string.Format("Repairing normalisation tables in storage {0}", storage.DisplayName));
            // Normalisation tables are repaired in their own pass before the others. The |= keeps
            // the result irreparable once any pass reports it.
            irreparable |= RepairTables(normalisationTables);

            // Check real tables
            Trace.WriteLine(string.Format("Repairing system and user tables in storage {0}", storage.DisplayName));
            irreparable |= RepairTables(tables);

            // Look for the dead
            Trace.WriteLine(string.Format("Searching for undeclared tables in storage {0}", storage.DisplayName));
            currentAction = "Searching for undeclared tables...";
            // Only files at the top level of the storage folder are checked, and names without a
            // dot are left alone.
            foreach (string file in Directory.GetFiles(storage.Location))
            {
                string name = Path.GetFileName(file);
                if (name.Contains("."))
                {
                    string[] split = name.Split('.');
                    // A recognised name has exactly three dot-separated parts. For "a.b.c" the
                    // table is looked up by "a", and some partition of that table must have the
                    // filename "a.b"; otherwise the file is queued for deletion. Names with any
                    // other part count, or whose table is unknown, are deleted outright.
                    if (split.Length == 3)
                    {
                        string tableName = split[0] + "." + split[1];
                        Table table = storage.GetTable(split[0]);
                        if (table != null)
                        {
                            bool match = false;
                            foreach (DataGroup partition in storage.GetDataGroups(table))
                                if (partition.Filename == tableName)
                                {
                                    match = true;
                                    break;
                                }
                            if (!match)
                                actions.Add(new DeleteFileAction(storage, file));
                        }
                        else
                            actions.Add(new DeleteFileAction(storage, file));
                    }
                    else
                        actions.Add(new DeleteFileAction(storage, file));
                }
            }
            // The deletions run now, before the missing-file check below looks at partition
            // streams.
            RunRepairActions();

            // Check if any tables are completely missing files
            Trace.WriteLine(string.Format("Checking for missing files in storage {0}", storage.DisplayName));
            currentAction = "Checking for missing files...";
            foreach (Table table in storage.GetTables(true))
            {
                // Stays true only if no partition of the table survives, which includes a table
                // that has no partitions at all.
                bool missing = true;

                foreach (DataGroup group in storage.GetDataGroups(table))
                {
                    bool fileMissing = false;

                    string[] streams = group.GetAvailableStreams();
                    // A partition with no streams, or with any stream whose file does not exist,
                    // counts as missing; each absent file is logged as it is found.
                    if (streams.Length == 0)
                        fileMissing = true;
                    else
                        foreach (string streamName in streams)
                            if (fileMissing |= !File.Exists(group.GetStreamLocation(streamName)))
                                Trace.WriteLine(string.Format("Storage is missing referenced file {0}", group.GetStreamLocation(streamName)));

                    if (fileMissing)
                    {
                        Trace.WriteLine(string.Format("Removing partition {0} due to missing data", group.Filename));
                        storage.Delete(group);
                    }
                    else
                        missing = false;
                }

                // System tables are kept even when all of their partitions were removed.
                if (missing && !table.System)
                {
                    Trace.WriteLine(string.Format("Removing table {0} due to missing data", table.Name));
                    storage.Delete(table);
                }
            }

            // Check record count
            Trace.WriteLine(string.Format("Updating record counts for storage {0}", storage.DisplayName));
            currentAction = "Updating record counts...";
            // Each table's record count is reset to the sum of its remaining partitions, so trims
            // and deletions made above are reflected.
            foreach (Table table in storage.GetTables(true))
            {
                long actualRecords = 0;

                foreach (DataGroup group in storage.GetDataGroups(table))
                    actualRecords += group.Records;

                if (table.Records != actualRecords)
                    table.Records = actualRecords;
            }

            // Check inputs for discrepancies
            Trace.WriteLine(string.Format("Checking inputs in storage {0}", storage.DisplayName));
            currentAction = "Checking inputs...";
            InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");
            if (inputs != null)
            {
                // Only a warning is raised on a mismatch; no data is changed to reconcile inputs
                // with tables.
                long recordsInInputs = inputs.GetTotalHits();
                long recordsInTables = 0;

                // Tables whose origin type is SuspendedAnalysisRecord are left out of the table
                // total.
                foreach (Table table in storage.GetTables(false))
                    if (table.OriginType != typeof(SuspendedAnalysisRecord))
                        recordsInTables += table.Records;

                // check record count
                if (recordsInInputs != recordsInTables)
                {
                    Trace.WriteLine(string.Format("Input record count and table record count do not match on storage {0}. Some data may be missing.", storage.DisplayName));
                    Synopsis.Add(string.Format("Total record count on inputs does not match total record count in storage tables. Some data may be missing from the storage. (Inputs have {0:n0} records, tables have {1:n0} records)",
                        recordsInInputs, recordsInTables), SynopsisMessageType.Warning);
                }
            }

            // Unlock
            Trace.WriteLine(string.Format("Unlocking storage {0}", storage.DisplayName));
            currentAction = "Unlocking storage...";
            // The lock file is removed whether or not the storage turned out to be repairable.
            if (File.Exists(storage.LockPath))
                File.Delete(storage.LockPath);

            // Unmark damaged
            if (!irreparable)
            {
                Trace.WriteLine(string.Format("Checking for damage to storage {0}", storage.DisplayName));
                currentAction = "Unmarking storage as damaged...";
                // CheckDamaged is skipped when anything was irreparable, so the storage's damaged
                // state is then left as it is.
                storage.CheckDamaged();
            }

            Trace.WriteLine(string.Format("Committing storage {0}", storage.DisplayName));
            storage.Commit();

            // When the task was stopped and nothing was found irreparable, no closing message is
            // added. An irreparable result is reported even after a stop.
            if (State != TaskState.Running && !irreparable)
                return;

            if (irreparable)
            {
                Trace.WriteLine(string.Format("Storage {0} was deemed irrepairable", storage.DisplayName));
                Synopsis.Add("This storage is not completely repairable. It is recommended that the storage be cleared or recreated.", SynopsisMessageType.Error);
            }
            else
            {
                Trace.WriteLine(string.Format("Storage {0} has been repaired", storage.DisplayName));
                Synopsis.Add("The storage has been repaired.", SynopsisMessageType.Information);
            }
        }

        /// <summary>
        /// Scans every given table and its partitions, queues repair actions, runs them, and
        /// returns true if any table or partition could not be assessed or fixed. Size is
        /// precomputed as each table's records, for the whole-table read, plus each partition's
        /// records times its stream count, for the per-stream reads. This matches how position
        /// advances below.
        /// </summary>
        private bool RepairTables(Table[] tables)
        {
            position = 0;
            size = 0;

            foreach (Table table in tables)
            {
                size += table.Records;

                foreach (DataGroup group in storage.GetDataGroups(table))
                    size += group.Records * group.GetAvailableStreams().Length;
            }

            bool irreparable = false;

            foreach (Table table in tables)
            {
                // A stop request ends the scan before the next table, but the actions queued so
                // far still go to RunRepairActions.
                if (State != TaskState.Running)
                    break;

                // Remembers progress before this table so position can be snapped to the planned
                // amount whatever the scan actually read.
                long checkpoint = position;

                long records = 0;

                bool checkDateRanges = false;

                try
                {
                    Trace.WriteLine(currentAction = string.Format("Determining repair action for {0}", table.Name));
                    // Basic scan over the whole table, we want to determine if it can all be read, cracked, and if it describes proper dates
                    // in the cases where it should
                    using (TableReader reader = storage.GetReader(table))
                    {
                        try
                        {
                            object item;

                            // The loop also ends when the task leaves the Running state, so a stop
                            // does not wait for the whole table to be read.
                            while (State == TaskState.Running && ((item = reader.Read()) != null))
                            {
                                // Only schema-derived records are date checked. A date before the
                                // lower bound, or more than 100 years after now, ends the table
                                // scan after one log line.
                                if (table.OriginType.IsSubclassOf(typeof(BaseSchema)))
                                    if (((BaseSchema)item).DateTime < new DateTime(1969, 12, 31) || ((BaseSchema)item).DateTime > DateTime.Now.AddYears(100))
                                    {
                                        if (checkDateRanges)
                                            break;

                                        checkDateRanges = true;

                                        Trace.WriteLine(string.Format("Sanity check on date value in table {0} failed (found {1})", table.Name, ((BaseSchema)item).DateTime));  
                                        break;
                                    }

                                records++;
                                position++;
                            }
                        }
                        catch
                        {
                            // Any read failure in the whole-table scan is caught here, so the
                            // per-partition checks below still run.
                            checkDateRanges = true;
                        }
                    }

                    // Advancing by the declared record count keeps progress aligned with Size even
                    // when the scan stopped early.
                    position = checkpoint + table.Records;
                    checkpoint = position;

                    // Store all checks for complete failure
                    foreach (DataGroup group in storage.GetDataGroups(table))
                    {
                        Trace.WriteLine(currentAction = string.Format("Determining repair action for {0}", group.Filename));

                        if (State != TaskState.Running)
                            break;

                        bool repairRequired = false;

                        // highestRecordCount starts at long.MaxValue and drops to the smallest
                        // non-zero record count read from any checked stream. That is the length
                        // every stream can be trimmed to.
                        long lowestRecordCount = 0;
                        long highestRecordCount = long.MaxValue;

                        try
                        {
                            foreach (string streamName in group.GetAvailableStreams())
                            {
                                if (State != TaskState.Running)
                                    break;

                                string filename = Path.GetFileName(group.GetStreamLocation(streamName));

                                long recordsInStream = 0;

                                StorageOptions options = StorageOptions.Read;

                                switch (streamName)
                                {
                                    // The app and content streams are not read, so they never
                                    // lower the trim length or trigger a repair here.
                                    case "app":
                                        continue;

                                    case "content":
                                        continue;

                                    // Reading the fixed stream adds Content to the options and
                                    // reading the variable stream adds Attributes; any other
                                    // stream name is read with Read alone.
                                    case "fixed":
                                        options |= StorageOptions.Content;
                                        break;

                                    case "variable":
                                        options |= StorageOptions.Attributes;
                                        break;
                                }

                                using (Filer filer = new Filer(storage, table, group, FileAccess.Read, options))
                                {
                                    try
                                    {
                                        object record;

                                        while (State == TaskState.Running && ((record = filer.Read()) != null))
                                        {
                                            if (table.OriginType.IsSubclassOf(typeof(BaseSchema)))
                                                if ((options & StorageOptions.Content) == StorageOptions.Content && ((BaseSchema)record).DateTime < new DateTime(1969, 12, 31) || ((BaseSchema)record).DateTime > DateTime.Now.AddYears(100))
                                                {
                                                    if (repairRequired)
                                                        break;

                                                    repairRequired = true;

                                                    Trace.WriteLine(string.Format("Sanity check on date value in stream {0} failed (found {1})", Path.GetFileName(group.GetStreamLocation(streamName)), ((BaseSchema)record).DateTime));
                                                    break;
                                                }

                                            if ((options & StorageOptions.Content) == StorageOptions.Content)
                                                lowestRecordCount++;

                                            position++;
                                            recordsInStream++;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A read error marks the partition for repair but keeps
                                        // the records counted before the error, so a trim can
                                        // still keep them.
                                        Trace.WriteLine(string.Format("Error while reading {0}: {1}", filename, e.ToString()));
                                        repairRequired = true;
                                    }
                                }

                                // A stream holding more or fewer records than the partition
                                // declares needs repair. For example, a partition declaring 100
                                // records whose fixed stream reads 100 and variable stream reads
                                // 90 needs repair, with highestRecordCount 90.
                                if (recordsInStream != group.Records)
                                    repairRequired = true;

                                // Empty streams are ignored when choosing the trim length, so one
                                // empty stream does not drag the partition down to zero records.
                                if (recordsInStream > 0)
                                    highestRecordCount = Math.Min(highestRecordCount, recordsInStream);
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(string.Format("Error while reading {0}: {1}", group.Filename, e.ToString()));
                            repairRequired = true;
                        }

                        if (repairRequired)
                        {
                            if (highestRecordCount == 0)
                            {
                                actions.Add(new ClearPartitionAction(storage, group));
                                Trace.WriteLine(string.Format("Adding action: Clear partition {0}", group.Filename));
                            }
                            else if (highestRecordCount < long.MaxValue)
                            {
                                // With one partition the table total decides. A table of 100, a
                                // partition of 100 and a readable 90 gives a trim to 90, while a
                                // table total already equal to 90 needs no action. A readable
                                // count above the table total trims to the declared count. With
                                // several partitions, each is trimmed to the smaller of its
                                // declared and readable counts, so 120 readable over 100 declared
                                // trims to 100.
                                if (storage.GetDataGroups(table).Length == 1)
                                {
                                    // if single partition, trim to the highest record count

                                    if (table.Records != highestRecordCount)
                                    {
                                        if (highestRecordCount > table.Records)
                                        {
                                            Trace.WriteLine(string.Format("Adding action: Trim partition {0} to {1} records", group.Filename, group.Records));
                                            actions.Add(new TrimPartitionAction(storage, table, group, group.Records));
                                        }
                                        else
                                        {
                                            Trace.WriteLine(string.Format("Adding action: Trim partition {0} to {1} records", group.Filename, highestRecordCount));
                                            actions.Add(new TrimPartitionAction(storage, table, group, highestRecordCount));
                                        }
                                    }
                                    else
                                        Trace.WriteLine(string.Format("No action: Partition {0} is healthy", group.Filename));
                                }
                                else
                                {
                                    // if not single partition, trim to the lowest record count

                                    if (highestRecordCount > group.Records)
                                    {
                                        Trace.WriteLine(string.Format("Adding action: Trim partition {0} to {1} records", group.Filename, group.Records));
                                        actions.Add(new TrimPartitionAction(storage, table, group, group.Records));
                                    }
                                    else
                                    {
                                        Trace.WriteLine(string.Format("Adding action: Trim partition {0} to {1} records", group.Filename, highestRecordCount));
                                        actions.Add(new TrimPartitionAction(storage, table, group, highestRecordCount));
                                    }
                                }
                            }
                            else
                            {
                                // When no checked stream yielded any records there is no length to
                                // trim to, so the partition is left alone and the storage is
                                // reported irreparable.
                                Trace.WriteLine(string.Format("No action: Partition {0} was unreadable, repair is not possible", group.Filename));
                                irreparable = true;
                            }
                        }
                        else
                            Trace.WriteLine(string.Format("No action: Partition {0} is healthy", group.Filename));

                        // Progress is snapped to the partition's planned share regardless of how
                        // far its reads got.
                        position = checkpoint + group.Records * group.GetAvailableStreams().Length;
                        checkpoint = position;
                    }

                }
                catch (Exception e)
                {
                    // A failure outside the per-partition handlers, such as opening the table
                    // reader, marks the result irreparable, and the remaining tables are still
                    // checked.
                    Synopsis.Add(string.Format("Failed to determine repair action for table {0}: {1}", table.Name, e.Message), SynopsisMessageType.Error);
                    Trace.WriteLine(string.Format("Failed to determine repair action for table {0}: {1}", table.Name, e.ToString()));
                    irreparable = true;
                }
            }

            // Actions run once per call, after every given table has been scanned.
            RunRepairActions();

            return irreparable;
        }

        /// <summary>
        /// Logs the queued actions, then performs them in order, with progress measured in actions.
        /// </summary>
        private void RunRepairActions()
        {
            Trace.WriteLine("Repair actions to be taken;");
            foreach (RepairAction action in actions)
                Trace.WriteLine("\t" + action.ToString());

            Trace.WriteLine("Repairing storage");
            currentAction = "Repairing storage...";

            position = 0;
            size = actions.Count;

            foreach (RepairAction action in actions)
            {
                try
                {
                    Trace.WriteLine(action.ToString());
                    // A stop request returns before the list is cleared, leaving the unrun actions
                    // in place until Open clears them.
                    if (State != TaskState.Running)
                        return;
                    currentAction = "Repairing - " + action;

                    action.Perform();
                }
                catch (Exception e)
                {
                    // A failing action is logged and added to the synopsis, and the remaining
                    // actions still run.
                    Trace.WriteLine(string.Format("Error while repairing storage (Action {0}): {1}", action.ToString(), e.ToString()));
                    Synopsis.Add(string.Format("Error during action '{0}': {1}", action.ToString(), e.Message), SynopsisMessageType.Error);
                }
                position++;
            }

            // Throw away any remaining actions (on the assumption that the user wants to stop
            actions.Clear();
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Base for queued repair steps; each holds the storage it acts on and does nothing until
        /// Perform is called.
        /// </summary>
        abstract class RepairAction
        {
            protected Storage storage;

            public abstract void Perform();

            public RepairAction(Storage storage)
            {
                this.storage = storage;
            }
        }

        class ClearPartitionAction : RepairAction
        {
            DataGroup partition;

            public ClearPartitionAction(Storage storage, DataGroup partition)
                : base(storage)
            {
                this.partition = partition;
            }

            /// <summary>
            /// Deletes every stream file of the partition and sets its record count to zero,
            /// leaving the partition itself declared in the storage.
            /// </summary>
            public override void Perform()
            {
                foreach (string streamName in partition.GetAvailableStreams())
                    File.Delete(partition.GetStreamLocation(streamName));
                partition.Records = 0;
            }

            public override string ToString()
            {
                return "Clearing partition " + partition.Filename;
            }
        }

        class TrimPartitionAction : RepairAction
        {
            Table table;
            DataGroup partition;
            long records;

            public TrimPartitionAction(Storage storage, Table table, DataGroup partition, long records)
                : base(storage)
            {
                this.table = table;
                this.partition = partition;
                this.records = records;
            }

            /// <summary>
            /// Reads up to the requested number of records through a Filer opened on all streams,
            /// notes where each stream stopped, then cuts each file to that length. Read errors are
            /// swallowed, so fewer records than requested may be kept. Records is then set to the
            /// count actually read.
            /// </summary>
            public override void Perform()
            {
                long recordsRead = 0;

                Dictionary<string, long> positions = new Dictionary<string, long>();

                using (Filer filer = new Filer(storage, table, partition, FileAccess.Read, StorageOptions.Read | StorageOptions.Content | StorageOptions.Application | StorageOptions.Attributes))
                {
                    try
                    {
                        while (recordsRead < records && filer.Read() != null)
                            recordsRead++;
                    }
                    catch
                    {
                    }

                    // Stream positions are captured before the Filer is disposed, and the files
                    // are reopened read-write afterwards. A stream the Filer does not return is
                    // left untrimmed.
                    foreach (string streamName in partition.GetAvailableStreams())
                    {
                        Stream stream = filer.GetStream(streamName);
                        if (stream != null)
                            positions[streamName] = stream.Position;
                    }
                }

                // Truncating to the captured position drops everything after the last record read
                // in that stream.
                foreach (string streamName in positions.Keys)
                    using (Stream stream = new FileStream(partition.GetStreamLocation(streamName), FileMode.Open, FileAccess.ReadWrite))
                        stream.SetLength(positions[streamName]);

                partition.Records = recordsRead;
            }

            public override string ToString()
            {
                return string.Format("Trimming partition {0} to {1:n0} records", partition.Filename, records);
            }
        }

        class DeleteFileAction : RepairAction
        {
            string filename;

            public DeleteFileAction(Storage storage, string filename)
                : base(storage)
            {
                this.filename = filename;
            }

            /// <summary>
            /// A file that no longer exists is skipped, so the action still works if the file was
            /// already removed.
            /// </summary>
            public override void Perform()
            {
                if (File.Exists(filename))
                    File.Delete(filename);
            }

            public override string ToString()
            {
                return string.Format("Deleting file {0}", Path.GetFileName(filename));
            }
        }
    }
}
