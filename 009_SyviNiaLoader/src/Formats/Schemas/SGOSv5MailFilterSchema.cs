/*
 * Models an SGOS v5 mail filter record by extending the Servgate mail filter schema with one Sys
 * ID string property, initialised to empty rather than null.
 */
using System;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[Common.DisplayName("SGOS v5 Mail Filter")]
	public class SGOSv5MailFilterSchema : ServgateMailFilterSchema
	{
		private string sysID = "";

		public SGOSv5MailFilterSchema()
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
