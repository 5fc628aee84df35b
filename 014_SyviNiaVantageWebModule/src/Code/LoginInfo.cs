/*
 * Authenticates a web request under the configured mechanism. On success it returns a LoginInfo
 * holding the display name, the matched organization Person if there is one, and an admin flag.
 * Authenticate first looks up a candidate Person by name. Then one branch per mechanism decides
 * clearance and admin: a built-in password check, the server's authenticated user, a client
 * certificate field or extension, or a ticket checked against a remote URL. Cleared users who are
 * not admins must also pass Settings.CanLogin. Each failure inside the try becomes an exception,
 * is logged with the requester's address and host, and is thrown again.
 */
using System;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using static SyviNia.Common.Organization;
using System.Net;
using System.IO;
using SyviNia.Library;

namespace SyviNia.Vantage.WebModule.Code
{
    public class LoginInfo
    {
        string name;
        Person user;
        /// <summary>
        /// Only Authenticate sets this, after construction. The constructors leave it false.
        /// </summary>
        bool isAdmin;

        private LoginInfo(string name) : this(name, null)
        {
        }

        /// <summary>
        /// Takes the name from the Person, so user must not be null on this path.
        /// </summary>
        private LoginInfo(Person user) : this((user).Name, user)
        {
        }

        private LoginInfo(string name, Person user)
        {
            this.name = name;
            this.user = user;
        }

        public string Name
        {
            get { return name; }
            // Name can be changed later. ToString follows the new name, while User keeps the
            // original Person.
            set { name = value; }
        }

        public Person User
        {
            get { return user; }
        }

        public bool IsAdmin
        {
            get { return isAdmin; }
        }

        public override string ToString()
        {
            return name;
        }

        public static LoginInfo Authenticate(HttpRequest request, string username, string password)
        {
            // Checked before logging and outside the try, so an expired build fails every
            // mechanism alike, without a Security log entry.
            if (VantageWeb.BuildExpired())
                 throw new InvalidOperationException("This build has expired.");

            VantageWeb.Log(LogLevel.Security, "Authentication attempt for username '{0}'", username);
            try
            {
                // A name that resolves to a group instead of a Person is treated as unknown here.
                // The certificate and ticket branches reject it instead.
                Entity possibleUser = (username != null)
                    ? VantageWeb.Organization.ByAssociatedName(username)
                    : null;
                if (possibleUser != null && !(possibleUser is Person))
                {
                    possibleUser = null;
                }
                Person user = possibleUser as Person;
                string alternateUsername = null;
                bool clearance = false;
                bool admin = false;
                switch (VantageWeb.Settings.AuthMode)
                {
                    // BuiltIn: the configured admin account is checked first. Otherwise a known
                    // Person with a stored password must validate, so a Person with no password
                    // can never sign in this way.
                    case AuthenticationMechanism.BuiltIn:
                        if (username == (string)VantageWeb.Settings.Properties["AdminUser"] &&
                            VantageWeb.Passwords.Validate(username, password, (string)VantageWeb.Settings.Properties["AdminPass"]))
                        {
                            admin = true;
                            // The admin account has no Person, so this fixed label becomes the
                            // LoginInfo name.
                            alternateUsername = "Built-In Administrator";
                            clearance = true;
                        }
                        else
                        {
                            clearance = user != null &&
                                        user.Password != null &&
                                        VantageWeb.Passwords.Validate(username, password, user.Password);
                        }
                        break;
                    case AuthenticationMechanism.Integrated:
                        // Integrated: the typed username must equal the server's AUTH_USER,
                        // ignoring case. Otherwise clearance stays false and sign-in fails with
                        // the generic credentials message.
                        if (string.Compare(username, request.ServerVariables["AUTH_USER"], true) == 0)
                        {
                            // Admin comes from DelegateAdmins, compared ignoring case. A delegate
                            // admin is cleared even with no organization Person.
                            admin = VantageWeb.Settings.DelegateAdmins.Find(delegate(string s)
                                {
                                    return string.Compare(s, username, true) == 0;
                                }) != null;
                            // Users who are not admins also need a matching Person and a non-empty
                            // name.
                            clearance = admin ||
                                        (user != null &&
                                         username != null &&
                                         username != "" &&
                                         string.Compare(username, request.ServerVariables["AUTH_USER"], true) == 0);
                        }
                        break;
                    case AuthenticationMechanism.IPKI:
                        // IPKI ignores the typed password and takes the username from the client
                        // certificate. A request without a certificate is refused.
                        if (request.ClientCertificate.IsPresent)
                        {
                            VantageWeb.Log(LogLevel.Debug, "Client certificate is present");
                            // A non-empty IpkiExtension setting names an extension to read.
                            // Otherwise the username is the certificate field named by IpkiField.
                            if ((string)VantageWeb.Settings.Properties["IpkiExtension"] != "")
                            {
                                VantageWeb.Log(LogLevel.Debug, "Reading username from extension '{0}'",
                                               VantageWeb.Settings.Properties["IpkiExtension"]);
                                X509Certificate2 cert = new X509Certificate2(request.ClientCertificate.Certificate);
                                X509Extension extension =
                                    cert.Extensions[(string)VantageWeb.Settings.Properties["IpkiExtension"]];
                                if ((string)VantageWeb.Settings.Properties["IpkiExtensionField"] != "")
                                {
                                    VantageWeb.Log(LogLevel.Debug, "Reading username from extension field '{0}'",
                                                   VantageWeb.Settings.Properties["IpkiExtensionField"]);
                                    // Format(false) renders the extension on one line, which is
                                    // split on ', '. For example, 'A=x, B=y' gives 'A=x' and
                                    // 'B=y'. The field name is then matched as a prefix ignoring
                                    // case.
                                    string[] fields = extension.Format(false).Split(new string[] { ", " },
                                                                                    StringSplitOptions.None);
                                    username = null;
                                    foreach (string field in fields)
                                    {
                                        if (
                                            field.StartsWith(VantageWeb.Settings.Properties["IpkiExtensionField"] + "=",
                                                             true, CultureInfo.CurrentCulture))
                                        {
                                            // Only the text between the first and second '=' is
                                            // kept. If no field matches, sign-in fails.
                                            username = field.Split('=')[1];
                                            break;
                                        }
                                    }
                                    if (username == null)
                                    {
                                        throw new InvalidOperationException(
                                            "Certificate extension field was not found. Unable to authenticate");
                                    }
                                }
                                else
                                {
                                    // With no field setting, the whole formatted extension text is
                                    // the username.
                                    username = extension.Format(false);
                                }
                            }
                            else
                            {
                                VantageWeb.Log(LogLevel.Debug, "Reading username from certificate field '{0}'",
                                               VantageWeb.Settings.Properties["IpkiField"]);
                                username = request.ClientCertificate[(string)VantageWeb.Settings.Properties["IpkiField"]];
                            }
                            VantageWeb.Log(LogLevel.Debug, "Username extracted from certificate is {0}", username);
                            // The certificate name is resolved like a typed one, but a group match
                            // is rejected outright instead of being treated as unknown.
                            possibleUser = VantageWeb.Organization.ByAssociatedName(username);
                            if (possibleUser != null && !(possibleUser is Person))
                            {
                                throw new InvalidOperationException(
                                    "Certificate field specified a group entity. Unable to authenticate");
                            }
                            user = possibleUser as Person;
                            VantageWeb.Log(LogLevel.Debug, "Associated organization member is {0}",
                                           user != null ? user.DisplayPath : "unknown");
                            admin = VantageWeb.Settings.DelegateAdmins.Find(delegate(string s)
                                {
                                    return string.Compare(s, username, true) == 0;
                                }) != null;
                            // If the user is admin, then allow them in regardless of whether they're in Vantage
                            clearance = admin || user != null;
                        }
                        else
                        {
                            throw new InvalidOperationException(
                                "A client certificate is required to perform authentication");
                        }
                        break;
                    case AuthenticationMechanism.Ticket:
                        // Ticket: the configured admin account can still sign in by password.
                        // Anyone else needs a ticket in the query string.
                        if (username != null && username == (string)VantageWeb.Settings.Properties["AdminUser"] &&
                            VantageWeb.Passwords.Validate(username, password, (string)VantageWeb.Settings.Properties["AdminPass"]))
                        {
                            admin = true;
                            alternateUsername = "Built-In Administrator";
                            clearance = true;
                        }
                        else
                        {
                            // A missing ticket becomes '-'. That passes the non-empty check below
                            // and is sent to the ticket service as it is.
                            string ticket = request.QueryString["ticket"] ?? "-";
                            // The service URL comes from the Badge properties, not Settings. If it
                            // is empty, no request is made, clearance stays false and sign-in
                            // fails with the generic message.
                            string authURL = VantageWeb.Badge.Properties.GetString("WebModule.AuthTicketURL");
                            VantageWeb.Log(LogLevel.Security,
                                           "Ticket authentication from address '{0}', host '{1}'",
                                           request.UserHostAddress, request.UserHostName);
                            if (ticket != null && ticket != "" && authURL != null && authURL != "")
                            {
                                try
                                {
                                    // The ticket is escaped and added as '?ticket=', so authURL
                                    // must not already carry a query string. The whole response
                                    // body, untrimmed, is taken as the username.
                                    using (WebResponse response = WebRequest.Create(authURL + "?ticket=" + Uri.EscapeDataString(ticket)).GetResponse())
                                    {
                                        using (Stream stream = response.GetResponseStream())
                                        {
                                            using (StreamReader reader = new StreamReader(stream))
                                            {
                                                username = reader.ReadToEnd();
                                            }
                                        }
                                    }

                                    VantageWeb.Log(LogLevel.Security, "Ticket is associated with user '{0}'",
                                                   username);
                                }
                                catch (Exception exc)
                                {
                                    username = null;
                                    // Any request or read failure is logged in full at Error level
                                    // and replaced by a generic message. The outer catch then logs
                                    // that message again.
                                    VantageWeb.Log(LogLevel.Error, "Authentication system error: {0}", exc.ToString());
                                    throw new InvalidOperationException("Authentication system encountered an error");
                                }
                                // An empty body means the ticket named no user, which is reported
                                // as an error instead of a plain credential failure.
                                if (username != null && username != "")
                                {
                                    admin = VantageWeb.Settings.DelegateAdmins.Find(delegate(string s)
                                    {
                                        return string.Compare(s, username, true) == 0;
                                    }) != null;
                                    possibleUser = VantageWeb.Organization.ByAssociatedName(username);
                                    if (possibleUser != null && !(possibleUser is Person))
                                    {
                                        throw new InvalidOperationException(
                                            "Authentication token specified a group entity. Unable to authenticate");
                                    }
                                    user = possibleUser as Person;
                                    clearance = admin || user != null;
                                }
                                else
                                {
                                    throw new InvalidOperationException(
                                        "Provided ticket was not associated with a valid user");
                                }
                            }
                        }
                        break;
                    default:
                        throw new InvalidOperationException("Unknown authentication mechanism");
                }
                // Clearance alone is not enough: users who are not admins must also be allowed by
                // Settings.CanLogin. Admins skip that check.
                if (clearance)
                {
                    if (admin || VantageWeb.Settings.CanLogin(user))
                    {
                        // With no Person, the name is alternateUsername, or else the username plus
                        // ' (Administrator Mode)'. For example, delegate admin 'ops' with no
                        // Person shows 'ops (Administrator Mode)'.
                        LoginInfo loginInfo = user != null
                                                  ? new LoginInfo(user)
                                                  : new LoginInfo((alternateUsername ?? username + " (Administrator Mode)"), null);
                        loginInfo.isAdmin = admin;

                        VantageWeb.Log(LogLevel.Security, "Authentication for username '{0}' successful", username);

                        return loginInfo;
                    }
                    throw new InvalidOperationException("You do not have permission to log in to the web module.");
                }
                throw new InvalidOperationException("The specified credentials were not accepted.");
            }
            catch (Exception exc)
            {
                // Catches every exception from the try, including the permission and credential
                // messages above. Each is logged at Security level with address and host, then
                // thrown again.
                VantageWeb.Log(LogLevel.Security,
                               "Failed authentication attempt for username '{0}', address '{1}', host '{2}': {3}",
                               username, request.UserHostAddress, request.UserHostName, exc.Message);
                throw exc;
            }
        }
    }
}
