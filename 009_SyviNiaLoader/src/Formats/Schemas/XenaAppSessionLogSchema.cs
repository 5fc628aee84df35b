/*
 * Defines the record type for XenApp session log entries as a UserSchema subclass with client
 * name, client session, directory server and terminal server names, and the client IP. The string
 * fields start empty and the IP starts at IPHelper.Blank, so no property is null on a fresh
 * record. The class-level FallbackSummary builds its user fallback text from "[User]" and
 * "[Source.ToString]".
 */
using System;
using System.Xml.Serialization;
using System.Net;

using SyviNia.Common;

using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// XenApp schema
    /// </summary>
    [Serializable, DisplayName("XenApp Session Log"), FallbackSummary("User", "Combination of User and Source IP", new string[] {"[User]", "[Source.ToString]"}, typeof(string), "User" )]
    public class XenaAppSessionLogSchema : UserSchema
    {
        
        // String fields start empty rather than null, so Normalised string properties read as
        // empty text until the parser assigns them.
        private string clientName = "";
        private IPAddress source = IPHelper.Blank;
        private string clientSession = "";
        private string aDServerName = "";
        private string tSServerName = "";


        public XenaAppSessionLogSchema ()
        {
        }

        public override object Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        [Basic, Normalised, DisplayName("Client Name"), ImageName("Computer")]
        public string ClientName { get { return clientName; } set { clientName = value; } }

        // The class FallbackSummary names this property by text ("[Source.ToString]"), so renaming
        // Source requires changing that string too; the IPHelper.Blank default keeps the call on a
        // non-null value.
        [Basic, DisplayName("Source"), ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress Source { get { return source; } set { source = value; } }

        [Basic, Normalised, DisplayName("Client Session"), ImageName("Id"), Description("The session ID")]
        public string ClientSession { get { return clientSession; } set { clientSession = value; } }

        [Normalised, DisplayName("AD Server Name"), ImageName("Server"), Description("The name of the AD server.")]
        public string ADServerName { get { return aDServerName; } set { aDServerName = value; } }

        [Normalised, DisplayName("TS Server Name"), ImageName("Server"), Description("The name of the TS server.")]
        public string TSServerName { get { return tSServerName; } set { tSServerName = value; } }
    }
}
