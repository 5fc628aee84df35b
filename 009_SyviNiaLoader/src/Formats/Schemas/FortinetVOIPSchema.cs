/*
 * Holds one VoIP log record as fields with non-null defaults, reached through getters and setters
 * that store and return values unchanged, layered on TelephonySchema. The attributes supply
 * display names, icons, descriptions, the user-identity template and grouping tags; the class adds
 * no logic. Its fallback summary template draws on User, CallerNo and the text form of Src.
 * Because the class is Serializable, its private field names shape the serialized form.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
    [DisplayName("Fortinet VoIP log messages")]
    [UserInfo("[User]")]
    [FallbackSummary("User", "Combination of User, Caller No., and Source IP", new string[] { "[User]", "[CallerNo]", "[Src.ToString]" }, typeof(string), "User")]
    public class FortinetVOIPSchema : TelephonySchema
    {
        #region Variables

		// Strings start as empty strings, numbers as 0 and addresses as IPHelper.Blank, so a new
		// record holds no nulls.
		private string user="";
		private long log_id=0;
		private string type="";
		private string subType="";
		private string pri="";
		private string virtualDomain="";
		private string serial="";
		private string reason="";
		private string req="";
		// Src starts as IPHelper.Blank rather than null, so the summary's Src.ToString has an
		// object to call on before any address is set.
		private IPAddress src=IPHelper.Blank;
		private IPAddress dst=IPHelper.Blank;
		// A Repeat of 0 is both the default and a possible logged value. The field alone can't
		// tell them apart.
		private long repeat=0;
		private string group="";
		private string proto="";
		private string kind="";
		private string action="";


        #endregion

        // The constructor does nothing. The field initializers already give each member its
        // starting value.
        public FortinetVOIPSchema()
        {
        }
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #region Common Schema Properties

        
        [Basic, Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User
        {
            get { return user; }
            set { user = value; }
        }
        
        [Message]
        [DisplayName("Log_id")]
        [ImageName("Id")]
        [Description("A ten-digit number. The first two digits represent the log type and the following two digits " +
            "represent the log subtype. The last five digits are the message id.")]
        public long Log_id
        {
            // This is a long because a ten-digit id such as 9999999999 is larger than
            // Int32.MaxValue (2147483647).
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
        
        [Message, Normalised]
        [DisplayName("Serial")]
        [ImageName("Version")]
        [Description("The serial number of the log message.")]
        public string Serial
        {
            // Serial is kept as text, so the value is stored exactly as given, including any
            // leading zeros or letters.
            get { return serial; }
            set { serial = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Message")]
        [Description("The reason why the action was taken.")]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Request")]
        [ImageName("HTTPMethod")]
        [Description("The type of request of the call. The type can be any SIP request type as defined by SIP " +
            "RFCs.")]
        public string Req
        {
            // Any text is accepted. The setter doesn't check it against SIP request names.
            get { return req; }
            set { req = value; }
        }
        
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The IP address of the source computer.")]
        public IPAddress Src
        {
            // The getter returns the stored IPAddress instance, not a copy. Dst works the same
            // way.
            get { return src; }
            set { src = value; }
        }
        
        [Basic]
        [DisplayName("Destination")]
        [ImageName("Computer")]
        [Description("The IP address of the destination computer.")]
        public IPAddress Dst
        {
            get { return dst; }
            set { dst = value; }
        }
        
        [Summable, Basic]
        [Description("This indicates how many times the same action was detected or blocked in a period of 30 " +
            "seconds. If a program is set to block and the user repeatedly tries to connect, instead of logging every " +
            "single attempt, all attempts are logged in the 30 second period and logged as a single entry that " +
            "indicates how many attempts the user made.")]
        public long Repeat
        {
            // The count is stored as logged. One record with a Repeat of 5 stays one object
            // holding 5; it is not split into five records.
            get { return repeat; }
            set { repeat = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Management")]
        [Description("The name of the group creating the traffic.")]
        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Protocol")]
        [ImageName("Protocol")]
        [Description("The protocol of the program that was used. The protocols are BitTorrent, eDonkey, Gnutella, " +
            "Kazaa, Skype, or Winny.")]
        public string Proto
        {
            // The setter takes any string. The protocol list in the description is not enforced
            // here.
            get { return proto; }
            set { proto = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Kind")]
        [ImageName("Action")]
        [Description("The type of action taken by the user who is creating the traffic.")]
        public string Kind
        {
            // Kind describes the user's action and Action the device's response. Nothing links the
            // two, so each must be set on its own.
            get { return kind; }
            set { kind = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Action")]
        [Description("The action the FortiGate unit took when the program occurred.")]
        public string Action
        {
            // This setter stores the value unchanged, null included, like every other setter in
            // this class.
            get { return action; }
            set { action = value; }
        }

        #endregion
    }
}
