/*
 * Base for formats that read binary data. Open wraps the stream set up by StreamFormat in a
 * BinaryReader that subclasses use through Reader, and Close releases that reader before the base
 * class closes.
 */
using System;
using System.IO;

namespace SyviNia.Loader {

	[Serializable]
	public abstract class BinaryFormat : StreamFormat {

		private BinaryReader reader = null;

		private long bytesUsed = 0;

		protected BinaryFormat() : base() { }

		protected BinaryReader Reader { get { return this.reader; } }

		public override bool Open() {
			base.Open();

			if (this.Stream != null) {
				this.reader = new BinaryReader(this.Stream);
				return true;
			} else {
				// Without a stream, Open records a Fatal issue and returns the false that AddFatal
				// gives back.
				return Issues.AddFatal(Resources.Strings.Localizer["Format.NoDataStream"]);
			}
		}

		public override void Close() {
			// BinaryReader.Close also closes the Stream it wraps, so this runs before base.Close.
			this.reader.Close();
			this.reader = null;
			base.Close();
		}

		public override long BytesUsed { get { return this.bytesUsed; } }

	}

}
