/*
 * Runs a one-shot purge that deletes date partitions from the chosen storages and removes the
 * matching per-date entries from each storage's input metadata. Open copies the task's start time
 * into the settings and resolves every configured storage path. Process then walks each storage's
 * schema tables, asks the settings whether each partition's date should go, and deletes those
 * partitions. It then prunes the inputs and commits that storage before moving to the next one.
 * Close drops the resolved storages, and the running record total is reported once at the end of
 * Process.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyviNia.Database;
using SyviNia.Library;
using System.IO;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader;
using SyviNia.Common;
using SyviNia.Common.Queries;
using System.Diagnostics;
using SyviNia.Analyzer.Classes;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class StoragePurgeTask : Task, ISyviNiaXml
    {
        /// <summary>
        /// Starts as fresh default settings, so a task built with the parameterless constructor has
        /// no storages and reports IsConfigured false until settings are assigned.
        /// </summary>
        private StoragePurgeTaskSettings settings = new StoragePurgeTaskSettings();
        private string currentAction;
        private Storage[] storages;
        private long totalPurgedRecords;

        public StoragePurgeTask()
        {
        }

        public StoragePurgeTask(StoragePurgeTaskSettings settings)
        {
            // A clone is kept so that later reassigning properties on the caller's settings object
            // does not alter this task's mode, dates or counts.
            this.settings = (StoragePurgeTaskSettings)settings.Clone();
        }

        public StoragePurgeTask(XmlReader reader)
        {
            Read(reader);
        }

        public override string ImageName
        {
            get { return "ModuleStorages"; }
        }

        public override string Name
        {
            get { return "Purge Storage"; }
        }

        public override string CurrentAction
        {
            get { return currentAction; }
        }

        public override bool IsConfigured
        {
            get { return settings.Storages.Length != 0; }
        }

        /// <summary>
        /// Builds the summary from the mode and storage list. For example, Relative with count 2
        /// and unit Day over three storages gives "Purge data older than 2 days from 3 storages".
        /// All adds no date phrase at all.
        /// </summary>
        public override string Description(string caption)
        {
            string message = "Purge data";

            switch(settings.Mode)
            {
                case StoragePurgeMode.After: message += " after " + settings.Start; break;
                case StoragePurgeMode.Before: message += " before " + settings.End; break;
                case StoragePurgeMode.Range: message += " between " + settings.Start + " and " + settings.End; break;
                case StoragePurgeMode.Relative: message += " older than " + settings.RelativeCount + " " + settings.RelativeUnit.ToString().ToLower() + (settings.RelativeCount != 1 ? "s" : ""); break;
            }

			message += " from ";

			if (settings.Storages.Length == 0)
				message += "nothing";
			else if (settings.Storages.Length == 1)
				message += Path.GetFileName(settings.Storages[0]);
			else
				message += string.Format("{0:n0} storages", settings.Storages.Length);

            return message;
        }

        public StoragePurgeTaskSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public override void Assign(Task source)
        {
            // The cast throws if the source is a different task type, and cloning keeps the two
            // tasks' settings independent afterwards.
            settings = ((StoragePurgeTask)source).Settings.Clone() as StoragePurgeTaskSettings;
        }

        public override bool IsOneShot
        {
            get { return true; }
        }

        public override void Open()
        {
            // The Relative mode measures its cutoff from TaskTime, so it must be set here before
            // any ShouldPurge call in Process.
            settings.TaskTime = StartTime;

            totalPurgedRecords = 0;

            // The resolved storages keep the same order as the configured paths and are used by
            // Process until Close clears them.
            storages = new Storage[settings.Storages.Length];

            for (int n = 0; n < settings.Storages.Length; n++)
				storages[n] = Analyzer.Storages.GetTaskStorage(settings.Storages[n], true,  this);
        }

        public override void Process()
        {
            foreach (Storage storage in storages)
            {
                currentAction = string.Format("Purging {0}", storage.DisplayName);

                foreach (Table table in storage.GetTables(typeof(BaseSchema)))
				{
                    currentAction = string.Format("Purging {0} - Table {1}", storage.DisplayName, Info.GetSchemaName(table.OriginType));

					// The table's partition key names are searched for the date key to find where
					// the date sits in each partition's key values. If the keys were the date key
					// followed by one other key, the index is 0.
					int dateIndex = Array.IndexOf(table.Partition, "[DateTime.Date]");

					if (dateIndex == -1)
					{
						// Only this table is skipped, so the other tables of the same storage are
						// still checked and purged.
						Synopsis.Add(string.Format("Storage {0} is not partitioned by date, unable to purge", storage.DisplayName), SynopsisMessageType.Warning);
						continue;
					}

                    foreach (DataGroup partition in storage.GetDataGroups(table))
                    {
                        DateTime partitionDate = (DateTime)((object[])partition.Partition)[dateIndex];

                        currentAction = string.Format("Purging {0} - Table {1} - Checking partition {2}", storage.DisplayName, Info.GetSchemaName(table.OriginType), partitionDate);

                        if (settings.ShouldPurge(partitionDate))
                        {
                            currentAction = string.Format("Purging {0} - Table {1} - Purging partition {2}", storage.DisplayName, Info.GetSchemaName(table.OriginType), partitionDate);

                            Trace.WriteLine(string.Format("Purging partition {0} from storage {1}", new FieldValues((object[])partition.Partition), storage.DisplayName));
                            // The record count is taken before Delete so it is added while the
                            // partition still exists.
                            totalPurgedRecords += partition.Records;
                            storage.Delete(partition);
                        }
                    }
                }

                // Cull inputs
                InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");

                // Storages without input metadata skip the cleanup but are still committed below.
                if (inputs != null)
                {
                    currentAction = string.Format("Purging {0} - Cleaning up inputs", storage.DisplayName);

                    PurgeInputs(inputs);
                }

                // Committing per storage saves each storage's partition deletions and input
                // changes together before the next storage is processed.
                storage.Commit();
            }

			Synopsis.Add(string.Format("Purged {0:n0} records", totalPurgedRecords), SynopsisMessageType.Information);
        }

        private void PurgeInputs(InputCollection inputs)
        {
            // Walks the input tree depth-first, recursing into containers; only inputs with
            // per-date entries are changed.
            foreach (Input child in inputs)
            {
                if (child is InputContainer)
                    PurgeInputs(((InputContainer)child).Inputs);
                else if (child.DateInfo.Count > 0)
                {
                    // The keys are copied into a list first so entries can be removed from
                    // DateInfo inside the loop.
                    foreach (DateTime dateStamp in new List<DateTime>(child.DateInfo.Keys))
                        if (settings.ShouldPurge(dateStamp))
                        {
                            InputDateInfo info = child.DateInfo[dateStamp];
                            // The input's byte and hit totals and the global log size are each
                            // reduced by the removed day's figures, so they keep matching the
                            // remaining dates.
                            child.TotalBytesUsed -= info.Size;
                            child.TotalHits -= info.Records;
                            Analyzer.Storages.IncrementTotalLogSize(-info.Size);
                            child.DateInfo.Remove(dateStamp);
                        }
                }
            }
        }

        public override void Close()
        {
            storages = null;
        }

        public void Read(XmlReader reader)
        {
            // Elements other than the settings element are skipped, and a missing settings element
            // leaves the default settings in place.
            reader.ReadStartElement("StoragePurgeTask");
            while (reader.NodeType != XmlNodeType.EndElement)
                switch (reader.Name)
                {
                    case "StoragePurgeTaskSettings": settings = new StoragePurgeTaskSettings(reader); break;
                    default: reader.Skip(); break;
                }
            reader.ReadEndElement();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("StoragePurgeTask");
            settings.Write(writer);
            writer.WriteEndElement();
        }
    }
}
