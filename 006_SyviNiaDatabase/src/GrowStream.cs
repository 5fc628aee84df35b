using System;
using System.IO;

namespace SyviNia.Database
{
	/// <summary>
	/// Write stream over a file that extends the file in steps of growStep bytes rather than on
	/// every write, so the data of a stream stays in few pieces on disk. The file is cut back to
	/// the data written when the stream is closed.
	/// </summary>
	public sealed class GrowStream : Stream
	{
		private Stream inner;
		private int growStep;
		private long length;
		private long allocated;
		private bool closed;

		public GrowStream(Stream inner, int growStep)
		{
			this.inner = inner;
			this.growStep = growStep;
			this.length = inner.Length;
			this.allocated = inner.Length;
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return inner.CanSeek; } }
		public override bool CanWrite { get { return true; } }

		public override long Length
		{
			get { return length; }
		}

		public override long Position
		{
			get { return inner.Position; }
			set { inner.Position = value; }
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			long end = inner.Position + count;
			if (end > allocated)
			{
				// Grow by whole steps until the write fits.
				while (allocated < end)
				{
					allocated += growStep;
				}
				inner.SetLength(allocated);
			}
			inner.Write(buffer, offset, count);
			if (end > length)
			{
				length = end;
			}
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			if (origin == SeekOrigin.End)
			{
				return inner.Seek(length + offset, SeekOrigin.Begin);
			}
			return inner.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			inner.SetLength(value);
			length = value;
			allocated = value;
		}

		public override void Flush()
		{
			inner.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override void Close()
		{
			if (!closed)
			{
				closed = true;
				inner.SetLength(length);
				inner.Close();
			}
			base.Close();
		}
	}
}
