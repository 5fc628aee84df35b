/*
 * Extends MessageSchema for mail filter log entries: ID, firewall, priority, protocol, sender and
 * recipient addresses, source IP, score, log category, subject, status and class. The
 * FallbackSummary attribute on the class names a "User" value built from the bracketed paths
 * "[Sender]" and "[SourceAddress.ToString]", so those two properties must keep their names for the
 * attribute strings to match. Sender and Recipient both carry Normalised("Email") and
 * EmailAddress, while the setters themselves accept any string.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for the mail log type of Service Gateway 4.5.
	/// </summary>
	[Serializable, DisplayName("SGOS v4.5 Mail Filter"), FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[SourceAddress.ToString]" }, typeof(string), "User")]
	public class ServgateMailFilterSchema : MessageSchema
	{
		private string id = "";
		private string firewall = "";
		private int priority;
		private string protocol = "";
		private string sender = "";
		// recipient, subject and classType have no initializer, so their properties return null
		// until set; the other strings start empty.
		private string recipient;
		// Scores is a float defaulting to 0 and stored without rounding or range checks.
		private float scores;
		private System.Net.IPAddress sourceAddress = IPHelper.Blank;
		private int logCategory;
		private string subject;
		private string status = "";
		private string classType;

		public override object Clone()
		{
			return null;
		}

		[Normalised, ImageName("Id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		[Normalised, ImageName("Device")]
		public string Firewall
		{
			get { return firewall; }
			set { firewall = value; }
		}

		[ImageName("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		[Normalised, ImageName("Protocol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Normalised("Email"), EmailAddress, Basic, Description("The address that sent the email"), ImageName("Sender")]
		public string Sender
		{
			get { return sender; }
			set { sender = value; }
		}

		[Basic, DisplayName("Source"), ImageName("Computer")]
		public System.Net.IPAddress SourceAddress
		{
			get { return sourceAddress; }
			set { sourceAddress = value; }
		}

		[Normalised("Email"), EmailAddress, Basic, Description("The address that received the email"), ImageName("Recipient")]
		public string Recipient
		{
			get { return recipient; }
			set { recipient = value; }
		}

		[ImageName("Version")]
		public float Scores
		{
			get { return scores; }
			set { scores = value; }
		}

		[DisplayName("Log Category"), ImageName("Category")]
		public int LogCategory
		{
			get { return logCategory; }
			set { logCategory = value; }
		}

		[Basic, Normalised, Subject, ImageName("Subject")]
		public string Subject
		{
			get { return subject; }
			set { subject = value; }
		}

		[Basic, Normalised, DisplayName("Class")]
		public string ClassType
		{
			get { return classType; }
			set { classType = value; }
		}

		[Basic, Normalised, ImageName("Success")]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
	}
}
