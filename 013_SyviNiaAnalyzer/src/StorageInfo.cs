/*
 * Records a storage location and, on request, its item count and disk size.
 */
using SyviNia.Database;

namespace SyviNia.Analyzer
{
    internal class StorageInfo
    {
        internal string Name;

        /// <summary>
        /// -1 means not read, either because the location is no storage or because getSize was
        /// false.
        /// </summary>
        internal long Records = -1;
        internal long Size = -1;

        internal StorageInfo(string name, bool getSize)
        {
            Name = name;

            if (Storage.IsStorage(name) & getSize)
            {
                Storage storage = Storage.Open(name);

                Records = storage.GetItemCount();
                Size = storage.GetDiskSize();
            }
        }
    }
}
