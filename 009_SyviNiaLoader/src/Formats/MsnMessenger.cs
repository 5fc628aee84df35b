using System;
using System.Text;
using System.Xml;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
    /// <summary>
    /// An MSN Messenger log file
    /// </summary>
    [FormatInfo("MSN Messenger", "MSN Messenger", "1.0")]
    [FormatSchema(typeof(MsnSchema))]
    [Serializable]
    public class MsnMessenger : StreamFormat {
        /// <summary>
        /// Null after a rejected message, so Current exposes only fully parsed ones.
        /// </summary>
        private MsnSchema current;
        /// <summary>
        /// Created in Open; Close and More assume Open succeeded, because the reader is null before
        /// that.
        /// </summary>
        private XmlReader xmlReader;

        /// <summary>
        /// Create a new instance of MsnMessenger
        /// </summary>
        public MsnMessenger() {
        }

        /// <summary>
        /// The currently selected hit
        /// </summary>
        public override object Current {
            get { return current; }
        }

        /// <summary>
        /// The number of bytes used to load the last hit
        /// </summary>
        public override long BytesUsed {
            // we have to use an XML reader, so the concept of bytes does not apply here
            get { return 0; }
        }

        /// <summary>
        /// Open the log file
        /// </summary>
        /// <returns>whether the file is a valid MSN Messenger log file</returns>
        public override bool Open() {
            // The reader is built only on an opened stream; any XML error here marks the file as
            // not being this format.
            bool success = base.Open();
            if (success) {
                // create the reader
                try {
                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    xmlReaderSettings.IgnoreWhitespace = true;
                    xmlReader = System.Xml.XmlReader.Create(Stream, xmlReaderSettings);
                    // look for the start of the log root
                    xmlReader.Read();
                    // Skips the declaration and any processing instructions so that the next
                    // element must be the Log root.
                    while (xmlReader.NodeType == System.Xml.XmlNodeType.XmlDeclaration)
                        xmlReader.Read();
                    while (xmlReader.NodeType == System.Xml.XmlNodeType.ProcessingInstruction)
                        xmlReader.Read();
                    // Throws unless the root is Log, which sends control to the catch and fails
                    // the open.
                    xmlReader.ReadStartElement("Log");
                    // all ready
                } catch {
                    // Any failure means "not this format" instead of an exception.
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Close the log file
        /// </summary>
        public override void Close() {
            xmlReader.Close();
            base.Close();
        }

        /// <summary>
        /// Are there more hits in the log
        /// </summary>
        /// <returns>true if there are more hits; otherwise, false</returns>
        public override bool More() {
            // EOF is the only end test; the closing Log tag is consumed by the skip branch of
            // FoundHit.
            return !xmlReader.EOF;
        }

        /// <summary>
        /// Read a user name from the current XML node
        /// </summary>
        /// <param name="tag">the node tag to search for</param>
        /// <returns>the user name for the node</returns>
        string ReadUserName(string tag) {
            // Friendly names from each User child are joined with ", "; an element with no names
            // gives "".
            StringBuilder identity = new StringBuilder();
            xmlReader.ReadStartElement(tag);
            // Loops while the reader sits on a User element; each ReadStartElement moves it to the
            // next sibling.
            while (xmlReader.Name == "User") {
                while (xmlReader.MoveToNextAttribute())
                    switch (xmlReader.Name) {
                        case "FriendlyName":
                            identity.Append(xmlReader.Value + ", ");
                            break;
                    }
                // Returns from the attributes to the element so ReadStartElement can consume it.
                xmlReader.MoveToElement();
                xmlReader.ReadStartElement("User");
            }
            xmlReader.ReadEndElement();
            // Drops the trailing ", " left by the last name.
            if (identity.Length > 0)
                identity.Length -= 2;
            return identity.ToString();
        }

        /// <summary>
        /// Set to the next hit
        /// </summary>
        /// <returns>if a new object was set</returns>
        public override bool FoundHit() {
            // Any node that is not a Message is skipped by a single Read, so stray nodes are
            // passed over one at a time.
            bool success = xmlReader.Name == "Message";
            if (success) {
                current = new MsnSchema();
                // look for an instance start
                string dateString = null;
                string timeString = null;
                while (xmlReader.MoveToNextAttribute())
                    switch (xmlReader.Name) {
                        case "Date":
                            dateString = xmlReader.Value;
                            break;
                        case "Time":
                            timeString = xmlReader.Value;
                            break;
                    }
                DateTime messageTime;
                // Date and time attributes are joined with a space and parsed using the user's
                // format; a missing attribute leaves that part empty.
                if (LoaderSupport.TryDateTime(dateString + " " + timeString, UserDateTimeFormat, out messageTime))
                    current.DateTime = messageTime;
                else
                    success = Issues.AddIssue("DateTime", dateString + " " + timeString, "");
                xmlReader.MoveToElement();
                // The reader moves on to the children; From, To and Text are each optional but
                // checked in that order.
                xmlReader.ReadStartElement("Message");
                // get the from ID
                if (xmlReader.Name == "From")
                    current.Sender = ReadUserName("From");
                // get the to ID
                if (xmlReader.Name == "To")
                    current.Recipient = ReadUserName("To");
                // get the message and style
                if (xmlReader.Name == "Text") {
                    while (xmlReader.MoveToNextAttribute())
                        switch (xmlReader.Name) {
                            case "Style":
                                current.Style = xmlReader.Value;
                                break;
                        }
                    xmlReader.MoveToElement();
                    // Reads the text content and moves past the Text element.
                    current.Message = xmlReader.ReadElementString("Text");
                }
                // Consumes the closing Message tag so the next call begins at the next message.
                xmlReader.ReadEndElement();
            } else
                xmlReader.Read();
            // A failed message leaves Current null instead of half filled.
            if (!success)
                current = null;
            return success;
        }
    }
}
