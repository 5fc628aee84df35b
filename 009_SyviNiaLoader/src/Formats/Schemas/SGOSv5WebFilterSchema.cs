/*
 * Adds one Sys ID string property to the Servgate web filter schema for SGOS v5 records; its field
 * starts as an empty string, so reads before any set never return null.
 */
using System;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[Common.DisplayName("SGOS v5 Web Filter")]
	public class SGOSv5WebFilterSchema : ServgateWebFilterSchema
	{

		private string sysID = "";

		public SGOSv5WebFilterSchema()
		{}

		public override object Clone()
		{
			return null;
		}
		/// <summary>
		/// Id of the sysID filter
		/// </summary>
		[Common.Normalised(), Common.ImageName("Id"), Common.DisplayName("Sys ID")]
		public string SysID
		{
			get{ return sysID; }
			set{ sysID = value; }
		}
	}
}
