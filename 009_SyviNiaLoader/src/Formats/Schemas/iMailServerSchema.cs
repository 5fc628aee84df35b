using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema definition for an Ipswitch iMail Server Log.
    /// </summary>
    [Serializable()]
    [DisplayName("Ipswitch iMail Server Log")]
    [FallbackSummary("User", "Combination of Sender and User",
        new string[] { "[Sender]", "[User]" },
        typeof(string), "User")]
    public class iMailServerSchema : EmailSchema
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
        public iMailServerSchema() : base()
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
        /// The ip address of the host server.
        /// </summary>
        private IPAddress serverIP = IPHelper.Blank;
        /// <summary>
        /// The connect server port.
        /// </summary>
        private int connectServerPort = 0;
        /// <summary>
        /// The connect server IP.
        /// </summary>
        private IPAddress connectServerIP = IPHelper.Blank;
        /// <summary>
        /// The connect server name.
        /// </summary>
        private string connectServerName = "";
        /// <summary>
        /// The spool file name.
        /// </summary>
        private string spoolFileName = "";
        /// <summary>
        /// The spool file size in bytes.
        /// </summary>
        private long spoolFileSize = 0;
        /// <summary>
        /// The mail size in bytes.
        /// </summary>
        private long mailSize = 0;
        /// <summary>
        /// The status code.
        /// </summary>
        private int statusCode = 0;
        /// <summary>
        /// The status string.
        /// </summary>
        private string status = "";
        /// <summary>
        /// The messages from the server.
        /// </summary>
        private string[] message = new string[] { "" };
        /// <summary>
        /// The user.
        /// </summary>
        private string user = "";
        /// <summary>
        /// The mail domain.
        /// </summary>
        private string mailDomain = "";
        /// <summary>
        /// The invalid users.
        /// </summary>
        private string[] invalidUsers = new string[] { "" };

        #region server overrides

        /// <summary>
        /// IP address of the host server.
        /// </summary>
        [DisplayName("Host Server IP")]
        [ImageName("Server")]
        [DescriptionAttribute("IP address of the host server.")]
        public IPAddress ServerIP
        {
            get
            {
                // Defaults to IPHelper.Blank rather than null, so readers get a non-null address
                // when none was parsed.
                return serverIP;
            }
            set
            {
                // The setter accepts null, which would undo the non-null default.
                serverIP = value;
            }
        }

        /// <summary>
        /// Remote port number that the host server is attempting to connect to.
        /// </summary>
        [DisplayName("Remote Server Port")]
        [ImageName("Port")]
        [DescriptionAttribute("Remote port number that the host server is attempting to connect to.")]
        public int ConnectServerPort
        {
            get
            {
                // Stored as an int with no range check, so values outside 0 to 65535 are kept as
                // given.
                return connectServerPort;
            }
            set
            {
                connectServerPort = value;
            }
        }

        /// <summary>
        /// IP address of the remote server that the host server is attempting to connect to.
        /// </summary>
        [DisplayName("Remote Server IP")]
        [ImageName("Server")]
        [DescriptionAttribute("IP address of the remote server that the host server is attempting to connect to.")]
        public IPAddress ConnectServerIP
        {
            get
            {
                // Defaults to IPHelper.Blank when the line has no remote address.
                return connectServerIP;
            }
            set
            {
                connectServerIP = value;
            }
        }

        /// <summary>
        /// Name of the remote server that the host server is attempting to connect to.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Remote Server")]
        [ImageName("Server")]
        [DescriptionAttribute("Name of the remote server that the host server is attempting to connect to.")]
        public string ConnectServerName
        {
            get
            {
                return connectServerName;
            }
            set
            {
                connectServerName = value;
            }
        }

        #endregion

        /// <summary>
        /// The name of the file that is created for this message in the spool.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Spool Filename")]
        [ImageName("File")]
        [DescriptionAttribute("File created for this message in the spool.")]
        public string SpoolFilename
        {
            get
            {
                // The file name is stored as given; no path is checked or opened.
                return spoolFileName;
            }
            set
            {
                spoolFileName = value;
            }
        }

        /// <summary>
        /// The size of the email in bytes.
        /// </summary>
        [ByteSizeAttribute()]
        [SummableAttribute()]
        [DisplayName("Spool File Size")]
        [DescriptionAttribute("Size of the file that is created for this message in the spool.")]
        public long SpoolFileSize
        {
            get
            {
                // Marked summable and byte sized, so totals add these longs. For example, spool
                // files of 1024 and 2048 bytes total 3072.
                return spoolFileSize;
            }
            set
            {
                spoolFileSize = value;
            }
        }

        /// <summary>
        /// Size of the email that was delivered (in bytes).
        /// </summary>
        [ByteSizeAttribute()]
        [SummableAttribute()]
        [DisplayName("Delivery Size")]
        [DescriptionAttribute("Size of the email that was delivered.")]
        public long MailSize
        {
            get
            {
                // Summed the same way as SpoolFileSize. This is the delivered size, a separate
                // value from the spool file size.
                return mailSize;
            }
            set
            {
                mailSize = value;
            }
        }

        /// <summary>
        /// SMTP status code for this process.
        /// </summary>
        [IgnoreAttribute()]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        public int StatusCode
        {
            get
            {
                // Marked with IgnoreAttribute, so it is left out wherever that attribute is
                // honoured, even though it has a display name and icon. Zero is the default.
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        /// <summary>
        /// Human readable status message for this process.
        /// </summary>
        [NormalisedAttribute()]
        [ImageName("Message")]
        [DescriptionAttribute("Status message for this process.")]
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        /// <summary>
        /// Extra information associated with this record.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Messages")]
        [ImageName("Message")]
        [DescriptionAttribute("Extra information associated with this record.")]
        public string[] ErrorMessage
        {
            get
            {
                // Exposed as ErrorMessage but backed by the field named message. The stored array
                // is returned by reference, and its default is one empty element.
                return message;
            }
            set
            {
                // The array is kept as passed, and null is accepted.
                message = value;
            }
        }

        /// <summary>
        /// The user as recorded in the log file.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Username")]
        [ImageName("User")]
        [DescriptionAttribute("The user as recorded in the log file.")]
        public string User
        {
            get
            {
                // Referenced as "[User]" by the class FallbackSummary, alongside "[Sender]".
                return user;
            }
            set
            {
                user = value;
            }
        }

        /// <summary>
        /// Address of the mail domain.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Mail Domain")]
        [ImageName("PeerHostName")]
        [DescriptionAttribute("Address of the mail domain.")]
        public string MailDomain
        {
            get
            {
                return mailDomain;
            }
            set
            {
                mailDomain = value;
            }
        }

        /// <summary>
        /// List of email addresses of invalid users as reported by the server.
        /// </summary>
        [NormalisedAttribute()]
        [DisplayName("Invalid Users")]
        [ImageName("User")]
        [DescriptionAttribute("Email address of the invalid user as reported by the server.")]
        public string[] InvalidUsers
        {
            get
            {
                // The default holds one empty string, so a record with no invalid users still
                // reports one element.
                return invalidUsers;
            }
            set
            {
                // The array is kept as passed without copying, and null is accepted.
                invalidUsers = value;
            }
        }

        #endregion
    }
}
