using System;
using System.Collections;
using System.IO;

namespace SyviNia.Database
{
	/// <summary>
	/// Moves the fields of an internal item to and from the data streams of one data group. Values
	/// of fixed size go to the "fixed" stream, all others to the "variable" stream, one record after
	/// another; a stream that was not opened is skipped, so a caller can read one kind alone.
	/// Subclasses are generated per table by SerializerBuilder.
	/// </summary>
	public abstract class Serializer
	{
		private SerializerHelper helper = new SerializerHelper();
		private Stream fixedStream;
		private Stream variableStream;

		/// <summary>
		///		The stream names the table's fields are spread over.
		/// </summary>
		public abstract string[] GetSupportedStreams();

		protected abstract void ReadFixed(Item item, Stream stream, SerializerHelper helper);
		protected abstract void ReadVariable(Item item, Stream stream, SerializerHelper helper);
		protected abstract void WriteFixed(Item item, Stream stream, SerializerHelper helper);
		protected abstract void WriteVariable(Item item, Stream stream, SerializerHelper helper);

		/// <summary>
		/// Takes the open streams by name; streams that cannot seek are wrapped so the end of
		/// the data can be seen before a record is read.
		/// </summary>
		public void SetStreams(Hashtable streams)
		{
			fixedStream = Prepare((Stream)streams["fixed"]);
			variableStream = Prepare((Stream)streams["variable"]);
		}

		private static Stream Prepare(Stream stream)
		{
			if (stream == null || stream.CanSeek || !stream.CanRead)
			{
				return stream;
			}
			return new PeekStream(stream);
		}

		/// <summary>
		/// Returns false at the end of the data.
		/// </summary>
		public bool Read(Item item)
		{
			Stream first = fixedStream != null ? fixedStream : variableStream;
			if (first == null || AtEnd(first))
			{
				return false;
			}
			if (fixedStream != null)
			{
				ReadFixed(item, fixedStream, helper);
			}
			if (variableStream != null)
			{
				ReadVariable(item, variableStream, helper);
			}
			return true;
		}

		public void Write(Item item)
		{
			if (fixedStream != null)
			{
				WriteFixed(item, fixedStream, helper);
			}
			if (variableStream != null)
			{
				WriteVariable(item, variableStream, helper);
			}
		}

		private static bool AtEnd(Stream stream)
		{
			if (stream is PeekStream)
			{
				return ((PeekStream)stream).AtEnd;
			}
			return stream.Position >= stream.Length;
		}

		/// <summary>
		/// Read-only wrapper holding back one byte, so the end of a stream that cannot seek (an
		/// entry of a zip file) is known before reading.
		/// </summary>
		private sealed class PeekStream : Stream
		{
			private Stream inner;
			private int peeked = -2;
			private long position;

			public PeekStream(Stream inner)
			{
				this.inner = inner;
			}

			public bool AtEnd
			{
				get
				{
					if (peeked == -2)
					{
						peeked = inner.ReadByte();
					}
					return peeked == -1;
				}
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				if (count == 0)
				{
					return 0;
				}
				int read = 0;
				if (peeked >= 0)
				{
					buffer[offset] = (byte)peeked;
					peeked = -2;
					read = 1;
					offset++;
					count--;
				}
				else if (peeked == -1)
				{
					return 0;
				}
				if (count > 0)
				{
					int more = inner.Read(buffer, offset, count);
					if (more > 0)
					{
						read += more;
					}
				}
				position += read;
				return read;
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position
			{
				get { return position; }
				set { throw new NotSupportedException(); }
			}
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		}
	}
}
