/*
 * Holds one parsed spy-log record as read-write properties layered on UserSchema. Each property
 * wraps its own field, and the attributes supply a display name, an icon name and a description.
 * Strings start empty and Duration starts at zero, so a partly filled record still returns
 * non-null values for those members. The fallback summary pairs the base class's User with
 * SourceIP rendered through ToString.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
	[DisplayName("Spylog of Tomcat")]
    [FallbackSummary("User", "Combination of User and Source IP", new 
        string[] { "[User]", "[SourceIP.ToString]" })]
    public class SpyLogofTomcatSchema : UserSchema
	{
		private string _event = "";
		private string service = "";
		// Starts as IPHelper.Blank instead of being left unassigned. The fallback summary reaches
		// this value by the property name SourceIP.
		private IPAddress sourceIP = IPHelper.Blank;
		private string id = "";
		private string callingProgram = "";
		private string executingProgram = "";
		private TimeSpan duration = TimeSpan.Zero;



		public SpyLogofTomcatSchema()
		{
		
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Normalised]
		[DisplayName("Event")]
		[ImageName("Event")]
		[Description("Usually refers to SPY")]
		public string Event
		{
			get
			{
				return _event;
			}
			// Setters here store the value as given with no check, so null can replace the empty
			// default.
			set
			{
				_event = value;
			}
		}

		[Normalised]
		[ImageName("Action")]
		[Description("Usually refers to ACS")]
		public string Service
		{
			get
			{
				return service;
			}
			set
			{
				service = value;
			}
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP
		{
			get
			{
				return sourceIP;
			}
			set
			{
				sourceIP = value;
			}
		}

		[Normalised]
		[DisplayName("User_ID")]
		[ImageName("Id")]
		[Description("The identifier for the user that created the hit.")]
		public string ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Calling Program")]
		[ImageName("Application")]
		[Description("The source program")]
		public string CallingProgram
		{
			get
			{
				return callingProgram;
			}
			set
			{
				callingProgram = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Executing Program")]
		[ImageName("Application")]
		[Description("The program that ran")]
		public string ExecutingProgram
		{
			get
			{
				return executingProgram;
			}
			set
			{
				executingProgram = value;
			}
		}

		[Basic]
		[Summable]
		public TimeSpan Duration
		{
			get
			{
				return duration;
			}
			set
			{
				duration = value;
			}
		}


        // Returns the constant 7 whatever the instance holds. Because it is virtual, a derived
        // class can replace it.
        public virtual int Count()
        {
            return 7;
        }
	}
}
