/*
 * Holds one email log record's fields on top of EmailSchema: each value lives in a private field
 * with a non-null starting value and is exposed through a plain get/set property that does no
 * checking or conversion. The attributes on the class and on each property carry display names,
 * image names and flags that other code reads. The FallbackSummary strings refer to the Sender and
 * ClientAddr properties by name, so renaming either property means editing those strings as well.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region UntangleEmail
	/// <summary>
	/// Untangle Email Schema
	/// </summary>
	[Serializable,DisplayName("Untangle Email")]
	[FallbackSummary("User","A combination of Sender and Source IP)",new string[]{"[Sender]","[ClientAddr.ToString]"},typeof(string),"User")]
	public class UntangleEmailSchema : EmailSchema
	{
		// Numeric and text fields start at zero or an empty string, so a property that is never
		// set reads as 0 or "" rather than null.
		private long sessionID = 0 ;
		private string vendorName = "";
		private int score = 0;
		private string partitionTablePostfix = "";
		private string tag = "";
		private string code = "";
		private string smtpMessageEvent = "";
		// Both addresses start as IPHelper.Blank; any IPAddress, including null, can later be
		// assigned because the setters do not check the value.
		private IPAddress clientAddr = IPHelper.Blank ;
		private IPAddress serverAddr = IPHelper.Blank ;

		public UntangleEmailSchema() : base()
		{}

		#region Methods
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		[ Message, DisplayName("Session ID"), ImageName("Id")
		, Description("The unique identifier of the session") ]
		public long SessionID
		{
			get{ return sessionID ;}
			set{ sessionID = value ;}
		}

		[Ignore, Normalised, DisplayName("Vendor Name")]
		public string VendorName
		{
			get{ return vendorName ;}
			set{ vendorName = value ;}
		}


		[ Basic, ImageName("Version")]
		public int Score
		{
			get{ return score ;}
			set{ score = value ;}
		}

		[ Normalised, Ignore, ImageName("Id"), DisplayName("Partition Table Postfix")]
		public string PartitionTablePostfix
		{
			get{ return partitionTablePostfix ;}
			set{ partitionTablePostfix = value ;}
		}

		[Ignore, Normalised]
		public string Tag
		{
			get{ return tag ;}
			set{ tag = value ;}
		}

		[Ignore, Normalised, DisplayName("Class")]
		public string Code
		{
			get{ return code ;}
			set{ code = value ;}
		}

		[ Ignore, Message, ImageName("Event"), DisplayName("SMTP Message Event")]
		public string SmtpMessageEvent
		{
			get{ return smtpMessageEvent ;}
			set{ smtpMessageEvent = value ;}
		}

		[ Basic, DisplayName("Source"), ImageName("Computer")
		, Description("This is the IP address of the client (remote host) which made the request to the server.") ]
		public IPAddress ClientAddr
		{
			get{ return clientAddr ;}
			set{ clientAddr = value ;}
		}

		[ Basic, DisplayName("Server"), ImageName("Server")
		, Description("The IP of the server computer") ]
		public IPAddress ServerAddr
		{
			get{ return serverAddr ;}
			set{ serverAddr = value ;}
		}
	}
	#endregion
}
