/*
 * Holds one Cyberoam anti-virus log record on top of CyberoamBaseSchema, with HTTP, FTP and mail
 * fields side by side in one flat class. Each property only reads or writes its own private field,
 * without conversion or checks, so a record can fill any mix of these fields and leave the rest at
 * their starting values. No property depends on another, and nothing in this class reads the
 * attributes.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Has the same FallbackSummary as the anti-spam schema. Of its paths, only FromEmailAddress is
	/// declared here.
	/// </summary>
	[Serializable, DisplayName( "Cyberoam UTM Anti-Virus" ), FallbackSummary( "User", "Combination of User, Sender, and Source IP", new string[] { "[Username]", "[FromEmailAddress]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User" )]
	public class CyberoamAntiVirusSchema : CyberoamBaseSchema
	{
		// The string fields start as "", so a field not set for this record reads back empty and
		// not null. Site starts as WebAddress.None instead.
		private string     avPolicyName = "";
		private string     virusName = "";
		private WebAddress site = WebAddress.None;
		private string     ftpDirection = "";
		private string     filename = "";
		private string     filePath = "";
		private string     ftpCommand = "";
		private string     dstDomain = "";
		private string     fromEmailAddress = "";
		private string     toEmailAddress = "";
		private string     emailSubject = "";
		private string     mailID = "";
		private string     virusStatus = "";
		private string     virusAction = "";
		private string     quarantine = "";
		private string     srcDomainName = "";
		private string     dstDomainName = "";

		// The field initializers have already run when base() executes, because C# runs a derived
		// class's initializers before the base constructor.
		public CyberoamAntiVirusSchema() : base()
		{
		}

		[ Basic, Normalised, DisplayName( "AV Policy Name" ), ImageName( "Policy" ), Description( "AV policy name which is applied to the traffic." ) ]
		public string AvPolicyName
		{
			get{ return this.avPolicyName; }
			set{ this.avPolicyName = value; }
		}

		[ Basic, Normalised, DisplayName( "Virus Name" ), ImageName( "Infection" ), Description( "The name of the virus that was detected" ) ]
		public string VirusName
		{
			get{ return this.virusName; }
			set{ this.virusName = value; }
		}

		// Site is the only property typed as WebAddress. It has no Normalised attribute and no
		// Description, unlike the string properties around it.
		[ Basic, ImageName( "Site" ) ]
		public WebAddress Site
		{
			get{ return this.site; }
			set{ this.site = value; }
		}

		[ Normalised, DisplayName( "FTP Direction" ), ImageName( "Direction" ), Description( "The direction the data flowed" ) ]
		public string FtpDirection
		{
			get{ return this.ftpDirection; }
			set{ this.ftpDirection = value; }
		}

		[ Basic, Normalised, ImageName( "Infection" ), Description( "Name of the file that contained the virus." ) ]
		public string Filename
		{
			get{ return this.filename; }
			set{ this.filename = value; }
		}

		[ Basic, Normalised, DisplayName( "File Path" ), ImageName( "Folder" ), Description( "The location of the file" ) ]
		public string FilePath
		{
			get{ return this.filePath; }
			set{ this.filePath = value; }
		}

		[ Normalised, DisplayName( "FTP Command" ), ImageName( "Action" ), Description( "The command given to the FTP" ) ]
		public string FtpCommand
		{
			get{ return this.ftpCommand; }
			set{ this.ftpCommand = value; }
		}

		// DstDomain and DstDomainName are separate fields with separate properties. Setting one
		// never changes the other.
		[ Normalised, DisplayName( "Destination Domain" ), ImageName( "Server" ), Description( "The destination domain name" ) ]
		public string DstDomain
		{
			get{ return this.dstDomain; }
			set{ this.dstDomain = value; }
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

		// Exposed as Subject but stored in emailSubject.
		[ Basic, Normalised, Subject, ImageName( "Subject" ), Description( "The subject line of the email" ) ]
		public string Subject
		{
			get{ return this.emailSubject; }
			set{ this.emailSubject = value; }
		}

		[ Normalised, DisplayName( "Email ID" ), ImageName( "Id" ), Description( "The Unique Identifier for the email" ) ]
		public string MailID
		{
			get{ return this.mailID; }
			set{ this.mailID = value; }
		}

		// Stored as free text. The setter does not compare the value against the states named in
		// the description, so any string is kept as given.
		[ Basic, Normalised, DisplayName( "Virus Status" ), ImageName( "Infection" ), Description( "Status of the virus, suspicious/infected/protected." ) ]
		public string VirusStatus
		{
			get{ return this.virusStatus; }
			set{ this.virusStatus = value; }
		}

		// Like VirusStatus, this takes any string. The dropped and quarantined wording in the
		// description is not checked.
		[ Basic, Normalised, DisplayName( "Virus Action" ), ImageName( "Action" ), Description( "Action of the virus, dropped/quarantined." ) ]
		public string VirusAction
		{
			get{ return this.virusAction; }
			set{ this.virusAction = value; }
		}

		[ Basic, Normalised, ImageName( "IDP" ), Description( "Path and filename to where the message is quarantined." ) ]
		public string Quarantine
		{
			get{ return this.quarantine; }
			set{ this.quarantine = value; }
		}

		[ Normalised, DisplayName( "Sender Domain Name" ), ImageName( "Server" ), Description( "The name of the senders domain" ) ]
		public string SrcDomainName
		{
			get{ return this.srcDomainName; }
			set{ this.srcDomainName = value; }
		}

		[ Normalised, DisplayName( "Recipient Domain Name" ), ImageName( "Server" ), Description( "The name of the recipients domain" ) ]
		public string DstDomainName
		{
			get{ return this.dstDomainName; }
			set{ this.dstDomainName = value; }
		}
	}
}
