/*
 * Holds opened Storage objects in a typed list and finds them by index, by location (compared
 * case-insensitively) or by the Guid in their info. SearchDirectory adds each subdirectory that
 * Storage.IsStorage accepts and that isn't already held by location, so repeated searches add no
 * duplicates. The other helpers turn the list into a location array, a comma-separated string or
 * storage arrays, or check whether any storage is importing.
 */
using System;
using System.IO;
using System.Collections;

namespace SyviNia.Database
{
	public class StorageCollection : System.Collections.CollectionBase
	{
		#region Construction ///////////////////////////////////////////////////

		public StorageCollection()
		{
			// Do nothing
		}

		/// <summary>
		/// Copies only the references; the Storage objects are shared with the source collection.
		/// </summary>
		public StorageCollection(StorageCollection items)
		{
			for(int i = 0; i < items.Count; i++)
			{
				Add(items[i]);
			}
		}
		#endregion

		#region Methods ////////////////////////////////////////////////////////

		public void SearchDirectory(string directory)
		{
			// Pull in all the storages from the directory, if they aren't already
			// loaded

			DirectoryInfo dir = new DirectoryInfo(directory);
			DirectoryInfo[] dirs = dir.GetDirectories();

			foreach(DirectoryInfo subdir in dirs)
			{
				// Checking the location first avoids opening a second Storage for a directory
				// already held.
				if(IndexOf(subdir.FullName) == -1 && Storage.IsStorage(subdir.FullName))
				{
					try
					{
						Add(Storage.Open(subdir.FullName));
					}
					catch
					{
						// A storage that fails to open is left out, and the search goes on with
						// the next subdirectory.
						continue;
					}		
				}
			}
		}

		public int Add(Storage storage)
		{
			return List.Add(storage);
		}

		public int IndexOf(Storage storage)
		{
			return List.IndexOf(storage);
		}

		public int IndexOf(string location)
		{
			// Scans from the end and returns the last match, or -1 when nothing matches or the
			// collection is empty.
			int i = Count - 1;

			while (i > -1 && string.Compare(location, this[i].Location, true) != 0)
			{
				i--;
			}

			return i;
		}
		
		public Storage GetByGuid(string guid)
		{
			// The Guid constructor throws on a string that isn't in a Guid format.
			return GetByGuid(new Guid(guid));
		}

		public Storage GetByGuid(Guid guid)
		{
			foreach(Storage storage in this)
			{
				if(storage.Info.Guid.Equals(guid))
				{
					return storage;
				}
			}

			return null;
		}

		public Storage[] GetByGuid(Guid[] guids)
		{
			// The result is parallel to guids: a Guid with no matching storage leaves null at its
			// index.
			Storage[] storages = new Storage[guids.Length];

			for(int i = 0; i < guids.Length; i++)
			{
				storages[i] = GetByGuid(guids[i]);
			}

			return storages;
		}


		#endregion
		#region Properties /////////////////////////////////////////////////////

		public Storage this[int index]
		{
			get
			{
				return (Storage) List[index];
			}
		}

		/// <summary>
		/// Unlike IndexOf(string), this scans forward and returns the first match, or null when
		/// nothing matches.
		/// </summary>
		public Storage this[string location]
		{
			get
			{
				foreach(Storage storage in this)
				{
					if(String.Compare(storage.Location, location, true) == 0)
					{
						return storage;
					}
				}

				return null;
			}
		}

		#endregion

		#region Utility Methods ////////////////////////////////////////////////

		public string[] GetLocations()
		{
			string[] items = new string[List.Count];

			for(int i = 0; i < items.Length; i++)
			{
				items[i] = this[i].Location;
			}

			return items;
		}

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			for(int i = 0; i < List.Count; i++)
			{
				sb.Append(this[i].Location);

				if(i < List.Count - 1)
				{
					sb.Append(", ");
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns true as soon as one storage reports Importing, and false for an empty
		/// collection.
		/// </summary>
		public bool ActiveImports()
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Importing)
				{
					// we only need to find one actively importing storage so
					// we can return true
					return true;
				}
			}
			// if were were here we didn't find an active storage
			return false;
		}

		public Storage[] ToArray()
		{
			Storage[] items = new Storage[this.Count];

			for(int i = 0; i < this.Count; i++)
			{
				items[i] = this[i];
			}

			return items;
		}
		/// <summary>
		/// Keeps the storages whose flag is set, in collection order; for example, three storages
		/// with states {true, false, true} give the first and the third.
		/// </summary>
		public Storage[] ToArray(bool[] states)
		{
			if (states.Length != this.Count)
			{
				throw new ArgumentException(
					"States length must equal count", 
					"states");
			}
			System.Collections.Generic.List<Storage> items = 
				new System.Collections.Generic.List<Storage>();

			for(int i = 0; i < this.Count; i++)
			{
				if(states[i])
				{
					items.Add(this[i]);
				}
			}
			return items.ToArray();
		}
		#endregion
	}
}
