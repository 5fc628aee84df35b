/*
 * Describes the fields of one Watchguard notification log record as a serialisable object, adding
 * sender, recipient, host, alarm, intrusion-signature and message fields to those
 * WatchguardTrafficSchema already holds. Each value lives in a private field behind a plain
 * get/set property whose attributes carry its display name, icon and flags. Clone builds a copy in
 * two steps: it passes a new instance to the base class, then copies every field declared here.
 */
using System;
using System.Linq;

using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Each bracketed entry names a property path: [From] matches the From property declared below,
	/// which is displayed as Sender, and [SrcIPPort.Address.ToString] reaches into a member that
	/// this class does not declare.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Notify XML")]
	[FallbackSummary("User", "Combination of Username, Sender, and Source", new string[] { "[Src_user]", "[From]", "[SrcIPPort.Address.ToString]" }, typeof(string), "User")]
	public class WatchguardNotifySchema : WatchguardTrafficSchema, ICloneable
	{
		// String fields start as "" rather than null, so a record that never sets a field still
		// reads back an empty string.
		private string from = "";
		[Basic, Normalised]
		[DisplayName("Sender")]
		[ImageName("Sender")]
		public string From
		{
			get { return from; }
			set { from = value; }
		}

		private string hostname = "";
		[Basic, Normalised]
		[ImageName("Computer")]
		public string Hostname
		{
			get { return hostname; }
			set { hostname = value; }
		}


		private string alarm_type = "";
		[Normalised]
		[DisplayName("Alarm type")]
		[ImageName("Policy")]
		public string Alarm_type
		{
			get { return alarm_type; }
			set { alarm_type = value; }
		}

		private string icmp_type = "";
		[Basic, Normalised]
		[DisplayName("ICMP Type")]
		[ImageName("ProtocolSite")]
		[Description("The type of Internet Control Message Protocol used.")]
		public string Icmp_type
		{
			get { return icmp_type; }
			set { icmp_type = value; }
		}

		private int alarm_id;
		[DisplayName("Alarm id")]
		[ImageName("Id")]
		public int Alarm_id
		{
			get { return alarm_id; }
			set { alarm_id = value; }
		}

		private string alarm_name = "";
		[Basic, Normalised]
		[DisplayName("Alarm name")]
		[ImageName("Policy")]
		public string Alarm_name
		{
			get { return alarm_name; }
			set { alarm_name = value; }
		}

		private string subj = "";
		[Basic, Subject, Normalised]
		[DisplayName("Subject")]
		[ImageName("Subjet")]
		public string Subj
		{
			get { return subj; }
			set { subj = value; }
		}

		// Time is held as a string, and no date parsing happens here, so its text keeps whatever
		// format it was given.
		private string time = "";
		[ImageName("Hour"), Message]
		public string Time
		{
			get { return time; }
			set { time = value; }
		}

		private string to = "";
		[Basic, Normalised]
		[DisplayName("Recipient")]
		[ImageName("Recipient")]
		public string To
		{
			get { return to; }
			set { to = value; }
		}

		private string ips_msg = "";
		[Normalised]
		[DisplayName("IPS message")]
		[ImageName("Message")]
		public string Ips_msg
		{
			get { return ips_msg; }
			set { ips_msg = value; }
		}

		private int signature_id;
		[DisplayName("Signature id")]
		[ImageName("Id")]
		public int Signature_id
		{
			get { return signature_id; }
			set { signature_id = value; }
		}

		private string signature_cat = "";
		[Normalised]
		[ImageName("Category")]
		public string Signature_cat
		{
			get { return signature_cat; }
			set { signature_cat = value; }
		}

		private string msg_id = "";
		[Normalised]
		[DisplayName("Message id")]
		[ImageName("Id")]
		public string Msg_id
		{
			get { return msg_id; }
			set { msg_id = value; }
		}

		private string msg = "";
		[Basic, Normalised]
		[DisplayName("Log message")]
		[ImageName("Message")]
		public string Msg
		{
			get { return msg; }
			set { msg = value; }
		}


		private string proc_id = "";
		[Normalised]
		[DisplayName("Process id")]
		[ImageName("Id")]
		public string Proc_id
		{
			get { return proc_id; }
			set { proc_id = value; }
		}

		
		public WatchguardNotifySchema() : base() {}

        // Clone starts from a freshly constructed instance, so a field left out of the list below
        // would come back in the clone as its initial value ("" or 0). A field added above needs a
        // matching line here.
        public override object Clone()
        {
            WatchguardNotifySchema schema = new WatchguardNotifySchema();

            // The base class's Clone overload receives the new instance and handles the inherited
            // part, so the assignments after it cover only fields declared in this class.
            base.Clone(schema);

            schema.ips_msg = this.ips_msg;
            schema.signature_id = this.signature_id;
            schema.signature_cat = this.signature_cat;
            schema.alarm_id = this.alarm_id;
            schema.alarm_name = this.alarm_name;
            schema.alarm_type = this.alarm_type;
            schema.from = this.from;
            schema.hostname = this.hostname;
            schema.icmp_type = this.icmp_type;
            schema.msg = this.msg;
            schema.msg_id = this.msg_id;
            schema.proc_id = this.proc_id;
            schema.subj = this.subj;
            schema.to = this.to;
            schema.time = this.time;

            return schema;
        }

            
	}
}
