using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using SyviNia.Analyzer;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Lets user delete a storage from a given location
    /// </summary>
    public class StorageDeletionTask : Task, ISyviNiaXml
    {
        /// <summary>
        /// Holds the text reported through CurrentAction; it stays null until Process starts
        /// deleting.
        /// </summary>
        private string   currentAction = null;
        private string[] storages = new string[0];
        /// <summary>
        /// Full locations resolved in Open, one per entry in storages and in the same order, so
        /// Process can pair them by index.
        /// </summary>
        List<string> storagesLocations = new List<string>();
        public StorageDeletionTask() { }
        public StorageDeletionTask(StorageDeletionTask source)
        {
            // The array is shared with the source rather than copied, so changes to its elements
            // show in both tasks.
            storages = source.storages;
        }
        public StorageDeletionTask(XmlReader reader) { Read(reader); }

        public override string ImageName { get { return "ModuleStorages"; } }
        public override string Name { get { return "Deleting Storage"; } }
        /// <summary>
        /// Gets the current task being perfomed.
        /// </summary>
        public override string CurrentAction { get { return currentAction; } }
        /// <summary>
        /// Gets a value indicating whether the task has been configured for execution.
        /// </summary>
        public override bool IsConfigured { get { return storages.Length != 0 || storagesLocations != null && storagesLocations.Count > 0; } }
        /// <summary>
        /// Compiles a description of the task.
        /// </summary>
        /// <param name="caption">Name of schedule.</param>
        public override string Description(string caption)
        {
            // Example: storages "C:\a\One" and "D:\Two" give "Delete these storages: 'One',
            // 'Two'".
            string temp = "Delete these storages: ";

            string storageNames = "";
            // HACK:  spoiler, we need to show storage names, not locations:
            foreach (string location in storages)
                storageNames += ", '" + Path.GetFileName(location) + "'";
            // Every name is written with a leading ", ", so trimming commas and spaces from both
            // ends removes the first separator.
            storageNames = storageNames.Trim(',', ' ');

            if (storages.Length == 0)
                temp += "{no Storage Selected}";
            else
                temp += storageNames;
            return temp;
        }
        /// <summary>
        /// Copies the state of given task to this one.
        /// </summary>
        /// <param name="source">Task to copy from.</param>
        public override void Assign(Task source) { storages = ((StorageDeletionTask)source).storages; }
        /// <summary>
        /// Gets a value indicating whether the execution of a task can be performed more than once.
        /// </summary>
        public override bool IsOneShot { get { return true; } }
        /// <summary>
        /// Gets or sets the storage being deleted.
        /// </summary>
        public string[] Storages { get { return storages; } set { storages = value; } }
        /// <summary>
        /// Called before the task executes.  Used to setup processing environment.
        /// </summary>
        public override void Open()
        {
            if (storagesLocations == null)
                storagesLocations = new List<string>();
            
            System.Diagnostics.Trace.WriteLine("DeleteStorageTask: Gathering Storage Locations.");
            // Each location is resolved against StartTime, so the same storage name can map to a
            // different folder depending on when the task runs.
            for (int i = 0; i < Storages.Length; i++)
                storagesLocations.Add(Analyzer.Storages.GetFullyFormedStorageLocation(Storages[i], StartTime));
            System.Diagnostics.Trace.WriteLine("DeleteStorageTask: Storage Locations Gathered.");
        }
        /// <summary>
        /// Executes the task.  Do not override this method.

        /// </summary>
        public override void Process()
        {
            // An empty list only adds a note to the synopsis; the loop below then runs zero times
            // and the completion message is still added.
            if (storagesLocations.Count == 0)
            {
                System.Diagnostics.Trace.WriteLine("DeleteStorageTask: No Storage Locations found.");
                Synopsis.Add("No storages selected for deletion");
            }

            int cntr = 0;
            foreach (string location in storagesLocations)
            {
                // cntr keeps the display name in step with the location; this depends on Open
                // having added exactly one location per storage.
                string storageName = Storages[cntr];
                currentAction = String.Format("Deleting {0}", location);
                System.Diagnostics.Trace.WriteLine("DeleteStorageTask: Deleting Storage, " + storageName + ", from Location : " + location);

                // An open storage is dropped from the open list before its folder is deleted, so
                // the analyzer keeps no entry for a deleted folder.
                int index = Analyzer.Storages.IndexOf(location);
                if (index > -1)
                {
                    System.Diagnostics.Trace.WriteLine("DeleteStorageTask: Storage is open; Removing it from open storage list.");
                    Analyzer.Storages.RemoveAt(index);
                }
                
                // A failure on one storage is recorded in the synopsis and the loop goes on with
                // the rest.
                try
                {
                    if (Directory.Exists(location))
                    {
                        Directory.Delete(location, true);
                        currentAction = (String.Format("Storage: {0} deleted.", storageName));
                        System.Diagnostics.Trace.WriteLine("DeleteStorageTask: " + (String.Format("Storage: {0} deleted.", storageName)));
                    }
                    else
                    {
                        currentAction = String.Format("Storage: {0} not found.", storageName);
                        System.Diagnostics.Trace.WriteLine("DeleteStorageTask: " + String.Format("Storage: {0} not found.", storageName));
                    }

                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine("DeleteStorageTask: Problem deleting storage: " + exc.ToString());

                    Synopsis.Add("Problem deleting storage: ", exc);
                }
                cntr++;
            }
           Synopsis.Add("Delete Storage task complete");
        }
        /// <summary>
        /// Called after the task has executed.  Used to tidy up processing environment.
        /// </summary>
        public override void Close()
        {
            System.Diagnostics.Trace.WriteLine("DeleteStorageTask: Closing");
            // Setting the list to null is why Open recreates it when it is missing, so a later run
            // does not throw.
            storagesLocations.Clear();
            storagesLocations = null;
        }
        /// <summary>
        /// Loads task settings from XML.
        /// </summary>
        /// <param name="reader">XML reader to use.</param>
        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("StorageDeletionTask");
            // Unknown child elements are skipped, so settings written with extra elements can
            // still be read.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                string name = reader.Name;
                if (name == "Storages")
                    storages = XmlSupport.ReadStringArray(reader, "Storages");
                else
                    reader.Skip();
            }
            reader.ReadEndElement();
        }
        /// <summary>
        /// Writes task settings as XML.
        /// </summary>
        /// <param name="writer">XML writer to use.</param>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("StorageDeletionTask");
            XmlSupport.WriteStringArray(writer, "Storages", storages);
            writer.WriteEndElement();
        }
    }
}
