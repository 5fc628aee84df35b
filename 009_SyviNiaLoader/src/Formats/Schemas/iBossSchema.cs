using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for iBossSchema.
	/// </summary>
	[Serializable]
	[DisplayName("iBoss - web")]
	[FallbackSummary("User","Combination of User and Source IP",new string[]{"[User]","[SourceIP.ToString]"},typeof(string),"User")]
	public class iBossSchema : WebSchema
	{
		// The FallbackSummary attribute on this class names SourceIP.ToString, so the property
		// over sourceIP must keep the name SourceIP.
		string firstName = "";
		string lastName = "";
		string action = "";
		string description = "";
		// The default is one empty string, not an empty array, so a line with no category still
		// yields one value to group under.
		string[] category = {""};
		IPAddress sourceIP = IPHelper.Blank;
		IPAddress destinationIP = IPHelper.Blank;
		string filteringGroupName = "";
		string mac = "";
		string pcName = "";
		string logType = "";

		// These fields are kept as raw longs, not parsed into named values or flags, so reports
		// group and filter on the bare numbers.
		long id = 0;
		// ContentType is a number here, unlike the string content types in the other schemas.
		long contentType = 0;
		string loc = "";
		long callout = 0;
		long reportGroup = 0;
		long status = 0;
		long stealth = 0;
		long qosEvent = 0;
		long audit = 0;
		// IBoss is a string marked Normalised, unlike the numeric flags around it.
		string iBoss = "";


		// Malware, CncFlag and Avscanned start at 0, so a line with no value for them reads the
		// same as one that logged 0.
		long malware = 0;
		long cncFlag = 0;
		long avscanned = 0;





		public iBossSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		/// <summary>
		/// First name of the person logged
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("First Name")]
		[ImageName("User")]
		[Description("The users first name")]
		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				firstName = value;
			}
		}

		/// <summary>
		/// Last name of the person logge
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Last Name")]
		[ImageName("User")]
		[Description("The users last name")]
		public string LastName
		{
			get
			{
				return lastName;
			}
			set
			{
				lastName = value;
			}
		}

		/// <summary>
		/// Action, ie blocked / allowed etc.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("The action taken")]
		public string Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
			}
		}

		/// <summary>
		/// The reason for the block
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Description")]
		[ImageName("Message")]
		[Description("The reason for the action")]
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// The site category
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Category")]
		[Description("Category of the site that was logged.")]
		public string[] Category
		{
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
		}

		/// <summary>
		/// IP address of the requesting client.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("IP address of the requesting client.")]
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

		/// <summary>
		/// IP address of the requesting client.
		/// </summary>
		[Basic]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("The destination of the logged traffic")]
		public IPAddress DestinationIP 
		{
			get
			{
				return destinationIP;
			}
			set
			{
				destinationIP = value;
			}
		}

		/// <summary>
		/// The name of the policy
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Filtering Group Name")]
		[ImageName("Policy")]
		[Description("The filter group that matched this traffic.")]
		public string FilteringGroupName 
		{
			get
			{
				return filteringGroupName;
			}
			set
			{
				filteringGroupName = value;
			}
		}

		/// <summary>
		/// Mac address of the requesting client
		/// </summary>
		[Normalised]
		[DisplayName("Computer MAC")]
		[ImageName("Computer")]
		[Description("The MAC address of the computer involved.")]
		public string Mac
		{
			get
			{
				return mac;
			}
			set
			{
				mac = value;
			}
		}

		/// <summary>
		/// Name of the requesting computer
		/// </summary>
		[Normalised]
		[DisplayName("Computer Name")]
		[ImageName("Computer")]
		[Description("The name of the computer involved.")]
		public string PcName 
		{
			get
			{
				return pcName;
			}
			set
			{
				pcName = value;
			}
		}

		/// <summary>
		/// Type of log file
		/// </summary>
		[Normalised]
		[DisplayName("Log Type")]
		[ImageName("Event")]
		[Description("The type of log line usually URL_LOG_ENTRY.")]
		public string LogType
		{
			get
			{
				return logType;
			}
			set
			{
				logType = value;
			}
		}

		/// <summary>
		/// id of the URL log
		/// </summary>
		[Message]
		[DisplayName("URL Log ID")]
		[ImageName("Id")]
		[Description("Identifier of url log location.")]
		public long Id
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

		/// <summary>
		/// The type of file blocked as a result of this log add
		/// </summary>
		[Basic]
		[DisplayName("Content Type")]
		[ImageName("Version")]
		[Description("Content Type as represented by a number")]
		public long ContentType
		{
			get
			{
				return contentType;
			}
			set
			{
				contentType = value;
			}
		}

		/// <summary>
		/// The name of the location
		/// </summary>
		[Normalised]
		[DisplayName("Location")]
		public string Loc
		{
			get
			{
				return loc;
			}
			set
			{
				loc = value;
			}
		}

		/// <summary>
		/// Is it a call out
		/// </summary>
		[DisplayName("Call Out")]
		public long Callout
		{
			get
			{
				return callout;
			}
			set
			{
				callout = value;
			}
		}

		/// <summary>
		/// The reporting group of the computer 
		/// </summary>
		[DisplayName("Report Group")]
		public long ReportGroup
		{
			get
			{
				return reportGroup;
			}
			set
			{
				reportGroup = value;
			}
		}

		/// <summary>
		/// Status of the query
		/// </summary>
		[DisplayName("Status")]
		public long Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}

		/// <summary>
		/// Stealth Flag
		/// </summary>
		[DisplayName("Stealth")]
		public long Stealth
		{
			get
			{
				return stealth;
			}
			set
			{
				stealth = value;
			}
		}

		/// <summary>
		/// QOS Flag
		/// </summary>
		[DisplayName("QOS Event")]
		public long QosEvent
		{
			get
			{
				return qosEvent;
			}
			set
			{
				qosEvent = value;
			}
		}

		/// <summary>
		/// Audit Flag
		/// </summary>
		[DisplayName("Audit")]
		public long Audit
		{
			get
			{
				return audit;
			}
			set
			{
				audit = value;
			}
		}

		/// <summary>
		/// Iboss Flag
		/// </summary>
		[DisplayName("iBoss")]
		[Normalised]
		public string IBoss
		{
			get
			{
				return iBoss;
			}
			set
			{
				iBoss = value;
			}
		}

		/// <summary>
		/// Malware Flag
		/// </summary>
		[DisplayName("Malware")]
		[ImageName("IDP")]
		public long Malware
		{
			get
			{
				return malware;
			}
			set
			{
				malware = value;
			}
		}

		/// <summary>
		/// Command and Control Flag
		/// </summary>
		[DisplayName("CNC Flag")]
		[ImageName("Flag")]
		public long CncFlag
		{
			get
			{
				return cncFlag;
			}
			set
			{
				cncFlag = value;
			}
		}

		/// <summary>
		/// AV Scan Flag
		/// </summary>
		[DisplayName("AV Scanned")]
		[ImageName("IDP")]
		public long Avscanned
		{
			get
			{
				return avscanned;
			}
			set
			{
				avscanned = value;
			}
		}



	}
}
