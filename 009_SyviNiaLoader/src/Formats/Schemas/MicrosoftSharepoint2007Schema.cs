using System;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{





	/// <summary>
	/// schema for Sharepoint Search (using IIS 7 format)
	/// 
	/// example SharePoint searches
	/// /search.aspx#q=help
	/// /search.aspx#q=help&amp;today=close&amp;now=1254358807586
	/// /search.aspx?k#q=help
	/// 
	/// example SharePoint list queries
	/// /Lists/ABC/AllItems.aspx?ID=1
	/// /Forms/DispForm.aspx?ID=1
	/// 
	/// </summary>
	[Serializable, DisplayName("Sharepoint 2007")]
	public class MicrosoftSharepoint2007Schema : WebSchema
	{
        /// <summary>
        /// the time in a format that can't quite map to a normal
        /// DateTime properly since it's just time format
        /// </summary>
        private string timeStamp = "";

        /// <summary>
        /// referrer
        /// </summary>
        private WebAddress referrer = WebAddress.None;

        /// <summary>
        /// user agent
        /// </summary>
        private string userAgent = "";

		/// <summary>
		/// default constructor
		/// </summary>
		public MicrosoftSharepoint2007Schema() : base()
		{
		}

        /// <summary>
	    /// The time in this default log is stored in this format with no date:
	    /// hh:mm:ss
	    /// </summary>
        [Normalised, DisplayName("Time Stamp"), ImageName("Hour")]
		public string TimeStamp
		{
			// Holds only a time of day in hh:mm:ss with no date. It stays a string because it
			// cannot map cleanly to a DateTime.
			get
			{
				return this.timeStamp;
			}
			set
			{
				this.timeStamp = value;
			}
		}

        /// <summary>
		/// referring url stored in this property
		/// </summary>
		[BasicAttribute, ImageName("Site"), Description("URL from which the user navigated to the page.")]
		public WebAddress Referrer
		{
			// Defaults to WebAddress.None rather than null, so a record with no referrer still
			// gives a value.
			get
			{
				return this.referrer;
			}
			set
			{
				this.referrer = value;
			}
		}

        /// <summary>
        /// user agent string
        /// </summary>
        [Normalised, DisplayName("User Agent"), ImageName("Agent")]
		public string UserAgent
		{
			// Starts empty; a record whose log line has no agent keeps the empty string.
			get
			{
				return this.userAgent;
			}
			set
			{
				this.userAgent = value;
			}
		}
	}

}
