/*
 * Holds one Cyberoam content-filter log record on top of CyberoamBaseSchema. Each property reads
 * or writes one private field without conversion or checks. All fields except Site are strings, so
 * values keep the exact text they were given. Unlike the anti-spam and anti-virus schemas, this
 * class has no FallbackSummary.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable, DisplayName( "Cyberoam UTM Content Filter" )]
	public class CyberoamContentFilterSchema : CyberoamBaseSchema
	{
		/// <summary>
		/// String fields start as "", so an unset property reads back empty and not null. Site
		/// starts as WebAddress.None.
		/// </summary>
		private string     userGP = "";
		private string     iap = "";
		private string     iapPolicyName = "";
		private string     application = "";
		private string     category = "";
		private string     filename = "";
		private string     contentType = "";
		private string     httpReponseCode = "";
		private WebAddress site = WebAddress.None;

		public CyberoamContentFilterSchema() : base()
		{
		}

		[ Basic, Normalised, DisplayName( "User Group" ), ImageName( "Id" ), Description( "Group ID of user." ) ]
		public string UserGP
		{
			get{ return this.userGP; }
			set{ this.userGP = value; }
		}

		/// <summary>
		/// IAP and IapPolicyName are stored separately. Setting the ID does not fill in the name,
		/// and setting the name does not fill in the ID.
		/// </summary>
		[ Normalised, DisplayName( "Internet Access Policy" ), ImageName( "Policy" ), Description( "Internet Access Policy ID applied on the traffic." ) ]
		public string IAP
		{
			get{ return this.iap; }
			set{ this.iap = value; }
		}

		[ Basic, Normalised, DisplayName( "IAP Policy Name" ), ImageName( "Policy" ), Description( "Internet Access Policy Name applied on the traffic." ) ]
		public string IapPolicyName
		{
			get{ return this.iapPolicyName; }
			set{ this.iapPolicyName = value; }
		}

		[ Normalised, DisplayName( "Application Name" ), ImageName( "Application" ), Description( "Name of the application accessed." ) ]
		public string Application
		{
			get{ return this.application; }
			set{ this.application = value; }
		}

		[ Basic, Normalised, ImageName( "Category" ), Description( "Name of the category under which the website/file/application falls." ) ]
		public string Category
		{
			get{ return this.category; }
			set{ this.category = value; }
		}

		[ Basic, Normalised, ImageName( "File" ), Description( "The name of the file being accessed" ) ]
		public string Filename
		{
			get{ return this.filename; }
			set{ this.filename = value; }
		}

		[ Normalised, DisplayName( "Content Type" ), ImageName( "MIMEObject" ), Description( "HTTP header designated content type." ) ]
		public string ContentType
		{
			get{ return this.contentType; }
			set{ this.contentType = value; }
		}

		/// <summary>
		/// The status code is kept as a string in the field httpReponseCode. It is not parsed or
		/// checked against a range, so a value such as "404" or a non-numeric one is kept exactly
		/// as assigned.
		/// </summary>
		[ Basic, Normalised, DisplayName( "Status Code" ), ImageName( "StatusCode" ), Description( "The status code that the server sends back to the client." ) ]
		public string HttpResponseCode
		{
			get{ return this.httpReponseCode; }
			set{ this.httpReponseCode = value; }
		}

		/// <summary>
		/// Typed as WebAddress, and marked only Basic and ImageName, with no Normalised or
		/// Description.
		/// </summary>
		[ Basic, ImageName( "Site" ) ]
		public WebAddress Site
		{
			get{ return this.site; }
			set{ this.site = value; }
		}
	}
}
