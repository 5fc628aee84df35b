/*
 * Describes one record of the web appliance format on top of WebSchema: status code, request size,
 * client and server addresses, client hostname and a list of site categories. Addresses start at
 * IPHelper.Blank, text at empty and numbers at zero, and properties return those values until the
 * loader assigns others. The FallbackSummary attribute refers to User and ClientIp by name inside
 * text tokens, so those names and the properties must be kept in step by hand.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("MIMESweeper for Web Appliance")]
    [FallbackSummary("User", "Combination of User and Source IP",
                        new String[] { "[User]", "[ClientIp.ToString]" }, typeof(string), "User")]
    public class MIMESweeperWebApplianceSchema : WebSchema
    {
        private int statusCode = 0;
        // A long, so requests past 2,147,483,647 bytes still fit.
        private long requestSize = 0;
        private IPAddress clientIp = IPHelper.Blank;
        private String clientDns = "";
        private IPAddress serverIp = IPHelper.Blank;
        // Starts as a one-element array holding empty text, not an empty array, so an unset record
        // shows Length 1. The getter and setter pass the array reference without copying, so later
        // changes to that array show through the property.
        private String[] category = new String[] { "" };

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MIMESweeperWebApplianceSchema()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");            
        }

        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        public int StatusCode
        {
            get { return statusCode; }
            set { statusCode = value; }
        }

        [ByteSize]
        [Summable]
        [DisplayName("Request Size")]
        public long RequestSize
        {
            get { return requestSize; }
            set { requestSize = value; }
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("Client IP address.")]
        public IPAddress ClientIp
        {
            get { return clientIp; }
            set { clientIp = value; }
        }

        [Normalised]
        [DisplayName("Client DNS")]
        [ImageName("Server")]
        [Description("Hostname of the client.")]
        public String ClientDns
        {
            get { return clientDns; }
            set { clientDns = value; }
        }

        [DisplayName("Server IP")]
        [ImageName("Server")]
        [Description("Server IP address.")]
        public IPAddress ServerIp
        {
            get { return serverIp; }
            set { serverIp = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Category")]
        [Description("Category of the site that was logged.")]
        public String[] Category
        {
            get { return category; }
            set { category = value; }
        }
    }
}
