/*
 * Holds the fields of one IDP event record as a plain property bag on top of NetworkSchema. Each
 * public property reads and writes a private backing field directly, with no parsing, validation
 * or cross-field logic. Values arrive only through the setters, so whatever code fills an instance
 * decides formats such as how Protocol or Priority text looks. The attributes on the class and on
 * each property carry display names, icon names, descriptions and markers such as Basic,
 * Normalised and Ignore for other code to read; nothing in this class reads them itself.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Because the class is marked Serializable, .NET runtime serialization, where used, works on
    /// the private fields below, so renaming or retyping a field changes that stored shape even
    /// when the public property stays the same. The FallbackSummary arguments name the User
    /// property and a SourceIPPort path as strings, so renaming User here needs the matching string
    /// changed too.
    /// </summary>
    [Serializable]
    [DisplayName("Sophos XG IDP")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class SophosXGIDPSchema : NetworkSchema
    {
        // String fields start as empty strings, so a fresh instance reads as "" rather than null
        // for its text properties, apart from the two noted below; the long fields start at 0.
        private string device = "";
        private string timezone = "";
        private string deviceName = "";
        private string deviceID = "";
        private long logID;
        private string logType = "";
        private string logComponent = "";
        private string logSubtype = "";
        private string status = "";
        private string priority = "";
        private long idp_policy_id;
        private long fwRuleID;
        private string user = "";
        private long signatureID;
        // Unlike the other text fields, signatureMsg and classification have no initialiser and
        // stay null until set, so code reading SignatureMsg or Classification on an unfilled
        // record must allow for null.
        private string signatureMsg;
        private string classification;
        private long rulePriority;
        private string src_country_code = "";
        private string dst_country_code = "";
        private string protocol = "";
        private string platform = "";
        private string category = "";
        private string target = "";
        // The explicit public parameterless constructor sets nothing, so every field keeps the
        // default given in its declaration.
        public SophosXGIDPSchema() { }
        [Ignore]
        [Normalised]
        [ImageName("Device")]
        public string Device
        {
            get { return device; }
            set { device = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Time Zone")]
        [ImageName("Hour")]
        [Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            get { return timezone; }
            set { timezone = value; }
        }
        [Ignore]
        [Normalised]
        [DisplayName("Device Name")]
        [ImageName("Device")]
        [Description("Model number of the Cyberoam appliance.")]
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }
        [Ignore]
        [Normalised]
        [DisplayName("Device ID")]
        [ImageName("Id")]
        [Description("Unique identifier of the Cyberoam appliance.")]
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }
        [Ignore]
        [DisplayName("Log ID")]
        [ImageName("Id")]
        [Description("Identifies the type of log.")]
        public long LogID
        {
            get { return logID; }
            set { logID = value; }
        }
        [Normalised]
        [DisplayName("Log Type")]
        [ImageName("Event")]
        [Description("Type of event that occurred.")]
        public string LogType
        {
            get { return logType; }
            set { logType = value; }
        }
        [Normalised]
        [DisplayName("Log Component")]
        [ImageName("Application")]
        [Description("Component responsible for logging.")]
        public string LogComponent
        {
            get { return logComponent; }
            set { logComponent = value; }
        }
        [Normalised]
        [DisplayName("Log Subtype")]
        [ImageName("Event")]
        [Description("Decision taken on traffic.")]
        public string LogSubtype
        {
            get { return logSubtype; }
            set { logSubtype = value; }
        }
        [Basic]
        [Normalised]
        [ImageName("StatusCode")]
        [Description("The status of the hit")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        [Basic]
        [Normalised]
        [ImageName("Severity")]
        [Description("Severity level of traffic.")]
        public string Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        // Stored as a number even though the display name calls it a type; a log that supplies no
        // policy leaves it at the default 0, which cannot be told apart here from an explicit
        // policy 0.
        [DisplayName("IDP Policy Type")]
        [ImageName("Policy")]
        [Description("IDP Policy ID applied on the traffic.")]
        public long Idp_policy_id
        {
            get { return idp_policy_id; }
            set { idp_policy_id = value; }
        }
        [Basic]
        [DisplayName("Firewall Rule ID")]
        [ImageName("Rule")]
        [Description("Firewall rull ID which is applied on the traffic.")]
        public long FWRuleID
        {
            get { return fwRuleID; }
            set { fwRuleID = value; }
        }
        // User has the Basic and Normalised markers and is the property that the class-level
        // FallbackSummary names first.
        [Basic]
        [Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        [Description("The username as recorded in the log file")]
        public string User
        {
            get { return user; }
            set { user = value; }
        }
        [DisplayName("Signature ID")]
        [ImageName("Id")]
        [Description("The Signature ID of the hit")]
        public long SignatureID
        {
            get { return signatureID; }
            set { signatureID = value; }
        }
        [Normalised]
        [DisplayName("Signature Message")]
        [ImageName("Message")]
        [Description("The message associated with the signature")]
        public string SignatureMsg
        {
            get { return signatureMsg; }
            set { signatureMsg = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Signature Classification")]
        [ImageName("Category")]
        [Description("What classification the signature was given")]
        public string Classification
        {
            get { return classification; }
            set { classification = value; }
        }
        // This numeric priority is separate from the text Priority property above; the two are set
        // independently and nothing here keeps them consistent.
        [Basic]
        [DisplayName("Rule Priority")]
        [ImageName("Severity")]
        [Description("Priority of IDP policy.")]
        public long RulePriority
        {
            get { return rulePriority; }
            set { rulePriority = value; }
        }
        [Normalised]
        [DisplayName("Source Country Code")]
        [ImageName("Site")]
        public string Src_country_code
        {
            get { return src_country_code; }
            set { src_country_code = value; }
        }
        [Normalised]
        [DisplayName("Destination Country Code")]
        [ImageName("Site")]
        public string Dst_country_code
        {
            get { return dst_country_code; }
            set { dst_country_code = value; }
        }
        // Kept as text even though its description speaks of a protocol number, so a value such as
        // 6 is held as the string "6" and nothing in this class converts or checks it.
        [Basic]
        [Normalised]
        [ImageName("Protocol")]
        [Description("Protocol number of traffic.")]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
        [Normalised]
        [ImageName("OS")]
        public string Platform
        {
            get { return platform; }
            set { platform = value; }
        }
        [Basic]
        [Normalised]
        [DisplayName("Category")]
        [ImageName("Category")]
        [Description("The Categories that the application matched to")]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        [Normalised]
        public string Target
        {
            get { return target; }
            set { target = value; }
        }
    }
}
