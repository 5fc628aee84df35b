using System;
using SyviNia.Library;
using XmlException = System.Xml.XmlException;
using XmlReader = System.Xml.XmlReader;
using XmlWriter = System.Xml.XmlWriter;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader {
	/// <summary>
	/// An issue represents a problem (described in human readable text)
	/// encountered in relation to format detection, parsing or criteria usage.
	/// </summary>
	[Serializable]
	public sealed class Issue : ISyviNiaXml {

		private object data;

		/// <summary>
		/// Every constructor except the private one overwrites this; for that one, Read replaces
		/// it.
		/// </summary>
		private string message = Strings.Localizer["Issue.Default"];
		private IssuePriority priority = IssuePriority.Low;

		private Issue() { }

		/// <summary>
		/// Create an issue without applied context.
		/// </summary>
		/// <param name="message">
		/// A human readable message describing the issue.
		/// </param>
		[Obsolete]
		public Issue(string message) : this(message, IssuePriority.Low, null) { }

		/// <summary>
		/// Create an issue with the given priority and no applied context.
		/// </summary>
		/// <param name="message">
		/// A human readable message describing the issue.
		/// </param>
		[Obsolete]
		public Issue(string message, IssuePriority priority) : this(message, priority, null) { }

		/// <summary>
		/// Creates an issue from an exception object. The message is
		/// automatically used. As an exception is always a high issue the priority
		/// is always IssuePriority.High.
		/// </summary>
		/// <param name="e">
		/// The Exception object.
		/// </param>
		public Issue(Exception e) : this(e.Message, IssuePriority.High, null) { }
		/// <summary>
		/// Exceptions always map to High priority, and only their message is kept.
		/// </summary>
		public Issue(Exception e, object data) : this(e.Message, IssuePriority.High, data) { }


		/// <summary>
		/// Create an issue with specified priority and applied context.
		/// </summary>
		/// <param name="message">
		/// A human readable description of the issue.
		/// </param>
		/// <param name="data">
		/// The line in a file where the issue occured (or null if inapplicable).
		/// </param>
		public Issue(string message, IssuePriority priority, object data) {
			this.message = message;
			this.priority = priority;
			this.data = data;
		}

		public Issue(XmlReader reader) : this() {
			this.Read(reader);
		}

		/// <summary>
		/// Returns a human readable description of this issue.
		/// </summary>
		public string Message { get { return this.message; } set { this.message = value; } }

		/// <summary>
		/// Returns the priority (how serious an issue this is) of this issue.
		/// </summary>
		public IssuePriority Priority { get { return this.priority; } set { this.priority = value; } }

		public object Data { get { return this.data; } set { this.data = value; } }

		/// <summary>
		/// Read expects message, then priority as its integer value, then data, in this order.
		/// </summary>
		public void Write(XmlWriter writer) {
			writer.WriteElementString("message", message);
			writer.WriteElementString("priority", ((int)priority).ToString());

			XmlSupport.WriteBinarySerialized(writer, "data", data);
		}

		public void Read(XmlReader reader) {
			this.message = reader.ReadElementString("message");
			// Priority is stored as the enum's integer value, so renumbering IssuePriority changes
			// how saved issues read back.
			this.priority = (IssuePriority)Int32.Parse(reader.ReadElementString("priority"));

			// An optional exception element between priority and data is read past.
			if (reader.Name.Equals("exception")) {
				reader.Skip();
			}
			
			data = XmlSupport.ReadBinarySerialized(reader, "data");
		}
	}

}
