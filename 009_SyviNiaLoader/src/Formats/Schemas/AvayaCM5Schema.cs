/*
 * Defines the record for one Avaya CM5 call-detail entry, built on TelephonySchema, as twelve
 * string get/set properties over backing fields. Nothing here parses or checks values. Every
 * property carries Normalised, DisplayName, ImageName and Description attributes, and none is
 * tagged Basic. Callers set the fields from a call record and read them back later.
 */
using System;
using System.IO;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Avaya CM5")]
    public class AvayaCM5Schema : TelephonySchema
    {
        /// <summary>
        /// Every field is a string that starts at "", codes and trunk numbers included. Values
        /// therefore keep their exact text: a trunk member "007" stays "007" rather than becoming
        /// the integer 7.
        /// </summary>
        private string condCode = "", codeDial = "", codeUsed = "", inTRKCode = "", authCode = "", inCRTID = "", outCRTID = "";
        /// <summary>
        /// The second group follows the same rule: all start at "" and none is converted to a
        /// number.
        /// </summary>
        private string isdnCC = "", pPM = "", acctCode = "", attdConsole = "", vdn = "";
        /// <summary>
        /// Chains to the TelephonySchema constructor; all twelve fields already hold "" by then.
        /// </summary>
        public AvayaCM5Schema() : base() { }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Normalised]
        [DisplayName("Condition Code")]
        [ImageName("Policy")]
        [Description("Indicates what type of call the record describes")]
        public string CondCode
        {
            get { return this.condCode; }
            set { this.condCode = value; }
        }

        [Normalised]
        [DisplayName("Code Dial")]
        [ImageName("Version")]
        [Description("The code dialed")]
        public string CodeDial
        {
            get { return this.codeDial; }
            set { this.codeDial = value; }
        }

        [Normalised]
        [DisplayName("Code Used")]
        [ImageName("Version")]
        [Description("The code used")]
        public string CodeUsed
        {
            get { return this.codeUsed; }
            set { this.codeUsed = value; }
        }

        [Normalised]
        [DisplayName("In TRK Code")]
        [ImageName("Version")]
        [Description("Incoming trunk group access code.")]
        public string InTRKCode
        {
            get { return this.inTRKCode; }
            set { this.inTRKCode = value; }
        }

        /// <summary>
        /// Stored as plain text, with no masking or transformation in this class.
        /// </summary>
        [Normalised]
        [DisplayName("Auth Code")]
        [ImageName("Version")]
        [Description("User authorization code")]
        public string AuthCode
        {
            get { return this.authCode; }
            set { this.authCode = value; }
        }

        /// <summary>
        /// A trunk number kept as a string, so any leading zeros in the source survive.
        /// </summary>
        [Normalised]
        [DisplayName("In CRT ID")]
        [ImageName("Id")]
        [Description("Trunk number within trunk group used for incoming call")]
        public string InCRTID
        {
            get { return this.inCRTID; }
            set { this.inCRTID = value; }
        }

        /// <summary>
        /// Paired with InCRTID. The two are independent fields, and nothing here stops both being
        /// set on the same record.
        /// </summary>
        [Normalised]
        [DisplayName("Out CRT ID")]
        [ImageName("Id")]
        [Description("For outgoing calls, this field contains the member number of the trunk within a trunk group that is used on the call")]
        public string OutCRTID
        {
            get { return this.outCRTID; }
            set { this.outCRTID = value; }
        }

        [Normalised]
        [DisplayName("ISDN CC")]
        [ImageName("Policy")]
        [Description("Integrated Services Digital Network Condition Code")]
        public string IsdnCC
        {
            get { return this.isdnCC; }
            set { this.isdnCC = value; }
        }

        /// <summary>
        /// Takes whatever string it is given; there is no structure check.
        /// </summary>
        [Normalised]
        [DisplayName("PPM")]
        [ImageName("Management")]
        [Description("Personal Profile Manager")]
        public string PPM
        {
            get { return this.pPM; }
            set { this.pPM = value; }
        }

        [Normalised]
        [DisplayName("Acct Code")]
        [ImageName("Version")]
        [Description("The account code for the call")]
        public string AcctCode
        {
            get { return this.acctCode; }
            set { this.acctCode = value; }
        }

        [Normalised]
        [DisplayName("Attd Console")]
        [ImageName("Application")]
        [Description("The Attendant Console used")]
        public string AttdConsole
        {
            get { return this.attdConsole; }
            set { this.attdConsole = value; }
        }

        /// <summary>
        /// Kept as text for the same reason as the other codes, so digit strings are never
        /// reformatted.
        /// </summary>
        [Normalised]
        [DisplayName("VDN")]
        [ImageName("Version")]
        [Description("The Vector Directory Number used")]
        public string Vdn
        {
            get { return this.vdn; }
            set { this.vdn = value; }
        }
    }
}
