/*
 * Holds the values of one entry shown under the display name Barracuda Spy Firewall, as a flat set
 * of typed private fields, each behind a public property. Every property only returns or
 * overwrites its field, with no checks, conversion or side effects, so the class never links one
 * value to another. The properties carry attributes from the Common namespace: display names,
 * image names and descriptions, with some also marked Basic or Normalised. A new instance reads
 * the defaults given in the field list until something assigns each property. The class derives
 * from NetworkSchema.
 */
using System;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Serializable makes runtime serialization capture every private field by name and type, so
    /// renaming or retyping a field below changes the serialized form of this class.
    /// </summary>
    [Serializable]
    [Common.DisplayNameAttribute("Barracuda Spy Firewall")]
    public class BarracudaSpyFirewallSchema : NetworkSchema
    {
        #region Fields
            /// <summary>
            /// Numeric fields start at zero, so an ID, Version, type code or score that was never
            /// assigned cannot be told apart from one set to zero.
            /// </summary>
            private int id = 0;
            private long version = 0;
            private int actionType = 0;
            private int srcType = 0;
            private int destType = 0;
            private int spyType = 0;
            private int infectionScore = 0;
            /// <summary>
            /// Text fields start as empty strings rather than null, so reading an unset text
            /// property gives "". A setter still stores null if given null, since no property
            /// checks its input.
            /// </summary>
            private String daemonInfo = "";
            /// <summary>
            /// An EpocheTime that was never assigned reads as DateTime.MinValue, the earliest value
            /// DateTime can hold.
            /// </summary>
            private DateTime epocheTime = DateTime.MinValue;
            private String contentType = "";
            /// <summary>
            /// SrcIP starts as Library.IPHelper.Blank and DestUrl as Library.WebAddress.None
            /// instead of null. Their setters store whatever they receive, including null.
            /// </summary>
            private System.Net.IPAddress srcIP = Library.IPHelper.Blank;
            private Library.WebAddress destUrl = Library.WebAddress.None;
            private String md5 = "";
            private String action = "";
            private String reason = "";
            private String detail = "";
            /// <summary>
            /// These two flags start as true, unlike every other field here, so MatchFlag and
            /// TQFlag read true unless something explicitly sets them to false.
            /// </summary>
            private bool matchFlag = true;
            private bool tqFlag = true;
            private String srcDetail = "";
            private String destDetail = "";
            private String spyID = "";
            private String matchedPart = "";
            private String matchedCategory = "";
            private String userInfo = "";
        #endregion

        #region Constructors
            /// <summary>
            /// Runs only the NetworkSchema base constructor. The field initialisers above run
            /// before that base call, so the defaults are already in place when the base
            /// constructor runs.
            /// </summary>
            public BarracudaSpyFirewallSchema() :  base()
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
            /// <summary>
            /// Like every property in this class, ID is a plain pass-through: the getter returns
            /// the field and the setter replaces it, with no validation.
            /// </summary>
            [Common.MessageAttribute()]
            [Common.ImageNameAttribute("Id")]
			[Common.DescriptionAttribute("The ID associated with the hit data.")]
            public int ID
            {
                get { return this.id; }
                set { this.id = value; }
            }

			[Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Daemon Info")]
            [Common.ImageNameAttribute("Application")]
            [Common.DescriptionAttribute("The daemon that was used")]
            public String DaemonInfo
            {
                get { return this.daemonInfo; }
                set { this.daemonInfo = value; }
            }

            /// <summary>
            /// Typed as DateTime rather than a count of seconds. No numeric-to-date conversion
            /// happens in this class, so the value must already be a DateTime when it is assigned.
            /// </summary>
            [Common.DisplayNameAttribute("Epoche Time")]
			[Common.ImageNameAttribute("Hour")]
			[Common.DescriptionAttribute("The epoche time associated with the hit")]
            public DateTime EpocheTime
            {
                get { return this.epocheTime; }
                set { this.epocheTime = value; }
            }

			[Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Content Type")]
			[Common.ImageNameAttribute("MIMEObject")]
			[Common.DescriptionAttribute("Content type information")]
            public String ContentType
            {
                get { return this.contentType; }
                set { this.contentType = value; }
            }

            /// <summary>
            /// Typed as System.Net.IPAddress, so text from an entry has to be parsed into an
            /// IPAddress before it can be stored here.
            /// </summary>
            [Common.BasicAttribute()]
            [Common.DisplayNameAttribute("Source")]
			[Common.ImageNameAttribute("Computer")]
			[Common.DescriptionAttribute("IP address of the client")]
            public System.Net.IPAddress SrcIP
            {
                get { return this.srcIP; }
                set { this.srcIP = value; }
            }

            /// <summary>
            /// Typed as Library.WebAddress rather than string, and unlike most properties here it
            /// carries no DescriptionAttribute.
            /// </summary>
            [Common.BasicAttribute()]
            [Common.DisplayNameAttribute("Site")]
			[Common.ImageNameAttribute("Site")]
            public Library.WebAddress DestUrl
            {
                get { return this.destUrl; }
                set { this.destUrl = value; }
            }

			/// <summary>
			/// A plain string with no length or character check, so any text, including "", is
			/// accepted as the anchor.
			/// </summary>
			[Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("MD5 Anchor")]
			[Common.DescriptionAttribute("Unique identifier")]
            public String MD5
            {
                get { return this.md5; }
                set { this.md5 = value; }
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

			[Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Detail")]
			[Common.ImageNameAttribute("Message")]
			[Common.DescriptionAttribute("More information")]
            public String Detail
            {
                get { return this.detail; }
                set { this.detail = value; }
            }

			/// <summary>
			/// Version is the only long field here. ID and the type codes are int.
			/// </summary>
			[Common.DisplayNameAttribute("Format Version")]
			[Common.ImageNameAttribute("Version")]
			[Common.DescriptionAttribute("Version information")]
            public long Version
            {
                get { return this.version; }
                set { this.version = value; }
            }

            /// <summary>
            /// Because the field defaults to true, an entry records a non-match only if false is
            /// assigned explicitly.
            /// </summary>
            [Common.DisplayNameAttribute("Match Flag")]
            [Common.ImageNameAttribute("Flag")]
            [Common.DescriptionAttribute("Matched or not")]
            public bool MatchFlag
            {
                get { return this.matchFlag; }
                set { this.matchFlag = value; }
            }

            [Common.DisplayNameAttribute("TQ Flag")]
            [Common.ImageNameAttribute("Flag")]
            [Common.DescriptionAttribute("TQ value")]
            public bool TQFlag
            {
                get { return this.tqFlag; }
                set { this.tqFlag = value; }
            }

            [Common.BasicAttribute()]
            [Common.DisplayNameAttribute("Action Type")]
			[Common.ImageNameAttribute("Action")]
			[Common.DescriptionAttribute("The action performed by the policy engine on this request.")]
            public int ActionType
            {
                get { return this.actionType; }
                set { this.actionType = value; }
            }

            /// <summary>
            /// The numeric code is stored apart from SrcDetail. Nothing here keeps the two
            /// consistent, so each must be set on its own.
            /// </summary>
            [Common.DisplayNameAttribute("Source Type")]
			[Common.ImageNameAttribute("ID")]
			[Common.DescriptionAttribute("ID referring to the Source Detail")]
            public int SrcType
            {
                get { return this.srcType; }
                set { this.srcType = value; }
            }

            [Common.BasicAttribute()]
            [Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Source Detail")]
			[Common.ImageNameAttribute("Message")]
			[Common.DescriptionAttribute("Detail of the matched source.")]
            public String SrcDetail
            {
                get { return this.srcDetail; }
                set { this.srcDetail = value; }
            }

            /// <summary>
            /// Paired with DestDetail in the same way as SrcType with SrcDetail. The two values are
            /// independent, and setting one leaves the other unchanged.
            /// </summary>
            [Common.DisplayNameAttribute("Destination Type")]
			[Common.ImageNameAttribute("Id")]
			[Common.DescriptionAttribute("ID referring to the Destination Detail")]
            public int DestType
            {
                get { return this.destType; }
                set { this.destType = value; }
            }

            [Common.BasicAttribute()]
            [Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Destination Detail")]
			[Common.ImageNameAttribute("Message")]
			[Common.DescriptionAttribute("Detail of the matched destination.")]
            public String DestDetail
            {
                get { return this.destDetail; }
                set { this.destDetail = value; }
            }

            /// <summary>
            /// SpyType is an int code and SpyID a separate string. Assigning one does not fill in
            /// the other.
            /// </summary>
            [Common.DisplayNameAttribute("Spy Type")]
			[Common.ImageNameAttribute("Spy")]
			[Common.DescriptionAttribute("The type of spyware.")]
            public int SpyType
            {
                get { return this.spyType; }
                set { this.spyType = value; }
            }

            [Common.BasicAttribute()]
            [Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Spy ID")]
			[Common.ImageNameAttribute("Spy")]
			[Common.DescriptionAttribute("The name of the spyware if matched due to spyware hit.")]
            public String SpyID
            {
                get { return this.spyID; }
                set { this.spyID = value; }
            }

            /// <summary>
            /// Any int is accepted, including zero and negative values. No range is enforced.
            /// </summary>
            [Common.BasicAttribute()]
            [Common.DisplayNameAttribute("Infection Score")]
			[Common.ImageNameAttribute("Infection")]
			[Common.DescriptionAttribute("The level of infection")]
            public int InfectionScore
            {
                get { return this.infectionScore; }
                set { this.infectionScore = value; }
            }

            [Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Matched Part")]
			[Common.ImageNameAttribute("Category")]
			[Common.DescriptionAttribute("Partially matched category data")]
            public String MatchedPart
            {
                get { return this.matchedPart; }
                set { this.matchedPart = value; }
            }

            /// <summary>
            /// Holds a single string, so only one category fits per instance.
            /// </summary>
            [Common.BasicAttribute()]
            [Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("Matched Category")]
			[Common.ImageNameAttribute("Category")]
			[Common.DescriptionAttribute("The Category that was matched to the data")]
            public String MatchedCategory
            {
                get { return this.matchedCategory; }
                set { this.matchedCategory = value; }
            }

            /// <summary>
            /// The last property is also a free-form string marked Basic and Normalised, with no
            /// format enforced.
            /// </summary>
            [Common.BasicAttribute()]
            [Common.NormalisedAttribute()]
            [Common.DisplayNameAttribute("User Information")]
			[Common.ImageNameAttribute("Message")]
			[Common.DescriptionAttribute("Extra Information")]
            public String UserInfo
            {
                get { return this.userInfo; }
                set { this.userInfo = value; }
            }
        #endregion
    }
}
