/*
 * Holds one IWSS SQL URL blocking record as a WebSchema subclass. It adds twelve string
 * properties: protocol, the malicious entity and its name, action, scan type, what caused the
 * block, rule name, opposite-party id, group name, category, filename and user id. Every property
 * is a plain get/set over its field, so values are kept exactly as assigned, with no parsing or
 * checks.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Class representing a single record from an IWSS SQL URL Blocking log.
	/// </summary>
	[Serializable]
	[DisplayName("IWSS SQL URL Blocking Log")]
	public class TrendMicroIWSSSqlViolationSchema: WebSchema
	{
		/// <summary>
		/// Every field except groupName starts as an empty string.
		/// </summary>
		private string			protocol = "";
		private string			maliciousEntity = "";
		private string			entityName = "";
		private string			action = "";
		private string			scanType = "";
		private string			blockedBy = "";
		private string			ruleName = "";
		private string			oppId = "";
		/// <summary>
		/// groupName has no initialiser, so GroupName returns null until a value is assigned.
		/// </summary>
		private string			groupName;
		private string			category = "";
		private string			filename = "";
		private string			userId = "";
		
		public TrendMicroIWSSSqlViolationSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Normalised]
		[ImageName("Protocol")]
		[Description("The application protocol used for the connection.")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Normalised]
		[ImageName("IDP")]
		[DisplayName("Malicious Entity")]
		public string MaliciousEntity
		{
			get { return maliciousEntity; }
			set { maliciousEntity = value; }
		}
		
		[Normalised]
		[DisplayName("Entity Name")]
        [ImageName("Event")]
		public string EntityName
		{
			get { return entityName; }
			set { entityName = value; }
		}
		
		[Normalised]
		[ImageName("Action")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		[Normalised]
		[DisplayName("Scan Type")]
			[ImageName("IDP")]
			[Description("Type of scan that was performed.")]
		public string ScanType
		{
			get { return scanType; }
			set { scanType = value; }
		}

		/// <summary>
		/// BlockedBy is kept as free text. By its description it tells whether a rule, policy or
		/// site caused the block, but no set of allowed values is enforced here.
		/// </summary>
		[Normalised]
		[DisplayName("Blocked By")]
			[ImageName("IDP")]
			[Description("Indicates whether a rule, policy, or site is initiating the block.")]
		public string BlockedBy
		{
			get { return blockedBy; }
			set { blockedBy = value; }
		}

		[Normalised]
		[DisplayName("Rule Name")]
			[ImageName("Rule")]
			[Description("Name of the rule that is being enforced.")]
		public string RuleName
		{
			get { return ruleName; }
			set { ruleName = value; }
		}
		
		[Normalised]
		[DisplayName("Opp ID")]
			[ImageName("Id")]
		public string OppId
		{
			get { return oppId; }
			set { oppId = value; }
		}

		[Normalised]
		[DisplayName("Group Name")]
			[ImageName("Management")]
		public string GroupName
		{
			get { return groupName; }
			set { groupName = value; }
		}

		/// <summary>
		/// Category is a string in this schema, unlike the integer Category of the IWSS access-log
		/// schema.
		/// </summary>
		[Normalised]
		[ImageName("Category")]
			[Description("Category type that enforced the rule.")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		[Normalised]
		[ImageName("File")]
		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		[Normalised]
		[DisplayName("User ID")]
			[ImageName("Id")]
		public string UserId
		{
			get { return userId; }
			set { userId = value; }
		}
    }
}
