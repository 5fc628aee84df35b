/*
 * Holds one parsed record of the Fortinet content-archive POP3 log on top of EmailSchema: user and
 * group, client and server addresses, infection status, size sent, attachment flag, the common
 * Fortinet header values (log ID, type, subtype, priority, virtual domain, device name and ID,
 * firmware version), plus carrier end-point and category data. Every member is a plain property
 * over a private field with no checking or conversion, so whatever is assigned is what is stored.
 * Because this class derives from EmailSchema, the header block repeats the members of
 * FortinetHeaderSchema instead of inheriting them, and a change to one copy has to be made to the
 * other by hand.
 */
using System;
using System.Net;
using System.Web;
using System.Text.RegularExpressions;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema

	/// <summary>
	/// UserInfo and FallbackSummary refer to User, Sender and ClientIP by bracketed name, so
	/// renaming those properties means updating these strings.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet Content Archive POP3 logs")]
	[UserInfo(new string[] {"[User]"})]
	[FallbackSummary("User", "Combination of User, Sender, and Client IP", new string[] {"[User]", "[Sender]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class FortinetContentpop3Schema : EmailSchema
	{
		public FortinetContentpop3Schema()
		{
		}

		#region Override methods

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Overrior Properties

		private string user = "";
		[Basic]
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("The username as recorded in the log file")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		private string group = "";
		[Basic]
		[Normalised]
		[DisplayName("Group")]
		[ImageName("Management")]
		[Description("The name of the group creating the traffic.")]
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		// The numeric and flag fields have no initializer and start at the defaults for long and
		// bool, 0 and false; a version, session, size or log ID that was never set reads as 0, and
		// an unset attachment flag reads as false.
		private long version;
		[DisplayName("Content Log Version")]
		[ImageName("Version")]
		[Description("The content log version number.")]
		public long ClVersion
		{
			get { return version; }
			set { version = value; }
		}

		private long session;
		[Message]
		[DisplayName("Session ID")]
		[ImageName("Id")]
		[Description("The session number.")]
		public long SessionNumber
		{
			get { return session; }
			set { session = value; }
		}

		private IPAddress clientIP = IPHelper.Blank;
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP address of the client server.")]
		public IPAddress ClientIP
		{
			get { return clientIP; }
			set { clientIP = value; }
		}

		private IPAddress serverIP = IPHelper.Blank;
		[DisplayName("Server IP")]
		[ImageName("Server")]
		[Description("The IP address of the server where the mail came from.")]
		public IPAddress ServerIP
		{
			get { return serverIP; }
			set { serverIP = value; }
		}

		private string infectionstatus = "";
		[Basic]
		[Normalised]
		[DisplayName("Infection Status")]
		[ImageName("Infection")]
		[Description("Indicates whether the email is infected with a virus or is clean.")]
		public string InfectionStatus
		{
			get { return infectionstatus; }
			set { infectionstatus = value; }
		}

		// SizeSent is a long, so sizes beyond 2,147,483,647 bytes still fit.
		private long sizeSent;
		[Basic]
		[Summable]
		[ByteSize]
		[DisplayName("Size Sent")]
		[Description("The size of the email sent.")]
		public long SizeSent
		{
			get { return sizeSent; }
			set { sizeSent = value; }
		}

		private bool attachment;
		[Basic]
		[DisplayName("Attachment")]
		[ImageName("Flag")]
		[Description("Indicates whether there was an attachment or not with the email message.")]
		public bool Attachment
		{
			get { return attachment; }
			set { attachment = value; }
		}

		// A long is needed because a ten-digit value can exceed int.MaxValue (2,147,483,647); for
		// example 9,999,999,999 fits only in 64 bits.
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

		// Type here has no DisplayName, while the matching property in FortinetHeaderSchema has
		// DisplayName("Type"), and Pri is labelled "Priority Level" here against "Priority" there,
		// so the two schemas carry different display names for these members.
		private string type = "";
		[Basic]
		[Normalised]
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

		private string pri = "";
		[Basic]
		[Normalised]
		[DisplayName("Priority Level")]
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

		// The carrier end-point and the two category members have no counterpart in
		// FortinetHeaderSchema; only this record type declares them.
		private string carrier_ep = "";
		[Normalised]
		[DisplayName("Carrier End-Point")]
		[ImageName("Id")]
		[Description("The FortiOS Carrier end-point identification.")]
		public string CarrierEp
		{
			get { return carrier_ep; }
			set { carrier_ep = value; }
		}

		private string category = "";
		[Basic]
		[Normalised]
		[ImageName("Category")]
		[Description("The category that was matched to the data.")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		private string categoryDescription = "";
		[Basic]
		[Normalised]
		[DisplayName("Category Description")]
		[ImageName("Category")]
		[Description("A description of the category that was matched.")]
		public string CategoryDescription
		{
			get { return categoryDescription; }
			set { categoryDescription = value; }
		}

		#endregion
	}
	#endregion
}
