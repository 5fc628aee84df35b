using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for FinjanSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Finjan NG 5000 S1 Secure Web Gateway")]
	[FallbackSummary("User","Combination of User and Source IP",new string[]{"[User]","[ClientIP.ToString]"},typeof(string),"User")]
	public class FinjanSchema : WebSchema
	{
		// Every string field starts empty and both addresses start at IPHelper.Blank, so a line
		// that leaves a column out never hands a null to grouping or display.
		string tranID = "";
		// The FallbackSummary attribute on this class names ClientIP.ToString, so the property
		// over this field must keep the name ClientIP.
		IPAddress clientIP = IPHelper.Blank;
		// This address carries no Basic or Normalised attribute, unlike ClientIP.
		IPAddress scanningServerIP = IPHelper.Blank;
		string userDomain = "";
		string userID = "";
		// The default is an array that holds one empty string, not an empty array, so a reader
		// that takes the first element finds a value even when the line lists no files.
		string[] fileName = {""};
		string policyID = "";
		string identificationPolicyID = "";
		string httpsPolicyID = "";
		// Each scanner engine gets its own field, so one hit can carry a virus name from several
		// engines at once.
		string kasperskyVirusName = "";
		string sophosVirusName = "";
		string mcafeeVirusName = "";
		string htmlRepaired = "";
		string activexName = "";
		// Xray is kept as raw text; nothing here turns it into a flag.
		string xray = "";
		string actionGID = "";
		string adminGroup = "";
		string cacheHit = "";


		/// <summary>
		/// Initialises a new instance of the <see cref="FinjanSchema"/> class.
		/// </summary>
		public FinjanSchema()
		{
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>This method is not used</returns>
		public override object Clone()
		{
			throw new Exception ("The method or operation is not implemented.");
		}


		/// <summary>
		/// The unique identifier associated with the hit.
		/// </summary>
		[Message]
		[Normalised]
		[DisplayName("Transaction ID")]
		[ImageName("Id")]
		[Description("The unique identifier associated with the hit.")]
		public string TranID 
		{
			get
			{
				return tranID;
			}
			set
			{
				tranID = value;
			}
		}

		/// <summary>
		/// IP address of the requesting client.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress ClientIP
		{
			get
			{
				return clientIP;
			}
			set
			{
				clientIP = value;
			}
		}

		/// <summary>
		/// The ip of the scanning serves that was used
		/// </summary>
		[DisplayName("Scanning Server IP")]
		[ImageName("Server")]
		[Description("The the IP of the server that is scanning the hit data.")]
		public IPAddress ScanningServerIP
		{
			get
			{
				return scanningServerIP;
			}
			set
			{
				scanningServerIP = value;
			}
		}

		/// <summary>
		/// Domain where the user is located
		/// </summary>
		[Normalised]
		[DisplayName("Domain")]
		[ImageName("Network")]
		[Description("The domain the source computer belongs to.")]
		public string UserDomain
		{
			get
			{
				return userDomain;
			}
			set
			{
				userDomain = value;
			}
		}

		/// <summary>
		/// User name of the user
		/// </summary>
		[Message]
		[Normalised]
		[DisplayName("User ID")]
		[ImageName("Id")]
		[Description("The Unique identifier for the User.")]
		public string UserID
		{
			get
			{
				return userID;
			}
			set
			{
				userID = value;
			}
		}

		/// <summary>
		/// The files 
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("File Name")]
		[ImageName("File")]
		[Description("A list of files associated with the hit.")]
		public string[] FileName 
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		} 

		/// <summary>
		/// The policyID of the policy that was applied
		/// </summary>
		[Normalised]
		[DisplayName("Policy ID")]
		[ImageName("Policy")]
		[Description("The id that references the policy that was used.")]
		public string PolicyID
		{
			get
			{
				return policyID;
			}
			set
			{
				policyID = value;
			}
		}

		/// <summary>
		/// The identificationPolicyID of the policy that was applied
		/// </summary>
		[Normalised]
		[DisplayName("Identification Policy ID")]
		[ImageName("Policy")]
		[Description("The id that references the identification policy that was used.")]
		public string IdentificationPolicyID
		{
			get
			{
				return identificationPolicyID;
			}
			set
			{
				identificationPolicyID = value;
			}
		}

		/// <summary>
		/// The httpsPolicyID of the policy that was applied
		/// </summary>
		[Normalised]
		[DisplayName("HTTPS Policy ID")]
		[ImageName("Policy")]
		[Description("The id that references the https policy that was used.")]
		public string HttpsPolicyID
		{
			get
			{
				return httpsPolicyID;
			}
			set
			{
				httpsPolicyID = value;
			}
		}

		/// <summary>
		/// Name of the virus Kaspersky detected
		/// </summary>
		[Normalised]
		[DisplayName("Kaspersky Virus Name")]
		[ImageName("Infection")]
		[Description("The name of the virus that Kaspersky detected.")]
		public string KasperskyVirusName
		{
			get
			{
				return kasperskyVirusName;
			}
			set
			{
				kasperskyVirusName = value;
			}
		}

		/// <summary>
		/// Name of the virus Sophos detected
		/// </summary>
		[Normalised]
		[DisplayName("Sophos Virus Name")]
		[ImageName("Infection")]
		[Description("The name of the virus that Sophos detected.")]
		public string SophosVirusName
		{
			get
			{
				return sophosVirusName;
			}
			set
			{
				sophosVirusName = value;
			}
		}

		/// <summary>
		/// Name of the virus McAfee detected
		/// </summary>
		[Normalised]
		[DisplayName("McAfee Virus Name")]
		[ImageName("Infection")]
		[Description("The name of the virus that McAfee detected.")]
		public string McAfeeVirusName
		{
			get
			{
				return mcafeeVirusName;
			}
			set
			{
				mcafeeVirusName = value;
			}
		}

		/// <summary>
		/// Was the HTML request repaired
		/// </summary>
		[Normalised]
		[DisplayName("HTML Repaired")]
		[ImageName("Action")]
		[Description("The repair status of the html request.")]
		public string HTMLRepaired
		{
			get
			{
				return htmlRepaired;
			}
			set
			{
				htmlRepaired = value;
			}
		}

		/// <summary>
		/// Name of the activeX object.
		/// </summary>
		[Normalised]
		[DisplayName("ActiveX Name")]
		[ImageName("MIMEObject")]
		[Description("The name of the activeX object.")]
		public string ActiveXName
		{
			get
			{
				return activexName;
			}
			set
			{
				activexName = value;
			}
		}

		/// <summary>
		/// X-Ray Rule was used; action is logged but not taken
		/// </summary>
		[Normalised]
		[DisplayName("X-Ray")]
		[ImageName("Rule")]
		[Description("X-Ray Rule was used; action is logged but not taken")]
		public string Xray
		{
			get
			{
				return xray;
			}
			set
			{
				xray = value;
			}
		}

		/// <summary>
		/// The action taken based on policy.
		/// </summary>
		[Normalised]
		[DisplayName("Action GID")]
		[ImageName("Action")]
		[Description("The action applied to the hit data.")]
		public string ActionGID
		{
			get
			{
				return actionGID;
			}
			set
			{
				actionGID = value;
			}
		}

		/// <summary>
		/// The admin group the user belongs too
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Admin Group")]
		[ImageName("Management")]
		[Description("The admin group associated with this hit.")]
		public string AdminGroup
		{
			get
			{
				return adminGroup;
			}
			set
			{
				adminGroup = value;
			}
		}

		/// <summary>
		/// Cache hit.
		/// </summary>
		[Normalised]
		[DisplayName("Cache Hit")]
		[ImageName("Cached")]
		[Description("Indicates if the hit was from cache or not.")]
		public string CacheHit
		{
			get
			{
				return cacheHit;
			}
			set
			{
				cacheHit = value;
			}
		}




	}
}
