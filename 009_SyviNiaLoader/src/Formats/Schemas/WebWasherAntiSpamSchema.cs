using System;

using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// No fallback summary is declared, so this schema relies on what EmailSchema and the report
	/// code provide.
	/// </summary>
	[Serializable, DisplayName("Web Washer AntiSpam")]
	public class WebWasherAntiSpamSchema : EmailSchema
	{
		public WebWasherAntiSpamSchema()
		{

		}

		/// <summary>
		/// Copies the base email fields first, then the profile, ID, attribute and each score; a
		/// new score field must be added here too.
		/// </summary>
		public override object Clone()
		{
			WebWasherAntiSpamSchema result	= new WebWasherAntiSpamSchema();

			this.Clone( result );

			result.profile				= this.profile;
			result.messageID			= this.messageID;
			result.attribute			= this.attribute;
			result.resultTotal			= this.resultTotal;
			result.resultBayesian		= this.resultBayesian;
			result.resultBodyRules		= this.resultBodyRules;
			result.resultDBL			= this.resultDBL;
			result.resultHeaderRules	= this.resultHeaderRules;
			result.resultMailshell		= this.resultMailshell;
			result.resultRBL			= this.resultRBL;

			return result;
		}

		string profile		= "";
		/// <summary>
		///		Gets or sets the profile.
		/// </summary>
		[Basic, Normalised, DisplayName("Profile"), ImageName("Profile"), Description("The profile that matched to the hit.")]
		public string Profile
		{
			get { return this.profile; }
			set { this.profile = value; }
		}

		string messageID	= "";
		/// <summary>
		///		Gets or sets the unique message ID.
		/// </summary>
		[Message(), DisplayName("Message ID"), ImageName("Id"), Description("The unique identifier of the message.")]
		public string MessageID
		{
			get { return this.messageID; }
			set { this.messageID = value; }
		}

		string attribute	= "";
		/// <summary>
		///		Gets or sets the X-Attribute.
		/// </summary>
		[Basic, Normalised, DisplayName("Attribute"), ImageName("Category"), Description("Content of the X-Attribute header (ICAP client) including the categories a blocked request was assigned to, as well as information on whether the blocking was due to RTC or the Access Control List.")]
		public string Attribute
		{
			get { return this.attribute; }
			set { this.attribute = value; }
		}

		/// <summary>
		/// Only the total score is Basic; the per-engine scores below are carried for detail views.
		/// </summary>
		int resultTotal	= 0;
		/// <summary>
		///		Gets or sets the result total.
		/// </summary>
		[Basic, DisplayName("Result Total Score"), ImageName("Version"), Description("The total score")]
		public int ResultTotal
		{
			get { return this.resultTotal; }
			set { this.resultTotal = value; }
		}

		/// <summary>
		/// Each engine score starts at zero, so a record whose log line omits an engine cannot be
		/// told apart from one that scored zero.
		/// </summary>
		int resultBayesian = 0;
		/// <summary>
		///		Gets or sets the Bayesian result.
		/// </summary>
		[DisplayName("Result - Bayesian Score"), ImageName("Version"), Description("The bayesian score.")]
		public int ResultBayesian
		{
			get { return this.resultBayesian; }
			set { this.resultBayesian = value; }
		}

		int resultBodyRules = 0;
		/// <summary>
		///		Gets or sets the body rules result.
		/// </summary>
		[DisplayName("Result - Body Rules Score"), ImageName("Version"), Description("The body rules score.")]
		public int ResultBodyRules
		{
			get { return this.resultBodyRules; }
			set { this.resultBodyRules = value; }
		}

		int resultDBL = 0;
		/// <summary>
		///		Gets or sets the DBL result.
		/// </summary>
		[DisplayName("Result - DBL Score"), ImageName("Version"), Description("The DBL score.")]
		public int ResultDBL
		{
			get { return this.resultDBL; }
			set { this.resultDBL = value; }
		}

		int resultHeaderRules = 0;
		/// <summary>
		///		Gets or sets the header rules result.
		/// </summary>
		[DisplayName("Result - Header Rules Score"), ImageName("Version"), Description("The header rule score.")]
		public int ResultHeaderRules
		{
			get { return this.resultHeaderRules; }
			set { this.resultHeaderRules = value; }
		}

		int resultMailshell = 0;
		/// <summary>
		///		Gets or sets the mailshell result.
		/// </summary>
		[DisplayName("Result - Mailshell Score"), ImageName("Version"), Description("The mailshell score.")]
		public int ResultMailshell
		{
			get { return this.resultMailshell; }
			set { this.resultMailshell = value; }
		}

		int resultRBL = 0;
		/// <summary>
		///		Gets or sets the RBL result.
		/// </summary>
		[DisplayName("Result - RBL Score"), ImageName("Version"), Description("The RBL score.")]
		public int ResultRBL
		{
			get { return this.resultRBL; }
			set { this.resultRBL = value; }
		}
	}
}
