using System.IO;

namespace SyviNia.Library
{
	/// <summary>
	/// A memory stream that stays open when a writer or zip stream wrapped around it closes it,
	/// so its contents can still be read afterwards. Dispose (for example by a using block) does
	/// the same; the memory is freed with the object.
	/// </summary>
	public class UncloseableMemoryStream : MemoryStream
	{
		public override void Close()
		{
			Flush();
		}

		/// <summary>
		/// The bytes written, without the unused end of the buffer.
		/// </summary>
		public byte[] GetTrimmedBuffer()
		{
			return ToArray();
		}

		protected override void Dispose(bool disposing)
		{
		}
	}
}
