/*
 * Holds one log message read from the device's XML log on top of BaseSchema, with attributes
 * telling the loader how to show and group each field. Each property reads or writes one private
 * field. Clone lets the base class copy its state and then copies all twelve private fields,
 * including info, which is reached through the Information property.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Watchguard XML")]
	[Serializable]
	[UserInfo("''")]
	[ImageName("Message")]
	public class WatchguardXmlSchema : BaseSchema, ICloneable
	{
		private string origin = "";
		private string logEvent = "";
		/// <summary>
		/// Like pri and rawId, it has no initializer and starts at 0, while the strings start
		/// empty, so an unset number cannot be told apart from a logged 0.
		/// </summary>
		private int wgt;
		private string logType = "";
		private string repeat = "";
		private int pri;
		private string sn = "";
		private string cluster = "";
		/// <summary>
		/// A long, so raw identifiers above the int range still fit.
		/// </summary>
		private long rawId;
		private string protocol = "";
		private string message = "";
		private string info = "";

		public override object Clone()
		{
			WatchguardXmlSchema schema = new WatchguardXmlSchema();

			Clone(schema);

			schema.origin = origin;
			schema.logEvent = logEvent;
			schema.wgt = wgt;
			schema.logType = logType;
			schema.repeat = repeat;
			schema.pri = pri;
			schema.sn = sn;
			schema.cluster = cluster;
			schema.rawId = rawId;
			schema.protocol = protocol;
			schema.message = message;
			schema.info = info;
			
			return schema;
		}
		[Basic]
		[Normalised]
		[Description("The name or IP address (if no name is available) " +
			"of the Firebox writing the log message.")]
		public string Origin
		{
			get { return origin; }
			set { origin = value; }
		}
		[Basic]
		[Normalised]
		[DisplayName("Log event")]
		[Description("The type of event that occured.")]
		public string LogEvent
		{
			get { return logEvent; }
			set { logEvent = value; }
		}
		[DisplayName("Weight")]
		public int Wgt
		{
			get { return wgt; }
			set { wgt = value; }
		}
		[Normalised]
		[DisplayName("Log type")]
		[Description("The type of log message.")]
		public string LogType
		{
			get { return logType; }
			set { logType = value; }
		}
		[Normalised]
		public string Repeat
		{
			get { return repeat; }
			set { repeat = value; }
		}
		/// <summary>
		/// Per its description, 1 is critical, 4 is warning and 6 is normal allowed traffic; a
		/// record with no priority reads as 0, which matches none of these.
		/// </summary>
		[Basic]
		[DisplayName("Priority")]
		[Description("The priority of the log. 1 = critical mode, 4 =warning mode, or 6 =normal allowed traffic.")]
		public int Pri
		{
			get { return pri; }
			set { pri = value; }
		}
		/// <summary>
		/// Cluster, RawId, Sn and Message all carry Ignore, yet Clone copies them and their setters
		/// store values as usual.
		/// </summary>
		[Ignore]
		[Normalised]
		[ImageName("Server")]
		[Description("Used in Watchguard Dimension. Name of the Cluster the data is from.")]
		public string Cluster
		{
			get { return cluster; }
			set { cluster = value; }
		}
		[Ignore]
		[Message]
		[ImageName("Id")]
		[Description("Used in Watchguard Dimension. A Raw ID for the message.")]
		public long RawId
		{
			get { return rawId; }
			set { rawId = value; }
		}
		[Ignore]
		[Normalised]
		[DisplayName("Serial Number")]
		[ImageName("Version")]
		[Description("Used in Watchguard Dimension and FWConfig XML. The serial number of the device.")]
		public string Sn
		{
			get { return sn; }
			set { sn = value; }
		}
		[Ignore]
		[Message]
		[ImageName("Message")]
		[Description("Information about the hit data")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}
		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}
		/// <summary>
		/// The property name differs from its field, info, so Clone copies info directly; renaming
		/// either one means updating both the property and Clone.
		/// </summary>
		[Message]
		[ImageName("Message")]
		[Description("Information that had no key field assigned to it.")]
		public string Information
		{
			get { return info; }
			set { info = value; }
		}
	}
}
