/*
 * Holds one Sophos XG web record in a single flat class over WebSchema. It merges the columns of
 * the two layouts listed below: a content filter layout with category, content type and HTTP
 * response fields, and an application filter layout with application, risk and country fields. It
 * also adds message, action and dictionary match fields that neither layout lists. Every property
 * is a plain get/set over a private field, tagged with display attributes and free of checks. A
 * record in either layout fills only its own columns, so the other layout's properties keep their
 * defaults: empty strings, 0, or an endpoint of IPHelper.Blank and port 0.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

#endregion

//Sophos XG Firewall 18.0 GA Log Reference

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The fallback summary's second path steps through Source.Address because Source here is an
	/// IPEndPoint, whose ToString would also include the port; the event schema's Source is a bare
	/// IPAddress.
	/// </summary>
	[Serializable()]
    [DisplayName("Sophos XG Content Filter")]
    [FallbackSummaryAttribute("User", "Combination of Username and Source IP", new String[] { "[User]", "[Source.Address.ToString]" }, typeof(string), "User")]
	public class SophosXGWebSchema : WebSchema ,ICloneable
    {
        // Only calls the base constructor; all defaults come from the field initialisers below.
        public SophosXGWebSchema() : base() { }

/*
Sophos XG time,timezone,device_name,device_id,log_type,log_component,log_subtype,status,priority,fw_rule_id,user_name,user_gp,iap,category,category_type,url,contenttype,override_token,httpresponsecode,src_ip,src_port,dst_ip,dst_port,protocol,sent_bytes,recv_bytes,domain,
*/
/*
Sophos XG time,timezone,device_name,device_id,log_id,log_type,log_component,log_subtype,status,priority,fw_rule_id,user_name,user_gp,appfilter_policy_id,app,application_risk,application_technology,application_category,src_ip,src_port,src_country_code,dst_ip,dst_port,dst_country_code,protocol,sent_bytes,recv_bytes,Domain                                                                                                                                  
*/
        private string device = "";
        // This setter and every one below store the given value unchecked, so null replaces an
        // empty default and a later reader would see null.
        [NormalisedAttribute, ImageName("Device"), Ignore()]
        public string Device
        {
            get { return device; }
            set { device = value; }
        }

        private string timezone = "";
        [BasicAttribute, ImageName("Hour"), NormalisedAttribute, DisplayName("Time Zone"), Description("Time zone set on Cyberoam appliance.")]
        public string TimeZone
        {
            get { return timezone; }
            set { timezone = value; }
        }

        private string deviceName = "";
        [NormalisedAttribute, ImageName("Device"), DisplayName("Device Name"), Description("Model number of the Cyberoam appliance."), Ignore()]
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        private string deviceID = "";
        [NormalisedAttribute, ImageName("Id"), DisplayName("Device ID"), Description("Unique identifier of the Cyberoam appliance."), Ignore()]
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        // The first listed layout has no log_id column, so records in that shape leave LogID at 0,
        // the same value an unset field has.
        private long logID=0;
        [ImageName("Id"), DisplayName("Log ID"), Description("Identifies the type of log."), Ignore()]
        public long LogID
        {
            get { return logID; }
            set { logID = value; }
        }

        private string logType = "";
        [NormalisedAttribute, ImageName("Event"), DisplayName("Log Type"), Description("Type of event that occurred.")]
        public string LogType
        {
            get { return logType; }
            set { logType = value; }
        }

        private string logComponent = "";
        [NormalisedAttribute, ImageName("Application"), DisplayName("Log Component"), Description("Component responsible for logging.")]
        public string LogComponent
        {
            get { return logComponent; }
            set { logComponent = value; }
        }

        private string logSubtype = "";
        [NormalisedAttribute, ImageName("Event"), DisplayName("Log Subtype"), Description("Decision taken on traffic.")]
        public string LogSubtype
        {
            get { return logSubtype; }
            set { logSubtype = value; }
        }

        private string status = "";
        [NormalisedAttribute, ImageName("StatusCode"), Basic(), Description("The status of the hit")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        
        private string priority = "";
        [NormalisedAttribute(), ImageName("Severity"), Basic(), Description("Severity level of traffic.")]
        public string Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        // FWRuleID is a long, so fw_rule_id must be numeric text already converted. Both layouts
        // carry this column, unlike IAP and Appfilter_policy_id, which each belong to only one.
        private long fwRuleID = 0;
        [DisplayName("Firewall Rule ID"), ImageName("Rule"), Basic(), Description("Firewall rull ID which is applied on the traffic.")]
        public long FWRuleID
        {
            get { return fwRuleID; }
            set { fwRuleID = value; }
        }

        // UserGP is text even though its description calls it a group ID, so a group name or a
        // number is kept exactly as written.
        private string userGP = "";
        [NormalisedAttribute, ImageName("Id"), DisplayName("User Group"), Description("Group ID of user."), Basic()]
        public string UserGP
        {
            get { return userGP; }
            set { userGP = value; }
        }

        // Only the first layout has iap, so application filter records keep 0 here. The same holds
        // for Category, CategoryType, ContentType, Override_token and Httpresponsecode, which stay
        // empty for those records.
        private long iap = 0;
        [DisplayName("Internet Access Policy"), ImageName("Policy"), Description("Internet Access Policy ID applied on the traffic.")]
        public long IAP
        {
            get { return iap; }
            set { iap = value; }
        }

        private string category = "";
        [NormalisedAttribute(), ImageName("Category"), Description("Name of the category under which the hit falls."), Basic()]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        private string categoryType = "";
        [NormalisedAttribute, ImageName("Category"), DisplayName("Category Type"), Description("The type the category was assigned to. ie Productive."), Basic()]
        public string CategoryType
        {
            get { return categoryType; }
            set { categoryType = value; }
        }

        private string contentType = "";
        [NormalisedAttribute(), ImageName("MIMEObject"), DisplayName("Content Type"), Description("HTTP header designated content type.")]
        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        // Comes only from the first layout's override_token column and carries the same Ignore tag
        // as the device fields.
        private string override_token = "";
        [NormalisedAttribute, DisplayName("Override Token"), Ignore()]
        public string Override_token
        {
            get { return override_token; }
            set { override_token = value; }
        }

        // The response code is kept as text, so a value such as 404 is never compared or
        // range-checked as a number here.
        private string httpresponsecode = "";
        [DisplayName("Status Code"), ImageName("StatusCode"), Basic()]
        public string Httpresponsecode
        {
            get { return httpresponsecode; }
            set { httpresponsecode = value; }
        }

        // Source and Destination each hold an address and a port together, the two halves the
        // layouts give as src_ip/src_port and dst_ip/dst_port. The IPEndPoint constructor throws
        // for a port outside 0 to 65535, so a port must be in range before an endpoint can be
        // built. The default uses port 0.
        private IPEndPoint source = new IPEndPoint(IPHelper.Blank,0);
        [Basic(), ImageName("Computer"), Description("Source IP and Port for outgoing traffic.")]
        public IPEndPoint Source
        {
            get { return source; }
            set { source = value; }
        }

        private IPEndPoint dest = new IPEndPoint(IPHelper.Blank,0);
        [Basic(), ImageName("Computer"), Description("Destination IP and Port address for outgoing traffic.")]
        public IPEndPoint Destination
        {
            get { return dest; }
            set { dest = value; }
        }

        // Protocol is text although its description speaks of a protocol number, so the value is
        // kept exactly as written.
        private string protocol = "";
        [NormalisedAttribute(), ImageName("Protocol"), Description("Protocol number of traffic."), Basic()]
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        // The byte totals are longs, so a count such as 5,000,000,000 bytes fits, where an int
        // would overflow past about 2.1 billion.
        private long sentBytes = 0;
		[ByteSize(), Basic(), Summable(), DisplayName("Bytes Sent"), Description("Total number of bytes sent.")]
		public long SentBytes
		{
			get { return sentBytes; }
			set { sentBytes = value; }
		}

		private long recvBytes = 0;
		[ByteSize(), Basic(), Summable(), DisplayName("Bytes Received"), Description("Total number of bytes received.")]
		public long RecvBytes
		{
			get { return recvBytes; }
			set { recvBytes = value; }
		}

		// The layouts spell this column domain in one and Domain in the other; the class has this
		// single property for both.
		private string domain = "";
		[NormalisedAttribute, ImageName("Site")]
		public string Domain
		{
			get { return domain; }
			set { domain = value; }
        }

        // Appfilter_policy_id, Application, Application_risk, Application_technology,
        // Application_category and the two country codes appear only in the second layout, so
        // content filter records leave them at 0 or empty.
        private long appfilter_policy_id = 0;
        [DisplayName("Application Filter Policy ID"), ImageName("Policy"), Description("Application Filter Policy ID applied on the traffic.")]
        public long Appfilter_policy_id
        {
            get { return appfilter_policy_id; }
            set { appfilter_policy_id = value; }
        }

        private string application = "";
        [NormalisedAttribute, DisplayName("Application Name"), ImageName("Application"), Description("The application used")]
        public string Application
        {
            get { return application; }
            set { application = value; }
        }

        // The risk level is a long, so it must be numeric text already converted; 0 also means no
        // risk was given.
        private long application_risk = 0;
        [DisplayName("Application Risk"), ImageName("IDP"), Description("The risk level assigned to the use of the application."), Basic()]
        public long Application_risk
        {
            get { return application_risk; }
            set { application_risk = value; }
        }

        private string application_technology = "";
        [NormalisedAttribute, DisplayName("Application Technology"), ImageName("Application"), Description("The technology used in the application")]
        public string Application_technology
        {
            get { return application_technology; }
            set { application_technology = value; }
        }

        private string application_category = "";
        [NormalisedAttribute, DisplayName("Application Category"), ImageName("Category"), Description("The Categories that the application matched to"), Basic()]
        public string Application_category
        {
            get { return application_category; }
            set { application_category = value; }
        }

        // Country codes are kept as plain text beside the endpoints, and nothing here ties them to
        // the Source or Destination addresses.
        private string src_country_code = "";
        [NormalisedAttribute, DisplayName("Source Country Code"), ImageName("Site")]
        public string Src_country_code
        {
            get { return src_country_code; }
            set { src_country_code = value; }
        }

        private string dst_country_code = "";
        [NormalisedAttribute, DisplayName("Destination Country Code"), ImageName("Site")]
        public string Dst_country_code
        {
            get { return dst_country_code; }
            set { dst_country_code = value; }
        }

        // From Message to the end, no property has a column in either listed layout, so these are
        // filled only by lines that carry such fields.
        private string message = "";
        [NormalisedAttribute, ImageName("Message"), Basic(), Description("Information about the event")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private string exceptions = "";
        [NormalisedAttribute, ImageName("Event")]
        public string Exceptions
        {
            get { return exceptions; }
            set { exceptions = value; }
        }

        private string activity = "";
        [NormalisedAttribute, DisplayName("Activity Name"), ImageName("Event")]
        public string Activity
        {
            get { return activity; }
            set { activity = value; }
        }

        private string action = "";
        [NormalisedAttribute, ImageName("Action"), Description("Action performed.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        private string direction = "";
        [NormalisedAttribute, ImageName("Direction"), Description("The direction of the data.")]
        public string Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        // The property is spelled Transactionid while its backing field is transactionID. It
        // carries both the Message and NormalisedAttribute tags, unlike the other properties,
        // which carry one or neither.
        private string transactionID = "";
        [Message, NormalisedAttribute, DisplayName("Transaction ID"), ImageName("Id")]
        public string Transactionid
        { 
            get { return transactionID; }
            set { transactionID = value; }
        }

        // DictionaryName names the dictionary that matched, and ContextMatch, ContextPrefix and
        // ContextSuffix describe the matched text and its surroundings. Nothing here joins or
        // checks them against one another.
        private string dictionaryName = "";
        [NormalisedAttribute, DisplayName("Dictionary Name"), ImageName("Category"), Description("The matched dictionary name.")]
        public string DictionaryName
        {
            get { return dictionaryName; }
            set { dictionaryName = value; }
        }

        private string filename = "";
        [NormalisedAttribute, ImageName("File"), Description("The name of the file")]
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        // ContextMatch is the only context field tagged Basic; its prefix and suffix are stored
        // separately, so the full surrounding text has to be rebuilt by concatenating all three.
        private string contextMatch = "";
        [NormalisedAttribute, DisplayName("Context Match"), ImageName("Category"), Description("The string that triggered a match to the dictionary name."), Basic()]
        public string ContextMatch
        {
            get { return contextMatch; }
            set { contextMatch = value; }
        }

        private string contextPrefix = "";
        [NormalisedAttribute, DisplayName("Context Prefix"), ImageName("Category"), Description("The prefix string of the Context Match.")]
        public string ContextPrefix
        {
            get { return contextPrefix; }
            set { contextPrefix = value; }
        }

        private string contextSuffix = "";
        [NormalisedAttribute, DisplayName("Context Suffix"), ImageName("Category"), Description("The suffix string of the Context Match.")]
        public string ContextSuffix
        {
            get { return contextSuffix; }
            set { contextSuffix = value; }
        }
    }
}
