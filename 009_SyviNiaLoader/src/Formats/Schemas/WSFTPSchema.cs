using System;
using System.Net;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema definition for an Ipswitch FTP Log.
    /// </summary>
    [Serializable()]
    [DisplayName("Ipswitch WS FTP XML Log")]
    [FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[Cliconnaddr.Address.ToString]" },
        typeof(string), "User")]
    public class WSFTPSchema : UserSchema
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
		public WSFTPSchema() : base()
		{
		}
        
        /// <summary>
        /// Clones the schema, including all settings.
        /// </summary>
        /// <returns>A clone of this schema.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region data

        /// <summary>
        /// Information about the last session.
        /// </summary>
        private IPEndPoint lstnconnaddr = new IPEndPoint(IPHelper.Blank, 0);
        /// <summary>
        /// The connect address.
        /// </summary>
        private IPEndPoint cliconnaddr = new IPEndPoint(IPHelper.Blank, 0);
        /// <summary>
        /// The protocol service.
        /// </summary>
        private string service = "";
        /// <summary>
        /// The session id.
        /// </summary>
        private long sessionId = 0;
        /// <summary>
        /// The severity.
        /// </summary>
        private int severity = 0;
        /// <summary>
        /// The type of log.
        /// </summary>
        private int type = 0;
        /// <summary>
        /// The squid.
        /// </summary>
        private string squid = "";
        /// <summary>
        /// The path.
        /// </summary>
        private string pathname = "";
        /// <summary>
        /// The host.
        /// </summary>
        private string host = "";
        /// <summary>
        /// The command.
        /// </summary>
        private string command = "";
        /// <summary>
        /// The error number.
        /// </summary>
        private int errnum = 0;
        /// <summary>
        /// The params.
        /// </summary>
        private string paramstring = "";
        /// <summary>
        /// The file size.
        /// </summary>
        private long filesize = 0;
        /// <summary>
        /// The transfer time.
        /// </summary>
        private TimeSpan transtime = TimeSpan.Zero;
        /// <summary>
        /// The filename.
        /// </summary>
        private string absfile = "";
        /// <summary>
        /// The description.
        /// </summary>
        private string description = "";

        /// <summary>
        /// Informational text about what the hit type message represents.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Message")]
        [DescriptionAttribute("A description of the hit type")]
        public string Description
        {
            get
            {
                // A plain string with no default beyond the empty string.
                return description;
            }
            set
            {
                description = value;
            }
        }
        
        /// <summary>
        /// Information about the last session.
        /// </summary>
        [BasicAttribute()]
        [DisplayName("Source - Last Connection")]
        [ImageName("Computer")]
        public IPEndPoint Lstnconnaddr
        {
            get
            {
                // Defaults to IPHelper.Blank with port 0. The setter accepts null.
                return lstnconnaddr;
            }
            set
            {
                lstnconnaddr = value;
            }
        }

        /// <summary>
        /// IP address and port of message source.
        /// </summary>
        [BasicAttribute()]
        [DisplayName("Source")]
        [ImageName("Computer")]
        public IPEndPoint Cliconnaddr
        {
            get
            {
                // The class FallbackSummary reads "[Cliconnaddr.Address.ToString]", so renaming
                // this property breaks that path. The path also reads Address from whatever value
                // is stored here.
                return cliconnaddr;
            }
            set
            {
                // Replacing the endpoint with null leaves the fallback summary path nothing to
                // read Address from.
                cliconnaddr = value;
            }
        }

        /// <summary>
        /// Name of protocol service used.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Service")]
        [ImageName("ProtocolSite")]
        [DescriptionAttribute("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
        public string Service
        {
            get
            {
                return service;
            }
            set
            {
                service = value;
            }
        }

        /// <summary>
        /// Session's identifying number.
        /// </summary>
        [MessageAttribute()]
        [DisplayName("Session ID")]
        [ImageName("Id")]
        [DescriptionAttribute("The id associated with the session")]
        public long SessionId
        {
            get
            {
                return sessionId;
            }
            set
            {
                sessionId = value;
            }
        }

        /// <summary>
        /// Severity code of entry.
        /// </summary>
        [BasicAttribute()]
        [ImageName("Severity")]
        [DescriptionAttribute("The severity level of the event")]
        public int Severity
        {
            get
            {
                // The raw int is stored, with no mapping to severity names. Zero is the default.
                return severity;
            }
            set
            {
                severity = value;
            }
        }
        
        /// <summary>
        /// Type of session.
        /// </summary>
        [BasicAttribute()]
        [ImageName("Action")]
        public int Type
        {
            get
            {
                // The raw int is stored as-is, with no mapping to type names.
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Squid.
        /// </summary>
        [MessageAttribute()]
        [NormalisedAttribute()]
        [ImageName("Id")]
        public string Squid
        {
            get
            {
                return squid;
            }
            set
            {
                squid = value;
            }
        }

        /// <summary>
        /// The file.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Path Name")]
        [ImageName("File")]
        [DescriptionAttribute("The file that was accessed")]
        public string Pathname
        {
            get
            {
                return pathname;
            }
            set
            {
                pathname = value;
            }
        }

        /// <summary>
        /// Host.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Server")]
        public string Host
        {
            get
            {
                return host;
            }
            set
            {
                host = value;
            }
        }

        /// <summary>
        /// The command.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Action")]
        [DescriptionAttribute("The command that was applied")]
        public string Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
            }
        }
        
        /// <summary>
        /// Error number of the entry.
        /// </summary>
        [BasicAttribute()]
        [DisplayName("Error Number")]
        [ImageName("Error")]
        [DescriptionAttribute("Information about the error")]
        public int Errnum
        {
            get
            {
                // Zero is the default, so an unset error and a logged error number of zero look
                // the same.
                return errnum;
            }
            set
            {
                errnum = value;
            }
        }

        /// <summary>
        /// Session string.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Param")]
        public string Paramstring
        {
            get
            {
                return paramstring;
            }
            set
            {
                paramstring = value;
            }
        }

        /// <summary>
        /// File size of log entry.
        /// </summary>
        [BasicAttribute()]
        [ByteSizeAttribute()]
        [SummableAttribute()]
        [DisplayName("Size")]
        public long Filesize
        {
            get
            {
                // Summable and byte sized, so totals add file sizes. For example, 500 and 1500
                // give 2000 bytes.
                return filesize;
            }
            set
            {
                filesize = value;
            }
        }

        /// <summary>
        /// Time of transaction.
        /// </summary>
        [SummableAttribute()]
        [BasicAttribute()]
        [DisplayName("Duration")]
        public TimeSpan Transtime
        {
            get
            {
                // Summable, so durations add as TimeSpans. For example, 00:00:30 plus 00:01:00
                // gives 00:01:30. TimeSpan.Zero is the default.
                return transtime;
            }
            set
            {
                transtime = value;
            }
        }
        
        /// <summary>
        /// Location of file.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("ABS File")]
        [ImageName("File")]
        public string Absfile
        {
            get
            {
                // Stored as text only; the file is never opened.
                return absfile;
            }
            set
            {
                absfile = value;
            }
        }

        #endregion
    }
}
