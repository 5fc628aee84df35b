/*
 * Extends WebSchema with the client host, HTTP status code, method, version, filter action and a
 * list of categories for one web request; each property simply stores and returns its field.
 */
using System;

using SyviNia.Loader.Properties;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides the main logging schema for the SmartFilter product.
	/// </summary>
	[Serializable, DisplayName("SmartFilter")]
	public class SecureComputingSmartFilterSchema : WebSchema
	{
		private string clientHost = "";
		private int statusCode;
		/// <summary>
		/// httpMethod has no initializer, so HttpMethod returns null until set, whereas the other
		/// strings start empty.
		/// </summary>
		private string httpMethod;
		private string httpVersion = "";
		private string action = "";
		/// <summary>
		/// Categories starts as a one-element array holding an empty string, not an empty array, so
		/// its Length is 1 before any assignment; the setter keeps the caller's array reference, so
		/// later changes to that array show through.
		/// </summary>
		private string[] categories = new string[]{""};
		
		[Basic, Normalised, DisplayName("Client Host"), ImageName("Computer")]
		public string ClientHost
		{
			get { return clientHost; }
			set { clientHost = value; }
		}
		
		[Basic, DisplayName("Status Code"), ImageName("StatusCode")]
		public int StatusCode
		{
			get { return statusCode; }
			set { statusCode = value; }
		}
		
		[Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod")]
		public string HttpMethod
		{
			get { return httpMethod; }
			set { httpMethod = value; }
		}
		
		[Normalised, DisplayName("HTTP Version"), ImageName("Version")]
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}
		
		[Normalised, DisplayName("Action"), ImageName("Action")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		[Normalised, DisplayName("Categories"), ImageName("Category")]
		public string[] Categories
		{
			get { return categories; }
			set { categories = value; }
		}
	}
}
