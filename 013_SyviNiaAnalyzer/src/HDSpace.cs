using System;
using System.IO;

namespace SyviNia.Analyzer
{
	/// <summary>
	/// Reads the free disk space of the drive that holds a path. After each check, ReturnedSize
	/// holds the free bytes found and LastError the reason a read failed ("" when it worked).
	/// </summary>
	public class HDSpace
	{
		private long returnedSize;
		private string lastError = "";

		public long ReturnedSize
		{
			get { return returnedSize; }
		}

		public string LastError
		{
			get { return lastError; }
		}

		/// <summary>
		/// True when the drive holding path has at least minimum bytes free; false when it has
		/// less or when the space cannot be read (then LastError says why).
		/// </summary>
		public bool FreeSpace(string path, long minimum)
		{
			returnedSize = 0;
			lastError = "";
			try
			{
				string full = Path.GetFullPath(path);
				DriveInfo best = null;
				// The drive is the one whose root is the longest prefix of the path, which also
				// finds mount points below "/".
				foreach (DriveInfo drive in DriveInfo.GetDrives())
				{
					string root = drive.RootDirectory.FullName;
					if (full.StartsWith(root, StringComparison.OrdinalIgnoreCase) &&
						(best == null || root.Length > best.RootDirectory.FullName.Length))
						best = drive;
				}
				if (best == null)
					best = new DriveInfo(Path.GetPathRoot(full));
				returnedSize = best.AvailableFreeSpace;
				return returnedSize >= minimum;
			}
			catch (Exception e)
			{
				lastError = e.Message;
				return false;
			}
		}
	}
}
