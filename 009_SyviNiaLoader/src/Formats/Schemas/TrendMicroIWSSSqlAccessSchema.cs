/*
 * Holds one record of the IWSS SQL access log on top of the inherited WebSchema fields. It adds
 * the protocol, MIME type, server name, client and server addresses, path, filename, operation and
 * user id. The class-level FallbackSummary names the User and ClientIp properties in its template
 * strings, so those member names are tied to it. Each property is a plain get/set over its field
 * with no checks or conversion.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Class representing a single record from an IWSS SQL Access log.
    /// </summary>
    [Serializable]
    [DisplayName("IWSS SQL Access Log")]
    [FallbackSummary("User", "A combination of Username and Source IP)", new string[] { "[User]", "[ClientIp.ToString]" }, typeof(string), "User")]
	public class TrendMicroIWSSSqlAccessSchema: WebSchema
	{
		// Every string except filename starts empty. filename has no initialiser, so Filename
		// returns null until a value is assigned.
		private string			protocol = "";
		private string			mimeContent = "";
		private string			serverName = "";
		// Both addresses start as IPHelper.Blank, the same starting value the IWSS access-log
		// schema uses.
		private IPAddress		clientIp = IPHelper.Blank;
		private IPAddress		serverIp = IPHelper.Blank;
		private string			path = "";
		private string			filename;
		private string			operation = "";		
		private string			userId = "";
		
		public TrendMicroIWSSSqlAccessSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Normalised]
		[ImageName("Protocol")]
			[Description("The application protocol used for the connection.")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Normalised]
		[DisplayName("Mime Type")]
			[ImageName("MIMEObject")]
			[Description("The MIME type for the current object.")]
		public string MimeContent
		{
			get { return mimeContent; }
			set { mimeContent = value; }
		}

		[Normalised]
		[DisplayName("Server Name")]
			[ImageName("Server")]
		public string ServerName
		{
			get { return serverName; }
			set { serverName = value; }
		}
		
		// ClientIp is the only member of this class marked Basic, and it is shown under the
		// display name Source.
		[Basic]
		[DisplayName("Source")]
        [ImageName("Computer")]
		[Description("The IP address of the requesting client.")]
		public IPAddress ClientIp
		{
			get { return clientIp; }
			set { clientIp = value; }
		}

		[DisplayName("Server IP")]
			[ImageName("Server")]
			[Description("IP address of the server machine the request is being sent to.")]
		public IPAddress ServerIp
		{
			get { return serverIp; }
			set { serverIp = value; }
		}
		
		[Normalised]
		[ImageName("FolderPath")]
		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		[Normalised]
		[ImageName("File")]
		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		// The property named Operation carries the display name HTTP Method.
		[Normalised]
		[DisplayName("HTTP Method")]
        [ImageName("HTTPMethod")]
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}

		[Normalised]
		[DisplayName("User ID")]
			[ImageName("Id")]
		public string UserId
		{
			get { return userId; }
			set { userId = value; }
		}
    }
}
