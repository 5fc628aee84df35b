/*
 * Extends the VPN session schema with Pulse Secure fields: server, realm, event ID and hostname.
 * All four are strings that carry the same Basic and Normalised attributes and differ only in
 * image name and description. The class also names ICloneable in its declaration.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema storing VPN Session log information for Pulse VPN.
	/// </summary>
    [Serializable]
    [DisplayName("Pulse Secure VPN Session")]
    public class PulseSecureVPNSchema : VPNSessionSchema, ICloneable
    {
        /// <summary>
        /// Each backing field starts as an empty string, so a fresh record returns "" rather than
        /// null until a setter assigns a value.
        /// </summary>
        private string server = "";
        private string realm = "";
        private string eventID = "";
        private string hostname = "";

        public PulseSecureVPNSchema()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        #region "Properties"

        [Basic]
        [Normalised]
        [ImageName("Server")]
        [Description("The name of the server")]
        public string Server
        {
            get
            {
                return this.server;
            }
            set
            {
                this.server = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Network")]
        [Description("The name of the realm involved")]
        public string Realm
        {
            get
            {
                return this.realm;
            }
            set
            {
                this.realm = value;
            }
        }

        /// <summary>
        /// The event ID is kept as a string, not a number, so the identifier text is held exactly
        /// as given, with no parsing.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Id")]
        [Description("The Event ID involved")]
        public string EventID
        {
            get
            {
                return this.eventID;
            }
            set
            {
                this.eventID = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Computer")]
        [Description("The name of the computer")]
        public string Hostname
        {
            get
            {
                return this.hostname;
            }
            set
            {
                this.hostname = value;
            }
        }

        #endregion
    }
}
