/*
 * Declares the shared fields for web log records: an ID, severity, sys, sub and name text, an
 * action, the client source address, an HTTP method and a rule list. Each property is a direct
 * getter and setter over a private field that starts non-null. Attributes on each property carry
 * its display name, image name and description. The error, web hit and filter category schemas
 * derive from this class and add their own fields.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The fallback summary joins the bracketed terms "[User]" and "[Source.ToString]", so the
    /// Source address declared below is read through its ToString form.
    /// </summary>
    [Serializable, DisplayNameAttribute("Sophos UTM - Combined Web Data"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[Source.ToString]" }, typeof(string), "User")]
    public class AstaroSecurityCombinedWebSchema : WebSchema
    {
        private long id = 0;
        private string severity = "";
        private string sys = "";
        private string sub = "";
        private string name = "";
        private string action = "";
        // Starts as IPHelper.Blank rather than null, so Source on a fresh record returns that
        // value until a setter replaces it.
        private System.Net.IPAddress source = IPHelper.Blank;
        private string method = "";
        // Defaults to a one-element array holding an empty string, so a fresh record reports
        // Rule.Length as 1, not 0.
        private String[] rule = { "" };

        public AstaroSecurityCombinedWebSchema()
        {
        }

        [Message]
        [ImageName("Id"), Description("The ID associated with the hit data.")]
        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        [Basic, Normalised]
        [ImageName("Severity"), Description("The severity level of the event")]
        public String Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Contains information about what system the data occurred in.")]
        public String Sys
        {
            get { return sys; }
            set { sys = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Contains more information about the sys field")]
        public String Sub
        {
            get { return sub; }
            set { sub = value; }
        }

        [Obsolete, Ignore, Hidden, Normalised]
        [ImageName("Message"), Description("Contains more information about the sub field")]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        [Basic, Normalised]
        [ImageName("Action"), Description("Actions taken by the device.")]
        public String Action
        {
            get { return action; }
            set { action = value; }
        }

        [Basic]
        [ImageName("Computer"), Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public System.Net.IPAddress Source
        {
            get { return source; }
            set { source = value; }
        }

        [Basic, Normalised, DisplayName("HTTP Method")]
        [ImageName("HTTPMethod"), Description("The requested command")]
        public String Method
        {
            get { return method; }
            set { method = value; }
        }

        [Basic, Normalised]
        [ImageName("Message"), Description("Name fieid which contains more information about the sub field")]
        public String[] Rule
        {
            // The getter returns the stored array itself, so changing an element through Rule also
            // changes this record's value.
            get { return rule; }
            set { rule = value; }
        }
    }
}
