/*
 * Holds one instant-messaging or peer-to-peer log record as fields with non-null defaults, reached
 * through getters and setters that add no logic, layered on InstantMessageSchema. The attributes
 * supply display names, icons, descriptions and a user-identity template. The fallback summary
 * template draws on User, Sender, Local and the text form of Laddr, so those values decide how a
 * record is identified when that summary is used.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
    [DisplayName("Fortinet IM/P2P log messages")]
    [UserInfo("[User]")]
    [FallbackSummary("User", "Combination of User, Sender, Login name, and Source IP", new string[] { "[User]", "[Sender]", "[Local]", "[Laddr.ToString]" }, typeof(string), "User")]
    public class FortinetIMP2PSchema : InstantMessageSchema
    {
        #region Variables
		// This is a long because a ten-digit id such as 9999999999 is larger than Int32.MaxValue.
		// An unset id reads as 0.
		private long log_id=0;
		// Strings start as empty strings, not null, and only become null if a setter is given
		// null.
		private string type="";
		private string subType="";
		private string pri="";
		private string virtualDomain="";
		// The local address starts as IPHelper.Blank, so the summary's Laddr.ToString has an
		// object to call on before any address is set.
		private IPAddress laddr=IPHelper.Blank;
		private string local="";
		private string group="";
		private string proto="";
		private string kind="";
		private string action="";
		private string user="";
        #endregion

        // The constructor does nothing. Every field already holds its initializer value.
        public FortinetIMP2PSchema()
        {
        }
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #region Common Schema Properties

        
        [Message]
        [DisplayName("Log_id")]
        [ImageName("Id")]
        [Description("A ten-digit number. The first two digits represent the log type and the following two digits " +
            "represent the log subtype. The last five digits are the message id.")]
        public long Log_id
        {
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
        
        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The user’s local address.")]
        public IPAddress Laddr
        {
            // The getter returns the stored IPAddress instance itself, not a copy.
            get { return laddr; }
            set { laddr = value; }
        }
        
        [Basic, Normalised]
        [ImageName("User")]
        [Description("The user’s login user name for logging into the instant messaging program.")]
        public string Local
        {
            // Local and User are separate fields and nothing copies one into the other. The
            // summary template lists User before Local.
            get { return local; }
            set { local = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Group")]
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
            // The setter accepts any text. It does not check the value against the protocols named
            // in the description.
            get { return proto; }
            set { proto = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Action")]
        [Description("The type of action taken by the user who is creating the traffic.")]
        public string Kind
        {
            // Kind records what the user did and Action records what the device did. They are
            // independent fields and must be set separately.
            get { return kind; }
            set { kind = value; }
        }
        
        [Basic, Normalised]
        [ImageName("Action")]
        [Description("The action the FortiGate unit took when the program occurred.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }
        
        [Basic, Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User
        {
            // Like every setter here, this one stores the value as given, null included.
            get { return user; }
            set { user = value; }
        }
        #endregion
    }
}
