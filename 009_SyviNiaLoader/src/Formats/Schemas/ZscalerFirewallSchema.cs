/*
 * Holds one Zscaler firewall log record on top of NetworkSchema. Each value lives in a private
 * field and is reached only through a get/set pair that stores or returns it unchanged, with no
 * checks or conversion. Attributes on the class and on each property supply display names, image
 * names and flags such as Basic, Normalised, Summable and Ignore to code that reads this type's
 * metadata. Fields start from non-null defaults, so a partly filled record still returns empty
 * strings, one-element arrays, zero spans and blank endpoints.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas {
    /// <summary>
    /// Marked serializable, so the private fields form the serialized shape; renaming or removing a
    /// field changes what stored data contains.
    /// </summary>
    [Serializable()]
    [DisplayName("Zscaler Firewall")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[Username]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class ZscalerFirewallSchema : NetworkSchema {
        // The constructor body is empty; all starting state comes from the field initializers,
        // which run before it.
        public ZscalerFirewallSchema() {
        }

        // Every string field here has an initializer, so a fresh record never returns null for
        // these properties until a caller assigns null.
        string username = "";
        string roles = "";
        string realm = "";
        // Each endpoint is its own new instance built from IPHelper.Blank and port 0, so reading
        // Address or Port on an unset record does not throw.
        IPEndPoint serverSourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        IPEndPoint serverDestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        IPEndPoint tunnelIPPort = new IPEndPoint(IPHelper.Blank, 0);
        string traffic_type = "";
        // These flags and the long counters further down have no initializer and start as false or
        // 0.
        bool dnat;
        bool stateful;
        bool aggregate;
        string application = "";
        string service = "";
        // Starts as a one-element array, so Length is 1 and index 0 can be read on a fresh record;
        // the setter may later replace it with any array, empty or null included.
        string[] category = new string[] { "" };
        string protocol = "";
        string destcountry = "";
        string[] ipcategory = new string[] { "" };
        // Both TimeSpan fields start at TimeSpan.Zero, which sums cleanly under the Summable
        // properties that expose them.
        TimeSpan avgDuration = TimeSpan.Zero;
        long recvBytes;
        long sentBytes;
        string rule = "";
        TimeSpan duration = TimeSpan.Zero;
        long totalsession;

        [Basic]
        [Normalised]
        [DisplayName("Username")]
        [ImageName("User")]
        public string Username {
            get {
                return username;
            }
            set {
                username = value;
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
        [DisplayName("Server Source")]
        [ImageName("Server")]
        public IPEndPoint ServerSourceIPPort {
            get {
                return serverSourceIPPort;
            }
            set {
                serverSourceIPPort = value;
            }
        }

        [Basic]
        [DisplayName("Server Destination")]
        [ImageName("Server")]
        public IPEndPoint ServerDestinationIPPort {
            get {
                return serverDestinationIPPort;
            }
            set {
                serverDestinationIPPort = value;
            }
        }


        [Basic]
        [DisplayName("Tunnel")]
        [ImageName("Network")]
        public IPEndPoint TunnelIPPort {
            get {
                return tunnelIPPort;
            }
            set {
                tunnelIPPort = value;
            }
        }

        [Normalised]
        [DisplayName("Traffic Type")]
        [ImageName("Protocol")]
        [Description("Traffic forwarding method used to send the traffic to the firewall")]
        public string Traffic_type {
            get {
                return traffic_type;
            }
            set {
                traffic_type = value;
            }
        }

        [Basic]
        [ImageName("Flag")]
        public bool Dnat {
            get {
                return dnat;
            }
            set {
                dnat = value;
            }
        }


        [Basic]
        [ImageName("Flag")]
        public bool Stateful {
            get {
                return stateful;
            }
            set {
                stateful = value;
            }
        }


        [Basic]
        [ImageName("Flag")]
        public bool Aggregate {
            get {
                return aggregate;
            }
            set {
                aggregate = value;
            }
        }


        [Basic]
        [Normalised]
        [ImageName("Application")]
        [Description("The network application that was accessed.")]
        public string Application {
            get {
                return application;
            }
            set {
                application = value;
            }
        }

        [Normalised]
        [DisplayName("Service")]
        [ImageName("ProtocolSite")]
        [Description("The network service that was used.")]
        public string Service {
            get {
                return service;
            }
            set {
                service = value;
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
        [ImageName("Protocol")]
        [Description("The protocol service used by the device that generated the hit")]
        public string Protocol {
            get {
                return protocol;
            }
            set {
                protocol = value;
            }
        }

        [Normalised]
        [DisplayName("Destination Country")]
        [ImageName("Site")]
        [Description("The country name.")]
        public string Destcountry {
            get {
                return destcountry;
            }
            set {
                destcountry = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Category")]
        [Description("IPCategory of the site that was logged.")]
        public string[] IPCategory {
            get {
                return ipcategory;
            }
            set {
                ipcategory = value;
            }
        }

        [ExcludeAutoAnalysis]
        [Summable]
        [Ignore]
        [Description("This represents the average value in seconds.")]
        public TimeSpan AvgDuration {
            get {
                return avgDuration;
            }
            set {
                avgDuration = value;
            }
        }

        [Basic]
        [Normalised]
        [ImageName("Rule")]
        [Description("Configured rules on the 3Com device.")]
        public string Rule {
            get {
                return rule;
            }
            set {
                rule = value;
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

        [Summable]
        [Basic]
        [Description("This represents the value in seconds.")]
        public TimeSpan Duration {
            get {
                return duration;
            }
            set {
                duration = value;
            }
        }

        [Ignore]
        [DisplayName("Total Sessions")]
        [ImageName("Version")]
        [Description("The total number of sessions.")]
        public long Totalsession {
            get {
                return totalsession;
            }
            set {
                totalsession = value;
            }
        }
    }
}
