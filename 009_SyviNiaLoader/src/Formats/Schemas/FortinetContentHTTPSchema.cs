/*
 * Holds one HTTP content-archive log record as a plain property bag layered on WebSchema. Each
 * value lives in a private field with a non-null default, and a getter and setter store and return
 * that field unchanged. The class and property attributes supply all the display names, icons,
 * descriptions and grouping tags; the class does no parsing or formatting itself. Because the
 * class is marked Serializable, runtime serialization writes its private fields, not its
 * properties, so field names shape the stored form.
 */
using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
    [DisplayName("Fortinet Content Archive HTTP logs")]
    [FallbackSummary("User", "Combination of User, and Client IP", new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class FortinetContentHTTPSchema : WebSchema
	{
		// The constructor does nothing. Every field already holds its initializer, so a new record
		// reads as zeros, empty strings and IPHelper.Blank addresses until a loader assigns the
		// properties.
		public FortinetContentHTTPSchema()
		{
		}
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
		#region Variables

		// Numeric fields start at 0, so an unset number can't be told apart from a logged value of
		// 0.
		private long version=0;
		private long session=0;

		// String fields start as empty strings rather than null, so readers need no null check
		// unless a caller later passes null to a setter.
		private string group="";
		// Both addresses start as IPHelper.Blank rather than null, so calls such as ToString on
		// them work before any address is assigned.
		private IPAddress clientIP=IPHelper.Blank;
		private IPAddress serverIP=IPHelper.Blank;
		private string infectionstatus="";
		private long sizeSent=0;
		private long sizeReceived=0;
		private string action="";
		// This is a long because a ten-digit id such as 9999999999 is larger than Int32.MaxValue
		// (2147483647).
		private long log_id=0;
		private string type="";
		private string subType="";
		private string pri="";
		private string virtualDomain="";
		private string devname="";
		private string device_id="";
		private string fwver="";
		private string carrier_ep="";
		private string category="";
		private string categoryDescription="";

		#endregion

		#region Common Schema Properties


        [Basic, Normalised]
        [DisplayName("Group")]
        [ImageName("Management")]
        [Description("The name of the group creating the traffic.")]
        public string Group
        {
            get { return group; }
            // The setter stores whatever it is given, including null, with no trimming or
            // checking. Every setter in this class works the same way.
            set { group = value; }
        }
        
        [DisplayName("Content Log Version")]
        [ImageName("Version")]
        [Description("The content log version number.")]
        public long ClVersion
        {
            // ClVersion is backed by the field named version, so serialized data carries that
            // field name, not the property name. SessionNumber and session below follow the same
            // pattern.
            get { return version; }
            set { version = value; }
        }
        
        [Message]
        [DisplayName("Session Id")]
        [ImageName("Id")]
        [Description("The content log version number.")]
        public long SessionNumber
        {
            get { return session; }
            set { session = value; }
        }
        
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The IP address of the client server.")]
        public IPAddress ClientIP
        {
            // The getter returns the stored IPAddress object itself, so a caller holds the same
            // instance the record does.
            get { return clientIP; }
            set { clientIP = value; }
        }
        
        [DisplayName("Server IP")]
        [ImageName("Server")]
        [Description("The IP address of the server where the mail came from.")]
        public IPAddress ServerIP
        {
            get { return serverIP; }
            set { serverIP = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Infection Status")]
        [ImageName("Infection")]
        [Description("Indicates whether the email is infected with a virus or is clean.")]
        public string InfectionStatus
        {
            get { return infectionstatus; }
            set { infectionstatus = value; }
        }
        
        // Byte counts are longs, so sizes of 2147483648 bytes or more still fit, and so do totals
        // over many records.
        [Basic, ByteSize, Summable]
        [DisplayName("Size Sent")]
        [Description("The size of the email sent.")]
        public long SizeSent
        {
            get { return sizeSent; }
            set { sizeSent = value; }
        }
        
        [Basic, ByteSize, Summable]
        [DisplayName("Size Received")]
        [Description("The total number of bytes received.")]
        public long SizeReceived
        {
            get { return sizeReceived; }
            set { sizeReceived = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Action")]
        [Description("The action taken.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }
        
        [Message]
        [DisplayName("Log_id")]
        [ImageName("Id")]
        [Description("A ten-digit number. The first two digits represent the log type and the following two digits " +
            "represent the log subtype. The last five digits are the message id.")]
        public long Log_id
        {
            // The value is stored as one number. Nothing here splits it into its type, subtype or
            // message parts.
            get { return log_id; }
            set { log_id = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Type")]
        [ImageName("Event")]
        [Description("The section of system where the event occurred. The log types are traffic, event, " +
            "attack, antivirus, webfilter, and spam filter.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        
        [Normalised]
        [DisplayName("Subtype")]
        [ImageName("Event")]
        [Description("The subtype of the log message. This represents a policy applied to the FortiGate feature in " +
            "the firewall policy.")]
        public string SubType
        {
            get { return subType; }
            set { subType = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Priority")]
        [ImageName("Priority")]
        [Description("The severity level of the event. There are six severity levels to specify.")]
        public string Pri
        {
            get { return pri; }
            set { pri = value; }
        }
        
        [Normalised]
        [DisplayName("Virtual Domain")]
        [ImageName("Network")]
        [Description("The virtual domain where the event was logged.")]
        public string VirtualDomain
        {
            get { return virtualDomain; }
            set { virtualDomain = value; }
        }
        
        [Normalised]
        [DisplayName("Device Name")]
        [ImageName("Device")]
        [Description("The name of the FortiGate unit.")]
        public string Devname
        {
            get { return devname; }
            set { devname = value; }
        }
        
        [Normalised]
        [DisplayName("Device ID")]
        [ImageName("Device")]
        [Description("The serial number of the FortiGate unit.")]
        public string Device_id
        {
            get { return device_id; }
            set { device_id = value; }
        }
        
        [Normalised]
        [DisplayName("Firmware Version")]
        [ImageName("Version")]
        [Description("The firmware version that was running when the log message was recorded.")]
        public string Fwver
        {
            get { return fwver; }
            set { fwver = value; }
        }
        
        [Normalised]
        [DisplayName("Carrier End-Point")]
        [ImageName("Id")]
        [Description("The FortiOS Carrier end-point identification.")]
        public string CarrierEp
        {
            get { return carrier_ep; }
            set { carrier_ep = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Category")]
        [Description("The category that was matched to the data.")]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        
        [Basic, Normalised]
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
}
