/*
 * Holds the fields of one web filtering log record on top of WebSchema: group, source address,
 * matched categories, search text, file and MIME types, and malware details. Each value sits in a
 * private field with a non-null default and is read and written through a plain property with no
 * validation. The FallbackSummary attribute refers to the User and IPAddress properties by name.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region WebrootSchema
	/// <summary>
	/// Webroot Schema
	/// </summary>
	[Serializable,DisplayName("Webroot")]
	[FallbackSummary("User","Combination of Username and Source IP",new string[]{"[User]","[IPAddress.ToString]"},typeof(string),"User")]
	public class WebrootSchema : WebSchema
	{

		private string groupName ="" ;
		// Starts as IPHelper.Blank rather than null.
		private IPAddress ipAddress =  IPHelper.Blank;
		// Category starts as a one-element array holding an empty string rather than an empty
		// array, so reading Category[0] on a fresh instance gives "" instead of throwing. The
		// getter returns the stored array itself, so changing its elements changes this record.
		private string[] category = new string[]{""};
		private string searchEngineString = "";
		private string fileType = "";
		private string mimeType = "";
		private string malwareName = "";
		private string malwareType = "";
		private string malwareDirection = "";

		public WebrootSchema() : base()
		{}

		#region Methods
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		[ Basic, Normalised, DisplayName("Group Name"), ImageName("Management"), Description("The group that the hit is associated with.") ]
		public string GroupName
		{
			get{ return groupName ;}
			set{ groupName = value ;}
		}

		// The [IPAddress.ToString] text in FallbackSummary points at this property, not at the
		// System.Net type of the same name.
		[ Basic , DisplayName("Source"), ImageName("Computer"), Description("The source IP of the computer used.") ]
		public IPAddress IPAddress
		{
			get{ return ipAddress ;}
			set{ ipAddress = value ;}
		}

		[Basic, Normalised, DisplayName("Category"), ImageName("Category"), Description("The category matched to the hit data.")]
		public string[] Category
		{
			get{ return category;}
			set { category = value;}
		}

		[DisplayName("Search Engine String"), ImageName("Message"), Description("The string that was submitted to the search engine.")]
		public string SearchEngineString
		{
			get { return searchEngineString; }
			set { searchEngineString = value; }
		}

		[Normalised, DisplayName("File Type"), ImageName("File"), Description("The type of file transferred.")]
		public string FileType
		{
			get { return fileType; }
			set { fileType = value; }
		}

		[Normalised, DisplayName("Mime Type"), ImageName("MIMEObject"), Description("MIME-Type of the response. The default value is an empty string.")]
		public string MimeType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}

		[Basic, Normalised, DisplayName("Malware Name"), ImageName("IDP"), Description("The name of the detected malware.")]
		public string MalwareName
		{
			get { return malwareName; }
			set { malwareName = value; }
		}

		[Basic, Normalised, DisplayName("Malware Type"), ImageName("IDP"), Description("The type of malware that was found.")]
		public string MalwareType
		{
			get { return malwareType; }
			set { malwareType = value; }
		}

		[Basic, Normalised, DisplayName("Malware Direction"), ImageName("Direction"), Description("The data flow direction of the malware.")]
		public string MalwareDirection
		{
			get { return malwareDirection; }
			set { malwareDirection = value; }
		}
	}
	#endregion
}
