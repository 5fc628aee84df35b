/*
 * Holds one IWSS URL blocking log record on top of the inherited WebSchema DateTime, User, Site
 * and Size. It adds the HTTP method, rule, opposite-party id, scan type, content category, a
 * string category and an integer filter action. Each of these carries display attributes. Clone
 * copies every local field after the inherited Clone overload fills the base part of the new
 * instance. FillEmpty blanks inherited and local values together.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Class representing a single URL Blocking Log record in a TrendMicro IWSS System.
	/// </summary>
	[Serializable]
	[DisplayName("IWSS URL Blocking Log")]
	public class IWSSUrlBlockingLogSchema: WebSchema, ICloneable
	{
		/// <summary>
		/// Strings start empty and FilterAction starts at zero, the same values FillEmpty writes
		/// back, so a new record and a reset one agree on these members.
		/// </summary>
		private int			filterAction = 0;
		private string		method = "";
		private string		rule = "";
		private string		oppId = "";
		private string		scanType = "";
		private string		contentCategory = "";
		private string		category = "";
		
		public IWSSUrlBlockingLogSchema()
		{
		}

		public override object Clone()
		{
			IWSSUrlBlockingLogSchema		clone = new IWSSUrlBlockingLogSchema();

			// The inherited overload copies the base-class fields first. All seven local
			// properties follow, so a field added to this class must also be added to this list.
			Clone(clone);
			clone.Method = Method;
			clone.Rule = Rule;
			clone.OppId = OppId;
			clone.ScanType = ScanType;
			clone.ContentCategory = ContentCategory;
			clone.Category = Category;
			clone.FilterAction = FilterAction;

			return clone;
		}

		public void FillEmpty()
		{
			DateTime = DateTime.MinValue;
			User = "";
			// Site is not cleared but receives a placeholder parsed from the fixed text
			// "invalid:".
			Site = WebAddress.Parse("invalid:");
			Size = 0;
			Method = "";
			Rule = "";
			OppId = "";
			ScanType = "";
			ContentCategory = "";
			Category = "";
			FilterAction = 0;
		}

		[Basic]
		[Normalised]
		[DisplayName("HTTP Method")]
		[Description("The requested command")]
        [ImageName("HTTPMethod")]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}

		[Normalised]
		[DisplayName("Rule")]
			[Description("The rule effecting the traffic received by the user")]
			[ImageName("Rule")]
		public string Rule
		{
			get { return rule; }
			set { rule = value; }
		}
		
		[Normalised]
		[DisplayName("Opposite ID")]
			[Description("The identifier for the opposite party involved in the communication")]
			[ImageName("Id")]
		public string OppId
		{
			get { return oppId; }
			set { oppId = value; }
		}

		[Normalised]
		[DisplayName("Scan Type")]
			[Description("The type of scan performed on the requested URL")]
			[ImageName("Event")]
		public string ScanType
		{
			get { return scanType; }
			set { scanType = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Content Category")]
			[Description("The category which the requested URL is categorised under")]
			[ImageName("Category")]
		public string ContentCategory
		{
			get { return contentCategory; }
			set { contentCategory = value; }
		}

		/// <summary>
		/// Category is a string in this schema and, by its description, holds the action that
		/// resulted from categorisation, while ContentCategory holds the category itself.
		/// </summary>
		[Basic]
		[Normalised]
		[DisplayName("Category")]
			[Description("The action resulting from the category it was placed in")]
			[ImageName("Category")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}
		
		[DisplayName("Filtering Action")]
			[Description("The action taken.")]
			[ImageName("Action")]
		public int FilterAction
		{
			get { return filterAction; }
			set { filterAction = value; }
		}

	}
}
