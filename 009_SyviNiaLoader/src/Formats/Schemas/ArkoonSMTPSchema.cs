using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Summary description for ArkoonSMTPSchema.
    /// </summary>
    [Serializable(), SyviNia.Common.DisplayName("Arkoon SMTP"), SyviNia.Common.FallbackSummary("User", "Combination of Sender and Source", new string[]{"[Sender]", "[ClientIP.ToString]"}, typeof(string), "User")]
    public class ArkoonSMTPSchema : EmailSchema, ICloneable
    {
        //ID SMTP: ID of the log entry for the SMTP Log
        long iD = 0;
		
        //Arkoon Hostname: The Hostname of the Arkoon device
        string arkoonHostname = "";
		
        //ID Mail: the identifier of the piece of mail
        string iDMail = "";
		
        //Source: the IP Address of the client
        IPAddress clientIP = IPAddress.Any;
		
        //Size: the body size all of the headers
        long size = 0;
		
        //ResultCode: the result code from the request
        long resultCode = 0;
		
        //Reason: the reason why the action was taken
        string reason = "";
		
        //RuleName: the name of the rule applied to the logged data
        string ruleName = "";
		
        /// <summary>
        /// Create a new ArkoonSMTPSchema object.
        /// </summary>
        public ArkoonSMTPSchema() : base()
        {
        }
        
        /// <summary>
        /// Clone this object into a new one and return the result.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Property ID.
        /// </summary>
        [SyviNia.Common.Message(), SyviNia.Common.DisplayName("ID SMTP"), SyviNia.Common.ImageName("Id"), SyviNia.Common.Description("The ID of the log entry for the SMTP Log")]
        public long ID
        {
            // Flagged Message, like the record ID in ArkoonPxLogSchema.
            get{ return iD; }
            set{ iD = value;}
        }
		
        /// <summary>
        /// Property ArkoonHostname.
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Arkoon Hostname"), SyviNia.Common.ImageName("Device"), SyviNia.Common.Description("The Hostname of the Arkoon device")]
        public string ArkoonHostname
        {
            get{ return arkoonHostname; }
            set{ arkoonHostname = value;}
        }

        /// <summary>
        /// Property IDMail
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("ID Mail"), SyviNia.Common.ImageName("Id"), SyviNia.Common.Description("The identifier of the piece of mail")]
        public string IDMail
        {
            get{ return iDMail; }
            set{ iDMail = value;}
        }
		
        /// <summary>
        /// Property ClientIP.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Source"), SyviNia.Common.ImageName("Computer"), SyviNia.Common.Description("The IP Address of the client")]
        public IPAddress ClientIP
        {
            get{ return clientIP; }
            set{ clientIP = value;}
        }
		
        /// <summary>
        /// Property Size
        /// </summary>
        [SyviNia.Common.Basic, SyviNia.Common.Summable(), SyviNia.Common.DisplayName("Size")]
        public long Size
        {
            // Summable, so reports add sizes across messages; a long keeps large mail totals in
            // range.
            get{ return size; }
            set{ size = value;}
        }
		
        /// <summary>
        /// Property ResultCode
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Status Code"), SyviNia.Common.ImageName("StatusCode"), SyviNia.Common.Description("The result code from the request")]
        public long ResultCode
        {
            // Held as long, unlike the int ResultCode of the web schemas; 0 means not set.
            get{ return resultCode; }
            set{ resultCode = value;}
        }
		
        /// <summary>
        /// Property Reason
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Reason"), SyviNia.Common.ImageName("Message"), SyviNia.Common.Description("The reason why the action was taken")]
        public string Reason
        {
            get{ return reason; }
            set{ reason = value;}
        }
		
        /// <summary>
        /// Property RuleName
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Rule Name"), SyviNia.Common.ImageName("Rule"), SyviNia.Common.Description("The name of the rule applied to the logged data")]
        public string RuleName
        {
            get{ return ruleName; }
            set{ ruleName = value;}
        }
    }
}
