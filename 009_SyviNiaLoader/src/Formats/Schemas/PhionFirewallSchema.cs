/*
 * Holds one parsed web firewall record: three strings, an HTTP status code and two addresses. Each
 * is exposed through a get/set property that stores the value unchanged, with display and
 * description attributes on every property. The strings start empty and both addresses start from
 * IPHelper.Blank, so an unassigned record returns those values rather than null.
 */
using System;
using SyviNia.Common;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// The "[UserIP.ToString]" path names the UserIP property below. Renaming that property without
    /// editing this string leaves the summary pointing at a member this class lacks.
    /// </summary>
    [Serializable, FallbackSummaryAttribute("User",
        "Combination of Username and Source IP",
        new string[] { "[User]", "[UserIP.ToString]" }, typeof(String), "User"),DisplayName("Phion Firewall")]
    public class PhionFirewallSchema : WebSchema
    {
        string type = "";
        string httpMethod = "";
        string action = "";
        // Both addresses start from IPHelper.Blank, but the setters accept null, which then
        // replaces that starting value.
        IPAddress userIP = IPHelper.Blank;
        IPAddress siteIP = IPHelper.Blank;
        // Reads 0 until assigned, which lies outside the three-digit range of HTTP status codes
        // and so marks an unset status.
        int httpStatus;

         public PhionFirewallSchema()
            : base()
        { }
         public override object Clone()
         {
             throw new Exception("The method or operation is not implemented.");
         }


        [Basic, Normalised, DisplayName("Type")]
        [ImageName("Event")]
        [Description("Specifies type of log; Values are traffic, threat, config, system and hip-match.")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        [Basic, Normalised, DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
        [Description("Only in URL filtering logs.Describes the HTTP Method used in the web request.Only the following methods are logged: Connect, Delete, Get, Head, Options, Post, Put.")]
        public string HttpMethod
        {
            get { return httpMethod; }
            set { httpMethod = value; }
        }

        [Basic, Normalised, DisplayName("Action")]
        [ImageName("Action")]
        [Description("Action taken for the session; Values are allow or deny. See Action Field table.")]
        public string Action
        {
            get { return action; }
            set { action = value; }
        }


        [Basic, DisplayName("Status Code")]
        [ImageName("StatusCode")]
        [Description("The status is the numeric code indicating the success or failure of the HTTP request.")]
        public int HttpStatus
        {
            get { return httpStatus; }
            set { httpStatus = value; }
        }

        [Basic, DisplayName("Source")]
        [ImageName("Computer")]
        [Description("This is the IP address of the client (remote host) which made the request to the server.")]
        public IPAddress UserIP
        {
            get { return userIP; }
            set { userIP = value; }
        }



        [Basic, DisplayName("Destination")]
        [ImageName("Computer")]
        [Description("The IP of the destination computer")]
        public IPAddress SiteIP
        {
            get { return siteIP; }
            set { siteIP = value; }
        }

    }
}
