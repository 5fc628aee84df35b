/*
 * Holds one Zscaler web log record on top of WebSchema. Each value lives in a field read and
 * written through a get/set pair that stores or returns it unchanged. Class and property
 * attributes supply display names, image names and flags such as Basic, Normalised, Summable,
 * Message and Ignore to code that reads this type's metadata. Class-level attributes refer to
 * properties by name inside strings, so those names must stay in step with the declarations. Most
 * fields start non-null, but product has no initializer. The five protected string fields can be
 * assigned directly by derived classes as well as through their properties.
 */
using System;
using System.Net;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas {
    /// <summary>
    /// Serializable, so the field list, including the protected fields, is part of the stored
    /// shape.
    /// </summary>
    [Serializable()]
    [DisplayName("Zscaler Web")]
    [SummaryOriginDomain("ContentType", "StatusCode", "Category", "SuperCategory", "Referrer", false)]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
    public class ZscalerWebSchema : WebSchema {
        // The constructor body is empty; every default comes from the field initializers.
        public ZscalerWebSchema() {
        }

        // This is the only string field with no initializer, so it starts as null rather than an
        // empty string.
        string product;
        // The score, throttle flag and byte counters have no initializer and start as 0 or false.
        int riskscore;
        bool bwthrottle;
        long recvBytes;
        long sentBytes;
        // Both transaction times start at TimeSpan.Zero, so a record that never sets them adds
        // nothing when summed.
        TimeSpan clienttranstime = TimeSpan.Zero;
        TimeSpan servertranstime = TimeSpan.Zero;
        string action = "";
        string vendor = "";
        string location = "";
        string dlpdict = "";
        string dlpeng = "";
        string urlclass = "";
        string appclass = "";
        // Like category and superCategory below, this starts as a one-element array, so index 0
        // can be read on a fresh record.
        string[] threatCategory = new string[] { "" };
        string threatClass = "";
        IPAddress destination = IPAddress.Any;
        IPAddress source = IPAddress.Any;
        IPAddress publicSource = IPAddress.Any;
        string threatName = "";
        string fileClass = "";
        string fileType = "";
        string protocol = "";
        string id = "";
        string hostName = "";
        string application = "";
        string policy = "";
        string[] category = new string[] { "" };
        string[] superCategory = new string[] { "" };
        string roles = "";
        string realm = "";
        string httpMethod = "";
        // Starts as WebAddress.None rather than null, so reading Referrer on a fresh record yields
        // that value.
        WebAddress referrer = WebAddress.None;
        // These five fields are protected, so a derived schema can write them without the setters.
        // Because the setters do nothing beyond assignment, both routes give the same result.
        protected string userAgent = "";
        protected string contentType = "";
        protected string unscannableType = "";
        protected string deviceHostName = "";
        protected string deviceOwner = "";

        [Summable]
        [Description("This represents the value in seconds.")]
        public TimeSpan ClientTransTime {
            get {
                return clienttranstime;
            }
            set {
                clienttranstime = value;
            }
        }

        [Summable]
        [Description("This represents the value in seconds.")]
        public TimeSpan ServerTransTime {
            get {
                return servertranstime;
            }
            set {
                servertranstime = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Actions taken by the device.")]
        public string Action {
            get {
                return action;
            }
            set {
                action = value;
            }
        }

        [Ignore]
        [Normalised]
        [ImageName("Management")]
        [Description("The name of the vendor.")]
        public string Vendor {
            get {
                return vendor;
            }
            set {
                vendor = value;
            }
        }

        [Normalised]
        [ImageName("Folder")]
        [Description("Where the file is located")]
        public string Location {
            get {
                return location;
            }
            set {
                location = value;
            }
        }

        [Ignore]
        [Normalised]
        [DisplayName("Product")]
        [ImageName("Application")]
        [Description("The product responsible for the request")]
        public string Product {
            get {
                return product;
            }
            set {
                product = value;
            }
        }

        [Normalised]
        [DisplayName("DLP Dictionary")]
        public string Dlpdict {
            get {
                return dlpdict;
            }
            set {
                dlpdict = value;
            }
        }

        [Normalised]
        [DisplayName("DLP Engine")]
        public string Dlpeng {
            get {
                return dlpeng;
            }
            set {
                dlpeng = value;
            }
        }

        [Normalised]
        [DisplayName("URL Class")]
        [ImageName("Site")]
        public string Urlclass {
            get {
                return urlclass;
            }
            set {
                urlclass = value;
            }
        }

        [Normalised]
        [DisplayName("Application Class")]
        [ImageName("Application")]
        public string Appclass {
            get {
                return appclass;
            }
            set {
                appclass = value;
            }
        }

        [Basic]
        [Normalised]
        [DisplayName("Threat Category")]
        [ImageName("IDP")]
        public string[] ThreatCategory {
            get {
                return threatCategory;
            }
            set {
                threatCategory = value;
            }
        }

        [Normalised]
        [DisplayName("Threat Class")]
        [ImageName("IDP")]
        public string ThreatClass {
            get {
                return threatClass;
            }
            set {
                threatClass = value;
            }
        }

        [Basic]
        [ImageName("Computer")]
        [Description("The destination of the traffic being logged.")]
        public IPAddress Destination {
            get {
                return destination;
            }
            set {
                destination = value;
            }
        }

        [Basic]
        [ImageName("Computer")]
        [Description("The source of the traffic being logged.")]
        public IPAddress Source {
            get {
                return source;
            }
            set {
                source = value;
            }
        }

        [Basic]
        [DisplayName("Public Source")]
        [ImageName("Computer")]
        [Description("The public source of the traffic being logged.")]
        public IPAddress PublicSource {
            get {
                return publicSource;
            }
            set {
                publicSource = value;
            }
        }

        [Normalised]
        [DisplayName("Threat Name")]
        [ImageName("IDP")]
        [Description("The string describing the threat.")]
        public string ThreatName {
            get {
                return threatName;
            }
            set {
                threatName = value;
            }
        }

        [Message]
        [DisplayName("Score")]
        [ImageName("Version")]
        public int RiskScore {
            get {
                return riskscore;
            }
            set {
                riskscore = value;
            }
        }

        [Basic]
        [ImageName("Flag")]
        public bool BwThrottle {
            get {
                return bwthrottle;
            }
            set {
                bwthrottle = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("File")]
        public string FileClass {
            get {
                return fileClass;
            }
            set {
                fileClass = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("File")]
        [Description("Contains information on the type of file transferred.")]
        public string FileType {
            get {
                return fileType;
            }
            set {
                fileType = value;
            }
        }

        [Normalised]
        [Basic]
        [ImageName("Protocol")]
        [Description("Specifies the name of the protocol used.")]
        public string Protocol {
            get {
                return protocol;
            }
            set {
                protocol = value;
            }
        }

        [Ignore]
        [DisplayName("Record ID")]
        [ImageName("Computer")]
        public string ID {
            get {
                return id;
            }
            set {
                id = value;
            }
        }

        [Basic]
        [DisplayName("Hostname")]
        [ImageName("Computer")]
        [Description("The name of the computer that caused the event")]
        public string HostName {
            get {
                return hostName;
            }
            set {
                hostName = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Application")]
        [Description("The application that was used.")]
        public string Application {
            get {
                return application;
            }
            set {
                application = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Policy")]
        [Description("The policy type that generated the hit")]
        public string Policy {
            get {
                return policy;
            }
            set {
                policy = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Category")]
        [Description("Category of the site that was logged.")]
        public string[] Category {
            get {
                return category;
            }
            set {
                category = value;
            }
        }

        [Basic]
        [Normalised]
        [DisplayName("Super Category")]
        [ImageName("Category")]
        [Description("Super Category of the site that was logged.")]
        public string[] SuperCategory {
            get {
                return superCategory;
            }
            set {
                superCategory = value;
            }
        }

        [ByteSize]
        [Basic]
        [Summable]
        [DisplayName("Bytes Received")]
        [Description("The total number of bytes received.")]
        public long RecvBytes {
            get {
                return recvBytes;
            }
            set {
                recvBytes = value;
            }
        }

        [ByteSize]
        [Basic]
        [Summable]
        [DisplayName("Bytes Sent")]
        [Description("Total number of bytes sent.")]
        public long SentBytes {
            get {
                return sentBytes;
            }
            set {
                sentBytes = value;
            }
        }

        [Normalised]
        [Ignore]
        [ImageName("Management")]
        public string Roles {
            get {
                return roles;
            }
            set {
                roles = value;
            }
        }

        [Normalised]
        [ImageName("Operation")]
        [Description("Authentication realm")]
        public string Realm {
            get {
                return realm;
            }
            set {
                realm = value;
            }
        }


        [Basic]
        [Normalised]
        [DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("The HTTP access method.")]
        public string HttpMethod {
            get {
                return httpMethod;
            }
            set {
                httpMethod = value;
            }
        }

        // Declared here beside its property instead of with the other fields; as an int with no
        // initializer it starts at 0.
        int statusCode;
        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status code that the server sends back to the client.")]
        public int StatusCode {
            get {
                return statusCode;
            }
            set {
                statusCode = value;
            }
        }

        [Basic]
        [ImageName("Site")]
        [Description("The name of the domain that originated the request.")]
        public WebAddress Referrer {
            get {
                return referrer;
            }
            set {
                referrer = value;
            }
        }

        [Basic]
        [Normalised]
        [DisplayName("User Agent")]
        [ImageName("Agent")]
        [Description("The value of the User-Agent header in the request.")]
        public string UserAgent {
            // The compact accessors behave exactly like the longer ones above: plain read and
            // write of the protected field.
            get { return userAgent; }
            set { userAgent = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Content Type")]
        [ImageName("MIMEObject")]
        [Description("The content type name.")]
        public string ContentType {
            // Named first in SummaryOriginDomain; the getter returns the raw stored text.
            get { return contentType; }
            set { contentType = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Unscannable Type")]
        [ImageName("File")]
        [Description("Unscannable file type.")]
        public string UnscannableType {
            get { return unscannableType; }
            set { unscannableType = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Device Host Name")]
        [ImageName("Computer")]
        [Description("Device host name.")]
        public string DeviceHostName {
            // Backed by a protected field, so a subclass may set it without calling this setter.
            get { return deviceHostName; }
            set { deviceHostName = value; }
        }

        [Basic]
        [Normalised]
        [DisplayName("Device Owner")]
        [ImageName("User")]
        [Description("The owner of the device.")]
        public string DeviceOwner {
            // Like the other protected fields, this starts as an empty string and changes only
            // through this setter or a derived class.
            get { return deviceOwner; }
            set { deviceOwner = value; }
        }
    }
}
