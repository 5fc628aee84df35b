/*
 * Holds one entry from a PF packet-filter log: rule number, reason, action, direction, interface
 * and extra text. It derives from NetworkSchema. Each property is a plain get/set over a private
 * field with no validation or interplay between fields, so values can be set in any order.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Describes the PF log schema
    /// </summary>
    [Serializable]
    [DisplayName("PF log")]
    public class PFLogSchema : NetworkSchema
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PFLogSchema()
        {
        }

        #endregion


        #region WebSchema Members

        /// <summary>
        /// Creates a new default schema.
        /// </summary>
        /// <remarks>Derived schemas should implement this method and return a default schema.</remarks>
        /// <returns></returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion



        /// <summary>
        /// Defaults to 0, so a record never given a rule cannot be told apart from one that matched
        /// rule 0.
        /// </summary>
        int rule = 0;
        /// <summary>
        /// The rule
        /// </summary>
        [Basic,
        ImageName("Rule"),
        Description("The rule that was triggered.")]
        public int Rule
        {
            get { return this.rule; }
            set { this.rule = value; }
        }

        /// <summary>
        /// Holds the reason text as given. It defaults to an empty string.
        /// </summary>
        string reason = "";
        /// <summary>
        /// Reason
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Message"),
        Description("Reason for the rule being triggered. Usually 'Matched'")]
        public string Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }


        /// <summary>
        /// Holds the action text unchecked, so no fixed set of actions is enforced.
        /// </summary>
        string action = "";
        /// <summary>
        /// Action
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Action"),
        Description("Actions taken.")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        /// <summary>
        /// The field is named dir and the property Direction. Serialization of this Serializable
        /// class records the field name.
        /// </summary>
        string dir = "";
        /// <summary>
        /// Dir
        /// </summary>
        [Basic,
        Normalised,
        ImageName("Direction"),
        Description("The direction of the traffic that triggered the action.")]
        public string Direction
        {
            get { return this.dir; }
            set { this.dir = value; }
        }

        /// <summary>
        /// interface is a C# keyword, so the backing field carries an underscore prefix.
        /// </summary>
        string _interface = "";
        /// <summary>
        /// Interface
        /// </summary>
        [Basic,
        Normalised,
        ImageName("NetworkCard"),
        Description("The name of the interface.")]
        public string Interface
        {
            get { return this._interface; }
            set { this._interface = value; }
        }

        /// <summary>
        /// Unlike the other fields here, it has no Basic or Normalised flag, only an image and a
        /// description.
        /// </summary>
        string message = "";
        /// <summary>
        /// Message
        /// </summary>
        [ImageName("Message"),
        Description("Extra information.")]
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }
    }
}
