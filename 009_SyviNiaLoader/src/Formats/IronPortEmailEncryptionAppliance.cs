using System;
using System.Collections.Generic;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Iron Port Email Encryption Appliance log format. 
    /// </summary>
	[Serializable, FormatInfo("IronPort", "Email Encryption Appliance", ""), FormatSchema(typeof(Schemas.IronPortEmailEncryptionApplianceSchema))]
    public class IronPortEmailEncryptionAppliance : TextFormat
	{
		/// <summary>
		/// The schema instance is reused across records and replaced only by ResetState, so
		/// recipient rows emitted during MultiHits share the sender, subject and status fields of
		/// their message.
		/// </summary>
		private Schemas.IronPortEmailEncryptionApplianceSchema current;
       
        /// <summary>
        /// Recipients collected from accepted RCPT TO responses; Parse drains this list one entry
        /// per call while MultiHits is set, and an empty list ends the message.
        /// </summary>
        private List<RecipientInfo> messageRecipients;

        private class RecipientInfo
        {
            private string address; 
            private int code;
            private string message;

            public RecipientInfo(string address, int code, string message)
            {
                this.address = address; 
                this.code = code; 
                this.message = message; 
            }

            public string Address
            {
                get
                {
                    return this.address; 
                }
            }

            public int Code 
            {
                get
                {
                    return this.code; 
                }
            }

            public string Message
            {
                get
                {
                    return this.message; 
                }
            }
        }

        /// <summary>
        /// Raw DATA lines between the DATA response and the end-of-message marker, consumed by
        /// ProcessMessageBody once the final response arrives.
        /// </summary>
        private List<string> messageBody;
        /// <summary>
        /// Set once the SMTP handler is taken from the pool; SMTP lines are only interpreted while
        /// this is true.
        /// </summary>
        private bool isMessageTransmission;
        private bool isMessageBody; 

        /// <summary>
        /// The command awaiting its response; set to "__endmessage" after the body marker so the
        /// next "Sent:" line is read as the final message status.
        /// </summary>
        private string lastSmtpCommand; 

        /// <summary>
        /// Creates a new instance of the <see cref="IronPortEmailEncryptionAppliance"/> type. 
        /// </summary>
		public IronPortEmailEncryptionAppliance()
		{
		}

		#region Properties

        /// <summary>
        /// Gets the IronPort Email Encryption Appliance schema for the current position. 
        /// </summary>
		public override object Current
		{
			get
			{
				return current;
			}
		}

		#endregion
		#region Methods

        /// <summary>
        /// Opens the <see cref="IronPortEmailEncryptionAppliance"/> log file. 
        /// </summary>
        /// <returns>True if the file was successfully opened; otherwise false.</returns>
		public override bool Open()
		{
            // Both lists must exist before ResetState, which clears them.
            messageBody = new List<string>();
            messageRecipients = new List<RecipientInfo>(); 

            ResetState();
            current = new Schemas.IronPortEmailEncryptionApplianceSchema();
			return base.Open();
		}

        /// <summary>
        /// Closes the <see cref="IronPortEmailEncryptionAppliance"/> log file. 
        /// </summary>
		public override void Close()
		{
			base.Close();
            ResetState();
			current = null;
            messageBody = null;
            // Close calls ResetState after base.Close, so both lists must still be non-null there;
            // they are only released afterwards.
            messageRecipients.Clear(); 
            messageRecipients = null; 
		}

        /// <summary>
        /// Returns true if the IronPort Email Encryption Appliance is detected. 
        /// </summary>
        /// <returns>True if the IronPort Email Encryption Appliance is detected; otherwise false.</returns>
        public override bool Detect()
		{
			try
			{
				using (var reader = new System.IO.StreamReader(this.GetStream()))
				{
					// read the first line. 
					if (reader.ReadLine().Contains(".james."))
                    {
                        // accept this as a IronPort Email Encryption Appliance file. 
                        return true;
                    }
				}

				return false;
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

        /// <summary>
        /// Resets the current state
        /// </summary>
        private void ResetState()
        {
            // A new schema object is needed rather than clearing fields, because the previous one
            // may already have been returned as Current.
            current = new Schemas.IronPortEmailEncryptionApplianceSchema();
            isMessageTransmission = false;
            isMessageBody = false;
            messageBody.Clear();
            messageRecipients.Clear(); 
            lastSmtpCommand = null;
        }

        /// <summary>
        /// Parses a line of text from the log file using the IronPort Email Encryption Appliance format and pushes the state onto the current schema. 
        /// </summary>
        /// <param name="line">A line of text to parse.</param>
        /// <returns>True if the line could be parsed; False if othewrise handled; Otherwise an exception is thrown.</returns>
        /// <exception cref="Exception">Unable to parse the IronPort Email Encryption Appliance log line.</exception>
        protected override bool Parse(string line)
        {
            // perform multihits to return the recipients created from a message transmission as individual records
            if (MultiHits)
            {
                // no more recipients, return false to reset. 
                if (messageRecipients.Count == 0)
                {
                    // The recipient list is empty here, so the message is finished; the reset
                    // discards the schema and the message state before the next message starts,
                    // while the open connection and its connect time are kept.
                    DateTime connectedAt = current.DateTime;
                    ResetState();
                    current.DateTime = connectedAt;
                    isMessageTransmission = true;
                    MultiHits = false; 
                    return false;
                }

                // assume recipient data, so return the next recipient
                current.Recipient = messageRecipients[0].Address; 
                // The status and message are per recipient, taken from that recipient's own RCPT
                // TO response.
                current.RecipientStatus = messageRecipients[0].Code; 
                current.RecipientStatusMessage = messageRecipients[0].Message; 
                
                // remove 
                this.messageRecipients.RemoveAt(0); 

                // signal we're not done yet. 
                return true; 
            }

            // parse the line into tokens based on a separator value of ' ' and the maximum number of tokens to extract from the record.  
            var tokens = line.Split(new char[] { ' ' }, 6);

            // The split keeps at most 6 tokens, so tokens[5] holds the whole action text even when
            // it contains spaces.
            DateTime timeConnected = DateTime.MinValue;

            // try and convert the message time into a date time structure. If the the format of digits is not valid, use the minimum value.  
            if (tokens.Length == 6 &&
                Char.IsDigit(line[0]) &&
                !TryDateTime(tokens[0] + " " + tokens[1], "yyyy-MM-dd HH:mm:ss,fff", out timeConnected))
            {
                // Can not parse, but the pattern is valid, so set the default datetime to 
                // to avoid any exceptions.
                timeConnected = DateTime.MinValue;
            }

            if (this.isMessageTransmission)
            {
                // A new handler retrieval while a transmission is open starts a new message; the
                // unfinished one is discarded without a record.
                if (line.EndsWith("Retrieving a org.apache.james.smtpserver.SMTPHandler from the pool", StringComparison.Ordinal))
                { 
                    // remember we will return this message if we get to the end of the message without a successful 
                    // transmission sequence over smtp. 
                    ResetState();
                    
                    // restore the time connected property
                    this.current.DateTime = timeConnected; 
                    // ResetState cleared this flag, so it is set again to keep reading the new
                    // message.
                    this.isMessageTransmission = true;
                    return false; 
                }

                if (this.isMessageBody)
                {
                    // Body lines carrying the server logger prefix hold their text in tokens[5];
                    // lines without it are raw continuation lines and are kept whole.
                    if (line.Contains("[org.apache.james.smtpserver.SMTPServer]"))
                    {
                        // message end marker. 
                        if (line.EndsWith("**** End message ****", StringComparison.Ordinal))
                        {
                            // The marker stands in for a command, so the next "Sent:" response is
                            // matched to the end of the message.
                            lastSmtpCommand = "__endmessage";
                            this.isMessageBody = false;
                        }
                        else
                        {
                            // handle blank line. 
                            this.messageBody.Add(tokens[5]);
                        }
                    }
                    else
                    {
                        // The full line is added because it has no log prefix to strip.
                        this.messageBody.Add(line);
                    }
                }
                else if (line.Contains("[org.apache.james.smtpserver.SMTPServer]"))
                {
                    // we don't have enough tokens, we need atleast 6, as logs is in the form:
                    // date time thread action 
                    if (tokens.Length < 6)
                        return false;

                    // store the command to extract the sender
                    var action = tokens[5];

                    // Only command and response lines drive the state machine; other server lines
                    // are ignored.
                    if (action.StartsWith("Command received: ", StringComparison.Ordinal))
                    {
                        string command = action.Substring("Command received: ".Length);

                        // A second command before a response breaks the command-response pairing,
                        // so the line is reported and skipped with the stored command kept.
                        if (lastSmtpCommand != null)
                        {
                            // this is an invalid SMTP dialog, as two commands have been sent before a response has been recived. 
                            Issues.AddIssue("SMTP client sent more than one command in sequence", command, IssuePriority.Medium, line);
                            // Returning here leaves lastSmtpCommand set, so the next response is
                            // paired with the first command.
                            return false;
                        }

                        // store the command. 
                        lastSmtpCommand = command;
                    }
                    else if (action.StartsWith("Sent: ", StringComparison.Ordinal))
                    {
                        string response = action.Substring("Sent: ".Length);

                        // we didn't receive a command, so this is a server message, skip it. 
                        if (lastSmtpCommand == null)
                        {
                            // Greetings and other unsolicited responses have no pending command.
                            return false;
                        }


                        // parse out the sender. 
                        if (lastSmtpCommand.StartsWith("MAIL FROM:", StringComparison.Ordinal))
                        {
                            // extract the sender value. 
                            string sender = lastSmtpCommand.Substring("MAIL FROM:".Length).Trim();

                            // parse out the sender address. 
                            if (sender.Contains(" "))
                                sender = sender.Substring(0, sender.IndexOf(' '));

                            // trim any slashes (< and >)
                            sender = sender.Trim('<', '>', ' ');

                            // extract the 3 digit status code from the response.  
                            int statusCode = int.Parse(response.Substring(0, response.IndexOf(' ')));

                            // use everything else for the message component. 
                            string message = response.Substring(response.IndexOf(' ') + 1);

                            // store the sender, and status code. 
                            current.Sender = sender;
                            // The status is the text before the first space of the response, so
                            // "250 OK" gives 250; a response without a space makes IndexOf return
                            // -1 and Substring throw.
                            current.SenderStatus = statusCode;
                            current.SenderStatusMessage = message;
                        }
                        else if (lastSmtpCommand.StartsWith("RCPT TO:", StringComparison.Ordinal))
                        {
                            // extract the recipient value. 
                            string recipient = lastSmtpCommand.Substring("RCPT TO:".Length).Trim();

                            // parse out the recipient address. 
                            if (recipient.Contains(" "))
                                recipient = recipient.Substring(0, recipient.IndexOf(' '));

                            // trim any slashes (< and >)
                            recipient = recipient.Trim('<', '>', ' ');

                            // Every response to RCPT TO is recorded, rejected ones included, with
                            // its own code.
                            int statusCode = int.Parse(response.Substring(0, response.IndexOf(' ')));
                            string message = response.Substring(response.IndexOf(' ') + 1);

                            // Recipients are kept in arrival order and returned in that order
                            // through MultiHits.
                            messageRecipients.Add(new RecipientInfo(recipient, statusCode, message));
                        }
                        else if (lastSmtpCommand.StartsWith("DATA", StringComparison.Ordinal))
                        {
                            // now final response for the stream contents transmission. 
                            this.isMessageBody = true;
                        }
                        else if (lastSmtpCommand == "__endmessage")
                        {
                            // process the message body. 
                            this.ProcessMessageBody();

                            // store the end message status. 
                            current.EmailStatus = int.Parse(response.Substring(0, response.IndexOf(' ')));
                            // The status message is everything after the first space of the final
                            // response.
                            current.EmailStatusMessage = response.Substring(response.IndexOf(' ') + 1);

                            // store the message duration (time from connect to time to final message response).
                            current.Duration = timeConnected - current.DateTime;

                            // timeConnected comes from this response line while DateTime came from
                            // the handler line, so a clock change between them can make the
                            // difference negative; it is clamped to zero.
                            if (current.Duration < TimeSpan.Zero)
                            {
                                // This can happen when the logs cross timezone boundaries. 
                                // (time connect is parsed from cached date region of the message, and the response time is parsed from the log time component of the line.
                                current.Duration = TimeSpan.Zero;
                            }                         
                            // signal the multihit return. 
                            MultiHits = true;
                        }

                        // reset the last command. 
                        lastSmtpCommand = null;
                    }
                }
            }
            else
            {
                // we don't have enough tokens, we need atleast 5, as logs is in the form:
                // date time thread action 
                if (tokens.Length < 5)
                    return false;

                // Only a handler retrieval opens a transmission; lines before it are skipped.
                if (line.EndsWith("Retrieving a org.apache.james.smtpserver.SMTPHandler from the pool", StringComparison.Ordinal))
                {
                    // The connection time is kept as the record time and later used as the start
                    // for Duration.
                    ResetState();
                    this.current.DateTime = timeConnected;
                    this.isMessageTransmission = true;
                }
            }

            // always return false, as we create multiple rows from one line. 
            return false; 
        }

        /// <summary>
        /// Processes a message body into the appropriate state in the current schema. 
        /// </summary>
        private void ProcessMessageBody()
        {
            // Headers are read until the first blank line; after that only MIME part headers
            // following a "--boundary" line are inspected, for attachment names.
            int i = 0;
            var attachments = new List<string>(); 
            // Each line is counted with 2 extra characters for the CRLF it lost when logged, so
            // lines of 10 and 0 characters give a Size of 14.
            long headerLength = 0;
            bool isHeader = true;
            bool isAttachment = false;
            bool isAttachmentContent = false;

            // header variables 
            string header = null;
            // Header and value persist across lines, so a folded continuation line without ": "
            // replaces the value and is assigned again to the previous header.
            string value = null;

            // MIME boundary. 
            string boundary = null;

            // build the properties. 
            for (; i < this.messageBody.Count; headerLength += this.messageBody[i].Length + 2, i++)
            {
                // read header values first. 
                if (isHeader)
                {
                    // test for end of MIME header marker (a blank line).
                    if (messageBody[i].Trim().Length == 0)
                    {
                        // move on to the next mime section. 
                        isHeader = false;
                        // The blank line ending the headers is still counted in Size because the
                        // loop increment runs on continue.
                        continue;
                    }

                    // extract the header components. 
                    if (this.messageBody[i].Contains(": "))
                        ExtractHeader(messageBody[i], out header, out value);
                    else
                        value = messageBody[i].Trim();

                    // header is null until the first "Name: value" line, in which case no case
                    // matches.
                    switch (header)
                    {
                        case "X-PostX-Secure":
                            current.PostXSecure = value;
                            break;
                        case "X-PostX-SecureResponse":
                            current.PostXSecureResponse = value; 
                            break;
                        case "X-PostX-SkipRules":
                            current.PostXSkipRules = value;
                            break;
                        case "X-PostX-WebSafeBrand":
                            current.PostXWebSafeBrand = value;
                            break;
                        case "X-PostX-AccountId":
                            // A non-numeric account id is stored as 0.
                            int accountId;
                            if (!int.TryParse(value, out accountId))
                                accountId = 0; 
                            current.PostXAccountID = accountId;
                            break;
                        case "X-PostX-Message-Sensitivity":
                            int messageSensitivity;
                            if (!int.TryParse(value, out messageSensitivity))
                                messageSensitivity = 0;
                            current.PostXMessageSensitivity = messageSensitivity;
                            break;
                        case "Content-Type":
                            // Only the first boundary found is kept; ExtractBoundary ignores later
                            // Content-Type values.
                            ExtractBoundary(value, ref boundary); 
                            break;
                        case "Subject":
                            current.Subject = value; 
                            break; 
                        case "Message-ID":
                            current.MessageID = value; 
                            break; 
                    }

                    // Lines in the header block never reach the boundary test below.
                    continue;
                }

                // Test for a boundary.
                if (isAttachment)
                {
                    // end of MIME header, toggle content extraction. 
                    if (messageBody[i].Trim().Length == 0)
                    {
                        // A blank line ends the part headers; the following content lines are only
                        // checked for the next boundary.
                        isAttachment = false;
                        continue;
                    }

                    // extract the header components. 
                    if (this.messageBody[i].Contains(": "))
                        ExtractHeader(messageBody[i], out header, out value);
                    else
                        value = messageBody[i].Trim();

                    if (header == "Content-Disposition")
                    {
                        // Once a part is marked as an attachment, every later Content-Disposition
                        // line in that part is also searched for a file name.
                        if (value.Contains("attachment;"))
                        {
                            isAttachmentContent = true;
                        }

                        if (isAttachmentContent)
                        {
                            ExtractAttachment(value, attachments); 
                        }
                    }

                    continue; 
                }

                // find the beginning of the next MIME header (should be the next line). 
                if (this.messageBody[i] == "--" + boundary)
                {
                    // The next lines are part headers; the attachment flag is cleared so each part
                    // is judged on its own disposition.
                    isAttachment = true;
                    isAttachmentContent = false;
                }
            }

            current.Attachments = attachments.ToArray();
            // Size covers every body line, not only the headers, despite the variable name.
            current.Size = headerLength; 
        }

        /// <summary>
        /// Extracts the attachment name from a content disposition header.
        /// </summary>
        /// <param name="value">The value to extracxt from (assumes format: Content-Disposition: attachment; filename=\"monthly report.doc\"</param>
        /// <param name="attachments">The attachment collection to add the attachment to. </param>
        private void ExtractAttachment(string value, List<string> attachments)
        {
            // Only quoted file names are taken; unquoted ones are skipped.
            if (value.Contains("filename=\""))
            {
                // grab the slug from the header dependant of filename= to the first occurance of the \" delimeter
                string filename = value.Substring(value.IndexOf("filename=\"", StringComparison.Ordinal) + 10);
                // The name ends at the next quote, so filename="a.doc" yields a.doc.
                filename = filename.Substring(0, filename.IndexOf('"'));

                attachments.Add(filename);
            }
        }

        /// <summary>
        /// Extracts the message boundary value from the contents of a Content-Type header.
        /// </summary>
        /// <param name="value">The value to extract the boundary from.</param>
        /// <param name="boundary">The boundary value if non null. </param>
        private void ExtractBoundary(string value, ref string boundary)
        {
            // no mime encapsulation
            if (boundary == null && value.Contains("boundary=\""))
            {
                // grab the slug from the header dependant of boundary= to the first occurance of the \" delimeter
                boundary = value.Substring(value.IndexOf("boundary=\"", StringComparison.Ordinal) + 10);
                // The boundary ends at the next quote; a value without a closing quote makes
                // IndexOf return -1 and Substring throw.
                boundary = boundary.Substring(0, boundary.IndexOf('"'));
            }
        }

        /// <summary>
        /// Exctacts a header name and value from a line. 
        /// </summary>
        /// <param name="p">The string to extraxt from.</param>
        /// <param name="header">The name of the header found. </param>
        /// <param name="value">The value of the header found. </param>
        private void ExtractHeader(string p, out string header, out string value)
        {
            // split the header at the seperator character. 
            string[] tokens = p.Split(new string[] { ": " }, 2, StringSplitOptions.None);

            // Splitting at the first ": " only, so values that contain ": " stay intact.
            header = tokens[0];
            value = tokens[1];
        }

		#endregion
	}
}
