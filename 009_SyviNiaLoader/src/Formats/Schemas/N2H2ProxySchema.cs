using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one N2 H2 Proxy log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("N2 H2 Proxy")]
	public class N2H2ProxySchema : WebSchema
	{
		/// <summary>
		/// All three addresses start as IPHelper.Blank, not null, until the line fills them.
		/// </summary>
		private IPAddress device = IPHelper.Blank;
		private IPAddress source = IPHelper.Blank;
		private IPAddress destination = IPHelper.Blank;
		/// <summary>
		/// Status is text here, so an unfilled one is the empty string, not 0.
		/// </summary>
		private string status = "";
		private string categoryList = "";
		private string catgeoryMatch = "";

		public N2H2ProxySchema()
		{
		}

		[Normalised]
		public IPAddress Device
		{
			get { return this.device; }
			set { this.device = value; }
		}

		[Normalised]
		public IPAddress Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		[Normalised]
		public IPAddress Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		[Normalised]
		public string Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		[DisplayName("Category List")]
		[Normalised]
		public string CategoryList
		{
			get { return this.categoryList; }
			set { this.categoryList = value; }
		}

		[DisplayName("Catgeory Match")]
		[Normalised]
		public string CatgeoryMatch
		{
			get { return this.catgeoryMatch; }
			set { this.catgeoryMatch = value; }
		}
	}
}
