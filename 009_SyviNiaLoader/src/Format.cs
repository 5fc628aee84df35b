using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Tamir.SharpSsh;

using SyviNia.Library;
using SyviNia.Loader.Formats.Display;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader {
	/// <summary>
	/// The Format class acts as the base for custom log formats.
	/// </summary>
	[Serializable]
	public abstract class Format : IEnumerable, IDisposable, ISyviNiaXml {

		private string connectionString; // the original URI

		private Sftp sftpOption; // the ssh session for sftp

		private TimeSpan offset = TimeSpan.Zero;

		private string userDateTimeFormat;

		private IssueCollection issues = new IssueCollection();

		protected Format() { }

		public static void Initialise() { }

		public virtual void Clear() { }

		/// <summary>
		/// Initializes the data source for data exchange.
		/// </summary>
		/// <returns>Whether initialization succeeded.</returns>
		public abstract bool Open();

		/// <summary>
		/// Closes the data source and frees up any related resources
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Sets and returns the position of the data source. 
		/// The value is relative to the beginning of the data source.
		/// </summary>
		public abstract long Position { get; set; }

		/// <summary>
		/// Sets and returns the size, in bytes, of the data source.
		/// </summary>
		public abstract long Size { get;  set; }

		public abstract long BytesUsed { get; }

		/// <summary>
		/// Seek to the beginning of the data source.
		/// </summary>
		public abstract void Reset();

		/// <summary>
		/// Check if more data is available.
		/// </summary>
		/// <returns>True if more data is available.</returns>
		public abstract bool More();

		/// <summary>
		/// Check if the current data contains a hit.
		/// </summary>
		/// <returns>
		/// True if the current data triggers one or more of the 
		/// current criteria.
		/// </returns>
		public abstract bool FoundHit();

		/// <summary>
		/// Return the current data as a managed Object. This must be a 
		/// value that can be displayed on screen if required.
		/// </summary>
		public abstract object Current { get; }

		/// <summary>
		/// Check if the data can be parsed by the log format.
		/// </summary>
		public abstract bool Detect();

		public string ConnectionString { get { return this.connectionString; } set { this.connectionString = value; } }

		/// <summary>
		/// Detection sets this only when the connection string starts with sftp.
		/// </summary>
		public Sftp SftpOption { get { return this.sftpOption; } set { this.sftpOption = value; } }

		public TimeSpan Offset { get { return this.offset; } set { this.offset = value; } }

		public string UserDateTimeFormat { get { return this.userDateTimeFormat; } set { this.userDateTimeFormat = value; } }

		public IssueCollection Issues { get { return this.issues; } }

		public virtual BlankForm Edit() {
			return new AutoForm(this);
		}

		/// <summary>
		/// Yields only records for which FoundHit is true. Disposing the enumerator closes the
		/// owning format, so a finished foreach leaves the format closed.
		/// </summary>
		private class FormatEnumerator : IDisposable, IEnumerator {
			private Format format;

			internal FormatEnumerator(Format format) {
				this.format = format;
			}

			void System.IDisposable.Dispose() {
				if(this.format != null) {
					this.format.Close();
					this.format = null;
				}
			}
			
			void System.Collections.IEnumerator.Reset() {
				this.format.Reset();
			}
			
			object System.Collections.IEnumerator.Current {
				get {
					return this.format.Current;
				}
			}
			
			bool System.Collections.IEnumerator.MoveNext() {
				while(this.format.More()) {
					if(this.format.FoundHit()) {
						return true;
					}
				}
				return false;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return new FormatEnumerator(this);
		}

		/// <summary>
		/// MemberwiseClone is shallow: apart from the issue list, the clone shares every reference
		/// field with the original, including the SFTP session and any fields subclasses add.
		/// </summary>
		public Format Clone() {
			Format clone = (Format)this.MemberwiseClone();
			// Deep clone exception structure
			clone.issues = new IssueCollection(this.Issues);

			return clone;
		}

		/// <summary>
		/// Destroy all allocated resources.
		/// </summary>
		void IDisposable.Dispose() {
			// Dispose only delegates to Close, so subclasses release resources there.
			Close();
		}

		/// <summary>
		/// Read consumes userDateTimeFormat then timeOffset in sequence, so Write must keep this
		/// order; the offset round-trips through TimeSpan.ToString and TimeSpan.Parse.
		/// </summary>
		public virtual void Write(XmlWriter writer) {
			writer.WriteElementString("userDateTimeFormat", this.userDateTimeFormat);
			writer.WriteElementString("timeOffset", this.offset.ToString());
		}

		public virtual void Read(XmlReader reader) {
			this.userDateTimeFormat = reader.ReadElementString("userDateTimeFormat");
			this.offset = TimeSpan.Parse(reader.ReadElementString("timeOffset"));
		}

	}

}
