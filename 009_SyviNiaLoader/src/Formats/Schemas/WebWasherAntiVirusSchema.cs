using System;
using System.Xml.Serialization;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Antivirus records borrow the web schema fields; when a summary needs a user, the user name
	/// and the source IP text are joined into one string.
	/// </summary>
	[Serializable, DisplayName("WebWasher AntiVirus")]
	[FallbackSummary("User", "A combination of Username and Source IP)", new string[] {"[User]", "[SourceIP.ToString]"}, typeof(string), "User")]
	public class WebWasherAntiVirusSchema : WebSchema
	{
		public WebWasherAntiVirusSchema()
		{

		}

		// The base web fields are copied by Clone(result) first; any field added to this class
		// must also be copied here.
		public override object Clone()
		{
			WebWasherAntiVirusSchema result	= new WebWasherAntiVirusSchema();

			this.Clone( result );

			result.virusName		= this.virusName;
			result.fileName			= this.fileName;
			result.id				= this.id;
			result.mediaType		= this.mediaType;
			result.infectedStatus	= this.infectedStatus;
			result.srcIP			= this.srcIP;

			return result;
		}

		string virusName		= "";
		/// <summary>
		///		Gets or sets the name of the detected virus
		/// </summary>
		[Basic, Normalised, DisplayName("Virus Name"), ImageName("Infection"), Description("The name of the virus that was detected.")]
		public string VirusName
		{
			get { return this.virusName; }
			set { this.virusName = value; }
		}

		string fileName			= "";
		/// <summary>
		///		Gets or sets the name of the infected file
		/// </summary>
		[Basic, Normalised, DisplayName("File Name"), ImageName("File"), Description("The name of the file where the virus was found.")]
		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		string id				= "";
		/// <summary>
		///		Gets or sets unique ID
		/// </summary>
		[Message(), DisplayName("ID"), ImageName("Id"), Description("The ID associated with the hit data.")]
		public string ID
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		string mediaType		= "";
		/// <summary>
		///		Gets or sets media type
		/// </summary>
		[Normalised, DisplayName("Media Type"), ImageName("MIMEObject"), Description("The type of file the filename is.")]
		public string MediaType
		{
			get { return this.mediaType; }
			set { this.mediaType = value; }
		}

		string infectedStatus	= "";
		/// <summary>
		///		Gets or sets infected status
		/// </summary>
		[Basic, Normalised, DisplayName("Infected Status"), ImageName("IDP"), Description("The status of the infected file.")]
		public string InfectedStatus
		{
			get { return this.infectedStatus; }
			set { this.infectedStatus = value; }
		}

		// Starts as IPHelper.Blank so the address is never null; the fallback summary calls
		// ToString on it.
		IPAddress srcIP			= IPHelper.Blank;
		/// <summary>
		///		Gets or sets source IP
		/// </summary>
		[Basic, DisplayName("Source"), ImageName("Computer"), Description("The IP of the source computer.")]
		public IPAddress SourceIP
		{
			get { return this.srcIP; }
			set { this.srcIP = value; }
		}
	}
}
