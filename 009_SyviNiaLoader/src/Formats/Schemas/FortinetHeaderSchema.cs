/*
 * Holds the common header values of a Fortinet log record (log ID, type, subtype, priority,
 * virtual domain, device name and ID, firmware version) on top of UserSchema. Each member is a
 * plain property over a private field; the strings start empty and the log ID starts at 0.
 * FortinetContentpop3Schema declares the same members itself instead of deriving from this class,
 * so the two lists are kept in step by hand.
 */
using System;
using System.Web;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema

	[Serializable]
	[DisplayName("Fortinet")]
	public class FortinetHeaderSchema : UserSchema
	{
		public FortinetHeaderSchema()
		{
		}

		#region Override methods

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Overrior Properties

		/// <summary>
		/// A long is needed because a ten-digit log ID such as 9,999,999,999 is larger than
		/// int.MaxValue (2,147,483,647).
		/// </summary>
		private long log_id;
		[Message]
		[DisplayName("Log_id")]
		[ImageName("Id")]
		[Description("A ten-digit number. The first two digits represent the log type and the following two digits represent the log subtype. The last five digits are the message id.")]
		public long Log_id
		{
			get { return log_id; }
			set { log_id = value; }
		}			

		private string type = "";
		[Basic]
		[Normalised]
		[DisplayName("Type")]
		[ImageName("Event")]
		[Description("The section of system where the event occurred. The log types are traffic, event, attack, antivirus, webfilter, and spam filter.")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		private string subType = "";
		[Normalised]
		[DisplayName("Subtype")]
		[ImageName("Event")]
		[Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in the firewall policy.")]
		public string SubType
		{
			get { return subType; }
			set { subType = value; }
		}

		/// <summary>
		/// Priority is kept as the logged text rather than a number; no mapping between severity
		/// levels is done here.
		/// </summary>
		private string pri = "";
		[Basic]
		[Normalised]
		[DisplayName("Priority")]
		[ImageName("Priority")]
		[Description("The severity level of the event. There are six severity levels to specify.")]
		public string Pri
		{
			get { return pri; }
			set { pri = value; }
		}


		private string virtualDomain = "";
		[Normalised]
		[DisplayName("Virtual Domain")]
		[ImageName("Network")]
		[Description("The virtual domain where the event was logged.")]
		public string VirtualDomain
		{
			get { return virtualDomain; }
			set { virtualDomain = value; }
		}


		private string devname = "";
		[Normalised]
		[DisplayName("Device Name")]
		[ImageName("Device")]
		[Description("The name of the FortiGate unit.")]
		public string Devname
		{
			get { return devname; }
			set { devname = value; }
		}

		private string device_id = "";
		[Normalised]
		[DisplayName("Device ID")]
		[ImageName("Device")]
		[Description("The serial number of the FortiGate unit.")]
		public string Device_id
		{
			get { return device_id; }
			set { device_id = value; }
		}

		private string fwver = "";
		[Normalised]
		[DisplayName("Firmware Version")]
		[ImageName("Version")]
		[Description("The firmware version that was running when the log message was recorded.")]
		public string Fwver
		{
			get { return fwver; }
			set { fwver = value; }
		}

		#endregion
	}

	#endregion
}
