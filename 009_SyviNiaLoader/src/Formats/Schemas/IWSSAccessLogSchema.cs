/*
 * Holds one IWSS access log record as a WebSchema subclass whose attributes describe each field
 * for display. It adds a method, server name, content type, operation, client and server addresses
 * and two integer category codes to the inherited DateTime, User, Site and Size. Clone builds a
 * new instance and lets the inherited Clone overload fill its base part. It then copies every
 * field declared here. FillEmpty resets inherited and local values alike, so a field added to this
 * class has to be added to both methods.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Class representing a single Access Log record in a TrendMicro IWSS System.
	/// </summary>
	[Serializable]
	[DisplayName("IWSS Access Log")]
    [FallbackSummary("User", "A combination of Username and Source IP)", new string[] { "[User]", "[ClientIP.ToString]" }, typeof(string), "User")]
	public class IWSSAccessLogSchema: WebSchema, ICloneable
	{
		// String fields start empty rather than null, so a newly built record can be read without
		// null checks on these members.
		private int						category = 0;
		private int						categoryType = 0;
		private string					method = "";
		private string					server = "";
		// Both addresses start as IPHelper.Blank, but FillEmpty writes IPAddress.Any instead of
		// this value.
		private IPAddress				clientIP = IPHelper.Blank;
		private IPAddress				serverIP = IPHelper.Blank;
		private string					contentType = "";
		private string					operation = "";
		
		public IWSSAccessLogSchema()
		{
		}

		public override object Clone()
		{
			IWSSAccessLogSchema		clone = new IWSSAccessLogSchema();

			// The inherited overload runs first to fill the base-class part of the new instance,
			// and then the eight local properties are copied. The IPAddress values are copied by
			// reference, so the clone shares those address objects with the original.
			Clone(clone);
			clone.Method = Method;
			clone.Server = Server;
			clone.ClientIP = ClientIP;
			clone.ServerIP = ServerIP;
			clone.ContentType = ContentType;
			clone.Operation = Operation;
			clone.Category = Category;
			clone.CategoryType = CategoryType;

            return clone;
		}

		public void FillEmpty()
		{
			// Resets inherited and local properties together. Site is not cleared but gets a
			// placeholder parsed from the fixed text "invalid:".
			DateTime = DateTime.MinValue;
			User = "";
			Site = WebAddress.Parse("invalid:");
			Size = 0;
			Method = "";
			Server = "";
			ClientIP = IPAddress.Any;
			ServerIP = IPAddress.Any;
			ContentType = "";
			Operation = "";
			Category = 0;
			CategoryType = 0;		
		}

		[Normalised]
		[DisplayName("Method")]
		[Description("The method used by the client")]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}
		
		[Normalised]
		[DisplayName("Server")]
        	[ImageName("Server")]
			[Description("The name of the server")]
		public string Server
		{
			get { return server; }
			set { server = value; }
		}
		
		[DisplayName("Client Address")]
			[ImageName("Computer")]
			[Description("The IP address of the client making the request")]
		public IPAddress  ClientIP
		{
			get { return clientIP; }
			set { clientIP = value; }
		}
		
		[DisplayName("Server Address")]
			[ImageName("Server")]
			[Description("The IP address of the server servicing the request")]
		public IPAddress  ServerIP
		{
			get { return serverIP; }
			set { serverIP = value; }
		}

		[Normalised]
		[DisplayName("Content Type")]
			[Description("The type of content that the request was asking for")]
		public string ContentType
		{
			get { return contentType; }
			set { contentType = value; }
		}

		[Normalised]
		[DisplayName("Operation")]
			[Description("The type of operation requested on the data")]
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}

		// Category and CategoryType are plain integers in this schema, unlike the string Category
		// of the URL blocking schema, and nothing here maps them to names.
		[DisplayName("Category")]
			[Description("The number representing the category of which the record represents.")]
		public int Category
		{
			get { return category; }
			set { category = value; }
		}

		[DisplayName("Category Type")]
			[Description("The number representing the category type of which the record represents.")]
		public int CategoryType
		{
			get { return categoryType; }
			set { categoryType = value; }
		}
	}
}
