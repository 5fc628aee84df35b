/* WINDOWS EVENT LOGS 2.0*/

using System;
using System.Security;
using System.Diagnostics.Eventing.Reader;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;

using SyviNia.Library;


using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader.Inputs;

namespace SyviNia.Loader
{
	/// <summary>
	/// Reads a Windows event log through EventLogSession, EventLogQuery and EventLogReader.
	/// AssignData names the machine, log and credentials, and Open builds the session and reader.
	/// Each More then reads the next record into hit, and FoundHit maps that record into the
	/// WindowsEventLogs object returned by Current.
	/// </summary>
	[FormatInfo("Microsoft", "Windows Event Logs", "2.0")]
	[FormatSchema(typeof(WindowsEventLogs))]
	[FormatUriScheme("ntevent")]
	public class WindowsEventFormat2 : Format
	{
		private string Server;
		private string Log;
		private string Domain;
		private string Username;
		private SecureString Password;
		private DateTime TimeFilter;

		/// <summary>
		/// Upper bound on each ReadEvent call in More.
		/// </summary>
		private TimeSpan readerTimeout = new TimeSpan(0, 5, 0);

		public WindowsEventFormat2() : base()
		{
		}
		
		/// <summary>
		/// Must run before Open; the parent of input has to be an InputEventPCContainer, or the
		/// casts throw InvalidCastException.
		/// </summary>
		public void AssignData(InputEventSessionLog input) {
			this.Log = input.InputName;
			this.Server = ((InputEventPCContainer)input.parent).InputName;
			this.Domain = ((InputEventPCContainer)input.parent).Domain;
			this.Username = ((InputEventPCContainer)input.parent).Username;
			this.Password = ((InputEventPCContainer)input.parent).Password;
			this.TimeFilter = ((InputEventPCContainer)input.parent).TimeGeneratedFilter;
		}

		private WindowsEventLogs current;

		public override object Current { get { return this.current; } }

		public override bool Detect()
		{
			return true;
		}

		private long bytesUsed;
		public override long BytesUsed { get { return this.bytesUsed; } }

		private long position;
		public override long Position { get { return this.position; } set { this.position = value; } }

		/// <summary>
		/// Any exception ends reading with false. An ObjectDisposedException, as after Close, is
		/// only traced, while any other exception is also recorded as an issue.
		/// </summary>
		public override bool More()
		{
			try
			{
				if (this.reader != null)
				{
					// More both reads the next event and advances Position, so Position equals the
					// number of events consumed; the null read at the end does not count.
					this.hit = this.reader.ReadEvent(this.readerTimeout);

					if (this.hit != null) 
					{
						this.position++;
                        // RecordId.Value throws when the record has no id, which ends reading
                        // through the general catch.
                        this.OriginalLogLine = "Log line at record: " + hit.RecordId.Value.ToString();
					}
					return this.hit != null;
				}
                this.OriginalLogLine = null;
                return false;
			}
			catch (ObjectDisposedException e) 
			{
				ThreadTrace.Write("WindowsEventLogs2.More: Received ObjectDisposedException for '{0}': {1}", this.Log, e);
				return false;
			}
			catch (Exception e)
			{
				ThreadTrace.Write("WindowsEventLogs2.More: Error in '{0}': {1}", this.Log, e);
				this.Issues.Add(new Issue(e));
				return false;
			}
		}
		public override void Clear()
		{
			this.position = 0;
			this.bytesUsed = 0;
			base.Clear();
		}

		/// <summary>
		/// Returns the record count of the whole log from the session, not narrowed by the time
		/// filter. It returns 0 when there is no session, no count or any error, and the setter
		/// ignores its value.
		/// </summary>
		public override long Size 
		{
			get
			{
				try
				{
					long size = 0;
					if (this.Session != null)
					{
						EventLogInformation logInformation = this.Session.GetLogInformation(this.Log, PathType.LogName);

						if (logInformation != null)
						{
							if (logInformation.RecordCount.HasValue)
							{
								size = logInformation.RecordCount.Value;
							}
						}
					}
					return size;
				}
				catch (Exception e)
				{
					ThreadTrace.Write("WindowsEventFormat2.Size(): ERROR " + e.ToString());
					return 0;
				}

			}
			set
			{

			}
		}

		/// <summary>
		/// Unlike Clear, this leaves the base state alone.
		/// </summary>
		public override void Reset()
		{
			this.position = 0;
			this.bytesUsed = 0;
		}
		/// <summary>
		/// Treats the server as local when Server is the loopback literal, the machine name (an
		/// exact, case-sensitive match) or one of this host's IPv4 addresses. The DNS lookup can
		/// throw; that exception is not an EventLogException, so it reaches the catch in Open.
		/// </summary>
		private bool IsLocalPC()
		{
			if (this.Server == "127.0.0.1")
			{
				return true;
			}
			if (this.Server == Environment.MachineName)
			{
				return true;
			}
			foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
			{
				if (ip.AddressFamily == AddressFamily.InterNetwork)
				{
					if (this.Server == ip.ToString())
					{
						return true;
					}
				}
			}
			return false;
		}
		public override bool Open()
		{

			this.current = new WindowsEventLogs();


			ThreadTrace.Write("WindowsEventFormat2.OPEN(): Starting session for " + this.Log);
			try
			{
				return this.OpenSession();
			}
			catch (Exception e)
			{
				ThreadTrace.Write("WindowsEventFormat2.OPEN(): Session creation failed with exception : " + e.ToString());
				return this.Issues.AddFatal("Session creation failed. Please check your format properties settings. : " + e.Message);
			}
		}

		/// <summary>
		/// Opens the session and the reader. Kept apart from Open so that where the event log
		/// reader types are missing (not Windows) only this call fails, and Open records that as
		/// the format's issue.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool OpenSession()
		{
			try
			{
				if (this.IsLocalPC())
				{
					// A local session passes no explicit domain, user or password.
					this.Session = new EventLogSession(this.Server, null, null, null, SessionAuthentication.Default);
				}
				else 
				{
					this.Session = new EventLogSession(this.Server, this.Domain, this.Username, this.Password, SessionAuthentication.Default);
				}

				string queryString = "*";
				// "*" selects every event. With a filter only its date part is used, so a filter
				// at 14:30 selects events from 00:00:00 of that day onward.
				if (this.TimeFilter != DateTime.MinValue) 
				{
					queryString = "*[System[(TimeCreated / @SystemTime >= \"" + this.TimeFilter.Date.ToString("yyyy-MM-ddTHH:mm:ss") + "\")]]";
				}
				EventLogQuery eventsQuery = new EventLogQuery(this.Log, PathType.LogName, queryString);
				eventsQuery.Session = this.Session;
				try
				{
					this.reader = new EventLogReader(eventsQuery);
					// Position counts the events consumed by More, so seeking that far from the
					// start of the query results resumes after them.
					if (this.Position > 0) 
					{
						this.reader.Seek(System.IO.SeekOrigin.Begin, this.Position);
					}
				}
				catch (EventLogNotFoundException e)
				{
					ThreadTrace.Write("WindowsEventFormat2.OPEN(): Event log not found : " + e.ToString());
					return this.Issues.AddFatal("Event log not found.");
				}
				catch (EventLogException e) 
				{
					ThreadTrace.Write("WindowsEventFormat2.OPEN(): Could not query the computer! " + e.ToString());
					return this.Issues.AddFatal("Could not query the computer.");
				}
				catch (Exception e)
				{
					ThreadTrace.Write("WindowsEventFormat2.OPEN(): opening Log Reader error: " + e.ToString());
					return this.Issues.AddFatal("Error opening reader to log. : " + e.Message);
				}

			}
			catch (EventLogException EvEx)
			{
				ThreadTrace.Write("WindowsEventFormat2.OPEN(): Session creation issue with log; exception : " + EvEx.ToString());
				return this.Issues.AddFatal("Session creation failed due to problem accessing the event log : " + EvEx.Message);
			}


			return true;
		}
		// The session, reader and record are held as IDisposable so that the format loads where
		// the event log reader types are missing (not Windows); only the members using them need
		// those types.
		private IDisposable session;
		private IDisposable eventReader;
		private IDisposable eventHit;
		private EventLogSession Session { get { return (EventLogSession)this.session; } set { this.session = value; } }
		private EventLogReader reader { get { return (EventLogReader)this.eventReader; } set { this.eventReader = value; } }

		/// <summary>
		/// If CloseSession throws, the references are dropped without further disposal.
		/// </summary>
		public override void Close()
		{
			ThreadTrace.Write("WindowsEventFormat2.Close: Closing '{0}'", Log);

			try
			{
				// A session is made before the reader and the reader before any record, so
				// without one there is nothing that needs the event log reader types.
				if (this.session != null)
				{
					this.CloseSession();
				}
				this.current = null;
				ThreadTrace.Write("WindowsEventFormat2.Close: Closed " + this.Log);

			}
			catch (Exception e)
			{
				ThreadTrace.Write("WindowsEventFormat2.Close: Error while closing " + this.Log + ": " + e.ToString());
				base.Issues.AddFatal(e.Message);
				this.current = null;
				this.eventHit = null;
				this.eventReader = null;
				this.session = null;
			}

		}

		/// <summary>
		/// Disposes the record, the reader and the session; kept apart from Close like OpenSession.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void CloseSession()
		{
			// Releases in the reverse order of creation: the record, then the reader, then the
			// session, cancelling pending work on the last two before disposing them.
			if(this.hit != null) {
				this.hit.Dispose();
			}
			if (this.reader != null)
			{
				this.reader.CancelReading();
				this.reader.Dispose();
			}
			if (this.Session != null)
			{
				this.Session.CancelCurrentOperations();
				this.Session.Dispose();
			}
			this.hit = null;
			this.reader = null;
			this.Session = null;
		}
		private EventRecord hit { get { return (EventRecord)this.eventHit; } set { this.eventHit = value; } }
        private string OriginalLogLine;

        /// <summary>
        /// bytesUsed counts the records mapped successfully, not bytes.
        /// </summary>
        public override bool FoundHit()
		{
            if (hit != null)
            {
                bool hitSet = SetHit();
                if (hitSet)
                {
                    this.bytesUsed++;
                }
                return hitSet;
            }
			return false;
		}

		/// <summary>
		/// Each property is read in its own try, so one that throws only leaves its own field at
		/// its default. TimeCreated alone is required: the cast throws when it is null, and the
		/// record is then reported as an issue. TimeWritten copies TimeCreated; EventCode takes the
		/// level, EventTypeID the opcode and NewCategoryNumber the keyword bits.
		/// </summary>
		private bool SetHit()
		{
			try
			{
				try
				{
					this.current.DateTime = (DateTime) this.hit.TimeCreated;
					this.current.TimeWritten = this.current.DateTime;
				}
				catch
				{
					return this.Issues.AddIssue("Date field is null : TimeCreated : at position " + this.Position.ToString(), "", this.OriginalLogLine);
				}

				try { this.current.User = this.hit.UserId != null ? this.hit.UserId.Value : ""; } catch { this.current.User = ""; }

				try { this.current.LogFile = this.hit.LogName != null ? this.hit.LogName : ""; } catch { this.current.LogFile = ""; }

				// FormatDescription is called once to test for null and again for the value.
				try { this.current.Message = this.hit.FormatDescription() != null ? this.hit.FormatDescription() : ""; } catch { this.current.Message = ""; }

				try { this.current.MachineName = this.hit.MachineName != null ? this.hit.MachineName : ""; } catch { this.current.MachineName = ""; }

                try { this.current.EventIdentifier = this.hit.Id; } catch { this.current.EventIdentifier = 0; }

                try { this.current.EventTypeID = this.hit.Opcode != null ? (int)this.hit.Opcode : 0; } catch { this.current.EventTypeID = 0; }

				try { this.current.SourceName = this.hit.ProviderName != null ? this.hit.ProviderName : ""; } catch { this.current.SourceName = ""; }

				try { this.current.NewRecordNumber = this.hit.RecordId != null ? (long)this.hit.RecordId : 0; } catch { this.current.NewRecordNumber = 0; }

				try { this.current.NewCategoryNumber = this.hit.Keywords != null ? (long)this.hit.Keywords : 0; } catch { this.current.NewCategoryNumber = 0; }
				
				try 
				{
					int level = 0;
					if(this.hit.Level != null){
						if (!int.TryParse(this.hit.Level.ToString(), out level)) 
						{
							level = 0;
						}
					}
					this.current.EventCode = level;
				}
				catch { this.current.EventCode = 0; }

				// Categories stays {""} when there are no keyword display names or when reading
				// them throws.
				this.current.Categories = new string[] {""};
				List<string> categories = new List<string>();
				try
                {
					if(this.hit.KeywordsDisplayNames != null) {
						foreach (string k in this.hit.KeywordsDisplayNames)
						{
							categories.Add(k);
						}
	                    this.current.Categories = categories.ToArray();
					}
				}
				catch {}

				try { this.current.EventType = this.hit.OpcodeDisplayName != null ? this.hit.OpcodeDisplayName : ""; }catch { this.current.EventType = ""; }

				return true;
			}
			catch
			{
				return this.Issues.AddIssue(" hit " + this.Position.ToString(), "", this.OriginalLogLine);
			}
		}
	}
}
