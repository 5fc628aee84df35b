/*
 * Extends MessageSchema for virus scan log entries of mail traffic: sender, recipient and source
 * IP, the file and attachment names, the disallowed object and virus found, with status, subject,
 * protocol, priority and log category. As in the mail filter schema, FallbackSummary builds a
 * "User" value from "[Sender]" and "[SourceAddress.ToString]", so renaming either property leaves
 * those bracketed paths unmatched. FileName and Attachment both carry Filename, and Sender and
 * Recipient both carry EmailAddress with Normalised("Email"), while no setter checks its input.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for the virus log type of Service Gateway 4.5.
	/// </summary>
	[Serializable, DisplayName("SGOS v4.5 Virus Scanner"), FallbackSummary("User", "Combination of Sender and Source IP", new string[] { "[Sender]", "[SourceAddress.ToString]" }, typeof(string), "User")]
	public class ServgateVirusSchema : MessageSchema
	{
		private string id = "";
		private string firewall = "";
		private int priority;
		private string protocol = "";
		private string sender = "";
		// recipient is the only string here without an initializer, so Recipient reads null until
		// set while every other string starts empty.
		private string recipient;
		private System.Net.IPAddress sourceAddress = IPHelper.Blank;
		private string fileName = "";
		private int logCategory;
		private string disallowedObject = "";
		private string status = "";
		private string subject = "";
		private string attachment = "";
		private string virusName = "";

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

		[DisplayName("Log Category"), ImageName("Category")]
		public int LogCategory
		{
			get { return logCategory; }
			set { logCategory = value; }
		}

		// FileName and Attachment are separate strings, both initialized empty and both tagged
		// Filename, so each can be set without affecting the other.
		[Basic, Normalised, DisplayName("File Name"), Filename, ImageName("File")]
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		[Normalised, DisplayName("Disallowed Object Found"), ImageName("IDP")]
		public string DisallowedObject
		{
			get { return disallowedObject; }
			set { disallowedObject = value; }
		}

		[Basic, Normalised, ImageName("Success")]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		// Subject gets both the Subject marker attribute and an explicit DisplayName, and its
		// field starts empty, unlike the mail filter schema's subject.
		[Basic, Normalised, DisplayName("Subject"), ImageName("Subject"), Subject]
		public string Subject
		{
			get { return subject; }
			set { subject = value; }
		}

		[Basic, Normalised, DisplayName("Attachment Name"), Filename, ImageName("File")]
		public string Attachment
		{
			get { return attachment; }
			set { attachment = value; }
		}

		[Basic, Normalised, DisplayName("Virus Found"), ImageName("Infection")]
		public string VirusName
		{
			get { return virusName; }
			set { virusName = value; }
		}
	}
}
