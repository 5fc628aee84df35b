/*
 * Holds web filter log entries, deriving from BaseSchema rather than MessageSchema as the other
 * gateway schemas here do. It records ID, firewall, priority, protocol, source IP, destination,
 * site and page categories with their levels, the category action, an argument string, a log
 * category and a numeric subcategory. Each property is a plain field-backed getter and setter, and
 * runtime serialization covers the private fields because the class is Serializable.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for the web log type of Service Gateway 4.5.
	/// </summary>
	[Serializable, DisplayName("SGOS v4.5 Web Filter")]
	public class ServgateWebFilterSchema : BaseSchema
	{
		private string id = "";
		private string firewall = "";
		private int priority;
		private string protocol = "";
		/// <summary>
		/// Source is an IPAddress starting at IPHelper.Blank, while Destination is a string
		/// starting empty, so the two sides of a request are typed differently.
		/// </summary>
		private System.Net.IPAddress source = IPHelper.Blank;
		private string destination = "";
		private string siteCategory = "";
		private string pageCategory = "";
		/// <summary>
		/// Category levels are strings rather than numbers, so they are stored exactly as given
		/// with no numeric parsing.
		/// </summary>
		private string siteCategoryLevel = "";
		private string pageCategoryLevel = "";
		/// <summary>
		/// LogCategory and Subcategory are ints defaulting to 0; LogCategory has a DisplayName but
		/// no image name, and Subcategory the reverse.
		/// </summary>
		private int logCategory;
		private string categoryAction = "";
		private string argument = "";
		private int subcategory;

		public override object Clone()
		{
			return null;
		}

		[Normalised, ImageName("Id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		[Normalised, ImageName("Device")]
		public string Firewall
		{
			get { return firewall; }
			set { firewall = value; }
		}

		[ImageName("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		[Normalised, ImageName("Procotol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Basic, ImageName("Computer")]
		public System.Net.IPAddress Source
		{
			get { return source; }
			set { source = value; }
		}

		[Basic, Normalised, ImageName("Computer")]
		public string Destination
		{
			get { return destination; }
			set { destination = value; }
		}

		[DisplayName("Site Category"), Normalised, ImageName("Category")]
		public string SiteCategory
		{
			get { return siteCategory; }
			set { siteCategory = value; }
		}

		[DisplayName("Page Category"), ImageName("Category"), Normalised]
		public string PageCategory
		{
			get { return pageCategory; }
			set { pageCategory = value; }
		}

		[DisplayName("Site Category Level"), Normalised, ImageName("Version")]
		public string SiteCategoryLevel
		{
			get { return siteCategoryLevel; }
			set { siteCategoryLevel = value; }
		}

		[DisplayName("Page Category Level"), Normalised, ImageName("Version")]
		public string PageCategoryLevel
		{
			get { return pageCategoryLevel; }
			set { pageCategoryLevel = value; }
		}

		/// <summary>
		/// CategoryAction is the only category-related property marked Basic.
		/// </summary>
		[Basic, DisplayName("Category Action"), Normalised, ImageName("Action")]
		public string CategoryAction
		{
			get { return categoryAction; }
			set { categoryAction = value; }
		}

		[Normalised, ImageName("Message")]
		public string Argument
		{
			get { return argument; }
			set { argument = value; }
		}

		[DisplayName("Log Category")]
		public int LogCategory
		{
			get { return logCategory; }
			set { logCategory = value; }
		}

		[ImageName("Category")]
		public int Subcategory
		{
			get { return subcategory; }
			set { subcategory = value; }
		}
	}
}
