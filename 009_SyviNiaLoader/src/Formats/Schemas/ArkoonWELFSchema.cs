using System;
using System.Xml.Serialization;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Summary description for ArkoonWELFSchema.
    /// </summary>
    [Serializable(), SyviNia.Common.DisplayName("Arkoon WELF"), SyviNia.Common.FallbackSummary("User", "Combination of User and Source", new string[]{"[User]", "[Source]"}, typeof(string), "User")]
    public class ArkoonWELFSchema : WebSchema
    {
        //Identifier
        string identifier = "";
		
        //Firewall: the Internet name/IP address of the firewall
        string firewall = "";

        //Priority: the syslog priority level. Usually set to "warning"
        string priority = "";
		
        //Protocol: Protocol (TCP or UDP) that the internal client used
        string protocol = "";

        //Destination, the IP address of the Internet host to which the internal client made the request
        IPAddress destinationAddress = IPAddress.Any;
        //if the address couldn't be resolved to IP address map the hostname here
        string destinationString = "";

        //Source: the IP address of the internal client making the request
        IPAddress sourceAddress = IPAddress.Any;
        //if the address couldn't be resolved to IP address map the hostname here
        string sourceString = "";
		
        //Operation: the HTTP or FTP method used in the request (GET, POST, PUT, DELETE, etc.)
        string operation = "";
		
        //ResultCode: the HTTP or FTP response code
        int resultCode = 0;
		
        //Referer: the URL the client was visiting before making the request
        WebAddress referrer = WebAddress.None;
		
        //Agent: All or part of the browser User-Agent string (Firefox, Internet Explorer, Konqueror, etc.
        string agent = "";
		
        //AKType: the type of event that has occurred
        string akType = "";
		
        //Message: error or status info from the Arkoon software
        string message = "";
		
        //HTTPVersion: the http version used in the request.
        string httpVersion = "";
		
        /// <summary>
        /// Create a new ArkoonWELFSchema object.
        /// </summary>
        public ArkoonWELFSchema() : base()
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
        /// Property Identifier
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.ImageName("Id"), SyviNia.Common.Description("This identifies the type of record")]
        public string Identifier
        {
            get{ return identifier; }
            set{ identifier = value;}
        }

        /// <summary>
        /// Property Firewall
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.ImageName("Server"), SyviNia.Common.Description("The name of the firewall that generated the log record")]
        public string Firewall
        {
            get{ return firewall; }
            set{ firewall = value;}
        }
		
        /// <summary>
        /// Property Priority
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.Basic(), SyviNia.Common.ImageName("Severity"), SyviNia.Common.Description("The priority of the event")]
        public string Priority
        {
            get{ return priority; }
            set{ priority = value;}
        }
		
        /// <summary>
        /// Property Protocol
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.Basic(), SyviNia.Common.ImageName("Protocol"), SyviNia.Common.Description("The protocol used by the event")]
        public string Protocol
        {
            get{ return protocol; }
            set{ protocol = value;}
        }
		
        /// <summary>
        /// Property DestinationAddress
        /// </summary>
        [SyviNia.Common.Hidden()]
        public IPAddress DestinationAddress
        {
            // Hidden, because the Destination property exposes this address merged with
            // DestinationString.
            get{ return destinationAddress; }
            set{ destinationAddress = value;}
        }
		
        /// <summary>
        /// Property DestinationString
        /// </summary>
        [SyviNia.Common.Hidden(), SyviNia.Common.Normalised("Address")]
        public string DestinationString
        {
            // Hidden and normalised as "Address"; when non-empty it takes precedence over
            // DestinationAddress.
            get{ return destinationString; }
            set{ destinationString = value;}
        }

        /// <summary>
        /// Property Destination.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.ImageName("Computer"), SyviNia.Common.Description("The destination of the traffic being logged.")]
        public string Destination
        {
            get
            { 
                if(destinationString!=null&&destinationString!="")
                    return destinationString; 
                else
                    return destinationAddress.ToString(); 
            }
        }
		
        /// <summary>
        /// Property SourceAddress
        /// </summary>
        [SyviNia.Common.Hidden()]
        public IPAddress SourceAddress
        {
            // Hidden, because the Source property exposes this address merged with SourceString.
            get{ return sourceAddress; }
            set{ sourceAddress = value;}
        }
		
        /// <summary>
        /// Property SourceString
        /// </summary>
        [SyviNia.Common.Hidden(), SyviNia.Common.Normalised("Address")]
        public string SourceString
        {
            get{ return sourceString; }
            set{ sourceString = value;}
        }

        /// <summary>
        /// Property Source
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.ImageName("Computer"), SyviNia.Common.Description("The source of the transfer/request.")]
        public string Source
        {
            get
            {
                if(sourceString!=null&&sourceString!="")
                    return sourceString; 
                else
                    return sourceAddress.ToString(); 
            }
        }
		
        /// <summary>
        /// Property Operation
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("HTTP Method"), SyviNia.Common.ImageName("HTTPMethod"), SyviNia.Common.Description("This shows the operation associated with the activity")]
        public string Operation
        {
            get{ return operation; }
            set{ operation = value;}
        }
		
        /// <summary>
        /// Property ResultCode
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.DisplayName("Status Code"), SyviNia.Common.ImageName("StatusCode"), SyviNia.Common.Description("This shows a standard result code for an HTTP request")]
        public int ResultCode
        {
            // 0 stands for no result code until the loader sets one.
            get{ return resultCode; }
            set{ resultCode = value;}
        }
		
        /// <summary>
        /// Property Referrer
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.ImageName("Site"), SyviNia.Common.Description("This shows the refererring site for incoming Web records")]
        public WebAddress Referrer
        {
            // WebAddress.None is the default when the line has no referrer.
            get{ return referrer; }
            set{ referrer = value;}
        }
		
        /// <summary>
        /// Property Agent
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("User Agent"), SyviNia.Common.ImageName("Agent"), SyviNia.Common.Description("This shows the agent (usually the browser) for incoming or outgoing Web records")]
        public string Agent
        {
            get{ return agent; }
            set{ agent = value;}
        }
		
        /// <summary>
        /// Property AkType
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.Basic(), SyviNia.Common.ImageName("Event"), SyviNia.Common.DisplayName("AkType"), SyviNia.Common.Description("The type of event that has occurred")]
        public string AkType
        {
            get{ return akType; }
            set{ akType = value;}
        }
		
        /// <summary>
        /// Property Message
        /// </summary>
        [SyviNia.Common.DisplayName("Message"), SyviNia.Common.ImageName("Message"), SyviNia.Common.Description("Any other messages that the logging device reports on")]
        public string Message
        {
            // Message has neither the Normalised nor the Basic flag.
            get{ return message; }
            set{ message = value;}
        }
		
        /// <summary>
        /// Property HttpVersion
        /// </summary>
        [SyviNia.Common.DisplayName("HTTP Version"), SyviNia.Common.ImageName("Version"), SyviNia.Common.Description("The recorded HTTP version info")]
        public string HttpVersion
        {
            get{ return httpVersion; }
            set{ httpVersion = value;}
        }
    }
}
