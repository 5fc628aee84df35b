using System;

namespace SyviNia.Library
{
	/// <summary>
	/// One file stored in a tar archive.
	/// </summary>
	public class TarEntry
	{
		private string name;
		private long size;
		private long offset;

		internal TarEntry(string name, long size, long offset)
		{
			this.name = name;
			this.size = size;
			this.offset = offset;
		}

		/// <summary>
		/// Path of the file inside the archive.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		public long Size
		{
			get { return size; }
		}

		/// <summary>
		/// Where the file's data starts in the archive.
		/// </summary>
		public long Offset
		{
			get { return offset; }
		}
	}
}
