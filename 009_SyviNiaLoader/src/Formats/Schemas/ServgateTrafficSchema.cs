using System;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record layout for one traffic log entry. Every string field starts as an empty string, so a
	/// value the log leaves out reads as empty rather than null.
	/// </summary>
	[Serializable()]
	[Common.DisplayName("SGOS v4.5 Traffic")]
	public class ServgateTrafficSchema : NetworkSchema
	{
		private string id = "";
		private string rule = "";
		private string protocol = "";
		private TimeSpan duration = TimeSpan.Zero;
		private string status = "";
		private string firewall = "";
		private Int32 priority = 0;
		private Int64 bytesSent = 0;
				
		public ServgateTrafficSchema()
		{}

		/// <summary>
		/// Returns null rather than a copy, so a caller that clones this record gets nothing back.
		/// </summary>
		public override object Clone()
		{
			return null;
		}

		[Common.ImageName("Id"), Common.Normalised()]
		public string ID
		{
			get{ return id; }
			set{ id = value; }
		}

		[Common.ImageName("Device"), Common.Normalised()]
		public string Firewall
		{
			get{ return firewall; }
			set{ firewall = value; }
		}

		/// <summary>
		/// Priority value included in the title of the rule.
		/// </summary>
		[Common.ImageName("Priority")]
		public Int32 Priority
		{
			get{ return priority; }
			set{ priority = value; }
		}

		/// <summary>
		/// Full Title of Rule.
		/// </summary>
		[Common.Basic(), Common.ImageName("Rule"), Common.Normalised()]
		public string Rule
		{
			get{ return rule; }
			set{ rule = value; }
		}

		/// <summary>
		/// Name of protocol used, e.g. HTTP, FTP, IP
		/// </summary>
		[Common.Basic(), Common.ImageName("Protocol"), Common.Normalised()]
		public string Protocol
		{
			get{ return protocol; }
			set{ protocol = value; }
		}
		
		/// <summary>
		/// Measured duration from start to end of session.
		/// </summary>
		[Common.Basic()]
		public TimeSpan Duration
		{
			get{ return duration; }
			set{ duration = value; }
		}
		
		/// <summary>
		/// Total bytes sent
		/// </summary>
		[Common.Basic(), Common.ByteSize(), Common.Summable(), Common.DisplayName("Bytes Sent")]
		public Int64 BytesSent
		{
			get{ return bytesSent; }
			set{ bytesSent = value; }
		}

		/// <summary>
		/// Unique session ID for the session.
		/// </summary>
		[Common.ImageName("Id"), Common.DisplayName("Session ID")]
		public Int32 SessionID
		{
			// The backing fields for SessionID, SubID and LogCategory are declared at the bottom
			// of the class and start at zero.
			get{ return sessionID; }
			set{ sessionID = value; }
		}
		
		/// <summary>
		/// Sub ID consisting maybe of number of times a resource (file, hostname, etc) was accessed.
		/// </summary>
		[Common.ImageName("Id"), Common.DisplayName("Sub ID")]
		public Int32 SubID
		{
			get{ return subID; }
			set{ subID = value; }
		}

		/// <summary>
		/// SG codes indicating success or failure of packet transmission
		/// </summary>
		[Common.ImageName("Success"), Common.Normalised()]
		public string Status
		{
			get{ return status; }
			set{ status = value; }
		}

		/// <summary>
		/// Log category numeric code
		/// </summary>
		[Common.ImageName("Category"), Common.DisplayName("Log Category")]
		public Int32 LogCategory
		{
			get{ return logCategory; }
			set{ logCategory = value; }
		}
		 private int logCategory;
		 private int sessionID;
		 private int subID;
	}
}
