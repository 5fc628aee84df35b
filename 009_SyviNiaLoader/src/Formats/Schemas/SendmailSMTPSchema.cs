/*
 * Adds virus, infected-file, mail-server and attachment fields to the email schema for mail
 * passing through Sendmail SMTP. The three multi-valued fields are string arrays, stored and
 * returned by reference. A caller that changes the elements of an array it has read therefore
 * changes the record too.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema containing fields from emails that pass through Sendmail SMTP.
	/// </summary>
    [Serializable]
    [DisplayName("Sendmail SMTP")]
    public class SendmailSMTPSchema : EmailSchema
	{
		/// <summary>
		/// virus starts as null, while infectedFiles and attachments start as a one-element array
		/// holding an empty string, so a fresh record gives null for Virus but an array of length 1
		/// for the other two.
		/// </summary>
		private string[] virus = null;
		private string[] infectedFiles = new string[] { "" };
		/// <summary>
		/// Server starts as WebAddress.None and ServerIP as IPHelper.Blank; both are set
		/// separately, so nothing here keeps the name and address in step.
		/// </summary>
		private WebAddress server = WebAddress.None;
		private IPAddress serverIP = IPHelper.Blank;
		private string[] attachments = new string[] { "" };

		public SendmailSMTPSchema()
		{
			
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#region "Properties"

		[Normalised]
		[DisplayName("Virus Name")]
        [ImageName("Infection")]
        [Description("Name of the virus that was found when the email was scanned.")]
        public string[] Virus
		{
			get
			{
				return this.virus;
			}
			set
			{
				this.virus = value;
			}
		}

		[Normalised]
		[DisplayName("Infected Files")]
        [ImageName("Infection")]
        [Description("Name of the infected file.")]
        public string[] InfectedFiles
		{
			get
			{
				return this.infectedFiles;
			}
			set
			{
				this.infectedFiles = value;
			}
		}

		[ImageName("Server")]
		[Description("The resolved site name of the mail server")]
		public WebAddress Server
		{
			get
			{
				return this.server;
			}
			set
			{
				this.server = value;
			}
		}

		[DisplayName("Server IP")]
		[ImageName("Server")]
		[Description("IP address of the server.")]
		public IPAddress ServerIP
		{
			get
			{
				return this.serverIP;
			}
			set
			{
				this.serverIP = value;
			}
		}

		[Normalised]
		[ImageName("File")]
		[Description("Files that were attached to the email.")]
		public string[] Attachments
		{
			get
			{
				return this.attachments;
			}
			set
			{
                this.attachments = value;
			}
		}
		#endregion
  	}
}
