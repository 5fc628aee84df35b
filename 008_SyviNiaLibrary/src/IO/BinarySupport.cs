using System.IO;

namespace SyviNia.Library
{
	/// <summary>
	/// Writes and reads ISyviNiaBinary objects on a stream, leaving the stream open.
	/// </summary>
	public static class BinarySupport
	{
		public static void Write(Stream stream, ISyviNiaBinary value)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			value.Write(writer);
			writer.Flush();
		}

		public static void Read(Stream stream, ISyviNiaBinary value)
		{
			value.Read(new BinaryReader(stream));
		}
	}
}
