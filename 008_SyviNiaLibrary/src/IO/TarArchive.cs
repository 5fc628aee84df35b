using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SyviNia.Library
{
	/// <summary>
	/// Reads the list of files of a tar archive (POSIX ustar and GNU long names) and opens them
	/// as windows on the archive file. Folders, links and other special entries are left out.
	/// </summary>
	public class TarArchive
	{
		private const int BlockSize = 512;

		private string path;
		private List<TarEntry> entries;

		public TarArchive(string path)
		{
			if (!File.Exists(path))
				throw new FileNotFoundException(Resources.Strings.Localizer["TarArchive.FileNotFound"], path);
			this.path = path;
		}

		public TarEntry[] Entries
		{
			get
			{
				if (entries == null)
					entries = ReadEntries();
				return entries.ToArray();
			}
		}

		/// <summary>
		/// Opens the data of an entry; closing the returned stream closes the archive file.
		/// </summary>
		public Stream Open(TarEntry entry)
		{
			return new StreamWindow(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read), entry.Offset, entry.Size);
		}

		private List<TarEntry> ReadEntries()
		{
			List<TarEntry> result = new List<TarEntry>();
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				byte[] header = new byte[BlockSize];
				string longName = null;
				while (ReadBlock(stream, header))
				{
					// Two zero blocks end the archive; one is enough to stop.
					if (header[0] == 0)
						break;

					string name = ReadString(header, 0, 100);
					long size = ReadOctal(header, 124, 12);
					char type = (char)header[156];
					if (ReadString(header, 257, 5) == "ustar")
					{
						string prefix = ReadString(header, 345, 155);
						if (prefix.Length > 0)
							name = prefix + "/" + name;
					}

					long dataStart = stream.Position;
					long dataBlocks = (size + BlockSize - 1) / BlockSize;
					if (type == 'L')
					{
						// GNU long name: the data holds the name of the entry that follows.
						byte[] data = new byte[size];
						stream.Read(data, 0, data.Length);
						longName = ReadString(data, 0, data.Length);
					}
					else
					{
						if (longName != null)
						{
							name = longName;
							longName = null;
						}
						if (type == '0' || type == '\0' || type == '7')
							result.Add(new TarEntry(name, size, dataStart));
					}
					stream.Position = dataStart + dataBlocks * BlockSize;
				}
			}
			return result;
		}

		private static bool ReadBlock(Stream stream, byte[] block)
		{
			int total = 0;
			while (total < block.Length)
			{
				int read = stream.Read(block, total, block.Length - total);
				if (read <= 0)
					return false;
				total += read;
			}
			return true;
		}

		private static string ReadString(byte[] data, int start, int length)
		{
			int end = start;
			while (end < start + length && data[end] != 0)
				end++;
			return Encoding.UTF8.GetString(data, start, end - start);
		}

		private static long ReadOctal(byte[] data, int start, int length)
		{
			// Large sizes may be stored in base-256 with the top bit set.
			if ((data[start] & 0x80) != 0)
			{
				long big = data[start] & 0x7f;
				for (int i = start + 1; i < start + length; i++)
					big = (big << 8) | data[i];
				return big;
			}
			long value = 0;
			for (int i = start; i < start + length; i++)
			{
				byte b = data[i];
				if (b == 0 || b == ' ')
				{
					if (value != 0)
						break;
					continue;
				}
				value = value * 8 + (b - '0');
			}
			return value;
		}
	}
}
