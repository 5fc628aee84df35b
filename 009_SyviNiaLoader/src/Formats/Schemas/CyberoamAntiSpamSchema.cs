/*
 * Holds one Cyberoam anti-spam log record as string properties added on top of CyberoamBaseSchema.
 * Each property only reads or writes its private field, with no parsing, trimming or checking, so
 * the code that fills the record decides what it contains. Nothing in this class reads the
 * attributes, and no property depends on another, so properties can be set in any order.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Of the three bracketed paths in FallbackSummary, only FromEmailAddress is declared in this
	/// class; Username and SourceIPPort are not.
	/// </summary>
	[Serializable, DisplayName( "Cyberoam UTM Anti-Spam" ), FallbackSummary( "User", "Combination of User, Sender, and Source IP", new string[] { "[Username]", "[FromEmailAddress]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User" )]
	public class CyberoamAntiSpamSchema : CyberoamBaseSchema
	{
		// Every field starts as an empty string, so a property that is never set reads back as ""
		// and not null. The setters do no checks, so assigning null does store null.
		private string spamPolicyName = "";
		private string fromEmailAddress = "";
		private string toEmailAddress = "";
		private string emailSubject = "";
		private string mailID = "";
		private string spamAction = "";
		private string reason = "";
		private string quarantine = "";
		private string srcDomainName = "";
		private string dstDomainName = "";
		private string changedToEmailAddress = "";
		private string subjectPrefix = "";

		// By the time base() runs, the field initializers above have already run, because C# runs
		// a derived class's initializers before the base constructor.
		public CyberoamAntiSpamSchema() : base()
		{
		}

		[ Basic, Normalised, DisplayName( "Spam Policy Name" ), ImageName( "Policy" ), Description( "The policy used" ) ]
		public string SpamPolicyName
		{
			get{ return this.spamPolicyName; }
			set{ this.spamPolicyName = value; }
		}

		[ Basic, Normalised, EmailAddress, DisplayName( "Sender" ), ImageName( "Sender" ), Description( "Sender email address." ) ]
		public string FromEmailAddress
		{
			get{ return this.fromEmailAddress; }
			set{ this.fromEmailAddress = value; }
		}

		[ Basic, Normalised, EmailAddress, DisplayName( "Recipient" ), ImageName( "Recipient" ), Description( "Recipient email address." ) ]
		public string ToEmailAddress
		{
			get{ return this.toEmailAddress; }
			set{ this.toEmailAddress = value; }
		}

		// Exposed as Subject but stored in emailSubject. Unlike its neighbours it has the Subject
		// attribute and no DisplayName.
		[ Basic, Normalised, Subject, ImageName( "Subject" ), Description( "The subject line of the email" ) ]
		public string Subject
		{
			get{ return this.emailSubject; }
			set{ this.emailSubject = value; }
		}

		[ Normalised, DisplayName( "Email ID" ), ImageName( "Id" ), Description( "Unique identifier of the email" ) ]
		public string MailID
		{
			get{ return this.mailID; }
			set{ this.mailID = value; }
		}

		[ Basic, Normalised, DisplayName( "Spam Action" ), ImageName( "Action" ), Description( "Action performed on the message." ) ]
		public string SpamAction
		{
			get{ return this.spamAction; }
			set{ this.spamAction = value; }
		}

		[ Basic, Normalised, ImageName( "Message" ), Description( "Reason why the email was detected as spam." ) ]
		public string Reason
		{
			get{ return this.reason; }
			set{ this.reason = value; }
		}

		[ Basic, Normalised, ImageName( "IDP" ), Description( "Path and filename to where the message is quarantined." ) ]
		public string Quarantine
		{
			get{ return this.quarantine; }
			set{ this.quarantine = value; }
		}

		[ Normalised, DisplayName( "Sender Domain Name" ), ImageName( "Server" ), Description( "Name of the senders domain" ) ]
		public string SrcDomainName
		{
			get{ return this.srcDomainName; }
			set{ this.srcDomainName = value; }
		}

		[ Normalised, DisplayName( "Recipient Domain Name" ), ImageName( "Server" ), Description( "Name of the recipients domain" ) ]
		public string DstDomainName
		{
			get{ return this.dstDomainName; }
			set{ this.dstDomainName = value; }
		}

		[ Normalised, DisplayName( "Changed Recipient Email Address" ), ImageName( "Recipient" ), Description( "A list of all recipient email addresses that changed" ) ]
		public string ChangedToEmailAddress
		{
			get{ return this.changedToEmailAddress; }
			set{ this.changedToEmailAddress = value; }
		}

		// Stored apart from Subject. Setting either one leaves the other unchanged, and nothing
		// here joins the prefix to the subject line.
		[ Normalised, DisplayName( "Subject Prefix" ), ImageName( "Subject" ), Description( "Extra subjuect line information" ) ]
		public string SubjectPrefix
		{
			get{ return this.subjectPrefix; }
			set{ this.subjectPrefix = value; }
		}
	}
}
