using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("MDaemon", "MDaemon")]
	[FormatSchema(typeof(MDaemonSchema))]
	[FormatSchema(typeof(MDaemonSizeSchema))]
	public class MDaemonFormat : MDaemonOldFormat
	{
		/// <summary>
		/// Read from the configuration only; this class does nothing else with it.
		/// </summary>
		bool importSize;

		/// <summary>
		/// Initializes a new instance of the <see cref="MDaemonFormat"/> class.
		/// </summary>
		public MDaemonFormat()
		{
		}

		/// <summary>
		/// Reads custom configuration data as XML from a client configuration file.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		public override void Read(XmlReader reader)
		{
			base.Read(reader);
			// The base reader may already be at the end element, in which case there is nothing to
			// read.
			if (reader.NodeType != XmlNodeType.EndElement)
				if (reader.Name == "importSize")
					this.importSize = bool.Parse(reader.ReadElementString("importSize"));
		}
	}
}
