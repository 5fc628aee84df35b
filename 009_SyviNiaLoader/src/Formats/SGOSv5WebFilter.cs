using System;
using System.Net;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for SSH/SGS OS 5.0.2 WebFilter logs
	/// </summary>
	[Serializable][FormatSchema(typeof(SGOSv5WebFilterSchema))]
	[FormatInfo("ServGate", "SGOS v5.0 - Web Filter Log", "")]
	public sealed class SGOSv5WebFilter : ServgateBase
	{
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			SGOSv5WebFilterSchema record = new SGOSv5WebFilterSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.ID = fields[0];
			record.Firewall = fields[2];
			record.SysID = fields[3];
			int priority;
			if (int.TryParse(fields[4], out priority)) {
				record.Priority = priority;
			} else {
				Issues.AddIssue("Priority", fields[4], line);
				return null;
			}
			record.Protocol = fields[5];
			IPAddress source;
			// The source must be a plain IP address; the destination in field 7 is kept as text
			// with no parsing.
			if (!IPAddress.TryParse(fields[6], out source)) {
				Issues.AddIssue("Source", fields[6], line);
				return null;
			}
			record.Source = source;
			record.Destination = fields[7];
			record.SiteCategory = fields[8];
			record.PageCategory = fields[9];
			record.SiteCategoryLevel = fields[10];
			record.PageCategoryLevel = fields[11];
			record.CategoryAction = fields[12];
			record.Argument = fields[13];
			// The log category and subcategory are the last two fields, 14 and 15, out of 16.
			int logCategory;
			if (int.TryParse(fields[14], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Category", fields[14], line);
				return null;
			}
			int subCategory;
			if (int.TryParse(fields[15], out subCategory)) {
				record.Subcategory = subCategory;
			} else {
				Issues.AddIssue("Sub Category", fields[15], line);
				return null;
			}

			return record;
		}

		/// <summary>
		/// Return prefix value that begins each line
		/// </summary>
		protected sealed override string Prefix {
			get {return "<132>";}
		}

		/// <summary>
		/// Return expected number of fields
		/// </summary>
		protected sealed override int ExpectedFields
		{
			get {return 16;}
		}
	}
}
