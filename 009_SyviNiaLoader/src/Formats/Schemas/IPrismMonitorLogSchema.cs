using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one I Prism Monitor Log log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("I Prism Monitor Log")]
	public class IPrismMonitorLogSchema : WebSchema
	{
		/// <summary>
		/// DateTime.MinValue marks a line without a time. Any parsed time compares later than it.
		/// </summary>
		private DateTime timestamp = DateTime.MinValue;
		private string profile = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private string categories = "";
		private string categoryCodes = "";
		/// <summary>
		/// Every field starts as a non-null blank value until the line fills it.
		/// </summary>
		private string action = "";

		public IPrismMonitorLogSchema()
		{
		}

		public DateTime Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}

		[Normalised]
		public string Profile
		{
			get { return this.profile; }
			set { this.profile = value; }
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[Normalised]
		public string Categories
		{
			get { return this.categories; }
			set { this.categories = value; }
		}

		[DisplayName("Category Codes")]
		[Normalised]
		public string CategoryCodes
		{
			get { return this.categoryCodes; }
			set { this.categoryCodes = value; }
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			// This is a fixed number, not counted from the properties. It stays 12 until changed
			// by hand, whatever is added or removed here.
			return 12;
		}
	}
}
