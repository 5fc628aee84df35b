using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Holds a hit for the Clavister firewall
    /// </summary>
    [Serializable, DisplayNameAttribute("Clavister firewall - syslog network")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[Username]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
    public class ClavisterSchema : NetworkSchema 
    {
        #region Private variables

        /// <summary>
        /// The priority of the hit
        /// </summary>
        private int priority;

        /// <summary>
        /// The serial number of the hit
        /// </summary>
        private long iD;

        /// <summary>
        /// The revision number
        /// </summary>
        private long rev;

        /// <summary>
        /// The type of event that occured
        /// </summary>
        private string name = "";

        /// <summary>
        /// The reason the hit was logged
        /// </summary>
        private string evnt = "";

        /// <summary>
        /// The rule associated with the hit
        /// </summary>
        private string rule = "";

        /// <summary>
        /// What the firewall did as a result of the hit
        /// </summary>
        private string action = "";

        /// <summary>
        /// The connection information
        /// </summary>
        private string conn = "";

        /// <summary>
        /// The type IP traffic used (TCP/UDP/...)
        /// </summary>
        private string connipproto = "";

        /// <summary>
        /// The interface the hit was found on (READ: this is the source of the traffic)
        /// </summary>
        private string recvif = "";

        /// <summary>
        /// The destination interface of the traffic
        /// </summary>
        private string destif = "";

        /// <summary>
        /// The source IP address in NATed transfers
        /// </summary>
        private IPEndPoint connnewsrcip = new IPEndPoint(IPAddress.Any, 0);

        /// <summary>
        /// The destination IP address in NATed transfers
        /// </summary>
        private IPEndPoint connnewdestip = new IPEndPoint(IPAddress.Any, 0);
                
        /// <summary>
        /// The web site the client requested
        /// </summary>
        private WebAddress site = WebAddress.Invalid;
        
        /// <summary>
        /// The categories that were matched to the hit by the URL blocker
        /// </summary>
        private string[] categories;

        /// <summary>
        /// The username of the currently logged in user at the source of a hit
        /// </summary>
        private string username = "";

        /// <summary>
        /// Did the hit match an auditing rule?
        /// </summary>
        private bool audit;

        /// <summary>
        /// Did the hit trigger a rule?
        /// </summary>
        private bool ovride;

        /// <summary>
        /// Name of ALG
        /// </summary>
        private string algname = "";

        /// <summary>
        /// Session ID of ALG
        /// </summary>
        private string algsesid = "";

        /// <summary>
        /// Sub-Module ALG
        /// </summary>
        private string algmod = "";

        /// <summary>
        /// The sender MAC address
        /// </summary>
        private string hwsender = "";

        /// <summary>
        /// The destination MAC address
        /// </summary>
        private string hwdest = "";

        /// <summary>
        /// Address Resolution Protocol.
        /// </summary>
        private string arp = "";

        /// <summary>
        /// Name of source network
        /// </summary>
        private string srcenet = "";

        /// <summary>
        /// Name of destination network
        /// </summary>
        private string destenet = "";

        #endregion Private variables

        #region Constructors
        /// <summary>
        /// Creates an empty object of the clavision class
        /// </summary>
        public ClavisterSchema()
        {
        }
        #endregion Constructors

        // Throws whenever called, so records of this type cannot be copied through Clone.
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #region Public properties

        /// <summary>
        /// Resets all the values to their defaults
        /// </summary>
        public void Default()
        {
            // Resets every field, including those inherited from the base record, so one instance
            // can be reused for the next log line without carrying old values over.
            Action = "";
            CIPproto = "";
            // The inherited endpoints reset to IPHelper.Blank while the translated endpoints below
            // reset to IPAddress.Any, matching the initial values of each field.
            SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
            DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);
            // Translated addresses start as IPAddress.Any with port 0, meaning no NAT translation
            // was recorded.
            CNDestip = new IPEndPoint(IPAddress.Any, 0);
            CNSrcip = new IPEndPoint(IPAddress.Any, 0);
            Conn = "";
            Destif = "";
            Event = "";
            ID = 0;
            Name = "";
            Priority = 0;
            Recvif = "";
            Revision = 0;
            Rule = "";
            // WebAddress.Invalid marks a hit with no requested site; it is also the initial value.
            Site = WebAddress.Invalid;
            Username = "";
            // Reset to an empty array, whereas the field starts as null before the first reset, so
            // readers must accept both.
            Categories = new string[]{};
            Audit = false;
            Override = false;
            Algname = "";
            Algsesid = "";
            Algmod = "";
            Hwsender = "";
            Hwdest = "";
            Arp = "";
            Srcenet = "";
            Destenet = "";
        }

        /// <summary>
        /// The type of event that occured
        /// </summary>
        [Basic, Normalised, DescriptionAttribute("")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// The priority of the hit
        /// </summary>
        [Basic, ImageName("Severity"), DescriptionAttribute("The priority of the hit.")]
        public int Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// The serial number of the hit
        /// </summary>
        [Message, ImageName("Id"), DescriptionAttribute("The unique identifier of the hit")]
        public long ID
        {
            get
            {
                return iD;
            }
            set
            {
                iD = value;
            }
        }

        /// <summary>
        /// The revision number
        /// </summary>
        [ImageName("Version"), DescriptionAttribute("The revision number.")]
        public long Revision
        {
            get
            {
                return rev;
            }
            set
            {
                rev = value;
            }
        }

        /// <summary>
        /// The reason the hit was logged
        /// </summary>
        [Basic, ImageName("Event"), Normalised, DescriptionAttribute("The event that was triggered")]
        public string Event
        {
            get
            {
                return evnt;
            }
            set
            {
                evnt = value;
            }
        }

        /// <summary>
        /// The rule associated with the hit
        /// </summary>
        [Basic, ImageName("Rule"), Normalised, DescriptionAttribute("The rule that applies to the hit.")]
        public string Rule
        {
            get
            {
                return rule;
            }
            set
            {
                rule = value;
            }
        }

        /// <summary>
        /// What the firewall did as a result of the hit
        /// </summary>
        [Basic, ImageName("Action"), Normalised, DescriptionAttribute("The action that was taken.")]
        public string Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }

        /// <summary>
        /// The connection information
        /// </summary>
        [DisplayName("Connection State"), ImageName("Message"), DescriptionAttribute("Information abbout the connection state."), Normalised]
        public string Conn
        {
            get
            {
                return conn;
            }
            set
            {
                conn = value;
            }
        }

        /// <summary>
        /// The type IP traffic used (TCP/UDP/...)
        /// </summary>
        [Basic, DisplayName("IP Protocol"), DescriptionAttribute("The IP protocol used."), ImageName("ProtocolSite"), Normalised]
        public string CIPproto
        {
            get
            {
                return connipproto;
            }
            set
            {
                connipproto = value;
            }
        }

        /// <summary>
        /// The interface the hit was found on (READ: this is the source of the traffic)
        /// </summary>
        [Normalised, ImageName("NetworkCard"), DisplayName("Source Interface"), DescriptionAttribute("The soure interface used.")]
        public string Recvif
        {
            get
            {
                return recvif;
            }
            set
            {
                recvif = value;
            }
        }

        /// <summary>
        /// The destination interface of the traffic
        /// </summary>
        [Normalised, ImageName("NetworkCard"), DisplayName("Destination Interface"), DescriptionAttribute("The destination interface used.")]
        public string Destif
        {
            get
            {
                return destif;
            }
            set
            {
                destif = value;
            }
        }
        
        /// <summary>
        /// The source IP address in NATed transfers
        /// </summary>
        [DisplayNameAttribute("Translated Source"), ImageName("Computer")]
        public IPEndPoint CNSrcip
        {
            get
            {
                return connnewsrcip;
            }
            set
            {
                connnewsrcip = value;
            }
        }

        /// <summary>
        /// The destination IP address in NATed transfers
        /// </summary>
        [DisplayNameAttribute("Translated Destination"), ImageName("Computer")]
        public IPEndPoint CNDestip
        {
            get
            {
                return connnewdestip;
            }
            set
            {
                connnewdestip = value;
            }
        }
        
        /// <summary>
        /// The web site the client requested
        /// </summary>
        [Basic, Normalised, ImageName("Site")]
        public WebAddress Site
        {
            get
            {
                return site;
            }
            set
            {
                site = value;
            }
        }

        /// <summary>
        /// The categories that were matched to the hit by the URL blocker
        /// </summary>
        [Basic, Normalised, ImageName("Category"), DescriptionAttribute("The categories that were matched to the hit.")]
        public string[] Categories
        {
            get
            {
                return categories;
            }
            set
            {
                categories = value;
            }
        }

        /// <summary>
        /// The username of the currently logged in user at the source of a hit
        /// </summary>
        [Basic, Normalised, ImageName("User"), DisplayName("Username")]
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }

        /// <summary>
        /// Did the hit match an auditing rule?
        /// </summary>
        [Basic, ImageName("Flag")]
        public bool Audit
        {
            get
            {
                return audit;
            }
            set
            {
                audit = value;
            }
        }

        /// <summary>
        /// Did the hit trigger a rule?
        /// </summary>
        [Basic, ImageName("Flag")]
        public bool Override
        {
            get
            {
                return ovride;
            }
            set
            {
                ovride = value;
            }
        }

        /// <summary>
        /// Name of ALG
        /// </summary>
        [Basic, Normalised, DisplayName("Application Layer Gateway (ALG) Name"), DescriptionAttribute("")]
        public string Algname
        {
            get
            {
                return algname;
            }
            set
            {
                algname = value;
            }
        }        

        /// <summary>
        /// Session ID of ALG
        /// </summary>
        [Basic, Normalised, DisplayName("ALG Session ID"), ImageName("Id"), DescriptionAttribute("")]
        public string Algsesid
        {
            get
            {
                return algsesid;
            }
            set
            {
                algsesid = value;
            }
        }

        /// <summary>
        /// Sub-Module ALG
        /// </summary>
        [Basic, Normalised, DisplayName("ALG Sub-Module"), DescriptionAttribute("")]
        public string Algmod
        {
            get
            {
                return algmod;
            }
            set
            {
                algmod = value;
            }
        }

        /// <summary>
        /// The sender MAC address
        /// </summary>
        [Normalised, ImageName("NetworkCard"), DisplayName("Sender MAC Address"), DescriptionAttribute("")]
        public string Hwsender
        {
            get
            {
                return hwsender;
            }
            set
            {
                hwsender = value;
            }
        }

        /// <summary>
        /// The destination MAC address
        /// </summary>
        [Normalised, ImageName("NetworkCard"), DisplayName("Destination MAC Address"), DescriptionAttribute("")]
        public string Hwdest
        {
            get
            {
                return hwdest;
            }
            set
            {
                hwdest = value;
            }
        }

        /// <summary>
        /// Address Resolution Protocol.
        /// </summary>
        [Basic, Normalised, DisplayName("Address Resolution Protocol State"), DescriptionAttribute("")]
        public string Arp
        {
            get
            {
                return arp;
            }
            set
            {
                arp = value;
            }
        }

        /// <summary>
        /// Name of source network
        /// </summary>
        [Normalised, DisplayName("Source Network"), DescriptionAttribute("Source network name."), ImageName("Network")]
        public string Srcenet
        {
            get
            {
                return srcenet;
            }
            set
            {
                srcenet = value;
            }
        }

        /// <summary>
        /// Name of destination network
        /// </summary>
        [Normalised, DisplayName("Destination Network"), DescriptionAttribute("Destination network name."), ImageName("Network")]
        public string Destenet
        {
            get
            {
                return destenet;
            }
            set
            {
                destenet = value;
            }
        }

        #endregion Public properties
    }
}
