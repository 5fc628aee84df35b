/*
 * Holds one Cisco Meraki URL log record, like the request line in the summary, as settable
 * properties on a WebSchema subclass. These cover the list number, host, facility, source and
 * destination endpoints, MAC, HTTP method and user agent. Setters keep values unchanged, and the
 * class's FallbackSummary names User and the source address as its parts.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    ///    n:a:b:MAC=aa.bb.cc.dd.ee.ff:SRC=a.b.c.d:DST=w.x.y.z:MSG:GET http://example.tld/path/to/url HTTP/1.1
    /// </summary>
    [Serializable(), DisplayName("Cisco Meraki Web")]
    [FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class CiscoMerakiWebSchema : WebSchema
    {
        private int listNo;
        private String host = "";
        private String facility = "";
        // Both endpoints start as IPHelper.Blank with port 0. The sample line gives SRC and DST as
        // bare addresses, so the port in these endpoints may remain 0 after loading.
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
        private IPEndPoint destinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
        private String mac = "";
        private String method = "";
        // userAgent is protected and has no initializer, so UserAgent returns null until it is
        // set, unlike the other strings, which start as "". Subclasses can also write the field
        // directly, bypassing the setter.
        protected string userAgent;

        public CiscoMerakiWebSchema() { }

        #region header fields
        [Basic(), DisplayName("List Number"), ImageName("Version")]
        public int ListNo
        {
            get { return listNo; }
            set { listNo = value; }
        }

        [Hidden()]
        [Description("The name/IP of the Meraki system."), DisplayName("Source Host"), Normalised(), ImageName("Device"), Basic()]
        public String Host
        {
            get { return host; }
            set { host = value; }
        }

        [Description("The type of log data."), Normalised(), Basic(), ImageName("Event")]
        public String Facility
        {
            get { return facility; }
            set { facility = value; }
        }
        #endregion
        #region request fields
        [DisplayName("Source"), ImageName("Computer"), Basic()]
        public IPEndPoint SourceIPPort
        {
            get { return sourceIPPort; }
            set { sourceIPPort = value; }
        }

        [DisplayName("Destination"), ImageName("Computer"), Basic()]
        public IPEndPoint DestinationIPPort
        {
            get { return destinationIPPort; }
            set { destinationIPPort = value; }
        }

        [Description("The Network interface that was used for communications on the network"), Normalised(), ImageName("NetworkCard")]
        public String MAC
        {
            get { return mac; }
            set { mac = value; }
        }

        // For the sample line, the method token is GET; the setter accepts any text and doesn't
        // check it against known HTTP methods.
        [Description("The requested command"), DisplayName("HTTP Method"), Normalised(), ImageName("HTTPMethod"), Basic()]
        public String Method
        {
            get { return method; }
            set { method = value; }
        }

        [Description("The identifying information that the client browser reports about itself."), DisplayName("Agent"), Normalised(), ImageName("Agent")]
        public String UserAgent
        {
            get { return userAgent; }
            set { userAgent = value; }
        }
        #endregion
    }
}
