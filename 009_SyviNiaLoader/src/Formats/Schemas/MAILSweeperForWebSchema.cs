/*
 * Describes a web-filter record built on WebSchema, holding a numeric status code plus client and
 * server IP addresses. Both addresses start at IPHelper.Blank rather than null. The
 * FallbackSummary attribute names User and ClientIP inside bracket tokens, which are plain text
 * the compiler does not check, so renaming ClientIP requires editing the token to match.
 */
using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("MIMEsweeper for Web")]
    [FallbackSummary("User", "Combination of User and Source IP",
                        new String[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
    public class MAILSweeperForWebSchema : WebSchema
    {
        private int status = 0;
        private IPAddress clientIP = Library.IPHelper.Blank;

        [Basic]
        [DisplayName("Status Code")]
        [ImageName("StatusCode")]
        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]

        public IPAddress ClientIP
        {
            get { return clientIP; }
            set { clientIP = value; }
        }
        // serverIP is declared between properties but initialised the same way as clientIP, so
        // both addresses share one starting value.
        private IPAddress serverIP = Library.IPHelper.Blank;
        [DisplayName("Server IP")]
        [ImageName("Server")]
        public IPAddress ServerIP
        {
            get { return serverIP; }
            set { serverIP = value; }
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");            
        }
    }
}
