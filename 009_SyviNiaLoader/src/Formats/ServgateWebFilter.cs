using System;
using System.Net;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Log Parser for ServGate WebFilter logs
	/// </summary>
	[Serializable][FormatSchema(typeof(ServgateWebFilterSchema))]
	[FormatInfo("ServGate", "SGOS v4.5 - Web Filter Log", "")]
	public sealed class ServgateWebFilter : ServgateBase
	{	
		/// <summary>
		/// Process each line's data
		/// </summary>
		/// <param name="fields">Array of fields</param>
		/// <returns>LogRow object of the data for this log's schema</returns>
		protected sealed override object Process(string[] fields)
		{
			// Fields 5 to 14 are taken by position; the base class checks the field count first
			// through ExpectedFields.
			ServgateWebFilterSchema record = new ServgateWebFilterSchema();

			record.DateTime = ConvertDate(fields[1]);
			record.ID = fields[0];
			record.Firewall = fields[2];
			int priority;
			if (int.TryParse(fields[3], out priority)) {
				record.Priority = priority;
			} else {
				Issues.AddIssue("Priority", fields[3], line);
				return null;
			}
			record.Protocol = fields[4];
			IPAddress source;
			// The source must be a plain IP address; the destination in field 6 is kept as text
			// with no parsing.
			if (!IPAddress.TryParse(fields[5], out source)) {
				Issues.AddIssue("Source", fields[5], line);
				return null;
			}
			record.Source = source;
			record.Destination = fields[6];
			record.SiteCategory = fields[7];
			record.PageCategory = fields[8];
			record.SiteCategoryLevel = fields[9];
			record.PageCategoryLevel = fields[10];
			record.CategoryAction = fields[11];
			record.Argument = fields[12];
			int logCategory;
			if (int.TryParse(fields[13], out logCategory)) {
				record.LogCategory = logCategory;
			} else {
				Issues.AddIssue("Log Category", fields[13], line);
				return null;
			}
			int subCategory;
			if (int.TryParse(fields[14], out subCategory)) {
				record.Subcategory = subCategory;
			} else {
				Issues.AddIssue("Sub Category", fields[14], line);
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
			get {return 15;}
		}
	}
}
