using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for FinjanFingerSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Finjan Finger")]
	[FallbackSummary("User","Combination of User and Source IP",new string[]{"[User]","[ClientIP.ToString]"},typeof(string),"User")]
	public class FinjanFingerSchema : WebSchema
	{
		// String fields start empty and both addresses start at IPHelper.Blank, so a line that
		// leaves a column out still groups under a blank value, never under null.
		string tranID = "";
		// The FallbackSummary attribute on this class names ClientIP.ToString, so the property
		// over this field must keep the name ClientIP.
		IPAddress clientIP = IPHelper.Blank;
		string userDomain = "";
		string blockReason = "";
		string policyName = "";
		// Protocol and Action carry no DisplayName attribute, unlike most properties here.
		string protocol= "";
		string ruleName = "";
		string ruleComment = "";
		// Action is free text such as Block, Allow or Coach; no value outside that list is
		// rejected here.
		string action = "";
		string contentType = "";
		string urlCategory = "";
		// ScanningServerIP carries no Basic or Normalised attribute, unlike ClientIP.
		IPAddress scanningServerIP = IPHelper.Blank;
		string xray = "";
		string albb = "";
		string vad = "";
		// This name is kept apart from the User value the FallbackSummary attribute reads.
		string name = "";


		public FinjanFingerSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception ("The method or operation is not implemented.");
		}


		/// <summary>
		/// Transaction ID: The unique identifier associated with the hit.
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
		/// Client / Source IP Address: This is the IP address of the client (remote host) which made the request to the server.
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
		/// User Domain name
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
		/// Message sent to the end-user explaining the reason the content was blocked.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Block Reason")]
		[ImageName("Message")]
		[Description("Message sent to the end-user explaining the reason the content was blocked.")]
		public string BlockReason
		{
			get
			{
				return blockReason;
			}
			set
			{
				blockReason = value;
			}
		}

		/// <summary>
		/// Name of the Policy used to process the transaction
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Policy Name")]
		[ImageName("Policy")]
		[Description("Name of the Policy used to process the transaction")]
		public string PolicyName
		{
			get
			{
				return policyName;
			}
			set
			{
				policyName = value;
			}
		}

		/// <summary>
		/// Protocol that was used by the end-user
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("Protocol that was used by the end-user")]
		public string Protocol
		{
			get
			{
				return protocol;
			}
			set
			{
				protocol = value;
			}
		}

		/// <summary>
		/// Rule Name
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Rule Name")]
		[ImageName("Rule")]
		[Description("Name of the rule used to process the transaction")]
		public string RuleName
		{
			get
			{
				return ruleName;
			}
			set
			{
				ruleName = value;
			}
		}

		/// <summary>
		/// Text the appear in the rule description field
		/// </summary>
		[Normalised]
		[DisplayName("Rule Comment")]
		[ImageName("Message")]
		[Description("Text the appear in the rule description field")]
		public string RuleComment
		{
			get
			{
				return ruleComment;
			}
			set
			{
				ruleComment = value;
			}
		}

		/// <summary>
		/// User response action (Block, Allow, Coach)
		/// </summary>
		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("User response action (Block, Allow, Coach)")]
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
		/// True Content Type that matched the content in the transaction.
		/// </summary>
		[Normalised]
		[DisplayName("True Content Type")]
		[ImageName("MIMEObject")]
		[Description("True Content Type that matched the content in the transaction.")]
		public string ContentType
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
		/// URL Category that matched the content in this transaction
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("URL Category")]
		[ImageName("Category")]
		[Description("URL Category that matched the content in this transaction")]
		public string URLCategory
		{
			get
			{
				return urlCategory;
			}
			set
			{
				urlCategory = value;
			}
		}

		/// <summary>
		/// The ip of the scanning serves that was used
		/// </summary>
		[DisplayName("Scanning Server IP")]
		[ImageName("Server")]
		[Description("IP address of the Scanning Server that scanned this transaction.")]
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
		/// X-Ray Rule was used; action is logged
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
		/// App-level Behavioral Blocking Security Engine was used 
		/// </summary>
		[Normalised]
		[DisplayName("Application-Level Behavior Blocking")]
		[ImageName("Application")]
		[Description("ALBB Security Engine was used.")]
		public string Albb
		{
			get
			{
				return albb;
			}
			set
			{
				albb = value;
			}
		}

		/// <summary>
		/// Vulnerability Anti.dote profile used.
		/// </summary>
		[Normalised]
		[DisplayName("Vulnerability Anti.dote")]
		[ImageName("IDP")]
		[Description("Vulnerability Anti.dote profile that matched the content of the transaction")]
		public string Vad
		{
			get
			{
				return vad;
			}
			set
			{
				vad = value;
			}
		}

		/// <summary>
		/// Vital Security User Name
		/// </summary>
		[Normalised]
		[ImageName("User")]
		[Description("Vital security user name")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
