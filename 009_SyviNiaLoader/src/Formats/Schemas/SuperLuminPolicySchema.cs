/*
 * Models one policy record from a web filtering device on top of WebSchema: source address, line
 * type, action taken, matched categories, source file and reason. Each property is a direct
 * wrapper over a field, with attribute metadata and no validation. The fallback summary joins User
 * with ClientIP through ToString.
 */
using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
	[DisplayName("SuperLumin Policy")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[ClientIP.ToString]" })]
    public class SuperLuminPolicySchema : WebSchema
	{
		private IPAddress clientIP = IPHelper.Blank;
		private string type = "";
		private string act = "";
		// Starts as a one-element array holding an empty string, not as an empty array. A record
		// that never sets Categories therefore reports Length 1, with a single "" entry.
		private string[] categories = {""};
		private string file = "";
        private string reason = "";

		public SuperLuminPolicySchema(): base()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP address of the source.")]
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

		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("The type of log line.")]
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		
		[Basic]
		[Normalised]
		[ImageName("Action")]
		[Description("The action the SuperLumin device took.")]
		public string Action
		{
			get
			{
				return act;
			}
			set
			{
				act = value;
			}
		}

		[Normalised]
		[ImageName("Category")]
		[Description("The Category/Categories that matched this traffic")]
		public string[] Categories
		{
			get
			{
				return categories;
			}
			// Stores the caller's array reference as it is, so later changes to that array show
			// through this property.
			set
			{
				categories = value;
			}
		}

		[Basic]
		[Normalised]
		[DisplayName("Source File")]
		[ImageName("File")]
		[Description("The source file")]
		public string File
		{
			get
			{
				return file;
			}
			set
			{
				file = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Message")]
		[Description("The reason why the action was taken.")]
		public string Reason
		{
			get
			{
				return reason;
			}
			set
			{
				reason = value;
			}
		}
	}
}
