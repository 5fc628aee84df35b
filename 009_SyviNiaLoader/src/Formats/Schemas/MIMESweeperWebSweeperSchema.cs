/*
 * Holds both sides of one WebSweeper HTTP exchange on top of WebSchema. The client side is the
 * address plus the request's method and HTTP version; the server side is the response's HTTP
 * version, status code and status message. Each property is a plain get/set over its field, with
 * no parsing or checks.
 */
using System;
using System.Linq;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("MIMESweeper WebSweeper")]
    public class MIMESweeperWebSweeperSchema : WebSchema
    {
        private IPAddress clientIp = IPHelper.Blank;
        private String clientHttpMethod = "";
        private String clientHttpVersion = "";
        /// <summary>
        /// responseHttpVersion and responseStatusMessage have no initialiser, so reading them
        /// before assignment returns null rather than the "" the client-side text fields start
        /// with.
        /// </summary>
        private String responseHttpVersion;
        /// <summary>
        /// Stays 0 until assigned; real HTTP status codes are three-digit values such as 200 or
        /// 404, so 0 marks a code that was never set.
        /// </summary>
        private int responseStatusCode = 0;
        private String responseStatusMessage;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MIMESweeperWebSweeperSchema()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");            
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
        [DisplayName("Client HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("Method used by the client to send the request.")]
        public String ClientHttpMethod
        {
            get { return clientHttpMethod; }
            set { clientHttpMethod = value; }
        }

        [Normalised]
        [DisplayName("Client HTTP Version")]
        [ImageName("Version")]
        [Description("HTTP version used by the client to send the request.")]
        public String ClientHttpVersion
        {
            get { return clientHttpVersion; }
            set { clientHttpVersion = value; }
        }

        [Normalised]
        [DisplayName("Response HTTP Version")]
        [ImageName("Version")]
        [Description("HTTP version used by the destination server when returning the status code.")]
        public String ResponseHttpVersion
        {
            get { return responseHttpVersion; }
            set { responseHttpVersion = value; }
        }

        /// <summary>
        /// ResponseStatusCode carries only display, image and description attributes, with none of
        /// the Basic or Normalised markers its neighbours have.
        /// </summary>
        [DisplayName("Response Status Code")]
        [ImageName("StatusCode")]
        [Description("Status code returned from the destination server.")]
        public int ResponseStatusCode
        {
            get { return responseStatusCode; }
            set { responseStatusCode = value; }
        }

        [Normalised]
        [DisplayName("Response Status Message")]
        [ImageName("Message")]
        [Description("Status message returned from the destination server.")]
        public String ResponseStatusMessage
        {
            get { return responseStatusMessage; }
            set { responseStatusMessage = value; }
        }
    }
}
