/*
 * Holds the values of one entry shown under the display name Barracuda Web Filter, as typed
 * private fields behind pass-through properties that only return or overwrite their field. Several
 * values come in pairs, such as an int ID field beside a string field, or a WebAddress beside a
 * separate domain string. Nothing here derives one from the other or keeps them in step. Two class
 * attributes name properties by string: SummaryOriginDomain lists four of them, and
 * FallbackSummaryAttribute builds a summary from User and SourceIP. Two epoch properties are
 * marked Obsolete. The class derives from WebSchema and is Serializable.
 */
using System;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [Common.DisplayNameAttribute("Barracuda Web Filter")]
	[Common.SummaryOriginDomain("ContentType", "Action", "MatchedCategory", "Referrer")]
	[Common.FallbackSummaryAttribute("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class BarracudaWebFilterSchema : WebSchema
    {
        #region Fields
        // The raw timestamp and the DateTime below are two independent fields. Setting
        // EpochTimestamp never updates EpochTime, and setting EpochTime never updates
        // EpochTimestamp.
        private long epochTimestamp = 0;
        // formatVersion is an int here, while Version in BarracudaSpyFirewallSchema is a long.
        private int formatVersion = 0;
        // Each of these int ID fields has a matching string field further down, such as
        // matchFlagId with matchFlag. All start at zero and are assigned separately.
        private int matchFlagId = 0;
        private int tqFlagId = 0;
        private int actionTypeId = 0;
        private int sourceTypeId = 0;
        private int destinationTypeId = 0;
        private int spyTypeId = 0;
        private int infectionScore = 0;
        private DateTime epochTime = DateTime.MinValue;
        // Starts as Library.IPHelper.Blank rather than null. The setter stores whatever it is
        // given.
        private System.Net.IPAddress sourceIP = Library.IPHelper.Blank;
        // Held as a plain string, not an IPAddress or WebAddress, so it can hold either an address
        // or a name without parsing.
        private String destinationAddress = "";
        private String contentType = "";
        private String md5Anchor = "";
        private String action = "";
        private String reason = "";
        private String blockDetails = "";
        // In this schema the match and TQ flags are strings that default to "". The other schema
        // uses bools that default to true.
        private String matchFlag = "";
        private String tqFlag = "";
        private String actionType = "";
        private String sourceType = "";
        private String sourceDetail = "";
        private String destinationType = "";
        private String destinationDetail = "";
        private String spyType = "";
        private String spyId = "";
        private String matchedPart = "";
        // A new instance holds a one-element array containing "", not an empty array. Code that
        // reads MatchedCategory sees Length 1 and [0] == "" until the property is assigned.
        private String[] matchedCategory = new String[] { "" };
        private String userType = "";
        // Starts as Library.WebAddress.None. referrerDomain is a separate string that nothing here
        // derives from this value.
        private Library.WebAddress referrer = Library.WebAddress.None;
        private String referrerDomain = "";
        // Same default as matchedCategory. Each instance gets its own array from its initialiser,
        // so unset instances do not share one array.
        private String[] referrerCategory = new String[] { "" };
        private String wsaRemoteUserType = "";
        #endregion

        #region Constructors
        // Runs only the WebSchema base constructor. The field initialisers above have already run
        // when the base constructor is called.
        public BarracudaWebFilterSchema()
            : base()
        {

        }
        #endregion



		#region Cloneable members
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

        #region Properties
        // Obsolete without an error flag makes each use of this property a compiler warning rather
        // than an error. The description gives the value as seconds since 1970.
        [Obsolete()]
        [Common.HiddenAttribute(), Common.IgnoreAttribute()]
		[Common.DisplayNameAttribute("Epoch Timestamp")]
        [Common.ImageNameAttribute("Hour")]
		[Common.DescriptionAttribute("Seconds since 1970, Unix timestamp.")]
        public long EpochTimestamp
        {
            get { return this.epochTimestamp; }
            set { this.epochTimestamp = value; }
        }

        // Also obsolete, and backed by its own field. Assigning EpochTimestamp does not change
        // this value, which stays at DateTime.MinValue unless it is set directly.
        [Obsolete()]
        [Common.HiddenAttribute(), Common.IgnoreAttribute()]
        [Common.DisplayNameAttribute("Epoche Time")]
		[Common.ImageNameAttribute("Hour")]
		[Common.DescriptionAttribute("The epoche time associated with the hit")]
        public DateTime EpochTime
        {
            get { return this.epochTime; }
			set { this.epochTime = value; }
        }

		// Named as "[SourceIP.ToString]" in the FallbackSummaryAttribute on the class. It requires
		// an already parsed IPAddress.
		[Common.BasicAttribute()]
		[Common.DisplayNameAttribute("Source")]
		[Common.ImageNameAttribute("Computer")]
		[Common.DescriptionAttribute("IP address of the client.")]
        public System.Net.IPAddress SourceIP
        {
            get { return this.sourceIP; }
            set { this.sourceIP = value; }
        }

        [Common.BasicAttribute()]
        [Common.DisplayNameAttribute("Destination")]
		[Common.ImageNameAttribute("Computer")]
		[Common.DescriptionAttribute("IP address or name of the destination.")]
        public String DestinationAddress
        {
            get { return this.destinationAddress; }
            set { this.destinationAddress = value; }
        }

        // One of the four properties named in SummaryOriginDomain, together with Action,
        // MatchedCategory and Referrer.
        [Common.BasicAttribute()]
		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Content Type")]
		[Common.ImageNameAttribute("MIMEObject")]
		[Common.DescriptionAttribute("HTTP header designated content type.")]
        public String ContentType
        {
            get { return this.contentType; }
            set { this.contentType = value; }
        }

		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("MD5 Anchor")]
		[Common.DescriptionAttribute("Unique Identifier.")]
        public String MD5Anchor
        {
            get { return this.md5Anchor; }
            set { this.md5Anchor = value; }
        }

        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Action")]
		[Common.ImageNameAttribute("Action")]
		[Common.DescriptionAttribute("The action taken")]
        public String Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Reason")]
		[Common.ImageNameAttribute("Message")]
		[Common.DescriptionAttribute("The reason for the action")]
        public String Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }

        // A free-form string with no check against any list of names, so any text, including "",
        // is stored as given.
        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Block Details")]
		[Common.ImageNameAttribute("Infection")]
		[Common.DescriptionAttribute("The name of the virus or spyware that was detected in the blocked traffic.")]
        public String BlockDetails
        {
            get { return this.blockDetails; }
            set { this.blockDetails = value; }
        }

        // Any int is accepted. No check ties this value to the set of properties this class holds.
        [Common.DisplayNameAttribute("Format Version")]
		[Common.ImageNameAttribute("Version")]
		[Common.DescriptionAttribute("The version of the policy engine output.")]
        public int FormatVersion
        {
            get { return this.formatVersion; }
            set { this.formatVersion = value; }
        }

        // MatchFlagId and MatchFlag are set independently. A caller that fills only one leaves the
        // other at its default of 0 or "".
        [Common.DisplayNameAttribute("Match Flag ID")]
		[Common.ImageNameAttribute("Id")]
		[Common.DescriptionAttribute("ID of the Match Flag.")]
        public int MatchFlagId
        {
            get { return this.matchFlagId; }
            set { this.matchFlagId = value; }
        }

		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Match Flag")]
		[Common.ImageNameAttribute("Flag")]
		[Common.DescriptionAttribute("Whether an existing policy matched the traffic.")]
        public String MatchFlag
        {
            get { return this.matchFlag; }
            set { this.matchFlag = value; }
        }

        // Paired with TQFlag in the same way as MatchFlagId with MatchFlag, and likewise not
        // derived from it.
        [Common.DisplayNameAttribute("TQ Flag ID")]
		[Common.ImageNameAttribute("Id")]
		[Common.DescriptionAttribute("ID of the TQ Flag.")]
        public int TQFlagId
        {
            get { return this.tqFlagId; }
            set { this.tqFlagId = value; }
        }

		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("TQ Flag")]
		[Common.ImageNameAttribute("Flag")]
		[Common.DescriptionAttribute("Whether the rule is time-qualified.")]
        public String TQFlag
        {
            get { return this.tqFlag; }
            set { this.tqFlag = value; }
        }

        [Common.DisplayNameAttribute("Action Type ID")]
		[Common.ImageNameAttribute("Id")]
		[Common.DescriptionAttribute("ID of the Action Type.")]
        public int ActionTypeId
        {
            get { return this.actionTypeId; }
            set { this.actionTypeId = value; }
        }

        // Of the ActionTypeId and ActionType pair, only the string carries BasicAttribute. The
        // same holds for SourceDetail, DestinationDetail and SpyId below, while their ID fields do
        // not carry it.
        [Common.BasicAttribute()]
        [Common.DisplayNameAttribute("Action Type")]
		[Common.ImageNameAttribute("Action")]
		[Common.DescriptionAttribute("The action performed by the policy engine on this request.")]
        public String ActionType
        {
            get { return this.actionType; }
            set { this.actionType = value; }
        }

        // SourceTypeId, DestinationTypeId and SpyTypeId follow the same pattern: an int ID beside
        // a string, each set on its own.
        [Common.DisplayNameAttribute("Source Type ID")]
		[Common.ImageNameAttribute("Id")]
		[Common.DescriptionAttribute("ID of the Source Type.")]
        public int SourceTypeId
        {
            get { return this.sourceTypeId; }
            set { this.sourceTypeId = value; }
        }

		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Source Type")]
		[Common.ImageNameAttribute("Event")]
		[Common.DescriptionAttribute("The type when matched by source.")]
        public String SourceType
        {
            get { return this.sourceType; }
            set { this.sourceType = value; }
        }

        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Source Detail")]
		[Common.ImageNameAttribute("Message")]
		[Common.DescriptionAttribute("Detail of the matched source.")]
        public String SourceDetail
        {
            get { return this.sourceDetail; }
            set { this.sourceDetail = value; }
        }

        [Common.DisplayNameAttribute("Destination Type ID")]
		[Common.ImageNameAttribute("Id")]
		[Common.DescriptionAttribute("ID of the Destination Type.")]
        public int DestinationTypeId
        {
            get { return this.destinationTypeId; }
            set { this.destinationTypeId = value; }
        }

		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Destination Type")]
		[Common.ImageNameAttribute("Event")]
		[Common.DescriptionAttribute("The type when matched by destination.")]
        public String DestinationType
        {
            get { return this.destinationType; }
            set { this.destinationType = value; }
        }

        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Destination Detail")]
		[Common.ImageNameAttribute("Message")]
		[Common.DescriptionAttribute("Detail of the matched destination.")]
        public String DestinationDetail
        {
            get { return this.destinationDetail; }
            set { this.destinationDetail = value; }
        }

        [Common.DisplayNameAttribute("Spy Type ID")]
        [Common.ImageNameAttribute("Spy")]
        [Common.DescriptionAttribute("ID of the Spy Type.")]
        public int SpyTypeId
        {
            get { return this.spyTypeId; }
            set { this.spyTypeId = value; }
        }

        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Spy Type")]
		[Common.ImageNameAttribute("Spy")]
		[Common.DescriptionAttribute("The type of spyware.")]
        public String SpyType
        {
            get { return this.spyType; }
            set { this.spyType = value; }
        }

        [Common.BasicAttribute()]
		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Spy ID")]
		[Common.ImageNameAttribute("Spy")]
		[Common.DescriptionAttribute("The name of the spyware if matched due to spyware hit.")]
        public String SpyId
        {
            get { return this.spyId; }
            set { this.spyId = value; }
        }

        // Any int is accepted, including zero and negative values. No range is enforced.
        [Common.BasicAttribute()]
        [Common.DisplayNameAttribute("Infection Score")]
		[Common.ImageNameAttribute("Infection")]
		[Common.DescriptionAttribute("Weight of the infection.")]
        public int InfectionScore
        {
            get { return this.infectionScore; }
            set { this.infectionScore = value; }
        }

        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Matched Part")]
		[Common.ImageNameAttribute("Category")]
		[Common.DescriptionAttribute("The part of the rule that matched.")]
        public String MatchedPart
        {
            get { return this.matchedPart; }
            set { this.matchedPart = value; }
        }

        // The getter returns the stored array itself, not a copy, and the setter keeps the
        // caller's array reference. Changing an element through either reference changes this
        // instance, and assigning null replaces the default array.
        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Matched Category")]
		[Common.ImageNameAttribute("Category")]
		[Common.DescriptionAttribute("The policy category that matched the traffic.")]
        public string[] MatchedCategory
        {
            get { return this.matchedCategory; }
            set { this.matchedCategory = value; }
        }

        [Common.BasicAttribute()]
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("User Type")]
		[Common.ImageNameAttribute("Message")]
		[Common.DescriptionAttribute("Extra Information")]
        public String UserType
        {
            get { return this.userType; }
            set { this.userType = value; }
        }

        // Named in SummaryOriginDomain. It carries no DisplayNameAttribute, unlike its neighbours.
        [Common.BasicAttribute()]
		[Common.ImageNameAttribute("Site")]
		[Common.DescriptionAttribute("The site that the client reports having been referred from.")]
        public Library.WebAddress Referrer
        {
            get { return this.referrer; }
            set { this.referrer = value; }
        }

		// Set independently of Referrer. Assigning Referrer does not fill in this domain, and the
		// two can disagree.
		[Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Reported Referrer Domain")]
		[Common.ImageNameAttribute("SiteDomain")]
		[Common.DescriptionAttribute("The domain of the referrer website")]
        public String ReferrerDomain
        {
            get { return this.referrerDomain; }
            set { this.referrerDomain = value; }
        }

        // Returns and stores the array reference directly, as MatchedCategory does, so changes
        // made through a shared reference affect this instance.
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("Referrer Category")]
		[Common.ImageNameAttribute("Category")]
		[Common.DescriptionAttribute("The policy category that matched the referrer website traffic.")]
        public string[] ReferrerCategory
        {
            get { return this.referrerCategory; }
            set { this.referrerCategory = value; }
        }

        // A free string with no check against the values listed in its description, so unknown
        // values and "" are stored unchanged.
        [Common.NormalisedAttribute()]
        [Common.DisplayNameAttribute("WSA Remote User Type")]
		[Common.ImageNameAttribute("Network")]
		[Common.DescriptionAttribute("If traffic comes from a remote device,  indicates whether it came from a Windows WSA client (wsa), a Macintosh WSA client (iwsa) or the Barracuda Safe Browser (an iOS device).")]
        public String WSARemoteUserType
        {
            get { return this.wsaRemoteUserType; }
            set { this.wsaRemoteUserType = value; }
        }
        #endregion
    }
}
