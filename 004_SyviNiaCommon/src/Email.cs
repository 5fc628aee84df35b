/*
 * Sends email either by handing a mailto URI to the shell so the user composes the message, or by
 * delivering it directly over SMTP using settings held in one shared static PropertyBag. Options
 * must be assigned before any SMTP send, because the client and sender address are read from it on
 * every call. Each Send overload funnels into the seven-argument Send, which splits and validates
 * the recipient strings, builds a MailMessage with attachments, and passes it to
 * Send(MailMessage). Send(MailMessage) sets the sender and delivers through a client from
 * GetSmtpClient. Most delivery failures come back as false with details written to Trace rather
 * than as exceptions.
 */
using System;
using System.Net.Mail;
using System.Diagnostics;
using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// Provides email sending capabilities.
	/// </summary>
	/// <remarks>
	/// The Email class is a simple method of sending email, either to
	/// prompt the user to compose an email, or to send out an email
	/// straight away (providing our method isn't blocked by a firewall).
	/// </remarks>
	public sealed class Email
	{
        /// <summary>
        /// Settings shared by every call in the process; null until Options is set. IsConfigured
        /// checks it for null, but GetSmtpClient and Send(MailMessage) read it directly, so it must
        /// be assigned first.
        /// </summary>
        private static PropertyBag options;

        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private Email ()
		{
		}

        /// <summary>
        /// Reports whether the stored settings are complete enough to try an SMTP send; it returns
        /// false when no options have been assigned.
        /// </summary>
        public static bool IsConfigured
        {
            get
            {
                if (options == null)
                {
                    return false;
                }

                string server = options.GetString("SmtpServer");
                int port = options.GetInt32("SmtpServerPort");
                string name = options.GetString("EmailFromName");
                string from = options.GetString("EmailFromAddress");
                Trace.WriteLine("Check smtp configuration");
                Trace.WriteLine("SMTP Server: " + server);
                Trace.WriteLine("SMTP Server Port: " + port.ToString());
                Trace.WriteLine("Email from name: " + name);
                Trace.WriteLine("Email from address: " + from);

                // Server, from name and from address must all be non-empty, and the port must be a
                // valid TCP port from 1 to 65535. For example, port 25 with the other three set
                // gives true, while port 0 or 65536 gives false. SSL and authentication settings
                // are not checked.
                bool configured = server != null && server != "" && name != null && name != "" && from != null && from != "" && port > 0 && port < 65536;
                Trace.WriteLine("Is the email configured correctly (will it send):" + configured.ToString()) ;
                return configured;
            }
        }

        /// <summary>
        /// Builds a new client on each call from the SmtpServer, SmtpServerPort and EmailSSL
        /// settings; the caller owns the returned client.
        /// </summary>
        public static SmtpClient GetSmtpClient()
        {
            SmtpClient smc = new SmtpClient();
            Trace.WriteLine("SMTPMail: Setting host, port and ssl");
            smc.Host = options.GetString("SmtpServer");
            Trace.WriteLine("Host: " + smc.Host.ToString());
            smc.Port = options.GetInt32("SmtpServerPort");
            Trace.WriteLine("Port: " + smc.Port.ToString());
            smc.EnableSsl = options.GetBoolean("EmailSSL");
            Trace.WriteLine("Enabled ssl: " + smc.EnableSsl.ToString());

            // Only the presence of the SmtpAuth key is tested, not its value; without it the
            // client is returned with no credentials set.
            if (options.Contains("SmtpAuth"))
            {
                Trace.WriteLine("SMTPMail: Setting username and password");
                string password = "";
                try
                {
                    // Any exception from decoding the stored password is caught, and the raw
                    // stored value is used instead.
                    password = RollingEncryption.Decode(options.GetString("SmtpPassword"), CryptoKeys.Common);
                }
                catch
                {
                    Trace.WriteLine("Unable to decrypt password for use with SMTP");
                    // Try without decrypting - maybe it's in cleartext
                    password = options.GetString("SmtpPassword");
                }
                smc.Credentials = new System.Net.NetworkCredential(options.GetString("SmtpUsername"), password);
                Trace.WriteLine("Username: " + options.GetString("SmtpUsername"));
                Trace.WriteLine("Password set...");
            }

            return smc;
        }

        private static string MakeMailto (string to, string subject, string body)
		{
			if (to == null) { throw new ArgumentNullException("to"); }
			string str = "mailto:" + to;
			if (subject != null || body != null)
			{
				str += "?";
				if (subject != null) { str = str + "subject=" + subject + "&"; }
				if (body != null) { str = str + "body=" + body + "&"; }
			}
			return str;
		}

		public static void Open (string to)
		{
			Email.Open(to, null, null);
		}                

		public static void Open (string to, string subject)
		{
			Email.Open(to, subject, null);
		}
		
		public static void Open (string to, string subject, string body)
		{
			// The shell resolves the mailto URI to whatever mail handler is registered; nothing is
			// sent by this class.
			Process.Start(MakeMailto(to, subject, body));
		}

		public static bool Send(string to, string subject, string body)
		{
			return Send(to, null, null, subject, body, null);
		}

		public static bool Send(string to, string subject, string body, string[] attachments)
		{
			return Send(to, null, null, subject, body, attachments);
		}

		public static bool Send(string to, string cc, string bcc, string subject, string body, string[] attachments)
		{
            string[] failedAddresses = new string[0];
            return Send(to, cc, bcc, subject, body, attachments, out failedAddresses);
		}

        /// <summary>
        /// Invalid addresses do not stop the send. They are collected into failedAddresses while
        /// the valid ones still receive the message.
        /// </summary>
        public static bool Send(string to, string cc, string bcc, string subject, string body, string[] attachments, out string[] failedAddresses)
        {
            Trace.WriteLine("Mail message creation");
            // Create the mail message
            System.Collections.Generic.List<string> failed = new System.Collections.Generic.List<string>();
            // Disposing the message also releases the attachment file streams once Send(mail) has
            // returned.
            using (MailMessage mail = new MailMessage())
            {
                Trace.WriteLine("Checking TO email addresses");
                // To
                if (to != null && to != "")
                {
                    if (to.Contains(";"))
                    {
                        to = to.Replace(';', ' ');
                    }
                    if (to.Contains(","))
                    {
                        to = to.Replace(',', ' ');
                    }

                    foreach (string item in to.Split(' '))
                    {
                        if (item != "")
                        {
                            // An address counts as valid when MailAddress can parse it; each
                            // rejected item is recorded exactly as it was split.
                            if (EmailAddressValidation(item))
                            {
                                Trace.WriteLine("Adding TO email address:" + item);
                                mail.To.Add(item);
                            }
                            else
                            {
                                Trace.WriteLine("Address will not send : " + item);
                                failed.Add(item);
                            }
                        }
                    }
                }

                Trace.WriteLine("Checking CC email addresses");
                // CC
                if (cc != null && cc != "")
                {
                    if (cc.Contains(";"))
                    {
                        cc = cc.Replace(';', ' ');
                    }
                    if (cc.Contains(","))
                    {
                        cc = cc.Replace(',', ' ');
                    }

                    foreach (string item in cc.Split(' '))
                    {
                        if (item != "")
                        {
                            if (EmailAddressValidation(item))
                            {
                                Trace.WriteLine("Adding CC email address:" + item);
                                mail.CC.Add(item);
                            }
                            else
                            {
                                Trace.WriteLine("Address will not send : " + item);
                                failed.Add(item);
                            }
                        }
                    }
                }

                Trace.WriteLine("Checking BCC email addresses");

                // BCC
                if (bcc != null && bcc != "")
                {
                    if (bcc.Contains(";"))
                    {
                        bcc = bcc.Replace(';', ' ');
                    }
                    if (bcc.Contains(","))
                    {
                        bcc = bcc.Replace(',', ' ');
                    }

                    foreach (string item in bcc.Split(' '))
                    {
                        if (item != "")
                        {
                            if (EmailAddressValidation(item))
                            {
                                Trace.WriteLine("Adding BCC email address:" + item);
                                mail.Bcc.Add(item);
                            }
                            else
                            {
                                Trace.WriteLine("Address will not send : " + item);
                                failed.Add(item);
                            }
                        }
                    }
                }

                // The out parameter is assigned before the early return below, so callers always
                // get the list, even when nothing is sent.
                failedAddresses = failed.ToArray();

                // If no address in any of the three lists survived validation, the method returns
                // false without contacting the server.
                if (mail.To.Count == 0 && mail.CC.Count == 0 && mail.Bcc.Count == 0)
                {
                    Trace.WriteLine("No one to send to");
                    return false;
                }

                // Subject and body
                mail.Subject = subject;
                mail.Body = body;
                Trace.WriteLine("Adding attachments");

                // Do the attachments
                if (attachments != null)
                {
                    foreach (string item in attachments)
                    {
                        // Each path is attached as a generic binary stream, with its file-system
                        // creation, write and access times copied into the content disposition. An
                        // unreadable path throws from here and leaves the method, since only the
                        // final send is guarded.
                        Attachment a = new Attachment(item, "application/octet-stream");

                        // Set content
                        System.Net.Mime.ContentDisposition cd = a.ContentDisposition;
                        cd.CreationDate = System.IO.File.GetCreationTime(item);
                        cd.ModificationDate = System.IO.File.GetLastWriteTime(item);
                        cd.ReadDate = System.IO.File.GetLastAccessTime(item);
                        // Add attachment
                        mail.Attachments.Add(a);
                        Trace.WriteLine("Attachment added: " + item);
                    }
                }
                else
                {
                    Trace.WriteLine("No attachments");
                }

                // Send it
                return Send(mail);
            }
        }

        /// <summary>
        /// Null or empty input gives false. Any other string is accepted if the MailAddress
        /// constructor does not throw.
        /// </summary>
        public static bool EmailAddressValidation(string email)
        {
            if (String.IsNullOrEmpty(email))
            {
                return false;
            }
            
            try
            {
                MailAddress addr = new MailAddress(email);
                return true;
            }
            catch
            {
               return false;
            }
        }

        /// <summary>
        /// Any From already set on the message is replaced by the configured address and display
        /// name.
        /// </summary>
        public static bool Send(MailMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }


            Trace.WriteLine("Assigning from email address");
            message.From = new MailAddress(options.GetString("EmailFromAddress"), options.GetString("EmailFromName"));
            Trace.WriteLine("Email from address: " + options.GetString("EmailFromAddress"));
            Trace.WriteLine("Email from name: " + options.GetString("EmailFromName"));

            Trace.WriteLine("SMTP client sending");

            // Exceptions from both building the client and sending are caught here, so a bad host,
            // port or credentials result in false rather than a throw.
            try
            {
                SmtpClient smc = GetSmtpClient();
                smc.Send(message);
                Trace.WriteLine("SMTP client send complete");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error. The email will not send because:");
                // These are independent checks, not else-ifs. Because
                // SmtpFailedRecipientsException derives from SmtpException, a recipient failure
                // writes both its own line and the connection line.
                if (ex is ArgumentNullException) { Trace.WriteLine("From, To or Message is null."); }
                if (ex is ArgumentOutOfRangeException) { Trace.WriteLine("No recipients set."); }
                if (ex is InvalidOperationException) { Trace.WriteLine("Either an email is already sending, the host is null or blank, or the port is 0."); }
                if (ex is ObjectDisposedException) { Trace.WriteLine("This object has been disposed."); }
                if (ex is SmtpFailedRecipientsException) { Trace.WriteLine("Could not be delivered"); }
                if (ex is SmtpException) { Trace.WriteLine("The connection to the SMTP server failed. This is usually due to an Authenication issue."); }

                Trace.WriteLine(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the settings for every later call in the process; setting null makes
        /// IsConfigured false.
        /// </summary>
        public static PropertyBag Options
        {
            get { return options; }
            set { options = value; }
        }
    }
}
