/*
 * Holds one event from the CensorNet USS web security appliance as a set of plain get/set
 * properties over private fields. Each setter stores its value as given, with no parsing or
 * validation, and defaults are empty strings, IPHelper.Blank addresses, DateTime.MinValue, or
 * one-element arrays holding an empty string. SummaryOriginDomain names "Categories", and
 * FallbackSummary names "[User]", "[HostName]" and "[SourceIP.ToString]". All of these are string
 * literals, so renaming the matching properties breaks the link without a compile error.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Describes the schema for Censornet's USS Web Security Appliance
    /// </summary>
    [Serializable]
    [DisplayName("CensorNet USS Web Security")]
    [SummaryOriginDomain("Categories")]
    [FallbackSummary("User", "Combination of User, Hostname, and Source IP", new string[] { "[User]", "[HostName]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class CensornetSchemas : WebSchema
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CensornetSchemas()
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

        #region Members


        // The FallbackSummary attribute on the class reads this value by the name "HostName".
        string hostName = "";
        /// <summary>
        /// Host Name
        /// </summary>
        [Basic
        ,DisplayName("Host Name")
        ,ImageName("Computer")
        ,Description("The name of the computer that caused the event")]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        // Stored as raw text. No MAC format is parsed or checked, so any string or null is kept.
        string mac = "";
        /// <summary>
        /// MAC Address
        /// </summary>
        [Normalised, 
        ImageName("NetworkCard"), 
        Description("The Network interface that was used for communications on the network")]
        public string MAC
        {
            get { return this.mac; }
            set { this.mac = value; }
        }

        // Starts as IPHelper.Blank instead of null, so the "[SourceIP.ToString]" entry in
        // FallbackSummary has an object to call ToString on until a value is set. Setting null
        // removes that guarantee.
        System.Net.IPAddress sourceIP = IPHelper.Blank;
        /// <summary>
        /// Source
        /// </summary>
        [Basic
        ,DisplayName("Source")
        ,ImageName("Computer")
        ,Description("IP address of the client machine that caused the event")]
        public System.Net.IPAddress SourceIP
        {
            get { return this.sourceIP; }
            set { this.sourceIP = value; }
        }

        // Holds the device ID or name as a single string, with no distinction between the two.
        string device = "";
        /// <summary>
        /// Device ID
        /// </summary>
        [Normalised
        ,ImageName("Device")
        ,Description("The device ID or name.")]
        public string Device
        {
            get { return this.device; }
            set { this.device = value; }
        }


        // Defaults to DateTime.MinValue. The setter does not check DateTimeKind, so the value is
        // UTC only if the caller passes a UTC time.
        DateTime utcDateTime = DateTime.MinValue;
        /// <summary>
        /// UTC Date Time
        /// </summary>
        [Basic
        ,DisplayName("UTC DateTime")
        ,ImageName("Date")]
        public DateTime UtcDateTime
        {
            get { return this.utcDateTime; }
            set { this.utcDateTime = value; }
        }


        // The default is an array with one empty string, so its Length is 1, not 0. A check for
        // "no categories" by length alone will not see it as empty. The getter returns the stored
        // array itself, so changing its elements changes this record. SummaryOriginDomain on the
        // class names this property.
        string[] categories = new string[] { "" };
        /// <summary>
        /// Web Categories
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("Web Categories")
        ,ImageName("Category")
        ,Description("Name of the Web category.")]
        public string[] Categories
        {
            get { return this.categories; }
            set { this.categories = value; }
        }

        // Holds the filter rule name as given. It defaults to an empty string.
        string ruleName = "";
        /// <summary>
        /// Filter Rule
        /// </summary>
        [Basic
        , Normalised
        ,DisplayName("Filter Rule")
        ,ImageName("Rule")
        ,Description("The name of the filter rule applied to the logged data")]
        public string RuleName
        {
            get { return this.ruleName; }
            set { this.ruleName = value; }
        }

        // Shown as "Feature Control", with a description that presents it as the reason for the
        // action.
        string featureControl = "";
        /// <summary>
        /// Feature Control
        /// </summary>
        [Normalised
        ,DisplayName("Feature Control")
        ,ImageName("Message")
        ,Description("The reason for the action")]
        public string FeatureControl
        {
            get { return this.featureControl; }
            set { this.featureControl = value; }
        }

        // Marked Ignore and Normalised, and it has no DisplayName or Description.
        string tag = "";
        /// <summary>
        /// Tag
        /// </summary>
        [Ignore
        ,Normalised]
        public string Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        // The field and property use underscore names. The DisplayName attribute supplies the
        // readable "Operating System" label. The property is also marked Ignore.
        string os_name = "";
        /// <summary>
        /// Operating System
        /// </summary>
        [Normalised
        ,Ignore
        ,DisplayName("Operating System")
        ,ImageName("OS")]
        public string Os_name
        {
            get { return this.os_name; }
            set { this.os_name = value; }
        }

        // The field is named destIP, but the property is DestinationIP. Serialization of this
        // Serializable class records the field name, not the property name.
        System.Net.IPAddress destIP = IPHelper.Blank;
        /// <summary>
        /// Destination IP
        /// </summary>
        [Basic
        ,DisplayName("Destination")
        ,ImageName("Computer")
        ,Description("The IP of the destination computer")]
        public System.Net.IPAddress DestinationIP
        {
            get { return this.destIP; }
            set { this.destIP = value; }
        }

        // Holds the country name as a plain string.
        string country = "";
        /// <summary>
        /// Country
        /// </summary>
        [Normalised
        ,ImageName("Site")
        ,Description("The country name.")]
        public string Country
        {
            get { return this.country; }
            set { this.country = value; }
        }

        // Agent and Browser use the same "Agent" image. Agent is shown as "Agent", while Browser
        // is shown as "User Agent", so the label does not follow the property name.
        string agent = "";
        /// <summary>
        /// Agent
        /// </summary>
        [Normalised
        ,DisplayName("Agent")
        ,ImageName("Agent")
        ,Description("This shows the agent used.")]
        public string Agent
        {
            get { return this.agent; }
            set { this.agent = value; }
        }

        // Holds the browser string, shown under the "User Agent" label.
        string browser = "";
        /// <summary>
        /// User Agent
        /// </summary>
        [Normalised
        ,DisplayName("User Agent")
        ,ImageName("Agent")
        ,Description("This shows the browser used.")]
        public string Browser
        {
            get { return this.browser; }
            set { this.browser = value; }
        }

        // Like Categories, it defaults to a one-element array holding an empty string. Nothing
        // here merges it with Categories or KeyCategories.
        string[] urlCategories = new string[] { "" };
        /// <summary>
        /// URL Categories
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("URL Categories")
        ,ImageName("Category")
        ,Description("Name of the URL category.")]
        public string[] URLCategories
        {
            get { return this.urlCategories; }
            set { this.urlCategories = value; }
        }

        // Keyword categories are kept apart from the web and URL category arrays, and they share
        // the same one-element empty default.
        string[] keyCategories = new string[] { "" };
        /// <summary>
        /// Keyword Categories
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("Keyword Categories")
        ,ImageName("Category")
        ,Description("Name of the keyword category.")]
        public string[] KeyCategories
        {
            get { return this.keyCategories; }
            set { this.keyCategories = value; }
        }


        // Holds the final action taken on the request, separate from ResAction.
        string action = "";
        /// <summary>
        /// Final Action
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("Final Action")
        ,ImageName("Action")
        ,Description("The action taken")]
        public string Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        // Holds the response-side action. It is set independently of Action, so the two can differ
        // for one record.
        string resAction = "";
        /// <summary>
        /// Final Response Action
        /// </summary>
        [Basic
        ,Normalised
        ,DisplayName("Response Final Action")
        ,ImageName("Action")
        ,Description("The response action taken")]
        public string ResAction
        {
            get { return this.resAction; }
            set { this.resAction = value; }
        }

        #endregion
    }
}
