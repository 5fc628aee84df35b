/*
 * Describes one system event record as typed properties on top of UserSchema, each a plain
 * accessor over a private field. String fields start empty and the ID at zero, so unset columns
 * read back as blank values instead of null. The FallbackSummary attribute names User and SourceIP
 * in path strings, so renaming either leaves those strings pointing at nothing the compiler
 * checks.
 */
using System;
using System.Net;
using System.Web.UI;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Sophos UTM - System")]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class AstaroSecuritySystemSchema : UserSchema
	{
		// Held as a long, unlike the int ID of the mail gateway schema.
		private long id = 0;
		private string severity = "";
		private string sys = "";
		private string sub = "";
		private string name = "";
		// Starts as IPHelper.Blank rather than null. The field name differs from the SourceIP
		// property it backs, and the FallbackSummary path follows the property name, not this one.
		private IPAddress srcIP = IPHelper.Blank;
		private string caller = "";
		private string engine = "";
		private string action = "";

		public AstaroSecuritySystemSchema()
			: base()
		{
		}

		[Message]
		[ImageName("Id")]
		[Description("The ID associated with the hit data.")]
		public long ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		[Normalised]
		[ImageName("Severity")]
		[Description("The severity level of the event")]
		[Basic]
		public string Severity
		{
			get { return this.severity; }
			set { this.severity = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("Contains information about what system the data occurred in.")]
		[Basic]
		public string Sys
		{
			get { return this.sys; }
			set { this.sys = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("Contains more information about the sys field")]
		[Basic]
		public string Sub
		{
			get { return this.sub; }
			set { this.sub = value; }
		}

		[Normalised]
		[ImageName("Message")]
		[Description("Contains more information about the sub field")]
		[Basic]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		// Shown as Source, and its ToString text is the second part listed in the fallback User
		// summary.
		[ImageName("Computer")]
		[DisplayName("Source")]
		[Basic]
		[Description("The IP of the source computer")]
		public IPAddress SourceIP
		{
			get { return this.srcIP; }
			set { this.srcIP = value; }
		}

		[Normalised]
		[Description("Contains information about caller field.")]
		[Basic]
		public string Caller
		{
			get { return this.caller; }
			set { this.caller = value; }
		}

		[Normalised]
		[Description("Contains information about engine field.")]
		[Basic]
		public string Engine
		{
			get { return this.engine; }
			set { this.engine = value; }
		}

		[Normalised]
		[ImageName("Action")]
		[Description("Actions taken by the device.")]
		[Basic]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}
	}
}
