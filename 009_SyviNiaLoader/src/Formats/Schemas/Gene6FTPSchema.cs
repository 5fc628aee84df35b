using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Summary description for Gene6FTPSchema.
	/// </summary>
	[Serializable]
	[DisplayName("Gene6 FTP Server Format")]
	public class Gene6FTPSchema : WebSchema
	{
		/// <summary>
		/// Byte counts are long, so a total summed over many lines does not wrap at the int limit.
		/// </summary>
		long scBytes = 0;
		long csBytes = 0;
		/// <summary>
		/// The address and the port are kept together in one IPEndPoint; the default is
		/// IPHelper.Blank with port 0, never null.
		/// </summary>
		IPEndPoint ipAddress = new IPEndPoint(IPHelper.Blank, 0);
		string csMethod = "";
		string status = "";
		/// <summary>
		/// TimeSpan.Zero is the default, so a line with no time leaves the Summable total
		/// unchanged.
		/// </summary>
		TimeSpan timeTaken = TimeSpan.Zero;



		/// <summary>
		/// Initialises a new instance of the <see cref="Gene6FTPSchema"/> class.
		/// </summary>
		public Gene6FTPSchema()
		{
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>This method is not used</returns>
		public override object Clone()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		/// <summary>
		/// IP address of the requesting client.
		/// </summary>
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The source IP of the computer used.")]
		public IPEndPoint SourceIPPort 
		{
			get
			{
				return ipAddress;
			}
			set
			{
				ipAddress = value;
			}
		}


		/// <summary>
		/// ==cs-method
		/// This field is optional.
		/// The request method that the client issued.
		/// </summary>
		[Normalised]
		[DisplayName("CS Method")]
		[ImageName("Category")]
		public string CsMethod
		{
			get
			{
				return csMethod;
			}
			set
			{
				csMethod = value;
			}
		}


		/// <summary>
		/// Status: The status indicating the success or failure of the HTTP request. 
		/// </summary>
		[DisplayName("Status")]
		public string ScStatus 
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}

		/// <summary>
		/// SC-Bytes: The size of the response sent from the server to the client (in bytes).
		/// </summary>
		[ByteSize]
		[Summable]
		[DisplayName("SC Bytes")]
		public long ScBytes
		{
			get
			{
				return scBytes;
			}
			set
			{
				scBytes = value;
			}
		}

		/// <summary>
		/// CS-Bytes: The size of the response sent from the client to the server (in bytes).
		/// </summary>
		[ByteSize]
		[Summable]
		[DisplayName("CS Bytes")]
		public long CsBytes
		{
			get
			{
				return csBytes;
			}
			set
			{
				csBytes = value;
			}
		}

		/// <summary>
		/// Time-Taken: The amount of time that it takes for the server to process the client's request (in milliseconds).
		/// </summary>
		[Summable]
		[DisplayName("Time Taken")]
		public TimeSpan TimeTaken
		{
			get
			{
				return timeTaken;
			}
			set
			{
				timeTaken = value;
			}
		}

	}
}
