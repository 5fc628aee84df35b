using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Msn log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Msn")]
	public class MsnSchema : InstantMessageSchema
	{
		private string style = "";

		public MsnSchema()
		{
		}

		[Normalised]
		public string Style
		{
			get { return this.style; }
			set { this.style = value; }
		}
	}
}
