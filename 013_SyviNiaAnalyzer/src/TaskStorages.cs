/*
 * Keeps a list of storage location strings and turns them into opened Storage objects. Entries may
 * be relative to the Storages path, contain date parameters for ReportTask.FormatDateParams, or
 * end in a * pattern that expands to every matching storage directory. OpenAll resolves the list,
 * and GetStorageGuids and GetIncludedMembers build on its result. SearchDirectory adds storages
 * found on disk, and the list itself is saved as a taskStorages element.
 */
using System;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using System.Collections;
using System.IO;
using System.Xml;
using System.Diagnostics;
using SyviNia.Database;
using SyviNia.Library;
using Task = SyviNia.Analyzer.Classes.Tasks.Task;

namespace SyviNia.Analyzer
{
    public class TaskStorages : UsefulStringCollection
    {
        public TaskStorages()
        {
        }

        /// <summary>
        /// Every item of collection must be a Storage; only its Location is kept.
        /// </summary>
        public TaskStorages(ICollection collection)
        {
            foreach (Storage storage in collection)
            {
                Add(storage.Location);
            }
        }

        /// <summary>
        /// Joins the formatted file-name part of each entry with Separator, then removes the
        /// trailing separator. An empty list yields "".
        /// </summary>
        public string GetDisplayNames()
        {
            System.Text.StringBuilder sb =
                new System.Text.StringBuilder();

            foreach (string storage in this)
            {
                sb.Append(ParamString.Format(Path.GetFileName(storage)));
                sb.Append(Separator);
            }

            if (sb.Length >= Separator.Length)
            {
                sb.Remove(sb.Length - Separator.Length, Separator.Length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds each immediate subdirectory that is a storage and not yet listed; it does not
        /// recurse. An error on one subdirectory is traced and that subdirectory is skipped. An
        /// error listing the directory is traced and ends the scan, keeping what was already added.
        /// </summary>
        public void SearchDirectory(string directory)
        {
            try
            {
                foreach (DirectoryInfo subdir in new DirectoryInfo(
                    directory).GetDirectories())
                {
                    if (this.IndexOf(subdir.FullName) == -1)
                    {
                        try
                        {
                            if (Storage.IsStorage(subdir.FullName))
                            {
                                this.Add(subdir.FullName);
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("TaskStorages.SearchDirectory: Error while adding " + subdir.FullName + ": " + ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskStorages.SearchDirectory: Error while searching " + directory + ": " + ex.ToString());
            }
        }

        /// <summary>
        /// Results follow the order of the entries. A pattern entry contributes its matches in the
        /// order Directory.GetDirectories returns them.
        /// </summary>
        public Storage[] OpenAll()
        {
            System.Collections.Generic.List<Storage> storages =
                new System.Collections.Generic.List<Storage>();

            for (int i = 0; i < this.Count; i++)
            {
                string location = ReportTask.FormatDateParams(this[i]);

                if (!Path.IsPathRooted(location))
                {
                    location = Path.Combine(Analyzer.Paths["Storages"], location);
                }

                // The * pattern is matched against names in the parent directory only. A storage
                // already in Analyzer.Storages is reused, a match that is no storage is skipped,
                // and nothing is created here.
                if (location.Contains("*"))
                {
                    foreach (string subLocation in Directory.GetDirectories(Path.GetDirectoryName(location), Path.GetFileName(location)))
                    {
                        Storage storage = Analyzer.Storages[subLocation];

                        if (storage == null && Storage.IsStorage(subLocation))
                        {
                            storage = Storage.Open(subLocation);
                        }

                        if (storage != null)
                        {
                            storages.Add(storage);
                        }
                    }
                }
                else
                {
                    // Only this branch goes through GetTaskStorage. That call also replaces ?d
                    // with the current date and, with force true, creates a missing storage or
                    // throws when Analyzer.MinHDSpaceCheck fails.
                    Storage storage = Analyzer.Storages.GetTaskStorage(location, true, DateTime.Now);
                    storages.Add(storage);
                }
            }

            return storages.ToArray();
        }
        
        /// <summary>
        /// Resolves entries the same way as OpenAll(), except that non-pattern entries take their
        /// ?d date from the root of task rather than from the current time.
        /// </summary>
        public Storage[] OpenAll(Task task)
        {
            System.Collections.Generic.List<Storage> storages =
                new System.Collections.Generic.List<Storage>();

            for (int i = 0; i < this.Count; i++)
            {
                string location = ReportTask.FormatDateParams(this[i]);

                if (!Path.IsPathRooted(location))
                {
                    location = Path.Combine(Analyzer.Paths["Storages"], location);
                }

                if (location.Contains("*"))
                {
                    foreach (string subLocation in Directory.GetDirectories(Path.GetDirectoryName(location), Path.GetFileName(location)))
                    {
                        Storage storage = Analyzer.Storages[subLocation];

                        if (storage == null && Storage.IsStorage(subLocation))
                        {
                            storage = Storage.Open(subLocation);
                        }

                        if (storage != null)
                        {
                            storages.Add(storage);
                        }
                    }
                }
                else
                {
                    storages.Add(
                        Analyzer.Storages.GetTaskStorage(location, true, task)
                    );
                }
            }

            return storages.ToArray();
        }

        /// <summary>
        /// Opens through OpenAll(), so a missing non-pattern storage is created. guids[i] belongs
        /// to the i-th opened storage.
        /// </summary>
        public Guid[] GetStorageGuids()
        {
            Storage[] storages = OpenAll();
            Guid[] guids = new Guid[storages.Length];

            for (int i = 0; i < storages.Length; i++)
            {
                guids[i] = storages[i].Info.Guid;
            }

            return guids;
        }

        /// <summary>
        /// Returns the member names included by every storage, in the first storage's order, so [a,
        /// b, c] and [c, a] give [a, c]. OpenAll must yield at least one storage, since the first
        /// is indexed directly.
        /// </summary>
        public string[] GetIncludedMembers(Type schema)
        {
            Storage[] storages = OpenAll();
            ArrayList fields = new ArrayList();

            fields.AddRange(storages[0].GetIncludedMembers(schema));

            for (int i = 1; i < storages.Length; i++)
            {
                string[] storageFields = storages[i].GetIncludedMembers(schema);

                // Walks backwards so that RemoveAt does not shift entries not yet checked.
                for (int j = fields.Count - 1; j > -1; j--)
                {
                    if (Array.IndexOf(storageFields, fields[j]) == -1)
                    {
                        fields.RemoveAt(j);
                    }
                }
            }

            return (string[])fields.ToArray(typeof(string));
        }

        #region Serialization

        public TaskStorages(XmlReader reader)
        {
            base.Read(reader);
        }

        /// <summary>
        /// Writes under the taskStorages name that Settings.Read matches.
        /// </summary>
        public override void Write(XmlWriter writer)
        {
            base.Write(writer, "taskStorages");
        }
        #endregion
    }
}
