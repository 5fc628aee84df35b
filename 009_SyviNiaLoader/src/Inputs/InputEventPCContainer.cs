/*
 * Represents one PC's event logs as a container of InputEventSessionLog children, reached through
 * an EventLogSession built from the stored username, domain and password. AddInputs gets the PC's
 * log names through GetLogNames, adds an enabled child for each new name and disables existing
 * children that the filter list excludes. The password is held as a SecureString: AssignPassword
 * builds it from text, and GetPassword turns it back into text for Write. Write encodes the
 * password with RollingEncryption, and ReadOne decodes it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;
using System.Security;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using SyviNia.Library;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs
{
    public class InputEventPCContainer : InputContainer
    {
        private SecureString password;
        private string username;
        private string domain;
        /// <summary>
        /// MinValue stands for no time cut-off; Assign, Write and ReadOne copy and save this value.
        /// </summary>
        DateTime timeGeneratedFilter = System.DateTime.MinValue;
        /// <summary>
        /// An empty list turns the log filter off, so every log is kept.
        /// </summary>
        private List<string> eventLogFilterList = new List<string>();
		
        public InputEventPCContainer()
        {
        }
		
        public override string GetDataType()
        {
            return "NT";
        }
		
        /// <summary>
        /// Every PC container uses the WindowsEventPCForm, bound to this input and restored before
        /// it is returned.
        /// </summary>
        public override ParentForm Form()
        {
            WindowsEventPCForm eventForm = new WindowsEventPCForm();
            eventForm.input = this;
            eventForm.Restore();
            return eventForm;
        }
        

        public SecureString Password
        {
            get { return password; }
            set {password = value; }
        }

        public string Username
        {
            get { return username; }
            set { username = value; }
        }
        
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public DateTime TimeGeneratedFilter
        {
            get { return timeGeneratedFilter; }
            set { timeGeneratedFilter = value; }
        }

		public List<string> EventLogFilterList
		{
			get { return eventLogFilterList; }
			set { eventLogFilterList = value; }
        }

        /// <summary>
        /// Builds a new SecureString one character at a time and replaces the old one; pw must not
        /// be null, because a foreach over a null string throws NullReferenceException.
        /// </summary>
        public void AssignPassword(string pw)
        {
            SecureString secureString = new SecureString();
            foreach (char c in pw)
            {
                secureString.AppendChar(c);
            }
            this.password = secureString;
        }

        public string GetPassword()
        {
           // A null or empty password gives an empty string without touching unmanaged memory.
           if (password == null || password.Length < 1) { return ""; }
            // The password is copied into an unmanaged BSTR and read back as a managed string, and
            // the BSTR is freed in finally even if the read throws.
            IntPtr ptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(this.Password);
            try
            {
                return Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                Marshal.FreeBSTR(ptr);
            }
        }
		
        public override void AddInputs()
        {
            ThreadTrace.Write("InputEventPCContainer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());
            try
            {
                // Cleared first so the issues reflect only this run.
                Issues.Clear();
				
                // add input objects which dont already exist
                // set enabled status for existing objects
                ThreadTrace.Write("InputEventPCContainer.AddInputs: Updating inputs for all event logs in '{0}'", GetDisplayPath());
                try
                {
                    InputEventSessionLog inputEvent;
                    // Example: with filter {"Security"}, an existing Application child is disabled
                    // and a missing Security child is added; an empty filter keeps every log.
                    bool filterOn = eventLogFilterList.Count > 0;
                    IDisposable session;
                    // GetLogNames sets session before it returns the names, so the session stays
                    // open while the loop runs and is disposed after it. If GetLogNames throws,
                    // the catch below records a fatal issue.
                    foreach (string eventLogName in GetLogNames(out session))
                    {
                        ThreadTrace.Write("InputEventPCContainer.AddInputs: session code. Updating input for event log '{1}' in '{0}'", GetDisplayPath(), eventLogName);
                        try
                        {
                            inputEvent = (InputEventSessionLog)Inputs.Find(typeof(InputEventSessionLog), eventLogName);
						
                            // Existing children that pass the filter keep their current Enabled
                            // state.
                            if (filterOn && !eventLogFilterList.Contains(eventLogName))
                            {
                                ThreadTrace.Write("InputEventPCContainer.AddInputs: session code. Filtering out event log '{1}' in '{0}'", GetDisplayPath(), eventLogName);
                                if (inputEvent != null) { inputEvent.Enabled = false; }
                            }
							else if (inputEvent == null)
							{
								ThreadTrace.Write("InputEventPCContainer.AddInputs: session code. Event log '{1}' does not exist in '{0}', adding", GetDisplayPath(), eventLogName);
								inputEvent = new InputEventSessionLog();
								inputEvent.InputName = eventLogName;
								inputEvent.Group = this.Group;
								Inputs.Add(inputEvent);
								inputEvent.Enabled = true;							
							}
                        }
                        catch(System.Exception ex)
                        {
                            // General Error
                            // Write error to thread
                            ThreadTrace.Write("InputEventPCContainer.AddInputs: session code.Error while adding input for event log '{1}' in '{0}': {2}", GetDisplayPath(), eventLogName, ex.ToString());
                            
                            // A failing log becomes a High issue, and the loop goes on to the next
                            // name.
                            Issues.Add(new Issue("Error while adding input for event log '" + eventLogName + "': " + ex.Message, IssuePriority.High, null));
                        }
                    }
                    session.Dispose();
                }
                catch (System.Exception ex)
                {
                    Issues.AddFatal("Error while updating inputs: " + ex.Message);
                    // Write error to thread
                    ThreadTrace.Write("InputEventPCContainer.AddInputs: Error while updating inputs. ERROR: " + ex.ToString());
                }
                
                ThreadTrace.Write("InputEventPCContainer.AddInputs: Adding new inputs for '{0}'", GetDisplayPath());
            }
            catch (System.Exception ex)
            {
                // Write error to thread
                ThreadTrace.Write("InputEventPCContainer.AddInputs: Error while updating inputs for '{0}'", GetDisplayPath());
                Issues.AddFatal("Error while updating: " + ex.Message);
            }
			
            // Write debug to thread
            ThreadTrace.Write("InputEventPCContainer.AddInputs: Finished updating '{0}'", GetDisplayPath());
        }


        /// <summary>
        /// Opens the session on this PC and lists its logs. Kept apart from AddInputs so that where
        /// the event log reader types are missing (not Windows) only this call fails, and AddInputs
        /// records that as this input's issue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IEnumerable<string> GetLogNames(out IDisposable session)
        {
            // Connects to the computer named by InputName with the stored domain, username and
            // SecureString password, using default authentication.
            EventLogSession logSession = new EventLogSession(InputName, Domain, username, password, SessionAuthentication.Default);
            session = logSession;
            return logSession.GetLogNames();
        }

        public override bool CheckPath()
        {
            // A PC container has nothing to check, so this always reports success.
            return true;
        }
		
        public override void Assign(Input source)
        {
            base.Assign(source);
            if (!(source is InputEventPCContainer)) { return; }
            InputEventPCContainer inputSource = (InputEventPCContainer)source;
            // The password SecureString and, below, the filter list are shared with the source,
            // not copied, so a change to either one shows in both.
            password = inputSource.password;
            username = inputSource.username;
            domain = inputSource.domain;
            timeGeneratedFilter = inputSource.timeGeneratedFilter;
            eventLogFilterList = inputSource.eventLogFilterList;

            // The children are replaced by the source's own child objects; every child of the
            // source must be an InputEventSessionLog, or the cast in the foreach throws
            // InvalidCastException.
            Inputs.Clear();
            foreach (InputEventSessionLog eventLog in inputSource.Inputs)
            {
                Inputs.Add(eventLog);
            }
        }
        
        public override void Write(XmlWriter writer)
        {
            base.Write(writer);
            writer.WriteElementString("Username", username);
            // GetPassword gives an empty string when no password is set, and that empty text is
            // what gets encoded.
            writer.WriteElementString("Password", RollingEncryption.Encode(GetPassword(), CryptoKeys.Common));
            writer.WriteElementString("Domain", domain);
            // Written as default DateTime.ToString text; ReadOne reads it with TryParse, and text
            // it cannot read leaves MinValue.
            writer.WriteElementString("TimeGeneratedFilter", timeGeneratedFilter.ToString());
            writer.WriteStartElement("EventLogFilterList");
            foreach (string eventLog in eventLogFilterList)
            { XmlSupport.WriteElement(writer, "EventLog", eventLog); }
            writer.WriteEndElement();
        }
        

        public override bool ReadOne(XmlReader reader)
        {
            // Each case must consume its element, or the loop would stay on the same node. An
            // unknown element goes to the base class and ends this call with the base result.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "Username":
                        this.Username = reader.ReadElementString();
                        break;
                    case "Password":
                        string decodedPW = RollingEncryption.Decode(reader.ReadElementString(), CryptoKeys.Common);
                        // The decoded text is turned back into a SecureString, replacing any
                        // previous password.
                        AssignPassword(decodedPW);
                        break;
                    case "Domain":
                        this.Domain = reader.ReadElementString();
                        break;
                    case "TimeGeneratedFilter":
                        System.DateTime.TryParse(reader.ReadElementString(), out this.timeGeneratedFilter);
                        break;
                    case "EventLogFilterList":
                        // An empty element is consumed on its own; otherwise EventLog entries are
                        // appended to the existing list and other children are skipped.
                        if (reader.IsEmptyElement) { reader.ReadStartElement(); break; }
                        reader.ReadStartElement();
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            if (reader.Name == "EventLog") 
                            { eventLogFilterList.Add(XmlSupport.ReadIfExists(reader, "EventLog")); }
                            else { reader.Skip(); }
                        }
                        reader.ReadEndElement();
                        break;
                    default:
                        return base.ReadOne(reader);
                }
            }
            return true;
        }
    }
}
