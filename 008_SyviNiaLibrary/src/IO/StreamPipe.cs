using System.IO;

namespace SyviNia.Library
{
	/// <summary>
	/// Copies what is left of one stream into another.
	/// </summary>
	public static class StreamPipe
	{
		public static long Pipe(Stream input, Stream output)
		{
			return Pipe(input, output, 8192);
		}

		public static long Pipe(Stream input, Stream output, int bufferSize)
		{
			byte[] buffer = new byte[bufferSize];
			long total = 0;
			int read;
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, read);
				total += read;
			}
			return total;
		}
	}
}
