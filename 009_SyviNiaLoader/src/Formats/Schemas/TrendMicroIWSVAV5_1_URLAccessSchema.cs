/*
 * Holds the fields of one URL access log entry on top of WebSchema, and the whole class carries
 * the Obsolete attribute. Each property is a plain getter and setter over a private field, and its
 * attributes give the loader a display name, icon, description and handling tags. Strings default
 * to empty and both addresses default to IPHelper.Blank, so unset values are not null. Compared
 * with TrendMicroIWSVASchema, it keeps a Path field and a single Category string rather than a
 * Categories array.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <remarks>
	/// Description: Schema for the Trend Micro IWSVA V5.1 HTTP Access
	/// </remarks>
	[Serializable]
	[DisplayName("Trend Micro IWSVA URL Access")]
	[FallbackSummary(
		 "User",
		 "Combination of User and Source IP",
		 new string[] { "[User]", "[ClientIP.ToString]" },
		 typeof(String),
		 "User")]
	[Obsolete]
	public class TrendMicroIWSVAV5_1_URLAccessSchema : WebSchema
	{
		string protocol = "";
		string filename = "";
		string uID = "";
		string category = "";
		string mimeContent = "";
		string server = "";
		// The IPHelper.Blank default means the [ClientIP.ToString] part of the fallback summary
		// always has an address object to format.
		IPAddress clientIP = IPHelper.Blank;
		IPAddress serverIP = IPHelper.Blank;
		string domain = "";
		// Holds the directory path reported for the file, kept apart from Filename, which holds
		// only the name.
		string path = "";
		string operation = "";
		string categoryType = "";

		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return protocol; }
			set{ protocol = value; }
		}

		[Normalised]
		[DisplayName("File Name")]
		[ImageName("File")]
		[Description("The name of the file transferred.")]
		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		[Message][DisplayName("UID")]
		[ImageName("Id")]
		[Description("The unique identifer for the hit.")]
		public string UID
		{
			get{ return uID; }
			set{ uID = value; }
		}

		// A single string marked Basic; its description speaks of several matched categories, so
		// any of them have to share this one value.
		[Basic]
		[Normalised]
		[DisplayName("Category")]
		[ImageName("Category")]
		[Description("The Categories that the hit matched to")]
		public string Category
		{
			get{ return category; }
			set{ category = value; }
		}

		[Normalised]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string MimeContent
		{
			get { return mimeContent;}
			set { mimeContent = value;}
		}

		[Normalised]
		[DisplayName("Server")]
		[ImageName("Server")]
		[Description("The resolved name of the server computer.")]
		public string Server
		{
			get { return server; }
			set{ server = value; }
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) " +
			"which made the request to the server.")]
		public IPAddress ClientIP
		{
			get{ return clientIP; }
			set  { clientIP = value; }
		}

		[DisplayName("Server IP")]
		[ImageName("Server")]
		[Description("The IP of the server.")]
		public IPAddress ServerIP
		{
			get { return serverIP; }
			set { serverIP = value; }
		}

		[Normalised]
		[DisplayName("Domain")]
		[ImageName("Network")]
		[Description("The domain the source computer belongs to.")]
		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		[Normalised]
		[DisplayName("Path")]
		[ImageName("Folder")]
		[Description("The reported directory path of the file.")]
		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		[Basic][Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}

		// Marked Basic here, while the same field in TrendMicroIWSVASchema is only Normalised.
		[Basic][Normalised]
		[DisplayName("Category Type")]
		[ImageName("Category")]
		[Description("The category type that the hit matched to")]
		public string CategoryType
		{
			get{ return categoryType; }
			set{ categoryType = value; }
		}

		public override object Clone()
		{			
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
